/*
 * Base view model linked both ways to a BaseModel; SetModel sets Model, the model's ViewModel and
 * View, then calls InitializeViewModel.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Plugin.App.UI.Base
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public BaseModel Model { get; private set; }
        public IView View { get; private set; }

        public void SetModel(BaseModel model, IView view)
        {
            Model = model;
            Model.ViewModel = this;
            View = view;
            // Called last so that overrides can already use Model and View.
            InitializeViewModel();
        }

        public virtual void InitializeViewModel() { }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string prop = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
    }
}
