/*
 * Thresholds group whose own browsability follows the Phase boolean before the normal
 * per-threshold visibility update runs. While Phase is null, the group's browsability is left as
 * it is.
 */
namespace Zenledor.PointEditors
{
    internal class PPEPropertiesGrThresholdsPhase : PPEPropertiesGrThresholds
    {
        public BooleanProperty Phase;
        
        public PPEPropertiesGrThresholdsPhase(string nameID, string descriptionID, PPEParametersPropertiesInfoDO info) : 
                base(nameID, descriptionID, info)
        {
        }
        
        public override void Update(GenericPropertyBase sender)
        {
            if ((this.Phase != null))
            {
                this.SetBrowsable(this.Phase.Value);
            }
            base.Update(sender);
        }
    }
}
