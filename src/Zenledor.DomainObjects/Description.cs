using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Base of the domain objects: identifier, name, order number and comments, and the change
	/// flag. Every property set marks the object changed and raises PropertyChanged (callers
	/// compare before setting when they must not mark it); ResetChangeFlag clears the flag after
	/// a load. After EnableReadOnly a set throws NotSupportedException and leaves the value as it
	/// was.
	/// </summary>
	[Serializable]
	public class Description : ICloneable
	{
		public delegate void PropertyChangedEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Raised after any property of the object is set. Not serialized: the subscribers stay on
		/// their side of the connection, and a clone starts with none.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		private Guid m_Identifier = Guid.Empty;
		private string m_Name = string.Empty;
		private int m_OrderNumer;
		private string m_Comments = string.Empty;
		private bool m_IsChanged;
		private bool m_IsReadOnly;

		public Description()
		{
		}

		public Guid Identifier
		{
			get { return m_Identifier; }
			set { SetValue(ref m_Identifier, value); }
		}

		public string Name
		{
			get { return m_Name; }
			set { SetValue(ref m_Name, value); }
		}

		public int OrderNumer
		{
			get { return m_OrderNumer; }
			set { SetValue(ref m_OrderNumer, value); }
		}

		public string Comments
		{
			get { return m_Comments; }
			set { SetValue(ref m_Comments, value); }
		}

		/// <summary>
		/// True once any property was set since the object was made or since ResetChangeFlag.
		/// </summary>
		public virtual bool IsChanged
		{
			get { return m_IsChanged; }
		}

		public virtual void ResetChangeFlag()
		{
			m_IsChanged = false;
		}

		/// <summary>
		/// Freezes the object: every later property set throws NotSupportedException.
		/// </summary>
		public virtual void EnableReadOnly()
		{
			m_IsReadOnly = true;
		}

		/// <summary>
		/// A deep copy (nested objects, arrays and streams are copied too), with the same change
		/// and read-only state and no PropertyChanged subscribers.
		/// </summary>
		public virtual object Clone()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(stream, this);
				stream.Position = 0;
				return formatter.Deserialize(stream);
			}
		}

		/// <summary>
		/// One property as an XML element line: &lt;property name = "name"&gt;value&lt;/property&gt;.
		/// </summary>
		public static string PropertyToXml(string name, string value)
		{
			return "<property name = \"" + name + "\">" + SecurityElement.Escape(value) + "</property>\n";
		}

		/// <summary>
		/// Sets a field of a property: fails on a read-only object, else stores the value, marks
		/// the object changed and raises PropertyChanged.
		/// </summary>
		protected void SetValue<T>(ref T field, T value)
		{
			if (m_IsReadOnly)
			{
				throw new NotSupportedException("The object is read-only.");
			}
			field = value;
			OnPropertyChanged();
		}

		/// <summary>
		/// Marks the object changed and raises PropertyChanged.
		/// </summary>
		protected void OnPropertyChanged()
		{
			m_IsChanged = true;
			if (PropertyChanged != null)
			{
				PropertyChanged(this, EventArgs.Empty);
			}
		}
	}
}
