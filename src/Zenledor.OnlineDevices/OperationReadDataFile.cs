/*
 * Accepts a parameter of exactly three strings: session name, file name and file type. It keeps
 * the session, the type and a shortened file name, and any other parameter throws before the base
 * initialization.
 */
using System;

namespace Zenledor.OnlineDevices
{
    // читает из файла поток asrt (MV) дампа данных из датчиков в сессии
    internal class OperationReadDataFile : OperationBaseTcp
    {
        private string m_SessionName;
        private string m_FileName;
        private string m_Mode;
        public OperationReadDataFile(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
        }

        protected override void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams)
        {
            string[] info = varParams as string[];
            if ((info != null) && (info.Length == 3))
            {
                m_SessionName = info[0];
                m_Mode = info[2];
                
                // The slow-trend type drops the last 6 characters and every other type drops the
                // last 5. A 10-character name therefore keeps 4 or 5 characters, and a name
                // shorter than the cut makes Substring throw.
                if (m_Mode.Equals("E_ASTDDEV_FILE_TYPE_SLOWTREND"))
                {
                    m_FileName = info[1].Substring(0, info[1].Length - 6);
                }
             else 
            {
                m_FileName = info[1].Substring(0, info[1].Length - 5);
            }
            }
            else 
            {
                throw new Exception("OnInitialize Error waait String[]{sessionName, fileName,fileType}");
            }

            base.OnInitialize(pIAstdDevConverter, varParams);
        }
    }
}
