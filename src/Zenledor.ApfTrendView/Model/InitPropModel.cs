/*
 * Holds the start-up properties of one model: a language value and two streams, one for user
 * properties and one for view properties, each kept in a change-tracking wrapper, plus two holders
 * of storage handles for the main and additional views. Callers set the values through
 * IApftvo_Init and then call Commit. Commit raises BeforeUpdate, where a handler can cancel by
 * supplying an exception, then calls AcceptChanges on all three tracked values, then raises
 * AfterUpdate. The storage holders can be swapped through IApftvo_InitPropSettingsStorage and read
 * through internal properties, and stream change notifications pass straight through from the
 * tracked values.
 */
using System;
using Zenledor.ApfTrendView.Tools;
using SysaBex;

using IO = System.IO;
using Runtime_Serialization = System.Runtime.Serialization;


namespace Zenledor.ApfTrendView.Model
{
    internal sealed class InitPropModel :
        IApftvo_InitPropSettingsStorage,
        IApftvo_Init,
        IApftvo_Update,
        IApftvo_UpdateEvents
    {
        #region event BeforeUpdate

        /// <summary>
        /// Backing delegate for BeforeUpdate; it is only changed inside the synchronized add and
        /// remove accessors.
        /// </summary>
        private EventHandler<CancelUpdateEventArgs> m_BeforeUpdate;


        public event EventHandler<CancelUpdateEventArgs> BeforeUpdate
        {
            // Synchronized makes each accessor lock on this instance, so concurrent subscribe and
            // unsubscribe calls cannot lose a handler while the delegate is combined or removed.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_BeforeUpdate += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_BeforeUpdate -= value; }
        }


        /// <summary>
        /// Copies the delegate into a local first, so a handler removed on another thread between
        /// the null test and the call cannot cause a call through null.
        /// </summary>
        private void OnBeforeUpdate()
        {
            EventHandler<CancelUpdateEventArgs> onBeforeUpdate = m_BeforeUpdate;

            if (onBeforeUpdate != null)
            {
                // Every handler receives the same args object, so a later handler sees, and can
                // overwrite or clear, a CancelReason set by an earlier one.
                CancelUpdateEventArgs e = new CancelUpdateEventArgs(ApftvoModelType.InitProp);
                onBeforeUpdate(this, e);
                // The last CancelReason left on the args is thrown, which ends Commit before any
                // AcceptChanges call, so the pending values are not accepted.
                if (e.CancelReason != null)
                    throw e.CancelReason;
            }
        }

        #endregion

        #region event AfterUpdate

        private EventHandler<UpdateEventArgs> m_AfterUpdate;


        public event EventHandler<UpdateEventArgs> AfterUpdate
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_AfterUpdate += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_AfterUpdate -= value; }
        }


        /// <summary>
        /// Offers no cancellation; it runs only after all three tracked values have been accepted.
        /// </summary>
        private void OnAfterUpdate()
        {
            EventHandler<UpdateEventArgs> onAfterUpdate = m_AfterUpdate;

            if (onAfterUpdate != null)
                onAfterUpdate(this, new UpdateEventArgs(ApftvoModelType.InitProp));
        }

        #endregion

        #region class PropSettingsStorage

        /// <summary>
        /// Serializable holder for the main view's user, screen and printer storages, plus a nested
        /// PropSettingsStorage for the additional views; the properties unwrap the storages held in
        /// the wrappers.
        /// </summary>
        [Serializable]
        internal sealed class UserPropSettingsStorage
        {
            public UnsafeNativeMethods.IStorage MainViewUserPropStorage
            {
                get
                {
                    // Returns the wrapped storage, or null when the wrapper holds none.
                    if (m_MainViewUserPropStorage.Storage == null)
                        return null;
                    return m_MainViewUserPropStorage.Storage;
                }
            }

            public UnsafeNativeMethods.IStorage MainViewScreenUserPropStorage
            {
                get
                {
                    if (m_MainViewScreenUserPropStorage.Storage == null)
                        return null;
                    return m_MainViewScreenUserPropStorage.Storage;
                }
            }

            public UnsafeNativeMethods.IStorage MainViewPrinterUserPropStorage
            {
                get
                {
                    if (m_MainViewPrinterUserPropStorage.Storage == null)
                        return null;
                    return m_MainViewPrinterUserPropStorage.Storage;
                }
            }

            /// <summary>
            /// The next three properties are passed through to the shared additional-view holder,
            /// so they return null whenever that holder's wrapper is empty.
            /// </summary>
            public UnsafeNativeMethods.IStorage ParameterDependenceFromFreqViewStorage
            {
                get { return m_AdditionalViewStorage.ParameterDependenceFromFreqViewStorage; }
            }

            public SysaBex.IStorage StationaryTrackViewStorage
            {
                get { return m_AdditionalViewStorage.StationaryTrackViewStorage; }
            }

            public SysaBex.IStorage DynamicTrackViewStorage
            {
                get { return m_AdditionalViewStorage.DynamicTrackViewStorage; }
            }

            /// <summary>
            /// The wrappers are created by field initializers and are readonly, so these fields
            /// themselves are never null; only the Storage they hold may be.
            /// </summary>
            private readonly StorageWrapper<UnsafeNativeMethods.IStorage> m_MainViewUserPropStorage = new StorageWrapper<UnsafeNativeMethods.IStorage>();
            private readonly StorageWrapper<UnsafeNativeMethods.IStorage> m_MainViewScreenUserPropStorage = new StorageWrapper<UnsafeNativeMethods.IStorage>();
            private readonly StorageWrapper<UnsafeNativeMethods.IStorage> m_MainViewPrinterUserPropStorage = new StorageWrapper<UnsafeNativeMethods.IStorage>();
            private readonly PropSettingsStorage m_AdditionalViewStorage = new PropSettingsStorage();
        }

        /// <summary>
        /// Same layout as UserPropSettingsStorage, but it holds only the screen and printer
        /// storages of the main view.
        /// </summary>
        [Serializable]
        internal sealed class ViewPropSettingsStorage
        {
            public UnsafeNativeMethods.IStorage MainViewScreenViewPropStorage
            {
                get
                {
                    if (m_MainViewScreenViewPropStorage.Storage == null)
                        return null;
                    return m_MainViewScreenViewPropStorage.Storage;
                }
            }

            public UnsafeNativeMethods.IStorage MainViewPrinterViewPropStorage
            {
                get
                {
                    if (m_MainViewPrinterViewPropStorage.Storage == null)
                        return null;
                    return m_MainViewPrinterViewPropStorage.Storage;
                }
            }

            public UnsafeNativeMethods.IStorage ParameterDependenceFromFreqViewStorage
            {
                get { return m_AdditionalViewStorage.ParameterDependenceFromFreqViewStorage; }
            }

            public SysaBex.IStorage StationaryTrackViewStorage
            {
                get { return m_AdditionalViewStorage.StationaryTrackViewStorage; }
            }

            public SysaBex.IStorage DynamicTrackViewStorage
            {
                get { return m_AdditionalViewStorage.DynamicTrackViewStorage; }
            }

            private readonly StorageWrapper<UnsafeNativeMethods.IStorage> m_MainViewScreenViewPropStorage = new StorageWrapper<UnsafeNativeMethods.IStorage>();
            private readonly StorageWrapper<UnsafeNativeMethods.IStorage> m_MainViewPrinterViewPropStorage = new StorageWrapper<UnsafeNativeMethods.IStorage>();
            private readonly PropSettingsStorage m_AdditionalViewStorage = new PropSettingsStorage();
        }

        /// <summary>
        /// Holder for the additional views' storages; one uses UnsafeNativeMethods.IStorage and two
        /// use SysaBex.IStorage, so callers must expect the matching interface type.
        /// </summary>
        [Serializable]
        internal class PropSettingsStorage
        {
            public UnsafeNativeMethods.IStorage ParameterDependenceFromFreqViewStorage
            {
                get
                {
                    // Guards against a null wrapper before reading Storage, returning null in that
                    // case.
                    if (m_ParameterDependenceFromFreqViewStorage == null)
                        return null;
                    return m_ParameterDependenceFromFreqViewStorage.Storage;
                }
            }

            public SysaBex.IStorage StationaryTrackViewStorage
            {
                get
                {
                    if (m_StationaryTrackViewStorage == null)
                        return null;
                    return m_StationaryTrackViewStorage.Storage;
                }
            }

            public SysaBex.IStorage DynamicTrackViewStorage
            {
                get
                {
                    if (m_DynamicTrackViewStorage == null)
                        return null;
                    return m_DynamicTrackViewStorage.Storage;
                }
            }

            private readonly StorageWrapper<UnsafeNativeMethods.IStorage> m_ParameterDependenceFromFreqViewStorage = new StorageWrapper<UnsafeNativeMethods.IStorage>();
            private readonly StorageWrapper<SysaBex.IStorage> m_StationaryTrackViewStorage = new StorageWrapper<SysaBex.IStorage>();
            private readonly StorageWrapper<SysaBex.IStorage> m_DynamicTrackViewStorage = new StorageWrapper<SysaBex.IStorage>();
        }

        #endregion

        #region InitPropModel

        /// <summary>
        /// Not readonly, unlike the tracked values below, because the
        /// IApftvo_InitPropSettingsStorage setters replace these holders.
        /// </summary>
        private UserPropSettingsStorage m_UserPropStorage = new UserPropSettingsStorage();
        private ViewPropSettingsStorage m_ViewPropStorage = new ViewPropSettingsStorage();

        /// <summary>
        /// The language starts at 1049 until a caller sets it through IApftvo_Init.
        /// </summary>
        private readonly ChangeTrackingValue<ushort> m_Language = new ChangeTrackingValue<ushort>(1049);
        /// <summary>
        /// The streams start with no value given, holding whatever ChangeTrackingValue uses by
        /// default.
        /// </summary>
        private readonly ChangeTrackingValue<System.IO.Stream> m_UserPropStream = new ChangeTrackingValue<System.IO.Stream>();
        private readonly ChangeTrackingValue<System.IO.Stream> m_ViewPropStream = new ChangeTrackingValue<System.IO.Stream>();

        public InitPropModel()
        {
        }

        /// <summary>
        /// Stores the caller's holder by reference and does not check for null, so a null passed
        /// here is what UserPropStorage later returns.
        /// </summary>
        void IApftvo_InitPropSettingsStorage.SetUserPropStorage(InitPropModel.UserPropSettingsStorage storage)
        {
            m_UserPropStorage = storage;
        }

        void IApftvo_InitPropSettingsStorage.SetViewPropStorage(InitPropModel.ViewPropSettingsStorage storage)
        {
            m_ViewPropStorage = storage;
        }

        internal UserPropSettingsStorage UserPropStorage
        {
            get { return m_UserPropStorage; }
        }

        internal ViewPropSettingsStorage ViewPropStorage
        {
            get { return m_ViewPropStorage; }
        }

        ushort IApftvo_Init.Language
        {
            // Reads through the internal Language property, while the setter writes to the tracked
            // value; whether a read before Commit sees the pending value depends on
            // ChangeTrackingValue.
            get { return Language; }
            set { m_Language.Value = value; }
        }

        IO.Stream IApftvo_Init.UserPropStream
        {
            get { return m_UserPropStream.Value; }
            set { m_UserPropStream.Value = value; }
        }

        IO.Stream IApftvo_Init.ViewPropStream
        {
            get { return m_ViewPropStream.Value; }
            set { m_ViewPropStream.Value = value; }
        }

        /// <summary>
        /// The order matters: BeforeUpdate runs first so that a cancellation, or any handler
        /// exception, leaves all three values unaccepted, and AfterUpdate runs only once every
        /// value has been accepted.
        /// </summary>
        void IApftvo_Update.Commit()
        {
            OnBeforeUpdate();

            m_Language.AcceptChanges();
            m_UserPropStream.AcceptChanges();
            m_ViewPropStream.AcceptChanges();

            OnAfterUpdate();
        }


        /// <summary>
        /// Subscriptions are forwarded directly to the tracked stream's ValueChanged, so handlers
        /// live on that object, and these accessors are not synchronized, unlike those of the
        /// update events.
        /// </summary>
        internal event EventHandler<ValueChangedEventArgs<IO.Stream>> UserPropStreamChanged
        {
            add { m_UserPropStream.ValueChanged += value; }
            remove { m_UserPropStream.ValueChanged -= value; }
        }


        internal event EventHandler<ValueChangedEventArgs<IO.Stream>> ViewPropStreamChanged
        {
            add { m_ViewPropStream.ValueChanged += value; }
            remove { m_ViewPropStream.ValueChanged -= value; }
        }


        /// <summary>
        /// Exposes the language for reading only; it can be set only through the explicit
        /// IApftvo_Init implementation.
        /// </summary>
        internal ushort Language
        {
            get { return m_Language.Value; }
        }

        #endregion
    }
}
