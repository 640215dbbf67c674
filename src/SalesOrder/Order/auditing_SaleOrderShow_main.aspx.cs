/*
 * Shows one sales order header read-only for auditing. Page_Load checks the login, takes the order
 * number handed over in session state and keeps it in view state. FillData then reads that order's
 * header row and fills the text boxes. Each coded field is shown as "code.name"; the four lookup
 * helpers supply the names, and each runs its query through the shared dbShell and reads the first
 * cell of the first row of the table it filled. The order number must be in view state before
 * FillData runs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.SalesOrder.Order
{
	public class auditing_saleordershow_main : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected DatabaseCenter dbShell = new DatabaseCenter(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected string strFields=null;
		protected string strValues=null;
	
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
		#region 取相关表名称
		/// <summary>
		/// Looks up the display text for a code. strFlag picks both the source table and the name
		/// under which dbShell.theDataSet stores the result, so each flag reads back exactly the
		/// table its own query filled. Single quotes in the code are doubled so it stays inside the
		/// quoted SQL literal: O'Neil becomes O''Neil. Returns the trimmed first column of the
		/// first row, or null when nothing matches.
		/// </summary>
		private string GetNameByID(string strID,string strFlag)
		{
			string strTable=null;
			string strMessage=null; 
			strID=strID.Replace("'","''");
	   
			if(strFlag =="ClientID")         
				strMessage="select 客户简称   from  基础信息_客户档案  where  客户编号='"+strID+"'";
			else if(strFlag =="DeptID")  
				strMessage="select 部门名称   from  基础信息_部门编号  where  部门编号='"+strID+"'";
			else if(strFlag =="SaleMan")       
				strMessage="select 员工姓名   from  基础信息_员工编号  where  员工编号='"+strID+"'";
			else if(strFlag =="MakeList") 
				strMessage="select  员工姓名  from  系统数据_单据用户   where  用户帐号='"+strID+"'";
			else if(strFlag =="AreaID")
				strMessage="select  地区名称  from  基础信息_地区分类   where   分类编号='"+strID+"'";
			else if(strFlag =="FreightMode")
				strMessage="select   发运名称   from  基础信息_发运方式  where   发运编号='"+strID+"'";
			else if(strFlag =="GetheringTerm")
				strMessage="select   付款条件名称   from  基础信息_付款条件   where   付款条件编号='"+strID+"'";
			else if(strFlag =="DealTerm")
				strMessage="select    说明     from   基础信息_交易条件    where   交易条件='"+strID+"'";
			else if(strFlag =="Depot")
				strMessage="select   仓库名称   from   仓储库存_仓库编号   where  仓库编号='"+strID+"'";
            dbShell.ExecuteSelectCommand(strMessage,strFlag);
    
			// With no matching row strTable stays null, and FillData then appends it as an empty
			// name.
			if(dbShell.theDataSet.Tables[strFlag].Rows.Count!=0)
			{
				strTable=dbShell.theDataSet.Tables[strFlag].Rows[0][0].ToString().Trim();
			}
				
			return strTable;
		}
		/// <summary>
		/// Returns the trimmed tax rate for a tax code, or null when the code has no row. The
		/// result table is named 税率编号 in the shared data set.
		/// </summary>
		private string GetCessByCessID(string strCessID)
		{
			string strTable=null;
			string strMessage=null; 
			strMessage = "select   税率   from   基础信息_税率编号    where   税率编号='"+strCessID.Replace("'","''")+"'";
            dbShell.ExecuteSelectCommand(strMessage,"税率编号");
			if(dbShell.theDataSet.Tables["税率编号"].Rows.Count!=0)
			 {
				strTable=dbShell.theDataSet.Tables["税率编号"].Rows[0][0].ToString().Trim();
			 }
				
			return strTable;
		}
		/// <summary>
		/// Maps a currency name to its currency symbol with the same first-row, first-column
		/// pattern. Returns null when the name is unknown.
		/// </summary>
		private string GetIDByLucreName(string strLucreName)
		{
			string strTable=null;
			string strMessage=null; 
			strMessage = "select   货币符号   from   基础信息_货币种类    where   货币名称='"+strLucreName.Replace("'","''")+"'";
            dbShell.ExecuteSelectCommand(strMessage,"货币符号");
			if(dbShell.theDataSet.Tables["货币符号"].Rows.Count!=0)
			{
				strTable=dbShell.theDataSet.Tables["货币符号"].Rows[0][0].ToString().Trim();
			}
				
			return strTable;
		}
		/// <summary>
		/// An address code is looked up together with the client code, so both values filter the
		/// row. Unlike the other lookups, the address text is returned untrimmed.
		/// </summary>
		private string GetAddressByID(string strClientAddressID,string strClientID)
		{
			string strTable=null;
			string strMessage=null; 
			strMessage = "select  地址   from    基础信息_客户地址    where   客户编号='"+strClientID.Replace("'","''")+"' and  地址编号='"+strClientAddressID.Replace("'","''")+"'";
            dbShell.ExecuteSelectCommand(strMessage,"基础信息_客户地址");
			if(dbShell.theDataSet.Tables["基础信息_客户地址"].Rows.Count!=0)
			{
				strTable=dbShell.theDataSet.Tables["基础信息_客户地址"].Rows[0][0].ToString();
			}
            
			return strTable;
		}
		#endregion 
		#region FillData
		/// <summary>
		/// Loads the header row of the order whose number is in ViewState["strSaleOrderIDMain"] and
		/// fills the page. If no row is found, every box keeps its current content.
		/// </summary>
		private void FillData()
		{
			// Column list for the select. The loop below joins it with commas, so a column is
			// added or dropped here. Reads by column name further down must still match these
			// entries.
			string[] strArray = new string[23]{
												  "销售订单号",
												  "单据日期",
												  "客户编号",
												  "客户单号",
												  "销售员",
												  "部门编号",
												  "地区编号",
												  "收款条件",
												  "货运方式",
												  "交易条件",
												  "货币名称",
												  "汇率",
												  "折扣率",
												  "税率编号",
												  "发票联式",
												  "允出上限",
												  "允出下限",
												  "预出仓库",
												  "预出日期",
												  "发票地址",
												  "到货地址",
												  "备注",
												  "状态"
											  };
			// Starts with the first column and prefixes each later one with a comma, so the first
			// two entries give "select 销售订单号,单据日期". GetUpperBound(0) is 22 here, so all 23 columns
			// are included.
			string strMessage = "select "+strArray[0];
			for (int i=1;i<=strArray.GetUpperBound(0);i++)
			{
				strMessage = strMessage +"," + strArray[i];
			}
			
			// The order number is quoted the same way as in the lookups. ViewState must already
			// hold it, which is why FillData is only called after Page_Load stores it.
			strMessage = strMessage + " from  销售订单_订单主表  where 销售订单号='"+ViewState["strSaleOrderIDMain"].ToString().Replace("'","''")+"'";
            dbShell.ExecuteSelectCommand(strMessage,"销售订单_订单主表");

			DataTable theDetailsTable = dbShell.theDataSet.Tables["销售订单_订单主表"];
			if (theDetailsTable!=null && theDetailsTable.Rows.Count!=0) 
			{
				txtSaleOrderID.Text = theDetailsTable.Rows[0]["销售订单号"].ToString().Trim();
			
				// The state box gets a fixed text, not a value from the row.
				txtState.Text = "NA.未审核";
				// Convert.ToDateTime throws on an empty date, so the document date must be filled
				// for the page to load; an empty planned date leaves its box blank.
				txtInputDate.Text = Convert.ToDateTime(theDetailsTable.Rows[0]["单据日期"].ToString().Trim()).ToShortDateString();
				txtClientDocNum.Text = theDetailsTable.Rows[0]["客户单号"].ToString().Trim();
				
				txtExchange_rate.Text = theDetailsTable.Rows[0]["汇率"].ToString().Trim();
				txtAgio.Text = theDetailsTable.Rows[0]["折扣率"].ToString().Trim();
				txtUpperLimit.Text = theDetailsTable.Rows[0]["允出上限"].ToString().Trim();
				txtLowerLimit.Text = theDetailsTable.Rows[0]["允出下限"].ToString().Trim();
				if(theDetailsTable.Rows[0]["预出日期"].ToString().Trim()!="")
					txtPrepDate.Text = Convert.ToDateTime(theDetailsTable.Rows[0]["预出日期"].ToString().Trim()).ToShortDateString();
				txtRemark.Text = theDetailsTable.Rows[0]["备注"].ToString().Trim();
				
				// Each coded field below is shown as the stored code, a dot and the looked-up
				// name. A code C01 whose lookup finds no row shows as "C01.", because
				// concatenating a null string adds nothing. An empty code leaves its box
				// untouched.
				if(theDetailsTable.Rows[0]["预出仓库"].ToString()!="")
				{
					txtDepot.Text = theDetailsTable.Rows[0]["预出仓库"].ToString().Trim()+"."+GetNameByID(theDetailsTable.Rows[0]["预出仓库"].ToString().Trim(),"Depot");
				}		
				if(theDetailsTable.Rows[0]["发票地址"].ToString()!="")
				{
					// Invoice and delivery addresses are both looked up under the order's own
					// client code.
					txtInvoiceAddress.Text = theDetailsTable.Rows[0]["发票地址"].ToString().Trim()+"."+GetAddressByID(theDetailsTable.Rows[0]["发票地址"].ToString().Trim(),theDetailsTable.Rows[0]["客户编号"].ToString().Trim());
				}
				if(theDetailsTable.Rows[0]["到货地址"].ToString()!="")
				{
					txtGoodsAddress.Text = theDetailsTable.Rows[0]["到货地址"].ToString().Trim()+"."+GetAddressByID(theDetailsTable.Rows[0]["到货地址"].ToString().Trim(),theDetailsTable.Rows[0]["客户编号"].ToString().Trim());
				}
				if(theDetailsTable.Rows[0]["客户编号"].ToString()!="")
				{
					txtClientID.Text = theDetailsTable.Rows[0]["客户编号"].ToString().Trim()+"."+GetNameByID(theDetailsTable.Rows[0]["客户编号"].ToString().Trim(),"ClientID");
				}
				if(theDetailsTable.Rows[0]["销售员"].ToString()!="")
				{
					txtSaleMan.Text = theDetailsTable.Rows[0]["销售员"].ToString().Trim()+"."+GetNameByID(theDetailsTable.Rows[0]["销售员"].ToString().Trim(),"SaleMan");
				}
				if(theDetailsTable.Rows[0]["部门编号"].ToString()!="")
				{
					txtDeptID.Text = theDetailsTable.Rows[0]["部门编号"].ToString().Trim()+"."+GetNameByID(theDetailsTable.Rows[0]["部门编号"].ToString().Trim(),"DeptID");
				}
				if(theDetailsTable.Rows[0]["地区编号"].ToString()!="")
				{
					txtAreaID.Text = theDetailsTable.Rows[0]["地区编号"].ToString().Trim()+"."+GetNameByID(theDetailsTable.Rows[0]["地区编号"].ToString().Trim(),"AreaID");
				}
				if(theDetailsTable.Rows[0]["收款条件"].ToString()!="")
				{
					txtGetheringTerm.Text = theDetailsTable.Rows[0]["收款条件"].ToString().Trim()+"."+GetNameByID(theDetailsTable.Rows[0]["收款条件"].ToString().Trim(),"GetheringTerm");
				}
				if(theDetailsTable.Rows[0]["货运方式"].ToString()!="")
				{
					txtFreightMode.Text = theDetailsTable.Rows[0]["货运方式"].ToString().Trim()+"."+GetNameByID(theDetailsTable.Rows[0]["货运方式"].ToString().Trim(),"FreightMode");
				}
				if(theDetailsTable.Rows[0]["交易条件"].ToString()!="")
				{
					txtDealTerm.Text = theDetailsTable.Rows[0]["交易条件"].ToString().Trim()+"."+GetNameByID(theDetailsTable.Rows[0]["交易条件"].ToString().Trim(),"DealTerm");
				}
				if(theDetailsTable.Rows[0]["货币名称"].ToString()!="")
				{
					txtLucreName.Text = theDetailsTable.Rows[0]["货币名称"].ToString().Trim()+"."+GetIDByLucreName(theDetailsTable.Rows[0]["货币名称"].ToString().Trim());
				}
				// The tax box gets only the rate, without the code prefix the other fields carry.
				if(theDetailsTable.Rows[0]["税率编号"].ToString()!="")
				{
					 txtCess.Text = GetCessByCessID(theDetailsTable.Rows[0]["税率编号"].ToString().Trim());
				}
				// Codes 2 to 5 replace the text of the drop-down's currently selected item with
				// the matching invoice form. Any other code leaves the list as it is.
				if(theDetailsTable.Rows[0]["发票联式"].ToString()!="")
				{
					string strFpls=theDetailsTable.Rows[0]["发票联式"].ToString().Trim();
					switch(strFpls)
					{
						case "2":
							ddlInvoiceType.SelectedItem.Text="二联";
							break;
						case "3":
							ddlInvoiceType.SelectedItem.Text="三联";
							break;
						case "4":
							ddlInvoiceType.SelectedItem.Text="三联式收银机";
							break;
						case "5":
							ddlInvoiceType.SelectedItem.Text="收据";
							break;
					}
				}
			}
		}
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Users without a session uid are sent to the login page before anything else runs.
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// The order number arrives once through the session. It is copied to view state so it
			// survives postbacks, and removed from the session. On a postback the key is gone, so
			// FillData is not called again.
			if(Session["strSaleOrderIDMain"]!=null)
			{
				ViewState.Add("strSaleOrderIDMain",Session["strSaleOrderIDMain"].ToString());
				Session.Remove("strSaleOrderIDMain");
				txtPrefix.Text = "";
				FillData();
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent wires Page_Load to Load before the base class raises Init.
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
