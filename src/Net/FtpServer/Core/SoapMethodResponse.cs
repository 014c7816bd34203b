/*
 * Serializable pair of a return value and its Type, both fixed in the constructor and exposed
 * read-only; keeping the Type separately means it stays known even when the value is null.
 */
using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
    [Serializable]
    class SoapMethodResponse
    {   
        private Type returnType;
        private object returnValue;

        public SoapMethodResponse(Type returnType, object returnValue)
        {
            this.returnType = returnType;
            this.returnValue = returnValue;
        }

        public Type ReturnType
        {
            get { return returnType; }
        }

        public object ReturnValue
        {
            get { return returnValue; }
        }
    }
}
