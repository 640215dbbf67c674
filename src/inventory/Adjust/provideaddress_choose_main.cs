/*
 * Lists supplier addresses from 基础信息_供应商地址 in a single-select grid inside a picker window, while a
 * companion toolbar frame controls the listing through session values. Init builds one bound
 * column for each name in strs, so those names serve as both the headers and the selected fields.
 * On the first request Page_Load copies the restricting clause from Session["strWhere"] into
 * ViewState and loads the rows. On each later load it runs whichever listing Session["Event"] asks
 * for (show all, search or filter) and then clears the flag. Selecting a row hands its first cell
 * to the toolbar frame through Session["Selection"]; double-clicking puts it in
 * Session["thingNumber"] and closes the window.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using CrystalDecisions.ReportSource;


namespace brametra.inventory.Adjust
{
	/// <summary>
	///provideaddress_choose_main 的摘要说明。
	/// </summary>
	public class provideaddress_choose_main : System.Web.UI.Page
	{
		#region 服务器控件声明

        protected brametra.CustomControl.DataGridPro DataGridPro1;

		#endregion

		#region 页面事件方法

		private void Page_Load(object sender, System.EventArgs e)
		{
            // A request without a logged-in user id is sent to the login page, and End stops the
            // rest of the page from running.
            if ((Session["uid"] == null)||(Session["uid"].ToString()==""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }

            // The handlers are attached on every load, postbacks included, because each request
            // gets a new page instance and handlers added in code do not carry over.
            DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

            if (! Page.IsPostBack)
            {
                // The base clause is captured only on the first request, so every later listing in
                // this page uses that same restriction even if the session value changes.
                if (Session["strWhere"]!=null)
                {
                    this.ViewState["strWhere"]=Session["strWhere"];
                }
                else
                {
                    this.ViewState["strWhere"]="";
                }
                ShowAll(this.ViewState["strWhere"].ToString());
            }
            // The toolbar frame sets Session["Event"] before resubmitting this frame. Each handled
            // case clears it so the same action does not repeat on the next postback; an
            // unrecognised value is left in place.
            if (Session["Event"]!=null)
            {
                switch (Session["Event"].ToString())
                {
                    case "ShowAll":
                        ShowAll(this.ViewState["strWhere"].ToString());
                        Session["Event"]=null;
                        break;
                    case "Search":
                        ShowSearchResult(this.ViewState["strWhere"].ToString());
                        Session["Event"]=null;
                        break;
                    case "Filter":
                        ShowFilterResult(this.ViewState["strWhere"].ToString());
                        Session["Event"]=null;
                        break;
                }
            }
		}
        //==================================================================
        #region 数据显示

        private void ShowSearchResult(string strID)
        {
            // Builds "Select 地址编号,地址" from strs, then matches the search text against every listed
            // column with LIKE joined by OR. For example, text ab'c gives "( 地址编号 like '%ab''c%'
            // or 地址 like '%ab''c%' )".
            string sql="Select  " + strs[0] ;

            for (int i=1;i<=strs.GetUpperBound(0);i++)
            {
                sql=sql +","+strs[i];
            }

            // Single quotes are doubled so the text stays inside the SQL string literal.
            string searchText=Session["EventArg"].ToString().Replace("'","''");

            sql=sql +" "+ " from 基础信息_供应商地址 where  ( "+strs[0]+"  like  '%"+searchText+"%'  ";

            for (int i=1;i<=strs.GetUpperBound(0);i++)
            {
                sql=sql+" or  "+strs[i] +"  like  '%"+searchText+"%'  " ;
            }

            sql=sql+")";

            // The base clause is ANDed after the parenthesised OR group, so it limits every match
            // rather than only the last column's.
            if (strID!="")
            {
                sql=sql +"  and  "+strID;
            }
            
            DBZenberia dbh = new DBZenberia();

            dbh.ExecuteSelectCommand(sql,"基础信息_供应商地址");
            ShowDataGrid(dbh.theDataSet.Tables["基础信息_供应商地址"]);
        }
        private void ShowFilterResult(string strID)
        {
            // Uses the same column list as the search, but the whole condition comes from
            // Session["EventArg"].
            string sql="Select  " + strs[0];

            for (int i=1;i<=strs.GetUpperBound(0);i++)
            {
                sql=sql +","+strs[i];
            }
            
            // The condition is wrapped in parentheses so that the ANDed base clause applies to all
            // of it.
            sql=sql + "  from  基础信息_供应商地址 where  (" + Session["EventArg"].ToString()+")" ;

            if (strID!="")
            {
                sql=sql +"  and  "+strID;
            }

            DBZenberia dbh = new DBZenberia();
            dbh.ExecuteSelectCommand(sql,"基础信息_供应商地址");
            ShowDataGrid(dbh.theDataSet.Tables["基础信息_供应商地址"]);
        }
        private void ShowAll(string strID)
        {
            // With an empty base clause no WHERE is added, so every row of the table is listed.
            string sql="Select  " + strs[0];

            for (int i=1;i<=strs.GetUpperBound(0);i++)
            {
                sql=sql +","+strs[i];
            }

            sql=sql+"  from  基础信息_供应商地址   ";

            if (strID !="")
            {
                sql=sql+"   where  "+strID;
            } 

            DBZenberia dbh = new DBZenberia();
            // The table is read back under the same name it was loaded under, since the DataSet is
            // looked up by that key.
            dbh.ExecuteSelectCommand(sql,"基础信息_供应商地址");
            ShowDataGrid(dbh.theDataSet.Tables["基础信息_供应商地址"]);
        }

        private void ShowDataGrid(DataTable DT)
        {
            // The grid's columns come from Init, so the table must hold fields with the same names
            // as strs.
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }
        #endregion
        //==================================================================
        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
        {
            // -1 means no row is selected. Cells[0] holds 地址编号 because it is the first column
            // added in Init.
            int index = DataGridPro1.GetFirstSelectedItemIndex();
            if (index != -1)
            {
                Session.Add("Selection",((TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[0].Text);
                // In both cases the toolbar frame is resubmitted so it can enable or disable its
                // confirm button from Session["Selection"].
                JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].provideaddress_choose_top");
            }
            else
            {
                Session["Selection"]=null;
                JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].provideaddress_choose_top");   
            }   
        }
        private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,
            int iMouseDblClickedRowIndex,
            int iMouseDblClickedColumnIndex)
        {
            // The row is taken from the current selection, not from iMouseDblClickedRowIndex.
            int index = DataGridPro1.GetFirstSelectedItemIndex();
            Session.Add("thingNumber",((TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[0].Text);
            // The dialog's return value is set to "SubmitForm" before closing, and the chosen
            // number stays in Session["thingNumber"] for the calling page.
            JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
            JSUtil.CloseWindow(this);
        }

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.provideaddress_choose_main_Init);

		}
		#endregion

        /// <summary>
        /// Column names shared by Init, which builds the grid columns, and the Show methods, which
        /// select the same fields; the array is rebuilt on every request.
        /// </summary>
        protected string[] strs;
        #region 数据初始化

        private void provideaddress_choose_main_Init(object sender, System.EventArgs e)
        {

            #region 绑定表头
            DataGridPro1.bAllowMultiSelection=false;
            // Widths are given in column order: 80 for 地址编号 and 120 for 地址.
            DataGridPro1.szColumnsWidth="80,120";
            if (!Page.IsPostBack)
            {
                DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
            }
            // Order matters: index 0 becomes the first grid column, which the selection handlers
            // read back as the address number.
            strs = new string[2];
            strs[0] = "地址编号";          
            strs[1] = "地址";                 
                
            // Each name becomes both the header text and the data field of a bound column, in
            // array order.
            for  (int i=0;i<=strs.GetUpperBound(0);i++) 
            {
                BoundColumn col=new BoundColumn();
                col.HeaderText=strs[i];
                col.DataField=strs[i];
                DataGridPro1.theDataGrid.Columns.Add(col);
            }            
            #endregion
        }

        #endregion
				#endregion
	}
}
