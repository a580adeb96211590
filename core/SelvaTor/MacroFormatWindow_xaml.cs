/*
 * Lets the user pick or type a name format for one macro and shows a preview of it. The
 * constructor fills the combo box from the keys of the macro's candidate map and puts the current
 * format in the text box. Choosing a candidate or confirming a value in the advanced editor
 * replaces the format text, and updateSampleValue renders a preview from the example name. Saving
 * writes the text back into the passed MacroDefinition and sets Confirmed and SelectedFormat for
 * the caller to read after ShowDialog.
 */
using System;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Windows;
using System.Windows.Controls;
using System.Net.Mail;
using System.Net.Mime;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.DirectoryServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows.Threading;


namespace SelvaTor
{
	/// <summary>
	/// Interaction logic for MacroFormatWindow.xaml
	/// </summary>
	public partial class MacroFormatWindow : Window
	{
		/// <summary>
		/// Stays false unless Save is clicked, so closing the window any other way reads to the
		/// caller as a cancel.
		/// </summary>
		public bool Confirmed { get; set; }
		public string SelectedFormat { get; set; }

		/// <summary>
		/// When non-blank, the preview is shown as a user principal name with this suffix after an
		/// @.
		/// </summary>
		string upnSuffix;

        /// <summary>
        /// Creates instance of MacroFormatWindow form to be shown as dialog box.
        /// </summary>
		public MacroFormatWindow()
		{
			this.InitializeComponent();
		}
		MacroDefinition workingMacro;
		public MacroFormatWindow(MacroDefinition macro) : this(macro, macro.FormatString, null)
		{
		}
        
        /// <summary>
        /// Creates instance of MacroFormatWindow form to be shown as dialog box.
        /// </summary>
        /// <param name="macro">The macro definition</param>
        /// <param name="currentValue">The current format expression of the macro definition.</param>
		public MacroFormatWindow(MacroDefinition macro, string currentValue, string upnName)
		{
			this.workingMacro = macro;
			upnSuffix = upnName;
			
			this.InitializeComponent();
            foreach (var item in workingMacro.FormatCandidateMap.Keys)
            {
                comboBoxDisplayNameFormat.Items.Add(item);
            }
            comboBoxDisplayNameFormat.SelectedIndex = 0;
            this.Title = macro.Name;
            labelMacroDisplayName.Content = macro.Name + " Format:";
			labelSamAccountNameFormat.Content = macro.Name;
			// The current value is set after the first candidate is selected, so it replaces that
			// candidate's text; with exactly one candidate the next step puts that candidate back.
			this.textboxMacroFormat.Text = currentValue;
            if (comboBoxDisplayNameFormat.Items.Count == 1)
            {
                // With no SelectedValuePath set, SelectedValue is the selected item itself, here a
                // key string from the candidate map.
                this.textboxMacroFormat.Text = (string)comboBoxDisplayNameFormat.SelectedValue;
            }
			updateSampleValue();
		}

		private void comboBoxSamAccountNameFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.textboxMacroFormat.Text = (string)comboBoxDisplayNameFormat.SelectedItem;
			updateSampleValue();
		}

		private void buttonSave_Click(object sender, RoutedEventArgs e)
		{
			this.Confirmed = true;
			string samName = this.textboxMacroFormat.Text;
			this.SelectedFormat = samName;
			// Writes into the MacroDefinition the caller passed in, so the change reaches the
			// caller even without reading SelectedFormat.
			this.workingMacro.FormatString = samName;
			this.Close();
		}

		private void buttonAdvanced_Click(object sender, RoutedEventArgs e)
		{
			 MacroEditor editor = new MacroEditor(this.workingMacro,this.textboxMacroFormat.Text);
			 editor.Owner = this;
			editor.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			editor.ShowDialog();
			// A blank result, as when the editor is closed without confirming, leaves the current
			// format text untouched.
			if (!string.IsNullOrWhiteSpace(editor.ConfirmedValue))
			{
				this.textboxMacroFormat.Text = editor.ConfirmedValue;
			}
		}

		private void textboxExample_TextChanged(object sender, TextChangedEventArgs e)
		{
			updateSampleValue();
		}
		private void updateSampleValue()
		{
			if (this.comboBoxDisplayNameFormat.SelectedItem == null)
			{
				return;
			}
			string testInput = this.textboxExample.Text;
			// The example is split at its first space, so "A B C" gives first name "A" and last
			// name "B C"; with no space the preview keeps its old value.
			int lastNameIndex = testInput.IndexOf(' ');
			if (lastNameIndex < 0)
			{
				return;
			}
			string firstName = testInput.Substring(0, lastNameIndex);
			string lastName = testInput.Substring(lastNameIndex + 1);
			var sample = MacroExpander.expadnNameMacro(this.textboxMacroFormat.Text, firstName, lastName);
			
			// A blank expansion also keeps the old preview.
			if (string.IsNullOrWhiteSpace(sample))
			{
				return;
			}
			// A UPN suffix is checked before the home folder case, so only one of the two prefixes
			// is ever applied.
			if (!string.IsNullOrWhiteSpace(this.upnSuffix))
			{
				this.labelMacrpValue.Content = sample + "@" + this.upnSuffix;
				return;
			}
			if (this.workingMacro.Name == "textBoxTemplate1HomeFolderPath")
			{
				this.labelMacrpValue.Content = @"\\server1\homefolder\" + sample;
				return;
			}
			this.labelMacrpValue.Content = sample;
		}
	}
}
