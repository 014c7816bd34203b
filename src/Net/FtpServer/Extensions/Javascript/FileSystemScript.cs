using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.Http.Javascript;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using Jint;

// ReSharper disable RedundantDelegateCreation
namespace EnterpriseDT.Net.FtpServer.Extensions.Javascript
{
    /// <summary>
    /// Dispatches filesystem calls to a Javascript implementation.
    /// </summary>
    /// <remarks>
    /// <para>
    /// As a rule of thumb, functions not Javascript functions are named with an uppercase letter, while
    /// Javascript functions are named with a lowercase letter.
    /// </para>
    /// </remarks>
    public class FileSystemScript : FileSystemAdapter, IDelegator
    {
        private readonly Logger logger;
        private readonly JavascriptScriptingService jsService;
        private FileSystemAdapter delegateAdapter;
        /// <summary>
        /// Keyed by folder path, holding the last script-produced listing of that folder. Entries
        /// are never removed, so later changes show up only when the folder is listed again.
        /// </summary>
        private readonly Dictionary<string, VirtualFileInfo[]> listCache;
        private Dynamo api;
        private IPlugInManager plugInManager;


        /// <summary>
        /// For scripting. Gets the instance of the Javascript engine.
        /// </summary>
        private Jint.Engine Js => jsService.GetEngine();

        /// <summary>
        /// Initializes a new instance of the <see cref="FileSystemScript"/> class.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This is the default constructor.
        /// </para>
        /// </remarks>
        public FileSystemScript()
        {
            logger = Logger.GetLogger("FileSystemScript");
            listCache = new Dictionary<string, VirtualFileInfo[]>();
            jsService = new JavascriptScriptingService();
            // The custom API callback is registered before Initialize loads the script, so "base"
            // already exists when the script runs.
            jsService.InitializeCustomApi(SetupJavascriptApi);
        }


        /// <summary>
        /// Gets the underlying filesystem adapter.
        /// </summary>
        public object Delegate => delegateAdapter;


        /// <summary>
        /// Initializes the plug-in. Creates the filesystem associated with this manager.
        /// </summary>
        /// <param name="info">The plug-in information.</param>
        public override void Initialize(IPlugInInfo info)
        {
            base.Initialize(info);

            logger.Debug("Initialize {0}", info.PlugInName);

            var session = (Session) info.ObjectProvider.GetObject("session");
            // The script is loaded here, so getBaseType below can only be queried after this call.
            jsService.Initialize(session, info.PlugInIdentifier, info.PlugInName, info.PlugInConfiguration, info.PlugInConfigurationPath);

            plugInManager = session.Site.Server.PlugInManager;
            // This listener is removed in Dispose with the same identifier and handler.
            plugInManager.AddListener(PlugInIdentifier, jsService.OnPlugInEvent);

            // Find the base type for the delegating FileSystemAdapter.
            Type delegateType = typeof (FileSystem.Windows.FolderAdapter);
            // With no getBaseType function the delegate is the Windows folder adapter.
            if (!Js.GetValue("getBaseType").IsUndefined())
            {
                try
                {
                    object baseType = Js.Invoke("getBaseType");
                    if (baseType != null)
                    {
                        string typeName = baseType.ToString();
                        // getBaseType may return an assembly-qualified type name. If the name does
                        // not resolve, it is treated as the registered name of a filesystem node
                        // type, and that plug-in's class is used.
                        delegateType = Type.GetType(typeName);
                        if (delegateType == null)
                        {
                            // If the type wasn't found, hack it in by finding the classname of the filesystem with the registered name
                            delegateType = Type.GetType(session.Site.Server.DataStore.ConfigDataSet.NodeType.FindMatchingNodeType(typeName).PlugInRow.ClassName);
                        }
                    }
                }
                catch (Jint.Runtime.JavaScriptException jsex)
                {
                    jsService.Server.LogScriptEngineException(jsex);
                    throw new ServerErrorException("Javascript exception: " + jsex.Message);
                }
            }
            
            // The delegate type must have a public parameterless constructor and derive from
            // FileSystemAdapter, or this throws.
            delegateAdapter = (FileSystemAdapter) Activator.CreateInstance(delegateType);
            if (delegateAdapter is ScriptedFolderAdapter sfa)
            {
                // A scripted delegate asks for each node's configuration through this callback. A
                // getWindowsPath handler may supply it, and base.getWindowsPath() exposes the
                // delegate's own resolved path. Without the handler the node's stored
                // configuration is used.
                sfa.NodeConfigurationRequested = (s, node, path) =>
                {
                    object r = null;
                    api.AddMethod("getWindowsPath", () => sfa.GetNode(s, node, path).Path);
                    if (ExecuteHandler("getWindowsPath", s, out r, path, s, node))
                    {
                        return (string)r;
                    }

                    return node.Configuration;
                };
            }

            // The delegate is initialised last, after the callback above is attached.
            delegateAdapter.Initialize(info);
        }


