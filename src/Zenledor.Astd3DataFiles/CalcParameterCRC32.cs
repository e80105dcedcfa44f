/*
 * Writes the settings into an in-memory buffer with a BinaryWriter and hashes the resulting bytes,
 * so the checksum changes whenever a field's value, its order or the concrete properties class
 * passed in changes.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using Zenledor.DomainObjects;

namespace Zenledor.ParameterCRC32
{
  /// <summary>
  /// CRC-32 of a trend parameter's settings (ASTD3TREND.TAG.ASTDTAG.CRC32): the parameter
  /// properties, band ranges and multipliers, the signal type and the tacho numbers, written in
  /// that order with a BinaryWriter. A null array adds nothing.
  /// </summary>
  public static class CalcParameterCRC32
  {
    public static uint CalcCRC32(ParameterProperties props, SignalTypes signalType, UInt16 transducerNumber,
                                 RelBandProperties[] excludedBandsProps, byte[] transducerNumbers)
    {
      using (MemoryStream buf = new MemoryStream())
      using (BinaryWriter wr = new BinaryWriter(buf))
      {
        WriteProperties(wr, props);
        wr.Write((int)signalType);
        wr.Write(transducerNumber);
        // Each excluded band goes through the same WriteProperties layout, after the signal type
        // and transducer number.
        if (excludedBandsProps != null)
        {
          foreach (RelBandProperties band in excludedBandsProps)
          {
            WriteProperties(wr, band);
          }
        }
        if (transducerNumbers != null)
        {
          wr.Write(transducerNumbers);
        }
        // Flush pushes any buffered bytes into the MemoryStream before ToArray reads it.
        wr.Flush();

        Crc32 crc32 = new Crc32();
        crc32.Update(buf.ToArray());
        // Crc32.Value is a long, and the cast keeps the 32-bit checksum.
        return (uint)crc32.Value;
      }
    }

    private static void WriteProperties(BinaryWriter wr, ParameterProperties props)
    {
      wr.Write((int)props.UnitType);
      wr.Write((int)props.ParameterValueType);
      wr.Write(props.IsCalculated);
      // Subclasses append fields: a band adds 3 values and a relative band 2 more, so a relative
      // band writes 8 values in all.
      BandProperties band = props as BandProperties;
      if (band != null)
      {
        wr.Write((int)band.BandType);
        wr.Write(band.LowBandRange);
        wr.Write(band.HighBandRange);
        RelBandProperties relBand = band as RelBandProperties;
        if (relBand != null)
        {
          wr.Write(relBand.Multiplier);
          wr.Write(relBand.RotationNumber);
        }
      }
    }
  }
}
