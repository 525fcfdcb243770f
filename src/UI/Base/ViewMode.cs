/*
 * Chooses whether a view opens modeless or as a modal dialog.
 */
namespace Plugin.App.UI.Base
{
    public enum ViewMode
    {
        Show,
        ShowDialog,
    }
}
