/*
 * Code-behind that opens the Sno combo box drop-down from a button or from a press on its grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Plugin.App.UI.Controls
{
    public partial class SnoSelector : UserControl
    {
        public SnoSelector()
        {
            InitializeComponent();
        }

        private void ButtonDown_Click(object sender, RoutedEventArgs e)
        {
            snoCombobox.IsDropDownOpen = true;
        }

        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marked handled so the press goes no further to the combo box once the drop-down is
            // open.
            snoCombobox.IsDropDownOpen = true; e.Handled = true;
        }
    }
}
