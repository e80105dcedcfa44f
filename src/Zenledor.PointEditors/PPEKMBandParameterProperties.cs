/*
 * Builds the property set for one band parameter from a single info object. The constructor
 * creates each property with its name and description resource keys, passes it lists or limits
 * from the info, and registers it in propertyDescriptors. It then links the frequency properties
 * to each other and to the band type, and sets one category. The public fields keep direct handles
 * to the same objects that were registered.
 */
using System;
using System.Windows.Forms;
using Zenledor.DomainObjects;

namespace Zenledor.PointEditors
{
    /// <summary>
    /// Describes PPEKMBandParameterInfo properties.
    /// </summary>
    internal class PPEKMBandParameterProperties : BasePropertyObject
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
        public PPEPropertiesGrThresholds Thresholds;

	    public PPEKMBandParameterProperties(PPEParametersPropertiesInfoDO info)
        {
            this.info = info;

            DescName = new PPEPropertyDescName("PropDescName", "PropDescNameDesc", info.UsedDescNames);
            // Each property is added to propertyDescriptors right after it is created, in this
            // order.
            propertyDescriptors.Add(DescName);
            Type = new PPEPropertyBandType("PropParamType", "PropParamTypeDesc", info.BandTypesDic);
            propertyDescriptors.Add(Type);
            // The unit choices are info.UnitsDic filtered through info.Units by
            // DataHelper.FilterDictionary.
            UnitType = new PEPropertyUnitType("PropUnitType", "PropUnitTypeParamDesc", DataHelper.FilterDictionary(info.UnitsDic, info.Units));
            propertyDescriptors.Add(UnitType);
            IsCalculated = new BooleanProperty("PropIsCalculated", "PropParamIsCalculatedDesc");
            propertyDescriptors.Add(IsCalculated);
            Rotation = new PPEPropertyRotation("PropRotation", "PropRotationDesc", info.MaxRotationNumber);
            propertyDescriptors.Add(Rotation);
            Koef = new PPEPropertyParamRotationKoef("PropRotationKoef", "PropRotationKoefDesc");
            propertyDescriptors.Add(Koef);
            // The frequency properties receive the whole info object instead of a description key.
            LowFrequency = new PPEPropertyLowFrequencyBandParam("PropFreqLow", info);
            propertyDescriptors.Add(LowFrequency);
            HighFrequency = new PPEPropertyHighFrequencyBandParam("PropFreqHigh", info);
            propertyDescriptors.Add(HighFrequency);
            Thresholds = new PPEPropertiesGrThresholds("PropGrThresholds", "PropGrThresholdsDesc", info);
            propertyDescriptors.Add(Thresholds);

            // These links are set only after all properties exist. LowFrequency needs
            // HighFrequency, which is created after it, so the links cannot be passed to the
            // constructors.
            LowFrequency.Type = Type;
            LowFrequency.HighFrequency = HighFrequency;
            HighFrequency.Type = Type;
            HighFrequency.LowFrequency = LowFrequency;

            // Called last, after every descriptor has been registered.
            SetCategory(ResourceLoaderStr.GetString("CategoryParameterProps"));
        }
    }
}
