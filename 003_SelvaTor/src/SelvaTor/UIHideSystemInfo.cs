namespace SelvaTor
{
    /// <summary>
    /// Pairs a UI hide system with the name shown for it
    /// </summary>
    public class UIHideSystemInfo
    {
        public UIHideSystemInfo(UIHideSystem uiCustomizationSystem, string displayName)
        {
            UICustomizationSystem = uiCustomizationSystem;
            DisplayName = displayName;
        }

        public UIHideSystem UICustomizationSystem { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// WPF list controls without an item template show items through ToString, so this makes
        /// them display DisplayName.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
