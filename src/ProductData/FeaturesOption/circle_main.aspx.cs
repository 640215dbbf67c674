/*
 * Finds options that can be reached from one start option through both '1' and '0' relations, and
 * shows the '1' edges into such options as errors in a grid. For each start option, a
 * breadth-first walk over '0' relations fills strNo_Relative. A walk over '1' relations then fills
 * strAnd_Relative and DataTable_And, and Check_Relative turns every '1' edge landing on an option
 * in both lists into a DataTable_Error row. Start options come from all '1' relations (Start_End)
 * or from a code range held in session (Check), which is measured by the encoding rule. Page_Load
 * dispatches on Session["Event"] to check, show, search, filter, print or export.
 */
using System;
using System.Data;
using System.Web; 
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Data.SqlClient;

namespace brametra.ProductData.FeaturesOption
{
	public class circle_main : System.Web.UI.Page
	{
		/// <summary>
		/// All three connections use the same configured connection string. sqlConnection1 carries
		/// the relation, numbering and rule queries and is opened and closed around each reader;
		/// sqlConnection3 carries the name lookups in Check_Relative.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private SqlConnection sqlConnection2 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private SqlConnection sqlConnection3 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Static, so it is shared by every instance of this page across all requests and sessions.
		/// </summary>
		private static ArrayList arrFilterID = new ArrayList();
		/// <summary>
		/// These are the queue heads for the '0' and '1' walks. They start at 1 because index 0 of
		/// each list holds the start option.
		/// </summary>
		private int iNo = 1,iAnd = 1;

		/// <summary>
		/// Also serves as the queue of the '1' walk: the start option comes first, then each
		/// reached option once, in discovery order.
		/// </summary>
		private ArrayList strAnd_Relative = new ArrayList();		//存储选中节点（AND）的全部关联节点
		private DataTable DataTable_And = new DataTable();			//选择“或”关系的记录集
		private ArrayList strNo_Relative = new ArrayList();			//存储选中节点（NO）的全部关联节点
		private DataTable DataTable_No = new DataTable();			//选择“不选”关系的记录集
		/// <summary>
		/// Collects conflict rows across all start options of one request and is not cleared
		/// between starts.
		/// </summary>
		private DataTable DataTable_Error = new DataTable();		//“循环互斥”关系的记录集	

		//保存编码体系
		protected int[][] arrEncodeRule;

		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		/// <summary>
		/// Stays null until a start list is built; Start_End treats null as nothing to check.
		/// </summary>
		private string[] strNeed_Node;		//存储选项“节点”
		private DataRow dr_And;
		private DataRow dr_No;
		private DataRow dr_Error;
		
		#region 确定确定性节点，存储到变量（strNeed_Node[]数组中）
		/// <summary>
		/// Collects the distinct 选中选项 values of rows with 选项关系 '1' into strNeed_Node, in first-seen
		/// order. With no such rows it returns and leaves strNeed_Node null. i_Need_Node counts
		/// only the values appended after the first one, so rows A,B,A give 1 and an array
		/// ["A","B"].
		/// </summary>
		private void Get_And_Node()
		{			
			int i_Need_Node = 0;			
			string str_Need_Node = null;
			string strNoNeedNode = null;
			
			SqlCommand nodeCommand = new SqlCommand();			
			nodeCommand.Connection = sqlConnection1;
			nodeCommand.CommandText = "select  选中选项  from  特征选项_选项关系  where  选项关系='1'";
			sqlConnection1.Open();
			SqlDataReader dr_Node = nodeCommand.ExecuteReader();
			while(dr_Node.Read())
			{
				if(strNoNeedNode == null)
				{
					// Seeds the list with the first value so the scan below has a comma to stop
					// at; that value then matches itself and is not appended twice.
					strNoNeedNode = dr_Node[0].ToString().Trim() + ",";
				}
				
				// Scans the comma list built so far. At the final comma the row is appended unless
				// the list already holds it, so rows A,B,A give "A,B,".
				for(int k = 0; k < strNoNeedNode.Length; ++k)
				{
					if(strNoNeedNode[k] != ',')
					{
						str_Need_Node = str_Need_Node + strNoNeedNode[k].ToString().Trim();
					}
					else
					{
						if((("," + strNoNeedNode).IndexOf("," + dr_Node[0].ToString().Trim() + ",") < 0) && (k >= strNoNeedNode.Length -1) )
						{							
							strNoNeedNode = strNoNeedNode + dr_Node[0].ToString().Trim() + ",";
							i_Need_Node++;
							str_Need_Node = null;
						}
						str_Need_Node = null;
					}
				}
			}
			if(strNoNeedNode == null)
			{
				return;
			}

			// Allocates one slot for the first value plus each appended one. The loop then splits
			// the list again, storing the trimmed text gathered before each comma.
			strNeed_Node = new string[i_Need_Node + 1];
			str_Need_Node = null;
			int j = 0;
			for(int i = 0;i < strNoNeedNode.Length;i++)
			{
				if(strNoNeedNode[i] != ',')
				{
					str_Need_Node= str_Need_Node + strNoNeedNode[i].ToString().Trim();
				}
				else
				{					
					strNeed_Node[j] = str_Need_Node.Trim();
					j ++;
					str_Need_Node = null;
				}
			}
			dr_Node.Close();
			sqlConnection1.Close();
		}
		#endregion

