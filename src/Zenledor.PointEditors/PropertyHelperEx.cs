/*
 * Property-grid descriptors for spectrum and frequency settings, built on the GenericProperty
 * family. Dictionary-backed properties store an item ID but show and accept its abbreviation. Low
 * and high frequency properties hold references to each other so each can reject values that break
 * low < high. Spectrum properties rebuild their fixed lists in Update from sibling values gathered
 * in PESpectrumPropertiesInfoDO, so a change in samples flows on to lines and then to the average
 * count. BaseExpandableProperty groups child descriptors and forwards Update, visibility,
 * read-only state and category to them. It exposes them through an ExpandableObjectConverter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using Zenledor.DomainObjects;

namespace Zenledor.PointEditors
{
    #region SpectrumPropertiesInfoDO

    /// <summary>
    /// The main container class for Spectrum properties
    /// </summary>
    class PESpectrumPropertiesInfoDO
    {
        public PERefTItem[] AverageTypesDic;
        public PERefTItem[] WindowDic;
        public List<WindowTypes> WndTypes;
        public List<AverageTypes> AvgTypes;
        public List<int> AvgPercents;
        /// <summary>
        /// Lines, Average and Samples are read by PEPropertySpecLines and
        /// PEPropertySpecAverageNumber inside their Update methods, so these fields must be set
        /// before Update runs.
        /// </summary>
        public PEPropertySpecLines Lines;
        public PEPropertiesGrSpectrumAverage Average;
        public GenericProperty<int> Samples;
    }

    #endregion

    /// <summary>
    /// From the "GenericFixedListProperty" inherited from the class "FixedListProperty", but
    /// there is its own method translation "ID" value from selected item in the "AbbreviateName" string.
    /// </summary>
    class FixedListPropertyExByAbbrev : GenericFixedListProperty<int>
    {
        #region private members
        /// <summary>
        /// Source of the choices: the stored value is an item ID, while the grid shows and accepts
        /// the item's Abbrev.
        /// </summary>
        protected PERefTItem[] dictionary;
        #endregion

        #region Constructor / Destructor
        public FixedListPropertyExByAbbrev(string nameID, string descriptionID, PERefTItem[] dictionary) : base(nameID, descriptionID) 
        {
            this.dictionary = dictionary;
        }
        #endregion
        
        #region overrides

        public override TypeConverter Converter
        {
            get { return new FixedListTypeConverter(dictionary); }
        }

        /// <summary>
        /// Visibility follows the dictionary size. Null or empty hides the property, and a single
        /// item makes it read-only. Two or more items make it visible and editable. The empty and
        /// single-item cases each change only one flag and leave the other flag as it was.
        /// </summary>
        public override void Update(GenericPropertyBase sender)
        {
            if (dictionary == null)
            {
                SetBrowsable(false);
                return;
            }
            if (dictionary.Length == 0)
            {
                SetBrowsable(false);
            }
            else if (dictionary.Length == 1)
            {
                SetReadOnly(true);
            }
            else
            {
                SetBrowsable(true);
                SetReadOnly(false);
            }
        }

        /// <summary>
        /// Translates the stored ID into its abbreviation for display. Returns null when no item
        /// has that ID.
        /// </summary>
        public override object GetValue(object component)
        {
            if (dictionary != null)
                foreach (PERefTItem item in dictionary)
                    if (item != null && item.ID == _value)
                        return item.Abbrev;
            return null;
        }

        /// <summary>
        /// Reverse lookup from the chosen abbreviation to its ID, which is then passed to the base
        /// setter. The first matching item wins. An abbreviation that matches nothing leaves the
        /// value unchanged.
        /// </summary>
        public override void SetUserValue(object value)
        {
            if (dictionary != null)
                foreach (PERefTItem item in dictionary)
                    if (item != null && item.Abbrev == value.ToString())
                    {
                        base.SetUserValue(item.ID);
                        return;
                    }
        }

        #endregion

        #region FixedListTypeConverter class

        protected class FixedListTypeConverter : GenericFixedListTypeConverter
        {
            #region private members
            protected PERefTItem[] dictionary;
            #endregion

            public FixedListTypeConverter(PERefTItem[] dictionary)
            {
                this.dictionary = dictionary;
            }

            /// <summary>
            /// The drop-down lists the Abbrev of every non-null item, in dictionary order.
            /// </summary>
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                List<string> abbrevs = new List<string>();
                if (dictionary != null)
                    foreach (PERefTItem item in dictionary)
                        if (item != null)
                            abbrevs.Add(item.Abbrev);
                return new StandardValuesCollection(abbrevs);
            }
        }

        #endregion
    }

    /// <summary>
    /// The property of value units 
    /// </summary>
    class PEPropertyUnitType : FixedListPropertyExByAbbrev
    {
        #region Constructor / Destructor
        public PEPropertyUnitType(string nameID, string descriptionID, PERefTItem[] dictionary)
            : base(nameID, descriptionID, dictionary) { }
        #endregion
    }

    /// <summary>
    /// The supplement of the property of value units, 
    /// in the presence of defining frequency (Hz)
    /// </summary>
    class PEPropertyUnitTypeFromHighFrequency : PEPropertyUnitType
    {
        #region Constructor / Destructor
        public PEPropertyUnitTypeFromHighFrequency(string nameID, string descriptionID, PERefTItem[] dictionary)
            : base(nameID, descriptionID, dictionary) 
        {
            // Subscribing its own Update to OnChanged reapplies read-only after every change,
            // because base.Update can make the property editable again when the dictionary has
            // several items.
            this.OnChanged += new PropertyChanged(Update);
        }
        #endregion

        #region overrides
        public override void Update(GenericPropertyBase sender)
        {
            base.Update(sender);
            SetReadOnly(true);
        }
        #endregion
    }

    class FloatProperty : GenericProperty<float>
    {
        #region Constructor / Destructor
        public FloatProperty(string nameID, string descriptionID) : base(nameID, descriptionID) { }
        #endregion

        #region overrides
        protected override void CheckValueRange(ref float value)
        {
            // Rejects NaN and both infinities by throwing an exception with a localized message
            // that contains the value.
            if (float.IsNaN(value) || float.IsInfinity(value))
                throw new Exception(string.Format(ResourceLoaderStr.GetString("ValueConvertErr"), value));
        }
        #endregion
    }

    class PEPropertyLowFrequency : FloatProperty
    {
        #region public members
        public PEPropertyHighFrequency HighFrequency;
        #endregion

        #region Constructor / Destructor
        public PEPropertyLowFrequency(string nameID, string descriptionID)
            : base(nameID, descriptionID) { }
        #endregion

        #region overrides
        /// <summary>
        /// Requires 0 &lt;= value &lt; HighFrequency.Value. For example, with a high frequency of
        /// 1000, 999.5 passes and 1000 throws. Without a linked high property, only the sign is
        /// checked. The base check for NaN and infinity runs first.
        /// </summary>
        protected override void CheckValueRange(ref float value)
        {
            base.CheckValueRange(ref value);
            if (value < 0)
                throw new Exception(string.Format(ResourceLoaderStr.GetString("RangeErrValueMoreOrEqZero"), this.DisplayName));
            if (HighFrequency != null && value >= HighFrequency.Value)
                throw new Exception(string.Format(ResourceLoaderStr.GetString("RangeErrValueLessThat"), this.DisplayName, HighFrequency.DisplayName));
        }
        #endregion
    }

    /// <summary>
    /// The supplement of the property of low frequency (Hz),
    /// the value can be defined on the property of defining frequency (Hz)
    /// </summary>
    class PEPropertyLowFrequencyFromHighFrequency : PEPropertyLowFrequency
    {
        #region Constructor / Destructor
        public PEPropertyLowFrequencyFromHighFrequency(string nameID, string descriptionID)
            : base(nameID, descriptionID)
        {
            // As with the unit type, handling its own OnChanged keeps this property read-only
            // after every change.
            this.OnChanged += new PropertyChanged(Update);
        }
        #endregion

        #region overrides
        public override void Update(GenericPropertyBase sender)
        {
            base.Update(sender);
            SetReadOnly(true);
        }
        #endregion
    }

    /// <summary>
    /// The property of high frequency (Hz)
    /// </summary>
    class PEPropertyHighFrequency : FixedListProperty<int>
    {
        #region public members
        public PEPropertyLowFrequency LowFrequency;
        #endregion

        #region static
        /// <summary>
        /// Each float is cast to int, which truncates toward zero: 2.9 becomes 2 and -0.5 becomes
        /// 0. A null list gives null.
        /// </summary>
        protected static List<int> ConvertFrequencies(List<float> list)
        {
            List<int> loadedList = null;
            if (list != null)
            {
                loadedList = new List<int>();
                int item;
                foreach (float srcItem in list)
                {
                    item = (int)srcItem;
                    loadedList.Add(item);
                }
            }
            return loadedList;
        }
        #endregion

        #region Constructor / Destructor
        public PEPropertyHighFrequency(string nameID, string descriptionID, List<float> dictionary)
            : base(nameID, descriptionID, ConvertFrequencies(dictionary)) { }
        #endregion

        #region overrides
        protected override void CheckValueRange(ref int value)
        {
            // Requires the value to be strictly greater than the linked low frequency. Without a
            // link, any value is accepted.
            if (LowFrequency != null && value <= LowFrequency.Value)
                throw new Exception(string.Format(ResourceLoaderStr.GetString("RangeErrValueMoreThat"), this.DisplayName, LowFrequency.DisplayName));
        }
        #endregion
    }

    /// <summary>
    /// The property of defining frequency (Hz),
    /// depends from wave properties
    /// </summary>
    class PEPropertyHighFrequencyDefining : PEPropertyHighFrequency
    {
        #region public members
        public PEPropertyUnitType UnitType;
        #endregion

        #region private members
        PEHighFrequenciesRelatedDO _highFrequenciesRelatedData;
        #endregion

        #region Constructor / Destructor
        public PEPropertyHighFrequencyDefining(string nameID, string descriptionID, List<float> values, 
            PEHighFrequenciesRelatedDO highFrequenciesRelatedData)
            : base(nameID, descriptionID, values)
        {
            _highFrequenciesRelatedData = highFrequenciesRelatedData;
            this.OnChanged += new PropertyChanged(Update); 
        }
        #endregion

        #region overrides
        /// <summary>
        /// After each change, the related data supplies the unit type and the low frequency that
        /// belong to the new defining frequency. Both are assigned through their Value setters.
        /// </summary>
        public override void Update(GenericPropertyBase sender)
        {
            base.Update(sender);
            if (_highFrequenciesRelatedData != null)
            {
                if (UnitType != null)
                    UnitType.Value = (int)_highFrequenciesRelatedData.GetUnitType(Value);
                if (LowFrequency != null)
                    LowFrequency.Value = _highFrequenciesRelatedData.GetLowFrequency(Value);
            }
        }
        #endregion
    }

    /// <summary>
    /// The property of Spectrum lines count, 
    /// depends from the "pro Samples" property
    /// </summary>
    class PEPropertySpecLines : FixedListProperty<int>
    {
        #region private members
        PESpectrumPropertiesInfoDO infoSpec;
        #endregion

        #region static
        /// <summary>
        /// Line counts double from 100 while they stay at or below Round(samples / 2.56). For
        /// example, 1024 samples gives a maximum of 400 and the list [100, 200, 400], and 256
        /// samples gives [100]. 250 samples gives a maximum of 98 and an empty list.
        /// </summary>
        public static List<int> CreateDictionary(int samplesCount)
        {
            List<int> result = new List<int>();

            int maxValue = (int)Math.Round(samplesCount / 2.56);
            for (int item = 100; item <= maxValue; item *= 2)
                result.Add(item);

            return result;
        }
        #endregion

        #region Constructor / Destructor
        public PEPropertySpecLines(PESpectrumPropertiesInfoDO infoSpec)
            : base("PropLines", "PropLinesSpectrumDesc", null)
        {
            this.infoSpec = infoSpec;
        }
        #endregion

        #region overrides
        /// <summary>
        /// When Samples itself triggered the update, the value is reset to Round(samples / 2.56)
        /// and the list is rebuilt; for example, 2048 samples sets 800. For any other sender, only
        /// the list is rebuilt and the current value is kept. The base Update then applies the new
        /// list.
        /// </summary>
        public override void Update(GenericPropertyBase sender)
        {
            if (infoSpec != null && infoSpec.Samples != null && infoSpec.Samples == sender)
            {
                _value = (int)Math.Round(infoSpec.Samples.Value / 2.56);
                dictionary = CreateDictionary(infoSpec.Samples.Value);
            }
            else if (infoSpec.Samples != null)
            {
                dictionary = CreateDictionary(infoSpec.Samples.Value);
            }
            base.Update(sender);
        }
        #endregion
    }

    class PEPropertySpecAverageNumber : FixedListProperty<int>
    {
        #region private members
        PESpectrumPropertiesInfoDO info;
        #endregion

        #region static
        /// <summary>
        /// Values 1..maxValue; a maxValue below 1 gives an empty list.
        /// </summary>
        public static List<int> CreateDictionary(int maxValue)
        {
            List<int> result = new List<int>();
            for (int item = 1; item <= maxValue; item++)
                result.Add(item);
            return result;
        }
        #endregion

        #region Constructor / Destructor
        public PEPropertySpecAverageNumber(string nameID, string descriptionID, PESpectrumPropertiesInfoDO info)
            : base(nameID, descriptionID, null) 
        {
            this.info = info;
        }
        #endregion

        #region overrides
        /// <summary>
        /// Computes the largest number of averages that fits into the samples at the given overlap
        /// percent p. The formula is 1 + (samples − L) × 100 / (L × (100 − p)), with L = lines ×
        /// 2.56, truncated and then raised to at least 1. For example, 1024 samples, 100 lines (L =
        /// 256) and 50% overlap give 1 + 768 × 100 / 12800 = 7.
        /// </summary>
        public override void Update(GenericPropertyBase sender)
        {
            int maxValue = 1;

            if (info.Average != null && info.Samples!=null)
            {
                double denominator = info.Lines.Value * 2.56;
                double numerator = denominator * (100 - info.Average.AvgPercent.Value);

                // At 100% overlap the numerator is 0, so the division is skipped and the maximum
                // stays 1.
                if (numerator != 0)
                    maxValue = (int)(1 + (info.Samples.Value - denominator) * 100 / numerator);

                if (maxValue < 1)
                    maxValue = 1;

                dictionary = CreateDictionary(maxValue);

                // Clamps the current value into the new range so it never exceeds the rebuilt
                // list.
                if (this.Value > maxValue)
                    this.Value = maxValue;
            }

            // A change of Samples, Lines or the overlap percent moves the value to the new
            // maximum. Other senders keep the clamped value.
            if (sender != null)
                if (sender == info.Samples || sender == info.Lines || (info.Average != null && sender == info.Average.AvgPercent))
                    this.Value = maxValue;

            base.Update(sender);
        }
        #endregion
    }

    /// <summary>
    /// Base property of custom type
    /// </summary>
    class BaseExpandableProperty : GenericProperty<string>
    {
        #region protected members
        /// <summary>
        /// The child descriptors shown beneath this property. Converter wraps this same collection
        /// instance, so children added later also appear.
        /// </summary>
        protected PropertyDescriptorCollection propertyDescriptors = new PropertyDescriptorCollection(null);
        #endregion

        #region Constructor / Destructor
        public BaseExpandableProperty(string nameID, string descriptionID)
            : base(nameID, descriptionID) { }
        #endregion

        #region overrides
        public override TypeConverter Converter
        {
            get { return new CustomTypeConverter(propertyDescriptors); }
        }

        /// <summary>
        /// Forwards Update to every child except the sender, so the child that raised the change is
        /// not updated again. Afterwards, the property hides itself when no child other than the
        /// sender is browsable. Nothing here makes it browsable again.
        /// </summary>
        public override void Update(GenericPropertyBase sender)
        {
            foreach (PropertyDescriptor propertyDescr in propertyDescriptors)
            {
                if (propertyDescr != sender)
                {
                    GenericPropertyBase genProp = propertyDescr as GenericPropertyBase;
                    if (genProp != null)
                        genProp.Update(sender);
                }
            }

            bool containsBrowsableProperty = false;
            foreach (PropertyDescriptor propertyDescr in propertyDescriptors)
                if (propertyDescr != sender) 
                    containsBrowsableProperty = containsBrowsableProperty || propertyDescr.IsBrowsable;
            if (!containsBrowsableProperty && IsBrowsable)
                this.SetBrowsable(false);
        }

        /// <summary>
        /// Set the flag of the visibility of elements directly in the class 
        /// and in all the elements included in them. The visibility of elements 
        /// with respect to the parent, are enabled with the filter mechanism.
        /// </summary>
        /// <param name="value">Flag visibility</param>
        public override void SetBrowsable(bool value)
        {
            base.SetBrowsable(value);
            foreach (PropertyDescriptor propertyDescr in propertyDescriptors)
            {
                GenericPropertyBase genProp = propertyDescr as GenericPropertyBase;
                if (genProp != null)
                    genProp.SetBrowsable(value);
            }
        }

        /// <summary>
        /// Set the flag "possibility of amendments" directly in the class 
        /// and in all the elements included in it
        /// </summary>
        /// <param name="value">Flag "possibility of amendments"</param>
        public override void SetReadOnly(bool value)
        {
            base.SetReadOnly(value);
            foreach (PropertyDescriptor propertyDescr in propertyDescriptors)
            {
                GenericPropertyBase genProp = propertyDescr as GenericPropertyBase;
                if (genProp != null)
                    genProp.SetReadOnly(value);
            }
        }

        /// <summary>
        /// Set the category of the property directly in the class and in all the elements included in it -
        /// if the category  of element is undefined.
        /// </summary>
        /// <param name="value">Categoty name</param>
        public override void SetCategory(string value)
        {
            base.SetCategory(value);
            foreach (PropertyDescriptor propertyDescr in propertyDescriptors)
            {
                GenericPropertyBase genProp = propertyDescr as GenericPropertyBase;
                // Only children with a null or empty category take the parent's category; explicit
                // categories are kept.
                if (genProp != null && String.IsNullOrEmpty(genProp.Category))
                    genProp.SetCategory(value);
            }
        }
        #endregion

        #region CustomTypeConverter class
        public class CustomTypeConverter : ExpandableObjectConverter
        {
            private PropertyDescriptorCollection propertyDescriptors;

            public CustomTypeConverter(PropertyDescriptorCollection propertyDescriptors)
            {
                this.propertyDescriptors = propertyDescriptors;
            }

            /// <summary>
            /// Returns the children whose attributes match the requested filter
            /// (Attributes.Matches), in a new collection, so the grid expands only those.
            /// </summary>
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, 
                    object value, Attribute[] attributes)
            {
                PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor propertyDescr in propertyDescriptors)
                    if (propertyDescr.Attributes.Matches(attributes))
                        properties.Add(propertyDescr);
                return properties;
            }
        }
        #endregion
    }
}
