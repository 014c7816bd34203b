using System;
using System.IO;

namespace EnterpriseDT.Net.FtpServer.Admin
{
    /// <summary>
    /// File system entry.
    /// </summary>
    [Serializable]
    public class FileSystemEntry
    {
        private string name;
        private string fullName;
        private DateTime lastWriteTime;
        private string type;
        /// <summary>
        /// Children are not serialized, so a deserialized entry always has null children.
        /// </summary>
        [NonSerialized]
        private FileSystemEntry[] children;


        #region public constructors

        /// <summary>
        /// Construct.
        /// </summary>
        /// <param name="info">System info for the drive.</param>
        public FileSystemEntry(DriveInfo info)
        {
            // Display name joins root and label, e.g. "C:\ [System]"; FullName keeps just the root
            // so paths still resolve.
            name = info.Name + " [" + info.VolumeLabel + "]";
            fullName = info.Name;
            // Drives have no write time, so MinValue marks it as absent.
            lastWriteTime = DateTime.MinValue;
            type = "Drive";
        }


        /// <summary>
        /// Construct.
        /// </summary>
        /// <param name="fullName">Full directory path.</param>
        public FileSystemEntry(String fullName, String type)
        {
            // The caller supplies the type, and the write time is the construction time rather
            // than one read from disk.
            name = Path.GetFileName(fullName);
            this.fullName = fullName;
            this.lastWriteTime = DateTime.Now;
            this.type = type;
        }


        /// <summary>
        /// Construct.
        /// </summary>
        /// <param name="info">System info for the file or directory.</param>
        public FileSystemEntry(FileSystemInfo info)
        {

            name = info.Name;
            fullName = info.FullName;
            lastWriteTime = info.LastWriteTime;
            // Anything with the Directory attribute is a directory; everything else, including
            // links and devices, is reported as a file.
            if((info.Attributes & FileAttributes.Directory) != 0)
                type = "Directory";
            else
                type = "File";
        }

        #endregion


        #region public methods

        /// <summary>
        /// Gets the name of the file or directory.
        /// </summary>
        public String Name
        {
            get {
                return name;
            }
        }

        /// <summary>
        /// Gets the full path of the file or directory.
        /// </summary>
        public String FullName
        {
            get {
                return fullName;
            }
        }

        /// <summary>
        /// The time the time the file was last modified.
        /// </summary>
        public DateTime LastWriteTime
        {
            get {
                return lastWriteTime;
            }
        }

        /// <summary>
        /// Gets the type (Drive, Directory or File)
        /// </summary>
        public String Type
        {
            get {
                return type;
            }
        }

        /// <summary>
        /// Gets/sets the child items
        /// </summary>
        public FileSystemEntry[] Children
        {
            get {
                return children;
            }
            set {
                this.children = value;
            }
        }

        /// <summary>
        /// Compares objects.
        /// </summary>
        public override bool Equals(Object obj)
        {
            // Equality is by full path only, case-sensitive; a non-entry argument throws
            // InvalidCastException and null throws NullReferenceException.
            return ((FileSystemEntry)obj).FullName == FullName;
        }

        /// <summary>
        /// Gets hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // Must stay consistent with Equals, which compares only the full path.
            return fullName.GetHashCode();
        }

        /// <summary>
        /// Gets description.
        /// </summary>
        public override String ToString()
        {
            return FullName;
        }

        #endregion
    }
}
