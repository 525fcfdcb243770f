/*
 * Code-behind for a control whose popup opens from a button or from a press anywhere on its grid.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Plugin.App.UI.Controls
{
    public partial class PaySystemSelector : UserControl
    {
        public PaySystemSelector()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = true;
        }

        private async void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            popup.IsOpen = true;
            // StaysOpen stays true for 500 ms so the same mouse press is not taken as an outside
            // click that would close the popup.
            popup.StaysOpen = true;
            await Task.Delay(500);
            popup.StaysOpen = false;
        }
    }
}
