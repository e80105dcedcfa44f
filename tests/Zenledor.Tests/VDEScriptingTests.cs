using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDEScripting;
using Zenledor.VDEScripting.ActivScpIdl;

namespace Zenledor.Tests
{
	public class VDEScriptingTests
	{
		[Fact]
		public void ScriptItemsResolveGlobalsFirstAndAskForEachDataObjectOnce()
		{
			// No script engine runs here, and the constructor reports that; the site's item lookup
			// needs only the host's two name maps, so the host is made without its engine.
			ScriptHost host = (ScriptHost)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(ScriptHost));
			foreach (string map in new[] { "m_DataObjects", "m_GlobalDataObjects" })
				typeof(ScriptHost).GetField(map, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(host, new SortedDictionary<string, object>());
			object global = new ValueTypesScriptObject();
			object envelope = new ScalarParameter(1.5f);
			host.RegisterGlobalDataObjects(new Dictionary<string, object> { { "WAV1X", global } }, true);
			host.RegisterDataObjectNames(new[] { "WAV1X", "ENV2Y", "NONE" }, true);
			List<string> asked = new List<string>();
			host.GetDataObject += delegate(object sender, GetDataObjectEventArgs e)
			{
				asked.Add(e.Name);
				if (e.Name == "ENV2Y")
					e.DataObject = envelope;
			};
			IActiveScriptSite site = host;
			object item;

			site.GetItemInfo("WAV1X", 1, out item, IntPtr.Zero);
			Assert.Same(global, item);
			site.GetItemInfo("ENV2Y", 1, out item, IntPtr.Zero);
			Assert.Same(envelope, item);
			site.GetItemInfo("ENV2Y", 1, out item, IntPtr.Zero);
			Assert.Same(envelope, item);
			// A name nobody supplies still gets an (empty) object.
			site.GetItemInfo("NONE", 1, out item, IntPtr.Zero);
			Assert.Equal(typeof(object), item.GetType());
			Assert.Equal(new[] { "ENV2Y", "NONE" }, asked);

			// Registering the names again with replace forgets the objects already supplied.
			host.RegisterDataObjectNames(new[] { "ENV2Y" }, true);
			site.GetItemInfo("ENV2Y", 1, out item, IntPtr.Zero);
			Assert.Equal(3, asked.Count);
		}

		// VDEScripting: a language the host cannot run fails the constructor, instead of leaving
		// every later command waiting for an engine thread that has already ended.
		[Fact]
		public void UnsupportedLanguageFailsTheHostAtOnce()
		{
			Assert.Throws<ArgumentException>(() => new ScriptHost("perl"));
		}

		private static VibroParameterProperties Param(ValueTypes value, BandTypes band, float low, float high, float coeff, int rotation)
		{
			return new VibroParameterProperties(value, UnitTypes.VelMmSec, band, low, high, coeff, rotation);
		}

		[Fact]
		public void VibroParametersAreFoundByChannelAndByTheirBand()
		{
			Guid rawAcs = Guid.NewGuid(), rawVel = Guid.NewGuid(), band = Guid.NewGuid(), relBand = Guid.NewGuid(), noValue = Guid.NewGuid();
			Dictionary<VibroParameterProperties, Guid> waveParams = new Dictionary<VibroParameterProperties, Guid>
			{
				{ new VibroParameterProperties(ValueTypes.Raw, UnitTypes.AcsG, BandTypes.UnknownBand, 0f, 0f, 0f, 0), rawAcs },
				{ Param(ValueTypes.Raw, BandTypes.UnknownBand, 0f, 0f, 0f, 0), rawVel },
				{ Param(ValueTypes.Rms, BandTypes.AbsBand, 10f, 1000f, 0f, 0), band },
				{ Param(ValueTypes.Rms, BandTypes.RelHzBand, -5f, 5f, 1f, 1), relBand },
				{ Param(ValueTypes.Peak, BandTypes.AbsBand, 10f, 1000f, 0f, 0), noValue },
			};
			Dictionary<VibroSignalChannelID, Dictionary<VibroParameterProperties, Guid>> allParams =
				new Dictionary<VibroSignalChannelID, Dictionary<VibroParameterProperties, Guid>>
				{ { new VibroSignalChannelID(SignalTypes.Wave, 3, DirectionTypes.X), waveParams } };
			Dictionary<VibroChannelID, Dictionary<Guid, float>> allValues = new Dictionary<VibroChannelID, Dictionary<Guid, float>>
			{
				{ new VibroChannelID(3, DirectionTypes.X), new Dictionary<Guid, float> { { rawAcs, 0.2f }, { rawVel, 1.5f }, { band, 2.5f }, { relBand, 0.7f } } }
			};
			VibroParamsScriptObject parameters = new VibroParamsScriptObject(allParams, allValues);
			uint rms = (uint)ValueTypes.Rms, vel = (uint)UnitTypes.VelMmSec;

			parameters.SetVibroChannel(SignalTypes.Wave, 3, DirectionTypes.X);
			// Velocity comes before acceleration in the raw average's unit order.
			Assert.Equal(1.5f, parameters.RawAverage);
			Assert.Equal(2.5f, parameters.AbsBandParameter(rms, vel, 10f, 1000f));
			Assert.Equal(0.7f, parameters.RelBandHzParameter(rms, vel, -5f, 5f, 1, 1f));
			// A relative band is told apart by its rotation; a band without a value has no data.
			Assert.Throws<COMException>(() => parameters.RelBandHzParameter(rms, vel, -5f, 5f, 2, 1f));
			Assert.Throws<COMException>(() => parameters.AbsBandParameter((uint)ValueTypes.Peak, vel, 10f, 1000f));

			// The envelope of the same point has no parameters defined, so nothing of the wave leaks.
			parameters.SetVibroChannel(SignalTypes.Envelope, 3, DirectionTypes.X);
			Assert.Throws<COMException>(() => parameters.RawAverage);
		}

		// VDEScripting: the validity codes a script compares against run -1..5 in DispId order,
		// so outdated data (code 2) matches Outdated and code 6 is no longer taken for it.
		[Fact]
		public void ValidityCodesOfScriptsRunInSequenceWithOutdatedAsTwo()
		{
			ValidityDataTypesScriptObject codes = new ValidityDataTypesScriptObject();
			Assert.Equal(new[] { -1, 0, 1, 2, 3, 4, 5 }, new[] { codes.ValidityDataTypeUndefined, codes.ValidityDataTypeGood,
				codes.ValidityDataTypeHandmade, codes.ValidityDataTypeOutdated, codes.ValidityDataTypeDoubtful,
				codes.ValidityDataTypeError, codes.ValidityDataTypeNodata });
		}
	}
}
