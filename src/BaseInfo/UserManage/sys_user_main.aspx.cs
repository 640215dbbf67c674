/*
 * Lists user accounts joined with their post names in a DataGridPro grid and reacts to events that
 * other frames leave in Session. The Init handler seeds the session column settings on the first
 * request and re-creates bound columns from Session["ShowFields"] on every request. Load shows all
 * users at first. On postbacks it runs the action named in Session["Event"]: show all, search,
 * filter, print or output. It then clears the key so each action runs once. The show methods build
 * the same select list from ShowFields, add their own WHERE and ORDER BY, and bind a live reader
 * to the grid. Selection changes publish the selected key values to Session for the top frame.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Data.SqlClient;

namespace brametra.BaseInfo.UserManage
{
	public class sys_user_main : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlCommand cmdAllUsers;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Binding reads the reader through, so callers close it and the connection only after this
		/// returns.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			//显示字段
			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			// Works on a copy because the Session array is shared with AllFields and is used by
			// Init for column names; replacing 岗位编号 in place would corrupt them.
			string[] ShowFields = new string[((string[])Session["ShowFields"]).GetUpperBound(0)+1];
			((string[])Session["ShowFields"]).CopyTo(ShowFields,0);
			for(int i=0;i<=ShowFields.GetUpperBound(0);i++)
			{
				if(ShowFields[i] == "岗位编号")
				{
					// The alias keeps the result column named 岗位编号 so it still matches the bound
					// column's DataField. Example: {"用户帐号","岗位编号"} gives select
					// 用户帐号,基础信息_用户口令.岗位编号 +','+ 基础信息_岗位编号.岗位名称 as 岗位编号 from the join.
					ShowFields[i] = "基础信息_用户口令.岗位编号 +','+ 基础信息_岗位编号.岗位名称 as 岗位编号";
				}
			}
			SqlCommand mySqlCommand = new SqlCommand();
			// The first field is written without a comma and the rest are prefixed with one; this
			// requires at least one field, or indexing [0] throws.
			mySqlCommand.CommandText = "select "+ShowFields[0];
			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				mySqlCommand.CommandText += "," + ShowFields[i];
			}
			mySqlCommand.CommandText += " from 基础信息_用户口令 INNER JOIN 基础信息_岗位编号 ON 基础信息_用户口令.岗位编号 = 基础信息_岗位编号.岗位编号 ";
			if(Session["OrderField"] != null)
			{
				// OrderField is appended as stored, so it must be valid SQL for this join.
				mySqlCommand.CommandText += " order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			mySqlCommand.Connection=sqlConnection1;
			SqlDataReader  dreader =mySqlCommand.ExecuteReader();

			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}



		private void ShowSearchResult()
		{
			SqlCommand mySqlCommand = new SqlCommand();
			mySqlCommand.Connection=sqlConnection1;
			//显示字段
			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			SqlDataReader dreader;
			string SearchWhere;
			string[] ShowFields = new string[((string[])Session["ShowFields"]).GetUpperBound(0)+1];
			((string[])Session["ShowFields"]).CopyTo(ShowFields,0);
			for(int i=0;i<=ShowFields.GetUpperBound(0);i++)
			{
				if(ShowFields[i] == "岗位编号")
				{
					ShowFields[i] = "基础信息_用户口令.岗位编号 +','+ 基础信息_岗位编号.岗位名称 as 岗位编号";
				}
			}
			mySqlCommand.CommandText = "select "+ShowFields[0];
			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				mySqlCommand.CommandText += "," + ShowFields[i];
			}
			mySqlCommand.CommandText += " from 基础信息_用户口令 INNER JOIN 基础信息_岗位编号 ON 基础信息_用户口令.岗位编号 = 基础信息_岗位编号.岗位编号 ";
			// The search text is placed in five LIKE patterns ORed together over account,
			// password, post number, post name and remark. Example: ab gives LIKE '%ab%' in each.
			// Session["EventArg"] must be set, or ToString throws.
			SearchWhere = string.Format("WHERE (基础信息_用户口令.用户帐号 LIKE '%{0}%') ",Session["EventArg"].ToString());
			SearchWhere +=string.Format("OR (基础信息_用户口令.用户口令 LIKE '%{0}%') ",Session["EventArg"].ToString());
			SearchWhere +=string.Format("OR (基础信息_用户口令.岗位编号 LIKE '%{0}%') ",Session["EventArg"].ToString());
			SearchWhere +=string.Format("OR (基础信息_岗位编号.岗位名称 LIKE '%{0}%') ",Session["EventArg"].ToString());
			SearchWhere +=string.Format("OR (基础信息_用户口令.备注 LIKE '%{0}%') ",Session["EventArg"].ToString());
			mySqlCommand.CommandText += SearchWhere;
			if(Session["OrderField"] != null)
			{
				mySqlCommand.CommandText += " order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			dreader=mySqlCommand.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{
			SqlDataReader sqlDataReader;
			SqlCommand mySqlCommand = new SqlCommand();
			mySqlCommand.Connection=sqlConnection1;
			//显示字段
			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] ShowFields = new string[((string[])Session["ShowFields"]).GetUpperBound(0)+1];
			((string[])Session["ShowFields"]).CopyTo(ShowFields,0);
			for(int i=0;i<=ShowFields.GetUpperBound(0);i++)
			{
				if(ShowFields[i] == "岗位编号")
				{
					ShowFields[i] = "基础信息_用户口令.岗位编号 +','+ 基础信息_岗位编号.岗位名称 as 岗位编号";
				}
			}
			mySqlCommand.CommandText = "select "+ShowFields[0];
			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				mySqlCommand.CommandText += "," + ShowFields[i];
			}
			mySqlCommand.CommandText += " from 基础信息_用户口令 INNER JOIN 基础信息_岗位编号 ON 基础信息_用户口令.岗位编号 = 基础信息_岗位编号.岗位编号 ";
			// The filter text built by the filter frame is passed with this command to
			// DBUtil.ParameterizeFilter, and the returned condition follows WHERE.
			mySqlCommand.CommandText += "WHERE " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),mySqlCommand);
			if(Session["OrderField"] != null)
			{
				mySqlCommand.CommandText += " order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			try
			{
				sqlDataReader=mySqlCommand.ExecuteReader();
			}
			catch
			{
				// On failure the grid is not rebound and keeps whatever it showed before.
				JSUtil.Alert(this,"筛选字符串格式错误！");
				Session["FilterClause"] = null;
				sqlConnection1.Close();
				return ;
			}
			// FilterClause is cleared on both paths so it never outlives one filter attempt.
			Session["FilterClause"] = null;
			ShowDataGrid(sqlDataReader);
			sqlDataReader.Close();
			sqlConnection1.Close();
		}
		private void Output()
		{
			// The grid's current source table is passed through Session to Output.aspx, which the
			// modal dialog opens inside Frame.aspx.
			DataTable dtOutputSrc = DataGridPro1.GenSourceTable();
			//设置表名
			dtOutputSrc.TableName="基础信息_用户口令";
			Session["dtOutputSrc"] = dtOutputSrc;
			String ClientScript = "<script language=javascript>";
			ClientScript += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300px;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			ClientScript += "</script>";
			// Written straight into the response, so the dialog opens as the page loads in the
			// browser.
			Response.Write(ClientScript);
		}
		private void Print(DataGrid theDataGrid)
		{  
			String ClientScript = "<script language=javascript>";
			DataGridColumn dgc;
			// Sized for all columns but filled only for visible ones; Join takes just the first
			// count entries. Example: visible headers A and B give SetColWidth="<col colKey='A'
			// .../>"+"<col colKey='B' .../>".
			string[] col = new string[theDataGrid.Columns.Count];
			int i, count = 0;
			for ( i = 0; i < theDataGrid.Columns.Count; i++)
			{
				dgc = theDataGrid.Columns[i];
				if(dgc.Visible)
					col[count++] = "\"<col colKey='" + dgc.HeaderText + "' colWidth='100' colSelect='block'/>\"";
			}
			string names = String.Join("+",col,0,count);
			ClientScript +="SetColWidth=" + names +";\n";
			ClientScript +="title1=\""+"基础信息_用户口令"+"\";\n";
			ClientScript +="Print(\""+"基础信息_用户口令"+"\");";;ClientScript += "</script>";
			// The "_print" key registers the startup script once per request.
			this.RegisterStartupScript("_print", ClientScript);
		}
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[]arr_bSelection, int iMouseClickedRowIndex)
		{
			// With nothing selected, the stale selection is removed and the top frame is still
			// submitted so it sees the empty state.
			if(DataGridPro1.SelectedItemCount == 0)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].sys_user_top");
				return;
			}
			//构建选择字符串数组
			string[] arr_strSelectionString = new string[DataGridPro1.SelectedItemCount];
        
			int iIndex, iNextIndex;
			// Finds the key column by the name stored in Session["KeyField"], which Init sets to
			// the first show field.
			int iKeyFieldPos = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());

			// The first index comes from GetFirstSelectedItemIndex and each later one from
			// GetNextSelectedItemIndex, one call per remaining slot, so the array holds exactly
			// SelectedItemCount key values in that order.
			iIndex = DataGridPro1.GetFirstSelectedItemIndex();
			arr_strSelectionString[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iIndex].Cells[iKeyFieldPos]);
			for(iIndex =1; iIndex <= arr_strSelectionString.GetUpperBound(0); iIndex++)
			{
				iNextIndex = DataGridPro1.GetNextSelectedItemIndex();
				arr_strSelectionString[iIndex] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iNextIndex].Cells[iKeyFieldPos]);
			}
			Session.Add("DataGridSelection",arr_strSelectionString);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].sys_user_top");
		}
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Every cell whose text is true or false in any case becomes 开 or 关, not just cells in
			// the 开关 column.
			foreach(TableCell tc in e.Item.Cells)
            {
                // 一个一个的去匹配
                if (tc.Text.ToLower() == "true")
                {
                    tc.Text = "开";
                }
                if (tc.Text.ToLower() == "false")
                {
                    tc.Text = "关";
                }
            }
		}

		#region 页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置使用代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			//绑定选择改变事件
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			//绑定DataGrid绑定项发生的事件
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);      
			// Both handlers are attached on every load because handlers added at run time are not
			// kept between requests.
			if(! IsPostBack )
			{
				//确定datagrid数据源
				ShowAll();
				// The grid is filled on the first request only; postbacks redraw it only when an
				// event is pending.
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,4);
			}
			else
			{
				// Each case clears Event so a later ordinary postback does not repeat the action;
				// Print clears it before building its script.
				if(Session["Event"] != null)
				{
					switch(Session["Event"].ToString())
					{
						case "ShowAll":
							ShowAll();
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
						case "Print":
							Session["Event"] = null;
							Print(DataGridPro1.theDataGrid);
							break;
						case "Output":
							Output();
							Session["Event"] = null;
							break;

					}
				}
			}
		}
		#endregion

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
			this.cmdAllUsers = new System.Data.SqlClient.SqlCommand();
			this.cmdAllUsers.CommandText = "SELECT 基础信息_用户口令.用户帐号, 基础信息_用户口令.用户口令, 基础信息_用户口令.岗位编号 + ',' + 基础信息_岗位编号.岗位名称 AS 岗位编号, 基础信息_用户口令.开关, 基础信息_用户口令.备注 FROM 基础信息_用户口令 INNER JOIN 基础信息_岗位编号 ON 基础信息_用户口令.岗位编号 = 基础信息_岗位编号.岗位编号";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.sys_user_main_Init);

		}
		#endregion

		/// <summary>
		/// Runs during Init, before Load and view-state restoration, so the dynamic columns exist
		/// on every request before the grid is bound.
		/// </summary>
		private void sys_user_main_Init(object sender, System.EventArgs e)
		{
			//动态创建列 

			BoundColumn newCol;
			//设置页面时设置的一些信息
			if(! IsPostBack)
			{
				//设置DataGrid的KeyField属性
				Session.Remove("DataGridSelection");
				// The first request removes every list-related session key so settings from an
				// earlier visit do not carry over.
				Session.Remove("ShowAllUsers");
				Session.Remove("SearchString");        
				Session.Remove("FilterClause");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("OrderField");
				Session.Remove("KeyField");
				Session.Remove("NoOrderFields");

				string[] ShowFields = new string[5];
				ShowFields[0] = "用户帐号";
				ShowFields[1] = "用户口令";
				ShowFields[2] = "岗位编号";
				ShowFields[3] = "开关";
				ShowFields[4] = "备注";
					
				Session.Add("AllFields",ShowFields);
				// AllFields and ShowFields hold the same array instance.
				Session.Add("ShowFields",ShowFields);
				Session.Add("KeyField",ShowFields[0]);
				Session.Add("NoOrderFields","{*备注*}");
				
				this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			//创建列
			string[] columns;
			// Columns are rebuilt on every request from ShowFields, so the grid's columns follow
			// whatever that session array holds.
			columns = (string[])Session["ShowFields"];
			for(int i=0;i<=columns.GetUpperBound(0);i++)
			{
				newCol = new BoundColumn();
				newCol.HeaderText = columns[i];
				// Header and data field use the same name; the select aliases rely on this to
				// match results to columns.
				newCol.DataField = columns[i];
				this.DataGridPro1.theDataGrid.Columns.Add(newCol); 
			}
		}


	}
}
