using System;
using System.Collections.Generic;
using System.Windows.Forms;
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
		private static SignalTransferDO Signal(Guid wave, Guid db)
		{
			SignalTransferDO sdo = new SignalTransferDO();
			sdo.SignalDescriptor.WaveId = wave;
			sdo.SignalDescriptor.DataSource = db;
			return sdo;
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

		// Creates forms: needs a display (xvfb-run under CI).
		[Fact]
		public void OrbitCompareViewShowsTheOrbitWithItsHorizontalChannelFirst()
		{
			OrbitTransferDO odo = new OrbitTransferDO();
			odo.OrbitDescriptor.DataSource = Guid.NewGuid();
			odo.Point.MachinePoint.Number = 3;
			odo.Point.MachinePoint.Name = "Bearing 1";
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
			Assert.Equal((uint)DirectionTypes.Horizontal, ((EN_DIRECTION_TYPESClass)point.get_Direction(0)).Value);
			Assert.Equal(90, point.get_Angle(0));
			Assert.Equal(new float[] { 2f, -2f }, ((CoAstdDict_DataArrayClass)shown.get_WaveData(1)).Data);
			Assert.Equal(new float[] { 1f, -1f }, ((CoAstdDict_DataArrayClass)shown.get_WaveData(2)).Data);
			CoAstdDict_ParameterClass speed = (CoAstdDict_ParameterClass)Assert.Single(((AstdCommon_ObjectRefArray_DOClass)shown.RunSpeedsData).Items);
			Assert.Equal(50f, speed.ParamData);
		}
	}
}
