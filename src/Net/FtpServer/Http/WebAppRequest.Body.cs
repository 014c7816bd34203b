using System.IO;
using System.Text;

namespace EnterpriseDT.Net.FtpServer.Http
{
    /// <summary>
    /// The body of the request, for web apps that read it as a whole (e.g. JSON-RPC).
    /// </summary>
    public partial class WebAppRequest
    {
        private Stream body;

        /// <summary>
        /// The body of the request as text, or "" if it has none.
        /// </summary>
        internal string GetBodyText()
        {
            if (body == null)
                return string.Empty;
            body.Seek(0, SeekOrigin.Begin);
            using (StreamReader reader = new StreamReader(body, Encoding.UTF8, true, 4096, true))
                return reader.ReadToEnd();
        }
    }
}
