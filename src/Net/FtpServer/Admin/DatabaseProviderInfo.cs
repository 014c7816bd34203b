using System;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Database provider information.
	/// </summary>
	[Serializable]
	public class DatabaseProviderInfo
	{
		private String name;
		private String description;

		//============================================
		// Construct
		//============================================

		/// <summary>
		/// Construct
		/// </summary>
		public DatabaseProviderInfo()
		{
		}

		/// <summary>
		/// Construct
		/// </summary>
		public DatabaseProviderInfo(String name, String description)
		{
			this.name = name;
			this.description = description;
		}

		/// <summary>
		/// Get/Set the name of the provider.
		/// </summary>
		public String Name 
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Get/Set the description of the provider.
		/// </summary>
		public String Description
		{
			get { return description; }
			set { description = value; }
		}



		/// <summary>
		/// Gets description.
		/// </summary>
		public override String ToString()
		{
			// Null fields print as empty, e.g. " ()" for a default-constructed instance.
			return $"{this.name} ({this.description})";
		}
	}
}
