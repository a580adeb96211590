/*
 * Generates a random password from a chosen length of 1 to 17 and four yes/no character classes,
 * then hands it to a password box. On load the window restores those choices from
 * PersistSetting.PasswordSetting and shows the target box's current password. The closing handler
 * writes the choices back. Generate replaces the text with a new random string, and Save copies
 * that text into the target box before closing. TargetPasswordBox must be set before the window
 * loads; otherwise the main window's default password box is used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for PasswordGenerator.xaml
    /// </summary>
    public partial class PasswordGenerator : Window
    {
        /// <summary>
        /// The password box the generated password goes to; the template's default password box when not set.
        /// </summary>
        public PasswordBox TargetPasswordBox { get; set; }

        public PasswordGenerator()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Each setting is turned into text and matched against fixed strings. A length L from 1 to
        /// 17 selects index L-1, so 8 gives "8" and index 7. Any other length leaves the length
        /// picker as it was. Booleans become "True" or "False", where index 0 means required and
        /// index 1 means not required.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PersistSetting p = PersistSetting.getInstance();
            String s = p.PasswordSetting.Length.ToString();
            if (s == "1")
            {
                comboBoxLength.SelectedIndex = 0;
            }
            if (s == "2")
            {
                comboBoxLength.SelectedIndex = 1;
            }
            if (s == "3")
            {
                comboBoxLength.SelectedIndex = 2;
            }

            if (s == "4")
            {
                comboBoxLength.SelectedIndex = 3;
            }
            if (s == "5")
            {
                comboBoxLength.SelectedIndex = 4;
            }

            if (s == "6")
            {
                comboBoxLength.SelectedIndex = 5;
            }

            if (s == "7")
            {
                comboBoxLength.SelectedIndex = 6;
            }

            if (s == "8")
            {
                comboBoxLength.SelectedIndex = 7;
            }
            if (s == "9")
            {
                comboBoxLength.SelectedIndex = 8;
            }
            if (s == "10")
            {
                comboBoxLength.SelectedIndex = 9;
            }

            if (s == "11")
            {
                comboBoxLength.SelectedIndex = 10;
            }
            if (s == "12")
            {
                comboBoxLength.SelectedIndex = 11;
            }

            if (s == "13")
            {
                comboBoxLength.SelectedIndex = 12;
            }

            if (s == "14")
            {
                comboBoxLength.SelectedIndex = 13;
            }

            if (s == "15")
            {
                comboBoxLength.SelectedIndex = 14;
            }

            if (s == "16")
            {
                comboBoxLength.SelectedIndex = 15;
            }

            if (s == "17")
            {
                comboBoxLength.SelectedIndex = 16;
            }

            String LowerCaseRequired = p.PasswordSetting.LowerCaseRequired.ToString();

            if (LowerCaseRequired == "True")
            {
                comboBoxLowerCase.SelectedIndex = 0;
            }
            if (LowerCaseRequired == "False")
            {
                comboBoxLowerCase.SelectedIndex = 1;
            }
            String UpperCaseRequired = p.PasswordSetting.UpperCaseRequired.ToString();

            if (UpperCaseRequired == "True")
            {
                comboBoxUpperCase.SelectedIndex = 0;
            }
            if (UpperCaseRequired == "False")
            {
                comboBoxUpperCase.SelectedIndex = 1;
            }

            String NumbersRequired = p.PasswordSetting.NumbersRequired.ToString();

            if (NumbersRequired == "True")
            {
                comboBoxNumbers.SelectedIndex = 0;
            }
            if (NumbersRequired == "False")
            {
                comboBoxNumbers.SelectedIndex = 1;
            }

            String SymbolsRequired = p.PasswordSetting.SymbolsRequired.ToString();

            if (SymbolsRequired == "True")
            {
                comboBoxSymbols.SelectedIndex = 0;
            }
            if (SymbolsRequired == "False")
            {
                comboBoxSymbols.SelectedIndex = 1;
            }
            // The cast assumes the application's main window is a MainWindow. Any other window
            // type throws InvalidCastException here and in the Save handler.
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            // Starts from the password already in the target box, so pressing Save without
            // Generate writes it back unchanged.
            textBoxPassword.Text = (TargetPasswordBox ?? main.textBoxTemplate1DefaultPassword).Password;
        }

        /// <summary>
        /// Close raises the Closing event, so this also runs after Save and stores the choices
        /// however the window is closed.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            PersistSetting p = PersistSetting.getInstance();
            // With no length selected, SelectedIndex is -1, which stores a length of 0. The next
            // load then matches none of its strings and leaves the picker unset.
            p.PasswordSetting.Length = comboBoxLength.SelectedIndex + 1;
            // Only index 0 counts as required. Index 1 or no selection (-1) stores false.
            p.PasswordSetting.LowerCaseRequired = (comboBoxLowerCase.SelectedIndex == 0 ? true : false);
            p.PasswordSetting.UpperCaseRequired = (comboBoxUpperCase.SelectedIndex == 0 ? true : false);
            p.PasswordSetting.NumbersRequired = (comboBoxNumbers.SelectedIndex == 0 ? true : false);
            p.PasswordSetting.SymbolsRequired = (comboBoxSymbols.SelectedIndex == 0 ? true : false);
        }

        private void buttonGenerate_Click(object sender, RoutedEventArgs e)
        {

            // These defaults apply only when a picker has no selection. With nothing chosen
            // anywhere, the password is 5 characters long and uses all four classes.
            int length = 5;
            bool lowercase = true;
            bool uppercase = true;
            bool numbers = true;
            bool specals = true;

            // Index i maps to length i+1, matching the load and save handlers; for example, index
            // 11 gives 12.
            if (comboBoxLength.SelectedIndex == 0)
            {
                length = 1;
            }

            if (comboBoxLength.SelectedIndex == 1)
            {
                length = 2;
            }

            if (comboBoxLength.SelectedIndex == 2)
            {
                length = 3;
            }

            if (comboBoxLength.SelectedIndex == 3)
            {
                length = 4;
            }

            if (comboBoxLength.SelectedIndex == 4)
            {
                length = 5;
            }

            if (comboBoxLength.SelectedIndex == 5)
            {
                length = 6;
            }

            if (comboBoxLength.SelectedIndex == 6)
            {
                length = 7;
            }

            if (comboBoxLength.SelectedIndex == 7)
            {
                length = 8;
            }

            if (comboBoxLength.SelectedIndex == 8)
            {
                length = 9;
            }

            if (comboBoxLength.SelectedIndex == 9)
            {
                length = 10;
            }

            if (comboBoxLength.SelectedIndex == 10)
            {
                length = 11;
            }

            if (comboBoxLength.SelectedIndex == 11)
            {
                length = 12;
            }

            if (comboBoxLength.SelectedIndex == 12)
            {
                length = 13;
            }

            if (comboBoxLength.SelectedIndex == 13)
            {
                length = 14;
            }

            if (comboBoxLength.SelectedIndex == 14)
            {
                length = 15;
            }

            if (comboBoxLength.SelectedIndex == 15)
            {
                length = 16;
            }

            if (comboBoxLength.SelectedIndex == 16)
            {
                length = 17;
            }

            // Index 0 means the class is required and index 1 means it is not. Any other value
            // keeps the default of true.
            if (comboBoxLowerCase.SelectedIndex == 0)
            {
                lowercase = true;
            }
            if (comboBoxLowerCase.SelectedIndex == 1)
            {
                lowercase = false;
            }

            if (comboBoxUpperCase.SelectedIndex == 0)
            {
                uppercase = true;
            }
            if (comboBoxUpperCase.SelectedIndex == 1)
            {
                uppercase = false;
            }

            if (comboBoxNumbers.SelectedIndex == 0)
            {
                numbers = true;
            }
            if (comboBoxNumbers.SelectedIndex == 1)
            {
                numbers = false;
            }

            if (comboBoxSymbols.SelectedIndex == 0)
            {
                specals = true;
            }
            if (comboBoxSymbols.SelectedIndex == 1)
            {
                specals = false;
            }

            RandomStringGenerator r = new RandomStringGenerator();

            // The result goes only to the visible text box; the target box is untouched until Save
            // is pressed.
            textBoxPassword.Text = r.NextString(length, lowercase, uppercase, numbers, specals);


        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            // Writes to the same box Window_Loaded read from, using the same fallback to the main
            // window's default password box.
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            (TargetPasswordBox ?? main.textBoxTemplate1DefaultPassword).Password = this.textBoxPassword.Text;
            this.Close();
        }
    }
}
