/*
 * Wraps an AdUserProperty with an optional display name and renders it as the property's text,
 * followed by the display name in parentheses when one is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace SelvaTor
{
    class AdAttribute
    {
        public AdAttribute(AdUserProperty prop)
        {
            this.AdProperty = prop;
        }

        public AdUserProperty AdProperty { get; set; }
        public string DisplayName { get; set; }

        public override string ToString()
        {
            string output = AdProperty.ToString();
            if (DisplayName != null)
            {
                output = output + "(" + DisplayName + ")";
            }
            return output;
        }
    }
}
