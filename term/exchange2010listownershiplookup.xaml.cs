using System;
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


namespace SelvaTor
{
    public partial class Exchange2010ListOwnershipLookup : Window
    {
        private BackgroundWorker backgroundWorker;
        private List<string> EXResultArrayList = new List<string>();
        private String exchange2010hostname = "";
        private String SearchUser = "";
        public Exchange2010ListOwnershipLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Visible;
            progressBar1.Visibility = Visibility.Visible;
            listBox1.Items.Clear();
            // Results accumulate in this list across searches, so it must be emptied before each
            // new run.
            EXResultArrayList.Clear();
            // DoWork runs off the UI thread and cannot read controls, so the search text and
            // server name are copied into fields here before the worker starts.
            SearchUser = textBox1.Text;
            MainWindow CurrentApp = (MainWindow)Application.Current.MainWindow;
            exchange2010hostname = CurrentApp.textBoxEnvironmentConfigExchangeServer.Text;
            // RunWorkerAsync throws if the worker is still busy; the button is disabled right
            // after and only re-enabled in RunWorkerCompleted, so a second click cannot start an
            // overlapping run.
            backgroundWorker.RunWorkerAsync();
            buttonSearch.IsEnabled = false;
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                PSCredential Creds = null;
                // With a null credential and Kerberos, the remote Exchange shell is opened as the
                // Windows user running this tool.
                WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("http://" + exchange2010hostname + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", Creds);
                connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
                Runspace myRunSpace = RunspaceFactory.CreateRunspace(connectionInfo);
                Command myCommand = new Command("Get-Mailbox");
                // An empty box lists every mailbox; otherwise the text is wrapped in wildcards, so
                // "smith" becomes the identity "*smith*".
                if (SearchUser != "")
                {
                    myCommand.Parameters.Add("Identity", "*" + SearchUser + "*");
                }
                myRunSpace.Open();
                Pipeline pipeLine = myRunSpace.CreatePipeline();
                pipeLine.Commands.Add(myCommand);
                var results = AdUtil.invokePipeLine(pipeLine);
                if (results != null)
                {
                    foreach (PSObject result in results)
                    {

                        // The string form of each returned object is what the list shows, and that
                        // same text is written into the main window on OK.
                        String finalres = result.ToString();
                        EXResultArrayList.Add(finalres);
                    }
                }
                myRunSpace.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
            // Sorting happens here, after the worker has finished, so the list is never touched by
            // both threads at once.
            EXResultArrayList.Sort();
            foreach (String ex2010db in EXResultArrayList)
            {
                listBox1.Items.Add(ex2010db);
            }
            buttonSearch.IsEnabled = true;
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }



        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow CurrentApp = (MainWindow)Application.Current.MainWindow;
            // Without a selection the dialog stays open and nothing is written back.
            if (listBox1.SelectedItem != null)
            {
                CurrentApp.textBoxDistributionListOwnership.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a User");
            }



        }
    }




    //Class Exchange2010MailboxDatabaseLookup
    //=================================================================
    //=================================================================
    //=================================================================
    public partial class Exchange2010MailboxDatabaseLookup : Window
    {
        private BackgroundWorker backgroundWorker;
        private String exchange2010hostname = "";
        private List<String> ex2010dbArrayList = new List<String>();
        public Exchange2010MailboxDatabaseLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                PSCredential Creds = null;
                WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("http://" + exchange2010hostname + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", Creds);
                connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
                Runspace myRunSpace = RunspaceFactory.CreateRunspace(connectionInfo);
                Command myCommand = new Command("Get-MailboxDatabase");
                myRunSpace.Open();
                Pipeline pipeLine = myRunSpace.CreatePipeline();
                pipeLine.Commands.Add(myCommand);
                var results = AdUtil.invokePipeLine(pipeLine);
                if (results != null)
                {
                    foreach (PSObject result in results)
                    {

                        String finalres = result.ToString();
                        ex2010dbArrayList.Add(finalres);

                    }
                }
                myRunSpace.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The caption stays hidden in XAML until loading finishes, so it only appears once
            // there is a list to pick from.
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
            ex2010dbArrayList.Sort();
            foreach (String ex2010db in ex2010dbArrayList)
            {
                listBox1.Items.Add(ex2010db);
            }

        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow CurrentApp = (MainWindow)Application.Current.MainWindow;
            // The server name is read on the UI thread before the worker starts, for the same
            // reason as in the ownership lookup.
            exchange2010hostname = CurrentApp.textBoxEnvironmentConfigExchangeServer.Text;
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow CurrentApp = (MainWindow)Application.Current.MainWindow;
            if (listBox1.SelectedItem != null)
            {
                CurrentApp.textBoxMoveMailboxTo.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select an Exchange server");
            }



        }


    }






    //Class Exchange2010ResourceMailboxesLookup
    //======================================================
    //======================================================
    //======================================================
    public partial class Exchange2010ResourceMailboxesLookup : Window
    {
        private BackgroundWorker backgroundWorker;
        private String exchange2010hostname = "";
        public Exchange2010ResourceMailboxesLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            AdExchangeCacheFile.getInstance().syncExchagneResourceMailboxes();
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
            this.refreshResourceMailboxes();
        }

        private void refreshResourceMailboxes()
        {
            listBox1.Items.Clear();
            foreach (String m in AdExchangeManager.getInstance().ResourceMailboxes)
            {
                listBox1.Items.Add(m);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow CurrentApp = (MainWindow)Application.Current.MainWindow;
            // Save replaces the main window's list with the right-hand list, so any mailbox
            // removed here is also dropped there.
            CurrentApp.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Clear();
            foreach (String m in listBox2.Items)
            {
                CurrentApp.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Add(m);
            }
            // A SortDescription with no property name sorts the items themselves, here the mailbox
            // strings, in ascending order.
            SortDescription sd = new SortDescription();
            sd.Direction = System.ComponentModel.ListSortDirection.Ascending;
            CurrentApp.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.SortDescriptions.Add(sd);
            

            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow CurrentApp = (MainWindow)Application.Current.MainWindow;
            exchange2010hostname = CurrentApp.textBoxEnvironmentConfigExchangeServer.Text;
            // Discovery runs only once; after that the dialog shows what ResourceMailboxes already
            // holds and shows no progress.
            if (AdExchangeCacheFile.getInstance().isDiscoveryRun() == false)
            {
                backgroundWorker.RunWorkerAsync();
                progressBar1.Visibility = Visibility.Visible;
                textBlock2.Visibility = Visibility.Visible;
            }
            else
            {
                textBlock2.Visibility = Visibility.Hidden;
                progressBar1.Visibility = Visibility.Hidden;
            }

            // This fills the left list straight away even while discovery is running;
            // RunWorkerCompleted fills it again once the sync ends.
            this.refreshResourceMailboxes();
            try
            {
                // The right list starts from what the main window holds now, so Save writes back
                // the same set when nothing is changed.
                foreach (String m in ((MainWindow)Application.Current.MainWindow).comboBoxEnvironmentConfigExchangeResourceMailboxes.Items)
                {
                    // Skips entries already present, so duplicates in the main window's list show
                    // up only once.
                    if (listBox2.Items.Contains(m) == false)
                    {
                        listBox2.Items.Add(m);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void buttonADD_Click(object sender, RoutedEventArgs e)
        {

            foreach (String m in listBox1.SelectedItems)
            {
                // A mailbox already on the right is not added a second time.
                if (listBox2.Items.Contains(m) == false)
                {
                    listBox2.Items.Add(m);
                }
            }
            SortDescription sd = new SortDescription();
            sd.Direction = System.ComponentModel.ListSortDirection.Ascending;
            listBox2.Items.SortDescriptions.Add(sd);
            // Clearing the selection lets the same items be picked again without leftover
            // highlights.
            listBox1.SelectedItems.Clear();
        }

        private void buttonREMOVE_Click(object sender, RoutedEventArgs e)
        {
            // Removing an item changes SelectedItems, so the loop always takes the first remaining
            // selected item until none are left; a foreach over SelectedItems would fail once the
            // collection changed under it.
            while (listBox2.SelectedItems.Count > 0)
            {
                listBox2.Items.Remove(listBox2.SelectedItems[0]);
            }
        }


    }





    //Class Lync2010FEServerLookup
    //=================================================================
    //=================================================================
    //=================================================================
    public partial class Lync2010FEServerLookup : Window
    {

        public Lync2010FEServerLookup()
        {
            InitializeComponent();

        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                System.DirectoryServices.DirectoryEntry rootDse = new System.DirectoryServices.DirectoryEntry("LDAP://RootDSE");
                String root = rootDse.Properties["defaultNamingContext"].Value.ToString();
                // Trusted service entries are kept in the configuration naming context, so the
                // search is rooted there rather than in the domain partition.
                String configNamingContext = rootDse.Properties["configurationNamingContext"].Value.ToString();
                System.DirectoryServices.DirectorySearcher dirSearcher = new System.DirectoryServices.DirectorySearcher(new System.DirectoryServices.DirectoryEntry("LDAP://" + configNamingContext));
                dirSearcher.Filter = "(&(ObjectClass=msRTCSIP-TrustedService))";
                dirSearcher.SizeLimit = 999999;
                dirSearcher.CacheResults = false;
                // The list follows the cn sort order, not the order of the FQDN text that is
                // shown.
                dirSearcher.Sort = new System.DirectoryServices.SortOption("cn", System.DirectoryServices.SortDirection.Ascending);
                foreach (System.DirectoryServices.SearchResult ss in dirSearcher.FindAll())
                {
                    String feServer = ss.Properties["msRTCSIP-TrustedServerFQDN"][0].ToString();
                    // Several trusted service entries can carry the same FQDN; each server is
                    // listed once.
                    if (listBox1.Items.Contains(feServer) == false)
                    {
                        listBox1.Items.Add(feServer);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }



        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow CurrentApp = (MainWindow)Application.Current.MainWindow;
            if (listBox1.SelectedItem != null)
            {
                CurrentApp.textBoxEnvironmentConfigLyncServer.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a Lync FrontEnd server");
            }



        }


    }





    //Class MacroEditor
    //===================================================================
    //===================================================================
    //===================================================================
#if TERM_SECOND_MACROEDITOR_COPY // MacroEditor is built once, in the core (002 MacroEditor.xaml.cs)
    public partial class MacroEditor : Window
    {
        private MacroDefinition macroDefinitio;
        public ObservableCollectionEx<MacroDefinition> MacroDefinituinCollection
        {
            get { return _MacroDefinituinCollection; }
        }
        ObservableCollectionEx<MacroDefinition> _MacroDefinituinCollection = new ObservableCollectionEx<MacroDefinition>();
        public MacroEditor()
        {
            this.InitializeComponent();
            // The collection is filled once here; the list view binds to MacroDefinituinCollection
            // via its Window ancestor.
            foreach (MacroDefinition m in MacroManager.getInstance().getAllDefinedMacros())
            {
                _MacroDefinituinCollection.Add(m);
            }
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the text box exists before it is
        /// given the current value.
        /// </summary>
        public MacroEditor(MacroDefinition md, String cval)
            : this()
        {
            macroDefinitio = md;
            this.Title = "Macro editor: " + md.Name;
            textboxMacroFormat.Text = cval;
        }

        private void buttonInsert_Click(object sender, RoutedEventArgs e)
        {
            if (listViewMacroSources.SelectedItem == null) { return; }
            int si = textboxMacroFormat.CaretIndex;
            // With Name "User" and the caret at 3 in "abcdef", the text becomes "abc%User%def" and
            // the caret moves to 9, just after the inserted token.
            String iv = "%" + ((MacroDefinition)(listViewMacroSources.SelectedItem)).Name + "%";
            textboxMacroFormat.Text = textboxMacroFormat.Text.Insert(si, iv);
            // The caret is placed after the token so that repeated inserts appear in the order
            // they were chosen.
            textboxMacroFormat.CaretIndex = si + iv.Length;
            textboxMacroFormat.Focus();
        }

        private void textboxMacroFormat_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Stays null unless OK is pressed, which lets the caller tell a confirmed edit from a
        /// closed window.
        /// </summary>
        public String ConfirmedValue { get; set; }
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            ConfirmedValue = textboxMacroFormat.Text;
            this.Close();
        }
    }
#endif
}
