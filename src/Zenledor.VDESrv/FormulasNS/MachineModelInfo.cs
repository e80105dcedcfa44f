/*
 * Describes a machine model's measurement layout for formula evaluation. Vibration channels hold
 * their wave and envelope descriptions and the parameters derived from each. Tacho and regime
 * parameters are kept in separate sorted tables. ParameterInfoItem carries a parameter's
 * properties and can be duplicated two ways: a shallow clone or a rebuilt copy. MachineModelInfo
 * collects all of this, along with link tables from online device channel numbers and a name table
 * for script objects.
 */
using System;
using System.Collections.Generic;

using Zenledor.DomainObjects;
using Zenledor.VDEScripting;
using Zenledor.VDFObjects;

namespace Zenledor.VDESrv.FormulasNS
{
    internal class WaveInfoItem
    {
        public Guid PointSettingID = Guid.Empty;
        public Guid ParameterSettingID = Guid.Empty;
        public VdfWaveProperties Properties = null;
    }

    internal class EnvelopeInfoItem
    {
        public Guid PointSettingID = Guid.Empty;
        public Guid ParameterSettingID = Guid.Empty;
        public VdfEnvelopeProperties Properties = null;
    }

    internal class ParameterInfoItem
    {        
        public Guid ParameterSettingID = Guid.Empty;
        /// <summary>
        /// -1 means the parameter has no arc trend slot.
        /// </summary>
        public int ArcTrendsArrayIndex = -1;
        public VdfParameterProperties Properties = null;

        public ParameterInfoItem Clone()
        {
            // MemberwiseClone is shallow: the clone shares the same Properties object as the
            // original, so changing one changes the other. Derived types keep their extra fields
            // and runtime type.
            return (MemberwiseClone() as ParameterInfoItem);
        }

        /// <summary>
        /// Builds a new Properties object through Initialize, so only the values passed there carry
        /// over; anything else the source properties held is left out. Properties must be non-null.
        /// The result is always a base ParameterInfoItem, even when the source is a tacho or regime
        /// item.
        /// </summary>
        public ParameterInfoItem CopyWithoutExcludedBands()
        {
            ParameterInfoItem newItem = new ParameterInfoItem();
            newItem.ParameterSettingID          = this.ParameterSettingID;
            newItem.ArcTrendsArrayIndex         = ArcTrendsArrayIndex;
            
            newItem.Properties = new VdfParameterProperties();            
            // The casts convert the stored property values back to the enum types that Initialize
            // takes.
            newItem.Properties.Initialize(this.Properties.Tag, this.Properties.Name, (UnitTypes)this.Properties.Unit, this.Properties.IsCalculated, (SignalTypes)this.Properties.SignalType, (ValueTypes)this.Properties.ValueType, (Zenledor.DomainObjects.BandTypes)this.Properties.BandType, this.Properties.LowBandRange, this.Properties.HighBandRange, this.Properties.RotationNumber, this.Properties.RotationCoeff, this.Properties.IsPhase, this.Properties.IsWordParam);
            
            return (newItem);
        }
    }

    /// <summary>
    /// Adds point and channel identity to a parameter. RegimeParameterInfoItem below has the same
    /// field set.
    /// </summary>
    internal class TachoParameterInfoItem : ParameterInfoItem
    {
        public Guid PointID = Guid.Empty;
        public Guid ChannelSettingID = Guid.Empty;
        public Guid PointSettingID = Guid.Empty;
        public int PointNumber = -1;        
    }

    internal class RegimeParameterInfoItem : ParameterInfoItem
    {
        public Guid PointID = Guid.Empty;
        public Guid ChannelSettingID = Guid.Empty;
        public Guid PointSettingID = Guid.Empty;
        public int PointNumber = -1;   
    }

    internal class VibroChannelInfoItem
    {
        public Guid PointID = Guid.Empty;
        public Guid PointSettingID = Guid.Empty;
        public Guid ChannelSettingID = Guid.Empty;
        public int PointNumber = -1;
        public DirectionTypes ChannelDirection = DirectionTypes.Undefined;
        /// <summary>
        /// Empty until a direction symbol is assigned.
        /// </summary>
        public string DirectionTypeSymbol = "";
        public WaveInfoItem WaveInfoItem = null;
        public EnvelopeInfoItem EnvelopeInfoItem = null;
        /// <summary>
        /// A SortedList keyed by Guid holds one parameter per parameter setting; adding a duplicate
        /// key throws.
        /// </summary>
        public SortedList<Guid, ParameterInfoItem> WaveParameters = new SortedList<Guid, ParameterInfoItem>();
        public SortedList<Guid, ParameterInfoItem> EnvelopeParameters = new SortedList<Guid, ParameterInfoItem>();
    }

    internal class MachineModelInfo
    {
        public Guid MachineModelID = Guid.Empty;
        /// <summary>
        /// A plain counter; nothing here derives it from the collections.
        /// </summary>
        public int ParameterCount = 0;
        public SortedDictionary<long, VibroChannelInfoItem> VibroChannels = new SortedDictionary<long, VibroChannelInfoItem>();
        public SortedDictionary<int, TachoParameterInfoItem> TachoParameters = new SortedDictionary<int, TachoParameterInfoItem>();
        public SortedDictionary<int, RegimeParameterInfoItem> RegimeParameters = new SortedDictionary<int, RegimeParameterInfoItem>();

        /// <summary>
        /// Each link table is keyed by an int channel number and holds one target per number.
        /// </summary>
        public SortedDictionary<int, long> OnlineDeviceVibroChannelLinks = new SortedDictionary<int, long>();
        public SortedDictionary<int, int> OnlineDeviceTachoChannelLinks = new SortedDictionary<int, int>();
        public SortedDictionary<int, int> OnlineDeviceSauChannelLinks = new SortedDictionary<int, int>();

        /// <summary>
        /// The default string comparer makes name lookups case-sensitive.
        /// </summary>
        public SortedDictionary<string, long> OldSyntaxScriptObjectNames = new SortedDictionary<string, long>();
    }
}
