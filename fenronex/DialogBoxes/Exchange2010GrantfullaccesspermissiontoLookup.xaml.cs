/*
 * Searches Exchange mailboxes over remote PowerShell and lets the user pick one, which is copied
 * into the main window's grant-full-access field. A search click copies the search text and the
 * server host name from the UI into fields, then starts the background worker. DoWork opens a
 * Kerberos runspace, runs Get-Mailbox and fills the shared result list with each result's string
 * form. RunWorkerCompleted then sorts that list, shows it in the list box and re-enables the
 * search button. The fields must be set before RunWorkerAsync because the worker thread reads them
 * and cannot touch the UI controls.
 */
namespace FenroNex.DialogBoxes
{
    public partial class Exchange2010GrantfullaccesspermissiontoLookup : System.Windows.Window
    {
        /// <summary>
        /// Taken from the window's resources rather than created here, so the lookup must come
        /// after InitializeComponent, which loads those resources.
        /// </summary>
        System.ComponentModel.BackgroundWorker backgroundWorker;

        public Exchange2010GrantfullaccesspermissiontoLookup()
        {
            InitializeComponent();
            //backgroundWorker creation
            backgroundWorker = (System.ComponentModel.BackgroundWorker)this.FindResource("backgroundWorker");
        }

        //var lists for storing reference values
        System.Collections.Generic.List<string> EXResultArrayList = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Copied from the main window at search time so the worker thread only reads a plain
        /// string.
        /// </summary>
        string exchange2010hostname = "";
        /// <summary>
        /// An empty value means no Identity filter is added, so Get-Mailbox returns mailboxes
        /// without narrowing.
        /// </summary>
        string SearchUser = "";

        private void buttonSearch_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            textBlock2.Visibility = System.Windows.Visibility.Visible;
            progressBar1.Visibility = System.Windows.Visibility.Visible;
            // Both the visible list and the backing list are cleared so a new search does not
            // append to the previous results.
            listBox1.Items.Clear();
            EXResultArrayList.Clear();
            SearchUser = textBox1.Text;
            MainWindow w = (MainWindow)System.Windows.Application.Current.MainWindow;
            exchange2010hostname = w.textBoxTemplate1Exchange2010server.Text;
            // RunWorkerAsync throws if the worker is still busy, so the button stays disabled
            // until RunWorkerCompleted re-enables it.
            backgroundWorker.RunWorkerAsync();
            buttonSearch.IsEnabled = false;
        }
        private void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                System.Management.Automation.PSCredential creds = null;
                // With null credentials the connection uses the current Windows logon, and the
                // host name is placed into a plain HTTP URI ending in /PowerShell.
                System.Management.Automation.Runspaces.WSManConnectionInfo connectionInfo = new System.Management.Automation.Runspaces.WSManConnectionInfo(new System.Uri("http://" + exchange2010hostname + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", creds);
                connectionInfo.AuthenticationMechanism = System.Management.Automation.Runspaces.AuthenticationMechanism.Kerberos;
                System.Management.Automation.Runspaces.Runspace runspace = System.Management.Automation.Runspaces.RunspaceFactory.CreateRunspace(connectionInfo);

                System.Management.Automation.Runspaces.Command personalCommand = new System.Management.Automation.Runspaces.Command("Get-Mailbox");
                if (SearchUser != "")
                {
                    // Wraps the text in wildcards, so "smith" becomes "*smith*" and matches any
                    // identity containing it.
                    personalCommand.Parameters.Add("Identity", "*" + SearchUser + "*");
                }
                runspace.Open();
                System.Management.Automation.Runspaces.Pipeline pipeline = runspace.CreatePipeline();
                pipeline.Commands.Add(personalCommand);
                // Invoke blocks the worker thread until the remote command returns.
                System.Collections.ObjectModel.Collection<System.Management.Automation.PSObject> results = pipeline.Invoke();
                if (results != null)
                {
                    foreach (System.Management.Automation.PSObject rtnItem in results)
                    {
                        // Each result's string form is what the list box shows and what is later
                        // copied to the main window.
                        string strings = rtnItem.ToString();
                        EXResultArrayList.Add(strings);
                    }
                }

                runspace.Dispose();
            }
            catch (System.Exception err)
            {
                // After an error the completion handler still runs and shows whatever results were
                // collected before the failure.
                System.Windows.MessageBox.Show(err.Message, "Bralafen Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
            }

        }
        private void BackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            textBlock2.Visibility = System.Windows.Visibility.Collapsed;
            progressBar1.Visibility = System.Windows.Visibility.Collapsed;
            // Sorting happens only after the worker has finished, so the list is not changed while
            // it is read.
            EXResultArrayList.Sort();
            foreach (string l in EXResultArrayList)
            {
                listBox1.Items.Add(l);
            }
            buttonSearch.IsEnabled = true;
        }
        private void BackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }
        private void button1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MainWindow w = (MainWindow)System.Windows.Application.Current.MainWindow;
            if (listBox1.SelectedItem != null)
            {
                // The selected string is written back to the main window before the dialog closes.
                w.textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text = listBox1.SelectedItem.ToString();
                Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select a User");
            }
        }
        private void OnKeyDownHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Pressing Return raises the search button's Click event, so it runs the same
                // handler as a mouse click.
                buttonSearch.RaiseEvent(new System.Windows.RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }
    }
}
