/*
 * Hosts the track view ActiveX control in a WinForms parent and wraps its COM view object for the
 * derived viewer workers. CreateActiveX must run first: it sets m_ViewObject, which most other
 * members use, and hooks the object's events so they are raised again as .NET events.
 * ActivateControl configures the control, LoadData replaces its tracks, and view and user
 * properties move to and from a file or byte array through a storage wrapper. DestroyActiveX
 * unhooks the events and disposes the host.
 */
using System;

using System.Windows.Forms;

using Zenledor.VDECommon;
using SysaBex;
using VO_DataObjects;
using VO_DomainObjects;
using Zenledor.VDEFacade;
using System.Runtime.InteropServices;

namespace Zenledor.VDEaxTrackVO
{
    /// <summary>
    /// Class is implemented the common resources of the TrackVO-Control.
    /// </summary>
    public class TrackViewerWorkerBase
    {
        public TrackViewerWorkerBase(RefTable refTable)
        {
            m_RefTable = refTable;
        }

        public System.Windows.Forms.AxHost ActiveX
        {
            get { return m_ActiveX; }
        }

        public bool IsActiveXCreated
        {
            get { return bAXCreated; }
        }
        
        /// <summary>
        /// Shuts down any earlier activation first, then sets the language and enables only the
        /// statistics line view with four panels; the settings apply on Commit.
        /// </summary>
        public void ActivateControl()
        {
            DeactivateControl();

            ITrackVO_Init it_init = m_ViewObject.Init();            
            ushort lang = CommonLocaleInfo.GetVdeRunningLanguage();
            it_init.setLanguage(lang);

            ITrackVO_Config config = m_ViewObject.Configuration();
            config.EnableDragDropAdd(false);
            config.EnableDragDropDelete(false);
            config.EnableViewTypes((uint)TrackViewType.TrackVOas_ParamStatLine);
            config.EnablePanels(
                (uint)TrackPanel.TrackVOas_GeneralPanel |
                (uint)TrackPanel.TrackVOas_FilterPanel |
                (uint)TrackPanel.TrackVOas_GraphLineList |
                (uint)TrackPanel.TrackVOas_GraphPropPanel);
            config.Commit();

            m_Activated = true;
        }
        /// <summary>
        /// m_Activated keeps ShutDown from running twice or before any ActivateControl.
        /// </summary>
        public virtual void DeactivateControl()
        {
            if (m_Activated)
            {
                m_ViewObject.ShutDown();
                m_Activated = false;
            }
        }

        /// <summary>
        /// Does nothing until CreateActiveX has run.
        /// </summary>
        public void SetSorting(bool timeAscending)
        {
            if (m_ViewObject != null)
                m_ViewObject.UserProp().Sort(timeAscending);
        }

        /// <summary>
        /// Returns quietly when there is no view object or the file does not load, leaving the
        /// control's current layout.
        /// </summary>
        public void LoadViewProp()
        {
            if (m_ViewObject == null)
                return;

            StorageWrapper storage = new StorageWrapper();
            if (!storage.LoadFromFile(ViewPropFileName))
                return;

            ITrackVO_Storage it_Storage = m_ViewObject.Storage();
            it_Storage.LoadViewProp((SysaBex.IStorage)storage.Storage);
        }

        /// <summary>
        /// Returns false before CreateActiveX; otherwise saves to ViewPropFileName, which only the
        /// derived constructors set.
        /// </summary>
        public bool SaveViewProp()
        {
            if (ActiveX == null)
                return false;

            StorageWrapper storage = new StorageWrapper();
            ITrackVO_Storage it_Storage = m_ViewObject.Storage();
            it_Storage.SaveViewProp((SysaBex.IStorage)storage.Storage);
            storage.SaveToFile(ViewPropFileName);

            return true;
        }
        /// <summary>
        /// A null array is ignored; COM errors with either listed code are swallowed and any other
        /// COM error is rethrown. The storage interface is released in finally whether or not
        /// loading succeeded.
        /// </summary>
        public void LoadUserProp(Byte[] propArray)
        {
            if (propArray == null)
                return;

            StorageWrapper storage = null;
            ITrackVO_Storage it_Storage = null;
            try
            {
                storage = new StorageWrapper();
                storage.AsByteArray = propArray;
                it_Storage = m_ViewObject.Storage();
                it_Storage.LoadUserProp((SysaBex.IStorage)storage.Storage);
            }
            catch (COMException ex)
            {
                if (ex.ErrorCode != -2147459071 &&
                    ex.ErrorCode != -2147397630)
                    throw;
            }
            finally
            {
                if (it_Storage != null)
                    Marshal.ReleaseComObject(it_Storage);
            }
        }
        /// <summary>
        /// propArray stays null when no view object exists.
        /// </summary>
        public void SaveUserProp(out Byte[] propArray)
        {
            propArray = null;
            StorageWrapper storage = new StorageWrapper();

            if (m_ViewObject != null)
            {
                ITrackVO_Storage it_Storage = m_ViewObject.Storage();
                it_Storage.SaveUserProp((SysaBex.IStorage)storage.Storage);
                propArray = storage.AsByteArray;
            }
        }

