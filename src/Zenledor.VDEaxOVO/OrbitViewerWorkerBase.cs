/*
 * Hosts the orbit viewer ActiveX control and wraps the calls that derived workers make on it.
 * CreateActiveX adds the control to a parent and takes its view object, and DestroyActiveX takes
 * it down again. Methods that talk to the control get a sub-interface from m_ViewObject (Init,
 * Configuration, Storage or Data), call it, and release it in a finally block. View properties are
 * kept in one file in the parent of the user's local application data folder, while user
 * properties travel as byte arrays; both pass through a StorageWrapper. The protected static
 * helpers fill the control's point, wave, run-speed and integer-array objects from model nodes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using VO_DomainObjects;
using VO_DataObjects;

using Zenledor.VDEConnectivity;
using Zenledor.VDEHModel;
using Zenledor.VDECommonGUI;
using Zenledor.VDECommon;
using Zenledor.DomainObjects;

using ASTD_OVOLib;
using AxASTD_OVOLib;

namespace Zenledor.VDEaxOVO
{
	/// <summary>
	/// Базовый класс для управления активным контролом OrbitViewer
	/// </summary>
	public abstract class OrbitViewerWorkerBase
	{
        /// <summary>
        /// Делегат загрузки данных
        /// </summary>
        private delegate void LoadPropDelegate(ASTD_OVOLib.IStorage stg);
        /// <summary>
        /// Делегат сохранения данных
        /// </summary>
        private delegate void SavePropDelegate(ASTD_OVOLib.IStorage stg);

        /// <summary>
        /// Имя файла хранения параметров отображения орбиты
        /// </summary>
        public static readonly string ViewPropFileName
            = Application.LocalUserAppDataPath + @"\..\OrbitViewer.ViewProp.cfg";

        /// <summary>
        /// Контрол OrbitViewer
        /// </summary>
        private AxHost m_ActiveX = null;

        /// <summary>
        /// Представление активного контрола
        /// <para>Доступен при открытом проекте и компоненте для редактирования</para>
        /// </summary>
		protected IAstd_OrbitViewObject m_ViewObject = null;

        /// <summary>
        /// Null until CreateActiveX has run, and null again after DestroyActiveX.
        /// </summary>
        public AxHost ActiveX
        {
            get { return m_ActiveX; }
        }
        /// <summary>
        /// Представление активного контрола
        /// </summary>
        public IAstd_OrbitViewObject ViewObject
        {
            // Same lifetime as ActiveX. Most methods here dereference it without a check, so they
            // need CreateActiveX to have run first.
            get { return m_ViewObject; }
        }

        /// <summary>
        /// Создание контрола orbitviewer
        /// </summary>
        /// <param name="parentControl"></param>
        public void CreateActiveX(Control parentControl)
        {
            // Both fields are cleared before the new control is built, so an exception during
            // construction leaves them null rather than pointing at an earlier control. An earlier
            // control is not removed from its parent here; DestroyActiveX does that.
            m_ActiveX = null;
            m_ViewObject = null;

            // The dock style, tab index and parent are set between BeginInit and EndInit, so the
            // control is initialised with them already in place.
            m_ActiveX = new AxASTD_OVOWrapper();
            ((System.ComponentModel.ISupportInitialize)(m_ActiveX)).BeginInit();

            m_ActiveX.Dock = DockStyle.Fill;
            m_ActiveX.TabIndex = 0;
            parentControl.Controls.Add(m_ActiveX);
            ((System.ComponentModel.ISupportInitialize)(m_ActiveX)).EndInit();

            // The view object is read from the hosted control only after it has been sited in the
            // parent and initialisation has ended.
            m_ViewObject = (IAstd_OrbitViewObject)m_ActiveX.GetOcx();
        }

        /// <summary>
        /// Удаление orbitActiveX
        /// </summary>
        public void DestroyActiveX()
        {
            // The view object is dropped before the null check, so even a worker without a control
            // stops holding the interface.
            m_ViewObject = null;
            if (m_ActiveX == null)
                return;

            // The control is detached from its container before it is disposed, and the field is
            // then cleared so a second call returns early.
            m_ActiveX.ContainingControl.Controls.Remove(m_ActiveX);
            m_ActiveX.Dispose();
            m_ActiveX = null;
        }

        /// <summary>
        /// Метод устаналивает внутренний язык вьюхи равный языку выполнения самой программы
        /// </summary>
        public void SetupLanguage()
        {
            // Every call through a sub-interface follows this pattern: the finally block releases
            // the runtime callable wrapper even when the call throws. A null m_ViewObject throws
            // here.
            IOrbitVO_Init init = null;
            try
            {
                init = m_ViewObject.Init();
                init.SetLanguage(CommonLocaleInfo.GetVdeRunningLanguage());
            }
            finally
            {
                if (init != null) Marshal.ReleaseComObject(init);
            }

        }

        /// <summary>
        /// Выставить текст, размер и стиль кнопок в соотвествии со значениями, сохраненными в системном регистре
        /// </summary>
        public void SetupToolBar()
        {
            IOrbitVO_Config config = null;
            ToolBarSettings currentSettings = null;
            try
            {
                currentSettings = ToolBarSettings.Current;
                config = m_ViewObject.Configuration();
                // SetImageSize is passed true when large icons are wanted, the inverse of the
                // SmallIcons setting.
                config.SetImageSize(!currentSettings.SmallIcons);

                // The stored ShowText value is swapped into the control's numbering: 1 becomes 2,
                // 2 becomes 1, and any other value, 0 included, becomes 0.
                uint showText = 0;
                switch (currentSettings.ShowText)
                {
                    case 1: showText = 2;
                        break;
                    case 2: showText = 1;
                        break;
                }
                config.SetBtnTextStyle(showText);

                // Both settings are applied together once the commit is made.
                config.Commit();
            }
            finally
            {
                if (config != null) Marshal.ReleaseComObject(config);
            }
        }

        /// <summary>
        /// метод загружает параметры отображения орбиты.
        /// загрузка происходит на интерфейс стораджа
		/// для просмотров не генерируется исключения
        /// </summary>
        public void LoadViewProp()
        {
            IOrbitVO_Storage storage = null;
            try
            {
                storage = m_ViewObject.Storage();
                // The storage's LoadViewProp method is passed in as the delegate. If there is no
                // view object or the file can't be loaded, nothing is read and no error is raised.
                LoadPropFromFile(ViewPropFileName, storage.LoadViewProp);
            }
            finally
            {
                if (storage != null) Marshal.ReleaseComObject(storage);
            }
        }

        /// <summary>
        /// метод сохраняет параметры отображения орбиты
        /// </summary>
        public void SaveViewProp()
        {
            IOrbitVO_Storage storage = null;
            try
            {
                storage = m_ViewObject.Storage();
                // Saves to the same fixed path LoadViewProp reads, so every worker shares one set
                // of view properties.
                SavePropToFile(ViewPropFileName, storage.SaveViewProp);
            }
            finally
            {
                if (storage != null) Marshal.ReleaseComObject(storage);
            }
        }

        /// <summary>
        /// метод загружает пользовательские параметры(точки) орбиты
        /// </summary>
        /// <param name="propArray"></param>
        public void LoadUserProp(byte[] propArray)
        {
            // A null array or a missing control makes this a no-op.
            if (propArray == null || m_ViewObject == null)
                return;

            IOrbitVO_Storage storage = null;
            try
            {
                // обрабатывается подавление исключения при неправильном формате пользовательсий прапертей.
                try
                {
                    // The byte array is turned into a storage object that the control reads from.
                    StorageWrapper stWrapper = new StorageWrapper();
                    stWrapper.AsByteArray = propArray;

                    storage = m_ViewObject.Storage();
                    storage.LoadUserProp((ASTD_OVOLib.IStorage)stWrapper.Storage);
                }
                catch (COMException exc)
                {
                    // Any COM error with a different code is rethrown, and the outer finally still
                    // releases the storage interface.
                    if (exc.ErrorCode != unchecked((int)0x80015004))
                        throw;
                }
            } finally
            {
                if (storage != null) Marshal.ReleaseComObject(storage);
            }
        }

        /// <summary>
        /// метод сохраняет пользовательские параметры(точки) орбиты
        /// </summary>
        /// <param name="propArray"></param>
        public void SaveUserProp(out byte[] propArray)
        {
            // The caller gets null when there is no control.
            propArray = null;
            if (m_ViewObject == null)
                return;

            StorageWrapper stWrapper = null;
            IOrbitVO_Storage storage = null;
            try
            {
                stWrapper = new StorageWrapper();
                storage = m_ViewObject.Storage();
                storage.SaveUserProp((ASTD_OVOLib.IStorage)stWrapper.Storage);
                // The bytes are read only after the control has written its user properties into
                // the wrapper's storage.
                propArray = stWrapper.AsByteArray;
            } finally
            {
                if (storage != null) Marshal.ReleaseComObject(storage);
            }
        }

        /// <summary>
        /// CN_USA maps to the control's USA notation, and every other notation falls back to EU.
        /// Wave centring is always switched on.
        /// </summary>
        public void SetSoUAndWaveCntr(CalcNotations currentNotation)
        {
            IOrbitVO_Init init = null;
            try
            {
                init = m_ViewObject.Init();
                EN_CALC_NOTATIONS_tag notation = EN_CALC_NOTATIONS_tag.CN_EU;
                switch (currentNotation) {
                    case CalcNotations.CN_USA: notation = EN_CALC_NOTATIONS_tag.CN_USA;
                        break;
                    default: notation = EN_CALC_NOTATIONS_tag.CN_EU;
                        break;
                }
                init.SetSystemOfUnits(notation);
                init.SetWavesCentering(true);
            }
            finally
            {
                if (init != null) Marshal.ReleaseComObject(init);
            }
        }

        /// <summary>
        /// Removes the data currently loaded into the control. The view object must exist.
        /// </summary>
        public void ClearData()
        {
            IOrbitVO_Data data = null;
            try
            {
                data = m_ViewObject.Data();
                data.Remove();
            } finally
            {
                if (data != null) Marshal.ReleaseComObject(data);
            }
        }

		/// <summary>
		/// Each synchronized channel sets the direction and azimuth of slot 0 (X) or slot 1 (Y).
		/// If two channels fall into the same slot, the later one wins, and other directions are
		/// ignored. The point always reports two channels.
		/// </summary>
		protected static void InitOvoPoint(IAstdDict_PointProp2 ovoPoint, PointNode pointNode,
										   ICollection<Guid> syncroChannels)
		{
            MachinePoint machinePoint = pointNode.Properties;
            // The count is fixed at two whatever the number of channels passed in.
            ovoPoint.Channels = 2;
            ovoPoint.Description.Name = pointNode.ModelPoint.MPointProperties.Name;
            ovoPoint.Description.VisibleName = pointNode.FullPath;
            ovoPoint.Description.Ident = machinePoint.Number;
            ovoPoint.PointNumber = machinePoint.Number;
            ovoPoint.Suffix = pointNode.ModelPoint.MPointProperties.Suffix;
            // Slot 0 and slot 1 direction objects are fetched once before the loop. Each matching
            // channel writes its DirectionTypes value into one of them, cast to uint.
            VO_DomainObjects.IEN_DIRECTION_TYPES futureDirType = ovoPoint.get_Direction(0);
            VO_DomainObjects.IEN_DIRECTION_TYPES pastDirType = ovoPoint.get_Direction(1);
            foreach (Guid channelId in syncroChannels)
            {
                ChannelProperties prop = pointNode.ModelPoint.Channels[channelId].ChProperties;
                // The channel angle is narrowed to ushort before it is stored as the slot's
                // azimuth.
                ushort channelAzimuth = (ushort)prop.Angle;
                DirectionTypes chDirection = prop.Direction;
                switch (chDirection)
                {
                    case DirectionTypes.DT_FUTURE_X:
                        futureDirType.OLE_SetValue((uint)chDirection);
                        ovoPoint.set_Angle(0, channelAzimuth);
                        break;
                    case DirectionTypes.DT_PAST_X:
                        futureDirType.OLE_SetValue((uint)chDirection);
                        ovoPoint.set_Angle(0, channelAzimuth);
                        break;
                    case DirectionTypes.DT_FUTURE_Y:
                        pastDirType.OLE_SetValue((uint)chDirection);
                        ovoPoint.set_Angle(1, channelAzimuth);
                        break;
                    case DirectionTypes.DT_PAST_Y:
                        pastDirType.OLE_SetValue((uint)chDirection);
                        ovoPoint.set_Angle(1, channelAzimuth);
                        break;
                }
            }
		}

        /// <summary>
        /// Copies the unit type, sample count and frequency band from the wave node. A null
        /// waveNode throws.
        /// </summary>
        protected static void InitOvoWave(IAstdDict_WaveProp2 ovoWave, WaveNode waveNode)
        {
            WaveProperties waveProperties = waveNode.WProperties;
            ovoWave.UnitType.OLE_SetValue((uint)waveNode.ParamProperties.UnitType);
            ovoWave.Samples = waveProperties.Samples;
            ovoWave.HighFrequency = waveProperties.HighFrequency;
            ovoWave.LowFrequency = waveProperties.LowFrequency;
        }

        /// <summary>
        /// Only the description is filled in: Ident comes from the tacho point's number and
        /// VisibleName from its model name. The caller sets the speed value in ParamData.
        /// </summary>
        protected static void InitOvoRunSpeed(IAstdDict_Parameter runSpeed, PointNode tachoPoint)
        {
            CoAstdDict_Description tachoName = new CoAstdDict_DescriptionClass();
            tachoName.Ident = tachoPoint.Properties.Number;
            tachoName.VisibleName = tachoPoint.ModelPoint.MPointProperties.Name;
            IAstdDict_ParamProp tachoProp = new CoAstdDict_ParamPropClass();
            tachoProp.Description = tachoName;
            runSpeed.ParamProperties = tachoProp;
        }

        /// <summary>
        /// The target is emptied and its auto-expand step is set to the source length, and then
        /// each value is appended in order. An empty source leaves an empty array, and a null
        /// source throws.
        /// </summary>
        protected static void LoadUIntArray(uint[] source, VO_DomainObjects.IOLEIntArray target)
        {
            target.OLE_Alloc(0);
            target.OLE_SetAutoExpandDelta(source.Length);
            foreach (uint val in source) {
                target.OLE_Add(val);
            }
        }

        /// <summary>
        /// Does nothing without a control. Otherwise the delegate writes into a fresh storage,
        /// which is then written to the file.
        /// </summary>
        private void SavePropToFile(string fileName, SavePropDelegate delSave)
        {
            if (m_ViewObject == null)
                return;

            StorageWrapper stWrapper = new StorageWrapper();
            delSave((ASTD_OVOLib.IStorage)stWrapper.Storage);
            stWrapper.SaveToFile(fileName);
        }

        private void LoadPropFromFile(string fileName, LoadPropDelegate delLoad)
        {
            if (m_ViewObject == null)
                return;

            StorageWrapper stWrapper = new StorageWrapper();

            // If LoadFromFile reports failure, the method returns and the control's current view
            // settings stay as they are.
            if (!stWrapper.LoadFromFile(fileName)) return;

            // Any exception raised while the control reads the storage is discarded, so the file's
            // contents can't make LoadViewProp throw.
            try
            {
                delLoad((ASTD_OVOLib.IStorage)stWrapper.Storage);
            }
            catch (Exception)
            {
            }
        }
	}
}
