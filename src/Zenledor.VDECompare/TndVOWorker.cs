/*
 * Hosts a trends-view ActiveX control inside a Windows Forms control and configures it.
 * CreateActiveX builds the host and fetches its OCX object. InitControl, DisableAxDragAndDrop, the
 * event subscriptions and SetControlSettings all work through that object, so CreateActiveX must
 * run first. DestroyActiveX finalizes the OCX object, then removes and disposes the host, clearing
 * both fields.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDECompare
{
	internal sealed class TndVOWorker
	{
		/// <summary>
		/// Sizes the per-trend color and dash arrays built in SetControlSettings; the first half of
		/// the slots draw solid and the second half dashed.
		/// </summary>
		public const int MaxTrendCount  = 32;

		private AxHost						m_ActiveX			= null;
		private ASTD_TrendsView.TrendsViewX	m_ViewObject		= null;

		public	AxHost						ActiveX{
			get{		return m_ActiveX;	}
		}
		public	ASTD_TrendsView.TrendsViewX	ViewObject{
			get{		return m_ViewObject;}
		}

		/// <summary>
		/// Clears both fields first, then adds the host between BeginInit and EndInit with the
		/// parent's layout suspended; the OCX object is read only after the host is added and
		/// initialized, so ViewObject stays null until the last step.
		/// </summary>
		public void CreateActiveX(Control parentControl)
		{
			{
				m_ActiveX = null;
				m_ViewObject = null;

				// switch of Layout in corresponding Control 
				parentControl.SuspendLayout();
			
				// create ActiveX
				m_ActiveX = new AxASTD_TrendsView.AxTrendsViewXWrapper();

				((System.ComponentModel.ISupportInitialize)(m_ActiveX)).BeginInit();
				
				m_ActiveX.Dock     = DockStyle.Fill;
				m_ActiveX.TabIndex = 0;
				
				// add ActiveX to parentControl
				parentControl.Controls.Add(m_ActiveX);

				((System.ComponentModel.ISupportInitialize)(m_ActiveX)).EndInit();
				
				// switch on all Layouts previously switched off 
				parentControl.ResumeLayout(true);

				// get interface for using ocx and its settings
				m_ViewObject = (ASTD_TrendsView.TrendsViewX)m_ActiveX.GetOcx();
			}
		}
		/// <summary>
		/// Finalizes the OCX object before disposing its host; each step checks for null, so a
		/// second call, or a call before CreateActiveX, does nothing.
		/// </summary>
		public void DestroyActiveX()
		{
			{
				if(m_ViewObject != null)
				{
					// activate finalization procedures in ocx for destroying VO
					m_ViewObject.finalize();
					m_ViewObject = null;
				}

				//remove and destroy ActiveX
				if(m_ActiveX != null)
				{
					m_ActiveX.ContainingControl.Controls.Remove(m_ActiveX);
					m_ActiveX.Dispose();
					m_ActiveX = null;
				}
			}
		}
		/// <summary>
		/// Passes the running UI language and a new, empty unit property array to the OCX init
		/// call.
		/// </summary>
		public void InitControl(object viewStorage, object userStorage)
		{
			{
				ushort language = Zenledor.VDECommon.CommonLocaleInfo.GetVdeRunningLanguage();

				ASTD_TrendsView.UnitPropArray propArray = new ASTD_TrendsView.UnitPropArrayClass();

				m_ViewObject.init(viewStorage, language, propArray, userStorage);
			}
		}
		public void DisableAxDragAndDrop()
		{
			ASTD_TrendsView.IDragDropProp dragAndDrop = m_ViewObject as ASTD_TrendsView.IDragDropProp;
			dragAndDrop.enableDragDropAdd(false);
			dragAndDrop.enableDragDropDelete(false);

			m_ActiveX.AllowDrop = false;
		}

		/// <summary>
		/// Subscriptions use +=, so calling a setter twice attaches the handler twice.
		/// </summary>
		public void SetOnFamilyDataChange(ASTD_TrendsView.ITrendsViewXEvents_FamilyDataChangeEventHandler handler)
		{
			m_ViewObject.FamilyDataChange += handler;
		}
		public void SetOnTrendDataChange(ASTD_TrendsView.ITrendsViewXEvents_TrendDataChangeEventHandler handler)
		{
			m_ViewObject.TrendDataChange += handler;
		}
		public void SetOnError(ASTD_TrendsView.ITrendsViewXEvents_OnErrorEventHandler handler)
		{
			m_ViewObject.OnError += handler;
		}

		public void SetControlSettings(float _fontSize)
		{
			{
				// The fraction is dropped: 8.25 gives 8, so the list fonts use 14, the argument
				// font 15 and the axis text 23.
				int fontSize = (int)_fontSize;

				ASTD_TrendsView.ITrendsListProp trendsList = m_ViewObject as ASTD_TrendsView.ITrendsListProp;
				trendsList.setTrendFont("Microsoft Sans Serif", fontSize + 6, (byte)1);
				trendsList.setUnitFont ("Tahoma",               fontSize + 6, (byte)0);
				trendsList.setDataFont ("Arial",                fontSize + 6, (byte)1);
				trendsList.setMinListHeight(70);
				trendsList.setMinListWidth(150);
				trendsList.setDataLength(4);

				ASTD_TrendsView.IArgZoneProp argZone = m_ViewObject as ASTD_TrendsView.IArgZoneProp;
				argZone.setArgFont("Microsoft Sans Serif", fontSize + 7, (byte)0, ColorTranslator.ToWin32(Color.Black));
				argZone.showArgZone(true);
				argZone.setDateFormat("dd.MM.yyyy");
				argZone.setTimeFormat("HH:mm:ss");

				ASTD_TrendsView.IDataScreenProp dataScreen = m_ViewObject as ASTD_TrendsView.IDataScreenProp;
				dataScreen.setAxeColor_scr(ColorTranslator.ToWin32(Color.White));
				dataScreen.setBackColor_scr(ColorTranslator.ToWin32(Color.Gray));
				dataScreen.setAxeTextProp_scr(ColorTranslator.ToWin32(Color.White), fontSize + 15);
				dataScreen.setFrameColor_scr(ColorTranslator.ToWin32(Color.White));
				dataScreen.setGrid_scr(true);
				dataScreen.setLevelLineProp_scr(System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.Silver), 4, ASTD_TrendsView.ePenStyle.enPSSolid);

				int[] dashSpaceArray = new int[MaxTrendCount];
				// Each pass fills one slot in both halves: slots 0 to 15 get 0 and slots 16 to 31
				// get 4.
				for(int i = 0; i < (MaxTrendCount/2); ++i)
				{
					dashSpaceArray[i]                = 0;
					dashSpaceArray[i+(MaxTrendCount/2)] = 4;
				}
				
				Color[] color = new Color[]
				{
					Color.Teal, Color.Navy, Color.Red, Color.Lime, Color.Black, Color.Yellow, 
					Color.Maroon, Color.Fuchsia, Color.Aqua, Color.Purple, Color.Green, Color.BlueViolet, 
					Color.Olive, Color.Blue, Color.LightGreen, Color.Coral
				};

				int[] colorArray = new int[MaxTrendCount];
				// Colors repeat modulo 16, so trend 16 reuses Teal; with the dash array, trends 16
				// to 31 repeat the first 16 colors but dashed.
				for(int i = 0; i < MaxTrendCount; ++i)
				{
					colorArray[i] = ColorTranslator.ToWin32(color[i % color.Length]);
				}

				dataScreen.setTrendsProp_scr(colorArray, dashSpaceArray);
				
				// set print settings
				((ASTD_TrendsView.IDataPrintProp)m_ViewObject).setTrendsProp_prn(colorArray, dashSpaceArray);
					
				ASTD_TrendsView.IDataPrintProp dataPrint = m_ViewObject as ASTD_TrendsView.IDataPrintProp;
				dataPrint.setFamilyHeader_prn(false);
			}
		}

	}
}
