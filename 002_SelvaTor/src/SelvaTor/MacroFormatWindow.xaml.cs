/*
 * Lets the user pick or type a format string for one MacroDefinition and previews the result. The
 * constructor fills the combo box with the keys of the macro's FormatCandidateMap and shows the
 * macro's stored format, or the first candidate when that is blank. Choosing a candidate or
 * editing the example name expands the format through MacroExpander into a preview label. The
 * Advanced button hands the current text to a MacroEditor dialog. Save writes the text back into
 * the macro itself and sets Confirmed and SelectedFormat for the caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MacroFormatWindow.xaml
    /// </summary>
    public partial class MacroFormatWindow : Window
    {
        MacroDefinition workingMacro;
        public bool Confirmed { get; set; }
        public string SelectedFormat { get; set; }

        public MacroFormatWindow(MacroDefinition macro)
        {
            this.workingMacro = macro;
            InitializeComponent();
            foreach (var item in workingMacro.FormatCandidateMap.Keys)
            {
                comboBoxDisplayNameFormat.Items.Add(item);
            }
            this.comboBoxDisplayNameFormat.SelectedIndex = 0;
            this.Title = macro.Name;
            this.labelSamAccountNameFormat.Content = macro.Name;
            this.textboxMacroFormat.Text = macro.FormatString;
            if (string.IsNullOrWhiteSpace(macro.FormatString))
            {
                // A blank or whitespace-only stored format falls back to the selected first
                // candidate.
                textboxMacroFormat.Text = (string)comboBoxDisplayNameFormat.SelectedValue;
            }

        }

        /// <summary>
        /// Overwrites whatever was typed with the chosen candidate, discarding manual edits, then
        /// refreshes the preview.
        /// </summary>
        private void comboBoxSamAccountNameFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.textboxMacroFormat.Text = (String)comboBoxDisplayNameFormat.SelectedItem;
            updateSampleValue();
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            Confirmed = true;
            var formatString = this.textboxMacroFormat.Text;
            SelectedFormat = formatString;
            // Writes through to the MacroDefinition passed to the constructor, so the caller's
            // object changes as well as the returned properties.
            workingMacro.FormatString = formatString;
            this.Close();
        }

        private void buttonAdvanced_Click(object sender, RoutedEventArgs e)
        {
            MacroEditor me = new MacroEditor(this.workingMacro, this.textboxMacroFormat.Text);
            me.Owner = this;
            me.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            me.ShowDialog();
            // Only a non-blank ConfirmedValue replaces the text; a blank one leaves the current
            // format as it was.
            if (!string.IsNullOrWhiteSpace(me.ConfirmedValue))
            {
                this.textboxMacroFormat.Text = me.ConfirmedValue;
            }

        }

        private void textboxExample_TextChanged(object sender, TextChangedEventArgs e)
        {
            updateSampleValue();
        }

        /// <summary>
        /// Splits the example text at its first space, so "Ann Lee Smith" gives first "Ann" and
        /// last "Lee Smith". With no combo selection, no space, or a blank expansion, the previous
        /// preview stays on screen.
        /// </summary>
        private void updateSampleValue()
        {
            if (this.comboBoxDisplayNameFormat.SelectedItem == null)
                return;

            var firstLast = this.textboxExample.Text;
            int space = firstLast.IndexOf(' ');
            if (space < 0)
                return;
            var first = firstLast.Substring(0, space);
            var last = firstLast.Substring(space + 1);
            var v = MacroExpander.expadnNameMacro(this.textboxMacroFormat.Text, first, last);
            if (!string.IsNullOrWhiteSpace(v))
            {
                // For the home-folder macro the expanded value is shown under a fixed share path
                // prefix.
                if (this.workingMacro.Name == "textBoxTemplate1HomeFolderPath")
                {
                    this.labelMacrpValue.Content = @"\\server1\homefolder\" + v;
                }
                else
                    this.labelMacrpValue.Content = v;
            }
        }
    }
}
