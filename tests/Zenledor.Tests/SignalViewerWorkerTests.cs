/*
 * Tests the signal-viewer workers that fill an ActiveX signal view object from the client's
 * structure tree and signal data. A fake server session describes one machine. LoadPoint runs that
 * session through VDEStructureConfigController to get the point node as the client builds it. The
 * tests feed that node and hand-built signals to the long-signal, real-time and trends-cascade
 * workers, then walk the view object's data tree (machine, element, point, signals) to check the
 * codes, names, bands, run speeds and data that reached it. A separate test reaches the protected
 * float-array loader through a small subclass.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ASTD_SVO;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDEaxSVO;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.Tests
{
	public class SignalViewerWorkerTests
	{
		/// <summary>
		/// Abstract, so it is never instantiated; it exists only to reach the base class's
		/// protected static LoadFloatArray.
		/// </summary>
		private abstract class Worker : SignalViewerWorkerBase
		{
			public static void Load(float[] source, IOLEFloatArray target)
			{
				LoadFloatArray(source, target);
			}
		}

		[Fact]
		public void LoadFloatArrayHandsTheSignalValuesToTheViewArrayReplacingItsContent()
		{
			IOLEFloatArray target = new FloatArrayClass();
			// The view array starts with one stale value, 99, so a count of 3 afterwards shows the
			// load replaced the content instead of appending to it.
			target.OLE_Add(99f);

			Worker.Load(new float[] { 1.5f, -2f, 1e9f }, target);

			Assert.Equal(3, target.OLE_GetCount());
			Assert.Equal(1.5f, target.OLE_GetAt(0));
			Assert.Equal(-2f, target.OLE_GetAt(1));
			Assert.Equal(1e9f, target.OLE_GetAt(2));
		}

		/// <summary>
		/// The server's session with one machine: plant 2 of organization 3, shop 1, machine 7
		/// "Pump" whose element "Motor" holds point 11 "Bearing" with one wave channel (and a band
		/// on it), and the machine's tacho point 21 "Shaft".
		/// </summary>
		private sealed class MachineSession : CommonConnectivityType
		{
			/// <summary>
			/// These IDs are public because LoadPoint and the tests look things up by them; the
			/// private ones only link the session's answers together, e.g. MachineModelId ties the
			/// machine to its model, ModelElementId ties the machine's element to the model
			/// element, and ModelPointId ties point 11 to the "Bearing" model point.
			/// </summary>
			public readonly Guid ShopId = Guid.NewGuid(), MachineId = Guid.NewGuid(), PointId = Guid.NewGuid(), ChannelId = Guid.NewGuid();
			private readonly Guid OrganizationId = Guid.NewGuid(), PlantId = Guid.NewGuid(), MachineModelId = Guid.NewGuid();
			private readonly Guid ModelElementId = Guid.NewGuid(), ElementModelId = Guid.NewGuid(), ModelPointId = Guid.NewGuid();

			public override DBPropertiesDO GetDBProperties()
			{
				return new DBPropertiesDO();
			}

			/// <summary>
			/// The table holds a single direction, vertical, the direction given to both the wave
			/// channel and the tacho channel below.
			/// </summary>
			public override RefTable GetRefTable()
			{
				RefTable table = new RefTable();
				RefTableDirection vertical = new RefTableDirection();
				vertical.TypeID = DirectionTypes.Vertical;
				vertical.NameSymbol = "V";
				table.DirectionTypes.AddDirection(vertical);
				return table;
			}

			public override OrganizationDO[] GetOrganizations()
			{
				OrganizationDO organization = new OrganizationDO();
				Describe(organization.Properties, OrganizationId, "Works", 1);
				// The organization's code 3 ends up as the view's PlantCode, and the plant's code
				// 2 as its StationCode.
				organization.Properties.Code = 3;
				return new[] { organization };
			}

			public override PlantDO[] GetPlants(Guid organizationId)
			{
				PlantDO plant = new PlantDO();
				Describe(plant.Properties, PlantId, "Station", 1);
				plant.Properties.Code = 2;
				return new[] { plant };
			}

			public override DivisionDO[] GetDivisions(Guid plantId, Guid subDivisionId)
			{
				// With no divisions, the workshop is found in the plant's DivisionsAndWorkShops by
				// ShopId.
				return new DivisionDO[0];
			}

			public override WorkShopDO[] GetWorkshops(Guid plantId, Guid divisionId)
			{
				WorkShopDO shop = new WorkShopDO();
				Describe(shop.Properties, ShopId, "Pumps", 1);
				shop.Properties.Code = 1;
				return new[] { shop };
			}

			public override MachineDO[] GetMachines(Guid shopId)
			{
				MachineDO machine = new MachineDO();
				Describe(machine.Properties, MachineId, "Pump", 1);
				machine.Properties.Number = 7;
				machine.MachineModelID = MachineModelId;
				return new[] { machine };
			}

			public override MachineModelDO[] GetMachineModelList()
			{
				MachineModelElementDO element = new MachineModelElementDO();
				Describe(element.Properties, ModelElementId, "Motor", 1);
				element.Model.Properties.Identifier = ElementModelId;
				PointDOWeak point = new PointDOWeak();
				// The point itself has an empty name and number 11; the name the view shows,
				// "Bearing", comes from the model point that ModelPointId refers to.
				Describe(point.Properties, PointId, "", 4);
				point.Properties.Number = 11;
				point.ModelPoint = ModelPointId;
				element.Points = new[] { point };
				MachineModelDO model = new MachineModelDO();
				Describe(model.Properties, MachineModelId, "Pump model", 1);
				model.ModelElements.Add(element);
				return new[] { model };
			}

			public override ElementModelDO[] GetElementModelsList(Guid elementModelID)
			{
				ElementModelDO model = new ElementModelDO();
				Describe(model.Properties, ElementModelId, "Motor model", 1);
				return new[] { model };
			}

			public override ElementDO[] GetMachineElements(Guid machineId)
			{
				ElementDO element = new ElementDO();
				// Order number 5 is the key LoadPoint uses in MachineElements, and ElementModelId
				// links this element to the model element that holds point 11.
				Describe(element.Properties, Guid.NewGuid(), "Motor", 5);
				element.ElementModelId = ModelElementId;
				return new[] { element };
			}

			public override void GetElementModelsPoints(Guid elementModelId, out ModelPointsDO points)
			{
				WaveDO wave = new WaveDO();
				wave.Properties.Identifier = Guid.NewGuid();
				// These wave settings reach the view; the real-time test reads the high frequency
				// of 1000 back from it.
				wave.Properties.UnitType = UnitTypes.mm_s;
				wave.Properties.LowFrequency = 2;
				wave.Properties.HighFrequency = 1000;
				wave.Properties.Samples = 4;
				VibroChannelDO channel = new VibroChannelDO();
				Describe(channel.Properties, ChannelId, "", 1);
				channel.Properties.Direction = DirectionTypes.Vertical;
				channel.Properties.SyncroId = -1;
				channel.SignalDO = wave;
				ModelPointDO point = new ModelPointDO();
				Describe(point.Properties, ModelPointId, "Bearing", 1);
				point.Properties.Suffix = "A";
				point.Channels.Add(channel);
				points = new ModelPointsDO();
				points.ModelPoints = new[] { point };
			}

			/// <summary>The wave's band 0.5..2 mm/s with an alarm at 7.</summary>
			public override void GetElementModelPointControlParameters(Guid elementModelId, Guid modelPointID, out ModelPointControlParametersDO parameters)
			{
				BandDO band = new BandDO();
				Describe(band.Properties, Guid.NewGuid(), "Band", 1);
				band.Properties.BandType = BandTypes.Absolute;
				band.Properties.ParameterValueType = ValueTypes.Amplitude;
				band.Properties.LowBandRange = 0.5f;
				band.Properties.HighBandRange = 2;
				ParamRegionDO overall = new ParamRegionDO();
				// The overall region's high alarm level of 7 is what the view reports as the
				// band's alarm level.
				overall.Properties.HaveHighAlarmLevel = true;
				overall.Properties.HighAlarmLevel = 7;
				band.ParamRegion.Add(overall);
				ChannelControlParametersDO wave = new ChannelControlParametersDO();
				wave.SignalType = SignalTypes.Wave;
				wave.Bands.Add(band);
				parameters = new ModelPointControlParametersDO();
				parameters.ModelPointID = modelPointID;
				parameters.ControlParameters = new[] { wave };
			}

			public override void GetMachineModelPoints(Guid machineModelId, out PointsDO points, SignalTypes signalType)
			{
				points = new PointsDO();
				// Only a tacho request gets a point; any other signal type gets an empty PointsDO.
				// The tacho point's number 21 is the run-speed and synchro identifier the views
				// show.
				if (signalType != SignalTypes.TACHO)
				{
					return;
				}
				TachoChannelDO channel = new TachoChannelDO();
				Describe(channel.Properties, Guid.NewGuid(), "", -1);
				channel.Properties.Direction = DirectionTypes.Vertical;
				channel.Properties.SyncroId = -1;
				PointDO point = new PointDO();
				Describe(point.Properties, Guid.NewGuid(), "", 1);
				point.Properties.Number = 21;
				Describe(point.ModelPoint.Properties, Guid.NewGuid(), "Shaft", 1);
				point.ModelPoint.Channels.Add(channel);
				points.Points = new[] { point };
			}

			public override RotationDO[] GetRotationList(Guid elementModelId)
			{
				return new RotationDO[0];
			}

			public override RotationFreqDO[] GetMachineModelRotations(Guid machineModelElementId)
			{
				return new RotationFreqDO[0];
			}

			public override ChannelInfoDO[] GetChannelInfo(Guid machineModelID, Guid elementInMMID, Guid[] channelID)
			{
				return new ChannelInfoDO[0];
			}

			// No bearings or gearings on the points.
			public override Dictionary<Guid, KeyValuePair<SlideBearingDO, SlideBearingDO>> GetMachineSlideBearings(Guid machineID, Guid machineElementID)
			{
				return new Dictionary<Guid, KeyValuePair<SlideBearingDO, SlideBearingDO>>();
			}

			public override Dictionary<Guid, KeyValuePair<List<RollingBearingDO>, List<RollingBearingDO>>> GetMachineRollingBearings(Guid machineID, Guid machineElementID)
			{
				return new Dictionary<Guid, KeyValuePair<List<RollingBearingDO>, List<RollingBearingDO>>>();
			}

			public override Dictionary<Guid, KeyValuePair<List<GearingDO>, List<GearingDO>>> GetMachineGearings(Guid machineID, Guid machineElementID)
			{
				return new Dictionary<Guid, KeyValuePair<List<GearingDO>, List<GearingDO>>>();
			}

			public override Dictionary<Guid, SlideBearingDO> GetElementSlideBearings(Guid elementID)
			{
				return new Dictionary<Guid, SlideBearingDO>();
			}

			public override Dictionary<Guid, List<RollingBearingDO>> GetElementRollingBearings(Guid elementID)
			{
				return new Dictionary<Guid, List<RollingBearingDO>>();
			}

			public override Dictionary<Guid, List<GearingDO>> GetElementGearings(Guid elementID)
			{
				return new Dictionary<Guid, List<GearingDO>>();
			}

			/// <summary>
			/// Sets identifier, name and order number on any Description; the order numbers are
			/// what LoadPoint indexes organizations, plants and machine elements by.
			/// </summary>
			private static void Describe(Description description, Guid id, string name, int order)
			{
				description.Identifier = id;
				description.Name = name;
				description.OrderNumer = order;
			}
		}

		/// <summary>The point of the session's machine, as the client's structure tree gives it.</summary>
		private static PointNode LoadPoint(MachineSession session, ClientMode mode)
		{
			VDEStructureConfigController structure = new VDEStructureConfigController(
				new FakeSessionConnectionController(session), mode, CurrentStructure.PlantStructure);
			DatabaseNode database = structure.GetDatabase();
			// Organizations[1] and Plants[1] are looked up by the order number 1 the session gave
			// them, and MachineElements[5] by the element's order 5; workshops, machines and
			// points are looked up by their IDs.
			WorkShopNode shop = (WorkShopNode)database.Organizations[1].Plants[1].DivisionsAndWorkShops[session.ShopId];
			MachineNode machine = shop.Machines[session.MachineId];
			return machine.MachineElements[5].ModelElement.Points[session.PointId];
		}

		[Fact]
		public void LongSignalViewIsSetUpAndShowsTheMachinePointAndSignalLoadedAsTheLongSignalsPageDoes()
		{
			MachineSession session = new MachineSession();
			PointNode point = LoadPoint(session, ClientMode.AnalyseMode);
			PortDevCallbackTests.ContinueOnMissingStrings("Zenledor.VDEaxSVO");
			SignalViewerWorkerLong worker = new SignalViewerWorkerLong();
			Panel panel = new Panel();

			// CreateActiveX places the view control in the panel, which the first assertion
			// checks; machine configuration is then loaded before point configuration, and signals
			// come last.
			worker.CreateActiveX(panel);
			worker.SetupGUI();
			worker.SetSoUAndRefLev(CalcNotations.English);
			worker.SetSignalListOrder(true);
			worker.LoadMachineConfiguration(point.ParentMachine);
			worker.LoadPointConfiguration(point);
			LongSignalChannelDataDO signal = new LongSignalChannelDataDO();
			signal.WaveData = new float[] { 0.5f, -1f, 2f, 0f };
			signal.LSProperties = new LongSignalProperties();
			signal.LSProperties.HighFrequency = 500;
			signal.LSProperties.Samples = 4;
			signal.InspectionHandler = new InspectionHandlerDO();
			SignalRotationDataDO rotation = new SignalRotationDataDO();
			rotation.TachoPointNumber = 21;
			rotation.Value = 24.5f;
			signal.RotationDatas.Add(rotation);
			// The dictionary pairs each signal with the data ID it is shown under; the wave's
			// DataId is compared with the value the dictionary holds for the signal after
			// RefreshSignals.
			Dictionary<SignalChannelDataDO, int> signals = new Dictionary<SignalChannelDataDO, int> { { signal, 0 } };
			worker.RefreshSignals(point.ModelPoint.Channels[session.ChannelId], ref signals);

			Assert.Same(worker.ActiveX, panel.Controls[0]);
			Astd_SignalViewObjectBaseClass view = (Astd_SignalViewObjectBaseClass)worker.ActiveX.GetOcx();
			Assert.Equal(CommonLocaleInfo.GetVdeRunningLanguage(), view.Language);
			// A ViewPanels value of 7 and a default list height of 100 are the values the view has
			// after SetupGUI.
			Assert.Equal(7u, view.ViewPanels);
			Assert.Equal(100, view.SignalListDefaultHeight);
			uint sortType = 0;
			bool dateTimeAsc = false, runSpeedAsc = true;
			// SetSignalListOrder(true) shows up as sort type 1, with date and time ascending and
			// run speed descending.
			view.getSignalSortType(ref sortType, ref dateTimeAsc, ref runSpeedAsc);
			Assert.Equal(1u, sortType);
			Assert.True(dateTimeAsc);
			Assert.False(runSpeedAsc);
			double db, velocity, acceleration;
			CommonRoutines.GetReferenceLevels(CalcNotations.English, out db, out velocity, out acceleration);
			// The English reference levels from CommonRoutines come first in TransParamsToDb,
			// followed by 20.
			Assert.Equal(new double[] { db, velocity, acceleration, 20 }, view.TransParamsToDb);
			ISvo_Machine machine = view.getData().GetAt(0);
			Assert.Equal("Pump", machine.settings.Description.Name);
			// Machine number 7 and workshop code 1 come straight across, while the plant's code 2
			// becomes StationCode and the organization's code 3 becomes PlantCode.
			Assert.Equal(new uint[] { 7, 1, 2, 3 }, new[] { machine.MachineCode, machine.ShopCode, machine.StationCode, machine.PlantCode });
			ISvo_Element element = machine.Elements.GetAt(0);
			Assert.Equal("Motor", element.settings.Description.Name);
			Assert.Equal(21, element.RunSpeeds.GetAt(0).Description.Ident);
			ISvo_Point svoPoint = element.Points.GetAt(0);
			Assert.Equal("Bearing", svoPoint.settings.Description.Name);
			Assert.Equal(11, svoPoint.settings.PointNumber);
			// The wave channel's band reaches the view with the alarm level of its overall region.
			Assert.Equal(2f, svoPoint.Bands.GetAt(0).HighBandRange);
			Assert.Equal(7f, svoPoint.Bands.GetAt(0).alarmLevel);
			ISvo_Wave wave = (ISvo_Wave)svoPoint.get_Signals(0).GetAt(0);
			Assert.Equal(signals[signal], wave.Attributes.DataId);
			Assert.Equal(500f, wave.settings.HighFrequency);
			Assert.Equal(2f, wave.Data.OLE_GetAt(2));
			// The rotation value 24.5 for tacho point 21 reaches the wave unchanged, unlike the
			// real-time case, where revolutions per minute are converted.
			Assert.Equal(24.5f, wave.RunSpeeds.GetAt(0).RunSpeed);
		}

		[Fact]
		public void RealTimeSignalViewShowsTheSignalMadeActive()
		{
			SignalViewerWorkerRT worker = new SignalViewerWorkerRT();
			worker.CreateActiveX(new Panel());

			worker.SetActiveSignal(12);

			Assert.Equal(12, ((Astd_SignalViewObjectClass)worker.ActiveX.GetOcx()).ActiveSignalId);
		}

		[Fact]
		public void RealTimeSignalViewShowsTheChannelsReadingsLoadedAsTheRealTimeSignalsPageDoes()
		{
			MachineSession session = new MachineSession();
			PointNode point = LoadPoint(session, ClientMode.RTMode);
			PortDevCallbackTests.ContinueOnMissingStrings("Zenledor.VDEaxSVO");
			SignalViewerWorkerRT worker = new SignalViewerWorkerRT();
			// As DPRtSignals' channel tab does, but for SetupGUI, whose view settings file is read
			// through ole32's storages, which Mono lacks.
			worker.CreateActiveX(new Panel());
			worker.SetupLanguage();
			worker.SetSoUAndRefLev(CalcNotations.Metric);
			worker.ClearData();
			worker.LoadMachineConfiguration(point.ParentMachine);
			worker.LoadPointConfiguration(point);
			OrbitDO reading = new OrbitDO();
			reading.Wave.Add(3, new float[] { 1f, 2f, 3f, 4f });
			reading.RotationFrequencies.Add(1, 3000f);
			reading.TachoChannelUnitTypes.Add(1, UnitTypes.RevolutionsMin);
			reading.SyncWave.Add(1, new SyncWaveData(8, new uint[] { 5, 9 }));
			// The machine model's tacho point, found by its number 21, is passed under key 0.
			Dictionary<ushort, PointNode> tachoPoints = new Dictionary<ushort, PointNode> { { 0, point.ParentMachineModelNode.TachoPoints[21] } };
			ChannelNode channel = point.ModelPoint.Channels[session.ChannelId];
			// The same channel is loaded twice and gets two signal IDs; unloading the first leaves
			// a single signal, whose DataId is the second.
			int first = worker.LoadChannelSignal(channel, 2, tachoPoints, reading);
			int second = worker.LoadChannelSignal(channel, 2, tachoPoints, reading);
			worker.UnloadChannelSignal(first);

			Astd_SignalViewObjectClass view = (Astd_SignalViewObjectClass)worker.ActiveX.GetOcx();
			ISvo_Point svoPoint = view.getData().GetAt(0).Elements.GetAt(0).Points.GetAt(0);
			Assert.Equal(11, svoPoint.settings.PointNumber);
			ISvo_SignalArray signals = svoPoint.get_Signals(0);
			Assert.Equal(1u, signals.Count());
			ISvo_Wave wave = (ISvo_Wave)signals.GetAt(0);
			Assert.Equal(second, wave.Attributes.DataId);
			// The high frequency of 1000 comes from the session's wave channel, not from the
			// reading, and the four wave values arrive in their loaded order.
			Assert.Equal(1000f, wave.settings.HighFrequency);
			Assert.Equal(4, wave.Data.OLE_GetCount());
			Assert.Equal(3f, wave.Data.OLE_GetAt(2));
			// The speed in revolutions per minute reaches the view per second.
			Assert.Equal(21, wave.RunSpeeds.GetAt(0).Ident);
			Assert.Equal(50f, wave.RunSpeeds.GetAt(0).RunSpeed);
			IAstdDict_SynhroWave_Data synchro = wave.Synchro.GetAt(0);
			// The synchro entry is tagged with tacho point 21 and holds the values 5 and 9 from
			// the reading's SyncWaveData.
			Assert.Equal(21, synchro.TachoNum);
			Assert.Equal(9u, synchro.Val.OLE_GetAt(1));
		}

		[Fact]
		public void TrendsCascadeShowsThePointsSpeedAndBandTrendsOverTheIntervalAsTheCascadeWindowDoes()
		{
			MachineSession session = new MachineSession();
			PointNode point = LoadPoint(session, ClientMode.AnalyseMode);
			PortDevCallbackTests.ContinueOnMissingStrings("Zenledor.VDEaxSVO");
			SignalViewerWorkerTnd worker = new SignalViewerWorkerTnd();
			worker.CreateActiveX(new Panel());
			worker.SetupGUI();
			RTTrends trends = new RTTrends();
			// Three samples: the speed parameter has order 21 and the band parameter order 31, and
			// the ApfLinks entry ties the band to the speed.
			trends.Times = new[] { new DateTime(2024, 5, 1), new DateTime(2024, 5, 2), new DateTime(2024, 5, 3) };
			RTTrendHandler speed = new RTTrendHandler();
			speed.Parameter = new ParameterProperties();
			speed.Parameter.Name = "Speed";
			speed.Parameter.OrderNumer = 21;
			RTTrendHandler band = new RTTrendHandler();
			band.Parameter = new RelBandProperties();
			band.Parameter.OrderNumer = 31;
			((RelBandProperties)band.Parameter).Multiplier = 2;
			trends.Handlers.AddRange(new[] { speed, band });
			// Data rows follow the Handlers order: speed 10, 11, 12, then band 1, 2, 3.
			trends.Data.Add(new RTTrendData { Data = new float[] { 10, 11, 12 } });
			trends.Data.Add(new RTTrendData { Data = new float[] { 1, 2, 3 } });
			trends.ApfLinks.Add(new DeviceAPFData { FreqParameterID = 21, BandParameterID = 31 });

			Assert.True(worker.PrepareChannelData(point, DirectionTypes.Vertical, trends));
			worker.ShowForInterval(new DateTime(2024, 5, 2), new DateTime(2024, 5, 4));
			worker.SetCursorPosition(2);

			Astd_SignalViewObjectClass view = (Astd_SignalViewObjectClass)worker.ActiveX.GetOcx();
			ISvo_Element element = view.getData().GetAt(0).Elements.GetAt(0);
			Assert.Equal("Speed", element.RunSpeeds.GetAt(0).Description.Name);
			ISvo_Point svoPoint = element.Points.GetAt(0);
			Assert.Equal(11, svoPoint.settings.PointNumber);
			// The APF link shows as the band's TachoPointId 21, and the relative band's multiplier
			// 2 as its CentralFreqValue.
			Assert.Equal(21, svoPoint.Bands.GetAt(0).TachoPointId);
			Assert.Equal(2f, svoPoint.Bands.GetAt(0).CentralFreqValue);
			// The cascade holds the samples from the interval's start on, and the cursor counts
			// from there.
			Svo_TrendsForCascadeClass cascade = (Svo_TrendsForCascadeClass)svoPoint.TrendsForCascade;
			// The interval starts at the second of three time stamps and runs past the last, so
			// DataSize is 2, and cursor position 2 becomes ActiveSignalId 2 − 1 = 1.
			Assert.Equal(2, cascade.DataSize);
			Assert.Equal(new float[] { 11, 12 }, cascade.RunSpeeds[21].Value);
			// Band trends are keyed by a pair whose second part is the band parameter's order
			// number, 31.
			Assert.Equal(new float[] { 2, 3 }, cascade.Bands[new KeyValuePair<int, int>(0, 31)].Key);
			Assert.Equal(1, view.ActiveSignalId);
		}
	}
}
