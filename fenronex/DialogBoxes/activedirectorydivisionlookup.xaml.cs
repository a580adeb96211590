/*
 * Collects the distinct, non-empty "division" values of every user object in the current Active
 * Directory domain, then lets the user copy one into the main window. Window_Loaded starts the
 * background worker. BackgroundWorker_DoWork runs the directory search off the UI thread and fills
 * ADResultArrayList. BackgroundWorker_RunWorkerCompleted then hides the progress controls and
 * shows the sorted list in listBox1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using System.Windows.Threading;
using System.ComponentModel;

using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;


namespace FenroNex.DialogBoxes
{
	public partial class ActiveDirectorydivisionLookup : Window
	{

		BackgroundWorker backgroundWorker;

		/// <summary>
		/// DoWork writes this list and RunWorkerCompleted reads it. BackgroundWorker raises
		/// RunWorkerCompleted only after DoWork returns, so the two never use the list at the same
		/// time.
		/// </summary>
		List<string> ADResultArrayList = new List<string>();


		public ActiveDirectorydivisionLookup()
		{

			InitializeComponent();

			backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
		}

		private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try {

				DirectoryEntry root = new DirectoryEntry("LDAP://RootDSE");

				// RootDSE's defaultNamingContext is the distinguished name of the domain. It
				// becomes the base of the LDAP path searched below.
				string dnsDomain = root.Properties["defaultNamingContext"].Value.ToString();

				DirectoryEntry dirEntry = new DirectoryEntry("LDAP://" + dnsDomain);

				DirectorySearcher search = new DirectorySearcher(dirEntry);
				search.SearchRoot = dirEntry;
				search.Filter = "(&(objectClass=user))";
				search.PropertiesToLoad.Add("division");
				// A non-zero PageSize makes the server return paged results, so one query can pass
				// the server's per-page cap. SizeLimit still caps the total at 9999 entries.
				search.PageSize = 1000;
				search.SizeLimit = 9999;

				SearchResultCollection allUsers = null;
				allUsers = search.FindAll();

				if (allUsers != null) {

					foreach (SearchResult result in allUsers) {

						string tempvalue = "";

						if (result.Properties.Contains("division")) {

							// Only the first value of the attribute is read.
							tempvalue = result.Properties["division"][0].ToString();
						}


						if (tempvalue != "") {

							// This is a linear, case-sensitive check, so "Sales" and "sales" are
							// both kept.
							if (ADResultArrayList.Contains(tempvalue) == false) {

								ADResultArrayList.Add(tempvalue);
							}
						}




					}
				}

				dirEntry.Close();



			} catch (Exception ex) {
				// A failure is caught here, so DoWork still completes normally and
				// RunWorkerCompleted shows whatever was collected before the error.
				MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
			}



		}

		private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			textBlock1.Visibility = Visibility.Visible;
			textBlock2.Visibility = Visibility.Collapsed;
			progressBar1.Visibility = Visibility.Collapsed;

			ADResultArrayList.Sort();

			foreach (string item in ADResultArrayList) {
				listBox1.Items.Add(item);
			}
		}

		private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{

		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{

			backgroundWorker.RunWorkerAsync();

		}

		private void button1_Click(object sender, RoutedEventArgs e)
		{
			MainWindow mw = (MainWindow)System.Windows.Application.Current.MainWindow;

			// With no selection the window stays open.
			if (listBox1.SelectedItem != null) {

				mw.textBoxTemplate1ADdivision.Text = listBox1.SelectedItem.ToString();


				this.Close();

			} else {
				MessageBox.Show("Please select an Item");
			}

		}

	}
}
