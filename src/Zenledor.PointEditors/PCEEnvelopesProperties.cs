/*
 * Builds the editable property list for an envelope chart activation, plus a variant derived from
 * it that also has spectrum settings. The base constructor adds unit, sample count, linked low and
 * high frequency, filter and sync descriptors from the envelope info. The derived constructor adds
 * window, lines and averaging descriptors from the spectrum info, wires change events between them
 * and stores the live objects back into that spectrum info.
 */
using Zenledor.PointEditors;
using Zenledor.DomainObjects;

namespace Zenledor.PointEditors
{
    /// <summary>
    /// Properties of the chart activation to display enveopes for set range.
    /// </summary>
	class PEEnvelopesProperties : BasePropertyObject
	{
		private PEEnvelopesPropertiesInfoDO info;

        public PEPropertyUnitType UnitType;
        public FixedListProperty<int> Samples;
        public PEPropertyLowFrequency LowFrequency;
        public PEPropertyHighFrequency HighFrequency;
        public PEPropertyEnvelopesFilter Filter;
        public FixedListPropertyExByName SyncType;

        public PEEnvelopesProperties(PEEnvelopesPropertiesInfoDO info)
        {
            this.info = info;

            // Unit choices come from info.UnitsDic together with info.Units through
            // DataHelper.FilterDictionary, and the sync list below is built the same way.
            UnitType = new PEPropertyUnitType("PropUnitType", "PropUnitTypeSignalDesc",
                        DataHelper.FilterDictionary<UnitTypes>(info.UnitsDic, info.Units));
            propertyDescriptors.Add(UnitType);

            Samples = new FixedListProperty<int>("PropSamples", "PropSamplesSignalDesc", info.Samples);
            propertyDescriptors.Add(Samples);

			LowFrequency = new PEPropertyLowFrequency("PropFreqLow", "PropFreqLowSignalDesc");
			propertyDescriptors.Add(LowFrequency);
			// Low frequency is shown but cannot be edited, and each frequency property keeps a
			// reference to the other once both exist.
			LowFrequency.SetReadOnly(true);

			HighFrequency = new PEPropertyHighFrequency("PropFreqHigh", "PropFreqHighSignalDesc", info.HighFrequencies);
			propertyDescriptors.Add(HighFrequency);

			LowFrequency.HighFrequency = HighFrequency;
			HighFrequency.LowFrequency = LowFrequency;

			Filter = new PEPropertyEnvelopesFilter("PropEnvFilter", "PropEnvFilterDesc", info);
			propertyDescriptors.Add(Filter);

            SyncType = new FixedListPropertyExByName("PropSync", "PropSyncDesc",
                        DataHelper.FilterDictionary<SyncTypes>(info.SyncTypesDic, info.SyncTypes));
            propertyDescriptors.Add(SyncType);

			SetCategory(ResourceLoaderStr.GetString("CategoryEnvelopeProps"));
		}
	}

    class PCEEnvelopesProperties : PEEnvelopesProperties
    {
        PESpectrumPropertiesInfoDO infoSpec;

        public FixedListPropertyExByName Window;
        public PEPropertySpecLines Lines;
        public PEPropertiesGrSpectrumAverage AverageSpec;

		public PCEEnvelopesProperties(PEEnvelopesPropertiesInfoDO info, PESpectrumPropertiesInfoDO infoSpec)
            :base(info)
        {
            this.infoSpec = infoSpec;

			Window = new FixedListPropertyExByName("PropWindow", "PropWindowSpectrumDesc",
						DataHelper.FilterDictionary<WindowTypes>(info.WindowDic, infoSpec.WndTypes));
			propertyDescriptors.Add(Window);
            
			Lines = new PEPropertySpecLines(infoSpec);
			propertyDescriptors.Add(Lines);

			AverageSpec = new PEPropertiesGrSpectrumAverage(infoSpec);
			propertyDescriptors.Add(AverageSpec);

			// These subscriptions need Lines and AverageSpec to be built first. One Samples edit
			// reaches the averaging both directly through Number and indirectly through the Lines
			// handler.
			Samples.OnChanged += new GenericPropertyBase.PropertyChanged(Lines.Update);
			Samples.OnChanged += new GenericPropertyBase.PropertyChanged(AverageSpec.Number.Update);
			Lines.OnChanged += new GenericPropertyBase.PropertyChanged(AverageSpec.Update);

			// Lines and AverageSpec were built from infoSpec before these assignments, so their
			// constructors saw the values infoSpec held earlier.
			infoSpec.Samples = Samples;
			infoSpec.Lines = Lines;
			infoSpec.Average = AverageSpec;

			// This runs after the descriptors from the base and derived classes have been added,
			// following the base call with the envelope category.
			SetCategory(ResourceLoaderStr.GetString("CategorySpectrumTrendProps"));
		}
    }
}
