/*
 * Lets the user keep a list of strings: blank or repeated entries are refused, and any entry can
 * be deleted or picked. A pick is read through SelectedValue and SelectionCOnfirmed after the
 * window closes. ADResultData only holds six address-related strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for LovDialog.xaml
    /// </summary>
    public partial class LovDialog : Window
    {
        #region props
        public IList<string> ListOfValues { get; set; }
        #endregion

        public LovDialog()
        {
            this.InitializeComponent();
            // A caller's object initializer runs after this constructor, so values assigned there
            // do not appear until refreshList is called again.
            if (this.ListOfValues == null)
            {
                this.ListOfValues = new List<string>();
            }
            this.refreshList();
        }

        public void refreshList()
        {
            // Items are appended without clearing the view first, so values already shown appear a
            // second time.
            foreach (string li in this.ListOfValues)
            {
                this.listViewlovs.Items.Add(li);
            }
        }

        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrWhiteSpace(this.textBoxNewItem.Text))
                return;
            // The list's own Contains decides what counts as a duplicate, so this button never
            // adds a value the list already holds.
            if (this.ListOfValues.Contains(this.textBoxNewItem.Text))
                return;

            this.ListOfValues.Add(this.textBoxNewItem.Text);
            this.listViewlovs.Items.Add(this.textBoxNewItem.Text);
        }

        private void buttonSelect_Click(object sender, RoutedEventArgs e)
        {
            if (this.listViewlovs.SelectedItem == null)
            {
                MessageBox.Show("Select a value first");
                return;
            }

            this.SelectedValue = (string)this.listViewlovs.SelectedItem;
            // Only this handler sets the flag, so it stays false when the window is closed any
            // other way.
            this.SelectionCOnfirmed = true;
            this.Close();
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (this.listViewlovs.SelectedItem == null)
            {
                return;
            }
            // The backing list is updated first, because removing the item from the view clears
            // SelectedItem.
            this.ListOfValues.Remove((string)this.listViewlovs.SelectedItem);
            this.listViewlovs.Items.Remove(this.listViewlovs.SelectedItem);
        }

        public string SelectedValue { get; set; }
        public bool SelectionCOnfirmed { get; set; }
    }
    public class ADResultData
    {
        public string ADOffice { get; set; }
        public string ADStreeAddress { get; set; }
        public string ADCity { get; set; }
        public string ADState { get; set; }
        public string ADPostalCode { get; set; }
        public string ADCountry { get; set; }
    }
}
