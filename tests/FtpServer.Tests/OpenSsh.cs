using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// Debian's OpenSSH clients (sftp, scp, ssh) run against a test server's SSH port from a
	/// folder of their own; passwords go in through SSH_ASKPASS.
	/// </summary>
	internal class OpenSsh
	{
		private readonly int port;

		/// <summary>The clients' working folder.</summary>
		internal readonly string Dir = Directory.CreateTempSubdirectory("openssh-").FullName;

		internal OpenSsh(int port)
		{
			this.port = port;
			File.WriteAllText(Path.Combine(Dir, "askpass"), "#!/bin/sh\necho \"$SSHPASS\"\n");
			File.SetUnixFileMode(Path.Combine(Dir, "askpass"), UnixFileMode.UserRead | UnixFileMode.UserExecute);
		}

		/// <summary>
		/// Runs an OpenSSH program as the user, logging in with the password or the key file;
		/// "{user}" in the arguments stands for the user at 127.0.0.1. The input is sent as it is,
		/// or, to a terminal (-tt), typed line by line. Returns the exit code and what it printed.
		/// </summary>
		internal int Run(string program, string user, string password, string key, string input, out string output, params string[] args)
		{
			var info = new ProcessStartInfo(program)
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
				WorkingDirectory = Dir
			};
			info.Environment["SSH_ASKPASS"] = Path.Combine(Dir, "askpass");
			info.Environment["SSH_ASKPASS_REQUIRE"] = "force";
			info.Environment["SSHPASS"] = password ?? "";
			info.ArgumentList.Add(program == "ssh" ? "-p" : "-P");
			info.ArgumentList.Add(port.ToString());
			foreach (string option in new[] { "StrictHostKeyChecking=no", "UserKnownHostsFile=/dev/null", "LogLevel=ERROR",
				"BatchMode=no", "IdentitiesOnly=yes", key == null ? "PubkeyAuthentication=no" : "PasswordAuthentication=no" })
			{
				info.ArgumentList.Add("-o");
				info.ArgumentList.Add(option);
			}
			if (key != null)
			{
				info.ArgumentList.Add("-i");
				info.ArgumentList.Add(key);
			}
			foreach (string arg in args)
				info.ArgumentList.Add(arg.Replace("{user}", user + "@127.0.0.1"));
			bool terminal = Array.IndexOf(args, "-tt") >= 0;
			using (Process process = Process.Start(info))
			{
				StringBuilder text = new StringBuilder();
				process.OutputDataReceived += (s, e) => { lock (text) text.AppendLine(e.Data); };
				process.ErrorDataReceived += (s, e) => { lock (text) text.AppendLine(e.Data); };
				process.BeginOutputReadLine();
				process.BeginErrorReadLine();
				if (!terminal)
					process.StandardInput.Write(input ?? "");
				else
				{
					foreach (string line in (input ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries))
					{
						Thread.Sleep(1000);
						process.StandardInput.Write(line + "\r");
						process.StandardInput.Flush();
					}
					Thread.Sleep(1000);
				}
				process.StandardInput.Close();
				Assert.True(process.WaitForExit(60000), program + " did not end");
				process.WaitForExit();
				lock (text)
					output = text.ToString();
				return process.ExitCode;
			}
		}

		/// <summary>Runs sftp's batch of commands as the user with the password or the key file.</summary>
		internal int Sftp(string user, string password, string commands, out string output, string key = null)
		{
			return Run("sftp", user, password, key, commands, out output, "-b", "-", "{user}");
		}
	}
}
