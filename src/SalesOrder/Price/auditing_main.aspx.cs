/*
 * Lists the quotations in 销售订单_报价主表 with 状态=1 and lets the user audit one. ShowAll expands each
 * 销售员 ID to "ID.name", adds a 状态 column and keeps the table in ViewState as "tblShowBom" for
 * search and filter requests. Selecting a row saves its quote number and submits the top frame. A
 * later request carrying Session["Auditing"] sets the quote's 状态 to 2, copies its lines into
 * 销售订单_报价合并 and reloads the list. Page_Load tests Session["strFilter"], then Session["Auditing"],
 * then Session["Event"].
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// auditing_main 的摘要说明。
	/// </summary>
	public class auditing_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Every method here shares this connection, and each use closes it before opening it
		/// again.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.DataTable dtAuditing = new DataTable();

		/// <summary>
		/// Returns the trimmed first column of the first matching row, or null when no employee has
		/// this ID. It opens and closes the shared connection itself, so it must not be called
		/// while another command is using that connection.
		/// </summary>
		private string GetNameByID(string strID)
		{
			string strName=null;
			SqlDataReader MyDataReader;
			SqlCommand cmdCommand = new SqlCommand();
			cmdCommand.Connection = this.sqlConnection1;
			
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			cmdCommand.CommandText = "select  员工姓名   from  基础信息_员工编号  where  员工编号=@ID";
			cmdCommand.Parameters.Add(new SqlParameter("@ID", strID));
			MyDataReader = cmdCommand.ExecuteReader();
			if(MyDataReader.Read())
			{
				strName = MyDataReader[0].ToString().Trim();
			}
			MyDataReader.Close();
			this.sqlConnection1.Close();
			return strName;
		}
		
		private void ShowAll()
		{
			string[] strFieldName;
			SqlDataAdapter sda= new SqlDataAdapter();
			SqlCommand cmd = new SqlCommand();
			DataSet myDataSet = new DataSet();
			sda.SelectCommand = cmd;
			cmd.Connection = this.sqlConnection1;

			strFieldName = new string[4];
			strFieldName[0] = "报价单号";
			// DATENAME returns text, so 报价日期 arrives as a string joined with '-', with the month
			// given as a name.
			strFieldName[1] = "DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期";
			strFieldName[2] = "基础信息_客户档案.客户编号+'.'+基础信息_客户档案.客户简称  as  客户信息";
			strFieldName[3] = "销售员";
	
			cmd.CommandText = "select  " + strFieldName[0];

			for(int i=1;i<=strFieldName.GetUpperBound(0);i++)
			{
				cmd.CommandText = cmd.CommandText + "," + strFieldName[i];
			}
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			// Only quotations with 状态=1 are listed. AuditingQuote sets 状态 to 2, so an audited
			// quote drops out the next time ShowAll runs.
			cmd.CommandText += "  FROM  销售订单_报价主表  INNER JOIN  基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_报价主表.客户编号  where 销售订单_报价主表.状态=1";

			sda.Fill(myDataSet);
			this.dtAuditing = myDataSet.Tables[0];
			this.sqlConnection1.Close();


			// This column is added after Fill and is for display only; every row gets "1.未审核"
			// below, matching the 状态=1 filter.
			this.dtAuditing.Columns.Add(new DataColumn("状态",typeof(string)));

			if(dtAuditing!=null && dtAuditing.Rows.Count!=0)
			{
				for(int i=0;i<dtAuditing.Rows.Count;i++)
				{
					if(dtAuditing.Rows[i]["销售员"].ToString().Trim()!="")
					{
						// This runs one query per listed row. If ID "007" has the name "N", the
						// cell becomes "007.N"; IDs with no name are left as they are.
						string tt = GetNameByID(dtAuditing.Rows[i]["销售员"].ToString().Trim());
						if(tt!=null)
						{
							dtAuditing.Rows[i]["销售员"] = dtAuditing.Rows[i]["销售员"].ToString().Trim() + "." + tt;
						}
					}

					dtAuditing.Rows[i]["状态"] = "1.未审核";
					
				}
			}
				
			
			this.DataGridPro1.DataSource = dtAuditing;
			this.DataGridPro1.DataBind();
			this.ViewState.Add("tblShowBom", dtAuditing);
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int nRowIndex = iMouseDblClickedRowIndex;
			string strQuoteID=null;
			if(nRowIndex != -1)
			{
				strQuoteID = this.DataGridPro1.theDataGrid.Items[nRowIndex].Cells[0].Text.ToString().Trim();
				// The first-cell quote number is stored under both session keys before the
				// auditing_quoteidshow.aspx dialog opens at 560 by 430.
				Session.Add("strQuoteIDMain",strQuoteID);
				Session.Add("strQuoteIDBelow",strQuoteID);
				JSUtil.OpenDialog(this,"auditing_quoteidshow.aspx",560,430);
			}
		}
		
		private void ShowSearchResult()
		{
			if(this.ViewState["tblShowBom"]==null)
				return;

			// Working on a copy keeps every row in the ViewState table for later searches and
			// filters. Session["EventArg"] is removed once it has been read.
			DataTable dtShowBomSearch = ((DataTable)this.ViewState["tblShowBom"]).Copy();
			string strToSearch=null;
			bool bIsToDelete=false;
			
			if(Session["EventArg"]!=null)
			{
				strToSearch = Session["EventArg"].ToString();
				Session.Remove("EventArg");
			}

			for(int Row=0; Row<dtShowBomSearch.Rows.Count; Row ++)
			{				
				bIsToDelete = false;

				for(int j=0; j<dtShowBomSearch.Columns.Count; j++)
				{
					if (dtShowBomSearch.Rows[Row][j].ToString().IndexOf(strToSearch) != -1) 
					{
						bIsToDelete = true;
						break;
					}
				}

				if (bIsToDelete==false)
				{
					dtShowBomSearch.Rows.RemoveAt(Row);
					// Stepping back after RemoveAt stops the row that shifts into this index from
					// being skipped.
					Row--;
				}
			}

			this.DataGridPro1.DataSource = dtShowBomSearch;
			this.DataGridPro1.DataBind();
		}

		private void ShowFilterResult()
		{
			if(this.ViewState["tblShowBom"]==null || Session["EventArg"]==null)
				return;
			DataTable dtShowBomFilter=(DataTable)this.ViewState["tblShowBom"];
			// Session["EventArg"] holds the clause built by auditing_filter_frame and is used as a
			// Select expression over the stored table's column names. A clause that does not parse
			// makes Select throw.
			DataRow[] dr = dtShowBomFilter.Select(Session["EventArg"].ToString());
			// The matched rows still belong to the stored table. A new table with the same column
			// names and types is therefore built, and each value is copied through ToString, so
			// the ViewState table stays unchanged.
			DataTable dtTemp = new DataTable();
			for (int j=0; j<dtShowBomFilter.Columns.Count; j++)
			{
				dtTemp.Columns.Add(new DataColumn(dtShowBomFilter.Columns[j].ColumnName,dtShowBomFilter.Columns[j].DataType));		
			}
			for (int i=0;i<=dr.GetUpperBound(0);i++)
			{
				System.Data.DataRow dr1 = dtTemp.NewRow();
				for(int j=0;j<dtTemp.Columns.Count; j++)
				{
					dr1[j] = dr[i][j].ToString();
				}
				dtTemp.Rows.Add(dr1);
			}

			this.DataGridPro1.DataSource = dtTemp;
			this.DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int nRowIndex = iMouseClickedRowIndex;
			string strQuoteID=null;
			if(nRowIndex != -1)
			{
				strQuoteID = this.DataGridPro1.theDataGrid.Items[nRowIndex].Cells[0].Text.ToString().Trim();
				// The choice is kept in ViewState, so it travels with this page's later postback
				// that carries Session["Auditing"].
				this.ViewState.Add("strSelectQuoteID",strQuoteID);
			}

			Session.Add("EnableAuditing","yes");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].auditing_top");
		}
			
		private int AuditingQuote(string strQuoteID)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			cmd.CommandText = "update   销售订单_报价主表   set  状态=2   where   报价单号=@QuoteID";
			cmd.Parameters.Add(new SqlParameter("@QuoteID", strQuoteID));

			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				// On failure the connection is closed, and -1 tells Page_Load to stop before
				// UniteQuote runs.
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);				
				this.sqlConnection1.Close();
				return -1;
			}

			// The select reuses cmd, so the @QuoteID parameter added for the update also serves
			// this query.
			cmd.CommandText = " select  自动编号  from  销售订单_报价主表   where  报价单号=@QuoteID";
			SqlDataReader MyDataReader;
			MyDataReader = cmd.ExecuteReader();
			if(MyDataReader.Read())
			{
				// A log entry is written only when the quote row is found after the update, using
				// the row's 自动编号 as the record value.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress, 286,MyDataReader[0].ToString(),"报价单审核成功！");
			}
			MyDataReader.Close();
			this.sqlConnection1.Close();

			return 0;
		}
		/// <summary>
		/// Copies each line of one quote, joined with its header, into 销售订单_报价合并 with one insert
		/// per line. Column names come from the result captions, and every value is passed as a
		/// trimmed string parameter.
		/// </summary>
		private void UniteQuote(string strQuoteID)
		{
			string[] strFieldName;
			SqlDataAdapter sda= new SqlDataAdapter();
			SqlCommand cmd = new SqlCommand();
			DataSet myDataSet = new DataSet();
			sda.SelectCommand = cmd;
			cmd.Connection = this.sqlConnection1;

			strFieldName = new string[11];
			strFieldName[0] = "销售订单_报价主表.客户编号  as  客户编号";
			strFieldName[1] = "物料编号";
			strFieldName[2] = "销售订单_报价主表.报价单号  as  报价单号";
			strFieldName[3] = "报价日期";
			strFieldName[4] = "货币名称";
			strFieldName[5] = "汇率";
			strFieldName[6] = "有效日期";
			strFieldName[7] = "单位";
			strFieldName[8] = "报价数量  as  数量";
			strFieldName[9] = "报价单价  as  单价";
			strFieldName[10] = "销售订单_报价子表.产品配制";
	
			cmd.CommandText = "select " + strFieldName[0] ;

			for(int i=1;i<=strFieldName.GetUpperBound(0);i++)
			{
				cmd.CommandText = cmd.CommandText + "," + strFieldName[i];
			}
			cmd.CommandText += "  FROM   销售订单_报价主表   INNER JOIN   销售订单_报价子表  ON  销售订单_报价主表.报价单号 = 销售订单_报价子表.报价单号  where  销售订单_报价主表.报价单号=@QuoteID";
			cmd.Parameters.Add(new SqlParameter("@QuoteID", strQuoteID));

			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			sda.Fill(myDataSet);
			this.sqlConnection1.Close();
			DataTable dttemp = myDataSet.Tables[0];
			if(dttemp!=null && dttemp.Rows.Count!=0)
			{
				string strField=null;
				string strValue=null;
				string strParam=null;
				SqlCommand cmd1 = new SqlCommand();
				cmd1.Connection = this.sqlConnection1;
				for(int i=0;i<dttemp.Rows.Count;i++)
				{
					strField=null;
					strValue=null;
					// Parameters are cleared for each row because the names @p0 upward are reused
					// in every insert.
					cmd1.Parameters.Clear();
					for(int j=0;j<dttemp.Columns.Count;j++)
					{
						strParam = "@p" + j;
						cmd1.Parameters.Add(new SqlParameter(strParam, dttemp.Rows[i][j].ToString().Trim()));
						// "客户编号" is the first selected column, so its branch starts both lists and
						// every later column is appended after a comma. For the eleven columns
						// this gives "客户编号,物料编号,报价单号,报价日期,货币名称,汇率,有效日期,单位,数量,单价,产品配制" against
						// "@p0" to "@p10".
						if(dttemp.Columns[j].Caption.ToString() == "客户编号")
						{
							strField=" 客户编号 ";
							strValue=strParam;
						}
						else if(dttemp.Columns[j].Caption.ToString() == "汇率")
						{
							strField=strField + "," + dttemp.Columns[j].Caption.ToString();
							strValue=strValue + "," + strParam;
						}
						else if(dttemp.Columns[j].Caption.ToString() == "数量")
						{
							strField=strField + "," + dttemp.Columns[j].Caption.ToString();
							strValue=strValue + "," + strParam;
						}
						else if(dttemp.Columns[j].Caption.ToString() == "单价")
						{
							strField=strField + "," + dttemp.Columns[j].Caption.ToString();
							strValue=strValue + "," + strParam;
						}
						else
						{
							strField=strField + "," + dttemp.Columns[j].Caption.ToString();
							strValue=strValue + "," + strParam;
						}
					}
					this.sqlConnection1.Close();
					this.sqlConnection1.Open();
					cmd1.CommandText = string.Format(" insert into  销售订单_报价合并 ({0}) values({1})",strField,strValue);
					try
					{
						cmd1.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						// An error stops the loop at the failing line. Lines inserted before it
						// stay in the table.
						JSUtil.Alert(this,  " 更新数据库出错，请重新再试！"+ex.Message);
						this.sqlConnection1.Close();
						return;
					}
				}
				this.sqlConnection1.Close();
			}

		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}	

			this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			
			if(!IsPostBack)
			{
				DataGridPro1.szColumnsWidth="120,120,150,150,80";
				ShowAll();
			}

			// The first two branches end with return, so a pending Session["Event"] is not handled
			// in the same request.
			if(Session["strFilter"] != null)
			{
				Session.Remove("strFilter");
				if(this.ViewState["tblShowBom"] != null)
				{
					System.Data.DataTable tblShowBomFilter = (DataTable)this.ViewState["tblShowBom"];
					// The listed table is handed over under "tblShowFilter" before the top frame's
					// form is submitted.
					Session.Add("tblShowFilter",tblShowBomFilter);
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].auditing_top");
				}
				return;
			}

			if(Session["Auditing"] != null)
			{
				Session.Remove("Auditing");
				if(this.ViewState["strSelectQuoteID"] != null)
				{
					// The quote is merged only after its status update succeeds. A failed update
					// leaves the selection in ViewState.
					if(AuditingQuote(this.ViewState["strSelectQuoteID"].ToString())==-1)
						return;
					UniteQuote(this.ViewState["strSelectQuoteID"].ToString());
					this.ViewState.Remove("strSelectQuoteID");
					Session.Add("EnableToolbar_false","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].auditing_top");
					this.ShowAll();
				}
				return;
			}

			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						this.ShowAll();
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"] = null;						
						break;						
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
			this.Init += new System.EventHandler(this.auditing_main_Init);

		}
		#endregion

		private void auditing_main_Init(object sender, System.EventArgs e)
		{
			string[] strFieldName;
			strFieldName = new string[5];
			strFieldName[0] = "报价单号";
			strFieldName[1] = "报价日期";
			strFieldName[2] = "客户信息";
			strFieldName[3] = "销售员";
			strFieldName[4] = "状态";
	
			System.Web.UI.WebControls.BoundColumn myBoundColumn;
			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;
			// The five names match the result columns of ShowAll, including the aliases 报价日期 and
			// 客户信息 and the added 状态 column.
			for(int i=0;i<=strFieldName.GetUpperBound(0);i++)
			{
				myBoundColumn = new System.Web.UI.WebControls.BoundColumn();
				myBoundColumn.HeaderText = strFieldName[i];
				myBoundColumn.DataField = strFieldName[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}
	}
}
