/*
 * Sets up the main window's starting state. Once the XAML controls exist, the constructor fills
 * the Office 365 mode, Azure environment, attribute name and attribute action lists and preselects
 * defaults. It then collapses every control that a UI customization item targets when that item's
 * name is in the persisted hidden list. Last, it takes the background worker from the window
 * resources and initializes the Azure environment.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows;
using System.Windows.Controls;
using SelvaTor.UICustomization;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Pending attribute modifications; as a set, an entry equal to one already held is not
        /// added again.
        /// </summary>
        private HashSet<AdAttributeModification> actionList = new HashSet<AdAttributeModification>();

        private ObservableCollectionEx<KeyValuePair<string, string>> _customAttributeMap = new ObservableCollectionEx<KeyValuePair<string, string>>();

        public ObservableCollectionEx<KeyValuePair<string, string>> CustomAttributeMap
        {
            get { return this._customAttributeMap; }
        }

        public MainWindow()
        {
            // This must run first, because it creates the named combo boxes filled below.
            InitializeComponent();
            comboBoxTemplate1Office365Mode.Items.Add("Full Provisioning");
            comboBoxTemplate1Office365Mode.Items.Add("Hybrid");
            // The default is selected by an equal string, so it must match an added item exactly.
            comboBoxTemplate1Office365Mode.SelectedItem = "Full Provisioning";

            comboBoxTemplate1Office365AzureEnvironment.Items.Add("AzureCloud");
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("AzureChinaCloud");
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("AzureGermanyCloud");
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("USGovernment");
            comboBoxTemplate1Office365AzureEnvironment.SelectedItem = "AzureCloud";

            foreach (AdUserProperty attribute in AdUserPropertyHelper.getModifiableAttributes())
            {
                comboBoxAdAttributeName.Items.Add(attribute.ToString());
            }

            // This adds one entry for each name defined by AdAttributeAction.
            foreach (var item in Enum.GetNames(typeof(AdAttributeAction)).ToList())
            {
                comboBoxAdAttributeAction.Items.Add(item);
            }
            this.customizeUiItems();

            // The worker is declared as a window resource; the cast throws if that resource has
            // another type.
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
            this.initOffice365AzureEnv(null);
        }

        private void customizeUiItems()
        {
            PersistSetting persistSetting = PersistSetting.getInstance();

            // With no persisted hidden list there is nothing to collapse, so the configuration
            // walk is skipped.
            if (persistSetting.HiddenItems == null)
            {
                return;
            }

            foreach (UIConfigSeciton item in UIConfigManger.getInstance().uICustomizationData.uIConfigSecitons)
            {
                foreach (UIItemConfigPanel panel in item.uiConfigPanels)
                {
                    // A panel with sub-panels is handled only through them, so the outer panel's
                    // own item configs are never checked.
                    if (panel.SubPanels != null)
                    {
                        foreach (UIItemConfigPanel subPanel in panel.SubPanels)
                        {
                            this.doCustustomPanelData(subPanel, persistSetting.HiddenItems);
                        }
                    }
                    else
                    {
                        this.doCustustomPanelData(panel, persistSetting.HiddenItems);
                    }
                }
            }
        }

        private void doCustustomPanelData(UIItemConfigPanel panel, IList<string> hiddenItemMap)
        {
            if (hiddenItemMap == null)
            {
                return;
            }

            foreach (UIItemConfig item in panel.uiItemConfigs)
            {
                // For example, if an item named in the hidden list targets two control names, each
                // control found in the window is collapsed and names not found are ignored.
                if (hiddenItemMap.Contains(item.Name))
                {
                    foreach (string controlName in item.TargetControlName)
                    {
                        FrameworkElement containedItem = Utility.FindItemByName(this, controlName);
                        if (containedItem != null)
                            containedItem.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        private void expander1_Expanded(object sender, RoutedEventArgs e)
        {

        }

        private void checkBoxExchangeHideFromGlobalAddressList_Checked(object sender, RoutedEventArgs e)
        {
            // Checking hide clears the unhide box so that both options are not set at once.
            this.checkBoxExchangeUnHideFromGlobalAddressList.IsChecked = false;
        }

        private void checkBoxFileRunCustomScripts_Checked(object sender, RoutedEventArgs e)
        {

        }
    }
}
