/*
 * Builds and drives the realtime structure tree of a desktop page, and picks the data tabs shown
 * beside it for the selected node. The tree is filled top-down from database through
 * organizations, plants, nested divisions and workshops to machines, whose children are element
 * nodes holding point nodes, followed by device nodes. Machine and device nodes subscribe to
 * realtime events once their Indication is on, move each event onto the UI thread and redraw from
 * composed icon keys in the shared image list. On selection, leaving or entering a machine raises
 * cancelable end and begin events, then tabs are rebuilt and handlers rewired for the new node's
 * kind. BeginWork must run first, since it creates both controllers that loading needs, and
 * TryEndWork tears them down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.DomainObjects;
using Zenledor.VDEAppControllers;
using Zenledor.VDEFacade;
using Zenledor.VDERealtime;
using Zenledor.VDEHModel;
using Zenledor.VDE.Properties;
using Zenledor.VDECommon;

namespace Zenledor.VDE
{
  #region StructPageRtMain

  /// <summary>
  /// A page holding one tree control; selection state lives in the fields near the end of the class
  /// and is reset on every selection.
  /// </summary>
  internal class StructPageRtMain : StructPage
  {
    #region Construction

    /// <summary>
    /// The tree's LoadSelectedNodeData event, rather than a plain after-select event, drives tab
    /// loading, and BeforeSelect lets a machine handler veto leaving the current machine.
    /// </summary>
    public StructPageRtMain()
    {
      InitializeComponent();
      m_uscDBTree.LoadSelectedNodeData += DBTree_AfterSelect;
      m_uscDBTree.BeforeSelect += DBTree_BeforeSelect;
#pragma warning disable 612,618
      m_uscDBTree.ShowNodeToolTips = true;
#pragma warning restore 612,618
    }

    #endregion
  
    #region Constants

    /// <summary>
    /// Tab type keys handed to CreateDataPageTabSet when a machine node that has children is
    /// selected.
    /// </summary>
    private static readonly string[] m_MachineDataPageTypes =
    {
      DP_RT_MACHINE_TRENDS
    };

    /// <summary>
    /// Full point tab set; GetDataPageTypesForPoint copies it and switches off the orbit and shaft
    /// CL keys when the point cannot show them.
    /// </summary>
    private static readonly string[] m_PointDataPageTypesWithOrbitsAndShaftCL =
    {
      DP_RT_SIGNALS,
      DP_RT_ORBITS,
      DP_RT_TRENDS,
      DP_RT_SHAFT_CL
    };

    /// <summary>
    /// Chosen by GetDataPageTypesForDevice when the device's capabilities report seance support.
    /// </summary>
    private static readonly string[] m_DeviceWithSeancesDataPageTypes =
    {
      DP_RT_CURRENT_DATA,
      DP_RT_SEANCE
    };

    /// <summary>
    /// Fallback device tab set, also used when the device is null or its capabilities cannot be
    /// found.
    /// </summary>
    private static readonly string[] m_DeviceWithoutSeancesDataPageTypes =
    {
      DP_RT_DEVICE_CONNECTION_INFO
    };

    /// <summary>
    /// Tab type keys used by the arrays above; DP_RT_ORBITS and DP_RT_SHAFT_CL are the only keys
    /// the point filter turns off.
    /// </summary>
    const string DP_RT_MACHINE_TRENDS = "DPRtMachineTrends";
    const string DP_RT_SIGNALS = "DPRtSignals";
    const string DP_RT_ORBITS = "DPRtOrbits";
    const string DP_RT_TRENDS = "DPRtTrends";
    const string DP_RT_SHAFT_CL = "DPRtShaftCL";
    const string DP_RT_DEVICE_CONNECTION_INFO = "DPRtDeviceConnectionInfo";
    const string DP_RT_SEANCE = "DPRtSeances";
    const string DP_RT_CURRENT_DATA = "DPRtCurrentData";

    #endregion
  
    #region Structure events

    /// <summary>
    /// Common tree node: its Name holds the identifier's string form, so a lookup by key finds it,
    /// and the structure node it was built from is kept for later use.
    /// </summary>
    public class RTStructureTreeNode : TreeNode
    {
      readonly Guid m_Identifier;
      readonly StructNode m_Node;

      public RTStructureTreeNode(StructNode node, Description description)
      {
        m_Identifier = description.Identifier;
        // The Guid string becomes the node key, while the visible text starts as the description
        // name; the element and point builders overwrite it with NodeName.
        Name = m_Identifier.ToString();
        Text = description.Name;
        m_Node = node;
        if(node.NodeIcon != null)
        {
          // Each icon is added to the shared list under the node's IconName only once, so every
          // node of that kind reuses one image entry.
          if (!m_Images16x16.Images.ContainsKey(node.IconName)) m_Images16x16.Images.Add(node.IconName, (Icon)node.NodeIcon);
          IconName = node.IconName;
        }
      }

      public static ImageList ImageList
      {
        get { return m_Images16x16; }
      }

      /// <summary>
      /// Returns the current display text, so for element and point nodes it is NodeName rather
      /// than the description name.
      /// </summary>
      public virtual string Description
      {
        get { return Text; }
      }

      public virtual Guid Identifier
      {
        get { return m_Identifier; }
      }

      public override String ToString()
      {
        return string.Format("RTStructureTreeNode: {0} - {1}", Identifier, Description ?? "");
      }

      public StructNode Node
      {
        get { return m_Node; }
      }

      /// <summary>
      /// Write-only: it sets both image keys, so the node shows the same icon whether or not it is
      /// selected.
      /// </summary>
      protected string IconName
      {
        set
        {
          ImageKey = value;
          SelectedImageKey = value;
        }
      }
    }

    /// <summary>
    /// Machine node whose icon reflects both machine state and connection state through keys of the
    /// form "{IconName}_{circle}_{disabled}_{warning}".
    /// </summary>
    public sealed class RTMachineTreeNode : RTStructureTreeNode
    {
      readonly MachineNode m_Node;
      readonly RTMachineNode m_NodeRT;
      bool m_Indication;
      RTMachineConnectionStates m_ConnectionState;
      /// <summary>
      /// Grey circle until the first machine state event arrives; SetState combines this value with
      /// the stored connection state.
      /// </summary>
      string m_MachineState = "CircleGrey";

      public RTMachineTreeNode(RTMachineNode node) : base(node.MachineNode, node.MachineNode.MachineProperties)
      {
        m_NodeRT = node;
        m_Node = m_NodeRT.MachineNode;
        if (m_Node.NodeIcon != null)
        {
          // Pre-builds 2 x 2 x 4 = 16 variants so that SetState can switch keys without building
          // icons; for IconName M one of them is "M_CircleRed_True_False", disabled and without
          // the warning triangle.
          for (byte disabled = 0; disabled < 2; ++disabled)
          {
            for (var warning = 0; warning < 2; ++warning)
            {
              AddIconState("CircleGreen", Convert.ToBoolean(disabled), Convert.ToBoolean(warning));
              AddIconState("CircleGrey", Convert.ToBoolean(disabled), Convert.ToBoolean(warning));
              AddIconState("CircleRed", Convert.ToBoolean(disabled), Convert.ToBoolean(warning));
              AddIconState("CircleYellow", Convert.ToBoolean(disabled), Convert.ToBoolean(warning));
            }
          }
        }
      }

      /// <summary>
      /// Turning Indication off here drops the two realtime event subscriptions made by
      /// OnIndicationChanged.
      /// </summary>
      ~RTMachineTreeNode()
      {
        Indication = false;
      }

      public RTMachineNode StructureNode
      {
        get { return m_NodeRT; }
      }

      private void AddIconState(string stateName, bool disabled, bool warning)
      {
        // The booleans are formatted as "True" or "False", which is the same form SetState
        // produces, so the keys match.
        string iconName = string.Format("{0}_{1}_{2}_{3}", m_Node.IconName, stateName, disabled, warning);
        if (!m_Images16x16.Images.ContainsKey(iconName))
        {
          Icon icon = (Icon)m_Node.NodeIcon;
          // Layers are applied in order: greyed base, then the warning triangle, then the state
          // circle on top.
          if (disabled) icon = IconTools.DisableIcon(icon);
          if (warning) icon = IconTools.CombineIcons(new[] {icon, ResourceLoaderGra.GetIcon("TriangelWarning")}, icon.Size);
          icon = IconTools.CombineIcons(new[] {icon, ResourceLoaderGra.GetIcon(stateName)}, icon.Size);
          m_Images16x16.Images.Add(iconName, icon);
        }
      }

      /// <summary>
      /// Only a real change calls OnIndicationChanged, so setting true twice does not subscribe the
      /// handlers twice.
      /// </summary>
      public bool Indication
      {
        get { return m_Indication; }
        set
        {
          if (m_Indication != value)
          {
            m_Indication = value;
            OnIndicationChanged();
          }
        }
      }

      /// <summary>
      /// Connected with linked channels gives the plain state icon; Connected without linked
      /// channels and WrongCfg give the disabled icon with the warning triangle; ErrorConnect gives
      /// the disabled icon without the triangle and grey text; any other state shows the bare node
      /// icon.
      /// </summary>
      void SetState(string machineState, RTMachineConnectionStates connectionState)
      {
        // Text colour is reset first so that the grey colour stays only while the state is
        // ErrorConnect.
        ForeColor = SystemColors.WindowText;
        switch (connectionState)
        {
          case RTMachineConnectionStates.Connected:
            if(m_NodeRT.HasLinkedChannels)
            {
              IconName = string.Format("{0}_{1}_{2}_{3}", m_Node.IconName, machineState, false, false);
              ToolTipText = string.Empty;
            }
            else
            {
              IconName = string.Format("{0}_{1}_{2}_{3}", m_Node.IconName, machineState, true, true);
              ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeSelectorNotLinkedPoints");
            }
            break;

          case RTMachineConnectionStates.WrongCfg:
            IconName = string.Format("{0}_{1}_{2}_{3}", m_Node.IconName, machineState, true, true);
            ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeSelectorWrongAllPointsConfig");
            break;

          case RTMachineConnectionStates.ErrorConnect:
            IconName = string.Format("{0}_{1}_{2}_{3}", m_Node.IconName, machineState, true, false);
            ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeSelectorErrorConnectToAnyMonitor");
            ForeColor = Color.Gray;
            break;

          default:
            IconName = m_Node.IconName;
            ToolTipText = string.Empty;
            break;
        }

        // The tooltip field is static, so every machine node on every page writes to the same
        // value and the last machine to change state decides what ToolStripButtonTooltip returns.
        m_ToolStripButtonTooltip = ToolTipText;
      }

      void OnIndicationChanged()
      {
        if (m_Indication)
        {
          m_NodeRT.ConnectionStateChanged += ConnectionStateChanged;
          m_NodeRT.MachineStateChanged += MachineStateChanged;
        }
        else
        {
          m_NodeRT.ConnectionStateChanged -= ConnectionStateChanged;
          m_NodeRT.MachineStateChanged -= MachineStateChanged;
        }
      }

      delegate void ConnectionStateChangedDelegate(object sender, RTMachineConnectionStateArgs e);

      /// <summary>
      /// Realtime events may come from another thread; the handler then re-enters itself on the
      /// tree's thread through Invoke, and that second call takes the update branch. A node not yet
      /// in a tree ignores the event, so its stored connection state is not updated.
      /// </summary>
      void ConnectionStateChanged(object sender, RTMachineConnectionStateArgs e)
      {
        if(TreeView != null)
        {
          if(TreeView.InvokeRequired)
          {
            var d = new ConnectionStateChangedDelegate(ConnectionStateChanged);
            TreeView.Invoke(d, new object[] { sender, e });
          }
          else
            UpdateConnectionState(e.ConnectionState);
        }
      }

      /// <summary>
      /// The connection state is stored so that a later machine state change can redraw with it.
      /// </summary>
      void UpdateConnectionState(RTMachineConnectionStates state)
      {
        m_ConnectionState = state;
        SetState(m_MachineState, m_ConnectionState);
      }

      delegate void MachineStateChangedDelegate(object sender, RTMachineStateArgs e);

      void MachineStateChanged(object sender, RTMachineStateArgs e)
      {
        if(TreeView != null)
        {
          if(TreeView.InvokeRequired)
          {
            var d = new MachineStateChangedDelegate(MachineStateChanged);
            TreeView.Invoke(d, new object[] { sender, e });
          }
          else
            UpdateMachineState(e.MachineState);
        }
      }

      /// <summary>
      /// Goodwork, Allowablework and Emergency map to green, yellow and red circles; any other
      /// value gives grey, and the icon is redrawn with the last known connection state.
      /// </summary>
      void UpdateMachineState(MachineStateTypes state)
      {
        switch (state)
        {
          case MachineStateTypes.Goodwork:
            m_MachineState = "CircleGreen";
            break;
          case MachineStateTypes.Allowablework:
            m_MachineState = "CircleYellow";
            break;
          case MachineStateTypes.Emergency:
            m_MachineState = "CircleRed";
            break;
          default:
            m_MachineState = "CircleGrey";
            break;
        }

        SetState(m_MachineState, m_ConnectionState);
      }
    }

    /// <summary>
    /// Device node whose icon keys are "{IconName}_{circle}", optionally followed by
    /// "_TriangelWarning", or the warning key alone when the machine state display is off.
    /// </summary>
    public sealed class RTDeviceTreeNode : RTStructureTreeNode
    {
      readonly OnlineDeviceNode m_Node;
      readonly RTOnlineDeviceNode m_NodeRT;
      bool m_Indication;
      RTOnlineDeviceConnectionStates m_ConnectionState;
      /// <summary>
      /// Both display flags start on, so the state circle and the configuration warning appear
      /// until a caller turns them off.
      /// </summary>
      bool m_MachineStateIndication = true;
      MachineStateTypes m_MachineState = MachineStateTypes.Undefined;
      bool m_ConnectionStateIndication = true;

      public RTDeviceTreeNode(RTOnlineDeviceNode node) : base(node.DeviceNode, node.DeviceNode.ModelDevice.DevModelProperties)
      {
        m_NodeRT = node;
        m_Node = m_NodeRT.DeviceNode;
        if (m_Node.NodeIcon != null)
        {
          // Builds "{IconName}_TriangelWarning", which UpdateIndication uses when the machine
          // state display is off but the configuration warning is shown.
          AddIconWarning();
          AddIconState("CircleGreen");
          AddIconState("CircleGrey");
          AddIconState("CircleRed");
          AddIconState("CircleYellow");
        }
      }

      ~RTDeviceTreeNode()
      {
        Indication = false;
      }

      public RTOnlineDeviceNode StructureNode
      {
        get { return m_NodeRT; }
      }

      void AddIconWarning()
      {
        string iconName = string.Format("{0}_{1}", m_Node.IconName, "TriangelWarning");
        if (!m_Images16x16.Images.ContainsKey(iconName))
        {
          Icon icon = IconTools.CombineIcons(new[] { ((Icon)m_Node.NodeIcon), ResourceLoaderGra.GetIcon("TriangelWarning") }, ((Icon)m_Node.NodeIcon).Size);
          m_Images16x16.Images.Add(iconName, icon);
        }
      }

      /// <summary>
      /// Each state gets a plain key and a key with the warning triangle; the warning variant is
      /// only created when the plain key is new, so both are added together.
      /// </summary>
      void AddIconState(string stateName)
      {
        string iconName = string.Format("{0}_{1}", m_Node.IconName, stateName);
        if (!m_Images16x16.Images.ContainsKey(iconName))
        {
          Icon icon = IconTools.CombineIcons(new[] { ((Icon)m_Node.NodeIcon), ResourceLoaderGra.GetIcon(stateName) }, ((Icon)m_Node.NodeIcon).Size);
          m_Images16x16.Images.Add(iconName, icon);
          
          string iconNameWarning = string.Format("{0}_{1}", iconName, "TriangelWarning");
          if(!m_Images16x16.Images.ContainsKey(iconNameWarning))
          {
            Icon iconWarning = IconTools.CombineIcons(new[] { icon, ResourceLoaderGra.GetIcon("TriangelWarning") }, ((Icon)m_Node.NodeIcon).Size);
            m_Images16x16.Images.Add(iconNameWarning, iconWarning);
          }
        }
      }

      /// <summary>
      /// Only a real change subscribes or unsubscribes, so repeated true values do not double the
      /// handlers.
      /// </summary>
      public bool Indication
      {
        get { return m_Indication; }
        set
        {
          if (m_Indication != value)
          {
            m_Indication = value;
            OnIndicationChanged();
          }
        }
      }

      /// <summary>
      /// This and the following three setters redraw only on an actual change, so unchanged events
      /// do not touch the icon.
      /// </summary>
      public bool MachineStateIndication
      {
        get { return m_MachineStateIndication; }
        set
        {
          if(m_MachineStateIndication != value)
          {
            m_MachineStateIndication = value;
            UpdateIndication();
          }
        }
      }

      public MachineStateTypes MachineState
      {
        get { return m_MachineState; }
        set
        {
          if(m_MachineState != value)
          {
            m_MachineState = value;
            UpdateIndication();
          }
        }
      }

      public bool ConnectionStateIndication
      {
        get { return m_ConnectionStateIndication; }
        set
        {
          if (m_ConnectionStateIndication != value)
          {
            m_ConnectionStateIndication = value;
            UpdateIndication();
          }
        }
      }

      public RTOnlineDeviceConnectionStates ConnectionState
      {
        get { return m_ConnectionState; }
        set
        {
          if(m_ConnectionState != value)
          {
            m_ConnectionState = value;
            UpdateIndication();
          }
        }
      }

      /// <summary>
      /// Subscribes to connection changes and to ParamsEDChanged, which carries the machine state
      /// that the device reports.
      /// </summary>
      void OnIndicationChanged()
      {
        if (m_Indication)
        {
          m_NodeRT.ConnectionStateChanged += ConnectionStateChanged;
          m_NodeRT.ParamsEDChanged += ParamsEDChanged;
        }
        else
        {
          m_NodeRT.ConnectionStateChanged -= ConnectionStateChanged;
          m_NodeRT.ParamsEDChanged -= ParamsEDChanged;
        }
      }

      delegate void ConnectionStateChangedDelegate(object sender, RTDeviceConnectionStateArgs e);

      /// <summary>
      /// Same UI-thread marshaling as the machine node; once on the UI thread the ConnectionState
      /// setter redraws the icon.
      /// </summary>
      void ConnectionStateChanged(object sender, RTDeviceConnectionStateArgs e)
      {
        if (TreeView != null)
        {
          if(TreeView.InvokeRequired)
          {
            var d = new ConnectionStateChangedDelegate(ConnectionStateChanged);
            TreeView.Invoke(d, new object[] { sender, e });
          }
          else
            ConnectionState = e.ConnectionState;
        }
      }

      delegate void ParamsEDChangedDelegate(object sender, RTParamsEDArgs e);

      /// <summary>
      /// Takes the state from e.paramsED and routes it through the MachineState setter, so the icon
      /// changes only when the state differs.
      /// </summary>
      void ParamsEDChanged(object sender, RTParamsEDArgs e)
      {
        if (TreeView != null)
        {
          if(TreeView.InvokeRequired)
          {
            var d = new ParamsEDChangedDelegate(ParamsEDChanged);
            TreeView.Invoke(d, new object[] { sender, e });
          }
          else
            MachineState = e.paramsED.State;
        }
      }

      /// <summary>
      /// Only Connected and UnsupportedFirmware add decorations; any other state shows the bare
      /// icon. Example: Connected, Emergency, both flags on and configuration incomplete gives
      /// "{IconName}_CircleRed_TriangelWarning".
      /// </summary>
      void UpdateIndication()
      {
        string newIconName = m_Node.IconName;
        switch (ConnectionState)
        {
          case RTOnlineDeviceConnectionStates.Connected:
          case RTOnlineDeviceConnectionStates.UnsupportedFirmware:
            if(MachineStateIndication) newIconName = string.Format("{0}_{1}", newIconName, TranslateMachineState(MachineState));
            if(ConnectionStateIndication && !m_NodeRT.ConfigCompleate) newIconName = string.Format("{0}_{1}", newIconName, "TriangelWarning");
            break;
        }

        IconName = newIconName;
      }

      /// <summary>
      /// Same state-to-circle mapping as the machine node, with grey for Undefined and anything
      /// unlisted.
      /// </summary>
      static string TranslateMachineState(MachineStateTypes state)
      {
        switch (state)
        {
          case MachineStateTypes.Goodwork:
            return "CircleGreen";
          case MachineStateTypes.Allowablework:
            return "CircleYellow";
          case MachineStateTypes.Emergency:
            return "CircleRed";
          default:
            return "CircleGrey";
        }
      }
    }

    /// <summary>
    /// Point node caching the signal, orbit and trend data sources built when the tree is filled;
    /// its icon can be the plain icon, a grey variant or a grey variant with a warning.
    /// </summary>
    public sealed class RTPointTreeNode : RTStructureTreeNode
    {
      private ModeWindowRealtime.DataSourceSelectorItem m_DataSourceSignals;
      private ModeWindowRealtime.DataSourceSelectorItem m_DataSourceOrbits;
      private ModeWindowRealtime.DataSourceSelectorItem m_DataSourceTrends;

      public RTPointTreeNode(StructNode node, Description description)
        : base(node, description)
      {
        if (node.NodeIcon != null)
        {
          string nameAlarm = node.IconName + "_Alarm";
          string nameGray = node.IconName + "_Gray";
          // Only the alarm key is tested, but both keys are added together, so finding the alarm
          // image means the grey image is present too.
          if (!m_Images16x16.Images.ContainsKey(nameAlarm))
          {

            var iconGray = IconTools.DisableIcon((Icon)node.NodeIcon);
            var iconCombine = IconTools.CombineIcons(new[] { iconGray, ResourceLoaderGra.GetIcon("TriangelWarning") } , ((Icon)node.NodeIcon).Size);
            m_Images16x16.Images.Add(nameAlarm, iconCombine);
            m_Images16x16.Images.Add(nameGray, iconGray);
          }
        }
      }

      /// <summary>
      /// Needs DataSourceSignals to be set. An unreachable machine with a configured point gives
      /// grey; a point with a warning or without configuration gives the alarm icon; otherwise the
      /// plain icon is shown. Example: ErrorConnect on an unconfigured point still gives the alarm
      /// icon, because the grey case requires Configured.
      /// </summary>
      public void ShowWarning()
      {
        RTMachineNode node = m_DataSourceSignals.Machine;
        if(node.ConnectionState == RTMachineConnectionStates.ErrorConnect && m_DataSourceSignals.Configured)
        {
          IconName = Node.IconName + "_Gray";
          return;
        }

        // если каналы привязаны верно, то и нет смысла дальше проверять
        if (m_DataSourceSignals.WarningState || !m_DataSourceSignals.Configured)
        {
          IconName = Node.IconName + "_Alarm";
          return;
        }

        IconName = Node.IconName;
      }

      public ModeWindowRealtime.DataSourceSelectorItem DataSourceSignals
      {
        get { return m_DataSourceSignals; }
        set
        {
          m_DataSourceSignals = value;
        }
      }

      public ModeWindowRealtime.DataSourceSelectorItem DataSourceOrbits
      {
        get { return m_DataSourceOrbits; }
        set
        {
          m_DataSourceOrbits = value;
        }
      }

      public ModeWindowRealtime.DataSourceSelectorItem DataSourceTrends
      {
        get { return m_DataSourceTrends; }
        set
        {
          m_DataSourceTrends = value;
        }
      }
    }

    /// <summary>
    /// Element node that keeps its realtime machine, so selecting it can set the current machine
    /// without walking up the tree.
    /// </summary>
    public sealed class RTElementTreeNode : RTStructureTreeNode
    {
      RTMachineNode m_Machine;

      public RTElementTreeNode(StructNode node, Description description, RTMachineNode rtMachine)
        : base(node, description)
      {
        m_Machine = rtMachine;
      }

      ~RTElementTreeNode()
      {
        m_Machine = null;
      }

      public RTMachineNode Machine
      {
        get { return m_Machine; }
      }
    }

    #endregion

    #region Event arguments

    /// <summary>
    /// Node is an object: machine events carry an RTMachineNode, device events an
    /// RTOnlineDeviceNode, and point and element events carry the tree node itself.
    /// </summary>
    public sealed class RTStructPageEventArgs : EventArgs
    {
      private readonly object m_Node;

      public RTStructPageEventArgs(object node)
      {
        m_Node = node;
      }

      public object Node
      {
        get { return m_Node; }
      }
    }

    /// <summary>
    /// Handlers set Cancel to keep the selection on the current machine; OnBeforeExitSelectedNode
    /// copies that value back to the tree's event.
    /// </summary>
    public sealed class RTStructPageCancelEventArgs : CancelEventArgs
    {
      private readonly object m_Node;

      public RTStructPageCancelEventArgs(object node, bool cancel) : base(cancel)
      {
        m_Node = node;
      }

      public object Node
      {
        get { return m_Node; }
      }
    }

    #endregion

    #region Structure events

    /// <summary>
    /// Begin and end are raised only when a selection crosses from one machine to another; the
    /// AfterSelect events follow tab creation for the matching node kind.
    /// </summary>
    public event EventHandler<RTStructPageEventArgs> BeginWorkWithMachine;
    public event EventHandler<RTStructPageCancelEventArgs> EndWorkWithMachine;
    public event EventHandler<RTStructPageEventArgs> AfterSelectMachine;
    public event EventHandler<RTStructPageEventArgs> AfterSelectDevice;
    public event EventHandler<RTStructPageEventArgs> AfterSelectPoint;
    public event EventHandler<RTStructPageEventArgs> AfterSelectElement;

    #endregion

    #region Fill treeview methods

    /// <summary>
    /// Entry point of the recursive fill. The del callback runs for every created node right after
    /// it is added; LoadDatabaseTree uses it to turn on realtime indication. Returns null for a
    /// null database or when no node could be created.
    /// </summary>
    public static TreeNode AddDatabaseNodeToTree(DatabaseNode database, TreeNodeCollection nodes, RealTimeDataController rtController, Action<TreeNode> del)
    {
      if (database == null) return null;

      TreeNode nodeBase = AddNodeToTree(database, database.DatabaseProperties, nodes, del);

      if (nodeBase != null)
      {
        if (database.Organizations != null)
        {
          // These collections are indexed from 1 to Count inclusive, as in every loop of the fill
          // methods.
          for (int indx = 1; indx <= database.Organizations.Count; ++indx)
          {
            OrganizationNode organization = database.Organizations[indx];
            AddOrganizationNodeToTree(organization, nodeBase.Nodes, rtController, del);
          }
        }
      }

      return nodeBase;
    }

    public static TreeNode AddOrganizationNodeToTree(OrganizationNode organization, TreeNodeCollection nodes, RealTimeDataController rtController, Action<TreeNode> del)
    {
      if (organization == null) return null;

      TreeNode nodeBase = AddNodeToTree(organization, organization.OrganizationProperties, nodes, del);

      if (nodeBase != null)
      {
        if (organization.Plants != null)
        {
          for (int indx = 1; indx <= organization.Plants.Count; ++indx)
          {
            PlantNode plant = organization.Plants[indx];
            AddPlantNodeToTree(plant, nodeBase.Nodes, rtController, del);
          }
        }
      }

      return nodeBase;
    }

    public static TreeNode AddPlantNodeToTree(PlantNode plant, TreeNodeCollection nodes, RealTimeDataController rtController, Action<TreeNode> del)
    {
      if (plant == null || nodes == null) return null;

      TreeNode nodeBase = AddNodeToTree(plant, plant.PlantProperties, nodes, del);

      if (nodeBase != null)
      {
        for (int indx = 1; indx <= plant.DivisionsAndWorkShops.Count; ++indx)
        {
          DivisionOrWorkShopNode node = plant.DivisionsAndWorkShops[indx];
          // Any entry that is not a DivisionNode is cast to WorkShopNode.
          if (node is DivisionNode)
            AddDivisionNodeToTree((DivisionNode)node, nodeBase.Nodes, rtController, del);
          else
            AddWorkShopNodeToTree((WorkShopNode)node, nodeBase.Nodes, rtController, del);
        }
      }

      return nodeBase;
    }

    public static TreeNode AddDivisionNodeToTree(DivisionNode division, TreeNodeCollection nodes, RealTimeDataController rtController, Action<TreeNode> del)
    {
      if (division == null || nodes == null) return null;

      TreeNode nodeBase = AddNodeToTree(division, division.DivisionProperties, nodes, del);

      if (nodeBase != null)
      {
        // Divisions can nest, so this recurses through the same division-or-workshop split as the
        // plant level.
        for (int indx = 1; indx <= division.DivisionsAndWorkShops.Count; ++indx)
        {
          DivisionOrWorkShopNode node = division.DivisionsAndWorkShops[indx];
          if (node is DivisionNode)
            AddDivisionNodeToTree((DivisionNode)node, nodeBase.Nodes, rtController, del);
          else
            AddWorkShopNodeToTree((WorkShopNode)node, nodeBase.Nodes, rtController, del);
        }
      }

      return nodeBase;
    }

    public static TreeNode AddWorkShopNodeToTree(WorkShopNode workshop, TreeNodeCollection nodes, RealTimeDataController rtController, Action<TreeNode> del)
    {
      if (workshop == null || nodes == null) return null;

      TreeNode nodeBase = AddNodeToTree(workshop, workshop.WorkShopProperties, nodes, del);

      if(nodeBase != null)
      {
        if(workshop.Machines != null)
        {
          var machines = workshop.Machines;
          for (int indx = 1; indx <= machines.Count; ++indx)
          {
            MachineNode machine = machines[indx];
            // Every tree build creates a new realtime machine object for each machine from the
            // shared controller; nothing from an earlier build is reused.
            RTMachineNode rtMachine = new RTMachineNode(machine, rtController, 20, ModeWindow1DB.RefTable.UnitsTables);
            AddMachineNodeToTree(rtMachine, nodeBase.Nodes, del);
          }
        }
      }

      return nodeBase;
    }

    public static TreeNode AddMachineNodeToTree(RTMachineNode machine, TreeNodeCollection nodes, Action<TreeNode> del)
    {
      if (machine == null || nodes == null) return null;

      // Element nodes are added before device nodes, so devices follow elements among the
      // machine's children; GetMachineForNode depends on this depth layout.
      TreeNode nodeBase = AddMachineTreeNodeToTree(machine, nodes, del);

      if (nodeBase != null)
      {
        if (machine.MachineNode.MachineElements != null)
        {
          var elements = machine.MachineNode.MachineElements;
          for (int indx = 1; indx <= elements.Count; ++indx)
          {
            MachineElementNode element = elements[indx];
            AddElementNodeToTree(element, nodeBase.Nodes, del, machine);
          }
        }

        if (nodeBase != null && machine.MachineNode.OnlineDevices != null && machine.OnlineDeviceCount != 0)
        {
          // Devices are read through the realtime machine's 1-based indexer up to
          // OnlineDeviceCount, not from the model's device list.
          for (int indx = 1; indx <= machine.OnlineDeviceCount; ++indx)
          {
            RTOnlineDeviceNode device = machine[indx];
            AddDeviceNodeToTree(device, nodeBase.Nodes, del);
          }
        }

      }

      return nodeBase;
    }

    public static TreeNode AddElementNodeToTree(MachineElementNode element, TreeNodeCollection nodes, Action<TreeNode> del, RTMachineNode rtMachine)
    {
      if (element == null || nodes == null) return null;

      // The five-argument overload creates the element node; its children are the points of the
      // element's model.
      TreeNode nodeBase = AddElementNodeToTree(rtMachine, element, element.ElementProperties, nodes, del);

      PointsNode pointsNode = element.ModelElement.Points;

      foreach (PointNode point in pointsNode.PointNodes)
      {
        RTPointNode rtPoint = null; 

        // Finds the realtime point with the same identifier. The whole dictionary is scanned and
        // the last match wins. rtPoint stays null if there is no match, and the point then gets no
        // tree node.
        foreach (var kv in rtMachine.MachinePoints)
        {
          if (point.Identifier == kv.Value.PointNode.Identifier)
            rtPoint = kv.Value;
        }

        // A point without a matching realtime point, without channels or without properties is
        // skipped, because this call returns null without adding anything.
        AddPointNodeToTree(point, nodeBase.Nodes, del, rtPoint);
      }

      return nodeBase;
    }

    /// <summary>
    /// Wrapper that drops the created node; the callback still receives it.
    /// </summary>
    static void AddDeviceNodeToTree(RTOnlineDeviceNode device, TreeNodeCollection nodes, Action<TreeNode> del)
    {
      if (device == null || nodes == null) return;
      AddDeviceTreeNodeToTree(device, nodes, del);
    }

    /// <summary>
    /// Plain structure node for levels without realtime behaviour; returns null without adding
    /// anything when any argument is missing.
    /// </summary>
    public static TreeNode AddNodeToTree(StructNode node, Description description, TreeNodeCollection nodes, Action<TreeNode> del)
    {
      if (node == null || description == null || nodes == null) return null;

      var structureNode = new RTStructureTreeNode(node, description);
      nodes.Add(structureNode);
      if (del != null) del(structureNode);
      return structureNode;
    }

    public static TreeNode AddMachineTreeNodeToTree(RTMachineNode node, TreeNodeCollection nodes, Action<TreeNode> del)
    {
      if (node == null || nodes == null) return null;

      var structureNode = new RTMachineTreeNode(node);
      nodes.Add(structureNode);
      if (del != null) del(structureNode);
      return structureNode;
    }

    public static TreeNode AddDeviceTreeNodeToTree(RTOnlineDeviceNode node, TreeNodeCollection nodes, Action<TreeNode> del)
    {
      if (node == null || nodes == null) return null;

      var structureNode = new RTDeviceTreeNode(node);
      nodes.Add(structureNode);
      if (del != null) del(structureNode);
      return structureNode;
    }

    public static TreeNode AddElementNodeToTree(RTMachineNode rtMachine, MachineElementNode node, Description description, TreeNodeCollection nodes, Action<TreeNode> del)
    {
      if (node == null || description == null || nodes == null) return null;

      // The element keeps its realtime machine, and its text is then replaced by NodeName.
      var structureNode = new RTElementTreeNode(node, description, rtMachine);
      structureNode.Text = node.NodeName;
      nodes.Add(structureNode);
      if (del != null) del(structureNode);
      return structureNode;
    }

    public static TreeNode AddPointNodeToTree(PointNode node, TreeNodeCollection nodes, Action<TreeNode> del, RTPointNode rtPoint)
    {
      // Points without channels, without properties or without a realtime point get no tree node
      // at all, and null is returned.
      if (node == null || node.Properties == null || nodes == null || node.ModelPoint.Channels.Count == 0 || rtPoint == null) return null;

      // The three data sources are built once here and cached on the node; the orbit source is
      // null when the point has no orbits.
      var structureNode = new RTPointTreeNode(node, node.Properties);
      structureNode.DataSourceSignals = GetPointDataSource<ModeWindowRealtime.SignalsPointSelectorItem>(rtPoint);
      structureNode.DataSourceOrbits = GetOrbitDataSource(rtPoint);
      structureNode.DataSourceTrends = GetPointDataSource<ModeWindowRealtime.TrendsPointSelectorItem>(rtPoint);
      structureNode.Text = node.NodeName;

      // The first colouring looks only at configuration; UpdateNodesStates later also takes the
      // warning state into account.
      if (!structureNode.DataSourceSignals.Configured)
        structureNode.ForeColor = SystemColors.GrayText;

      nodes.Add(structureNode);
      if (del != null) del(structureNode);
      return structureNode;
    }

    #endregion

    #region Overrides

    /// <summary>
    /// The controllers must exist before LoadDatabaseTree, which reads both. The saved tree state
    /// is restored afterwards with delayed loading switched off once, and the first root is
    /// selected when the state restored no selection.
    /// </summary>
    public override void BeginWork()
    {
      m_StructCfgController = new VDEStructureConfigController(MainForm.CurConnectController, ClientMode.GUI, CurrentStructure.Hierarchy);
      m_RTController = new RealTimeDataController(MainForm.CurConnectController);
      LoadDatabaseTree();
      m_uscDBTree.DisableDelayLoadOnce();
      m_uscDBTree.LoadStateFrom(ModeWindow1DB.CurrentDBUserSettings.DBTreeStatePlants);
      if (m_uscDBTree.SelectedNode == null && m_uscDBTree.Nodes.Count > 0) m_uscDBTree.SelectedNode = m_uscDBTree.Nodes[0];
    }

    /// <summary>
    /// Remembers the selected tab's caption, then asks the tree whether it may close. On refusal it
    /// returns false and leaves everything in place; otherwise the finally block tears the page
    /// down.
    /// </summary>
    public override bool TryEndWork(bool noSave)
    {
      if (m_DataPages != null && m_DataPages.TabPages.Count > 0 && m_DataPages.SelectedTab != null)
      {
        Settings.Default.LastDataPage_ModeRT = m_DataPages.SelectedTab.Text;
      }

      bool res = true;
      try
      {
        if (!m_uscDBTree.CanClose())
        {
          res = false;
          return res;
        }
      }
      finally
      {
        if (res)
        {
          PathToCurrentObject = "";
          if (m_DataPages != null)
          {
            // Tab handlers are detached before the pages are removed, so removing tabs cannot
            // start point or device loading.
            m_DataPages.SelectedIndexChanged -= DataPages_SelectedIndexChangedPointTreeNode;
            m_DataPages.SelectedIndexChanged -= DataPages_SelectedIndexChangedForDeviceTreeNode;
            m_DataPages.Deselected -= DataPages_DeselectedPointTreeNode;
            m_DataPages.Deselected -= DataPages_DeselectedForDeviceTreeNode;
          }

          RemoveAllDataPages();
          // Tree state is saved before the nodes are cleared, so the next BeginWork can restore
          // expansion and selection.
          m_uscDBTree.SaveStateTo(ModeWindow1DB.CurrentDBUserSettings.DBTreeStatePlants);
          m_uscDBTree.ClearNavigationHistory();
          m_uscDBTree.BeginUpdate();
          m_uscDBTree.Nodes.Clear();
          m_uscDBTree.EndUpdate();

          // Dispose failures are swallowed so that the remaining teardown still runs, and both
          // references are cleared either way.
          try { if (m_RTController != null) m_RTController.Dispose(); }
          catch { }

          m_RTController = null;

          try { if (m_StructCfgController != null) m_StructCfgController.Dispose(); }
          catch { }

          m_StructCfgController = null;
        }
      }

      return res;
    }

    public override DBTreeControl NavigableTree
    {
      get { return m_uscDBTree; }
    }

    #endregion

    #region New Members

    protected override object CurrentDataObject
    {
      get { return m_CurrentDataObject; }
    }

    /// <summary>
    /// Sets the object the current tab shows and asks the base page to refresh that tab.
    /// </summary>
    public void LoadData(object data)
    {
      m_CurrentDataObject = data;
      RefreshDataOnCurrentPage();
    }

    /// <summary>
    /// Walks every descendant of the first root, which must exist, and recolours each point node:
    /// grey text when unconfigured or warning, then icon by ShowWarning, and tooltip from the
    /// signal source's Hint.
    /// </summary>
    public void UpdateNodesStates()
    {
      // Устанавливаем оповещения для точек
      List<TreeNode> points = GetAllNodesFromTree(m_uscDBTree.Nodes[0]);
      foreach (TreeNode point in points)
      {
        if(point is RTPointTreeNode)
        {
          ModeWindowRealtime.DataSourceSelectorItem item = (point as RTPointTreeNode).DataSourceSignals;
          if (!item.Configured || item.WarningState)
            point.ForeColor = SystemColors.GrayText;
          else
            point.ForeColor = SystemColors.WindowText;

          (point as RTPointTreeNode).ShowWarning();

          (point as RTPointTreeNode).ToolTipText = (point as RTPointTreeNode).DataSourceSignals.Hint;

        }
      }
    }

    /// <summary>
    /// Reads the static tooltip last written by any machine node's state change.
    /// </summary>
    public string ToolStripButtonTooltip
    {
      get { return m_ToolStripButtonTooltip; }
    }

    private void LoadDatabaseTree()
    {
      // Callback given to the tree builders: machine and device nodes start listening for realtime
      // events as soon as they are added.
      Action<TreeNode> des = delegate(TreeNode node)
      {
        if (node is RTMachineTreeNode)
        {
          RTMachineTreeNode rtNode = (node as RTMachineTreeNode);
          rtNode.Indication = true;
        }
        else if (node is RTDeviceTreeNode)
        {
          RTDeviceTreeNode rtNode = (node as RTDeviceTreeNode);
          rtNode.Indication = true;
        }

        return;
      };

      MainForm.TheForm.Update();
      MainForm.UseWaitCursorForLongOperation();
      try
      {
        // Normal drawing during the rebuild, with owner-drawn text restored afterwards on both the
        // success and the VDException path.
        m_uscDBTree.DrawMode = TreeViewDrawMode.Normal;
        m_uscDBTree.BeginUpdate();
        m_uscDBTree.Nodes.Clear();
        m_uscDBTree.ClearNavigationHistory();
        
        while (((ConnectionController)MainForm.CurConnectController).StructChanged);

        // The preceding loop spins until the connection controller stops reporting a structure
        // change, and only then is the model read.
        DatabaseNode model = m_StructCfgController.GetDatabase();
        MainForm.TheForm.Update();
        MainForm.UseWaitCursorForLongOperation();
        AddDatabaseNodeToTree(model, m_uscDBTree.Nodes, m_RTController, des);
        // Assumes the model produced a root node; the root is expanded before drawing resumes.
        m_uscDBTree.Nodes[0].Expand();

        m_uscDBTree.EndUpdate();
        m_uscDBTree.DrawMode = TreeViewDrawMode.OwnerDrawText;

        // Node states are applied only after EndUpdate, once the whole tree exists.
        UpdateNodesStates();
      }
      catch(VDException ex)
      {
        m_uscDBTree.EndUpdate();
        m_uscDBTree.DrawMode = TreeViewDrawMode.OwnerDrawText;
        MainForm.TreatVDException(ex);
      }
    }

    /// <summary>
    /// Pre-order list of all nodes below rootNode; the root itself is not included.
    /// </summary>
    static List<TreeNode> GetAllNodesFromTree(TreeNode rootNode)
    {
      var nodes = new List<TreeNode>();

      foreach (TreeNode node in rootNode.Nodes)
      {
        nodes.Add(node);
        var listOfChildren = GetAllNodesFromTree(node);
        nodes.AddRange(listOfChildren);
      }
      return nodes;
    }

    #endregion

    #region Methods

    /// <summary>
    /// BeforeSelect errors of the VDException type are reported instead of propagating out of the
    /// tree event.
    /// </summary>
    void DBTree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
      try
      {
        OnBeforeExitSelectedNode(e);
      }
      catch(VDException ex)
      {
        MainForm.TreatVDException(ex);

      }
    }

    /// <summary>
    /// Same error reporting for node loading, which runs on the tree's LoadSelectedNodeData event.
    /// </summary>
    void DBTree_AfterSelect(object sender, TreeViewEventArgs e)
    {
      try
      {
        OnLoadSelectedNodeData(e);
      }
      catch (VDException ex)
      {
        MainForm.TreatVDException(ex);
      }
    }

    /// <summary>
    /// Later tab switches on a point use the RTPointNode overload, which builds new data sources,
    /// unlike the first load, which uses the node's cached ones.
    /// </summary>
    void DataPages_SelectedIndexChangedPointTreeNode(object sender, EventArgs e)
    {
      m_DataPages.Update();
      LoadPointDataToDataPage(CurrentPoint);
    }

    /// <summary>
    /// Leaving a point tab stops shaft CL receiving and restores floating-point control; each
    /// helper acts only when the selected page has its type.
    /// </summary>
    void DataPages_DeselectedPointTreeNode(object sender, TabControlEventArgs e)
    {
      StopReceiveShaftCLDataForDP();
      RevertControlFloatingPointForTrendDP();
    }

    void DataPages_SelectedIndexChangedForDeviceTreeNode(object sender, EventArgs e)
    {
      m_DataPages.Update();
      LoadDeviceDataToDataPage(CurrentDevice);
    }

    /// <summary>
    /// Leaving a device tab stops a seance page's updates, if that page is the selected one.
    /// </summary>
    void DataPages_DeselectedForDeviceTreeNode(object sender, TabControlEventArgs e)
    {
      DPRtSeances dataPage = GetSelectedDataPage<DPRtSeances>();
      if (dataPage != null) dataPage.StopUpdate();
    }

    /// <summary>
    /// Finds the owning machine from the tree layout: devices and elements are direct children of a
    /// machine, and points sit two levels below it under an element. Nodes above machine level give
    /// null.
    /// </summary>
    static RTMachineTreeNode GetMachineForNode(TreeNode node)
    {
      if (node != null)
      {
        if (node is RTMachineTreeNode)
          return node as RTMachineTreeNode;

        if (node is RTDeviceTreeNode)
        {
          if (node.Parent != null && node.Parent is RTMachineTreeNode)
          {
            return node.Parent as RTMachineTreeNode;
          }
        }

        if (node is RTPointTreeNode)
        {
          if (node.Parent != null && node.Parent.Parent != null && node.Parent.Parent is RTMachineTreeNode)
          {
            return node.Parent.Parent as RTMachineTreeNode;
          }
        }

        if (node is RTElementTreeNode)
        {
          if (node.Parent != null && node.Parent is RTMachineTreeNode)
          {
            return node.Parent as RTMachineTreeNode;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Acts only when the old and new selections belong to different machines. Example: moving from
    /// a point of machine A to a device of A raises nothing, while moving from a point of A to a
    /// workshop raises the end event for A and no begin event.
    /// </summary>
    void OnBeforeExitSelectedNode(TreeViewCancelEventArgs e)
    {
      RTMachineTreeNode node = GetMachineForNode(m_uscDBTree.SelectedNode);
      RTMachineTreeNode nodeNew = GetMachineForNode(e.Node);

      if (node != nodeNew)
      {
        if (node != null)
        {
          // The end event is raised only for a machine node with children, and a cancel returns
          // early, which skips the begin event and the shaft CL stop.
          if (node.Nodes.Count != 0)
          {
            var handler = EndWorkWithMachine;
            var eventArgs = new RTStructPageCancelEventArgs(node.StructureNode, e.Cancel);
            if (handler != null) handler(this, eventArgs);
            if (eventArgs.Cancel)
            {
              e.Cancel = eventArgs.Cancel;
              return;
            }
          }
        }

        if (nodeNew != null)
        {
          var handler = BeginWorkWithMachine;
          if (handler != null) handler(this, new RTStructPageEventArgs(nodeNew.StructureNode));
        }
      }

      // Runs on every selection change that is not cancelled, including moves inside one machine.
      StopReceiveShaftCLDataForDP();
    }

    /// <summary>
    /// All four tab handlers are removed first, so only the pair for the new node's kind ends up
    /// attached; current point, machine, device and connect permission are reset before the branch
    /// sets them again.
    /// </summary>
    void OnLoadSelectedNodeData(TreeViewEventArgs e)
    {
      m_DataPages.SelectedIndexChanged -= DataPages_SelectedIndexChangedPointTreeNode;
      m_DataPages.SelectedIndexChanged -= DataPages_SelectedIndexChangedForDeviceTreeNode;
      m_DataPages.Deselected -= DataPages_DeselectedPointTreeNode;
      m_DataPages.Deselected -= DataPages_DeselectedForDeviceTreeNode;
      m_CurrentPoint = null;
      m_CurrentMachine = null;
      m_AllowConnect = false;
      m_CurrentDevice = null;
      PathToCurrentObject = e.Node.FullPath;

      if(e.Node is RTMachineTreeNode)
      {
        RTMachineTreeNode node = e.Node as RTMachineTreeNode;
        // For machines the event argument is the realtime machine, not the tree node.
        m_CurrentMachine = node.StructureNode;
        m_AllowConnect = true;
        var handler = AfterSelectMachine;
        if (handler != null) handler(this, new RTStructPageEventArgs(m_CurrentMachine));
        if(e.Node.Nodes.Count != 0) // Этот if проверяет машина ли встретилась или просто точечное дерево машины
          LoadMachineDataPages(node);
        else
          LoadDataPages();
      }
      else if(e.Node is RTDeviceTreeNode)
      {
        RTDeviceTreeNode node = e.Node as RTDeviceTreeNode;
        m_CurrentDevice = node.StructureNode;
        m_CurrentMachine = m_CurrentDevice.ParentMachine;
        m_AllowConnect = true;
        // Tabs are created before the data is loaded, and handlers are attached only afterwards,
        // so building the tabs cannot trigger the device loader.
        CreateDataPages(GetDataPageTypesForDevice(CurrentDevice));
        LoadDeviceDataToDataPage(CurrentDevice);
        var handler = AfterSelectDevice;
        if (handler != null) handler(this, new RTStructPageEventArgs(node.StructureNode));
        m_DataPages.SelectedIndexChanged += DataPages_SelectedIndexChangedForDeviceTreeNode;
        m_DataPages.Deselected += DataPages_DeselectedForDeviceTreeNode;
      }
      else if(e.Node is RTPointTreeNode)
      {
        m_AllowConnect = true;
        RTPointTreeNode node = e.Node as RTPointTreeNode;
        // Relies on the point's grandparent being a machine node, as the tree builders arrange.
        m_CurrentMachine = (node.Parent.Parent as RTMachineTreeNode).StructureNode;
        
        // Takes the first realtime point with the same identifier; CurrentPoint stays null when
        // none matches.
        foreach (KeyValuePair<Guid, RTPointNode> kv in m_CurrentMachine.MachinePoints)
        {
          if (node.Identifier == kv.Value.PointNode.Identifier)
          {
            m_CurrentPoint = kv.Value;
            break;
          }
        }
          
        // Must run after the search above, because the tab filter reads CurrentPoint.
        CreateDataPages(GetDataPageTypesForPoint());
        LoadPointDataToDataPage(node);
        var handler = AfterSelectPoint;
        if (handler != null) handler(this, new RTStructPageEventArgs(node));
        m_DataPages.SelectedIndexChanged += DataPages_SelectedIndexChangedPointTreeNode;
        m_DataPages.Deselected += DataPages_DeselectedPointTreeNode;
      }
      else if (e.Node is RTElementTreeNode)
      {
        // Element selection sets the machine and allows connecting, but shows no tabs.
        m_CurrentMachine = (e.Node as RTElementTreeNode).Machine;
        var handler = AfterSelectElement;
        if (handler != null) handler(this, new RTStructPageEventArgs((e.Node as RTElementTreeNode)));

        m_AllowConnect = true;
        LoadDataPages();
      }
      else
        LoadDataPages();

      // Focus returns to the tree when possible, so keyboard navigation continues after the tabs
      // are rebuilt.
      if (m_uscDBTree.CanFocus) m_uscDBTree.Select();
    }

    /// <summary>
    /// Builds a new data source for the selected tab's page type; the shaft CL page uses the signal
    /// source and gets the current auto-refresh flag. A tab of any other type keeps the previous
    /// data source, which is loaded again.
    /// </summary>
    private void LoadPointDataToDataPage(RTPointNode node)
    {
      if (m_DataPages.SelectedTab != null)
      {
        if (m_DataPages.SelectedTab.Tag is DPRtSignals)
        {
          m_CurrentDataSource = GetPointDataSource<ModeWindowRealtime.SignalsPointSelectorItem>(node);          
        }
        else if (m_DataPages.SelectedTab.Tag is DPRtOrbits)
        {
          m_CurrentDataSource = GetOrbitDataSource(node);
        }
        else if (m_DataPages.SelectedTab.Tag is DPRtTrends)
        {
          m_CurrentDataSource = GetPointDataSource<ModeWindowRealtime.TrendsPointSelectorItem>(node);
        }
        else if (m_DataPages.SelectedTab.Tag is DPRtShaftCL)
        {
          m_CurrentDataSource = GetPointDataSource<ModeWindowRealtime.SignalsPointSelectorItem>(node);
          DPRtShaftCL dataPage = m_DataPages.SelectedTab.Tag as DPRtShaftCL;
          dataPage.AutoRefreshOn = m_AutoRefreshOn;
        }

        LoadData(m_CurrentDataSource);
      }
    }

    /// <summary>
    /// Same tab dispatch as the RTPointNode overload, but it reuses the sources cached on the tree
    /// node at build time.
    /// </summary>
    private void LoadPointDataToDataPage(RTPointTreeNode node)
    {
      if (m_DataPages.SelectedTab != null)
      {
        if (m_DataPages.SelectedTab.Tag is DPRtSignals)
        {
          m_CurrentDataSource = node.DataSourceSignals;
        }
        else if (m_DataPages.SelectedTab.Tag is DPRtOrbits)
        {
          m_CurrentDataSource = node.DataSourceOrbits;
        }
        else if (m_DataPages.SelectedTab.Tag is DPRtTrends)
        {
          m_CurrentDataSource = node.DataSourceTrends;
        }
        else if (m_DataPages.SelectedTab.Tag is DPRtShaftCL)
        {
          m_CurrentDataSource = node.DataSourceSignals;
          DPRtShaftCL dataPage = m_DataPages.SelectedTab.Tag as DPRtShaftCL;
          dataPage.AutoRefreshOn = m_AutoRefreshOn;
        }

        LoadData(m_CurrentDataSource);
      }
    }

    /// <summary>
    /// The factory creates the item for type T; the cast to T throws if the factory returns another
    /// type, and the result is handed back as the base selector type.
    /// </summary>
    static ModeWindowRealtime.DataSourceSelectorItem GetPointDataSource<T>(RTPointNode pointNode) where T : ModeWindowRealtime.PointSelectorItem
    {
      return (T)ModeWindowRealtime.PointSelectorItemFabric.CreateInstance(typeof(T), pointNode);
    }

    /// <summary>
    /// When a point has several orbits only the last one enumerated is used; with none, null is
    /// returned.
    /// </summary>
    static ModeWindowRealtime.OrbitSelectorItem GetOrbitDataSource(RTPointNode pointNode)
    {
      ModeWindowRealtime.OrbitSelectorItem item = null;
      var orbits = pointNode.Orbits;
      foreach (var orbit in orbits)
      {
        item = new ModeWindowRealtime.OrbitSelectorItem(orbit);
      }
      return item;
    }

    private void LoadDeviceDataToDataPage(RTOnlineDeviceNode node)
    {
      LoadData(node);
    }

    /// <summary>
    /// Empty-tab state: no data object, pages removed and the tab control hidden, which also makes
    /// GetSelectedDataPage return null.
    /// </summary>
    private void LoadDataPages()
    {
      m_CurrentDataObject = null;
      RemoveAllDataPages();
      m_DataPages.Visible = false;
    }

    #region Data page methods

    /// <summary>
    /// The data object is the machine tree node itself, and the tab set is always the machine tabs;
    /// every tab gets its page object before the current tab is refreshed.
    /// </summary>
    private void LoadMachineDataPages(RTMachineTreeNode node)
    {
      m_CurrentDataObject = node;
      m_DataPages.Visible = true;
      string[] pageTypeNames = m_MachineDataPageTypes;

      if (node.StructureNode.OnlineDeviceCount > 0 && node.StructureNode.MachinePoints.Count > 0)
      {
        foreach (var point in node.StructureNode.MachinePoints.Values)
        {
          if (point.Device != null)
          {
            DevicesCapabilitiesAll.Get(point.Device.DeviceNode.ModelDevice.DevModelProperties.DeviceType);
            break;
          }
        }
      }

      CreateDataPageTabSet(pageTypeNames);

      foreach (TabPage tabPage in m_DataPages.TabPages)
      {
        CreateDataPageObject(tabPage);
      }

      RefreshDataOnCurrentPage();
    }

    /// <summary>
    /// Leaves the data object null; callers load the point or device data right afterwards.
    /// </summary>
    private void CreateDataPages(string[] pageTypeNames)
    {
      m_CurrentDataObject = null;
      m_DataPages.Visible = true;

      CreateDataPageTabSet(pageTypeNames);

      foreach (TabPage tabPage in m_DataPages.TabPages)
      {
        CreateDataPageObject(tabPage);
      }
    }

    /// <summary>
    /// Starts from all four point tabs. A point without orbit channels loses the orbit and shaft CL
    /// tabs, and one with orbits that cannot show shaft CL loses only shaft CL. Example: no orbits
    /// gives signals and trends. CurrentPoint must be set.
    /// </summary>
    private string[] GetDataPageTypesForPoint()
    {
      var presenceMode = new Dictionary<string, bool>(m_PointDataPageTypesWithOrbitsAndShaftCL.Length);
      foreach (var p in m_PointDataPageTypesWithOrbitsAndShaftCL)
        presenceMode.Add(p, true);

      if (CurrentPoint.PointNode.ModelPoint.Channels.HasOrbit)
      {
        if (!CurrentPoint.CanShowShaftCLForPoint())
          presenceMode[DP_RT_SHAFT_CL] = false;
      }
      else
      {
        presenceMode[DP_RT_ORBITS] = false;
        presenceMode[DP_RT_SHAFT_CL] = false;
      }

      if (CurrentPoint.Device != null)
      {
        DevicesCapabilitiesAll.Get(CurrentPoint.Device.DeviceNode.ModelDevice.DevModelProperties.DeviceType);
      }

      var pageTypeNames = new List<string>(presenceMode.Count);
      foreach (var kv in presenceMode)
      {
        if (kv.Value)
          pageTypeNames.Add(kv.Key);
      }

      return pageTypeNames.ToArray();
    }

    /// <summary>
    /// Seance tabs need a non-null node and capabilities that report SeanceSupported; in every
    /// other case the connection info tab is used.
    /// </summary>
    private string[] GetDataPageTypesForDevice(RTOnlineDeviceNode node)
    {
      bool seancesSupported = false;

      if (node != null)
      {
        DeviceCapabilities info = DevicesCapabilitiesAll.Get(node.DeviceNode.ModelDevice.DevModelProperties.DeviceType);
        if(info != null && info.SeanceSupported)
        {
          seancesSupported = true;
        }
      }

      if (seancesSupported)
        return m_DeviceWithSeancesDataPageTypes;

      return m_DeviceWithoutSeancesDataPageTypes;
    }

    #endregion

    #region Shaft CL methods

    /// <summary>
    /// The cache span comes from settings in seconds. Polling starts for every point of the current
    /// machine, which must be set, before the selected shaft CL page, if any, starts receiving.
    /// </summary>
    private void BeginReceiveShaftCLData()
    {
      var cacheTimeSpan = TimeSpan.FromSeconds(Settings.Default.DPRtShaftCL_ShaftCLCacheTimeSpanInSecond);
      foreach (var point in m_CurrentMachine.MachinePoints.Values)
      {
        point.BeginShaftCLParamsEDPolling(cacheTimeSpan);
      }

      DPRtShaftCL dataPage = GetSelectedDataPage<DPRtShaftCL>();
      if (dataPage != null) dataPage.BeginReceiveData();
    }

    /// <summary>
    /// Stops polling on every point of the current machine and then the selected page's receiving.
    /// </summary>
    private void EndReceiveShaftCLData()
    {
      foreach (var point in m_CurrentMachine.MachinePoints.Values)
      {
        point.EndShaftCLParamsEDPolling();
      }

      StopReceiveShaftCLDataForDP();
    }

    private void StopReceiveShaftCLDataForDP()
    {
      DPRtShaftCL dataPage = GetSelectedDataPage<DPRtShaftCL>();
      if (dataPage != null) dataPage.EndReceiveData();
    }

    /// <summary>
    /// When the selected page is a trends page, the floating-point control word is reset through
    /// the C runtime's _controlfp with the fixed values shown.
    /// </summary>
    private void RevertControlFloatingPointForTrendDP()
    {
      if (GetSelectedDataPage<DPRtTrends>() != null)
      {
        UnsafeNativeMethods._controlfp(0x9001F, 0xFFFFF);
      }
    }

    #endregion

    /// <summary>
    /// Returns the selected tab's page object as T, or null when there are no tabs, the tabs are
    /// hidden, nothing is selected or the Tag has another type.
    /// </summary>
    private T GetSelectedDataPage<T>() where T : class
    {
      if (m_DataPages == null)
      {
        return null;
      }

      if (!m_DataPages.Visible)
      {
        return null;
      }

      TabPage tab = m_DataPages.SelectedTab;
      if (tab == null)
      {
        return null;
      }

      return tab.Tag as T;
    }

    /// <summary>
    /// Unlike GetSelectedDataPage, this searches every tab and returns the first page of type T,
    /// selected or not.
    /// </summary>
    private T GetExistDataPage<T>() where T : class
    {
      if (m_DataPages == null)
      {
        return null;
      }

      if (!m_DataPages.Visible)
      {
        return null;
      }

      foreach (TabPage tab in m_DataPages.TabPages)
      {
        if (tab != null && tab.Tag is T)
        {
          return tab.Tag as T;
        }
      }
      return null;
    }

    #endregion

    #region Properties

    /// <summary>
    /// This property and the ones below are reset on every selection and set only by the branch
    /// matching the node's kind, so they are null or false otherwise.
    /// </summary>
    public RTPointNode CurrentPoint
    {
      get { return m_CurrentPoint; }
    }

    public RTMachineNode CurrentMachine
    {
      get { return m_CurrentMachine; }
    }

    public ModeWindowRealtime.DataSourceSelectorItem CurrentDataSource
    {
      get { return m_CurrentDataSource; }
    }

    /// <summary>
    /// True after selecting a machine, device, point or element node, and false for nodes above
    /// machine level.
    /// </summary>
    public bool AllowConnect
    {
      get { return m_AllowConnect; }
    }

    public RTOnlineDeviceNode CurrentDevice
    {
      get { return m_CurrentDevice; }
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// GetShowShaftCLState returns a value from here, testing connection, tab, point configuration
    /// and data validity in that order.
    /// </summary>
    public enum ShowShaftCLState
    {
      Ok,
      NotConnected,
      NotCurrentTab,
      NotConfiguredPoint,
      NotSupported,
      NotValidShaftCLData,
    }

    #endregion

    #region Fields

    /// <summary>
    /// Holds what the current tab shows: a machine tree node, a device, a point data source or
    /// null.
    /// </summary>
    object m_CurrentDataObject;
    RTPointNode m_CurrentPoint;
    RTMachineNode m_CurrentMachine;
    ModeWindowRealtime.DataSourceSelectorItem m_CurrentDataSource;
    RealTimeDataController m_RTController;
    /// <summary>
    /// Static, so it is shared by every instance of this page.
    /// </summary>
    static string m_ToolStripButtonTooltip = String.Empty;
    RTOnlineDeviceNode m_CurrentDevice;
    bool m_AllowConnect;
    /// <summary>
    /// Copied to a shaft CL page each time point data is loaded into it.
    /// </summary>
    bool m_AutoRefreshOn;
    private IContainer components = null;
    private DBTreeControl m_uscDBTree;

    #endregion

    #region Methods Shaft CL

    /// <summary>
    /// Метод, включающий обработку и линии ShaftCL для всего объекта.
    /// </summary>
    public void AutoRefreshOn()
    {
      // Polling starts before the flag is set, and it requires a current machine.
      BeginReceiveShaftCLData();
      m_AutoRefreshOn = true;
    }

    /// <summary>
    /// Метод, отключающий обработку и линии ShaftCL для всего объекта.
    /// </summary>
    public void AutoRefreshOff()
    {
      // Stops polling on every point of the current machine before clearing the flag.
      EndReceiveShaftCLData();
      m_AutoRefreshOn = false;
    }

    /// <summary>
    /// Метод, позволяющий узнать, можно ли отображать ShaftCL или нет.
    /// </summary>
    public ShowShaftCLState GetShowShaftCLState()
    {
      // Checks run in order, and the first failure wins. Example: a machine in WrongCfg, the shaft
      // CL tab selected, a point without warning and invalid shaft CL data give
      // NotValidShaftCLData.
      if (CurrentMachine == null || 
        (CurrentMachine.ConnectionState != RTMachineConnectionStates.Connected &&
        CurrentMachine.ConnectionState != RTMachineConnectionStates.WrongCfg))
      {
        // Машина не подключена к прибору
        return ShowShaftCLState.NotConnected;
      }

      if (m_DataPages == null || m_DataPages.SelectedTab == null || !(m_DataPages.SelectedTab.Tag is DPRtShaftCL))
      {
        // Текущая страница ShaftCL не выбрана
        return ShowShaftCLState.NotCurrentTab;
      }

      if (CurrentPoint == null || CurrentPoint.WarningState)
      {
        return ShowShaftCLState.NotConfiguredPoint;
      }

      if (!CurrentPoint.IsValidShaftCLData)
      {
        return ShowShaftCLState.NotValidShaftCLData;
      }
      return ShowShaftCLState.Ok;
    }

    /// <summary>
    /// Загрузка графика линии отсчета
    /// </summary>
    public void LoadCurrentTrendsGraph(RefTableDeviceTypes refTableDeviceTypes)
    {
      DPRtShaftCL dataPage = GetSelectedDataPage<DPRtShaftCL>();
      if (dataPage != null) dataPage.LoadCurrentTrendsRefGraph(refTableDeviceTypes);
    }

    /// <summary>
    /// Обновить данные странички ShaftCL после подключения
    /// </summary>
    public void UpdateDataPagesAfterConnect()
    {
      // The shaft CL page gets a configuration check; only when it is not the selected tab is a
      // selected seance page refreshed instead.
      DPRtShaftCL dpShaftCL = GetSelectedDataPage<DPRtShaftCL>();
      if (dpShaftCL != null)
      {
        dpShaftCL.CheckPointChannelConfigured();
      }
      else
      {
        DPRtSeances dpSeance = GetSelectedDataPage<DPRtSeances>();
        if (dpSeance != null) dpSeance.UpdateInfo();
      }
    }

    /// <summary>
    /// Обновить данные странички сеансов перед отключением
    /// </summary>
    public void UpdateDataPagesBeforeDisconnect()
    {
      // Uses GetExistDataPage, so a seance page is told about disconnection even when another tab
      // is selected.
      DPRtSeances dpSeance = GetExistDataPage<DPRtSeances>();
      if (dpSeance != null) dpSeance.DisconnectionBegins();
    }

    /// <summary>
    /// Обновить данные странички сеансов после отключения
    /// </summary>
    public void UpdateDataPagesAfterDisconnect()
    {
      // Ends the disconnection on the seance page and then clears its information, again whether
      // or not it is the selected tab.
      DPRtSeances dpSeance = GetExistDataPage<DPRtSeances>();
      if (dpSeance != null)
      {
        dpSeance.DisconnectionEnded();
        dpSeance.ClearInfo();
      }
    }

    /// <summary>
    /// Обновить данные странички сеансов после запуска сеанса.
    /// </summary>
    public void UpdateDataPagesAfterStartSeance()
    {
      // Only a seance page on the selected tab is refreshed after a seance starts.
      DPRtSeances dpSeance = GetSelectedDataPage<DPRtSeances>();
      if (dpSeance != null) dpSeance.UpdateInfo();
    }

    public void UpdateDataPagesBeforeStopSeance()
    {
    }

    /// <summary>
    /// Обновить данные странички сеансов после остановки сеанса.
    /// </summary>
    public void UpdateDataPagesAfterStopSeance()
    {
      DPRtSeances dpSeance = GetSelectedDataPage<DPRtSeances>();
      if (dpSeance != null) dpSeance.UpdateInfo();
    }

    /// <summary>
    /// метод, используемый в MainForm для проверки того, кому из отображаемых данных отдать приоритет: ShaftCL или ДПР.
    /// </summary>
    /// <returns>Если true - то интерфейснуть можно ShaftCL</returns>
    public bool CanBeUpdatedByShaftCLDataPage()
    {
      // True when no shaft CL page is selected; otherwise the page's own CanBeUpdatedRefGraph
      // decides.
      DPRtShaftCL dpShaftCL = GetSelectedDataPage<DPRtShaftCL>();
      return dpShaftCL == null || dpShaftCL.CanBeUpdatedRefGraph;
    }

    /// <summary>
    /// метод, используемый в MainForm для проверки того, текущая ли страничка - ShaftCL.
    /// </summary>
    /// <returns>Если true - то текущая страничка ShaftCL</returns>
    public bool IsShaftCLCurrentDataPage()
    {
      DPRtShaftCL dpShaftCL = GetSelectedDataPage<DPRtShaftCL>();
      if (dpShaftCL == null)
        return false;
      return true;
    }

    /// <summary>
    /// метод, используемый в MainForm для проверки того, текущая ли страничка - ShaftCL или любая другая.
    /// </summary>
    public bool IsCurrentDataPage<T>() where T : class
    {
      // Any type can be tested; it is true only when the selected, visible tab's page is a T.
      T dataPage = GetSelectedDataPage<T>();
      if (dataPage == null)
        return false;
      return true;
    }

    #endregion

    #region Localization & Image Loading

    protected override void LocalizeAndLoadImages()
    {
      // The tree uses the same shared image list into which the node constructors add their
      // composed icons, so their image keys resolve.
      m_uscDBTree.ImageList = StructPage.m_Images16x16;
    }

    #endregion

    #region Component Designer generated code

    protected override void Dispose(bool disposing)
    {
      // Disposes designer components only on an explicit dispose, then lets the base page release
      // its own resources.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the single tree control fills the page and keeps its selection highlighted
    /// when focus moves elsewhere.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_uscDBTree = new DBTreeControl();
      this.SuspendLayout();
      // 
      // m_uscDBTree
      // 
      this.m_uscDBTree.AllowDrop = true;
      this.m_uscDBTree.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_uscDBTree.HideSelection = false;
      this.m_uscDBTree.Location = new System.Drawing.Point(0, 0);
      this.m_uscDBTree.Name = "m_uscDBTree";
      this.m_uscDBTree.Size = new System.Drawing.Size(284, 376);
      this.m_uscDBTree.TabIndex = 0;
      // 
      // StructPageRtMain
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_uscDBTree);
      this.Name = "StructPageRtMain";
      this.ResumeLayout(false);
    }

    #endregion
  }

  #endregion
}
