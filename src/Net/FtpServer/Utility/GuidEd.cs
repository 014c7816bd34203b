using System;

namespace EnterpriseDT.Net.FtpServer.Utility
{
    /// <summary>
    /// Extends <see cref="Guid"/>.
    /// </summary>
    public static class GuidEd
    {
        /// <summary>
        /// Converts a guid into its base 64 encoded form.
        /// </summary>
        /// <param name="guid">Guid to convert</param>
        /// <returns>Base 64 encoding of the <paramref name="guid"/></returns>
        public static string ToChar64(this Guid guid)
        {
            return Char64Encoding.Encode(guid.ToByteArray());
        }
    }
}
