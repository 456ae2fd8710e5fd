/*
 * Host plugin entry point that, on construction, configures Serilog, initializes the SailPlay
 * plugin context and view session, then starts the plugin, which receives a shared stack for its
 * disposable subscriptions. Dispose reverses this: it stops the plugin, disposes the subscriptions
 * newest first, shuts the view session down and flushes Serilog. Both paths catch errors and
 * report them through the host's own log, so one failing step does not block the remaining
 * cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Organization;
using Sentry;
using Sentry.Serilog;
using Serilog;
using Serilog.Events;

namespace Plugin {
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin {
        #region Private fields

        /// <summary>
        /// Filled through SailPlayPlugin.Plugin.Run; a stack, so Dispose releases subscriptions in
        /// reverse order of registration.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        #endregion

        #region Constructor

        public EntryPoint() {
            subscriptions = new Stack<IDisposable>();

            // Startup exceptions are caught so the constructor never throws; the error goes to the
            // host log, which still works if Serilog setup itself failed.
            try {
                InitializeComponents();

                ViewSession.Initialize();

                SailPlayPlugin.Plugin.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
                
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
                
            } catch (Exception e) {
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents() {
            // The logger is set up first so the context initialization and plugin run that follow
            // can already log through Serilog.
            InitializeLogger();

            SailPlayPlugin.PluginContext.Initialize();
        }

        private static void InitializeLogger() {
            var builder = new LoggerConfiguration()
                          .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                          .Enrich.WithProperty("SourceName", Consts.SourceName)
                          .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                          .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                          .WriteTo.Http(Consts.ElkUrl)
                          .WriteTo.Sentry(
                                          item => {
                                              item.Dsn                  = Consts.SentryDsn;
                                              item.SendDefaultPii       = true;
                                              item.StackTraceMode       = StackTraceMode.Enhanced;
                                              item.MaxBreadcrumbs       = 100;
                                              item.Environment          = Consts.ReleaseType;
                                              item.Release              = Consts.ReleaseVersion;
                                              // Warning and above become Sentry events, while
                                              // Information and above are kept as up to 100
                                              // breadcrumbs attached to them.
                                              item.MinimumBreadcrumbLevel = LogEventLevel.Information;
                                              item.MinimumEventLevel    = LogEventLevel.Warning;
                                              item.DefaultTags.Add("ProjectName", Consts.ProjectName);
                                              item.DefaultTags.Add("SourceName", Consts.SourceName);
                                              item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                                              item.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                                              // Adds host terminal and restaurant tags, so this
                                              // configuration needs the host Operations API to be
                                              // reachable.
                                              AddIikoTags(item);
                                          }
                                         )
                          .WriteTo.IikoSink();
            // Replaces the global logger used by Log.Warning above and by Log.CloseAndFlush in
            // Dispose.
            Log.Logger = builder.CreateLogger();
        }

        private static void AddIikoTags(SentrySerilogOptions item) {
            ITerminal hostTerminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", hostTerminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", hostTerminal.Name);
            IRestaurant hostRestaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", hostRestaurant.Name);
            item.DefaultTags.Add("DepartmentCode", hostRestaurant.DepartmentCode);
        }

        #endregion

        #region Public methods

        public void Dispose() {
            // The plugin is stopped before its subscriptions are disposed;
            // InvalidComObjectException is ignored because the host client may already be gone.
            try {
                SailPlayPlugin.Plugin.Stop();
            } catch (InvalidComObjectException) {
                // Если клиент уже закрылся.
            } catch (Exception e) {
                PluginContext.Log.Error(e.Message, e);
            }

            // Each Dispose has its own try, so one failing subscription does not leave the rest
            // undisposed.
            while (subscriptions.Any()) {
                try {
                    subscriptions.Pop().Dispose();
                } catch (InvalidComObjectException) {
                    // Если клиент уже закрылся.
                } catch (Exception e) {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try {
                ViewSession.Shutdown();
            } catch (Exception e) {
                PluginContext.Log.Error(e.Message, e);
            }

            // Sends pending events to the sinks before the final message, which goes straight to
            // the host log because Serilog is closed by then.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }

        #endregion
    }
}
