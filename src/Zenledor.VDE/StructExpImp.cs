/*
 * Exports and imports the database structure as an XML file, using file dialogs owned by the main
 * form and the shared connection controller of MainForm. Export asks for a target path and passes
 * it to the export/import controller. Import asks for a source file and checks its signature,
 * version, unit notation and locale in that order. It may ask to confirm upgrading older data,
 * then imports and updates the database when the data is older. Each path ends with an event log
 * icon refresh and a finishing message.
 */
using System;
using System.Text;
using Zenledor.VDEDBConfigController;
using Zenledor.VDEDatabaseStructXml;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDECommon;
using Zenledor.DomainObjects;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    internal static class StructExpImp
    {
        public static void ExportStructureNode(StructNode node)
        {
            // Update paints any pending invalid areas of the main form now, so it is redrawn
            // before the modal dialog or the long export runs.
            MainForm.TheForm.Update();

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = ResourceLoaderStr.GetString("StructExpImp_ExportTitle");
            dialog.Filter = ResourceLoaderStr.GetString("StructExpImp_FileDialogFilter");
            dialog.DefaultExt = "xml";
            // The node name is the suggested file name, and DefaultExt adds ".xml" when the user
            // types no extension.
            dialog.FileName = node.NodeName;
            dialog.OverwritePrompt = true;
            dialog.ValidateNames = true;
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog(MainForm.TheForm) != DialogResult.OK)
                return;
            
            MainForm.TheForm.Update();

            VDEExportImportDBStructController expImp = new VDEExportImportDBStructController(
                                                      MainForm.CurConnectController);

            // Only a DatabaseNode leads to an export call. The icon refresh and the finished
            // message follow either way.
            if (node is DatabaseNode)
            {
                expImp.ExportDatabase(dialog.FileName);
            }

            MainForm.UpdateEventLogIcon();

            // The node name and the chosen path are the first and second format arguments.
            MessageBox.Show(MainForm.TheForm,
                String.Format(
                   ResourceLoaderStr.GetString("StructExpImp_ExportFinished"),
                   node.NodeName,
                   dialog.FileName),
                ResourceLoaderStr.GetString("StructExpImp_ExportTitle"),
                MessageBoxButtons.OK, MessageBoxIcon.Information);

            MainForm.TheForm.Update();
        }

        /// <summary>
        /// Returns true only after the import steps have run. It returns false on cancel, on any
        /// failed check, or when the user answers No.
        /// </summary>
        public static bool ImportStructureForNode(StructNode node)
        {
            MainForm.TheForm.Update();

            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = ResourceLoaderStr.GetString("StructExpImp_ImportTitle"); ;
            dialog.Filter = ResourceLoaderStr.GetString("StructExpImp_FileDialogFilter");
            dialog.DefaultExt = "xml";
            dialog.CheckFileExists = true;
            dialog.CheckPathExists = true;
            dialog.Multiselect = false;
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog(MainForm.TheForm) != DialogResult.OK)
                return false;

            MainForm.TheForm.Update();

            DatabaseStructureXmlFileChecker checker = new DatabaseStructureXmlFileChecker(dialog.FileName);
            // The open database's version is read here for the version check below.
            Database db = MainForm.TheForm.CurrentDBRootNode.DatabaseProperties;

            // The signature is checked before anything else, so a file of another kind is rejected
            // before its version or notation is read.
            if (!checker.CheckSignature("VD-Expert"))
            {
                MessageBox.Show(MainForm.TheForm, 
                    ResourceLoaderStr.GetString("StructExpImp_Import_BadFile"),
                    ResourceLoaderStr.GetString("StructExpImp_ImportTitle"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (!checker.CheckVersion(db.Version))
            {
                MessageBox.Show(MainForm.TheForm,
                    ResourceLoaderStr.GetString("StructExpImp_Import_DBVersionError"),
                    ResourceLoaderStr.GetString("StructExpImp_ImportTitle"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // The notation from the current units tables must match the one recorded in the file.
            if (!checker.CheckCalcNotation(ModeWindow1DB.RefTable.UnitsTables.GetCurrentNotation()))
            {
                MessageBox.Show(MainForm.TheForm,
                    ResourceLoaderStr.GetString("StructExpImp_Import_NotationError"),
                    ResourceLoaderStr.GetString("StructExpImp_ImportTitle"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // A locale mismatch is only a warning: the user may go on with Yes, while No stops the
            // import.
            if (!checker.CheckLocale(System.Windows.Forms.Application.CurrentCulture.LCID))
            {
                if (DialogResult.Yes != MessageBox.Show(MainForm.TheForm,
                    ResourceLoaderStr.GetString("StructExpImp_Import_LocaleWarning"),
                    ResourceLoaderStr.GetString("StructExpImp_ImportTitle"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    return false;
            }

            // A file whose version is below CommonConstants.MaxDBVersionToUpdateXML needs its data
            // updated after import, and the user must agree first.
            bool UpdateXMLDBVersion = checker.Version < CommonConstants.MaxDBVersionToUpdateXML;
            if (UpdateXMLDBVersion)
            {
                if (DialogResult.Yes != MessageBox.Show(MainForm.TheForm,
                        ResourceLoaderStr.GetString("StructExpImp_Need_Update_XML_DB_Data_Warning"),
                        ResourceLoaderStr.GetString("StructExpImp_Need_Update_XML_DB_Data_Title"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        return false;
            }


            VDEExportImportDBStructController expImp = new VDEExportImportDBStructController(
                        MainForm.CurConnectController);

            if (node is DatabaseNode)
            {
                expImp.ImportDatabase(dialog.FileName);
            }

            // For older data, the database version is first lowered to the file's version and then
            // UpdateDB runs on the current database, in that order.
            if (UpdateXMLDBVersion)
            {
                MainForm.CurConnectController.DecreaseDBVersion(checker.Version);
                MainForm.CurConnectController.UpdateDB(MainForm.TheForm.CurDatabaseName);
            }

            MainForm.UpdateEventLogIcon();

            MessageBox.Show(MainForm.TheForm,
                String.Format(
                    ResourceLoaderStr.GetString("StructExpImp_ImportFinished"),
                    dialog.FileName),
                ResourceLoaderStr.GetString("StructExpImp_ImportTitle"),
                MessageBoxButtons.OK, MessageBoxIcon.Information);

            MainForm.TheForm.Update();

            return true;
        }

        /// <summary>
        /// Whole-structure import is allowed only when the remote database reports itself empty.
        /// Any exception from that check leaves the result false.
        /// </summary>
        public static bool CanImportAllDatabaseStructure()
        {
            bool result = false;

            try
            {
                result = MainForm.CurConnectController.RemoteType.IsDBEmpty();
            }
            catch
            { }

            return result;
        }
    }
}
