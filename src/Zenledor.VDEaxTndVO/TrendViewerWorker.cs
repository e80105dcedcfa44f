/*
 * Each class binds a trend viewer to one kind of structure-tree node: a single monitoring formula,
 * all of a machine's formulas, a machine family, a machine's regime parameters, one point channel,
 * or a point's regime parameter. The caller builds a worker with a connection controller and then
 * calls InitDataForFamilyForming. That method casts and checks the node, asks the inherited m_amc
 * for the trend data, stores it in the inherited m_trendsFDDO, and calls OnAfterLoadFamily with
 * the requested time range. The overrides read the node stored during initialization to supply the
 * display name and owning machine, and some adjust control settings.
 */
using System;
using System.Collections.Generic;

using Zenledor.VDECommon;
using Zenledor.VDEAppControllers;
using Zenledor.VDETndVO;
using Zenledor.VDEHModel;
using Zenledor.DomainObjects;

namespace Zenledor.VDEaxTndVO
{
    /// <summary>
    /// Worker for a single monitoring formula, whose trends are shown in a single-trend layout.
    /// </summary>
    public class TrendViewerWorkerFormula : TrendViewerWorkerBase
    {
        /// <summary>
        /// Null until InitDataForFamilyForming runs, and still null after it if the passed node was
        /// not a formula node.
        /// </summary>
        private MonitoringFormulaNode m_monFormula = null;

        public TrendViewerWorkerFormula(VDEConnectionController connController)
            : base(connController)
        {
        }

        /// <summary>
        /// Returns false without loading anything when the node is not a MonitoringFormulaNode or
        /// its model has no parent machine. Otherwise it loads the formula's data by machine and
        /// formula identifiers and returns true.
        /// </summary>
        public bool InitDataForFamilyForming(StructNode structNode,
                                             DateTime beginDateTime, DateTime endDateTime)
        {
            m_monFormula = structNode as MonitoringFormulaNode;
            if (null == m_monFormula)
                return false;

            MachineNode machine = m_monFormula.ParentMachineModel.ParentMachine;
            if (null == machine)
                return false;

            m_trendsFDDO = m_amc.GetMachineFormula(machine.MachineProperties.Identifier,
                                                         m_monFormula.MFProperties.Identifier);

            // Called only after m_trendsFDDO holds the newly loaded data, and forwards the
            // requested time range.
            OnAfterLoadFamily(beginDateTime, endDateTime);

            return true;
        }

        #region Override ---------------------------------
        /// <summary>
        /// Keeps all base settings, then switches the control to a single-trend layout.
        /// </summary>
        protected override void SetBaseUserProp(VdeTndVO control)
        {
            base.SetBaseUserProp(control);
            control.SingleTrendLayout = true;
        }

        /// <summary>
        /// Reads m_monFormula, so it depends on an earlier successful InitDataForFamilyForming. The
        /// name shown is the formula node's own name.
        /// </summary>
        protected override void GetFamilyDescription(out string name, out MachineNode machineNode)
        {
            name = m_monFormula.NodeName;
            machineNode = m_monFormula.ParentMachine;
        }
        #endregion Override ------------------------------
    }

    /// <summary>
    /// Worker for all formulas of one machine, loaded together as one family.
    /// </summary>
    public class TrendViewerWorkerFormulas : TrendViewerWorkerBase
    {
        private MonitoringFormulasNode m_monFormulasNode = null;

        public TrendViewerWorkerFormulas(VDEConnectionController connController)
            : base(connController)
        {
        }

        /// <summary>
        /// Fails when the node is not a MonitoringFormulasNode or no parent machine is reached
        /// through its model. The data request needs only the machine identifier.
        /// </summary>
        public bool InitDataForFamilyForming(StructNode structNode,
                                             DateTime beginDateTime, DateTime endDateTime)
        {
            m_monFormulasNode = structNode as MonitoringFormulasNode;
            if (null == m_monFormulasNode)
                return false;

            MachineNode machine = m_monFormulasNode.ParentMachineModel.ParentMachine;
            if (null == machine)
                return false;

            m_trendsFDDO = m_amc.GetMachineFormulas(machine.MachineProperties.Identifier);

            OnAfterLoadFamily(beginDateTime, endDateTime);

            return true;
        }

