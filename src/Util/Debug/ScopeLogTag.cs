/*
 * Sets a logger tag when created and clears it when disposed, for use in a using block.
 */
using System;

namespace EnterpriseDT.Util.Debug
{
    class ScopeLogTag : IDisposable
    {
        public ScopeLogTag(ILogTag tag)
        {
            Logger.SetTag(tag);
        }

        public void Dispose()
        {
            Logger.ClearTag();
        }
    }
}
