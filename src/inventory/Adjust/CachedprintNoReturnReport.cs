namespace brametra.inventory.Adjust
{

    // Following is a sample class for Cached Report
    // 'Crystal Reports .NET' uses this mechanism (Cached Class - 'CachedprintNoReturnReport') to distribute the client instance of
    // in memory version of the ReportDocument (instead of regenerating the entire report from scratch) for every request.
    // When the user navigates to the report, "Crystal Report Viewer" will check to see if this class is implemented.
    // if its implemented, it will invoke the methods automatically. If this class is not implemented, the report will be generated from
    // scratch for every request.

    [System.Drawing.ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedprintNoReturnReport : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
    {

        public CachedprintNoReturnReport()
        {
        }

        // This property is uesd to Enable/Disable Caching of the report.
        public virtual bool IsCacheable
        {
            get
            {
                // Caching is always on, because the getter ignores any value given to the setter,
                // which discards it.
                return true ;
            }
            set
            {}
        }

        // For Caching to work, Report Generation timestamp should match for every request. This property is used for that purpose
        public virtual bool ShareDBLogonInfo
        {
            get
            {
                // Always false, and the setter discards its value, so logon info is never reported
                // as shared.
                return false;
            }
            set
            {}
        }

        // This property is used indicate the Cache Expiration Timeout to the Report Viewer.
        public virtual System.TimeSpan CacheTimeOut
        {
            get
            {
                // The viewer always gets the library default timeout, and an assigned value is
                // dropped.
                return CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set
            {
            }
        }

        // This method will be invoked by "Crystal Report Viewer" only when the Caching is enabled. This method will be called only when the 
        // Cache is expired
        public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
        {
            printNoReturnReport rptDoc = new printNoReturnReport ();
            // Gives the new report this component's site, so it resolves services through the same
            // container.
            rptDoc.Site = this.Site;

            return rptDoc;

        }   
        // This method will be called for every request. This is used for accessing the Cached Instance ID.    
        public virtual  string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request)
        {
            // The key stays null for every request, so no per-request key is supplied.
            string key = null;

            return key;
        }

    }
}
