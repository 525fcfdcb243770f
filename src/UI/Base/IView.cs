/*
 * What a view offers: a modeless show, a modal dialog, a message.
 */
namespace Plugin.App.UI.Base
{
    public interface IView
    {
        void Show();
        bool? ShowDialog();
        void ShowMessage(string body, string title);
    }
}
