/*
 * Hosts an ActiveX signal viewer panel and feeds it data. CreateActiveX builds the host control,
 * fetches its view object and hooks its events, and DestroyActiveX undoes this in reverse order.
 * Between those calls, the load methods rebuild the panel's data tree inside beginUpdate/Commit
 * pairs: first one machine, then one element with one point beneath it. They record the local
 * GUIDs of what was loaded. View, user and Fourier settings travel through a StorageWrapper to a
 * file or a byte array, panel events are re-raised as .NET events, and derived classes extend
 * point, element and signal setup through virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using AxASTD_SVO;
using ASTD_SVO;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;

namespace Zenledor.VDEaxSVO
{
    /// <summary>
    /// база для обработки SVO панели
    /// </summary>
    public abstract class SignalViewerWorkerBase
    {
        /// <summary>
        /// Resolves to one level above the per-user local application data folder, so the view
        /// settings file sits beside that folder rather than inside it. LoadViewProp and
        /// SaveViewProp both use this path.
        /// </summary>
        public static readonly string ViewPropFileName = System.Windows.Forms.Application.LocalUserAppDataPath + "\\..\\SignalViewer.ViewProp.cfg";

        #region fields

        /// <summary>
        /// Cached copy of the panel's active signal colour. It stays red until LoadViewProp reads
        /// the real value through UpdateActiveSignalColor.
        /// </summary>
        private Color m_ActiveSignalColor = Color.Red;

        /// <summary>
        /// событие изменения активного сигнала панели
        /// </summary>
        private EventHandler<ActiveSignalChangedEventArgs> m_ActiveSignalChanged;

        /// <summary>
        /// событие изменения скорости вращения ротора
        /// </summary>
        private EventHandler<RunSpeedValueChangedEventArgs> m_RunSpeedValueChanged;

        /// <summary>
        /// событие изменения сортировки сигнального списка панели
        /// </summary>
        private EventHandler<SignalSortChangedEventArgs> m_SignalSortChanged;

        /// <summary>
        /// событие изменения типа сигнала отображаемого панелью (FFT/Atten.)
        /// </summary>
        private EventHandler<SignalTypeChangedEventArgs> m_SignalTypeChanged;

        /// <summary>
        /// событие изменения типа размерности (e/v/a) на панели
        /// </summary>
        private EventHandler<UnitTypeChangedEventArgs> m_UnitTypeChanged;

        /// <summary>
        /// svo - машина
        /// </summary>
        protected IAstd_SignalViewObjectBase m_ViewObject;

        /// <summary>
        /// Static, so every instance draws band ids from this one counter; the signal counter below
        /// is shared the same way.
        /// </summary>
        private static int m_LastBandId;

        private static int m_LastSignalId;

        #endregion

        #region properties

        /// <summary>
        /// окно СВО
        /// </summary>
        public AxHost ActiveX
        {
            // Null before CreateActiveX and again after DestroyActiveX.
            get
            {
                return m_ActiveX;
            }
        }

        /// <summary>
        /// гуид последней точки загружаемой в панель СВО
        /// </summary>
        public Guid PointConfigurationLoadedLocalGuid
        {
            // Set to Guid.Empty whenever the panel data is cleared or a machine or point load
            // starts. It becomes the point's LocalGuid only after a point load commits, so a value
            // other than Empty means the last point load reached Commit.
            get
            {
                return m_PointConfigurationLoadedLocalGuid;
            }
            set
            {
                m_PointConfigurationLoadedLocalGuid = value;
            }
        }

        /// <summary>
        /// гуид последней машины загружаемой в панель СВО
        /// </summary>
        public Guid MachineConfigurationLoadedLocalGuid
        {
            // Follows the same rule as the point GUID, but for machine loads. ClearData and
            // LoadMachineConfiguration reset it, and it is set only after a successful commit.
            get
            {
                return m_MachineConfigurationLoadedLocalGuid;
            }
            set
            {
                m_MachineConfigurationLoadedLocalGuid = value;
            }
        }

        /// <summary>
        /// Read-only for callers; within this class only LoadViewProp refreshes it from the panel.
        /// </summary>
        public Color ActiveSignalColor
        {
            get
            {
                return m_ActiveSignalColor;
            }
        }

        #endregion

        /// <summary>
        /// создает окно для СВО
        /// </summary>
        /// <param name="parentControl"></param>
        public void CreateActiveX(Control parentControl)
        {
            // Both references are dropped first, so if creating the host throws below, the
            // instance is not left pointing at an earlier host or view object.
            m_ActiveX = null;
            m_ViewObject = null;

            // Layout is suspended while the host is configured and added, then resumed with an
            // immediate layout pass so the host fills its parent at once.
            parentControl.SuspendLayout();
            m_ActiveX = CreateMyActiveX();
            // Dock and TabIndex are set between BeginInit and EndInit, and the host is added to
            // its parent before EndInit, so initialization completes on a parented control.
            m_ActiveX.BeginInit();
            m_ActiveX.Dock = DockStyle.Fill;
            m_ActiveX.TabIndex = 0;
            parentControl.Controls.Add(m_ActiveX);
            m_ActiveX.EndInit();
            parentControl.ResumeLayout(true);

            // The view object is fetched only after the host is initialized and parented. OnCreate
            // must follow this line because it decides whether to hook events by testing the type
            // of m_ViewObject.
            m_ViewObject = (IAstd_SignalViewObjectBase)m_ActiveX.GetOcx();

            OnCreate();
        }

        /// <summary>
        /// разрушает окно для СВО
        /// </summary>
        public void DestroyActiveX()
        {
            // OnDestroy runs before m_ViewObject is cleared because it tests that field to decide
            // whether to unhook the panel events. With no view object it does nothing.
            OnDestroy();

            m_ViewObject = null;

            // A second call, or a call without a prior CreateActiveX, stops here. OnDestroy has
            // already run and did nothing, because m_ViewObject was null.
            if (m_ActiveX == null)
            {
                return;
            }

            // The host is detached from its containing control before disposal, and the field is
            // cleared so a later CreateActiveX starts fresh.
            m_ActiveX.ContainingControl.Controls.Remove(m_ActiveX);
            m_ActiveX.Dispose();
            m_ActiveX = null;
        }

        /// <summary>
        /// устанавливает язык текущий в панели СВО
        /// </summary>
        public void SetupLanguage()
        {
            // Requires CreateActiveX to have run first; unlike the storage methods, this method
            // has no null check on m_ViewObject.
            m_ViewObject.setLanguage(CommonLocaleInfo.GetVdeRunningLanguage());
        }

        /// <summary>
        /// устанавливает стиль панели инструментов
        /// </summary>
        public void SetupToolBar()
        {
            ToolBarSettings toolBarSettings = ToolBarSettings.Current;

            // The panel receives true for large icons, that is, whenever SmallIcons is false.
            m_ViewObject.setImageSize(toolBarSettings.SmallIcons ? false : true);

            // Maps the ShowText setting to the panel's button text style. A value of 1 gives 2, 2
            // gives 1, and any other value keeps 0; for example, ShowText = 2 sends style 1 to
            // setBtnTextStyle.
            uint styleIndex = 0;

            switch (toolBarSettings.ShowText)
            {
                case 1:
                    styleIndex = 2;
                    break;
                case 2:
                    styleIndex = 1;
                    break;
            }

            m_ViewObject.setBtnTextStyle(styleIndex);
        }

        /// <summary>
        /// устанавливает порядок элементов в списке сигналов
        /// </summary>
        /// <param name="isAscending">true - по возрастанию, false - по убыванию</param>
        public void SetSignalListOrder(bool isAscending)
        {
            // The current sort settings are read first so the third flag can be passed back
            // unchanged. Only the ascending flag comes from the caller, and the sort type sent is
            // 1 whatever getSignalSortType returned.
            uint sortOrder = 0;
            bool unused1 = false, unused2 = false;

            m_ViewObject.getSignalSortType(ref sortOrder, ref unused1, ref unused2);
            m_ViewObject.setSignalSortType(1, isAscending, unused2);
        }

        /// <summary>
        /// загружает файл с настройками отображения панели СВО
        /// </summary>
        public void LoadViewProp()
        {
            // Does nothing before CreateActiveX or after DestroyActiveX; the same guard opens the
            // other storage methods below.
            if (m_ViewObject == null)
            {
                return;
            }

            StorageWrapper wrapper = new StorageWrapper();
            // The file contents are loaded into the wrapper's storage and handed to the panel.
            // Only then is the cached active signal colour refreshed, because that colour is read
            // back from the panel's screen settings.
            wrapper.LoadFromFile(ViewPropFileName);
            m_ViewObject.loadViewProp((ASTD_SVO.IStorage)wrapper.Storage);
            UpdateActiveSignalColor();
        }

        /// <summary>
        /// сохраняет файл с настройками отображения панели СВО
        /// </summary>
        public void SaveViewProp()
        {
            if (m_ViewObject == null)
            {
                return;
            }

            // Works in the reverse order of LoadViewProp: the panel first writes into a fresh
            // storage, and the wrapper then writes that storage to the file.
            StorageWrapper wrapper = new StorageWrapper();
            m_ViewObject.saveViewProp((ASTD_SVO.IStorage)wrapper.Storage);
            wrapper.SaveToFile(ViewPropFileName);
        }

        /// <summary>
        /// загружает пользовательские настройки панели СВО
        /// </summary>
        /// <param name="propArray">массив свойств</param>
        public void LoadUserProp(byte[] propArray)
        {
            if (m_ViewObject == null)
            {
                return;
            }

            // A null array means there are no saved user settings, so the panel is not called at
            // all.
            if (propArray == null)
            {
                return;
            }

            // The byte array becomes the wrapper's backing storage, which the panel reads from.
            // SaveUserProp produces arrays in this same form.
            StorageWrapper wrapper = new StorageWrapper();
            wrapper.AsByteArray = propArray;

            try
            {
                m_ViewObject.loadUserProp((ASTD_SVO.IStorage)wrapper.Storage);
            }
            catch (COMException comError)
            {
                // Only this one storage format error is swallowed: an array the panel cannot parse
                // is ignored and the method returns normally. Every other COM error reaches the
                // caller.
                if (comError.ErrorCode != -2147397628) //STG_E_FORMATINCORRECT
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// загружает параметры отображения сырого преобразованного (спектр, спектральный огибающих) сигнала по умолчанию
        /// </summary>
        /// <param name="channelNode"></param>
        public void LoadDefaultFourierProps(ChannelNode channelNode)
        {
            if (m_ViewObject == null)
            {
                return;
            }

            if (channelNode == null)
            {
                return;
            }

            // A channel whose point has no element model is skipped, and the panel is not called.
            if (channelNode.ParentModelPoint.ElementModel == null)
            {
                return;
            }

            // All five values start at zero and are filled from whichever signal kind the channel
            // carries.
            int samples     = 0;
            int lines       = 0;
            int overlap     = 0;
            int averages    = 0;
            int winType     = 0;

            // A wave signal supplies its sample count and its spectrum lines, overlap, average
            // count and window type.
            WaveNode wave = channelNode.Signal as WaveNode;

            if (wave != null)
            {
                samples     = wave.WProperties.Samples;
                lines       = wave.WProperties.Spectrum.Lines;
                overlap     = (int)wave.WProperties.Spectrum.OverlapValue;
                averages    = wave.WProperties.Spectrum.AverageNumber;
                winType     = (int)wave.WProperties.Spectrum.WindowType;
            }

            // An envelope signal supplies the same five values from its envelope spectrum
            // settings.
            EnvelopeNode envelope = channelNode.Signal as EnvelopeNode;

            if (envelope != null)
            {
                samples     = envelope.EnvelopeProperties.Samples;
                lines       = envelope.EnvelopeProperties.EnvelopeSpectrum.Lines;
                overlap     = (int)envelope.EnvelopeProperties.EnvelopeSpectrum.OverlapValue;
                averages    = envelope.EnvelopeProperties.EnvelopeSpectrum.AverageNumber;
                winType     = (int)envelope.EnvelopeProperties.EnvelopeSpectrum.WindowType;
            }

            // Any other signal kind leaves the panel's Fourier defaults untouched.
            if (wave == null && envelope == null)
            {
                return;
            }

            // COM errors raised by the panel propagate to the caller unchanged.
            try
            {
                m_ViewObject.loadDefaultFourierProps(samples, lines, overlap, averages, winType);
            }
            catch (COMException)
            {
                throw;
            }
        }

        /// <summary>
        /// сохраняет пользовательские настройки панели СВО в массив
        /// </summary>
        /// <param name="propArray">массив свойств</param>
        public void SaveUserProp(out byte[] propArray)
        {
            // propArray is null when there is no view object, so callers must accept null.
            // LoadUserProp treats null as nothing to load.
            propArray = null;

            if (m_ViewObject == null)
            {
                return;
            }

            // The panel writes into a fresh storage, and the wrapper's bytes are returned in the
            // form LoadUserProp accepts.
            StorageWrapper wrapper = new StorageWrapper();
            m_ViewObject.saveUserProp((ASTD_SVO.IStorage)wrapper.Storage);
            propArray = wrapper.AsByteArray;
        }

        /// <summary>
        /// прячет указанные группы и характерные частоты
        /// </summary>
        /// <param name="hiddenFeatureFreqs"></param>
        public void SetHiddenFeatureFreqs(List<string> hiddenFeatureFreqs)
        {
            // Only hides items. Names missing from the list are never made visible again, so each
            // call adds to what was already hidden. A null list or a missing view object does
            // nothing.
            if (m_ViewObject == null || hiddenFeatureFreqs == null)
            {
                return;
            }

            ISvo_Update updater = null;
            ISvo_Machine machine = null;
            ISvo_Element element = null;
            ISvo_FeatureFreqGroupArray groups = null;
            ISvo_FeatureFreqGroup group = null;
            ISvo_FeatureFreqArray freqs = null;
            ISvo_FeatureFreq freq = null;

            try
            {
                // Changes are batched between beginUpdate and Commit. Only the first element of
                // the first machine is searched, which matches the single machine and element that
                // LoadMachineConfiguration and LoadPointConfiguration build.
                updater = m_ViewObject.beginUpdate();
                machine = m_ViewObject.getData().GetAt(0);

                // With no machine or element, the method returns before Commit; the finally block
                // still releases whatever was obtained.
                if (machine == null)
                {
                    return;
                }

                element = machine.Elements.GetAt(0);

                if (element == null)
                {
                    return;
                }

                groups = element.FeatureFreqs.Groups;
                uint groupsCount = groups.Count();

                // Post-decrement countdown over an unsigned count: the test uses the old value and
                // the body sees the new one. So Count = 3 visits indices 2, 1 and 0, and Count = 0
                // skips the loop without wrapping around.
                while (groupsCount-- > 0)
                {
                    group = groups.GetAt(groupsCount);

                    // Names are matched exactly, using the list's default string equality. Group
                    // and frequency names share one list, so a single name hides both a group and
                    // a top-level frequency that carry it.
                    if (hiddenFeatureFreqs.IndexOf(group.groupName) >= 0)
                    {
                        group.groupVisible = false;
                    }
                }

                // Only the element's top-level frequencies are scanned, so frequencies nested
                // inside groups are never changed here.
                freqs = element.FeatureFreqs.Freqs;
                uint freqsCount = freqs.Count();

                while (freqsCount-- > 0)
                {
                    freq = freqs.GetAt(freqsCount);

                    if (hiddenFeatureFreqs.IndexOf(freq.freqName) >= 0)
                    {
                        freq.freqVisible = false;
                    }
                }

                updater.Commit();
            }
            finally
            {
                // Releases happen in reverse order of acquisition: element, then machine, then
                // updater.
                if (element != null)
                {
                    Marshal.ReleaseComObject(element);
                }

                if (machine != null)
                {
                    Marshal.ReleaseComObject(machine);
                }

                if (updater != null)
                {
                    Marshal.ReleaseComObject(updater);
                }
            }
        }

        /// <summary>
        /// возвращает имена спрятанных групп и характерных частот
        /// </summary>
        /// <returns></returns>
        public List<string> GetHiddenFeatureFreqs()
        {
            // Returns null, not an empty list, when there is no view object, machine or element.
            // An empty list means a loaded element with nothing hidden.
            if (m_ViewObject == null)
            {
                return null;
            }

            ISvo_Machine machine = m_ViewObject.getData().GetAt(0);

            if (machine == null)
            {
                return null;
            }

            ISvo_Element element = machine.Elements.GetAt(0);

            if (element == null)
            {
                return null;
            }

            ISvo_FeatureFreqGroupArray groups = element.FeatureFreqs.Groups;
            uint groupsCount = groups.Count();
            ISvo_FeatureFreqArray freqs = element.FeatureFreqs.Freqs;
            uint freqsCount = freqs.Count();
            // The capacity is the sum of both counts, which is the most names the two loops can
            // add.
            List<string> hiddenFreqs = new List<string>((int)(groupsCount + freqsCount));

            // Group names come first, then top-level frequency names, each in reverse index order.
            // The result is a list SetHiddenFeatureFreqs accepts to hide the same items again.
            while (groupsCount-- > 0)
            {
                ISvo_FeatureFreqGroup group = groups.GetAt(groupsCount);

                if (!group.groupVisible)
                {
                    hiddenFreqs.Add(group.groupName);
                }
            }

            while (freqsCount-- > 0)
            {
                ISvo_FeatureFreq freq = freqs.GetAt(freqsCount);

                if (!freq.freqVisible)
                {
                    hiddenFreqs.Add(freq.freqName);
                }
            }

            return hiddenFreqs;
        }

        /// <summary>
        /// устанавливает режим представления (мер. сист. единиц - метр/килограм/секунд/ампер ..., и опорных значений)
        /// </summary>
        /// <param name="currentNotation"></param>
        public void SetSoUAndRefLev(CalcNotations currentNotation)
        {
            // Only CalcNotations.English selects the panel's English system; every other notation
            // is sent as metric.
            m_ViewObject.setSystemOfUnits
                ((
                    currentNotation == CalcNotations.English
                    ?
                    EN_CALC_NOTATIONS_tag.ASTD_CALC_NOTATIONS_ENGLISH
                    :
                    EN_CALC_NOTATIONS_tag.ASTD_CALC_NOTATIONS_METRIC
                ));

            double dbRefLev = 0;
            double velRefLev = 0;
            double accRefLev = 0;

            // The three reference levels for the chosen notation are looked up and passed to the
            // panel together with the constant 20.
            CommonRoutines.GetReferenceLevels
                (
                    currentNotation,
                    out dbRefLev,
                    out velRefLev,
                    out accRefLev
                );

            m_ViewObject.setTransParamsToDb(dbRefLev, velRefLev, accRefLev, 20);
        }

        /// <summary>
        /// загружает конфигурацию машины в СВО
        /// </summary>
        /// <param name="machineNode"></param>
        public void LoadMachineConfiguration(MachineNode machineNode)
        {
            // Rebuilds the panel from scratch with a single machine. A point must then be loaded
            // with LoadPointConfiguration, which expects this machine at index 0.
            ISvo_Update updater = null;
            ISvo_MachineArray machines = null;
            ISvo_Machine machine = null;

            try
            {
                updater = m_ViewObject.beginUpdate();
                machines = m_ViewObject.getData();

                // Deleting index 0 until the count reaches zero removes every machine, because
                // each deletion shifts the remaining machines down.
                while (machines.Count() != 0)
                {
                    machines.DeleteAt(0);
                }

                // Both GUIDs are cleared before the new machine is built, so if InitSvoMachine or
                // Commit throws, neither GUID names content the panel no longer holds. The point
                // GUID also stays empty after a successful load, because the new machine has no
                // elements.
                m_MachineConfigurationLoadedLocalGuid = Guid.Empty;
                m_PointConfigurationLoadedLocalGuid = Guid.Empty;

                machines.Add(out machine);
                InitSvoMachine(machine, machineNode);

                updater.Commit();

                // Recorded only after Commit succeeds.
                m_MachineConfigurationLoadedLocalGuid = machineNode.LocalGuid;
            }
            finally
            {
                if (machine != null)
                {
                    Marshal.ReleaseComObject(machine);
                }

                if (machines != null)
                {
                    Marshal.ReleaseComObject(machines);
                }

                if (updater != null)
                {
                    Marshal.ReleaseComObject(updater);
                }
            }
        }

        /// <summary>
        /// устанавливает тип размерности отображаемого параметра до на тип размерности параметра канала
        /// </summary>
        /// <param name="channelNode"></param>
        public void SetViewUnitType(ChannelNode channelNode)
        {
            // Precondition: the channel's signal must be a ParameterNode. Its unit type enum is
            // sent to the panel as an int.
            ParameterNode parameter = channelNode.Signal as ParameterNode;
            ParameterProperties parameterProp = parameter.ParamProperties;
            m_ViewObject.setViewUnitType((int)parameterProp.UnitType);
        }

        /// <summary>
        /// устанавливает тип размерности отображаемого параметра в СВО
        /// </summary>
        /// <param name="unitType"></param>
        public void SetViewUnitType(int unitType)
        {
            // Takes a raw panel unit type, such as a value previously read with GetViewUnitType.
            m_ViewObject.setViewUnitType(unitType);
        }

        /// <summary>
        /// возвращает тип размерности отображаемого параметра до
        /// </summary>
        public int GetViewUnitType()
        {
            return m_ViewObject.getViewUnitType();
        }

        /// <summary>
        /// загружает конфигурацию точки в СВО
        /// </summary>
        /// <param name="pointNode"></param>
        public virtual void LoadPointConfiguration(PointNode pointNode)
        {
            // Replaces the element and point under the machine at index 0, so
            // LoadMachineConfiguration must have run first. The machine itself and its GUID are
            // kept.
            ISvo_Update updater = null;
            ISvo_MachineArray machines = null;
            ISvo_Machine machine = null;
            ISvo_Element element = null;
            ISvo_Point point = null;

            try
            {
                updater = m_ViewObject.beginUpdate();
                machines = m_ViewObject.getData();

                machine = machines.GetAt(0);

                // Deletes every existing element from the front, in the same way
                // LoadMachineConfiguration clears the machines, before one new element and one new
                // point are added.
                while (machine.Elements.Count() != 0)
                {
                    machine.Elements.DeleteAt(0);
                }

                // Cleared before building, so a failure in the virtual init hooks or in Commit
                // leaves it empty.
                m_PointConfigurationLoadedLocalGuid = Guid.Empty;

                // The element is initialized before its point is added. Derived classes can change
                // both steps through InitSvoElement and InitSvoPoint.
                machine.Elements.Add(out element);
                InitSvoElement(element, pointNode);

                element.Points.Add(out point);
                InitSvoPoint(point, pointNode);

                updater.Commit();

                m_PointConfigurationLoadedLocalGuid = pointNode.LocalGuid;
            }
            finally
            {
                if (element != null)
                {
                    Marshal.ReleaseComObject(element);
                }

                if (point != null)
                {
                    Marshal.ReleaseComObject(point);
                }

                if (machine != null)
                {
                    Marshal.ReleaseComObject(machine);
                }

                if (machines != null)
                {
                    Marshal.ReleaseComObject(machines);
                }

                if (updater != null)
                {
                    Marshal.ReleaseComObject(updater);
                }
            }
        }

        /// <summary>
        /// очищает рабочее пространство СВО
        /// </summary>
        public virtual void ClearData()
        {
            // Removes every machine in one update batch. The GUIDs are reset only after Commit, so
            // if deletion or Commit fails they keep their old values.
            ISvo_Update updater = null;
            ISvo_MachineArray machines = null;

            try
            {
                updater = m_ViewObject.beginUpdate();
                machines = m_ViewObject.getData();

                while (machines.Count() != 0)
                {
                    machines.DeleteAt(0);
                }

                updater.Commit();

                m_MachineConfigurationLoadedLocalGuid = Guid.Empty;
                m_PointConfigurationLoadedLocalGuid = Guid.Empty;
            }
            finally
            {
                if (machines != null)
                {
                    Marshal.ReleaseComObject(machines);
                }

                if (updater != null)
                {
                    Marshal.ReleaseComObject(updater);
                }
            }
        }

        #region events

        /// <summary>
        /// событие изменения активного сигнала панели
        /// </summary>
        public event EventHandler<ActiveSignalChangedEventArgs> ActiveSignalChanged
        {
            // Synchronized accessors lock the instance, so concurrent subscribe and unsubscribe
            // calls cannot lose each other's changes to the delegate field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_ActiveSignalChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_ActiveSignalChanged -= value;
            }
        }

        /// <summary>
        /// событие изменения скорости вращения ротора
        /// </summary>
        public event EventHandler<RunSpeedValueChangedEventArgs> RunSpeedValueChanged
        {
            // Uses the same locked accessor pattern; OnRunSpeedValueChanged raises the handlers
            // stored here.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_RunSpeedValueChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_RunSpeedValueChanged -= value;
            }
        }

        /// <summary>
        /// событие изменения сортировки сигнального списка панели
        /// </summary>
        public event EventHandler<SignalSortChangedEventArgs> SignalSortChanged
        {
            // OnSignalSortChanged raises the handlers stored by these accessors.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_SignalSortChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_SignalSortChanged -= value;
            }
        }

        /// <summary>
        /// событие изменения типа сигнала отображаемого панелью (FFT/Atten.)
        /// </summary>
        public event EventHandler<SignalTypeChangedEventArgs> SignalTypeChanged
        {
            // OnSignalTypeChanged raises the handlers stored by these accessors.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_SignalTypeChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_SignalTypeChanged -= value;
            }
        }

        /// <summary>
        /// событие изменения типа размерности (e/v/a) на панели
        /// </summary>
        public event EventHandler<UnitTypeChangedEventArgs> UnitTypeChanged
        {
            // OnUnitTypeChanged raises the handlers stored by these accessors.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_UnitTypeChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_UnitTypeChanged -= value;
            }
        }

        #endregion

        #region initializing

        /// <summary>
        /// инциализирует SVO машину
        /// </summary>
        /// <param name="svoMachine"></param>
        /// <param name="machineNode"></param>
        protected static void InitSvoMachine(ISvo_Machine svoMachine, MachineNode machineNode)
        {
            // Fills the machine's identity from the node, then walks up through workshop, plant
            // and organization. The walk stops at the first missing level, leaving the codes and
            // prefixes of higher levels unset; for example, a machine with no workshop gets only
            // its ident, name, code and prefix.
            Machine machine = machineNode.MachineProperties;

            svoMachine.settings.Description.Ident = machine.OrderNumer;
            svoMachine.settings.Description.Name = machine.Name;
            svoMachine.MachineCode = (uint)machine.Number;
            svoMachine.MachinePrefix = ResourceLoaderStr.GetString("SignalsView_MachinetPrefix");

            WorkShopNode wsModel = machineNode.ParentWorkShop;

            if (wsModel == null)
            {
                return;
            }

            WorkShop workShop = wsModel.WorkShopProperties;
            svoMachine.ShopCode = (uint)workShop.Code;
            svoMachine.ShopName = wsModel.FullPath;
            svoMachine.ShopPrefix = ResourceLoaderStr.GetString("SignalsView_ShopPrefix");

            PlantNode plantNode = wsModel.ParentPlant;
            DivisionNode divisionNode = wsModel.ParentDivision;

            // When the workshop has no direct plant, the loop climbs through parent divisions
            // until one has a plant. Each step reads the division's plant before moving on to its
            // parent division.
            while (plantNode == null)
            {
                plantNode = divisionNode.ParentPlant;
                divisionNode = divisionNode.ParentDivision;
            }

            if (plantNode == null)
            {
                return;
            }

            svoMachine.StationCode = (uint)plantNode.PlantProperties.Code;
            svoMachine.StationPrefix = ResourceLoaderStr.GetString("SignalsView_StationPrefix");

            OrganizationNode organizationNode = plantNode.ParentOrganization;

            if (organizationNode == null)
            {
                return;
            }

            svoMachine.PlantCode = (uint)organizationNode.OrganizationProperties.Code;
            svoMachine.PlantPrefix = ResourceLoaderStr.GetString("SignalsView_PlantPrefix");
        }

        /// <summary>
        /// инциализирует свойства компонента SVO
        /// </summary>
        /// <param name="svoElement"></param>
        /// <param name="elementNode"></param>
        protected static void InitSvoElementProp(ISvo_Element svoElement, MachineElementNode elementNode)
        {
            // The ident comes from the element's order number, and the displayed name comes from
            // the node name.
            svoElement.settings.Description.Ident = elementNode.ElementProperties.OrderNumer;
            svoElement.settings.Description.Name = elementNode.NodeName;
        }

        /// <summary>
        /// инциализирует обороты вращения компонента SVO
        /// </summary>
        /// <param name="svoElement"></param>
        /// <param name="mmNode"></param>
        protected static void InitSvoElementRunSpeeds(ISvo_Element svoElement, MachineModelNode mmNode)
        {
            // Adds one run speed per tacho point of the machine model. Each run speed is
            // identified by the point number and named after the point's channel stored under key
            // -1.
            ChannelNode tacho = null;
            ISvo_RunSpeedProp svoRunSpeed = null;

            foreach (PointNode pNode in mmNode.TachoPoints.PointNodes)
            {
                try
                {
                    tacho = pNode.ModelPoint.Channels[-1];
                    svoElement.RunSpeeds.Add(out svoRunSpeed);
                    svoRunSpeed.Description.Ident = pNode.Properties.Number;
                    svoRunSpeed.Description.Name = tacho.ChannelName;
                }
                finally
                {
                    // Each run speed is released and its variable cleared inside the loop, so a
                    // failure on a later point never releases the same object twice.
                    if (svoRunSpeed != null)
                    {
                        Marshal.ReleaseComObject(svoRunSpeed);
                        svoRunSpeed = null;
                    }
                }
            }
        }

        /// <summary>
        /// инциализирует характерные частоты компонента SVO
        /// </summary>
        /// <param name="svoElement"></param>
        /// <param name="pointNode"></param>
        protected static void InitSvoElementFeatureFreqs(ISvo_Element svoElement, PointNode pointNode)
        {
            // Machine-level bearings are used when present. The element-level list is a fallback
            // only when the machine list is null, not when it is empty.
            var bearings = pointNode.MachinePointRollingBearings;

            if (bearings == null)
            {
                bearings = pointNode.ElementPointRollingBearings;
            }

            if (bearings != null)
            {
                foreach (var bearing in bearings)
                {
                    // For each bearing, the search takes the first linked rotation that has a
                    // matching rotation number and also has a tacho channel. A matching rotation
                    // without a channel is passed over, and the search continues.
                    foreach (KeyValuePair<Guid, LinkedRotationNode> rotation in pointNode.ParentMachineElement.LinkedRotations)
                    {
                        if (rotation.Value.ModelRotation.RtoProperties.Number == bearing.RotationNumber)
                        {
                            TachoChannelNode tacho = rotation.Value.LinkedChannel;

                            if (tacho != null)
                            {
                                // The frequencies are tied to the number of the point that owns
                                // the tacho channel, the same number InitSvoElementRunSpeeds uses
                                // as the run speed ident.
                                int rotationNumber = tacho.ParentModelPoint.ParentPoint.Properties.Number;

                                // Each bearing becomes a group named after it, holding four
                                // frequencies (BPFI, BPFO, BSF and FTF) whose coefficients come
                                // from the bearing's properties. One freq variable is reused; each
                                // Add by ref gives back the newly added frequency before it is
                                // filled.
                                ISvo_FeatureFreqGroup group = null;
                                svoElement.FeatureFreqs.Groups.Add(ref group);
                                group.groupName = string.Format("{0}", bearing.Properties.Name);

                                ISvo_FeatureFreq freq = null;
                                group.Freqs.Add(ref freq);
                                freq.freqName = ResourceLoaderStr.GetString("SignalsView_RollingBearingBPFI");
                                freq.freqCoeff = bearing.Properties.BPFI;
                                freq.freqRunSpeedIdent = rotationNumber;

                                group.Freqs.Add(ref freq);
                                freq.freqName = ResourceLoaderStr.GetString("SignalsView_RollingBearingBPFO");
                                freq.freqCoeff = bearing.Properties.BPFO;
                                freq.freqRunSpeedIdent = rotationNumber;

                                group.Freqs.Add(ref freq);
                                freq.freqName = ResourceLoaderStr.GetString("SignalsView_RollingBearingBSF");
                                freq.freqCoeff = bearing.Properties.BSF;
                                freq.freqRunSpeedIdent = rotationNumber;

                                group.Freqs.Add(ref freq);
                                freq.freqName = ResourceLoaderStr.GetString("SignalsView_RollingBearingFTF");
                                freq.freqCoeff = bearing.Properties.FTF;
                                freq.freqRunSpeedIdent = rotationNumber;

                                break;
                            }
                        }
                    }
                }
            }

            // Gearings use the same machine-then-element fallback and rotation search. Each
            // gearing adds one top-level frequency, outside any group, with its tooth count as the
            // coefficient.
            var gearings = pointNode.MachinePointGearings;

            if (gearings == null)
            {
                gearings = pointNode.ElementPointGearings;
            }

            if (gearings != null)
            {
                foreach (var gearing in gearings)
                {
                    foreach (KeyValuePair<Guid, LinkedRotationNode> rotation in pointNode.ParentMachineElement.LinkedRotations)
                    {
                        if (rotation.Value.ModelRotation.RtoProperties.Number == gearing.RotationNumber)
                        {
                            TachoChannelNode tacho = rotation.Value.LinkedChannel;

                            if (tacho != null)
                            {
                                ISvo_FeatureFreq freq = null;
                                svoElement.FeatureFreqs.Freqs.Add(ref freq);
                                freq.freqName = gearing.Properties.Name;
                                freq.freqCoeff = gearing.Properties.TeethNumber;

                                freq.freqRunSpeedIdent = tacho.ParentModelPoint.ParentPoint.Properties.Number;

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// инциализирует направление компонента SVO
        /// </summary>
        /// <param name="svoPoint"></param>
        /// <param name="channelDir"></param>
        protected static void InitSvoPointDirection(ISvo_Point svoPoint, DirectionTypes channelDir)
        {
            // Only direction slot 0 is set, and the enum value is passed as its underlying number.
            IEN_DIRECTION_TYPES svoDir = svoPoint.settings.get_Direction(0);
            svoDir.OLE_SetValue((uint)channelDir);
        }

        /// <summary>
        /// инциализирует сырой преобразованный (спектр, спектральный огибающих) сигнал SVO
        /// </summary>
        /// <param name="svoSignal"></param>
        /// <param name="channelNode"></param>
        protected virtual void InitSvoSignal(ISvo_Signal svoSignal, ChannelNode channelNode)
        {
            // The base version assumes a wave signal on the channel and copies its unit type,
            // frequency range and sample count. The method is virtual, so derived classes can
            // replace it.
            WaveNode wave = channelNode.Signal as WaveNode;
            ParameterProperties waveParamProp = wave.ParamProperties;
            WaveProperties waveProp = wave.WProperties;

            ISvo_Wave svoWave = svoSignal as ISvo_Wave;

            svoWave.settings.UnitType.OLE_SetValue((uint)waveParamProp.UnitType);
            svoWave.settings.LowFrequency = waveProp.LowFrequency;
            svoWave.settings.HighFrequency = waveProp.HighFrequency;
            svoWave.settings.Samples = waveProp.Samples;
        }

        /// <summary>
        /// генерирует новый идентификатор сигнала для отображения в СВО
        /// </summary>
        /// <returns>уникальный идентификатор сигнала</returns>
        protected static int GetNewSignalId()
        {
            // Increments first, then wraps. The counter starts at 0, so the first id is 1; when
            // the increment reaches int.MaxValue the counter resets to 1. Ids therefore run from 1
            // to int.MaxValue - 1.
            if (++m_LastSignalId == int.MaxValue)
            {
                m_LastSignalId = 1;
            }

            return m_LastSignalId;
        }

        /// <summary>
        /// генерирует новый идентификатор ограничения спектра для отображения в СВО
        /// </summary>
        /// <returns>идентификатор ограничения для спектра</returns>
        protected static int GetNewBandId()
        {
            // Uses the same scheme as GetNewSignalId with its own counter. InitSvoAbsBand calls it
            // once per band, relative bands included.
            if (++m_LastBandId == int.MaxValue)
            {
                m_LastBandId = 1;
            }

            return m_LastBandId;
        }

        /// <summary>
        /// перегоняет массив actFloat в SVO
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        protected static void LoadFloatArray(float[] source, IOLEFloatArray target)
        {
            // reported is set by the first bad value and never cleared. From then on every
            // remaining element is written as 0, and at most one report is raised per call; for
            // example, {1, 2e9, 3} loads as {1, 0, 0}.
            bool reported = false;
            float v = 0;

            // The target is reset to empty and its growth step set to the source length before
            // appending. Each source element then adds one entry, either its value or 0.
            target.OLE_Alloc(0);
            target.OLE_SetAutoExpandDelta(source.Length);

            for (int i = 0; i < source.Length; ++i)
            {
                v = source[i];

                // Values beyond plus or minus 1e9 count as out of range.
                if (reported || (source[i] > 1e+09f) || (source[i] < -1e+09f))
                {
                    if (!reported)
                    {
                        string sourceText = ResourceLoaderStr.GetString("LoadFloatArray_Report_SourceCompare");
                        string messageText = ResourceLoaderStr.GetString("LoadFloatArray_Report_MessageCompare");
                        string reasonText = ResourceLoaderStr.GetString("LoadFloatArray_Report_ReasonCompare");
                        string recomendationText = ResourceLoaderStr.GetString("LoadFloatArray_Report_RecomendationCompare");
                        // The report carries the allowed range in its message and the offending
                        // value in its reason. It is raised as a background message rather than
                        // thrown.
                        VDException vde = new VDException
                            ("SignalViewerWorkerBase", MessageType.Critical, 0, sourceText, string.Format(
                            messageText, -1e+09f, 1e+09f), string.Format
                            (reasonText, v), recomendationText, ReportType.BackgroundMsg);
                        VDException.Report(vde);
                        reported = true;
                    }

                    target.OLE_Add(0);
                }
                else
                {
                    // If the panel rejects a value, 0 takes its place and the exception's source
                    // and message are reported. Through the reported flag, all later values also
                    // become 0.
                    try
                    {
                        target.OLE_Add(v);
                    }
                    catch (Exception error)
                    {
                        target.OLE_Add(0);
                        string reasonText = ResourceLoaderStr.GetString("LoadFloatArray_Report_ReasonCompare");
                        string recomendationText = ResourceLoaderStr.GetString("LoadFloatArray_Report_RecomendationCompare");
                        VDException vde = new VDException
                            ("SignalViewerWorkerBase", MessageType.Critical, 0, error.Source, error.Message, string.Format
                            (reasonText, v), recomendationText, ReportType.BackgroundMsg);
                        VDException.Report(vde);
                        reported = true;
                    }
                }
            }
        }

        /// <summary>
        /// перегоняет массив actUInt в SVO
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        protected static void LoadUIntArray(uint[] source, IOLEIntArray target)
        {
            // Unlike LoadFloatArray, there is no range check and no substitution; a failing Add
            // propagates to the caller.
            target.OLE_Alloc(0);
            target.OLE_SetAutoExpandDelta(source.Length);

            foreach (uint item in source)
            {
                target.OLE_Add(item);
            }
        }

        /// <summary>
        /// инициализирует ограничение спектра сигнала с переменной центральной частотой компонет SVO
        /// </summary>
        /// <param name="svoBandProp"></param>
        /// <param name="parameterNode"></param>
        protected static void InitSvoAbsBand(
                                                ISvo_BandProp svoBandProp,
                                                ScalarParameterNode parameterNode
                                            )
        {
            // Precondition: the parameter must be a BandNode. Each call takes a fresh band id from
            // the shared counter.
            BandNode bandNode = parameterNode as BandNode;
            BandProperties bandProp = bandNode.BProperties;

            svoBandProp.Description.Ident = GetNewBandId();
            svoBandProp.BandType.OLE_SetValue((uint)bandProp.BandType);
            svoBandProp.HighBandRange = bandProp.HighBandRange;
            svoBandProp.LowBandRange = bandProp.LowBandRange;
            svoBandProp.UnitType.OLE_SetValue((uint)bandProp.UnitType);
            svoBandProp.ValueType.OLE_SetValue((uint)bandProp.ParameterValueType);
            // Central frequency type 1 is set here for absolute bands; InitSvoRelBand later
            // overwrites it with 3.
            svoBandProp.CentralFreqType.OLE_SetValue(1u);

            // Alarm and warning levels come only from the Overall region, and each is copied only
            // when its flag is set. A missing region or flag leaves the panel's value as it was.
            ParamRegionNode pRegionNode = parameterNode.ParamRegions[ParamRegionTypes.Overall];

            if (pRegionNode != null)
            {
                ParamRegionProperties pRegionProp = pRegionNode.PRProperties;

                if (pRegionProp.HaveHighAlarmLevel)
                {
                    svoBandProp.alarmLevel = pRegionProp.HighAlarmLevel;
                }

                if (pRegionProp.HaveHighWarningLevel)
                {
                    svoBandProp.warnLevel = pRegionProp.HighWarningLevel;
                }
            }
        }

        /// <summary>
        /// инициализирует ограничение спектра сигнала с фикисрованной центральной частотой компонет SVO
        /// </summary>
        /// <param name="svoBandProp"></param>
        /// <param name="parameterNode"></param>
        /// <param name="channelNode"></param>
        protected static void InitSvoRelBand
            (
                ISvo_BandProp svoBandProp,
                ScalarParameterNode parameterNode,
                TachoChannelNode channelNode
            )
        {
            // The absolute setup runs first, and the lines below override the central frequency
            // type and add the tacho link and multiplier; reversing the order would lose those
            // overrides. Precondition: the parameter must be a RelBandNode.
            InitSvoAbsBand(svoBandProp, parameterNode);

            RelBandNode relBandNode = parameterNode as RelBandNode;
            RelBandProperties relBandProp = relBandNode.BProperties as RelBandProperties;

            svoBandProp.TachoPointId = channelNode.ParentModelPoint.ParentPoint.Properties.Number;
            svoBandProp.CentralFreqType.OLE_SetValue(3u);
            svoBandProp.CentralFreqValue = relBandProp.Multiplier;
        }

        /// <summary>
        /// инциализирует компонент SVO
        /// </summary>
        /// <param name="svoElement"></param>
        /// <param name="pointNode"></param>
        protected virtual void InitSvoElement(ISvo_Element svoElement, PointNode pointNode)
        {
            // The element's properties come from the point's grandparent machine element, its run
            // speeds from the point's machine model, and its feature frequencies from the point
            // itself.
            InitSvoElementProp(svoElement, pointNode.ParentMachineElement.ParentMachineElement);
            InitSvoElementRunSpeeds(svoElement, pointNode.ParentMachineModelNode);
            InitSvoElementFeatureFreqs(svoElement, pointNode);
        }

        #endregion

        #region hooks

        /// <summary>
        /// вызывается при создании окна для СВО
        /// </summary>
        protected virtual void OnCreate()
        {
            // Events are hooked only when the panel object implements the full view interface, and
            // the host is then assumed to be an AxASTD_SVOWrapper. An override of CreateMyActiveX
            // that returns another host must keep these two assumptions in step.
            if (m_ViewObject is IAstd_SignalViewObject)
            {
                AxASTD_SVOWrapper obj = (AxASTD_SVOWrapper)m_ActiveX;

                obj.activeSignalChanged +=
                    new AxASTD_SVO._IAstd_SignalViewObjectEvents_activeSignalChangedEventHandler(OnActiveSignalChanged);

                obj.runSpeedValueChanged +=
                    new _IAstd_SignalViewObjectEvents_runSpeedValueChangedEventHandler(OnRunSpeedValueChanged);

                obj.signalSortChanged +=
                    new _IAstd_SignalViewObjectEvents_signalSortChangedEventHandler(OnSignalSortChanged);

                obj.signalTypeChanged +=
                    new _IAstd_SignalViewObjectEvents_signalTypeChangedEventHandler(OnSignalTypeChanged);

                obj.unitTypeChanged +=
                    new _IAstd_SignalViewObjectEvents_unitTypeChangedEventHandler(OnUnitTypeChanged);
            }
        }

        /// <summary>
        /// вызывается при разрушении окна для СВО
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (m_ViewObject is IAstd_SignalViewObject)
            {
                AxASTD_SVOWrapper obj = (AxASTD_SVOWrapper)m_ActiveX;

                // Removing freshly created delegates works because delegates that wrap the same
                // method on the same instance compare equal.
                obj.activeSignalChanged -=
                    new AxASTD_SVO._IAstd_SignalViewObjectEvents_activeSignalChangedEventHandler(OnActiveSignalChanged);

                obj.runSpeedValueChanged -=
                    new _IAstd_SignalViewObjectEvents_runSpeedValueChangedEventHandler(OnRunSpeedValueChanged);

                obj.signalSortChanged -=
                    new _IAstd_SignalViewObjectEvents_signalSortChangedEventHandler(OnSignalSortChanged);

                obj.signalTypeChanged -=
                    new _IAstd_SignalViewObjectEvents_signalTypeChangedEventHandler(OnSignalTypeChanged);

                obj.unitTypeChanged -=
                    new _IAstd_SignalViewObjectEvents_unitTypeChangedEventHandler(OnUnitTypeChanged);
            }
        }

        /// <summary>
        /// создает окно для СВО
        /// </summary>
        protected virtual AxHost CreateMyActiveX()
        {
            // Virtual factory that CreateActiveX calls to obtain the host control.
            return new AxASTD_SVOWrapper();
        }

        /// <summary>
        /// инциализирует точку SVO
        /// </summary>
        /// <param name="svoPoint"></param>
        /// <param name="pointNode"></param>
        protected virtual void InitSvoPoint(ISvo_Point svoPoint, PointNode pointNode)
        {
            MachinePoint machinePoint = pointNode.Properties;
            ModelPointProperties modelPointProp = pointNode.ModelPoint.MPointProperties;

            // The point is set up as single-channel. It is identified by the machine point's order
            // number and number, with its name and suffix taken from the model point.
            svoPoint.settings.Channels = 1;

            svoPoint.settings.Description.Ident = machinePoint.OrderNumer;
            svoPoint.settings.Description.Name = modelPointProp.Name;
            svoPoint.settings.Suffix = modelPointProp.Suffix;
            svoPoint.settings.PointNumber = machinePoint.Number;

            WaveNode wave = null;

            // The first channel whose signal is FFT and is also a WaveNode supplies the bands. If
            // no channel qualifies, the point gets no bands.
            foreach (KeyValuePair<Guid, ChannelNode> item in pointNode.ModelPoint.Channels)
            {
                if (item.Value.Signal.SignalType == SignalTypes.FFT)
                {
                    wave = item.Value.Signal as WaveNode;
                }

                if (wave != null)
                {
                    break;
                }
            }

            if (wave != null)
            {
                ISvo_BandProp bandProperties = null;
                RelBandNode relBandNode = null;

                foreach (KeyValuePair<Guid, BandNode> item in wave.Bands)
                {
                    ScalarParameterNode scalarParameter = item.Value;

                    // Only amplitude-valued BandNodes become panel bands; other value types and
                    // non-band parameters are skipped.
                    if (scalarParameter.ParamProperties.ParameterValueType != ValueTypes.Amplitude)
                    {
                        continue;
                    }

                    BandNode bandNode = scalarParameter as BandNode;

                    if (bandNode == null)
                    {
                        continue;
                    }

                    // Absolute bands are added directly. Relative and RelativeToKFactor bands need
                    // a linked rotation with the same rotation number and a tacho channel,
                    // otherwise no band is added. Other band types add nothing.
                    switch (bandNode.BProperties.BandType)
                    {
                        case BandTypes.Absolute:
                            try
                            {
                                // The band object is released and its variable cleared even if
                                // initialization throws.
                                svoPoint.Bands.Add(out bandProperties);
                                InitSvoAbsBand(bandProperties, scalarParameter);
                            }
                            finally
                            {
                                if (bandProperties != null)
                                {
                                    Marshal.ReleaseComObject(bandProperties);
                                    bandProperties = null;
                                }
                            }
                            break;
                        case BandTypes.RelativeToKFactor:
                        case BandTypes.Relative:
                            relBandNode = (scalarParameter as RelBandNode);

                            foreach (KeyValuePair<Guid, LinkedRotationNode> linkedRotation in pointNode.ParentMachineElement.LinkedRotations)
                            {
                                // Only the first rotation with a matching number is considered; if
                                // it has no channel, the search stops there.
                                if (linkedRotation.Value.ModelRotation.RtoProperties.Number == relBandNode.RotationNumber)
                                {
                                    if (linkedRotation.Value.LinkedChannel == null)
                                    {
                                        break;
                                    }

                                    svoPoint.Bands.Add(out bandProperties);
                                    InitSvoRelBand(bandProperties,
                                                    scalarParameter,
                                                    linkedRotation.Value.LinkedChannel);

                                    break;
                                }
                            }

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// вызывает событие изменения активного сигнала панели
        /// </summary>
        private void OnActiveSignalChanged(object sender, _IAstd_SignalViewObjectEvents_activeSignalChangedEvent e)
        {
            // Wraps the panel's event data in a .NET args object and raises the event with this
            // worker as sender. With no subscribers, nothing is created.
            if (m_ActiveSignalChanged != null)
            {
                m_ActiveSignalChanged(this, new ActiveSignalChangedEventArgs(e));
            }
        }

        /// <summary>
        /// вызывает событие изменения скорости вращения ротора
        /// </summary>
        private void OnRunSpeedValueChanged(object sender, _IAstd_SignalViewObjectEvents_runSpeedValueChangedEvent e)
        {
            // Follows the same pattern for run speed changes reported by the panel.
            if (m_RunSpeedValueChanged != null)
            {
                m_RunSpeedValueChanged(this, new RunSpeedValueChangedEventArgs(e));
            }
        }

        /// <summary>
        /// вызывает событие изменения сортировки сигнального списка панели
        /// </summary>
        private void OnSignalSortChanged(object sender, _IAstd_SignalViewObjectEvents_signalSortChangedEvent e)
        {
            if (m_SignalSortChanged != null)
            {
                m_SignalSortChanged(this, new SignalSortChangedEventArgs(e));
            }
        }

        /// <summary>
        /// вызывает событие изменения типа сигнала отображаемого панелью (FFT/Atten.)
        /// </summary>
        private void OnSignalTypeChanged(object sender, _IAstd_SignalViewObjectEvents_signalTypeChangedEvent e)
        {
            if (m_SignalTypeChanged != null)
            {
                m_SignalTypeChanged(this, new SignalTypeChangedEventArgs(e));
            }
        }

        /// <summary>
        /// вызывает событие изменения типа размерности (e/v/a) на панели
        /// </summary>
        private void OnUnitTypeChanged(object sender, _IAstd_SignalViewObjectEvents_unitTypeChangedEvent e)
        {
            if (m_UnitTypeChanged != null)
            {
                m_UnitTypeChanged(this, new UnitTypeChangedEventArgs(e));
            }
        }

        private void UpdateActiveSignalColor()
        {
            if (m_ViewObject == null)
            {
                return;
            }

            // The panel colour is unpacked with red in the low byte, green in the next and blue in
            // the third; the top byte is ignored. For example, 0x0000FF becomes pure red and
            // 0xFF0000 pure blue.
            uint color = m_ViewObject.ScreenViewProp.LineProp.ActiveSignalColor;
            m_ActiveSignalColor = Color.FromArgb((byte)color, (byte)(color >> 8), (byte)(color >> 16));
        }

        #endregion

        #region system

        /// <summary>
        /// окно СВО
        /// </summary>
        private AxHost m_ActiveX;

        /// <summary>
        /// гуид точки загруженной в СВО
        /// </summary>
        private Guid m_PointConfigurationLoadedLocalGuid = Guid.Empty;

        /// <summary>
        /// гуид машины загруженной в СВО
        /// </summary>
        private Guid m_MachineConfigurationLoadedLocalGuid = Guid.Empty;

        #endregion
    }
}
