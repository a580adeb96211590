/*
 * Lets the user build or edit one rule as a list of column conditions joined by a single AND/OR
 * selector, then attach a template to it. The caller passes the source file's column names and
 * either null or an existing Rule. Conditions are added straight to that Rule's ifStatements,
 * refreshRuleList redraws the list from them, and the radio buttons rewrite the selector through
 * Switch. Done sets RuleConfirmed and closes, so callers check RuleConfirmed after ShowDialog
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    public partial class Define_Rule : Window
    {
        public static List<string> csvcols = new List<string>();
        /// <summary>
        /// The rule being built; when editing, it is the same object the caller passed in, so added
        /// conditions land on the caller's instance.
        /// </summary>
        public Rule rule { get; set; }
        /// <summary>
        /// Stays false unless Done passed both of its checks; closing the window any other way
        /// leaves it false.
        /// </summary>
        public bool RuleConfirmed { get; set; }
        bool ifStatementPresent = false;
        bool thenStatementPresent = false;

        public Define_Rule(IList<string> csvColumns, Rule rule)
        {
            this.InitializeComponent();
            // Checking AND here can raise the Checked handler before rule is assigned, which is
            // why Switch returns early on a null rule.
            this.RadioButtonAND.IsChecked = true;
            this.comboCsvColumns.ItemsSource = csvColumns;
            this.comboOperator.ItemsSource = Enum.GetNames(typeof(Operators));
            this.comboRuleTemplate.ItemsSource = TemplateManager.getInstance().getAllTemplates();
            this.rule = rule == null ? new Rule() : rule;
            // Only a stored Or selector needs a change; checking OR then runs Switch, which writes
            // Or back into the rule and redraws the list.
            if (rule != null && rule.selector != ConditionLogic.And)
            {
                this.RadioButtonOR.IsChecked = true;
            }
            this.refreshRuleList();
        }

        public void Switch()
        {
            if (null == rule) return;
            rule.selector = RadioButtonAND.IsChecked.GetValueOrDefault() ? ConditionLogic.And : ConditionLogic.Or;
            refreshRuleList();
        }

        private void btnAddIF_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // An empty value is accepted only for Is_Any_Value and Is_Empty; with no operator
            // chosen yet, selectedOperator is null, so the empty-value message appears before the
            // operator message.
            if (string.IsNullOrWhiteSpace(this.txtCsvValue.Text))
            {
                string selectedOperator = this.comboOperator.SelectedValue as string;
                if (selectedOperator != Operators.Is_Any_Value.ToString() && selectedOperator != Operators.Is_Empty.ToString())
                {
                    System.Windows.MessageBox.Show("Condition value cannot be empty");
                    this.txtCsvValue.Focus();
                    return;
                }
            }
            if (this.comboCsvColumns.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Select a column name first");
                this.comboCsvColumns.Focus();
                return;

            }
            if (this.comboOperator.SelectedValue == null)
            {
                System.Windows.MessageBox.Show("Select an operator first");
                this.comboOperator.Focus();
                return;
            }
            RuleCondition condition = new RuleCondition
            {
                ColumnName = this.comboCsvColumns.SelectedItem.ToString(),
                op = (Operators)Enum.Parse(typeof(Operators), this.comboOperator.SelectedValue.ToString()),
                ConditionValue = this.txtCsvValue.Text
            };
            this.rule.ifStatements.Add(condition);
            refreshRuleList();
        }

        private void refreshRuleList()
        {
            try
            {
                this.listboxrule.Items.Clear();
                foreach (RuleCondition ifs in this.rule.ifStatements)
                {
                    // The first line gets the IF prefix and every later one the selector, e.g.
                    // conditions A and B under Or show as "IF A" and "Or B".
                    if (this.listboxrule.Items.Count == 0)
                    {
                        this.listboxrule.Items.Add("IF " + ifs.ToString());
                    }
                    else
                    {
                        this.listboxrule.Items.Add(this.rule.selector.ToString() + " " + ifs.ToString());
                    }
                }
                // The value box is cleared on every refresh, including an AND/OR switch, not only
                // after adding a condition.
                this.txtCsvValue.Text = string.Empty;
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Failed to add rule: " + ex.Message);
            }
        }

        private void btnDoneRule_Click(object sender, RoutedEventArgs e)
        {
            // The list holds one line per condition, so an empty list means the rule has no
            // conditions yet.
            if (this.listboxrule.Items.Count == 0)
            {
                MessageBox.Show("Please add at least one rule condition");
                this.comboCsvColumns.Focus();
                return;
            }
            if (this.comboRuleTemplate.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a template to use for this rule");
                this.comboRuleTemplate.Focus();
                return;

            }
            rule.RuleTemplate = (Template)this.comboRuleTemplate.SelectedItem;
            this.RuleConfirmed = true;
            this.Close();

        }

        private void AND_Checked(object sender, RoutedEventArgs e)
        {
            this.Switch();
        }

        private void OR_Checked(object sender, RoutedEventArgs e)
        {
            this.Switch();
        }
    }
}
