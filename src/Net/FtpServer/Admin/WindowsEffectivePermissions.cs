using System;
using System.Collections;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	///<para>Windows effective permissions.</para>
	/// </summary>
	[Serializable]
	public class WindowsEffectivePermissions
	{
		private String name;

		/// <summary>
		/// Permission types
		/// </summary>
		public enum PermissionType
		{
			/// <summary>
			/// Full control
			/// </summary>
			FullControl,
			/// <summary>
			/// Modify
			/// </summary>
			Modify,
			/// <summary>
			/// Read and execute
			/// </summary>
			ReadAndExecute,
			/// <summary>
			/// List directory
			/// </summary>
			ListDirectory,
			/// <summary>
			/// Read
			/// </summary>
			Read,
			/// <summary>
			/// Write
			/// </summary>
			Write
		}
		/// <summary>
		/// Allow and deny are kept separately; a permission can be in both, and neither list
		/// implies anything about the other.
		/// </summary>
		private ArrayList allow;
		private ArrayList deny;


		//============================================
		// Construct
		//============================================
		/// <summary>
		/// Construct
		/// </summary>
		/// <param name="name"></param>
		public WindowsEffectivePermissions(String name) 
		{
			allow = new ArrayList();
			deny = new ArrayList();
			this.name = name;
		}

		/// <summary>
		/// Get the name of the permissions
		/// </summary>
		public String Name
		{
			get { return name; }
		}

		/// <summary>
		/// Set whether the permissions allow the specified modifier
		/// </summary>
		/// <param name="perm"></param>
		public void SetAllow(PermissionType perm)
		{
			// Repeated calls add duplicates; Contains still answers correctly, but ToString lists
			// each copy.
			allow.Add(perm);
		}

		/// <summary>
		/// Get whether the permissions allow the specified modifier
		/// </summary>
		/// <param name="perm"></param>
		public bool GetAllow(PermissionType perm)
		{
			return allow.Contains(perm);
		}

		/// <summary>
		/// Set whether the permissions deny the specified modifier
		/// </summary>
		/// <param name="perm"></param>
		public void SetDeny(PermissionType perm)
		{
			deny.Add(perm);
		}
		
		/// <summary>
		/// Get whether the permissions deny the specified modifier
		/// </summary>
		/// <param name="perm"></param>
		public bool GetDeny(PermissionType perm)
		{
			return deny.Contains(perm);
		}

		/// <summary>
		/// Render to string
		/// </summary>
		/// <returns></returns>
		public String ToString()
		{
			// This hides rather than overrides object.ToString, so it only runs when called
			// through this type. Output e.g. "Users = Allow(Read,Write), Deny()".
			return name + " = Allow(" + String.Join(",", allow.ToArray()) + "), Deny(" + String.Join(",", deny.ToArray()) + ")";
		}


	}
}
