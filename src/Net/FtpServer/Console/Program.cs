/*
 * Builds the command-line interface for the server and runs whichever command the arguments
 * select. The `config new`, `run` and hidden `cluster run`/`cluster build` commands are defined
 * here, and further commands are loaded from a JSON file. Both run paths go through RunServer,
 * which does several things in order: it sets up logging, turns either one config file or a
 * cluster definition into Core.Server instances, starts them, and optionally opens an admin
 * channel on a Unix Domain Socket. It then registers stop handlers for process exit, Ctrl+C and
 * SIGTERM and blocks on each server in turn. RunServer reports its outcome through
 * Environment.ExitCode, which the run handlers return as the process result.
 */
using EnterpriseDT.Net.FtpServer.Admin;
using EnterpriseDT.Net.FtpServer.Cluster;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.NamingConventionBinder;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.Json;
using log4net.Config;
using YamlDotNet.Core;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;

namespace EnterpriseDT.Net.FtpServer.Console
{
    class Program
    {
        private const string CONFIG_FILE_NAME = "config.db";
        /// <summary>
        /// Shared logger named "Console", used by every static method in this class.
        /// </summary>
        private static readonly Logger log = Logger.GetLogger("Console");
        /// <summary>
        /// Set as the current logging tag for the duration of RunServer and cleared when it ends,
        /// whether or not the run succeeded.
        /// </summary>
        private static ILogTag logTag = new LogTag("Console");

        /// <summary>
        /// Returns the exit code of the handler that the parser picks, so `run` yields 0 or 1 from
        /// RunServer and `config new` yields 0 or 1 from ConfigCreator.
        /// </summary>
        static int Main(string[] args)
        {
            // Enable debug if need be
            if (args.Any(a => a == "-d" || a == "--debug"))
            {
                Logger.CurrentLevel = Level.DEBUG;
                Logger.ClearAppenders();
                // Existing appenders are removed first, so debug output goes only to the custom
                // console appender rather than being duplicated.
                BasicConfigurator.Configure(log4net.LogManager.GetRepository(), new CustomConsoleAppender());
            }

            RootCommand rootCommand = new RootCommand("Secure and high-performance Managed File Transfer (MFT) server with multi-protocol support.");
            // Declared as a global option so that `-d`/`--debug` is accepted after any subcommand
            // without a parse error. It is hidden from help because its effect was already applied
            // above.
            rootCommand.AddGlobalOption(new Option<bool>(
                new[] { "--debug", "-d" },
                getDefaultValue: () => false,
                description: "Debug mode - show more logging") { IsHidden = true });

            AddConfigCommand(rootCommand);
            AddRunCommand(rootCommand);

            string adminCommandsPath = PathManager.GetPath(AppDir.App, "adminCommands.json");
            // File.ReadAllText throws if adminCommands.json is absent from the app directory, and
            // that happens before any command is parsed or invoked.
            JsonCommandLineBuilder.AddCommandsFromJSON(rootCommand, File.ReadAllText(adminCommandsPath));

            return rootCommand.Invoke(args);
        }

        /// <summary>
        /// Builds `config new [path]`. When no path is given, it defaults to config.db in the var
        /// directory.
        /// </summary>
        private static void AddConfigCommand(RootCommand rootCommand)
        {
            CommandEx cmd = new CommandEx("new", "Create new configuration file")
            {
                Args = {
                    new Argument<string>("path",
                                         getDefaultValue: GetDefaultConfigPath,
                                         description: "Full path of new configuration file")
                },
                Handler = CommandHandler.Create((string path) =>
                {
                    try
                    {
                        // Only ConfigException is turned into a stderr message with exit code 1;
                        // any other exception is not caught here.
                        ConfigCreator.Create(path);
                        return 0;
                    }
                    catch (ConfigException ex)
                    {
                        System.Console.Error.WriteLine("Error: " + ex.Message);
                        return 1;
                    }
                })
            };

            // `config` has no handler of its own and only groups the `new` subcommand.
            rootCommand.AddCommand(new Command("config", "Configuration file management") { cmd });
        }

