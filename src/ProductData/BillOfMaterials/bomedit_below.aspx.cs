/*
 * Lists the child rows of one parent item, read from 产品结构_结构文件 joined with two item tables, in a
 * DataGridPro, and lets the user add, edit, delete, filter, search, print or export them. Sibling
 * frames drive the page through Session flags: Page_Load reads SelectChild, SaveExit,
 * SaveContinue, Exit, Save and Event, then calls the matching save, render or delete method.
 * Results go back to the other frames through JSUtil.SubmitForm. The position of a name in
 * ShowFields_Below is also the grid column index, the DataView column index and the form field
 * name text{i}, so ShowAll's select list, the Init field list and every hard-coded index must stay
 * in the same order. Before a child is inserted, AddInspect loads every parent/child pair and
 * Inspect walks up the ancestors to reject a cycle.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// bomedit_below 的摘要说明。
	/// </summary>
	public class bomedit_below : System.Web.UI.Page
	{
		/// <summary>
		/// Four connections share one connection string. Each helper uses a fixed one, so a helper
		/// can run its own reader while ShowAll still holds sqlConnection1 open during BindMsgData.
		/// Helpers on sqlConnection1 call Close before Open because the connection may already be
		/// open, and Open on an open connection throws.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.SqlClient.SqlConnection sqlConnection2=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.SqlClient.SqlConnection sqlConnection3=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.SqlClient.SqlConnection sqlConnection4=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Shared by AddInspect and ShowAll. Whatever command was assigned last is the one Fill
		/// runs.
		/// </summary>
		protected System.Data.SqlClient.SqlDataAdapter sqlAdapter=new System.Data.SqlClient.SqlDataAdapter();
		/// <summary>
		/// Holds the grid's DataView while AddChildItem and EditChildItem rewrite one row of it.
		/// </summary>
		protected System.Data.DataView dataView=new System.Data.DataView();
		protected System.Data.DataSet dataSet=new System.Data.DataSet();
		/// <summary>
		/// Used only by AddInspect, which reassigns its text between its two fills.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand sqlSelectCmd=new System.Data.SqlClient.SqlCommand();
		protected DataGridPro DataGridPro1;

		/// <summary>
		/// Parent/child pairs: column 0 is the parent id and column 1 the child id. AddInspect
		/// fills it before a cycle check, and ShowChild fills it before a drill-down.
		/// </summary>
		protected System.Data.DataTable tblProduct=new DataTable();
		/// <summary>
		/// Filled by AddInspect with item ids and names. get_Visited and setup_Visited address it
		/// by column index.
		/// </summary>
		protected System.Data.DataTable tblBomNew=new DataTable();
        /// <summary>
        /// The child id being added. Inspect returns -1 as soon as it reaches this id as an
        /// ancestor.
        /// </summary>
        protected string m_strBomID;

		/// <summary>
		/// True when strBomID appears as a parent in any loaded pair, that is, when the item has
		/// children of its own. It does a linear scan and returns false on an empty table.
		/// </summary>
		private bool CompareParent(string strBomID)
		{
			for(int i=0;i<tblProduct.Rows.Count;i++)
			{
				if(strBomID==tblProduct.Rows[i][0].ToString())
					return true;
			}

			return false;
		}
		/// <summary>
		/// Parses the third column of the first row whose first column equals strBomID. It returns
		/// false when no row matches.
		/// </summary>
		private bool get_Visited(string strBomID)
		{
			for(int i=0;i<tblBomNew.Rows.Count;i++)
			{
				if(strBomID==tblBomNew.Rows[i][0].ToString())
					return bool.Parse(tblBomNew.Rows[i][2].ToString());
			}

			return false;
		}

		/// <summary>
		/// Sets the third column on every matching row, not only the first one.
		/// </summary>
		private void setup_Visited(string strBomID,bool bTemp)
		{
			for(int i=0;i<tblBomNew.Rows.Count;i++)
			{
				if(strBomID==tblBomNew.Rows[i][0].ToString())
					tblBomNew.Rows[i][2]=bTemp;
			}
		}

		/// <summary>
		/// Walks upward from BomID. For each pair whose child is BomID it takes the parent, returns
		/// -1 if that parent is m_strBomID, and otherwise recurses into that parent. For example,
		/// with stored pairs (A,B) and (B,C) and the proposed pair (C,A), m_strBomID is A:
		/// Inspect(A) finds C, Inspect(C) finds B, and Inspect(B) finds parent A, so it returns -1.
		/// There is no visited set, so the walk ends only because the stored pairs have no cycle of
		/// their own, and a shared ancestor is visited once per path.
		/// </summary>
		private int Inspect(string BomID)
		{
			string strFu=null;
			for(int i=0;i<tblProduct.Rows.Count;i++)
			{
				if(BomID==tblProduct.Rows[i][1].ToString())
				{
					strFu=tblProduct.Rows[i][0].ToString();
					if(m_strBomID==strFu)
						return -1;
					if(Inspect(strFu)==-1)
						return -1;
				}
			}

			return 0;
		}

		/// <summary>
		/// Returns -1 when adding strChildItem under Session["bomid"] would close a cycle, and 0
		/// otherwise. The proposed pair is added only to the in-memory table, so the check sees it
		/// while nothing reaches the database. Adding an item under itself gives the pair (P,P),
		/// which Inspect rejects on its first step.
		/// </summary>
		private int AddInspect(string strChildItem)
		{
			sqlSelectCmd.CommandText="select  物料编号,物料名称  from  物料档案_基本档案  order by  物料编号  ";
			sqlSelectCmd.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			this.sqlAdapter.SelectCommand = this.sqlSelectCmd;
			// Fill appends to a table of the same name in the page's DataSet. A fresh page per
			// request keeps it to one load.
			sqlAdapter.Fill(dataSet,"物料_物料编号_new");
			tblBomNew=dataSet.Tables["物料_物料编号_new"]; 

			//产品_结构文件
            sqlSelectCmd.CommandText="select  父项编号,子项编号  from  产品结构_结构文件 ";
			sqlAdapter.Fill(dataSet,"产品_结构文件");
			// The proposed pair must sit in tblProduct before Inspect runs, because the walk
			// starts from the new child and has to step to the current parent.
			DataRow dr=dataSet.Tables["产品_结构文件"].NewRow();
			dr["父项编号"]=Session["bomid"].ToString();
			dr["子项编号"]=strChildItem;
			dataSet.Tables["产品_结构文件"].Rows.Add(dr);
			tblProduct=dataSet.Tables["产品_结构文件"];

			this.sqlConnection1.Close();

			m_strBomID=strChildItem;
			return Inspect(strChildItem);
		}

		/// <summary>
		/// Returns 0 when the id exists in 物料档案_基本档案 and -1 otherwise. A null id is sent as an
		/// empty string.
		/// </summary>
		private int InspectBom(string strBomID)
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText="select  物料编号  from  物料档案_基本档案   where   物料编号=@bomID ";
			cmd.Parameters.AddWithValue("@bomID",strBomID==null?"":strBomID);
			sqlConnection1.Close();
			sqlConnection1.Open();
			SqlDataReader reader=cmd.ExecuteReader();
			if(!reader.Read())
			{
				reader.Close();
				sqlConnection1.Close();
				return -1;
			}
			else
			{
				reader.Close();
				sqlConnection1.Close();
				return 0;
			}
		}

		private string get_ItemName(string strItemID,ref string strItemName)
		{
			string strOption=null;
			string strTemp;
			string[] strArray;
			int i;
			strTemp=strItemID;
			char[] separator=new Char[1];
			separator[0]=',';
			strArray=strTemp.Split(separator);
			string s;
			SqlCommand cmd=new SqlCommand();
			s=" 选项编号= @opt0";
			cmd.Parameters.AddWithValue("@opt0",strArray[0].ToString().Trim());

			// GetUpperBound(0) is the last index, so one element adds no OR terms, and each extra
			// element adds one numbered parameter.
			for(i=1;i<=strArray.GetUpperBound(0);i++)
			{
				s=s+" or ";
				s=s+string.Format(" 选项编号= @opt{0}",i);
				cmd.Parameters.AddWithValue(string.Format("@opt{0}",i),strArray[i].ToString().Trim());
			}

			cmd.Connection=sqlConnection3;
			sqlConnection3.Open();
			cmd.CommandText=string.Format("select 选项编号,选项名称 from  特征选项_选项编号  where {0}",s);
			SqlDataReader reader=cmd.ExecuteReader();
			// The first row sets both strings. The loop below prefixes " , " to each further row,
			// so there is no leading separator.
			if(reader.Read())
			{
				strOption=reader[0].ToString()+"-"+reader[1].ToString();
				strItemName=reader[1].ToString();
			}
			string temp;
			while(reader.Read())
			{
				temp=strOption;
				strOption=temp+" , "+reader[0].ToString()+"-"+reader[1].ToString();
				strItemName=strItemName+" , "+reader[1].ToString();
			}
			reader.Close();
			sqlConnection3.Close();

			return strOption;
		}

		/// <summary>
		/// Returns the stored 产品配制 value of this child under the current parent, or null when there
		/// is no such pair.
		/// </summary>
		private string get_Confect(string strChildID)
		{
			string strConfect=null;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection4;
			sqlConnection4.Open();
			cmd.CommandText="select  产品配制  from  产品结构_结构文件  where   子项编号=@childID and  父项编号=@bomID ";
			cmd.Parameters.AddWithValue("@childID",strChildID==null?"":strChildID);
			cmd.Parameters.AddWithValue("@bomID",Session["bomid"].ToString());
			SqlDataReader reader=cmd.ExecuteReader();
			if(reader.Read())
				strConfect=reader[0].ToString();
			reader.Close();
			sqlConnection4.Close();
			return strConfect;
		}

		private void ShowDataGrid(DataView dataview)
		{
			this.DataGridPro1.theDataGrid.DataSource=dataview;
			this.DataGridPro1.theDataGrid.DataBind();
		}
		/// <summary>
		/// Returns the stored 相关工序 value of this child under the current parent, or null when there
		/// is no pair. get_IdName turns it into display text.
		/// </summary>
		private string get_AutoID(string strItemID)
		{
			string strAutoID=null;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText="select  相关工序  from  产品结构_结构文件  where 子项编号=@itemID and  父项编号=@bomID ";
			cmd.Parameters.AddWithValue("@itemID",strItemID==null?"":strItemID);
			cmd.Parameters.AddWithValue("@bomID",Session["bomid"].ToString());
			SqlDataReader reader=cmd.ExecuteReader();
			if(reader.Read())
				strAutoID=reader[0].ToString();
			reader.Close();
			sqlConnection1.Close();
			return strAutoID;
		}

		/// <summary>
		/// Runs after each bind and replaces stored ids in the rendered cells with readable text. A
		/// 产品配制 cell gets the option names, and its tooltip gets "id-name" pairs. A 相关工序 cell gets
		/// "工序号,工序名称". Columns are matched by header text, and cell 0 is taken as the child id,
		/// because 子项物料编号 is the first field. Cells that are rewritten lose their ids, so code that
		/// reads ids must use the DataView and not the cell text.
		/// </summary>
		private void BindMsgData()
		{
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					if(DataGridPro1.theDataGrid.Columns[j].HeaderText=="产品配制")
					{
						// An empty bound cell renders as &nbsp;. HtmlDecode turns it into a
						// non-breaking space, which Trim removes, so such a cell counts as blank
						// and is skipped.
						if(Server.HtmlDecode(DataGridPro1.theDataGrid.Items[i].Cells[j].Text).Trim()!="")
						{
							string strChildItem=DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString().Trim();
							string strItemID=get_Confect(strChildItem);
							string strItemName=null;
							DataGridPro1.theDataGrid.Items[i].Cells[j].ToolTip=get_ItemName(strItemID,ref strItemName);
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=strItemName;
						}

					}
					if(DataGridPro1.theDataGrid.Columns[j].HeaderText=="相关工序")
					{
						if(Server.HtmlDecode(DataGridPro1.theDataGrid.Items[i].Cells[j].Text).Trim()!="")
						{
							string strChildItem=DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString().Trim();
							string strAutoID=get_AutoID(strChildItem);
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=get_IdName(strAutoID);
						}
					}
				}	
			}		
		}
		/// <summary>
		/// Lists the current parent's children (none for a new structure, so that 增加 can start
		/// it). It returns -1 without rebinding when the display field list is missing.
		/// </summary>
		private int ShowAll()
		{
			string where=null;
			string[] fldObject;
			int i;
			int k=0;
			SqlDataReader reader;
			DataSet ds=new DataSet();
			DataTable dataSrc=new DataTable();
			SqlCommand cmd=new SqlCommand();
			if(Session["ShowFields_Below"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return -1;
			}
			cmd.Connection=this.sqlConnection1;
			this.sqlConnection1.Close();
			// The first query collects this parent's child ids. The same command object is reused
			// for the main select, so @bomid and the @childN parameters added here carry over to
			// it.
			cmd.CommandText="select  子项编号  from  产品结构_结构文件  where  父项编号=@bomid";
			cmd.Parameters.AddWithValue("@bomid",Session["bomid"].ToString());
			this.sqlConnection1.Open();
			reader=cmd.ExecuteReader();
			// Each child adds "(物料编号=@childN)and(父项编号=@bomid)" joined by " or ". AND binds tighter
			// than OR, so each pair stays grouped. With children X and Y, the filter is child0 and
			// parent, or child1 and parent.
			if(reader.Read())
			{
				where="(物料档案_基本档案.物料编号=@child0)and(产品结构_结构文件.父项编号=@bomid)";
				cmd.Parameters.AddWithValue("@child0",reader[0].ToString());
			}
			else
				where="(产品结构_结构文件.父项编号=@bomid)";
			while(reader.Read())
			{
				k++;
				where+=" or ";
				where+=string.Format("(物料档案_基本档案.物料编号= @child{0})and(产品结构_结构文件.父项编号=@bomid)",k);
				cmd.Parameters.AddWithValue(string.Format("@child{0}",k),reader[0].ToString());
			}
			reader.Close();
			// The order here fixes the DataView column indexes, and it matches the Init field list
			// name for name: 0 child id, 1 name, 4 unit, 5 quantity (text5), 6 产品配制, and so on up
			// to 12. The dates come back as text built with DATENAME. DATENAME(mm) gives the month
			// name in the session language, and later code turns it back into a date with
			// Convert.ToDateTime.
			fldObject=new string[]{"物料档案_基本档案.物料编号 as 子项物料编号"
									  ,"物料名称"
									  ,"物料序号"
									  ,"物料档案_基本档案.购制 as 购制代码"
									  ,"物料档案_数量档案.物料单位 as 构成单位"
									  ,"构成数量"
									  ,"产品结构_结构文件.产品配制  as  产品配制"
									  ,"结构状态"
									  ," 相关工序 "
									  ,"图纸序号"
									  ,"DATENAME(yyyy, 生效日期) + '-' + DATENAME(mm, 生效日期) + '-' + DATENAME(day, 生效日期)  AS  生效日期"
									  ,"DATENAME(yyyy, 失效日期) + '-' + DATENAME(mm, 失效日期) + '-' + DATENAME(day, 失效日期)  AS  失效日期"
									  ,"备注说明"};


			cmd.CommandText="select "+fldObject[0];
			for(i=1;i<=fldObject.GetUpperBound(0);i++)
				cmd.CommandText=cmd.CommandText+","+fldObject[i];
			// The adapter keeps the command object itself, so the FROM clause appended on the next
			// line still reaches the SELECT that Fill runs.
			this.sqlAdapter.SelectCommand=cmd;

            // The inner join to 物料档案_数量档案 means a child with no row there is not listed.
            cmd.CommandText+=string.Format("  FROM [物料档案_基本档案] INNER JOIN  [产品结构_结构文件] ON [物料档案_基本档案].物料编号 = [产品结构_结构文件].子项编号 INNER JOIN  [物料档案_数量档案] ON  [产品结构_结构文件].子项编号 = [物料档案_数量档案].物料编号  where {0}   ",where);

			this.sqlAdapter.Fill(ds,"Table2");
			DataView dataSrcView=ds.Tables["Table2"].DefaultView;
			// Binding DataGridPro1 to a DataView is required: the Filter, Add and Edit paths cast
			// DataGridPro1.DataSource back to DataView.
			DataGridPro1.DataSource=dataSrcView;
			DataGridPro1.DataBind();
			
			BindMsgData();
			this.sqlConnection1.Close();	
			return 0;
		}
		/// <summary>
		/// Hands the grid's rows to the export page through Session["dtOutputSrc"], then writes a
		/// script that opens Output.aspx in a modal Frame.aspx dialog. The script goes through
		/// Response.Write, so it is emitted ahead of the page markup.
		/// </summary>
		private void Output()
		{
			DataTable dt = DataGridPro1.GenSourceTable();
			dt.TableName="物料档案_基本档案";
			Session["dtOutputSrc"] = dt;

			string strScript="<script language=javascript>";			
			strScript=strScript+"window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			strScript+=@"</script>";

			Response.Write(strScript);
		}

		/// <summary>
		/// Builds a client script for the print routine. Each visible column becomes a quoted
		/// "&lt;col colKey=.../&gt;" literal, and the literals are joined with "+" so the browser
		/// concatenates them into SetColWidth. For example, two visible columns give "&lt;col
		/// ...&gt;"+"&lt;col ...&gt;". Hidden columns are skipped, and cnt counts only the slots
		/// that were filled.
		/// </summary>
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string strScript="<script language=javascript>";

			// Get how many columns are visible in the grid.
			System.Web.UI.WebControls.DataGridColumn col;
			string[] cols = new string[theDataGrid.Columns.Count];
			int cnt = 0;
			for (int i=0 ; i < theDataGrid.Columns.Count ; ++i)
			{
				col = theDataGrid.Columns[i];  
				if(col.Visible)
				{
					cols[cnt++] = "\"<col colKey='" + col.HeaderText + "' colWidth='100' colSelect='block'/>\"";
				}
			}
			// Join uses only the first cnt entries, because the array is sized for every column.
			string strCols = String.Join("+", cols, 0, cnt);
			strScript=strScript+"SetColWidth=" +strCols+ ";\n";
			strScript+="title1=\"物料档案_基本档案\";\n";
			strScript+="Print(\"物料档案_基本档案\");";		
			strScript+=@"</script>";

			RegisterStartupScript("_print",strScript);
		}

		/// <summary>
		/// Stores the key-column text of every selected row in Session["DataGridSelection_Below"],
		/// in the order GetFirst/GetNextSelectedItemIndex returns them, then resubmits the top
		/// frame so it sees the change. When the selection is empty, the key is removed instead.
		/// The texts are rendered cell text and still HTML-encoded, so readers such as
		/// DeleteChildItem and the Edit case decode them.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection_Below");	
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
				return;
			}
			string[] strIDs=new string[DataGridPro1.SelectedItemCount];
			int item;
			// The key column is located by header text, using the name stored in KeyField_Below by
			// Init.
			int i=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField_Below"].ToString());
			// Pick the item ids from the rows highlighted.
			item = DataGridPro1.GetFirstSelectedItemIndex();
			strIDs[0] = DataGridPro1.theDataGrid.Items[item].Cells[i].Text;			
			for(int j=1;j<=strIDs.GetUpperBound(0);j++)
			{
				item=DataGridPro1.GetNextSelectedItemIndex();
				strIDs[j]=DataGridPro1.theDataGrid.Items[item].Cells[i].Text;		
			}

			// Update the new selection in the session.
			Session.Add("DataGridSelection_Below",strIDs);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
		}

		/// <summary>
		/// Returns 0 when every character is an ASCII digit, so "12a" gives -1. An empty string
		/// gives 0, which is why callers check for blank input separately.
		/// </summary>
		private int inspect(string strTemp)
		{
			for(int i=0;i<strTemp.Length;i++)
			{
				if(strTemp[i]>'9'||strTemp[i]<'0')
					return -1;
			}
			return 0;
		}
		/// <summary>
		/// Returns -1 when strTemp is already a child of the current parent, and 0 otherwise.
		/// </summary>
		private int refrainChild(string strTemp)
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection2;
			this.sqlConnection2.Close();
			this.sqlConnection2.Open();
			cmd.CommandText="select  子项编号  from  产品结构_结构文件 where  父项编号=@bomID";
			cmd.Parameters.AddWithValue("@bomID",Session["bomid"].ToString());
			SqlDataReader reader=cmd.ExecuteReader();

			while(reader.Read())
			{
				if(strTemp==reader[0].ToString())
					return -1;
			}
			reader.Close();
			this.sqlConnection2.Close();
			return 0;
		}
		/// <summary>
		/// Returns 0 when the text parses as a date under the current culture. On failure it alerts
		/// with the field label strDate and the parser's message, and returns -1.
		/// </summary>
		private int InsdateTime(string strTemp,string strDate)
		{
			DateTime dTemp;
			try
			{
				dTemp=Convert.ToDateTime(strTemp);
			}
			catch(System.Exception Err)
			{
				JSUtil.Alert(this,string.Format("您输入的{0}格式有误！",strDate)+Err.Message);
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Returns the text before the first comma, or the whole string when there is no comma.
		/// Null or empty input gives null. For "10,abc" it returns "10", which is the 工序号 part of a
		/// 相关工序 option.
		/// </summary>
		private string Sub(string strTemp)
		{
			string strText=null;
			if(strTemp!=null && strTemp!="")
			{
				int i;
				for(i=0;i<strTemp.Length;i++)
					if(strTemp[i].ToString()==",")
						break;
				strText=strTemp.Substring(0,i);
				return strText;
			}
			else
				return strText;
		}
		private string AddParam(ArrayList parms,object oValue)
		{
			string strName=string.Format("@p{0}",parms.Count);
			parms.Add(new SqlParameter(strName,oValue));
			return strName;
		}
		/// <summary>
		/// Inserts the child row typed into the form. text0 is the child id and text5 the quantity,
		/// by their field positions. Checks run in order: id present, id exists, not already a
		/// child, no cycle, quantity present, digits only, at most 10000. Every failure alerts,
		/// sets SaveError to "add", resubmits the top frame and returns, so nothing is written.
		/// </summary>
		private void SaveChildItem()
		{
			//产品_结构文件
			if(Session["ShowFields_Below"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return ;
			}
			string[] Fields=(string[])Session["ShowFields_Below"];
			ArrayList parms=new ArrayList();
			string strFields="父项编号";
			// The parent becomes @p0. The column list and value list are built side by side, so
			// every branch below must append to both or to neither.
			string strValues=AddParam(parms,Session["bomid"].ToString());

			if(Request.Form["text0"]==null)
			{
				JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1807));
				Session.Add("SaveError","add");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
				return;
			}
			if(Request.Form["text0"].ToString().Trim()=="")
			{
				JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1807));
				Session.Add("SaveError","add");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
				return;
			}
			if(InspectBom(Request.Form["text0"].ToString().Trim())==-1)
			{
				JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1801));
				Session.Add("SaveError","add");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
				return;
			}
			if(refrainChild(Request.Form["text0"].ToString().Trim())==-1)
			{
				JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1808));
				Session.Add("SaveError","add");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
				return;
			}
			if(AddInspect(Request.Form["text0"].ToString().Trim())==-1)
			{
				JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1802));
				Session.Add("SaveError","add");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
				return;
			}
			if(Request.Form["text5"]==null)
			{
				JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1804));
				Session.Add("SaveError","add");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
				return;
			}
			if(Request.Form["text5"].ToString().Trim()=="")
			{
				JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1804));
				Session.Add("SaveError","add");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
				return;
			}
			if(inspect(Request.Form["text5"].ToString().Trim())==-1)
			{
				JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1805));
				Session.Add("SaveError","add");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
				return;
			}
			if(int.Parse(Request.Form["text5"].ToString().Trim())>10000)
			{
				JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1806));
				Session.Add("SaveError","add");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
				return;
			}
			// The quantity goes into the SQL as a literal, because at this point it has passed the
			// digit check and int.Parse.
			strValues=strValues+","+ AddParam(parms,Request.Form["text0"].ToString().Trim());
			strValues=strValues+","+ int.Parse(Request.Form["text5"].ToString().Trim());
			strFields+=",子项编号";
			strFields+=",构成数量";
			// Only fields whose form value text{i} is non-blank add a column, so a blank optional
			// field falls back to the column's default.
			for(int i=0;i<=Fields.GetUpperBound(0);i++)
			{
				if(Request.Form[string.Format("text{0}",i.ToString())]!=null && Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
				{
					if(Fields[i]=="产品配制")
					{
						strFields+=",产品配制";
						strValues=strValues+","+ AddParam(parms,Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
					}
					// The selected status text maps to a one-letter code: "A-活动" gives 'A', "O-作废"
					// gives 'O', and any other text gives 'T'.
					if(Fields[i]=="结构状态")
					{
						strFields+=",结构状态";
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()=="A-活动")
							strValues+=",'A'";
						else if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()=="O-作废")
								strValues+=",'O'";
						else
						{
							strValues+=",'T'";
						}
					}
					// The posted option text is "工序号,工序名称". Sub keeps the 工序号, and its 自动编号 is
					// looked up by 工序号 alone. When no row matches, the column is left out.
					if(Fields[i]=="相关工序")
					{
						SqlCommand cmd=new SqlCommand();
						cmd.Connection=sqlConnection2;
						this.sqlConnection2.Open();	
						if(Sub(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim())==null)
						{
							continue;
						}
						cmd.CommandText="select  自动编号  from  工艺路线_工艺文件  where  工序号=@procNo";
						cmd.Parameters.AddWithValue("@procNo",Sub(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
						SqlDataReader reader=cmd.ExecuteReader();
						if(reader.Read())
						{
							strFields+=",相关工序";
							strValues=strValues+","+ AddParam(parms,reader[0].ToString());
						}
						reader.Close();
						this.sqlConnection2.Close();
					}
					// 图纸序号 goes into the SQL as a literal only after it passes the digit check.
					// Any other text stops the whole save.
					if(Fields[i]=="图纸序号")
					{
						if(inspect(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim())==-1)
						{
							JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1803));
							Session.Add("SaveError","add");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
							return;
						}
						strFields+=",图纸序号";
						strValues=strValues+"," +Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
					}
					// A date is first checked for a valid format and then against a fixed lower
					// bound. Only then does it join the insert as a DateTime parameter.
					if(Fields[i]=="生效日期")
					{
						strFields+=",生效日期";
						if(InsdateTime(Request.Form[string.Format("text{0}",i)].ToString().Trim(),"生效日期")==-1)
						{
							Session.Add("SaveError","add");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
							return;
						}
						if(Convert.ToDateTime(Request.Form[string.Format("text{0}",i)].ToString().Trim())<Convert.ToDateTime("1901-01-01"))
						{
							JSUtil.Alert(this,"您输入的生效日期太小！");
							Session.Add("SaveError","add");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
							return;
						}
						strValues=strValues+"," + AddParam(parms,Convert.ToDateTime(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
					}
					if(Fields[i]=="失效日期")
					{
						strFields+=",失效日期";
						if(InsdateTime(Request.Form[string.Format("text{0}",i)].ToString().Trim(),"失效日期")==-1)
						{
							Session.Add("SaveError","add");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
							return;
						}
						// The valid-to date is checked against a fixed upper bound and is rejected
						// above it.
						if(Convert.ToDateTime(Request.Form[string.Format("text{0}",i)].ToString().Trim())>Convert.ToDateTime("2079-01-01"))
						{
							JSUtil.Alert(this,"您输入的失效日期太大！");
							Session.Add("SaveError","add");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
							return;
						}
						strValues=strValues+"," + AddParam(parms,Convert.ToDateTime(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
					}
					if(Fields[i]=="备注说明")
					{
						strFields+=",备注说明";
						strValues=strValues+"," + AddParam(parms,Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
					}
				}
			}
			SqlCommand cmd1=new SqlCommand();
			cmd1.Connection=this.sqlConnection1;
			this.sqlConnection1.Open();	
			// For example, it builds insert into 产品结构_结构文件(父项编号,子项编号,构成数量,结构状态)
			// values(@p0,@p1,5,'A').
			cmd1.CommandText=string.Format(" insert into  产品结构_结构文件({0}) values({1})",strFields,strValues);
			foreach(SqlParameter parm in parms)
				cmd1.Parameters.Add(parm);
			try
			{
				cmd1.ExecuteNonQuery();
				// On success, the new child and its parent go into Session, and the left frame is
				// resubmitted to show them.
				Session.Add("InsertChild",Request.Form["text0"].ToString().Trim());
				Session.Add("ParentNode",Session["bomid"].ToString());
				JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].bomedit_left");
				} 
				catch(System.Exception Err)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+Err.Message);
					this.sqlConnection1.Close();
					return;
				}
				this.sqlConnection1.Close();
		}

		/// <summary>
		/// Builds the option list of the current parent's route steps for a new row. The first
		/// entry has no opening tag, because the caller's template supplies "&lt;OPTION
		/// selected&gt;", which preselects the first step. A blank option is always appended at the
		/// end. Rows (10,A) and (20,B) give
		/// "10,A&lt;/OPTION&gt;&lt;OPTION&gt;20,B&lt;/OPTION&gt;&lt;OPTION&gt;  &lt;/OPTION&gt;".
		/// With no rows, only the blank option is returned, because concatenating onto null yields
		/// the string alone.
		/// </summary>
		private string get_Option()
		{
			string strOption=null;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText="select  工序号,工序名称   from  工艺路线_工艺文件  where  物料编号=@bomID";
			cmd.Parameters.AddWithValue("@bomID",Session["bomid"].ToString());
			SqlDataReader reader=cmd.ExecuteReader();
			if(reader.Read())
				strOption=Server.HtmlEncode(reader[0].ToString()+ ","+ reader[1].ToString())+"</OPTION>";
			string temp;
			while(reader.Read())
			{
				temp=strOption;
				strOption=temp+"<OPTION>" +Server.HtmlEncode(reader[0].ToString()+","+ reader[1].ToString())+"</OPTION>";
			}
			strOption+="<OPTION>  </OPTION>";
			reader.Close();
			this.sqlConnection1.Close();

			return strOption;
		}
		/// <summary>
		/// Copies the values posted from the previous render back into the last DataView row, the
		/// one AddNew created, so typed input survives the rebuild. The quantity and 图纸序号 are
		/// stored as ints only when they pass the digit check, and alert otherwise. Dates are
		/// stored only when valid. Other fields are stored as trimmed text. The loop bound is the
		/// cell count of the first grid item, so the grid must have at least one row and
		/// ShowFields_Below must have as many names as the grid has columns.
		/// </summary>
		private void PostBackShow(DataView dataview)
		{
			string[] Fields;
			int n=dataview.Count;
			Fields=(string[])Session["ShowFields_Below"];
			for(int i=0;i<DataGridPro1.theDataGrid.Items[0].Cells.Count;i++)
			{
				if(Request.Form[string.Format("text{0}",i.ToString())]!=null && Request.Form[string.Format("text{0}",i.ToString())].ToString()!="")
					if(Fields[i]=="构成数量")
					{
						if(inspect(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim())!=-1)
							dataview[n-1][i]= int.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
						else
							JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1805));
					}
					else if(Fields[i]=="生效日期")
					{
						if(InsdateTime(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim(),"生效日期")!=-1)
							dataview[n-1][i]=Convert.ToDateTime(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
					}
					else if(Fields[i]=="失效日期")
					{
						if(InsdateTime(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim(),"失效日期")!=-1)
							dataview[n-1][i]=Convert.ToDateTime(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
					}
					else if(Fields[i]=="图纸序号")
					{
						
						if(inspect(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim())!=-1)
							dataview[n-1][i]=int.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
						else
							JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1803));
					}
					else
						dataview[n-1][i]= Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
			}
		}
		/// <summary>
		/// Returns 1 only when the item's matrix-parent flag is true. A missing item or a NULL flag
		/// returns -1.
		/// </summary>
		private int IsMatrix(string strTemp)
		{
			int iResult= -1 ;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection2;
			this.sqlConnection2.Close();
			this.sqlConnection2.Open();
			cmd.CommandText="select  矩阵父项  from  物料档案_设计档案  where 物料编号=@itemID";
			cmd.Parameters.AddWithValue("@itemID",strTemp==null?"":strTemp);
			SqlDataReader reader=cmd.ExecuteReader();
			if(reader.Read())
			{
				if(!reader.IsDBNull(0) && reader.GetBoolean(0))
					iResult= 1 ;
				else
					iResult= -1 ;
			}
			reader.Close();
			this.sqlConnection2.Close();
			return iResult;
		}


		/// <summary>
		/// Adds a blank row to the end of the grid and renders it as input controls named text{i}.
		/// Defaults are 2001-01-01 for the valid-from date and 2029-01-01 for the valid-to date.
		/// </summary>
		/// <summary>
		/// 搜索（Search：只留下有一格含 EventArg 的子项）、筛选（Filter：EventArg 是 DataView 的筛选
		/// 条件）或全部（ShowAll）显示当前父项的子项，与本模块其它列表页面的做法相同。
		/// </summary>
		private void ShowFound(string strEvent)
		{
			// ShowAll rebinds the full child list first, so Filter and Search always work from
			// every row and not from an earlier result.
			if(Session["bomid"]==null || ShowAll()==-1)
				return;
			if(strEvent=="Filter" && Session["EventArg"]!=null)
			{
				DataView dataview=(DataView)this.DataGridPro1.DataSource;
				// The session value is used as a DataView RowFilter expression. A malformed
				// expression makes the assignment throw.
				dataview.RowFilter=Session["EventArg"].ToString();
				this.DataGridPro1.DataSource=dataview;
				this.DataGridPro1.DataBind();
				BindMsgData();
			}
			else if(strEvent=="Search" && Session["EventArg"]!=null)
			{
				// Each doubled quote is turned back into a single quote before matching.
				string strSearch=Session["EventArg"].ToString().Replace("''","'");
				// Matching is a case-sensitive substring test on rendered cell text, after
				// BindMsgData has replaced ids with names. Rows without a hit are hidden, not
				// removed. For example, "10" keeps every row that has "10" in any cell.
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					bool bFound=false;
					for(int j=0;j<DataGridPro1.theDataGrid.Items[i].Cells.Count;j++)
						if(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.IndexOf(strSearch)!=-1)
							bFound=true;
					DataGridPro1.theDataGrid.Items[i].Visible=bFound;
				}
			}
		}

		/// <summary>
		/// 清除（Delete：父项的全部子项）或删除子项（DeletePart：列表中选中的子项）。父项是
		/// bomedit_main1 交来的 ParentIdofMateriel；bomedit_top 已经让用户确认过。
		/// </summary>
		private void DeleteChildItem(string strEvent)
		{
			if(Session["ParentIdofMateriel"]!=null)
				Session["bomid"]=Session["ParentIdofMateriel"].ToString();
			if(Session["bomid"]==null)
				return;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=this.sqlConnection1;
			// Without DeletePart, this statement deletes every child of the parent.
			cmd.Parameters.AddWithValue("@bomid",Session["bomid"].ToString());
			cmd.CommandText="delete from 产品结构_结构文件 where 父项编号=@bomid";
			string strChildren="";
			if(strEvent=="DeletePart")
			{
				string[] strIDs=(string[])Session["DataGridSelection_Below"];
				if(strIDs==null || strIDs.Length==0)
				{
					JSUtil.Alert(this,"请选择子项后再进行删除！");
					return;
				}
				string strIn="";
				for(int i=0;i<strIDs.Length;i++)
				{
					// Two selected ids give " and 子项编号 in (@child0,@child1)". The decoded ids are
					// also collected into strChildren for the log entry.
					strIn+=(i==0?"":",")+"@child"+i.ToString();
					strChildren+=(i==0?"":",")+Server.HtmlDecode(strIDs[i]).Trim();
					cmd.Parameters.AddWithValue("@child"+i.ToString(),Server.HtmlDecode(strIDs[i]).Trim());
				}
				cmd.CommandText+=" and 子项编号 in ("+strIn+")";
			}
			this.sqlConnection1.Open();
			cmd.ExecuteNonQuery();
			this.sqlConnection1.Close();
			// The log records the parent, and either "全部" for Delete or the list of deleted ids.
			DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,69,null,string.Format("删除子项成功！（{0}：{1}）",Session["bomid"].ToString(),strEvent=="Delete"?"全部":strChildren));
			// The old selection names rows that are gone, so it is dropped.
			Session.Remove("DataGridSelection_Below");
			if(ShowAll()==-1)
			{
				DataGridPro1.DataSource=null;
				DataGridPro1.DataBind();
			}
		}

		private void AddChildItem()
		{
			if(Session["bomid"]!=null)
			{
				// Shows a blank row for a new child after the existing ones. ShowAll must run
				// first, because the new row is appended to the DataView it binds.
				if(ShowAll()==-1)
					return ;
				string[] Fields=(string[])Session["ShowFields_Below"];
				this.dataView=(DataView)this.DataGridPro1.DataSource;
				// AddNew appends at the end, so the new row is always at index n-1.
				this.dataView.AddNew();
				int n=this.dataView.Count;
				// Only the two date fields get defaults here. The loop compares names, so starting
				// at index 3 just skips fields that cannot match.
				for(int i=3;i<=Fields.GetUpperBound(0);i++)
				{
					if(Fields[i]=="生效日期")
						this.dataView[n-1][i]=Convert.ToDateTime("2001-01-01");
					if(Fields[i]=="失效日期")
						this.dataView[n-1][i]=Convert.ToDateTime("2029-01-01");
				}	
			
				this.DataGridPro1.DataSource=this.dataView;
				this.DataGridPro1.DataBind();
				BindMsgData();

				// Without SaveNext, values typed on the previous request are restored. When
				// SaveNext is present, it is consumed and the row stays blank.
				if(Session["SaveNext"]==null)
					PostBackShow(dataView);
				else
					Session.Remove("SaveNext");

				// && binds tighter than ||. The child id comes from BomID1 when that is set, which
				// is then consumed, and from text0 otherwise.
				if(Request.Form["text0"]!=null  && Request.Form["text0"].ToString()!="" ||  Session["BomID1"]!=null || Session["ProductItem"]!=null)
				{
					string strItemID=null;
					if(Session["BomID1"]!=null)
					{
						strItemID=Session["BomID1"].ToString();
						Session.Remove("BomID1");
					}
					else if(Request.Form["text0"].ToString()!="")
						strItemID=Request.Form["text0"].ToString();

					// Each check only shows an alert, and the row is still filled below.
					// SaveChildItem repeats the existence, duplicate and cycle checks before
					// anything is written.
					if(strItemID==Session["bomid"].ToString())
					{
						JSUtil.Alert(this,"您输入的子项物料编号与父项物料编号相同！");
					}
					else if(InspectBom(strItemID)==-1)
					{
						JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1801));
					}
					else
					{
						int i;
						// Only the rows that existed before AddNew are compared, which is why the
						// loop stops before n-1.
						for(i=0;i<n-1;i++)
						{
							if(this.dataView[i][0].ToString()==strItemID)
							{
								JSUtil.Alert(this,"增加的子项已经存在！");							
							}
						
						}
					}
					SqlCommand cmd=new SqlCommand();
					cmd.Connection=sqlConnection1;
					sqlConnection1.Close();
					sqlConnection1.Open();
					// Columns 0 to 3 come from the item table and column 4 from 物料档案_数量档案, by the
					// index order of ShowAll's select list. The command is reused, so @itemID
					// serves both queries.
					cmd.CommandText="select 物料编号,物料名称,物料序号,购制  from 物料档案_基本档案  where 物料编号=@itemID";
					cmd.Parameters.AddWithValue("@itemID",strItemID==null?"":strItemID);
					SqlDataReader reader=cmd.ExecuteReader();
					if(reader.Read())
					{
						this.dataView[n-1][0]=reader[0].ToString();
						this.dataView[n-1][1]=reader[1].ToString();
						this.dataView[n-1][2]=reader[2].ToString();
						this.dataView[n-1][3]=reader[3].ToString();
					}
					reader.Close();
					cmd.CommandText="select  物料单位  from  物料档案_数量档案  where  物料编号=@itemID";
					reader=cmd.ExecuteReader();
					if(reader.Read())
						this.dataView[n-1][4]=reader[0].ToString();
					reader.Close();
					this.sqlConnection1.Close();

					// A 产品配制 value chosen in another page arrives in ProductItem, goes into column
					// 6 and is consumed.
					if(Session["ProductItem"]!=null)
					{
						this.dataView[n-1][6]=Session["ProductItem"].ToString();
						Session.Remove("ProductItem");
					}
					this.DataGridPro1.DataSource=dataView;
					this.DataGridPro1.DataBind();
				}
					
				
				// Renders each cell of the new row as a control named text{i}. The next post reads
				// these by the same index. The id input opens a picker on double-click. The status
				// select starts at "A-活动". 相关工序 lists this parent's route steps. Dates show as
				// short dates. Other fields are plain inputs with HTML-encoded values. 产品配制
				// becomes an input only when the parent is a matrix item, and otherwise stays as
				// display text, so no text{i} is posted for it.
				for(int i=0;i<DataGridPro1.theDataGrid.Items[0].Cells.Count;i++)
					if(Fields[i]=="子项物料编号")
						DataGridPro1.theDataGrid.Items[n-1].Cells[i].Text=string.Format("<INPUT  style=\"FONT-SIZE: 9pt\" type=\"text\" value=\"{0}\"   name=\"text{1}\"  onblur=\"txtBlur();\" ondblclick=\"dblclick();\" title=\"选择子项编号请双击\">",Server.HtmlEncode(this.dataView[n-1][i].ToString()),i.ToString());
					else if(Fields[i]=="结构状态")
						DataGridPro1.theDataGrid.Items[n-1].Cells[i].Text=string.Format("<SELECT style=\"WIDTH: 100px;FONT-SIZE: 9pt\" name=\"text{0}\" ><OPTION selected>A-活动</OPTION> <OPTION >O-作废</OPTION><OPTION >T-试制</OPTION></SELECT>",i.ToString());
					else if(Fields[i]=="相关工序")
						DataGridPro1.theDataGrid.Items[n-1].Cells[i].Text=string.Format("<SELECT style=\"WIDTH: 100px;\" name=\"text{0}\" ><OPTION selected> {1} </SELECT>",i.ToString(),get_Option());
					else if(Fields[i]=="生效日期")
						DataGridPro1.theDataGrid.Items[n-1].Cells[i].Text=string.Format("<INPUT  style=\"FONT-SIZE: 9pt\" type=\"text\" value=\"{0}\"   name=\"text{1}\"   >",Convert.ToDateTime(this.dataView[n-1][i].ToString()).ToShortDateString()
							,i.ToString());
					else if(Fields[i]=="失效日期")
						DataGridPro1.theDataGrid.Items[n-1].Cells[i].Text=string.Format("<INPUT  style=\"FONT-SIZE: 9pt\" type=\"text\" value=\"{0}\"   name=\"text{1}\"   >",Convert.ToDateTime(this.dataView[n-1][i].ToString()).ToShortDateString()
							,i.ToString());
					else if(Fields[i]=="产品配制")
					{
						if(IsMatrix(Session["bomid"].ToString())==1)

							DataGridPro1.theDataGrid.Items[n-1].Cells[i].Text=string.Format("<INPUT  style=\"FONT-SIZE: 9pt\" type=\"text\" value=\"{0}\"   name=\"text{1}\" title=\"选择选项请双击\" ondblclick=\"dblclick1();\" >",Server.HtmlEncode(this.dataView[n-1][i].ToString()),i.ToString());

						else
						{
							continue;
						}

					}
					else
						DataGridPro1.theDataGrid.Items[n-1].Cells[i].Text=string.Format("<INPUT  style=\"FONT-SIZE: 9pt\" type=\"text\" value=\"{0}\"   name=\"text{1}\"   >",Server.HtmlEncode(this.dataView[n-1][i].ToString())
							,i.ToString());
			}	
		}


		/// <summary>
		/// Returns "工序号,工序名称" for a stored 自动编号, or null when no step matches. This is the text
		/// BindMsgData shows and get_EditOption compares against.
		/// </summary>
		private string get_IdName(string strAutoID)
		{
			string strAutoName=null;
			// a child with no operation (相关工序 empty) has no name; '' is no uniqueidentifier
			if(strAutoID==null || strAutoID.Trim()=="")
				return strAutoName;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
            cmd.CommandText="select   工序号,工序名称   from  工艺路线_工艺文件  where  自动编号=@autoID";
			cmd.Parameters.AddWithValue("@autoID",strAutoID==null?"":strAutoID);
			SqlDataReader reader=cmd.ExecuteReader();
			if(reader.Read())
				strAutoName=reader[0].ToString()+ ","+ reader[1].ToString();
			return strAutoName;
		}
		/// <summary>
		/// Builds the full step list for an edited row and marks the option equal to strOld as
		/// selected. For example, when strOld is "20,B", rows (10,A) and (20,B) give
		/// "&lt;OPTION&gt;10,A&lt;/OPTION&gt;&lt;OPTION selected&gt;20,B&lt;/OPTION&gt;". The
		/// comparison uses the raw text, while the output is HTML-encoded.
		/// </summary>
		private string get_EditOption(string strOld)
		{
			string strOption=null;
			bool bSelect=false;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText="select  工序号,工序名称   from  工艺路线_工艺文件  where  物料编号=@bomID";
			cmd.Parameters.AddWithValue("@bomID",Session["bomid"].ToString());
			SqlDataReader reader=cmd.ExecuteReader();
			while(reader.Read())
			{
				if(strOld==reader[0].ToString()+ ","+ reader[1].ToString())
				{
					strOption=strOption+"<OPTION selected>" +Server.HtmlEncode(reader[0].ToString()+","+ reader[1].ToString())+"</OPTION>\t";
					bSelect=true;
				}
				else
					strOption=strOption+"<OPTION>" +Server.HtmlEncode(reader[0].ToString()+","+ reader[1].ToString())+"</OPTION>";

			}
			// When no step matched, including when the row has no step and strOld is null, a
			// selected blank option is added, so saving leaves 相关工序 unchanged.
			if(!bSelect)
				strOption+="<OPTION\tselected>  </OPTION>";
			reader.Close();
			sqlConnection1.Close();
			return strOption;
		}
		/// <summary>
		/// Updates the pair of parent Session["bomid"] and child Session["EventArg"] from the
		/// posted row. The checks match SaveChildItem's quantity and field rules, but failures set
		/// SaveError to "edit". The child id cannot change, because EditChildItem renders no input
		/// for it.
		/// </summary>
		private void SaveEditItem()
		{
			//产品_结构文件
			if(Session["ShowFields_Below"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return ;
			}
			string[] Fields=(string[])Session["ShowFields_Below"];
			ArrayList parms=new ArrayList();

			string strFi=null;

			if(Request.Form["text5"]==null)
			{
				JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1804));
				Session.Add("SaveError","edit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
				return;
			}
			if(Request.Form["text5"].ToString().Trim()=="")
			{
				JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1804));
				Session.Add("SaveError","edit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
				return;
			}
			if(inspect(Request.Form["text5"].ToString().Trim())==-1)
			{
				JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1805));
				Session.Add("SaveError","edit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
				return;
			}
			if(int.Parse(Request.Form["text5"].ToString().Trim())>10000)
			{
				JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1806));
				Session.Add("SaveError","edit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
				return;
			}
			// The SET list always starts with the quantity, so every later field can prefix ", ".
			strFi=strFi+" 构成数量="+int.Parse(Request.Form["text5"].ToString().Trim());
			for(int i=0;i<=Fields.GetUpperBound(0);i++)
			{
				if(Request.Form[string.Format("text{0}",i.ToString())]!=null && Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
				{
					if(Fields[i]=="产品配制")
					{
						strFi+=", 产品配制=";
						strFi=strFi+ AddParam(parms,Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
					}
					if(Fields[i]=="结构状态")
					{
						strFi+=", 结构状态=";
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()=="A-活动")
							strFi+="'A'";
						else if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()=="O-作废")
							strFi+="'O'";
						else
						{
							strFi+="'T'";
						}
					}
					if(Fields[i]=="相关工序")
					{
						SqlCommand cmd=new SqlCommand();
						cmd.Connection=sqlConnection2;
						sqlConnection2.Open();
						if(Sub(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim())==null)
						{
							continue;
						}
						cmd.CommandText="select  自动编号  from  工艺路线_工艺文件  where  工序号=@procNo";
						cmd.Parameters.AddWithValue("@procNo",Sub(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
						SqlDataReader reader=cmd.ExecuteReader();
						if(reader.Read())
						{
							strFi+=", 相关工序=";
							strFi=strFi+ AddParam(parms,reader[0].ToString());
						}
						reader.Close();
						sqlConnection2.Close();
					}
					if(Fields[i]=="图纸序号")
					{
						if(inspect(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim())==-1)
						{
							JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1803));
							Session.Add("SaveError","edit");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
							return;
						}
						strFi+=", 图纸序号=";
						strFi=strFi+Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
					}
					if(Fields[i]=="生效日期")
					{
						strFi+=", 生效日期=";
						if(InsdateTime(Request.Form[string.Format("text{0}",i)].ToString().Trim(),"生效日期")==-1)
						{
							Session.Add("SaveError","edit");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
							return;
						}
						if(Convert.ToDateTime(Request.Form[string.Format("text{0}",i)].ToString().Trim())<Convert.ToDateTime("1901-01-01"))
						{
							JSUtil.Alert(this,"您输入的生效日期太小！");
							Session.Add("SaveError","edit");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
							return;
						}
						strFi=strFi + AddParam(parms,Convert.ToDateTime(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
					}
					if(Fields[i]=="失效日期")
					{
						strFi+=", 失效日期=";
						if(InsdateTime(Request.Form[string.Format("text{0}",i)].ToString().Trim(),"失效日期")==-1)
						{
							Session.Add("SaveError","edit");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
							return;
						}
						if(Convert.ToDateTime(Request.Form[string.Format("text{0}",i)].ToString().Trim())>Convert.ToDateTime("2079-01-01"))
						{
							JSUtil.Alert(this,"您输入的失效日期太大！");
							Session.Add("SaveError","edit");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
							return;
						}
						strFi=strFi + AddParam(parms,Convert.ToDateTime(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
					}
					if(Fields[i]=="备注说明")
					{
						strFi+=", 备注说明=";
						strFi=strFi + AddParam(parms,Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
					}
				}
			}
			SqlCommand cmd1=new SqlCommand();
			cmd1.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			// The WHERE parameters are added after the loop, so their numbers follow the SET
			// parameters. For example: set 构成数量=5, 备注说明=@p0 where 父项编号=@p1 and 子项编号=@p2.
			cmd1.CommandText=string.Format("  update 产品结构_结构文件   set  {0}  where  父项编号={1} and  子项编号={2}",strFi,AddParam(parms,Session["bomid"].ToString()),AddParam(parms,Session["EventArg"].ToString()));
			foreach(SqlParameter parm in parms)
				cmd1.Parameters.Add(parm);
			try
				{
					cmd1.ExecuteNonQuery();
				} 
				catch(System.Exception Err)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+Err.Message);
					this.sqlConnection1.Close();
					return;
				}
			this.sqlConnection1.Close();
		}
		/// <summary>
		/// Reloads the list and turns the row whose column 0 equals strChildItem into input
		/// controls named text{i}, which SaveEditItem reads on the next save.
		/// </summary>
		private void EditChildItem(string strChildItem)
		{
			if(Session["bomid"]!=null)
			{
				if(ShowAll()==-1)
					return ;
				this.dataView=(DataView)this.DataGridPro1.DataSource;
				string[] Fields=(string[])Session["ShowFields_Below"];
				int n=0;
				// n ends as the index of the first matching row in the view.
				for(;n<this.dataView.Count;n++)
					if(this.dataView[n][0].ToString()==strChildItem)
							break;
				if(Session["ProductItem"]!=null)
				{
					this.dataView[n][6]=Session["ProductItem"].ToString();
					Session.Remove("ProductItem");
				}
				for(int i=0;i<DataGridPro1.theDataGrid.Items[0].Cells.Count;i++)
				{
					// The id cell is left as text, so the key of the edited pair cannot change.
					if(Fields[i]=="子项物料编号")
					{
						continue;
					}
					else if(Fields[i]=="结构状态")
						DataGridPro1.theDataGrid.Items[n].Cells[i].Text=string.Format("<SELECT style=\"WIDTH: 100px;FONT-SIZE: 9pt\" name=\"text{0}\" ><OPTION selected>A-活动</OPTION> <OPTION >O-作废</OPTION><OPTION >T-试制</OPTION></SELECT>",i.ToString());
					else if(Fields[i]=="相关工序")
					{
						// The stored 自动编号 is turned into "工序号,工序名称" so the current step can be
						// preselected in the list.
						string strOldOption=get_IdName(this.dataView[n][i].ToString());
						DataGridPro1.theDataGrid.Items[n].Cells[i].Text=string.Format("<SELECT style=\"WIDTH: 100px;\" name=\"text{0}\" > {1} </SELECT>",i.ToString(),get_EditOption(strOldOption));
					}
					else if(Fields[i]=="生效日期")
					{
						if(this.dataView[n][i].ToString()!="")
							DataGridPro1.theDataGrid.Items[n].Cells[i].Text=string.Format("<INPUT  style=\"FONT-SIZE: 9pt\" type=\"text\" value=\"{0}\"   name=\"text{1}\"   >",Convert.ToDateTime(this.dataView[n][i].ToString()).ToShortDateString()
								,i.ToString());
						else
							DataGridPro1.theDataGrid.Items[n].Cells[i].Text=string.Format("<INPUT  style=\"FONT-SIZE: 9pt\" type=\"text\" value=\"\"   name=\"text{0}\"   >"
								,i.ToString());
					}
					else if(Fields[i]=="失效日期")
					{
						if(this.dataView[n][i].ToString()!="")
							DataGridPro1.theDataGrid.Items[n].Cells[i].Text=string.Format("<INPUT  style=\"FONT-SIZE: 9pt\" type=\"text\" value=\"{0}\"   name=\"text{1}\"   >",Convert.ToDateTime(this.dataView[n][i].ToString()).ToShortDateString()
								,i.ToString());
						else
							DataGridPro1.theDataGrid.Items[n].Cells[i].Text=string.Format("<INPUT  style=\"FONT-SIZE: 9pt\" type=\"text\" value=\"\"   name=\"text{0}\"   >"
								,i.ToString());
					}
					else if(Fields[i]=="产品配制")
					{

						// 产品配制 becomes editable only under a matrix parent. Otherwise the cell
						// keeps its display text and posts nothing.
						if(IsMatrix(Session["bomid"].ToString())==1)
							DataGridPro1.theDataGrid.Items[n].Cells[i].Text=string.Format("<INPUT  style=\"FONT-SIZE: 9pt\" type=\"text\" value=\"{0}\"   name=\"text{1}\" title=\"选择选项请双击\" ondblclick=\"dblclick1();\" >",Server.HtmlEncode(this.dataView[n][i].ToString()),i.ToString());
						else
						{
							continue;
						}
					}
						
					else
						DataGridPro1.theDataGrid.Items[n].Cells[i].Text=string.Format("<INPUT  style=\"FONT-SIZE: 9pt\" type=\"text\" value=\"{0}\"   name=\"text{1}\"   >",Server.HtmlEncode(this.dataView[n][i].ToString())
							,i.ToString());
				}	
			}
		}

		/// <summary>
		/// Reloads all parent/child pairs. When the double-clicked child is itself a parent, it
		/// stores the id in BelowID and resubmits the main frame to show that item's structure. A
		/// leaf item does nothing.
		/// </summary>
		private void ShowChild(string strChildItemID)
		{
			SqlCommand cmd1=new SqlCommand();
			cmd1.Connection=this.sqlConnection3;
			this.sqlConnection3.Close();
			this.sqlConnection3.Open();
			SqlDataAdapter Adapter=new SqlDataAdapter();
			Adapter.SelectCommand=cmd1;
			DataSet ds=new DataSet();

			//产品_结构文件
			cmd1.CommandText="select  父项编号,子项编号  from  产品结构_结构文件 ";
			Adapter.Fill(ds,"产品_结构文件");
			tblProduct=ds.Tables["产品_结构文件"];
			if(CompareParent(strChildItemID))
			{
				Session.Add("BelowID",strChildItemID);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bomedit_main");
			}
			sqlConnection3.Close();
		}


		/// <summary>
		/// Takes the child id from the key column of the clicked row. The clicked column index is
		/// not used.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int i;
			int iRowIndex=iMouseDblClickedRowIndex;
			i=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField_Below"].ToString());
			string strChildItemID=DataGridPro1.theDataGrid.Items[iRowIndex].Cells[i].Text;

			ShowChild(strChildItemID);
		}
		private void Page_Load(object sender, System.EventArgs e)
		{

            // Requests with no login are sent to the login page, and Response.End stops the rest
            // of the page.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
			// In 产品结构维护 this page is frame_main2 (bomedit_main2): bomedit_main1 hands the
			// parent over as SelectChild, bomedit_top asks to save with SaveExit / SaveContinue and
			// ends adding or editing with Exit.
			if(Session["SelectChild"]!=null)
			{
				Session["bomid"]=Session["SelectChild"].ToString();
				Session.Remove("SelectChild");
			}
			// The save mode follows the current Event: Edit gives IsEdit and anything else gives
			// IsAdd. SaveExit ends the add or edit, while SaveContinue keeps Event, so the form is
			// rendered again below.
			if(Session["SaveExit"]!=null || Session["SaveContinue"]!=null)
			{
				Session["Save"]=(Session["Event"]!=null && Session["Event"].ToString()=="Edit") ? "IsEdit" : "IsAdd";
				if(Session["SaveExit"]!=null)
					Session["Event"]=null;
				Session.Remove("SaveExit");
				Session.Remove("SaveContinue");
			}
			if(Session["Exit"]!=null)
			{
				Session["Event"]=null;
				Session.Remove("Exit");
			}
			// ShowAll after each save shows the stored result, whether the save succeeded or
			// failed.
			if(Session["Save"]!=null)
				if(Session["Save"].ToString()=="IsAdd")
				{
					SaveChildItem();
					ShowAll();
					Session.Remove("Save");
				}
				else if(Session["Save"].ToString()=="IsEdit")
				{
					SaveEditItem();
					ShowAll();
					Session.Remove("Save");
				}
			// ViewState and Session values are typed object, so != compares references, not string
			// contents.
			if(this.ViewState["bomid"]==null && Session["bomid"]!=null ||  this.ViewState["bomid"]!=Session["bomid"])
			{
				ShowAll();
				this.ViewState["bomid"]=Session["bomid"];
			}
			// After a delete elsewhere, the list is refreshed and the request ends before any
			// event handling.
			if(Session["DeleteShow"]!=null)
			{
				ShowAll();
				Session.Remove("DeleteShow");
				return;
			}

			// Handlers are attached on every load, because each request gets a new page and
			// control instance.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			if(!IsPostBack)
			{
	
				UIUtil.ResetDataGridColumnWidth(DataGridPro1, 69);
			}

			// Add and Edit leave Event set, so each later request renders the form again until
			// Save or Exit clears it. The other events run once and then clear Event.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Add":
					{
						AddChildItem();
						break;
					}
					case "Edit":
					{
						// 产品结构维护 edits the child chosen in this list, under the parent bomedit_main1 hands over
						if(Session["ParentIdofMateriel"]!=null)
							Session["bomid"]=Session["ParentIdofMateriel"].ToString();
						// The edited child is the first selected row, decoded and trimmed. Without
						// a selection, the EventArg from an earlier request is used. SaveEditItem
						// later keys its update on the same EventArg.
						if(Session["DataGridSelection_Below"]!=null)
							Session["EventArg"]=Server.HtmlDecode(((string[])Session["DataGridSelection_Below"])[0]).Trim();
						EditChildItem(Session["EventArg"].ToString());
						break;
					}
					case "Print":
					{
						Session["Event"]=null;
						Print(DataGridPro1.theDataGrid);
						break;
					}
					case "ShowAll":
					case "Search":
					case "Filter":
					{
						ShowFound(Session["Event"].ToString());
						Session["Event"]=null;
						break;
					}
					case "Delete":
					case "DeletePart":
					{
						DeleteChildItem(Session["Event"].ToString());
						Session["Event"]=null;
						break;
					}
					case "Output":
					{
						Output();
						Session["Event"]=null;
						break;
					}
				}
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the Init handler before base.OnInit raises Init, so
		/// bomedit_below_Init runs inside this call.
		/// </summary>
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
			this.ID="bomedit_below";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init+=new EventHandler(bomedit_below_Init);
		}
		#endregion

		/// <summary>
		/// On the first request, it resets the field lists in Session to all thirteen names, with
		/// the child id as key field. On every request, it adds one bound column per name, because
		/// columns added in code are not kept between requests. DataField matches the aliases in
		/// ShowAll's select list, and the column index is the text{i} index used by the save code.
		/// </summary>
		private void bomedit_below_Init(object sender, EventArgs e)
		{
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection_Below");	
				Session.Remove("AllFields_Below");
				Session.Remove("ShowFields_Below");
				Session.Remove("KeyField_Below");
				Session.Remove("OrderField_Below");
				Session.Remove("NoOrderFields_Below");
				string[] strFields=new string[]{"子项物料编号"
											   ,"物料名称"
											   ,"物料序号"
											   ,"购制代码"
											   ,"构成单位"
											   ,"构成数量"
											   ,"产品配制"
											   ,"结构状态"
											   ,"相关工序"
											   ,"图纸序号"
											   ,"生效日期"
											   ,"失效日期"
											   ,"备注说明"};
				Session.Add("AllFields_Below",strFields);
				Session.Add("ShowFields_Below",strFields	);
				Session.Add("KeyField_Below",strFields[0]);
				Session.Add("NoOrderFields_Below","");
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			string[] Fields=(string[])Session["ShowFields_Below"];
			for(int i=0;i<=Fields.GetUpperBound(0);i++)
			{
				BoundColumn boundColumn=new BoundColumn();
				boundColumn.HeaderText=Fields[i];
				boundColumn.DataField=Fields[i];
				this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}
	}
}
