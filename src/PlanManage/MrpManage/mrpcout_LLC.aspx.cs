/*
 * Builds level numbers for product structure rows and shows them in a grid, all within one
 * request. Page_Load fills one shared DataSet through one shared adapter with the results of
 * several stored procedures. It then relates the control, structure and root tables, walks each
 * root's structure to set 低层码 on every row it reaches, adds a 低层码 0 self-row for each parent found
 * at level 1, copies demand figures from the MPS and MRP tables onto those self-rows, and binds
 * the structure table. Every fetch retargets the same select command, so fetches run one after
 * another. Each step needs tables that earlier steps fill, so the call order in Page_Load matters.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
    using System.Configuration;
	using System.Data;
	using System.Data.SqlClient;
	using System.Collections;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;  			//载入HTML服务器控件

	public class mrpcout_LLC : System.Web.UI.Page
	{
		/// <summary>
		/// Every fetch method overwrites this command's text, type and timeout before calling Fill,
		/// so the fetches can only share it one after another.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		/// <summary>
		/// Never opened explicitly here; the adapter's Fill opens a closed connection for its own
		/// call and closes it again afterward.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		/// <summary>
		/// Collects every fetched table under the name passed to Fill, plus the relations CreatLLC
		/// adds; all level and demand work below happens on these in-memory rows.
		/// </summary>
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();

		protected System.Web.UI.WebControls.DataGrid DataGrid1;

		#region PageLoad
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The three fetches before CreatLLC fill the tables its relations join, and MpsRequire
			// and MrpRequire fill the tables ZeroLLCValue reads. ZeroLLC must run before
			// ZeroLLCValue because it adds the self-rows that ZeroLLCValue updates.
			PrepareSqlOperation();
			MaterParent();
			MaterStruct();
            RootMater();
            CreatLLC();
			MpsRequire();
			MrpRequire();
			ZeroLLC();
			ZeroLLCValue();
			// Binding goes through the table's default view, which leaves out the rows CreatLLC
			// marked deleted.
			DataGrid1.DataSource=theDataSet.Tables["产品结构_结构文件"];
			DataGrid1.DataBind();//刷新页面上的数据
		}
		#endregion

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		/// <summary>
		/// 预备对数据库的操作，配置好 各个Command，Connection
		/// </summary>
		private void PrepareSqlOperation()
		{
			//创建Sql连接
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			// Makes string comparisons in Select filters and relation lookups case-sensitive, so
			// codes that differ only in letter case stay distinct.
			theDataSet.CaseSensitive = true;

			//创建Command对象并与Connection相连
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;

			//把Commands加到适配器上去
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			// Fill uses only SelectCommand; the other three would come into play only through the
			// adapter's Update, which this page does not call.
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand; 
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand; 
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;

		}

        #region  Get Data From tables
  

		/// <summary>
		/// Runs MpsForecastRequire into 计划管理_MPS预测 and returns 0 on success, or -1 after showing
		/// the error in a browser alert. ZeroLLCValue reads this table's 物料编号 and demand columns.
		/// </summary>
		private int MpsRequire()
		{
			string strSQLCmd;
			strSQLCmd="[MpsForecastRequire]";
			this.theSqlSelectCommand.CommandText=strSQLCmd;
            this.theSqlSelectCommand.CommandType=(System.Data.CommandType.StoredProcedure);
			// The timeout is in seconds, so a procedure may run for up to an hour before Fill
			// fails.
			this.theSqlSelectCommand.CommandTimeout=3600;
			try
			{
				// Fill creates the table on first use; filling the same name again appends the
				// rows a second time.
				theSqlDataAdapter.Fill(theDataSet,"计划管理_MPS预测");
			}
			catch(Exception Message)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[计划管理_MPS预测]取数据不成功，重新再来。"+Message.ToString());//判断没生成相关文件，调用自己写的JS工具
				return(-1);
			}
			return(0);
		}

		private int MrpRequire()
		{
			string strSQLCmd;
            strSQLCmd = "[MrpForecastRequire]";
			this.theSqlSelectCommand.CommandText=strSQLCmd;
            this.theSqlSelectCommand.CommandType = (System.Data.CommandType.StoredProcedure);
			this.theSqlSelectCommand.CommandTimeout=3600;
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_MRP准备");
			}
			catch(Exception Message)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[计划管理_MRP准备]取数据不成功，重新再来。"+Message.ToString());//判断没生成相关文件，调用自己写的JS工具
				return(-1);
			}
			return(0);
		}

		/// <summary>
		/// Fills 物料档案_控制档案, the parent table of all three relations CreatLLC adds, so it must carry
		/// both a 物料编号 and a 子项编号 column.
		/// </summary>
		private int MaterParent()
		{
			string strSQLCmd;
			strSQLCmd="[MrpMaterParent]";
			this.theSqlSelectCommand.CommandText=strSQLCmd;
			this.theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			this.theSqlSelectCommand.CommandTimeout=3600;
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"物料档案_控制档案");
			}
			catch(Exception Message)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[物料档案_控制档案]取数据不成功，重新再来。"+Message.ToString());//判断没生成相关文件，调用自己写的JS工具
				return(-1);
			}
			return(0);
		}

		/// <summary>
		/// Fills 产品结构_结构文件, the table whose rows get 低层码 values and which the grid shows. After
		/// CreatLLC, rows whose 低层码 still equals the Int32 value -1 are deleted, so the value this
		/// procedure returns in that column decides which rows survive.
		/// </summary>
		private int MaterStruct()
		{
			string strSQLCmd;
			strSQLCmd="[MrpMaterStruct]";
			this.theSqlSelectCommand.CommandText=strSQLCmd;
			this.theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			this.theSqlSelectCommand.CommandTimeout=3600;
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"产品结构_结构文件");
			}
			catch(Exception Message)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[产品结构_结构文件]取数据不成功，重新再来。"+Message.ToString());//判断没生成相关文件，调用自己写的JS工具
				return(-1);
			}
			return(0);
		}

        /// <summary>
        /// Fills 根物料; each of its rows starts one level walk in CreatLLC with its own 产品配制.
        /// </summary>
        private int RootMater()
        {
            string strSQLCmd;
            strSQLCmd = "[MrpRootMater]";
            this.theSqlSelectCommand.CommandText = strSQLCmd;
            this.theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
            this.theSqlSelectCommand.CommandTimeout = 3600;
            try
            {
                theSqlDataAdapter.Fill(theDataSet, "根物料");
            }
            catch (Exception Message)
            {
                theSqlConnection.Close();
                JSUtil.Alert(this, "从[计划管理_MRP准备]取数据不成功，重新再来。" + Message.ToString());//判断没生成相关文件，调用自己写的JS工具
                return (-1);
            }
            return (0);
        }

		/// <summary>
		/// Fills 计划管理_物料需求计划, the table PlanRequireResult clears and rebuilds and FormatDate
		/// adjusts.
		/// </summary>
		private int PlanRequire()
		{
			string strSQLCmd;
			strSQLCmd="[PlanRequireMater]";
			this.theSqlSelectCommand.CommandText=strSQLCmd;
            this.theSqlSelectCommand.CommandType = (System.Data.CommandType.StoredProcedure);
			this.theSqlSelectCommand.CommandTimeout=3600;
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_物料需求计划");
			}
			catch(Exception Message)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[计划管理_物料需求计划]取数据不成功，重新再来。"+Message.ToString());//判断没生成相关文件，调用自己写的JS工具
				return(-1);
			}
			return(0);
		}

		/// <summary>
		/// Fills 基础信息_工厂日历, which Date searches by 公历日期 to decide whether a day counts.
		/// </summary>
		private int Calendar()
		{
			string strSQLCmd;
			strSQLCmd="[WorkCalendar]";
			this.theSqlSelectCommand.CommandText=strSQLCmd;
            this.theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			this.theSqlSelectCommand.CommandTimeout=3600;

			try
			{
				theSqlDataAdapter.Fill(theDataSet,"基础信息_工厂日历");
			}
			catch(Exception Message)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[基础信息_工厂日历]取数据不成功，重新再来。"+Message.ToString());//判断没生成相关文件，调用自己写的JS工具
				return(-1);
			}
			return(0);
		}
		#endregion 
        
		#region Calc LLC
        /// <summary>
        /// R1 links each root row to its control row by 物料编号. R2 links a control row to the
        /// structure rows that name it as 父项编号. R3 links a structure row back to the control row
        /// with the matching 子项编号, so a child can be looked up as a parent in turn. Passing false
        /// creates no constraints, so keys need not be unique and unmatched rows are allowed.
        /// </summary>
        private void CreatLLC()
        {
            // Relation names must be unique within the DataSet, so a second CreatLLC call on the
            // same DataSet throws.
            DataRelation RootMaterRelation = theDataSet.Relations.Add("R1", theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"], theDataSet.Tables["根物料"].Columns["物料编号"], false);
            DataRelation Relation1 = theDataSet.Relations.Add("R2", theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"], theDataSet.Tables["产品结构_结构文件"].Columns["父项编号"], false);
            DataRelation Relation2 = theDataSet.Relations.Add("R3", theDataSet.Tables["物料档案_控制档案"].Columns["子项编号"], theDataSet.Tables["产品结构_结构文件"].Columns["子项编号"], false);

            foreach (DataRow Row in theDataSet.Tables["根物料"].Rows)
            {
                // Each walk starts at level 1 with the root's 产品配制. The root's 物料编号 must match a
                // control row; otherwise GetParentRow returns null and the call fails.
                RecursionLLC(1, Row["产品配制"].ToString(), Row.GetParentRow(RootMaterRelation), Relation1, Relation2);
            }
            foreach (DataRow Row in theDataSet.Tables["产品结构_结构文件"].Rows)
            {
                // Equals compares the boxed cell with an Int32, so it matches only when the column
                // holds Int32 values; a -1 stored as another numeric type is kept.
                if (Row["低层码"].Equals(-1))
                {
                    // Rows loaded by Fill are only marked Deleted, so the foreach keeps
                    // enumerating; they then drop out of Select results and the default view.
                    Row.Delete();
                }
            }
        }

        /// <summary>
        /// Takes the rows at 低层码 1, sorted by 父项编号 so that rows sharing a parent come together. For
        /// each distinct parent it adds one self-row with 父项编号 equal to 子项编号, quantity 1 and 低层码 0.
        /// Example: rows (A,B), (A,C) and (E,F) at level 1 give the new rows (A,A) and (E,E).
        /// </summary>
        private void ZeroLLC()
        {
            string strFilter = null;
			// Select returns a fixed array, so rows added to the table inside the loop are not
			// visited.
			DataRow[] myRows = theDataSet.Tables["产品结构_结构文件"].Select("低层码 = 1", "父项编号");
            DataRow newRow;

            foreach (DataRow Row in myRows)
			{
				// strFilter is null at first, so the first row always passes. The field is trimmed
				// like the stored value, so trailing spaces do not split one parent.
				if(!Row["父项编号"].ToString().Trim().Equals(strFilter))
				{
					strFilter=Row["父项编号"].ToString().Trim();
					// Columns not set here keep their defaults until ZeroLLCValue copies demand
					// figures in.
					newRow=theDataSet.Tables["产品结构_结构文件"].NewRow();
					newRow["父项编号"]=Row["父项编号"];
                    newRow["子项编号"] = Row["父项编号"];
                    newRow["构成数量"] = 1;
                    newRow["产品配制"] = null;
					newRow["低层码"]=0;
                    newRow["生效日期"] = "1900-1-1";
                    newRow["失效日期"] = "2079-6-6";
                    newRow["损耗系数"] = 0;
                    theDataSet.Tables["产品结构_结构文件"].Rows.Add(newRow);
				}
			}
        }

		/// <summary>
		/// For each row of 计划管理_MPS预测, then of 计划管理_MRP准备, finds the self-row whose 父项编号 and 子项编号
		/// both equal its 物料编号. It copies 固定周期, MRP提前期, 现有数量, 安全库存 and 订货基数 onto that row, and 需求数量
		/// into 毛需求量. Only the first match is written, and a material without a self-row is
		/// skipped. Because the MRP loop runs second, a material that appears in several rows ends
		/// up with the last row's figures.
		/// </summary>
		private void ZeroLLCValue()
		{   //产品编号 
			string Filter;//产品结构_物料需求表
            DataRow[] myRows;
            foreach (DataRow Row in theDataSet.Tables["计划管理_MPS预测"].Rows)
			{
				Filter = "父项编号='"+Row["物料编号"].ToString().Trim()+"' and 子项编号='"+Row["物料编号"].ToString().Trim()+"'";
				myRows = theDataSet.Tables["产品结构_结构文件"].Select(Filter);
				
				if(myRows.Length>0)
				{
					// The structure table must already have each target column, or the assignment
					// throws.
					myRows[0]["固定周期"]=Row["固定周期"];
					myRows[0]["MRP提前期"]=Row["MRP提前期"];
					myRows[0]["现有数量"]=Row["现有数量"];
                    myRows[0]["毛需求量"] = Row["需求数量"];
                    myRows[0]["安全库存"] = Row["安全库存"];
                    myRows[0]["订货基数"] = Row["订货基数"];
				}
            }
            foreach (DataRow Row in theDataSet.Tables["计划管理_MRP准备"].Rows)
            {
                Filter = "父项编号='" + Row["物料编号"].ToString().Trim() + "' and 子项编号='" + Row["物料编号"].ToString().Trim() + "'";
                myRows = theDataSet.Tables["产品结构_结构文件"].Select(Filter);

                if (myRows.Length > 0)
                {
                    myRows[0]["固定周期"] = Row["固定周期"];
                    myRows[0]["MRP提前期"] = Row["MRP提前期"];
                    myRows[0]["现有数量"] = Row["现有数量"];
                    myRows[0]["毛需求量"] = Row["需求数量"];
                    myRows[0]["安全库存"] = Row["安全库存"];
                    myRows[0]["订货基数"] = Row["订货基数"];
                }
            }
		}

		/// <summary>
		/// Collects into a new ExceptionStructTbl every structure row whose 父项编号 and 子项编号 pair
		/// appears more than once, one entry per occurrence; a pair found three times adds three
		/// rows. Adding a second table with this name to the DataSet throws.
		/// </summary>
		private void StructException()
		{
			string Filter;
			DataTable ExceptionStructTbl=new DataTable("ExceptionStructTbl");
			theDataSet.Tables.Add(ExceptionStructTbl);
			ExceptionStructTbl.Columns.Add("父项编号",typeof(System.String));
			ExceptionStructTbl.Columns.Add("子项编号",typeof(System.String));
            DataRow[] myRows;
            DataRow newRow;
            foreach (DataRow Row in theDataSet.Tables["产品结构_结构文件"].Rows)
			{
				Filter = "父项编号='"+Row["父项编号"].ToString().Trim()+"' and 子项编号='"+Row["子项编号"].ToString().Trim()+"'";
				myRows = theDataSet.Tables["产品结构_结构文件"].Select(Filter);
				if(myRows.Length>1)
				{
					newRow = ExceptionStructTbl.NewRow();
					newRow["父项编号"] = Row["父项编号"];
					newRow["子项编号"] = Row["子项编号"];
					ExceptionStructTbl.Rows.Add(newRow);
				}
			}
		}

		
		/// <summary>
		/// Sets 低层码 on the structure rows under the control row Row, then descends. The first loop
		/// raises a child row's 低层码 to LLC only when it is lower and the configurations match, so a
		/// row reached at several depths keeps the deepest. Example: with A→B, A→C, C→B and B→D
		/// under root A, B→D first gets 2 through A→B and then 3 through A→C→B. The structure must
		/// be acyclic, since nothing stops the recursion on a loop.
		/// </summary>
		private void RecursionLLC(int LLC,string strConfect,DataRow Row,DataRelation pR,DataRelation cR)
		{
			foreach(DataRow childRow in Row.GetChildRows(pR))
			{
				// Convert.ToInt32 throws on DBNull, so every reached row needs a numeric 低层码. A
				// DBNull 产品配制 becomes an empty string, which BlurCompare always accepts.
				if(Convert.ToInt32(childRow["低层码"])<LLC && BlurCompare(strConfect,childRow["产品配制"].ToString()))
				{
					childRow["低层码"] = LLC;
				}
			}
			foreach(DataRow childRow in Row.GetChildRows(pR))
			{
				// Descends only into children that are parents themselves. Each structure row's
				// 子项编号 must match a control row, or GetParentRow returns null and this line
				// throws.
				if(childRow.GetParentRow(cR).GetChildRows(pR).Length>0)
				{
					// Raising LLC before the call and lowering it afterward keeps sibling branches
					// at the same depth.
					LLC++;
					RecursionLLC(LLC,strConfect,childRow.GetParentRow(cR),pR,cR);//递归
					LLC--;
				}
			}
			LLC++;
		}
		#endregion

		#region Main to caculate mrp&产品结构_物料需求表
		/// <summary>
		/// Clears 计划管理_物料需求计划 and refills it. It adds one row per MPS row with 计划编号 "MPS" and 行号
		/// counted 1, 2, 3 in order, then one row per MRP preparation row that keeps its own 准备编号
		/// and 行号. Both kinds take 需求日期 as their demand, start and finish date, 需求数量 as 分配数量 and
		/// 现有数量 as 计划库存, with the computed figures set to 0.
		/// </summary>
		private void PlanRequireResult()
		{
			int count = 1;
			theDataSet.Tables["计划管理_物料需求计划"].Clear();
			DataRow newRow;
            // The column is added after Clear, so the table must not already have a 产品配制 column,
            // or Add throws.
            theDataSet.Tables["计划管理_物料需求计划"].Columns.Add("产品配制", typeof(int));

            foreach (DataRow MpsRow in theDataSet.Tables["计划管理_MPS预测"].Rows)
			{
                newRow = theDataSet.Tables["计划管理_物料需求计划"].NewRow();
                newRow["计划编号"] = "MPS";
                newRow["行号"] = count;
				count++;
                newRow["物料编号"] = MpsRow["物料编号"];
                newRow["需求日期"] = MpsRow["需求日期"];
                newRow["计划库存"] = MpsRow["现有数量"];
                newRow["毛需求"] = 0;
                newRow["净需求"] = 0;
                newRow["分配数量"] = MpsRow["需求数量"];
                newRow["开工日期"] = MpsRow["需求日期"];
                newRow["完工日期"] = MpsRow["需求日期"];
                newRow["MRP计划"] = 0;
                newRow["产品配制"] = null;
                theDataSet.Tables["计划管理_物料需求计划"].Rows.Add(newRow);
            }

            foreach (DataRow MrpRow in theDataSet.Tables["计划管理_MRP准备"].Rows)
            {
                newRow = theDataSet.Tables["计划管理_物料需求计划"].NewRow();
                newRow["计划编号"] = MrpRow["准备编号"];
                newRow["行号"] = MrpRow["行号"];
                newRow["物料编号"] = MrpRow["物料编号"];
                newRow["产品配制"] = MrpRow["产品配制"];
                newRow["需求日期"] = MrpRow["需求日期"];
                newRow["计划库存"] = MrpRow["现有数量"];
                newRow["毛需求"] = 0;
                newRow["净需求"] = 0;
                newRow["分配数量"] = MrpRow["需求数量"];
                newRow["开工日期"] = MrpRow["需求日期"];
                newRow["完工日期"] = MrpRow["需求日期"];
                newRow["MRP计划"] = 0;
                theDataSet.Tables["计划管理_物料需求计划"].Rows.Add(newRow);
            }
			
			// Rls1 also needs a unique name, so PlanRequireResult can run only once per DataSet.
			theDataSet.Relations.Add("Rls1",theDataSet.Tables["产品结构_结构文件"].Columns["子项编号"],theDataSet.Tables["计划管理_物料需求计划"].Columns["物料编号"],false);

			string strFilter = "低层码 = 0";
            theDataSet.Tables["产品结构_结构文件"].Select(strFilter);
		}
		#endregion

		#region FormatDate
		/// <summary>
		/// Sets every 完工日期 from 需求日期 through Date, so 基础信息_工厂日历 must be filled first.
		/// </summary>
		private void FormatDate()
		{
			foreach(DataRow Row in theDataSet.Tables["计划管理_物料需求计划"].Rows)
			{
				Row["完工日期"]=Date(Convert.ToDateTime(Row["需求日期"]));
			}
		}
		#endregion

		#region Child
		private void ChildRequire(string ID)
		{
			string srtFilter = "物料编号 = '"+ID+"'";
			DataRow[] rowpar = theDataSet.Tables["计划管理_物料需求计划"].Select(srtFilter, "需求日期");
		}
		#endregion

		#region MultiUnion
		private void UniteFixedPeriod()
		{
		}
		#endregion

		#region Public Method
		/// <summary>
		/// Returns true when strContainer is blank and false when only strSource is blank.
		/// Otherwise it returns true only if every trimmed, comma-separated entry of strSource is
		/// among the trimmed entries of strContainer. Example: "A,B" against "B, A, C" gives true,
		/// while "A,D" gives false. Matching is exact and case-sensitive, and an empty entry, as in
		/// "A,,B", must also appear in strContainer.
		/// </summary>
		private bool BlurCompare(string strSource,string strContainer)
		{
			//如果strContainer为空，那么输出true
			if(strContainer.Trim()=="")
				return true;
			else
			{
				//如果strContainer不为空，strSource为空，那么输出false
				if(strSource.Trim()=="")
					return false;
				else
				{
					//strSource和strContainer都不为空，判断产品配置的交叉性
					string strConfect1=strSource;
					string[] Confect1=strConfect1.Split(",".ToCharArray());

					string strConfect2=strContainer;
					string[] Confect2=strConfect2.Split(",".ToCharArray());

					//将产品配制的交集存入数组列表
                    ArrayList Confect = new ArrayList();
					foreach(string c in Confect2)
					{
						Confect.Add(c.Trim());
					}
					foreach(string c in Confect1)
					{
						if(Confect.Contains(c.Trim()))
						{
						}
						else
						{
							return false;
						}
					}
					return true;
				}
			}
		}

		//日期校验方法
        private DateTime Date(DateTime NeedDate)
		{
			//如果需求时间不晚于当前时间
			if(NeedDate.Date.CompareTo(DateTime.Today)<=0)
			{
				return NeedDate;
			}
            // Dates up to today return unchanged. A later date is kept only if 基础信息_工厂日历 has a row
            // with that 公历日期; otherwise it steps back one day and tries again. Example: if
            // tomorrow is missing from the calendar, the next call gets today and returns it, so
            // the recursion always ends by today.
            string Filter = "公历日期 = #" + NeedDate.ToShortDateString() + "#";
            
			DataRow[] rows=theDataSet.Tables["基础信息_工厂日历"].Select( Filter);
			//如果需求时间晚于当前时间，并且为工作日
			if(rows.Length>0)
			{
				return NeedDate;
			}
			else
			{
				//如果需求时间晚于当前时间，不为工作日
				NeedDate=NeedDate.AddDays(-1);
				return Date(NeedDate);
			}
		}
		#endregion
	}
}
