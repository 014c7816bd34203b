/*
 * Describes one instruction that an iterator task yields to tell a Sequence how to schedule its
 * next step. The instruction covers whether the step runs on the GUI thread and whether GUI events
 * are pumped. It can also carry a handle to wait on, a sleep time, nested tasks, a trace message,
 * or an order to finish. Both constructors are private, so the static factories are the only way
 * to build one, and each sets a fixed mix of flags.
 */
using System.Collections.Generic;
using System.Threading;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	public class RunInfo 
	{
		private bool nextTaskOnGUI = true;
		private bool updateGUI;
		private bool waitBeforeContinuing;
		private string message;
		private IEnumerable<RunInfo> tasks;
		private bool finished;
		private WaitHandle waitHandle;
		private int sleepMillis;

		private RunInfo(bool nextTaskOnGUI, bool updateGUI, bool waitBeforeContinuing, IEnumerable<RunInfo> tasks, bool finish, WaitHandle waitHandle) 
			: this(nextTaskOnGUI, updateGUI, waitBeforeContinuing, tasks, finish, waitHandle, 0)
		{
		}

		private RunInfo(bool nextTaskOnGUI, bool updateGUI, bool waitBeforeContinuing, IEnumerable<RunInfo> tasks, bool finish, WaitHandle waitHandle, int sleepMillis, string message = null, params object[] args)
		{
			this.nextTaskOnGUI = nextTaskOnGUI;
			this.updateGUI = updateGUI;
			this.waitBeforeContinuing = waitBeforeContinuing;
			// The message is formatted once here, so Message holds the final text; a null message
			// gives null and the args are ignored.
			this.message = message != null ? string.Format(message, args) : null;
			this.tasks = tasks;
			this.finished = finish;
			this.waitHandle = waitHandle;
			this.sleepMillis = sleepMillis;
		}


		public bool NextTaskOnGUI
		{
			get { return nextTaskOnGUI; }
		}

		public bool DoUpdateGUI
		{
			get { return updateGUI; }
		}

		public WaitHandle WaitHandle
		{
			get { return waitHandle; }
		}

		public int SleepMillis
		{
			get { return sleepMillis; }
		}

		public IEnumerable<RunInfo> Tasks
		{
			get { return tasks; }
		}

		public string Message
		{
			get { return message; }
		}

		public bool Finished
		{
			get { return finished; }
		}

		public static RunInfo OnGui()
		{
			return new RunInfo(true, false, false, null, false, null);
		}

		public static RunInfo OnWorker()
		{
			return new RunInfo(false, false, false, null, false, null);
		}

		public static RunInfo UpdateGUI()
		{
			return new RunInfo(true, true, false, null, false, null);
		}

		public static RunInfo WaitFor(WaitHandle waitHandle)
		{
			// Sequence answers this by queuing a worker-thread step that blocks on the handle
			// before the iterator is advanced again.
			return new RunInfo(true, false, true, null, false, waitHandle);
		}

		public static RunInfo Sleep(int millis)
		{
			// This also sets the update flag, so Sequence sleeps for millis and then pumps GUI
			// events and applies its own update delay.
			return new RunInfo(true, true, false, null, false, null, millis);
		}

		public static RunInfo Run(IEnumerable<RunInfo> task)
		{
			return new RunInfo(true, false, false, task, false, null);
		}

		public static RunInfo Trace(string message, params object[] args)
		{
			return new RunInfo(true, false, false, null, false, null, 0, message, args);
		}

		public static RunInfo Finish()
		{
			// Only this factory sets finished, and Sequence stops advancing the iterator when it
			// sees it.
			return new RunInfo(false, false, false, null, true, null);
		}
	}
}
