/*
 * Pairs a point-setting Guid with a parameter-setting Guid and orders keys by point first,
 * comparing parameters only to break ties, so sorting keeps each point's keys together.
 */
using System;

namespace Zenledor.VDEDatabaseStructXml.Exporter
{
    internal struct ParamKey : IComparable<ParamKey>
    {
        public Guid PointSettingID;
        public Guid ParameterSettingID;

        public ParamKey(Guid pointSettingID, Guid parameterSettingID)
        {
            PointSettingID = pointSettingID;
            ParameterSettingID = parameterSettingID;
        }

        public int CompareTo(ParamKey key)
        {
            int result = this.PointSettingID.CompareTo(key.PointSettingID);
            
            if (result == 0)
            {
                result = this.ParameterSettingID.CompareTo(key.ParameterSettingID);
            }

            return result;            
        }
    }
}
