/*
 * Exposes authentication profiles as a dynamic configuration object and records temporarily banned
 * IP addresses. AuthenticatorConfiguration never stores profiles itself: each operation calls the
 * caller-supplied delegates to list, identify, convert, add or remove them, and reports successful
 * changes through TriggerPropertyChange. Two profile styles exist, one keyed by ID and one keyed
 * by the name stripped of non-word characters. TemporaryBan holds an address, its ban time and a
 * reject count that is updated under a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public class AuthenticatorConfiguration : DynamoBase<AuthenticatorConfiguration>
	{
		/// <summary>
		/// ToString returns whatever this delegate produces, so the text is computed fresh on each
		/// call.
		/// </summary>
		private Func<string> stringifier;

		public AuthenticatorConfiguration(Func<string> stringifier) {
			this.stringifier = stringifier;
		}

		// ====================================================================
		// New Profiles
		// ====================================================================
		
		public AuthenticatorConfiguration DefineProfiles<P>(
			Func< IEnumerable<P> >  getProfiles, 
			Func<P, string> getID, 
			Func<P, Dynamo> toDynamo, 
			Func<string, P> addProfile, 
			Func<P, bool> removeProfile) {

			// Adds an "id" property only when toDynamo did not supply one, and attaches a new
			// forwarding handler on each call, so change events are reported as
			// "profile.<property>".
			Dynamo MakeDynamo(P profile) {
				var d = toDynamo(profile);
				if(!d.ContainsKey("id")) {
					d.AddProperty<string>("id", () => getID(profile));
				}
				d.OnPropertyChanged((o, e) => {
					TriggerPropertyChange("profile." + e.PropertyName, e.NewValue);
				});
				return d;
			}

			return AddField("profiles", new Dynamo()
				.AddMethod("add", (string configuration) => {
						// Snapshot taken before addProfile so the new profile is not compared
						// against itself. As in the old API, a duplicate is removed before
						// throwing.
						var existing = getProfiles().ToArray();
						var profile = addProfile(configuration);
						var id = getID(profile);
						// For example, if a profile with ID "ftp1" exists and addProfile returns
						// another "ftp1", the new one is removed and an ArgumentException is
						// thrown.
						if(existing.Any(m => getID(m) == id)) {
							removeProfile(profile);
							throw new ArgumentException("A profile with the same ID already exists: " + id);
						}
						var d = MakeDynamo(profile);
						TriggerPropertyChange("profiles.add", d);
						return d;
					})
				.AddMethod("remove", (string id) => {
						// An unknown ID does nothing, and the event fires only when removeProfile
						// reports success.
						var profile = getProfiles().FirstOrDefault(m => getID(m) == id);
						if(profile != null) {
							if(removeProfile(profile)) {
								TriggerPropertyChange("profiles.remove", id);
							}
						}
					})
				.AddMethod("get", (string name) => {
						// Returns null when no profile has the given ID; _get below behaves the
						// same.
						return getProfiles()
								.Where(p => getID(p) == name)
								.Select(p => MakeDynamo(p))
								.FirstOrDefault();
					})
				.AddMethod("toArray", () => {
						// Each call builds fresh wrappers from the current profile list; _list
						// below behaves the same.
						return getProfiles()
								.Select(m => {
									var d = MakeDynamo(m);
									return d;
								})
							.ToArray();
					})
				.AddMethod("_get", (string name) => {
						return getProfiles()
								.Where(p => getID(p) == name)
								.Select(p => MakeDynamo(p))
								.FirstOrDefault();
					})
				.AddMethod("_list", () => {
						return getProfiles()
								.Select(m => {
									var d = MakeDynamo(m);
									return d;
								})
							.ToArray();
					})
				);
		}

		// ====================================================================
		// Old Profiles
		// ====================================================================
		
		public AuthenticatorConfiguration DefineProfiles_Old<M>(
			Func< IEnumerable<M> >  getProfiles, 
			Func<M, string> getName, 
			Func<M, Dynamo> toDynamo, 
			Func<string, M> addProfile, 
			Func<M, bool> removeProfile) {
			
			// The dictionary is rebuilt on every read, keyed by stripped names, and ToDictionary
			// throws if two stripped names are equal.
			AddProperty<Dictionary<string, Dynamo>>("profiles", () => {
						return getProfiles()
							.ToDictionary(m => RemoveNonWordChars<M>(getName(m)), m => {
									var d = toDynamo(m);
									d.PropertyChanged += (s, e) => TriggerPropertyChange("profile." + e.PropertyName, e.NewValue);
									return d;
								});
					});
			
			AddMethod("addProfile", (string configuration) => {
						var existing = getProfiles().ToArray();
						var profile = addProfile(configuration);
						// Names are compared after stripping, so "my site" and "mysite" count as
						// the same profile.
						var name = RemoveNonWordChars<M>(getName(profile));
						if(existing.Any(m => RemoveNonWordChars<M>(getName(m)) == name)) {
							removeProfile(profile);
							throw new ArgumentException("A profile with name " + name + " already exists");
						}
						var d = toDynamo(profile);
						TriggerPropertyChange("profiles.add", d);
						return d;
					});
			
			AddMethod("removeProfile", (string name) => {
						// The name passed in must already be in stripped form, as used for the
						// dictionary keys.
						var profile = getProfiles().FirstOrDefault(m => RemoveNonWordChars<M>(getName(m)) == name);
						if(profile != null) {
							if(removeProfile(profile)) {
								TriggerPropertyChange("profiles.remove", name);
							}
						}
					});
			
			// Set only by this method, so it marks objects configured with the name-keyed profile
			// style.
			SetMember("hasProfiles", true);
			
			return this;
		}
		
		public override string ToString() {
			return stringifier();
		}

		internal static string RemoveNonWordChars<R>(string s) {
			// \w keeps letters, digits and underscores, so "Site 1.a" becomes "Site1a".
			return Regex.Replace(s, @"[^\w]", "");
		}
	}

	/// <summary>
	/// Serialization class representing a temporarily banned IP address.
	/// </summary>
	[ Serializable ]
	public class TemporaryBan
	{
		private string ipAddress;
		private DateTime time;
		private int rejectCount;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="ipAddress"> the IP address </param>
		/// <param name="time"> the time that the IP address was banned </param>
		public TemporaryBan(string ipAddress, DateTime time)
		{
			// Starts at one because the connection that triggered the ban counts as the first
			// rejection.
			rejectCount = 1;
			
			this.ipAddress = ipAddress;
			this.time = time;
		}

		/// <summary>
		/// The IP address.
		/// </summary>
		public string IPAddress
		{
			get { return ipAddress; }
		}

		/// <summary>
		/// The time at which the IP address was temporarily banned.
		/// </summary>
		public DateTime Time
		{
			get { return time; }
		}

		/// <summary>
		/// The number of connections rejected since banned.  Also includes the
		/// initial connection that triggered the ban.
		/// </summary>
		public int RejectCount
		{
			get 
			{ 
				// Shares the instance lock with IncrementRejectCount, so readers see a consistent
				// count.
				lock(this) 
				{
					return rejectCount; 
				}
			}
		}

		/// <summary>
		/// Increments the reject count by one.
		/// </summary>
		internal void IncrementRejectCount()
		{
			lock(this)
			{
				rejectCount++;
			}
		}

		public override string ToString()
		{
			// The custom format pads no field and uses a 12-hour clock without an AM/PM marker.
			return string.Format("{0} - {1} rejection(s) since {2}", 
				ipAddress,
				rejectCount,
				time.ToString("y-M-d h:m:s"));
		}
	}
	
}
