/*
 * Hosts a single StationaryTrackView docked to fill the window and hands it the five models given
 * to the constructor. The view is created when the form loads and torn down when the form closes,
 * through handlers wired in InitializeComponent. The window title comes from a resource string.
 */
using System;
using System.Windows.Forms;
using Zenledor.ApfTrendView.Model;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.ApfTrendView.View
  {
  internal sealed partial class StationaryTrackForm : Form
    {
    #region Data_Members

    private readonly InitPropModel m_InitPropModel;
    private readonly ConfigurationModel m_ConfigurationModel;
    private readonly ViewPropModel m_ViewPropModel;
    private readonly UserPropModel m_UserPropModel;
    private readonly DataModel m_DataModel;
    /// <summary>
    /// Null whenever no view is hosted; DeinitializeView puts it back to null.
    /// </summary>
    private StationaryTrackView m_StationaryTrackView;

    #endregion

    #region Constructors

    public StationaryTrackForm(
      InitPropModel initPropModel,
      ConfigurationModel configurationModel,
      ViewPropModel viewPropModel,
      UserPropModel userPropModel,
      DataModel dataModel)
      {
      m_InitPropModel = initPropModel;
      m_ConfigurationModel = configurationModel;
      m_ViewPropModel = viewPropModel;
      m_UserPropModel = userPropModel;
      m_DataModel = dataModel;

      // Required for Windows Form Designer support
      InitializeComponent();
      // Runs after InitializeComponent so the resource title replaces the designer's Text.
      LocalizeComponent();
      }

    protected override void Dispose(bool disposing)
      {
      if (disposing && (components != null))
        {
        components.Dispose();
        }
      base.Dispose(disposing);
      }
    #endregion

    #region Methods

    private void LocalizeComponent()
      {
      Text = ResourceLoaderStr.GetString("titleStationaryTrackForm");
      }

    private void InitializeView()
      {
      // Any earlier view is removed first, so calling this again never leaves two views docked.
      DeinitializeView();

      SuspendLayout();

      m_StationaryTrackView = new StationaryTrackView(m_InitPropModel, m_ConfigurationModel,
         m_ViewPropModel, m_UserPropModel, m_DataModel);
      // The view is added hidden while layout is suspended, so its fill docking is applied before
      // it is first shown.
      m_StationaryTrackView.Visible = false;
      m_StationaryTrackView.Dock = DockStyle.Fill;

      Controls.Add(m_StationaryTrackView);

      m_StationaryTrackView.Visible = true;

      ResumeLayout();
      PerformLayout();

      // The view is activated only once it is parented and laid out.
      m_StationaryTrackView.ActivateControl();
      }

    private void DeinitializeView()
      {
      if (m_StationaryTrackView != null)
        {
        // Hide and deactivate come before detach and dispose, the reverse of InitializeView's
        // order.
        m_StationaryTrackView.Visible = false;
        m_StationaryTrackView.DeactivateControl();
        Controls.Remove(m_StationaryTrackView);
        m_StationaryTrackView.Dispose();
        m_StationaryTrackView = null;
        }
      }
    #endregion

    #region Events_Handlers

    private void StationaryTrackForm_Load(object sender, EventArgs e)
      {
      InitializeView();
      }

    private void StationaryTrackForm_FormClosing(object sender, FormClosingEventArgs e)
      {
      // Closing releases the view before the form is disposed, and the null check keeps a second
      // call harmless.
      DeinitializeView();
      }
    #endregion
    }
  }
