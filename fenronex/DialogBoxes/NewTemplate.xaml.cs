using System.Windows;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for NewTemplate.xaml
    /// </summary>
    public partial class NewTemplate
    {
        /// <summary>NewTemplate
        /// </summary>
        public NewTemplate()
        {
            // Loads the XAML layout; the OK and Cancel buttons rely on IsDefault and IsCancel
            // rather than click handlers.
            InitializeComponent();
        }
    }
}
