using System;
using EnterpriseDT.Net.Ftp;

namespace EnterpriseDT.Net.FtpServer.Core
{
    /// <summary>
    /// Base class for PlugIn Proxy objects
    /// </summary>
    public class PlugInProxyBase
    {
        /// <summary>
        /// Connection object used by remoting applications
        /// </summary>
        protected SecureFTPConnection ftp;

        /// <summary>
        /// The interface the returned object must match
        /// </summary>
        protected Type interfaceType;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="ftp">the FTP connection from the remoting client</param>
        /// <param name="interfaceType">the interface type</param>
        protected PlugInProxyBase(SecureFTPConnection ftp, Type interfaceType)
        {
            this.ftp = ftp;
            this.interfaceType = interfaceType;
        }

        /// <summary>
        /// Invoke a remote method
        /// </summary>
        /// <param name="plugInName"></param>
        /// <param name="methodName"></param>
        /// <param name="methodArguments"></param>
        /// <returns></returns>
        protected object InvokeByDataContract(String plugInName, String methodName, params object[] methodArguments)
        {
            // The call is delegated with the interface type given at construction, which the
            // returned object must match.
            return RemoteMethodInvoker.InvokeByDataContract(ftp, interfaceType, plugInName, methodName, methodArguments);
        }

        /// <summary>
        /// Invoke a remote method using SOAP messaging
        /// </summary>
        /// <param name="plugInName"></param>
        /// <param name="methodName"></param>
        /// <param name="methodArguments"></param>
        /// <returns></returns>
        protected object InvokeBySOAP(String plugInName, String methodName, params object[] methodArguments)
        {
            // This is the same as InvokeByDataContract but uses SOAP messaging for the remote
            // call.
            return RemoteMethodInvoker.InvokeBySOAP(ftp, interfaceType, plugInName, methodName, methodArguments);
        }
    } // class PlugInProxyBase
}
