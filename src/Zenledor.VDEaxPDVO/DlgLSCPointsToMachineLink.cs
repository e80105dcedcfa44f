/*
 * Shows a dialog that matches each measured point of a route read from a device to a machine,
 * element and point of a target workshop before import. The constructor builds a six-column
 * DataTable with one row per route point. AddData fills each row with the first machine, element
 * and point whose vibration channel directions cover the route point's, falling back to a
 * per-machine "other points" item or to the route point's own name. The combo-box columns get
 * their choices from the Fill handlers, and the Changed handlers pass an edit down the row:
 * machine, then element, then point. A row's index, the same index into VibroPoints and the key in
 * m_RoutePoints all name the same route point, and import writes the chosen machine and point back
 * into that route point.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

using Zenledor.AstdFilesCommon;

namespace Zenledor.VDEaxPDVO {
	public partial class DlgLSCPointsToMachineLink : Form {
		/// <summary>
		/// Starts true and is only recomputed by the import button: afterwards it is true only if
		/// at least one row has a machine with a Node. Cancel leaves it unchanged.
		/// </summary>
		public bool MachinesAssigned;

		private readonly DataTable namesDataTable;
		private readonly WorkShopNode m_TargetWorkShop;
		private readonly IRouteData m_RouteData;
		private readonly DataGrid m_Grid = new DataGrid();
		/// <summary>
		/// One "other points" item per workshop machine, keyed by machine identifier. Its SubItems
		/// hold the PointDO array passed in for that machine, plus any point name the user types in
		/// PointChanged.
		/// </summary>
		private readonly Dictionary<Guid, ItemForCombobox> m_PointDefItems = new Dictionary<Guid, ItemForCombobox>();
		/// <summary>
		/// A single shared instance, so the import button can tell "nothing chosen" apart with
		/// Equals against this exact object.
		/// </summary>
		private readonly ItemForCombobox m_ItemEmpty = new ItemForCombobox("-");
		/// <summary>
		/// Zero-based row index to route point, filled in the same order as the table rows, so
		/// import can reach a row's point by its index.
		/// </summary>
		private readonly Dictionary<int, IVibroPointData> m_RoutePoints = new Dictionary<int, IVibroPointData>();

		public DlgLSCPointsToMachineLink(WorkShopNode shop, IRouteData route, IDictionary<Guid, PointDO[]> lsMachinesPoints) {
			this.MachinesAssigned = true;
			this.InitializeComponent();
			this.m_TargetWorkShop = shop;
			this.m_RouteData = route;
			// Machines is indexed from 1 to Count. lsMachinesPoints must hold an entry for every
			// machine identifier, because the dictionary indexer throws KeyNotFoundException for a
			// missing key.
			for (int index = 1; index <= this.m_TargetWorkShop.Machines.Count; ++index) {
				ItemForCombobox itemForCombobox = new ItemForCombobox(ResourceLoaderStr.GetString("itemName_LSBOtherPoints"));
				this.m_PointDefItems.Add(this.m_TargetWorkShop.Machines[index].Identifier, itemForCombobox);
				PointDO[] pointDoArray = lsMachinesPoints[this.m_TargetWorkShop.Machines[index].Identifier];
				for (int i = 0; i < pointDoArray.Length; i++) {
					itemForCombobox.SubItems.Add(pointDoArray[i]);
				}
			}
			// InitForm runs before the table exists because it only places the grid and sets
			// texts. The table must be built before AddData, which writes rows into it.
			this.InitForm();
			this.namesDataTable = new DataTable(ResourceLoaderStr.GetString("txtNamesTableName"));
			this.namesDataTable.Columns.Add(new DataColumn(ResourceLoaderStr.GetString("txtPointNumber")));
			this.namesDataTable.Columns.Add(new DataColumn(ResourceLoaderStr.GetString("txtDateTime")));
			this.namesDataTable.Columns.Add(new DataColumn(ResourceLoaderStr.GetString("txtElementName"), typeof(ItemForCombobox)));
			this.namesDataTable.Columns.Add(new DataColumn(ResourceLoaderStr.GetString("txtPointName"), typeof(ItemForCombobox)));
			this.namesDataTable.Columns.Add(new DataColumn(ResourceLoaderStr.GetString("txtMachineNameInDB")));
			this.namesDataTable.Columns.Add(new DataColumn(ResourceLoaderStr.GetString("txtMachineName"), typeof(ItemForCombobox)));
			this.namesDataTable.Columns[ResourceLoaderStr.GetString("txtPointNumber")].ReadOnly = true;
			this.AddGridStyle();
			this.AddData();
			this.m_Grid.DataSource = this.namesDataTable;
			// The grid binds through a DataView. Forbidding new and deleted rows and turning off
			// sorting keeps row N tied to route point N, which every handler indexes by e.RowNum.
			CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[this.m_Grid.DataSource, this.m_Grid.DataMember];
			DataView dataView = (DataView)currencyManager.List;
			dataView.AllowNew = false;
			dataView.AllowDelete = false;
			dataView.ApplyDefaultSort = false;
			dataView.ApplyDefaultSort = false;
			this.m_Grid.CaptionVisible = false;
			this.m_Grid.RowHeadersVisible = false;
			this.m_Grid.AllowSorting = false;
			this.m_Grid.RowHeaderWidth = 0;
			this.m_Grid.PreferredRowHeight = 90;
			this.m_Grid.FlatMode = false;
		}

		private void AddGridStyle() {
			DataGridTableStyle dataGridTableStyle = new DataGridTableStyle();
			// The style's MappingName must equal the DataTable's name, or the grid ignores these
			// column styles and falls back to plain columns.
			dataGridTableStyle.MappingName = ResourceLoaderStr.GetString("txtNamesTableName");
			CustomDataGridTextBoxColumn col1 = new CustomDataGridTextBoxColumn();
			col1.MappingName = ResourceLoaderStr.GetString("txtPointNumber");
			col1.HeaderText = ResourceLoaderStr.GetString("txtPointNumber");
			col1.Width = 50;
			col1.ReadOnly = true;
			dataGridTableStyle.GridColumnStyles.Add((DataGridColumnStyle)col1);
			CustomDataGridTextBoxColumn col2 = new CustomDataGridTextBoxColumn();
			col2.MappingName = ResourceLoaderStr.GetString("txtDateTime");
			col2.HeaderText = ResourceLoaderStr.GetString("txtDateTime");
			col2.Width = 125;
			col2.ReadOnly = true;
			dataGridTableStyle.GridColumnStyles.Add((DataGridColumnStyle)col2);
			// The element and machine columns use DropDownList, so only listed items can be
			// picked. The point column uses DropDown, which also lets the user type a new name;
			// PointChanged handles that case.
			CustomComboBoxColumn col3 = new CustomComboBoxColumn(ComboBoxStyle.DropDownList);
			col3.MappingName = ResourceLoaderStr.GetString("txtElementName");
			col3.HeaderText = ResourceLoaderStr.GetString("txtElementName");
			col3.Width = 125;
			col3.GetCBBItems += new CustomComboBoxColumn.GetCBBItemsEventHandler(this.ElementFill);
			col3.DataChanged += new CustomComboBoxColumn.DataChangedEventHandler(this.ElementChanged);
			dataGridTableStyle.GridColumnStyles.Add((DataGridColumnStyle)col3);
			CustomComboBoxColumn col4 = new CustomComboBoxColumn(ComboBoxStyle.DropDown);
			col4.MappingName = ResourceLoaderStr.GetString("txtPointName");
			col4.HeaderText = ResourceLoaderStr.GetString("txtPointName");
			col4.Width = 100;
			col4.GetCBBItems += new CustomComboBoxColumn.GetCBBItemsEventHandler(this.PointFill);
			col4.DataChanged += new CustomComboBoxColumn.DataChangedEventHandler(this.PointChanged);
			dataGridTableStyle.GridColumnStyles.Add((DataGridColumnStyle)col4);
			CustomDataGridTextBoxColumn col5 = new CustomDataGridTextBoxColumn();
			col5.MappingName = ResourceLoaderStr.GetString("txtMachineNameInDB");
			col5.HeaderText = ResourceLoaderStr.GetString("txtMachineName");
			col5.Width = 120;
			col5.ReadOnly = true;
			dataGridTableStyle.GridColumnStyles.Add((DataGridColumnStyle)col5);
			CustomComboBoxColumn col6 = new CustomComboBoxColumn(ComboBoxStyle.DropDownList);
			col6.MappingName = ResourceLoaderStr.GetString("txtMachineName");
			col6.HeaderText = ResourceLoaderStr.GetString("txtMachineNameInDB");
			col6.Width = 100;
			col6.GetCBBItems += new CustomComboBoxColumn.GetCBBItemsEventHandler(this.MachineFill);
			col6.DataChanged += new CustomComboBoxColumn.DataChangedEventHandler(this.MachineChanged);
			dataGridTableStyle.GridColumnStyles.Add((DataGridColumnStyle)col6);
			dataGridTableStyle.PreferredRowHeight = 22;
			dataGridTableStyle.RowHeadersVisible = false;
			dataGridTableStyle.AllowSorting = false;
			this.m_Grid.TableStyles.Add(dataGridTableStyle);
			this.m_Grid.TableStyles[0].GridLineColor = Color.Gray;
		}

		/// <summary>
		/// The three item variables are set one after another inside the try. When a step throws,
		/// that variable and the later ones stay null, and the catch uses this to fill only the
		/// missing parts.
		/// </summary>
		private void AddData() {
			ItemForCombobox node = null;
			ItemForCombobox elementNode = null;
			ItemForCombobox pointNode = null;
			int num = 1;
			foreach (IVibroPointData routePoint in this.m_RouteData.VibroPoints) {
				try {
					node = new ItemForCombobox(FirstMachineToImport(routePoint));
					// If no machine accepts the route point, node.Node is null and this line
					// throws, which sends control to the catch block.
					elementNode = new ItemForCombobox(FirstElementToImport(routePoint, this.m_TargetWorkShop.Machines[node.Node.Identifier].ModelMachine));
					pointNode = new ItemForCombobox(FirstPointToImport(routePoint, this.m_TargetWorkShop.Machines[node.Node.Identifier].ModelMachine.Elements[elementNode.Identifier].Points));
				} catch {
					// Each fallback chooses in this order: machine 1 with its "other points" item,
					// then that machine's "other points" item as the element, then the route
					// point's own name as the point.
					if (node == null) {
						node = new ItemForCombobox(this.m_TargetWorkShop.Machines[1]);
						elementNode = this.m_PointDefItems[node.Node.Identifier];
						pointNode = new ItemForCombobox(routePoint.ModelPointProperties.Name);
					} else if (elementNode == null) {
						elementNode = this.m_PointDefItems[node.Node.Identifier];
						pointNode = new ItemForCombobox(routePoint.ModelPointProperties.Name);
					} else if (pointNode == null) {
						pointNode = new ItemForCombobox(routePoint.ModelPointProperties.Name);
					}
				}
				// The key is num - 1 taken before num is incremented, so keys run 0, 1, 2 and
				// match the row indexes.
				this.m_RoutePoints.Add(num - 1, routePoint);
				DataRow row = this.namesDataTable.NewRow();
				++num;
				row[ResourceLoaderStr.GetString("txtPointNumber")] = routePoint.MachinePoint.Number;
				row[ResourceLoaderStr.GetString("txtMachineName")] = (object)node;
				row[ResourceLoaderStr.GetString("txtElementName")] = (object)elementNode;
				row[ResourceLoaderStr.GetString("txtPointName")] = (object)pointNode;
				row[ResourceLoaderStr.GetString("txtDateTime")] = (object)string.Format("{0} {1}", (object)routePoint.MeasurementTime.ToShortDateString(), (object)routePoint.MeasurementTime.ToLongTimeString());
				row[ResourceLoaderStr.GetString("txtMachineNameInDB")] = (object)routePoint.MachineName;
				this.namesDataTable.Rows.Add(row);
				// Reset for the next route point. Without it the catch block would see the
				// previous point's items as non-null and would skip the fallbacks.
				node = null;
				elementNode = null;
				pointNode = null;
			}
			// Marks every row as unchanged, so the filled-in values count as the starting state.
			this.namesDataTable.AcceptChanges();
		}

		private void InitForm() {
			// The grid sits below the route labels, which end at y 74, and is anchored on all four
			// sides so it grows with the dialog.
			this.m_Grid.Size = new Size(this.Size.Width - 44, 150);
			this.m_Grid.Location = new Point(12, 81);
			this.m_Grid.Margin = new Padding(3, 3, 3, 3);
			this.m_Grid.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
			this.m_Grid.TabStop = true;
			this.m_Grid.TabIndex = 1;
			this.Text = ResourceLoaderStr.GetString("dlgText_LSConfirm");
			this.picIcon.Image = (Image)SystemIcons.Information.ToBitmap();
			this.butUndoChanges.Text = ResourceLoaderStr.GetString("btnText_LSUndoChanges");
			this.butImportToDB.Text = ResourceLoaderStr.GetString("btnText_LSImportToDB");
			this.butCancelImport.Text = ResourceLoaderStr.GetString("btnText_LSCancelImport");
			this.lblInfoMsg.Text = ResourceLoaderStr.GetString("lblText_LSInfoText");
			this.lblRoute.Text = ResourceLoaderStr.GetString("lblText_LSDeviceRoute");
			this.lblRouteName.Text = ResourceLoaderStr.GetString("lblText_LSDeviceRouteName");
			this.Controls.Add((Control)this.m_Grid);
		}

		/// <summary>
		/// The "not defined" entry comes first, then every machine in the workshop in 1-based
		/// order. Picking an entry whose Node is null sends MachineChanged into its branch that
		/// clears the row.
		/// </summary>
		private void MachineFill(object source, CustomComboBoxColumn.GetCBBItemsEventArgs e) {
			e.Items.Clear();
			ItemForCombobox itemForCombobox1 = new ItemForCombobox(ResourceLoaderStr.GetString("itemName_OOFRDBNotDefined"));
			e.Items.Add((object)itemForCombobox1);
			for (int index = 1; index <= this.m_TargetWorkShop.Machines.Count; ++index)
			{
				ItemForCombobox itemForCombobox2 = new ItemForCombobox(this.m_TargetWorkShop.Machines[index]);
				e.Items.Add((object)itemForCombobox2);
			}
		}

		/// <summary>
		/// Lists only the elements of the row's machine that have at least one point accepting this
		/// row's route point. The machine's "other points" item is always added last. If the row
		/// has no machine, the list is empty.
		/// </summary>
		private void ElementFill(object source, CustomComboBoxColumn.GetCBBItemsEventArgs e) {
			ItemForCombobox key = (ItemForCombobox)this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtMachineName")];
			e.Items.Clear();
			if (key.Node != null) {
				for (int index = 1; index < this.m_TargetWorkShop.Machines[key.Node.Identifier].ModelMachine.Elements.Count + 1; ++index) {
					MachineModelElementNode element = this.m_TargetWorkShop.Machines[key.Node.Identifier].ModelMachine.Elements[index];
					if (IsImportElementAllowed(this.m_RouteData.VibroPoints[e.RowNum], element.Points)) {
						ItemForCombobox itemForCombobox = new ItemForCombobox(element);
						e.Items.Add((object)itemForCombobox);
					}
				}
				e.Items.Add((object)this.m_PointDefItems[key.Node.Identifier]);
			}
		}

		/// <summary>
		/// Returns the first machine, in 1-based order, that has any element with a compatible
		/// point, or null if no machine has one.
		/// </summary>
		private MachineNode FirstMachineToImport(IVibroPointData source) {
			for (int index = 1; index <= this.m_TargetWorkShop.Machines.Count; ++index) {
				if (IsImportMachineAllowed(source, this.m_TargetWorkShop.Machines[index].ModelMachine))
					return this.m_TargetWorkShop.Machines[index];
			}
			return null;
		}

		/// <summary>
		/// Follows the enumeration order of the Elements dictionary and returns null when no
		/// element has a compatible point.
		/// </summary>
		private static MachineModelElementNode FirstElementToImport(IVibroPointData source, MachineModelNode destination) {
			foreach (KeyValuePair<Guid, MachineModelElementNode> element in destination.Elements) {
				if (IsImportElementAllowed(source, element.Value.Points))
					return element.Value;
			}
			return null;
		}

		private static bool IsImportMachineAllowed(IVibroPointData source, MachineModelNode destination) {
			foreach (KeyValuePair<Guid, MachineModelElementNode> element in destination.Elements) {
				if (IsImportElementAllowed(source, element.Value.Points))
					return true;
			}
			return false;
		}

		private static PointNode FirstPointToImport(IVibroPointData source, PointsNode destination) {
			foreach (KeyValuePair<Guid, PointNode> point in destination) {
				if (IsImportPointAllowed(source, point.Value))
					return point.Value;
			}
			return null;
		}

		private static bool IsImportElementAllowed(IVibroPointData source, PointsNode destination) {
			foreach (KeyValuePair<Guid, PointNode> point in destination) {
				if (IsImportPointAllowed(source, point.Value))
					return true;
			}
			return false;
		}

		private static bool IsImportPointAllowed(IVibroPointData source, PointNode destination) {
			return IsImportPointAllowed(source, destination.ModelPoint.MPointPropertiesDO);
		}

		/// <summary>
		/// Only route channels with order number 1 or sync id 1 are checked, and only the vibration
		/// channels of the model point are checked against them. SortedDictionary.Add throws
		/// ArgumentException if two channels on either side share a direction. A model point with
		/// no vibration channels is always rejected. Otherwise the point fits when each checked
		/// route direction is present. For example, route directions A and B fit a point with A, B
		/// and C, but not a point with only A.
		/// </summary>
		private static bool IsImportPointAllowed(IVibroPointData source, ModelPointDO destination) {
			SortedDictionary<DirectionTypes, ChannelDO> sochannels = new SortedDictionary<DirectionTypes, ChannelDO>();
			SortedDictionary<DirectionTypes, IVibroChannelData> sichannels = new SortedDictionary<DirectionTypes, IVibroChannelData>();
			int pointsyncrcount = 0;
			foreach (IVibroChannelData sichn in source.VibroChannels) {
				if (sichn.Properties.OrderNumer == 1 || sichn.Properties.SyncroId == 1)
					sichannels.Add(sichn.Properties.Direction, sichn);
			}
			foreach (ChannelDO sochn in destination.Channels) {
				if (sochn.SignalType == SignalTypes.Vibration) {
					if (sochn.Properties.SyncroId == 1) pointsyncrcount++;
					sochannels.Add(sochn.Properties.Direction, sochn);
				}
			}
			if (sochannels.Count == 0) return false;
			foreach (DirectionTypes key in sichannels.Keys) {
				ChannelDO val; if (!sochannels.TryGetValue(key, out val)) return false;
			}
			return true;
		}

		/// <summary>
		/// If the row's element has a Node, this lists that element's compatible points. Otherwise
		/// it lists the compatible points stored in the machine's "other points" item, each rebuilt
		/// from its name and identifier.
		/// </summary>
		private void PointFill(object source, CustomComboBoxColumn.GetCBBItemsEventArgs e) {
			ItemForCombobox sourceNode = (ItemForCombobox) this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtMachineName")];
			ItemForCombobox key = (ItemForCombobox)this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtElementName") ];
			e.Items.Clear();
			if (sourceNode.Node != null) {
				if (key.Node != null) {
					foreach (KeyValuePair<Guid, PointNode> point in this.m_TargetWorkShop.Machines[sourceNode.Node.Identifier].ModelMachine.Elements[key.Node.Identifier].Points) {
						if (IsImportPointAllowed(this.m_RouteData.VibroPoints[e.RowNum], point.Value)) {
							ItemForCombobox itemForCombobox = new ItemForCombobox(point.Value);
							e.Items.Add((object)itemForCombobox);
						}
					}
				} else {
					for (int index = 0; index < this.m_PointDefItems[sourceNode.Node.Identifier].SubItems.Count; ++index) {
						if (IsImportPointAllowed(this.m_RouteData.VibroPoints[e.RowNum], this.m_PointDefItems[sourceNode.Node.Identifier].SubItems[index].ModelPoint)) {
							e.Items.Add((object)new ItemForCombobox(this.m_PointDefItems[sourceNode.Node.Identifier].SubItems[index].ModelPoint.Properties.Name, this.m_PointDefItems[sourceNode.Node.Identifier].SubItems[index].Properties.Identifier));
						}
					}
				}
			}
		}

		/// <summary>
		/// A real machine gets its first compatible element, or its "other points" item if it has
		/// none. Choosing an entry without a Node sets both the element and the point to the empty
		/// item. In every case the point cell is then recomputed from the machine and the element
		/// just written, and the grid is refreshed to show the new values.
		/// </summary>
		private void MachineChanged(object source, CustomComboBoxColumn.DataChangedEventArgs e) {
			if (e.CItem.Node != null) {
				if (FirstElementToImport(this.m_RouteData.VibroPoints[e.RowNum], this.m_TargetWorkShop.Machines[e.CItem.Node.Identifier].ModelMachine) == null) {
					this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtElementName")] = (object)this.m_PointDefItems[e.CItem.Node.Identifier];
				}
				else {
					this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtElementName")] = (object)new ItemForCombobox(FirstElementToImport(this.m_RouteData.VibroPoints[e.RowNum], this.m_TargetWorkShop.Machines[e.CItem.Node.Identifier].ModelMachine));
				}
			} else {
				this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtElementName")] = (object)this.m_ItemEmpty;
				this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtPointName")] = (object)this.m_ItemEmpty;
			}
			this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtPointName")] = (object)this.MakePointItem(e.RowNum, e.CItem, (ItemForCombobox)this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtElementName")]);
			this.m_Grid.Refresh();
		}

		/// <summary>
		/// An element without a Node is an "other points" item. If it holds no points, the point
		/// cell takes the route point's own name and returns at once.
		/// </summary>
		private void ElementChanged(object source, CustomComboBoxColumn.DataChangedEventArgs e) {
			ItemForCombobox node = (ItemForCombobox)this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtMachineName")];
			if (e.CItem.Node == null) {
				if (e.CItem.SubItems.Count == 0) {
					this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtPointName")] = (object)new ItemForCombobox(this.m_RouteData.VibroPoints[e.RowNum].ModelPointProperties.Name);
					return;
				} else {
					this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtPointName")] = (object)this.m_ItemEmpty;
					// Collects the directions of all of the route point's channels, not only its
					// vibration ones, and then picks the first stored point that passes the
					// channel checks below. For example, with route directions A, B and C, a
					// stored point with channels A, B and C passes, while one with only A and B
					// fails the count check. If no point is picked, the point cell stays empty.
					List<DirectionTypes> directionTypesList = new List<DirectionTypes>();
					foreach (IVibroChannelData vibroChannel in this.m_RouteData.VibroPoints[e.RowNum].VibroChannels) {
						directionTypesList.Add(vibroChannel.Properties.Direction);
					}
					bool flag = true;
					for (int index = 0; index < e.CItem.SubItems.Count; ++index) {
						for (int i = 0; i < e.CItem.SubItems[index].ModelPoint.Channels.Count; i++) {
							flag = true;
							if (e.CItem.SubItems[index].ModelPoint.Channels.Count < directionTypesList.Count)
								flag = false;
							else if (!directionTypesList.Contains(e.CItem.SubItems[index].ModelPoint.Channels[i].Properties.Direction)) {
								flag = false;
								break;
							}
						}
						if (flag) {
							this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtPointName")] = (object)new ItemForCombobox(e.CItem.SubItems[index].ModelPoint.Properties.Name, ((PointDOBase)e.CItem.SubItems[index]).Properties.Identifier);
							break;
						}
					}
				}
			} else {
				this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtPointName")] = (object)this.MakePointItem(e.RowNum, node, e.CItem);
			}
			this.m_Grid.Refresh();
		}

		private void PointChanged(object source, CustomComboBoxColumn.DataChangedEventArgs e) {
			ItemForCombobox itemForCombobox1 = (ItemForCombobox)this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtMachineName")];
			// A value typed into the point column that is not in the dropdown list is treated as a
			// new point. The element switches to the machine's "other points" item, and a PointDO
			// is built with the typed name and identifier.
			if (itemForCombobox1.Node != null && !e.Items.Contains((object)e.CItem))
			{
				this.namesDataTable.Rows[e.RowNum][ResourceLoaderStr.GetString("txtElementName")] = (object)this.m_PointDefItems[itemForCombobox1.Node.Identifier];
				PointDO pointDo = new PointDO();
				pointDo.ModelPoint.Properties.Name = e.CItem.Name;
				pointDo.Properties.Identifier = e.CItem.Identifier;
				// The new point gets a copy of each vibration channel's sync id and direction,
				// with a fresh identifier for each channel. The point is stored, and added to the
				// dropdown list, only if at least one vibration channel exists. The element switch
				// made above stays either way.
				foreach (IVibroChannelData vibroChannel in this.m_RouteData.VibroPoints[e.RowNum].VibroChannels) {
					if (vibroChannel.Signal.SignalType == SignalTypes.Vibration) {
						ChannelDO channelDo = new ChannelDO();
						channelDo.Properties.Identifier = Guid.NewGuid();
						channelDo.Properties.Comments = "Entered";
						channelDo.Properties.SyncroId = vibroChannel.Properties.SyncroId;
						channelDo.Properties.Direction = vibroChannel.Properties.Direction;
						pointDo.ModelPoint.Channels.Add(channelDo);
					}
				}
				if (pointDo.ModelPoint.Channels.Count != 0) {
					this.m_PointDefItems[itemForCombobox1.Node.Identifier].SubItems.Add(pointDo);
					e.Items.Add((object)e.CItem);
				}
			}
			this.m_Grid.Refresh();
		}

		/// <summary>
		/// For a real element, this returns its first compatible point, or the empty item if the
		/// element has no points. For an "other points" item, it returns the first stored point
		/// without checking channels, or the empty item if nothing is stored.
		/// </summary>
		private ItemForCombobox MakePointItem(int rowNum, ItemForCombobox machine, ItemForCombobox element) {
			MachineNode machineNode = (MachineNode)machine.Node;
			if (element.Node != null) {
				if (machineNode.ModelMachine.Elements[element.Node.Identifier].Points.Count != 0) {
					PointNode pointNode = FirstPointToImport(this.m_RouteData.VibroPoints[rowNum], machineNode.ModelMachine.Elements[element.Node.Identifier].Points);
					return new ItemForCombobox(pointNode);
				}
				return this.m_ItemEmpty;
			}
			if (element.SubItems.Count == 0) {
				return this.m_ItemEmpty;
			}
			return new ItemForCombobox(element.SubItems[0].ModelPoint.Properties.Name, element.SubItems[0].Properties.Identifier);
		}

		/// <summary>
		/// The designer sets DialogResult.OK on this button, so the dialog closes after the handler
		/// runs. Rows set to "not defined" are skipped. Rows whose element or point is the shared
		/// empty item count toward MachinesAssigned but are not written.
		/// </summary>
		private void butImportToDB_Click(object sender, EventArgs e) {
			this.MachinesAssigned = false;
			for (int index = 0; index < this.namesDataTable.Rows.Count; ++index) {
				ItemForCombobox itemForCombobox1 = (ItemForCombobox)this.namesDataTable.Rows[index][ResourceLoaderStr.GetString("txtMachineName")];
				ItemForCombobox itemForCombobox2 = (ItemForCombobox)this.namesDataTable.Rows[index][ResourceLoaderStr.GetString("txtElementName")];
				ItemForCombobox itemForCombobox3 = (ItemForCombobox)this.namesDataTable.Rows[index][ResourceLoaderStr.GetString("txtPointName")];
				if (itemForCombobox1.Node != null) {
					this.MachinesAssigned = true;
					if (!itemForCombobox2.Equals(this.m_ItemEmpty) && !itemForCombobox3.Equals(this.m_ItemEmpty)) {
						MachineNode machineNode = (MachineNode)itemForCombobox1.Node;
						// Writes the machine number, point name, point identifier and the number
						// -1 into the route point stored for this row.
						this.m_RoutePoints[index].MachineID = (uint)machineNode.MachineProperties.Number;
						this.m_RoutePoints[index].ModelPointProperties.Name = itemForCombobox3.ToString();
						this.m_RoutePoints[index].MachinePoint.Identifier = itemForCombobox3.Identifier;
						this.m_RoutePoints[index].MachinePoint.Number = -1;
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds every row from the route data, so all automatic choices are made again. The map
		/// is cleared first because Dictionary.Add throws on a key that already exists. Points the
		/// user typed stay in m_PointDefItems.
		/// </summary>
		private void butUndoChanges_Click(object sender, EventArgs e) {
			this.namesDataTable.Clear();
			this.m_RoutePoints.Clear();
			this.AddData();
		}
	}
}
