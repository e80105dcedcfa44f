/*
 * Manages the configuration mode window for one database. It shows four structure tab pages
 * (plants, machines, elements and devices) and a mode toolbar. When work with the database begins,
 * it opens a configuration session through StructureModeController, then rebuilds the toolbar's
 * Create drop-down from the main form's create menu and binds each copied item to the main-form
 * command of the same name. When work ends, it closes that session. Switching tabs is gated: the
 * outgoing page must end its work before the new page begins. Items bound in
 * InitializeMainCommands are unbound in FinalizeMainCommands, so the two must stay in step.
 */
namespace Zenledor.VDE
{
	using System.Resources;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Zenledor.AstdGUITools;
	using Zenledor.VDEFacade;
	using Zenledor.VDECommon;
	using Zenledor.VDECommonGUI;
	using Zenledor.VDEHModel;
	using Zenledor.VDEDBConfigController;

	/// <summary>
	/// Configuration-mode window over a single database; it overrides the base hooks for
	/// localization, command binding and starting or ending database work.
	/// </summary>
	internal class ModeWindowConfig : ModeWindow1DB
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.TabPage tpgPlants;
		private System.Windows.Forms.TabPage tpgMachines;
		private System.Windows.Forms.TabPage tpgElements;
		private System.Windows.Forms.TabPage tpgDevices;
		/// <summary>
		/// Each page control is docked to fill its tab page.
		/// </summary>
		private StructPageConfigElements uscPageElements;
		private StructPageConfigDevices uscPageDevices;
		private StructPageConfigPlants uscPagePlants;
		private StructPageConfigMachines uscPageMachines;

		/// <summary>
		/// Exposed through MainToolbar; its Tag holds the ToolBarIcons wrapper built from img16x16
		/// and img24x24.
		/// </summary>
		protected System.Windows.Forms.ToolStrip tbrModeToolbar;
		private System.Windows.Forms.ToolStripButton tsbTreeEditMoveUp;
		private System.Windows.Forms.ToolStripButton tsbTreeEditMoveDown;
		private System.Windows.Forms.ToolStripDropDownButton tsbTreeEditCreate;
		private System.Windows.Forms.ToolStripButton tsbTreeEditDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;

		public ModeWindowConfig()
		{
			// This call must run before the loop, because it creates the toolbar items the loop
			// walks.
			InitializeComponent();


			// Toolbar items start disabled until command updates enable them; separators are
			// skipped.
			foreach (ToolStripItem ctrl in tbrModeToolbar.Items)
			{
				if (!(ctrl is ToolStripSeparator))
					ctrl.Enabled = false;
			}
		}

		public override ToolStrip MainToolbar
		{
			get 
			{ 
				// The icon set is built once on first access and cached in Tag; later calls return
				// the toolbar unchanged.
				if (tbrModeToolbar.Tag == null)
				{
					ToolBarIcons toolBarIcons = new ToolBarIcons(img16x16, img24x24);
					tbrModeToolbar.Tag = toolBarIcons;
				}
				return tbrModeToolbar; 
			}
		}