        #region Override ---------------------------------
        protected override void GetFamilyDescription(out string name, out MachineNode machineNode)
        {
            name = m_monFormulasNode.NodeName;
            machineNode = m_monFormulasNode.ParentMachine;
        }
        #endregion Override ------------------------------
    }

    /// <summary>
    /// Worker for one family of a machine; its trend control hides the check boxes.
    /// </summary>
    public class TrendViewerWorkerMachine : TrendViewerWorkerBase
    {
        private MachineNode m_machNode = null;
        /// <summary>
        /// Guid.Empty means no particular family is chosen, so the description falls back to the
        /// machine name.
        /// </summary>
        private Guid m_familyID = Guid.Empty;

        public TrendViewerWorkerMachine(VDEConnectionController connController)
            : base(connController)
        {
        }

        public bool InitDataForFamilyForming(StructNode structNode, Guid familyID,
                                             DateTime beginDateTime, DateTime endDateTime,
                                             NamesPointsShowModes smPointName)
        {
            m_machNode = structNode as MachineNode;
            // Stored before the null check, so the identifier is kept even when the call returns
            // false.
            m_familyID = familyID;

            if (null == m_machNode)
                return false;

            // The point-name show mode is passed straight through to the data request.
            m_trendsFDDO = m_amc.GetFamilyParameters(m_machNode.MachineProperties.Identifier,
                                                     familyID, smPointName);

            OnAfterLoadFamily(beginDateTime, endDateTime);

            return true;
        }

        #region Override ---------------------------------
        protected override void SetBaseUserProp(VdeTndVO control)
        {
            base.SetBaseUserProp(control);
            control.TrendControl.ShowCheckBoxes = false;
        }

        /// <summary>
        /// Searches the model machine's families by identifier. With Guid.Empty, or when no family
        /// matches, the name stays the machine node name. For example, a family named "Bearings"
        /// with a matching identifier gives the name "Bearings". The loop does not stop at a match,
        /// so the last matching family wins.
        /// </summary>
        protected override void GetFamilyDescription(out string name, out MachineNode machineNode)
        {
            MachineModelNode modelMachNode = m_machNode.ModelMachine;
            FamiliesNode families = modelMachNode.Families;

            name = m_machNode.NodeName;
            
            if (m_familyID != Guid.Empty)
                foreach (KeyValuePair<Guid, FamilyNode> pair in families)
                {
                    FamilyNode family = pair.Value;

                    if (family.FProperties.Identifier == m_familyID)
                        name = family.FProperties.Name;
                }

            machineNode = m_machNode;
        }
        #endregion Override ------------------------------
    }

    /// <summary>
    /// Worker for the regime parameters of one machine.
    /// </summary>
    public class TrendViewerWorkerParams : TrendViewerWorkerBase
    {
        private MachineParametersNode m_machParsNode = null;

        public TrendViewerWorkerParams(VDEConnectionController connController)
            : base(connController)
        {
        }

        /// <summary>
        /// Fails when the node is not a MachineParametersNode or it has no parent machine.
        /// </summary>
        public bool InitDataForFamilyForming(StructNode structNode,
                                             DateTime beginDateTime, DateTime endDateTime)
        {
            m_machParsNode = structNode as MachineParametersNode;
            if (null == m_machParsNode)
                return false;

            MachineNode machine = m_machParsNode.ParentMachine;
            if (null == machine)
                return false;

            m_trendsFDDO = m_amc.GetRegimeParameters(machine.MachineProperties.Identifier);

            OnAfterLoadFamily(beginDateTime, endDateTime);

            return true;
        }

        #region Override ---------------------------------
        protected override void GetFamilyDescription(out string name, out MachineNode machineNode)
        {
            name = m_machParsNode.NodeName;
            machineNode = m_machParsNode.ParentMachine;
        }
        #endregion Override ------------------------------
    }

