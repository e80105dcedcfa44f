using System;
using System.Collections.Generic;

using Microsoft.Win32;

namespace Zenledor.VDECommon
{
    public static class CommonConstants
    {
        #region Константы

        /// <summary>
        /// Корневая ветка в реестре
        /// </summary>
        public const string RegistryRoot = "SOFTWARE\\Zenledor\\VD-Expert";
        /// <summary>
        /// Имя сервиса VDE сервер
        /// </summary>
        public const string VDEServiceName = "VDEServer";

        /// <summary>
        /// Имя пользователя для доступа к БД
        /// </summary>
        public const string DBUser = "Admin";
        /// <summary>
        /// Имя сервера БД по умолчанию (без имени маишны!)
        /// </summary>
        public const string DBServer = @"localhost\VDE_SQL_SERVER"; //т.е. без метки сервера: "Server1"

        /// <summary>
        /// Пароль для доступа к БД
        /// </summary>
        public const string DefAcc = "<db-password>";

        /// <summary>
        /// Имя сервера SQL по умолчанию
        /// </summary>
        public const string SQLServiceName = "SQL Server (VDE_SQL_SERVER)";

        /// <summary>
        /// Каталог с файлом БД
        /// </summary>
        public static readonly string DBCatalog = "";
        /// <summary>
        /// Каталог журналов
        /// </summary>
        public static readonly string LogDirectory = "";
        /// <summary>
        /// Размер Event Log
        /// </summary>
        public const int EventLogDepth = 8192;

        /// <summary>
        /// Пользовательская машинная метка
        /// </summary>
        public static readonly string ServerKey = @"\Server1";

        /// <summary>
        /// Алгоритмическая разница, для сравнения качественных параметров, параметров устройства, 
        /// и прочих неточностей. Другими словами устраняет определенную фиксированную неточность при сравнениях, 
        /// когда имеются значения, конвертированные в float.
        /// </summary>
        public const float AccuracyComparison = 0.01f;

        #endregion

        public static readonly Guid VDEProductCode = new Guid("{C905A7F3-CADB-40ea-AC59-71C0C0171E84}");
        
        /// <summary>
        /// Built at compile time from DefAcc, so it always carries the same password constant.
        /// </summary>
        public const string BaseConnectionString = "server=(local)\\VDE_SQL_SERVER;Trusted_Connection=False;User ID=sa;"
                                                 + "Password=" + DefAcc;
        public const string RollingBearingDBName = "VDERBCatalog";
        public const string UserRollingBearings = "UserRollingBearings.zip";

        /// <summary>
        /// Версия базы данных, для проверки при запуске. Должна быть всегда увеличена при изменениях в структуре базы данных.
        /// </summary>
        public const int DBVersion = 118;

        /// <summary>
        /// Версии БД, при переходе на которые требуется обновление данных из XML.
        /// </summary>
        private static readonly List<int> s_DB_Versions_To_Update_Data_From_XML;

        private static int m_MaxDBVersionToUpdateXML = -1;

        /// <summary>
        /// Loaded once per process from the Setup registry key; if the key or a value is absent or
        /// not a string, DBCatalog and LogDirectory stay empty.
        /// </summary>
        static CommonConstants()
        {
            RegistryKey SetupKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Zenledor\VD-Expert\Setup");
            if (SetupKey != null)
            {
                object Value = SetupKey.GetValue("DataDir");
                if (Value is string)
                {
                    DBCatalog = Value as string;
                }
                Value = SetupKey.GetValue("LogDir");
                if (Value is string)
                {
                    LogDirectory = Value as string;
                }
                SetupKey.Close();
            }
            // Only version 109 is listed, so MaxDBVersionToUpdateXML evaluates to 109 here.
            s_DB_Versions_To_Update_Data_From_XML = new List<int>();
            s_DB_Versions_To_Update_Data_From_XML.Add(109);
        }
        
        /// <summary>
        /// Наибольший номер базы данных для обновления XML-данных.
        /// </summary>
        public static int MaxDBVersionToUpdateXML
        {
            get
            {
                // The maximum is cached after the first read; -1 means not yet computed, and any
                // later change to the list would not be seen.
                if (m_MaxDBVersionToUpdateXML > -1)
                {
                    return m_MaxDBVersionToUpdateXML;
                }
                // An empty list yields 0 and never -1, so the cache is set after the first call
                // whichever branch runs.
                if (s_DB_Versions_To_Update_Data_From_XML.Count.Equals(0))
                {
                    m_MaxDBVersionToUpdateXML = 0;
                }
                else
                {
                    foreach (int version_number in s_DB_Versions_To_Update_Data_From_XML)
                    {
                        if (m_MaxDBVersionToUpdateXML < version_number)
                        {
                            m_MaxDBVersionToUpdateXML = version_number;
                        }
                    }
                }
                return m_MaxDBVersionToUpdateXML;
            }
        }
        #region Константы для Протокола Спектра

        /// <summary>
        /// Версия совместимости с форматом протокола
        /// </summary>
        public const int StructureCompatibleVersion = 3;
        /// <summary>
        /// Версия совместимости с форматом протокола
        /// </summary>
        public const int StructureCompatibleVersionMinor = 0;

        /// <summary>
        /// Версия совместимости с межпрограммым интерфейсом
        /// </summary>
        public const int RemoteInterfaceCompatibleVersion = 6;
        #endregion

        #region Константы для TrendView

        /// <summary>
        /// Максимальное количество единиц измерения, используемых одновременно на графике
        /// </summary>
        public const int MaxTrendViewUnitCount = 6;

        #endregion

        #region Константы конвертации

        /// <summary>
        /// Конвертация RPM - HZ
        /// </summary>
        public const int RPMToHzRatio = 60;

        #endregion

    }
}
