using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ASTD_TrendsView;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDECompare;

namespace Zenledor.Tests
{
	public class VDECompareTests
	{
		private static SignalTransferDO Signal(Guid wave, Guid db)
		{
			SignalTransferDO sdo = new SignalTransferDO();
			sdo.SignalDescriptor.WaveId = wave;
			sdo.SignalDescriptor.DataSource = db;
			return sdo;
		}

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
			tdo.TrendHeader.ParameterInfo.UnitName = unit.ToString();
			tdo.TrendHeader.ParameterInfo.UnitType = unit;
			tdo.TrendHeader.ParameterInfo.ParamRegions = new ParamRegionProperties();
			tdo.TrendData = new TrendTransferDO.TrendOneValue[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				tdo.TrendData[i].Arg = start.AddHours(i);
				tdo.TrendData[i].Val = values[i];
			}
			return tdo;
		}

		private static string Text(ushort[] text)
		{
			return new string(Array.ConvertAll(text, c => (char)c)).TrimEnd('\0');
		}

		[Fact]
		public void TrendCompareViewShowsTheTrendsLoadedOneByOneAndAsASet()
		{
			// As TrendCompareWindow.InitForm sets up its view and AddDataToCompare loads trends.
			TndVOWorker worker = new TndVOWorker();
			worker.CreateActiveX(new Panel());
			worker.InitControl(null, null);
			worker.SetControlSettings(8.25f);
			worker.SetOnError((type, operation, hrCode, message) => { });
			worker.DisableAxDragAndDrop();
			TndVODataLoader.LoadLocalizationData();
			TndVODataLoader loader = new TndVODataLoader();
			DateTime start = new DateTime(2024, 3, 1, 8, 0, 0, DateTimeKind.Utc);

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
			Assert.Equal(2, fd.UnitArray.OLE_GetCount());
			Assert.Equal((uint)UnitTypes.MillimetersPerSecond, fd.UnitArray.get_OLE_GetAt(0).fUnitID);
			Assert.Equal((uint)UnitTypes.Microns, fd.UnitArray.get_OLE_GetAt(1).fUnitID);
			Data1_1_Array data = (Data1_1_Array)fd.get_TrendByIndex(0).Data;
			Assert.Equal(2, data.OLE_GetCount());
			tData1_1 second = data.get_OLE_GetAt(1);
			Assert.Equal(2.5f, second.fData);
			Assert.Equal(start.AddHours(1), DateTime.FromFileTimeUtc(((long)second.fArg.dwHighDateTime << 32) | second.fArg.dwLowDateTime));
		}

		[Fact]
		public void SignalSetTakesEachWaveOnceAndTracksItsChanges()
		{
			Guid db = Guid.NewGuid();
			Guid wave1 = Guid.NewGuid();
			Guid wave2 = Guid.NewGuid();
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

			DescriptorSet<SignalDescriptor> copy = (DescriptorSet<SignalDescriptor>)set.Clone();
			Assert.True(copy == set);

			foreach (SignalDescriptor sd in copy)
				sd.WaveId = Guid.NewGuid();
			copy.UserSettings[0] = 9;
			Assert.False(copy == set);
			Assert.Equal(1, set.UserSettings[0]);
		}
	}
}
