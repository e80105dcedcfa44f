/*
 * Reuses the signal spectrum property set and only changes its category to the spectrum-properties
 * resource string.
 */
namespace Zenledor.PointEditors
{
    internal class PPEWaveSpectrumProperties : PPESignalSpectrumProperties
    {
        public PPEWaveSpectrumProperties(PESpectrumPropertiesInfoDO info) : 
                base(info)
        {
            this.SetCategory(ResourceLoaderStr.GetString("CategorySpectrumProps"));
        }
    }
}
