/*
 * One top-level section: a title, its panels, and the names of the expander and tab control that
 * display it.
 */
using System;

namespace SelvaTor.UICustomization
{
    public class UIConfigSeciton
    {
        public String SectionTitle { set; get; }
        public UIItemConfigPanel[] uiConfigPanels { set; get; }

        public String ExpanderName { set; get; }
        public String TabControlName { set; get; }
    }
}
