using System;

namespace EnterpriseDT.Net.FtpServer.Core 
{
	/// <summary>
	/// Well known GUIDs used throughout the FTP server
	/// </summary>
	public class SystemGuids 
	{	
		private static readonly Guid VirtualFolderGuid = new Guid("7eb54ea4-4e76-4eb6-a702-f9b5b58fbd06");
		private static readonly Guid WindowsFolderGuid = new Guid("c3435efd-3b78-44b1-b270-79667906afa9");
		private static readonly Guid WindowsSpecialFolderGuid = new Guid("2cc75a62-6879-4e69-9c60-b6a86a8dce82");
		private static readonly Guid WindowsSpecialFolderTypeGuid = new Guid("912916cd-465b-4e7e-9231-9fa8e12d87a2");
		private static readonly Guid NetworkMacroFolderGuid = new Guid("7da9861c-271e-4cf5-b35d-aff10f6042e5");
		private static readonly Guid adminFolderGuid = new Guid("b94bcd08-c752-492c-914b-d4412457c672");
		private static readonly Guid adminFolderTypeGuid = new Guid("ce993058-f2c0-4f28-a67a-6a794b271635");
		private static readonly Guid adminAPIGuid = new Guid("da35b800-b581-4632-954d-7b316d6334c6");
		private static readonly Guid adminUserGuid = new Guid("b94bcd08-c752-492c-914b-d4412457c671");
		private static readonly Guid adminsGroupGuid = new Guid("9cc42509-e164-450d-a025-c5499bba13d6");
		private static readonly Guid adminSiteGuid = new Guid("d7183a00-f941-4b89-a3dc-bd3d1a79c2ca");
		private static readonly Guid defaultSiteGuid = new Guid("c7a09c8d-4a7c-4b17-90fd-9897562ee979");
		private static readonly Guid usersGroupGuid = new Guid("8a9b1ba4-5d1b-41f6-893a-f99a319be033");
		private static readonly Guid emailPlugInGuid = new Guid("88428040-73b3-4497-9b6d-69af2f1cc3c5");
		private static readonly Guid auditPlugInGuid = new Guid("88428040-73b3-4497-9b6d-69af2f1cc3c6");
		private static readonly Guid usageRecorderPlugInGuid = new Guid("517a8be2-02c8-4f18-9ba5-d2f786506729");
		private static readonly Guid processPlugInGuid = new Guid("88428040-73b3-4497-9b6d-69af2f1cc3c7");
		private static readonly Guid dbUser = new Guid("f5fa8582-db3b-11df-98eb-8a43e0d72085");
		private static readonly Guid dbUserHomeNode = new Guid("0ac7feb8-db41-11df-a3b0-2349e0d72085");
		private static readonly Guid defaultWindowsUser = new Guid("0da56ec9-0792-498c-b980-9067020ef71d");
		private static readonly Guid extensionUserGuid = new Guid("1a2f1b84-9acd-4b3f-bdce-49b89286e449");
		private static readonly Guid extensionTreeJSGuid = new Guid("093393eb-9eab-4881-8ed2-af584d34e282");
		private static readonly Guid anonymousUserGuid = new Guid("5346447a-87e0-4c62-b1e9-090338c06e72");
		private static readonly Guid webUserGuid = new Guid("d6a81629-256a-480c-af13-fca34e50e376");
		private static readonly Guid completeAgentUserGuid = new Guid("bc1eebc8-7eae-48e5-9c42-8546b60851be");
		private static readonly Guid dbAuthPlugInGuid = new Guid("08948e7a-a89a-474c-8094-985b0c0b9bb9");
		private static readonly Guid awuAuthPlugInGuid = new Guid("c9292509-5598-46b1-b895-f9c8f083271a");
		private static readonly Guid fileManagerFolderGuid = new Guid("ee1c3afd-837e-4d10-ac27-71810841222d");
		private static readonly Guid shareSitesFolderGuid = new Guid("3e56f5ce-110f-4598-8433-54235952a22b");
		private static readonly Guid shareFolderGuid = new Guid("aad751f5-cee2-495c-b03e-ce8456d54a71");
		private static readonly Guid shareWebAppGuid = new Guid("69d775e0-e53a-4e8c-bcd1-05c665c2aed4");
		private static readonly Guid loginWebAppGuid = new Guid("e5c1936d-4368-4b79-a136-d5ae71c00b17");
		private static readonly Guid logoutWebAppGuid = new Guid("3e4cb9d4-2cff-4801-ac28-1820ed968a49");
		private static readonly Guid scriptCommandPlugInGuid = new Guid("47cced9b-a481-4a18-af5e-f210987896af");
		private static readonly Guid loginBaseFolderGuid = new Guid("ddd24c24-b988-4ac3-a887-73218d8d9346");
		private static readonly Guid logoutBaseFolderGuid = new Guid("61ce54a3-3b56-4ed5-98ca-a7cbfe025479");
		private static readonly Guid ipFilterFolderGuid = new Guid("270CADAD-A03D-4748-A7A4-86B35C04BA21");
		private static readonly Guid scriptUserConfigGuid = new Guid("777F9AD7-94C2-4E89-8EA1-F2ABE8DC5A62");
		private static readonly Guid samlAuthPlugInGuid = new Guid("a2582c3c-b02f-45b7-a1e8-5b752a7402ca");
		private static readonly Guid samlWebAppID = new Guid("a3b400be-9844-4025-8b17-3c9fe0499065");
		private static readonly Guid publicFolderGuid = new Guid("593e02bc-8aba-42dd-8167-70accb47f646");
		private static readonly Guid webAdminFolderGuid = new Guid("7648c487-8a36-437f-9477-e35654c86ce3");
		private static readonly Guid accountFolderGuid = new Guid("88d94343-c166-4ead-85e0-0edbccb6d71a");
		private static readonly Guid accountWebAppGuid = new Guid("3a393197-4253-497b-b741-e345b5d8480b");
		private static readonly Guid includeFolderGuid = new Guid("dbf08134-eb1f-4d17-905f-c54e5e5b8f26");
		private static readonly Guid includeWebAppGuid = new Guid("c523408d-207e-4b80-8784-20c71bfdb905");

