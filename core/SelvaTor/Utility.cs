/*
 * WPF helpers for the program's windows: filling combo boxes from the template manager and the
 * country list, showing dialogs centered, joining exception messages, and finding controls by name
 * or collecting input fields from an element tree. getInputFieldValue and setInputFieldValue read
 * and write text boxes, password boxes and combo boxes as strings, with passwords passed through
 * Crypto, so a password read back is in encrypted form and one written must be encrypted.
 * checkOpenExchange2010Runspace tests whether a remote PowerShell runspace on a given server can
 * be opened.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using FenroNex.AppCode;

namespace SelvaTor
{
    public class Utility
    {
        #region General UI Functions

        /// <summary>
        /// populate the combobox with all the templates exists in the template mananger.
        /// </summary>
        /// <param name="combobox"></param>
        public static void populateTemplateCombobox(ComboBox combobox)
        {
            ICollection<Template>   templates;

            // Clearing first keeps repeated calls from duplicating entries; the first template is
            // selected only when there is at least one.
            combobox.Items.Clear();

            templates = TemplateManager.getInstance().getAllTemplates();
            foreach (Template tpl in templates)
            {
                combobox.Items.Add(tpl);
            }
            if (templates.Count > 0)
            {
                combobox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Appends country names without clearing existing items, then selects the United States
        /// constant by its value.
        /// </summary>
        public static void initCountryList(ComboBox combo)
        {
            ICollection<Country>    cl;
            cl = CountryList.getCountryList();

            foreach (Country c in cl)
            {
                combo.Items.Add(c.Name);
            }
            combo.SelectedItem = IdentConstants.COUNTRY_UNITED_STATES;
        }

        #endregion

        /// <summary>
        /// ShowDialog blocks until the window closes.
        /// </summary>
        public static void showDialog(Window dlg)
        {
            dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            dlg.ShowDialog();
        }

        public static void showHelp(string title, string helpText)
        {
            SimpleHelpWndow shw = new SimpleHelpWndow();
            shw.HelpTitle = title;
            shw.HelpText = helpText;
            showDialog(shw);
        }

        /// <summary>
        /// Joins the message of the exception and of each inner exception in order with no
        /// separator, so an outer A with an inner B gives AB.
        /// </summary>
        internal static string getExceptionMessages(Exception ex1)
        {
            string  rs;
            Exception   ex;

            rs = ex1.Message;
            for (ex = ex1.InnerException; ex != null; ex = ex.InnerException)
            {
                rs += ex.Message;
            }
            return rs;
        }

        #region Find children

        /// <summary>
        /// Keyed by name only, shared by every caller and kept for the life of the process; an
        /// entry is reused only while it still has the requested parent among its logical
        /// ancestors.
        /// </summary>
        static Dictionary<string, FrameworkElement> cachedEles = new Dictionary<string, FrameworkElement>();

        /// <summary>
        /// Depth-first search of the logical tree below parent for a FrameworkElement with the
        /// given Name, returning the first match and storing it in cachedEles. parent itself is
        /// never compared, and the result is null when nothing matches.
        /// </summary>
        public static FrameworkElement  FindItemByName(DependencyObject parent, string name)
        {
            FrameworkElement rs;
            if (parent == null)
                return null;

            if (cachedEles.ContainsKey(name) && isLogicalDescendant(cachedEles[name], parent))
                return cachedEles[name];

             foreach (var childObject in LogicalTreeHelper.GetChildren(parent))
             {
                 if (childObject is FrameworkElement)
                 {
                    FrameworkElement   child = childObject as FrameworkElement;
                    //this is the item we are looking for
                    if (child.Name == name)
                    {
                        cachedEles[name] = child;
                         return child;
                    }
                 }
                 // A FrameworkElement with another name also reaches here and is searched through,
                 // while logical children that are not DependencyObjects, such as plain strings,
                 // are skipped.
                 if (childObject is DependencyObject)
                 {
                     //finally, if this item has it's own logical children, we have to recursively check those items
                     rs = FindItemByName((DependencyObject)childObject, name);
                     if (rs != null)
                         return rs;
                 }
             }
            // we didn't find it on this UIElement, so we return null
            return null;
         }

        /// <summary>
        /// Climbs logical parents starting above ele, so ele does not count as its own descendant.
        /// </summary>
        private static bool isLogicalDescendant(DependencyObject ele, DependencyObject parent)
        {
            for (DependencyObject p = LogicalTreeHelper.GetParent(ele); p != null; p = LogicalTreeHelper.GetParent(p))
            {
                if (p == parent)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Collects every TextBox under parent keyed by Name, so a later box with the same name
        /// replaces an earlier one; the search does not look inside a TextBox.
        /// </summary>
        private static void FindAllTextboxes(DependencyObject parent, IDictionary<string, TextBox> results)
        {
            if (parent == null)
                return;
            foreach (var childObject in LogicalTreeHelper.GetChildren(parent))
            {
                TextBox child = childObject as TextBox;
                //if we hit another element, we have to drill down to check the logical children
                if (child==null)
                {
                    if (childObject is DependencyObject)
                    {
                        FindAllTextboxes((DependencyObject)childObject, results);
                    }
                }
                else
                {
                    results[child.Name] = child;
                }
            }
            return;
        }

        /// <summary>
        /// Collects every PasswordBox under parent keyed by Name, so a later box with the same name
        /// replaces an earlier one.
        /// </summary>
        private static void FindAllPasswordBoxes(DependencyObject parent, IDictionary<string, PasswordBox> results)
        {
            if (parent == null)
                return;
            foreach (var childObject in LogicalTreeHelper.GetChildren(parent))
            {
                PasswordBox    child = childObject as PasswordBox;
                //if we hit another element, we have to drill down to check the logical children
                if (child == null)
                {
                    if (childObject is DependencyObject)
                    {
                        FindAllPasswordBoxes((DependencyObject)childObject, results);
                    }
                }
                else
                {
                    //this is the item we are looking for
                    results[child.Name] = child;
                }
            }
            return;
        }

        /// <summary>
        /// Collects TextBox, PasswordBox and ComboBox elements over the logical tree, keyed by
        /// Name, and logs the children of the grid named grdUnifiedGeneral2.
        /// </summary>
        public static void FindAllInputFields_old(DependencyObject parent, IDictionary<string, FrameworkElement> results)
        {
            if (parent == null)
                return;
            bool    pr = false;
            FrameworkElement fe;
            if (parent is Grid && (fe=((Grid)parent))!=null)
            {
                if (fe.Name== "grdUnifiedGeneral2")
                {
                    LoggerSimple.LogInfo("Get grid children for: " + ((Grid)parent).Name);
                    pr = true;
                }
            }
            foreach (var childIter in LogicalTreeHelper.GetChildren(parent))
            {                
                if (pr)
                    LoggerSimple.LogInfo("Child: " + childIter);
                //if we hit a UIElement, we have to drill down to cehck the logical children
                if (childIter is TextBox || childIter is PasswordBox 
                    || childIter is ComboBox)
                {
                    //this is the item we are looking for
                    if (pr)
                        LoggerSimple.LogInfo("Textbox: " + ((FrameworkElement)childIter).Name);
                    results[((FrameworkElement)childIter).Name] = (FrameworkElement)childIter;
                }
                else if (childIter is DependencyObject )
                {
                    FindAllInputFields_old((DependencyObject)childIter, results);
                }
            }
            return;
        }

        /// <summary>
        /// Walks element properties rather than a tree helper: input controls are stored by Name
        /// and not descended into, panels recurse over Children, items controls over those Items
        /// that are elements, content controls over Content and decorators over Child. Elements of
        /// any other kind end the walk at that point, and duplicate names keep the last control
        /// found.
        /// </summary>
        public static void FindAllInputFields(FrameworkElement parent, IDictionary<string, FrameworkElement> results)
        {
            if (parent == null)
                return;
            // Checked before the container cases because ComboBox is itself an ItemsControl; in
            // the other order its items would be walked instead of the box being collected.
            if (parent is TextBox || parent is PasswordBox 
                || parent is ComboBox)
            {
                //this is the item we are looking for
                results[parent.Name] = parent;
                return;
            }

            // General container with Children
            if (parent is Panel panel)
            {
                foreach (var child in panel.Children)
                {
                    if (child is FrameworkElement fe)
                        FindAllInputFields(fe, results);
                }
            }
            // ItemsControl (e.g., ListBox, ItemsControl)
            else if (parent is ItemsControl itemsControl)
            {
                foreach (var item in itemsControl.Items)
                {
                    if (item is FrameworkElement fe)
                        FindAllInputFields(fe, results);
                }
            }
            // ContentControl
            else if (parent is ContentControl contentControl && contentControl.Content is FrameworkElement contentFe)
            {
                FindAllInputFields(contentFe, results);
                return; // skip further processing; already handled children
            }
            // Decorator (e.g., Border)
            else if (parent is Decorator decorator && decorator.Child is FrameworkElement decoratorChild)
            {
                FindAllInputFields(decoratorChild, results);
            }

            return;           
        }
        #endregion

        public static string  checkOpenExchange2010Runspace(string ex2010server)
        {
            try
            {
                PSCredential    proxyCred = null;
                System.Uri      EX2010URI = new System.Uri("http://" + ex2010server + "/PowerShell");
                WSManConnectionInfo     myConnInfo = new WSManConnectionInfo(EX2010URI, "http://schemas.microsoft.com/powershell/Microsoft.Exchange", proxyCred);
                myConnInfo.AuthenticationMechanism = System.Management.Automation.Runspaces.AuthenticationMechanism.Kerberos;
                myConnInfo.SkipCACheck = true;
                myConnInfo.SkipCNCheck = true;
                myConnInfo.SkipRevocationCheck = true;
                using (Runspace connectToExchange = RunspaceFactory.CreateRunspace(myConnInfo))
                {
                    connectToExchange.Open();
                }
                return "Succeeded";
            }
            catch (Exception e)
            {
                return "Failed: " + e.Message;
            }
        }

        /// <summary>
        /// Find the first child of the parent with the specific name.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent">The parent dependency element</param>
        /// <param name="childName">The expected to find child</param>
        /// <returns></returns>
        public static T FindChild<T>(DependencyObject parent, string childName)
        where T : DependencyObject
        {
            T   rs;
            // Confirm parent is valid. 
            if (parent == null) return null;

            rs = null;

            // Searches the visual tree depth first. A child of type T is returned when childName
            // is empty or equals its Name, and a T with another name is searched below; a child of
            // another type is searched below as well. The result is null when parent is null or
            // nothing matches.
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (!(child is T))
                {
                    //if not found, continue searching 
                    rs = FindChild<T>(child, childName);
                    if (rs != null)
                        break;
                    continue;
                }

                if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;

                    // If the child's name is set for search 
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        // if the child's name is of the request name 
                        rs = (T)child;
                        break;
                    }
                    rs = FindChild<T>(child, childName);
                    if (rs != null)
                        break;
                }
                else
                {
                    // if child name was not specified, the first one must be returned 
                    rs = (T)child;
                    break;
                }
            }
            return rs;
        }

        /// <summary>
        /// Reads a field as a string: TextBox text, PasswordBox password encrypted through Crypto,
        /// or the ComboBox selected item's ToString; it gives null for no selection or any other
        /// element type.
        /// </summary>
        public static string getInputFieldValue(FrameworkElement tb)
        {
            if (tb is TextBox)
            {
                return ((TextBox)tb).Text;
            }
            else if (tb is PasswordBox)
            {
                return Crypto.encrypt(((PasswordBox)tb).Password);
            }
            else if (tb is ComboBox)
            {
                object  item = ((ComboBox)tb).SelectedItem;
                if (item == null)
                    return null;
                return item.ToString();
            }
            return null;
        }

        /// <summary>
        /// Reverses getInputFieldValue: passwords are decrypted before being set, so value must be
        /// in encrypted form. ComboBox uses SelectedValue rather than SelectedItem, so a match
        /// depends on the box's SelectedValuePath. Other element types are left untouched.
        /// </summary>
        public static void  setInputFieldValue(FrameworkElement tb, string value)
        {                        
            if (tb is TextBox)
            {
                ((TextBox)tb).Text = value;
            }
            else if (tb is PasswordBox)
            {
                ((PasswordBox)tb).Password = Crypto.decrypt(value);
            }
            else if (tb is ComboBox)
            {
                ((ComboBox)tb).SelectedValue = value;
            }
        }
    }
}
