/*
 * Builds the property-grid entries for point editor settings: grouped averaging options for
 * spectra and waves, envelope filter choices, and the fields of a parameter (name, value type,
 * band type, rotation, frequencies, thresholds, formula and excluded bands). Group properties take
 * their choices from an info object, create their child entries, and join the children into one
 * summary string. Related entries are linked through public fields such as Type,
 * LowFrequency/HighFrequency and SmallerThrs/BiggerThrs, which are assigned after construction.
 * Update overrides use those links to switch entries between read-only and editable and to clamp
 * values. CheckValueRange overrides round and check each value and throw an Exception with a
 * localized message, while SetUserValue overrides turn displayed text back into a list item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Zenledor.DomainObjects;

namespace Zenledor.PointEditors
{
    #region PEPropertiesGrSpectrumAverage

    /// <summary>
    /// Expandable group for spectrum averaging with three children: an average type limited to the
    /// allowed types, a percent chosen from a fixed list, and a count. Its summary row joins all
    /// three.
    /// </summary>
    class PEPropertiesGrSpectrumAverage : BaseExpandableProperty
    {
        #region Variables

        private PESpectrumPropertiesInfoDO info;
        public FixedListPropertyExByName Type;
        public FixedListProperty<int> AvgPercent;
        public PEPropertySpecAverageNumber Number;

        #endregion Variables

        #region Construction/Destruction

        public PEPropertiesGrSpectrumAverage(PESpectrumPropertiesInfoDO info)
            : base("PropGrAverageSpec", "PropGrAverageSpectrumDesc")
        {
            this.info = info;

            // The type list starts from info.AverageTypesDic and is narrowed by info.AvgTypes
            // through DataHelper.FilterDictionary, so only the types this info allows are offered.
            this.Type = new FixedListPropertyExByName("PropAverageType", "PropAverageTypeDesc",
                DataHelper.FilterDictionary(info.AverageTypesDic, info.AvgTypes));
            this.propertyDescriptors.Add(this.Type);

            this.AvgPercent = new FixedListProperty<int>("PropAvgPercent", "PropAvgPercentDesc", info.AvgPercents);
            this.propertyDescriptors.Add(this.AvgPercent);

            // The count child gets the whole info object rather than a fixed list, so it can work
            // out its own choices from it.
            this.Number = new PEPropertySpecAverageNumber("PropAverageCount", "PropAverageCountDesc", info);
            this.propertyDescriptors.Add(this.Number);

            // Changing the percent calls Number.Update, so the count re-evaluates itself. The
            // subscription is made after both children exist because it needs both of them.
            this.AvgPercent.OnChanged += new PropertyChanged(this.Number.Update);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The component argument is ignored and the text comes only from the children. For
        /// example, type text "X", count 8 and percent 50 give "X, 8, 50%". The result is also
        /// stored in _value.
        /// </summary>
        public override object GetValue(object component)
        {
            this._value = string.Format("{0}, {1}, {2}%",
                this.Type.GetValue(null),
                this.Number.Value,
                this.AvgPercent.Value);
            return this._value;
        }

        #endregion
    }

    #endregion

    #region PEWavesPropertiesInfoDO

    /// <summary>
    /// Data carrier that the wave-average group and its siblings read their choice lists and limits
    /// from. AvgMaxNumber is the upper bound for the wave average count.
    /// </summary>
    class PEWavesPropertiesInfoDO : PropertiesInfoDO
    {
        public List<UnitTypes> Units;
        public List<int> Samples;
        public List<float> HighFrequencies;
        public PEHighFrequenciesRelatedDO HighFrequenciesRelated;
        public List<SyncTypes> SyncTypes;
        public List<AverageTypes> AvgTypes;
        public int AvgMaxNumber;
        public PEWavesProperties RootObject;
    }

    #endregion

    #region PEPropertiesGrWavesAverage

    /// <summary>
    /// Expandable group for wave averaging: an average type filtered the same way as in the
    /// spectrum group, plus a free integer count.
    /// </summary>
    class PEPropertiesGrWavesAverage : BaseExpandableProperty
    {
        #region Variables
        
        private PEWavesPropertiesInfoDO info;
        public FixedListPropertyExByName Type;
        public IntegerProperty Count;

        #endregion Variables

        #region Construction/Destruction

        /// <summary>
        /// Unlike the spectrum group, the caller supplies the name and description resource IDs.
        /// </summary>
        public PEPropertiesGrWavesAverage(string nameID, string descriptionID, PEWavesPropertiesInfoDO info)
                : base(nameID, descriptionID)
        {
            this.info = info;

            this.Type = new FixedListPropertyExByName("PropAverageType", "PropAverageTypeDesc",
                DataHelper.FilterDictionary(info.AverageTypesDic, info.AvgTypes));
            this.propertyDescriptors.Add(this.Type);

            // The count is an integer field instead of a list, bounded from 1 up to
            // info.AvgMaxNumber.
            this.Count = new IntegerProperty("PropAverageCount", "PropAverageCountDesc");
            this.Count.MinValue = 1;
            this.Count.MaxValue = info.AvgMaxNumber;
            this.propertyDescriptors.Add(this.Count);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Summary text is "type, count". For example, type text "X" with count 16 gives "X, 16".
        /// </summary>
        public override object GetValue(object component)
        {
            this._value = string.Format("{0}, {1}",
                this.Type.GetValue(null),
                this.Count.Value);
            return this._value;
        }

        #endregion
    }

    #endregion

    #region PEEnvelopesPropertiesInfoDO

    /// <summary>
    /// Data carrier for envelope settings. Filters is the list of band-pass choices that
    /// PEPropertyEnvelopesFilter offers.
    /// </summary>
    class PEEnvelopesPropertiesInfoDO : PropertiesInfoDO
    {
        public List<UnitTypes> Units;
        public List<int> Samples;
        public List<float> HighFrequencies;
        public List<PEFilterDO> Filters;
        public List<SyncTypes> SyncTypes;
        public PEEnvelopesProperties RootObject;
    }

    #endregion

    #region PEPropertyEnvelopesFilter

    /// <summary>
    /// Drop-down choice among the envelope filters in info.Filters. Each filter is shown as
    /// "low-high" with the two frequencies cut to whole numbers.
    /// </summary>
    class PEPropertyEnvelopesFilter : FixedListProperty<PEFilterDO>
    {
        #region Variables

        private PEEnvelopesPropertiesInfoDO info;

        #endregion Variables

        #region Construction/Destruction

        public PEPropertyEnvelopesFilter(string nameID, string descriptionID, PEEnvelopesPropertiesInfoDO info)
            : base(nameID, descriptionID, info.Filters)
        {
            this.info = info;
        }

        #endregion Construction/Destruction

        #region Properties
        /// <summary>
        /// A new converter is built on every read over the current dictionary, so the drop-down
        /// always reflects the list the property holds at that moment.
        /// </summary>
        public override TypeConverter Converter
        {
            get
            {
                return new CustomTypeConverterExt(this.dictionary);
            }
        }

        #endregion Properties
        
        #region Methods
        
        /// <summary>
        /// Shows the selected filter as text, or null when no filter is selected.
        /// </summary>
        public override object GetValue(object component)
        {
            return CustomTypeConverterExt.DictionaryItemToString(this._value);
        }

        /// <summary>
        /// Turns the chosen display text back into a filter by formatting each list entry and
        /// comparing strings. The first match in list order wins, so two filters that differ only
        /// in their fractional parts resolve to the earlier one. Text that matches nothing, or a
        /// missing dictionary, leaves the value unchanged.
        /// </summary>
        public override void SetUserValue(object value)
        {
            if (this.dictionary != null)
            {
                string oldValue = value.ToString();
                string currentValue;
                foreach (PEFilterDO item in this.dictionary)
                {
                    currentValue = CustomTypeConverterExt.DictionaryItemToString(item);
                    if (oldValue == currentValue)
                    {
                        base.SetUserValue(item);
                        break;
                    }
                }
            }
        }

        #endregion Methods

        #region Nested Types

        protected class CustomTypeConverterExt : FixedListTypeConverter
        {
            public CustomTypeConverterExt(List<PEFilterDO> dictionary)
                : base(dictionary)
            {
            }

            /// <summary>
            /// The int casts truncate toward zero. For example, LowFrequency 10.7 and HighFrequency
            /// 2000.2 give "10-2000". SetUserValue relies on this same text to find the item again.
            /// </summary>
            public static string DictionaryItemToString(PEFilterDO item)
            {
                if(item != null)
                {
                    return string.Format("{0}-{1}", (int)item.LowFrequency, (int)item.HighFrequency);
                }
                return null;
            }

            /// <summary>
            /// Builds the drop-down strings in list order and skips null entries, so each shown
            /// string maps back to a real filter in SetUserValue.
            /// </summary>
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                List<string> result = new List<string>();
                if (this.dictionary != null)
                {
                    foreach (PEFilterDO item in this.dictionary)
                    {
                        if (item != null)
                        {
                            result.Add(DictionaryItemToString(item));
                        }
                    }
                }
                return new TypeConverter.StandardValuesCollection(result);
            }
        }
        #endregion Nested Types
    }
    
    #endregion

    #region PPEParametersPropertiesInfoDO

    /// <summary>
    /// Data shared by the parameter editor entries. UsedDescNames holds names already taken.
    /// MaxRotationNumber sets the rotation choices. The two signal frequencies bound the band
    /// limits and default to 0 when not set.
    /// </summary>
    class PPEParametersPropertiesInfoDO : PropertiesInfoDO
    {
        #region Public - Data

        public PERefTItem[] BandTypesDic;
        public List<UnitTypes> Units;
        public List<string> UsedDescNames;
        public int MaxRotationNumber;
        public float SignalLowFrequency = 0;
        public float SignalHighFrequency = 0;

        #endregion Public - Data
    }

    #endregion

    #region PPEPropertyDescName

    /// <summary>
    /// Parameter name field that must be non-blank, at most c_maxLength characters after trimming,
    /// and not already in the list of taken names.
    /// </summary>
    class PPEPropertyDescName : GenericProperty<string>
    {
        #region Construction/Destruction

        public PPEPropertyDescName(string nameID, string descriptionID, List<string> disabledValues)
                : base(nameID, descriptionID)
        {
            this.disabledValues = disabledValues;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Leading and trailing spaces are removed before the length and duplicate checks, so "
        /// Peak " is stored and compared as "Peak". The duplicate check uses List.Contains, which
        /// is an exact, case-sensitive string match.
        /// </summary>
        protected override void CheckValueRange(ref string value)
        {
            if (value == null || value.Trim().Length == 0)
            {
                throw new Exception(
                    string.Format(ResourceLoaderStr.GetString("EmptyFieldErr"), this.DisplayName));
            }
            value = value.Trim();
            if (value.Length > c_maxLength)
            {
                throw new Exception(
                    string.Format(ResourceLoaderStr.GetString("ToLongStringErr"), this.DisplayName, c_maxLength));
            }
            if (this.disabledValues.Contains(value))
            {
                throw new Exception(
                    string.Format(ResourceLoaderStr.GetString("ParamNameAlreadyExistErr"), value));
            }
        }

        #endregion

        #region Variables

        /// <summary>
        /// Limit applies to the trimmed text, so surrounding spaces never count toward the 128
        /// characters.
        /// </summary>
        private const int c_maxLength = 128;
        private List<string> disabledValues;

        #endregion Variables
    }

    #endregion

    #region PPEPropertyParamType

    /// <summary>
    /// Value-type display that lists only its own current value. It starts with no dictionary, and
    /// each assignment builds a one-entry list whose name comes from DataHelper.GetValueTypeString.
    /// </summary>
    class PPEPropertyParamType : FixedListPropertyExByName
    {
        #region Construction/Destruction

        public PPEPropertyParamType(string nameID, string descriptionID)
            : base(nameID, descriptionID, null)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ignores the sender: the entry is always visible and can never be edited by the user.
        /// </summary>
        public override void  Update(GenericPropertyBase sender)
        {
            this.SetBrowsable(true);
            this.SetReadOnly(true);
        }

        #endregion

        #region Properties

        public override int Value
        {
            set
            {
                // The value is stored first and then read back through this.Value, so the
                // one-entry dictionary always matches what the base actually kept.
                base.Value = value;
                List<PERefTItem> dic = new List<PERefTItem>();
                PERefTItem item = new PERefTItem();
                item.ID = this.Value;
                item.Name = DataHelper.GetValueTypeString((ValueTypes)this.Value);
                item.ShortName = item.Name;
                dic.Add(item);
                this.dictionary = dic.ToArray();
            }
        }

        #endregion
    }

    #endregion

    #region PPEPropertyBandType

    /// <summary>
    /// Band type shown from the supplied dictionary. Like the value type, it is always visible and
    /// read-only after any Update.
    /// </summary>
    class PPEPropertyBandType : FixedListPropertyExByName
    {
        #region Construction/Destruction

        public PPEPropertyBandType(string nameID, string descriptionID, PERefTItem[] dictionary)
            : base(nameID, descriptionID, dictionary)
        {
        }

        #endregion

        #region Methods

        public override void  Update(GenericPropertyBase sender)
        {
            this.SetBrowsable(true);
            this.SetReadOnly(true);
        }

        #endregion
    }

    #endregion

    #region PPEPropertyRotation

    /// <summary>
    /// Rotation number chosen from 1 up to the maximum and shown as "N" plus the number. It applies
    /// only when the linked band type is relative.
    /// </summary>
    class PPEPropertyRotation : FixedListProperty<int>
    {
        #region Variables

        /// <summary>
        /// Linked band-type entry. When it is null, the rotation is treated as applicable and stays
        /// editable.
        /// </summary>
        public FixedListPropertyExByName Type;

        #endregion Variables

        #region Construction/Destruction

        /// <summary>
        /// For example, 3 gives [1, 2, 3]. Zero or a negative maximum gives [1], so the list is
        /// never empty.
        /// </summary>
        public static List<int> CreateDictionary(int maxRotationNumber)
        {
            List<int> dictionary = new List<int>();
            for (int i = 1; i <= maxRotationNumber; ++i)
            {
                dictionary.Add(i);
            }
            if (maxRotationNumber <= 0)
            {
                dictionary.Add(1);
            }
            return dictionary;
        }

        public PPEPropertyRotation(string nameID, string descriptionID, int maxRotationNumber)
            : base(nameID, descriptionID, CreateDictionary(maxRotationNumber))
        {
        }

        #endregion Construction/Destruction

        #region Properties
        public override TypeConverter Converter
        {
            get
            {
                return new RotationTypeConverter(this.dictionary);
            }
        }

        #endregion Properties
        
        #region Methods

        /// <summary>
        /// Read-only when a linked band type is not relative, and editable otherwise, including
        /// when no band type is linked.
        /// </summary>
        public override void Update(GenericPropertyBase sender)
        {
            if (this.Type != null && !DataHelper.BandTypeIsRelative((BandTypes)this.Type.Value))
            {
                this.SetReadOnly(true);
                return;
            }
            this.SetReadOnly(false);
        }

        /// <summary>
        /// Shows "-" when the rotation does not apply to the linked band type, and otherwise text
        /// such as "N2".
        /// </summary>
        public override object GetValue(object component)
        {
            if (this.Type != null && !DataHelper.BandTypeIsRelative((BandTypes)this.Type.Value))
            {
                return "-";
            }
            return RotationTypeConverter.FormatValue(this.Value);
        }

        /// <summary>
        /// Maps text like "N2" back to 2 by formatting each list entry and comparing. Unmatched
        /// text, or a missing dictionary, leaves the value unchanged.
        /// </summary>
        public override void SetUserValue(object value)
        {
            if (this.dictionary != null)
            {
                foreach (int item in this.dictionary)
                {
                    if (RotationTypeConverter.FormatValue(item) == value.ToString())
                    {
                        base.SetUserValue(item);
                        break;
                    }
                }
            }
        }

        #endregion Methods

        #region Nested Types

        protected class RotationTypeConverter : FixedListTypeConverter
        {
            /// <summary>
            /// Single formatting rule used for display, for the drop-down choices and for parsing
            /// user input back in SetUserValue.
            /// </summary>
            public static string FormatValue(int value)
            {
                return "N" + value;
            }

            public RotationTypeConverter(List<int> dictionary)
                : base(dictionary)
            {
            }

            /// <summary>
            /// One "N" string per dictionary entry, in list order.
            /// </summary>
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                List<string> result = new List<string>();
                if (this.dictionary != null)
                {
                    foreach (int item in this.dictionary)
                    {
                        result.Add(FormatValue(item));
                    }
                }
                return new TypeConverter.StandardValuesCollection(result);
            }
        }

        #endregion Nested Types
    }

    #endregion

    #region PPEPropertyParamRotationKoef

    /// <summary>
    /// Rotation coefficient that follows the same relative-band rule as the rotation number: it is
    /// shown as "-" and locked unless the linked band type is relative.
    /// </summary>
    class PPEPropertyParamRotationKoef : FloatProperty
    {
        #region Variables

        public FixedListPropertyExByName Type;

        #endregion Variables

        #region Construction/Destruction

        public PPEPropertyParamRotationKoef(string nameID, string descriptionID)
            : base(nameID, descriptionID)
        {
        }

        #endregion Construction/Destruction
        
        #region Methods

        public override void Update(GenericPropertyBase sender)
        {
            if (this.Type != null && !DataHelper.BandTypeIsRelative((BandTypes)this.Type.Value))
            {
                this.SetReadOnly(true);
                return;
            }
            this.SetReadOnly(false);
        }

        public override object GetValue(object component)
        {
            if (this.Type != null && !DataHelper.BandTypeIsRelative((BandTypes)this.Type.Value))
            {
                return "-";
            }
            return base.GetValue(component);
        }

        /// <summary>
        /// The value is rounded to two decimals before the positivity test. For example, 1.236
        /// becomes 1.24, and 0.004 rounds to 0 and is rejected.
        /// </summary>
        protected override void CheckValueRange(ref float value)
        {
            base.CheckValueRange(ref value);

            value = (float)Math.Round(value, 2);

            if (value <= 0)
            {
                throw new Exception(
                    string.Format(ResourceLoaderStr.GetString("RangeErrValueMoreThatZero"), this.DisplayName));
            }
        }

        #endregion Methods
    }

    #endregion

    #region PPEPropertyLowFrequencyBandParam

    /// <summary>
    /// Lower band limit whose meaning, description and checks depend on the linked band type. It is
    /// paired with the upper limit through HighFrequency.
    /// </summary>
    class PPEPropertyLowFrequencyBandParam : FloatProperty
    {
        #region Variables

        protected PPEParametersPropertiesInfoDO info;
        public FixedListPropertyExByName Type;
        public PPEPropertyHighFrequencyBandParam HighFrequency;
        
        #endregion Variables

        #region Construction/Destruction

        /// <summary>
        /// No description resource ID is passed because the Description override builds the text
        /// from the band type.
        /// </summary>
        public PPEPropertyLowFrequencyBandParam(string nameID, PPEParametersPropertiesInfoDO info)
                : base(nameID, null)
        {
            this.info = info;
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Returns the absolute text for both All and Absolute, and a separate text for each
        /// relative type. BSS, any other type, or no linked type gives null.
        /// </summary>
        public override string Description
        {
            get
            {
                if (this.Type != null)
                {
                    switch ((BandTypes)this.Type.Value)
                    {
                        case BandTypes.All:
                        case BandTypes.Absolute:
                            return ResourceLoaderStr.GetString("PropFreqLowSignalDesc");
                        case BandTypes.BSS:
                            break;
                        case BandTypes.RelativeHz:
                            return ResourceLoaderStr.GetString("PropFreqLowSignalRelHzDesc");
                        case BandTypes.RelativePer:
                            return ResourceLoaderStr.GetString("PropFreqLowSignalRelPerDesc");
                    }
                }
                return null;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// For All, the field is locked and reset to the signal's low frequency on every call.
        /// Clamping happens only when another entry triggered the call (sender not null), so a call
        /// with a null sender refreshes only the lock.
        /// </summary>
        public override void Update(GenericPropertyBase sender)
        {
            if (this.Type != null)
            {
                this.SetReadOnly(this.Type.Value == (int)BandTypes.All);
                if ((BandTypes)this.Type.Value == BandTypes.All)
                {
                    this.Value = info.SignalLowFrequency;
                }
                
                if(sender != null)
                {
                    switch ((BandTypes)this.Type.Value)
                    {
                        case BandTypes.All:
                            break;
                        case BandTypes.Absolute:
                            // For Absolute, the lower limit is pushed just below the upper limit
                            // and then kept at 1 or more. For example, with an upper limit of 50
                            // and a lower limit of 80, it becomes 49.
                            if (this.HighFrequency != null && this.Value >= this.HighFrequency.Value)
                            {
                                this.Value = this.HighFrequency.Value - 1;
                            }
                            if (this.Value <= 0)
                            {
                                this.Value = 1;
                            }
                            break;
                        case BandTypes.BSS:
                            break;
                        case BandTypes.RelativeHz:
                            // Relative in Hz is capped at the signal's high frequency, and
                            // relative in percent is capped at 100.
                            if (this.Value > info.SignalHighFrequency)
                            {
                                this.Value = info.SignalHighFrequency;
                            }
                            break;
                        case BandTypes.RelativePer:
                            if (this.Value > 100)
                            {
                                this.Value = 100;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Rounds to two decimals and requires a value above zero before any band-type rule runs.
        /// For All, any accepted input is then replaced by the signal's low frequency.
        /// </summary>
        protected override void CheckValueRange(ref float value)
        {
            base.CheckValueRange(ref value);

            value = (float)Math.Round(value, 2);

            if (value <= 0)
            {
                throw new Exception(
                    string.Format(ResourceLoaderStr.GetString("RangeErrValueMoreThatZero"), this.DisplayName));
            }

            if (this.Type != null)
            {
                switch ((BandTypes)this.Type.Value)
                {
                    case BandTypes.All:
                        value = this.info.SignalLowFrequency;
                        break;
                    case BandTypes.Absolute:
                        // Unlike Update, which moves the value, a typed value at or above the
                        // upper limit is rejected with an error.
                        if(this.HighFrequency != null && value >= this.HighFrequency.Value)
                        {
                            throw new Exception(
                                string.Format(ResourceLoaderStr.GetString("RangeErrValueLessThat"), 
                                    this.DisplayName, this.HighFrequency.DisplayName));
                        }
                        break;
                    case BandTypes.BSS:
                        break;
                    case BandTypes.RelativeHz:
                        if(value > info.SignalHighFrequency)
                        {
                            throw new Exception(
                                string.Format(ResourceLoaderStr.GetString("RangeErrValueNotMore"), 
                                    this.DisplayName, info.SignalHighFrequency));
                        }
                        break;
                    case BandTypes.RelativePer:
                        if (value > 100)
                        {
                            throw new Exception(
                                string.Format(ResourceLoaderStr.GetString("RangeErrValueNotMore"),
                                    this.DisplayName, 100));
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion Methods
    }

    #endregion

    #region PPEPropertyHighFrequencyBandParam

    /// <summary>
    /// Upper band limit that mirrors the lower one: its description, lock and checks follow the
    /// linked band type, and it is paired through LowFrequency.
    /// </summary>
    class PPEPropertyHighFrequencyBandParam : FloatProperty
    {
        #region Variables

        protected PPEParametersPropertiesInfoDO info;
        public FixedListPropertyExByName Type;
        public PPEPropertyLowFrequencyBandParam LowFrequency;

        #endregion Variables

        #region Construction/Destruction

        public PPEPropertyHighFrequencyBandParam(string nameID, PPEParametersPropertiesInfoDO info)
                : base(nameID, null)
        {
            this.info = info;
        }

        #endregion

        #region Properties

        public override string Description
        {
            get
            {
                if (this.Type != null)
                {
                    switch ((BandTypes)this.Type.Value)
                    {
                        case BandTypes.All:
                        case BandTypes.Absolute:
                            return ResourceLoaderStr.GetString("PropFreqHighSignalDesc");
                        case BandTypes.BSS:
                            break;
                        case BandTypes.RelativeHz:
                            return ResourceLoaderStr.GetString("PropFreqHighSignalRelHzDesc");
                        case BandTypes.RelativePer:
                            return ResourceLoaderStr.GetString("PropFreqHighSignalRelPerDesc");
                    }
                }
                return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// For All, the field is locked and reset to the signal's high frequency. Other clamping
        /// runs only when a sender is passed.
        /// </summary>
        public override void Update(GenericPropertyBase sender)
        {
            if (this.Type != null)
            {
                this.SetReadOnly(this.Type.Value == (int)BandTypes.All);
                if ((BandTypes)this.Type.Value == BandTypes.All)
                {
                    this.Value = info.SignalHighFrequency;
                }
                if(sender != null)
                {
                    switch ((BandTypes)this.Type.Value)
                    {
                        case BandTypes.All:
                            break;
                        case BandTypes.Absolute:
                            // For Absolute, the upper limit is moved just above the lower one. For
                            // example, with a lower limit of 100 and an upper limit of 80, it
                            // becomes 101. Unlike the lower limit, there is no extra floor here.
                            if (this.LowFrequency != null && this.Value <= this.LowFrequency.Value)
                            {
                                this.Value = this.LowFrequency.Value + 1;
                            }
                            break;
                        case BandTypes.BSS:
                            break;
                        case BandTypes.RelativeHz:
                            if (this.Value > info.SignalHighFrequency)
                            {
                                this.Value = info.SignalHighFrequency;
                            }
                            break;
                        case BandTypes.RelativePer:
                            if (this.Value > 100)
                            {
                                this.Value = 100;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Same order as the lower limit: round to two decimals, require a value above zero, then
        /// apply the band-type rule. For All, the input is replaced by the signal's high frequency.
        /// </summary>
        protected override void CheckValueRange(ref float value)
        {
            base.CheckValueRange(ref value);

            value = (float)Math.Round(value, 2);

            if (value <= 0)
            {
                throw new Exception(
                    string.Format(ResourceLoaderStr.GetString("RangeErrValueMoreThatZero"), this.DisplayName));
            }

            if (this.Type != null)
            {
                switch ((BandTypes)this.Type.Value)
                {
                    case BandTypes.All:
                        value = info.SignalHighFrequency;
                        break;
                    case BandTypes.Absolute:
                        if(this.LowFrequency != null && value <= this.LowFrequency.Value)
                        {
                            throw new Exception(
                                string.Format(ResourceLoaderStr.GetString("RangeErrValueMoreThat"), 
                                    this.DisplayName, this.LowFrequency.DisplayName));
                        }
                        break;
                    case BandTypes.BSS:
                        break;
                    case BandTypes.RelativeHz:
                        if (value > info.SignalHighFrequency)
                        {
                            throw new Exception(
                                string.Format(ResourceLoaderStr.GetString("RangeErrValueNotMore"),
                                    this.DisplayName, info.SignalHighFrequency));
                        }
                        break;
                    case BandTypes.RelativePer:
                        if (value > 100)
                        {
                            throw new Exception(
                                string.Format(ResourceLoaderStr.GetString("RangeErrValueNotMore"),
                                    this.DisplayName, 100));
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion Methods
    }

    #endregion

    #region PPEPropertyLowFrequency

    /// <summary>
    /// Plain lower frequency with no band-type behaviour. It only has to be non-negative and below
    /// a linked upper frequency.
    /// </summary>
    class PPEPropertyLowFrequency : FloatProperty
    {
        #region Variables

        public FixedListPropertyExByName Type;
        public PPEPropertyHighFrequency HighFrequency;
        
		#endregion Variables

		#region Construction/Destruction

        public PPEPropertyLowFrequency(string nameID, string descriptionID)
            : base(nameID, descriptionID)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Zero is allowed here, unlike the band limits. The value is rounded to two decimals
        /// before both checks, so 0.004 is stored as 0.
        /// </summary>
        protected override void CheckValueRange(ref float value)
        {
            base.CheckValueRange(ref value);

            value = (float)Math.Round(value, 2);

            if (value < 0)
            {
                throw new Exception(
                    string.Format(ResourceLoaderStr.GetString("RangeErrValueMoreOrEqZero"), this.DisplayName));
            }

            // The comparison is strict, so a value equal to the upper frequency is rejected.
            if (this.HighFrequency != null && value >= this.HighFrequency.Value)
            {
                throw new Exception(
                    string.Format(ResourceLoaderStr.GetString("RangeErrValueLessThat"),
                        this.DisplayName, this.HighFrequency.DisplayName));
            }
        }

        #endregion Methods
    }

    #endregion

    #region PPEPropertyHighFrequency

    /// <summary>
    /// Plain upper frequency: non-negative and strictly above a linked lower frequency.
    /// </summary>
    class PPEPropertyHighFrequency : FloatProperty
    {
        #region Variables

        public FixedListPropertyExByName Type;
        public PPEPropertyLowFrequency LowFrequency;

        #endregion Variables

        #region Construction/Destruction

        public PPEPropertyHighFrequency(string nameID, string descriptionID)
                : base(nameID, descriptionID)
        {
        }

        #endregion

        #region Methods

        protected override void CheckValueRange(ref float value)
        {
            base.CheckValueRange(ref value);

            value = (float)Math.Round(value, 2);

            if (value < 0)
            {
                throw new Exception(
                    string.Format(ResourceLoaderStr.GetString("RangeErrValueMoreOrEqZero"), this.DisplayName));
            }

            if (this.LowFrequency != null && value <= this.LowFrequency.Value)
            {
                throw new Exception(
                    string.Format(ResourceLoaderStr.GetString("RangeErrValueMoreThat"),
                        this.DisplayName, this.LowFrequency.DisplayName));
            }
        }

        #endregion Methods
    }

    #endregion

    #region PPEPropertyHighFrequencyRem

    /// <summary>
    /// Upper frequency that also may not exceed the signal's high frequency from the shared info.
    /// </summary>
    class PPEPropertyHighFrequencyRem : PPEPropertyHighFrequency
    {
        #region Variables

        protected PPEParametersPropertiesInfoDO info;

        #endregion Variables

        #region Construction/Destruction

        public PPEPropertyHighFrequencyRem(string nameID, string descriptionID, PPEParametersPropertiesInfoDO info)
                : base(nameID, descriptionID)
        {
            this.info = info;
        }

        #endregion

        #region Methods

        protected override void CheckValueRange(ref float value)
        {
            // The base call rounds the value through the ref parameter, so this bound is compared
            // with the rounded value. For example, with a signal high frequency of 5000, an input
            // of 5000.004 passes as 5000 and an input of 5001 is rejected.
            base.CheckValueRange(ref value);

            if (value > this.info.SignalHighFrequency)
            {
                throw new Exception(
                    string.Format(ResourceLoaderStr.GetString("RangeErrValueNotMore"),
                        this.DisplayName, this.info.SignalHighFrequency));
            }
        }

        #endregion Methods
    }

    #endregion

    #region PPEPropertyThreshold

    /// <summary>
    /// Threshold that can be left undefined. Thresholds are linked in ascending order through
    /// SmallerThrs and BiggerThrs, and each defined value must fall strictly between its nearest
    /// defined neighbours.
    /// </summary>
    class PPEPropertyThreshold : FloatProperty
    {
        #region Variables

        /// <summary>
        /// False means the threshold is shown as "-" and is skipped when neighbours check their
        /// order. Its stored number is kept but ignored.
        /// </summary>
        public bool Defined;
        /// <summary>
        /// Next lower threshold in the chain, or null at the bottom. Undefined entries are passed
        /// over when searching for a neighbour.
        /// </summary>
        public PPEPropertyThreshold SmallerThrs;
        public PPEPropertyThreshold BiggerThrs;

        #endregion Variables

        #region Construction/Destruction

        public PPEPropertyThreshold(string nameID, string descriptionID)
                : base(nameID, descriptionID)
        {
        }

        #endregion

        #region Methods
 
        /// <summary>
        /// An undefined threshold shows "-" whatever number is stored. Otherwise the number is
        /// shown with its default ToString formatting.
        /// </summary>
        public override object GetValue(object component)
        {
            if (!this.Defined)
            {
                return "-";
            }
            return this._value.ToString();
        }

        /// <summary>
        /// Null, blank text or "-" clears the threshold and leaves the stored number as it is. Any
        /// other text goes through the base setter, and Defined is set only after that call
        /// returns, so input the base rejects leaves the flag unchanged.
        /// </summary>
        public override void SetUserValue(object value)
        {
            if(value == null)
            {
                this.Defined = false;
            }
            else
            {
                string strValue = value.ToString().Trim();
                if (strValue.Length == 0 || strValue == "-")
                {
                    this.Defined = false;
                }
                else
                {
                    base.SetUserValue(value);
                    this.Defined = true;
                }
            }
        }

        /// <summary>
        /// Rounds to three decimals, then checks order against the nearest defined threshold on
        /// each side. Both walks need the link chains to end in null.
        /// </summary>
        protected override void CheckValueRange(ref float value)
        {
            base.CheckValueRange(ref value);
            
            value = (float)Math.Round(value, 3);
            
            // Smaller and Bigger thresholds relation validation
            PPEPropertyThreshold iter = this.SmallerThrs;

            // Skips undefined neighbours. For example, if C links to B (undefined) and B links to
            // A (10, defined), then C must be above 10, so a value of 8 for C is rejected with A
            // named in the message.
            while (iter != null &&!iter.Defined)
            {
                iter = iter.SmallerThrs;
            }
            
            if (iter != null && iter.Defined && value <= iter.Value)
            {
                throw new Exception(
                    string.Format(ResourceLoaderStr.GetString("RangeErrValueMoreThat"),
                        this.DisplayName, iter.DisplayName));
            }

            // Same walk upward: the value must be strictly below the nearest defined bigger
            // threshold.
            iter = this.BiggerThrs;

            while (iter != null && !iter.Defined)
            {
                iter = iter.BiggerThrs;
            }

            if (iter != null && iter.Defined && value >= iter.Value)
            {
                throw new Exception(
                    string.Format(ResourceLoaderStr.GetString("RangeErrValueLessThat"),
                        this.DisplayName, iter.DisplayName));
            }
        }

        #endregion Methods

    }

    #endregion

    #region PPEPropertyChanged_T

    /// <summary>
    /// Whole-number setting that only applies when at least one of the two linked thresholds is
    /// defined.
    /// </summary>
    class PPEPropertyChangedT : FloatProperty
    {
        #region Variables

        public PPEPropertyThreshold ThresholdD;
        public PPEPropertyThreshold ThresholdS;

        #endregion Variables

        #region Construction/Destruction

        public PPEPropertyChangedT(string nameID, string descriptionID)
                : base(nameID, descriptionID)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Visible when either threshold is visible and editable when either is defined. Without
        /// both links, it is visible and always read-only.
        /// </summary>
        public override void Update(GenericPropertyBase sender)
        {
            // The lock state is read before it is changed, so the code below can tell when the
            // field has just become editable.
            bool wasReadOnly = this.IsReadOnly;
            
            if (this.ThresholdD != null && this.ThresholdS != null)
            {
                this.SetBrowsable(this.ThresholdD.IsBrowsable || this.ThresholdS.IsBrowsable);
                this.SetReadOnly(!ThresholdD.Defined && !ThresholdS.Defined);
            }
            else
            {
                this.SetBrowsable(true);
                this.SetReadOnly(true);
            }

            // When the field goes from read-only to editable while holding zero or less, it gets
            // 7. For example, when both thresholds start undefined and one becomes defined, a
            // value of 0 becomes 7.
            if (this.Value <= 0)
            {
                if (wasReadOnly && !this.IsReadOnly)
                {
                    this.Value = 7;
                }
            }
        }

        /// <summary>
        /// Shows "-" while locked, and otherwise the raw stored number.
        /// </summary>
        public override object GetValue(object component)
        {
            if(this.IsReadOnly)
            {
                return "-";
            }
            return _value;
        }

        protected override void CheckValueRange(ref float value)
        {
            base.CheckValueRange(ref value);

            // The cast drops the fraction toward zero. For example, 3.9 is stored as 3, and 0.5
            // becomes 0 and is rejected by the check below.
            value = (int)value;

            if (value <= 0)
            {
                throw new Exception(
                    string.Format(ResourceLoaderStr.GetString("RangeErrValueMoreThatZero"), this.DisplayName));
            }
        }

        #endregion Methods
    }

    #endregion

    #region PPEPropertyFormulaText

    /// <summary>
    /// Formula text field edited in a modal dialog supplied by whoever handles EditFormulaEvent. In
    /// the grid cell it shows only the first line of the formula.
    /// </summary>
    class PPEPropertyFormulaText : GenericProperty<string>
    {
        #region Variables

        /// <summary>
        /// Each property has its own editor, and the constructor links the editor back to this
        /// property so the editor can read the current text.
        /// </summary>
        protected FormulaTextEditor m_Editor = new FormulaTextEditor();

        #endregion Variables

        #region Construction/Destruction

        public PPEPropertyFormulaText(string nameID, string descriptionID)
            : base(nameID, descriptionID)
        {
            this.m_Editor.OwnerProperty = this;
        }

        #endregion Construction/Destruction

        #region Properties

        /// <summary>
        /// Write-only pass-through to the editor. Until a handler is assigned, the editor does not
        /// open any dialog.
        /// </summary>
        public PEEditFormulaEventHandler EditFormulaEvent
        {
            set
            {
                this.m_Editor.EditFormulaEvent = value;
            }
        }

        /// <summary>
        /// Copied into the event arguments so the handler knows which signal type the formula is
        /// for.
        /// </summary>
        public SignalTypes SignalType
        {
            set
            {
                this.m_Editor.SignalType = value;
            }
        }

        public override TypeConverter Converter
        {
            get
            {
                return new FormulaTypeConverter(this);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Only requests for a UITypeEditor get the formula editor, and every other editor type
        /// goes to the base.
        /// </summary>
        public override object GetEditor(Type editorBaseType)
        {
            if (editorBaseType == typeof(System.Drawing.Design.UITypeEditor))
            {
                return this.m_Editor;
            }
            else
            {
                return base.GetEditor(editorBaseType);
            }
        }

        #endregion Methods

        #region Nested Types

        /// <summary>
        /// Cell converter that shows only the text before the first line break.
        /// </summary>
        protected class FormulaTypeConverter : MultilineStringConverter
        {
            protected PPEPropertyFormulaText OwnerProperty;

            public FormulaTypeConverter(PPEPropertyFormulaText ownerProperty)
            {
                this.OwnerProperty = ownerProperty;
            }
        
            /// <summary>
            /// The incoming value and target type are ignored, and the owner's current text is used
            /// instead. For example, "a+b\r\nc" is shown as "a+b". With no owner, the result is
            /// null.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
                object value, Type destType)
            {
                if (this.OwnerProperty != null)
                {
                    string text = this.OwnerProperty.Value;
                    int ind = text.IndexOfAny(new char[] { '\r', '\n' });
                    if (ind >= 0)
                    {
                        return this.OwnerProperty.Value.Substring(0, ind);
                    }
                    return this.OwnerProperty.Value;
                }
                return null;
            }
        }

        protected class FormulaTextEditor : System.Drawing.Design.UITypeEditor
        {
            public PPEPropertyFormulaText OwnerProperty;
            public PEEditFormulaEventHandler EditFormulaEvent;
            public SignalTypes SignalType;

            /// <summary>
            /// Runs only when a context, a provider, a handler and an owner are all present. The
            /// handler is called synchronously with the current text and the grid's editor service,
            /// so it can show its own dialog.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context,
                IServiceProvider provider, object value)
            {
                if (context != null && provider != null && this.EditFormulaEvent != null && this.OwnerProperty != null)
                {
                    System.Windows.Forms.Design.IWindowsFormsEditorService windowsFormsEditorService =
                        provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService))
                            as System.Windows.Forms.Design.IWindowsFormsEditorService;

                    if(windowsFormsEditorService != null && this.EditFormulaEvent != null)
                    {
                        PEEditFormulaEventArgs args = new PEEditFormulaEventArgs();
                        args.SignalType = this.SignalType;
                        args.Text = this.OwnerProperty.Value;
                        args.EditorService = windowsFormsEditorService;
                        this.EditFormulaEvent(this, args);
                        // A cancelled edit keeps the original value. Otherwise the handler's text
                        // becomes the new value, and the base EditValue returns it unchanged.
                        if(!args.Cancel)
                        {
                            value = args.Text;
                        }
                    }
                }
                return base.EditValue(context, provider, value);
            }

            /// <summary>
            /// Modal style makes the grid show a button that opens EditValue. Without a context,
            /// the base style is used.
            /// </summary>
            public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(
                    ITypeDescriptorContext context)
            {
                if (context != null)
                {
                    return System.Drawing.Design.UITypeEditorEditStyle.Modal;
                }
                return base.GetEditStyle(context);
            }
        }

		#endregion Nested Types
    }

	#endregion

    #region PPEPropertyExcludedBands

    /// <summary>
    /// List of band IDs edited through a resizable drop-down control. The grid cell shows a band
    /// count built from Dictionary and the current list.
    /// </summary>
    class PPEPropertyExcludedBands : GenericProperty<List<int>>
    {
        #region Variables

        /// <summary>
        /// All bands the drop-down offers. The shown count is measured against this list.
        /// </summary>
        public List<BandInfo> Dictionary;
        protected ExcludedBandsEditor m_Editor = new ExcludedBandsEditor();

        #endregion Variables

        #region Construction/Destruction

        public PPEPropertyExcludedBands(string nameID, string descriptionID)
            : base(nameID, descriptionID)
        {
            this.m_Editor.OwnerProperty = this;
        }

        #endregion Construction/Destruction
        
        #region Methods

        public override object GetEditor(Type editorBaseType)
        {
            if (editorBaseType == typeof(System.Drawing.Design.UITypeEditor))
            {
                return this.m_Editor;
            }
            else
            {
                return base.GetEditor(editorBaseType);
            }
        }

        /// <summary>
        /// Count is the dictionary size minus the number of IDs in the value. For example, 10 bands
        /// with 3 IDs gives 7. Without a dictionary, the count is the number of IDs, and a null
        /// list counts as 0.
        /// </summary>
        public override object GetValue(object component)
        {
            int cnt = this.Value != null ? this.Value.Count : 0;
            if(this.Dictionary != null)
            {
                cnt = this.Dictionary.Count - cnt;
            }
            return string.Format(ResourceLoaderStr.GetString("PropBandList"), cnt);
        }

        #endregion Methods

        #region Nested Types

        /// <summary>
        /// A band entry for the drop-down. ToString returns Name, so list controls show the name
        /// rather than the type name.
        /// </summary>
        public class BandInfo
        {
            public int ID;
            public string Name;

            public override string ToString()
            {
                return this.Name;
            }
        }

        protected class ExcludedBandsEditor : System.Drawing.Design.UITypeEditor
        {
            public PPEPropertyExcludedBands OwnerProperty;

            public override bool IsDropDownResizable
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Creates a fresh control on each edit and passes it all bands and the current ID
            /// list. DropDownControl returns after the drop-down closes, and only then is
            /// control.Changed checked.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context,
                IServiceProvider provider, object value)
            {
                if (context != null && provider != null)
                {
                    System.Windows.Forms.Design.IWindowsFormsEditorService windowsFormsEditorService =
                        provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService))
                            as System.Windows.Forms.Design.IWindowsFormsEditorService;

                    if (windowsFormsEditorService != null)
                    {
                        PropertyExcludedBandsControl control = new PropertyExcludedBandsControl();
                        control.Dictionary = this.OwnerProperty.Dictionary;                        
                        control.Values = this.OwnerProperty.Value;
                        windowsFormsEditorService.DropDownControl(control);

                        // Only a reported change replaces the value, so closing the drop-down
                        // without changes keeps the original list.
                        if(control.Changed)
                        {
                            value = control.Values;
                        }
                    }
                }
                return base.EditValue(context, provider, value);
            }

            /// <summary>
            /// Drop-down style makes the grid show an arrow button that opens EditValue. Without a
            /// context, the base style is used.
            /// </summary>
            public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(
                    ITypeDescriptorContext context)
            {
                if (context != null)
                {
                    return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
                }
                return base.GetEditStyle(context);
            }
        }

		#endregion Nested Types
	}

	#endregion
}