		/// <summary>
		/// The unique ID of the Virtual Filing System (VFS) virtual folder
		/// </summary>
		public static Guid VirtualFolder
		{
			get 
			{
				return VirtualFolderGuid;
			}
		}
		
		/// <summary>
		/// The unique ID of the Virtual Filing System (VFS) Windows folder
		/// </summary>
		public static Guid WindowsFolder
		{
			get 
			{
				return WindowsFolderGuid;
			}
		}

		/// <summary>
		/// The unique ID of the Virtual Filing System (VFS) Windows special folder
		/// </summary>
		public static Guid WindowsSpecialFolder
		{
			get 
			{
				return WindowsSpecialFolderGuid;
			}
		}

		/// <summary>
		/// The unique ID of the Virtual Filing System (VFS) Windows special folder type
		/// </summary>
		public static Guid WindowsSpecialFolderType
		{
			get 
			{
				return WindowsSpecialFolderTypeGuid;
			}
		}
		
		/// <summary>
		/// The unique ID of the Virtual Filing System (VFS) Network Macro folder type
		/// </summary>
		public static Guid NetworkMacroFolder
		{
			get 
			{
				return NetworkMacroFolderGuid;
			}
		}

		/// <summary>
		/// The unique ID of the Administration virtual folder
		/// </summary>
		public static Guid AdminFolder
		{
			get 
			{
				return adminFolderGuid;
			}
		}


		/// <summary>
		/// The unique ID of the Administration virtual folder type
		/// </summary>
		public static Guid AdminFolderType
		{
			get 
			{
				return adminFolderTypeGuid;
			}
		}

		/// <summary>
		/// The unique ID of the administration API virtual node
		/// </summary>
		public static Guid AdminAPI
		{
			get 
			{
				return adminAPIGuid;
			}
		}

		/// <summary>
		/// The unique ID of the administration user
		/// </summary>
		public static Guid AdminUser
		{
			get 
			{
				return adminUserGuid;
			}
		}

		/// <summary>
		/// The unique ID of the any admin users group
		/// </summary>
		public static Guid AdminsGroup
		{
			get 
			{
				return adminsGroupGuid;
			}
		}

		/// <summary>
		/// The unique ID of the admin site
		/// </summary>
		public static Guid AdminSite
		{
			get
			{
				return adminSiteGuid;
			}
		}

		/// <summary>
		/// The unique ID of the default site
		/// </summary>
		public static Guid DefaultSite
		{
			get
			{
				return defaultSiteGuid;
			}
		}

		/// <summary>
		/// The unique ID of any user in the system to 
		/// represent an authenticated user
		/// </summary>
		public static Guid UsersGroup
		{
			get 
			{
				return usersGroupGuid;
			}
		}

		/// <summary>
		/// The unique ID of the email plugin
		/// </summary>
		public static Guid EmailPlugIn
		{
			get
			{
				return emailPlugInGuid;
			}
		}

		/// <summary>
		/// The unique ID of the audit plugin
		/// </summary>
		public static Guid AuditPlugIn
		{
			get
			{
				return auditPlugInGuid;
			}
		}

		/// <summary>
		/// The unique ID of the usage recorder plugin
		/// </summary>
		public static Guid UsageRecorderPlugIn
		{
			get
			{
				return usageRecorderPlugInGuid;
			}
		}

		/// <summary>
		/// The unique ID of the process plugin
		/// </summary>
		public static Guid ProcessPlugIn
		{
			get
			{
				return processPlugInGuid;
			}
		}			

		#region Database

		/// <summary>
		/// The unique ID of a database user
		/// </summary>
		public static Guid DatabaseUser
		{
			get
			{
				return dbUser;
			}
		}

		/// <summary>
		/// The unique ID of a database user home node
		/// </summary>
		public static Guid DatabaseUserHomeNode
		{
			get
			{
				return dbUserHomeNode;
			}
		}

		#endregion

		#region Extensions

