using System.Collections.Generic;
using System.Data;

namespace Zenledor.VDEReports
{
    /// <summary>
    /// The inspection report data of InspReportDataXls as a tree for the Excel export: workshops,
    /// their machines, the machines' points and the points' parameters, each level in the order of
    /// its table rows and joined by the group ids (and point code) the tables carry.
    /// </summary>
    internal class InspRepList
    {
        public List<InspWorkShop> list_of_workshops { get; private set; }

        public InspRepList(InspReportDataXls data)
        {
            list_of_workshops = new List<InspWorkShop>();
            foreach (DataRow wsRow in data.Tables["WorkShop"].Rows)
            {
                int wsId = (int)wsRow["WorkShopGroupId"];
                InspWorkShop ws = new InspWorkShop((string)wsRow["WorkShopName"]);
                foreach (DataRow machRow in data.Tables["Machines"].Select("WorkShopGroupId = " + wsId))
                {
                    int machId = (int)machRow["MachineGroupId"];
                    InspMashines mash = new InspMashines((string)machRow["MachineCaption"], (System.Guid)machRow["MachineId"]);
                    foreach (DataRow pointRow in data.Tables["Points"].Select(
                        string.Format("WorkShopGroupId = {0} AND MachineGroupId = {1}", wsId, machId)))
                    {
                        string pointCode = pointRow["PointCode"].ToString();
                        InspPoints point = new InspPoints(pointCode, (string)pointRow["PointName"]);
                        foreach (DataRow paramRow in data.Tables["Parameters"].Rows)
                        {
                            if ((int)paramRow["WorkShopGroupId"] == wsId && (int)paramRow["MachineGroupId"] == machId
                                && paramRow["PointCode"].ToString() == pointCode)
                            {
                                point.list_of_parameters.Add(new InspParameters(
                                    paramRow["ParameterName"] as string,
                                    paramRow["ParameterValue"] as string,
                                    paramRow["ParameterAlarmWarnLevel"] as string));
                            }
                        }
                        mash.list_of_points.Add(point);
                    }
                    ws.list_of_mashines.Add(mash);
                }
                list_of_workshops.Add(ws);
            }
        }
    }
}