		/// <summary>
		/// Replaces the designer's default captions with resource strings, then refills both image
		/// lists.
		/// </summary>
		protected override void LocalizeAndLoadImages()
		{
			// m_sModeTextName holds the mode's display name.
			m_sModeTextName = ResourceLoaderStr.GetString("tmnuModeConfigurationText");
			tpgDevices.Text = ResourceLoaderStr.GetString("tpgDevicesText");
			tpgElements.Text = ResourceLoaderStr.GetString("tpgElementsText");
			tpgMachines.Text = ResourceLoaderStr.GetString("tpgMachinesText");
			tpgPlants.Text = ResourceLoaderStr.GetString("tpgPlantsText");
			tsbTreeEditCreate.Text = ResourceLoaderStr.GetString("mnuEditCreateText");
			tsbTreeEditCreate.ToolTipText = ResourceLoaderStr.GetString("tsbTreeEditCreateToolTipText");
			tsbTreeEditMoveUp.Text = ResourceLoaderStr.GetString("butMoveUpText");
			tsbTreeEditMoveUp.ToolTipText = ResourceLoaderStr.GetString("tsbTreeEditMoveUpToolTipText");
			tsbTreeEditMoveDown.Text = ResourceLoaderStr.GetString("butMoveDownText");
			tsbTreeEditMoveDown.ToolTipText = ResourceLoaderStr.GetString("tsbTreeEditMoveDownToolTipText");
			tsbTreeEditDelete.Text = ResourceLoaderStr.GetString("butDeleteText");
			tsbTreeEditDelete.ToolTipText = ResourceLoaderStr.GetString("tsbTreeEditDeleteToolTipText");

			// Both lists are cleared first so repeated localization does not add duplicate keys.
			img16x16.Images.Clear();
			// The mode's own icon is stored in both lists under "Mode-Config", next to the
			// per-button icons added below.
			img16x16.Images.Add("Mode-Config", ResourceLoaderGra.GetBitmap("Mode-Config"));

			img24x24.Images.Clear();
			img24x24.Images.Add("Mode-Config", ResourceLoaderGra.GetBitmap("Mode-Config"));

			foreach (ToolStripItem ctrl in tbrModeToolbar.Items)
			{
				if (!(ctrl is ToolStripSeparator))
				{
					// The image key is the item name minus its three-character prefix, e.g.
					// "tsbTreeEditDelete" gives "TreeEditDelete", loading "TreeEditDelete_16x16"
					// and "TreeEditDelete_24x24".
					string sImageKey = ctrl.Name.Substring(3);
					img16x16.Images.Add(sImageKey, ResourceLoaderGra.GetBitmap(sImageKey + "_16x16"));
					img24x24.Images.Add(sImageKey, ResourceLoaderGra.GetBitmap(sImageKey + "_24x24"));
					ctrl.ImageKey = sImageKey;
				}
			}
			// ImageKey values set above resolve against this 16x16 list.
			tbrModeToolbar.ImageList = img16x16;
		}

		/// <summary>
		/// Calls the base first, then adds this window's toolbar items as instances of main-form
		/// commands looked up by name.
		/// </summary>
		protected override void InitializeMainCommands()
		{
			base.InitializeMainCommands();

			{
				// The Create button binds to "mnuEditCreate" with its prefix kept, unlike the
				// drop-down items.
				MainFormCommands["mnuEditCreate"].CommandInstances.Add(tsbTreeEditCreate);
				// After construction the drop-down is still empty, so this loop binds only items
				// that BeginWorkWithCurrentDB has already built.
				foreach (ToolStripMenuItem mnu in tsbTreeEditCreate.DropDownItems)
				{
					MainFormCommands[mnu.Name.Substring(3)].CommandInstances.Add(mnu);
				}
			}

			MainFormCommands["EditMoveUp"].CommandInstances.Add(tsbTreeEditMoveUp);
			// An execute handler that does nothing and an update handler that disables the button
			// leave these three buttons visible but inert.
			MainFormCommands["EditMoveUp"].AddHandlers(CmdExecuteEmpty, CmdUpdateEmpty);
			MainFormCommands["EditMoveDown"].CommandInstances.Add(tsbTreeEditMoveDown);
			MainFormCommands["EditMoveDown"].AddHandlers(CmdExecuteEmpty, CmdUpdateEmpty);
			MainFormCommands["EditDelete"].CommandInstances.Add(tsbTreeEditDelete);
			MainFormCommands["EditDelete"].AddHandlers(CmdExecuteEmpty, CmdUpdateEmpty);

		}

