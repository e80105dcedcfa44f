/*
 * Hosts a spectrum cascade ActiveX view in one shared window, driven through static members and a
 * single SignalViewerWorkerTnd. Loading and showing are separate steps. SetData prepares the
 * channel data for a point from either real-time trends or a fast-trends family and records
 * whether this succeeded, and ShowForInterval shows the window for a time range only when it did.
 * User settings are saved per machine model whenever the point changes or the data is freed. View
 * settings are loaded when the window is shown and saved when it is hidden.
 */
using System;
using System.Windows.Forms;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDEConnectivity;
using Zenledor.VDEaxSVO;

namespace Zenledor.VDE
{
	internal class TndSpecCascadeWindow : Form
	{
		static TndSpecCascadeWindow m_Instance = new TndSpecCascadeWindow();
		static SignalViewerWorkerTnd m_Worker = new SignalViewerWorkerTnd();

		static PointNode m_CurrentPointLoaded = null;
		static bool m_DataIsValid = false;
		/// <summary>
		/// Both accessors dereference m_CurrentPointLoaded and key the settings by the point's
		/// machine model, so they are valid only while a point is loaded.
		/// </summary>
		static byte[] m_CurrentUserProp
		{
			get { return ModeWindow1DB.CurrentDBUserSettings.TndSpecCascadeWindowUserProps[m_CurrentPointLoaded.ParentMachineModelNode.Identifier]; }
			set { ModeWindow1DB.CurrentDBUserSettings.TndSpecCascadeWindowUserProps[m_CurrentPointLoaded.ParentMachineModelNode.Identifier] = value; }
		}
		TndSpecCascadeWindow(): base()
		{
			InitializeComponent();
		}
		protected override void Dispose(bool disposing)
		{
			// Disposing only hides the window, which also saves the view settings if it was
			// visible.
			HideWin();
		}
		public static void InitializeWindow()
		{
			m_Instance.Text = ResourceLoaderStr.GetString("TndSpecCascadeWindowText");
			m_Worker.CreateActiveX(m_Instance);
			// The GUI is set up once here, without a point, rather than on each show.
			m_Worker.SetupGUI();
		}
		public static void FinalizeWindow()
		{
			HideWin();
			FreeData();
			m_Worker.DestroyActiveX();
		}
		public static bool CanShowForPoint(PointNode pointNode)
		{
			if (Program.WorkLevel < 4)
				return false;
			if (pointNode == null)
				return false;
			WaveNode wave = null;
			if (pointNode.ModelPoint.Channels[1] != null)
				wave = pointNode.ModelPoint.Channels[1].Signal as WaveNode;
			if (wave == null)
				return false;
			// Only a wave signal on channel 1 is required; there is no orbit or unit check.
			return true;
		}
		public static bool CanShowForDataLoaded()
		{
			return m_DataIsValid;
		}
		public static void SetData(PointNode pointNode, DirectionTypes dir, RTTrends tdo)
		{
			if (m_CurrentPointLoaded != null)
			{
				byte[] prop;
				m_Worker.SaveUserProp(out prop);
				m_CurrentUserProp = prop;
			}
			m_CurrentPointLoaded = pointNode;
			try
			{
				// An exception is reported to the main form and not rethrown, and the user
				// settings for the new point's machine are still loaded afterwards.
				m_DataIsValid = m_Worker.PrepareChannelData(pointNode, dir, tdo);
			}
			catch (VDException exc)
			{
				MainForm.TreatVDException(exc);
			}
			catch (Exception exc)
			{
				MainForm.TreatVDException(new VDException(exc));
			}
			m_Worker.LoadUserProp(m_CurrentUserProp);
		}
		public static void SetData(PointNode pointNode, DirectionTypes dir, FastTrendsFamilyDO family)
		{
			if (m_CurrentPointLoaded != null)
			{
				byte[] prop;
				m_Worker.SaveUserProp(out prop);
				m_CurrentUserProp = prop;
			}
			m_CurrentPointLoaded = pointNode;
			try
			{
				m_DataIsValid = m_Worker.PrepareChannelData(pointNode, dir, family);
			}
			catch (VDException exc)
			{
				MainForm.TreatVDException(exc);
			}
			catch (Exception exc)
			{
				MainForm.TreatVDException(new VDException(exc));
			}
			m_Worker.LoadUserProp(m_CurrentUserProp);
		}
		/// <summary>
		/// Does nothing until data has been prepared successfully; the saved view settings are
		/// loaded only when the window is shown, so an interval update keeps the current view.
		/// </summary>
		public static void ShowForInterval(DateTime begin, DateTime end)
		{
			if (!CanShowForDataLoaded())
				return;
			if (!IsShowing())
			{
				m_Worker.LoadViewProp();
				m_Instance.Show(MainForm.TheForm);
				m_Instance.Update();
			}
			m_Worker.ShowForInterval(begin, end);
		}
		public static bool IsShowing()
		{
			return m_Instance.Visible;
		}
		public static void FreeData()
		{
			// Reset first, so ShowForInterval refuses to show until a later SetData succeeds.
			m_DataIsValid = false;
			if (m_CurrentPointLoaded != null)
			{
				byte[] prop;
				m_Worker.SaveUserProp(out prop);
				m_CurrentUserProp = prop;
			}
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
			// View settings are saved only when the window is visible, matching LoadViewProp,
			// which runs only when the window is shown.
			if (IsShowing())
				m_Worker.SaveViewProp();
			m_Instance.Hide();
			if (MainForm.TheForm.CanSelect)
				MainForm.TheForm.Select();
		}
		public static void SetCursorPosition(int index)
		{
			m_Worker.SetCursorPosition(index);
		}
		public static double[] Times
		{
			get { return m_Worker.Times; }
		}
		void InitializeComponent()
		{
			this.SuspendLayout();
			// TndSpecCascadeWindow
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(756, 528);
			this.DoubleBuffered = true;
			this.MinimumSize = new System.Drawing.Size(300, 150);
			this.Name = "TndSpecCascadeWindow";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "TndSpecCascadeWindow";
			this.ResumeLayout(false);
		}
	}
}
