using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using EnterpriseDT.Util;

namespace EnterpriseDT.Net.FtpServer.Core
{
    /// <summary>
    /// Provides collected data for the monitoring of all MonitorSpecs since the collection
    /// of data began. The data is formatted as a two-dimensional array of integers, where
    /// values are: TimeOffset (TimeReference plus TimeOffset = the time the value was captured),
    /// and Value (the value captured for that MonitorSpec).
    /// </summary>
    [Serializable]
    public class MonitorData : ISerializable
    {
        /// <summary>
        /// All combinations of SiteID and MonitorSpec. Each entry in Specs corresponds to a
        /// column in Values.
        /// </summary>
        private List<SiteMonitorSpec> specs;

        /// <summary>
        /// A zero time to which the TimeOffsets are relative. This allows us to reduce the payload
        /// of the DateTime to a simple integer (where int.MaxValue gives plenty of scope)
        /// </summary>
        private DateTime timeReference;

        /// <summary>
        /// All the data captured.
        /// </summary>
        private Dictionary<int, List<int>> values;

        /// <summary>
        /// Constructs a new MonitorData for the given time reference.
        /// </summary>
        public MonitorData(DateTime timeReference)
        {
            this.specs = new List<SiteMonitorSpec>();
            this.values = new Dictionary<int, List<int>>();
            this.timeReference = timeReference;
        }

        /// <summary>
        /// Columns built this way have an empty site ID.
        /// </summary>
        public MonitorData(DateTime timeReference, List<MonitorSpec> specs)
        {
            this.specs = new List<SiteMonitorSpec>();
            this.values = new Dictionary<int, List<int>>();
            this.timeReference = timeReference;

            foreach (MonitorSpec spec in specs)
                this.specs.Add(new SiteMonitorSpec(Guid.Empty, spec));
        }

        /// <summary>
        /// Adds row by row into offsets already present. Each incoming row needs at least
        /// Specs.Count entries, or indexing throws. Offsets that are new are copied.
        /// </summary>
        public void AddData(Dictionary<int, List<int>> values)
        {
            foreach (int offset in values.Keys)
            {
                if (!this.values.ContainsKey(offset))
                    this.values[offset] = new List<int>(values[offset]);
                else
                {
                    for (int i = 0; i < specs.Count; i++)
                        this.values[offset][i] += values[offset][i];
                }
            }
        }

        /// <summary>
        /// Appends columns. Each offset's row must receive exactly one value per new spec, or later
        /// column indexes drift.
        /// </summary>
        public void AppendData(List<SiteMonitorSpec> specs, Dictionary<int, List<int>> values)
        {
            this.specs.AddRange(specs);
            foreach (int offset in values.Keys)
            {
                if (!this.values.ContainsKey(offset))
                    this.values[offset] = new List<int>();

                this.values[offset].AddRange(values[offset]);
            }
        }

        /// <summary>
        /// Same column-append rule as above. An offset missing from one call leaves that row
        /// shorter than the others.
        /// </summary>
        public void AddData(Guid siteID, MonitorSpec[] specs, Dictionary<int, int[]> values)
        {
            foreach (MonitorSpec spec in specs)
                this.specs.Add(new SiteMonitorSpec(siteID, spec));

            foreach (int offset in values.Keys)
            {
                if (!this.values.ContainsKey(offset))
                    this.values[offset] = new List<int>();

                this.values[offset].AddRange(values[offset]);
            }
        }

        /// <summary>
        /// Gets the reference to the "zero" time, relative to which the Time Offset of each
        /// item is ticked. The Time Offset is the number of milliseconds relative to the
        /// TimeReference.
        /// </summary>
        public DateTime TimeReference
        {
            get { return this.timeReference; }
        }

        public List<SiteMonitorSpec> Specs
        {
            get { return this.specs; }
        }

        public Dictionary<int, List<int>> AllValues
        {
            get { return this.values; }
        }

