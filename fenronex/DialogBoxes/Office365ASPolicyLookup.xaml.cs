/*
 * Lists Exchange Online ActiveSync mailbox policies and copies the one the user picks into the
 * main window. Window_Loaded reads the admin ID and password from the main window into fields and
 * starts the background worker at once, so the query runs once each time the dialog opens. DoWork
 * builds a credential, opens a basic-auth remote PowerShell session, runs
 * Get-ActiveSyncMailboxPolicy and collects each result's string form. RunWorkerCompleted sorts the
 * collected names, swaps the progress display for textBlock1 and fills the list box.
 */
namespace FenroNex.DialogBoxes
{    
    public partial class Office365ASPolicyLookup : System.Windows.Window
    {
        System.ComponentModel.BackgroundWorker backgroundWorker;

        public Office365ASPolicyLookup()
        {
            InitializeComponent();
            //backgroundWorker creation
            backgroundWorker = (System.ComponentModel.BackgroundWorker)this.FindResource("backgroundWorker");
        }
        //var lists for storing reference values
        System.Collections.Generic.List<string> Office365ResultArrayList = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Both credential fields are filled on the UI thread in Window_Loaded before the worker
        /// starts, because the worker cannot read the UI controls.
        /// </summary>
        string Office365_UserID = "";
        string Office365_PW = "";

        private void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                System.Security.SecureString secpasswd = new System.Security.SecureString();
                // PSCredential needs a SecureString, so the plain password is copied in one
                // character at a time; an empty password gives an empty SecureString.
                foreach (var c in Office365_PW.ToCharArray()) secpasswd.AppendChar(c);
                System.Management.Automation.PSCredential mycreds = new System.Management.Automation.PSCredential(Office365_UserID, secpasswd);
                System.Management.Automation.Runspaces.WSManConnectionInfo wsManConnInfo = new System.Management.Automation.Runspaces.WSManConnectionInfo(new System.Uri("https://ps.outlook.com/powershell/"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", mycreds);
                wsManConnInfo.AuthenticationMechanism = System.Management.Automation.Runspaces.AuthenticationMechanism.Basic;
                // The remote endpoint may redirect the session to another server, and up to nine
                // such redirections are followed.
                wsManConnInfo.MaximumConnectionRedirectionCount = 9;
                System.Management.Automation.Runspaces.Runspace myRunSpace = System.Management.Automation.Runspaces.RunspaceFactory.CreateRunspace(wsManConnInfo);
                myRunSpace.Open();
                System.Management.Automation.Runspaces.Command command = new System.Management.Automation.Runspaces.Command("Get-ActiveSyncMailboxPolicy");
                System.Management.Automation.Runspaces.Pipeline pipeline1 = myRunSpace.CreatePipeline();
                pipeline1.Commands.Add(command);
                System.Collections.ObjectModel.Collection<System.Management.Automation.PSObject> results1 = pipeline1.Invoke();
                // Each policy's string form is what appears in the list box and what is later
                // copied to the main window.
                if (results1 != null)
                {
                    foreach (System.Management.Automation.PSObject rtnItem in results1)
                    {
                        string strings = rtnItem.ToString();
                        Office365ResultArrayList.Add(strings);
                    }
                }
                myRunSpace.Dispose();
            }
            catch (System.Exception err)
            {
                // After an error the completion handler still runs and shows whatever was
                // collected, which may be nothing.
                System.Windows.MessageBox.Show(err.Message, "Bralafen Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
            }
        }
        private void BackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Collapsed;
            progressBar1.Visibility = System.Windows.Visibility.Collapsed;
            // The list is sorted only after the worker is done, so it is not read and changed at
            // the same time.
            Office365ResultArrayList.Sort();
            foreach (string l in Office365ResultArrayList)
            {
                listBox1.Items.Add(l);
            }
        }
        private void BackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            MainWindow w = (MainWindow)System.Windows.Application.Current.MainWindow;
            Office365_UserID = w.textBoxTemplate1Office365AdminID.Text;
            Office365_PW = w.textBoxTemplate1Office365AdminPassword.Password;
            // Starts the query only after the credentials are captured, since DoWork reads those
            // fields.
            backgroundWorker.RunWorkerAsync();
        }
        private void button1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MainWindow w = (MainWindow)System.Windows.Application.Current.MainWindow;
            if (listBox1.SelectedItem != null)
            {
                // The selected policy name is copied to the main window before the dialog closes.
                w.textBoxTemplate1Office365ASPolicy.Text = listBox1.SelectedItem.ToString();
                Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select an item from the list.");
            }
        }
    }
}
