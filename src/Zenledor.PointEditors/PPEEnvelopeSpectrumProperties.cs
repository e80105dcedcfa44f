/*
 * Reuses the signal spectrum property set unchanged and only replaces its category with the
 * envelope-spectrum resource string.
 */
namespace Zenledor.PointEditors
{
    internal class PPEEnvelopeSpectrumProperties : PPESignalSpectrumProperties
    {
        public PPEEnvelopeSpectrumProperties(PESpectrumPropertiesInfoDO info) : 
                base(info)
        {
            this.SetCategory(ResourceLoaderStr.GetString("CategoryEnvelopeSpectrumProps"));
        }
    }
}
