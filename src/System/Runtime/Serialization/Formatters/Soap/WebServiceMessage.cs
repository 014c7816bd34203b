using System;
using System.CodeDom;

namespace System.Runtime.Serialization.Formatters.Soap
{
    /// <summary>
    /// Header class for SOAP messages
    /// </summary>
    public class Header
    {

    }

    /// <summary>
    /// Every setter is internal, so only this assembly can fill a message; other code can only read
    /// it. Each value is null until it is set.
    /// </summary>
    public class SoapMessage
    {
        private string _methodName;
        private string[] _paramNames;
        private Type[] _paramTypes;
        private object[] _paramValues;
        private string _xmlNameSpace;
        /// <summary>
        /// Method name
        /// </summary>
        public string MethodName { get => _methodName; internal set => _methodName = value; }

        /// <summary>
        /// Parameter names
        /// </summary>
        /// <returns>Parameter names</returns>
        public String[] ParamNames { get => _paramNames; internal set => _paramNames = value; }

        /// <summary>
        /// Parameter types
        /// </summary>
        /// <returns>Parameter types</returns>
        public Type[] ParamTypes { get => _paramTypes; internal set => _paramTypes = value; }

        /// <summary>
        /// Parameter values
        /// </summary>
        /// <returns>Parameter values</returns>
        public Object[] ParamValues { get => _paramValues; internal set => _paramValues = value; }

        /// <summary>
        /// XML namespace
        /// </summary>
        public string XmlNameSpace { get => _xmlNameSpace; internal set => _xmlNameSpace = value; }
    }

    /// <summary>
    /// Exception that represents a server fault
    /// </summary>
    public class ServerFault : Exception
    {
        private string _message;
        private string _exceptionMessage;
        private string _stackTrace;
        private string _exceptionType;
        /// <summary>
        /// The constructor never sets ExceptionMessage or ExceptionType; both stay null until code
        /// in this assembly assigns them.
        /// </summary>
        public string ExceptionMessage { get => _exceptionMessage; internal set => _exceptionMessage = value; }
        /// <summary>
        /// This hides Exception.StackTrace instead of overriding it, so code holding the object as
        /// an Exception reads the runtime trace, not this value.
        /// </summary>
        public string StackTrace { get => _stackTrace; internal set => _stackTrace = value; }
        public string ExceptionType { get => _exceptionType; internal set => _exceptionType = value; }
        /// <summary>
        /// Initializes a new instance of the ServerFault class
        /// </summary>
        /// <param name="message">Message</param>
        public ServerFault(string message, string message1, string stackTrace) : base(message)
        {
            _message = message1;
            StackTrace = stackTrace;
        }
    }
    /// <summary>
    /// SOAP fault
    /// </summary>
    public class SoapFault
    {
        private string _message;
        private string _v;
        private string _plugInName;
        private ServerFault _serverfault;
        /// <summary>
        /// Null until code in this assembly sets Detail.
        /// </summary>
        private object _detail;

        /// <summary>
        /// SOAP error description
        /// </summary>
        public System.Object Detail { get => _detail; internal set => _detail = value; }
    }

    /// <summary>
    /// Class to interpret SOAP messages sent over a stream
    /// </summary>
    public class SoapFormatter
    {
        /// <summary>
        /// Null until CurrentObject is set. The getter returns the same reference that was stored.
        /// </summary>
        private object obj;

        /// <summary>
        /// Object held by the formatter
        /// </summary>
        internal object CurrentObject
        {
            get => obj;
            set => obj = value;
        }
    }
}
