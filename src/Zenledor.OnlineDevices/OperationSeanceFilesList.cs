/*
 * Builds, on the caller's thread, a list of a seance's files by type and publishes it as an
 * ISeanceFileInfo array. Initialize takes a session name and a mode string. StartOperation queries
 * the device once for each file type the mode selects, and each query reads an XML list with a
 * size call followed by a data call. Every Item element becomes a SeanceFileInfo carrying the
 * type, name and size.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Immutable file record exposed only through the ISeanceFileInfo interface.
    /// </summary>
    class SeanceFileInfo : ISeanceFileInfo
    {
        private E_ASTDDEV_FILE_TYPE m_Type;
        private string m_Path;
        private long m_Size;

        public SeanceFileInfo(E_ASTDDEV_FILE_TYPE type, string path, long size)
        {
            m_Type = type;
            m_Path = path;
            m_Size = size;
        }

        E_ASTDDEV_FILE_TYPE ISeanceFileInfo.Type
        {
            get { return m_Type; }
        }

        string ISeanceFileInfo.Path
        {
            get { return m_Path; }
        }

        long ISeanceFileInfo.Size
        {
            get { return m_Size; }
        }
    }

    internal class OperationSeanceFilesList : OperationBaseTcp
    {

        private string m_SessionName;
        private string m_Mode;
        public OperationSeanceFilesList(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
        }

        protected override void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams)
        {
            string[] param = varParams as string[];

               // Fewer than two strings are refused; any extra strings are ignored.
               if (param.Length < 2)
                throw new Exception("OperationSeanceFilesList: OnInitialize wait String[SessionName, readMode]");

            m_SessionName = param[0];
            m_Mode = param[1];
            

            base.OnInitialize(pIAstdDevConverter, varParams);
        }

        protected override void StartOperation()
        {
            List<ISeanceFileInfo> fileList = new List<ISeanceFileInfo>();
            byte[] sessionNameData = null;

           

            if (m_SessionName != null)
            {
                sessionNameData = Encoding.ASCII.GetBytes(m_SessionName);
            }

            // "all" reads full trends, inspections and slow trends in that order. "trends",
            // "inspections" and "strends" each read one type, and any other mode yields an empty
            // array. The comparisons are exact and case-sensitive.
            if ((m_Mode.Equals("trends")) || (m_Mode.Equals("all")))
            {
                //читаем FullTrends
                ReadFilesList( fileList, sessionNameData   , (uint)E_ASTDDEV_FILE_TYPE.E_ASTDDEV_FILE_TYPE_FULLTREND);
            }

            if ((m_Mode.Equals("inspections") || (m_Mode.Equals("all"))))
            {
                //читаем inspections
                ReadFilesList( fileList, sessionNameData   , (uint)E_ASTDDEV_FILE_TYPE.E_ASTDDEV_FILE_TYPE_INSPECTION);
            }

            if ((m_Mode.Equals("strends") || (m_Mode.Equals("all"))))
            {
                //читаем strend
                ReadFilesList( fileList, sessionNameData   , (uint)E_ASTDDEV_FILE_TYPE.E_ASTDDEV_FILE_TYPE_SLOWTREND);
            }

            // The data object is set even when the list is empty.
            SetDataObject(fileList.ToArray());  

        }

        /// <summary>
        /// Reads the device's list of one file type of the seance in two calls (the first, with a
        /// null buffer, gives the size) and adds one entry for each Item of the XML list.
        /// </summary>
        private unsafe void ReadFilesList(List<ISeanceFileInfo> fileList, byte[] sessionNameData, uint fileType)
        {
            CTD_1410Lib.MvStatus rc = 0;
            uint size = 0;
            byte[] data = null;
            // Pinning the session bytes gives the native call a stable pointer; with no session
            // name, the pointer is null.
            fixed (byte* session = sessionNameData)
            {
                // The first call passes a null buffer so the device returns only the needed size.
                // A size of 0 means there is nothing to read for this type.
                rc = CTD_1410Lib.MV03MSock.MV_GetCustomList(session, fileType, data, ref size);
                if (rc != CTD_1410Lib.MvStatus.OK)
                {
                    throw new System.Runtime.InteropServices.COMException("MV_GetCustomList() CheckSize", (int)rc);
                }
                if (size > 0)
                {
                    data = new byte[size];
                    rc = CTD_1410Lib.MV03MSock.MV_GetCustomList(session, fileType, data, ref size);
                    if (rc != CTD_1410Lib.MvStatus.OK)
                    {
                        throw new System.Runtime.InteropServices.COMException("MV_GetCustomList() GetData", (int)rc);
                    }
                }
            }
            if (data != null)
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // Only the first size bytes, as updated by the second call, are decoded as ASCII
                // text.
                doc.LoadXml(Encoding.ASCII.GetString(data, 0, (int)size));
                foreach (System.Xml.XmlNode node in doc.SelectNodes("//Item"))
                {
                    // Each Item needs Name and Size attributes, and Size must parse as a long.
                    // Entries are appended after those of earlier types.
                    fileList.Add(new SeanceFileInfo((E_ASTDDEV_FILE_TYPE)fileType, node.Attributes["Name"].Value, long.Parse(node.Attributes["Size"].Value)));
                }
            }
        }

    }
}
