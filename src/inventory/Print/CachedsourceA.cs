/*
 * Supplies the Crystal Reports cache with a component that builds sourceA reports and reports
 * fixed cache settings: cacheable, the default timeout, and no shared database logon.
 */
namespace brametra.inventory.print
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System;
    using System.ComponentModel;
    using System.Drawing;

    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedsourceA : Component, ICachedReport
    {
        public CachedsourceA()
        {
        }

        public virtual ReportDocument CreateReport()
        {
            sourceA ta = new sourceA();
            // Copies this component's Site so the new report sits in the same container.
            ta.Site = this.Site;
            return ta;
        }

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            // No customized key is built; every request gets null.
            string str = null;
            return str;
        }

        public virtual bool IsCacheable
        {
            get
            {
                return true;
            }
            // This setter and the ones below discard their value, so the getters' fixed answers
            // always hold.
            set
            {
            }
        }

        public virtual TimeSpan CacheTimeOut
        {
            get
            {
                return CachedReportConstants.DEFAULT_TIMEOUT;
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
    }
}
