/*
 * Keeps the registry of account processor factories and uses it to run account jobs. Factories are
 * added to a queue in registration order: loadAccountProcessorFactories first adds
 * GeneralProcessorFactory, then every factory type found in *Processor.dll files under the
 * application folder. Lookups walk the queue and take the first factory whose full or short name
 * matches, so earlier registrations win when names clash. CreateNewAccount and deleteAccount build
 * an Account from the job's template and account data and hand it to a processor created from the
 * template's processor name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;
using System.Security;
using System.IO;
using System.Reflection;
using System.Net.Mail;
using System.Security.Cryptography;
using ZNLogManager;

namespace SelvaTor
{
    public class AccountProcessorManager
    {
        private static ILogger logger = LoggerManager.getLogger(typeof(AccountProcessorManager));
        private static AccountProcessorManager s_instance;
        #region  AccountProcessorManager getInstance()
        /// <summary>
        /// return the saved instance in memmory, if no instance in memory, initiate one then save it to memory
        /// </summary>
        /// <returns></returns>
        public static AccountProcessorManager getInstance()
        {
            // The instance is created on the first call and the same one is returned on every
            // later call.
            if (s_instance == null)
            {
                s_instance = new AccountProcessorManager();
            }
            return s_instance;
        }
        #endregion
        /// <summary>
        /// C# lock is reentrant, so registerAccountProcessorFactory and getAccountProcessorFactory
        /// can take mgrlock again while a caller already holds it without deadlocking.
        /// </summary>
        private object mgrlock = new object();

        public AccountProcessorManager()
        {
            logger.Debug("AccountProcessorManager");
        }

        /// <summary>
        /// Enumeration order is registration order, and that order decides which factory a name
        /// lookup returns.
        /// </summary>
        Queue<AccountProcessorFactory> processorMap = new Queue<AccountProcessorFactory>();
        IDictionary<string, bool> ProcessorEnabledMap = new SortedList<string, bool>();

        public IList<AccountProcessorFactory> getAllAccountProcessorFactoryList()
        {
            // Returns a copy of the list, so factories registered later do not appear in it.
            return processorMap.ToList();
        }
        
        public AbstractAccountProcessor createAccountProcessorByName(string pname)
        {
            lock (mgrlock)
            {
                // Throws instead of returning null when no factory matches the name.
                AccountProcessorFactory factory = getAccountProcessorFactory(pname);
                if (factory == null)
                {
                    logger.ErrorFormat("Cannot create processor for {0}. It is not registered.", pname);
                    throw new Exception("Cannot create processor. It is not registered. Name: " + pname);
                }
                return factory.newAccountProcessor();
            }
        }
        public void registerAccountProcessorFactory(AccountProcessorFactory aprocessor)
        {
            logger.InfoFormat("Registering account processor facotry: {0}", aprocessor.getProcessorName());
            lock (mgrlock)
            {
                processorMap.Enqueue(aprocessor);
            }
        }
        public void loadAccountProcessorFactories()
        {
            lock (mgrlock)
            {
                // Registered first, so it wins over any loaded factory with the same name. Calling
                // this method a second time registers every factory again.
                registerAccountProcessorFactory(new GeneralProcessorFactory());
                // Searches all subfolders. For example, a file named SampleProcessor.dll matches,
                // while SampleProcessors.dll does not.
                foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*Processor.dll", SearchOption.AllDirectories))
                {
                    try
                    {
                        logger.DebugFormat("Loading DLL : {0}", dll);
                        // If GetTypes throws, for example because a dependency cannot be loaded,
                        // the outer catch skips the whole DLL.
                        foreach (Type t in Assembly.LoadFile(dll).GetTypes())
                        {
                            // Types that match but cannot be instantiated, such as abstract ones
                            // or those without a parameterless constructor, make CreateInstance
                            // throw and are logged and skipped.
                            if (typeof(AccountProcessorFactory).IsAssignableFrom(t))
                            {
                                logger.DebugFormat("Checking account processor: {0}", t.FullName);
                                try
                                {
                                    AccountProcessorFactory aprocess = (AccountProcessorFactory)Activator.CreateInstance(t);
                                    registerAccountProcessorFactory(aprocess);
                                }
                                catch (Exception ee)
                                {
                                    logger.WarnFormat("Failed to create account processor: {0}. Error: {1}", t.FullName, ee.Message);
                                }
                            }
                        }
                    }
                    catch (Exception xx)
                    {
                        logger.WarnFormat("Failed to load DLL: {0}. Error: {1}", dll, xx.Message);
                    }
                }
            }
        }
        public void CreateNewAccount(AccountJobParameter jp)
        {
            // Only HIRE templates are accepted; any other type throws.
            if (jp.template.TemplateType == TemplateType.HIRE)
            {
                IAccount a = new Account();
                Util.mergeAccountData(jp.template, jp.account, ref a);
                // Stored after the merge, so the domain value set here comes from jp.domainAdmin.
                a.setAccountData(IdentConstants.SETTING_Domain, jp.domainAdmin);

                AbstractAccountProcessor iap = AccountProcessorManager.getInstance().createAccountProcessorByName(jp.template.ProcessorName);
                if (iap != null)
                {
                    iap.addAccount(a);
                }
                else
                {
                    logger.ErrorFormat("Cannot create account type: {0}. No account processor for it", jp.template.ProcessorName);
                }
            }
            else
            {
                throw new Exception("Creating account but template type is not correct. Type is: " + jp.template.TemplateType.ToString());
            }
        }

        public void deleteAccount(AccountJobParameter jp)
        {
            // Only TERM templates are accepted; any other type throws.
            if (jp.template.TemplateType == TemplateType.TERM)
            {
                IAccount a = new Account();
                Util.mergeAccountData(jp.template, jp.account, ref a);
                a.setAccountData(IdentConstants.SETTING_Domain, jp.domainAdmin);
                AbstractAccountProcessor iap = AccountProcessorManager.getInstance().createAccountProcessorByName(jp.template.ProcessorName);
                if (iap != null)
                {
                    iap.removeAccount(a);
                }
                else
                {
                    logger.ErrorFormat("Cannot remove account type: {0}. No account processor for it", jp.template.ProcessorName);
                }
            }
            else
            {
                throw new Exception("Deleting account but template type is not correct. Type is: " + jp.template.TemplateType.ToString());
            }
        }

        public void setProcessorEnabled(string pname, bool enabled)
        {
            // Records the flag for this name, replacing any earlier value.
            this.ProcessorEnabledMap[pname] = enabled;
        }
        /// <summary>
        /// one processor name can be one of followings:
        /// ProcessorxxxProcessor.UserProcessor
        /// UserProcessor
        /// ProcessorGroupProcessor.UserProcessor
        /// </summary>
        /// <param name="pname"></param>
        /// <returns></returns>
        public AccountProcessorFactory getAccountProcessorFactory(string pname)
        {
            // A null, empty or whitespace name throws before any lookup takes place.
            if (string.IsNullOrWhiteSpace(pname))
            {
                throw new Exception("Missing proceccor name while trying to get AccountProcessorFactory");
            }
            lock (mgrlock)
            {
                foreach (AccountProcessorFactory afp in this.processorMap)
                {
                    // Exact, case-sensitive comparison against either the full name or the short
                    // name.
                    if (afp.getProcessorName() == pname ||
                        afp.getProcessorShortName() == pname)
                    {
                        return afp;
                    }
                }
                return null;
            }
        }
    }
}
