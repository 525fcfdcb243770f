/*
 * Starts the plug-in: the constructor puts the front's services, a logger, the loaded config and
 * an ATOL client built from it into the static PluginContext, and only then creates the
 * processors, which read that shared state. Dispose disposes each processor in the order it was
 * created.
 */
using System;
using System.Collections.Generic;
using Plugin.App.Helpers;
using Plugin.App.LogEventSinks;
using Plugin.App.Processors;
using Resto.Front.Api;
using Serilog;

namespace Plugin.App
{
    /// <summary>
    /// The class the front program loads. Disposing it removes the buttons and the order watcher.
    /// </summary>
    public sealed class AtolPlugin : IFrontPlugin
    {
        private readonly List<IDisposable> processors;

        public AtolPlugin(IOperationService operations, IIntegrationService integration, ILog log)
        {
            PluginContext.Operations = operations;
            PluginContext.Integration = integration;
            PluginContext.IikoLogger = log;
            PluginContext.Logger = new LoggerConfiguration().WriteTo.Sink(new IikoSink(null)).CreateLogger();
            // This must come before the processors are created: a subscription can fire at once,
            // and OrderProcessor reads PluginContext.Config on each change.
            PluginContext.SetConfig(ConfigLoader.ConfigLoad());
            processors = new List<IDisposable> { new AtolConfigEditProcessor(), new PrintCheckProcessor(), new OrderProcessor() };
        }

        public void Dispose() => processors.ForEach(processor => processor.Dispose());
    }
}
