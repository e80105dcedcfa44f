/*
 * Checks the orbit viewer workers that pass machine structure and measured orbits to the orbit
 * ActiveX view object. The tests cover the unsigned-array helper, control creation on a panel, and
 * orbit loading in real-time and inspection modes. OrbitModelSession answers the connectivity
 * calls that VDEStructureConfigController makes to build its node tree. The tests take the point
 * and tacho nodes from that tree, load an orbit, then call Init on the view object and check what
 * it received.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ASTD_OVOLib;
using VO_DataObjects;
using VO_DomainObjects;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDEaxOVO;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.Tests
{
	public class OrbitViewerWorkerTests
	{
		/// <summary>
		/// A derived class exposes the worker's LoadUIntArray to the tests.
		/// </summary>
		private abstract class Worker : OrbitViewerWorkerBase
		{
			public static void Load(uint[] source, VO_DomainObjects.IOLEIntArray target) { LoadUIntArray(source, target); }
		}

		[Fact]
		public void LoadUIntArrayHandsTheSynchroWaveValuesToTheOrbitViewArray()
		{
			VO_DomainObjects.IOLEIntArray target = new IntArrayClass();
			// The target starts with one element, 7; after the load it holds exactly the three
			// source values.
			target.OLE_Add(7u);

			// 4000000000 exceeds Int32.MaxValue and must arrive unchanged as an unsigned value.
			Worker.Load(new uint[] { 3u, 0u, 4000000000u }, target);

			Assert.Equal(3, target.OLE_GetCount());
			Assert.Equal(3u, target.OLE_GetAt(0));
			Assert.Equal(0u, target.OLE_GetAt(1));
			Assert.Equal(4000000000u, target.OLE_GetAt(2));
		}

		[Fact]
		public void OrbitViewIsCreatedOnItsPanelWithTheViewObjectOfItsHost()
		{
			OrbitViewerWorkerRT worker = new OrbitViewerWorkerRT();
			Panel panel = new Panel();

			worker.CreateActiveX(panel);

			// The control becomes the panel's first child, and ViewObject is the control's OCX.
			Assert.Same(worker.ActiveX, panel.Controls[0]);
			Assert.NotNull(worker.ViewObject);
			Assert.Same(worker.ViewObject, worker.ActiveX.GetOcx());
		}

		/// <summary>
		/// The server's structure of one machine model: an element whose point has the two
		/// synchronised wave channels of an orbit (future X at 45 degrees, future Y at 135), and
		/// the model's tacho point number 7.
		/// </summary>
		private sealed class OrbitModelSession : CommonConnectivityType
		{
			public readonly ElementModelDO ElementModel = new ElementModelDO();
			public readonly ModelPointDO OrbitPoint = new ModelPointDO();
			public readonly MachineModelDO MachineModel = new MachineModelDO();
			public readonly MachineModelElementDO Element = new MachineModelElementDO();
			public readonly PointDO Tacho = new PointDO();

			public OrbitModelSession()
			{
				ElementModel.Properties.Identifier = Guid.NewGuid();
				OrbitPoint.Properties.Identifier = Guid.NewGuid();
				OrbitPoint.Properties.Name = "Bearing 1";
				// Both wave channels have SyncroId 1 and orders 1 and 2, which makes them the
				// orbit pair GetSyncroGroup(1) returns.
				OrbitPoint.Channels.Add(WaveChannel(DirectionTypes.DT_FUTURE_X, 45, 1));
				OrbitPoint.Channels.Add(WaveChannel(DirectionTypes.DT_FUTURE_Y, 135, 2));
				Element.Properties.Identifier = Guid.NewGuid();
				Element.Properties.Name = "Pump";
				Element.Model = ElementModel;
				PointDOWeak point = new PointDOWeak();
				point.Properties.Identifier = Guid.NewGuid();
				// Number 3 is the value the view later reports as PointNumber.
				point.Properties.Number = 3;
				point.ModelPoint = OrbitPoint.Properties.Identifier;
				Element.Points = new PointDOWeak[] { point };
				MachineModel.Properties.Identifier = Guid.NewGuid();
				MachineModel.Properties.Name = "Pump unit";
				MachineModel.ModelElements.Add(Element);
				Tacho.Properties.Identifier = Guid.NewGuid();
				// Number 7 is the value the view reports as the sync data's TachoNum.
				Tacho.Properties.Number = 7;
				Tacho.ModelPoint.Properties.Identifier = Guid.NewGuid();
				Tacho.ModelPoint.Properties.Name = "Shaft";
				TachoChannelDO tachoChannel = new TachoChannelDO();
				tachoChannel.Properties.Identifier = Guid.NewGuid();
				tachoChannel.Properties.Direction = DirectionTypes.Undefined;
				// A SyncroId of -1 keeps the tacho channel out of synchro group 1, which the tests
				// query.
				tachoChannel.Properties.SyncroId = -1;
				Tacho.ModelPoint.Channels.Add(tachoChannel);
			}

			private static VibroChannelDO WaveChannel(DirectionTypes direction, int angle, int order)
			{
				WaveDO wave = new WaveDO();
				wave.Properties.Identifier = Guid.NewGuid();
				wave.Properties.UnitType = UnitTypes.mm_s;
				// Four samples is the value checked later as WaveProperties.Samples.
				wave.Properties.Samples = 4;
				wave.Properties.HighFrequency = 1000;
				VibroChannelDO channel = new VibroChannelDO();
				channel.SignalDO = wave;
				channel.Properties.Identifier = Guid.NewGuid();
				channel.Properties.Direction = direction;
				channel.Properties.Angle = angle;
				channel.Properties.SyncroId = 1;
				channel.Properties.OrderNumer = order;
				return channel;
			}

			public override RefTable GetRefTable()
			{
				RefTable table = new RefTable();
				// The reference table lists exactly the three directions the session's channels
				// use.
				foreach (DirectionTypes direction in new[] { DirectionTypes.Undefined, DirectionTypes.DT_FUTURE_X, DirectionTypes.DT_FUTURE_Y })
				{
					RefTableDirection entry = new RefTableDirection();
					entry.TypeID = direction;
					entry.NameSymbol = direction.ToString();
					table.DirectionTypes.AddDirection(entry);
				}
				return table;
			}

			/// <summary>
			/// Each list override returns the single prepared object whatever id it is asked for.
			/// </summary>
			public override MachineModelDO[] GetMachineModelList() { return new MachineModelDO[] { MachineModel }; }
			public override ElementModelDO[] GetElementModelsList(Guid elementModelID) { return new ElementModelDO[] { ElementModel }; }
			public override Dictionary<Guid, SlideBearingDO> GetElementSlideBearings(Guid elelemtID) { return new Dictionary<Guid, SlideBearingDO>(); }
			public override Dictionary<Guid, List<RollingBearingDO>> GetElementRollingBearings(Guid elelemtID) { return new Dictionary<Guid, List<RollingBearingDO>>(); }
			public override Dictionary<Guid, List<GearingDO>> GetElementGearings(Guid elelemtID) { return new Dictionary<Guid, List<GearingDO>>(); }

			public override void GetElementModelsPoints(Guid ElementModelId, out ModelPointsDO arrModelPoints)
			{
				arrModelPoints = new ModelPointsDO();
				arrModelPoints.ModelPoints = new ModelPointDO[] { OrbitPoint };
			}

			public override void GetMachineModelPoints(Guid machineModelId, out PointsDO arrPoints, SignalTypes signalType)
			{
				arrPoints = new PointsDO();
				arrPoints.Points = new PointDO[] { Tacho };
			}
		}

		// Creates forms: needs a display (xvfb-run under CI).
		[Fact]
		public void RealTimeOrbitViewIsSetUpAndShowsTheOrbitLoadedAsTheRealTimeOrbitsPageDoes()
		{
			OrbitModelSession session = new OrbitModelSession();
			VDEStructureConfigController structure = new VDEStructureConfigController(new FakeSessionConnectionController(session), ClientMode.RTMode, CurrentStructure.UnknownStructure);
			MachineModelNode model = structure.GetMachineModelsList()[session.MachineModel.Properties.Identifier];
			PointNode point = null, tacho = null;
			foreach (PointNode node in model.Elements[session.Element.Properties.Identifier].Points.PointNodes)
				point = node;
			foreach (PointNode node in model.TachoPoints.PointNodes)
				tacho = node;
			// The first id of synchro group 1 supplies the wave node passed to LoadOrbit.
			List<Guid> orbitChannels = point.ModelPoint.Channels.GetSyncroGroup(1);
			WaveNode wave = (WaveNode)point.ModelPoint.Channels[orbitChannels[0]].Signal;
			// The device measured the orbit on its channels 0 and 1 and the speed on its tacho 2.
			OrbitDO orbit = new OrbitDO();
			// OrbitDO is keyed 1 and 2 for the waves and 3 for the tacho, while LoadOrbit is given
			// device channels 0 and 1 and tacho 2.
			orbit.Wave[1] = new float[] { 1f, 2f, 3f, 4f };
			orbit.Wave[2] = new float[] { -1f, -2f, -3f, -4f };
			// 3000 rpm is 3000 / 60 = 50 Hz, the speed the view must report.
			orbit.RotationFrequencies[3] = 3000f;
			orbit.TachoChannelUnitTypes[3] = UnitTypes.UT_FREQUENCY_RPM;
			// Two sync values go in, and the view's sync data must hold a count of 2.
			orbit.SyncWave[3] = new SyncWaveData(16, new uint[] { 5u, 21u });

			OrbitViewerWorkerRT worker = new OrbitViewerWorkerRT();
			worker.CreateActiveX(new Panel());
			worker.SetupLanguage();
			// CN_USA must reappear as the view's SystemOfUnits.
			worker.SetSoUAndWaveCntr(CalcNotations.CN_USA);
			try
			{
				// SetupMode may throw DllNotFoundException where ole32 is absent. The test goes on
				// because the later checks do not depend on it.
				worker.SetupMode();
			}
			catch (DllNotFoundException)
			{
				// Mono has no ole32 for the saved view settings (StorageWrapper).
			}
			worker.LoadOrbit(point, 1, wave, new Dictionary<ushort, PointNode> { { 2, tacho } }, new ushort[] { 0, 1 }, orbit);

			// Init returns the view's parts, which hold everything the worker handed over.
			Astd_OrbitViewPartsClass view = (Astd_OrbitViewPartsClass)((Astd_OrbitViewObjectClass)worker.ActiveX.GetOcx()).Init();
			Assert.Equal(CommonLocaleInfo.GetVdeRunningLanguage(), view.Language);
			Assert.Equal(EN_CALC_NOTATIONS_tag.CN_USA, view.SystemOfUnits);
			Assert.True(view.WavesCentering);
			CoAstdDict_OrbitClass shown = (CoAstdDict_OrbitClass)Assert.Single(view.Orbits);
			CoAstdDict_PointPropClass shownPoint = (CoAstdDict_PointPropClass)shown.Point;
			Assert.Equal(3, shownPoint.PointNumber);
			Assert.Equal("Bearing 1", shownPoint.Description.Name);
			Assert.Equal((uint)DirectionTypes.DT_FUTURE_X, ((EN_DIRECTION_TYPESClass)shownPoint.get_Direction(0)).Value);
			Assert.Equal(45, shownPoint.get_Angle(0));
			Assert.Equal(4, shown.WaveProperties.Samples);
			// Wave slot 2 holds the second channel's samples.
			Assert.Equal(new float[] { -1f, -2f, -3f, -4f }, ((CoAstdDict_DataArrayClass)shown.get_WaveData(2)).Data);
			CoAstdDict_ParameterClass speed = (CoAstdDict_ParameterClass)Assert.Single(((AstdCommon_ObjectRefArray_DOClass)shown.RunSpeedsData).Items);
			Assert.Equal(50f, speed.ParamData);
			IAstdDict_SynhroWave_Data sync = shown.get_SyncData(1);
			Assert.Equal(7, sync.TachoNum);
			Assert.Equal(2, sync.Val.OLE_GetCount());
		}

		// Creates forms: needs a display (xvfb-run under CI).
		[Fact]
		public void InspectionOrbitViewShowsTheXChannelFirstAndTheYChannelSecond()
		{
			OrbitModelSession session = new OrbitModelSession();
			VDEStructureConfigController structure = new VDEStructureConfigController(new FakeSessionConnectionController(session), ClientMode.RTMode, CurrentStructure.UnknownStructure);
			PointNode point = null;
			foreach (PointNode node in structure.GetMachineModelsList()[session.MachineModel.Properties.Identifier].Elements[session.Element.Properties.Identifier].Points.PointNodes)
				point = node;
			// Each channel's wave holds its angle: 45 for X, 135 for Y.
			OrbitPointDataDO orbitDO = new OrbitPointDataDO();
			foreach (Guid chId in point.ModelPoint.Channels.GetSyncroGroup(1))
			{
				SignalChannelDataDO signal = new SignalChannelDataDO();
				signal.InspectionHandler = new InspectionHandlerDO();
				// Each channel's single wave sample is its angle, so the output slot shows which
				// channel landed where.
				signal.WaveData = new float[] { point.ModelPoint.Channels[chId].ChProperties.Angle };
				orbitDO.OrbitData.Add(chId, signal);
			}

			OrbitViewerWorkerA worker = new OrbitViewerWorkerA();
			worker.CreateActiveX(new Panel());
			worker.LoadOrbit(point, orbitDO);

			Astd_OrbitViewPartsClass view = (Astd_OrbitViewPartsClass)((Astd_OrbitViewObjectClass)worker.ActiveX.GetOcx()).Init();
			CoAstdDict_OrbitClass shown = (CoAstdDict_OrbitClass)Assert.Single(view.Orbits);
			CoAstdDict_PointPropClass shownPoint = (CoAstdDict_PointPropClass)shown.Point;
			// Slot 1 must hold the 45-degree X channel and slot 2 the 135-degree Y channel,
			// matching the point's angle order.
			Assert.Equal(new float[] { 45f }, ((CoAstdDict_DataArrayClass)shown.get_WaveData(1)).Data);
			Assert.Equal(new float[] { 135f }, ((CoAstdDict_DataArrayClass)shown.get_WaveData(2)).Data);
			Assert.Equal(45, shownPoint.get_Angle(0));
			Assert.Equal(135, shownPoint.get_Angle(1));
		}
	}
}
