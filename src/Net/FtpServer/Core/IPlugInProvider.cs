using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Per-session cache of plug-in instances (file-system adapters, editors), so that each
	/// session loads a plug-in once.
	/// </summary>
	public interface IPlugInProvider
	{
		/// <summary>The session's instance of the named plug-in, or null.</summary>
		IPlugIn GetPlugIn(string name);

		/// <summary>Keeps the session's instance of the named plug-in.</summary>
		void AddPlugIn(string name, IPlugIn plugIn);

		/// <summary>The session's instance of the named plug-in's editor, or null.</summary>
		IPlugIn GetPlugInEditor(string name);

		/// <summary>Keeps the session's instance of the named plug-in's editor.</summary>
		void AddPlugInEditor(string name, IPlugIn plugIn);
	}
}
