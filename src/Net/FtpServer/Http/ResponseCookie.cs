using System;
using System.Text;
using System.Web;

namespace EnterpriseDT.Net.FtpServer.Http
{
    /// <summary>
    /// Represents an HTTP cookie returned from the server.
    /// </summary>
    public class ResponseCookie : RequestCookie
    {
        /// <summary>
        /// Kept in step with expires_ by the constructor and the Expires setter: true exactly when
        /// expires_ is not DateTime.MinValue.
        /// </summary>
        bool  haveExpires = false;
        DateTime  expires_;
        string path_ = "/";
        readonly string domain;
        bool httpOnly;
        bool secureFlag;
        SameSiteType? sameSite;

        /// <summary>
        /// Create a new cookie.
        /// </summary>
        /// <param name="name">The name of the cookie</param>
        /// <param name="value">The value of the cookie</param>
        /// <param name="expires">Timstamp when cookie expires, or DateTime.MinValue if no expire date specified.</param>
        /// <param name="isHttpOnly">True if the cookie is http only.</param>
        /// <param name="secureFlag">True if the cookie has the secure flag set</param>
        /// <param name="sameSite">The same site attribute, or null if not specified</param>
        public ResponseCookie(string name, string value, DateTime expires, bool isHttpOnly, bool secureFlag, SameSiteType? sameSite = null) : base(name, value)
        {
            // DateTime.MinValue means no expiry. No max-age is then written, so the browser keeps
            // the cookie only for the session.
            if (expires != DateTime.MinValue)
            {
                expires_ = expires;
                haveExpires = true;
            }
            httpOnly = isHttpOnly;
            this.secureFlag = secureFlag;
            this.sameSite = sameSite;
        }

        ///<inheritdoc/>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Name and value are URL-encoded so that a ';' or '=' inside them cannot break the
            // attribute list.
            sb.AppendFormat("{0}={1}; ", HttpUtility.UrlEncode(Name), HttpUtility.UrlEncode(Value));
            if ( haveExpires )
            {
                // The expiry is sent as max-age in whole seconds from now, truncated. For example,
                // an expiry 90.7 s ahead gives "max-age=90;". A past expiry gives 0, which tells
                // the client to drop the cookie.
                double maxage_ = (expires_ - DateTime.Now).TotalSeconds;
                if(maxage_ > 0)
                {
                    sb.AppendFormat("max-age={0};",(int)maxage_);
                }
                else
                {
                    sb.AppendFormat("max-age={0};", 0);
                }
            }
            if ( !String.IsNullOrEmpty(path_) )
                sb.AppendFormat("path={0}; ", path_);
            if ( !String.IsNullOrEmpty( domain ) )
                sb.AppendFormat("domain={0}; ", domain);
            if ( httpOnly )
                    sb.Append("httpOnly; ");
            if ( secureFlag )
                    sb.Append("secure; ");
            if ( this.sameSite.HasValue )
                sb.AppendFormat("SameSite={0}; ", this.sameSite);
            return sb.ToString();
        }

        /// <summary>
        /// Timestamp when cookie expires, or DateTime.MinValue if no expire date specified.
        /// </summary>
        public DateTime Expires
        {
            get { return expires_; }
            set { expires_ = value; haveExpires = value != DateTime.MinValue; }
        }

        /// <summary>
        /// Path of the cookie (defaults to "/").
        /// </summary>
        public string Path
        {
            get { return path_; }
            // Null or empty resets the path to "/", so a path attribute is always written.
            set { if (!String.IsNullOrEmpty(value)) path_ = value; else path_ = "/"; }
        }

    }
}
