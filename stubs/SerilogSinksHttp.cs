// Replacement for Serilog.Sinks.Http, which no registry here serves: POSTs each batch of events as a JSON array to one URL.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Json;

namespace Serilog {
    public static class HttpSinkExtensions {
        public static LoggerConfiguration Http(this LoggerSinkConfiguration loggerConfiguration, string requestUri) {
            // Takes only the URL, while the real Serilog.Sinks.Http extension also accepts
            // optional batching, formatter and HTTP client arguments. Here batching always uses
            // Serilog's default BatchingOptions.
            return loggerConfiguration.Sink(new HttpSink(requestUri), new BatchingOptions());
        }
    }

    internal sealed class HttpSink : IBatchedLogEventSink {
        private readonly JsonFormatter formatter = new JsonFormatter(closingDelimiter: "", renderMessage: true);
        private readonly HttpClient    client    = new HttpClient();
        private readonly string        requestUri;

        public HttpSink(string requestUri) {
            this.requestUri = requestUri;
        }

        public async Task EmitBatchAsync(IReadOnlyCollection<LogEvent> batch) {
            var payload   = new StringWriter();
            var separator = "[";
            foreach ( var logEvent in batch ) {
                payload.Write(separator);
                formatter.Format(logEvent, payload);
                separator = ",";
            }
            payload.Write(']');
            using var response = await client.PostAsync(requestUri, new StringContent(payload.ToString(), Encoding.UTF8, "application/json"));
            response.EnsureSuccessStatusCode();
        }
    }
}
