/*
 * Adds a plugins-menu button that opens the settings editor window, and removes the button when
 * disposed.
 */
using Plugin.App.UI.Base;
using Plugin.App.UI.ViewModels;
using Plugin.App.UI.Views;
using System;
using System.Threading;
using Plugin.App.UI.Models;

namespace Plugin.App.Processors
{
    internal class AtolConfigEditProcessor : IDisposable
    {
        private readonly IDisposable subscription;
        internal AtolConfigEditProcessor()
        {
            subscription = PluginContext.Operations.AddButtonToPluginsMenu("Конфигурация Атол", Edit);
        }

        private void Edit((Resto.Front.Api.UI.IViewManager viewManager, Resto.Front.Api.IReceiptPrinter printer) arg)
        {
            // The window gets its own STA thread because WPF windows require one; Join then blocks
            // the menu callback until the dialog closes.
            var thread = new Thread(() =>
            {
                try
                {
                    MvvmFactory.CreateWindow(new AtolConfigEditorModel(), new AtolConfigEditorViewModel(), new AtolConfigEditorView(arg.viewManager), ViewMode.ShowDialog);
                }
                catch (Exception e)
                {
                    // Caught and logged here because an unhandled exception on a new thread would
                    // end the process.
                    PluginContext.Logger.Error(e, e.Message);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
           
        }


        public void Dispose()
        {
            subscription.Dispose();
        }
    }
}
