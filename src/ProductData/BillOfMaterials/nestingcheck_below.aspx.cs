/*
 * Finds materials that lie on a loop in the product structure and lists them in a grid driven by
 * session events. On every request the Init handler rebuilds the grid's bound columns from
 * Session["ShowFields"], resetting the field lists on a first visit; Page_Load then runs the
 * action that Session["Event"] names. The InspectBom event loads materials and parent/child rows,
 * walks down from each material in the requested range, and collects looped IDs in strErrorID,
 * which ShowErrorMsg turns into a query on 物料档案_基本档案. The bound result is kept in ViewState and
 * Session; Search and Filter rework that stored table, while Print and Output work from the grid.
 */
namespace brametra.ProductData.BillOfMaterials
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;
	using System.Collections;
	/// <summary>
	///		产品数据管理>>产品结构管理>>结构嵌套检查>>嵌套列表: the page nestingcheck_top shows in frame_below.
	/// </summary>
	public class nestingcheck_below : System.Web.UI.Page
	{
		/// <summary>
		/// One adapter shared by InitData and ShowErrorMsg; each sets its SelectCommand before
		/// filling.
		/// </summary>
		protected SqlDataAdapter  sqlAdapter = new System.Data.SqlClient.SqlDataAdapter();
		/// <summary>
		/// Holds the material and structure tables InitData fills, each under its own name.
		/// </summary>
		protected DataSet dataSet            = new DataSet();
		protected SqlCommand sqlSelectCmd    = new System.Data.SqlClient.SqlCommand();
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1  = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.DataTable tblProduct  = new System.Data.DataTable();
		protected System.Data.DataTable tblBomNew   = new System.Data.DataTable();
		/// <summary>
		/// Comma-terminated IDs of looped materials, e.g. "A,B,"; null means no loop was found in
		/// this request, which ShowErrorMsg reads as a request to reuse the stored result.
		/// </summary>
		protected string strErrorID =null;
		protected System.Data.DataTable tblError = new DataTable();
		protected bool bF = false;//判断当前页是否为第一次访问
		/// <summary>
		/// Trimmed material ID → row index in tblBomNew, filled by InitData; Add throws
		/// ArgumentException if two IDs are equal after trimming.
		/// </summary>
		protected Hashtable hashList = new Hashtable();


		#region 判断子项是否为外购件（购制属性为P）
		/// <summary>
		/// Looks the ID up in hashList and returns 1 when that row's 购制 is "P", else -1; an unknown
		/// ID makes the unboxing cast of null throw, and the catch turns that into -1.
		/// </summary>
		private int IsBuy(string  strBomID)
		{
			int i;
			try
			{
				i = (int)hashList[strBomID];//判断物料编号对应的序号
			}
			catch
			{
				return -1;
			}
			if(tblBomNew.Rows[i][1].ToString().Trim() == "P")
				return 1;
			else
				return -1;

		}
		#endregion


		#region 初始化数据
		/// <summary>
		/// Loads all materials with their 购制 flag sorted by ID, maps each to its row, then loads
		/// every parent/child row of the structure file. Closing first lets Open succeed even if
		/// the connection was left open.
		/// </summary>
		private void InitData()
		{
			sqlSelectCmd.CommandText = "select  物料编号,购制  from  物料档案_基本档案      order by  物料编号  ";
			sqlSelectCmd.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlAdapter.SelectCommand = sqlSelectCmd;
			sqlAdapter.Fill(dataSet, "物料_物料编号_new");
			tblBomNew = dataSet.Tables["物料_物料编号_new"];

			//建立物料编号与次序号对应关系				
			int rowBomNewCount = tblBomNew.Rows.Count;
 			for(int i =0 ;i<rowBomNewCount;i++)
			{
				hashList.Add(tblBomNew.Rows[i][0].ToString().Trim(),i);
			}
			
			// Only the text changes: the adapter still holds this command, so the next Fill runs
			// the structure query on the already open connection.
			sqlSelectCmd.CommandText = "select  父项编号,子项编号  from  产品结构_结构文件 ";
			sqlAdapter.Fill(dataSet,"产品_结构文件");
			tblProduct = dataSet.Tables["产品_结构文件"];
			sqlConnection1.Close();
		}
		#endregion
		
		#region 显示列表信息
		/// <summary>
		/// With strErrorID null it rebinds the table kept in ViewState, or does nothing if there is
		/// none; otherwise it looks up each listed ID in 物料档案_基本档案, selecting the ShowFields
		/// columns and sorting by OrderField when set.
		/// </summary>
		private void ShowErrorMsg()
		{
			if(strErrorID==null && this.ViewState["tblError"]!=null)
			{
				tblError = (DataTable)this.ViewState["tblError"];
				this.DataGridPro1.DataSource = tblError;
				this.DataGridPro1.DataBind();
				return;
			}
			if(strErrorID==null)
				return;
			// For "A,B," this gives "A,B", which splits into {"A","B"}.
			string strErrorID1 = strErrorID.Remove(strErrorID.Length-1,1);//去掉最后一个逗号
			string[] strErrorIDID = strErrorID1.Split(',');
			System.Data.SqlClient.SqlCommand sqlConnection2 = new SqlCommand();
			sqlConnection2.Connection = sqlConnection1;
			sqlConnection2.CommandTimeout = 1000;
			DataSet dataSet1 = new DataSet();
			string strSearch=null;
			// The upper bound is the last index, so after ID 0 seeds the clause the loop adds IDs
			// 1 through n-1.
			float strErrorIDIDLength =strErrorIDID.GetUpperBound(0);
			int i,j;
			
			// Quotes inside an ID are doubled within the literal; {"A","B"} yields 物料编号='A' or
			// 物料编号= 'B'.
			strSearch = "物料编号='"+strErrorIDID[0].Replace("'","''")+"'"	;
			for(i=1;i<=strErrorIDIDLength;i++)
			{
				strSearch=strSearch+" or  物料编号= '"+ strErrorIDID[i].Replace("'","''")+"'";
			}

			//获取显示字段
			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			string[] strShowField = (string[])Session["ShowFields"];
			// Columns are joined in ShowFields order: {"物料编号","物料名称"} gives select  物料编号,物料名称.
			sqlConnection2.CommandText = "select  "+ strShowField[0];
			for(int k=1;k<=strShowField.GetUpperBound(0);k++)
			{
				sqlConnection2.CommandText=sqlConnection2.CommandText +","+ strShowField[k];
			}
			sqlConnection2.CommandText += string.Format("  from  物料档案_基本档案   where   {0} ",strSearch);
			//获取排序字段
			if(Session["OrderField"]!=null)
			{
				sqlConnection2.CommandText=sqlConnection2.CommandText +" order by "+ Session["OrderField"].ToString();
			}
			// Close before Open so an already open connection does not make Open throw; Fill
			// leaves it open, and the Close after it ends it.
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlAdapter.SelectCommand = sqlConnection2;
			sqlAdapter.Fill(dataSet1,"Table1");
			sqlConnection1.Close();
			tblError = dataSet1.Tables["Table1"];
			this.DataGridPro1.DataSource = tblError;
			this.DataGridPro1.DataBind();
			// The latest result is kept in ViewState and Session, replacing any earlier one.
			this.ViewState["tblError"] = tblError;		

			//暂存DataTable,以便向导使用
			Session["tblErrorBom"] = tblError;		
		}
		#endregion

        #region Search比照部分的获得

        /// <summary>
        /// Rebinds the stored table, then hides each grid row in which no cell's text contains
        /// Session["EventArg"]; the test is a case-sensitive substring match, and the stored table
        /// keeps every row.
        /// </summary>
        private void ShowSearchResult()
        {
            if (this.ViewState["tblError"] == null)
                return;
            DataTable dtList = (DataTable)ViewState["tblError"];

            this.DataGridPro1.DataSource = dtList;
            this.DataGridPro1.DataBind();
            string strSearch = null;
            bool bItemMatches = false;

            if (Session["EventArg"] != null)
            {
                strSearch = Session["EventArg"].ToString();
            }

            for (int itemIndex = 0; itemIndex < this.DataGridPro1.theDataGrid.Items.Count; itemIndex++)
            {
                bItemMatches = false;

                // get value from one item and search all cells for the value
                for (int col = 0; col < this.DataGridPro1.theDataGrid.Columns.Count; col++)
                {
                    if (this.DataGridPro1.theDataGrid.Items[itemIndex].Cells[col].Text.IndexOf(strSearch) != -1)
                    {
                        bItemMatches = true;
                    }
                }

                if (!bItemMatches)
                {
                    this.DataGridPro1.theDataGrid.Items[itemIndex].Visible = false;
                }
            }
        }
        #endregion

        #region Filter Result
        /// <summary>
        /// Session["EventArg"] is a DataTable.Select filter expression applied to the stored table,
        /// e.g. 物料分类 = 'X'; the matching rows are copied into a new table that is bound in place of
        /// the stored one, which stays unchanged.
        /// </summary>
        private void ShowFilterResult()
        {
            if (this.ViewState["tblError"] == null)
                return;
            if (Session["EventArg"] == null)
                return;
            DataTable dtList = (DataTable)ViewState["tblError"];
            DataRow[] rows = dtList.Select(Session["EventArg"].ToString());
            DataTable dtbl = new DataTable();
            for (int i = 0; i < dtList.Columns.Count; i++)
            {
                // Every new column is text, as each value below is copied as a string.
                dtbl.Columns.Add(new DataColumn(dtList.Columns[i].ColumnName,typeof(string)));
            }
            // With no match GetUpperBound returns -1, so no rows are copied and the grid binds to
            // an empty table.
            for (int i = 0; i <= rows.GetUpperBound(0); i++)
            {
                DataRow dtorow = dtbl.NewRow();
                for (int j = 0; j < dtbl.Columns.Count; j++)
                {
                    dtorow[j] = rows[i][j].ToString();
                }
                dtbl.Rows.Add(dtorow);
            }
            this.DataGridPro1.DataSource = dtbl;
            this.DataGridPro1.DataBind();
        }
        #endregion

        #region 数据输出
        /// <summary>
        /// Takes the grid's current content as a table, names it, leaves it in
        /// Session["dtOutputSrc"] for Output.aspx, and writes a script that opens that page in a
        /// modal dialog through CommonPage/Frame.aspx.
        /// </summary>
        private void Output()
        {
            DataTable newtblSrc = DataGridPro1.GenSourceTable();
            newtblSrc.TableName = "产品结构_嵌套物料";		
            Session["dtOutputSrc"] = newtblSrc;
            string scripts = "<script language=javascript>";
            scripts = scripts + "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
            scripts += "</script>";
            Response.Write(scripts);		
        }
        #endregion	
		
		#region Print
		/// <summary>
		/// Builds a client script that sets SetColWidth to a JavaScript string concatenation of one
		/// col element per visible column, each 100 wide, then sets the title and calls the
		/// client-side Print function.
		/// </summary>
		private void Print(DataGrid theDataGrid)
		{
			string scripts = "<script language=javascript>";	
			//SetColWidth
			DataGridColumn dgc;
			string [] strs= new string[theDataGrid.Columns.Count];
			int colCount=0;
			for(int i=0;i<theDataGrid.Columns.Count;i++)
			{
				dgc = theDataGrid.Columns[i];
				if(dgc.Visible)
				{
					// strs is sized for all columns but only visible ones are filled; with 5
					// columns of which 4 are visible, colCount ends at 4 and Join uses just those
					// 4 entries.
					strs[colCount++]="\"<col colKey='" + dgc.HeaderText +  "' colWidth='100' colSelect='block'/>\"";
				}
			}
			string result = string.Join("+",strs,0,colCount);
			scripts = scripts + "SetColWidth=" + result  + ";\n";	

			scripts = scripts + "title1=\"产品结构_嵌套物料\";\n";
			scripts = scripts + "Print(\"产品结构_嵌套物料\");";

			scripts += "</script>";
			// Registered under the key "_print", so the script is emitted once in the page even if
			// it is registered again.
			RegisterStartupScript("_print",scripts);
		}
		#endregion
		
		#region Inspector_Bom
		/// <summary>
		/// Returns -1 when an item of the range (物料编号 between BeginBomID and EndBomID, ALL for
		/// no bound) reaches itself again going down its structure; every item on such a loop is
		/// gathered in strErrorID. Returns 0 when there is none.
		/// </summary>
		private int InspectBom()
		{
			// null means no bound on that side; "ALL" from the session also leaves it null.
			string strBeginBomID = null;
			string strEndBomID = null;
			// Both keys must be present for either bound to apply; they are removed once read, so
			// a later check without new values covers every material.
			if(Session["BeginBomID"] != null && Session["EndBomID"] != null)
			{
				if(Session["BeginBomID"].ToString() != "ALL")
					strBeginBomID = Session["BeginBomID"].ToString();
				if(Session["EndBomID"].ToString() != "ALL")
					strEndBomID = Session["EndBomID"].ToString();
				Session.Remove("BeginBomID");
				Session.Remove("EndBomID");
			}
			// Locks application state so that, across all sessions, only one check at a time runs
			// InitData and the search.
			Application.Lock();
			InitData();
			Hashtable hashChild = new Hashtable();
			// Parent → list of children, built from the structure rows; a material with no
			// children gets no entry.
			for(int i = 0; i < tblProduct.Rows.Count; i++)
			{
				string strPar = tblProduct.Rows[i][0].ToString().Trim();
				if(hashChild[strPar] == null)
					hashChild[strPar] = new ArrayList();
				((ArrayList)hashChild[strPar]).Add(tblProduct.Rows[i][1].ToString().Trim());
			}
			Hashtable hashError = new Hashtable();
			for(int i = 0; i < tblBomNew.Rows.Count; i++)
			{
				string strBomID = tblBomNew.Rows[i][0].ToString().Trim();
				// Materials outside the range are skipped: with Begin "A100" and End "A200",
				// "A150" is checked and "A300" is not.
				if((strBeginBomID != null && strBomID.CompareTo(strBeginBomID) < 0) || (strEndBomID != null && strBomID.CompareTo(strEndBomID) > 0))
					continue;
				ArrayList alPath = new ArrayList();
				// The path starts at the root, so a child equal to the root closes a loop;
				// hashDone is new for each root.
				alPath.Add(strBomID);
				FindLoop(strBomID, hashChild, alPath, new Hashtable(), hashError);
			}
			Application.UnLock();
			// IDs come out in Hashtable key order, which is unsorted; ShowErrorMsg sorts only when
			// OrderField is set.
			foreach(string strID in hashError.Keys)
				strErrorID = strErrorID + strID + ",";
			if(strErrorID == null)
				return 0;
			return -1;
		}

		/// <summary>
		/// Goes down from the last item of alPath; a child already on the path closes a loop, and
		/// the items from it to the end of the path are put in hashError.
		/// </summary>
		private void FindLoop(string strBomID, Hashtable hashChild, ArrayList alPath, Hashtable hashDone, Hashtable hashError)
		{
			// Stops at a material with no children or one already expanded from this root, so each
			// material is expanded at most once per root.
			ArrayList alChild = (ArrayList)hashChild[strBomID];
			if(alChild == null || hashDone[strBomID] != null)
				return;
			hashDone[strBomID] = 1;
			foreach(string strChild in alChild)
			{
				// With path A,B,C and C having child B, iAt is 1, so B and C go into hashError;
				// the child is not entered again, which keeps the walk from circling.
				int iAt = alPath.IndexOf(strChild);
				if(iAt >= 0)
				{
					for(int k = iAt; k < alPath.Count; k++)
						hashError[alPath[k]] = 1;
					continue;
				}
				alPath.Add(strChild);
				FindLoop(strChild, hashChild, alPath, hashDone, hashError);
				// Removes the child after its subtree so the path again ends at strBomID for the
				// next sibling.
				alPath.RemoveAt(alPath.Count - 1);
			}
		}
		#endregion

		#region 执行数据库库存检查
		/// <summary>
		/// When a loop is found, shows the list, sets Session["Show"] and submits nestingcheck_top
		/// in frame_top; otherwise sets Session["Clear"], submits that page and alerts that no
		/// nesting was found.
		/// </summary>
		private void InspectRecord()
		{
			if(InspectBom() == -1)
			{
				ShowErrorMsg();		
				Session.Add("Show","yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].nestingcheck_top");//刷新顶层框架的相应页，为便于输出导入向导
			}
			else
			{
				Session.Add("Clear","yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].nestingcheck_top");//刷新顶层框架的相应页，为便于输出导入向导
				JSUtil.Alert(this, "此次检查没有发现结构嵌套！");
			}	
		}
		#endregion

	
 
		#region Page_Load（）
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]== null || Session["uid"].ToString() =="")
			{
				// Response.End stops the request here, so nothing below runs without a login.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)//该页第一次访问
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,71);//设置列表列宽度的初值
				bF = false;//本页第一次访问时，标记为FALSE
			}

		    //列表内部事件
			if(Session["Event"]!=null)
			{
				// Each known action sets Session["Event"] back to null so a later postback does
				// not repeat it; an unknown value is left in place.
				string sEvent = Session["Event"].ToString();
				switch(sEvent)
				{
					case "ShowAll":
						ShowErrorMsg();//列表内部事件ShowAll
						Session["Event"] = null;
						break; 
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
					case "InspectBom":
						InspectRecord();//列表内部事件InspectorRecord()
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
					default:
						break;
				}
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码編辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.nestingcheck_below_Init);

		}
		#endregion

		/// <summary>
		/// On a first visit clears and resets the session keys the list tools read and drops the
		/// stored result; on every request adds one BoundColumn per ShowFields entry, since columns
		/// added in code are not kept between requests and must exist before view state is loaded.
		/// </summary>
		private void nestingcheck_below_Init(object sender, System.EventArgs e)
		{
			//states of DataGrid
			if(!IsPostBack)//如果是第一次状态，全部变量初始化；
			{
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				Session.Remove("tblErrorBom");//列表内部事件保存变量
				this.ViewState.Remove("tblError");
	
			
				//dataGrid显示内容
				string[] strAllFields = new string[5];
				strAllFields[0] = "物料编号";
				strAllFields[1] = "物料名称";
				strAllFields[2] = "物料规格";
				strAllFields[3] = "物料序号";
				strAllFields[4] = "物料分类";
				// AllFields and ShowFields start with the same five fields; KeyField is 物料编号 and
				// NoOrderFields is empty.
				Session.Add("AllFields",strAllFields);
				Session.Add("ShowFields",strAllFields);
				Session.Add("KeyField",strAllFields[0]);
				Session.Add("NoOrderFields","");

		
				//DataGrid对齐方法，Left,Center,Full
				DataGridPro1.Align = DataGridPro.GridAlign.Full;	

			}
			//设置DataGrid不可选定
            DataGridPro1.bAllowSelection = false;
			//设置DataGridPro1的行有显示列；
			string[] strShowFields = (string[])Session["ShowFields"];
			//显示数据列
			for(int i = 0;strShowFields != null && i <= strShowFields.GetUpperBound(0);i++)
			{
				//	创建数据表列
				BoundColumn  myBoundColumn = new BoundColumn();
				myBoundColumn.HeaderText = strShowFields[i];
				myBoundColumn.DataField = strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}

	}
}
