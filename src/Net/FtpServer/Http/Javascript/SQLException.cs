/*
 * An exception that carries a numeric SQL error code, such as one of the constants below, along
 * with its message, exposed through the lowercase code and message properties.
 */
using System;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript
{
    public class SQLException : Exception
    {
        public const int UNKNOWN_ERR = 0;
        public const int DATABASE_ERR = 1;
        public const int VERSION_ERR = 2;
        public const int TOO_LARGE_ERR = 3;
        public const int QUOTA_ERR = 4;
        public const int SYNTAX_ERR = 5;
        public const int CONSTRAINT_ERR = 6;
        public const int TIMEOUT_ERR = 7;

        private int errorCode;

        private string errorMessage;

        public int code
        {
            get
            {
                return errorCode;
            }
        }

        public string message
        {
            get
            {
                return errorMessage;
            }
        }

        /// <summary>
        /// The message is kept both here and in the base Exception.
        /// </summary>
        public SQLException(int code, string message) : base(message)
        {

            errorCode = code;
            errorMessage = message;

        }
    }
}
