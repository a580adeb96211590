/*
 * A WPF dialog that builds a RuleDS from IF conditions and THEN actions. An IF condition compares
 * a CSV column, through an operator, against a value; a THEN action sets an AD attribute to a
 * value. Each add handler appends a structured part to rule and a readable line to listboxrule.
 * The AND/OR radio buttons set rule.selector and rewrite the connectors already shown in the list.
 * Done adds any pending pair of inputs, then closes with DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SelvaTor.DialogBoxes
{
    /// <summary>
    /// Interaction logic for DefineRuleDS.xaml
    /// </summary>
    public partial class DefineRuleDS : Window
    {
        /// <summary>
        /// Collects the IF and THEN parts added through the buttons; it is public, so it can be
        /// read from outside the dialog.
        /// </summary>
        public RuleDS rule = new RuleDS();
        /// <summary>
        /// Set after the first IF is added; it prefixes later IF lines with the connector and
        /// unlocks THEN additions.
        /// </summary>
        bool ifStatementPresent = false;
        /// <summary>
        /// Set after the first THEN is added, so that later THEN lines get the "&amp;&amp; "
        /// prefix.
        /// </summary>
        bool thenStatementPresent = false;
        public static List<string> csvcols = new List<string>();

        public DefineRuleDS()
        {
            InitializeComponent();
        }

        public DefineRuleDS(List<string> csvColumns)
        {
            InitializeComponent();
            AND.IsChecked = true;
            // The operator list holds the Operators enum names, so the selected string parses back
            // through Enum.Parse in btnAddIF_Click.
            comboCsvColumns.ItemsSource = csvColumns;
            comboADattributes.ItemsSource = ActiveDirectoryAttribute.GetSupportedADListString();
            comboOperator.ItemsSource = Enum.GetNames(typeof(Operators));
        }

        public void Switch()
        {
            // The old selector name is captured before reassignment, so its text can be found and
            // replaced in each listed line.
            string oldTemplateName = rule.selector.ToString();
            if (AND.IsChecked == true)
            {
                rule.selector = ConditionLogic.AND;
            }
            if (OR.IsChecked==true)
            {
                rule.selector = ConditionLogic.OR;
            }
            for (int i = 0; i < listboxrule.Items.Count; i++)
            {
                // An AND to OR switch turns "AND IF (CSV)..." into "OR IF (CSV)...". If neither
                // button is checked, the selector is unchanged and the replace does nothing.
                string newTemplateName = listboxrule.Items[i].ToString().Replace(oldTemplateName, rule.selector.ToString());
                // The list holds strings, so an entry is updated by removing it and inserting the
                // new text at the same index.
                listboxrule.Items.RemoveAt(i);
                listboxrule.Items.Insert(i, newTemplateName);
            }
        }

        private void btnAddIF_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If a combo has no selection, ToString throws before Add runs. The empty catch
                // then swallows the error, and nothing is added.
                rule.ifStatements.Add(new IFpart()
                {
                    columnName = comboCsvColumns.SelectedItem.ToString(),
                    op = (Operators)Enum.Parse(typeof(Operators), comboOperator.SelectedValue.ToString()),
                    textboxValue = txtCsvValue.Text
                });
                string rulestring = string.Empty;
                // The first condition has no connector; each later one starts with the current
                // selector name.
                if (ifStatementPresent)
                {
                    rulestring += rule.selector.ToString() + " ";
                }
                rulestring += "IF (CSV)" + comboCsvColumns.SelectedItem.ToString() + " [" + comboOperator.SelectedItem.ToString() + "] \"" + txtCsvValue.Text + "\" ";
                listboxrule.Items.Add(rulestring);
                ifStatementPresent = true;
                // Clearing the box stops btnDoneRule_Click from adding the same condition a second
                // time.
                txtCsvValue.Text = String.Empty;
            }
            catch
            {
            }
        }

        private void btnAddIF_Copy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ifStatementPresent)
                {
                    rule.ThenStatements.Add(new THENpart()
                    {
                        ADattribute = ActiveDirectoryAttribute.GetSupportedADList().Where(p => p.ADUC == comboADattributes.SelectedItem.ToString()).First(),
                        attributeValue = txtADvalue.Text
                    });
                    string rulestring = string.Empty;
                    if (thenStatementPresent)
                    {
                        // Actions are always joined with "&& ", whichever of AND or OR is chosen.
                        rulestring += "&& ";
                    }
                    rulestring += "THEN SET (AD)" + comboADattributes.SelectedItem.ToString() + " TO \"" + txtADvalue.Text + "\"";
                    listboxrule.Items.Add(rulestring);
                    thenStatementPresent = true;
                    txtADvalue.Text = string.Empty;
                }
                else
                {
                    MessageBox.Show("Add an If Statement first");
                }
            }
            catch
            {
            }
        }

        private void btnDoneRule_Click(object sender, RoutedEventArgs e)
        {
            // Pending input is added only when both boxes are filled, with IF first so that THEN
            // passes its check. Text in only one box is discarded.
            if (txtADvalue.Text != string.Empty && txtCsvValue.Text != string.Empty)
            {
                this.btnAddIF_Click(null, null);
                this.btnAddIF_Copy_Click(null, null);
            }
        
            this.DialogResult = true;
            this.Close();
        }

        private void btnAddTHEN_Click(object sender, RoutedEventArgs e)
        {
        }

        private void AND_Checked(object sender, RoutedEventArgs e)
        {
            // Both radio handlers call Switch, which reads both buttons' states itself.
            Switch();
        }

        private void OR_Checked(object sender, RoutedEventArgs e)
        {
           Switch();
        }

        private void btnOULookup_Click(object sender, RoutedEventArgs e)
        {
            var adAttribute = comboADattributes.SelectedItem.ToString();
            // "organizational unit" (case-insensitive) opens the OU tree, and the text changes
            // only if the selection is confirmed. Every other attribute opens the group picker.
            if (!string.IsNullOrEmpty(adAttribute.Trim()) && (adAttribute.ToLower().Equals("organizational unit")))
            {
                var adOUTree = new ActiveDirectoryADOULookup();
                adOUTree.Owner = this;
                adOUTree.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                
                                adOUTree.Owner = this;
                adOUTree.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                                adOUTree.ShowDialog();
                if (adOUTree.SelectionCOnfirmed == true)
                {
                    txtADvalue.Text = adOUTree.SelectedOu;
                }
            }
            else
            {
                var selectADGroups = new SelectADGroups();
                selectADGroups.Owner = this;
                selectADGroups.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                selectADGroups.ShowDialog();
                // Leading and trailing commas are trimmed, so ",A,B," becomes "A,B".
                txtADvalue.Text = selectADGroups.ADSelectedList.Trim(",".ToCharArray());
            }
        }

        private void comboADattributes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var adAttribute = comboADattributes.SelectedItem.ToString();
            // The lookup button shows only for OU and "member of". For "member of",
            // btnOULookup_Click's else branch opens the group picker.
            if (!string.IsNullOrEmpty(adAttribute.Trim()) && (adAttribute.ToLower().Equals("organizational unit") || adAttribute.ToLower().Equals("member of")))
            {
                btnOULookup.Visibility = Visibility.Visible;
            }
            else
            { 
                btnOULookup.Visibility = Visibility.Hidden; 
            }
        }
       
    }
}
