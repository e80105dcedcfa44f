using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.AstdGUITools;

namespace Zenledor.VDE
{
	/// <summary>
	/// Base of the main form's mode windows (analysis, real time, configuration, database
	/// management). A window is created by its mode command, placed in the main form and given the
	/// form by InitializeGUI: it then loads its texts and images, adds its handlers to the main
	/// form's commands and creates its own commands. TryFinalize undoes that when the mode is left
	/// or the program closes, after the window has let its data go.
	/// </summary>
	internal class ModeWindow : UserControl
	{
		private IContainer components;

		/// <summary>The main form the window works in; set by InitializeGUI.</summary>
		protected MainForm m_frmMainForm;

		/// <summary>The commands of this mode only.</summary>
		protected CmdController m_ModeCmdController;

		/// <summary>The mode's name, shown in the status bar; set by LocalizeAndLoadImages.</summary>
		protected string m_sModeTextName = "";

		/// <summary>The mode's images; index 0 of the small ones is its status bar icon.</summary>
		protected ImageList img16x16;
		protected ImageList img24x24;

		public ModeWindow()
		{
			components = new Container();
			m_ModeCmdController = new CmdController();
			img16x16 = new ImageList(components);
			img16x16.ColorDepth = ColorDepth.Depth32Bit;
			img16x16.ImageSize = new Size(16, 16);
			img24x24 = new ImageList(components);
			img24x24.ColorDepth = ColorDepth.Depth32Bit;
			img24x24.ImageSize = new Size(24, 24);
		}

		public string ModeName
		{
			get { return m_sModeTextName; }
		}

		public ImageList Images16x16
		{
			get { return img16x16; }
		}

		/// <summary>
		/// The mode's toolbar, merged into the main toolbar while the mode is active; null when the
		/// mode has none.
		/// </summary>
		public virtual ToolStrip MainToolbar
		{
			get { return null; }
		}

		/// <summary>The main form's commands.</summary>
		protected CmdController.CommandsList MainFormCommands
		{
			get { return m_frmMainForm.CmdController.Commands; }
		}

		/// <summary>
		/// Joins the window to the main form.
		/// </summary>
		public void InitializeGUI(MainForm mainForm)
		{
			m_frmMainForm = mainForm;
			LocalizeAndLoadImages();
			InitializeMainCommands();
			CreateInitializeModeCommands();
		}

		/// <summary>
		/// Leaves the mode: the window lets its data go, then takes its handlers off the main
		/// form's commands and drops its own commands. False, with nothing undone, when the window
		/// refuses to let its data go.
		/// </summary>
		public bool TryFinalize()
		{
			if (!TryFinalizeData())
			{
				return false;
			}
			FinalizeMainCommands();
			m_ModeCmdController.Commands.Clear();
			return true;
		}

		/// <summary>Fills the window with the data of the current database or server.</summary>
		public virtual void InitializeData()
		{
		}

		/// <summary>Lets the data go; false when the window refuses.</summary>
		public virtual bool TryFinalizeData()
		{
			return true;
		}

		/// <summary>Follows a change of the toolbar settings.</summary>
		public virtual void UpdateToolBarLook()
		{
		}

		protected virtual void LocalizeAndLoadImages()
		{
		}

		protected virtual void InitializeMainCommands()
		{
		}

		protected virtual void FinalizeMainCommands()
		{
		}

		protected virtual void CreateInitializeModeCommands()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_ModeCmdController.Commands.Clear();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
