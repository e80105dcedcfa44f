/*
 * Hosts one stationary track view that fills the form, built from the five models passed to the
 * constructor. The view is created when the form loads and torn down when closing starts, so it
 * exists only while the form is shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zenledor.DeviceTrendView.Model;
using Zenledor.DeviceTrendView.Tools;

namespace Zenledor.DeviceTrendView.View
{
	internal class DtvoStationaryTrackForm : Form
	{
		// Initialization properties.
		private readonly DtvoInitPropModel m_InitPropModel;

		// Configuration properties.
		private readonly DtvoConfigurationModel m_ConfigurationModel;

		// View properties.
		private readonly DtvoViewPropModel m_ViewPropModel;

		// User properties.
		private readonly DtvoUserPropModel m_UserPropModel;

		// Data model.
		private readonly DtvoDataModel m_DataModel;

		// Stationary track view.
		private DtvoStationaryTrackView m_StationaryTrackView;

		// Designer components.
		private IContainer components = null;

		public DtvoStationaryTrackForm(DtvoInitPropModel initPropModel, DtvoConfigurationModel configurationModel, DtvoViewPropModel viewPropModel, DtvoUserPropModel userPropModel, DtvoDataModel dataModel)
		{
			m_InitPropModel = initPropModel;
			m_ConfigurationModel = configurationModel;
			m_ViewPropModel = viewPropModel;
			m_UserPropModel = userPropModel;
			m_DataModel = dataModel;

			InitializeComponent();
			// This runs after InitializeComponent, so the resource title replaces the designer's
			// default Text.
			LocalizeComponent();
		}

		private void LocalizeComponent()
		{
			Text = ResourceLoaderStr.GetString("titleStationaryTrackForm");
		}

		private void InitializeView()
		{
			// Any existing view is removed first, so a repeated load never leaves two views in
			// Controls.
			DeinitializeView();

			SuspendLayout();

			m_StationaryTrackView = new DtvoStationaryTrackView(
				m_InitPropModel,
				m_ConfigurationModel,
				m_ViewPropModel,
				m_UserPropModel,
				m_DataModel);
			// The view is hidden while it is docked and added and then shown once, all inside
			// SuspendLayout and ResumeLayout, so layout is done for the final state.
			m_StationaryTrackView.Visible = false;
			m_StationaryTrackView.Dock = DockStyle.Fill;
			Controls.Add(m_StationaryTrackView);
			m_StationaryTrackView.Visible = true;

			ResumeLayout();
			PerformLayout();

			// Activation comes last, after the view is in Controls and laid out.
			m_StationaryTrackView.ActivateControl();
		}

		private void DeinitializeView()
		{
			// The null check makes this a no-op before the first load and on a second call.
			// Teardown reverses InitializeView: hide, deactivate, remove and dispose.
			if (m_StationaryTrackView != null)
			{
				m_StationaryTrackView.Visible = false;
				m_StationaryTrackView.DeactivateControl();
				Controls.Remove(m_StationaryTrackView);
				m_StationaryTrackView.Dispose();
				m_StationaryTrackView = null;
			}
		}

		private void DtvoStationaryTrackForm_Load(object sender, EventArgs e)
		{
			InitializeView();
		}

		private void DtvoStationaryTrackForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			DeinitializeView();
		}

		protected override void Dispose(bool disposing)
		{
			// Only the designer components are released here; the track view is released by
			// DeinitializeView.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			// 
			// DtvoStationaryTrackForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(782, 566);
			MinimizeBox = false;
			Name = "DtvoStationaryTrackForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			Text = "DtvoStationaryTrackForm";
			Load += new EventHandler(DtvoStationaryTrackForm_Load);
			FormClosing += new FormClosingEventHandler(DtvoStationaryTrackForm_FormClosing);
			ResumeLayout(false);
		}
	}
}
