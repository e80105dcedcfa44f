/*
 * Hosts an ActiveX shaft centreline viewer in a WinForms control and feeds it a main and a
 * reference data set. CreateActiveX must run first, since it sets the view object that every
 * loader, setup and storage call uses. Each load fills the viewer's properties and header from the
 * point node's model. It then hands the time, frequency and channel arrays, with a begin/end
 * window, to a data wrapper between BeginUpdate and Commit. Afterwards the cursor is moved back to
 * the time it showed before. View and user properties travel through StorageWrapper to a file or a
 * byte array, and DestroyActiveX shuts the viewer down and disposes the control.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using AxQuaraTra;
using QuaraTra;

using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;
using Zenledor.VDEHModel;
using Zenledor.DomainObjects;
using SlideBearingDO = Zenledor.VDEConnectivity.SlideBearingDO;

namespace Zenledor.VDEaxShaftCLVO
{
	public class ShaftCLWorker
	{
		public ShaftCLWorker()
		{		
		}
		
		#region Fields

		/// <summary>
		/// Sits one folder above the per-user application data path and is shared by LoadViewProp
		/// and SaveViewProp.
		/// </summary>
		public static readonly string ViewPropFileName = string.Concat(Application.LocalUserAppDataPath, "\\..\\ShaftCLViewer.ViewProp.cfg");

		/// <summary>
		/// These are the indices into sdo.Date of the first and last sample inside the requested
		/// time window. The viewer's cursor position counts from the begin index, so these convert
		/// between absolute and cursor indices.
		/// </summary>
		int m_GraphBeginIndex;
		int m_GraphEndIndex;
		int m_RefGraphBeginIndex;
		int m_RefGraphEndIndex;

		private AxHost m_ActiveX;
		/// <summary>
		/// Null until CreateActiveX and again after DestroyActiveX.
		/// </summary>
		private IJalveno_ShaftCLViewObject m_ViewObject;

		/// <summary>
		/// Matches both SetGraphData and SetRefGraphData, so LoadGraphData can fill either graph.
		/// </summary>
		private delegate  void SetGraphDataDelegate(IShaftCLVO_Data target, double[] times, float[] frequencies, float[] values1, float[] values2, int from, int to);

		#endregion

		#region Properties

		public AxHost ActiveX
		{
			get
			{
				return this.m_ActiveX;
			}
		}

		#endregion

		#region Methods

		#region Private helper-methods

		private AxBriroTixDataWrapper m_DataWrapper = new AxBriroTixDataWrapper();

		/// <summary>
		/// Scans forward for the first sample at or after begin, compared as OLE Automation dates.
		/// Example: Date {1,2,3} with begin 1.5 gives 1. If no sample qualifies, the result is
		/// Date.Length.
		/// </summary>
		private static int GetBeginIndex(ShaftCentralLineDO sdo, DateTime begin)
		{
			int i = 0;
			double beginDouble = begin.ToOADate();

			for(; i < sdo.Date.Length; ++i)
				if(sdo.Date[i] >= beginDouble)
					break;

			return i;
		}

		/// <summary>
		/// Scans backward for the last sample at or before end. Example: Date {1,2,3} with end 2.5
		/// gives 1. If every sample is later, the result is -1, so an empty window ends up with end
		/// below begin.
		/// </summary>
		private static int GetEndIndex(ShaftCentralLineDO sdo, DateTime end)
		{
			double endDouble = end.ToOADate();

			int i = sdo.Date.Length - 1;
			for(; i >= 0; --i)
				if(sdo.Date[i] <= endDouble)
					break;

			return i;
		}

		/// <summary>
		/// Returns the time under the cursor of whichever graph is active, defaulting to the main
		/// one. DataIndex counts from the window start, so the stored begin index is added back.
		/// The result is NaN when no times are held or the sum is negative.
		/// </summary>
		private double GetActiveGraphCurrentTime()
		{
			int beginIndex = m_GraphBeginIndex;
			AxBriroTixDataWrapper.GraphData graph = m_DataWrapper.Graph;

			if(IsRefGraphActive())
			{
				beginIndex = m_RefGraphBeginIndex;
				graph = m_DataWrapper.RefGraph;
			}

			if(graph.SafeTimes == null)
				return double.NaN;

			if(beginIndex + m_ViewObject.State.DataIndex < 0)
				return double.NaN;

			return graph.SafeTimes[beginIndex + m_ViewObject.State.DataIndex];
		}

		/// <summary>
		/// Moves the cursor only when data is the active set and currentTime exactly matches a
		/// sample inside the window. Example: begin 10 with a match at 13 gives cursor position 3.
		/// </summary>
		private void SetCursorPositionOnTime(ShaftCentralLineDO sdo, int beginIndex, int endIndex, IShaftCLVO_Data data, double currentTime)
		{
			if(currentTime == double.NaN)
				return;

			if(m_ViewObject.State.ActiveData != data)
				return;

			// BinarySearch expects Date in ascending order. The length covers begin through end
			// inclusive, and a negative result means no exact match.
			int i = Array.BinarySearch(sdo.Date, beginIndex, endIndex - beginIndex + 1, currentTime);
			if(i < 0)
				return;

			m_ViewObject.Actions.Cursor.SetPosition(i - beginIndex);
		}

		/// <summary>
		/// Checks that channels 1 and 2, the element-point bearing and the bearing's rotation
		/// exist, throwing ArgumentException otherwise. It then writes properties and header and
		/// passes the arrays to setGraphData.
		/// </summary>
		private void LoadGraphData(PointNode pointNode, IShaftCLVO_Data data, ShaftCentralLineDO sdo, int beginIndex, int endIndex, SetGraphDataDelegate setGraphData)
		{

			#region Get needed data
			ChannelNode channel1 = pointNode.ModelPoint.Channels[1];
			ChannelNode channel2 = pointNode.ModelPoint.Channels[2];
			if(channel1 == null || channel2 == null)
				throw new ArgumentException("null", "channel1 or channel2");

			SlideBearingDO slidebearingDO = pointNode.ElementPointSlideBearing;
			if(slidebearingDO == null)
				throw new ArgumentException("null", "pointNode.ElementPointSlideBearing");
			// The element-point bearing is required, but a machine-point bearing takes its place
			// when one exists.
			if(pointNode.MachinePointSlideBearing != null)
				slidebearingDO = pointNode.MachinePointSlideBearing;

			MachineModelElementNode machineElement = pointNode.ParentMachineElement;
			LinkedRotationNode rotation = machineElement.LinkedRotations[slidebearingDO.RotationNumber];
			if(rotation == null)
				throw new ArgumentException("null", "pointNode.ParentMachineElement.LinkedRotation");

			#endregion
			#region Load properties
			IShaftCLVO_DataProperties properties = data.Properties;

			properties.Clearance = slidebearingDO.Properties.Clearance;
			properties.DataShiftUnit = (uint)sdo.AverageUnitType;
			properties.DataFrequencyUnit = (uint)sdo.FrequencyUnitType;

			properties.set_ChannelAngle(1, (uint)channel1.ChProperties.Angle);
			properties.set_ChannelAngle(2, (uint)channel2.ChProperties.Angle);
			properties[1] = (uint)channel1.ChProperties.Direction;
			properties[2] = (uint)channel2.ChProperties.Direction;
			properties.set_ChannelRefValue(1, slidebearingDO.Properties.TrnsRefValue1);
			properties.set_ChannelRefValue(2, slidebearingDO.Properties.TrnsRefValue2);

			// Both channels share one mode: 1 when a nearer shaft gives a greater transducer
			// value, otherwise 0.
			uint channelMode = (uint)(slidebearingDO.Properties.TheNearerShaftTheGreaterTrnsValue ? 1 : 0);
			properties.set_ChannelMode(1, channelMode);
			properties.set_ChannelMode(2, channelMode);
			#endregion
			#region Load header

			IShaftCLVO_DataHeader header = data.Header;

			header.CompanyId = ((DivisionOrWorkShopNode)pointNode.ParentMachine.ParentWorkShop).ParentPlant.ParentOrganization.OrganizationProperties.Code;
			header.CompanyName = ((DivisionOrWorkShopNode)pointNode.ParentMachine.ParentWorkShop).ParentPlant.ParentOrganization.OrganizationProperties.Name;

			header.ElementId = ((Description)pointNode.ParentMachineElement.MMEProperties).OrderNumer;
			header.ElementName = ((Description)pointNode.ParentMachineElement.MMEProperties).Name;

			header.MachineId = ((Description)pointNode.ParentMachine.MachineProperties).OrderNumer;
			header.MachineName = ((Description)pointNode.ParentMachine.MachineProperties).Name;
			header.MachineSerialNumber = pointNode.ParentMachine.MachineProperties.SerialNumber;

			header.PlantId = ((DivisionOrWorkShopNode)pointNode.ParentMachine.ParentWorkShop).ParentPlant.PlantProperties.Code;
			header.PlantName = ((DivisionOrWorkShopNode)pointNode.ParentMachine.ParentWorkShop).ParentPlant.PlantProperties.Name;

			header.PointComment = pointNode.ModelPoint.MPointProperties.Comments;
			header.PointName = pointNode.NodeName;
			header.PointNumber = pointNode.Properties.Number;
			header.PointSuffix = pointNode.ModelPoint.MPointProperties.Suffix;

			// A rotation with no linked channel leaves these defaults of -1 and an empty name.
			header.RotationId = -1;
			header.RotationName = "";
			if ( rotation.LinkedChannel != null )
			{
				header.RotationId = ((ChannelNode)rotation.LinkedChannel).ParentModelPoint.ParentPoint.Properties.Number;
				header.RotationName = ((ChannelNode)rotation.LinkedChannel).ChannelName;
			}
			header.ShopId = pointNode.ParentMachine.ParentWorkShop.WorkShopProperties.Code;
			header.ShopName = pointNode.ParentMachine.ParentWorkShop.WorkShopProperties.Name;
			#endregion
			#region Load Graph data
			float[] frequencies = null;

			// ShaftDiagram returns 0 for analog signals
			if(sdo.Frequency != null && sdo.Frequency.Length > 0)
				frequencies = sdo.Frequency;
			// The full arrays go in together with the window indices. Frequencies stay null when
			// sdo.Frequency is null or empty.
			setGraphData(data, sdo.Date, frequencies, sdo.Channel1Average, sdo.Channel2Average, beginIndex, endIndex);
			#endregion

		}

		#endregion

		#region Event handling
		public event EventHandler<ModalStateChangedEventArg> ModalStateChanged;
		public event EventHandler UserPropChanged;

		/// <summary>
		/// Re-raises the viewer's modal flag as ModalStateChanged. Copying the handler to a local
		/// keeps an unsubscribe between the check and the call from causing a null call.
		/// </summary>
		private void ShaftCLView_OnModalStateChanged(object sender, AxQuaraTra.IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEvent e)
		{
			var temp = this.ModalStateChanged;
			if(temp != null)
				temp(this, new ModalStateChangedEventArg(e.fModal));
		}

		private void SubscribeToActiveXEvents()
		{
				((AxBriroTixWrapper)m_ActiveX).OnModalStateChange += new AxQuaraTra.IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEventHandler(ShaftCLView_OnModalStateChanged);
				((AxBriroTixWrapper)m_ActiveX).OnUserPropChange += new EventHandler(ShaftCLView_OnUserPropChanged);
		}

		/// <summary>
		/// Delegates with the same target and method compare equal, so these new instances remove
		/// the handlers added in SubscribeToActiveXEvents.
		/// </summary>
		private void UnsubscribeToActiveXEvents()
		{
			((AxBriroTixWrapper)m_ActiveX).OnModalStateChange -= new AxQuaraTra.IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEventHandler(ShaftCLView_OnModalStateChanged);
			((AxBriroTixWrapper)m_ActiveX).OnUserPropChange -= new EventHandler(ShaftCLView_OnUserPropChanged);
		}

		private void ShaftCLView_OnUserPropChanged(object sender, EventArgs e)
		{
			var temp = this.UserPropChanged;
			if (temp != null)
				temp.Invoke(this, EventArgs.Empty);
		}
		#endregion
		#region ActiveX-related methods

		/// <summary>
		/// Creates the wrapper control docked to fill the parent, inside SuspendLayout/ResumeLayout
		/// and BeginInit/EndInit. The OCX interface is fetched only after the control has been
		/// added and initialised, and the language and event hooks follow.
		/// </summary>
		public void CreateActiveX(Control parentControl)
		{
			#region ActiveX
			m_ActiveX = null;
			m_ViewObject = null;

			parentControl.SuspendLayout();
			m_ActiveX = new AxBriroTixWrapper();
			m_ActiveX.Name = "AxBriroTixWrapper";
			((System.ComponentModel.ISupportInitialize)(this.m_ActiveX)).BeginInit();

			m_ActiveX.Dock = DockStyle.Fill;
			m_ActiveX.TabIndex = 0;
			parentControl.Controls.Add(m_ActiveX);

			((System.ComponentModel.ISupportInitialize)(this.m_ActiveX)).EndInit();
			parentControl.ResumeLayout(true);

			this.m_ViewObject = (IJalveno_ShaftCLViewObject)m_ActiveX.GetOcx();
			#endregion
			m_ViewObject.SetLanguage(CommonLocaleInfo.GetVdeRunningLanguage());

			this.SubscribeToActiveXEvents();
		}

		/// <summary>
		/// Does nothing when no control exists. Errors from ShutDown are swallowed, then the
		/// control is removed from its container and disposed, and both cached graphs are cleared.
		/// </summary>
		public void DestroyActiveX()
		{
			if(m_ActiveX == null)
				return;

			this.UnsubscribeToActiveXEvents();

			try
			{
				m_ViewObject.ShutDown();
			}
			catch {} // ignore exception if already shutdown

			this.m_ViewObject = null;

			m_ActiveX.ContainingControl.Controls.Remove(m_ActiveX);
			m_ActiveX.Dispose();
			m_ActiveX = null;

			m_DataWrapper.Graph.Clear();
			m_DataWrapper.RefGraph.Clear();
		}
		#endregion

		/// <summary>
		/// Pushes toolbar settings into Config between BeginUpdate and Commit. ShowText 0 gives
		/// (false,false), 1 gives (true,true), and any other value gives (true,false). The shift
		/// unit comes from channel 1's signal unit type.
		/// </summary>
		public void SetupConfiguration(PointNode pointNode, CalcNotations calcNotation)
		{
			ToolBarSettings settings = ToolBarSettings.Current;
			m_ViewObject.Config.BeginUpdate();
			m_ViewObject.Config.SetImageSize(!settings.SmallIcons);
			m_ViewObject.Config.SetBtnTextStyle(settings.ShowText!=0, settings.ShowText==1);
			m_ViewObject.Config.SetSystemOfUnits((uint)calcNotation);
			m_ViewObject.Config.Commit();

			UnitTypes unitType = ((ParameterProperties)((WaveNode)pointNode.ModelPoint.Channels[1].Signal).WProperties).UnitType;
			m_ViewObject.UserProp.ShiftUnit = (uint)unitType;
		}

		/// <summary>
		/// Sets the millisecond display separately for the screen and printer date formats, each in
		/// its own update/commit pair.
		/// </summary>
		public void SetupGUI(PointNode pointNode, bool showMSec, CalcNotations calcNotation)
		{
			SetupConfiguration(pointNode, calcNotation);

			m_ViewObject.ScreenProp.BeginUpdate();
			m_ViewObject.ScreenProp.DateTimeFormat.ShowMSec = showMSec;
			m_ViewObject.ScreenProp.Commit();

			m_ViewObject.PrinterProp.BeginUpdate();
			m_ViewObject.PrinterProp.DateTimeFormat.ShowMSec = showMSec;
			m_ViewObject.PrinterProp.Commit();

		}

		public void LoadViewProp()
		{
			// Returns quietly when no viewer exists.
			if(m_ViewObject == null) return;

			StorageWrapper storageWrapper = new StorageWrapper();

			storageWrapper.LoadFromFile(ViewPropFileName);
			try
			{
				m_ViewObject.Storage.LoadViewProp((QuaraTra.IStorage)storageWrapper.Storage);
			}
			catch(COMException ce)
			{
				if(ce.ErrorCode != -2147397628) // ignore exception if ViewProp is from an older exe version
					throw;
			}
		}

		/// <summary>
		/// The viewer writes into a fresh storage, which is then saved over the same file
		/// LoadViewProp reads.
		/// </summary>
		public void SaveViewProp()
		{
			if(m_ViewObject == null) return;

			StorageWrapper storageWrapper = new StorageWrapper();

			m_ViewObject.Storage.SaveViewProp((QuaraTra.IStorage)storageWrapper.Storage);
			storageWrapper.SaveToFile(ViewPropFileName);
		}

		public void LoadUserProp(byte[] propArray)
		{
			if(m_ViewObject == null) return;

			// A null array passes null storage to the viewer instead of an empty one.
			if(propArray == null)
			{
				m_ViewObject.Storage.LoadUserProp(null);
				return;
			}

			StorageWrapper storageWrapper = new StorageWrapper();

			storageWrapper.AsByteArray = propArray;

			try
			{
				m_ViewObject.Storage.LoadUserProp((QuaraTra.IStorage)storageWrapper.Storage);
			}
			catch(COMException ce)
			{
				if(ce.ErrorCode != -2147397628) // ignore exception if UserProp is from an older exe version
					throw;
			}
		}

		/// <summary>
		/// propArray stays null when no viewer exists.
		/// </summary>
		public void SaveUserProp(out byte[] propArray)
		{
			propArray = null;
			if (m_ViewObject == null) return;

			StorageWrapper storageWrapper = new StorageWrapper();

			m_ViewObject.Storage.SaveUserProp((QuaraTra.IStorage)storageWrapper.Storage);
			propArray = storageWrapper.AsByteArray;
		}

		/// <summary>
		/// Loads both graphs in one call. The cursor time is read before anything changes, because
		/// the loads overwrite the stored window indices. For each graph, the load or clear is
		/// committed in a finally block. The wrapper graph held before the load is then cleared,
		/// even if Commit throws.
		/// </summary>
		public void LoadData(PointNode pointNode, ShaftCentralLineDO sdo, DateTime begin, DateTime end, ShaftCentralLineDO refSdo, DateTime refBegin, DateTime refEnd)
		{
			if(m_ViewObject == null) throw new Exception("ViewObject not created");
			if(sdo != null && begin > end) throw new ArgumentException("begin > end", "begin or end");
			if(refSdo != null && refBegin > refEnd) throw new ArgumentException("refBegin > refEnd", "refBegin or refEnd");

			IShaftCLVO_Data data = m_ViewObject.Data;
			IShaftCLVO_Data refData = m_ViewObject.RefData;

			// If sdo and refSdo are the same object, the main graph is cleared and only the
			// reference graph is loaded.
			bool loadMainGraph = sdo != null && sdo != refSdo;
			bool loadRefGraph = refSdo != null;

			AxBriroTixDataWrapper.GraphData swappedGraph = m_DataWrapper.Graph;

			double currentTime = this.GetActiveGraphCurrentTime();

			data.BeginUpdate();
			try
			{
				if(loadMainGraph)
				{
					// The window indices are stored as the arguments are evaluated, for later
					// cursor moves.
					LoadGraphData(pointNode, data, sdo, m_GraphBeginIndex = GetBeginIndex(sdo, begin), m_GraphEndIndex = GetEndIndex(sdo, end), new SetGraphDataDelegate(m_DataWrapper.SetGraphData));
				}
				else
					m_ViewObject.Data.Clear();
			}
			finally
			{
				try
				{
					data.Commit();
				}
				finally
				{
					swappedGraph.Clear();
					// When nothing was loaded, the wrapper's current graph is cleared as well.
					if(!loadMainGraph) m_DataWrapper.Graph.Clear();
				}
			}
			swappedGraph = m_DataWrapper.RefGraph;
			refData.BeginUpdate();
			try
			{
				if(loadRefGraph)
				{
					LoadGraphData(pointNode, refData, refSdo,
						m_RefGraphBeginIndex = GetBeginIndex(refSdo, refBegin), m_RefGraphEndIndex = GetEndIndex(refSdo, refEnd),
						new SetGraphDataDelegate(m_DataWrapper.SetRefGraphData));
				}
				else
					m_ViewObject.RefData.Clear();
			}
			finally
			{
				try
				{
					refData.Commit();
				}
				finally
				{
					swappedGraph.Clear();
					if(!loadRefGraph) m_DataWrapper.RefGraph.Clear();
				}
			}

			// The cursor is restored only on a graph that was just loaded and is the active one.
			if(loadMainGraph && this.IsMainGraphActive())
				SetCursorPositionOnTime(sdo, m_GraphBeginIndex, m_GraphEndIndex, data, currentTime);
			if(loadRefGraph && this.IsRefGraphActive())
				SetCursorPositionOnTime(refSdo, m_RefGraphBeginIndex, m_RefGraphEndIndex, refData, currentTime);

		}

		/// <summary>
		/// Does the main-graph half of LoadData. It also skips the cursor restore when sdo has no
		/// samples.
		/// </summary>
		public void LoadMainData(PointNode pointNode, ShaftCentralLineDO sdo, DateTime begin, DateTime end)
		{
			if(m_ViewObject == null) throw new Exception("ViewObject not created");
			if(sdo != null && begin > end) throw new ArgumentException("begin > end", "begin or end");

			IShaftCLVO_Data data = m_ViewObject.Data;
			bool loadGraph = sdo != null;

			double currentTime = this.GetActiveGraphCurrentTime();
			AxBriroTixDataWrapper.GraphData swappedGraph = m_DataWrapper.Graph;

			data.BeginUpdate();
			try
			{
				if(loadGraph)
				{
					LoadGraphData(pointNode, data, sdo, m_GraphBeginIndex = GetBeginIndex(sdo, begin), m_GraphEndIndex = GetEndIndex(sdo, end), new SetGraphDataDelegate(m_DataWrapper.SetGraphData));
				}
				else
					m_ViewObject.Data.Clear();
			}
			finally
			{
				try
				{
					data.Commit();
				}
				finally
				{
					swappedGraph.Clear();
					if(!loadGraph) m_DataWrapper.Graph.Clear();
				}
			}

			if(loadGraph && sdo.Date.Length > 0 && this.IsMainGraphActive())
				SetCursorPositionOnTime(sdo, m_GraphBeginIndex, m_GraphEndIndex, data, currentTime);
		}

		/// <summary>
		/// Does the reference-graph half of LoadData, with the same commit and cleanup order.
		/// </summary>
		public void LoadRefData(PointNode pointNode, ShaftCentralLineDO refSdo, DateTime refBegin, DateTime refEnd)
		{
			if(m_ViewObject == null) throw new Exception("ViewObject not created");
			if(refSdo != null && refBegin > refEnd) throw new ArgumentException("refBegin > refEnd", "refBegin or refEnd");

			IShaftCLVO_Data refData = m_ViewObject.RefData;
			bool loadGraph = refSdo != null;

			AxBriroTixDataWrapper.GraphData swappedGraph = m_DataWrapper.RefGraph;
			double currentTime = this.GetActiveGraphCurrentTime();

			refData.BeginUpdate();
			try
			{
				if(loadGraph)
				{
					LoadGraphData(pointNode, refData, refSdo,
						m_RefGraphBeginIndex = GetBeginIndex(refSdo, refBegin), m_RefGraphEndIndex = GetEndIndex(refSdo, refEnd),
						new SetGraphDataDelegate(m_DataWrapper.SetRefGraphData));
				}
				else
					m_ViewObject.RefData.Clear();
			}
			finally
			{
				try
				{
					refData.Commit();
				}
				finally
				{
					swappedGraph.Clear();
					if(!loadGraph) m_DataWrapper.RefGraph.Clear();
				}
			}

			if(loadGraph && this.IsRefGraphActive())
				SetCursorPositionOnTime(refSdo, m_RefGraphBeginIndex, m_RefGraphEndIndex, refData, currentTime);

		}

		/// <summary>
		/// Empties both data sets. The wrapper graphs are cleared even if a Commit throws, and
		/// nothing happens when no viewer exists.
		/// </summary>
		public void ClearData()
		{
			if(m_ViewObject == null) return;

			m_ViewObject.Data.BeginUpdate();
			try
			{
				m_ViewObject.Data.Clear();
			}
			finally
			{
				try
				{
					m_ViewObject.Data.Commit();
				}
				finally
				{
					m_DataWrapper.Graph.Clear();
				}
			}

			m_ViewObject.RefData.BeginUpdate();
			try
			{
				m_ViewObject.RefData.Clear();
			}
			finally
			{
				try
				{
					m_ViewObject.RefData.Commit();
				}
				finally
				{
					m_DataWrapper.RefGraph.Clear();
				}
			}
		}

		/// <summary>
		/// index is an absolute sample index. It is clamped to the window, then made relative.
		/// Example: begin 10, end 20, index 25 gives cursor position 10. The call is ignored unless
		/// the chosen graph is the active one.
		/// </summary>
		public void SetCursorPosition(int index, bool forRefGraph)
		{
			if(m_ViewObject == null || m_ViewObject.State.ActiveData == null)
				return;

			IShaftCLVO_Data data = m_ViewObject.Data;
			int beginIndex = m_GraphBeginIndex;
			int endIndex = m_GraphEndIndex;
			if(forRefGraph)
			{
				data = m_ViewObject.RefData;
				beginIndex = m_RefGraphBeginIndex;
				endIndex = m_RefGraphEndIndex;
			}

			if(m_ViewObject.State.ActiveData != data)
				return;

			if(index < beginIndex)
				index = beginIndex;
			if(index > endIndex)
				index = endIndex;

			m_ViewObject.Actions.Cursor.SetPosition(index - beginIndex);
		}

		/// <summary>
		/// Compares the active data reference with Data. This needs a created viewer, as does
		/// IsRefGraphActive.
		/// </summary>
		public bool IsMainGraphActive()
		{
			if(m_ViewObject.State.ActiveData == m_ViewObject.Data)
				return true;
			return false;
		}

		public bool IsRefGraphActive()
		{
			if(m_ViewObject.State.ActiveData == m_ViewObject.RefData)
				return true;
			return false;
		}

		public void SetRefGraphVisible()
		{
			// Writes the flag only when it is currently false, and does nothing without a viewer.
			if (m_ViewObject!=null)
				if( !m_ViewObject.UserProp.RefGraphIsVisible) 
					m_ViewObject.UserProp.RefGraphIsVisible  = true;
		}
		public bool IsRefGraphVisible()
		{
			return m_ViewObject.UserProp.RefGraphIsVisible;
		}
		#endregion
	}


	/// <summary>
	/// Carries the viewer's modal flag to ModalStateChanged subscribers.
	/// </summary>
	public sealed class ModalStateChangedEventArg : EventArgs
	{
		private bool m_Modal;

		public ModalStateChangedEventArg(bool arg)
		{
			this.m_Modal = arg;
		}

		public bool Modal
		{
			get { return this.m_Modal; }
		}
	}
}
