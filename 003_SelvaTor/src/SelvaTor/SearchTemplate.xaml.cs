/*
 * Lets the user pick a Template from a list filled by TemplateManager, narrowing it as they type.
 * The constructor loads every template, and each text change replaces the list with the filtered
 * set. The Select button or the Return key stores the list's current selection in SelectedTemplate
 * and closes the window.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for SearchTemplate.xaml
    /// </summary>
    public partial class SearchTemplate : Window
    {
        /// <summary>
        /// Set only when the window closes by Select or Return, and null then if the list had no
        /// selection.
        /// </summary>
        public Template SelectedTemplate { get; set; }
        public SearchTemplate()
        {
            InitializeComponent();
            populateTemplateListbox();
            textBoxTemplateName.Focus();
        }

        private void populateTemplateListbox()
        {
            ICollection<Template> tempList = TemplateManager.getInstance().getAllTemplates();
            setListItems(tempList);
        }

        /// <summary>
        /// Rebuilds the list from scratch each time, so items from an earlier filter never linger.
        /// </summary>
        private void setListItems(ICollection<Template> templates)
        {
            listBoxTemplates.Items.Clear();
            foreach (Template temp in templates)
            {
                listBoxTemplates.Items.Add(temp);
            }
            // Selecting the first item lets Return pick the top match right after typing; an empty
            // list keeps no selection, so Return would store null.
            if (templates.Count > 0)
            {
                listBoxTemplates.SelectedIndex = 0;
            }
        }

        private void textBoxTemplateName_TextChanged(object sender, TextChangedEventArgs e)
        {
            ICollection<Template> tempList = TemplateManager.getInstance().getFilteredTemplates(textBoxTemplateName.Text);
            setListItems(tempList);
        }

        private void buttonSelect_Click(object sender, RoutedEventArgs e)
        {
            SelectedTemplate = (Template)listBoxTemplates.SelectedItem;
            this.Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                SelectedTemplate = (Template)listBoxTemplates.SelectedItem;
                this.Close();
            }
        }
    }
}
