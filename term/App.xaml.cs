/*
 * Runs either the WPF window or a console run that terminates user accounts, chosen from the
 * startup arguments. OnStartup logs, loads macro definitions, reconciles the work domain between
 * persisted settings and AdDomainManager, and then picks a mode. In console mode, switches are
 * parsed into a ZTermCommandLineParameters that is processed once after parsing.
 * "-runAutoDeprovisioning" instead reads a source file, selects rows by termination date, gives
 * each a template from rules and processes each one during parsing. Both processTermOprations
 * overloads turn a merged template and account name into NewTermData and hand it to TermProcessor.
 */
using ZSalesForceProcessor;
using SelvaTor;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Management.Automation;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows;

namespace SelvaTor
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>

	public partial class App : System.Windows.Application
	{
		/// <summary>
		/// Win32 import used with -1 (attach to the parent process's console) so Console output of
		/// a windowed app reaches the shell that launched it.
		/// </summary>
		[DllImport("Kernel32.dll")]
		public static extern bool AttachConsole(int processId);

		protected override void OnFragmentNavigation(System.Windows.Navigation.FragmentNavigationEventArgs e)
		{
			base.OnFragmentNavigation(e);
		}

		/// <summary>
		/// Event handler for the startup of the Application. either command line mode or gui mode
		/// </summary>
		/// <param name="e"></param>
		protected override void OnStartup(StartupEventArgs e)
		{
			LoggerSimple.LogInfo("ZTerm is starting up. Running user: " +
				System.Security.Principal.WindowsIdentity.GetCurrent().Name);
			LoggerSimple.LogInfo("Version: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);

			// Macro definitions come from an embedded JSON resource and are registered before
			// settings or templates are touched.
			string macroDefs = EmbededResourceLoader.loadResource("SelvaTor.Resources.macrofieldsZTerm.json");
			MacroManager.getInstance().initMacroDefinitions(macroDefs);

			//load persisted settings			
			PersistSetting setting =  PersistSetting.getInstance();

			//if the configured domain is empty, we'll set it to the AD domain we joined, this is to account for moves or sites
			//where the they decide to move a previously installed client computer to a different domain
			if (string.IsNullOrWhiteSpace(setting.WorkDomain))
			{
				// AdDomainManager's WorkDomain is read right after this call and copied into the
				// setting, so this call has to come first.
				AdUtil.setDefaultDomain ();
				setting.WorkDomain = AdDomainManager.getInstance ().WorkDomain;
			} 

			//otherwise, just set the AD domain to the configured domain
			else
			{
				// A configured domain always wins over the joined domain.
				AdDomainManager.getInstance ().WorkDomain = setting.WorkDomain;
			}

			// Mode rests on the first argument only, compared case-sensitively: no arguments or
			// exactly "-admin" first opens the window and ignores the rest; anything else is
			// console mode, where "-admin" in a later position is an unknown parameter.
			bool cmdLineMode = false;
			if (e.Args.Length > 0)
			{
				//don't run in command line mode, but rather store the admin consent attribute to run in admin mode
				if (e.Args[0].Equals("-admin"))
				{
					cmdLineMode = false;
					// Kept in Application.Properties, the application-wide dictionary, so other
					// code can look it up.
					Properties["AdminConsent"] = true;
				}
					
				//assuming we're running in command line mode
				else
				{
					cmdLineMode = true;
				}
			}

			//run in command line mode
			if (cmdLineMode)
			{
				LoggerSimple.LogInfo("ZTerm is started in command line mode");
				
				//log the CLI switches being run
				for (int i = 0; i < e.Args.Length; i++) 
				{
					LoggerSimple.LogDebug("argument: " + e.Args[i]);
				}

				AttachConsole(-1);
				ZTermCommandLineParameters cmdArgs = new ZTermCommandLineParameters();

				// set default value of source 
				System.Collections.Generic.IList<ZTermCommandLineParameters> accountDataFromAutoDeprovConfig = null;

				// Switches match case-insensitively under the current culture and may come in any
				// order; a repeated "-template" or "-userprincipalname" keeps the last value.
				for (int i = 0; i < e.Args.Length; i++)
				{
					if (e.Args[i].Equals("-template", System.StringComparison.CurrentCultureIgnoreCase))
					{
						// True when the switch is the last argument and has no value: with the
						// single argument "-template", i is 0 and Length - 1 is 0.
						if (i >= (e.Args.Length - 1))
						{
							System.Console.WriteLine("Invalid parameters, missing template names");
							LoggerSimple.LogError("Invalid parameters, missing template names");
							// printHelpAndExit requests Shutdown(1); the return keeps OnStartup
							// from going on to the final Finished message and Shutdown(0).
							printHelpAndExit ();
							return;
						}
						// Consumes the value so the loop does not treat the template name as a
						// switch.
						i++;

						// An unknown template lists the configured ones, asks for shutdown and
						// stops parsing.
						Template template = TemplateManager.getInstance().getTemplate(e.Args[i]);
						if (template == null)
						{
							System.Console.WriteLine("Invalid parameter, template: '" + e.Args[i] + "' does not exist.");
							LoggerSimple.LogError("Invalid parameter, template: '" + e.Args[i] + "' does not exist.");
							System.Console.WriteLine("Following templates have been configured. Please run in GUI mode to add new template.");
							System.Console.WriteLine();
							foreach (Template t in TemplateManager.getInstance().getAllTemplates())
							{
								System.Console.WriteLine("  " + t.Name);
							}
							System.Console.WriteLine();
							printHelpAndExit();
							return;
						}
						cmdArgs.TemplateToUse = template;
					}
					else if (e.Args[i].Equals("-userprincipalname", System.StringComparison.CurrentCultureIgnoreCase))
					{
						if (i >= (e.Args.Length - 1))
						{
							System.Console.WriteLine("Invalid parameters, missing userprincipalname");
							LoggerSimple.LogError("Invalid parameters, missing userprincipalname");
							printHelpAndExit ();
							return;
						}
						++i;
						// The value is taken as a UPN, and processTermOprations later looks up the
						// sAMAccountName from it.
						cmdArgs.Name = e.Args[i];
						cmdArgs.IsUserNameUPN = true;
					}
					else if (e.Args[i].Equals("-ad", System.StringComparison.CurrentCultureIgnoreCase))
					{
						// Each system switch adds to ActionSystems, which processTermOprations
						// turns into one UserConfig flag per system.
						cmdArgs.ActionSystems.Add(ITSystem.ActiveDirectory);
					}
					else if (e.Args[i].Equals("-exchange", System.StringComparison.CurrentCultureIgnoreCase))
					{
						cmdArgs.ActionSystems.Add(ITSystem.Exchange);
					}
					else if (e.Args[i].Equals("-lync", System.StringComparison.CurrentCultureIgnoreCase))
					{
						cmdArgs.ActionSystems.Add(ITSystem.Lync);
					}
					else if (e.Args[i].Equals("-file", System.StringComparison.CurrentCultureIgnoreCase))
					{
						cmdArgs.ActionSystems.Add(ITSystem.File);
					}
					else if (e.Args[i].Equals("-office365", System.StringComparison.CurrentCultureIgnoreCase))
					{
						cmdArgs.ActionSystems.Add(ITSystem.Office365);
					}
					else if (e.Args[i].Equals("-google", System.StringComparison.CurrentCultureIgnoreCase))
					{
						cmdArgs.ActionSystems.Add(ITSystem.Google);
					}
					else if (e.Args[i].Equals("-salesforce", System.StringComparison.CurrentCultureIgnoreCase))
					{
						cmdArgs.ActionSystems.Add(ITSystem.Salesforce);
					}

					else if (e.Args[i].Equals("-runAutoDeprovisioning", System.StringComparison.CurrentCultureIgnoreCase))
					{
						//set logger header for file name
						LoggerSimple.setUseAutoDeprovLogger();

						var autoDeprovConfig = setting.AutoDeprovConfig;
						if (autoDeprovConfig == null)
						{
							LoggerSimple.LogError(
								"Invalid parameter, trying to run runAutoDeprovision  but auto deprovisioning is not configured");
							// exitZTerm requests Shutdown(0), but parsing goes on with the
							// remaining arguments.
							exitZTerm();
						}
						else
						{
							try
							{
								accountDataFromAutoDeprovConfig = getAccountDataFromAutoDeprovConfig(autoDeprovConfig,null);
							}
							catch (Exception ex) 
							{
								// On a read failure the list stays null, so no account from the
								// file is processed.
								LoggerSimple.LogError("CommandLine", "Failed to read data from source file.", ex);
							}

							if (accountDataFromAutoDeprovConfig != null)
							{
								foreach (var tempCmdArg in accountDataFromAutoDeprovConfig) 
								{
									System.Console.WriteLine("Start to terminate user account");
									try 
									{
										// Only the exact value "UPN" marks names as principal
										// names; any other value treats them as sAMAccountNames.
										tempCmdArg.IsUserNameUPN = autoDeprovConfig.UserNameType.Equals("UPN") ? true : false;
										processTermOprations(tempCmdArg);
									}
										
									catch (Exception ex)
									{
										// Errors are caught per account, so one failed termination
										// does not stop the remaining rows.
										LoggerSimple.LogError("CommandLine", "Failed to terminate account from command line", ex);
									}
								}
							}
						}

					}
					else
					{
						System.Console.WriteLine("Unknown parameter: " + e.Args[i]);
						LoggerSimple.LogError("Unknown parameter: " + e.Args[i]);
						printHelpAndExit ();
						return;
					}

				}

				//perform the termination steps if specified
				if (cmdArgs.TemplateToUse != null)
				{
					System.Console.WriteLine("Start to terminate user: " + cmdArgs.Name);
					processTermOprations(cmdArgs);
				}
			}

			else
			{
				
				//run main window
				base.OnStartup(e);
				MainWindow wnd = new MainWindow();
				// ShowDialog blocks until the window closes, and the code then falls through to
				// the common shutdown below.
				wnd.ShowDialog();
			}
			System.Console.WriteLine("Finished");
			System.Console.WriteLine("\r\n");
			this.Shutdown(0);
			System.Console.WriteLine("\r\n");
		}

		/// <summary>
		/// for auto deprovisioning parsing file, read source file, add matched rule template in IList for command line termination
		/// </summary>
		/// <param name="autoDeprovisioningConfiguration"> Auto deprovisioning configuration under %PROGRAMDATA%, by default </param>
		/// <param name="cmdargs"> If no need to update first, it will be null from arg </param>
		/// <returns></returns>
		private IList<ZTermCommandLineParameters> getAccountDataFromAutoDeprovConfig(
			AutoDeprovisioningConfiguration autoDeprovisioningConfiguration, ZTermCommandLineParameters cmdargs)
		{
			// A missing source file gives an empty list, not null. Only rows whose termination
			// date falls in the window below are turned into parameters. Each row gets the first
			// matching rule's template, or the default template.
			LoggerSimple.LogDebug("Checking auto deprovisioning data: "
				+ autoDeprovisioningConfiguration.SourceFile.SourceFilePath);

			IList<ZTermCommandLineParameters> cmdArgsList = new List<ZTermCommandLineParameters>();

			if (!(File.Exists(autoDeprovisioningConfiguration.SourceFile.SourceFilePath)))
			{
				LoggerSimple.LogError("Provisioning source file does not exist: "
										+ autoDeprovisioningConfiguration.SourceFile.SourceFilePath);
				return cmdArgsList;
			}

			//load IsTsv again, since initial configuration is default value (ture)
			autoDeprovisioningConfiguration.SourceFile = new ProvioningSourceFile(
				autoDeprovisioningConfiguration.SourceFile.SourceFilePath,
				autoDeprovisioningConfiguration.SourceFile.IsTsv);

			StreamReader sr = new StreamReader(autoDeprovisioningConfiguration.SourceFile.SourceFilePath);;
			// The header line is only logged; column names come from SourceFile.ColumnNames. An
			// empty file leaves nothing to read and returns an empty list.
			String firstLine = sr.ReadLine();
			LoggerSimple.LogDebug("Deprovisioning source file column definition: " + firstLine);
			String line = null;

			while ((line = sr.ReadLine()) != null)
			{
				//account line
				if (!line.StartsWith("//"))
				{
					LoggerSimple.LogDebug(" Parsing auto deprovisioning account data: " + line);
					String[] fileColValues = autoDeprovisioningConfiguration.SourceFile.IsTsv ? line.Split('\t') : Util.getColumnValues((line));

					// A row whose value count differs from the column count is logged and skipped,
					// and so is a blank line unless there is one column.
					if (autoDeprovisioningConfiguration.SourceFile.ColumnNames.Length != fileColValues.Length)
					{
						LoggerSimple.LogError("Provisioning source file has invalid line, " +
						"number of columns does not match definitions in first line: " + line);
						continue;
					}

					// Keyed by column name, so a repeated column name keeps only its last value,
					// and keys are visited in sorted order.
					IDictionary<string, string> colValMap = new SortedList<string, string>();

					for (int i = 0; i < autoDeprovisioningConfiguration.SourceFile.ColumnNames.Length; i++)
					{
						colValMap[autoDeprovisioningConfiguration.SourceFile.ColumnNames[i]] = fileColValues[i];
					}

					ZTermCommandLineParameters cmdArgs = new ZTermCommandLineParameters();

					foreach (string colName in colValMap.Keys)
					{
						//check whether work day is change to current date
						if (colName.Equals(autoDeprovisioningConfiguration.TermDateColName))
						{
							// DateTime.TryParse uses the current culture; a row whose date it
							// cannot parse is logged and skipped.
							DateTime termDate;
							// A row whose date cannot be parsed stops the column scan with Name
							// still null, so the row is not added.
							if (!DateTime.TryParse(colValMap[colName], out termDate))
							{
								LoggerSimple.LogError("Provisioning source file has invalid date in line: " + line);
								break;
							}

							//only terminate when last working date is today or within the last two days
							if (DateTime.Today >= termDate)
							{
								if (DateTime.Today.Subtract(termDate).Days <= 2)
								{

									// A missing username column throws out of this method, which
									// the caller catches, losing the whole list.
									cmdArgs.Name = colValMap[autoDeprovisioningConfiguration.TermUsername];
									break;
								}
							}
						}
					}

					//Set only mactch condition, override previews adding account
					if (cmdArgs.Name != null)
					{
						Template template = null;
						// Rules are tried in order and the first match wins.
						foreach (var rule in autoDeprovisioningConfiguration.Rules)
						{
							LoggerSimple.LogDebug("Evaluating rule: " + rule.ToString());
							if (rule.matchColumns(colValMap))
							{
								LoggerSimple.LogDebug("Matched rule: " + rule.ToString());
								template = rule.RuleTemplate;
								break;
							}
						}

						if (template == null)
						{
							template = autoDeprovisioningConfiguration.DefaultTemplate;
							LoggerSimple.LogDebug(
								"Did not match any rule, use default template for this account: " + template.Name);
						}

						cmdArgs.TemplateToUse = template;
						cmdArgs.ActionSystems = autoDeprovisioningConfiguration.ActionSystems;
						// Listing Scripts among the action systems switches on custom scripts for
						// the account.
						if (cmdArgs.ActionSystems.Contains(ITSystem.Scripts))
						{
							cmdArgs.RunCustomScripts= true;
						}
						 
						cmdArgsList.Add(cmdArgs);
					}
				}
			}


			return cmdArgsList;
		}





		/// <summary>
		/// show command line help
		/// </summary>
		private void printHelpAndExit()
		{
			// Shutdown does not stop the current method; callers return right after calling this.
			string usage = "Usage: z-term.exe -template TEMPLATE_NAME -userprincipalname SAM_ACCOUNT_NAME [-AD] [-Exchange] [-Lync] [-SalesForce] [-office365] [-Google] [-File]";
			System.Console.WriteLine(usage);
			LoggerSimple.LogInfo(usage);
			this.Shutdown(1);
		}
		
		/// <summary>
		/// Writes the closing console text and requests exit code 0.
		/// </summary>
		private void exitZTerm()
		{
			System.Console.WriteLine("ZTerm Finished");
			System.Console.WriteLine("\r\n");
			this.Shutdown(0);
			System.Console.WriteLine("\r\n");
		}

		/// <summary>
		/// Overload driven by a principal name. The merged template fills the term data, AD data is
		/// looked up from the UPN, and the flags come from ActionSystems. It passes no Exchange
		/// data to TermProcessor.
		/// </summary>
		internal  void processTermOprations(CommandLineParams args)
		{
			try 
			{
				LoggerSimple.LogInfo("Processing ZTerm command line tasks");
				
				var termDataList = new System.Collections.Generic.List<NewTermData>();
				NewTermData user = new NewTermData();

				//Term template data
				termDataList.Add(user);
				IAccount template = new Account();
				LoggerSimple.LogInfo("Merging template data to command line data");
				// The template is merged into a fresh Account through the ref parameter before it
				// is applied to the term data.
				Util.mergeTemplateData(args.TemplateToUse, ref template);
				user.setTermDataFromTemplate(template);

				//Term user account data
				user.UserAdData = new AdUser();
				user.UserAdData.PrincipalName = args.UserPrincipalName;
				// The AD lookup must come before the sAMAccountName is read for logging and script
				// arguments (the script step adds it to the template's own arguments).
				AdUtil.populateAdUserData(user.UserAdData);

				LoggerSimple.LogInfo("Term User samAccountName: " + user.UserAdData.SAMAccountName);

				//Term user termination system configuration
				user.UserConfigADAccount = args.ActionSystems.Contains(ITSystem.ActiveDirectory);
				user.UserConfigExchangeMailbox = args.ActionSystems.Contains(ITSystem.Exchange);
				user.UserConfigLyncAccount = args.ActionSystems.Contains(ITSystem.Lync);
				user.UserConfigOffice365 = args.ActionSystems.Contains(ITSystem.Office365);
				user.UserConfigGoogle = args.ActionSystems.Contains(ITSystem.Google);
				user.UserConfigSalesForce = args.ActionSystems.Contains(ITSystem.Salesforce);
				user.UserConfigFileOperations = args.ActionSystems.Contains(ITSystem.File);


				SaleforceTermData salesforce = new SaleforceTermData();
				salesforce.setTermDataFromTemplate(args.TemplateToUse);

				TermProcessor termProcessor = new TermProcessor();
				// Both Exchange arguments are null for this overload.
				termProcessor.processTermOprations(termDataList, null, null);
			}
			catch (Exception ex) 
			{
				// Errors are logged against the UPN and not rethrown.
				LoggerSimple.LogError(args.UserPrincipalName, "Failed to process Termination", ex);
			}
		}
	
		/// <summary>
		/// Overload used by OnStartup. It builds one NewTermData for the current Windows user and
		/// resolves whichever name form is missing through AD. Salesforce is disabled first, when
		/// it is selected; TermProcessor then runs the rest with Exchange 2007 and 2010 data.
		/// </summary>
		internal void processTermOprations(ZTermCommandLineParameters user)
		{
			try
			{
				LoggerSimple.LogInfo("Processing ZTerm command line tasks");

				var termDataList = new System.Collections.Generic.List<NewTermData>();

				#region AD			
				NewTermData termUserForAD = new NewTermData();
				termUserForAD.ExecutingUser = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
				termDataList.Add(termUserForAD);

				IAccount template = new Account();

				// The same merged Account feeds the AD term data and both Exchange data objects,
				// while the Salesforce data reads the unmerged TemplateToUse.
				Util.mergeTemplateData(user.TemplateToUse, ref template);

				termUserForAD.setTermDataFromTemplate(template);
				termUserForAD.UserAdData = new AdUser();
				// Set from the raw name first; in the UPN case the lookup below overwrites it.
				termUserForAD.UserAdData.SAMAccountName = user.Name;

				//set properties according to configuration
				termUserForAD.UserConfigADAccount = user.ActionSystems.Contains(ITSystem.ActiveDirectory);
				termUserForAD.UserConfigExchangeMailbox = user.ActionSystems.Contains(ITSystem.Exchange);
				termUserForAD.UserConfigLyncAccount = user.ActionSystems.Contains(ITSystem.Lync);
				termUserForAD.UserConfigOffice365= user.ActionSystems.Contains(ITSystem.Office365);
				termUserForAD.UserConfigGoogle = user.ActionSystems.Contains(ITSystem.Google);
				termUserForAD.UserConfigSalesForce = user.ActionSystems.Contains(ITSystem.Salesforce);
				termUserForAD.UserConfigFileOperations = user.ActionSystems.Contains(ITSystem.File);
				//get data from username
				if (user.IsUserNameUPN)
				{
					// A principal name is resolved to its sAMAccountName. Otherwise the name is
					// taken as a sAMAccountName and its userPrincipalName is looked up.
					termUserForAD.UserAdData.SAMAccountName= AdUtil.getUserAttrFromUPN("SAMAccountName", user.Name);
					termUserForAD.UserAdData.PrincipalName = user.Name;
				}
				else
				{
					termUserForAD.UserAdData.PrincipalName = AdUtil.getUserAttrFromSamAccountName("userPrincipalName", user.Name);
				}


				#endregion
				#region SaleforceTermData	

				SaleforceTermData salesforce = new SaleforceTermData();
				salesforce.setTermDataFromTemplate(user.TemplateToUse);

				#endregion

				#region ExchangeTermData2007
					
				NewTermDataExchange2007 exchange2007 = new NewTermDataExchange2007();
				exchange2007.setTermDataFromTemplate(template);
				#endregion

				#region ExchangeTermData2010

				NewTermDataExchange2010 exchange2010 = new NewTermDataExchange2010();
				exchange2010.setTermDataFromTemplate(template);

				#endregion

				// Salesforce is disabled here through its own processor, before TermProcessor
				// handles the other systems.
				if (termUserForAD.UserConfigSalesForce)
				{
					SalesforceTermProcessor slfProcessor = new SalesforceTermProcessor();
					slfProcessor.disableSalesForceUser(salesforce, null);
				}

				TermProcessor termProcessor = new TermProcessor();
				// The list holds a single entry, the account built above.
				termProcessor.processTermOprations(termDataList, exchange2007, exchange2010);
			}
			catch (Exception ex)
			{
				// Failures are logged against the given name and not rethrown, so the auto
				// deprovisioning loop carries on with the next account.
				LoggerSimple.LogError(user.Name, "Failed to process Termination", ex);

			}
		}
	}
}
