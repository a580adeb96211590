/*
 * Generates a random password from a length of 1 to 12 and four character-class choices, which are
 * stored in the PersistSetting singleton. Window_Loaded copies the stored choices into the combo
 * boxes and shows the main window's current default password as plain text. Generate builds a new
 * password from the combo selections, and Save writes the text back to the main window and closes.
 * Window_Closing stores the combo selections on every close, including the close done by Save.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using SelvaTor;


namespace FenroNex.DialogBoxes
{
	public partial class PasswordGenerator : Window
	{

		public PasswordGenerator()
		{
			InitializeComponent();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			SelvaTor.PersistSetting myPersistSettings = SelvaTor.PersistSetting.getInstance();

			// The length is matched as text. A value of n from 1 to 12 selects index n - 1, so 8
			// gives "8" and index 7. Any other value leaves the combo box unchanged.
			string temp1 = myPersistSettings.PasswordSetting.Length.ToString();

			if (temp1 == "1") {
				comboBoxLength.SelectedIndex = 0;
			}
			if (temp1 == "2") {
				comboBoxLength.SelectedIndex = 1;
			}
			if (temp1 == "3") {
				comboBoxLength.SelectedIndex = 2;
			}
			if (temp1 == "4") {
				comboBoxLength.SelectedIndex = 3;
			}
			if (temp1 == "5") {
				comboBoxLength.SelectedIndex = 4;
			}
			if (temp1 == "6") {
				comboBoxLength.SelectedIndex = 5;
			}
			if (temp1 == "7") {
				comboBoxLength.SelectedIndex = 6;
			}
			if (temp1 == "8") {
				comboBoxLength.SelectedIndex = 7;
			}
			if (temp1 == "9") {
				comboBoxLength.SelectedIndex = 8;
			}
			if (temp1 == "10") {
				comboBoxLength.SelectedIndex = 9;
			}
			if (temp1 == "11") {
				comboBoxLength.SelectedIndex = 10;
			}
			if (temp1 == "12") {
				comboBoxLength.SelectedIndex = 11;
			}

			// bool.ToString yields "True" or "False". For each character class, index 0 means
			// required and index 1 means not required.
			string temp2 = myPersistSettings.PasswordSetting.LowerCaseRequired.ToString();

			if (temp2 == "True") {
				comboBoxLowerCase.SelectedIndex = 0;
			}
			if (temp2 == "False") {
				comboBoxLowerCase.SelectedIndex = 1;
			}

			string temp3 = myPersistSettings.PasswordSetting.UpperCaseRequired.ToString();

			if (temp3 == "True") {
				comboBoxUpperCase.SelectedIndex = 0;
			}
			if (temp3 == "False") {
				comboBoxUpperCase.SelectedIndex = 1;
			}

			string temp4 = myPersistSettings.PasswordSetting.NumbersRequired.ToString();

			if (temp4 == "True") {
				comboBoxNumbers.SelectedIndex = 0;
			}
			if (temp4 == "False") {
				comboBoxNumbers.SelectedIndex = 1;
			}

			string temp5 = myPersistSettings.PasswordSetting.SymbolsRequired.ToString();

			if (temp5 == "True") {
				comboBoxSymbols.SelectedIndex = 0;
			}
			if (temp5 == "False") {
				comboBoxSymbols.SelectedIndex = 1;
			}

			MainWindow mw = (MainWindow)System.Windows.Application.Current.MainWindow;

			// The main window's PasswordBox content is shown here as plain text.
			textBoxPassword.Text = mw.textBoxTemplate1DefaultPassword.Password;
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SelvaTor.PersistSetting myPersistSettings = SelvaTor.PersistSetting.getInstance();

			// This mirrors the load mapping, so index 7 stores length 8. With no selection,
			// SelectedIndex is -1 and length 0 is stored.
			myPersistSettings.PasswordSetting.Length = comboBoxLength.SelectedIndex + 1;

			//Lower
			myPersistSettings.PasswordSetting.LowerCaseRequired = (comboBoxLowerCase.SelectedIndex == 0);

			//Upper
			myPersistSettings.PasswordSetting.UpperCaseRequired = (comboBoxUpperCase.SelectedIndex == 0);

			//Number
			myPersistSettings.PasswordSetting.NumbersRequired = (comboBoxNumbers.SelectedIndex == 0);

			//Symbols
			myPersistSettings.PasswordSetting.SymbolsRequired = (comboBoxSymbols.SelectedIndex == 0);


		}

		private void buttonGenerate_Click(object sender, RoutedEventArgs e)
		{

			// These defaults stay in effect when a combo box has no selection: length 5 with all
			// four classes on.
			int length = 5;
			Boolean lower = true;
			Boolean upper = true;
			Boolean numbers = true;
			Boolean symbols = true;

			// Index i maps to length i + 1, the same mapping Window_Closing stores.
			if (comboBoxLength.SelectedIndex == 0) {
				length = 1;
			}
			if (comboBoxLength.SelectedIndex == 1) {
				length = 2;
			}
			if (comboBoxLength.SelectedIndex == 2) {
				length = 3;
			}
			if (comboBoxLength.SelectedIndex == 3) {
				length = 4;
			}
			if (comboBoxLength.SelectedIndex == 4) {
				length = 5;
			}
			if (comboBoxLength.SelectedIndex == 5) {
				length = 6;
			}
			if (comboBoxLength.SelectedIndex == 6) {
				length = 7;
			}
			if (comboBoxLength.SelectedIndex == 7) {
				length = 8;
			}
			if (comboBoxLength.SelectedIndex == 8) {
				length = 9;
			}
			if (comboBoxLength.SelectedIndex == 9) {
				length = 10;
			}
			if (comboBoxLength.SelectedIndex == 10) {
				length = 11;
			}
			if (comboBoxLength.SelectedIndex == 11) {
				length = 12;
			}

			if (comboBoxLowerCase.SelectedIndex == 0) {
				lower = true;
			}
			if (comboBoxLowerCase.SelectedIndex == 1) {
				lower = false;
			}
			if (comboBoxUpperCase.SelectedIndex == 0) {
				upper = true;
			}
			if (comboBoxUpperCase.SelectedIndex == 1) {
				upper = false;
			}
			if (comboBoxNumbers.SelectedIndex == 0) {
				numbers = true;
			}
			if (comboBoxNumbers.SelectedIndex == 1) {
				numbers = false;
			}
			if (comboBoxSymbols.SelectedIndex == 0) {
				symbols = true;
			}
			if (comboBoxSymbols.SelectedIndex == 1) {
				symbols = false;
			}

			RandomStringGenerator generator = new RandomStringGenerator();

			// Each press replaces the text with a new password built from the current selections.
			textBoxPassword.Text = generator.NextString(length, lower, upper, numbers, symbols);

		}

		private void buttonSave_Click(object sender, RoutedEventArgs e)
		{
			MainWindow mw = (MainWindow)System.Windows.Application.Current.MainWindow;

			// Closing afterwards raises Window_Closing, which saves the combo selections as well.
			mw.textBoxTemplate1DefaultPassword.Password = textBoxPassword.Text;

			this.Close();

		}
	}
}
