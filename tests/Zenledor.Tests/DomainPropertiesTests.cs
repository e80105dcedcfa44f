/*
 * Exercises the parameter property classes: cloning, copying settings between objects, change
 * tracking through the nested Spectrum, the derived Dt, comparisons of relative bands, envelope
 * filters and a round trip through ASTDSerializerManager. MakeWave builds a fully set
 * WaveProperties with a nested spectrum, and each fact that needs one builds its own.
 */
using System;
using System.IO;
using Xunit;
using Zenledor.ASTDCommonInterfaces;
using Zenledor.DomainObjects;

namespace Zenledor.Tests
{
	public class DomainPropertiesTests
	{
		private static WaveProperties MakeWave()
		{
			WaveProperties wave = new WaveProperties();
			wave.Identifier = Guid.NewGuid();
			wave.OrderNumer = 3;
			wave.Name = "Wave";
			wave.UnitType = (UnitTypes)2;
			wave.HighFrequency = 1000F;
			wave.LowFrequency = 10F;
			wave.Samples = 4096;
			wave.AverageNumber = 4;
			wave.Spectrum.Lines = 1600;
			wave.Spectrum.HighFrequency = 1000F;
			return wave;
		}

		[Fact]
		public void WaveClone_IsDeepAndUnlocked()
		{
			WaveProperties wave = MakeWave();
			// The source is locked before cloning, so the fact also shows that Clone yields a
			// writable copy: setting Samples and Spectrum.Lines on it must not throw.
			wave.EnableReadOnly();
			WaveProperties copy = (WaveProperties)wave.Clone();

			Assert.NotSame(wave.Spectrum, copy.Spectrum);
			Assert.Equal(wave.Identifier, copy.Identifier);
			Assert.Equal(4096, copy.Samples);
			Assert.Equal(1600, copy.Spectrum.Lines);
			copy.Spectrum.Lines = 800;
			copy.Samples = 2048;
			Assert.Equal(1600, wave.Spectrum.Lines);
			Assert.Equal(4096, wave.Samples);
		}

		[Fact]
		public void CopyDomainProperties_KeepsIdentityAndSpectrum()
		{
			WaveProperties source = MakeWave();
			WaveProperties target = new WaveProperties();
			Guid id = Guid.NewGuid();
			target.Identifier = id;
			target.OrderNumer = 7;

			// CopyDomainProperties takes settings such as Samples, HighFrequency and UnitType but
			// keeps the target's Identifier and OrderNumer, and leaves the target's Spectrum.Lines
			// at 0 instead of taking 1600.
			target.CopyDomainProperties(source);

			Assert.Equal(id, target.Identifier);
			Assert.Equal(7, target.OrderNumer);
			Assert.Equal(4096, target.Samples);
			Assert.Equal(1000F, target.HighFrequency);
			Assert.Equal(source.UnitType, target.UnitType);
			Assert.Equal(0, target.Spectrum.Lines);
		}

		[Fact]
		public void ChangeFlag_CoversSpectrumAndResets()
		{
			WaveProperties wave = MakeWave();
			wave.ResetChangeFlag();
			Assert.False(wave.IsChanged);
			// A change made only on the nested spectrum marks the whole wave changed, and
			// ResetChangeFlag on the wave clears the spectrum's own flag too.
			wave.Spectrum.OverlapValue = 50F;
			Assert.True(wave.IsChanged);
			wave.ResetChangeFlag();
			Assert.False(wave.IsChanged);
			Assert.False(wave.Spectrum.IsChanged);
		}

		[Fact]
		public void Dt_IsSamplePeriodOfUpperFrequency()
		{
			WaveProperties wave = new WaveProperties();
			Assert.Equal(0F, wave.Dt);
			wave.HighFrequency = 8000F;
			// Dt is 1/(2.56 × HighFrequency): for 8000 Hz that is 1/20480, about 4.88e-5 s,
			// compared to 9 decimal places; with HighFrequency left at its default, Dt is 0.
			Assert.Equal(1.0F / (2.56F * 8000.0F), wave.Dt, 9);
		}

