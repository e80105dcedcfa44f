/*
 * Dialog in which the user matches each route entry read from device data files to a machine, an
 * element and a point of a target workshop, and which then writes those choices back into the
 * files. The constructor turns the parallel route, time, direction and point-number inputs into
 * rows of a DataTable. A DataGrid shows the table, and its three combo-box columns are filled on
 * demand by MachineFill, ElementFill and PointFill. Default choices come from the First…ToImport
 * helpers, which all rest on the direction test in IsImportPointAllowed. The Changed handlers keep
 * each row consistent, and the import handler stores point, machine and system identifiers into
 * each row's file.
 */
namespace Zenledor.VDEaxPDVO
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Astd3DataFiles;
    using Astd3DataFileLib;
    using DomainObjects;
    using VDEFacade;
    using VDEHModel;

    /// <summary>
    /// Форма привязки точек маршрута прибора к станкам, элементам и точкам базы данных.
    /// </summary>
    public class DlgAPFPointsToMachineLink : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set to true by the constructor and kept that way until the import handler runs. After
        /// that it is true only if at least one row had a machine item with a Node.
        /// </summary>
        public bool MachinesAssigned;
        /// <summary>
        /// Names of the files handled by the import handler, in row order. A name is added in a
        /// finally block, so it is recorded even when writing that file threw.
        /// </summary>
        public List<string> ImportedFiles;

        /// <summary>
        /// The grid is created in code rather than by the designer. InitForm places it on the form,
        /// and the constructor binds it to namesDataTable.
        /// </summary>
        private readonly DataGrid m_Grid = new DataGrid();
        /// <summary>
        /// Holds one row per route entry, and row index i matches index i of every per-row array.
        /// Combo cells hold ItemForCombobox objects rather than text.
        /// </summary>
        private readonly System.Data.DataTable namesDataTable;

        /// <summary>
        /// Maps each shop machine identifier to an "other points" group item. The group starts with
        /// the points passed in for that machine, and PointChanged adds any point names the user
        /// types. The group stands in the element cell when no real element fits.
        /// </summary>
        private readonly Dictionary<Guid, ItemForCombobox> m_PointDefItems =
            new Dictionary<Guid, ItemForCombobox>();

        /// <summary>
        /// One shared "-" placeholder used to blank element and point cells.
        /// </summary>
        private readonly ItemForCombobox m_ItemEmpty = new ItemForCombobox("-");
        /// <summary>Целевой цех.</summary>
        private readonly WorkShopNode m_TargetWorkShop;

        /// <summary>Имя файла, откуда имеется информация о параметрах.</summary>
        private readonly string[] m_FileNames;
        /// <summary>Имя точки в файле.</summary>
        private readonly string[] m_PointName;
        /// <summary>Имя станка в файле.</summary>
        private readonly string[] m_MachineName;
        /// <summary>Дата и время загрузки данных в файл.</summary>
        private readonly DateTime[] m_Times;
        /// <summary>Массив направлений файла.</summary>
        private readonly DirectionTypes[][] m_Directions;
        /// <summary>
        /// Point numbers shown in the first column, copied per row from the constructor argument.
        /// </summary>
        private readonly int[] PointsNum;// массив номеров точек
        /// <summary>Конструктор.</summary>
        public DlgAPFPointsToMachineLink(
                                      WorkShopNode shop,
            IList<string[]> route,
            DateTime[] Times,
            DirectionTypes[][] directions,
            IDictionary<Guid, PointDO[]> lsMachinesPoints,
            int[] pointsNumber)
        {
            MachinesAssigned = true;
            InitializeComponent();
            m_TargetWorkShop = shop;
            m_Directions = directions;
            m_PointName = new string[route.Count];
            m_MachineName = new string[route.Count];
            m_FileNames = new string[route.Count];
            PointsNum = new int[route.Count];
            // Each route entry is read as [0] file name, [1] machine name in the file, [2] point
            // name in the file. pointsNumber must be at least as long as route.
            for (int i = 0; i < route.Count; i++)
            {
                m_FileNames[i] = route[i][0];
                m_MachineName[i] = route[i][1];
                m_PointName[i] = route[i][2];
                PointsNum[i] = pointsNumber[i];
            }

            this.ImportedFiles = new List<string>();
            m_Times = Times;
            // Machines is indexed positionally from 1 to Count inclusive. It is also indexed by
            // Identifier elsewhere. lsMachinesPoints needs an entry for every machine identifier,
            // because its points are copied into that machine's group.
            for (int i = 1; i <= m_TargetWorkShop.Machines.Count; i++)
            {
                var item = new ItemForCombobox(ResourceLoaderStr.GetString("itemName_LSBOtherPoints"));
                m_PointDefItems.Add(m_TargetWorkShop.Machines[i].Identifier, item);
                var pointList = lsMachinesPoints[m_TargetWorkShop.Machines[i].Identifier];
                for (int j = 0; j < pointList.Length; j++)
                {
                    item.SubItems.Add(pointList[j]);
                }
            }

            // Runs after InitializeComponent because it sets texts on designer-created controls.
            this.InitForm();
            // The table name must equal the MappingName set in AddGridStyle, or the grid will not
            // apply the custom column style.
            this.namesDataTable =
                    new System.Data.DataTable(ResourceLoaderStr.GetString("txtNamesTableName"));
            // Column names are the resource strings themselves. Every later cell access looks them
            // up by the same strings, so all uses must change together.
            this.namesDataTable.Columns.Add(
                new System.Data.DataColumn(ResourceLoaderStr.GetString("txtPointNumber")));
            this.namesDataTable.Columns.Add(
                new System.Data.DataColumn(ResourceLoaderStr.GetString("txtDateTime")));
            this.namesDataTable.Columns.Add(
                new System.Data.DataColumn(ResourceLoaderStr.GetString("txtElementName"), typeof(ItemForCombobox)));
            this.namesDataTable.Columns.Add(
                new System.Data.DataColumn(ResourceLoaderStr.GetString("txtPointName"), typeof(ItemForCombobox)));
            this.namesDataTable.Columns.Add(
                new System.Data.DataColumn(ResourceLoaderStr.GetString("txtMachineNameInDB")));
            this.namesDataTable.Columns.Add(
                new System.Data.DataColumn(ResourceLoaderStr.GetString("txtMachineName"), typeof(ItemForCombobox)));

            this.namesDataTable.Columns[ResourceLoaderStr.GetString("txtPointNumber")].ReadOnly = true;
            // Style first, then rows, then binding. The DataView that is adjusted below exists
            // only once DataSource has been set.
            AddGridStyle();
            this.AddData();

            m_Grid.DataSource = this.namesDataTable;
            // The DataView behind the binding is fetched through the form's BindingContext so the
            // grid cannot add or delete rows. This keeps row numbers aligned with the per-row
            // arrays that every handler indexes by row number.
            System.Windows.Forms.CurrencyManager myCurrencyManager =
                (System.Windows.Forms.CurrencyManager)this.BindingContext[m_Grid.DataSource, m_Grid.DataMember];
            System.Data.DataView myDataView = (System.Data.DataView)myCurrencyManager.List;
            myDataView.AllowNew = false;
            myDataView.AllowDelete = false;
            myDataView.ApplyDefaultSort = false;
            myDataView.ApplyDefaultSort = false;
            m_Grid.CaptionVisible = false;
            m_Grid.RowHeadersVisible = false;
            m_Grid.AllowSorting = false;
            m_Grid.RowHeaderWidth = 0;
            m_Grid.PreferredRowHeight = 90;
            m_Grid.FlatMode = false;
        }

        /// <summary>
        /// Builds the single table style of six columns: point number, date-time, element combo,
        /// point combo, file machine name and shop machine combo. Each combo column gets a fill
        /// handler, which supplies the list for a row, and a change handler, which updates
        /// dependent cells.
        /// </summary>
        private void AddGridStyle()
        {
            var myTableStyle = new System.Windows.Forms.DataGridTableStyle();
            myTableStyle.MappingName = ResourceLoaderStr.GetString("txtNamesTableName");

            #region Column 0
            var PointNumberColumn = new CustomDataGridTextBoxColumn();
            PointNumberColumn.MappingName = ResourceLoaderStr.GetString("txtPointNumber");
            PointNumberColumn.HeaderText = ResourceLoaderStr.GetString("txtPointNumber");
            PointNumberColumn.Width = 50;
            PointNumberColumn.ReadOnly = true;
            myTableStyle.GridColumnStyles.Add(PointNumberColumn);
            #endregion

            #region Column 1
            var DateTimeColumn = new CustomDataGridTextBoxColumn();
            DateTimeColumn.MappingName = ResourceLoaderStr.GetString("txtDateTime");
            DateTimeColumn.HeaderText = ResourceLoaderStr.GetString("txtDateTime");
            DateTimeColumn.Width = 120;
            DateTimeColumn.ReadOnly = true;
            myTableStyle.GridColumnStyles.Add(DateTimeColumn);
            #endregion

            #region ComboBox for Element
            // DropDownList limits the element cell to items that ElementFill offers.
            var ElementColumn = new CustomComboBoxColumn(ComboBoxStyle.DropDownList);
            ElementColumn.MappingName = ResourceLoaderStr.GetString("txtElementName");
            ElementColumn.HeaderText = ResourceLoaderStr.GetString("txtElementName");
            ElementColumn.Width = 125;
            ElementColumn.GetCBBItems += ElementFill;
            ElementColumn.DataChanged += ElementChanged;
            myTableStyle.GridColumnStyles.Add(ElementColumn);
            #endregion

            #region ComboBox for point
            // DropDown style lets the user type a point name not in the list. PointChanged turns
            // such text into a new entry of the machine's group.
            var PointColumn = new CustomComboBoxColumn(ComboBoxStyle.DropDown);
            PointColumn.MappingName = ResourceLoaderStr.GetString("txtPointName");
            PointColumn.HeaderText = ResourceLoaderStr.GetString("txtPointName");
            PointColumn.Width = 130;
            PointColumn.GetCBBItems += PointFill;
            PointColumn.DataChanged += PointChanged;
            myTableStyle.GridColumnStyles.Add(PointColumn);
            #endregion

            #region MachineName
            // This read-only column is mapped to txtMachineNameInDB and holds the machine name
            // read from the file, under the txtMachineName header. The combo column below is
            // mapped to txtMachineName and holds the chosen shop machine.
            var MachineNameColumn = new CustomDataGridTextBoxColumn();
            MachineNameColumn.MappingName = ResourceLoaderStr.GetString("txtMachineNameInDB");
            MachineNameColumn.HeaderText = ResourceLoaderStr.GetString("txtMachineName");
            MachineNameColumn.Width = 100;
            MachineNameColumn.ReadOnly = true;
            myTableStyle.GridColumnStyles.Add(MachineNameColumn);
            #endregion

            #region ComboBox for Machine
            var MachineColumn = new CustomComboBoxColumn(ComboBoxStyle.DropDownList);
            MachineColumn.MappingName = ResourceLoaderStr.GetString("txtMachineName");
            MachineColumn.HeaderText = ResourceLoaderStr.GetString("txtMachineNameInDB");
            MachineColumn.Width = 100;
            MachineColumn.GetCBBItems += MachineFill;
            MachineColumn.DataChanged += MachineChanged;
            myTableStyle.GridColumnStyles.Add(MachineColumn);

            #endregion

            myTableStyle.PreferredRowHeight = 22;
            myTableStyle.RowHeadersVisible = false;
            myTableStyle.AllowSorting = false;
            m_Grid.TableStyles.Add(myTableStyle);
            m_Grid.TableStyles[0].GridLineColor = Color.Gray;
        }

        /// <summary>
        /// Fills one row per entry of m_Times with default choices. The machine is the first one
        /// that has a compatible point, the element is that machine's first compatible element, and
        /// the point is that element's first compatible point. Undo calls this again, so the
        /// defaults must depend only on constructor data.
        /// </summary>
        private void AddData()
        {
            int cnt = 1;
            for (int i = 0; i < m_Times.Length; i++)
            {
                ItemForCombobox machine = null;
                ItemForCombobox element = null;
                ItemForCombobox point = null;

                // The lookups chain: each later lookup indexes the shop by the identifier of the
                // previous result.
                try
                {
                    machine = new ItemForCombobox(FirstMachineToImport(i));
                    element = new ItemForCombobox(FirstElementToImport(i, m_TargetWorkShop.Machines[machine.Node.Identifier].ModelMachine));
                    point = new ItemForCombobox(FirstPointToImport(i, m_TargetWorkShop.Machines[machine.Node.Identifier].ModelMachine.Elements[element.Identifier].Points));
                }
                catch
                {
                    // If a lookup throws, the code falls back according to the first item still
                    // missing. With no machine item it uses shop machine 1 with that machine's
                    // group and the file's point name. With no element it uses the machine's group
                    // and the file's point name. With no point it uses the file's point name as
                    // text.
                    if (machine == null)
                    {
                        machine = new ItemForCombobox(m_TargetWorkShop.Machines[1]);
                        element = m_PointDefItems[machine.Node.Identifier];
                        point = new ItemForCombobox(m_PointName[i]);
                    }
                    else if (element == null)
                    {
                        element = m_PointDefItems[machine.Node.Identifier];
                        point = new ItemForCombobox(m_PointName[i]);
                    }
                    else if (point == null)
                    {
                        point = new ItemForCombobox(m_PointName[i]);
                    }
                }

                ItemForCombobox elementBD = m_PointDefItems[machine.Node.Identifier];
                // Text item holding the machine name read from the file, shown read-only.
                ItemForCombobox machineBD = new ItemForCombobox(m_MachineName[i]);
                var row = namesDataTable.NewRow();
                cnt++;
                row[ResourceLoaderStr.GetString("txtPointNumber")] = PointsNum[i];
                row[ResourceLoaderStr.GetString("txtMachineName")] = machine;
                row[ResourceLoaderStr.GetString("txtElementName")] = element;
                row[ResourceLoaderStr.GetString("txtPointName")] = point;
                // Short date followed by long time, both in the current culture's format.
                row[ResourceLoaderStr.GetString("txtDateTime")] =
                    string.Format("{0} {1}", m_Times[i].ToShortDateString(), m_Times[i].ToLongTimeString());

                row[ResourceLoaderStr.GetString("txtMachineNameInDB")] = machineBD;
                namesDataTable.Rows.Add(row);
            }

            // Marks the freshly loaded rows as unchanged.
            namesDataTable.AcceptChanges();
        }

        private void InitForm()
        {
            // The grid is 44 pixels narrower than the form and sits at y 81, just below the route
            // labels, which end at 57 + 17 = 74. The anchors make it grow with the form.
            m_Grid.Size = new Size(this.Size.Width - 44, 150);

            m_Grid.Location = new System.Drawing.Point(12, 81);
            m_Grid.Margin = new System.Windows.Forms.Padding(3);
            m_Grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_Grid.TabStop = true;
            m_Grid.TabIndex = 1;

            this.Text = ResourceLoaderStr.GetString("dlgText_LSConfirm");
            this.picIcon.Image = System.Drawing.SystemIcons.Information.ToBitmap();
            this.butUndoChanges.Text = ResourceLoaderStr.GetString("btnText_APFUndoChanges");
            this.butImportToDB.Text = ResourceLoaderStr.GetString("btnText_APFImportToDB");
            this.butCancelImport.Text = ResourceLoaderStr.GetString("btnText_APFCancelImport");

            this.lblInfoMsg.Text = ResourceLoaderStr.GetString("lblText_APFInfoText");
            this.lblRoute.Text = ResourceLoaderStr.GetString("lblText_APFDeviceRoute");
            this.lblRouteName.Text = ResourceLoaderStr.GetString("lblText_APFDeviceRouteName");

            this.Controls.Add(m_Grid);
        }

        /// <summary>
        /// Offers a text-only "not defined" item first, then every shop machine in positional order
        /// 1..Count. A row whose machine item has no Node is skipped on import.
        /// </summary>
        private void MachineFill(object source, CustomComboBoxColumn.GetCBBItemsEventArgs e)
        {
            e.Items.Clear();
            ItemForCombobox notDefItem = new ItemForCombobox((ResourceLoaderStr.GetString("itemName_OOFRDBNotDefined")));
            e.Items.Add(notDefItem);
            for (int i = 1; i <= m_TargetWorkShop.Machines.Count; i++)
            {
                var item = new ItemForCombobox(m_TargetWorkShop.Machines[i]);
                e.Items.Add(item);
            }
        }

        /// <summary>
        /// Reads the row's current machine. If it has no Node, the list stays empty. Otherwise the
        /// list holds the machine's elements that contain at least one point compatible with the
        /// row, and the machine's "other points" group is always appended last.
        /// </summary>
        private void ElementFill(object source, CustomComboBoxColumn.GetCBBItemsEventArgs e)
        {
            ItemForCombobox machine = (ItemForCombobox)namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtMachineName")];
            e.Items.Clear();
            if (machine.Node != null)
            {
                // Elements are read positionally from 1 to Count, the same 1-based convention as
                // Machines.
                for (int i = 1; i < m_TargetWorkShop.Machines[machine.Node.Identifier].ModelMachine.Elements.Count + 1; i++)
                {
                    MachineModelElementNode item = m_TargetWorkShop.Machines[machine.Node.Identifier].ModelMachine.Elements[i];
                    if (this.IsImportElementAllowed(e.RowNum, item.Points))
                    {
                        var nItem = new ItemForCombobox(item);
                        e.Items.Add(nItem);
                    }
                }

                e.Items.Add(m_PointDefItems[machine.Node.Identifier]);
            }
        }

        /// <summary>
        /// Returns the first machine, in positional order, that has an element with a compatible
        /// point, or null if none has one.
        /// </summary>
        private MachineNode FirstMachineToImport(int source)
        {
            for (int i = 1; i <= m_TargetWorkShop.Machines.Count; i++)
            {
                if (IsImportMachineAllowed(source, m_TargetWorkShop.Machines[i].ModelMachine))
                {
                    return m_TargetWorkShop.Machines[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Walks the elements in the dictionary's enumeration order and returns the first that
        /// holds a compatible point, or null.
        /// </summary>
        private MachineModelElementNode FirstElementToImport(int source, MachineModelNode destination)
        {
            foreach (KeyValuePair<Guid, MachineModelElementNode> elementPair in destination.Elements)
            {
                if (IsImportElementAllowed(source, elementPair.Value.Points))
                {
                    return elementPair.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// True exactly when FirstElementToImport would return an element for the same arguments.
        /// </summary>
        private bool IsImportMachineAllowed(int source, MachineModelNode destination)
        {
            foreach (KeyValuePair<Guid, MachineModelElementNode> element in destination.Elements)
            {
                if (IsImportElementAllowed(source, element.Value.Points))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first point in enumeration order that passes IsImportPointAllowed for the
        /// row, or null.
        /// </summary>
        private PointNode FirstPointToImport(int source, PointsNode destination)
        {
            foreach (KeyValuePair<Guid, PointNode> point in destination)
            {
                if (IsImportPointAllowed(source, point.Value))
                {
                    return point.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// True if any point of the collection passes IsImportPointAllowed for the row. An empty
        /// collection gives false.
        /// </summary>
        private bool IsImportElementAllowed(int source, PointsNode destination)
        {
            foreach (KeyValuePair<Guid, PointNode> point in destination)
            {
                if (IsImportPointAllowed(source, point.Value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Decides whether a model point can receive the data of a row. The point needs at least
        /// one AnalogOut or DiscreteOut channel. With one row direction, any channel of the point,
        /// not only an output one, must have that direction. With several row directions, each one
        /// must appear among the point's channel directions. Example: row directions [A, B] against
        /// channels [A, B, C] pass; against [A] they fail. A row with no directions takes the
        /// second branch and passes.
        /// </summary>
        private bool IsImportPointAllowed(int row_num, ModelPointDO destination)
        {
            // сначала посчитать количество аналоговых и дискретных выходных каналов
            int analogOutCNT = destination.Channels.Count;
            foreach (ChannelDO channel in destination.Channels)
            {
                if (channel.SignalType != SignalTypes.AnalogOut &&
                    channel.SignalType != SignalTypes.DiscreteOut)
                {
                    analogOutCNT--;
                }
            }

            // The count starts at the channel total and loses one for each non-output channel, so
            // zero means the point has no output channel.
            if (analogOutCNT == 0)
            {
                return false;
            }

            if (m_Directions[row_num].Length == 1)
            {
                foreach (ChannelDO channel in destination.Channels)
                {
                    if (m_Directions[row_num][0] == channel.Properties.Direction)
                    {
                        return true;
                    }
                }

                return false;
            }
            else
            {
                // построить список направлений каждой точки для сравнения
                List<DirectionTypes> dirList = new List<DirectionTypes>();
                foreach (ChannelDO channel in destination.Channels)
                {
                    dirList.Add(channel.Properties.Direction);
                }

                // Extra channel directions on the point are allowed. Only missing row directions
                // reject it.
                foreach (DirectionTypes item in m_Directions[row_num])
                {
                    if (dirList.Contains(item) == false)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Tests a PointNode through the model-point properties it carries.
        /// </summary>
        private bool IsImportPointAllowed(int row_num, PointNode destination)
        {
            return IsImportPointAllowed(row_num, destination.ModelPoint.MPointPropertiesDO);
        }

        /// <summary>
        /// Lists points for the row's point combo. A real element gives its compatible points as
        /// node items. The machine's group gives name-and-identifier items for its compatible
        /// points. The list stays empty when the row's machine has no Node.
        /// </summary>
        private void PointFill(object source, CustomComboBoxColumn.GetCBBItemsEventArgs e)
        {
            ItemForCombobox machine = (ItemForCombobox)namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtMachineName")];
            ItemForCombobox element = (ItemForCombobox)namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtElementName")];
            e.Items.Clear();
            if (machine.Node != null)
            {
                if (element.Node != null)
                {
                    foreach (KeyValuePair<Guid, PointNode> item in m_TargetWorkShop.Machines[machine.Node.Identifier].ModelMachine.Elements[element.Node.Identifier].Points)
                    {
                        if (IsImportPointAllowed(e.RowNum, item.Value))
                        {
                            var newItem = new ItemForCombobox(item.Value);
                            e.Items.Add(newItem);
                        }
                    }
                }
                else
                {
                    // An empty group still offers the file's own point name, paired with
                    // Guid.Empty.
                    if (m_PointDefItems[machine.Node.Identifier].SubItems.Count == 0)
                    {
                        e.Items.Add(new ItemForCombobox(m_PointName[e.RowNum], Guid.Empty));
                    }

                    for (int i = 0; i < m_PointDefItems[machine.Node.Identifier].SubItems.Count; i++)
                    {
                        if (IsImportPointAllowed(e.RowNum, m_PointDefItems[machine.Node.Identifier].SubItems[i].ModelPoint))
                        {
                            e.Items.Add(
                                new ItemForCombobox(
                                    m_PointDefItems[machine.Node.Identifier].SubItems[i].ModelPoint.Properties.Name,
                                    m_PointDefItems[machine.Node.Identifier].SubItems[i].Properties.Identifier));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A new machine choice resets the element to that machine's first compatible element, or
        /// to the machine's group if none fits. A text-only machine blanks both cells. The point
        /// cell is always re-derived afterwards.
        /// </summary>
        private void MachineChanged(object source, CustomComboBoxColumn.DataChangedEventArgs e)
        {
            if (e.CItem.Node != null)
            {
                MachineModelElementNode element = this.FirstElementToImport(
                    e.RowNum,
                    m_TargetWorkShop.Machines[e.CItem.Node.Identifier].ModelMachine);
                if (element == null)
                {
                    namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtElementName")] =
                        m_PointDefItems[e.CItem.Node.Identifier];
                }
                else
                {
                    namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtElementName")] =
                        new ItemForCombobox(this.FirstElementToImport(e.RowNum, m_TargetWorkShop.Machines[e.CItem.Node.Identifier].ModelMachine));
                }
            }
            else
            {
                namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtElementName")] =
                    m_ItemEmpty;
                namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtPointName")] = m_ItemEmpty;
            }

            // The element must be written to the row first, because the point is derived from the
            // element cell read back here.
            namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtPointName")] =
                this.MakePointItem(
                    e.RowNum,
                    e.CItem,
                (ItemForCombobox)namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtElementName")]);


            m_Grid.Refresh();
        }

        /// <summary>
        /// Re-derives the point cell after an element choice. A real element goes through
        /// MakePointItem. The group instead goes through its own direction match over the group's
        /// points.
        /// </summary>
        private void ElementChanged(object source, CustomComboBoxColumn.DataChangedEventArgs e)
        {
            ItemForCombobox machine = (ItemForCombobox)namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtMachineName")];

            if (e.CItem.Node == null)
            {
                // A group with no points falls back to the file's point name with Guid.Empty and
                // returns at once.
                if (e.CItem.SubItems.Count == 0)
                {
                    namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtPointName")] = new ItemForCombobox(m_PointName[e.RowNum], Guid.Empty);
                    return;
                }

                // The point stays blank if no group point matches below.
                namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtPointName")] = m_ItemEmpty;

                // построить список направлений каждой точки для сравнения
                List<DirectionTypes> dirList = new List<DirectionTypes>();
                foreach (DirectionTypes item in m_Directions[e.RowNum])
                {
                    dirList.Add(item);
                }

                bool matched = true;
                // A group point is taken when it has at least as many channels as the row has
                // directions, and each of its channel directions occurs among the row's
                // directions. Example: for row [A, B], channels [A, B] match, [A] is rejected for
                // being too few, and [A, C] is rejected because C is not listed. This test runs
                // opposite to IsImportPointAllowed, which requires the row's directions to occur
                // among the channels.
                for (int i = 0; i < e.CItem.SubItems.Count; i++)
                {
                    for (int j = 0; j < e.CItem.SubItems[i].ModelPoint.Channels.Count; j++)
                    {
                        matched = true;

                        if (e.CItem.SubItems[i].ModelPoint.Channels.Count < dirList.Count)
                        {
                            matched = false;
                        }
                        else if (dirList.Contains(e.CItem.SubItems[i].ModelPoint.Channels[j].Properties.Direction) == false)
                        {
                            matched = false;
                            break;
                        }
                    }

                    if (matched)
                    {
                        namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtPointName")] =
                            new ItemForCombobox(
                                e.CItem.SubItems[i].ModelPoint.Properties.Name,
                                e.CItem.SubItems[i].Properties.Identifier);
                        break;
                    }
                }
            }
            else
            {
                namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtPointName")] = this.MakePointItem(
                    e.RowNum, machine, e.CItem);
            }

            m_Grid.Refresh();
        }

        /// <summary>
        /// Only text typed into the point combo reaches the inner branch, since a listed choice is
        /// found in e.Items.
        /// </summary>
        private void PointChanged(object source, CustomComboBoxColumn.DataChangedEventArgs e)
        {
            ItemForCombobox machine = (ItemForCombobox)namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtMachineName")];

            if (machine.Node != null)
            {
                // Typed text switches the element to the machine's group and adds a new point
                // carrying that name to the group.
                if (e.Items.Contains(e.CItem) == false)
                {
                    namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtElementName")] =
                        m_PointDefItems[machine.Node.Identifier];
                    // The new point gets one channel with an empty identifier, comment "Entered",
                    // SyncroId 0 and direction NONE.
                    PointDO point = new PointDO();
                    point.ModelPoint.Properties.Name = e.CItem.Name;
                    ChannelDO channelDO = new ChannelDO();
                    channelDO.Properties.Identifier = Guid.Empty;
                    channelDO.Properties.Comments = "Entered";
                    channelDO.Properties.SyncroId = 0;
                    channelDO.Properties.Direction = DirectionTypes.NONE;
                    point.ModelPoint.Channels.Add(channelDO);
                    if (point.ModelPoint.Channels.Count != 0)
                    {
                        // The group entry outlives Undo, because butUndoChanges_Click rebuilds
                        // only the table and not m_PointDefItems.
                        m_PointDefItems[machine.Node.Identifier].SubItems.Add(point);
                        e.Items.Add(e.CItem);
                    }
                }
            }

            m_Grid.Refresh();
        }

        /// <summary>
        /// Picks the default point for a machine and element. A real element gives its first
        /// compatible point, or the placeholder if it has none or no point fits. The group gives
        /// its first entry with no direction check, or the placeholder when the group is empty.
        /// </summary>
        private ItemForCombobox MakePointItem(int rowNum, ItemForCombobox machine, ItemForCombobox element)
        {
            MachineNode internalMachine = (MachineNode)machine.Node;
            if (element.Node != null)
            {
                if (internalMachine.ModelMachine.Elements[element.Node.Identifier].Points.Count != 0)
                {
                    PointNode point = FirstPointToImport(
                        rowNum, internalMachine.ModelMachine.Elements[element.Node.Identifier].Points);
                    if (point == null)
                    {
                        return m_ItemEmpty;
                    }

                    return new ItemForCombobox(point);
                }
                else
                {
                    return m_ItemEmpty;
                }
            }
            else
            {
                if (element.SubItems.Count == 0)
                {
                    return m_ItemEmpty;
                }

                return new ItemForCombobox(
                    element.SubItems[0].ModelPoint.Properties.Name,
                    element.SubItems[0].Properties.Identifier);
            }
        }

        /// <summary>
        /// Writes the choices into each row's data file for rows whose machine item has a Node.
        /// Rows with only the text machine item are left untouched. When the form is shown modally,
        /// the button's DialogResult.OK closes it after this handler returns.
        /// </summary>
        private void butImportToDB_Click(object sender, EventArgs e)
        {
            MachinesAssigned = false;
            for (int i = 0; i < namesDataTable.Rows.Count; i++)
            {
                var MachineItem = (ItemForCombobox)namesDataTable.Rows[i][ResourceLoaderStr.GetString("txtMachineName")];
                var PointItem = (ItemForCombobox)namesDataTable.Rows[i][ResourceLoaderStr.GetString("txtPointName")];

                // Any row with a real machine makes MachinesAssigned true again.
                if (MachineItem.Node != null)
                {
                    MachinesAssigned = true;
                    Astd3DataFiles.Astd3APFDeviceDataFile2 file = null;
                    try
                    {
                        file = new Astd3DataFiles.Astd3APFDeviceDataFile2();
                        // The file is opened for read and write. The finally block closes it even
                        // when a later step throws, and the exception still propagates.
                        file.Open(m_FileNames[i], E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE);
                        file.PointName = PointItem.Name;
                        // A node item supplies the point identifier directly. Otherwise the
                        // identifier is searched for among the machine's group points.
                        if (PointItem.Node != null)
                        {
                            file.PointID = PointItem.Node.Identifier;
                        }
                        else
                        {
                            Guid pointId = Guid.Empty;
                            // A group point matches only when its name equals the chosen name, its
                            // channel count equals the row's direction count, and each channel
                            // direction occurs in the row's directions. If nothing matches,
                            // Guid.Empty is written.
                            if (m_PointDefItems[MachineItem.Node.Identifier].SubItems.Count > 0)
                            {
                                List<DirectionTypes> dirList = new List<DirectionTypes>();
                                foreach (DirectionTypes direction in m_Directions[i])
                                {
                                    dirList.Add(direction);
                                }
                                for (int k = 0; k < m_PointDefItems[MachineItem.Node.Identifier].SubItems.Count; k++)
                                {
                                    var point = m_PointDefItems[MachineItem.Node.Identifier].SubItems[k].ModelPoint;
                                    if (point.Properties.Name.Equals(PointItem.Name) &&
                                        point.Channels.Count == m_Directions[i].Length)
                                    {
                                        bool matched = true;
                                        for (int j = 0; j < point.Channels.Count; j++)
                                        {
                                            DirectionTypes dir = point.Channels[j].Properties.Direction;
                                            if (dirList.Contains(dir) == false)
                                            {
                                                matched = false;
                                                break;
                                            }
                                        }

                                        if (matched)
                                        {
                                            pointId = m_PointDefItems[MachineItem.Node.Identifier].SubItems[k].Properties.Identifier;
                                            break;
                                        }
                                    }
                                }
                            }

                            {
                                file.PointID = pointId;
                            }
                        }

                        MachineNode machine = (MachineNode)MachineItem.Node;
                        // The machine number is cast to uint for the file.
                        file.MachineID = (uint)machine.MachineProperties.Number;

                        {
                            // The system identifier is built from the organization, plant and
                            // workshop codes reached through the machine's parent workshop.
                            WorkShopNode workShopNode = (WorkShopNode)MachineItem.Node.ParentNode;
                            ASTD3_SYSTEM_ID systemID = new ASTD3_SYSTEM_ID();
                            systemID.OrganizationCode = (uint)workShopNode.ParentPlant.ParentOrganization.OrganizationProperties.Code;
                            systemID.PlantCode = (uint)workShopNode.ParentPlant.PlantProperties.Code;
                            systemID.WorkShopCode = (uint)workShopNode.WorkShopProperties.Code;
                            file.SystemID = systemID;
                        }
                    }
                    finally
                    {
                        if (file != null)
                        {
                            file.Close();
                        }

                        // Recorded inside finally, so this file name is listed whether or not the
                        // write succeeded.
                        ImportedFiles.Add(m_FileNames[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Discards the user's edits and reloads the default rows. Group points added by typing
        /// stay in m_PointDefItems and are still offered.
        /// </summary>
        private void butUndoChanges_Click(object sender, EventArgs e)
        {
            namesDataTable.Clear();
            AddData();
        }

        /// <summary>
        /// Does nothing itself. The button's DialogResult.Cancel closes a modally shown form, and
        /// no file has been written by this dialog.
        /// </summary>
        private void butCancelImport_Click(object sender, EventArgs e)
        {
        }

        #region Designer
        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The grid belongs to Controls and is
            // released with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Methods in designer
        /// <summary>
        /// Требуемый метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblRouteName = new System.Windows.Forms.Label();
            this.lblRoute = new System.Windows.Forms.Label();
            this.lblInfoMsg = new System.Windows.Forms.Label();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.butCancelImport = new System.Windows.Forms.Button();
            this.butUndoChanges = new System.Windows.Forms.Button();
            this.butImportToDB = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lblRouteName
            // 
            this.lblRouteName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRouteName.AutoEllipsis = true;
            this.lblRouteName.AutoSize = true;
            this.lblRouteName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblRouteName.Location = new System.Drawing.Point(153, 57);
            this.lblRouteName.MinimumSize = new System.Drawing.Size(338, 13);
            this.lblRouteName.Name = "lblRouteName";
            this.lblRouteName.Size = new System.Drawing.Size(338, 17);
            this.lblRouteName.TabIndex = 29;
            this.lblRouteName.Text = "This route...";
            this.lblRouteName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRouteName.UseCompatibleTextRendering = true;
            // 
            // lblRoute
            // 
            this.lblRoute.AutoEllipsis = true;
            this.lblRoute.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRoute.Location = new System.Drawing.Point(11, 57);
            this.lblRoute.Name = "lblRoute";
            this.lblRoute.Size = new System.Drawing.Size(136, 17);
            this.lblRoute.TabIndex = 28;
            this.lblRoute.Text = "Route in device:";
            this.lblRoute.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRoute.UseCompatibleTextRendering = true;
            // 
            // lblInfoMsg
            // 
            this.lblInfoMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfoMsg.AutoEllipsis = true;
            this.lblInfoMsg.Location = new System.Drawing.Point(59, 9);
            this.lblInfoMsg.MinimumSize = new System.Drawing.Size(410, 44);
            this.lblInfoMsg.Name = "lblInfoMsg";
            this.lblInfoMsg.Padding = new System.Windows.Forms.Padding(0, 0, 5, 1);
            this.lblInfoMsg.Size = new System.Drawing.Size(609, 45);
            this.lblInfoMsg.TabIndex = 26;
            this.lblInfoMsg.Text = "Put against each point appropriate machine from DB. Change point name, if necessar" +
                "y. Then, import data to DB.";
            this.lblInfoMsg.UseCompatibleTextRendering = true;
            this.lblInfoMsg.UseMnemonic = false;
            // 
            // picIcon
            // 
            this.picIcon.Location = new System.Drawing.Point(17, 9);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(32, 32);
            this.picIcon.TabIndex = 27;
            this.picIcon.TabStop = false;
            // 
            // butCancelImport
            // 
            this.butCancelImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCancelImport.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancelImport.Location = new System.Drawing.Point(533, 250);
            this.butCancelImport.Name = "butCancelImport";
            this.butCancelImport.Size = new System.Drawing.Size(136, 23);
            this.butCancelImport.TabIndex = 25;
            this.butCancelImport.Text = "Cancel Import";
            this.butCancelImport.UseVisualStyleBackColor = true;
            this.butCancelImport.Click += new System.EventHandler(this.butCancelImport_Click);
            // 
            // butUndoChanges
            // 
            this.butUndoChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butUndoChanges.Location = new System.Drawing.Point(381, 250);
            this.butUndoChanges.Name = "butUndoChanges";
            this.butUndoChanges.Size = new System.Drawing.Size(149, 23);
            this.butUndoChanges.TabIndex = 24;
            this.butUndoChanges.Text = "Undo Changes";
            this.butUndoChanges.UseVisualStyleBackColor = true;
            this.butUndoChanges.Click += new System.EventHandler(this.butUndoChanges_Click);
            // 
            // butImportToDB
            // 
            this.butImportToDB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butImportToDB.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butImportToDB.Location = new System.Drawing.Point(237, 250);
            this.butImportToDB.Name = "butImportToDB";
            this.butImportToDB.Size = new System.Drawing.Size(141, 23);
            this.butImportToDB.TabIndex = 23;
            this.butImportToDB.Text = "Import to DB";
            this.butImportToDB.UseVisualStyleBackColor = true;
            this.butImportToDB.Click += new System.EventHandler(this.butImportToDB_Click);
            // 
            // DlgAPFPointsToMachineLink
            // 
            this.AcceptButton = this.butImportToDB;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.butCancelImport;
            this.ClientSize = new System.Drawing.Size(680, 283);
            this.Controls.Add(this.lblRouteName);
            this.Controls.Add(this.lblRoute);
            this.Controls.Add(this.lblInfoMsg);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.butCancelImport);
            this.Controls.Add(this.butUndoChanges);
            this.Controls.Add(this.butImportToDB);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(560, 200);
            this.Name = "DlgAPFPointsToMachineLink";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Form2";
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// InitializeComponent never assigns this container, so Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblRouteName;
        private System.Windows.Forms.Label lblRoute;
        private System.Windows.Forms.Label lblInfoMsg;
        private System.Windows.Forms.PictureBox picIcon;
        private System.Windows.Forms.Button butCancelImport;
        private System.Windows.Forms.Button butUndoChanges;
        private System.Windows.Forms.Button butImportToDB;

        #endregion
    }
}
