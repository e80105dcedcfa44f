/*
 * Builds per-machine-model lookup tables from SQL readers and then fills them with the data of one
 * machine event, so that formula scripts can resolve signal and parameter objects by name.
 * PrepareRotations, PrepareVibroPointScriptObjects and PrepareParametersScriptObjects load
 * rotations, signal objects and parameter objects for m_CurrentMachineModelSettingID, registering
 * every generated script name in m_ScriptObjectNames. FillVibroPointScriptObjects and
 * FillParametersScriptObjects then reset those objects and attach the wave IDs, rotation items and
 * parameter values of a given machine event, so the Prepare calls must run first. The remaining
 * methods compute band frequency limits, usable time windows and scalar wave or spectrum
 * parameters through FunctionCallWrapper, setting m_fErrorExists when a wave calculation fails.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Data;
using System.Data.SqlClient;

using Zenledor.DomainObjects;

using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEScripting;

using Zenledor.VDESrv.CalcInspectionDataOperationNameSpace;

using Zenledor.VdeMath;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Инкапсулирует функциональность перерасчета параметров итерации
    /// </summary>
    internal partial class CalcInspectionDataOperation
        : BaseOperation
    {
        /// <summary>
        /// Rebuilds m_Rotations and m_ExtendedRotations from the rotation query for the current
        /// model setting. Each outer key, taken from reader column 0, later gets matched against a
        /// script object's ElementModelInMMSettingID. It holds one RotationItem per vibro point
        /// number and an empty per-channel dictionary for the extended items.
        /// </summary>
        protected void PrepareRotations()
        {
            m_Rotations.Clear();
            m_ExtendedRotations.Clear();

            m_sqlSelectRotationParams.Parameters["MachineModelSettingID"].Value = m_CurrentMachineModelSettingID;

            using(SqlDataReader di = m_sqlSelectRotationParams.ExecuteReader())
            {
                // PrevMachineModelSettingID tracks the group being filled, so a new pair of inner
                // dictionaries is created only when column 0 changes from the previous row.
                Guid MachineModelSettingID, PrevMachineModelSettingID = Guid.Empty;
                Dictionary<int, RotationItem> riset = null;
                Dictionary<int, Dictionary<MachineVibroChannelID, RotationItemExt>> rietset = null;
                
                while (di.Read())
                {
                    MachineModelSettingID = di.GetGuid(0);
                    int VibroPointNumber = di.GetInt32(1);
                    // Whether a reference exists is decided by column 4 alone; columns 2, 3 and 5
                    // are read only in that case, otherwise they default to empty Guids and -1.
                    bool fHaveRef = !di.IsDBNull(4);
                    Guid HRPointSettingID = fHaveRef ? di.GetGuid(2) : Guid.Empty;
                    Guid HRTachoPointSettingID = fHaveRef ? di.GetGuid(3) : Guid.Empty;
                    Guid RefChannelSettingID = fHaveRef ? di.GetGuid(4) : Guid.Empty;
                    int VibroPointNumber2 = fHaveRef ? di.GetInt32(5) : -1;


                    // Rows must arrive grouped by column 0: if an ID reappears after another ID,
                    // the Add calls below meet a duplicate key and throw.
                    if (PrevMachineModelSettingID != MachineModelSettingID)
                    {
                        //Добавляем
                        riset = new Dictionary<int, RotationItem>();
                        m_Rotations.Add(MachineModelSettingID, riset);
                        PrevMachineModelSettingID = MachineModelSettingID;

                        rietset = new Dictionary<int, Dictionary<MachineVibroChannelID, RotationItemExt>>();
                        m_ExtendedRotations.Add(MachineModelSettingID, rietset);
                    }

                    // With no reference the item is marked NO_REFERENCE, otherwise NO_DATA; both
                    // start with value 0, so CalcBandRanges rejects order bands until a valid
                    // value is supplied.
                    if (!fHaveRef)
                    {
                        riset[VibroPointNumber] = new RotationItem(
                            HRPointSettingID, HRTachoPointSettingID, RefChannelSettingID, VibroPointNumber2, VdeMathLib.ROTATION_VALUE_VALIDITY.ROTATION_VALUE_NO_REFERENCE, 0);
                    }
                    else
                    {
                        riset[VibroPointNumber] = new RotationItem(
                            HRPointSettingID, HRTachoPointSettingID, RefChannelSettingID, VibroPointNumber2, VdeMathLib.ROTATION_VALUE_VALIDITY.ROTATION_VALUE_NO_DATA, 0);
                    }
                    // A repeated vibro point number within one group replaces the earlier row here
                    // and above, because the indexer is used rather than Add.
                    rietset[VibroPointNumber] = new Dictionary<MachineVibroChannelID, RotationItemExt>();
                }
            }
        }

        /// <summary>
        /// Packs the point number into the high 32 bits and the direction into the low bits. For
        /// example, point 3 with direction 2 gives 3&lt;&lt;32 + 2 = 12884901890 for vibration and
        /// 12884911890 for bearing temperature, whose +10000 offset keeps the two signal types
        /// apart for the same point and direction.
        /// </summary>
        protected long GenerateKey(
            SignalTypes signalType,
            int directionTypeID,
            int pointNumber)
        {
            if (signalType == SignalTypes.Vibration)
                return (((long)pointNumber) << 32) + directionTypeID;
            else if (signalType == SignalTypes.BearingTemp)
                return (((long)pointNumber) << 32) + directionTypeID + 10000;

            // Every other signal type maps to key 0, so all of them share one key.
            return 0;
        }

        /// <summary>
        /// Creates one SignalScriptObjectItem per row of the plain and envelope signal queries and
        /// indexes it under every script name produced for its signal type, point and direction.
        /// m_ScriptSignalObjects is cleared first, but m_ScriptObjectNames is only appended to
        /// here.
        /// </summary>
        protected void PrepareVibroPointScriptObjects()
        {
            m_ScriptSignalObjects.Clear();

            // With no element-point or machine formulas nothing is loaded, and
            // m_ScriptSignalObjects stays empty after the clear above.
            if (!m_HaveElementPointFormulas && !m_HaveMachineFormulas)
                return;

            m_sqlSelectDataObjectNames.Parameters["MachineModelSettingID"].Value = m_CurrentMachineModelSettingID;

            using (SqlDataReader di = m_sqlSelectDataObjectNames.ExecuteReader())
            {
                while (di.Read())
                {
                    int PointNumber = di.GetInt32(0);
                    int DirType = di.GetInt32(1);
                    Guid ElementModelInMMSettingID = di.GetGuid(2);

                    float LowBandRange = di.GetFloat(3);
                    float HighBandRange = di.GetFloat(4);
                    SignalTypes signalType = (SignalTypes)di.GetInt32(5);
                    UnitTypes UnitType = (UnitTypes)di.GetInt32(6);

                    List<string> ScriptObjectNames = Formulas.MakeScriptObjectNames(signalType,
                        DomainObjects.ValueTypes.Common,
                        PointNumber,
                        (DirectionTypes)DirType);

                    // The same item object is stored under all names of the row, so a later fill
                    // through any one name is visible through the others.
                    SignalScriptObjectItem obj = new SignalScriptObjectItem(
                        signalType, UnitType, ElementModelInMMSettingID, LowBandRange, HighBandRange
                    );

                    // Names are inserted with Add, so a name produced twice by either query, or
                    // already present in m_ScriptObjectNames, is a duplicate key.
                    foreach (string s in ScriptObjectNames)
                    {
                        m_ScriptObjectNames.Add(s, null);
                        m_ScriptSignalObjects.Add(s, obj);
                    }
                }
            }

            //Вибрация по огибающей
            m_sqlSelectDataObjectEnvelopeNames.Parameters["MachineModelSettingID"].Value = m_CurrentMachineModelSettingID;

            // The envelope query has the same column layout as the plain one and feeds the same
            // two collections.
            using (SqlDataReader di = m_sqlSelectDataObjectEnvelopeNames.ExecuteReader())
            {
                while (di.Read())
                {
                    int PointNumber = di.GetInt32(0);
                    int DirType = di.GetInt32(1);
                    Guid ElementModelInMMSettingID = di.GetGuid(2);

                    float LowBandRange = di.GetFloat(3);
                    float HighBandRange = di.GetFloat(4);
                    UnitTypes UnitType = (UnitTypes)di.GetInt32(6);
                    SignalTypes signalType = (SignalTypes)di.GetInt32(5);

                    List<string> ScriptObjectNames = Formulas.MakeScriptObjectNames(
                        signalType,
                        DomainObjects.ValueTypes.Common, 
                        PointNumber,
                        (DirectionTypes)DirType);


                    SignalScriptObjectItem obj = new SignalScriptObjectItem(
                        signalType, UnitType, ElementModelInMMSettingID, LowBandRange, HighBandRange
                    );

                    foreach (string s in ScriptObjectNames)
                    {
                        m_ScriptObjectNames.Add(s, null);
                        m_ScriptSignalObjects.Add(s, obj);
                    }
                }
            }
        }

        /// <summary>
        /// Prepares each signal object for one machine event. It resets the per-event fields, gives
        /// each object its own copy of the rotations for its element model, and then fills the
        /// objects that have wave data through FillNamedScriptObject.
        /// </summary>
        protected void FillVibroPointScriptObjects(Guid machineEventID, SortedDictionary<Guid, Dictionary<int, RotationItem>> rotations)
        {
            if (!m_HaveElementPointFormulas && !m_HaveMachineFormulas)
                return;

            // Wave IDs come from the wave cache over the transacted connection, grouped by point
            // number. A null result returns before the reset loop, so the objects are not touched
            // for that event.
            Dictionary<int, List<CacheForCalcWaves.WaveIds>> waveids = m_WCache.GetWaveIdsByEvent(m_TransactedConnection, machineEventID);
            
            if (waveids == null)
                return;

                // Objects shared by several names are reset once per name, which has the same
                // result as resetting them once.
                foreach(KeyValuePair<string, SignalScriptObjectItem> kvp in m_ScriptSignalObjects)
                {
                    Guid ElementModelInMMSettingID = kvp.Value.ElementModelInMMSettingID;
                    Dictionary<int, RotationItem> rotation = null;

                    // The dictionary is copied so that FillNamedScriptObject can replace entries
                    // per object without changing the caller's shared rotations. Objects whose
                    // element model has no rotations get null.
                    if (rotations.ContainsKey(ElementModelInMMSettingID)) 
                        rotation = new Dictionary<int,RotationItem>(rotations[ElementModelInMMSettingID]);

                    kvp.Value.Rotations = rotation;
                    kvp.Value.DataExists = false;
                    kvp.Value.MeasureID = Guid.Empty;
                    kvp.Value.ParameterSettingID = Guid.Empty;
                    kvp.Value.PointID = Guid.Empty;
                    kvp.Value.ChannelSettingID = Guid.Empty;
                }


                // Each wave rebuilds its script names with the same MakeScriptObjectNames
                // arguments used during preparation, which is how a wave finds its prepared
                // object.
                foreach (KeyValuePair<int, List<CacheForCalcWaves.WaveIds>> kvp in waveids)
                {
                    int PointNumber = kvp.Key;
                    foreach (CacheForCalcWaves.WaveIds wid in kvp.Value)
                    {

                        List<string> ScriptObjectNames = Formulas.MakeScriptObjectNames(wid.SignalType,
                            DomainObjects.ValueTypes.Common,
                            PointNumber, wid.DirType);
                        foreach (string s in ScriptObjectNames)
                            FillNamedScriptObject(PointNumber, wid, s);
                    }
                }
        }

        /// <summary>
        /// Attaches one wave's identifiers to the signal object registered under objectName and
        /// swaps in extended rotation items that belong to this exact point and channel. Names with
        /// no prepared object are ignored.
        /// </summary>
        private void FillNamedScriptObject(int pointNumber, CacheForCalcWaves.WaveIds wid, string objectName)
        {
            SignalScriptObjectItem si;

            if (m_ScriptSignalObjects.TryGetValue(objectName, out si))
            {
                //Дата для обработки есть по этой точке
                si.DataExists = true;
                si.MeasureID = wid.MeasureID;
                si.PointID = wid.PointId;
                si.ChannelSettingID = wid.ChannelSettingID;
                si.ParameterSettingID = wid.ParameterSettingID;
                si.WaveDataID = wid.WaveDataID;

                // The channel key combines the point number and the wave's channel setting,
                // matching the keys of the inner extended-rotation dictionaries.
                MachineVibroChannelID cur_mvc = new MachineVibroChannelID(pointNumber, wid.ChannelSettingID);

                Dictionary<int, Dictionary<MachineVibroChannelID, RotationItemExt>> riset = null;
                if (m_ExtendedRotations.ContainsKey(si.ElementModelInMMSettingID))
                { 
                    riset = m_ExtendedRotations[si.ElementModelInMMSettingID];

                    foreach(KeyValuePair<int, Dictionary<MachineVibroChannelID, RotationItemExt>> kvprietset in riset)
                    {
                        // An entry is replaced only if that vibro point is in the object's
                        // rotation copy and the extended dictionary holds an item for this point
                        // and channel. The inner dictionaries start empty in PrepareRotations.
                        if (si.Rotations.ContainsKey(kvprietset.Key) && kvprietset.Value.ContainsKey(cur_mvc))
                        {
                            RotationItemExt ri = kvprietset.Value[cur_mvc];
                            // The stored item must also report the same vibro point number as the
                            // wave; otherwise the base rotation item stays.
                            if (ri.VibroPointNumber == pointNumber)
                            {
                                //Переписываем QIPointSettingID для нужных строчек
                                si.Rotations[kvprietset.Key] = ri;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads one machine event's parameter values: vibro parameters go into m_VibroParams,
        /// grouped by point and side and then by parameter setting ID, and tacho-regime values go
        /// into the prepared m_ScriptTachoRegimeParamObjects items.
        /// </summary>
        protected void FillParametersScriptObjects(Guid machineEventID)
        {
            if (!m_HaveElementPointFormulas && !m_HaveMachineFormulas)
                return;

            // The clear comes after the formula check, so without formulas m_VibroParams keeps the
            // values of the previous call.
            m_VibroParams.Clear();

            m_sqlSelectVibroParameterValues.Parameters["MachineEventID"].Value = machineEventID;

            using (SqlDataReader di = m_sqlSelectVibroParameterValues.ExecuteReader())
            {
                while (di.Read())
                {
                    int QIPointSettingID = di.GetInt32(0);
                    DirectionTypes SideID = (DirectionTypes)di.GetInt32(1);
                    Guid QIParameterSettingID = di.GetGuid(2);
                    float val = di.GetFloat(3);

                    VibroChannelID id = new VibroChannelID(QIPointSettingID, SideID);
                    if(!m_VibroParams.ContainsKey(id))
                    {
                        m_VibroParams.Add(id, new Dictionary<Guid, float>());
                    }

                    // Values are added with Dictionary.Add, so two rows with the same parameter
                    // setting ID for one point and side throw ArgumentException.
                    m_VibroParams[id].Add(QIParameterSettingID, val);
                }
            }

            // Every tacho-regime item is reset first, so points missing from this event end with
            // DataExists false and a null Value.
            foreach (TachoRegimeParamScriptObjectItem item in m_ScriptTachoRegimeParamObjects.Values)
            {
                item.DataExists = false;
                item.Value = null;
            }

            m_sqlSelectTachoRegimeParameterValues.Parameters["MachineEventID"].Value = machineEventID;

            using (SqlDataReader di = m_sqlSelectTachoRegimeParameterValues.ExecuteReader())
            {
                TachoRegimeParamScriptObjectItem item;
                while (di.Read())
                {
                    // In this query column 0 is the signal type and column 1 the point number, the
                    // reverse of the vibro parameter query.
                    int QIPointSettingID = di.GetInt32(1);
                    SignalTypes signalType = (SignalTypes)di.GetInt32(0);
                    float val = di.GetFloat(2);

                    List<string> ScriptObjectNames = Formulas.MakeScriptObjectNames(
                        signalType,
                        DomainObjects.ValueTypes.Undefined,
                        QIPointSettingID, DirectionTypes.Embedded);

                    foreach (string name in ScriptObjectNames)
                    {
                        // Names are built exactly as in PrepareParametersScriptObjects, with
                        // Undefined value type and Embedded direction, and looked up with the
                        // indexer, so each must already be registered there.
                        item = m_ScriptTachoRegimeParamObjects[name];
                        item.Value = new ScalarParameter(val);
                        item.DataExists = true;
                    }



                }
            }
        }

        /// <summary>
        /// Registers vibro parameter objects per signal channel and tacho-regime objects per point
        /// for the current model setting. These are the objects FillParametersScriptObjects later
        /// fills with values.
        /// </summary>
        protected void PrepareParametersScriptObjects()
        {
            m_ScriptVibroParamObjects.Clear();
            m_ScriptTachoRegimeParamObjects.Clear();

            // Both maps are cleared before the formula check, so a model without formulas leaves
            // them empty.
            if (!m_HaveElementPointFormulas && !m_HaveMachineFormulas)
                return;

            m_sqlSelectVibroParameters.Parameters["MachineModelSettingID"].Value = m_CurrentMachineModelSettingID;

            using (SqlDataReader di = m_sqlSelectVibroParameters.ExecuteReader())
            {
                while (di.Read())
                {
                    int QIPointSettingID = di.GetInt32(0);
                    DirectionTypes SideID = (DirectionTypes)di.GetInt32(1);
                    Guid QIParameterSettingID = di.GetGuid(2);
                    DomainObjects.ValueTypes ValueType = (DomainObjects.ValueTypes)di.GetInt32(3);
                    UnitTypes UnitType = (UnitTypes)di.GetInt32(4);

                    SignalTypes signalType = (SignalTypes)di.GetInt32(5);

                    BandTypes BandType = BandTypes.Undefined;
                    float LowBandRange = 0.0f;
                    float HighBandRange = 0.0f;
                    float EventThresholdValue = 0.0f;
                    int EventThresholdType = 0;

                    // Band columns are nullable as a group: when column 6 is null the band type
                    // stays Undefined and the ranges and threshold stay 0.
                    if (!di.IsDBNull(6))
                    {
                        BandType = (BandTypes)di.GetInt32(6);
                        LowBandRange = di.GetFloat(7);
                        HighBandRange = di.GetFloat(8);

                        // Columns 9 and 10 are read only for the two order band types; every other
                        // band keeps threshold value 0 and type 0.
                        switch (BandType)
                        {
                            case BandTypes.HalfOrderNQ:
                            case BandTypes.OrderNQ:

                                EventThresholdValue = di.GetFloat(9);
                                EventThresholdType = di.GetInt32(10);
                                break;
                        }
                    }


                    VibroSignalChannelID sid = new VibroSignalChannelID(
                        signalType, QIPointSettingID, SideID);

                    // Script names are generated only for the first row of each signal channel, so
                    // they use that row's ValueType; later rows only add properties.
                    if (!m_ScriptVibroParamObjects.ContainsKey(sid))
                    {
                        List<string> ScriptObjectNames = Formulas.MakeScriptObjectNames(
                            signalType,
                            ValueType,
                            QIPointSettingID, SideID);

                        foreach (string name in ScriptObjectNames)
                        {
                            m_ScriptObjectNames.Add(name, null);
                        }

                        m_ScriptVibroParamObjects.Add(sid, new Dictionary<VibroParameterProperties, Guid>());
                    }

                    VibroParameterProperties prop = new VibroParameterProperties(
                        ValueType, UnitType, BandType, LowBandRange, HighBandRange, EventThresholdValue, EventThresholdType
                    );
                    // Properties map to the parameter setting ID with Dictionary.Add, so two rows
                    // with identical properties on one channel throw ArgumentException.
                    m_ScriptVibroParamObjects[sid].Add(prop, QIParameterSettingID);
                }
            }

            m_sqlSelectTachoRegimeParameterNames.Parameters["MachineModelSettingID"].Value = m_CurrentMachineModelSettingID;

            using (SqlDataReader di = m_sqlSelectTachoRegimeParameterNames.ExecuteReader())
            {
                while (di.Read())
                {
                    // As in the value query, column 0 holds the signal type and column 1 the point
                    // number.
                    int PointNumber = di.GetInt32(1);
                    SignalTypes signalType = (SignalTypes)di.GetInt32(0);

                    List<string> ScriptObjectNames = Formulas.MakeScriptObjectNames(
                        signalType,
                        DomainObjects.ValueTypes.Undefined,
                        PointNumber, DirectionTypes.Embedded);

                    // One item per row is shared by all of its names, so
                    // FillParametersScriptObjects writing through any name updates it for all of
                    // them.
                    TachoRegimeParamScriptObjectItem item =
                        new TachoRegimeParamScriptObjectItem(signalType, PointNumber);

                    foreach (string name in ScriptObjectNames)
                    {
                        m_ScriptObjectNames.Add(name, null);
                        m_ScriptTachoRegimeParamObjects.Add(name, item);
                    }
                }
            }

        }

        /// <summary>
        /// Вычисляет временные границы участка сигнала, пригодного для расчета
        /// </summary>
        /// <param name="wp"></param>
        /// <param name="outUnitType"></param>
        /// <param name="lowerTime"></param>
        /// <param name="upperTime"></param>
        protected void SideBands(WaveProps wp, UnitTypes outUnitType, out float lowerTime, out float upperTime)
        {
            // Samples are spaced at 1/(2.56*fHighFrequency) seconds; for example, fHighFrequency =
            // 1000 gives 2560 samples per second and dTime = 0.000390625 s.
            float dTime = (float)(1.0 / (2.56 * wp.fHighFrequency));

            int nLow, nHigh;
            // The wrapper returns how many samples to discard at the start (nLow) and end (nHigh)
            // of the record for a linear-phase FIR filter in the given output unit.
            FunctionCallWrapper.GetWaveCuttingSides(wp, (int)outUnitType, wp.fLowFrequency, wp.fHighFrequency, WaveFilterType.bfLinearPhaseFIR, out nLow, out nHigh);
            lowerTime = dTime * nLow;
            // The window ends nHigh samples before the last index; with 4096 samples and nLow =
            // nHigh = 100 it spans 0.0390625 s to 3995*dTime = 1.560546875 s.
            upperTime = dTime * (wp.nSamplesCount - 1 - nHigh);
        }
        /// <summary>
        /// Рассчитывает границы частотного диапазона бэнда
        /// </summary>
        /// <param name="ri"></param>
        /// <param name="bandData"></param>
        /// <param name="pointCode"></param>
        /// <param name="bandLowFrequency"></param>
        /// <param name="bandHighFrequency"></param>
        /// <returns></returns>
        protected bool CalcBandRanges(
            RotationItem ri,
            BandData bandData, string pointCode,
            out float bandLowFrequency, out float bandHighFrequency)
        {
            // Both outputs are zeroed first, so callers get defined values even when false is
            // returned.
            bandLowFrequency = 0.0f;
            bandHighFrequency = 0.0f;

            if (bandData.BandType == BandTypes.OrderNQ || bandData.BandType == BandTypes.HalfOrderNQ)
            {
                // Order bands need a rotation item; without one the method returns false without
                // reporting a message.
                if (ri == null)
                    return false;

                float ROTATION_VALUE_HZ;

                VdeMathLib.ROTATION_VALUE_VALIDITY Validity = ri.Validity;

                switch (Validity)
                {
                    case VdeMathLib.ROTATION_VALUE_VALIDITY.ROTATION_VALUE_NO_REFERENCE:
                        ReportNoLinkFrequencyMessage(pointCode, bandData.Name);
                        return false;
                    case VdeMathLib.ROTATION_VALUE_VALIDITY.ROTATION_VALUE_NO_DATA:
                        ReportNoDataFrequencyMessage(pointCode, bandData.Name);
                        return false;
                    case VdeMathLib.ROTATION_VALUE_VALIDITY.ROTATION_VALUE_OK:
                        // The band's centre frequency is the rotation value times the band
                        // multiplier; for example, 25 Hz times 2 gives 50 Hz.
                        ROTATION_VALUE_HZ = ri.Value * bandData.Multiplier;
                        break;
                    default:
                        ReportNoDataFrequencyMessage(pointCode, bandData.Name);

                        return false;
                }

                // The minimum is checked against the unmultiplied rotation value, not the band's
                // centre frequency.
                if (ri.Value < MIN_ROTATION_VALUE_HZ)
                {
                    ReportTooSmallFrequencyValueMessage(pointCode, bandData.Name);
                    return false;
                }

                // OrderNQ ranges are absolute Hz offsets around the centre: 50 Hz with ranges 5
                // and 5 gives 45 to 55 Hz.
                if (bandData.BandType == BandTypes.OrderNQ)
                {
                    bandLowFrequency = ROTATION_VALUE_HZ - bandData.LowBandRange;
                    bandHighFrequency = ROTATION_VALUE_HZ + bandData.HighBandRange;
                }
                else
                {
                    // HalfOrderNQ ranges are percentages of the centre: 50 Hz with 4 and 6 gives
                    // 50*0.96 = 48 Hz to 50*1.06 = 53 Hz.
                    bandLowFrequency = ROTATION_VALUE_HZ * (1 - 0.01f * bandData.LowBandRange);
                    bandHighFrequency = ROTATION_VALUE_HZ * (1 + 0.01f * bandData.HighBandRange);
                }
            }
            else
            {
                // Every other band type uses its stored ranges directly as frequencies and needs
                // no rotation item.
                bandLowFrequency = bandData.LowBandRange;
                bandHighFrequency = bandData.HighBandRange;
            }

            return true;
        }
        /// <summary>
        /// Рассчитывает ли волновой калькулятор текущий параметр?
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        protected bool IsWaveCalcParameter(DomainObjects.ValueTypes type)
        {
            // Only the two trend-spectrum types are excluded, since CalcSpectrumControlParameter
            // computes them; any other type returns true, including types that
            // CalcWaveControlParameter answers with NotCalculated.
            switch (type)
            {
                case DomainObjects.ValueTypes.TrendSpectrum1_1: // Спектры считаются отдельно
                case DomainObjects.ValueTypes.TrendSpectrum1_2:
                    return false;
                default:
                    return true;
            }
        }
        /// <summary>
        /// Вычисляет значения параметров канала вибрации или канала ВНЧ
        /// </summary>
        /// <param name="waveData"></param>
        /// <param name="filteredWaveData"></param>
        /// <param name="bandData"></param>
        /// <param name="pointCode"></param>
        /// <param name="waveProps"></param>
        /// <param name="channelData"></param>
        /// <param name="lowerTime"></param>
        /// <param name="upperTime"></param>
        /// <param name="paramValue"></param>
        /// <returns></returns>
        CalcOperationResult CalcWaveControlParameter(
            float[] waveData,
            float[] filteredWaveData,
            BandData bandData,
            string pointCode,
            WaveProps waveProps,
            ChannelData channelData,
            float lowerTime, float upperTime,
            out float paramValue)        
        {
            uint errCode = (uint)WaveCalculusErrorType.wceNoError;
            paramValue = 0;

            // This uses the same sample spacing as SideBands, so lowerTime and upperTime from
            // SideBands line up with these samples.
            float SECONDS_PER_SAMPLE = (float)(1.0 / (2.56 * waveProps.fHighFrequency));

            switch (bandData.ValueType)
            {
                // Peak, peak-to-peak, RMS, kurtosis and skewness all use the filtered samples
                // restricted to the lowerTime-to-upperTime window; each failure sets
                // m_fErrorExists and returns WasErrors.
                case DomainObjects.ValueTypes.Peak:
                    errCode = (uint)FunctionCallWrapper.CalculateWavePeak(
                        filteredWaveData, waveProps.nSamplesCount, SECONDS_PER_SAMPLE,
                        lowerTime,
                        upperTime,
                        ref paramValue);
                    if (!CheckMathResultForCalcParam(pointCode, bandData.Name, errCode))
                    {
                        m_fErrorExists = true;
                        return CalcOperationResult.WasErrors;
                    }

                    return CalcOperationResult.Calculated;

                case DomainObjects.ValueTypes.PeakPeak:

                    errCode = (uint)FunctionCallWrapper.CalculateWavePkPk(
                        filteredWaveData, waveProps.nSamplesCount, SECONDS_PER_SAMPLE,
                        lowerTime,
                        upperTime,
                        ref paramValue);

                    if (!CheckMathResultForCalcParam(pointCode, bandData.Name, errCode))
                    {
                        m_fErrorExists = true;
                        return CalcOperationResult.WasErrors;
                    }

                    return CalcOperationResult.Calculated;
                case DomainObjects.ValueTypes.RMS:

                    errCode = (uint)FunctionCallWrapper.CalculateWaveRMS(
                        filteredWaveData, waveProps.nSamplesCount, SECONDS_PER_SAMPLE,
                        lowerTime,
                        upperTime,
                        ref paramValue);

                    if (!CheckMathResultForCalcParam(pointCode, bandData.Name, errCode))
                    {
                        m_fErrorExists = true;
                        return CalcOperationResult.WasErrors;
                    }
                    return CalcOperationResult.Calculated;



                case DomainObjects.ValueTypes.Bias:
                    // Bias uses the unfiltered samples over the whole record, from 0 to the time
                    // of the last sample, (nSamplesCount-1)*dt, ignoring the cut window.
                    float maxSeconds = (float)((waveProps.nSamplesCount - 1) / (2.56 * waveProps.fHighFrequency));
                    errCode = (uint)FunctionCallWrapper.CalculateWaveAverage(
                        waveData, waveProps.nSamplesCount, SECONDS_PER_SAMPLE,
                        0,
                        maxSeconds,
                        ref paramValue);
                    if (!CheckMathResultForCalcParam(pointCode, bandData.Name, errCode))
                    {
                        m_fErrorExists = true;
                        return CalcOperationResult.WasErrors;
                    }

                    return CalcOperationResult.Calculated;
                case DomainObjects.ValueTypes.CrestFactor:
                    // Vibration uses the filtered, windowed crest factor; bearing temperature uses
                    // the averaged crest on raw samples. For any other signal type no call is
                    // made, errCode stays wceNoError, and the result is Calculated with paramValue
                    // 0.
                    if (channelData.SignalType == SignalTypes.Vibration)
                    {
                        errCode = (uint)FunctionCallWrapper.CalculateWaveCrest(
                            filteredWaveData, waveProps.nSamplesCount, SECONDS_PER_SAMPLE,
                            lowerTime,
                            upperTime,
                            ref paramValue);
                    } else if (channelData.SignalType == SignalTypes.BearingTemp)
                    {
                        // This branch spans nSamplesCount*dt seconds with linear accumulation, one
                        // sample period more than the Bias window.
                        errCode = (uint)FunctionCallWrapper.CalculateWaveCrestAvg(
                            waveData, waveProps.nSamplesCount, SECONDS_PER_SAMPLE,
                            0,
                            (waveProps.nSamplesCount) * SECONDS_PER_SAMPLE,
                            (int)FunctionCallWrapper.ACCUMULATE_TYPE.AT_LINEAR,
                            16384,
                            ref paramValue);
                    }
                    if (!CheckMathResultForCalcParam(pointCode, bandData.Name, errCode))
                    {
                        m_fErrorExists = true;
                        return CalcOperationResult.WasErrors;
                    }

                    return CalcOperationResult.Calculated;

                case DomainObjects.ValueTypes.Kurtosis:
                    errCode = (uint)FunctionCallWrapper.CalculateWaveKurtosis(
                            filteredWaveData, waveProps.nSamplesCount, SECONDS_PER_SAMPLE,
                            lowerTime,
                            upperTime,
                            ref paramValue);
                    if (!CheckMathResultForCalcParam(pointCode, bandData.Name, errCode))
                    {
                        m_fErrorExists = true;
                        return CalcOperationResult.WasErrors;
                    }

                    return CalcOperationResult.Calculated;

                case DomainObjects.ValueTypes.Skewness:

                    errCode = (uint)FunctionCallWrapper.CalculateWaveSkewness(
                            filteredWaveData, waveProps.nSamplesCount, SECONDS_PER_SAMPLE,
                            lowerTime,
                            upperTime,
                            ref paramValue);

                    if (!CheckMathResultForCalcParam(pointCode, bandData.Name, errCode))
                    {
                        m_fErrorExists = true;
                        return CalcOperationResult.WasErrors;
                    }

                    return CalcOperationResult.Calculated;


                // Value types without a case here, including the trend-spectrum ones, are left to
                // other calculators and report NotCalculated.
                default:
                    return CalcOperationResult.NotCalculated;
            }
        }

        /// <summary>
        /// Вычисляет значения параметров канала вибрации или канала ВНЧ
        /// </summary>
        /// <param name="waveData"></param>
        /// <param name="spectrumDatas"></param>
        /// <param name="spectrumProps"></param>
        /// <param name="bandData"></param>
        /// <param name="waveProps"></param>
        /// <param name="pointCode"></param>
        /// <param name="paramValue"></param>
        /// <returns></returns>
        CalcOperationResult CalcSpectrumControlParameter(
            float[] waveData,
            Dictionary<int, float[]> spectrumDatas,
            SpectrumProps spectrumProps,
            BandData bandData,
            WaveProps waveProps,
            string pointCode,
            out float paramValue)        
        {
            uint errCode = (uint)WaveCalculusErrorType.wceNoError;
            paramValue = 0;

            // Only the two trend-spectrum value types on Frequency bands are handled; everything
            // else reports NotCalculated without touching spectrumDatas.
            if (bandData.ValueType != DomainObjects.ValueTypes.TrendSpectrum1_1 &&
                bandData.ValueType != DomainObjects.ValueTypes.TrendSpectrum1_2)
                return CalcOperationResult.NotCalculated;

            if (bandData.BandType != BandTypes.Frequency) // пока только линейный спектр можно
                return CalcOperationResult.NotCalculated;

            // spectrumDatas caches one spectrum per unit type, so bands sharing a unit reuse the
            // spectrum computed for the first of them.
            spectrumProps.nUnitType = (int)bandData.UnitType;
            if (!spectrumDatas.ContainsKey(spectrumProps.nUnitType))
            {
                // On a cache miss CalcSpectrum is asked to compute the spectrum; anything other
                // than WasErrors is taken as success.
                if (CalcSpectrum(waveData, waveProps, spectrumProps,
                    pointCode, spectrumDatas, null) == CalcOperationResult.WasErrors)
                    return CalcOperationResult.WasErrors;
            }

            // The indexer expects the spectrum for this unit type to be in the cache after
            // CalcSpectrum has run.
            float[] spectrumData = spectrumDatas[spectrumProps.nUnitType];

            // The band value is taken over bandData's own low-to-high frequency limits.
            errCode = (uint)FunctionCallWrapper.CalculateSpectrumBand(spectrumData, spectrumProps,
                bandData.LowBandRange, bandData.HighBandRange, out paramValue);

            if (!CheckMathResultForCalcParam(pointCode, bandData.Name, errCode))
                return CalcOperationResult.WasErrors;

            // The band value is scaled after a successful check: TrendSpectrum1_1 multiplies by √2
            // and TrendSpectrum1_2 by 2√2, so a band value of 0.5 becomes about 0.707 or 1.414.
            switch (bandData.ValueType)
            {
                case DomainObjects.ValueTypes.TrendSpectrum1_1:
                    paramValue = paramValue * ((float)Math.Sqrt(2));
                    return CalcOperationResult.Calculated;
                case DomainObjects.ValueTypes.TrendSpectrum1_2:
                    paramValue = paramValue * (2 * ((float)Math.Sqrt(2)));
                    return CalcOperationResult.Calculated;
                default:
                    return CalcOperationResult.NotCalculated;
            }
        }
    }
}