		#region 递归，确定“或”的关系，同时记录下“互斥”关系...循环（见第2个虚线）
		/// <summary>
		/// Runs once the '1' walk of a start option is finished. Each DataTable_And row whose 相关选项
		/// is an option present in both walk lists becomes an error row. The row holds both ends as
		/// "number，name", a relation label and a reason text.
		/// </summary>
		private void Check_Relative()
		{			
			// Because the list is static, this reset and the appends below are visible to every
			// request; it restarts at "0" for each start option.
			arrFilterID.Clear();
			arrFilterID.Add("0");

			//断开与原分配的内存空间联系，然后再连接到新的内存空间
			strNo_Relative.TrimToSize();
			strAnd_Relative.TrimToSize();

			for(int i = 0;i < strAnd_Relative.Count;i++)
			{
				// Contains compares whole strings, and the walk lists store 相关选项 untrimmed, so
				// values must match exactly.
				if(strNo_Relative.Contains(strAnd_Relative[i].ToString()))
				{string str = strAnd_Relative[i].ToString();
					for(int j = 0;j < DataTable_And.Rows.Count;j++)
					{
						// Every '1' edge landing on the shared option yields its own row, so an
						// option reached by two edges gives two error rows.
						if(DataTable_And.Rows[j][1].ToString() == (strAnd_Relative[i].ToString()))
						{
							dr_Error = DataTable_Error.NewRow();

							#region 
							SqlCommand showrelativenode = new SqlCommand();
							showrelativenode.Connection = sqlConnection3;
							showrelativenode.CommandText = "select 选项名称  from  特征选项_选项编号  where  选项编号=@optionNo";
							// The same command is reused for the second lookup, which only changes
							// this parameter's value, so the parameter is added just once.
							showrelativenode.Parameters.AddWithValue("@optionNo", DataTable_And.Rows[j][0].ToString());
							sqlConnection3.Open();
							SqlDataReader dr_relativenodeast = showrelativenode.ExecuteReader();
							// If a number has no name row, that column stays DBNull and nothing is
							// added to arrFilterID, but the error row is still added.
							if(dr_relativenodeast.Read())
							{								
								dr_Error[0] = DataTable_And.Rows[j][0].ToString() + "，"  + dr_relativenodeast[0].ToString(); 
								arrFilterID.Add(DataTable_And.Rows[j][0].ToString().Trim());
							}
							dr_relativenodeast.Close();
							sqlConnection3.Close();

							showrelativenode.CommandText = "select 选项名称  from  特征选项_选项编号  where  选项编号=@optionNo";
							showrelativenode.Parameters["@optionNo"].Value = DataTable_And.Rows[j][1].ToString();
							sqlConnection3.Open();
							dr_relativenodeast = showrelativenode.ExecuteReader();
							if(dr_relativenodeast.Read())
							{								
								dr_Error[1] = DataTable_And.Rows[j][1].ToString() + "，" + dr_relativenodeast[0].ToString();
								arrFilterID.Add(DataTable_And.Rows[j][1].ToString().Trim());
							}
							dr_relativenodeast.Close();
							sqlConnection3.Close();
							#endregion

							dr_Error[2] = "必选";
							dr_Error[3] = "出现循环互斥，此关系不合乎逻辑，应为“不选”或“可选”。\n请从“选项关系定义”中修改此关系！";
							DataTable_Error.Rows.Add(dr_Error);
						}						
					}
				}
			}
		}
		#endregion

