namespace brametra.PlanManage.MpsCount
{
	using System.Drawing;
	[ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions),"report.bmp")]
	public class CachedCrystalReport1 : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
	{
		public CachedCrystalReport1() : base()
		{		
		}
		public virtual bool IsCacheable
		{
			get
			{
				return true;
			}
			set
			{
			}
		}
		public virtual bool ShareDBLogonInfo
		{
			get
			{
				return false;
			}
			set
			{
			}
		}		
		public virtual System.TimeSpan CacheTimeOut
		{
			get
			{
				return CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
			}
			set
			{
			}
		}
		public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
		{
			CrystalReport1 rpt = new CrystalReport1();
			rpt.Site = this.Site;
			return rpt;
		}		
		public virtual string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request)
		{
			string key = null;
			return key;
		}
	}
}
