/*
 * Builds a window where each configurable item of another panel can be marked Required or Hidden,
 * and saves those choices. The constructor reads the section/panel tree from the UIConfigManger
 * singleton and creates an expander with a tab control per section and a tab per panel. It
 * recurses into sub-panels until each leaf panel gets a grid holding a label and two checkboxes
 * per item. The checkboxes start from the names saved in PersistSetting, and each carries its
 * UIItemConfig in Tag, so the handlers update the shared config flags. Hide changes apply at once
 * to the panel passed in, and Save rebuilds and stores both name lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SelvaTor.UICustomization;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for UICustomizations.xaml
    /// </summary>
    public partial class UICustomizations : Window
    {
        /// <summary>
        /// The panel whose controls or grid rows are shown or collapsed by the Hide checkboxes;
        /// every name lookup in Check_Checked searches under it.
        /// </summary>
        private Panel parentPael;
        UIConfigManger uIConfigManger = UIConfigManger.getInstance();
        /// <summary>
        /// InitializeComponent must run first, because initUiItemConfigs adds to expanderCOntainer,
        /// which the XAML creates.
        /// </summary>
        public UICustomizations(Panel topParentPanel, string title)
        {
            parentPael = topParentPanel;
            InitializeComponent();
            initUiItemConfigs();
            Title = title;
        }

        private void initUiItemConfigs()
        {
            foreach (var section in uIConfigManger.uICustomizationData.uIConfigSecitons)
            {
                Expander expander = new Expander();
                expander.Name = section.ExpanderName; // eg. expanderUserConfig 
                expander.Header = section.SectionTitle;  // eg. "Work Account Config, Work Account Mapping, ....
                expander.IsExpanded = true;
                this.expanderCOntainer.Children.Add(expander);

                TabControl outerTabcontrol = new TabControl();
                // This name is how TabControl_SelectionChanged finds the section's tab control
                // again, so each section needs a distinct TabControlName.
                outerTabcontrol.Name = section.TabControlName; // eg. tabUser . TabControlName is xaml.cs to find the control , Tab Name is shown on UI.
                outerTabcontrol.SelectionChanged += TabControl_SelectionChanged;
                expander.Content = outerTabcontrol;
                // each config panel corresponds to a tab page.
                foreach (var panel in section.uiConfigPanels)
                {
                    initCOnfigPanel(panel, outerTabcontrol);
                }
            }
        }
        /// <summary>
        /// Keeps the outer tab controls of all sections on the same index. The inequality check
        /// stops the loop: setting the index on another control raises this handler for that
        /// control, which finds every index already equal and changes nothing. The same index means
        /// the same tab only when the sections list their panels in the same order.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl tabControl = sender as TabControl;
            //when a tab change in one section, find all sections being displayed and change to the same tab for the display consistency.
            foreach (var section in uIConfigManger.uICustomizationData.uIConfigSecitons)
            {
                TabControl tc = Utility.FindItemByName(this, section.TabControlName) as TabControl;
                if (tc != null && tc != sender && tc.SelectedIndex != tabControl.SelectedIndex)
                {
                    tc.SelectedIndex = tabControl.SelectedIndex; // setting to the same tab as target tab;
                }
            }
        }

        /// <summary>
        /// Recursive. A panel that has SubPanels gets a nested tab control, and only leaf panels
        /// get a grid of checkboxes. SubPanels are nested to any depth here, and collectPanelData
        /// walks them to the same depth.
        /// </summary>
        private void initCOnfigPanel(UIItemConfigPanel panel, TabControl tabControl)
        {
            // Each panel becomes one tab. A panel with SubPanels shows only its sub-tabs, so any
            // uiItemConfigs on that panel itself get no checkboxes.
            TabItem tabItem = new TabItem();
            tabItem.Header = panel.PanelTitle;
            tabControl.Items.Add(tabItem);
            if (panel.SubPanels != null)
            {
                TabControl subTabControl = new TabControl();
                tabItem.Content = subTabControl;
                foreach (var subpanel in panel.SubPanels)
                {
                    initCOnfigPanel(subpanel, subTabControl);
                }
            }
            else
            {
                initUiConfigPanel(tabItem, panel);
            }

        }


        private void initUiConfigPanel(TabItem tabItem, UIItemConfigPanel uIItemConfigPanel)
        {

            // One column of 200 px for the label and two of 100 px for the checkboxes. Rows are a
            // fixed 23 px each.
            Grid grid = new Grid();
            tabItem.Content = grid;

            ColumnDefinition ctrlLabelColumn = new ColumnDefinition();
            ctrlLabelColumn.Width = new GridLength(200);
            grid.ColumnDefinitions.Add(ctrlLabelColumn);

            ColumnDefinition ctrlLabelColumn2 = new ColumnDefinition();
            ctrlLabelColumn2.Width = new GridLength(100);
            grid.ColumnDefinitions.Add(ctrlLabelColumn2);

            ColumnDefinition ctrlLabelColumn3 = new ColumnDefinition();
            ctrlLabelColumn3.Width = new GridLength(100);
            grid.ColumnDefinitions.Add(ctrlLabelColumn3);
            // headers plus 1 row for each control: label, required (checkbox), hide (checkbox)
            for (int i = 0; i < uIItemConfigPanel.uiItemConfigs.Length + 1; i++)
            {
                RowDefinition rowDefinition = new RowDefinition();
                rowDefinition.Height = new GridLength(23);
                grid.RowDefinitions.Add(rowDefinition);
            }
            // add header
            TextBlock controTextBlock = new TextBlock();
            // No row is set on the header blocks, so they fall in row 0 by default.
            controTextBlock.Text = "UI Control";
            Grid.SetColumn(controTextBlock, 0);
            controTextBlock.FontWeight = FontWeights.Bold;
            controTextBlock.TextWrapping = TextWrapping.Wrap;
            grid.Children.Add(controTextBlock);

            controTextBlock = new TextBlock();
            controTextBlock.Text = "Required";
            Grid.SetColumn(controTextBlock, 1);
            controTextBlock.FontWeight = FontWeights.Bold;
            controTextBlock.TextWrapping = TextWrapping.Wrap;
            grid.Children.Add(controTextBlock);

            controTextBlock = new TextBlock();
            controTextBlock.Text = "Hide";
            Grid.SetColumn(controTextBlock, 2);
            controTextBlock.FontWeight = FontWeights.Bold;
            controTextBlock.TextWrapping = TextWrapping.Wrap;
            grid.Children.Add(controTextBlock);

            PersistSetting pSetting = PersistSetting.getInstance();

            // UI customization Count Start At: Row 1
            int uiRowCount = 1;
            foreach (UIItemConfig config in uIItemConfigPanel.uiItemConfigs)
            {
                // control name
                controTextBlock = new TextBlock();
                controTextBlock.Text = config.TargetLabel;
                Grid.SetColumn(controTextBlock, 0);
                Grid.SetRow(controTextBlock, uiRowCount);
                controTextBlock.TextWrapping = TextWrapping.Wrap;
                grid.Children.Add(controTextBlock);
                // required checkbox
                CheckBox checkBox = new CheckBox();
                // The Required flag is always reset from the saved setting. The Hidden flag is
                // overwritten only when the item is listed, otherwise it keeps its earlier value.
                config.Required = false;
                // Matching is by config.Name against the saved list, so renaming an item drops its
                // saved state.
                if (pSetting.RequitedItems.Contains(config.Name))
                {
                    checkBox.IsChecked = true;
                    config.Required = true;
                }
                Grid.SetColumn(checkBox, 1);
                Grid.SetRow(checkBox, uiRowCount);
                grid.Children.Add(checkBox);
                checkBox.Tag = config;
                // The handlers are attached after IsChecked is set from the saved state, so
                // loading does not run them. As a result, Check_Checked's show/collapse logic does
                // not run while the grid is built.
                checkBox.Checked += RequiredCheck_Checked;
                checkBox.Unchecked += RequiredCheck_Checked;
                // hide checkbox
                checkBox = new CheckBox();
                // Only a true value is copied here. If the name is absent, Hidden keeps whatever
                // it held in memory before.
                if (pSetting.HiddenItems.Contains(config.Name))
                {
                    checkBox.IsChecked = true;
                    config.Hidden = true;
                }
                Grid.SetColumn(checkBox, 2);
                Grid.SetRow(checkBox, uiRowCount);
                grid.Children.Add(checkBox);
                checkBox.Tag = config;
                checkBox.Checked += this.Check_Checked;
                checkBox.Unchecked += this.Check_Checked;
                uiRowCount++;
            }

        }

        /// <summary>
        /// Runs on both Checked and Unchecked. It only copies the checkbox state into Required and
        /// clears any status message; it does not touch Hidden or the target controls.
        /// </summary>
        private void RequiredCheck_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            UIItemConfig uIItemConfig = checkBox.Tag as UIItemConfig;
            uIItemConfig.Required = checkBox.IsChecked.GetValueOrDefault();
            uistatusbar.Visibility = Visibility.Collapsed;
            UIMessageTextBlock.Text = "";
        }
        private void Check_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            UIItemConfig uIItemConfig = checkBox.Tag as UIItemConfig;
            // Setting IsChecked to false inside the Checked event raises Unchecked, which
            // re-enters this handler. On re-entry the item is still Required and the box is
            // already false, so the message is simply set again. Both passes then go on to show
            // the target.
            if (uIItemConfig.Required)
            {
                uIItemConfig.Hidden = false;
                checkBox.IsChecked = false;
                this.UIMessageTextBlock.Text = "You cannot hide a required field";
                this.uistatusbar.Visibility = Visibility.Visible;
            }
            else
            {
                uIItemConfig.Hidden = checkBox.IsChecked.GetValueOrDefault();
                this.uistatusbar.Visibility = Visibility.Collapsed;
                this.UIMessageTextBlock.Text = "";
            }

            if (!string.IsNullOrEmpty(uIItemConfig.GridName))
            {
                // Grid-based items are hidden by setting row heights to 0, not by changing
                // visibility, so the whole layout row collapses.
                Grid grid = Utility.FindItemByName(parentPael, uIItemConfig.GridName) as Grid;
                GridLength rowHeight = GridLength.Auto;
                // GridHeight gives the height a row returns to when un-hidden. "2*" becomes a star
                // length of 2, "40" becomes 40 pixels, and an empty value gives Auto.
                if (!string.IsNullOrEmpty(uIItemConfig.GridHeight))
                {
                    if (uIItemConfig.GridHeight.EndsWith("*"))
                    {
                        string val = uIItemConfig.GridHeight.Substring(0, uIItemConfig.GridHeight.Length - 1);
                        rowHeight = new GridLength(double.Parse(val), GridUnitType.Star);
                    }
                    else
                    {
                        rowHeight = new GridLength(double.Parse(uIItemConfig.GridHeight), GridUnitType.Pixel);
                    }
                }

                // GridRow is a zero-based index into the grid's RowDefinitions.
                grid.RowDefinitions[uIItemConfig.GridRow].Height = checkBox.IsChecked.GetValueOrDefault() ? new GridLength(0) : rowHeight;
                // GridRowSpan of 0 or 1 affects only GridRow. With GridRow 3 and GridRowSpan 2,
                // rows 3 and 4 change.
                if (uIItemConfig.GridRowSpan > 1)
                {
                    for (int rs = 1; rs < uIItemConfig.GridRowSpan; rs++)
                    {
                        grid.RowDefinitions[uIItemConfig.GridRow + rs].Height = checkBox.IsChecked.GetValueOrDefault() ? new GridLength(0) : rowHeight;
                    }
                }
            }
            else
            {
                // Used when GridName is empty. Each listed name is looked up under parentPael, and
                // names that are not found are skipped.
                foreach (var ctrlName in uIItemConfig.TargetControlName)
                {
                    var ctrl = Utility.FindItemByName(parentPael, ctrlName) as FrameworkElement;
                    if (ctrl != null)
                    {
                        ctrl.Visibility = (checkBox.IsChecked.GetValueOrDefault() ? Visibility.Collapsed : Visibility.Visible);
                    }
                }
            }


        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PersistSetting pSetting = PersistSetting.getInstance();

        }



        /// <summary>
        /// Closes without writing to PersistSetting. Flags already changed on the config objects
        /// are not reverted.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            PersistSetting pSetting = PersistSetting.getInstance();
            // Required Items
            IList<string> requiredItemMap = new List<string>();
            IList<string> hiddenItemMap = new List<string>();
            // The lists are rebuilt from the in-memory flags on every save and replace the saved
            // ones completely. Deeper levels of SubPanels are walked by collectPanelData.
            foreach (var section in uIConfigManger.uICustomizationData.uIConfigSecitons)
            {
                foreach (var panel in section.uiConfigPanels)
                {
                    if (panel.SubPanels != null)
                    {
                        foreach (var subpanel in panel.SubPanels)
                        {
                            collectPanelData(subpanel, requiredItemMap, hiddenItemMap);
                        }
                    }
                    else
                    {
                        collectPanelData(panel, requiredItemMap, hiddenItemMap);
                    }
                }

            }

            // Both lists are replaced as a whole and then written by SaveSetting before the window
            // closes.
            pSetting.RequitedItems = requiredItemMap;
            pSetting.HiddenItems = hiddenItemMap;
            pSetting.SaveSetting();
            this.Close();
        }

        /// <summary>
        /// go through all ui customizaton data to collect Required Items List and Hidden Items List for persist setting
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="requiredItemMap"></param>
        /// <param name="hiddenItemMap"></param>
        private void collectPanelData(UIItemConfigPanel panel, IList<string> requiredItemMap, IList<string> hiddenItemMap)
        {
            // Sub-panels at any depth are collected before this panel's own items. Unlike
            // initCOnfigPanel, items held by a nested panel that also has SubPanels are collected
            // too.
            if (panel.SubPanels != null)
            {
                foreach (var subpanel in panel.SubPanels)
                {
                    collectPanelData(subpanel, requiredItemMap, hiddenItemMap);
                }
            }
            // Panels without items are allowed and contribute nothing.
            if (panel.uiItemConfigs == null) return;
            foreach (var uiConfig in panel.uiItemConfigs)
            {
                // Required takes precedence: an item flagged both Required and Hidden is saved
                // only in the required list. On the next load its Hidden flag is not restored from
                // the saved hidden list.
                if (uiConfig.Required)
                {
                    requiredItemMap.Add(uiConfig.Name);
                }
                else if (uiConfig.Hidden)
                {
                    hiddenItemMap.Add(uiConfig.Name);
                }
            }
        }

        private void expanderEnvoronmentConfig_Expanded(object sender, RoutedEventArgs e)
        {

        }

        private void expanderUserConfig_Expanded(object sender, RoutedEventArgs e)
        {

        }
    }
    /// <summary>
    /// Settings for one customizable item. Name is the key stored in the saved lists; GridName, if
    /// set, selects row-based hiding, and otherwise TargetControlName is used.
    /// </summary>
    public class UIItemConfig
    {
        /// <summary>
        /// Only Name is set; the flags start false, the strings null and the numbers 0.
        /// </summary>
        public UIItemConfig(string name)
        {
            Name = name;
        }
        public bool Required { get; set; }
        public bool Hidden { get; set; }
        public string[] TargetControlName { get; set; }
        public string Name { get; set;}
        public string GridName { get; set; }
        public int GridRow { get; set; }
        public int GridRowSpan { get; set; }
        /// <summary>
        /// Text of the form "N*" is read as a star height and other text as pixels, both parsed
        /// with double.Parse; null or empty means Auto.
        /// </summary>
        public string GridHeight { get; set; }
        public string ValueFieldName { get; set; }
        public string TargetLabel { get; set; }
        /// <summary>
        /// Excluded from Newtonsoft.Json serialization and deserialization, so it is never written
        /// to JSON and never filled from it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public SectionUsage SectionUsage { get; set; }
    }
}
