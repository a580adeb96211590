/*
 * Discovers Office 365 settings over PowerShell and saves the chosen ones into a template. The
 * discover button checks the credentials, then uses one runspace throughout. It imports MSOnline,
 * connects with the typed credentials, and lists the verified domain names and license SKU ids
 * into two combo boxes. The load button then writes whichever of the two boxes has a selection
 * into the template chosen in the template box, and persists all settings. Discovery must run
 * first, or the two boxes are empty and nothing is written.
 */
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows;

namespace SelvaTor
{
/// <summary>
/// Interaction logic for EnvironmentAutoDiscoverCloud.xaml
/// </summary>
public partial class EnvironmentAutoDiscoverCloud : Window
{
public EnvironmentAutoDiscoverCloud()
{
InitializeComponent();
Utility.populateTemplateCombobox(comboBoxLoadtoTemplateSelection);
}
private void buttonRunAutoDiscover_Click(object sender, RoutedEventArgs e)
{
bool readytoContinue = false;
// The non-short-circuit & evaluates both checks. Each field needs at least two characters, so a
// one-character ID or password counts as missing.
if ((textBoxTemplate1Office365AdminPassword.Password.Length > 1) &
 (textBoxTemplate1Office365AdminID.Text.Length > 1))
{
readytoContinue = true;
};
if (!readytoContinue)
{
System.Windows.MessageBox.Show("Please enter Office 365 Credentials");
};
if (readytoContinue)
{
if (!FileUtils.isMSOLInstalled())
{
System.Windows.MessageBox.Show("Microsoft Online Services Module for PowerShell is NOT installed.");
};
RunspaceConfiguration runspaceConfiguration = RunspaceConfiguration.Create();
                Runspace runspace = RunspaceFactory.CreateRunspace(runspaceConfiguration);
                runspace.Open();
Pipeline pipeline = runspace.CreatePipeline();
                pipeline.Commands.Add(new Command("Import-Module"));
                pipeline.Commands[0].Parameters.Add("Name", "MSOnline");
// Failure while importing the module or connecting closes the runspace and ends the handler before
// any query runs.
try
{
                Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
 
                pipeline.Dispose();

var userName = textBoxTemplate1Office365AdminID.Text;
var userPassword = textBoxTemplate1Office365AdminPassword.Password;

// PSCredential takes the password as a SecureString, so the plain text is copied into one, one
// character at a time.
System.Security.SecureString securedPassword = new System.Security.SecureString();
 
foreach (char c in userPassword.ToCharArray())
securedPassword.AppendChar(c);

PSCredential connectCredentials = new PSCredential(userName, securedPassword);
 
// Command to Connect-MsolService
Pipeline psPipeline2 = runspace.CreatePipeline();
Command connectMSOLCommand = new Command("Connect-MsolService");
 
// bind the credential to the command
connectMSOLCommand.Parameters.Add("Credential", connectCredentials);
psPipeline2.Commands.Add(connectMSOLCommand);
 
Collection<PSObject> connectResults = AdUtil.invokePipeLine(psPipeline2);
}
catch (System.Exception ex)
{
runspace.Close();
MessageBox.Show("Could not connect to Office 365: " + ex.Message);
return;
}

// This pipeline is Get-MsolDomain -Status Verified | Select-Object -Property Name, so each result
// is a one-property object.
Pipeline psPipeline3 = runspace.CreatePipeline();     
Command getMsolDomainCommand = new Command("Get-MsolDomain");
getMsolDomainCommand.Parameters.Add("Status", "Verified");
Command selectObjectCommand = new Command("Select-Object");
selectObjectCommand.Parameters.Add("Property", "Name");
psPipeline3.Commands.Add(getMsolDomainCommand);
psPipeline3.Commands.Add(selectObjectCommand);
  
var getMsolDomainCommandResult = AdUtil.invokePipeLine(psPipeline3);
if (getMsolDomainCommandResult != null)
{
foreach (PSObject resultPSObject in getMsolDomainCommandResult) 
                { 
// Such an object prints as "@{Name=example.com}", and the replacements below cut it to
// "example.com". The longer "Tag:" form is removed first; otherwise the plain prefix would leave
// "Tag:" behind.
string resultValue = resultPSObject.ToString();
resultValue = resultValue.Replace("@{Name=Tag:", "");
resultValue = resultValue.Replace("@{Name=", "");
resultValue = resultValue.Replace("}", "");
comboBoxOffice365UPNSuffix.Items.Add(resultValue);
};
};
psPipeline3.Dispose();

     
Pipeline psPipeline4 = runspace.CreatePipeline();
// This pipeline is Get-MsolAccountSku | Select-Object -Property AccountSkuId.
Command getMsolAccountSkuCommand = new Command("Get-MsolAccountSku");
Command selectObjectCommand2 = new Command("Select-Object");
selectObjectCommand2.Parameters.Add("Property", "AccountSkuId");
psPipeline4.Commands.Add(getMsolAccountSkuCommand);
psPipeline4.Commands.Add(selectObjectCommand2);

var getMsolAccountSkuCommandResult = AdUtil.invokePipeLine(psPipeline4);
if (getMsolAccountSkuCommandResult != null)
{
foreach (PSObject resultPSObject in getMsolAccountSkuCommandResult) 
                { 
// Same unwrapping as for domains, then the tenant prefix goes: "@{AccountSkuId=a:b}" becomes "b",
// the SKU id the license box holds (as the Office 365 sync stores it; the hire assigns it by that id).
string resultValue2 = resultPSObject.ToString();
resultValue2 = resultValue2.Replace("@{AccountSkuId=Tag:", "");
resultValue2 = resultValue2.Replace("@{AccountSkuId=", "");
resultValue2 = resultValue2.Replace("}", "");
// When there is no colon, IndexOf gives -1, so Substring(0) keeps the whole value.
resultValue2 = resultValue2.Substring(resultValue2.IndexOf(":") + 1);
comboBoxOffice365AccountSkuID.Items.Add(resultValue2);
};
};
psPipeline4.Dispose();

MessageBox.Show("Auto Discover Completed. Proceed to Step #3, Select Template Settings"); 
};

}
private void buttonAutoDiscoverLoadData_Click(object sender, RoutedEventArgs e)
{
// A template must be selected; with no selection SelectedItem is null and ToString throws.
string templateName = comboBoxLoadtoTemplateSelection.SelectedItem.ToString();
Template template = TemplateManager.getInstance().getTemplate(templateName);

if (comboBoxOffice365AccountSkuID.SelectedItem != null)
{
string confiValue = comboBoxOffice365AccountSkuID.SelectedItem.ToString();
// The SKU is stored under the Office 365 license key and the domain under the UPN suffix key. An
// unselected box leaves that template item as it was.
template.addTemplateItem("Office365_LicenseMode_License", "Office365", confiValue);
};

if (comboBoxOffice365UPNSuffix.SelectedItem != null)
{
string confiValue = comboBoxOffice365UPNSuffix.SelectedItem.ToString();
template.addTemplateItem("EnvironmentConfig_Office365_UPN_Suffix", "Office365", confiValue);
};
// Only this call writes the changed template out.
PersistSetting.getInstance().SaveSetting();
MessageBox.Show("Configuration saved to " + templateName + ".", "Template configuration saved", MessageBoxButton.OK, MessageBoxImage.Asterisk);
}
}
}
