/*
 * Tests pieces of the trend view's model and tools. A cloned family keeps its own trends and
 * arrays. The approximate binary search picks the lower neighbour and gives -1 past the end. The
 * stream wrapper copies a whole stream and writes only four bytes for a read count. The property
 * storage is loaded back from a stream only when it holds a saved storage. The data model ignores
 * a time range while it has no chart.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;
using Zenledor.ApfTrendView;
using Zenledor.ApfTrendView.Controller;
using Zenledor.ApfTrendView.Model;
using Zenledor.ApfTrendView.Tools;
using ComIStream = System.Runtime.InteropServices.ComTypes.IStream;

namespace Zenledor.Tests
{
	public class ApfTrendViewTests
	{
		[Fact]
		public void FamilyDataCloneCopiesTrendsSoTheViewCopyStaysApart()
		{
			IApftvTrend trend = new TrendImpl();
			trend.TimeArray = new DateTime[] { new DateTime(2020, 1, 1) };
			IApftvFamilyData family = new FamilyDataImpl();
			family.AddTrend(7, trend);

			IApftvFamilyData copy = (IApftvFamilyData)((ICloneable)family).Clone();
			// Changing the original's time array and then removing its trend must leave the copy
			// untouched, so the clone copies both the trend set and each trend's arrays.
			trend.TimeArray[0] = new DateTime(2021, 1, 1);
			family.RemoveTrend(7);

			Assert.True(copy.ContainsTrend(7));
			Assert.Equal(new DateTime(2020, 1, 1), copy.GetTrend(7).TimeArray[0]);
			Assert.NotSame(trend, copy.GetTrend(7));
		}

		[Fact]
		public void ApproxSearchTakesTheLowerNeighbourAtTheEndAndNothingPastIt()
		{
			DateTime[] times = new DateTime[5];
			for (int i = 0; i < times.Length; i++)
				times[i] = new DateTime(2020, 1, 1).AddMinutes(i);

			// Times run at minutes 0 to 4; half a minute after minute 3, comparer -1 takes index
			// 3, the lower neighbour.
			Assert.Equal(3, SearchUtils<DateTime>.BinaryApproxSearch(times, 0, 5, times[3].AddSeconds(30), new ApproxDateTimeComparer(-1)));
			// One minute after the last time there is no upper neighbour, and the search gives -1.
			Assert.Equal(-1, SearchUtils<DateTime>.BinaryApproxSearch(times, 0, 5, times[4].AddMinutes(1), new ApproxDateTimeComparer(-1)));
		}

		[Fact]
		public void StreamWrapperCopiesTheWholeStreamAndReportsAReadInFourBytes()
		{
			ComIStream source = new StreamWrapper(new MemoryStream(new byte[] { 1, 2, 3 }));
			StreamWrapper target = new StreamWrapper(new MemoryStream());

			source.CopyTo(target, -1, IntPtr.Zero, IntPtr.Zero);  // the largest unsigned count: copy everything

			Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream)target.Stream).ToArray());
			IntPtr count = Marshal.AllocHGlobal(8);
			try
			{
				// All eight bytes are set to -1 first, so an upper half the read leaves alone
				// still reads -1 afterwards.
				Marshal.WriteInt64(count, -1);
				source.Seek(0, 0, IntPtr.Zero);
				source.Read(new byte[3], 3, count);
				Assert.Equal(3, Marshal.ReadInt32(count));
				Assert.Equal(-1, Marshal.ReadInt32(count, 4));   // the caller's next four bytes are left alone
			}
			finally
			{
				Marshal.FreeHGlobal(count);
			}
		}

		[Fact]
		public void PropStorageLoadsBackItsSavedStorageButNoOtherType()
		{
			// The load and save methods are private and static, so they are reached by reflection.
			MethodInfo load = typeof(PropStorageController).GetMethod("LoadPropSettingsStorageFromStream", BindingFlags.Static | BindingFlags.NonPublic);
			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, new Version(1, 2));
			// A stream holding a serialized Version object loads as null, not as a storage.
			Assert.Null(load.Invoke(null, new object[] { stream }));

			// The storages inside need ole32, which Mono lacks, so the storage is saved with them unset.
			object storage = FormatterServices.GetUninitializedObject(typeof(InitPropModel.UserPropSettingsStorage));
			typeof(PropStorageController).GetMethod("SavePropSettingsStorageToStream", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { stream, storage });
			Assert.IsType<InitPropModel.UserPropSettingsStorage>(load.Invoke(null, new object[] { stream }));
		}

		[Fact]
		public void TimeRangeAskedOfTheDataModelBeforeAChartIsSetIsIgnored()
		{
			IApftvo_DataState data = new DataModel();

			// Passing means no exception is raised.
			data.SetCurrentTimeRange(new DateTime(2020, 1, 1), new DateTime(2020, 1, 2));
		}
	}
}
