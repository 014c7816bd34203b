using System;

using EnterpriseDT.Util.Json;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.CompleteBox.Shares;

namespace EnterpriseDT.Net.FtpServer.Extensions.Share
{
    /// <summary>
    /// A wrapper class to query and persist share information as a JsonObject context
    /// </summary>
    public class ItemWrapper
    {
        Logger log = Logger.GetLogger("ShareInfo");

        JsonObject obj;
        Shares shares;

        /// <summary>
        /// The share file path
        /// </summary>
        public string FilePath
        {
            get
            {
                return (string)obj["filePath"];
            }
            set
            {
                obj["filePath"] = value;
            }
        }

        /// <summary>
        /// The share virtual path
        /// </summary>
        public string SharePath
        {
            get
            {
                return (string)obj["sharePath"];
            }
            set
            {
                obj["sharePath"] = value;
            }
        }

        /// <summary>
        /// The share ID
        /// </summary>
        public int ShareID
        {
            get
            {
                if (!int.TryParse((string)obj["id"], out int id))
                {
                    log.Error("Corrupt share-index - ID must be an integer: {0}", null, FilePath);
                    throw new ShareApiException(104, "Error while reading share-index");
                }

                return id;
            }
            set
            {
                obj["id"] = value.ToString();
            }
        }

        /// <summary>
        /// The expected size
        /// </summary>
        public long ExpectedFileSize
        {
            get
            {
                if (!obj.ContainsKey("expectedFileSize"))
                {
                    return -1;
                }

                return (long)obj["expectedFileSize"];
            }
            set
            {
                obj["expectedFileSize"] = value;
            }
        }

        /// <summary>
        /// The expiry date
        /// </summary>
        public DateTime ExpiryDateUTC
        {
            get
            {
                return GetDateField("expiryDateUTC");
            }
            set
            {
                SetDateField("expiryDateUTC", value);
            }
        }

        /// <summary>
        /// Indicates whther or not share is expired
        /// </summary>
        public bool IsExpired
        {
            get
            {
                return ExpiryDateUTC < DateTime.UtcNow;
            }
        }


        /// <summary>
        /// The modification timestamp
        /// </summary>
        public DateTime ModifiedDateUTC
        {
            get
            {
                return GetDateField("modifiedDateUTC");
            }
            set
            {
                SetDateField("modifiedDateUTC", value);
            }
        }

        /// <summary>
        /// The file creation timestamp
        /// </summary>
        public DateTime CreatedDateUTC
        {
            get
            {
                return GetDateField("createdDateUTC");
            }
            set
            {
                SetDateField("createdDateUTC", value);
            }
        }

        internal Shares Shares
        {
            get
            {
                if (shares == null)
                {
                    if (!obj.ContainsKey("shares")) obj["shares"] = new JsonObject();
                    shares = new Shares((JsonObject)obj["shares"]);
                }

                return shares;
            }
        }
        
        /// <summary>
        /// The context this instance wraps
        /// </summary>
        public JsonObject JsonObject
        {
            get
            {
                return obj;
            }
        }

        private DateTime GetDateField(string fieldName)
        {
            string date = (string)obj[fieldName];
            try
            {
                return DateTime.Parse(date);
            }
            catch (Exception)
            {
                log.Error("Corrupt share-index - Could not parse " + fieldName + ": " + date);
                throw new ShareApiException(104, "Error while reading share-index");
            }
        }

        /// <summary>
        /// Sets a DateTime valued field
        /// </summary>
        /// <param name="fieldName">The name of the field to set</param>
        /// <param name="date">The date</param>
        public void SetDateField(string fieldName, DateTime date)
        {
            obj[fieldName] = date.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="jsonObject">The Json context</param>
        public ItemWrapper(
          JsonObject jsonObject)
        {
            this.obj = jsonObject;
        }
    }
}
