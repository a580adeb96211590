/*
 * Shows a list of error messages in a window. The list control gets the caller's list as its
 * DataContext, and OK closes the window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for ErrorMessageView.xaml
    /// </summary>
    public partial class ErrorMessageView : Window
    {
        Label lblMessage = new Label();
        public ErrorMessageView(List<string> RequiredFieldMessages)
        {
            InitializeComponent();
            // The messages are bound as data rather than copied in item by item.
            this.lstErrorMessages.DataContext = RequiredFieldMessages;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
