using Newtonsoft.Json;
using System;

namespace SelvaTor.UICustomization
{
    public class UIConfigManger
    {

        private static UIConfigManger s_instance;
        public static UIConfigManger getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new UIConfigManger();
            }
            return s_instance;
        }

        private UIConfigManger()
        {
            initUIConfigManger();
        }
        public UICustomizationData uICustomizationData { set; get; }

        public void initUIConfigManger()
        {


            string uiConfigContent = EmbededResourceLoader.loadResource("SelvaTor.Resources.uiconfig.json");
            uICustomizationData = JsonConvert.DeserializeObject<UICustomizationData>(uiConfigContent);

        }

        public UIItemConfig findItemByName(string name)
        {
            foreach (UIConfigSeciton section in uICustomizationData.uIConfigSecitons)
            {
                foreach (UIItemConfigPanel panel in section.uiConfigPanels)
                {
                    UIItemConfig config = getItemInPanel(panel, name);
                    if (config != null)
                    {
                        config.SectionUsage = section.SectionUsage;
                        return config;
                    }
                }
            }
            return null;
        }

        private UIItemConfig getItemInPanel(UIItemConfigPanel panel, string name)
        {
            if (panel.uiItemConfigs != null)
            {
                foreach (UIItemConfig config in panel.uiItemConfigs)
                {
                    if (config.Name == name)
                    {
                        return config;
                    }
                }
            }
            if (panel.SubPanels != null)
            {
                foreach (UIItemConfigPanel panelsub in panel.SubPanels)
                {
                    UIItemConfig configInPanel = getItemInPanel(panelsub, name);
                    if (configInPanel != null)
                    {
                        return configInPanel;
                    }
                }
            }
            return null;
        }

    }

    public class UIConfigSeciton
    {
        public String SectionTitle { get; set; }

        public SectionUsage SectionUsage { get; set; }

        public UIItemConfigPanel[] uiConfigPanels { get; set; }

        public String ExpanderName { set; get; }
        public String  TabControlName { set; get; }
    }

    public class UICustomizationData
    {
        public UIConfigSeciton[] uIConfigSecitons { get; set; }
    }

    public class UIItemConfigPanel
    {
    
        public UIItemConfig[] uiItemConfigs { get; set; }

        public UIItemConfigPanel[] SubPanels { get; set; }

        public String PanelTitle { get; set; }
    }

   


}
