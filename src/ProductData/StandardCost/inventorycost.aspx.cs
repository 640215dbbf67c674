/*
 * Resets 当前材料增值 in plan-cost master rows from each material's latest cost. Every load fills the
 * cost and basic archive tables, then BaseCostTable joins them by 物料编号 into an in-memory "最新成本"
 * table holding cost and 购制. The reset button only stores a "Display" message and resubmits the
 * form. The next Page_Load sees the message, runs Update over the start/end range and removes it.
 * The Init handler drops any leftover message on a first, non-postback load.
 */
namespace brametra.ProductData.StandardCost
{
	using System;
	using System.Data;
	using System.Data.SqlClient ;
	using System.Configuration;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class inventorycost : System.Web.UI.Page 
	{
		
		/// <summary>
		/// All four commands share theSqlConnection through theSqlDataAdapter; only the select
		/// command is given text in this page.
		/// </summary>
		protected SqlCommand theSqlSelectCommand = new SqlCommand() ;
		protected SqlCommand theSqlInsertCommand = new SqlCommand() ;
		protected SqlCommand theSqlDeleteCommand = new SqlCommand() ;
		protected SqlCommand theSqlUpdateCommand = new SqlCommand() ;
		protected SqlConnection theSqlConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Used only by Update, which opens it explicitly; the Fill calls on the shared adapter
		/// open and close theSqlConnection by themselves.
		/// </summary>
		protected SqlConnection nwindConn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter() ;
		protected DataSet theDataSet = new DataSet() ;

		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtEndID;
		protected System.Web.UI.WebControls.TextBox txtStartID;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label lblDisp;
		protected System.Web.UI.WebControls.Label Label4;
		private void Page_Load(object sender, System.EventArgs e) {
		
			// Both source tables must be filled before BaseCostTable reads their column types and
			// builds the relation between them.
			PrepareSqlOperation() ;
			CostTable(null) ;
			BaseTable(null);
			BaseCostTable();

			if(Session["Display"] != null)
			{
				lblDisp.Text = Session["Display"].ToString();
				// Update runs only on the postback that follows a reset click, because only that
				// click stores "Display".
				Update(ReturnCondition("物料编号"));
				lblDisp.Text = "";
				Session.Remove("Display");
			}

				
		}

		#region Web Form Designer generated code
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
		private void InitializeComponent() {
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.inventorycost_Init);
		}
		#endregion


		private void PrepareSqlOperation()
		{
			// 准备数据库操作的 SQL 命令
			theSqlSelectCommand.Connection = theSqlConnection ;
			theSqlInsertCommand.Connection = theSqlConnection ;
			theSqlDeleteCommand.Connection = theSqlConnection ;
			theSqlUpdateCommand.Connection = theSqlConnection ;

			// 为 DatataAdapter 准备 SQL 命令
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand ;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand ;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand ;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand ;

		}


