/*
 * Loads the UI customization tree from an embedded UTF-8 JSON resource and finds item configs by
 * name. The tree is made of sections holding panels, and each panel has items, nested sub-panels,
 * or both. One lazily created instance holds the deserialized data. Every caller therefore shares
 * the same UIItemConfig objects and sees any Required or Hidden flags set on them.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using SelvaTor.Properties;

namespace SelvaTor.UICustomization
{
    public class UICustomizationData
    {
        public UIConfigSeciton[] uIConfigSecitons { set; get; }
    }

    public class UIItemConfigPanel
    {
        public UIItemConfig[] uiItemConfigs { set; get; }
        public UIItemConfigPanel[] SubPanels { set; get; }
        public String PanelTitle { set; get; }
    }

    public class UIConfigManger
    {
        private static UIConfigManger s_instance = null;
        /// <summary>
        /// Creates the instance on the first call, which also parses the resource; later calls
        /// return that same object.
        /// </summary>
        public static UIConfigManger getInstance()
        {
            if(s_instance == null)
            {
                s_instance = new UIConfigManger();
            }
            return s_instance;
        }
        public UICustomizationData uICustomizationData { get; set; }
        private UIConfigManger()
        {
            initUIConfigManger();
        }

        /// <summary>
        /// This is public, so calling it again re-reads the resource and swaps in a fresh tree.
        /// Flags set on the old UIItemConfig objects do not carry over to the new ones.
        /// </summary>
        public void initUIConfigManger()
        {
            var uiConfigString = Encoding.UTF8.GetString(Resources.uiconfig);
            this.uICustomizationData = JsonConvert.DeserializeObject<UICustomizationData>(uiConfigString);
        }

        /// <summary>
        /// Searches depth-first: sections in order, then each top panel with its sub-panels. The
        /// first item whose Name matches exactly (case-sensitive) is returned, so a duplicate name
        /// resolves to the earliest one. Returns null when nothing matches.
        /// </summary>
        public UIItemConfig findItemByName(String name)
        {
            foreach (UIConfigSeciton sec in uICustomizationData.uIConfigSecitons)
            {
                foreach (UIItemConfigPanel uiConfigPanel in sec.uiConfigPanels)
                {
                    var item = getItemInPanel(uiConfigPanel,name);
                    if (item != null)
                        return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks the panel's own items before recursing into its sub-panels, and skips either
        /// array when it is null.
        /// </summary>
        private UIItemConfig getItemInPanel(UIItemConfigPanel panel, String name)
        {
            if (panel.uiItemConfigs != null)
            {
                foreach (var uiControl in panel.uiItemConfigs)
                {
                    if (uiControl.Name == name)
                        return uiControl;

                }
            }
            if(panel.SubPanels != null)
            {
                foreach (var subpanel in panel.SubPanels)
                {
                    var item = getItemInPanel(subpanel, name);
                    if (item != null)
                        return item;
                }
            }


            return null;
        }
    }
}
