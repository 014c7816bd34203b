using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Thrown by authentication mechanism to indicate an error
	/// </summary>
  public class AuthenticationException : ServerException
  {
    /// <summary>
    /// Constructs this exception with a message from a string format and arguments
    /// </summary>
    /// <param name="messageFormat">the format string</param>
    /// <param name="messageArgs">the format arguments</param>
    public AuthenticationException(string messageFormat, params object[] messageArgs)
      : base(messageFormat, messageArgs)
    { }

    /// <summary>
    /// Constructs this exception with an inner exception and a message from 
    /// a string format and arguments
    /// </summary>
    /// <param name="innerException">the inner exception</param>
    /// <param name="messageFormat">the format string</param>
    /// <param name="messageArgs">the format arguments</param>
    public AuthenticationException(Exception innerException, string messageFormat, params object[] messageArgs)
      : base(innerException, messageFormat, messageArgs)
    { }
  }

  /// <summary>
  /// Thrown by authentication mechanism to indicate that the authenticated user
  /// cannot login as their password has expired. However they may still change
  /// password and will be subsequently allowed to login. This exception indicates
  /// that session should fail and no further authentication attempt should be done 
  /// with an alternative authenticator.
  /// </summary>
  public class PasswordExpiredException : AuthenticationException
  {
    /// <summary>
    /// Constructs this exception with a message from a string format and arguments
    /// </summary>
    /// <param name="messageFormat">the format string</param>
    /// <param name="messageArgs">the format arguments</param>
    public PasswordExpiredException(string messageFormat, params object[] messageArgs)
      : base(messageFormat, messageArgs)
    { }

    /// <summary>
    /// Constructs this exception with an inner exception and a message from 
    /// a string format and arguments
    /// </summary>
    /// <param name="innerException">the inner exception</param>
    /// <param name="messageFormat">the format string</param>
    /// <param name="messageArgs">the format arguments</param>
    public PasswordExpiredException(Exception innerException, string messageFormat, params object[] messageArgs)
      : base(innerException, messageFormat, messageArgs)
    { }
  }

  /// <summary>
  /// Object to hold raw user information 
  /// </summary>
  public class LoadedUserInfo
  {
    /// <summary>
    /// Constructor for loaded user information
    /// </summary>
    public LoadedUserInfo()
    { }

    string _homeDirectory;
    /// <summary>
    /// Each key list starts empty rather than null, so callers can add keys directly.
    /// </summary>
    List<byte[]> _dsaKeys = new List<byte[]>();
    List<byte[]> _rsaKeys = new List<byte[]>();
    List<byte[]> _ed25519Keys = new List<byte[]>();
    List<byte[]> _ecdsaKeys = new List<byte[]>();
    string _passwordHash;
    string _passwordSalt;
    bool _mustChangePassword;
    List<string> _groups = new List<string>();
    Dictionary<string, object> _tags = new Dictionary<string, object>();

    /// <summary>
    /// Get or set home directory associated with account or null
    /// if none specified.
    /// </summary>
    public string HomeDirectory
    {
      get { return _homeDirectory; }
      set { _homeDirectory = value; }
    }

    /// <summary>
    /// Get the DSA public keys associated with account
    /// </summary>
    public List<byte[]> DSAPublicKeys
    {
      get { return _dsaKeys; }
      set { _dsaKeys = value; }
    }

    /// <summary>
    /// Get the RSA public keys associated with account
    /// </summary>
    public List<byte[]> RSAPublicKeys
    {
      get { return _rsaKeys; }
      set { _rsaKeys = value; }
    }

    /// <summary>
    /// Get the Ed25519 public keys associated with the account
    /// </summary>
    public List<byte[]> Ed25519PublicKeys
    {
      get { return _ed25519Keys; }
      set { _ed25519Keys = value; }
    }

    /// <summary>
    /// Get the ECDSA public keys associated with the account
    /// </summary>
    public List<byte[]> ECDSAPublicKeys
    {
      get { return _ecdsaKeys; }
      set { _ecdsaKeys = value; }
    }

    /// <summary>
    /// Get or set password hash. Returns null if no password specified.
    /// </summary>
    public string PasswordHash
    {
      get { return _passwordHash; }
      set { _passwordHash = value; }
    }

    /// <summary>
    /// Get or set password salt. This can always be specified shown as a blank string.
    /// </summary>
    public string PasswordSalt
    {
      get { return _passwordSalt; }
      set { _passwordSalt = value; }
    }

    /// <summary>
    /// Get/set whether user is expected to change their password next login
    /// </summary>
    public bool MustChangePassword
    {
      get { return _mustChangePassword; }
      set { _mustChangePassword = value; }
    }

    /// <summary>
    /// Sets a plain text password for the user.  No need to worry about generating a password hash or salt
    /// </summary>
    public string Password { set { _passwordHash = PasswordHelper.GetPasswordHash(_passwordSalt, value); } }

     /// <summary>
    /// Get the user groups
    /// </summary>
    public List<string> Groups
    {
      // There is no setter, so callers change the list in place.
      get { return _groups; }
    }

    /// <summary>
    /// Gets the user tags
    /// </summary>
    public Dictionary<string, object> Tags
    {
      // There is no setter, so tags are added to the existing dictionary.
      get { return _tags; }
    }
  }
}
