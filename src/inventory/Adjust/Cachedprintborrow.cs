/*
 * Lets the Crystal Reports engine cache the printborrow report through ICachedReport. The report
 * is always cacheable, logon info is never shared, and the default cache timeout is used.
 * CreateReport supplies each new instance, and no custom cache key is given.
 */
namespace brametra.inventory.Adjust
{
    using System;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    using CrystalDecisions.ReportSource;
    
    
    /// <summary>
    /// Summary description for Cached printborrow.
    /// </summary>
    [global::System.Drawing.ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class Cachedprintborrow : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
    {
        
        public Cachedprintborrow()
        {
        }
        
        /// <summary>
        /// The setter ignores its value, so caching cannot be switched off through this property.
        /// </summary>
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
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set
            {
            }
        }
        
        public virtual ReportDocument CreateReport()
        {
            printborrow rpt = new printborrow();
            // Copying Site gives the new report the same component site as this wrapper.
            rpt.Site = this.Site;
            return rpt;
        }
        
        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            // A null key means no customized cache key is supplied.
            string key = null;
            return key;
        }
    }
}
