/*
 * Shows the service plans of chosen Office 365 SKUs as check boxes and returns the checked ones.
 * The constructor takes a comma-separated SKU list and a comma-separated list of plan@@sku
 * entries, and keeps only the plan part of each entry. On load, each selected SKU from
 * Office365Manager is listed, followed by one check box per plan, pre-checked when the plan name
 * is in the disabled list. The confirm button turns the checked boxes back into plan@@AccountSkuId
 * strings in SelectedValues and sets SelectionConfirmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic when assigning license to an Office365 user
    /// </summary>
    public partial class Office365AccountServicePlan : Window
    {
        System.Collections.IList selectedSkuIds;
        System.Collections.IList selectedDisabledPlans;

        public  System.Collections.Generic.IList<object> SelectedValues { get; set; }
        public  bool SelectionConfirmed { get; set; }

        public Office365AccountServicePlan(string selectedSkuIds, string disabledPlans)
        {
            // These strings are later matched against each SKU's ToString(). Splitting on the
            // comma alone keeps any surrounding spaces in the entries.
            this.selectedSkuIds = new System.Collections.Generic.List<string>(selectedSkuIds.Split(','));
            var ss = new System.Collections.Generic.List<string>(disabledPlans.Split(','));
            this.selectedDisabledPlans = new System.Collections.Generic.List<string>();
            foreach (var item in ss)
            {
                // Keeps the text before "@@", so "PLAN_A@@SKU_X" gives "PLAN_A". An index of zero
                // or less drops entries that have no "@@" or that start with it. Because the SKU
                // part is discarded, a plan disabled under one SKU shows checked under every
                // selected SKU with the same plan name.
                var index = item.IndexOf("@@");
                if(index>0)
                    this.selectedDisabledPlans.Add(item.Substring(0, index));
            }

            InitializeComponent();
        }


        /// <summary>
        /// Lists each selected SKU followed by a check box for every one of its service plans, checked when the plan is disabled
        /// </summary>
        private void refreshAdPolicies()
        {
            this.listBoxServicePlans.Items.Clear();
            LoggerSimple.LogDebug("Refreshing Office365 SKU ids");
            foreach (var item in Office365Manager.getInstance().AccountSkuIds)
            {
                if (selectedSkuIds.Contains(item.ToString()))
                {
                    this.listBoxServicePlans.Items.Add(item);
                    foreach (var plan in item.ServicePlans)
                    {
                        var cb = new CheckBox();
                        cb.Content = plan;
                        // The owning SKU is carried in Tag so the confirm handler can rebuild the
                        // plan@@sku pair.
                        cb.Tag = item;
                        if ( this.selectedDisabledPlans.Contains(plan ))
                        {
                            cb.IsChecked = true;
                        }
                        this.listBoxServicePlans.Items.Add(cb);
                    }
                }
            }
        }


        /// <summary>
        /// The list is filled only once the window has loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.textBlock1.Visibility = Visibility.Visible;
            this.textBlock2.Visibility = System.Windows.Visibility.Hidden;
            this.progressBar1.Visibility = System.Windows.Visibility.Hidden;
            refreshAdPolicies();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            SelectedValues = new System.Collections.Generic.List<object>();
            foreach (var item in this.listBoxServicePlans.Items)
            {
                // SKU header rows are skipped, since only CheckBox items count, and so are checked
                // boxes whose Tag is not an Office365Sku.
                if (item is CheckBox)
                {
                    var cb = (CheckBox)item;
                    if (cb.IsChecked == true)
                    {
                        var w = cb.Tag;
                        if (w is Office365Sku)
                        {
                            // For example, plan "PLAN_A" under AccountSkuId "SKU_X" gives
                            // "PLAN_A@@SKU_X", the same shape the constructor parses.
                            SelectedValues.Add(cb.Content?.ToString() + "@@" + ((Office365Sku)w).AccountSkuId);
                        }
                    }
                }
            }
            this.SelectionConfirmed = true;
            this.Close();
        }
    }
}
