/*
 * Builds a chain of actions, each marked to run on the GUI thread or on a worker thread, and runs
 * them one at a time through AsyncRunner. Execute saves a copy of the queue and starts
 * ExecuteNext. ExecuteNext takes the head node, runs it, and then schedules itself on a background
 * thread, so each action returns before the next one starts. While the chain runs, continueNode
 * marks the next queued node, and any action added from inside a running action goes in front of
 * it, which is how enumerator tasks unfold step by step. Abort, Continue and Reset share the abort
 * flag, the continue event and the saved queue.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	public class Sequence 
	{
		private static Logger log = Logger.GetLogger("Sequence");

		/// <summary>
		/// Set to true by the first ExecuteNext and cleared by Reset; while it is true, new nodes
		/// go in front of continueNode instead of at the end.
		/// </summary>
		private bool continueSet;
		private Node continueNode;
		private AutoResetEvent continueLock;
		private bool waitBeforeContinuing;

		private List<Node> mainSequence;
		/// <summary>
		/// Copy of the queue taken by Execute, so that Reset can restore the steps that ExecuteNext
		/// removed.
		/// </summary>
		private List<Node> runSequence;

		private int updateGUIDelayMillis;
		private bool abort;

		private AsyncRunnerErrorHandler errorHandler;
		public event AsyncRunnerErrorHandler Error
		{
			add
			{
				// Lock-free subscribe: if another thread changed the field between the read and
				// the CompareExchange, the loop retries with the value it found. The other
				// accessors below follow the same pattern.
				AsyncRunnerErrorHandler initialHandler = errorHandler;
				AsyncRunnerErrorHandler assumedHandler;

				do
				{
					assumedHandler = initialHandler;
					var newHandler = (AsyncRunnerErrorHandler)Delegate.Combine(assumedHandler, value);
					initialHandler = Interlocked.CompareExchange(ref errorHandler, newHandler, assumedHandler);
				} 
				while (initialHandler != assumedHandler);
			}
			remove
			{
				AsyncRunnerErrorHandler initialHandler = errorHandler;
				AsyncRunnerErrorHandler assumedHandler;

				do
				{
					assumedHandler = initialHandler;
					var newHandler = (AsyncRunnerErrorHandler)Delegate.Remove(assumedHandler, value);
					initialHandler = Interlocked.CompareExchange(ref errorHandler, newHandler, assumedHandler);
				} 
				while (initialHandler != assumedHandler);
			}
		}

		private Runner finishedHandler;
		public event Runner Finished
		{
			add
			{
				Runner initialHandler = finishedHandler;
				Runner assumedHandler;

				do
				{
					assumedHandler = initialHandler;
					var newHandler = (Runner)Delegate.Combine(assumedHandler, value);
					initialHandler = Interlocked.CompareExchange(ref finishedHandler, newHandler, assumedHandler);
				} 
				while (initialHandler != assumedHandler);
			}
			remove
			{
				Runner initialHandler = finishedHandler;
				Runner assumedHandler;

				do
				{
					assumedHandler = initialHandler;
					var newHandler = (Runner)Delegate.Remove(assumedHandler, value);
					initialHandler = Interlocked.CompareExchange(ref finishedHandler, newHandler, assumedHandler);
				} 
				while (initialHandler != assumedHandler);
			}
		}

		private AsyncActionTraceHandler traceHandler;
		public event AsyncActionTraceHandler Trace
		{
			add
			{
				AsyncActionTraceHandler initialHandler = traceHandler;
				AsyncActionTraceHandler assumedHandler;

				do
				{
					assumedHandler = initialHandler;
					var newHandler = (AsyncActionTraceHandler)Delegate.Combine(assumedHandler, value);
					initialHandler = Interlocked.CompareExchange(ref traceHandler, newHandler, assumedHandler);
				} 
				while (initialHandler != assumedHandler);
			}
			remove
			{
				AsyncActionTraceHandler initialHandler = traceHandler;
				AsyncActionTraceHandler assumedHandler;

				do
				{
					assumedHandler = initialHandler;
					var newHandler = (AsyncActionTraceHandler)Delegate.Remove(assumedHandler, value);
					initialHandler = Interlocked.CompareExchange(ref traceHandler, newHandler, assumedHandler);
				} 
				while (initialHandler != assumedHandler);
			}
		}

		public Sequence()
		{
			continueLock = new AutoResetEvent(false);
			mainSequence = new List<Node>();
			runSequence = new List<Node>();
		}

		public int UpdateGUIDelayMillis
		{
			get { return updateGUIDelayMillis; }
			set { updateGUIDelayMillis = value; }
		}

		public Sequence OnGuiThread(AsyncAction action)
		{
			return AddNode(true, action);
		}

		public Sequence OnWorkerThread(AsyncAction action)
		{
			return AddNode(false, action);
		}

		public Sequence WhenError(AsyncRunnerErrorHandler errorHandler)
		{
			if (errorHandler != null)
			{
				Error += errorHandler;
			}

			return this;
		}

		public Sequence WhenFinished(Runner finished)
		{
			if (finished != null)
			{
				Finished += finished;
			}
			return this;
		}

		public Sequence WriteTrace(string message, params object[] args)
		{
			// The message is formatted when this node runs, not when it is queued, and nothing is
			// written if no Trace handler exists at that time.
			return OnWorkerThread(seqn =>
			{
				if (seqn.traceHandler != null)
				{
					seqn.traceHandler(string.Format(message, args));
				}
			});
		}

		private Sequence AddNode(bool onGUI, AsyncAction action)
		{
			Node node = new Node();
			node.Actn = action;
			node.OnGUI = onGUI;
			// Keeps additions in call order. For example, while A runs with [B, C] queued,
			// continueNode is B. Adding X gives [X, B, C], and adding Y next gives [X, Y, B, C].
			if (continueSet && continueNode != null)
			{
				int index = mainSequence.IndexOf(continueNode);
				mainSequence.Insert(index, node);
			}
			else
			{
				mainSequence.Add(node);
			}
			return this;
		}

		public Sequence Add(Sequence sequence)
		{
			if (continueSet && continueNode != null)
			{
				int index = mainSequence.IndexOf(continueNode);
				// Inserts the other sequence's Node objects themselves, so both sequences refer to
				// the same nodes.
				mainSequence.InsertRange(index, sequence.mainSequence);
			}
			else
			{
				mainSequence.AddRange(sequence.mainSequence);
			}

			return this;
		}

		public Sequence Add(IEnumerable<RunInfo> task)
		{
			// The enumerator is driven by adding one node per yielded RunInfo, starting from the
			// RunInfo.OnGui() descriptor.
			Add(RunInfo.OnGui(), task.GetEnumerator());
			return this;
		}

		/// <summary>
		/// Queues the side steps a RunInfo asks for, then a node that advances the enumerator.
		/// Because they are inserted in front of continueNode, they run before whatever was queued
		/// after the current step.
		/// </summary>
		private Sequence Add(RunInfo runInfo, IEnumerator<RunInfo> task)
		{
			// Once aborted, the iterator is dropped; ExecuteNext sees the abort and raises the
			// finished callbacks.
			if (abort)
			{
				return this;
			}

			if (runInfo.Tasks != null)
			{
				Add(runInfo.Tasks);
			}

			if (runInfo.WaitHandle != null)
			{
				OnWorkerThread(seqn => runInfo.WaitHandle.WaitOne());
			}

			if (runInfo.SleepMillis > 0)
			{
				Sleep(runInfo.SleepMillis);
			}

			// The message is traced right away on the thread of the running node, not queued as a
			// step.
			if (runInfo.Message != null && traceHandler != null)
			{
				traceHandler(runInfo.Message);
			}

			if (runInfo.DoUpdateGUI)
			{
				UpdateGUI();
			}

			// The advancing node is not queued, so the enumerator is never moved on again.
			if (runInfo.Finished)
			{
				return this;
			}

			AddNode(runInfo.NextTaskOnGUI, seqn =>
			{
				// A null Current ends the task in the same way as the end of enumeration.
				if (task.MoveNext() && task.Current != null)
				{
					seqn.Add(task.Current, task);
				}
			});

			return this;
		}

		public Sequence Sleep(int millis) 
		{
			OnWorkerThread(seqn => { Thread.Sleep(millis); });
			return this;
		}

		public Sequence UpdateGUI()
		{
			OnWorkerThread(seqn => System.Windows.Forms.Application.DoEvents());
			// The pause after the message pump is the configurable UpdateGUIDelayMillis.
			Sleep(updateGUIDelayMillis);
			return this;
		}

		public bool WaitBeforeContinuing
		{
			get { return waitBeforeContinuing; }
			set { waitBeforeContinuing = value; }
		}

		public void Continue()
		{
			// An AutoResetEvent stays signalled until a wait consumes it, so a Continue that comes
			// before the wait still lets the next wait through.
			continueLock.Set();
		}

		private void Finish()
		{
			if (finishedHandler != null)
			{
				AsyncRunner.RunGUI(finishedHandler);
			}
		}

		public void Execute()
		{
			runSequence = new List<Node>(mainSequence);
			ExecuteNext();
		}

		private void ExecuteNext()
		{
			if (mainSequence.Count == 0 || abort)
			{
				Finish();
				return;
			}

			// From now on, nodes added by running actions are placed in front of continueNode.
			continueSet = true;

			Node node = mainSequence[0];
			mainSequence.RemoveAt(0);
			if (mainSequence.Count > 0)
			{
				continueNode = mainSequence[0];
			}
			else
			{
				continueNode = null;
			}

			AsyncRunner.Run(node.OnGUI, () =>
										{
											try
											{
												node.Actn(this);
												// The next step is chained on a background thread,
												// so the wait on continueLock does not run on the
												// GUI thread.
												AsyncRunner.RunBackground(() =>
												{
													if (waitBeforeContinuing)
													{
														continueLock.WaitOne();
														waitBeforeContinuing = false;
													}

													ExecuteNext();
												});
											}
											catch (Exception error)
											{
												// After an exception ExecuteNext is not called
												// again, so the chain stops and Finished is not
												// raised.
												if (errorHandler != null)
												{
													AsyncRunner.RunGUI(() => errorHandler(error));
												}
												log.Error(error);
											}
										});
		}

		public void Abort()
		{
			// Setting the event releases a pending continue wait. The current action still
			// completes, and the next ExecuteNext sees the flag and raises Finished.
			abort = true;
			continueLock.Set();
			if (traceHandler != null)
			{
				traceHandler("ABORTED");
			}
		}

		public void Reset()
		{
			continueSet = false;
			continueNode = null;
			// Uses a fresh event so that a signal left over from Continue or Abort does not carry
			// into the next run.
			continueLock = new AutoResetEvent(false);
			waitBeforeContinuing = false;
			mainSequence = new List<Node>(runSequence);
			abort = false;
		}

		/// <summary>
		/// One queued step: the action and whether AsyncRunner should run it on the GUI thread.
		/// </summary>
		private class Node
		{
			public AsyncAction Actn;
			public bool OnGUI;
		}
	}
}
