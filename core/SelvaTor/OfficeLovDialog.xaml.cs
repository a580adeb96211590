/*
 * Lets the user pick an office from a saved list, add offices typed into the address fields, and
 * remove entries. The azure flag given to the constructor selects which of two stored lists is
 * loaded, and the same flag picks the key the list is written back under. The constructor copies
 * the stored offices into an observable collection, the buttons edit that collection, and the
 * closing handler saves it as a sorted set. A caller reads SelectedValue and SelectionConfirmed
 * after the window has closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using System.ComponentModel;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for OfficeLovDialog.xaml
    /// </summary>
    public partial class OfficeLovDialog : Window
    {
        /// <summary>
        /// Working copy of the list. Every add, every delete and the final save go through this one
        /// collection, which ADResultCollection exposes read-only.
        /// </summary>
        private ObservableCollectionEx<ADOffice> _ADResultCollection = new ObservableCollectionEx<ADOffice>();
        public ObservableCollectionEx<ADOffice> ADResultCollection { get { return _ADResultCollection; } }
        private bool azure;
        public OfficeLovDialog(bool azure)
        {
            InitializeComponent();
            this.azure = azure;
            PersistSetting p = PersistSetting.getInstance();
            ICollection<ADOffice> c;
            if (azure)
            {
                c = p.CommonSettings.getLovsOffice(IdentConstants.LOV_Offices365);
            }
            else
            {
                c = p.CommonSettings.getLovsOffice(IdentConstants.LOV_Offices);
            }
            foreach (var office in c)
            {
                _ADResultCollection.Add(office);
            }
            // Fills the country picker. The Add button casts its SelectedItem to a string, so an
            // office added with no country picked stores a null country.
            Utility.initCountryList(comboBoxTemplate1Country);
        }

        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {

        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            ADOffice office = new ADOffice();
            office.OfficeName = textBoxOfficeName.Text;
            office.StreeAddress = textBoxStreetAddress.Text;
            office.City = textBoxCity.Text;
            office.State = textBoxState.Text;
            office.PostalCode = textBoxZip.Text;
            office.Country = (String)comboBoxTemplate1Country.SelectedItem;
            // Duplicates are skipped only as far as ADOffice's own equality recognises them. Empty
            // fields are not checked, so an office with blank fields can be added.
            if (_ADResultCollection.Contains(office) == false)
            {
                _ADResultCollection.Add(office);
            }
        }

        public ADOffice SelectedValue { get; set; }
        /// <summary>
        /// Stays false unless an office was chosen through the Select button, so closing the window
        /// any other way reads as a cancel.
        /// </summary>
        public Boolean SelectionConfirmed { get; set; }
        private void buttonSelect_Click(object sender, RoutedEventArgs e)
        {
            if (ListViewOffices.SelectedItem != null)
            {
                ADOffice office = ListViewOffices.SelectedItem as ADOffice;
                SelectedValue = office;
                SelectionConfirmed = true;
                this.Close(); ;
            }
            else
            {
                MessageBox.Show("Please select an Office.");
            }
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (ListViewOffices.SelectedItem != null)
            {
                ADOffice office = ListViewOffices.SelectedItem as ADOffice;
                _ADResultCollection.Remove(office);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // A SortedSet orders the offices by ADOffice's comparison and keeps only one of any
            // entries that compare equal, so the saved list can be shorter than the one shown.
            var sset = new SortedSet<ADOffice>();
            foreach (var i in _ADResultCollection)
            {
                sset.Add(i);
            }
            PersistSetting p = PersistSetting.getInstance();
            p.setLovsOffices(azure ? IdentConstants.LOV_Offices365 : IdentConstants.LOV_Offices, sset);
        }

        /// <summary>
        /// Builds one LOV_Office element per office, each holding six named child elements for the
        /// name and address fields.
        /// </summary>
        private XElement toXml()
        {
            XElement ele = new XElement(IdentConstants.LOV_Values);
            foreach (var c in _ADResultCollection)
            {
                XElement childele = new XElement(IdentConstants.LOV_Office);
                childele.Add(new XElement("UserConfig_AD_Office", c.OfficeName));
                childele.Add(new XElement("UserConfig_AD_City", c.City));
                childele.Add(new XElement("UserConfig_AD_Country", c.Country));
                childele.Add(new XElement("UserConfig_AD_State", c.State));
                childele.Add(new XElement("UserConfig_AD_Zip", c.PostalCode));
                childele.Add(new XElement("UserConfig_AD_Street", c.StreeAddress));
                ele.Add(childele);
            }
            return ele;

        }

        /// <summary>
        /// Appends the office elements found under rele to the current list without clearing it. A
        /// null element adds nothing.
        /// </summary>
        private void fromXml(XElement rele)
        {
            if (rele == null)
            {
                return;
            }
            var reles = rele.Elements(IdentConstants.LOV_Office);
            foreach (var r in reles)
            {
                var c = ADOffice.fromXml(r);
                _ADResultCollection.Add(c);
            }
        }
    }
}
