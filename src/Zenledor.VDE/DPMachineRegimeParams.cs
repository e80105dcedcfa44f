/*
 * Shows and edits the regime points of a machine model in a grid hosted by an ActiveX machine
 * editor. LoadDataFrom finds the model node from the object it is given, rebuilds the editor with
 * CreateActiveX and InitializeActiveX, and fills it with one element holding the model's
 * RegimePoints sorted by number. It then applies the editor mode and the saved grid layout.
 * SaveDataTo runs the reverse path through ReadActiveXDataTo, which adds, deletes or updates DB
 * points to match the grid and then commits them. MakeReadOnly has effect only if called before
 * LoadDataFrom, because the editor name, the toolbar and the run-time mode are all chosen there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Astd_MachineEditorLib = Jalveno_MachineEditorLib;

namespace Zenledor.VDE
{
  class DPMachineRegimeParams : DataPage
  {
    public static string CaptionResName = "DPMachineRegimeParamsCaption";
    public static string IconResName = "PointPar";

    private Zenledor.VDEaxME.MachineEditorWorkerRegime m_ME = null;
    /// <summary>
    /// The grid layout file sits one folder above the per-user local application data path; it is
    /// read in LoadDataFrom and written in DestroyActiveX.
    /// </summary>
    private readonly string m_CfgFileName = Application.LocalUserAppDataPath +
      @"\..\MachineEditor.MachineRegimeParams.cfg";
    /// <summary>
    /// Read in CreateActiveX, InitializeActiveX, LoadDataFrom, SaveDataTo and
    /// CommonToolbarSettingsChanged; once set by MakeReadOnly, nothing here clears it again.
    /// </summary>
    private bool m_ReadOnly = false;
    private Zenledor.VDEHModel.MachineModelNode m_MachModelNode = null;

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    public DPMachineRegimeParams()
    {
      InitializeComponent();
      m_ReadOnly = false;
    }

    /// <summary>
    /// Builds a fresh editor for this control. The toolbar is set up only when editable, and the
    /// data-changed event is hooked so grid edits reach DataChangedEventHandler.
    /// </summary>
    private void CreateActiveX()
    {
      m_ME = new Zenledor.VDEaxME.MachineEditorWorkerRegime();
      m_ME.CreateActiveX(this);
      m_ME.SetupLanguage();
      if (m_ReadOnly == false)
      {
        m_ME.SetupToolBar();
      }
      m_ME.SetupGridColors();
      m_ME.SetupGridColumns();
      m_ME.Callback.EditorDataChanged += new EventHandler(DataChangedEventHandler);
    }

    /// <summary>
    /// Saves the grid layout before the editor is destroyed and unhooks the event added in
    /// CreateActiveX. Setting m_ME to null makes a second call return at once.
    /// </summary>
    private void DestroyActiveX()
    {
      if (m_ME == null)
      {
        return;
      }
      m_ME.SaveGridConfig(m_CfgFileName);
      m_ME.Callback.EditorDataChanged -= new EventHandler(DataChangedEventHandler);
      m_ME.DestroyActiveX();
      m_ME = null;
    }

    /// <summary>
    /// Registers every unit group, then each group's units in the current notation, and finally
    /// maps the group onto the span from its smallest to its largest unit ID.
    /// </summary>
    private void InitializeActiveX_units()
    {
      Zenledor.VDEFacade.RefTableUnits refUnits = RefTable.UnitsTables;
      Zenledor.DomainObjects.CalcNotations notation = refUnits.GetCurrentNotation();
      Astd_MachineEditorLib.INameIDArray gridUnits = m_ME.Grid.DeviceTemplate().GetUnitTypes();
      // unit groups
      Zenledor.VDEFacade.RefTableUnitGroup[] unitGroups = refUnits.GetAllGroups();
      foreach (Zenledor.VDEFacade.RefTableUnitGroup unitGroup in unitGroups)
      {
        gridUnits.AddGroup((uint)unitGroup.GroupId, unitGroup.UnitGroupName);
      }
      // units into the groups
      foreach (Zenledor.VDEFacade.RefTableUnitGroup unitGroup in unitGroups)
      {
        Zenledor.VDEFacade.RefTableUnit[] units = refUnits.GetUnits(notation, unitGroup.GroupId);
        uint start = 0, stop = UInt32.MaxValue;
        foreach (Zenledor.VDEFacade.RefTableUnit unit in units)
        {
          gridUnits.Add((uint)unit.UnitID, unit.UnitNameAbbrev);
          // stop takes the minimum and start the maximum, so units 5, 7 and 9 give
          // GrpInsertRange(5, 9, group). A group with no units passes UInt32.MaxValue and 0.
          stop = Math.Min(stop, (uint)unit.UnitID);
          start = Math.Max(start, (uint)unit.UnitID);
        }
        gridUnits.GrpInsertRange(stop, start, (uint)unitGroup.GroupId);
      }
    }

    /// <summary>
    /// Sets up the template that the grid uses for new rows: a localized name, empty description
    /// and suffix, and one control parameter with unit type 2.
    /// </summary>
    private void InitializeActiveX_default_param()
    {
      Astd_MachineEditorLib.IPoint defPnt = m_ME.Grid.DeviceTemplate().GetDefaultPnt();
      defPnt.Name = ResourceLoaderStr.GetString("DPMRPParameterDefaultName");
      defPnt.Description = "";
      defPnt.Suffix = "";
      Astd_MachineEditorLib.IParameter par = defPnt.Control().Add();
      par.UnitType = 2;
    }

    private void InitializeActiveX_hide_columns()
    {
      m_ME.Grid.Config().HideGroups((uint)Astd_MachineEditorLib._enuGroups._Channels);
    }

    /// <summary>
    /// Order matters: units must be registered before the default point's unit type and before any
    /// data is loaded.
    /// </summary>
    private void InitializeActiveX()
    {
      if (m_ReadOnly)
      {
        m_ME.Editor.SetName(ResourceLoaderStr.GetString("DPMRPReadOnlyActiveXName"));
      }
      else
      {
        m_ME.Editor.SetName(ResourceLoaderStr.GetString("DPMRPActiveXName"));
      }
      InitializeActiveX_units();
      InitializeActiveX_default_param();
      InitializeActiveX_hide_columns();
    }

    /// <summary>
    /// Creates the single element that ReadActiveXDataTo later reads back with GetAt(0).
    /// </summary>
    private void LoadDataToActiveX(Zenledor.VDEHModel.MachineModelNode mmNode)
    {
      Astd_MachineEditorLib.IElementArray elements = m_ME.Grid.Data().GetElementsArray();
      Astd_MachineEditorLib.IElement element = elements.Add();
      Astd_MachineEditorLib.IPointArray gridPoints = element.GetPoints();
      // Sorting by point number fixes the grid row order. SortedList.Add throws ArgumentException
      // if two points share a number.
      SortedList<int, Zenledor.VDEHModel.PointNode> dbPoints = new SortedList<int, Zenledor.VDEHModel.PointNode>();
      int pointNumber;
      foreach (KeyValuePair<Guid, Zenledor.VDEHModel.PointNode> dbPoint in mmNode.RegimePoints)
      {
        pointNumber = dbPoint.Value.Properties.Number;
        dbPoints.Add(pointNumber, dbPoint.Value);
      }
      foreach (KeyValuePair<int, Zenledor.VDEHModel.PointNode> dbPoint in dbPoints)
      {
        Zenledor.VDEHModel.PointNode dbPointNode = dbPoint.Value;
        Zenledor.VDEHModel.ModelPointNode dbModelPointNode = dbPointNode.ModelPoint;

        Astd_MachineEditorLib.IPoint gridPoint = gridPoints.Add();
        gridPoint.PointNumber = (uint)dbPoint.Key;
        Astd_MachineEditorLib.IParameterArray gridParameters = gridPoint.Control();
        Astd_MachineEditorLib.IParameter gridPpar = gridParameters.Add();

        gridPoint.Name = dbPointNode.ModelPoint.MPointProperties.Name;
        gridPoint.Suffix = dbModelPointNode.MPointProperties.Suffix;
        gridPoint.Description = dbModelPointNode.MPointProperties.Comments;
        // The DB identifier stored on the grid row is how ReadActiveXDataTo tells loaded rows from
        // new ones.
        m_ME.SetGridItemGuid(gridPoint, dbPointNode.Properties.Identifier);

        // Only the first channel is looked at: both paths break after one pass. If its signal is
        // not a RegimeParameterNode, the grid parameter keeps its default unit type and regions.
        if (dbModelPointNode.Channels.Count > 0)
        {
          foreach (KeyValuePair<Guid, Zenledor.VDEHModel.ChannelNode> dbChannel in dbModelPointNode.Channels)
          {
            Zenledor.VDEHModel.RegimeChannelNode dbChannelNode = (Zenledor.VDEHModel.RegimeChannelNode)dbChannel.Value;
            if (dbChannelNode.Signal as Zenledor.VDEHModel.RegimeParameterNode == null)
            {
              break;
            }

            Zenledor.VDEHModel.RegimeParameterNode dbParameter = dbChannelNode.Signal as Zenledor.VDEHModel.RegimeParameterNode;
            gridPpar.UnitType = (uint)dbParameter.ParamProperties.UnitType;
            m_ME.SetGridParameterRegions(gridPpar, dbParameter.ParamRegions);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Syncs the DB points with the single grid element, then commits all changes in one call.
    /// </summary>
    private void ReadActiveXDataTo(Zenledor.VDEHModel.MachineModelNode mmNode)
    {
      Astd_MachineEditorLib.IElement element = m_ME.Grid.Data().GetElementsArray().GetAt(0);
      Astd_MachineEditorLib.IPointArray gridPoints = element.GetPoints();
      Zenledor.VDEHModel.PointsNode dbPoints = mmNode.RegimePoints;
      Dictionary<Guid, Astd_MachineEditorLib.IPoint > gridPointsMap = new Dictionary<Guid, Astd_MachineEditorLib.IPoint >();
      int i;
      Astd_MachineEditorLib.IPoint gridPoint;
      Guid gridGuid = new Guid();
      for (i = 0; i < gridPoints.GetSize(); i++)
      {
        gridPoint = gridPoints.GetAt(i);
        m_ME.GetGridItemGuid(gridPoint, out gridGuid);
        // A row with an empty guid was never loaded from the DB, so it is created through
        // ReadActiveXData_add_new_point.
        if (gridGuid == Guid.Empty)
        {
          ReadActiveXData_add_new_point(dbPoints, gridPoint);
        }
        else
        {
          // Dictionary.Add throws if two grid rows carry the same guid.
          gridPointsMap.Add(gridGuid, gridPoint);
        }
      }
      // removing items from the DB
      foreach (KeyValuePair<Guid, Zenledor.VDEHModel.PointNode> dbPoint in dbPoints)
      {
        bool hasInGrid = true;
        foreach (Guid guid in gridPointsMap.Keys)
        {
          if (guid == dbPoint.Key)
          {
            hasInGrid = false;
            break;
          }
        }
        if (hasInGrid == true)
        {
          dbPoints.DeletePoint(dbPoint.Key);
        }
      }
      // updating existed items
      foreach (KeyValuePair<Guid, Astd_MachineEditorLib.IPoint > gridPointMap in gridPointsMap)
      {
        ReadActiveXData_update_point(dbPoints[gridPointMap.Key], gridPointMap.Value);
      }

      dbPoints.Commit();
    }

    /// <summary>
    /// Creates a DB point numbered like the grid row, copies the row's name, suffix and
    /// description, and then fills the parameter of the channel stored under key -1 from the row's
    /// first grid parameter.
    /// </summary>
    private void ReadActiveXData_add_new_point(Zenledor.VDEHModel.PointsNode db_points, Astd_MachineEditorLib.IPoint grid_point)
    {
      Zenledor.DomainObjects.MachinePoint mpoint = new Zenledor.DomainObjects.MachinePoint();
      mpoint.Number = (int)grid_point.PointNumber;
      Zenledor.VDEHModel.PointNode pointNode = db_points.AddPoint(mpoint);
      Zenledor.DomainObjects.ModelPointProperties mpProperties = pointNode.ModelPoint.MPointProperties;
      mpProperties.Name = grid_point.Name;
      mpProperties.Suffix = grid_point.Suffix;
      mpProperties.Comments = grid_point.Description;
      // The edited properties are assigned back through the setter so that the node receives them.
      pointNode.ModelPoint.MPointProperties = mpProperties;
      Zenledor.VDEHModel.RegimeChannelNode channelNode = (Zenledor.VDEHModel.RegimeChannelNode)pointNode.ModelPoint.Channels[-1];
      Zenledor.VDEHModel.RegimeParameterNode parameter = channelNode.Signal as Zenledor.VDEHModel.RegimeParameterNode; 
      Astd_MachineEditorLib.IParameterArray gridParameters = grid_point.Control();
      Astd_MachineEditorLib.IParameter gridPpar = gridParameters.GetAt(0);
      Zenledor.DomainObjects.ParameterProperties paramProperties = parameter.ParamProperties;
      paramProperties.UnitType = (Zenledor.DomainObjects.UnitTypes)gridPpar.UnitType; 
      parameter.ParamProperties = paramProperties;
      m_ME.GetGridParameterRegions(gridPpar, parameter.ParamRegions);
    }

    /// <summary>
    /// Copies number, name, suffix, description, unit type and regions from a grid row onto an
    /// existing DB point. Each property object is edited and then assigned back to the node.
    /// </summary>
    private void ReadActiveXData_update_point(Zenledor.VDEHModel.PointNode pointNode, Astd_MachineEditorLib.IPoint grid_point)
    {
      Zenledor.DomainObjects.ModelPointProperties mpProperties = pointNode.ModelPoint.MPointProperties;
      if (mpProperties.Name != grid_point.Name) 
      {
        mpProperties.Name = grid_point.Name;
      }
      Zenledor.DomainObjects.MachinePoint properties = pointNode.Properties; 
      if (properties.Number != (int)grid_point.PointNumber)
      {
        properties.Number = (int)grid_point.PointNumber;
      }
      if (mpProperties.Suffix != grid_point.Suffix)
      {
        mpProperties.Suffix = grid_point.Suffix;
      }
      if (mpProperties.Comments != grid_point.Description)
      {
        mpProperties.Comments = grid_point.Description;
      }
      pointNode.ModelPoint.MPointProperties = mpProperties;
      pointNode.Properties = properties;
      Zenledor.VDEHModel.RegimeChannelNode channelNode = (Zenledor.VDEHModel.RegimeChannelNode)pointNode.ModelPoint.Channels[-1];
      Zenledor.VDEHModel.RegimeParameterNode parameter = channelNode.Signal as Zenledor.VDEHModel.RegimeParameterNode; 
      Astd_MachineEditorLib.IParameterArray gridParameters = grid_point.Control();
      Astd_MachineEditorLib.IParameter gridPpar = gridParameters.GetAt(0);
      Zenledor.DomainObjects.ParameterProperties paramProperties = parameter.ParamProperties;
      if ((uint)parameter.ParamProperties.UnitType != gridPpar.UnitType)
      {
        parameter.ParamProperties.UnitType = (Zenledor.DomainObjects.UnitTypes)gridPpar.UnitType;
      }
      parameter.ParamProperties = paramProperties;
      m_ME.GetGridParameterRegions(gridPpar, parameter.ParamRegions);
    }

    /// <summary>
    /// Rebuilds the toolbar when the shared toolbar settings change, but not for a read-only page,
    /// which never got one.
    /// </summary>
    protected override void CommonToolbarSettingsChanged(object sender, EventArgs e)
    {
      if (m_ReadOnly == false)
      {
        m_ME.SetupToolBar();
      }
    }

    /// <summary>
    /// Reports whether the grid itself marks any cell data as invalid.
    /// </summary>
    public override bool IsDataError()
    {
      return m_ME.GridHasErrorData();
    }

    /// <summary>
    /// Must come before LoadDataFrom, since it changes nothing in an editor that already exists.
    /// </summary>
    public override void MakeReadOnly()
    {
      m_ReadOnly = true;
    }

    /// <summary>
    /// Accepts a MachineModelNode directly, or reaches one through a MachineNode or through a
    /// MachineParametersNode's parent machine. Any other object leaves the page unchanged.
    /// </summary>
    public override void LoadDataFrom(object dataObject)
    {
      m_MachModelNode = dataObject as Zenledor.VDEHModel.MachineModelNode;
      Zenledor.VDEHModel.MachineNode machineNode = dataObject as Zenledor.VDEHModel.MachineNode;
      Zenledor.VDEHModel.MachineParametersNode machPars = dataObject as Zenledor.VDEHModel.MachineParametersNode;
      if (m_MachModelNode == null)
      {
        if (machineNode != null)
        {
          m_MachModelNode = machineNode.ModelMachine;
        }
        else if (machPars != null)
        {
          m_MachModelNode = machPars.ParentMachine.ModelMachine;
        }
      }

      if (m_MachModelNode == null)
      {
        return;
      }

      // Loading again replaces the editor, and the previous layout is saved first.
      if (m_ME != null)
      {
        DestroyActiveX();
      }
      CreateActiveX();
      // The control stays hidden while it is filled and configured, and is shown again only after
      // the layout is restored.
      m_ME.ActiveX.Hide();
      InitializeActiveX();

      LoadDataToActiveX(m_MachModelNode);

      if (m_ReadOnly)
      {
        m_ME.Grid.Config().SetRegime((uint)Astd_MachineEditorLib._enuRegime.modeRunTime, 0);
      }
      else
      {
        m_ME.Grid.Config().SetRegime((uint)Astd_MachineEditorLib._enuRegime.modeEditor, 0);
      }
      m_ME.Grid.Config().SetPointNumberColVisible(true);
      m_ME.Grid.Present();
      m_ME.LoadGridConfig(m_CfgFileName);
      // Applied again after LoadGridConfig so that the Channels group ends up hidden whatever the
      // saved layout holds.
      InitializeActiveX_hide_columns();
      m_ME.ActiveX.Show();
      // Reset last, because filling the grid may have raised the data-changed event.
      IsChanged = false;
    }

    public override void ObjectRenamed(string newName)
    {
    }

    /// <summary>
    /// Returns true without writing when read-only or when the grid is absent, and returns false
    /// only when no model node was resolved.
    /// </summary>
    public override bool SaveDataTo(object dataObject)
    {
      if (m_ReadOnly)
      {
        return true;
      }
      if (m_MachModelNode == null)
      {
        return false;
      }
      if (m_ME.Grid == null)
      { // data were not loaded
        return true;
      }
      ReadActiveXDataTo(m_MachModelNode);
      return true;
    }

    /// <summary>
    /// Destroys the editor, which also saves its grid layout, before the base class tears down the
    /// page.
    /// </summary>
    public override void BeforeDestroy()
    {
      DestroyActiveX();
      base.BeforeDestroy();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated wrapper to InitializeComponent

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // DPMachineRegimeParams
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "DPMachineRegimeParams";
      this.Size = new System.Drawing.Size(695, 866);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
