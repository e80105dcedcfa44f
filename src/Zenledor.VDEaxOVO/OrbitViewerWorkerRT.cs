/*
 * Drives the orbit viewer in real-time mode. SetupMode restores the shared view properties.
 * LoadOrbit builds one orbit object from the point's synchro group, the given wave node, the wave
 * arrays of the listed hardware channels, and per-tacho run speeds and sync waves, then hands it
 * to the control's Data interface. Tacho hardware indices are found by matching identifiers, and
 * the OrbitDO dictionaries are looked up by those indices plus one.
 */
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
    /// Класс управления активным контрлом OrbitViewer, для реального времени
    /// </summary>
    public class OrbitViewerWorkerRT : OrbitViewerWorkerBase
    {
        /// <summary>
        /// Метод устаналиавливает настройки GUI для работы в режиме реального времени
        /// </summary>
        public void SetupMode()
        {
            // Real-time mode only needs the saved view properties restored.
            LoadViewProp();
        }

        /// <summary>
        /// Метод загружает данные в контрол
        /// </summary>
        /// <param name="pointNode"></param>
		/// <param name="syncroId"></param>
        /// <param name="waveNode"></param>
        /// <param name="tachoPoints"></param>
        /// <param name="orbitChannels"></param>
        /// <param name="orbitDO"></param>
		public void LoadOrbit(PointNode pointNode, int syncroId, WaveNode waveNode, 
			Dictionary<UInt16, PointNode> tachoPoints, UInt16[] orbitChannels, OrbitDO orbitDO)
		{
            // The Data interface is obtained only at the end, so if building the orbit throws,
            // nothing is loaded and there is nothing to release.
            IOrbitVO_Data data = null;
            try
            {
                IAstdDict_Orbit2 viewOrbit = new CoAstdDict_OrbitClass();
                // Point Settings
                IAstdDict_PointProp2 ovoPoint = new CoAstdDict_PointPropClass();
                // Point directions and azimuths come from every channel of the synchro group, not
                // just from the channels listed in orbitChannels.
                List<Guid> syncroList = pointNode.ModelPoint.Channels.GetSyncroGroup(syncroId);
                InitOvoPoint(ovoPoint, pointNode, syncroList);
                viewOrbit.Point = ovoPoint;
                // Wave Settings
                IAstdDict_WaveProp2 ovoWave = new CoAstdDict_WavePropClass();
                InitOvoWave(ovoWave, waveNode);
                viewOrbit.WaveProperties = ovoWave;
                // Orbit Data
                LoadOvoWaveData(viewOrbit, orbitChannels, orbitDO);
                // Load RunSpeed Assoc Data and Sync Data
                LoadOvoSyncWaveData(viewOrbit, pointNode.ParentMachineModelNode.TachoPoints,
                    tachoPoints, orbitDO);
                // Load to viewer
                data = m_ViewObject.Data();
                data.Load(viewOrbit);
            } finally {
                if (data != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(data);
            }
        }

        /// <summary>
        /// Метод загружает сигналы колебаний в структуру данных
        /// </summary>
        /// <param name="ovoOrbit"></param>
        /// <param name="orbitChannels"></param>
        /// <param name="orbit"></param>
        private static void LoadOvoWaveData(IAstdDict_Orbit2 ovoOrbit, UInt16[] orbitChannels, OrbitDO orbit)
        {
            // The slot follows array order rather than channel direction: entry 0 goes to wave
            // slot 1 and entry 1 to wave slot 2.
            for (int i = 0; i < orbitChannels.Length; i++)
            {
                IAstdDict_DataAttributes waveAttr = new CoAstdDict_DataAttributesClass();
                waveAttr.DataTime = orbit.DateTime;
                IAstdDict_DataArray2 dataArr = new CoAstdDict_DataArrayClass();
                dataArr.Attributes = waveAttr;
                // Waves are keyed by hardware channel number plus one; for example, orbitChannels
                // {0, 3} reads keys 1 and 4. A missing key throws.
                UInt16 id = (UInt16)(orbitChannels[i] + 1);
                float[] waveArr = orbit.Wave[id];
                // An empty wave array throws here, because the first element is passed by
                // reference.
                dataArr.SetDataFloat(waveArr.Length, ref waveArr[0]);
                ovoOrbit.set_WaveData(i + 1, dataArr);
            }
        }

        /// <summary>
        /// Метод загружает синхронизированные данные и значения скорости вращения в структуру данных
        /// </summary>
        /// <param name="ovoOrbit"></param>
        /// <param name="machineTachoPoints"></param>
        /// <param name="tachoPoints"></param>
        /// <param name="orbit"></param>
        private static void LoadOvoSyncWaveData(IAstdDict_Orbit2 ovoOrbit, PointsNode machineTachoPoints, 
            Dictionary<UInt16, PointNode> tachoPoints, OrbitDO orbit)
        {
            // One run-speed entry is made for each machine tacho point, whether or not it matches
            // a hardware tacho.
            IAstdCommon_ObjectRefArray runSpeedsData = new AstdCommon_ObjectRefArray_DOClass();

            // Sync slots are numbered from 1 and advance only for tachos that actually have a sync
            // wave.
            int i = 1;
            foreach (PointNode pointNode in machineTachoPoints.PointNodes)
            {
                MachinePoint machinePoint = pointNode.Properties;

                // Инициализировать скорость вращения
                IAstdDict_Parameter runSpeed = new CoAstdDict_ParameterClass();
                InitOvoRunSpeed(runSpeed, pointNode);

                #region Синхронизированные данные

                ushort? hwIndex = null;
                // The first hardware tacho whose point identifier matches supplies the hardware
                // index.
                foreach (KeyValuePair<UInt16, PointNode> pair in tachoPoints)
                {
                    if (machinePoint.Identifier == pair.Value.Properties.Identifier)
                    {
                        hwIndex = pair.Key;
                        break;
                    }
                }
                if (hwIndex != null)
                {
                    float frequency;
                    // Frequencies, unit types and sync waves are all keyed by hardware index plus
                    // one; hardware index 2 reads key 3.
                    if (orbit.RotationFrequencies.TryGetValue((ushort)(hwIndex + 1), out frequency))
                    {
                        UnitTypes unitType;
                        if (orbit.TachoChannelUnitTypes.TryGetValue((ushort)(hwIndex + 1), out unitType)
                            && unitType == UnitTypes.UT_FREQUENCY_RPM)
                        {
                            // RPM is converted to hertz; for example, 1500 RPM becomes 25. Without
                            // a unit entry, the value is used as it is.
                            frequency /= 60.0f;
                        }
                        // When there is no frequency for the tacho, ParamData is left unset.
                        runSpeed.ParamData = frequency;
                    }
                    SyncWaveData data;
                    if (orbit.SyncWave.TryGetValue((ushort)(hwIndex + 1), out data)) {
                        IAstdDict_SynhroWave_Data syncWave = new CoAstdDict_SynhroWave_DataClass();
                        // The tacho number sent is the machine point's number, not the hardware
                        // index.
                        syncWave.TachoNum = machinePoint.Number;
                        syncWave.Resolution = (int)data.Resolution;

                        VO_DomainObjects.IOLEIntArray waveValues = (VO_DomainObjects.IOLEIntArray)new IntArrayClass();
                        LoadUIntArray(data.Data, waveValues);
                        syncWave.Val = waveValues;
                        ovoOrbit.set_SyncData(i++, syncWave);
                    }
                }
                #endregion
                runSpeedsData.Add(runSpeed);
            }
            // Run speeds are attached only when the machine has at least one tacho point.
            if (runSpeedsData.GetCount() > 0)
            {
                ovoOrbit.RunSpeedsData = runSpeedsData;
            }
        }
    }
}
