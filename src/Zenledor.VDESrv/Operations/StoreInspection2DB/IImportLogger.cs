using Zenledor.VDFObjects;


namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// Интерфейс для храниения дневника импорта данных из файла Astd3.
    /// </summary>
    public interface IImportLogger
    {
        /// <summary>
        /// Взведение флага успешной загрузки вибросигнала
        /// </summary>
        void SetWaveImported();
        ///<summary>
        /// Взведение флага успешной загрузки огибающей
        /// </summary>
        void SetEnvelopeImported();

        /// <summary>
        /// Взведение флага успешной загрузки контролируемого параметра
        /// </summary>
        void SetControlParameterImported(InspParameterFullIDDO subject);

        /// <summary>
        /// Взведение флага успешной загрузки контролируемого параметра
        /// </summary>
        void SetTachoSAUParameterImported(InspParameterFullIDDO subject);

        /// <summary>
        /// Отчет о не загруженных данных из файла инспекции (strReport)
        /// </summary>
        string[] ReportNotImported();

        /// <summary>
        /// Возвращает ранее установленные флаги успешности загрузки данных из файла инспекции в дефолтное состояние
        /// </summary>
        void Reset();
    }
}
