/*
 * Shows one sales order header as read-only text. Page_Load checks that a user is logged in, takes
 * the order number handed over in session state, keeps it in view state and calls FillData once.
 * FillData selects the order's 23 header columns and writes them into the text boxes, turning most
 * stored codes into "code.name" text through the lookup helpers. Each helper builds its SQL with
 * EscapeSql, runs it through the shared dbShell, reads the first cell of the result table and
 * returns null when no row matches.
 */
using System;
using System.Configuration;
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
	/// querystatus_saleordershow_main 
	/// </summary>
	public class querystatus_saleordershow_main : System.Web.UI.Page
	{

		#region Define
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.TextBox TextBox9;
		protected System.Web.UI.WebControls.TextBox TextBox11;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.Label Label16;
		protected System.Web.UI.WebControls.Label Label17;
		protected System.Web.UI.WebControls.Label Label18;
		protected System.Web.UI.WebControls.Label Label19;
		protected System.Web.UI.WebControls.Label Label20;
		protected System.Web.UI.WebControls.Label Label21;
		protected System.Web.UI.WebControls.Label Label22;
		protected System.Web.UI.WebControls.Label Label23;
		protected System.Web.UI.WebControls.Label Label24;
		protected System.Web.UI.WebControls.TextBox TextBox16;
		protected System.Web.UI.WebControls.DropDownList aDropDownList1;
		protected System.Web.UI.WebControls.TextBox TextBox20;
		protected System.Web.UI.WebControls.TextBox TextBox21;
		protected System.Web.UI.WebControls.TextBox TextBox22;
		protected System.Web.UI.WebControls.TextBox TextBox23;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.TextBox txtSaleOrderID;
		protected System.Web.UI.WebControls.TextBox txtInputDate;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.TextBox txtExchange_rate;
		protected System.Web.UI.WebControls.TextBox txtClientDocNum;
		protected System.Web.UI.WebControls.TextBox txtDepot;
		protected System.Web.UI.WebControls.TextBox txtCess;
		protected System.Web.UI.WebControls.TextBox txtDeptID;
		protected System.Web.UI.WebControls.TextBox txtAgio;
		protected System.Web.UI.WebControls.TextBox txtPrepDate;
		protected System.Web.UI.WebControls.TextBox txtLucreName;
		protected System.Web.UI.WebControls.TextBox txtSaleMan;
		protected System.Web.UI.WebControls.TextBox txtFreightMode;
		protected System.Web.UI.WebControls.TextBox txtGetheringTerm;
		protected System.Web.UI.WebControls.TextBox txtUpperLimit;
		protected System.Web.UI.WebControls.DropDownList ddlInvoiceType;
		protected System.Web.UI.WebControls.TextBox txtLowerLimit;
		protected System.Web.UI.WebControls.TextBox txtInvoiceAddress;
		protected System.Web.UI.WebControls.TextBox txtGoodsAddress;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.Label Label25;
		protected System.Web.UI.WebControls.Label Label26;
		protected System.Web.UI.WebControls.Label Label27;
		protected System.Web.UI.WebControls.TextBox txtAreaID;
		protected System.Web.UI.WebControls.TextBox txtCreditLimit;
		protected System.Web.UI.WebControls.TextBox txtCreditBalance;
		protected System.Web.UI.WebControls.TextBox txtMakeList;
		protected System.Web.UI.WebControls.TextBox txtDealTerm;
		protected System.Web.UI.WebControls.Label Label12;
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Shared by every lookup: after each ExecuteSelectCommand the code reads the rows back
		/// from theDataSet under the table name it passed in.
		/// </summary>
		protected DatabaseCenter dbShell = new DatabaseCenter(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected String strFields = null;
		protected String strValues = null;
		#endregion
 
		#region 自定义方法
		/// <summary>
		/// SQL 字符串转义
		/// </summary>
		private static String EscapeSql(String strValue)
		{
			// Doubles single quotes so a value can sit inside a '...' SQL literal, e.g. O'Neil
			// becomes O''Neil; a null input comes back as null.
			return strValue == null ? null : strValue.Replace("'", "''");
		}

		/// <summary>
		/// 根据编号及类别查询名称
		/// </summary>
		private String GetNameByID(String strID,String strFlag)
		{
			// strFlag picks the lookup table and also names the result table in
			// dbShell.theDataSet, so each kind of lookup keeps its own table. The result is the
			// trimmed first cell, or null when nothing matches.
			String strSelect = null,Name=null;
			if(strFlag=="ClientID")
			{
				strSelect = string.Format("select 客户简称   from  基础信息_客户档案  where  客户编号='{0}'",EscapeSql(strID));
			}
            else if (strFlag=="DeptID")
			{
				strSelect = 
					string.Format("select 部门名称   from  基础信息_部门编号  where  部门编号='{0}'",EscapeSql(strID));
			}
			else if(strFlag=="SaleMan")
			{
				strSelect = string.Format("select 员工姓名   from  基础信息_员工编号  where  员工编号='{0}'",EscapeSql(strID));
			}
			else if(strFlag=="MakeList")
			{
				strSelect = string.Format("select  员工姓名  from  系统数据_单据用户   where  用户帐号='{0}'",EscapeSql(strID));

			}
			else if(strFlag=="AreaID")
			{
				strSelect = string.Format("select  地区名称  from  基础信息_地区分类   where   分类编号='{0}'",EscapeSql(strID));
			}
			else if(strFlag=="FreightMode")
			{
				strSelect = string.Format("select   发运名称   from  基础信息_发运方式  where   发运编号='{0}'",EscapeSql(strID));
			}
			else if(strFlag=="GetheringTerm")
			{
				strSelect = string.Format("select   付款条件名称   from  基础信息_付款条件   where   付款条件编号='{0}'",EscapeSql(strID));
			}
			else if(strFlag=="DealTerm")
			{
				strSelect = string.Format("select    说明     from   基础信息_交易条件    where   交易条件='{0}'",EscapeSql(strID));
			}
			else if(strFlag=="Depot")
			{
				strSelect = string.Format("select   仓库名称   from   仓储库存_仓库编号   where  仓库编号='{0}'",EscapeSql(strID));
			}
			dbShell.ExecuteSelectCommand(strSelect,strFlag);
			// The table is indexed by the same name handed to ExecuteSelectCommand, so the two
			// strings must stay identical.
			if (dbShell.theDataSet.Tables[strFlag].Rows.Count!=0)
			{
				Name = dbShell.theDataSet.Tables[strFlag].Rows[0][0].ToString().Trim();
			}
			return Name;
		}

		/// <summary>
		/// 根据税率编号查询税率
		/// </summary>
		private String GetCessByCessID(String strCessID)
		{
			String strCess = null,strSelect = null;
			// Returns the rate value itself, not a descriptive name, which is why FillData shows
			// it without a code prefix.
			strSelect = string.Format("select   税率   from   基础信息_税率编号    where   税率编号='{0}'",EscapeSql(strCessID));
			dbShell.ExecuteSelectCommand(strSelect,"税率编号");
			if(dbShell.theDataSet.Tables["税率编号"].Rows.Count!=0)
			{
				strCess = dbShell.theDataSet.Tables["税率编号"].Rows[0][0].ToString().Trim();
			}
			return strCess;
		}
		/// <summary>
		/// 根据货币名称查询货币符号
		/// </summary>
		private String GetIDByLucreName(String strLucreName)
		{
			String strID = null,strSelect = null;
			// Lookup runs from currency name to symbol, the reverse of the other helpers, which go
			// from code to name.
			strSelect = string.Format("select   货币符号   from   基础信息_货币种类    where   货币名称='{0}'",EscapeSql(strLucreName));
			dbShell.ExecuteSelectCommand(strSelect,"货币符号");
			if(dbShell.theDataSet.Tables["货币符号"].Rows.Count!=0)
			{
				strID = dbShell.theDataSet.Tables["货币符号"].Rows[0][0].ToString().Trim();
			}
			return strID;
		}
		/// <summary>
		/// 根据客户地址编号查询客户地址
		/// </summary>
		private String GetAddressByID(String strClientAddressID,String strClientID)
		{
			String strAddress = null,strSelect = null;
			// An address is keyed by the pair of client code and address code, so the same address
			// code can resolve to different text under another client.
			strSelect = string.Format("select  地址   from    基础信息_客户地址    where   客户编号='{0}' and  地址编号='{1}'",
				EscapeSql(strClientID),EscapeSql(strClientAddressID));
			dbShell.ExecuteSelectCommand(strSelect,"基础信息_客户地址");
			if(dbShell.theDataSet.Tables["基础信息_客户地址"].Rows.Count!=0)
			{
				// Unlike the other helpers, the address text is returned untrimmed.
				strAddress = dbShell.theDataSet.Tables["基础信息_客户地址"].Rows[0][0].ToString();
			}
			return strAddress;
		}
		#endregion

		#region 填充各控件
		/// <summary>
		/// 填充各控件
		/// </summary>
		private void FillData()
		{
			//查询主表SQL
			String[] arrFields = new String[23];
			// The header query selects these names, and the lines below read the same names from
			// the result row, so renaming a column means changing both places.
			arrFields[0] = "销售订单号";
			arrFields[1] = "单据日期";
			arrFields[2] = "客户编号";
			arrFields[3] = "客户单号";
			arrFields[4] = "销售员";
			arrFields[5] = "部门编号";
			arrFields[6] = "地区编号";
			arrFields[7] = "收款条件";
			arrFields[8] = "货运方式";
			arrFields[9] = "交易条件";
			arrFields[10] = "货币名称";
			arrFields[11] = "汇率";
			arrFields[12] = "折扣率";
			arrFields[13] = "税率编号";
			arrFields[14] = "发票联式";
			arrFields[15] = "允出上限";
			arrFields[16] = "允出下限";
			arrFields[17] = "预出仓库";
			arrFields[18] = "预出日期";
			arrFields[19] = "发票地址";
			arrFields[20] = "到货地址";
			arrFields[21] = "备注";
			arrFields[22] = "状态";
			// GetUpperBound(0) is 22, so the loop appends arrFields[1] through arrFields[22] after
			// the first name, giving "select 销售订单号,单据日期,...,状态" with all 23 columns.
			string sql = "select " + arrFields[0];
			for(int i=1;i<=arrFields.GetUpperBound(0);i++)
			{
				sql = sql +","+arrFields[i];
			}
			// The order number comes from view state, which Page_Load fills before calling
			// FillData, so FillData must not run before that step.
			sql = sql + string.Format(" from  销售订单_订单主表  where 销售订单号='{0}'",
				EscapeSql(this.ViewState["strSaleOrderIDMain"].ToString()));
			// The header rows are read back under the table name 销售订单_订单主表.
			dbShell.ExecuteSelectCommand(sql, "销售订单_订单主表");
			DataTable dtMain = dbShell.theDataSet.Tables["销售订单_订单主表"];
			// When the order is not found, every control keeps what it already held.
			if(dtMain == null || dtMain.Rows.Count == 0)
				return;
			//主表数据控件填值
			//销售订单单号
			this.txtSaleOrderID.Text = dtMain.Rows[0]["销售订单号"].ToString().Trim();
			//单据日期
			this.txtInputDate.Text =Convert.ToDateTime(dtMain.Rows[0]["单据日期"].ToString().Trim()).ToShortDateString();
			//客户单号
			this.txtClientDocNum.Text = dtMain.Rows[0]["客户单号"].ToString().Trim();
			//汇率
			this.txtExchange_rate.Text = dtMain.Rows[0]["汇率"].ToString().Trim();
			//折扣率
			this.txtAgio.Text = dtMain.Rows[0]["折扣率"].ToString().Trim();
			//允出上限
			txtUpperLimit.Text = dtMain.Rows[0]["允出上限"].ToString().Trim();
			//允出下限
			txtLowerLimit.Text = dtMain.Rows[0]["允出下限"].ToString().Trim();
			//预出日期
			this.txtPrepDate.Text = dtMain.Rows[0]["预出日期"].ToString().Trim() == "" ? "" : Convert.ToDateTime(dtMain.Rows[0]["预出日期"].ToString().Trim()).ToShortDateString();
			//备注
			this.txtRemark.Text = dtMain.Rows[0]["备注"].ToString().Trim();
			//预出仓库编号
			if(dtMain.Rows[0]["预出仓库"].ToString() != "")
			{
				// Each code column below is tested untrimmed against "", and a database null also
				// renders as "", so an empty column leaves its box untouched. Otherwise the box
				// shows code, a dot and the looked-up name, e.g. depot W01 named Main gives
				// "W01.Main". A missing name gives "W01." because concatenation treats null as
				// empty.
				this.txtDepot.Text = dtMain.Rows[0]["预出仓库"].ToString().Trim() + "." + this.GetNameByID(dtMain.Rows[0]["预出仓库"].ToString().Trim(),"Depot");
			}
			//发票地址文字
			if(dtMain.Rows[0]["发票地址"].ToString() != "")
			{
				// The invoice and delivery addresses both use this row's client code as the second
				// half of the lookup key.
				txtInvoiceAddress.Text = dtMain.Rows[0]["发票地址"].ToString().Trim() + "." +this.GetAddressByID(dtMain.Rows[0]["发票地址"].ToString().Trim(),dtMain.Rows[0]["客户编号"].ToString().Trim());
			}
			//到货地址文字
			if(dtMain.Rows[0]["到货地址"].ToString() != "")
			{
				txtGoodsAddress.Text = dtMain.Rows[0]["到货地址"].ToString().Trim() + "." + this.GetAddressByID(dtMain.Rows[0]["到货地址"].ToString().Trim(),dtMain.Rows[0]["客户编号"].ToString().Trim());
			}
			//客户编号
			if(dtMain.Rows[0]["客户编号"].ToString() != "")
			{
				// The client name comes from the short-name column.
				txtClientID.Text = dtMain.Rows[0]["客户编号"].ToString().Trim() + "." + this.GetNameByID(dtMain.Rows[0]["客户编号"].ToString().Trim(),"ClientID");
			}
			//销售员编号
			if(dtMain.Rows[0]["销售员"].ToString() != "")
			{
				txtSaleMan.Text = dtMain.Rows[0]["销售员"].ToString().Trim() + "." + this.GetNameByID(dtMain.Rows[0]["销售员"].ToString().Trim(),"SaleMan");
			}
			//部门编号
			if(dtMain.Rows[0]["部门编号"].ToString() != "")
			{
				txtDeptID.Text = dtMain.Rows[0]["部门编号"].ToString().Trim() + "." + this.GetNameByID(dtMain.Rows[0]["部门编号"].ToString().Trim(),"DeptID");
			}
			//地区编号
			if(dtMain.Rows[0]["地区编号"].ToString() != "")
			{
				txtAreaID.Text = dtMain.Rows[0]["地区编号"].ToString().Trim() + "." + this.GetNameByID(dtMain.Rows[0]["地区编号"].ToString().Trim(),"AreaID");
			}
			//收款条件编号
			if(dtMain.Rows[0]["收款条件"].ToString() != "")
			{
				txtGetheringTerm.Text = dtMain.Rows[0]["收款条件"].ToString().Trim() + "." + this.GetNameByID(dtMain.Rows[0]["收款条件"].ToString().Trim(),"GetheringTerm");
			}
			//货运方式编号
			if(dtMain.Rows[0]["货运方式"].ToString() != "")
			{
				txtFreightMode.Text =  dtMain.Rows[0]["货运方式"].ToString().Trim() + "." + this.GetNameByID(dtMain.Rows[0]["货运方式"].ToString().Trim(),"FreightMode");
			}
			//交易条件
			if(dtMain.Rows[0]["交易条件"].ToString() != "")
			{
				txtDealTerm.Text = dtMain.Rows[0]["交易条件"].ToString().Trim() + "." + this.GetNameByID(dtMain.Rows[0]["交易条件"].ToString().Trim(),"DealTerm");
			}
			//收款币别名称
			if( dtMain.Rows[0]["货币名称"].ToString() != "")
			{
				// Currency is stored by name, so this shows the name first and then the symbol
				// from GetIDByLucreName, the reverse of the code.name order used above.
				txtLucreName.Text =  dtMain.Rows[0]["货币名称"].ToString().Trim() + "." + this.GetIDByLucreName(dtMain.Rows[0]["货币名称"].ToString().Trim());
			}
			//税种
			if(dtMain.Rows[0]["税率编号"].ToString() != "")
			{
				// Only the looked-up rate is shown; if the rate code matches no row the box is set
				// to empty text.
				txtCess.Text = this.GetCessByCessID(dtMain.Rows[0]["税率编号"].ToString().Trim());
			}
			//发票联式
			if(dtMain.Rows[0]["发票联式"].ToString() != "")
			{
				// Codes 2 to 5 replace the text of whichever list item is currently selected; any
				// other code leaves the list as rendered.
				String strTemp = dtMain.Rows[0]["发票联式"].ToString().Trim();
				if(strTemp == "2")
				{
					this.ddlInvoiceType.SelectedItem.Text = "二联";
				}
				else if(strTemp == "3")
				{
					this.ddlInvoiceType.SelectedItem.Text = "三联";
				}
				else if(strTemp == "4")
				{
					this.ddlInvoiceType.SelectedItem.Text = "三联式收银机";
				}
				else if(strTemp == "5")
				{
					this.ddlInvoiceType.SelectedItem.Text = "收据";
				}
			}
			//判断状态
			if(dtMain.Rows[0]["状态"].ToString() == "NA")
			{
				// The status code is compared untrimmed against NA, OP, PE, SH and CL, and the box
				// shows code, a dot and its label; any other value leaves txtState as it was.
				this.txtState.Text = "NA.未审核";
			}
			else if(dtMain.Rows[0]["状态"].ToString() == "OP")
			{
				this.txtState.Text = "OP.已审核";
			}
			else if(dtMain.Rows[0]["状态"].ToString() == "PE")
			{
				this.txtState.Text = "PE.保留";
			}
			else if(dtMain.Rows[0]["状态"].ToString() == "SH")
			{
				this.txtState.Text = "SH.出货未完";
			}
			else if(dtMain.Rows[0]["状态"].ToString() == "CL")
			{
				this.txtState.Text = "CL.已关闭";
			}
		}
		#endregion
		/// <summary>
		/// Runs on every request, but the order is loaded only on the request that finds
		/// strSaleOrderIDMain in session.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Without a logged-in uid the request is sent to the login page before any data is
				// read.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (Session["strSaleOrderIDMain"]!=null)
			{
				// Moves the order number from session into view state and removes the session
				// copy. Postbacks then skip FillData and keep the values already in the text
				// boxes, and the number travels with this page instead of the whole session.
				ViewState.Add("strSaleOrderIDMain",Session["strSaleOrderIDMain"].ToString());
				Session.Remove("strSaleOrderIDMain");
				// The prefix box is cleared whenever a new order is loaded.
				this.txtPrefix.Text = "";
				FillData();
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Hooks Page_Load to the Load event during initialization, which comes before Load fires.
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
