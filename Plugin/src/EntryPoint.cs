/*
 * Starts and stops the plugin inside the front host. The constructor builds a Serilog logger that
 * writes to Sentry and to the host sink, then initializes both plugin contexts and the view
 * session. It then starts the Ixtano and State modules, which both share the subscriptions stack.
 * A startup failure is only logged, and the steps after it are skipped. Dispose undoes this: it
 * stops both modules, disposes the subscriptions, shuts down the view session and flushes the
 * logger, with each step guarded so one failure does not skip the others.
 */
using Awesome.Iiko.ViewSession;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry;
using Sentry.Serilog;
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Plugin
{
    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Both Main.Run calls receive this stack, and Dispose pops it, so subscriptions are
        /// released in the reverse of the order they were pushed.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();

            try
            {
                // Runs first so Log.Logger is configured before ShowStartInfo writes through it.
                this.InitializeComponents();

                ViewSession.Initialize();

                Plugin.Ixtano.Main.Run(this.subscriptions);

                Plugin.State.Main.Run(this.subscriptions);

                this.ShowStartInfo();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private const string ProjectName = "iiko-ixtano";

        private const string ReleaseVersion = "0.5.49.7";

        private void ShowStartInfo()
        {
            try
            {
                // Warning matches the Sentry MinimumEventLevel, so this start line is sent to
                // Sentry as an event rather than kept only as a breadcrumb.
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", ProjectName, ReleaseVersion, "official");
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();

            Plugin.Ixtano.PluginContext.Initialize();
            Plugin.State.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", ProjectName)
                .Enrich.WithProperty("SourceName", "plugin")
                .Enrich.WithProperty("ReleaseVersion", ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", "official")
                .WriteTo.Sentry(options =>
                {
                    options.Dsn = "https://PUBLIC_KEY@sentry.example/49";
                    // With the levels below, Information and higher become breadcrumbs (up to 300
                    // are kept), while Warning and higher are sent as events.
                    options.SendDefaultPii = true;
                    options.StackTraceMode = StackTraceMode.Enhanced;
                    options.MaxBreadcrumbs = 300;
                    options.Environment = "official";
                    options.Release = ReleaseVersion;
                    options.MinimumBreadcrumbLevel = LogEventLevel.Information;
                    options.MinimumEventLevel = LogEventLevel.Warning;
                    options.DefaultTags.Add("ProjectName", ProjectName);
                    options.DefaultTags.Add("SourceName", "plugin");
                    options.DefaultTags.Add("ReleaseVersion", ReleaseVersion);
                    options.DefaultTags.Add("ReleaseType", "official");
                    // The host is queried while the logger is being configured, so an exception
                    // here would reach the constructor's catch before any module starts.
                    AddIikoTags(options);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        private static void AddIikoTags(SentrySerilogOptions options)
        {
            // These tags are attached to every Sentry event and identify the host agent, the
            // terminal and the restaurant.
            var hostAgentId = PluginContext.Operations.GetHostAgentId();
            options.DefaultTags.Add("HostAgentId", hostAgentId.ToString());

            var hostTerminal = PluginContext.Operations.GetHostTerminal();
            options.DefaultTags.Add("TerminalId", hostTerminal.Id.ToString());
            options.DefaultTags.Add("TerminalName", hostTerminal.Name);

            var hostRestaurant = PluginContext.Operations.GetHostRestaurant();
            options.DefaultTags.Add("RestaurantName", hostRestaurant.Name);
            options.DefaultTags.Add("DepartmentCode", hostRestaurant.DepartmentCode);
        }

        public void Dispose()
        {
            try
            {
                Plugin.Ixtano.Main.Stop();
            }
            catch (InvalidComObjectException)
            {
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            try
            {
                Plugin.State.Main.Stop();
            }
            catch (InvalidComObjectException)
            {
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Each subscription is popped before it is disposed, so one that throws is not retried
            // and the loop still empties the stack.
            while (this.subscriptions.Any())
            {
                try
                {
                    this.subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                }
                catch (Exception ex)
                {
                    PluginContext.Log.Error(ex.Message, ex);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Flushes buffered Serilog events, including those for Sentry. Only the host log below
            // is written after this point.
            Log.CloseAndFlush();

            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
