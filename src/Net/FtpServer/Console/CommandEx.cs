using System;
using System.Collections;
using System.Collections.Generic;
using System.CommandLine;

namespace EnterpriseDT.Net.FtpServer.Console
{
    /// <summary>
    /// Provides an extension to the CommandLine.Command class that adds support for adding arguments and options via simple augmentation.
    /// </summary>
    public class CommandEx : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandEx"/> class.
        /// </summary>
        /// <param name="name">The name of the command.</param>
        /// <param name="description">The description of the command (for help purposes).</param>
        public CommandEx(string name, string description = null) : base(name, description)
        {
        }

        /// <summary>
        /// Gets a collection of arguments for the command. The collection is backed directly via calls to the <see cref="CommandLine.Command.AddArgument"/> method.
        /// </summary>
        public ICollection<Argument> Args
        {
            get
            {
                // A fresh proxy is returned on each get, so it holds no state; every Add goes
                // straight to AddArgument, which is what lets an initialiser like Args = { a, b }
                // register each argument in order.
                return new ProxyCollection<Argument>
                (
                    this.AddArgument,
                    () =>
                    {
                        throw new NotSupportedException("Clearing arguments is not supported.");
                    }
                );
            }
        }

        /// <summary>
        /// Gets a collection of options for the command. The collection is backed directly via calls to the <see cref="CommandLine.Command.AddOption"/> method.
        /// </summary>
        public ICollection<Option> Opts
        {
            get
            {
                // Same pattern as Args: each get returns a new proxy, so Opts = { x } calls
                // AddOption once per item.
                return new ProxyCollection<Option>
                (
                    this.AddOption,
                    () =>
                    {
                        throw new NotSupportedException("Clearing options is not supported.");
                    }
                );
            }
        }

        /// <summary>
        /// Write-only adapter over a command: Add and Clear are forwarded to the given delegates,
        /// and every read or remove member throws, so callers cannot inspect or edit what was added
        /// through it.
        /// </summary>
        private class ProxyCollection<T> : ICollection<T>
        {
            private readonly Action<T> _add;
            private readonly Action _clear;

            public ProxyCollection(Action<T> add, Action clear)
            {
                this._add = add;
                this._clear = clear;
            }

            public int Count
            {
                // Throws rather than returning 0, since a count of 0 would misreport arguments or
                // options already added.
                get => throw new NotSupportedException();
            }

            public bool IsReadOnly
            {
                // Must be false, or callers that check IsReadOnly before adding would refuse to
                // call Add.
                get => false;
            }

            public void Add(T item)
            {
                this._add(item);
            }

            public void Clear()
            {
                this._clear();
            }

            public bool Contains(T item)
            {
                throw new NotSupportedException();
            }

            public void CopyTo(T[] array, int arrayIndex)
            {
                throw new NotSupportedException();
            }

            public bool Remove(T item)
            {
                throw new NotSupportedException();
            }

            public IEnumerator<T> GetEnumerator()
            {
                throw new NotSupportedException();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                // Forwards to the generic version, so non-generic enumeration throws
                // NotSupportedException too.
                return this.GetEnumerator();
            }
        }
    }
}
