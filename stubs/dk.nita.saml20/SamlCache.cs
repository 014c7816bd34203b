// Stand-in for dk.nita.saml20.SamlCache (OIOSAML.NET SAML 2.0 library, ported without System.Web;
// not available as a package). The abstract cache the library keeps its request state in; the
// server's own cache (Extensions/Saml/Cache.cs) derives from it.

using System;

namespace dk.nita.saml20
{
	/// <summary>
	/// Cache of the SAML library (message ids, relay state), with the expiry rules of
	/// System.Web.Caching.Cache.
	/// </summary>
	public abstract class SamlCache
	{
		/// <summary>Marks an item that has no absolute expiry.</summary>
		public static readonly DateTime NoAbsoluteExpiration = DateTime.MaxValue;

		/// <summary>Marks an item that has no sliding expiry.</summary>
		public static readonly TimeSpan NoSlidingExpiration = TimeSpan.Zero;

		/// <summary>Stores an item (the third argument, a cache dependency, is not used).</summary>
		public abstract void Insert(string key, object value, object dependencies, DateTime absoluteExpiration, TimeSpan slidingExpiration);

		/// <summary>The item of the given key, or null if it is missing or expired.</summary>
		public abstract object this[string name] { get; }

		/// <summary>Removes an item.</summary>
		public abstract void Remove(string name);

		/// <summary>The item of the given key, or null if it is missing or expired.</summary>
		public abstract object Get(string name);
	}
}
