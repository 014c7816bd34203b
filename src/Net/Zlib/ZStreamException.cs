using System;

namespace EnterpriseDT.Net.Zlib
{
	/// <summary>
	/// General exception thrown during ZLib compression operations
	/// </summary>
	[Serializable]
    public class ZStreamException : System.IO.IOException
    {
		/// <summary>
		/// Constructor for ZStreamException.
		/// </summary>
		public ZStreamException()
        {
        }

        /// <summary>
        ///  Constructor for ZStreamException with a message string
        /// </summary>
        /// <param name="s"></param>
        public ZStreamException(System.String s) : base(s)
        {
            // The message is passed to IOException, so handlers for I/O errors also catch
            // compression failures with this text.
        }

    }
}
