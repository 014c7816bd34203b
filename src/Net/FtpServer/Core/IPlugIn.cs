using System;
using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Contract that every server plug-in implements.
	/// </summary>
	public interface IPlugIn : IDisposable
	{
		/// <summary>Initializes the plug-in with its configuration.</summary>
		void Initialize(IPlugInInfo info);

		/// <summary>Identifier of the plug-in (the PlugInID of its configuration row).</summary>
		Guid PlugInIdentifier { get; set; }

		/// <summary>Called when a session has logged in.</summary>
		void OnLoggedIn(ISession session);
	}

	/// <summary>
	/// Information handed to a plug-in when it is initialized.
	/// </summary>
	public interface IPlugInInfo
	{
		/// <summary>Provider of the server's objects (server, site, session, ...).</summary>
		IObjectProvider ObjectProvider { get; }

		/// <summary>The plug-in's configuration string.</summary>
		string PlugInConfiguration { get; }

		/// <summary>The path of the plug-in's configuration file, if any.</summary>
		string PlugInConfigurationPath { get; }

		/// <summary>The configured name of the plug-in.</summary>
		string PlugInName { get; }

		/// <summary>The configured identifier of the plug-in.</summary>
		Guid PlugInIdentifier { get; }

		/// <summary>True if the plug-in is one of the server's own.</summary>
		bool IsSystemPlugIn { get; }

		/// <summary>The assembly path of the plug-in, if configured.</summary>
		string AssemblyPath { get; }

		/// <summary>The exception that was thrown while loading the plug-in, or null.</summary>
		Exception Exception { get; }

		/// <summary>The full name of the assembly the plug-in's class was loaded from.</summary>
		string RuntimeAssemblyName { get; }

		/// <summary>A short text describing whether the plug-in loaded.</summary>
		string Status { get; }
	}

	/// <summary>
	/// Load status of one plug-in, as recorded by the plug-in manager. It is also the
	/// <see cref="IPlugInInfo"/> handed to the plug-in.
	/// </summary>
	public class PlugInStatus : IPlugInInfo
	{
		private IObjectProvider objectProvider;
		private Guid plugInID;
		private string name;
		private string configuration;
		private string configurationPath;
		private bool isSystem;
		private string assemblyPath;
		private string runtimeAssemblyName;
		private DateTime time;
		private Exception exception;

		/// <summary>
		/// Records the status of the plug-in in the given row.
		/// </summary>
		/// <param name="objectProvider">provider handed to the plug-in</param>
		/// <param name="plugInRow">the plug-in's configuration</param>
		/// <param name="type">the class that was loaded, or null if none was</param>
		/// <param name="time">when the status was recorded</param>
		/// <param name="exception">the error that happened, or null on success</param>
		public PlugInStatus(IObjectProvider objectProvider, ConfigDataSet.PlugInRow plugInRow, Type type, DateTime time, Exception exception)
		{
			this.objectProvider = objectProvider;
			this.plugInID = plugInRow.PlugInID;
			this.name = plugInRow.Name;
			this.configuration = plugInRow.IsConfigurationNull() ? null : plugInRow.Configuration;
			this.configurationPath = plugInRow.IsConfigurationPathNull() ? null : plugInRow.ConfigurationPath;
			this.isSystem = plugInRow.System;
			this.assemblyPath = plugInRow.IsAssemblyPathNull() ? null : plugInRow.AssemblyPath;
			this.runtimeAssemblyName = type != null ? type.Assembly.FullName : null;
			this.time = time;
			this.exception = exception;
		}

		/// <inheritdoc/>
		public IObjectProvider ObjectProvider { get { return objectProvider; } }

		/// <inheritdoc/>
		public string PlugInConfiguration { get { return configuration; } }

		/// <inheritdoc/>
		public string PlugInConfigurationPath { get { return configurationPath; } }

		/// <inheritdoc/>
		public string PlugInName { get { return name; } }

		/// <summary>The configured name of the plug-in.</summary>
		public string Name { get { return name; } }

		/// <inheritdoc/>
		public Guid PlugInIdentifier { get { return plugInID; } }

		/// <inheritdoc/>
		public bool IsSystemPlugIn { get { return isSystem; } }

		/// <inheritdoc/>
		public string AssemblyPath { get { return assemblyPath; } }

		/// <inheritdoc/>
		public Exception Exception { get { return exception; } set { exception = value; } }

		/// <inheritdoc/>
		public string RuntimeAssemblyName { get { return runtimeAssemblyName; } }

		/// <summary>When this status was recorded.</summary>
		public DateTime Time { get { return time; } set { time = value; } }

		/// <inheritdoc/>
		public string Status
		{
			get { return exception == null ? "Loaded" : "Error: " + exception.Message; }
		}
	}

	/// <summary>
	/// Handler of plug-in configuration changes.
	/// </summary>
	public delegate void PlugInUpdateEventHandler(object sender, PlugInUpdateEventArgs e);

	/// <summary>
	/// The plug-in manager as scripted plug-ins see it: subscription to configuration changes
	/// of one plug-in.
	/// </summary>
	public interface IPlugInManager
	{
		/// <summary>Subscribes a handler to changes of the plug-in with the given ID.</summary>
		void AddListener(Guid plugInId, PlugInUpdateEventHandler handler);

		/// <summary>Unsubscribes a handler added by <see cref="AddListener"/>.</summary>
		void RemoveListener(Guid plugInId, PlugInUpdateEventHandler handler);

		/// <summary>Subscribes a handler to changes of the plug-in with the given ID.</summary>
		void PlugInUpdated(Guid plugInId, PlugInUpdateEventHandler handler);

		/// <summary>Unsubscribes a handler added by <see cref="PlugInUpdated"/>.</summary>
		void PlugInUnsubscribing(Guid plugInId, PlugInUpdateEventHandler handler);
	}
}
