/*
 * Shows the given column names in a list and returns the one the user picks through SelecteCol.
 * Each name is wrapped in a ListBoxItem, so Button_Click reads the name back from that item's
 * Content.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    public partial class SelectCol : Window
    {
        public string SelecteCol { get; set; }
        
        public SelectCol(IList<string> columnList)
        {
            InitializeComponent();

            //populate the listbox with the selected CSV file columns
            for (int i = 0; i < columnList.Count; i++)
            {
                ListBoxItem item = new ListBoxItem();
                item.Content = columnList[i];
                listboxAllCSVcolumns.Items.Add(item);
            }
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //Select a column
            if (listboxAllCSVcolumns.SelectedItem == null)
                return;
            // With nothing selected the click is ignored and the window stays open; closing it by
            // other means leaves SelecteCol null.
            SelecteCol = ((ListBoxItem)listboxAllCSVcolumns.SelectedItem).Content.ToString();
            Close();
        }
    }
}
