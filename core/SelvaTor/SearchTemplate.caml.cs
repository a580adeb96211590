/*
 * A window for picking one template. On construction it lists every template from the
 * TemplateManager singleton and highlights the first. Each edit of the name box replaces the list
 * with the manager's filtered templates for that text. The Select button or the Return key stores
 * the highlighted item in SelectedTemplate and closes the window.
 */
using System.Windows;
using System.Windows.Input;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for SearchTemplate.xaml
    /// </summary>
    public partial class SearchTemplate : Window
    {
        /// <summary>
        /// Stays null if the window is closed any other way. After Return with an empty list,
        /// SelectedItem is null, so this is set to null as well.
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
            TemplateManager templateManager = TemplateManager.getInstance();
            var templates = templateManager.getAllTemplates();

            setListItems(templates);
        }

        /// <summary>
        /// Items are replaced, not merged. The first item is preselected so Return picks it at
        /// once; an empty collection leaves nothing selected.
        /// </summary>
        private void setListItems(System.Collections.Generic.ICollection<Template> templates)
        {
            listBoxTemplates.Items.Clear();

            foreach (Template t in templates)
            {
                listBoxTemplates.Items.Add(t);
            }

            if (templates.Count > 0)
            {
                listBoxTemplates.SelectedIndex = 0;
            }
        }

        private void textBoxTemplateName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            TemplateManager templateManager = TemplateManager.getInstance();
            var templates = templateManager.getFilteredTemplates(textBoxTemplateName.Text);

            setListItems(templates);
        }

        private void buttonSelect_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedTemplate = (Template)listBoxTemplates.SelectedItem;

            this.Close();
        }

        /// <summary>
        /// Return is caught at window level, so typing a filter and pressing Return takes the top
        /// match without leaving the text box.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                SelectedTemplate = (Template)listBoxTemplates.SelectedItem; ;
                this.Close();
            }
        }



    }
}
