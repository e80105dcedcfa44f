/*
 * Identifies a file parameter by point number, direction and parameter properties. It gives
 * instances equality and an ordering over those three values, in that priority. SetValue
 * overwrites all four fields as the second constructor does, so one instance can be reused.
 * WordParamType is carried along but takes no part in Equals or CompareTo.
 */
using System;
using Zenledor.DomainObjects;

namespace Zenledor.VDFObjects
{
    public class VdfFileParamIdentifier : IEquatable<VdfFileParamIdentifier>, IComparable<VdfFileParamIdentifier>
    {
        public int PointNumber;
        public DirectionTypes DirectionType = DirectionTypes.Undefined;
        public VdfParameterProperties ParameterProperties;
        public VdfWordParamTypes WordParamType;

        public VdfFileParamIdentifier()
        {
            PointNumber = 0;
            DirectionType = DirectionTypes.Undefined;
            ParameterProperties = null;
            WordParamType = VdfWordParamTypes.Unknown;
        }

        public VdfFileParamIdentifier(int pointNumber, DirectionTypes directionType, VdfParameterProperties parameterProperties, VdfWordParamTypes wordParamType)
        {
            PointNumber = pointNumber;
            DirectionType = directionType;
            ParameterProperties = parameterProperties;
            WordParamType = wordParamType;
        }

        public void SetValue(int pointNumber, DirectionTypes directionType, VdfParameterProperties parameterProperties, VdfWordParamTypes wordParamType)
        {
            PointNumber = pointNumber;
            DirectionType = directionType;
            ParameterProperties = parameterProperties;
            WordParamType = wordParamType;
        }

        #region Implementace IEquatable<VdfFileParamIdentifier>
        /// <summary>
        /// As an explicit implementation, this is used through IEquatable&lt;T&gt;, as
        /// EqualityComparer&lt;T&gt;.Default does; a plain Equals call on the class resolves to
        /// object.Equals instead. Directions compare as integers, and ParameterProperties compares
        /// through its Equals(object), which needs a non-null ParameterProperties on this instance.
        /// </summary>
        bool IEquatable<VdfFileParamIdentifier>.Equals(VdfFileParamIdentifier other)
        {
            if (this.PointNumber.Equals(other.PointNumber))
            {
                if ((Convert.ToInt32(this.DirectionType)).Equals(Convert.ToInt32(other.DirectionType)))
                {
                    return this.ParameterProperties.Equals((object)other.ParameterProperties);
                }
            }
            return false;
        }
        #endregion

        #region Implementace IComparable<VdfFileParamIdentifier>
        /// <summary>
        /// Orders by point number, then by direction value, then by ParameterProperties' own
        /// ordering. For example, (point 2, direction 1) sorts before (point 3, direction 0)
        /// because 2 &lt; 3 decides before directions are checked. Comparer&lt;T&gt;.Default picks
        /// up this explicit implementation.
        /// </summary>
        int IComparable<VdfFileParamIdentifier>.CompareTo(VdfFileParamIdentifier other)
        {
            int cmpVal = this.PointNumber.CompareTo(other.PointNumber);
            if (cmpVal == 0)
            {
                cmpVal = Convert.ToInt32(this.DirectionType).CompareTo(Convert.ToInt32(other.DirectionType));
                if (cmpVal == 0)
                {
                    cmpVal = ((IComparable<VdfParameterProperties>)this.ParameterProperties).CompareTo(other.ParameterProperties);
                }
            }
            return cmpVal;
        }
        #endregion
    }
}
