using System;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Information about a plugin load event.
	/// </summary>
	[Serializable]
	public class PlugInLoadInfo
	{
		private Guid plugInID;
		private String assemblyPath;
		private String configurationPath;
		private DateTime loadTime;
		private string errorMessage;

		/// <summary>
		/// Construct
		/// </summary>
		/// <param name="plugInID"></param>
		/// <param name="assemblyPath"></param>
		/// <param name="configurationPath"></param>
		/// <param name="loadTime"></param>
		/// <param name="errorMessage"></param>
		public PlugInLoadInfo(Guid plugInID, String assemblyPath, String configurationPath, DateTime loadTime, String errorMessage)
		{
			this.plugInID = plugInID;
			this.assemblyPath = assemblyPath;
			this.configurationPath = configurationPath;
			this.loadTime = loadTime;
			this.errorMessage = errorMessage;
		}

		/// <summary>
		/// Get the unique ID of the plugin.
		/// </summary>
		public Guid PlugInID
		{
			get { return plugInID; }
			set { plugInID = value; }
		}

		/// <summary>
		/// Get/Set the path of the plugin assembly
		/// </summary>
		public String AssemblyPath
		{
			get { return assemblyPath; }
			set { assemblyPath = value; }
		}

		/// <summary>
		/// Get/set the path of the plugin configuration file
		/// </summary>
		public String ConfigurationPath
		{
			get { return configurationPath; }
			set { configurationPath = value; }
		}

		/// <summary>
		/// Get the time the plugin was loaded
		/// </summary>
		public DateTime LoadTime
		{
			get { return loadTime; }
		}

	
		/// <summary>
		/// Get the error message if this log entry refers to a failed load.
		/// </summary>
		public string ErrorMessage
		{
			get { return this.errorMessage; }
		}

		/// <summary>
		/// Compares objects.
		/// </summary>
		public override bool Equals(Object obj)
		{
			// Null or other types return false.
			if (!(obj is PlugInLoadInfo))
				return false;
			PlugInLoadInfo other = (PlugInLoadInfo)obj;
			// ConfigurationPath is left out, so loads differing only by config path are equal.
			// GetHashCode is not overridden, so equal instances can hash differently in sets and
			// dictionaries.
			return (PlugInID == other.PlugInID &&
				    AssemblyPath == other.AssemblyPath &&
				    LoadTime == other.LoadTime &&
					errorMessage == other.errorMessage);
		}

	}
}
