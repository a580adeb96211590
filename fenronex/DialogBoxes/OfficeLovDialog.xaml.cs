/*
 * Dialog for maintaining the saved list of offices with their postal addresses, and for picking
 * one of them. The constructor loads the persisted offices into a bindable collection, and the add
 * and delete buttons edit that collection. Closing the window writes the whole collection back to
 * the settings store, whichever way the dialog was closed. Select copies the chosen row into
 * SelectedValue and sets SelectionConfirmed before closing, so the code that opened the dialog can
 * tell a confirmed pick from a plain close.
 */
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SelvaTor;
using System.Xml.Linq;
using FenroNex.AppCode;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for OfficeLovDialog.xaml
    /// </summary>
    public partial class OfficeLovDialog : Window
    {
        /// <summary>
        /// Observable collection that delivers change notifications on each subscriber's own
        /// thread. A subscriber that is a DispatcherObject owned by another thread gets the event
        /// on its dispatcher, not on the thread that changed the collection.
        /// </summary>
        public class ObservableCollectionEx<T> : ObservableCollection<T>
        {
            /// <summary>
            /// Overriding the event gives this class its own handler list, and OnCollectionChanged
            /// below walks that list.
            /// </summary>
            public override event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;

            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {

                // Be nice - use BlockReentrancy like MSDN said
                using (BlockReentrancy())
                {
                    // Copying the delegate to a local keeps the null check and the walk on the
                    // same handler list, even if a subscriber detaches in the meantime.
                    var eventHandler = CollectionChanged;
                    if (eventHandler == null)
                        return;

                    Delegate[] delegates = eventHandler.GetInvocationList();

                    // Walk thru invocation list
                    foreach (NotifyCollectionChangedEventHandler handler in delegates)
                    {
                        var dispatcherObject = handler.Target as DispatcherObject;
                        // If the subscriber is a DispatcherObject and different thread
                        if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                        {
                            // Invoke handler in the target dispatcher's thread 
                            dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, this, e);
                        }
                        else // Execute handler as is
                        {
                            handler(this, e);
                        }
                    }
                }
            }
        }

        public class ADResultData
        {
            public String ADOffice
            {
                get;
                set;
            }

            public String ADStreeAddress
            {
                get;
                set;
            }

            public String ADCity
            {
                get;
                set;
            }

            public String ADState
            {
                get;
                set;
            }

            public String ADPostalCode
            {
                get;
                set;
            }

            public String ADCountry
            {
                get;
                set;
            }

            /// <summary>
            /// Two rows are equal when all six fields match, and null matches null. Contains and
            /// Remove on the collection depend on this comparison.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null || !(obj is ADResultData))
                {
                    return false;
                }
                else
                {
                    ADResultData tempObj = (ADResultData)obj;
                    return tempObj.ADCity == this.ADCity
                   && tempObj.ADState == this.ADState
                    && tempObj.ADCountry == this.ADCountry
                     && tempObj.ADPostalCode == this.ADPostalCode
                      && tempObj.ADStreeAddress == this.ADStreeAddress
                       && tempObj.ADOffice == this.ADOffice;

                }
            }
        }

        private ObservableCollectionEx<ADResultData> _ADResultCollection = new ObservableCollectionEx<ADResultData>();

        public ObservableCollectionEx<ADResultData> ADResultCollection
        {
            get
            {
                return _ADResultCollection;
            }
        }



        public OfficeLovDialog()
        {
            InitializeComponent();

            // Every saved office becomes a row. Unlike the add button, this makes no duplicate
            // check.
            foreach (ADOffice office in PersistSetting.getInstance().CommonSettings.getLovsOffice(IdentConstants.LOV_Offices))
                _ADResultCollection.Add(new ADResultData { ADOffice = office.OfficeName, ADCity = office.City, ADState = office.State, ADCountry = office.Country, ADStreeAddress = office.StreeAddress, ADPostalCode = office.PostalCode });

            Utility.initCountryList(comboBoxTemplate1Country);

        }

        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        { }


        private void button1_Click(object sender, RoutedEventArgs e)
        {
            ADResultData newObj = new ADResultData();
            newObj.ADOffice = this.textBoxOfficeName.Text;
            newObj.ADStreeAddress = this.textBoxStreetAddress.Text;
            newObj.ADCity = this.textBoxCity.Text;
            newObj.ADState = this.textBoxState.Text;
            newObj.ADPostalCode = this.textBoxZip.Text;
            // SelectedItem is null when no country is picked, and such a row is still accepted.
            newObj.ADCountry = (String)this.comboBoxTemplate1Country.SelectedItem;
            // A row equal in all six fields to an existing one is skipped, so clicking Add twice
            // with the same input adds only one row.
            if (!_ADResultCollection.Contains(newObj))
            {
                _ADResultCollection.Add(newObj);
            }


        }

        public ADOffice SelectedValue
        {
            get;
            set;
        }

        public bool SelectionConfirmed
        {
            get;
            set;
        }

        private void buttonSelect_Click(object sender, RoutedEventArgs e)
        {
            if (this.ListViewOffices.SelectedItem != null)
            {
                ADResultData item = (ADResultData)this.ListViewOffices.SelectedItem;
                // A new ADOffice is built from the row's fields, so removing the row afterwards
                // does not affect the returned value.
                SelectedValue = new ADOffice();
                SelectedValue.City = item.ADCity;
                SelectedValue.Country = item.ADCountry;
                SelectedValue.OfficeName = item.ADOffice;
                SelectedValue.PostalCode = item.ADPostalCode;
                SelectedValue.State = item.ADState;
                SelectedValue.StreeAddress = item.ADStreeAddress;
                // This flag stays false and SelectedValue stays null when the window is closed
                // without a selection.
                SelectionConfirmed = true;
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select an Office.");
            }

        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (this.ListViewOffices.SelectedItem != null)
            {
                ADResultData item = (ADResultData)this.ListViewOffices.SelectedItem;
                // Remove drops the first row that is equal under the six-field Equals. That is the
                // selected row unless an identical row comes before it.
                _ADResultCollection.Remove(item);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {


            // Saving happens on every close, including after Select. The SortedSet orders the
            // offices by ADOffice's default comparer and keeps only one of any offices that
            // compare equal.
            PersistSetting.getInstance().setLovsOffices(IdentConstants.LOV_Offices, new System.Collections.Generic.SortedSet<ADOffice>(_ADResultCollection.Select(item => new ADOffice { OfficeName = item.ADOffice, City = item.ADCity, State = item.ADState, Country = item.ADCountry, StreeAddress = item.ADStreeAddress, PostalCode = item.ADPostalCode })));

        }


        private XElement toXml()
        {
            // Builds one LOV_Office element per row, with a child element for each field named
            // after its UserConfig_AD setting.
            XElement result = new XElement(IdentConstants.LOV_Values);

            XElement element;
            foreach (ADResultData item in this._ADResultCollection)
            {
                element = new XElement(IdentConstants.LOV_Office);
                element.Add(new XElement("UserConfig_AD_Office", item.ADOffice));
                element.Add(new XElement("UserConfig_AD_City", item.ADCity));
                element.Add(new XElement("UserConfig_AD_Country", item.ADCountry));
                element.Add(new XElement("UserConfig_AD_State", item.ADState));
                element.Add(new XElement("UserConfig_AD_Zip", item.ADPostalCode));
                element.Add(new XElement("UserConfig_AD_Street", item.ADStreeAddress));

                result.Add(element);
            }

            return result;
        }

        private void fromXml(XElement rele)
        {
            // A null root leaves the collection unchanged.
            if (rele == null)
            {
                return;
            }

            ADResultData itemResult;
            foreach (XElement element in rele.Elements(IdentConstants.LOV_Office))
            {
                itemResult = new ADResultData();
                // Casting an XElement to string yields null for a missing child, so an absent
                // field becomes null instead of throwing. Fields are found by name, so their order
                // in the XML does not matter.
                itemResult.ADOffice = (String)element.Element("UserConfig_AD_Office");
                itemResult.ADCity = (String)element.Element("UserConfig_AD_City");
                itemResult.ADState = (String)element.Element("UserConfig_AD_State");
                itemResult.ADCountry = (String)element.Element("UserConfig_AD_Country");
                itemResult.ADStreeAddress = (String)element.Element("UserConfig_AD_Street");
                itemResult.ADPostalCode = (String)element.Element("UserConfig_AD_Zip");

                // Rows are appended without the duplicate check that the add button makes.
                _ADResultCollection.Add(itemResult);
            }
        }



    }

}
