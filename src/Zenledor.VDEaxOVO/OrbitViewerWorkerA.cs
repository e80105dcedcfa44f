using System;
using System.Collections.Generic;

using VO_DomainObjects;
using VO_DataObjects;

using Zenledor.VDEConnectivity;
using Zenledor.VDEHModel;
using Zenledor.DomainObjects;
using ASTD_OVOLib;

namespace Zenledor.VDEaxOVO
{
    /// <summary>
    /// Класс управления активным контрлом OrbitViewer, для начальной обработки
    /// </summary>
    public class OrbitViewerWorkerA : OrbitViewerWorkerBase
    {
        /// <summary>
        /// Метод устаналивает параметры GUI модуля орбиты
        /// </summary>
        public void SetupGUI()
        {
            IOrbitVO_Config config = null;
            try
            {
                // Установить язык графического интерфейса
                SetupLanguage();
                config = m_ViewObject.Configuration();
                config.EnableDragDropAdd(false);
                config.EnableDragDropDelete(false);
                // Minimum wave width is a third of the control's current width, so SetupGUI must
                // run after the control has been sized; for example, a 900 px control gives 300.
                config.SetMinWaveWidth(ActiveX.Width / 3);
            }
            finally
            {
                if (config != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(config);
            }
        }

        /// <summary>
        /// Метод загружает данные в контрол
        /// </summary>
        /// <param name="pointNode"></param>
        /// <param name="orbitDO"></param>
        public void LoadOrbit(PointNode pointNode, OrbitPointDataDO orbitDO)
        {
            // Wave slot 1 holds the X channel's data and slot 2 the Y channel's. A channel with
            // any other direction reuses the previous slot, or -1 if it comes first.
            int waveDataIdx = -1;
            IAstdDict_Orbit2 orbit = new CoAstdDict_OrbitClass();
            LoadPointAndWaveConfig(pointNode, orbitDO.OrbitData.Keys, orbit);
            foreach (Guid chId in orbitDO.OrbitData.Keys) {
                ChannelNode chNode = pointNode.ModelPoint.Channels[chId];
                switch (chNode.ChProperties.Direction) {
                    case DirectionTypes.DT_FUTURE_X:
                    case DirectionTypes.DT_PAST_X:
                        waveDataIdx = 1;
                        break;
                    case DirectionTypes.DT_FUTURE_Y:
                    case DirectionTypes.DT_PAST_Y:
                        waveDataIdx = 2;
                        break;
                }
                SignalChannelDataDO signalDO = orbitDO.OrbitData[chId];
                IAstdDict_DataAttributes dataAttr = new CoAstdDict_DataAttributesClass();
                dataAttr.DataTime = signalDO.InspectionHandler.InspectionTime;
                IAstdDict_DataArray2 waveData = new CoAstdDict_DataArrayClass();
                waveData.Attributes = dataAttr;
                // Passes the first element by ref as the start of the buffer, so an empty WaveData
                // array throws IndexOutOfRangeException.
                waveData.SetDataFloat(signalDO.WaveData.Length, ref signalDO.WaveData[0]);
                orbit.set_WaveData(waveDataIdx, waveData);
                // Rotation speeds and sync waves are taken only from the X channel.
                if (waveDataIdx == 1) {
                    LoadRotationValues(pointNode, signalDO, orbit);
                    LoadSynchroWaves(signalDO, orbit);
                }
            }
            // load data to viewer...
            IOrbitVO_Data data = null;
            try
            {
                data = m_ViewObject.Data();
                data.Load(orbit);
            } finally
            {
                if (data != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(data);
            }
        }

        /// <summary>
        /// Метод загружает параметры сигнала и точки в виртуальный орбитограф
        /// </summary>
        /// <param name="pointNode"></param>
        /// <param name="orbitChannels"></param>
        /// <param name="orbit"></param>
        private static void LoadPointAndWaveConfig(PointNode pointNode, 
            ICollection<Guid> orbitChannels, IAstdDict_Orbit2 orbit)
        {
            IAstdDict_PointProp2 ovoPoint = new CoAstdDict_PointPropClass();
            InitOvoPoint(ovoPoint, pointNode, orbitChannels);
            orbit.Point = ovoPoint;
            IAstdDict_WaveProp2 ovoWave = new CoAstdDict_WavePropClass();
            // Wave properties come from the first channel only, so all orbit channels are assumed
            // to share one signal configuration. An empty key set fails here.
            IEnumerator<Guid> enChIDs = orbitChannels.GetEnumerator();
            enChIDs.MoveNext();
            ISignalParameterNode model = pointNode.ModelPoint.Channels[enChIDs.Current].Signal;
            // If the signal is not a WaveNode, null is passed to InitOvoWave, which throws on it.
            WaveNode waveNode = model as WaveNode;
            InitOvoWave(ovoWave, waveNode);
            orbit.WaveProperties = ovoWave;
        }

        /// <summary>
        /// Метод загружает данные о частоте вращения и типе единиц измерения в орбитографафе
        /// </summary>
        /// <param name="pointNode"></param>
        /// <param name="signalDO"></param>
        /// <param name="orbit"></param>
        private static void LoadRotationValues(PointNode pointNode, SignalChannelDataDO signalDO,
                                                IAstdDict_Orbit2 orbit)
        {
            IAstdCommon_ObjectRefArray runSpeedsData = new AstdCommon_ObjectRefArray_DOClass();
            foreach (SignalRotationDataDO runSpeedData in signalDO.RotationDatas)
            {
                IAstdDict_Parameter runSpeed = new CoAstdDict_ParameterClass();
                // Each tacho point number must exist in the machine's tacho points, or the indexer
                // fails.
                InitOvoRunSpeed(runSpeed, pointNode.ParentMachineModelNode.TachoPoints[runSpeedData.TachoPointNumber]);
                runSpeed.ParamData = runSpeedData.Value;
                runSpeedsData.Add(runSpeed);
            }
            // RunSpeedsData is assigned only when there is at least one speed; otherwise it is
            // left unset.
            if (runSpeedsData.GetCount() > 0)
            {
                orbit.RunSpeedsData = runSpeedsData;
            }
        }

        /// <summary>
        /// Метод загружает синхронизированные данные в орбитограф
        /// </summary>
        /// <param name="signalDO"></param>
        /// <param name="orbit"></param>
        private static void LoadSynchroWaves(SignalChannelDataDO signalDO, IAstdDict_Orbit2 orbit)
        {
            // Sync data slots are 1-based, in the order the sync waves are enumerated.
            int i = 1;
            foreach (SynchroWaveDO syncWave in signalDO.SynchroWaves)
            {
                IAstdDict_SynhroWave_Data waveData = new CoAstdDict_SynhroWave_DataClass();
                waveData.TachoNum = syncWave.TachoPointNumber;
                waveData.Resolution = (int)syncWave.SynchroWaveData.Resolution;
                VO_DomainObjects.IOLEIntArray waveValues = (VO_DomainObjects.IOLEIntArray)new IntArrayClass();
                LoadUIntArray(syncWave.SynchroWaveData.Values, waveValues);
                waveData.Val = waveValues;
                orbit.set_SyncData(i++, waveData);
            }
        }
    }
}
