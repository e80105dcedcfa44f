/*
 * Polls the SCADA facade for one device's electric-motor parameters and copies them into the data
 * object that the converter supplies. OnInitialize reads the device XML configuration, which holds
 * the channel lists and the raw receive range. For each requested shaft-center-line channel triple
 * it adds a ShaftCLED_DO entry and a matching ShaftCLRealValueConvertor at the same list position.
 * Each OnRequestData call fetches a new ParametersDO, writes the measurement time, regime,
 * protection state and bad-channel mask, and converts the selected vibration averages and
 * tachometer frequency to real values. OnGetData returns that same data object, and OnFinalize
 * does nothing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Zenledor.DomainObjects;
using Zenledor.OnlineDevices;
using Zenledor.VD_SCADA_Facade;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv.RT.SCADADrivers
{
    /// <summary>
    /// Класс для получения данных по параметрам электродвигателя системы SCADA
    /// </summary>
    internal class OperationParamsED : BaseOperation
    {
        #region Поля

        private IParamsED m_FacadeParamsED;
        private ParamsED_DO m_DataObject;
        private string m_DeviceCfg;
        /// <summary>
        /// Integer range in which SCADA transfers raw values, read from data_transfer_settings;
        /// together with each channel's limits it defines the linear scaling in every convertor.
        /// </summary>
        private int m_MinReceiveValue;
        private int m_MaxReceiveValue;
        /// <summary>
        /// Channel nodes from the device configuration; they keep their earlier values when
        /// OnInitialize gets a null converter, and every new convertor receives them.
        /// </summary>
        private XmlNodeList m_VibroChannels;
        private XmlNodeList m_TachoChannels;

        /// <summary>
        /// Kept in step with m_DataObject.DataOfCenterLines: entry i converts the values of
        /// center-line entry i, so both lists are cleared and filled together.
        /// </summary>
        private List<ShaftCLRealValueConvertor> m_ConvertorsCollection = new List<ShaftCLRealValueConvertor>();
        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор
        /// </summary>
        public OperationParamsED( string dbName, ClientHandler clientHandler, string deviceName, VDScadaFacade facade, uint deviceIndex ) :
            base( dbName, clientHandler, deviceName, deviceIndex )
        {
            m_FacadeParamsED = facade;
            m_DataObject = null;
            m_DeviceCfg = null;

            m_SCADAOperationName = ResourceLoaderStr.GetString("RTName_SCADAOperation_ParamsED");
        }

        #endregion

        #region Методы

        /// <summary>
        /// Абстрактная функция. Выполняет инициализацию операции
        /// </summary>
        protected override void OnInitialize( IAstdDevConverter pIAstdDevConverter, object varParams )
        {
            // With a null converter the data object and configuration from an earlier
            // initialization are reused.
            if (pIAstdDevConverter != null)
            {
                SetDOAndConfig(pIAstdDevConverter);
            }
            
            // Both lists are rebuilt from scratch, so repeated initialization does not append
            // duplicate center lines.
            m_DataObject.DataOfCenterLines.Clear();
            m_ConvertorsCollection.Clear();
            // Any other parameter type, or null, leaves both lists empty, so later requests fill
            // only the general motor fields.
            List<ShaftCLChannelIndexes> shaftCLChannelIndexesCollection = varParams as List<ShaftCLChannelIndexes>;
            if (shaftCLChannelIndexesCollection != null)
                foreach (var channelIndexes in shaftCLChannelIndexesCollection)
                {
                    ShaftCLED_DO data = new ShaftCLED_DO();
                    
                    data.VibroChannel1Index = channelIndexes.Vibro1Index;
                    data.VibroChannel2Index = channelIndexes.Vibro2Index;
                    data.TachoChannelIndex = channelIndexes.TachoIndex;

                    m_DataObject.DataOfCenterLines.Add(data);

                    var convertor = new ShaftCLRealValueConvertor(channelIndexes, m_VibroChannels, m_TachoChannels, m_MinReceiveValue, m_MaxReceiveValue);
                    m_ConvertorsCollection.Add(convertor);
                }
        }

        private void SetDOAndConfig(IAstdDevConverter converter)
        {
            m_DataObject = (converter as ConverterParamsED).DataObject;
            m_DeviceCfg = (converter as ConverterParamsED).DeviceCfg;

            XmlDocument doc = new XmlDocument();
            // The configuration must contain VibroChannels, TachoChannels and
            // data_transfer_settings with param_min_int and param_max_int; a missing element or
            // attribute, or a non-integer value, raises an exception.
            doc.LoadXml(m_DeviceCfg);
            XmlNode root = doc.DocumentElement;

            // Only the first VibroChannels and the first TachoChannels element are used.
            m_VibroChannels = root.SelectNodes("VibroChannels").Item(0).SelectNodes("VibroChannel");
            m_TachoChannels = root.SelectNodes("TachoChannels").Item(0).SelectNodes("TachoChannel");

            XmlNode configXMLdatatransfersetting = root.SelectNodes("data_transfer_settings").Item(0);
            m_MinReceiveValue = int.Parse(configXMLdatatransfersetting.Attributes.GetNamedItem("param_min_int").Value);
            m_MaxReceiveValue = int.Parse(configXMLdatatransfersetting.Attributes.GetNamedItem("param_max_int").Value);
        }
        

        /// <summary>
        /// Абстрактная функция. Выполняет завершение операции
        /// </summary>
        protected override void OnFinalize()
        {

        }

        /// <summary>
        /// Абстрактная функция. Выполняет запрос на получение данных от модуля
        /// </summary>
        protected override void OnRequestData( E_ASTDDEV_CMD_STEP_TYPE eCmdStep )
        {
            ParametersDO paramsED = null;

            // запрос на параметры ЭД
            try
            {
                // A new parameter set is fetched on every call whatever the command step is;
                // exceptions go to ProcessException.
                paramsED = m_FacadeParamsED.GetParameters(m_DeviceIndex);
            }
            catch( Exception ex )
            {
                ProcessException( ex );
            }


            // The general fields and the center-line values are both taken from this same
            // snapshot.
            SetEDData(paramsED);
            SetShaftCLEDData(paramsED);
        }

        private void SetEDData(ParametersDO paramsED)
        {
            // The SCADA time is marked as local and then converted to UTC file time, in
            // 100-nanosecond ticks since 1601, which is the form setTime receives.
            DateTime dt = DateTime.SpecifyKind(paramsED.DateTime, DateTimeKind.Local);

            IAstdDevParamsED_DO dataObjectIntf = this.m_DataObject as IAstdDevParamsED_DO;

            dataObjectIntf.setTime(dt.ToFileTimeUtc()); // время измерений
            dataObjectIntf.setRegime((int)paramsED.AssetRegime); // признак режима
            dataObjectIntf.setVibroProtection((int)paramsED.AssetState); // состояние защиты по виброканалам
            dataObjectIntf.setBadChannelMask((uint)paramsED.BadVibroChannelsMask); // маска неисправных каналов
        }

        private void SetShaftCLEDData(ParametersDO paramsED)
        {
            // Index i addresses both the center-line entry and its convertor, which relies on
            // OnInitialize having filled the two lists in the same order.
            for (int i = 0; i < m_DataObject.DataOfCenterLines.Count; i++)
            {
                var data = m_DataObject.DataOfCenterLines[i];
                int indexVibro1 = data.VibroChannel1Index;
                int indexVibro2 = data.VibroChannel2Index;
                int indexTacho = data.TachoChannelIndex;

                // An entry with any negative channel index is skipped and keeps its previous
                // values.
                if (indexVibro1 < 0 || indexVibro2 < 0 || indexTacho < 0)
                    continue;

                // The raw average is chosen by the Number read from that channel's Average node in
                // the configuration.
                FloatParam vibro1 = GetVibroData(paramsED, indexVibro1, m_ConvertorsCollection[i].IndexForAverageInVibroChannel1Data);
                FloatParam vibro2 = GetVibroData(paramsED, indexVibro2, m_ConvertorsCollection[i].IndexForAverageInVibroChannel2Data); 
                FloatParam tacho = GetTachoData(paramsED, indexTacho);

                data.VibroChannel1Mean.Value = m_ConvertorsCollection[i].GetVibro1RealValue(vibro1.Value);
                data.VibroChannel2Mean.Value = m_ConvertorsCollection[i].GetVibro2RealValue(vibro2.Value);
                data.TachoChannelMean.Value = m_ConvertorsCollection[i].GetTachoRealValue(tacho.Value);

                // Validity is copied unchanged from SCADA, so a NaN fallback value arrives marked
                // UninitializeAll.
                data.VibroChannel1Mean.Validity = vibro1.Validity;
                data.VibroChannel2Mean.Validity = vibro2.Validity;
                data.TachoChannelMean.Validity = tacho.Validity;
            }
        }

        private FloatParam GetVibroData(ParametersDO paramsED, int indexChannel, int indexValue)
        {
            // The channel index addresses VibroIns directly; inside it, the first parameter whose
            // Number equals indexValue is returned.
            var vibroInParams = paramsED.VibroIns[indexChannel].Params;
            foreach (var vibroInParam in vibroInParams)
            {
                if (vibroInParam.Number == indexValue)
                    return vibroInParam.Param;
            }
            return CreateUnknownFloatParam();
        }

        private FloatParam CreateUnknownFloatParam()
        {
            // NaN with UninitializeAll validity marks a value that SCADA did not supply; the event
            // status stays normal.
            return new FloatParam
            {
                Value = float.NaN, 
                EventStatus = EventStatusTypes.EventStatusNormal, 
                Validity = ValidityDataTypes.UninitializeAll
            };
        }

        private FloatParam GetTachoData(ParametersDO paramsED, int indexChannel)
        {
            FloatParam[] freqs = paramsED.Freqs;
            // The index is checked against the array bounds, so an index outside Freqs yields the
            // unknown parameter instead of an exception.
            return (freqs.GetLowerBound(0) <= indexChannel && indexChannel <= freqs.GetUpperBound(0)) ? freqs[indexChannel] : CreateUnknownFloatParam();
        }

        /// <summary>
        /// Абстрактная функция. Выполняет получение данных от модуля
        /// </summary>
        protected override void OnGetData( out object ppUnk )
        {
            // The same object is returned on every call, holding whatever the last OnRequestData
            // wrote.
            ppUnk = m_DataObject; // отправляется в клиента класс DataObject 
        }

        #endregion
    }
}
