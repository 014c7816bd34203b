/*
 * Reads and writes private keys in the OpenSSH key format carried in a PEM block labelled OPENSSH
 * PRIVATE KEY. GetKeyPair unpacks the binary body in order: magic string, cipher and KDF names,
 * KDF options, a key count, one public key blob and a private section. When a bcrypt-derived
 * cipher is set up, that section is decrypted; either way it is checked and then parsed per
 * algorithm into an ECDSA, RSA, DSA or Ed25519 key pair. FormatKeyPair builds the same layout,
 * encrypting with AES256 only when a passphrase is given. The instance's rounds count affects only
 * writing; reading takes rounds from the file.
 */
namespace EnterpriseDT.Net.Ftp.Ssh
{
	using System;
	using System.Net.Security;
	using System.Security.Cryptography;
	using System.Text;
	using EnterpriseDT.Net.Ssh;
	using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
	using EnterpriseDT.Util.Debug;
	using EnterpriseDT.Net.Ssh.Tallelio;
	using EnterpriseDT.Net.Ssh.Tallelio.SSHCV2;
    using EnterpriseDT.Net.Ssh.Tallelio.PKI;
    using Org.BouncyCastle.Crypto.Parameters;
    using Org.BouncyCastle.Math;

    /// <summary>
    /// New OpenSSH private key format supported in OpenSSH 6.5:
    /// https://github.com/openssh/openssh-portable/blob/9118819819c5b2f782ded4b31a48c9f0e1e1da14/PROTOCOL.key
    /// </summary>
    public class OpenSSHNewPrivateKeyFormat : AbstractPrivateKeyFormat, IKeyPairFormat
    {
        private static Logger log = Logger.GetLogger("OpenSSHNewPrivateKeyFormat");

        public const string NAME = "New OpenSSH";

        /// <summary>
        /// Bcrypt rounds used by FormatKeyPair, both stored in the KDF options and passed to Pbkdf;
        /// GetKeyPair ignores this field.
        /// </summary>
        int writeRounds = 16;

        public OpenSSHNewPrivateKeyFormat(int writeRounds) : base()
        {
            this.writeRounds = writeRounds;
        }

        public OpenSSHNewPrivateKeyFormat() : base()
        {
        }

        /// <summary>
        /// Decodes the whole array as ASCII and matches the label anywhere in it, so surrounding
        /// text or a header of another PEM type containing the phrase still returns true.
        /// </summary>
        public static bool IsFormatted(byte[] formattedKey)
        {
            if (Encoding.ASCII.GetString(formattedKey).IndexOf("OPENSSH PRIVATE KEY") >= 0)
            {
                return true;
            }
            return false;
        }

