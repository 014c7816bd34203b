/*
 * Defines data contract types for a named plug-in method call with its arguments, and for its
 * response, which holds either a result or captured exception data flagged by IsException.
 * DataContractException flattens an exception into its assembly-qualified type name plus a
 * dictionary of the name/value pairs the exception writes through GetObjectData, so the exception
 * object itself is not stored.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace EnterpriseDT.Net.FtpServer.Core
{
    [DataContract]
    public class DataContractMethod 
    {
        private string plugInName;
        private string methodName;
        private object[] arguments;

        [DataMember]
        public string PlugInName
        {
            get { return plugInName; }
            set { plugInName = value; }
        }

        [DataMember]
        public string MethodName
        {
            get { return methodName; }
            set { methodName = value; }
        }

        [DataMember]
        public object[] Arguments
        {
            get { return arguments; }
            set { arguments = value; }
        }
    }

    [DataContract]
    public class DataContractMethodResponse 
    {
        private object result;
        private DataContractException exceptionData;
        private bool isException;

        [DataMember]
        public object Result
        {
            get { return result; }
            set { result = value; }
        }

        [DataMember]
        public DataContractException ExceptionData
        {
            get { return exceptionData; }
            set { exceptionData = value; }
        }

        [DataMember]
        public bool IsException
        {
            get { return isException; }
            set { isException = value; }
        }
    }

    [DataContract]
    public class DataContractException
    {
        private string typeName;
        private Dictionary<string, object> serializationData;

        public DataContractException(Exception ex)
        {
            if (ex == null)
                throw new ArgumentNullException("ex");

            // Exceptions thrown through reflection invocation arrive wrapped in
            // TargetInvocationException; unwrapping one level records the invoked method's own
            // exception instead of the wrapper.
            if (ex is TargetInvocationException)
                ex = ex.InnerException;

            // The assembly-qualified form keeps enough of the type's identity for Type.GetType to
            // resolve it from outside this assembly.
            TypeName = ex.GetType().AssemblyQualifiedName;
            SerializationData = new Dictionary<string, object>();

            SerializationInfo info = new SerializationInfo(ex.GetType(), new FormatterConverter());
            StreamingContext ctx = new StreamingContext(StreamingContextStates.All);
            // GetObjectData fills info with the exception's serialized fields, such as its message
            // and stack trace.
            ex.GetObjectData(info, ctx);

            SerializationInfoEnumerator enumerator = info.GetEnumerator();

            while (enumerator.MoveNext())
            {
                SerializationEntry pair = enumerator.Current;

                // Values that are exceptions, such as the inner exception, are dropped, so the
                // dictionary never carries nested exception objects.
                if (pair.Value != null && pair.Value is Exception)
                    continue;

                // Indexer assignment lets a repeated name overwrite the earlier value instead of
                // throwing.
                SerializationData[pair.Name] = pair.Value;
            }
        }

        [DataMember]
        public string TypeName
        {
            get { return typeName; }
            set { typeName = value; }
        }

        [DataMember]
        public Dictionary<string, object> SerializationData
        {
            get { return serializationData; }
            set { serializationData = value; }
        }
    }
}
