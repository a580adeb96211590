/*
 * Asks for one line of text under a label set through setLabel. OK stores the text and sets
 * Confirmed; Cancel only clears Confirmed and leaves Text unchanged, so callers should check
 * Confirmed before reading Text.
 */
using System.Windows;
using System.Windows.Input;

namespace SelvaTor
{
    public partial class SimpleIputbox : Window
    {
        public bool Confirmed { get; set; }
        public string Text { get; set; }

        public SimpleIputbox()
        {
            InitializeComponent();

            textBoxInput.Focus();
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        { 
            Text = textBoxInput.Text;
            Confirmed = true;
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Confirmed = false;
            Close();
        }

        public void setLabel(string lbl)
        {
            textBlockLabel.Text = lbl;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter on blank or whitespace-only input counts as Cancel, so Enter never
                // confirms empty text; the OK button still can.
                if (string.IsNullOrWhiteSpace(textBoxInput.Text))
                {
                    buttonCancel_Click(null, null);
                }
                else
                {
                    buttonOk_Click(null, null);
                }
            }
        }
    }
}
