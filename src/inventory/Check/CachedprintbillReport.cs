/*
 * Provides a cacheable Crystal Reports source that builds a new printbillReport each time one is
 * requested, with fixed caching settings whose setters ignore any assigned value.
 */
namespace brametra.inventory.Check
{
	/// <summary>
	///		Summary description for CachedprintbillReport.
	/// </summary>
	[System.Drawing.ToolboxBitmapAttribute(typeof(CrystalDecisions.Shared.ExportOptions), @"report.bmp")]
	public class CachedprintbillReport : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
	{
		public CachedprintbillReport()
		{
		}

        public virtual bool IsCacheable
        {
            get
            {
                return true;
            }
            set
            {}
        }

        /// <summary>
        /// Always returns false, whatever is assigned.
        /// </summary>
        public virtual bool ShareDBLogonInfo {
            get
            {
                return false;
            }
            set
            {}
        }

        public virtual System.TimeSpan CacheTimeOut
        {
            get
            {
                // Uses the library's default timeout constant rather than a report-specific value.
                return CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set
            {}
        }

		public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
		{
			printbillReport rpt = new printbillReport();
			// Gives the new report this component's site before returning it.
			rpt.Site = this.Site;
			return rpt;
		}

        public virtual string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request)
        {
            // Builds no custom cache key, so this always returns null.
            string key = null;
            return key;
        }
	}
}
