using System.Collections.Generic;

namespace Zenledor.VDEReports
{
    /// <summary>
    /// A point of the inspection report (its code and name) and its parameters.
    /// </summary>
    internal class InspPoints
    {
        public string PointCode { get; private set; }
        public string PointName { get; private set; }
        public List<InspParameters> list_of_parameters { get; private set; }

        public InspPoints(string pointCode, string pointName)
        {
            PointCode = pointCode;
            PointName = pointName;
            list_of_parameters = new List<InspParameters>();
        }
    }
}
