using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// A TCP connection of this machine.
	/// </summary>
	public class TcpRow
	{
		public IPEndPoint LocalEndPoint { get; set; }

		public IPEndPoint RemoteEndPoint { get; set; }

		public TcpState State { get; set; }

		public int ProcessId { get; set; }
	}

	/// <summary>
	/// The machine's TCP table, read on Linux from /proc/net/tcp and /proc/net/tcp6.
	/// </summary>
	public static class NetStat
	{
		// States in the order of the kernel's TCP_* numbers (1 = ESTABLISHED ... 11 = CLOSING)
		private static readonly TcpState[] states = {
			TcpState.Unknown, TcpState.Established, TcpState.SynSent, TcpState.SynReceived,
			TcpState.FinWait1, TcpState.FinWait2, TcpState.TimeWait, TcpState.Closed,
			TcpState.CloseWait, TcpState.LastAck, TcpState.Listen, TcpState.Closing };

		/// <summary>
		/// The TCP connections, optionally sorted by local port.
		/// </summary>
		public static List<TcpRow> GetExtendedTcpTable(bool sorted)
		{
			var owners = GetSocketOwners();
			var rows = new List<TcpRow>();
			foreach (string file in new[] { "/proc/net/tcp", "/proc/net/tcp6" })
			{
				if (!File.Exists(file))
					continue;
				string[] lines = File.ReadAllLines(file);
				for (int i = 1; i < lines.Length; i++)
				{
					string[] f = lines[i].Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (f.Length < 10)
						continue;
					int state = int.Parse(f[3], NumberStyles.HexNumber);
					int pid;
					owners.TryGetValue(f[9], out pid);
					rows.Add(new TcpRow {
						LocalEndPoint = ParseEndPoint(f[1]),
						RemoteEndPoint = ParseEndPoint(f[2]),
						State = state < states.Length ? states[state] : TcpState.Unknown,
						ProcessId = pid });
				}
			}
			if (sorted)
				rows.Sort((a, b) => a.LocalEndPoint.Port.CompareTo(b.LocalEndPoint.Port));
			return rows;
		}

		// "0100007F:0015": the address as the kernel stores it (32-bit words in host order), then the port
		private static IPEndPoint ParseEndPoint(string s)
		{
			string[] parts = s.Split(':');
			byte[] bytes = new byte[parts[0].Length / 2];
			for (int w = 0; w < bytes.Length / 4; w++)
				for (int b = 0; b < 4; b++)
					bytes[w * 4 + b] = byte.Parse(parts[0].Substring(w * 8 + (3 - b) * 2, 2), NumberStyles.HexNumber);
			return new IPEndPoint(new IPAddress(bytes), int.Parse(parts[1], NumberStyles.HexNumber));
		}

		// socket inode -> id of a process that holds it open
		private static Dictionary<string, int> GetSocketOwners()
		{
			var owners = new Dictionary<string, int>();
			foreach (string dir in Directory.GetDirectories("/proc"))
			{
				int pid;
				if (!int.TryParse(Path.GetFileName(dir), out pid))
					continue;
				try
				{
					foreach (string fd in Directory.GetFiles(Path.Combine(dir, "fd")))
					{
						string target = new FileInfo(fd).LinkTarget;
						if (target != null && target.StartsWith("socket:["))
							owners[target.Substring(8, target.Length - 9)] = pid;
					}
				}
				catch (Exception)
				{
					// another user's process, or one that has ended
				}
			}
			return owners;
		}
	}
}
