/*
 * Exports the loaded inspections to Excel workbooks through COM interop, and defines converters
 * between Windows FILETIME values and DateTime. DumpXLS checks that Excel can be started, launches
 * a hidden instance and switches the calling thread's culture to one the Excel check accepts. For
 * each inspection it adds an inspection sheet, then tacho and SAU sheets, then, for each vibro
 * channel, a wave or envelope sheet followed by optional calc, sync and bands sheets, each
 * appended after the current last sheet. setEnvelopeData fills an envelope sheet, and COM objects
 * are released with Marshal.ReleaseComObject as soon as each sheet is done.
 */
using System;
using System.IO;

using Microsoft.Win32.SafeHandles;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Globalization;
using Astd3DataFileLib;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;

using Microsoft.Office.Interop.Excel;
using _Application = Microsoft.Office.Interop.Excel._Application;
using _Workbook = Microsoft.Office.Interop.Excel._Workbook;

namespace Zenledor.Astd3DataFiles
{
	public sealed partial class Astd3VDInspectionFile : Astd3InspectionRouteFilesBase
	{
		/// <summary>
		/// Fills one envelope sheet by building a single header row in pointData and an optional
		/// one-column array of samples, then writing both through Excel ranges. Field groups are
		/// added only when their source object is non-null, and enum fields become integers in
		/// Strict mode and names otherwise. The sheet is renamed and waveSheetName is set only when
		/// both the machine point and the channel properties exist. A failure while writing the
		/// samples sets result to false without throwing, so DumpXLS goes on to the next sheets and
		/// still returns false at the end.
		/// </summary>
		private void setEnvelopeData( _Worksheet waveWorksheet, IInspVibroPointData vibroPoint, int channelIdx, DUMP_MODE mode, DUMP_TARGET how, string inspSheetName, out string waveSheetName, string numberFormat, ref bool result )
		{
			// Assigned first because it is an out parameter; the caller sees an empty string
			// whenever the sheet is not renamed below.
			waveSheetName = String.Empty;
			bool isStrict = ( mode == DUMP_MODE.Strict );
			// The header is one row of 61 cells written to A3:BI3, which is exactly 61 columns; the
			// last cell, BI3, holds the synchro count. Every field appended below advances colIndex,
			// so adding fields past 60 throws IndexOutOfRangeException, and cells left unfilled stay
			// empty.
			object[,] pointData = new object[ 1, 61 ];
			// Stays null when the envelope has no Data, which skips the whole sample-column block
			// at the end.
			object[,] valueData = null;
			// Columns are not fixed per field: a skipped group shifts every later field left. For
			// example, with no MachinePoint, the model point Identifier lands in B3 instead of G3.
			// With every group present, colIndex ends at 59, so the header fills A3:BG3 and BH3 is
			// left for the first sample.
			int colIndex = 0;
			// DateTime.ToString() uses the thread culture, which DumpXLS has already switched
			// before this runs.
			pointData[ 0, colIndex++ ] = vibroPoint.MeasurementTime.ToString();
			MachinePoint mpObj = vibroPoint.MachinePoint;
			if( mpObj != null )
			{
				pointData[ 0, colIndex++ ] = mpObj.Identifier.ToString();
				pointData[ 0, colIndex++ ] = mpObj.Number;
				pointData[ 0, colIndex++ ] = mpObj.OrderNumer;
				pointData[ 0, colIndex++ ] = mpObj.Name;
				pointData[ 0, colIndex++ ] = mpObj.Comments;
			}
			ModelPointProperties prop = null;
			if( ( prop = vibroPoint.ModelPoint ) != null )
			{
				pointData[ 0, colIndex++ ] = prop.Identifier.ToString();
				pointData[ 0, colIndex++ ] = prop.OrderNumer;
				pointData[ 0, colIndex++ ] = prop.PointOrderNumber;
				pointData[ 0, colIndex++ ] = prop.Name;
				pointData[ 0, colIndex++ ] = prop.Comments;
				pointData[ 0, colIndex++ ] = prop.Suffix;
			}
			// channelIdx must be a valid index into VibroChannels; DumpXLS passes the loop index
			// over this same array.
			IVibroChannelData[] channels = null;
			if( ( channels = vibroPoint.VibroChannels ) != null )
			{
				ChannelProperties channelProp = null;
				if( ( channelProp = channels[ channelIdx ].Properties ) != null )
				{
					pointData[ 0, colIndex++ ] = channelProp.Identifier.ToString(); 
					pointData[ 0, colIndex++ ] = channelProp.OrderNumer; 
					// In Strict mode each enum is written as its numeric value, otherwise as its
					// name; the same pattern repeats for every enum field below.
					if( isStrict )
					{
						pointData[ 0, colIndex++ ] = (int)channelProp.Direction; 
					}
					else
					{
						pointData[ 0, colIndex++ ] = channelProp.Direction.ToString(); 
					}
					if( isStrict )
					{
						// Angle is written as a number in Strict mode and as its ToString() text
						// otherwise, so text mode follows the thread culture's formatting.
						pointData[ 0, colIndex++ ] = channelProp.Angle;
					}
					else
					{
						pointData[ 0, colIndex++ ] = channelProp.Angle.ToString();
					}
					pointData[ 0, colIndex++ ] = channelProp.SyncroId; 
					pointData[ 0, colIndex++ ] = channelProp.Name; 
					pointData[ 0, colIndex++ ] = channelProp.Comments;
				}
				// The sheet is named from mpObj.Number and channelProp.Direction, so it is only
				// named when both MachinePoint and the channel Properties are non-null; otherwise
				// it keeps Excel's default name. In one-file mode the inspection sheet
				// name prefixes it, so sheet names stay distinct across inspections, e.g.
				// "Insp(2)Envelope(7-1)".
				if( mpObj != null && channelProp != null )
				{
					waveSheetName = String.Format( "{0}Envelope({1}-{2})", ( how == DUMP_TARGET.ALL_INSPECTIONS_ONE_FILE ? inspSheetName : "" ), mpObj.Number, (int)channelProp.Direction );
					waveWorksheet.Name = waveSheetName;
				}
				IEnvelope waveData = null;
				// A signal that is not an IEnvelope leaves only the point and channel fields in
				// the header and no sample column.
				if( ( waveData = channels[ channelIdx ].Signal as IEnvelope ) != null )
				{
					pointData[ 0, colIndex++ ] = waveData.MeasurementTime.ToString();
					pointData[ 0, colIndex++ ] = waveData.MinValue;
					pointData[ 0, colIndex++ ] = waveData.MaxValue;
					EnvelopeProperties waveProp = null;
					if( ( waveProp = waveData.Properties ) != null )
					{
						pointData[ 0, colIndex++ ] = waveProp.Identifier.ToString();
						pointData[ 0, colIndex++ ] = waveProp.OrderNumer;
						pointData[ 0, colIndex++ ] = waveProp.Name;
						pointData[ 0, colIndex++ ] = waveProp.Comments;
						pointData[ 0, colIndex++ ] = waveProp.Samples;
						pointData[ 0, colIndex++ ] = waveProp.LowFrequency;
						pointData[ 0, colIndex++ ] = waveProp.HighFrequency;
						pointData[ 0, colIndex++ ] = waveProp.AverageAttenuation;
						pointData[ 0, colIndex++ ] = waveProp.AverageNumber;
						if( isStrict )
						{
							pointData[ 0, colIndex++ ] = (int)waveProp.AverageSyncType;
						}
						else
						{
							pointData[ 0, colIndex++ ] = waveProp.AverageSyncType.ToString();
						}
						if( isStrict )
						{
							pointData[ 0, colIndex++ ] = (int)waveProp.AverageType;
						}
						else
						{
							pointData[ 0, colIndex++ ] = waveProp.AverageType.ToString();
						}
						if( isStrict )
						{
							pointData[ 0, colIndex++ ] = (int)waveProp.DataSize;
						}
						else
						{
							pointData[ 0, colIndex++ ] = waveProp.DataSize.ToString();
						}
						if( isStrict )
						{
							pointData[ 0, colIndex++ ] = (int)waveProp.DataType;
						}
						else
						{
							pointData[ 0, colIndex++ ] = waveProp.DataType.ToString();
						}
						// Fills one column with a constant (0 in Strict mode, empty text
						// otherwise) that is taken from nothing in the envelope, keeping the later
						// fields in their positions.
						if( isStrict )
						{
							pointData[ 0, colIndex++ ] = 0;
						}
						else
						{
							pointData[ 0, colIndex++ ] = "";
						}
						if( isStrict )
						{
							pointData[ 0, colIndex++ ] = (int)waveProp.ParameterValueType;
						}
						else
						{
							pointData[ 0, colIndex++ ] = waveProp.ParameterValueType.ToString();
						}
						if( isStrict )
						{
							pointData[ 0, colIndex++ ] = (int)waveProp.SignalType;
						}
						else
						{
							pointData[ 0, colIndex++ ] = waveProp.SignalType.ToString();
						}
						if( isStrict )
						{
							pointData[ 0, colIndex++ ] = (int)waveProp.UnitType;
						}
						else
						{
							pointData[ 0, colIndex++ ] = waveProp.UnitType.ToString();
						}
						if( isStrict )
						{
							pointData[ 0, colIndex++ ] = (int)waveData.Validity;
						}
						else
						{
							pointData[ 0, colIndex++ ] = waveData.Validity.ToString();
						}
						if( waveProp.EnvelopeSpectrum != null )
						{
							pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.Identifier.ToString();
							pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.OrderNumer;
							pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.Name;
							pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.Comments;
							pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.AverageNumber;
							if( isStrict )
							{
								pointData[ 0, colIndex++ ] = (int)waveProp.EnvelopeSpectrum.AverageSyncType;
							}
							else
							{
								pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.AverageSyncType.ToString();
							}
							if( isStrict )
							{
								pointData[ 0, colIndex++ ] = (int)waveProp.EnvelopeSpectrum.AverageType;
							}
							else
							{
								pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.AverageType.ToString();
							}
							if( isStrict )
							{
								pointData[ 0, colIndex++ ] = (int)waveProp.EnvelopeSpectrum.DataSize;
							}
							else
							{
								pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.DataSize.ToString();
							}
							if( isStrict )
							{
								pointData[ 0, colIndex++ ] = (int)waveProp.EnvelopeSpectrum.DataType;
							}
							else
							{
								pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.DataType.ToString();
							}
							pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.LowFrequency;
							pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.HighFrequency;
							pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.Lines;
							pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.OverlapValue;
							if( isStrict )
							{
								pointData[ 0, colIndex++ ] = (int)waveProp.EnvelopeSpectrum.ParameterValueType;
							}
							else
							{
								pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.ParameterValueType.ToString();
							}
							if( isStrict )
							{
								pointData[ 0, colIndex++ ] = (int)waveProp.EnvelopeSpectrum.UnitType;
							}
							else
							{
								pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.UnitType.ToString();
							}
							if( isStrict )
							{
								pointData[ 0, colIndex++ ] = (int)waveProp.EnvelopeSpectrum.WindowType;
							}
							else
							{
								pointData[ 0, colIndex++ ] = waveProp.EnvelopeSpectrum.WindowType.ToString();
							}
						}
					}
					// Without Data, the A/B fields and BI3 stay empty and no samples are written.
					IWaveData data = null;
					if( ( data = waveData.Data ) != null )
					{
						// A and B are followed by an empty cell, which in the full layout is the
						// BH3 position that the first sample later overwrites.
						pointData[ 0, colIndex++ ] = data.A;
						pointData[ 0, colIndex++ ] = data.B;
						pointData[ 0, colIndex++ ] = "";
						float[] values = data.AsFloat;
						// An n-by-1 array so that one assignment to Value2 fills a single column n
						// rows tall.
						valueData = new object[ values.Length, 1 ];
						for( int i = 0; i < values.Length; i++ )
						{
							valueData[ i, 0 ] = values[ i ];
						}
						// This requires SynchroWaves to be non-null on every envelope that has
						// data. It goes to BI3 under SyncCount, next to the sample column BH.
						pointData[ 0, 60 ] = waveData.SynchroWaves.Length;
					}
				}
			}
			// headerCells and photoRange are reused for later ranges, so each is released and set
			// to null before being reassigned.
			Range headerCells = null;
			Range photoRange = null;
			Range modCells = null;
			Range usedRange = null;
			try
			{
				// Writing the whole 2-D array at once assigns position by position. The array
				// width has to equal the range width, which is 61 here.
				headerCells = waveWorksheet.get_Range( "A3", "BI3" );
				// Written even when every field group was skipped, in which case only A3 and any
				// default empty cells appear.
				headerCells.Value2 = pointData;
				// AutoFit runs on the columns of the used range; the derived Columns object is
				// released before the UsedRange it came from.
				usedRange = waveWorksheet.UsedRange;
				photoRange = usedRange.Columns;
				photoRange.AutoFit();
			}
			finally
			{
				if( photoRange != null )
				{
					Marshal.ReleaseComObject( photoRange );
					photoRange = null;
				}
				if( usedRange != null )
				{
					Marshal.ReleaseComObject( usedRange );
					usedRange = null;
				}
				if( headerCells != null )
				{
					Marshal.ReleaseComObject( headerCells );
					headerCells = null;
				}
			}
			// For n samples GetUpperBound(0) is n-1, so the range ends at row n+2; for example,
			// 512 samples fill BH3:BH514.
			if( valueData != null )
			{
				try
				{
					// Alignment and number format go on the entire column BH, so they apply to
					// every row, not only to the sample range.
					headerCells = waveWorksheet.get_Range( "BH3", String.Format( "BH{0}", valueData.GetUpperBound( 0 ) + 3 ) );
					modCells = headerCells.EntireColumn;
					modCells.HorizontalAlignment = XlHAlign.xlHAlignRight;
					modCells.NumberFormat = numberFormat;
					headerCells.Value2 = valueData;
				}
				catch( Exception )
				{
					// The exception is swallowed here; only result records that the samples were
					// not written.
					result = false;
				}
				finally
				{
					if( modCells != null )
					{
						Marshal.ReleaseComObject( modCells );
						modCells = null;
					}
					if( headerCells != null )
					{
						Marshal.ReleaseComObject( headerCells );
						headerCells = null;
					}
				}
				// This try has no catch, so an AutoFit failure propagates to the catch in DumpXLS
				// and ends the whole dump.
				try
				{
					// Starts at row 2 so the fitted width also accounts for row 2 above the
					// samples.
					headerCells = waveWorksheet.get_Range( "BH2", String.Format( "BH{0}", valueData.GetUpperBound( 0 ) + 3 ) );
					photoRange = headerCells.Columns;
					photoRange.AutoFit();
				}
				finally
				{
					if( photoRange != null )
					{
						Marshal.ReleaseComObject( photoRange );
						photoRange = null;
					}
					if( headerCells != null )
					{
						Marshal.ReleaseComObject( headerCells );
						headerCells = null;
					}
				}
			}
		}


