/*
 * A mail task for inspections. It keeps which inspection sources are included as bits of the
 * inherited Flags integer, and shows each bit as a Boolean property. It also holds a list of
 * excluded machines. Every source property goes through GetFlag and SetFlag, so changing one
 * source leaves the other bits as they were.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class MailTaskInspection : MailTaskDO
    {
        /// <summary>
        /// Readonly and created in the constructor, so the list is never null; ExcludedMachines has
        /// no setter, so it can only be changed in place.
        /// </summary>
        readonly private List<String> m_ExcludedMachines;

        private InspectionsSource InspSource
        {
            // Reads Flags as InspectionsSource so the bitwise operators below work on the enum.
            get { return (InspectionsSource)Flags; }
        }

        public MailTaskInspection()
        {
            this.m_ExcludedMachines = new List<String>();
        }

        public Boolean PortableDevices
        {
            get { return this.GetFlag(InspectionsSource.Portable); }
            set { this.SetFlag(InspectionsSource.Portable, value); }
        }

        /// <summary>
        /// Setting true ORs the bit in. Setting false XORs it out only after GetFlag confirms it is
        /// set, because XOR on a clear bit would set it; for example, Flags 5 with a source of
        /// value 4 and false gives 5 ^ 4 = 1.
        /// </summary>
        private void SetFlag(InspectionsSource source, Boolean value)
        {
            if (value)
            {
                Flags = (Int32)(InspSource | source);
            }
            else if (this.GetFlag(source))
            {
                Flags = (Int32)(InspSource ^ source);
            }
        }

        private Boolean GetFlag(InspectionsSource source) 
        {
            // Nonzero means at least one bit of source is set; for a single-bit source this is
            // whether that bit is on.
            return (InspSource & source) != (InspectionsSource)0;
        }

        public Boolean OnlineDevices 
        {
            get { return GetFlag(InspectionsSource.Online); }
            set { this.SetFlag(InspectionsSource.Online, value); }
        }

        public Boolean WorkshopDevices
        {
            get { return GetFlag(InspectionsSource.Workshop); }
            set { this.SetFlag(InspectionsSource.Workshop, value); }
        }

        public Boolean ImportFiles
        {
            get { return GetFlag(InspectionsSource.Import); }
            set { this.SetFlag(InspectionsSource.Import, value); }
        }

        public Boolean ExternalSources
        {
            get { return GetFlag(InspectionsSource.External); }
            set { this.SetFlag(InspectionsSource.External, value); }
        }

        public List<String> ExcludedMachines
        {
            get { return this.m_ExcludedMachines; }
        }

        public override MailTaskType Type
        {
            get { return MailTaskType.Inspection; }
        }
    }
}
