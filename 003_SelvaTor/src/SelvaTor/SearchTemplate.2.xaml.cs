/*
 * Lets the user pick one template from a list that narrows as they type. The list starts with
 * every template from the TemplateManager singleton, and each text change replaces it with the
 * filtered set. setListItems preselects the top entry whenever there is one, so Enter or the
 * Select button takes the first match at once. The caller reads SelectedTemplate after the window
 * closes; it stays null if the window is closed any other way.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SelvaTor
{
    public partial class SearchTemplate : Window
    {
        public Template SelectedTemplate { get; set; }


        public SearchTemplate()
        {
            InitializeComponent();

            populateTemplateListbox();

            textBoxTemplateName.Focus();
        }

        private void populateTemplateListbox()
        {
            ICollection<Template> templates = TemplateManager.getInstance().getAllTemplates();
            setListItems(templates);
        }

        private void setListItems(ICollection<Template> templates)
        {
            listBoxTemplates.Items.Clear();
            foreach (Template tmpl in templates)
            {
                listBoxTemplates.Items.Add(tmpl);
            }

            if (templates.Count > 0)
            {
                listBoxTemplates.SelectedIndex = 0;
            }
        }

        private void textBoxTemplateName_TextChanged(object sender, TextChangedEventArgs e)
        {
            ICollection<Template> templates = TemplateManager.getInstance().getFilteredTemplates(textBoxTemplateName.Text);
            setListItems(templates);
        }

        private void buttonSelect_Click(object sender, RoutedEventArgs e)
        {
            SelectedTemplate = (Template)listBoxTemplates.SelectedItem;
            Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // With an empty list SelectedItem is null, so pressing Enter then closes the
                // window with SelectedTemplate set to null.
                SelectedTemplate = (Template)listBoxTemplates.SelectedItem;
                Close();
            }
        }
    }
}
