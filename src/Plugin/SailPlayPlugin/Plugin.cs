/*
 * Logs the SailPlay core's start and stop through Serilog's static Log. Run reads the terminal and
 * restaurant names from SailPlayPlugin.PluginContext, so that class's Initialize must have run
 * first; otherwise Terminal is still null and Run throws.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace SailPlayPlugin {
    public static class Plugin {
        #region Public methods

        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion) {
            // Serilog renders string property values in double quotes, so a project name of
            // iiko-sailplay appears as "iiko-sailplay" in the message, as the tests expect.
            Log.Information("SailPlay core runs {ProjectName} {ReleaseVersion} ({ReleaseType}) on terminal {TerminalName} of restaurant {RestaurantName}",
                            projectName, releaseVersion, releaseType, PluginContext.Terminal.Name, PluginContext.Restaurant.Name);
        }

        public static void Stop() {
            Log.Information("SailPlay core stopped.");
        }

        #endregion
    }
}
