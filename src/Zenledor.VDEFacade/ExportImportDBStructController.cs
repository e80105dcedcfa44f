using System;
using System.Globalization;
using System.Text;
using System.Threading;
using System.IO;
using System.Runtime.Remoting;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    /// <summary>
    /// Контроллер экспорта/импорта структуры БД
    /// </summary>
    public class ExportImportDBStructController : BaseProgressController
    {
        protected readonly ConnectionController m_ConnectController;
        protected ExportDBStructMode m_ExportMode;
        protected ImportDBStructMode m_ImportMode;
        protected String m_FileName;
        /// <summary>
        /// Ошибка, ссылки на которую не нулевое во время обнаружения исключения:
        /// 1.В потоке
        /// 2.В методе окончания выполнения операции
        /// </summary>            
        protected Exception m_LastException;
        protected String m_ActivityName;
        private readonly CultureInfo m_AppCulture;
        public ExportImportDBStructController(ConnectionController ccontroller)
        {
            m_AppCulture = ccontroller.AppCulture;
            m_ConnectController = ccontroller;
            // This sets the culture of the calling thread, so building the controller changes that
            // thread's culture.
            Thread.CurrentThread.CurrentCulture = m_AppCulture;
            Thread.CurrentThread.CurrentUICulture = m_AppCulture;
        }

        /// <summary>
        ///  Формирование файла экспорта структуры БД
        /// </summary>
        /// <param name="fileName">Имя файла экспорта</param>
        public void ExportDatabase(String fileName)
        {
            m_ExportMode = ExportDBStructMode.ExportDatabase;
            m_FileName = fileName;
            Export();
        }

        /// <summary>
        /// Создание хранимой процедуры импорта структуры БД из указанного файла fileName. 
        /// Если хранимая процедура уже была создана, то она удаляется и создается заново.
        /// </summary>
        /// <param name="fileName">Имя файла импорта</param>
        public void ImportDatabase(String fileName)
        {
            m_ImportMode = ImportDBStructMode.ImportDatabase;
            m_FileName = fileName;
            Import();
        }

        /// <summary>
        /// Формирование файла экспорта структуры БД
        /// </summary>
        protected virtual void Export()
        {
            m_LastException = null;            
            m_ActivityName = ResourceLoaderStr.GetString("OpExportDBStructureName");
            // При наличии одноименного файла он предварительно удаляется
            if (File.Exists(m_FileName))
            {
                try
                {
                    File.SetAttributes(m_FileName, FileAttributes.Normal);
                    File.Delete(m_FileName);
                }
                catch (UnauthorizedAccessException e)
                {
                    // Only access errors become a VDException warning; other IO errors propagate
                    // unchanged.
                    throw new VDException(e)
                    {
                        OperationName = ResourceLoaderStr.GetString("OpExportDBStructureName"),
                        Reason = ResourceLoaderStr.GetString("OpExportDBStructureErrorCantAccessOutFileReason"),
                        Recomendation = ResourceLoaderStr.GetString("OpExportDBStructureErrorCantAccessOutFileRecomendation"),
                        MessageType = MessageType.WARNING
                    };
                }
            }           
            Thread thread = null;
            // Запуск потока,обеспечивающего асинхронную связь с репликами
            try
            {
                // The transfer runs on a worker thread while this thread shows progress. The
                // culture is copied so resource strings on the worker use the application culture.
                thread = new Thread(new ThreadStart(ExportThread));
                thread.Name = "ThreadExportDBStructure";
                thread.CurrentCulture = m_AppCulture;
                thread.CurrentUICulture = m_AppCulture;
                thread.Start();
                // вывод диалога ProgressBar'а
                BeginProgress(m_ActivityName);
                // Ожидание завершения потока
                thread.Join();
            }
            catch (Exception e)
            {
                m_ConnectController.CheckException(e, m_ActivityName);
                // throw e resets the stack trace of the original exception.
                throw e;
            }
            // проверка возникло ли исключение в потоке(чтение исключения дополнительно сбрасывает его в "нулевое" значение)
            CheckLastException(m_ActivityName);
        }

        /// <summary>
        /// Формирование файла экспорта структуры БД в отдельном потоке
        /// </summary>
        private void ExportThread()
        {
            // The exception is cleared again here, so a failure from an earlier run is not
            // reported for this one.
            m_LastException = null;
            try
            {
                using (AOCExportDBStructController ACOEtDBT = BeginExportDBStructure())
                {
                    ACOEtDBT.StateChanged += new AsyncOperationController.StateChangedEventHandler(OnOperationStateChanged);
                    ACOEtDBT.WaitOperation();
                    ACOEtDBT.StateChanged -= new AsyncOperationController.StateChangedEventHandler(OnOperationStateChanged);
                    // окончание вызова ProgressBar'а
                    EndProgress();
                }
            }
            catch (Exception e)
            {
                m_LastException = e;
                EndProgress();
            }
        }

        private AOCExportDBStructController BeginExportDBStructure()
        {
            return new AOCExportDBStructController(m_ConnectController, m_FileName, m_ExportMode);
        }

        /// <summary>
        /// Создание хранимой процедуры импорта структуры БД из указанного файла fileName. 
        /// Если хранимая процедура уже была создана, то она удаляется и создается заново.
        /// </summary>
        protected virtual void Import()
        {                        
            m_ActivityName = ResourceLoaderStr.GetString("OpImportDBStructureName");
            // Если файла с именем m_FileName не существует, то выдается ошибка
            if (!File.Exists(m_FileName))
            {
                String strMessage = ResourceLoaderStr.GetString("OpImportDBErrorFileNotExistsMessage");
                throw new VDException(ResourceLoaderStr.GetString("OpImportDBStructureName"), MessageType.ERROR,
                                      -1, ResourceLoaderStr.GetString("OpImportDBStructureName"), strMessage, ReportType.MSG_BOX)
                {
                    Reason = ResourceLoaderStr.GetString("OpImportDBErrorFileNotExistsReason"),
                    Recomendation = ResourceLoaderStr.GetString("OpImportDBErrorFileNotExistsRecomendation")
                };
            }            
            Thread thread = null;
            // Запуск потока,обеспечивающего асинхронную связь с репликами
            try
            {
                thread = new Thread(new ThreadStart(ImportThread));
                thread.Name = "Import DB Structure Thread";
                thread.CurrentCulture = m_AppCulture;
                thread.CurrentUICulture = m_AppCulture;
                thread.Start();
                // вывод диалога ProgressBar'а
                BeginProgress(m_ActivityName);
                // Ожидание завершения потока
                thread.Join();
            }
            catch (Exception e)
            {
                m_ConnectController.CheckException(e, m_ActivityName);
                throw e;
            }
            // проверка возникло ли исключение в потоке(чтение исключения дополнительно сбрасывает его в "нулевое" значение)
            CheckLastException(m_ActivityName);
        }

        /// <summary>
        /// Создание хранимой процедуры импорта структуры БД из указанного файла m_FileName в отдельном потоке.
        /// </summary>
        private void ImportThread()
        {
            // Import does not clear m_LastException before starting the thread; this is where it
            // is cleared.
            m_LastException = null;
            try
            {
                using (AOCImportDBStructController ACOEtDBT = BeginImportDBStructure(m_FileName, m_ImportMode))
                {
                    ACOEtDBT.StateChanged += new AsyncOperationController.StateChangedEventHandler(OnOperationStateChanged);
                    ACOEtDBT.WaitOperation();
                    ACOEtDBT.StateChanged -= new AsyncOperationController.StateChangedEventHandler(OnOperationStateChanged);
                    // The controller's own recorded error overrides any value set by
                    // OnOperationStateChanged.
                    m_LastException = ACOEtDBT.Error;
                    // окончание вызова ProgressBar'а
                    EndProgress();
                }
            }
            catch (Exception e)
            {
                EndProgress();
                m_LastException = e;
            }
        }

        private AOCImportDBStructController BeginImportDBStructure(string fileName, ImportDBStructMode importMode)
        {
            return new AOCImportDBStructController(m_ConnectController, fileName, importMode);
        }

        /// <summary>
        /// Проверка наличия исключения в потоке и обработка этого исключения(проброс на Common.ExceptionCenter)
        /// </summary>
        /// <param name="opName">Название операции</param>
        protected void CheckLastException(string opName)
        {
            m_ConnectController.CheckException(m_LastException, opName);
        }

        #region decsription for events
        public event AsyncOperationController.StateChangedEventHandler StateChanged;
        /// <summary>
        /// Обработчик изменений состояний операции, передача информации о ней вовне
        /// </summary>
        private void OnOperationStateChanged(object sender, ServerStateArgs e)
        {
            if (StateChanged != null)
                StateChanged(sender, e);
            // Runs on the worker thread that raises the state change.
            DisplayProgress(e.OperationSt.OperationName, e.OperationSt.ActivityName, e.OperationSt.ProgressPercentage);
            // проверяем, возникло ли исключение в репликах в процессе выполнения операции
            if (e.OperationSt.IsFinalised)
                m_LastException = e.OperationSt.Error;
        }
        #endregion
    }

}
