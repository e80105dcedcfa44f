/*
 * Builds orbit comparison data from the currently open database. For each requested orbit it
 * resolves the first wave's inspection and measurement path, walks the loaded node tree down to
 * the point, and packs the horizontal and vertical channel waves into an OrbitTransferDO.
 * CompareDataSourceBase captures the analysis controller, the root node and its identifier once,
 * at construction, and supplies the tree walk. The flow runs from GetOrbitData(set) to the public
 * MakeOrbitTransferDO(Guid, SignalOrbitPoint) and then to the private
 * MakeOrbitTransferDO(OrbitPointDataDO, PointNode). Descriptors that name another data source are
 * ignored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zenledor.DomainObjects;
using Zenledor.VDECompare;
using Zenledor.VDEConnectivity;
using Zenledor.VDEHModel;
using Zenledor.VDEAppControllers;
using Zenledor.VDEReports;

namespace Zenledor.VDE
{
    abstract class CompareDataSourceBase
    {
        /// <summary>
        /// Used for all data queries; it is built over the connection controller that is current at
        /// construction time.
        /// </summary>
        protected readonly AnalysisModeController m_DatabaseAC;
        protected readonly DatabaseNode m_DatabaseNode;
        /// <summary>
        /// Compared with each descriptor's DataSource to pick the descriptors this instance serves,
        /// and stamped into each built result.
        /// </summary>
        protected readonly Guid m_DatabaseId;

        /// <summary>
        /// Reads MainForm's current connection and root node, so an instance must be created while
        /// a database is open, and it keeps those references afterwards.
        /// </summary>
        protected CompareDataSourceBase()
        {
            m_DatabaseAC = new AnalysisModeController(MainForm.CurConnectController);
            m_DatabaseNode = MainForm.TheForm.CurrentDBRootNode;
            m_DatabaseId = m_DatabaseNode.Identifier;
        }

        /// <summary>
        /// Walks organization, plant, workshop (searched through nested divisions), machine,
        /// element and model-element point, each by an indexed lookup on the loaded tree with the
        /// matching id from the path.
        /// </summary>
        protected PointNode FindPointNode(DataPathDO pathIds)
        {
            OrganizationNode orgNode = m_DatabaseNode.Organizations[pathIds.OrganizationId];
            PlantNode plantNode = orgNode.Plants[pathIds.PlantId];
            WorkShopNode wshNode = FindWorkshop(plantNode.DivisionsAndWorkShops, pathIds.WorkShopId);
            MachineNode machineNode = wshNode.Machines[pathIds.MachineId];
            MachineElementNode elementNode = machineNode.MachineElements[pathIds.ElementId];
            PointNode pointNode = elementNode.ModelElement.Points[pathIds.PointId];

            return pointNode;
        }

        /// <summary>
        /// Depth-first search. A direct lookup by id is accepted only if the node is a
        /// WorkShopNode; otherwise the method recurses into every DivisionNode child in order and
        /// returns the first match, or null.
        /// </summary>
        protected static WorkShopNode FindWorkshop(DivisionsAndWorkShopsNode dw, Guid id)
        {
            WorkShopNode wshNode = dw[id] as WorkShopNode;
            if (wshNode != null)
            {
                return wshNode;
            }

            // The int indexer is walked from 1 to Count inclusive, so this collection is indexed
            // from 1 here.
            for (int i = 1; i <= dw.Count; i++)
            {
                if (dw[i] is DivisionNode)
                {
                    wshNode = FindWorkshop(((DivisionNode)dw[i]).DivisionsAndWorkShops, id);
                    if (wshNode != null)
                    {
                        return wshNode;
                    }
                }
            }
            return null;
        }
    }

    class CompareOrbitDataSource : CompareDataSourceBase, ICompareOrbitDataSource
    {
        public CompareOrbitDataSource()
        {
        }

        /// <summary>
        /// Wraps one descriptor in a set, runs the batch overload and returns its first result. The
        /// result is null when the descriptor belongs to another data source or nothing was built.
        /// </summary>
        public void GetOrbitData(OrbitDescriptor od, out OrbitTransferDO odo)
        {
            DescriptorSet<OrbitDescriptor> odDS = new DescriptorSet<OrbitDescriptor>(1);
            odDS.Add(od);

            IEnumerable<OrbitTransferDO> odoEnum;
            this.GetOrbitData(odDS, out odoEnum);

            odo = null;
            foreach (OrbitTransferDO odo2 in odoEnum)
            {
                odo = odo2;
                break;
            }
        }

        public void GetOrbitData(DescriptorSet<OrbitDescriptor> odSet, out IEnumerable<OrbitTransferDO> odoList)
        {
            List<OrbitTransferDO> result = new List<OrbitTransferDO>();
            // Assigned before any early return, so an early return still hands back an empty list.
            odoList = result;

            List<Guid[]> wavesList = new List<Guid[]>(odSet.Count);

            foreach (OrbitDescriptor od in odSet)
            {
                if (od.DataSource == m_DatabaseId)
                {
                    // Only the descriptor's wave ids are kept; the first of them identifies the
                    // orbit below.
                    wavesList.Add(od.Waves);
                }
            }

            if (wavesList.Count == 0)
            {
                return;
            }

            Guid[] arWaveDataId = new Guid[wavesList.Count];

            //—писок сигнальных  h-осциллограмм
            for (var i = 0; i < wavesList.Count; i++)
            {
                arWaveDataId[i] = wavesList[i][0];
            }

            //ѕолучение времени сигнальных  осциллограмм  и путей до точек измерени€ в одном контексте
            SignalChannelDataDO[] arChannelWaveData = m_DatabaseAC.GetSignalChannelDatas(
                                                    arWaveDataId,
                                                    SignalTypes.SimpleWave);

            // Both lookups must return one entry per requested wave. Any shortfall aborts the
            // whole batch with a localized error instead of returning partial results.
            if (arChannelWaveData.Length != arWaveDataId.Length)
                throw (new Exception(ResourceLoaderStr.GetString("CompareWindow_OrbitMissed")));

            DataPathDO[] arDataPath = m_DatabaseAC.GetSignalDataPath(arWaveDataId);

            if (arDataPath.Length != arWaveDataId.Length)
                throw (new Exception(ResourceLoaderStr.GetString("CompareWindow_OrbitMissed")));

            // Entries are matched by DataId, not by position. A wave without an inspection id or a
            // path is skipped, so the result can be shorter than the input.
            for (var i = 0; i < arWaveDataId.Length; i++)
            {
                //ѕоиск Id пути до точки по Id осциллограммы
                var idInsp = Guid.Empty;
                for (var j = 0; j < arChannelWaveData.Length; j++)
                {
                    if (arChannelWaveData[j].DataId == arWaveDataId[i])
                    {
                        idInsp = arChannelWaveData[j].InspectionHandler.InspectionId;
                        break;
                    }
                }

                if (idInsp == Guid.Empty) continue;

                DataPathDO arFoundPoint = null;
                for (var j = 0; j < arDataPath.Length; j++)
                {
                    if (arDataPath[j].DataId == arWaveDataId[i])
                    {
                        arFoundPoint = arDataPath[j];
                        break;
                    }
                }

                if (arFoundPoint != null)
                {
                    var csv = new SignalOrbitPoint(FindPointNode(arFoundPoint));

                    var odo = MakeOrbitTransferDO(idInsp, csv);
                    if (odo != null) result.Add(odo);
                }
            }
        }

        /// <summary>
        /// Returns null as soon as any channel has a direction other than horizontal, axial,
        /// vertical or radial, which drops the whole orbit. Horizontal and axial fill the Horz
        /// slot, and vertical and radial fill the Vert slot. A later channel mapped to the same
        /// slot replaces the earlier wave.
        /// </summary>
        private OrbitTransferDO MakeOrbitTransferDO(OrbitPointDataDO orbitDO, PointNode pointNode)
        {
            OrbitTransferDO odo = new OrbitTransferDO();
            odo.OrbitDescriptor.DataSource = m_DatabaseId;

            // Set Point Info
            WaveOrbitCompareTransferDOHelper.InitMachinePointInfo(odo.Point, pointNode);

            foreach (Guid chId in orbitDO.OrbitData.Keys)
            {
                int chIndex = -1;
                ChannelNode chNode = pointNode.ModelPoint.Channels[chId];
                switch (chNode.ChProperties.Direction)
                {
                    case DirectionTypes.Horizontal:
                    case DirectionTypes.Axial:
                        chIndex = (int)OrbitDescriptor.EnumOrbitDir.Horz;
                        break;
                    case DirectionTypes.Vertical:
                    case DirectionTypes.Radial:
                        chIndex = (int)OrbitDescriptor.EnumOrbitDir.Vert;
                        break;
                    default:
                        // Иначе - всё равно. Дальше искать не надо.
                        return null;
                }

                // This code was moved to WaveOrbitCompareTransferDOHelper class.
                // But for some reasons if this method was not executed then TachoRate became
                // equal to 1 always which is wrong.
                WaveOrbitCompareTransferDOHelper.InitChannelInfoProp(
                    odo.Channels[chIndex], chNode as VibroChannelNode);

                SignalChannelDataDO sigChData = orbitDO.OrbitData[chId];
                odo.OrbitDescriptor.Waves[chIndex] = sigChData.DataId;
                odo.Channels[chIndex].Wave.WaveData = new WaveData();
                odo.Channels[chIndex].Wave.WaveData.AsFloat = sigChData.WaveData;

                // Inspection time and tachometer readings are taken only from the horizontal
                // channel.
                if (chIndex == (int)OrbitDescriptor.EnumOrbitDir.Horz)
                {
                    odo.DateTime = sigChData.InspectionHandler.InspectionTime;
                    foreach (SignalRotationDataDO rotData in sigChData.RotationDatas)
                    {
                        WaveOrbitTransferBaseDO.RotationInfo rotationInfo =
                            new WaveOrbitTransferBaseDO.RotationInfo();
                        // Заполняем информацию по каждому тахометру сигнала
                        rotationInfo.RotationNumber = rotData.TachoPointNumber;
                        rotationInfo.RotationValue = rotData.Value;
                        rotationInfo.RotationName = pointNode.ParentMachineModelNode.TachoPoints[rotData.TachoPointNumber].NodeName;
                        // There is no break, so when several synchro waves share the tachometer
                        // number, the last one wins.
                        foreach (SynchroWaveDO sw in sigChData.SynchroWaves)
                        {
                            if (sw.TachoPointNumber == rotData.TachoPointNumber)
                            {
                                rotationInfo.SynchroWaveData = sw.SynchroWaveData;
                            }
                        }
                        odo.RotationInfoCollection.Add(rotationInfo);
                    }
                }
            }
            return odo;
        }

        /// <summary>
        /// Element points are read with GetOrbitPointData and other points with
        /// GetOrbitORTPointData. Only the first returned entry is used, so the query must yield at
        /// least one.
        /// </summary>
        public OrbitTransferDO MakeOrbitTransferDO(Guid orbitInspId, SignalOrbitPoint point)
        {
            List<OrbitPointDataDO> lstOrbitPoints;
            List<Guid> liId = new List<Guid>();
            liId.Add(orbitInspId);
            
            if(point.AsElementPoint != null)
            {
                
                lstOrbitPoints = m_DatabaseAC.GetOrbitPointData(liId,
                                                                point.CommonPoint.Identifier);
            }
            else
            {
                lstOrbitPoints = m_DatabaseAC.GetOrbitORTPointData(liId,
                                                                   point.CommonPoint.Identifier);
            }
            OrbitTransferDO odo = MakeOrbitTransferDO(lstOrbitPoints[0], point.CommonPoint);
            // For non-element points, the data source id stamped by the private overload is
            // cleared to Guid.Empty.
            if (point.AsElementPoint == null && odo != null)
            {
                odo.OrbitDescriptor.DataSource = Guid.Empty;
            }
            return odo;

        }

    }
}
