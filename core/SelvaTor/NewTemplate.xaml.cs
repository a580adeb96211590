using System.Windows;
using System.Windows.Controls;


namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for NewTemplate.xaml
    /// </summary>
    public partial class NewTemplate : Window
    {
        /// <summary>
        /// Only a constructor; the OK and Cancel buttons in the markup have no click handlers, so
        /// the dialog closes only by the window frame.
        /// </summary>
        public NewTemplate()
        {
            InitializeComponent();
        }
    }
}
