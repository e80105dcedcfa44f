using System.Collections.Generic;

namespace Zenledor.VDEReports
{
    /// <summary>
    /// A workshop of the inspection report and its machines.
    /// </summary>
    internal class InspWorkShop
    {
        public string WorkShopName { get; private set; }
        public List<InspMashines> list_of_mashines { get; private set; }

        public InspWorkShop(string workShopName)
        {
            WorkShopName = workShopName;
            list_of_mashines = new List<InspMashines>();
        }
    }
}
