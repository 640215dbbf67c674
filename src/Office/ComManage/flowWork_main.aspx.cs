/*
 * Shows the current user's workflow steps in a grid, deletes a chosen record's workflow rows, and
 * passes a selected row's details to the top frame. Session["Event"] selects a reload, a filter,
 * or a full list. A strNumber query value, built by the selection handler, triggers the deletion.
 * ViewState["DTable"] keeps the bound table so the selection handler can read the record, flow and
 * card numbers that have no grid column. Init wires that handler and adds six bound columns, whose
 * order fixes the cell indexes used elsewhere.
 */
namespace brametra.Office.ComManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;

	public class flowWork_main : System.Web.UI.Page
	{				
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the last queried table; it is also copied to ViewState because fields do not
		/// survive a postback.
		/// </summary>
		protected System.Data.DataTable DTable;
		
		private void Page_Load(object sender, System.EventArgs e)
		{		
			if(!IsPostBack)
			{
				TableInit();
			}
			// ReInit and Filter remove the key, but ShowAll leaves it, so ShowAll repeats on every
			// load until something else clears it.
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ReInit":
						Session.Remove("Event");
						TableInit();
						// After reloading, the script submits the flowWork_main form in
						// frame_main.
						JSUtil.SubmitForm(this,"parent.frames['frame_main'].flowWork_main");
						break;
					case "Filter":
						Session.Remove("Event");
						// A Filter event without an argument only removes the event key.
						if(Session["EventArg"] == null)
							break;
						filter_Table();						
						Session.Remove("EventArg");
						break;
					case "ShowAll":
						TableInit();
						break;
				}
			}

			if(Request.QueryString["strNumber"]!=null)
			{				
				// The list holds six cell texts followed by the record, flow and card numbers,
				// each ending with a comma. For example, "a,b,c,d,e,f,R,P,K," splits into ten
				// entries, with the last one empty and str[6] equal to "R".
				string[] str=Request.QueryString["strNumber"].Split(',');
				// Drops strNumber from the form's action, so the next post does not delete again.
				JSUtil.ExecuteBlock(this,"window.document.flowWork_main.action=\"flowWork_main.aspx?\";");				
				DelectRows(str);
				TableInit();
				JSUtil.SubmitForm(this,"parent.frames['frame_main'].flowWork_main");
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
            this.Init += new System.EventHandler(this.flowWork_main_Init);

		}
		#endregion

		/// <summary>
		/// Uses only str[6]. It deletes nothing unless the session user owns a step of that record,
		/// and in that case it returns silently. Deletes run from the step table, then the print
		/// summary, then the flow summary. Each statement completes on its own, so an error part
		/// way leaves the earlier deletes in place and shows the exception message.
		/// </summary>
		private void DelectRows(string[] str)
		{
			SqlCommand cmd=new SqlCommand();						
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();
			try
			{
				// Added once and reused by all four statements set on this command.
				cmd.Parameters.Add("@RecordId", SqlDbType.NVarChar).Value = str[6];
				cmd.Parameters.Add("@Uid", SqlDbType.NVarChar).Value = Session["uid"].ToString();
				cmd.CommandText = " select count(*) from 协同办公_流程步骤 where 文件记录编号=@RecordId and 用户帐号=@Uid ";
				if(Convert.ToInt32(cmd.ExecuteScalar())==0)
				{
					sqlConnection1.Close();
					return;
				}
				cmd.CommandText = " delete from  协同办公_流程步骤 where  文件记录编号=@RecordId  ";	 			 
				cmd.ExecuteNonQuery();				
				cmd.CommandText = " delete from 协同办公_打印汇总 where  文件记录编号=@RecordId ";	 
				cmd.ExecuteNonQuery();
                cmd.CommandText = " delete from  协同办公_流程汇总";	 			 
				cmd.CommandText = cmd.CommandText + " where  文件记录编号=@RecordId   ";	 			 
				cmd.ExecuteNonQuery();				
			}
			catch(System.Exception ex)
			{
				JSUtil.Alert(this,ex.Message.ToString());
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();	
		}

		/// <summary>
		/// Same columns and joins as TableInit, but the status restriction is replaced by the
		/// session filter, which is parameterized against DBZenberia's select command. ViewState is
		/// updated only when rows come back. An empty result goes through DataGridShow1, which
		/// skips the attachment loop and leaves the previous table in ViewState.
		/// </summary>
		private void filter_Table()
		{
            string strSQL = " select 协同办公_流程名称.流程名称, 协同办公_流程名称.流程类型 , 协同办公_流程名称.有附件否 , ";
            strSQL += " 协同办公_流程汇总.文件记录名称 ,协同办公_流程步骤.步骤编号 , 流程状态  , 协同办公_流程汇总.文件记录编号  ,  协同办公_流程名称.流程编号 ,   协同办公_流程名称.流程卡号    ";
            strSQL += "from 协同办公_流程汇总,   协同办公_流程名称 ,  协同办公_流程步骤 ";
            strSQL += " where 协同办公_流程汇总.流程编号=协同办公_流程名称.流程编号  and ";
            strSQL += " 协同办公_流程汇总.文件记录编号=协同办公_流程步骤.文件记录编号   and ";
            strSQL = strSQL + " 协同办公_流程步骤.用户帐号='" + Session["uid"].ToString() + "'   ";
			DBZenberia db=new DBZenberia();
            strSQL = strSQL + "and   ( " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), db.theSqlSelectCommand) + " )  ";
			strSQL += " order by 协同办公_流程汇总.文件记录编号  ,  协同办公_流程步骤.步骤编号  ";		
			db.ExecuteSelectCommand(strSQL,"流程汇总_流程步骤");
			DTable=db.theDataSet.Tables["流程汇总_流程步骤"];
			if(DTable.Rows.Count>0)
			{				
				ViewState["DTable"]=DTable;
				DataGridShow(DTable);				
			}
			else
                DataGridShow1(DTable);
		}

		/// <summary>
		/// Keeps the user's steps in the three listed 流程状态 values and orders them by record number,
		/// then step number, so the steps of one record sit together.
		/// </summary>
		private void TableInit()
		{
            string strSQL = " select 协同办公_流程名称.流程名称, 协同办公_流程名称.流程类型 , 协同办公_流程名称.有附件否 , ";
            strSQL += " 协同办公_流程汇总.文件记录名称 ,协同办公_流程步骤.步骤编号 , 流程状态  , 协同办公_流程汇总.文件记录编号  ,  协同办公_流程名称.流程编号 ,   协同办公_流程名称.流程卡号    ";
            strSQL += "from 协同办公_流程汇总,   协同办公_流程名称 ,  协同办公_流程步骤 ";
            strSQL += " where 协同办公_流程汇总.流程编号=协同办公_流程名称.流程编号  and ";
            strSQL += " 协同办公_流程汇总.文件记录编号=协同办公_流程步骤.文件记录编号   and ";
            strSQL = strSQL + " 协同办公_流程步骤.用户帐号='" + Session["uid"].ToString() + "'  and  ";
            strSQL += " (协同办公_流程步骤.流程状态='未接收' or 协同办公_流程步骤.流程状态='已接收'or 协同办公_流程步骤.流程状态='已办结/转交')";
			strSQL += " order by 协同办公_流程汇总.文件记录编号  ,  协同办公_流程步骤.步骤编号  ";			
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSQL,"流程汇总_流程步骤");
			DTable=db.theDataSet.Tables["流程汇总_流程步骤"];
			ViewState["DTable"]=DTable;
			DataGridShow(DTable);							
		}

		/// <summary>
		/// Cell 2 is the 有附件否 column: "1" becomes "有" and anything else "无". The loop reads the
		/// DTable field rather than DT; both refer to the same table at each call site.
		/// </summary>
		private void DataGridShow(DataTable DT)
		{				
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
			for(int i = 0; i < DT.Rows.Count; i++)
			{
				if(DTable.Rows[i]["有附件否"].ToString() == "1")
				{							
					DataGridPro1.theDataGrid.Items[i].Cells[2].Text="有";
				}
				else
				{
					DataGridPro1.theDataGrid.Items[i].Cells[2].Text="无";
				}
			}			
		}

		private void DataGridShow1(DataTable DT)
		{				
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();			
		}

		/// <summary>
		/// Reads only the first selected item; with nothing selected it removes
		/// Session["DataGridSelection"] and returns.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string str12="";
			int  i=0;
			int  f=0;			
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");
				return;
			}
			if(f==0)
			{
				i=DataGridPro1.GetFirstSelectedItemIndex();
				f=f+1;
			}
			else
				i=DataGridPro1.GetNextSelectedItemIndex();
			if(i>=0)
			{

				// Both branches append the trimmed cell text plus a comma for every grid column.
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					if(j==1 || j==2)
						str12 =  str12  + DataGridPro1.theDataGrid.Items[i].Cells[j].Text.Trim() +  "," ;
					else 
						str12 =  str12  + DataGridPro1.theDataGrid.Items[i].Cells[j].Text.Trim() +  "," ;
				}
				// Row i of the saved table is taken to match grid item i.
				DTable = (DataTable)ViewState["DTable"];
				str12 = str12  + DTable.Rows[i]["文件记录编号"].ToString() + "," + DTable.Rows[i]["流程编号"].ToString() +  "," + DTable.Rows[i]["流程卡号"].ToString()+ "," ;
				// The list is URL-encoded and loaded into frame_top as flowWork_top.aspx's
				// strNumber.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].location=\"flowWork_top.aspx?strNumber="+ Server.UrlEncode(str12)+"\"");
			}			
		}

        /// <summary>
        /// Column order here sets Cells[2] for 有附件否 and the six-entry offset that places the record
        /// number at str[6].
        /// </summary>
        private void flowWork_main_Init(object sender, System.EventArgs e)
        {

            this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            string[] str;
            str = new string[6];

            str[0] = "流程名称";
            str[1] = "流程类型";
            str[2] = "有附件否";
            str[3] = "文件记录名称";
            str[4] = "步骤编号";
            str[5] = "流程状态";

            for (int i = 0; i < str.Length; i++)
            {
                System.Web.UI.WebControls.BoundColumn Column = new System.Web.UI.WebControls.BoundColumn();
                Column.HeaderText = str[i];
                Column.DataField = str[i];
                this.DataGridPro1.theDataGrid.Columns.Add(Column);
            }
        }
    }
}
