/*
 * Edits the parameter families of a machine model node, where a family is a named, ordered list of
 * scalar parameters picked from the model. On the left, lbGroups lists the machine elements plus
 * two synthetic groups for regime parameters and formulas. Picking an element fills lbPoints, and
 * picking a point or a synthetic group rebuilds treParameters. Tree nodes whose parameter is
 * already in the selected family are greyed and cannot be selected. Add, remove, move and undo
 * change the family node and the list view together, then recolour the tree. LoadDataFrom must run
 * before any handler; SaveDataTo commits the families node and FreeDataLoaded uncommits it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Zenledor.VDEHModel;
using Zenledor.VDEFacade;
using Zenledor.AstdGUITools;
using Zenledor.DomainObjects;


namespace Zenledor.VDE
{
  /// <summary>
  /// Runs as a DataPage. Its buttons are driven by Command objects registered with the inherited
  /// m_PageCmdController, whose update callbacks set each command's Enabled state.
  /// </summary>
  internal class DPMachineFamilies : DataPage
  {
    /// <summary>
    /// Ids of the two synthetic lbGroups entries. ReloadTree regenerates them with Guid.NewGuid on
    /// every reload, and cboEntity_SelectedIndexChanged compares the selected entry against them to
    /// decide between the regime tree, the formula tree and a machine element.
    /// </summary>
    Guid m_RegimeId = Guid.Empty;
    Guid m_FormulaId = Guid.Empty;
    /// <summary>
    /// Shared by treParameters and lstvFamiliesParams and keyed by icon name. Each icon added for a
    /// tree node also gets a greyed copy under the same key plus "_Disabled", which UpdateTreeNode
    /// switches to.
    /// </summary>
    readonly ImageList m_Images16x16;

    /// <summary>
    /// Set by LoadDataFrom and cleared by FreeDataLoaded; every tree and list builder reads from
    /// these two nodes.
    /// </summary>
    MachineModelNode m_MachineNode;
    FamiliesNode m_FamiliesNode;

    public static string CaptionResName = "DPMachineFamilies_PageCaption";
    public static string IconResName = "Trends";

    /// <summary>
    /// Each add pushes an entry with WasDeleted false and each remove pushes one with WasDeleted
    /// true. LoadFamily and family removal clear it, so entries only ever refer to the family
    /// currently selected.
    /// </summary>
    readonly Stack<UndoEntry> m_UndoStack = new Stack<UndoEntry>();

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button butCreateFamily;
    private System.Windows.Forms.Button butSaveFamily;
    private System.Windows.Forms.Button butRemoveFamily;
    private System.Windows.Forms.Label lblFamilies;
    private System.Windows.Forms.ComboBox cboFamilies;
    private System.Windows.Forms.Label lblFamiliesParams;
    private System.Windows.Forms.Button butRemove;
    private System.Windows.Forms.Button butAdd;
    private System.Windows.Forms.ListView lstvFamiliesParams;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button butUndo;
    private System.Windows.Forms.Label lblMachineElement;
    private System.Windows.Forms.Button butMoveUp;
    private System.Windows.Forms.Button butMoveDown;
    private System.Windows.Forms.ListBox lbGroups;
    private System.Windows.Forms.Panel panLeft;
    private System.Windows.Forms.Panel panLeftFill;
    private System.Windows.Forms.TreeView treParameters;
    private System.Windows.Forms.Label lblParameters;
    private System.Windows.Forms.Panel panLeftTop;
    private System.Windows.Forms.ListBox lbPoints;
    private System.Windows.Forms.Label lblPoint;


    /// <summary>
    /// The image list is attached to both views after InitializeComponent so icons registered later
    /// are visible in either. Each Command pairs an execute handler with an update handler that
    /// sets cmd.Enabled, and binds to one button.
    /// </summary>
    public DPMachineFamilies()
    {
      InitializeComponent();

      m_Images16x16 = new ImageList();
      m_Images16x16.ColorDepth = ColorDepth.Depth24Bit;
      m_Images16x16.ImageSize = new Size(16, 16);

      treParameters.ImageList = m_Images16x16;
      lstvFamiliesParams.SmallImageList = m_Images16x16;


      Command cmd = new Command("Add", CmdAdd_Execute, CmdAdd_Update);
      m_PageCmdController.Commands.Add(cmd);
      cmd.CommandInstances.Add(butAdd);

      cmd = new Command("Remove", CmdRemove_Execute, CmdRemove_Update);
      m_PageCmdController.Commands.Add(cmd);
      cmd.CommandInstances.Add(butRemove);

      cmd = new Command("Undo", CmdUndo_Execute, CmdUndo_Update);
      m_PageCmdController.Commands.Add(cmd);
      cmd.CommandInstances.Add(butUndo);

      cmd = new Command("MoveDown", CmdMoveDown_Execute, CmdMoveDown_Update);
      m_PageCmdController.Commands.Add(cmd);
      cmd.CommandInstances.Add(butMoveDown);

      cmd = new Command("MoveUp", CmdMoveUp_Execute, CmdMoveUp_Update);
      m_PageCmdController.Commands.Add(cmd);
      cmd.CommandInstances.Add(butMoveUp);
    }


    /// <summary>
    /// Requires a selected family. With none, SelectedItem is null and the property read throws
    /// NullReferenceException. The same holds for the two properties below and their lists.
    /// </summary>
    Guid SelectedFamilyLocalGuid
    {
      get
      {
        FamilyTypeEntry familyTypeEntry = (FamilyTypeEntry)cboFamilies.SelectedItem;
        return familyTypeEntry.FamilyLocalGuid;
      }
    }

    Guid SelectedEntityLocalGuid
    {
      get
      {
        EntityTypeEntry entityTypeEntry = (EntityTypeEntry)lbGroups.SelectedItem;
        return entityTypeEntry.EntityLocalGuid;
      }
    }
    Guid SelectedPointLocalGuid
    {
      get
      {
        PointTypeEntry pointTypeEntry = (PointTypeEntry)lbPoints.SelectedItem;
        return pointTypeEntry.PointLocalGuid;
      }
    }


    /// <summary>
    /// Replaces the placeholder captions set in InitializeComponent with localized resource
    /// strings.
    /// </summary>
    protected override void LocalizeAndLoadImages()
    {
      this.lblMachineElement.Text = ResourceLoaderStr.GetString("DPMachineFamilies_lblMachineElement");
      this.lblFamilies.Text = ResourceLoaderStr.GetString("DPMachineFamilies_lblFamilies");
      this.lblParameters.Text = ResourceLoaderStr.GetString("DPMachineFamilies_lblAvailableParams");
      this.lblPoint.Text = ResourceLoaderStr.GetString("DPMachineFamilies_lblPoint");
      this.lblFamiliesParams.Text = ResourceLoaderStr.GetString("DPMachineFamilies_lblFamiliesParams");
      this.butAdd.Text = ResourceLoaderStr.GetString("DPMachineFamilies_butAdd");
      this.butRemove.Text = ResourceLoaderStr.GetString("DPMachineFamilies_butRemove");
      this.butCreateFamily.Text = ResourceLoaderStr.GetString("DPMachineFamilies_CreateFamily");
      this.butSaveFamily.Text = ResourceLoaderStr.GetString("DPMachineFamilies_SaveAsFamily");
      this.butRemoveFamily.Text = ResourceLoaderStr.GetString("DPMachineFamilies_RemoveFamily");
      this.butUndo.Text = ResourceLoaderStr.GetString("DPMachineFamilies_Undo");
      this.butMoveUp.Text = ResourceLoaderStr.GetString("DPMachineFamilies_MoveUp");
      this.butMoveDown.Text = ResourceLoaderStr.GetString("DPMachineFamilies_MoveDown");
    }


    /// <summary>
    /// dataObject must be a MachineModelNode. A different type makes the as-cast null, and the next
    /// line throws.
    /// </summary>
    public override void LoadDataFrom(object dataObject)
    {
      m_MachineNode = dataObject as MachineModelNode;
      m_FamiliesNode = m_MachineNode.Families;

      cboFamilies.Items.Clear();
      
      // Each family goes into slot OrderNumer - 1. For example, three families numbered 1, 2 and 3
      // land at indexes 0, 1 and 2. This requires the numbers to be exactly 1..Count with no gaps
      // or repeats.
      FamilyTypeEntry[] preFamilyEntries = new FamilyTypeEntry[m_FamiliesNode.Count];

      foreach (KeyValuePair<Guid, FamilyNode> p in m_FamiliesNode)
      {
        FamilyNode familyNode = p.Value;
        preFamilyEntries[familyNode.FProperties.OrderNumer - 1] = new FamilyTypeEntry(familyNode.LocalGuid, familyNode.FProperties.Name);
      }

      if (preFamilyEntries.Length > 0)
      {
        for (int i = 0; i < preFamilyEntries.Length; i++)
        {
          cboFamilies.Items.Add(preFamilyEntries[i]);
        }

        cboFamilies.DisplayMember = "FamilyName";

      }
      // The combo was just cleared, so setting index 0 raises SelectedIndexChanged, and LoadFamily
      // fills the list. With no families, the list and its label are hidden and panel1, an empty
      // framed box, shows in their place.
      if (cboFamilies.Items.Count > 0)
      {
        cboFamilies.SelectedIndex = 0;
        this.lstvFamiliesParams.Visible = true;
        this.lblFamiliesParams.Visible = true;
        this.panel1.Visible = false;
        butSaveFamily.Enabled = true;
        butRemoveFamily.Enabled = true;
      }
      else
      {
        this.lstvFamiliesParams.Items.Clear();
        this.lstvFamiliesParams.Visible = false;
        this.lblFamiliesParams.Visible = false;
        this.panel1.Visible = true;
        butSaveFamily.Enabled = false;
        butRemoveFamily.Enabled = false;
      }

      // ReloadTree selects the first group, which fills the points list or the tree through the
      // selection handlers. UpdateTreeNodes then greys the nodes already in the current family.
      ReloadTree();
      UpdateTreeNodes();

      // Reset after the programmatic selections so that loading alone does not count as an edit.
      IsChanged = false;
    }

    /// <summary>
    /// Ignores dataObject. The page edits m_FamiliesNode in place, so saving is just a commit of
    /// that node, and the result is always true.
    /// </summary>
    public override bool SaveDataTo(object dataObject)
    {
      MainForm.UseWaitCursorForLongOperation();

      m_FamiliesNode.Commit();
      return true;
    }

    public override void ObjectRenamed(string newName)
    {
      // Only the first root node is renamed. In the point tree that root is a signal header or
      // tacho point, not the machine.
      TreeNode rootNode = treParameters.Nodes.Count > 0 ? treParameters.Nodes[0] : null;

      if (rootNode != null)
      {
        rootNode.Text = newName;
      }
    }

    /// <summary>
    /// Discards uncommitted family edits. The null check makes repeated calls, or a call before any
    /// load, skip the uncommit.
    /// </summary>
    public override void FreeDataLoaded()
    {
      if (m_FamiliesNode != null)
      {
        m_FamiliesNode.UnCommit();
        m_FamiliesNode = null;
      }

      m_MachineNode = null;
    }

    /// <summary>
    /// Registers the normal and greyed icon once each under IconName and IconName + "_Disabled", so
    /// UpdateTreeNode can switch by adding or removing the suffix. Nodes without an icon keep empty
    /// image keys.
    /// </summary>
    void AssignStructNodeIconToTreeNode(StructNode structNode, TreeNode treeNode)
    {
      if (structNode.NodeIcon != null)
      {
        if (!m_Images16x16.Images.ContainsKey(structNode.IconName))
          m_Images16x16.Images.Add(structNode.IconName, (Icon)structNode.NodeIcon);

        if (!m_Images16x16.Images.ContainsKey(structNode.IconName + "_Disabled"))
          m_Images16x16.Images.Add(structNode.IconName + "_Disabled", IconTools.DisableIcon((Icon)structNode.NodeIcon));

        treeNode.ImageKey = structNode.IconName;
        treeNode.SelectedImageKey = structNode.IconName;
      }
    }


    TreeNode AddMachineModelNodeToTree(MachineModelNode machNode)
    {
      if (machNode == null)
        return null;

      MachineModel machModel = machNode.MMProperties;

      TreeNode treeNode = treParameters.Nodes.Insert(0, machModel.Identifier.ToString(), machModel.Name);
      treeNode.Tag = machNode;
      AssignStructNodeIconToTreeNode(machNode, treeNode);

      return treeNode;
    }

    TreeNode AddMachineElementNodeToTree(TreeNode parent, MachineModelElementNode elNode)
    {
      if (parent == null || elNode == null)
        return null;

      MachineModelElement machEl = elNode.MMEProperties;

      int i = 0;
      for (; i < parent.Nodes.Count; i++)
      {
        MachineModelElementNode curNode = parent.Nodes[i].Tag as MachineModelElementNode;

        if (curNode == null || (machEl.OrderNumer < curNode.MMEProperties.OrderNumer))
          break;
      }

      TreeNode treeNode = parent.Nodes.Insert(i, machEl.Identifier.ToString(), machEl.Name);
      treeNode.Tag = elNode;
      AssignStructNodeIconToTreeNode(elNode, treeNode);

      return treeNode;
    }

    /// <summary>
    /// The tree node is tagged with the ModelPointNode rather than the PointNode, so
    /// GetScalarParameterNode can search its channels. With orderedInsert, the node goes before the
    /// first sibling that is not a model point or has a larger OrderNumer. For example, siblings 1
    /// and 3 plus a new 2 give index 1. Equal numbers go after existing siblings.
    /// </summary>
    TreeNode AddPointNodeToTree(TreeNode parent, PointNode pointNode, bool orderedInsert)
    {
      if (pointNode == null)
        return null;

      // A null parent means the node is added at the root of the tree.
      TreeNodeCollection parentNodes = (parent == null) ? treParameters.Nodes : parent.Nodes;

      ModelPointNode mpNode = pointNode.ModelPoint;
      ModelPointProperties curMP = mpNode.MPointProperties;

      TreeNode treeNode;

      if (orderedInsert) // MP must be inserted ordered (this is for Regimes)
      {
        int i = 0;
        for (; i < parentNodes.Count; i++)
        {
          ModelPointNode curNode = parentNodes[i].Tag as ModelPointNode;

          if (curNode == null)
            break;

          var nodeMp = curNode.MPointProperties;
          if (curMP.OrderNumer < nodeMp.OrderNumer)
            break;
        }

        treeNode = parentNodes.Insert(i, curMP.Identifier.ToString(), curMP.Name);
      }
      else
        treeNode = parentNodes.Add(curMP.Identifier.ToString(), curMP.Name);

      treeNode.Tag = mpNode;
      AssignStructNodeIconToTreeNode(pointNode, treeNode);

      return treeNode;
    }

    /// <summary>
    /// Creates one header node per signal type and orders the headers by enum value. The tag is a
    /// SignalTag, not a StructNode, so IsChoosable always rejects headers.
    /// </summary>
    TreeNode AddSignalNodeToTree(TreeNode parent, SignalTypes signalType)
    {
      TreeNodeCollection parentNodes = (parent == null) ? treParameters.Nodes : parent.Nodes;

      int i = 0;

      for (; i < parentNodes.Count; i++)
      {
        // Every sibling must carry a SignalTag. LoadPointTree calls this before any tacho points
        // are added, so the root then holds only headers.
        SignalTag curTag = parentNodes[i].Tag as SignalTag;

        if (signalType < curTag.SignalType)
          break;
      }

      // Signal types other than the two below get empty text and an empty image key.
      string imageKey = "";
      string nodeText = "";
      switch (signalType)
      {
        case SignalTypes.Oscillogram:
          imageKey = "Wave";
          nodeText = ResourceLoaderStr.GetString("DPMachineFamilies_Waves");
          break;
        case SignalTypes.Envelope:
          imageKey = "Envelope";
          nodeText = ResourceLoaderStr.GetString("DPMachineFamilies_Envelopes");
          break;
      }

      TreeNode treeNode = parentNodes.Insert(i, nodeText);
      SignalTag tag = new SignalTag(signalType);
      treeNode.Tag = tag;
      treeNode.ImageKey = imageKey;
      treeNode.SelectedImageKey = imageKey;
      return treeNode;
    }

    /// <summary>
    /// The node is tagged with ChannelProperties, not the channel node, so channel rows are never
    /// choosable. It is placed before the first sibling without ChannelProperties or with a larger
    /// OrderNumer, and its text is the direction abbreviation from RefTable.
    /// </summary>
    TreeNode AddChannelNodeToTree(TreeNode parent, ChannelNode channelNode)
    {
      if (channelNode == null)
        return null;

      ChannelProperties chProps = channelNode.ChProperties;

      TreeNodeCollection parentCollection = (parent == null) ? treParameters.Nodes : parent.Nodes;

      int i = 0;
      for (; i < parentCollection.Count; i++)
      {
        ChannelProperties curProps = parentCollection[i].Tag as ChannelProperties;

        if (curProps == null || chProps.OrderNumer < curProps.OrderNumer)
          break;
      }

      DirectionTypes channelDirectionType = channelNode.ChProperties.Direction;
      RefTableDirection channelDirection = RefTable.DirectionTypes.GetDirection(channelDirectionType);
      string nodeText = channelDirection.NameAbbrev;
      TreeNode treeNode = parentCollection.Insert(i, chProps.Identifier.ToString(), nodeText);
      treeNode.Tag = chProps;
      AssignStructNodeIconToTreeNode(channelNode, treeNode);

      return treeNode;
    }

    /// <summary>
    /// Places the band before the first sibling that is not a band or has a larger OrderNumer,
    /// keeping bands of one channel sorted by OrderNumer.
    /// </summary>
    TreeNode AddBandNodeToTree(TreeNode parent, BandNode bandNode)
    {
      if (parent == null || bandNode == null)
        return null;

      BandProperties bProps = bandNode.BProperties;

      int i = 0;
      for (; i < parent.Nodes.Count; i++)
      {
        BandNode curNode = parent.Nodes[i].Tag as BandNode;

        if (curNode == null)
          break;

        BandProperties curProps = curNode.BProperties;

        if (bProps.OrderNumer < curProps.OrderNumer)
          break;
      }

      TreeNode treeNode = parent.Nodes.Insert(i, bProps.Identifier.ToString(), bProps.Name);
      treeNode.Tag = bandNode;
      AssignStructNodeIconToTreeNode(bandNode, treeNode);

      return treeNode;
    }

    /// <summary>
    /// Stops at the first sibling whose tag is not a CalcParameterNode, otherwise at the first one
    /// with a larger OrderNumer, and inserts there.
    /// </summary>
    TreeNode AddCalcParameterNodeToTree(TreeNode parent, ParameterNode calcParameterNode)
    {
      if (parent == null || calcParameterNode == null)
        return null;

      ParameterProperties cpProps = calcParameterNode.ParamProperties;

      int i = 0;
      for (; i < parent.Nodes.Count; i++)
      {
        var curNode = parent.Nodes[i].Tag as CalcParameterNode;

        if (curNode == null)
          break;

        var curProps = curNode.ParamProperties;

        if (cpProps.OrderNumer < curProps.OrderNumer)
          break;
      }

      TreeNode treeNode = parent.Nodes.Insert(i, cpProps.Identifier.ToString(), cpProps.Name);
      treeNode.Tag = calcParameterNode;
      AssignStructNodeIconToTreeNode(calcParameterNode, treeNode);

      return treeNode;
    }

    /// <summary>
    /// Inserts right after upperNode's index within parent's children. LoadPointTree passes the
    /// band's tree node for both arguments, so the phase becomes a child of its band.
    /// </summary>
    TreeNode AddPhaseCalcParameterNodeToTree(TreeNode parent, TreeNode upperNode, CalcParameterNode calcParameterNode)
    {
      if (parent == null || calcParameterNode == null)
        return null;

      if (calcParameterNode.ParamProperties == null)
        return null;

      ParameterProperties cpProps = calcParameterNode.ParamProperties;

      int i = upperNode.Index + 1;
      TreeNode treeNode = parent.Nodes.Insert(i, cpProps.Identifier.ToString(), cpProps.Name);
      treeNode.Tag = calcParameterNode;
      AssignStructNodeIconToTreeNode(calcParameterNode, treeNode);

      return treeNode;
    }

    /// <summary>
    /// Same ordering rule as the band and calc parameter inserters. A null parent places the
    /// formula at the root, which LoadFormulaTree uses for machine-level formulas.
    /// </summary>
    TreeNode AddMonFormulaNodeToTree(TreeNode parent, MonitoringFormulaNode monFormNode)
    {
      if (monFormNode == null)
        return null;

      MonitoringFormulaProperties mfProps = monFormNode.MFProperties;

      TreeNodeCollection parentCollection = (parent == null) ? treParameters.Nodes : parent.Nodes;

      int i = 0;
      for (; i < parentCollection.Count; i++)
      {
        MonitoringFormulaNode curNode = parentCollection[i].Tag as MonitoringFormulaNode;

        if (curNode == null)
          break;

        MonitoringFormulaProperties curProps = curNode.MFProperties;

        if (mfProps.OrderNumer < curProps.OrderNumer)
          break;
      }

      TreeNode treeNode = parentCollection.Insert(i, mfProps.Identifier.ToString(), mfProps.Name);
      treeNode.Tag = monFormNode;
      AssignStructNodeIconToTreeNode(monFormNode, treeNode);

      return treeNode;
    }

    void ReloadTree()
    {
      //reloads Machine Elements list (incl. Regimes and Formulas)
      lbGroups.Items.Clear();

      List<EntityTypeEntry> entityTypeEntry = new List<EntityTypeEntry>();

      // Elements is read here by 1-based position. Each entry stores the element Identifier, which
      // cboEntity_SelectedIndexChanged later uses to look the element up by Guid.
      for (int i = 1; i <= m_MachineNode.Elements.Count; i++)
      {
        MachineModelElementNode curNode = m_MachineNode.Elements[i];
        EntityTypeEntry machEntry = new EntityTypeEntry(curNode.MMEProperties.Identifier, curNode.MMEProperties.Name);
        entityTypeEntry.Add(machEntry);
      }

      // The assignments inside the arguments refresh m_RegimeId and m_FormulaId. The two synthetic
      // groups always come after the elements.
      EntityTypeEntry regimeEntry = new EntityTypeEntry(m_RegimeId = Guid.NewGuid(), ResourceLoaderStr.GetString("DPMachineFamilies_Parameters"));
      EntityTypeEntry formulaEntry = new EntityTypeEntry(m_FormulaId = Guid.NewGuid(), ResourceLoaderStr.GetString("DPMachineFamilies_Formulas"));

      entityTypeEntry.Add(regimeEntry);
      entityTypeEntry.Add(formulaEntry);

      for (int i = 0; i < entityTypeEntry.Count; i++)
      {
        lbGroups.Items.Add(entityTypeEntry[i]);
      }

      lbGroups.DisplayMember = "EntityName";

      // At least the two synthetic entries are always present, so the first entry is always
      // selected, which fires cboEntity_SelectedIndexChanged.
      if (lbGroups.Items.Count > 0)
      {
        lbGroups.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Builds the tree for one point. A Waves header and an Envelopes header are each created on
    /// the first channel of that kind. Channels go under their header, with their bands, the phases
    /// of relative bands, calculated parameters or crest factor, and monitoring formulas beneath
    /// them. All tacho points of the machine are appended at the level of parentNode. The
    /// ControlText colours set here are recomputed by UpdateTreeNodes afterwards.
    /// </summary>
    void LoadPointTree(TreeNode parentNode, PointNode pointNode)
    {
      TreeNode amplitudeNode = null;
      TreeNode envelopeNode = null;

      // Iterate Channels
      foreach (KeyValuePair<Guid, ChannelNode> chPair in pointNode.ModelPoint.Channels)
      {
        ChannelNode channelNode = chPair.Value;
        TreeNode channelTreeNode = null;

        // A channel counts as a wave, an envelope or neither. For neither, channelTreeNode stays
        // null, and the formula step below then places its formulas at the root.
        WaveNode waveNode = channelNode.Signal as WaveNode;
        EnvelopeNode envelopeChannel = channelNode.Signal as EnvelopeNode;

        // Waves part
        if (waveNode != null)
        {
          if (amplitudeNode == null)
            amplitudeNode = AddSignalNodeToTree(parentNode, SignalTypes.Oscillogram);

          channelTreeNode = AddChannelNodeToTree(amplitudeNode, channelNode);

          WaveNode wave = waveNode as WaveNode;
          BandsNode bands = wave.Bands;

          foreach (KeyValuePair<Guid, BandNode> bPair in bands)
          {
            BandNode bandNode = bPair.Value;

            TreeNode bandTreeNode = AddBandNodeToTree(channelTreeNode, bandNode);

            if (bandTreeNode != null)
              bandTreeNode.ForeColor = SystemColors.ControlText;

            BandTypes bType = bandNode.BProperties.BandType;

            // Adding Phase of Relative Bands
            if (bType == BandTypes.Relative | bType == BandTypes.RelativeModulation)
            {
              RelBandNode relBandNode = bandNode as RelBandNode;

              CalcParameterNode parCalcNode = relBandNode.Phase;

              if (parCalcNode != null)
              {
                TreeNode parCalcTreeNode = AddPhaseCalcParameterNodeToTree(bandTreeNode, bandTreeNode, parCalcNode);
                if (parCalcTreeNode != null)
                  parCalcTreeNode.ForeColor = SystemColors.ControlText;
              }
            }
          }


          // Adding Calculated Parameters
          foreach (UniqueCalcParameterNode parCalc in wave.CalcParamNodes)
          {
            // Wave calculated parameters go under the channel node at the position that
            // AddCalcParameterNodeToTree's ordering rule picks among the bands already there.
            TreeNode parCalcTreeNode = AddCalcParameterNodeToTree(channelTreeNode, parCalc);
            if (parCalcTreeNode != null)
              parCalcTreeNode.ForeColor = SystemColors.ControlText;
          }

          // Envelope Part
        }
        else if (envelopeChannel != null)
        {
          if (envelopeNode == null)
            envelopeNode = AddSignalNodeToTree(parentNode, SignalTypes.Envelope);

          channelTreeNode = AddChannelNodeToTree(envelopeNode, channelNode);

          EnvelopeNode envelope = envelopeChannel as EnvelopeNode;
          BandsNode bands = envelope.ModulationFactors;

          foreach (KeyValuePair<Guid, BandNode> bPair in bands)
          {
            BandNode curNode = bPair.Value;

            TreeNode bandTreeNode = AddBandNodeToTree(channelTreeNode, curNode);

            if (bandTreeNode != null)
              bandTreeNode.ForeColor = SystemColors.ControlText;

            BandTypes bType = curNode.BProperties.BandType;

            // Adding Phase of Relative Bands
            if (bType == BandTypes.Relative | bType == BandTypes.RelativeModulation)
            {
              RelBandNode relBandNode = curNode as RelBandNode;

              CalcParameterNode parCalcNode = relBandNode.Phase;
              if (parCalcNode != null)
              {
                TreeNode parCalcTreeNode = AddPhaseCalcParameterNodeToTree(bandTreeNode, bandTreeNode, parCalcNode);
                if (parCalcTreeNode != null)
                  parCalcTreeNode.ForeColor = SystemColors.ControlText;
              }
            }
          }


          // Adding Diagnosis Crest factor
          CalcParameterNode parCalcCFNode = envelope.Crest;
          // A null crest node makes AddCalcParameterNodeToTree return null, and the null result is
          // skipped.
          TreeNode parCalcCFTreeNode = AddCalcParameterNodeToTree(channelTreeNode, parCalcCFNode);
          if (parCalcCFTreeNode != null)
            parCalcCFTreeNode.ForeColor = SystemColors.ControlText;
        }


        // Monitoring formulas are read through the channel viewed as a VibroChannelNode and placed
        // under the channel's tree node.
        VibroChannelNode vibroChannel = channelNode as VibroChannelNode;
        MonitoringFormulasNode monFormulas = vibroChannel.MonitoringFormulas;

        // Adding Monitoring Formulas
        foreach (KeyValuePair<Guid, MonitoringFormulaNode> mfPair in monFormulas)
        {
          MonitoringFormulaNode monFormNode = mfPair.Value;

          TreeNode monFormTreeNode = AddMonFormulaNodeToTree(channelTreeNode, monFormNode);

          if (monFormTreeNode != null)
            monFormTreeNode.ForeColor = SystemColors.ControlText;
        }
      }

      // Adding Tacho Parameters
      LoadTachoTree(parentNode);
    }

    void LoadTachoTree(TreeNode parentNode)
    {
      // Sorts tacho points by Properties.Number. Two points with the same Number make
      // SortedList.Add throw ArgumentException.
      SortedList<int, PointNode> sortedTachoPoints = new SortedList<int, PointNode>();

      foreach (KeyValuePair<Guid, PointNode> tachoPair in m_MachineNode.TachoPoints)
      {
        sortedTachoPoints.Add(tachoPair.Value.Properties.Number, tachoPair.Value);
      }

      foreach (KeyValuePair<int, PointNode> tachoNumPointPair in sortedTachoPoints)
      {
        PointNode tachoPointNode = tachoNumPointPair.Value;

        // The append is unordered, so the sorted iteration order alone decides the order of the
        // tacho nodes.
        TreeNode tachoPointTreeNode = AddPointNodeToTree(parentNode, tachoPointNode, false);

        if (tachoPointTreeNode != null)
          tachoPointTreeNode.ForeColor = SystemColors.ControlText;
      }
    }

    void LoadRegimeTree()
    {
      // Sorted by Number as for tacho points, but inserted with orderedInsert. The final order
      // follows each model point's OrderNumer, and Number only decides which of two equal
      // OrderNumers comes first.
      SortedList<int, PointNode> sortedRegimePoints = new SortedList<int, PointNode>();

      foreach (KeyValuePair<Guid, PointNode> regimePair in m_MachineNode.RegimePoints)
      {
        sortedRegimePoints.Add(regimePair.Value.Properties.Number, regimePair.Value);
      }

      foreach (KeyValuePair<int, PointNode> regimeNumPointPair in sortedRegimePoints)
      {
        PointNode regimePointNode = regimeNumPointPair.Value;

        TreeNode regimePointTreeNode = AddPointNodeToTree(null, regimePointNode, true);

        if (regimePointTreeNode != null)
          regimePointTreeNode.ForeColor = SystemColors.ControlText;
      }

    }

    /// <summary>
    /// Machine-level formulas are placed at the root, each sorted by OrderNumer through
    /// AddMonFormulaNodeToTree.
    /// </summary>
    void LoadFormulaTree()
    {
      foreach (KeyValuePair<Guid, MonitoringFormulaNode> pair in m_MachineNode.MonitoringFormulas)
      {
        MonitoringFormulaNode monFormNode = pair.Value;

        TreeNode monFormTreeNode = AddMonFormulaNodeToTree(null, monFormNode);

        if (monFormNode != null)
          monFormTreeNode.ForeColor = SystemColors.ControlText;
      }
    }

    void LoadFamily()
    {
      // Clear also removes the columns, so the single column is added again. A width of -2 asks
      // the ListView to auto-size it.
      lstvFamiliesParams.Clear();
      lstvFamiliesParams.Columns.Add("", -2, HorizontalAlignment.Left);

      FamilyNode famNode = m_FamiliesNode[SelectedFamilyLocalGuid];

      // Family parameters are indexed 1..Count in family order. Each item's Tag holds its
      // ScalarParameterNode, which IsChoosable, the move commands and removal read back.
      for (int i = 1; i <= famNode.Count; i++)
      {
        ScalarParameterNode paramNode = famNode[i];
        ListViewItem lItem = new ListViewItem(paramNode.ParameterName, 0);

        lItem.ImageKey = GetIconNameFor(paramNode);
        lItem.Checked = true;
        lItem.Selected = true;
        lItem.Tag = paramNode;
        this.lstvFamiliesParams.Items.Add(lItem);
      }

      // Recolours the tree against the new family. The undo entries belonged to the previous
      // family, so they are dropped.
      UpdateTreeNodes();
      m_UndoStack.Clear();
    }

    /// <summary>
    /// A node is choosable only when its tag is a StructNode that maps to a scalar parameter and no
    /// list item has the same LocalGuid. Signal headers and channel rows fail the first test. Each
    /// call scans the whole list, and UpdateTreeNodes calls it for every tree node.
    /// </summary>
    bool IsChoosable(TreeNode treeNode)
    {
      bool parCanChoose = true;

      if (!(treeNode.Tag is StructNode))
        return false;

      StructNode structNode = (StructNode)treeNode.Tag;

      ScalarParameterNode scalarParamNode = GetScalarParameterNode(structNode);

      if (scalarParamNode == null)
      {
        return false;
      }

      Guid id = scalarParamNode.LocalGuid;

      for (int i = 0; i < lstvFamiliesParams.Items.Count; i++)
      {
        ListViewItem lItem = lstvFamiliesParams.Items[i];

        ScalarParameterNode itemScalarParamNode = (ScalarParameterNode)lItem.Tag;

        Guid itemId = itemScalarParamNode.LocalGuid;

        if (id == itemId)
        {
          parCanChoose = false;
          break;
        }
      }

      return parCanChoose;
    }

    /// <summary>
    /// Recursively recolours every node so grey and normal states match the family after any change
    /// in membership.
    /// </summary>
    void UpdateTreeNodes()
    {
      TreeNodeCollection nodes = treParameters.Nodes;

      foreach (TreeNode node in nodes)
      {
        this.UpdateTreeNode(node);
      }
    }

    /// <summary>
    /// Switches between key K and K + "_Disabled". The Contains checks stop the suffix from being
    /// added twice or removed when it is absent, so repeated updates are stable.
    /// </summary>
    void UpdateTreeNode(TreeNode treeNode)
    {
      bool choosable = IsChoosable(treeNode);
      if (choosable)
      {
        treeNode.ForeColor = SystemColors.ControlText;
        if (treeNode.ImageKey.Contains("_Disabled"))
        {
          treeNode.ImageKey = treeNode.ImageKey.Replace("_Disabled", "");
          treeNode.SelectedImageKey = treeNode.SelectedImageKey.Replace("_Disabled", "");
        }
      }
      else
      {
        treeNode.ForeColor = SystemColors.GrayText;
        if (!treeNode.ImageKey.Contains("_Disabled"))
        {
          treeNode.ImageKey = treeNode.ImageKey + "_Disabled";
          treeNode.SelectedImageKey = treeNode.SelectedImageKey + "_Disabled";
        }
      }


      var nodes = treeNode.Nodes;
      foreach (TreeNode node in nodes)
      {
        UpdateTreeNode(node);
      }
    }

    /// <summary>
    /// Moves the selection forward after an add. The search starts at the node after the current
    /// selection in visible order, or at the first root, and runs depth first. With no families, or
    /// nothing choosable, the selection is cleared so the Add command disables.
    /// </summary>
    void SelectFirstChoosableTreeItem()
    {
      bool success = false;

      if (m_FamiliesNode.Count > 0)
      {
        if (treParameters.SelectedNode != null)
        {
          // NextVisibleNode is null past the last visible node, and the search then restarts from
          // the first root.
          success = TrySelectTreeNode(treParameters.SelectedNode.NextVisibleNode ?? treParameters.Nodes[0]);
        }
        else if (treParameters.Nodes.Count > 0)
        {
          success = TrySelectTreeNode(treParameters.Nodes[0]);
        }
      }


      if (!success)
      {
        if (treParameters.Nodes.Count > 0)
        {
          treParameters.SelectedNode = null;
        }
      }
    }
    /// <summary>
    /// Tries the node, then its children, then continues recursively with NextVisibleNode. Each
    /// skipped node adds a level of recursion. Setting SelectedNode passes the BeforeSelect check
    /// because the node was already found choosable.
    /// </summary>
    bool TrySelectTreeNode(TreeNode treeNode)
    {
      if (treeNode != null)
      {
        var isChoosable = IsChoosable(treeNode);
        if (isChoosable)
        {
          treParameters.SelectedNode = treeNode;
          return true;
        }

        foreach (TreeNode childNode in treeNode.Nodes)
        {
          if (TrySelectTreeNode(childNode))
            return true;
        }

        return TrySelectTreeNode(treeNode.NextVisibleNode);
      }

      return false;
    }

    /// <summary>
    /// Uses the parameter's own icon when IconName is not empty. Otherwise tacho and regime
    /// parameters use the icon of the point owning their channel, reached through channel, model
    /// point and point. Returns null when nothing is found, and the icon is registered on first
    /// use.
    /// </summary>
    string GetIconNameFor(StructNode structNode)
    {
      string iconName = "";
      Icon icon = null;

      if (structNode.IconName != "")
      {
        iconName = structNode.IconName;
        icon = (Icon)structNode.NodeIcon;
      }
      else
      {
        ChannelNode channelNode = null;

        if (structNode is TachoParameterNode)
        {
          TachoParameterNode tachoParamNode = (TachoParameterNode)structNode;
          channelNode = tachoParamNode.ParentChannel;
        }
        else if (structNode is RegimeParameterNode)
        {
          RegimeParameterNode regParamNode = (RegimeParameterNode)structNode;
          channelNode = regParamNode.ParentChannel;
        }

        if (channelNode != null)
        {
          ModelPointNode modelPointNode = channelNode.ParentModelPoint;
          PointNode pointNode = modelPointNode.ParentPoint;

          iconName = pointNode.IconName;
          icon = (Icon)pointNode.NodeIcon;
        }
      }

      if (iconName != "" && icon != null)
      {
        if (!m_Images16x16.Images.ContainsKey(iconName))
          m_Images16x16.Images.Add(iconName, icon);

        return iconName;
      }
      else
        return null;
    }

    /// <summary>
    /// Maps a tree tag to the parameter a family stores. Calc parameters, bands and monitoring
    /// formulas convert directly. A model point yields the regime or tacho parameter of its first
    /// channel only, because every path in the loop returns or breaks on the first pair. Anything
    /// else gives null.
    /// </summary>
    static ScalarParameterNode GetScalarParameterNode(StructNode structNode)
    {
      if (structNode is CalcParameterNode)
      {
        return (CalcParameterNode)structNode;
      }
      if (structNode is BandNode)
      {
        return (BandNode)structNode;
      }
      if (structNode is MonitoringFormulaNode)
      {
        return (MonitoringFormulaNode)structNode;
      }
      if (structNode is ModelPointNode)
      {
        ModelPointNode mpNode = (ModelPointNode)structNode;
        foreach (KeyValuePair<Guid, ChannelNode> channelPair in mpNode.Channels)
        {
          if (channelPair.Value is RegimeChannelNode)
          {
            var regimeChannel = (RegimeChannelNode)channelPair.Value;
            if (!(regimeChannel.Signal is RegimeParameterNode))
              break;

            return regimeChannel.Signal as RegimeParameterNode;
          }
          if (channelPair.Value is TachoChannelNode)
          {
            var tachoChannel = (TachoChannelNode)channelPair.Value;
            if (!(tachoChannel.Signal is TachoParameterNode))
              break;

            return tachoChannel.Signal as TachoParameterNode;
          }
          break;
        }
      }
      return null;
    }

    /// <summary>
    /// Updates the family node first, then appends a matching list item, keeping both in the same
    /// order. Undo of a removal also uses this, so a restored parameter comes back at the end, not
    /// at its old position.
    /// </summary>
    void AddParameterToFamily(ScalarParameterNode scalarParamNode)
    {
      string paramName = scalarParamNode.ParameterName;

      m_FamiliesNode[SelectedFamilyLocalGuid].AddScalarParameter(scalarParamNode);

      ListViewItem lItem = new ListViewItem(paramName, 0);
      lItem.ImageKey = GetIconNameFor(scalarParamNode);
      lItem.Checked = true;
      lItem.Selected = true;
      lItem.Tag = scalarParamNode;

      lstvFamiliesParams.Items.Add(lItem);
    }


    /// <summary>
    /// Also fires on the programmatic SelectedIndex changes in LoadDataFrom, create, save-as and
    /// remove, so each of those reloads the list.
    /// </summary>
    private void cboFamilies_SelectedIndexChanged(object sender, EventArgs e)
    {
      LoadFamily();
    }

    private void butCreateFamily_Click(object sender, EventArgs e)
    {
      // Creation stops once 64 families exist, checked before the name dialog opens.
      if (cboFamilies.Items.Count == 64)
      {
        MessageBox.Show(
          MainForm.TheForm, 
          ResourceLoaderStr.GetString("DPMachineFamilies_CreateMax64"),
          ResourceLoaderStr.GetString("DPMachineFamilies_PageCaption"),
          MessageBoxButtons.OK,
          MessageBoxIcon.Information
          );
        return;
      }

      string newFamilyName = "";
      // The existing family names and a default-name resource are passed to DlgQueryName. The
      // chosen name comes back through the ref argument.
      List<string> existingNames = new List<string>();

      foreach (KeyValuePair<Guid, FamilyNode> p in m_FamiliesNode)
      {
        existingNames.Add(p.Value.FProperties.Name);
      }

      DialogResult createFamilyResult = DlgQueryName.Show(
        MainForm.TheForm,
        ResourceLoaderStr.GetString("DPMachineFamilies_CreateDlgTitle"),
        ResourceLoaderStr.GetString("DPMachineFamilies_CreateDlgHint"),
        existingNames,
        ResourceLoaderStr.GetString("DPMachineFamilies_TrendSet"),
        ref newFamilyName);

      MainForm.TheForm.Refresh();


      if (createFamilyResult == DialogResult.OK)
      {
        Family newFamily = new Family();

        newFamily.Name = newFamilyName;

        // The new node's LocalGuid keys the combo entry. Selecting the entry fires LoadFamily,
        // which shows the empty list and clears undo.
        FamilyNode newFamilyNode = m_FamiliesNode.AddFamily(newFamily);

        FamilyTypeEntry newFamEntry = new FamilyTypeEntry(newFamilyNode.LocalGuid, newFamilyNode.FProperties.Name);
        cboFamilies.DisplayMember = "FamilyName";
        int idx = cboFamilies.Items.Add(newFamEntry);


        cboFamilies.SelectedIndex = idx;
        butSaveFamily.Enabled = true;
        butRemoveFamily.Enabled = true;
        lstvFamiliesParams.Visible = true;
        lblFamiliesParams.Visible = true;
        panel1.Visible = false;

        this.IsChanged = true;
      }


    }
    /// <summary>
    /// Save-as: AddFamilyAs builds a new family from the selected one under a new name, and the
    /// combo switches to it.
    /// </summary>
    private void butSaveFamily_Click(object sender, EventArgs e)
    {
      if (cboFamilies.SelectedItem == null)
        return;


      string currentFamilyName = ((FamilyTypeEntry)cboFamilies.SelectedItem).FamilyName;

      // The dialog opens prefilled with the current family name.
      string familyNewName = currentFamilyName;
      List<string> existingNames = new List<string>();

      foreach (KeyValuePair<Guid, FamilyNode> p in m_FamiliesNode)
      {
        existingNames.Add(p.Value.FProperties.Name);
      }

      DialogResult saveAsFamilyResult = DlgQueryName.Show(
        MainForm.TheForm,
        ResourceLoaderStr.GetString("DPMachineFamilies_SaveAsDlgTitle"),
        ResourceLoaderStr.GetString("DPMachineFamilies_SaveAsDlgHint"),
        existingNames,
        ResourceLoaderStr.GetString("DPMachineFamilies_TrendSet"),
        ref familyNewName);

      MainForm.TheForm.Refresh();

      if (saveAsFamilyResult == DialogResult.OK)
      {
        FamilyNode currentFamNode = m_FamiliesNode[SelectedFamilyLocalGuid];
        FamilyNode newFamNode = m_FamiliesNode.AddFamilyAs(currentFamNode, familyNewName);

        FamilyTypeEntry newFamEntry = new FamilyTypeEntry(newFamNode.LocalGuid, newFamNode.FProperties.Name);
        int idx = cboFamilies.Items.Add(newFamEntry);
        cboFamilies.SelectedIndex = idx;

        UpdateTreeNodes();

        this.butSaveFamily.Enabled = true;
        this.butRemoveFamily.Enabled = true;

        this.IsChanged = true;

      }


    }
    private void butRemoveFamily_Click(object sender, EventArgs e)
    {
      // No is the default button, so pressing Enter keeps the family.
      DialogResult result = MessageBox.Show(
        this,
        ResourceLoaderStr.GetString("DPMachineFamilies_RemoveFamilyDialogText"),
        ResourceLoaderStr.GetString("DPMachineFamilies_RemoveFamilyCaption"),
        MessageBoxButtons.YesNo,
        MessageBoxIcon.Question,
        MessageBoxDefaultButton.Button2
        );

      if (result != DialogResult.Yes)
        return;


      m_FamiliesNode.DeleteFamily(SelectedFamilyLocalGuid);

      cboFamilies.Items.Remove(cboFamilies.SelectedItem);

      // After deletion the last remaining family is selected, which fires LoadFamily. With none
      // left, the list is hidden behind panel1 and the item and family buttons are disabled.
      int cnt = cboFamilies.Items.Count;
      if (cnt > 0)
      {
        cboFamilies.SelectedIndex = cnt - 1;
      }
      else
      {
        lstvFamiliesParams.Items.Clear();
        butAdd.Enabled = false;
        butRemove.Enabled = false;
        butSaveFamily.Enabled = false;
        butRemoveFamily.Enabled = false;

        lstvFamiliesParams.Visible = false;
        lblFamiliesParams.Visible = false;
        this.panel1.Visible = true;
      }

      UpdateTreeNodes();

      this.IsChanged = true;

      // Entries may refer to the deleted family, so all are dropped.
      m_UndoStack.Clear();
    }

    private void treAvailableParams_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
      // Rejects greyed and header nodes and clears the selection, so SelectedNode is always null
      // or choosable. Add and double-click rely on this.
      if (!this.IsChoosable(e.Node))
      {
        e.Cancel = true;
        treParameters.SelectedNode = null;
        Application.DoEvents();
      }
    }

    private void panel1_Paint(object sender, PaintEventArgs e)
    {
      // DrawRectangle's outline covers width + 1 by height + 1 pixels, so one is subtracted to
      // keep the frame inside the panel.
      Rectangle rect = this.panel1.ClientRectangle;
      rect.Width = rect.Width - 1;
      rect.Height = rect.Height - 1;
      e.Graphics.DrawRectangle(Pens.DarkGray, rect);
    }

    /// <summary>
    /// For the synthetic groups it hides the point list and shows a flat tree without root lines.
    /// For an element it fills lbPoints instead, and the tree is rebuilt only when a point gets
    /// selected, through cboPoints_SelectedIndexChanged.
    /// </summary>
    private void cboEntity_SelectedIndexChanged(object sender, EventArgs e)
    {
      lbPoints.Items.Clear();

      bool isRegime = SelectedEntityLocalGuid == m_RegimeId;
      bool isFormula = SelectedEntityLocalGuid == m_FormulaId;

      if (isRegime || isFormula)
      {
        panLeftTop.Visible = false;
        treParameters.ShowRootLines = false;

        // BeginUpdate and EndUpdate suppress redrawing while the tree is cleared, rebuilt,
        // recoloured and expanded.
        treParameters.BeginUpdate();
        treParameters.Nodes.Clear();
        if (isRegime)
          LoadRegimeTree();
        else if (isFormula)
          LoadFormulaTree();

        this.UpdateTreeNodes();

        treParameters.ExpandAll();
        treParameters.EndUpdate();

        this.SelectFirstChoosableTreeItem();
      }
      else
      {
        panLeftTop.Visible = true;
        treParameters.ShowRootLines = true;

        MachineModelElementNode machElNode = m_MachineNode.Elements[SelectedEntityLocalGuid];

        PointsNode pNodes = machElNode.Points;
        int count = machElNode.Points.Count;
        foreach (PointNode pNode in pNodes.PointNodes)
        {
          var pointName = pNode.ModelPoint.MPointProperties.Name;
          // The entry stores Properties.Identifier, which cboPoints_SelectedIndexChanged uses as
          // the key into machElNode.Points.
          lbPoints.Items.Add(new PointTypeEntry(pNode.Properties.Identifier, pointName));
        }

        if (lbPoints.Items.Count > 0)
        {
          // Selecting the first point fires cboPoints_SelectedIndexChanged, which builds the tree
          // for it.
          lbPoints.DisplayMember = "PointName";
          lbPoints.SelectedIndex = 0;
        }
      }
    }
    /// <summary>
    /// Both lookups read the current selections, so an element must be selected in lbGroups and a
    /// point in lbPoints.
    /// </summary>
    private void cboPoints_SelectedIndexChanged(object sender, EventArgs e)
    {
      //loads available tree
      MachineModelElementNode machElNode = m_MachineNode.Elements[this.SelectedEntityLocalGuid];
      PointNode pointNode = machElNode.Points[this.SelectedPointLocalGuid];

      treParameters.BeginUpdate();
      treParameters.Nodes.Clear();
      treParameters.ShowRootLines = true;

      LoadPointTree(null, pointNode);

      this.UpdateTreeNodes();

      treParameters.ExpandAll();
      treParameters.EndUpdate();

      // The selection is placed on the first choosable node so the Add command is immediately
      // usable.
      this.SelectFirstChoosableTreeItem();
    }

    private void treAvailableParams_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // Double-click adds only when the selection is choosable and a family is selected, the same
      // conditions CmdAdd_Update uses.
      TreeNode treeNode = this.treParameters.SelectedNode;
      if (treeNode == null)
        return;

      if (!this.IsChoosable(treeNode))
        return;

      if (this.cboFamilies.SelectedIndex < 0)
        return;

      this.AddSelectedNodeToFamily();
    }
    private void lstvFamiliesParams_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      if (lstvFamiliesParams.SelectedItems.Count == 0)
        return;

      this.RemoveSelectedNodeToFamily();
    }

    /// <summary>
    /// Pops the latest entry. A removal is undone by appending the parameter again; an addition is
    /// undone by deleting the list item with the same LocalGuid from the family and the list, then
    /// selecting the last item. The popped entry is not stored anywhere, so undo cannot be redone.
    /// </summary>
    void CmdUndo_Execute(Command cmd)
    {
      UndoEntry entry = m_UndoStack.Pop();

      if (entry.WasDeleted)
      {
        AddParameterToFamily(entry.Parameter);
      }
      else
      {
        foreach (ListViewItem lItem in this.lstvFamiliesParams.Items)
        {
          Guid nodeGuid = ((ScalarParameterNode)lItem.Tag).LocalGuid;
          if (nodeGuid == entry.Parameter.LocalGuid)
          {
            m_FamiliesNode[SelectedFamilyLocalGuid].DeleteParameter(nodeGuid);
            lstvFamiliesParams.Items.Remove(lItem);
            if (lstvFamiliesParams.Items.Count > 0)
              lstvFamiliesParams.Items[lstvFamiliesParams.Items.Count - 1].Selected = true;

            break;
          }
        }
      }

      UpdateTreeNodes();
    }
    void CmdUndo_Update(Command cmd)
    {
      // Enabled only while the stack holds entries, so Pop is never called on an empty stack
      // through the command.
      cmd.Enabled = m_UndoStack.Count != 0;
    }
    void CmdAdd_Execute(Command cmd)
    {
      AddSelectedNodeToFamily();
    }
    void CmdAdd_Update(Command cmd)
    {
      // Adding requires a selected family and a choosable tree selection.
      if (this.cboFamilies.SelectedIndex < 0)
      {
        cmd.Enabled = false;
        return;
      }

      TreeNode curNode = this.treParameters.SelectedNode;

      cmd.Enabled = curNode != null && this.IsChoosable(curNode);
    }
    void CmdRemove_Execute(Command cmd)
    {
      RemoveSelectedNodeToFamily();
    }
    void CmdRemove_Update(Command cmd)
    {
      // Any selection enables removal; MultiSelect is off, so there is at most one.
      cmd.Enabled = lstvFamiliesParams.SelectedItems.Count > 0;
    }
    /// <summary>
    /// Swaps the two nodes in the family, then mirrors the swap in the list by removing both items
    /// and inserting them again in exchanged order. For example, with the selection at 2 and the
    /// next item at 3, both are removed and the list closes up; the next item goes in at 2 and the
    /// selected item at 3. The update handler guarantees one selected item with a following item.
    /// </summary>
    void CmdMoveDown_Execute(Command cmd)
    {
      try
      {
        lstvFamiliesParams.BeginUpdate();

        ListViewItem selItem = lstvFamiliesParams.SelectedItems[0];
        int curIdx = selItem.Index;
        ScalarParameterNode curNode = (ScalarParameterNode)selItem.Tag;

        ListViewItem nextItem = lstvFamiliesParams.Items[curIdx + 1];
        ScalarParameterNode nextNode = (ScalarParameterNode)nextItem.Tag;

        FamilyNode famNode = m_FamiliesNode[SelectedFamilyLocalGuid];
        famNode.SwapNodes(curNode, nextNode);

        lstvFamiliesParams.Items.Remove(selItem);
        lstvFamiliesParams.Items.Remove(nextItem);

        lstvFamiliesParams.Items.Insert(curIdx, nextItem);
        lstvFamiliesParams.Items.Insert(curIdx + 1, selItem);

        // Membership does not change, so this only recolours the tree.
        UpdateTreeNodes();
        IsChanged = true;
      }

      finally
      {
        // EndUpdate runs even if the swap throws, so the list never stays frozen.
        lstvFamiliesParams.EndUpdate();
      }

    }
    void CmdMoveDown_Update(Command cmd)
    {
      // Requires exactly one selection that is not the last item, so curIdx + 1 is always a valid
      // index.
      if (lstvFamiliesParams.SelectedItems.Count != 1)
      {
        cmd.Enabled = false;
        return;
      }

      ListViewItem selItem = lstvFamiliesParams.SelectedItems[0];

      cmd.Enabled = (selItem != null) && (selItem.Index < lstvFamiliesParams.Items.Count - 1);
    }
    /// <summary>
    /// Mirror of move down. With the selection at 2 and the previous item at 1, the selected item
    /// goes in at 1 and the previous item at 2.
    /// </summary>
    void CmdMoveUp_Execute(Command cmd)
    {
      try
      {
        lstvFamiliesParams.BeginUpdate();

        ListViewItem selItem = lstvFamiliesParams.SelectedItems[0];
        int curIdx = selItem.Index;
        ScalarParameterNode curNode = (ScalarParameterNode)selItem.Tag;

        ListViewItem prevItem = lstvFamiliesParams.Items[curIdx - 1];
        ScalarParameterNode prevNode = (ScalarParameterNode)prevItem.Tag;

        FamilyNode famNode = m_FamiliesNode[SelectedFamilyLocalGuid];
        famNode.SwapNodes(curNode, prevNode);

        lstvFamiliesParams.Items.Remove(selItem);
        lstvFamiliesParams.Items.Remove(prevItem);

        lstvFamiliesParams.Items.Insert(curIdx - 1, selItem);
        lstvFamiliesParams.Items.Insert(curIdx, prevItem);

        UpdateTreeNodes();
        IsChanged = true;
      }

      finally
      {
        lstvFamiliesParams.EndUpdate();
      }
    }
    void CmdMoveUp_Update(Command cmd)
    {
      // Requires exactly one selection that is not the first item, so curIdx - 1 is never
      // negative.
      if (lstvFamiliesParams.SelectedItems.Count != 1)
      {
        cmd.Enabled = false;
        return;
      }

      ListViewItem selItem = lstvFamiliesParams.SelectedItems[0];

      cmd.Enabled = (selItem != null) && (selItem.Index > 0);
    }

    void AddSelectedNodeToFamily()
    {
      TreeNode treeNode = treParameters.SelectedNode;
      if (treeNode == null)
        return;

      // The cast relies on BeforeSelect and the callers' IsChoosable checks, which ensure the
      // selection maps to a scalar parameter.
      StructNode structNode = (StructNode)treeNode.Tag;

      ScalarParameterNode scalarParamNode = GetScalarParameterNode(structNode);
      AddParameterToFamily(scalarParamNode);

      UpdateTreeNodes();
      SelectFirstChoosableTreeItem();
      IsChanged = true;

      // Pushed after the tree is recoloured and the selection has moved to the next choosable
      // node.
      m_UndoStack.Push(new UndoEntry(scalarParamNode, false));
    }
    void RemoveSelectedNodeToFamily()
    {
      // Keeps the selection at the same index, or on the new last item when the last one was
      // removed. For example, removing index 4 of 5 items selects the new index 3.
      int selectedIndex = lstvFamiliesParams.SelectedItems[0].Index;

      ListViewItem lItem = lstvFamiliesParams.SelectedItems[0];
      ScalarParameterNode scalarParamNode = (ScalarParameterNode)lItem.Tag;

      FamilyNode famNode = m_FamiliesNode[SelectedFamilyLocalGuid];
      famNode.DeleteParameter(scalarParamNode.LocalGuid);
      lstvFamiliesParams.Items.Remove(lItem);

      if (lstvFamiliesParams.Items.Count > 0)
      {
        if (selectedIndex < lstvFamiliesParams.Items.Count)
        {
          lstvFamiliesParams.Items[selectedIndex].Selected = true;
        }
        else
        {
          lstvFamiliesParams.Items[lstvFamiliesParams.Items.Count - 1].Selected = true;
        }
      }

      UpdateTreeNodes();
      IsChanged = true;

      m_UndoStack.Push(new UndoEntry(scalarParamNode, true));
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Creates, places and wires the controls. Buttons bound to commands get no Click handler here
    /// because their Command bindings from the constructor drive them. errorProvider is not
    /// declared in this class.
    /// </summary>
    private void InitializeComponent()
    {
      this.butCreateFamily = new System.Windows.Forms.Button();
      this.butSaveFamily = new System.Windows.Forms.Button();
      this.butRemoveFamily = new System.Windows.Forms.Button();
      this.lblFamilies = new System.Windows.Forms.Label();
      this.cboFamilies = new System.Windows.Forms.ComboBox();
      this.lblFamiliesParams = new System.Windows.Forms.Label();
      this.butRemove = new System.Windows.Forms.Button();
      this.butAdd = new System.Windows.Forms.Button();
      this.lstvFamiliesParams = new System.Windows.Forms.ListView();
      this.panel1 = new System.Windows.Forms.Panel();
      this.butUndo = new System.Windows.Forms.Button();
      this.lblMachineElement = new System.Windows.Forms.Label();
      this.butMoveUp = new System.Windows.Forms.Button();
      this.butMoveDown = new System.Windows.Forms.Button();
      this.lbGroups = new System.Windows.Forms.ListBox();
      this.panLeft = new System.Windows.Forms.Panel();
      this.panLeftFill = new System.Windows.Forms.Panel();
      this.treParameters = new System.Windows.Forms.TreeView();
      this.lblParameters = new System.Windows.Forms.Label();
      this.panLeftTop = new System.Windows.Forms.Panel();
      this.lbPoints = new System.Windows.Forms.ListBox();
      this.lblPoint = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.panLeft.SuspendLayout();
      this.panLeftFill.SuspendLayout();
      this.panLeftTop.SuspendLayout();
      this.SuspendLayout();
      // 
      // butCreateFamily
      // 
      this.butCreateFamily.Location = new System.Drawing.Point(340, 59);
      this.butCreateFamily.Name = "butCreateFamily";
      this.butCreateFamily.Size = new System.Drawing.Size(76, 23);
      this.butCreateFamily.TabIndex = 13;
      this.butCreateFamily.Text = "Создать...";
      this.butCreateFamily.UseVisualStyleBackColor = true;
      this.butCreateFamily.Click += new System.EventHandler(this.butCreateFamily_Click);
      // 
      // butSaveFamily
      // 
      this.butSaveFamily.Location = new System.Drawing.Point(422, 59);
      this.butSaveFamily.Name = "butSaveFamily";
      this.butSaveFamily.Size = new System.Drawing.Size(108, 23);
      this.butSaveFamily.TabIndex = 14;
      this.butSaveFamily.Text = "Сохранить как...";
      this.butSaveFamily.UseVisualStyleBackColor = true;
      this.butSaveFamily.Click += new System.EventHandler(this.butSaveFamily_Click);
      // 
      // butRemoveFamily
      // 
      this.butRemoveFamily.Location = new System.Drawing.Point(536, 59);
      this.butRemoveFamily.Name = "butRemoveFamily";
      this.butRemoveFamily.Size = new System.Drawing.Size(71, 23);
      this.butRemoveFamily.TabIndex = 15;
      this.butRemoveFamily.Text = "Удалить семейство";
      this.butRemoveFamily.UseVisualStyleBackColor = true;
      this.butRemoveFamily.Click += new System.EventHandler(this.butRemoveFamily_Click);
      // 
      // lblFamilies
      // 
      this.lblFamilies.AutoSize = true;
      this.lblFamilies.Location = new System.Drawing.Point(337, 13);
      this.lblFamilies.Name = "lblFamilies";
      this.lblFamilies.Size = new System.Drawing.Size(130, 13);
      this.lblFamilies.TabIndex = 11;
      this.lblFamilies.Text = "Семейства параметроff:";
      // 
      // cboFamilies
      // 
      this.cboFamilies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboFamilies.FormattingEnabled = true;
      this.cboFamilies.Location = new System.Drawing.Point(340, 29);
      this.cboFamilies.Name = "cboFamilies";
      this.cboFamilies.Size = new System.Drawing.Size(267, 21);
      this.cboFamilies.TabIndex = 12;
      this.cboFamilies.SelectedIndexChanged += new System.EventHandler(this.cboFamilies_SelectedIndexChanged);
      // 
      // lblFamiliesParams
      // 
      this.lblFamiliesParams.AutoSize = true;
      this.lblFamiliesParams.Location = new System.Drawing.Point(337, 96);
      this.lblFamiliesParams.Name = "lblFamiliesParams";
      this.lblFamiliesParams.Size = new System.Drawing.Size(127, 13);
      this.lblFamiliesParams.TabIndex = 16;
      this.lblFamiliesParams.Text = "Параметры семейство:";
      // 
      // butRemove
      // 
      this.butRemove.Location = new System.Drawing.Point(243, 270);
      this.butRemove.Name = "butRemove";
      this.butRemove.Size = new System.Drawing.Size(88, 23);
      this.butRemove.TabIndex = 7;
      this.butRemove.Text = "<- Удалить";
      this.butRemove.UseVisualStyleBackColor = true;
      // 
      // butAdd
      // 
      this.butAdd.Location = new System.Drawing.Point(243, 241);
      this.butAdd.Name = "butAdd";
      this.butAdd.Size = new System.Drawing.Size(88, 23);
      this.butAdd.TabIndex = 6;
      this.butAdd.Text = "Добавить ->";
      this.butAdd.UseVisualStyleBackColor = true;
      // 
      // lstvFamiliesParams
      // 
      this.lstvFamiliesParams.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
      this.lstvFamiliesParams.FullRowSelect = true;
      this.lstvFamiliesParams.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.lstvFamiliesParams.HideSelection = false;
      this.lstvFamiliesParams.Location = new System.Drawing.Point(340, 112);
      this.lstvFamiliesParams.MultiSelect = false;
      this.lstvFamiliesParams.Name = "lstvFamiliesParams";
      this.lstvFamiliesParams.Size = new System.Drawing.Size(267, 356);
      this.lstvFamiliesParams.TabIndex = 17;
      this.lstvFamiliesParams.UseCompatibleStateImageBehavior = false;
      this.lstvFamiliesParams.View = System.Windows.Forms.View.Details;
      this.lstvFamiliesParams.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstvFamiliesParams_MouseDoubleClick);
      // 
      // panel1
      // 
      this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
      this.panel1.BackColor = System.Drawing.SystemColors.Control;
      this.panel1.ForeColor = System.Drawing.SystemColors.ControlText;
      this.panel1.Location = new System.Drawing.Point(340, 112);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(267, 345);
      this.panel1.TabIndex = 31;
      this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
      // 
      // butUndo
      // 
      this.butUndo.Enabled = false;
      this.butUndo.Location = new System.Drawing.Point(243, 299);
      this.butUndo.Name = "butUndo";
      this.butUndo.Size = new System.Drawing.Size(88, 23);
      this.butUndo.TabIndex = 8;
      this.butUndo.Text = "Отменить";
      this.butUndo.UseVisualStyleBackColor = true;
      // 
      // lblMachineElement
      // 
      this.lblMachineElement.AutoSize = true;
      this.lblMachineElement.Location = new System.Drawing.Point(10, 13);
      this.lblMachineElement.Name = "lblMachineElement";
      this.lblMachineElement.Size = new System.Drawing.Size(86, 13);
      this.lblMachineElement.TabIndex = 0;
      this.lblMachineElement.Text = "MachineElement";
      // 
      // butMoveUp
      // 
      this.butMoveUp.Location = new System.Drawing.Point(243, 354);
      this.butMoveUp.Name = "butMoveUp";
      this.butMoveUp.Size = new System.Drawing.Size(88, 23);
      this.butMoveUp.TabIndex = 9;
      this.butMoveUp.Text = "Вверх";
      this.butMoveUp.UseVisualStyleBackColor = true;
      // 
      // butMoveDown
      // 
      this.butMoveDown.Location = new System.Drawing.Point(243, 383);
      this.butMoveDown.Name = "butMoveDown";
      this.butMoveDown.Size = new System.Drawing.Size(88, 23);
      this.butMoveDown.TabIndex = 10;
      this.butMoveDown.Text = "Вниз";
      this.butMoveDown.UseVisualStyleBackColor = true;
      // 
      // lbGroups
      // 
      this.lbGroups.FormattingEnabled = true;
      this.lbGroups.Location = new System.Drawing.Point(13, 29);
      this.lbGroups.Name = "lbGroups";
      this.lbGroups.Size = new System.Drawing.Size(224, 82);
      this.lbGroups.TabIndex = 32;
      this.lbGroups.SelectedIndexChanged += new System.EventHandler(this.cboEntity_SelectedIndexChanged);
      // 
      // panLeft
      // 
      this.panLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
      this.panLeft.Controls.Add(this.panLeftFill);
      this.panLeft.Controls.Add(this.panLeftTop);
      this.panLeft.Location = new System.Drawing.Point(9, 111);
      this.panLeft.Name = "panLeft";
      this.panLeft.Size = new System.Drawing.Size(232, 362);
      this.panLeft.TabIndex = 33;
      // 
      // panLeftFill
      // 
      this.panLeftFill.Controls.Add(this.treParameters);
      this.panLeftFill.Controls.Add(this.lblParameters);
      this.panLeftFill.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panLeftFill.Location = new System.Drawing.Point(0, 115);
      this.panLeftFill.Name = "panLeftFill";
      this.panLeftFill.Size = new System.Drawing.Size(232, 247);
      this.panLeftFill.TabIndex = 1;
      // 
      // treParameters
      // 
      this.treParameters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
      this.treParameters.HideSelection = false;
      this.treParameters.Location = new System.Drawing.Point(4, 17);
      this.treParameters.Name = "treParameters";
      this.treParameters.Size = new System.Drawing.Size(224, 225);
      this.treParameters.TabIndex = 7;
      this.treParameters.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.treAvailableParams_MouseDoubleClick);
      this.treParameters.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treAvailableParams_BeforeSelect);
      // 
      // lblParameters
      // 
      this.lblParameters.AutoSize = true;
      this.lblParameters.Location = new System.Drawing.Point(1, 1);
      this.lblParameters.Name = "lblParameters";
      this.lblParameters.Size = new System.Drawing.Size(108, 13);
      this.lblParameters.TabIndex = 6;
      this.lblParameters.Text = "Available parameters:";
      // 
      // panLeftTop
      // 
      this.panLeftTop.Controls.Add(this.lbPoints);
      this.panLeftTop.Controls.Add(this.lblPoint);
      this.panLeftTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.panLeftTop.Location = new System.Drawing.Point(0, 0);
      this.panLeftTop.Name = "panLeftTop";
      this.panLeftTop.Size = new System.Drawing.Size(232, 115);
      this.panLeftTop.TabIndex = 0;
      // 
      // lbPoints
      // 
      this.lbPoints.FormattingEnabled = true;
      this.lbPoints.IntegralHeight = false;
      this.lbPoints.Location = new System.Drawing.Point(3, 17);
      this.lbPoints.Name = "lbPoints";
      this.lbPoints.Size = new System.Drawing.Size(224, 95);
      this.lbPoints.TabIndex = 5;
      this.lbPoints.SelectedIndexChanged += new System.EventHandler(this.cboPoints_SelectedIndexChanged);
      // 
      // lblPoint
      // 
      this.lblPoint.AutoSize = true;
      this.lblPoint.Location = new System.Drawing.Point(1, 1);
      this.lblPoint.Name = "lblPoint";
      this.lblPoint.Size = new System.Drawing.Size(31, 13);
      this.lblPoint.TabIndex = 4;
      this.lblPoint.Text = "Point";
      // 
      // DPMachineFamilies
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panLeft);
      this.Controls.Add(this.lbGroups);
      this.Controls.Add(this.butMoveDown);
      this.Controls.Add(this.butMoveUp);
      this.Controls.Add(this.lblMachineElement);
      this.Controls.Add(this.butUndo);
      this.Controls.Add(this.lstvFamiliesParams);
      this.Controls.Add(this.lblFamiliesParams);
      this.Controls.Add(this.butRemove);
      this.Controls.Add(this.butAdd);
      this.Controls.Add(this.butRemoveFamily);
      this.Controls.Add(this.butSaveFamily);
      this.Controls.Add(this.butCreateFamily);
      this.Controls.Add(this.lblFamilies);
      this.Controls.Add(this.cboFamilies);
      this.Controls.Add(this.panel1);
      this.Name = "DPMachineFamilies";
      this.Size = new System.Drawing.Size(626, 471);
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.panLeft.ResumeLayout(false);
      this.panLeftFill.ResumeLayout(false);
      this.panLeftFill.PerformLayout();
      this.panLeftTop.ResumeLayout(false);
      this.panLeftTop.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #region Types

    /// <summary>
    /// Combo item pairing a family's LocalGuid with its name, shown through DisplayMember
    /// "FamilyName". The name is fixed when the entry is created.
    /// </summary>
    private sealed class FamilyTypeEntry
    {
      private readonly Guid m_FamilyLocalGuid;
      private readonly string m_FamilyName;

      public FamilyTypeEntry(Guid familyLocalGuid, string familyName)
      {
        m_FamilyLocalGuid = familyLocalGuid;
        m_FamilyName = familyName;
      }

      public Guid FamilyLocalGuid
      {
        get { return m_FamilyLocalGuid; }
      }

      public string FamilyName
      {
        get { return m_FamilyName; }
      }
    }

    /// <summary>
    /// lbGroups item. For machine elements the guid is the element Identifier; for the two
    /// synthetic groups it is m_RegimeId or m_FormulaId.
    /// </summary>
    private sealed class EntityTypeEntry
    {
      private readonly Guid m_EntityLocalGuid;
      private readonly string m_EntityName;

      public EntityTypeEntry(Guid entityLocalGuid, string entityName)
      {
        m_EntityLocalGuid = entityLocalGuid;
        m_EntityName = entityName;
      }

      public Guid EntityLocalGuid
      {
        get { return m_EntityLocalGuid; }
      }

      public string EntityName
      {
        get { return m_EntityName; }
      }
    }

    /// <summary>
    /// lbPoints item holding the point's Properties.Identifier, used as the key into the element's
    /// Points collection.
    /// </summary>
    private sealed class PointTypeEntry
    {
      private readonly Guid m_PointLocalGuid;
      private readonly string m_PointName;

      public PointTypeEntry(Guid pointLocalGuid, string pointName)
      {
        m_PointLocalGuid = pointLocalGuid;
        m_PointName = pointName;
      }

      public Guid PointLocalGuid
      {
        get { return m_PointLocalGuid; }
      }

      public string PointName
      {
        get { return m_PointName; }
      }
    }


    /// <summary>
    /// Tag of signal header nodes. AddSignalNodeToTree orders headers by SignalType, and since it
    /// is not a StructNode, headers are never choosable.
    /// </summary>
    class SignalTag
    {
      private readonly SignalTypes m_SignalType;

      public SignalTag(SignalTypes signalType)
      {
        m_SignalType = signalType;
      }

      public SignalTypes SignalType
      {
        get { return m_SignalType; }
      }
    }

    #endregion

    /// <summary>
    /// WasDeleted true records a removal, undone by adding the parameter again; false records an
    /// addition, undone by deleting it.
    /// </summary>
    private sealed class UndoEntry
    {
      public readonly ScalarParameterNode Parameter;
      public readonly bool WasDeleted;

      public UndoEntry(ScalarParameterNode parameter, bool wasDeleted)
      {
        Parameter = parameter;
        WasDeleted = wasDeleted;
      }
    }
  }
}
