/*
 * Lets a delegate supply per-node configuration text, falling back to the base folder adapter when
 * no delegate is set.
 */
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Windows;

namespace EnterpriseDT.Net.FtpServer.Extensions.Javascript
{
    public class ScriptedFolderAdapter : FolderAdapter
	{
		public delegate string NodeConfigurationDelegate(ISession session, IFileSystemNode node, string path);

		public NodeConfigurationDelegate NodeConfigurationRequested;

		protected override string GetNodeConfiguration(ISession session, IFileSystemNode node, string path)
		{
			if (NodeConfigurationRequested != null)
			{
				string text = NodeConfigurationRequested(session, node, path);
				// A null result means the delegate does not handle this node, so the base lookup
				// is used.
				if (text != null)
				{
					return text;
				}
			}
			return base.GetNodeConfiguration(session, node, path);
		}
	}
}
