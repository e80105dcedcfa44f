/*
 * Binds the embedded layout ReportRouteMap.rpt to a typed ReportClass, and adds a cache wrapper
 * that creates new instances of it. ReportRouteMap reaches its sections and parameters only by
 * position in ReportDefinition.Sections and DataDefinition.ParameterFields. Each property
 * therefore depends on the order those collections have in the .rpt. CachedReportRouteMap answers
 * ICachedReport with constants and builds a new ReportRouteMap on each CreateReport call, copying
 * its own Site onto it.
 */
namespace Zenledor.VDERouteMap 
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using CrystalDecisions.Shared;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.ReportSource;
	using CrystalDecisions.Windows.Forms;
	
	/// <summary>
	/// Summary description for ReportRouteMap.
	/// </summary>
	public class ReportRouteMap : ReportClass
	{
		public ReportRouteMap()
		{
		}

		#region Overriden Class Methods

		/// <summary>
		/// Names the embedded report resource this class loads; because the getter returns a fixed
		/// string, renaming the .rpt file means changing it here.
		/// </summary>
		public override string ResourceName
		{
			get 
			{
				return "ReportRouteMap.rpt";
			}
			set 
			{
				// Do nothing. 
				// We need this dummy property to keep the setting persistence architecture happy
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Section getters index ReportDefinition.Sections by position, 0 to 10, and their names do
		/// not follow that order: ReportHeaderSection3 is index 2 and Section2 is index 6. Adding,
		/// removing or reordering sections in the .rpt shifts later indices, so these getters
		/// return a different section or go out of range.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section1
		{
			get 
			{
				return this.ReportDefinition.Sections[0];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection1
		{
			get 
			{
				return this.ReportDefinition.Sections[1];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection3
		{
			get 
			{
				return this.ReportDefinition.Sections[2];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection5
		{
			get 
			{
				return this.ReportDefinition.Sections[3];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection6
		{
			get 
			{
				return this.ReportDefinition.Sections[4];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection2
		{
			get 
			{
				return this.ReportDefinition.Sections[5];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section2
		{
			get 
			{
				return this.ReportDefinition.Sections[6];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection1
		{
			get 
			{
				// Index 10, read by Section5 below, is the highest section position used, so the
				// layout must keep at least eleven sections.
				return this.ReportDefinition.Sections[7];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection2
		{
			get 
			{
				return this.ReportDefinition.Sections[8];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section4
		{
			get 
			{
				return this.ReportDefinition.Sections[9];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section5
		{
			get 
			{
				return this.ReportDefinition.Sections[10];
			}
		}

		/// <summary>
		/// Parameter getters read ParameterFields by position 0 to 9, so the .rpt must declare its
		/// parameters in exactly this order.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_PageTxt
		{
			get 
			{
				return this.DataDefinition.ParameterFields[0];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_FromTxt
		{
			get 
			{
				return this.DataDefinition.ParameterFields[1];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_PointReportrpt_PointNumber
		{
			get 
			{
				return this.DataDefinition.ParameterFields[2];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_PointReportrpt_PointName
		{
			get 
			{
				return this.DataDefinition.ParameterFields[3];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_PointReportrpt_ChannelCode
		{
			get 
			{
				return this.DataDefinition.ParameterFields[4];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_PointReportrpt_ChannelNumber
		{
			get 
			{
				return this.DataDefinition.ParameterFields[5];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_PointReportrpt_ElementName
		{
			get 
			{
				return this.DataDefinition.ParameterFields[6];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_PointReportrpt_MeasurementType
		{
			get 
			{
				return this.DataDefinition.ParameterFields[7];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_PointReportrpt_TransducerName
		{
			get 
			{
				return this.DataDefinition.ParameterFields[8];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_PointReportrpt_TransducerSN
		{
			get 
			{
				// Index 9 is the highest parameter position read, so at least ten parameter fields
				// are required.
				return this.DataDefinition.ParameterFields[9];
			}
		}


		#endregion
			
	}

	/// <summary>
	/// The toolbox icon is the resource report.bmp, located relative to the ExportOptions type.
	/// </summary>
	[ToolboxBitmapAttribute(typeof(ExportOptions), "report.bmp")]
	public class CachedReportRouteMap : Component, ICachedReport
	{
		public CachedReportRouteMap()
		{
		}

		#region ICachedReport Members

		/// <summary>
		/// Each ICachedReport property here returns a constant and ignores assignment, so setting
		/// it in a designer or in code never changes what callers read.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsCacheable
		{
			get 
			{
				return true;
			}
			set 
			{
				// Do nothing. 
				// We need this dummy property to keep the setting persistence architecture happy
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShareDBLogonInfo
		{
			get 
			{
				return false;
			}
			set 
			{
				// Do nothing. 
				// We need this dummy property to keep the setting persistence architecture happy
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual TimeSpan CacheTimeOut
		{
			get 
			{
				// The timeout is the shared CachedReportConstants.DEFAULT_TIMEOUT; changing that
				// constant changes it for this report as well.
				return CachedReportConstants.DEFAULT_TIMEOUT;
			}
			set 
			{
				// Do nothing. 
				// We need this dummy property to keep the setting persistence architecture happy
			}
		}

		/// <summary>
		/// Returns a new report on every call instead of reusing one, and gives it this component's
		/// Site.
		/// </summary>
		public virtual ReportDocument CreateReport()
		{
			ReportRouteMap rptReport = new ReportRouteMap();
			rptReport.Site = this.Site;
			return rptReport;
		}
		
		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			// Returns null for every request, so nothing request-specific is supplied for the
			// cache key.
			return null;
		}
		
		#endregion
	}

}
