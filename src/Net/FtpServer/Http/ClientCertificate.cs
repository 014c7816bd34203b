using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace EnterpriseDT.Net.FtpServer.Http
{
    /// <summary>
    /// This object is populated by the RemoteCertificateValidationCallback we 
    /// create for SSL connections, and it can be retrieved by request handlers
    /// directly from the HttpContext with list("ClientCertificate").
    /// </summary>
    public class ClientCertificate
    {
        /// <summary>
        /// These readonly fields are set once in the constructor and cannot change. SslPolicyErrors
        /// is a flags value; None means no policy errors were reported.
        /// </summary>
        public readonly X509Certificate Certificate;
        public readonly X509Chain Chain;
        public readonly SslPolicyErrors SslPolicyErrors;

        public ClientCertificate(X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            Certificate = certificate;
            Chain = chain;
            SslPolicyErrors = sslPolicyErrors;
        }
    }
}
