/*
 * Models a tree of named organizational units or containers and converts it to and from XML. toXml
 * writes each node as an IdentConstants.CACHED_OU element with its name in the
 * IdentConstants.Value attribute, then appends its children recursively; fromXml rebuilds the same
 * shape. Children are kept in a SortedSet ordered by OuComparer, so they come out sorted by name.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml.Linq;

namespace SelvaTor
{
    public class AdOuOrContainer
    {
        public AdOuOrContainer()
        {
            // Every instance gets its own empty child set, including the unnamed root that fromXml
            // builds.
            ChildOuOrgainzations = new SortedSet<AdOuOrContainer>(new OuComparer());
        }

        public string Name { get; set; }
        public AdOuOrContainer(string p)
            :this()
        {
            this.Name = p;
        }

        public SortedSet<AdOuOrContainer> ChildOuOrgainzations { get; set; }

        
        public int? Id { get; set; }

        public System.Xml.Linq.XElement toXml()
        {
            var element = new System.Xml.Linq.XElement(IdentConstants.CACHED_OU);
            // A blank name writes no attribute, so a nameless node produces a bare element.
            if (!string.IsNullOrWhiteSpace(this.Name))
            {
                element.SetAttributeValue(IdentConstants.Value, this.Name);
            }
            foreach (AdOuOrContainer child in this.ChildOuOrgainzations)
            {
                   XElement childXml = child.toXml();
                   element.Add(childXml);
            }
            return element;
        }
        public static AdOuOrContainer fromXml(XElement rele)
        {
            AdOuOrContainer cntnr = new AdOuOrContainer();
            XAttribute nameAttr = rele.Attribute(IdentConstants.Value);
            if (nameAttr != null)
            {
                cntnr.Name = nameAttr.Value;
            }
            // Reads every child element whatever its element name. A child with no name attribute
            // is not added, so OuComparer is never given a null Name.
            foreach (XElement childEle in rele.Elements())
            {
                AdOuOrContainer childContainer = fromXml(childEle);
                if (childContainer.Name != null)
                {
                    cntnr.ChildOuOrgainzations.Add(childContainer);
                }
            }
            return cntnr;
            

        }

        public override string ToString()
        {
            return this.Name;
        }
    }

    class OuComparer : IComparer<AdOuOrContainer>
    {
        public int Compare(AdOuOrContainer x, AdOuOrContainer y)
        {
            // Uses a culture-sensitive name comparison. Equal names return 0, so SortedSet.Add
            // ignores a later child whose name matches an existing one.
            return x.Name.CompareTo(y.Name);
        }
    }
}
