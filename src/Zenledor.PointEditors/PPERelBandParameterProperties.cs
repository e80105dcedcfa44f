/*
 * Describes a relative-band parameter for the property editor: description name, band type, unit,
 * calculated flag, rotation, rotation coefficient, low and high frequency, and two thresholds
 * groups, one for RMS and one for phase. Each is built using the shared info object where needed
 * and appended to propertyDescriptors before the parameter-properties category is set. Both
 * frequencies get references to the band type and to each other. Unlike in the frequency-band
 * group, no OnChanged handlers are wired here, and Rotation and Koef get no type reference.
 */
namespace Zenledor.PointEditors
{
    using System;
    using Zenledor.DomainObjects;
    
    internal class PPERelBandParameterProperties : BasePropertyObject
    {
        private PPEParametersPropertiesInfoDO info;
        
        public PPEPropertyDescName DescName;
        
        public PPEPropertyBandType Type;
        
        public PEPropertyUnitType UnitType;
        
        public BooleanProperty IsCalculated;
        
        public PPEPropertyRotation Rotation;
        
        public PPEPropertyParamRotationKoef Koef;
        
        public PPEPropertyLowFrequencyBandParam LowFrequency;
        
        public PPEPropertyHighFrequencyBandParam HighFrequency;
        
        public BooleanProperty Phase;
        
        public PPEPropertiesGrThresholdsRMS ThresholdsRMS;
        
        public PPEPropertiesGrThresholdsPhase ThresholdsPhase;
        
        public PPERelBandParameterProperties(PPEParametersPropertiesInfoDO info)
        {
            this.info = info;
            this.DescName = new PPEPropertyDescName("PropDescName", "PropDescNameDesc", info.UsedDescNames);
            this.propertyDescriptors.Add(this.DescName);
            this.Type = new PPEPropertyBandType("PropParamType", "PropParamTypeDesc", info.BandTypesDic);
            this.propertyDescriptors.Add(this.Type);
            this.UnitType = new PEPropertyUnitType("PropUnitType", "PropUnitTypeParamDesc", DataHelper.FilterDictionary<UnitTypes>(info.UnitsDic, info.Units));
            this.propertyDescriptors.Add(this.UnitType);
            this.IsCalculated = new BooleanProperty("PropIsCalculated", "PropParamIsCalculatedDesc");
            this.propertyDescriptors.Add(this.IsCalculated);
            this.Rotation = new PPEPropertyRotation("PropRotation", "PropRotationDesc", info.MaxRotationNumber);
            this.propertyDescriptors.Add(this.Rotation);
            this.Koef = new PPEPropertyParamRotationKoef("PropRotationKoef", "PropRotationKoefDesc");
            this.propertyDescriptors.Add(this.Koef);
            this.LowFrequency = new PPEPropertyLowFrequencyBandParam("PropFreqLow", info);
            this.propertyDescriptors.Add(this.LowFrequency);
            this.HighFrequency = new PPEPropertyHighFrequencyBandParam("PropFreqHigh", info);
            this.propertyDescriptors.Add(this.HighFrequency);
            // The RMS group shows its own fixed resource name, so the PropGrThresholds ID passed
            // here does not become its display name.
            this.ThresholdsRMS = new PPEPropertiesGrThresholdsRMS("PropGrThresholds", "PropGrThresholdsDesc", info);
            this.propertyDescriptors.Add(this.ThresholdsRMS);
            // The phase group shares the general thresholds description key, and its own
            // visibility follows its Phase field whenever that field is set.
            this.ThresholdsPhase = new PPEPropertiesGrThresholdsPhase("PropGrThresholdsPhase", "PropGrThresholdsDesc", info);
            this.propertyDescriptors.Add(this.ThresholdsPhase);
            // The frequency links can be set only after both frequency objects exist.
            this.LowFrequency.Type = this.Type;
            this.LowFrequency.HighFrequency = this.HighFrequency;
            this.HighFrequency.Type = this.Type;
            this.HighFrequency.LowFrequency = this.LowFrequency;
            this.SetCategory(ResourceLoaderStr.GetString("CategoryParameterProps"));
        }
    }
}
