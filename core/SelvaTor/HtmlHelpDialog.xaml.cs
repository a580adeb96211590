/*
 * Shows a help page, loaded from an embedded HTML resource, in a WebBrowser control.
 */
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for HtmlHelpDialog.xaml
    /// </summary>
    public partial class HtmlHelpDialog : Window
    {
        public HtmlHelpDialog()
        {
            InitializeComponent();
            initHelpContent();
        }


        private void initHelpContent()
        {
            // The resource name is namespace-qualified, and the HTML is rendered from the string
            // itself with no file or URL behind it.
            var content = EmbededResourceLoader.loadResource("SelvaTor.docs.HelpContent.html");
            webBrowserHelp.NavigateToString(content);
        }
    }
}
