using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SelvaTor
{
    public partial class ActiveDirectoryDepartmentLookup
    {
        private BackgroundWorker backgroundWorker;

        string lookupContextUrl;

        /// <summary>
        /// contextUrl is kept and passed to the user import, which decides where departments are
        /// read from.
        /// </summary>
        public ActiveDirectoryDepartmentLookup(string contextUrl)
        {
            InitializeComponent();
            this.lookupContextUrl = contextUrl;
            // This gets the object that you inserted into the Resources in XAML
            // Notice that when creating a handler for the
            // RunWorkerCompleted event, the signature is:
            // RunWorkerCompletedEventHandler, so you have specific event
            // arguments
            backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
        }
        
        //BackGroundWork call =====================
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This method starts on a different thread.

            AdDomainCacheFile.getInstance().importUsers(this.lookupContextUrl);
            
        }

        //BackGroundWork Worker Completed========================================
        private void BackgroundWorker_RunWorkerCompleted(object sender,RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after the import, so the cached departments can be shown
            // directly.
            refreshDepartments();
        }


        /// <summary>
        /// Rebuilds the department list from the cache. Clearing first keeps a second call from
        /// adding the same entries twice.
        /// </summary>
        private void refreshDepartments()
        {

            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Collapsed;
            progressBar1.Visibility = Visibility.Collapsed;

            listBox1.Items.Clear();
            IList<string> adUserList = AdDomainCacheFile.getInstance().getCachedDepartments(); ;

            foreach (string user in adUserList)
            {
                listBox1.Items.Add(user);
            }

        }

        private void BackgroundWorker_ProgressChanged(
            object sender, ProgressChangedEventArgs e)
        {
        } 
           


        //Handles the Window Loaded call, Imports AD users from the any network
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Shows cached departments right away. A background import starts only in automatic
            // discovery mode and only while no users are cached.
            refreshDepartments();
            //使用多线程
            if (PersistSetting.getInstance().isDiscoveryInAutoMode() && AdDomainCacheFile.getInstance().DomainConfig.Users.Count()==0)
            {
                // After one import has filled the user cache, later openings reuse it and do not
                // search again.
                backgroundWorker.RunWorkerAsync();
            }
        }


        private void button1_Click(object sender, RoutedEventArgs e)
        {
             MainWindow oMainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

                // OK needs a selection; otherwise the dialog stays open and asks for one.
                if (listBox1.SelectedItem != null)
                {
                    oMainWindow.textBoxTemplate1Department.Text = listBox1.SelectedItem.ToString();
                    this.Close();
                }
                else
                {
                        MessageBox.Show("Please select an Item");
                }
        }
        
    }

}
