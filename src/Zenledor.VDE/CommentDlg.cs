/*
 * Dialog with a multi-line comment box plus OK and Cancel buttons; after the designer layout, the
 * constructor replaces the label and button captions with localized resource strings.
 */
using System.Text;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Form that allows editing path comments 
    /// </summary>
    partial class CommentDlg : Form
    {
        public CommentDlg()
        {
            InitializeComponent();
            if (DesignMode == false)
            {

                // localization
                lblComment.Text = ResourceLoaderStr.GetString("CommentText") + ":";
                butOK.Text = ResourceLoaderStr.GetString("butOKText");
                butCancel.Text = ResourceLoaderStr.GetString("butCancelText");
                
            }
        }
    }
}
