/*
 * Lets the user pick a template: the list starts with every template from the TemplateManager
 * singleton and is rebuilt from its filtered set each time the name box changes. Choosing by
 * button or Enter stores the highlighted item in SelectedTemplate and closes the window, so a
 * caller reads that property after the dialog returns; it stays null if the window is closed
 * another way.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;
using SelvaTor;

namespace CyvaRex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for TemplateWindow.xaml
    /// </summary>
    public partial class SearchTemplate : Window
    {
        private Template _SelectedTemplate;
        public Template SelectedTemplate
        {
            get { return _SelectedTemplate; }
            set { _SelectedTemplate = value; }
        }
        public SearchTemplate()
        {
            InitializeComponent();
            populateTemplateListbox();
            textBoxTemplateName.Focus();
        }

        private void populateTemplateListbox()
        {
            ICollection<Template> templates = SelvaTor.TemplateManager.getInstance().getAllTemplates();
            setListItems(templates);
        }

        /// <summary>
        /// Clears before adding so each refresh replaces the list; the first entry is preselected
        /// only when there is one, so with no matches SelectedItem stays null.
        /// </summary>
        private void setListItems(ICollection<Template> templates) 
        {
            listBoxTemplates.Items.Clear();
            foreach (Template template in templates)
            {
                listBoxTemplates.Items.Add(template);
            }
            if(templates.Count > 0)
            {
                listBoxTemplates.SelectedIndex = 0;
            }
        }

        private void textBoxTemplateName_TextChanged(object sender, TextChangedEventArgs e)
        {
            ICollection<Template> filteredTemplates = 
                    SelvaTor.TemplateManager.getInstance().getFilteredTemplates(textBoxTemplateName.Text);
            setListItems(filteredTemplates);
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
                // Enter anywhere in the window, including inside the name box while typing a
                // filter, confirms the current highlight.
                SelectedTemplate = (Template)listBoxTemplates.SelectedItem;
                Close();
            }
        }
    }
}
