using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
    /// <summary>
    /// Defines an Enum attribute that resolves to a description
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        /// <summary>
        /// The enum description
        /// </summary>
        private string description;

        /// <summary>
        /// Creates a new EnumDescription
        /// </summary>
        public EnumDescriptionAttribute(string description)
        {
            // Read back through Description. May be null if a null was passed in.
            this.description = description;
        }

        public string Description
        {
            get { return description; }
        }
    }
}
