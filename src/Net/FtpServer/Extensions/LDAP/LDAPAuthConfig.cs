/*
 * Holds LDAP connection and lookup settings as plain settable properties and round-trips them
 * through JSON. Serialize writes the whole object out. Deserialize rebuilds one and rejects it
 * unless its Query contains the %UserName% placeholder, so configuration loaded that way is
 * checked where a directly constructed object is not.
 */
using System;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util.Json;

namespace EnterpriseDT.Net.FtpServer.Extensions.LDAP
{
	[Serializable]
	public class LDAPAuthConfig
	{
		
		private string server;

		public string Server
		{
			get
			{
				return server;
			}
			set
			{
				server = value;
			}
		}

		private Int32 port;

		public Int32 Port
		{
			get
			{
				return port;
			}
			set
			{
				port = value;
			}
		}

		private Boolean ssl;

		public Boolean SSL
		{
			get
			{
				return ssl;
			}
			set
			{
				ssl = value;
			}
		}

		private Boolean validate;

		public Boolean Validate
		{
			get
			{
				return validate;
			}
			set
			{
				validate = value;
			}
		}

		private int version;

		public int Version
		{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}
		
		private string userName;

		public string UserName
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
			}
		}

		private string password;

		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		private string query;

		public string Query
		{
			get
			{
				return query;
			}
			set
			{
				query = value;
			}
		}

		private bool userMatching;

		public bool UserMatching
		{
			get
			{
				return userMatching;
			}
			set
			{
				userMatching = value;
			}
		}



		public LDAPAuthConfig()
		{
			// Defaults: port 636 with SSL and validation on, and version 3.
			Port = 636;
			SSL = true;
			Validate = true;
			Version = 3;
		}

		public String Serialize()
		{
			return JsonSerializer.SerializeObject(this);
		}

		public static LDAPAuthConfig Deserialize(string json)
		{
			// Blank input is rejected with an ArgumentException before any parsing is attempted.
			if (string.IsNullOrWhiteSpace(json))
			{
				throw new ArgumentException("No configuration provided");
			}

			var c = JsonSerializer.DeserializeObject<LDAPAuthConfig>(json);

			// The match is case-sensitive, so a query containing only %username% fails with a
			// ConfigException.
			if (!c.Query.Contains("%UserName%"))
			{
				throw new ConfigException("LDAP configuration error. Query must contain '%UserName' as a placemarker for the username");
			}

			return c;
		}
	}
}
