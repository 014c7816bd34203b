using System;
using System.Linq;
using System.Security;
using System.Text;

using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem.Adapter;
using EnterpriseDT.Util.Debug;

using Jint;
using Jint.Native;
using Jint.Runtime;

using EnterpriseDT.Net.FtpServer.Http.Database;
using EnterpriseDT.Util.Json;
using Esprima;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript {
	public class JSSConsole {

		// Scripting engine
		public static void Run(Server server, string scriptFile = null, string code = null) {
			// Retrieve the administrator account first
			var site = server.GetSites().First(s => s.AllowAdmin());
			var user = server.UserManager.GetUserDetails(site, SystemGuids.AdminUser);

			// Setup a connection to verify we can access the file
			var session = new ClassicFTPSConnection(site, new LogTag("JSSConsole"));
			session.HttpOnly = true;
			session.User = user;
			session.Secure = true;
			


			// True only when no code, file or redirected input is given; then the loop below reads
			// lines until exit.
			bool console = false;
			// If we are provided with of code, that overrides any other input
			string src = "";
			// Code takes priority over scriptFile, which takes priority over redirected input.
			if (code != null) {
				src = code;
			}
			// Load the JSS file
			else if (scriptFile != null)
 {
				var vFile = server.FileSystemMan.GetFile(session, scriptFile);

				if (!vFile.Exists(session)) {
					Console.Error.WriteLine("No such file: " + scriptFile + ".");
					return;
				}

				// Read all the data into the string
				src = Encoding.UTF8.GetString(vFile.GetBytes(session));
			}
			// Read from the input stream
			else if (Console.IsInputRedirected) {
				src = Console.In.ReadToEnd();
			}
			// Read the input stream in a loop
			else {
				console = true;
			}

			// Setup the JS engine with the file as the input
			JavaScriptEngine engine = new JavaScriptEngine(false);

			// Return a VFS adapter to expose local volume
			JavaScriptAdapterHost adapter = new JavaScriptAdapterHost(session, null,  server.FileSystemMan);
			adapter.ForConsole = true;

			// Execute, outputing to the default output stream
			engine.ExecuteScript(
				delegate() { return "/"; },
				null,
				adapter,
				(string message) => { Console.WriteLine(message); },
				"JSS System.Console",
				session.User.UserID,
				null);

			// Setup the output encoding for the console
			var encoding = Encoding.UTF8;
			// Set after ExecuteScript, so output written during that setup uses the previous
			// console encoding.
			Console.OutputEncoding = encoding;
			Console.InputEncoding = encoding;

			do {
				// Execute the file
				if (!String.IsNullOrWhiteSpace(src)) {
					// Errors are reported and swallowed, so one bad line in the interactive loop
					// does not end the session.
					try {
						// Execute the command and output
						var lastRet = engine.Execute(src);

						// If ending with a ; serialization will fail so we skip
						if (!src.EndsWith(";") && lastRet != null && !(lastRet is JsNull) && !(lastRet is JsUndefined)) {
							Console.WriteLine(JsonSerializer.SerializeObject(ScriptEngineExtension.DecomposeObject(lastRet), JsonFormat.Pretty));
						}
					} catch (ParserException ex) {
						Console.Error.WriteLine("Syntax error: " + ex.Message);
					} catch (JavaScriptException ex) {
						Console.Error.WriteLine("Error: " + ex.Message + "\r\n" + ex.JavaScriptStackTrace);
					} catch (Exception ex) {
						Console.Error.WriteLine($"{ex.GetType().FullName}: {ex.Message}\r\n{ex.StackTrace}");
					}
				}

				// Non-interactive input runs exactly once.
				if (!console) {
					break;
				}

				// Read an input line until exit or quit is entered
				Console.Write("JSS> ");
				// ReadLine returns null at end of input, which ends the loop like exit or quit in
				// any letter case.
				src = Console.ReadLine();
			} while (src != null && src.ToLower() != "exit" && src.ToLower() != "quit");
		}
	}
}