        /// <summary>
        /// Hosts the track view control in parentControl (filling it) and takes its view object;
        /// the view object's events are forwarded to ChangedActiveChartEvent and
        /// ChangedCurrentParameterEvent.
        /// </summary>
        public void CreateActiveX(Control parentControl)
        {
            m_ActiveX = null;
            m_ViewObject = null;

            parentControl.SuspendLayout();
            m_ActiveX = new AxSysaBex.AxQUAVADORWrapper();
            ((System.ComponentModel.ISupportInitialize)(m_ActiveX)).BeginInit();
            m_ActiveX.Dock = DockStyle.Fill;
            m_ActiveX.TabIndex = 0;
            parentControl.Controls.Add(m_ActiveX);
            ((System.ComponentModel.ISupportInitialize)(m_ActiveX)).EndInit();
            parentControl.ResumeLayout(true);

            // The view object is taken only after the host is in the parent and EndInit has run,
            // and events are hooked before bAXCreated is set.
            m_ViewObject = (SysaBex.IJalveno_TrackViewObject)m_ActiveX.GetOcx();
            SubscribeToViewObjectEvents();
            bAXCreated = true;
        }

        /// <summary>
        /// Unsubscribes before clearing m_ViewObject because the unsubscribe step casts that field;
        /// the host is removed from its parent before it is disposed.
        /// </summary>
        public void DestroyActiveX()
        {
            if (m_ActiveX == null)
                return;

            UnsubscribeFromViewObjectEvents();
            m_ViewObject = null;

            m_ActiveX.Parent.Controls.Remove(m_ActiveX);
            m_ActiveX.Dispose();
            m_ActiveX = null;
            bAXCreated = false;
        }

        /// <summary>
        /// UnsubscribeFromViewObjectEvents must remove these same three handlers.
        /// </summary>
        private void SubscribeToViewObjectEvents()
        {
            _IJalveno_TrackViewObjectEvents_Event events = (_IJalveno_TrackViewObjectEvents_Event)m_ViewObject;
            events.add_ChangedActiveChart(ChangedActiveChartEventHandler);
            events.add_ChangedFreqUnitType(ChangedFreqUnitTypeEventHandler);
            events.add_ChangedCurrentParameter(ChangedCurrentParameterEventHandler);
        }

        private void UnsubscribeFromViewObjectEvents()
        {
            _IJalveno_TrackViewObjectEvents_Event events = (_IJalveno_TrackViewObjectEvents_Event)m_ViewObject;
            events.remove_ChangedActiveChart(ChangedActiveChartEventHandler);
            events.remove_ChangedFreqUnitType(ChangedFreqUnitTypeEventHandler);
            events.remove_ChangedCurrentParameter(ChangedCurrentParameterEventHandler);
        }

        public event EventHandler<TrackViewEventArgs<uint>> ChangedActiveChartEvent;
        public event EventHandler<TrackViewEventArgs<int>> ChangedCurrentParameterEvent;

        /// <summary>
        /// Skips RemoveAll and Commit when the control already holds no tracks.
        /// </summary>
        public void ClearData()
        {
            ITrackVO_Data it_Data = m_ViewObject.Data();
            if (it_Data.Count == 0)
                return;

            it_Data.RemoveAll();
            it_Data.Commit();
        }
        /// <summary>
        /// Existing data is cleared first, so any null argument leaves the control empty rather
        /// than showing old tracks; the parameter is defined before tracks are added, and one
        /// Commit applies both.
        /// </summary>
        public void LoadData(SysaBex.IJalvenoDict_ParamProp paramProp, Object paramCustomProp, IAstdDict_TrackData[] trackDatas)
        {
            ClearData();

            if (paramProp == null)
                return;
            if (paramCustomProp == null)
                return;
            if (trackDatas == null)
                return;

            ITrackVO_Data it_Data = m_ViewObject.Data();
            it_Data.DefineParameter(paramProp, paramCustomProp);
            foreach (IAstdDict_TrackData it_td in trackDatas)
                it_Data.Add(it_td);

            it_Data.Commit();
        }
        
