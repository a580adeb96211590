/*
 * Displays a help title and text that the caller sets through write-only properties, and closes
 * when its button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZTerm.DialogBoxes
{
    /// <summary>
    /// Interaction logic for SimpleHelpWndow.xaml
    /// </summary>
    public partial class SimpleHelpWndow : Window
    {
        /// <summary>
        /// Setters write straight into text blocks that InitializeComponent creates, so they work
        /// any time after construction.
        /// </summary>
        public string HelpText { set { textBlockHelpText.Text = value; } }
        public string HelpTitle { set { textBlockHelpTitle.Text = value; } }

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
