/*
 * Exposes the trackA report as a Crystal Reports cached-report component. CreateReport builds a
 * new trackA on each call and gives it this component's Site. The cache settings are fixed:
 * cacheable, default timeout, no shared database logon, and each setter ignores the value
 * assigned.
 */
namespace brametra.inventory.print
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;

    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedtrackA : Component, ICachedReport
    {
        public CachedtrackA()
        {
        }

        public virtual ReportDocument CreateReport()
        {
            // Copying base.Site puts the new report in the same container as this component.
            trackA rptFiltered = new trackA {
                Site = base.Site
            };
            return rptFiltered;
        }

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            // Null is returned, so no custom cache key string is supplied.
            string str = null;
            return str;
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
