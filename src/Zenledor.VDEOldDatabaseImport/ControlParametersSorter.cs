/*
 * Assigns ORDER_ID to control parameters point by point. One query reads point and parameter rows
 * together with their band and rotation data, and builds a list of parameter descriptions for each
 * point. Each list is then sorted and every parameter's 1-based position is written back to
 * TPARAMETER_SETTINGS. SortAllControlParameters runs read, sort and write in that order: sorting
 * numbers the lists that reading filled, and writing sends those numbers. The rotation numbers
 * gathered while reading are passed to ParametersComparer, which needs one for every relative band
 * it compares.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Zenledor.DomainObjects;

namespace Zenledor.VDEOldDatabaseImport
{
    internal sealed class ControlParametersSorter
    {
        /// <summary>
        /// The GROUP BY lists every selected column, so each distinct combination comes back once.
        /// A destination parameter with several band or rotation rows still returns on several
        /// rows.
        /// </summary>
        private const string m_queryGetControlParameters = @"
            SELECT
	            POINT_S.POINT_SETTING_ID,
	            PS2.PARAMETER_SETTING_ID, PS2.VALUE_TYPE_ID,
	            BS.LOW_BAND_RANGE,BS.HIGH_BAND_RANGE,BS.BAND_TYPE_ID, RBS.KOEFFICIENT,
	            RS.ROTATION_NUMBER
            FROM
	            TPOINT_SETTINGS POINT_S
	            INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = POINT_S.POINT_SETTING_ID
	            INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
	            INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
	            INNER JOIN TPARAMS_IN_EM_LINKS EMPL ON EMPL.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
	            INNER JOIN TPARAMETER_SETTINGS PS2 ON PS2.PARAMETER_SETTING_ID = EMPL.DST_PARAMETER_SETTING_ID
	            LEFT JOIN TBAND_SETTINGS BS ON BS.PARAMETER_SETTING_ID = PS2.PARAMETER_SETTING_ID
	            LEFT JOIN TRELBAND_SETTINGS RBS ON RBS.BAND_SETTING_ID = BS.BAND_SETTING_ID
	            LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = RBS.ROTATION_SETTING_ID
            WHERE
	            PS.SIGNAL_TYPE_ID IN (1, 8)
	            AND PS2.VALUE_TYPE_ID IN (1, 2, 3, 4)
            GROUP BY 
	            POINT_S.POINT_SETTING_ID,
	            PS2.PARAMETER_SETTING_ID, PS2.VALUE_TYPE_ID,
	            BS.LOW_BAND_RANGE,BS.HIGH_BAND_RANGE,BS.BAND_TYPE_ID, RBS.KOEFFICIENT,
	            RS.ROTATION_NUMBER";

        private readonly SqlConnection m_connection;
        /// <summary>
        /// Maps a point id to the parameters found for it. Each list is sorted and numbered on its
        /// own, so order numbers restart at 1 for every point.
        /// </summary>
        private readonly Dictionary<Guid, List<ParameterProperties>> m_Parameters = new Dictionary<Guid, List<ParameterProperties>>();
        /// <summary>
        /// Maps a relative-band parameter id to its rotation number. It also marks which relative
        /// bands were already added, and ParametersComparer reads this same instance.
        /// </summary>
        private readonly Dictionary<Guid, int> m_RotationsInBands = new Dictionary<Guid, int>();

        public ControlParametersSorter(SqlConnection connection)
        {
            m_connection = connection;
        }

        /// <summary>
        /// The dictionaries are never cleared. A second call on the same instance appends the rows
        /// again to the lists from the first call, except relative bands that are already recorded.
        /// </summary>
        public void SortAllControlParameters()
        {
            ReadControlParameters();
            SortControlParameters();
            WriteSortedControlParametes();
        }

        private void ReadControlParameters()
        {
            SqlCommand sqlCommand = null;
            SqlDataAdapter adapter = null;

            try
            {
                sqlCommand = new SqlCommand(m_queryGetControlParameters, m_connection);
                // A CommandTimeout of 0 lets the query run without a time limit.
                sqlCommand.CommandTimeout = 0;
                adapter = new SqlDataAdapter(sqlCommand);
                DataTable dt = new DataTable();

                //Fill the whole table
                adapter.Fill(dt);
                foreach (DataRow dr in dt.Rows)
                {
                    // These are unboxing casts, so VALUE_TYPE_ID must arrive as the enum's
                    // underlying type. The id columns go through ToString, so any value whose text
                    // parses as a Guid is accepted.
                    ValueTypes type = (ValueTypes)dr["VALUE_TYPE_ID"];
                    Guid pointID = new Guid(dr["POINT_SETTING_ID"].ToString());
                    Guid paramID = new Guid(dr["PARAMETER_SETTING_ID"].ToString());

                    // The list is created before the type is checked. A point whose rows are all
                    // skipped band types still gets an empty list, and an unsupported type throws
                    // and stops the whole read.
                    if (!m_Parameters.ContainsKey(pointID))
                    {
                        m_Parameters.Add(pointID, new List<ParameterProperties>());
                    }

                    switch (type)
                    {
                        case ValueTypes.Alarm:
                        case ValueTypes.FaultFrequency:
                        case ValueTypes.FrequencyPeakValue:
                            m_Parameters[pointID].Add(
                                new ParameterProperties { Identifier = paramID, ParameterValueType = type });
                            break;
                        case ValueTypes.Band:
                            // Band rows need a TBAND_SETTINGS match, because the left join
                            // otherwise yields nulls and these unboxing casts fail. The float
                            // casts also need the range columns to arrive as System.Single values.
                            BandTypes bandType = (BandTypes)dr["BAND_TYPE_ID"];
                            float lowBand = (float)dr["LOW_BAND_RANGE"];
                            float highBand = (float)dr["HIGH_BAND_RANGE"];

                            // Band types other than Constant, Multi and Harmonic match no case and
                            // are not added to the point's list.
                            switch (bandType)
                            {
                                case BandTypes.Constant:

                                    m_Parameters[pointID].Add(new BandProperties
                                         {
                                             Identifier = paramID,
                                             LowBandRange = lowBand,
                                             HighBandRange = highBand
                                         });

                                    break;

                                case BandTypes.Multi:
                                case BandTypes.Harmonic:
                                    // A relative band already recorded is skipped, so it gets a
                                    // single list entry however many rows repeat it.
                                    if (m_RotationsInBands.ContainsKey(paramID))
                                    {
                                        break;
                                    }

                                    m_Parameters[pointID].Add(new RelBandProperties
                                        {
                                            Identifier = paramID,
                                            BandType = bandType,
                                            LowBandRange = lowBand,
                                            HighBandRange = highBand,
                                            Multiplier = (float)dr["KOEFFICIENT"]
                                        });

                                    // Relative bands need a rotation row. A null ROTATION_NUMBER
                                    // fails the cast, and a parameter returned on several rows
                                    // keeps only the band data of its first row.
                                    int rotation = (int)dr["ROTATION_NUMBER"];
                                    // This line is reached only after the RelBandProperties was
                                    // added above. So after a successful read, every relative band
                                    // in the lists has a rotation entry, which the comparer looks
                                    // up without checking.
                                    m_RotationsInBands.Add(paramID, rotation);

                                    break;
                            }

                            break;
                        default:
                            // Any other value type ends the read with an exception, and the
                            // finally block still disposes the adapter and command.
                            throw new Exception("Unsupported value type for sorting");
                    }
                }
            }
            finally
            {
                if (adapter != null)
                {
                    adapter.Dispose();
                }

                if (sqlCommand != null)
                {
                    sqlCommand.Dispose();
                }
            }
        }

        /// <summary>
        /// For example, a point holding a relative band, an Alarm and a constant band 10..1000 is
        /// ordered constant band, Alarm, relative band, and gets order numbers 1, 2 and 3.
        /// </summary>
        private void SortControlParameters()
        {
            ParametersComparer comparer = new ParametersComparer(m_RotationsInBands);

            foreach (List<ParameterProperties> parameters in m_Parameters.Values)
            {
                // List.Sort is unstable, so parameters the comparer calls equal keep no guaranteed
                // relative order.
                parameters.Sort(comparer);

                int order = 1;

                foreach (ParameterProperties parameter in parameters)
                {
                    parameter.OrderNumer = order;
                    order++;
                }
            }
        }

        /// <summary>
        /// Sends one UPDATE per listed parameter, reusing a single prepared command whose two
        /// parameter values are replaced on each pass.
        /// </summary>
        private void WriteSortedControlParametes()
        {
            SqlCommand command = null;

            try
            {
                command = new SqlCommand(@"
                    UPDATE TPARAMETER_SETTINGS
                    SET ORDER_ID = @ORDER_ID
                    WHERE PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID", m_connection);
                command.CommandTimeout = 0;

                command.Parameters.Add("@PARAMETER_SETTING_ID", SqlDbType.UniqueIdentifier);
                command.Parameters.Add("@ORDER_ID", SqlDbType.Int);

                // Prepare runs once both parameters are declared with their types, before any
                // value is set.
                command.Prepare();

                foreach (List<ParameterProperties> parameters in m_Parameters.Values)
                {
                    foreach (ParameterProperties parameter in parameters)
                    {
                        command.Parameters["@PARAMETER_SETTING_ID"].Value = parameter.Identifier;
                        command.Parameters["@ORDER_ID"].Value = parameter.OrderNumer;

                        // A parameter listed under several points is updated once per point, so
                        // whichever write comes last stays.
                        command.ExecuteNonQuery();
                    }
                }
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Ranks the parameters of one point. Bands with range exactly 10 to 1000 come first, then
    /// non-band types in the order FrequencyPeakValue, Alarm, FaultFrequency. Plain bands follow,
    /// by low and then high range. Relative bands come last, by rotation number, then multiplier,
    /// then Harmonic before Multi, then absolute low range.
    /// </summary>
    internal sealed class ParametersComparer : IComparer<ParameterProperties>
    {
        /// <summary>
        /// The constructor replaces this initializer with the caller's own dictionary object, so
        /// entries the sorter holds are the ones looked up here.
        /// </summary>
        private readonly Dictionary<Guid, int> m_RotationsInBands = new Dictionary<Guid, int>();

        public ParametersComparer(Dictionary<Guid, int> rotationsInBands)
        {
            m_RotationsInBands = rotationsInBands;
        }

        #region IComparer<ParameterProperties> Members

        public int Compare(ParameterProperties x, ParameterProperties y)
        {
            //Защита для полос 10-1000 Гц
            BandProperties xBand = x as BandProperties;
            BandProperties yBand = y as BandProperties;

            // Two bands that both span exactly 10 to 1000 compare equal. If only one does, that
            // one sorts first. This check comes before every type-based rule.
            if (xBand != null && xBand.LowBandRange == 10 && xBand.HighBandRange == 1000
                && yBand != null && yBand.LowBandRange == 10 && yBand.HighBandRange == 1000)
            {
                return 0;
            }

            if (xBand != null && xBand.LowBandRange == 10 && xBand.HighBandRange == 1000)
            {
                return -1;
            }
             
            if (yBand != null && yBand.LowBandRange == 10 && yBand.HighBandRange == 1000)
            {
                return 1;
            }
            //Конец защиты.

            if (!(x is BandProperties))
            {
                if (y is BandProperties)
                {
                    return -1;
                }
                else
                {
                    List<ValueTypes> types = new List<ValueTypes>();
                    types.Add(ValueTypes.FrequencyPeakValue);
                    types.Add(ValueTypes.Alarm);
                    types.Add(ValueTypes.FaultFrequency);

                    // Compares positions in the list. For example, Alarm (1) against
                    // FrequencyPeakValue (0) gives 1, so the peak value sorts first; a type not in
                    // the list has position -1.
                    return types.IndexOf(x.ParameterValueType) - types.IndexOf(y.ParameterValueType);
                }
            }
            else if (!(x is RelBandProperties))
            {
                if (y is RelBandProperties)
                {
                    return -1;
                }
                else if (!(y is BandProperties))
                {
                    return 1;
                }
                else
                {
                    BandProperties bandX = x as BandProperties;
                    BandProperties bandY = y as BandProperties;

                    float result = bandX.LowBandRange - bandY.LowBandRange;

                    if (result != 0)
                    {
                        // Dividing by the absolute value turns the float difference into its sign:
                        // low ranges 5 and 20 give -15 / 15 = -1.
                        return Convert.ToInt32(result / Math.Abs(result));
                    }
                    
                    result = bandX.HighBandRange - bandY.HighBandRange;

                    if (result != 0)
                    {
                        return Convert.ToInt32(result/Math.Abs(result));
                    }

                    return 0;
                }
            }
            else
            {
                if (!(y is RelBandProperties))
                {
                    return 1;
                }

                RelBandProperties xBand2 = x as RelBandProperties;
                RelBandProperties yBand2 = y as RelBandProperties;

                int xRot = m_RotationsInBands[xBand2.Identifier];
                int yRot = m_RotationsInBands[yBand2.Identifier];

                // The lower rotation number sorts first: rotations 1 and 2 give -1.
                int rotResult = xRot - yRot;
                if (rotResult != 0)
                {
                    return rotResult;
                }

                // Multipliers 0.5 and 2 give -1.5 / 1.5 = -1, so the smaller multiplier comes
                // first.
                float bandResult = xBand2.Multiplier - yBand2.Multiplier;

                if (bandResult != 0)
                {
                    return Convert.ToInt32(bandResult/Math.Abs(bandResult));
                }
                else
                {
                    // With equal rotation and multiplier, Harmonic sorts before Multi. Bands of
                    // the same type go on to the low range.
                    if (xBand2.BandType == BandTypes.Multi && yBand2.BandType == BandTypes.Harmonic)
                    {
                        return 1;
                    }
                    else if (xBand2.BandType == BandTypes.Harmonic && yBand2.BandType == BandTypes.Multi)
                    {
                        return -1;
                    }

                    // Low ranges are compared by absolute value, so -5 and 5 compare equal and the
                    // method returns 0.
                    float catResult = Math.Abs(xBand2.LowBandRange) - Math.Abs(yBand2.LowBandRange);

                    if (catResult != 0)
                    {
                        return Convert.ToInt32(catResult/Math.Abs((catResult)));
                    }

                    return 0;
                }
            }
        }

        #endregion
    }
}
