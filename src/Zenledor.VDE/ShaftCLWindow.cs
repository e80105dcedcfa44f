/*
 * Hosts a shaft centerline ActiveX view in one shared window, driven only through static members
 * that delegate to a single ShaftCLWorker. InitializeWindow must run first: it creates the
 * control, hooks modal-state notifications and loads the view settings and default user settings,
 * and FinalizeWindow reverses these steps. Each show call first saves the user settings of the
 * previously loaded point into the per-database settings, keyed by that point's parent machine
 * model. It then switches to the new point, shows the window, sets up the GUI, loads the data and
 * applies the settings stored for the new machine. FreeData stores the settings the same way
 * before it clears the data.
 */
using System;
using System.Windows.Forms;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDEConnectivity;
using Zenledor.VDEaxShaftCLVO;

namespace Zenledor.VDE
{
	internal class ShaftCLWindow : Form
	{
		static ShaftCLWindow m_Instance = new ShaftCLWindow();
		static ShaftCLWorker m_Worker = new ShaftCLWorker();

		static PointNode m_CurrentPointLoaded = null;
		/// <summary>
		/// Both accessors dereference m_CurrentPointLoaded, so they are usable only while a point
		/// is loaded; because the key is the machine model, all points of one machine share these
		/// settings.
		/// </summary>
		static byte[] m_CurrentUserProp
		{
			get { return ModeWindow1DB.CurrentDBUserSettings.ShaftCLWindowUserProps[m_CurrentPointLoaded.ParentMachineModelNode.Identifier]; }
			set { ModeWindow1DB.CurrentDBUserSettings.ShaftCLWindowUserProps[m_CurrentPointLoaded.ParentMachineModelNode.Identifier] = value; }
		}
		ShaftCLWindow(): base()
		{
			InitializeComponent();
		}
		static void OnShaftCLVOModalStateChanged(object sender, ModalStateChangedEventArg e)
		{
			if (e.Modal)
				MainForm.BeforeNativeDialogShow();
			else
				MainForm.AfterNativeDialogHide();
		}
		static void ShowAndLoadConfig(PointNode pointNode, bool showMSec)
		{
			// Saving must happen before m_CurrentPointLoaded is overwritten, or the settings would
			// be stored under the new point's machine.
			if(m_CurrentPointLoaded!= null)
			{
				byte[] prop = null;
				m_Worker.SaveUserProp(out prop);
				m_CurrentUserProp = prop;
			}
			m_CurrentPointLoaded = pointNode;
			if (!ShaftCLWindow.IsShowing())
				m_Instance.Show(MainForm.TheForm);
			m_Worker.SetupGUI(m_CurrentPointLoaded, showMSec, ModeWindow1DB.RefTable.UnitsTables.GetCurrentNotation());
		}
		protected override void Dispose(bool disposing)
		{
			// Disposing runs the same hide and free steps that shutdown uses.
			HideWin();
			FreeData();
		}
		public static void InitializeWindow()
		{
			m_Instance.Text = ResourceLoaderStr.GetString("ShaftCLWindowText");
			m_Worker.CreateActiveX(m_Instance);
			m_Worker.ModalStateChanged += OnShaftCLVOModalStateChanged;
			m_Worker.LoadViewProp();
			m_Worker.LoadUserProp(null);
		}
		public static void FinalizeWindow()
		{
			HideWin();
			FreeData();
			m_Worker.SaveViewProp();
			m_Worker.ModalStateChanged -= OnShaftCLVOModalStateChanged;
			m_Worker.DestroyActiveX();
		}
		public static bool CanShowForPoint(PointNode pointNode)
		{
			if (Program.WorkLevel < 4)
				return false;
			if (pointNode == null)
				return false;
			WaveNode wave = null;
			// Channel 1 must carry a wave signal, and the channels must form an orbit.
			if (pointNode.ModelPoint.Channels[1] != null)
				wave = pointNode.ModelPoint.Channels[1].Signal as WaveNode;
			if (wave == null)
				return false;
			if (!pointNode.ModelPoint.Channels.HasOrbit)
				return false;
			// Only the micron and mil units qualify; any other unit returns false.
			switch (wave.WProperties.UnitType)
			{
				case UnitTypes.Micron:
				case UnitTypes.Mil:
					{
						SlideBearingDO sb = pointNode.ElementPointSlideBearing;
						if (sb == null)
							return false;
						// The element's slide bearing must exist, but a machine-level bearing,
						// when present, supplies the rotation number instead.
						if (pointNode.MachinePointSlideBearing != null)
							sb = pointNode.MachinePointSlideBearing;
						MachineModelElementNode element = pointNode.ParentMachineElement;
						LinkedRotationNode rot = element.LinkedRotations[sb.RotationNumber];
						if (rot == null)
							return false;
						return true;
					}
			}
			return false;
		}
		public static void ShowAndLoadMainGraph(PointNode pointNode, ShaftCentralLineDO data, DateTime begin, DateTime end, bool showMSec)
		{
			ShowAndLoadConfig(pointNode, showMSec);
			m_Worker.LoadMainData(m_CurrentPointLoaded, data, begin, end);
			// The stored user settings are applied only after the data has been loaded.
			m_Worker.LoadUserProp(m_CurrentUserProp);
		}
		public static void ShowAndLoadAllGraphs(PointNode pointNode, ShaftCentralLineDO data, DateTime begin, DateTime end, ShaftCentralLineDO refData, DateTime refBegin, DateTime refEnd, bool showMSec)
		{
			ShowAndLoadConfig(pointNode, showMSec);
			m_Worker.LoadData(m_CurrentPointLoaded, data, begin, end, refData, refBegin, refEnd);
			m_Worker.LoadUserProp(m_CurrentUserProp);
		}
		public static bool IsShowing()
		{
			return m_Instance.Visible;
		}
		public static void FreeData()
		{
			if (m_CurrentPointLoaded != null)
			{
				byte[] prop = null;
				m_Worker.SaveUserProp(out prop);
				m_CurrentUserProp = prop;
			}
			// The point is cleared before ClearData, so a failure there still leaves no point
			// loaded; exceptions are reported through the main form and not rethrown.
			m_CurrentPointLoaded = null;
			try
			{
				m_Worker.ClearData();
			}
			catch (VDException exc)
			{
				MainForm.TreatVDException(exc);
			}
			catch (Exception exc)
			{
				MainForm.TreatVDException(new VDException(exc));
			}
		}
		public static void HideWin()
		{
			m_Instance.Hide();
			// Focus returns to the main form only when it can be selected.
			if (MainForm.TheForm.CanSelect)
				MainForm.TheForm.Select();
		}
		public static void SetCursorPosition(int index, bool forRefGraph)
		{
			m_Worker.SetCursorPosition(index, forRefGraph);
		}
		public static void SetRefGraphVisible(bool act)
		{
			// This can only turn the reference graph on, and only while the window is visible;
			// false does nothing.
			if (act && IsShowing())
				m_Worker.SetRefGraphVisible();
		}
		void InitializeComponent()
		{
			this.SuspendLayout();
			// ShaftCLWindow
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(628, 528);
			this.DoubleBuffered = true;
			this.MinimumSize = new System.Drawing.Size(300, 150);
			this.Name = "ShaftCLWindow";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "ShaftCLWindow";
			this.ResumeLayout(false);
		}
	}
}
