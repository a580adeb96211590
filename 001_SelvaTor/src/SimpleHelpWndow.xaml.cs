/*
 * Dialog showing a help title and text: callers set the write-only HelpTitle and HelpText
 * properties, which fill its two text blocks, and the close button shuts it.
 */
using System.Windows;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for SimpleHelpWndow.xaml
    /// </summary>
    public partial class SimpleHelpWndow : Window
    {
        public string HelpText { set { this.textBlockHelpText.Text = value; } }
        public string HelpTitle { set { this.textBlockHelpTitle.Text = value; } }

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