        /// <summary>
        /// Returns -1 without a view object; otherwise the uint BaseChart value cast to int.
        /// </summary>
        public int GetBaseChartIndex()
        {
            if (m_ViewObject != null)
            {
                uint index = m_ViewObject.UserProp().AddingLines().BaseChart;
                m_ViewObject.UserProp().AddingLines();
                return (int)index;
            }

            return -1;
        }
        /// <summary>
        /// Returns 0 after setting BaseChart, or -1 when there is no view object.
        /// </summary>
        public int SetBaseChartIndex(uint num)
        {
            if (m_ViewObject != null)
            {
                m_ViewObject.UserProp().AddingLines().BaseChart = num;
                return 0;
            }

            return -1;
        }

        private void ChangedActiveChartEventHandler(ref uint dwId)
        {
            // Copying the delegate to a local means a subscriber detaching on another thread
            // between check and call cannot make it null.
            var handler = ChangedActiveChartEvent;
            if (handler != null)
                handler(this, new TrackViewEventArgs<uint>(dwId));
        }
        private void ChangedFreqUnitTypeEventHandler(EN_UNIT_TYPES_tag aUnitType )
        {
        }
        private void ChangedCurrentParameterEventHandler(int parameterID)
        {
            var handler = ChangedCurrentParameterEvent;
            if (handler != null)
                handler(this, new TrackViewEventArgs<int>(parameterID));
        }

        /// <summary>
        /// Builds a new parameter description: a unit type with the given ID and abbreviation plus
        /// a description whose visible name is paramName; callers cast the result to the SysaBex
        /// interface LoadData takes.
        /// </summary>
        protected VO_DomainObjects.IAstdDict_ParamProp GetParamProp(uint unitID, string unitName, string paramName)
        {
            CoEN_UNIT_TYPESClass unitType = new CoEN_UNIT_TYPESClass();
            VO_DomainObjects.IEN_UNIT_TYPES it_unitType = (VO_DomainObjects.IEN_UNIT_TYPES)unitType;
            it_unitType.OLE_SetValue(unitID);
            it_unitType.OLE_SetDescription(unitName);

            CoAstdDict_DescriptionClass description = new CoAstdDict_DescriptionClass();
            IAstdDict_Description it_description = (IAstdDict_Description)description;
            it_description.VisibleName = paramName;

            CoAstdDict_ParamPropClass paramProp = new CoAstdDict_ParamPropClass();
            VO_DomainObjects.IAstdDict_ParamProp it_paramProp = (VO_DomainObjects.IAstdDict_ParamProp)paramProp;
            it_paramProp.UnitType = unitType;
            it_paramProp.Description = description;

            return (VO_DomainObjects.IAstdDict_ParamProp)paramProp;
        }
        /// <summary>
        /// Creates new attributes stamped with the given time.
        /// </summary>
        protected CoAstdDict_DataAttributes GetDataAttributes(DateTime time)
        {
            CoAstdDict_DataAttributes attributes = new CoAstdDict_DataAttributesClass();
            IAstdDict_DataAttributes it_attr = (IAstdDict_DataAttributes)attributes;
            it_attr.DataTime = time;

            return attributes;
        }

        protected System.Windows.Forms.AxHost m_ActiveX;
        /// <summary>
        /// Set at the end of CreateActiveX and cleared in DestroyActiveX, in step with m_ActiveX.
        /// </summary>
        protected bool bAXCreated;
        protected string ViewPropFileName;

        /// <summary>
        /// Set by CreateActiveX and cleared by DestroyActiveX; members that use it without a null
        /// check need CreateActiveX to have run.
        /// </summary>
        protected SysaBex.IJalveno_TrackViewObject m_ViewObject;
        protected bool m_Activated;

        protected RefTable m_RefTable;
    }
}
