/*
 * Provides an in-memory SAML cache that keeps each value with an absolute deadline, a sliding
 * window and a last-access time. Entries are never removed in the background; expiry is checked
 * only when an item is read through the indexer or Get, and an expired item is removed at that
 * moment. A successful read refreshes the last-access time, which extends a sliding expiry.
 */
using System;
using System.Collections.Generic;
using dk.nita.saml20;
using dk.nita.saml20.Schema.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Extensions.Saml {
    public class Cache : SamlCache {
        static Logger log = Logger.GetLogger("Cache");

        class CachedObject {
            public object Value { get; set; }
            public DateTime AbsoluteExpiration { get; set; }
            public TimeSpan SlidingExpiration { get; set; }
            public DateTime LastAccessed { get; set; }
        }

        public Cache() {
            store = new Dictionary<string, CachedObject>();
        }

        Dictionary<string, CachedObject> store;

        /// <summary>
        /// Replaces any existing entry under the same key and resets its last-access time to now.
        /// The third argument is not stored. Expiry times are compared with DateTime.UtcNow, so
        /// absoluteExpiration should be given in UTC.
        /// </summary>
        public override void Insert(string key, object value, object dummy, DateTime absoluteExpiration, TimeSpan slidingExpiration) {
            store[key] = new CachedObject() {
                Value = value,
                AbsoluteExpiration = absoluteExpiration,
                SlidingExpiration = slidingExpiration,
                LastAccessed = DateTime.UtcNow
            };
        }

        public override object this[string name] {
            get {
                CachedObject value = null;

                if (!store.TryGetValue(name, out value)) {
                    return null;
                }

                // The absolute deadline is checked first, so an item past it is dropped even if it
                // was read recently; the base class's NoAbsoluteExpiration sentinel turns this
                // check off.
                if (value.AbsoluteExpiration != NoAbsoluteExpiration && DateTime.UtcNow > value.AbsoluteExpiration) {
                    log.Debug("Cache item {0} expired at {1} (absolute)", name, value.AbsoluteExpiration);
                    Remove(name);
                    return null;
                }

                // Sliding example: a 20-minute window with a last access at 10:00 gives a deadline
                // of 10:20. A read at 10:15 passes and moves the deadline to 10:35. A read at
                // 10:40 then removes the item and returns null.
                if (value.SlidingExpiration != NoSlidingExpiration && DateTime.UtcNow > (value.LastAccessed + value.SlidingExpiration)) {
                    log.Debug("Cache item {0} expired at {1} (sliding)", name, value.LastAccessed + value.SlidingExpiration);
                    Remove(name);
                    return null;
                }

                value.LastAccessed = DateTime.UtcNow;

                return value.Value;
            }
        }

        public override void Remove(string name) {
            store.Remove(name);
        }

        /// <summary>
        /// Delegates to the indexer, so the same expiry checks and last-access refresh apply.
        /// </summary>
        public override object Get(string name) {
            return this[name];
        }
    }
}
