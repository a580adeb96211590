/*
 * Event data for Active Directory lookups: a base class with the domain configuration and a
 * data-type tag, plus one subclass each for group, user, OU or container, and Exchange server
 * results. Each subclass sets its DataType in its constructor, so consumers can check the tag
 * before casting. A plain AdData leaves DataType at its default value.
 */
using System;
using System.Collections.Generic;

namespace SelvaTor
{
    public class AdData : EventArgs
    {
        public AdDomainConfig DomainConfig { get; set; }
        public AdDataType DataType { get; set; }
        public AdData(AdDomainConfig dconfig) : base()
        {
            this.DomainConfig = dconfig;
        }
    }
    public class AdGroupData : AdData
    {
        public AdGroupData(AdDomainConfig dconfig) : base(dconfig)
        {
            this.DataType = AdDataType.GROUP_DATA;
        }
        public string DN { get; set; }
        /// <summary>
        /// Holds the group's primaryGroupToken, the value users carry in primaryGroupID.
        /// </summary>
        public int GroupToken { get; set; }
        public string[] Members { get; set; }
    }
    public class AdUserData : AdData
    {
        public AdUserData(AdDomainConfig dconfig) : base(dconfig)
        {
            this.DataType = AdDataType.USER_DATA;
        }
        public AdUser UserData { get; set; }
    }
    public class AdOuData : AdData
    {
        public AdOuData(AdDomainConfig dconfig) : base(dconfig)
        {
            this.DataType = AdDataType.OU_DATA;
        }
        public AdOuOrContainer OuContainerData { get; set; }
    }
    public class AdExchangeData : AdData
    {
        public AdExchangeData(AdDomainConfig dconfig) : base(dconfig)
        {
            this.DataType = AdDataType.EXCHANGE_DATA;
        }
        public System.Collections.Generic.IList<string> ExchangeServers { get; set; }
    }
}
