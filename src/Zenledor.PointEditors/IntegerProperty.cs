/*
 * Holds an int property with an inclusive range that also drives its visibility. CheckValueRange
 * throws when a value falls outside MinValue..MaxValue, and Update hides the row while the range
 * is empty and makes it read-only when it holds one value.
 */
using System;

namespace Zenledor.PointEditors
{
    /// <summary>
	/// Generic property for intgers.
    /// </summary>
    class IntegerProperty : GenericProperty<int>
    {
        /// <summary>
        /// The defaults give an inverted range, so until both bounds are set the property stays
        /// hidden and every value fails the check.
        /// </summary>
        public int MaxValue = Int32.MinValue;
        public int MinValue = Int32.MaxValue;

        public IntegerProperty(string nameID, string descriptionID) : base(nameID, descriptionID)
        {
        }

        protected override void CheckValueRange(ref int value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new Exception(String.Format(ResourceLoaderStr.GetString("RangeErrValue"), DisplayName, MinValue, MaxValue));
            }
        }

        public override void Update(GenericPropertyBase sender)
        {
            if (MaxValue < MinValue)
            {
                SetBrowsable(false);
                return;
            }
            // Example: MinValue = MaxValue = 5 shows the row as read-only.
            if (MaxValue == MinValue)
            {
                SetReadOnly(true);
                return;
            }

            SetBrowsable(true);
            SetReadOnly(false);
        }
    }
}
