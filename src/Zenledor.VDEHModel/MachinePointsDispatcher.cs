/*
 * Keeps Guid-keyed maps of the domain objects shown in the object-model tree for measurement
 * points: points grouped by channel type, waves, envelopes, bands, phases and calculated
 * parameters. It also uses the model-point, channel, formula and region maps from
 * CommonNodeDispatcher. Each Set method registers an object once and returns the instance already
 * stored on later calls; the matching Get method reads it back by id and gives null when it is
 * absent. Registering a point cascades: SetPoint stores its model point and calls SetChannel for
 * each channel, which shares the first channel's signal and registers that signal's formulas, wave
 * or envelope, bands, calculated parameters and regions. Formulas, bands and calculated parameters
 * added later are attached to the signal of the model point's first channel. SetRegion needs the
 * parent formula, band, phase or parameter to be registered first.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using System.Windows.Forms;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Содержит метода для составления списка активных - отображаемых в дереве примитивов объектной модели VDE
    /// Называется для соответсивия с т.н. MachineModelDispatcher
    /// The method so the list of active - displayed in the tree of object primitives model VDE
    /// It is named for conformity with so-called MachineModelDispatcher
    /// </summary>
    internal class MachinePointsDispatcher : CommonNodeDispatcher
    {
        #region Object Model points
        /// <summary>
        /// Points grouped first by channel type, then by the id passed to SetPoint; SetPoint
        /// creates the inner map for a channel type the first time that type is used.
        /// </summary>
        readonly Dictionary<ChannelTypes, Dictionary<Guid, PointDO>> m_ODChannelPoints =
            new Dictionary<ChannelTypes, Dictionary<Guid, PointDO>>();
        /// <summary>
        /// Wave and envelope signals keyed by their DOIdentifier are filled only by SetModelPoint
        /// and SetChannel; SetWave and SetEnvelope only read them back.
        /// </summary>
        readonly Dictionary<Guid, WaveDO> m_ODWavesArray =
            new Dictionary<Guid, WaveDO>();
        readonly Dictionary<Guid, EnvelopeDO> m_ODEnvelopesArray =
            new Dictionary<Guid, EnvelopeDO>();
        /// <summary>
        /// Bands keyed by DOIdentifier; SetPhase and SetRegion look up parent bands here, so a band
        /// must be registered before its phase or regions.
        /// </summary>
        readonly Dictionary<Guid, BandDO> m_ODBandsArray =
            new Dictionary<Guid, BandDO>();
        /// <summary>
        /// Phases registered through SetPhase are kept apart from m_ODCalcParametersArray, so
        /// GetCalcParameter does not return them and GetPhase does not return ordinary calculated
        /// parameters.
        /// </summary>
        readonly Dictionary<Guid, CalcParameterDO> m_ODPhaseArray =
            new Dictionary<Guid, CalcParameterDO>();
        readonly Dictionary<Guid, CalcParameterDO> m_ODCalcParametersArray =
            new Dictionary<Guid, CalcParameterDO>();
        #endregion
        #region Some common staff
        /// <summary>
        /// Attaches parameter to the signal of the model point's first channel unless that signal
        /// already holds a parameter of parameterValueType, as found by FindCalcParameter. Returns
        /// null if the point has no channels, the first is not a VibroChannelDO, or it has no
        /// signal and its SignalType is neither WAVE nor ENVELOPE. Otherwise it returns parameter,
        /// even when a parameter of that value type already existed and nothing was added. The
        /// model point must be registered, because the dictionary indexer throws
        /// KeyNotFoundException for an unknown id.
        /// </summary>
        private CalcParameterDO SetCalcParameter(Guid modelPointID, CalcParameterDO parameter, Dictionary<Guid, CalcParameterDO> parametersDictionary, ValueTypes parameterValueType)
        {
            ModelPointDO modelPointDO = m_ODModelPoints[modelPointID];
            if(m_ODModelPoints[modelPointID].Channels.Count == 0) {
                return null;
            }
            VibroChannelDO channel = modelPointDO.Channels[0] as VibroChannelDO;
            if(channel == null) {
                return null;
            }
            SignalDO signal = null;
            // A channel without a signal gets an empty WaveDO or EnvelopeDO that matches its
            // declared signal type, so a parameter can be attached before any signal data exists.
            if(channel.SignalDO == null) {
                SignalTypes signalType = channel.SignalType;
                switch(signalType) {
                    case SignalTypes.WAVE:
                        channel.SignalDO = new WaveDO();
                        break;
                    case SignalTypes.ENVELOPE:
                        channel.SignalDO = new EnvelopeDO();
                        break;
                    default:
                        return null;
                }
            }
            signal = channel.SignalDO;
            CalcParameterDO existingParam = FindCalcParameter(signal.CalcParameters, parameterValueType);
            if(signal.CalcParameters == null) {
                signal.CalcParameters = new List<CalcParameterDO>();
            }
            if(existingParam == null) {
                signal.CalcParameters.Add(parameter);
                // Dictionary.Add throws on a duplicate key, so the id is checked before the
                // parameter is registered.
                if(!parametersDictionary.ContainsKey(parameter.DOIdentifier)) {
                    parametersDictionary.Add(parameter.DOIdentifier, parameter);
                }
                // The parameter's regions go to AddRegionsToArray as well, so GetRegion can find
                // them by id.
                AddRegionsToArray(parameter.ParamRegion);
            }
            return parameter;
        }
        #endregion
        #region Public specific methods
        /// <summary>
        /// Registers pointDOBase under channelType and pointId, then registers its model point and
        /// passes each of its channels to SetChannel. Only PointDO instances are accepted; any
        /// other subtype returns null. If pointId is already present under that channel type, the
        /// stored point is returned, the argument is ignored and its channels are not registered
        /// again. The same pointId may be stored separately under different channel types.
        /// </summary>
        public PointDOBase SetPoint(ChannelTypes channelType, Guid pointId, PointDOBase pointDOBase)
        {
            if(pointDOBase is PointDO) {
                if(!m_ODChannelPoints.ContainsKey(channelType)) {
                    m_ODChannelPoints.Add(channelType, new Dictionary<Guid, PointDO>());
                }
                var pointsDictionary = m_ODChannelPoints[channelType];
                PointDO pointDO = pointDOBase as PointDO;
                if(!pointsDictionary.ContainsKey(pointId)) {
                    pointsDictionary.Add(pointId, pointDO);
                    var modelPointGuid = pointDO.ModelPoint.DOIdentifier;
                    // The model point may already be registered by another call, for example
                    // through SetModelPoint or under another channel type; the stored one is kept.
                    if(!m_ODModelPoints.ContainsKey(modelPointGuid)) {
                        m_ODModelPoints.Add(modelPointGuid, pointDO.ModelPoint);
                    }
                    // SetChannel reads m_ODModelPoints[modelPointGuid], so the model point has to
                    // be stored before this loop.
                    foreach(var channelDO in pointDO.ModelPoint.Channels)
                    {
                        SetChannel(modelPointGuid, channelDO);
                    }
                }
                return pointsDictionary[pointId];
            }
            return null;
        }

        /// <summary>
        /// Scans the points of every channel type and returns the first whose model point's
        /// Properties.Identifier equals pointId. This is not the key given to SetPoint. Returns
        /// null when nothing matches.
        /// </summary>
        public PointDO GetPoint(Guid pointId)
        {
            foreach(var pointsDictionary in m_ODChannelPoints.Values){
                foreach(var pointDO in pointsDictionary.Values){
                    if(pointDO.ModelPoint.Properties.Identifier == pointId){
                        return pointDO;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sets specified ModelPointDO
        /// </summary>
        /// <param name="pointId">Object key guid - for storing in m_ODModelPoints</param>
        /// <param name="pointDO"></param>
        /// <returns></returns>
        public override ModelPointDO SetModelPoint(Guid pointId, ModelPointDO pointDO)
        {
            //Note that m_ODModelPoints has Guid: ODguid, not ObjectGuid!
            if(!m_ODModelPoints.ContainsKey(pointId)) {
                m_ODModelPoints.Add(pointId, pointDO);
            }
            // The channels come from the passed pointDO even when pointId was already registered
            // with another instance, so that argument's channels and signal objects are still
            // registered.
            List<ChannelDO> channels = pointDO.Channels;

            for(Int32 j = 0; j < channels.Count; j++) {
                if(!m_ODChannels.ContainsKey(channels[j].DOIdentifier)) {
                    m_ODChannels.Add(channels[j].DOIdentifier, channels[j]);
                }
                VibroChannelDO _channelDO = channels[j] as VibroChannelDO;
                // Each channel's signal is given the formula list of the first channel, so all
                // channels of the point share one list object. For the first channel this assigns
                // its own list back to it.
                _channelDO.SignalDO.Formulas = (pointDO.Channels[0] as VibroChannelDO).SignalDO.Formulas;
                List<MonitoringFormulaDO> formulas = _channelDO.SignalDO.Formulas;

                if(formulas != null) {
                    for(Int32 i = 0; i < formulas.Count; i++) {
                        if(!m_ODMFormulasArray.ContainsKey(formulas[i].DOIdentifier)) {
                            m_ODMFormulasArray.Add(formulas[i].DOIdentifier, formulas[i]);
                        }
                        AddRegionsToArray(formulas[i].ParamRegion);
                    }
                }

                // A signal whose type is neither WAVE nor ENVELOPE goes into neither map, but its
                // bands and calculated parameters below are still registered.
                switch(_channelDO.SignalDO.SProperties.SignalType) {
                    case SignalTypes.WAVE:
                        if(!m_ODWavesArray.ContainsKey(_channelDO.SignalDO.DOIdentifier)) {
                            m_ODWavesArray.Add(_channelDO.SignalDO.DOIdentifier, _channelDO.SignalDO as WaveDO);
                        }
                        break;
                    case SignalTypes.ENVELOPE:
                        if(!m_ODEnvelopesArray.ContainsKey(_channelDO.SignalDO.DOIdentifier)) {
                            m_ODEnvelopesArray.Add(_channelDO.SignalDO.DOIdentifier, _channelDO.SignalDO as EnvelopeDO);
                        }
                        break;
                }

                var bandsArray = _channelDO.SignalDO.Bands;

                if(bandsArray != null) {
                    for(Int32 i = 0; i < bandsArray.Count; i++) {
                        if(!m_ODBandsArray.ContainsKey(bandsArray[i].DOIdentifier)) {
                            m_ODBandsArray.Add(bandsArray[i].DOIdentifier, bandsArray[i]);
                        }
                        AddRegionsToArray(bandsArray[i].ParamRegion);
                    }
                }

                List<CalcParameterDO> calcParameters = _channelDO.SignalDO.CalcParameters;

                if(calcParameters != null) {
                    for(Int32 i = 0; i < calcParameters.Count; i++) {
                        if(!m_ODCalcParametersArray.ContainsKey(calcParameters[i].DOIdentifier)) {
                            m_ODCalcParametersArray.Add(calcParameters[i].DOIdentifier, calcParameters[i]);
                        }
                        AddRegionsToArray(calcParameters[i].ParamRegion);
                    }
                }
            }

            // Returns the instance stored under pointId, which is the earlier one if this id was
            // already registered.
            return m_ODModelPoints[pointId];
        }

        public override ModelPointDO GetModelPoint(Guid pointId)
        {
            ModelPointDO modelPointDO = null;
            m_ODModelPoints.TryGetValue(pointId, out modelPointDO);
            return modelPointDO;
        }

        /// <summary>
        /// Registers a channel that is not yet in m_ODChannels, then returns the channel stored for
        /// its id. On first registration it appends the channel to the model point's list unless a
        /// channel with that id is already there. It then points the channel at the signal of the
        /// point's first channel and registers that signal's formulas, wave or envelope, bands and
        /// calculated parameters with their regions. The model point must already be in
        /// m_ODModelPoints. Example: if the first channel has signal S, a new second channel is set
        /// to S; if the point had no channels, the new channel keeps its own signal.
        /// </summary>
        public override ChannelDO SetChannel(Guid modelPointId, ChannelDO channelDO)
        {
            if(!m_ODChannels.ContainsKey(channelDO.DOIdentifier)) { // channel wasn''t loaded yet
                // The first channel is read before the append below, so a channel added to an
                // empty point does not take its signal from itself.
                VibroChannelDO firstRealChannel = null;
                if(m_ODModelPoints[modelPointId].Channels.Count > 0) {
                    firstRealChannel = m_ODModelPoints[modelPointId].Channels[0] as VibroChannelDO; // get real signal for "average" channel
                }
                m_ODChannels.Add(channelDO.DOIdentifier, channelDO);
                bool exists = false;
                // When SetPoint calls this, the channel is usually already in the point's own
                // list; the scan stops it from being added a second time.
                foreach(var existingChannel in m_ODModelPoints[modelPointId].Channels )
                {
                    if(existingChannel.DOIdentifier == channelDO.DOIdentifier)
                    {
                        exists = true;
                        break;
                    }
                }
                if(!exists)
                {
                    m_ODModelPoints[modelPointId].Channels.Add(channelDO);    
                }
                
                // The channel is set to the shared signal before the signal's contents are
                // registered, so the maps below receive the same objects that the channel now
                // refers to.
                VibroChannelDO _channelDO = channelDO as VibroChannelDO;
                if(firstRealChannel != null) {
                    _channelDO.SignalDO = firstRealChannel.SignalDO;
                }
                List<MonitoringFormulaDO> formulas = _channelDO.SignalDO.Formulas;
                if(formulas != null) {
                    for(Int32 i = 0; i < formulas.Count; i++) {
                        if(!m_ODMFormulasArray.ContainsKey(formulas[i].DOIdentifier)) {
                            m_ODMFormulasArray.Add(formulas[i].DOIdentifier, formulas[i]);
                        }
                        AddRegionsToArray(formulas[i].ParamRegion);
                    }
                }
                switch(_channelDO.SignalDO.SProperties.SignalType) {
                    case SignalTypes.WAVE:
                        if(!m_ODWavesArray.ContainsKey(_channelDO.SignalDO.DOIdentifier)) {
                            m_ODWavesArray.Add(_channelDO.SignalDO.DOIdentifier, _channelDO.SignalDO as WaveDO);
                        }
                        break;
                    case SignalTypes.ENVELOPE:
                        if(!m_ODEnvelopesArray.ContainsKey(_channelDO.SignalDO.DOIdentifier)) {
                            m_ODEnvelopesArray.Add(_channelDO.SignalDO.DOIdentifier, _channelDO.SignalDO as EnvelopeDO);
                        }
                        break;
                }

                List<BandDO> bandsArray = _channelDO.SignalDO.Bands;

                if(bandsArray != null) {
                    for(Int32 i = 0; i < bandsArray.Count; i++) {
                        if(!m_ODBandsArray.ContainsKey(bandsArray[i].DOIdentifier)) {
                            m_ODBandsArray.Add(bandsArray[i].DOIdentifier, bandsArray[i]);
                        }
                        AddRegionsToArray(bandsArray[i].ParamRegion);
                    }
                }

                List<CalcParameterDO> calcParameters = _channelDO.SignalDO.CalcParameters;

                if(calcParameters != null) {
                    for(Int32 i = 0; i < calcParameters.Count; i++) {
                        if(!m_ODCalcParametersArray.ContainsKey(calcParameters[i].DOIdentifier)) {
                            m_ODCalcParametersArray.Add(calcParameters[i].DOIdentifier, calcParameters[i]);
                        }
                        AddRegionsToArray(calcParameters[i].ParamRegion);
                    }
                }
            }

            return m_ODChannels[channelDO.DOIdentifier];
        }

        public override ChannelDO GetChannel(Guid channelID)
        {
            ChannelDO channel = null;
            m_ODChannels.TryGetValue(channelID, out channel);
            return channel;
        }
        #endregion
        #region Wave and Envelope
        /// <summary>
        /// Returns the wave already registered under waveDO's DOIdentifier by SetModelPoint or
        /// SetChannel; the dictionary indexer throws KeyNotFoundException when none is registered.
        /// </summary>
        public WaveDO SetWave(Guid pointId, WaveDO waveDO)
        {
            return m_ODWavesArray[waveDO.DOIdentifier];
        }

        public WaveDO GetWave(Guid waveId)
        {
            WaveDO wave = null;
            m_ODWavesArray.TryGetValue(waveId, out wave);
            return wave;
        }

        /// <summary>
        /// Returns the envelope already registered under envelopeDO's DOIdentifier by SetModelPoint
        /// or SetChannel; the indexer throws KeyNotFoundException when none is registered.
        /// </summary>
        public EnvelopeDO SetEnvelope(Guid pointId, EnvelopeDO envelopeDO)
        {
            return m_ODEnvelopesArray[envelopeDO.DOIdentifier];
        }

        public EnvelopeDO GetEnvelope(Guid envelopeID)
        {
            EnvelopeDO envelope = null;
            m_ODEnvelopesArray.TryGetValue(envelopeID, out envelope);
            return envelope;
        }
        #endregion
        #region Formula, parameters, etc.
        /// <summary>
        /// A formula whose id is already registered is returned as stored. Otherwise formulaDO is
        /// appended to the formula list of the point's first channel signal, with the list created
        /// if needed, and it is registered with its regions. Returns null when the point has no
        /// channels or the first channel is not a VibroChannelDO. Channels whose signal shares that
        /// list, as set up in SetModelPoint, see the new formula too.
        /// </summary>
        public override MonitoringFormulaDO SetFormula(Guid pointId, MonitoringFormulaDO formulaDO, SignalTypes signalType)
        {
            if(m_ODMFormulasArray.ContainsKey(formulaDO.DOIdentifier)) {
                return m_ODMFormulasArray[formulaDO.DOIdentifier];
            }
            if(m_ODModelPoints[pointId] != null) {
                if(m_ODModelPoints[pointId].Channels.Count == 0) {
                    return null;
                }
                VibroChannelDO firstRealChannel = m_ODModelPoints[pointId].Channels[0] as VibroChannelDO;
                if(firstRealChannel == null) {
                    return null;
                }
                if(firstRealChannel.SignalDO.Formulas == null) {
                    firstRealChannel.SignalDO.Formulas = new List<MonitoringFormulaDO>();
                }
                firstRealChannel.SignalDO.Formulas.Add(formulaDO);
                m_ODMFormulasArray.Add(formulaDO.DOIdentifier, formulaDO);
                AddRegionsToArray(formulaDO.ParamRegion);
                return m_ODMFormulasArray[formulaDO.DOIdentifier];
            } else {
                return null;
            }
        }
        
        public override MonitoringFormulaDO GetFormula(Guid mformulaId)
        {
            MonitoringFormulaDO mformula = null;
            m_ODMFormulasArray.TryGetValue(mformulaId, out mformula);
            return mformula;
        }
        #endregion
        #region Band
        /// <summary>
        /// Works like SetFormula for bands. A band whose id is known is returned as stored;
        /// otherwise it is appended to the band list of the first channel's signal and registered
        /// with its regions. An unknown pointId makes the indexer throw KeyNotFoundException.
        /// </summary>
        public BandDO SetBand(Guid pointId, BandDO bandDO)
        {
            if(m_ODBandsArray.ContainsKey(bandDO.DOIdentifier)) {
                return m_ODBandsArray[bandDO.DOIdentifier];
            }
            if(m_ODModelPoints[pointId].Channels.Count == 0) {
                return null;
            }
            VibroChannelDO firstRealChannel = m_ODModelPoints[pointId].Channels[0] as VibroChannelDO;
            if(firstRealChannel == null) {
                return null;
            }
            if(firstRealChannel.SignalDO.Bands == null) {
                firstRealChannel.SignalDO.Bands = new List<BandDO>();
            }
            firstRealChannel.SignalDO.Bands.Add(bandDO);
            m_ODBandsArray.Add(bandDO.DOIdentifier, bandDO);
            AddRegionsToArray(bandDO.ParamRegion);
            return m_ODBandsArray[bandDO.DOIdentifier];
        }

        public BandDO GetBand(Guid bandId)
        {
            BandDO band = null;
            m_ODBandsArray.TryGetValue(bandId, out band);
            return band;
        }
        #endregion
        #region Phase
        /// <summary>
        /// Gives phase to the band with id bandId only if that band has no phase yet, and returns
        /// the phase the band then holds. Example: a band already holding P1 that is given P2
        /// returns P1, and P2 stays unregistered, so GetPhase for P2's id gives null. A phase id
        /// that is already registered returns the stored phase without touching the band.
        /// </summary>
        public CalcParameterDO SetPhase(Guid bandId, CalcParameterDO phase)
        {
            if(m_ODPhaseArray.ContainsKey(phase.DOIdentifier)) {
                return m_ODPhaseArray[phase.DOIdentifier];
            }
            if(m_ODBandsArray[bandId].Phase == null) {
                m_ODBandsArray[bandId].Phase = phase;
                m_ODPhaseArray.Add(phase.DOIdentifier, phase);
            }
            return m_ODBandsArray[bandId].Phase;
        }

        public CalcParameterDO GetPhase(Guid phaseId)
        {
            CalcParameterDO phase = null;
            m_ODPhaseArray.TryGetValue(phaseId, out phase);
            return phase;
        }

        #endregion
        #region Calc Parameters
        /// <summary>
        /// Public entry for calculated parameters: registers into m_ODCalcParametersArray and
        /// checks for duplicates by the parameter's own value type.
        /// </summary>
        public CalcParameterDO SetCalcParameter(Guid pointId, CalcParameterDO calcParameter)
        {
            return SetCalcParameter(pointId, calcParameter, m_ODCalcParametersArray, calcParameter.Properties.ParameterValueType);
        }

        public CalcParameterDO GetCalcParameter(Guid parameterID)
        {
            CalcParameterDO calcParameter = null;
            m_ODCalcParametersArray.TryGetValue(parameterID, out calcParameter);
            return calcParameter;
        }
        #endregion
        #region Param Region
        /// <summary>
        /// Adds pregion to the ParamRegion list of its parent, which is looked up by parentId in
        /// formulas, then bands, then phases, then calculated parameters; the first map that holds
        /// the id wins. When no map holds it, the method returns null and registers nothing. A
        /// region id that is already known returns the stored region, and it is not added to any
        /// list.
        /// </summary>
        public override ParamRegionDO SetRegion(Guid parentId, ParamRegionDO pregion)
        {
            if(m_ODPRegionsArray.ContainsKey(pregion.DOIdentifier)) {
                return m_ODPRegionsArray[pregion.DOIdentifier];
            }
            if(m_ODMFormulasArray.ContainsKey(parentId)) {
                m_ODMFormulasArray[parentId].ParamRegion.Add(pregion);
                m_ODPRegionsArray.Add(pregion.DOIdentifier, pregion);
                return pregion;
            } else if(m_ODBandsArray.ContainsKey(parentId)) {
                m_ODBandsArray[parentId].ParamRegion.Add(pregion);
                m_ODPRegionsArray.Add(pregion.DOIdentifier, pregion);
                return pregion;
            } else if(m_ODPhaseArray.ContainsKey(parentId)) {
                m_ODPhaseArray[parentId].ParamRegion.Add(pregion);
                m_ODPRegionsArray.Add(pregion.DOIdentifier, pregion);
                return pregion;
            } else if(m_ODCalcParametersArray.ContainsKey(parentId)) {
                m_ODCalcParametersArray[parentId].ParamRegion.Add(pregion);
                m_ODPRegionsArray.Add(pregion.DOIdentifier, pregion);
                return pregion;
            } else {
                return null;
            }
        }

        public override ParamRegionDO GetRegion(Guid regionId)
        {
            ParamRegionDO region = null;
            m_ODPRegionsArray.TryGetValue(regionId, out region);
            return region;
        }
        #endregion
    }
}
