using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Turns a stored int (a database id or a field kept as int) back into a member of an enum.
	/// A value the enum does not name (or no value) is reported through OnValueNotIncluded and
	/// comes back as the enum's Undefined member, or as -1 for an enum without one.
	/// </summary>
	public static class EnumerationConverter
	{
		/// <summary>
		/// The enum and the value that it does not name.
		/// </summary>
		public class EnumConverterEventArgs : EventArgs
		{
			private readonly Type m_EnumType;
			private readonly int? m_Value;

			public EnumConverterEventArgs(Type enumType, int? value)
			{
				m_EnumType = enumType;
				m_Value = value;
			}

			public Type EnumType
			{
				get { return m_EnumType; }
			}

			public int? Value
			{
				get { return m_Value; }
			}
		}

		/// <summary>
		/// Raised when a value is not a member of the enum it is converted to.
		/// </summary>
		public static event EventHandler<EnumConverterEventArgs> OnValueNotIncluded;

		private const int UndefinedValue = -1;
		private const string UndefinedName = "Undefined";

		/// <summary>
		/// The member of enumType with the given value, boxed; see the class summary for a value
		/// the enum does not name.
		/// </summary>
		public static object ConvertToEnumValue(Type enumType, int? value)
		{
			if (value.HasValue)
			{
				// Made an enum value first, so enums of any underlying type can be checked.
				object member = Enum.ToObject(enumType, value.Value);
				if (Enum.IsDefined(enumType, member))
				{
					return member;
				}
			}

			EventHandler<EnumConverterEventArgs> handler = OnValueNotIncluded;
			if (handler != null)
			{
				handler(null, new EnumConverterEventArgs(enumType, value));
			}

			if (Enum.IsDefined(enumType, UndefinedName))
			{
				return Enum.Parse(enumType, UndefinedName);
			}
			return Enum.ToObject(enumType, UndefinedValue);
		}
	}
}
