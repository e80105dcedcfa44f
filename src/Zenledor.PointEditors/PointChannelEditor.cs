/*
 * A WinForms control for editing the channel setup of a measurement point: a tree on the left
 * holds a waves group node and an envelopes group node with channel nodes under them, and a
 * property grid on the right shows the settings of the selected node. The host loads the reference
 * tables and the bounds-and-defaults first. It then calls SetData, which stores the incoming
 * signals in the group nodes and turns each channel into a tree node; GetData walks the tree back
 * into a fresh data object with the channels renumbered. Context menu items and host buttons go
 * through a command controller whose update handlers enable create, delete, undo and redo from the
 * current selection. Each create, delete and property edit is pushed onto one undo/redo list kept
 * in the CommonData object shared with all nodes, and the host's DataChangedEvent callback is
 * raised afterwards. GetConfig and SetConfig save and restore the tree width, the selected node
 * and the expanded grid entries.
 */
#region using

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;

using Zenledor.AstdGUITools;
using Zenledor.DomainObjects;

#endregion

namespace Zenledor.PointEditors
{
    /// <summary>
    /// Редактор конфигурации каналов для точки измерения
    /// </summary>
    public class PointChannelEditor : UserControl, IPEUISetup, IPEConfig, IPERefTables,
                                      IPEChannelBoundsAndDefaults, IPEDataChannels, IPEEvents
    {
        #region Designer fields

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Context menu shown for the waves group node; its Create item opens
        /// cmnuWaveSubMenuCreate, which also offers the orbit channel.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cmnuWaveMenu;
        private System.Windows.Forms.TreeView treView;
        private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.Splitter splitter;
        /// <summary>
        /// Context menu shown for the envelopes group node; its Create submenu has no orbit entry.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cmnuEnvelopeMenu;
        /// <summary>
        /// Context menu shown for any channel node: delete, undo and redo.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cmnuChannelMenu;
        private System.Windows.Forms.ToolStripMenuItem deleteChannelMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem createMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem undoMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem redoMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem undoMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem redoMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem undoMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem redoMenuItem3;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        /// <summary>
        /// Submenu holding the vertical, horizontal, axial and orbit create items for the waves
        /// group.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cmnuWaveSubMenuCreate;
        /// <summary>
        /// Submenu holding the vertical, horizontal and axial create items for the envelopes group.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cmnuEnvelopeSubMenuCreate;
        private System.Windows.Forms.ToolStripMenuItem createVertChannelMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem createOrbitChannelMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createVertChannelMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem createHorChannelMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem createAxialChannelMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem createHorChannelMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem createAxialChannelMenuItem2;

        #endregion

        #region Properties

        /// <summary>
        /// SyncroId value that marks a stand-alone channel: CreateWaveTreeNode gives each such
        /// channel its own node, and GetImageIndex picks a direction-specific icon for it.
        /// </summary>
        private const int AsyncChannelSyncroId = -1;
        /// <summary>
        /// SyncroId value that marks one half of an orbit pair: two wave channels with this value
        /// and paired directions share one ChannelTreeNode, the first as Channel and the second as
        /// ChannelSync.
        /// </summary>
        private const int SyncChannelSyncroId = 1;
        /// <summary>
        /// Maps action names (PEUserAction.ToString()) to Command objects, each holding execute and
        /// update handlers plus every UI instance (menu items, host buttons) bound to that action.
        /// </summary>
        private CmdController m_CmdController = new CmdController();
        /// <summary>
        /// Records the host buttons attached through BindToAction, so UnbindFromAction can detach
        /// them without touching the menu items registered in the constructor.
        /// </summary>
        private List<ExtActionData> m_ExtActionsList = new List<ExtActionData>();
        /// <summary>
        /// Shared by reference with every tree node created here: the reference tables, the bounds
        /// and defaults, and the single undo/redo list.
        /// </summary>
        private CommonData m_ComData = new CommonData();
        /// <summary>
        /// Names of the expanded grid entries. They are captured before each selection change and
        /// reapplied after it, and the same list is what GetConfig saves and SetConfig loads, so
        /// the expansion state carries over between nodes and sessions.
        /// </summary>
        private List<String> m_ExpandedPropertiesList = new List<string>();
        /// <summary>
        /// Created once in the constructor and reused by every SetData call; SetData detaches and
        /// reattaches it to the tree but never replaces it.
        /// </summary>
        private WavesTreeNode m_WaveTreeNode;
        private EnvelopesTreeNode m_EnvelopeTreeNode;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the controls, patches the property grid's internal view, fills the image list
        /// with blank slots, registers every command with its menu items, and creates the two group
        /// nodes.
        /// </summary>
        public PointChannelEditor()
        {
            // Must run first: the loops below read propertyGrid.Controls and imgList.ImageSize,
            // which exist only after the designer code has run.
            InitializeComponent();
            // Workaround for the PropertyGrid internal view service provider
            foreach (Control c in propertyGrid.Controls)
            {
                // Finds the grid's internal view by its full type name, compared
                // case-insensitively, and sets its non-public serviceProvider field to a
                // PropertyGridServiceProvider that wraps this grid; if the field is not found, the
                // grid is left as it is.
                if (String.Compare(c.GetType().FullName, "System.Windows.Forms.PropertyGridInternal.PropertyGridView", true, CultureInfo.InvariantCulture) == 0)
                {
                    System.Reflection.FieldInfo field = c.GetType().GetField("serviceProvider", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    if (field != null)
                    {
                        field.SetValue(c, new PropertyGridServiceProvider(this.propertyGrid));
                    }
                }
            }

            // Create None images
            int i, count;
            // Adds one blank bitmap of the list's 16x16 size per ImageIndex member (six), so there
            // is a slot at every index LoadImage writes to and the nodes have an image before the
            // host supplies real ones.
            for (i=0,count = Enum.GetValues(typeof(ImageIndex)).Length; i < count; i++)
            {
                imgList.Images.Add(new Bitmap(imgList.ImageSize.Width, imgList.ImageSize.Height));
            }

            // Setup Commands
            // ==============
            // CreateWaveChannel commands
            AddCommand(PEUserAction.CreateVertChannel, createVertChannelMenuItem1, 
                CreateVertChannelExecuteHandler, CreateVertChannelUpdateHandler);
            // The two-argument overload only attaches a second menu item to the command that the
            // line above created. It never creates a command, so each of these calls must stay
            // after the four-argument call for the same action.
            AddCommand(PEUserAction.CreateVertChannel, createVertChannelMenuItem2);
            AddCommand(PEUserAction.CreateHorChannel, createHorChannelMenuItem1, 
                CreateHorChannelExecuteHandler, CreateHorChannelUpdateHandler);
            AddCommand(PEUserAction.CreateHorChannel, createHorChannelMenuItem2);
            AddCommand(PEUserAction.CreateAxialChannel, createAxialChannelMenuItem1, 
                CreateAxialChannelExecuteHandler, CreateAxialChannelUpdateHandler);
            AddCommand(PEUserAction.CreateAxialChannel, createAxialChannelMenuItem2);
            // The orbit command has a single instance because only the waves submenu offers it.
            AddCommand(PEUserAction.CreateOrbit, createOrbitChannelMenuItem, 
                CreateOrbitChannelExecuteHandler, CreateOrbitChannelUpdateHandler);

            // Delete Command
            AddCommand(PEUserAction.EditDelete, deleteChannelMenuItem, DeleteExecuteHandler, DeleteUpdateHandler);

            // Undo Command
            AddCommand(PEUserAction.EditUndo, undoMenuItem1, UndoExecuteHandler, UndoUpdateHandler);
            // One Undo command serves the Undo item of all three context menus, so enabling or
            // disabling it affects all of them together.
            AddCommand(PEUserAction.EditUndo, undoMenuItem2);
            AddCommand(PEUserAction.EditUndo, undoMenuItem3);

            // Redo Command
            AddCommand(PEUserAction.EditRedo, redoMenuItem1, RedoExecuteHandler, RedoUpdateHandler);
            AddCommand(PEUserAction.EditRedo, redoMenuItem2);
            AddCommand(PEUserAction.EditRedo, redoMenuItem3);

            // Setup Menu
            SetupMenu(true, true);

            // Create Nodes
            this.m_WaveTreeNode = new WavesTreeNode(propertyGrid, m_ComData);
            // The group nodes share propertyGrid and m_ComData with the editor. They are not put
            // in the tree here; SetData adds them according to which bounds sections exist.
            this.m_EnvelopeTreeNode = new EnvelopesTreeNode(propertyGrid, m_ComData);

            // Set LangStrings
            UpdateLanguageStrings();
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The components container owns the context menus and the image list, because they
                // were created with it in InitializeComponent.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the tree is docked left (190 px) and uses the shared image list, then
        /// comes a 3-pixel splitter, and a categorized property grid without toolbar fills the
        /// rest. The grid is added to Controls first, so it is docked last and takes the space that
        /// is left. Only the tree's select and mouse events and the grid's value-changed event are
        /// wired here; menu actions go through the command controller.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmnuWaveMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuWaveSubMenuCreate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createVertChannelMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.createOrbitChannelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.undoMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.redoMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.treView = new System.Windows.Forms.TreeView();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.splitter = new System.Windows.Forms.Splitter();
            this.cmnuEnvelopeMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuEnvelopeSubMenuCreate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createVertChannelMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.undoMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.redoMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuChannelMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteChannelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.undoMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.redoMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.createHorChannelMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.createAxialChannelMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.createHorChannelMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.createAxialChannelMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuWaveMenu.SuspendLayout();
            this.cmnuWaveSubMenuCreate.SuspendLayout();
            this.cmnuEnvelopeMenu.SuspendLayout();
            this.cmnuEnvelopeSubMenuCreate.SuspendLayout();
            this.cmnuChannelMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmnuWaveMenu
            // 
            this.cmnuWaveMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createMenuItem1,
            this.toolStripMenuItem1,
            this.undoMenuItem1,
            this.redoMenuItem1});
            this.cmnuWaveMenu.Name = "cmnuWaveMenu";
            this.cmnuWaveMenu.Size = new System.Drawing.Size(257, 76);
            // 
            // createMenuItem1
            // 
            this.createMenuItem1.DropDown = this.cmnuWaveSubMenuCreate;
            this.createMenuItem1.Name = "createMenuItem1";
            this.createMenuItem1.Size = new System.Drawing.Size(256, 22);
            this.createMenuItem1.Text = "createMenuItem1";
            // 
            // cmnuWaveSubMenuCreate
            // 
            this.cmnuWaveSubMenuCreate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createVertChannelMenuItem1,
            this.createHorChannelMenuItem1,
            this.createAxialChannelMenuItem1,
            this.toolStripMenuItem3,
            this.createOrbitChannelMenuItem});
            this.cmnuWaveSubMenuCreate.Name = "cmnuWaveSubMenuCreate";
            this.cmnuWaveSubMenuCreate.Size = new System.Drawing.Size(263, 98);
            // 
            // createVertChannelMenuItem1
            // 
            this.createVertChannelMenuItem1.Name = "createVertChannelMenuItem1";
            this.createVertChannelMenuItem1.Size = new System.Drawing.Size(262, 22);
            this.createVertChannelMenuItem1.Text = "createVertChannelMenuItem1";
            // 
            // createOrbitChannelMenuItem
            // 
            this.createOrbitChannelMenuItem.Name = "createOrbitChannelMenuItem";
            this.createOrbitChannelMenuItem.Size = new System.Drawing.Size(262, 22);
            this.createOrbitChannelMenuItem.Text = "createOrbitChannelMenuItem";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(253, 6);
            // 
            // undoMenuItem1
            // 
            this.undoMenuItem1.Name = "undoMenuItem1";
            this.undoMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.undoMenuItem1.Size = new System.Drawing.Size(256, 22);
            this.undoMenuItem1.Text = "undoMenuItem1";
            // 
            // redoMenuItem1
            // 
            this.redoMenuItem1.Name = "redoMenuItem1";
            this.redoMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.Z)));
            this.redoMenuItem1.Size = new System.Drawing.Size(256, 22);
            this.redoMenuItem1.Text = "redoMenuItem1";
            // 
            // treView
            // 
            this.treView.Dock = System.Windows.Forms.DockStyle.Left;
            this.treView.HideSelection = false;
            this.treView.ImageIndex = 0;
            this.treView.ImageList = this.imgList;
            this.treView.Location = new System.Drawing.Point(0, 0);
            this.treView.Name = "treView";
            this.treView.SelectedImageIndex = 0;
            this.treView.ShowNodeToolTips = true;
            this.treView.Size = new System.Drawing.Size(190, 285);
            this.treView.TabIndex = 1;
            this.treView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treView_AfterSelect);
            this.treView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treView_MouseDown);
            this.treView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treView_BeforeSelect);
            // 
            // imgList
            // 
            this.imgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgList.ImageSize = new System.Drawing.Size(16, 16);
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(190, 0);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(3, 285);
            this.splitter.TabIndex = 3;
            this.splitter.TabStop = false;
            // 
            // cmnuEnvelopeMenu
            // 
            this.cmnuEnvelopeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createMenuItem2,
            this.toolStripMenuItem2,
            this.undoMenuItem2,
            this.redoMenuItem2});
            this.cmnuEnvelopeMenu.Name = "cmnuWaveMenu";
            this.cmnuEnvelopeMenu.Size = new System.Drawing.Size(257, 98);
            // 
            // createMenuItem2
            // 
            this.createMenuItem2.DropDown = this.cmnuEnvelopeSubMenuCreate;
            this.createMenuItem2.Name = "createMenuItem2";
            this.createMenuItem2.Size = new System.Drawing.Size(256, 22);
            this.createMenuItem2.Text = "createMenuItem2";
            // 
            // cmnuEnvelopeSubMenuCreate
            // 
            this.cmnuEnvelopeSubMenuCreate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createVertChannelMenuItem2,
            this.createHorChannelMenuItem2,
            this.createAxialChannelMenuItem2});
            this.cmnuEnvelopeSubMenuCreate.Name = "cmnuEnvelopeSubMenuCreate";
            this.cmnuEnvelopeSubMenuCreate.OwnerItem = this.createMenuItem2;
            this.cmnuEnvelopeSubMenuCreate.Size = new System.Drawing.Size(263, 92);
            // 
            // createVertChannelMenuItem2
            // 
            this.createVertChannelMenuItem2.Name = "createVertChannelMenuItem2";
            this.createVertChannelMenuItem2.Size = new System.Drawing.Size(262, 22);
            this.createVertChannelMenuItem2.Text = "createVertChannelMenuItem2";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(253, 6);
            // 
            // undoMenuItem2
            // 
            this.undoMenuItem2.Name = "undoMenuItem2";
            this.undoMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.undoMenuItem2.Size = new System.Drawing.Size(256, 22);
            this.undoMenuItem2.Text = "undoMenuItem2";
            // 
            // redoMenuItem2
            // 
            this.redoMenuItem2.Name = "redoMenuItem2";
            this.redoMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.Z)));
            this.redoMenuItem2.Size = new System.Drawing.Size(256, 22);
            this.redoMenuItem2.Text = "redoMenuItem2";
            // 
            // cmnuChannelMenu
            // 
            this.cmnuChannelMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteChannelMenuItem,
            this.toolStripMenuItem5,
            this.undoMenuItem3,
            this.redoMenuItem3});
            this.cmnuChannelMenu.Name = "cmnuWaveMenu";
            this.cmnuChannelMenu.Size = new System.Drawing.Size(257, 76);
            // 
            // deleteChannelMenuItem
            // 
            this.deleteChannelMenuItem.Name = "deleteChannelMenuItem";
            this.deleteChannelMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.deleteChannelMenuItem.Size = new System.Drawing.Size(256, 22);
            this.deleteChannelMenuItem.Text = "deleteChannelMenuItem";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(253, 6);
            // 
            // undoMenuItem3
            // 
            this.undoMenuItem3.Name = "undoMenuItem3";
            this.undoMenuItem3.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.undoMenuItem3.Size = new System.Drawing.Size(256, 22);
            this.undoMenuItem3.Text = "undoMenuItem3";
            // 
            // redoMenuItem3
            // 
            this.redoMenuItem3.Name = "redoMenuItem3";
            this.redoMenuItem3.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.Z)));
            this.redoMenuItem3.Size = new System.Drawing.Size(256, 22);
            this.redoMenuItem3.Text = "redoMenuItem3";
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.LineColor = System.Drawing.SystemColors.Control;
            this.propertyGrid.Location = new System.Drawing.Point(193, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.Size = new System.Drawing.Size(256, 285);
            this.propertyGrid.TabIndex = 4;
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // createHorChannelMenuItem1
            // 
            this.createHorChannelMenuItem1.Name = "createHorChannelMenuItem1";
            this.createHorChannelMenuItem1.Size = new System.Drawing.Size(262, 22);
            this.createHorChannelMenuItem1.Text = "createHorChannelMenuItem1";
            // 
            // createAxialChannelMenuItem1
            // 
            this.createAxialChannelMenuItem1.Name = "createAxialChannelMenuItem1";
            this.createAxialChannelMenuItem1.Size = new System.Drawing.Size(262, 22);
            this.createAxialChannelMenuItem1.Text = "createAxialChannelMenuItem1";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(259, 6);
            // 
            // createHorChannelMenuItem2
            // 
            this.createHorChannelMenuItem2.Name = "createHorChannelMenuItem2";
            this.createHorChannelMenuItem2.Size = new System.Drawing.Size(262, 22);
            this.createHorChannelMenuItem2.Text = "createHorChannelMenuItem2";
            // 
            // createAxialChannelMenuItem2
            // 
            this.createAxialChannelMenuItem2.Name = "createAxialChannelMenuItem2";
            this.createAxialChannelMenuItem2.Size = new System.Drawing.Size(262, 22);
            this.createAxialChannelMenuItem2.Text = "createAxialChannelMenuItem2";
            // 
            // PointChannelEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.treView);
            this.Name = "PointChannelEditor";
            this.Size = new System.Drawing.Size(449, 285);
            this.cmnuWaveMenu.ResumeLayout(false);
            this.cmnuWaveSubMenuCreate.ResumeLayout(false);
            this.cmnuEnvelopeMenu.ResumeLayout(false);
            this.cmnuEnvelopeSubMenuCreate.ResumeLayout(false);
            this.cmnuChannelMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Registers an action. The first call for an action creates its Command with the given
        /// handlers. Later calls for the same action only add the instance, and the handlers they
        /// pass are ignored because the existing command is kept.
        /// </summary>
        private void AddCommand(PEUserAction actionID,
            object instance, Command.ExecuteHandler handlerExecute, Command.UpdateHandler handlerUpdate)
        {
            Command cmd = m_CmdController.Commands[actionID.ToString()];
            if (cmd == null)
            {
                cmd = new Command(actionID.ToString(), handlerExecute, handlerUpdate);
                m_CmdController.Commands.Add(cmd);
            }
            cmd.CommandInstances.Add(instance);
        }

        /// <summary>
        /// Attaches one more UI instance to an action that is already registered. The command is
        /// looked up without a null check, so the four-argument overload must have run for that
        /// action first.
        /// </summary>
        private void AddCommand(PEUserAction actionID,
            object instance)
        {
            Command cmd = m_CmdController.Commands[actionID.ToString()];
            cmd.CommandInstances.Add(instance);
        }

        /// <summary>
        /// Replaces the designer placeholder texts with localized strings from the resource loader.
        /// Each context menu has its own copy of the create, undo and redo items, so every copy is
        /// set separately.
        /// </summary>
        private void UpdateLanguageStrings()
        {
            createMenuItem1.Text = ResourceLoaderStr.GetString("Create");
            this.createVertChannelMenuItem1.Text = ResourceLoaderStr.GetString("VerticalChannel");
            this.createHorChannelMenuItem1.Text = ResourceLoaderStr.GetString("HorizontalChannel");
            this.createAxialChannelMenuItem1.Text = ResourceLoaderStr.GetString("AxialChannel");
            this.createOrbitChannelMenuItem.Text = ResourceLoaderStr.GetString("OrbitChannel");
            
            createMenuItem2.Text = ResourceLoaderStr.GetString("Create");
            this.createVertChannelMenuItem2.Text = ResourceLoaderStr.GetString("VerticalChannel");
            this.createHorChannelMenuItem2.Text = ResourceLoaderStr.GetString("HorizontalChannel");
            this.createAxialChannelMenuItem2.Text = ResourceLoaderStr.GetString("AxialChannel");

            this.deleteChannelMenuItem.Text = ResourceLoaderStr.GetString("Delete");
            
            this.undoMenuItem1.Text = ResourceLoaderStr.GetString("Undo");
            this.undoMenuItem2.Text = ResourceLoaderStr.GetString("Undo");
            this.undoMenuItem3.Text = ResourceLoaderStr.GetString("Undo");

            this.redoMenuItem1.Text = ResourceLoaderStr.GetString("Redo");
            this.redoMenuItem2.Text = ResourceLoaderStr.GetString("Redo");
            this.redoMenuItem3.Text = ResourceLoaderStr.GetString("Redo");
        }

        #endregion

        #region IPEditorUISetup interface implementation

        /// <summary>
        /// Attaches a host-owned button to an action. An action that has no command registered in
        /// the constructor throws an ArgumentException that carries the action name.
        /// </summary>
        public void BindToAction(PEUserAction ActionID, Object Button)
        {
            Command cmd = m_CmdController.Commands[ActionID.ToString()];
            if (cmd == null)
            {
                throw (new ArgumentException(ActionID.ToString()));
            }
            // Removing the button before adding it keeps it from being listed twice when the same
            // button is bound again.
            cmd.CommandInstances.Remove(Button);
            cmd.CommandInstances.Add(Button);

            // The binding is also recorded so UnbindFromAction can find it. A repeated bind of the
            // same button adds a second record, and unbinding removes both.
            ExtActionData extdata = new ExtActionData();
            extdata.ActionID = ActionID;
            extdata.Instance = Button;
            this.m_ExtActionsList.Add(extdata);
        }

        /// <summary>
        /// Detaches every host button recorded for the action and leaves the context menu items
        /// registered in the constructor in place.
        /// </summary>
        public void UnbindFromAction(PEUserAction ActionID)
        {
            Command cmd = m_CmdController.Commands[ActionID.ToString()];
            if (cmd == null)
            {
                throw (new ArgumentException(ActionID.ToString()));
            }

            // Walks backwards so RemoveAt does not shift entries not yet visited; for example,
            // with records [Undo, Redo, Undo], unbinding Undo removes indices 2 and 0, and the
            // Redo record stays.
            for (int i = m_ExtActionsList.Count - 1; i >= 0; i--)
            {
                if (m_ExtActionsList[i].ActionID == ActionID)
                {
                    cmd.CommandInstances.Remove(m_ExtActionsList[i].Instance);
                    m_ExtActionsList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Installs a host-supplied image both in the tree's image list and on the matching menu
        /// items. The vertical, horizontal and axial images become the icons of stand-alone channel
        /// nodes, and DirectionXY becomes the icon of orbit nodes.
        /// </summary>
        public void LoadImage(PEImage ImageID, Image Img)
        {
            switch (ImageID)
            {
                case PEImage.Wave:
                    // Overwrites a placeholder slot from the constructor, so the index is always
                    // within the list.
                    imgList.Images[(int)ImageIndex.Wave] = Img;
                    break;
                case PEImage.Envelope:
                    imgList.Images[(int)ImageIndex.Envelope] = Img;
                    break;
                case PEImage.DirectionV:
                    imgList.Images[(int)ImageIndex.AsyncChannelV] = Img;
                    createVertChannelMenuItem1.Image = Img;
                    createVertChannelMenuItem2.Image = Img;
                    break;
                case PEImage.DirectionH:
                    imgList.Images[(int)ImageIndex.AsyncChannelH] = Img;
                    createHorChannelMenuItem1.Image = Img;
                    createHorChannelMenuItem2.Image = Img;
                    break;
                case PEImage.DirectionA:
                    imgList.Images[(int)ImageIndex.AsyncChannelA] = Img;
                    createAxialChannelMenuItem1.Image = Img;
                    createAxialChannelMenuItem2.Image = Img;
                    break;
                case PEImage.DirectionXY:
                    imgList.Images[(int)ImageIndex.SyncChannel] = Img;
                    createOrbitChannelMenuItem.Image = Img;
                    break;
                case PEImage.EditCreate:
                    createMenuItem1.Image = Img;
                    createMenuItem2.Image = Img;
                    break;
                case PEImage.EditDelete:
                    deleteChannelMenuItem.Image = Img;
                    break;
                case PEImage.EditUndo:
                    undoMenuItem1.Image = Img;
                    undoMenuItem2.Image = Img;
                    undoMenuItem3.Image = Img;
                    break;
                case PEImage.EditRedo:
                    redoMenuItem1.Image = Img;
                    redoMenuItem2.Image = Img;
                    redoMenuItem3.Image = Img;
                    break;
                default:
                    // Any other image kind is rejected with an exception instead of being ignored.
                    throw new ArgumentException("Загрузка изображения с типом" + ImageID.ToString() + "запрещенна в редакторе каналов");
            }
        }

        /// <summary>
        /// Switches the image margin and the shortcut display on all five context menus, submenus
        /// included; the constructor calls it with both flags on.
        /// </summary>
        public void SetupMenu(bool ShowImages, bool ShowHotkeys)
        {
            this.cmnuWaveMenu.ShowImageMargin = ShowImages;
            this.cmnuEnvelopeMenu.ShowImageMargin = ShowImages;
            this.cmnuChannelMenu.ShowImageMargin = ShowImages;
            this.cmnuWaveSubMenuCreate.ShowImageMargin = ShowImages;
            this.cmnuEnvelopeSubMenuCreate.ShowImageMargin = ShowImages;

            CtrlHelper.ShowShortcutKeys(this.cmnuWaveMenu.Items, ShowHotkeys);
            CtrlHelper.ShowShortcutKeys(this.cmnuEnvelopeMenu.Items, ShowHotkeys);
            CtrlHelper.ShowShortcutKeys(this.cmnuChannelMenu.Items, ShowHotkeys);
            CtrlHelper.ShowShortcutKeys(this.cmnuWaveSubMenuCreate.Items, ShowHotkeys);
            CtrlHelper.ShowShortcutKeys(this.cmnuEnvelopeSubMenuCreate.Items, ShowHotkeys);
        }

        #endregion

        #region IPEditorConfig interface implementation

        /// <summary>
        /// Restores UI state from XML written by GetConfig: first the tree width, then the selected
        /// node, then the expanded grid entries.
        /// </summary>
        public void SetConfig(string ConfigXML)
        {
            XMLConfigHelper configHelper = new XMLConfigHelper();
            configHelper.SetConfig(ConfigXML);

            Int32 lenTreeView;
            System.Xml.XmlNode nodeSplitters = configHelper.GetNodeByName(configHelper.DocumentElement.ChildNodes, "Splitters", 0);
            // GetNodeValue returns false when the value is missing, and the width then keeps its
            // designed value of 190 pixels.
            if (configHelper.GetNodeValue(nodeSplitters, "Main", out lenTreeView))
            {
                this.treView.Width = lenTreeView;
            }

            string treeViewSel;
            System.Xml.XmlNode nodeTreeView = configHelper.GetNodeByName(configHelper.DocumentElement.ChildNodes, "TreeView", 0);
            // The selection is matched against the nodes present at this moment, so a saved
            // channel is reselected only if SetData has already loaded it.
            if (configHelper.GetNodeValue(nodeTreeView, "Selected", out treeViewSel))
            {
                SetTreeViewSelectedData(treeViewSel);
            }

            // The loaded list replaces the working list; it is applied to the object the grid
            // shows now and reused at later selection changes.
            configHelper.GetExpandedProperties(m_ExpandedPropertiesList);
            PropHelper.SetExpandedProperties(this.propertyGrid, m_ExpandedPropertiesList);
        }

        /// <summary>
        /// Builds the XML that SetConfig reads back. The selected-node value is null when neither a
        /// group node nor a channel node is selected.
        /// </summary>
        public string GetConfig()
        {
            XMLConfigHelper configHelper = new XMLConfigHelper();
            configHelper.CreateConfig();

            System.Xml.XmlNode nodeSplitters = configHelper.AppendNode(configHelper.DocumentElement, "Splitters");
            configHelper.SetNodeValue(nodeSplitters, "Main", this.treView.Width);

            System.Xml.XmlNode nodeTreeView = configHelper.AppendNode(configHelper.DocumentElement, "TreeView");
            configHelper.SetNodeValue(nodeTreeView, "Selected", this.GetTreeViewSelectedData());

            // Refreshes the list from the grid first, because otherwise it is only captured when
            // the selection changes.
            PropHelper.GetExpandedProperties(this.propertyGrid, m_ExpandedPropertiesList);
            configHelper.SetExpandedProperties(m_ExpandedPropertiesList);

            return configHelper.GetConfig();
        }

        #endregion

        #region IPERefEditor interface implementation

        /// <summary>
        /// The reference tables live in the shared CommonData. Nodes read them when they build a
        /// property object, so they must be loaded before a node is selected for names to appear.
        /// </summary>
        public void LoadUnits(PERefTItem[] Items)
        {
            this.m_ComData.UnitsDictionary = Items;
        }

        /// <summary>
        /// ChannelTreeNode also uses the directions table to write the direction names in node
        /// texts.
        /// </summary>
        public void LoadDirections(PERefTItem[] Items)
        {
            this.m_ComData.DirectionsDictionary = Items;
        }

        public void LoadAverageTypes(PERefTItem[] Items)
        {
            this.m_ComData.AverageTypesDictionary = Items;
        }

        public void LoadSyncTypes(PERefTItem[] Items)
        {
            m_ComData.SynchTypesDictionary = Items;
        }

        public void LoadWindowTypes(PERefTItem[] Items)
        {
            m_ComData.WindowTypesDictionary = Items;
        }

        #endregion

        #region IPEditController interface implementation

        /// <summary>
        /// Checks and stores the limits and defaults. They decide which group nodes SetData adds
        /// and whether the create commands are enabled; a null WaveBD or EnvelopeBD is allowed and
        /// leaves that group out.
        /// </summary>
        public void SetBD(PEChannelBoundsAndDefaultsDO BoundsAndDefaults)
        {
            // A null argument is rejected with an ArgumentException that carries the parameter
            // name.
            if (BoundsAndDefaults == null)
            { throw new ArgumentException("BoundsAndDefaults"); }

            // Check Data
            if (BoundsAndDefaults.WaveBD != null)
            {
                // Every list the wave property grid reads must be present; a missing one throws
                // with the path of that member as message.
                if (BoundsAndDefaults.WaveBD.Units == null)
                    throw new ArgumentException("BoundsAndDefaults.WaveBD.Units");
                if (BoundsAndDefaults.WaveBD.Samples == null)
                    throw new ArgumentException("BoundsAndDefaults.WaveBD.Samples");
                if (BoundsAndDefaults.WaveBD.HighFrequencies == null)
                    throw new ArgumentException("BoundsAndDefaults.WaveBD.HighFrequencies");
                if (BoundsAndDefaults.WaveBD.SyncTypes == null)
                    throw new ArgumentException("BoundsAndDefaults.WaveBD.SyncTypes");
                if (BoundsAndDefaults.WaveBD.AvgTypes == null)
                    throw new ArgumentException("BoundsAndDefaults.WaveBD.AvgTypes");
                if (BoundsAndDefaults.WaveBD.DefaultProperties == null)
                    throw new ArgumentException("BoundsAndDefaults.WaveBD.DefaultProperties");
                if (BoundsAndDefaults.WaveBD.SpectrumWndTypes == null)
                    throw new ArgumentException("BoundsAndDefaults.WaveBD.SpectrumWndTypes");
                if (BoundsAndDefaults.WaveBD.SpectrumAvgTypes == null)
                    throw new ArgumentException("BoundsAndDefaults.WaveBD.SpectrumAvgTypes");
                if (BoundsAndDefaults.WaveBD.SpectrumAvgPercents == null)
                    throw new ArgumentException("BoundsAndDefaults.WaveBD.SpectrumAvgPercents");
            }
            if (BoundsAndDefaults.EnvelopeBD != null)
            {
                // The envelope section requires Filters, and unlike the wave section it does not
                // check AvgTypes.
                if (BoundsAndDefaults.EnvelopeBD.Units == null)
                    throw new ArgumentException("BoundsAndDefaults.EnvelopeBD.Units");
                if (BoundsAndDefaults.EnvelopeBD.Samples == null)
                    throw new ArgumentException("BoundsAndDefaults.EnvelopeBD.Samples");
                if (BoundsAndDefaults.EnvelopeBD.HighFrequencies == null)
                    throw new ArgumentException("BoundsAndDefaults.EnvelopeBD.HighFrequencies");
                if (BoundsAndDefaults.EnvelopeBD.SyncTypes == null)
                    throw new ArgumentException("BoundsAndDefaults.EnvelopeBD.SyncTypes");
                if (BoundsAndDefaults.EnvelopeBD.Filters == null)
                    throw new ArgumentException("BoundsAndDefaults.EnvelopeBD.Filters");
                if (BoundsAndDefaults.EnvelopeBD.DefaultProperties == null)
                    throw new ArgumentException("BoundsAndDefaults.EnvelopeBD.DefaultProperties");
                if (BoundsAndDefaults.EnvelopeBD.SpectrumWndTypes == null)
                    throw new ArgumentException("BoundsAndDefaults.EnvelopeBD.SpectrumWndTypes");
                if (BoundsAndDefaults.EnvelopeBD.SpectrumAvgTypes == null)
                    throw new ArgumentException("BoundsAndDefaults.EnvelopeBD.SpectrumAvgTypes");
                if (BoundsAndDefaults.EnvelopeBD.SpectrumAvgPercents == null)
                    throw new ArgumentException("BoundsAndDefaults.EnvelopeBD.SpectrumAvgPercents");
            }

            // The value is assigned only after every check passes, so a call that throws leaves
            // the previous bounds in place.
            m_ComData.BoundsAndDefaults = BoundsAndDefaults;
        }

        /// <summary>
        /// Replaces the edited data. It stores the model properties and the signals, rebuilds the
        /// channel nodes of both groups, resets the undo history and the grid, then sorts the tree
        /// and selects the first group. Call SetBD first, because a group node is added only when
        /// its bounds section exists.
        /// </summary>
        public void SetData(PEChannelsDO channelsDO)
        {
            this.treView.BeginUpdate();
            try
            {
                // Channel -> Model
                if (channelsDO == null)
                {
                    this.m_ModelPointProperties = null;
                }
                else
                {
                    this.m_ModelPointProperties = Cloner.Clone(channelsDO.Properties);
                }

                // Null elements
                treView.Nodes.Clear();
                // The history is dropped because its operations refer to nodes and data that are
                // being replaced.
                m_ComData.UndoRedo.Clear();
                propertyGrid.SelectedObject = null;
                m_ExpandedPropertiesList.Clear();
                // Tells the next AfterSelect to call ExpandCategory with false for the spectrum
                // trend category, once, for the newly loaded data.
                m_ExternalDataChanged = true;

                // Add nodes
                if (m_ComData.BoundsAndDefaults != null && m_ComData.BoundsAndDefaults.WaveBD != null)
                {
                    // A group node is shown only when its bounds section exists, but both groups
                    // are reset below, so GetData finds no data left over from an earlier load.
                    treView.Nodes.Add(this.m_WaveTreeNode);
                }

                // Create Wave Node and add wave types
                this.m_WaveTreeNode.Nodes.Clear();
                this.m_WaveTreeNode.WaveDO = null;
                // The Tag sets the group order that TreeNodesSorter uses: waves (0) before
                // envelopes (1).
                this.m_WaveTreeNode.Tag = (int)0;

                // Add envelopes data to list
                if (m_ComData.BoundsAndDefaults != null && m_ComData.BoundsAndDefaults.EnvelopeBD != null)
                {
                    treView.Nodes.Add(this.m_EnvelopeTreeNode);
                }

                // Create Envelope Node and add envelopes types
                this.m_EnvelopeTreeNode.Nodes.Clear();
                this.m_EnvelopeTreeNode.EnvelopeDO = null;
                this.m_EnvelopeTreeNode.Tag = (int)1;

                // Add chanels in wave and envelope
                if (channelsDO != null && channelsDO.Signals != null)
                {
                    foreach (PESignalDO signalDO in channelsDO.Signals)
                    {
                        if (signalDO != null)
                        {
                            // Signal types other than Wave and Envelope match no case and are
                            // dropped.
                            switch (signalDO.SignalType)
                            {
                                case SignalTypes.Wave:
                                    // Check that wave not found
                                    if (m_WaveTreeNode.WaveDO != null)
                                    {
                                        // A second wave signal is an error; the catch below turns
                                        // it into a PEException.
                                        throw new ArgumentException("channelsDO.Signals");
                                    }

                                    // Add wave with channels
                                    this.m_WaveTreeNode.WaveDO = Cloner.Clone(signalDO as PEWaveDO);
                                    break;
                                case SignalTypes.Envelope:
                                    // Check that envelope not found
                                    if (m_EnvelopeTreeNode.EnvelopeDO != null)
                                    {
                                        throw new ArgumentException("channelsDO.Signals");
                                    }

                                    // Add envelope with channels
                                    this.m_EnvelopeTreeNode.EnvelopeDO = Cloner.Clone(signalDO as PEEnvelopeDO);
                                    break;
                            }
                        }
                    }
                }

                // Add channels for wave to nodes
                if (m_WaveTreeNode.WaveDO != null)
                {
                    TreeNode newChannelNode;
                    // Each channel becomes a node. An orbit partner returns null from
                    // CreateWaveTreeNode because it was merged into its partner's node, so only
                    // non-null results are added, and the first half of a pair must already be
                    // added when its partner is processed.
                    foreach (PEChannelDO channel in m_WaveTreeNode.WaveDO.Channels)
                    {
                        newChannelNode = CreateWaveTreeNode(channel);
                        if (newChannelNode != null)
                        {
                            m_WaveTreeNode.Nodes.Add(newChannelNode);
                        }
                    }
                    // From here on the child nodes hold the channels; GetData rebuilds Channels
                    // from them, so until then the list stays null.
                    m_WaveTreeNode.WaveDO.Channels = null;
                }

                // Add channels for envelope to nodes
                if (m_EnvelopeTreeNode.EnvelopeDO != null)
                {
                    TreeNode newChannelNode;
                    foreach (PEChannelDO channel in m_EnvelopeTreeNode.EnvelopeDO.Channels)
                    {
                        newChannelNode = CreateEnvelopeTreeNode(channel);
                        if (newChannelNode != null)
                        {
                            m_EnvelopeTreeNode.Nodes.Add(newChannelNode);
                        }
                    }
                    // Same as for waves: the envelope's channels now live only in its child nodes.
                    m_EnvelopeTreeNode.EnvelopeDO.Channels = null;
                }

                // Opens all groups so every channel is visible after loading.
                treView.ExpandAll();
                // Setting TreeViewNodeSorter sorts the whole tree at once with TreeNodesSorter.
                // Clearing it again and turning Sorted off leaves nodes added later (created
                // channels, undone deletes) at the positions where they are inserted.
                treView.TreeViewNodeSorter = new TreeNodesSorter();
                treView.TreeViewNodeSorter = null;
                treView.Sorted = false;

                if (treView.Nodes.Count > 0)
                {
                    // Selecting the first group fires AfterSelect, which fills the grid.
                    treView.SelectedNode = treView.Nodes[0];
                }
            }
            catch (Exception e)
            {
                treView.EndUpdate();
                // Any failure, including the duplicate-signal checks, ends the update batch and is
                // rethrown as a PEException that carries only the original message.
                throw new PEException(e.Message);
            }
            treView.EndUpdate();
        }

        /// <summary>
        /// Builds a new PEChannelsDO from the tree. For each group that holds data, its channels
        /// are collected from the child nodes in display order and numbered in sequence, wave
        /// channels first and envelope channels after them.
        /// </summary>
        public PEChannelsDO GetData()
        {
            PEChannelsDO dataObject = new PEChannelsDO();

            // Channel -> Model
            dataObject.Properties = this.m_ModelPointProperties;

            // Add channels to list
            List<PESignalDO> signalsList = new List<PESignalDO>();
            // One counter runs across both groups; for example, wave nodes [orbit pair, vertical]
            // and one envelope channel get order numbers 1 and 2 for the pair, 3 for the vertical
            // channel and 4 for the envelope channel.
            int orderNumber = 1;
            if (this.m_WaveTreeNode != null && this.m_WaveTreeNode.WaveDO != null)
            {
                List<PEChannelDO> channelsCol = new List<PEChannelDO>();
                foreach (ExtTreeNode node in this.m_WaveTreeNode.Nodes)
                {
                    AddChannelsToList(node as ChannelTreeNode, channelsCol, ref orderNumber);
                }
                // The group's own data object is returned with its Channels list replaced, so the
                // returned object and the editor refer to the same wave data.
                PEWaveDO wave = this.m_WaveTreeNode.WaveDO;
                wave.Channels = channelsCol;

                signalsList.Add(wave);
            }
            if (this.m_EnvelopeTreeNode != null && this.m_EnvelopeTreeNode.EnvelopeDO != null)
            {
                List<PEChannelDO> channelsCol = new List<PEChannelDO>();
                foreach (ExtTreeNode node in this.m_EnvelopeTreeNode.Nodes)
                {
                    AddChannelsToList(node as ChannelTreeNode, channelsCol, ref orderNumber);
                }
                PEEnvelopeDO envelope = this.m_EnvelopeTreeNode.EnvelopeDO;
                envelope.Channels = channelsCol;

                signalsList.Add(envelope);
            }

            dataObject.Signals = signalsList;

            return dataObject;
        }

        #endregion

        #region IPEEvents interface implementation

        private PEExceptionHandler m_UnhandledExceptionEvent;
        private ModelPointProperties m_ModelPointProperties;
        /// <summary>
        /// Set by SetData and cleared by the first AfterSelect that follows it.
        /// </summary>
        private Boolean m_ExternalDataChanged;
        private PEDataChangedHandler m_DataChangedEvent;

        public PEExceptionHandler UnhandledExceptionEvent
        {
            get
            {
                return this.m_UnhandledExceptionEvent;
            }
            set
            {
                this.m_UnhandledExceptionEvent = value;
            }
        }

        /// <summary>
        /// Called after each create, delete, undo, redo and property edit, with this control as
        /// sender; while it is null, no notification is sent.
        /// </summary>
        public PEDataChangedHandler DataChangedEvent
        {
            get
            {
                return this.m_DataChangedEvent;
            }
            set
            {
                this.m_DataChangedEvent = value;
            }
        }

        // Formula editing is not supported by the channel editor
        public PEEditFormulaEventHandler EditFormulaEvent
        {
            set
            {
            }
            get
            {
                return null;
            }
        }

        #endregion

        #region CmdController Handlers

        // CreateChannel common functions

        private void CreateChannelUpdateHandler(Command cmd, DirectionTypes direction)
        {
            // Starts disabled. It is enabled only when the selection is a group node or one of its
            // children, that group has default properties, and the group still allows the
            // direction; for example, a vertical channel under waves disables vertical creation
            // there, and an orbit pair disables both vertical and horizontal.
            bool enabled = false;

            if (ExtTreeNode.CheckNodeEqOrChild(treView.SelectedNode, m_WaveTreeNode))
            {
                enabled = (m_ComData.WaveBDDefProps != null) && (GetAllowedChannelDirections(m_WaveTreeNode, true).Contains(direction));
            }

            if (ExtTreeNode.CheckNodeEqOrChild(treView.SelectedNode, m_EnvelopeTreeNode))
            {
                enabled = (m_ComData.EnvelopeBDDefProps != null) && (GetAllowedChannelDirections(m_EnvelopeTreeNode, true).Contains(direction));
            }

            cmd.Enabled = enabled;
        }

        private void CreateChannelExecuteHandler(Command cmd, DirectionTypes direction)
        {
            // Creates a stand-alone channel in the group that holds the selection. The undo
            // operation performs the insertion itself through Execute and is then pushed, so undo
            // can remove the node again.
            if (ExtTreeNode.CheckNodeEqOrChild(treView.SelectedNode, m_WaveTreeNode))
            {
                // CreateWaveChannel also creates the group's data object from the defaults when
                // the group has no data yet.
                ExtTreeNode newChannelNode = CreateWaveTreeNode(CreateWaveChannel(direction, AsyncChannelSyncroId));

                if (newChannelNode != null)
                {
                    UndoRedoCreateTreeNodeOp undoRedoOp = new UndoRedoCreateTreeNodeOp(m_WaveTreeNode, newChannelNode);
                    undoRedoOp.Execute();
                    m_ComData.UndoRedo.AddUndo(undoRedoOp);
                    if (this.DataChangedEvent != null)
                    {
                        this.DataChangedEvent(this, new EventArgs());
                    }
                }

                if (this.DataChangedEvent != null)
                {
                    this.DataChangedEvent(this, new EventArgs());
                }
            }

            if (ExtTreeNode.CheckNodeEqOrChild(treView.SelectedNode, m_EnvelopeTreeNode))
            {
                ExtTreeNode newChannelNode = CreateEnvelopeTreeNode(CreateEnvelopeChannel(direction, AsyncChannelSyncroId));

                if (newChannelNode != null)
                {
                    UndoRedoCreateTreeNodeOp undoRedoOp = new UndoRedoCreateTreeNodeOp(m_EnvelopeTreeNode, newChannelNode);
                    undoRedoOp.Execute();
                    m_ComData.UndoRedo.AddUndo(undoRedoOp);
                    if (this.DataChangedEvent != null)
                    {
                        this.DataChangedEvent(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// The per-direction wrappers adapt the shared handlers to the one-argument handler
        /// signature that Command expects.
        /// </summary>
        private void CreateVertChannelUpdateHandler(Command cmd)
        {
            CreateChannelUpdateHandler(cmd, DirectionTypes.Vertical);
        }

        private void CreateVertChannelExecuteHandler(Command cmd)
        {
            CreateChannelExecuteHandler(cmd, DirectionTypes.Vertical);
        }

        private void CreateHorChannelUpdateHandler(Command cmd)
        {
            CreateChannelUpdateHandler(cmd, DirectionTypes.Horizontal);
        }

        private void CreateHorChannelExecuteHandler(Command cmd)
        {
            CreateChannelExecuteHandler(cmd, DirectionTypes.Horizontal);
        }

        private void CreateAxialChannelUpdateHandler(Command cmd)
        {
            CreateChannelUpdateHandler(cmd, DirectionTypes.Axial);
        }

        private void CreateAxialChannelExecuteHandler(Command cmd)
        {
            CreateChannelExecuteHandler(cmd, DirectionTypes.Axial);
        }

        private void CreateOrbitChannelUpdateHandler(Command cmd)
        {
            bool enabled = false;

            // Orbit creation exists only in the waves group. It needs default properties,
            // CanCreateOrbit in the bounds, and a free direction; a direction is free only when no
            // non-axial stand-alone channel and no orbit pair exists under waves.
            if (ExtTreeNode.CheckNodeEqOrChild(treView.SelectedNode, m_WaveTreeNode))
            {
                enabled = (m_ComData.WaveBDDefProps != null) && (m_ComData.WaveBD.CanCreateOrbit) &&
                    (GetNextCreatedOrbitChannelDirection(m_WaveTreeNode) != DirectionTypes.Unknown);
            }

            cmd.Enabled = enabled;
        }

        private void CreateOrbitChannelExecuteHandler(Command cmd)
        {
            // Vertical if it is free, otherwise XY; the update handler disables the command when
            // neither is free.
            DirectionTypes direction = GetNextCreatedOrbitChannelDirection(m_WaveTreeNode);

            // Create first wave channel
            ExtTreeNode newChannelNode = CreateWaveTreeNode(CreateWaveChannel(direction, SyncChannelSyncroId));
            if (newChannelNode != null)
            {
                // The first node is added directly and not through an undo operation, so the
                // following CreateWaveTreeNode call can find it among the wave children.
                m_WaveTreeNode.Nodes.Add(newChannelNode);
                // Opens the waves group so the new orbit node is visible.
                m_WaveTreeNode.Expand();
                // Create second wave channel channel
                CreateWaveTreeNode(
                    CreateWaveChannel(PCEDataHelper.GetPairDirection(direction),
                    SyncChannelSyncroId));

                // The partner channel created above has the paired direction and the sync id, so
                // CreateWaveTreeNode attached it to newChannelNode as ChannelSync and returned
                // null. The undo operation is only recorded, not executed, because the node is
                // already in the tree.
                UndoRedoCreateTreeNodeOp undoRedoOp = new UndoRedoCreateTreeNodeOp(m_WaveTreeNode, newChannelNode);
                m_ComData.UndoRedo.AddUndo(undoRedoOp);
                // Selecting the new node shows the orbit's properties in the grid.
                treView.SelectedNode = newChannelNode;
                if (this.DataChangedEvent != null)
                {
                    this.DataChangedEvent(this, new EventArgs());
                }
            }
        }

        private void DeleteUpdateHandler(Command cmd)
        {
            // Only direct children of a group, that is channel nodes, can be deleted, and only
            // when that group has default properties; a group node itself never can.
            bool enabled = false;
            if (this.treView.SelectedNode != null)
            {
                if ((this.treView.SelectedNode.Parent == m_WaveTreeNode)
                    && (m_ComData.WaveBDDefProps != null))
                {
                    enabled = true;
                }
                if ((this.treView.SelectedNode.Parent == m_EnvelopeTreeNode)
                    && (m_ComData.EnvelopeBDDefProps != null))
                {
                    enabled = true;
                }
            }

            cmd.Enabled = enabled;
        }

        private void DeleteExecuteHandler(Command cmd)
        {
            // DeleteUpdateHandler enables this command only while a channel node is selected; the
            // operation removes it through Execute and stays on the history for undo.
            UndoRedoDeleteTreeNodeOp undoRedoOp = new UndoRedoDeleteTreeNodeOp(this.treView.SelectedNode as ExtTreeNode);
            undoRedoOp.Execute();
            m_ComData.UndoRedo.AddUndo(undoRedoOp);
            if (this.DataChangedEvent != null)
            {
                this.DataChangedEvent(this, new EventArgs());
            }
        }

        private void UndoUpdateHandler(Command cmd)
        {
            // Undo and redo availability both come from the one shared list, so they follow edits
            // in either group.
            cmd.Enabled = m_ComData.UndoRedo.CanUndo;
        }

        private void UndoExecuteHandler(Command cmd)
        {
            m_ComData.UndoRedo.Undo();
            if (this.DataChangedEvent != null)
            {
                this.DataChangedEvent(this, new EventArgs());
            }
        }

        private void RedoUpdateHandler(Command cmd)
        {
            cmd.Enabled = m_ComData.UndoRedo.CanRedo;
        }

        private void RedoExecuteHandler(Command cmd)
        {
            m_ComData.UndoRedo.Redo();
            if (this.DataChangedEvent != null)
            {
                this.DataChangedEvent(this, new EventArgs());
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Appends a node's channels in order: the primary channel first, then the orbit partner if
        /// there is one, so a pair gets consecutive order numbers. A child that is not a
        /// ChannelTreeNode arrives as null and is skipped.
        /// </summary>
        private void AddChannelsToList(ChannelTreeNode node, List<PEChannelDO> channels, ref int orderNumber)
        {
            if (node != null)
            {
                AddChannelToList(node.Channel, channels, ref orderNumber);
                AddChannelToList(node.ChannelSync, channels, ref orderNumber);
            }
        }

        /// <summary>
        /// Appends one channel and advances the counter. A channel without properties is still
        /// appended but does not use up a number.
        /// </summary>
        private void AddChannelToList(PEChannelDO channel, List<PEChannelDO> channels, ref int orderNumber)
        {
            if (channel != null && channels != null)
            {
                if (channel.Properties != null)
                {
                    // The post-increment compares against the current value and advances the
                    // counter in one step; if the stored number differs, it is set to the value
                    // just compared. For example, with counter 3 and OrderNumer 7, 7 differs from
                    // 3, the counter becomes 4 and OrderNumer is set to 3.
                    if (channel.Properties.OrderNumer != orderNumber++)
                    {
                        channel.Properties.OrderNumer = orderNumber - 1;
                    }
                }

                channels.Add(channel);
            }
        }

        /// <summary>
        /// Builds a new channel with the direction's default angle and the given sync id. The first
        /// channel in an empty waves group also creates the group's data object from cloned
        /// defaults, which is why the create commands require WaveBDDefProps.
        /// </summary>
        private PEChannelDO CreateWaveChannel(DirectionTypes direction, int syncroId)
        {
            if (m_WaveTreeNode.WaveDO == null)
            {
                m_WaveTreeNode.WaveDO = new PEWaveDO();
                m_WaveTreeNode.WaveDO.Properties = Cloner.Clone(m_ComData.WaveBDDefProps);
            }

            PEChannelDO newChannel = new PEChannelDO();
            newChannel.Properties = new ChannelProperties();
            newChannel.Properties.Direction = direction;
            newChannel.Properties.Angle = PCEDataHelper.GetDefaultAngle(newChannel.Properties.Direction);
            newChannel.Properties.SyncroId = syncroId;

            return newChannel;
        }

        /// <summary>
        /// Same as CreateWaveChannel, for the envelopes group and its defaults.
        /// </summary>
        private PEChannelDO CreateEnvelopeChannel(DirectionTypes direction, int syncroId)
        {
            if (m_EnvelopeTreeNode.EnvelopeDO == null)
            {
                m_EnvelopeTreeNode.EnvelopeDO = new PEEnvelopeDO();
                m_EnvelopeTreeNode.EnvelopeDO.Properties = Cloner.Clone(m_ComData.EnvelopeBDDefProps);
            }

            PEChannelDO newChannel = new PEChannelDO();
            newChannel.Properties = new ChannelProperties();
            newChannel.Properties.Direction = direction;
            newChannel.Properties.Angle = PCEDataHelper.GetDefaultAngle(newChannel.Properties.Direction);
            newChannel.Properties.SyncroId = syncroId;

            return newChannel;
        }

        /// <summary>
        /// Moves an orbit node up to the first position of the run of stand-alone nodes directly
        /// above it. For example, with children [A, B, C] and C just paired, index goes from 2 to 1
        /// to 0, and C is reinserted at 0. If any earlier sibling already holds a pair, the method
        /// returns without moving the node.
        /// </summary>
        private void MoveUpOrbitNode(ChannelTreeNode node)
        {
            int index = node.Index;
            ChannelTreeNode prevNode = node;
            do
            {
                // PrevNode of the first child is null, which ends the loop.
                prevNode = prevNode.PrevNode as ChannelTreeNode;
                if (prevNode != null)
                {
                    // "Not Node with Sync" or "Sync Node"
                    if (prevNode.ChannelSync != null)
                    {
                        return;
                    }
                    // Remembers the highest stand-alone position reached so far as the target
                    // slot.
                    index = prevNode.Index;
                }
            }
            while (prevNode != null);

            // Move
            TreeNode parentNode = node.Parent;
            node.Remove();
            // The target index comes from positions above the node, so removing the node first
            // does not shift that slot.
            parentNode.Nodes.Insert(index, node);
        }

        /// <summary>
        /// Encodes the selection for GetConfig: the type name of a selected group node, or the
        /// identifier of a selected channel as a string; any other selection gives null.
        /// </summary>
        private string GetTreeViewSelectedData()
        {
            PointChannelTreeNode treeNode = treView.SelectedNode as PointChannelTreeNode;
            if (treeNode == null)
            {
                // There is no sense to remember not point channel node
                return null;
            }

            if (treeNode == m_WaveTreeNode)
            {
                return m_WaveTreeNode.GetType().Name;
            }

            if (treeNode == m_EnvelopeTreeNode)
            {
                return m_EnvelopeTreeNode.GetType().Name;
            }

            // If channel, find the channel ID.
            ChannelTreeNode channelNode = treeNode as ChannelTreeNode;
            if (channelNode != null && channelNode.Channel != null && channelNode.Channel.Properties != null)
            {
                // Only the primary channel's identifier is saved, and that is also the one
                // SelectNodeByGuid compares.
                return channelNode.Channel.Properties.Identifier.ToString();
            }

            return null;
        }

        /// <summary>
        /// Reverses GetTreeViewSelectedData. A group type name selects that group; any other text
        /// is parsed as a Guid and looked up among the channel nodes.
        /// </summary>
        private void SetTreeViewSelectedData(string data)
        {
            // If waves or envelope node is selected, select it
            if (m_WaveTreeNode != null && m_WaveTreeNode.GetType().Name == data)
            {
                treView.SelectedNode = m_WaveTreeNode;
                return;
            }
            if (m_EnvelopeTreeNode != null && m_EnvelopeTreeNode.GetType().Name == data)
            {
                treView.SelectedNode = m_EnvelopeTreeNode;
                return;
            }

            // Otherwise the data is a channel identifier: search the wave node first, then the envelope node
            Guid checkGuid = Guid.Empty;
            // Parse errors are swallowed, so a malformed value selects nothing and the current
            // selection is kept.
            try
            {
                System.ComponentModel.GuidConverter guidConverter = new System.ComponentModel.GuidConverter();
                checkGuid = (Guid)guidConverter.ConvertFromString(data);
            }
            catch (Exception)
            {
                // suppress
            }
            if (checkGuid != Guid.Empty)
            {
                bool found = false;
                if (!found)
                {
                    // Wave channels are searched first; the envelopes group is tried only if no
                    // wave channel matches.
                    found = SelectNodeByGuid(m_WaveTreeNode, checkGuid);
                }
                if (!found)
                {
                    found = SelectNodeByGuid(m_EnvelopeTreeNode, checkGuid);
                }
            }
        }

        /// <summary>
        /// Selects the child channel node whose channel has the given identifier.
        /// </summary>
        /// <param name="parentNode">waves or envelopes node</param>
        /// <param name="guid">identifier of the channel to select</param>
        /// <returns>true if the channel node was found and selected</returns>
        private bool SelectNodeByGuid(TreeNode parentNode, Guid guid)
        {
            if (parentNode != null)
            {
                // The foreach cast assumes that every child of a group is a ChannelTreeNode, which
                // holds for nodes created in this class.
                foreach (ChannelTreeNode node in parentNode.Nodes)
                {
                    if (node != null && node.Channel != null && node.Channel.Properties != null && node.Channel.Properties.Identifier == guid)
                    {
                        treView.SelectedNode = node;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Turns a wave channel into a tree node, or merges it into an existing orbit node. It
        /// returns null when the channel has no properties, when the channel became the partner of
        /// an existing node, or when its SyncroId is neither -1 nor 1, so callers add only non-null
        /// results.
        /// </summary>
        private ExtTreeNode CreateWaveTreeNode(PEChannelDO channel)
        {
            if (channel.Properties == null)
                return null;

            // Single channel
            if (channel.Properties.SyncroId == AsyncChannelSyncroId)
            {
                // A stand-alone channel always gets a node of its own.
                ChannelTreeNode newNode = new ChannelTreeNode(propertyGrid, m_ComData);
                newNode.Channel = channel;
                return newNode;
            }

            // Sync channel
            if (channel.Properties.SyncroId == SyncChannelSyncroId)
            {
                // The partner is the first wave child whose primary channel has the paired
                // direction and SyncroId 1; GetPairDirection defines which directions pair up.
                DirectionTypes neededDirection = PCEDataHelper.GetPairDirection(channel.Properties.Direction);

                TreeNode foundTreeNode = null;
                foreach (ExtTreeNode node in m_WaveTreeNode.Nodes)
                {
                    ChannelTreeNode curChannelNode = node as ChannelTreeNode;
                    if (curChannelNode != null)
                    {
                        // Properties is read without a null check; nodes built by this method only
                        // ever hold channels that had properties when they were built.
                        if ((curChannelNode.Channel != null) &&
                            (curChannelNode.Channel.Properties.Direction == neededDirection) &&
                            (curChannelNode.Channel.Properties.SyncroId == SyncChannelSyncroId))
                        {
                            foundTreeNode = node;
                            break;
                        }
                    }
                }

                if (foundTreeNode != null)
                {
                    // Add nodes to exist
                    ChannelTreeNode foundChannelNode = foundTreeNode as ChannelTreeNode;
                    // The channel becomes ChannelSync of the found node, and setting it updates
                    // the node's text to show both halves.
                    foundChannelNode.ChannelSync = channel;

                    // the move node in the tree to the front of the list
                    MoveUpOrbitNode(foundChannelNode);

                    // Null tells the caller that there is no new node to add.
                    return null;
                }
                else
                {
                    // Create new group pairs
                    ChannelTreeNode newNode = new ChannelTreeNode(propertyGrid, m_ComData);
                    // With no partner found yet, the sync channel gets its own node, which the
                    // partner joins later.
                    newNode.Channel = channel;
                    return newNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Envelope channels are never paired: each channel that has properties gets its own node,
        /// whatever its SyncroId.
        /// </summary>
        private ExtTreeNode CreateEnvelopeTreeNode(PEChannelDO channel)
        {
            if (channel.Properties == null)
                return null;

            ChannelTreeNode newNode = new ChannelTreeNode(propertyGrid, m_ComData);
            newNode.Channel = channel;
            return newNode;
        }

        /// <summary>
        /// Lists the stand-alone directions still free under a group. An orbit pair blocks vertical
        /// and horizontal; with canCreate true, each existing channel also blocks its own
        /// direction. ShowProperties passes canCreate false, so siblings do not block and the grid
        /// offers directions the channel can be swapped into. For example, with children vertical
        /// and axial and canCreate true, only Horizontal remains.
        /// </summary>
        private static List<DirectionTypes> GetAllowedChannelDirections(TreeNode signalNode, bool canCreate)
        {
            if (signalNode == null)
            {
                return new List<DirectionTypes>();
            }

            List<DirectionTypes> directions = new List<DirectionTypes>();
            bool verticalAllowed = true;
            bool horizontalAllowed = true;
            bool axialAllowed = true;
            foreach (ExtTreeNode node in signalNode.Nodes)
            {
                ChannelTreeNode channelNode = node as ChannelTreeNode;
                if (channelNode != null)
                {
                    // Orbit occupies vertical and horizontal directions
                    if (channelNode.ChannelSync != null)
                    {
                        verticalAllowed = false;
                        horizontalAllowed = false;
                    }
                    if (canCreate && channelNode.Channel != null && channelNode.Channel.Properties != null)
                    {
                        if (channelNode.Channel.Properties.Direction == DirectionTypes.Vertical)
                        {
                            verticalAllowed = false;
                        }
                        if (channelNode.Channel.Properties.Direction == DirectionTypes.Horizontal)
                        {
                            horizontalAllowed = false;
                        }
                        if (channelNode.Channel.Properties.Direction == DirectionTypes.Axial)
                        {
                            axialAllowed = false;
                        }
                    }
                }
            }

            if (verticalAllowed)
            {
                directions.Add(DirectionTypes.Vertical);
            }
            if (horizontalAllowed)
            {
                directions.Add(DirectionTypes.Horizontal);
            }
            if (axialAllowed)
            {
                directions.Add(DirectionTypes.Axial);
            }
            return directions;
        }

        /// <summary>
        /// Picks the direction of a new orbit's first channel: the first allowed entry, so Vertical
        /// wins over XY; Unknown when the group node is null or nothing is free.
        /// </summary>
        private DirectionTypes GetNextCreatedOrbitChannelDirection(TreeNode waveNode)
        {
            if (waveNode == null)
            {
                return DirectionTypes.Unknown;
            }

            List<DirectionTypes> directions = GetAllowedOrbitChannelDirections(waveNode, true, m_ComData);
            if (directions == null || directions.Count == 0)
            {
                return DirectionTypes.Unknown;
            }
            return directions[0];
        }

        /// <summary>
        /// Lists the orbit directions that are free under the waves group. Any non-axial
        /// stand-alone channel blocks both; an existing pair blocks both only when canCreate is
        /// true, so an orbit's own property grid still offers them. XY also needs
        /// DirectionsXYAvailable; for example, with only axial channels present and XY available,
        /// the result is [Vertical, XY].
        /// </summary>
        private static List<DirectionTypes> GetAllowedOrbitChannelDirections(TreeNode waveNode, bool canCreate, CommonData commonData)
        {
            List<DirectionTypes> directions = new List<DirectionTypes>();
            bool verticalAllowed = true;
            bool xyAllowed = true;
            foreach (ExtTreeNode node in waveNode.Nodes)
            {
                ChannelTreeNode channelNode = node as ChannelTreeNode;
                if (channelNode != null && channelNode.Channel != null && channelNode.Channel.Properties != null)
                {
                    if (channelNode.ChannelSync != null)
                    {
                        if (canCreate)
                        {
                            verticalAllowed = false;
                            xyAllowed = false;
                        }
                    }
                    else if (channelNode.Channel.Properties.Direction != DirectionTypes.Axial)
                    {
                        verticalAllowed = false;
                        xyAllowed = false;
                    }
                }
            }

            if (verticalAllowed)
            {
                directions.Add(DirectionTypes.Vertical);
            }
            if (xyAllowed && commonData.DirectionsXYAvailable)
            {
                directions.Add(DirectionTypes.XY);
            }
            return directions;
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Selects the node under the pointer on any mouse button, so a right-click menu acts on
        /// that node, and picks the context menu for that kind of node; a click on empty space
        /// removes the menu.
        /// </summary>
        private void treView_MouseDown(object sender, MouseEventArgs e)
        {
            TreeNode node = treView.GetNodeAt(e.X, e.Y);
            if (node != null)
            {
                treView.SelectedNode = node;
                if (node == this.m_WaveTreeNode)
                {
                    treView.ContextMenuStrip = cmnuWaveMenu;
                }
                else if (node == this.m_EnvelopeTreeNode)
                {
                    treView.ContextMenuStrip = cmnuEnvelopeMenu;
                }
                else
                {
                    treView.ContextMenuStrip = cmnuChannelMenu;
                }
            }
            else
            {
                treView.ContextMenuStrip = null;
            }

            // Clears the grid when nothing ends up selected.
            if (treView.SelectedNode == null)
            {
                propertyGrid.SelectedObject = null;
            }
        }

        /// <summary>
        /// Captures which grid entries are expanded for the node being left, before the grid
        /// switches to another object.
        /// </summary>
        private void treView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            PropHelper.GetExpandedProperties(this.propertyGrid, m_ExpandedPropertiesList);
        }

        /// <summary>
        /// Shows the property object of the newly selected node and reapplies the saved expansion.
        /// On the first selection after SetData it also passes false to ExpandCategory for the
        /// spectrum trend category.
        /// </summary>
        private void treView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            PointChannelTreeNode pointChannelNode = treView.SelectedNode as PointChannelTreeNode;
            if (pointChannelNode != null)
            {
                pointChannelNode.ShowProperties();
            }
            else
            {
                propertyGrid.SelectedObject = null;
            }

            PropHelper.SetExpandedProperties(this.propertyGrid, m_ExpandedPropertiesList);
            if (m_ExternalDataChanged)
            {
                m_ExternalDataChanged = false;
                PropHelper.ExpandCategory(this.propertyGrid, ResourceLoaderStr.GetString("CategorySpectrumTrendProps"), false);
            }
        }

        /// <summary>
        /// Handles a user edit in the grid: it refreshes the dependent fields, records an undo
        /// operation for the changed item, writes the values back into the node's data and notifies
        /// the host.
        /// </summary>
        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Analyze changed and refresh data
            propertyGrid.Refresh();

            PointChannelTreeNode pointChannelNode = treView.SelectedNode as PointChannelTreeNode;
            if (pointChannelNode != null)
            {
                // The operation is built before ApplyProperties writes the new values into the
                // data objects.
                UndoRedoChangePropertyOp undoRedoOp =
                    new UndoRedoChangePropertyOp(propertyGrid, e.ChangedItem, pointChannelNode);
                m_ComData.UndoRedo.AddUndo(undoRedoOp);

                // For a channel node this may also swap directions with a sibling; see
                // ChannelTreeNode.ApplyProperties.
                pointChannelNode.ApplyProperties();

                if (this.DataChangedEvent != null)
                {
                    this.DataChangedEvent(this, new EventArgs());
                }
            }
        }

        #endregion

        /// <summary>
        /// Image list slots. The order fixes the indices that LoadImage writes and GetImageIndex
        /// returns, and the number of members sets how many placeholders the constructor creates.
        /// </summary>
        private enum ImageIndex : int { Wave = 0, Envelope, AsyncChannelV, AsyncChannelH, AsyncChannelA, SyncChannel };

        #region class TreeNodesSorter

        /// <summary>
        /// Used once by SetData to order the tree: group nodes by their int Tag, and channel nodes
        /// with orbit nodes first, then by OrderNumer.
        /// </summary>
        private class TreeNodesSorter : System.Collections.IComparer
        {
            #region IComparer Members

            public int Compare(object x, object y)
            {
                ChannelTreeNode xChannel = x as ChannelTreeNode;
                ChannelTreeNode yChannel = y as ChannelTreeNode;
                if ((xChannel != null) && (yChannel != null))
                {
                    // An orbit node in x sorts before y; for example, x an orbit node and y a
                    // vertical channel gives -1.
                    if (xChannel.ChannelSync != null)
                        return -1;
                    if (yChannel.ChannelSync != null)
                        return 1;
                    if ((xChannel.Channel != null) && (xChannel.Channel.Properties != null))
                    {
                        if ((yChannel.Channel != null) && (yChannel.Channel.Properties != null))
                        {
                            // For example, OrderNumer 2 against 5 gives -1 and places x first.
                            if (xChannel.Channel.Properties.OrderNumer < yChannel.Channel.Properties.OrderNumer)
                                return -1;
                            if (xChannel.Channel.Properties.OrderNumer > yChannel.Channel.Properties.OrderNumer)
                                return 1;
                            return 0;
                        }
                    }
                    return 0;
                }

                PointChannelTreeNode xNode = x as PointChannelTreeNode;
                PointChannelTreeNode yNode = y as PointChannelTreeNode;
                if ((xNode != null) && (yNode != null))
                {
                    // Unboxing needs each group's Tag to be an int, which SetData sets before
                    // sorting.
                    int xInd = (int)xNode.Tag;
                    int yInd = (int)yNode.Tag;
                    if (xInd < yInd)
                        return -1;
                    if (xInd > yInd)
                        return 1;
                    return 0;
                }
                return 0;
            }

            #endregion
        }

        #endregion

        #region class CommonData

        /// <summary>
        /// State shared by the editor and every node: the bounds and reference tables supplied by
        /// the host, null-safe shortcuts into the bounds, and the undo/redo list.
        /// </summary>
        private class CommonData
        {
            #region Properties

            public PEChannelBoundsAndDefaultsDO BoundsAndDefaults;
            public PointEditors.PERefTItem[] UnitsDictionary;
            public PointEditors.PERefTItem[] DirectionsDictionary;
            public PointEditors.PERefTItem[] AverageTypesDictionary;
            public PointEditors.PERefTItem[] SynchTypesDictionary;
            public PointEditors.PERefTItem[] WindowTypesDictionary;

            /// <summary>
            /// The shortcut getters return null when a level above is missing, so callers test one
            /// value instead of a chain; for example, EnvelopeBDDefProps is null if either
            /// BoundsAndDefaults or EnvelopeBD is null.
            /// </summary>
            public PEChannelEnvelopeBoundsAndDefaultsDO EnvelopeBD
            {
                get
                {
                    if (this.BoundsAndDefaults != null)
                        return this.BoundsAndDefaults.EnvelopeBD;
                    else
                        return null;
                }
            }
            public EnvelopeProperties EnvelopeBDDefProps
            {
                get
                {
                    if (this.EnvelopeBD != null)
                        return this.EnvelopeBD.DefaultProperties;
                    else
                        return null;
                }
            }

            public PEChannelWaveBoundsAndDefaultsDO WaveBD
            {
                get
                {
                    if (this.BoundsAndDefaults != null)
                        return this.BoundsAndDefaults.WaveBD;
                    else
                        return null;
                }
            }
            public WaveProperties WaveBDDefProps
            {
                get
                {
                    if (this.WaveBD != null)
                        return this.WaveBD.DefaultProperties;
                    else
                        return null;
                }
            }

            /// <summary>
            /// False while no bounds are set.
            /// </summary>
            public Boolean DirectionsXYAvailable
            {
                get
                {
                    return (this.BoundsAndDefaults != null) && (this.BoundsAndDefaults.DirectionsXYAvailable);
                }
            }

            /// <summary>
            /// One history for the whole editor: operations from both groups and all channels go to
            /// this list, and SetData clears it.
            /// </summary>
            public UndoRedoOpList UndoRedo = new UndoRedoOpList();

            #endregion
        }

        #endregion

        #region class PointChannelTreeNode

        /// <summary>
        /// Base of every node in this tree: ExtTreeNode gives it the grid, and this class adds the
        /// shared CommonData. The editor tests for this type to decide whether a selection has a
        /// property object.
        /// </summary>
        private abstract class PointChannelTreeNode : ExtTreeNode
        {
            #region Properties

            protected CommonData CommonData;

            #endregion

            #region Constructor

            public PointChannelTreeNode(PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid)
            {
                this.CommonData = commonData;
            }

            #endregion
        }

        #endregion

        #region class WavesTreeNode

        /// <summary>
        /// Group node for wave signals. It holds the wave data object, whose Channels list stays
        /// null while loaded because the channels live in the child nodes, and it edits the wave
        /// properties in the grid.
        /// </summary>
        private class WavesTreeNode : PointChannelTreeNode
        {
            #region Properties

            private PEWaveDO m_WaveDO;
            public PEWaveDO WaveDO
            {
                get
                {
                    return this.m_WaveDO;
                }
                set
                {
                    this.m_WaveDO = value;
                    // Update runs after every assignment, including restores from undo through
                    // SetSelfDataObjects.
                    Update();
                }
            }

            #endregion

            #region Constructor

            public WavesTreeNode(PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid, commonData)
            {
            }

            #endregion

            #region ExtTreeNode Methods Impelementation

            protected override int GetImageIndex()
            {
                return (int)PointChannelEditor.ImageIndex.Wave;
            }

            protected override string GetText()
            {
                return ResourceLoaderStr.GetString("Waves");
            }

            /// <summary>
            /// Builds a property object only when wave data with properties exists; otherwise the
            /// grid is cleared. The limits come from the wave bounds and the names from the shared
            /// reference tables.
            /// </summary>
            public override void ShowProperties()
            {
                PCEWavesProperties propObject = null;
                if ((this.WaveDO != null) && (this.WaveDO.Properties != null))
                {
                    PEWavesPropertiesInfoDO propInfo = new PEWavesPropertiesInfoDO();
                    propInfo.UnitsDic = this.CommonData.UnitsDictionary;
                    propInfo.DirectionsDic = this.CommonData.DirectionsDictionary;
                    propInfo.AverageTypesDic = this.CommonData.AverageTypesDictionary;
                    propInfo.SyncTypesDic = this.CommonData.SynchTypesDictionary;
                    propInfo.WindowDic = this.CommonData.WindowTypesDictionary;
                    // WaveBD is read without a null check; this node is put in the tree only when
                    // SetData found wave bounds.
                    propInfo.Units = DataHelper.GetFilterObject(this.CommonData.BoundsAndDefaults.WaveBD.Units);
                    propInfo.Samples = DataHelper.GetFilterObject(this.CommonData.BoundsAndDefaults.WaveBD.Samples);
                    propInfo.HighFrequencies = DataHelper.GetFilterObject(this.CommonData.WaveBD.HighFrequencies);
                    propInfo.HighFrequenciesRelated = this.CommonData.WaveBD.HighFrequenciesRelated;
                    propInfo.SyncTypes = DataHelper.GetFilterObject(this.CommonData.WaveBD.SyncTypes);
                    propInfo.AvgTypes = DataHelper.GetFilterObject(this.CommonData.WaveBD.AvgTypes);
                    propInfo.AvgMaxNumber = this.CommonData.WaveBD.AvgMaxNumber;

                    // Create spectrum props
                    PESpectrumPropertiesInfoDO specPropInfo = new PESpectrumPropertiesInfoDO();
                    specPropInfo.AverageTypesDic = this.CommonData.AverageTypesDictionary;
                    specPropInfo.WindowDic = this.CommonData.WindowTypesDictionary;
                    specPropInfo.WndTypes = DataHelper.GetFilterObject(this.CommonData.WaveBD.SpectrumWndTypes);
                    specPropInfo.AvgTypes = DataHelper.GetFilterObject(this.CommonData.WaveBD.SpectrumAvgTypes);
                    specPropInfo.AvgPercents = DataHelper.GetFilterObject(this.CommonData.WaveBD.SpectrumAvgPercents);

                    // Create prop object
                    propObject = new PCEWavesProperties(propInfo, specPropInfo);
                    // The info object points back to the property object it configures.
                    propInfo.RootObject = propObject;
                }

                UpdateProperties(propObject);

                propertyGrid.SelectedObject = propObject;
            }

            /// <summary>
            /// Copies the wave data into the grid object. Enum values are stored as ints,
            /// HighFrequency is cast to int, and the spectrum overlap is truncated; for example,
            /// 62.5 is shown as 62.
            /// </summary>
            public override void UpdateProperties(object propertyObject)
            {
                // Wave props
                PCEWavesProperties wavesObj = propertyObject as PCEWavesProperties;
                if (wavesObj != null)
                {
                    if ((this.WaveDO != null) && (this.WaveDO.Properties != null))
                    {
                        wavesObj.UnitType.Value = (int)this.WaveDO.Properties.UnitType;
                        wavesObj.Samples.Value = this.WaveDO.Properties.Samples;
                        wavesObj.LowFrequency.Value = this.WaveDO.Properties.LowFrequency;
                        wavesObj.HighFrequency.Value = (int)this.WaveDO.Properties.HighFrequency;
                        wavesObj.SyncType.Value = (int)this.WaveDO.Properties.AverageSyncType;
                        wavesObj.Average.Type.Value = (int)this.WaveDO.Properties.AverageType;
                        wavesObj.Average.Count.Value = this.WaveDO.Properties.AverageNumber;

                        if (this.WaveDO.Properties.Spectrum != null)
                        {
                            wavesObj.Window.Value = (int)this.WaveDO.Properties.Spectrum.WindowType;
                            wavesObj.Lines.Value = this.WaveDO.Properties.Spectrum.Lines;
                            wavesObj.AverageSpec.Type.Value = (int)this.WaveDO.Properties.Spectrum.AverageType;
                            wavesObj.AverageSpec.AvgPercent.Value = (int)this.WaveDO.Properties.Spectrum.OverlapValue;
                            wavesObj.AverageSpec.Number.Value = this.WaveDO.Properties.Spectrum.AverageNumber;
                        }

                        wavesObj.UpdateProperties(null);

                        // Set read only
                        if (this.Nodes.Count <= 0)
                        {
                            // A group with no channel children is shown read-only.
                            wavesObj.SetReadOnly(true);
                        }
                    }
                }

            }

            /// <summary>
            /// The reverse of UpdateProperties: copies the grid values back into the wave data.
            /// Spectrum values are written only when the data already has a spectrum section.
            /// </summary>
            public override void ApplyProperties()
            {
                // Wave props
                PCEWavesProperties wavesObj = propertyGrid.SelectedObject as PCEWavesProperties;
                if (wavesObj != null)
                {
                    if ((this.WaveDO != null) && (this.WaveDO.Properties != null))
                    {
                        this.WaveDO.Properties.UnitType = (UnitTypes)wavesObj.UnitType.Value;
                        this.WaveDO.Properties.Samples = wavesObj.Samples.Value;
                        this.WaveDO.Properties.LowFrequency = wavesObj.LowFrequency.Value;
                        this.WaveDO.Properties.HighFrequency = wavesObj.HighFrequency.Value;
                        this.WaveDO.Properties.AverageSyncType = (SyncTypes)wavesObj.SyncType.Value;
                        this.WaveDO.Properties.AverageType = (AverageTypes)wavesObj.Average.Type.Value;
                        this.WaveDO.Properties.AverageNumber = wavesObj.Average.Count.Value;

                        if (this.WaveDO.Properties.Spectrum != null)
                        {
                            this.WaveDO.Properties.Spectrum.WindowType = (WindowTypes)wavesObj.Window.Value;
                            this.WaveDO.Properties.Spectrum.Lines = wavesObj.Lines.Value;
                            this.WaveDO.Properties.Spectrum.AverageType = (AverageTypes)wavesObj.AverageSpec.Type.Value;
                            this.WaveDO.Properties.Spectrum.OverlapValue = (float)wavesObj.AverageSpec.AvgPercent.Value;
                            this.WaveDO.Properties.Spectrum.AverageNumber = wavesObj.AverageSpec.Number.Value;
                        }
                    }
                }
                this.Update();
            }

            /// <summary>
            /// Returns one binary clone of the wave data as the undo snapshot; SetSelfDataObjects
            /// reads it back from index 0.
            /// </summary>
            public override List<object> GetSelfDataObjects()
            {
                List<object> dataObjects = new List<object>();
                dataObjects.Add(Cloner.CloneBinary(this.WaveDO));
                return dataObjects;
            }

            public override void SetSelfDataObjects(List<object> data)
            {
                // An empty or null list leaves the data unchanged; an item that is not wave data
                // sets it to null through the as-cast.
                if ((data != null) && (data.Count > 0))
                {
                    this.WaveDO = data[0] as PEWaveDO;
                }
            }

            #endregion
        }

        #endregion

        #region class EnvelopesTreeNode

        /// <summary>
        /// Group node for envelope signals. It mirrors WavesTreeNode, but adds a pass-band filter
        /// and has no averaging type or count.
        /// </summary>
        private class EnvelopesTreeNode : PointChannelTreeNode
        {
            #region Properties

            private PEEnvelopeDO m_EnvelopeDO;
            public PEEnvelopeDO EnvelopeDO
            {
                get
                {
                    return this.m_EnvelopeDO;
                }
                set
                {
                    this.m_EnvelopeDO = value;
                    Update();
                }
            }

            #endregion

            #region Constructor

            public EnvelopesTreeNode(PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid, commonData)
            {
            }

            #endregion

            #region ExtTreeNode Methods Impelementation

            protected override int GetImageIndex()
            {
                return (int)PointChannelEditor.ImageIndex.Envelope;
            }

            protected override string GetText()
            {
                return ResourceLoaderStr.GetString("Envelopes");
            }

            public override void ShowProperties()
            {
                PCEEnvelopesProperties propObject = null;
                if ((this.EnvelopeDO != null) && (this.EnvelopeDO.Properties != null))
                {
                    PEEnvelopesPropertiesInfoDO propInfo = new PEEnvelopesPropertiesInfoDO();
                    propInfo.UnitsDic = this.CommonData.UnitsDictionary;
                    propInfo.DirectionsDic = this.CommonData.DirectionsDictionary;
                    propInfo.AverageTypesDic = this.CommonData.AverageTypesDictionary;
                    propInfo.SyncTypesDic = this.CommonData.SynchTypesDictionary;
                    propInfo.WindowDic = this.CommonData.WindowTypesDictionary;
                    // EnvelopeBD is read without a null check; this node is put in the tree only
                    // when SetData found envelope bounds.
                    propInfo.Units = DataHelper.GetFilterObject(this.CommonData.BoundsAndDefaults.EnvelopeBD.Units);
                    propInfo.Samples = DataHelper.GetFilterObject(this.CommonData.BoundsAndDefaults.EnvelopeBD.Samples);
                    propInfo.HighFrequencies = DataHelper.GetFilterObject(this.CommonData.EnvelopeBD.HighFrequencies);
                    propInfo.Filters = DataHelper.GetFilterObject(this.CommonData.BoundsAndDefaults.EnvelopeBD.Filters);
                    propInfo.SyncTypes = DataHelper.GetFilterObject(this.CommonData.EnvelopeBD.SyncTypes);

                    // Create spectrum props
                    PESpectrumPropertiesInfoDO specPropInfo = new PESpectrumPropertiesInfoDO();
                    specPropInfo.AverageTypesDic = this.CommonData.AverageTypesDictionary;
                    specPropInfo.WindowDic = this.CommonData.WindowTypesDictionary;
                    specPropInfo.WndTypes = DataHelper.GetFilterObject(this.CommonData.EnvelopeBD.SpectrumWndTypes);
                    specPropInfo.AvgTypes = DataHelper.GetFilterObject(this.CommonData.EnvelopeBD.SpectrumAvgTypes);
                    specPropInfo.AvgPercents = DataHelper.GetFilterObject(this.CommonData.EnvelopeBD.SpectrumAvgPercents);

                    // Create prop object
                    propObject = new PCEEnvelopesProperties(propInfo, specPropInfo);
                    propInfo.RootObject = propObject;
                }

                UpdateProperties(propObject);

                propertyGrid.SelectedObject = propObject;
            }

            public override void UpdateProperties(object propertyObject)
            {
                // Envelope props
                PCEEnvelopesProperties envelopeObj = propertyObject as PCEEnvelopesProperties;
                if (envelopeObj != null)
                {
                    if ((this.EnvelopeDO != null) && (this.EnvelopeDO.Properties != null))
                    {
                        envelopeObj.UnitType.Value = (int)this.EnvelopeDO.Properties.UnitType;
                        envelopeObj.Samples.Value = this.EnvelopeDO.Properties.Samples;
                        envelopeObj.LowFrequency.Value = this.EnvelopeDO.Properties.LowFrequency;
                        envelopeObj.HighFrequency.Value = (int)this.EnvelopeDO.Properties.HighFrequency;
                        envelopeObj.SyncType.Value = (int)this.EnvelopeDO.Properties.AverageSyncType;

                        // Only the first filter is shown; with no filters, the grid's filter value
                        // is null.
                        if (this.EnvelopeDO.Properties.FiltersCount > 0)
                        {
                            PassBand filter = this.EnvelopeDO.Properties.GetFilter(0);
                            envelopeObj.Filter.Value = new PEFilterDO();
                            envelopeObj.Filter.Value.LowFrequency = filter.LowFrequency;
                            envelopeObj.Filter.Value.HighFrequency = filter.HighFrequency;
                        }
                        else
                        {
                            envelopeObj.Filter.Value = null;
                        }

                        if (this.EnvelopeDO.Properties.EnvelopeSpectrum != null)
                        {
                            envelopeObj.Window.Value = (int)this.EnvelopeDO.Properties.EnvelopeSpectrum.WindowType;
                            envelopeObj.Lines.Value = this.EnvelopeDO.Properties.EnvelopeSpectrum.Lines;
                            envelopeObj.AverageSpec.Type.Value = (int)this.EnvelopeDO.Properties.EnvelopeSpectrum.AverageType;
                            envelopeObj.AverageSpec.AvgPercent.Value = (int)this.EnvelopeDO.Properties.EnvelopeSpectrum.OverlapValue;
                            envelopeObj.AverageSpec.Number.Value = this.EnvelopeDO.Properties.EnvelopeSpectrum.AverageNumber;
                        }

                        envelopeObj.UpdateProperties(null);

                        // Set read only
                        if (this.Nodes.Count <= 0)
                        {
                            envelopeObj.SetReadOnly(true);
                        }
                    }
                }
            }

            public override void ApplyProperties()
            {
                PCEEnvelopesProperties envelopeObj = propertyGrid.SelectedObject as PCEEnvelopesProperties;
                if (envelopeObj != null)
                {
                    if ((this.EnvelopeDO != null) && (this.EnvelopeDO.Properties != null))
                    {
                        this.EnvelopeDO.Properties.UnitType = (UnitTypes)envelopeObj.UnitType.Value;
                        this.EnvelopeDO.Properties.Samples = envelopeObj.Samples.Value;
                        this.EnvelopeDO.Properties.LowFrequency = envelopeObj.LowFrequency.Value;
                        this.EnvelopeDO.Properties.HighFrequency = envelopeObj.HighFrequency.Value;
                        this.EnvelopeDO.Properties.AverageSyncType = (SyncTypes)envelopeObj.SyncType.Value;

                        // All filters are deleted and at most one is added back from the grid, so
                        // extra filters in loaded data are dropped on the first apply.
                        while (this.EnvelopeDO.Properties.FiltersCount > 0)
                        {
                            this.EnvelopeDO.Properties.DeleteFilter(0);
                        }
                        if (envelopeObj.Filter.Value != null)
                        {
                            PassBand filter = new PassBand();
                            this.EnvelopeDO.Properties.AddFilter(filter);
                            filter.LowFrequency = envelopeObj.Filter.Value.LowFrequency;
                            filter.HighFrequency = envelopeObj.Filter.Value.HighFrequency;
                        }

                        if (this.EnvelopeDO.Properties.EnvelopeSpectrum != null)
                        {
                            this.EnvelopeDO.Properties.EnvelopeSpectrum.WindowType = (WindowTypes)envelopeObj.Window.Value;
                            this.EnvelopeDO.Properties.EnvelopeSpectrum.Lines = envelopeObj.Lines.Value;
                            this.EnvelopeDO.Properties.EnvelopeSpectrum.AverageType = (AverageTypes)envelopeObj.AverageSpec.Type.Value;
                            this.EnvelopeDO.Properties.EnvelopeSpectrum.OverlapValue = (float)envelopeObj.AverageSpec.AvgPercent.Value;
                            this.EnvelopeDO.Properties.EnvelopeSpectrum.AverageNumber = envelopeObj.AverageSpec.Number.Value;
                        }
                    }
                }
                this.Update();
            }

            public override List<object> GetSelfDataObjects()
            {
                List<object> dataObjects = new List<object>();
                // Returns one binary clone of the envelope data as the undo snapshot.
                dataObjects.Add(Cloner.CloneBinary(this.EnvelopeDO));
                return dataObjects;
            }

            public override void SetSelfDataObjects(List<object> data)
            {
                if ((data != null) && (data.Count > 0))
                {
                    this.EnvelopeDO = data[0] as PEEnvelopeDO;
                }
            }

            #endregion
        }

        #endregion

        #region class ChannelTreeNode

        /// <summary>
        /// Node for one stand-alone channel, or for an orbit pair when ChannelSync is set; its
        /// text, icon and property object depend on which it is.
        /// </summary>
        private class ChannelTreeNode : PointChannelTreeNode
        {
            #region Properties

            private PEChannelDO m_Channel;
            private PEChannelDO m_ChannelSync;
            /// <summary>
            /// The same object as the inherited CommonData, passed again in the constructor; it is
            /// used when listing orbit directions.
            /// </summary>
            private readonly CommonData m_CommonData;

            // Channel formatted string
            private string ChannelPropertiesToString(ChannelProperties channelProperties)
            {
                // Formats a channel as its short direction name from the directions table followed
                // by the angle in brackets; for example, an angle of 45 gives "[45°]", and an
                // axial channel shows "[-]". Null properties give an empty string.
                if (channelProperties != null)
                {
                    string directionStr = DataHelper.GetShortNameFromDictionary(
                            this.CommonData.DirectionsDictionary, (int)channelProperties.Direction);
                    string angleStr = "";
                    if (channelProperties.Direction != DirectionTypes.Axial)
                    {
                        angleStr = String.Format("{0}°", channelProperties.Angle);
                    }
                    else
                    {
                        angleStr = "-";
                    }

                    return string.Format("{0} [{1}]", directionStr, angleStr);
                }

                return "";
            }

            public PEChannelDO Channel
            {
                get
                {
                    return this.m_Channel;
                }
                set
                {
                    this.m_Channel = value;
                    // Update runs on each assignment so the node's text and icon follow the
                    // channel.
                    Update();
                }
            }

            public PEChannelDO ChannelSync
            {
                get
                {
                    return this.m_ChannelSync;
                }
                set
                {
                    this.m_ChannelSync = value;
                    Update();
                }
            }

            #endregion

            #region Constructor

            public ChannelTreeNode(PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid, commonData)
            {
                this.m_CommonData = commonData;
            }

            #endregion

            #region ExtTreeNode Methods Impelementation

            /// <summary>
            /// A stand-alone channel gets the icon of its direction and an orbit channel the sync
            /// icon; anything else, a stand-alone XY channel for example, returns -1.
            /// </summary>
            protected override int GetImageIndex()
            {
                if ((this.Channel != null) && (this.Channel.Properties != null))
                {
                    if (this.Channel.Properties.SyncroId == AsyncChannelSyncroId)
                    {
                        switch (this.Channel.Properties.Direction)
                        {
                            case DirectionTypes.Horizontal:
                                return (int)PointChannelEditor.ImageIndex.AsyncChannelH;
                            case DirectionTypes.Vertical:
                                return (int)PointChannelEditor.ImageIndex.AsyncChannelV;
                            case DirectionTypes.Axial:
                                return (int)PointChannelEditor.ImageIndex.AsyncChannelA;
                        }
                    }
                    else if (this.Channel.Properties.SyncroId == SyncChannelSyncroId)
                    {
                        return (int)PointChannelEditor.ImageIndex.SyncChannel;
                    }
                }

                return -1;
            }

            /// <summary>
            /// An orbit node shows both halves joined by " - ".
            /// </summary>
            protected override string GetText()
            {
                string resultStr = "";
                if (this.Channel != null)
                {
                    if (this.ChannelSync == null)
                    {
                        resultStr = ChannelPropertiesToString(this.Channel.Properties);
                    }
                    else
                    {
                        resultStr = string.Format("{0} - {1}",
                            ChannelPropertiesToString(this.Channel.Properties),
                            ChannelPropertiesToString(this.ChannelSync.Properties));
                    }
                }

                return resultStr;
            }

            /// <summary>
            /// Chooses the grid object by node kind: the async object lists stand-alone directions
            /// and the sync object lists orbit directions. Both lists are computed with canCreate
            /// false and put into the standard display order.
            /// </summary>
            public override void ShowProperties()
            {
                BasePropertyObject propObject = null;
                if (this.Channel != null && this.Channel.Properties != null)
                {
                    PCEChannelPropertiesInfoDO propInfo = new PCEChannelPropertiesInfoDO();
                    propInfo.UnitsDic = this.CommonData.UnitsDictionary;
                    propInfo.DirectionsDic = this.CommonData.DirectionsDictionary;
                    propInfo.AverageTypesDic = this.CommonData.AverageTypesDictionary;
                    propInfo.SyncTypesDic = this.CommonData.SynchTypesDictionary;

                    if (this.ChannelSync == null)
                    {
                        propInfo.Directions = PointChannelEditor.GetAllowedChannelDirections(this.Parent, false);
                        propInfo.Directions = DataHelper.ReorderFilter(propInfo.Directions,
                            DataHelper.GetDirectionTypesOrder());
                        propObject = new PCEAsyncChannelProperties(propInfo);
                    }
                    else
                    {
                        propInfo.Directions = PointChannelEditor.GetAllowedOrbitChannelDirections(this.Parent, false, m_CommonData);
                        propInfo.Directions = DataHelper.ReorderFilter(propInfo.Directions,
                            DataHelper.GetDirectionTypesOrder());
                        propObject = new PCESyncChannelProperties(propInfo);
                    }

                    propInfo.RootObject = propObject;
                }

                UpdateProperties(propObject);

                propertyGrid.SelectedObject = propObject;
            }

            public override void UpdateProperties(object propertyObject)
            {
                PCEAsyncChannelProperties asyncChannelObj = propertyObject as PCEAsyncChannelProperties;
                if (asyncChannelObj != null)
                {
                    // Grid values are filled only when the channel has properties; otherwise the
                    // object keeps its own initial values.
                    if ((this.Channel != null) && (this.Channel.Properties != null))
                    {
                        asyncChannelObj.Direction.Value = (int)this.Channel.Properties.Direction;
                        asyncChannelObj.Angle.Value = this.Channel.Properties.Angle;
                        asyncChannelObj.UpdateProperties(null);
                    }
                }

                PCESyncChannelProperties syncChannelObj = propertyObject as PCESyncChannelProperties;
                if (syncChannelObj != null)
                {
                    if ((this.Channel != null) && (this.Channel.Properties != null) &&
                        (this.ChannelSync != null) && (this.ChannelSync.Properties != null))
                    {
                        syncChannelObj.Direction1.Value = (int)this.Channel.Properties.Direction;
                        syncChannelObj.Angle1.Value = this.Channel.Properties.Angle;
                        syncChannelObj.Direction2.Value = (int)this.ChannelSync.Properties.Direction;
                        syncChannelObj.Angle2.Value = this.ChannelSync.Properties.Angle;
                        syncChannelObj.UpdateProperties(null);
                    }
                }
            }

            /// <summary>
            /// Writes the grid values back. When a stand-alone channel's direction changed, the
            /// sibling that holds the new direction takes over the old direction and angle, and
            /// this channel takes the sibling's angle. For example, with this channel vertical at
            /// 0° and a sibling horizontal at 90°, choosing horizontal makes the sibling vertical
            /// at 0° and this channel horizontal at 90°.
            /// </summary>
            public override void ApplyProperties()
            {
                PCEAsyncChannelProperties asyncChannelObj = propertyGrid.SelectedObject as PCEAsyncChannelProperties;
                if (asyncChannelObj != null)
                {
                    if ((this.Channel != null) && (this.Channel.Properties != null))
                    {
                        DirectionTypes direction = (DirectionTypes)asyncChannelObj.Direction.Value;
                        if (this.Channel.Properties.Direction != direction)
                        {
                            // Find node for swtich
                            List<ChannelTreeNode> channelNodes = GetAsyncChannelNodes();
                            foreach (ChannelTreeNode channelNode in channelNodes)
                            {
                                if ((channelNode.Channel != null) && (channelNode.Channel.Properties != null) &&
                                    (channelNode.Channel.Properties.Direction == direction))
                                {
                                    // Make change
                                    channelNode.Channel.Properties.Direction = this.Channel.Properties.Direction;
                                    // Order matters: the sibling's angle is copied into the grid
                                    // object before the sibling is overwritten, and the grid
                                    // object then supplies this channel's new angle.
                                    asyncChannelObj.Angle.Value = channelNode.Channel.Properties.Angle;
                                    channelNode.Channel.Properties.Angle = this.Channel.Properties.Angle;
                                    // Updates the sibling's display, since its text and icon
                                    // changed outside the grid.
                                    channelNode.Update();

                                    break;
                                }
                            }
                        }
                        this.Channel.Properties.Direction = (DirectionTypes)asyncChannelObj.Direction.Value;
                        this.Channel.Properties.Angle = asyncChannelObj.Angle.Value;
                    }
                }

                // Both halves of an orbit are written exactly as chosen; no sibling is swapped.
                PCESyncChannelProperties syncChannelObj = propertyGrid.SelectedObject as PCESyncChannelProperties;
                if (syncChannelObj != null)
                {
                    if ((this.Channel != null) && (this.Channel.Properties != null) &&
                        (this.ChannelSync != null) && (this.ChannelSync.Properties != null))
                    {
                        this.Channel.Properties.Direction = (DirectionTypes)syncChannelObj.Direction1.Value;
                        this.Channel.Properties.Angle = syncChannelObj.Angle1.Value;
                        this.ChannelSync.Properties.Direction = (DirectionTypes)syncChannelObj.Direction2.Value;
                        this.ChannelSync.Properties.Angle = syncChannelObj.Angle2.Value;
                    }
                }

                this.Update();
            }

            /// <summary>
            /// List of one or two DO objects, it depended of existance this.ChannelSync object (//)
            /// </summary>
            public override List<object> GetSelfDataObjects()
            {
                // The snapshot lists the primary channel first and the partner second, the order
                // SetSelfDataObjects reads them back in.
                List<object> dataObjects = new List<object>();
                if (this.Channel != null)
                {
                    dataObjects.Add(Cloner.CloneBinary(this.Channel));
                }
                if (this.ChannelSync != null)
                {
                    dataObjects.Add(Cloner.CloneBinary(this.ChannelSync));
                }

                return dataObjects;
            }

            /// <summary>
            /// For a stand-alone channel the snapshot also covers every stand-alone sibling,
            /// because ApplyProperties may change one of them when directions are swapped; an orbit
            /// node captures only itself.
            /// </summary>
            public override List<object> GetDataObjects()
            {
                List<object> dataObjects = GetSelfDataObjects();

                // second object of this node (or null) and maybe more ... 
                if (this.ChannelSync == null)
                {
                    if (dataObjects == null)
                    {
                        dataObjects = new List<object>();
                    }

                    List<ChannelTreeNode> channelNodes = GetAsyncChannelNodes();
                    foreach (ChannelTreeNode channelNode in channelNodes)
                    {
                        dataObjects.AddRange(channelNode.GetSelfDataObjects());
                    }
                }

                return dataObjects;
            }

            /// <summary>
            /// List of one or two DO objects, it depended of existance this.ChannelSync object (//)
            /// </summary>
            public override void SetSelfDataObjects(List<object> data)
            {
                // Takes items from the front of the shared list, one for each channel that is
                // currently set, so the next node reading the same list starts at its own
                // snapshot; a channel that is currently null is not restored.
                if (data != null)
                {
                    if (this.Channel != null && data.Count > 0)
                    {
                        this.Channel = data[0] as PEChannelDO;
                        data.RemoveAt(0);
                    }
                    if (this.ChannelSync != null && data.Count > 0)
                    {
                        this.ChannelSync = data[0] as PEChannelDO;
                        data.RemoveAt(0);
                    }
                }
                Update();
            }

            /// <summary>
            /// Restores this node, then each stand-alone sibling in turn from the remaining items;
            /// the result lines up with GetDataObjects only while the sibling order is the same as
            /// when the snapshot was taken.
            /// </summary>
            public override void SetDataObjects(List<object> data)
            {
                // Third , fourth, ... object is data for others nodes
                SetSelfDataObjects(data);
                if (data != null)
                {
                    if (this.ChannelSync == null)
                    {
                        List<ChannelTreeNode> channelNodes = GetAsyncChannelNodes();
                        foreach (ChannelTreeNode channelNode in channelNodes)
                        {
                            channelNode.SetSelfDataObjects(data);
                        }
                    }
                }
            }

            /// <summary>
            /// Returns the other stand-alone children of the same group in tree order; the node
            /// must have a parent.
            /// </summary>
            public List<ChannelTreeNode> GetAsyncChannelNodes()
            {
                List<ChannelTreeNode> channelNodes = new List<ChannelTreeNode>();
                foreach (ExtTreeNode node in this.Parent.Nodes)
                {
                    if (node != this)
                    {
                        ChannelTreeNode channelNode = node as ChannelTreeNode;
                        if ((channelNode != null) && (channelNode.ChannelSync == null))
                        {
                            channelNodes.Add(channelNode);
                        }
                    }
                }
                return channelNodes;
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// One host binding made by BindToAction: the action and the button object attached to it.
        /// </summary>
        private struct ExtActionData
        {
            public PEUserAction ActionID;
            public object Instance;
        }
    }
}
