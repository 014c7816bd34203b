using System;
using System.Collections.Generic;
using System.IO;
namespace EnterpriseDT.Net.FtpServer.FileSystem
{
	/// <summary>
	/// Information about a file or directory
	/// </summary>
	[Serializable]
	public class VirtualFileInfo
	{
		/// <summary>
		/// Default permission strings for executable and non-executable files, in the usual owner,
		/// group, other rwx order.
		/// </summary>
		internal static string EXE_DEFAULT_PERMS = "rwxr-xr-x";
		internal static string NON_EXE_DEFAULT_PERMS = "rw-r--r--";
		
		private static Dictionary<string, string> executableExtensions;
		
		static VirtualFileInfo()
		{
			// Only the keys are used by IsFileExecutable; the values are never read. Keys must be
			// upper case and have no leading dot to match the lookup.
			executableExtensions = new Dictionary<string, string>();
			executableExtensions["EXE"] = "EXE";
			executableExtensions["MSI"] = "MSI";
			executableExtensions["BAT"] = "BAT";
			executableExtensions["CMD"] = "CMD";
		}
		
		/// <summary>
		/// Creates a new instance of the <see cref="VirtualFileInfo"/> class.
		/// </summary>
		public VirtualFileInfo()
		{
		}
		
		/// <summary>
		/// Creates a directory entry with the current time.
		/// </summary>
		/// <param name="name">Name of the directory</param>
		public VirtualFileInfo(string name)
			: this(name, true, 0, false, DateTime.Now, DateTime.Now, null)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="VirtualFileInfo"/> class.
		/// </summary>
		/// <param name="name">Name of the file or directory</param>
		/// <param name="isDirectory">True if a directory</param>
		/// <param name="length">Length of the object</param>
		/// <param name="creationTime">Time of creation</param>
		/// <param name="lastWriteTime">Last modification time</param>
		public VirtualFileInfo(string name, bool isDirectory, long length, DateTime creationTime, DateTime lastWriteTime)
			: this(name, isDirectory, length, false, creationTime, lastWriteTime, null)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="VirtualFileInfo"/> class.
		/// </summary>
		/// <param name="name">Name of the file or directory</param>
		/// <param name="isDirectory">True if a directory</param>
		/// <param name="length">Length of the object</param>
		/// <param name="isHidden">True if the object is hidden</param>
		/// <param name="creationTime">Time of creation</param>
		/// <param name="lastWriteTime">Last modification time</param>
		/// <param name="tag">Tag associated with the object</param>
		public VirtualFileInfo(string name, bool isDirectory, long length, bool isHidden, DateTime creationTime, DateTime lastWriteTime, object tag)
		{
			this.name = name;
			this.isDirectory = isDirectory;
			this.length = length;
			this.isHidden = isHidden;
			// Assigned through the properties, not the fields, so the constructor input is
			// normalised to local time as well.
			this.CreationTime = creationTime;
			this.LastWriteTime = lastWriteTime;
			this.tag = tag;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="VirtualFileInfo"/> class.
		/// </summary>
		/// <param name="name">Name of the file or directory</param>
		/// <param name="isDirectory">True if a directory</param>
		/// <param name="length">Length of the object</param>
		/// <param name="creationTime">Time of creation</param>
		/// <param name="lastWriteTime">Last modification time</param>
		/// <param name="tag">Tag associated with the object</param>
		public VirtualFileInfo(string name, bool isDirectory, long length, 
			DateTime creationTime, DateTime lastWriteTime, object tag)
			: this(name, isDirectory, length, false, creationTime, lastWriteTime, tag)
		{
		}
		
		/// <summary>
		/// Creates a new instance of the <see cref="VirtualFileInfo"/> class.
		/// </summary>
		/// <param name="name">Name of the file or directory</param>
		/// <param name="length">Length of the object</param>
		/// <param name="isHidden">True if hidden</param>
		/// <param name="creationTime">Time of creation</param>
		/// <param name="lastWriteTime">Last modification time</param>
		/// <param name="tag">Tag associated with the object</param>		
		public VirtualFileInfo(string name, long length, bool isHidden, DateTime creationTime, DateTime lastWriteTime, object tag)
			: this(name, false, length, isHidden, creationTime, lastWriteTime, tag)
		{
		}
		
		/// <summary>
		/// Creates a new instance of the <see cref="VirtualFileInfo"/> class.
		/// </summary>
		/// <param name="name">Name of the file or directory</param>
		/// <param name="length">Length of the object</param>
		/// <param name="creationTime">Time of creation</param>
		/// <param name="lastWriteTime">Last modification time</param>
		/// <param name="tag">Tag associated with the object</param>
		public VirtualFileInfo(string name, long length, 
			DateTime creationTime, DateTime lastWriteTime, object tag)
			: this(name, false, length, false, creationTime, lastWriteTime, tag)
		{
		}
				
		/// <summary>
		/// The name of the file (no path component)
		/// </summary>
		public virtual string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// The path of the object relative to the current working directory.
		/// </summary>
		public virtual string RelativePath
		{
			get { return relativePath; }
			set { relativePath = value; }
		}

		/// <summary>
		/// Gets whether the file represented by the current object is
		/// executable.
		/// </summary>
		public virtual bool IsExecutable
		{
			// Based only on the name's extension, not on Permissions.
			get { return IsFileExecutable(name); }
		}
		
		/// <summary>
		/// Only the name is checked, never the IsDirectory flag, so a folder named "tools.exe" also
		/// counts as executable.
		/// </summary>
		internal static bool IsFileExecutable(string filename)
		{
			// Upper-casing first makes the lookup case-insensitive, so "setup.msi" and "SETUP.MSI"
			// both match. ToUpper uses the current culture, so odd casing rules in some cultures
			// could change a match.
			filename = filename.ToUpper();
			// GetExtension returns only the part after the last dot, so "a.tar.exe" gives "EXE". A
			// name with no dot, or ending in a dot, gives an empty key, which matches no entry. A
			// null name makes the ToUpper call above throw.
			string ext = System.IO.Path.GetExtension(filename).TrimStart('.');
			
			if (executableExtensions.ContainsKey(ext)) return true;
			
			return false;
		}

		/// <summary>
		/// Both stay null until set, because the parameterless constructor leaves them unset and
		/// the other constructors never set relativePath.
		/// </summary>
		private string name, relativePath;

		/// <summary>
		/// True if the object is a directory
		/// </summary>
		public virtual bool IsDirectory
		{
			get { return isDirectory; }
			set { isDirectory = value; }
		}

		private bool isDirectory;

		/// <summary>
		/// The length of the object (or 0 if directory)
		/// </summary>
		public virtual long Length
		{
			get { return length; }
			set { length = value; }
		}

		private long length;

		/// <summary>
		/// True if the object is hidden
		/// </summary>
		public bool IsHidden 
		{ 
			get { return isHidden; } 
			set { isHidden = value; }
		}
		
		private bool isHidden;
		
		private DateTime createdTime;
		private DateTime lastWriteTime;

		/// <summary>
		/// Time of object creation
		/// </summary>
		public virtual DateTime CreationTime 
		{ 
			get { return createdTime; }
			set 
			{ 
				// Unspecified times are taken as local, so the getter always returns a Local-kind
				// value. Without this, a later ToLocalTime or ToUniversalTime call would treat an
				// Unspecified value as UTC or local depending on the method, shifting it by the
				// zone offset.
				if (value.Kind == DateTimeKind.Unspecified)
				{
					createdTime = DateTime.SpecifyKind(value, DateTimeKind.Local); 
				}
				else if (value.Kind == DateTimeKind.Utc)
				{
					// A UTC value is converted, not relabelled, so 12:00 UTC becomes 14:00 Local
					// on a UTC+2 host. The instant is kept and only the kind changes.
					createdTime = value.ToLocalTime();
				}
				else
				{
					createdTime = value;
				}
			}
		}
				
		/// <summary>
		/// Time of last modification
		/// </summary>
		public virtual DateTime LastWriteTime 
		{
		    get { return lastWriteTime; }
		    
		    set 
			{ 
				// Same rule as CreationTime, so both stored times always carry DateTimeKind.Local
				// and can be compared with each other directly.
				if (value.Kind == DateTimeKind.Unspecified)
				{
					lastWriteTime = DateTime.SpecifyKind(value, DateTimeKind.Local); 
				}
				else if (value.Kind == DateTimeKind.Utc)
				{
					lastWriteTime = value.ToLocalTime();
				}
				else
				{
					lastWriteTime = value;
				}
			}
		}
		
		private object tag;
		
		/// <summary>
		/// An object associated with the info.
		/// </summary>
		public virtual object Tag 
		{ 
			get { return tag; }
			set { tag = value; }
		}
		
		/// <summary>
		/// Null until assigned; no default is derived from IsExecutable here.
		/// </summary>
		private Permissions permissions;

		/// <summary>
		/// The permissions associated with the info
		/// </summary>
		public virtual Permissions Permissions 
		{ 
			get { return permissions; }
			set { permissions = value; }
		}
		
		/// <summary>
		/// Guid.Empty until assigned.
		/// </summary>
		private Guid ownerID;

		/// <summary>
		/// The owner ID of the file
		/// </summary>
		public virtual Guid OwnerID 
		{ 
			get { return ownerID; }
			set { ownerID = value; }
		}

		private Guid groupID;

		/// <summary>
		/// The group ID of the file
		/// </summary>
		public virtual Guid GroupID
		{ 
			get { return groupID; }
			set { groupID = value; }
		}

		/// <summary>
		/// Return a string representation of the VirtualFileInfo object
		/// </summary>
		/// <returns>string representation</returns>
		public override string ToString()
		{
			// May return null when Name has not been set.
			return name;
		}

        private string rawOwner;

        public string RawOwner
        {
            get { return rawOwner; }
            set { rawOwner = value; }
        }

        private string rawGroup;

        public string RawGroup
        {
            get { return rawGroup; }
            set { rawGroup = value; }
        }
	}
}
