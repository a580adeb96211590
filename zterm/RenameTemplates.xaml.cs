using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using SelvaTor;

namespace ZTerm {
	/// <summary>
	///     Interaction logic for RenameTemplates.xaml
	/// </summary>
	public partial class Window1 {
		public Window1() {
			this.InitializeComponent();


		}

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            TemplateManager manager = TemplateManager.getInstance();
            // The boxes rename the first five templates the window lists, taken before any rename.
            // A name of one character or fewer is ignored, and that template keeps its old name.
            List<Template> templates = new List<Template>(manager.getAllTemplates());
            if (textBoxTemplate1.Text.Length > 1 && templates.Count > 0)
            {
                var newtemplatename = textBoxTemplate1.Text;
                renameUnlessTaken(manager, templates[0], newtemplatename);
            }

            if (textBoxTemplate2.Text.Length > 1 && templates.Count > 1)
            {
                var newtemplatename = textBoxTemplate2.Text;
                renameUnlessTaken(manager, templates[1], newtemplatename);
            }

            if (textBoxTemplate3.Text.Length > 1 && templates.Count > 2)
            {
                var newtemplatename = textBoxTemplate3.Text;
                renameUnlessTaken(manager, templates[2], newtemplatename);
            }

            if (textBoxTemplate4.Text.Length > 1 && templates.Count > 3)
            {
                var newtemplatename = textBoxTemplate4.Text;
                renameUnlessTaken(manager, templates[3], newtemplatename);
            }

            if (textBoxTemplate5.Text.Length > 1 && templates.Count > 4)
            {
                var newtemplatename = textBoxTemplate5.Text;
                renameUnlessTaken(manager, templates[4], newtemplatename);
            }

            // As the template bar's rename: the main window's list is refilled, its selection kept,
            // and the settings saved.
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            object selected = mainWindow.comboBoxTemplateSelection.SelectedItem;
            Utility.populateTemplateCombobox(mainWindow.comboBoxTemplateSelection);
            mainWindow.comboBoxTemplateSelection.SelectedItem = selected;
            PersistSetting.getInstance().SaveSetting();

            this.Close();
        }

        // A name another template already has is refused, as the template bar's rename refuses it.
        private static void renameUnlessTaken(TemplateManager manager, Template template, string newtemplatename)
        {
            Template existing = manager.getTemplate(newtemplatename);
            if (existing != null && existing != template)
            {
                MessageBox.Show("Template: " + newtemplatename + " already exists");
                return;
            }
            manager.renameTemplate(template, newtemplatename);
        }
	}
}
