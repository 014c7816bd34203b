/*
 * Keeps one browser session: a name-to-object store tied to the id in the session cookie, plus its
 * creation and last-refresh times. Refresh re-issues the cookie on an HttpResponse, either
 * persistent with an expiry or as a browser-session cookie. End closes any stored "__authtag"
 * log-in and overwrites the cookie with an expired one. Invalidate empties the store and marks the
 * session ended, after which Refresh does nothing.
 */
using System;
using System.Web;
using System.Collections.Generic;

using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http
{
internal class HttpSession
{
	static Logger log = Logger.GetLogger("HttpSession");
	private string id;
	private DateTime lastUse;
	private DateTime created;
	private DateTime stale;
	/// <summary>
	/// Per-session values keyed by name. End locks on this dictionary while it reads and removes
	/// the auth tag.
	/// </summary>
	private readonly IDictionary<string, object> objects = new Dictionary<string, object>();
	private bool dirty = false;
	private bool ended = false;
	private bool persistent = false;
	private bool secure = false;

	public bool Secure
	{
		get { return secure; }
		set { secure = value; }
	}

	public bool Persistent
	{
		get { return persistent; }
		set { persistent = value; }
	}

	/// <summary>
	/// Fallback cookie lifetime in milliseconds, 94,608,000,000, used by Refresh when it is given a
	/// maxAge of zero or less.
	/// </summary>
	static internal long defaultMaxAge = 3*365*24*3600*1000L; //3 years 

	public HttpSession(string id)
	{
		log.Debug("Creating session {0}", id);
		this.id = id;
		// Creation time and the refresh stamp that LastAccessedTime exposes both start at
		// construction.
		created = stale = DateTime.Now;
	}

	internal void setId(string id)
	{
		this.id = id;
	}

	public string Id
	{
		get { return id; }
	}

	/// <summary>
	/// The id the session cookie holds; set to null, the session no longer answers to its
	/// cookie, which ends the log-in it carries.
	/// </summary>
	public string SessionId
	{
		get { return id; }
		set { id = value; }
	}

	/// <summary>
	/// A read of a missing name returns null and leaves the use time alone. A write adds or
	/// replaces the value and marks the session dirty.
	/// </summary>
	public object this[string name]
	{
		get
		{
			if(objects.ContainsKey(name))
			{
				lastUse = DateTime.Now;
				return objects[name];
			}
			return null;
		}
		set
		{
			if(objects.ContainsKey(name))
				objects[name] = value;
			else
				objects.Add(name, value);
			dirty = true;
			lastUse = DateTime.Now;
		}
	}

	/// <summary>
	/// Backed by the field that Refresh stamps, not by the one the indexer updates.
	/// </summary>
	public DateTime LastAccessedTime
	{
		get { return stale; }
		set { stale = value; }
	}

	public DateTime CreationTime
	{
		get { return created; }
	}

	public int PropertyCount
	{
		get { return objects.Count; }
	}

	public bool Dirty
	{
		get { return dirty; }
		set { dirty = value; }
	}

	public void Remove(string name)
	{
		objects.Remove(name);
	}

	/// <summary>
	/// maxAge is in milliseconds. A null response only updates the access time and sends no cookie.
	/// </summary>
	public void Refresh(long maxAge, HttpResponse res)
	{
		if(ended)
		{
			log.Debug("Can't refresh closed session {0}", Id);
			return;
		}
		log.All("Refreshing session {0}", Id);
		LastAccessedTime = DateTime.Now;
		if(res == null)
			return;
		if(persistent)
		{
			//set cookie to expire in specified time from now
			long age = maxAge > 0 ? maxAge : defaultMaxAge;
			DateTime expires = DateTime.Now.AddMilliseconds(age);
			res.Cookies.Add(new ResponseCookie(HttpSessionManager.GetSessionTag(Secure), Id, expires, true, Secure));
		}
		else
			//setting dt=MinValue causes cookie (with same id) not to be
			//stored on disk and forgotten once the browser is closed
			res.Cookies.Add(new ResponseCookie(HttpSessionManager.GetSessionTag(Secure), Id, DateTime.MinValue, true, Secure));
	}

	/// <summary>
	/// The auth tag is closed before it is removed, so the log-in ends even if the session object
	/// stays referenced.
	/// </summary>
	public void End(HttpResponse res)
	{
		lock (objects)
		{
			AuthenticationTag tag = (AuthenticationTag)this["__authtag"];
			if(tag != null)
			{
				log.Debug("Ending session {0} for user {1}", Id, tag.UserName);
				tag.Quitting = false;
				tag.Close(true);
				Remove("__authtag");
			}
			else
				log.Debug("Ending session {0}", Id);
		}
		// Sending a fresh random id that expired a day ago makes the browser drop the stored
		// cookie, so the old id is not sent again.
		if(res != null)
			res.Cookies.Add(new ResponseCookie(HttpSessionManager.GetSessionTag(Secure), Guid.NewGuid().ToString(), 
				DateTime.Now.AddDays(-1), true, Secure));
	}

	/// <summary>
	/// Setting ended blocks any later Refresh from re-sending this session's cookie.
	/// </summary>
	public void Invalidate()
	{
		objects.Clear();
		lastUse = DateTime.Now;
		dirty = true;
		ended = true;
	}

	public void Dispose()
	{
	}

	public IEnumerable<string> Keys
	{
		get { return objects.Keys; }
	}
}
}