        private static void AddRunCommand(RootCommand rootCommand)
        {
            Option<string> configPathOption = new Option<string>(
                                                    "--config-path",
                                                getDefaultValue: GetDefaultConfigPath,
                                                description: "Path to the configuration file.");

            Option<bool> udsOption = new Option<bool>(
                                        "--enable-uds",
                                        getDefaultValue: () => false,
                                        description: "Accept commands through a Unix Domain Socket (UDS).");

            // The default socket path is computed lazily through PathManager.GetLinuxPath, so it
            // is resolved only when the option is actually bound.
            Option<string> udsPathOption = new Option<string>(
                                                "--uds-path",
                                                getDefaultValue: () => PathManager.GetLinuxPath(AppDir.VarDir, "config.socket"),
                                                description: "Path for the Unix Domain Socket (UDS).");

            CommandEx runCommand = new CommandEx("run", "Run CompleteFTP server")
            {
                Opts = { configPathOption, udsOption, udsPathOption},
                Handler = CommandHandler.Create((string configPath, string machineId, bool enableUds, string udsPath) =>
                {
                    RunServer(configPath, enableUds, udsPath);
                    // RunServer sets Environment.ExitCode to 0 on a normal stop and to 1 on any
                    // exception; that value is returned here.
                    return Environment.ExitCode;
                })
            };
            rootCommand.Add(runCommand);

            // A hidden parent command that groups the cluster subcommands; it has no handler of
            // its own.
            CommandEx runCluster = new CommandEx("cluster", "Run and manage a cluster of servers")
            {
                IsHidden = true,
                Opts = { configPathOption, udsOption, udsPathOption},
            };
            rootCommand.Add(runCluster);

            runCluster.Add(
                new CommandEx("run", "Run a cluster of servers")
                {
                    Args = { new Argument<string>("clusterFile", "Path of cluster definition file") },
                    Opts = { udsOption, udsPathOption},
                    Handler = CommandHandler.Create((string clusterFile, bool enableUds, string udsPath) =>
                    {
                        // Passing null as configPath makes RunServer take its cluster-definition
                        // branch instead of the single-config branch.
                        RunServer(null, enableUds, udsPath, clusterFile);
                        return Environment.ExitCode;
                    }
                    )
                });
            runCluster.Add(
                new CommandEx("build",
                              "Build a cluster of servers and write the spec cluster definition to stdout")
                {
                    Args = {
                        new Argument<string>("templateConfigPath",
                                               "Path of config file to use as a template"),
                        new Argument<IEnumerable<string>>("ipAddresses",
                                               "Local IP addresses on which each server will listen")
                    },
                    Opts = { udsOption,
                             udsPathOption,
                             new Option<bool>("--overwrite",
                                              getDefaultValue: () => false,
                                              description: "Allow existing files to be overwritten.")},
                    Handler = CommandHandler.Create((string templateConfigPath,
                                                     bool overwrite,
                                                     IEnumerable<string> ipAddresses) =>
                        {
                        try
                        {
                            // Any exception from building the cluster is reduced to its message on
                            // stderr; this handler returns no exit code of its own.
                            ClusterConfigBuilder.BuildCluster(templateConfigPath, overwrite, ipAddresses);
                        }
                        catch (Exception ex)
                        {
                            System.Console.Error.WriteLine("Error: " + ex.Message);
                        }
                     }
                    )
                });
        }

