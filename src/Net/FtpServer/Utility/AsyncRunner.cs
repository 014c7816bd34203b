using EnterpriseDT.Util.Debug;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// Asynchronous runner supporting both GUI and background execution
	/// </summary>
	public class AsyncRunner
	{
		private static Logger _log = Logger.GetLogger("AsyncRunner");

		/** Get / set the control to marshal GUI runs via */
		public static Control GuiControl
		{
			get { return _guiControl; }
			set { _guiControl = value; }
		}

		/** Get / set the default error handler */
		public static AsyncRunnerErrorHandler FallbackErrorHandler
		{
			get { return errorHandler; }
			set { errorHandler = value; }
		}

		/** Run a task on the GUI or in a background thread */
		public static void Run(bool onGUI, Runner runner)
		{
			Run(onGUI, runner, null);
		}
		/** Run a task on the GUI or in a background thread */
		public static void Run(bool onGUI, Runner runner, AsyncRunnerErrorHandler errorHandler)
		{
			if (onGUI)
			{
				RunGUI(runner, errorHandler);
			}
			else
			{
				RunBackground(() =>
				{
					try
					{
						runner.Invoke();
					}
					catch (Exception ex)
					{
						if (errorHandler != null)
							errorHandler.Invoke(ex);
						else if (AsyncRunner.errorHandler != null)
							AsyncRunner.errorHandler.Invoke(ex);
					}
				});
			}
		}
		/** Run the task in a background thread */
		public static void RunBackground(Runner runner)
		{
			// Exceptions thrown here stay in the discarded task. No error handler sees them.
			System.Threading.Tasks.Task.Run(() => runner.Invoke());
		}
		/** Run the task on the GUI */
		public static void RunGUI(Runner runner)
		{
			RunGUI(runner, null);
		}
		/** Run the task on the GUI */
		public static void RunGUI(Runner runner, AsyncRunnerErrorHandler errorHandler)
		{
			Runner win = () =>
			{
				try
				{
					runner.Invoke();
				}
				catch (Exception ex)
				{
					if (errorHandler != null)
						errorHandler.Invoke(ex);
					else if (AsyncRunner.errorHandler != null)
						AsyncRunner.errorHandler.Invoke(ex);
				}
			};
			// Without a control, or when already on the UI thread, the runner is called directly.
			// In that case exceptions still go to the error handlers.
			if (_guiControl != null && _guiControl.InvokeRequired)
			{
				// Invoke blocks the caller until the UI thread has run the wrapper.
				_guiControl.Invoke(win);
			}
			else
			{
				win.Invoke();
			}
		}

		/** Run a set of background tasks */
		public static void Run(IEnumerable<RunInfo> task)
		{
			new Sequence().Add(task).Execute();
		}

		/** Create a new task in which a number of sub-tasks can be added + run */
		public static Sequence NewSequence()
		{
			return new Sequence();
		}

		private static Control _guiControl;
		private static AsyncRunnerErrorHandler errorHandler;
	}
}
