/*
 * Computes the four bearing frequency factors from the bearing geometry and checks whether they
 * were computed. CalculateParams writes the factors into the record and replaces any NaN, infinite
 * or negative result with 0. ParamsIsCalculated requires all four factors to be nonzero, so a bad
 * geometry is detected afterwards.
 */
using System;

namespace Zenledor.RBDatabaseProcessor
{
  ///<summary>
  /// Вычислитель статических параметров подшипника при указанных параметров.
  ///</summary>
  internal static class Calculator
  {
    public static bool ParamsIsCalculated(BearingRecordV1 record)
    {
      return
        record.BPFI != 0 &&
        record.BPFO != 0 &&
        record.BSF != 0 &&
        record.FTF != 0;
    }

    public static void CalculateParams(BearingRecordV1 record)
    {
      //Диаметр тела качения
      double d1 = record.ROLLING_ELEMENTS_DIAMETER;
      //Средний диаметр подшипника
      double D = (record.INNER_RING_DIAMETER + record.OUTER_RING_DIAMETER) / 2;
      //Угол контакта
      double A = record.CONTACT_ANGLE / 180.0 * Math.PI;
      //Косинус угла контакта
      double CosA = Math.Cos(A);
      //Число тел качения
      double Z = record.ROLLING_ELEMENTS_NUMBER;

      //Вычисление
      record.BPFI = Convert.ToSingle((1 + d1 / D * CosA) * (Z / 2));
      // Example: d1=10, D=50, angle 0 (CosA=1), Z=10 gives BPFI=(1+0.2)*5=6, BPFO=0.8*5=4,
      // BSF=2.5*(1-0.04)=2.4 and FTF=0.8/2=0.4.
      record.BPFO = Convert.ToSingle((1 - d1 / D * CosA) * (Z / 2));
      record.BSF = Convert.ToSingle(D / d1 / 2 * (1 - d1 * d1 / (D * D) * (CosA * CosA)));
      record.FTF = Convert.ToSingle((1 - d1 / D * CosA) / 2);

      //Проверка корректности параметров
      if (Single.IsNaN(record.BPFI) || Single.IsInfinity(record.BPFI) || record.BPFI < 0) record.BPFI = 0;
      if (Single.IsNaN(record.BPFO) || Single.IsInfinity(record.BPFO) || record.BPFO < 0) record.BPFO = 0;
      // With a rolling element diameter of 0, D/d1 is infinite, so BSF is reset to 0 here and
      // ParamsIsCalculated then returns false.
      if (Single.IsNaN(record.BSF)  || Single.IsInfinity(record.BSF)  || record.BSF  < 0) record.BSF  = 0;
      if (Single.IsNaN(record.FTF)  || Single.IsInfinity(record.FTF)  || record.FTF  < 0) record.FTF  = 0;
    }
  }
}
