/*
 * Checks whether an SMTP address is already present in any user's proxyAddresses in the domain.
 * The search button, or Enter in the input, escapes the typed text, resets the result fields and
 * starts a background worker. The worker runs one directory query and stores the first match's
 * attributes in private fields. The completion handler, back on the UI thread, lists those fields
 * with a red border, or reports the address as free with a green one.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows.Input;
using System.Windows.Media;

using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.DirectoryServices;


using System.ComponentModel.DataAnnotations;

#pragma warning disable 1591

namespace SelvaTor
{
    public partial class ActiveDirectorySMTPLookup : Window
    {
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Set on the UI thread before the worker starts, and read by DoWork, which reads no
        /// controls.
        /// </summary>
        private string SearchValue = "";

        /// <summary>
        /// The result fields are written by DoWork and read by the completion handler; the click
        /// handler blanks them first, so a match lacking an attribute shows an empty value rather
        /// than one from an earlier search.
        /// </summary>
        private string ResultProxyAddresses = "";
        private string ResultdisplayName = "";
        private string ResultSamAccountName = "";
        private string Resulttitle = "";
        private string Resultdepartment = "";


        /// <summary>
        /// Set on both branches of every completed query, true on a match and false otherwise; an
        /// exception leaves the prior value, which the completion handler then ignores.
        /// </summary>
        private bool ResultDOESITEXIST = false;

        public ActiveDirectorySMTPLookup()
        {
            InitializeComponent();
            BackgroundWorker bw = this.FindResource("backgroundWorker") as BackgroundWorker;
            this.backgroundWorker = bw;
        }





        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {

                DirectoryEntry entry = AdUtil.getDomainDirectoryEntry();

                DirectorySearcher search = new DirectorySearcher(entry);
                search.SearchRoot = entry;
                string filter = "(&(objectClass=user)(proxyAddresses=smtp:" + this.SearchValue + "))"; ;
                search.Filter = filter;

                search.PropertiesToLoad.Add("proxyAddresses");
                search.PropertiesToLoad.Add("displayName");
                search.PropertiesToLoad.Add("SamAccountName");
                search.PropertiesToLoad.Add("title");
                search.PropertiesToLoad.Add("department");
                search.SizeLimit = 9999;

                System.DirectoryServices.SearchResult result = null;

                // Only the first matching user is examined.
                result = search.FindOne();

                if (result != null)
                {
                    this.ResultDOESITEXIST = true;
                    if (result.Properties.Contains("proxyAddresses"))
                    {
                        // Only the first value of the multi-valued proxyAddresses is kept, and it
                        // need not be the address that matched.
                        ResultProxyAddresses = result.Properties["proxyAddresses"][0].ToString();
                    }
                    if (result.Properties.Contains("displayName"))
                    {
                        ResultdisplayName = result.Properties["displayName"][0].ToString();
                    }
                    if (result.Properties.Contains("SamAccountName"))
                    {
                        ResultSamAccountName = result.Properties["SamAccountName"][0].ToString();
                    }
                    if (result.Properties.Contains("title"))
                    {
                        Resulttitle = result.Properties["title"][0].ToString();
                    }
                    if (result.Properties.Contains("Department"))
                    {
                        Resultdepartment = result.Properties["Department"][0].ToString();
                    }


                }

                if (result == null)
                {
                    this.ResultDOESITEXIST = false;
                }

                entry.Close();
            }
            catch (Exception ex)
            {
                // The exception is passed on to the completed handler, which then shows no
                // result for the address.
                System.Windows.MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                throw;

            }

        } // End of BackgroundWorker_DoWork

        /// <summary>
        /// Controls are restored before the error check, so the window is usable again after a
        /// failed query; a failed run adds nothing to the list.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Collapsed;
            progressBar1.Visibility = Visibility.Collapsed;
            buttonSearch.IsEnabled = true;

            if (e.Error != null)
            {
                return;
            }

            if (this.ResultDOESITEXIST == true)
            {
                this.textBox1.SetValue(Control.BorderBrushProperty, Brushes.Red);
                listBox1.Items.Add("!!!!! SMTP Address exist in Active Directory !!!!!");
                listBox1.Items.Add("");
                listBox1.Items.Add("DisplayName: " + ResultdisplayName);
                listBox1.Items.Add("SamAccountName: " + ResultSamAccountName);
                listBox1.Items.Add("Title: " + Resulttitle);
                listBox1.Items.Add("Department: " + Resultdepartment);
                listBox1.Items.Add("ProxyAddresses: " + ResultProxyAddresses);
            }

            if (this.ResultDOESITEXIST == false)
            {
                this.textBox1.SetValue(Control.BorderBrushProperty, Brushes.Green);
                listBox1.Items.Add("------ SMTP Address is available for use ------");
            }

        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }



        private void Window_Loaded(object sender, RoutedEventArgs e)
        {


        }



        /// <summary>
        /// The escaped value and the blank result fields are set before RunWorkerAsync because
        /// DoWork reads and writes them on the worker thread; the busy check avoids the exception
        /// RunWorkerAsync throws during a run.
        /// </summary>
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            if (backgroundWorker.IsBusy)
            {
                return;
            }

            textBlock2.Visibility = Visibility.Visible;
            progressBar1.Visibility = Visibility.Visible;

            listBox1.Items.Clear();

            this.SearchValue = EscapeLdapFilterValue(this.textBox1.Text);

            this.ResultProxyAddresses = "";
            this.ResultdisplayName = "";
            this.ResultSamAccountName = "";
            this.Resulttitle = "";
            this.Resultdepartment = "";

            backgroundWorker.RunWorkerAsync();

            buttonSearch.IsEnabled = false;

        }


        /// <summary>
        /// Replaces backslash, asterisk, parentheses and NUL with a backslash and two hex digits,
        /// so the text stays a literal value inside the filter; for example, a(b becomes a\28b.
        /// Null or empty input is returned as is, which in DoWork gives the filter value smtp: with
        /// nothing after it.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': escaped.Append("\\5c"); break;
                    case '*': escaped.Append("\\2a"); break;
                    case '(': escaped.Append("\\28"); break;
                    case ')': escaped.Append("\\29"); break;
                    case '\0': escaped.Append("\\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }


        /// <summary>
        /// Enter raises the search button's Click event, so it follows the same path, busy check
        /// included.
        /// </summary>
        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.buttonSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }
    }
}
