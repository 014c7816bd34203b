namespace EnterpriseDT.Net.FtpServer.Extensions.Javascript
{
    using EnterpriseDT.Net.FtpServer.Core;
    using EnterpriseDT.Net.FtpServer.Http.Javascript;
    using EnterpriseDT.Util.Debug;
    using Jint.Native.Function;
    using Jint.Runtime;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Scoped custom commands.
    /// </summary>
    /// <seealso cref="EnterpriseDT.Net.FtpServer.Core.CustomCommands" />
    /// <seealso cref="EnterpriseDT.Net.FtpServer.Core.IDynamicCommands" />
    public class CustomCommandScript : CustomCommands, IDynamicCommands
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private Logger logger = Logger.GetLogger("CustomCommandScript");

        private PlugInManager m_pluginManager;

        private JavascriptEngineHelper jsHelper;

        /// <summary>
        /// Gets or sets the functions cached on initialization. These it not to be reloaded
        /// by scripts and will generally never appear as commands.
        /// Other functions may be added at startup and when scripts are reloaded. These 
        /// are dynamic commands
        /// </summary>
        /// <value>The manually added functions.</value>
        private Dictionary<string, Function> cachedJsFunctions { get; set; }
        /// <summary>
        /// Script functions exposed as commands, keyed by function name.
        /// </summary>
        private Dictionary<string, Function> customCommands { get; set; }

        /// <summary>
        /// The list of <see cref="T:EnterpriseDT.Net.FtpServer.Core.CustomCommandInfo" /> which represents the
        /// commands currently supported by the plugin PlugInName.
        /// </summary>
        private List<CustomCommandInfo> customCommandInfos { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomCommandScript"/> class.
        /// </summary>
        public CustomCommandScript()
        {
            cachedJsFunctions = new Dictionary<string, Function>();
            customCommands = new Dictionary<string, Function>();
            customCommandInfos = new List<CustomCommandInfo>();

            jsHelper = new JavascriptEngineHelper();
            jsHelper.PropertyChanged += JsHelper_PropertyChanged;
            jsHelper.PendingChanges += JsHelper_PendingChanges;
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            jsHelper.Dispose();
            m_pluginManager.RemovePlugInUpdateHandler(PlugInIdentifier, new PlugInUpdateEventHandler(jsHelper.OnPlugInUpdate));
        }

        /// <summary>
        /// Initializes this instance and supplies all relevant info.
        /// </summary>
        /// <param name="info">The info.</param>
        public override void Initialize(IPlugInInfo info)
        {
            base.Initialize(info);
            var session = (Session)info.ObjectProvider.GetObject("session");

            jsHelper.Initialize(session, info.PlugInIdentifier, info.PlugInName, info.PlugInConfiguration, info.PlugInConfigurationPath, null);

            m_pluginManager = session.Site.Server.PlugInManager;
            m_pluginManager.AddPlugInUpdateHandler(PlugInIdentifier, new PlugInUpdateEventHandler(jsHelper.OnPlugInUpdate));
        }

        /// <summary>
        /// On a script reload, everything is reset and the functions present at this point are
        /// recorded so they are never exposed as commands.
        /// </summary>
        private void JsHelper_PropertyChanged(object sender, EventArgs e)
        {
            customCommandInfos.Clear();
            cachedJsFunctions.Clear();
            customCommands.Clear();

            // cache functions so that they are not dynamic commands
            foreach (var function in jsHelper.Server.Functions)
            {
                cachedJsFunctions[function.Name] = function;
            }
        }

        /// <summary>
        /// Functions that appear after the cached snapshot and do not start with an underscore
        /// become commands; underscore names stay private helpers.
        /// </summary>
        private void JsHelper_PendingChanges(object sender, EventArgs e)
        {
            foreach (var function in jsHelper.Server.Functions)
            {
                if (!cachedJsFunctions.ContainsKey(function.Name) && !function.Name.StartsWith("_"))
                {
                    // Add throws if a name is already registered, so a second pending-changes
                    // event without a reset in between would fail on an existing command.
                    customCommands.Add(function.Name, function);

                    // Every command parameter is declared as a string, one per script parameter.
                    var args = new Type[function.ParameterNames.Length];
                    for (var i = 0; i < function.ParameterNames.Length; i++)
                    {
                        args[i] = typeof(string);
                    }
                    customCommandInfos.Add(new CustomCommandInfo(function.Name, args));
                }
            }
        }

        /// <inheritdoc />
        public ICollection<CustomCommandInfo> GetCustomCommandInfos()
        {
            return customCommandInfos;
        }

        /// <inheritdoc />
        public object Invoke(string methodName, object[] arguments)
        {
            try
            {
                // An unknown methodName throws KeyNotFoundException, which is not translated into
                // a ServerErrorException; null arguments become an empty list.
                return jsHelper.Server.Invoke(customCommands[methodName], arguments ?? new object[] { });
            }
            catch (JavaScriptException ex)
            {
                jsHelper.Server.LogScriptEngineException(ex);
                throw new ServerErrorException("Javascript exception: " + ex.Message);
            }
        }
    }
}
