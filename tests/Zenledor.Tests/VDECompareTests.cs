/*
 * Xunit tests for the compare views and the signal descriptor sets. The trend view is driven
 * through TndVOWorker and TndVODataLoader, the signal view through SignalCompareWindow, and the
 * orbit view through OVOWorker and OVODataLoader. The helpers Signal, Trend and PointSignal build
 * transfer objects with just the fields each test checks. Each view test creates its ActiveX host
 * on a new Panel or Form, loads the transfer objects, then reads the control's own object model
 * back through GetOcx and compares names, codes, units, values and times. The setup calls run in
 * the order the windows use: CreateActiveX first, then initialisation, language and drag settings,
 * then loading.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ASTD_SVO;
using ASTD_TrendsView;
using ASTD_OVOLib;
using VO_DataObjects;
using VO_DomainObjects;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDECompare;

namespace Zenledor.Tests
{
	public class VDECompareTests
	{
		/// <summary>
		/// A signal here is identified only by its wave id and its data source; the set test relies
		/// on this pair to decide whether two descriptors are the same signal.
		/// </summary>
		private static SignalTransferDO Signal(Guid wave, Guid db)
		{
			SignalTransferDO sdo = new SignalTransferDO();
			sdo.SignalDescriptor.WaveId = wave;
			sdo.SignalDescriptor.DataSource = db;
			return sdo;
		}

		/// <summary>
		/// Every call gets a fresh DataSource and Guid4, so no two trends share a descriptor. Value
		/// i is stamped start plus i hours: start 08:00 with values 1.5 and 2.5 gives samples at
		/// 08:00 and 09:00. The machine path and the parameter name make up the tag name the trend
		/// test reads back, for example Org\Plant\Shop\Pump\Velocity.
		/// </summary>
		private static TrendTransferDO Trend(string parameter, UnitTypes unit, DateTime start, params float[] values)
		{
			TrendTransferDO tdo = new TrendTransferDO();
			tdo.TrendDescriptor.DataSource = Guid.NewGuid();
			tdo.TrendDescriptor.Guid4 = Guid.NewGuid();
			tdo.TrendHeader.MachinePath.OrganizationName = "Org";
			tdo.TrendHeader.MachinePath.PlantName = "Plant";
			tdo.TrendHeader.MachinePath.WorkShopName = "Shop";
			tdo.TrendHeader.Machine.Name = "Pump";
			tdo.TrendHeader.ParameterInfo.Name = parameter;
			// The unit is stored twice, as its enum name for display and as the enum value the
			// view keys its unit list on.
			tdo.TrendHeader.ParameterInfo.UnitName = unit.ToString();
			tdo.TrendHeader.ParameterInfo.UnitType = unit;
			// An empty region set is attached so that callers can fill in limits on it directly,
			// as the alarm-level test does.
			tdo.TrendHeader.ParameterInfo.ParamRegions = new ParamRegionProperties();
			tdo.TrendData = new TrendTransferDO.TrendOneValue[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				tdo.TrendData[i].Arg = start.AddHours(i);
				tdo.TrendData[i].Val = values[i];
			}
			return tdo;
		}

		/// <summary>
		/// The view hands tag names back as fixed-length UTF-16 buffers padded with NUL characters.
		/// Each ushort is cast to a char and the trailing NULs are trimmed, so {'A','b',0,0}
		/// becomes "Ab".
		/// </summary>
		private static string Text(ushort[] text)
		{
			return new string(Array.ConvertAll(text, c => (char)c)).TrimEnd('\0');
		}

		[Fact]
		public void TrendCompareViewShowsTheTrendsLoadedOneByOneAndAsASet()
		{
			// As TrendCompareWindow.InitForm sets up its view and AddDataToCompare loads trends.
			TndVOWorker worker = new TndVOWorker();
			// A throwaway Panel serves as the parent of the ActiveX control; it is never shown.
			worker.CreateActiveX(new Panel());
			worker.InitControl(null, null);
			worker.SetControlSettings(8.25f);
			// The error handler discards every report, so the test judges success only by the
			// loaders' return values and by what the control holds afterwards.
			worker.SetOnError((type, operation, hrCode, message) => { });
			worker.DisableAxDragAndDrop();
			// The localisation data is loaded statically, before any loader is created.
			TndVODataLoader.LoadLocalizationData();
			TndVODataLoader loader = new TndVODataLoader();
			DateTime start = new DateTime(2024, 3, 1, 8, 0, 0, DateTimeKind.Utc);

			// The single trend and the two-trend set go into the same view, so the family ends up
			// with three tags in load order: Velocity, Displacement, Velocity 2.
			Assert.True(loader.LoadTrendToTrendsView(Trend("Velocity", UnitTypes.MillimetersPerSecond, start, 1.5f, 2.5f), worker.ViewObject));
			Assert.True(loader.LoadTrendSetToTrendsView(new[]
			{
				Trend("Displacement", UnitTypes.Microns, start, 40f),
				Trend("Velocity 2", UnitTypes.MillimetersPerSecond, start, 3f)
			}, worker.ViewObject));

			object family;
			((ITrendsFamily)worker.ActiveX.GetOcx()).getFamily(out family);
			FamilyData fd = (FamilyData)family;
			Assert.Equal(3u, fd.TagCount);
			Assert.Equal(@"Org\Plant\Shop\Pump\Velocity", Text(fd.get_TrendByIndex(0).Header.Data.fTagName));
			Assert.Equal(@"Org\Plant\Shop\Pump\Displacement", Text(fd.get_TrendByIndex(1).Header.Data.fTagName));
			Assert.Equal(@"Org\Plant\Shop\Pump\Velocity 2", Text(fd.get_TrendByIndex(2).Header.Data.fTagName));
			// The unit list keeps one entry per distinct unit, in order of first appearance. The
			// two mm/s trends share an entry, so three trends give two units: mm/s first, then
			// microns.
			Assert.Equal(2, fd.UnitArray.OLE_GetCount());
			Assert.Equal((uint)UnitTypes.MillimetersPerSecond, fd.UnitArray.get_OLE_GetAt(0).fUnitID);
			Assert.Equal((uint)UnitTypes.Microns, fd.UnitArray.get_OLE_GetAt(1).fUnitID);
			Data1_1_Array data = (Data1_1_Array)fd.get_TrendByIndex(0).Data;
			Assert.Equal(2, data.OLE_GetCount());
			tData1_1 second = data.get_OLE_GetAt(1);
			Assert.Equal(2.5f, second.fData);
			// fArg is a FILETIME split into two 32-bit halves. Shifting the high half left by 32
			// and OR-ing in the low half rebuilds the tick count, which must equal the second
			// sample's time, start plus one hour.
			Assert.Equal(start.AddHours(1), DateTime.FromFileTimeUtc(((long)second.fArg.dwHighDateTime << 32) | second.fArg.dwLowDateTime));
		}

		[Fact]
		public void SignalSetTakesEachWaveOnceAndTracksItsChanges()
		{
			Guid db = Guid.NewGuid();
			Guid wave1 = Guid.NewGuid();
			Guid wave2 = Guid.NewGuid();
			// A new set reports IsNew and starts unchanged; Add with a list then marks it changed.
			EditableSignalDescriptorSet set = new EditableSignalDescriptorSet("Set 1");
			Assert.True(set.IsNew);
			Assert.False(set.IsChanged);

			set.Add(new List<SignalTransferDO> { Signal(wave1, db), Signal(wave2, db) });
			Assert.Equal(2, set.Count);
			Assert.True(set.IsChanged);

			// The same wave of the same database, in another descriptor, is already in the set.
			set.OnSaving("Saved set");
			set.Add(Signal(wave1, db).SignalDescriptor);
			Assert.Equal(2, set.Count);
			Assert.False(set.IsChanged);
			// The same wave from another database is another signal.
			set.Add(Signal(wave1, Guid.NewGuid()).SignalDescriptor);
			Assert.Equal(3, set.Count);
			Assert.True(set.IsChanged);

			// Remove and Contains match by value: a freshly built descriptor with the same wave
			// and database finds the stored one.
			Assert.True(set.Remove(Signal(wave2, db).SignalDescriptor));
			Assert.False(set.Contains(Signal(wave2, db).SignalDescriptor));
			Assert.Equal("Saved set", set.Name);
		}

		[Fact]
		public void ClonedSignalSetIsEqualAndIndependent()
		{
			DescriptorSet<SignalDescriptor> set = new DescriptorSet<SignalDescriptor>("A");
			set.Add(Signal(Guid.NewGuid(), Guid.NewGuid()).SignalDescriptor);
			set.UserSettings = new byte[] { 1, 2 };

			// Clone yields a set that == reports equal to the original before either is touched.
			DescriptorSet<SignalDescriptor> copy = (DescriptorSet<SignalDescriptor>)set.Clone();
			Assert.True(copy == set);

			// Changing every wave id in the copy and a byte of its UserSettings must leave the
			// original untouched. This shows that the clone holds its own descriptors and its own
			// settings array.
			foreach (SignalDescriptor sd in copy)
				sd.WaveId = Guid.NewGuid();
			copy.UserSettings[0] = 9;
			Assert.False(copy == set);
			Assert.Equal(1, set.UserSettings[0]);
		}

		/// <summary>
		/// Builds a signal for point "Bearing 1" of element "Motor" on machine "Pump 7", with
		/// organization, plant, workshop and machine numbers 1, 2, 3 and 7 and a fixed timestamp.
		/// Only the direction and the sample value vary, and the wave holds the two samples {value,
		/// -value}. It also carries rotation 5 at 24.5 with synchro values 10 and 20, an absolute
		/// band with alarm 7.1, a relative band tied to rotation 5, and one rolling bearing with
		/// BPFO 3.05. Each call draws new wave and database ids, so two calls never give the same
		/// signal.
		/// </summary>
		private static SignalTransferDO PointSignal(DirectionTypes direction, float value)
		{
			SignalTransferDO sdo = Signal(Guid.NewGuid(), Guid.NewGuid());
			sdo.DateTime = new DateTime(2024, 5, 6, 7, 8, 9);
			sdo.Point.MachinePath.WorkShopFullName = "Plant/Shop 3";
			sdo.Point.MachinePath.OrganizationNumber = 1;
			sdo.Point.MachinePath.PlantNumber = 2;
			sdo.Point.MachinePath.WorkShopNumber = 3;
			sdo.Point.Machine.Name = "Pump 7";
			sdo.Point.Machine.Number = 7;
			sdo.Point.MachineElement.Name = "Motor";
			sdo.Point.MachineElement.OrderNumer = 4;
			sdo.Point.MachinePoint.Name = "Bearing 1";
			sdo.Point.MachinePoint.Number = 11;
			sdo.Channel.Properties.Direction = direction;
			sdo.Channel.Wave.Properties.Name = "Wave " + direction;
			sdo.Channel.Wave.Properties.Samples = 2;
			sdo.Channel.Wave.Properties.HighFrequency = 1000f;
			sdo.Channel.Wave.Properties.Spectrum.Lines = 400;
			sdo.Channel.Wave.WaveData = new WaveData();
			sdo.Channel.Wave.WaveData.AsFloat = new float[] { value, -value };

			WaveOrbitTransferBaseDO.RotationInfo rotation = new WaveOrbitTransferBaseDO.RotationInfo();
			rotation.RotationNumber = 5;
			rotation.RotationName = "Shaft";
			rotation.RotationValue = 24.5f;
			rotation.SynchroWaveData = new SynchroWaveData();
			rotation.SynchroWaveData.Values = new uint[] { 10u, 20u };
			sdo.RotationInfoCollection.Add(rotation);

			SignalTransferDO.AbsBandProp band = new SignalTransferDO.AbsBandProp();
			band.Properties.OrderNumer = 1;
			band.AlarmLevel = 7.1f;
			sdo.BandPropCollection.Add(band);
			SignalTransferDO.RelBandProp relBand = new SignalTransferDO.RelBandProp(true);
			relBand.Properties.OrderNumer = 2;
			relBand.Properties.Multiplier = 1f;
			relBand.RotationNumber = 5;
			sdo.BandPropCollection.Add(relBand);
			SignalTransferDO.RollingBearingProp bearing = new SignalTransferDO.RollingBearingProp();
			bearing.Properties.BPFO = 3.05f;
			sdo.BearingPropCollection.Add(bearing);
			return sdo;
		}

		[Fact]
		public void SignalCompareWindowShowsTheAddedSignalsUnderOneMachineElementAndPoint()
		{
			SignalCompareWindow window = new SignalCompareWindow();
			window.InitForm(new Form(), 1, 50);
			SignalTransferDO vertical = PointSignal(DirectionTypes.Vertical, 1.5f);
			// After the first add, CheckDataComparing reports its descriptor as being compared.
			window.AddDataToCompare(vertical);
			// A second signal of the same point, in another direction.
			window.AddDataToCompare(PointSignal(DirectionTypes.Horizontal, 2.5f));
			Assert.True(window.CheckDataComparing(vertical.SignalDescriptor));

			// The signal view control is the first child of the control named axPanel, searched
			// for recursively through the window's controls.
			AxHost host = (AxHost)window.Controls.Find("axPanel", true)[0].Controls[0];
			IAstd_SignalViewObject view = (IAstd_SignalViewObject)host.GetOcx();
			ISvo_MachineArray machines = view.getData();
			// Both signals share the machine path, element and point, so they merge into one
			// machine with one element and one point. That point has two channels: vertical at
			// index 0 and horizontal at index 1.
			Assert.Equal(1u, machines.Count());
			ISvo_Machine machine = machines.GetAt(0);
			Assert.Equal("Pump 7", machine.settings.Description.VisibleName);
			Assert.Equal("Plant/Shop 3", machine.ShopName);
			// The organization, plant and workshop numbers land in PlantCode, StationCode and
			// ShopCode, and the machine number in MachineCode.
			Assert.Equal(new uint[] { 1, 2, 3, 7 }, new[] { machine.PlantCode, machine.StationCode, machine.ShopCode, machine.MachineCode });
			Assert.Equal(1u, machine.Elements.Count());
			ISvo_Element element = machine.Elements.GetAt(0);
			Assert.Equal("Motor", element.settings.Description.Name);
			Assert.Equal(1u, element.RunSpeeds.Count());
			Assert.Equal(5, element.RunSpeeds.GetAt(0).Description.Ident);
			// The bearing's BPFO of 3.05 appears as the coefficient at index 1 of the element's
			// first feature-frequency group.
			Assert.Equal(3.05f, element.FeatureFreqs.Groups.GetAt(0).Freqs.GetAt(1).freqCoeff);
			Assert.Equal(1u, element.Points.Count());
			ISvo_Point point = element.Points.GetAt(0);
			Assert.Equal("Bearing 1", point.settings.Description.VisibleName);
			// Both bands of the point arrive in the order they were added: the absolute band with
			// its 7.1 alarm first, then the relative band.
			Assert.Equal(2u, point.Bands.Count());
			Assert.Equal(7.1f, point.Bands.GetAt(0).alarmLevel);
			Assert.Equal(3u, point.Bands.GetAt(1).BandType.OLE_GetValue());
			Assert.Equal(2, point.settings.Channels);
			Assert.Equal((uint)DirectionTypes.Horizontal, point.settings.get_Direction(1).OLE_GetValue());

			// Channel 1 is the horizontal one, so its first signal is the wave built from 2.5. Its
			// samples are {2.5, -2.5}, which puts -2.5 at index 1.
			ISvo_Wave wave = (ISvo_Wave)point.get_Signals(1).GetAt(0);
			Assert.Equal("Wave Horizontal", wave.settings.Description.Name);
			// Both signals carry the same fixed timestamp, so the horizontal wave's time equals
			// the vertical signal's.
			Assert.Equal(vertical.DateTime, wave.Attributes.DataTime);
			Assert.Equal(2, wave.Data.OLE_GetCount());
			Assert.Equal(-2.5f, wave.Data.OLE_GetAt(1));
			Assert.Equal(24.5f, wave.RunSpeeds.GetAt(0).RunSpeed);
			Assert.Equal(20u, wave.Synchro.GetAt(0).Val.OLE_GetAt(1));
			// The leading 2 and 400 match the Samples and Spectrum.Lines set on both signals.
			Assert.Equal(new[] { 2, 400, 0, 0, 0 }, ((Astd_SignalViewObjectClass)view).DefaultFourierProps);
		}

		[Fact]
		public void SignalCompareWindowShowsEachBearingOfTwoPointsOfOneElementOnce()
		{
			// Both points carry a bearing named "6205", and the second point also has "6310".
			// Point number 12 and the new name keep the second point separate from the first.
			SignalCompareWindow window = new SignalCompareWindow();
			window.InitForm(new Form(), 1, 50);
			SignalTransferDO first = PointSignal(DirectionTypes.Vertical, 1.5f);
			first.BearingPropCollection[0].Properties.Name = "6205";
			window.AddDataToCompare(first);
			// A second point of the same element, with the same bearing and one of its own.
			SignalTransferDO second = PointSignal(DirectionTypes.Vertical, 2.5f);
			second.Point.MachinePoint.Name = "Bearing 2";
			second.Point.MachinePoint.Number = 12;
			second.BearingPropCollection[0].Properties.Name = "6205";
			SignalTransferDO.RollingBearingProp own = new SignalTransferDO.RollingBearingProp();
			own.Properties.Name = "6310";
			second.BearingPropCollection.Add(own);
			window.AddDataToCompare(second);

			AxHost host = (AxHost)window.Controls.Find("axPanel", true)[0].Controls[0];
			ISvo_Element element = ((IAstd_SignalViewObject)host.GetOcx()).getData().GetAt(0).Elements.GetAt(0);
			Assert.Equal(2u, element.Points.Count());
			// Bearings are grouped per element by name. "6205" from both points becomes one group,
			// listed first, and "6310" forms the second.
			Assert.Equal(2u, element.FeatureFreqs.Groups.Count());
			Assert.Equal("6205", element.FeatureFreqs.Groups.GetAt(0).groupName);
			Assert.Equal("6310", element.FeatureFreqs.Groups.GetAt(1).groupName);
		}

		[Fact]
		public void TrendCompareViewTakesTheAlarmAndWarningLevelsOfTheParameter()
		{
			TndVOWorker worker = new TndVOWorker();
			worker.CreateActiveX(new Panel());
			worker.InitControl(null, null);
			worker.SetOnError((type, operation, hrCode, message) => { });
			TndVODataLoader.LoadLocalizationData();
			TrendTransferDO tdo = Trend("Velocity", UnitTypes.MillimetersPerSecond, new DateTime(2024, 3, 1), 1.5f);
			// These limits live in the empty region object the Trend helper attached; only the
			// high warning and high alarm levels are switched on.
			ParamRegionProperties limits = tdo.TrendHeader.ParameterInfo.ParamRegions;
			limits.HaveHighWarningLevel = true;
			limits.HighWarningLevel = 4.5f;
			limits.HaveHighAlarmLevel = true;
			limits.HighAlarmLevel = 7.1f;

			Assert.True(new TndVODataLoader().LoadTrendToTrendsView(tdo, worker.ViewObject));

			object family;
			((ITrendsFamily)worker.ActiveX.GetOcx()).getFamily(out family);
			tTagHeader header = ((FamilyData)family).get_TrendByIndex(0).Header.Data;
			Assert.Equal(0x3, header.fields);
			Assert.Equal(4.5f, header.fWarningLevelHigh);
			Assert.Equal(7.1f, header.fAlarmLevelHigh);
		}

		// Creates forms: needs a display (xvfb-run under CI).
		[Fact]
		public void OrbitCompareViewShowsTheOrbitWithItsHorizontalChannelFirst()
		{
			OrbitTransferDO odo = new OrbitTransferDO();
			odo.OrbitDescriptor.DataSource = Guid.NewGuid();
			odo.Point.MachinePoint.Number = 3;
			odo.Point.MachinePoint.Name = "Bearing 1";
			// Channel 0 is vertical at angle 0 with samples {1, -1}; channel 1 is horizontal at
			// angle 90 with samples {2, -2}.
			DirectionTypes[] directions = { DirectionTypes.Vertical, DirectionTypes.Horizontal };
			for (int i = 0; i < 2; i++)
			{
				odo.OrbitDescriptor.Waves[i] = Guid.NewGuid();
				odo.Channels[i].Properties.Direction = directions[i];
				odo.Channels[i].Properties.Angle = 90 * i;
				odo.Channels[i].Wave.Properties.Samples = 2;
				odo.Channels[i].Wave.WaveData = new WaveData();
				odo.Channels[i].Wave.WaveData.AsFloat = new float[] { i + 1, -i - 1 };
			}
			WaveOrbitTransferBaseDO.RotationInfo rotation = new WaveOrbitTransferBaseDO.RotationInfo();
			rotation.RotationNumber = 7;
			rotation.RotationValue = 50f;
			odo.RotationInfoCollection.Add(rotation);

			// As OrbitCompareWindow.InitForm and AddOrbitsToList do.
			OVOWorker worker = new OVOWorker();
			worker.CreateActiveX(new Panel());
			// SetupLanguage gives the view the language reported by CommonLocaleInfo, and
			// DisableAxDragAndDrop turns off both drag-add and drag-delete, as the asserts below
			// check.
			worker.SetupLanguage();
			worker.DisableAxDragAndDrop();
			new OVODataLoader().LoadOrbit(odo, worker.ViewObject);

			Astd_OrbitViewPartsClass view = (Astd_OrbitViewPartsClass)((Astd_OrbitViewObjectClass)worker.ActiveX.GetOcx()).Data();
			Assert.Equal(Zenledor.VDECommon.CommonLocaleInfo.GetVdeRunningLanguage(), view.Language);
			Assert.False(view.DragDropAddEnabled);
			Assert.False(view.DragDropDeleteEnabled);
			CoAstdDict_OrbitClass shown = (CoAstdDict_OrbitClass)Assert.Single(view.Orbits);
			CoAstdDict_PointPropClass point = (CoAstdDict_PointPropClass)shown.Point;
			Assert.Equal(3, point.PointNumber);
			// The view lists the horizontal channel first: direction and angle at index 0 come
			// from channel 1. WaveData is read at index 1 for that channel and at index 2 for the
			// vertical one.
			Assert.Equal((uint)DirectionTypes.Horizontal, ((EN_DIRECTION_TYPESClass)point.get_Direction(0)).Value);
			Assert.Equal(90, point.get_Angle(0));
			Assert.Equal(new float[] { 2f, -2f }, ((CoAstdDict_DataArrayClass)shown.get_WaveData(1)).Data);
			Assert.Equal(new float[] { 1f, -1f }, ((CoAstdDict_DataArrayClass)shown.get_WaveData(2)).Data);
			// The single rotation's value of 50 becomes the orbit's only run-speed entry.
			CoAstdDict_ParameterClass speed = (CoAstdDict_ParameterClass)Assert.Single(((AstdCommon_ObjectRefArray_DOClass)shown.RunSpeedsData).Items);
			Assert.Equal(50f, speed.ParamData);
		}

		// Creates forms: needs a display (xvfb-run under CI).
		[Fact]
		public void OrbitCompareViewShowsNoRunSpeedsOfTheOrbitBeforeForAnOrbitWithoutRotations()
		{
			OrbitTransferDO[] orbits = { new OrbitTransferDO(), new OrbitTransferDO() };
			foreach (OrbitTransferDO odo in orbits)
			{
				odo.OrbitDescriptor.DataSource = Guid.NewGuid();
				for (int i = 0; i < 2; i++)
				{
					odo.Channels[i].Wave.WaveData = new WaveData();
					odo.Channels[i].Wave.WaveData.AsFloat = new float[] { 1f, -1f };
				}
			}
			// Only the first orbit gets a rotation, a default one. The second orbit has none and
			// must come out with null run-speed data, so nothing from the orbit loaded before may
			// carry over.
			orbits[0].RotationInfoCollection.Add(new WaveOrbitTransferBaseDO.RotationInfo());

			OVOWorker worker = new OVOWorker();
			worker.CreateActiveX(new Panel());
			OVODataLoader loader = new OVODataLoader();
			loader.LoadOrbit(orbits[0], worker.ViewObject);
			loader.LoadOrbit(orbits[1], worker.ViewObject);

			Astd_OrbitViewPartsClass view = (Astd_OrbitViewPartsClass)((Astd_OrbitViewObjectClass)worker.ActiveX.GetOcx()).Data();
			Assert.Equal(2, view.Orbits.Count);
			Assert.Null(view.Orbits[1].RunSpeedsData);
		}
	}
}
