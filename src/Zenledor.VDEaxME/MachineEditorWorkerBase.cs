/*
 * Hosts the machine editor ActiveX control inside a WinForms parent and moves data between the
 * editor's grid and the model's parameter regions. A subclass supplies the concrete control
 * through CreateMyActiveX. CreateActiveX must run before the other methods, because the setup,
 * config and region methods use the Editor and Grid it obtains from the control; DestroyActiveX
 * releases them again. Grid points and parameters carry a Guid stored as their user data bytes.
 * SetGridParameterRegions copies region limits onto a grid parameter, and GetGridParameterRegions
 * reads them back, driven by the parameter's control mask.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using Zenledor.VDEHModel;
using Zenledor.VDECommonGUI;
using Jalveno_MachineEditorLib;

using VdeCommon = Zenledor.VDECommon;

namespace Zenledor.VDEaxME
{
	public abstract class MachineEditorWorkerBase
	{
		/// <summary>
		/// These four are set by CreateActiveX and cleared by DestroyActiveX; they are null before
		/// the first creation.
		/// </summary>
		private AxHost				m_ActiveX;
		private IJalveno_MachineEditor	m_Editor;
		private IMachineEditorGrid	m_Grid;
		private MachineEditorCallback	m_Callback;

        //-------------------------------------------------------------------
        // ColorReference = 0x00BBGGRR 
        // 
        // First byte     = 0x00
        // Second byte    = Blue intensity.
        // Third byte     = Green intensity.
        // Fourth byte    = Red intensity.
        //
        // In order for Grid configurator interprit color
        // - BB(byte) should swaped with RR(byte).
        private readonly uint m_uiColorSELECTION =
            (uint)ColorTranslator.ToWin32(Color.FromArgb(207, 255, 255));
        /// <summary>
        /// Uses the current system tooltip background colour, converted to the same Win32 form as
        /// the other colours.
        /// </summary>
        private readonly uint m_uiColorCOMMENT_WND_BG =
            (uint)ColorTranslator.ToWin32(SystemColors.Info);
        private readonly uint m_uiColorREADONLY_CELL =
            (uint)ColorTranslator.ToWin32(Color.FromArgb(254, 248, 236));

        /// <summary>
        /// Called once by each CreateActiveX call. The returned host must wrap an object
        /// implementing IJalveno_MachineEditor, because GetOcx's result is cast to that type.
        /// </summary>
        protected abstract AxHost CreateMyActiveX();

		public AxHost ActiveX
		{
			get { return m_ActiveX; }
		}

		public IJalveno_MachineEditor Editor
		{
			get { return m_Editor; }
		}
		public IMachineEditorGrid Grid
		{
			get { return m_Grid; }
		}
		public MachineEditorCallback Callback
		{
			get { return m_Callback; }
		}

		public void CreateActiveX(Control parentControl)
		{
			// Editor and ActiveX are cleared before creation; Grid and Callback keep their old
			// values until the last steps.
			m_Editor = null;
			m_ActiveX = null;

			// Layout is suspended while the control is added and docked, then resumed with a
			// forced layout pass after initialisation ends.
			parentControl.SuspendLayout();

			// A transparent parent is given the standard control colour before the ActiveX is
			// added to it.
			if (parentControl.BackColor == System.Drawing.Color.Transparent)
			{
				parentControl.BackColor = SystemColors.Control;
			}

            m_ActiveX = this.CreateMyActiveX();

			((System.ComponentModel.ISupportInitialize)m_ActiveX).BeginInit();

			// Docking, tab order and the parent are set between BeginInit and EndInit, so they are
			// in place when initialisation completes.
			m_ActiveX.Dock = DockStyle.Fill;
			m_ActiveX.TabIndex = 0;
			parentControl.Controls.Add(m_ActiveX);

			((System.ComponentModel.ISupportInitialize)m_ActiveX).EndInit();

			parentControl.ResumeLayout(true);

			// The COM editor is taken from the hosted control only after it has been added to the
			// parent and initialised above.
			m_Editor = (IJalveno_MachineEditor)m_ActiveX.GetOcx();
            m_Grid = m_Editor.GetGrid();
			// A new callback is registered on every creation. Handlers must therefore be attached
			// through the Callback property after this call.
			m_Grid.Config().SetCallback(m_Callback = new MachineEditorCallback());
		}
		/// <summary>
		/// Requires an earlier CreateActiveX, since it uses m_ActiveX and m_Grid directly.
		/// </summary>
		public void DestroyActiveX()
		{
			m_Callback = null;

			// Releases the wrapper's reference to the grid before the control that provides it is
			// disposed.
			Marshal.ReleaseComObject(m_Grid);
			m_Grid = null;
			m_Editor = null;

			Control	cntrManager = m_ActiveX.ContainingControl;	// can't call m_ActiveX.Parent after Dispose
			m_ActiveX.Dispose();
			cntrManager.Controls.Remove(m_ActiveX);
			m_ActiveX = null;

			Clipboard.Clear();
		}

		public void SetupLanguage()
		{
			m_Editor.SetLanguage(VdeCommon.CommonLocaleInfo.GetVdeRunningLanguage());
		}
		/// <summary>
		/// Builds the toolbar from the current settings, passing each flag as 1 or 0; ShowText
		/// counts as on for any non-zero value.
		/// </summary>
		public void SetupToolBar()
		{
			ToolBarSettings tbSettings = ToolBarSettings.Current;
			
			m_Editor.CreateToolbar(
				tbSettings.SmallIcons ? 1 : 0,
				(tbSettings.ShowText != 0) ? 1 : 0);
		}
		/// <summary>
		/// Gives read-only row cells, the selection and comment cells the three fixed colours; Grid
		/// must already exist.
		/// </summary>
		public void SetupGridColors()
		{
			IME_Config	iGridConfig = m_Grid.Config();

			iGridConfig.SetCellsColor((uint)MED_GRID_CELL_CLASS.MED_ROW_CELL,  m_uiColorREADONLY_CELL);
            iGridConfig.SetCellsColor((uint)MED_GRID_CELL_CLASS.MED_CELL_SELECTION, m_uiColorSELECTION);
            iGridConfig.SetCellsColor((uint)MED_GRID_CELL_CLASS.MED_CELL_COMMENT, m_uiColorCOMMENT_WND_BG);
		}
		/// <summary>
		/// Does nothing without a grid. If the file fails to load, the grid's current configuration
		/// is kept.
		/// </summary>
		public void LoadGridConfig(string cfgFileName)
		{
			if (m_Grid == null)
				return;

            VdeCommon.StorageWrapper	stg = new VdeCommon.StorageWrapper();

			if (stg.LoadFromFile(cfgFileName))
				m_Grid.Control().LoadConfig((Jalveno_MachineEditorLib.IStorage)stg.Storage);
		}
		/// <summary>
		/// The grid writes into a new storage object, which is then written to the file.
		/// </summary>
		public void SaveGridConfig(string cfgFileName)
		{
			if (m_Grid == null)
				return;

			VdeCommon.StorageWrapper	stg = new VdeCommon.StorageWrapper();

			m_Grid.Control().SaveConfig((Jalveno_MachineEditorLib.IStorage)stg.Storage);

			stg.SaveToFile(cfgFileName);
		}

		/// <summary>
		/// Passes the Guid's 16 bytes by reference to the first array element, together with the
		/// length. Objects that are neither IPoint nor IParameter are left unchanged.
		/// </summary>
		public void SetGridItemGuid(object gridItem, Guid guid)
		{
			byte[]	guidBytes = guid.ToByteArray();

			if (gridItem is IPoint)
				(gridItem as IPoint).SetUserData(ref guidBytes[0], (uint)guidBytes.Length);
			else if (gridItem is IParameter)
				(gridItem as IParameter).SetUserData(ref guidBytes[0], (uint)guidBytes.Length);
		}
		/// <summary>
		/// The buffer is sized from a Guid's byte length, which is 16. guidLength goes in as that
		/// size and is passed by reference; the Guid is built only if the length is non-zero
		/// afterwards.
		/// </summary>
		public void GetGridItemGuid(object gridItem, out Guid guid)
		{
			guid = Guid.Empty;

			uint	guidLength = (uint)guid.ToByteArray().Length;
			byte[]	guidBytes = new byte[guidLength];

			if (gridItem is IPoint)
				(gridItem as IPoint).GetUserData(ref guidBytes[0], ref guidLength);
			else if (gridItem is IParameter)
				(gridItem as IParameter).GetUserData(ref guidBytes[0], ref guidLength);

			if (guidLength > 0)
				guid = new Guid(guidBytes);
		}

		/// <summary>
		/// Copies model regions onto the grid parameter. Only limits flagged as present are set,
		/// and an absent region leaves the matching parameter fields untouched.
		/// </summary>
		public void SetGridParameterRegions(IParameter iParam, ParamRegionsNode paramRegions)
		{
            ParamRegionNode	regionWarnAlrm = paramRegions[DomainObjects.ParamRegionTypes.PRT_WRN_ALRM_REGION];

            if (regionWarnAlrm != null)
			{
                if (regionWarnAlrm.PRProperties.HaveLowAlarmLevel)
                    iParam.LowAlarmLevel = regionWarnAlrm.PRProperties.LowAlarmLevel;
                if (regionWarnAlrm.PRProperties.HaveHighAlarmLevel)
                    iParam.HighAlarmLevel = regionWarnAlrm.PRProperties.HighAlarmLevel;
                if (regionWarnAlrm.PRProperties.HaveLowWarningLevel)
                    iParam.LowWarningLevel = regionWarnAlrm.PRProperties.LowWarningLevel;
                if (regionWarnAlrm.PRProperties.HaveHighWarningLevel)
                    iParam.HighWarningLevel = regionWarnAlrm.PRProperties.HighWarningLevel;
			}

            ParamRegionNode regionAbsDiff = paramRegions[DomainObjects.ParamRegionTypes.PRT_ABSDIFF_REGION];

            if (regionAbsDiff != null)
			{
                // The absolute-difference level comes from the region's HighWarningLevel.
                iParam.LevelD = regionAbsDiff.PRProperties.HighWarningLevel;

                DomainObjects.AbsDiffParamRegionProperties absDiffRegion =
                    (DomainObjects.AbsDiffParamRegionProperties)regionAbsDiff.PRProperties;

                // Integer division truncates: 172,800 seconds gives 2 days, and 100,000 seconds
                // gives 1.
                iParam.TimeInterval = (uint)(absDiffRegion.TimeInterval / 60 / 60 / 24);	// Convert in days
			}

            ParamRegionNode regionRelDiff = paramRegions[DomainObjects.ParamRegionTypes.PRT_RELDIFF_REGION];

            if (regionRelDiff != null)
			{
                iParam.LevelS = regionRelDiff.PRProperties.HighWarningLevel;

                DomainObjects.RelDiffParamRegionProperties relDiffRegion =
                    (DomainObjects.RelDiffParamRegionProperties)regionRelDiff.PRProperties;

                // When both difference regions exist, this overwrites the interval set from the
                // absolute-difference region, because the parameter holds a single TimeInterval.
                iParam.TimeInterval = (uint)(relDiffRegion.TimeInterval / 60 / 60 / 24);	// Convert in days
			}
		}
		/// <summary>
		/// Works in the opposite direction to SetGridParameterRegions. Each region is created,
		/// updated or deleted according to which columns the parameter's control mask enables.
		/// </summary>
		public void GetGridParameterRegions(IParameter iParam, ParamRegionsNode paramRegions)
		{
			uint	maskWaLimit = iParam.GetControlMask();
			uint	maskAlrm = (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_LOW_ALARM
				| (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_HIGH_ALARM
				| (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_LOW_WARNING
				| (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_HIGH_WARNING;

			// If any of the four alarm or warning bits is set, the region is kept or added; with
			// none set, it is deleted.
			if ((maskWaLimit & maskAlrm) != 0)
			{
                ParamRegionNode regionWarnAlrm = paramRegions[DomainObjects.ParamRegionTypes.PRT_WRN_ALRM_REGION];
                if (regionWarnAlrm == null)
                    regionWarnAlrm = paramRegions.AddParamRegion(new DomainObjects.ParamRegionProperties());

                DomainObjects.ParamRegionProperties props = regionWarnAlrm.PRProperties;
				
				// A set bit turns its Have flag on and copies the value, writing only when it
				// differs. A clear bit only turns the flag off and keeps the stored level.
				if ((maskWaLimit & (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_LOW_ALARM) != 0)
				{
					if (!props.HaveLowAlarmLevel)
						props.HaveLowAlarmLevel = true;

					if (props.LowAlarmLevel != iParam.LowAlarmLevel)
						props.LowAlarmLevel = iParam.LowAlarmLevel;
				}
				else
					props.HaveLowAlarmLevel = false;

				if ((maskWaLimit & (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_HIGH_ALARM) != 0)
				{
					if (!props.HaveHighAlarmLevel)
						props.HaveHighAlarmLevel = true;

					if (props.HighAlarmLevel != iParam.HighAlarmLevel)
						props.HighAlarmLevel = iParam.HighAlarmLevel;
				}
				else
					props.HaveHighAlarmLevel = false;

				if ((maskWaLimit & (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_LOW_WARNING) != 0)
				{
					if (!props.HaveLowWarningLevel)
						props.HaveLowWarningLevel = true;

					if (props.LowWarningLevel != iParam.LowWarningLevel)
						props.LowWarningLevel = iParam.LowWarningLevel;
				}
				else
					props.HaveLowWarningLevel = false;

				if ((maskWaLimit & (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_HIGH_WARNING) != 0)
				{
					if (!props.HaveHighWarningLevel)
						props.HaveHighWarningLevel = true;

					if (props.HighWarningLevel != iParam.HighWarningLevel)
						props.HighWarningLevel = iParam.HighWarningLevel;
				}
				else
					props.HaveHighWarningLevel = false;

				regionWarnAlrm.PRProperties = props;
			}
			else
                paramRegions.DeleteParamRegion(DomainObjects.ParamRegionTypes.PRT_WRN_ALRM_REGION);


			if ((maskWaLimit & (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_LEVEL_D) != 0)
			{
                ParamRegionNode regionAbsDiff = paramRegions[DomainObjects.ParamRegionTypes.PRT_ABSDIFF_REGION];
                if (regionAbsDiff == null)
                    regionAbsDiff = paramRegions.AddParamRegion(new DomainObjects.AbsDiffParamRegionProperties());

				DomainObjects.AbsDiffParamRegionProperties absDiffRegion = 
                    regionAbsDiff.PRProperties as DomainObjects.AbsDiffParamRegionProperties;

				if (absDiffRegion.HighWarningLevel != iParam.LevelD)
					absDiffRegion.HighWarningLevel = iParam.LevelD;

				// Days back to seconds: 2 days gives 2 × 86,400 = 172,800. The multiplication is
				// done in int, after the cast.
				int	newTimeInterval = (int)iParam.TimeInterval*60*60*24;	// Convert in seconds

				// A whole-day interval survives the round trip unchanged. 100,000 seconds is shown
				// as 1 day and, when read back, is replaced by 86,400.
				if (absDiffRegion.TimeInterval != newTimeInterval)
					absDiffRegion.TimeInterval = newTimeInterval;

                regionAbsDiff.PRProperties = absDiffRegion;
			}
			else
                paramRegions.DeleteParamRegion(DomainObjects.ParamRegionTypes.PRT_ABSDIFF_REGION);


			// Same pattern as LEVEL_D, applied to the relative-difference region and LevelS.
			if ((maskWaLimit & (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_LEVEL_S) != 0)
			{
                ParamRegionNode regionRelDiff = paramRegions[DomainObjects.ParamRegionTypes.PRT_RELDIFF_REGION];
                if (regionRelDiff == null)
                    regionRelDiff = paramRegions.AddParamRegion(new DomainObjects.RelDiffParamRegionProperties());

				DomainObjects.RelDiffParamRegionProperties relDiffRegion = 
                    regionRelDiff.PRProperties as DomainObjects.RelDiffParamRegionProperties;

				if (relDiffRegion.HighWarningLevel != iParam.LevelS)
					relDiffRegion.HighWarningLevel = iParam.LevelS;

				int	newTimeInterval = (int)iParam.TimeInterval*60*60*24;	// Convert in seconds

				if (relDiffRegion.TimeInterval != newTimeInterval)
					relDiffRegion.TimeInterval = newTimeInterval;

                regionRelDiff.PRProperties = relDiffRegion;
			}
			else
                paramRegions.DeleteParamRegion(DomainObjects.ParamRegionTypes.PRT_RELDIFF_REGION);
		}

		/// <summary>
		/// Forces a grid commit. Returns true only for the COM error code below and rethrows any
		/// other COM error. Returns false when there is no grid or when the commit succeeds, and a
		/// successful commit stays applied.
		/// </summary>
		public bool GridHasErrorData()
		{
			if (Grid == null)
				return false;

			try
			{
				Grid.Commit();
			}
			catch (COMException ex)
			{
				if (ex.ErrorCode == -2147483638)	// 0x8000000A - Command forced verify upon commit.
					return true;
				else
					throw;
			}

			return false;
		}

        /// <summary>
        /// Empty by default; a subclass may override it to lay out its grid columns.
        /// </summary>
        public virtual void SetupGridColumns(){}
	}
}
