/*
 * Configures a trend view object (m_ViewObject) and moves real-time trend data and per-parameter
 * display state into and out of it. SetupMode sets the toolbar, fonts, 32 pen colors and styles,
 * and line and axis settings, committing each group as it goes. LoadChannelTrendFamily turns an
 * RTTrends snapshot into family data: a descriptor, at most 32 trends grouped under unit
 * descriptors, and phase-tracking links among the loaded parameters. The unchecked-parameter state
 * has three forms: order numbers inside the view, lists of deep-copied RTTrendHandler objects, and
 * integer checksums from GetComparisonCheckSum. The Load/Save methods convert between the view and
 * handler lists, and the hash methods convert between handlers and checksums, matching handlers by
 * field comparison rather than by reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Zenledor.VDEConnectivity;
using Descriptor = Zenledor.DomainObjects;

namespace Zenledor.VDEaxDTndVO
{
	public class DeviceTrendViewerWorkerRT : DeviceTrendViewerWorkerBase
	{
		/// <summary>
		/// LoadViewProp runs first so that every later Setup call writes over the loaded view
		/// properties. The font size is truncated to an integer before it reaches the
		/// size-dependent setups, so 9.7 is treated as 9.
		/// </summary>
		public void SetupMode(float fontSize, string cfgName)
		{
			LoadViewProp(cfgName);

			SetupToolbar();
			SetupArgZone((int)fontSize);
			SetupParameterList((int)fontSize);
			SetupTrendStyles();
			SetupTrendColors();
			SetupLines((int)fontSize);
		}

		/// <summary>
		/// If the builder returns null, the data already in the view is left untouched. Otherwise
		/// the new family replaces the old one, and Commit is what applies the change.
		/// </summary>
		public void LoadChannelTrendFamily(RTTrends trends, VDEFacade.RefTableUnits refTableUnits)
		{
			DeviceTrendView.IDtvFamilyData tmp_FamilyData = BuildChannelFamilyData(trends, refTableUnits);
			if (tmp_FamilyData == null)
				return;

			DeviceTrendView.IDtvo_Data TrendViewerData = m_ViewObject.Data;
			TrendViewerData.FamilyData = tmp_FamilyData;
			TrendViewerData.Commit();
		}

		/// <summary>
		/// Tells the view which parameters are unchecked and which one is active. A handler in
		/// trends counts as unchecked when CompareRTHandlers matches it to any entry in
		/// UncheckedTrendParams, so the stored entries can be copies rather than the same objects.
		/// </summary>
		public void LoadTrendsParameterConfiguration(List<RTTrendHandler> trends, List<RTTrendHandler> UncheckedTrendParams, RTTrendHandler activeParam)
		{
			DeviceTrendView.IDtvo_TrendsParameterState TrendViewerState =
				m_ViewObject.Data as DeviceTrendView.IDtvo_TrendsParameterState;
			if (TrendViewerState == null || trends == null)
				return;

			// This stays empty when UncheckedTrendParams is null, so the view is then initialised
			// with no unchecked parameters.
			List<int> UncheckedParametersOrderNumbers = new List<int>();

			if (UncheckedTrendParams != null)
			{
				foreach (RTTrendHandler handler in trends)
				{
					bool equal = true;
					foreach (RTTrendHandler uncheckedHandler in UncheckedTrendParams)
					{
						if (CompareRTHandlers(handler, uncheckedHandler))
						{
							equal = false; break;
						}
					}

					// Here equal is false exactly when a match was found, so the order numbers
					// that reach the view are those of matched handlers.
					if (!equal)
						UncheckedParametersOrderNumbers.Add(handler.Parameter.OrderNumer);
				}				
			}

			TrendViewerState.InitTrendsParameterState(UncheckedParametersOrderNumbers.ToArray());

			// Only the first handler that matches activeParam is made active. If none matches, no
			// active parameter is set.
			if (activeParam != null)
			{
				foreach (RTTrendHandler handler in trends)
				{
					if (CompareRTHandlers(handler, activeParam))
					{
						TrendViewerState.SetActiveParameter(handler.Parameter.Name.ToCharArray(), false);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Reads the view's state back into UncheckedTrendParams, changing that list in place. For
		/// each handler whose order number the view reports, a deep copy is added unless an equal
		/// entry is already stored. For each handler the view does not report, its stored match is
		/// removed. activeParamHandler is set only when the view's active name equals some
		/// handler's Parameter.Name; otherwise it keeps its incoming value.
		/// </summary>
		public void SaveTrendsParameterConfiguration(List<RTTrendHandler> trends, ref List<RTTrendHandler> UncheckedTrendParams, ref RTTrendHandler activeParamHandler)
		{
			DeviceTrendView.IDtvo_TrendsParameterState TrendViewerState =
				m_ViewObject.Data as DeviceTrendView.IDtvo_TrendsParameterState;
			// With no state or no trends, both ref outputs are cleared so the caller does not keep
			// stale selections.
			if (TrendViewerState == null || trends == null)
			{
				activeParamHandler = null;
				UncheckedTrendParams = null;
				return;
			}

			if (UncheckedTrendParams == null)
				UncheckedTrendParams = new List<RTTrendHandler>();

			int[] UncheckedParameterNumbers = null;
			TrendViewerState.GetTrendsParameterState(out UncheckedParameterNumbers);
			foreach (RTTrendHandler handler in trends)
			{
				bool Unchecked = true;
				for (int i = 0; i < UncheckedParameterNumbers.Length; i++)
				{
					if (UncheckedParameterNumbers[i] == handler.Parameter.OrderNumer)
					{
						Unchecked = false;
						break;
					}
				}

				// The loop does not stop at a match, so when several stored entries compare equal,
				// the last one is the one kept or removed.
				RTTrendHandler FoundHandler = null;
				foreach (RTTrendHandler uHandler in UncheckedTrendParams)
				{
					//статус пен тренда должен быть проверен по всем полям трендового параметра
					//т.к. настройки могли меняться
					if (CompareRTHandlers(handler, uHandler))
						FoundHandler = uHandler;
				}

				// Here Unchecked is false when the view listed this handler's order number.
				// Storing a copy means that later edits to the live handler cannot change the
				// saved entry.
				if (!Unchecked && FoundHandler == null)
				{
					RTTrendHandler CopyOfHandler = DeepCopy<RTTrendHandler>(handler);					
					UncheckedTrendParams.Add(CopyOfHandler);
				}

				if (Unchecked && FoundHandler != null)
				{					
					UncheckedTrendParams.Remove(FoundHandler);
				}
			}

			char[] chActiveParameterName = null;
			TrendViewerState.GetActiveParameterName(out chActiveParameterName);
			if (chActiveParameterName != null)
			{
				string ActiveParameterName = new string(chActiveParameterName);
				foreach (RTTrendHandler handler in trends)
				{
					if (handler.Parameter.Name == ActiveParameterName)
					{						
						activeParamHandler = handler;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Replaces the contents of cacheHandlers with deep copies of handlers. This gives a
		/// snapshot that later changes to the originals do not affect. If either list is null,
		/// nothing changes.
		/// </summary>
		public void MakeTrendsParameterConfigurationCache(List<RTTrendHandler> handlers, List<RTTrendHandler> cacheHandlers)
		{
			if (handlers == null || cacheHandlers == null)
				return;

			cacheHandlers.Clear();
			foreach (RTTrendHandler handler in handlers)
			{
				RTTrendHandler CopyOfHandler = DeepCopy<RTTrendHandler>(handler);
				cacheHandlers.Add(CopyOfHandler);
			}
		}

		/// <summary>
		/// Resolves stored checksums back to handlers. Each handler whose GetComparisonCheckSum
		/// value appears in hashes is deep-copied into a new UncheckedHandlers list, in the order
		/// of handlers. activeHandler becomes a copy of the first handler whose checksum equals
		/// activeHash. Both outputs are reset first, so a null handlers list yields an empty list
		/// and a null activeHandler.
		/// </summary>
		public void GetHandlersByHash(List<RTTrendHandler> handlers, List<int> hashes, int activeHash, ref List<RTTrendHandler> UncheckedHandlers, ref RTTrendHandler activeHandler)
		{
			UncheckedHandlers = new List<RTTrendHandler>();
			activeHandler = null;
			if (handlers == null)
				return;

			if (hashes != null)
			{
				for (int i = 0; i < handlers.Count; i++)
				{
					int handlerHash = handlers[i].GetComparisonCheckSum();
					for (int j = 0; j < hashes.Count; j++)
					{
						if (hashes[j] == handlerHash)
						{
							RTTrendHandler copyOfHandler = DeepCopy<RTTrendHandler>(handlers[i]);
							UncheckedHandlers.Add(copyOfHandler);
							break;
						}
					}
				}
			}

			for (int i = 0; i < handlers.Count; i++)
			{
				int handlerHash = handlers[i].GetComparisonCheckSum();
				if (activeHash == handlerHash)
				{
					activeHandler = DeepCopy<RTTrendHandler>(handlers[i]);
					break;
				}
			}
		}

		/// <summary>
		/// Recomputes the stored checksum list. Hashes in currentHashes that belong to none of
		/// allHandlers are kept, since they describe trends not present now. All other hashes are
		/// replaced by the checksums of uncheckedHandlers. For example, current [5, 7], all-handler
		/// hashes [5, 9] and unchecked hashes [9] give [7, 9].
		/// </summary>
		public void UpdateHashesByHandlers(List<RTTrendHandler> allHandlers, List<RTTrendHandler> uncheckedHandlers, ref List<int> currentHashes)
		{
			//Здесь проблема, что в окне панели управления трендами при нажатии кнопки OK одни 
			//RTTrendHandler заменяются другими - со старыми сетапами. Поэтому хэши пересчитываются.
			if (allHandlers == null)
				return;

			//Посчитали список хэшей всех трендов
			List<int> allHandlerHashes = new List<int>();
			int i;
			for (i = 0; i < allHandlers.Count; i++)
			{
				allHandlerHashes.Add(allHandlers[i].GetComparisonCheckSum());
			}

			//Посчитали список хэшей выключенных трендов.
			List<int> uncheckedHandlerHashes = new List<int>();
			if (uncheckedHandlers != null)
			{
				for (i = 0; i < uncheckedHandlers.Count; i++)
				{
					uncheckedHandlerHashes.Add(uncheckedHandlers[i].GetComparisonCheckSum());
				}
			}

			if (currentHashes == null)
				currentHashes = new List<int>();
			List<int> existingHashes = new List<int>();
			for (int j = 0; j < currentHashes.Count; j++)
			{
				bool found = false;
				for (int k = 0; k < allHandlerHashes.Count; k++)
				{
					if (currentHashes[j] == allHandlerHashes[k])
					{
						found = true; break;
					}
				}

				if (!found)
					existingHashes.Add(currentHashes[j]);
			}
			// This assigns a new list to the ref argument instead of editing the caller's old
			// list.
			currentHashes = existingHashes;

			if (uncheckedHandlerHashes.Count != 0)
				currentHashes.AddRange(uncheckedHandlerHashes);
		}

		public void LoadMachineActiveParameter(string activeParamName)
		{
			DeviceTrendView.IDtvo_TrendsParameterState TrendViewerState =
				m_ViewObject.Data as DeviceTrendView.IDtvo_TrendsParameterState;
			if (TrendViewerState == null || activeParamName == null)
				return;

			TrendViewerState.SetActiveParameter(activeParamName.ToCharArray(), false);
		}

		/// <summary>
		/// Converts the view's active name from a char array into a string. Unlike
		/// SaveTrendsParameterConfiguration, this does not look the name up among any handlers.
		/// </summary>
		public void SaveMachineActiveParameter(out string activeParam)
		{
			DeviceTrendView.IDtvo_TrendsParameterState TrendViewerState =
				m_ViewObject.Data as DeviceTrendView.IDtvo_TrendsParameterState;
			if (TrendViewerState == null)
			{
				activeParam = null;
				return;
			}

			char[] chActiveParam = null;
			TrendViewerState.GetActiveParameterName(out chActiveParam);
			string ActiveParamName = new string(chActiveParam);
			activeParam = ActiveParamName;
		}

		/// <summary>
		/// Two handlers are treated as the same trend when their unit type, calculated flag, value
		/// type, band settings and rel, rem and phase-rel band multipliers and tach channels all
		/// agree. Null or non-band settings must be null or non-band on both sides. Order numbers
		/// are compared only for time-signal and time-harmonic parameters.
		/// </summary>
		private static bool CompareRTHandlers(RTTrendHandler handler, RTTrendHandler uHandler)
		{
			if (handler.Parameter.UnitType != uHandler.Parameter.UnitType ||
				handler.Parameter.IsCalculated != uHandler.Parameter.IsCalculated ||
				handler.Parameter.ParameterValueType != uHandler.Parameter.ParameterValueType)
				return false;

			// Band limits are compared only when both parameters are BandProperties. A band
			// parameter never matches a non-band one.
			Descriptor.BandProperties bndPrp = handler.Parameter as Descriptor.BandProperties;
			Descriptor.BandProperties uBndPrp = uHandler.Parameter as Descriptor.BandProperties;

			if (bndPrp != null && uBndPrp == null ||
				bndPrp == null && uBndPrp != null)
				return false;

			if (bndPrp != null && uBndPrp != null)
			{
				if (bndPrp.BandType != uBndPrp.BandType ||
					bndPrp.HighBandRange != uBndPrp.HighBandRange ||
					bndPrp.LowBandRange != uBndPrp.LowBandRange)
					return false;
			}

			if (handler.RelBand != null && uHandler.RelBand == null ||
				handler.RelBand == null && uHandler.RelBand != null)
				return false;

			if (handler.RelBand != null && uHandler.RelBand != null)
			{
				if (handler.RelBand.Parameter.Multiplier !=
					uHandler.RelBand.Parameter.Multiplier ||
					handler.RelBand.TachChannelNumber !=
					uHandler.RelBand.TachChannelNumber)
					return false;
			}

			if (handler.RemBand != null && uHandler.RemBand == null ||
				handler.RemBand == null && uHandler.RemBand != null)
				return false;

			if (handler.RemBand != null && uHandler.RemBand != null)
			{
				if (handler.RemBand.Length != uHandler.RemBand.Length)
					return false;

				for (int i = 0; i < handler.RemBand.Length; i++)
				{
					if (handler.RemBand[i].Parameter.Multiplier !=
						uHandler.RemBand[i].Parameter.Multiplier ||
						handler.RemBand[i].TachChannelNumber !=
						uHandler.RemBand[i].TachChannelNumber)
						return false;
				}
			}

			if (handler.PhaseRelBand != null && uHandler.PhaseRelBand == null ||
				handler.PhaseRelBand == null && uHandler.PhaseRelBand != null)
				return false;

			if (handler.PhaseRelBand != null && uHandler.PhaseRelBand != null)
			{
				if (handler.PhaseRelBand.Parameter.Multiplier !=
					uHandler.PhaseRelBand.Parameter.Multiplier ||
					handler.PhaseRelBand.TachChannelNumber !=
					uHandler.PhaseRelBand.TachChannelNumber)
					return false;
			}


			// Both handlers must agree on whether they are time signals. If they are, the
			// parameters must also have the same OrderNumer.
			bool IsSignalHandler = handler.ParamSignalType ==
					Descriptor.SignalTypes.SIGNALTYPE_TIME_SIGNAL;
			bool IsSignalUHandler = uHandler.ParamSignalType ==
					Descriptor.SignalTypes.SIGNALTYPE_TIME_SIGNAL;

			if (IsSignalHandler != false && IsSignalUHandler == false ||
				IsSignalHandler == false && IsSignalUHandler != false)
				return false;

			if (IsSignalHandler)
			{
				if (IsSignalUHandler)
				{
					if (handler.Parameter.OrderNumer != uHandler.Parameter.OrderNumer)
						return false;
				}
			}

			bool IsHarmonicHandler = handler.ParamSignalType ==
				Descriptor.SignalTypes.SIGNALTYPE_TIME_HARMONIC;
			bool IsHarmonicUHandler = uHandler.ParamSignalType ==
					Descriptor.SignalTypes.SIGNALTYPE_TIME_HARMONIC;

			if (IsHarmonicHandler != false && IsHarmonicUHandler == false ||
				IsHarmonicHandler == false && IsHarmonicUHandler != false)
				return false;

			if (IsHarmonicHandler)
			{
				if (IsHarmonicUHandler)
				{
					if (handler.Parameter.OrderNumer != uHandler.Parameter.OrderNumer)
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Makes the copy with a BinaryFormatter round-trip, so T and every object it reaches must
		/// be serializable, or Serialize throws. Resetting Position to 0 is required so that
		/// Deserialize reads from the start of the stream.
		/// </summary>
		private static T DeepCopy<T>(T obj)
		{
			Object Result = null;
			using (MemoryStream ms = new MemoryStream())
			{
				BinaryFormatter format = new BinaryFormatter();
				format.Serialize(ms, obj);
				ms.Position = 0;
				Result = (T)format.Deserialize(ms);
				ms.Close();
			}

			return (T)Result;
		}

		private void SetupTrendColors()
		{
			//Custom!!! Add predefined colors!
			System.Drawing.Color[] tmp = new System.Drawing.Color[16] {
				System.Drawing.Color.Teal,
				System.Drawing.Color.Navy,
				System.Drawing.Color.Red,
				System.Drawing.Color.Lime,		
				System.Drawing.Color.Black,
				System.Drawing.Color.Yellow,
				System.Drawing.Color.Maroon,
				System.Drawing.Color.Fuchsia,
				System.Drawing.Color.Aqua,
				System.Drawing.Color.Purple,
				System.Drawing.Color.Green,
				System.Drawing.Color.BlueViolet,
				System.Drawing.Color.Olive,
				System.Drawing.Color.Blue,
				System.Drawing.Color.LightGreen,
				System.Drawing.Color.Coral
			};

			// The 16 base colors repeat across 32 pens, so pen i gets tmp[i % 16]. For example,
			// pen 17 is Navy, like pen 1, and is told apart from it by the dash style that
			// SetupTrendStyles gives pens 16 to 31.
			System.Drawing.Color[] pens = new System.Drawing.Color[32];
			for (int i = 0; i < 32; i++)
				pens[i] = tmp[i % tmp.Length];

			m_ViewObject.ViewProp.Screen.LineProp.SetTrendColors(pens);
			m_ViewObject.ViewProp.Printer.LineProp.SetTrendColors(pens);
			m_ViewObject.ViewProp.Commit();

		}

		private void SetupTrendStyles()
		{
			DeviceTrendView.DtvoPenStyle[] pst = new DeviceTrendView.DtvoPenStyle[32];
			// Pens 0–15 get the solid style and pens 16–31 get the dash style. Both halves
			// are filled in one pass.
			for (int i = 0; i < 16; i++)
			{
				pst[i] = DeviceTrendView.DtvoPenStyle.Solid;
				pst[i + 16] = DeviceTrendView.DtvoPenStyle.Dash;
			}
			
			m_ViewObject.ViewProp.Screen.LineProp.SetTrendStyles(pst);
			m_ViewObject.ViewProp.Printer.LineProp.SetTrendStyles(pst);
			m_ViewObject.ViewProp.Commit();

		}

		/// <summary>
		/// Makes the toolbars visible with small button images.
		/// </summary>
		private void SetupToolbar()
		{
			m_ViewObject.Configuration.Toolbars.Visible = true;
			m_ViewObject.Configuration.Toolbars.ButtonLargeImages = false;
			m_ViewObject.Configuration.Commit();
		}

		/// <summary>
		/// The date pattern follows the current UI culture, while the time is always shown in
		/// 24-hour form with milliseconds. The font is fontSize + 1 truncated, so 9 gives 10.
		/// </summary>
		private void SetupArgZone(float fontSize)
		{
			m_ViewObject.Configuration.TrendArgZoneProp.Visible = true;			
			System.Globalization.DateTimeFormatInfo info =
				System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat;
			m_ViewObject.Configuration.TrendArgZoneProp.DateFormat = info.ShortDatePattern;
			m_ViewObject.Configuration.TrendArgZoneProp.TimeFormat = "HH:mm:ss";
			m_ViewObject.Configuration.TrendArgZoneProp.MSecVisible = true;
			m_ViewObject.Configuration.TrendArgZoneProp.TextColor = System.Drawing.Color.Black;
			m_ViewObject.Configuration.Fonts.TrendArgZoneFont =
				new System.Drawing.Font("Microsoft Sans Serif", (int)(fontSize + 1));
			m_ViewObject.Configuration.Commit();
		}

		/// <summary>
		/// Places the parameter list beside the trends rather than below them, with minimum sizes
		/// of 70 and 150. All three list fonts use fontSize + 6.
		/// </summary>
		private void SetupParameterList(float fontSize)
		{
			m_ViewObject.Configuration.ListBottom = false;
			m_ViewObject.Configuration.ListMinHeight = 70;
			m_ViewObject.Configuration.ListMinWidth = 150;
			m_ViewObject.Configuration.TrendDataLength = 4;

			m_ViewObject.Configuration.Fonts.DataNameFont = new System.Drawing.Font("Microsoft Sans Serif", (int)(fontSize + 6), System.Drawing.FontStyle.Bold);
			m_ViewObject.Configuration.Fonts.TrendUnitFont = new System.Drawing.Font("Tahoma", (int)(fontSize + 6));
			m_ViewObject.Configuration.Fonts.DataValueFont = new System.Drawing.Font("Arial", (int)(fontSize + 6), System.Drawing.FontStyle.Bold);

			m_ViewObject.Configuration.Commit();
		}

		/// <summary>
		/// The active trend is drawn at width 4 and the others at width 1, on a gray pane with
		/// white axes and grid. Axis text height is the truncated font size plus 9.
		/// </summary>
		private void SetupLines(float fontSize)
		{
			m_ViewObject.ViewProp.Screen.LineProp.SetTrendActiveWidth(4);
			m_ViewObject.ViewProp.Screen.LineProp.SetTrendNonActiveWidth(1);
			m_ViewObject.ViewProp.Screen.LineProp.SetTrendLevelLineColor(System.Drawing.Color.Silver);
			m_ViewObject.ViewProp.Screen.LineProp.SetTrendLevelLineWidth(4);
			m_ViewObject.ViewProp.Screen.LineProp.SetTrendLevelLineStyle(DeviceTrendView.DtvoPenStyle.Solid);
			m_ViewObject.ViewProp.Screen.AxisProp.SetColor(System.Drawing.Color.White);
			m_ViewObject.ViewProp.Screen.AxisProp.SetTextColor(System.Drawing.Color.White);
			m_ViewObject.ViewProp.Screen.AxisProp.SetTextHeight((int)fontSize + 9);
			m_ViewObject.ViewProp.Screen.PaneProp.SetBackColor(System.Drawing.Color.Gray);
			m_ViewObject.ViewProp.Screen.PaneProp.SetFrameColor(System.Drawing.Color.White);
			m_ViewObject.ViewProp.Screen.PaneProp.SetGridVisible(true);
			
			m_ViewObject.ViewProp.Commit();
		}

		/// <summary>
		/// Order matters: LoadTrends returns the parameter IDs that were actually added, and
		/// LoadAPFLinks uses them to filter the tracking links.
		/// </summary>
		private static DeviceTrendView.IDtvFamilyData BuildChannelFamilyData(RTTrends trends,
			VDEFacade.RefTableUnits refTableUnits)
		{
			DeviceTrendView.IDtvFamilyData resFamilyData = new DeviceTrendView.DtvFamilyDataImpl();

			resFamilyData.FamilyDescriptor = CreateFamilyDescriptor(trends);
			List<uint> LoadedParameterIds = LoadTrends(trends, resFamilyData, refTableUnits);
			LoadAPFLinks(trends, LoadedParameterIds, resFamilyData);

			return resFamilyData;
		}

		private static DeviceTrendView.IDtvFamilyDescriptor CreateFamilyDescriptor(RTTrends trends)
		{
			DeviceTrendView.IDtvFamilyDescriptor resFamilyDescriptor =
				new DeviceTrendView.DtvFamilyDescriptorImpl();

			// Each numeric ID from the family info is cast to uint for the descriptor.
			FamilyInfoCacheItem info = trends.FamilyInfo;
			resFamilyDescriptor.FamilyId = (uint)info.FamilyNumber;
			resFamilyDescriptor.FamilyName = info.Name;
			resFamilyDescriptor.MachineName = info.MachineName;
			resFamilyDescriptor.MachineId = (uint)info.MachineId;
			resFamilyDescriptor.ModelName = info.ModelName;
			resFamilyDescriptor.ModelId = (uint)info.ModelId;
			resFamilyDescriptor.ShopName = info.ShopName;
			resFamilyDescriptor.ShopId = (uint)info.ShopId;
			resFamilyDescriptor.PlantName = info.PlantName;
			resFamilyDescriptor.PlantId = (uint)info.PlantId;
			resFamilyDescriptor.OrganizationName = info.OrganizationName;
			resFamilyDescriptor.OrganizationId = (uint)info.OrganizationId;

			return resFamilyDescriptor;
		}

		/// <summary>
		/// Fills familyData with the time axis, unit descriptors and trends. Only the first 32
		/// handlers are considered. trends.Data[i] must belong to trends.Handlers[i] and hold at
		/// least one value per entry in Times. The returned IDs follow handler order.
		/// </summary>
		private static List<uint> LoadTrends(RTTrends trends, DeviceTrendView.IDtvFamilyData familyData, VDEFacade.RefTableUnits refTableUnits)
		{
			DateTime[] times = new DateTime[trends.Times.Length];
			trends.Times.CopyTo(times, 0);

			Dictionary<int, DeviceTrendView.IDtvTrend> LocalTrendList =
				new Dictionary<int, DeviceTrendView.IDtvTrend>();

			int TrendCount = trends.Handlers.Count <= 32 ? trends.Handlers.Count : 32;
			Dictionary<Descriptor.UnitTypes, VDEFacade.RefTableUnit> UnitList =
				new Dictionary<Descriptor.UnitTypes, VDEFacade.RefTableUnit>();
			Dictionary<Descriptor.UnitTypes, VDECommon.UnitLimits> UnitLimits =
				new Dictionary<Descriptor.UnitTypes, VDECommon.UnitLimits>();

			for (int i = 0; i < TrendCount; i++)
			{
				Descriptor.UnitTypes CurrType = trends.Handlers[i].Parameter.UnitType;
				// A unit descriptor is created only once per unit type, and only when
				// AddUnitLimits returns true.
				bool IsLimitsUpToDate = VDECommon.CommonRoutines.AddUnitLimits(UnitLimits,
					CurrType, trends.Handlers[i].ParamSignalType, trends.Handlers[i].Parameter.ParameterValueType);
				if (IsLimitsUpToDate)
				{
					if (!UnitList.ContainsKey(CurrType))
					{
						UnitList.Add(CurrType, refTableUnits.GetUnit(CurrType));
					}
				}
			}

			foreach (KeyValuePair<Descriptor.UnitTypes, VDEFacade.RefTableUnit> pair in UnitList)
			{
				familyData.AddUnitDescriptor((uint)pair.Key, CreateUnit(pair.Key, pair.Value, UnitLimits[pair.Key]));
			}			

			List<uint> resParameterIds = new List<uint>(TrendCount);
			for (int i = 0; i < TrendCount; i++)
			{
				// Handlers whose unit type has no entry in UnitLimits are skipped, so their
				// parameter IDs are not returned.
				if (!UnitLimits.ContainsKey(trends.Handlers[i].Parameter.UnitType))
					continue;
				DeviceTrendView.IDtvTrend currTrend = CreateTrend(trends.Handlers[i]);
				currTrend.DataArray = new DeviceTrendView.DtvTrendData[trends.Times.Length];
				for (int j = 0; j < currTrend.DataArray.Length; j++)
				{
					// Each sample keeps its value together with its OK flag, at the same time
					// index as in Times.
					currTrend.DataArray[j].m_Data = trends.Data[i].Data[j];
					currTrend.DataArray[j].m_OK = trends.Data[i].Ok[j];
				}
				// Trends are keyed by order number, so two handlers with the same OrderNumer make
				// Dictionary.Add throw.
				LocalTrendList.Add(trends.Handlers[i].Parameter.OrderNumer, currTrend);
				resParameterIds.Add(currTrend.ParameterDescriptor.ParameterId);

			}

			familyData.TimeArray = times;
			foreach (DeviceTrendView.IDtvTrend trend in LocalTrendList.Values)
			{
				familyData.AddTrend(trend.ParameterDescriptor.ParameterId, trend);
			}

			return resParameterIds;
		}

		private static DeviceTrendView.IDtvTrend CreateTrend(RTTrendHandler handler)
		{
			DeviceTrendView.IDtvParameterDescriptor ParameterDescriptor =
				CreateParameter(handler.Parameter, handler.ParamRegion);

			DeviceTrendView.IDtvTrend resTrend = new DeviceTrendView.DtvTrendImpl();
			resTrend.ParameterDescriptor = ParameterDescriptor;

			return resTrend;
		}

		/// <summary>
		/// A tracking link is added only if its phase ID is not zero and its band, frequency and
		/// phase parameters were all loaded by LoadTrends. Links that refer to skipped or capped
		/// parameters are dropped.
		/// </summary>
		private static void LoadAPFLinks(RTTrends trends, List<uint> parameterIds, DeviceTrendView.IDtvFamilyData familyData )
		{						  
			foreach (DeviceAPFData apfLink in trends.ApfLinks)
			{
				if (!apfLink.PhaseParameterID.Equals(0u) &&
					parameterIds.Contains(apfLink.BandParameterID) && 
					parameterIds.Contains(apfLink.FreqParameterID) && 
					parameterIds.Contains(apfLink.PhaseParameterID))
					familyData.AddTrackParameters(CreateTrackParameters(apfLink));
			}
		}

		/// <summary>
		/// The band parameter ID becomes the amplitude ID of the track.
		/// </summary>
		private static DeviceTrendView.IDtvTrackParameters CreateTrackParameters(DeviceAPFData apfLink)
		{
			DeviceTrendView.IDtvTrackParameters resTrackParameters =
				new DeviceTrendView.DtvTrackParametersImpl();						   			

			resTrackParameters.AmplParameterId = apfLink.BandParameterID;
			resTrackParameters.FreqParameterId = apfLink.FreqParameterID;
			resTrackParameters.PhaseParameterId = apfLink.PhaseParameterID;

			return resTrackParameters;
		}
	}
}
