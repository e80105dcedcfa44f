/*
 * Implements IUIService for a PropertyGrid and uses the grid as the owner of dialogs. ShowDialog
 * shows a form modally over the grid, except for the grid's internal error dialog. For that
 * dialog, it reads the details text by reflection and shows it as a warning message box instead.
 * Most other members do nothing or return false or Cancel, so error and message calls made through
 * this service show nothing. Styles returns a Hashtable that starts empty and is never filled
 * here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Globalization;

namespace Zenledor.PointEditors
{
    internal class PropertyGridUIService : IUIService
    {
        private PropertyGrid propertyGrid;
        private IDictionary styles;

        internal PropertyGridUIService(PropertyGrid grid)
        {
            propertyGrid = grid;
            styles = new Hashtable();
        }

        public bool CanShowComponentEditor(object component)
        {
            return false;
        }

        public IWin32Window GetDialogOwnerWindow()
        {
            return propertyGrid;
        }

        public void SetUIDirty()
        {
        }

        public bool ShowComponentEditor(object component, IWin32Window parent)
        {
            return false;
        }

        public DialogResult ShowDialog(Form form)
        {
            if (form != null)
            {
                // Work around WinForms bug: PropertyGrid calls ShowError(...) when inplace editor value
                // gets rejected, although there is no genereated exception (e.g. because of Editor * TypeConverter)
                // so we need to check if the form is of a special type and simply do another kind of MessageBox for
                // displaying our error message.
                if (String.Compare(form.GetType().FullName, "System.Windows.Forms.PropertyGridInternal.GridErrorDlg", true, CultureInfo.InvariantCulture) == 0)
                {
                    // "details" is read as a non-public instance field; if that field is missing
                    // or is not a TextBox, nothing is shown.
                    FieldInfo fi = form.GetType().GetField("details", BindingFlags.Instance | BindingFlags.NonPublic);

                    if (fi != null)
                    {
                        TextBox message = fi.GetValue(form) as TextBox;

                        if (message != null)
                            MessageBox.Show(propertyGrid, message.Text, ResourceLoaderStr.GetString("WarningUserErrCaption"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                    return form.ShowDialog(propertyGrid);
            }
            // The error-dialog path also ends here and returns Cancel after its message box, and a
            // null form returns Cancel too.
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Discards the error without showing it.
        /// </summary>
        public void ShowError(Exception ex, string message)
        {
        }

        public void ShowError(Exception ex)
        {
        }

        public void ShowError(string message)
        {
        }

        public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons)
        {
            // Returns Cancel without showing anything, whatever buttons are requested.
            return DialogResult.Cancel;
        }

        public void ShowMessage(string message, string caption)
        {
        }

        public void ShowMessage(string message)
        {
        }

        public bool ShowToolWindow(Guid toolWindow)
        {
            return false;
        }

        public IDictionary Styles
        {
            get { return styles; }
        }
    }
}
