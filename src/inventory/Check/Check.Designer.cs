namespace brametra.inventory.Check {
    using System;
    
    
    /// <summary>
    ///Represents the &quot;CachedprintblockReport&quot; report.
    ///</summary>
    [System.Drawing.ToolboxBitmapAttribute(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedprintblockReport : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport {
        
        public CachedprintblockReport() {
        }
        
        /// <summary>
        ///Gets a value indicating whether the report is a cached report.
        ///</summary>
        public virtual bool IsCacheable {
            get {
                return true;
            }
            set {
            }
        }
        
        /// <summary>
        ///Gets a value indicating whether data should be refreshed if the report is exported
        ///or if the parameter fields are changed and the report is refreshed with the data. 
        ///</summary>
        public virtual bool ShareDBLogonInfo {
            get {
                return false;
            }
            set {
            }
        }
        
        /// <summary>
        ///Gets the report cache expiration timespan.
        ///</summary>
        public virtual System.TimeSpan CacheTimeOut {
            get {
                return CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
            }
        }
        
        /// <summary>
        ///Creates a new report of type &quot;printblockReport&quot; that is ready for reporting.
        ///</summary>
        public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport() {
            printblockReport result = new printblockReport();
            result.Site = this.Site;
            return result;
        }
        
        ///<summary>
        ///Gets a unique customized cache key for the request if a customized cache key is being used. 
        ///</summary>
        public virtual string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request) {
            string result = null;
            return result;
        }
    }
    
    /// <summary>
    ///Represents the &quot;CachedprintcheckReport&quot; report.
    ///</summary>
    [System.Drawing.ToolboxBitmapAttribute(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedprintcheckReport : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport {
        
        public CachedprintcheckReport() {
        }
        
        /// <summary>
        ///Gets a value indicating whether the report is a cached report.
        ///</summary>
        public virtual bool IsCacheable {
            get {
                return true;
            }
            set {
            }
        }
        
        /// <summary>
        ///Gets a value indicating whether data should be refreshed if the report is exported
        ///or if the parameter fields are changed and the report is refreshed with the data. 
        ///</summary>
        public virtual bool ShareDBLogonInfo {
            get {
                return false;
            }
            set {
            }
        }
        
        /// <summary>
        ///Gets the report cache expiration timespan.
        ///</summary>
        public virtual System.TimeSpan CacheTimeOut {
            get {
                return CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
            }
        }
        
        /// <summary>
        ///Creates a new report of type &quot;printcheckReport&quot; that is ready for reporting.
        ///</summary>
        public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport() {
            printcheckReport result = new printcheckReport();
            result.Site = this.Site;
            return result;
        }
        
        ///<summary>
        ///Gets a unique customized cache key for the request if a customized cache key is being used. 
        ///</summary>
        public virtual string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request) {
            string result = null;
            return result;
        }
    }
    
    /// <summary>
    ///Represents the &quot;CachedprintcollectReport1&quot; report.
    ///</summary>
    [System.Drawing.ToolboxBitmapAttribute(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedprintcollectReport1 : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport {
        
        public CachedprintcollectReport1() {
        }
        
        /// <summary>
        ///Gets a value indicating whether the report is a cached report.
        ///</summary>
        public virtual bool IsCacheable {
            get {
                return true;
            }
            set {
            }
        }
        
        /// <summary>
        ///Gets a value indicating whether data should be refreshed if the report is exported
        ///or if the parameter fields are changed and the report is refreshed with the data. 
        ///</summary>
        public virtual bool ShareDBLogonInfo {
            get {
                return false;
            }
            set {
            }
        }
        
        /// <summary>
        ///Gets the report cache expiration timespan.
        ///</summary>
        public virtual System.TimeSpan CacheTimeOut {
            get {
                return CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
            }
        }
        
        /// <summary>
        ///Creates a new report of type &quot;printcollectReport1&quot; that is ready for reporting.
        ///</summary>
        public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport() {
            printcollectReport1 result = new printcollectReport1();
            result.Site = this.Site;
            return result;
        }
        
        ///<summary>
        ///Gets a unique customized cache key for the request if a customized cache key is being used. 
        ///</summary>
        public virtual string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request) {
            string result = null;
            return result;
        }
    }
}
