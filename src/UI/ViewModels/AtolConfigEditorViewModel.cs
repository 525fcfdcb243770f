/*
 * Binds the settings window to the editor model: AgentType converts between the config's nullable
 * value and its wrapper, where a null wrapper clears the value, and each read of SaveCommand gives
 * a new command that saves.
 */
using Plugin.App.UI.Base;
using Plugin.App.UI.Models;

namespace Plugin.App.UI.ViewModels
{
    public class AtolConfigEditorViewModel : BaseViewModel
    {
        public AtolConfigEditorModel EditorModel => (AtolConfigEditorModel)Model;

        public AgentTypeWrapper AgentType
        {
            get => new AgentTypeWrapper(EditorModel.Config.AgentType);
            set => EditorModel.Config.AgentType = value?.AgentType;
        }

        public RelayCommand SaveCommand => new RelayCommand(_ => EditorModel.Save());
    }
}
