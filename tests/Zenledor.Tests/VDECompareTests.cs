using System;
using System.Collections.Generic;
using Xunit;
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
	}
}
