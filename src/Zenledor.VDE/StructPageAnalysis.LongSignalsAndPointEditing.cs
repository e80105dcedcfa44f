/*
 * Runs the structure tree's commands that export and import long-signal point data, and that
 * rename or delete OutRoute, long-signal and device APF points. Each command has an _Execute
 * handler that acts on CurrentDataObject and an _Update handler that sets the command's Visible
 * and Enabled flags. Those flags come from the selected node type and the user's rights string:
 * "R" for export, "W" for import, rename and delete. Export gathers candidate points from the
 * selected node and from the nested shop → machine → point-ID map m_lsShopMachinePointIDs, lets
 * the user pick points and a destination, and then passes the chosen IDs to
 * ExportLongSignalPointsController. Rename and delete first change the parent machine's point
 * collection and only then update the tree node and the open data page; a VDException from any of
 * these steps goes to MainForm.TreatVDException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.DomainObjects;
using System.Windows.Forms;
using Zenledor.AstdGUITools;

using Zenledor.VDEFacade;
using Zenledor.VDEAppControllers;
using Zenledor.VDEHModel;
using Zenledor.VDECommonGUI;
using Zenledor.VDEReports;

namespace Zenledor.VDE
{
    internal partial class StructPageAnalysis : StructPage
    {
        /// <summary>
        /// Exports long-signal data to a zip file. A workshop selection goes straight to a save
        /// dialog and exports by shop ID. Any other selection builds two candidate lists, shows
        /// DlgOrtExportParams so the user can pick points and a path, and exports the picked IDs.
        /// Only VDException is caught here; after the export, the returned tasks decide whether the
        /// final message reports success or an error.
        /// </summary>
        private void FileLongSignalsExportPoint_Execute(Command cmd)
        {
            try
            {
                // Branches 2–5 fill this with every long-signal point of the relevant machine or
                // folder, not only the selected one; the point dialog narrows the choice later.
                List<LongSignalPointNode> curLsPoints = new List<LongSignalPointNode>(); //Массив выбранных точек CB - type по умолчанию. В этих точках могут быть выбранные точки CB - type!
                // Branches 5–7 fill this with ordinary points whose identifiers are listed in
                // m_lsShopMachinePointIDs for the machine. It is kept apart from curLsPoints
                // because its display keys are built differently and it occupies the lower index
                // range in pointNames.
                List<PointNode> otherPoints = new List<PointNode>();           //Массив выбранных точек не равных CB - type!хранятся в нем!


                // Only one of curShopId and curMachineId gets a real value: the shop ID in the
                // workshop branch, the machine ID in the others. The other one reaches the
                // controller as Guid.Empty.
                Guid curShopId = Guid.Empty;
                Guid curMachineId = Guid.Empty;
                string curMachineFullPath = " ";
                string destPath = " ";

                // Ends up as an empty array for a workshop export; otherwise it holds the IDs
                // picked in the point dialog.
                Guid[] isShopsIDs = null;

                // The same default name is offered in both the workshop save dialog and
                // DlgOrtExportParams.
                string defFileName = GenerateSingleExportZipFileName(MachineEventTypes.CB);

                if (CurrentDataObject is WorkShopNode) // 1 - Если выбран в DBexplorer цех - запрашиваем файл.
                {
                    curShopId = (CurrentDataObject as WorkShopNode).Identifier;
                    // A workshop export passes no point IDs, so the controller gets the shop ID
                    // together with an empty ID array.
                    isShopsIDs = new Guid[] { };
                    SaveFileDialog dlg = new SaveFileDialog();
                    
                    dlg.FileName = defFileName;
                    // Existence checks are turned off because the target is a new zip file to be
                    // written.
                    dlg.CheckFileExists = false;
                    dlg.CheckPathExists = false;
                    dlg.Title = ResourceLoaderStr.GetString("LongSignalFileExportDlg_Title");
                    dlg.Filter = ResourceLoaderStr.GetString("LongSignalsFileImport_Filter");
                    // Cancelling ends the command before any controller is created or any export
                    // runs.
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                        return;

                    destPath = dlg.FileNames[0];
                }
                else if (CurrentDataObject is LongSignalPointNode) // 2 - если выбрана отдельная точка - предлагаем выбрать доп. точки и файл
                {
                    LongSignalPointNode node = CurrentDataObject as LongSignalPointNode;
                    curMachineFullPath = node.ParentMachine.FullPath;
                    curMachineId = ParentMachine(node).Identifier;
                    // All long-signal points of the parent machine are offered, and each item is
                    // cast to LongSignalPointNode. The clicked point is marked later through
                    // firstKey so the dialog can single it out.
                    foreach (PointNode p in node.ParentMachine.LongSignalPoints.PointNodes)
                        curLsPoints.Add((LongSignalPointNode)p);
                }
                else if (CurrentDataObject is LongSignalPointsNode) // 3 - если выбрана папка точек - предлагаем выбрать доп. точки и файл
                {
                    LongSignalPointsNode node = CurrentDataObject as LongSignalPointsNode;
                    curMachineFullPath = node.ParentMachine.FullPath;
                    curMachineId = ParentMachine(node).Identifier;
                    // Only the points of the selected folder are offered here, not the other
                    // collections of the machine.
                    foreach (PointNode p in node.PointNodes)
                        curLsPoints.Add((LongSignalPointNode)p);
                }
                else if (CurrentDataObject is AdditionalDataNode) // 4 - если выбрана группа доп. данных
                {
                    AdditionalDataNode node = CurrentDataObject as AdditionalDataNode;
                    curMachineFullPath = node.ParentMachine.FullPath;
                    curMachineId = ParentMachine(node).Identifier;
                    // The additional-data group contributes the points of its LongSignalPoints
                    // collection.
                    foreach (PointNode p in node.LongSignalPoints.PointNodes)
                        curLsPoints.Add((LongSignalPointNode)p);
                }
                else if (CurrentDataObject is MachineNode) // 5 - если выбран станок
                {
                    MachineNode node = CurrentDataObject as MachineNode;
                    curMachineFullPath = node.FullPath;
                    curMachineId = node.Identifier;
                    // A machine offers its own long-signal points, plus filtered ordinary points
                    // from all of its elements below.
                    foreach (PointNode p in node.LongSignalPoints.PointNodes)
                        curLsPoints.Add((LongSignalPointNode)p);
                    
                    //Заполняем доп. точки, принадлежащие данному станку, согласно фильтру доступа
                    if (m_lsShopMachinePointIDs.ContainsKey(node.ParentWorkShop.Identifier))
                    {
                        // Outer key is the workshop ID, inner key the machine ID, and the value is
                        // the allowed point IDs. If either key is missing, otherPoints stays empty
                        // and only long-signal points are offered.
                        Dictionary<Guid, Guid[]> curShopMachineIDs = m_lsShopMachinePointIDs[node.ParentWorkShop.Identifier];
                        if (curShopMachineIDs.ContainsKey(node.Identifier))
                        {
                            Guid[] curPointIDs = curShopMachineIDs[node.Identifier];

                            // Elements are read with the key i + 1, so when Count is 3 the lookups
                            // are 1, 2 and 3.
                            for (int i = 0; i < node.MachineElements.Count; i++)
                            {
                                PointsNode pointCollection = node.MachineElements[i + 1].ModelElement.Points;
                                
                                foreach (PointNode lsPoint in pointCollection.PointNodes)
                                {
                                    // Linear match against the allowed IDs. The break adds a point
                                    // once even if its ID occurs twice in the array. For example,
                                    // 10 points and 4 IDs take at most 40 comparisons.
                                    foreach (Guid pointId in curPointIDs)
                                    {
                                        if (lsPoint.Identifier == pointId)
                                        {
                                            otherPoints.Add(lsPoint);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (CurrentDataObject is MachineElementNode) // 6 - если выбран компонент
                {
                    // A component offers no long-signal points, only those of its model element's
                    // points that pass the filter.
                    MachineElementNode node = CurrentDataObject as MachineElementNode;
                    curMachineFullPath = node.ParentMachine.FullPath;
                    curMachineId = node.ParentMachine.Identifier;

                    //Заполняем доп. точки, принадлежащие данному компоненту, согласно фильтру доступа

                    if (m_lsShopMachinePointIDs.ContainsKey(node.ParentMachine.ParentWorkShop.Identifier))
                    {
                        Dictionary<Guid, Guid[]> curShopMachineIDs = m_lsShopMachinePointIDs[node.ParentMachine.ParentWorkShop.Identifier];
                        if (curShopMachineIDs.ContainsKey(curMachineId))
                        {
                            Guid[] curPointIDs = curShopMachineIDs[curMachineId];
                            
                            PointsNode pointCollection = node.ModelElement.Points;

                            foreach (PointNode lsPoint in pointCollection.PointNodes)
                            {
                                foreach (Guid pointId in curPointIDs)
                                {
                                    if (lsPoint.Identifier == pointId)
                                    {
                                        otherPoints.Add(lsPoint);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (CurrentDataObject is PointNode) // 7 - если выбрана обычная измерительная точка с параметрами CB или GoE (но не привязанными к точкам доп. данных)
                {
                    PointNode node = CurrentDataObject as PointNode;
                    curMachineFullPath = node.ParentMachine.FullPath;
                    curMachineId = node.ParentMachine.Identifier;

                    //Заполняем доп. точки, согласно фильтру доступа

                    if (m_lsShopMachinePointIDs.ContainsKey(node.ParentMachine.ParentWorkShop.Identifier))
                    {
                        Dictionary<Guid, Guid[]> curShopMachineIDs = m_lsShopMachinePointIDs[node.ParentMachine.ParentWorkShop.Identifier];
                        if (curShopMachineIDs.ContainsKey(curMachineId))
                        {
                            Guid[] curPointIDs = curShopMachineIDs[curMachineId];

                            // For one ordinary point, the candidates are all filtered points of
                            // the same machine element, so siblings can be exported together with
                            // the selected point.
                            PointsNode pointCollection = node.ParentMachineElement.Points;

                            foreach (PointNode lsPoint in pointCollection.PointNodes)
                            {
                                foreach (Guid pointId in curPointIDs)
                                {
                                    if (lsPoint.Identifier == pointId)
                                    {
                                        otherPoints.Add(lsPoint);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                #region 2 - 7 часть обработки - отображаем диалог с точками, с возможностью выбора точек
                // Every selection except a workshop reaches the point dialog, including an object
                // of none of the tested types; such an object brings empty candidate lists.
                if (!(CurrentDataObject is WorkShopNode))
                {
                    // Keys have the form "Group\Point". otherPoints are added first and
                    // curLsPoints after them; the index mapping after the dialog depends on this
                    // order.
                    List<string> pointNames = new List<string>(); //Названия точек без пути до них - то что являются видимыми в свойствах точки

                    for (int i = 0; i < otherPoints.Count; i++)
                    {
                        //Если точка является точкой доп. данных - добавляем ключ в первой части пути. Указывает на название группы, так как обработан специальным образом
                        pointNames.Add(otherPoints[i].ParentNode.NodeName + "\\" + otherPoints[i].NodeName);
                    }

                    for (int i = 0; i < curLsPoints.Count; i++)
                    {
                        //Для точек у которых параметры такие, как у точки CB - доп. точек - добавляем ключ в первой части пути. Указывает на название группы, так как обработаны специальным образом
                        pointNames.Add(curLsPoints[i].ParentMachine.AdditionalDataNode.NodeName + "\\" + curLsPoints[i].NodeName);
                    }

                    // "_" is used when the selection is not a single point. For a point, the key
                    // is built exactly as in pointNames so the dialog can match it to an entry.
                    string firstKey = "_"; //Ключ точки, относительно которой был выбран экспорт
                    // The LongSignalPointNode test comes before the PointNode test, and whichever
                    // matches first decides which group name forms the key.
                    if (CurrentDataObject is LongSignalPointNode)
                    {
                        firstKey = (CurrentDataObject as LongSignalPointNode).ParentMachine.AdditionalDataNode.NodeName + "\\" + (CurrentDataObject as LongSignalPointNode).NodeName;
                    }
                    else if (CurrentDataObject is PointNode)
                    {
                        firstKey = (CurrentDataObject as PointNode).ParentNode.NodeName + "\\" + (CurrentDataObject as PointNode).NodeName;
                    }

                    // The first argument is true only when a single point was selected. Title,
                    // filter and default file name match those used for the workshop save dialog.
                    DlgOrtExportParams dlg = new DlgOrtExportParams(CurrentDataObject is LongSignalPointNode || CurrentDataObject is PointNode, pointNames, firstKey, curMachineFullPath, ResourceLoaderStr.GetString("LongSignalFileExportDlg_Title"), ResourceLoaderStr.GetString("LongSignalsFileImport_Filter"), defFileName);
                    if (dlg.ShowDialog() != DialogResult.OK) return;


                    //Считаем выбранные Guid - идентификаторы выбранных точек - включая точку, относительно которой экспорт
                    isShopsIDs = new Guid[dlg.m_ChoosedPointsNames.Count];
                    // Each chosen key is turned back into an ID through its index in pointNames.
                    // An index below otherPoints.Count selects from otherPoints; a higher one
                    // selects from curLsPoints after subtracting otherPoints.Count. With 2
                    // ordinary and 3 long-signal points, index 3 gives curLsPoints[1]. IndexOf
                    // returns the first match, so two points with the same key both resolve to the
                    // earlier one.
                    for (int i = 0; i < dlg.m_ChoosedPointsNames.Count; i++)
                    {
                        int idx = pointNames.IndexOf(dlg.m_ChoosedPointsNames[i]);
                        if (idx < otherPoints.Count)
                            isShopsIDs[i] = otherPoints[idx].Identifier;
                        else
                            isShopsIDs[i] = curLsPoints[idx - otherPoints.Count].Identifier;
                    }
                    // Output path chosen in the point dialog.
                    destPath = dlg.Destination;
                }
                #endregion

                // The controller works through the main form's current connection controller.
                ExportLongSignalPointsController ctrl = new ExportLongSignalPointsController(MainForm.CurConnectController);

                // Requests one point per file with no range split, stored as a zip at destPath.
                // Both date arguments are the same DateTime.Now moment pair, and false is passed
                // for the flag before the path.
                List<Zenledor.VDEConnectivity.SQL2FileTransferTaskDO> arrayResult = ctrl.ExportLongSignalPointsData(curShopId, curMachineId, isShopsIDs, ExportDataFormat.OnePointIntoFile, ExportRange.NoSplit, DateTime.Now, DateTime.Now, ExportStorageOption.ZipFile, false, destPath);
                // Runs right after the controller call, before results are inspected, so it also
                // runs when tasks report errors.
                MainForm.UpdateEventLogIcon();
                
                bool hasErrors = false;
                // A null result list counts as no errors. Otherwise the scan stops at the first
                // task with AnyErrors set.
                if (arrayResult != null)
                foreach (Zenledor.VDEConnectivity.SQL2FileTransferTaskDO task in arrayResult)
                {
                    if (task.AnyErrors)
                    {
                        hasErrors = true;
                        break;
                    }
                }

                
                // One message box covers both outcomes. hasErrors picks the exclamation icon and
                // error text, otherwise the information icon and success text; both texts are
                // formatted with destPath.
                VdeMessageBox.Show(this, ResourceLoaderStr.GetString("LongSignalFileExport_Finished"), ResourceLoaderStr.GetString("LongSignalFileExport_StatCaption"), (hasErrors) ? MessageBoxIcon.Exclamation : MessageBoxIcon.Information, (hasErrors) ? String.Format(ResourceLoaderStr.GetString("LongSignalFileExport_Error"), destPath) : String.Format(ResourceLoaderStr.GetString("LongSignalFileExport_ExportSuccessfully"), destPath));
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
            }
        }
        /// <summary>
        /// Always shows the command. It is enabled only when the rights string contains "R" and the
        /// selection has something exportable. Any non-VDException is wrapped in a VDException
        /// before handling.
        /// </summary>
        private void FileLongSignalsExportPoint_Update(Command cmd)
        {
            try
            {
                cmd.Visible = true;

                bool activateCMD = false;
                bool CanRead = false;

                // If the current object is not a StructNode, node and every cast below are null,
                // and the command stays disabled.
                StructNode node = CurrentDataObject as StructNode;
                if(MainForm.TheForm.UserRights != null)
                    CanRead = MainForm.TheForm.UserRights.Contains("R");

                // The else-if chain takes the first non-null cast in the order tested. A node that
                // matches several types is handled by the earliest test.
                WorkShopNode shop = node as WorkShopNode;
                MachineNode mach = node as MachineNode;
                LongSignalPointNode curPoint = node as LongSignalPointNode;
                LongSignalPointsNode curPoints = node as LongSignalPointsNode;
                AdditionalDataNode curAdditional = node as AdditionalDataNode;
                MachineElementNode machElem = node as MachineElementNode;
                PointNode pNode = node as PointNode;

                // A workshop is enabled if any of its machines has long-signal points. It is also
                // enabled if the shop is a key in the filter map, even when no machine of its own
                // is listed there.
                if (shop != null)
                {
                    foreach (KeyValuePair<Guid, MachineNode> machNode in shop.Machines)
                    {
                        if (machNode.Value.LongSignalPoints.Count > 0)
                        {
                            activateCMD = true;
                            break;
                        }
                    }
                    if (!activateCMD && m_lsShopMachinePointIDs.ContainsKey(shop.Identifier))
                    {
                        activateCMD = true;
                    }
                }
                else if (mach != null)
                {
                    // A machine is enabled by its own long-signal points, or by its ID appearing
                    // in any shop's inner dictionary; every shop is searched without using the
                    // machine's parent workshop.
                    activateCMD = mach.LongSignalPoints.Count > 0;

                    if (!activateCMD)
                    {
                        foreach (Dictionary<Guid, Guid[]> dic in m_lsShopMachinePointIDs.Values)
                        {
                            if (dic.ContainsKey(mach.Identifier))
                            {
                                activateCMD = true;
                                break;
                            }
                        }
                    }
                }
                else if (curPoint != null)
                {
                    // A selected long-signal point always qualifies; the read right is still
                    // required at the end.
                    activateCMD = true;
                }
                else if (curPoints != null)
                {
                    // A FirstPointNumber of -1 leaves the folder disabled.
                    if (curPoints.FirstPointNumber != -1)
                       activateCMD = true;
                }
                else if (curAdditional != null)
                {
                    // An additional-data group qualifies through its long-signal folder's
                    // FirstPointNumber, or through its machine appearing in the filter map.
                    if (curAdditional.LongSignalPoints.FirstPointNumber != -1)
                        activateCMD = true;

                    if (!activateCMD)
                    {
                        foreach (Dictionary<Guid, Guid[]> dic in m_lsShopMachinePointIDs.Values)
                        {
                            if (dic.ContainsKey(curAdditional.ParentMachine.Identifier))
                            {
                                activateCMD = true;
                                break;
                            }
                        }
                    }
                }
                else if (machElem != null)
                {
                    if (!activateCMD)
                    {
                        // A component is enabled when its machine appears in any shop's filter
                        // map, even if none of the component's own points are listed.
                        foreach (Dictionary<Guid, Guid[]> dic in m_lsShopMachinePointIDs.Values)
                        {
                            if (dic.ContainsKey(machElem.ParentMachine.Identifier))
                            {
                                activateCMD = true;
                                break;
                            }
                        }
                    }
                }
                else if (pNode != null)
                {
                    if (!activateCMD)
                    {
                        // An ordinary point is enabled only when its own ID is listed for its
                        // machine under its workshop, which is a stricter test than the one for a
                        // component.
                        if (m_lsShopMachinePointIDs.ContainsKey(pNode.ParentMachine.ParentWorkShop.Identifier))
                        {
                            Dictionary<Guid, Guid[]> dic = m_lsShopMachinePointIDs[pNode.ParentMachine.ParentWorkShop.Identifier];
                            if (dic.ContainsKey(pNode.ParentMachine.Identifier))
                            {
                                Guid[] pointIDs = dic[pNode.ParentMachine.Identifier];

                                foreach (Guid gid in pointIDs)
                                {
                                    if (pNode.Identifier == gid)
                                    {
                                        activateCMD = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // The read right gates everything: with a null UserRights or no "R", the command
                // is disabled whatever activateCMD says.
                cmd.Enabled = (CanRead) ? activateCMD : false;
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
            }
            catch (Exception ex)
            {
                MainForm.TreatVDException(new VDException(ex));
            }
        }

        /// <summary>
        /// Imports one or more long-signal files chosen in a multi-select dialog. It then refreshes
        /// the tree and the current page and shows the per-file results. Cancelling returns before
        /// any import work.
        /// </summary>
        private void FileLongSignalsImport_Execute(Command cmd)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // Existence checks are off; the file list is checked afterwards by
            // CheckFileNamesValidity, and a false result ends the command.
            dlg.CheckFileExists = false;
            dlg.CheckPathExists = false;
            dlg.Multiselect = true;
            dlg.Title = ResourceLoaderStr.GetString("LongSignalsFileImport_Title");
            dlg.Filter = ResourceLoaderStr.GetString("LongSignalsFileImport_Filter");
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;

            try
            {
                List<string> listFileNames;
                // Reading FileNames has its own try, so a failure there shows the invalid-names
                // message and returns instead of reaching TreatVDException.
                try
                {
                    listFileNames = new List<string>(dlg.FileNames);
                }
                catch (Exception)
                {
                    MessageBox.Show(this, ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityText"), ResourceLoaderStr.GetString("ImportDataFileNamesNotValidityCaption"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                if (!CheckFileNamesValidity(listFileNames))
                    return;

                // The VDE-specific controller is held through its base type,
                // ImportLongSignalFilesController.
                ImportLongSignalFilesController ctrl = new VDEImportLongSignalFilesController(MainForm.CurConnectController); // : ImportLongSignalFilesController

                // Returns one ImportFileResultDO list that is shown to the user at the end.
                List<ImportFileResultDO> fileResults = ctrl.ImportLongSignalFilesData(listFileNames, false, InspectionsSource.LongSignalFiles);
                
                MainForm.UpdateEventLogIcon();
                
                // The current object's path is stored before the tree is refreshed, while
                // CurrentDataObject still refers to the node selected before the import.
                PathToCurrentObject = (CurrentDataObject as StructNode).FullPath;
                UpdateTreeIcons();
                RefreshDataBaseTreeOnDataChanged();

                RefreshDataOnCurrentPage();

                // Results are shown last, after the tree icons, tree and page have been refreshed.
                ShowImportResult(dlg.Title, ResourceLoaderStr.GetString("LongSignalsFileImport_Finished"), fileResults);
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
            }
        }

        /// <summary>
        /// Import does not depend on the selection: it is always visible and enabled only by the
        /// "W" right.
        /// </summary>
        private void FileLongSignalsImport_Update(Command cmd)
        {
            bool activateCMD = false;
            if (MainForm.TheForm.UserRights != null)
                activateCMD = MainForm.TheForm.UserRights.Contains("W");

            cmd.Visible = true;
            cmd.Enabled = activateCMD;
        }

        /// <summary>
        /// Renames an OutRoute point. The list of sibling names, minus the point's own name, goes
        /// to DlgQueryName; name is passed by ref and holds the user's entry after OK.
        /// </summary>
        private void RenameOutroutePoint_Execute(Command cmd)
        {
            OutRoutePointNode node = CurrentDataObject as OutRoutePointNode;
            string name = node.NodeName;

            OutRoutePointsNode pointCollection = node.ParentMachine.ORTPoints;

            List<string> lstNames = new List<string>();
            foreach (PointNode item in pointCollection.PointNodes)
            {
                lstNames.Add(item.NodeName);
            }
            // List.Remove drops only the first occurrence, so if a sibling shares this name, that
            // name stays in the list.
            lstNames.Remove(name);

            //	Показать диалог для изменения имени
            DialogResult dr = DlgQueryName.Show(MainForm.TheForm, ResourceLoaderStr.GetString("RenameOutroutePoint_DlgTitle"), ResourceLoaderStr.GetString("RenameOutroutePoint_DlgHint"), lstNames, ResourceLoaderStr.GetString("RenameOutroutePoint_ORTPoint"), ref name);
            if (dr != DialogResult.OK)
                return;

            // Repaints the main form after the modal dialog closes, before the rename call.
            MainForm.TheForm.Update();

            // The collection is renamed first, by the model point's MPointProperties identifier.
            // If that throws, the tree text and the data page keep the old name.
            try
            {
                //	Переименовать измерительную точку
                node.ParentMachine.ORTPoints.RenamePoint(node.ModelPoint.MPointProperties.Identifier, name);

                //	Переименовать запись в дереве объектов
                dbTreeControl.SelectedNode.Text = name;

                // The open page is reached through the selected tab's Tag and is notified only if
                // that Tag holds a DataPage.
                DataPage curPage = null;
                if (m_DataPages != null && m_DataPages.SelectedTab != null && m_DataPages.SelectedTab.Tag != null)
                    curPage = m_DataPages.SelectedTab.Tag as DataPage;

                if (curPage != null) curPage.ObjectRenamed(name);
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
            }
        }

        /// <summary>
        /// Visible only for an OutRoutePointNode, and enabled only when visible and the rights
        /// string contains "W".
        /// </summary>
        private void RenameOutroutePoint_Update(Command cmd)
        {
            cmd.Visible = (CurrentDataObject is OutRoutePointNode);

            bool activateCMD = false;
            if (MainForm.TheForm.UserRights != null)
                activateCMD = MainForm.TheForm.UserRights.Contains("W");

            cmd.Enabled = (cmd.Visible) ? activateCMD : false;
        }

        /// <summary>
        /// Deletes an OutRoute point. IsCanDelete can refuse with a reason that is shown to the
        /// user. After a confirmation, the point is removed from the collection and then its branch
        /// is pruned from the tree.
        /// </summary>
        private void DeleteOutroutePoint_Execute(Command cmd)
        {
            string reason;
            if (!((StructNode)CurrentDataObject).IsCanDelete(out reason))
            {
                MessageBox.Show(reason, ResourceLoaderStr.GetString("AskDeleteObjectCaption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The confirmation names the selected tree node by its text.
            if (!AskDeleteObject(dbTreeControl.SelectedNode.Text))
                return;

            MainForm.UseWaitCursorForLongOperation();
            try
            {
                OutRoutePointNode node = CurrentDataObject as OutRoutePointNode;

                //	Удаляем точку из базы
                node.ParentMachine.ORTPoints.DeletePoint(node.Identifier);

                // The tree is pruned only after DeletePoint succeeds; an exception skips straight
                // to the catch and leaves the tree unchanged.
                TreeNode parent = dbTreeControl.SelectedNode.Parent;
                // Count is read after the delete, so 0 means the last point is gone. If the
                // grandparent's only child is the folder, the grandparent is removed; with
                // children [folder, other] only the folder is removed.
                if (node.ParentMachine.ORTPoints.Count == 0 && parent != null)
                {
                    //	Если была последняя точка, то удаляем папку
                    if (parent.Parent != null && parent.Parent.Nodes.Count == 1)
                        parent.Parent.Remove();
                    else
                        parent.Remove();
                }
                else
                {
                    // While points remain, only the deleted point's own tree node is removed.
                    dbTreeControl.SelectedNode.Remove();
                }
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
            }
        }

        /// <summary>
        /// Same rule as rename: visible only for an OutRoutePointNode, and enabled with the "W"
        /// right.
        /// </summary>
        private void DeleteOutroutePoint_Update(Command cmd)
        {
            cmd.Visible = (CurrentDataObject is OutRoutePointNode);

            bool activateCMD = false;
            if (MainForm.TheForm.UserRights != null)
                activateCMD = MainForm.TheForm.UserRights.Contains("W");

            cmd.Enabled = (cmd.Visible) ? activateCMD : false;
        }
        
        /// <summary>
        /// Same flow as the OutRoute rename, applied to the machine's LongSignalPoints collection
        /// with its own resource strings.
        /// </summary>
        private void RenameLongSignalPoint_Execute(Command cmd)
        {
            LongSignalPointNode node = CurrentDataObject as LongSignalPointNode;
            string name = node.NodeName;

            LongSignalPointsNode pointCollection = node.ParentMachine.LongSignalPoints;

            List<string> lstNames = new List<string>();
            foreach (PointNode item in pointCollection.PointNodes)
            {
                lstNames.Add(item.NodeName);
            }
            // Only the first entry equal to the current name is removed from the names passed to
            // the dialog.
            lstNames.Remove(name);

            //	Показать диалог для изменения имени
            DialogResult dr = DlgQueryName.Show(MainForm.TheForm, ResourceLoaderStr.GetString("RenameLongSignalPoint_DlgTitle"), ResourceLoaderStr.GetString("RenameLongSignalPoint_DlgHint"), lstNames, ResourceLoaderStr.GetString("RenameLongSignalPoint_ORTPoint"), ref name);
            if (dr != DialogResult.OK)
                return;

            MainForm.TheForm.Update();

            try
            {
                //	Переименовать измерительную точку
                node.ParentMachine.LongSignalPoints.RenamePoint(node.ModelPoint.MPointProperties.Identifier, name);

                //	Переименовать запись в дереве объектов
                dbTreeControl.SelectedNode.Text = name;

                DataPage curPage = null;
                if (m_DataPages != null && m_DataPages.SelectedTab != null && m_DataPages.SelectedTab.Tag != null)
                    curPage = m_DataPages.SelectedTab.Tag as DataPage;

                if (curPage != null) curPage.ObjectRenamed(name);
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
            }
        }

        /// <summary>
        /// Visible only for a LongSignalPointNode, and enabled with the "W" right.
        /// </summary>
        private void RenameLongSignalPoint_Update(Command cmd)
        {
            cmd.Visible = (CurrentDataObject is LongSignalPointNode);

            bool activateCMD = false;
            if (MainForm.TheForm.UserRights != null)
                activateCMD = MainForm.TheForm.UserRights.Contains("W");

            cmd.Enabled = (cmd.Visible) ? activateCMD : false;
        }

        /// <summary>
        /// Same flow as the OutRoute delete, applied to LongSignalPoints. The same folder and
        /// grandparent pruning happens when the last point goes.
        /// </summary>
        private void DeleteLongSignalPoint_Execute(Command cmd)
        {
            string reason;
            if (!((StructNode)CurrentDataObject).IsCanDelete(out reason))
            {
                MessageBox.Show(reason, ResourceLoaderStr.GetString("AskDeleteObjectCaption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (!AskDeleteObject(dbTreeControl.SelectedNode.Text))
                return;

            MainForm.UseWaitCursorForLongOperation();
            try
            {
                LongSignalPointNode node = CurrentDataObject as LongSignalPointNode;

                //	Удаляем точку из базы
                node.ParentMachine.LongSignalPoints.DeletePoint(node.Identifier);

                TreeNode parent = dbTreeControl.SelectedNode.Parent;
                // Count is taken after DeletePoint; 0 leads to removing the folder, or its
                // grandparent when the folder is that node's only child.
                if (node.ParentMachine.LongSignalPoints.Count == 0 && parent != null)
                {
                    //	Если была последняя точка, то удаляем папку
                    if (parent.Parent != null && parent.Parent.Nodes.Count == 1)
                        parent.Parent.Remove();
                    else
                        parent.Remove();
                }
                else
                {
                    dbTreeControl.SelectedNode.Remove();
                }
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
            }
        }

        private void DeleteLongSignalPoint_Update(Command cmd)
        {
            cmd.Visible = (CurrentDataObject is LongSignalPointNode);

            bool activateCMD = false;
            if (MainForm.TheForm.UserRights != null)
                activateCMD = MainForm.TheForm.UserRights.Contains("W");

            cmd.Enabled = (cmd.Visible) ? activateCMD : false;
        }

        /// <summary>
        /// Same rename flow, applied to the machine's DeviceAPFPoints collection with the device
        /// APF resource strings.
        /// </summary>
        private void RenameAPFPoint_Execute(Command cmd)
        {
            DeviceAPFPointNode node = CurrentDataObject as DeviceAPFPointNode;
            string name = node.NodeName;

            DeviceAPFPointsNode pointCollection = node.ParentMachine.DeviceAPFPoints;

            List<string> lstNames = new List<string>();
            foreach (PointNode item in pointCollection.PointNodes)
            {
                lstNames.Add(item.NodeName);
            }
            lstNames.Remove(name);

            //	Показать диалог для изменения имени
            DialogResult dr = DlgQueryName.Show(MainForm.TheForm, ResourceLoaderStr.GetString("RenameDeviceAPFPoint_DlgTitle"), ResourceLoaderStr.GetString("RenameDeviceAPFPoint_DlgHint"), lstNames, ResourceLoaderStr.GetString("RenameDeviceAPFPoint_ORTPoint"), ref name);
            if (dr != DialogResult.OK)
                return;

            MainForm.TheForm.Update();

            try
            {
                //	Переименовать измерительную точку
                node.ParentMachine.DeviceAPFPoints.RenamePoint(node.ModelPoint.MPointProperties.Identifier, name);

                //	Переименовать запись в дереве объектов
                dbTreeControl.SelectedNode.Text = name;

                DataPage curPage = null;
                if (m_DataPages != null && m_DataPages.SelectedTab != null && m_DataPages.SelectedTab.Tag != null)
                    curPage = m_DataPages.SelectedTab.Tag as DataPage;

                if (curPage != null) curPage.ObjectRenamed(name);
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
            }
        }

        /// <summary>
        /// Visible only for a DeviceAPFPointNode, and enabled only when visible and the rights
        /// string contains "W".
        /// </summary>
        private void RenameAPFPoint_Update(Command cmd)
        {
            cmd.Visible = (CurrentDataObject is DeviceAPFPointNode);

            bool activateCMD = false;
            if (MainForm.TheForm.UserRights != null)
                activateCMD = MainForm.TheForm.UserRights.Contains("W");

            cmd.Enabled = (cmd.Visible) ? activateCMD : false;
        }
    }
}
