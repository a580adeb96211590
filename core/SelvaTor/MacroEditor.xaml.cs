/*
 * Edits a macro format string. The list shows every macro defined in MacroManager, and Insert puts
 * the selected macro into the text as %Name% at the caret. OK stores the text in ConfirmedValue
 * and closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MacroEditor.xaml
    /// </summary>
    public partial class MacroEditor : Window
    {
        MacroDefinition macroDefinitio;
        public ObservableCollectionEx<MacroDefinition> MacroDefinituinCollection { get { return _MacroDefinituinCollection; } }
        ObservableCollectionEx<MacroDefinition> _MacroDefinituinCollection = new ObservableCollectionEx<MacroDefinition>();

        public MacroEditor()
        {
            InitializeComponent();
            MacroManager mm = MacroManager.getInstance();
            foreach (MacroDefinition md in mm.getAllDefinedMacros())
            {
                _MacroDefinituinCollection.Add(md);
            }
        }

        /// <summary>
        /// Chaining to this() fills the macro list before the title and starting text are set.
        /// </summary>
        public MacroEditor(MacroDefinition md, string cval)
            : this()
        {
            this.macroDefinitio = md;
            this.Title = "Macro editor: " + md.Name;
            this.textboxMacroFormat.Text = cval;
        }

        private void buttonInsert_Click(object sender, RoutedEventArgs e)
        {
            if (this.listViewMacroSources.SelectedItem == null)
                return;

            // For example, text "ab" with the caret at 1 and macro X becomes "a%X%b", and the
            // caret moves to 4, just after the inserted macro.
            int selectionStart = this.textboxMacroFormat.CaretIndex;
            String newMacroString = "%"+((MacroDefinition)listViewMacroSources.SelectedItem).Name+"%";
            this.textboxMacroFormat.Text = this.textboxMacroFormat.Text.Insert(selectionStart,newMacroString);
            this.textboxMacroFormat.CaretIndex = selectionStart + newMacroString.Length;
            this.textboxMacroFormat.Focus();
        }

        private void textboxMacroFormat_TextChanged(object sender, TextChangedEventArgs e)
        {
            
        }

        public string ConfirmedValue { get; set; }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // ConfirmedValue stays null if the window is closed without OK.
            this.ConfirmedValue = this.textboxMacroFormat.Text; 
            Close();
        }

    }
}
