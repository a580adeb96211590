/*
 * Shows a help window: callers push a title and body text into two text blocks through write-only
 * properties, and the close button dismisses it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Bralafen.Properties;
using System.Windows.Markup;
using SelvaTor;


namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for SimpleHelpWndow.xaml
    /// </summary>
	public partial class SimpleHelpWndow : Window
    {
        

        /// <summary>
        /// Write-only. The text is kept only in the text block, so callers set it after
        /// construction and cannot read it back.
        /// </summary>
        public String HelpText
        {
            set
            {
                textBlockHelpText.Text = value;
            }
        }
        public String HelpTitle
        {
            set
            {
                textBlockHelpTitle.Text = value;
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
