/*
 * Fills top-level MRP preparation rows, product-structure rows and material records from stored
 * procedures into one DataSet. From each top item it walks the structure and gives every reachable
 * structure row a low-level code. It then drops rows still at -1 and shows the structure table in
 * DataGrid1. Page_Load sets the order: the adapter is wired first, and all three tables are filled
 * before CreatLLC adds relations on their columns. The fill methods share one SELECT command, and
 * each sets its procedure name before calling Fill.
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


namespace brametra.PlanManage.MrpManage
{
	public class mrpcount_below : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		//数据连接
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();

		
		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareSqlOperation();
			RootMater();
			MaterStruct();
			MaterParent();
			CreatLLC();
			Bind();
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
		}

		#region 数据库的设定和DataSet连接
		private void PrepareSqlOperation()
		{
			// The connection is only configured here; the adapter's Fill opens a closed connection
			// itself and closes it again afterwards.
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			// Makes string comparisons in this DataSet's Select filters and relations
			// case-sensitive.
			theDataSet.CaseSensitive = true;
			
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;

			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}
		#endregion

		#region 工厂日历读取存储在数据集"基础信息_工厂日历"中
		private int Calendar()	
		{
			theSqlSelectCommand.CommandText = "[WorkCalendar]";	
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			// Each stored procedure may run for up to 3600 seconds.
			theSqlSelectCommand.CommandTimeout = 3600;
			try
			{
				theSqlDataAdapter.Fill(theDataSet, "基础信息_工厂日历");
			}
			catch (Exception anError)
			{
				// On failure the connection is closed, the exception text is shown through
				// JSUtil.Alert, and -1 is returned instead of 0.
				theSqlConnection.Close();
				JSUtil.Alert(this, "从[基础信息_工厂日历]取数据不成功，重新再来。" + anError.ToString());
				return -1;
			}
			return 0;
		}
		#endregion
		#region 物料档案数据读取存储在数据集"物料档案_控制档案"中
		private int MaterParent()	
		{
			theSqlSelectCommand.CommandText = "[MrpMaterParent]";
			
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.CommandTimeout = 3600;
			try
			{
				theSqlDataAdapter.Fill(theDataSet, "物料档案_控制档案");
			}
			catch (Exception anError)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this, "从[物料档案_控制档案]取数据不成功，重新再来。" + anError.ToString());
				return -1;
			}
			return 0;
		}
		#endregion
		#region 物料结构数据读取存储在数据集"产品结构_结构文件"中
		private int MaterStruct()	
		{
			theSqlSelectCommand.CommandText = "[MrpMaterStruct]";

			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.CommandTimeout = 3600;
			try
			{
				theSqlDataAdapter.Fill(theDataSet, "产品结构_结构文件");
			}
			catch (Exception anError)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this, "从[产品结构_结构文件]取数据不成功，重新再来。" + anError.ToString());
				return -1;
			}
			return 0;
		}
		#endregion

		#region 顶层物料需求计划数据读存储在数据集"计划管理_MRP准备"中
		private int RootMater()
		{
			theSqlSelectCommand.CommandText = "[MrpRootMater]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.CommandTimeout = 3600;
			try
			{
				theSqlDataAdapter.Fill(theDataSet, "计划管理_MRP准备");
			}
			catch (Exception anError)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this, "从[计划管理_MRP准备]取数据不成功，重新再来。" + anError.ToString());
				return -1;
			}
			return 0;
		}
		#endregion
		#region 计算预测性需求量
		private int ForecastRequire()	
		{
			theSqlSelectCommand.CommandText = "[MrpForecastRequire]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.CommandTimeout = 3600;
			try
			{
				theSqlDataAdapter.Fill(theDataSet, "物料需求量");
			}
			catch (Exception anError)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this, "从[计划管理_MRP准备]取数据不成功，重新再来。" + anError.ToString());
				return -1;
			}
			return 0;
		}
		#endregion
		#region 低层码由高向低计算,清除"产品结构_结构文件"LL编码为负的数据行
		private void CreatLLC()
		{
			// All three relations are created without constraints, so duplicate or unmatched keys
			// are accepted. R1 links a material record to preparation rows by 物料编号. R2 links it to
			// structure rows whose 父项编号 is that material. R3 links it to structure rows with the
			// same 子项编号.
			DataRelation rela1 = theDataSet.Relations.Add("R1",theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"],theDataSet.Tables["计划管理_MRP准备"].Columns["物料编号"],false);
			DataRelation rela2 = theDataSet.Relations.Add("R2",theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"],theDataSet.Tables["产品结构_结构文件"].Columns["父项编号"],false);
			DataRelation rela3 = theDataSet.Relations.Add("R3",theDataSet.Tables["物料档案_控制档案"].Columns["子项编号"],theDataSet.Tables["产品结构_结构文件"].Columns["子项编号"],false);			
			// Each preparation row starts a walk at level 1 from its own material record, and its
			// 产品配制 is the configuration filter.
			foreach (DataRow pRow in theDataSet.Tables["计划管理_MRP准备"].Rows)
			{
				RecursionLLC(1,pRow["产品配制"].ToString(),pRow.GetParentRow(rela1),rela2,rela3);
			}
			foreach (DataRow cRow in theDataSet.Tables["产品结构_结构文件"].Rows)
			{
				// Equals on the boxed value compares type as well as value, so only an Int32 -1
				// matches. Filled rows are only marked as deleted, and the grid's default view
				// leaves them out.
				if (cRow["低层码"].Equals(-1))
				{
					cRow.Delete();
				}
			}
		}
		#endregion
		#region 子递归函数对应上次的低层码
		/// <summary>
		/// Raises to LLC the low-level code of each structure row under Row's material, then
		/// recurses one level deeper through the record of that row's child material. Example: top
		/// item A has child B with code 0, and B has child C; B's row gets 1, then C's row gets 2.
		/// A row already at or above LLC, or whose 产品配制 lacks any item of strConfect, is skipped
		/// along with its subtree.
		/// </summary>
		private void RecursionLLC(int LLC,string strConfect,DataRow Row,DataRelation pR,DataRelation cR)
		{	
			/*------------如得到Row有多个子级，形成一个DataRows集合------------*/
			foreach (DataRow ItemRow in Row.GetChildRows(pR))
			{
				/*------根据基本原则决定是否将下级的低层编码改为当前层低层编码-------*/
				if (System.Convert.ToInt32(ItemRow["低层码"]) < LLC  && BlurCompare(strConfect,ItemRow["产品配制"].ToString()))
				{
					ItemRow["低层码"] = LLC;
					LLC += 1;
					/*----如得到ItemRow有下级，递归调用自身函数----*/
					if (ItemRow.GetParentRow(cR).GetChildRows(pR).Length > 0)
					{
						// LLC is raised before this call and lowered after it, so later siblings
						// in the loop are still compared with this level.
						RecursionLLC(LLC,strConfect,ItemRow.GetParentRow(cR),pR,cR);
						LLC -= 1;
					}
					/*-----如得到ItemRow无下级，跳出递归调用自身函数-----*/
					else{LLC -= 1;}
				}
			}
			/*-------如得到Row无多个子级，跳出递归调用自身函数------*/
			LLC = 0;
		}
		#endregion
		#region 子递归函数计算物料需求量
		private void MrpRequire(int LLC,string[] strData,DataTable Table,DataRow Row,DataRelation pR,DataRelation cR)
		{	
			/*------------如得到Row有多个子级，形成一个DataRows集合------------*/
			foreach (DataRow ItemRow in Row.GetChildRows(pR))
			{
				/*---依次查找与当前层低层码相等且物料子项编号不为空的行，将值赋给对应的物料需求计划表---*/
				if (System.Convert.ToInt32(ItemRow["低层码"]) == LLC  && BlurCompare(strData[0],ItemRow["产品配制"].ToString()))
				{
					ItemRow["低层码"] = LLC;
					LLC += 1;
					/*----如得到ItemRow有下级，递归调用自身函数----*/
					if (ItemRow.GetParentRow(cR).GetChildRows(pR).Length > 0)
					{
						LLC -= 1;
					}
					/*----如得到ItemRow无下级，跳出递归调用自身函数----*/
					else{LLC -= 1;}
				}			
			}
			/*------------如得到Row无下多个级，跳出递归调用自身函数------------*/
			LLC = 0;
		}
		#endregion
		#region 递归函数调整需求日期(在为工厂日历存储数据集中检查需求日期值)
		private DateTime Date(DateTime NeedDate)
		{
			// Dates up to today come back unchanged, which also ends the recursion. Later dates
			// step back one day at a time until the calendar table has a row for that date.
			// Example: if the need date two days ahead is missing but the day before it is
			// present, the day before is returned.
			if(NeedDate.Date <= DateTime.Today)
			{
				return NeedDate;
			}
			// Compares 公历日期 with a date literal between # signs, built from the short date string.
			string strExpr = "公历日期 = #" +  NeedDate.ToShortDateString() + "#";
			DataRow[] rows = theDataSet.Tables["基础信息_工厂日历"].Select(strExpr);	
			/*---工作日时返回当前需求日期，非工作日前移一天再搜索---*/		
			if (rows.Length != 0)
			{
				return NeedDate;
			}
			else 
			{	
				NeedDate = NeedDate.AddDays(-1); 
				return Date(NeedDate);
			}
		}
		#endregion
		#endregion
		private void Bind()
		{
			// Bound after CreatLLC, so the grid shows the raised codes and hides the rows deleted
			// there.
			DataGrid1.DataSource = theDataSet.Tables["产品结构_结构文件"];
			DataGrid1.DataBind();
		}
		#region 数据字符串运算
		/// <summary>
		/// 判断strSource里面出现的内容是否都在strContainer中出现过，出现过返回true,
		/// 否则返回false。比如strScource是"CPU包装盒,硬台包装盒",strContainer是"CPU包装盒,硬台包装盒,XP包装盒",则返回true;
		/// 如果strContainer是空,则返回true;
		/// 如果strSource是"CPU包装盒,硬台包装盒,ME包装盒",strContainer是"CPU包装盒,硬台包装盒,XP包装盒",则返回false.
		/// </summary>
		/// <param name="strSource"></param>
		/// <param name="strContainer"></param>
		/// <returns></returns>
		private bool BlurCompare(string strSource,string strContainer) 
		{
			//如果strContainer是空，则返还true
			if (strContainer.Trim()=="") return true;
			
			//如果strSource是空，但是strContainer不为空，则返还false
			if (strSource.Trim()=="") return false;
			
			// Every trimmed item of strSource must appear among the trimmed items of strContainer;
			// an empty container accepts any source.
			string[] strSourceArray=strSource.Split(',');
			string[] strContainerArray=strContainer.Split(',');
			ArrayList array=new ArrayList();
			foreach(string item in strContainerArray)
				array.Add(item.Trim());
					
			foreach(string item in strSourceArray)
			{
				if (!array.Contains(item.Trim())) return false;
			}
			return true;
		}
		#endregion
	}
}
