using System;
using System.IO;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.License;
using System.Reflection;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.CodeDom;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace EnterpriseDT.Net.FtpServer.Core
{
    /// <summary>
    /// Manage PlugIns for the server.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class loads plug-in assemblies, creates and initializes plug-in
    /// instances and keeps track of the status of each plug-in.
    /// </para>
    /// </remarks>
    internal class PlugInManager : IDisposable, IPlugInManager
    {
        /// <summary>
        /// Do static initialization
        /// </summary>
        static PlugInManager()
        {
            // The dictionary is static, so every manager instance shares one set of statuses. Each
            // write in this class locks the dictionary object itself.
            pluginStatuses = new Dictionary<Guid, PlugInStatus>();
            // This builds the extensions folder under the machine-wide application data folder,
            // ending in "\Extensions". Relative assembly paths and assembly-resolve lookups both
            // start from here.
            pluginsLibrary = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Northwind Systems\\Complete FTP"), "Extensions");
        }

        // assembly cache
        private Dictionary<String, Assembly> assemblyCache = new Dictionary<String, Assembly>();

        // logging
        private Logger log = Logger.GetLogger("PlugInManager");

        /// <summary>
        /// The server configuration
        /// </summary>
        private ConfigDataSet configDataSet;

        /// <summary>
        /// The folder holding the plug-in assemblies
        /// </summary>
        internal static string pluginsLibrary;

        /// <summary>
        /// The object provider passed to plug-ins
        /// </summary>
        private IObjectProvider objectProvider;

        /// <summary>
        /// The log tag passed to plug-ins
        /// </summary>
        private ILogTag ltConnectionId;

        /// <summary>
        /// The status of each plug-in, by plug-in ID
        /// </summary>
        private static Dictionary<Guid, PlugInStatus> pluginStatuses;

        /// <summary>
        /// Registered update handlers, by plug-in ID
        /// </summary>
        private Dictionary<Guid, List<PlugInUpdateEventHandler>> pluginUpdateHandlers = new Dictionary<Guid, List<PlugInUpdateEventHandler>>();

        /// <summary>
        /// 
        /// </summary>
        /// <param name="objectProvider">the object provider. Used when the plug-in is instantiated.</param>
        /// <param name="configDataSet">the server configuration</param>
        /// <param name="ltConnectionId"></param>
        internal PlugInManager(IObjectProvider objectProvider, ConfigDataSet configDataSet, ILogTag ltConnectionId)
        {
            this.configDataSet = configDataSet;
            this.objectProvider = objectProvider;
            this.ltConnectionId = ltConnectionId;
            // AssemblyResolve is a process-wide event, so each manager instance adds one handler.
            // Dispose must run to remove it, or the handler and this instance stay referenced by
            // the AppDomain.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        /// <summary>
        /// Stop resolving assemblies for this manager
        /// </summary>
        public void Dispose()
        {
            // A new delegate over the same method and target compares equal to the one added in
            // the constructor, so this removes that handler.
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        /// <summary>
        /// Gets the status of each plug-in
        /// </summary>
        /// <returns></returns>
        internal static Dictionary<Guid, PlugInStatus> GetPlugInStatuses()
        {
            // This returns the live shared dictionary, not a copy. Callers that read or write it
            // should lock on it, as the writers here do.
            return pluginStatuses;
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                log.Debug("Resolving {0}", args.Name);

                // A name without a comma is never looked up on disk. It can only match the special
                // case below.
                if (args.Name.Contains(","))
                {
                    string assemblyName = args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll";
                    string fullPath = Path.Combine(pluginsLibrary, assemblyName);
                    if (File.Exists(fullPath))
                    {
                        log.Debug(
                            "CurrentDomain_AssemblyResolve - found {0} in CompleteFTP's extensions directory, i.e. {1}",
                            assemblyName, pluginsLibrary);
                        // The extensions folder is checked before the requesting assembly's
                        // folder, so a copy here takes priority.
                        return Assembly.LoadFile(fullPath);
                    }
                    else if (args.RequestingAssembly != null && args.RequestingAssembly.Location != null)
                    {
                        // Check if the assembly is in the same directory as the assembly that's asking for it
                        string requestorDir = Path.GetDirectoryName(args.RequestingAssembly.Location);
                        fullPath = Path.Combine(requestorDir, assemblyName);
                        if (File.Exists(fullPath))
                        {
                            log.Debug(
                                "CurrentDomain_AssemblyResolve - found {0} in same directory as requesting assembly, i.e. {1}",
                                assemblyName,
                                requestorDir);
                            return Assembly.LoadFile(fullPath);
                        }
                    }
                }

                // As a special case, return this assembly for CompleteFTPManager
                // as that is where our core interfaces reside.
                if (args.Name.Contains("CompleteFTPManager"))
                {
                    // Any requested name containing this text gets this assembly, with or without
                    // a comma. This is also the step reached when neither folder holds the file.
                    log.Debug("CurrentDomain_AssemblyResolve - returning PlugInManager.Assembly");
                    return typeof(PlugInManager).Assembly;
                }

                // Returning null lets the runtime carry on with its normal failure for an
                // unresolved assembly.
                log.Debug("CurrentDomain_AssemblyResolve returning null");
                return null;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so a failing lookup shows up to the
                // caller as an ordinary load failure rather than an error thrown from inside the
                // resolve handler.
                log.Error("CurrentDomain_AssemblyResolve", ex);
                return null;
            }
        }

        public Type GetType(string name, bool editor)
        {
            // This throws if no plug-in has this name or if the edition is too low for it.
            ConfigDataSet.PlugInRow plugin = FindPlugIn(name);

            if (!plugin.IsMinimumEditionNull() && (int)configDataSet.ConfigEdition < plugin.MinimumEdition)
            {
                throw new ConfigException(
                    "The plug-in, {0}, requires {1} edition or greater.",
                    name,
                    (Edition)plugin.MinimumEdition);
            }

            string className = null;
            if (!editor)
            {
                className = plugin.ClassName;
            }
            else
            {
                // An editor class name that is empty or only whitespace counts as undefined.
                if (plugin.IsEditorClassNameNull() || plugin.EditorClassName.Trim() == "")
                {
                    throw new ConfigException("No plug-in editor class has been defined.");
                }
                className = plugin.EditorClassName;
            }

            // assemblies are optional
            Type pluginType = null;
            string fullAssemblyName = null;
            // A path of only whitespace counts as no assembly. Type.GetType then needs an
            // assembly-qualified name, unless the class is in the calling assembly or the core
            // library.
            if (plugin.IsAssemblyPathNull() || plugin.AssemblyPath.Trim() == "")
            {
                // no assembly specified, get the type by name
                pluginType = Type.GetType(className);
            }
            else
            {
                // Any non-blank assembly path requires Enterprise edition. This is checked before
                // the cache, so a cached assembly is never returned to a lower edition.
                if ((int)configDataSet.ConfigEdition < (int)Edition.Enterprise)
                {
                    throw new ConfigException("Custom plug-ins are only available in Enterprise MFT");
                }

                fullAssemblyName = plugin.AssemblyPath;

                Assembly pluginAssembly;
                // The cache belongs to this instance and lives as long as the instance does.
                // Loaded assemblies are never unloaded.
                if (assemblyCache.ContainsKey(plugin.AssemblyPath))
                {
                    pluginAssembly = assemblyCache[plugin.AssemblyPath];
                }
                else
                {
                    fullAssemblyName = FullAssemblyName(fullAssemblyName);

                    // ensure the file exists before loading it
                    if (!File.Exists(fullAssemblyName))
                    {
                        // The failure is recorded with a null type before throwing, so the status
                        // list shows why the plug-in did not load.
                        var ex = new FileNotFoundException("Could not find the assembly", fullAssemblyName);

                        lock (GetPlugInStatuses())
                        {
                            GetPlugInStatuses()[plugin.PlugInID] = new PlugInStatus(
                                objectProvider, plugin, null, DateTime.Now, ex);
                        }

                        throw ex;
                    }

                    // load the assembly
                    try
                    {
                        pluginAssembly = Assembly.LoadFile(fullAssemblyName);
                    }
                    catch (BadImageFormatException biex)
                    {
                        // This exception is only recorded in the status and logged. The throw
                        // below rethrows the original BadImageFormatException to the caller.
                        var ex = new ServerErrorException(
                            "Error while loading plug-in. Recompile extension to target .NET 4.0 or see FAQs (https://ftpvendor.example/products/faq/)");

                        lock (GetPlugInStatuses())
                        {
                            GetPlugInStatuses()[plugin.PlugInID] = new PlugInStatus(
                                objectProvider, plugin, null, DateTime.Now, ex);
                        }

                        log.Error(ex.Message);
                        log.Error(biex);
                        // A bare throw keeps the original exception and its stack trace.
                        throw;
                    }
                    assemblyCache[fullAssemblyName] = pluginAssembly;
                }

                // retrieve type
                pluginType = pluginAssembly.GetType(className);

                // If not found search in this assembly
                if (pluginType == null)
                {
                    // If the class is not found in the plug-in assembly, this falls back to a
                    // lookup by name alone.
                    pluginType = Type.GetType(className);
                }

                lock (GetPlugInStatuses())
                {
                    // This is an interim status. It is overwritten below: with success if the type
                    // checks pass, or with the exception if they fail.
                    GetPlugInStatuses()[plugin.PlugInID] = new PlugInStatus(
                        objectProvider, plugin, pluginType, DateTime.Now, null);
                }
            }

            // check we have the type
            try
            {
                if (pluginType == null)
                {
                    throw new ConfigException("Plug-in {0}: Could not find class {1}", plugin.Name, className);
                }

                // check type valid (can be assigned IPlugIn)
                if (pluginType.GetInterface(typeof(IPlugIn).Name) == null)
                {
                    throw new ConfigException("Plug-in {0}: Class {1} does not implement {2}",
                        plugin.Name, className, typeof(IPlugIn).FullName);
                }

                lock (GetPlugInStatuses())
                {
                    GetPlugInStatuses()[plugin.PlugInID] = new PlugInStatus(
                        objectProvider, plugin, pluginType, DateTime.Now, null);
                }
            }
            catch (Exception ex)
            {
                lock (GetPlugInStatuses())
                {
                    GetPlugInStatuses()[plugin.PlugInID] = new PlugInStatus(
                        objectProvider, plugin, pluginType, DateTime.Now, ex);
                }
                // The status now holds the failure, and the same exception goes to the caller
                // unchanged.
                throw;
            }

            return pluginType;
        }

        // Resolves a relative assembly path against the extensions folder.
        internal static string FullAssemblyName(string assemblyPath)
        {
            // For example, "MyExt\My.dll" becomes "<extensions folder>\MyExt\My.dll". A rooted
            // path is returned unchanged.
            if (!Path.IsPathRooted(assemblyPath))
            {
                assemblyPath = Path.Combine(pluginsLibrary, assemblyPath);
            }

            return assemblyPath;
        }

        /// <summary>
        /// Create a new instance of a PlugIn
        /// </summary>
        /// <param name="objectProvider"></param>
        /// <param name="plugInId"></param>
        /// <param name="editor">whether we should find the PlugIn's editor class</param>
        /// <returns></returns>
        public IPlugIn GetPlugIn(IObjectProvider objectProvider, Guid plugInId, bool editor)
        {
            // This checks only that the ID exists. The name-based overload applies the edition and
            // type checks.
            ConfigDataSet.PlugInRow pluginRow = configDataSet.PlugIn.FindByPlugInID(plugInId);
            if (pluginRow == null)
            {
                throw new ServerErrorException(
                    "No plug-in found with ID = {0}", plugInId);
            }

            return GetPlugIn(objectProvider, pluginRow.Name, editor);
        }

        /// <summary>
        /// Get an instance of a PlugIn.
        /// </summary>
        /// <param name="objectProvider"></param>
        /// <param name="name">the name of the PlugIn</param>
        /// <param name="editor">whether the 'editor' version needs to be returned. <c>true</c> returns the editor
        /// PlugIn if there is one, <c>false</c> the normal PlugIn</param>
        /// <returns></returns>
        public IPlugIn GetPlugIn(IObjectProvider objectProvider, String name, bool editor)
        {
            // get the type first, which takes care of the licensing checks
            Type pluginType = GetType(name, editor);

            ConfigDataSet.PlugInRow plugin = FindPlugIn(name);
            if (!plugin.IsMinimumEditionNull() && (int)configDataSet.ConfigEdition < plugin.MinimumEdition)
            {
                throw new ConfigException(
                    "The plug-in, {0}, requires {1} edition or greater.",
                    name,
                    (Edition)plugin.MinimumEdition);
            }

            // the implementation class
            IPlugIn pluginInst;
            try
            {
                // The class needs a public parameterless constructor. Without one, the exception
                // is caught below and reported as an instantiation error.
                pluginInst = (IPlugIn)Activator.CreateInstance(pluginType);
                log.Debug("Created plug-in {0} with class {1}",
                          plugin.Name,
                          (editor == false) ? plugin.ClassName : plugin.EditorClassName);
            }
            catch (Exception ex)
            {
                // Especially for reflection, unravel technical "invocation exceptions"
                while (ex is TargetInvocationException && ex.InnerException != null)
                {
                    // Constructor failures arrive wrapped in TargetInvocationException, possibly
                    // more than once. This reports the innermost cause.
                    ex = ex.InnerException;
                }

                throw new ServerErrorException(ex,
                                               "Plug-in {0}: Error while instantiating class {1}\n{2}: {3}",
                                               plugin.Name,
                                               plugin.ClassName,
                                               ex.GetType().FullName,
                                               ex.Message);
            }

            try
            {
                // Success is recorded before Initialize runs, so the plug-in receives a status
                // that says it loaded. If Initialize throws, the catch below replaces it.
                PlugInStatus status = new PlugInStatus(objectProvider, plugin, pluginType, DateTime.Now, null);
                lock (GetPlugInStatuses())
                {
                    GetPlugInStatuses()[plugin.PlugInID] = status;
                }

                // The identifier is set before Initialize, so a PlugIn subclass can use it during
                // initialization.
                if (pluginInst is PlugIn)
                {
                    ((PlugIn)pluginInst).PlugInIdentifier = plugin.PlugInID;
                }

                pluginInst.Initialize(status);
            }
            catch (Exception ex)
            {
                // Especially for reflection, unravel technical
                // "invocation exceptions"
                while (ex is TargetInvocationException && ex.InnerException != null)
                {
                    // The innermost cause is unwrapped first, so both the recorded status and the
                    // message name the real error.
                    ex = ex.InnerException;
                }

                lock (GetPlugInStatuses())
                {
                    GetPlugInStatuses()[plugin.PlugInID] = new PlugInStatus(
                        objectProvider, plugin, pluginType, DateTime.Now, ex);
                }

                throw new ServerErrorException(ex,
                                               "Plug-in {0}: Error while initializing plug-in {1}\n{2}: {3}",
                                               plugin.Name,
                                               plugin.ClassName,
                                               ex.GetType().FullName,
                                               ex.Message);
            }

            // if it's of PlugIn type we pass on the log tag
            if (pluginInst is PlugIn)
            {
                ((PlugIn)pluginInst).Init(ltConnectionId);
            }

            // The log tag is handed over only after Initialize has succeeded.
            return pluginInst;
        }

        /// <summary>
        /// Gets the plug-in for a Site
        /// </summary>
        /// <param name="objectProvider"></param>
        /// <param name="siteId"></param>
        /// <param name="name"></param>
        /// <param name="editor"></param>
        /// <returns></returns>
        public IPlugIn GetPlugIn(IObjectProvider objectProvider, Guid siteId, string name, bool editor)
        {
            // get the type first, which takes care of the licensing checks
            Type type = GetType(name, editor);

            ConfigDataSet.PlugInRow plugin = FindPlugIn(name);
            if (!plugin.IsMinimumEditionNull() && (int)configDataSet.ConfigEdition < plugin.MinimumEdition)
            {
                throw new ConfigException(
                    "The plug-in, {0}, requires {1} edition or greater.",
                    name,
                    (Edition)plugin.MinimumEdition);
            }

            // find the authenticator record
            ConfigDataSet.AuthenticatorRow authRow = configDataSet.Authenticator.FindByPlugInIDSiteID(
                plugin.PlugInID, siteId);
            // Editor instances are created even when there is no authenticator row or it is
            // disabled. Non-editor requests return null in that case.
            if (!editor)
            {
                if (authRow == null || !authRow.Enabled)
                {
                    return null;
                }
            }
            // The status is built before the instance exists, but it is stored only once
            // CreateInstance and the cast succeed.
            PlugInStatus pluginStatus = new PlugInStatus(objectProvider, plugin, type, DateTime.Now, null);

            IAuthenticatorPlugIn pluginInst;
            try
            {
                // If the type does not implement IAuthenticatorPlugIn, this cast throws. That
                // lands in the catch below as an instantiation error.
                pluginInst = (IAuthenticatorPlugIn)Activator.CreateInstance(type);
                log.Debug("Created plug-in {0} with class {1}",
                          plugin.Name,
                          plugin.ClassName);
                lock (GetPlugInStatuses())
                {
                    GetPlugInStatuses()[plugin.PlugInID] = pluginStatus;
                }
            }
            catch (Exception ex)
            {
                // Especially for reflection, unravel technical "invocation exceptions"
                while (ex is TargetInvocationException && ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }

                lock (GetPlugInStatuses())
                {
                    // The innermost cause is recorded, replacing any earlier success status for
                    // this ID.
                    GetPlugInStatuses()[plugin.PlugInID] = new PlugInStatus(
                        objectProvider, plugin, type, DateTime.Now, ex);
                }

                throw new ServerErrorException(ex,
                                               "Plug-in {0}: Error while instantiating class {1}\n{2}: {3}",
                                               plugin.Name,
                                               plugin.ClassName,
                                               ex.GetType().FullName,
                                               ex.Message);
            }

            if (pluginInst == null)
            {
                throw new ConfigException(
                    "Plug-in, {0}, has a class, {1}, that doesn't implement IAuthenticatorPlugIn",
                    name, type.FullName);
            }

            // initialize it
            try
            {
                if (pluginInst is PlugIn)
                {
                    ((PlugIn)pluginInst).PlugInIdentifier = plugin.PlugInID;
                }

                ((IPlugIn)pluginInst).Initialize(pluginStatus);

                // If the row is missing or has no configuration, this stays null.
                string config = null;
                if (authRow != null && !authRow.IsConfigurationNull())
                {
                    config = authRow.Configuration;
                }

                // The authenticator-specific Initialize runs only when a row exists. An editor
                // with no row gets only the generic Initialize.
                if (authRow != null && pluginInst != null)
                {
                    pluginInst.Initialize(new EnterpriseDT.Net.FtpServer.Core.AuthInitInfo(
                                              configDataSet.ConfigEdition,
                                              authRow)
                        );
                }
            }
            catch (Exception ex)
            {
                // Especially for reflection, unravel technical "invocation exceptions"
                while (ex is TargetInvocationException && ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }

                throw new ServerErrorException(ex,
                                               "Plug-in {0}: Error while initializing plug-in {1}\n{2}: {3}",
                                               plugin.Name,
                                               plugin.ClassName,
                                               ex.GetType().FullName,
                                               ex.Message);
            }

            return pluginInst;
        }

        /// <summary>
        /// Gets the names of all available plug-ins
        /// </summary>
        /// <returns></returns>
        public List<String> GetPlugInNames()
        {
            List<String> names = new List<String>();
            foreach (ConfigDataSet.PlugInRow row in configDataSet.PlugIn)
            {
                // A null minimum edition means every edition may use the plug-in. Plug-ins above
                // the current edition are left out rather than throwing.
                if (row.IsMinimumEditionNull() || (int)configDataSet.ConfigEdition >= row.MinimumEdition)
                {
                    names.Add(row.Name);
                }
            }

            return names;
        }

        /// <summary>
        /// Gets the name of the PlugIn with a specific PlugInID
        /// </summary>
        /// <param name="plugInId"></param>
        /// <returns></returns>
        public String GetPlugInName(Guid plugInId)
        {
            ConfigDataSet.PlugInRow row = configDataSet.PlugIn.FindByPlugInID(plugInId);
            if (row == null)
            {
                // Unlike FindPlugIn, this does no edition check and returns the name of any
                // existing row.
                throw new ServerException(
                    "No plug-in with ID {0} was found", plugInId);
            }
            return row.Name;
        }

        /// <summary>
        /// Get names of all plugins of a specific type
        /// </summary>
        /// <param name="plugInTypeId"></param>
        /// <returns></returns>
        public string[] GetPlugInNames(int plugInTypeId)
        {
            List<string> names = new List<string>();
            string vfsPlugInName = null;

            foreach (ConfigDataSet.PlugInRow row in configDataSet.PlugIn)
            {
                if (row.IsMinimumEditionNull() || (int)configDataSet.ConfigEdition >= row.MinimumEdition)
                {
                    // Ensure the AWUAuthPlugIn is listed last, regardless of the order in the database
                    if (row.PlugInTypeRow.PlugInTypeID == plugInTypeId)
                    {
                        // Rows of the requested type are kept in table order, except this one,
                        // which is held back.
                        if (row.PlugInID == SystemGuids.AWUAuthPlugIn)
                        {
                            vfsPlugInName = row.Name;
                        }
                        else
                        {
                            names.Add(row.Name);
                        }
                    }
                }
            }

            // Ensure the user authentication plug-in name always appears
            // after any other plug-in
            if (vfsPlugInName != null)
            {
                // Added last, so it always follows every other plug-in of this type when present.
                names.Add(vfsPlugInName);
            }

            return names.ToArray();
        }

        /// <summary>
        /// Whether a specific plug-in exists
        /// </summary>
        /// <param name="name">the name of the plug-in</param>
        /// <returns></returns>
        public bool PlugInExists(string name)
        {
            foreach (ConfigDataSet.PlugInRow plugin in configDataSet.PlugIn)
            {
                // The name comparison is ordinal and case-sensitive. The first row with a matching
                // name decides the result.
                if (name == plugin.Name)
                {
                    // An existing plug-in that the edition does not allow throws rather than
                    // returning false.
                    if (!plugin.IsMinimumEditionNull() && (int)configDataSet.ConfigEdition < plugin.MinimumEdition)
                    {
                        throw new ConfigException(
                            "The plug-in, {0}, requires {1} edition or greater.",
                            name,
                            (Edition)plugin.MinimumEdition);
                    }
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Find a plug-in by Id
        /// </summary>
        /// <param name="plugInId"></param>
        /// <returns>the row</returns>
        public ConfigDataSet.PlugInRow FindPlugIn(System.Guid plugInId)
        {
            ConfigDataSet.PlugInRow row = configDataSet.PlugIn.FindByPlugInID(plugInId);
            if (row == null)
            {
                throw new ServerErrorException("No plug-in found with ID = {0}", plugInId);
            }

            // Looking the row up again by name applies the edition check. If two rows share a
            // name, the first row with that name is returned, even if it is not the one found by
            // ID.
            return FindPlugIn(row.Name);
        }

        /// <summary>
        /// Find a plug-in by name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ConfigDataSet.PlugInRow FindPlugIn(String name)
        {
            foreach (ConfigDataSet.PlugInRow plugin in configDataSet.PlugIn)
            {
                // Like PlugInExists, this is an exact, case-sensitive match on the first row with
                // the name.
                if (name == plugin.Name)
                {
                    if (!plugin.IsMinimumEditionNull() && (int)configDataSet.ConfigEdition < plugin.MinimumEdition)
                    {
                        throw new ConfigException(
                            "The plug-in, {0}, requires {1} edition or greater.",
                            name,
                            (Edition)plugin.MinimumEdition);
                    }
                    return plugin;
                }
            }

            // An unknown name throws, so callers never receive null from here.
            throw new ServerErrorException("No such plug-in: {0}", name);
        }

        /// <summary>
        /// Register a handler for updates of a plug-in
        /// </summary>
        /// <param name="plugInId"></param>
        /// <param name="pluginUpdateEventHandler"></param>
        public void RegisterPlugInUpdateEventHandler(Guid plugInId, PlugInUpdateEventHandler pluginUpdateEventHandler)
        {
            List<PlugInUpdateEventHandler> handlers;

            if (!pluginUpdateHandlers.TryGetValue(plugInId, out handlers))
            {
                // The chained assignment stores the new list in the map and uses that same list
                // below.
                handlers =
                    pluginUpdateHandlers[plugInId] =
                    new List<PlugInUpdateEventHandler>();
            }

            // Registering the same handler twice has no effect. Delegates compare equal when they
            // share both method and target.
            if (!handlers.Contains(pluginUpdateEventHandler))
            {
                handlers.Add(pluginUpdateEventHandler);
            }
        }

        /// <summary>
        /// Unregister a handler for updates of a plug-in
        /// </summary>
        /// <param name="plugInId"></param>
        /// <param name="pluginUpdateEventHandler"></param>
        public void UnregisterPlugInUpdateEventHandler(
            Guid plugInId,
            PlugInUpdateEventHandler pluginUpdateEventHandler)
        {
            List<PlugInUpdateEventHandler> handlers;

            if (pluginUpdateHandlers.TryGetValue(plugInId, out handlers))
            {
                // Removing a handler that was never registered does nothing.
                handlers.Remove(pluginUpdateEventHandler);
                if (handlers.Count == 0)
                {
                    // Empty lists are dropped, so the map only holds IDs that have at least one
                    // handler.
                    pluginUpdateHandlers.Remove(plugInId);
                }
            }
        }

        /// <summary>
        /// Invoke the registered handlers of the given plug-ins
        /// </summary>
        /// <param name="dirtyPlugIns"></param>
        public void InvokePlugInUpdateEventHandlers(IEnumerable<ConfigDataSet.PlugInRow> dirtyPlugIns)
        {
            // Plug-ins with no registered handlers are skipped. An empty sequence does nothing.
            foreach (ConfigDataSet.PlugInRow plugin in dirtyPlugIns)
            {
                List<PlugInUpdateEventHandler> handlers;

                if (pluginUpdateHandlers.TryGetValue(plugin.PlugInID, out handlers))
                {
                    foreach (PlugInUpdateEventHandler alertHandler in handlers)
                    {
                        // Handlers run synchronously in the order they were registered. An
                        // exception from one stops the remaining handlers and all later plug-ins.
                        // Each handler gets its own args object.
                        alertHandler.Invoke(this, new PlugInUpdateEventArgs(plugin));
                    }
                }
            }
        }

        /// <summary>
        /// Register a handler for updates of a plug-in (the name the scripted plug-ins use)
        /// </summary>
        public void AddPlugInUpdateHandler(Guid plugInId, PlugInUpdateEventHandler handler)
        {
            RegisterPlugInUpdateEventHandler(plugInId, handler);
        }

        /// <summary>
        /// Unregister a handler for updates of a plug-in (the name the scripted plug-ins use)
        /// </summary>
        public void RemovePlugInUpdateHandler(Guid plugInId, PlugInUpdateEventHandler handler)
        {
            UnregisterPlugInUpdateEventHandler(plugInId, handler);
        }

        void IPlugInManager.AddListener(Guid plugInId, PlugInUpdateEventHandler handler)
        {
            RegisterPlugInUpdateEventHandler(plugInId, handler);
        }

        void IPlugInManager.RemoveListener(Guid plugInId, PlugInUpdateEventHandler handler)
        {
            UnregisterPlugInUpdateEventHandler(plugInId, handler);
        }

        void IPlugInManager.PlugInUpdated(Guid plugInId, PlugInUpdateEventHandler handler)
        {
            RegisterPlugInUpdateEventHandler(plugInId, handler);
        }

        void IPlugInManager.PlugInUnsubscribing(Guid plugInId, PlugInUpdateEventHandler handler)
        {
            UnregisterPlugInUpdateEventHandler(plugInId, handler);
        }

        /// <summary>
        /// Called after a configuration change: forgets the recorded status of each altered
        /// plug-in (it is recorded again on its next load) and tells its update handlers, so
        /// that loaded instances re-read their configuration.
        /// </summary>
        /// <param name="alteredPlugIns">rows of the altered plug-ins; null entries (removed
        /// plug-ins) are skipped</param>
        public void Reload(IEnumerable<ConfigDataSet.PlugInRow> alteredPlugIns)
        {
            List<ConfigDataSet.PlugInRow> rows = new List<ConfigDataSet.PlugInRow>();
            foreach (ConfigDataSet.PlugInRow row in alteredPlugIns)
            {
                if (row == null)
                    continue;
                rows.Add(row);
                lock (GetPlugInStatuses())
                {
                    GetPlugInStatuses().Remove(row.PlugInID);
                }
                log.Debug("Reloading plug-in {0}", row.Name);
            }
            InvokePlugInUpdateEventHandlers(rows);
        }

    } // class PlugInManager

    /// <summary>
    /// </summary>
    public class PlugInUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// The plug-in that was updated
        /// </summary>
        private ConfigDataSet.PlugInRow plugin;

        /// <summary>
        /// </summary>
        public PlugInUpdateEventArgs(ConfigDataSet.PlugInRow plugInRow) : base()
        {
            this.plugin = plugInRow;
        }

        /// <summary>
        /// </summary>
        public Guid PlugInIdentifier
        {
            // Every property reads the row live, so values reflect the row at the time of access,
            // not at the time the event was raised.
            get { return plugin.PlugInID; }
        }

        /// <summary>
        /// </summary>
        public string PlugInName
        {
            get { return plugin.Name; }
        }

        /// <summary>
        /// </summary>
        public bool IsSystemPlugIn
        {
            get { return plugin.System; }
        }

        /// <summary>
        /// </summary>
        public string PlugInConfiguration
        {
            get
            {
                // A database null configuration is returned as a null string.
                return plugin.IsConfigurationNull()
                    ? null
                    : plugin.Configuration;
            }
        }

        /// <summary>
        /// </summary>
        public string PlugInConfigurationPath
        {
            get
            {
                // A database null path is returned as a null string.
                return plugin.IsConfigurationPathNull()
                    ? null
                    : plugin.ConfigurationPath;
            }
        }
    } // class PlugInUpdateEventArgs

    /// <summary>
    /// Exception for plug-in permission errors
    /// </summary>
    public class PlugInPermissionException : ServerException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="messageFormat">execption message</param>
        /// <param name="messageArguments"></param>
        public PlugInPermissionException(string messageFormat, params object[] messageArguments) : base(messageFormat, messageArguments)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="innerException"></param>
        /// <param name="messageFormat">execption message</param>
        /// <param name="messageArgs"></param>
        public PlugInPermissionException(Exception innerException, string messageFormat, params object[] messageArgs) : base(innerException, messageFormat, messageArgs)
        {
        }
    }

    /// <summary>
    /// Exception for plug-ins with the same name
    /// </summary>
    public class PlugInExistsException : ServerException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="messageFormat">execption message</param>
        /// <param name="messageArguments"></param>
        public PlugInExistsException(string messageFormat, params object[] messageArguments) : base(messageFormat, messageArguments)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="innerException"></param>
        /// <param name="messageFormat">execption message</param>
        /// <param name="messageArgs"></param>
        public PlugInExistsException(Exception innerException, string messageFormat, params object[] messageArgs) : base(innerException, messageFormat, messageArgs)
        {
        }
    }

}