        /// <summary>
        /// Exactly one of configPath and clusterFile is expected to be non-null. If both are null,
        /// the server list stays empty and the method still registers handlers and finishes the
        /// Join loop with exit code 0.
        /// </summary>
        private static void RunServer(string configPath,
                                              bool udsEnabled,
                                              string udsPath,
                                              string clusterFile = null)
        {
            // The same list instance is captured by the admin executor factory and by all three
            // stop handlers, so each of those acts on the servers created below.
            List<Core.Server> servers;
            try
            {
                // Use console logging and configure the logging file logging later
                Logger.SetTag(logTag);

                // Create servers
                servers = new List<Core.Server>();

                // Logging is configured from Scripts/LogConfig.xml before the config path is
                // resolved, so the Info lines below go through that configuration.
                ConfigureLogging(Path.Combine(PathManager.GetPath(AppDir.Scripts), "LogConfig.xml"));
                if (configPath != null)
                {
                    log.Info("ConfigPath = " + configPath);
                    log.Info("User = " + Environment.UserName);

                    // Determine actual configPath
                    //  Priority 1: command line
                    //  Priority 2: current directory
                    //  Priority 3: var directory
                    if (!File.Exists(configPath))
                    {
                        string varDir =  PathManager.GetPath(AppDir.VarDir);
                        string currentDirConfigPath = Path.Combine(Directory.GetCurrentDirectory(), CONFIG_FILE_NAME);
                        string varDirConfigPath = Path.Combine(varDir, CONFIG_FILE_NAME);

                        if (File.Exists(currentDirConfigPath))
                        {
                            configPath = currentDirConfigPath;
                        }
                        else if (File.Exists(varDirConfigPath))
                        {
                            configPath = varDirConfigPath;
                        }
                        else
                        {
                            // Caught by the outer catch, which logs the error and sets exit code
                            // 1.
                            throw new ConfigException("Cannot find config file.");
                        }
                    }

                    // Start server
                    servers.Add(new Core.Server(configPath));
                }
                else if (clusterFile != null)
                {
                    // Start cluster of servers
                    if (!File.Exists(clusterFile))
                    {
                        throw new FileNotFoundException($"Cluster definition file: {clusterFile}");
                    }
                    // The definition is parsed into a dynamic object, so each member access below
                    // is resolved at runtime.
                    dynamic clusterDef = JsonSerializer.DeserializeDynamic(File.ReadAllText(clusterFile));

                    // Writes a console message about the first missing or null field it finds.
                    ValidateClusterDefinition(clusterDef);

                    // Example:
                    // {"servers":[{"configPath":"/a/config.db","machineID":"m1"},{"configPath":"/b/config.db","machineID":"m2"}]}
                    // creates two servers in file order.
                    foreach (var server in clusterDef.servers)
                    {
                        string configPathFromDef = server.configPath;
                        string machineId = server.machineID;
                        log.Info($"Adding cluster server using {configPathFromDef}");
                        servers.Add(new Core.Server(configPathFromDef, machineId));
                    }
                }

                // Start all servers
                foreach (var server in servers)
                {
                    // Every server is constructed before any is started, so a constructor failure
                    // aborts the run before any server is running.
                    server.Start();
                }

                // Alternative Admin input
                if (udsEnabled)
                {
                    string adminCommandsPath = PathManager.GetPath(AppDir.App, "adminCommands.js");
                    // The admin executor is tied to servers[0], the first server; in the
                    // single-config case that is the only one. StartAsync is not awaited, so the
                    // channel runs alongside the blocking Join loop below.
                    AdminChannelFactory.CreateServer(() => new JssConfigExecutor(servers[0],
                                                                                 udsPath,
                                                                                 adminCommandsPath),
                                                     udsPath)
                        .StartAsync();
                    log.Info("Admin channel started at " + udsPath);
                }

                // Register stop handler
                AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
                                                        {
                                                            // Stops every server when the process is shutting
                                                            // down.
                                                            servers.ForEach(s => s.Stop());
                                                        };

                //Ctrl + C handler
                System.Console.CancelKeyPress += (sender, e) =>
                                                {
                                                    // Cancelling the default termination lets the Stop
                                                    // calls release the Join loop, so execution reaches
                                                    // the line that sets exit code 0.
                                                    e.Cancel = true;
                                                    servers.ForEach(s => s.Stop());
                                                };

                // SIGTERM stops the servers as Ctrl+C does, so Join returns and the exit code is 0
                using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c =>
                                                {
                                                    c.Cancel = true;
                                                    servers.ForEach(s => s.Stop());
                                                });

                // Run consumption loop
                var message = "Press Ctrl+C to stop";
                // Joins happen in list order, and the prompt is passed only to the first Join;
                // later Joins receive null.
                foreach(var server in servers)
                {
                    server.Join(message);
                    message = null;
                }

                // Reached only after every Join has returned.
                Environment.ExitCode = 0;
            }
            catch (Exception ex)
            {
                // Any exception during setup, start or join is logged with its details, and the
                // process exit code becomes 1.
                log.Error("Error while starting server", ex);
                Environment.ExitCode = 1;
            }
            Logger.ClearTag();
        }

