/*
 * Holds the start properties behind IDtvo_Init. The setters stage the language and the two
 * property streams in change-tracking values, and Commit accepts all three together. Commit first
 * raises BeforeUpdate tagged InitProp, and a CancelReason set by a handler is thrown before
 * anything is accepted. Once the values are accepted, AfterUpdate follows; the state controller
 * relies on it to activate the control. Two PropSettingsStorage objects, one for user and one for
 * view properties, can be swapped by internal setters, and internal events forward to the streams'
 * own change events.
 */
using System;
using System.IO;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.DeviceTrendView.Model
{
    /// <summary>
    /// Start properties of the trend view: the language, the property streams, and the storages
    /// the views keep their user and view properties in.
    /// </summary>
    internal sealed class DtvoInitPropModel : IDtvo_Init, IDtvo_Update, IDtvo_UpdateEvents
    {
        /// <summary>
        /// One storage per view. It is serialized whole into the user or the view property stream.
        /// </summary>
        [Serializable]
        internal sealed class PropSettingsStorage
        {
            /// <summary>
            /// Each wrapper is created with the object, so the getters below never see a missing
            /// wrapper. The two parameter-dependence views use UnsafeNativeMethods.IStorage, while
            /// the two track views use SysaBex.IStorage.
            /// </summary>
            private readonly StorageWrapper<UnsafeNativeMethods.IStorage> m_ParameterDependenceFromTimeViewStorage = new StorageWrapper<UnsafeNativeMethods.IStorage>();
            private readonly StorageWrapper<UnsafeNativeMethods.IStorage> m_ParameterDependenceFromFreqViewStorage = new StorageWrapper<UnsafeNativeMethods.IStorage>();
            private readonly StorageWrapper<SysaBex.IStorage> m_StationaryTrackViewStorage = new StorageWrapper<SysaBex.IStorage>();
            private readonly StorageWrapper<SysaBex.IStorage> m_DynamicTrackViewStorage = new StorageWrapper<SysaBex.IStorage>();

            /// <summary>
            /// Getters only: this class offers no way to put another storage into a view's slot.
            /// </summary>
            public UnsafeNativeMethods.IStorage ParameterDependenceFromTimeViewStorage
            {
                get { return m_ParameterDependenceFromTimeViewStorage.Storage; }
            }

            public UnsafeNativeMethods.IStorage ParameterDependenceFromFreqViewStorage
            {
                get { return m_ParameterDependenceFromFreqViewStorage.Storage; }
            }

            public SysaBex.IStorage StationaryTrackViewStorage
            {
                get { return m_StationaryTrackViewStorage.Storage; }
            }

            public SysaBex.IStorage DynamicTrackViewStorage
            {
                get { return m_DynamicTrackViewStorage.Storage; }
            }
        }

        /// <summary>
        /// Not readonly, because SetUserPropStorage and SetViewPropStorage replace the whole
        /// object; code still holding the old object keeps reading the old storages.
        /// </summary>
        private PropSettingsStorage m_UserPropStorage = new PropSettingsStorage();
        private PropSettingsStorage m_ViewPropStorage = new PropSettingsStorage();

        /// <summary>
        /// Language is 1049 until another value is set and committed.
        /// </summary>
        private readonly ChangeTrackingValue<ushort> m_Language = new ChangeTrackingValue<ushort>(1049);
        private readonly ChangeTrackingValue<Stream> m_UserPropStream = new ChangeTrackingValue<Stream>();
        private readonly ChangeTrackingValue<Stream> m_ViewPropStream = new ChangeTrackingValue<Stream>();

        #region IDtvo_Init

        /// <summary>
        /// The getter reads through the internal Language property, and the setter writes only into
        /// the tracked value that Commit accepts.
        /// </summary>
        ushort IDtvo_Init.Language
        {
            get { return Language; }
            set { m_Language.Value = value; }
        }

        Stream IDtvo_Init.UserPropStream
        {
            get { return UserPropStream; }
            set { m_UserPropStream.Value = value; }
        }

        Stream IDtvo_Init.ViewPropStream
        {
            get { return ViewPropStream; }
            set { m_ViewPropStream.Value = value; }
        }

        #endregion

        #region IDtvo_Update

        /// <summary>
        /// A refusal from BeforeUpdate leaves every value as it was; AfterUpdate follows the
        /// accepted values.
        /// </summary>
        void IDtvo_Update.Commit()
        {
            // Runs before any AcceptChanges call, so a refusal throws with nothing accepted. With
            // no BeforeUpdate subscriber, nothing can refuse.
            OnBeforeUpdate();

            // The three accepts run back to back, so AfterUpdate sees the language and both
            // streams from the same Commit.
            m_Language.AcceptChanges();
            m_UserPropStream.AcceptChanges();
            m_ViewPropStream.AcceptChanges();

            // Reached only when BeforeUpdate did not throw.
            OnAfterUpdate();
        }

        #endregion

        #region IDtvo_UpdateEvents

        public event EventHandler<CancelUpdateEventArgs> BeforeUpdate;

        public event EventHandler<UpdateEventArgs> AfterUpdate;

        private void OnBeforeUpdate()
        {
            // Copying to a local keeps the null check and the call on the same handler list.
            EventHandler<CancelUpdateEventArgs> handlers = BeforeUpdate;
            if (handlers != null)
            {
                // All subscribers share one args object, so a later handler can overwrite or clear
                // an earlier one's CancelReason; only the value left after the last handler
                // counts.
                CancelUpdateEventArgs e = new CancelUpdateEventArgs(DtvoModelType.InitProp);
                handlers(this, e);
                // The exception reaches Commit's caller. For example, a second Commit after the
                // state controller has initialized throws DtvAlreadyInitException.
                if (e.CancelReason != null)
                    throw e.CancelReason;
            }
        }

        private void OnAfterUpdate()
        {
            EventHandler<UpdateEventArgs> handlers = AfterUpdate;
            // Each raise gets a new args object tagged InitProp.
            if (handlers != null)
                handlers(this, new UpdateEventArgs(DtvoModelType.InitProp));
        }

        #endregion

        #region Internal members

        internal ushort Language
        {
            get { return m_Language.Value; }
        }

        internal Stream UserPropStream
        {
            get { return m_UserPropStream.Value; }
        }

        internal Stream ViewPropStream
        {
            get { return m_ViewPropStream.Value; }
        }

        internal PropSettingsStorage UserPropStorage
        {
            get { return m_UserPropStorage; }
        }

        internal PropSettingsStorage ViewPropStorage
        {
            get { return m_ViewPropStorage; }
        }

        /// <summary>
        /// Swaps the storage at once, with no Commit and no event.
        /// </summary>
        internal void SetUserPropStorage(PropSettingsStorage storage)
        {
            m_UserPropStorage = storage;
        }

        internal void SetViewPropStorage(PropSettingsStorage storage)
        {
            m_ViewPropStorage = storage;
        }

        /// <summary>
        /// The custom accessors pass subscriptions straight to the tracked stream value, so this
        /// model keeps no handler list of its own.
        /// </summary>
        internal event EventHandler<ValueChangedEventArgs<Stream>> UserPropStreamChanged
        {
            add { m_UserPropStream.ValueChanged += value; }
            remove { m_UserPropStream.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<Stream>> ViewPropStreamChanged
        {
            add { m_ViewPropStream.ValueChanged += value; }
            remove { m_ViewPropStream.ValueChanged -= value; }
        }

        #endregion
    }
}