        public KeyPair GetKeyPair(byte[] formattedKey, string passphrase)
        {
            log.Debug("Unpacking OpenSSH new format private key");

            PEMReader pem = new PEMReader(formattedKey);
            // Any other PEM label falls through to the IOException at the end of the method.
            if ("OPENSSH PRIVATE KEY" == pem.Type)
            {
                SSH2DataReader r = new SSH2DataReader(pem.Data);

                Cipher cs = null;

                string cipher = ReadAuthMagicAndCipher(r);
                log.Debug("cipher={0}", cipher);
                string kdf = Encoding.UTF8.GetString(r.ReadString());
                log.Debug("kdf={0}", kdf);
                byte[] kdfoptions = r.ReadString();

                // A cipher is only built when the cipher name is not none and the KDF is bcrypt;
                // an unknown KDF throws, and when cs stays null the private section is copied
                // unchanged.
                if (!"none".Equals(cipher))
                {
                    CipherAlgorithm ca = PEMDecryptInfo.ParseAlgorithm(cipher);

                    SSH2DataReader optionsr = new SSH2DataReader(kdfoptions);
                    if (kdf != "none")
                    {
                        if (kdf == "bcrypt")
                        {
                            byte[] salt = optionsr.ReadString();
                            int rounds = optionsr.ReadInt32();

                            byte[] iv = new byte[PEMDecryptInfo.GetIVLength(ca)];
                            byte[] key = new byte[PEMDecryptInfo.GetKeyLength(ca)];
                            byte[] ret = new byte[iv.Length + key.Length];
                            // Derives IV and key in one output buffer: the first iv.Length bytes
                            // become the IV and the rest the key, e.g. a 16-byte IV and 32-byte
                            // key need 48 bytes, ret[0..15] and ret[16..47].
                            new EnterpriseDT.Util.BCrypt().Pbkdf(Encoding.UTF8.GetBytes(passphrase), salt, rounds, ret);
                            Array.Copy(ret, 0, iv, 0, iv.Length);
                            Array.Copy(ret, iv.Length, key, 0, key.Length);
                            cs = PEMDecryptInfo.GetCipher(ca, iv, key);
                        }
                        else
                        {
                            throw new System.IO.IOException("Unknown KDF " + kdf);
                        }
                    }
                }

                // Reads the key count that FormatKeyPair writes as 1; only one public blob and one
                // private section are then read.
                int number = r.ReadInt32();
                byte[] publickey = r.ReadString();
                byte[] encrypted = r.ReadString();

                byte[] decrypted = new byte[encrypted.Length];
                if (cs != null)
                {
                    cs.Decrypt(encrypted, 0, encrypted.Length, decrypted, 0);
                }
                else
                {
                    Array.Copy(encrypted, decrypted, encrypted.Length);
                }

                SSH2DataReader pr = new SSH2DataReader(decrypted);

                // The private section starts with the same random value written twice; a mismatch
                // after decryption means a wrong passphrase or damaged data, reported as an
                // IOException.
                uint checkint1 = pr.ReadUInt32();
                uint checkint2 = pr.ReadUInt32();
                if (checkint1 != checkint2)
                {
                    log.Debug("check failed. {0} != {1}", checkint1, checkint2);
                    throw new System.IO.IOException("Failed to decrypt key");
                }

                // The public key comes from the unencrypted outer blob, while the algorithm name
                // read from the private section decides which subtype it is cast to below.
                PublicKey key2 = new PublicKeyFactory().GetKeyFromBlob(publickey, null);
                string alg = Encoding.UTF8.GetString(pr.ReadString());
                log.Debug("alg={0}", alg);
                if (alg == "ecdsa-sha2-nistp256" || alg == "ecdsa-sha2-nistp384" || alg == "ecdsa-sha2-nistp521")
                {
                    string curveName = Encoding.UTF8.GetString(pr.ReadString());
                    byte[] publickeyInPrivateKey = pr.ReadString();
                    ECPublicKeyParameters pubKeyParams = ((ECDSAPublicKey) key2).Parameters;
                    // The ECDSA private scalar is the next string in the section, read after the
                    // curve name and the embedded public point, which are consumed only to advance
                    // the reader.
                    var privateKeyVal = new BigInteger(pr.ReadString());

                    return new ECDSAKeyPair(pubKeyParams, PublicKeyAlgorithms.FromString(alg), privateKeyVal);
                }

                if (alg == "ssh-rsa")
                {
                    RSAPublicKey spub = (RSAPublicKey)key2;

                    // All six integers must be read in this order to stay aligned with the
                    // section; only d, p and q are passed on.
                    var n = pr.ReadMPInt();
                    var e = pr.ReadMPInt();
                    var d = pr.ReadMPInt();
                    var iqmp = pr.ReadMPInt();
                    var p = pr.ReadMPInt();
                    var q = pr.ReadMPInt();

                    // The key pair receives the inverse of p modulo q computed here, rather than
                    // the iqmp value read above.
                    EnterpriseDT.Util.BigInteger pInverseQ = p.modInverse(q);

                    return new RSAKeyPair(spub, d, pInverseQ, p, q);
                }

                if (alg == "ssh-dss")
                {
                    DSAPublicKey spub = (DSAPublicKey) key2;

                    // p, q, g and y are read only to advance past them; the key pair is built from
                    // the outer public key and x.
                    var p = pr.ReadMPInt();
                    var q = pr.ReadMPInt();
                    var g = pr.ReadMPInt();
                    var y = pr.ReadMPInt();
                    var x = pr.ReadMPInt();

                    return new DSAKeyPair(spub, x);
                }

                if (alg == "ssh-ed25519")
                {
                    // Reads the public bytes, then the private string, which FormatKeyPair writes
                    // as private bytes followed by public bytes, then the comment.
                    byte[] pubKeyParams = pr.ReadString();
                    byte[] privKeyValue = pr.ReadString();
                    string comment = Encoding.UTF8.GetString(pr.ReadString());
                    Ed25519PublicKeyParameters publicKeyParam = new Ed25519PublicKeyParameters(pubKeyParams);
                    Ed25519PrivateKeyParameters privKeyParam = new Ed25519PrivateKeyParameters(privKeyValue, 0);
                    return new Ed25519KeyPair(publicKeyParam, privKeyParam);
                }
                throw new System.IO.IOException("Unsupported algorithm: " + alg);
            }
            throw new System.IO.IOException("Unsupported type: " + pem.Type);
        }

