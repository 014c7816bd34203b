using System;
using System.IO;

namespace EnterpriseDT.Net.FtpServer.Extensions.Share
{
    /// <summary>
    /// File information to be set
    /// </summary>
    public class ShareFileArgs
    {
        /// <summary>
        /// The expected file size
        /// </summary>
        public long? ExpectedFileSize { get; set;  }

        /// <summary>
        /// The expiry date
        /// </summary>
        public DateTime? ExpiryDateUTC { get; set; }

        /// <summary>
        /// Password needed to acces the share
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// The constructor
        /// </summary>
        public ShareFileArgs()
        {

        }
    }
}