		#region 建立“或”的关系，隐性的获取“不选”的关系
		/// <summary>
		/// Walks '1' relations breadth-first, using strAnd_Relative as the queue and iAnd as its
		/// head. Each call stores the edges leaving strGetAnd in DataTable_And, appends unseen
		/// targets, then recurses on the next queued option. When the head passes the end,
		/// Check_Relative runs once. Example: edges A→B, A→C and B→C give the queue [A,B,C]; the
		/// calls expand A, B and C, then 3 ≥ 3 ends the walk. The recursion depth equals the number
		/// of options reached.
		/// </summary>
		private void Establish_And_Graph(string strGetAnd)
		{			
			SqlCommand selectgraph = new SqlCommand();
			selectgraph.Connection = sqlConnection1;            
			selectgraph.CommandText = "select  选中选项,相关选项,选项关系  from  特征选项_选项关系  where  选中选项=@selected  and  选项关系='1'";
			selectgraph.Parameters.AddWithValue("@selected", strGetAnd);
			sqlConnection1.Open();			
			SqlDataReader dr = selectgraph.ExecuteReader();
			while(dr.Read())
			{
				dr_And = DataTable_And.NewRow();				
				dr_And[0] = dr[0].ToString();
				dr_And[1] = dr[1].ToString();
				dr_And[2] = dr[2].ToString();

				DataTable_And.Rows.Add(dr_And);
				// The start option is queued only with its first edge. A start with no '1' edges
				// leaves the queue empty, so 1 ≥ 0 goes straight to Check_Relative, which then
				// finds nothing.
				if((strAnd_Relative.Count == 0))
				{
					strAnd_Relative.Add(strGetAnd);
					strAnd_Relative.Add(dr[1].ToString());
				}
				else
				{                   
					// Repeated targets stay out of the queue, so cycles end, but their edge rows
					// are still kept in DataTable_And for Check_Relative.
					if(!(strAnd_Relative.Contains(dr[1].ToString())))
					{
						strAnd_Relative.Add(dr[1].ToString());
					}
				}
			}
			// Closed before recursing because the next call reopens sqlConnection1, and opening an
			// already open SqlConnection throws.
			dr.Close();			
			sqlConnection1.Close();

			if(iAnd >= strAnd_Relative.Count)
			{
				Check_Relative();
				return;
			}
			Establish_And_Graph(strAnd_Relative[iAnd++].ToString());
		}
		#endregion

