using System;
using System.Collections.Generic;

namespace Zenledor.VDEReports
{
    /// <summary>
    /// A machine of the inspection report (its caption and identifier) and its points.
    /// </summary>
    internal class InspMashines
    {
        public string MashineCaption { get; private set; }
        public Guid MachineID { get; private set; }
        public List<InspPoints> list_of_points { get; private set; }

        public InspMashines(string mashineCaption, Guid machineID)
        {
            MashineCaption = mashineCaption;
            MachineID = machineID;
            list_of_points = new List<InspPoints>();
        }
    }
}