    /// <summary>
    /// Worker for one point together with one channel setting.
    /// </summary>
    public class TrendViewerWorkerPoint : TrendViewerWorkerBase
    {
        private PointNode m_pointNode = null;
        private Guid m_channelSettingID;

        public TrendViewerWorkerPoint(VDEConnectionController connController)
            : base(connController)
        {
        }

        /// <summary>
        /// Unlike the other workers, it takes a typed PointNode, has no early-return path, and
        /// always returns true.
        /// </summary>
        public bool InitDataForFamilyForming(PointNode pointNode, Guid channelSettingID,
                                             DirectionTypes directionType,
                                             DateTime beginDateTime, DateTime endDateTime, NamesPointsShowModes smPointName)
        {
            m_pointNode = pointNode;
            m_channelSettingID = channelSettingID;
            MachineNode machineNode = m_pointNode.ParentMachine;
            OutRoutePointNode orPoint = m_pointNode as OutRoutePointNode;

            // Out-of-route points are loaded by channel setting. Other points are loaded by
            // direction type and point-name mode, and the channel setting is not sent.
            if (orPoint != null)
                m_trendsFDDO = m_amc.GetORTPointParameter(machineNode.Identifier,
                                                          orPoint.Identifier, channelSettingID);
            else
                m_trendsFDDO = m_amc.GetPointParameters(machineNode.Identifier,
                                                            m_pointNode.Identifier, directionType, smPointName);

            OnAfterLoadFamily(beginDateTime, endDateTime);

            return true;
        }

        #region Override ---------------------------------
        /// <summary>
        /// The name joins the node name and the code of the channel stored under
        /// m_channelSettingID; for example, "P1" with channel code "V" gives "P1 (V)". For
        /// out-of-route points the machine comes from the point itself, and for other points it
        /// comes through the model node.
        /// </summary>
        protected override void GetFamilyDescription(out string name, out MachineNode machineNode)
        {
            name = String.Format("{0} ({1})",
                                 m_pointNode.NodeName, m_pointNode.ModelPoint.Channels[m_channelSettingID].ChannelCode);

            OutRoutePointNode orPoint = m_pointNode as OutRoutePointNode;
            machineNode = (orPoint != null) ? orPoint.ParentMachine :
                                              m_pointNode.ParentMachineModelNode.ParentMachine;
        }
        #endregion Override ------------------------------
    }

    /// <summary>
    /// Worker for a single point's regime parameter, shown in a single-trend layout.
    /// </summary>
    public class TrendViewerWorkerRegimeParam : TrendViewerWorkerBase
    {
        private PointNode m_pointNode = null;

        public TrendViewerWorkerRegimeParam(VDEConnectionController connController)
            : base(connController)
        {
        }

        /// <summary>
        /// Fails when the node is not a PointNode or no parent machine is reached through its model
        /// machine node.
        /// </summary>
        public bool InitDataForFamilyForming(StructNode structNode,
                                             DateTime beginDateTime, DateTime endDateTime)
        {
            m_pointNode = structNode as PointNode;
            if (null == m_pointNode)
                return false;

            MachineNode machine = m_pointNode.ParentMachineModelNode.ParentMachine;
            if (null == machine)
                return false;

            m_trendsFDDO = m_amc.GetParameter(machine.MachineProperties.Identifier,
                                                    m_pointNode.Properties.Identifier);

            OnAfterLoadFamily(beginDateTime, endDateTime);

            return true;
        }

        #region Override ---------------------------------
        protected override void SetBaseUserProp(VdeTndVO control)
        {
            base.SetBaseUserProp(control);
            control.SingleTrendLayout = true;
        }

        protected override void GetFamilyDescription(out string name, out MachineNode machineNode)
        {
            // The name comes from the model point's properties, not from the tree node's name.
            name = m_pointNode.ModelPoint.MPointProperties.Name;
            machineNode = m_pointNode.ParentMachine;
        }
        #endregion Override ------------------------------
    }
}
