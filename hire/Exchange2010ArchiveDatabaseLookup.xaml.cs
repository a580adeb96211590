using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace SelvaTor {
    /// <summary>
    /// Interaction logic for Exchange2010ArchiveDatabaseLookup.xaml
    /// </summary>
    public partial class Exchange2010ArchiveDatabaseLookup : Window, IComponentConnector {
        private BackgroundWorker backgroundWorker;
        internal Button button1;
        internal TextBlock textBlock1;
        internal ListBox listBox1;
        internal ProgressBar progressBar1;
        internal TextBlock textBlock2;
        private bool _contentLoaded;
        private string exchange2010hostname = "";

        public Exchange2010ArchiveDatabaseLookup() {
            InitializeComponent();
            this.backgroundWorker = ((System.ComponentModel.BackgroundWorker)(this.FindResource("backgroundWorker")));
        }

        private void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
            AdExchangeCacheFile.getInstance().syncExchagneDatabases();
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
            this.textBlock1.Visibility = System.Windows.Visibility.Visible;
            this.textBlock2.Visibility = System.Windows.Visibility.Hidden;
            this.progressBar1.Visibility = System.Windows.Visibility.Hidden;

            this.refreshDatabases();
        }

        private void refreshDatabases() {
            this.listBox1.Items.Clear();

            IEnumerable<string> databases = AdExchangeManager.getInstance().ExchangeDatabases;
            foreach (string dbName in databases) {
                this.listBox1.Items.Add(dbName);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e) {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            MainWindow application = ((MainWindow)(System.Windows.Application.Current.MainWindow));
            this.exchange2010hostname = application.textBoxTemplate1Exchange2010server.Text;

            if (PersistSetting.getInstance().isDiscoveryInAutoMode() && !AdExchangeCacheFile.getInstance().isDiscoveryRun()) {
                this.backgroundWorker.RunWorkerAsync();
            }
            else {
                this.textBlock1.Visibility = System.Windows.Visibility.Visible;
                this.textBlock2.Visibility = System.Windows.Visibility.Hidden;
                this.progressBar1.Visibility = System.Windows.Visibility.Hidden;
            }
            this.refreshDatabases();
        }

        private void button1_Click(object sender, RoutedEventArgs e) {
            MainWindow application = ((MainWindow)(System.Windows.Application.Current.MainWindow));
            if (this.listBox1.SelectedItem != null) {
                application.textBoxTemplate1Exchange2010ArchiveDatabase.Text = this.listBox1.SelectedItem.ToString();
                this.Close();
            }
            else {
                MessageBox.Show("Please select a Database");
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (this._contentLoaded) {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Z-Hire;component/dialogboxes/exchange2010archivedatabaselookup.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                    ((Exchange2010ArchiveDatabaseLookup)(target)).Loaded += new System.Windows.RoutedEventHandler(this.Window_Loaded);
                    break;
                case 2:
                    ((System.ComponentModel.BackgroundWorker)(target)).DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
                    ((System.ComponentModel.BackgroundWorker)(target)).RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
                    ((System.ComponentModel.BackgroundWorker)(target)).ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BackgroundWorker_ProgressChanged);
                    break;
                case 3:
                    this.button1 = ((Button)(target));
                    this.button1.Click += new System.Windows.RoutedEventHandler(this.button1_Click);
                    break;
                case 4:
                    this.textBlock1 = ((TextBlock)(target));
                    break;
                case 5:
                    this.listBox1 = ((ListBox)(target));
                    break;
                case 6:
                    this.progressBar1 = ((ProgressBar)(target));
                    break;
                case 7:
                    this.textBlock2 = ((TextBlock)(target));
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}
