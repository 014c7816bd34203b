namespace Monitoring
{
	using EnterpriseDT.Net.FtpServer.Core;
	using Startup;
	using System;
	using System.Collections.Generic;

	internal class SiteMonitor
	{
		private System.Guid siteId;

		private int[,,] history;

		private int[,] currentCounts;

		private int nextSlot;

		private int lastSlot;

		private object syncLock;

		private static List<MonitorProtocol> protocols;

		private System.DateTime lastTimeReference;

		public System.Guid SiteID
		{
			get
			{
				return siteId;
			}
		}

		static SiteMonitor()
		{
			ModuleInitializer.Initialize();
			protocols = new List<MonitorProtocol>();
			MonitorProtocol[] array = (MonitorProtocol[]) Enum.GetValues(typeof(MonitorProtocol));
			MonitorProtocol[] array2 = array;
			foreach (MonitorProtocol monitorProtocol in array2)
			{
				// Any and COUNT are markers rather than real protocols; leaving them out keeps the
				// Any sum from reading an index outside the table.
				if (monitorProtocol != MonitorProtocol.Any && monitorProtocol != MonitorProtocol.COUNT)
				{
					protocols.Add(monitorProtocol);
				}
			}
		}

		internal SiteMonitor(System.Guid siteGUID_)
		{
			ModuleInitializer.Initialize();
			history = new int[100, (int) MonitorCounter.COUNT, 4];
			currentCounts = new int[(int) MonitorCounter.COUNT, 4];
			// With nextSlot at 0 the first Process writes slot 0 and sets lastSlot to it; until
			// then reads see slot 99, which is still zero.
			lastSlot = 99;
			syncLock = new object();
			siteId = siteGUID_;
		}

		internal void Process(System.DateTime timeReference)
		{
			lock (syncLock)
			{
				lastTimeReference = timeReference;
				for (int i = 0; i < (int) MonitorCounter.COUNT; i++)
				{
					for (int j = 0; j < 4; j++)
					{
						// Moves the counts of the interval just ended into the ring slot and
						// zeroes them, so each slot holds one interval's totals.
						history[nextSlot, i, j] = currentCounts[i, j];
						currentCounts[i, j] = 0;
					}
				}
				lastSlot = nextSlot;
				nextSlot = (nextSlot + 1) % 100;
			}
		}

		public void Increment(MonitorCounter counter_, MonitorProtocol protocol_)
		{
			Add(counter_, protocol_, 1);
		}

		public void Add(MonitorCounter counter_, MonitorProtocol protocol_, int amount_)
		{
			lock (syncLock)
			{
				// Counter and protocol values index the table directly, so they must stay below 9
				// and 4.
				ref int reference = ref currentCounts[(int) counter_, (int) protocol_];
				reference += amount_;
			}
		}

		public MonitorData GetData(System.DateTime timeFrom_, MonitorSpec[] specs_)
		{
			lock (syncLock)
			{
				Dictionary<int, int[]> dictionary = new Dictionary<int, int[]>();
				// Window length in 5-second slots since timeFrom_, capped at the 100 stored slots;
				// e.g. 12.4 s gives 2.48, so the loop runs i = 0..2. A timeFrom_ in the future
				// gives a negative value and an empty result.
				double num = ((System.DateTime.Now - timeFrom_).TotalMilliseconds / 5000.0);
				if (num > 100.0)
				{
					num = 100.0;
				}
				for (int i = 0; i < num; i++)
				{
					// Walks back from lastSlot, oldest first; adding 100 once is enough because
					// the window never exceeds 100 slots.
					int num2 = lastSlot - (int) num + i;
					if (num2 < 0)
					{
						num2 += 100;
					}
					int[] array = new int[specs_.Length];
					for (int j = 0; j < specs_.Length; j++)
					{
						MonitorProtocol protocol = specs_[j].Protocol;
						if (protocol != MonitorProtocol.Any)
						{
							array[j] = history[num2, (int) specs_[j].Counter, (int) protocol];
							continue;
						}
						array[j] = 0;
						// Any has no column of its own, so it is summed over every real protocol
						// collected in the static constructor.
						foreach (MonitorProtocol item in protocols)
						{
							array[j] += history[num2, (int) specs_[j].Counter, (int) item];
						}
					}
					// Key is the slot's offset in milliseconds before now, negative and in 5000
					// steps; e.g. num 3 gives keys -15000, -10000, -5000.
					dictionary[-((int) num - i) * 5000] = array;
				}
				MonitorData monitorData = new MonitorData(lastTimeReference);
				monitorData.AddData(siteId, specs_, dictionary);
				return monitorData;
			}
		}
	}
}
