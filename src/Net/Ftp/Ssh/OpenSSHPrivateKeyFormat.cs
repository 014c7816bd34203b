namespace EnterpriseDT.Net.Ftp.Ssh {
    using System.Runtime.CompilerServices;
    using System;
    using System.IO;
    using System.Text;
    using EnterpriseDT.Net.Ssh.Tallelio.PKI;
    using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
    using EnterpriseDT.Net.Ssh.Tallelio.SSHCV2;
    using EnterpriseDT.Util.Debug;
    using Org.BouncyCastle.Asn1;
    using Org.BouncyCastle.Asn1.Nist;
    using Org.BouncyCastle.Asn1.X9;

    /// <summary>
    /// A key pair format that supports private keys stored in
    /// the PEM format that OpenSSH uses. DSA, RSA and EC
    /// private keys are supported.
    /// </summary>
    /// <seealso cref="OpenSSHPublicKeyFormat">
    /// </seealso>
    public class OpenSSHPrivateKeyFormat : IKeyPairFormat {
        static Logger log = EnterpriseDT.Util.Debug.Logger.GetLogger("OpenSSHPrivateKeyFormat");
        public const string NAME="OpenSSH";
        
        /// <summary>
        /// Tests whether the given data is in this format.
        /// 1) If no header start or header end strings
        /// then it cannot be a DSA or RSA key.
        /// 2) If the headers do not convey the DSA or RSA
        /// private key label then it is not one.
        /// 3) Data holding the EC private key label is accepted.
        /// </summary>
        public static bool IsFormatted(byte[] formattedKey) {
            // The whole buffer is decoded as ASCII, so bytes above 127 become '?' but the marker
            // search still works on the text around them.
            string f = System.Text.Encoding.ASCII.GetString(formattedKey);
            // Operator precedence groups the two header checks with the DSA/RSA labels only, so
            // any data containing "EC PRIVATE KEY" past its first character is accepted even
            // without BEGIN/END lines.
            if(  f.IndexOf("-----BEGIN ")>=0 && f.IndexOf("-----END ")>=0 && (f.IndexOf("DSA PRIVATE KEY")>0 || f.IndexOf("RSA PRIVATE KEY")>0) || f.IndexOf("EC PRIVATE KEY")>0) 
                return true;
            return false;
        }


        /// <summary>
        /// Reads a key pair from the formatted data.
        /// 1) Decode (and if necessary decrypt) the DER data.
        /// 2) Let the appropriate key pair object create itself
        /// from the DER data according to the key type.
        /// </summary>
        public KeyPair GetKeyPair(byte[] formattedKey, string passphrase) {        
            // The engine decodes the PEM armour and decrypts the body with the passphrase before
            // any DER is read; its Type is the label taken from the header.
            Engine e = new Engine(formattedKey, passphrase);        
            DerReader reader = new DerReader(e.GetDerData());
                    
            KeyPair pair = null;
            
            // The PEM label alone picks the ASN.1 layout; each branch expects the DER sequence for
            // that key type.
            if("DSA PRIVATE KEY".Equals(e.Type)) {                

                try {                    
                    ASN1DSAKeyPair aPair = ASN1DSAKeyPair.GetInstance(reader);
                    pair = new DSAKeyPair(aPair.P,
                                aPair.G,
                                aPair.GetQ(),
                                aPair.GetY(),
                                aPair.X);
                }
                catch (IOException ioe) {                    
                    string msg = "Failed to create key - wrong passphrase?";
                    log.Error(msg, ioe);
                    throw new SFTPException(msg);
                }
            } else if("RSA PRIVATE KEY".Equals(e.Type)) {                
                
                try {                                        
                    ASN1RSAKeyPair aPair = ASN1RSAKeyPair.GetInstance(reader);
                    pair = new RSAKeyPair(aPair.GetPublicExponent(),
                                            aPair.GetPrivateExponent(),
                                            aPair.GetModulus(),
                                            aPair.GetCoefficient(),
                                            aPair.GetPrime1(),
                                            aPair.GetPrime2());
                }
                catch (IOException ioe) {
                    string msg = "Failed to create key - wrong passphrase?";
                    log.Error(msg, ioe);
                    throw new SFTPException(msg);
                }                 
            } else if("EC PRIVATE KEY".Equals(e.Type)) {    
                try {                                        
                    ASN1ECKeyPair aPair = ASN1ECKeyPair.GetInstance(reader);
                    pair = new ECDSAKeyPair(aPair.GetPublicKey(), aPair.GetCurveOid(), aPair.GetEcPoint(), aPair.D);
                }
                catch (IOException ioe) {
                    string msg = "Failed to create key - wrong passphrase?";
                    log.Error(msg, ioe);
                    throw new SFTPException(msg);
                }
            } else {
                // Labels recognised by IsFormatted but not listed here, or a label the engine
                // could not read, end up here.
                throw new SFTPException("Unsupported type: "+e.Type);
            }            
            return pair;
        }
                                                       
                        
        /// <summary>
        /// Formats the key pair. The key algorithm (DSA, RSA or EC)
        /// decides how the key pair is encoded as DER data, which is
        /// then packaged in PEM form, encrypted with the pass phrase
        /// if one is given.
        /// </summary>
        public byte[] FormatKeyPair(KeyPair pair, string passphrase)  {
            try {
                byte[] der = null;
                DataFormat data = new DataFormat();
                
                // Encode the key pair as DER, using the appropriate algorithm specific
                // ASN.1 formatter, and set the matching PEM type.
                if(pair.KeyAlgorithm == PublicKeyAlgorithm.DSA) {                    
                    DSAKeyPair kp = (DSAKeyPair)pair;
                    DSAPublicKey pub = (DSAPublicKey)pair.PublicKey;
                    ASN1DSAKeyPair libKeyPair = new ASN1DSAKeyPair(pub.P, pub.GetQ(), pub.G, kp.X, pub.GetY());
                    DerWriter libKeyPairFormat = new DerWriter();
                    ASN1DSAKeyPair.Write(libKeyPairFormat, libKeyPair);
                    der = libKeyPairFormat.GetDerEncoded();
                    data.Type = "DSA PRIVATE KEY";
                    
                } else if(pair.KeyAlgorithm == PublicKeyAlgorithm.RSA) { 
                    RSAKeyPair kp = (RSAKeyPair) pair;
                    RSAPublicKey pub = (RSAPublicKey)pair.PublicKey;
                    // The DER form stores d mod (p-1) and d mod (q-1); they are recomputed here
                    // because the key pair object keeps only d, p, q and u.
                    ASN1RSAKeyPair libKeyPair = new ASN1RSAKeyPair(pub.GetModulus(), pub.GetExponent(), kp.D, kp.P, kp.GetQ(), RSAKeyPair.ComputeExp(kp.D, kp.P), 
                                RSAKeyPair.ComputeExp(kp.D, kp.GetQ()), kp.GetU());
                    DerWriter libKeyPairFormat = new DerWriter();
                    ASN1RSAKeyPair.Write(libKeyPairFormat, libKeyPair);
                    der = libKeyPairFormat.GetDerEncoded();
                    data.Type = "RSA PRIVATE KEY";
                    
                } else if(pair.KeyAlgorithm == PublicKeyAlgorithm.ECDSAsha2Nistp256 || pair.KeyAlgorithm == PublicKeyAlgorithm.ECDSAsha2Nistp384 || pair.KeyAlgorithm == PublicKeyAlgorithm.ECDSAsha2Nistp521) {
                    ECDSAKeyPair kp = (ECDSAKeyPair) pair;
                    ECDSAPublicKey pub = (ECDSAPublicKey)pair.PublicKey;
                    DerObjectIdentifier oid = AlgorithmConverter.ConvertToASN1ObjectIdentifier(pub.KeyAlgorithm);
                    // The curve is looked up from the OID derived from the key's algorithm, so
                    // only the three NIST curves handled above can be encoded.
                    ASN1ECKeyPair ecKeypair = new ASN1ECKeyPair(NistNamedCurves.GetByOid(oid), oid, pub.GetParameters().Q, kp.D);
                    DerWriter libKeyPairFormat = new DerWriter();
                    ASN1ECKeyPair.Write(libKeyPairFormat, ecKeypair);
                    der = libKeyPairFormat.GetDerEncoded();                    
                    data.Type = "EC PRIVATE KEY";
                }

                // Tell the data format object to encrypt the DER data when it writes it.
                data.SetData(der, passphrase);

                // Write the data format from above into a stream and return the array
                using(MemoryStream os = new MemoryStream()) {                    
                    // The writer is flushed before the stream is copied out; without the flush the
                    // buffered PEM text would be missing from the array.
                    using(StreamWriter writer = new StreamWriter(os)) {
                        data.Write(writer);
                        writer.Flush();
                        return os.ToArray();
                    }
                }
            }
            catch (Exception e) {
                throw new SFTPException("Failed to format key: "+e.Message);
            }
        }
    }
}
