using System;
using System.Drawing;           // Used for SystemIcons
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading; // Added for DispatchTimers
using System.Xml;               // Used for XmlTextWriter
using System.Xml.Xsl; 
using System.Management.Automation;
using System.Management.Automation.Remoting;
using System.Management.Automation.Runspaces;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;

namespace FenroNex
{
    public partial class MainWindow : Window
    {
        // Update the list with the AD groups configured in the given template
        private void populateGroups(SelvaTor.Template template)
        {
            // Clearing first stops groups from a previously chosen template from remaining in the
            // list.
            listBoxTemplate1SelectedGroups.Items.Clear();

            // Template 1
            SelvaTor.TemplateItem templateItem = template.getTemplateItem("UserConfig_ADGroup");

            string adgroups = (templateItem == null) ? "" : (string)templateItem.Value;

            // Split on an empty string returns one empty element, so a template without groups
            // still adds a single blank entry; names are not trimmed, so spaces after commas are
            // kept.
            string[] adItemArray = adgroups.Split(',');

            // Iterate through the array, populating the Add Template UI.
            foreach (string item in adItemArray)
            {
                // Duplicate names in the stored value are added again as separate entries.
                listBoxTemplate1SelectedGroups.Items.Add(item);
            }
        }
    }
}
