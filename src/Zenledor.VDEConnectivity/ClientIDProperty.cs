using System;

namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// Информация о кодах клиентской программы.
	/// </summary>
    /// <CreatedDate>07.04.2008</CreatedDate>
	/// <OR>3428-00-009.010.003</OR>
	[Serializable]
	public class ClientIDProperty
	{
		/// <summary>
		/// Идентификатор клиентской программы.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private readonly Guid m_ID = Guid.Empty;

		/// <summary>
		/// Клиентская программа работает в зашифрованном коде или нет.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private readonly bool m_IsSecure = false;

		/// <summary>
		/// Клиентская программа работает в локальном режиме или нет.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private readonly bool m_IsLocalIP = false;

		/// <summary>
		/// Признак необходимости проверки доступа клиентской программы.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private readonly bool m_MustCheckLocal = false;

        /// <summary>
        /// Метод создает экземпляр хранилища информации о клиентской программе.
        /// </summary>
        /// <param name="id">Уникальным идентификатор клиентской программы.</param>
        /// <param name="isSecure">Клиентская программа работает в зашифрованном коде или нет.</param>
        /// <param name="isLocalIP">Клиентская программа работает в локальном режиме или нет.</param>
        /// <param name="mustCheckLocal">Признак необходимости проверки доступа клиентской программы.</param>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
        public ClientIDProperty(Guid id, bool isSecure, bool isLocalIP, bool mustCheckLocal)
		{
			// All four fields are readonly and this constructor assigns every one of them. Their
			// Guid.Empty and false initialisers never survive, and an instance cannot change after
			// construction. To carry other values, create a new ClientIDProperty.
			m_ID             = id;
			m_IsSecure       = isSecure;
			m_IsLocalIP      = isLocalIP;
			m_MustCheckLocal = mustCheckLocal;
		} // End ClientIDProperty(...)

		// Implementing properties to watch the identifier and other information
		// stored in the class.

		/// <summary>
		/// Идентификатор клиентской программы.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public Guid ID
		{
			// Read-only view of the value fixed in the constructor. There is no setter, so code
			// that receives this object, including a serialized copy, cannot change the
			// identifier.
			get { return m_ID; }
		} // End ID

		/// <summary>
		/// Работает ли идентифицируемая программа в зашифрованном режиме.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public bool IsSecure
		{
			// Fixed at construction like the other flags. Changing the mode means building a new
			// instance.
			get { return m_IsSecure; }
		} // End IsSecure

		/// <summary>
		/// Работает ли идентифицируемая программа в локальном режиме (true) или нет (false).
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public bool IsLocalIP
		{
			// Reports only what the creator passed in. This class does no address check of its
			// own.
			get { return m_IsLocalIP; }
		} // End IsLocalIP

        /// <summary>
        /// Признак необходимости проверки доступа клиентской программы.
        /// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
        public bool MustCheckLocal
        {
            // Kept separate from IsLocalIP, so any combination of the two flags is possible. The
            // class does not tie one flag to the other.
            get { return m_MustCheckLocal; }
        } // End MustCheckLocal
	} // End ClientIDProperty
} // End namespace
