using System.Collections.Generic;

namespace SelvaTor
{
    /// <summary>
    /// These command line parameters are usually given to the ZTerm.exe for automated operation. 
    /// </summary>
    internal class ZTermCommandLineParameters
    {
        /// <summary>
        /// SAMAccount name or other kind of username without domain name it is possible to present CNF or UPN of user here also.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// password parameter
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// The list of the systems to operate, this can be real its or for example File system user creation by using the commandline locator
        /// in this case /System:File User file \\FileServer\FilePath\Template.xml  or just /System:FileUser
        /// </summary>
        public IList<ITSystem> ActionSystems = new List<ITSystem>();

        /// <summary>
        /// The template to use.
        /// </summary>
        public Template TemplateToUse { get; set; }

        /// <summary>
        /// Run custom scripts
        /// </summary>
        public bool RunCustomScripts { get; set; }

        /// <summary>
        /// <para>
        /// Special parameters which can be used for the ad user creation.
        /// These can be given in the command line interface as a paramters.
        /// For example /AdUserProperty:Name:Value.
        /// </para>
        /// <para>
        /// Ad proeprty is in the AdUserProperty:Value format in the command line.
        /// ZTerm does the parsing and gives the values to the special template system
        /// which can receive and alter the user information also the orginal values are
        /// sent to the templates if the carry variables are needed.
        /// </para>
        /// </summary>
        public IDictionary<AdUserProperty, string> AdProperties = new SortedList<AdUserProperty, string>();

        /// <summary>
        /// Set when Name holds a UPN rather than an account name, so the value can be handled
        /// according to its form.
        /// </summary>
        public bool IsUserNameUPN { get; set; }
    }
}
