/*
 * Builds a window where the user marks each configured UI item as required or hidden, and hides
 * take effect immediately on controls in a panel supplied by the caller. For every section of the
 * shared customization tree, a new tab control goes into the section's named expander. Panels with
 * sub-panels become nested tab controls, and leaf panels become a grid of label, Required checkbox
 * and Hide checkbox. Checkbox handlers write flags onto the shared UIItemConfig objects, and Save
 * gathers them into the persisted lists. Top-level tab controls keep the same selected index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using System.Windows.Documents;
using BelneZo;
using SelvaTor.UICustomization;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for UICustomizations.xaml
    /// </summary>
    public partial class UICustomizations : Window
    {
        /// <summary>
        /// The Hide handler searches this panel by control name, so hiding applies there while the
        /// window is still open.
        /// </summary>
        private Panel parentPael;
        private UIConfigManger uIConfigManger = UIConfigManger.getInstance();

        /// <summary>
        /// InitializeComponent must run first, because initUiItemConfigs looks up the expanders
        /// declared in the window's markup by name.
        /// </summary>
        public UICustomizations(Panel topParentPanel)
        {
            this.parentPael = topParentPanel;
            InitializeComponent();
            initUiItemConfigs();

        }

        private void initUiItemConfigs()
        {
            foreach (var sec in uIConfigManger.uICustomizationData.uIConfigSecitons)
            {
                // Each section's ExpanderName must name an Expander in this window; otherwise de
                // is null and the Content assignment below throws.
                Expander de = this.FindItemByName(sec.ExpanderName) as Expander;
                TabControl tabControl = new TabControl();
                tabControl.Name = sec.TabControlName;
                tabControl.SelectionChanged += TabControl_SelectionChanged;
                de.Content = tabControl;

                foreach (var panel in sec.uiConfigPanels)
                {
                    initCOnfigPanel(panel, tabControl);
                }
            }
        }

        /// <summary>
        /// Copies the sender's SelectedIndex to every other section's tab control. Skipping targets
        /// already at that index ends the chain. For example, picking tab 2 in one section sets 2
        /// on the others; their handlers then find every control already at 2 and change nothing.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl src = sender as TabControl;
            foreach (var sec in uIConfigManger.uICustomizationData.uIConfigSecitons)
            {
                TabControl target = this.FindItemByName(sec.TabControlName) as TabControl;
                if (target != null && target != sender && target.SelectedIndex != src.SelectedIndex)
                {
                    target.SelectedIndex = src.SelectedIndex;
                }
            }

        }


        /// <summary>
        /// Adds one tab per panel. A panel with SubPanels gets a nested tab control filled by
        /// recursion, and its own uiItemConfigs are not displayed. A panel without SubPanels gets
        /// the item grid.
        /// </summary>
        private void initCOnfigPanel(UIItemConfigPanel panel, TabControl tabControl)
        {
            TabItem panelTabItem = new TabItem();
            panelTabItem.Header = panel.PanelTitle;
            tabControl.Items.Add(panelTabItem);
            if (panel.SubPanels != null)
            {
                TabControl subPanelsTabControl = new TabControl();
                panelTabItem.Content = subPanelsTabControl;
                foreach (UIItemConfigPanel subPanel in panel.SubPanels)
                {
                    initCOnfigPanel(subPanel, subPanelsTabControl);
                }
            }
            else
            {
                initUiConfigPanel(panelTabItem, panel);
            }
        }


        /// <summary>
        /// Builds three fixed columns (200, 100 and 100 pixels) and 23-pixel rows: one header row
        /// plus one row per item. uiItemConfigs must not be null. For example, 4 items give 5 rows,
        /// with headers in row 0 and items in rows 1 to 4.
        /// </summary>
        private void initUiConfigPanel(TabItem tabItem, UIItemConfigPanel uIItemConfigPanel)
        {

            Grid grid = new Grid();
            tabItem.Content = grid;

            ColumnDefinition coli = new ColumnDefinition();
            coli.Width = new GridLength(200);
            grid.ColumnDefinitions.Add(coli);

            coli = new ColumnDefinition();
            coli.Width = new GridLength(100);
            grid.ColumnDefinitions.Add(coli);

            coli = new ColumnDefinition();
            coli.Width = new GridLength(100);
            grid.ColumnDefinitions.Add(coli);

            for (int i = 0; i < uIItemConfigPanel.uiItemConfigs.Length + 1; i++)
            {
                RowDefinition roww = new RowDefinition();
                roww.Height = new GridLength(23);
                grid.RowDefinitions.Add(roww);
            }

            TextBlock title = new TextBlock();
            title.Text = "UI Control";
            Grid.SetColumn(title, 0);
            title.FontWeight = FontWeights.Bold;
            title.TextWrapping = TextWrapping.Wrap;
            grid.Children.Add(title);


            title = new TextBlock();
            title.Text = "Required";
            Grid.SetColumn(title, 1);
            title.FontWeight = FontWeights.Bold;
            title.TextWrapping = TextWrapping.Wrap;
            grid.Children.Add(title);


            title = new TextBlock();
            title.Text = "Hide";
            Grid.SetColumn(title, 2);
            title.FontWeight = FontWeights.Bold;
            title.TextWrapping = TextWrapping.Wrap;
            grid.Children.Add(title);

            PersistSetting setting = PersistSetting.getInstance();

            int currentRow = 1;
            foreach (var item in uIItemConfigPanel.uiItemConfigs)
            {
                TextBlock textbox = new TextBlock();
                textbox.Text = item.TargetLabel;
                Grid.SetColumn(textbox, 0);
                Grid.SetRow(textbox, currentRow);
                textbox.TextWrapping = TextWrapping.Wrap;
                grid.Children.Add(textbox);

                CheckBox requrieCheck = new CheckBox();
                // Flags are reloaded from the persisted lists whenever a window is built. Flags
                // left on the shared items by a window closed without saving are reset here.
                item.Required = setting.RequitedItems.Contains(item.Name);
                if (item.Required)
                {
                    // This is set before the handlers are attached below, so restoring the saved
                    // state runs no handler.
                    requrieCheck.IsChecked = true;
                }
                Grid.SetColumn(requrieCheck, 1);
                Grid.SetRow(requrieCheck, currentRow);
                grid.Children.Add(requrieCheck);
                requrieCheck.Tag = item;
                requrieCheck.Checked += RequiredCheck_Checked;
                requrieCheck.Unchecked += RequiredCheck_Checked;


                CheckBox hideCheck = new CheckBox();
                item.Hidden = setting.HiddenItems.Contains(item.Name);
                if (item.Hidden)
                {
                    // Because no handler runs for the restored state, opening the window does not
                    // change the target controls' visibility.
                    hideCheck.IsChecked = true;
                }
                Grid.SetColumn(hideCheck, 2);
                Grid.SetRow(hideCheck, currentRow);
                grid.Children.Add(hideCheck);
                hideCheck.Tag = item;
                hideCheck.Checked += Check_Checked;
                hideCheck.Unchecked += Check_Checked;

                currentRow++;

            }
        }


        /// <summary>
        /// Handles both Checked and Unchecked: copies the box state into Required and clears any
        /// warning. Checking Required leaves an already checked Hide box alone; Save settles that
        /// case, since Required takes precedence there.
        /// </summary>
        private void RequiredCheck_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox check = sender as CheckBox;

            UIItemConfig uIItemConfig = check.Tag as UIItemConfig;
            uIItemConfig.Required = check.IsChecked == true;

            this.uistatusbar.Visibility = Visibility.Collapsed;
            this.UIMessageTextBlock.Text = "";
        }


        /// <summary>
        /// Handles both Checked and Unchecked. For a required item the hide is refused: the flag is
        /// forced false, the box is unchecked and a warning is shown. Unchecking inside the handler
        /// raises Unchecked, which re-enters this method once. That pass takes the same branch with
        /// the box already false, so it raises nothing further.
        /// </summary>
        private void Check_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox check = sender as CheckBox;

            UIItemConfig uIItemConfig = check.Tag as UIItemConfig;
            var controlNames = uIItemConfig.TargetControlName;
            if (uIItemConfig.Required)
            {
                uIItemConfig.Hidden = false;
                check.IsChecked = false;
                this.UIMessageTextBlock.Text = "You cannot hide a required field";
                this.uistatusbar.Visibility = Visibility.Visible;
            }
            else
            {

                uIItemConfig.Hidden = check.IsChecked == true;
                this.uistatusbar.Visibility = Visibility.Collapsed;
                this.UIMessageTextBlock.Text = "";
            }


            // Reads the box after any forced uncheck, so a refused hide leaves the target controls
            // visible. Names not found in the parent panel are skipped, and TargetControlName must
            // not be null.
            foreach (var controlName in controlNames)
            {
                FrameworkElement control = parentPael.FindItemByName(controlName);
                if (control != null)
                    control.Visibility = check.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PersistSetting setting = PersistSetting.getInstance();
        }


        /// <summary>
        /// Closes without writing the persisted lists; visibility already changed in the parent
        /// panel stays as it is.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Rebuilds both persisted lists from the current flags, so names no longer in the tree
        /// drop out. Each item goes into at most one list, and Required takes precedence over
        /// Hidden.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {

            PersistSetting setting = PersistSetting.getInstance();

            IList<string> requiredItemMap = new List<string>();
            IList<string> hiddenItemMap = new List<string>();


            foreach (UIConfigSeciton sec in uIConfigManger.uICustomizationData.uIConfigSecitons)
            {
                foreach (var panel in sec.uiConfigPanels)
                {
                    // Deeper levels of SubPanels are walked by collectPanelData.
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
            setting.RequitedItems = requiredItemMap;
            setting.HiddenItems = hiddenItemMap;
            setting.SaveSetting();
            this.Close();

        }

        /// <summary>
        /// A panel with SubPanels contributes only through them, matching what initCOnfigPanel
        /// displays; leaf panels add their item names. For example, an item flagged both Required
        /// and Hidden goes into the required list only.
        /// </summary>
        private void collectPanelData(UIItemConfigPanel panel, IList<string> requiredItemMap, IList<string> hiddenItemMap)
        {
            if (panel.SubPanels != null)
            {
                foreach (var subpanel in panel.SubPanels)
                {
                    collectPanelData(subpanel, requiredItemMap, hiddenItemMap);
                }
                return;
            }
            foreach (UIItemConfig uiItem in panel.uiItemConfigs)
            {
                if (uiItem.Required)
                    requiredItemMap.Add(uiItem.Name);
                else if (uiItem.Hidden)
                    hiddenItemMap.Add(uiItem.Name);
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
    /// One configurable item read from the JSON resource. Name keys the persisted lists,
    /// TargetLabel is the text shown in the grid, and TargetControlName lists the parent-panel
    /// controls to hide. Required and Hidden are runtime flags set from the settings and the
    /// checkboxes.
    /// </summary>
    public class UIItemConfig
    {
        public UIItemConfig(String name)
        {
            this.Name = name;
        }

        public bool Required { set; get; }
        public bool Hidden { set; get; }
        public string[] TargetControlName { set; get; }
        public string Name { set; get; }
        public string ValueFieldName { set; get; }
        public string TargetLabel { set; get; }
    }
}
