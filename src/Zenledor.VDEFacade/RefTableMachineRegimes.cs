/*
 * Keeps machine regimes keyed by the int value of their type. Readers get clones, so changes to a
 * returned regime do not reach the table. GetAllMachineRegimes lists them in ascending type order.
 */
using System;
using System.Collections.Generic;

using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class RefTableMachineRegimes
    {
        public RefTableMachineRegime[] GetAllMachineRegimes()
        {
            RefTableMachineRegime[] regimes = new RefTableMachineRegime[m_arrMachineRegimes.Count];
            int i = 0;
            foreach (var regime in m_arrMachineRegimes)
            {
                regimes[i++] = (RefTableMachineRegime)regime.Value.Clone();
            }
            return regimes;
        }

        public void AddMachineRegime(RefTableMachineRegime regime)
        {
            // Adding a second regime with the same type throws ArgumentException from
            // SortedDictionary.Add.
            m_arrMachineRegimes.Add((int)regime.TypeID, regime);
        }

        public RefTableMachineRegime GetMachineRegime(MachineRegimeTypes regimeType)
        {
            RefTableMachineRegime regime = null;

            if (!m_arrMachineRegimes.TryGetValue((int)regimeType, out regime))
                return null;
            return (RefTableMachineRegime)regime.Clone();
        }

        private System.Collections.Generic.SortedDictionary<int, RefTableMachineRegime> m_arrMachineRegimes = new SortedDictionary<int, RefTableMachineRegime>();
    }
}
