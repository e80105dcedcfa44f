/*
 * Fills two results of the trends family from the database: the value range and time span of its
 * continuous parameters, and the shaft centre line of the requested point. FillTrendStatistics
 * indexes the continuous parameters already in m_TrendsFamilyDO.Parameters by a text key built
 * from their point, channel and parameter identifiers. It then matches that key against the
 * grouped rows of one aggregate query over the machine's measurements, so the parameters must be
 * loaded before it runs. Both methods read m_SQLConnection and m_OperationParametersDO and write
 * their result into m_TrendsFamilyDO.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    partial class GetTrendsFamilyDO_Operation
    {
        private abstract partial class TrendsFamilyDO_Provider
        {
            /// <summary>
            /// Statistics of the parameters of the family over the stored measurements of the
            /// machine: the least and the greatest value of each continuous parameter that has
            /// values, and the times of the first and the last of those measurements (MinValue
            /// and MaxValue when there are none).
            /// </summary>
            protected void FillTrendStatistics()
            {
                // The time range starts inverted, with FirstTime at MaxValue and LastTime at
                // MinValue, so the comparisons below replace both bounds with the first matching
                // row.
                TrendStatisticsDO statistics = new TrendStatisticsDO();
                statistics.FirstTime = DateTime.MaxValue;
                statistics.LastTime = DateTime.MinValue;

                // A parameter that is not continuous or has no DIdentifier gets no entry, and so
                // never receives statistics. Two parameters with the same three identifiers share
                // one key, and the later one replaces the earlier.
                Dictionary<string, ContinuousTrendParamDO> parameters = new Dictionary<string, ContinuousTrendParamDO>();
                foreach (TrendParamBaseDO parameter in m_TrendsFamilyDO.Parameters)
                {
                    ContinuousTrendParamDO continuous = parameter as ContinuousTrendParamDO;
                    if (continuous != null && continuous.DIdentifier != null)
                        parameters[Key(continuous.DIdentifier.PointId, continuous.DIdentifier.ChannelId, continuous.DIdentifier.ParameterId)] = continuous;
                }

                // The query returns one row per point, channel and parameter triple across every
                // measurement of every event of the machine, with the smallest and largest value
                // and the earliest and latest measurement time of that group.
                using (SqlCommand command = new SqlCommand(
                    @"SELECT M.POINT_ID, M.CHANNEL_SETTING_ID, M.PARAMETER_SETTING_ID,
                            MIN(PV.VALUE), MAX(PV.VALUE), MIN(M.MEASURE_TIME), MAX(M.MEASURE_TIME)
                        FROM TMEASUREMENTS M
                            INNER JOIN TPARAM_VALUES PV ON PV.MEASUREMENT_ID = M.MEASUREMENT_ID
                            INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID
                        WHERE ME.MACHINE_ID = @MACHINE_ID
                        GROUP BY M.POINT_ID, M.CHANNEL_SETTING_ID, M.PARAMETER_SETTING_ID", m_SQLConnection))
                {
                    // A timeout of 0 lets the aggregate run with no time limit.
                    command.CommandTimeout = 0;
                    command.Parameters.AddWithValue("@MACHINE_ID", m_OperationParametersDO.MachineID);
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ContinuousTrendParamDO parameter;
                            // A NULL identifier column becomes Guid.Empty, so such a row can only
                            // match a parameter whose identifier part is also empty.
                            string key = Key(GetGuid(reader, 0), GetGuid(reader, 1), GetGuid(reader, 2));
                            // MIN of the values is NULL only when every value in the group is
                            // NULL. MAX is then NULL too, so checking column 3 alone is enough to
                            // skip rows with no values.
                            if (!parameters.TryGetValue(key, out parameter) || reader.IsDBNull(3))
                                continue;
                            TrendMinMax minMax = new TrendMinMax();
                            minMax.Min = Convert.ToDouble(reader.GetValue(3));
                            minMax.Max = Convert.ToDouble(reader.GetValue(4));
                            statistics.TrendMinMaxes[parameter.DIdentifier] = minMax;
                            // Only rows that passed the filter widen the span. For example, groups
                            // covering 09:30–10:30 and 10:00–11:00 give FirstTime 09:30 and
                            // LastTime 11:00.
                            DateTime first = reader.GetDateTime(5);
                            DateTime last = reader.GetDateTime(6);
                            if (first < statistics.FirstTime)
                                statistics.FirstTime = first;
                            if (last > statistics.LastTime)
                                statistics.LastTime = last;
                        }
                    }
                }

                // When nothing matched, the bounds still hold their inverted starting values, so
                // they are swapped to the full range MinValue–MaxValue.
                if (statistics.TrendMinMaxes.Count == 0)
                {
                    statistics.FirstTime = DateTime.MinValue;
                    statistics.LastTime = DateTime.MaxValue;
                }
                // The result is assigned only after the reader has finished, so an exception from
                // the query leaves the previous TrendStatistics unchanged.
                m_TrendsFamilyDO.TrendStatistics = statistics;
            }

            /// <summary>
            /// The shaft centre line of the point over all its stored measurements; a point
            /// without a centre-line configuration keeps an empty one.
            /// </summary>
            protected void CreateShaftCentralLine()
            {
                // MinValue and MaxValue as the bounds take every stored measurement of the point.
                ShaftCentralLineDO shaftCentralLine = GetShaftCLData.GetArcTrendShaftCLData(m_SQLConnection,
                    m_OperationParametersDO.MachineID, m_OperationParametersDO.PointID, DateTime.MinValue, DateTime.MaxValue);
                // A null result is replaced with an empty object, so readers of ShaftCentralLine
                // never see null.
                m_TrendsFamilyDO.ShaftCentralLine = shaftCentralLine ?? new ShaftCentralLineDO();
            }

            /// <summary>
            /// Each Guid in "N" format is 32 hex digits with no separators, so every key is exactly
            /// 96 characters and the three parts cannot run into each other ambiguously.
            /// </summary>
            private static string Key(Guid pointId, Guid channelId, Guid parameterId)
            {
                return pointId.ToString("N") + channelId.ToString("N") + parameterId.ToString("N");
            }

            /// <summary>
            /// Maps a NULL column to Guid.Empty, because GetGuid throws on NULL.
            /// </summary>
            private static Guid GetGuid(SqlDataReader reader, int index)
            {
                return reader.IsDBNull(index) ? Guid.Empty : reader.GetGuid(index);
            }
        }
    }
}
