using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SelvaTor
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

/// <summary>
/// An empty name, or one another template already has, is rejected; with no template selected
/// nothing happens.
/// </summary>
private void button1_Click(object sender, RoutedEventArgs e)
{
string newTemplateName = textBoxComboBox1.Text;
if (string.IsNullOrEmpty(newTemplateName))
{
MessageBox.Show("Invalid template name");
return;
}
if (comboBox1.SelectedItem != null)
{
Template template = TemplateManager.getInstance().getTemplate(comboBox1.SelectedItem.ToString());
Template existing = TemplateManager.getInstance().getTemplate(newTemplateName);
if (existing != null && existing != template)
{
MessageBox.Show("Template: " + newTemplateName + " already exists");
return;
}
TemplateManager.getInstance().renameTemplate(template, newTemplateName);
}
}

/// <summary>
/// Return in the name box acts as a click on the rename button.
/// </summary>
private void OnKeyDownHandler(object sender, KeyEventArgs e)
{
if (e.Key == Key.Return)
{
button1.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
}
}

private void Window_Loaded(object sender, RoutedEventArgs e)
{
Utility.populateTemplateCombobox(comboBox1);
}
}
}
