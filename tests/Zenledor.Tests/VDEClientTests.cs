/*
 * Tests several VDE client pieces, including registration, main form command handlers, tree state
 * XML, dialogs and data pages, reaching their private members through reflection. Objects whose
 * constructors would connect to a server or open a database are made with
 * FormatterServices.GetUninitializedObject and given only the fields the method under test reads.
 * For forms and pages built that way, GC.SuppressFinalize stops the component finalizer from
 * disposing a half-built object. Fake sessions derived from CommonConnectivityType stand in for
 * the server, wrapped in FakeSessionConnectionController. The static MainForm.m_TheForm set by one
 * test is reset in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Xunit;
using Zenledor.AstdGUITools;
using Zenledor.DomainObjects;
using Zenledor.VDE;
using Zenledor.VDE.ModeConfig;
using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.Tests
{
	public class VDEProgramRegistrationTests
	{
		[Fact]
		public void WithoutTheRegistrationLibraryTheCopyRunsUnregistered()
		{
			// AstdReg_Tools.dll is not there: the native call fails and the copy reads as unregistered.
			typeof(Program).GetMethod("ReadRegistration", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

			// A work level of 0 is the value the main form command tests below describe for an
			// unregistered copy.
			Assert.Equal(0, Program.WorkLevel);
			// Every key and install id must be null or empty; an empty collection also passes
			// Assert.All.
			Assert.All(Program.LicenseKeys, key => Assert.True(string.IsNullOrEmpty(key)));
			Assert.All(Program.LicenseUser.InstallIds, id => Assert.True(string.IsNullOrEmpty(id)));
		}
	}

	public class VDEMainFormCommandTests
	{
		/// <summary>
		/// A main form with the state the update handlers read, without connecting to a server.
		/// </summary>
		private static MainForm NewForm(string mode, string userRights, string dbName, string dbServer)
		{
			// No constructor runs, so the form has no controls and no server connection; only the
			// fields set below hold values.
			MainForm form = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
			// Stops the Component finalizer from calling Dispose on a form whose constructor never
			// ran.
			GC.SuppressFinalize(form);
			// DBController is looked up by its full name because the test does not reference that
			// type directly. Its two name fields are public, so GetField needs no binding flags.
			Type dbControllerType = typeof(MainForm).Assembly.GetType("Zenledor.VDE.DBController");
			object dbController = FormatterServices.GetUninitializedObject(dbControllerType);
			dbControllerType.GetField("strCurDatabaseName").SetValue(dbController, dbName);
			dbControllerType.GetField("strCurDatabaseServer").SetValue(dbController, dbServer);
			SetField(form, "m_dbController", dbController);
			SetField(form, "m_userRights", userRights);
			// The mode string is what these tests vary; the values passed in are ModeAnalysis,
			// ModeConfiguration, ModeRealtime and ModeManageDB.
			SetField(form, "m_strCurrentMode", mode);
			return form;
		}

		private static void SetField(object target, string name, object value)
		{
			typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		}

		private static Command Update(MainForm form, string handler)
		{
			// Passes a new Command to one private update handler, which sets its Enabled and
			// Visible flags; the asserts then read the returned command.
			Command cmd = new Command("Test", null, null);
			typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { cmd });
			return cmd;
		}

		[Fact]
		public void AnUnregisteredCopyMayOnlyAnalyse()
		{
			// WorkLevel 0: configuration, database management and real time are closed even to a
			// user with every right and no database open.
			MainForm form = NewForm("ModeAnalysis", "EM", "", "");

			Assert.True(Update(form, "ChangeModeToAnalysis_CmdUpdateHandler").Enabled);
			Assert.False(Update(form, "ChangeModeToConfig_CmdUpdateHandler").Enabled);
			Assert.False(Update(form, "ChangeModeToManageDB_CmdUpdateHandler").Enabled);
			Assert.False(Update(form, "ChangeModeToRealtime_CmdUpdateHandler").Enabled);
		}

		[Fact]
		public void CreatingADatabaseIsOfferedInConfigurationModeOnly()
		{
			// Both forms have null rights and no open database, so only the mode differs between
			// the two results.
			Command inConfig = Update(NewForm("ModeConfiguration", null, "", ""), "FileCreateDB_CmdUpdateHandler");
			Command inAnalysis = Update(NewForm("ModeAnalysis", null, "", ""), "FileCreateDB_CmdUpdateHandler");

			// In configuration mode the command must be both visible and enabled; in analysis mode
			// it must be neither.
			Assert.True(inConfig.Visible && inConfig.Enabled);
			Assert.False(inAnalysis.Visible || inAnalysis.Enabled);
		}

		[Fact]
		public void TheEditMenuIsHiddenInRealTimeAndTheSettingsMenuOutsideAnalysisAndManagement()
		{
			MainForm realtime = NewForm("ModeRealtime", null, "", "");
			MainForm manageDb = NewForm("ModeManageDB", null, "", "");

			Assert.False(Update(realtime, "EditMenu_CmdUpdateHandler").Visible);
			Assert.False(Update(realtime, "SettingsMenu_CmdUpdateHandler").Visible);
			Assert.True(Update(manageDb, "EditMenu_CmdUpdateHandler").Visible);
			Assert.True(Update(manageDb, "SettingsMenu_CmdUpdateHandler").Visible);
		}
	}

	public class DatabaseTreeStateTests
	{
		private static string Write(DatabaseTreeState state)
		{
			// Written as DatabaseUserSettings writes it, through an XmlTextWriter.
			StringWriter text = new StringWriter();
			// Uses the same writer type as the settings store, so the XML has the saved form.
			// Flush is needed before reading the text because the writer buffers.
			XmlTextWriter writer = new XmlTextWriter(text);
			((IXmlSerializable)state).WriteXml(writer);
			writer.Flush();
			return text.ToString();
		}

		private static DatabaseTreeState Read(string elementName, string xml)
		{
			// The element name given here names the tree the reader expects, and ReadXml checks
			// the XML against it.
			DatabaseTreeState state = new DatabaseTreeState(elementName);
			((IXmlSerializable)state).ReadXml(XmlReader.Create(new StringReader(xml)));
			return state;
		}

		[Fact]
		public void ExpandedNodesAndThePathToTheSelectionAreReadBack()
		{
			DatabaseTreeState state = new DatabaseTreeState("DBTreeStatePlants");
			state.NamesOfExpandedNodes.Add("Plant A");
			state.NamesOfExpandedNodes.Add("Shop 1");
			state.NamesToSelectedNode.Add("Plant A");
			state.NamesToSelectedNode.Add("Shop 1");
			state.NamesToSelectedNode.Add("Machine 7");

			// Both lists must come back in the order they were added, with all three levels of the
			// selection path.
			DatabaseTreeState read = Read("DBTreeStatePlants", Write(state));

			Assert.Equal(new[] { "Plant A", "Shop 1" }, read.NamesOfExpandedNodes);
			Assert.Equal(new[] { "Plant A", "Shop 1", "Machine 7" }, read.NamesToSelectedNode);
		}

		[Fact]
		public void AnEmptyStateReadsBackEmpty()
		{
			// A state with no nodes still writes XML that reads back into two empty lists.
			DatabaseTreeState read = Read("DBTreeStateElementModels", Write(new DatabaseTreeState("DBTreeStateElementModels")));

			Assert.Empty(read.NamesOfExpandedNodes);
			Assert.Empty(read.NamesToSelectedNode);
		}

		[Fact]
		public void TheStateOfAnotherTreeIsRejected()
		{
			string xml = Write(new DatabaseTreeState("DBTreeStatePlants"));

			// Written for the plants tree and read as the machine models tree, so ReadXml throws
			// XmlException instead of loading another tree's state.
			Assert.Throws<XmlException>(() => Read("DBTreeStateMachineModels", xml));
		}
	}

	public class DlgQueryNameWithCommentTests
	{
		[Fact]
		public void OkNeedsANameThatIsNotBlankAndNotInUseIgnoringCase()
		{
			// The true argument lets Activator use a non-public parameterless constructor; the
			// fields the name check reads are then set by reflection.
			using (DlgQueryNameWithComment dlg = (DlgQueryNameWithComment)Activator.CreateInstance(typeof(DlgQueryNameWithComment), true))
			{
				Type type = typeof(DlgQueryNameWithComment);
				type.GetField("m_ExceptNames", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dlg, new[] { "Pump 1" });
				type.GetField("m_WarningMessage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dlg, "in use");
				TextBox txtName = (TextBox)type.GetField("txtName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
				Button butOk = (Button)type.GetField("butOk", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);

				// Each Text change is expected to re-run the check that drives OK. " pump 1 "
				// matches "Pump 1" once trimmed and compared without case, so OK stays off.
				txtName.Text = " pump 1 ";
				Assert.False(butOk.Enabled);
				txtName.Text = "   ";
				// Whitespace only counts as blank.
				Assert.False(butOk.Enabled);
				txtName.Text = "Pump 2";
				// A name not in the list enables OK.
				Assert.True(butOk.Enabled);
			}
		}
	}

	public class DlgSameTransdusersTests
	{
		/// <summary>
		/// Sensor and sensitivity both use mm_s, the single unit that Units puts in its table.
		/// </summary>
		private static TransducerModel Model(string name)
		{
			TransducerModel model = new TransducerModel();
			model.Identifier = Guid.NewGuid();
			model.Name = name;
			model.SensorUnitType = UnitTypes.mm_s;
			model.SensitivityUnitType = UnitTypes.mm_s;
			model.SensitivityDef = 1f;
			return model;
		}

		private static RefTable Units()
		{
			// A minimal reference table: the New notation, and a velocity sensor group holding
			// only mm/s.
			RefTable table = new RefTable();
			RefTableNotation notation = new RefTableNotation();
			notation.NotationID = CalcNotations.New;
			table.UnitsTables.AddNotation(notation);
			RefTableUnitGroup velocity = new RefTableUnitGroup();
			velocity.GroupId = UnitGroups.ugVelocitySensor;
			table.UnitsTables.AddUnitGroup(velocity);
			RefTableUnit unit = new RefTableUnit();
			unit.UnitID = UnitTypes.mm_s;
			unit.UnitNameAbbrev = "mm/s";
			table.UnitsTables.AddUnitToGroup(CalcNotations.New, UnitGroups.ugVelocitySensor, unit);
			return table;
		}

		[Fact]
		public void OkKeepsTheStoredSecondSensorWhenTheFirstChannelHasNone()
		{
			TransducerModel first = Model("A"), second = Model("B");
			Transducer stored = new Transducer();
			stored.Model = second;
			stored.Sensitivity = 7.5f;
			stored.SerialNumber = "S2";

			// The first channel has no transducer and the second holds the stored one; both models
			// are offered.
			using (DlgSameTransdusers dlg = new DlgSameTransdusers(new List<Transducer> { null, stored },
				new List<TransducerModel> { first, second }, Units()))
			{
				// Reads the result directly, without showing the dialog.
				List<Transducer> result = dlg.GetChangedTransdusers();

				Assert.Null(result[0]);
				Assert.NotNull(result[1]);
				// The stored transducer's model, its sensitivity of 7.5 and its serial number S2
				// are kept even though the first channel is null.
				Assert.Equal(second.Identifier, result[1].Model.Identifier);
				Assert.Equal(7.5f, result[1].Sensitivity);
				Assert.Equal("S2", result[1].SerialNumber);
			}
		}
	}

	public class StructPageConfigPlantsTests
	{
		[Fact]
		public void AMoveDroppedOnEmptySpaceLeavesTheDraggedNodeInPlace()
		{
			StructPageConfigPlants page = (StructPageConfigPlants)FormatterServices.GetUninitializedObject(typeof(StructPageConfigPlants));
			// Stops the finalizer from disposing a page whose constructor never ran.
			GC.SuppressFinalize(page);
			using (DBTreeControl tree = new DBTreeControl())
			{
				tree.Size = new Size(200, 200);
				// CreateControl gives the tree a handle, so node positions and PointToScreen work.
				tree.CreateControl();
				typeof(StructPageConfigPlants).GetField("dbTreeControl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, tree);
				TreeNode plant = tree.Nodes.Add(Guid.NewGuid().ToString(), "Plant");

				// Dragged with Shift held and dropped below the last node.
				Point empty = tree.PointToScreen(new Point(100, 180));
				// DragEventArgs takes screen coordinates, which is why the point was converted
				// first. Copy and Move are allowed, and Move is the effect.
				DragEventArgs drop = new DragEventArgs(new DataObject(plant), 4, empty.X, empty.Y,
					DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.Move);
				// Calls the drop handler directly, with the tree as the sender.
				typeof(StructPageConfigPlants).GetMethod("dbTreeControlDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { tree, drop });

				// The node is still attached to the same tree, so a drop on empty space did not
				// remove it.
				Assert.Same(tree, plant.TreeView);
			}
		}
	}

	public class DPElementPointControlParamsTests
	{
		private static ParamRegionDO Region(Guid id, float highAlarm)
		{
			ParamRegionDO region = new ParamRegionDO();
			region.Properties.Identifier = id;
			region.Properties.HighAlarmLevel = highAlarm;
			return region;
		}

		[Fact]
		public void SavingNewRegionsKeepsTheStoredOnesAndAddsEachNewOneOnce()
		{
			// Private static merge of the editor's regions into the stored list; the stored list
			// is changed in place.
			MethodInfo processRegions = typeof(DPElementPointControlParams).GetMethod("ProcessRegions", BindingFlags.NonPublic | BindingFlags.Static);
			ParamRegionDO kept = Region(Guid.NewGuid(), 5f);
			ParamRegionDO removed = Region(Guid.NewGuid(), 7f);
			List<ParamRegionDO> stored = new List<ParamRegionDO> { kept, removed };
			// One region edits an existing one matched by identifier; the two with Guid.Empty are
			// new.
			List<ParamRegionDO> editor = new List<ParamRegionDO>
			{
				Region(kept.Properties.Identifier, 6f), Region(Guid.Empty, 8f), Region(Guid.Empty, 9f)
			};

			// The second pass is the save repeated after the user refused the first one.
			processRegions.Invoke(null, new object[] { stored, editor });
			// After the first pass, stored holds kept, removed, 8 and 9, which is four entries.
			// The second pass must not append 8 and 9 again, so the count stays at 4.
			processRegions.Invoke(null, new object[] { stored, editor });

			Assert.Equal(4, stored.Count);
			// The existing region is updated in place: same instance, level raised from 5 to 6.
			// The region missing from the editor is flagged for deletion but stays at index 1.
			Assert.Same(kept, stored[0]);
			Assert.False(kept.IsToDelete);
			Assert.Equal(6f, kept.Properties.HighAlarmLevel);
			Assert.True(removed.IsToDelete);
			Assert.Equal(new[] { 8f, 9f }, new[] { stored[2].Properties.HighAlarmLevel, stored[3].Properties.HighAlarmLevel });
		}
	}

	public class DPReferenceTablesTests
	{
		[Fact]
		public void DeleteOnAnEmptyTableDoesNothing()
		{
			using (DPReferenceTables page = new DPReferenceTables())
			{
				// Runs on a new page; any exception would surface as TargetInvocationException and
				// fail the test.
				typeof(DPReferenceTables).GetMethod("DeleteRecomendation", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);
			}
		}
	}

	public class DPPointOrbitsTests
	{
		/// <summary>The server's orbits of an out-of-route point: one inspection with data and a new alarm.</summary>
		private sealed class OrbitAlarmsSession : CommonConnectivityType
		{
			/// <summary>
			/// The test fills in this inspection's id, which is also the only key of the alarm map.
			/// </summary>
			public readonly OrbitInspectionHandlerDO Inspection = new OrbitInspectionHandlerDO();

			public override OrbitPointInspectionListDO GetOrbitORTPointInspectionList(Guid machineID, Guid pointID)
			{
				OrbitPointInspectionListDO list = new OrbitPointInspectionListDO();
				list.InspectionHandlers.Add(Inspection);
				return list;
			}

			public override Dictionary<Guid, EventStatusTypes> GetOrbitAlarms(Guid machineID, Guid pointID, DateTime timeFrom, DateTime timeTo)
			{
				// Reports Alarm for that one inspection, whatever machine, point or time span is
				// asked for.
				return new Dictionary<Guid, EventStatusTypes> { { Inspection.InspectionId, EventStatusTypes.Alarm } };
			}
		}

		internal static void Set(Type type, object target, string field, object value)
		{
			// Includes Static, so the same helper also writes static fields with a null target, as
			// done for MainForm.m_TheForm.
			type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).SetValue(target, value);
		}

		// Creates forms: needs a display (xvfb-run under CI).
		[Fact]
		public void AnInspectionWithANewAlarmIsMarkedAsAlarmed()
		{
			OrbitAlarmsSession session = new OrbitAlarmsSession();
			session.Inspection.InspectionId = Guid.NewGuid();
			session.Inspection.IsHaveData = true;
			// Both nodes are uninitialized. The machine gets only a MachineDO, and the point gets
			// a PointDO, a factory structure and its parent machine.
			MachineNode machine = (MachineNode)FormatterServices.GetUninitializedObject(typeof(MachineNode));
			Set(typeof(MachineNode), machine, "m_MashDO", new MachineDO());
			OutRoutePointNode point = (OutRoutePointNode)FormatterServices.GetUninitializedObject(typeof(OutRoutePointNode));
			FactoryStruct fstruct = new FactoryStruct();
			fstruct.CurrentNodeDispatcher = new NodeDispatcher();
			Set(typeof(StructNode), point, "m_FStruct", fstruct);
			Set(typeof(PointNode), point, "m_PointDOBase", new PointDO());
			Set(typeof(OutRoutePointNode), point, "m_ParentMachine", machine);

			using (DPPointOrbits page = new DPPointOrbits())
			{
				// CreateControl builds the page's controls and handles before the list is loaded.
				page.CreateControl();
				// Selecting the inspection would load its orbit into the viewer.
				Set(typeof(DPPointOrbits), page, "m_IsItemPrograSelecting", true);
				Set(typeof(DPPointOrbits), page, "m_PointLoaded", new SignalOrbitPoint(point));
				// The controller wraps the fake session, so the inspection list and the alarms
				// both come from OrbitAlarmsSession.
				Set(typeof(DPPointOrbits), page, "m_AnalysisModeController", new AnalysisModeController(new FakeSessionConnectionController(session)));
				typeof(DPPointOrbits).GetMethod("TryLoadInspectionsList", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);

				ListView list = (ListView)typeof(DPPointOrbits).GetField("lstvOrbits", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
				// The first item must carry the alarm image key, because the session reports its
				// inspection as Alarm.
				Assert.Equal("Orbit_Alarm", list.Items[0].ImageKey);
			}
		}
	}

	public class DPRtMachineTrendsTests
	{
		/// <summary>The server's real-time families: none for any machine.</summary>
		private sealed class NoFamiliesSession : CommonConnectivityType
		{
			public override List<FamilyInfoCacheItem> GetFamilies(Guid machineID)
			{
				// An empty list gives the page no families to show for either machine.
				return new List<FamilyInfoCacheItem>();
			}
		}

		/// <summary>
		/// Builds an uninitialized real-time machine node wrapping an uninitialized MachineNode
		/// that holds a MachineDO.
		/// </summary>
		private static Zenledor.VDERealtime.RTMachineNode Machine()
		{
			MachineNode machine = (MachineNode)FormatterServices.GetUninitializedObject(typeof(MachineNode));
			DPPointOrbitsTests.Set(typeof(MachineNode), machine, "m_MashDO", new MachineDO());
			Zenledor.VDERealtime.RTMachineNode rtMachine = (Zenledor.VDERealtime.RTMachineNode)FormatterServices.GetUninitializedObject(typeof(Zenledor.VDERealtime.RTMachineNode));
			GC.SuppressFinalize(rtMachine);
			DPPointOrbitsTests.Set(typeof(Zenledor.VDERealtime.RTMachineNode), rtMachine, "m_MachineNode", machine);
			return rtMachine;
		}

		private static object Handler(Zenledor.VDERealtime.RTMachineNode machine)
		{
			// Reads the node's private data-changed handler; the asserts treat null as the page no
			// longer listening to that machine.
			return typeof(Zenledor.VDERealtime.RTMachineNode).GetField("onDataChangedHandler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(machine);
		}

		// Creates forms: needs a display (xvfb-run under CI).
		[Fact]
		public void LoadingASecondMachineStopsTheFirstOneReloadingThePage()
		{
			MainForm form = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
			GC.SuppressFinalize(form);
			Type dbControllerType = typeof(MainForm).Assembly.GetType("Zenledor.VDE.DBController");
			object dbController = FormatterServices.GetUninitializedObject(dbControllerType);
			// The fake controller's session answers every family request with an empty list.
			dbControllerType.GetField("ConnectionController").SetValue(dbController, new FakeSessionConnectionController(new NoFamiliesSession()));
			DPPointOrbitsTests.Set(typeof(MainForm), form, "m_dbController", dbController);
			DPRtMachineTrends page = (DPRtMachineTrends)FormatterServices.GetUninitializedObject(typeof(DPRtMachineTrends));
			GC.SuppressFinalize(page);
			// Only the worker, the two option controls and the tree selector below are set on the
			// page; every other field stays at its default.
			DPPointOrbitsTests.Set(typeof(DPRtMachineTrends), page, "m_Worker", new Zenledor.VDEaxDTndVO.DeviceTrendViewerWorkerRT());
			DPPointOrbitsTests.Set(typeof(DPRtMachineTrends), page, "cbExtendedList", new CheckBox());
			DPPointOrbitsTests.Set(typeof(DPRtMachineTrends), page, "cboFamilies", new ComboBox());
			Zenledor.VDERealtime.RTMachineNode first = Machine(), second = Machine();
			// Points the static main form reference at the stub form for the loads; the finally
			// block resets it to null so later tests do not see it.
			DPPointOrbitsTests.Set(typeof(MainForm), null, "m_TheForm", form);
			try
			{
				using (Zenledor.VDECommonGUI.DropDownTreeViewSelector selector = new Zenledor.VDECommonGUI.DropDownTreeViewSelector(12))
				{
					DPPointOrbitsTests.Set(typeof(DPRtMachineTrends), page, "m_DropDownTreeView", selector);
					// Loads the first machine, then the second, each through its own tree node.
					foreach (Zenledor.VDERealtime.RTMachineNode machine in new[] { first, second })
					{
						StructPageRtMain.RTMachineTreeNode node = (StructPageRtMain.RTMachineTreeNode)FormatterServices.GetUninitializedObject(typeof(StructPageRtMain.RTMachineTreeNode));
						DPPointOrbitsTests.Set(typeof(StructPageRtMain.RTMachineTreeNode), node, "m_NodeRT", machine);
						page.LoadDataFrom(node);
					}
				}
			}
			finally
			{
				DPPointOrbitsTests.Set(typeof(MainForm), null, "m_TheForm", null);
			}

			// After the second load, the first machine's handler is cleared and the second's is
			// set.
			Assert.Null(Handler(first));
			Assert.NotNull(Handler(second));
		}
	}

	public class PointChannelTabsTests
	{
		// Creates forms: needs a display (xvfb-run under CI).
		[Fact]
		public void ABearingCapChannelGetsTheTitleAndIconOfItsDirection()
		{
			using (PointChannelTabs tabs = new PointChannelTabs())
			{
				// Selects the method by its parameter list, a map from direction to channel id;
				// here it holds one VBearingCap channel.
				typeof(PointChannelTabs).GetMethod("RenewTabPages", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Dictionary<DirectionTypes, Guid>) }, null)
					.Invoke(tabs, new object[] { new Dictionary<DirectionTypes, Guid> { { DirectionTypes.VBearingCap, Guid.NewGuid() } } });

				TabControl tabControl = (TabControl)typeof(PointChannelTabs).GetField("tabChannels", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tabs);
				// Exactly one tab page is expected for the one channel.
				TabPage tab = (TabPage)Assert.Single(tabControl.TabPages);
				Assert.Equal(DirectionTypes.VBearingCap, ((PointChannelTabs.ChannelTabData)tab.Tag).DirType);
				Assert.Equal("PointChannelTabs_DirV", tab.Name);
				// The tab's Tag keeps the direction, and its name and image key both follow from
				// that direction.
				Assert.Equal("DirectionY", tab.ImageKey);
			}
		}
	}
}
