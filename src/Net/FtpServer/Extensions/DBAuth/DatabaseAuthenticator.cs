/*
 * Builds elFinder connector error results, loads FTP server users from a database, and parses
 * Azure file-share configuration strings. ConnectorErrors wraps either an ErrorList or a
 * ComplexError, whose message array is serialised under "error", in a ConnectorResult.
 * DatabaseAuthenticator reads its settings from one string whose parts are joined by SEPARATOR,
 * gets an ADO.NET provider factory, runs the user query with %UserName% substituted, and maps the
 * first returned row by column position into LoadedUserInfo. Initialize must run first, because
 * LoadUserInfo throws while the connection string or query is null. DBAuthConfig holds the same
 * parts and rebuilds the string in the order ParseConfiguration reads it. AzureConfigParser splits
 * a connection-string line and a /share/dir line, filling in missing endpoint defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.Json;
using Devart.Data.SQLite;
using MySql.Data.MySqlClient;
using DTRoot = EnterpriseDT.Net.FtpServer;

namespace ElFinderErrors
{
	/// <summary>
	/// A single code goes in an ErrorList; a code plus a detail goes in a ComplexError whose array
	/// keeps the code first.
	/// </summary>
	static class ConnectorErrors
	{
		public static EnterpriseDT.Net.FtpServer.Extensions.ElFinder.ConnectorResult UnknownCommand ()
		{
			return ToResult (new EnterpriseDT.Net.FtpServer.Extensions.ElFinder.DTO.ErrorList ("errUnknownCmd"));
		}
		public static EnterpriseDT.Net.FtpServer.Extensions.ElFinder.ConnectorResult InvalidParameters (string command)
		{
			// The command name follows the errCmdParams code in the same array, so the client gets
			// both in one "error" element.
			return ToResult (new EnterpriseDT.Net.FtpServer.Extensions.ElFinder.DTO.ComplexError (new string [] { "errCmdParams", command }));
		}
		public static EnterpriseDT.Net.FtpServer.Extensions.ElFinder.ConnectorResult Error (string message)
		{
			return ToResult (new EnterpriseDT.Net.FtpServer.Extensions.ElFinder.DTO.ErrorList (message));
		}
		public static EnterpriseDT.Net.FtpServer.Extensions.ElFinder.ConnectorResult Error (string message, string detail)
		{
			return ToResult (new EnterpriseDT.Net.FtpServer.Extensions.ElFinder.DTO.ComplexError (new string [] { message, detail }));
		}
		public static EnterpriseDT.Net.FtpServer.Extensions.ElFinder.ConnectorResult UnknownError ()
		{
			return ToResult (new EnterpriseDT.Net.FtpServer.Extensions.ElFinder.DTO.ErrorList ("errUnknown"));
		}
		private static EnterpriseDT.Net.FtpServer.Extensions.ElFinder.ConnectorResult ToResult (object response)
		{
			return new EnterpriseDT.Net.FtpServer.Extensions.ElFinder.ConnectorResult (response);
		}
	} // end ConnectorErrors
}
namespace EnterpriseDT.Net.FtpServer.Extensions.ElFinder.DTO
{
/// Class that yields an 'error' element for all other errors
public class ComplexError
{
	private string [] errorMessages;
	public ComplexError (string [] errorMessages)
	{
		this.errorMessages = errorMessages;
	}
	/// Error Messages
	[JsonField ("error")]
	public string [] ErrorMessages
	{
		get { return errorMessages; }
	}
} // end ComplexError
} // end DTO

namespace EnterpriseDT.Net.FtpServer.Extensions.DBAuth
{
/// <summary>
/// Allows authentication of users from a database table.
///
/// The user query must return a row for the user with the following field
/// layout: PASSWORD, HOMEDIR, GROUPS, SALT, RSAKEY, DSAKEY, LOGINASUSER, ECDSAKEY, ED25519KEY
/// (all fields after PASSWORD are optional).
/// </summary>
public class DatabaseAuthenticator : DTRoot.Core.Authenticator
{
	/// <summary>
	/// Set in the constructor, so it exists before Initialize or LoadUserInfo log anything.
	/// </summary>
	private Logger           log;

	/// <summary>
	/// Separator char in <i>Configuration</i> string, which separates <i>ConnectionString</i>, <i>Query</i>,
	/// <i>IsPasswordHashed</i> and <i>ProviderName</i> strings.
	/// </summary>
	public const string SEPARATOR = "-&&-";
	/// <summary>
	/// Only NewConfigurationObject accepts this form, rewriting each occurrence to SEPARATOR before
	/// parsing; ParseConfiguration itself looks for SEPARATOR alone.
	/// </summary>
	public const string ALT_SEPARATOR = "##";

	// Member variables
	//
	private EnterpriseDT.Net.Ftp.Ssh.PublicKeyFactory publicKeyFactory;

	/// <summary>
	/// Filled by ParseConfiguration; it becomes System.Data.OleDb when the configuration has no
	/// fourth part.
	/// </summary>
	private string           dbProviderName;
	private string           dbConnectionString;
	private string           userQuery;
	/// <summary>
	/// True when column 0 already holds the hash; false makes LoadUserInfo hash the stored value
	/// with the salt column.
	/// </summary>
	private bool             passwordsHashed;
	/// <summary>
	/// Cleared and then set on every LoadUserInfo call from the LOGINASUSER column, and read by
	/// LogInAsUserName, so it reflects the latest lookup made through this instance.
	/// </summary>
	private string           logInAsUserOverride;
	/// <summary>
	/// @see EnterpriseDT.Net.FtpServer.Core.IAuthenticator.Name
	/// </summary>
	public override string Name
	{
		get { return "Database"; }
	}

	/// <summary>
	/// @see EnterpriseDT.Net.FtpServer.Core.IAuthenticator.Initialize(InitInfo)
	/// </summary>
	public override void Initialize (EnterpriseDT.Net.FtpServer.Core.IAuthInitInfo info)
	{
		base.Initialize (info);
		// Cleared first so that an empty configuration leaves both null, which LoadUserInfo then
		// rejects with a ConfigException.
		dbConnectionString = userQuery = null;
		if (!String.IsNullOrEmpty (info.Configuration))
		{
			ParseConfiguration (info.Configuration, out dbProviderName, out dbConnectionString,
				out userQuery, out passwordsHashed);
			if (dbConnectionString == null)
			{
				throw new EnterpriseDT.Net.FtpServer.Config.ConfigException ("No database user connection-string set.");
			}
			if (userQuery == null)
			{
				throw new EnterpriseDT.Net.FtpServer.Config.ConfigException ("No database user query set.");
			}
			// Without the macro, Replace in LoadUserInfo would leave the query unchanged, so every
			// user name would run the same query.
			if (!userQuery.Contains ("%UserName%"))
			{
				throw new EnterpriseDT.Net.FtpServer.Config.ConfigException ("User database query does not contain user-name macro, '%UserName%'.");
			}
		}
	}

	/// <summary>
	/// Splits the string by position: the connection string comes before the first separator, the
	/// query sits between the first and second, the hashed flag follows, and an optional provider
	/// comes after a third. The flag is parsed as an integer, and only 1 means true. Example:
	/// "DSN=x-&amp;&amp;-SELECT 1-&amp;&amp;-0" gives "DSN=x", "SELECT 1", false and the OleDb
	/// default. If the first two separators are missing, Substring throws
	/// ArgumentOutOfRangeException; a non-integer flag throws FormatException.
	/// </summary>
	public static void ParseConfiguration (string configuration, out string providerName, out string connectionString, out string query, out bool isPasswordHashed)
	{
		int i = configuration.IndexOf (SEPARATOR);
		int qMarksStart = i + SEPARATOR.Length;
		int i2 = configuration.IndexOf (SEPARATOR, qMarksStart);
		int hashedStart = i2 + SEPARATOR.Length;
		int i3 = configuration.IndexOf (SEPARATOR, hashedStart);
		// Without a third separator, the flag runs to the end of the string.
		bool containsProvider = (i3 >= 0);
		int providerStart = containsProvider ? (i3 + SEPARATOR.Length) : -1;
		connectionString = configuration.Substring (0, i);
		query = configuration.Substring (qMarksStart, i2 - qMarksStart);
		isPasswordHashed = Int32.Parse (configuration.Substring (hashedStart, (containsProvider ? i3 : configuration.Length) - hashedStart)) == 1;

		if (containsProvider)
		{
			providerName = configuration.Substring (providerStart);
		}
		else
		{
			providerName = "System.Data.OleDb"; // set default provider
		}
	}

	/// <summary>
	/// Null, empty or whitespace input returns null strings and a false flag without parsing; any
	/// other input throws as the five-argument overload does.
	/// </summary>
	public static DBAuthConfig ParseConfiguration (string configuration)
	{
		string providerName = null;
		string connectionString = null;
		string query = null;
		bool isPasswordHashed = false;

		if (!String.IsNullOrWhiteSpace (configuration))
		{
			ParseConfiguration (configuration, out providerName, out connectionString, out query, out isPasswordHashed);
		}

		return new DBAuthConfig
		{
			ProviderName = providerName,
			ConnectionString = connectionString,
			Query = query,
			IsPasswordHashed = isPasswordHashed
		};
	}

	/// <summary>
	/// Maps the keywords mysql, sqlite and postgresql, in any case, to provider invariant names;
	/// any other name is looked up as given. An unregistered name becomes an
	/// InvalidOperationException, and any other lookup failure becomes an AuthenticationException.
	/// </summary>
	public static DbProviderFactory GetFactory (string providerName)
	{
		if (String.IsNullOrEmpty (providerName))
		{
			throw new ArgumentException ("The provider name cannot be null or empty.");
		}

		// Create dictionary with providers keywords and provider names
		Dictionary<string, string> providerDict = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase)
		{
			{ "mysql", "MySql.Data.MySqlClient" },
			{ "sqlite", "Devart.Data.SQLite" },
			{ "postgresql", "Npgsql" }
		};

		// Check if the given provider name matches any known provider keyword
		if (providerDict.TryGetValue (providerName, out string matchedProviderName))
		{
			// If matched, use the actual provider name
			providerName = matchedProviderName;
		}

		// Register known providers
		if (!IsProviderRegistered ("Devart.Data.SQLite"))
		{
			// Checked on every call; the first call registers the three bundled factories
			// process-wide, and later calls skip them. Other names, such as the OleDb default,
			// must already be registered.
			DbProviderFactories.RegisterFactory ("Devart.Data.SQLite", SQLiteProviderFactory.Instance);
		}
		if (!IsProviderRegistered ("MySql.Data.MySqlClient"))
		{
			DbProviderFactories.RegisterFactory ("MySql.Data.MySqlClient", MySqlClientFactory.Instance);
		}
		if (!IsProviderRegistered ("Npgsql"))
		{
			DbProviderFactories.RegisterFactory ("Npgsql", Npgsql.NpgsqlFactory.Instance);
		}

		try
		{
			DbProviderFactory factory = DbProviderFactories.GetFactory (providerName);
			return factory;
		}
		catch (ArgumentException)
		{
			throw new InvalidOperationException ("The provider '" + providerName + "' is not registered. " +
				"Please ensure the provider name is correct and that it is properly registered in the configuration or dynamically at runtime.");
		}
		catch (Exception ex)
		{
			throw new DTRoot.Core.AuthenticationException ("An error occurred while retrieving the provider '" + providerName + "': " + ex.Message);
		}
	}

	/// <summary>
	/// @see EnterpriseDT.Net.FtpServer.Core.IAuthenticator.LoadUserInfo(IUserInfo)
	/// </summary>
	public override DTRoot.Core.LoadedUserInfo LoadUserInfo (DTRoot.Core.IUserInfo userInfo)
	{
		// Returns null and marks the name invalid when no row matches. Otherwise the columns map
		// by position: 0 password, 1 home directory, 2 groups, 3 salt, 4 RSA key, 5 DSA key, 6
		// log-in-as user, 7 ECDSA key, 8 Ed25519 key. The checks below repeat those of Initialize
		// and also catch an instance that was never initialised.
		log.Debug (
			"DatabaseAuthenticator.CheckUserName: user={0}",
			userInfo.UserName);
		if (dbConnectionString == null)
		{
			throw new EnterpriseDT.Net.FtpServer.Config.ConfigException ("No user database connection-string set.");
		}
		if (userQuery == null)
		{
			throw new EnterpriseDT.Net.FtpServer.Config.ConfigException ("No user database query set.");
		}
		if (!userQuery.Contains ("%UserName%"))
		{
			throw new EnterpriseDT.Net.FtpServer.Config.ConfigException ("Database user query does not contain user-name macro, '%UserName%'.");
		}
		// Create the factory for the database we are using
        DbProviderFactory factory = GetFactory(dbProviderName);

		// Single quotes are doubled for every provider, and backslashes are doubled as well for
		// MySQL, before the name is pasted into the query text; e.g. a'b becomes a''b.
		string username = EscapeUserName (factory, userInfo.UserName); // avoid SQL injection
		string query = userQuery.Replace ("%UserName%", username);
		log.Debug ("DatabaseAuthenticator.CheckUserName: checkQuery={0}", query);

        // Open the connection		
		DbConnection cnn = factory.CreateConnection ();
		cnn.ConnectionString = dbConnectionString;

		// Set up the SQL command
		DbCommand cmd = factory.CreateCommand ();
		cmd.Connection = cnn;
		cmd.CommandText = query;

		// Create the adapter, which maps the returned data into the data set
		DbDataAdapter da = factory.CreateDataAdapter ();
		da.SelectCommand = cmd;

		// Set up the data set and populate it
		DataTable dt = new DataTable ("User");
		// Fill opens the closed connection, loads every returned row into the table and closes the
		// connection again; only the first row is used.
		da.Fill (dt);
		// Any row at all marks the name as valid, even if its later columns are missing or DBNull.
		userInfo.IsValidUserName = (dt.Rows.Count > 0);
		if (dt.Rows.Count == 0)
		{
			log.Debug ("No rows found for user {0}", userInfo.UserName);
			return null;
		}

		DataRow userRow = dt.Rows [0];
		// A missing or DBNull password column is treated as a configuration error, not as an
		// unknown user.
		if (userRow.ItemArray.Length < 1 || userRow.ItemArray [0] == null || userRow.ItemArray [0] is DBNull)
		{
			throw new EnterpriseDT.Net.FtpServer.Config.ConfigException ("User database returned empty row: {0}", userInfo.UserName);
		}

		// An optional column reads as null when the row is shorter or holds DBNull; a blank home
		// directory, group list or salt is turned into null too.
		string homeDir = userRow.ItemArray.Length > 1 && !(userRow.ItemArray [1] is DBNull) ? userRow.ItemArray [1].ToString () : null;
		if ((homeDir != null) && (homeDir.Trim () == ""))
			homeDir = null;

		string groups = userRow.ItemArray.Length > 2 && !(userRow.ItemArray [2] is DBNull) ? userRow.ItemArray [2].ToString () : null;
		if ((groups != null) && (groups.Trim () == ""))
			groups = null;

		string salt = userRow.ItemArray.Length > 3 && !(userRow.ItemArray [3] is DBNull) ? userRow.ItemArray [3].ToString () : null;
		if ((salt != null) && (salt.Trim () == ""))
			salt = null;

		// Key columns keep their raw value, text or binary, for ToPublicKeyBytes to convert.
		object rsaKey = userRow.ItemArray.Length > 4 && !(userRow.ItemArray [4] is DBNull) ? userRow.ItemArray [4] : null; // byte[] or string

		object dsaKey = userRow.ItemArray.Length > 5 && !(userRow.ItemArray [5] is DBNull) ? userRow.ItemArray [5] : null; // byte[] or string

		string logInAsUser = userRow.ItemArray.Length > 6 && !(userRow.ItemArray [6] is DBNull) ? userRow.ItemArray [6].ToString () : null;

		object ecdsaKey = userRow.ItemArray.Length > 7 && !(userRow.ItemArray [7] is DBNull) ? userRow.ItemArray [7] : null;  // byte[] or string

		object ed25519Key = userRow.ItemArray.Length > 8 && !(userRow.ItemArray [8] is DBNull) ? userRow.ItemArray [8] : null;  // byte[] or string

		// get the correct password hash
		string storedPw = userRow [0].ToString ();
		// With hashing off, the stored plain password is hashed here with the salt, which may be
		// null, so PasswordHash holds a hash in both cases.
		string passwordHash = passwordsHashed ? storedPw : DTRoot.Core.PasswordHelper.GetPasswordHash (salt, storedPw);

		log.Debug ("User {0}: passwords hashed={1}", userInfo.UserName, passwordsHashed);

		DTRoot.Core.LoadedUserInfo userData = new DTRoot.Core.LoadedUserInfo ();

		// return the password and home directory from this row of data
		userData.PasswordHash = passwordHash;
		userData.PasswordSalt = salt;
		userData.HomeDirectory = homeDir;
		if (groups != null)
		{
			log.Debug ("Groups={0}", groups);
			try
			{
				// The group list is comma-separated; a parse failure is logged and adds no groups,
				// without failing the lookup.
				userData.Groups.AddRange ((IEnumerable<string>)EnterpriseDT.Util.CommaSeparatedList.FromString (groups));
			}
			catch (Exception e)
			{
				log.Error ("Error while parsing groups of user {0}: {1}", e, userInfo.UserName, groups);
			}
		}

		if (rsaKey != null)
		{
			userData.RSAPublicKeys.Add (ToPublicKeyBytes (rsaKey));
		}

		if (dsaKey != null)
		{
			userData.DSAPublicKeys.Add (ToPublicKeyBytes (dsaKey));
		}

		if (ecdsaKey != null)
		{
			userData.ECDSAPublicKeys.Add (ToPublicKeyBytes (ecdsaKey));
		}

		if (ed25519Key != null)
		{
			userData.Ed25519PublicKeys.Add (ToPublicKeyBytes (ed25519Key));
		}

		// Cleared before each lookup so that a previous user's override does not carry over; a
		// blank or whitespace-only value counts as absent.
		logInAsUserOverride = null;
		if (!String.IsNullOrWhiteSpace (logInAsUser))
		{
			logInAsUserOverride = logInAsUser;
		}

		return userData;
	}

	private static string EscapeUserName (DbProviderFactory factory, string userName)
	{
		string escaped = userName.Replace ("'", "''");
		if (factory is MySqlClientFactory)
		{
			escaped = escaped.Replace ("\\", "\\\\");
		}
		return escaped;
	}

	/// <summary>
	/// Falls back to the base class's name unless the latest LoadUserInfo set an override.
	/// </summary>
	public override string LogInAsUserName
	{
		get
		{
			return logInAsUserOverride == null ? base.LogInAsUserName : logInAsUserOverride;
		}
	}

	/// <summary>
	/// A text key is read as ASCII, parsed by the public key factory and returned in OpenSSH byte
	/// form. A binary key is returned as stored, unless it looks UTF-16 encoded; then only its
	/// even-indexed bytes are kept, so 41 00 42 00 becomes 41 42. Any other column type throws
	/// FormatException.
	/// </summary>
	private byte[] ToPublicKeyBytes (object keyObj)
	{
		if (keyObj is string)
		{
			string keyAscii = (string)keyObj;
			byte[] pubKeyBytes = publicKeyFactory.GeneratePublicKey (Encoding.ASCII.GetBytes (keyAscii)).ToByteArrayOpenSSH ("");
			return pubKeyBytes;
		}
		if (keyObj is byte[])
		{
			byte[] bytes = (byte[])keyObj;
			if (IsUnicodeEncoded (bytes))
			{
				byte[] fixedBytes = new byte[bytes.Length / 2];
				for (int i = 0; i < bytes.Length; i += 2)
				{
					fixedBytes [i / 2] = bytes [i];
				}
				keyObj = fixedBytes;
			}
			return (byte[])keyObj;
		}
		throw new FormatException ("Field containing public key must be text or binary");
	}

	/// <summary>
	/// The length must be even and non-zero, and every odd-indexed byte among the first 20 (indexes
	/// 1, 3, … 19) must be zero; later bytes are not checked.
	/// </summary>
	private bool IsUnicodeEncoded (byte[] keyObj)
	{
		if (keyObj.Length == 0 || keyObj.Length % 2 != 0)
			return false;
		for (int i = 1; i < 20 && i < keyObj.Length; i += 2)
		{
			if (keyObj [i] != 0)
				return false;
		}
		return true;
	}

	/// <summary>
	/// @see EnterpriseDT.Net.FtpServer.Core.AuthenticatorConfiguration
	/// </summary>
	protected override DTRoot.Core.AuthenticatorConfiguration NewConfigurationObject (string configuration)
	{
		if (configuration != null)
		{
			// Rewriting ALT_SEPARATOR lets either form parse; null passes through unchanged and
			// yields an empty DBAuthConfig.
			configuration = configuration.Replace (ALT_SEPARATOR, SEPARATOR);
		}
		DBAuthConfig dbAuthConfig = ParseConfiguration (configuration);

		// The result serialises back through DBAuthConfig.ToString, which writes SEPARATOR, and
		// exposes the four parts as named properties.
		return new DTRoot.Core.AuthenticatorConfiguration (new Func<string> (dbAuthConfig.ToString))
			.AddProperties<string> (dbAuthConfig, "ProviderName", "ConnectionString", "Query")
			.AddProperties<bool> (dbAuthConfig, "IsPasswordHashed")
		;
	}
	/// <summary>
	/// Constructor that initializes the logger.
	/// </summary>
	public DatabaseAuthenticator ()
	{
		log = Logger.GetLogger ("DBAuth");
		publicKeyFactory = new EnterpriseDT.Net.Ftp.Ssh.PublicKeyFactory ();
	}

	/// <summary>
	/// Only ArgumentException counts as not registered; any other exception reaches the caller.
	/// </summary>
	internal static bool IsProviderRegistered (string providerName)
	{
		try
		{
			DbProviderFactory factory = DbProviderFactories.GetFactory (providerName);
			return factory != null;
		}
		catch (ArgumentException)
		{
			return false;
		}
	}
} // end DatabaseAuthenticator


public class DBAuthConfig
{
	private string providerName;
	private string connectionString;
	private string query;
	private bool isPasswordHashed;
	public string ProviderName
	{
		get { return providerName; }
		set { providerName = value; }
	}
	public string ConnectionString
	{
		get { return connectionString; }
		set { connectionString = value; }
	}
	public string Query
	{
		get { return query; }
		set { query = value; }
	}
	public bool IsPasswordHashed
	{
		get { return isPasswordHashed; }
		set { isPasswordHashed = value; }
	}
	public override string ToString ()
	{
		// Writes the parts in the order ParseConfiguration reads them, with the flag as 1 or 0.
		// The provider part is left out when it is null, so parsing falls back to the OleDb
		// default.
		return ConnectionString + DatabaseAuthenticator.SEPARATOR + Query + DatabaseAuthenticator.SEPARATOR + (IsPasswordHashed ? "1" : "0") + (ProviderName != null ? DatabaseAuthenticator.SEPARATOR + ProviderName : "");
	}
} // end DBAuthConfig
} // end DBAuth
namespace EnterpriseDT.Net.FtpServer.Extensions.Azure
{
	/// <summary>
	/// Handles a two-part form: name=value pairs joined by ";" on one line, then a line break, then
	/// /share/dir.
	/// </summary>
	public class AzureConfigParser
	{
		// Helper method to construct the full connection string and path format
		internal static string BuildConfigString(string accountName, string accountKey, Dictionary<string, string> propertyDict, string shareName, string directoryAndFileName)
		{
			return string.Format("{0}\n/{1}/{2}", BuildConnectionString(accountName, accountKey, propertyDict), shareName, directoryAndFileName);
		}

		// Helper method to generate the .NET connection string from account name, account key, and propertyDict
		internal static string BuildConnectionString(string accountName, string accountKey, Dictionary<string, string> propertyDict)
		{
			// Writes into the caller's dictionary, overwriting any AccountName and AccountKey
			// already there, so the caller sees the change.
			propertyDict["AccountName"] = accountName;
			propertyDict["AccountKey"] = accountKey;
			// Reconstruct the connection string in .NET format
			return string.Join(";", propertyDict.Select(i => string.Format("{0}={1}", i.Key, i.Value)));
		}

		// Helper method to check if a given connection string is formatted correctly
		internal static bool IsValid(string input)
		{
			string shareName;
			string directoryPath;
			Dictionary<string, string> propertyDict = new Dictionary<string, string>();

			return TryParse(input, propertyDict, out shareName, out directoryPath);
		}


		// Main method to extract fields
		internal static bool TryParse(string input, Dictionary<string, string> propertyDict, out string shareName, out string dir)
		{
			// Define regex patterns
			string propertyItemPattern = "(?<name>[^=]+)";
			string propertyValuePattern = "(?<value>[^;]*)";
			string propertyPattern = string.Format("(?<pair>{0}={1})", propertyItemPattern, propertyValuePattern);
			// A name may hold anything but "=", and a value anything but ";". Every pair reuses
			// the same named groups, so the name and value captures line up by index.
			string connectionStringPattern = string.Format("^{0}(;{0})*", propertyPattern);

			string shareNamePattern = @"/(?<share>[^/]*)";
			string dirPattern = @"/(?<dir>.*)";
			string sharePathPattern = shareNamePattern + dirPattern;

			// Construct full regex pattern
			Regex uri = new Regex(string.Format("^{0}[\r\n]+{1}$", connectionStringPattern, sharePathPattern), RegexOptions.Multiline);
			Match match = uri.Match(input);

			if (!match.Success)
			{
				shareName = dir = null;
				return false;
			}

			// Extract connection string pairs
			Dictionary<string, string> connectionStringDict = new Dictionary<string, string>();
			// A repeated name keeps its last value.
			int propertyCount = match.Groups["name"].Captures.Count;
			for (int i = 0; i < propertyCount; i++)
			{
				string name = match.Groups["name"].Captures[i].Value;
				string value = match.Groups["value"].Captures[i].Value;
				connectionStringDict[name] = value;
			}

			// Ensure AccountName, AccountKey are found
			if (!connectionStringDict.ContainsKey("AccountName") || !connectionStringDict.ContainsKey("AccountKey"))
			{
				shareName = dir = null;
				return false;
			}

			// Add default values for `EndpointSuffix` and `DefaultEndpointsProtocol` if missing
			if (!connectionStringDict.ContainsKey("EndpointSuffix"))
			{
				// Defaults fill in only missing keys; a given value is kept even when it is empty.
				connectionStringDict["EndpointSuffix"] = "core.windows.net";
			}
			if (!connectionStringDict.ContainsKey("DefaultEndpointsProtocol"))
			{
				connectionStringDict["DefaultEndpointsProtocol"] = "https";
			}

			// The caller's dictionary is replaced only on success; each failure returns before
			// this point and leaves it untouched.
			propertyDict.Clear();
			foreach (var kvp in connectionStringDict)
			{
				propertyDict[kvp.Key] = kvp.Value;
			}

			// The share may be empty, as [^/]* allows; "//x" gives an empty share and dir "x".
			shareName = match.Groups["share"].Captures[0].Value;
			dir = match.Groups["dir"].Captures[0].Value;

			return true;
		}

		// Wrapper method to generate the connection string and parse the URI
		internal static bool TryParseConnectionString(string input, out string azureConnectionString, out string shareName, out string dir)
		{
			var connectionDict = new Dictionary<string, string>();
			// Parse the DefaultEndpointsProtocol, AccountName, AccountKey, and File URI from the input
			if (!TryParse(input, connectionDict, out shareName, out dir))
			{
				azureConnectionString = null;
				return false;
			}
			// Call the method to construct the connection string
			azureConnectionString = BuildConnectionString(connectionDict ["AccountName"], connectionDict ["AccountKey"], connectionDict);
			return true;
		}
	}
}
