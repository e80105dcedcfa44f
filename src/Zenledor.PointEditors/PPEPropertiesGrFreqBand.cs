/*
 * Expandable frequency-band group made of band type, rotation, rotation coefficient, and low and
 * high frequency, built from the shared info object. A change of band type is pushed to the four
 * other children through OnChanged. Each child also keeps a reference to the type property so it
 * can read it, and the two frequencies hold references to each other. GetValue turns the current
 * values into a one-line summary whose format depends on the band type.
 */
namespace Zenledor.PointEditors
{
    using System;
    using Zenledor.DomainObjects;
    
    internal class PPEPropertiesGrFreqBand : BaseExpandableProperty
    {
        private PPEParametersPropertiesInfoDO info;
        
        public FixedListPropertyExByName Type;
        
        public PPEPropertyRotation Rotation;
        
        public PPEPropertyParamRotationKoef Koef;
        
        public PPEPropertyLowFrequencyBandParam LowFrequency;
        
        public PPEPropertyHighFrequencyBandParam HighFrequency;
        
        public PPEPropertiesGrFreqBand(string nameID, string descriptionID, PPEParametersPropertiesInfoDO info) : 
                base(nameID, descriptionID)
        {
            this.info = info;
            this.Type = new FixedListPropertyExByName("PropFreqBandType", "PropFreqBandTypeDesc", info.BandTypesDic);
            this.propertyDescriptors.Add(this.Type);
            this.Rotation = new PPEPropertyRotation("PropRotation", "PropRotationDesc", info.MaxRotationNumber);
            this.propertyDescriptors.Add(this.Rotation);
            this.Koef = new PPEPropertyParamRotationKoef("PropRotationKoef", "PropRotationKoefDesc");
            this.propertyDescriptors.Add(this.Koef);
            this.LowFrequency = new PPEPropertyLowFrequencyBandParam("PropFreqLow", info);
            this.propertyDescriptors.Add(this.LowFrequency);
            this.HighFrequency = new PPEPropertyHighFrequencyBandParam("PropFreqHigh", info);
            this.propertyDescriptors.Add(this.HighFrequency);
            // Handlers run in subscription order, so Rotation updates first and HighFrequency last
            // whenever the type changes.
            this.Type.OnChanged += new GenericPropertyBase.PropertyChanged(this.Rotation.Update);
            this.Type.OnChanged += new GenericPropertyBase.PropertyChanged(this.Koef.Update);
            this.Type.OnChanged += new GenericPropertyBase.PropertyChanged(this.LowFrequency.Update);
            this.Type.OnChanged += new GenericPropertyBase.PropertyChanged(this.HighFrequency.Update);
            this.Rotation.Type = this.Type;
            this.Koef.Type = this.Type;
            this.LowFrequency.Type = this.Type;
            // The cross-links are set only after both frequency objects exist, since the low one
            // is created before the high one.
            this.LowFrequency.HighFrequency = this.HighFrequency;
            this.HighFrequency.Type = this.Type;
            this.HighFrequency.LowFrequency = this.LowFrequency;
        }
        
        /// <summary>
        /// Formats a resource pattern with the values that match the band type. Undefined and
        /// Absolute use only the low and high frequency, while the two relative types put the
        /// coefficient and rotation before them. A type not listed gives an empty string. When Type
        /// is null, the previously stored _value is returned unchanged.
        /// </summary>
        public override object GetValue(object component)
        {
            if ((this.Type != null))
            {
                BandTypes d = ((BandTypes)(this.Type.Value));
                switch (d)
                {
                    case BandTypes.Undefined:
                        this._value = string.Format(ResourceLoaderStr.GetString("SignalBandTypeUndefined"), this.LowFrequency.Value, this.HighFrequency.Value);
                        break;
                    case BandTypes.Absolute:
                        this._value = string.Format(ResourceLoaderStr.GetString("FreqBandFormatAbs"), this.LowFrequency.Value, this.HighFrequency.Value);
                        break;
                    case BandTypes.RelativeHz:
                        this._value = string.Format(ResourceLoaderStr.GetString("FreqBandFormatRelHz"), this.Koef.Value, this.Rotation.Value, this.LowFrequency.Value, this.HighFrequency.Value);
                        break;
                    case BandTypes.RelativePercentage:
                        this._value = string.Format(ResourceLoaderStr.GetString("FreqBandFormatRelPer"), this.Koef.Value, this.Rotation.Value, this.LowFrequency.Value, this.HighFrequency.Value);
                        break;
                    default:
                        this._value = "";
                        break;
                }
            }
            return this._value;
        }
    }
}
