/*
 * Keeps, for one machine model, in-memory indexes of its measurement points and of the model
 * points, channels, regime and RPM parameters, monitoring formulas and parameter regions reached
 * from them. It can also swap that whole set out to a temporary file and back. Set methods
 * register objects keyed by DOIdentifier, where the first registration wins on a repeated id, and
 * Get methods look them up, returning null when absent. Unload serializes the set through the
 * StructForSave holder and then nulls every reference. Load deserializes it and reassigns the
 * fields, so between those two calls any member that reads a map or the model throws. The set
 * lives in memory from construction until the first Unload.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using System.IO;
using System.Diagnostics;
using Zenledor.VDECommon;
using Zenledor.DomainObjects;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zenledor.VDEHModel
{
    internal sealed class MachineModelDispatcher : CommonNodeDispatcher
    {
        /// <summary>
        /// Model whose Properties supply the name for trace output and the identifier sent with
        /// PointsChanged; null while unloaded.
        /// </summary>
        private MachineModelDO m_MachineModelDO;
        /// <summary>
        /// Cache file path, set once in the constructor from FileCache and deleted by the
        /// finalizer.
        /// </summary>
        private readonly string m_TemporaryFileName = "";
        /// <summary>
        /// Serializable holder bundling the model and every map, so one BinaryFormatter call writes
        /// or reads the whole set; every type it reaches must itself be serializable or Serialize
        /// throws.
        /// </summary>
        [Serializable]
        private sealed class StructForSave
        {
            public MachineModelDO SvMachineModelDO;
            public Dictionary<ChannelTypes, Dictionary<Guid, PointDO>> SvODChannelPoints;
            public Dictionary<ChannelTypes, Dictionary<Guid, PointDOWeak>> SvODChannelPointsWeak;
            public Dictionary<Guid, ModelPointDO> SvODModelPoints;
            public Dictionary<Guid, ChannelDO> SvODChannels;
            public Dictionary<Guid, MonitoringFormulaDO> SvODMFormulasArray;
            public Dictionary<Guid, RegimeParamDO> SvODRegimeParams;
            public Dictionary<Guid, RPMParamDO> SvODRMMParams;
            public Dictionary<Guid, ParamRegionDO> SvODPRegionsArray;
        };
        /// <summary>
        /// Holder whose fields alias the live maps; CacheDataToFile writes exactly what this
        /// references, not the fields directly, and then drops it.
        /// </summary>
        StructForSave m_sSave;
        /// <summary>
        /// Points the holder at the current model and maps without copying them. Called from the
        /// constructor, which works because field initializers run before the constructor body, so
        /// the maps already exist.
        /// </summary>
        private void LinkDataForSaved()
        {
            m_sSave = new StructForSave();
            m_sSave.SvMachineModelDO        = m_MachineModelDO;
            m_sSave.SvODChannelPoints       = m_ODChannelPoints;
            m_sSave.SvODChannelPointsWeak   = m_ODChannelPointsWeak;
            m_sSave.SvODModelPoints         = m_ODModelPoints;
            m_sSave.SvODChannels            = m_ODChannels;
            m_sSave.SvODMFormulasArray      = m_ODMFormulasArray;
            m_sSave.SvODRegimeParams        = m_ODRegimeParams;
            m_sSave.SvODRMMParams           = m_ODRMMParams;
            m_sSave.SvODPRegionsArray       = m_ODPRegionsArray;
        }
        private void CacheDataToFile()
        {
            // FileMode.Create truncates a file left by an earlier unload, so the file holds only
            // the latest snapshot.
            Stream strm = new FileStream(m_TemporaryFileName, FileMode.Create, FileAccess.Write, FileShare.None);
            BinaryFormatter frm = new BinaryFormatter();
            frm.Serialize(strm, m_sSave);
            strm.Close();
            // Nulling the holder and every field releases the graph; the data now exists only in
            // the file until LoadDataFromFile runs.
            m_sSave = null;

            m_MachineModelDO       = null;
            m_ODChannelPoints      = null;
            m_ODChannelPointsWeak  = null;
            m_ODModelPoints        = null;
            m_ODChannels           = null;
            m_ODMFormulasArray     = null;
            m_ODRegimeParams       = null;
            m_ODRMMParams          = null;
            m_ODPRegionsArray      = null;
        }
        private void LoadDataFromFile()
        {
            Stream strm = File.OpenRead(m_TemporaryFileName);
            BinaryFormatter fmt = new BinaryFormatter();
            // The deserialized holder becomes the new m_sSave, and its fields are the same objects
            // assigned below, so a later Unload again serializes what these fields point to, as
            // long as none is replaced by a new instance in between. If the stream holds another
            // type, the as-cast yields null and the next assignment throws NullReferenceException.
            m_sSave = fmt.Deserialize(strm) as StructForSave;
            strm.Close();

            m_MachineModelDO       = m_sSave.SvMachineModelDO       ;
            m_ODChannelPoints      = m_sSave.SvODChannelPoints      ;
            m_ODChannelPointsWeak  = m_sSave.SvODChannelPointsWeak  ;
            m_ODModelPoints        = m_sSave.SvODModelPoints        ;
            m_ODChannels           = m_sSave.SvODChannels           ;
            m_ODMFormulasArray     = m_sSave.SvODMFormulasArray     ;
            m_ODRegimeParams       = m_sSave.SvODRegimeParams       ;
            m_ODRMMParams          = m_sSave.SvODRMMParams          ;
            m_ODPRegionsArray      = m_sSave.SvODPRegionsArray      ;
        }

        /// <summary>
        /// Strong points grouped by channel type, then by point id; only these points feed the
        /// model-point, channel, parameter and region indexes.
        /// </summary>
        private Dictionary<ChannelTypes, Dictionary<Guid, PointDO>> m_ODChannelPoints = new Dictionary<ChannelTypes, Dictionary<Guid, PointDO>>();
        /// <summary>
        /// Weak points, grouped the same way but stored without indexing anything they reference.
        /// </summary>
        private Dictionary<ChannelTypes, Dictionary<Guid, PointDOWeak>> m_ODChannelPointsWeak = new Dictionary<ChannelTypes, Dictionary<Guid, PointDOWeak>>();
        private Dictionary<Guid, RegimeParamDO> m_ODRegimeParams = new Dictionary<Guid, RegimeParamDO>();
        private Dictionary<Guid, RPMParamDO> m_ODRMMParams = new Dictionary<Guid, RPMParamDO>();

        /// <summary>
        /// Stores the model, takes a temp-file name from a client-mode FileCache and links the
        /// holder; nothing is written to disk until Unload.
        /// </summary>
        public MachineModelDispatcher(MachineModelDO machineModelDO)
        {
            m_MachineModelDO = machineModelDO;

            FileCache FCache = new FileCache(CacheMode.Client);
            m_TemporaryFileName = FCache.GetTempFileNameInCache;
            Trace.WriteLine(string.Format("[Hmodel][Load/Unload] MachineModelDispatcher::TmpFileName = {0}", m_TemporaryFileName));
            LinkDataForSaved();
        }

        /// <summary>
        /// Removes the cache file when the dispatcher is collected; File.Delete does nothing if the
        /// file is missing.
        /// </summary>
        ~MachineModelDispatcher()
        {
            File.Delete(m_TemporaryFileName);
        }

        /// <summary>
        /// Restores the maps before base.Load so the base works on loaded data; the trace then
        /// reads the restored model's name.
        /// </summary>
        public override void Load()
        {
            LoadDataFromFile();
            base.Load();
            Trace.WriteLine(string.Format("[Hmodel][Load/Unload] MachineModelDispatcher::Load() Name = {0}", m_MachineModelDO.Properties.Name));
        }
        /// <summary>
        /// Tracing comes before CacheDataToFile because it reads m_MachineModelDO, which the cache
        /// step nulls; a second Unload without a Load in between therefore throws
        /// NullReferenceException on that read.
        /// </summary>
        public override void Unload()
        {
            Trace.WriteLine(string.Format("[Hmodel][Load/Unload] MachineModelDispatcher::Unload() Name = {0}", m_MachineModelDO.Properties.Name));
            CacheDataToFile();
            base.Unload();
        }

        public MachineModelDO GetMachineModelDO()
        {
            return m_MachineModelDO;
        }

        #region POINTS
        /// <summary>
        /// Registers a point under its channel type and returns the stored instance, so a repeated
        /// id returns the first point registered, not the argument. The weak test comes first, so
        /// an object passing both tests goes to the weak map. A new strong point also indexes its
        /// model point, every channel, and each tacho channel's RPM parameter or regime channel's
        /// regime parameter, passing their region lists to AddRegionsToArray. These use
        /// Dictionary.Add, which throws ArgumentException if another point already registered the
        /// same model point, channel or parameter id. Any other PointDOBase type returns null.
        /// </summary>
        public PointDOBase SetPoint(ChannelTypes ctype, Guid pointId, PointDOBase pointDOBase)
        {
            if (pointDOBase is PointDOWeak)
            {
                if (!m_ODChannelPointsWeak.ContainsKey(ctype))
                {
                    m_ODChannelPointsWeak.Add(ctype, new Dictionary<Guid, PointDOWeak>());
                }

                Dictionary<Guid, PointDOWeak> hm = m_ODChannelPointsWeak[ctype];
                PointDOWeak pnt = pointDOBase as PointDOWeak;
                if (!hm.ContainsKey(pointId))
                {
                    hm.Add(pointId, pnt);
                }
                return hm[pointId];
            }
            else if (pointDOBase is PointDO)
            {
                if (!m_ODChannelPoints.ContainsKey(ctype))
                {
                    m_ODChannelPoints.Add(ctype, new Dictionary<Guid, PointDO>());
                }

                Dictionary<Guid, PointDO> hm = m_ODChannelPoints[ctype];
                PointDO pnt = pointDOBase as PointDO;
                if (!hm.ContainsKey(pointId))
                {
                    hm.Add(pointId, pnt);

                    Guid mpId = pnt.ModelPoint.DOIdentifier;
                    m_ODModelPoints.Add(mpId, pnt.ModelPoint);

                    for (int i = 0; i < pnt.ModelPoint.Channels.Count; ++i)
                    {
                        m_ODChannels.Add(pnt.ModelPoint.Channels[i].DOIdentifier, pnt.ModelPoint.Channels[i]);

                        if (pnt.ModelPoint.Channels[i] is TachoChannelDO)
                        {
                            TachoChannelDO tachometric = pnt.ModelPoint.Channels[i] as TachoChannelDO;
                            m_ODRMMParams.Add(tachometric.TachoParameter.DOIdentifier, tachometric.TachoParameter);

                            AddRegionsToArray(tachometric.TachoParameter.ParamRegion);
                        }
                        else if (pnt.ModelPoint.Channels[i] is RegimeChannelDO)
                        {
                            RegimeChannelDO regime = pnt.ModelPoint.Channels[i] as RegimeChannelDO;
                            m_ODRegimeParams.Add(regime.RegimeParameter.DOIdentifier, regime.RegimeParameter);

                            AddRegionsToArray(regime.RegimeParameter.ParamRegion);
                        }
                        else
                            continue;
                    }
                }
                return hm[pointId];
            }
            return null;
        }
        /// <summary>
        /// The strong map is searched first, so an id present in both maps for the same type
        /// returns the strong point; null when in neither.
        /// </summary>
        public PointDOBase GetPoint(ChannelTypes ctype, Guid pointId)
        {
            if (m_ODChannelPoints.ContainsKey(ctype) && m_ODChannelPoints[ctype].ContainsKey(pointId))
                return m_ODChannelPoints[ctype][pointId];
            if (m_ODChannelPointsWeak.ContainsKey(ctype) && m_ODChannelPointsWeak[ctype].ContainsKey(pointId))
                return m_ODChannelPointsWeak[ctype][pointId];
            return null;
        }

        /// <summary>
        /// Does not store pointDO; returns the model point SetPoint already indexed under pointId,
        /// and the dictionary indexer throws KeyNotFoundException when there is none.
        /// </summary>
        public override ModelPointDO SetModelPoint(Guid pointId, ModelPointDO pointDO)
        {
            return m_ODModelPoints[pointId];
        }
        public override ModelPointDO GetModelPoint(Guid pointId)
        {
            ModelPointDO m;
            m_ODModelPoints.TryGetValue(pointId, out m);
            return m;
        }

        /// <summary>
        /// Lookup only, keyed by channelDO.DOIdentifier; pointId is not used, and the channel must
        /// have come in through SetPoint.
        /// </summary>
        public override ChannelDO SetChannel(Guid pointId, ChannelDO channelDO)
        {
            return m_ODChannels[channelDO.DOIdentifier];
        }
        public override ChannelDO GetChannel(Guid channelID)
        {
            ChannelDO c;
            m_ODChannels.TryGetValue(channelID, out c);
            return c;
        }

        /// <summary>
        /// Lookup only, by regimeDO.DOIdentifier; the entry must come from a regime channel
        /// registered through SetPoint or the indexer throws.
        /// </summary>
        public RegimeParamDO SetRegimeParameter(Guid pointId, RegimeParamDO regimeDO)
        {
            return m_ODRegimeParams[regimeDO.DOIdentifier];
        }
        public RegimeParamDO GetRegimeParameter(Guid regimeId)
        {
            RegimeParamDO r;
            m_ODRegimeParams.TryGetValue(regimeId, out r);
            return r;
        }

        /// <summary>
        /// Lookup only, like SetRegimeParameter; entries come from tacho channels registered
        /// through SetPoint.
        /// </summary>
        public RPMParamDO SetRPMParameter(Guid pointId, RPMParamDO rpmDO)
        {
            return m_ODRMMParams[rpmDO.DOIdentifier];
        }
        public RPMParamDO GetRPMParameter(Guid rpmId)
        {
            RPMParamDO r;
            m_ODRMMParams.TryGetValue(rpmId, out r);
            return r;
        }

        /// <summary>
        /// First registration of a formula id wins: a new formula is stored and its regions passed
        /// to AddRegionsToArray, while a repeated id returns the stored one unchanged. parentId and
        /// signal are not used.
        /// </summary>
        public override MonitoringFormulaDO SetFormula(Guid parentId, MonitoringFormulaDO formulaDO, SignalTypes signal)
        {
            
            if (!m_ODMFormulasArray.ContainsKey(formulaDO.DOIdentifier))
            {
                m_ODMFormulasArray.Add(formulaDO.DOIdentifier, formulaDO);
                AddRegionsToArray(formulaDO.ParamRegion);
            }
                
            return m_ODMFormulasArray[formulaDO.DOIdentifier];
        }
        public override MonitoringFormulaDO GetFormula(Guid mformulaId)
        {
            MonitoringFormulaDO m;
            m_ODMFormulasArray.TryGetValue(mformulaId, out m);
            return m;
        }

        /// <summary>
        /// Attaches a region to the first parent found under parentId, checking formulas, then
        /// regime parameters, then RPM parameters, and indexes it. Example: a new region whose
        /// parentId is a regime parameter's id is appended to that parameter's ParamRegion list and
        /// returned; if parentId matches nothing, the region is neither attached nor indexed and
        /// null comes back. A region already indexed is returned as stored without touching any
        /// parent.
        /// </summary>
        public override ParamRegionDO SetRegion(Guid parentId, ParamRegionDO pregion)
        {
            if (m_ODPRegionsArray.ContainsKey(pregion.DOIdentifier))
                return m_ODPRegionsArray[pregion.DOIdentifier];

            if (m_ODMFormulasArray.ContainsKey(parentId))
            {
                m_ODMFormulasArray[parentId].ParamRegion.Add(pregion);
                m_ODPRegionsArray.Add(pregion.DOIdentifier, pregion);
                return pregion;
            }
            
            if (m_ODRegimeParams.ContainsKey(parentId))
            {
                m_ODRegimeParams[parentId].ParamRegion.Add(pregion);
                m_ODPRegionsArray.Add(pregion.DOIdentifier, pregion);
                return pregion;
            }

            if (m_ODRMMParams.ContainsKey(parentId))
            {
                m_ODRMMParams[parentId].ParamRegion.Add(pregion);
                m_ODPRegionsArray.Add(pregion.DOIdentifier, pregion);
                return pregion;
            }

            return null;
        }
        public override ParamRegionDO GetRegion(Guid regionId)
        {
            ParamRegionDO p;
            m_ODPRegionsArray.TryGetValue(regionId, out p);
            return p;
        }

        /// <summary>
        /// Returns a fresh array of the strong points of one type; an unknown type gives an empty
        /// array, and weak points are never included.
        /// </summary>
        public PointDO[] GetAllPoints(ChannelTypes ctype)
        {
            List<PointDO> pl = new List<PointDO>();
            if (m_ODChannelPoints.ContainsKey(ctype))
            {
                foreach (KeyValuePair<Guid, PointDO> p in m_ODChannelPoints[ctype])
                {
                    pl.Add(p.Value);
                }
            }
            return pl.ToArray();
        }

        /// <summary>
        /// Same as GetAllPoints but keeps only points whose IsGlobalChanged is set.
        /// </summary>
        public PointDO[] GetPointsToCommit(ChannelTypes ctype)
        {
            List<PointDO> pl = new List<PointDO>();
            if (m_ODChannelPoints.ContainsKey(ctype))
            {
                foreach (KeyValuePair<Guid, PointDO> p in m_ODChannelPoints[ctype])
                {
                    if (p.Value.IsGlobalChanged)
                        pl.Add(p.Value);
                }
            }
            return pl.ToArray();
        }

        /// <summary>
        /// Removes all strong points of one type, together with their model points, channels,
        /// parameters and the parameters' regions, from the indexes. The map for channelType must
        /// exist, or the indexer throws KeyNotFoundException. Each channel is cast to the type its
        /// case expects and dereferenced, so a channel of another class throws
        /// NullReferenceException. For a type other than Tachometric or Regime, the method returns
        /// after removing the first point's model point and first channel, before the final Clear;
        /// with no points it reaches Clear directly.
        /// </summary>
        public void ClearPoints(ChannelTypes channelType)
        {
            foreach (KeyValuePair<Guid, PointDO> pnt in m_ODChannelPoints[channelType])
            {
                List<ChannelDO> cl = pnt.Value.ModelPoint.Channels;

                m_ODModelPoints.Remove(pnt.Value.ModelPoint.DOIdentifier);

                for (int i = 0; i < cl.Count; ++i)
                {
                    m_ODChannels.Remove(cl[i].DOIdentifier);

                    List<ParamRegionDO> prl;
                    switch (channelType)
                    {
                        case ChannelTypes.Tachometric:
                            TachoChannelDO tachometric = cl[i] as TachoChannelDO;
                            prl = tachometric.TachoParameter.ParamRegion;

                            m_ODRMMParams.Remove(tachometric.TachoParameter.DOIdentifier);
                            break;
                        case ChannelTypes.Regime:
                            RegimeChannelDO regime = cl[i] as RegimeChannelDO;
                            prl = regime.RegimeParameter.ParamRegion;

                            m_ODRegimeParams.Remove(regime.RegimeParameter.DOIdentifier);
                            break;
                        default:
                            return;
                    }
                    // Example: one Regime point whose model point has two regime channels with
                    // three regions each removes 1 model point, 2 channels, 2 regime parameters
                    // and 6 regions, then empties the Regime map. Remove on an absent key returns
                    // false, so shared ids are harmless.
                    for (int j = 0; j < prl.Count; ++j)
                    {
                        m_ODPRegionsArray.Remove(prl[j].DOIdentifier);
                    }
                }
            }
            m_ODChannelPoints[channelType].Clear();
        }

        /// <summary>
        /// Returns the formulas in a new array, in the dictionary's enumeration order.
        /// </summary>
        public MonitoringFormulaDO[] GetAllFormulas()
        {
            List<MonitoringFormulaDO> ml = new List<MonitoringFormulaDO>();
            foreach (KeyValuePair<Guid, MonitoringFormulaDO> m in m_ODMFormulasArray)
            {
                ml.Add(m_ODMFormulasArray[m.Key]);
            }
            return ml.ToArray();
        }
        /// <summary>
        /// Keeps only formulas flagged IsGlobalChanged.
        /// </summary>
        public MonitoringFormulaDO[] GetFormulasToCommit()
        {
            List<MonitoringFormulaDO> ml = new List<MonitoringFormulaDO>();
            foreach (KeyValuePair<Guid, MonitoringFormulaDO> m in m_ODMFormulasArray)
            {
                if (m.Value.IsGlobalChanged)
                    ml.Add(m_ODMFormulasArray[m.Key]);
            }
            return ml.ToArray();
        }
        /// <summary>
        /// Unindexes every formula's regions before clearing the formulas, so no region entry
        /// outlives its formula; regions attached to parameters stay indexed.
        /// </summary>
        public void ClearMonitoringFormulas()
        {
            foreach (KeyValuePair<Guid, MonitoringFormulaDO> m in m_ODMFormulasArray)
            {
                for (int i = 0; i < m.Value.ParamRegion.Count; ++i)
                {
                    m_ODPRegionsArray.Remove(m.Value.ParamRegion[i].DOIdentifier);
                }
            }
            m_ODMFormulasArray.Clear();
        }

        #region EVENTS

        public delegate void PointsChangedEventHandler(object sender, PointsChangedEventArgs e);

        /// <summary>
        /// Carries the identifier of the machine model whose points changed.
        /// </summary>
        public class PointsChangedEventArgs : EventArgs
        {
            public readonly Guid MachineModelChanged;
            public PointsChangedEventArgs(Guid machineModelChanged)
            {
                MachineModelChanged = machineModelChanged;
            }

        }

        public event PointsChangedEventHandler PointsChanged;

        /// <summary>
        /// Raises PointsChanged synchronously on the caller's thread; with no subscribers it does
        /// nothing.
        /// </summary>
        public void OnPointsChanged(PointsChangedEventArgs e)
        {
            if (PointsChanged != null)
                PointsChanged(this, e);
        }

        /// <summary>
        /// Raises PointsChanged for this dispatcher's model; the model must be loaded, since its
        /// Properties are read.
        /// </summary>
        public void PointsChangedEvent()
        {
            OnPointsChanged(new PointsChangedEventArgs(m_MachineModelDO.Properties.Identifier));
        }
        #endregion

        #endregion
    }
}
