using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
    /// <summary>
    /// Контрол, отображающий вкладки замеров по направлениям
    /// </summary>
    internal sealed partial class PointChannelTabs : UserControl
    {
        private static readonly ImageList m_imgIcons;
        private readonly DirectionTypes[] m_OrderedDirections = new DirectionTypes[] {DirectionTypes.DirV, DirectionTypes.VBearingCap, 
            DirectionTypes.DirH, DirectionTypes.HBearingCap, DirectionTypes.DirA};//упорядоченный массив направлений

        #region Обертка данных, связанных с вкладкой
        public class ChannelTabData
        {
            public readonly DirectionTypes DirType;
            public readonly Guid СhannelId;

            public ChannelTabData(DirectionTypes dirType, Guid сhannelId)
            {
                this.DirType = dirType;
                this.СhannelId = сhannelId;
            }
        }
        #endregion

        //Статический конструктор
        static PointChannelTabs()
        {
            m_imgIcons = new ImageList();
            m_imgIcons.ColorDepth = ColorDepth.Depth8Bit;
            m_imgIcons.ImageSize = new Size(16, 16);
            m_imgIcons.TransparentColor = System.Drawing.Color.Transparent;
        }


        /// <summary>
        /// Конструктор
        /// </summary>
        public PointChannelTabs()
        {
            InitializeComponent();

            tabChannels.ImageList = m_imgIcons;
        }

        private void PointChannelTabs_Load(object sender, EventArgs e)
        {
            // Изменить размер вкладок - ширину можно не изменять

            tabChannels.ItemSize = new Size(0, tabChannels.ItemSize.Height + 3);
            tabChannels.Height = tabChannels.ItemSize.Height + 3;
        }

        /// <summary>
        /// Установить тип сигнала, для которого должны быть отображены закладки
        /// </summary>
        /// <param name="signalType">тип сигнала для работы в компоненте</param>
        public void SetSignalType(SignalTypes signalType)
        {
            m_SignalType = signalType;
        }

        private void FreeAndRemoveTabPage(TabPage tab)
        {
            tab.Tag = null;
            tabChannels.TabPages.Remove(tab);
        }

        #region Работа со страницами для каналов

        private SignalTypes? m_SignalType = null;

        #region Предопределенные имена, иконки, текста

        /// <summary>
        /// Получить ключевые элементы UI вкладки (используются для выбора иконки и текста вкладки)
        /// </summary>
        private static void GetNamesForDirection(DirectionTypes dir, out string titleRes, out string iconName)
        {
            // The bearing caps share the title and icon of DirV and DirH, and DirY and DirX reuse
            // their Y and X icons. Other directions get only the bare prefix and an empty icon name.
            titleRes = "PointChannelTabs_";
            iconName = "";
            switch (dir)
            {
                case DirectionTypes.DirV:
                case DirectionTypes.VBearingCap:
                    titleRes += "DirV";
                    iconName = "DirectionY";
                    break;
                case DirectionTypes.DirH:
                case DirectionTypes.HBearingCap:
                    titleRes += "DirH";
                    iconName = "DirectionX";
                    break;
                case DirectionTypes.DirY:
                    titleRes += "DirY";
                    iconName = "DirectionY";
                    break;
                case DirectionTypes.DirX:
                    titleRes += "DirX";
                    iconName = "DirectionX";
                    break;
                case DirectionTypes.DirA:
                    titleRes += "DirA";
                    iconName = "DirectionZ";
                    break;
            }
        }

        /// <summary>
        /// Получить имя иконки, названной в соответствии с уровнем соответствия аналитических данных и его признаком(аларм/варнинг)
        /// </summary>
        private static string GetIconNameForAlarmType(DirectionTypes dirType, EventStatusTypes eventType)
        {
            string titleRes, iconName;
            GetNamesForDirection(dirType, out titleRes, out iconName);

            switch (eventType)
            {
                case EventStatusTypes.DevicesError://недостоверные данные
                case EventStatusTypes.Absence:
                    return iconName + "_ExclamationAlarm";
                case EventStatusTypes.RevisionForecast://прогнозирование
                case EventStatusTypes.RevisionRequired:
                    return iconName + "_ExclamationWarning";
                case EventStatusTypes.Normal:
                default:
                    return iconName;
            }
        }

        /// <summary>
        /// Добавить в список иконок тревожные иконки для страницы направления
        /// </summary>
        /// <param name="directionName"></param>
        private static void AddTabPageAlarmedIcons(string directionName)
        {
            string warnKey = directionName + "_ExclamationWarning";
            string alarmKey = directionName + "_ExclamationAlarm";

            Icon origIcon = ResourceLoaderGra.GetIcon(directionName);

            //Создание составных иконок только один раз, на весь сеанс
            if (!m_imgIcons.Images.ContainsKey(alarmKey))
            {
                Icon alarmIcon = IconTools.CombineIcons(new Icon[]{origIcon,
                    ResourceLoaderGra.GetIcon("ExclamationAlarm")}, origIcon.Size);
                m_imgIcons.Images.Add(alarmKey, alarmIcon);
            }

            if (!m_imgIcons.Images.ContainsKey(warnKey))
            {
                Icon warnIcon = IconTools.CombineIcons(new Icon[]{origIcon,
                    ResourceLoaderGra.GetIcon("ExclamationWarning")}, origIcon.Size);
                m_imgIcons.Images.Add(warnKey, warnIcon);
            }
        }

        /// <summary>
        /// Заполнить страницу по информации о направлении канала
        /// </summary>
        /// <param name="tabPage"></param>
        /// <param name="dirType"></param>
        private static void FillTabPageMetainfo(TabPage tabPage, DirectionTypes dirType)
        {
            string titleRes, iconName;
            GetNamesForDirection(dirType, out titleRes, out iconName);

            tabPage.Name = titleRes;
            tabPage.Text = ResourceLoaderStr.GetString(titleRes);

            //Иконки для вкладок-направлений создаем один раз
            IconTools.AddIconFromResources(m_imgIcons, iconName);

            AddTabPageAlarmedIcons(iconName);

            // The key must match one added above; GetIconNameForAlarmType builds its alarm keys
            // from the same iconName.
            tabPage.ImageKey = iconName;
        }

        #endregion

        /// <summary>
        /// Пересоздаем страницы, если они не те
        /// </summary>
        private void RenewTabPages(Dictionary<DirectionTypes, Guid> channels)
        {
            int i;
            TabPage tab;
            // The loop walks backwards so that removing a page does not shift the pages still to
            // be visited. The selected page is kept so that the visible page is reused and not
            // rebuilt.
            for (i = tabChannels.TabPages.Count - 1; i >= 0; i--)
            {
                tab = tabChannels.TabPages[i];
                if (tab != tabChannels.SelectedTab)
                {
                    FreeAndRemoveTabPage(tab);
                }
                //Убрать лишние TabPages
                //отображать вкладки, только если они - ChannelNode  
                else if (!(tabChannels.SelectedTab.Tag is ChannelTabData))
                {
                    // A selected page with no ChannelTabData, such as the designer's placeholder
                    // page, is dropped as well.
                    tabChannels.TabPages.Remove(tab);
                }
            }

            //Немного странный код, ищет ту страницу, что уже отображается и проверяет на соответствие новым каналам
            DirectionTypes curSelectedDirType = DirectionTypes.ModDirection;
            if (tabChannels.SelectedTab != null)
            {
                if (tabChannels.SelectedTab.Tag is ChannelTabData)
                {
                    curSelectedDirType = (tabChannels.SelectedTab.Tag as ChannelTabData).DirType;
                }

                //Если текущая страница соответствует новому каналу, только обновляем ее данные
                if (channels.ContainsKey(curSelectedDirType))
                {
                    tabChannels.SelectedTab.Tag = new ChannelTabData(curSelectedDirType, channels[curSelectedDirType]);
                }
                else
                    //перебираем все доступные каналы, сначала совсем тот же, или VBearingCap или HBearingCap
                    for (int j = 0; j < m_OrderedDirections.Length; j++)
                    {
                        DirectionTypes nextDirType = m_OrderedDirections[j];
                        if (channels.ContainsKey(nextDirType))
                        {
                            FillTabPageMetainfo(tabChannels.SelectedTab, nextDirType);
                            tabChannels.SelectedTab.Tag = new ChannelTabData(nextDirType, channels[nextDirType]);
                            curSelectedDirType = nextDirType;
                            break;
                        }
                    }

                //Создаем остальные направления, удаляя нужные из списка channels
                channels.Remove(curSelectedDirType);
            }

            int curPos = 0;
            for (int j = 0; j < m_OrderedDirections.Length; j++)
            {
                DirectionTypes curDirType = m_OrderedDirections[j];
                if (!channels.ContainsKey(curDirType))
                {
                    // When the loop reaches the kept page's direction it steps past that page.
                    // This way new tabs land before or after it in the fixed order, e.g. with H
                    // selected and V, A present, the result is V, H, A.
                    if (curDirType == curSelectedDirType)
                    {
                        curPos++;
                    }
                    continue;
                }

                tabChannels.TabPages.Insert(curPos, "");

                TabPage tabPage = tabChannels.TabPages[curPos];
                tabPage.UseVisualStyleBackColor = true;
                FillTabPageMetainfo(tabPage, curDirType);
                tabPage.Tag = new ChannelTabData(curDirType, channels[curDirType]);

                curPos++;
            }

            tabChannels.Refresh();

            if (tabChannels.TabPages.Count == 0)
            {
                return;
            }

            if (tabChannels.SelectedTab == null)
            {
                tabChannels.SelectedTab = tabChannels.TabPages[0];
            }

            // TabPageShown is raised both for a kept page and for a newly selected first page.
            if (_tabPageShown != null)
            {
                _tabPageShown(tabChannels, new ChannelTabEventArgs(tabChannels.SelectedTab));
            }

            // The flag is set so the next MouseDown does not raise TabPageShown a second time for
            // a selection made here.
            m_IsSelected = true;//skip event handling
        }

        #endregion

        #region Открытые свойства и методы


        /// <summary>
        /// Eventhandlers for the user control for processing specific ChannelTabPages.
        /// </summary>
        private EventHandler<ChannelTabEventArgs> _tabPageHiding;
        private EventHandler<ChannelTabEventArgs> _tabPageShown;

        /// <summary>
        /// Событие, вызываемое перед потерей фокуса страницей
        /// </summary>
        public event EventHandler<ChannelTabEventArgs> TabPageHiding
        {
            add { this._tabPageHiding += value; }
            remove { this._tabPageHiding -= value; }
        }

        /// <summary>
        /// Событие, вызываемое при получении фокуса страницей 
        /// </summary>
        public event EventHandler<ChannelTabEventArgs> TabPageShown
        {
            add { this._tabPageShown += value; }
            remove { this._tabPageShown -= value; }
        }

        /// <summary>
        /// Обновить закладки по информации из выбранной точки, учитывая тип сигнала
        /// </summary>
        public void RenewTabPages(PointNode pointNode)
        {
            if (!m_SignalType.HasValue)
            {
                // SetSignalType must be called first; the nullable stays null until then.
                throw new ApplicationException("Не указан тип сигнала");
            }
            if (pointNode==null)
            {
                //Убрать все TabPages
                int i;
                for (i = tabChannels.TabPages.Count - 1; i >= 0; i--)
                {
                    FreeAndRemoveTabPage(tabChannels.TabPages[i]);
                }
                return;
            }

            Dictionary<DirectionTypes, Guid> channels = new Dictionary<DirectionTypes, Guid>(pointNode.ModelPoint.Channels.Count);
            foreach (KeyValuePair<Guid, ChannelNode> ch in pointNode.ModelPoint.Channels)
            {
                //для сигнала типом (-1) выводятся каналы любых типов
                if (ch.Value.Signal.SignalType != m_SignalType &&
                    m_SignalType != SignalTypes.NotSignal && m_SignalType != null)
                {
                    continue;
                }

                ChannelProperties chVO = ch.Value.ChProperties;
                if (channels.ContainsKey(chVO.Direction))
                {
                    // Two channels with one direction are an error for a concrete signal type. For
                    // -1 the later channel overwrites the earlier in the dictionary.
                    if (m_SignalType != SignalTypes.NotSignal && m_SignalType != null)
                    {
                        throw new ApplicationException("Уже добавлен канал с таким направлением");
                    }
                }
                channels[chVO.Direction] = ((Description)chVO).Identifier;
            }

            RenewTabPages(channels);
        }

        /// <summary>
        /// Информацию о текущем тэбе выбранной точки
        /// </summary>
        public ChannelTabData CurrentTabData
        {
            get
            {
                if (tabChannels.SelectedTab == null)
                {
                    return null;
                }
                else if (tabChannels.SelectedTab.Tag == null)
                {
                    return null;
                }
                return (tabChannels.SelectedTab.Tag as ChannelTabData);
            }
        }

        /// <summary>
        /// Отобразить иконку, показывающую состояние аналитических данных по каждому каналу
        /// </summary>
        public void DisplayAlarmIcon(PointAlarmsDO alarms)
        {
            foreach(TabPage tab in tabChannels.TabPages)
            {
                if (tab.Tag is ChannelTabData)
                {
                    ChannelTabData chData = tab.Tag as ChannelTabData;

                    EventStatusTypes eventType = EventStatusTypes.Undefined;
                    // A channel missing from the alarm map gets Undefined, which falls to the
                    // default case and shows the plain direction icon.
                    if (alarms.ChannelsAlarm.ContainsKey(chData.СhannelId))
                    {
                        eventType = alarms.ChannelsAlarm[chData.СhannelId];
                    }

                    string iconName = GetIconNameForAlarmType(chData.DirType, eventType);
                    tab.ImageKey = iconName;
                }
            }
        }


        /// <summary>
        /// Активизировать заданное направление
        /// </summary>        
        public void SwitchToChannelTab(DirectionTypes channelDir)
        {
            if (CurrentTabData==null)
            {
                return;
            }
            if (CurrentTabData.DirType == channelDir)
            {
                return;
            }
            for (int i = 0; i < tabChannels.TabCount; i++)
            {
                ChannelTabData vTabData = tabChannels.TabPages[i].Tag as ChannelTabData;
                if (vTabData != null && vTabData.DirType==channelDir)
                {
                    tabChannels.SelectedIndex = i;
                    break;
                }
            }
        }

        #endregion


        #region Отслеживание событий перехода с одной страницы на другую и отсылка их родительским контролам
        /// <summary>
        /// Аргументы события с информацией о том, страницы какого канала показываются/прячутся
        /// </summary>
        public class ChannelTabEventArgs : EventArgs
        {
            public readonly ChannelTabData TabData;

            public ChannelTabEventArgs(TabPage tabPage)
            {
                TabData = tabPage.Tag as ChannelTabData;
            }
        }

        /// <summary>
        /// Страница, которая уже была активна, теряет фокус?
        /// </summary>
        private void tabChannels_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            //Баг с нулевой страницей: если вторая страница была активна и с нее уходишь, собыитие срабатывает на второй и на нулевой (которой фактически не было)
            if (e.TabPage == null)
            {
                return;
            }

            MainForm.UseWaitCursorForLongOperation();

            try
            {
                if (_tabPageHiding != null)
                {
                    _tabPageHiding(this, new ChannelTabEventArgs(e.TabPage));
                }
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }


        /// <summary>
        /// Сбросить признак, чтобы обработчик tabChannels_MouseDown оповестил о показе новой вкладки
        /// </summary>
        private void tabChannels_Selected(object sender, TabControlEventArgs e)
        {
            // Selected clears the flag and the MouseDown that follows raises TabPageShown. So
            // TabPageShown fires for a selection made with the mouse, not for one made by setting
            // SelectedIndex.
            m_IsSelected = false;
        }
        private void tabChannels_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_IsSelected)
            {
                return;
            }

            m_IsSelected = true;

            MainForm.UseWaitCursorForLongOperation();

            TabPage curTab = tabChannels.SelectedTab;
            if (curTab == null)
            {
                return;
            }

            curTab.Show();

            try
            {
                if (_tabPageShown != null)
                {
                    _tabPageShown(this, new ChannelTabEventArgs(curTab));
                }
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }

        private bool m_IsSelected = false;
        #endregion
    }
}
