/*
 * Caches Office 365 tenant data for the process: the sign-in name and password, lists of policies,
 * mailboxes, custom attributes and UPNs, license SKUs with their unit counts and service plans,
 * and office records. Office365Manager is a lazily created singleton. parseOffice365Data replaces
 * its state from XML and toXmlData writes it back, the two matching element by element. Static
 * helpers translate between SKU ids and readable product names using a comma-separated resource
 * table, keeping any plan prefix before the first colon.
 */
using System;
using System.Xml.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace SelvaTor
{
    public class Office365Sku
    {
        
        /// <summary>
        /// ServicePlans starts as an empty list so callers can enumerate it before any plans are
        /// assigned.
        /// </summary>
        public Office365Sku(String accountSkuId, int activeUnits, int comsumedUnit) {
            this.AccountSkuId = accountSkuId;
            this.ActiveUnits = activeUnits;
            this.ComsumedUnit = comsumedUnit;
            this.ServicePlans = new List<String>();
        }
        public String ProductName { get; set; }
        public String AccountSkuId { get; set; }
        
        /// <summary>
        /// Filled from the cache by parseOffice365Data and returned by getSkuUser for a matching
        /// SKU id.
        /// </summary>
        public String AccountSkuUser { get; set; }
        public int ActiveUnits { get; set; }
        public int ComsumedUnit { get; set; }
        public IList<String> ServicePlans { get; set; }

        /// <summary>
        /// Lists and combo boxes show the product name, or the SKU id while ProductName is unset
        /// (the syncs set only the id); the license lookup writes this text into the license box.
        /// </summary>
        public override string ToString() {
            return ProductName ?? AccountSkuId;
        }
    }

    public class Office365Manager
    {

        /// <summary>
        /// Created on the first getInstance call and shared afterwards.
        /// </summary>
        static private Office365Manager s_instance;
        /// <summary>
        /// Not set by the constructor, so it stays null until a parse finds an offices section;
        /// toXmlData skips that section while it is null.
        /// </summary>
        public IList<ADOffice> Offices { get; set; }
        static public Office365Manager getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new Office365Manager();
            }
            return s_instance;
        }

        /// <summary>
        /// Every list except Offices starts empty, so toXmlData can enumerate them before any
        /// parse.
        /// </summary>
        private Office365Manager()
        {
            this.Office365AdPolicies = new BlockingCollection<String>();
            this.AccountSkuIds = new BlockingCollection<Office365Sku>();
            this.Mailboxes = new BlockingCollection<String>();
            this.AddressBookPolicies = new BlockingCollection<String>();
            this.RetionPolicies = new BlockingCollection<String>();
            this.UPNs = new BlockingCollection<String>();
            this.CustomAttributes = new BlockingCollection<String>();
        }
        public String Office365UserID { get; set; }
        public String Office365Password { get; set; }
        public BlockingCollection<String> Office365AdPolicies { get; set; }
        /// <summary>
        /// Replaces the cached state from XML such as toXmlData writes. Missing user-name or
        /// password elements become null. Each list is rebuilt empty first, so an absent section
        /// clears it. Children are picked by their item element name, and any other children are
        /// ignored.
        /// </summary>
        public void parseOffice365Data(String data)
        {
            XElement cacheElemt = XElement.Parse(data);
            
            this.Office365UserID = (String)cacheElemt.Element(IdentConstants.UserName);
            this.Office365Password = (String)cacheElemt.Element(IdentConstants.Password);
            
            this.Office365AdPolicies = new BlockingCollection<String>();
            XElement elemt = cacheElemt.Element(IdentConstants.CACHED_Office365_AD_POLICIES);
            if (elemt != null)
            {                
                foreach (XElement xElem in elemt.Elements(IdentConstants.CACHED_Office365_AD_POLICY))
                {
                    this.Office365AdPolicies.Add((String)xElem);
                }
            }

            this.Mailboxes = new BlockingCollection<String>();
            elemt = cacheElemt.Element(IdentConstants.CACHED_Office365_MAILBOXES);
            if (elemt != null)
            {
                foreach (XElement xElem in elemt.Elements(IdentConstants.CACHED_Office365_MAILBOX))
                {
                    this.Mailboxes.Add((String)xElem);
                }
            }

            this.CustomAttributes = new BlockingCollection<String>();
            elemt = cacheElemt.Element(IdentConstants.CACHED_Office365_CUSTOM_ATTRS);
            if (elemt != null)
            {
                foreach (XElement xElem in elemt.Elements(IdentConstants.CACHED_Office365_CUSTOM_ATTR))
                {
                    this.CustomAttributes.Add((String)xElem);
                }
            }

            this.RetionPolicies = new BlockingCollection<String>();
            elemt = cacheElemt.Element(IdentConstants.CACHED_Office365_RETION_POLICIES);
            if (elemt != null)
            {
                foreach (XElement xElem in elemt.Elements(IdentConstants.CACHED_Office365_RETION_POLICY))
                {
                    this.RetionPolicies.Add((String)xElem);
                }
            }

            this.UPNs = new BlockingCollection<String>();
            elemt = cacheElemt.Element(IdentConstants.CACHED_Office365_UPNS);
            if (elemt != null)
            {
                foreach (XElement xElem in elemt.Elements(IdentConstants.CACHED_Office365_UPN))
                {
                    this.UPNs.Add((String)xElem);
                }
            }

            this.AccountSkuIds = new BlockingCollection<Office365Sku>();
            elemt = cacheElemt.Element(IdentConstants.CACHED_Office365_SKUIDS);
            if (elemt != null)
            {
                foreach (XElement xElem in elemt.Elements(IdentConstants.CACHED_Office365_SKUID))
                {
                    // The active and consumed unit elements must exist. The int conversion throws
                    // on a missing element or non-numeric text, which ends the parse with later
                    // sections unread.
                    String skuId = (String)xElem.Element(IdentConstants.CACHED_Office365_SKU_ACCOUT_ID);
                    Office365Sku sku = new Office365Sku(skuId,
                        (int)xElem.Element(IdentConstants.CACHED_Office365_SKU_ACTIVE_UNITS),
                        (int)xElem.Element(IdentConstants.CACHED_Office365_SKU_COMSUMED_UNITS));
                    sku.AccountSkuUser = (String)xElem.Element(IdentConstants.CACHED_Office365_SKU_ACCOUT_USER);
                    // Plans are stored as one string made by Util.toCSString. Blank or missing
                    // text keeps the constructor's empty list; otherwise the list is replaced by
                    // an array, which is fixed-size.
                    String serviceplanxml = (String)xElem.Element(IdentConstants.CACHED_Office365_SKU_SERVICE_PLAN);
                    if (!String.IsNullOrWhiteSpace(serviceplanxml)){
                        sku.ServicePlans = Util.toList(serviceplanxml).ToArray();
                    }
                    this.AccountSkuIds.Add(sku);
                }
            }
            // Offices is replaced only when the section exists, from its text content via
            // AdUtil.parseOfficeData; without the section the previous value remains.
            elemt = cacheElemt.Element(IdentConstants.CACHED_OFFICES365);
            if (elemt != null)
            {
                this.Offices = AdUtil.parseOfficeData(elemt.Value);
            }
        }

        /// <summary>
        /// Builds the XML that parseOffice365Data reads. The section order differs, with SKUs
        /// written last, which does not matter because the parser looks sections up by name.
        /// </summary>
        public String toXmlData()
        {
            
            
            XElement elemt = new XElement(IdentConstants.CACHED_OFFICE365_DATA);
            elemt.Add(new XElement(IdentConstants.UserName,Office365UserID));
            elemt.Add(new XElement(IdentConstants.Password, Office365Password));
            XElement aelemt = new XElement(IdentConstants.CACHED_Office365_AD_POLICIES);
            foreach(String s in Office365AdPolicies){
                aelemt.Add(new XElement(IdentConstants.CACHED_Office365_AD_POLICY,s));
            }
            elemt.Add(aelemt);

            aelemt = new XElement(IdentConstants.CACHED_Office365_MAILBOXES);
            foreach (String s in Mailboxes)
            {
                aelemt.Add(new XElement(IdentConstants.CACHED_Office365_MAILBOX, s));
            }
            elemt.Add(aelemt);

            aelemt = new XElement(IdentConstants.CACHED_Office365_CUSTOM_ATTRS);
            foreach (String s in CustomAttributes)
            {
                aelemt.Add(new XElement(IdentConstants.CACHED_Office365_CUSTOM_ATTR, s));
            }
            elemt.Add(aelemt);

            aelemt = new XElement(IdentConstants.CACHED_Office365_RETION_POLICIES);
            foreach (String s in RetionPolicies)
            {
                aelemt.Add(new XElement(IdentConstants.CACHED_Office365_RETION_POLICY, s));
            }
            elemt.Add(aelemt);

            aelemt = new XElement(IdentConstants.CACHED_Office365_UPNS);
            foreach (String s in UPNs)
            {
                aelemt.Add(new XElement(IdentConstants.CACHED_Office365_UPN, s));
            }
            elemt.Add(aelemt);

            if (Offices != null)
            {
                // The office data is passed as a string, so XElement stores the nested markup as
                // escaped text; parseOffice365Data reads it back through Value, which unescapes
                // it.
                aelemt = new XElement(IdentConstants.CACHED_OFFICES365, AdUtil.officesToXmlString(Offices));                
                elemt.Add(aelemt);
            }

            aelemt = new XElement(IdentConstants.CACHED_Office365_SKUIDS);
            foreach (Office365Sku s in AccountSkuIds)
            {
                XElement skuElem = new XElement(IdentConstants.CACHED_Office365_SKUID);
                aelemt.Add(skuElem);
                skuElem.Add(new XElement(IdentConstants.CACHED_Office365_SKU_ACCOUT_ID, s.AccountSkuId));
                skuElem.Add(new XElement(IdentConstants.CACHED_Office365_SKU_ACCOUT_USER, s.AccountSkuUser));
                skuElem.Add(new XElement(IdentConstants.CACHED_Office365_SKU_ACTIVE_UNITS, s.ActiveUnits));
                skuElem.Add(new XElement(IdentConstants.CACHED_Office365_SKU_COMSUMED_UNITS, s.ComsumedUnit));
                // Service plans are joined into one string here and split again by Util.toList
                // when parsing.
                XElement serviceplansElem = new XElement(IdentConstants.CACHED_Office365_SKU_SERVICE_PLAN,
                    Util.toCSString(s.ServicePlans));
                skuElem.Add(serviceplansElem);
            }
            elemt.Add(aelemt);
            return elemt.ToString();
        }

        public BlockingCollection<Office365Sku> AccountSkuIds { get; set; }
        public BlockingCollection<String> Mailboxes { get; set; }
        public BlockingCollection<String> AddressBookPolicies { get; set; }
        /// <summary>
        /// Does a case-insensitive substring match over all cached mailboxes and returns them in
        /// enumeration order. For example, "ann" matches both "Joanne" and "ANNA", and an empty
        /// search string matches every mailbox because IndexOf returns 0 for it.
        /// </summary>
        public IList<String> findMailboxes(String searchUser){
            IList<String> results = new List<String>();
            foreach (String mailbox in Mailboxes){
                if (mailbox.IndexOf(searchUser, StringComparison.CurrentCultureIgnoreCase) != -1){ 
                    results.Add(mailbox);
                }
            }
            return results;
        }
        public BlockingCollection<String> RetionPolicies { get; set; }
        public BlockingCollection<String> UPNs { get; set; }
        public BlockingCollection<String> CustomAttributes { get; set; }

        /// <summary>
        /// Uses an exact, case-sensitive match on AccountSkuId. It returns the first matching SKU's
        /// user, or null when none matches.
        /// </summary>
        internal String getSkuUser(String skuName)
        {
            foreach (Office365Sku sku in this.AccountSkuIds)
            {
                if (sku.AccountSkuId == skuName)
                {
                    return sku.AccountSkuUser;
                }
            }
            return null;
        }
        /// <summary>
        /// Built once on first use from the resource text and then reused; it maps the first field
        /// of each line (the id) to the second (the name).
        /// </summary>
        private static Dictionary<string, string> skuNameMap;
        /// <summary>
        /// Each line is split on commas. Lines with fewer than two fields are skipped, fields past
        /// the second are ignored, and a repeated id keeps the last line's name.
        /// </summary>
        private static Dictionary<string, string> getProductNameMap() {
            if (skuNameMap == null) {
                skuNameMap = new Dictionary<string, string>();
                string res = SelvaTor.Properties.Resources.office365_names;
                string[] maps = res.Split('\n');
                foreach (string map in maps) {
                    string[] items = map.Split(',');
                    if (items.Length > 1) {
                        skuNameMap[items[0]] = items[1];
                    }
                }
            }
            return skuNameMap;
        }
        /// <summary>
        /// Splits an optional plan prefix at the first colon, translates the rest and puts the
        /// prefix back. With a table line "SKUA,Product A", "tenant:SKUA" gives "tenant:Product A"
        /// and "SKUA" gives "Product A". An unknown id is returned unchanged, prefix included. A
        /// colon at index 0 is not treated as a separator.
        /// </summary>
        public static string getProductName(String skuid) {
            int pos = skuid.IndexOf(":");
            string plan = null;
            string sku = skuid;
            if (pos > 0) {
                plan = skuid.Substring(0,pos);
                sku = skuid.Substring(pos+1);
            }
            Dictionary<string, string> skuNames = getProductNameMap(); 
            if (skuNames.ContainsKey(sku)) {
                if (plan == null) {
                    return skuNames[sku];
                } else {
                    return plan + ":" + skuNames[sku];
                }
            } else {
                return skuid;
            }
        }

        /// <summary>
        /// The reverse of skuNameMap, built from the same lines: it maps product name to id, and a
        /// repeated name keeps the last line's id.
        /// </summary>
        private static Dictionary<string, string> skuIdMap;
        private static Dictionary<string, string> getSkuIdMap()
        {
            if (skuIdMap == null)
            {
                skuIdMap = new Dictionary<string, string>();
                string res = SelvaTor.Properties.Resources.office365_names;
                string[] maps = res.Split('\n');
                foreach (string map in maps)
                {
                    string[] items = map.Split(',');
                    if (items.Length > 1)
                    {
                        skuIdMap[items[1]] = items[0];
                    }
                }
            }
            return skuIdMap;
        }
        /// <summary>
        /// The inverse of getProductName with the same prefix handling. With the table line above,
        /// "tenant:Product A" returns "tenant:SKUA", and unknown names come back unchanged.
        /// </summary>
        public static string getSkuId(String prodName)
        {
            int pos = prodName.IndexOf(":");
            string plan = null;
            string prod = prodName;
            if (pos > 0)
            {
                plan = prodName.Substring(0, pos);
                prod = prodName.Substring(pos + 1);
            }
            Dictionary<string, string> productIds = getSkuIdMap();
            if (productIds.ContainsKey(prod))
            {
                if (plan == null) {
                    return productIds[prod];
                } else {
                    return plan + ":" + productIds[prod];
                }
                
            }
            else
            {
                return prodName;
            }
        }
    }
}
