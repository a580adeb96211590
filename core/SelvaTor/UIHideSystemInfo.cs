/*
 * Pairs a UIHideSystem value with a display name; ToString returns that name, so any text
 * rendering of the object shows it.
 */
using System;

namespace SelvaTor
{
    public class UIHideSystemInfo
    {
        public UIHideSystemInfo(UIHideSystem uiCustomizationSystem, String p)
        {
            UICustomizationSystem = uiCustomizationSystem;
            DisplayName = p;
        }

        public UIHideSystem UICustomizationSystem { get; set; }
        public String DisplayName { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }

    }
}
