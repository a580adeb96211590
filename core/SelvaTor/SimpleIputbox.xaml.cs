/*
 * A small prompt for one line of text. The caller may set the label, then reads Confirmed after
 * the window closes and uses Text only when Confirmed is true. OK stores the box's text, while
 * Cancel leaves Text unchanged. Return chooses between them by whether the box holds anything
 * besides whitespace.
 */
using System.Windows;
using System.Windows.Input;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for SimpleIputbox.xaml
    /// </summary>
    public partial class SimpleIputbox : Window
    {
        public bool Confirmed { get; set; }

        /// <summary>
        /// Remains null unless OK (or Return on non-blank text) is used.
        /// </summary>
        public string Text { get; set; }

        public SimpleIputbox(string initialValue)
        {
            InitializeComponent();

            // A null, empty or whitespace initial value leaves the box at its XAML default.
            if(!string.IsNullOrWhiteSpace(initialValue))
            {
                this.textBoxInput.Text = initialValue;
            }
            

            this.textBoxInput.Focus();
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            this.Text = textBoxInput.Text;
            this.Confirmed = true;
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Confirmed = false;
            Close();
        }

        public void setLabel(string lbl)
        {
            this.textBlockLabel.Text = lbl;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // For example, Return on "   " acts as cancel, while " a " is returned with its
                // spaces intact.
                if (string.IsNullOrWhiteSpace(textBoxInput.Text))
                {
                    // The handlers are called directly with null arguments; neither one reads
                    // sender or e.
                    this.buttonCancel_Click(null,null);
                }
                else
                {
                    this.buttonOk_Click(null,null);
                }
            }
        }
    }
}
