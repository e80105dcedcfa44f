/*
 * Declares two containers with the same three record arrays. Importers fill DbBinaryDataV1, and
 * BinaryDataConverter turns it into DbBinaryData. Each array stays null until a caller assigns it.
 */
namespace Zenledor.RBDatabaseProcessor
{
  internal class DbBinaryData
  {
    public DbBinaryData()
    {

    }

    public const int CurrentVersion = 1;

    public ManufacturerRecordV1[] Manufacturers;
    public TypeRecordV1[]         Types;
    public BearingRecordV1[]      Bearings;
  }

  internal class DbBinaryDataV1
  {
    public DbBinaryDataV1()
    {

    }

    public const int CurrentVersion = 1;

    public ManufacturerRecordV1[] Manufacturers;
    public TypeRecordV1[]         Types;
    public BearingRecordV1[]      Bearings;
  }
}
