using System;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Shows main text plus extra text, but only the main text is offered for label editing.
    /// </summary>
    internal class CustomEditTreeNode : TreeNode
    {
        string m_MainText;
        string m_AddText;
        bool m_Editing;


        public void SetText(string text, string addText)
        {
            m_MainText = text;
            m_AddText = addText;

            // Joined by one space. An empty addText still leaves a trailing space.
            Text = m_MainText + " " + m_AddText;
        }

        public bool BeginEditLabel()
        {
            // we are already editing just return
            if (m_Editing || IsEditing)
                return true;

            // this is so that the "box" around the text doesn't contain our add on text
            Text = m_MainText;

            // set the editing property so we know we've modified it
            m_Editing = true;

            // NOTE: the BeginEdit() operation of the TreeView will seize
            // the Windows message pump until the editing is complete.  However, this
            // procedure is called BEFORE the editing is invoked.  So, instead we should
            // invoke this update routine in a delegate so that the update will run asynchronously
            TreeView.BeginInvoke(new EventHandler(BeginEditHandler));

            // return false so that the BeginEdit will still occur
            return false;
        }

        public void EndEditLabel()
        {
            // The flag is reset first, so a new edit can start while the restore is still queued.
            m_Editing = false;
            TreeView.BeginInvoke(new EventHandler(EndEditHandler));
        }

        public void BeginEditHandler(object sender, EventArgs e)
        {
            BeginEdit();
        }

        public void EndEditHandler(object sender, System.EventArgs e)
        {
            // record what they typed
            m_MainText = Text;
            // put the text back into the TreeView
            Text = m_MainText + " " + m_AddText;
        }
    }
}
