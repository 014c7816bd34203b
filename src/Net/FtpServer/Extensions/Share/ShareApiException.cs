using System;
using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Extensions.Share
{
    /// <summary>
    /// Exception thrown in ShareApi
    /// </summary>
    public class ShareApiException : ServerException
    {
        private int code;

        /// <summary>
        /// Creates the exception with a SITE SHARE error code and its message.
        /// </summary>
        public ShareApiException(int code, string message) : base("{0}", message)
        {
            this.code = code;
        }

        /// <summary>
        /// The SITE SHARE error code
        /// </summary>
        public int Code
        {
            get
            {
                return code;
            }
        }
    }
}
