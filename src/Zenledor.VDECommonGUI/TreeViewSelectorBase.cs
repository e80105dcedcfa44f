/*
 * A reusable popup form lets the user pick a node from a tree that fills it, exposed through the
 * TreeView property. The constructor is internal, so only code in this assembly can create or
 * derive from it. InitializeComponent wires the tree's click and key-press events to virtual
 * handlers that are empty here, so subclasses supply the commit behaviour, while the base form
 * handles only hover, closing and loss of focus.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Zenledor.VDECommonGUI
{
    /// <summary>
    /// Borderless tool window hosting a tree. Closing, deactivating or leaving only hides it, so
    /// the same instance can be shown again.
    /// </summary>
    public class TreeViewSelectorBase : Form
    {
        internal TreeViewSelectorBase()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// When true, nodes with children cannot be committed; only leaves can.
        /// </summary>
        public bool OnlyEndNodesClickable = true;

        public TreeView TreeView
        {
            get { return treView; }
        }

        #endregion //Properties


        #region Event handlers

        private void treView_MouseMove(object sender, MouseEventArgs e)
        {
            // Hovering selects the node under the pointer, so Enter commits the hovered node.
            // Empty space clears the selection.
            treView.SelectedNode = treView.GetNodeAt(e.Location);
        }

        private void TreeViewSelector_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling a user close keeps the form alive for reuse.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                // Hiding keeps the tree and its nodes, so the next Show displays the same content.
                Hide();
            }
        }

        /// <summary>
        /// Does nothing here; subclasses override it to commit a node.
        /// </summary>
        protected virtual void treView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        /// <summary>
        /// Wired to the tree's KeyPress and empty here, so subclasses override it to react to keys
        /// typed in the tree.
        /// </summary>
        protected virtual void treView_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            // Clicking another window deactivates this one, so the popup disappears like a
            // dropdown.
            Hide();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            Hide();
        }

        #endregion  //Event handlers


        #region Designer generated stuff

        private IContainer components = null;
        protected TreeView treView;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// StartPosition is Manual, so callers must set Location before showing the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.treView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // treView
            // 
            this.treView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treView.Location = new System.Drawing.Point(0, 0);
            this.treView.Name = "treView";
            this.treView.Size = new System.Drawing.Size(132, 101);
            this.treView.TabIndex = 0;
            this.treView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treView_MouseMove);
            this.treView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.treView_KeyPress);
            this.treView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treView_NodeMouseClick);
            // 
            // TreeViewSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(132, 101);
            this.ControlBox = false;
            this.Controls.Add(this.treView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(32, 32);
            this.Name = "TreeViewSelector";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TreeViewSelector_FormClosing);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
