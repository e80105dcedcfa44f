using Zenledor.VDFObjects;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// Параметры, необходимые для поиска параметров
    /// </summary>
    public interface IInspDataFinder
    {
        /// <summary>
        /// Есть ли такой вибросигнал в контрольном объекте и если да - то выдать его свойства
        /// </summary>
        bool FindWave(
          InspWaveDO inSubject,
          out WaveProperties outProperties,
          out InspParameterFullIDDO outSubject);

        /// <summary>
        /// Есть ли такая огибающая в контрольном объекте и если да - то выдать его свойства
        /// </summary>
        bool FindEnvelope(
           InspEnvelopeDO inSubject,
           out EnvelopeProperties outProperties,
           out InspParameterFullIDDO outSubject);

        /// <summary>
        /// Есть ли такая полоса в контрольном объекте и если да - то выдать его свойства
        /// </summary>
        bool FindBand(
          InspBandDO inSubject,
          out ParameterProperties phaseProperties,
          out ParameterProperties outProperties,
          out InspParameterFullIDDO outSubject);

        /// <summary>
        /// Есть ли такой параметр в контрольном объекте и если нет - создать и выдать его свойство
        /// </summary>
        bool FindControlParameter(
           InspParameterDO inSubject,
           out ParameterProperties outProperties,
           out InspParameterFullIDDO outSubject);

        /// <summary>
        /// Есть ли такой параметр в контрольном объекте и если да - то выдать его свойства
        /// </summary>
        bool FindParameter(
          InspParameterDO inDO,
          out ParameterProperties outProperties,
          out InspParameterFullIDDO outSubject);

        /// <summary>
        /// Есть ли такой осевой сдвиг в контрольном объекте и если нет - создать отдельный параметр
        /// </summary>
        bool FindAxialShiftParameter(
           InspPointDO vibroPoint,
           InspPointDO paramPoint,
           InspWaveDO wave,
           out InspPointDO findedPoint);

        /// <summary>
        /// Найти идентификатор точки Tacho для этого файла Astd3 (по номеру точки)
        /// </summary>
        /// <returns>идентификатор точки Tacho в контрольном объекте для этого файла</returns>
        System.Guid FindTachoByPointNumber(int pointNumber);

        /// <summary>
        /// Найти идентификатор точки Tacho для этого файла Astd3 (по номеру ShortPointID)
        /// </summary>
        /// <returns>идентификатор точки Tacho в контрольном объекте для этого файла</returns>
        System.Guid FindTachoByShortPointID(int shortPointId);

        /// <summary>
        /// Взвращает строку описывающую идентификатор
        /// а) вывод в журнал
        /// б) для диагностики
        /// </summary>
        string InspParameterString(InspParameterFullIDDO subject);

        /// <summary>
        /// Реакция: определено совпадение типов каналов между файлом inspection и контрольным объектом
        /// </summary>
        bool Compatibility();

        /// <summary>
        /// Реакция: определен тип совместимости для этого параметра
        /// </summary>
        SignalTypes CompatibilityType(int cnumber);

        /// <summary>
        /// Реакция: определен номер совместимости для этого параметра
        /// </summary>
        int CompatibilityNumber(int cnumber);

    }
}
