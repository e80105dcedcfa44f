/*
 * Abstract base for tree nodes that stand for data objects and show them in a shared PropertyGrid.
 * Subclasses supply the icon, text and data through abstract methods, and Update pulls these into
 * the node, optionally down the whole subtree. Data moves in and out as lists of objects.
 * GetDataObjects and SetDataObjects back the undo/redo data, while ExternalDataObject and
 * ClipboardDataObject wrap just the first self data object. Each instance receives a sequential ID
 * from a static counter.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Zenledor.PointEditors
{
    internal abstract class ExtTreeNode : TreeNode
    {
        /// <summary>
        /// Shared by all instances. The constructor increments it before reading it, so the first
        /// ID is 1.
        /// </summary>
        static private int _IDCounter;
        int _ID;
        protected PropertyGrid propertyGrid;

        protected abstract int GetImageIndex();

        protected abstract string GetText();

        public abstract List<object> GetSelfDataObjects();

        public ExtTreeNode(PropertyGrid propertyGrid)
        {
            this.propertyGrid = propertyGrid;
            _ID = ++_IDCounter;
        }

        /// <summary>
        /// Identifier 
        /// </summary>
        public int ID { get { return _ID; } }

        /// <summary>
        /// Hides TreeNode.Parent. Returns null when there is no parent or the parent is not an
        /// ExtTreeNode.
        /// </summary>
        public ExtTreeNode Parent { get { return base.Parent as ExtTreeNode; } }

        protected virtual Font GetFont() 
        {
            // Null when the node is not in a tree; a null NodeFont makes the node fall back to the
            // tree's font.
            return (TreeView != null) ? TreeView.Font : null;
        }

        /// <summary>
        /// A new Font object is created on every access of this property and of HighlightedFont.
        /// </summary>
        protected virtual Font RegularFont { get { return new Font(TreeView.Font, FontStyle.Regular); } }

        protected virtual Font HighlightedFont { get { return new Font(TreeView.Font, FontStyle.Bold); } }

        public virtual bool CheckRemove()
        {
            return true;
        }

        public virtual void BeforeUndoRedoRemove()
        {
        }

        public virtual void AfterUndoRedoInsert()
        {
        }

        public void UpdateProperties()
        {
            // Refreshes the grid's current selected object from the node's data, then redraws the
            // grid. Requires a non-null propertyGrid.
            UpdateProperties(propertyGrid.SelectedObject);
            propertyGrid.Refresh();
        }

        public abstract void ShowProperties();

        public abstract void UpdateProperties(object propertyObject);

        public abstract void ApplyProperties();

        /// <summary>
        /// By default only this node's own objects; it is virtual, so subclasses can return more.
        /// </summary>
        public virtual List<object> GetDataObjects()
        {
            return GetSelfDataObjects();
        }

        public virtual void SetDataObjects(List<object> data)
        {
            SetSelfDataObjects(data);
        }

        public abstract void SetSelfDataObjects(List<object> data);

        public virtual void AfterSetExternalDataObject()
        {
            // The default only forwards the call to child nodes, so every node in the subtree gets
            // to react.
            foreach (ExtTreeNode child in Nodes)
                if (child != null)
                    child.AfterSetExternalDataObject();
        }

        public virtual object ExternalDataObject
        {
            get
            {
                // The getter returns the first self data object, or null when there are none. The
                // setter replaces the node's data with a one-item list holding the value.
                List<object> array = GetSelfDataObjects();
                if (array.Count > 0) return array[0];
                return null;
            }
            set
            {
                List<object> data = new List<object>();
                data.Add(value);
                SetSelfDataObjects(data);
            }
        }

        public virtual List<object> UndoRedoData
        {
            get { return GetDataObjects(); }
            set { SetDataObjects(value); }
        }

        public virtual object ClipboardDataObject
        {
            get
            {
                List<object> array = GetSelfDataObjects();
                if (array.Count > 0) return array[0];
                return null;
            }
            set
            {
                List<object> data = new List<object>();
                data.Add(value);
                SetSelfDataObjects(data);
            }
        }

        public void Update()
        {
            Update(false);
        }

        public void Update(bool childs)
        {
            TreeView tree = TreeView;
            // BeginUpdate and EndUpdate suspend repainting while the image, text and font change.
            // When childs is true, each child nests its own pair inside this one.
            if (tree != null) tree.BeginUpdate();
            ImageIndex = GetImageIndex();
            // The same icon is used whether or not the node is selected.
            SelectedImageIndex = ImageIndex;
            Text = GetText();
            NodeFont = GetFont();
            if (childs)
            {
                foreach (ExtTreeNode child in Nodes)
                    child.Update(childs);
            }
            if (tree != null) tree.EndUpdate();
        }

        /// <summary>
        /// True only when checkedNode is parentNode itself or its direct child; grandchildren give
        /// false. A null checkedNode gives false.
        /// </summary>
        public static bool CheckNodeEqOrChild(TreeNode checkedNode, TreeNode parentNode)
        {
            if (checkedNode == null) return false;
            if (checkedNode == parentNode) return true;
            if (checkedNode.Parent == parentNode) return true;
            return false;
        }

    }
}
