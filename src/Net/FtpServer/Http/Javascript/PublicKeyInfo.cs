/*
 * Exposes the SSH public keys stored as binary blobs in four per-algorithm columns of a user
 * config row as one editable list. The constructor decodes the DSA, ECDSA, RSA and Ed25519 columns
 * in that order, so list indexes follow that column order and then the order of later adds. Each
 * Add or Remove rewrites every column from the whole list by regrouping the keys by algorithm and
 * serializing each group again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Net.Ssh.Tallelio.PKI;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;

using EnterpriseDT.Net.FtpServer.Config;
using System.Linq;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript {

	/// <summary>
	/// Read-only view over a parsed key; the algorithm and OpenSSH text are read from the wrapped
	/// key on every access.
	/// </summary>
	public class PublicKeyInfo {
		private PublicKey publicKey;
		public PublicKeyInfo(PublicKey publicKey) {
			this.publicKey = publicKey;
		}

		public PublicKeyAlgorithm Algorithm {
			get {
				return publicKey.KeyAlgorithm;
			}
		}

		public string OpenSSHEncodedKey {
			get {
				return publicKey.ToStringOpenSSH();
			}
		}
	}

	public class UserPublicKeyManager {

		private List<PublicKeyInfo> publicKeys;

		private ConfigDataSet.UserRow userRow;
		public UserPublicKeyManager(ConfigDataSet.UserRow userRow) {
			this.userRow = userRow;
			this.publicKeys = ParsePublicKeys(userRow);
		}

		/// <summary>
		/// Hands out the internal list itself, so edits made through it reach the row only on the
		/// next Add or Remove.
		/// </summary>
		public List<PublicKeyInfo> ToList () {
			return publicKeys;
		}

		/// <summary>
		/// The new key is appended to the end of the list before the whole config is rewritten, so
		/// its index is the previous Count.
		/// </summary>
		public PublicKeyInfo Add(string keyString) {
			var publicKey = new PublicKeyFactory().GeneratePublicKey(Encoding.UTF8.GetBytes(keyString));

			var pubInfo = new PublicKeyInfo(publicKey);
			this.publicKeys.Add(pubInfo);
			this.UpdateConfig();

			return pubInfo;
		}

		/// <summary>
		/// An out-of-range index is ignored and the row is left untouched.
		/// </summary>
		public void Remove (int index) {
			if (index >= 0 && index < this.publicKeys.Count) {
				this.publicKeys.RemoveAt (index);
				this.UpdateConfig ();
			}
		}

		private List<PublicKeyInfo> ParsePublicKeys(ConfigDataSet.UserRow userRow) {
			var list = new List<PublicKeyInfo>();
			ParsePublicKeys(userRow, "SSHPublicKeyDSA", list);
			ParsePublicKeys(userRow, "SSHPublicKeyECDSA", list);
			ParsePublicKeys(userRow, "SSHPublicKeyRSA", list);
			ParsePublicKeys(userRow, "SSHPublicKeyEd25519", list);
			return list;
		}

		/// <summary>
		/// Each blob is first turned into OpenSSH strings, and each string is then parsed again
		/// into a key.
		/// </summary>
		private void ParsePublicKeys(ConfigDataSet.UserRow userRow, string columnName, List<PublicKeyInfo> list) {
			var publicKeyStrings = ParsePublicKeysString (userRow, columnName);

			foreach (var publicKeyString in publicKeyStrings) {
				var publicKey = new PublicKeyFactory().GeneratePublicKey(Encoding.UTF8.GetBytes(publicKeyString));

				list.Add(new PublicKeyInfo(publicKey));
			}
		}


		/// <summary>
		/// Updates the config.
		/// </summary>
		private void UpdateConfig() {
			// ECDSA keys are matched by the enum name prefix, so all three NIST curves land in one
			// column; a key matching none of the four groups is written to no column.
			var dsaKeys		= publicKeys.Where(k => k.Algorithm == PublicKeyAlgorithm.DSA).Select(k => k.OpenSSHEncodedKey).ToArray();
			var ecdsaKeys	= publicKeys.Where(k => k.Algorithm.ToString().StartsWith("ECDSA")).Select(k => k.OpenSSHEncodedKey).ToArray();
			var rsaKeys		= publicKeys.Where(k => k.Algorithm == PublicKeyAlgorithm.RSA || k.Algorithm == PublicKeyAlgorithm.RSA_SHA2_256 || k.Algorithm == PublicKeyAlgorithm.RSA_SHA2_512).Select(k => k.OpenSSHEncodedKey).ToArray();
			var edKeys		= publicKeys.Where(k => k.Algorithm == PublicKeyAlgorithm.Ed25519).Select(k => k.OpenSSHEncodedKey).ToArray();
			
			SetPublicKeys(userRow, "SSHPublicKeyDSA", dsaKeys, PublicKeyAlgorithm.DSA);
			SetPublicKeys(userRow, "SSHPublicKeyECDSA", ecdsaKeys, PublicKeyAlgorithm.ECDSAsha2Nistp256, PublicKeyAlgorithm.ECDSAsha2Nistp384, PublicKeyAlgorithm.ECDSAsha2Nistp521);
			SetPublicKeys(userRow, "SSHPublicKeyRSA", rsaKeys, PublicKeyAlgorithm.RSA, PublicKeyAlgorithm.RSA_SHA2_256, PublicKeyAlgorithm.RSA_SHA2_512);
			SetPublicKeys(userRow, "SSHPublicKeyEd25519", edKeys, PublicKeyAlgorithm.Ed25519);
		}

		/// <summary>
		/// A DBNull column yields an empty array, so a user with no keys of this type adds nothing.
		/// </summary>
		private static string[] ParsePublicKeysString(ConfigDataSet.UserRow userRow, string columnName) {
			var value = userRow[columnName];
			var list = new List<string>();

			if (!(value is DBNull)) {
				foreach (var publicKey in new PublicKeyFactory().getKeysFromBlob((byte[]) userRow[columnName])) {
					list.Add(publicKey.ToStringOpenSSH());
				}
			}

			return list.ToArray();
		}

		private static void SetPublicKeys(ConfigDataSet.UserRow userRow, string columnName, string[] publicKeyStrings, params PublicKeyAlgorithm[] algorithms) {

			// Make sure each key string is correct
			var publicKeys = new List<PublicKey>();

			foreach (var keyString in publicKeyStrings) {
				if (string.IsNullOrWhiteSpace(keyString)) {
					throw new ArgumentException ("Public keys must be non-empty strings");
				}

				PublicKey publicKey = new PublicKeyFactory().GeneratePublicKey(Encoding.UTF8.GetBytes(keyString));

				// The check uses KeyFormat, not KeyAlgorithm, so an RSA key in an RSA-SHA2 format
				// is still accepted for the RSA column.
				if (Array.IndexOf(algorithms, publicKey.KeyFormat) < 0) {
					throw new ArgumentException("Incorrect key type");
				}

				publicKeys.Add(publicKey);
			}

			// If there are no keys, then we need to clear the field
			if (publicKeys.Count == 0 && !(userRow[columnName] is DBNull)) {
				userRow[columnName] = DBNull.Value;
				return;
			}

			// Else, we serialize the byte array, then make sure it's different from the current value before updating it
			byte[] serializedKeys = new PublicKeyFactory().GetBlobForKeys(publicKeys.ToArray());

			// Assigns only when the new blob differs byte for byte from the stored one, so an
			// unchanged column is not reassigned.
			if (userRow[columnName] is DBNull || !(userRow[columnName] is byte[] currentKeys && currentKeys.SequenceEqual(serializedKeys))) {
				userRow[columnName] = serializedKeys;
			}
		}
	}
}
