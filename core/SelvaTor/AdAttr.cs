/*
 * Describes Active Directory attributes and pending changes to them. ActiveDirectoryAttribute
 * reads the supported attribute list from an XML resource embedded in this assembly, parsing it
 * again on every call, and returns either the ADUC names alone or ADUC and LDAP pairs.
 * AdAttributeModification pairs an action and an AdUserProperty with a new value and compares only
 * by property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Reflection;
using System.IO;

namespace SelvaTor
{
	public class ActiveDirectoryAttribute : IEquatable<ActiveDirectoryAttribute>
	{
		public string LDAP { get; set; }
		public string ADUC { get; set; }
		public string columnInCSV { get; set; }
		public string value { get; set; }
		public static List<string> GetSupportedADListString()//Get AD User Attribute from AD_Attributes.xml
		{
			List<string> SupportedList = new List<string>();
			XmlDocument xmlDoc = LoadXMLfromAssembly();

			foreach (XmlNode node in xmlDoc.GetElementsByTagName("Attribute")) //loop each attribute in xml
			{
				// Every Attribute element must have an ADUC attribute, and an LDAP one for
				// GetSupportedADList, or the lookup returns null and reading Value throws.
				string ADUCname = node.Attributes["ADUC"].Value;
				SupportedList.Add(ADUCname);
			}
			return SupportedList;
		}

		private static XmlDocument LoadXMLfromAssembly()
		{
			XmlDocument doc = new XmlDocument();
			using (System.IO.Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("SelvaTor.Resources.AD_Attributes.xml"))
			{
				doc.Load(manifestResourceStream);
			}
			return doc;
		}

		public static List<ActiveDirectoryAttribute> GetSupportedADList()//Get AD User Attribute from AD_Attributes.xml
		{
			List<ActiveDirectoryAttribute> resultADList = new List<ActiveDirectoryAttribute>();
			XmlDocument xmlDoc = LoadXMLfromAssembly();

			foreach (XmlNode node in xmlDoc.GetElementsByTagName("Attribute")) //loop each attribute in xml
			{
				resultADList.Add(new ActiveDirectoryAttribute() { ADUC = node.Attributes["ADUC"].Value, LDAP = node.Attributes["LDAP"].Value});
			}
			return resultADList;
		}

		/// <summary>
		/// Equality compares the ADUC name only, so List.Contains and IndexOf match on that name.
		/// </summary>
		public bool Equals(ActiveDirectoryAttribute other)
		{
			return (this.ADUC == other.ADUC);
		}
	}

	public class AdAttributeModification
	{
		public AdAttributeAction action { get; set; }
		public AdUserProperty adProperty { get; set; }
		public string newValue;
		public override string ToString()
		{
			return action.ToString() + " " + adProperty.ToString() + " with '" + newValue + "'";
		}
		/// <summary>
		/// Equals and GetHashCode both use adProperty only, so a HashSet or Distinct keeps one
		/// modification per property regardless of action or value.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null) { return false; }
			AdAttributeModification temp = (AdAttributeModification)obj;
			return (this.adProperty == temp.adProperty);
		}
		public override int GetHashCode()
		{
			return this.adProperty.GetHashCode();
		}
	}
}