        /// <summary>
        /// Gets the values of a given MonitorSpec as a Dictionary. The Keys of the Dictionary 
        /// will be DateTimes representing the absolute times at which each of the values were recorded.
        /// The Values of the Dictionary will be integers.
        /// </summary>
        public Dictionary<DateTime, int> GetSpecValues(SiteMonitorSpec spec)
        {
            int column = -1;
            for (int i = 0; i < this.specs.Count; i++)
            {
                if (spec.Equals(specs[i]))
                {
                    column = i;
                    break;
                }
            }

            if (column < 0)
                throw new ArgumentException("Unknown MonitorSpec " + spec.Spec.Code);

            Dictionary<DateTime, int> result = new Dictionary<DateTime, int>();
            foreach (int offset in this.values.Keys)
            {
                // An offset is milliseconds from TimeReference. For example, offset 1500 means
                // TimeReference plus 1.5 seconds.
                result[this.timeReference.AddMilliseconds(offset)] = this.values[offset][column];
            }

            return result;
        }

        /// <summary>
        /// Loads the data from a serialization format. This is not intended to be called from 
        /// client code.
        /// </summary>
        public MonitorData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            this.specs = new List<SiteMonitorSpec>();
            this.values = new Dictionary<int, List<int>>();

            // The constructor assignments above are replaced here.
            this.specs = new List<SiteMonitorSpec>((SiteMonitorSpec[])info.GetValue("Columns", typeof(SiteMonitorSpec[])));

            DateTime tr = new DateTime((long)info.GetValue("TimeReference", typeof(long)));
            // Stored as UTC ticks and restored as local time.
            this.timeReference = tr.ToLocalTime();

            string timeOffsets = info.GetString("TimeOffsets");
            List<int> timeoffsetVector = new List<int>();
            this.values = new Dictionary<int, List<int>>();
            if (timeOffsets.Length > 0)
            {
                foreach (string timeoffset in timeOffsets.Split(','))
                {
                    int offset = int.Parse(timeoffset);
                    timeoffsetVector.Add(offset);
                    this.values[offset] = new List<int>();
                }
            }

            for (int column = 0; column < specs.Count; column++)
            {
                int columnIndex = 0;
                string compressedColumn = info.GetString("Column" + column.ToString());
                if (compressedColumn.Length > 0)
                {
                    foreach (string data in compressedColumn.Split(','))
                    {
                        // Column values are written in the same key order as TimeOffsets, so the
                        // Nth value belongs to the Nth offset.
                        int timeOffset = timeoffsetVector[columnIndex++];
                        this.values[timeOffset].Add(int.Parse(data));
                    }
                }
            }
        }

        /// <summary>
        /// Writes the data to a given serialization context. This is not intended to be called
        /// from client code.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("Columns", this.specs.ToArray());
            // Converted to UTC so a reader in another time zone can restore the same instant.
            info.AddValue("TimeReference", this.timeReference.ToUniversalTime().Ticks);

            bool first = true;
            StringBuilder timeoffsets = new StringBuilder();
            // Dictionary order must stay the same between the two passes here so that each column
            // lines up with TimeOffsets.
            foreach (int offset in this.values.Keys)
            {
                if (!first)
                    timeoffsets.Append(",");
                first = false;
                timeoffsets.Append(offset);
            }

            info.AddValue("TimeOffsets", timeoffsets.ToString());

            for (int column = 0; column < this.specs.Count; column++)
            {
                first = true;
                StringBuilder compressedColumn = new StringBuilder();
                foreach (int offset in this.values.Keys)
                {
                    if (!first)
                        compressedColumn.Append(",");
                    first = false;
                    // Every row must have a value for every column, or this throws.
                    compressedColumn.Append(this.values[offset][column].ToString());
                }

                info.AddValue("Column" + column.ToString(), compressedColumn.ToString());
            }
        }
    }
}
