namespace EnterpriseDT.Util.License
{
	/// <summary>
	/// Product editions, lowest first. Several names are used for the same edition in different parts
	/// of the code, so they share values. Trial sits just above the free edition, below every paid one.
	/// </summary>
	public enum Edition
	{
		Free = 0,
		COMMUNITY = 0,
		Trial = 1,
		Client = 2,
		Basic = 3,
		Standard = 4,
		Pro = 5,
		Professional = 5,
		PROFESSIONAL = 5,
		Business = 6,
		Enterprise = 7
	}

	/// <summary>
	/// The kind of machine identifier an activation key is bound to.
	/// </summary>
	public enum MachineIDType
	{
		/// <summary>The operating system's machine ID (/etc/machine-id on Linux).</summary>
		MachineID = 0,
		/// <summary>The host name.</summary>
		HostName = 1
	}
}
