using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zenledor.AstdGUITools
{
	/// <summary>
	/// Holds a set of commands by name and keeps their state current: while it holds any command,
	/// each time the application goes idle it runs the update handler of every command, in the
	/// order they were added.
	/// </summary>
	public class CmdController
	{
		private readonly CommandsList m_Commands;

		public CmdController()
		{
			m_Commands = new CommandsList(this);
		}

		public CommandsList Commands
		{
			get { return m_Commands; }
		}

		private void ApplicationIdleHandler(object sender, EventArgs e)
		{
			// A handler may add or remove commands, so the pass runs over a copy.
			foreach (Command cmd in m_Commands.ToArray())
			{
				cmd.ProcessUpdates();
			}
		}

		/// <summary>
		/// The commands of a controller, found by their Tag. The controller listens to
		/// Application.Idle only while the list is not empty, so a cleared controller can be
		/// collected with its owner.
		/// </summary>
		public class CommandsList
		{
			private readonly CmdController m_Manager;
			private readonly List<Command> m_Commands = new List<Command>();
			private readonly Dictionary<string, Command> m_CommandsByTag = new Dictionary<string, Command>();

			internal CommandsList(CmdController manager)
			{
				m_Manager = manager;
			}

			/// <summary>
			/// The command with this name, or null when the list holds none.
			/// </summary>
			public Command this[string tag]
			{
				get
				{
					Command cmd;
					m_CommandsByTag.TryGetValue(tag, out cmd);
					return cmd;
				}
			}

			/// <summary>
			/// Adds the command under its Tag; a name already in the list throws ArgumentException.
			/// </summary>
			public void Add(Command cmd)
			{
				m_CommandsByTag.Add(cmd.Tag, cmd);
				m_Commands.Add(cmd);
				cmd.Manager = m_Manager;
				if (m_Commands.Count == 1)
				{
					Application.Idle += m_Manager.ApplicationIdleHandler;
				}
			}

			public bool Contains(string tag)
			{
				return m_CommandsByTag.ContainsKey(tag);
			}

			/// <summary>
			/// Removes the command with this name; a name not in the list is ignored.
			/// </summary>
			public void Remove(string tag)
			{
				Command cmd;
				if (!m_CommandsByTag.TryGetValue(tag, out cmd))
				{
					return;
				}
				m_CommandsByTag.Remove(tag);
				m_Commands.Remove(cmd);
				cmd.Manager = null;
				if (m_Commands.Count == 0)
				{
					Application.Idle -= m_Manager.ApplicationIdleHandler;
				}
			}

			public void Clear()
			{
				if (m_Commands.Count == 0)
				{
					return;
				}
				foreach (Command cmd in m_Commands)
				{
					cmd.Manager = null;
				}
				m_Commands.Clear();
				m_CommandsByTag.Clear();
				Application.Idle -= m_Manager.ApplicationIdleHandler;
			}

			internal Command[] ToArray()
			{
				return m_Commands.ToArray();
			}
		}
	}
}
