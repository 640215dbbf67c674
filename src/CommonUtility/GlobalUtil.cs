/*
 * Static helpers for an ASP.NET application that work with application and session state, issue
 * self-requests, and configure Crystal reports. AutoGeneratePageCache reads every position ID from
 * a table and, for each one, calls NavigateThroughMenuTree with parent menu 0. That method then
 * sends HTTP GETs for MainFrame.aspx and DisplayDetail.aspx to this machine through
 * AutoSendRequest, which attaches a forms authentication cookie issued for that position.
 * SetDatabaseLogonInfo uses ParseConncetionString to split the configured connection string and
 * applies the parts to a report's tables and subreports.
 */
using System;
using System.Net;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Configuration;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.CommonUtility
{
	public class GlobalUtil
	{
        public GlobalUtil()
		{
		}

        public static void ClearPageCache(System.Web.HttpContext context)
        {
            // Each call stores a fresh Guid, so the application-wide "PageVersion" value differs
            // from every earlier one.
            context.Application["PageVersion"] = System.Guid.NewGuid();
        }

        private static void AutoSendRequest(System.Web.HttpContext context, string strUrl, string strPositionID, CookieCollection cookies)
        {
            System.Net.HttpWebRequest request;
            System.Web.HttpCookie aspAuthCookie;
            System.Net.Cookie netAuthCookie;

            request = (HttpWebRequest)WebRequest.Create(strUrl);
            // GetAuthCookie builds the persistent forms ticket for strPositionID. Its name, value
            // and path are copied into a System.Net cookie for the machine-name host, the same
            // host the request URLs use, so the container sends it.
            aspAuthCookie = FormsAuthentication.GetAuthCookie(strPositionID, true);
            netAuthCookie = new System.Net.Cookie(aspAuthCookie.Name, aspAuthCookie.Value, aspAuthCookie.Path, context.Server.MachineName);
            request.CookieContainer = new CookieContainer();
            request.CookieContainer.Add(netAuthCookie);
            if (cookies != null)
                request.CookieContainer.Add(cookies);
            // Any failure, such as an error status, a timeout or an unreachable host, is
            // swallowed. On success the body is ignored and the response is closed to release the
            // connection.
            try
            {
                WebResponse response = request.GetResponse();
                response.Close();
            }
            catch
            {
            }
        }

        private static void NavigateThroughMenuTree(System.Web.HttpContext context, string strPositionID, int nParentMenuID)
        {
            int[] subMenuIDArray;
            int subMenuNum;

            DBZenberia dbZenberia = new DBZenberia();
            subMenuIDArray = dbZenberia.GetSubMenuForPosition(nParentMenuID, strPositionID);
            subMenuNum = subMenuIDArray.Length;
            // When the position has no sub menus under this parent, no request is sent at all.
            if (subMenuNum > 0)
            {
                System.Net.CookieCollection cookies = new CookieCollection();
                System.Net.Cookie promptCookie = new System.Net.Cookie("bPromptedSetHomePage", "true", "/", context.Server.MachineName);
                cookies.Add(promptCookie);

                // MainFrame is requested twice: first with bPromptedSetHomePage=true, then with
                // the same cookie changed in place to false.
                AutoSendRequest(context, "http://" + context.Server.MachineName + context.Request.ApplicationPath + "/MainFrame.aspx?nParentMenuID=" + nParentMenuID.ToString(), strPositionID, cookies);

                cookies["bPromptedSetHomePage"].Value = "false";
                AutoSendRequest(context, "http://" + context.Server.MachineName + context.Request.ApplicationPath + "/MainFrame.aspx?nParentMenuID=" + nParentMenuID.ToString(), strPositionID, cookies);
                // DisplayDetail is requested once with no selection, then once per sub menu. For
                // sub menu IDs [3, 7], the last two URLs end in nSelectedMenuID=3 and
                // nSelectedMenuID=7, so this position gets five requests in total.
                AutoSendRequest(context, "http://" + context.Server.MachineName + context.Request.ApplicationPath + "/DisplayDetail.aspx?nParentMenuID=" + nParentMenuID.ToString(), strPositionID, null);
                for (int i = 0; i < subMenuNum; i++)
                {
                    AutoSendRequest(context, "http://" + context.Server.MachineName + context.Request.ApplicationPath + "/DisplayDetail.aspx?nParentMenuID=" + nParentMenuID.ToString() 
                        + "&nSelectedMenuID=" + subMenuIDArray[i].ToString(), strPositionID, null);
                }
            }
        }

        public static void AutoGeneratePageCache(System.Web.HttpContext context)
        {
            DBZenberia dbZenberia = new DBZenberia();

            // Results land in theDataSet under the table name "positionID". Column 0 of each row
            // is used as the position ID.
            dbZenberia.ExecuteSelectCommand("SELECT 岗位编号 FROM 基础信息_岗位编号", "positionID");
            for (int i = 0; i < dbZenberia.theDataSet.Tables["positionID"].Rows.Count; i++)
            {
                NavigateThroughMenuTree(context, dbZenberia.theDataSet.Tables["positionID"].Rows[i][0].ToString(), 0);
            }
        }

        public static object StoreSessionVariable(Page page, string key)
        {
            if (page.Session[key] != null)
            {
                // The value is converted to its own runtime type and the entry is then set to
                // null, so a second call with the same key returns null.
                object returnValue = Convert.ChangeType(page.Session[key], page.Session[key].GetType());
                page.Session[key] = null;
                return returnValue;
            }
            else
                return null;
        }

        public static void ParseConncetionString(string sqlConnection, out string serverName, out string dbName, out string userName, out string password)
        {
            // Keys are matched exactly and case-sensitively, with no trimming, and unmatched
            // outputs stay empty. For example, "data source=srv;initial catalog=db" yields
            // serverName "srv", dbName "db", and empty user and password.
            password = userName = dbName = serverName = "";
            string[] connParam = sqlConnection.Split(';');
            foreach (string param in connParam)
            {
                string[] value = param.Split('=');
                switch (value[0])
                {
                    case "data source":
                        serverName = value[1];
                        break;
                    case "initial catalog":
                        dbName = value[1];
                        break;
                    case "user id":
                        userName = value[1];
                        break;
                    case "password":
                        password = value[1];
                        break;
                }
            }
        }

        public static void SetDatabaseLogonInfo(ReportDocument reportSource)
        {
            // One TableLogOnInfo instance is reused, and every table receives the same four
            // values.
            TableLogOnInfo logonInfo = new TableLogOnInfo();
            int i = 0;

            string serverName, dbName, userName, password;
            string sqlConnection = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
            ParseConncetionString(sqlConnection, out serverName, out dbName, out userName, out password);

            for (i = 0; i < reportSource.Database.Tables.Count; i++)
            {
                logonInfo.ConnectionInfo.ServerName = serverName;
                logonInfo.ConnectionInfo.DatabaseName = dbName;
                logonInfo.ConnectionInfo.UserID = userName;
                logonInfo.ConnectionInfo.Password = password;
                reportSource.Database.Tables[i].ApplyLogOnInfo(logonInfo);
            }
            // Subreports carry their own database tables, so each one is opened by name and
            // handled recursively, which also reaches subreports nested inside them.
            for (i = 0; i < reportSource.ReportDefinition.ReportObjects.Count; i++)
            {
                if (reportSource.ReportDefinition.ReportObjects[i].Kind == ReportObjectKind.SubreportObject)
                {
                    ReportDocument subRep = reportSource.OpenSubreport(((SubreportObject)reportSource.ReportDefinition.ReportObjects[i]).SubreportName);
                    SetDatabaseLogonInfo(subRep);
                }
            }
        }
    }	
}
