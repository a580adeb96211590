using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SelvaTor
{
    /// <summary>
    /// Strongly typed Object to hold the name and system of Target IT System
    /// Ex : OnPremise File Operations as a display name and IT System as OnPremiseFileOperations
    /// </summary>
   public class ITSystemInfo
    {
        public ITSystemInfo(ITSystem itSystem, string displayName)
        {
            ItSystem = itSystem;
            DisplayName = displayName;
        }

        /// <summary>
        /// IT System strongly typed enum value from the ITSystem class
        /// </summary>
        public ITSystem ItSystem { get; set; }

        /// <summary>
        /// DISplay name to be displaye din the UI
        /// </summary>
        public String DisplayName { get; set; }    

        /// <summary>
        /// HTe string representation of the ITSystemInfo is the display name
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return DisplayName;
        }
    }

    /// <summary>
    /// Collection of all ITSystemInfos available that can be iterated or lookuped
    /// </summary>
   public class ITSystemInfoManager
    {
        /// <summary>
        /// Lazy singleton with no locking.
        /// </summary>
        private static ITSystemInfoManager s_instance;
       
        public static ITSystemInfoManager getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new ITSystemInfoManager();
            }
            return s_instance;
        }     

        /// <summary>
        /// A SortedList keyed by the enum, so getAllItSystemInfo returns entries in enum-value
        /// order and not in insertion order.
        /// </summary>
        IDictionary<ITSystem, ITSystemInfo> allSystemInfoMap = new SortedList<ITSystem, ITSystemInfo>();

        /**
         * When we need to add a new IT System, we need to enter the information here
         */
        private ITSystemInfoManager()
        {
            allSystemInfoMap[ITSystem.ALL] = new ITSystemInfo(ITSystem.ALL, "All");
            allSystemInfoMap[ITSystem.CloudOffice365] = new ITSystemInfo(ITSystem.CloudOffice365, "Cloud Office365");
            allSystemInfoMap[ITSystem.CloudSalesForce] = new ITSystemInfo(ITSystem.CloudSalesForce, "Cloud SalesForce");
            allSystemInfoMap[ITSystem.CloudWebEx] = new ITSystemInfo(ITSystem.CloudWebEx, "Cloud WebEx");
            allSystemInfoMap[ITSystem.OnPremiseFileOperations] = new ITSystemInfo(ITSystem.OnPremiseFileOperations, "OnPremises File Operation");
            allSystemInfoMap[ITSystem.OnPremisesAD] = new ITSystemInfo(ITSystem.OnPremisesAD, "OnPremises AD");
            allSystemInfoMap[ITSystem.OnPremisesCustomScript] = new ITSystemInfo(ITSystem.OnPremisesCustomScript, "OnPremises Custom Scripts");
            allSystemInfoMap[ITSystem.OnPremisesExchange] = new ITSystemInfo(ITSystem.OnPremisesExchange, "OnPremises Exchange");
            allSystemInfoMap[ITSystem.OnPremisesExchangeUM] = new ITSystemInfo(ITSystem.OnPremisesExchangeUM, "OnPremises ExchangeUM");
            allSystemInfoMap[ITSystem.OnPremisesLync2010] = new ITSystemInfo(ITSystem.OnPremisesLync2010, "OnPremises Lync2010");
            allSystemInfoMap[ITSystem.CloudGoogle] = new ITSystemInfo(ITSystem.CloudGoogle, "Cloud Google");
        }

        public ITSystemInfo getITSystemInfo (ITSystem sys)
        {
            // The dictionary indexer throws for a value that has not been registered; it never
            // returns null.
            return allSystemInfoMap[sys];
        }

        public ICollection<ITSystemInfo> getAllItSystemInfo ()
        {
            // Returns a live view of the map's values, not a copy.
            return allSystemInfoMap.Values;
        }
        
    }
}
