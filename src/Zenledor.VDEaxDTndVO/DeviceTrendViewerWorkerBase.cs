/*
 * Hosts a trend-view control in a WinForms parent and drives it. CreateActiveX builds the control,
 * or reuses the existing one, and subscribes to its time-range and cursor events. Those events are
 * re-raised as this class's own .NET events. Most other members return quietly or give default
 * outputs until a view object exists. They persist view and user properties through files or byte
 * arrays, clear data and read or set the time range and cursor. DestroyActiveX undoes creation in
 * reverse. Static helpers turn domain-model nodes into family, unit and parameter descriptors for
 * derived classes.
 */
using System.Windows.Forms;
using Zenledor.DeviceTrendView;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
namespace Zenledor.VDEaxDTndVO
{
	public abstract class DeviceTrendViewerWorkerBase
	{
		/// <summary>
		/// Carries the begin and end of the shown range, copied from the view object's own event
		/// arguments.
		/// </summary>
		public sealed class CurrentTimeRangeChangedEventArgs : System.EventArgs
		{
			public readonly System.DateTime Begin;
			public readonly System.DateTime End;
			internal CurrentTimeRangeChangedEventArgs(System.DateTime begin, System.DateTime end)
			{
				Begin = begin;
				End = end;
			}
		}
		/// <summary>
		/// Carries the cursor index, copied unchanged from the view object's event.
		/// </summary>
		public sealed class CursorPositionChangedEventArgs : System.EventArgs
		{
			public readonly int Index;
			internal CursorPositionChangedEventArgs(int index)
			{
				Index = index;
			}
		}
		protected const int s_MaxTrendCount = 32;
		protected const int s_MaxUnitCount = 4;
		/// <summary>
		/// Holds the control itself. m_ViewObject refers to the same object through its view
		/// interface. Both are set in CreateActiveX and cleared in DestroyActiveX.
		/// </summary>
		protected System.Windows.Forms.Control m_ActiveX;
		protected IDeviceTrendViewObject m_ViewObject;
		public System.Windows.Forms.Control ActiveX
		{
			get
			{
				return m_ActiveX;
			}
		}
		public event System.EventHandler<CurrentTimeRangeChangedEventArgs> CurrentTimeRangeChanged;
		public event System.EventHandler<CursorPositionChangedEventArgs> CursorPositionChanged;
		/// <summary>
		/// When a control already exists, it is emptied and moved to the new parent instead of
		/// being rebuilt. The event handlers stay attached from the first creation, so nothing is
		/// subscribed twice.
		/// </summary>
		public void CreateActiveX(System.Windows.Forms.Control parentControl)
		{
			if (m_ActiveX != null)
			{
				// Clear only stages the change, and Commit applies it before the control is
				// redrawn.
				Zenledor.DeviceTrendView.IDtvo_Data data = (m_ActiveX as Zenledor.DeviceTrendView.IDeviceTrendViewObject).Data;
				data.Clear();
				data.Commit();
				m_ActiveX.Refresh();
				m_ActiveX.Parent = parentControl;
				m_ActiveX.Dock = System.Windows.Forms.DockStyle.Fill;
				m_ActiveX.TabIndex = 0;
				return;
			}
			m_ActiveX = new DeviceTrendViewControl();
			m_ViewObject = (IDeviceTrendViewObject)m_ActiveX;
			// Layout is suspended while the docked control is added, then resumed and run once.
			parentControl.SuspendLayout();
			m_ActiveX.Dock = System.Windows.Forms.DockStyle.Fill;
			m_ActiveX.TabIndex = 0;
			parentControl.Controls.Add(m_ActiveX);
			parentControl.ResumeLayout(true);
			parentControl.PerformLayout();
			IDtvo_Init init = m_ViewObject.Init;
			// Keeps the low 16 bits of the culture's LCID, which drops any sort bits above them.
			// For example, 0x10407 becomes 0x0407 (1031).
			init.Language = (ushort)(System.Windows.Forms.Application.CurrentCulture.LCID & 65535);
			init.Commit();
			// These subscriptions are matched by the removals in DestroyActiveX.
			m_ViewObject.DataState.CurrentTimeRangeChanged += new DtvoCurrentTimeRangeChangedDelegate(DtvoCurrentTimeRangeChangedEventHandler);
			m_ViewObject.DataState.CursorPositionChanged += new DtvoCursorPositionChangedDelegate(DtvoCursorPositionChangedEventHandler);
		}
		public void DestroyActiveX()
		{
			if (m_ActiveX != null)
			{
				// A new delegate instance still removes the earlier subscription, because delegate
				// equality compares the target and the method.
				m_ViewObject.DataState.CursorPositionChanged -= new DtvoCursorPositionChangedDelegate(DtvoCursorPositionChangedEventHandler);
				m_ViewObject.DataState.CurrentTimeRangeChanged -= new DtvoCurrentTimeRangeChangedDelegate(DtvoCurrentTimeRangeChangedEventHandler);
				// The handlers are detached before the view object is shut down. The control is
				// then removed from its parent before it is disposed.
				m_ViewObject.ShutDown();
				m_ViewObject = null;
				m_ActiveX.Parent.Controls.Remove(m_ActiveX);
				m_ActiveX.Dispose();
				m_ActiveX = null;
			}
		}
		/// <summary>
		/// Re-raises the event with this worker as the sender. If nobody has subscribed, it does
		/// nothing.
		/// </summary>
		private void DtvoCurrentTimeRangeChangedEventHandler(DtvoCurrentTimeRangeChangedEventArgs e)
		{
			if (CurrentTimeRangeChanged != null)
			{
				CurrentTimeRangeChanged(this, new DeviceTrendViewerWorkerBase.CurrentTimeRangeChangedEventArgs(e.Begin, e.End));
			}
		}
		private void DtvoCursorPositionChangedEventHandler(DtvoCursorPositionChangedEventArgs e)
		{
			if (CursorPositionChanged != null)
			{
				CursorPositionChanged(this, new DeviceTrendViewerWorkerBase.CursorPositionChangedEventArgs(e.Index));
			}
		}
		/// <summary>
		/// Sets small toolbar images with the button text placed below them. Nothing takes effect
		/// until Commit runs.
		/// </summary>
		public void SetupToolBar()
		{
			IDtvo_Configuration configuration = m_ViewObject.Configuration;
			configuration.Toolbars.ButtonLargeImages = false;
			configuration.Toolbars.ButtonTextStyle = DtvoButtonTextStyle.Bottom;
			configuration.Commit();
		}
		/// <summary>
		/// Returns without loading anything if there is no view, the file does not exist, or
		/// opening it throws any exception.
		/// </summary>
		public void LoadViewProp(string cfgName)
		{
			if (m_ViewObject == null)
			{
				return;
			}
			if (!System.IO.File.Exists(cfgName))
			{
				return;
			}
			System.IO.FileStream stream;
			try
			{
				stream = new System.IO.FileStream(cfgName, System.IO.FileMode.Open);
			}
			catch
			{
				return;
			}
			IDtvo_PropStorage cfgStorage = m_ViewObject.PropStorage;
			cfgStorage.LoadViewProp(stream);
			stream.Close();
		}
		/// <summary>
		/// FileMode.Create creates the file or truncates an existing one. Only
		/// FileNotFoundException is caught, so any other open failure propagates to the caller.
		/// </summary>
		public void SaveViewProp(string cfgName)
		{
			if (m_ViewObject == null)
			{
				return;
			}
			System.IO.FileStream stream;
			try
			{
				stream = new System.IO.FileStream(cfgName, System.IO.FileMode.Create);
			}
			catch (System.IO.FileNotFoundException)
			{
				return;
			}
			IDtvo_PropStorage cfgStorage = m_ViewObject.PropStorage;
			cfgStorage.SaveViewProp(stream);
			stream.Close();
		}
		/// <summary>
		/// A null array or a missing view is a no-op. An empty array is still passed on as an empty
		/// stream.
		/// </summary>
		public void LoadUserProp(byte[] propArray)
		{
			if (propArray == null)
			{
				return;
			}
			if (m_ViewObject == null)
			{
				return;
			}
			using (System.IO.MemoryStream stream = new System.IO.MemoryStream(propArray))
			{
				IDtvo_PropStorage cfgStorage = m_ViewObject.PropStorage;
				cfgStorage.LoadUserProp(stream);
				stream.Close();
			}
		}
		/// <summary>
		/// propArray stays null when there is no view. Otherwise it receives all bytes the storage
		/// wrote to the memory stream.
		/// </summary>
		public void SaveUserProp(out byte[] propArray)
		{
			propArray = null;
			if (m_ViewObject == null)
			{
				return;
			}
			using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
			{
				IDtvo_PropStorage cfgStorage = m_ViewObject.PropStorage;
				cfgStorage.SaveUserProp(stream);
				propArray = stream.ToArray();
				stream.Close();
			}
		}
		public void ClearData()
		{
			if (m_ViewObject == null)
			{
				return;
			}
			IDtvo_Data dataAccessor = m_ViewObject.Data;
			dataAccessor.Clear();
			dataAccessor.Commit();
		}
		/// <summary>
		/// The defaults give begin &gt; end, which is what a caller sees when no view exists.
		/// </summary>
		public void GetCurrentTimeRange(out System.DateTime begin, out System.DateTime end)
		{
			begin = System.DateTime.MaxValue;
			end = System.DateTime.MinValue;
			if (m_ViewObject == null)
			{
				return;
			}
			m_ViewObject.DataState.GetCurrentTimeRange(out begin, out end);
		}
		public void SetCurrentTimeRange(System.DateTime begin, System.DateTime end)
		{
			if (m_ViewObject != null)
			{
				m_ViewObject.DataState.SetCurrentTimeRange(begin, end);
			}
		}
		/// <summary>
		/// Yields -1 when there is no view.
		/// </summary>
		public void GetCursorPosition(out int index)
		{
			index = -1;
			if (m_ViewObject != null)
			{
				m_ViewObject.DataState.GetCursorPosition(out index);
			}
		}
		/// <summary>
		/// Walks up from the point through the machine, workshop, plant and organization, copying
		/// each level's name and number as a uint. The family name joins the channel code and name.
		/// For example, code "X1" and name "Axial" give "X1 (Axial)".
		/// </summary>
		protected static IDtvFamilyDescriptor CreateFamilyDescriptor(PointNode point, ChannelNode channel)
		{
			Zenledor.DeviceTrendView.IDtvFamilyDescriptor dtvFamilyDescriptor = new Zenledor.DeviceTrendView.DtvFamilyDescriptorImpl();
			dtvFamilyDescriptor.FamilyId = (uint)point.Properties.Number;
			dtvFamilyDescriptor.FamilyName = string.Format("{0} ({1})", channel.ChannelCode, channel.ChannelName);
			MachineNode machineNode = point.ParentMachineElement.ParentMachineModel.ParentMachine;
			dtvFamilyDescriptor.MachineName = machineNode.MachineProperties.Name;
			dtvFamilyDescriptor.MachineId = (uint)machineNode.MachineProperties.Number;
			dtvFamilyDescriptor.ModelName = point.ParentMachineModelNode.MMProperties.Name;
			dtvFamilyDescriptor.ModelId = (uint)point.ParentMachineModelNode.MMProperties.OrderNumer;
			WorkShopNode workShopNode = machineNode.ParentWorkShop;
			dtvFamilyDescriptor.ShopName = workShopNode.WorkShopProperties.Name;
			dtvFamilyDescriptor.ShopId = (uint)workShopNode.WorkShopProperties.Code;
			PlantNode plantNode = workShopNode.ParentPlant;
			dtvFamilyDescriptor.PlantName = plantNode.PlantProperties.Name;
			dtvFamilyDescriptor.PlantId = (uint)plantNode.PlantProperties.Code;
			OrganizationNode organizationNode = plantNode.ParentOrganization;
			dtvFamilyDescriptor.OrganizationName = organizationNode.OrganizationProperties.Name;
			dtvFamilyDescriptor.OrganizationId = (uint)organizationNode.OrganizationProperties.Code;
			return dtvFamilyDescriptor;
		}
		/// <summary>
		/// The unit id is the enum value. The name falls back to that number as text when no
		/// reference entry is given, so value 7 becomes "7". The limit flags start at 0 and gain
		/// FixedMin and/or FixedMax only for the bounds that are present. With neither bound
		/// present, no fixed limit is set.
		/// </summary>
		protected static IDtvUnitDescriptor CreateUnit(UnitTypes unitType, RefTableUnit refTableUnitType, UnitLimits limits)
		{
			IDtvUnitDescriptor dtvUnitDescriptor = new DtvUnitDescriptorImpl();
			dtvUnitDescriptor.Id = (uint)unitType;
			dtvUnitDescriptor.Name = (refTableUnitType != null) ? refTableUnitType.UnitNameAbbrev : ((uint)unitType).ToString();
			IDtvUnitDataRangeLimits limitsEntry = dtvUnitDescriptor.DataRangeLimits;
			limitsEntry.ActiveDataRangeLimits = 0;
			if (limits.m_lowIsPresent)
			{
				limitsEntry.DataRangeMin = limits.m_low;
				limitsEntry.ActiveDataRangeLimits |= DtvUnitDataRangeLimits.FixedMin;
			}
			if (limits.m_highIsPresent)
			{
				limitsEntry.DataRangeMax = limits.m_high;
				limitsEntry.ActiveDataRangeLimits |= DtvUnitDataRangeLimits.FixedMax;
			}
			return dtvUnitDescriptor;
		}
		/// <summary>
		/// Each of the four levels is copied, and its flag set, only when the region properties
		/// report it present, so any combination of levels is possible. The unit id is the same
		/// enum cast that CreateUnit uses, which ties the parameter to that unit.
		/// </summary>
		protected static IDtvParameterDescriptor CreateParameter(ParameterProperties parameterProperties, ParamRegionProperties regionProperties)
		{
			IDtvParameterDescriptor dtvParameterDescriptor = new DtvParameterDescriptorImpl();
			dtvParameterDescriptor.Name = parameterProperties.Name;
			dtvParameterDescriptor.ParameterId = (uint)parameterProperties.OrderNumer;
			dtvParameterDescriptor.UnitId = (uint)parameterProperties.UnitType;
			IDtvParameterRegions regionsEntry = dtvParameterDescriptor.Regions;
			if (regionProperties.HaveHighAlarmLevel)
			{
				regionsEntry.AlarmLevelHigh = regionProperties.HighAlarmLevel;
				regionsEntry.ActiveRegions |= DtvParameterRegions.HighAlarmLevel;
			}
			if (regionProperties.HaveHighWarningLevel)
			{
				regionsEntry.WarningLevelHigh = regionProperties.HighWarningLevel;
				regionsEntry.ActiveRegions |= DtvParameterRegions.HighWarningLevel;
			}
			if (regionProperties.HaveLowWarningLevel)
			{
				regionsEntry.WarningLevelLow = regionProperties.LowWarningLevel;
				regionsEntry.ActiveRegions |= DtvParameterRegions.LowWarningLevel;
			}
			if (regionProperties.HaveLowAlarmLevel)
			{
				regionsEntry.AlarmLevelLow = regionProperties.LowAlarmLevel;
				regionsEntry.ActiveRegions |= DtvParameterRegions.LowAlarmLevel;
			}
			return dtvParameterDescriptor;
		}
	}
}
