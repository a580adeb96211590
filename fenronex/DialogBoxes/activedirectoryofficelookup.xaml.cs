/*
 * Reads office and postal-address attributes of every user in the current domain on a background
 * worker and collapses them into address rows in ADResultCollection. A header click sorts the rows
 * by that column, and choosing a row copies its fields into the main window. Rows are added from
 * the worker thread. ObservableCollectionEx therefore sends each CollectionChanged notification to
 * a subscriber on that subscriber's own dispatcher thread. Header clicks re-sort the collection's
 * default view. _lastHeaderClicked and _lastDirection carry the sort state from one click to the
 * next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

using System.Windows.Shapes;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;


namespace FenroNex.DialogBoxes
{
	public partial class ActiveDirectoryOfficeLookup : Window
	{
		/// <summary>
		/// DoWork starts every property at "" and overwrites it only when the attribute exists.
		/// Rows built there therefore never hold null, which button1_Click relies on when it calls
		/// ToString and ToUpper.
		/// </summary>
		public class ADResultData
		{
			// List of columns
			public string ADOffice { get; set; }
			public string ADStreeAddress { get; set; }
			public string ADCity { get; set; }
			public string ADState { get; set; }
			public string ADPostalCode { get; set; }
			public string ADCountry { get; set; }
		}

		/// <summary>
		/// Raises CollectionChanged one handler at a time. A handler whose target is a
		/// DispatcherObject owned by another thread runs synchronously through that object's
		/// Dispatcher at DataBind priority. Every other handler runs on the thread that changed the
		/// collection.
		/// </summary>
		public class ObservableCollectionEx<T> : ObservableCollection<T>
		{
			/// <summary>
			/// This event replaces the base class's event, so subscribers are reached only through
			/// the override below.
			/// </summary>
			public override event NotifyCollectionChangedEventHandler CollectionChanged;

			protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
			{
				// BlockReentrancy is held while the handlers run.
				using (BlockReentrancy())
				{
					NotifyCollectionChangedEventHandler eventHandler = CollectionChanged;
					if (eventHandler == null)
						return;

					// The invocation list is walked so each handler can be routed to its own
					// thread.
					Delegate[] delegates = eventHandler.GetInvocationList();
					// Walk thru invocation list
					foreach (NotifyCollectionChangedEventHandler handler in delegates)
					{
						DispatcherObject dispatcherObject = handler.Target as DispatcherObject;
						// If the subscriber is a DispatcherObject and different thread
						if (dispatcherObject != null && dispatcherObject.CheckAccess() == false)
						{
							// Invoke handler in the target dispatcher's thread
							dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, this, e);
						}
						else // Execute handler as is
							handler(this, e);
					}
				}
			}
		}

		BackgroundWorker backgroundWorker;

		public ObservableCollectionEx<ADResultData> ADResultCollection
		{
			get { return _ADResultCollection; }
		}
		private readonly ObservableCollectionEx<ADResultData> _ADResultCollection =
					new ObservableCollectionEx<ADResultData>();

		public ActiveDirectoryOfficeLookup()
		{

			InitializeComponent();

			backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
		}

		/// <summary>
		/// The header last sorted on, or null before any sort. It decides whether the next click on
		/// it flips the direction and whose arrow to remove.
		/// </summary>
		private GridViewColumnHeader _lastHeaderClicked = null;
		private ListSortDirection _lastDirection = ListSortDirection.Ascending;

		private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try {

				DirectoryEntry root = new DirectoryEntry("LDAP://RootDSE");

				string dnsDomain = root.Properties["defaultNamingContext"].Value.ToString();

				DirectoryEntry dirEntry = new DirectoryEntry("LDAP://" + dnsDomain);

				DirectorySearcher search = new DirectorySearcher(dirEntry);
				search.SearchRoot = dirEntry;
				search.Filter = "(&(objectClass=user))";
				// "l", "st" and "co" are the LDAP attributes for locality (city), state and
				// country name.
				search.PropertiesToLoad.Add("PhysicalDeliveryOfficeName");
				search.PropertiesToLoad.Add("StreetAddress");
				search.PropertiesToLoad.Add("l");
				search.PropertiesToLoad.Add("st");
				search.PropertiesToLoad.Add("postalCode");
				search.PropertiesToLoad.Add("co");
				search.SizeLimit = 9999;
				search.PageSize = 1000;

				SearchResultCollection allUsers = null;
				allUsers = search.FindAll();

				if (allUsers != null) {

					foreach (SearchResult result in allUsers) {

						ADResultData item = new ADResultData();
						item.ADOffice = "";
						item.ADStreeAddress = "";
						item.ADCity = "";
						item.ADState = "";
						item.ADPostalCode = "";
						item.ADCountry = "";

						if (result.Properties.Contains("PhysicalDeliveryOfficeName")) {

							item.ADOffice = result.Properties["PhysicalDeliveryOfficeName"][0].ToString();
						}
						if (result.Properties.Contains("StreetAddress")) {

							item.ADStreeAddress = result.Properties["StreetAddress"][0].ToString();
						}
						if (result.Properties.Contains("l")) {

							item.ADCity = result.Properties["l"][0].ToString();
						}
						if (result.Properties.Contains("st")) {

							item.ADState = result.Properties["st"][0].ToString();
						}
						if (result.Properties.Contains("postalCode")) {

							item.ADPostalCode = result.Properties["postalCode"][0].ToString();
						}
						if (result.Properties.Contains("co")) {

							item.ADCountry = result.Properties["co"][0].ToString();
						}


						// Each flag records whether the new value equals that field of any
						// existing row, not necessarily the same row. The row is skipped only when
						// all six flags are true. For example, office "A" matching one row and
						// street "2 Oak" matching another still count as found, if the other four
						// fields also match somewhere.
						bool boolADOffice = false;
						bool boolADStreeAddress = false;
						bool boolADCity = false;
						bool boolADState = false;
						bool boolADPostalCode = false;
						bool boolADCountry = false;


						// The collection is only modified on this thread while the search runs.
						foreach (ADResultData listitem in ADResultCollection) {
							if (item.ADOffice == listitem.ADOffice) {
								boolADOffice = true;
							}
							if (item.ADStreeAddress == listitem.ADStreeAddress) {
								boolADStreeAddress = true;
							}
							if (item.ADCity == listitem.ADCity) {
								boolADCity = true;
							}
							if (item.ADState == listitem.ADState) {
								boolADState = true;
							}
							if (item.ADPostalCode == listitem.ADPostalCode) {
								boolADPostalCode = true;
							}
							if (item.ADCountry == listitem.ADCountry) {
								boolADCountry = true;
							}
						}


						if (boolADOffice == false || boolADStreeAddress == false || boolADCity == false || boolADState == false || boolADPostalCode == false || boolADCountry == false) {

							// Entries with an empty street are never added, whatever their other
							// fields hold.
							if (item.ADStreeAddress != "") {
								ADResultCollection.Add(item);
							}
						}

					}
				}


				dirEntry.Close();


			} catch (Exception ex) {
				// The exception is caught, so RunWorkerCompleted still runs and the rows added so
				// far stay in the collection.
				MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
			}



		}

		/// <summary>
		/// Rows have already appeared through the collection's notifications, so this only swaps
		/// the progress controls for the result text.
		/// </summary>
		private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			textBlock1.Visibility = Visibility.Visible;
			textBlock2.Visibility = Visibility.Collapsed;
			progressBar1.Visibility = Visibility.Collapsed;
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

			if (ListView.SelectedItem != null) {
				ADResultData item = ListView.SelectedItem as ADResultData;

				mw.textBoxTemplate1Office.Text = item.ADOffice.ToString();
				mw.textBoxTemplate1Street.Text = item.ADStreeAddress.ToString();
				mw.textBoxTemplate1City.Text = item.ADCity.ToString();
				mw.textBoxTemplate1State.Text = item.ADState.ToString();
				mw.textBoxTemplate1ZipCode.Text = item.ADPostalCode.ToString();
				// The country is upper-cased before it is assigned. It only selects an entry if
				// the combo box holds an item equal to that upper-case string.
				mw.comboBoxTemplate1Country.SelectedItem = item.ADCountry.ToUpper();


				this.Close();

			} else {
				MessageBox.Show("Please select an Office.");
			}

		}

		/// <summary>
		/// A header that was not the last one sorted starts ascending, and clicking the same header
		/// again flips the direction. For example, clicking City sorts ascending, City again sorts
		/// descending, and then State sorts ascending. Clicks on the padding header past the last
		/// column are ignored.
		/// </summary>
		private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

			if (headerClicked != null) {
				if (headerClicked.Role != GridViewColumnHeaderRole.Padding) {
					ListSortDirection direction;
					if (headerClicked != _lastHeaderClicked) {
						direction = ListSortDirection.Ascending;
					} else {
						if (_lastDirection == ListSortDirection.Ascending) {
							direction = ListSortDirection.Descending;
						} else {
							direction = ListSortDirection.Ascending;
						}
					}

					// The column must have a Binding as its DisplayMemberBinding. Its path, such
					// as "ADCity", names the property to sort by.
					var columnBinding = (Binding)headerClicked.Column.DisplayMemberBinding;
					var sortBy = columnBinding.Path.Path;

					Sort(sortBy, direction);

					if (direction == ListSortDirection.Ascending) {
						headerClicked.Column.HeaderTemplate =
						  Resources["HeaderTemplateArrowUp"] as DataTemplate;
					} else {
						headerClicked.Column.HeaderTemplate =
						  Resources["HeaderTemplateArrowDown"] as DataTemplate;
					}

					// Remove arrow from previously sorted header
					if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked) {
						// Only one header shows an arrow at a time.
						_lastHeaderClicked.Column.HeaderTemplate = null;
					}


					_lastHeaderClicked = headerClicked;
					_lastDirection = direction;
				}
			}
		}

		private void Sort(string sortBy, ListSortDirection direction)
		{
			// Sorting changes only the default view over ItemsSource, not the order inside the
			// collection. Clearing first keeps the view sorted by a single column.
			ICollectionView dataView = CollectionViewSource.GetDefaultView(ListView.ItemsSource);

			dataView.SortDescriptions.Clear();
			SortDescription sd = new SortDescription(sortBy, direction);
			dataView.SortDescriptions.Add(sd);
			dataView.Refresh();
		}

	}
}
