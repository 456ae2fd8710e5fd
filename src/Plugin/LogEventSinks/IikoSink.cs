/*
 * Serilog sink that renders each event's message and forwards it to the host's log, mapping Error
 * to Error (with the exception when one is attached), Information to Info, and every other level,
 * Fatal included, to Warn.
 */
using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;
using System;

namespace Plugin.LogEventSinks {
    public class IikoSink : ILogEventSink {
        readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider) {
            _formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent) {
            var logString = logEvent.RenderMessage(_formatProvider);
            if ( logEvent.Level == LogEventLevel.Error && logEvent.Exception != null ) {
                PluginContext.Log.Error(logString, logEvent.Exception);
            } else if ( logEvent.Level == LogEventLevel.Error ) {
                PluginContext.Log.Error(logString);
            } else if ( logEvent.Level == LogEventLevel.Information ) {
                PluginContext.Log.Info(logString);
            } else {
                PluginContext.Log.Warn(logString);
            }
        }
    }
}
