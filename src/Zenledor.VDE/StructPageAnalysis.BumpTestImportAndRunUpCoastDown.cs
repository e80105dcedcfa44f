/*
 * Handles four menu commands on the analysis structure page: importing bump test files, importing
 * APF run-up/coast-down files, and exporting APF run-up/coast-down point data, each paired with an
 * _Update handler that sets the command's visibility and enabled state. Both imports follow one
 * path: pick files, validate names, hand them to an import controller, refresh the event log icon,
 * tree icons, tree and page, then show the per-file results. The export resolves the selected tree
 * node into a shop or machine identifier plus candidate points, drawn from device APF points and
 * from identifiers stored in m_apfShopMachinePointIDs, lets the user pick points and a
 * destination, and passes them to an export controller. The export's enabled state is computed
 * from the same node kinds and the same dictionary, so the two methods must change together.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using Zenledor.AstdGUITools;

using Zenledor.DomainObjects;

using Zenledor.VDEAppControllers;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommonGUI;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDERealtime;
using Zenledor.VDETrendCorrelations;
namespace Zenledor.VDE
{
  internal partial class StructPageAnalysis : StructPage
 {

    #region Command Handling
    // FileBumpTestImport_Execute
    private void FileBumpTestImport_Execute(Command cmd)
    {
      // The dialog does not require the chosen files or path to exist, and several files can be
      // picked for one import; validity is checked afterwards by CheckFileNamesValidity.
      OpenFileDialog openFileDlg = new OpenFileDialog();
      openFileDlg.CheckFileExists = false;
      openFileDlg.CheckPathExists = false;
      openFileDlg.Multiselect = true;
      openFileDlg.Title = ResourceLoaderStr.GetString("BumpTestFileImport_Title");
      openFileDlg.Filter = ResourceLoaderStr.GetString("BumpTestFileImport_Filter");

      // Cancelling leaves the page unchanged: nothing is imported and no refresh runs.
      if (openFileDlg.ShowDialog(this)
          != DialogResult.OK
          )
        return;

      try
      {
        List<string> fileNames;
        // Reading FileNames is wrapped on its own so a failure shows a warning and returns,
        // instead of reaching the outer handler, which only catches VDException.
        try
        {
          fileNames = new List<string>(openFileDlg.FileNames);
        }
        catch
        {
          MessageBox.Show(this,
                  ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityText"),
                  ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityCaption"),
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Warning);
          return;
        }
        // A false result aborts the import before any controller is created.
        if (!CheckFileNamesValidity(fileNames))
          return;

        VDEImportBumpTestFilesController con = new VDEImportBumpTestFilesController(MainForm.CurConnectController);
        // The returned list holds the per-file results that ShowImportResult displays at the end.
        List<ImportFileResultDO> res = con.ImportBumpTestFilesData(fileNames, false, InspectionsSource.OATS);
        MainForm.UpdateEventLogIcon();
        // The full path is saved before the icon, tree and page refresh calls that follow; the
        // cast expects the current object to be a StructNode.
        PathToCurrentObject = (CurrentDataObject as StructNode).FullPath;
        UpdateTreeIcons();
        RefreshDataBaseTreeOnDataChanged();
        RefreshDataOnCurrentPage();
        ShowImportResult(openFileDlg.Title
                        , ResourceLoaderStr.GetString("BumpTestFileImport_Finished")
                        , res);
      }

      catch (VDException ex)
      {
        // Only VDException is handled here; any other exception propagates to the caller.
        MainForm.TreatVDException(ex);
      }
    }

    // FileBumpTestImport_Update
    private void FileBumpTestImport_Update(Command cmd)
    {
      // The command is always visible but enabled only when UserRights is non-null and contains
      // "W".
      bool bState = false;
      if (MainForm.TheForm.UserRights != null)
      {
        bState = MainForm.TheForm.UserRights.Contains("W");
      }
      cmd.Visible = true;
      cmd.Enabled = bState;
    }
    // FileAPFRunUpCoastDownExportPoint_Execute
    private void FileAPFRunUpCoastDownExportPoint_Execute(Command cmd)
    {
      try
      {
        List<DeviceAPFPointNode> devices = new List<DeviceAPFPointNode>();
        List<PointNode> pointLst = new List<PointNode>();
        // Guid.Empty means that level was not chosen: only the workshop branch sets the shop ID,
        // and only the other branches set the machine ID.
        Guid curShopID = Guid.Empty;
        Guid curMachinedID = Guid.Empty;
        string machinePath = " ";
        string path = " ";
        string exportFileName;
        // The generated name is the default file name in whichever dialog is shown below.
        exportFileName = GenerateSingleExportZipFileName(MachineEventTypes.APFRunUpCoastDown);
        Guid[] chsPoints;
        // A workshop selection skips point choice entirely: chsPoints stays empty and only a
        // destination file is asked for.
        if (CurrentDataObject is WorkShopNode)
        {
          //机器集
          curShopID = ((StructNode)((WorkShopNode)CurrentDataObject)).Identifier;
          chsPoints = new Guid[] { };
          SaveFileDialog saveFileDialog = new SaveFileDialog();
          saveFileDialog.FileName = exportFileName;
          saveFileDialog.CheckFileExists = false;
          saveFileDialog.CheckPathExists = false;
          saveFileDialog.Title = ResourceLoaderStr.GetString("APFRunUpCoastDownFileExportDlg_Title");
          saveFileDialog.Filter = ResourceLoaderStr.GetString("APFRunUpCoastDownFileImport_Filter");
          if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
          {
            return;
          }
          // FileNames[0] is the single file chosen in the save dialog.
          path = saveFileDialog.FileNames[0];
        }
        else
        {
          // Each branch below records the machine path and identifier and fills devices with
          // device APF points and/or pointLst with points whose identifiers are listed for the
          // machine in m_apfShopMachinePointIDs.
          if (CurrentDataObject is DeviceAPFPointNode)
          {
            //APF点
            DeviceAPFPointNode dap = (DeviceAPFPointNode)CurrentDataObject;
            machinePath = ((StructNode)dap.ParentMachine).FullPath;
            curMachinedID = ((StructNode)ParentMachine(dap)).Identifier;
            // Selecting one APF point still offers all APF points of its machine; the dialog
            // preselects the current one through initpointStr.
            foreach (PointNode d in dap.ParentMachine.DeviceAPFPoints.PointNodes)
              devices.Add((DeviceAPFPointNode)d);
          }
          else if (CurrentDataObject is DeviceAPFPointsNode)
          {
            //APF点集
            DeviceAPFPointsNode dapList = (DeviceAPFPointsNode)CurrentDataObject;
            machinePath = ((StructNode)dapList.ParentMachine).FullPath;
            curMachinedID = ((StructNode)ParentMachine(dapList)).Identifier;
            foreach (PointNode d in dapList.PointNodes)
              devices.Add((DeviceAPFPointNode)d);
          }
          else if (CurrentDataObject is AdditionalDataNode)
          {
            //附加点集
            AdditionalDataNode ados = (AdditionalDataNode)CurrentDataObject;
            machinePath = ((StructNode)ados.ParentMachine).FullPath;
            curMachinedID = ((StructNode)ParentMachine(ados)).Identifier;
            foreach (PointNode d in ados.DeviceAPFPoints.PointNodes)
              devices.Add((DeviceAPFPointNode)d);
          }
          else if (CurrentDataObject is MachineNode)
          {
            //机器
            MachineNode m = (MachineNode)CurrentDataObject;
            machinePath = ((StructNode)m).FullPath;
            curMachinedID = ((StructNode)m).Identifier;
            foreach (PointNode d in m.DeviceAPFPoints.PointNodes)
              devices.Add((DeviceAPFPointNode)d);
            // The dictionary is keyed by workshop identifier and maps machine identifiers to
            // arrays of point identifiers; both lookups must succeed before any point is added.
            if (m_apfShopMachinePointIDs.ContainsKey(((StructNode)m.ParentWorkShop).Identifier))
            {
              Dictionary<Guid, Guid[]> liste = m_apfShopMachinePointIDs[((StructNode)m.ParentWorkShop).Identifier];
              if (liste.ContainsKey(((StructNode)m).Identifier))
              {
                Guid[] eg = liste[((StructNode)m).Identifier];
                // Every point of the machine's elements is kept if its identifier appears in eg;
                // the break stops at the first match, so a point is added at most once even if eg
                // repeats an identifier.
                for (int k1 = 0; k1 < m.MachineElements.Count; k1++)
                {
                  PointsNode pointsNode = m.MachineElements[k1 + 1].ModelElement.Points;
                  foreach (PointNode point in pointsNode.PointNodes)
                  {
                    foreach (Guid id in eg)
                    {
                      if (((StructNode)point).Identifier == id)
                      {
                        pointLst.Add(point);
                        break;
                      }
                    }
                  }
                }
              }
            }
          }
          else if (CurrentDataObject is MachineElementNode)
          {
            //机器部位
            MachineElementNode me = (MachineElementNode)CurrentDataObject;
            machinePath = ((StructNode)me.ParentMachine).FullPath;
            curMachinedID = ((StructNode)me.ParentMachine).Identifier;
            // Unlike the machine branch, only the selected element's points are matched against
            // the machine's identifier list.
            if (m_apfShopMachinePointIDs.ContainsKey(((StructNode)me.ParentMachine.ParentWorkShop).Identifier))
            {
              Dictionary<Guid, Guid[]> liste = m_apfShopMachinePointIDs[((StructNode)me.ParentMachine.ParentWorkShop).Identifier];
              if (liste.ContainsKey(curMachinedID))
              {
                Guid[] eg = liste[curMachinedID];
                PointsNode pointsNode = me.ModelElement.Points;
                foreach (PointNode point in pointsNode.PointNodes)
                {
                  foreach (Guid id in eg)
                  {
                    if (((StructNode)point).Identifier == id)
                    {
                      pointLst.Add(point);
                      break;
                    }
                  }
                }
              }
            }
          }
          else if (CurrentDataObject is PointNode)
          {
            //点
            PointNode point = (PointNode)CurrentDataObject;
            machinePath = ((StructNode)point.ParentMachine).FullPath;
            curMachinedID = ((StructNode)point.ParentMachine).Identifier;
            if (m_apfShopMachinePointIDs.ContainsKey(((StructNode)point.ParentMachine.ParentWorkShop).Identifier))
            {
              Dictionary<Guid, Guid[]> liste = m_apfShopMachinePointIDs[((StructNode)point.ParentMachine.ParentWorkShop).Identifier];
              if (liste.ContainsKey(curMachinedID))
              {
                Guid[] eg = liste[curMachinedID];
                // The whole element containing the selected point is scanned, so other listed
                // points of that element are offered too.
                foreach (PointNode equipPoint in point.ParentMachineElement.Points.PointNodes)
                {
                  foreach (Guid id in eg)
                  {
                    if (((StructNode)equipPoint).Identifier == id)
                    {
                      pointLst.Add(equipPoint);
                      break;
                    }
                  }
                }
              }
            }
          }
          // Display names are "parent name\node name"; pointLst entries come first, then device
          // APF points, in list order, and the index mapping after the dialog relies on that
          // order.
          List<string> tmpLst1 = new List<string>();
          for (int k1 = 0; k1 < pointLst.Count; k1++)
            tmpLst1.Add(((StructNode)pointLst[k1]).ParentNode.NodeName + "\\" + ((StructNode)pointLst[k1]).NodeName);
          for (int k1 = 0; k1 < devices.Count; k1++)
            tmpLst1.Add(((StructNode)devices[k1].ParentMachine.AdditionalDataNode).NodeName + "\\" + ((StructNode)devices[k1]).NodeName);

          //点选择界面
          string initpointStr = "_";
          // "_" is passed when no single point is selected, i.e. for machine, element and
          // point-set selections.
          if (CurrentDataObject is DeviceAPFPointNode)
          {
            initpointStr = ((StructNode)((DeviceAPFPointNode)CurrentDataObject).ParentMachine.AdditionalDataNode).NodeName + "\\" + ((StructNode)((DeviceAPFPointNode)CurrentDataObject)).NodeName;
          }
          else if (CurrentDataObject is PointNode)
          {
            initpointStr = ((PointNode)CurrentDataObject).ParentNode.NodeName + "\\" + ((StructNode)((PointNode)CurrentDataObject)).NodeName;
          }

          // The first argument is true only when a single point is the current selection.
          DlgOrtExportParams dlg = new DlgOrtExportParams((CurrentDataObject is DeviceAPFPointNode || CurrentDataObject is PointNode),
            tmpLst1, initpointStr,
            machinePath, ResourceLoaderStr.GetString("APFRunUpCoastDownFileExportDlg_Title"),
            ResourceLoaderStr.GetString("APFRunUpCoastDownFileImport_Filter"), exportFileName);
          if (dlg.ShowDialog() != DialogResult.OK)
          {
            return;
          }

          // Each chosen name is mapped back by its position in tmpLst1; with three listed points
          // and two devices, index 1 gives pointLst[1] and index 4 gives devices[4 - 3] =
          // devices[1]. Duplicate display names resolve to the first entry.
          chsPoints = new Guid[dlg.m_ChoosedPointsNames.Count];
          for (int i = 0; i < dlg.m_ChoosedPointsNames.Count; i++)
          {
            int ind = tmpLst1.IndexOf(dlg.m_ChoosedPointsNames[i]);
            if (ind < pointLst.Count)
            {
              chsPoints[i] = ((StructNode)pointLst[ind]).Identifier;
            }
            else
            {
              chsPoints[i] = ((StructNode)devices[(ind - pointLst.Count)]).Identifier;
            }
          }
          // For non-workshop selections the destination comes from the point dialog, not a
          // separate save dialog.
          path = dlg.Destination;
        }

        VDEAppControllers.ExportAPFRunUpCoastDownPointsController APFRunUpCoastDownExport = new ExportAPFRunUpCoastDownPointsController(MainForm.CurConnectController);
        // Exports as CSV packed into a zip at path, with ExportRange.WithoutRestriction and
        // DateTime.Now for both date arguments.
        List<SQL2FileTransferTaskDO> ress = APFRunUpCoastDownExport.ExportAPFRunUpCoastDownPointsData(
          curShopID, curMachinedID, chsPoints,
          ExportDataFormat.Csv, ExportRange.WithoutRestriction, DateTime.Now, DateTime.Now, ExportStorageOption.UseZip, false, path);
        MainForm.UpdateEventLogIcon();
        // A warning with the error text is shown if any returned task reports errors, otherwise
        // the success text; a null result counts as no errors.
        bool bAnyErrors = false;
        if (ress != null)
        {
          foreach (SQL2FileTransferTaskDO taskObj in ress)
          {
            if (taskObj.AnyErrors)
            {
              bAnyErrors = true;
              break;
            }
          }
        }

        VdeMessageBox.Show(this, ResourceLoaderStr.GetString("APFRunUpCoastDownFileExport_Finished"),
          ResourceLoaderStr.GetString("APFRunUpCoastDownFileExport_StatCaption"),
          bAnyErrors ? MessageBoxIcon.Warning : MessageBoxIcon.Information,
          bAnyErrors ? String.Format(ResourceLoaderStr.GetString("APFRunUpCoastDownFileExport_Error"), path) :
          String.Format(ResourceLoaderStr.GetString("APFRunUpCoastDownFileExport_ExportSuccessfully"), path));
      }
      catch (VDException ex)
      {
        MainForm.TreatVDException(ex);
      }
    }

    // FileAPFRunUpCoastDownExportPoint_Update
    private void FileAPFRunUpCoastDownExportPoint_Update(Command cmd)
    {
      try
      {
        cmd.Visible = true;

        // mode says whether the selected node has anything to export; the command is enabled only
        // when mode is true and UserRights contains "R".
        bool mode = false; ;
        bool fbAuthority = false;

        StructNode st = CurrentDataObject as StructNode;
        if (MainForm.TheForm.UserRights != null)
        {
          fbAuthority = MainForm.TheForm.UserRights.Contains("R");
        }
        WorkShopNode ws = st as WorkShopNode;
        MachineNode m = st as MachineNode;
        DeviceAPFPointNode da = st as DeviceAPFPointNode;
        DeviceAPFPointsNode das = st as DeviceAPFPointsNode;
        AdditionalDataNode a = st as AdditionalDataNode;
        MachineElementNode eq = st as MachineElementNode;
        PointNode p = st as PointNode;
        // A workshop qualifies if any of its machines has device APF points, or if the workshop
        // has an entry in m_apfShopMachinePointIDs.
        if (ws != null)
        {
          foreach (KeyValuePair<Guid, MachineNode> nodeItem in ws.Machines)
          {
            if (nodeItem.Value.DeviceAPFPoints.Count > 0)
            {
              mode = true;
              break;
            }
          }
          if ((!mode) && m_apfShopMachinePointIDs.ContainsKey(ws.Identifier))
          {
            mode = true;
          }
        }
        else if (m != null)
        {
          // A machine qualifies with at least one device APF point, or with an entry for it under
          // any workshop in the dictionary.
          mode = m.DeviceAPFPoints.Count > 0;
          if (!mode)
          {
            foreach (Dictionary<Guid, Guid[]> liste in m_apfShopMachinePointIDs.Values)
            {
              if (liste.ContainsKey(((StructNode)m).Identifier))
              {
                mode = true;
                break;
              }
            }
          }
        }
        else if (da != null)
        {
          mode = true;
        }
        else if (das != null)
        {
          // A FirstPointNumber of -1 is treated as an empty point set.
          if (das.FirstPointNumber != -1)
          {
            mode = true;
          }
        }
        else if (a != null)
        {
          // The additional data node qualifies through its own APF point set, or otherwise through
          // a dictionary entry for its machine.
          if (a.DeviceAPFPoints.FirstPointNumber != -1)
          {
            mode = true;
          }
          if (!mode)
          {
            foreach (Dictionary<Guid, Guid[]> liste in m_apfShopMachinePointIDs.Values)
            {
              if (liste.ContainsKey(((StructNode)a.ParentMachine).Identifier))
              {
                mode = true;
                break;
              }
            }
          }
        }
        else if (eq != null)
        {
          // An element qualifies when its machine has an entry under any workshop, regardless of
          // which points the element holds.
          if (!mode)
          {
            foreach (Dictionary<Guid, Guid[]> liste in m_apfShopMachinePointIDs.Values)
            {
              if (liste.ContainsKey(((StructNode)eq.ParentMachine).Identifier))
              {
                mode = true;
                break;
              }
            }
          }
        }
        else if (p != null)
        {
          // A plain point qualifies only when its own identifier is listed for its machine under
          // its workshop.
          if (!mode && m_apfShopMachinePointIDs.ContainsKey(((StructNode)p.ParentMachine.ParentWorkShop).Identifier))
          {
            Dictionary<Guid, Guid[]> liste = m_apfShopMachinePointIDs[((StructNode)p.ParentMachine.ParentWorkShop).Identifier];
            if (liste.ContainsKey(((StructNode)p.ParentMachine).Identifier))
            {
              Guid[] eg = liste[((StructNode)p.ParentMachine).Identifier];
              foreach (Guid id in eg)
              {
                if (((StructNode)p).Identifier == id)
                {
                  mode = true;
                  break;
                }
              }
            }
          }
        }
        // Same as fbAuthority && mode.
        cmd.Enabled = !fbAuthority ? false : mode;
      }
      catch (VDException ex)
      {
        MainForm.TreatVDException(ex);
      }
      catch (Exception ex)
      {
        // Other exceptions are wrapped so the same handler reports them; Visible is already set,
        // and Enabled keeps its previous value.
        MainForm.TreatVDException(new VDException(ex));
      }
    }
    // FileAPFRunUpCoastDownImport_Execute
    private void FileAPFRunUpCoastDownImport_Execute(Command cmd)
    {
      // Same flow as the bump test import, with APF run-up/coast-down titles, filter and import
      // controller.
      OpenFileDialog openFileDlg = new OpenFileDialog();
      openFileDlg.CheckFileExists = false;
      openFileDlg.CheckPathExists = false;
      openFileDlg.Multiselect = true;
      openFileDlg.Title = ResourceLoaderStr.GetString("APFRunUpCoastDownFileImport_Title");
      openFileDlg.Filter = ResourceLoaderStr.GetString("APFRunUpCoastDownFileImport_Filter");

      if (openFileDlg.ShowDialog(this)
          != DialogResult.OK
          )
        return;

      try
      {
        List<string> fileNames;
        try
        {
          fileNames = new List<string>(openFileDlg.FileNames);
        }
        catch
        {
          MessageBox.Show(this,
                  ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityText"),
                  ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityCaption"),
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Warning);
          return;
        }
        if (!CheckFileNamesValidity(fileNames))
          return;

        VDEImportAPFRunUpCoastDownFilesController con = new VDEImportAPFRunUpCoastDownFilesController(MainForm.CurConnectController);
        // Passes the same fixed false and InspectionsSource.OATS arguments as the bump test
        // import.
        List<ImportFileResultDO> res = con.ImportAPFRunUpCoastDownFilesData(fileNames, false, InspectionsSource.OATS);
        MainForm.UpdateEventLogIcon();
        PathToCurrentObject = (CurrentDataObject as StructNode).FullPath;
        UpdateTreeIcons();
        RefreshDataBaseTreeOnDataChanged();
        RefreshDataOnCurrentPage();
        ShowImportResult(openFileDlg.Title
                        , ResourceLoaderStr.GetString("APFRunUpCoastDownFileImport_Finished")
                        , res);
      }

      catch (VDException ex)
      {
        MainForm.TreatVDException(ex);
      }
    }

    // FileAPFRunUpCoastDownImport_Update
    private void FileAPFRunUpCoastDownImport_Update(Command cmd)
    {
      // Same rule as the bump test import: enabled only when UserRights is non-null and contains
      // "W".
      bool bState = false;
      if (MainForm.TheForm.UserRights != null)
      {
        bState = MainForm.TheForm.UserRights.Contains("W");
      }
      cmd.Visible = true;
      cmd.Enabled = bState;
    }
    #endregion
  }
}
