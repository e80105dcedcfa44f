/*
 * Shows a machine's tacho points in a grid-based machine editor control so they can be edited as
 * rotation frequency points, and writes the edits back to the machine model. LoadDataFrom finds
 * the MachineModelNode, rebuilds the editor through CreateActiveX and InitializeActiveX, fills the
 * grid with LoadDataToActiveX, then applies the read-only or normal regime and the saved grid
 * layout. SaveDataTo calls ReadActiveXDataTo, which matches grid rows to model points by the Guid
 * stored on each row: it adds rows without one, deletes model points with no matching row, updates
 * the rest and commits. m_ReadOnly is read throughout the load path, so MakeReadOnly has to be
 * called before LoadDataFrom to have any effect.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Astd_MachineEditorLib = Jalveno_MachineEditorLib;

using Zenledor.VDEaxME;
using Zenledor.VDEHModel;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;


namespace Zenledor.VDE
{
  /// <summary>
  /// DPMachineRotationFreq implements Rotation Frequency Machine Data Page.
  /// </summary>
  class DPMachineRotationFreq : DataPage
  {
    // constructor
    public DPMachineRotationFreq()
    {
      // The page starts editable and with no model; LoadDataFrom fills m_MachModelNode later.
      InitializeComponent();
      m_ReadOnly = false;
      m_MachModelNode = null;
    } // constructor

    // create ActiveX and setup ToolBar and GridColors
    private void CreateActiveX()
    {
      // A fresh editor worker is built on every load; callers tear down any previous one first
      // with DestroyActiveX.
      m_ME = new MachineEditorWorkerRegime();
      m_ME.CreateActiveX(this);
      m_ME.SetupLanguage();

      // The toolbar is set up only for an editable page, so a read-only page has no editing
      // toolbar.
      if (!m_ReadOnly)
      {
        m_ME.SetupToolBar();
      }

      m_ME.SetupGridColors();
      m_ME.SetupGridColumns();

      // Edits made in the grid reach the page through DataChangedEventHandler.
      m_ME.Callback.EditorDataChanged += new EventHandler(this.DataChangedEventHandler);
    } // CreateActiveX

    // destroy ActiveX
    private void DestroyActiveX()
    {
      // Returns early when no editor exists, so this is safe to call from both LoadDataFrom and
      // BeforeDestroy.
      if (m_ME == null) return;

      // Saves the user's grid layout before the control is destroyed, so the next LoadGridConfig
      // can restore it.
      m_ME.SaveGridConfig(m_CfgFileName);            
      // Removing a newly created delegate works because delegates compare equal by target and
      // method, so this removes the handler added in CreateActiveX.
      m_ME.Callback.EditorDataChanged -= new EventHandler(this.DataChangedEventHandler);
      m_ME.DestroyActiveX();
      m_ME = null;
    } // DestroyActiveX
    
      // init ActiveX units
    private void InitializeActiveX_units()
    {
      RefTableUnits utbl = RefTable.UnitsTables;
      CalcNotations currNotation = utbl.GetCurrentNotation();

      // Fills the device template's unit list, which the grid uses for its unit choices.
      Astd_MachineEditorLib.INameIDArray ar = m_ME.Grid.DeviceTemplate().GetUnitTypes();

      RefTableUnit[] Units = utbl.GetUnits(currNotation, UnitGroups.MachineRotationFreqUnitGroup);

      // Only the rotation and paleness frequency units are taken from the group. Their smallest
      // and largest IDs set the range of the unit group, so if the IDs were 12 and 15, the range
      // would be 12 to 15. If neither unit is present, unMin stays UInt32.MaxValue and unMax stays
      // 0.
      uint unMax = 0;
      uint unMin = UInt32.MaxValue;

      foreach (RefTableUnit un in Units)
      {
        if (un.UnitID == UnitTypes.MachineRotationFrequency || 
            un.UnitID == UnitTypes.MachinePalenessFrequency)
        {
          // add units
          ar.Add((uint)un.UnitID, un.UnitNameAbbrev);

          // get min and max
          unMin = Math.Min(unMin, (uint)un.UnitID);
          unMax = Math.Max(unMax, (uint)un.UnitID);

        }

      }

      // The group name shown for the unit group comes from the reference table, while the combo
      // group is registered with an empty name.
      RefTableUnitGroup Gr = utbl.GetUnitGroup(UnitGroups.MachineRotationFreqUnitGroup);

      // add unit and combo groups
      ar.AddGroup((uint)UnitGroups.MachineRotationFreqUnitGroup, Gr.UnitGroupName);
      ar.AddGroup((uint)UnitGroups.MachineRotationFreqComboUnitGroup, "");

      // set group range
      ar.GrpInsertRange(unMin, unMax, (uint)UnitGroups.MachineRotationFreqUnitGroup);
    } // InitializeActiveX_units

    // init ActiveX default parameter
    private void InitializeActiveX_default_param()
    {
      // Sets up the template for new rows. A point added in the grid gets the localized default
      // name, an empty description and suffix, and one control parameter in rotation frequency
      // units.
      Astd_MachineEditorLib.IPoint pnt = m_ME.Grid.DeviceTemplate().GetDefaultPnt(); 
      pnt.Name        = ResourceLoaderStr.GetString("DPMRFRotFreqDefaultName");
      pnt.Description = "";
      pnt.Suffix      = "";

      Astd_MachineEditorLib.IParameter par = pnt.Control().Add();

      // set parameter unit
      par.UnitType = (uint)UnitTypes.MachineRotationFrequency;
    }

    // init ActiveX hide columns
    private void InitializeActiveX_hide_columns()
    {
      // Hides the point unit column group. This runs again after LoadGridConfig so that a saved
      // layout cannot show the group again.
      m_ME.Grid.Config().HideGroups((uint)Astd_MachineEditorLib.PointGroups.MachinePointUnitGroup);
    }

    // init ActiveX 
    private void InitializeActiveX()
    {
      // The editor name differs for the read-only and editable modes.
      if (m_ReadOnly)
      {
        m_ME.Editor.SetName(ResourceLoaderStr.GetString("DPMRFReadOnlyActiveXName"));
      }
      else
      {
        m_ME.Editor.SetName(ResourceLoaderStr.GetString("DPMRFActiveXName"));
      }

      // init ActiveX
      InitializeActiveX_units();
      InitializeActiveX_default_param();
      InitializeActiveX_hide_columns();
    } // InitializeActiveX

    // load data from mmNode into ActiveX
    private void LoadDataToActiveX(MachineModelNode mmNode)
    {
      // All points go into a single element. ReadActiveXDataTo reads element 0 only, so it depends
      // on this layout.
      Astd_MachineEditorLib.IElementArray arrElement = m_ME.Grid.Data().GetElementsArray();
      Astd_MachineEditorLib.IElement      Element    = arrElement.Add();
      Astd_MachineEditorLib.IPointArray   arrPoints  = Element.GetPoints();

      // create sorted tacho point list by point number
      SortedList<int, PointNode> arrayList = new SortedList<int, PointNode>();
      // Points are sorted by their number through a SortedList, so the grid shows them in number
      // order. SortedList.Add throws if two tacho points share the same number.
      foreach (KeyValuePair<Guid, PointNode> kv in mmNode.TachoPoints)
      {
        int PointNumber = kv.Value.Properties.Number;
        arrayList.Add(PointNumber, kv.Value);
      }

      // fill ActiveX grid
      foreach (KeyValuePair<int, PointNode> kv in arrayList)
      {
        PointNode           pNode = kv.Value;
        ModelPointNode      mpNode = pNode.ModelPoint;
        Astd_MachineEditorLib.IPoint            aPoint = arrPoints.Add();
        aPoint.PointNumber = (uint)kv.Key;

        // Each grid point gets exactly one control parameter, and the save path reads it back with
        // GetAt(0).
        Astd_MachineEditorLib.IParameterArray   arrCntrl = aPoint.Control();
        Astd_MachineEditorLib.IParameter        aPar = arrCntrl.Add();

        aPoint.Name        = pNode.ModelPoint.MPointProperties.Name;
        aPoint.Suffix      = mpNode.MPointProperties.Suffix;
        aPoint.Description = pNode.ModelPoint.MPointProperties.Comments;

        // save GUID ID
        m_ME.SetGridItemGuid(aPoint, pNode.Properties.Identifier);
               
       
        // Only the first channel is used. The loop stops after it whether or not its signal is a
        // TachoParameterNode, so a point whose channels are empty or not tacho parameters keeps
        // the parameter's default unit.
        if (mpNode.Channels.Count > 0)
        {
          // fill Param
          foreach (KeyValuePair<Guid, ChannelNode> kvc in mpNode.Channels)
          {
            TachoChannelNode chNode = (TachoChannelNode)kvc.Value;
            if (!(chNode.Signal is TachoParameterNode)) break;

            TachoParameterNode PrNode = (TachoParameterNode)chNode.Signal;


            aPar.UnitType = (uint)PrNode.ParamProperties.UnitType;           
            // fill parameter regions
            m_ME.SetGridParameterRegions(aPar, PrNode.ParamRegions);

            break;
          }
        }
        
      }
    } // LoadDataToActiveX

    // read data from ActiveX to mmNode
    private void ReadActiveXDataTo(MachineModelNode mmNode)
    {
      // get array of points
      Astd_MachineEditorLib.IElement      arrElement = m_ME.Grid.Data().GetElementsArray().GetAt(0);
      Astd_MachineEditorLib.IPointArray   arrPoints  = arrElement.GetPoints();

      // get tacho points node
      PointsNode points = mmNode.TachoPoints;

      // fill dictionary with modified points
      Dictionary<Guid, Astd_MachineEditorLib.IPoint> mods = new Dictionary<Guid, Astd_MachineEditorLib.IPoint>();
      for (int i = 0; i < arrPoints.GetSize(); i++)
      {
          Astd_MachineEditorLib.IPoint aPoint = arrPoints.GetAt(i);
          Guid guidID = Guid.Empty;
          m_ME.GetGridItemGuid(aPoint, out guidID);
        if (guidID != Guid.Empty){
            // Dictionary.Add throws if two rows carry the same Guid.
            mods.Add(guidID, aPoint);
        }else
        {
            ReadActiveXData_add_new_point(points, aPoint);
        }
      }

      // check for deleted points
      foreach (KeyValuePair<Guid, PointNode> kv in points)
      {
        // Found is true when the model point's key does not appear among the grid rows, so only
        // points removed from the grid are deleted.
        bool Found = true;

        foreach (Guid id in mods.Keys)
        {
          if (id == kv.Key)
          {
            Found = false;
            break;
          }
        }

        if (Found)
        {
          // delete point
          points.DeletePoint(kv.Key);
        }
      }

      // update modified points
      foreach (KeyValuePair<Guid, Astd_MachineEditorLib.IPoint> kv in mods)
      {
        // Existing points are updated through the PointsNode indexer, using the Guid key collected
        // above.
        ReadActiveXData_update_point(points[kv.Key], kv.Value);
      }

      // commit changes
      points.Commit();
    } // ReadActiveXDataTo

    // add new point
    private void ReadActiveXData_add_new_point(PointsNode db_points, Astd_MachineEditorLib.IPoint grid_point)
    {
      // The new point gets its number from the grid row, then AddPoint creates the model point,
      // which this method fills in.
      MachinePoint MP = new MachinePoint();
      MP.Number = (int)grid_point.PointNumber;
      PointNode add_point = db_points.AddPoint(MP);

      ModelPointProperties mpProperties = add_point.ModelPoint.MPointProperties;
      mpProperties.Name      = grid_point.Name;
      mpProperties.Suffix    = grid_point.Suffix;
      mpProperties.Comments = grid_point.Description;

      // The properties object is fetched, edited and assigned back as a whole. The setter is the
      // only way this code writes it, so the assignment must stay.
      add_point.ModelPoint.MPointProperties = mpProperties;

      TachoChannelNode chNode = (TachoChannelNode)add_point.ModelPoint.Channels[-1];

      TachoParameterNode PrNode = chNode.Signal as TachoParameterNode;

      // get parameters
      Astd_MachineEditorLib.IParameterArray   arrCntrl = grid_point.Control();
      // Reads the single control parameter that each grid point carries, and copies its unit type
      // and regions into the tacho parameter.
      Astd_MachineEditorLib.IParameter par  = arrCntrl.GetAt(0);

      ParameterProperties PrProperties = PrNode.ParamProperties;
      PrProperties.UnitType   = (UnitTypes)par.UnitType;
      PrNode.ParamProperties = PrProperties;

      // get parameter regions
      m_ME.GetGridParameterRegions(par, PrNode.ParamRegions);
    }

    // update point
    private void ReadActiveXData_update_point(
      PointNode pointNode,
      Astd_MachineEditorLib.IPoint grid_point)
    {
      ModelPointProperties mpProperties = pointNode.ModelPoint.MPointProperties;
      MachinePoint         mmProp     = pointNode.Properties; 
      
      // update model point properties
      if (mpProperties.Name != grid_point.Name)      mpProperties.Name      = grid_point.Name;
      // Each field is written only when it differs from the grid value, including the point
      // number, which the grid lets the user renumber.
      if (mmProp.Number != (int)grid_point.PointNumber)   mmProp.Number          = (int)grid_point.PointNumber;
      if (mpProperties.Suffix != grid_point.Suffix)  mpProperties.Suffix    = grid_point.Suffix;
      if (mpProperties.Comments != grid_point.Description) mpProperties.Comments = grid_point.Description;

      // Both property objects are written back through their setters, as in
      // ReadActiveXData_add_new_point.
      pointNode.ModelPoint.MPointProperties = mpProperties;
      pointNode.Properties = mmProp;

      // get tacho channel
      TachoChannelNode chNode = (TachoChannelNode)pointNode.
        ModelPoint.Channels[-1];

      // get tacho parameter
      TachoParameterNode PrNode = chNode.Signal as TachoParameterNode;


      // get parameters
      Astd_MachineEditorLib.IParameterArray   arrCntrl = grid_point.Control();
      Astd_MachineEditorLib.IParameter par  = arrCntrl.GetAt(0);

      // set from param
      ParameterProperties PrProperties = PrNode.ParamProperties;

      // set unit
      if ((uint)(PrProperties.UnitType) != par.UnitType)
      {
        PrProperties.UnitType = (UnitTypes)par.UnitType;
      }

      PrNode.ParamProperties = PrProperties;

      // set parameter regions
      m_ME.GetGridParameterRegions(par, PrNode.ParamRegions);
    }

    // common ToolbarSettingsChanged
    protected override void CommonToolbarSettingsChanged (Object sender, EventArgs e)
    {
      // Rebuilds the toolbar after shared toolbar settings change, but only for an editable page,
      // as in CreateActiveX.
      if (!m_ReadOnly)
      {
        m_ME.SetupToolBar();
      }
    }

    // on data error 
    public override bool IsDataError ()
    {
      // A data error is reported whenever the grid itself flags invalid cells.
      return m_ME.GridHasErrorData();
    }

    // make read only
    public override void MakeReadOnly()
    {
      // Only sets the flag. The regime, toolbar and editor name read it during the next
      // LoadDataFrom.
      m_ReadOnly = true;
    }

    // LoadDataFrom
    public override void LoadDataFrom(object dataObject)
    {
      // save machine model
      m_MachModelNode = dataObject as MachineModelNode;

      // test for machine node
      MachineNode machNode =  dataObject as MachineNode;

      // test for l2par node
      MachineParametersNode l2parNode = dataObject as MachineParametersNode;

      // A model node is used directly if passed. A MachineNode gives its model machine, and a
      // MachineParametersNode gives its parent machine's model. Any other object leaves the page
      // unchanged.
      if (m_MachModelNode == null)
      {
        if (machNode != null)
          m_MachModelNode = machNode.ModelMachine;
        else if (l2parNode != null)
          m_MachModelNode = l2parNode.ParentMachine.ModelMachine;
      }

      if (m_MachModelNode == null) return;

      // destory if exist
      if (m_ME != null) DestroyActiveX();

      // create ActiveX
      // and setup ToolBar GridColors GridColumns
      CreateActiveX();

      // hide while editing
      m_ME.ActiveX.Hide();

      // init ActiveX
      InitializeActiveX();

      // load into active x
      LoadDataToActiveX(m_MachModelNode);

      // The regime is applied after the data is loaded, so filling the grid is not blocked by
      // read-only mode.
      if (m_ReadOnly)
      {
        m_ME.Grid.Config().SetRegime((uint)Astd_MachineEditorLib.ME_REGIME.ME_READ_ONLY,
                                     0);
      }
      else
      {
        m_ME.Grid.Config().SetRegime((uint)Astd_MachineEditorLib.ME_REGIME.ME_NORMAL,
                                     0);
      }

      // present grid
      m_ME.Grid.Present();

      // load from _cfg file
      m_ME.LoadGridConfig(m_CfgFileName);
      // Runs the hide step again after the saved layout is loaded, which could otherwise show the
      // unit group column.
      InitializeActiveX_hide_columns();
      // show editor
      m_ME.ActiveX.Show();

      // not changed
      IsChanged = false;
    } // LoadDataFrom

    // ObjectRenamed
    public override void ObjectRenamed (string newName)
    {
    } // ObjectRenamed

    // SaveDataTo
    public override bool SaveDataTo (object dataObject)
    {
      // get out if read only
      if (m_ReadOnly) return true;

      // Returns false when no model was loaded, and true after a save or when there is nothing to
      // write.
      if (m_MachModelNode == null)
        return false;

      if (m_ME.Grid == null) return true;

      // save values
      ReadActiveXDataTo(m_MachModelNode);

      return true;
    } // SaveDataTo

    // BeforeDestroy
    public override void BeforeDestroy()
    {
      // The editor is destroyed here, saving its grid layout first, before the base teardown.
      // Dispose below releases only the designer components.
      DestroyActiveX();
      base.BeforeDestroy();
    } // BeforeDestroy

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // DPMachineRotationFreq
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Name = "DPMachineRotationFreq";
        this.Size = new System.Drawing.Size(710, 299);
        this.ResumeLayout(false);

    }
    #endregion

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Application.LocalUserAppDataPath ends in a product version folder, so "..\\" puts this
    /// layout file in the product folder above it. Every version of the product uses the same file.
    /// </summary>
    private readonly string m_CfgFileName = Application.LocalUserAppDataPath + "\\..\\" + "MachineEditor.MachineRotationFreq.cfg";
    private MachineEditorWorkerRegime m_ME;
    public static string CaptionResName = "DPMachineRotationFreqCaption";
    public static string IconResName    = "RotationFreq";
    private bool m_ReadOnly;
    private MachineModelNode m_MachModelNode;

  }
}
