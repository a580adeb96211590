/*
 * Dialog for pairing one CSV column with one AdUserProperty. The constructor fills one list with
 * the given CSV columns and the other with the enum's values, and the confirm button copies both
 * selections into CsvColumnName and AdAttributeName before closing. CsvColumnName stays null
 * unless a complete pair was confirmed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for Add_Field.xaml
    /// </summary>
    public partial class Add_Field : Window
    {
        public string CsvColumnName
        {
            get;
            set;
        }

        public AdUserProperty AdAttributeName
        {
            get;
            set;
        }

        public Add_Field(IList<string> columnList,ColumnMap[] columnMap)
        {
            InitializeComponent();




            // Each CSV column becomes one item. It is disabled when its name exactly equals some
            // CsvColumn in columnMap, which keeps an already-mapped column from being picked
            // again; a null columnMap leaves every item enabled.
            for (int counter = 0; counter < columnList.Count; counter++)
            {
                ListBoxItem item = new ListBoxItem();
                item.Content = columnList[counter];
                if (columnMap != null)
                {

                    foreach (ColumnMap cM in columnMap)
                    {
                       
                        if (cM.CsvColumn == columnList[counter])
                        {
                            item.IsEnabled = false;
                            break;

                        }
                       
                    }
                }
              
                
                listboxAllCSVcolumns.Items.Add(item);


            }

           

            // Enum.GetValues returns an untyped Array, so the values are copied into a typed array
            // before Array.Sort can use the comparison method.
            Array values = Enum.GetValues(typeof(AdUserProperty));
            AdUserProperty[] valueArray = new AdUserProperty[values.Length];
            int index = 0;
            foreach (AdUserProperty item in values)
            {
                valueArray[index++] = item;
            }

            Array.Sort(valueArray, CompareAdUserProperty);
            foreach (var item in valueArray)
            {
                // manager is never offered as a choice.
                if (item != AdUserProperty.manager)
                {
                    // The item's Content holds the AdAttribute itself; Button_Click_1 casts it
                    // back to read AdProperty.
                    AdAttribute att = new AdAttribute(item);
                    att.DisplayName = AdUserPropertyHelper.getDisplayName(item);
                    ListBoxItem listBoxItem = new ListBoxItem();
                    listBoxItem.Content = att;
                    listboxAllADattributes.Items.Add(listBoxItem);
                }
            }


        }

        /// <summary>
        /// Orders by member name with culture-sensitive string comparison, not by the enum's
        /// numeric value.
        /// </summary>
        private static int CompareAdUserProperty(AdUserProperty x, AdUserProperty y)
        {
            return x.ToString().CompareTo(y.ToString());
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

            // Both lists need a selection. When both are empty, the message names the CSV list,
            // and the dialog stays open.
            if (listboxAllCSVcolumns.SelectedIndex != -1 && listboxAllADattributes.SelectedIndex != -1)
            {
                CsvColumnName = ((ListBoxItem)listboxAllCSVcolumns.SelectedItem).Content.ToString();
                AdAttributeName = ((AdAttribute)((ListBoxItem)listboxAllADattributes.SelectedItem).Content).AdProperty;
                Close();

            }
            else
            {
                CsvColumnName = null;
                MessageBox.Show("Please select one item from " +
                    (listboxAllCSVcolumns.SelectedIndex == -1 ? "CSV column list" : "Ad attribute lList"));
            }


        }

        private void listboxAllCSVcolumns_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Mirrors the selected column into the text box and clears it when the selection is
            // removed.
            txtcsvcolumn.Text = listboxAllCSVcolumns.SelectedItem == null ? string.Empty : ((ListBoxItem)listboxAllCSVcolumns.SelectedItem).Content.ToString();
        }

        private void listboxAllADattributes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Content is an AdAttribute, so the text box shows whatever its ToString returns.
            txtadattribute.Text = listboxAllADattributes.SelectedItem == null ? string.Empty : ((ListBoxItem)listboxAllADattributes.SelectedItem).Content.ToString();
        }
    }
}
