using System.Windows.Forms;

namespace System.Windows.Forms
{
    /// <summary>
    /// Class representing the control class of Windows.Forms
    /// </summary>
    public partial class Control
    {
        /// <summary>
        /// Property indicating whether the form requires to be invoked
        /// </summary>
        public bool InvokeRequired {
            get
            {
                // Always false, so there is never an owning thread that calls must be marshalled
                // onto.
                return false;
            }
        }

        /// <summary>
        /// ToStart method which invokes the runner object on a background task
        /// </summary>
        /// <param name="runner"></param>
        internal void ToStart(EnterpriseDT.Net.FtpServer.Utility.Runner runner)
        {
            // It is given to start a method that run a specified thread
            System.Threading.Tasks.Task.Run(() =>
            {
                // The runner object is invoked on a thread pool thread
                runner.Invoke();
            });
        }
    }

    /// <summary>
    /// The Windows Forms application: only the message pumping the code calls.
    /// </summary>
    public partial class Application
    {
        /// <summary>
        /// There is no message loop to pump, so this only lets other threads run.
        /// </summary>
        public static void DoEvents()
        {
            System.Threading.Thread.Yield();
        }
    }
}