        /// <summary>
        /// Releases any resources used by the plug-in.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // Undoes the listener added in Initialize. Calling Dispose before Initialize would
            // find plugInManager null.
            plugInManager.RemoveListener(PlugInIdentifier, jsService.OnPlugInEvent);
        }


        /// <summary>
        /// Sets up custom Javascript wrappers.
        /// </summary>
        /// <param name="engine"></param>
        private void SetupJavascriptApi(Jint.Engine engine)
        {
            // Javascript API
            api = new Dynamo();
            // Scripts reach the default implementations through the global "base". Each operation
            // registers its fallback on it just before calling the script.
            engine.SetValue("base", api);
        }


        /// <summary>
        /// Executes a Javascript handler, ignoring any returned data.
        /// </summary>
        /// <param name="functionName">The function name to be called.</param>
        /// <param name="session">The current session.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>True if there was a function to execute; otherwise false.</returns>
        private bool ExecuteHandler(string functionName, ISession session, params object[] args)
        {
            return ExecuteHandler(functionName, session, out _, args);
        }


        /// <summary>
        /// Executes a Javascript handler.
        /// </summary>
        /// <param name="functionName">The function name to be called.</param>
        /// <param name="session">The current session.</param>
        /// <param name="returnValue">Out: The data returned from the function, if any.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>True if there was a function to execute; otherwise false.</returns>
        private bool ExecuteHandler(string functionName, ISession session, out object returnValue, params object[] args)
        {
            try
            {
                returnValue = null;
                // A handler the script does not define yields false, so each caller falls back to
                // the delegate adapter or to the cached listing.
                if (Js.GetValue(functionName).IsUndefined())
                {
                    return false;
                }

                // Replace .NET objects with special Javascript-compatible wrappers
                args = ConvertArgsToJs(session, args);

                returnValue = Js.Invoke(functionName, args);
                returnValue = JavaScriptEngine.DecomposeObject(returnValue);
                // Booleans, DateTimes, strings and null are returned as they are. Any other type
                // is passed through unconverted, and a cast at the call site may then fail.
                switch (returnValue)
                {
                    case null:
                        returnValue = null;
                        break;
                    
                    // Make sure values are normalized as .NET and can be passed through the wrappers
                    case bool val:  
                        bool bVal = val;
                        returnValue = bVal;
                        break;

                    case double val:
                        double dVal = val;
                        // Javascript numbers arrive as doubles and are truncated toward zero, so
                        // 12.7 becomes 12. Callers such as GetFileLength unbox this as long, so a
                        // numeric result must stay a long here.
                        returnValue = (long)dVal;
                        break;

                    case DateTime val:
                        DateTime tVal = val;
                        returnValue = tVal;
                        break;

                    // ReSharper disable once SwitchStatementMissingSomeCases
                    case IEnumerable<object> items: 

                        // An array result is turned into a file listing. Entries without a "name"
                        // key are dropped, and every element must be an object, or the cast
                        // throws.
                        returnValue = CreateInfoFromDynamic(items);
                        break;
                        
                    // Only for onWriteBegin, a plain string result is a local path that is opened
                    // for writing and returned as the upload stream. For every other handler a
                    // string passes through unchanged.
                    case string target when functionName == "onWriteBegin":
                        returnValue = File.OpenWrite(target);
                        break;
                        
                    case string target:
                        returnValue = target;
                        break;
                        
                    // An object result is turned into a stream according to which of its keys is
                    // present. See CreateStreamFromDynamic.
                    case IDictionary<string, object> target:
                        returnValue = CreateStreamFromDynamic(functionName, target);
                        break;
                }

                return true;
            }
            catch (Jint.Runtime.JavaScriptException jsex)
            {
                jsService.Server.LogScriptEngineException(jsex);
                throw new ServerErrorException("Javascript exception: " + jsex.Message);
            }
            catch (Esprima.ParserException parsex)
            {
                jsService.Server.LogScriptEngineException(parsex);
                throw new ServerErrorException("Javascript exception: " + parsex.Message);
            }
        }


