using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace Zenledor.VDE {
	/// <summary>
	/// Универсальный механизм хранения объектов - в настройках приложения, в базе данных.
	/// UserPropsForDatabase - основной механизм хранения-вывода объектов - поддерживает стандартные для .NET механизмы
	/// сериализации (IXmlSerializable - XmlSerializer) и абстрактный механизм сериализации-десериализации T (T -> String, T <- String)
	/// абстрактный класс-сделает объекты, наследующие его сериализуемыми в контексте механизма XmlSerializer для считывания-вывода объектов из базы данных.
	/// </summary>
	internal abstract class UserPropsForDatabase<T> : IXmlSerializable {
		private readonly string m_XmlSectionName;
		protected T m_Data;

		/// <summary>
		/// Clear runs from the base constructor, before the derived constructor body, so overrides
		/// must not rely on fields the derived class sets.
		/// </summary>
		protected UserPropsForDatabase(string userPropSectionName) {
			m_XmlSectionName = userPropSectionName;
			Clear();
		}

		protected abstract string TToString(T item);

		protected abstract T TFromString(string s);

		public T Data {
			get { return m_Data; }
			set { m_Data = value; }
		}

		public abstract void Clear();

		#region Сохранение данных в базу данных

		XmlSchema IXmlSerializable.GetSchema() {
			return null;
		}

		// Десериализация из базы данных - содержимое элемента преобразуется в T.

		void IXmlSerializable.ReadXml(XmlReader r) {
			// Skips whitespace and declarations so the reader is positioned on the element itself
			// before its content is read.
			r.MoveToContent();

			if (r.NodeType != XmlNodeType.Element) {
				throw new System.Xml.XmlException(String.Format("'{0}' node expected", m_XmlSectionName));
			}

			string s = r.ReadElementContentAsString();
			// Whatever exception TFromString throws on bad content propagates out of XML
			// deserialization.
			m_Data = TFromString(s);
		}

		// Сериализация в базу данных - m_Data записывается в элемент с именем m_XmlSectionName.

		void IXmlSerializable.WriteXml(XmlWriter w) {
			w.WriteStartElement(m_XmlSectionName);
			w.WriteString(TToString(m_Data));
			w.WriteEndElement();
		}

		#endregion
	}

	internal class BinaryUserPropsForDatabase : UserPropsForDatabase<Byte[]> {
		public BinaryUserPropsForDatabase(string userPropSectionName) : base(userPropSectionName) { }

		protected override string TToString(byte[] item) {
			return Convert.ToBase64String(item);
		}

		protected override byte[] TFromString(string s) {
			return Convert.FromBase64String(s);
		}

		public override void Clear() {
			// Resizing a null array to zero yields an empty array, so after construction Data is
			// never null.
			Array.Resize(ref m_Data, 0);
		}
	}

	internal class DateTimeUserPropsForDatabase : UserPropsForDatabase<DateTime> {
		public DateTimeUserPropsForDatabase(string userPropSectionName) : base(userPropSectionName) { }

		protected override string TToString(DateTime item) {
			// Fixed round-trip style format with seven fractional digits, e.g.
			// 2000-01-02T03:04:05.0000000, so no tick precision is lost; no time zone is written.
			return item.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffff");
		}

		protected override DateTime TFromString(string s) {
			return Convert.ToDateTime(s);
		}

		public override void Clear() {
			m_Data = DateTime.MinValue;
		}
	}
}
