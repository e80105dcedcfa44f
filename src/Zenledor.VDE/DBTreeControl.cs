using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace Zenledor.VDE
{
	// Superclass for any database structure tree control.
	// Contains navigable history and fetch/restore state.
	// Allows to perform selected node data load not immediately on node selection,
	// but with some quiet interval (see tmrDelayDataLoad).
	// Also handles tree node label editing and user-selected node changing properly.
	internal class DBTreeControl : TreeView
	{

		#region Private nested types

		/// <summary>
		/// Entry of a doubly linked back/forward list. Moving back or forward only moves the
		/// current pointer; a fresh selection cuts off the forward tail.
		/// </summary>
		private sealed class NodeHistoryEntry
		{

			#region Other Fields

			public TreeNode TheNode;
			public NodeHistoryEntry NextEntry;
			public NodeHistoryEntry PrevEntry;

			#endregion	// Other Fields

		}	// end of nested class NodeHistoryEntry

		#endregion	// Private nested types

		#region Other fields

		private static System.Version m_WinVer = Environment.OSVersion.Version;

		private const int OCM_NOTIFY = 0x204E;
		private const int WM_ERASEBKGND = 0x0014;
		private const int WM_NULL = 0x0000;
		private const int TVN_DELETEITEMA = -409;
		private const int TVN_DELETEITEMW = -458;
		private const int WS_EX_COMPOSITED = 0x02000000;

		// these members compose the navigational history

		private TreeNode m_LastLoadedNode;
		private NodeHistoryEntry m_CurrentNodeHistoryEntry;
		/// <summary>
		/// Set to ±2 by NavigateForward/Backward. OnBeforeSelect moves it one step toward 0, so a
		/// completed navigation reaches the tick as ±1; any other selection made in the meantime
		/// brings it to 0 and counts as an ordinary selection.
		/// </summary>
		private int m_NodeHistoryNavigationDir;
		private bool m_DisableDelayLoadOnce;

		/// <summary>
		/// Nesting depth of BeginUpdate/EndUpdate; only the outermost pair reaches the base
		/// control. An unmatched EndUpdate wraps this unsigned counter.
		/// </summary>
		private uint m_UpdateCount;

		#endregion		// Other fields

		#region Private methods

		/// <summary>
		/// Leaving is asked only of a node whose data has been loaded; a node still waiting for the
		/// delay timer can always be left.
		/// </summary>
		private bool CanLeaveCurrentNode(TreeViewAction Action) {
			if ((ebBeforeExitSelectedNodeCooperativeHandler != null) && (SelectedNode != null) &&
				(SelectedNode == m_LastLoadedNode)
			   ) {
				TreeViewCancelEventArgs e = new TreeViewCancelEventArgs(SelectedNode, false, Action);
				ebBeforeExitSelectedNodeCooperativeHandler(this, e);
				if (e.Cancel) return false;
			}
			return true;
		}
		private void CancelNodeChanging() {
			// nothing to cancel if no delayed data load is pending
			if (!tmrDelayDataLoad.Enabled) return;
			// Reverts a pending selection to the node whose data is loaded, so displayed data and
			// selection agree.
			if (SelectedNode != m_LastLoadedNode) SelectedNode = m_LastLoadedNode;
			tmrDelayDataLoad.Stop();
		}

		/// <summary>
		/// Writes a pre-order list: a name when entering an expanded node and "" when leaving it.
		/// Example: A expanded with expanded child B gives ["A","B","","" ]. Collapsed nodes and
		/// their subtrees are left out.
		/// </summary>
		private static void AddSubtreeExpandedState(DatabaseTreeState state, TreeNode node) {
			if (!node.IsExpanded) return;
			if (String.IsNullOrEmpty(node.Name)) throw new InvalidOperationException(
				"DBTreeControl.AddSubtreeExpandedState():\nДля сохранения состояния развернутости узлов дерева необходимо\nзадать имена (TreeNode.Name) всем узлам дерева!");
			state.NamesOfExpandedNodes.Add(node.Name);
			foreach (TreeNode child in node.Nodes) AddSubtreeExpandedState(state, child);
			state.NamesOfExpandedNodes.Add("");
		}
		private void SaveExpandedState(DatabaseTreeState state) {
			state.NamesOfExpandedNodes.Clear();
			foreach (TreeNode root in Nodes) AddSubtreeExpandedState(state, root);
		}
		private void RestoreExpandedState(DatabaseTreeState state) {
			TreeNode currentNode = null;
			TreeNodeCollection currentCollection = Nodes;
			List<string>.Enumerator e = state.NamesOfExpandedNodes.GetEnumerator();
			while (e.MoveNext()) {
				string name = e.Current;
				if (String.IsNullOrEmpty(name)) {
					// Each "" closes the node opened by the matching name, so the list has to be
					// balanced.
					currentNode = currentNode.Parent;
					currentCollection = (currentNode != null) ? currentNode.Nodes : Nodes;
				}
				else if (currentCollection.ContainsKey(name)) {
					currentNode = currentCollection[name];
					currentNode.Expand();
					currentCollection = currentNode.Nodes;
				}
				else {
					// A saved node that no longer exists: skip its whole subtree by counting names
					// (+1) and "" markers (−1) until its own marker is consumed.
					int deepLevel = 1;
					while (deepLevel != 0) {	// Skip subtree
						e.MoveNext();
						if (String.IsNullOrEmpty(e.Current)) --deepLevel;
						else ++deepLevel;
					}
				}
			}
		}

		/// <summary>
		/// Stores the path of names from the root down to the selected node; an empty list means
		/// nothing was selected.
		/// </summary>
		private void SaveSelectedNodePosition(DatabaseTreeState state) {
			state.NamesToSelectedNode.Clear();
			for (TreeNode node = SelectedNode; node != null; node = node.Parent) {
				if (String.IsNullOrEmpty(node.Name)) throw new InvalidOperationException(
					"DBTreeControl.SaveSelectedNodePosition():\nДля сохранения расположения в дереве текущего выбранного узла необходимо\nзадать имена (TreeNode.Name) всем узлам дерева!");
				state.NamesToSelectedNode.Insert(0, node.Name);
			}
		}
		private void RestoreSelectedNodePosition(DatabaseTreeState state) {
			TreeNode currentNode = null;
			TreeNodeCollection currentCollection = Nodes;
			foreach (string name in state.NamesToSelectedNode) {
				// Stops at the first missing name, so the deepest node that still exists gets
				// selected, or none when even the root is gone.
				if (!currentCollection.ContainsKey(name)) break;
				currentNode = currentCollection[name];
				currentCollection = currentNode.Nodes;
			}
			SelectedNode = currentNode;
			if (SelectedNode != null) SelectedNode.EnsureVisible();
		}

		#endregion	// Private methods

		#region Other properties

		// selected and loaded node
		public TreeNode OperableNode {
			get {
				// Null while a delayed load is pending, so callers never act on a node whose data
				// is not yet loaded.
				if (tmrDelayDataLoad.Enabled) return null;
				return SelectedNode;
			}
		}

		#endregion	// Other properties

		#region Public methods

		// Constructors
		public DBTreeControl() {
			InitializeComponent();
			DoubleBuffered = true;
		}

		// resets navigation abilities
		public void ClearNavigationHistory() {
			m_CurrentNodeHistoryEntry = null;
		}

		public bool CanNavigateForward() {
			// Navigation is disabled while a load is pending or a label is being edited, so the
			// history pointer stays consistent with the loaded node.
			return (!tmrDelayDataLoad.Enabled && (SelectedNode != null) && !SelectedNode.IsEditing &&
					(m_CurrentNodeHistoryEntry != null) && (m_CurrentNodeHistoryEntry.NextEntry != null));
		}
		public bool CanNavigateBackward() {
			return (!tmrDelayDataLoad.Enabled && (SelectedNode != null) && !SelectedNode.IsEditing &&
					(m_CurrentNodeHistoryEntry != null) && (m_CurrentNodeHistoryEntry.PrevEntry != null));
		}
		public bool CanNavigateUp() {
			return (!tmrDelayDataLoad.Enabled && (SelectedNode != null) && !SelectedNode.IsEditing &&
					(SelectedNode.Parent != null));
		}

		public void NavigateForward() {
			if (!CanNavigateForward()) return;
			m_NodeHistoryNavigationDir = 2;
			SelectedNode = m_CurrentNodeHistoryEntry.NextEntry.TheNode;
		}
		public void NavigateBackward() {
			if (!CanNavigateBackward()) return;
			m_NodeHistoryNavigationDir = -2;
			SelectedNode = m_CurrentNodeHistoryEntry.PrevEntry.TheNode;
		}
		public void NavigateUp() {
			if (!CanNavigateUp()) return;
			SelectedNode = SelectedNode.Parent;
		}

		public bool CanClose() {
			// Closing abandons a pending load and reselects the loaded node; closing is never
			// refused.
			if (tmrDelayDataLoad.Enabled) CancelNodeChanging();
			return true;
		}

		// the next selection change will load the selected node's data immediately,
		//	without the delay interval
		public void DisableDelayLoadOnce() {
			m_DisableDelayLoadOnce = true;
		}

		public void LoadStateFrom(DatabaseTreeState state) {
			// control flickering, just to be safe here
			BeginUpdate();
			RestoreExpandedState(state);
			// Selection is restored after EndUpdate so the node can be scrolled into view with
			// drawing enabled.
			EndUpdate();
			// select last selected node if possible
			RestoreSelectedNodePosition(state);
		}
		public void SaveStateTo(DatabaseTreeState state) {
			SaveExpandedState(state);
			SaveSelectedNodePosition(state);
		}

		// disable \ enable redrawing; calls may be nested
		public new void BeginUpdate() {
			if (m_UpdateCount++ == 0) base.BeginUpdate();
		}
		public new void EndUpdate() {
			if (--m_UpdateCount == 0) base.EndUpdate();
		}

		#endregion	// Public methods

		#region Public events

		// related to delayed selected node data loading ability
		private TreeViewEventHandler ebLoadSelectedNodeDataCooperativeHandler;
		public event TreeViewEventHandler LoadSelectedNodeData {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				ebLoadSelectedNodeDataCooperativeHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				ebLoadSelectedNodeDataCooperativeHandler -= value;
			}
		}
		// related to node leaving ability
		// raised only when the selected node's data has already been loaded
		private TreeViewCancelEventHandler ebBeforeExitSelectedNodeCooperativeHandler;
		public event TreeViewCancelEventHandler BeforeExitSelectedNode {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				ebBeforeExitSelectedNodeCooperativeHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				ebBeforeExitSelectedNodeCooperativeHandler -= value;
			}
		}
		// related to node renaming ability
		private NodeLabelEditEventHandler ebSelectedNodeRenamedCooperativeHandler;
		public event NodeLabelEditEventHandler SelectedNodeRenamed {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				ebSelectedNodeRenamedCooperativeHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				ebSelectedNodeRenamedCooperativeHandler -= value;
			}
		}

		#endregion	// Public events

		#region Overridable methods

		// -------------------
		// Load delayed...
		private void tmrDelayDataLoadTickEventHandler(object sender, EventArgs e) {

			// stop timer
			tmrDelayDataLoad.Stop();

			// activity not required if the selected node is same as the last one
			if (m_LastLoadedNode == SelectedNode) return;

			// issue load data event
			if (ebLoadSelectedNodeDataCooperativeHandler != null && SelectedNode != null)
				ebLoadSelectedNodeDataCooperativeHandler(sender, new TreeViewEventArgs(SelectedNode));
			// Recorded even when no handler is attached or nothing is selected, so the same node
			// does not trigger another load.
			m_LastLoadedNode = SelectedNode;

			// update navigational history
			// (can be updated only here so that to have an avail to cancel a node change)
			if (m_NodeHistoryNavigationDir == 0) {
				// ordinary selection activity: discard "forward" history trail
				if (m_CurrentNodeHistoryEntry != null && m_CurrentNodeHistoryEntry.NextEntry != null) {
					// Unlinking both directions detaches the forward tail before a new entry is
					// appended.
					m_CurrentNodeHistoryEntry.NextEntry.PrevEntry = null;
					m_CurrentNodeHistoryEntry.NextEntry = null;
				}
				// select node normally
				if (m_CurrentNodeHistoryEntry == null) {
					// navigation history is empty: establish with starting node
					m_CurrentNodeHistoryEntry = new NodeHistoryEntry();
					m_CurrentNodeHistoryEntry.TheNode = m_LastLoadedNode;
				}
				else if (m_CurrentNodeHistoryEntry.TheNode != m_LastLoadedNode) {
					// navigation history isn't empty, but the currently selected node
					// differs from the node recorded in the current history record
					m_CurrentNodeHistoryEntry.NextEntry = new NodeHistoryEntry();
					m_CurrentNodeHistoryEntry.NextEntry.TheNode = m_LastLoadedNode;
					m_CurrentNodeHistoryEntry.NextEntry.PrevEntry = m_CurrentNodeHistoryEntry;
					m_CurrentNodeHistoryEntry = m_CurrentNodeHistoryEntry.NextEntry;
				}
			}
			else if (m_NodeHistoryNavigationDir == -1) {
				// navigated backward: set history back to record where previous node was recorded
				if (m_CurrentNodeHistoryEntry != null) m_CurrentNodeHistoryEntry = m_CurrentNodeHistoryEntry.PrevEntry;
			}
			else if (m_NodeHistoryNavigationDir == +1) {
				// navigated forward: set history forth to record where next node was recorded
				if (m_CurrentNodeHistoryEntry != null) m_CurrentNodeHistoryEntry = m_CurrentNodeHistoryEntry.NextEntry;
			}
			// Reset so that the next plain selection is treated as ordinary.
			m_NodeHistoryNavigationDir = 0;

		}
		// Label editing
		private void BeforeLabelEditEventHandler(object sender, NodeLabelEditEventArgs e) {
			CustomEditTreeNode editNode = e.Node as CustomEditTreeNode;
			if ((editNode != null) && (!editNode.BeginEditLabel())) e.CancelEdit = true;
		}
		private void AfterLabelEditEventHandler(object sender, NodeLabelEditEventArgs e) {
			CustomEditTreeNode editNode = e.Node as CustomEditTreeNode;
			if (editNode != null) editNode.EndEditLabel();
		}
		// Custom drawing
		private void DrawNodeEventHandler(object sender, DrawTreeNodeEventArgs e) {
			// Очистка фона
			e.Graphics.FillRectangle(new SolidBrush(BackColor), e.Bounds.X, e.Bounds.Y, e.Bounds.Width + 1, e.Bounds.Height);
			if (e.Node.IsEditing) {
				e.DrawDefault = false;
				return;
			}
			// Рисование по умолчанию
			e.DrawDefault = ((e.State & (TreeNodeStates.Focused | TreeNodeStates.Selected)) != TreeNodeStates.Selected);
			if (e.DrawDefault) return;
			// Рисование выбранного компонента
			e.Graphics.FillRectangle(Brushes.DarkGray, e.Bounds);
			Font NodeFont = e.Node.NodeFont;
			if (NodeFont == null) NodeFont = e.Node.TreeView.Font;
			TextRenderer.DrawText(e.Graphics, e.Node.Text, NodeFont, e.Bounds,
								  System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.White));
		}
		// Node stepping (over regular selection)
		protected override void OnBeforeSelect(TreeViewCancelEventArgs e) {
			base.OnBeforeSelect(e);
			if (e.Cancel || !CanLeaveCurrentNode(e.Action)) {
				e.Cancel = true;
				m_NodeHistoryNavigationDir = 0;
				return;
			}
			// Every selection step moves the direction one unit toward 0, e.g. 2 → 1 for a
			// navigation selection; a second selection before the tick leaves 0.
			if (m_NodeHistoryNavigationDir != 0) m_NodeHistoryNavigationDir -= (m_NodeHistoryNavigationDir > 0 ? 1 : -1);
		}
		protected override void OnAfterSelect(TreeViewEventArgs e) {
			// allow UI to get updated from modal activity executed in friend event handlers
			// called as AfterSelect event's results
			Application.RaiseIdle(EventArgs.Empty);
			// force an immediate load of selected node's data when requested once
			if (m_DisableDelayLoadOnce) {
				m_DisableDelayLoadOnce = false;
				Update();
				// Update() paints the new selection first, and then the data is loaded at once
				// instead of after the 500 ms delay.
				tmrDelayDataLoadTickEventHandler(this, EventArgs.Empty);
				return;
			}
			// the instantaneous activity is completed: start data loading process
			tmrDelayDataLoad.Stop();
			// Every new selection restarts the timer, so quick keyboard moves load only the node
			// where the user stops.
			if (m_LastLoadedNode != SelectedNode) tmrDelayDataLoad.Start();
		}
		protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e) {
			// a node selected by mouse click gets its data loaded immediately
			DisableDelayLoadOnce();
			// select the tree node under the mouse on right click
			if (e.Button == MouseButtons.Right) {
				TreeNode rightClickedNode = GetNodeAt(e.Location);
				SelectedNode = rightClickedNode;
			}
			base.OnNodeMouseClick(e);
		}
		// Renaming
		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e) {
			base.OnAfterLabelEdit(e);
			if (e.CancelEdit) return;
			// do not accept empty names for the tree nodes
			if (String.IsNullOrEmpty(e.Label)) {
				e.CancelEdit = true;
				return;
			}
			if (e.Label == e.Node.Text) return;
			// Labels are cut to 128 characters; the renamed handler sees the cut label.
			NodeLabelEditEventArgs restrictedEvent = new NodeLabelEditEventArgs(e.Node, e.Label.Substring(0, Math.Min(e.Label.Length, 128)));
			if (restrictedEvent.Label == restrictedEvent.Node.Text) {
				// the truncated label equals the current one: nothing to rename
				e.CancelEdit = true;
				return;
			}
			// user responibility to actually change the label
			if (ebSelectedNodeRenamedCooperativeHandler != null) {
				ebSelectedNodeRenamedCooperativeHandler(this, restrictedEvent);
				if (restrictedEvent.CancelEdit) {
					e.CancelEdit = true;
					return;
				}
			}
			if (e.Label != restrictedEvent.Label) {
				// the label was truncated: assign the truncated one
				e.Node.Text = restrictedEvent.Label;
				// Cancelling the edit stops the control from putting back the full typed text over
				// the cut text assigned just above.
				e.CancelEdit = true;
			}
		}

		#endregion	// Overridable methods

		#region System methods

		// Resets navigation history when tree items are deleted
		protected override void WndProc(ref Message m) {
			if (m.Msg == OCM_NOTIFY) {
				// Obtain pointer to notification message structure
				NMHDR nmhdr = (NMHDR)Marshal.PtrToStructure(m.LParam, typeof(NMHDR));
				switch (nmhdr.code) {
					case TVN_DELETEITEMA:
					case TVN_DELETEITEMW:
						// Any deletion clears all history, as entries could otherwise refer to
						// removed nodes.
						m_CurrentNodeHistoryEntry = null;
						break;
				}
			}
			// Prevent flickering on pre-Vista systems by suppressing background erasing
			if ((m.Msg == WM_ERASEBKGND) && (m_WinVer.Major < 6)) m.Msg = WM_NULL;
			base.WndProc(ref m);
		}
		protected override CreateParams CreateParams {
			get {
				CreateParams r = base.CreateParams;
				if (m_WinVer.Major >= 6) r.ExStyle |= WS_EX_COMPOSITED;
				return r;
			}
		}

		// Call the Dispose method of the member components.
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		#endregion	// System methods

		#region Автоматически генерируемый код

		// Construct managed components.
		private void InitializeComponent() {
			components = new Container();
			tmrDelayDataLoad = new Timer(components);
			SuspendLayout();
			// 
			// tmrDelayDataLoad
			// 
			tmrDelayDataLoad.Interval = 500;
			tmrDelayDataLoad.Tick += new EventHandler(this.tmrDelayDataLoadTickEventHandler);
			// 
			// DBTreeControl
			// 
			AllowDrop = true;
			CausesValidation = false;
			DrawMode = TreeViewDrawMode.OwnerDrawText;
			HideSelection = false;
			this.DrawNode += new DrawTreeNodeEventHandler(this.DrawNodeEventHandler);
			this.AfterLabelEdit += new NodeLabelEditEventHandler(this.AfterLabelEditEventHandler);
			this.BeforeLabelEdit += new NodeLabelEditEventHandler(this.BeforeLabelEditEventHandler);
			ResumeLayout(false);
		}

#pragma warning disable 1591
		private Timer tmrDelayDataLoad;
#pragma warning restore 1591

		private IContainer components;

		#region Remote structures declarations

		private struct NMHDR {
			public IntPtr hwndFrom;
			public IntPtr idFrom;
			public Int32 code;
		}

		#endregion	// Remote structures declarations

		#endregion	// Автоматически генерируемый код

	}	// end of class DBTreeControl

}	// end of namespace VDE