        /// <summary>
        /// Converts any .NET-safe object to a Javascript-safe one, mostly by wrapping any .NET specific functionality.
        /// </summary>
        /// <param name="session">The active session.</param>
        /// <param name="args">The arguments for a Javascript call.</param>
        /// <returns></returns>
        private object[] ConvertArgsToJs(ISession session, object[] args)
        {
            object[] jsArgs = new object[args.Length];
            for (int i = 0; i < jsArgs.Length; i++)
            {
                object arg = args[i];
                if (arg is ISession)
                {
                    // Sessions and nodes are passed as Javascript objects built from them, not as
                    // the .NET instances.
                    jsArgs[i] = Interop.ToExpandoObject(Js, (ISession) arg);
                }
                else if (arg is IFileSystemNode)
                {
                    // Node conversion needs the concrete Session for its user manager, so session
                    // must be a Session whenever a node is passed.
                    var s = (Session)session;
                    jsArgs[i] = Interop.ToExpandoObject(Js, (IFileSystemNode)arg, session, s.UserManager);
                }
                else
                {
                    jsArgs[i] = arg;
                }
            }

            return jsArgs;
        }

        private static VirtualFileInfo[] CreateInfoFromDynamic(IEnumerable<object> arg)
        {
            // Every element must be a dictionary-like Javascript object, otherwise Cast throws
            // during ToArray.
            return arg.Cast<IDictionary<string, object>>().Where(o => o.ContainsKey("name")).Select(CreateInfoFromDynamic).ToArray();
        }

        private static VirtualFileInfo CreateInfoFromDynamic(IDictionary<string, object> obj)
        {
            var name = obj["name"] as string;
            // isFolder, when present, must be a boolean, or the unboxing throws.
            bool isFolder = obj.ContainsKey("isFolder") && (bool) obj["isFolder"];
            // A missing or non-numeric length counts as 0. Javascript numbers are doubles and are
            // truncated, so 10.9 becomes 10.
            var length = obj.ContainsKey("length") && obj["length"] is double ? (double)obj["length"]  : 0L;
            // Missing or non-date times default to 1 January 2000, so listings always carry a
            // timestamp.
            var createdTime = obj.ContainsKey("createdTime") && obj["createdTime"] is DateTime ? (DateTime)obj["createdTime"] : new DateTime(2000, 01, 01);
            var modifiedTime = obj.ContainsKey("modifiedTime") && obj["modifiedTime"] is DateTime ? (DateTime)obj["modifiedTime"] : new DateTime(2000, 01, 01);
            return new VirtualFileInfo(name, isFolder, (long) length, createdTime, modifiedTime);
        }

        private static object CreateStreamFromDynamic(string functionName, IDictionary<string, object> obj)
        {
            if (obj.ContainsKey("file"))
            {
                string file = obj["file"].ToString();
                // The access mode is chosen from the handler name: any name containing "read", in
                // any case, opens the file for reading, and all others open it for writing.
                return functionName.ToLower().Contains("read") ? File.OpenRead(file) : (object) File.OpenWrite(file);
            }
            if (obj.ContainsKey("text"))
            {
                string text = obj["text"].ToString();
                return new MemoryStream(Encoding.UTF8.GetBytes(text));
            }

            if (obj.ContainsKey("base64"))
            {
                return new MemoryStream(Convert.FromBase64String(obj["base64"].ToString()));
            }
            
