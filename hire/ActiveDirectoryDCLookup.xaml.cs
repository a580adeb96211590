/*
 * Lists the global catalog servers of the current forest and writes the chosen server name into
 * one of two main-window text boxes, picked by TargetSystem.
 */
using System;
using System.DirectoryServices;
using System.Windows;

namespace SelvaTor
{
    public partial class ActiveDirectoryDCLookup : Window
    {
        /// <summary>
        /// Set by the caller before the window is shown; only the exact, case-sensitive value
        /// "Office" sends the choice to the hybrid domain controller box, and any other value,
        /// including the empty default, sends it to the Active Directory DC box.
        /// </summary>
        public string TargetSystem = "";

        public ActiveDirectoryDCLookup()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {
                // Getting the current forest or enumerating its catalogs throws when no forest can
                // be reached; the catch shows the message and leaves the list empty or partly
                // filled.
                var context = new System.DirectoryServices.ActiveDirectory.DirectoryContext(System.DirectoryServices.ActiveDirectory.DirectoryContextType.Forest, System.DirectoryServices.ActiveDirectory.Forest.GetCurrentForest().Name);
                foreach (System.DirectoryServices.ActiveDirectory.GlobalCatalog GCs in System.DirectoryServices.ActiveDirectory.GlobalCatalog.FindAll(context))
                {
                    Console.WriteLine(GCs.Name);
                    string GCname = GCs.Name.ToString();
                    listBox1.Items.Add(GCname);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }


        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow oMainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

            // Without a selection nothing is written and the window stays open.
            if (listBox1.SelectedItem != null)
            {
                if (TargetSystem.Equals("Office"))
                {
                    oMainWindow.textBoxTemplate1Office365HybridDomainController.Text = listBox1.SelectedItem.ToString();
                }
                else
                {
                    oMainWindow.textBoxActiveDirectorySpecifyDC.Text = listBox1.SelectedItem.ToString();
                }
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a Domain Controller");
            }
        }
    }

}
