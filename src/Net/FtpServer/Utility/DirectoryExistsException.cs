using System;
using System.Runtime.Serialization;

namespace EnterpriseDT.Net.FtpServer.Utility
{
    /// <summary>
    /// An exception thrown when trying to create a directory that already exists.
    /// </summary>
    [Serializable]
    public class DirectoryExistsException : Exception
    {
        #region Construction

        /// <summary>
        /// Creates a directory exists exception.
        /// </summary>
        /// <param name="message">Message with the exception cause</param>
        public DirectoryExistsException(string message)
            : base(message)
        {
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"></see> with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"></see> that holds the serialized object data about the exception being thrown. </param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"></see> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="info"></paramref> parameter is null. </exception>
        protected DirectoryExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