            if (obj.ContainsKey("binary"))
            {
                return new MemoryStream((byte[]) obj["binary"]);
            }

            // A "type" object asks for a buffered write stream. Its contents are handed to the
            // script's write handler when the stream closes. Only "file" needs a "path", where the
            // bytes go directly.
            if (obj.ContainsKey("type"))
            {
                switch (obj["type"].ToString())
                {
                    case "file":
                        if (!obj.ContainsKey("path"))
                        {
                            throw new ArgumentException("path");
                        }
                        return CreateStream("file", File.OpenWrite(obj["path"].ToString()));
                    case "base64":
                        return CreateStream("base64");
                    case "binary":
                        return CreateStream("binary");
                    case "text":
                        return CreateStream("text");
                }
            }

            // An object with none of the recognised keys, or an unknown "type", is an error and
            // not a fallback.
            throw new ServerErrorException("Could not parse object returned from " + functionName);
        }

        /// <summary>
        /// Builds a write stream for a script upload. Bytes go into memory unless a file stream is
        /// supplied. The type and the underlying stream are kept as data for OnWriteStreamClosed.
        /// </summary>
        private static JavaScriptStream CreateStream(string type, Stream stream = null)
        {
            if (stream == null)
            {
                stream = new MemoryStream();
            }

            var jsStream = new JavaScriptStream
            {
                WriteAction = (buffer, offset, count) => stream.Write(buffer, offset, count),
                CloseAction = () => stream.Close()
            };

            var data = new Dictionary<string, object>();
            data["type"] = type;
            data["stream"] = stream;
            jsStream.SetData(data);
        
            return jsStream;
        }

        /// <summary>
        /// Checks if a node exists within a parent node's virtual file list.
        /// </summary>
        /// <param name="session">The active session.</param>
        /// <param name="node">The node.</param>
        /// <param name="path">The path for the node.</param>
        /// <param name="cache">True if listing should be requested if the node has not yet been listed.</param>
        /// <param name="item">Out: The file info that was found; otherwise null.</param>
        /// <returns></returns>
        private bool FindNodeInList(ISession session, IFileSystemNode node, string path, bool cache, out VirtualFileInfo item)
        {
            item = null;
            var parentPath = PathUtil.GetFolderPath(path);
            // When GetFolderPath returns the path unchanged, the item is taken to be at the top
            // level, and the root listing is looked up under the empty key.
            if (parentPath == path)
            {
                parentPath = "";
            }

            if (listCache.ContainsKey(parentPath))
            {
                string name = ScriptedFolderAdapter.GetItemName(path);
                foreach (VirtualFileInfo info in listCache[parentPath])
                {
                    if (info.Name == name)
                    {
                        item = info;
                        return true;
                    }
                }
            }

            // item is still null whenever this point is reached, because a match returns earlier.
            if (item != null)
            {
                return true;
            }
                        
            // At most one listing is requested per lookup. The recursive call passes false, so a
            // name still missing after listing returns false instead of looping.
            if (cache)
            {
                GetFileInfos(session, node, parentPath, null);
                return FindNodeInList(session, node, path, false, out item);
            }

            return false;
        }


