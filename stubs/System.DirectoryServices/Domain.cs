// Stands in for System.DirectoryServices.ActiveDirectory.Domain (package System.DirectoryServices,
// which works on Windows only and is not among the project's packages). This machine belongs to
// no Active Directory domain, so GetComputerDomain fails as the real one does then.
using System;

namespace System.DirectoryServices.ActiveDirectory
{
	/// <summary>
	/// An Active Directory domain.
	/// </summary>
	public class Domain
	{
		private readonly string name;

		private Domain(string name)
		{
			this.name = name;
		}

		/// <summary>The domain's DNS name.</summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// The domain this computer is joined to; throws, as the computer is joined to none.
		/// </summary>
		public static Domain GetComputerDomain()
		{
			throw new ActiveDirectoryObjectNotFoundException("The computer is not joined to an Active Directory domain");
		}
	}

	/// <summary>
	/// Thrown when an Active Directory object does not exist.
	/// </summary>
	public class ActiveDirectoryObjectNotFoundException : Exception
	{
		/// <summary>With the given message.</summary>
		public ActiveDirectoryObjectNotFoundException(string message) : base(message)
		{
		}
	}
}
