/*
 * Lists rows from two joined tables in a custom grid and reacts to events that other frames post
 * through session keys. On a first request, the Init handler resets and seeds the session field
 * lists, and then adds one bound column per shown field. Page_Load then binds the full list. On
 * postbacks the session "Event" value picks the show-all, search, filter, print or output step,
 * and the handled event is cleared. Each query method opens the shared connection, streams a
 * reader into the grid and closes both.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// mantype 的摘要说明。
	/// </summary>
	public class mantype_main : System.Web.UI.Page
	{
		//连接字符串
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		//显示DataGrid
		private	void	ShowDataGrid(System.Data.SqlClient.SqlDataReader	dreader)
		{
			// Binding straight from a reader needs it to stay open until DataBind returns, so
			// callers close the reader and connection only afterwards.
			DataGridPro1.DataSource       = dreader;
			DataGridPro1.DataBind();
		}

		//显示查询结果
		private void ShowAll()
		{
			// Only the presence of the session list is checked; the selected columns below are
			// fixed whatever the list holds.
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			
			SqlCommand dcmd = new SqlCommand();
			// The third entry joins the code and the linked name with a comma, so code "01" and
			// name "X" show as "01,X".
			string[] ShowFields={ "生产控制_生产类型.类型编号 as  类型编号 ",
									 "生产控制_生产类型.类型名称 as  类型名称",
									 " 生产控制_生产类型.收发类型+','+ 仓储库存_收发类型.类型名称   as  收发类型",
									 "默认值"};

			dcmd.CommandText  = "select "+ShowFields[0];
			// GetUpperBound(0) is 3 for these four entries, so the loop appends entries 1 to 3
			// after the first, each preceded by a comma.
			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				dcmd.CommandText  = dcmd.CommandText+ ","+ShowFields[i];
			}
			dcmd.CommandText  = dcmd.CommandText + "  from 生产控制_生产类型  ,仓储库存_收发类型  where  生产控制_生产类型.收发类型=仓储库存_收发类型.类型编号";
			if(Session["OrderField"]!=null)
			{
				// The session order text is appended as it stands, so it must be a valid ORDER BY
				// expression over the selected columns.
				dcmd.CommandText += " order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			dcmd.Connection	= sqlConnection1;
			SqlDataReader dreader = dcmd.ExecuteReader();

			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		//显示搜索结果
		private void	ShowSearchResult()
		{
			SqlCommand dcmd = new SqlCommand();
			SqlDataReader dreader=null;
			dcmd.Connection = sqlConnection1;
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			string[] ShowFields={ "生产控制_生产类型.类型编号 as  类型编号 ",
									 "生产控制_生产类型.类型名称 as  类型名称",
									 "生产控制_生产类型.收发类型+','+ 仓储库存_收发类型.类型名称   as  收发类型 ",
									 "默认值"};
			dcmd.CommandText  = "select "+ShowFields[0];
			int i;
			for(i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				dcmd.CommandText  = dcmd.CommandText+ ","+ShowFields[i];
			}
			dcmd.CommandText  = dcmd.CommandText + " from  生产控制_生产类型  ,仓储库存_收发类型  where  生产控制_生产类型.收发类型=仓储库存_收发类型.类型编号  ";

			// These repeat the select expressions without aliases, because SQL Server cannot
			// reference select-list aliases in a WHERE clause.
			string[] SchFields={ " 生产控制_生产类型.类型编号 ",
									" 生产控制_生产类型.类型名称 ",
									" 生产控制_生产类型.收发类型 + ','+ 仓储库存_收发类型.类型名称  ",
									"  默认值 "};
			// The parentheses keep the OR terms grouped, so the join condition still applies to
			// every match. The result is "AND ( f0 like @EventArg or f1 like ... )".
			dcmd.CommandText  = dcmd.CommandText + " AND ( "+SchFields[0] +" like @EventArg ";
			for(i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				dcmd.CommandText  = dcmd.CommandText +" or "+ SchFields[i]+" like @EventArg ";
			}
			dcmd.CommandText  = dcmd.CommandText+")";
			// One parameter serves all four LIKE tests. Wrapping it in % makes "ab" match any
			// value containing "ab". Session["EventArg"] must be set, or ToString throws here.
			dcmd.Parameters.Add("@EventArg",SqlDbType.NVarChar).Value = "%"+Session["EventArg"].ToString()+"%";
			if(Session["OrderField"]!=null)
			{
				dcmd.CommandText += " order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			dreader		= dcmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		//显示筛选结果
		private	void ShowFilterResult()
		{
			SqlCommand dcmd = new SqlCommand();
			dcmd.Connection	= sqlConnection1;
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			string[] ShowFields={ "生产控制_生产类型.类型编号 as  类型编号 ",
									 "生产控制_生产类型.类型名称 as  类型名称",
									 "生产控制_生产类型.收发类型+','+ 仓储库存_收发类型.类型名称   as  收发类型 ",
									 "默认值"};

			dcmd.CommandText  = "select "+ShowFields[0];
			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				dcmd.CommandText  = dcmd.CommandText+ ","+ShowFields[i];
			}
			dcmd.CommandText  = dcmd.CommandText + " from   生产控制_生产类型  ,仓储库存_收发类型  where  生产控制_生产类型.收发类型=仓储库存_收发类型.类型编号  ";
			// The session filter text and the command go to DBUtil, and its returned condition is
			// wrapped in parentheses and ANDed onto the join.
			dcmd.CommandText  = dcmd.CommandText +"and ("+ DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),dcmd)+")";
			if(Session["OrderField"]!=null)
			{
				dcmd.CommandText += " order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			SqlDataReader dreader;
			// A filter condition the server rejects throws at ExecuteReader. The catch shows an
			// alert and returns without binding.
			try
			{
				dreader =	dcmd.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		//输出
		private	void Output()
		{
			// The grid's source table is kept in session under dtOutputSrc, and a script is then
			// written that opens Frame.aspx in a modal dialog with Output.aspx as its source.
			System.Data.DataTable dt=DataGridPro1.GenSourceTable();
			dt.TableName = "生产控制_生产类型";
			Session["dtOutputSrc"]=dt;

			string tmp="<script language=javascript>";
			tmp=tmp+"window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx"+"\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			tmp=tmp+"</script>";
			Response.Write(tmp);
		}
		//打印
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{		
			string printstr="<script language=javascript>";

			DataGridColumn col;
			int count=theDataGrid.Columns.Count;
			string[] colInfos=new string[count];
			int index=0;
			
			// Only visible columns get an entry, and index counts them. With 4 columns of which 3
			// are visible, Join uses slots 0 to 2 and skips the empty fourth slot.
			for(int i=0;i<count;i++)
			{
				col=theDataGrid.Columns[i];
				if(col.Visible)
				{
					colInfos[index++]="\"<col colKey='"+col.HeaderText+"' colWidth='"+100+"' colSelect='block'/>\"";
				}
			}
			
			string ssss=String.Join("+",colInfos,0,index);
			// The joined pieces form a JavaScript string concatenation, giving every visible
			// column a fixed width of 100.
			printstr=printstr+"SetColWidth="+ssss+";"+"\n";

			printstr=printstr+"title1=\"生产控制_生产类型\";\n";

			printstr=printstr+"Print(\"生产控制_生产类型\");";
			printstr=printstr+"</script>";
			
			// The startup script runs after the form's elements exist, and the "_print" key keeps
			// it from being registered twice in one request.
			RegisterStartupScript("_print",printstr);
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int		i=DataGridPro1.GetFirstSelectedItemIndex();
			// An index of -1 means nothing is selected. The old selection key is removed so the
			// top frame sees none, and that frame is still submitted.
			if(i==-1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].mantype_top");
				return;
			}
			// j is the position of the key column. Selected rows are walked until -1, so keys "A"
			// and "C" give "A,C".
			int j=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			string SelectedKeys=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text;
			i=DataGridPro1.GetNextSelectedItemIndex();
			while(i!=-1)
			{
				SelectedKeys+=","+((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text;
				i=DataGridPro1.GetNextSelectedItemIndex();
			}
			Session.Add("DataGridSelection",SelectedKeys);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].mantype_top");
		}

		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs  e)
		{
			// Any cell whose text is "true" or "false", in any letter case, is replaced by a
			// disabled checkbox showing that value.
			foreach(TableCell cell in ((TableRow)e.Item).Cells)
			{
				if(cell.Text.ToLower()=="true")
				{
					cell.Text="<input type=checkbox checked style=\" WIDTH: 50px; \" disabled>";
				}
				if(cell.Text.ToLower()=="false")
				{
					cell.Text="<input type=checkbox  style=\" WIDTH: 50px; \" disabled>";
				}
			}
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.End stops the request after the redirect, so no grid code runs for a user
			// without a uid.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}



			// 在此处放置用户代码以初始化页面
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// Delegate wiring does not survive postbacks, so both handlers are attached on every
			// request. This happens before the binding below, so ItemDataBound fires during it.
			DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,39);
				ShowAll();
			}
			else
			{
				if(Session["Event"]!=null)
				{
					// Each handled case clears Event so a later postback does not repeat it.
					// Unknown values fall to default and stay set.
					switch(Session["Event"].ToString())
					{
						case "ShowAll":
							ShowAll();
							Session["Event"]=null;
							break;
						case "Search":
							ShowSearchResult();
							Session["Event"]=null;
							break;
						case "Filter":
							ShowFilterResult();
							Session["Event"]=null;
							break;
						case "Print":
							Session["Event"]=null;
							Print(DataGridPro1.theDataGrid);
							break;
						case "Output":
							Output();
							Session["Event"]=null;
							break;
						default:
							break;
					}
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
			// The Init handler is added in InitializeComponent before base.OnInit raises Init, so
			// mantype_main_Init runs on this request.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "mantype_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.mantype_main_Init);

		}
		#endregion


		/// <summary>
		/// Columns are rebuilt on every request so the grid has them before postback data is
		/// processed. Only a first request resets the session lists.
		/// </summary>
		private void mantype_main_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				string[] AllFields = 
					{
						"类型编号",
						"类型名称",
						"收发类型",
						"默认值"
					}; 
					
				Session.Add("AllFields",AllFields);
				Session.Add("ShowFields",AllFields);
				// The key field is the first listed field, the one the selection handler reads its
				// keys from.
				Session.Add("KeyField",AllFields[0]);
				Session.Add("NoOrderFields","");
				
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			Session["Copy"]=null;
			string[] ShowFields=(string[])Session["ShowFields"];
			// Without a shown-field list, no columns are added and the grid stays empty.
			if(ShowFields==null)
			{
				return;
			}
			for(int i=0;i<=ShowFields.GetUpperBound(0);i++)
			{
				BoundColumn NewCol = new BoundColumn();
				NewCol.HeaderText = ShowFields[i];
				// The header and data field both use the field name, which matches the aliases in
				// the select lists above.
				NewCol.DataField=ShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(NewCol);
			}
		}

	}
}
