/*
 * The settings window; ShowMessage shows the box through the window's dispatcher, so the model may
 * call it from any thread.
 */
using System.Windows;
using Plugin.App.UI.Base;
using Resto.Front.Api.UI;

namespace Plugin.App.UI.Views
{
    public partial class AtolConfigEditorView : Window, IView
    {
        public AtolConfigEditorView(IViewManager viewManager)
        {
            InitializeComponent();
        }

        public void ShowMessage(string body, string title) => Dispatcher.Invoke(() => MessageBox.Show(this, body, title));
    }
}
