/*
 * Lists the records of the 协同办公_办理工作 table in a single-select grid and lets another frame drive
 * what is shown. Init builds four bound columns whose data fields match the aliases used by all
 * three queries. Page_Load wires the grid's handlers, checks for a logged-in user, shows every
 * record on first load, then runs any command left in Session["Event"] with its argument in
 * Session["EventArg"]. Picking a row submits that row's number to the top frame's form.
 */
using System;
using System.Data;
using CrystalDecisions; 
using CrystalDecisions.CrystalReports;
using CrystalDecisions.Shared;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;    


namespace brametra.Office.SysManage
{
	public class documentparametersetting_main_transactiondefine : System.Web.UI.Page
	{
		/// <summary>
		/// Column names; each is used as both header text and data field, so it must equal a SQL
		/// alias.
		/// </summary>
		private string[] strs;
		
		
		
		
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private void ShowDataGrid(DataTable DT)
		{   
			DataGridPro1.DataSource  = DT;
			DataGridPro1.DataBind();  
			return;
		}
		/// <summary>
		/// With no row selected, the literal {*null*} is sent as SelectionNumber. Otherwise the
		/// first cell's text, the number column, is URL-encoded and submitted.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int iSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if(iSelectedIndex == -1)
			{
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].documentparametersetting_top.action=\"documentparametersetting_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].documentparametersetting_top.submit()");
				return;
			}
			else
			{
				string driveNumber = ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[iSelectedIndex]).Cells[0].Text;
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].documentparametersetting_top.action=\"documentparametersetting_top.aspx?SelectionNumber=" + Server.UrlEncode(driveNumber) + "\";\n parent.frames[\"frame_top\"].documentparametersetting_top.submit()");
			}
		}
        /// <summary>
        /// The prerequisite column holds comma-separated record numbers. Each number is looked up
        /// on its own, and the names found replace the column text, each followed by a comma. For
        /// example, "3,5" with both found becomes "NameOf3,NameOf5,". Numbers with no matching
        /// record are dropped.
        /// </summary>
        private void ShowAll( )
        {
		string[] matter;
            DBZenberia DB =new DBZenberia();
            string strSQL="select 办理工作编号 as 编号,办理工作名称 as 工作名称,前提工作编号 as 前提工作名称,定制流程权限 as 定制流程";
		strSQL=strSQL+" from 协同办公_办理工作 order by 办理工作编号 ASC";
		DB.ExecuteSelectCommand(strSQL,"协同办公_办理工作");
		DataTable dt= DB.theDataSet.Tables["协同办公_办理工作"];
		for(int i=0;i< dt.Rows.Count;i++)
		{
			string theme=dt.Rows[i]["前提工作名称"].ToString();
			// An empty value splits into one empty element, so it still triggers a lookup.
			matter=theme.Split(new char[] {','});
			dt.Rows[i]["前提工作名称"]="";
			for(int j=0;j<=matter.GetUpperBound(0);j++)
			{
				strSQL= "select 办理工作名称 from 协同办公_办理工作 where 办理工作编号='" + matter[j].Replace("'","''") +"'";
				if(DB.ExecuteSelectCommand(strSQL,"协同办公_办理工作_办理工作名称")>0)
				{
					DataTable dt1=DB.theDataSet.Tables["协同办公_办理工作_办理工作名称"];
					dt.Rows[i]["前提工作名称"]=dt.Rows[i]["前提工作名称"]+dt1.Rows[0]["办理工作名称"].ToString() +",";
					// Empties the lookup table so a later lookup's Rows[0] is not a row left over
					// from this one.
					dt1.Clear();
				}
			}			
		}
		ShowDataGrid(dt);
        }
        /// <summary>
        /// Same as ShowAll, but keeps only records whose number, name or customisation flag
        /// contains the session argument. Quotes are doubled; % and _ in the argument still act as
        /// LIKE wildcards.
        /// </summary>
        private void ShowSearchResult( )
        {
        string[] matter;
		DBZenberia DB =new DBZenberia();
            string strSQL="select 办理工作编号 as 编号,办理工作名称 as 工作名称,前提工作编号 as 前提工作名称,定制流程权限 as 定制流程";
		strSQL=strSQL+" from 协同办公_办理工作 ";
		strSQL=strSQL+" where ( 办理工作编号 like '%" + Session["EventArg"].ToString().Replace("'","''") +"%'";
		strSQL=strSQL+" or 办理工作名称 like '%" +  Session["EventArg"].ToString().Replace("'","''") +"%'";
		strSQL=strSQL+" or 定制流程权限 like '%" +  Session["EventArg"].ToString().Replace("'","''") +"%') order by 办理工作编号 ASC";
		DB.ExecuteSelectCommand(strSQL,"协同办公_办理工作");
		DataTable dt= DB.theDataSet.Tables["协同办公_办理工作"];
		for(int i=0;i< dt.Rows.Count;i++)
		{
			string theme=dt.Rows[i]["前提工作名称"].ToString();
			matter=theme.Split(new char[] {','});
			dt.Rows[i]["前提工作名称"]="";
			for(int j=0;j<=matter.GetUpperBound(0);j++)
			{
				strSQL= "select 办理工作名称 from 协同办公_办理工作 where 办理工作编号='" + matter[j].Replace("'","''") +"'";
				if(DB.ExecuteSelectCommand(strSQL,"协同办公_办理工作_办理工作名称")>0)
				{
					DataTable dt1=DB.theDataSet.Tables["协同办公_办理工作_办理工作名称"];
					dt.Rows[i]["前提工作名称"]=dt.Rows[i]["前提工作名称"]+dt1.Rows[0]["办理工作名称"].ToString() +",";
					dt1.Clear();
				}
			}			
		}
		ShowDataGrid(dt);
		
        }
		/// <summary>
		/// Same as ShowAll, but the session argument is passed with the select command to
		/// DBUtil.ParameterizeFilter, and the result becomes the WHERE clause.
		/// </summary>
		private void ShowFilterResult( )
        {
        string[] matter;
		DBZenberia DB =new DBZenberia();
            string strSQL="select 办理工作编号 as 编号,办理工作名称 as 工作名称,前提工作编号 as 前提工作名称,定制流程权限 as 定制流程";
		strSQL=strSQL+" from 协同办公_办理工作 ";
		strSQL=strSQL+" where (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),DB.theSqlSelectCommand) ;
		strSQL=strSQL+ ") order by 办理工作编号 ASC";
		DB.ExecuteSelectCommand(strSQL,"协同办公_办理工作");
		DataTable dt= DB.theDataSet.Tables["协同办公_办理工作"];
		for(int i=0;i< dt.Rows.Count;i++)
		{
			string theme=dt.Rows[i]["前提工作名称"].ToString();
			matter=theme.Split(new char[] {','});
			dt.Rows[i]["前提工作名称"]="";
			for(int j=0;j<=matter.GetUpperBound(0);j++)
			{
				strSQL= "select 办理工作名称 from 协同办公_办理工作 where 办理工作编号='" + matter[j].Replace("'","''") +"'";
				if(DB.ExecuteSelectCommand(strSQL,"协同办公_办理工作_办理工作名称")>0)
				{
					DataTable dt1=DB.theDataSet.Tables["协同办公_办理工作_办理工作名称"];
					dt.Rows[i]["前提工作名称"]=dt.Rows[i]["前提工作名称"]+dt1.Rows[0]["办理工作名称"].ToString() +",";
					dt1.Clear();
				}
			}			
		}
		ShowDataGrid(dt);
		
        }

        /// <summary>
        /// Column 3 is the customisation flag. "0" and "1" become readable text, and any other
        /// value is left unchanged.
        /// </summary>
        private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			TableCell cell=((TableRow)e.Item).Cells[3];   //表明定制流程权限的单元格
			if (cell.Text.Trim()=="0")
			{
				cell.Text="不可定制";
			}
			if (cell.Text.Trim()=="1")
			{
				cell.Text="允许定制";
			}
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
		    // Handlers are attached on every request because the event wiring is not kept between
		    // postbacks.
		    DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);		
            DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
		    //判断用户是否已经登陆
			if(Session["uid"]==null || Session["uid"].ToString() =="")
			{
				//请重新登录
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				// Ends the response so nothing below runs for a user who is not logged in.
				Response.End();
				return;
			}
			if(!IsPostBack)
			{
					ShowAll();// 用户第一次打开该页面时，显示所有信息
			}
            //==============================================================================================
            //				响应相应事件消息
            //==============================================================================================
			if( Session["Event" ]!= null )
			{
				// This runs after the first-load ShowAll, so a pending event rebinds the grid. An
				// unrecognised event value is left in the session.
				switch(Session["Event"].ToString())
				{
                    case "ShowAll":
                        ShowAll();
                        Session["Event"]=null; //清除事件消息
                        break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null; //清除事件消息    
						break;											
					case "Filter":									
						ShowFilterResult();
						Session["Event"]=null; //清除事件消息
						break;
				}
			}
			//------------------------------------------------------------
            //当表格中有记录时，让表示序号的列的文字水平居中对齐。
            if (DataGridPro1.theDataGrid.Items.Count > 0)
            {
                // Runs after any binding in this request, so the centring applies to the rows
                // currently shown.
                for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
                {
                    ((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Style.Add("TEXT-ALIGN", "center");
                }
            }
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
			this.Init += new System.EventHandler(this.documentparametersetting_main_transactiondefine_Init);

          
              
		}
		#endregion

		/// <summary>
		/// Grid settings and columns are applied on every request, postbacks included. Only the
		/// alignment is set on the first load alone.
		/// </summary>
		private void documentparametersetting_main_transactiondefine_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}
				DataGridPro1.bAllowMultiSelection=false;//单选框
				// One width per column, in the same order as strs.
				DataGridPro1.szColumnsWidth="40,100,400,80";
				strs =new string[4];
				strs[0] ="编号";
				strs[1] ="工作名称";
				strs[2] ="前提工作名称";
				strs[3] ="定制流程";
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn boundColumnTemp = new BoundColumn();
				boundColumnTemp.HeaderText =strs[i];
				boundColumnTemp.DataField =strs[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumnTemp);//添加表格的标题
			}
		}

		
	}
}