        public byte[] FormatKeyPair(KeyPair keyPair, string passphrase)
        {
            log.Info("Packing OpenSSH new format private key");

            PEMStructure pem = new PEMStructure();
            pem.Type = "OPENSSH PRIVATE KEY";

            Cipher cs = null;
            string cipher = "none";
            string kdf = "none";
            int blocksize = 8;

            SSH2DataWriter optionw = new SSH2DataWriter();

            // A null or empty passphrase leaves cipher and KDF as none and pads the private
            // section to 8 bytes.
            if (!string.IsNullOrEmpty(passphrase))
            {
                cipher = PEMDecryptInfo.ConvertAlgorithm(CipherAlgorithm.AES256);

                kdf = "bcrypt";
                // The salt is stored as a string in the KDF options, and its UTF-8 bytes feed
                // Pbkdf, matching what GetKeyPair reads back as the salt.
                string salt = EnterpriseDT.Util.BCrypt.GenSalt();
                optionw.Write(salt);
                optionw.Write(writeRounds);

                byte[] iv = new byte[PEMDecryptInfo.GetIVLength(CipherAlgorithm.AES256)];
                // With a passphrase, padding uses the AES256 key length from GetKeyLength as the
                // block size.
                blocksize = PEMDecryptInfo.GetKeyLength(CipherAlgorithm.AES256);
                byte[] key = new byte[blocksize];
                byte[] ret = new byte[iv.Length + key.Length];
                new EnterpriseDT.Util.BCrypt().Pbkdf(Encoding.UTF8.GetBytes(passphrase), Encoding.UTF8.GetBytes(salt), writeRounds, ret);
                Array.Copy(ret, 0, iv, 0, iv.Length);
                Array.Copy(ret, iv.Length, key, 0, key.Length);
                cs = PEMDecryptInfo.GetCipher(CipherAlgorithm.AES256, iv, key);
            }

            // Main structure
            SSH2DataWriter mainw = new SSH2DataWriter();

            // Fixed content
            mainw.Write(Encoding.UTF8.GetBytes("openssh-key-v1"));
            mainw.Write((byte)0);
            mainw.Write(cipher);
            mainw.Write(kdf);

            // An unencrypted key gets an empty KDF options string.
            byte[] kdfoptions = new byte[0];
            if (kdf != "none")
            {
                kdfoptions = optionw.ToByteArray();
            }

            mainw.WriteAsString(kdfoptions);

            // Always 1
            mainw.Write(1);

            // The public blob is the algorithm name followed by the key's own encoding; it is
            // written once in the outer structure and, for ECDSA, again inside the private
            // section.
            SSH2DataWriter publicw = new SSH2DataWriter();
            publicw.Write(PublicKeyAlgorithms.ToString(keyPair.KeyAlgorithm));
            keyPair.PublicKey.ToBytes(publicw);

            mainw.WriteAsString(publicw.ToByteArray());

            // Private part (encrypted if passphrase is set)
            SSH2DataWriter privw = new SSH2DataWriter();

            // Check
            uint check = NextUInt();
            // Writing the check value twice lets GetKeyPair detect a failed decryption.
            privw.Write(check);
            privw.Write(check);
            privw.Write(PublicKeyAlgorithms.ToString(keyPair.KeyAlgorithm));

            // Each branch ends with an empty comment string; an unsupported key type throws before
            // any output is produced.
            if (keyPair is ECDSAKeyPair)
            {
                ECDSAKeyPair kp = (ECDSAKeyPair)keyPair;
                string curveName = PublicKeyAlgorithms.ToCurveName(keyPair.KeyAlgorithm);
                privw.Write(curveName);
                privw.WriteAsString(publicw.ToByteArray());
                privw.WriteAsString(kp.D.ToByteArray());
                privw.Write("");
            }
            else if (keyPair is RSAKeyPair)
            {
                RSAKeyPair kp = (RSAKeyPair)keyPair;
                RSAPublicKey pub = (RSAPublicKey)kp.PublicKey;

                privw.Write(pub.E);
                privw.Write(pub.N);
                privw.Write(kp.D);
                privw.Write(kp.QInverse);
                privw.Write(kp.P);
                privw.Write(kp.Q);
                privw.Write("");
            }
            else if (keyPair is DSAKeyPair)
            {
                DSAKeyPair kp = (DSAKeyPair)keyPair;
                DSAPublicKey pub = (DSAPublicKey)kp.PublicKey;

                privw.Write(pub.P);
                privw.Write(pub.Q);
                privw.Write(pub.G);
                privw.Write(pub.Y);
                privw.Write(kp.X);
                privw.Write("");
            }
            else if (keyPair is Ed25519KeyPair)
            {
                keyPair.PublicKey.ToBytes(privw);
                Ed25519KeyPair kp = (Ed25519KeyPair)keyPair;

                byte[] privKeyValue = kp.PrivateKeyEncoded;
                byte[] publicKeyParams = ((Ed25519PublicKey)kp.PublicKey).KeyParameters.GetEncoded();
                byte[] privww = new byte[privKeyValue.Length + publicKeyParams.Length];
                Array.Copy(privKeyValue, privww, privKeyValue.Length);
                Array.Copy(publicKeyParams, 0, privww, privKeyValue.Length, publicKeyParams.Length);
                privw.WriteAsString(privww);
                privw.Write("");
            }
            else
            {
                throw new System.IO.IOException("Unsupported algorithm: " + keyPair.KeyAlgorithm.ToString());
            }

            // Add some padding

            // padding == based on cipher blocksize
            {
                // Pads to a whole number of blocks with bytes 1, 2, 3 and so on, e.g. length 45
                // and block size 8 give (8 - 5) % 8 = 3 bytes, reaching 48; a length already a
                // multiple gives (8 - 0) % 8 = 0, so no padding.
                int padlen = (blocksize - ((int)privw.Length % blocksize)) % blocksize;
                for (int i = 1; i <= padlen; i++)
                {
                    privw.Write((byte)i);
                }
            }

            byte[] plain = privw.ToByteArray();

            // Now optionally encrypt the private section
            if (cs != null)
            {
                // Encrypt
                byte[] enc = new byte[plain.Length];
                // The whole padded section is encrypted in one call, and the padding makes its
                // length a multiple of the block size.
                cs.Encrypt(plain, 0, plain.Length, enc, 0);
                plain = enc;
            }

            mainw.WriteAsString(plain);

            pem.Add(mainw.ToByteArray());

            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (System.IO.StreamWriter w = new System.IO.StreamWriter(ms))
                {
                    pem.Write(w);
                    // Flush pushes buffered text into the memory stream before ToArray copies it.
                    w.Flush();
                    return ms.ToArray();
                }
            }
        }

        private string ReadAuthMagicAndCipher(SSH2DataReader r)
        {
            // Reads exactly as many bytes as the magic string and throws if they differ, then
            // skips the terminating NUL before the cipher name.
            if (!ByteArrayUtil.AreEqual(r.Read("openssh-key-v1".Length), System.Text.Encoding.UTF8.GetBytes("openssh-key-v1")))
            {
                throw new System.IO.IOException("Not OpenSSH new format");
            }
            r.ReadByte(); /* NUL */
            return Encoding.UTF8.GetString(r.ReadString());
        }

        /// <summary>
        /// Produces the check value from a cryptographic random generator; byte order does not
        /// matter since the value is only compared for equality.
        /// </summary>
        private uint NextUInt()
        {
           using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] uint32Bytes = new byte[4];
                rng.GetBytes(uint32Bytes);
                return BitConverter.ToUInt32(uint32Bytes, 0);
            }
        }
    }
}
