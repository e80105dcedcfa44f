/*
 * Shows the regime or tacho parameter of one measurement point as a single record in a grid editor
 * control that is created lazily. The first LoadDataFrom call creates the control, fills in the
 * unit groups and units, and switches the grid to single-record view. Every call then rebuilds the
 * grid's data from the point, presents it and hides the unused column groups. The saved grid
 * layout is loaded only after the first presentation, and BeforeDestroy writes it back to disk
 * before the control is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenledor.VDE;

using Zenledor.VDEHModel;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Jalveno_MachineEditorLib;
using Astd_MachineEditorLib = Jalveno_MachineEditorLib;
using Zenledor.VDEaxME;


namespace Zenledor.VDE
{
    [DataPageInfo("PropertiesText", DataPagesConstants.PROP_PAGE_VIEW_COM, ShowInToolbox = false, IconResName = "CommonProp")]
    class DPRegimeParamProp : DataPage
    {
        /// <summary>
        /// Null until the first LoadDataFrom and again after DestroyActiveX, so it also records
        /// whether the grid control exists.
        /// </summary>
        private MachineEditorWorkerRegime m_ME = null;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The layout file sits one folder above the per-user local application data path, so it is
        /// not tied to that folder.
        /// </summary>
        private readonly string m_CfgFileName = Application.LocalUserAppDataPath + "\\..\\MachineEditor.RegimeParamProp.cfg";

        public DPRegimeParamProp()
        {
            InitializeComponent();
        }

        private void CreateActiveX()
        {
            m_ME = new MachineEditorWorkerRegime();
            m_ME.CreateActiveX(this);
            m_ME.SetupLanguage();
            m_ME.SetupGridColors();
            m_ME.SetupGridColumns();
            HideNotUsedActiveXColumns();
        }

        private void DestroyActiveX()
        {
            // Makes repeated destroy calls harmless.
            if (m_ME == null)
                return;
            // The layout is saved while the control still exists, because DestroyActiveX tears it
            // down.
            m_ME.SaveGridConfig(m_CfgFileName);
            m_ME.DestroyActiveX();
            m_ME = null;
        }

        private void HideNotUsedActiveXColumns()
        {
            // The argument is a group mask handed to the grid. This runs at creation and again
            // after each load, including after the saved layout is read.
            m_ME.Grid.Config().HideGroups(512u);
        }

        private void LoadReferencesToActiveX()
        {
            // Add units
            Astd_MachineEditorLib.INameIDArray Units = m_ME.Grid.DeviceTemplate().GetUnitTypes();
            RefTableUnits refTableUnits = RefTable.UnitsTables;
            CalcNotations notation = refTableUnits.GetCurrentNotation();
            RefTableUnitGroup[] allGroups = refTableUnits.GetAllGroups();
            // Every group is registered before any unit, because GrpInsertRange below refers to
            // group IDs.
            foreach (RefTableUnitGroup rtGroup in allGroups)
                Units.AddGroup((uint)rtGroup.GroupId, rtGroup.UnitGroupName);

            foreach (RefTableUnitGroup unitGroup in allGroups)
            {
                RefTableUnit[] rtUnits = refTableUnits.GetUnits(notation, unitGroup.GroupId);
                // визначення min та max ID одиниць виміру групи
                uint maxId = 0;
                uint minId = uint.MaxValue;
                foreach (RefTableUnit rtUnit in rtUnits)
                {
                    Units.Add((uint)rtUnit.UnitID, rtUnit.UnitNameAbbrev);
                    minId = Math.Min(minId, (uint)rtUnit.UnitID);
                    maxId = Math.Max(maxId, (uint)rtUnit.UnitID);
                }
                // Maps the whole ID span of the group's units onto the group. For example, units
                // 5, 7 and 9 give the range 5..9. A group with no units passes uint.MaxValue and
                // 0.
                Units.GrpInsertRange(minId, maxId, (uint)unitGroup.GroupId);
            }
        }

        private void LoadDataToActiveX(PointNode pointNode)
        {
            m_ME.Editor.SetName("");

            // Std
            Astd_MachineEditorLib.IElementArray ele = m_ME.Grid.Data().GetElementsArray();
            // Deletes index 0 once per existing element, which empties the array whatever its
            // size.
            for (int i = ele.GetSize(); i > 0; i--)
                ele.DeleteAt(0);
            // The grid is rebuilt with one element holding one point and one parameter.
            ele.Add();
            Astd_MachineEditorLib.IElement e = ele.GetAt(0);
            ModelPointNode mp = pointNode.ModelPoint;
            // Add Point
            Astd_MachineEditorLib.IPoint p = e.GetPoints().Add();
            p.Name = pointNode.ModelPoint.MPointProperties.Name;
            p.Suffix = mp.MPointProperties.Suffix;
            // Add Parameter
            Astd_MachineEditorLib.IParameter par = p.Control().Add();
            // Every branch ends with break, so only the first channel in enumeration order is
            // checked. The unit type and regions are set only if that channel's signal is a regime
            // or tacho parameter.
            foreach (KeyValuePair<Guid, ChannelNode> ch in mp.Channels)
            {
                ChannelNode chan = ch.Value;
                if (chan.Signal is RegimeParameterNode)
                {
                    RegimeParameterNode rParam = chan.Signal as RegimeParameterNode;
                    par.UnitType = (uint)rParam.ParamProperties.UnitType;
                    m_ME.SetGridParameterRegions(par, rParam.ParamRegions);
                    break;
                }
                if (chan.Signal is TachoParameterNode)
                {
                    TachoParameterNode rParam = chan.Signal as TachoParameterNode;
                    par.UnitType = (uint)rParam.ParamProperties.UnitType;
                    m_ME.SetGridParameterRegions(par, rParam.ParamRegions);
                    break;
                }
                break;
            }
        }

        public override void LoadDataFrom(object dataObject)
        {
            PointNode pointNode = dataObject as PointNode;
            if (pointNode == null)
                return;

            // Captured before CreateActiveX assigns m_ME, so the saved layout below is loaded only
            // on the first call.
            bool firstInit = m_ME == null;
            if (firstInit)
            {
                CreateActiveX();
                LoadReferencesToActiveX();
                m_ME.Grid.Config().SetRegime((uint)GRV_REGIMES.SINGLE_RECORD_VIEW, 0);
            }

            LoadDataToActiveX(pointNode);
            m_ME.Grid.Present();

            if (firstInit)
               m_ME.LoadGridConfig(m_CfgFileName);
            HideNotUsedActiveXColumns();
        }

        public override void BeforeDestroy()
        {
            DestroyActiveX();
            base.BeforeDestroy();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        ///
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        ///
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        #region Alise

        /// <summary>
        /// These match the names in the DataPageInfo attribute.
        /// </summary>
        public static string CaptionResName = "PropertiesText";
        public static string IconResName = "CommonProp";

        #endregion
    }
}
