/*
 * Shows a help title and text, set through two write-only properties, and closes when its close
 * button is pressed.
 */
using System.Windows;
using System.Windows.Controls;


namespace SelvaTor
{


    /// <summary>
    /// Interaction logic for SimpleHelpWndow.xaml
    /// </summary>
    public partial class SimpleHelpWndow : Window
    {

        /// <summary>
        /// No getter: the value goes straight into the text block and can't be read back through
        /// this property.
        /// </summary>
        public string HelpText
        {
            set
            {
                this.textBlockHelpText.Text = value;
            }
        }
        public string HelpTitle
        {
            set {
                this.textBlockHelpTitle.Text = value;
            }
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
