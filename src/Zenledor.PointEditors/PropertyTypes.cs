/*
 * Builds a custom property model for TypeDescriptor-based editors. BasePropertyObject implements
 * ICustomTypeDescriptor and returns its own PropertyDescriptorCollection of GenericPropertyBase
 * descriptors, each of which stores its value inside the descriptor rather than in the component.
 * Descriptors change visibility, read-only state and category by rebuilding their attribute
 * arrays, and fixed-list descriptors offer exclusive drop-down values through their TypeConverter.
 * When a value is written, SetValue converts and stores it and then fires OnChanged, which the
 * channel objects wire to Update on dependent descriptors so they recompute their lists,
 * visibility and defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Zenledor.DomainObjects;

namespace Zenledor.PointEditors
{
    #region Generic properties types
    /// <summary>
    /// The base descriptor passes nameID to the base class as its Name. Display text and
    /// description are looked up from resources with the stored IDs on every read.
    /// </summary>
    internal abstract class GenericPropertyBase : PropertyDescriptor
    {
        /// <summary>
        /// Plain string converter returned by default; the fixed-list converters derive from it to
        /// add standard values.
        /// </summary>
        protected class CustomTypeConverter : StringConverter
        {
        }

        public delegate void PropertyChanged(GenericPropertyBase sender);
        /// <summary>
        /// A public delegate field rather than an event, so handlers are chained with +=.
        /// GenericProperty.SetValue invokes it after storing the new value.
        /// </summary>
        public PropertyChanged OnChanged;

        protected String nameID;
        protected String descriptionID;

        public GenericPropertyBase(String nameID, String descriptionID)
            : base(nameID, CreateStdAttributes())
        {
            this.nameID = nameID;
            this.descriptionID = descriptionID;
        }

        /// <summary>
        /// Returns a fresh array on each call: browsable true, read-only false and a null category.
        /// The setters below only replace attributes that already exist, so these three must be
        /// present for them to have any effect.
        /// </summary>
        public static Attribute[] CreateStdAttributes()
        {
            List<Attribute> attrs = new List<Attribute>();
            attrs.Add(new BrowsableAttribute(true));
            attrs.Add(new ReadOnlyAttribute(false));
            attrs.Add(new CategoryAttribute(null));
            return attrs.ToArray();
        }
        /// <summary>
        /// A new plain converter on each access, so no list of standard values is offered.
        /// </summary>
        public override TypeConverter Converter { get { return new CustomTypeConverter(); } }
        public override String DisplayName { get { return ResourceLoaderStr.GetString(nameID); } }
        public override string Description { get { return ResourceLoaderStr.GetString(descriptionID); } }

        public override bool CanResetValue(Object component) { return false; }

        /// <summary>
        /// Reads the ReadOnlyAttribute that SetReadOnly writes into AttributeArray; a descriptor
        /// without one is editable.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                ReadOnlyAttribute readOnlyAttribute = Attributes[typeof(ReadOnlyAttribute)] as ReadOnlyAttribute;
                if (readOnlyAttribute == null)
                {
                    return false;
                }
                return readOnlyAttribute.IsReadOnly;
            }
        }
        /// <summary>
        /// No-op hook. It is called through OnChanged wiring and
        /// BasePropertyObject.UpdateProperties, with the changed descriptor as sender, or null.
        /// </summary>
        public virtual void Update(GenericPropertyBase sender) { }
        /// <summary>
        /// Copies every attribute and swaps any BrowsableAttribute for one holding the new value.
        /// Assigning AttributeArray replaces the attributes that Attributes and IsReadOnly read. If
        /// no BrowsableAttribute exists, nothing is added.
        /// </summary>
        public virtual void SetBrowsable(bool value)
        {
            List<Attribute> attrs = new List<Attribute>();
            foreach (Attribute a in AttributeArray)
            {
                if (a is BrowsableAttribute)
                {
                    attrs.Add(new BrowsableAttribute(value));
                }
                else
                {
                    attrs.Add(a);
                }
            }
            AttributeArray = attrs.ToArray();
        }
        /// <summary>
        /// Uses the same copy-and-replace pattern as SetBrowsable, applied to ReadOnlyAttribute.
        /// </summary>
        public virtual void SetReadOnly(bool value)
        {
            List<Attribute> attrs = new List<Attribute>();
            foreach (Attribute a in AttributeArray)
            {
                if (a is ReadOnlyAttribute)
                {
                    attrs.Add(new ReadOnlyAttribute(value));
                }
                else
                {
                    attrs.Add(a);
                }
            }
            AttributeArray = attrs.ToArray();
        }
        /// <summary>
        /// Uses the same copy-and-replace pattern, applied to CategoryAttribute.
        /// </summary>
        public virtual void SetCategory(String value)
        {
            List<Attribute> attrs = new List<Attribute>();
            foreach (Attribute a in AttributeArray)
            {
                if (a is CategoryAttribute)
                {
                    attrs.Add(new CategoryAttribute(value));
                }
                else
                {
                    attrs.Add(a);
                }
            }
            AttributeArray = attrs.ToArray();
        }
        /// <summary>
        /// Does nothing, consistent with CanResetValue returning false.
        /// </summary>
        public override void ResetValue(Object component) { }
        public override Boolean ShouldSerializeValue(Object component) { return false; }
    }

    /// <summary>
    /// Keeps the value in the _value field, so the component argument of GetValue and SetValue is
    /// ignored.
    /// </summary>
    internal class GenericProperty<T> : GenericPropertyBase
    {
        protected T _value;

        #region constuctors
        public GenericProperty(string nameID, string descriptionID) : base(nameID, descriptionID) { }
        #endregion

        /// <summary>
        /// Reports the descriptor's own type rather than the owning property object.
        /// </summary>
        public override Type ComponentType { get { return typeof(GenericProperty<T>); } }
        /// <summary>
        /// Direct access with no conversion, range check or OnChanged. Linked descriptors use it to
        /// read one another's values, such as an angle reading its direction.
        /// </summary>
        public virtual T Value
        {
            get { return _value; }
            set { _value = value; }
        }
        public override Object GetValue(Object component) { return _value; }
        /// <summary>
        /// Stores the value before notifying, so handlers see the new value. If SetUserValue
        /// throws, OnChanged is not raised.
        /// </summary>
        public override void SetValue(Object component, Object value)
        {
            SetUserValue(value);
            if (OnChanged != null)
            {
                OnChanged(this);
            }
        }
        /// <summary>
        /// Converts with Convert.ChangeType to T; for example, "12" becomes 12 for Int32. A
        /// conversion failure is rethrown with the ValueConvertErr resource text formatted with the
        /// input, and CheckValueRange may adjust the result before it is stored.
        /// </summary>
        public virtual void SetUserValue(Object value)
        {
            T tmpValue;
            try
            {
                tmpValue = (T)Convert.ChangeType(value, PropertyType);
            }
            catch (Exception)
            {
                throw new Exception(String.Format(ResourceLoaderStr.GetString("ValueConvertErr"), value));
            }
            CheckValueRange(ref tmpValue);
            _value = tmpValue;
        }
        /// <summary>
        /// Passed by ref so derived types can clamp or replace the value in place.
        /// </summary>
        protected virtual void CheckValueRange(ref T value) { }
        public override Type PropertyType { get { return typeof(T); } }
    }

    /// <summary>
    /// Its converter marks standard values as supported and exclusive, so only listed entries are
    /// offered. Derived converters supply the list itself.
    /// </summary>
    internal class GenericFixedListProperty<T> : GenericProperty<T>
    {
        protected class GenericFixedListTypeConverter : CustomTypeConverter
        {
            public override Boolean GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
            public override Boolean GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }
        }

        public GenericFixedListProperty(string nameID, string descriptionID) : base(nameID, descriptionID) { }
        public override TypeConverter Converter { get { return new GenericFixedListTypeConverter(); } }
    }

    /// <summary>
    /// Stores an Int32 ID but shows the matching Name: GetValue maps ID to Name and SetUserValue
    /// maps Name back to ID.
    /// </summary>
    internal class FixedListPropertyExByName : GenericFixedListProperty<Int32>
    {
        protected class FixedListTypeConverter : GenericFixedListTypeConverter
        {
            protected PERefTItem[] dictionary;

            public FixedListTypeConverter(PERefTItem[] dictionary)
            {
                this.dictionary = dictionary;
            }
            /// <summary>
            /// Returns the names in dictionary order and skips null entries; a null dictionary
            /// yields an empty list.
            /// </summary>
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                List<string> list = new List<string>();
                if (dictionary != null)
                {
                    foreach (PERefTItem item in dictionary)
                    {
                        if (item != null)
                        {
                            list.Add(item.Name);
                        }
                    }
                }
                return new TypeConverter.StandardValuesCollection(list);
            }
        }

        protected PERefTItem[] dictionary;

        public FixedListPropertyExByName(string nameID, string descriptionID, PERefTItem[] dictionary) : base(nameID, descriptionID)
        {
            this.dictionary = dictionary;
        }
        public override TypeConverter Converter { get { return new FixedListTypeConverter(dictionary); } }
        /// <summary>
        /// A null or empty dictionary hides the property, and a single entry makes it read-only
        /// without changing visibility. Two or more entries make it visible and editable; for
        /// example, a length of 3 calls SetBrowsable(true) and SetReadOnly(false).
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
                return;
            }
            else if (dictionary.Length == 1)
            {
                SetReadOnly(true);
                return;
            }
            SetBrowsable(true);
            SetReadOnly(false);
        }
        /// <summary>
        /// Returns the Name of the first item whose ID equals _value, or null if none matches.
        /// </summary>
        public override Object GetValue(Object component)
        {
            if (dictionary != null)
            {
                foreach (PERefTItem item in dictionary)
                {
                    if (item != null && item.ID == _value)
                    {
                        return item.Name;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Compares value.ToString() with each Name; the first match passes its ID to the base
        /// conversion. If no name matches, _value is left unchanged and no exception is thrown, yet
        /// SetValue still raises OnChanged.
        /// </summary>
        public override void SetUserValue(Object value)
        {
            if (dictionary != null)
            {
                foreach (PERefTItem item in dictionary)
                {
                    if (item != null && item.Name == value.ToString())
                    {
                        base.SetUserValue(item.ID);
                        return;
                    }
                }
            }
        }
    }


    internal class PCEPropertyDirection : FixedListPropertyExByName
    {
        public PCEPropertyDirection(string nameID, string descriptionID, PERefTItem[] dictionary) : base(nameID, descriptionID, dictionary) { }
    }

    /// <summary>
    /// Read-only from construction. Its value is derived from Direction1 rather than entered by the
    /// user.
    /// </summary>
    internal class PCEPropertyDirection2 : PCEPropertyDirection
    {
        /// <summary>
        /// Must be assigned before Update is called with a non-null sender.
        /// </summary>
        public PCEPropertyDirection Direction1;

        public PCEPropertyDirection2(string nameID, string descriptionID, PERefTItem[] dictionary) : base(nameID, descriptionID, dictionary)
        {
            SetReadOnly(true);
        }
        /// <summary>
        /// A null sender leaves the value unchanged; otherwise the value becomes the pair of
        /// Direction1's current direction. The base Update is not called, so visibility and
        /// read-only state are not recomputed here.
        /// </summary>
        public override void Update(GenericPropertyBase sender)
        {
            if (sender != null)
            {
                _value = (Int32)PCEDataHelper.GetPairDirection((DirectionTypes)(Direction1.Value));
            }
        }
    }
    
    /// <summary>
    /// Shows each list item as its ToString text, and the inherited SetUserValue converts the
    /// chosen text back to T. For example, with Int32 and [256, 512] the list shows "256" and
    /// "512", and picking "512" stores 512.
    /// </summary>
    internal class FixedListProperty<T> : GenericFixedListProperty<T>
    {
        protected class FixedListTypeConverter : GenericFixedListTypeConverter
        {
            protected List<T> dictionary;

            public FixedListTypeConverter(List<T> dictionary)
            {
                this.dictionary = dictionary;
            }
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                List<string> list = new List<string>();
                if (dictionary != null)
                {
                    foreach (T item in dictionary)
                    {
                        if (item != null)
                        {
                            list.Add(item.ToString());
                        }
                    }
                }
                return new TypeConverter.StandardValuesCollection(list);
            }
        }

        protected List<T> dictionary;

        #region constuctors
        public FixedListProperty(string nameID, string descriptionID, List<T> dictionary) : base(nameID, descriptionID) { this.dictionary = dictionary; }
        #endregion

        public override TypeConverter Converter { get { return new FixedListTypeConverter(dictionary); } }
        /// <summary>
        /// Unlike FixedListPropertyExByName, a null list makes the property read-only instead of
        /// hiding it. An empty list hides it, a single entry makes it read-only, and more entries
        /// make it visible and editable.
        /// </summary>
        public override void Update(GenericPropertyBase sender)
        {
            if (dictionary == null)
            {
                SetReadOnly(true);
                return;
            }
            if (dictionary.Count == 0)
            {
                SetBrowsable(false);
                return;
            }
            else if (dictionary.Count == 1)
            {
                SetReadOnly(true);
                return;
            }
            SetBrowsable(true);
            SetReadOnly(false);
        }
    }

    internal class PCEPropertyAngle : FixedListProperty<Int32>
    {
        /// <summary>
        /// These constants mirror DirectionTypes members so they can serve as case labels when
        /// switching on the Int32 Direction.Value.
        /// </summary>
        private const Int32 HAngleOne = (Int32)DirectionTypes.ZM;
        private const Int32 VAngleFirst = (Int32)DirectionTypes.AP;
        private const Int32 RadialD = (Int32)DirectionTypes.Rad;
        private const Int32 RadialX = (Int32)DirectionTypes.X;
        private const Int32 RadialY = (Int32)DirectionTypes.Y;

        /// <summary>
        /// Starts with an empty list, so Converter returns the plain string converter until Update
        /// fills the list.
        /// </summary>
        public PCEPropertyAngle(string nameID, string descriptionID) : base(nameID, descriptionID, new List<Int32>()) { }
        /// <summary>
        /// With zero or one entry there is no drop-down, only the plain converter; otherwise the
        /// exclusive list is used.
        /// </summary>
        public override TypeConverter Converter
        {
            get
            {
                if (dictionary.Count <= 1)
                {
                    return new CustomTypeConverter();
                }
                return base.Converter;
            }
        }
        /// <summary>
        /// Direction must be assigned before Update or GetValue is called. PairAngle is left null
        /// by the single-channel object.
        /// </summary>
        public PCEPropertyDirection Direction;
        public PCEPropertyAngle PairAngle;
        /// <summary>
        /// First resets the list and makes the property visible and editable, then chooses a list
        /// for the current direction. The base Update applies the count rules, and the RadialD rule
        /// is applied last. The default angle is reset only when sender is non-null and is not
        /// PairAngle, so a change coming from the paired angle keeps this angle's value.
        /// </summary>
        public override void Update(GenericPropertyBase sender)
        {
            dictionary.Clear();
            SetBrowsable(true);
            SetReadOnly(false);
            switch (Direction.Value)
            {
                case VAngleFirst:
                    dictionary = PCEDataHelper.GetDirectionVertAngles();
                    if (sender != null && sender != PairAngle)
                    {
                        _value = PCEDataHelper.GetDefaultAngle((DirectionTypes)Direction.Value);
                    }
                    break;
                case HAngleOne:
                    dictionary = PCEDataHelper.GetDirectionHorAngles();
                    if (sender != null && sender != PairAngle)
                    {
                        _value = PCEDataHelper.GetDefaultAngle((DirectionTypes)Direction.Value);
                    }
                    break;
                // No list is assigned here, so the list stays empty and the base Update hides the
                // property until the rule after the switch applies.
                case RadialD:
                    if (sender != null && sender != PairAngle)
                    {
                        _value = PCEDataHelper.GetDefaultAngle((DirectionTypes)Direction.Value);
                    }
                    break;
                case RadialX:
                    dictionary = PCEDataHelper.GetDirectionRadXAngles();
                    if (sender != null && sender != PairAngle)
                    {
                        _value = PCEDataHelper.GetDefaultAngle((DirectionTypes)Direction.Value);
                    }
                    break;
                // Builds the list from the paired angle's current value; with no pair, the list
                // stays empty. Any non-null sender, including PairAngle, selects the first entry.
                case RadialY:
                    if (PairAngle != null)
                    {
                        dictionary = PCEDataHelper.GetDirectionRadYAngles(PairAngle.Value);
                    }
                    if (sender != null && dictionary.Count > 0)
                    {
                        _value = dictionary[0];
                    }
                    break;
                default:
                    SetBrowsable(false);
                    break;
            }
            // The count rules can only hide the property or make it read-only on top of the reset
            // above. For example, a one-entry list ends up visible and read-only.
            base.Update(sender);
            // RadialD has an empty list, which the base Update hid; this shows it again as
            // read-only.
            if (Direction.Value == RadialD)
            {
                SetBrowsable(true);
                SetReadOnly(true);
            }
        }
        /// <summary>
        /// Shows "-" for RadialD and the stored number for every other direction.
        /// </summary>
        public override Object GetValue(Object component)
        {
            Int32 direction = Direction.Value;
            if (direction == RadialD)
            {
                return "-";
            }
            else
            {
                return _value;
            }
        }
    }

    #endregion

    #region Basic object
    /// <summary>
    /// Returns its own descriptor collection instead of reflected properties. The other members
    /// delegate to TypeDescriptor with noCustomTypeDesc set to true, which skips this custom
    /// descriptor and avoids calling back into it.
    /// </summary>
    internal class BasePropertyObject : ICustomTypeDescriptor
    {
        /// <summary>
        /// Filled by subclass constructors; descriptors come back in the order they were added.
        /// </summary>
        protected PropertyDescriptorCollection propertyDescriptors = new PropertyDescriptorCollection(null);
        public BasePropertyObject() { }

        public AttributeCollection GetAttributes()
        {
            return new AttributeCollection(null);
        }
        public String GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }
        public String GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }
        public Object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }
        public PropertyDescriptorCollection GetProperties()
        {
            return propertyDescriptors;
        }
        /// <summary>
        /// Keeps only descriptors whose attributes match the filter. For example, a filter with
        /// BrowsableAttribute(true) drops descriptors hidden by SetBrowsable(false).
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection collection = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor pd in propertyDescriptors)
            {
                if (pd.Attributes.Matches(attributes))
                {
                    collection.Add(pd);
                }
            }
            return collection;
        }
        /// <summary>
        /// The descriptors hold their own values, so the owner reported is always this object.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// Calls Update on every GenericPropertyBase except the sender, in collection order.
        /// Passing null refreshes lists and visibility without resetting angle defaults or
        /// recomputing a paired direction.
        /// </summary>
        public void UpdateProperties(GenericPropertyBase sender)
        {
            foreach (PropertyDescriptor pd in propertyDescriptors)
            {
                if (pd != sender)
                {
                    GenericPropertyBase prop = pd as GenericPropertyBase;
                    if (prop != null)
                    {
                        prop.Update(sender);
                    }
                }
            }
        }
        public void SetBrowsable(bool value)
        {
            foreach (PropertyDescriptor pd in propertyDescriptors)
            {
                GenericPropertyBase prop = pd as GenericPropertyBase;
                if (prop != null)
                {
                    prop.SetBrowsable(value);
                }
            }
        }
        public void SetReadOnly(bool value)
        {
            foreach (PropertyDescriptor pd in propertyDescriptors)
            {
                GenericPropertyBase prop = pd as GenericPropertyBase;
                if (prop != null)
                {
                    prop.SetReadOnly(value);
                }
            }
        }
        /// <summary>
        /// Sets the category only on descriptors whose Category is null or empty. Constructors call
        /// it after all descriptors are added.
        /// </summary>
        public void SetCategory(string value)
        {
            foreach (PropertyDescriptor pd in propertyDescriptors)
            {
                GenericPropertyBase prop = pd as GenericPropertyBase;
                if (prop != null && String.IsNullOrEmpty(prop.Category))
                {
                    prop.SetCategory(value);
                }
            }
        }
    }

    /// <summary>
    /// Links a single direction to its angle. Changing the direction calls Angle.Update with the
    /// direction as sender, which rebuilds the angle list and resets the angle to its default.
    /// </summary>
    internal class PCEAsyncChannelProperties : BasePropertyObject
    {
        private PCEChannelPropertiesInfoDO info;
        public PCEPropertyDirection Direction;
        public PCEPropertyAngle Angle;
        public PCEAsyncChannelProperties(PCEChannelPropertiesInfoDO info)
        {
            this.info = info;

            Direction = new PCEPropertyDirection("PropDirection", "PropDirectionDesc", DataHelper.FilterDictionary<DirectionTypes>(info.DirectionsDic, info.Directions));
            propertyDescriptors.Add(Direction);

            Angle = new PCEPropertyAngle("PropAngle", "PropAngleDesc");
            propertyDescriptors.Add(Angle);

            // Both descriptors must exist before wiring, and Angle.Direction must be set before
            // any change reaches Angle.Update.
            Direction.OnChanged += Angle.Update;
            Angle.Direction = Direction;

            SetCategory(ResourceLoaderStr.GetString("CategoryChannelProps"));
        }
    }

    /// <summary>
    /// Links two directions and two angles. The second direction is derived from the first, and
    /// each angle reads its own direction and uses the other angle as its pair.
    /// </summary>
    internal class PCESyncChannelProperties : BasePropertyObject
    {
        private PCEChannelPropertiesInfoDO info;
        public PCEPropertyDirection Direction1;
        public PCEPropertyAngle Angle1;
        public PCEPropertyDirection2 Direction2;
        public PCEPropertyAngle Angle2;

        public PCESyncChannelProperties(PCEChannelPropertiesInfoDO info)
        {
            this.info = info;

            Direction1 = new PCEPropertyDirection("PropDirection1", "PropDirection1Desc", DataHelper.FilterDictionary<DirectionTypes>(info.DirectionsDic, info.Directions));
            propertyDescriptors.Add(Direction1);

            Angle1 = new PCEPropertyAngle("PropAngle1", "PropAngle1Desc");
            propertyDescriptors.Add(Angle1);

            // Uses the unfiltered DirectionsDic so that any paired direction can be shown by name.
            Direction2 = new PCEPropertyDirection2("PropDirection2", "PropDirection2Desc", info.DirectionsDic);
            propertyDescriptors.Add(Direction2);

            Angle2 = new PCEPropertyAngle("PropAngle2", "PropAngle2Desc");
            propertyDescriptors.Add(Angle2);

            // Delegates run in subscription order. Direction2 updates before Angle2 reads it, and
            // Angle1 updates before Angle2 uses Angle1's value for the RadialY list.
            Direction1.OnChanged += Direction2.Update;
            Direction1.OnChanged += Angle1.Update;
            Direction1.OnChanged += Angle2.Update;
            Angle1.Direction = Direction1;
            Angle1.PairAngle = Angle2;
            // Angle2 receives Angle1 as sender, which equals its PairAngle, so Angle2 keeps its
            // own value except in the RadialY case, where it takes the first entry of the rebuilt
            // list.
            Angle1.OnChanged += Angle2.Update;
            Direction2.Direction1 = Direction1;
            Angle2.Direction = Direction2;
            Angle2.PairAngle = Angle1;

            SetCategory(ResourceLoaderStr.GetString("CategoryChannelProps"));
        }
    }
    #endregion

    #region signal
    /// <summary>
    /// Chooses between two descriptor sets depending on whether HighFrequenciesRelated is null.
    /// Both sets add the same six properties in the same order; the related set uses derived types
    /// and links the high frequency to the unit type.
    /// </summary>
    internal class PEWavesProperties : BasePropertyObject
    {
        private PEWavesPropertiesInfoDO info;

        public PEPropertyUnitType UnitType;
        public FixedListProperty<Int32> Samples;
        public PEPropertyLowFrequency LowFrequency;
        public PEPropertyHighFrequency HighFrequency;
        public FixedListPropertyExByName SyncType;
        public PEPropertiesGrWavesAverage Average;

        public PEWavesProperties(PEWavesPropertiesInfoDO info)
        {
            this.info = info;

            if (info.HighFrequenciesRelated == null)
            {
                AddPropertyDescriptors(info);
            }
            else
            {
                AddPropertyDescriptorsFor510HighFrequencyRelated(info);
            }

            SetCategory(ResourceLoaderStr.GetString("CategoryWaveProps"));
        }
        private void AddPropertyDescriptors(PEWavesPropertiesInfoDO info)
        {
            UnitType = new PEPropertyUnitType("PropUnitType", "PropUnitTypeSignalDesc", DataHelper.FilterDictionary<UnitTypes>(info.UnitsDic, info.Units));
            propertyDescriptors.Add(UnitType);

            Samples = new FixedListProperty<Int32>("PropSamples", "PropSamplesSignalDesc", info.Samples);
            propertyDescriptors.Add(Samples);

            LowFrequency = new PEPropertyLowFrequency("PropFreqLow", "PropFreqLowSignalDesc");
            propertyDescriptors.Add(LowFrequency);

            HighFrequency = new PEPropertyHighFrequency("PropFreqHigh", "PropFreqHighSignalDesc", info.HighFrequencies);
            propertyDescriptors.Add(HighFrequency);

            // Links the frequencies both ways so that each can reach the other.
            LowFrequency.HighFrequency = HighFrequency;
            HighFrequency.LowFrequency = LowFrequency;

            SyncType = new FixedListPropertyExByName("PropSync", "PropSyncDesc", DataHelper.FilterDictionary<SyncTypes>(info.SyncTypesDic, info.SyncTypes));
            propertyDescriptors.Add(SyncType);

            Average = new PEPropertiesGrWavesAverage("PropGrAverage", "PropGrAverageSignalDesc", info);
            propertyDescriptors.Add(Average);
        }
        private void AddPropertyDescriptorsFor510HighFrequencyRelated(PEWavesPropertiesInfoDO info)
        {
            UnitType = new PEPropertyUnitTypeFromHighFrequency("PropUnitType", "PropUnitTypeSignalDesc", DataHelper.FilterDictionary<UnitTypes>(info.UnitsDic, info.Units));
            propertyDescriptors.Add(UnitType);

            Samples = new FixedListProperty<Int32>("PropSamples", "PropSamplesSignalDesc", info.Samples);
            propertyDescriptors.Add(Samples);

            LowFrequency = new PEPropertyLowFrequencyFromHighFrequency("PropFreqLow", "PropFreqLowSignalDesc");

            propertyDescriptors.Add(LowFrequency);
            // The local variable keeps the derived type so that its UnitType field can be set,
            // which the HighFrequency field's declared type does not expose.
            PEPropertyHighFrequencyDefining temporaryHighFrequency = new PEPropertyHighFrequencyDefining("PropFreqHigh", "PropFreqHighSignalDesc", info.HighFrequencies, info.HighFrequenciesRelated);
            HighFrequency = temporaryHighFrequency;
            propertyDescriptors.Add(HighFrequency);

            LowFrequency.HighFrequency = HighFrequency;
            HighFrequency.LowFrequency = LowFrequency;

            // Assigned only after UnitType has been created above.
            temporaryHighFrequency.UnitType = UnitType;

            SyncType = new FixedListPropertyExByName("PropSync", "PropSyncDesc", DataHelper.FilterDictionary<SyncTypes>(info.SyncTypesDic, info.SyncTypes));
            propertyDescriptors.Add(SyncType);

            Average = new PEPropertiesGrWavesAverage("PropGrAverage", "PropGrAverageSignalDesc", info);
            propertyDescriptors.Add(Average);
        }
    }
    #endregion
}
