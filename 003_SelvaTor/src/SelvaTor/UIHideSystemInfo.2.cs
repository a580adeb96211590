/*
 * Wraps a UIHideSystem with a display name, and ToString returns that name, so WPF item controls
 * that show items by their text display it.
 */
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    public class UIHideSystemInfo
    {
        public UIHideSystemInfo(UIHideSystem uiCustomizationSystem, string p)
        {
            UICustomizationSystem = uiCustomizationSystem;
            DisplayName = p;
        }
        public UIHideSystem UICustomizationSystem { get; set; }
        public string DisplayName { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
