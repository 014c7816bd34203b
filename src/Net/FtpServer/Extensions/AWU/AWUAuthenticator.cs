/*
 * Authenticates connecting clients against Windows accounts and can limit logins to members of
 * configured AD groups. Initialize loads the optional group configuration, CheckUserName then
 * records the UPN, domain and domain-qualified name in fields, and Authenticate logs on with those
 * fields and keeps the resulting WindowsIdentity. Impersonate needs that identity, so it must
 * follow a successful password authentication. Per-user state lives in instance fields, so the
 * calls are expected in that order on one instance.
 */
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace EnterpriseDT.Net.FtpServer.Extensions.AWU
{
  /// <summary>
  /// Windows user authenticator. Authenticates with system data base and impersonates current user.
  /// </summary>
  public class AWUAuthenticator : Authenticator
  {
    Logger _log;
    /// <summary>
    /// Stays null when the configuration is blank or the edition is below Professional, and
    /// Authenticate then accepts any user whose Windows logon succeeds.
    /// </summary>
    AWUAuthConfiguration _groupConfig;
    string _fullUserName;
    string _domain;
    string _upn;
    /// <summary>
    /// Set only by the password path of Authenticate; Impersonate throws while it is null.
    /// </summary>
    WindowsIdentity _identity;
    string _logInAs;



    /// <summary>
    /// Constructor
    /// </summary>
    public AWUAuthenticator()
    {
      _log = Logger.GetLogger(nameof(AWUAuthenticator));
    }

    /// <summary>
    /// Gets the name of this authentication scheme
    /// </summary>
    public override string Name
    {
      get { return "activeDirectory"; }
    }

    /// <summary>
    /// Initialise persistance attributes for this authenticator
    /// </summary>
    public override void Initialize(IAuthInitInfo info)
    {
      base.Initialize(info);
      _log.Debug("Initializing {0} authenticator for site {1}",
        info.PlugInName, info.SiteName);

      if (info.Configuration != null && info.Configuration.Trim() != "")
      {
        // Returning here leaves _groupConfig null, so group filtering is skipped and
        // AutoCreateHomeOverrides keeps its existing value.
        if (((AuthInitInfo)info).ConfigurationEdition < EnterpriseDT.Util.License.Edition.PROFESSIONAL)
        {
          _log.Warn("Automatic Window user filtering by AD group is not available in editions lower than Professional");
          return;
        }

        // If the text is not valid XML, Deserialize parses it as "group=user;group" pairs.
        _groupConfig = AWUAuthConfiguration.Deserialize(info.Configuration);
        AutoCreateHomeOverrides = _groupConfig.AutoCreateHomeOverrides;
      }
    }

    public override void CheckUserName(IUserInfo userInfo)
    {
      _log.Debug("AWUAuthenticator.CheckUserName: user={0}", userInfo.UserName);

      // The UPN is kept in its original form so Authenticate can try it first; _upn is
      // cleared here whenever the name is not a principal name.
      _upn = null;
      if (userInfo.UserName.IsPrincipalName())
      {
        _upn = userInfo.UserName;
      }
      string userName = userInfo.UserName.StripDomainName();
      _domain = userInfo.UserName.ExtractDomainName();

      // When no domain can be taken from the name, DefaultDomain is used after trimming, and "."
      // for the local machine otherwise. For example, a name of bob with DefaultDomain " CORP "
      // gives CORP\bob, and with no default gives .\bob.
      if (string.IsNullOrWhiteSpace(_domain))
      {
        if (string.IsNullOrWhiteSpace(userInfo.DefaultDomain))
        {
          _domain = ".";
        }
        else
        {
          _domain = userInfo.DefaultDomain.Trim();       
        }   
      }

      _fullUserName = _domain + @"\" + userName;

      // Every name is accepted at this stage; the real check is the Windows logon in Authenticate.
      userInfo.IsValidUserName = true;

      _log.Debug("Domain name = {0}", _domain);
      _log.Debug("Full user-name = {0}", _fullUserName);
    }

    /// <summary>
    /// Attempt to authenticate a connecting client
    /// </summary>
    public override void Authenticate(IAuthenticationInfo authInfo)
    {

      _log.Debug("AWUAuthenticator.Authenticate: user={0}", _fullUserName);

      if (authInfo.AuthenticationMethod == AuthenticationMethod.Password)
      {
        bool recognizedUPN = false;

        if (_upn != null)
        {
          try
          {
            _identity = AWUImpersonationHelper.LogonUser(null, _upn, authInfo.Password);
            recognizedUPN = true;
          }
          catch (Exception ex)
          {
            _log.Debug("UPN login failed: {0}. trying standard login", ex.Message);
          }
        }

        if (!recognizedUPN)
        {
          // This logon has no catch, so an exception from it leaves Authenticate.
          _identity = AWUImpersonationHelper.LogonUser(_fullUserName, authInfo.Password);
        }

        // Select is deferred, so group names are translated again each time groupNames is
        // enumerated, both in the search below and in the log message.
        var groupNames = _identity.Groups.Select(GetLowerCaseGroupName);
        if (_groupConfig != null && _groupConfig.Groups.Count() > 0)
        {
          // Mappings are checked in list order, and only the first match supplies the login-as
          // user, home folder and extra groups.
          var configuredGroup = _groupConfig.Groups.Where(
                  configuredGroup => ContainsGroup(configuredGroup.ADGroup, groupNames)).FirstOrDefault();



          if (configuredGroup == null)
          {
            _log.Info("User {0} is not a member of any allowed AD groups.  This user is a member of {1}",
              _fullUserName, string.Join(",", groupNames));
            authInfo.IsValidUserName = authInfo.IsCorrectPassword = false;
            return;
          }
          else
          {
            _log.Debug("User {0} is a member of allowed AD group, {1}.", _fullUserName,
              configuredGroup.ADGroup);
          }

          // A null value here makes LogInAsUserName fall back to the base value.
          _logInAs = configuredGroup.LogInAsUser;

          if (!string.IsNullOrWhiteSpace(configuredGroup.HomeFolder))
          {
            authInfo.HomeDirectory = configuredGroup.HomeFolder;
          }

          if (configuredGroup.CFTPGroups != null && configuredGroup.CFTPGroups.Count() > 0)
          {
            foreach (var cftpGroup in configuredGroup.CFTPGroups)
            {
              authInfo.Groups.Add(cftpGroup);
            }
          }
        }

        // Correct password
        authInfo.IsValidUserName = true;
        authInfo.IsCorrectPassword = true;
      }
      else if (authInfo.AuthenticationMethod == AuthenticationMethod.PublicKey)
      {
        // The public-key path never sets _identity, so a later Impersonate call throws unless a
        // password logon also happened.
        VerifyPublicKey(authInfo);
        authInfo.IsValidKey = true;
      }
    }

    private bool ContainsGroup(string groupAttemptingToLogin, IEnumerable<string> groups)
    {
      var fullGroupName = groupAttemptingToLogin;
      if (!groupAttemptingToLogin.Contains("\\"))
      {
        // An unqualified configured name gets the session domain, minus ".local", as its prefix.
        // For example, domain corp.local and group Staff give corp\staff, which matches a member
        // group translated as CORP\Staff after lowercasing.
        fullGroupName = _domain.Replace(".local", "") + "\\" + fullGroupName;
      }
      fullGroupName = fullGroupName.ToLower();

      return groups.Any(
          g => 
          {
             var preppedAdGroup = g.ToLower().Replace(".local", ""); 
            
               // The configured name is also compared exactly as written, before any prefix or
               // lowercasing is applied.
               return groupAttemptingToLogin == preppedAdGroup || fullGroupName == preppedAdGroup;
          });
    }

    private string GetGroupName(IdentityReference idRef)
    {
      try
      {
        // Translation gives the DOMAIN\name form, and a SID that cannot be mapped falls back to
        // its string form.
        return idRef.Translate(typeof(NTAccount)).Value;
      }
      catch (IdentityNotMappedException ex)
      {
        _log.Debug("Could not get name of group, {0} ({1}).  Using SID instead.", idRef, ex.Message);
        return idRef.ToString();
      }
    }

    public override string LogInAsUserName => _logInAs ?? base.LogInAsUserName;

    public override IDisposable Impersonate()
    {
      if (_identity == null)
        throw new AuthenticationException("Authentication must include password authentication");

      // The impersonation is returned as an IDisposable for the caller to dispose.
      return new Security.ImpersonationContext(ImpersonationHelper.Impersonate(_identity));
    }

    /// <summary>
    /// Helper method to determine the Active Directory domain.
    /// </summary>
    private string DeriveDomain()
    {
      try
      {
        // Any failure to find the machine's domain gives ".", which stands for the local host.
        return System.DirectoryServices.ActiveDirectory.Domain.GetComputerDomain().Name;
      }
      catch
      {
        // No AD domain, fall back on local host
        return ".";
      }
    }

    /// <summary>
    /// A helper method to determine whether the specified role is valid
    /// </summary>
    private bool IsInVerifiedRole(string role)
    {
      foreach (string validName in Enum.GetNames(typeof(WindowsBuiltInRole)))
      {
        // A role matches either the raw WindowsBuiltInRole name or its pretty form.
        if (role == validName || role == PrettyName.GetPrettyName(validName))
          return true;
      }

      return false;
    }

    /// <summary>
    /// Converts from a configuration string to an authenticator configuration
    /// </summary>
    protected override AuthenticatorConfiguration NewConfigurationObject(string configuration)
    {
      var awsConfig = AWUAuthConfiguration.Deserialize(configuration);

      // Builds an editable view over one deserialized configuration, where each profile is keyed
      // by its ADGroup name. The cftpGroups property joins the groups with commas and splits them
      // back with trimming. Adding a profile appends a new mapping, and removing one deletes it
      // from Groups.
      return new AuthenticatorConfiguration(() => awsConfig.Serialize())
        .AddProperties<bool>(awsConfig, nameof(AWUAuthConfiguration.AutoCreateHomeOverrides))
        .DefineProfiles(() => awsConfig.Groups, (group) => group.ADGroup,
        (group) => new Dynamo()
          .AddProperties<string>(group, nameof(ADGroupMapping.ADGroup), nameof(ADGroupMapping.LogInAsUser),
            nameof(ADGroupMapping.HomeFolder))
          .AddProperty("cftpGroups", () => string.Join(",", group.CFTPGroups),
                (groups) => group.CFTPGroups = groups.Split(',').Select(g => g.Trim()).ToArray())
        , adGroup => 
        {
          var newAdGroup = new ADGroupMapping { ADGroup = adGroup};
          awsConfig.Groups.Add(newAdGroup);
          return newAdGroup;
        }, group => { awsConfig.Groups.Remove(group); return true; });
    }

    private string GetLowerCaseGroupName(IdentityReference idRef)
    {
      return GetGroupName(idRef).ToLower();
    }

  }
}
