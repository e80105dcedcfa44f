/*
 * Moves the views' display settings to and from streams by binary serialization of storage objects
 * held in the model. On save, each matching view first writes its current settings into the
 * model's storage objects, and then the whole storage is serialized into the stream. On load, a
 * storage is deserialized and installed in the model first, and its parts are then handed back to
 * the views. User settings and view settings are separate storages in separate streams. The
 * model's stream-changed events also reload the matching storage.
 */
using System;
using System.Collections.Generic;
using Zenledor.ApfTrendView.Model;

using Runtime_Serialization = System.Runtime.Serialization;
using Runtime_Serialization_Formatter_Binary = System.Runtime.Serialization.Formatters.Binary;
using IO = System.IO;
using Zenledor.ApfTrendView.Tools;


namespace Zenledor.ApfTrendView.Controller
{
    internal class PropStorageController :
        IApftvo_PropStorage
    {
        private readonly InitPropModel m_InitPropModel;
        private readonly IEnumerable<IApftvo_View> m_Views;


        /// <summary>
        /// Subscribing here means any stream change made on the model after construction reloads
        /// the matching storage.
        /// </summary>
        public PropStorageController(InitPropModel initPropModel, IEnumerable<IApftvo_View> views)
        {
            m_InitPropModel = initPropModel;
            m_Views = views;

            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            m_InitPropModel.UserPropStreamChanged += InitPropModel_UserPropStreamChanged;
            m_InitPropModel.ViewPropStreamChanged += InitPropModel_ViewPropStreamChanged;
        }

        /// <summary>
        /// Views fill the storage before it is serialized; swapping the two steps would write the
        /// settings as they stood before this call. Only views of the time-dependence type take
        /// part, each writing three parts: general, screen and printer user settings.
        /// </summary>
        void IApftvo_PropStorage.SaveUserProp(IO.Stream stream)
        {
            // Выполняем заполнение объектов хранения
            foreach (IApftvo_View view in m_Views)
            {
                switch (view.ViewType)
                {
                    case ApftvoView.ParameterDependenceFromTimeView:
                        view.SaveUserProp(m_InitPropModel.UserPropStorage.MainViewUserPropStorage);
                        view.SaveScreenUserProp(m_InitPropModel.UserPropStorage.MainViewScreenUserPropStorage);
                        view.SavePrinterUserProp(m_InitPropModel.UserPropStorage.MainViewPrinterUserPropStorage);
                        break;
                }
            }

            // Сохраняем объект хранения в поток
            SavePropSettingsStorageToStream(stream, m_InitPropModel.UserPropStorage);
        }

        /// <summary>
        /// The storage is replaced before the loop so views read the freshly loaded parts. If the
        /// stream is null, empty or fails to deserialize, a newly constructed storage is installed
        /// instead and the views load from it.
        /// </summary>
        void IApftvo_PropStorage.LoadUserProp(IO.Stream stream)
        {
            IApftvo_InitPropSettingsStorage modelObject = m_InitPropModel;
            modelObject.SetUserPropStorage(
                (InitPropModel.UserPropSettingsStorage)LoadPropSettingsStorageFromStream(stream) ??
                new InitPropModel.UserPropSettingsStorage());

            // Загружаем объекты хранения из потока
            foreach (IApftvo_View view in m_Views)
            {
                switch (view.ViewType)
                {
                    case ApftvoView.ParameterDependenceFromTimeView:
                        view.LoadUserProp(m_InitPropModel.UserPropStorage.MainViewUserPropStorage);
                        view.LoadScreenUserProp(m_InitPropModel.UserPropStorage.MainViewScreenUserPropStorage);
                        view.LoadPrinterUserProp(m_InitPropModel.UserPropStorage.MainViewPrinterUserPropStorage);
                        break;
                }
            }
        }

        /// <summary>
        /// Follows the user-settings save but covers only two parts, screen and printer view
        /// settings, with no general part.
        /// </summary>
        void IApftvo_PropStorage.SaveViewProp(IO.Stream stream)
        {
            // Выполняем заполнение объектов хранения
            foreach (IApftvo_View view in m_Views)
            {
                switch (view.ViewType)
                {
                    case ApftvoView.ParameterDependenceFromTimeView:
                        view.SaveScreenViewProp(m_InitPropModel.ViewPropStorage.MainViewScreenViewPropStorage);
                        view.SavePrinterViewProp(m_InitPropModel.ViewPropStorage.MainViewPrinterViewPropStorage);
                        break;
                }
            }

            // Сохраняем объект хранения в поток
            SavePropSettingsStorageToStream(stream, m_InitPropModel.ViewPropStorage);
        }

        /// <summary>
        /// Uses the same order as the user-settings load: install the deserialized or a new
        /// storage, then let matching views read its screen and printer parts.
        /// </summary>
        void IApftvo_PropStorage.LoadViewProp(IO.Stream stream)
        {
            IApftvo_InitPropSettingsStorage modelObject = m_InitPropModel;
            modelObject.SetViewPropStorage(
                (InitPropModel.ViewPropSettingsStorage)LoadPropSettingsStorageFromStream(stream) ??
                new InitPropModel.ViewPropSettingsStorage());

            // Загружаем объекты хранения из потока
            foreach (IApftvo_View view in m_Views)
            {
                switch (view.ViewType)
                {
                    case ApftvoView.ParameterDependenceFromTimeView:
                        view.LoadScreenViewProp(m_InitPropModel.ViewPropStorage.MainViewScreenViewPropStorage);
                        view.LoadPrinterViewProp(m_InitPropModel.ViewPropStorage.MainViewPrinterViewPropStorage);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the storages currently in the model to the model's own streams and skips any null
        /// stream. It does not ask views to refresh the storage first, so it stores whatever they
        /// last wrote.
        /// </summary>
        public void UpdatePropStreams()
        {
            IApftvo_Init modelObject = m_InitPropModel;
            if (modelObject.UserPropStream != null)
                SavePropSettingsStorageToStream(modelObject.UserPropStream, m_InitPropModel.UserPropStorage);
            if (modelObject.ViewPropStream != null)
                SavePropSettingsStorageToStream(modelObject.ViewPropStream, m_InitPropModel.ViewPropStorage);
        }

        /// <summary>
        /// Returns null for a null stream, a zero-length stream or any exception during
        /// deserialization. Callers turn that null into a new storage with the ?? operator.
        /// </summary>
        private static object LoadPropSettingsStorageFromStream(IO.Stream stream)
        {
            if (stream == null)
                return null;
            if (stream.Length == 0)
                return null;

            Runtime_Serialization.IFormatter formatter = new Runtime_Serialization_Formatter_Binary.BinaryFormatter();
            // The binder is built from the three storage types that this deserialization is meant
            // to produce.
            formatter.Binder = new StorageBinder(typeof(InitPropModel.UserPropSettingsStorage),
                typeof(InitPropModel.ViewPropSettingsStorage), typeof(InitPropModel.PropSettingsStorage));
            try
            {
                // Rewinds because the stream may already have been read or written. The Length
                // check above runs outside the try, so the stream must support seeking.
                stream.Seek(0, IO.SeekOrigin.Begin);
                return formatter.Deserialize(stream);
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Does nothing when either the stream or the storage is null.
        /// </summary>
        private static void SavePropSettingsStorageToStream(IO.Stream stream, Object storage)
        {
            if (stream == null || storage == null)
                return;
            Runtime_Serialization.IFormatter formatter = new Runtime_Serialization_Formatter_Binary.BinaryFormatter();
            try
            {
                // Truncates first so that a shorter serialization leaves no trailing bytes of a
                // longer earlier one. Any exception is swallowed, so the caller is not told that a
                // write failed.
                stream.SetLength(0);
                stream.Seek(0, IO.SeekOrigin.Begin);
                formatter.Serialize(stream, storage);
            }
            catch (Exception) { }
        }

        private void InitPropModel_UserPropStreamChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<IO.Stream> e)
        {
            if (e.NewValue == null)
                return;//Данные не должны очищаться перед загрузкой
            // An empty or undeserializable stream still replaces the storage with a new one,
            // dropping the previous settings. This handler does not pass the new storage on to the
            // views.
            IApftvo_InitPropSettingsStorage modelObject = m_InitPropModel;
            modelObject.SetUserPropStorage(
                (InitPropModel.UserPropSettingsStorage)LoadPropSettingsStorageFromStream(e.NewValue) ??
                new InitPropModel.UserPropSettingsStorage());
        }

        private void InitPropModel_ViewPropStreamChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<IO.Stream> e)
        {
            if (e.NewValue == null)
                return; //Данные не должны очищаться перед загрузкой
            // Handles the view-settings storage the same way the user-stream handler handles user
            // settings.
            IApftvo_InitPropSettingsStorage modelObject = m_InitPropModel;
            modelObject.SetViewPropStorage(
                (InitPropModel.ViewPropSettingsStorage)LoadPropSettingsStorageFromStream(e.NewValue) ??
                new InitPropModel.ViewPropSettingsStorage());
        }
    }
}
