/*
 * Static helpers for a WPF form: filling combo boxes from TemplateManager and CountryList, showing
 * centered modal windows, joining an exception chain's messages, and finding controls by walking
 * logical or visual trees. FindAllInputFields and its older variant collect TextBox, PasswordBox
 * and ComboBox controls into a dictionary keyed by Name. getInputFieldValue and setInputFieldValue
 * then read or write each control as a string, with password text encrypted on read and decrypted
 * on write. checkOpenExchange2010Runspace reports a remote PowerShell connection test as text, and
 * ObjectCopier copies an object through a serializer round trip.
 */
using System.IO;
using System;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Management.Automation;
using System.DirectoryServices;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Serialization;
using System.Management.Automation.Runspaces;
using System.DirectoryServices.ActiveDirectory;
using System.Collections.Generic;

namespace SelvaTor
{
    public class Utility
    {

        /// <summary>
        /// Clears first so repeated calls do not stack duplicates. The Template objects themselves
        /// become the items, and the first one is selected only when the manager returns at least
        /// one.
        /// </summary>
        public static void populateTemplateCombobox(ComboBox combobox)
        {
            combobox.Items.Clear();
            ICollection<Template> templates = TemplateManager.getInstance().getAllTemplates();
            foreach (Template template in templates)
            {
                combobox.Items.Add(template);
            }
            if (templates.Count > 0)
            {
                combobox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Unlike the template list, this does not clear existing items, so a second call appends
        /// every name again. The items are name strings, so the default is selected only if
        /// IdentConstants.COUNTRY_UNITED_STATES equals one of them.
        /// </summary>
        public static void initCountryList(ComboBox combo)
        {
            foreach (Country country in CountryList.getCountryList())
            {
                combo.Items.Add(country.Name);
            }
            combo.SelectedItem = IdentConstants.COUNTRY_UNITED_STATES;
        }

        /// <summary>
        /// ShowDialog blocks the caller until the window closes, and its return value is discarded.
        /// </summary>
        public static void showDialog(Window dlg)
        {
            dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            dlg.ShowDialog();
        }

        public static void showHelp(string title, string helpText)
        {
            SimpleHelpWndow helpWnd = new SimpleHelpWndow();
            helpWnd.HelpTitle = title;
            helpWnd.HelpText = helpText;
            showDialog(helpWnd);
        }

        /// <summary>
        /// Walks the whole InnerException chain and joins the messages with no separator, so an
        /// outer "A" wrapping an inner "B" yields "AB".
        /// </summary>
        internal static string getExceptionMessages(Exception ex1)
        {
            string result = ex1.Message;
            Exception innerException = ex1.InnerException;
            while (innerException != null)
            {
                result += innerException.Message;
                innerException = innerException.InnerException;
            }
            return result;
        }

        #region control finders
        /// <summary>
        /// Searches the logical tree depth-first: each child's own Name is checked before its
        /// descendants, and a child's whole subtree is searched before its next sibling, so the
        /// first match in that order wins. Children that are not dependency objects, such as plain
        /// strings, are skipped.
        /// </summary>
        public static FrameworkElement FindItemByName(DependencyObject parent, string name)
        {
            if (parent == null)
                return null;

            foreach (var obj in LogicalTreeHelper.GetChildren(parent))
            {
                if (obj is FrameworkElement)
                {
                    FrameworkElement element = obj as FrameworkElement;
                    if (element.Name == name)
                        return element;
                }

                if (obj is DependencyObject)
                {
                    FrameworkElement element = FindItemByName(obj as DependencyObject, name);
                    if (element != null)
                        return element;
                }
            }

            return null;
        }

        /// <summary>
        /// Results are keyed by Name, so a later control with the same name overwrites an earlier
        /// one. A TextBox's own logical children are not searched.
        /// </summary>
        private static void FindAllTextboxes(DependencyObject parent, IDictionary<string, TextBox> results)
        {
            if (parent == null)
                return;

            foreach (var obj in LogicalTreeHelper.GetChildren(parent))
            {
                if (obj is TextBox)
                {
                    var element = obj as TextBox;
                    results[element.Name] = element;
                }
                else if (obj is DependencyObject)
                {
                    FindAllTextboxes(obj as DependencyObject, results);
                }
            }
        }

        /// <summary>
        /// Uses the same walk as FindAllTextboxes, collecting PasswordBox controls instead.
        /// </summary>
        private static void FindAllPasswordBoxes(DependencyObject parent, IDictionary<string, PasswordBox> results)
        {
            if (parent == null)
                return;

            foreach (var obj in LogicalTreeHelper.GetChildren(parent))
            {
                if (obj is PasswordBox)
                {
                    var element = obj as PasswordBox;
                    results[element.Name] = element;
                }
                else if (obj is DependencyObject)
                {
                    FindAllPasswordBoxes(obj as DependencyObject, results);
                }
            }
        }

        public static void FindAllInputFields_old(DependencyObject parent, IDictionary<string, FrameworkElement> results)
        {
            if (parent == null)
                return;

            // The flag is set only when this call's parent is the grid named grdUnifiedGeneral2,
            // so the extra logging covers that grid's direct children. Each recursive call starts
            // with its own false flag.
            bool greenie = false;
            if (parent is Grid && ((Grid)parent).Name == "grdUnifiedGeneral2")
            {
                LoggerSimple.LogInfo("Get grid children for: " + ((Grid)parent).Name);
                greenie = true;
            }


            foreach (var obj in LogicalTreeHelper.GetChildren(parent))
            {
                if (greenie)
                {
                    LoggerSimple.LogInfo("Child: " + obj.ToString());
                }

                // Input controls are recorded and not descended into, so a ComboBox's items are
                // never walked.
                if (obj is TextBox || obj is PasswordBox || obj is ComboBox)
                {
                    if (greenie)
                    {
                        LoggerSimple.LogInfo("Textbox: " + ((FrameworkElement)obj).Name);
                    }
                    results[((FrameworkElement)obj).Name] = (FrameworkElement)obj;
                }
                else if (obj is DependencyObject)
                {
                    FindAllInputFields_old(obj as DependencyObject, results);
                }
            }
        }

        /// <summary>
        /// Walks by container kind rather than through LogicalTreeHelper: panels by Children, items
        /// controls by Items, content controls by Content and decorators by Child. It recurses only
        /// into FrameworkElement values, so data items and non-element content are skipped, and
        /// elements of any other kind end that branch.
        /// </summary>
        public static void FindAllInputFields(FrameworkElement parent, IDictionary<string, FrameworkElement> results)
        {
            if ((parent == null))
                return;
            // This test must stay ahead of the ItemsControl branch, because ComboBox is an
            // ItemsControl and would otherwise be walked instead of recorded. The
            // non-short-circuit | gives the same result as || here.
            if ((parent is TextBox | parent is PasswordBox | parent is ComboBox))
            {
                // Controls sharing a name overwrite each other, and unnamed controls all share the
                // empty key.
                results[parent.Name] = parent;
            }
            else if ((parent is Panel))
            {
                foreach (object child in ((Panel)parent).Children)
                {
                    if ((child is FrameworkElement))
                    {
                        FindAllInputFields(((FrameworkElement)child), results);
                    }
                }
            }
            else if ((parent is ItemsControl))
            {
                foreach (object item in ((ItemsControl)parent).Items)
                {
                    if ((item is FrameworkElement))
                    {
                        FindAllInputFields(((FrameworkElement)item), results);
                    }
                }
            }
            else if ((parent is ContentControl))
            {
                object content = ((ContentControl)parent).Content;
                if ((content is FrameworkElement))
                {
                    FindAllInputFields((FrameworkElement)content, results);
                    return;
                }
            }
            else if ((parent is Decorator))
            {
                object child = ((Decorator)parent).Child;
                if ((child is FrameworkElement))
                {
                    FindAllInputFields((FrameworkElement)child, results);
                }
            }
        }

        #endregion control finders

        /// <summary>
        /// Builds a WSMan endpoint from the server name with the /PowerShell path and the
        /// Microsoft.Exchange configuration, forces Kerberos, then opens the runspace and disposes
        /// it at once. Any exception is returned as "Failed: " plus only the outermost message
        /// instead of propagating.
        /// </summary>
        public static string checkOpenExchange2010Runspace(string ex2010server)
        {
            try
            {
                //uses windows integrated auth by default w/ null credentials
                System.Management.Automation.PSCredential pscred = null;
                WSManConnectionInfo connectionInfo =
                    new WSManConnectionInfo(
                        new Uri("http://" + ex2010server + "/PowerShell"),
                        "http://schemas.microsoft.com/powershell/Microsoft.Exchange", pscred);

                connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;

                using (Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo))
                {
                    runspace.Open();
                }
                return "Succeeded";

            }
            catch (Exception e)
            {
                return "Failed: " + e.Message;
            }
        }


        #region Find a form input field from XAML Grid
        /// <summary>
        /// Searches the visual tree, so it finds only children already present there. When the
        /// parent is a ContentControl whose content is a dependency object, the search starts from
        /// that content instead of the control's own visual children. A null or empty childName
        /// returns the first T found depth-first; otherwise the T must also be a FrameworkElement
        /// with that Name.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName)
           where T : DependencyObject
        {
            // Confirm parent and childName are valid. 
            if (parent == null) return null;

            T foundChild = null;
            if (parent is ContentControl)
            {
                object content = ((ContentControl)parent).Content;
                if (content is DependencyObject)
                {
                    parent = (DependencyObject)content;
                }
            }

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // If the child is not of the request child type child
                T childType = child as T;
                // A child that is already of type T but has the wrong name is descended into,
                // so a T nested inside another T is found.
                if (childType == null)
                {
                    // recursively drill down the tree
                    foundChild = FindChild<T>(child, childName);

                    // If the child is found, break so we do not overwrite the found child. 
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    // If the child's name is set for search
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        // if the child's name is of the request name
                        foundChild = (T)child;
                        break;
                    }
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null) break;
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// TextBox text is returned as-is, PasswordBox text is encrypted through Crypto.encrypt,
        /// and a ComboBox gives its SelectedItem's ToString. An empty combo selection or any other
        /// element type gives null.
        /// </summary>
        public static string getInputFieldValue(FrameworkElement tb)
        {
            if (tb is TextBox)
            {
                return ((TextBox)tb).Text;
            }
            if (tb is PasswordBox)
            {
                return Crypto.encrypt(((PasswordBox)tb).Password);
            }
            if (tb is ComboBox)
            {
                object item = ((ComboBox)tb).SelectedItem;
                if (item == null)
                {
                    return null;
                }
                return item.ToString();
            }
            return null;
        }


        /// <summary>
        /// Each branch undoes its counterpart in getInputFieldValue: the stored password string is
        /// decrypted before assignment. A combo is selected through SelectedValue, which matches
        /// the read side when the items are plain strings such as the country names; other element
        /// types are ignored.
        /// </summary>
        internal static void setInputFieldValue(FrameworkElement el, string value)
        {
            if (el is TextBox)
            {
                ((TextBox)el).Text = value;
            }
            if (el is PasswordBox)
            {
                ((PasswordBox)el).Password = Crypto.decrypt(value);
            }
            if (el is ComboBox)
            {
                ((ComboBox)el).SelectedValue = value;
            }
        }
        #endregion Find a form input field from XAML Grid

    }


