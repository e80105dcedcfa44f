using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
    //данные виброканала
    internal struct VibroChannelRawDataWave
    {
        /// <summary>
        /// Waveform channel record. Offset and SynchroWaveOffsets are positions from the start of
        /// the data packet.
        /// </summary>
        internal UInt16 Unit;                   //единица измерения, из множества UnitTypes
        internal float HighFrequency;           //верхняя частота среза фильтра ВЧ, Гц
        internal float LowFrequency;            //нижняя частота среза фильтра НЧ, Гц
        internal UInt32 Samples;                //количество отчетов (точек данных)
        internal UInt32 TimeInSeconds;          //время измерения в секундах
        internal UInt16 AverageType;            //режим осреднения, из множества типов AverageSignalTypes
        internal UInt16 AverageNumber;          //количество усреднений
        internal float AverageAttenuation;      //коэффициент ослабления
        internal UInt16 AverageSyncType;        //режим синхронизации осреднения, из множества типов AverageSyncTypes
        internal float MinValue;                //минимальное измеренное значение в соответствующих единицах измерения (коэффициент 1.0)
        internal float MaxValue;                //максимальное измеренное значение в соответствующих единицах измерения (коэффициент 1.0)
        internal UInt32 Offset;                 //смещение к данным сигнала, от начала пакета данных
        internal UInt16 SynchroWaveCount;       //количество маркеров синхроника
        internal List<uint> SynchroWaveOffsets; //смещения к RawData маркеров синхроника от начала пакета данных

        /// <summary>
        /// Field-by-field constructor. It keeps the passed list itself, so later changes to that
        /// list show up here. The count is stored as given and is not checked against the list
        /// length.
        /// </summary>
        internal VibroChannelRawDataWave(UInt16 unit, float highFrequency, float lowFrequency, UInt32 samples, UInt32 timeInSeconds, UInt16 averageType, UInt16 averageNumber,
                                float averageAttenuation, UInt16 averageSyncType, float minValue, float maxValue, UInt32 offset, UInt16 synchroWaveCount, 
                                List<uint> synchroWaveOffsets)
        {
            Unit = unit;
            HighFrequency = highFrequency;
            LowFrequency = lowFrequency;
            Samples = samples;
            TimeInSeconds = timeInSeconds;
            AverageType = averageType;
            AverageNumber = averageNumber;
            AverageAttenuation = averageAttenuation;
            AverageSyncType = averageSyncType;
            MinValue = minValue;
            MaxValue = maxValue;
            Offset = offset;
            SynchroWaveCount = synchroWaveCount;
            SynchroWaveOffsets = synchroWaveOffsets;

        }

        //сверхбыстрая загрузка данных виброканала волны
        internal VibroChannelRawDataWave(IVibroChannelData vibroChannel, List<WaveInfo> waveInfoList, List<SynchroWaveInfo> synchroWaveInfoList)
        {
            // Throws InvalidCastException if the channel signal is not an IWave or its Data is not
            // a WaveData.
            IWave iwave = (IWave)(vibroChannel.Signal);

            //найти индекс сигнала  
            int tmpIndex = ((WaveData)(iwave.Data)).Index;

            // Each (ushort) or (uint) cast below truncates silently in an unchecked context
            // instead of throwing. An AverageNumber of 70000 would be stored as 4464.
            WaveProperties prop = iwave.Properties;

            Unit = (ushort)prop.UnitType;
            HighFrequency = prop.HighFrequency;
            LowFrequency = prop.LowFrequency;
            Samples = (uint)prop.Samples;
            // This path always writes 0 for the measurement time in seconds.
            TimeInSeconds = 0;
            AverageType = (ushort)prop.AverageType;
            AverageNumber = (ushort)prop.AverageNumber;
            AverageAttenuation = prop.AverageAttenuation;
            AverageSyncType = (ushort)prop.AverageSyncType;
            MinValue = iwave.MinValue;
            MaxValue = iwave.MaxValue;
            // The signal Index must be a valid position in waveInfoList, otherwise the indexer
            // throws ArgumentOutOfRangeException.
            Offset = waveInfoList[tmpIndex].Offset;
            // The count comes from the array length, so it matches the number of offsets added
            // below, unless the length exceeds 65535 and the cast wraps.
            SynchroWaveCount = (ushort)iwave.SynchroWaves.Length;
            SynchroWaveOffsets = new List<uint>();

            // Offsets are added in the signal's own synchro wave order. Each element must be a
            // SynchroWave whose Index is valid in synchroWaveInfoList.
            foreach (ISynchroWave sw in iwave.SynchroWaves)
            {
                int swIndex = ((SynchroWave)sw).Index;
                uint tmpOffset = synchroWaveInfoList[swIndex].Offset;
                SynchroWaveOffsets.Add(tmpOffset);
            }
        }
    };

    //данные виброканала - огибающие 
    internal struct VibroChannelRawDataEnvelope
    {
        /// <summary>
        /// Envelope channel record. It has the same layout as the waveform record plus the envelope
        /// filter settings.
        /// </summary>
        internal UInt16 Unit;                   //единица измерения, из множества UnitTypes
        internal float HighFrequency;           //верхняя частота среза фильтра ВЧ, Гц
        internal float LowFrequency;            //нижняя частота среза фильтра НЧ, Гц
        internal UInt32 Samples;                //количество отчетов (точек данных)
        internal UInt32 TimeInSeconds;          //время измерения в секундах
        internal UInt16 AverageType;            //режим осреднения, из множества типов AverageSignalTypes
        internal UInt16 AverageNumber;          //количество усреднений
        internal float AverageAttenuation;      //коэффициент ослабления
        internal UInt16 AverageSyncType;        //режим синхронизации осреднения, из множества типов AverageSyncTypes
        internal float MinValue;                //минимальное измеренное значение в соответствующих единицах измерения (коэффициент 1.0)
        internal float MaxValue;                //максимальное измеренное значение в соответствующих единицах измерения (коэффициент 1.0)
        internal UInt32 Offset;                 //смещение к данным сигнала, от начала пакета данных
        internal UInt16 SynchroWaveCount;       //количество маркеров синхроника
        internal List<uint> SynchroWaveOffsets; //смещения к RawData маркеров синхроника от начала пакета данных
        internal List<PassBand> FilterSettings; //настройки фильтра огибающей сигнала (свои настройки или использование настроек выбранного канала полосовых фильтров)

        /// <summary>
        /// Field-by-field constructor. It keeps both passed lists themselves rather than copies.
        /// </summary>
        internal VibroChannelRawDataEnvelope(UInt16 unit, float highFrequency, float lowFrequency, UInt32 samples, UInt32 timeInSeconds, UInt16 averageType, UInt16 averageNumber,
                                float averageAttenuation, UInt16 averageSyncType, float minValue, float maxValue, UInt32 offset, UInt16 synchroWaveCount,
                                List<uint> synchroWaveOffsets, List<PassBand> filterSettings)
        {
            Unit = unit;
            HighFrequency = highFrequency;
            LowFrequency = lowFrequency;
            Samples = samples;
            TimeInSeconds = timeInSeconds;
            AverageType = averageType;
            AverageNumber = averageNumber;
            AverageAttenuation = averageAttenuation;
            AverageSyncType = averageSyncType;
            MinValue = minValue;
            MaxValue = maxValue;
            Offset = offset;
            SynchroWaveCount = synchroWaveCount;
            SynchroWaveOffsets = synchroWaveOffsets;
            FilterSettings = filterSettings;
        }

        //сверхбыстрая загрузка данных виброканала волны
        internal VibroChannelRawDataEnvelope(IVibroChannelData vibroChannel, List<WaveInfo> waveInfoList, List<SynchroWaveInfo> synchroWaveInfoList)
        {
            // Throws InvalidCastException if the signal is not an IEnvelope or its Data is not a
            // WaveData.
            IEnvelope ienv = (IEnvelope)(vibroChannel.Signal);

            //найти индекс сигнала  
            int tmpIndex = ((WaveData)(ienv.Data)).Index;

            EnvelopeProperties prop = ienv.Properties;

            Unit = (ushort)prop.UnitType;
            HighFrequency = prop.HighFrequency;
            LowFrequency = prop.LowFrequency;
            Samples = (uint)prop.Samples;
            // As with the waveform, this path always writes 0 for the measurement time in seconds.
            TimeInSeconds = 0;
            AverageType = (ushort)prop.AverageType;
            AverageNumber = (ushort)prop.AverageNumber;
            AverageAttenuation = prop.AverageAttenuation;
            AverageSyncType = (ushort)prop.AverageSyncType;
            MinValue = ienv.MinValue;
            MaxValue = ienv.MaxValue;
            // The signal Index must be valid in waveInfoList, otherwise the indexer throws
            // ArgumentOutOfRangeException.
            Offset = waveInfoList[tmpIndex].Offset;
            SynchroWaveCount = (ushort)ienv.SynchroWaves.Length;
            SynchroWaveOffsets = new List<uint>();

            // Each synchro wave must be a SynchroWave whose Index is valid in synchroWaveInfoList.
            // Offsets keep the signal's own order.
            foreach (ISynchroWave sw in ienv.SynchroWaves)
            {
                int swIndex = ((SynchroWave)sw).Index;
                uint tmpOffset = synchroWaveInfoList[swIndex].Offset;
                SynchroWaveOffsets.Add(tmpOffset);
            }

            // Filters are copied in index order from 0 to FiltersCount - 1. If FiltersCount is 0
            // or less, the list stays empty.
            FilterSettings = new List<PassBand>();

            //настройки фильтра огибающей сигнала (свои настройки или использование настроек выбранного канала полосовых фильтров)
            for (int i = 0; i < prop.FiltersCount; i++)
            {
                FilterSettings.Add(prop.GetFilter(i));
            }
        }
    };


    /// <summary>
    /// Scalar parameter record. Only one representation is filled, and IsFloatValue says which one.
    /// </summary>
    internal struct ParameterRawData
    {
        internal UInt16 Unit;           //единица измерения, из множества UnitTypes
        internal Byte IsFloatValue;     //если =1, используется значение FloatValue, если 0 используются целочисленные значения

        internal float FloatValue;      //значение во float формате

        internal UInt16 IntValue;       //основное значение, представленное в виде целого числа со знаком
        internal UInt16 MinInt;         //минимальное значение, представленное в виде целого числа со знаком
        internal UInt16 MaxInt;         //максимальное значение, представленное в виде целого числа со знаком

        //конструктор структуры
        internal ParameterRawData(IParameterChannelData param)
        {
            Unit = (ushort)param.Properties.UnitType;

            // The representation that is not used is zeroed, so the record never carries leftover
            // values from the other form.
            if (param.IsFloatValue)
            {
                IsFloatValue = 1;
                FloatValue = param.FloatValue;
                IntValue = 0;
                MinInt = 0;
                MaxInt = 0;
            }
            else
            {
                IsFloatValue = 0;
                FloatValue = 0;
                IntValue = param.IntValue;
                MinInt = param.MinInt;
                MaxInt = param.MaxInt;
            }
        }
    };


    internal struct BandRawData
    {
        /// <summary>
        /// These are bit flags, so both can be set at once. A value of 0x0003 means reference bands
        /// and phase are both present.
        /// </summary>
        internal const UInt16 FLAGS_BANDS_REF_EXISTS = 0x0001;        //флаг существования описателей опорных полос
        internal const UInt16 FLAGS_PHASE_VALUE_EXISTS = 0x0002;      //флаг существования фазы колебаний


        internal UInt16 BandID;                     //псевдонимы BandID (= 0 если он отсутствует)!!!
        internal Byte ValueType;                    //тип представления значения полосы, из множества ParameterValueTypes
        internal UInt16 Unit;                       //единица измерения целого числа, из множества UnitTypes
        internal Int16 BandType;                    //тип полосы, из множества BandTypes (-1, если БПФ)
        internal float Multiplier;                  //входной множитель полосы
        internal float LowBandRange;                //нижняя граница частотного (порядкового) диапазона интегрирования полосы
        internal float HighBandRange;               //верхняя граница частотного (порядкового) диапазона интегрирования полосы
        internal UInt16 RelTachoChannelNumber;      //номер тахоканала
        internal float Value;                       //зарегистрированное значение полосы
        //доп данные, те которые заранее неизвестны, но во всех случаях удобно сразу выделить при чтении файла для дальнейшей работы AstdFilesCommon
        internal UInt16 Flags;                      //определяет существующие доп данные далее

        //if((Flags & FLAGS_BANDS_REF_EXISTS) != 0) - относительные/расчетные полосы
        internal List<RelBandPropRawData> RelBands;  //описатели опорных полос
        //if((Flags & FLAGS_PHASE_VALUE_EXISTS) != 0) - фаза колебаний
        internal float PhaseValue;                  //фаза колебаний
        internal ValidityDataTypes PhaseValidity;   //признак достоверности фазы

        /// <summary>
        /// Field-by-field constructor. The caller must keep Flags consistent with RelBands and
        /// PhaseValue.
        /// </summary>
        internal BandRawData(UInt16 bandID, Byte valueType, UInt16 unit, Int16 bandType, float multiplier, float lowBandRange, float highBandRange, 
                                UInt16 relTachoChannelNumber, float value, UInt16 flags, List<RelBandPropRawData> relbands, float phaseValue, ValidityDataTypes phaseValidity)
        {
            BandID = bandID;
            ValueType = valueType;
            Unit = unit;
            BandType = bandType;
            Multiplier = multiplier;
            LowBandRange = lowBandRange;
            HighBandRange = highBandRange;
            RelTachoChannelNumber = relTachoChannelNumber;
            Value = value;
            Flags = flags;
            RelBands = relbands;
            PhaseValue = phaseValue;
            PhaseValidity = phaseValidity;
        }

        //конструктор структуры расчетн параметр
        internal BandRawData(ICalcParameterData param)
        {
            // A calculated parameter is written as a band with no alias, BandType -1, zero ranges
            // and no optional data. Flags stays 0.
            BandID = 0;
            ValueType = (Byte)param.Properties.ParameterValueType;
            Unit = (ushort)param.Properties.UnitType;
            BandType = -1;
            Multiplier = 0;
            LowBandRange = 0;
            HighBandRange = 0;
            RelTachoChannelNumber = 0;
            Value = param.Value;
            Flags = 0;
            RelBands = new List<RelBandPropRawData>();
            PhaseValue = 0;
            // Phase validity defaults to ValideType_Fail whenever no phase is written.
            PhaseValidity = ValidityDataTypes.ValideType_Fail;
        }

        //конструктор структуры полоса
        internal BandRawData(IBandData band)
        {
            // A band may be neither, either or both of these interfaces. The optional fields below
            // depend on which casts succeed.
            IRelativeBandData irelband = band as IRelativeBandData;
            IRemainderBandData iremband = band as IRemainderBandData;
            
            // Throws InvalidCastException if the band is not a InspectionRouteBandData.
            BandID = ((InspectionRouteBandData)band).BandID;
            ValueType = (Byte)band.Properties.ParameterValueType;
            Unit = (ushort)band.Properties.UnitType;
            BandType = (Int16)band.Properties.BandType;
            // Multiplier and tacho channel are only taken from relative bands. Every other band
            // gets 0.
            Multiplier = irelband != null ? irelband.RelProperties.Multiplier : 0;
            LowBandRange = band.Properties.LowBandRange;
            HighBandRange = band.Properties.HighBandRange;
            RelTachoChannelNumber = irelband != null ? irelband.TachoChannelNumber : (ushort)0;
            Value = band.Value;
            Flags = 0;
            RelBands = new List<RelBandPropRawData>();
            PhaseValue = 0;
            PhaseValidity = ValidityDataTypes.ValideType_Fail;
            

            // Phase is written only when a relative band has a phase that is not marked failed.
            // Otherwise the flag bit stays clear and PhaseValue stays 0.
            if (irelband != null && irelband.Phase != null &&
                irelband.Phase.Validity != ValidityDataTypes.ValideType_Fail)
            {
                Flags |= BandRawData.FLAGS_PHASE_VALUE_EXISTS;
                PhaseValue = irelband.Phase.Value;
                PhaseValidity = irelband.Phase.Validity;
            }

            // Reference bands are written only for a remainder band with at least one band. An
            // empty array leaves the flag clear and the list empty.
            if (iremband != null && iremband.Bands.Length > 0)
            {
                Flags |= BandRawData.FLAGS_BANDS_REF_EXISTS;
                foreach (IRelativeBandProperties prop in iremband.Bands)
                {
                    // Each reference band keeps its own tacho channel and relative properties, in
                    // array order.
                    RelBandPropRawData relBand = new RelBandPropRawData();
                    relBand.TachoChannelNumber = prop.TachoChannelNumber;
                    relBand.RBandProperties = prop.RelProperties;
                    RelBands.Add(relBand);
                }
            }
        }
    };

}
