/*
 * Thresholds group that behaves like its base, except that its display name always comes from the
 * PropGrThresholdsRMS resource string, whatever name ID it was given.
 */
namespace Zenledor.PointEditors
{
    internal class PPEPropertiesGrThresholdsRMS : PPEPropertiesGrThresholds
    {
        public PPEPropertiesGrThresholdsRMS(string nameID, string descriptionID, PPEParametersPropertiesInfoDO info) : 
                base(nameID, descriptionID, info)
        {
        }

        public override string DisplayName
        {
            get
            {
                return ResourceLoaderStr.GetString("PropGrThresholdsRMS");
            }
        }
    }
}
