using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zenledor.AstdGUITools
{
	/// <summary>
	/// A user action shown by any number of menu items, toolbar items and buttons (its instances).
	/// Enabled, Checked and Visible are pushed to every instance as they are set, and a click on
	/// an instance executes the command. The update handler sets the state; the controller that
	/// holds the command runs it when the application goes idle.
	/// </summary>
	/// <remarks>
	/// A command keeps a stack of handler pairs: the pair added last is the one in effect, and
	/// removing it brings back the pair added before it (the one given to the constructor at the
	/// bottom). ReplaceHandlers drops the whole stack for a single pair.
	/// </remarks>
	public class Command
	{
		/// <summary>Carries out the command.</summary>
		public delegate void ExecuteHandler(Command cmd);

		/// <summary>Sets Enabled, Checked and Visible of the command.</summary>
		public delegate void UpdateHandler(Command cmd);

		private readonly string m_Tag;
		private readonly InstancesList m_CommandInstances;
		private readonly List<ExecuteHandler> m_ExecuteHandlers = new List<ExecuteHandler>();
		private readonly List<UpdateHandler> m_UpdateHandlers = new List<UpdateHandler>();
		private CmdController m_Manager;
		private bool m_Enabled = true;
		private bool m_Checked;
		private bool m_Visible = true;

		/// <summary>
		/// Creates an enabled, visible, unchecked command.
		/// </summary>
		/// <param name="tag">The command's name, the key it is found by in its controller.</param>
		public Command(string tag, ExecuteHandler handlerExecute, UpdateHandler handlerUpdate)
		{
			m_Tag = tag;
			m_CommandInstances = new InstancesList(this);
			AddHandlers(handlerExecute, handlerUpdate);
		}

		/// <summary>
		/// The command's name.
		/// </summary>
		public string Tag
		{
			get { return m_Tag; }
		}

		/// <summary>
		/// The controller the command was added to; null before it is added.
		/// </summary>
		public CmdController Manager
		{
			get { return m_Manager; }
			internal set { m_Manager = value; }
		}

		/// <summary>
		/// The menu items, toolbar items and buttons bound to the command.
		/// </summary>
		public InstancesList CommandInstances
		{
			get { return m_CommandInstances; }
		}

		public bool Enabled
		{
			get { return m_Enabled; }
			set
			{
				m_Enabled = value;
				m_CommandInstances.ApplyState();
			}
		}

		public bool Checked
		{
			get { return m_Checked; }
			set
			{
				m_Checked = value;
				m_CommandInstances.ApplyState();
			}
		}

		public bool Visible
		{
			get { return m_Visible; }
			set
			{
				m_Visible = value;
				m_CommandInstances.ApplyState();
			}
		}

		/// <summary>
		/// Runs the execute handler in effect.
		/// </summary>
		public void Execute()
		{
			if (m_ExecuteHandlers.Count == 0)
			{
				return;
			}
			ExecuteHandler handler = m_ExecuteHandlers[m_ExecuteHandlers.Count - 1];
			if (handler != null)
			{
				handler(this);
			}
		}

		/// <summary>
		/// Runs the update handler in effect, which sets the command's state.
		/// </summary>
		public void ProcessUpdates()
		{
			if (m_UpdateHandlers.Count == 0)
			{
				return;
			}
			UpdateHandler handler = m_UpdateHandlers[m_UpdateHandlers.Count - 1];
			if (handler != null)
			{
				handler(this);
			}
		}

		/// <summary>
		/// Puts a handler pair in effect over the ones the command has.
		/// </summary>
		public void AddHandlers(ExecuteHandler handlerExecute, UpdateHandler handlerUpdate)
		{
			m_ExecuteHandlers.Add(handlerExecute);
			m_UpdateHandlers.Add(handlerUpdate);
		}

		/// <summary>
		/// Takes away the pair added last with these handlers; the pair below it comes back in
		/// effect. A pair the command does not hold is ignored.
		/// </summary>
		public void RemoveHandlers(ExecuteHandler handlerExecute, UpdateHandler handlerUpdate)
		{
			for (int i = m_ExecuteHandlers.Count - 1; i >= 0; i--)
			{
				if ((m_ExecuteHandlers[i] == handlerExecute) && (m_UpdateHandlers[i] == handlerUpdate))
				{
					m_ExecuteHandlers.RemoveAt(i);
					m_UpdateHandlers.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Drops every handler pair of the command and puts this one in effect.
		/// </summary>
		public void ReplaceHandlers(ExecuteHandler handlerExecute, UpdateHandler handlerUpdate)
		{
			m_ExecuteHandlers.Clear();
			m_UpdateHandlers.Clear();
			AddHandlers(handlerExecute, handlerUpdate);
		}

		private void InstanceClickHandler(object sender, EventArgs e)
		{
			Execute();
		}

		/// <summary>
		/// The instances of a command. ToolStrip items (menu items, toolbar buttons) and controls
		/// (buttons) take the command's state and execute it when clicked; an instance may be
		/// added more than once, and each Remove takes one of its entries away.
		/// </summary>
		public class InstancesList
		{
			private readonly Command m_Command;
			private readonly List<object> m_Instances = new List<object>();

			internal InstancesList(Command command)
			{
				m_Command = command;
			}

			public int Count
			{
				get { return m_Instances.Count; }
			}

			/// <summary>
			/// Binds the instances to the command and gives them its current state.
			/// </summary>
			public void Add(params object[] instances)
			{
				foreach (object instance in instances)
				{
					m_Instances.Add(instance);
					ToolStripItem item = instance as ToolStripItem;
					Control control = instance as Control;
					if (item != null)
					{
						item.Click += m_Command.InstanceClickHandler;
					}
					else if (control != null)
					{
						control.Click += m_Command.InstanceClickHandler;
					}
					ApplyState(instance);
				}
			}

			/// <summary>
			/// Unbinds one entry of the instance; an instance that is not bound is ignored.
			/// </summary>
			public void Remove(object instance)
			{
				if (!m_Instances.Remove(instance))
				{
					return;
				}
				ToolStripItem item = instance as ToolStripItem;
				Control control = instance as Control;
				if (item != null)
				{
					item.Click -= m_Command.InstanceClickHandler;
				}
				else if (control != null)
				{
					control.Click -= m_Command.InstanceClickHandler;
				}
			}

			internal void ApplyState()
			{
				foreach (object instance in m_Instances)
				{
					ApplyState(instance);
				}
			}

			private void ApplyState(object instance)
			{
				ToolStripItem item = instance as ToolStripItem;
				if (item != null)
				{
					item.Enabled = m_Command.m_Enabled;
					item.Available = m_Command.m_Visible;
					ToolStripMenuItem menuItem = item as ToolStripMenuItem;
					if (menuItem != null)
					{
						menuItem.Checked = m_Command.m_Checked;
					}
					ToolStripButton button = item as ToolStripButton;
					if (button != null)
					{
						button.Checked = m_Command.m_Checked;
					}
					return;
				}

				Control control = instance as Control;
				if (control != null)
				{
					control.Enabled = m_Command.m_Enabled;
					control.Visible = m_Command.m_Visible;
				}
			}
		}
	}
}
