using System;
using System.Collections.Generic;
using System.Linq;
using EnterpriseDT.Util;

namespace EnterpriseDT.Net.FtpServer.Core
{
    /// <summary>
    /// MonitorSpec specifies a particular measurement that can be monitored.
    /// </summary>
    [Serializable]
    public class MonitorSpec
    {
        /// <summary>
        /// All is the full list of MonitorSpecs.
        /// </summary>
        static private MonitorSpec[] all;

        /// <summary>
        /// Defaults is the list of MonitorSpecs that will normally be monitored.
        /// </summary>
        static private MonitorSpec[] defaults;

        /// <summary>
        /// The protocol that this spec is being measured against. If the action does
        /// not use the Protocol, then Any can be specified.
        /// </summary>
        MonitorProtocol protocol;

        /// <summary>
        /// The counter that tells what specific item is being measured.
        /// </summary>
        MonitorCounter counter;

        /// <summary>
        /// The unit of the measurement.
        /// </summary>
        MonitorUnit unit;

        /// <summary>
        /// An overriding ToString() function to produce a friendlier string.
        /// </summary>
        [NonSerialized]
        ToStringDelegate toString;

        /// <summary>
        /// Builds one spec for every counter and protocol pair, skipping the COUNT sentinels. Only
        /// the byte counters get a Bytes unit. Parse searches only this list.
        /// </summary>
        static MonitorSpec()
        {
            List<MonitorSpec> list = new List<MonitorSpec>();

            foreach (MonitorCounter counter in Enum.GetValues(typeof(MonitorCounter)))
            {
                if (counter == MonitorCounter.COUNT)
                    continue;

                foreach (MonitorProtocol protocol in Enum.GetValues(typeof(MonitorProtocol)))
                {
                    if (protocol == MonitorProtocol.COUNT)
                        continue;

                    MonitorSpec t = new MonitorSpec(protocol, counter);
                    list.Add(t);

                    if (counter == MonitorCounter.BytesDownloaded || counter == MonitorCounter.BytesUploaded)
                        t.Unit = MonitorUnit.Bytes;
                }
            }

            all = list.ToArray();
            // The defaults are separate instances, not entries from All, but Equals ignores Unit
            // so they still compare equal.
            defaults = new MonitorSpec[] { new MonitorSpec(MonitorProtocol.Any, MonitorCounter.Logins),
                new MonitorSpec(MonitorProtocol.Any, MonitorCounter.FilesDownloaded),
                new MonitorSpec(MonitorProtocol.Any, MonitorCounter.FilesUploaded) };
        }

        /// <summary>
        /// Creates a new MonitorSpec with the given parameters.
        /// </summary>
        public MonitorSpec(MonitorProtocol protocol, MonitorCounter counter, MonitorUnit unit)
        {
            this.protocol = protocol;
            this.counter = counter;
            this.Unit = unit;
        }

        /// <summary>
        /// Same as MonitorSpec(MonitorProtocol protocol, MonitorCounter counter, MonitorUnit unit) except
        /// with a unit of MonitorUnit.None.
        /// </summary>
        public MonitorSpec(MonitorProtocol protocol, MonitorCounter counter) : this(protocol, counter, MonitorUnit.None)
        {
        }

        /// <summary>
        /// The protocol that this spec is being measured against. If the action does not use the 
        /// Protocol, then MonitorProtocol.Any can be specified.
        /// </summary>
        public MonitorProtocol Protocol
        {
            get { return this.protocol; }
            set { this.protocol = value; }
        }

        /// <summary>
        /// The counter that tells what specific item is being measured.
        /// </summary>
        public MonitorCounter Counter
        {
            get { return this.counter; }
            set { this.counter = value; }
        }

        /// <summary>
        /// The unit of the measurement.
        /// </summary>
        public MonitorUnit Unit
        {
            get { return this.unit; }
            set { this.unit = value; }
        }

        /// <summary>
        /// Returns the string <code>Counter.ToString() + "/" + Protocol.ToString()</code>.
        /// This string can be passed on to the Parse function to recreate the MonitorSpec.
        /// </summary>
        public string Code
        {
            get
            {
                return this.counter.ToString() + "/" + this.protocol.ToString();
            }
        }

        /// <summary>
        /// Parses a string into the corresponding MonitorSpec.
        /// </summary>
        static public MonitorSpec Parse(string s)
        {
            foreach (MonitorSpec t in All)
            {
                // Accepts either Code ("Counter/Protocol") or ToString, whose default order is
                // Protocol/Counter. If a ToStringDelegate is set, its text is matched instead. The
                // result is the shared instance from All, so changes to it affect every later
                // caller.
                if (t.Code == s || t.ToString() == s)
                    return t;
            }

            throw new FormatException("Invalid MonitorSpec " + s);
        }

        static public MonitorSpec[] All
        {
            get { return all; }
        }

        /// <summary>
        /// Defaults is the list of MonitorSpecs that will normally be monitored.
        /// </summary>
        static public MonitorSpec[] Defaults
        {
            get { return defaults; }
        }

        /// <summary>
        /// Compares this to another object.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is MonitorSpec))
                return false;

            MonitorSpec x = (MonitorSpec)obj;
            // Unit and the ToString delegate are ignored, so specs differing only in unit are
            // equal.
            return x.Protocol == this.Protocol && x.Counter == this.Counter;
        }

        public override int GetHashCode()
        {
            // Combines the two enum values. It stays consistent with Equals because both use only
            // protocol and counter.
            return (int)this.protocol * 9 + (int)this.counter;
        }

        /// <summary>
        /// Allows objects to supply a specific description for each MonitorSpec. Useful when
        /// a MonitorSpec is being used in combination with other attributes.
        /// </summary>
        public ToStringDelegate ToStringDelegate
        {
            get { return toString; }
            set { toString = value; }
        }

        /// <summary>
        /// Gives a description of this spec.
        /// </summary>
        public override string ToString()
        {
            // The delegate is not serialized, so a deserialized spec falls back to the default
            // format.
            if (toString != null)
                return toString(this);
            else
                return this.protocol.ToString() + "/" + this.counter.ToString();
        }

        public string ToString(bool includeProtocol)
        {
            // Without the protocol, returns only the counter's display name. Unknown protocols
            // give an empty prefix, " - Counter".
            if (!includeProtocol)
                return PrettyName.GetPrettyName(this.counter.ToString());

            string protocol = "";
            switch (this.protocol)
            {
                case MonitorProtocol.Any:
                    protocol = "All";
                    break;
                case MonitorProtocol.FTP:
                    protocol = "FTP/FTPS";
                    break;
                case MonitorProtocol.FTPSImplicit:
                    protocol = "FTPS Implicit";
                    break;
                case MonitorProtocol.HTTP:
                    protocol = "HTTP";
                    break;
                case MonitorProtocol.SSH:
                    protocol = "SFTP/SCP/SSH";
                    break;
                default:
                    break;
            }

            return protocol + " - " + this.counter.ToString();
        }
    }
}
