/*
 * Describes one pending change to a directory user property: the property, one of four actions,
 * and the new text.
 */
using System;
using System.DirectoryServices;

namespace SelvaTor
{
    public enum AdAttributeAction
    {
        Replace, Append, Prepend, Clear
    }
    public class AdAttributeModification
    {
        public AdAttributeAction action { get; set; }
        public AdUserProperty adProperty { get; set; }
        public String newValue;

        public override string ToString()
        {
            return action.ToString() + " " + adProperty.ToString() + " with '" + newValue + "'";
        }
        /// <summary>
        /// Equality looks only at adProperty, so a set or dictionary keeps at most one modification
        /// per property, whatever its action or newValue. GetHashCode matches this.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;
            AdAttributeModification o = (AdAttributeModification)obj;
            return adProperty == o.adProperty;
        }
        public override int GetHashCode()
        {
            return adProperty.GetHashCode();
        }
    }
}
