/*
 * Holds the settings for an S3 file-system adapter: service endpoint or region, access keys,
 * bucket, directory and a timestamp flag. TryParse and Parse build an instance from a JSON string
 * with a lower-camel-case naming strategy, and ToString writes an instance back out with the same
 * strategy. Parse relies on TryParse and turns its false result into a ConfigException.
 */
using System;
using EnterpriseDT.Util.Json;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer.Config;


namespace EnterpriseDT.Net.FtpServer.Extensions.S3 {
    public class S3Config {
        static Logger log = Logger.GetLogger("S3Config");

        /// <summary>
        /// Initialised to true, so a newly constructed instance counts as AWS until the flag is set
        /// otherwise.
        /// </summary>
        private bool isAWS = true;
        public bool IsAWS {
            get { return isAWS; }
            set { isAWS = value; }
        }

        private string serviceURL;
        public string ServiceURL {
            get { return serviceURL; }
            set { serviceURL = value; }
        }

        private string regionName;
        public string RegionName {
            get { return regionName; }
            set { regionName = value; }
        }

        private string accessKeyID;
        public string AccessKeyID {
            get { return accessKeyID; }
            set { accessKeyID = value; }
        }

        private string secretAccessKey;
        public string SecretAccessKey {
            get { return secretAccessKey; }
            set { secretAccessKey = value; }
        }

        private string bucket;
        public string Bucket {
            get { return bucket; }
            set { bucket = value; }
        }

        private string directory;
        public string Directory {
            get { return directory; }
            set { directory = value; }
        }

        private bool accurateTimestamps;
        public bool AccurateTimestamps {
            get { return accurateTimestamps; }
            set { accurateTimestamps = value; }
        }

        /// <summary>
        /// Any exception from deserialization, malformed JSON included, is caught and logged; the
        /// out value is then null and the result false, so callers must check the return before
        /// using s3Config.
        /// </summary>
        public static bool TryParse(string config, out S3Config s3Config) {
            try {
                s3Config = JsonSerializer.DeserializeObject<S3Config>(config, new PocoJsonSerializerStrategy() { LowerCamelCase = true });
                return true;
            } catch (Exception e) {
                s3Config = null;
                log.Error(e);
                return false;
            }
        }

        /// <summary>
        /// The exception thrown here carries only a fixed message; the underlying cause has already
        /// been logged by TryParse.
        /// </summary>
        public static S3Config Parse(string config) {
            S3Config s3Config;

            if (TryParse(config, out s3Config))
                return s3Config;

            throw new ConfigException("Invalid S3 file-system adapter configuration");
        }

        /// <summary>
        /// Uses the same lower-camel-case strategy as TryParse, so property names in the output
        /// follow the convention TryParse reads.
        /// </summary>
        public override string ToString() {
            return JsonSerializer.SerializeObject(this, new PocoJsonSerializerStrategy() { LowerCamelCase = true });
        }
    }
}
