/*
 * Shows and saves the cost figures of one material in the lower frame of the standard-cost editor.
 * Page_Load drives everything from session state. When Session["DataGridSelection"] holds a string
 * array, the first entry selects one row of 计划成本_成本主表, which BaseTable loads and InitTxt shows as
 * pairs of caption and value text boxes. When Session["Save"] equals "Save", no reload happens,
 * and Save writes the three edited "当前" values from the posted text boxes back to the table and
 * logs the change. Init runs before Load, so a first request always starts with no selection and
 * all boxes hidden.
 */
namespace brametra.ProductData.StandardCost
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient;
	
	/// <summary>
	/// Summary description for WebForm2.
	/// </summary>
	public class costedit_right_down : System.Web.UI.Page
	{
		#region 声明控件
		protected System.Web.UI.WebControls.TextBox t10;
		protected System.Web.UI.WebControls.TextBox t20;
		protected System.Web.UI.WebControls.TextBox t30;
		protected System.Web.UI.WebControls.TextBox t40;
		protected System.Web.UI.WebControls.TextBox t50;
		protected System.Web.UI.WebControls.TextBox t60;
		protected System.Web.UI.WebControls.TextBox t21;
		protected System.Web.UI.WebControls.TextBox t11;
		protected System.Web.UI.WebControls.TextBox t41;
		protected System.Web.UI.WebControls.TextBox t51;
		protected System.Web.UI.WebControls.TextBox t61;
		protected System.Web.UI.WebControls.TextBox t71;
		protected System.Web.UI.WebControls.TextBox t81;
		protected System.Web.UI.WebControls.TextBox t91;
		protected System.Web.UI.WebControls.TextBox t101;
		protected System.Web.UI.WebControls.TextBox t111;
		protected System.Web.UI.WebControls.TextBox t121;
		protected System.Web.UI.WebControls.TextBox t70;
		protected System.Web.UI.WebControls.TextBox t80;
		protected System.Web.UI.WebControls.TextBox t90;
		protected System.Web.UI.WebControls.TextBox t100;
		protected System.Web.UI.WebControls.TextBox t110;
		protected System.Web.UI.WebControls.TextBox t120;
		protected System.Web.UI.WebControls.TextBox t31;
		protected System.Web.UI.WebControls.TextBox t131;
		protected System.Web.UI.WebControls.TextBox t130;
		protected System.Web.UI.WebControls.TextBox t140;
		protected System.Web.UI.WebControls.TextBox t141;
		#endregion
		//声明数据库操作对象
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		/// <summary>
		/// theDataSet holds the "成本主表" table that BaseTable fills and InitTxt reads. A new page
		/// object is built for each request, so the table exists only for the request that filled
		/// it.
		/// </summary>
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected DataSet theDataSet = new DataSet();
		/// <summary>
		/// This is a second connection, opened and closed by hand only in Save. The adapter's
		/// theSqlConnection is used only by BaseTable, through Fill.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		/// <summary>
		/// Order matters here: the commands are wired first, then the row is loaded and shown, or a
		/// save runs instead of the load. The saving branch and the showing branch are exclusive,
		/// because both test the same Session["Save"] flag.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if (!Page.IsPostBack)
			{
				// On a first request any leftover flag is dropped, so an old "Save" cannot make a
				// plain page visit write to the database.
				Session.Remove("Save");
				Visable();
			}
			// This must run before BaseTable, because the commands have no connection until it is
			// called.
			PrepareSqlOperation();
			if (Session["DataGridSelection"]!=null
				&& Session["Save"]==null)
			{
				// The reload is skipped while saving, so the text boxes keep the posted edits that
				// Save reads. Running BaseTable and InitTxt first would overwrite t21, t31 and t41
				// with the stored values before they were saved.
				BaseTable(null);
			}
			if (Session["Save"]==null)
			{
				// When no selection exists, BaseTable did not run and the table is absent, so
				// InitTxt changes nothing and the boxes keep the visibility they already had.
				InitTxt();
			}
			if (Session["Save"]!=null && Session["Save"].ToString()=="Save")
			{
				// The success message is passed to JSUtil.Alert only when Save returns 0. On
				// failure, Save reports the error itself.
				if (this.Save()==0)
				{
					JSUtil.Alert(this, "当前成本维护成功！");
				}
				// The flag is cleared after every attempt, failed or not, so the next postback
				// shows data again instead of saving again.
				Session.Remove("Save");
			}
		}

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
			this.Init += new System.EventHandler(this.costedit_right_down_Init);
		}

		//准备数据库操作
		private void PrepareSqlOperation()
		{
			// The connection string is read from the BrametraSqlConnectionString app setting on
			// every request, and all four adapter commands share that one connection.
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}
		//获取列表基本查询
		protected int BaseTable(string Condition)
		{
			// Returns 0 after filling "成本主表" and -1 when there is no selection or the query
			// throws. The query text is rebuilt on each call, so repeated calls do not stack where
			// clauses.
			theSqlSelectCommand.CommandText="select 物料编号,当前材料增值,当前人工增值,当前制造增值,"+
				"当前材料累计,当前人工累计,当前制造累计,计划材料增值,计划人工增值,计划制造增值,"+
				"计划材料累计,计划人工累计,计划制造累计 from 计划成本_成本主表  ";
			theSqlSelectCommand.Parameters.Clear();
			if (Session["DataGridSelection"]!=null)
			{
				theSqlSelectCommand.CommandText = theSqlSelectCommand.CommandText+" where 物料编号 = @MaterialID";  
				// Only element [0] of the selection array is used. For example, with
				// {"A001","A002"} the query returns only the row for A001.
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@MaterialID", ((String[])Session["DataGridSelection"])[0]));
			}
			if (Condition!=null && Condition!="")
			{
				// Condition is joined with " and ", so it forms valid SQL only when the selection
				// has already added the where clause. Page_Load always passes null.
				theSqlSelectCommand.CommandText = theSqlSelectCommand.CommandText+" and "+Condition;
			}
			try
			{
				// The command is built before this check, but with no selection nothing runs, and
				// the -1 leaves theDataSet without a "成本主表" table.
				if (Session["DataGridSelection"] == null)
				{
					return -1;
				}
				// Fill opens the closed connection and closes it again afterwards. Rows are added
				// to any existing "成本主表" table.
				theSqlDataAdapter.Fill(this.theDataSet,"成本主表");
			}
			catch(Exception e)
			{
				// The exception text is written straight into the response and the method returns
				// -1. InitTxt then finds no table and does nothing.
				Response.Write(e.ToString());
				return -1;
			}
			return 0;
		}

		//设置文本框显示内容
		protected void InitTxt()
		{
			// The boxes ending in 0 get column captions and the boxes ending in 1 get the matching
			// values, so t11 carries the material ID that Save later uses in its where clause.
			// t140 and t141 are made visible but get no text in this branch.
			if (this.theDataSet.Tables["成本主表"]!=null)
			{
				if (this.theDataSet.Tables["成本主表"].Rows.Count>=1)
				{
					//显示文本框
					this.t10.Visible = true;
					this.t10.Visible = true;
					this.t20.Visible = true;
					this.t30.Visible = true;
					this.t40.Visible = true;
					this.t50.Visible = true;
					this.t60.Visible = true;
					this.t70.Visible = true;
					this.t80.Visible = true;
					this.t90.Visible = true;
					this.t100.Visible = true;
					this.t110.Visible = true;
					this.t120.Visible = true;
					this.t130.Visible = true;
					this.t140.Visible = true;
					this.t11.Visible = true;
					this.t21.Visible = true;
					this.t31.Visible = true;
					this.t41.Visible = true;
					this.t51.Visible = true;
					this.t61.Visible = true;
					this.t71.Visible = true;
					this.t81.Visible = true;
					this.t91.Visible = true;
					this.t101.Visible = true;
					this.t111.Visible = true;
					this.t121.Visible = true;
					this.t131.Visible = true;
					this.t141.Visible = true;
					//字段名
					this.t10.Text = "物料编号";
					this.t20.Text = "当前材料增值";
					this.t30.Text = "当前人工增值";
					this.t40.Text = "当前制造增值";
					this.t50.Text = "当前材料累计";
					this.t60.Text = "当前人工累计";
					this.t70.Text = "当前制造累计";
					this.t80.Text = "计划材料增值";
					this.t90.Text = "计划人工增值";
					this.t100.Text = "计划制造增值";
					this.t110.Text = "计划材料累计";
					this.t120.Text = "计划人工累计";
					this.t130.Text = "计划制造累计";
					//字段值
					this.t11.Text = this.theDataSet.Tables["成本主表"].Rows[0]["物料编号"].ToString();
					this.t21.Text = this.theDataSet.Tables["成本主表"].Rows[0]["当前材料增值"].ToString();
					this.t31.Text = this.theDataSet.Tables["成本主表"].Rows[0]["当前人工增值"].ToString();
					this.t41.Text = this.theDataSet.Tables["成本主表"].Rows[0]["当前制造增值"].ToString();
					this.t51.Text = this.theDataSet.Tables["成本主表"].Rows[0]["当前材料累计"].ToString();
					this.t61.Text = this.theDataSet.Tables["成本主表"].Rows[0]["当前人工累计"].ToString();
					this.t71.Text = this.theDataSet.Tables["成本主表"].Rows[0]["当前制造累计"].ToString();
					this.t81.Text = this.theDataSet.Tables["成本主表"].Rows[0]["计划材料增值"].ToString();
					this.t91.Text = this.theDataSet.Tables["成本主表"].Rows[0]["计划人工增值"].ToString();
					this.t101.Text = this.theDataSet.Tables["成本主表"].Rows[0]["计划制造增值"].ToString();
					this.t111.Text = this.theDataSet.Tables["成本主表"].Rows[0]["计划材料累计"].ToString();
					this.t121.Text = this.theDataSet.Tables["成本主表"].Rows[0]["计划人工累计"].ToString();
					this.t131.Text = this.theDataSet.Tables["成本主表"].Rows[0]["计划制造累计"].ToString();
				}
				else
				{
					// This branch runs when the selected ID has no cost row. All boxes are emptied
					// and hidden, so no values from an earlier view stay on screen.
					this.t10.Text = null;
					this.t20.Text = null;
					this.t30.Text = null;
					this.t40.Text = null;
					this.t50.Text = null;
					this.t60.Text = null;
					this.t70.Text = null;
					this.t80.Text = null;
					this.t90.Text = null;
					this.t100.Text = null;
					this.t110.Text = null;
					this.t120.Text = null;
					this.t130.Text = null;
					this.t11.Text = null;
					this.t21.Text = null;
					this.t31.Text = null;
					this.t41.Text = null;
					this.t51.Text = null;
					this.t61.Text = null;
					this.t71.Text = null;
					this.t81.Text = null;
					this.t91.Text = null;
					this.t101.Text = null;
					this.t111.Text = null;
					this.t121.Text = null;
					this.t131.Text = null;
					this.t141.Text = null;
					//隐藏文本框
					this.t10.Visible = false;
					this.t10.Visible = false;
					this.t20.Visible = false;
					this.t30.Visible = false;
					this.t40.Visible = false;
					this.t50.Visible = false;
					this.t60.Visible = false;
					this.t70.Visible = false;
					this.t80.Visible = false;
					this.t90.Visible = false;
					this.t100.Visible = false;
					this.t110.Visible = false;
					this.t120.Visible = false;
					this.t130.Visible = false;
					this.t140.Visible = false;
					this.t11.Visible = false;
					this.t21.Visible = false;
					this.t31.Visible = false;
					this.t41.Visible = false;
					this.t51.Visible = false;
					this.t61.Visible = false;
					this.t71.Visible = false;
					this.t81.Visible = false;
					this.t91.Visible = false;
					this.t101.Visible = false;
					this.t111.Visible = false;
					this.t121.Visible = false;
					this.t131.Visible = false;
					this.t141.Visible = false;
				}
			}
		}

		//每次刷新会话标记清零
		private void costedit_right_down_Init(object sender, System.EventArgs e)
		{
			// This runs before Page_Load. On a first request it drops any earlier selection, so
			// the page opens empty until the upper frame posts a new one.
			if (!Page.IsPostBack)
			{
				Session.Remove("DataGridSelection");
			}
		}
		//保存当前成本资料
		protected int Save()
		{
			// Returns 0 when the update runs, even if no row matches, and -1 when it throws. The
			// values come straight from the posted t21, t31 and t41 text, keyed by t11. The log
			// step runs only after a successful update.
			SqlCommand SaveCmd = new SqlCommand();
			//打开数据库
			sqlConnection1.Open();
			SaveCmd.Connection=sqlConnection1;
			//保存数据并记录日志
			SaveCmd.CommandText = "update 计划成本_成本主表 set "+
				"当前材料增值=@MaterialValue,当前人工增值=@LaborValue,当前制造增值=@OverheadValue "+
				"where 物料编号=@MaterialID";
			SaveCmd.Parameters.Add(new SqlParameter("@MaterialValue", this.t21.Text));
			SaveCmd.Parameters.Add(new SqlParameter("@LaborValue", this.t31.Text));
			SaveCmd.Parameters.Add(new SqlParameter("@OverheadValue", this.t41.Text));
			SaveCmd.Parameters.Add(new SqlParameter("@MaterialID", this.t11.Text));
			// return, if failed
			try
			{
				SaveCmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return -1;
			}
			// The same command is reused to look up the row's 自动编号 for the log. Clearing the
			// parameters also removes @MaterialID, which is why it is added again.
			SaveCmd.CommandText="select 自动编号 from 计划成本_成本主表 where 物料编号=@MaterialID";
			SaveCmd.Parameters.Clear();
			SaveCmd.Parameters.Add(new SqlParameter("@MaterialID", this.t11.Text));
			SqlDataReader RecordReader = SaveCmd.ExecuteReader();
			if (RecordReader.Read())
			{
				// A log entry is written only when a row is found. If the update matched no row,
				// Read returns false, no entry is written, and the method still returns 0.
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,79,RecordReader[0].ToString(),"修改当前成本信息成功！");
			}
			RecordReader.Close();
			sqlConnection1.Close();
			return 0;
		}

		//页面加载时候将所有文本框隐藏
		protected void Visable()
		{
			// Called only on a first request, so nothing is shown before a material is selected.
			// Later requests leave visibility to InitTxt.
			this.t10.Visible = false;
			this.t10.Visible = false;
			this.t20.Visible = false;
			this.t30.Visible = false;
			this.t40.Visible = false;
			this.t50.Visible = false;
			this.t60.Visible = false;
			this.t70.Visible = false;
			this.t80.Visible = false;
			this.t90.Visible = false;
			this.t100.Visible = false;
			this.t110.Visible = false;
			this.t120.Visible = false;
			this.t130.Visible = false;
			this.t140.Visible = false;
			this.t11.Visible = false;
			this.t21.Visible = false;
			this.t31.Visible = false;
			this.t41.Visible = false;
			this.t51.Visible = false;
			this.t61.Visible = false;
			this.t71.Visible = false;
			this.t81.Visible = false;
			this.t91.Visible = false;
			this.t101.Visible = false;
			this.t111.Visible = false;
			this.t121.Visible = false;
			this.t131.Visible = false;
			this.t141.Visible = false;
		}
	}
}