		/// <summary>
		/// Mirrors InitializeMainCommands in reverse order, unbinding this window's items and
		/// handlers before the base finalizes.
		/// </summary>
		protected override void FinalizeMainCommands()
		{
			{
				MainFormCommands["mnuEditCreate"].CommandInstances.Remove(tsbTreeEditCreate);
				// Unbinds whatever items the drop-down holds now, which are the ones
				// BeginWorkWithCurrentDB last bound.
				foreach (ToolStripMenuItem mnu in tsbTreeEditCreate.DropDownItems)
				{
					MainFormCommands[mnu.Name.Substring(3)].CommandInstances.Remove(mnu);
				}
			}

			MainFormCommands["EditMoveUp"].CommandInstances.Remove(tsbTreeEditMoveUp);
			MainFormCommands["EditMoveUp"].RemoveHandlers(CmdExecuteEmpty, CmdUpdateEmpty);
			MainFormCommands["EditMoveDown"].CommandInstances.Remove(tsbTreeEditMoveDown);
			MainFormCommands["EditMoveDown"].RemoveHandlers(CmdExecuteEmpty, CmdUpdateEmpty);
			MainFormCommands["EditDelete"].CommandInstances.Remove(tsbTreeEditDelete);
			MainFormCommands["EditDelete"].RemoveHandlers(CmdExecuteEmpty, CmdUpdateEmpty);

			// The base runs last, after this window's own unbinding.
			base.FinalizeMainCommands();
		}

		/// <summary>
		/// Opens the configuration session first, then runs the base work, then rebuilds the Create
		/// drop-down.
		/// </summary>
		protected override void BeginWorkWithCurrentDB()
		{
			// Ждем пока завершится предыдущий перезагрузка structChange
			while (((ConnectionController)MainForm.CurConnectController).StructChanged)
			{
				// The loop body is empty; execution continues only once the connection controller
				// reports StructChanged as false.
				;
			}

			// The controller is created only to open the configuration session and is disposed
			// right after; the session itself outlives it.
			using (StructureModeController modeController = new StructureModeController(MainForm.CurConnectController))
			{
				modeController.BeginConfig();
			}

			// The base runs after BeginConfig, so its work happens inside the open configuration
			// session.
			base.BeginWorkWithCurrentDB();

			// Detach the old drop-down items from their commands before clearing, otherwise the
			// commands keep references to items no longer shown.
			foreach (ToolStripMenuItem mnu in tsbTreeEditCreate.DropDownItems)
			{
				MainFormCommands[mnu.Name.Substring(3)].CommandInstances.Remove(mnu);
			}
			tsbTreeEditCreate.DropDownItems.Clear();

			// Rebuild the create drop-down as copies of the main menu's create items, so both list
			// the same entries with the same names and images.
			foreach (ToolStripMenuItem mnu in MainForm.TheForm.mnuEditCreate.DropDownItems)
			{
				// Only the text, name and image are copied; behaviour comes from the command
				// binding in the loop below.
				ToolStripMenuItem newMnu = new ToolStripMenuItem(mnu.Text);
				newMnu.Name = mnu.Name;
				newMnu.Image = mnu.Image;
				tsbTreeEditCreate.DropDownItems.Add(newMnu);
			}

			// Each copied item is bound to the command named after its menu name without the first
			// three characters, e.g. "mnuEditCreatePlant" binds to "EditCreatePlant".
			foreach (ToolStripMenuItem mnu in tsbTreeEditCreate.DropDownItems)
			{
				MainFormCommands[mnu.Name.Substring(3)].CommandInstances.Add(mnu);
			}
		}

		/// <summary>
		/// The base decides first whether work may end; its result is returned unchanged whether or
		/// not EndConfig succeeds.
		/// </summary>
		protected override bool TryEndWorkWithCurrentDB(bool dbDetached)
		{
			bool bRes = base.TryEndWorkWithCurrentDB(dbDetached);

 			// The configuration session is closed only when the base allowed the switch and the
 			// database is still attached; a detached database gets no EndConfig call.
 			if (bRes && !dbDetached)
			{
				// A new controller is created on the current connection just to close the session.
				using (StructureModeController modeController = new StructureModeController(MainForm.CurConnectController))
				{
						// Failures while ending the session are swallowed so that leaving the mode
						// still succeeds and returns the base result.
						try
						{
							modeController.EndConfig();
						}
						catch
						{
						}
				}
			}

			return bRes;
		}

