// Stand-in part for System.Windows.Forms (no GUI on the server): the members the utility code calls.
using System;

namespace System.Windows.Forms
{
    public partial class Control
    {
        /// <summary>
        /// Runs the delegate. There is no GUI thread to marshal to, so it runs on the caller's
        /// thread, as Invoke does when called on the owning thread.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return method.DynamicInvoke();
        }
    }
}
