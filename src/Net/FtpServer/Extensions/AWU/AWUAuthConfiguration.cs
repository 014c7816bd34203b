using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace EnterpriseDT.Net.FtpServer.Extensions.AWU
{
    /// <summary>
    /// Serializable AWUAuthenticator configuration settings
    /// </summary>
    [XmlRoot(ElementName = "Configuration")]
    public class AWUAuthConfiguration
  {
    List<ADGroupMapping> _groups;
    bool _autoCreateHomeDir;

    /// <summary>
    /// Constructor
    /// </summary>
    public AWUAuthConfiguration()
    {
      _groups = new List<ADGroupMapping>();
      // Defaults to true, but a deserialized configuration uses whatever value the XML holds.
      _autoCreateHomeDir = true;
      Groups = new List<ADGroupMapping>();
    }

    /// <summary>
    /// Gets or sets list of AD groups
    /// </summary>
    public List<ADGroupMapping> Groups
    {
      get { return _groups; }
      set { _groups = value; }
    }

    /// <summary>
    /// Gets or sets whether for this authenticator setting, whether to ignore a user's default auto create home setting
    /// </summary>
    public bool AutoCreateHomeOverrides
    {
      get { return _autoCreateHomeDir; }
      set { _autoCreateHomeDir = value; }
    }

    /// <summary>
    /// Serializes a sinlge authenticator configuration
    /// </summary>
    public string Serialize()
    {
      using (StringWriter writer = new StringWriter())
      {
        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
        // The empty prefix stops the serializer from writing the xsi and xsd namespace
        // declarations.
        ns.Add("", "");

        XmlSerializer serializer = new XmlSerializer(typeof(AWUAuthConfiguration));
        serializer.Serialize(writer, this, ns);

        return writer.ToString();
      }
    }

    /// <summary>
    /// Deserializes an xml string to an object
    /// </summary>
    public static AWUAuthConfiguration Deserialize(string configStr)
    {
      if (!string.IsNullOrWhiteSpace(configStr))
      {
        try
        {
          XmlSerializer xmlSer = new XmlSerializer(typeof(AWUAuthConfiguration));
          return (AWUAuthConfiguration)xmlSer.Deserialize(new StringReader(configStr));
        }
        catch (Exception)
        {
          AWUAuthConfiguration config = new AWUAuthConfiguration();
          foreach (var mapping in configStr.Split(';'))
          {
            if (mapping.Trim().Length > 0)
            {
              string adGroupName;
              string logInAsUser = null;
              if (mapping.Contains("="))
              {
                int idx = mapping.IndexOf('=');
                adGroupName = mapping.Substring(0, idx).Trim();
                // Both the group name and the login user are trimmed, and
                // "=" with nothing after it gives null.
                logInAsUser = mapping.Substring(idx + 1).Trim();
                if (logInAsUser.Length == 0)
                  logInAsUser = null;
              }
              else
              {
                // A mapping with no "=" is trimmed, so surrounding spaces are removed from the group
                // name.
                adGroupName = mapping.Trim();
              }

              config.Groups.Add(new ADGroupMapping
              {
                ADGroup = adGroupName,
                LogInAsUser = logInAsUser
              });
            }
          }
          return config;
        }
      }
      else
        return new AWUAuthConfiguration();
    }
  }

  /// <summary>
  /// Object containing a configuration for mapping AD groups to the server
  /// </summary>
  public class ADGroupMapping
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public ADGroupMapping()
    {
      // Starts as an empty array so joining and counting work without a null check.
      CFTPGroups = new string[] {};
    }

    /// <summary>
    /// Gets or sets AD Group name
    /// </summary>
    public string ADGroup { get; set; }

    /// <summary>
    /// Gets or sets the CFTP groups for this AD Group
    /// </summary>
    public string[] CFTPGroups { get; set; }

    /// <summary>
    /// Gets or sets the user logged in as
    /// </summary>
    public string LogInAsUser { get; set; }

    /// <summary>
    /// Gets or sets the home folder to use for login
    /// </summary>
    public string HomeFolder { get; set; }

    /// <summary>
    /// Gets AD/Windows Security Group names should not be ...
    /// </summary>
    public static string ValidateADGroup(string s)
    {
      if (string.IsNullOrWhiteSpace(s))
      {
        return "No AD/Windows group name is given";
      }

      if (s.Contains("\\"))
      {
        // Only the text before the first backslash is checked as the domain.
        var domain = s.Substring(0, s.IndexOf("\\"));
        string invalidDomain = "Domain names may not ";
        if (new string[] { "/", ":", "*", "?", "\"", "<", ">", "!" }.Where(r => domain.Contains(r)).Count() > 0)
        {
          return invalidDomain + "contain the following characters:  / : * ? \" < > !";
        }

        if (domain.Length > 15)
        {
          return invalidDomain + "contain more than 63 characters";
        }

        // FirstOrDefault returns '\0' when every character is a digit, and also when the domain is
        // empty, so an empty domain gets the same message.
        if (domain.ToCharArray().Where(c => char.IsDigit(c) == false).FirstOrDefault() == 0)
        {
          return invalidDomain + "consist of only digits";
        }

        s = s.Substring(s.IndexOf("\\") + 1);
      }

      string invalidGroup = "AD/Windows group names may not ";
      if (s.StartsWith(" ") || s.EndsWith(" "))
      {
        return invalidGroup + "begin or end with spaces";
      }

      if (new string[] { "#", ",", "+", "\"", "\\", "<", ">", ";" }.Where(r => s.Contains(r)).Count() > 0)
      {
        return invalidGroup + "contain the following characters:  # , + \" \\ < > ;";
      }

      if (s.Length > 63)
      {
        return invalidGroup + "contain more than 63 characters";
      }

      // The same '\0' test means an empty name after the backslash is reported as consisting of
      // only periods.
      if (s.ToCharArray().Where(c => c != '.').FirstOrDefault() == 0)
      {
        return invalidGroup + "consist of only periods";
      }

      if (s.ToCharArray().Where(c => char.IsDigit(c) == false).FirstOrDefault() == 0)
      {
        return invalidGroup + "consist of only digits";
      }

      return null;
    }
  }
}