		/// <summary>
		/// Fills "基本档案" with each material's 购制 code. A non-blank Condition is appended as a WHERE
		/// clause. A failed fill shows an alert with the error text instead of throwing. Page_Load
		/// passes null, so all rows are read.
		/// </summary>
		protected void BaseTable(string Condition)
		{
			theSqlSelectCommand.CommandText = "select 物料编号 , 购制 from 物料档案_基本档案  ";
			if(Condition != null && Condition.Trim() != "")
				theSqlSelectCommand.CommandText += "  where " + Condition ;
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"基本档案");
			}
			catch(Exception error) 
			{
				JSUtil.Alert(this,"兄弟！对不起，数据源有问题，请和系统管理员联系：" + error.Message.ToString()) ;
				return ;
			}
		}


		/// <summary>
		/// Same pattern for the cost archive: reads 最新成本 per material into "成本档案".
		/// </summary>
		protected void CostTable(string Condition)
		{
			theSqlSelectCommand.CommandText = "select 物料编号 , 最新成本 from 物料档案_成本档案  ";
			if(Condition != null && Condition.Trim() != "")
				theSqlSelectCommand.CommandText += "  where " + Condition ;
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"成本档案");
			}
			catch(Exception error) 
			{
				JSUtil.Alert(this,"兄弟！对不起，数据源有问题，请和系统管理员联系：" + error.Message.ToString()) ;
				return ;
			}
		}
		
		/// <summary>
		/// Builds "最新成本" as an inner join, with one row per pair of cost row and basic row sharing
		/// a 物料编号. Materials missing from either table drop out, and repeated numbers multiply
		/// rows. The relation is created without constraints, so 物料编号 need not be unique.
		/// </summary>
		protected void BaseCostTable()
		{
			DataTable newCost = theDataSet.Tables.Add("最新成本");
			newCost.Columns.Add("物料编号",theDataSet.Tables["成本档案"].Columns["物料编号"].DataType);
			newCost.Columns.Add("最新成本",theDataSet.Tables["成本档案"].Columns["最新成本"].DataType);
			newCost.Columns.Add("购制",theDataSet.Tables["基本档案"].Columns["购制"].DataType);
			DataRelation rls =theDataSet.Relations.Add("newCostRls",theDataSet.Tables["成本档案"].Columns["物料编号"],theDataSet.Tables["基本档案"].Columns["物料编号"],false);

			foreach(DataRow dr in theDataSet.Tables["成本档案"].Rows)
				foreach(DataRow rDr in dr.GetChildRows(rls))
				{
					DataRow tmpdr = newCost.NewRow();
					tmpdr["物料编号"] = dr["物料编号"];
					tmpdr["最新成本"] = dr["最新成本"];
					tmpdr["购制"] = rDr["购制"];
					newCost.Rows.Add(tmpdr);
				}

				
		}



		/// <summary>
		/// Loads plan-cost rows in the range. For each row it copies 最新成本 from every "最新成本" row
		/// with the same number, 购制 equal to "M" and a non-null cost, so the last such match wins.
		/// SqlCommandBuilder derives the UPDATE from the select, so the select must return the
		/// table's key.
		/// </summary>
		protected void Update(string SelectCondition)
		{
			string CommandText = "select 物料编号,当前材料增值 from 计划成本_成本主表 " ;
			if(SelectCondition != null && SelectCondition.Trim() != "")
				CommandText +=  "  where " + SelectCondition;

			SqlDataAdapter myAdapter = new SqlDataAdapter(CommandText,nwindConn);
			SqlCommandBuilder costBuilder = new SqlCommandBuilder(myAdapter);
			DataSet CostSet = new DataSet();
	
			nwindConn.Open();
			myAdapter.Fill(CostSet,"计划成本_成本主表");

			foreach(DataRow dr in CostSet.Tables["计划成本_成本主表"].Rows)
				foreach(DataRow tmpdr in theDataSet.Tables["最新成本"].Rows)
					if(tmpdr["物料编号"].Equals(dr["物料编号"]) && (string)tmpdr["购制"] == "M" && tmpdr["最新成本"] != DBNull.Value)
						dr["当前材料增值"] = tmpdr["最新成本"];

			try
			{
				myAdapter.Update(CostSet,"计划成本_成本主表");
				// The log entry is written only after the update succeeds; a failure shows the
				// error text instead.
				DBUtil.WriteLog(Session["uid"].ToString() ,this.Request.UserHostAddress ,82 , null , "库存重置当前成本成功！");
			}
			catch (Exception error)
			{
				JSUtil.Alert(this, error.Message.ToString());
				return;
			}

			nwindConn.Close();
			JSUtil.Alert(this,"兄弟！恭喜你重置成功") ;

		}


		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) {
			// 在此处放置处理事件的代码。


			if(sender.ToString() == "ToolbarButton - btnExit")
			{

				JSUtil.CloseWindow(this);
				return;
			}


			// The reset is deferred: the message is stored, the form resubmits, and Page_Load
			// performs the update.
			if(sender.ToString() == "ToolbarButton - btnRepeat")
			{	
				Session.Add("Display","正在建立累计成本······");
				JSUtil.SubmitForm(this);
				return;
			}


			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\ProductData\StandardCost\inventorycost.htm"))
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/help/ProductData/StandardCost/inventorycost.htm",250);
				else if(DBUtil.IsHelpExists("ProductData/StandardCost/inventorycost.aspx"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=ProductData/StandardCost/inventorycost.aspx",250);
				else
					JSUtil.Alert(this, new ZenberiaDataBase().Info( 1400));
			}

		}

		/// <summary>
		/// Always builds both bounds, even from empty boxes, and doubles single quotes. An empty
		/// end box gives &lt;= '', which excludes every non-empty number. For example, Field 物料编号
		/// with start "A1" and end "A9" gives 物料编号 &gt;= 'A1' and 物料编号 &lt;= 'A9'.
		/// </summary>
		protected string ReturnCondition(string Field)
		{
			string MatNoStart;
			if ( txtStartID.Text == null )
				MatNoStart = "";
			else
				MatNoStart = txtStartID.Text.Replace("'", "''") ;
			string MatNoEnd;
			if ( txtEndID.Text == null )
				MatNoEnd  = "" ;
			else
				MatNoEnd = txtEndID.Text.Replace("'", "''") ;
			string Cond = " " + Field + " >= '" + MatNoStart + "'  and  " ;
			Cond += Field + " <= '" + MatNoEnd + "' ";
			Cond += " " ;
			
			return Cond ;
		}

		/// <summary>
		/// On the first, non-postback request, clears "Display" so that a message left from an
		/// earlier visit cannot start a reset.
		/// </summary>
		private void inventorycost_Init(object sender, System.EventArgs e) {
			if(!IsPostBack)
				Session.Remove("Display");		
		}
	}

	
}
