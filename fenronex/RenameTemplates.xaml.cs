/*
 * Lets the user pick an existing template from a combo box filled on load, type a new name, and
 * apply it with the button or the Return key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SelvaTor;

namespace FenroNex
{
    /// <summary>
    /// Interaction logic for RenameTemplates.xaml
    /// </summary>
    public partial class RenameTemplates : Window
    {
        public RenameTemplates()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            string txt = textBoxComboBox1.Text;
            // An empty or null name is rejected before the selection is checked.
            if (string.IsNullOrEmpty(txt))
            {
                MessageBox.Show("Invalid template name");
                return;
            }

            if (comboBox1.SelectedItem != null)
            {
                // Only the Name of the template returned for the selected entry changes; with no
                // selection the click does nothing, and the window stays open either way.
                Template templ = TemplateManager.getInstance().getTemplate((string) comboBox1.SelectedItem);
                templ.Name = txt;
            }
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Raising Button.ClickEvent runs the same handler as a mouse click, so Return goes
                // through the same name check.
                button1.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Utility.populateTemplateCombobox(comboBox1);
        }
    }
}