		/// <summary>
		/// Returns true only if an Excel Application COM object can be created; any exception
		/// during creation, Quit or release yields false. The probe instance is quit and released
		/// at once, so callers start their own instance afterwards.
		/// </summary>
		public static bool IsExcelInstalled()
		{
			bool result = false;
			try
			{
				_Application excelApp = new Microsoft.Office.Interop.Excel.Application();
				excelApp.Quit();
				Marshal.ReleaseComObject( excelApp );
				result = true;
			}
			catch( Exception )
			{
				result = false;
			}
			return result;
		}
		
		/// <summary>
		/// Writes every inspection in m_Inspections to .xls files under destination and returns
		/// false if any exception occurred or an envelope sample write failed, with errMsg holding
		/// the exception message. In ONE_INSPECTION_ONE_FILE mode each inspection gets its own
		/// workbook, saved at the end of its iteration. In ALL_INSPECTIONS_ONE_FILE mode one
		/// workbook collects every sheet and is saved in the finally block. Excel is quit and the
		/// thread culture is restored on every path.
		/// </summary>
		public bool DumpXLS( string destination, DUMP_TARGET how, DUMP_MODE mode, out string errMsg )
		{
			errMsg = String.Empty;
			// True when en-US had to be forced because the original thread culture did not pass
			// the Excel check.
			bool isMine = false;
			bool result = true;
			bool isSaved = false;// set once the workbook has been saved and closed
			Microsoft.Office.Interop.Excel.Application excelApp = null;
			string numberFormat = String.Empty;
			string inspSheetName = String.Empty;
			string wavSheetName = String.Empty;
			string envelopeSheetName = String.Empty;
			string destFileName = String.Empty;
			 
			Thread currentThread = null;
			CultureInfo currentCulture = null;
			CultureInfo msExcelInfo = null;
			Workbooks workbooks = null;
			_Workbook workbook = null;
			Sheets worksheets = null;
			_Worksheet inspWorksheet = null;
			_Worksheet tachoWorksheet = null;
			_Worksheet sauWorksheet = null;
			_Worksheet calcWorksheet = null;
			_Worksheet waveWorksheet = null;
			_Worksheet syncWorksheet = null;
			_Worksheet bandsWorksheet = null;

			try
			{
				// Thrown messages here and below are caught at the end of the method and returned
				// as errMsg.
				if( !IsExcelInstalled() )
				{
					throw new ApplicationException( "MSExcelIsNotAvailable" );
				}

				// environment control
				currentThread = Thread.CurrentThread;
				// Saved so the finally block can put the original culture back even after a
				// failure.
				currentCulture = currentThread.CurrentCulture;
				// A second instance, separate from the one IsExcelInstalled started and quit.
				excelApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
				workbooks = excelApp.Workbooks;
				// If the current culture passes the check it is kept; otherwise en-US is tried,
				// and if that also fails the dump stops with an exception.
				if( IsThreadCultureCompatibleWith( excelApp ) )
				{
					msExcelInfo = currentCulture;
					isMine = false;
				}
				else
				{
					msExcelInfo = new CultureInfo( "en-US" );
					isMine = true;
				}

				// Changes the culture of the calling thread itself, so every later Excel call and
				// every DateTime or number ToString in the helpers runs under msExcelInfo until
				// the finally block.
				currentThread.CurrentCulture = msExcelInfo;
			
				if( !IsThreadCultureCompatibleWith( excelApp ) )
				{
					throw new ApplicationException( "UnknownMSExcelCulture" );
				}

				if( isMine )
				{
					numberFormat = String.Format( "#{0}##0.00",
						excelApp.get_International(
						XlApplicationInternational.xlDecimalSeparator ).ToString() );
				}
				else
				{
					// With Excel's thousands separator ',' and decimal separator '.', this
					// produces "#,##0.00"; the format is passed to setEnvelopeData, which sets it
					// on the sample column.
					numberFormat = String.Format( "#{0}##0{1}00",
						excelApp.get_International(
						XlApplicationInternational.xlThousandsSeparator ).ToString(),
						excelApp.get_International(
						XlApplicationInternational.xlDecimalSeparator ).ToString() );
				}

				// Hidden and with alerts off, so Close with a file name overwrites an existing
				// file without a prompt.
				excelApp.Visible = false;
				excelApp.DisplayAlerts = false;
				excelApp.AlertBeforeOverwriting = false;


				// With no inspections, nothing is created and the method returns true.
				if( m_Inspections.Length > 0 )
				{
					//
					// put each object on a single sheet
					//
					if( how == DUMP_TARGET.ALL_INSPECTIONS_ONE_FILE )
					{
						// The xlWBATWorksheet template gives a workbook with one worksheet, which
						// becomes the first inspection sheet when i is 0.
						if( ( workbook = workbooks.Add( XlWBATemplate.xlWBATWorksheet ) ) == null )
						{
							throw new ApplicationException( "MSExcellWorkbookIsNotCreated" );
						}
						// Worksheets of the application refers to the active workbook, which is
						// the one just added.
						worksheets = excelApp.Worksheets;
					}


					// isSaved is reset per inspection so the final save logic knows whether the
					// current workbook was already closed.
					for( int i = 0; i < m_Inspections.Length; i++ )
					{
						isSaved = false;
						ASTD3_SYSTEM_ID systemID;
						try
						{
							if( how == DUMP_TARGET.ONE_INSPECTION_ONE_FILE )
							{
								if( ( workbook = workbooks.Add( XlWBATemplate.xlWBATWorksheet ) ) == null )
								{
									throw new ApplicationException( "MSExcellWorkbookIsNotCreated" );
								}
								worksheets = excelApp.Worksheets;
								// The fresh workbook's only sheet is reused as the inspection
								// sheet rather than adding a new one.
								if( ( inspWorksheet = worksheets[ worksheets.Count ] as _Worksheet ) == null )
								{
									throw new ApplicationException( "MSExcellWorksheetIsNotCreated" );
								}
							}
							else
							{
								if( i == 0 )
								{
									if( ( inspWorksheet = worksheets[ worksheets.Count ] as _Worksheet ) == null )
									{
										throw new ApplicationException( "MSExcellWorksheetIsNotCreated" );
									}
								}
								else
								{
									_Worksheet lastSheet = null;
									try
									{
										lastSheet = worksheets[ worksheets.Count ] as _Worksheet;
										// Add with After set to the last sheet appends the new
										// sheet at the end, so sheets appear in the order they are
										// created; every sheet type below follows this pattern.
										if( ( inspWorksheet = worksheets.Add( Type.Missing, lastSheet, 1, XlSheetType.xlWorksheet ) as _Worksheet ) == null )
										{
											throw new ApplicationException( "MSExcellWorksheetIsNotCreated" );
										}
									}
									finally
									{
										if( lastSheet != null )
										{
											Marshal.ReleaseComObject( lastSheet );
											lastSheet = null;
										}
									}
								}
							}
							// activate the worksheet
							inspWorksheet.Activate();
							// Names in one-file mode are "Insp(i)" with i counting from 0, and
							// that name prefixes all of this inspection's other sheets, for
							// example "Insp(0)TachoPoints".
							if( how == DUMP_TARGET.ONE_INSPECTION_ONE_FILE )
							{
								inspSheetName = "Inspection";
							}
							else
							{
								inspSheetName = String.Format( "Insp({0})", i );
							}
							inspWorksheet.Name = inspSheetName;
							systemID = m_File.SystemID;
							// systemID is taken before the try ends because the file name built
							// below needs it.
							setInspectionMeta( how, inspWorksheet, i );
							setInspectionData( systemID, m_Inspections[ i ], inspWorksheet );
						}
						finally
						{
							// Released immediately; later sheets are found again through
							// worksheets[Count] instead of keeping this reference.
							if( inspWorksheet != null )
							{
								Marshal.ReleaseComObject( inspWorksheet );
								inspWorksheet = null;
							}
						}
						// A destination without an extension is treated as a folder and gets a
						// trailing separator; an empty destination makes the index lookup throw,
						// which ends up in errMsg.
						if( !Path.HasExtension( destination ) )
						{
							if( destination[ destination.Length - 1 ] != Path.DirectorySeparatorChar &&
								destination[ destination.Length - 1 ] != Path.AltDirectorySeparatorChar )
							{
								destination += Path.DirectorySeparatorChar;
							}
						}
						// An explicit .xls path, compared case-insensitively, is used exactly as
						// given.
						if( Path.GetExtension( destination ).ToLower() == ".xls" )
						{
							destFileName = destination;
						}
						else if( how == DUMP_TARGET.ONE_INSPECTION_ONE_FILE )
						{
							// Builds the name from the folder, the system ID codes, the start time
							// formatted with yyyyMMdd_hhmm (hh is the 12-hour clock) and the
							// machine ID. A destination with some other extension contributes only
							// its directory.
							destFileName = String.Format( "{0}insp-C{1}P{2}W{3}_{4}_{5}.xls", 
								( !Path.HasExtension( destination ) ? destination: Path.GetDirectoryName( destination ) + Path.DirectorySeparatorChar ),
								systemID.OrganizationCode,
								systemID.PlantCode,
								systemID.WorkShopCode,
								m_Inspections[ i ].BeginInspectionTime.ToString( "yyyyMMdd_hhmm" ),
								m_Inspections[ i ].MachineID );
						}
						else
						{
							destFileName = destination;
						}
						// The read-only attribute is cleared so the later Close with save can
						// overwrite the existing file.
						if( File.Exists( destFileName ) )
						{
							if( ( File.GetAttributes( destFileName ) & FileAttributes.ReadOnly ) == FileAttributes.ReadOnly )
							{
								File.SetAttributes( destFileName, FileAttributes.Normal );
							}
						}
						// tacho
						IInspTachoPointData[] tachoPoints = null;
						// TachoPoints and, below, SAUPoints are read without a null check, unlike
						// VibroChannels.
						tachoPoints = m_Inspections[ i ].TachoPoints;
						if( tachoPoints.Length > 0 )
						{
							try
							{
								_Worksheet lastSheet = null;
								try
								{
									lastSheet = worksheets[ worksheets.Count ] as _Worksheet;
									if( ( tachoWorksheet = worksheets.Add( Type.Missing, lastSheet, 1, XlSheetType.xlWorksheet ) as _Worksheet ) == null )
									{
										throw new ApplicationException( "MSExcellWorksheetIsNotCreated" );
									}
								}
								finally
								{
									if( lastSheet != null )
									{
										Marshal.ReleaseComObject( lastSheet );
										lastSheet = null;
									}
								}
								// activate the worksheet
								tachoWorksheet.Activate();
								tachoWorksheet.Name = String.Format( "{0}TachoPoints", ( how == DUMP_TARGET.ALL_INSPECTIONS_ONE_FILE ? inspSheetName : "" ) );
								setParamChannelTitle( tachoWorksheet, true );
								setTachoData( tachoWorksheet, tachoPoints, mode );
							}
							finally
							{
								if( tachoWorksheet != null )
								{
									Marshal.ReleaseComObject( tachoWorksheet );
									tachoWorksheet = null;
								}
							}
						}
						// sau
						IInspSAUPointData[] sauPoints = null;
						sauPoints = m_Inspections[ i ].SAUPoints;
						if( sauPoints.Length > 0 )
						{
							try
							{
								_Worksheet lastSheet = null;
								try
								{
									lastSheet = worksheets[ worksheets.Count ] as _Worksheet;
									if( ( sauWorksheet = worksheets.Add( Type.Missing, lastSheet, 1, XlSheetType.xlWorksheet ) as _Worksheet ) == null )
									{
										throw new ApplicationException( "MSExcellWorksheetIsNotCreated" );
									}
								}
								finally
								{
									if( lastSheet != null )
									{
										Marshal.ReleaseComObject( lastSheet );
										lastSheet = null;
									}
								}
								// activate the worksheet
								sauWorksheet.Activate();
								sauWorksheet.Name = String.Format( "{0}SauPoints", ( how == DUMP_TARGET.ALL_INSPECTIONS_ONE_FILE ? inspSheetName : "" ) );
								setParamChannelTitle( sauWorksheet, false );
								setSauData( sauWorksheet, sauPoints, mode );
							}
							finally
							{
								if( sauWorksheet != null )
								{
									Marshal.ReleaseComObject( sauWorksheet );
									sauWorksheet = null;
								}
							}
						}

						// vibro
						IInspVibroPointData[] vibroPoints = m_Inspections[ i ].VibroPoints;
						// For each channel the sheets come in a fixed order: the wave or envelope
						// sheet, then calc, sync sheets and bands, each only when it has data.
						for( int j = 0; j < vibroPoints.Length; j++ )
						{
							IVibroChannelData[] channels = null;
							if( ( channels = vibroPoints[ j ].VibroChannels ) != null )
							{
								for( short k = 0; k < channels.Length; k++ )
								{
									// wave
									try
									{
										_Worksheet lastSheet = null;
										try
										{
											lastSheet = worksheets[ worksheets.Count ] as _Worksheet;
											if( ( waveWorksheet = worksheets.Add( Type.Missing, lastSheet, 1, XlSheetType.xlWorksheet ) as _Worksheet ) == null )
											{
												throw new ApplicationException( "MSExcellWorksheetIsNotCreated" );
											}
										}
										finally
										{
											if( lastSheet != null )
											{
												Marshal.ReleaseComObject( lastSheet );
												lastSheet = null;
											}
										}
										// activate the worksheet
										waveWorksheet.Activate();
										// A signal that is neither IWave nor IEnvelope still gets
										// an added sheet, left blank with Excel's default name.
										if( channels[ k ].Signal is IWave )
										{
											setWaveTitle( waveWorksheet );
											// wavSheetName returned here is the prefix used for
											// the calc, sync and bands sheet names below.
											setWaveData( waveWorksheet, vibroPoints[ j ], k, mode, how, inspSheetName, out wavSheetName, numberFormat, ref result );
										}
										else if( channels[ k ].Signal is IEnvelope )
										{
											setEnvelopeTitle( waveWorksheet );
											setEnvelopeData( waveWorksheet, vibroPoints[ j ], k, mode, how, inspSheetName, out envelopeSheetName, numberFormat, ref result );
										}
									}
									finally
									{
										if( waveWorksheet != null )
										{
											Marshal.ReleaseComObject( waveWorksheet );
											waveWorksheet = null;
										}
									}
									// calc
									if( channels[ k ].Signal.CalcParameters.Length > 0 )
									{
										try
										{
											_Worksheet lastSheet = null;
											try
											{
												lastSheet = worksheets[ worksheets.Count ] as _Worksheet;
												if( ( calcWorksheet = worksheets.Add( Type.Missing, lastSheet, 1, XlSheetType.xlWorksheet ) as _Worksheet ) == null )
												{
													throw new ApplicationException( "MSExcellWorksheetIsNotCreated" );
												}
											}
											finally
											{
												if( lastSheet != null )
												{
													Marshal.ReleaseComObject( lastSheet );
													lastSheet = null;
												}
											}
											// activate the worksheet
											calcWorksheet.Activate();
											// The calc sheet name appends CalcParams to
											// wavSheetName, the name returned by the last
											// setWaveData call.
											calcWorksheet.Name = String.Format( "{0}CalcParams", wavSheetName );
											setWaveCalcTitle( calcWorksheet );
											setWaveCalcData( calcWorksheet, channels[ k ], mode );
										}
										finally
										{
											if( calcWorksheet != null )
											{
												Marshal.ReleaseComObject( calcWorksheet );
												calcWorksheet = null;
											}
										}
									}
									// sync
									IWave wave = channels[ k ].Signal as IWave;
									if( wave != null )
									{
										ISynchroWave[] synchroWaves = wave.SynchroWaves;
										if( synchroWaves != null )
										{
											for( int l = 0; l < synchroWaves.Length; l++ )
											{
												try
												{
													_Worksheet lastSheet = null;
													try
													{
														lastSheet = worksheets[ worksheets.Count ] as _Worksheet;
														if( ( syncWorksheet = worksheets.Add( Type.Missing, lastSheet, 1, XlSheetType.xlWorksheet ) as _Worksheet ) == null )
														{
															throw new ApplicationException( "MSExcellWorksheetIsNotCreated" );
														}
													}
													finally
													{
														if( lastSheet != null )
														{
															Marshal.ReleaseComObject( lastSheet );
															lastSheet = null;
														}
													}
													// activate the worksheet
													syncWorksheet.Activate();
													syncWorksheet.Name = String.Format( "{0}Sync({1})", wavSheetName, l );
													setSyncWaveTitle( syncWorksheet );
													setSyncWaveData( syncWorksheet, synchroWaves[ l ] );
												}
												finally
												{
													if( syncWorksheet != null )
													{
														Marshal.ReleaseComObject( syncWorksheet );
														syncWorksheet = null;
													}
												}
											}
										}
									}
									// bands
									IBandData[] bands;
									// A null or empty band array adds no sheet.
									if( ( bands = channels[ k ].Signal.Bands ) != null
										&& bands.Length > 0 )
									{
										try
										{
											_Worksheet lastSheet = null;
											try
											{
												lastSheet = worksheets[ worksheets.Count ] as _Worksheet;
												if( ( bandsWorksheet = worksheets.Add( Type.Missing, lastSheet, 1, XlSheetType.xlWorksheet ) as _Worksheet ) == null )
												{
													throw new ApplicationException( "MSExcellWorksheetIsNotCreated" );
												}
											}
											finally
											{
												if( lastSheet != null )
												{
													Marshal.ReleaseComObject( lastSheet );
													lastSheet = null;
												}
											}
											// activate the worksheet
											bandsWorksheet.Activate();
											bandsWorksheet.Name = String.Format( "{0}Bands", wavSheetName );
											setBandsTitle( bandsWorksheet );
											setBandsData( bandsWorksheet, bands, mode );
										}
										finally
										{
											if( bandsWorksheet != null )
											{
												Marshal.ReleaseComObject( bandsWorksheet );
												bandsWorksheet = null;
											}
										}
									}
								}
							}
						}
						// close
						if( how == DUMP_TARGET.ONE_INSPECTION_ONE_FILE )
						{
							// isSaved is set before Close so that if Close throws, the finally
							// block only releases the workbook instead of closing it again.
							if( workbook != null )
							{
								isSaved = true;
								workbook.Close( true, destFileName, true );
								Marshal.ReleaseComObject( workbook );
								workbook = null;
							}
							// Released so the next iteration reads a fresh Worksheets collection
							// for its new workbook.
							if( worksheets != null )
							{
								Marshal.ReleaseComObject( worksheets );
								worksheets = null;
							}
						}
					}
				}
			}
			catch( Exception e )
			{
				// Any failure, including the explicit ApplicationExceptions above, ends all
				// remaining inspections at once.
				errMsg = e.Message;
				result = false;
			}
			finally
			{
				// In one-file mode this is the normal save; in per-file mode it only runs when an
				// exception left a workbook open, and it saves that partial workbook to
				// destFileName.
				if( workbook != null )
				{
					if( !isSaved )
					{
						workbook.Close( true, destFileName, true );
					}
					Marshal.ReleaseComObject( workbook );
					workbook = null;
				}
				if( inspWorksheet != null )
				{
					Marshal.ReleaseComObject( inspWorksheet );
					inspWorksheet = null;
				}
				if( tachoWorksheet != null )
				{
					Marshal.ReleaseComObject( tachoWorksheet );
					tachoWorksheet = null;
				}
				if( sauWorksheet != null )
				{
					Marshal.ReleaseComObject( sauWorksheet );
					sauWorksheet = null;
				}
				if( waveWorksheet != null )
				{
					Marshal.ReleaseComObject( waveWorksheet );
					waveWorksheet = null;
				}
				if( calcWorksheet != null )
				{
					Marshal.ReleaseComObject( calcWorksheet );
					calcWorksheet = null;
				}
				if( syncWorksheet != null )
				{
					Marshal.ReleaseComObject( syncWorksheet );
					syncWorksheet = null;
				}
				if( bandsWorksheet != null )
				{
					Marshal.ReleaseComObject( bandsWorksheet );
					bandsWorksheet = null;
				}
				if( worksheets != null )
				{
					Marshal.ReleaseComObject( worksheets );
					worksheets = null;
				}
				if( workbooks != null )
				{
					Marshal.ReleaseComObject( workbooks );
					workbooks = null;
				}
				// Quit is called through _Application because Application exposes both a Quit
				// method and a Quit event, and the cast selects the method.
				if( excelApp != null )
				{
					( (_Application)excelApp ).Quit();
					Marshal.ReleaseComObject( excelApp );
					excelApp = null;
				}
				if( currentThread != null )
				{
					// Restores the culture saved at the start, whether the dump succeeded or not.
					currentThread.CurrentCulture = currentCulture;
				}
			}
			return result;
		}
	
