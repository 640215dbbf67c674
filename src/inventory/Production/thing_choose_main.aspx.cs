/*
 * Shows the joined requisition and material rows in a grid and lets the user pick an item. Init
 * creates four bound columns from short column names, then replaces strs with table-qualified
 * names for the SQL. Load checks login and on the first request stores the session where-clause in
 * ViewState and shows all rows. It then runs the action named by a Session Event left by another
 * page and clears that Event. A selection change puts the selected row's first cell in Session
 * Selection and resubmits the top frame's form. A double-click stores the same cell as thingNumber
 * and closes the window with returnValue set.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Production
{
	public class thing_choose_main : System.Web.UI.Page
	{
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// After Init these are qualified column names in grid column order; index 0 is the item
        /// number read back from Cells[0].
        /// </summary>
        protected string[] strs;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Handlers are attached on every load because event subscriptions do not persist
			// between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
            DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

            #region 显示数据
            if (!this.Page.IsPostBack)
			{
				if(Session["strWhere"]!=null)
				{
					ViewState["strWhere"]=Session["strWhere"];
				}
				else
				{
					ViewState["strWhere"]="";
				}
				ShowAll(ViewState["strWhere"].ToString());
                
            }
            #endregion
			// Each handled case sets Session Event to null so a later postback does not repeat it;
			// an unrecognised value is left as it is.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll(ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult(ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult(ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					
				}

            }
        }

		private void ShowSearchResult(string strWhere)
		{

            /*1.构造字符串，查找数据库*/
            string strSql = "Select  " + strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strs[i];
			}
				
            // With search text A1, the query becomes (col0 like '%A1%' or col1 like '%A1%' ...)
            // across all four columns, with quotes doubled.
            strSql = strSql + "  from 生产控制_限额领料,物料档案_基本档案  where 生产控制_限额领料.子项编号=物料档案_基本档案.物料编号  and ( " + strs[0] + "  like  '%" + Session["EventArg"].ToString().Replace("'", "''") + "%'  ";

			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				strSql=strSql+" or  "+strs[i]+"  like  '%"+Session["EventArg"].ToString().Replace("'","''")+"%'  ";
			}
			strSql=strSql+")";
			// The stored where-clause is ANDed in its own parentheses in all three Show methods.
			if(strWhere!="")
			{
				strSql=strSql+"  and ("+strWhere+")  ";
			}
            DBZenberia theDBZenberia = new DBZenberia();
            theDBZenberia.ExecuteSelectCommand(strSql, "生产控制_限额领料");
            DataTable dt = theDBZenberia.theDataSet.Tables["生产控制_限额领料"];

			/*2.显示到控件中*/
			ShowDataGrid(dt);



		}


		private void ShowFilterResult(string strWhere)
		{
            /*1.构造字符串，查找数据库*/
			string strSql="Select  "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strs[i];
			}
            // Created before the SQL string because ParameterizeFilter needs this object's select
            // command to build the filter text.
            DBZenberia	theDBZenberia=new DBZenberia();
            strSql = strSql + "  from  生产控制_限额领料,物料档案_基本档案 where 生产控制_限额领料.子项编号=物料档案_基本档案.物料编号  and  (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), theDBZenberia.theSqlSelectCommand) + ")";
			if(strWhere!="")
			{
				strSql=strSql+"  and ("+strWhere+")  ";
			}
            theDBZenberia.ExecuteSelectCommand(strSql, "生产控制_限额领料");
            DataTable dt = theDBZenberia.theDataSet.Tables["生产控制_限额领料"];

			/*2.显示到控件中*/
			ShowDataGrid(dt);

		}
		private void ShowAll(string strWhere)
		{
            /*1.构造字符串，查找数据库*/
            string strSql = "Select  " + strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strs[i];
			}
			
            // ShowAll uses only the join condition plus the optional stored where-clause.
            strSql += "  from  生产控制_限额领料,物料档案_基本档案 where 生产控制_限额领料.子项编号=物料档案_基本档案.物料编号   ";
			if(strWhere!="")
			{
				strSql=strSql+"  and ("+strWhere+")  ";
			}
			DBZenberia	theDBZenberia=new DBZenberia();
            theDBZenberia.ExecuteSelectCommand(strSql, "生产控制_限额领料");
            DataTable dt = theDBZenberia.theDataSet.Tables["生产控制_限额领料"];

			/*2.显示到控件中*/
			ShowDataGrid(dt);

		}

		
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			int iIndex=DataGridPro1.GetFirstSelectedItemIndex();
			// With nothing selected, Selection is cleared and the top frame is still resubmitted
			// so it sees the empty state.
			if(iIndex==-1)
			{
				Session["Selection"]=null;
                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].thing_choose_top");
				return;
			}
            // Session.Add replaces any earlier Selection; cell 0 holds the item number column.
            Session.Add("Selection", DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text); ;
            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].thing_choose_top");
		}

        private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            // Uses the first selected item rather than the double-clicked row index.
            int iIndex = DataGridPro1.GetFirstSelectedItemIndex();
            Session.Add("thingNumber", DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text);
            JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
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
            this.Init += new System.EventHandler(this.thing_choose_main_Init);
        }
        #endregion

        private void thing_choose_main_Init(object sender, System.EventArgs e)
        {
            // Single selection makes the first selected index the only one.
            DataGridPro1.bAllowMultiSelection = false;
            if (!this.Page.IsPostBack)
                DataGridPro1.Align =brametra.CustomControl.DataGridPro.GridAlign.Full;

            /*动态设计数据控件*/
            strs = new string[4];
            string[] strsname = new string[4];
            strsname[0] = "物料编号";
            strsname[1] = "物料名称";
            strsname[2] = "领料仓库";
            strsname[3] = "批次编号";

            strs[0] = "子项编号";
            strs[1] = "物料名称";
            strs[2] = "领料仓库";
            strs[3] = "批次编号";
            for (int i = 0; i <= strs.GetUpperBound(0); i++)
            {
                /*显示列*/
                BoundColumn myBoundColumn = new BoundColumn();
                myBoundColumn.HeaderText = strsname[i];
                // DataField uses short names because the result set's columns come back
                // unqualified.
                myBoundColumn.DataField = strs[i];
                DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
            }

            /*过滤筛选字符串,为了供主窗体的筛选选项表格使用*/
            strs[0] = "生产控制_限额领料.子项编号";
            strs[1] = "物料档案_基本档案.物料名称";
            strs[2] = "生产控制_限额领料.领料仓库";
            strs[3] = "生产控制_限额领料.批次编号";
        }
	
	}
}
