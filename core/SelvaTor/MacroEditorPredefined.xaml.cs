/*
 * Offers fixed variable names and a format box whose text is copied live into a TextBox supplied
 * by the caller. Insert wraps the selected name in percent signs at the caret. OK returns the
 * selected name, not the format text.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MacroEditorPredefined.xaml
    /// </summary>
    public partial class MacroEditorPredefined : Window
    {
        TextBox textBox;
        public string ConfirmedValue { get; set; }
        public MacroEditorPredefined()
        {
            InitializeComponent();

            // The bound i < 100 gives 99 entries, MacroVariable1 through MacroVariable99.
            for (int i = 1; i < 100; ++i)
            {
                this.listView1.Items.Add("MacroVariable" + i);
            }
        }
        public MacroEditorPredefined(TextBox textBox) : this()
        {
            this.textBox = textBox;
        }

        private void buttonInsert_Click(object sender, RoutedEventArgs e)
        {
            if (this.listView1.SelectedItem == null)
                return;

            int selectionStart = this.textboxMacroFormat.CaretIndex;
            String newMacroString = "%" + (String)listView1.SelectedItem + "%";
            this.textboxMacroFormat.Text = this.textboxMacroFormat.Text.Insert(selectionStart, newMacroString);
            this.textboxMacroFormat.CaretIndex = selectionStart + newMacroString.Length;
            this.textboxMacroFormat.Focus();
        }

        private void textboxMacroFormat_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every change, including changes made by Insert. The caller's box is updated
            // before OK is pressed.
            this.textBox.Text = this.textboxMacroFormat.Text;
        }

        private void buttonAdvanced_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // This is null when no list entry is selected.
            this.ConfirmedValue = (string)this.listView1.SelectedItem;
            Close();
        }
    }
}
