/*
 * Holds one transfer of inspection records to files: organisation codes and names, export format,
 * range and storage option, a destination, and a set of machines, each carrying its inspections.
 * The constructor fixes the identity fields and takes two temporary file names from a server-mode
 * file cache. The computed properties walk Machines and then each machine's Inspections on every
 * read, deriving error state, earliest begin, latest end and the distinct months.
 * GenerateDestFileName and Destination combine these into a file name or path, so their results
 * change as machines and inspections are added and should be read only once the collections are
 * filled.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class SQL2FileTransferTaskDO : VDEFacade.BaseDO
    {
        private readonly Guid m_TransferTaskUID;
        private readonly int m_SystemCode;
        private readonly string m_SystemName;
        private readonly int m_CompanyCode;
        private readonly string m_CompanyName;
        private readonly int m_DivisionCode;
        private readonly string m_DivisionName;
        private readonly int m_PlantCode;
        private readonly string m_PlantName;
        private readonly int m_WorkShopCode;
        private readonly string m_WorkShopName;
        private VDEFacade.ExportDataFormat m_FileFormat;
        private VDEFacade.ExportRange m_TransferRange;
        private VDEFacade.ExportStorageOption m_StorageOptions;
        private readonly Boolean m_GenerateMonthlyFolders;
        private string m_Destination;
        private readonly String m_TmpFileName;
        private readonly String m_TmpZipFileName;


        /// <summary>
        /// Public field filled directly by callers, keyed by a Guid. Every derived property below
        /// re-reads it on each call rather than caching.
        /// </summary>
        public Dictionary<Guid, MachineTag> Machines = new Dictionary<Guid, MachineTag>();


        public SQL2FileTransferTaskDO(
            int systemCode, string systemName,
            int companyCode, string companyName,
            int divisionCode, string divisionName,
            int plantCode, string plantName,
            int workShopCode, string workShopName,
            VDEFacade.ExportDataFormat FileFormat,
            VDEFacade.ExportRange TransferRange,
            VDEFacade.ExportStorageOption StorageOptions,
            Boolean generateMonthlyFolders,
            String destination)
        {
            VDECommon.FileCache fc = new VDECommon.FileCache(VDECommon.CacheMode.Server);
            m_TransferTaskUID = Guid.NewGuid();
            m_TmpFileName = fc.GetTempFileNameInCache;
            // GetTempFileNameInCache is read a second time here, and that result gets its
            // extension replaced by .zip.
            m_TmpZipFileName = System.IO.Path.ChangeExtension(fc.GetTempFileNameInCache, ".zip");
            m_SystemCode = systemCode;
            m_SystemName = systemName;
            
            m_CompanyCode = companyCode;
            m_CompanyName = companyName;
            
            m_DivisionCode = divisionCode;
            m_DivisionName = divisionName;
            
            m_PlantCode = plantCode;
            m_PlantName = plantName;
            
            m_WorkShopCode = workShopCode;
            m_WorkShopName = workShopName;
            m_FileFormat = FileFormat;
            m_TransferRange = TransferRange;
            m_StorageOptions = StorageOptions;
            m_GenerateMonthlyFolders = generateMonthlyFolders;
            m_Destination = destination;
        }


        public Guid UID { get { return m_TransferTaskUID; } }
        public int SystemCode { get { return m_SystemCode; } }
        public string SystemName { get { return m_SystemName; } }
        public int CompanyCode { get { return m_CompanyCode; } }
        public string CompanyName { get { return m_CompanyName; } }
        public int DivisionCode { get { return m_DivisionCode; } }
        public string DivisionName { get { return m_DivisionName; } }
        public int PlantCode { get { return m_PlantCode; } }
        public string PlantName { get { return m_PlantName; } }
        public int WorkShopCode { get { return m_WorkShopCode; } }
        public string WorkShopName { get { return m_WorkShopName; } }
        public VDEFacade.ExportDataFormat FileFormat 
        {
            get { return m_FileFormat; }
            set { m_FileFormat = value; } 
        }
        public VDEFacade.ExportRange TransferRange 
        {
            get { return m_TransferRange; }
            set { m_TransferRange = value; } 
        }
        public VDEFacade.ExportStorageOption StorageOptions
        {
            get { return m_StorageOptions; }
            set { m_StorageOptions = value; }
        }
        public String MachinesCSL
        {
            get
            {
                // Capacity of (n + 1) * 42 characters leaves room for n Guids in their default
                // 36-character form, each with a leading comma.
                StringBuilder sb = new StringBuilder((Machines.Keys.Count + 1)* 42);

                foreach (Guid uid in Machines.Keys)
                {
                    // Every key gets a leading comma. The final substring drops the first one, so
                    // two keys a and b give ",a,b" and then "a,b". With no keys the builder stays
                    // empty and String.Empty is returned.
                    sb.Append(",");
                    sb.Append(uid.ToString());
                }
                if (sb.Length == 0) return String.Empty;
                return sb.ToString(1, sb.Length - 1);
            }
        }
        public bool AnyErrors
        {
            get
            {
                foreach (MachineTag mt in Machines.Values)
                {
                    foreach (InspectionTag it in mt.Inspections.Values)
                    {
                        // Stops at the first inspection whose Result is not Successful. With no
                        // machines or no inspections the answer is false.
                        if(it.Result != SQL2FileTransferResult.Successful)
                            return true;
                    }
                }
                return false;
            }//get
        }//AnyErrors
        public DateTime TimeBegin
        {
            get 
            {
                // Starts at MaxValue so the first inspection always lowers it. If nothing lowers
                // it, MinValue is returned instead, the opposite sentinel to TimeEnd.
                DateTime result = DateTime.MaxValue;

                foreach (MachineTag mt in Machines.Values)
                {
                    foreach (InspectionTag it in mt.Inspections.Values)
                    {
                        if (result > it.TimeBegin) result = it.TimeBegin;
                    }
                }
                return (result != DateTime.MaxValue ? result : DateTime.MinValue);
            }
        }
        public DateTime TimeEnd
        {
            get
            {
                // Starts at MinValue and keeps the latest TimeEnd. With no inspections it returns
                // MaxValue, so an empty task reports a begin of MinValue and an end of MaxValue.
                DateTime result = DateTime.MinValue;

                foreach (MachineTag mt in Machines.Values)
                {
                    foreach (InspectionTag it in mt.Inspections.Values)
                    {
                        if (result < it.TimeEnd) result = it.TimeEnd;
                    }
                }
                return (result != DateTime.MinValue ? result : DateTime.MaxValue);
            }
        }
        public String[] yyyyMMFolderNames
        {
            get
            {
                // Used as a sorted set: only the keys matter and every value is null. Because the
                // names are all six-digit strings, the returned array comes out in ascending month
                // order.
                SortedDictionary<String, Object> distincteds = new SortedDictionary<string, object>();

                foreach (MachineTag mt in Machines.Values)
                {
                    foreach (InspectionTag it in mt.Inspections.Values)
                    {
                        // The month folder is taken from TimeBegin only, so an inspection spanning
                        // two months counts once, under its starting month.
                        String folderName = it.TimeBegin.ToString("yyyyMM");
                        Object o;
                        if (!distincteds.TryGetValue(folderName, out o))
                        {
                            distincteds.Add(folderName, null);
                        }
                    }
                }

                int counter = 0;
                String[] distinctedFolderNames = new string[distincteds.Keys.Count];

                foreach (String folderName in distincteds.Keys )
                {
                    distinctedFolderNames[counter++] = folderName;
                }
                return distinctedFolderNames;
            }//get
        }//yyyyMMFolderNames
        public String TmpFileName { get { return m_TmpFileName; } }
        public String TmpZipFileName { get { return m_TmpZipFileName; } }
        /// <summary>
        /// Reads Destination, which may append a separator to the stored destination. The name
        /// inside the archive is the destination's file name with its extension switched to .dat.
        /// </summary>
        public String GenerateZippedItemName
        {
            get
            {
                // in zip
                return System.IO.Path.ChangeExtension(System.IO.Path.GetFileName(Destination), ".dat");
            }//get
        }//GenerateZippedItemName
        public String GenerateDestFileName
        {
            get
            {
                String fileExt;

                // vdeDat and any format not listed both give .dat.
                switch (m_FileFormat)
                {
                    case VDEFacade.ExportDataFormat.vdeDat:
                        {
                            fileExt = ".dat";
                        } break;
                    case VDEFacade.ExportDataFormat.vdeDatZipped:
                        {
                            fileExt = ".zip";
                        } break;
                    case VDEFacade.ExportDataFormat.MSExcel:
                        {
                            fileExt = ".xls";
                        } break;
                    default:
                        {
                            fileExt = ".dat";
                        } break;
                }//switch

                String timeSpan;

                // oneInspOfMachinePerFile puts both the begin and end times in the name. The other
                // options use only the begin time.
                if (m_StorageOptions == VDEFacade.ExportStorageOption.oneInspOfMachinePerFile)
                {
                    timeSpan = String.Format("{0}-{1}", TimeBegin.ToString("yyyyMMdd_HHmm"), TimeEnd.ToString("yyyyMMdd_HHmm"));
                }
                else
                {
                    timeSpan = TimeBegin.ToString("yyyyMMdd_HHmm");
                }

                // Stays -1 when Machines is empty. Otherwise it takes the MachineId of whichever
                // machine the dictionary enumerates first; the others are ignored.
                int machineId = -1;
                
                foreach (MachineTag mt in Machines.Values)
                {
                    machineId = mt.MachineId;
                    break; // over to stop.
                }

                // With company 3, plant 7, workshop 12, machine 5 and the zipped format, the
                // result is "insp-C3P7W12_" + timeSpan + "_5.zip".
                return String.Format("insp-C{0}P{1}W{2}_{3}_{4}{5}",
                    m_CompanyCode, m_PlantCode, m_WorkShopCode, timeSpan, machineId, fileExt);
            }//get
        }//GenerateDestFileName
        /// <summary>
        /// Only with one or zero machines and a storage option other than allInOneFile is this a
        /// full file path. In every other case it is the stored value returned as is.
        /// </summary>
        public String Destination
        {
            get
            {
                // if only one or zero machines, the filenames will not clutter
                // up a complete directory. Thus allow the guidance of one file
                // at a time.
                // If more machines are to be transferred... let it be the dir,
                // where all the files should be transferred to.
                if (
                    (m_StorageOptions == VDEFacade.ExportStorageOption.allInOneFile) || 
                    (Machines.Count > 1)
                    )
                {
                    return m_Destination;
                }
                else
                {
                    // Reads the last character, so this branch needs a non-empty stored
                    // destination.
                    if (
                        (m_Destination[m_Destination.Length - 1] != System.IO.Path.AltDirectorySeparatorChar) &&
                        (m_Destination[m_Destination.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                        )
                    {
                        // Writes into the field itself. Later reads of Destination, and
                        // GenerateZippedItemName, see the separator already present and add no
                        // second one.
                        m_Destination += System.IO.Path.DirectorySeparatorChar;
                    }

                    String[] yyyyMMs = yyyyMMFolderNames;

                    // The month subfolder is inserted only when monthly folders are requested and
                    // every inspection begins in the same month. With zero or several months the
                    // file goes directly under the destination. Because this branch calls
                    // GenerateDestFileName, the returned path includes the begin time and the
                    // first machine's id.
                    return String.Format("{0}{1}{2}",
                        m_Destination, // should end with slash
                        (m_GenerateMonthlyFolders && yyyyMMs.Length == 1 ? yyyyMMs[0] + System.IO.Path.DirectorySeparatorChar : ""), // should end with slash if not empty
                        GenerateDestFileName);
                }//else
            }//get
        }//Destination
    }//class SQL2FileTransferTaskDO




    /// <summary>
    /// One inspection within a machine. Result is a public field that callers set; AnyErrors reads
    /// it.
    /// </summary>
    [Serializable]
    public class InspectionTag
    {
        private Guid m_InspectionId;
        private DateTime m_TimeBegin;
        private DateTime m_TimeEnd;
        /// <summary>
        /// Kept as an int, and converted back through EnumerationConverter each time MachineRegime
        /// is read.
        /// </summary>
        private int m_MachineRegime;
        public SQL2FileTransferResult Result;
        /// <summary>
        /// Floor for both times. The setters replace any earlier value with it, so
        /// DateTime.MinValue never reaches TimeBegin or TimeEnd.
        /// </summary>
        private readonly DateTime m_AdjustedMin = new DateTime(1753, 1, 1, 0, 0, 1);

        public InspectionTag(Guid inspectionId, DomainObjects.MachineRegimeTypes machineRegime, DateTime timeBegin, DateTime timeEnd)
        {
            m_InspectionId = inspectionId;
            m_MachineRegime = (int)machineRegime;
            // Goes through the property setters, so the floor also applies to values passed to the
            // constructor.
            TimeBegin = timeBegin;
            TimeEnd = timeEnd;
        }
        public Guid InspectionId
        {
            get { return m_InspectionId; }
            set { m_InspectionId = value; }
        }
        public DomainObjects.MachineRegimeTypes MachineRegime
        {
            get { 
                return (DomainObjects.MachineRegimeTypes)DomainObjects.EnumerationConverter.ConvertToEnumValue(typeof(DomainObjects.MachineRegimeTypes), m_MachineRegime);
            }
            set { m_MachineRegime = (int)value; }
        }
        public DateTime TimeBegin
        {
            get { return m_TimeBegin; }
            set { m_TimeBegin = value < m_AdjustedMin ? m_AdjustedMin : value; }
        }
        public DateTime TimeEnd
        {
            get { return m_TimeEnd; }
            set { m_TimeEnd = value < m_AdjustedMin ? m_AdjustedMin : value; }
        }
    }



    /// <summary>
    /// Groups inspections under one machine. MachineId is the number used in the generated file
    /// name, and Inspections is walked by every aggregate property of the transfer task.
    /// </summary>
    [Serializable]
    public class MachineTag
    {
        public Guid MachineUId;
        public int MachineId;
        public Dictionary<Guid, InspectionTag> Inspections = new Dictionary<Guid, InspectionTag>();


        public MachineTag(Guid machineUId, int machineId)
        {
            MachineUId = machineUId;
            MachineId = machineId;
        }
    }
}
