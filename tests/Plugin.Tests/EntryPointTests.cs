/*
 * xUnit tests that start the plug-in through the example host and check what ConsoleLog writes to
 * a redirected console. They cover a normal start and stop, a host call that fails during
 * construction, and the level mapping of the IikoSink logger extension.
 */
using System;
using System.IO;
using Awesome.Iiko.ViewSession;
using Example;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;
using Serilog;
using Serilog.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin.Tests {
    public class EntryPointTests {
        private readonly StringWriter console = new StringWriter();

        /// <summary>
        /// xUnit creates a new instance for each test, so each test redirects Console.Out to its
        /// own empty writer.
        /// </summary>
        public EntryPointTests() {
            Console.SetOut(console);
        }

        [Fact]
        public void StartsAndStops() {
            var entryPoint = Program.Start("Till 1", "Cafe", "D01");
            Assert.True(ViewSession.IsOpen);

            entryPoint.Dispose();
            Assert.False(ViewSession.IsOpen);
            // Program.Start installs ConsoleLog, which supplies the level prefixes. The names are
            // quoted because Serilog renders string properties in double quotes.
            Assert.Equal("INFO SailPlay core runs \"iiko-sailplay\" \"8.4.10\" (\"dev\") on terminal \"Till 1\" of restaurant \"Cafe\"\n"
                         + "WARN Start project:\"iiko-sailplay\", version:\"8.4.10\", env:\"dev\"\nINFO SailPlay core stopped.\nINFO Plugin stopped.\n", Output());
        }

        [Fact]
        public void FailedStartIsLoggedAndStopStillRuns() {
            PluginContext.Log        = new ConsoleLog();
            // GetHostRestaurant throws, so constructing EntryPoint must log the error rather than
            // let the exception escape, and Dispose must still log the stop.
            PluginContext.Operations = new NoRestaurant();

            var entryPoint = new EntryPoint();
            Assert.StartsWith("ERROR No restaurant\n", Output());

            entryPoint.Dispose();
            Assert.EndsWith("INFO Plugin stopped.\n", Output());
        }

        [Theory]
        [InlineData(LogEventLevel.Error, true, "ERROR Event 1\nSystem.InvalidOperationException: Failed\n")]
        [InlineData(LogEventLevel.Error, false, "ERROR Event 1\n")]
        [InlineData(LogEventLevel.Information, false, "INFO Event 1\n")]
        [InlineData(LogEventLevel.Warning, false, "WARN Event 1\n")]
        public void IikoSinkWritesAtTheMatchingLevel(LogEventLevel level, bool withException, string expected) {
            PluginContext.Log = new ConsoleLog();
            using ( var logger = new LoggerConfiguration().WriteTo.IikoSink().CreateLogger() ) {
                logger.Write(level, withException ? new InvalidOperationException("Failed") : null, "Event {Number}", 1);
            }
            Assert.Equal(expected, Output());
        }

        /// <summary>
        /// Console.WriteLine ends lines with Environment.NewLine, which is \r\n on Windows.
        /// Normalising to \n keeps the expected strings the same on every platform.
        /// </summary>
        private string Output() => console.ToString().Replace(Environment.NewLine, "\n");

        private sealed class NoRestaurant : IOperationService {
            public ITerminal GetHostTerminal() => new Terminal(Guid.NewGuid(), "Till 1");

            public IRestaurant GetHostRestaurant() => throw new InvalidOperationException("No restaurant");
        }
    }
}
