/*
 * Links the model, view model and view, shows the window, then calls model.Run; with ShowDialog,
 * Run starts only after the dialog closes, because ShowDialog blocks. The view must be a Window.
 */
using System.Windows;

namespace Plugin.App.UI.Base
{
    internal class MvvmFactory
    {
        public static void CreateWindow(BaseModel model, BaseViewModel viewModel, IView view, ViewMode viewMode)
        {
            viewModel.SetModel(model, view);
            (view as Window).DataContext = viewModel;

            model.OnSendMessage += (body, title) =>
            {
                view.ShowMessage(body, title);
            };

            if (viewMode == ViewMode.Show)
                view.Show();
            if (viewMode == ViewMode.ShowDialog)
            {
                view.ShowDialog();
            }

            model.Run();
        }
    }
}
