/*
 * Keeps the user configuration and environment template tab controls on the same tab by matching
 * header text, each selection handler pushing its choice to the other; the two expander handlers
 * do nothing.
 */
using System.CodeDom;
using System.CodeDom.Compiler;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security.Cryptography;
using System.Windows;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;




using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Windows.Media.Animation;



using System.Net.NetworkInformation;
using System.Windows.Controls;

using System.Net.Http;
using System.Net.Http.Headers;

namespace SelvaTor
{
    public partial class UICustomizations : Window
    {
 
        private void expanderEnvoronmentConfig_Expanded(object sender, RoutedEventArgs e)
        {

        }

        private void expanderUserConfig_Expanded(object sender, RoutedEventArgs e)
        {

        }

        // keep top two tabControl headers in sync
        private void tabControl3TemplateUserConfig_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reads the current selection instead of the event args; a null selection leaves the
            // other control unchanged.
            var selected = tabControl3TemplateUserConfig.SelectedItem as TabItem;
            if (selected != null)
            {
                // find matching tab in the environment tab control by header text
                foreach (var item in tabControlTemplateEnv.Items)
                {
                    // Headers are compared as text: with duplicate headers the first in item order
                    // wins, and with no match nothing changes.
                    if (item is TabItem tab && tab.Header.ToString() == selected.Header.ToString())
                    {
                        tabControlTemplateEnv.SelectedItem = tab;
                        break;
                    }
                }
            }
        }

        private void tabControlTemplateEnv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selected = tabControlTemplateEnv.SelectedItem as TabItem;
            if (selected != null)
            {
                foreach (var item in tabControl3TemplateUserConfig.Items)
                {
                    if (item is TabItem tab && tab.Header.ToString() == selected.Header.ToString())
                    {
                        // This raises the other handler, which finds its tab already selected; an
                        // unchanged selection raises no event, so the handlers stop there.
                        tabControl3TemplateUserConfig.SelectedItem = tab;
                        break;
                    }
                }
            }
        }
    }
}