        /// <summary>
        /// Checks that the root exists, that `servers` is present, and that every entry has
        /// `configPath` and `machineID`, returning false at the first failure.
        /// RuntimeBinderException covers a member that is absent from the dynamic object, while the
        /// null checks cover a member that is present but null.
        /// </summary>
        public static bool ValidateClusterDefinition(dynamic clusterDef)
        {
            if (clusterDef == null)
            {
                System.Console.WriteLine("Validation failed: Root object is null.");
                return false;
            }

            try
            {
                var servers = clusterDef.servers;
                if (servers == null)
                {
                    System.Console.WriteLine("Validation failed: 'servers' field is missing or null.");
                    return false;
                }
            }
            catch (RuntimeBinderException)
            {
                System.Console.WriteLine("Validation failed: 'servers' field does not exist.");
                return false;
            }

            // An empty `servers` array passes every check and returns true.
            foreach (var server in clusterDef.servers)
            {
                try
                {
                    var configPath = server.configPath;
                    if (configPath == null)
                    {
                        System.Console.WriteLine("Validation failed: One of the servers is missing 'configPath'.");
                        return false;
                    }
                }
                catch (RuntimeBinderException)
                {
                    System.Console.WriteLine("Validation failed: A server is missing 'configPath'.");
                    return false;
                }

                try
                {
                    var machineID = server.machineID;
                    if (machineID == null)
                    {
                        System.Console.WriteLine("Validation failed: One of the servers is missing 'machineID'.");
                        return false;
                    }
                }
                catch (RuntimeBinderException)
                {
                    System.Console.WriteLine("Validation failed: A server is missing 'machineID'.");
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Runs an interactive console loop. Keys 1-9 start or stop the server at that position,
        /// and Q ends the loop, after which all servers are stopped and then joined.
        /// </summary>
        private static void RunDebug(List<Core.Server> servers)
        {
            log.Warn("Q=quit, 1-9=toggle server 1-9");

            Dictionary<int, bool> serverRunning = new Dictionary<int, bool>();

            for (int i = 0; i < servers.Count; ++i)
            {
                // Every server is assumed to be running on entry to this method.
                serverRunning[i] = true;
            }

            bool run = true;
            do
            {
                // Handle any console input only if we are not running through
                // the debugger or input is directed (Ctrl + C not working for Linux)
                if (Debugger.IsAttached || System.Console.IsInputRedirected)
                {
                    Thread.Sleep(1000);
                    continue;
                }

                // Get input
                ConsoleKey command = System.Console.ReadKey().Key;

                // Test whether is toggle
                if (command >= ConsoleKey.D1 && command <= ConsoleKey.D9)
                {
                    // Example: pressing 3 gives D3 - D1 = 2, which toggles the third server.
                    TogglerServer(servers, serverRunning, (command - ConsoleKey.D1));
                }
                else if (command == ConsoleKey.Q)
                {
                    run = false;
                }
            } while (run);

            log.Warn("Quitting...");

            // Stop servers
            servers.ForEach(s => s.Stop());
            // All servers are stopped before any is joined, so no Join waits on a server that is
            // still running.
            servers.ForEach(s => s.Join(""));
        }

        /// <summary>
        /// Serves a single pipe instance to one client, echoing each UTF-8 line back until the
        /// client closes the pipe or cancellation is requested. The token is checked only between
        /// lines, never during a blocking read.
        /// </summary>
        private static void StartNamedPipeEchoServer(string pipeName, CancellationToken cancellationToken)
        {
            log.Info("Listening on pipe: " + pipeName);

            // Create named pipe
            var pipeServer = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

            try
            {
                // Blocks synchronously until a client connects; the cancellation token is not
                // consulted while waiting.
                pipeServer.WaitForConnection();
                log.Info("Got named pipe connection");

                using (StreamReader reader = new StreamReader(pipeServer, Encoding.UTF8))
                using (StreamWriter writer = new StreamWriter(pipeServer, Encoding.UTF8))
                {
                    // AutoFlush sends each echoed line to the client immediately instead of
                    // holding it in the writer's buffer.
                    writer.AutoFlush = true;
                    string line;
                    while (!cancellationToken.IsCancellationRequested && (line = reader.ReadLine()) != null)
                    {
                        writer.WriteLine(line);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                log.Info("Named pipe server stopped.");
            }
            finally
            {
                log.Info("Cleaning up named pipe.");
                // Runs on both normal exit and cancellation, so the pipe is always closed when the
                // method leaves.
                pipeServer.Close();
            }
        }

        #region Utility
        /// <summary>
        /// Used as the default by both `config new` and `--config-path`.
        /// </summary>
        private static string GetDefaultConfigPath()
        {
            return Path.Combine(PathManager.GetPath(AppDir.VarDir), CONFIG_FILE_NAME);
        }

        /// <summary>
        /// The log4net XML is taken from the given file if it exists, otherwise from the "log4net"
        /// section of the application config. If neither is available, log4net's parameterless
        /// default configuration is used.
        /// </summary>
        private static void ConfigureLogging(string logConfigPath)
        {
            XmlDocument log4netConfig = new XmlDocument();
            if (File.Exists(logConfigPath))
            {
                try
                {
                    // Read log config from file
                    log4netConfig.Load(logConfigPath);
                }
                catch (Exception ex)
                {
                    log.Error($"Error reading logging config ({logConfigPath}): {ex}");
                    // A file that exists but cannot be loaded leaves the current logging
                    // configuration unchanged.
                    return;
                }
            }
            else
            {
                // read log config from exe.config/web.config
                var configuration = System.Configuration.ConfigurationManager.GetSection("log4net") as XmlElement;
                if (configuration != null)
                {
                    log4netConfig.LoadXml(configuration.OuterXml);
                }
                else
                {
                    // use basic config
                    log.Warn("log4net configuration section not found in app.config or web.config. Using default configuration.");
                    log4net.Config.XmlConfigurator.Configure();
                    return;
                }
            }

            ////Configure Log4net
            log4net.Config.XmlConfigurator.Configure(log4net.LogManager.GetRepository(Assembly.GetEntryAssembly()), log4netConfig.DocumentElement);
        }

        /// <summary>
        /// The index is zero-based, and serverRunning must hold an entry for every valid index.
        /// </summary>
        private static void TogglerServer(List<Core.Server> servers, Dictionary<int, bool> serverRunning, int index)
        {
            if (index < servers.Count)
            {
                var server = servers[index];
                if (serverRunning[index])
                {
                    log.Warn($"Stopping {server}");
                    server.Stop();
                    log.Warn($"Stopped {server}");
                    serverRunning[index] = false;
                }
                else
                {
                    log.Warn($"Starting {server}");
                    server.Start();
                    log.Warn($"Started {server}");
                    serverRunning[index] = true;
                }
            }
            else
            {
                // Reported with a 1-based number; for example, index 4 with three servers logs "No
                // such server: 5".
                log.Warn("No such server: " + (index + 1));
            }
        }
        #endregion
    }
}