		// Обработчики перехода между страницами
		private void tabStructPagesDeselectingEventHandler(object sender, TabControlCancelEventArgs e)
		{
			// A false result and a VDException both keep the current tab.
			try
			{
					// Passes true when no database is open, so the page ends work as if the
					// database were detached.
					if (!TryEndWorkWithSelectedStructPage(!MainForm.TheForm.IsDBOpened))
					{
						// Cancelling keeps the user on the current tab when the page refuses to
						// end its work or raises a VDException.
						e.Cancel = true;
						return;
					}
			}
			catch (VDException ex)
			{
				// The exception is reported to the user before the tab change is cancelled.
				MainForm.TreatVDException(ex);
				e.Cancel = true;
				return;
			}

			// The outgoing page is hidden only after it has ended its work.
			tabStructPages.SelectedTab.Hide();
		}

		/// <summary>
		/// Selected fires after the switch, so the page begins work on the newly selected tab.
		/// </summary>
		private void tabStructPagesSelectedEventHandler(object sender, TabControlEventArgs e)
		{
			try
			{
					BeginWorkWithSelectedStructPage();
			}
			catch (VDException ex)
			{
				// The error is reported, but the new tab stays selected.
				MainForm.TreatVDException(ex);
			}
		}

		// Команды
		private void CmdExecuteEmpty(Command cmd)
		{
		}

		/// <summary>
		/// Move and delete stay visible but always disabled in this mode.
		/// </summary>
		private void CmdUpdateEmpty(Command cmd)
		{
			cmd.Visible = true;
			cmd.Enabled = false;
		}

