/*
 * Opens an ASTD2 inspection file through the common file reader, builds an empty inspection map
 * and passes both to the raw inspection reader. The raw reader and the map are kept as the loaded
 * state. Load must run before InspectionFile, which wraps whatever the two fields hold at that
 * moment. UnLoad closes the file and clears that state. A failed Load closes the file it reached,
 * sets both fields to null and then rethrows the exception.
 */
using System;
using System.Runtime.InteropServices;
using Zenledor.AstdFilesCommon.Raw;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;
using Zenledor.AstdFilesCommon.Astd2Inspection.Map;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
    /// <summary>
    /// Loads ASTD2 inspection files and gives access to their data.
    /// </summary>
    [ComVisible(true), Guid("08016B4D-56F5-466b-BEB1-121E65E874B8"), ClassInterface(ClassInterfaceType.AutoDual)]
    public class Astd2Inspection
    {
		// Loaded Data
		private IASTD2InspectionRaw			m_ASTD2InspectionRaw;
		/// <summary>
		/// Created in the same Load call as the raw reader and passed to it; the two fields are set
		/// and cleared together.
		/// </summary>
		private IASTD2InspectionMap			m_ASTD2InspectionMap;

		//---------------------------------------------------------------------

		/// <summary>
		/// Constructor of Astd2Inspection class objects.
		/// </summary>
        public Astd2Inspection()
		{
			m_ASTD2InspectionRaw = null;
			m_ASTD2InspectionMap = null;
		}

		//---------------------------------------------------------------------

		/// <summary>
		/// Loads ASTD2 inspection data from the file specified by InspectionName argument.
		/// </summary>
		/// <param name="InspectionName">Name of the file</param>
		public void Load(string InspectionName)
		{	
			AstdCommonFile nSFile = null;
			IASTDCommonFile iSF = null;
			Astd2InspectionMap nABDF = null;
            Astd2InspectionRaw nAIRW = null;
			Exception nE = null;
			try
			{
				nSFile = new AstdCommonFile();
				iSF = nSFile;
				if (iSF == null)
				{
                    throw new Astd2InspectionFileException("ErrorUnableToGetAstdCommonFileInterface");
				}
				// Opened read-only; every later read in the loaded inspection goes through this
				// same file object.
				iSF.Open(InspectionName,ASTD_FILE_OPEN_MODE.omRead);

                nABDF = new Astd2InspectionMap();
				m_ASTD2InspectionMap = nABDF;
				if (m_ASTD2InspectionMap == null)
				{
                    throw new Astd2InspectionFileException("ErrorUnableToGetAstd2InspectionMapInterface");
				}

                // From here on the raw reader holds the file, and both cleanup and UnLoad close it
                // through the reader's ASTDCommonFile.
                nAIRW = new Astd2InspectionRaw(iSF, m_ASTD2InspectionMap);
                m_ASTD2InspectionRaw = nAIRW;
                if (m_ASTD2InspectionRaw == null)
                {
                    throw new Astd2InspectionFileException("ErrorUnableToGetAstd2InspectionDataInterface");
                }

            }
			catch (Exception e)
			{
				nE = e;
			}
			finally
			{
				// The exception is held and rethrown here so cleanup runs first. The file is
				// closed through the raw reader when one was stored, otherwise through the file
				// object itself, and every field is reset to null.
				if (nE != null)
				{
                    if (m_ASTD2InspectionRaw != null)
                    {
                        m_ASTD2InspectionRaw.ASTDCommonFile.Close();
                    }
                    else if (iSF != null)
					{
						iSF.Close();
					}
                    m_ASTD2InspectionRaw = null;
                    nAIRW = null;
					m_ASTD2InspectionMap = null;
                    nABDF = null;
                    iSF = null;
                    nSFile = null;
					throw nE;
				}
			}
		}
		//---------------------------------------------------------------------

		/// <summary>
		/// Frees loaded ASTD2 inspection data.
		/// </summary>
		public void UnLoad()
		{
            // Does nothing when nothing is loaded, so repeated calls close the file only once.
            if (m_ASTD2InspectionRaw != null)
			{
                m_ASTD2InspectionRaw.ASTDCommonFile.Close();
                m_ASTD2InspectionRaw = null;
				m_ASTD2InspectionMap = null;
			}
		}

		//---------------------------------------------------------------------
		
		/// <summary>
		/// Returns loaded ASTD2 inspection file interface pointer
		/// </summary>
		public IASTD2InspectionFile InspectionFile
		{
			get
			{
				// Builds a new wrapper on every read from the current fields; before Load or after
				// UnLoad it is built from null references.
				return new Astd2InspectionFile(m_ASTD2InspectionRaw, m_ASTD2InspectionMap);
			}
		}
	
		//---------------------------------------------------------------------

    }
}
