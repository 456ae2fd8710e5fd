// Replacement for Sentry.Serilog, which no registry here serves: a Serilog sink that hands events on to the served Sentry SDK.
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog {
    /// <summary>
    /// Both default to Verbose here, so every event is captured. Sentry.Serilog defaults them to
    /// Information and Error.
    /// </summary>
    public class SentrySerilogOptions : SentryOptions {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }
        public LogEventLevel MinimumEventLevel      { get; set; }
    }

    public static class SentrySinkExtensions {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration, Action<SentrySerilogOptions> configure) {
            var options = new SentrySerilogOptions();
            configure(options);
            return loggerConfiguration.Sink(new SentrySink(options));
        }
    }

    internal sealed class SentrySink : ILogEventSink, IDisposable {
        private readonly SentrySerilogOptions options;
        private readonly IDisposable          sdk;

        public SentrySink(SentrySerilogOptions options) {
            this.options = options;
            sdk          = SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent) {
            var message = logEvent.RenderMessage();
            // Serilog's levels run from Verbose to Fatal, Sentry's from Debug to Fatal, its breadcrumbs' one below.
            var level = (SentryLevel)Math.Max(0, (int)logEvent.Level - 1);
            if ( logEvent.Level >= options.MinimumEventLevel ) {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message, Level = level });
            } else if ( logEvent.Level >= options.MinimumBreadcrumbLevel ) {
                SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)(level - 1));
            }
        }

        public void Dispose() {
            sdk.Dispose();
        }
    }
}
