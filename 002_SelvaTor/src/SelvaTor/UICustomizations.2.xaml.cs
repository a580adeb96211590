/*
 * Code-behind for a WPF window that leaves its first tab selected once a group box loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    public partial class UICustomizations : Window
    {
        public UICustomizations()
        {
            InitializeComponent();
        }

        private void groupBoxUAD_Loaded(object sender, RoutedEventArgs e)
        {
            // Tab 2 is selected only briefly, because the next line makes tab 1 the final
            // selection.
            groupBoxADTab2.IsSelected = true;
            groupBoxADTab1.IsSelected = true;
        }
    }
}