		#region Component Designer generated code

		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components may be null, and it is disposed only on an explicit Dispose, not from a
			// finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Adds the four pages to the inherited tabStructPages in the order plants, machines,
		/// elements, devices, and hooks the Selected and Deselecting handlers. It sizes the
		/// inherited panels and places the toolbar with its separators. The captions set here are
		/// defaults that LocalizeAndLoadImages later overwrites.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModeWindowConfig));
			this.tpgPlants = new System.Windows.Forms.TabPage();
			this.uscPagePlants = new Zenledor.VDE.StructPageConfigPlants();
			this.tpgMachines = new System.Windows.Forms.TabPage();
			this.uscPageMachines = new Zenledor.VDE.StructPageConfigMachines();
			this.tpgElements = new System.Windows.Forms.TabPage();
			this.uscPageElements = new Zenledor.VDE.StructPageConfigElements();
			this.tpgDevices = new System.Windows.Forms.TabPage();
			this.uscPageDevices = new Zenledor.VDE.StructPageConfigDevices();
			this.tbrModeToolbar = new System.Windows.Forms.ToolStrip();
			this.tsbTreeEditMoveUp = new System.Windows.Forms.ToolStripButton();
			this.tsbTreeEditMoveDown = new System.Windows.Forms.ToolStripButton();
			this.tsbTreeEditCreate = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsbTreeEditDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.panStructures.SuspendLayout();
			this.tabStructPages.SuspendLayout();
			this.panProperties.SuspendLayout();
			this.tpgPlants.SuspendLayout();
			this.tpgMachines.SuspendLayout();
			this.tpgElements.SuspendLayout();
			this.tpgDevices.SuspendLayout();
			this.tbrModeToolbar.SuspendLayout();
			this.SuspendLayout();
			// 
			// panStructures
			// 
			this.panStructures.Size = new System.Drawing.Size(265, 353);
			// 
			// tabStructPages
			// 
			this.tabStructPages.Controls.Add(this.tpgPlants);
			this.tabStructPages.Controls.Add(this.tpgMachines);
			this.tabStructPages.Controls.Add(this.tpgElements);
			this.tabStructPages.Controls.Add(this.tpgDevices);
			this.tabStructPages.Size = new System.Drawing.Size(265, 353);
			this.tabStructPages.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabStructPagesSelectedEventHandler);
			this.tabStructPages.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabStructPagesDeselectingEventHandler);
			// 
			// splStructToProp
			// 
			this.splStructToProp.Location = new System.Drawing.Point(265, 0);
			this.splStructToProp.Size = new System.Drawing.Size(4, 353);
			// 
			// panProperties
			// 
			this.panProperties.Location = new System.Drawing.Point(269, 0);
			this.panProperties.Size = new System.Drawing.Size(328, 353);
			// 
			// tabPropPages
			// 
			this.tabPropPages.Size = new System.Drawing.Size(328, 353);
			// 
			// img16x16
			// 
			this.img16x16.TransparentColor = System.Drawing.Color.Fuchsia;
			// 
			// tpgPlants
			// 
			this.tpgPlants.Controls.Add(this.uscPagePlants);
			this.tpgPlants.Location = new System.Drawing.Point(4, 22);
			this.tpgPlants.Name = "tpgPlants";
			this.tpgPlants.Padding = new System.Windows.Forms.Padding(3);
			this.tpgPlants.Size = new System.Drawing.Size(257, 327);
			this.tpgPlants.TabIndex = 0;
			this.tpgPlants.Text = "Предприятия";
			this.tpgPlants.UseVisualStyleBackColor = true;
			// 
			// uscPagePlants
			// 
			this.uscPagePlants.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uscPagePlants.Location = new System.Drawing.Point(3, 3);
			this.uscPagePlants.Name = "uscPagePlants";
			this.uscPagePlants.Size = new System.Drawing.Size(251, 321);
			this.uscPagePlants.TabIndex = 0;
			// 
			// tpgMachines
			// 
			this.tpgMachines.Controls.Add(this.uscPageMachines);
			this.tpgMachines.Location = new System.Drawing.Point(4, 22);
			this.tpgMachines.Name = "tpgMachines";
			this.tpgMachines.Padding = new System.Windows.Forms.Padding(3);
			this.tpgMachines.Size = new System.Drawing.Size(257, 341);
			this.tpgMachines.TabIndex = 1;
			this.tpgMachines.Text = "Агрегаты";
			this.tpgMachines.UseVisualStyleBackColor = true;
			// 
			// uscPageMachines
			// 
			this.uscPageMachines.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uscPageMachines.Location = new System.Drawing.Point(3, 3);
			this.uscPageMachines.Name = "uscPageMachines";
			this.uscPageMachines.Size = new System.Drawing.Size(251, 335);
			this.uscPageMachines.TabIndex = 0;
			// 
			// tpgElements
			// 
			this.tpgElements.Controls.Add(this.uscPageElements);
			this.tpgElements.Location = new System.Drawing.Point(4, 22);
			this.tpgElements.Name = "tpgElements";
			this.tpgElements.Padding = new System.Windows.Forms.Padding(3);
			this.tpgElements.Size = new System.Drawing.Size(257, 341);
			this.tpgElements.TabIndex = 2;
			this.tpgElements.Text = "Элементы";
			this.tpgElements.UseVisualStyleBackColor = true;
			// 
			// uscPageElements
			// 
			this.uscPageElements.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uscPageElements.Location = new System.Drawing.Point(3, 3);
			this.uscPageElements.Name = "uscPageElements";
			this.uscPageElements.Size = new System.Drawing.Size(251, 335);
			this.uscPageElements.TabIndex = 0;
			// 
			// tpgDevices
			// 
			this.tpgDevices.Controls.Add(this.uscPageDevices);
			this.tpgDevices.Location = new System.Drawing.Point(4, 22);
			this.tpgDevices.Name = "tpgDevices";
			this.tpgDevices.Padding = new System.Windows.Forms.Padding(3);
			this.tpgDevices.Size = new System.Drawing.Size(257, 341);
			this.tpgDevices.TabIndex = 3;
			this.tpgDevices.Text = "Приборы";
			this.tpgDevices.UseVisualStyleBackColor = true;
			// 
			// uscPageDevices
			// 
			this.uscPageDevices.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uscPageDevices.Location = new System.Drawing.Point(3, 3);
			this.uscPageDevices.Name = "uscPageDevices";
			this.uscPageDevices.Size = new System.Drawing.Size(251, 335);
			this.uscPageDevices.TabIndex = 0;
			// 
			// tbrModeToolbar
			// 
			this.tbrModeToolbar.AllowMerge = false;
			this.tbrModeToolbar.BackColor = System.Drawing.SystemColors.Control;
			this.tbrModeToolbar.Dock = System.Windows.Forms.DockStyle.None;
			this.tbrModeToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tbrModeToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator3,
            this.tsbTreeEditCreate,
            this.toolStripSeparator1,
            this.tsbTreeEditMoveUp,
            this.tsbTreeEditMoveDown,
            this.toolStripSeparator2,
            this.tsbTreeEditDelete});
			this.tbrModeToolbar.Location = new System.Drawing.Point(18, 46);
			this.tbrModeToolbar.Name = "tbrModeToolbar";
			this.tbrModeToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.tbrModeToolbar.ShowItemToolTips = false;
			this.tbrModeToolbar.Size = new System.Drawing.Size(214, 36);
			this.tbrModeToolbar.TabIndex = 6;
			// 
			// tsbTreeEditMoveUp
			// 
			this.tsbTreeEditMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("tsbTreeEditMoveUp.Image")));
			this.tsbTreeEditMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbTreeEditMoveUp.Name = "tsbTreeEditMoveUp";
			this.tsbTreeEditMoveUp.Size = new System.Drawing.Size(41, 33);
			this.tsbTreeEditMoveUp.Text = "Вверх";
			this.tsbTreeEditMoveUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.tsbTreeEditMoveUp.ToolTipText = "Переместить вверх";
			// 
			// tsbTreeEditMoveDown
			// 
			this.tsbTreeEditMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("tsbTreeEditMoveDown.Image")));
			this.tsbTreeEditMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbTreeEditMoveDown.Name = "tsbTreeEditMoveDown";
			this.tsbTreeEditMoveDown.Size = new System.Drawing.Size(34, 33);
			this.tsbTreeEditMoveDown.Text = "Вниз";
			this.tsbTreeEditMoveDown.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.tsbTreeEditMoveDown.ToolTipText = "Переместить вниз";
			// 
			// tsbTreeEditCreate
			// 
			this.tsbTreeEditCreate.Image = ((System.Drawing.Image)(resources.GetObject("tsbTreeEditCreate.Image")));
			this.tsbTreeEditCreate.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbTreeEditCreate.Name = "tsbTreeEditCreate";
			this.tsbTreeEditCreate.Size = new System.Drawing.Size(63, 33);
			this.tsbTreeEditCreate.Text = "Создать";
			this.tsbTreeEditCreate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tsbTreeEditDelete
			// 
			this.tsbTreeEditDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsbTreeEditDelete.Image")));
			this.tsbTreeEditDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbTreeEditDelete.Name = "tsbTreeEditDelete";
			this.tsbTreeEditDelete.Size = new System.Drawing.Size(55, 33);
			this.tsbTreeEditDelete.Text = "Удалить";
			this.tsbTreeEditDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 36);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 36);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 36);
			// 
			// ModeWindowConfig
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.tbrModeToolbar);
			this.Name = "ModeWindowConfig";
			this.Size = new System.Drawing.Size(597, 353);
			this.Controls.SetChildIndex(this.panStructures, 0);
			this.Controls.SetChildIndex(this.splStructToProp, 0);
			this.Controls.SetChildIndex(this.panProperties, 0);
			this.Controls.SetChildIndex(this.tbrModeToolbar, 0);
			this.panStructures.ResumeLayout(false);
			this.tabStructPages.ResumeLayout(false);
			this.panProperties.ResumeLayout(false);
			this.tpgPlants.ResumeLayout(false);
			this.tpgMachines.ResumeLayout(false);
			this.tpgElements.ResumeLayout(false);
			this.tpgDevices.ResumeLayout(false);
			this.tbrModeToolbar.ResumeLayout(false);
			this.tbrModeToolbar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
