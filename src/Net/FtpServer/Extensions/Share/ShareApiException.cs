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
