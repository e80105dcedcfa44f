/*
 * Enumerates four distinct values, 0 to 3, and every other name is an alias of one of them.
 */
using System;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public enum FamilyTypes: int
    {
        FileFamily = 0,
        Database = 1,
        ParametersGroups = 2,
        ChannelTrends = 3,
        /// <summary>
        /// Because aliases share values, converting such a value back with Enum.ToString or a
        /// serializer may give any name that shares it, so code should compare values and not
        /// names.
        /// </summary>
        VibroChannel = ChannelTrends,
        ParameterGroup = ParametersGroups,
        RegimeParams = Database,
        MachineFromFile = FileFamily,
        CustomMachine = Database,
        TrendsFileFilter = ParametersGroups,
        AnalogFamily = Database,
        CalcAnalogVibroMain = FileFamily,
        CalcAnalogRe = ParametersGroups,
        LOCAL_FILE = FileFamily,
        File = FileFamily,
        DB = Database,
        DataBase = Database,
        PARAM_GROUP = ParametersGroups,
        ParametersGroup = ParametersGroups,
        CHANNELS = ChannelTrends,
        Channels = ChannelTrends,
    }
}
