/*
 * Builds printRecoilReport instances on request for a report cache, and reports fixed cache
 * settings: cacheable, no shared database logon, and the library's default timeout.
 */
namespace brametra.inventory.recoil
{
   [System.Drawing.ToolboxBitmapAttribute(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
   public class CachedprintRecoilReport : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
   {
      public CachedprintRecoilReport() : 
              base()
      {
      }

      public virtual bool IsCacheable
      {
         get
         {
            return true;
         }
         // The setter is empty, so assigned values are discarded and the getter keeps returning
         // true; the other two properties behave the same way.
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
         printRecoilReport report = new printRecoilReport();
         // Gives the new report this component's Site, so it sits in the same container.
         report.Site = this.Site;
         return report;
      }

      public virtual string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request)
      {
         // The request is never read, so the result is always null.
         string key = null;
         return key;
      }
   }
}