		#region 建立“不选”的关系
		/// <summary>
		/// Walks '0' relations the same way into DataTable_No and strNo_Relative, with iNo as the
		/// queue head, and calls nothing at the end. It returns as soon as an expanded option has
		/// no '0' rows, so options queued after it are not expanded. A start with no '0' rows
		/// leaves the list empty, and no conflict can be found for that start.
		/// </summary>
		private void Establish_No_Graph(string strGetNo)
		{			
			bool flag = false;
			SqlCommand selectgraph = new SqlCommand();
			selectgraph.Connection = sqlConnection1;			
			selectgraph.CommandText = "select  选中选项,相关选项,选项关系  from  特征选项_选项关系  where  选中选项=@selected  and  选项关系='0'";
			selectgraph.Parameters.AddWithValue("@selected", strGetNo);
			sqlConnection1.Open();			
			SqlDataReader dr = selectgraph.ExecuteReader();			
			while(dr.Read())
			{
				flag = true;
				dr_No = DataTable_No.NewRow();
				dr_No[0] = dr[0].ToString();
				dr_No[1] = dr[1].ToString();
				dr_No[2] = dr[2].ToString();

				DataTable_No.Rows.Add(dr_No);
				if((strNo_Relative.Count == 0))
				{
					strNo_Relative.Add(strGetNo);
					strNo_Relative.Add(dr[1].ToString());
				}
				else
				{
					if(!(strNo_Relative.Contains(dr[1].ToString())))
					{
						strNo_Relative.Add(dr[1].ToString());
					}
				}
			}           
			dr.Close();
			sqlConnection1.Close();
			if(!(flag))
			{
				flag = false;
				return;
			}
			if(iNo >= strNo_Relative.Count)
			{
				return;
			}                       
			Establish_No_Graph(strNo_Relative[iNo++].ToString());					       
		}
		#endregion
		#region 建立两个关系的逻辑判断
		/// <summary>
		/// Checks every option that has a '1' relation. A page object is created per request, so
		/// the columns are added here once, and Check adds its own only on paths that skip this
		/// method; adding a same-named column twice throws. The '0' walk must run before the '1'
		/// walk, because Check_Relative reads strNo_Relative.
		/// </summary>
		private void Start_End()
		{
			Get_And_Node();
			DataTable_No.Columns.Add(new DataColumn("选中选项",typeof(string)));
			DataTable_No.Columns.Add(new DataColumn("相关选项",typeof(string)));
			DataTable_No.Columns.Add(new DataColumn("选项关系",typeof(string)));

			DataTable_And.Columns.Add(new DataColumn("选中选项",typeof(string)));
			DataTable_And.Columns.Add(new DataColumn("相关选项",typeof(string)));
			DataTable_And.Columns.Add(new DataColumn("选项关系",typeof(string)));

			DataTable_Error.Columns.Add(new DataColumn("选中选项",typeof(string)));
			DataTable_Error.Columns.Add(new DataColumn("相关选项",typeof(string)));
			DataTable_Error.Columns.Add(new DataColumn("选项关系",typeof(string)));
			DataTable_Error.Columns.Add(new DataColumn("错误原因",typeof(string)));

			// The empty error table is bound only so its columns show, and because the grid then
			// has no items, the alert fires.
			if(this.strNeed_Node == null)
			{
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
				DataGridPro1.bAllowSelection = false;
				DataGridPro1.bAutoGenerateColumns = true;
				DataGridPro1.DataSource = DataTable_Error;
				DataGridPro1.DataBind();
				if(DataGridPro1.theDataGrid.Items.Count == 0)
				{
					JSUtil.Alert(this,"在您检查的范围内没有“循环互斥”关系发生。");
				}
				return;
			}

			for(int i = 0;i < this.strNeed_Node.Length;i++)
			{
				// Clearing both edge tables checks each start only against its own walks, while
				// DataTable_Error keeps the rows of all starts.
				iNo = 1;
				
				DataTable_No.Clear();
				Establish_No_Graph(this.strNeed_Node[i]);

				iAnd = 1;
				DataTable_And.Clear();
				Establish_And_Graph(this.strNeed_Node[i]);

				//记录下“或”关系的所有节点后，清空集合中数据，一遍成为“不选”集合节点
				strNo_Relative.Clear();
				strNo_Relative.TrimToSize();
				strAnd_Relative.Clear();
				strAnd_Relative.TrimToSize();
			}
			// Saved to ViewState for ShowFilterResult on later postbacks and to Session under
			// "tb_Filter"; only this path saves the table.
			this.ViewState.Add("tb_Filter_Error",DataTable_Error);
			Session.Add("tb_Filter",DataTable_Error);
			
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.bAutoGenerateColumns = true;
			DataGridPro1.DataSource = DataTable_Error;
			DataGridPro1.DataBind();						
		}
		#endregion 
		#region  查找功能的实现
		/// <summary>
		/// Keeps the current grid rows in which Session["EventArg"] occurs in any of the first
		/// three cells, copies all four cells and rebinds. Rows come from the grid's items, not
		/// from the database. An empty search text keeps every row, since IndexOf of an empty
		/// string returns 0.
		/// </summary>
		private void ShowSearchResult()
		{
			DataTable searchresult = new DataTable();
			DataRow dr_res = null;
			searchresult.Columns.Add(new DataColumn("选中选项",typeof(string)));
			searchresult.Columns.Add(new DataColumn("相关选项",typeof(string)));
			searchresult.Columns.Add(new DataColumn("选项关系",typeof(string)));
			searchresult.Columns.Add(new DataColumn("错误原因",typeof(string)));

			for(int m = 0;m < this.DataGridPro1.theDataGrid.Items.Count;m++)
			{
				int i = ((TableRow)DataGridPro1.theDataGrid.Items[m]).Cells[0].Text.ToString().Trim().IndexOf(Session["EventArg"].ToString(),0);
				int j = ((TableRow)DataGridPro1.theDataGrid.Items[m]).Cells[1].Text.ToString().Trim().IndexOf(Session["EventArg"].ToString(),0);
				int k = ((TableRow)DataGridPro1.theDataGrid.Items[m]).Cells[2].Text.ToString().Trim().IndexOf(Session["EventArg"].ToString(),0);
				// Cell 3, the reason text, is copied but not searched.
				if(i >= 0 || j >= 0 || k >= 0)
				{
					dr_res = searchresult.NewRow();
					dr_res[0] = ((TableRow)DataGridPro1.theDataGrid.Items[m]).Cells[0].Text.ToString();
					dr_res[1] = ((TableRow)DataGridPro1.theDataGrid.Items[m]).Cells[1].Text.ToString();
					dr_res[2] = ((TableRow)DataGridPro1.theDataGrid.Items[m]).Cells[2].Text.ToString();
					dr_res[3] = ((TableRow)DataGridPro1.theDataGrid.Items[m]).Cells[3].Text.ToString();						
					searchresult.Rows.Add(dr_res);					
				}
			}
			
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.bAutoGenerateColumns = true;
			DataGridPro1.DataSource = searchresult;
			DataGridPro1.DataBind();	
		}
		#endregion
		#region  输出功能的实现
		/// <summary>
		/// Puts the grid's data, rebuilt by GenSourceTable, into Session["dtOutputSrc"]. It then
		/// writes a script that opens Frame.aspx with Output.aspx as a modal dialog. Response.Write
		/// puts the script ahead of the page's rendered markup.
		/// </summary>
		private void Output()
		{
			DataTable dt = DataGridPro1.GenSourceTable();
			dt.TableName = "特征选项_选项关系";
			Session["dtOutputSrc"] = dt;

			//javascript的调用函数
			string jscript = "<script language=javascript>";
			jscript += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle=" + 
				Server.UrlEncode("数据输出")	+ "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			jscript += "</script>";
			Response.Write(jscript);
		}
		#endregion	
		#region  打印前添加函数体
		/// <summary>
		/// Builds a startup script that sets SetColWidth to a JavaScript "+" concatenation of one
		/// quoted col element per column, keyed by caption with width 100. It then sets title1 and
		/// calls Print in the browser. The four-column error table yields four joined elements. The
		/// "_print" key registers the block once per render.
		/// </summary>
		private void Print(DataTable theDataTable)
		{			
			int columnCount = theDataTable.Columns.Count;						
			string jscript = "<script language=javascript>";										
			DataColumn dc;
			String[] s = new String[theDataTable.Columns.Count];
			int i1 = 0;

			for(int i = 0;i < theDataTable.Columns.Count;i++)
			{
				dc = theDataTable.Columns[i];	
				s[i1++] = "\"<col colKey='" + dc.Caption + "' colWidth='100' colSelect='block'/>\"";
			}
			String t = String.Join("+",s,0,i1);
			jscript += "SetColWidth=" + t + ";\n";
			jscript += "title1=\"特征选项_选项关系\";\n";						
			jscript += "Print(\"特征选项_选项关系\");";
			jscript += "</script>";			
			RegisterStartupScript("_print", jscript);
		}
		#endregion
		#region 过滤功能的实现
		/// <summary>
		/// Uses Session["EventArg"] as a DataTable.Select filter expression on the table Start_End
		/// saved in ViewState, and binds copies of the matching rows. Without a saved table it
		/// returns, and the grid keeps its contents. A malformed expression makes Select throw.
		/// </summary>
		private void ShowFilterResult()
		{
			if(ViewState["tb_Filter_Error"] == null)
			{
				return;
			}
			DataRow dr_filter;
			DataTable filterresult = new DataTable();
			filterresult.Columns.Add(new DataColumn("选中选项",typeof(string)));
			filterresult.Columns.Add(new DataColumn("相关选项",typeof(string)));
			filterresult.Columns.Add(new DataColumn("选项关系",typeof(string)));
			filterresult.Columns.Add(new DataColumn("错误原因",typeof(string)));			
			DataRow[] dr_filter1 = ((DataTable)ViewState["tb_Filter_Error"]).Select((Session["EventArg"].ToString().Trim()));
			for(int k = 0;k < dr_filter1.Length;k++)
			{
				dr_filter = filterresult.NewRow();
				dr_filter[0] = dr_filter1[k][0];
				dr_filter[1] = dr_filter1[k][1];
				dr_filter[2] = dr_filter1[k][2];
				dr_filter[3] = dr_filter1[k][3];
				filterresult.Rows.Add(dr_filter);
			}

			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAutoGenerateColumns = true;
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.DataSource = filterresult;
			DataGridPro1.DataBind();	
		}