		/// <summary>
		/// The default windows user
		/// </summary>
		public static Guid DefaultWindowsUser
		{
			get
			{
				return defaultWindowsUser;
			}
		}

		/// <summary>
		/// The unique ID of an extension user
		/// </summary>
		public static Guid ExtensionUser
		{
			get
			{
				return extensionUserGuid;
			}
		}

		/// <summary>
		/// The unique ID of the extension folder
		/// </summary>
		public static Guid ExtensionFolder
		{
			get
			{
				return extensionTreeJSGuid;
			}
		}

		/// <summary>
		/// The unique ID of a anonymous user
		/// </summary>
		public static Guid AnonymousUser
		{
			get
			{
				return anonymousUserGuid;
			}
		}

		/// <summary>
		/// The unique ID of the web user
		/// </summary>
		public static Guid WebUser
		{
			get
			{
				return webUserGuid;
			}
		}

		/// <summary>
		/// The unique ID of the complete agent user
		/// </summary>
		public static Guid CompleteAgentUser
		{
			get
			{
				return completeAgentUserGuid;
			}
		}

		#endregion


		#region Authentication

		/// <summary>
		/// The unique ID of the database authentication plug-in
		/// </summary>
		public static Guid DBAuthPlugIn
		{
			get
			{
				return dbAuthPlugInGuid;
			}
		}

        /// <summary>
        /// The unique ID of the AWU authentication plug-in
        /// </summary>
        public static Guid AWUAuthPlugIn
        {
            get
            {
                return awuAuthPlugInGuid;
            }
        }

		#endregion

		#region Web Apps

		/// <summary>
		/// The unique ID of the file manager folder
		/// </summary>
		public static Guid FileManagerFolder
		{
			get
			{
				return fileManagerFolderGuid;
			}
		}

		/// <summary>
		/// The unique ID of the share folder
		/// </summary>
		public static Guid ShareFolder
		{
			get
			{
				return shareFolderGuid;
			}
		}

		/// <summary>
		/// The unique ID of the share web app
		/// </summary>
		public static Guid ShareWebApp
		{
			get
			{
				return shareWebAppGuid;
			}
		}

		/// <summary>
		/// The unique ID of the share site folder
		/// </summary>
		public static Guid ShareSitesFolder
		{
			get
			{
				return shareSitesFolderGuid;
			}
		}

		/// <summary>
		/// The unique ID of the login web app
		/// </summary>
		public static Guid LoginWebApp
		{
			get
			{
				return loginWebAppGuid;
			}
		}

		/// <summary>
		/// The unique ID of the logout web app
		/// </summary>
		public static Guid LogoutWebApp
		{
			get
			{
				return logoutWebAppGuid;
			}
		}

		public static Guid ScriptCommandPlugIn
		{
			get
			{
				return scriptCommandPlugInGuid;
			}
		}

		/// <summary>
		/// The unique ID of the login base folder
		/// </summary>
		public static Guid LoginFolder
		{
			get
			{
				return loginBaseFolderGuid;
			}
		}
		/// <summary>
		/// The unique ID of the logout base folder
		/// </summary>
		public static Guid LogoutFolder
		{
			get
			{
				return logoutBaseFolderGuid;
			}
		}

		/// <summary>
		/// The unique ID of the inbuilt IP filter
		/// </summary>
		public static Guid IPFilterInbuilt
		{
			get
			{
				return loginBaseFolderGuid;
			}
		}
		#endregion

		/// <summary>
		/// The unique ID of the scripting user configuration
		/// </summary>
		public static Guid ScriptUserConfig
		{
			get
			{
				return scriptUserConfigGuid;
			}
		}

		/// <summary>
		/// The unique ID of the SAML authentication plug-in
		/// </summary>
		public static Guid SAMLAuthPlugIn
		{
			get
			{
				return samlAuthPlugInGuid;
			}
		}

		/// <summary>
		/// The unique ID of the SAML web app
		/// </summary>
		public static Guid SAMLWebAppID
		{
			get
			{
				return samlWebAppID;
			}
		}

		/// <summary>
		/// The unique ID of the public folder
		/// </summary>
		public static Guid PublicFolder
		{
			get
			{
				return publicFolderGuid;
			}
		}

		/// <summary>
		/// The unique ID of the web admin folder
		/// </summary>
		public static Guid WebAdminFolder
		{
			get
			{
				return webAdminFolderGuid;
			}
		}

		/// <summary>
		/// The unique ID of the account folder
		/// </summary>
		public static Guid AccountFolder
		{
			get
			{
				return accountFolderGuid;
			}
		}

		/// <summary>
		/// The unique ID of the account web app
		/// </summary>
		public static Guid AccountWebApp
		{
			get
			{
				return accountWebAppGuid;
			}
		}

		/// <summary>
		/// The unique ID of the Include folder
		/// </summary>
		public static Guid IncludeFolder
		{
			get
			{
				return includeFolderGuid;
			}
		}

		/// <summary>
		/// The unique ID of the include web app
		/// </summary>
		public static Guid IncludeWebApp
		{
			get
			{
				return includeWebAppGuid;
			}
		}
	}
}
