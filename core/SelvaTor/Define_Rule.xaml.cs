/*
 * Dialog that builds a Rule from IF conditions on CSV columns, joined by AND or OR, and assigns a
 * template to it. The caller passes the column names and an optional existing rule. Conditions are
 * added straight into that rule object. RuleConfirmed becomes true only when the Done button
 * passes validation, so callers should check it before using the result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for Define Rule.xaml
    /// </summary>
    public partial class Define_Rule : Window
    {
        public static List<String> csvcols = new List<String>();
        public Rule rule { get; set; }
        bool ifStatementPresent = false;
        bool thenStatementPresent = false;
        public bool RuleConfirmed { get; set; }

        /// <summary>
        /// When rule is null a new Rule is created. Otherwise the given object is edited in place,
        /// so added conditions stay on it even if the dialog is closed without confirming.
        /// </summary>
        public Define_Rule(IList<String> csvColumns, Rule rule)
        {
            InitializeComponent();
            RadioButtonAND.IsChecked = true;
            comboCsvColumns.ItemsSource = csvColumns;
            comboOperator.ItemsSource = Enum.GetNames(typeof(Operators));
            comboRuleTemplate.ItemsSource = TemplateManager.getInstance().getAllTemplates();
            this.rule = (rule == null) ? new Rule() : rule;
            // Checking OR runs Switch, which writes OR back to the selector and rebuilds the list
            // with OR prefixes.
            if (rule != null && rule.selector != ConditionLogic.AND)
            {
                RadioButtonOR.IsChecked = true;
            }
            refreshRuleList();
        }

        public void Switch()
        {
            // Checking AND in the constructor can run this before rule has been assigned. This
            // guard keeps that early call from failing.
            if (rule == null) return;
            // Any state other than AND checked counts as OR. The list is rebuilt so later lines
            // show the new joining word.
            rule.selector = (RadioButtonAND.IsChecked == true) ? ConditionLogic.AND : ConditionLogic.OR;
            refreshRuleList();
        }

        private void btnAddIF_Click(object sender, RoutedEventArgs e)
        {
            // A blank value is allowed only with IS_EMPTY or IS_NOT_EMPTY. With no operator
            // selected, selectedOperator is null, so the value message is shown first.
            if (string.IsNullOrWhiteSpace(this.txtCsvValue.Text))
            {
                string selectedOperator = comboOperator.SelectedValue as string;
                if (selectedOperator != Operators.IS_EMPTY.ToString()
                    && selectedOperator != Operators.IS_NOT_EMPTY.ToString())
                {
                    MessageBox.Show("Condition value cannot be empty");
                    this.txtCsvValue.Focus();
                    return;
                }
            }
            if (this.comboCsvColumns.SelectedIndex < 0)
            {
                MessageBox.Show("Select a column name first");
                this.comboCsvColumns.Focus();
                return;
            }
            if (this.comboOperator.SelectedIndex < 0)
            {
                MessageBox.Show("Select an operator first");
                this.comboOperator.Focus();
                return;
            }
            // The operator combo holds enum names from Enum.GetNames, so the chosen name is parsed
            // back into Operators.
            RuleCondition rc = new RuleCondition()
            {
                ColumnName = comboCsvColumns.SelectedItem.ToString(),
                op = (Operators)Enum.Parse(typeof(Operators), comboOperator.SelectedValue.ToString()),
                ConditionValue = txtCsvValue.Text
            };
            rule.ifStatements.Add(rc);
            refreshRuleList();
        }

        /// <summary>
        /// Rebuilds the list from rule.ifStatements. The first condition is prefixed "IF" and each
        /// later one uses the selector name, for example "IF a", "OR b", "OR c". It also clears the
        /// value box after every add or switch. Errors are logged rather than thrown.
        /// </summary>
        private void refreshRuleList()
        {
            try
            {
                listboxrule.Items.Clear();
                foreach (RuleCondition rc in rule.ifStatements)
                {
                    if (listboxrule.Items.Count == 0)
                    {
                        listboxrule.Items.Add("IF " + rc);
                    }
                    else
                    {
                        listboxrule.Items.Add(rule.selector.ToString() + " " + rc);
                    }
                }
                txtCsvValue.Text = string.Empty;
            }
            catch (Exception x)
            {
                LoggerSimple.LogError("Failed to add rule: " + x.Message);
            }
        }

        private void btnDoneRule_Click(object sender, RoutedEventArgs e)
        {
            // The list mirrors rule.ifStatements, so an existing rule with conditions passes this
            // check without adding any.
            if (this.listboxrule.Items.Count == 0)
            {
                MessageBox.Show("Please add at least one rule condition");
                comboCsvColumns.Focus();
                return;
            }

            if (comboRuleTemplate.SelectedIndex < 0)
            {
                MessageBox.Show("Please select a template to use for this rule");
                this.comboRuleTemplate.Focus();
                return;
            }
            
            rule.RuleTemplate = (Template)comboRuleTemplate.SelectedItem;
            // This is the only place RuleConfirmed is set. Closing the window any other way leaves
            // it false.
            RuleConfirmed = true;
            Close();
        }

        private void AND_Checked(object sender, RoutedEventArgs e)
        {
            Switch();
        }

        private void OR_Checked(object sender, RoutedEventArgs e)
        {
            Switch();
        }
    }
}
