/*
 * Base for window models: it keeps a back-reference to its view model, raises messages that
 * MvvmFactory shows on the view, and forwards property changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices; 
using Newtonsoft.Json;
using System.Windows;

namespace Plugin.App.UI.Base
{
    public abstract class BaseModel : INotifyPropertyChanged
    {
        public delegate void MessageHandler(string body, string title);

        [JsonIgnore]
        public BaseViewModel ViewModel { get; set; }
        public event MessageHandler OnSendMessage;
        protected virtual void SendMessage(string body, string title) => OnSendMessage?.Invoke(body, title);

        internal virtual void Run()
        { }

        protected void Close()
        {
            var view = (Window) ViewModel.View;
            // Closes through the window's dispatcher so that code off the UI thread can call
            // Close; ViewModel must already be set by SetModel.
            view.Dispatcher.Invoke(() =>
            {
                view.Close();
            });
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string prop = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
            // Repeats the change on the view model, which is the window's DataContext, so bindings
            // on it refresh.
            ViewModel?.OnPropertyChanged(prop);
        }
    }
}