    public static class ObjectCopier
    {
        /// <summary>
        /// Perform a deep Copy of the object.
        /// </summary>
        /// <typeparam name="T">The type of object being copied.</typeparam>
        /// <param name="source">The object instance to copy.</param>
        /// <returns>The copied object.</returns>
        public static T Clone<T>(T source)
        {
            // The type check runs before the null check, so a non-serializable T throws even when
            // source is null.
            if (!typeof(T).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (Object.ReferenceEquals(source, null))
            {
                return default(T);
            }


            // The serializer is built for the runtime type, so a derived instance comes back as
            // that derived type, and what is copied follows DataContractSerializer's rules for it.
            // The stream is rewound before reading and disposed by the using block.
            DataContractSerializer serializer = new DataContractSerializer(source.GetType());
            Stream stream = new MemoryStream();
            using (stream)
            {
                serializer.WriteObject(stream, source);
                stream.Seek(0, SeekOrigin.Begin);
                return (T)serializer.ReadObject(stream);
            }
        }
    }
    #region Scripting
    public class ADResultData
    {
        public string ADOffice { get; set; }
        public string ADStreeAddress { get; set; }
        public string ADCity { get; set; }
        public string ADState { get; set; }
        public string ADPostalCode { get; set; }
        public string ADCountry { get; set; }
    }
    #endregion

}
