/*
 * Shows point parameter and channel reports for one machine model element. LoadDataFrom resolves
 * the element, and GetDataFromServer rebuilds the reports inside the shared pointReportTabs
 * control. The rebuild first disposes the current reports, saving their configuration. It then
 * fetches the element's points, matches them through identifier lookups, and passes them to
 * PointReportsCommon.LoadMachineElementModelReport. Renaming reloads the same way, and
 * BeforeDestroy releases the reports before the base cleanup runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
	/// <summary>
	/// Страница с отчетами по параметрам и каналам точек 
	/// </summary>
	internal class DPMachineElementPoints : DataPage
	{
		private MachineModelElementNode machineModelElement;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Saves each report's configuration before disposing it, then nulls the reference. A
		/// second call, for example a reload followed by BeforeDestroy, skips reports that are
		/// already released.
		/// </summary>
		private void DestroyPointsReport()
		{
			if (pointReportTabs.pointChannelReport != null)
			{
				PointReportsCommon.SaveChannelsReportConfig(pointReportTabs.pointChannelReport,
					PointReportsCommon.m_CfgElementPointsChannels);
				pointReportTabs.pointChannelReport.Dispose();
				pointReportTabs.pointChannelReport = null;
			}
			if (pointReportTabs.pointParameterReport != null)
			{
				PointReportsCommon.SaveParametersReportConfig(pointReportTabs.pointParameterReport,
					PointReportsCommon.m_CfgElementPointsParameters);
				pointReportTabs.pointParameterReport.Dispose();
				pointReportTabs.pointParameterReport = null;
			}
		}

		private void GetDataFromServer()
		{
			if (machineModelElement == null)
				return;

			// The old reports are removed before the fetch. If the fetch or a later lookup fails,
			// the page is left without reports.
			DestroyPointsReport();

			// Получение отчета по параметрам
			MachinePointsDO elementMachinePoints = machineModelElement.GetFullMachineElementModelPoints();

			if (elementMachinePoints == null)
				return;
			
			ModelPointDO [] emModelPoints = null;
		
			//machine points
			MachinePoint[] machinePnts = null;
			// Lookup chain: element identifier to machine points, element identifier to model
			// element Guid, and Guid to model points. An element with no machine points gets empty
			// arrays and still loads empty reports. A missing Guid or model-point entry returns
			// without loading anything.
			if(elementMachinePoints.m_EMAToMachinePoints.TryGetValue(machineModelElement.Identifier, out machinePnts))
			{
				Guid emId;
				if(!elementMachinePoints.m_EMAToEM.TryGetValue(machineModelElement.Identifier, out emId))
					return;
				if(!elementMachinePoints.m_EMToModelPoints.TryGetValue(emId, out emModelPoints))
					return;
			}
			else
			{
				emModelPoints = new ModelPointDO[]{};
				machinePnts = new MachinePoint[]{};
			}

			PointReportsCommon.LoadMachineElementModelReport(pointReportTabs, 
				machineModelElement, emModelPoints, machinePnts);
		}

		public DPMachineElementPoints()
		{
			InitializeComponent();

			// Runs after InitializeComponent, because pointReportTabs is created there.
			PointReportsCommon.InitElementModelReportTabs(pointReportTabs.GetTabControl());
		}

		/// <summary>
		/// Обработка данных страницы
		/// </summary>
		/// <param name="dataObject"></param>
		public override void LoadDataFrom(object dataObject)
		{
			// A MachineElementNode is replaced by its ModelElement. Any other type leaves the
			// field null, so GetDataFromServer returns at once.
			machineModelElement = dataObject as MachineModelElementNode;
			MachineElementNode machineElement = dataObject as MachineElementNode;
			if (machineElement != null)
				machineModelElement = machineElement.ModelElement;

			GetDataFromServer();
		}

		public override void ObjectRenamed(string newName)
		{
			// The new name is unused; a rename triggers a full reload from the server.
			GetDataFromServer();
		}

		public override void BeforeDestroy()
		{
			DestroyPointsReport();

			base.BeforeDestroy();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private PointReportTabs pointReportTabs;

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// DPMachineElementPoints
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "DPMachineElementPoints";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			
			// 
			// pointReportTabs
			// 
			this.pointReportTabs = new Zenledor.VDE.PointReportTabs();
			this.pointReportTabs.AutoSize = true;
			this.pointReportTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pointReportTabs.Location = new System.Drawing.Point(0, 0);
			this.pointReportTabs.Name = "pointReportTabs";
			this.pointReportTabs.Size = new System.Drawing.Size(842, 437);
			this.pointReportTabs.TabIndex = 0;
			this.pointReportTabs.Parent = this;
		}
		public static string CaptionResName = "DPElementModelPointsCaption";
		public static string IconResName = "PointWave";
	}
}
