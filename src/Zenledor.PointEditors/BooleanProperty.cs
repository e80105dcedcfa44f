/*
 * Exposes a bool as a property-grid value picked from a localized "Yes"/"No" pair. GetValue turns
 * the stored bool into one of those two resource strings, the nested converter offers both as the
 * fixed list, and SetUserValue maps the chosen string back to a bool.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zenledor.PointEditors
{
    /// <summary>
	/// Generic property for booleans.
    /// </summary>
    class BooleanProperty : GenericFixedListProperty<bool>
    {
        public BooleanProperty(String nameID, String descriptionID)
            : base(nameID, descriptionID)
        {
        }

        public override TypeConverter Converter
        {
            get
            {
                return new BooleanTypeConverter();
            }
        }

        public override void SetUserValue(object value)
        {
            // Only text equal to the localized "Yes" becomes true; "No" or any other string
            // becomes false, and a null value throws on ToString.
            base.SetUserValue(value.ToString() == ResourceLoaderStr.GetString("Yes"));
        }

        public override object GetValue(object component)
        {
            // The component argument is ignored; the text comes from this property's own Value.
            if (Value)
                return ResourceLoaderStr.GetString("Yes");
            else
                return ResourceLoaderStr.GetString("No");
        }

        /// <summary>
        /// The specific type convertor for the boolean type.
        /// </summary>
        protected class BooleanTypeConverter : GenericFixedListTypeConverter
        {
            public BooleanTypeConverter()
            {
            }

            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                List<string> vls = new List<string>();

                // The order here sets the list order, with "Yes" first and "No" second.
                vls.Add(ResourceLoaderStr.GetString("Yes"));
                vls.Add(ResourceLoaderStr.GetString("No"));

                return new TypeConverter.StandardValuesCollection(vls);
            }
        }
    }
}
