using System;
using System.IO;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Represents a base domain object.
	/// </summary>
	[Serializable()]
	public class BaseDO
	{
		/// <summary>
		/// A fresh identifier is generated per instance; ForReadFromStream overwrites it so a
		/// round-tripped object keeps its identity.
		/// </summary>
		private Guid m_DOIdentifier = Guid.NewGuid();

		/// <summary>
		/// Indicates whether this object is to be deleted.
		/// </summary>
		private bool m_IsToDelete;

		/// <summary>
		/// Indicates whether at least one field is changed in object.
		/// </summary>
		protected bool m_IsChanged;

		/// <summary>
		/// Indicates whether at least one field is changed in object or in subobject.
		/// </summary>
		protected bool m_IsGlobalChanged;

		#region Interface

		/// <summary>
		/// True if this object is to be deleted.
		/// </summary>
		public bool IsToDelete
		{
			get { return m_IsToDelete; }
			set
			{
				// Only a real transition marks the object dirty, so assigning the current value
				// leaves the change flags untouched.
				if (value != m_IsToDelete)
				{
					m_IsChanged = true;
					m_IsGlobalChanged = true;
				}
				m_IsToDelete = value;
			}
		}

		/// <summary>
		/// True if this object is changed.
		/// </summary>
		public virtual bool IsChanged
		{
			get
			{
				return m_IsChanged;
			}
		}

		/// <summary>
		/// Resets the changed indicator.
		/// </summary>
		public virtual void ResetChanges()
		{
			// Clears only this object's flags; derived classes that fold in their properties'
			// state still report those until the properties are reset themselves.
			m_IsChanged = false;
			m_IsGlobalChanged = false;
		}

		/// <summary>
		/// True if this object is globally changed.
		/// </summary>
		public virtual bool IsGlobalChanged
		{
			get
			{
				return m_IsGlobalChanged;
			}
		}

		/// <summary>
		/// Gets the domain object identifier
		/// </summary>
		public Guid DOIdentifier
		{
			get
			{
				return m_DOIdentifier;
			}
		}

		#endregion

		#region Internal

		/// <summary>
		/// Reads the base indetifier from the given stream.
		/// </summary>
		/// <param name="br">the given stream</param>
		protected void ForReadFromStream(BinaryReader br)
		{
			// Field order must match ForWriteToStream exactly: three booleans, then the identifier
			// as a string.
			m_IsToDelete = br.ReadBoolean();
			m_IsChanged = br.ReadBoolean();
			m_IsGlobalChanged = br.ReadBoolean();
			m_DOIdentifier = new Guid(br.ReadString());
		}

		/// <summary>
		/// Writes the base indetifier to the given stream.
		/// </summary>
		/// <param name="bw">the given stream</param>
		protected void ForWriteToStream(BinaryWriter bw)
		{
			bw.Write(m_IsToDelete);
			bw.Write(m_IsChanged);
			bw.Write(m_IsGlobalChanged);
			// The identifier is written as text and parsed back with the Guid string constructor
			// on read.
			bw.Write(m_DOIdentifier.ToString());
			//prevent serialization error.
			m_DOIdentifier = new Guid(m_DOIdentifier.ToString());
		}
		#endregion
	}
}
