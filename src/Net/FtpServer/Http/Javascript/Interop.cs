using System;
using System.Collections.Generic;
using System.Dynamic;

using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript {
	/// <summary>
	/// Builds the plain objects that scripts receive in place of server objects: a snapshot of
	/// the values, without access to the server object itself.
	/// </summary>
	internal static class Interop {
		private static readonly Logger log = Logger.GetLogger("Interop");

		/// <summary>
		/// A session as a script object: id, userName, domainName, siteID, siteName,
		/// remoteAddress, remotePort, homePath and tags (the session's live tag dictionary).
		/// </summary>
		/// <param name="engine">The engine the object is passed to (Jint converts the values
		/// when the script reads them).</param>
		/// <param name="session">The session.</param>
		internal static ExpandoObject ToExpandoObject(Jint.Engine engine, ISession session) {
			IDictionary<string, object> obj = new ExpandoObject();
			obj["id"] = session.Id;
			obj["userName"] = session.UserName;
			obj["domainName"] = session.DomainName;
			obj["siteID"] = session.SiteID.ToString();
			obj["siteName"] = session.Site != null ? session.Site.Name : null;
			obj["remoteAddress"] = session.RemoteEndPoint != null ? session.RemoteEndPoint.Address.ToString() : null;
			obj["remotePort"] = session.RemoteEndPoint != null ? session.RemoteEndPoint.Port : 0;
			obj["homePath"] = session.FullHomePath;
			obj["tags"] = session.Tags;
			return (ExpandoObject)obj;
		}

		/// <summary>
		/// A file-system node as a script object: identifier, configuration, modifiedTime, path
		/// and, from the permissions applied for the session, permissions (code such as
		/// "rwxr-xr-x"), ownerID, ownerName (null if the owner is not a user) and groupID.
		/// </summary>
		/// <param name="engine">The engine the object is passed to.</param>
		/// <param name="node">The node.</param>
		/// <param name="session">The session the node is seen from.</param>
		/// <param name="userManager">Gives the owner's name.</param>
		internal static ExpandoObject ToExpandoObject(Jint.Engine engine, IFileSystemNode node, ISession session, UserManager userManager) {
			IDictionary<string, object> obj = new ExpandoObject();
			obj["identifier"] = node.Identifier.ToString();
			obj["configuration"] = node.Configuration;
			obj["modifiedTime"] = node.ModifiedTime;
			obj["path"] = node.GetPath(session);
			NodePermissions permissions = null;
			try {
				permissions = node.GetAppliedPermissions(session);
			} catch (Exception ex) {
				log.Debug("No permissions for node {0}: {1}", node.Identifier, ex.Message);
			}
			if (permissions != null) {
				obj["permissions"] = permissions.GetUnixPermissionString(true);
				obj["ownerID"] = permissions.OwnerID.ToString();
				ServerUser owner = userManager != null ? userManager.GetUser(permissions.OwnerID) : null;
				obj["ownerName"] = owner != null ? owner.UserName : null;
				obj["groupID"] = permissions.GroupID.ToString();
			}
			return (ExpandoObject)obj;
		}
	}
}
