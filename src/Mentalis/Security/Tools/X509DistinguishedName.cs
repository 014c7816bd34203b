/*
 * Parses and holds the parts of a distinguished name string such as "CN=host, O=Org". The parsing
 * constructor splits the string on unescaped commas or semicolons, then splits each part at '='
 * and stores the value under its key. Parts with an unknown key are dropped, and parts without '='
 * are logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Mentalis.Security.Tools
{
	public class X509DistinguishedName
	{
		private string mCommonName;
		private string mOrganization;
		private string mOrganizationalUnit;
		private string mStreet;
		private string mLocality;
		private String mState;
		private String mCountry;
		private String mEmail;
		
		private EnterpriseDT.Util.Debug.Logger log;
		
		public X509DistinguishedName()
		{
			log = EnterpriseDT.Util.Debug.Logger.GetLogger("X509DistinguishedName");
		}
		
		public X509DistinguishedName(string nameString)
		{
			log = EnterpriseDT.Util.Debug.Logger.GetLogger("X509DistinguishedName");
			foreach (string s in tokenizeConforming(nameString, ",;", '\\'))
			{
				string[] dnComponent = s.Split('=');
				if (dnComponent.Length < 2)
				{
					log.Warn("Ignoring non-conforming DN component: {0}", null, s);
					continue;
				}
				
				string key = dnComponent[0].Trim();
				// Only the key is trimmed, so "CN= a" stores " a". Text after a second '=' is
				// dropped, so "CN=a=b" stores "a".
				string value = dnComponent[1];
				// A value of two double quotes stands for an empty string.
				if (value == "\"\"") value = "";
				
				// A key seen twice keeps its last value.
				switch(key)
				{
					case "CN"		: mCommonName		= value; break;
					case "O"		: mOrganization		= value; break;
					case "OU"		: mOrganizationalUnit = value; break;
					case "STREET"	: mStreet			= value; break;
					case "L"		: mLocality			= value; break;
					case "S"		: mState			= value; break;
					case "C"		: mCountry			= value; break;
					case "E"		: mEmail			= value; break;
				}
			}
		}
		
		/// <summary>
		/// Reads the string one character at a time. An escape makes the next character literal, so
		/// "\," keeps a comma without splitting. An unescaped delimiter ends the token, and empty
		/// tokens are never added, so "a,,b" gives two tokens. A trailing lone escape is dropped.
		/// </summary>
		private String[] tokenizeConforming(String s, String delimiter, Char escape)
		{
			List<String> toks = new List<String>();

			bool escaping = false;
			StringBuilder curToken = new StringBuilder();

			foreach (Char c in s)
			{
				if (c == escape)
				{
					if (escaping)
					{
						curToken.Append(escape);
						escaping = false;
					}
					else
						escaping = true;
				}
				else if (escaping)
				{
					curToken.Append(c);
					escaping = false;
				}
				else if (!escaping && delimiter.Contains(c.ToString()))
				{
					if (curToken.Length > 0)
					{
						toks.Add(curToken.ToString());
						curToken = new StringBuilder();
					}
				}
				else
				{
					curToken.Append(c);
					escaping = false;
				}
			}

			if (curToken.Length >0)
				toks.Add(curToken.ToString());

			return (String[])toks.ToArray();
		}
		
		
		
		public string CommonName
		{
			get{return mCommonName;}
			set{mCommonName = value;}
		}
	
		public string Organization
		{
			get{	return mOrganization;	}
			set{	mOrganization = value;	}
		}
	
		public string OrganizationalUnit
		{
			get{	return mOrganizationalUnit;	}
			set{	mOrganizationalUnit = value;	}
		}
	
		public string Street
		{
			get{	return mStreet;	}
			set{	mStreet = value;	}
		}

		public string Locality
		{
			get{	return mLocality;	}
			set{	mLocality = value;	}
		}
	
		public String State
		{
			get{	return mState;	}
			set{	mState = value;}
		}
	
		public String Country
		{
			get{	return mCountry;	}
			set{	mCountry = value;	}
		}
	
		public String Email
		{
			get{	return mEmail;		}
			set{	mEmail = value;		}
		}
	}
}
