/*
 * Gives a window that fills two combo boxes from an Office 365 tenant and then writes the chosen
 * values into a stored template. The first button opens one local PowerShell runspace and runs
 * four pipelines on it in a fixed order: load the MSOnline module, connect with the typed
 * credentials, list verified domain names, and list account SKU IDs. Each result object is turned
 * into plain text and appended to its combo box. The second button reads what is selected in those
 * boxes, adds it to the template picked by name through TemplateManager, and saves all settings
 * through PersistSetting.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Management.Automation.Runspaces;
using System.Management;
using SelvaTor;
using System.Management.Automation;
using System.Security;


namespace FenroNex
{
    /// <summary>
    /// Interaction logic for EnvironmentAutoDiscoverCloud.xaml
    /// </summary>
    public partial class EnvironmentAutoDiscoverCloud : System.Windows.Window
    {
        public EnvironmentAutoDiscoverCloud()
        {
            InitializeComponent();
        }

        //Button = Run Auto-Discover
        private void buttonRunAutoDiscover_Click(object sender, RoutedEventArgs e)
        {
            //Validation first           
            Boolean foundValidationIssues = false;

            // The flag becomes true only when both the ID and the password have at least two
            // characters, so a one-letter password such as "a" keeps it false; true here means the
            // input passed and discovery may run.
            if (textBoxTemplate1Office365AdminPassword.Password.Length > 1 & textBoxTemplate1Office365AdminID.Text.Length > 1)
            {
                foundValidationIssues = true;
            }

            if (!foundValidationIssues)
            {
                MessageBox.Show("Please enter Office 365 Credentials");
            }

            if (foundValidationIssues)
            {
                //Validation that the Import-Module Add-in is available
                var dllFile = @"C:\Windows\System32\WindowsPowerShell\v1.0\Modules\MSOnline\Microsoft.Online.Administration.Automation.PSModule.dll";
                Boolean dllExists = false;
                dllExists = System.IO.File.Exists(dllFile);
                // A missing module file only raises this message; execution does not stop here and
                // the steps below still run.
                if (!dllExists)
                {
                    System.Windows.MessageBox.Show("Microsoft Online Services Module for PowerShell is NOT installed.");
                }

                //Runspace configuration
                RunspaceConfiguration runspaceConfiguration = RunspaceConfiguration.Create();
                // One runspace carries all four pipelines, because the module loaded by
                // Import-Module and the session opened by Connect-MsolService live in that
                // runspace and the later Get-Msol commands depend on both.
                Runspace runspace = RunspaceFactory.CreateRunspace(runspaceConfiguration);
                runspace.Open();

                //Pipeline 1 //Import Module
                Pipeline pipeline1 = runspace.CreatePipeline();
                Command command5 = new Command("Import-Module");
                command5.Parameters.Add("Name", "MSOnline");
                pipeline1.Commands.Add(command5);
                //Execute
                System.Collections.ObjectModel.Collection<PSObject> results1 = pipeline1.Invoke();    
                pipeline1.Dispose();

                //Setup Credentials and Establish Connection to Office 365
                string adminUserNameText = textBoxTemplate1Office365AdminID.Text;
                string adminPasswordText = textBoxTemplate1Office365AdminPassword.Password;
                // PSCredential takes the password as a SecureString, so the plain text from the
                // password box is copied into one character by character.
                System.Security.SecureString securePassword = new System.Security.SecureString();
                foreach (char ch in adminPasswordText.ToCharArray())
                    securePassword.AppendChar(ch);
                PSCredential credentials = new PSCredential(adminUserNameText, securePassword);

                //Connect to Office 365 (using credentials)
                Pipeline pipeline222 = runspace.CreatePipeline();
                Command PoweShellScriptcommand222 = new Command("Connect-MsolService");
                PoweShellScriptcommand222.Parameters.Add("Credential", credentials);
                pipeline222.Commands.Add(PoweShellScriptcommand222);
                System.Collections.ObjectModel.Collection<System.Management.Automation.PSObject> results22;
                try
                {
                    results22 = pipeline222.Invoke();
                }
                catch (Exception ex)
                {
                    // A failed connection releases the pipeline and closes the runspace before
                    // returning, so neither combo box is filled and no completion message is
                    // shown.
                    pipeline222.Dispose();
                    runspace.Close();
                    System.Windows.MessageBox.Show("Could not connect to Office 365: " + ex.Message);
                    return;
                }

                //PowerShell Code to run                
                Pipeline pipelineO365UPNSuffix = runspace.CreatePipeline();

                // Only verified domains are requested, and Select-Object keeps just the Name
                // property, so each result prints as a hashtable-like string such as
                // "@{Name=example.com}".
                Command PoweShellScriptGetMsolDomain = new Command("Get-MsolDomain");
                PoweShellScriptGetMsolDomain.Parameters.Add("Status", "Verified");
                Command PoweShellScriptSelectObject = new Command("Select-Object");
                PoweShellScriptSelectObject.Parameters.Add("Property", "Name");
                pipelineO365UPNSuffix.Commands.Add(PoweShellScriptGetMsolDomain);
                pipelineO365UPNSuffix.Commands.Add(PoweShellScriptSelectObject);

                System.Collections.ObjectModel.Collection<System.Management.Automation.PSObject> results = pipelineO365UPNSuffix.Invoke();

                if (results != null)
                {
                    foreach (PSObject item in results)
                    {
                        PSObject obj = item;
                        string o365UPN = obj.ToString();
                        // The "Tag:" form is removed before the shorter prefix; in the reverse
                        // order "@{Name=Tag:x}" would leave "Tag:x". With the closing brace also
                        // removed, "@{Name=example.com}" becomes "example.com". Items are appended
                        // without clearing the box, so a second run adds to the entries already
                        // listed.
                        o365UPN = o365UPN.Replace("@{Name=Tag:", "");
                        o365UPN = o365UPN.Replace("@{Name=", "");
                        o365UPN = o365UPN.Replace("}", "");
                        comboBoxOffice365UPNSuffix.Items.Add(o365UPN);
                    }
                }
                pipelineO365UPNSuffix.Dispose();

                //PowerShell O365 Account Sku ID
                Pipeline pipelineO365AccountSkuID = runspace.CreatePipeline();
                Command PoweShellScriptGetMsolAccountSku = new Command("Get-MsolAccountSku");
                Command PoweShellScriptLyncAccountSkuIdLicense = new Command("Select-Object");
                PoweShellScriptLyncAccountSkuIdLicense.Parameters.Add("Property", "AccountSkuId");
                pipelineO365AccountSkuID.Commands.Add(PoweShellScriptGetMsolAccountSku);
                pipelineO365AccountSkuID.Commands.Add(PoweShellScriptLyncAccountSkuIdLicense);

                System.Collections.ObjectModel.Collection<System.Management.Automation.PSObject> results222 = pipelineO365AccountSkuID.Invoke();

                if (results222 != null)
                {
                    foreach (PSObject item in results222)
                    {
                        PSObject obj = item;
                        string o365AccountSkuId = obj.ToString();
                        // Same prefix and brace stripping as for the domain names, applied to the
                        // AccountSkuId property, with the "Tag:" form again removed first.
                        o365AccountSkuId = o365AccountSkuId.Replace("@{AccountSkuId=Tag:", "");
                        o365AccountSkuId = o365AccountSkuId.Replace("@{AccountSkuId=", "");
                        o365AccountSkuId = o365AccountSkuId.Replace("}", "");
                        comboBoxOffice365AccountSkuID.Items.Add(o365AccountSkuId);
                    }
                }
                pipelineO365AccountSkuID.Dispose();
           
                // Reached only when the connection succeeded; the two listing pipelines have no
                // catch of their own, so an error in them ends the handler before this message.
                System.Windows.MessageBox.Show("Auto Discover Completed. Proceed to Step #3, Select Template Settings");
            }
        }

        //Button = Load Data to Template
        private void buttonAutoDiscoverLoadData_Click(object sender, RoutedEventArgs e)
        {

            String message = null;

            //Use Template Manager to get the selected Template
            Template currentTemplate = TemplateManager.getInstance().getTemplate((string)comboBoxLoadtoTemplateSelection.SelectedItem);

            string EXCHANGEserver;
            string O365UPNSUFFIXVALUE ;
            string O365USAGESKUIDVALUE;

            // Each selection is written only when present; a box with nothing selected leaves its
            // template key untouched, and the save below runs either way.
            if (comboBoxOffice365AccountSkuID.SelectedItem != null)
            {
                EXCHANGEserver = message + "UserConfig_Office365_AccountSkuId";
                O365USAGESKUIDVALUE = comboBoxOffice365AccountSkuID.SelectedItem.ToString();
                // The key string names the template entry that holds the chosen SKU ID; other code
                // reading the template must use the same spelling.
                currentTemplate.addTemplateItem("UserConfig_Office365_AccountSkuId", O365USAGESKUIDVALUE);

            }

            if (comboBoxOffice365UPNSuffix.SelectedItem != null)
            {
                EXCHANGEserver = message + "EnvironmentConfig_Office365_UPN";
                O365UPNSUFFIXVALUE = comboBoxOffice365UPNSuffix.SelectedItem.ToString();
                // The chosen domain is stored under its own key, separate from the SKU entry, so
                // either can be saved without the other.
                currentTemplate.addTemplateItem("EnvironmentConfig_Office365_UPN", O365UPNSUFFIXVALUE);

            }

            //Save all the template data

            PersistSetting.getInstance().SaveSetting();

            System.Windows.MessageBox.Show("Configuration saved to " + message + ".", "Template configuration saved", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
