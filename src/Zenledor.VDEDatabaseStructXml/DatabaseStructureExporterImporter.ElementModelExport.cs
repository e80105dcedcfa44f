/*
 * Serializes one element model into XML: first its own attributes and comment, then each model
 * point with its bearings, gearings and vibration channels, then the rotations table.
 * WriteElementModel is the entry point. It spends the first half of its progress range on
 * FillUpElementModelData, which builds the ElementModelData, and the second half on
 * WriteElementModelDataToFile, which walks that data. The writer raises FireProgressChanged once
 * at the start, once after each model point, and once at the end. Channel settings, bands and
 * formulas are written from lookup dictionaries that the data object carries, keyed by
 * identifiers. Rotation numbers are mapped back to rotation IDs while writing.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEDatabaseStructXml.Exporter;
using System.Xml;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using System.Xml.Schema;

namespace Zenledor.VDEDatabaseStructXml
{
    public partial class DatabaseStructureExporterImporter
    {
        /// <summary>
        /// Writes a single ElementModel element and reports progress inside [progressValueMin,
        /// progressValueMax]. The caller must have the writer positioned where an element may
        /// start; the element is fully closed on return.
        /// </summary>
        private void WriteElementModelDataToFile(XmlWriter writer, ElementModelData elementModelData, float progressValueMin, float progressValueMax)
        {
            // The size of one percent of the assigned progress range. For example, min 50 and max
            // 100 give 0.5 per percent, so reported value = 0.5 * percent + 50.
            float progressPointStepPercent = (progressValueMax - progressValueMin) / 100;
            float progressPercentNow = progressValueMin;

            // Percent of this method's own work done so far, from 0 to 100. It is mapped onto the
            // caller's range with the formula on the next line.
            float progressValuePercentNow = 0;
            int progressValueNowForEvent = Convert.ToInt32(progressPointStepPercent * progressValuePercentNow + progressPercentNow);

            // The first report is at 0 percent, so it equals progressValueMin (rounded by
            // Convert.ToInt32).
            FireProgressChanged(progressValueNowForEvent);

            // This element stays open until the final WriteEndElement after the Rotations section,
            // so ModelPoints and Rotations become its children.
            writer.WriteStartElement("ElementModel");
            {//Write ElementModelProperties
                ElementModel properties = elementModelData.ElementModel;

                // Identifiers are written as hyphenated "D" format text and upper-cased; the other
                // GUID-valued IDs in this file are formatted the same way.
                writer.WriteAttributeString("ID", properties.Identifier.ToString("D").ToUpper());
                writer.WriteAttributeString("Order", properties.OrderNumer.ToString());
                writer.WriteAttributeString("Name", properties.Name);
                // Picture is always written as an empty attribute; no picture data is taken from
                // the model.
                writer.WriteAttributeString("Picture", "");
                writer.WriteAttributeString("Manufacturer", properties.Manufacturer);
                // Enum values are exported as their underlying integer, not their name, so
                // renumbering the enum changes the file contents.
                writer.WriteAttributeString("DeviceType", ((int)properties.DeviceType).ToString());

                writer.WriteAttributeString("SameMeasures", properties.IsSameMeasures.ToString());
                writer.WriteAttributeString("SameBands", properties.IsSameBands.ToString());

                // Written after every attribute on purpose: XmlWriter rejects attributes once
                // child content has been started, so this Comment child must stay last in this
                // block.
                writer.WriteElementString("Comment", properties.Comments);
            }
            // ModelPoints is an array, and its length sets both whether the section is written and
            // how much progress each point is worth.
            int pointsCount = elementModelData.ModelPointsDO.ModelPoints.Length;

            #region ModelPoints
            // With no points the ModelPoints element is omitted entirely, and progress jumps
            // straight from the start value to 100 percent at the end of the method.
            if (pointsCount > 0)
            {
                // Each point is worth an equal share of the method's 100 percent. Example: 4
                // points give 25 each, so with the 50..100 range the reports after each point are
                // 62.5, 75, 87.5 and 100 before rounding.
                float pointStepPercent = 100f / pointsCount;

                writer.WriteStartElement("ModelPoints");

                foreach (ModelPointDO modelPointDO in elementModelData.ModelPointsDO.ModelPoints)
                {//<ModelPoints>
                    writer.WriteStartElement("ModelPoint");
                    {//Write modelPointDO properties
                        // The point's own attributes must be written before any SlideBearing,
                        // RollingBearing or channel child elements below.
                        writer.WriteAttributeString("ID", modelPointDO.Properties.Identifier.ToString("D").ToUpper());
                        writer.WriteAttributeString("Order", modelPointDO.Properties.PointOrderNumber.ToString());
                        writer.WriteAttributeString("Name", modelPointDO.Properties.Name);
                        writer.WriteAttributeString("Suffix", modelPointDO.Properties.Suffix);
                    }

                    #region  SlideBearingDO
                    // Slide bearing data is keyed by the model point identifier, so a point gets
                    // at most one SlideBearing element; points without an entry get none.
                    if (elementModelData.SlideBearingProperties.ContainsKey(modelPointDO.Properties.Identifier))
                    {
                        SlideBearingDO slideBearingProperties = elementModelData.SlideBearingProperties[modelPointDO.Properties.Identifier];
                        // The boolean flag is exported as 1 or 0 under the name InverseValue, not
                        // as True/False.
                        int inverseValue = slideBearingProperties.Properties.TheNearerShaftTheGreaterTrnsValue ? 1 : 0;
                        writer.WriteStartElement("SlideBearing");
                        {//Write SlideBearingDO properties
                            writer.WriteAttributeString("Gap", slideBearingProperties.Properties.Clearance.ToString());
                            writer.WriteAttributeString("TransducerValue1", slideBearingProperties.Properties.TrnsRefValue1.ToString());
                            writer.WriteAttributeString("TransducerValue2", slideBearingProperties.Properties.TrnsRefValue2.ToString());
                            writer.WriteAttributeString("InverseValue", inverseValue.ToString());
                            writer.WriteAttributeString("RotationNumber", slideBearingProperties.RotationNumber.ToString());
                        }
                        writer.WriteEndElement();
                    }

                    #endregion

                    #region RollingBearingDO
                    // Rolling bearings are stored as a list per point identifier, and each list
                    // entry becomes its own RollingBearing element in list order.
                    if (elementModelData.RollingBearingsProperties.ContainsKey(modelPointDO.Properties.Identifier))
                    {//<RollingBearings>
                        List<RollingBearingDO> rollingBearingsProperties = elementModelData.RollingBearingsProperties[modelPointDO.Properties.Identifier];

                        foreach (RollingBearingDO rollingBearingProperties in rollingBearingsProperties)
                        {//<RollingBearing>
                            writer.WriteStartElement("RollingBearing");
                            {//Write RollingBearingDO properties
                                writer.WriteAttributeString("Name", rollingBearingProperties.Properties.Name);
                                writer.WriteAttributeString("Manufacturer", rollingBearingProperties.Properties.BearingManufacturer);
                                writer.WriteAttributeString("Type", rollingBearingProperties.Properties.BearingType);
                                writer.WriteAttributeString("Source", rollingBearingProperties.Source.ToString());
                                writer.WriteAttributeString("BPFI", rollingBearingProperties.Properties.BPFI.ToString());
                                writer.WriteAttributeString("BPFO", rollingBearingProperties.Properties.BPFO.ToString());
                                writer.WriteAttributeString("BSF", rollingBearingProperties.Properties.BSF.ToString());
                                writer.WriteAttributeString("FTF", rollingBearingProperties.Properties.FTF.ToString());
                                writer.WriteAttributeString("AdditionalName", rollingBearingProperties.Properties.AdditionalName);
                                writer.WriteAttributeString("Comments", rollingBearingProperties.Properties.Comments);
                                writer.WriteAttributeString("InnerRingDiameter", rollingBearingProperties.Properties.InnerRingDiameter.ToString());
                                writer.WriteAttributeString("OuterRingDiameter", rollingBearingProperties.Properties.OuterRingDiameter.ToString());
                                writer.WriteAttributeString("ContactAngle", rollingBearingProperties.Properties.ContactAngle.ToString());
                                writer.WriteAttributeString("RollingElementsDiameter", rollingBearingProperties.Properties.RollingElementsDiameter.ToString());
                                writer.WriteAttributeString("RollingElementsNumber", rollingBearingProperties.Properties.RollingElementsNumber.ToString());
                                writer.WriteAttributeString("RotationNumber", rollingBearingProperties.RotationNumber.ToString());
                            }
                            writer.WriteEndElement();
                        }
                    }

                    #endregion

                    #region GearingsProps
                    // Gearings follow the same pattern as rolling bearings: a list per point
                    // identifier, one Gearing element per entry.
                    if (elementModelData.GearingsProperties.ContainsKey(modelPointDO.Properties.Identifier))
                    {//<Gearings>
                        List<GearingDO> gearingsProperties = elementModelData.GearingsProperties[modelPointDO.Properties.Identifier];

                        foreach (GearingDO gearingProperties in gearingsProperties)
                        {//<Gearing>
                            writer.WriteStartElement("Gearing");
                            {//Write gearingProperties properties
                                writer.WriteAttributeString("Name", gearingProperties.Properties.Name);
                                writer.WriteAttributeString("TeethNumber", gearingProperties.Properties.TeethNumber.ToString());
                                writer.WriteAttributeString("RotationNumber", gearingProperties.RotationNumber.ToString());
                            }
                            writer.WriteEndElement();
                        }
                    }

                    #endregion

                    // A reverse lookup from rotation number to rotation GUID, used for the
                    // RotationID attribute of relative bands. It is rebuilt for every model point
                    // from the same Rotations dictionary. Dictionary.Add throws if two rotations
                    // share a Number, so rotation numbers must be unique.
                    Dictionary<int, Guid> rotationNumberGuidDict = new Dictionary<int, Guid>();
                    foreach (KeyValuePair<Guid, RotationProperties> keyValue in elementModelData.Rotations)
                    {
                        rotationNumberGuidDict.Add(keyValue.Value.Number, keyValue.Key);
                    }

                    #region ChannelWave
                    // Each channel's signal is tested against the two supported kinds; a channel
                    // whose signal is neither a WaveDO nor an EnvelopeDO produces no output at
                    // all.
                    foreach (VibroChannelDO vibroChannelDO in modelPointDO.Channels)
                    {//<Channels>
                        WaveDO waveDO = vibroChannelDO.SignalDO as WaveDO;
                        EnvelopeDO envelopeDO = vibroChannelDO.SignalDO as EnvelopeDO;

                        // Inside this block at least one of waveDO or envelopeDO is non-null,
                        // which later code relies on when it picks CalcParameters and Bands with a
                        // conditional.
                        if (waveDO != null || envelopeDO != null)
                        {
                            if (waveDO != null)
                            {
                                WaveProperties properties = waveDO.Properties;
                                SpectrumProperties spectrumProperties = properties.Spectrum;

                                // This channel element is not closed in this block; it stays open
                                // so ControlParameters can be nested in it, and it is closed by
                                // the second of the two WriteEndElement calls at the end of the
                                // channel.
                                writer.WriteStartElement("PointChannel");
                                {//Write VibroChannelDO properties
                                    writer.WriteAttributeString("ID", vibroChannelDO.Properties.Identifier.ToString("D").ToUpper());
                                    writer.WriteAttributeString("Number", vibroChannelDO.Properties.OrderNumer.ToString());
                                    writer.WriteAttributeString("Direction", ((int)vibroChannelDO.Properties.Direction).ToString());
                                    writer.WriteAttributeString("SynchroGroup", vibroChannelDO.Properties.SyncroId.ToString());
                                    writer.WriteAttributeString("Angle", vibroChannelDO.Properties.Angle.ToString());

                                    writer.WriteStartElement("Signal");
                                    {//Write SignalProperties properties
                                        WriteParameterPropertiesToFile(writer, properties, properties.SignalType);

                                        writer.WriteStartElement("WaveProperties");
                                        {//Write WaveProperties properties
                                            // The exported wave ID comes from the WaveIDs map
                                            // keyed by the wave properties identifier, not from
                                            // the identifier itself. A missing key throws
                                            // KeyNotFoundException and aborts the export.
                                            writer.WriteAttributeString("ID", elementModelData.WaveIDs[properties.Identifier].ToString("D").ToUpper());
                                            writer.WriteAttributeString("HighFrequency", properties.HighFrequency.ToString());
                                            writer.WriteAttributeString("LowFrequency", properties.LowFrequency.ToString());
                                            writer.WriteAttributeString("Samples", properties.Samples.ToString());
                                            writer.WriteAttributeString("AverageType", ((int)properties.AverageType).ToString());
                                            writer.WriteAttributeString("AverageSyncType", ((int)properties.AverageSyncType).ToString());
                                            writer.WriteAttributeString("AverageNumber", properties.AverageNumber.ToString());
                                            writer.WriteAttributeString("AverageAttenuation", properties.AverageAttenuation.ToString());
                                        }
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("Spectrum");
                                        {//Write SpectrumProperties properties
                                            writer.WriteAttributeString("ID", spectrumProperties.Identifier.ToString("D").ToUpper());
                                            writer.WriteAttributeString("SpectrumType", ((int)spectrumProperties.DataType).ToString());
                                            writer.WriteAttributeString("HighFrequency", spectrumProperties.HighFrequency.ToString());
                                            writer.WriteAttributeString("LowFrequency", spectrumProperties.LowFrequency.ToString());
                                            writer.WriteAttributeString("Lines", spectrumProperties.Lines.ToString());
                                            writer.WriteAttributeString("WindowType", ((int)spectrumProperties.WindowType).ToString());
                                            writer.WriteAttributeString("OverlapValue", spectrumProperties.OverlapValue.ToString());
                                            writer.WriteAttributeString("AverageType", ((int)spectrumProperties.AverageType).ToString());
                                            writer.WriteAttributeString("AverageSyncType", ((int)spectrumProperties.AverageSyncType).ToString());
                                            writer.WriteAttributeString("AverageNumber", spectrumProperties.AverageNumber.ToString());
                                            // Spectrum attenuation is looked up in
                                            // SpectrumAttenuations by spectrum identifier instead
                                            // of being read from spectrumProperties, so every
                                            // exported spectrum needs an entry there.
                                            writer.WriteAttributeString("AverageAttenuation", elementModelData.SpectrumAttenuations[spectrumProperties.Identifier].ToString());
                                        }
                                        writer.WriteEndElement();
                                    }
                                    writer.WriteEndElement();
                                }
                            }

                            if (envelopeDO != null)
                            {
                                EnvelopeProperties properties = envelopeDO.Properties;
                                EnvelopeSpectrumProperties spectrumProperties = properties.EnvelopeSpectrum;

                                // Envelope channels repeat the channel attributes of wave channels
                                // under a different element name. Like PointChannel, this element
                                // is left open here and closed at the end of the channel.
                                writer.WriteStartElement("EnvelopePointChannel");
                                {//Write VibroChannelDO properties
                                    writer.WriteAttributeString("ID", vibroChannelDO.Properties.Identifier.ToString("D").ToUpper());
                                    writer.WriteAttributeString("Number", vibroChannelDO.Properties.OrderNumer.ToString());
                                    writer.WriteAttributeString("Direction", ((int)vibroChannelDO.Properties.Direction).ToString());
                                    writer.WriteAttributeString("SynchroGroup", vibroChannelDO.Properties.SyncroId.ToString());
                                    writer.WriteAttributeString("Angle", vibroChannelDO.Properties.Angle.ToString());

                                    writer.WriteStartElement("Signal");
                                    {//Write SignalProperties properties
                                        WriteParameterPropertiesToFile(writer, properties, properties.SignalType);

                                        #region EnvelopeProperties
                                        writer.WriteStartElement("EnvelopeProperties");
                                        {//Write EnvelopeProperties properties
                                            // The envelope ID is mapped through EnvelopeIDs in the
                                            // same way wave IDs are mapped through WaveIDs; a
                                            // missing key throws.
                                            writer.WriteAttributeString("ID", elementModelData.EnvelopeIDs[properties.Identifier].ToString("D").ToUpper());
                                            writer.WriteAttributeString("HighFrequency", properties.HighFrequency.ToString());
                                            writer.WriteAttributeString("LowFrequency", properties.LowFrequency.ToString());
                                            writer.WriteAttributeString("Samples", properties.Samples.ToString());
                                            writer.WriteAttributeString("AverageType", ((int)properties.AverageType).ToString());
                                            writer.WriteAttributeString("AverageSyncType", ((int)properties.AverageSyncType).ToString());
                                            writer.WriteAttributeString("AverageNumber", properties.AverageNumber.ToString());
                                            writer.WriteAttributeString("AverageAttenuation", properties.AverageAttenuation.ToString());

                                            #region FilterProperties
                                            // PassBands is always written, even when FiltersCount
                                            // is zero, in which case it is empty. Its children
                                            // come in GetFilter index order from 0 to FiltersCount
                                            // - 1.
                                            writer.WriteStartElement("PassBands");
                                            for (int i = 0; i < properties.FiltersCount; i++)
                                            {
                                                writer.WriteStartElement("PassBand");

                                                // Each filter contributes only its low and high
                                                // frequency; these are written as attributes of its
                                                // own PassBand child.
                                                PassBand passBand = properties.GetFilter(i);
                                                writer.WriteAttributeString("PassLowFrequency", passBand.LowFrequency.ToString());
                                                writer.WriteAttributeString("PassHighFrequency", passBand.HighFrequency.ToString());

                                                writer.WriteEndElement();
                                            }
                                            writer.WriteEndElement();
                                            #endregion
                                        }
                                        writer.WriteEndElement();
                                        #endregion

                                        #region EnvelopeSpectrumProperties
                                        // The envelope spectrum uses the same attribute set and
                                        // the same SpectrumAttenuations lookup as the wave
                                        // Spectrum element above.
                                        writer.WriteStartElement("Spectrum");
                                        {//Write SpectrumProperties properties
                                            writer.WriteAttributeString("ID", spectrumProperties.Identifier.ToString("D").ToUpper());
                                            writer.WriteAttributeString("SpectrumType", ((int)spectrumProperties.DataType).ToString());
                                            writer.WriteAttributeString("HighFrequency", spectrumProperties.HighFrequency.ToString());
                                            writer.WriteAttributeString("LowFrequency", spectrumProperties.LowFrequency.ToString());
                                            writer.WriteAttributeString("Lines", spectrumProperties.Lines.ToString());
                                            writer.WriteAttributeString("WindowType", ((int)spectrumProperties.WindowType).ToString());
                                            writer.WriteAttributeString("OverlapValue", spectrumProperties.OverlapValue.ToString());
                                            writer.WriteAttributeString("AverageType", ((int)spectrumProperties.AverageType).ToString());
                                            writer.WriteAttributeString("AverageSyncType", ((int)spectrumProperties.AverageSyncType).ToString());
                                            writer.WriteAttributeString("AverageNumber", spectrumProperties.AverageNumber.ToString());
                                            writer.WriteAttributeString("AverageAttenuation", elementModelData.SpectrumAttenuations[spectrumProperties.Identifier].ToString());
                                        }
                                        writer.WriteEndElement();
                                        #endregion
                                    }
                                    writer.WriteEndElement();
                                }
                            }

                            // ControlParameters is deliberately left open after the calculated
                            // parameters, so the band and formula elements written below become
                            // its children. It is closed by the first of the two WriteEndElement
                            // calls at the end of the channel. The calculated-parameter list comes
                            // from whichever of waveDO or envelopeDO is non-null.
                            writer.WriteStartElement("ControlParameters");
                            {
                                #region CalcParameters
                                //Calc dependend control parameters
                                List<CalcParameterDO> calcParams = waveDO != null ? waveDO.CalcParameters : envelopeDO.CalcParameters;

                                //Average
                                CalcParameterDO parameter = FindCalcParameter(calcParams, ValueTypes.Average);
                                // Each value type is written only when FindCalcParameter returns a
                                // parameter for it. Present parameters always appear in the fixed
                                // order Average, Peak, PeakPeak, Crest, Kurtosis, Skewness,
                                // EqPeak, EqPeakPeak, WaveRms, whatever their order in the list.
                                if (parameter != null)
                                {
                                    writer.WriteStartElement("Average");
                                    WriteParameterPropertiesToFile(writer, parameter.Properties);
                                    WriteRegionsToFile(writer, parameter.ParamRegion);
                                    writer.WriteEndElement();
                                }

                                //Peak
                                parameter = FindCalcParameter(calcParams, ValueTypes.Peak);
                                // Same pattern as Average: the element name matches the value
                                // type, followed by the parameter's properties and its regions.
                                if (parameter != null)
                                {
                                    writer.WriteStartElement("Peak");
                                    WriteParameterPropertiesToFile(writer, parameter.Properties);
                                    WriteRegionsToFile(writer, parameter.ParamRegion);
                                    writer.WriteEndElement();
                                }

                                //PeakPeak
                                parameter = FindCalcParameter(calcParams, ValueTypes.PeakPeak);
                                if (parameter != null)
                                {
                                    writer.WriteStartElement("PeakPeak");
                                    WriteParameterPropertiesToFile(writer, parameter.Properties);
                                    WriteRegionsToFile(writer, parameter.ParamRegion);
                                    writer.WriteEndElement();
                                }

                                //Crest
                                parameter = FindCalcParameter(calcParams, ValueTypes.Crest);
                                if (parameter != null)
                                {
                                    writer.WriteStartElement("Crest");
                                    WriteParameterPropertiesToFile(writer, parameter.Properties);
                                    WriteRegionsToFile(writer, parameter.ParamRegion);
                                    writer.WriteEndElement();
                                }

                                //Kurtosis
                                parameter = FindCalcParameter(calcParams, ValueTypes.Kurtosis);
                                if (parameter != null)
                                {
                                    writer.WriteStartElement("Kurtosis");
                                    WriteParameterPropertiesToFile(writer, parameter.Properties);
                                    WriteRegionsToFile(writer, parameter.ParamRegion);
                                    writer.WriteEndElement();
                                }

                                //Skewness
                                parameter = FindCalcParameter(calcParams, ValueTypes.Skewness);
                                if (parameter != null)
                                {
                                    writer.WriteStartElement("Skewness");
                                    WriteParameterPropertiesToFile(writer, parameter.Properties);
                                    WriteRegionsToFile(writer, parameter.ParamRegion);
                                    writer.WriteEndElement();
                                }

                                //EqPeak
                                parameter = FindCalcParameter(calcParams, ValueTypes.EqPeak);
                                if (parameter != null)
                                {
                                    writer.WriteStartElement("EqPeak");
                                    WriteParameterPropertiesToFile(writer, parameter.Properties);
                                    WriteRegionsToFile(writer, parameter.ParamRegion);
                                    writer.WriteEndElement();
                                }

                                //EqPeakPeak
                                parameter = FindCalcParameter(calcParams, ValueTypes.EqPeakPeak);
                                if (parameter != null)
                                {
                                    writer.WriteStartElement("EqPeakPeak");
                                    WriteParameterPropertiesToFile(writer, parameter.Properties);
                                    WriteRegionsToFile(writer, parameter.ParamRegion);
                                    writer.WriteEndElement();
                                }

                                //WaveRms
                                parameter = FindCalcParameter(calcParams, ValueTypes.WaveRms);
                                if (parameter != null)
                                {
                                    writer.WriteStartElement("WaveRms");
                                    WriteParameterPropertiesToFile(writer, parameter.Properties);
                                    WriteRegionsToFile(writer, parameter.ParamRegion);
                                    writer.WriteEndElement();
                                }
                                #endregion
                            }

                            #region Bands
                            // Bands come from the same signal object as the calculated parameters.
                            // A null list skips the section, and an empty list writes nothing.
                            List<BandDO> bands = waveDO != null ? waveDO.Bands : envelopeDO.Bands;
                            if (bands != null)
                            {
                                foreach (BandDO bandDO in bands)
                                {
                                    BandProperties properties = bandDO.Properties;

                                    string tag = string.Empty;

                                    // The element name depends on the band type. Rel and Sat share
                                    // one case, so both become ModulationFactor on envelope
                                    // signals and RelBand on wave signals. Unlisted band types
                                    // fall back to a plain Band element.
                                    switch (properties.BandType)
                                    {
                                        case BandTypes.Abs:
                                            tag = "AbsBand";
                                            break;
                                        case BandTypes.Rel:
                                        case BandTypes.Sat:
                                            // The tag depends on the signal kind as well as the
                                            // band type, so the same relative band settings are
                                            // named differently for envelope channels.
                                            tag = (envelopeDO != null) ? "ModulationFactor" : "RelBand";
                                            break;
                                        case BandTypes.Smax:
                                            tag = "RemainBand";
                                            break;
                                        default:
                                            tag = "Band";
                                            break;
                                    }

                                    writer.WriteStartElement(tag);
                                    {
                                        // Shared parameter attributes go on the band element
                                        // itself before its BandProperties child is opened, since
                                        // attributes cannot follow child content.
                                        WriteParameterPropertiesToFile(writer, properties);

                                        writer.WriteStartElement("BandProperties");
                                        {//Write BandProperties properties

                                            // Relative and Sat bands carry extra data, so their
                                            // properties are cast to RelBandProperties. The
                                            // attribute set written depends on this branch.
                                            if (properties.BandType == BandTypes.Rel || properties.BandType == BandTypes.Sat)
                                            {
                                                // The cast uses as, so the following lines assume
                                                // every Rel or Sat band's properties object really
                                                // is a RelBandProperties.
                                                RelBandProperties relProperties = properties as RelBandProperties;

                                                writer.WriteAttributeString("BandType", ((int)relProperties.BandType).ToString());
                                                writer.WriteAttributeString("LowBandRange", relProperties.LowBandRange.ToString());
                                                writer.WriteAttributeString("HighBandRange", relProperties.HighBandRange.ToString());
                                                // The band stores a rotation number, but the file
                                                // stores the rotation's GUID. The number is resolved
                                                // through the reverse map built for this point, and
                                                // a number with no matching rotation throws
                                                // KeyNotFoundException.
                                                writer.WriteAttributeString("RotationID", rotationNumberGuidDict[bandDO.RotationNumber].ToString("D").ToUpper());
                                                writer.WriteAttributeString("Koefficient", relProperties.Multiplier.ToString());

                                                // TypeRanges is always written as the fixed text
                                                // "-1" for relative bands.
                                                writer.WriteAttributeString("TypeRanges", "-1");

                                                // The phase parameter is optional; when present it
                                                // is nested inside BandProperties with its own
                                                // properties and regions.
                                                if (bandDO.Phase != null)
                                                {
                                                    writer.WriteStartElement("Phase");
                                                    WriteParameterPropertiesToFile(writer, bandDO.Phase.Properties);
                                                    WriteRegionsToFile(writer, bandDO.Phase.ParamRegion);
                                                    writer.WriteEndElement();
                                                }
                                            }
                                            else
                                            {
                                                // Non-relative bands write only their type code and
                                                // range bounds, with no rotation or multiplier.
                                                writer.WriteAttributeString("BandType", ((int)properties.BandType).ToString());
                                                writer.WriteAttributeString("LowBandRange", properties.LowBandRange.ToString());
                                                writer.WriteAttributeString("HighBandRange", properties.HighBandRange.ToString());
                                            }
                                        }
                                        writer.WriteEndElement();

                                        // Only Smax bands list related bands. Each entry in
                                        // RelBands becomes a RelBand child that refers to the
                                        // other band by its identifier.
                                        if (properties.BandType == BandTypes.Smax)
                                        {
                                            foreach (BandDO relBandDO in bandDO.RelBands)
                                            {
                                                writer.WriteStartElement("RelBand");
                                                // Unlike the other IDs in this file, this identifier
                                                // uses the parameterless ToString and is not
                                                // upper-cased.
                                                writer.WriteAttributeString("ParameterSettingID", relBandDO.Properties.Identifier.ToString());
                                                writer.WriteEndElement();
                                            }
                                        }
                                        // Regions are written after BandProperties and any RelBand
                                        // children, so they are the last children of the band
                                        // element.
                                        WriteRegionsToFile(writer, bandDO.ParamRegion);
                                    }
                                    writer.WriteEndElement();
                                }
                            }
                            #endregion

                            #region Formula

                            // Formulas are read from the channel's SignalDO directly, so they
                            // apply to wave and envelope signals alike. A null collection is
                            // skipped.
                            if (vibroChannelDO.SignalDO.Formulas != null)
                            {
                                foreach (MonitoringFormulaDO monitoringFormulaDO in vibroChannelDO.SignalDO.Formulas)
                                {
                                    MonitoringFormulaProperties properties = monitoringFormulaDO.Properties;

                                    writer.WriteStartElement("Formula");
                                    WriteParameterPropertiesToFile(writer, properties);
                                    // The formula text is stored as the content of a
                                    // FormulaProperties child element, not as an attribute, so
                                    // XmlWriter escapes any markup characters in it.
                                    writer.WriteElementString("FormulaProperties", properties.Formula);
                                    WriteRegionsToFile(writer, monitoringFormulaDO.ParamRegion);
                                    writer.WriteEndElement();
                                }
                            }
                            #endregion
                            // Closes ControlParameters, which was opened before the calculated
                            // parameters and also holds the bands and formulas.
                            writer.WriteEndElement();
                            // Closes the PointChannel or EnvelopePointChannel element opened for
                            // this channel. Both closes happen only for channels that passed the
                            // wave/envelope check.
                            writer.WriteEndElement();
                        }
                    }
                    #endregion

                    // Closes the ModelPoint, after the bearings, gearings and all channels of this
                    // point have been written inside it.
                    writer.WriteEndElement(); //</ModelPoint>

                    // Advances by one point's share and reports again. Convert.ToInt32 rounds to
                    // the nearest integer with ties to even, so 62.5 becomes 62.
                    progressValuePercentNow += pointStepPercent;
                    progressValueNowForEvent = Convert.ToInt32(progressPointStepPercent * progressValuePercentNow + progressPercentNow);
                    FireProgressChanged(progressValueNowForEvent);
                }
                // Closes the ModelPoints wrapper; this line runs only when at least one point
                // exists.
                writer.WriteEndElement();    //</ModelPoints>
            }
            #endregion
            #region Rotations
            // The Rotations section is written independently of whether any model points exist,
            // and only when at least one rotation is present.
            if (elementModelData.Rotations.Count > 0)
            {
                writer.WriteStartElement("Rotations");

                // Rotations are written in the dictionary's enumeration order. Each one keeps its
                // GUID key as ID, so the RotationID on relative bands can refer to it.
                foreach (KeyValuePair<Guid, RotationProperties> keyValue in elementModelData.Rotations)
                {
                    writer.WriteStartElement("Rotation");
                    {
                        writer.WriteAttributeString("ID", keyValue.Key.ToString("D").ToUpper());
                        writer.WriteAttributeString("Number", keyValue.Value.Number.ToString());
                        // The Comment child follows the two attributes, in the same
                        // attribute-first order used for the ElementModel comment.
                        writer.WriteElementString("Comment", keyValue.Value.Comments);
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();    //</Rotations>
            }
            #endregion
            // Closes the ElementModel element opened at the start of the method.
            writer.WriteEndElement();

            // Forces the final report to exactly 100 percent, which maps to progressValueMax. This
            // also covers the zero-point case and any float shortfall from adding 100 /
            // pointsCount repeatedly, for example three steps of 33.333.
            progressValuePercentNow = 100.0f;
            progressValueNowForEvent = Convert.ToInt32(progressPointStepPercent * progressValuePercentNow + progressPercentNow);
            FireProgressChanged(progressValueNowForEvent);
        }

        /// <summary>
        /// Loads an element model by its identifier and writes it, splitting the caller's progress
        /// range into two halves: loading, then writing.
        /// </summary>
        private void WriteElementModel(XmlWriter writer, Guid elementModelID, float progressValueMin, float progressValueMax)
        {
            float progressPointStepPercent = (progressValueMax - progressValueMin) / 100;
            float progressPercentNow = progressValueMin;

            // Multiplying by 0 leaves this equal to progressValueMin, the start of the loading
            // half.
            float progressValueNow = progressPointStepPercent * 0 + progressPercentNow;

            ElementModelData elementModelData;
            // FillUpElementModelData fills elementModelData through the out parameter and receives
            // the first half of the range. Example: min 0 and max 40 give a step of 0.4, so
            // loading reports within 0..20.
            FillUpElementModelData(elementModelID, out elementModelData, progressValueNow, progressValueNow + (progressPointStepPercent * 50));

            // Moves the start point to the middle of the range, where writing begins; in the 0..40
            // example this is 20.
            progressValueNow = progressValueNow + (progressPointStepPercent * 50);

            // Writing gets the second half, 20..40 in the example, so its final 100 percent report
            // lands exactly on progressValueMax.
            WriteElementModelDataToFile(writer, elementModelData, progressValueNow, progressValueNow + (progressPointStepPercent * 50));
        }
    }
}
