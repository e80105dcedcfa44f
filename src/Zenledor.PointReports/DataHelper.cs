/*
 * Holds small static helpers for point reports, plus two wrappers that give one set of properties
 * over either a wave or an envelope signal, and over either a plain or an envelope spectrum.
 * SignalProps and SpectrumProps each hold a single reference chosen in their constructor. Every
 * property then checks the runtime type of that reference on each access, reading or writing the
 * matching member. When the reference is null or of another type, getters fall back to a fixed
 * default and setters do nothing. Those defaults look the same as real stored zeros, so callers
 * test a wrapper with its static IsNullOrEmpty first.
 */
using System;

using Zenledor.DomainObjects;

namespace Zenledor.PointReports
{
    /// <summary>
    /// Only static members are declared here, so callers use it through the type name, as
    /// DataHelper.GetFromDictionary(...).
    /// </summary>
    abstract class DataHelper
    {
        /// <summary>
        /// Scans the array in order and returns the first entry whose ID equals itemID, so with
        /// duplicate IDs the earliest one wins. A null array, null entries or no match give null
        /// rather than an exception.
        /// </summary>
        public static PRRefTItem GetFromDictionary(PRRefTItem[] dictionary, int itemID)
        {
            if (dictionary != null)
            {
                foreach (PRRefTItem obj in dictionary)
                {
                    // Null slots in the array are skipped instead of dereferenced.
                    if (obj != null && obj.ID == itemID)
                    {
                        return obj;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null both when no entry has the ID and when the found entry's ShortName is null,
        /// so callers cannot tell those cases apart.
        /// </summary>
        public static string GetShortNameFromDictionary(PRRefTItem[] dictionary, int itemID)
        {
            PRRefTItem obj = GetFromDictionary(dictionary, itemID);

            return (obj != null ? obj.ShortName : null);
        }

        /// <summary>
        /// Cuts text to its first line for single-line display by keeping everything before the
        /// first CR or LF and appending "...". For example "abc\r\ndef" becomes "abc...", and text
        /// that starts with a line break becomes just "...". Null, empty and single-line input come
        /// back unchanged.
        /// </summary>
        public static string GetFirstFormattedLine(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            int i = GetMultilineDelimiterIndex(text);

            return (i >= 0 ? text.Substring(0, i) + "..." : text);
        }

        /// <summary>
        /// True when the text contains a CR or LF anywhere; null and empty text count as
        /// single-line.
        /// </summary>
        public static bool IsMultiline(string text)
        {
            return (GetMultilineDelimiterIndex(text) >= 0 ? true : false);
        }

        /// <summary>
        /// Gives the index of the first '\r' or '\n', or -1 when there is none or the text is null
        /// or empty. Both public text helpers depend on this -1 convention.
        /// </summary>
        static int GetMultilineDelimiterIndex(string text)
        {
            return (string.IsNullOrEmpty(text) ? -1 : text.IndexOfAny(new char[2] {'\r', '\n'}));
        }
    }

    /// <summary>
    /// Wraps the SignalProperties of a wave or envelope item, so callers can read and set the
    /// shared averaging, frequency and sample settings without checking which kind they have.
    /// </summary>
    class SignalProps
    {
        /// <summary>
        /// Stays null unless a constructor recognized the input type. Every property relies on a
        /// type test against this field, so assigning some other SignalProperties subtype here
        /// makes getters return defaults and setters do nothing.
        /// </summary>
        public SignalProperties Signal;

        /// <summary>
        /// Takes Properties from a PRWaveDO or PREnvelopeDO; any other PRSignalDO, or null, leaves
        /// Signal null.
        /// </summary>
        public SignalProps(PRSignalDO signalDO)
        {
            if (signalDO != null)
            {
                if (signalDO is PRWaveDO)
                {
                    Signal = (signalDO as PRWaveDO).Properties;
                }
                else if (signalDO is PREnvelopeDO)
                {
                    Signal = (signalDO as PREnvelopeDO).Properties;
                }
            }
        }

        /// <summary>
        /// Same selection as the signal constructor, but for parameter groups: only
        /// PRWaveParametersDO and PREnvelopeParametersDO supply Properties.
        /// </summary>
        public SignalProps(PRParametersDO parametersDO)
        {
            if (parametersDO != null)
            {
                if (parametersDO is PRWaveParametersDO)
                {
                    Signal = (parametersDO as PRWaveParametersDO).Properties;
                }
                else if (parametersDO is PREnvelopeParametersDO)
                {
                    Signal = (parametersDO as PREnvelopeParametersDO).Properties;
                }
            }
        }

        /// <summary>
        /// Static so it can be called on a null reference. Returns true for a missing wrapper or
        /// for one whose constructor found no matching type, in which case every property returns
        /// its default.
        /// </summary>
        public static bool IsNullOrEmpty(SignalProps obj)
        {
            if (obj == null)
            {
                return true;
            }

            if (obj.Signal == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each property below follows one pattern. The getter reads the member of the same name
        /// from whichever of WaveProperties or EnvelopeProperties Signal is, and the setter writes
        /// it there. An `is` test on a null Signal is false, so an empty wrapper returns the
        /// default without a NullReferenceException and its setters are ignored.
        /// </summary>
        public float AverageAttenuation
        {
            get
            {
                if (Signal is WaveProperties)
                {
                    return (Signal as WaveProperties).AverageAttenuation;
                }
                else if (Signal is EnvelopeProperties)
                {
                    return (Signal as EnvelopeProperties).AverageAttenuation;
                }

                // Default for an empty wrapper, which equals a real stored 0.
                return 0.0f;
            }

            set
            {
                if (Signal is WaveProperties)
                {
                    (Signal as WaveProperties).AverageAttenuation = value;
                }
                else if (Signal is EnvelopeProperties)
                {
                    (Signal as EnvelopeProperties).AverageAttenuation = value;
                }
            }
        }

        public int AverageNumber
        {
            get
            {
                if (Signal is WaveProperties)
                {
                    return (Signal as WaveProperties).AverageNumber;
                }
                else if (Signal is EnvelopeProperties)
                {
                    return (Signal as EnvelopeProperties).AverageNumber;
                }

                return 0;
            }

            set
            {
                if (Signal is WaveProperties)
                {
                    (Signal as WaveProperties).AverageNumber = value;
                }
                else if (Signal is EnvelopeProperties)
                {
                    (Signal as EnvelopeProperties).AverageNumber = value;
                }
            }
        }

        public SyncTypes AverageSyncType
        {
            get
            {
                if (Signal is WaveProperties)
                {
                    return (Signal as WaveProperties).AverageSyncType;
                }
                else if (Signal is EnvelopeProperties)
                {
                    return (Signal as EnvelopeProperties).AverageSyncType;
                }

                // Fallback when Signal is neither kind; a real property may hold the same value,
                // so use IsNullOrEmpty to tell them apart.
                return SyncTypes.synOvl;
            }

            set
            {
                if (Signal is WaveProperties)
                {
                    (Signal as WaveProperties).AverageSyncType = value;
                }
                else if (Signal is EnvelopeProperties)
                {
                    (Signal as EnvelopeProperties).AverageSyncType = value;
                }
            }
        }

        public AverageTypes AverageType
        {
            get
            {
                if (Signal is WaveProperties)
                {
                    return (Signal as WaveProperties).AverageType;
                }
                else if (Signal is EnvelopeProperties)
                {
                    return (Signal as EnvelopeProperties).AverageType;
                }

                return AverageTypes.avtRMS;
            }

            set
            {
                if (Signal is WaveProperties)
                {
                    (Signal as WaveProperties).AverageType = value;
                }
                else if (Signal is EnvelopeProperties)
                {
                    (Signal as EnvelopeProperties).AverageType = value;
                }
            }
        }

        public float HighFrequency
        {
            get
            {
                if (Signal is WaveProperties)
                {
                    return (Signal as WaveProperties).HighFrequency;
                }
                else if (Signal is EnvelopeProperties)
                {
                    return (Signal as EnvelopeProperties).HighFrequency;
                }

                return 0.0f;
            }

            set
            {
                if (Signal is WaveProperties)
                {
                    (Signal as WaveProperties).HighFrequency = value;
                }
                else if (Signal is EnvelopeProperties)
                {
                    (Signal as EnvelopeProperties).HighFrequency = value;
                }
            }
        }

        public float LowFrequency
        {
            get
            {
                if (Signal is WaveProperties)
                {
                    return (Signal as WaveProperties).LowFrequency;
                }
                else if (Signal is EnvelopeProperties)
                {
                    return (Signal as EnvelopeProperties).LowFrequency;
                }

                return 0;
            }

            set
            {
                if (Signal is WaveProperties)
                {
                    (Signal as WaveProperties).LowFrequency = value;
                }
                else if (Signal is EnvelopeProperties)
                {
                    (Signal as EnvelopeProperties).LowFrequency = value;
                }
            }
        }

        public int Samples
        {
            get
            {
                if (Signal is WaveProperties)
                {
                    return (Signal as WaveProperties).Samples;
                }
                else if (Signal is EnvelopeProperties)
                {
                    return (Signal as EnvelopeProperties).Samples;
                }

                return 0;
            }

            set
            {
                if (Signal is WaveProperties)
                {
                    (Signal as WaveProperties).Samples = value;
                }
                else if (Signal is EnvelopeProperties)
                {
                    (Signal as EnvelopeProperties).Samples = value;
                }
            }
        }

        /// <summary>
        /// Read-only, and the member name differs by kind: a wave yields its Spectrum, an envelope
        /// its EnvelopeSpectrum, and an empty wrapper null. Passing null to SpectrumProps leaves
        /// that wrapper empty.
        /// </summary>
        public ParameterProperties Spectrum
        {
            get
            {
                if (Signal is WaveProperties)
                {
                    return (Signal as WaveProperties).Spectrum;
                }
                else if (Signal is EnvelopeProperties)
                {
                    return (Signal as EnvelopeProperties).EnvelopeSpectrum;
                }

                return null;
            }
        }
    }

    /// <summary>
    /// Does for spectra what SignalProps does for signals, dispatching on whether Spectrum is a
    /// SpectrumProperties or an EnvelopeSpectrumProperties.
    /// </summary>
    class SpectrumProps
    {
        /// <summary>
        /// Null unless the constructor accepted the value; every property tests its type on each
        /// access.
        /// </summary>
        public ParameterProperties Spectrum;

        /// <summary>
        /// Accepts only the two known spectrum kinds. Any other ParameterProperties subtype, or
        /// null, leaves Spectrum null, so the wrapper reports empty.
        /// </summary>
        public SpectrumProps(ParameterProperties spectrum)
        {
            if (spectrum is SpectrumProperties || spectrum is EnvelopeSpectrumProperties)
            {
                Spectrum = spectrum;
            }
        }

        /// <summary>
        /// Null-safe static check; true when the wrapper is null or holds no recognized spectrum.
        /// </summary>
        public static bool IsNullOrEmpty(SpectrumProps obj)
        {
            if (obj == null)
            {
                return true;
            }

            if (obj.Spectrum == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// As in SignalProps, each getter returns the member from the matching spectrum kind, or a
        /// default when empty. Each setter writes to the held object, or does nothing when empty.
        /// </summary>
        public int AverageNumber
        {
            get
            {
                if (Spectrum is SpectrumProperties)
                {
                    return (Spectrum as SpectrumProperties).AverageNumber;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    return (Spectrum as EnvelopeSpectrumProperties).AverageNumber;
                }

                return 0;
            }

            set
            {
                if (Spectrum is SpectrumProperties)
                {
                    (Spectrum as SpectrumProperties).AverageNumber = value;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    (Spectrum as EnvelopeSpectrumProperties).AverageNumber = value;
                }
            }
        }

        public SyncTypes AverageSyncType
        {
            get
            {
                if (Spectrum is SpectrumProperties)
                {
                    return (Spectrum as SpectrumProperties).AverageSyncType;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    return (Spectrum as EnvelopeSpectrumProperties).AverageSyncType;
                }

                return SyncTypes.synOvl;
            }

            set
            {
                if (Spectrum is SpectrumProperties)
                {
                    (Spectrum as SpectrumProperties).AverageSyncType = value;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    (Spectrum as EnvelopeSpectrumProperties).AverageSyncType = value;
                }
            }
        }

        public AverageTypes AverageType
        {
            get
            {
                if (Spectrum is SpectrumProperties)
                {
                    return (Spectrum as SpectrumProperties).AverageType;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    return (Spectrum as EnvelopeSpectrumProperties).AverageType;
                }

                return AverageTypes.avtRMS;
            }

            set
            {
                if (Spectrum is SpectrumProperties)
                {
                    (Spectrum as SpectrumProperties).AverageType = value;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    (Spectrum as EnvelopeSpectrumProperties).AverageType = value;
                }
            }
        }

        public float HighFrequency
        {
            get
            {
                if (Spectrum is SpectrumProperties)
                {
                    return (Spectrum as SpectrumProperties).HighFrequency;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    return (Spectrum as EnvelopeSpectrumProperties).HighFrequency;
                }

                return 0.0f;
            }

            set
            {
                if (Spectrum is SpectrumProperties)
                {
                    (Spectrum as SpectrumProperties).HighFrequency = value;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    (Spectrum as EnvelopeSpectrumProperties).HighFrequency = value;
                }
            }
        }

        public float LowFrequency
        {
            get
            {
                if (Spectrum is SpectrumProperties)
                {
                    return (Spectrum as SpectrumProperties).LowFrequency;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    return (Spectrum as EnvelopeSpectrumProperties).LowFrequency;
                }

                return 0.0f;
            }

            set
            {
                if (Spectrum is SpectrumProperties)
                {
                    (Spectrum as SpectrumProperties).LowFrequency = value;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    (Spectrum as EnvelopeSpectrumProperties).LowFrequency = value;
                }
            }
        }

        public int Lines
        {
            get
            {
                if (Spectrum is SpectrumProperties)
                {
                    return (Spectrum as SpectrumProperties).Lines;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    return (Spectrum as EnvelopeSpectrumProperties).Lines;
                }

                return 0;
            }

            set
            {
                if (Spectrum is SpectrumProperties)
                {
                    (Spectrum as SpectrumProperties).Lines = value;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    (Spectrum as EnvelopeSpectrumProperties).Lines = value;
                }
            }
        }

        /// <summary>
        /// Falls back to 0.0f when empty, which is also a valid stored overlap, so check
        /// IsNullOrEmpty first when the difference matters.
        /// </summary>
        public float OverlapValue
        {
            get
            {
                if (Spectrum is SpectrumProperties)
                {
                    return (Spectrum as SpectrumProperties).OverlapValue;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    return (Spectrum as EnvelopeSpectrumProperties).OverlapValue;
                }

                return 0.0f;
            }

            set
            {
                if (Spectrum is SpectrumProperties)
                {
                    (Spectrum as SpectrumProperties).OverlapValue = value;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    (Spectrum as EnvelopeSpectrumProperties).OverlapValue = value;
                }
            }
        }

        public WindowTypes WindowType
        {
            get
            {
                if (Spectrum is SpectrumProperties)
                {
                    return (Spectrum as SpectrumProperties).WindowType;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    return (Spectrum as EnvelopeSpectrumProperties).WindowType;
                }

                // Default window type, returned only when Spectrum is empty.
                return WindowTypes.wnd1;
            }

            set
            {
                if (Spectrum is SpectrumProperties)
                {
                    (Spectrum as SpectrumProperties).WindowType = value;
                }
                else if (Spectrum is EnvelopeSpectrumProperties)
                {
                    (Spectrum as EnvelopeSpectrumProperties).WindowType = value;
                }
            }
        }
    }
}
