/*
 * Edits a sorted, duplicate-free set of strings and lets the user pick one. The set and the list
 * view are kept in step, because adds and deletes change both. Select stores the highlighted item
 * in SelectedValue and sets SelectionCOnfirmed before closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for LovDialog.xaml
    /// </summary>
    public partial class LovDialog : Window
    {

        public SortedSet<string> ListOfValues { get; set; }

        public string SelectedValue { get; set; }
        public bool SelectionCOnfirmed { get; set; }
        /// <summary>
        /// Appends each set member to the view without clearing it first, so it expects an empty
        /// view.
        /// </summary>
        public void refreshList()
        {
            foreach (string item in ListOfValues)
            {
                this.listViewlovs.Items.Add(item);
            }
        }
        public LovDialog()
        {
            InitializeComponent();
            // An object initializer runs only after the constructor, so the property is always
            // null here and the view starts empty; values assigned later appear only after
            // refreshList.
            if (ListOfValues == null)
                ListOfValues = new SortedSet<string>();
            this.refreshList();
        }

        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textBoxNewItem.Text))
                return;

          
            // Duplicates are ignored. A new item goes to the end of the view, not to its sorted
            // place.
            if (this.ListOfValues.Contains(textBoxNewItem.Text))
                return;

            this.ListOfValues.Add(textBoxNewItem.Text);
            this.listViewlovs.Items.Add(textBoxNewItem.Text);
            this.textBoxNewItem.Clear();
        }

        private void buttonSelect_Click(object sender, RoutedEventArgs e)
        {
            if (this.listViewlovs.SelectedItem == null)
            {
                MessageBox.Show("Select a value first");
                return;
            }
            SelectedValue = (String)this.listViewlovs.SelectedItem;
            SelectionCOnfirmed = true;
            this.Close();
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (this.listViewlovs.SelectedItem == null)
            {
                return;
            }
            this.ListOfValues.Remove((String)this.listViewlovs.SelectedItem);
            this.listViewlovs.Items.Remove(this.listViewlovs.SelectedItem);
        }
    }
}
