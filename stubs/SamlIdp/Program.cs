// The command line of the stand-in identity provider (IdentityProvider.cs).

using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace SamlIdp
{
	/// <summary>
	/// Makes the identity provider's certificate, prints its metadata, reads a request's ID and
	/// prints signed responses.
	/// </summary>
	public static class Program
	{
		private const string Usage =
@"usage: SamlIdp cert <key.pfx> [subject]              make a test key and certificate (PKCS#12, no password)
       SamlIdp metadata <key.pfx> <entityID> <ssoURL>   print the identity provider's metadata
       SamlIdp request-id <redirectURL>                 print the ID of the AuthnRequest in a redirect URL
       SamlIdp response <key.pfx> <entityID> <user> <acsURL> <audience> <requestID> [minutes]
                                                        print a signed SAMLResponse (Base64), valid for
                                                        the minutes (default 60; negative: expired)";

		public static int Main(string[] args)
		{
			try
			{
				string command = args.Length > 0 ? args[0] : null;
				if (command == "cert" && args.Length >= 2)
				{
					using (X509Certificate2 certificate = IdentityProvider.CreateCertificate(args.Length > 2 ? args[2] : "SAML test identity provider"))
						File.WriteAllBytes(args[1], certificate.Export(X509ContentType.Pkcs12));
				}
				else if (command == "metadata" && args.Length == 4)
					Console.WriteLine(IdentityProvider.GetMetadata(Load(args[1]), args[2], args[3]));
				else if (command == "request-id" && args.Length == 2)
					Console.WriteLine(IdentityProvider.GetRequestId(args[1]));
				else if (command == "response" && (args.Length == 7 || args.Length == 8))
				{
					DateTime notOnOrAfter = DateTime.UtcNow.AddMinutes(args.Length == 8 ? int.Parse(args[7]) : 60);
					string xml = IdentityProvider.GetResponse(Load(args[1]), args[2], args[3], args[4], args[5], args[6], notOnOrAfter);
					// Only prints the Base64 of the Response. A real identity provider would send
					// it back through the user's browser to the assertion consumer service.
					Console.WriteLine(Convert.ToBase64String(Encoding.UTF8.GetBytes(xml)));
				}
				else
				{
					Console.Error.WriteLine(Usage);
					return 2;
				}
				return 0;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("Error: " + e.Message);
				return 1;
			}
		}

		private static X509Certificate2 Load(string path)
		{
			return X509CertificateLoader.LoadPkcs12FromFile(path, null);
		}
	}
}
