/*
 * Turns one template configuration database into per-node copies so several server instances can
 * run on one machine, one copy per given local IPv4 address. BuildCluster checks every input
 * before touching any file. It then, for each address in turn, copies the template, rewrites the
 * copy's Server and ServerSite rows over a SQLite connection, and records the copy's path and
 * machine ID. After all copies are written, the collected entries are printed to the console as
 * pretty JSON under a servers array.
 */
using System;
using System.Collections.Generic;
using Devart.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

using EnterpriseDT.Util.Json;
using EnterpriseDT.Net.FtpServer.Config.ADO;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
    public class ClusterConfigBuilder
    {
        public static void BuildCluster(string templateConfigPath, bool overwrite, IEnumerable<string> ipAddresses)
        {
            if (!File.Exists(templateConfigPath))
            {
                throw new FileNotFoundException("Template configuration file not found.");
            }

            // Count() walks the sequence, and fewer than two addresses is rejected before any file
            // is made.
            if (ipAddresses == null || ipAddresses.Count() < 2)
            {
                throw new ArgumentException("At least two IP addresses are required.");
            }

            // Duplicates are found by exact string comparison.
            if (ipAddresses.Distinct().Count() != ipAddresses.Count())
            {
                throw new ArgumentException("IP addresses must be unique.");
            }

            // Validate IP addresses
            foreach (var ip in ipAddresses)
            {
                if (!IPAddress.TryParse(ip, out _))
                {
                    throw new ArgumentException($"Invalid IP address: {ip}");
                }
            }

            // Ensure IP addresses exist on the local machine
            var localIPs = GetLocalIPAddresses();
            // The local set holds only IPv4 text forms, so an IPv6 address that parsed above fails
            // here; each input must match an interface's address text exactly.
            if (!ipAddresses.All(ip => localIPs.Contains(ip)))
            {
                throw new ArgumentException("One or more IP addresses do not exist on the local machine.");
            }

            var serverInfos = new List<object>();

            int index = 0;
            foreach (var ip in ipAddresses)
            {
                // index is 1 for the first address, so rows are named Server 1, Server 2 and so on
                // in input order.
                index++;

                // Generate a unique file name by appending the IP address to the base name
                string extension = Path.GetExtension(templateConfigPath);
                string baseName = Path.GetFileNameWithoutExtension(templateConfigPath);
                // For a template Config.db and address A, the copy is Config-A.db in the
                // template's directory.
                string nodeConfigFile = Path.Combine(Path.GetDirectoryName(templateConfigPath), $"{baseName}-{ip}{extension}");

                // Without overwrite, an existing copy stops the run, and copies already made for
                // earlier addresses stay on disk.
                if (!overwrite && File.Exists(nodeConfigFile))
                {
                    throw new ArgumentException($"Node configuration file already exists: {nodeConfigFile}");
                }

                File.Copy(templateConfigPath, nodeConfigFile, overwrite);

                using (var connection = (SQLiteConnection)SQLiteConnectionFactory.CreateConnection(nodeConfigFile))
                {
                    connection.Open();

                    // Modify server entry using ADO.NET
                    var updateCommand = new SQLiteCommand(
                        "UPDATE Server " +
                        "SET Name = @Name, " +
                        "MachineName = @MachineName, " +
                        "LatestMachineID = @LatestMachineID, " +
                        "IPAddresses = @IPAddresses",
                        connection);

                    // The Server update has no WHERE clause, so every row in the copy's Server
                    // table gets these values; the machine ID is ID: followed by the address.
                    updateCommand.Parameters.AddWithValue("@Name", $"Server {index}");
                    updateCommand.Parameters.AddWithValue("@MachineName", $"Machine {index}");
                    updateCommand.Parameters.AddWithValue("@LatestMachineID", $"ID:{ip}");
                    updateCommand.Parameters.AddWithValue("@IPAddresses", ip);
                    updateCommand.ExecuteNonQuery();

                    // Modify serversite entries using ADO.NET
                    var updateSiteCommand = new SQLiteCommand(
                        "UPDATE ServerSite " +
                        "SET FTPInterfaces = @IP, " +
                        "SFTPInterfaces = @IP, " +
                        "HTTPInterfaces = @IP " +
                        "WHERE ServerID = (SELECT ServerID FROM Server LIMIT 1)",
                        connection);

                    // FTP, SFTP and HTTP interfaces are all bound to this node's address on each
                    // ServerSite row belonging to the Server row that LIMIT 1 returns.
                    updateSiteCommand.Parameters.AddWithValue("@IP", ip);
                    updateSiteCommand.ExecuteNonQuery();
                }

                // Anonymous objects are used only to shape the JSON output, under the names that
                // cluster run reads. The machine ID matches the one written to the database.
                serverInfos.Add(new
                {
                    configPath = nodeConfigFile,
                    machineID = $"ID:{ip}"
                });
            }

            var json = JsonSerializer.SerializeObject(new { servers = serverInfos }, JsonFormat.Pretty);
            System.Console.WriteLine(json);
        }

        /// <summary>
        /// Gathers the text of every IPv4 unicast address on all network interfaces, with no filter
        /// on interface state, into a set for BuildCluster's membership test.
        /// </summary>
        private static HashSet<string> GetLocalIPAddresses()
        {
            return new HashSet<string>(
                NetworkInterface.GetAllNetworkInterfaces()
                    .SelectMany(ni => ni.GetIPProperties().UnicastAddresses)
                    .Where(ua => ua.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    .Select(ua => ua.Address.ToString()));
        }
    }
}
