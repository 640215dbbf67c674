/*
 * Lists sales order lines in a grid and, for the lines a user ticks, runs a material requirements
 * explosion and writes the resulting supply-demand rows to the database in one transaction.
 * Page_Load acts on session flags: an input array loads order lines through a stored procedure,
 * Calculate runs MainPro, and Unite merges ticked orders through another procedure. MainPro loads
 * bill-of-material and material control tables, checks the structure for cycles while assigning
 * low-level codes, then nets demand against on-hand stock level by level, adding child demand rows
 * as it goes. All steps share the DataSet, the hashtables and the row counters held in fields, so
 * they must run in MainPro's order within one request.
 */
namespace brametra.PlanManage.BomPlan
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.PlanManage;
	using brametra.CustomControl;
	using System.Collections;

	/// <summary>
	///		剔单。不计算库存
	/// </summary>
	public class spread06 : System.Web.UI.Page
	{
		/// <summary>
		/// The four commands share one connection and are wired to the adapter in
		/// PrepareSqlOperation; each loading method rewrites the select command's text, type and
		/// timeout before filling.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand =new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand =new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand =new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand =new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection =new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter=new System.Data.SqlClient.SqlDataAdapter();
		/// <summary>
		/// Holds every working table of one request, keyed by table name; a Fill call that names an
		/// existing table adds its rows to that table.
		/// </summary>
		protected System.Data.DataSet theDataSet=new System.Data.DataSet();
	
        /// <summary>
        /// Maps a material number to its row index in the material control table; it is filled by
        /// SeqByMater and used to look up lead time, order base and other control fields.
        /// </summary>
        protected Hashtable thePositionHashtable = new Hashtable();
		/// <summary>
		/// Keyed by material number. SeqByMater stores lists of child numbers for LLCById.
		/// RowByMater clears it and stores lists of structure-table row indices for the explosion,
		/// so what it holds depends on which of the two ran last.
		/// </summary>
		protected Hashtable theStructHashtable   = new Hashtable();
		/// <summary>
		/// Maps a material number to the list of row indices in the demand table that belong to
		/// that material; RequireByRow reorders each list by date and appends the indices of new
		/// child rows.
		/// </summary>
		protected Hashtable theRequireHashtable  = new Hashtable();
		/// <summary>
		/// Set by LLCById when it reaches a material already on the current path; strCycId then
		/// holds that material's number.
		/// </summary>
		protected bool bCyc = false;
		protected string strCycId=null;
		/// <summary>
		/// Highest low-level code found in the control table by RowByMater; MainPro processes
		/// levels 0 through this value.
		/// </summary>
		protected int iLevel = 0;

		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Index that the next row added to the demand table will have. It stays equal to the row
		/// count because every add in ChooseDataIntoTable and RequireByRow increments it.
		/// </summary>
		protected int rowseq = 0;
        /// <summary>
        /// Running counter appended to each generated plan number in PutData, wrapping from 9999
        /// back to 0; it starts at 0 on every request.
        /// </summary>
        protected int DifferentRowSeq = 0;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request, the first one included, because the page object and its
			// connection are rebuilt each time.
			PrepareSqlOperation();

			// First render: an empty table with the seven grid columns is bound so only the
			// headers show, and nothing else runs.
			if(!IsPostBack)
			{
				// 初始化
				DataGridPro1.DataSource = VirtualTable();
				DataGridPro1.DataBind();
				return;
			}
			// The input array carries the start date, the end date and the third filter value in
			// that order. It is copied to view state and removed from the session so that only
			// this postback reloads the order lines.
			if(Session["spread01Input"]!=null)
			{
				ViewState.Add("Input",Session["spread01Input"]);
				string[] strArrayInput=(string[])ViewState["Input"];
				Session["spread01Input"]=null;
				OrderTable(strArrayInput[0].ToString(),strArrayInput[1].ToString(),strArrayInput[2].ToString());
				BindData();
				return;
			}
			if(Session["spread01Cal"]!=null)
			{
			
				// The action flag is cleared in every branch so a later postback does not repeat
				// it.
				switch(Session["spread01Cal"].ToString())
				{
					case "Calculate":
						Session["spread01Cal"]=null;
						MainPro();
                     
						// The Over flag is set whatever MainPro returned, and JSUtil.SubmitForm is
						// then called with the frame path of the list page.
						Session.Add("spread06Result","Over");
                        JSUtil.SubmitForm(this, "top.frames['frame01'].spread01");

						return;
					case "Unite":
						Session["spread01Cal"]=null;
						UniteData();
						return;
					default:
						Session["spread01Cal"]=null;
                        return;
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
			this.Init += new System.EventHandler(this.spread06_Init);

		}
		#endregion

		//数据准备，创建数据连接，创建SqlCommand对象指定数据连接，创建SqlDataAdapter
		//对象指定对应的command对象。
		private void PrepareSqlOperation(){
			// The connection string comes from the BrametraSqlConnectionString app setting. The
			// connection is left closed, so each Fill opens and closes it on its own.
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			theSqlSelectCommand.Connection    = theSqlConnection;
			theSqlInsertCommand.Connection    = theSqlConnection;
			theSqlDeleteCommand.Connection    = theSqlConnection;
			theSqlUpdateCommand.Connection    = theSqlConnection;

			theSqlDataAdapter.SelectCommand   = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand   = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand   = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand   = theSqlUpdateCommand;

			// Table lookups and filters on theDataSet compare strings case-sensitively.
			theDataSet.CaseSensitive          = true;
		}

		/// <summary>
		/// Fills the structure table from pr_spread0601 for the cycle check. It returns 0 on
		/// success; otherwise it shows the error in the browser and returns -1 so MainPro stops.
		/// </summary>
		private int  Parent2Child()
		{
			//取数据
			theSqlSelectCommand.CommandText = "[pr_spread0601]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
            theSqlSelectCommand.CommandTimeout = 360;
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"产品结构_结构文件");
			}
			catch(Exception e)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[产品结构_结构文件]取数据不成功，重新再来。\n"+e.ToString());
				return -1;
			}
			theSqlConnection.Close();
			
			return 0;
		}

		/// <summary>
		/// Loads the material control table from pr_spread0602; its row order defines the positions
		/// stored by SeqByMater.
		/// </summary>
		private int  Control2Parent()
		{
			//取数据
			theSqlSelectCommand.CommandText = "[pr_spread0602]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"物料档案_控制档案");
			}
			catch(Exception e)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[物料档案_控制档案]取数据不成功，重新再来。\n"+e.ToString());
				return -1;
			}
			theSqlConnection.Close();
			return 0;
		}

		/// <summary>
		/// Replaces the structure table with rows from pr_spread0603. Clear keeps the columns but
		/// drops the rows loaded by Parent2Child, which Fill would otherwise add to.
		/// </summary>
		private int  StructionTable()
		{

			if(theDataSet.Tables.Contains("产品结构_结构文件"))
			{
				theDataSet.Tables["产品结构_结构文件"].Clear();
			}
			//取数据
			theSqlSelectCommand.CommandText = "[pr_spread0603]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;

			try
			{
				theSqlDataAdapter.Fill(theDataSet,"产品结构_结构文件");
			}
			catch(Exception e)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[产品结构_结构文件]取数据不成功，重新再来。\n"+e.ToString());
				return -1;
			}
			theSqlConnection.Close();
			return 0;
		}
		
		/// <summary>
		/// Loads the factory calendar that DateWork searches; only dates present in this table
		/// count as working days.
		/// </summary>
		private int GetCalendar()
		{
			//取数据
			theSqlSelectCommand.CommandText = "[WorkCalendar]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
            theSqlSelectCommand.CommandTimeout = 3600;
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"基础信息_工厂日历");
			}
			catch(Exception e)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[基础信息_工厂日历]取数据不成功，重新再来。"+e.ToString());
				return -1;
			}
			return 0;
		}

		private int Order(string DateStart,string DateEnd,string Prloc)
		{
			theSqlSelectCommand.CommandText = "pr_spread0604";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
            theSqlSelectCommand.CommandTimeout = 360;

			theSqlSelectCommand.Parameters.Clear();
			
			SqlParameter paDateStart    =theSqlSelectCommand.Parameters.Add("@DateStart",SqlDbType.NVarChar,10);
			SqlParameter paDateEnd      =theSqlSelectCommand.Parameters.Add("@DateEnd",SqlDbType.NVarChar,10);
		
			SqlParameter paPrloc      =theSqlSelectCommand.Parameters.Add("@Prloc",SqlDbType.NVarChar,10);

			if(DateStart!=null && DateStart.Trim()!="")
			{
				paDateStart.Value  = DateStart;
			}
			else
			{
				paDateStart.Value  = System.DBNull.Value;
			}

			if(DateEnd!=null && DateEnd.Trim()!="")
			{
				paDateEnd.Value    = DateEnd;
			}else
			{
				paDateEnd.Value     = System.DBNull.Value;
			}

			if(Prloc!=null && Prloc.Trim()!="")
			{
				paPrloc.Value   	= Prloc;
			}
			else
			{
				paPrloc.Value    = System.DBNull.Value;
			}
			
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_预测销售");
			}
			catch(Exception e)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[计划管理_预测销售]取数据不成功，重新再来。\n"+e.ToString());
				return -1;
			}

			theSqlSelectCommand.CommandText = "pr_spread0605";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
            theSqlSelectCommand.CommandTimeout = 360;

			theSqlSelectCommand.Parameters.Clear();
			
			SqlParameter paDateStart1    =theSqlSelectCommand.Parameters.Add("@DateStart",SqlDbType.NVarChar,10);
			SqlParameter paDateEnd1      =theSqlSelectCommand.Parameters.Add("@DateEnd",SqlDbType.NVarChar,10);

			if(DateStart!=null && DateStart.Trim()!="")
			{
				paDateStart1.Value  = DateStart;
			}
			else
			{
				paDateStart1.Value  = System.DBNull.Value;
			}

			if(DateEnd!=null && DateEnd.Trim()!="")
			{
				paDateEnd1.Value    = DateEnd;
			}else
			{
				paDateEnd1.Value     = System.DBNull.Value;
			}
			
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_预测销售");
			}
			catch(Exception e)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[计划管理_预测销售]取数据不成功，重新再来。"+e.ToString());
				return -1;
			}
			
			return 0;
		}
        /// <summary>
        /// Loads candidate order lines for the grid from pr_spread0607; a null or blank argument is
        /// sent as database NULL rather than as an empty string.
        /// </summary>
        private int OrderTable(string DateStart, string DateEnd, string Prloc)
        {
            theSqlSelectCommand.CommandText = "pr_spread0607";
            theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
            theSqlSelectCommand.Parameters.Clear();
            SqlParameter paDateStart = theSqlSelectCommand.Parameters.Add("@DateStart", SqlDbType.NVarChar, 10);
            SqlParameter paDateEnd = theSqlSelectCommand.Parameters.Add("@DateEnd", SqlDbType.NVarChar, 10);

            SqlParameter paPrloc = theSqlSelectCommand.Parameters.Add("@Prloc", SqlDbType.NVarChar, 10);

            if (DateStart != null && DateStart.Trim() != "")
            {
                paDateStart.Value = DateStart;
            }
            else
            {
                paDateStart.Value = System.DBNull.Value;
            }

            if (DateEnd != null && DateEnd.Trim() != "")
            {
                paDateEnd.Value = DateEnd;
            }
            else
            {
                paDateEnd.Value = System.DBNull.Value;
            }

            if (Prloc != null && Prloc.Trim() != "")
            {
                paPrloc.Value = Prloc;
            }
            else
            {
                paPrloc.Value = System.DBNull.Value;
            }
            theSqlSelectCommand.CommandTimeout = 3600;

            try
            {
                theSqlDataAdapter.Fill(theDataSet, "计划管理_预测销售");
            }
            catch (Exception e)
            {
                theSqlConnection.Close();
                JSUtil.Alert(this, "从[计划管理_预测销售]取数据不成功，重新再来。\n" + e.ToString());
                return -1;
            }

            return 0;
        }
		/// <summary>
		/// Walks the control table once, recording each material's position and the list of child
		/// numbers from the structure rows that name it as parent. An item with no structure rows
		/// gets an empty list, so LLCById can iterate its children without a null check.
		/// </summary>
		private void SeqByMater()
		{
			int i =0;
			foreach(DataRow row in theDataSet.Tables["物料档案_控制档案"].Rows)
			{
				thePositionHashtable[row["物料编号"].ToString().Trim()]=i;
				i++;

				string filter ="父项编号='"+ row["物料编号"].ToString().Trim() +"'";
				DataRow[] tmpRows = theDataSet.Tables["产品结构_结构文件"].Select(filter);

				ArrayList tmpAL = new ArrayList();
				foreach (DataRow descRow in tmpRows)
				{
					tmpAL.Add(descRow["子项编号"].ToString().Trim());
				}

				theStructHashtable[row["物料编号"].ToString().Trim()]=tmpAL;
			}
		}

		/// <summary>
		/// Rebuilds theStructHashtable so each parent maps to the indices of its rows in the
		/// structure table loaded by StructionTable. Parents with no rows get no entry, which
		/// RequireByRow treats as nothing to explode.
		/// </summary>
		private void RowByMater()
		{
			theStructHashtable.Clear();

			int level=0;
			foreach(DataRow row in theDataSet.Tables["物料档案_控制档案"].Rows)
			{
				// The low-level code is parsed as an int, so every control row needs a numeric
				// value here.
				level = int.Parse(row["低位码"].ToString());
				iLevel = level>iLevel?level:iLevel;
			}
			for(int i = 0;i<theDataSet.Tables["产品结构_结构文件"].Rows.Count;i++)
			{
				// ID is the page's inherited Control.ID property, used here to hold each row's
				// parent number.
				ID=theDataSet.Tables["产品结构_结构文件"].Rows[i]["父项编号"].ToString().Trim();
				if(theStructHashtable.ContainsKey(ID))
				{
					ArrayList tmpAL = (ArrayList)theStructHashtable[ID];
					tmpAL.Add(i);
					theStructHashtable[ID]=tmpAL;
				}
				else
				{
					ArrayList tmpAL = new ArrayList(1);
					tmpAL.Add(i);
					theStructHashtable[ID]=tmpAL;
				}
			}
		}
		/// <summary>
		/// Builds the demand table from scratch with eleven columns. The first seven are filled
		/// from each ticked grid row whose quantity is above zero; the last four are left null for
		/// FormatRequire.
		/// </summary>
		private void ChooseDataIntoTable()
		{		
			string SellNo,SellLine,Mark,Require,CompDate,DepartDate,Counter;
			DataTable theCreateTable = new DataTable("计划管理_预测销售");
			theDataSet.Tables.Add(theCreateTable);
			// 创建新表
			theCreateTable.Columns.Add("销售订单号",typeof(string));
			theCreateTable.Columns.Add("行号",typeof(int));
			theCreateTable.Columns.Add("物料编号",typeof(string));
			theCreateTable.Columns.Add("产品配制",typeof(string));
			theCreateTable.Columns.Add("数量",typeof(decimal));
			theCreateTable.Columns.Add("预完工日",typeof(DateTime));
			theCreateTable.Columns.Add("预出货日",typeof(DateTime));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("仓库编号",typeof(string));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("低位代码",typeof(int));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("类型",typeof(string));
			theDataSet.Tables["计划管理_预测销售"].Columns.Add("计划员",typeof(string));
	
			for(int i = 0 ; i < this.DataGridPro1.theDataGrid.Items.Count ; i++)
			{
				// Cell 0 holds the checkbox inserted by spread06_Init, and cells 1 to 7 follow the
				// column order set there, so Mark is the material number, Require the
				// configuration and Counter the quantity.
				CheckBox ckSet = (CheckBox)this.DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				if(ckSet.Checked) 
				{
					SellNo		= this.DataGridPro1.theDataGrid.Items[i].Cells[1].Text;
					SellLine    = this.DataGridPro1.theDataGrid.Items[i].Cells[2].Text; 
					Mark		= this.DataGridPro1.theDataGrid.Items[i].Cells[3].Text; 
					Require		= this.DataGridPro1.theDataGrid.Items[i].Cells[4].Text; 
					Counter	    = this.DataGridPro1.theDataGrid.Items[i].Cells[5].Text;
					CompDate	= this.DataGridPro1.theDataGrid.Items[i].Cells[6].Text;
					DepartDate	= this.DataGridPro1.theDataGrid.Items[i].Cells[7].Text;
					// Rows that are not above zero are skipped and get no index, which keeps
					// rowseq in step with the table's row count.
					if(decimal.Parse(Counter)>0)
					{
						theDataSet.Tables["计划管理_预测销售"].Rows.Add(new object[11]
							{SellNo,
							SellLine,
							Mark,
							Require,
							Counter,	
							CompDate,
							DepartDate,
							null,
							null,
							null,
							null
							});

						// Each new row's index is filed under its material so RequireByRow can
						// find all the demand for it.
						if(theRequireHashtable.ContainsKey(Mark))
						{
							ArrayList tmpAL = (ArrayList)theRequireHashtable[Mark];
							tmpAL.Add(rowseq);
							theRequireHashtable[Mark]=tmpAL;
							rowseq++;
						}
						else
						{
							ArrayList tmpAL = new ArrayList(1);
							tmpAL.Add(rowseq);
							theRequireHashtable[Mark]=tmpAL;
							rowseq++;
						}				
					}

				}

			}
		}
		
		private void CalculateRequireByRow(DataRow Row)
		{
			string Mater=Row["物料编号"].ToString().Trim();
			string filterString,sortString;
			filterString = "物料编号='"+Mater+"'";
			sortString = "预完工日 ASC";		
			DataRow[] tableRows = theDataSet.Tables["计划管理_预测销售"].Select(filterString,sortString);
			double kc,xq,dhjs,zxdhl;
			DateTime KgDate;
			// dui gai mi liao de xuqiu kai shi
			foreach(DataRow Row1 in tableRows)
			{
				// Kc-Xq
				kc = System.Convert.ToDouble(Row["现有量"])-System.Convert.ToDouble(Row1["数量"]);
				// if>0 Kc-Xq is Kc in past ,in this case there is no left for this mater
				if(kc>0)
				{
					Row["现有量"] = System.Math.Round(kc,4);
					Row1["数量"]=0;
				}
				else //<0 
				{
					xq  = System.Convert.ToDouble(Row1["数量"])-System.Convert.ToDouble(Row["现有量"]);
					zxdhl = xq;
					dhjs = System.Convert.ToDouble(Row["订货基数"]);
					if(xq<System.Convert.ToDouble(Row["最小订货量"]))
					{
						zxdhl=System.Convert.ToDouble(Row["最小订货量"]);
					}
					zxdhl =System.Math.Ceiling(zxdhl/dhjs)* dhjs;
					
					Row["现有量"] = zxdhl-xq;
					Row1["数量"]=zxdhl;
					KgDate  = System.Convert.ToDateTime(Row1["预完工日"]).AddDays(-System.Convert.ToDouble(Row["MRP提前期"]));
					// 日历调整
					Row1["预出货日"]=DateWork(KgDate).ToShortDateString();
					// 获得父项相关行集
					ArrayList tmpAL = (ArrayList)theStructHashtable[Mater];
					// 当没有值时推出
					if(tmpAL==null)break;
					// 处理父相关行集
					for(int i=0;i<tmpAL.Count;i++)
					{
						DataRow descRow=theDataSet.Tables["产品结构_结构文件"].Rows[int.Parse(tmpAL[i].ToString())];
						if(BlurCompare(Row1["产品配制"].ToString(),descRow["产品配制"].ToString()))
						{
							DataRow newRow = theDataSet.Tables["计划管理_预测销售"].NewRow();
							newRow["销售订单号"]	=Row1["销售订单号"];
							newRow["行号"]			=Row1["行号"];
							newRow["物料编号"]		=descRow["子项编号"];
							newRow["数量"]			=System.Convert.ToDouble(Row1["数量"])*System.Convert.ToDouble(descRow["构成数量"]);
							// 此行为	需求日期
							// 到库存层时日期将要调整
							newRow["预完工日"]		=Row1["预出货日"];
							newRow["产品配制"]		=Row1["产品配制"];
							DataRow tmpRow=theDataSet.Tables["物料档案_控制档案"].Rows[int.Parse(thePositionHashtable[newRow["物料编号"].ToString().Trim()].ToString())];
							string tmpStr=tmpRow["MRP提前期"].ToString();
							// 出货日期
							newRow["预出货日"]=DateWork(System.Convert.ToDateTime(newRow["预完工日"]).AddDays(-double.Parse(tmpStr)));
							theDataSet.Tables["计划管理_预测销售"].Rows.Add(newRow);
						}
					}
				}
			}
		}
		/// <summary>
		/// Second pass over every demand row after the explosion. It rounds the quantity up to a
		/// multiple of the material's order base (7 with base 5 becomes 10, while 0 stays 0) and
		/// copies warehouse, low-level code, planner and the 购制 value from the control row for
		/// PutData.
		/// </summary>
		private void FormatRequire()
		{
			double i,j;
			foreach(DataRow row in theDataSet.Tables["计划管理_预测销售"].Rows)
			{
				DataRow tmpMater=theDataSet.Tables["物料档案_控制档案"].Rows[int.Parse(thePositionHashtable[row["物料编号"].ToString().Trim()].ToString())];
				j=double.Parse(tmpMater["订货基数"].ToString());
				i = double.Parse(row["数量"].ToString());
				i =System.Math.Ceiling(i/j)* j;
				row["数量"]=i;
				row["仓库编号"]=tmpMater["缺省仓库"];
				row["低位代码"]=tmpMater["低位代码"];
				row["计划员"]=tmpMater["计划员"];
				row["类型"]=tmpMater["购制"];
			}
		}
		/// <summary>
		/// Runs the whole calculation; each step returns -1 on failure, and MainPro stops at the
		/// first such step.
		/// </summary>
		private int MainPro()
		{
			if(Parent2Child()==-1)return -1;
			if(Control2Parent()==-1)return -1;
		
			SeqByMater();
			ChooseDataIntoTable();
			
			// If no ticked line has a positive quantity, there is nothing to plan.
			if(theDataSet.Tables["计划管理_预测销售"].Rows.Count==0)
			{
				return -1;
			}
			// 检查环
			string Mark;
			int position;
			int LLCId;	
			// Only materials whose low-level code is still -1 are walked, starting from code 0;
			// LLCById pushes the codes deeper as it descends.
			foreach(DataRow Row in theDataSet.Tables["计划管理_预测销售"].Rows)
			{
				Mark=Row["物料编号"].ToString().Trim();
				position = int.Parse(thePositionHashtable[Mark].ToString());
				LLCId = int.Parse(theDataSet.Tables["物料档案_控制档案"].Rows[position]["低位码"].ToString());
				if(LLCId == -1)
				{
					LLCById(Mark,0);
				}
			}
			if(bCyc)
			{
				JSUtil.Alert(this,"产品结构出现成环：" + strCycId);
				return -1;
			}

			// The structure table is reloaded after the cycle check. RowByMater must follow it
			// because the explosion reads row indices into this reloaded table.
			if(StructionTable()==-1)return -1;
			if(GetCalendar()==-1)return -1;

			RowByMater();
			

			// Levels run from 0 upward. LLCById gives a child a code above each parent it was
			// reached from, so by the time a material is netted, the demand rows its parents add
			// are already filed in theRequireHashtable.
			for(int i = 0; i <= iLevel ; i++)
			{
				DataRow[] subTables = theDataSet.Tables["物料档案_控制档案"].Select("低位码 = "+i);
				foreach(DataRow subRow in subTables)
				{
					RequireByRow(subRow);	
				}
			}

			FormatRequire();
			if(PutData()==-1)return -1;
			return 0;
		}

		/// <summary>
		/// Depth-first walk that gives each material the deepest level at which it appears. A
		/// material is marked Y in 重复位 while it is on the current path; reaching a marked one again
		/// is a cycle, which sets bCyc and unwinds without clearing the marks. If the stored code
		/// is already at least LLC, the branch is not walked again. Example: A contains B and C,
		/// and C contains B; B first gets 1 via A, then 2 via C.
		/// </summary>
		private void LLCById(string Id,int LLC)
		{
			int position=(int)thePositionHashtable[Id];
			if(theDataSet.Tables["物料档案_控制档案"].Rows[position]["重复位"].Equals("Y"))
			{
				strCycId = Id;
				bCyc = true;
				return;
			}
			else if(System.Convert.ToInt32(theDataSet.Tables["物料档案_控制档案"].Rows[position]["低位码"])<LLC)
			{
				theDataSet.Tables["物料档案_控制档案"].Rows[position]["低位码"]=LLC;
				theDataSet.Tables["物料档案_控制档案"].Rows[position]["重复位"]='Y';
			}
			else return;

			// SeqByMater gave every control-table material a list, possibly empty, so a leaf ends
			// the recursion here.
			ArrayList child= (ArrayList)theStructHashtable[Id];
			LLC++;
			int count=child.Count;
			for(int i=0;!bCyc && i<count;i++)
			{
				LLCById(child[i].ToString().Trim(),LLC);
			}
			if(bCyc)return;
			
			theDataSet.Tables["物料档案_控制档案"].Rows[position]["重复位"]='N';
			LLC--;

		}

		/// <summary>
		/// Writes every demand row with a positive quantity into 计划管理_供需主表 inside one transaction.
		/// Any failure rolls back all rows, shows the error and returns -1, and the connection is
		/// closed in every case.
		/// </summary>
		private int PutData()
		{
			theSqlConnection.Open();	
			SqlTransaction myTrans=theSqlConnection.BeginTransaction();
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Transaction = myTrans;
            
			String sSecond="";
			String sFrist="";
			int Qh=1;
			try
			{
                

				foreach(DataRow row in theDataSet.Tables["计划管理_预测销售"].Rows)
				{
					// Two generators are seeded for each row, one from the clock ticks and one
					// from their bitwise complement. Rows alternate between them, starting with
					// the complement one because Qh starts at 1.
					System.DateTime time=System.DateTime.Now;

					System.Random ARd=new System.Random(unchecked((int) time.Ticks));
					
					time=System.DateTime.Now;

					System.Random ENd=new System.Random(unchecked((int)~time.Ticks));

					if (decimal.Parse(row["数量"].ToString())>0)
					{
						if (Qh%2==0)
						{
							sSecond="B" + ARd.Next(1000, 9999).ToString();
						}
						else
						{
							sSecond="B" + ENd.Next(1000, 9999).ToString();
						}
						Qh++ ;

						DifferentRowSeq +=1;
						DifferentRowSeq%=10000;
						sSecond = sSecond + Convert.ToString(DifferentRowSeq).PadLeft(4, '0');

						//Insert Into 计划管理_供需
						sFrist = "INSERT INTO 计划管理_供需主表 (物料编号, 仓库编号, 供需日期, 优先级别, 预测单号, 预测行号, 审核单号, 审核行号, 预完工日, 低位代码, 预开工日, 计划单号, 计划行号, 类型, 计划员,建议计划量, 修改计划量, 编码, 状态, 修改次数)  VALUES (@p0,@p1,@p2,0,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,NULL,0,0)";
						object[] values = new object[16]
							{row["物料编号"].ToString(),
							row["仓库编号"].ToString(),
							row["预完工日"].ToString(),
							row["销售订单号"].ToString(),
							row["行号"].ToString(),
							sSecond.ToString(),
							1,
							row["预完工日"].ToString(),
							row["低位代码"].ToString(),
							row["预出货日"].ToString(),
							sSecond.ToString(),
							1,
							row["类型"].ToString(),
							row["计划员"].ToString(),
							row["数量"].ToString(),
							row["数量"].ToString()
							};
						theSqlInsertCommand.CommandText = sFrist;
						theSqlInsertCommand.Parameters.Clear();
						for(int k=0;k<values.Length;k++)
						{
							string value = values[k].ToString();
							// Every value is sent as NVarChar text, and an empty string becomes
							// database NULL, so a missing warehouse or planner is stored as NULL.
							theSqlInsertCommand.Parameters.Add("@p"+k,SqlDbType.NVarChar,4000).Value = value=="" ? (object)System.DBNull.Value : value;
						}
						theSqlInsertCommand.ExecuteNonQuery();
					}
				}
               
				myTrans.Commit();
			}
			catch(Exception e)
			{
				// A failing rollback is ignored so that the original error is still reported.
				try
				{
					myTrans.Rollback();
				}
				catch
				{}
				JSUtil.Alert(this,"保存数据不成功！\n"+e.ToString());
				return -1;
			}
			finally
			{
				theSqlConnection.Close();
			}
			return 0;
		}
	
		/// <summary>
		/// Collects the distinct order numbers of ticked grid rows and calls pr_spread0606 once per
		/// number on one open connection. An error on one number is swallowed and the loop moves
		/// on, and the completion message shows either way; with nothing ticked, no call is made
		/// and no message appears.
		/// </summary>
		private void UniteData()
		{
			ArrayList tmpAL   = new ArrayList();
			for(int i = 0 ; i < this.DataGridPro1.theDataGrid.Items.Count ; i++)
			{
				CheckBox ckSet = (CheckBox)this.DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				if(ckSet.Checked) 
				{
					string SellNo = this.DataGridPro1.theDataGrid.Items[i].Cells[1].Text;
					if(!tmpAL.Contains(SellNo))tmpAL.Add(SellNo);
				}
			}
			if(tmpAL!=null && tmpAL.Count>0)
			{
				// 调用存储过程
				theSqlConnection.Open();
				theSqlUpdateCommand.CommandText = "[pr_spread0606]";
				theSqlUpdateCommand.CommandType = CommandType.StoredProcedure;
                theSqlUpdateCommand.CommandTimeout = 600;
				for(int i = 0 ; i<tmpAL.Count ; i++)
				{
					theSqlUpdateCommand.Parameters.Clear();
					// The number is sent as NChar with size 9, so a longer value is cut to nine
					// characters.
					SqlParameter pa = theSqlUpdateCommand.Parameters.Add("@no",SqlDbType.NChar,9);
					pa.Value = tmpAL[i].ToString();
					try
					{
						theSqlUpdateCommand.ExecuteNonQuery();
					}
					catch
					{
					}
				}
				theSqlConnection.Close();
				JSUtil.Alert(this,"合并数据完毕!");
			}

		}

		/// <summary>
		/// Shows the order lines that OrderTable has just loaded under the demand table's name.
		/// </summary>
		private void BindData()
		{
			DataGridPro1.DataSource = theDataSet.Tables["计划管理_预测销售"];
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Dates up to today come back unchanged. A later date is kept if the calendar has a row
		/// for it; otherwise the method steps one day earlier and tries again. Example: with
		/// calendar rows only for weekdays, a future Sunday becomes the Friday before. The walk
		/// stops at today at the latest, so it ends even when the calendar is empty.
		/// </summary>
		private DateTime DateWork(DateTime NeedDate)
		{//处理需求时间。如果是工作日则为自身，否则向后查找最近工作日。
			if(NeedDate.Date<=System.DateTime.Today)
			{
				return NeedDate;
			}
			// The date goes into the DataTable expression in its #...# form, written with
			// ToShortDateString in the current culture.
			string filterString = "公历日期 = #"+NeedDate.ToShortDateString()+"#";
			DataRow[] tmpRow = theDataSet.Tables["基础信息_工厂日历"].Select(filterString);
			if(tmpRow.Length!= 0)
			{
				return NeedDate;
			}
			else
			{
				NeedDate = NeedDate.AddDays(-1);
				return DateWork(NeedDate);
			}

		}

		/// <summary>
		/// Decides whether a structure row applies to an order's configuration. An empty row
		/// configuration applies to all; an empty order configuration matches no other; otherwise
		/// every comma-separated order item must appear among the row's trimmed items. Example:
		/// order A,B against row A, B, C matches, but order A,D does not.
		/// </summary>
		private bool BlurCompare(string strSource,string strContainer)
		{
			//  调用者保证Source不能為空串
			if(strContainer.Trim()=="")
			{
				return true;
			}
			if(strSource.Trim()=="")
			{
				return false;
			}
			string[] tmpSource ,tmpDest;
			tmpSource = strSource.Split(',');
			tmpDest=strContainer.Split(',');
			ArrayList tmpDestList = new ArrayList();
			foreach(string tmp in tmpDest)
			{
				tmpDestList.Add(tmp.Trim());
			}
			foreach(string tmp in tmpSource )
			{
				if(!tmpDestList.Contains(tmp.Trim()))
				{
					return false;
				}
			}
			return true;
		}

        /// <summary>
        /// Empty table with the seven grid fields as strings, used only for the first render.
        /// </summary>
        private DataTable VirtualTable()
        {
            DataTable tmpTable = new DataTable();

            tmpTable.Columns.Add("销售订单号", typeof(string));
            tmpTable.Columns.Add("行号", typeof(string));
            tmpTable.Columns.Add("物料编号", typeof(string));
            tmpTable.Columns.Add("产品配制", typeof(string));
            tmpTable.Columns.Add("数量", typeof(string));
            tmpTable.Columns.Add("预完工日", typeof(string));
            tmpTable.Columns.Add("预出货日", typeof(string));
            return tmpTable;
        }

        /// <summary>
        /// Columns are built in Init on every request so they exist before view state is loaded.
        /// The checkbox column is inserted at index 0 after the seven bound columns, shifting them
        /// to cells 1 to 7, which ChooseDataIntoTable and UniteData read by position.
        /// </summary>
        private void spread06_Init(object sender, System.EventArgs e)
        {
            BoundColumn bndColumn;
            string[] tmpArray = { "销售订单号", "行号", "物料编号", "产品配制", "数量", "预完工日", "预出货日"  };

            DataGridPro1.Left = 8;
            DataGridPro1.Align = DataGridPro.GridAlign.Full;

            for (int i = 0; i <= tmpArray.GetUpperBound(0); i++)
            {
                bndColumn = new BoundColumn();
                bndColumn.HeaderText = tmpArray[i];
                bndColumn.DataField = tmpArray[i];
                DataGridPro1.theDataGrid.Columns.Add(bndColumn);
            }

            TemplateColumn tmpColumn2 = new TemplateColumn();
            tmpColumn2.HeaderText = "选择";
            tmpColumn2.ItemTemplate = new TemplateCheckBox();
            DataGridPro1.theDataGrid.Columns.AddAt(0, tmpColumn2);
        }

    

		
		/// <summary>
		/// Nets all demand for one material against its on-hand quantity and explodes shortages
		/// into child demand rows. It first sorts the material's row indices by 预出货日, with rows
		/// that share a date keeping their input order. It then walks them: either stock covers a
		/// row fully, or the shortage is raised to the minimum order quantity and rounded up to the
		/// order base, with the surplus kept as stock for the next row. A material with no demand
		/// entry is skipped.
		/// </summary>
		private void RequireByRow(DataRow Row)
		{
			// mater id
			string Mater=Row["物料编号"].ToString().Trim();

			// get tiao mu hasttable
			ArrayList at = (ArrayList)theRequireHashtable[Mater];
			// level = 0 基础情况
			if(at==null)return;
			// main hashtable: date list
			Hashtable rowTable = new Hashtable(at.Count);

			//Date list in one base on mater
			ArrayList dateLists= new ArrayList(at.Count);

			// date orderby
			// Step 1:产生日期排序队列
			for(int i=0;i<at.Count;i++)
			{
				string OutDate=theDataSet.Tables["计划管理_预测销售"].Rows[int.Parse(at[i].ToString())]["预出货日"].ToString();
				// mater id
				string RowMater=theDataSet.Tables["计划管理_预测销售"].Rows[int.Parse(at[i].ToString())]["物料编号"].ToString().Trim();
				// DateTime values compare by value here, so each date appears once in dateLists,
				// and rows sharing it are grouped under one key in rowTable.
				if(!dateLists.Contains(DateTime.Parse(OutDate))) 
				{
					dateLists.Add(DateTime.Parse(OutDate));
				}
				if(rowTable.ContainsKey(DateTime.Parse(OutDate)))
				{
					ArrayList tmpAL = (ArrayList)rowTable[DateTime.Parse(OutDate)];
					tmpAL.Add(int.Parse(at[i].ToString()));
				}
				else
				{
					ArrayList tmpAL = new ArrayList(1);
					tmpAL.Add(int.Parse(at[i].ToString()));
					rowTable[DateTime.Parse(OutDate)]=tmpAL;
				}

			}
			dateLists.Sort();
			// at is the same list object held in theRequireHashtable, so refilling it in date
			// order stores the new order for the material.
			at.Clear();
			for(int i=0;i<dateLists.Count;i++)
			{
				ArrayList tmpAL = (ArrayList)rowTable[DateTime.Parse(dateLists[i].ToString())];
				for(int j=0;j<tmpAL.Count;j++)
				{
					at.Add(tmpAL[j]);
				}
			}


			for(int i = 0;i<at.Count;i++)
			{

				
				DataRow Row1=theDataSet.Tables["计划管理_预测销售"].Rows[int.Parse(at[i].ToString())];
				// Kc - Xq
				double kc = System.Convert.ToDouble(Row["现有量"])-System.Convert.ToDouble(Row1["数量"]);
				// if >= 0 供过于求 then 库存-需求为实际库存。 需求为0 ，说明本需求全部由现有库存满足
				if(kc>=0)
				{
					Row["现有量"] = System.Math.Round(kc,4);
					Row1["数量"]=0;
				}
				else //< 0 供不应求时
				{
					// 需求计算
					double xq  = System.Convert.ToDouble(Row1["数量"])-System.Convert.ToDouble(Row["现有量"]);
					// 最小订货量 需求不足最小订货量时，按最小订货量计算净需求

					double zxdhl = xq;
					double dhjs = System.Convert.ToDouble(Row["订货基数"]);
					if(xq<System.Convert.ToDouble(Row["最小订货量"]))
					{
						zxdhl=System.Convert.ToDouble(Row["最小订货量"]);
					}
					// Example: on hand 10 and demand 25 give a shortage of 15. A minimum of 20
					// raises it to 20, and order base 6 rounds it up to 24, so 9 stays on hand and
					// the row's quantity becomes 24.
					zxdhl =System.Math.Ceiling(zxdhl/dhjs)* dhjs;
					
					// 现有量为 最小计量
					Row["现有量"] = zxdhl-xq;
					// 重新填写净需求
					Row1["数量"]=zxdhl;

					// The start date is the completion date minus the MRP lead time in days, moved
					// back to a working day by DateWork, and it is written into 预出货日.
					DateTime KgDate = System.Convert.ToDateTime(Row1["预完工日"]).AddDays(-System.Convert.ToDouble(Row["MRP提前期"]));
					// 日历调整
					Row1["预出货日"]=DateWork(KgDate).ToShortDateString();
					// 计算子项需求
					ArrayList tmpAL = (ArrayList)theStructHashtable[Mater];
					// A material with no structure rows has no child demand to explode, so the
					// loop moves on to its next demand row.
					if(tmpAL==null)continue;
					// 计算子项需求
					for(int j=0;j<tmpAL.Count;j++)
					{
						DataRow descRow=theDataSet.Tables["产品结构_结构文件"].Rows[int.Parse(tmpAL[j].ToString())];
						// if match config range
						if(BlurCompare(Row1["产品配制"].ToString(),descRow["产品配制"].ToString()))
						{
							DataRow newRow = theDataSet.Tables["计划管理_预测销售"].NewRow();
							newRow["销售订单号"]	=Row1["销售订单号"];
							newRow["行号"]			=Row1["行号"];
							// child id
							string childId=descRow["子项编号"].ToString().Trim();
							newRow["物料编号"]		=childId;
							// The child quantity is the parent's rounded order quantity times the
							// usage per parent, and the child must be finished by the parent's
							// start date.
							newRow["数量"]			=System.Convert.ToDouble(Row1["数量"])*System.Convert.ToDouble(descRow["构成数量"]);
							newRow["预完工日"]		=Row1["预出货日"];
							newRow["产品配制"]		=Row1["产品配制"];
							DataRow tmpRow=theDataSet.Tables["物料档案_控制档案"].Rows[int.Parse(thePositionHashtable[newRow["物料编号"].ToString().Trim()].ToString())];
							string tmpStr=tmpRow["MRP提前期"].ToString();
							// The child's start date is its completion date minus its own MRP lead
							// time, adjusted by DateWork.
							newRow["预出货日"]=DateWork(System.Convert.ToDateTime(newRow["预完工日"]).AddDays(-double.Parse(tmpStr)));
							theDataSet.Tables["计划管理_预测销售"].Rows.Add(newRow);
							// The child row is filed under the child's number. Because the child's
							// low-level code is higher, the level loop in MainPro reaches it later
							// and nets it then.
							if(theRequireHashtable.ContainsKey(childId))
							{
								ArrayList tmpALChild = (ArrayList)theRequireHashtable[childId];
								tmpALChild.Add(rowseq);
                            
								theRequireHashtable[childId]=tmpALChild;
								rowseq++;
							}
							else
							{
								ArrayList tmpAL2 = new ArrayList(1);
								tmpAL2.Add(rowseq);
								theRequireHashtable[childId]=tmpAL2;
								rowseq++;
							}

						}
					}
				}
			}
		}

		/// <summary>
		/// Item template for the selection column: every grid row gets a CheckBox with ID ckSet,
		/// and the ckSet field keeps only the most recently created one.
		/// </summary>
		private class  TemplateCheckBox : ITemplate
		{
			public CheckBox ckSet;
			public void InstantiateIn(Control container)
			{
				ckSet = new CheckBox();
				ckSet.ID ="ckSet";
				container.Controls.Add(ckSet);
			}
		}
	}
}
