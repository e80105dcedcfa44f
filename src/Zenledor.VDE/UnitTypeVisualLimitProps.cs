using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.DomainObjects;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zenledor.VDE {
	/// <summary>
	/// Настройки пользователя - для каждого типа измеряемой величины - границы визуализаци - min, max
	/// </summary>
	[Serializable]
	internal class UnitTypeVisualLimitProps {
		public const string CaptionFor_DPRtCurrentData = "_DPRtCurrentData_VisualisationLimits";

		Dictionary<int, UnitTypeVisualLimitProp> m_UnitTypeVisualLimitPropsDict;

		public UnitTypeVisualLimitProps() {
			m_UnitTypeVisualLimitPropsDict = new Dictionary<int, UnitTypeVisualLimitProp>();
		}

		public UnitTypeVisualLimitProp this[UnitTypes unitType] {
			get {
				if (m_UnitTypeVisualLimitPropsDict.ContainsKey((int)unitType)) {
					return m_UnitTypeVisualLimitPropsDict[(int)unitType];
				}

				// Null means no limits were set for this unit type; callers must check before use.
				return null;
			}
			set {
				if (value == null) {
					throw new ArgumentNullException(
						"UnitTypeVisualLimitProps: Объект хранения настроек для заданного типа измеряемой величины не может быть null.");
				}

				// The key comes from the value itself, not from the indexer argument, so assigning
				// a prop of another unit type stores it under that prop's own type.
				if (!m_UnitTypeVisualLimitPropsDict.ContainsKey(value.UnitTypeAsInt)) {
					m_UnitTypeVisualLimitPropsDict.Add(value.UnitTypeAsInt, value);
				} else {
					m_UnitTypeVisualLimitPropsDict[value.UnitTypeAsInt] = value;
				}
			}
		}

		/// <summary>
		/// Restores an empty dictionary if the serialized stream carried none, so the indexer and
		/// CreateInstanceFor can assume a non-null dictionary.
		/// </summary>
		[System.Runtime.Serialization.OnDeserialized]
		void CheckSateOnDeserialized(System.Runtime.Serialization.StreamingContext context) {
			if (m_UnitTypeVisualLimitPropsDict == null) {
				m_UnitTypeVisualLimitPropsDict = new Dictionary<int, UnitTypeVisualLimitProp>();
			}
		}

		public bool ContainsUnitType(UnitTypes unitType) {
			if (m_UnitTypeVisualLimitPropsDict == null) {
				return false;
			}

			return m_UnitTypeVisualLimitPropsDict.ContainsKey((int)unitType);
		}

		/// <summary>
		/// Creates the entry if missing, then overwrites both limits, so repeated calls for one
		/// type update a single shared object that is also returned.
		/// </summary>
		public UnitTypeVisualLimitProp CreateInstanceFor(UnitTypes unitType, double paramBorderMinValue, double paramBorderMaxValue) {
			if (unitType.Equals(UnitTypes.Unknown)) {
				throw new ArgumentOutOfRangeException(
					"UnitTypeVisualLimitProps: Значение типа измеряемой величины не может быть неопределенным.");
			}

			int intUnitType = (int)unitType;
			if (!m_UnitTypeVisualLimitPropsDict.ContainsKey(intUnitType)) {
				m_UnitTypeVisualLimitPropsDict.Add(intUnitType, new UnitTypeVisualLimitProp(unitType));
			}

			m_UnitTypeVisualLimitPropsDict[intUnitType].ParamBorderMinValue = paramBorderMinValue;
			m_UnitTypeVisualLimitPropsDict[intUnitType].ParamBorderMaxValue = paramBorderMaxValue;
			return m_UnitTypeVisualLimitPropsDict[intUnitType];
		}

		/// <summary>
		/// Настройки пользователя - для каждого типа измеряемой величины - границы визуализаци - min, max
		/// хранение - один тип измерений
		/// </summary>
		[Serializable]
		internal class UnitTypeVisualLimitProp {
			private readonly int m_UnitType;

			public UnitTypeVisualLimitProp(UnitTypes unitType) {
				if (unitType.Equals(UnitTypes.Unknown)) {
					throw new ArgumentOutOfRangeException(
						"UnitTypeVisualLimitProp: Сохраняемоый тип измеряемой величины не может быть неопределенным.");
				}

				this.m_UnitType = (int)unitType;
				// The defaults span the whole double range, meaning no visual limit until one is
				// set.
				this.ParamBorderMinValue = Double.MinValue;
				this.ParamBorderMaxValue = Double.MaxValue;
			}

			public UnitTypeVisualLimitProp(UnitTypes unitType, double paramBorderMinValue, double paramBorderMaxValue)
				: this(unitType) {
				ParamBorderMinValue = paramBorderMinValue;
				ParamBorderMaxValue = paramBorderMaxValue;
			}

			public double ParamBorderMinValue { get; set; }

			public double ParamBorderMaxValue { get; set; }

			public UnitTypes UnitType {
				// Stored as int so the serialized form holds a plain number; converted back to the
				// enum on read.
				get { return (UnitTypes)EnumerationConverter.ConvertToEnumValue(typeof(UnitTypes), m_UnitType); }
			}

			public int UnitTypeAsInt {
				get { return m_UnitType; }
			}
		}
	}

	/// <summary>
	/// UnitTypeVisualLimitProps - описанный выше класс - настройки пользователя - для каждого типа измеряемой величины - границы визуализаци - min, max.
	/// UnitTypeVisualLimitPropsForNodes - механизм записи/чтения вышеописанного объекта в настройки пользователя с разными уровнями доступа, для 
	/// UserPropsForNodes{UnitTypeVisualLimitProps} - уровень доступа - узел.
	/// </summary>
	class UnitTypeVisualLimitPropsForNodes : UserPropsForNodes<UnitTypeVisualLimitProps> {
		/// <summary>
		/// Bump this when the serialized shape of UnitTypeVisualLimitProps changes; TFromString
		/// rejects any stored string whose header differs.
		/// </summary>
		const ushort m_Version = 1;

		public UnitTypeVisualLimitPropsForNodes(string userPropComponentName) : base(userPropComponentName) { }

		protected override string TToString(UnitTypeVisualLimitProps item) {
			if (item == null) {
				throw new UserPropsConvertException(); 
			}

			// UnitTypeVisualLimitProps - сериализуемый объект класса. сериализация - в двоичном формате данных
			// в массив байтов добавляется шапка: первые два байта - номер версии сериализации - сериализация
			// этого типа будет модифицироваться по мере развития и обновления соответствующей функциональности

			byte[] versionInBytes = BitConverter.GetBytes(m_Version);
			byte[] objInBytes = null;

			// BinaryFormatter output is prefixed with a two-byte version header; e.g. version 1 on
			// a little-endian machine is bytes 01 00, then the object bytes, all Base64-encoded as
			// one string.
			BinaryFormatter bf = new BinaryFormatter();
			using (MemoryStream ms = new MemoryStream()) {
				bf.Serialize(ms, item);
				objInBytes = ms.ToArray();
			}

			byte[] versionPlusData = new byte[versionInBytes.Length + objInBytes.Length];
			versionInBytes.CopyTo(versionPlusData, 0);
			objInBytes.CopyTo(versionPlusData, versionInBytes.Length);

			return Convert.ToBase64String(versionPlusData);
		}

		protected override UnitTypeVisualLimitProps TFromString(string s) {
			if (String.IsNullOrEmpty(s)) {
				throw new UserPropsConvertException();
			}

			// преобразуем в двоичный массив и считываем первые два байта - номер версии сериализации.
			// если версия не совпадает - генерируем исключение.

			byte[] inputByteArr = Convert.FromBase64String(s);
			// The first two bytes are the format version written by TToString; any other version
			// is rejected rather than guessed at. A string shorter than two bytes makes ToUInt16
			// throw.
			ushort version = BitConverter.ToUInt16(inputByteArr, 0);
			if (version != m_Version) {
				throw new UserPropsConvertException();
			}

			// в зависимости от версии - десериализуем объект

			UnitTypeVisualLimitProps largeUnitTypeVisualLimitProps = null;

			// без первых двух байт
			byte[] inputObjectByteArr = new byte[inputByteArr.Length - 2];
			Array.Copy(inputByteArr, 2, inputObjectByteArr, 0, inputObjectByteArr.Length);
			
			BinaryFormatter bf = new BinaryFormatter();
			// The binder restricts deserialization to the types listed in VisualLimitPropsBinder,
			// so stored data that names any other type throws SerializationException.
			bf.Binder = new VisualLimitPropsBinder();
			using (MemoryStream ms = new MemoryStream(inputObjectByteArr)) {
				largeUnitTypeVisualLimitProps = (UnitTypeVisualLimitProps)bf.Deserialize(ms);
			}

			return largeUnitTypeVisualLimitProps;
		}

		/// <summary>
		/// Допускает при десериализации только типы, из которых состоят настройки границ визуализации.
		/// </summary>
		private sealed class VisualLimitPropsBinder : SerializationBinder {
			/// <summary>
			/// Exactly the types a serialized UnitTypeVisualLimitProps graph contains: the holder,
			/// its dictionary, the dictionary's stored pairs and the default int comparer. Adding a
			/// field of a new type to the holder requires adding that type here, or reading fails.
			/// </summary>
			static readonly Type[] s_AllowedTypes = new Type[] {
				typeof(UnitTypeVisualLimitProps),
				typeof(UnitTypeVisualLimitProps.UnitTypeVisualLimitProp),
				typeof(Dictionary<int, UnitTypeVisualLimitProps.UnitTypeVisualLimitProp>),
				typeof(KeyValuePair<int, UnitTypeVisualLimitProps.UnitTypeVisualLimitProp>),
				typeof(KeyValuePair<int, UnitTypeVisualLimitProps.UnitTypeVisualLimitProp>[]),
				EqualityComparer<int>.Default.GetType()
			};

			public override Type BindToType(string assemblyName, string typeName) {
				// The assembly version is dropped and only the simple name kept, so data written
				// by another build of the same assembly still binds.
				string simpleAssemblyName = new AssemblyName(assemblyName).Name;
				Type type = Type.GetType(typeName + ", " + simpleAssemblyName, false);
				if (type == null || Array.IndexOf(s_AllowedTypes, type) < 0) {
					throw new SerializationException(String.Format("Type '{0}' is not allowed.", typeName));
				}

				return type;
			}
		}
	}
}
