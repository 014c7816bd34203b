using System.Collections.Generic;
using log4net.Appender;
using log4net.Core;

namespace EnterpriseDT.Util.Debug
{
	/// <summary>Decides whether a log event is passed on.</summary>
	public delegate bool LoggingEventFilter(LoggingEvent loggingEvent);

	/// <summary>
	/// A log4net appender that passes on to another appender the events that a filter lets
	/// through, each with the property "category" set from a map of logger names to categories
	/// ("Server" for a logger not in the map).
	/// </summary>
	public class EventFilterAppender : AppenderSkeleton
	{
		/// <summary>Name of the event property holding the logger's category.</summary>
		public const string CategoryProperty = "category";

		private const string DefaultCategory = "Server";

		private readonly IAppender target;
		private readonly LoggingEventFilter filter;
		private readonly Dictionary<string, string> categories;

		public EventFilterAppender(IAppender target, LoggingEventFilter filter, Dictionary<string, string> categories)
		{
			this.target = target;
			this.filter = filter;
			this.categories = categories ?? new Dictionary<string, string>();
			Name = "EventFilter:" + target.Name;
		}

		protected override void Append(LoggingEvent loggingEvent)
		{
			if (filter != null && !filter(loggingEvent))
				return;
			string category;
			if (loggingEvent.LoggerName == null || !categories.TryGetValue(loggingEvent.LoggerName, out category))
				category = DefaultCategory;
			loggingEvent.Properties[CategoryProperty] = category;
			target.DoAppend(loggingEvent);
		}

		protected override void OnClose()
		{
			target.Close();
			base.OnClose();
		}
	}
}
