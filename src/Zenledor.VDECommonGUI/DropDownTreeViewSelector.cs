/*
 * Replaces a ComboBox's own drop-down list with this tree window. AttachToComboBox shrinks the
 * combo's drop-down height to 1 and hooks its DropDown event. When the combo is opened, the
 * handler closes the native list, places this window directly below the combo, preselects the node
 * whose text matches the combo, and shows the window. A left click on a node, or Enter, writes the
 * node's text back into the combo and hides the window; Escape hides it without changing the
 * combo. Committing works only after a combo has been attached.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;


namespace Zenledor.VDECommonGUI
{
    public class DropDownTreeViewSelector : TreeViewSelectorBase
    {
        #region Constructor, Initialization

        public DropDownTreeViewSelector()
        {
            InitializeComponent();
        }

        public DropDownTreeViewSelector(int initialDropDownCount)
            : this()
        {
            // The height fits the requested number of rows plus 10 pixels; for example, ItemHeight
            // 16 and 10 rows gives 170.
            this.Height = treView.ItemHeight * initialDropDownCount + 10;
        }

        #endregion //Constructor, Initialization

        #region Public interface

        /// <summary>
        /// When true, a commit replaces the combo's items with the single chosen text and selects
        /// it. When false, only the combo's Text is set and its items stay as they are.
        /// </summary>
        public bool ClearItemsAfterSelect
        {
            get { return m_ClearItemsAfterSelect; }
            set { m_ClearItemsAfterSelect = value; }
        }
        #endregion //Public interface

        #region Implementation

        ComboBox m_ComboBox = null;
        bool m_ClearItemsAfterSelect = false;
        /// <summary>
        /// Holds the combo's drop-down height from before attachment, so it can be restored when
        /// the combo is detached.
        /// </summary>
        int m_ComboBoxDropDownOldHeight;

        private void ComboBoxDropDown(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            // Closes the native list at once, so only this window appears.
            cb.DroppedDown = false;
            // Point (0, Height) is the combo's bottom-left corner; converting it to screen
            // coordinates places the window just under the combo.
            this.Location = cb.PointToScreen(new Point(0, cb.Height));
            
            
            // Runs only when the combo has a selected item; otherwise the tree keeps whatever node
            // was selected last time.
            if (cb.SelectedIndex != -1)
            {
                TreeNode node = FindNodeByText(treView.Nodes, cb.Text);

                if(node != null)
                {
                treView.SelectedNode = node;
                treView.SelectedNode.EnsureVisible();
                }
                else
                {
                    treView.SelectedNode = null;
                }

            }
            
            

            Show();
        }

        /// <summary>
        /// Searches depth-first in pre-order: each node is tested before its children, and a whole
        /// earlier subtree is searched before the next sibling. Text must match exactly, and the
        /// first match wins. Returns null when no node matches or the collection is empty.
        /// </summary>
        private static TreeNode FindNodeByText(TreeNodeCollection nodes, string text)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                TreeNode node = nodes[i];
                if (node.Text == text)
                    return node;
                TreeNode childNode = FindNodeByText(node.Nodes, text);
                if (childNode != null)
                    return childNode;
            }
            return null;
        }


        private void CommitNodeToComboboxAndHideForm()
        {
            TreeNode selectedNode = treView.SelectedNode;
            if (selectedNode == null)
                return;
            // With OnlyEndNodesClickable set, a node that has children is ignored and the window
            // stays open.
            if (OnlyEndNodesClickable && selectedNode.Nodes.Count != 0)
                return;
            if (ClearItemsAfterSelect)
            {
                m_ComboBox.Items.Clear();
                m_ComboBox.Items.Add(selectedNode.Text);
                m_ComboBox.SelectedIndex = 0;
            }
            else
            {
                m_ComboBox.Text = selectedNode.Text;
            }
            Hide();
        }

        protected override void treView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Clicks left of the node's text bounds, such as on the expand glyph, are ignored, so
            // expanding or collapsing a branch does not commit it.
            if (e.Button == MouseButtons.Left && e.X >= e.Node.Bounds.Left)
            {
                if (!ReferenceEquals(treView.SelectedNode, e.Node))
                    treView.SelectedNode = e.Node;
                CommitNodeToComboboxAndHideForm();
            }
        }

        protected override void treView_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                CommitNodeToComboboxAndHideForm();
                return;
            }
            // Character 27 is Escape.
            if (e.KeyChar == (char)27)
            {
                this.Hide();
            }
        }

        #endregion  //Implementation

        #region Public interface

        public void AttachToComboBox(ComboBox comboBox)
        {
            // Detaches the previous combo: its drop-down height is restored and the handler is
            // unhooked.
            if (m_ComboBox != null)
            {
                m_ComboBox.DropDownHeight = m_ComboBoxDropDownOldHeight;
                m_ComboBox.DropDown -= new System.EventHandler(this.ComboBoxDropDown);
            }

            // Passing null only undoes the previous attachment.
            if (comboBox != null)
            {
                m_ComboBox = comboBox;
                m_ComboBoxDropDownOldHeight = comboBox.DropDownHeight;
                // A height of 1 keeps the native list nearly invisible during the moment before
                // the DropDown handler closes it.
                m_ComboBox.DropDownHeight = 1;
                m_ComboBox.DropDown += new System.EventHandler(this.ComboBoxDropDown);
                // The window is widened to at least the combo's width and is never made narrower.
                if (m_ComboBox.Width > this.Width)
                {
                    this.Width = m_ComboBox.Width;
                }
            }
        }

        #endregion //Public interface

        #region Designer generated stuff
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // treView
            // 
            this.treView.LineColor = System.Drawing.Color.Black;
            this.treView.Size = new System.Drawing.Size(132, 192);
            // 
            // DropDownTreeViewSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(132, 192);
            this.Name = "DropDownTreeViewSelector";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
