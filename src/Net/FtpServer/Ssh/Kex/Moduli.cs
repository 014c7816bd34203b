using EnterpriseDT.Util;

namespace EnterpriseDT.Net.FtpServer.Ssh.Kex
{
	/// <summary>
	/// A Diffie-Hellman group of the moduli file (as OpenSSH's /etc/ssh/moduli lists them):
	/// its size in bits, its generator and its safe prime. ModuliStore reads them; nothing uses them yet, as the SSH
	/// library's key exchange offers no group exchange.
	/// </summary>
	internal class Moduli
	{
		private int size;
		private int generator;
		private BigInteger prime;

		internal Moduli(int size, int generator, BigInteger prime)
		{
			this.size = size;
			this.generator = generator;
			this.prime = prime;
		}
	}
}
