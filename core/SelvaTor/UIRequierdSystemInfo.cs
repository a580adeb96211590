/*
 * Pairs a UIRequierdSystem value with a display label, both settable after construction.
 */
using System;

namespace SelvaTor
{
    public class UIRequierdSystemInfo
    {
        public UIRequierdSystemInfo(UIRequierdSystem uiCustomizationSystem, String p)
        {
            this.UICustomizationSystem = uiCustomizationSystem;
            this.DisplayName = p;
        }
        public UIRequierdSystem UICustomizationSystem { get; set; }
        public String DisplayName { get; set; }
        /// <summary>
        /// Any text formatting of this object shows the label, and null when DisplayName is null.
        /// </summary>
        public override String ToString()
        {
            return DisplayName;
        }
    }
}
