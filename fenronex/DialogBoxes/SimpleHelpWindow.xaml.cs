/*
 * Shows help text in a small window: callers set the write-only HelpTitle and HelpText properties,
 * which write straight into text blocks created by InitializeComponent, and the close button
 * closes it.
 */
using System.Windows;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for SimpleHelpWndow.xaml
    /// </summary>
    public partial class SimpleHelpWndow : Window
    {
        public string HelpText
        {
            set { textBlockHelpText.Text = value; }
        }

        public string HelpTitle
        {
            set { textBlockHelpTitle.Text = value; }
        }

        public SimpleHelpWndow()
        {
            InitializeComponent();
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
