using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Security;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.FileSystem.Windows {
	/// <summary>
	/// System-related folders.
	/// </summary>
	public class SpecialFolder
	{
		private static Logger logger = Logger.GetLogger("SpecialFolder");

		/// <summary>
		/// Internally defined special folders.
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// Values other than Home match Environment.SpecialFolder numbers, so GetPath can cast
			/// them directly.
			/// </summary>
			Personal = 5,
	        DesktopDirectory = 16,
			MyPictures = 39,
			MyMusic = 13,
			/// <summary>
			/// Refers to the current user's home folder, taken from the
			/// USERPROFILE environment variable, or from HOMEDRIVE and
			/// HOMEPATH if that is not set.
			/// </summary>
			Home = 10000 // higher than largest .NET special folder number
		};

		/// <summary>
		/// Gets the path for the specified special folder.
		/// </summary>
		/// <param name="session">The user session to impersonate.</param>
		/// <param name="type">The special folder type.</param>
		/// <returns>The full path of the special folder.</returns>
		internal static string GetPath(IUserSession session, Type type)
		{
			// Types whose number is a .NET special folder are resolved by the runtime under the
			// user's identity.
			if (Enum.IsDefined(typeof(Environment.SpecialFolder), (int)type))
			{
				using (session.Personate(true))
				{
					return Environment.GetFolderPath((Environment.SpecialFolder)type);
				}
			}
			else if (type == Type.Home)
			{
				// Home is resolved from the impersonated user's environment block, preferring
				// USERPROFILE, then HOMEDRIVE plus HOMEPATH.
				using (session.Personate(true))
				{
					var vars = GetEnvironmentVariables();
					if (vars.ContainsKey("USERPROFILE"))
					{
						return vars["USERPROFILE"];
					}
					else if (vars.ContainsKey("HOMEDRIVE") && vars.ContainsKey("HOMEPATH"))
					{
						return vars["HOMEDRIVE"] + vars["HOMEPATH"];
					}
					throw new ServerErrorException("Could not resolve environment variables for home folder");
				}
			}
			throw new ConfigException("No such special folder type {0}={1}", type.ToString(), (int)type);
		}

		[DllImport("userenv.dll", SetLastError=true)]
		private static extern bool CreateEnvironmentBlock(ref IntPtr lpEnvironment, IntPtr hToken, bool bInherit);

		[DllImport("userenv.dll", SetLastError=true)]
		private static extern bool DestroyEnvironmentBlock(IntPtr lpEnvironment);

		/// <summary>
		/// Parse the specified special folder type name.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		/// <seealso cref="System.Enum.Parse(System.Type,string)"/>
		public static Type Parse(string s)
		{
			return (Type)Enum.Parse(typeof(Type), s);
		}

		/// <summary>
		/// Obtains the name used for a special folder type.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		/// <exception cref="ConfigException">If the special folder type is not supported</exception>
		public static string ToString(Type type)
		{
			switch (type)
			{
				case Type.Personal:
					return "My Documents";
				case Type.DesktopDirectory:
					return "Desktop";
				case Type.MyPictures:
					return "Pictures";
				case Type.MyMusic:
					return "My Music";
				case Type.Home:
					return "home";
				default:
					throw new ConfigException("No such special folder type {0}={1}", type.ToString(), (int)type);
			}
		}

		/// <summary>
		/// Gets the user environment variables for the identity
		/// represented by the specified token. Any failures to
		/// create the environment block will result in an empty
		/// dictionary being returned, rather than an exception,
		/// because some environment variables may be unavailable
		/// (e.g. roaming profiles), but this shouldn't stop the
		/// session from starting ...
		/// </summary>
		internal static Dictionary<string, string> GetEnvironmentVariables()
		{
			// The block is a run of UTF-16 "name=value" strings, each null-terminated, ending at
			// an empty string.
			var result = new Dictionary<string, string>();
			try
			{
				var environmentAddress = IntPtr.Zero;
				var windowsIdentity = WindowsIdentity.GetCurrent();
				if (!CreateEnvironmentBlock(ref environmentAddress, windowsIdentity.Token, false))
				{
					logger.Error("Could not create environment block: {0}", null, Marshal.GetLastWin32Error());
					return result;
				}
				try
				{
					var offset = 0;
					while (true)
					{
						var variable = Marshal.PtrToStringUni(new IntPtr(environmentAddress.ToInt64() + offset));
						// Advance past the string plus its two-byte UTF-16 terminator; for "A=1"
						// that is 6 + 2 = 8 bytes.
						offset += Encoding.Unicode.GetByteCount(variable) + 2;
						if (String.IsNullOrEmpty(variable))
						{
							break;
						}
						// The name ends at the first '='; the value is everything after it.
						var name = variable.Substring(0, variable.IndexOf("="));
						var value = variable.Substring(variable.IndexOf("=") + 1, variable.Length - 1 - variable.IndexOf("="));
						logger.Debug("Adding environment variable {0}={1}", name, value);
						// A repeated name keeps its last value.
						result[name] = value;
					}
					return result;
				}
				finally
				{
					try
					{
						// The block is freed whether or not parsing succeeded.
						DestroyEnvironmentBlock(environmentAddress);
					}
					catch(Exception e)
					{
						logger.Error(e);
					}
				}
			}
			catch (Exception e)
			{
				logger.Error("Error while reading environment variables", e);
			}
			return result;
		}
	}

}
