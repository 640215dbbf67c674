/*
 * Carries sales orders into a per-department, per-material monthly summary table when the toolbar
 * frame asks for it. Page_Load routes double-click flags and picker results through Session and
 * ViewState. When Session holds strConversion, it calls InspectData, which checks the date and
 * order-number range and builds strSelectTerm and selectParameters. Conversion then adds the
 * status and not-yet-analysed filters, selects the matching order numbers, and passes each one to
 * ConversionSaleOrder, UpdateSaleOrderFlag and the log. All database methods share sqlConnection1
 * and close and reopen it around each use.
 */
using System.Configuration;
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// conversion_main 的摘要说明。
	/// </summary>
	public class conversion_main : System.Web.UI.Page
	{	
		//********************** web 控件 *******************//
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtBeginDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtBeginID;
		protected System.Web.UI.WebControls.TextBox txtEndID;
		protected System.Web.UI.WebControls.Label Label4;
		//********************** web 控件结束 *******************//
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// WHERE clause text built by InspectData and extended by Conversion. It starts null on
		/// each request, so the first condition is written without a leading 'and'.
		/// </summary>
		protected string strSelectTerm = null;
		/// <summary>
		/// Maps each parameter name used in strSelectTerm to the trimmed text box value. Conversion
		/// copies every entry onto its select command.
		/// </summary>
		private Hashtable selectParameters = new Hashtable();
		//********************** 与订单结转销售分析相关的函数 *************************//
		/// <summary>
		/// 检验订单号是否存在！
		/// </summary>
		/// <param name="strSaleOrderID"></param>
		/// <returns></returns>
		private bool InspectSaleOrderID(string strSaleOrderID)
		{
			bool flags = false;
			SqlCommand comm = new SqlCommand();
			comm.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			comm.CommandText = "select  销售订单号  from   销售订单_订单主表   where  销售订单号=@SaleOrderID   ";
			comm.Parameters.Add(new SqlParameter("@SaleOrderID",strSaleOrderID));
			SqlDataReader dr = comm.ExecuteReader();
			// An order counts as existing only when a row comes back and its first column is
			// non-blank after trimming. No row leaves the result false.
			if(dr.Read() && dr[0].ToString().Trim() != "")
			{
				flags = true;
			}
			dr.Close();
			this.sqlConnection1.Close();
			return flags;
		}
		/// <summary>
		///修改销售订单的销售分析标志！
		/// </summary>
		/// <param name="strSaleOrderID"></param>
		private void UpdateSaleOrderFlag(string strSaleOrderID)
		{
			SqlCommand comm = new SqlCommand();
			comm.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			// One command and parameter serve both statements below. A failure on the header
			// update alerts and returns before the detail rows are touched, and neither update
			// runs in a transaction.
			comm.Parameters.Add(new SqlParameter("@SaleOrderID",strSaleOrderID));
			comm.CommandText = "update   销售订单_订单主表   set  销售分析='Y'  where   销售订单号=@SaleOrderID";
			try
			{
				comm.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据出错！" + e.Message.ToString());
				this.sqlConnection1.Close();
				return;
			}

			comm.CommandText = "update   销售订单_订单子表   set  销售分析='Y'  where   销售订单号=@SaleOrderID";
			try
			{
				comm.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据出错！" + e.Message.ToString());
				this.sqlConnection1.Close();
				return;
			}
			this.sqlConnection1.Close();
		}
		/// <summary>
		/// 结转一张订单！
		/// </summary>
		/// <param name="strSaleOrderID"></param>
		/// <returns></returns>
		private int ConversionSaleOrder(string strSaleOrderID)
		{
			SqlCommand comm = new SqlCommand();
			comm.Connection = this.sqlConnection1;
			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand = comm;
			DataSet ds = new DataSet();
			DataTable table,subtable;
			string strKeys = null;
			string strValues = null;
			string strKeys1 = null;
			string strValues1 = null;
			string strTemp = null;
			string strTemp1 = null;
			string strTemp2 = null;
			string strDeptID = null;
			bool flags =false;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			comm.Parameters.Add(new SqlParameter("@SaleOrderID",strSaleOrderID));
			// Department and document date from the header become the year, month and department
			// key columns shared by every detail line of this order.
			comm.CommandText = " select   部门编号,单据日期  from   销售订单_订单主表   where    销售订单号=@SaleOrderID";
			da.Fill(ds);
			table = ds.Tables[0];
			// If the header row is missing, the key strings stay null and only the material,
			// quantity and amount parts are built later.
			if(table != null && table.Rows.Count != 0)
			{
				// For example, a date in month 7 adds ',7' to strValues and ' and  月= 7' to
				// strTemp, alongside the year.
				DateTime dt = Convert.ToDateTime(table.Rows[0]["单据日期"].ToString().Trim());
				strKeys = " 年";
				strValues = dt.Year.ToString();
				strTemp = " 年= " + dt.Year.ToString();
				strKeys += ", 月";
				strValues += "," + dt.Month.ToString();
				strTemp += " and  月= " + dt.Month.ToString();
				// A blank department writes the literal '************' straight into the SQL.
				// strDeptID then stays null, so @DeptID is added per line only when a real
				// department exists.
				if(table.Rows[0]["部门编号"].ToString().Trim() != "")
				{
					strDeptID = table.Rows[0]["部门编号"].ToString().Trim();
					strKeys += ", 部门编号 ";
					strValues += ",@DeptID";
					strTemp += " and  部门编号= @DeptID";
				}
				else
				{
					strKeys += ", 部门编号 " ;
					strValues += ",'************'" ;
					strTemp += " and  部门编号='************' " ;
				}
			}
			comm.CommandText = "select  物料编号 ,数量,金额   from   销售订单_订单子表   where   销售订单号=@SaleOrderID";
			da.Fill(ds,"订单子表");
			subtable = ds.Tables["订单子表"];
			// Both reads are finished here. The connection is reopened below so the writes can run
			// under a fresh transaction.
			this.sqlConnection1.Close();
			if(subtable != null && subtable.Rows.Count != 0)
			{
				this.sqlConnection1.Close();
				this.sqlConnection1.Open();
				// Every detail-line write and the header flag update share this transaction, so a
				// failure on any line also discards the lines already written for this order.
				SqlTransaction trans = this.sqlConnection1.BeginTransaction();
				comm.Transaction = trans;
				for(int j=0;j<subtable.Rows.Count;j++)
				{
					flags = false;
					// Parameters are rebuilt per line because @MaterialID changes. @Uid from
					// Session fills either the creator or the modifier column.
					comm.Parameters.Clear();
					if(strDeptID != null)
						comm.Parameters.Add(new SqlParameter("@DeptID",strDeptID));
					comm.Parameters.Add(new SqlParameter("@MaterialID",subtable.Rows[j]["物料编号"].ToString().Trim()));
					comm.Parameters.Add(new SqlParameter("@Uid",Session["uid"].ToString()));
					// Each line starts from copies of the header-level strings, so the previous
					// line's material and figures never carry over.
					strKeys1 = strKeys;
					strValues1 = strValues;
					strTemp1 = strTemp;
					strKeys1 += ", 物料编号 ";
					strValues1 += ",@MaterialID" ;
					strTemp1 += " and  物料编号= @MaterialID";
					strKeys1 += ", 销售订单数量";
					// Quantity and amount go into the SQL text in their string form. For example,
					// quantity 5 and amount 120.5 give ' 销售订单数量=销售订单数量+5, 销售订单金额=销售订单金额+120.5'.
					strValues1 += "," + subtable.Rows[j]["数量"].ToString().Trim();
					strTemp2 = " 销售订单数量=销售订单数量+" + subtable.Rows[j]["数量"].ToString().Trim();
					strKeys1 += ", 销售订单金额";
					strValues1 += "," + subtable.Rows[j]["金额"].ToString().Trim();
					strTemp2 += ", 销售订单金额=销售订单金额+" + subtable.Rows[j]["金额"].ToString().Trim();
					strKeys1 += ", 创建人 ";
					strValues1 += ",@Uid";
					strTemp2 += ", 修改人= @Uid";
					strKeys1 += ",创建日期";
					strValues1 += ",'" + System.DateTime.Today.ToShortDateString() + "'";
					strTemp2 += ", 修改日期= '" + System.DateTime.Today.ToShortDateString() + "'";
					strTemp2 += ", 修改次数=修改次数+1 ";
					// Looks for a summary row with the same year, month, department and material.
					// If one exists, the figures are added to it and 修改次数 is incremented;
					// otherwise a new row is inserted.
					comm.CommandText = string.Format("select  *  from   销售订单_部门产品   where  {0}",strTemp1);
					SqlDataReader dr = comm.ExecuteReader();
					if(dr.Read())
					{
						flags= true;
					}
					// The reader must be closed before the next command can run on the same
					// connection.
					dr.Close();
					if(flags)//记录存在！
					{
						comm.CommandText = string.Format("update  销售订单_部门产品  set {0}   where  {1}",strTemp2,strTemp1);
						try
						{
							comm.ExecuteNonQuery();
						}
						catch(Exception e)
						{
							// Rolling back drops this order's earlier lines. Returning -1 makes
							// Conversion skip the flag update and log entry for this order.
							trans.Rollback();
							JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e.Message);
							this.sqlConnection1.Close();
							return -1;
						}
					}
					else//记录不存在
					{
						comm.CommandText = string.Format(" insert  into  销售订单_部门产品({0}) values({1})",strKeys1.ToString(),strValues1.ToString());
						try
						{	comm.ExecuteNonQuery();	}
						catch(Exception e)
						{
							trans.Rollback();
							JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e.Message);
							this.sqlConnection1.Close();
							return -1;
						}
					}
				}
				comm.Parameters.Clear();
				comm.Parameters.Add(new SqlParameter("@SaleOrderID",strSaleOrderID));
				// Flagging the header inside the transaction ties the mark to the summary writes,
				// so a committed order no longer matches Conversion's 销售分析='N' filter.
				comm.CommandText = "update   销售订单_订单主表   set  销售分析='Y'  where   销售订单号=@SaleOrderID";
				try
				{
					comm.ExecuteNonQuery();
					trans.Commit();
				}
				catch(Exception e)
				{
					trans.Rollback();
					JSUtil.Alert(this,"更新数据出错！" + e.Message.ToString());
					this.sqlConnection1.Close();
					return -1;
				}
				this.sqlConnection1.Close();
				return 0;
			}
			// An order with no detail lines writes nothing here but still returns 0, so Conversion
			// goes on to flag and log it.
			return 0;
		}
		/// <summary>
		/// 销售订单结转销售分析！
		/// </summary>
		private void Conversion()
		{
			SqlCommand comm = new SqlCommand();
			comm.Connection = this.sqlConnection1;
			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand = comm;
			DataSet ds = new DataSet();
			DataTable table;
			// InspectData succeeds only after adding the mandatory end-date condition, so this
			// leading 'and' always joins onto existing text.
			this.strSelectTerm += " and  销售分析='N' ";
			this.strSelectTerm += " and (  状态='OP' or  状态='CL' or  状态='SH' )";//要求销售订单的状态必须是公布或者是关闭状态！
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			comm.CommandText = string.Format(" select  销售订单号   from   销售订单_订单主表   where   {0} ",strSelectTerm);
			foreach(DictionaryEntry entry in this.selectParameters)
			{
				comm.Parameters.Add(new SqlParameter((string)entry.Key,entry.Value));
			}
			da.Fill(ds);
			this.sqlConnection1.Close();
			table = ds.Tables[0];
			if(table != null && table.Rows.Count != 0)
			{
				for(int i=0;i<table.Rows.Count;i++)
				{
					// Orders are converted independently: one that fails keeps its alert and stays
					// unflagged while the loop continues, and the success alert below is shown
					// afterwards in either case.
					if(ConversionSaleOrder(table.Rows[i][0].ToString().Trim()) != -1)
					{
						UpdateSaleOrderFlag(table.Rows[i][0].ToString().Trim());
						// 491 is the same function code conversion_top passes to
						// UIUtil.AdjustToolbar.
						DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,491,null," 销售订单结转销售分析成功！");
					}
				}
				JSUtil.Alert(this," 结转销售分析成功！");
			}
			else
			{
				JSUtil.Alert(this," 没有符合条件的销售订单！");
				return;
			}
		}
		/// <summary>
		/// 判断是否为有效的日期格式
		/// </summary>
		/// <param name="strDate"></param>
		/// <returns></returns>
		private bool InsDate(string strDate)
		{
			// A string is valid when Convert.ToDateTime parses it under the current culture. Any
			// exception yields false.
			try
			{
				DateTime dt = System.Convert.ToDateTime(strDate);
			}
			catch
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// 检验相应的数据是否正确！
		/// </summary>
		/// <returns></returns>
		private int InspectData()
		{
			// The begin date is optional. When it is valid it starts strSelectTerm with plain
			// assignment, since it is always the first condition.
			if(this.txtBeginDate.Text.Trim() != "" )
				if(!InsDate(this.txtBeginDate.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的起始销售订单日期有误！");
					return -1;
				}
				else
				{
					this.strSelectTerm =" 单据日期>= @BeginDate";
					this.selectParameters["@BeginDate"] = this.txtBeginDate.Text.ToString().Trim();
				}
			// The end date is mandatory, which guarantees strSelectTerm is non-null whenever this
			// method returns 0.
			if(this.txtEndDate.Text.Trim() == "")
			{
				JSUtil.Alert(this," 结束销售订单日期不能为空！");
				return -1;
			}
			else
				if(!InsDate(this.txtEndDate.Text.ToString().Trim()))
				{
					JSUtil.Alert(this," 您输入的结束销售订单日期有误！");
					return -1;
				}
				else
				{
					// The order of the two dates is checked only when both are given. For example,
					// a begin date one day after the end date is rejected.
					if(this.txtBeginDate.Text.Trim() !="")
					{
						DateTime dt1 = System.Convert.ToDateTime(this.txtBeginDate.Text.ToString().Trim());
						DateTime dt2 = System.Convert.ToDateTime(this.txtEndDate.Text.ToString().Trim());
						if(dt1>dt2)
						{
							JSUtil.Alert(this," 结束销售订单日期不能小于起始销售订单日期！");
							return -1;
						}
						else
						{
							if(strSelectTerm != null)
								strSelectTerm += " and ";
							strSelectTerm += " 单据日期<= @EndDate";
							this.selectParameters["@EndDate"] = this.txtEndDate.Text.ToString().Trim();
						}
					}
					else
					{
						if(strSelectTerm != null)
							strSelectTerm += " and ";
						strSelectTerm += " 单据日期<= @EndDate";
						this.selectParameters["@EndDate"] = this.txtEndDate.Text.ToString().Trim();
					}
				}
			// The begin order number is optional, but when given it must exist in the header table
			// before it is used as a bound.
			if(this.txtBeginID.Text.Trim() != "")
			{
				if(!InspectSaleOrderID(this.txtBeginID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this," 您输入的起始销售订单号码有误！");
					return -1;
				}
				else
				{
					if(strSelectTerm != null)
						strSelectTerm += " and ";
					strSelectTerm += " 销售订单号>= @BeginID";
					this.selectParameters["@BeginID"] = this.txtBeginID.Text.ToString().Trim();
				}
			}
			if(this.txtEndID.Text.Trim() == "")
			{
				JSUtil.Alert(this,"结束销售订单号码不能为空！");
				return -1;
			}
			else
			{
				if(!InspectSaleOrderID(this.txtEndID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的结束销售订单号码有误！");
					return -1;
				}
				else
				{
					if(this.txtBeginID.Text.Trim() != "")
					{
						string strValue = this.txtBeginID.Text.ToString().Trim();
						// Order numbers compare as culture-aware strings, so 'A10' sorts before
						// 'A9'. Only a result of -1 is treated as a reversed range.
						if(this.txtEndID.Text.ToString().Trim().CompareTo(strValue) == -1)
						{
							JSUtil.Alert(this," 结束销售订单号码不能小于开始销售订单号码！");
							return -1;
						}
						else
						{
							if(strSelectTerm != null)
								strSelectTerm += " and ";
							strSelectTerm += " 销售订单号<= @EndID";
							this.selectParameters["@EndID"] = this.txtEndID.Text.ToString().Trim();
						}
					}
					else
					{
						if(strSelectTerm != null)
							strSelectTerm += " and ";
						strSelectTerm += " 销售订单号<= @EndID";
						this.selectParameters["@EndID"] = this.txtEndID.Text.ToString().Trim();
					}
				}
			}
			// 0 means strSelectTerm and selectParameters are complete for Conversion. -1 means an
			// alert has already been shown.
			return 0;
		}
		//********************* 与订单结转销售分析功能相关的函数结束 ***********************//
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();	//为了终止继续执行该页！
			}
			if(! IsPostBack)
			{
				// The attributes are added only on first load; the control's view state carries
				// them through later postbacks.
				this.txtBeginDate.Attributes.Add("Ondblclick","dblBeginDate()");
				this.txtEndDate.Attributes.Add("Ondblclick","dblEndDate()");
				this.txtBeginID.Attributes.Add("Ondblclick","dblBeginID()");
				this.txtEndID.Attributes.Add("Ondblclick","dblEndID()");
			}
			/**************** 检测是否有某个值被双击 ***********************/
			//******* 起始销售订单日期被双击 *************//
			if(Request["Dbl_BeginDate"] == "true") 
			{
				// The client flag is reset so the dialog opens only once. The ViewState marker
				// records which box should receive the value the dialog returns.
				JSUtil.ExecuteStartup(this,"document.all.Dbl_BeginDate.value=false");
				this.ViewState.Add("strBeginDate","yes");
				JSUtil.OpenDialog(this,"../Price/datetime_choose.aspx",320,225,"conversion_main");
			}
			//******* 结束销售订单日期被双击 *************//
			if(Request["Dbl_EndDate"] == "true") 
			{
				JSUtil.ExecuteStartup(this,"document.all.Dbl_EndDate.value=false");
				this.ViewState.Add("strEndDate","yes");
				JSUtil.OpenDialog(this,"../Price/datetime_choose.aspx",320,225,"conversion_main");
			}
			//******* 起始销售订单号被双击 *************//
			if(Request["Dbl_BeginID"] == "true") 
			{
				JSUtil.ExecuteStartup(this,"document.all.Dbl_BeginID.value=false");
				this.ViewState.Add("strBeginID","yes");
				JSUtil.OpenDialog(this,"saleorder_choose.aspx",480,350,"conversion_main");
			}
			//******* 结束订单号被双击 *************//
			if(Request["Dbl_EndID"] == "true") 
			{
				JSUtil.ExecuteStartup(this,"document.all.Dbl_EndID.value=false");
				this.ViewState.Add("strEndID","yes");
				JSUtil.OpenDialog(this,"saleorder_choose.aspx",480,350,"conversion_main");
			}
			/************************* 返回某个值 *******************************/
			// 返回起始销售订单日期
			if(Session["ChooseDateTime"] != null )
			{
				// A picked date goes to whichever marker is set, begin date first. The Session
				// value is removed either way so it is not applied again.
				if(this.ViewState["strBeginDate"] != null)
				{
					this.ViewState.Remove("strBeginDate");
					this.txtBeginDate.Text = Session["ChooseDateTime"].ToString().Trim(); 
				}
				else if(this.ViewState["strEndDate"] != null)
				{
					this.ViewState.Remove("strEndDate");
					this.txtEndDate.Text = Session["ChooseDateTime"].ToString().Trim(); 
				}
				Session.Remove("ChooseDateTime");
			}
			else if(Session["strSaleOrderID"] != null)
			{
				// These branches are chained with else if, so a pending strConversion request
				// waits for a load that carries no picked value.
				if(this.ViewState["strBeginID"] != null) 
				{
					this.ViewState.Remove("strBeginID");
					this.txtBeginID.Text = Session["strSaleOrderID"].ToString();
				}
				else if(this.ViewState["strEndID"] != null) 
				{
					this.ViewState.Remove("strEndID");
					this.txtEndID.Text = Session["strSaleOrderID"].ToString();
				}
				Session.Remove("strSaleOrderID");
			}
				// 工具栏请求结转
			else if(Session["strConversion"] != null)
			{
				// The flag is removed before validation so a failed check does not start
				// conversion again on the next load.
				Session.Remove("strConversion");
				if(InspectData() != -1)
				{
					Conversion();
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
			this.txtBeginDate.PreRender += new System.EventHandler(this.txtBeginDate_PreRender);
			this.txtEndDate.PreRender += new System.EventHandler(this.txtEndDate_PreRender);
			this.txtBeginID.PreRender += new System.EventHandler(this.txtBeginID_PreRender);
			this.txtEndID.PreRender += new System.EventHandler(this.txtEndID_PreRender);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void txtBeginDate_PreRender(object sender, System.EventArgs e)
		{
			// The posted flag is echoed back into a hidden field so the client script finds the
			// field on every render.
			RegisterHiddenField("Dbl_BeginDate",Request["Dbl_BeginDate"]);
		}

		private void txtEndDate_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("Dbl_EndDate",Request["Dbl_EndDate"]);
		}

		private void txtBeginID_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("Dbl_BeginID",Request["Dbl_BeginID"]);
		}

		private void txtEndID_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("Dbl_EndID",Request["Dbl_EndID"]);
		}
	}
}