        /// <summary>
        /// Gets the path of the file or directory that underlies the given virtual file.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        /// <returns>The actual file path.</returns>
        public override string GetAdapterFilePath(ISession session, IFileSystemNode node, string path)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("GetAdapterFilePath {0} - {1}", node.GetPath(session), path);
            }

            // The "base" method is registered again on every call because the lambda captures this
            // call's session, node and path. A script calling base.getAdapterFilePath() therefore
            // gets the delegate's answer for the same item.
            api.AddMethod("getAdapterFilePath", () => delegateAdapter.GetAdapterFilePath(session, node, path));
            
            return ExecuteHandler("getAdapterFilePath", session, out var r, path, session, node) ? (string) r : delegateAdapter.GetAdapterFilePath(session, node, path);
        }


        /// <summary>
        /// Gets the path delimiter.
        /// </summary>
        public override string PathDelimiter
        {
            get
            {
                // No session is available for this property, so the handler gets null and no
                // arguments.
                return ExecuteHandler("getPathDelimiter", null, out var r) ? (string) r : delegateAdapter.PathDelimiter;
            }
        }


        /// <summary>
        /// Gets a value indicating whether a file exists.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        /// <returns></returns>
        public override bool FileExists(ISession session, IFileSystemNode node, string path)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("FileExists {0} - {1}", node.GetPath(session), path);
            }

            api.AddMethod("fileExists", () => delegateAdapter.FileExists(session, node, path));
            if (ExecuteHandler("fileExists", session, out var r, path, session, node))
            {
                return (bool) r;
            }

            // The cached listing is consulted only when the script has no fileExists handler. A
            // listed entry that is a folder means the file does not exist.
            if (FindNodeInList(session, node, path, true, out var item))
            {
                return !item.IsDirectory;
            }

            return delegateAdapter.FileExists(session, node, path);
        }


        /// <summary>
        /// Gets a value indicating whether a directory exists.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        /// <returns></returns>
        public override bool DirectoryExists(ISession session, IFileSystemNode node, string path)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("DirectoryExists {0} - {1}", node.GetPath(session), path);
            }

            api.AddMethod("directoryExists", () => delegateAdapter.DirectoryExists(session, node, path));
            if (ExecuteHandler("directoryExists", session, out var r, path, session, node))
            {
                return (bool)r;
            }

            // A listed entry answers directly. Only names absent from the listing reach the
            // delegate.
            if (FindNodeInList(session, node, path, true, out var item))
            {
                return item.IsDirectory;
            }

            return delegateAdapter.DirectoryExists(session, node, path);
        }


        /// <summary>
        /// Gets a stream of data that will be used to read the contents of a file.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        /// <returns>The read stream.</returns>
        public override Stream GetReadStream(ISession session, IFileSystemNode node, string path)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("GetReadStream {0} - {1}", node.GetPath(session), path);
            }

            // base.read() returns an object whose "file" key is the requested path. Returned from
            // read, it makes CreateStreamFromDynamic open that path on the local disk.
            api.AddMethod("read", () => new Dynamo().AddField("file", path));
            // A null result from read falls back to the delegate, so a read handler can decline
            // individual files.
            if (ExecuteHandler("read", session, out var r, path, session, node) && r != null)
            {
                return (Stream) r;
            }

            return delegateAdapter.GetReadStream(session, node, path);
        }


        /// <summary>
        /// Called when a read stream is closed.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        /// <remarks>
        /// <para>
        /// Called when a stream returned by <see cref="GetReadStream"/> is closed.  Subclass may make
        /// use of this method to perform additional operations which are necessary to complete the
        /// download but which need to communicate with the FTP client.
        /// </para>
        /// </remarks>
        public override void OnReadStreamClosed(ISession session, IFileSystemNode node, string path, Stream stream)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("OnReadStreamClosed {0} - {1}", node.GetPath(session), path);
            }

            api.AddMethod("onReadEnd", () => { });
            // A defined onReadEnd handler replaces the delegate's close handling entirely.
            if (!ExecuteHandler("onReadEnd", session, path, session, node))
            {
                delegateAdapter.OnReadStreamClosed(session, node, path, stream);
            }
        }


        /// <summary>
        /// Gets a stream of data that will be used to write new data to a file.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        /// <param name="mode">The mode used when opening the stream.</param>
        /// <returns>The write stream.</returns>
        public override Stream GetWriteStream(ISession session, IFileSystemNode node, string path, VirtualFileMode mode)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("GetWriteStream {0} - {1}", node.GetPath(session), path);
            }

            // base.onWriteBegin() returns an object with the path under "file". Since
            // "onWriteBegin" does not contain "read", that path is opened for writing.
            api.AddMethod("onWriteBegin", () => new Dynamo().AddField("file", path));
            if (ExecuteHandler("onWriteBegin", session, out var r, path, session, node))
            {
                // A local file opened for the upload is cut to nothing, or written at its end, as
                // the mode asks; a resumed upload writes over it.
                if (r is FileStream file)
                {
                    if (mode == VirtualFileMode.Create)
                        file.SetLength(0);
                    else if (mode == VirtualFileMode.Append)
                        file.Seek(0, SeekOrigin.End);
                }
                // Unlike read, a null result here is returned as a null stream and does not fall
                // back.
                return (Stream) r;
            }

            return delegateAdapter.GetWriteStream(session, node, path, mode);
        }


        /// <summary>
        /// Called when a write stream is closed.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        public override void OnWriteStreamClosed(ISession session, IFileSystemNode node, string path, Stream stream)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("OnWriteStreamClosed {0} - {1}", node.GetPath(session), path);
            }

            api.AddMethod("write", () => { });
            // The script's write handler runs only when the stream came from CreateStream and the
            // script defines write. A stream from onWriteBegin's string or "file" key is a
            // FileStream and goes to the delegate instead.
            if (stream is JavaScriptStream jsStream && !Js.GetValue("write").IsUndefined())
            {
                // The "type" and "stream" entries set in CreateStream are read back here, so both
                // sides must keep the same keys.
                var options = (Dictionary<string, object>) jsStream.GetData();
                var ms = options["stream"] as MemoryStream;
                // For the "file" type the buffer is a FileStream, so ms and data are null; the
                // "file" case never touches data.
                byte[] data = ms?.ToArray();
                object reference = null;
                long length = 0;
                switch ((string)options["type"])
                {
                    case "text":
                        var text = Encoding.UTF8.GetString(data);
                        reference = text;
                        // Length here is the count of UTF-16 characters in the decoded text, not
                        // bytes. Two uploaded bytes that decode to "é" give 1.
                        length = text.Length;
                        break;
                    case "base64":
                        reference = Convert.ToBase64String(data);
                        length = data.Length;
                        break;
                    case "binary":
                        reference = data;
                        length = data.Length;
                        break;
                    case "file":
                        // The content has already gone to the file opened in CreateStream, so the
                        // script receives a null reference, and the length comes back through
                        // GetFileLength. That call may itself run the script's getFileLength
                        // handler.
                        length = GetFileLength(session, node, path);
                        break;
                }

                // Argument order for write is path, data, length, session, node.
                ExecuteHandler("write", session, path, reference, length, session, node);
                return;
            }

            delegateAdapter.OnWriteStreamClosed(session, node, path, stream);
        }

        /// <summary>
        /// Gets array of virtual files/directories under the virtual path.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        /// <param name="pattern">The listing pattern.</param>
        /// <returns>Array of virtual file/dir info.</returns>
        public override VirtualFileInfo[] GetFileInfos(ISession session, IFileSystemNode node, string path, string pattern)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("GetFileInfos {0} - {1}", node.GetPath(session), path);
            }

            api.AddMethod("getFileInfos", () =>
            {
                System.Collections.Generic.List<Dynamo> virtualFileInfos = new System.Collections.Generic.List<Dynamo>();
                foreach (var item in delegateAdapter.GetFileInfos(session, node, path, pattern))
                {
                    virtualFileInfos.Add(new Dynamo().AddField("name", item.Name).AddField("isFolder", item.IsDirectory).AddField("length", (double) item.Length).AddField("createdTime", item.CreationTime).AddField("modifiedTime", item.LastWriteTime));
                }

                return virtualFileInfos.ToArray();
            });
            if (ExecuteHandler("getFileInfos", session, out var r, path, pattern, session, node))
            {
                var files = (VirtualFileInfo[]) r;
                // Listings are cached under the listed folder path. FindNodeInList looks items up
                // under their parent path, so this key must match what PathUtil.GetFolderPath
                // returns for a child. Only script-produced listings are cached; a delegate
                // listing is never stored.
                listCache[path] = files;
                return files;
            }

            return delegateAdapter.GetFileInfos(session, node, path, pattern);
        }


        /// <summary>
        /// Gets a value indicating whether information about the length of the file is known.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        public override bool IsFileLengthKnown(ISession session, IFileSystemNode node, string path)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("IsFileLengthKnown {0} - {1}", node.GetPath(session), path);
            }

            api.AddMethod("isFileLengthKnown", () => delegateAdapter.IsFileLengthKnown(session, node, path));
            if (ExecuteHandler("isFileLengthKnown", session, out var r, path, session, node))
            {
                return (bool) r;
            }

            // Any item present in a script listing has a length, even the default of 0.
            if (FindNodeInList(session, node, path, true, out var item))
            {
                return true;
            }


            return delegateAdapter.IsFileLengthKnown(session, node, path);
        }


        /// <summary>
        /// Gets the size in bytes of the specified file path.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        /// <returns>The file size.</returns>
        public override long GetFileLength(ISession session, IFileSystemNode node, string path)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("GetFileLength {0} - {1}", node.GetPath(session), path);
            }

            // The delegate's length is widened to double so the script receives an ordinary
            // Javascript number.
            api.AddMethod("getFileLength", () => (double) delegateAdapter.GetFileLength(session, node, path));
            if (ExecuteHandler("getFileLength", session, out var r, path, session, node))
            {
                return (long) r;
            }

            if (FindNodeInList(session, node, path, true, out var item))
            {
                // Listing lengths come from CreateInfoFromDynamic, where missing lengths are 0.
                return item.Length;
            }


            return delegateAdapter.GetFileLength(session, node, path);
        }


        /// <summary>
        /// Gets the last modified time of the file at the specified file path.  
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        /// <returns>The file last modified time.</returns>
        public override DateTime GetModifiedTime(ISession session, IFileSystemNode node, string path)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("GetModifiedTime {0} - {1}", node.GetPath(session), path);
            }

            api.AddMethod("getModifiedTime", () => delegateAdapter.GetModifiedTime(session, node, path));
            if (ExecuteHandler("getModifiedTime", session, out var r, path, session, node))
            {
                return (DateTime)r;
            }

            if (FindNodeInList(session, node, path, true, out var item))
            {
                // Listing times default to 1 January 2000 when the script gave none.
                return item.LastWriteTime;
            }


            return delegateAdapter.GetModifiedTime(session, node, path);
        }


        /// <summary>
        /// Sets the modified time of the file at the specified path.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        /// <param name="dateTime">Date to set</param>
        /// <remarks>
        /// Will be called to update file modification time.
        /// Not all adapters will support this functionality, these can simply do nothing.
        /// </remarks>
        public override void SetModifiedTime(ISession session, IFileSystemNode node, string path, DateTime dateTime)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("SetModifiedTime {0} - {1}", node.GetPath(session), path);
            }

            api.AddMethod("setModifiedTime", () => delegateAdapter.SetModifiedTime(session, node, path, dateTime));
            // The handler receives the new time as its second argument.
            if (!ExecuteHandler("setModifiedTime", session, path, dateTime, session, node))
            {
                delegateAdapter.SetModifiedTime(session, node, path, dateTime);
            }
        }


        /// <summary>
        /// Creates a directory at the specified directory path.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        public override void CreateDirectory(ISession session, IFileSystemNode node, string path)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("CreateDirectory {0} - {1}", node.GetPath(session), path);
            }

            api.AddMethod("createDirectory", () => delegateAdapter.CreateDirectory(session, node, path));
            if (!ExecuteHandler("createDirectory", session, path, session, node))
            {
                delegateAdapter.CreateDirectory(session, node, path);
            }
        }


        /// <summary>
        /// Removes the file at the specified file path.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        public override void DeleteFile(ISession session, IFileSystemNode node, string path)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("DeleteFile {0} - {1}", node.GetPath(session), path);
            }

            api.AddMethod("deleteFile", () => delegateAdapter.DeleteFile(session, node, path));
            if (!ExecuteHandler("deleteFile", session, path, session, node))
            {
                delegateAdapter.DeleteFile(session, node, path);
            }
        }


        /// <summary>
        /// Removes the directory at the specified file path.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        public override void DeleteDirectory(ISession session, IFileSystemNode node, string path)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("DeleteDirectory {0} - {1}", node.GetPath(session), path);
            }

            api.AddMethod("deleteDirectory", () => delegateAdapter.DeleteDirectory(session, node, path));
            if (!ExecuteHandler("deleteDirectory", session, path, session, node))
            {
                delegateAdapter.DeleteDirectory(session, node, path);
            }
        }


        /// <summary>
        /// Move a file from this adapter to another.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="fromNode">The node where the file is from. May not belong to this adapter.</param>
        /// <param name="fromPath">The path where the file is from, relative to this adapter.</param>
        /// <param name="toAdapter">The file system adapter where the file is to be moved.</param>
        /// <param name="toNode">The node where the file is to be moved. May not belong to toAdapter.</param>
        /// <param name="toPath">The path where the file is to be moved, relative to toAdapter.</param>
        /// <returns>True if the file could be moved to toPath.</returns>
        /// <remarks>
        /// If this adapter does not support moves from this adapter it should return false.  The caller will then
        /// attempt to move the file by reading it from this adapter and writing it to the target adapter.
        /// </remarks>
        public override bool MoveFile(ISession session, IFileSystemNode fromNode, string fromPath, FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("MoveFile {0} - {1}", fromNode.GetPath(session), fromPath);
            }

            api.AddMethod("moveFile", () => { delegateAdapter.MoveFile(session, fromNode, fromPath, toAdapter, toNode, toPath); });            
            // Javascript receives fromPath, toPath, session, fromNode and toNode. toAdapter is not
            // passed and is only reachable through base.moveFile().
            if (ExecuteHandler("moveFile", session, out var r, fromPath, toPath, session, fromNode, toNode))
            {
                if (r == null)
                {
                    // A handler that returns nothing is taken as having completed the move, so the
                    // caller will not fall back to reading and rewriting the file.
                    logger.Warn("{0}: moveFile returned null - assuming true", null, jsService.GetName());
                    return true;
                }

                // Any result other than null or a boolean fails this cast.
                return (bool)r;
            }

            return delegateAdapter.MoveFile(session, fromNode, fromPath, toAdapter, toNode, toPath);
        }


        /// <summary>
        /// Copy a file from this adapter to another.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="fromNode">The node where the file is from. May not belong to this adapter.</param>
        /// <param name="fromPath">The path where the file is from, relative to this adapter.</param>
        /// <param name="toAdapter">The file system adapter where the file is to be copied.</param>
        /// <param name="toNode">The node where the file is to be copied to. May not belong to toAdapter.</param>
        /// <param name="toPath">The path where the file is to be copied to, relative to toAdapter.</param>
        /// <returns>True if the file could be copied to toPath.</returns>
        /// <remarks>
        /// If this adapter does not support moves to or from this adapter it should return false.  The caller will then
        /// attempt to copy the file by reading it from this adapter and writing it to the target adapter.
        /// </remarks>
        public override bool CopyFile(ISession session, IFileSystemNode fromNode, string fromPath, FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("CopyFile {0} - {1}", fromNode.GetPath(session), fromPath);
            }

            api.AddMethod("copyFile", () => { delegateAdapter.CopyFile(session, fromNode, fromPath, toAdapter, toNode, toPath); });
            // Same argument order and null handling as moveFile.
            if (ExecuteHandler("copyFile", session, out var r, fromPath, toPath, session, fromNode, toNode))
            {
                if (r == null)
                {
                    logger.Warn("{0}: copyFile returned null - assuming true", null, jsService.GetName());
                    return true;
                }

                return (bool)r;
            }

            return delegateAdapter.CopyFile(session, fromNode, fromPath, toAdapter, toNode, toPath);
        }

        
        /// <summary>
        /// Gets the <see cref="T:EnterpriseDT.Net.FtpServer.FileSystem.ISizeWatcher" /> instance of the underlying adapter for the given path.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="node">The file system node.</param>
        /// <param name="path">The virtual path being resolved.</param>
        /// <returns></returns>
        public override ISizeWatcher GetSizeWatcher(ISession session, IFileSystemNode node, string path)
        {
            if (logger.DebugEnabled)
            {
                logger.Debug("GetSizeWatcher {0} - {1}", node.GetPath(session), path);
            }

            // Size watching is never scripted; it always comes from the delegate.
            return delegateAdapter.GetSizeWatcher(session, node, path);
        }
    }
}
