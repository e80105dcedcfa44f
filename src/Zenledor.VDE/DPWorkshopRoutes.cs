using System;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
    /// <summary>
    /// Routes page of a workshop (shown with DPSimpleStructNodeProp for workshop nodes). It edits
    /// nothing itself, so StructPageConfigPlants leaves it without a save on tab change.
    /// </summary>
    internal class DPWorkshopRoutes : DataPage
    {
        public static string CaptionResName = "DPWorkshopRoutes_Title";
        public static string IconResName = "Routes";

        private WorkShopNode m_WorkShop;

        public DPWorkshopRoutes() : base()
        {
        }

        public override void LoadDataFrom(object dataObject)
        {
            IsChanged = false;
            m_WorkShop = dataObject as WorkShopNode;
        }

        public override void FreeDataLoaded()
        {
            m_WorkShop = null;
        }
    }
}
