/*
 * Lists every global catalog server in the current Active Directory forest when the window loads,
 * and on confirmation copies the chosen server name into the main window's domain controller text
 * box and closes. The lookup runs on the UI thread while the window loads, so the list is complete
 * before the user can pick. Any failure is shown in a warning box, and the list keeps whatever
 * names were added before the error.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for ActiveDirectoryDCLookup.xaml
    /// </summary>
    public partial class ActiveDirectoryDCLookup : Window
    {
        public ActiveDirectoryDCLookup()
        {
            InitializeComponent();

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A forest-scoped context built from the current forest's name makes
                // GlobalCatalog.FindAll search the whole forest rather than one domain.
                System.DirectoryServices.ActiveDirectory.DirectoryContext adDirectoryContext = new System.DirectoryServices.ActiveDirectory.DirectoryContext(System.DirectoryServices.ActiveDirectory.DirectoryContextType.Forest,
                    System.DirectoryServices.ActiveDirectory.Forest.GetCurrentForest().Name);

                // loop thru the Global catalogs
                foreach (System.DirectoryServices.ActiveDirectory.GlobalCatalog gc in System.DirectoryServices.ActiveDirectory.GlobalCatalog.FindAll(adDirectoryContext))
                {


                    Console.WriteLine(gc.Name);

                    string tempstring = gc.Name.ToString();
                    listBox1.Items.Add(tempstring);


                }


            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // The cast requires the application's main window to be a MainWindow; the choice is
            // written straight into its text box instead of being returned as a dialog result.
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

            // With nothing selected the window stays open and only a prompt appears.
            if (listBox1.SelectedItem != null)
            {
                mainWindow.textBoxActiveDirectorySpecifyDC.Text = listBox1.SelectedItem.ToString();
                Close();
            }
            else
            {
                MessageBox.Show("Please select a Domain Controller");
            }
        }
    }
}
