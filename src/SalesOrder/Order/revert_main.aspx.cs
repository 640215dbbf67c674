/*
 * Shows one sales-order header on the revert screen. A caller leaves an order number in the
 * session under strSelectMain, and Page_Load moves it into view state, removes it from the session
 * and calls FillData. FillData selects 23 header columns from the order master table and copies
 * them into the text boxes. Each coded field gets its display text appended through GetNameByID,
 * GetAddressByID, GetIDByLucreName or GetCessByCessID. All queries share dbShell, which stores
 * each result as a named table in theDataSet, so every helper reads back the table under the name
 * it just passed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace brametra.SalesOrder.Order
{
	public class revert_main : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Shared by FillData and all lookup helpers; after each ExecuteSelectCommand call the
		/// caller reads theDataSet.Tables with the same name it passed, so a later query under that
		/// name replaces what an earlier one returned.
		/// </summary>
		protected DatabaseCenter dbShell = new DatabaseCenter(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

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
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the user to the login page, and Redirect followed by
			// End stops the request so none of the loading below runs.
			if (Session["uid"]==null || Session["uid"].ToString().Equals(""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			// The order number arrives through the session only once. Copying it into view state
			// keeps it with this page, and removing it from the session stops a later load from
			// refilling the page with the same number; loads without it leave the controls
			// unfilled by this code.
			if (Session["strSelectMain"]!=null)
			{
				this.ViewState.Add("strSelectMain",Session["strSelectMain"].ToString());
				Session.Remove("strSelectMain");
                // FillData never writes txtPrefix, so it is cleared here before each fill.
                txtPrefix.Text = "";
				FillData();
			}



		}

		/// <summary>
		/// Doubles every single quote so the value stays inside the quoted literal of the formatted
		/// queries, e.g. O'Neil becomes O''Neil; null is returned as is, and string.Format renders
		/// it as an empty literal.
		/// </summary>
		private static string EscapeSqlLiteral(string strValue)
		{
			if(strValue == null)
			{
				return strValue;
			}
			return strValue.Replace("'","''");
		}
		
		#region 根据ID得到名称
		/// <summary>
		/// Chooses the table and columns by strFlag and stores the result under strFlag itself, so
		/// each flag has its own table in dbShell; returns the trimmed first column of the first
		/// row. FillData uses it for Depot, ClientID, SaleMan, DeptID, AreaID, GetheringTerm,
		/// FreightMode and DealTerm.
		/// </summary>
		private string GetNameByID(string strID,string strFlag)
		{
			string strName = null;
			System.Data.DataTable dtbl=null;

			string strSql=null;

			if(strFlag == "ClientID")
			{
				strSql=string.Format("select 客户简称   from  基础信息_客户档案  where  客户编号='{0}'",EscapeSqlLiteral(strID));
			}
			else if(strFlag == "DeptID")
			{
				strSql=string.Format("select 部门名称   from  基础信息_部门编号  where  部门编号='{0}'",EscapeSqlLiteral(strID));
			}
			else if(strFlag == "SaleMan")
			{
				strSql=string.Format("select 员工姓名   from  基础信息_员工编号  where  员工编号='{0}'",EscapeSqlLiteral(strID));
			}
			else if(strFlag == "MakeList")
			{
				strSql=string.Format("select  员工姓名  from  系统数据_单据用户   where  用户帐号='{0}'",EscapeSqlLiteral(strID));
			}
			else if(strFlag == "AreaID")
			{
				strSql=string.Format("select  地区名称  from  基础信息_地区分类   where   分类编号='{0}'",EscapeSqlLiteral(strID));
			}
			else if(strFlag == "FreightMode")
			{
				strSql=string.Format("select   发运名称   from  基础信息_发运方式  where   发运编号='{0}'",EscapeSqlLiteral(strID));
			}
			else if(strFlag == "GetheringTerm")
			{
				strSql=string.Format("select   付款条件名称   from  基础信息_付款条件   where   付款条件编号='{0}'",EscapeSqlLiteral(strID));
			}
			else if(strFlag == "DealTerm")
			{
				strSql=string.Format("select    说明     from   基础信息_交易条件    where   交易条件='{0}'",EscapeSqlLiteral(strID));
			}
			else if(strFlag == "Depot")
			{
				strSql=string.Format("select   仓库名称   from   仓储库存_仓库编号   where  仓库编号='{0}'",EscapeSqlLiteral(strID));
			}


            dbShell.ExecuteSelectCommand(strSql, strFlag);

			dtbl=dbShell.theDataSet.Tables[strFlag];

			// With no matching row strName stays null, which FillData concatenates as nothing, so
			// an unknown client C001 shows as "C001.".
			if(dtbl.Rows.Count !=0)
			{
				strName = dtbl.Rows[0][0].ToString().Trim();
			}

			return strName;

		}
		#endregion

		#region 根据税率ID获取税率
		/// <summary>
		/// Returns the trimmed rate for a tax-rate code from the first row, or null when no row
		/// matches; FillData shows this rate instead of the code.
		/// </summary>
		private string GetCessByCessID(string strCessID)
		{
			string strCess = null;
			System.Data.DataTable dtbl=null;

			string strSql=null;

			strSql=string.Format("select   税率   from   基础信息_税率编号    where   税率编号='{0}'",EscapeSqlLiteral(strCessID));


            dbShell.ExecuteSelectCommand(strSql, "税率编号");

			dtbl=dbShell.theDataSet.Tables["税率编号"];

			if(dtbl.Rows.Count !=0)
			{
				strCess = dtbl.Rows[0][0].ToString().Trim();
			}

			return strCess;

		}
		#endregion

		#region 根据货币名称得到货币符号
		/// <summary>
		/// The order stores the currency name, so this looks up the symbol by name and returns null
		/// when the name is unknown.
		/// </summary>
		private string GetIDByLucreName(string strLucreName)
		{
			string strIDByLucreName = null;
			System.Data.DataTable dtbl=null;

			string strSql=null;

			strSql=string.Format("select   货币符号   from   基础信息_货币种类    where   货币名称='{0}'",EscapeSqlLiteral(strLucreName));


            dbShell.ExecuteSelectCommand(strSql, "货币符号");

			dtbl=dbShell.theDataSet.Tables["货币符号"];

			if(dtbl.Rows.Count !=0)
			{
				strIDByLucreName = dtbl.Rows[0][0].ToString().Trim();
			}

			return strIDByLucreName;

		}
		#endregion


		#region 根据发票地址ID或者到货地址ID得到具体地址
		/// <summary>
		/// An address is keyed by client number plus address number, so the same address number
		/// under another client finds a different row; unlike the other lookups the result is not
		/// trimmed, and null comes back when nothing matches.
		/// </summary>
		private string GetAddressByID(string strClientAddressID,string strClientID)
		{
			string strClientAddress = null;
			string strSql=null;


			strSql=string.Format("select  地址   from    基础信息_客户地址    where   客户编号='{0}' and  地址编号='{1}'",EscapeSqlLiteral(strClientID),EscapeSqlLiteral(strClientAddressID));


            dbShell.ExecuteSelectCommand(strSql, "基础信息_客户地址");

			if(dbShell.theDataSet.Tables["基础信息_客户地址"].Rows.Count !=0)
			{
				strClientAddress=dbShell.theDataSet.Tables["基础信息_客户地址"].Rows[0][0].ToString();
			}

			return strClientAddress;
		}
		#endregion


		#region 填充单据控件
		/// <summary>
		/// Reads the order whose number Page_Load put in view state and fills the controls; when no
		/// header row matches, every control keeps whatever text it already had.
		/// </summary>
		private void FillData()
		{
			string strSqlMaster=null;
			System.Data.DataTable dtblMaster=null;
			string aColumnBame=null;
    
			// Values are read back by column name, not by position, so adding a column means
			// enlarging the array and giving the new slot a name.
			string[] aTransportColumnName=new string[23];

			aTransportColumnName[0]="销售订单号";
			aTransportColumnName[1]="单据日期";
			aTransportColumnName[2]="客户编号";
			aTransportColumnName[3]="客户单号";

			aTransportColumnName[4]="销售员";
			aTransportColumnName[5]="部门编号";
			aTransportColumnName[6]="地区编号";
			aTransportColumnName[7]="收款条件";

			aTransportColumnName[8]="货运方式";
			aTransportColumnName[9]="交易条件";
			aTransportColumnName[10]="货币名称"; 
			aTransportColumnName[11]="汇率"; 

			aTransportColumnName[12]="折扣率"; 
			aTransportColumnName[13]="税率编号"; 
			aTransportColumnName[14]="发票联式"; 
			aTransportColumnName[15]="允出上限"; 
			aTransportColumnName[16]="允出下限"; 
			aTransportColumnName[17]="预出仓库"; 
			aTransportColumnName[18]="预出日期"; 
			aTransportColumnName[19]="发票地址"; 
			aTransportColumnName[20]="到货地址"; 
			aTransportColumnName[21]="备注"; 

			aTransportColumnName[22]="状态";
			
			// Starts with index 0 and appends ",name" for indexes 1 through 22, since
			// GetUpperBound returns 22 for 23 slots, giving "select 销售订单号,单据日期,...,状态".
			aColumnBame="select " + aTransportColumnName[0] ;
			for(int j=1;j<=aTransportColumnName.GetUpperBound(0);j++)
			{
				aColumnBame=aColumnBame+"," + aTransportColumnName[j];
			}
                                       

			strSqlMaster= aColumnBame +string.Format(" from  销售订单_订单主表  where 销售订单号='{0}'",EscapeSqlLiteral(this.ViewState["strSelectMain"].ToString()));

            dbShell.ExecuteSelectCommand(strSqlMaster, "销售订单_订单主表");

			dtblMaster=dbShell.theDataSet.Tables["销售订单_订单主表"];                

			if(dtblMaster !=null && dtblMaster.Rows.Count !=0)
			{
				txtSaleOrderID.Text =dtblMaster.Rows[0]["销售订单号"].ToString().Trim();
				// Convert.ToDateTime throws on an empty or null date column, so a header row
				// without a document date fails the page.
				txtInputDate.Text         =System.Convert.ToDateTime(dtblMaster.Rows[0]["单据日期"].ToString().Trim()).ToShortDateString();
				txtClientDocNum.Text  =dtblMaster.Rows[0]["客户单号"].ToString().Trim();		
				txtExchange_rate.Text      =dtblMaster.Rows[0]["汇率"].ToString().Trim();
				
				txtAgio.Text               =dtblMaster.Rows[0]["折扣率"].ToString().Trim();
				txtUpperLimit.Text         =dtblMaster.Rows[0]["允出上限"].ToString().Trim();
				txtLowerLimit.Text         =dtblMaster.Rows[0]["允出下限"].ToString().Trim();
				// Unlike the document date, an empty planned date is shown blank instead of being
				// parsed.
				txtPrepDate.Text           =dtblMaster.Rows[0]["预出日期"].ToString().Trim()=="" ? "" : System.Convert.ToDateTime(dtblMaster.Rows[0]["预出日期"].ToString().Trim()).ToShortDateString();
				txtRemark.Text             =dtblMaster.Rows[0]["备注"].ToString().Trim();


				// Each coded field below is shown as code, a dot and the looked-up text. It is
				// written only when the raw value is non-empty, so an empty column leaves its box
				// as it was; the check is on the untrimmed value while the lookup uses the trimmed
				// one.
				if(dtblMaster.Rows[0]["预出仓库"].ToString() !="")
				{
					txtDepot.Text=dtblMaster.Rows[0]["预出仓库"].ToString().Trim() + "."
						+ this.GetNameByID(dtblMaster.Rows[0]["预出仓库"].ToString().Trim(),"Depot");
				}

				if(dtblMaster.Rows[0]["发票地址"].ToString() !="")
				{
					// Both address codes are resolved against the order's client number; with no
					// address row the box shows only the code and a dot.
					txtInvoiceAddress.Text=dtblMaster.Rows[0]["发票地址"].ToString().Trim() + "."
						+ this.GetAddressByID(dtblMaster.Rows[0]["发票地址"].ToString().Trim(),dtblMaster.Rows[0]["客户编号"].ToString().Trim());
				}

				if(dtblMaster.Rows[0]["到货地址"].ToString() !="")
				{
					txtGoodsAddress.Text=dtblMaster.Rows[0]["到货地址"].ToString().Trim() + "."
						+ this.GetAddressByID(dtblMaster.Rows[0]["到货地址"].ToString().Trim(),dtblMaster.Rows[0]["客户编号"].ToString().Trim());
				}

				if(dtblMaster.Rows[0]["客户编号"].ToString() !="")
				{
					txtClientID.Text = dtblMaster.Rows[0]["客户编号"].ToString().Trim() + "."
						+ this.GetNameByID(dtblMaster.Rows[0]["客户编号"].ToString().Trim(),"ClientID");
				}

				if(dtblMaster.Rows[0]["销售员"].ToString() !="")
				{
					txtSaleMan.Text = dtblMaster.Rows[0]["销售员"].ToString().Trim() + "."
						+ this.GetNameByID(dtblMaster.Rows[0]["销售员"].ToString().Trim(),"SaleMan");
				}

				if(dtblMaster.Rows[0]["部门编号"].ToString() !="")
				{
					txtDeptID.Text =dtblMaster.Rows[0]["部门编号"].ToString().Trim() + "."                  
						+ this.GetNameByID(dtblMaster.Rows[0]["部门编号"].ToString().Trim(),"DeptID");
				}

				if(dtblMaster.Rows[0]["地区编号"].ToString() !="")
				{
					txtAreaID.Text = dtblMaster.Rows[0]["地区编号"].ToString().Trim() + "."
						+ this.GetNameByID(dtblMaster.Rows[0]["地区编号"].ToString().Trim(),"AreaID");
				}

				if(dtblMaster.Rows[0]["收款条件"].ToString() !="")
				{
					txtGetheringTerm.Text = dtblMaster.Rows[0]["收款条件"].ToString().Trim() + "."
						+ this.GetNameByID(dtblMaster.Rows[0]["收款条件"].ToString().Trim(),"GetheringTerm");
				}

				if(dtblMaster.Rows[0]["货运方式"].ToString() !="")
				{
					txtFreightMode.Text = dtblMaster.Rows[0]["货运方式"].ToString().Trim() + "."
						+ this.GetNameByID(dtblMaster.Rows[0]["货运方式"].ToString().Trim(),"FreightMode");
				}

				if(dtblMaster.Rows[0]["交易条件"].ToString() !="")
				{
					txtDealTerm.Text = dtblMaster.Rows[0]["交易条件"].ToString().Trim() + "."
						+ this.GetNameByID(dtblMaster.Rows[0]["交易条件"].ToString().Trim(),"DealTerm");
				}

				if(dtblMaster.Rows[0]["货币名称"].ToString() !="")
				{
					txtLucreName.Text =dtblMaster.Rows[0]["货币名称"].ToString().Trim() + "."
						+ this.GetIDByLucreName(dtblMaster.Rows[0]["货币名称"].ToString().Trim());
				}

				if(dtblMaster.Rows[0]["税率编号"].ToString() !="")
				{
					// The tax box gets the rate alone with no code prefix, and an unknown code
					// sets it to null, which the box then reads as empty.
					txtCess.Text = this.GetCessByCessID(dtblMaster.Rows[0]["税率编号"].ToString().Trim());
				}

				if(dtblMaster.Rows[0]["发票联式"].ToString() !="")
				{
					string strInvoiceType=dtblMaster.Rows[0]["发票联式"].ToString().Trim();

					// Codes 2 to 5 each set the text of the currently selected list item to a
					// label; any other code leaves the list unchanged.
					if(strInvoiceType.Equals("2"))
					{
						this.ddlInvoiceType.SelectedItem.Text ="二联";
					}
					else if(strInvoiceType.Equals("3"))
					{
						this.ddlInvoiceType.SelectedItem.Text ="三联";
					}
					else if(strInvoiceType.Equals("4"))
					{
						this.ddlInvoiceType.SelectedItem.Text ="三联式收银机";
					}
					else if(strInvoiceType.Equals("5"))
					{
						this.ddlInvoiceType.SelectedItem.Text ="收据";
					}
				}

				// Compared without trimming; only OP and CL are handled, and any other status
				// leaves txtState as it was.
				if(dtblMaster.Rows[0]["状态"].ToString()=="OP")
				{
					txtState.Text ="OP.已审核";
				}
				else if(dtblMaster.Rows[0]["状态"].ToString()=="CL")
				{
					txtState.Text ="CL.未审核";
				}

			}
		}
		#endregion





		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so Page_Load is attached to Load before the
		/// lifecycle raises it.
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
