/*
 * Holds the shared in-memory storage for dispatchers of model points, monitoring formulas,
 * channels and parameter regions, each kept in a dictionary keyed by Guid. It also provides static
 * helpers that search plain lists. Regions enter and leave their dictionary in batches through the
 * two protected region methods, which tolerate duplicates and absent entries. The lookup helpers
 * scan a list front to back and report the first match, so they work on any list, whether or not
 * it is also held in a dictionary. The Get and Set members are virtual, so derived dispatchers can
 * replace them.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Внутренний диспетчер для структурированных объектов и объектов
    /// с к коллекционной иерархией для моделей агрегатов и элементов
    /// </summary>
    class CommonNodeDispatcher : NodeDispatcher
    {
        /// <summary>
        /// Registers each region under its DOIdentifier. A region whose identifier is already
        /// present is skipped, so the first object stored for an identifier wins and repeating the
        /// call with the same list changes nothing.
        /// </summary>
        protected void AddRegionsToArray(List<ParamRegionDO> listPRegions)
        {
            foreach (ParamRegionDO pRegDO in listPRegions)
            {
                if (!m_ODPRegionsArray.ContainsKey(pRegDO.DOIdentifier))
                    m_ODPRegionsArray.Add(pRegDO.DOIdentifier, pRegDO);
            }
        }

        /// <summary>
        /// Removes each listed region by DOIdentifier only, so the object in the list need not be
        /// the stored instance; identifiers that are not present are ignored.
        /// </summary>
        protected void DeleteRegionsFromArray(List<ParamRegionDO> listPRegions)
        {
            foreach (ParamRegionDO pRegDO in listPRegions)
            {
                if (m_ODPRegionsArray.ContainsKey(pRegDO.DOIdentifier))
                    m_ODPRegionsArray.Remove(pRegDO.DOIdentifier);
            }
        }

		/// <summary>
		/// Returns the position of the first parameter whose ParameterValueType equals valueType,
		/// or -1 when the list is null or has no match; for value types [A, B, B] and B the result
		/// is 1.
		/// </summary>
		public static int FindCalcParameterIndex(List<CalcParameterDO> parameters, Zenledor.DomainObjects.ValueTypes valueType)
		{
			if (parameters == null) return -1; 

			for (int i = 0; i < parameters.Count; i++)
				if (parameters[i].Properties.ParameterValueType == valueType) return i;
			return -1;
		}

		/// <summary>
		/// Same scan as FindCalcParameterIndex, but returns the element itself, or null in the same
		/// cases.
		/// </summary>
		public static CalcParameterDO FindCalcParameter(List<CalcParameterDO> parameters, Zenledor.DomainObjects.ValueTypes valueType)
		{
			if (parameters == null) return null;

			for (int i = 0; i < parameters.Count; i++)
				if (parameters[i].Properties.ParameterValueType == valueType) return parameters[i];
			return null;
		}

		/// <summary>
		/// Matches by DOIdentifier, not by reference, so a separate instance carrying the same
		/// identifier is found; returns -1 for a null list or no match.
		/// </summary>
		public static int FindFormulaIndex(List<MonitoringFormulaDO> formulas, MonitoringFormulaDO formula)
		{
			if (formulas == null) return -1; 

			for (int i = 0; i < formulas.Count; i++)
				if (formulas[i].DOIdentifier == formula.DOIdentifier) return i;
			return -1;
		}

		/// <summary>
		/// Returns the stored list element rather than the argument, so a caller holding another
		/// instance with the same DOIdentifier gets the list's own object back.
		/// </summary>
		public static MonitoringFormulaDO FindFormula(List<MonitoringFormulaDO> formulas, MonitoringFormulaDO formula)
		{
			if (formulas == null) return null;

			for (int i = 0; i < formulas.Count; i++)
				if (formulas[i].DOIdentifier == formula.DOIdentifier) return formulas[i];
			return null;
		}

        public virtual ModelPointDO SetModelPoint(Guid pointId, ModelPointDO pointDO)
        {
            throw new NotImplementedException();
        }

        public virtual ModelPointDO GetModelPoint(Guid pointId)
        {
            throw new NotImplementedException();
        }

        public virtual ChannelDO SetChannel(Guid pointId, ChannelDO channelDO)
        {
            throw new NotImplementedException();
        }

        public virtual ChannelDO GetChannel(Guid channelID)
        {
            throw new NotImplementedException();
        }

        public virtual MonitoringFormulaDO SetFormula(Guid pointId, MonitoringFormulaDO formulaDO, SignalTypes signalType)
        {
            throw new NotImplementedException();
        }

        public virtual MonitoringFormulaDO GetFormula(Guid mformulaId)
        {
            throw new NotImplementedException();
        }

        public virtual ParamRegionDO SetRegion(Guid parentId, ParamRegionDO pregion)
        {
            throw new NotImplementedException();
        }

        public virtual ParamRegionDO GetRegion(Guid regionId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// These dictionaries are protected, so derived dispatchers fill and read them directly.
        /// </summary>
        protected Dictionary<Guid, ModelPointDO> m_ODModelPoints = new Dictionary<Guid, ModelPointDO>();

        protected Dictionary<Guid, MonitoringFormulaDO> m_ODMFormulasArray = new Dictionary<Guid, MonitoringFormulaDO>();
        protected Dictionary<Guid, ChannelDO> m_ODChannels = new Dictionary<Guid, ChannelDO>();
        /// <summary>
        /// Filled and emptied by AddRegionsToArray and DeleteRegionsFromArray, keyed by each
        /// region's DOIdentifier.
        /// </summary>
        protected Dictionary<Guid, ParamRegionDO> m_ODPRegionsArray = new Dictionary<Guid, ParamRegionDO>();
    }
}
