/*
 * Copies the settings saved in a template into the template editing controls of the main window:
 * text boxes, combo boxes, check boxes, radio buttons, a password box and macro format strings. A
 * single method looks up each template item by key and falls back to an empty string or a fixed
 * default when the item is missing. Besides the controls, it writes shared state: the work domain
 * of the AdDomainManager instance, the format strings of macro definitions held by macroManager,
 * and the CustomAttributeMap collection. A bad expiration or password value is logged and leaves
 * its control as it was.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security.Cryptography;
using System.Web.Services.Description;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TorbeTro;
using System.ComponentModel.DataAnnotations;

namespace SelvaTor
{
	using TemplateList = System.Collections.Generic.Dictionary<string, Template>;

	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
        /// <summary>
        /// Fills every Active Directory, Lync, Exchange and address control from the given
        /// template, one item at a time, with the same missing-item pattern throughout. Some
        /// controls are changed only for exact recognised values, so their previous state carries
        /// over from an earlier template when the value is absent or unrecognised.
        /// </summary>
        private void switchADTemplateData(Template template)
		{
			TemplateItem v;

			v = template.getTemplateItem("EnvironmentConfig_AD_NewUserADOU");
			textBoxTemplate1EnvironmentConfigADOU.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("EnvironmentConfig_AD_UPNSuffix");
			textBoxTemplate1ADUPNSuffix.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("EnvironmentConfig_AD_Domain");
			textBoxTemplate1ADDomain.Text = (v == null) ? "" : v.Value.ToString();
			// The domain flows both ways: an empty or whitespace template value takes the current
			// work domain from AdDomainManager, while a non-empty value is pushed into it. For
			// example, a template holding "corp.example" makes that the work domain for later AD
			// work, and a template with no domain shows whatever domain was already set.
			if (string.IsNullOrWhiteSpace(textBoxTemplate1ADDomain.Text))
			{
				textBoxTemplate1ADDomain.Text = AdDomainManager.getInstance().WorkDomain;
			}
			else
			{
				AdDomainManager.getInstance().WorkDomain = textBoxTemplate1ADDomain.Text;
			}

			v = template.getTemplateItem("UserConfig_AD_AccountExpiresIsSet");
			// bool.Parse accepts only "true" or "false" in any letter case, with optional
			// surrounding whitespace; any other text throws, and no catch here wraps it.
			bool doAccountExpirationCheck = (v != null) ? bool.Parse(v.Value.ToString()) : false;
			// When expiration is not set, the days box is cleared and the after-days radio button
			// is unchecked.
			if (doAccountExpirationCheck == true)
			{
				v = template.getTemplateItem("UserConfig_AD_AccountExpireValue");
				// If the value item is missing, v is null and reading v.Value throws, so the catch
				// below also covers a missing item and leaves the box and radio button as they
				// were.
				try
				{
					// A stored value of "30" shows 30 in the days box and selects the after-days
					// option; a value such as "thirty" fails int.Parse and is only logged.
					int days = int.Parse(v.Value.ToString());
					textBoxTemplate1ExpirationInDays.Text = days.ToString() ?? "";
					radioTemplate1ExpiraionAfterDays.IsChecked = true;
				}
				catch (Exception e)
				{
					// Only the template name is logged, not the exception text or the bad value.
					LoggerSimple.LogError("invalid account expiration value in template: " + template.Name);
				}
			}
			else
			{
				textBoxTemplate1ExpirationInDays.Text = "";
				radioTemplate1ExpiraionAfterDays.IsChecked = false;
			}

			v = template.getTemplateItem("EnvironmentConfig_AD_UserAccountFormat");
			// The cast passes a null Value through as null rather than an empty string, unlike the
			// ToString calls on the other format items.
			macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserAccountFormat").FormatString = (v == null) ? "" : (string)v.Value;

			v = template.getTemplateItem("EnvironmentConfig_AD_DisplayNameFormat");
			macroManager.getMacroDefinitionByFieldName("textBoxTemplate1DisplayNameFormat").FormatString = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("EnvironmentConfig_Office365_DisplayNameFormat");
			macroManager.getMacroDefinitionByFieldName("textBoxTemplate1Office365DisplayNameFormat").FormatString = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("EnvironmentConfig_AD_UPNformat");
			macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserUPNformat").FormatString = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("EnvironmentConfig_AD_Proxyformat");
			macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserProxyformat").FormatString = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("EnvironmentConfig_AD_CNformat");
			macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserCNformat").FormatString = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("EnvironmentConfig_AD_HomeFolderFormat");
			// This item also guards against a null Value, so an item that exists without a value
			// yields an empty format string instead of throwing.
			macroManager.getMacroDefinitionByFieldName("textBoxTemplate1HomeFolderPath").FormatString = (v == null || v.Value == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("EnvironmentConfig_AD_DefaultPassword");
			string password = (v == null) ? "" : v.Value.ToString();
			// The stored text is decrypted through Crypto before it reaches the password box; a
			// stored value of one character or fewer is treated as no password and the box is
			// cleared.
			if (password.Length > 1)
			{
				try
				{
					// On a decryption failure the password box keeps its previous content and only
					// the template name is logged.
					textBoxTemplate1DefaultPassword.Password = Crypto.decrypt(password);
				}
				catch (Exception e)
				{
					LoggerSimple.LogError("Cannot decrypt saved password for template: " + template.Name);
				}
			}
			else
			{
				textBoxTemplate1DefaultPassword.Clear();
			}

			// Clearing first stops custom attributes from a previously loaded template from mixing
			// with this template's.
			CustomAttributeMap.Clear();
			var items = template.getCustomItems();
			// The prefix is 16 characters, so a key such as "CustomAttribute_costCenter" is stored
			// as "costCenter"; Substring does not check that the key starts with this prefix, and
			// a key shorter than 16 characters throws.
			int prefixLength = "CustomAttribute_".Length;
			foreach (string k in items.Keys) 
			{
				string customAttributeKey = k.Substring(prefixLength);
				string customAttributeValue = (string)items[k].Value;
				CustomAttributeMap.Add(new KeyValuePair<string, string>(customAttributeKey, customAttributeValue));
			}

			v = template.getTemplateItem("EnvironmentConfig_AD_MustChangePassword");
			// getBooleanValue is reached only when the item exists, so a missing item leaves the
			// check box unchecked.
			bool mustChangePassword = (v != null && v.getBooleanValue());
			checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked = mustChangePassword;

			v = template.getTemplateItem("EnvironmentConfig_AD_DCselection");
			string DCSelection = (v == null) ? "" : v.Value.ToString();
			// Only the exact text "SpecifyDC" selects the specified controller; any other text, or
			// a missing item, selects autodiscovery.
			if (DCSelection == "SpecifyDC")
			{
				radioButtonActiveDirectorySpecifyDC.IsChecked = true;
			}
			else
			{
				radioButtonActiveDirectoryDCAutodiscover.IsChecked = true;
			}

			v = template.getTemplateItem("EnvironmentConfig_AD_DC");
			textBoxActiveDirectorySpecifyDC.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("EnvironmentConfig_Lync2010_RegistrarPool");
			textBoxTemplate1Lync2010RegistrarPool.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("EnvironmentConfig_Lync2010_SipDomain");
			textBoxTemplate1Lync2010SipDomain.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("EnvironmentConfig_Lync2010_ArchivingPolicy");
			textBoxTemplate1Lync2010ArchivingPolicy.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("EnvironmentConfig_Lync2010_SipAddressType");
			// The combo boxes receive the raw item value as their selected item, with a constant
			// from IdentConstants when the item is missing.
			comboBoxTemplate1LyncSipAddressType.SelectedItem = (v == null) ? IdentConstants.Lync_SIP_Address_type_FirstLastName : v.Value;

			v = template.getTemplateItem("EnvironmentConfig_Lync2010_Telephony");
			comboBoxTemplate1LyncTelephony.SelectedItem = (v == null) ? IdentConstants.Lync_Telephony_AudioVideo_DIsabled : v.Value;

			v = template.getTemplateItem("UserConfig_AD_Office");
			textBoxTemplate1Office.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_Street");
			textBoxTemplate1Street.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_City");
			textBoxTemplate1City.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_State");
			textBoxTemplate1State.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_Zip");
			textBoxTemplate1ZipCode.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_Country");
			// A missing item or a null value selects an empty string as the country.
			comboBoxTemplate1Country.SelectedItem = (v == null || v.Value == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_AccountDisabled");
			string accountDisabled = (v == null) ? "" : v.Value.ToString();
			// Only the exact, case-sensitive strings "True" and "False" change this check box; a
			// missing item or any other text leaves it as it was.
			if (accountDisabled == "True")
			{
				checkBoxTemplate1AccountDisabled.IsChecked = true;
			}
			if (accountDisabled == "False")
			{
				checkBoxTemplate1AccountDisabled.IsChecked = false;
			}

			v = template.getTemplateItem("UserConfig_AD_PasswordNeverExpires");
			string passwordNeverExpires = (v == null) ? "" : v.Value.ToString();
			// Same rule as the account-disabled box: only "True" or "False" change the state,
			// anything else keeps the previous one.
			if (passwordNeverExpires == "True")
			{
				checkBoxTemplate1ADPasswordneverexpires.IsChecked = true;
			}
			if (passwordNeverExpires == "False")
			{
				checkBoxTemplate1ADPasswordneverexpires.IsChecked = false;
			}

			v = template.getTemplateItem("UserConfig_AD_UserCannotChangePassword");
			string UserCannotChangePassword = (v == null) ? "" : v.Value.ToString();
			// Unlike the two boxes above, anything other than "True", including a missing item,
			// clears this check box.
			checkBoxTemplate1ADPasswordUserCannotChange.IsChecked = (UserCannotChangePassword == "True") ? true : false;

			v = template.getTemplateItem("UserConfig_AD_Company");
			textBoxTemplate1Company.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_Department");
			textBoxTemplate1Department.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_Manager");
			textBoxTemplate1Manager.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_Notes");
			textBoxTemplate1Notes.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_Description");
			textBoxTemplate1Description.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_Fax");
			textBoxTemplate1Fax.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_IPPhone");
			textBoxTemplate1IPphone.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_EMail");
			textBoxTemplate1EMail.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_UserProfilePath");
			textBoxTemplate1ADUserProfilePath.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_Profile_Permission");
			comboBoxTemplate1ProfilePermission.SelectedItem = (v == null) ? IdentConstants.Permission_Modify_Access : v.Value;

			v = template.getTemplateItem("UserConfig_AD_UserProfileLogonScript");
			textBoxTemplate1ADUserProfileLogonScript.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_RAS_Radio");
			string raSaccessValue = (v == null) ? "" : v.Value.ToString();
			// Only one of the three exact values selects a radio button; an unknown or missing
			// value selects none and leaves the previous selection in place.
			if (raSaccessValue == "AllowAccess")
			{
				radioButtonTemplate1ADRASAllowAccess.IsChecked = true;
			}
			if (raSaccessValue == "DenyAccess")
			{
				radioTemplate1ADRASDenyAccess.IsChecked = true;
			}
			if (raSaccessValue == "ThroughPolicy")
			{
				radioButtonTemplate1ADRASThroughPolicy.IsChecked = true;
			}
			v = template.getTemplateItem("UserConfig_AD_departmentNumber");
			textBoxTemplate1ADdepartmentNumber.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_division");
			textBoxTemplate1ADdivision.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_employeeType");
			textBoxTemplate1ADemployeeType.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_Webpage");
			textBoxTemplate1ADWebpage.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_HomeFolder_Drive");
			// A missing drive item defaults the home folder drive to "D:".
			comboBoxTemplate1HomeFolderDrive.SelectedItem = (v == null) ? "D:" : v.Value;

			v = template.getTemplateItem("UserConfig_Exchange_Additional_SMTP");
			textBoxTemplate1ExchangeAdditonalSMTP.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_HomeFolder_Path");
			// This text box takes the HomeFolder_Path item, while the macro definition keyed by
			// the same box name was given the separate HomeFolderFormat item earlier.
			textBoxTemplate1HomeFolderPath.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_RDPHomeFolder_Drive");
			// A missing item defaults the remote desktop home folder drive to "H:", unlike the
			// "D:" default of the regular home folder.
			comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem = (v == null) ? "H:" : v.Value;

			v = template.getTemplateItem("UserConfig_AD_RDPHomeFolder_Path");
			textBoxTemplate1AdUserRdpHomeFolderPath.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_RDPProfile_Path");
			textBoxTemplate1ADUserRdpProfilePath.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_HomeFolder_Permission");
			comboBoxTemplate1HomeFolderPermission.SelectedItem = (v == null) ? IdentConstants.Permission_Modify_Access : v.Value;

			// Extension attributes 1 to 15 map one-to-one onto the fifteen text boxes of the same
			// number, each empty when its item is missing.
			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute1");
			textBoxTemplate1ADExtensionAttribute1.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute2");
			textBoxTemplate1ADExtensionAttribute2.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute3");
			textBoxTemplate1ADExtensionAttribute3.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute4");
			textBoxTemplate1ADExtensionAttribute4.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute5");
			textBoxTemplate1ADExtensionAttribute5.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute6");
			textBoxTemplate1ADExtensionAttribute6.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute7");
			textBoxTemplate1ADExtensionAttribute7.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute8");
			textBoxTemplate1ADExtensionAttribute8.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute9");
			textBoxTemplate1ADExtensionAttribute9.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute10");
			textBoxTemplate1ADExtensionAttribute10.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute11");
			textBoxTemplate1ADExtensionAttribute11.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute12");
			textBoxTemplate1ADExtensionAttribute12.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute13");
			textBoxTemplate1ADExtensionAttribute13.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute14");
			textBoxTemplate1ADExtensionAttribute14.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_ExtensionAttribute15");
			textBoxTemplate1ADExtensionAttribute15.Text = (v == null) ? "" : v.Value.ToString();

			v = template.getTemplateItem("UserConfig_AD_employeeID");
			textBoxTemplate1ADemployeeID.Text = (v == null) ? "" : v.Value.ToString();
		}
	}
}
