/*
 * Shows FormMessageBoxEx modally and returns the index of the pressed button, or -1 when the
 * dialog was closed through CancelFlag. Parameters carries both inputs and results, and the Btns_
 * properties supply localized caption arrays.
 */
using System.Windows.Forms;

namespace Zenledor.RBDatabaseProcessor
{
    internal class MessageBoxEx
    {
        /// <summary>
        /// ButtonIndex is both input and output: before showing it picks the focused button, and an
        /// out-of-range value means none; afterwards it holds the pressed index. A CancelFlag below
        /// zero keeps the polling timer off.
        /// </summary>
        public class Parameters
        {
            // Window text
            public string Text = null;

            // Window caption
            public string Caption = null;

            // Array with buttons captions
            public string[] Buttons = null;

            // Default button index
            public int ButtonIndex = -1;

            // Checkbox text (null - no checkbox);
            public string CheckBox = null;

            // Checkbox status
            public bool CheckBoxChecked = false;

            // Window icon
            public MessageBoxIcon Icon = MessageBoxIcon.Exclamation;

            // Cancelling flag
            public int CancelFlag = -1;
        }

        /// <summary>
        /// Each getter builds a new array, with captions looked up by key through
        /// ResourceLoaderStr.
        /// </summary>
        public static string[] Btns_OK { get { 
            return new string[] { ResourceLoaderStr.GetString("OK") }; }}
        public static string[] Btns_YesNo { get {
            return new string[] { ResourceLoaderStr.GetString("Yes"), 
                                    ResourceLoaderStr.GetString("No")}; }}
        public static string[] Btns_YesNoCancel { get {
            return new string[] { ResourceLoaderStr.GetString("Yes"), 
                                  ResourceLoaderStr.GetString("No"),
                                  ResourceLoaderStr.GetString("Cancel")}; }}
        public static string[] Btns_Close { get {
            return new string[] { ResourceLoaderStr.GetString("Close")}; }}


        public static int Show(Control Owner, Parameters Params)
        {
            FormMessageBoxEx frm = new FormMessageBoxEx(Params);
            frm.ShowDialog(Owner);
            // Reassigning the cursor and calling Update after the modal loop ends reapply the
            // owner's cursor and repaint it at once; Owner must not be null here.
            Owner.Cursor = Owner.Cursor;
            Owner.Update();
            return Params.ButtonIndex;
        }


        /// <summary>
        /// This overload keeps the defaults of ButtonIndex -1, no checkbox and CancelFlag -1, so no
        /// button starts focused and only a button click can close the dialog.
        /// </summary>
        public static int Show(Control owner, string text, string caption,
                               string[] buttons, MessageBoxIcon icon)
        {
            Parameters Params = new Parameters();

            Params.Text = text;
            Params.Caption = caption;
            Params.Buttons = buttons;
            Params.Icon = icon;

            return Show(owner, Params);
        }
    }
}
