using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace SelvaTor {
    /// <summary>
    /// Interaction logic for Exchange2010MailboxLookup.xaml
    /// </summary>
    public partial class Exchange2010MailboxLookup : Window, IComponentConnector {
        private BackgroundWorker backgroundWorker;
        internal System.Windows.Controls.Button button1;
        internal System.Windows.Controls.TextBlock textBlock1;
        internal System.Windows.Controls.ListBox listBox1;
        internal System.Windows.Controls.ProgressBar progressBar1;
        internal System.Windows.Controls.TextBlock textBlock2;
        internal System.Windows.Controls.TextBox textBox1;
        internal System.Windows.Controls.Button buttonSearch;
        private bool _contentLoaded;
        private List<string> EXResultArrayList = new List<string>();
        private string exchange2010hostname = "";
        private string SearchUser = "";

        public Exchange2010MailboxLookup(string title, string server) {
            InitializeComponent();
            this.backgroundWorker = ((System.ComponentModel.BackgroundWorker)(this.FindResource("backgroundWorker")));
            this.Title = title;
            this.exchange2010hostname = server;
        }

        public string SelectedMailbox { get; private set; }

        private void buttonSearch_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.textBlock2.Visibility = System.Windows.Visibility.Visible;
            this.progressBar1.Visibility = System.Windows.Visibility.Visible;
            this.listBox1.Items.Clear();
            this.EXResultArrayList.Clear();

            this.SearchUser = this.textBox1.Text;

            this.backgroundWorker.RunWorkerAsync();
            this.buttonSearch.IsEnabled = false;
        }

        private void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
            try {
                PSCredential credential = null;
                WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new System.Uri("http://" + this.exchange2010hostname + "/PowerShell"),
                                                                               "http://schemas.microsoft.com/powershell/Microsoft.Exchange", credential);
                connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;

                Runspace runSpace = RunspaceFactory.CreateRunspace(connectionInfo);

                Command command = new Command("Get-Mailbox");

                if (SearchUser != "") {
                    command.Parameters.Add("anr", SearchUser);
                }

                runSpace.Open();
                Pipeline pipeLine = runSpace.CreatePipeline();
                pipeLine.Commands.Add(command);

                System.Collections.ObjectModel.Collection<PSObject> testResult = AdUtil.invokePipeLine(pipeLine);

                if (testResult != null) {
                    foreach (PSObject outputItem in testResult) {
                        string returnData = ((string)(outputItem.Properties["UserPrincipalName"].Value));
                        this.EXResultArrayList.Add(returnData);
                    }
                }

                runSpace.Dispose();
            }
            catch (System.Exception exp) {
                System.Windows.MessageBox.Show(exp.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
            this.textBlock2.Visibility = System.Windows.Visibility.Hidden;
            this.progressBar1.Visibility = System.Windows.Visibility.Hidden;

            this.EXResultArrayList.Sort();
            foreach (String results in this.EXResultArrayList) {
                this.listBox1.Items.Add(results);
            }
            this.buttonSearch.IsEnabled = true;
        }

        private void BackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e) {
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
        }

        private void button1_Click(object sender, System.Windows.RoutedEventArgs e) {
            MainWindow application = ((MainWindow)(System.Windows.Application.Current.MainWindow));
            if (this.listBox1.SelectedItem != null) {
                this.SelectedMailbox = this.listBox1.SelectedItem.ToString();
                this.Close();
            }
            else {
                MessageBox.Show("Please select a User");
            }
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return && this.buttonSearch.IsEnabled) {
                this.buttonSearch.RaiseEvent(new System.Windows.RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (this._contentLoaded) {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/dialogboxes/exchange2010mailboxlookup.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                    ((Exchange2010MailboxLookup)(target)).Loaded += new System.Windows.RoutedEventHandler(this.Window_Loaded);
                    break;
                case 2:
                    ((System.ComponentModel.BackgroundWorker)(target)).DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
                    ((System.ComponentModel.BackgroundWorker)(target)).RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
                    ((System.ComponentModel.BackgroundWorker)(target)).ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BackgroundWorker_ProgressChanged);
                    break;
                case 3:
                    this.button1 = ((System.Windows.Controls.Button)(target));
                    this.button1.Click += new System.Windows.RoutedEventHandler(this.button1_Click);
                    break;
                case 4:
                    this.textBlock1 = ((System.Windows.Controls.TextBlock)(target));
                    break;
                case 5:
                    this.listBox1 = ((System.Windows.Controls.ListBox)(target));
                    break;
                case 6:
                    this.progressBar1 = ((System.Windows.Controls.ProgressBar)(target));
                    break;
                case 7:
                    this.textBlock2 = ((System.Windows.Controls.TextBlock)(target));
                    break;
                case 8:
                    this.textBox1 = ((System.Windows.Controls.TextBox)(target));
                    this.textBox1.KeyDown += new System.Windows.Input.KeyEventHandler(this.OnKeyDownHandler);
                    break;
                case 9:
                    this.buttonSearch = ((System.Windows.Controls.Button)(target));
                    this.buttonSearch.Click += new System.Windows.RoutedEventHandler(this.buttonSearch_Click);
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}
