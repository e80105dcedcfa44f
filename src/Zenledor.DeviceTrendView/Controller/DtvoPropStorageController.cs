using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Zenledor.DeviceTrendView.Model;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.DeviceTrendView.Controller
{
    /// <summary>
    /// Saves the views' properties into the start model's storages and writes those storages to a
    /// stream; loading reads the storages back and hands them to the views. Only the main view
    /// (the trends against time) is saved this way; the dialogs read their storages when they open.
    /// </summary>
    internal class DtvoPropStorageController : IDtvo_PropStorage
    {
        private readonly DtvoInitPropModel m_InitPropModel;
        private readonly IEnumerable<IDtvo_View> m_Views;

        public DtvoPropStorageController(DtvoInitPropModel initPropModel, IEnumerable<IDtvo_View> views)
        {
            m_InitPropModel = initPropModel;
            m_Views = views;

            m_InitPropModel.UserPropStreamChanged += InitPropModel_UserPropStreamChanged;
            m_InitPropModel.ViewPropStreamChanged += InitPropModel_ViewPropStreamChanged;
        }

        void IDtvo_PropStorage.SaveUserProp(Stream stream)
        {
            foreach (IDtvo_View view in m_Views)
            {
                if (view.ViewType == DtvoView.ParameterDependenceFromTimeView)
                    view.SaveUserProp(m_InitPropModel.UserPropStorage.ParameterDependenceFromTimeViewStorage);
            }

            SaveStorageToStream(stream, m_InitPropModel.UserPropStorage);
        }

        void IDtvo_PropStorage.LoadUserProp(Stream stream)
        {
            m_InitPropModel.SetUserPropStorage(LoadStorageFromStream(stream) ?? new DtvoInitPropModel.PropSettingsStorage());

            foreach (IDtvo_View view in m_Views)
            {
                if (view.ViewType == DtvoView.ParameterDependenceFromTimeView)
                    view.LoadUserProp(m_InitPropModel.UserPropStorage.ParameterDependenceFromTimeViewStorage);
            }
        }

        void IDtvo_PropStorage.SaveViewProp(Stream stream)
        {
            foreach (IDtvo_View view in m_Views)
            {
                if (view.ViewType == DtvoView.ParameterDependenceFromTimeView)
                    view.SaveViewProp(m_InitPropModel.ViewPropStorage.ParameterDependenceFromTimeViewStorage);
            }

            SaveStorageToStream(stream, m_InitPropModel.ViewPropStorage);
        }

        void IDtvo_PropStorage.LoadViewProp(Stream stream)
        {
            m_InitPropModel.SetViewPropStorage(LoadStorageFromStream(stream) ?? new DtvoInitPropModel.PropSettingsStorage());

            foreach (IDtvo_View view in m_Views)
            {
                if (view.ViewType == DtvoView.ParameterDependenceFromTimeView)
                    view.LoadViewProp(m_InitPropModel.ViewPropStorage.ParameterDependenceFromTimeViewStorage);
            }
        }

        /// <summary>
        /// Writes the storages back into the streams given as start properties, if any.
        /// </summary>
        public void UpdatePropStreams()
        {
            if (m_InitPropModel.UserPropStream != null)
                SaveStorageToStream(m_InitPropModel.UserPropStream, m_InitPropModel.UserPropStorage);
            if (m_InitPropModel.ViewPropStream != null)
                SaveStorageToStream(m_InitPropModel.ViewPropStream, m_InitPropModel.ViewPropStorage);
        }

        /// <summary>
        /// Null for a missing or empty stream, or one that does not hold a storage.
        /// </summary>
        private static DtvoInitPropModel.PropSettingsStorage LoadStorageFromStream(Stream stream)
        {
            if (stream == null || stream.Length == 0)
                return null;

            IFormatter formatter = new BinaryFormatter();
            formatter.Binder = new StorageBinder(typeof(DtvoInitPropModel.PropSettingsStorage));
            try
            {
                stream.Seek(0, SeekOrigin.Begin);
                return formatter.Deserialize(stream) as DtvoInitPropModel.PropSettingsStorage;
            }
            catch (SerializationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Replaces the stream's content with the storage.
        /// </summary>
        private static void SaveStorageToStream(Stream stream, DtvoInitPropModel.PropSettingsStorage storage)
        {
            stream.SetLength(0);
            stream.Seek(0, SeekOrigin.Begin);
            new BinaryFormatter().Serialize(stream, storage);
        }

        /// <summary>
        /// New start streams bring their storages with them; a stream cleared to null keeps the
        /// storages as they are.
        /// </summary>
        private void InitPropModel_UserPropStreamChanged(object sender, ValueChangedEventArgs<Stream> e)
        {
            if (e.NewValue == null)
                return;
            m_InitPropModel.SetUserPropStorage(LoadStorageFromStream(e.NewValue) ?? new DtvoInitPropModel.PropSettingsStorage());
        }

        private void InitPropModel_ViewPropStreamChanged(object sender, ValueChangedEventArgs<Stream> e)
        {
            if (e.NewValue == null)
                return;
            m_InitPropModel.SetViewPropStorage(LoadStorageFromStream(e.NewValue) ?? new DtvoInitPropModel.PropSettingsStorage());
        }
    }
}
