/*
 * Edits the custom macro mappings held by MacroManager. The list is loaded once in the
 * constructor, Add and Delete change it in memory, and PersistSetting.saveCustomMacroMapping
 * writes it out after each delete and when Done is clicked. Additions are written only by one of
 * those two later actions, so closing the window any other way leaves them unsaved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for CustomMacroMapping.xaml
    /// </summary>
    public partial class CustomMacroMapping : Window
    {

        private ObservableCollectionEx<CustomMacroMap> customMacroMap = new ObservableCollectionEx<CustomMacroMap>();
        /// <summary>
        /// Returns the field itself, which the constructor fills from MacroManager.
        /// </summary>
        public ObservableCollectionEx<CustomMacroMap> CustomMacroMaps
        {
            get
            {
                    return customMacroMap;
            }
        }

        public CustomMacroMapping()
        {
            InitializeComponent();
            ICollection<CustomMacroMap> mappings = MacroManager.getInstance().getCustomMacroMapping();
            foreach (CustomMacroMap mapping in mappings)
            {
                customMacroMap.Add(mapping);
            }
        }

        /// <summary>
        /// Only Map From must be non-empty; Map To may be blank. Duplicates are found with
        /// Contains, so what counts as already mapped is whatever CustomMacroMap equality compares.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(textboxMapFrom.Text))
            {
                MessageBox.Show("Map From field cannot be empty");
                return;
            }
            
            CustomMacroMap map = new CustomMacroMap(textboxMapFrom.Text, textboxMapTo.Text);
            if (customMacroMap.Contains(map))
            {
                MessageBox.Show("Map From field value has been mapped already. To remap please delete old value first");
                return;
            }

            customMacroMap.Add(map);
        }

        /// <summary>
        /// The delete is saved at once, unlike additions, which wait for Done or the next delete.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (listViewCustomMacroMapping.SelectedItem == null)
            {
                MessageBox.Show("Select a mapped item first");
                return;
            }

            if (listViewCustomMacroMapping.SelectedItem is CustomMacroMap)
            {
                customMacroMap.Remove((CustomMacroMap)listViewCustomMacroMapping.SelectedItem);
            }

            PersistSetting.getInstance().saveCustomMacroMapping(customMacroMap);
        }

        private void btnDoneScript_Click(object sender, RoutedEventArgs e)
        {
            PersistSetting.getInstance().saveCustomMacroMapping(customMacroMap);
            this.Close();
        }

        private void radioButtonTemplate1CustomScripts_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void radioButtonTemplate1CustomScriptSamaccountname_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void buttonCustomScriptsBrowse_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
