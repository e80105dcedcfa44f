/*
 * Keeps a bounded undo/redo history for the point editor's tree and property grid. UndoRedoOpList
 * stores operations and a cursor: entries before the cursor are applied and can be undone; entries
 * after it can be redone. AddUndo only records an operation and never calls Execute, so the change
 * must already have been applied. Operations move, create or delete tree nodes, or swap a node's
 * property snapshot.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zenledor.PointEditors
{
	#region UndoRedoOpList

	class UndoRedoOpList
	{
		#region Private and protected members

		/// <summary>
		/// When the limit is passed, the oldest entries are dropped first.
		/// </summary>
		public const int MaxOpCount = 100;

		List<BaseUndoRedoOp> list = new List<BaseUndoRedoOp>();
		/// <summary>
		/// Number of entries currently applied; it stays between 0 and list.Count.
		/// </summary>
		int currentPos = 0;

		#endregion

		#region Public methods

		public void Clear()
		{
			list.Clear();
			currentPos = 0;
		}

		public bool CanUndo
		{
			get
			{
				return currentPos > 0;
			}
		}

		public bool CanRedo
		{
			get
			{
				return currentPos < list.Count;
			}
		}

		/// <summary>
		/// Reverts the entry just before the cursor; does nothing on an empty list or at the start.
		/// </summary>
		public void Undo()
		{
			int index = currentPos - 1;

			if (index >= 0 && index < list.Count)
			{
				list[index].Undo();
				--currentPos;
			}
		}

		/// <summary>
		/// Reapplies the entry at the cursor and moves past it; does nothing when no entry is left
		/// to redo.
		/// </summary>
		public void Redo()
		{
			if (currentPos >= 0 && currentPos < list.Count)
			{
				list[currentPos].Redo();
				++currentPos;
			}
		}

		/// <summary>
		/// Example: with 5 entries and the cursor at 3, entries 3 and 4 are discarded, the new op
		/// becomes entry 3, and the cursor moves to 4.
		/// </summary>
		public void AddUndo(BaseUndoRedoOp op)
		{
			// clear all after current position
			while (CanRedo)
			{
				list.RemoveAt(list.Count - 1);
			}

			// add the new undo
			list.Add(op);

			// keep the max MaxOpCount undo items
			while (list.Count > MaxOpCount)
			{
				list.RemoveAt(0);
			}

			// set the current position to the end of the list
			currentPos = list.Count;
		}

		#endregion
	}

	#endregion

	#region BaseUndoRedo Operation

	abstract class BaseUndoRedoOp
	{
		#region Public methods

		public abstract void Undo();
		public abstract void Redo();

		public virtual void Execute()
		{
			Redo();
		}

		#endregion
	}

	#endregion

	#region UndoRedo extended operations

	/// <summary>
	/// Undo and Redo each re-read the node's live index before moving it, so the stored positions
	/// follow where it actually sits. The node must have a parent, since it is reinserted into
	/// Parent.Nodes.
	/// </summary>
	class UndoRedoMoveTreeNodeOp : BaseUndoRedoOp
	{
		#region Private and protected members

		TreeNode node;
		int newIndex;
		int index;

		#endregion

		#region Construction

		public UndoRedoMoveTreeNodeOp(TreeNode node, int newIndex)
		{
			this.node = node;
			this.newIndex = newIndex;
			this.index = node.Index;
		}

		#endregion

		#region Public methods

		public override void Undo()
		{
			this.newIndex = this.node.Index;
			this.node.TreeView.SelectedNode = null;
			TreeNode parentNode = this.node.Parent;
			this.node.Remove();
			parentNode.Nodes.Insert(this.index, this.node);
			this.node.TreeView.SelectedNode = this.node;
		}

		public override void Redo()
		{
			this.index = this.node.Index;
			this.node.TreeView.SelectedNode = null;
			TreeNode parentNode = this.node.Parent;
			this.node.Remove();
			parentNode.Nodes.Insert(this.newIndex, this.node);
			this.node.TreeView.SelectedNode = this.node;
		}

		#endregion
	}

	class UndoRedoCreateTreeNodeOp : BaseUndoRedoOp
	{
		#region Private and protected members

		ExtTreeNode parentNode;
		ExtTreeNode node;
		/// <summary>
		/// Stays -1 when the node isn't in a tree yet, so Redo appends instead of inserting.
		/// </summary>
		int nodeIndex = -1;

		#endregion

		#region Construction

		public UndoRedoCreateTreeNodeOp(ExtTreeNode parentNode, ExtTreeNode node)
		{
			this.parentNode = parentNode;
			this.node = node;

			if (node.TreeView != null )
			{
				nodeIndex = node.Index;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Records the live parent and index so that Redo reinserts the node in the same place. If
		/// the node is selected, selection moves to the next sibling, then the previous sibling,
		/// then the parent.
		/// </summary>
		public override void Undo()
		{
			parentNode = node.Parent;
			nodeIndex = node.Index;
	
			TreeNode newSelectedNode = parentNode.TreeView.SelectedNode;
			if (parentNode.TreeView.SelectedNode == node)
			{
				newSelectedNode = node.NextNode;
				if (newSelectedNode == null)
				{
					newSelectedNode = node.PrevNode;
				}
			}
			if (newSelectedNode == null)
			{
				newSelectedNode = parentNode;
			}

			parentNode.TreeView.SelectedNode = null;
			node.BeforeUndoRedoRemove();
			node.Remove();
			parentNode.TreeView.SelectedNode = newSelectedNode;
		}

		/// <summary>
		/// Inserts at the recorded index or appends, then expands the parent and selects the node.
		/// </summary>
		public override void Redo()
		{
			if (nodeIndex >= 0)
			{
				parentNode.Nodes.Insert(nodeIndex, node);
			}
			else
			{
				parentNode.Nodes.Add(node);
			}
			node.AfterUndoRedoInsert();
			parentNode.Expand();

			node.TreeView.SelectedNode = node;
		}

		#endregion
	}

	/// <summary>
	/// Reuses the create operation with its two directions swapped; the base constructor captures
	/// the parent and index while the node is still in the tree.
	/// </summary>
	class UndoRedoDeleteTreeNodeOp : UndoRedoCreateTreeNodeOp
	{
		#region Construction

		public UndoRedoDeleteTreeNodeOp(ExtTreeNode node)
			: base(node.Parent, node)
		{
		}

		#endregion

		#region Public methods

		public override void Undo()
		{
			base.Redo();
		}

		public override void Redo()
		{
			base.Undo();
		}

		#endregion
	}

	class UndoRedoChangePropertyOp : BaseUndoRedoOp
	{
		#region Private and protected members

		PropertyGrid propertyGrid;
		ExtTreeNode node;

		string propertyPath;
		List<object> data;

		#endregion

		#region Construction

		/// <summary>
		/// Stores node.UndoRedoData as it is at construction. The grid item is recorded as a path
		/// so it can be looked up again later.
		/// </summary>
		public UndoRedoChangePropertyOp(PropertyGrid propertyGrid, GridItem propertyGridItem, ExtTreeNode node)
		{
			this.propertyGrid = propertyGrid;
			this.propertyPath = PropHelper.GetGridItemPath(propertyGridItem);
			this.node = node;
			this.data = node.UndoRedoData;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Swaps the stored snapshot with the node's current data, so repeating the call toggles
		/// between the two states; this is why Redo simply calls Undo.
		/// </summary>
		public override void Undo()
		{
			List<object> temp = node.UndoRedoData;
			node.UndoRedoData = data;
			this.data = temp;

			if (node.TreeView.SelectedNode != node)
			{
				node.TreeView.SelectedNode = node;
			}
			else
			{
				node.UpdateProperties();
			}

			// select the old grid item
			GridItem targetItem = PropHelper.GetGridItem(propertyGrid, propertyPath);
			if (targetItem != null)
			{
				propertyGrid.SelectedGridItem = targetItem;
			}
		}

		public override void Redo()
		{
			this.Undo();
		}

		#endregion
	}

	#endregion
}