		#endregion	

		#region Page_Load页面加载事件
		/// <summary>
		/// Sends requests without a session uid to the login page; Response.Redirect ends the
		/// request, so nothing below runs for them.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false ;
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{	
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();		
			}

			// Held through the whole dispatch, so other requests that lock application state wait
			// while a check or walk runs.
			Application.Lock();
			
			if(!IsPostBack)
			{				
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,354);
				Session.Remove("DataGridSelection");				
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
			}

			// The action comes from Session["Event"]. Each known case clears it so a later load
			// does not repeat the action; unknown values stay in place. "Print" runs Start_End
			// first so DataTable_Error has its columns in this request.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Check":
						Check();
						Session["Event"] = null;
						break;
					case "ShowAll":
						Start_End();
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
					case "Print":
						Start_End();
						Session["Event"] = null;
						this.Print(this.DataTable_Error);			
						break;
					case "Output":
						Output();
						Session["Event"] = null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"] = null;
						break;
				}
			}
			Application.UnLock();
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
			this.ID = "circle_main" ;
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region Check方法
		/// <summary>
		/// Runs the check for an option-number range held in Session["Tb1_ID"] and
		/// Session["Tb2_ID"]. With both missing it falls back to Start_End. One bound alone, a
		/// bound shorter than the first code level, or a left bound sorting after the right one
		/// each alert. They then set Session["Deltxt"] and submit the top frame's circle_top form.
		/// </summary>
		private void Check()
		{
			string strLeft_ID = null,strRight_ID = null;
			//判断左右文本框，是否不为空
			if(Session["Tb1_ID"] != null && Session["Tb2_ID"] != null)
			{
				strLeft_ID = Session["Tb1_ID"].ToString();
				strRight_ID = Session["Tb2_ID"].ToString();
			}
			//左右文本框都为空
			else if( Session["Tb1_ID"] == null && Session["Tb2_ID"] == null)
			{
				this.Start_End();
				Session.Remove("Tb1_ID");
				Session.Remove("Tb2_ID");
				return;
			}
			//左右文本框有一个不为空
			else
			{
				JSUtil.Alert(this,"查询范围可以为空，但不能一个为空，\n另一个不为空。请双击文本框重新确定查询范围！！");
				Session.Remove("Tb1_ID");
				Session.Remove("Tb2_ID");
				Session.Add("Deltxt","ok");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].circle_top");
				return;
			}			

			// arrEncodeRule[1][0] is the first level's length; row 1 exists only when the rule
			// setting has at least one character.
			GetEncodeRule_FLBH();
			if(Session["Tb1_ID"].ToString().Length < arrEncodeRule[1][0] || Session["Tb2_ID"].ToString().Length < arrEncodeRule[1][0])
			{
				JSUtil.Alert(this,"此查询范围不正确，请双击文本框选择。");

				Session.Remove("Tb1_ID");
				Session.Remove("Tb2_ID");				
				Session.Add("Deltxt","ok");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].circle_top");
				return;
			}    
			
			// string.Compare orders by the current culture, not ordinally; equal bounds pass.
			int compareresult = string.Compare(strLeft_ID,strRight_ID);
            if(compareresult > 0)
			{
				JSUtil.Alert(this,"查询范围出错，请双击文本框重新确定查询范围！！");
				Session.Remove("Tb1_ID");
				Session.Remove("Tb2_ID");
				Session.Add("Deltxt","ok");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].circle_top");
				return;
			}
			
			int i_Need_Node = 0;
			string str_Need_Node = null;
			string strNeedNode = null;

			GetEncodeRule_FLBH();
			// Example: with a first level of length 2, the bounds "0103" and "0205" become "01"
			// and "02", and the loop below keeps two-character numbers from "01" to "02"
			// inclusive.
			strLeft_ID = strLeft_ID.Substring(0,arrEncodeRule[1][0]);
			strRight_ID = strRight_ID.Substring(0,arrEncodeRule[1][0]);

			ArrayList IDnumber = new ArrayList();			
			SqlCommand gettempcommand = new SqlCommand ();
			gettempcommand.CommandText = "SELECT 选项编号 FROM 特征选项_选项编号";
			gettempcommand.Connection = sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader gettempreader = gettempcommand.ExecuteReader();
			while (gettempreader.Read())
			{
				if((gettempreader[0].ToString().Trim().Length == arrEncodeRule[1][0])
					&&(string.Compare(gettempreader[0].ToString().Trim(),strLeft_ID) >= 0 && string.Compare(gettempreader[0].ToString().Trim(),strRight_ID) <= 0))
				{
					IDnumber.Add(gettempreader[0].ToString().Trim());
				}
			}	
			gettempreader.Close();
			sqlConnection1.Close();
			int k = IDnumber.Count;
            // Each kept number becomes a parameterized LIKE prefix, ORed together. Example:
            // ["01","02"] gives "(选中选项 like @id0 or 选中选项 like @id1 )" with the values "01%" and
            // "02%".
            if(k != 0)
			{
				SqlCommand getIDcommand = new SqlCommand();
				getIDcommand.Connection = sqlConnection1;				
				getIDcommand.CommandText = "select  选中选项  from  特征选项_选项关系  where  选项关系='1' and  (选中选项 like  @id0";
				getIDcommand.Parameters.AddWithValue("@id0", IDnumber[0].ToString().Trim() + "%");
				for(int j = 1;j < k;j++)
				{
					getIDcommand.CommandText = getIDcommand.CommandText + " or 选中选项 like @id" + j + " ";
					getIDcommand.Parameters.AddWithValue("@id" + j, IDnumber[j].ToString().Trim() + "%");
				}
				getIDcommand.CommandText = getIDcommand.CommandText + ")";
				sqlConnection1.Open();
				SqlDataReader gettemprder = getIDcommand.ExecuteReader();
				while (gettemprder.Read())
				{				
					// Uses the same comma-list collection as Get_And_Node, so each option is kept once.
					if(strNeedNode == null)
					{
						strNeedNode = gettemprder[0].ToString().Trim() + ",";
					}
				
					for(int j = 0; j < strNeedNode.Length; j++)
					{
						if(strNeedNode[j] != ',')
						{
							str_Need_Node += strNeedNode[j].ToString().Trim();
						}
						else
						{
							if((("," + strNeedNode).IndexOf("," + gettemprder[0].ToString().Trim() + ",") < 0) && (j >= strNeedNode.Length -1) )
							{							
								strNeedNode = strNeedNode + gettemprder[0].ToString().Trim() + ",";
								i_Need_Node++;
								str_Need_Node = null;
							}
							str_Need_Node = null;
						}
					}
				}
				// When no option in range has a '1' relation, nothing is bound and the grid keeps
				// its previous contents.
				if(strNeedNode == null)
				{
					Session.Remove("Tb1_ID");
					Session.Remove("Tb2_ID");
					return;
				}

				strNeed_Node = new string[i_Need_Node + 1];
				str_Need_Node = null;
				int m = 0;
				for(int l = 0;l < strNeedNode.Length;l++)
				{
					if(strNeedNode[l] != ',')
					{
						str_Need_Node = str_Need_Node + strNeedNode[l].ToString().Trim();
					}
					else
					{					
						strNeed_Node[m] = str_Need_Node.Trim();
						m ++;
						str_Need_Node = null;
					}
				}
				gettemprder.Close();
				sqlConnection1.Close();
			
				// Columns are added here because this path never reaches Start_End. The walks
				// match Start_End's, but the result is not saved, so ShowFilterResult cannot see
				// it.
				DataTable_No.Columns.Add(new DataColumn("选中选项",typeof(string)));
				DataTable_No.Columns.Add(new DataColumn("相关选项",typeof(string)));
				DataTable_No.Columns.Add(new DataColumn("选项关系",typeof(string)));

				DataTable_And.Columns.Add(new DataColumn("选中选项",typeof(string)));
				DataTable_And.Columns.Add(new DataColumn("相关选项",typeof(string)));
				DataTable_And.Columns.Add(new DataColumn("选项关系",typeof(string)));

				DataTable_Error.Columns.Add(new DataColumn("选中选项",typeof(string)));
				DataTable_Error.Columns.Add(new DataColumn("相关选项",typeof(string)));
				DataTable_Error.Columns.Add(new DataColumn("选项关系",typeof(string)));
				DataTable_Error.Columns.Add(new DataColumn("错误原因",typeof(string)));
				
				for(int j = 0;j < strNeed_Node.Length;j++)
				{					
					iNo = 1;					
					DataTable_No.Clear();
					Establish_No_Graph(strNeed_Node[j]);
					
					iAnd = 1;					
					DataTable_And.Clear();
					Establish_And_Graph(strNeed_Node[j]);

					//记录下“或”关系的所有节点后，清空集合中数据，一遍成为“不选”集合节点
					strNo_Relative.Clear();
					strNo_Relative.TrimToSize();
					strAnd_Relative.Clear();
					strAnd_Relative.TrimToSize();
				}			
				
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
				DataGridPro1.bAllowSelection = false;
				DataGridPro1.bAutoGenerateColumns = true;
				DataGridPro1.DataSource = DataTable_Error;
				DataGridPro1.DataBind();			
				
				if(DataGridPro1.theDataGrid.Items.Count == 0)
				{
					JSUtil.Alert(this,"在您检查的范围内没有“循环互斥”关系发生。");
				}
			}
			else
			{
				JSUtil.Alert(this,"此检查范围为空！请双击文本框重新确定检查范围。");
				Session.Add("Deltxt","ok");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].circle_top");
			}
			// Removing the bounds makes the next "Check" event need a fresh range.
			Session.Remove("Tb1_ID");
			Session.Remove("Tb2_ID");
		}
	#endregion

		#region 获取选项编码规则		
        /// <summary>
        /// Turns the rule setting into per-level lengths. Each character minus 48 ('0') gives
        /// arrEncodeRule[i][0], and arrEncodeRule[i][1] is the running total, with row 0 all zeros.
        /// Example: "223" gives {0,0},{2,2},{2,4},{3,7}. With no setting row the string is empty
        /// and only row 0 exists.
        /// </summary>
        private void GetEncodeRule_FLBH()
        {			
			string ruleValue = "";
			SqlCommand initcommand = new SqlCommand();
			initcommand.Connection = sqlConnection1;
			
			initcommand.CommandText = "Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";
			sqlConnection1.Open();
			SqlDataReader OptionWeblstRuleReader = initcommand.ExecuteReader();
			if (OptionWeblstRuleReader.Read())
			{					
				ruleValue =	OptionWeblstRuleReader[0].ToString();
			}
			arrEncodeRule = new int[ruleValue.Length+1][];
			for(int i=0;i<ruleValue.Length+1;i++)
			{
				arrEncodeRule[i] = new int[2];
			}
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			for(int i=1;i<ruleValue.Length+1;i++)
			{
				arrEncodeRule[i][0] = ruleValue[i-1] -48;
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
			}	
			OptionWeblstRuleReader.Close();
			sqlConnection1.Close();		
		}
		#endregion
	}
}
