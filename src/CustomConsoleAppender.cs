/*
 * Writes each log event to the console as its message and a newline, stripping any leading "[] "
 * first.
 */
using log4net.Appender;

using System;

class CustomConsoleAppender : ConsoleAppender
{
    public CustomConsoleAppender()
    {
        var patternLayout = new log4net.Layout.PatternLayout
        {
            ConversionPattern = "%message%newline"
        };
        patternLayout.ActivateOptions();
        Layout = patternLayout;
        ActivateOptions();
    }

    protected override void Append(log4net.Core.LoggingEvent loggingEvent)
    {
        var message = base.RenderLoggingEvent(loggingEvent);
        if (message.StartsWith("[] "))
        {
            // Drops exactly the three characters of "[] ", keeping the rest of the message.
            message = message.Substring(3);
        }
        Console.Write(message);
    }
}