		internal static DateTime s_InitTime = new DateTime( 1900, 1, 1, 0, 0, 0, DateTimeKind.Local );

		/// <summary>
		/// Converts between Windows FILETIME tick counts and DateTime; each subclass decides how
		/// the DateTime kind and time zone are handled.
		/// </summary>
		abstract class FileTimeConverter
		{
			public abstract DateTime FromFileTime( long fileTime );
			public abstract long ToFileTime( DateTime time );
		}

		class UtcTimeConverter : FileTimeConverter
		{
			/// <summary>
			/// DateTime.FromFileTime reads the FILETIME as UTC and returns it converted to local
			/// time.
			/// </summary>
			public override DateTime FromFileTime( long fileTime ) { return DateTime.FromFileTime( fileTime ); }
			/// <summary>
			/// ToFileTime treats a Local or Unspecified value as local time and converts it to UTC
			/// before producing ticks.
			/// </summary>
			public override long ToFileTime( DateTime time ) { return time.ToFileTime(); }
		}

		partial class LocalTimeConverter : FileTimeConverter
		{
			/// <summary>
			/// Reads the ticks as UTC with no conversion and only relabels the kind as Local, so a
			/// FILETIME for 12:00 UTC becomes 12:00 Local in any time zone.
			/// </summary>
			public override DateTime FromFileTime( long fileTime ) { return DateTime.SpecifyKind( DateTime.FromFileTimeUtc( fileTime ), DateTimeKind.Local ); }
		}
	}
}
