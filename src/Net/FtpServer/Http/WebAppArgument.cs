using System;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Http
{
    /// <summary>
    /// A parameter for a Web App (<see cref="WebAppRow"/>).
    /// </summary>
    public class WebAppArgument
    {
        /// <summary>
        /// An argument is a value plus named sub-items, which have unique keys, and unnamed
        /// sub-items, which are kept in the order added.
        /// </summary>
        private string name;
        private string value;
        private Dictionary<string, WebAppArgument> namedSubItems;
        private List<WebAppArgument> unnamedSubItems;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Name of argument.</param>
        /// <param name="value">Value of argument.</param>
        public WebAppArgument(string name, string value)
        {
            namedSubItems = new Dictionary<string, WebAppArgument>();
            unnamedSubItems = new List<WebAppArgument>();
            this.name = name;
            this.value = value;
        }

        /// <summary>
        /// Gets the name of this argument.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets the value of this argument.
        /// </summary>
        public string Value
        {
            get { return value; }
        }

        /// <summary>
        /// Gets a list of names of sub arguments.
        /// </summary>
        public ICollection<string> AllSubItemNames
        {
            get
            {
                return namedSubItems.Keys;
            }
        }
        
        /// <summary>
        /// Gets the number of named sub items.
        /// </summary>
        public int NamedSubItemCount
        {
            get { return namedSubItems.Count; }
        }

        /// <summary>
        /// Gets the number of unnamed sub items.
        /// </summary>
        public int UnnamedSubItemCount
        {
            get { return unnamedSubItems.Count; }
        }

        /// <summary>
        /// Gets a named sub item.
        /// </summary>
        /// <param name="name">Name of sub item.</param>
        /// <returns>Web app argument with specified name.</returns>
        public WebAppArgument this[string name]
        {
            // A missing name throws KeyNotFoundException; check AllSubItemNames first.
            get { return namedSubItems[name]; }
        }

        /// <summary>
        /// Gets an unnamed sub item.
        /// </summary>
        /// <param name="i">Index of unnamed sub item.</param>
        /// <returns>Web app argument with specified index.</returns>
        public WebAppArgument this[int i]
        {
            // The index must be from 0 to UnnamedSubItemCount - 1.
            get { return unnamedSubItems[i]; }
        }

        /// <summary>
        /// Gets a list of all the named sub items.
        /// </summary>
        /// <returns>List of all named sub items.</returns>
        public List<WebAppArgument> GetNamedSubItems()
        {
            // Returns a copy, so changing the list does not change this argument.
            return new List<WebAppArgument>(namedSubItems.Values);
        }

        /// <summary>
        /// Gets a list of all the unnamed sub items.
        /// </summary>
        /// <returns>List of all unnamed sub items.</returns>
        public List<WebAppArgument> GetUnnamedSubItems()
        {
            // Returns the internal list itself, so a caller's changes alter this argument.
            return unnamedSubItems;
        }

        internal void AddArgument(string name, string value)
        {
            // A sub-item with the same name replaces the earlier one.
            namedSubItems[name] = new WebAppArgument(name, value);
        }

        internal void AddArgument(WebAppArgument arg)
        {
            unnamedSubItems.Add(arg);
        }

        /// <summary>
        /// For top level arguments, returns the argument value. 
        /// For sub arguments, returns null.
        /// </summary>
        public override string ToString()
        {
            // A null value is rendered as an empty string.
            if (value == null) return "";
            return value.ToString();
        }
    }
}
