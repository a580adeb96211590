/*
 * Models the tree of organizational units and containers and converts it to and from nested XML
 * elements. Each node keeps its children in a SortedSet ordered by name through OuComparer. toXml
 * writes a node and its subtree recursively, and fromXml rebuilds the subtree from the same shape.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace SelvaTor
{
    class OuComparer : IComparer<AdOuOrContainer>
    {

        #region IComparer<AdOu> Members

        /// <summary>
        /// Uses culture-aware, case-sensitive CompareTo on Name, and throws NullReferenceException
        /// if x has no name.
        /// </summary>
        public int Compare(AdOuOrContainer x, AdOuOrContainer y)
        {
            return x.Name.CompareTo(y.Name);
        }

        #endregion
    }

    /// <summary>
    /// This class represents an OU or Container among the Active Directory Structure
    /// </summary>
    public class AdOuOrContainer
    {
        public AdOuOrContainer()
        {
            // Because the set uses OuComparer, a child with the same Name as one already present
            // counts as a duplicate, and Add ignores it.
            ChildOuOrgainzations = new SortedSet<AdOuOrContainer>(new OuComparer());
        }

        public string Name
        { get; set; }


        public AdOuOrContainer(string p) : this()
        {
            Name = p;
        }






        public SortedSet<AdOuOrContainer> ChildOuOrgainzations
        { get; set; }

        public int? Id
        { get; set; }

        public XElement toXml()
        {
            // Id is not written, so it is lost after a round trip through fromXml.
            XElement ret = new XElement(IdentConstants.CACHED_OU);
            if (!string.IsNullOrWhiteSpace(Name))
            {
                ret.SetAttributeValue(IdentConstants.Value, Name);
            }

            foreach (AdOuOrContainer childOU in ChildOuOrgainzations)
            {
                XElement childElement = childOU.toXml();
                ret.Add(childElement);
            }
            return ret;
        }

        public static AdOuOrContainer fromXml(XElement rele)
        {
            AdOuOrContainer ret = new AdOuOrContainer();


            XAttribute valueAttr = rele.Attribute(IdentConstants.Value);


            if (valueAttr != null)
            {
                ret.Name = valueAttr.Value;
            }



            foreach (XElement e in rele.Elements())
            {
                AdOuOrContainer child = fromXml(e);
                // Children without a name attribute are dropped, which also keeps null names away
                // from OuComparer; the root itself is returned even when unnamed.
                if (child.Name != null)
                {
                    ret.ChildOuOrgainzations.Add(child);
                }
            }

            return ret;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
