/*
 * Holds Office 365 tenant data in one shared instance and converts it to and from an XML string.
 * parseOffice365Data rebuilds every collection from XML, and toXmlData writes the same element
 * names back, so text written by one can be read by the other. All XML names come from
 * SelvaTor.IdentConstants. Each subscription is an Office365Sku with its unit counts and service
 * plans. getSkuUser and findMailboxes search whatever collections were loaded last.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BelneZo
{
    /// <summary>
    /// One subscription entry: its identifier, the user tied to it, its active and consumed unit
    /// counts, and service plan names, which start as an empty list.
    /// </summary>
    public class Office365Sku
    {
        public Office365Sku(String accountSkuId, int activeUnits, int comsumedUnit)
        {
            AccountSkuId = accountSkuId;
            ActiveUnits = activeUnits;
            ComsumedUnit = comsumedUnit;
            ServicePlans = new List<string>();
        }

        public String AccountSkuId { get; set; }
        public String AccountSkuUser { get; set; }
        public int ActiveUnits { get; set;}
        public int ComsumedUnit { get; set; }
        public IList<string> ServicePlans { get; set; }

        public override string ToString()
        {
            // Gives "user:id"; a null AccountSkuUser leaves just ":" followed by the id.
            return AccountSkuUser + ":" + AccountSkuId;
        }

    }

    public class Office365Manager
    {
        private static Office365Manager s_instance = null;

        /// <summary>
        /// The instance is created on the first call and reused afterwards, so every caller shares
        /// the same credentials and collections. The private constructor keeps any other instance
        /// from being made.
        /// </summary>
        public static Office365Manager getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new Office365Manager();
            }
            return s_instance;
        }

        public String Office365UserID { get; set; }
        public String Office365Password { get; set; }
        public BlockingCollection<String> Office365AdPolicies { get; set; }


        /// <summary>
        /// Every collection is created here, so toXmlData and the lookups see empty collections
        /// rather than null before parseOffice365Data has run.
        /// </summary>
        private Office365Manager() {
            Office365AdPolicies = new BlockingCollection<string>();
            AccountSkuIds = new BlockingCollection<Office365Sku>();
            Mailboxes = new BlockingCollection<string>();
            RetionPolicies = new BlockingCollection<string>();
            UPNs = new BlockingCollection<string>();
        }



        /// <summary>
        /// Replaces all state from an XML string. The user name and password come from direct child
        /// elements, and each list comes from a container whose repeated children are read in
        /// document order. A missing container leaves its collection empty, and a missing user name
        /// or password element becomes null. Collections are replaced by new instances, not
        /// cleared, so references taken earlier keep their old contents. XElement.Parse throws on
        /// malformed XML.
        /// </summary>
        public void parseOffice365Data(String data)
        {
            XElement xOffice365Data = XElement.Parse(data);
            Office365UserID = (string)xOffice365Data.Element(SelvaTor.IdentConstants.UserName);
            Office365Password = (string)xOffice365Data.Element(SelvaTor.IdentConstants.Password);
            Office365AdPolicies = new BlockingCollection<string>();
            XElement xTmp = xOffice365Data.Element(SelvaTor.IdentConstants.CACHED_Office365_AD_POLICIES);
            if (xTmp != null)
            {
                foreach (XElement xPolicy in xTmp.Elements(SelvaTor.IdentConstants.CACHED_Office365_AD_POLICY))
                {
                    Office365AdPolicies.Add((string)xPolicy);
                }
            }

            //read Office365_MAILBOXES
            Mailboxes = new BlockingCollection<string>();
            xTmp = xOffice365Data.Element(SelvaTor.IdentConstants.CACHED_Office365_MAILBOXES);
            if (xTmp != null)
            {
                foreach (XElement xPolicy in xTmp.Elements(SelvaTor.IdentConstants.CACHED_Office365_MAILBOX))
                {
                    Mailboxes.Add((string)xPolicy);
                }
            }

            //read Office365_RETION_POLICIES
            RetionPolicies = new BlockingCollection<string>();
            xTmp = xOffice365Data.Element(SelvaTor.IdentConstants.CACHED_Office365_RETION_POLICIES);
            if (xTmp != null)
            {
                foreach (XElement xPolicy in xTmp.Elements(SelvaTor.IdentConstants.CACHED_Office365_RETION_POLICY))
                {
                    RetionPolicies.Add((string)xPolicy);
                }
            }

            //read Office365_UPNS
            UPNs = new BlockingCollection<string>();
            xTmp = xOffice365Data.Element(SelvaTor.IdentConstants.CACHED_Office365_UPNS);
            if (xTmp != null)
            {
                foreach (XElement xPolicy in xTmp.Elements(SelvaTor.IdentConstants.CACHED_Office365_UPN))
                {
                    UPNs.Add((string)xPolicy);
                }
            }

            //read Office365_SKUIDS
            AccountSkuIds = new BlockingCollection<Office365Sku>();
            xTmp = xOffice365Data.Element(SelvaTor.IdentConstants.CACHED_Office365_SKUIDS);
            String tmpString;
            Office365Sku sku;
            if (xTmp != null)
            {
                foreach (XElement xPolicy in xTmp.Elements(SelvaTor.IdentConstants.CACHED_Office365_SKUID))
                {
                    // Casting an XElement to int throws if the element is missing or not an
                    // integer, so every SKU entry needs both unit counts. The string casts for id
                    // and user just yield null when the element is absent.
                    tmpString = (string)xPolicy.Element(SelvaTor.IdentConstants.CACHED_Office365_SKU_ACCOUT_ID);
                    sku = new Office365Sku(
                        tmpString, 
                        (int)xPolicy.Element(SelvaTor.IdentConstants.CACHED_Office365_SKU_ACTIVE_UNITS),
                        (int)xPolicy.Element(SelvaTor.IdentConstants.CACHED_Office365_SKU_COMSUMED_UNITS)
                        );
                    sku.AccountSkuUser = (string)xPolicy.Element(SelvaTor.IdentConstants.CACHED_Office365_SKU_ACCOUT_USER);

                    // Service plans are stored as one delimited string and split by
                    // SelvaTor.Util.toList. A blank or missing value keeps the empty list from the
                    // constructor; otherwise ServicePlans becomes a fixed-size array.
                    tmpString = (string)xPolicy.Element(SelvaTor.IdentConstants.CACHED_Office365_SKU_SERVICE_PLAN);
                    if (!String.IsNullOrWhiteSpace(tmpString))
                    {
                        sku.ServicePlans = SelvaTor.Util.toList(tmpString).ToArray();
                    }
                    
                    AccountSkuIds.Add(sku);
                }
            }
        }

        /// <summary>
        /// Builds the XML that parseOffice365Data reads, under a root named by
        /// CACHED_OFFICE365_DATA; the parser does not check the root's name. Empty collections
        /// still produce their container element, just with no children. A null value produces an
        /// empty element, which reads back as an empty string rather than null: a null
        /// Office365UserID returns as "" after a round trip.
        /// </summary>
        public string toXmlData()
        {
            XElement data = new XElement(SelvaTor.IdentConstants.CACHED_OFFICE365_DATA);

            data.Add(new XElement(SelvaTor.IdentConstants.UserName, Office365UserID));
            data.Add(new XElement(SelvaTor.IdentConstants.Password, Office365Password));
            XElement xElemPolicy = new XElement(SelvaTor.IdentConstants.CACHED_Office365_AD_POLICIES);
            // A foreach over a BlockingCollection enumerates a snapshot without removing items.
            // The default backing queue keeps insertion order, so elements are written in the
            // order they were parsed or added.
            foreach (String str in Office365AdPolicies)
            {
                xElemPolicy.Add(new XElement(SelvaTor.IdentConstants.CACHED_Office365_AD_POLICY, str));
            }
            data.Add(xElemPolicy);

            //Write Mailboxes
            xElemPolicy = new XElement(SelvaTor.IdentConstants.CACHED_Office365_MAILBOXES);
            foreach (String str in Mailboxes)
            {
                xElemPolicy.Add(new XElement(SelvaTor.IdentConstants.CACHED_Office365_MAILBOX, str));
            }
            data.Add(xElemPolicy);

            //write RetionPolicies
            xElemPolicy = new XElement(SelvaTor.IdentConstants.CACHED_Office365_RETION_POLICIES);
            foreach (String str in RetionPolicies)
            {
                xElemPolicy.Add(new XElement(SelvaTor.IdentConstants.CACHED_Office365_RETION_POLICY, str));
            }
            data.Add(xElemPolicy);

            //write UPNs
            xElemPolicy = new XElement(SelvaTor.IdentConstants.CACHED_Office365_UPNS);
            foreach (String str in UPNs)
            {
                xElemPolicy.Add(new XElement(SelvaTor.IdentConstants.CACHED_Office365_UPN, str));
            }
            data.Add(xElemPolicy);

            //write Sku
            xElemPolicy =  new XElement(SelvaTor.IdentConstants.CACHED_Office365_SKUIDS);
            XElement xElem;
            XElement xElemTmp;
            foreach (Office365Sku sku in AccountSkuIds)
            {
                xElem = new XElement(SelvaTor.IdentConstants.CACHED_Office365_SKUID);
                xElemPolicy.Add(xElem);
                xElem.Add(new XElement(SelvaTor.IdentConstants.CACHED_Office365_SKU_ACCOUT_ID, sku.AccountSkuId));
                xElem.Add(new XElement(SelvaTor.IdentConstants.CACHED_Office365_SKU_ACCOUT_USER, sku.AccountSkuUser));
                xElem.Add(new XElement(SelvaTor.IdentConstants.CACHED_Office365_SKU_ACTIVE_UNITS, sku.ActiveUnits));
                xElem.Add(new XElement(SelvaTor.IdentConstants.CACHED_Office365_SKU_COMSUMED_UNITS, sku.ComsumedUnit));
                // The plans are joined into one string by SelvaTor.Util.toCSString, the
                // counterpart of the split done while parsing.
                xElemTmp = new XElement(SelvaTor.IdentConstants.CACHED_Office365_SKU_SERVICE_PLAN, SelvaTor.Util.toCSString(sku.ServicePlans));

                xElem.Add(xElemTmp);
            }
            data.Add(xElemPolicy);


            return data.ToString();
        }

        
        public BlockingCollection<Office365Sku> AccountSkuIds { get; set; }
        public BlockingCollection<String> Mailboxes { get; set; }
        /// <summary>
        /// Returns every mailbox that contains searchUser anywhere, ignoring case under the current
        /// culture; "smi" matches "JSmith". An empty searchUser matches all mailboxes, because
        /// IndexOf of an empty string returns 0. A null searchUser throws. The result is a new
        /// list, so changing it leaves Mailboxes untouched.
        /// </summary>
        public IList<String> findMailboxes(String searchUser)
        {
            IList<String> result = new List<String>();
            foreach (String str in Mailboxes)
            {
                if (str.IndexOf(searchUser, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    result.Add(str);
                }
            }

            return result;
        }
        public BlockingCollection<String> RetionPolicies { get; set; }
        public BlockingCollection<String> UPNs { get; set; }

        /// <summary>
        /// Compares ids with exact, case-sensitive equality and returns the user of the first SKU
        /// that matches, or null when none does. With duplicate ids, only the earliest one added
        /// counts.
        /// </summary>
        internal string getSkuUser(string skuName)
        {
            foreach (Office365Sku sku in AccountSkuIds)
            {
                if (sku.AccountSkuId == skuName)
                {
                    return sku.AccountSkuUser;
                }
            }

            return null;
        }
    }
}
