/*
 * A popup tree window that passes the chosen node to a callback supplied by the caller and shows
 * an optional action button at the bottom. A node click or Enter hands the selected node to
 * TreeNodeClickHandler, and the handler's return value decides whether the window closes. The
 * action button calls ButtonClickHandler and then always hides the window, and Escape hides it.
 * TreeNodeClickHandler must be set before a node can be committed, and ButtonClickHandler must be
 * set before the button is clicked.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;


namespace Zenledor.VDECommonGUI
{
    public class PopupTreeViewSelector : TreeViewSelectorBase
    {
        public PopupTreeViewSelector()
        {
            InitializeComponent();
        }

        #region Implementation

        TreeNodeClickDelegate m_treeNodeClick = null;
        ButtonClickDelegate m_buttonClick = null;

        private void CommitNodeAndHideForm()
        {
            TreeNode selectedNode = this.treView.SelectedNode;
            if (selectedNode == null)
                return;
            if (OnlyEndNodesClickable && selectedNode.Nodes.Count != 0)
                return;

            // When the callback returns false, the window stays open, for example so the caller
            // can reject a node.
            if (m_treeNodeClick(selectedNode))
            {
                Hide();
            }
        }

        #endregion  //Implementation

        #region Event handlers

        private void butAction_Click(object sender, EventArgs e)
        {
            m_buttonClick();
            Hide();
        }

        protected override void treView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The click area starts one image width left of the text bounds, so a click on the
            // node's icon also counts. For example, with Bounds.Left 40 and 16-pixel images,
            // clicks from x = 24 are accepted.
            int nodeLeft = e.Node.Bounds.Left;
            if (e.Node.TreeView.ImageList != null)
                nodeLeft -= e.Node.TreeView.ImageList.ImageSize.Width;

            if (e.Button == MouseButtons.Left && e.X >= nodeLeft)
            {
                if (!ReferenceEquals(treView.SelectedNode, e.Node))
                    treView.SelectedNode = e.Node;
                CommitNodeAndHideForm();
            }
        }

        protected override void treView_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                CommitNodeAndHideForm();
                return;
            }
            if (e.KeyChar == (char)27)
            {
                Hide();
            }
        }

        #endregion  //Event handlers

        #region Public interface

        /// <summary>
        /// The handler returns true to close the window after a node is committed.
        /// </summary>
        public delegate bool TreeNodeClickDelegate(TreeNode treeNode);

        public delegate void ButtonClickDelegate();


        public TreeNodeClickDelegate TreeNodeClickHandler
        {
            set { m_treeNodeClick = value; }
        }

        public ButtonClickDelegate ButtonClickHandler
        {
            set { m_buttonClick = value; }
        }


        /// <summary>
        /// Shows or hides the bottom-docked panel that holds the action button.
        /// </summary>
        public bool ButtonVisible
        {
            set { panButton.Visible = value; }
        }

        public string ButtonText
        {
            set { butAction.Text = value; }
        }

        #endregion //Public interface


        #region Designer generated stuff
        private IContainer components = null;
        private Panel panButton;
        private Button butAction;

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
            this.panButton = new System.Windows.Forms.Panel();
            this.butAction = new System.Windows.Forms.Button();
            this.panButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // treView
            // 
            this.treView.LineColor = System.Drawing.Color.Black;
            this.treView.Size = new System.Drawing.Size(133, 179);
            // 
            // panButton
            // 
            this.panButton.Controls.Add(this.butAction);
            this.panButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panButton.Location = new System.Drawing.Point(0, 179);
            this.panButton.Name = "panButton";
            this.panButton.Size = new System.Drawing.Size(133, 25);
            this.panButton.TabIndex = 1;
            // 
            // butAction
            // 
            this.butAction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.butAction.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butAction.Location = new System.Drawing.Point(0, 0);
            this.butAction.Name = "butAction";
            this.butAction.Size = new System.Drawing.Size(133, 25);
            this.butAction.TabIndex = 0;
            this.butAction.Text = "Action";
            this.butAction.UseVisualStyleBackColor = true;
            this.butAction.Click += new System.EventHandler(this.butAction_Click);
            // 
            // PopupTreeViewSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(133, 204);
            this.Controls.Add(this.panButton);
            this.Name = "PopupTreeViewSelector";
            this.Controls.SetChildIndex(this.panButton, 0);
            this.Controls.SetChildIndex(this.treView, 0);
            this.panButton.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
