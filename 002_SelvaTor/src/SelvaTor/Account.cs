/*
 * Stores an account's name, its encrypted password text and a free-form set of named properties,
 * and exposes that set through dictionary-style members that forward to one SortedList.
 * getAccountData and the indexer return null for a missing key instead of throwing, and every add
 * path overwrites an existing key. ToString renders the whole account as one XML element.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using ZNLogManager;

namespace SelvaTor {
    public class Account : IAccount {
        private static ILogger logger = LoggerManager.getLogger(typeof(Account));
        public Account() {
        }

        private String name;

        public String Name {
            get { return name; }
            set { name = value; }
        }

        private String passwordEncrypted;

        public String PasswordEncrypted {
            get { return passwordEncrypted; }
            set { passwordEncrypted = value; }
        }
        /// <summary>
        /// SortedList keeps keys ordered by the default string comparer, so Keys, enumeration,
        /// CopyTo and ToString all see the properties in that order.
        /// </summary>
        private IDictionary<String, object> accountProperties = new SortedList<String , object>();

        /// <summary>
        /// Does the same lookup as the indexer getter, but also logs the missing key at debug level
        /// before returning null.
        /// </summary>
        public object getAccountData(String key) {
            if (this.accountProperties.ContainsKey(key)) {
                return this.accountProperties[key];
            } else {
                logger.DebugFormat("Account data does not have value for key: {0}.", key);
                return null;
            }
        }
        public void setAccountData(String key, object value) {
            this.accountProperties[key] = value;
        }

        /// <summary>
        /// Builds an account element holding Name and the password element, then one child per
        /// property. Each key becomes an element name, so a key that is not a valid XML name makes
        /// XElement throw.
        /// </summary>
        public override String ToString() {
            String s;
            XElement account = new XElement("account");
            account.Add(new XElement("Name",this.Name));
            account.Add(new XElement(IdentConstants.Password,this.PasswordEncrypted));
            foreach (String key in this.accountProperties.Keys) {
                account.Add(new XElement(key,this.accountProperties[key].ToString()));
            }
            s = account.ToString();
            return s;
        }

        #region IDictionary<string,object> Members

        /// <summary>
        /// Unlike Dictionary.Add, a duplicate key does not throw; the new value replaces the old
        /// one, as the indexer setter and setAccountData also do.
        /// </summary>
        public void Add(string key, object value) {
            this.accountProperties[key] = value;
        }

        public bool ContainsKey(string key) {
            return this.accountProperties.ContainsKey(key);
        }

        public ICollection<string> Keys {
            get {
                return this.accountProperties.Keys;
            }
        }

        public bool Remove(string key) {
            return this.accountProperties.Remove(key);
        }

        public bool TryGetValue(string key, out object value) {
            return this.accountProperties.TryGetValue(key, out value);
        }

        public ICollection<object> Values {
            get {
                return this.accountProperties.Values;
            }
        }

        public object this[string key] {
            get {
                if (this.accountProperties.ContainsKey(key)) {
                    return this.accountProperties[key];
                } else {
                    return null;
                }
            }
            set {
                this.accountProperties[key] = value;
            }
        }

        #endregion

        #region ICollection<KeyValuePair<string,object>> Members

        public void Add(KeyValuePair<string, object> item) {
            this.accountProperties[item.Key] = item.Value;
        }

        public void Clear() {
            this.accountProperties.Clear();
        }

        /// <summary>
        /// Matches only when both the key and the value equal a stored pair.
        /// </summary>
        public bool Contains(KeyValuePair<string, object> item) {
            return this.accountProperties.Contains(item);
        }

        /// <summary>
        /// Copies pairs in key order starting at arrayIndex. For example, 3 properties with
        /// arrayIndex 2 need an array of at least 5 slots; otherwise a plain Exception is thrown
        /// before anything is written.
        /// </summary>
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) {
            if (array ==null || array.Length < this.accountProperties.Count() + arrayIndex) {
                throw new Exception("Array size is not enough");
            }
            for (int i = 0; i < this.accountProperties.Count(); i++) {
                array[i + arrayIndex] = this.accountProperties.ElementAt(i);
            }
        }

        public int Count {
            get { return this.accountProperties.Count; }
        }

        /// <summary>
        /// Always false: every mutator changes the shared property list directly.
        /// </summary>
        public bool IsReadOnly {
            get { return false; }
        }

        public bool Remove(KeyValuePair<string, object> item) {
            return this.accountProperties.Remove(item);
        }

        #endregion

        #region IEnumerable<KeyValuePair<string,object>> Members

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() {
            return this.accountProperties.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() {
            return this.accountProperties.GetEnumerator();
        }


        #endregion
    }
}
