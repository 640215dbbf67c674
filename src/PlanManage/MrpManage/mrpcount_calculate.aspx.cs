/*
 * Builds a material requirements plan. Material records, structure rows, top-level preparation
 * rows and existing plan rows are filled from stored procedures into one DataSet. Each preparation
 * row is then exploded down the product structure, adding a plan row per matching structure row
 * with a lead-time-offset date and a net quantity. The explosion also raises low-level codes and
 * uses up on-hand quantity in the structure rows, so earlier top rows reduce what later ones find.
 * A Hashtable carries need, date and identifiers between recursion levels, and the result is shown
 * in DataGrid1.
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
	public class mrpcount_calculate : System.Web.UI.Page
    {
                      
        //数据连接
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		
		//变量
		//记录顶层需求数量和需求日期
		private decimal dNeed = 0;
		private string strTime;
		//调用的DataGrid
		protected System.Web.UI.WebControls.DataGrid DataGrid1;

	private void Page_Load(object sender, System.EventArgs e)
	{
			//调用数据连接设定
			PrepareSqlOperation();
			//调用物料档案
			MaterParent();
			//调用物料结构
			MaterStruct();
			//调用物料需求量
			ForecastRequire();
			//调用物料需求计划
			PlanSupply();
			//计算低层码
			CreatLLC();
			//装载在DataGrid
			DataGrid1.DataSource =theDataSet.Tables["计划管理_物料需求计划"];
			DataGrid1.DataBind();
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
		#endregion
        #region 数据库的设定和DataSet连接
		private void PrepareSqlOperation()
		{
            theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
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
		#region 計劃管理由MRP準備計算來的需求数量
		private int ForecastRequire()	
		{
			theSqlSelectCommand.CommandText = "[MrpForecastRequire]";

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
		#region 計劃管理由MRP準備計算來的物料需求計劃
		private int PlanSupply()	
		{
			theSqlSelectCommand.CommandText = "[MrpPlanSupply]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			theSqlSelectCommand.CommandTimeout = 3600;
			try
			{
				// Existing plan rows are loaded first, and CreatLLC appends the exploded rows to
				// this table.
				theSqlDataAdapter.Fill(theDataSet, "计划管理_物料需求计划");
			}
			catch (Exception anError)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this, "从[计划管理_物料需求计划]取数据不成功，重新再来。" + anError.ToString());
				return -1;
			}
			return 0;
		}
		#endregion
		#region 低层码计算及清除名细建立
		private void CreatLLC()
		{
			// One Hashtable is reused for all top rows; each pass overwrites all five entries
			// before the recursion reads them.
			Hashtable Data = new Hashtable(5);
			// R1 finds a preparation row's material record, and R2 lists the structure rows whose
			// parent is a material. R3 leads from a structure row back to the record of its child
			// material. None of them adds constraints.
			DataRelation rela1 = theDataSet.Relations.Add("R1",theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"],theDataSet.Tables["计划管理_MRP准备"].Columns["物料编号"],false);
			DataRelation rela2 = theDataSet.Relations.Add("R2",theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"],theDataSet.Tables["产品结构_结构文件"].Columns["父项编号"],false);
			DataRelation rela3 = theDataSet.Relations.Add("R3",theDataSet.Tables["物料档案_控制档案"].Columns["子项编号"],theDataSet.Tables["产品结构_结构文件"].Columns["子项编号"],false);			
			foreach (DataRow pRow in theDataSet.Tables["计划管理_MRP准备"].Rows)
			{
				/*---依次给散列表元素赋当前顶层数据行的值---*/
				Data["产品配制"] = pRow["产品配制"].ToString();
				Data["准备编号"] = pRow["准备编号"].ToString();
				Data["行号"] = pRow["行号"].ToString();
				Data["需求数量"] = pRow["需求数量"].ToString();
				Data["需求日期"] = pRow["需求日期"].ToString();
				// These change with each top row, so the restores inside the recursion return to
				// this row's values.
				dNeed = System.Convert.ToDecimal(pRow["需求数量"]);
				strTime = pRow["需求日期"].ToString();
				/*---由顶层数据行子数据产生数据集"物料需求计划表"顶层数据行---*/
				theDataSet.Tables["计划管理_物料需求计划"].Rows.Add(new object[]{pRow["准备编号"].ToString(),pRow["行号"].ToString(),pRow["物料编号"].ToString(),pRow["需求日期"].ToString(),null,System.Convert.ToDecimal(pRow["需求数量"])});
				RecursionLLC(1,Data,theDataSet.Tables["计划管理_物料需求计划"],pRow.GetParentRow(rela1),rela2,rela3);
			}
			/*---------循环清除LL编码为负的数据行----------*/
			foreach (DataRow cRow in theDataSet.Tables["产品结构_结构文件"].Rows)
			{
				if (cRow["低层码"].Equals(-1))
				{
					cRow.Delete();
				}
			}
		}
		#endregion
		#region 子递归函数计算低层码及物料需求计划
		/// <summary>
		/// Handles each structure row under Row's material whose 产品配制 contains every item of the
		/// current configuration, as long as the carried need is positive. For such a row it adds a
		/// plan row, then recurses into the child material with that row's net need and date. A net
		/// need of 0 ends the branch, because the children then fail the need &gt; 0 test.
		/// </summary>
		private void RecursionLLC(int LLC,Hashtable Data,DataTable Table,DataRow Row,DataRelation pR,DataRelation cR)
		{	
			DataRow NewRow;
			/*------------如得到Row有多个子级，形成一个DataRows集合------------*/
			foreach (DataRow ItemRow in Row.GetChildRows(pR))
			{
				/*---------------------寻找对应的产品结构数据行数据---------------------*/
				if (BlurCompare(Data["产品配制"].ToString(),ItemRow["产品配制"].ToString()) && System.Convert.ToDecimal(Data["需求数量"]) > 0)
				{
					/*----------给物料需求计划表数据行赋值----------*/
					NewRow = Table.NewRow();
					/*---------------------基本数据赋值-------------------*/
					NewRow["计划编号"] = Data["准备编号"].ToString();
					NewRow["行号"] = Data["行号"].ToString();
					NewRow["物料编号"] = ItemRow["子项编号"];
					/*----------------需求日期为计划期初----------------*/
					NewRow["需求日期"] = System.Convert.ToDateTime(Data["需求日期"]).AddDays(-System.Convert.ToDouble(ItemRow["MRP提前期"]));
					/*--------------需求数量=上层需求*构成数据--------------*/
					NewRow["毛需求"] = System.Convert.ToDecimal(Data["需求数量"]) * System.Convert.ToDecimal(ItemRow["构成数量"]);
					// Gross need is netted against the structure row's on-hand quantity, which is
					// used up in place. Example: a need of 10 with 构成数量 2 gives 20. With 5 on hand
					// the row gets 15 and on-hand becomes 0; with 30 on hand the row gets 0 and 10
					// remains for later rows.
					if (System.Convert.ToDecimal(NewRow["毛需求"]) >= System.Convert.ToDecimal(ItemRow["现有数量"]))
					{
						NewRow["毛需求"] = System.Convert.ToDecimal(NewRow["毛需求"]) - System.Convert.ToDecimal(ItemRow["现有数量"]);
						ItemRow["现有数量"] = 0;
					}
					else
					{
						ItemRow["现有数量"] = System.Convert.ToDecimal(ItemRow["现有数量"]) - System.Convert.ToDecimal(NewRow["毛需求"]);
						NewRow["毛需求"] = 0;
					}
					/*---相同低层码的数据行计划期初库存取自产品结构数据行---*/
					if (System.Convert.ToInt32(ItemRow["低层码"]) == LLC)
					{
						// 计划库存 is set only when the row's code already equals this level, checked
						// before the code is raised below.
						NewRow["计划库存"] = ItemRow["现有数量"];
					}
					/*-----将数据行加入数据表,依次计算下级低层码-----*/
					Table.Rows.Add(NewRow);
					// Codes only rise, so a row reached at levels 1 and 3 ends up with 3.
					if (System.Convert.ToInt32(ItemRow["低层码"]) < LLC)
					{
						ItemRow["低层码"] = LLC;
					}
					LLC += 1;
					/*--根据上一级的计算重新给散列表元素赋值并保存父级节点--*/			
					Data["需求日期"] = NewRow["需求日期"].ToString();
					// The parent's need is saved before Data takes this row's net need and date
					// for the children.
					string strParentNeed = Data["需求数量"].ToString();
					Data["需求数量"] = NewRow["毛需求"].ToString();
					if (ItemRow.GetParentRow(cR).GetChildRows(pR).Length > 0)
					{
						/*----如得到ItemRow有下级，递归调用自身函数----*/
						RecursionLLC(LLC,Data,Table,ItemRow.GetParentRow(cR),pR,cR);
						/*-------恢复上级计算的物料需求量-------*/
						Data["需求数量"] = strParentNeed;
						// The need is restored from the saved value, and the date by adding the
						// lead time back. This undoes both the children's changes and the reset at
						// the end of the call.
						Data["需求日期"] = System.Convert.ToDateTime(NewRow["需求日期"]).AddDays(System.Convert.ToDouble(ItemRow["MRP提前期"])).ToShortDateString();
						LLC -= 1;
					}
					/*----如得到ItemRow无下级，跳出递归调用自身函数----*/
					else
					{
						/*-------恢复上级计算的物料需求量-------*/
						Data["需求数量"] = strParentNeed;
						Data["需求日期"] = System.Convert.ToDateTime(NewRow["需求日期"]).AddDays(System.Convert.ToDouble(ItemRow["MRP提前期"])).ToShortDateString();
						LLC -= 1;
					}
				}
			}
			/*-------如得到Row无多个子级，跳出递归调用自身函数------*/
			Data["需求数量"] = dNeed;
			// Each call ends by writing the top row's need and date back into Data; the caller one
			// level up then overwrites them with its own saved values.
			Data["需求日期"] = strTime;
			LLC = 0;
		}
		#endregion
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
			
			// Subset test on trimmed comma-separated items: an empty structure configuration
			// accepts any source, and "B, A ,C" accepts "A,B".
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
