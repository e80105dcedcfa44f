/*
 * These command handlers for the analysis page export inspection measurements, export and import
 * ORT point archives, and export bump-test points. Each Execute handler reads CurrentDataObject,
 * collects machine or point identifiers from the tree node, shows a dialog seeded with a default
 * file name, and passes the choices to a controller built on MainForm.CurConnectController. After
 * an export it refreshes the event log icon and scans the returned task list for AnyErrors to
 * choose a warning or an information summary. The Update handlers set Visible and Enabled from the
 * user rights string and from the data the selected node holds, using m_DatabaseAlarms for
 * inspections and point counts for ORT and bump-test points.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
    //=============================================================================
    //=============================================================================
    internal partial class StructPageAnalysis : StructPage
    {
        //---------------------------------------------------------------------------
        /// <summary>
        /// Определяем имя файла экспорта
        /// </summary>
        //---------------------------------------------------------------------------
        string GenerateSingleExportFileName(MachineEventTypes eventType)
        {
            // Every code defaults to -1 and the end date to DateTime.MinValue. If the current node
            // is neither a workshop nor any of the machine-related node types tested below, these
            // defaults go into the file name unchanged.
            string strRes = string.Empty;
            // The format's placeholders are filled by position in the string.Format calls at the
            // end: organization, plant and workshop codes first, then the export time text and/or
            // the machine number. string.Format throws FormatException if the format names an
            // index beyond the arguments passed, so this format must fit every node kind it is
            // used with.
            string strFileFormat = this.GetExportFileFormat(eventType);
            int iOrgCode = -1;
            int iPlantCode = -1;
            int iWShopCode = -1;
            int iMachineNumber = -1;
            DateTime dtExportTo = DateTime.MinValue;
            //
            if (this.CurrentDataObject is WorkShopNode)
            {
                // A workshop node supplies its own code and walks up through ParentPlant and
                // ParentOrganization for the other two codes; it leaves the machine number at -1.
                WorkShopNode tmpWorkShop = this.CurrentDataObject as WorkShopNode;
                iOrgCode   = tmpWorkShop.ParentPlant.ParentOrganization.OrganizationProperties.Code;
                iPlantCode = tmpWorkShop.ParentPlant.PlantProperties.Code;
                iWShopCode = tmpWorkShop.WorkShopProperties.Code;
                if (MachineEventTypes.OscillogrammData == eventType)
                {
                    // The date lookup for a workshop covers all of its machines, so their
                    // identifiers are gathered into one array.
                    Guid[] arMachines = new Guid[tmpWorkShop.Machines.Count];
                    // The loop reads Machines at positions 1 through Count and stores each in slot
                    // i - 1. With three machines, positions 1, 2, 3 fill slots 0, 1, 2.
                    for (int i = 1; i <= tmpWorkShop.Machines.Count; i++)
                    {
                        arMachines[i - 1] = tmpWorkShop.Machines[i].MachineProperties.Identifier;
                    }
                    // Only the oscillogram event type is queried, and the second element of the
                    // returned array becomes the time stamped into the file name.
                    DateTime[] arDates = m_AnalysisModeController.GetMinMaxDatesForMeasurementData(arMachines, new MachineEventTypes[] { eventType });
                    dtExportTo = arDates[1];
                }
            }
            else// CurrentDataObject is MachineNode
            {
                // The checks below form four separate if-groups rather than one chain. A node that
                // passes a test in a later group replaces the machine found by an earlier group;
                // each branch resolves the owning machine through a ParentMachine overload.
                MachineNode parentMachine = null;
                if (this.CurrentDataObject is MachineNode)
                {
                    parentMachine = this.CurrentDataObject as MachineNode;
                }
                else if (this.CurrentDataObject is AdditionalDataNode)
                {
                    AdditionalDataNode additionalDataNode = this.CurrentDataObject as AdditionalDataNode;
                    // Additional-data, point, point-list and machine-element nodes have no codes
                    // of their own, so the owning machine is found first and the codes are read
                    // from it.
                    parentMachine = ParentMachine(additionalDataNode);
                }
                //
                if (this.CurrentDataObject is OutRoutePointNode)
                {
                    OutRoutePointNode pointNode = this.CurrentDataObject as OutRoutePointNode;
                    parentMachine = ParentMachine(pointNode);
                }
                else if (this.CurrentDataObject is OutRoutePointsNode)
                {
                    OutRoutePointsNode pointsNode = this.CurrentDataObject as OutRoutePointsNode;
                    parentMachine = ParentMachine(pointsNode);
                }
                //
                if (this.CurrentDataObject is BumpTestPointNode)
                {
                    BumpTestPointNode pointNode = this.CurrentDataObject as BumpTestPointNode;
                    parentMachine = ParentMachine(pointNode);
                }
                else if (this.CurrentDataObject is BumpTestPointsNode)
                {
                    BumpTestPointsNode pointsNode = this.CurrentDataObject as BumpTestPointsNode;
                    parentMachine = ParentMachine(pointsNode);
                }
                //
                if (this.CurrentDataObject is DeviceAPFPointNode)
                {
                    DeviceAPFPointNode pointNode = this.CurrentDataObject as DeviceAPFPointNode;
                    parentMachine = ParentMachine(pointNode);
                }
                else if (this.CurrentDataObject is DeviceAPFPointsNode)
                {
                    DeviceAPFPointsNode pointsNode = this.CurrentDataObject as DeviceAPFPointsNode;
                    parentMachine = ParentMachine(pointsNode);
                }
                //
                if (this.CurrentDataObject is LongSignalPointNode)
                {
                    LongSignalPointNode pointNode = this.CurrentDataObject as LongSignalPointNode;
                    parentMachine = ParentMachine(pointNode);
                }
                else if (this.CurrentDataObject is LongSignalPointsNode)
                {
                    LongSignalPointsNode pointsNode = this.CurrentDataObject as LongSignalPointsNode;
                    parentMachine = ParentMachine(pointsNode);
                }
                else if (this.CurrentDataObject is MachineElementNode)
                {
                    // Machine elements and generic point nodes are tested only when the node is
                    // not a long-signal point or point list, because they sit in the same else-if
                    // chain.
                    MachineElementNode elementNode = this.CurrentDataObject as MachineElementNode;
                    parentMachine = ParentMachine(elementNode);
                }
                else if (this.CurrentDataObject is PointNode)
                {
                    PointNode pointNode = this.CurrentDataObject as PointNode;
                    parentMachine = ParentMachine(pointNode);
                }
                //
                if (parentMachine != null)
                {
                    // The machine number is set only on this path, which is why workshop names
                    // below are formatted without it.
                    iMachineNumber = parentMachine.MachineProperties.Number;
                    iOrgCode       = parentMachine.ParentWorkShop.ParentPlant.ParentOrganization.OrganizationProperties.Code;
                    iPlantCode     = parentMachine.ParentWorkShop.ParentPlant.PlantProperties.Code;
                    iWShopCode     = parentMachine.ParentWorkShop.WorkShopProperties.Code;
                    if (MachineEventTypes.OscillogrammData == eventType)
                    {
                        // A single-machine array gives the same date lookup as the workshop case,
                        // limited to that one machine.
                        Guid[] arMachines = new Guid[] { parentMachine.MachineProperties.Identifier };
                        DateTime[] arDates = m_AnalysisModeController.GetMinMaxDatesForMeasurementData(arMachines, new MachineEventTypes[] { eventType });
                        dtExportTo = arDates[1];
                    }
                }
            }
            //
            if (MachineEventTypes.OscillogrammData == eventType)
            {
                // The pattern gives a four-digit year, month and day, an underscore, then a
                // 24-hour hour and minute; 14:07 ends in "_1407". If no machine was resolved,
                // DateTime.MinValue yields "00010101_0000".
                string strExportTo = dtExportTo.ToString("yyyyMMdd_HHmm");
                if (this.CurrentDataObject is WorkShopNode)
                {
                    // Oscillogram names for a workshop pass four arguments with the time at index
                    // 3. For any other node, the machine number follows at index 4.
                    strRes = string.Format(strFileFormat, iOrgCode, iPlantCode, iWShopCode, strExportTo);
                }
                else
                {
                    strRes = string.Format(strFileFormat, iOrgCode, iPlantCode, iWShopCode, strExportTo, iMachineNumber);
                }
            }
            else
            {
                if (this.CurrentDataObject is WorkShopNode)
                {
                    // For other event types no time is used: a workshop passes three codes, and
                    // any other node appends the machine number at index 3.
                    strRes = string.Format(strFileFormat, iOrgCode, iPlantCode, iWShopCode);
                }
                else
                {
                    strRes = string.Format(strFileFormat, iOrgCode, iPlantCode, iWShopCode, iMachineNumber);
                }
            }
            //
            return strRes;
        }

        //---------------------------------------------------------------------------
        // Экспорт данных диагностики (измеренные данные осмотров)
        //---------------------------------------------------------------------------
        private void FileInspExport_Execute(AstdGUITools.Command cmd)
        {
            // Inspection export runs for every machine under the selected node, lets the user set
            // format, range, storage and destination in a dialog, then reports whether any
            // transfer task failed.
            try
            {
                // The `as` cast yields null when the current object is not a StructNode; what
                // GetMachinesForNode returns then depends on that method.
                System.Collections.Generic.List<MachineNode> iterI =
                    GetMachinesForNode(this.CurrentDataObject as StructNode);
                // The controller takes machine identifiers, not nodes, so they are copied into an
                // array in the same order as the list.
                Guid[] machineIDs = new Guid[iterI.Count];
                for (int i = 0; i < machineIDs.Length; i++)
                {
                    machineIDs[i] = iterI[i].Identifier;
                }
                //
                MainForm.TheForm.Update();
                MainForm.UseWaitCursorForLongOperation();
                //
                string strFileName = 
                    this.GenerateSingleExportFileName(MachineEventTypes.OscillogrammData);
                // Диалог с пользователем
                DlgInspectionsExportParams dlgParams = 
                    new DlgInspectionsExportParams(this.CurrentDataObject is MachineNode, strFileName);
                // The dialog is told whether a single machine is selected and is seeded with the
                // generated name. Any result other than OK returns before a controller is created,
                // so nothing is exported.
                if (dlgParams.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                // A new controller is created for each export and bound to the current connection
                // controller.
                Zenledor.VDEAppControllers.ExportInspectionController exportIController =
                    new Zenledor.VDEAppControllers.ExportInspectionController(MainForm.CurConnectController);
                // Every dialog choice is passed through unchanged, including the custom range
                // bounds and the monthly-folder flag.
                System.Collections.Generic.List<Zenledor.VDEConnectivity.SQL2FileTransferTaskDO>
                    taskList = exportIController.ExportInspectionsData(
                    machineIDs, dlgParams.FileFormat,dlgParams.ExportedRange, dlgParams.RangeFrom, dlgParams.RangeTo, dlgParams.StorageOption, dlgParams.CreateMonthlyFolders, dlgParams.Destination);
                MainForm.UpdateEventLogIcon();
                //
                bool bAnyError = false;
                // A null task list counts as no errors, so the success message is shown.
                if (taskList != null)
                {
                    // The scan stops at the first task with AnyErrors, because one failure is
                    // enough to switch to the warning message.
                    foreach (Zenledor.VDEConnectivity.SQL2FileTransferTaskDO taskElem in taskList)
                    {
                        if (taskElem.AnyErrors)
                        {
                            bAnyError = true;
                            break;
                        }
                    }
                }
                //
                VDECommonGUI.VdeMessageBox.Show(this,
                    ResourceLoaderStr.GetString("InspFileExport_Finished"),
                    ResourceLoaderStr.GetString("InspFileExport_StatCaption"),
                    bAnyError ? System.Windows.Forms.MessageBoxIcon.Warning : System.Windows.Forms.MessageBoxIcon.Information,
                    bAnyError
                    ? string.Format(
                        ResourceLoaderStr.GetString("InspFileExport_Error"),
                        dlgParams.Destination)
                    : ResourceLoaderStr.GetString(
                        "InspFileExport_ExportSuccessfully"));
            }
            catch (Zenledor.VDEFacade.VDException eVD)
            {
                // Only VDException is handled here; any other exception leaves this handler.
                MainForm.TreatVDException(eVD);
            }
        }

        /// <summary>
        /// Inspection export is enabled only when the user rights string contains "R" and the
        /// selected workshop or machine has an m_DatabaseAlarms entry whose IsData equals 1.
        /// </summary>
        private void FileInspExport_Update(AstdGUITools.Command cmd)
        {
            try
            {
                // The command is always visible; only its enabled state depends on rights and
                // data.
                cmd.Visible = true;
                bool bEnabled = false;
                bool bRights = false;
                //
                StructNode tmpNode = this.CurrentDataObject as StructNode;
                // With null rights, bRights stays false and the command is disabled whatever the
                // node.
                if (MainForm.TheForm.UserRights != null)
                {
                    bRights = MainForm.TheForm.UserRights.Contains("R");
                }
                // Both casts yield null for other node kinds, so any node other than a workshop or
                // machine leaves bEnabled false.
                WorkShopNode currentWS = tmpNode as WorkShopNode;
                MachineNode currentMachine = tmpNode as MachineNode;

                if (currentWS != null)
                {
                    foreach (System.Collections.Generic.KeyValuePair<Guid,MachineNode> iterMach in currentWS.Machines)
                    {
                        // ContainsKey is checked before the indexer so that a machine missing from
                        // m_DatabaseAlarms is skipped instead of throwing KeyNotFoundException.
                        // One machine with IsData equal to 1 is enough to enable the command for
                        // the whole workshop.
                        if (m_DatabaseAlarms.ContainsKey(iterMach.Value.Identifier)
                            && m_DatabaseAlarms[iterMach.Value.Identifier].IsData == 1)
                        {
                            bEnabled = true;
                            break;
                        }
                    }
                }
                else if (currentMachine != null)
                {
                    // tmpNode is the same object as currentMachine here, so its Identifier is the
                    // machine's key in m_DatabaseAlarms.
                    if (m_DatabaseAlarms.ContainsKey(tmpNode.Identifier))
                    {
                        bEnabled = (m_DatabaseAlarms[tmpNode.Identifier].IsData == 1);
                    }
                }
                //
                cmd.Enabled = bRights && bEnabled;
            }
            catch (Zenledor.VDEFacade.VDException eVD)
            {
                MainForm.TreatVDException(eVD);
            }
            catch (System.Exception eE)
            {
                // Any other exception is wrapped in a VDException so that it goes through the same
                // MainForm handler as domain errors.
                Zenledor.VDEFacade.VDException eVD = new Zenledor.VDEFacade.VDException(eE);
                MainForm.TreatVDException(eVD);
            }
        }

        /// <summary>
        /// Экспорт выбранных точек КВП
        /// </summary>
        private void FileORTExportPoint_Execute(AstdGUITools.Command cmd)
        {
            // ORT export either sends a whole workshop to one chosen file or lets the user pick
            // points of one machine, then calls the ORT export controller with fixed format, range
            // and storage options.
            try
            {
                // This list and the name list built from it later stay index-aligned, which is how
                // chosen names are mapped back to point identifiers.
                System.Collections.Generic.List<OutRoutePointNode> pArOrtPointNode = new System.Collections.Generic.List<OutRoutePointNode>();
                //
                Guid workshopId = System.Guid.Empty;
                System.Guid machineId = System.Guid.Empty;
                // Both strings start as a single space and are replaced on every path that reaches
                // the export call.
                string machineFullPath = " ";
                string destination = " ";
                // pointIds has no initial value; each branch assigns it before the export, either
                // empty for a workshop or from the dialog choices.
                System.Guid[] pointIds;
                //
                string strFileName = this.GenerateSingleExportZipFileName(MachineEventTypes.OutRoutePointsData);// тип архива
                // For a workshop, only workshopId is set and machineId stays Guid.Empty; an empty
                // point array is passed, and only a destination file is asked for.
                if (this.CurrentDataObject is WorkShopNode)
                {
                    workshopId = ((WorkShopNode)this.CurrentDataObject).Identifier;
                    pointIds = new Guid[0];
                    // Диалог выбора файла
                    System.Windows.Forms.SaveFileDialog dlgExport = new System.Windows.Forms.SaveFileDialog();
                    dlgExport.FileName = strFileName;
                    // Existence checks are turned off so that the user can type a new file name or
                    // path.
                    dlgExport.CheckFileExists = false;
                    dlgExport.CheckPathExists = false;
                    dlgExport.Title = ResourceLoaderStr.GetString("ORTFileExportDlg_Title");
                    dlgExport.Filter = ResourceLoaderStr.GetString("ORTFileImport_Filter");
                    if (dlgExport.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    // The first selected name is taken as the export destination.
                    destination = dlgExport.FileNames[0];
                }
                else// CurrentDataObject is OutRoutePointNode
                {
                    // For a single point, its parent machine's full ORT point list is offered, not
                    // just that point; the selected point becomes the dialog's default.
                    OutRoutePointNode tmpPointNode;
                    if (this.CurrentDataObject is OutRoutePointNode)
                    {
                        tmpPointNode = this.CurrentDataObject as OutRoutePointNode;
                        machineFullPath = tmpPointNode.ParentMachine.FullPath;
                        machineId = ParentMachine(tmpPointNode).Identifier;
                        foreach (PointNode pointNode in tmpPointNode.ParentMachine.ORTPoints.PointNodes)
                        {
                            // The `as` cast turns any entry that is not an OutRoutePointNode into
                            // a null element in the list.
                            pArOrtPointNode.Add(pointNode as OutRoutePointNode);
                        }
                    }
                    else if (this.CurrentDataObject is OutRoutePointsNode)
                    {
                        var tmpPointsNode = this.CurrentDataObject as OutRoutePointsNode;
                        machineFullPath = tmpPointsNode.ParentMachine.FullPath;
                        machineId = ParentMachine(tmpPointsNode).Identifier;
                        foreach (PointNode pointNode in tmpPointsNode.PointNodes)
                        {
                            pArOrtPointNode.Add(pointNode as OutRoutePointNode);
                        }
                    }
                    else if (this.CurrentDataObject is AdditionalDataNode)
                    {
                        AdditionalDataNode tmpAddDataNode = this.CurrentDataObject as AdditionalDataNode;
                        machineFullPath = tmpAddDataNode.ParentMachine.FullPath;
                        machineId = ParentMachine(tmpAddDataNode).Identifier;
                        foreach (PointNode pointNode in tmpAddDataNode.OrtPoints.PointNodes)
                        {
                            pArOrtPointNode.Add(pointNode as OutRoutePointNode);
                        }
                    }
                    else if (this.CurrentDataObject is MachineNode)
                    {
                        MachineNode tmpMachine = this.CurrentDataObject as MachineNode;
                        machineFullPath = tmpMachine.FullPath;
                        machineId = tmpMachine.Identifier;
                        foreach (PointNode pointNode in tmpMachine.ORTPoints.PointNodes)
                        {
                            pArOrtPointNode.Add(pointNode as OutRoutePointNode);
                        }
                    }
                    //
                    DlgOrtExportParams dlg;
                    // Names are added in the same order as pArOrtPointNode, so an index in one
                    // list addresses the same point in the other.
                    System.Collections.Generic.List<string> pArOrtPointName = 
                        new System.Collections.Generic.List<string>();
                    for (int i = 0; i < pArOrtPointNode.Count; i++)
                    {
                        pArOrtPointName.Add(pArOrtPointNode[i].NodeName);
                    }
                    // "_" is the default when no single point is selected; otherwise the selected
                    // point's name is passed.
                    string strDefault = "_";
                    if (this.CurrentDataObject is OutRoutePointNode)
                    {
                        strDefault = ((OutRoutePointNode)(this.CurrentDataObject)).NodeName;
                    }
                    // The first argument is true only when a single ORT point is selected. The
                    // title, filter and generated zip name come from the same resources and helper
                    // as the workshop branch.
                    dlg = new DlgOrtExportParams(
                        this.CurrentDataObject is OutRoutePointNode, 
                        pArOrtPointName,
                        strDefault,
                        machineFullPath,
                        ResourceLoaderStr.GetString("ORTFileExportDlg_Title"),
                        ResourceLoaderStr.GetString("ORTFileImport_Filter"), strFileName);
                    // Cancelling returns before any controller is created.
                    if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    // IndexOf returns the first matching name, so duplicate point names all map to
                    // the first such point. With names "A", "B", "A", choosing "A" gives index 0.
                    pointIds = new Guid[dlg.m_ChoosedPointsNames.Count];
                    for (int i = 0; i < dlg.m_ChoosedPointsNames.Count; i++)
                    {
                        string strPointName = dlg.m_ChoosedPointsNames[i];
                        int iIndexPoint = pArOrtPointName.IndexOf(strPointName);
                        pointIds[i] = pArOrtPointNode[iIndexPoint].Identifier;
                    }
                    // The destination comes from the dialog here instead of a SaveFileDialog.
                    destination = dlg.Destination;
                }
                //              
                {
                    // Export always uses the Encoded format, ExportRange.Select with both range
                    // bounds set to the current time, no filtering and false for the following
                    // flag. For a workshop, machineId is Guid.Empty; for a machine-level export,
                    // workshopId is Guid.Empty.
                    Zenledor.VDEAppControllers.ExportORTPointsController exportOrtController =
                        new Zenledor.VDEAppControllers.ExportORTPointsController(MainForm.CurConnectController);
                    System.Collections.Generic.List<Zenledor.VDEConnectivity.SQL2FileTransferTaskDO> taskList = 
                        exportOrtController.ExportORTPointsData(workshopId,
                        machineId, pointIds, ExportDataFormat.Encoded, ExportRange.Select,
                        System.DateTime.Now, System.DateTime.Now, ExportStorageOption.WithoutFiltering, false, destination);
                    MainForm.UpdateEventLogIcon();
                    //
                    bool bAnyError = false;
                    // A null task list is reported as success, and the loop stops at the first
                    // task with errors.
                    if (taskList != null)
                    {
                        foreach (Zenledor.VDEConnectivity.SQL2FileTransferTaskDO taskElem in taskList)
                        {
                            if (taskElem.AnyErrors)
                            {
                                bAnyError = true;
                                break;
                            }
                        }
                    }
                    //
                    VDECommonGUI.VdeMessageBox.Show(this,
                        ResourceLoaderStr.GetString("ORTFileExport_Finished"),
                        ResourceLoaderStr.GetString("ORTFileExport_StatCaption"),
                        bAnyError ? System.Windows.Forms.MessageBoxIcon.Warning : System.Windows.Forms.MessageBoxIcon.Information,
                        bAnyError
                        ? string.Format(
                            ResourceLoaderStr.GetString("ORTFileExport_Error"),
                            destination)
                        : string.Format(
                            ResourceLoaderStr.GetString("ORTFileExport_ExportSuccessfully"),
                            destination));
                }
            }
            catch (VDException eVD)
            {
                // Only VDException is caught; other exceptions propagate out of the handler.
                MainForm.TreatVDException(eVD);
            }   
        }

        //---------------------------------------------------------------------------
        private void FileORTExportPoint_Update(AstdGUITools.Command cmd)
        {
            // ORT export is enabled when the user rights string contains "R" and the selected node
            // has ORT points to offer.
            try
            {
                cmd.Visible = true;
                bool bEnabled = false;
                bool bRights = false;
                //
                StructNode tmpNode = this.CurrentDataObject as StructNode;
                if (MainForm.TheForm.UserRights != null)
                {
                    bRights = MainForm.TheForm.UserRights.Contains("R");
                }
                WorkShopNode currentWS = tmpNode as WorkShopNode;
                MachineNode currentMachine = tmpNode as MachineNode;
                OutRoutePointNode currentPoint = tmpNode as OutRoutePointNode;
                OutRoutePointsNode currentPoints = tmpNode as OutRoutePointsNode;
                AdditionalDataNode currentAdditional = tmpNode as AdditionalDataNode;
                // A workshop qualifies if any machine has at least one ORT point, and a machine if
                // its own count is positive.
                if (currentWS != null)
                {
                    foreach (System.Collections.Generic.KeyValuePair<Guid,MachineNode> iterMach in currentWS.Machines)
                    {
                        if (iterMach.Value.ORTPoints.Count > 0)
                        {
                            bEnabled = true;
                            break;
                        }
                    }
                }
                else if (currentMachine != null)
                {
                    bEnabled = (currentMachine.ORTPoints.Count > 0);
                }
                else if (currentPoint != null)
                {
                    // A single selected point always enables the command.
                    bEnabled = true;
                }
                else if (currentPoints != null)
                {
                    // For point-list and additional-data nodes, FirstPointNumber of -1 keeps the
                    // command disabled; any other value enables it.
                    if (currentPoints.FirstPointNumber != -1)
                    {
                        bEnabled = true;
                    }
                }
                else if (currentAdditional != null)
                {
                    if (currentAdditional.OrtPoints.FirstPointNumber != -1)
                    {
                        bEnabled = true;
                    }
                }
                //
                cmd.Enabled = bRights && bEnabled;
            }
            catch (Zenledor.VDEFacade.VDException eVD)
            {
                MainForm.TreatVDException(eVD);
            }
            catch (System.Exception eE)
            {
                // Unexpected exceptions are wrapped in VDException for uniform handling.
                Zenledor.VDEFacade.VDException eVD = new Zenledor.VDEFacade.VDException(eE);
                MainForm.TreatVDException(eVD);
            }
        }

        /// <summary>
        /// Импорт архива точек КВП (выбранных ранее)
        /// </summary>
        // ------------------------------------------------------------------
        // import of ORT points archive
        // ------------------------------------------------------------------
        private void FileORTImport_Execute(AstdGUITools.Command cmd)
        {
            // The file dialog is shown outside the try block, so an exception while showing it is
            // not handled by the VDException catch below.
            System.Windows.Forms.OpenFileDialog dlgFile = new System.Windows.Forms.OpenFileDialog();
            dlgFile.CheckFileExists = false;// произвольные имена файлов
            dlgFile.CheckPathExists = false;// произвольные имена файлов
            // Multiselect lets several ORT archive files be imported in one call.
            dlgFile.Multiselect = true;
            dlgFile.Title = ResourceLoaderStr.GetString("ORTFileImport_Title");
            dlgFile.Filter = ResourceLoaderStr.GetString("ORTFileImport_Filter");
            if (dlgFile.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    System.Collections.Generic.List<string> filesToImport;
                    // Reading FileNames is wrapped separately so that any failure there shows a
                    // warning about invalid names and ends the import before any validation or
                    // controller call.
                    try
                    {
                        filesToImport = new System.Collections.Generic.List<string>(dlgFile.FileNames);
                    }
                    catch (System.Exception)
                    {
                        System.Windows.Forms.MessageBox.Show(
                                            this,
                                            ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityText"),
                                            ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityCaption"),
                                            System.Windows.Forms.MessageBoxButtons.OK,
                                            System.Windows.Forms.MessageBoxIcon.Warning);
                        return;
                    }
                    // When CheckFileNamesValidity returns false, the import stops here with no
                    // data changed.
                    if (!CheckFileNamesValidity(filesToImport)) { return; }
                    Zenledor.VDEAppControllers.VDEImportORTFilesController oImportOrt =
                        new Zenledor.VDEAppControllers.VDEImportORTFilesController(MainForm.CurConnectController);
                    // All files go to one controller call, with false as the second argument and
                    // InspectionsSource.Import as the source.
                    System.Collections.Generic.List<Zenledor.VDEFacade.ImportFileResultDO> iImportResult =
                        oImportOrt.ImportORTFilesData(filesToImport, false,
                        InspectionsSource.Import);
                    MainForm.UpdateEventLogIcon();
                    // The current node's path is recorded first; the tree icons, the database tree
                    // and then the page data are refreshed in that order after the import.
                    PathToCurrentObject = (CurrentDataObject as StructNode).FullPath;
                    UpdateTreeIcons();
                    RefreshDataBaseTreeOnDataChanged();
                    RefreshDataOnCurrentPage();
                    // The open dialog's title is reused as the caption of the per-file result
                    // summary.
                    ShowImportResult(dlgFile.Title, ResourceLoaderStr.GetString("ORTFileImport_Finished"), iImportResult);
                }
                catch (Zenledor.VDEFacade.VDException eVD)
                {
                    MainForm.TreatVDException(eVD);
                }
            }
        }
        //---------------------------------------------------------------------------
        private void FileORTImport_Update(AstdGUITools.Command cmd)
        {
            // Import needs "W" in the user rights string and does not depend on the selected node;
            // null rights leave it disabled.
            bool bEnabled = false;
            if (MainForm.TheForm.UserRights != null)
            {
                bEnabled = MainForm.TheForm.UserRights.Contains("W");
            }
            cmd.Visible = true;
            cmd.Enabled = bEnabled;
        }
        //----------------------------------------------------------------------

        /// <summary>
        /// Экспорт выбранных точек контроля
        /// </summary>
        private void FileBumpTestExportPoint_Execute(AstdGUITools.Command cmd)
        {
            // Bump-test export mirrors the ORT export: the whole workshop goes to a chosen file,
            // or points chosen from one machine go to the destination given in the dialog.
            try
            {
                System.Collections.Generic.List<BumpTestPointNode> pArBTPointNode = new System.Collections.Generic.List<BumpTestPointNode>();
                //
                Guid workshopId = System.Guid.Empty;
                System.Guid machineId = System.Guid.Empty;
                string machineFullPath = " ";
                string destination = " ";
                System.Guid[] pointIds;
                //
                string strFileName = this.GenerateSingleExportZipFileName(MachineEventTypes.InspectionsData);// тип архива
                // A workshop sets only workshopId and passes an empty point array; the default zip
                // name is generated for MachineEventTypes.InspectionsData.
                if (this.CurrentDataObject is WorkShopNode)
                {
                    workshopId = (this.CurrentDataObject as WorkShopNode).Identifier;
                    pointIds = new Guid[0];
                    // Диалог выбора файла
                    System.Windows.Forms.SaveFileDialog dlgExport = new System.Windows.Forms.SaveFileDialog();
                    dlgExport.FileName = strFileName;
                    // Existence checks are off so that a new file can be named.
                    dlgExport.CheckFileExists = false;
                    dlgExport.CheckPathExists = false;
                    dlgExport.Title = ResourceLoaderStr.GetString("BumpTestFileExportDlg_Title");
                    dlgExport.Filter = ResourceLoaderStr.GetString("BumpTestFileImport_Filter");
                    if (dlgExport.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    // Only the first selected file name is used as the destination.
                    destination = dlgExport.FileNames[0];
                }
                else// CurrentDataObject is BumpTestPointNode
                {

                    // For a single bump-test point, every bump-test point of its parent machine is
                    // listed, and the selected one becomes the default.
                    if (this.CurrentDataObject is BumpTestPointNode)
                    {
                        var tmpPointNode = this.CurrentDataObject as BumpTestPointNode;
                        machineFullPath = tmpPointNode.ParentMachine.FullPath;
                        machineId = ParentMachine(tmpPointNode).Identifier;
                        foreach (PointNode pointNode in tmpPointNode.ParentMachine.BumpTestPoints.PointNodes)
                        {
                            // Entries that are not BumpTestPointNode become null through the `as`
                            // cast.
                            pArBTPointNode.Add(pointNode as BumpTestPointNode);
                        }
                    }
                    else if (this.CurrentDataObject is BumpTestPointsNode)
                    {
                        var tmpPointsNode = this.CurrentDataObject as BumpTestPointsNode;
                        machineFullPath = tmpPointsNode.ParentMachine.FullPath;
                        machineId = ParentMachine(tmpPointsNode).Identifier;
                        foreach (PointNode pointNode in tmpPointsNode.PointNodes)
                        {
                            pArBTPointNode.Add(pointNode as BumpTestPointNode);
                        }
                    }
                    else if (this.CurrentDataObject is AdditionalDataNode)
                    {
                        var tmpAddDataNode = this.CurrentDataObject as AdditionalDataNode;
                        machineFullPath = tmpAddDataNode.ParentMachine.FullPath;
                        machineId = ParentMachine(tmpAddDataNode).Identifier;
                        foreach (PointNode pointNode in tmpAddDataNode.BumpTestPoints.PointNodes)
                        {
                            pArBTPointNode.Add(pointNode as BumpTestPointNode);
                        }
                    }
                    else if (this.CurrentDataObject is MachineNode)
                    {
                        // A machine node provides its own path and identifier; the other node
                        // kinds go through their parent machine.
                        var tmpMachine = this.CurrentDataObject as MachineNode;
                        machineFullPath = tmpMachine.FullPath;
                        machineId = tmpMachine.Identifier;
                        foreach (PointNode pointNode in tmpMachine.BumpTestPoints.PointNodes)
                        {
                            pArBTPointNode.Add(pointNode as BumpTestPointNode);
                        }
                    }
                    //
                    DlgOrtExportParams dlg;
                    // Names are built in node order, so the same index addresses the name and the
                    // node.
                    System.Collections.Generic.List<string> pArBTPointName = 
                        new System.Collections.Generic.List<string>();
                    for (int i = 0; i < pArBTPointNode.Count; i++)
                    {
                        pArBTPointName.Add(pArBTPointNode[i].NodeName);
                    }
                    // "_" is the default unless a single bump-test point is selected.
                    string strDefault = "_";
                    if (this.CurrentDataObject is BumpTestPointNode)
                    {
                        strDefault = (this.CurrentDataObject as BumpTestPointNode).NodeName;
                    }
                    // The same parameter dialog as the ORT export is used, with bump-test title
                    // and filter resources.
                    dlg = new DlgOrtExportParams(
                        this.CurrentDataObject is BumpTestPointNode,
                        pArBTPointName,
                        strDefault,
                        machineFullPath,
                        ResourceLoaderStr.GetString("BumpTestFileExportDlg_Title"),
                        ResourceLoaderStr.GetString("BumpTestFileImport_Filter"), strFileName);
                    // Cancelling ends the handler without exporting.
                    if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    // Each chosen name is mapped back through IndexOf, so duplicate names resolve
                    // to the first point with that name.
                    pointIds = new Guid[dlg.m_ChoosedPointsNames.Count];
                    for (int i = 0; i < dlg.m_ChoosedPointsNames.Count; i++)
                    {
                        string strPointName = dlg.m_ChoosedPointsNames[i];
                        int iIndexPoint = pArBTPointName.IndexOf(strPointName);
                        pointIds[i] = pArBTPointNode[iIndexPoint].Identifier;
                    }
                    destination = dlg.Destination;
                }
                //              
                {
                    // The fixed arguments match the ORT export: Encoded format, Select range with
                    // both bounds at the current time, no filtering and false.
                    Zenledor.VDEAppControllers.ExportBumpTestPointsController exportBumpTestPointsController =
                        new Zenledor.VDEAppControllers.ExportBumpTestPointsController(MainForm.CurConnectController);
                    System.Collections.Generic.List<Zenledor.VDEConnectivity.SQL2FileTransferTaskDO> taskList = 
                        exportBumpTestPointsController.ExportBumpTestPointsData(workshopId,
                        machineId, pointIds, ExportDataFormat.Encoded, ExportRange.Select,
                        System.DateTime.Now, System.DateTime.Now, ExportStorageOption.WithoutFiltering, false, destination);
                    MainForm.UpdateEventLogIcon();
                    //
                    bool bAnyError = false;
                    // A null task list means no errors are reported, and the scan stops at the
                    // first failed task.
                    if (taskList != null)
                    {
                        foreach (Zenledor.VDEConnectivity.SQL2FileTransferTaskDO taskElem in taskList)
                        {
                            if (taskElem.AnyErrors)
                            {
                                bAnyError = true;
                                break;
                            }
                        }
                    }
                    //
                    VDECommonGUI.VdeMessageBox.Show(this,
                        ResourceLoaderStr.GetString("BumpTestFileExport_Finished"),
                        ResourceLoaderStr.GetString("BumpTestFileExport_StatCaption"),
                        bAnyError ? System.Windows.Forms.MessageBoxIcon.Warning : System.Windows.Forms.MessageBoxIcon.Information,
                        bAnyError
                        ? string.Format(
                            ResourceLoaderStr.GetString("BumpTestFileExport_Error"),
                            destination)
                        : string.Format(
                            ResourceLoaderStr.GetString("BumpTestFileExport_ExportSuccessfully"),
                            destination));
                }
            }
            catch (VDException eVD)
            {
                // Only VDException is handled; other exceptions propagate to the caller.
                MainForm.TreatVDException(eVD);
            }
        }

        //---------------------------------------------------------------------------
        private void FileBumpTestExportPoint_Update(AstdGUITools.Command cmd)
        {
            // Bump-test export is enabled when the user rights string contains "R" and the
            // selected node has bump-test points.
            try
            {
                cmd.Visible = true;
                bool bEnabled = false;
                bool bRights = false;
                //
                StructNode tmpNode = this.CurrentDataObject as StructNode;
                if (MainForm.TheForm.UserRights != null)
                {
                    bRights = MainForm.TheForm.UserRights.Contains("R");
                }
                WorkShopNode currentWS = tmpNode as WorkShopNode;
                MachineNode currentMachine = tmpNode as MachineNode;
                BumpTestPointNode currentPoint = tmpNode as BumpTestPointNode;
                BumpTestPointsNode currentPoints = tmpNode as BumpTestPointsNode;
                AdditionalDataNode currentAdditional = tmpNode as AdditionalDataNode;
                // A workshop qualifies if any machine has bump-test points, and a machine if its
                // own BumpTestPoints count is above zero.
                if (currentWS != null)
                {
                    foreach (System.Collections.Generic.KeyValuePair<Guid,MachineNode> iterMach in currentWS.Machines)
                    {
                        if (iterMach.Value.BumpTestPoints.Count > 0)
                        {
                            bEnabled = true;
                            break;
                        }
                    }
                }
                else if (currentMachine != null)
                {
                    bEnabled = (currentMachine.BumpTestPoints.Count > 0);
                }
                else if (currentPoint != null)
                {
                    // A selected single point always enables the command.
                    bEnabled = true;
                }
                else if (currentPoints != null)
                {
                    // For point-list and additional-data nodes, FirstPointNumber of -1 keeps the
                    // command disabled.
                    if (currentPoints.FirstPointNumber != -1)
                    {
                        bEnabled = true;
                    }
                }
                else if (currentAdditional != null)
                {
                    if (currentAdditional.BumpTestPoints.FirstPointNumber != -1)
                    {
                        bEnabled = true;
                    }
                }
                //
                cmd.Enabled = bRights && bEnabled;
            }
            catch (Zenledor.VDEFacade.VDException eVD)
            {
                MainForm.TreatVDException(eVD);
            }
            catch (System.Exception eE)
            {
                // Unexpected exceptions are wrapped in VDException before being passed to
                // MainForm.
                Zenledor.VDEFacade.VDException eVD = new Zenledor.VDEFacade.VDException(eE);
                MainForm.TreatVDException(eVD);
            }
        }
    }
}
