/*
 * Shows a shaft centerline plot for one realtime measurement point, using a worker that draws a
 * main graph from the point's cache and an optional reference graph from stored trends.
 * LoadDataFrom binds the page to a point node, loads that machine's user properties, resets the
 * cache and draws once. While receiving is on, each ParamsEDShaftCLChanged from the point raises
 * m_CacheChanged, which redraws the main graph on the UI thread. A modal state reported by the
 * worker pauses receiving and resumes it afterwards, and every worker call is made under
 * m_ObjLock.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zenledor.VDEConnectivity;

using Zenledor.VDERealtime;
using Zenledor.VDEHModel;

using Zenledor.VDEaxShaftCLVO;

using Zenledor.VDE.Properties;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;


namespace Zenledor.VDE
{
	/// <summary>
	/// Holds device memory info and the current seance description, set only by the constructor and
	/// exposed read-only.
	/// </summary>
	internal class CurrentInfo_DO
	{
		private DeviceMemoryInfoDO m_DeviceMemoryInfo;
		private SeanceDescriptionDO m_CurrentSeanceInfo;

		public CurrentInfo_DO(DeviceMemoryInfoDO deviceMemoryInfo, SeanceDescriptionDO currentSeanceInfo)
		{
			m_DeviceMemoryInfo = deviceMemoryInfo;
			m_CurrentSeanceInfo = currentSeanceInfo;
		}

		public DeviceMemoryInfoDO DeviceMemoryInfo
		{
			get
			{
				return m_DeviceMemoryInfo;
			}
		}

		public SeanceDescriptionDO CurrentSeanceInfo
		{
			get
			{
				return m_CurrentSeanceInfo;
			}
		}
	}

	internal class DPRtShaftCL: DataPage
	{
		#region static
		public static string CaptionResName = "titleShaftCLViewPage";
		public static string IconResName = "ShaftCL";
		#endregion
		#region members 
		private ModeWindowRealtime.IMachineDataSource m_DataSource = null;
		private RTPointNode m_PointNode = null;
		/// <summary>
		/// Keeps the node that was bound before the last FreeDataLoaded.
		/// </summary>
		private RTPointNode m_PreviousPointNode = null;

		private ShaftCLWorker m_Worker = new ShaftCLWorker();
		/// <summary>
		/// Guards every call into m_Worker, since cache events can arrive from threads other than
		/// the UI thread.
		/// </summary>
		private object m_ObjLock = new Object();

		private bool m_AutoRefreshOn = false;
		/// <summary>
		/// Set only when a modal state interrupted active receiving, so that leaving the modal
		/// state restarts receiving in that case alone.
		/// </summary>
		private bool m_ResumeAfterModal = false;

		/// <summary>
		/// Raised on the initial load and on each point change; OnShowMainShaftCLGraph is its only
		/// subscriber here.
		/// </summary>
		private event EventHandler m_CacheChanged;

		/// <summary>
		/// Records whether the reference graph was visible at the last property change, so it is
		/// loaded only when it turns visible.
		/// </summary>
		private bool m_CanBeUpdatedRefGraph = true;

		private System.ComponentModel.IContainer components = null;
		#endregion

		#region constructor
		public DPRtShaftCL()
		{
			InitializeComponent();

			lock(m_ObjLock)
			{
				m_Worker.CreateActiveX(this);
				m_Worker.LoadViewProp();
				// No node is bound yet, so null is passed; LoadDataFrom reloads the properties for
				// the bound machine.
				m_Worker.LoadUserProp(null);
			}
		}
		#endregion

		#region base overrides

		public override void LoadDataFrom(object dataObject)
		{
			m_DataSource = dataObject as ModeWindowRealtime.IMachineDataSource;
			if(m_DataSource == null)
				return;

			m_PointNode = m_DataSource.DataSource as RTPointNode;
			if(m_PointNode == null)
				return;

			// A point in warning state shows a message label and returns before any handler is
			// attached.
			if(!CheckPointChannelConfigured())
				return;

			m_CacheChanged += new EventHandler(OnShowMainShaftCLGraph);

			lock(m_ObjLock)
			{
				m_Worker.LoadUserProp(m_CurrentUserProp);
				m_CanBeUpdatedRefGraph = m_Worker.IsRefGraphVisible();

				m_Worker.ModalStateChanged += new EventHandler<ModalStateChangedEventArg>(OnShaftCLVOModalStateChanged);
				m_Worker.UserPropChanged += new EventHandler(OnActiveXUserPropChanged);
			}

			TimeSpan extrapolatedTimeSpan 
				= TimeSpan.FromSeconds(Settings.Default.DPRtShaftCL_ShaftCLCacheTimeSpanInSecond);
			m_PointNode.ResetShaftCLCache(extrapolatedTimeSpan);

			// Raising the event right away draws the main graph from the freshly reset cache
			// before any live update arrives.
			EventHandler tmp = m_CacheChanged;
			if(tmp != null)
				tmp(this, EventArgs.Empty);

			// Lets pending window messages run before the reference graph is loaded.
			Application.DoEvents();

			if(m_Worker.IsRefGraphVisible())
				ShowRefShaftCLGraph();

			// AutoRefreshOn may have been set before loading, so receiving starts only here, once
			// a node is bound.
			if(m_AutoRefreshOn)
				BeginReceiveData();
		}

		public override void FreeDataLoaded()
		{
			if(m_PointNode == null)
				return;

			// A new delegate instance removes the earlier one because delegates compare equal by
			// target and method.
			m_CacheChanged -= new EventHandler(OnShowMainShaftCLGraph);
			lock (m_ObjLock)
			{
				m_Worker.ModalStateChanged -= new EventHandler<ModalStateChangedEventArg>(OnShaftCLVOModalStateChanged);
				m_Worker.UserPropChanged -= new EventHandler(OnActiveXUserPropChanged);
			}

			m_PreviousPointNode = m_PointNode;
			m_DataSource = null;
			m_PointNode = null;
		}

		public override void BeforeDestroy()
		{
			lock(m_ObjLock)
			{
				if(m_Worker != null)
				{
					m_Worker.SaveViewProp();
					m_Worker.DestroyActiveX();
					m_Worker = null;
				}
			}
			base.BeforeDestroy();
		}

		#endregion
		/// <summary>
		/// May run on the point's thread; OnShowMainShaftCLGraph does the marshaling to the UI
		/// thread.
		/// </summary>
		void OnParamsEDShaftCLChanged(object sender, RTPointNode.ParamsEDShaftCLArgs e)
		{
			EventHandler tmp = m_CacheChanged;
			if(tmp != null)
				tmp(this, EventArgs.Empty);
		}

		/// <summary>
		/// True only when both vibration channels and the tacho channel report an acceptable
		/// validity.
		/// </summary>
		private bool IsValidShaftCLData(IShaftCLED_DO shaftCLED)
		{
			int validity1 = 0, validity2 = 0, validity3 = 0;
			shaftCLED.getVibroChannel1ValueValidity(out validity1);
			shaftCLED.getVibroChannel2ValueValidity(out validity2);
			shaftCLED.getTachoChannelValueValidity(out validity3);
			return (IsAcceptable(validity1) && IsAcceptable(validity2) && IsAcceptable(validity3));
		}

		/// <summary>
		/// Accepts ValidityOK and ValidityInaccuratePhases; any other code, including an undefined
		/// value, is rejected.
		/// </summary>
		private bool IsAcceptable(int validityData)
		{
			ValidityDataTypes data = (ValidityDataTypes)validityData;
			return (data == ValidityDataTypes.ValidityOK || data == ValidityDataTypes.ValidityInaccuratePhases ? true : false);
		}

		private void StartReceiveData()
		{
			m_AutoRefreshOn = true;
			m_PointNode.ParamsEDShaftCLChanged += new EventHandler<RTPointNode.ParamsEDShaftCLArgs>(OnParamsEDShaftCLChanged);
		}

		private void StopReceiveData()
		{
			m_AutoRefreshOn = false;
			m_PointNode.ParamsEDShaftCLChanged -= new EventHandler<RTPointNode.ParamsEDShaftCLArgs>(OnParamsEDShaftCLChanged);
		}

		#region handlers
		private void OnShaftCLVOModalStateChanged(object sender, ModalStateChangedEventArg e)
		{
			if(e.Modal)
			{
				if(m_AutoRefreshOn)
				{
					StopReceiveData();
					m_ResumeAfterModal = true;
				}
			}
			else if(m_ResumeAfterModal)
			{
				m_ResumeAfterModal = false;
				StartReceiveData();
			}
		}

		/// <summary>
		/// Returns false when there is no reference data or its Date array is empty, which
		/// OnActiveXUserPropChanged reports to the user.
		/// </summary>
		private bool ShowRefShaftCLGraph()
		{
			MainForm.UseWaitCursorForLongOperation();

			ShaftCentralLineDO shaftCLDO = m_PointNode.GetRefShaftCL();			
			if(shaftCLDO != null && shaftCLDO.Date.Length > 0)
			{
				lock (m_ObjLock)
				{
					m_Worker.LoadRefData(m_PointNode.PointNode,shaftCLDO,GetBeginTime(shaftCLDO), GetEndTime(shaftCLDO));
				}
				return true;
			}
			return false;
		}

		private delegate void OnShowMainShaftCLGraphDelegate(object sender, EventArgs e);

		/// <summary>
		/// Off the UI thread, Invoke re-enters this method synchronously on the UI thread; there
		/// the cursor goes to the last sample, e.g. index 99 for 100 dates.
		/// </summary>
		private void OnShowMainShaftCLGraph(object sender, EventArgs e)
		{
			if(!this.InvokeRequired)
			{
				lock(m_ObjLock)
				{
					ShaftCentralLineDO shaftCLDO = m_PointNode.GetShaftCLDOfromCache();					
					m_Worker.LoadMainData(m_PointNode.PointNode,shaftCLDO,GetBeginTime(shaftCLDO), GetEndTime(shaftCLDO));
					if(m_Worker.IsMainGraphActive())
						m_Worker.SetCursorPosition(shaftCLDO.Date.GetUpperBound(0), false);
				}
			}
			else
			{				
				OnShowMainShaftCLGraphDelegate callback = new OnShowMainShaftCLGraphDelegate(OnShowMainShaftCLGraph);
				Invoke(callback, new object[] { sender, e });
			}
		}

		/// <summary>
		/// Example: the graph is hidden, so the flag is false; the user shows it, the flag is still
		/// false, so reference data loads or a message appears; the flag then becomes true, so
		/// later changes while visible do not reload.
		/// </summary>
		private void OnActiveXUserPropChanged(object sender, EventArgs e)
		{
			if(m_Worker.IsRefGraphVisible())
			{
				if(!m_CanBeUpdatedRefGraph)
					if(!ShowRefShaftCLGraph())
					{
						string capText;
						if(m_PointNode.CanRequestData)
							capText = ResourceLoaderStr.GetString("dlgShaftCLNoCurrentTrendsText");
						else
							capText = ResourceLoaderStr.GetString("dlgShaftCLNoCurrentTrendsWithoutConnectionText");

						MessageBox.Show(this, capText , ResourceLoaderStr.GetString("dlgShaftCLNoCurrentTrendsCaption") ,MessageBoxButtons.OK);
					}

				m_CanBeUpdatedRefGraph = true;
			}
			else
				m_CanBeUpdatedRefGraph = false;
		}

		/// <summary>
		/// Dates are OLE Automation values; an empty array gives the default DateTime.
		/// </summary>
		private DateTime GetBeginTime(ShaftCentralLineDO shaftCLDO)
		{
			if(shaftCLDO.Date.Length > 0)
				return DateTime.FromOADate(shaftCLDO.Date[shaftCLDO.Date.GetLowerBound(0)]);
			else
				return new DateTime();
		}

		private DateTime GetEndTime(ShaftCentralLineDO shaftCLDO)
		{
			if(shaftCLDO.Date.Length > 0)
				return DateTime.FromOADate(shaftCLDO.Date[shaftCLDO.Date.GetUpperBound(0)]);
			else
				return new DateTime();
		}
		#endregion

		#region protected
		/// <summary>
		/// Keyed by the parent machine's Identifier, so every point of one machine shares a single
		/// stored blob; the parent must be a StructNode.
		/// </summary>
		private byte[] m_CurrentUserProp
		{
			get
			{
				return ModeWindow1DB.CurrentDBUserSettings.ShaftCLWindowUserProps[((StructNode)m_PointNode.PointNode.ParentMachineModelNode).Identifier];
			}
			set
			{
				ModeWindow1DB.CurrentDBUserSettings.ShaftCLWindowUserProps[((StructNode)m_PointNode.PointNode.ParentMachineModelNode).Identifier] = value;
			}
		}

		#endregion

		#region public
		public void BeginReceiveData()
		{
			StartReceiveData();
		}

		/// <summary>
		/// Marks the node's shaft data as valid, stops receiving, then writes the worker's user
		/// properties back to the database settings.
		/// </summary>
		public void EndReceiveData()
		{
			m_PointNode.IsValidShaftCLData = true;
			StopReceiveData();

			lock(m_ObjLock)
			{
				byte[] userProp = null;
				m_Worker.SaveUserProp(out userProp);
				m_CurrentUserProp = userProp;
			}
		}

		/// <summary>
		/// Receiving is paused while the trend loads and restored only if it was on before.
		/// </summary>
		public void LoadCurrentTrendsRefGraph(RefTableDeviceTypes refTableDeviceTypes)
		{
			bool isReceiveData = m_AutoRefreshOn;
			if(isReceiveData)
				StopReceiveData();

			if(m_PointNode.LoadTrend(refTableDeviceTypes))
				if(m_Worker.IsRefGraphVisible())
					ShowRefShaftCLGraph();

			if(isReceiveData)
				StartReceiveData();
		}

		public bool CheckPointChannelConfigured()
		{
			if(m_PointNode.WarningState)
			{					
				DataPage.ShowHideMessageLabel(this, ResourceLoaderStr.GetString("lblWrongPointForShaftCL"));
				return false;
			}
			else
				DataPage.ShowHideMessageLabel(this, "");
			return true;
		}

		/// <summary>
		/// The setter only changes the flag and attaches no handler; it takes effect at the next
		/// LoadDataFrom.
		/// </summary>
		public bool AutoRefreshOn
		{
			get
			{
				return m_AutoRefreshOn;
			}
			set
			{
				m_AutoRefreshOn = value;
			}
		}

		public bool CanBeUpdatedRefGraph
		{
			get
			{
				return m_CanBeUpdatedRefGraph;
			}
		}
		#endregion

		#region Protected members
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// DPRtShaftCL
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "DPRtShaftCL";
			this.Size = new System.Drawing.Size(500, 462);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
