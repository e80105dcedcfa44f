/*
 * Builds the spectrum settings for a waves chart activation on top of PEWavesProperties, the same
 * way as the envelope spectrum variant. It adds window, lines and averaging descriptors from the
 * spectrum info, chains changes to the sample count and lines into the averaging, and writes the
 * live property objects back into that spectrum info.
 */
#region Using directives

using Zenledor.PointEditors;
using Zenledor.DomainObjects;

#endregion

namespace Zenledor.PointEditors
{
    /// <summary>
    /// Properties of the chart activation to display spectrums of signal for set range.
    /// </summary>
	class PCEWavesProperties : PEWavesProperties
    {
        PESpectrumPropertiesInfoDO infoSpec;

        public FixedListPropertyExByName Window;
        public PEPropertySpecLines Lines;
        public PEPropertiesGrSpectrumAverage AverageSpec;

        public PCEWavesProperties(PEWavesPropertiesInfoDO info, PESpectrumPropertiesInfoDO infoSpec) 
            : base(info)
        {
            this.infoSpec = infoSpec;

			Window = new FixedListPropertyExByName("PropWindow", "PropWindowSpectrumDesc",
						DataHelper.FilterDictionary<WindowTypes>(info.WindowDic, infoSpec.WndTypes));
			propertyDescriptors.Add(Window);

			Lines = new PEPropertySpecLines(infoSpec);
			propertyDescriptors.Add(Lines);

			AverageSpec = new PEPropertiesGrSpectrumAverage(infoSpec);
			propertyDescriptors.Add(AverageSpec);

			// Samples comes from the base class, so an edit to it reaches AverageSpec both
			// directly through Number and through Lines.
			Samples.OnChanged += new GenericPropertyBase.PropertyChanged(Lines.Update);
			Samples.OnChanged += new GenericPropertyBase.PropertyChanged(AverageSpec.Number.Update);
			Lines.OnChanged += new GenericPropertyBase.PropertyChanged(AverageSpec.Update);

			infoSpec.Samples = Samples;
			infoSpec.Lines = Lines;
			infoSpec.Average = AverageSpec;

			SetCategory(ResourceLoaderStr.GetString("CategorySpectrumTrendProps"));
		}
	}
}
