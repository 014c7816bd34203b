using LicenseEdition = EnterpriseDT.Util.License.Edition;

namespace EnterpriseDT.Net.FtpServer.Licensing
{
	/// <summary>
	/// The edition a configuration is set up for; the same values as <see cref="LicenseEdition"/>.
	/// </summary>
	public enum ConfigEdition
	{
		Free = LicenseEdition.Free,
		COMMUNITY = LicenseEdition.COMMUNITY,
		Trial = LicenseEdition.Trial,
		Client = LicenseEdition.Client,
		Basic = LicenseEdition.Basic,
		Standard = LicenseEdition.Standard,
		Pro = LicenseEdition.Pro,
		Professional = LicenseEdition.Professional,
		PROFESSIONAL = LicenseEdition.PROFESSIONAL,
		Business = LicenseEdition.Business,
		Enterprise = LicenseEdition.Enterprise
	}
}
