/*
 * Serilog sink that renders each event with the given format provider and forwards it to
 * PluginContext.IikoLogger. Error maps to Error and passes the exception when there is one;
 * Information maps to Info; every other level, including Debug and Fatal, goes to Warn without the
 * exception.
 */
using Serilog.Core;
using Serilog.Events;
using System;

namespace Plugin.App.LogEventSinks
{
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;
        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage(_formatProvider);
            if (logEvent.Level == LogEventLevel.Error)
            {
                if (logEvent.Exception != null)
                    PluginContext.IikoLogger.Error(message, logEvent.Exception);
                else
                    PluginContext.IikoLogger.Error(message);
            }
            else if (logEvent.Level == LogEventLevel.Information)
            {
                PluginContext.IikoLogger.Info(message);
            }
            else
            {
                PluginContext.IikoLogger.Warn(message);
            }
        }
    }
}
