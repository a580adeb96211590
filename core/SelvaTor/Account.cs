/*
 * Keeps an account name, an encrypted password and an open set of named values. The values can be
 * reached through getAccountData and setAccountData or through the IDictionary<string, object>
 * members, all backed by one SortedList. Unlike a standard dictionary, Add overwrites an existing
 * key instead of throwing, and reading a missing key returns null. ToString renders the whole
 * account as an XML element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZNLogManager;
namespace SelvaTor
{
    /// <summary>
    /// this class is just a work around, since the IAccont interface has fixed method, to test the UI work, i need to create some more properties, so for now use this class to temporarily store those propert.
    /// </summary>
    public class Account : IAccount, IDictionary<string, object>
    {
        private static ILogger logger = LoggerManager.getLogger(typeof(Account));

        public Account()
        {
        }

        /// <summary>
        /// SortedList keeps keys in sorted order, and that order is used by enumeration, ToString
        /// and CopyTo.
        /// </summary>
        private System.Collections.Generic.IDictionary<string, object> accountProperties = new SortedList<string, object>();
        private string name;
        private string passwordEncrypted;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        #region string passwordEncrypted
        /// <summary>
        /// The Encrypted password
        /// </summary>
        public string PasswordEncrypted
        {
            get
            {
                return passwordEncrypted;
            }
            set
            {
                passwordEncrypted = value;
            }
        }
        #endregion

        #region string getAccountData
        public object getAccountData(string key)
        {
            // A missing key returns null with a debug log entry, so null can mean either an absent
            // key or a stored null.
            if (accountProperties.ContainsKey(key))
            {
                return accountProperties[key];
            }
            else
            {
                logger.DebugFormat("Account data does not have value for key: {0}.", key);
                return null;
            }
        }
        #endregion

        #region void setAccountData
        public void setAccountData(string key, object value)
        {
            accountProperties[key] = value;
        }
        #endregion

        #region string ToString
        public override string ToString()
        {
            // Builds an account element with Name, then the encrypted password under the
            // IdentConstants.Password element name, then one child per stored value in key order.
            // Each key must be a valid XML name and each value non-null, or building the element
            // throws.
            System.Xml.Linq.XElement xele = new System.Xml.Linq.XElement("account");
            xele.Add(new System.Xml.Linq.XElement("Name", Name));
            xele.Add(new System.Xml.Linq.XElement(IdentConstants.Password, PasswordEncrypted));
            foreach (string key in accountProperties.Keys)
            {
                xele.Add(new System.Xml.Linq.XElement(key, accountProperties[key].ToString()));
            }
            return xele.ToString();
        }
        #endregion

        #region Implementation of IDictionary<string,object>

        public void Add(KeyValuePair<string, object> item)
        {
            // Both Add overloads assign through the indexer, so a duplicate key replaces the old
            // value instead of raising ArgumentException.
            accountProperties[item.Key] = item.Value;
        }

        public void Add(string key, object value)
        {
            accountProperties[key] = value;
        }

        public void Clear()
        {
            accountProperties.Clear();
        }

        public bool Contains(KeyValuePair<string, object> item)
        {
            return accountProperties.Contains(item);
        }

        public bool ContainsKey(string key)
        {
            return accountProperties.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            // There must be room for Count entries starting at arrayIndex. For example, Count 3
            // and arrayIndex 2 need a length of at least 5, otherwise a plain Exception is thrown.
            if (array == null || array.Length < this.Count + arrayIndex)
            {
                throw new Exception("Array size is not enough");
            }
            for (int i = 0; i < this.Count; i++)
            {
                // ElementAt walks the enumerator from the start for each index, so the entries are
                // copied in key order.
                array[i + arrayIndex] = this.ElementAt(i);
            }
        }

        public int Count
        {
            get
            {
                return accountProperties.Count;
            }
        }
        public ICollection<string> Keys
        {
            get
            {
                return accountProperties.Keys;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool Remove(KeyValuePair<string, object> item)
        {
            return accountProperties.Remove(item);
        }

        public bool Remove(string key)
        {
            return accountProperties.Remove(key);
        }

        public bool TryGetValue(string key, out object value)
        {
            return accountProperties.TryGetValue(key, out value);
        }

        public ICollection<object> Values
        {
            get
            {
                return accountProperties.Values;
            }
        }

        public object this[string key]
        {
            get
            {
                // Returns null for a missing key instead of throwing KeyNotFoundException, in line
                // with getAccountData.
                if (accountProperties.ContainsKey(key))
                {
                    return accountProperties[key];
                }
                else return null;
            }

            set
            {
                accountProperties[key] = value;
            }
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return accountProperties.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return accountProperties.GetEnumerator();
        }
        #endregion
    }
}
