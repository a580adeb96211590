/*
 * Asks for one line of text: the caller sets the prompt with setLabel, shows the window, then
 * reads Confirmed and Text. Text is copied from the box only on OK, and Confirmed stays false
 * unless OK is chosen.
 */
namespace CyvaRex.DialogBoxes
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Resources;
    

    /// <summary>
    /// Interaction logic for SimpleIputbox.xaml
    /// </summary>
    public partial class SimpleIputbox : Window
    {
        private bool _confirmed;
        private string _text;
        public bool Confirmed
        {
            get { return _confirmed; }
            set { _confirmed = value; }
        }
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public SimpleIputbox()
        {
            InitializeComponent();
            textBoxInput.Focus();
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            // Captured before Close() so the value stays readable after the window is gone.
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
                // Enter with empty or whitespace-only input, e.g. "   ", takes the cancel path,
                // leaving Confirmed false and Text unchanged; any other input confirms.
                if (String.IsNullOrWhiteSpace(textBoxInput.Text))
                    buttonCancel_Click(null,null);
                else
                    buttonOk_Click(null, null);
            }
        }
    }
}