		[Fact]
		public void ParameterEquals_ComparesBandsByMagnitudeAndRotation()
		{
			RelBandProperties a = new RelBandProperties();
			a.LowBandRange = -10F;
			a.HighBandRange = 20F;
			a.Multiplier = 1F;
			RelBandProperties b = new RelBandProperties();
			b.LowBandRange = 10.005F;
			b.HighBandRange = 20F;
			b.Multiplier = 1F;

			// The low ranges -10 and 10.005 count as equal, so bounds are compared by magnitude
			// within a tolerance; the rotation numbers given as first and third arguments must
			// match, and a differing Multiplier or an object of the base type gives false.
			Assert.True(a.ParameterEquals(1, b, 1));
			Assert.False(a.ParameterEquals(1, b, 2));
			b.Multiplier = 2F;
			Assert.False(a.ParameterEquals(1, b, 1));
			Assert.False(a.ParameterEquals(1, new ParameterProperties(), 1));
		}

		[Fact]
		public void Equatable_SmartIgnoresIdentityFullChecksRotation()
		{
			RelBandProperties a = new RelBandProperties();
			a.Identifier = Guid.NewGuid();
			a.HighBandRange = 100F;
			a.Multiplier = 2F;
			a.RotationNumber = 1;
			RelBandProperties b = (RelBandProperties)a.Clone();
			b.Identifier = Guid.NewGuid();
			b.OrderNumer = 9;
			b.RotationNumber = 2;

			// Smart comparison ignores Identifier, OrderNumer and RotationNumber; full comparison
			// still ignores the first two but fails on RotationNumber alone, and passes once it
			// matches.
			Assert.True(new EquatableParameterProperties(a).EqualsBySmartPropSet(new EquatableParameterProperties(b)));
			Assert.False(new EquatableParameterProperties(a).EqualsByFullPropSet(new EquatableParameterProperties(b)));
			b.RotationNumber = 1;
			Assert.True(new EquatableParameterProperties(a).EqualsByFullPropSet(new EquatableParameterProperties(b)));
		}

		[Fact]
		public void Envelope_FiltersAreValueCopies()
		{
			EnvelopeProperties envelope = new EnvelopeProperties();
			PassBand band = new PassBand();
			band.LowFrequency = 5000F;
			band.HighFrequency = 15000F;
			envelope.AddFilter(band);
			// Changing the band after AddFilter does not reach the stored filter, so the clone
			// still reports 15000; deleting from the original leaves the clone's filter list
			// intact.
			band.HighFrequency = 1F;

			EnvelopeProperties copy = (EnvelopeProperties)envelope.Clone();
			envelope.DeleteFilter(0);

			Assert.Equal(0, envelope.FiltersCount);
			Assert.Equal(1, copy.FiltersCount);
			Assert.Equal(15000F, copy.GetFilter(0).HighFrequency);
		}

		[Fact]
		public void Serializer_RoundTripKeepsSettings()
		{
			WaveProperties wave = MakeWave();
			bool raised = false;
			wave.PropertyChanged += delegate { raised = true; };
			ASTDSerializerManager mng = new ASTDSerializerManager();
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			mng.WriteObjectToStream(wave, bw);
			bw.Flush();
			ms.Position = 0;

			// The stream is rewound after Flush so reading starts at the first byte written.
			WaveProperties read = (WaveProperties)mng.ReadObjectFromStream(new BinaryReader(ms), typeof(WaveProperties));

			Assert.Equal(wave.Identifier, read.Identifier);
			Assert.Equal(4096, read.Samples);
			Assert.Equal(1600, read.Spectrum.Lines);
			read.Samples = 1;
			// The read object carries no handler from the written one, so setting a value on it
			// raises nothing seen here.
			Assert.False(raised);
		}
	}
}
