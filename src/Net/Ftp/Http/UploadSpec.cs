using System.IO;

namespace EnterpriseDT.Net.Ftp.Http
{
	/// <summary>
	/// Holds contents and file name for a binary part that can follow a multipart HTML form. 
	/// </summary>
	public struct UploadSpec
	{
		private byte[] contents;
		private string fileName;
		private string fieldName;

		/// <summary>
		/// Gets or sets file contents
		/// </summary>
		public byte[] Contents
		{
			get { return contents; }
			set { contents = value; }
		}

		/// <summary>
		/// Gets or sets file name
		/// </summary>
		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}

		/// <summary>
		/// Gets or sets field name
		/// </summary>
		public string FieldName
		{
			get { return fieldName; }
			set { fieldName = value; }
		}

		/// <summary>
		/// Initializes a new instance of the UploadSpec structure with the given file contents.
		/// </summary>
		/// <param name="contents">File contents</param>
		/// <param name="fileName">File name</param>
		/// <param name="fieldName">Field name</param>
		public UploadSpec(byte[] contents, string fileName, string fieldName)
		{
			this.contents = contents;
			this.fileName = fileName;
			this.fieldName = fieldName;
		}

		/// <summary>
		/// Initializes a new instance of the UploadSpec structure and attempts to load
		/// file contents and file name from a file named by the Pathname argument.
		/// </summary>
		/// <param name="pathname">Pathname of the file to be loaded as an array of bytes.</param>
		/// <param name="fieldName">Field name</param>
		public UploadSpec(string pathname, string fieldName)
		{
			// Opens the file read-only, so a missing file throws here and the struct is never
			// built.
			using (FileStream fs = new FileStream(pathname, FileMode.Open, FileAccess.Read))
			{
				byte[] buf = new byte[fs.Length];
				fs.Read(buf, 0, buf.Length);
				this.contents = buf;
			}
			// Only the last path segment is kept as the file name; the directory part is dropped.
			this.fileName = Path.GetFileName(pathname);
			this.fieldName = fieldName;
		}
	}
}
