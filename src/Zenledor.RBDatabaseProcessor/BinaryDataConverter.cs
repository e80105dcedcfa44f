/*
 * Builds a DbBinaryData from a DbBinaryDataV1 by handing over the three array references, so both
 * objects share the same records and nothing is copied.
 */
namespace Zenledor.RBDatabaseProcessor
{
  internal static class BinaryDataConverter
  {
    public static DbBinaryData Convert(DbBinaryDataV1 srcData)
    {
      DbBinaryData dstData = new DbBinaryData();
                                
      dstData.Manufacturers = srcData.Manufacturers;
      dstData.Types         = srcData.Types;
      dstData.Bearings      = srcData.Bearings;

      return dstData;
    }
  }
}
