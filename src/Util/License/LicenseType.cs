namespace EnterpriseDT.Util.License
{
	/// <summary>
	/// Whom a licence covers: one machine, or every machine of a company (a Corporate licence,
	/// whose key is passed on to each server added to a cluster).
	/// </summary>
	public enum LicenseType
	{
		Single = 0,
		Corporate = 1
	}
}
