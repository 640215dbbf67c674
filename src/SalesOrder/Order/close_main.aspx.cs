/*
 * Shows one sales order's header, read-only. Page_Load takes the order number handed over in
 * Session["strSelectMain"], moves it into ViewState and calls FillData. FillData reads 23 columns
 * of that order's row from 销售订单_订单主表 and writes them into the text boxes. It turns stored codes
 * into "code.name" text through GetNameByID, GetAddressByID and GetIDByLucreName, and shows the
 * tax rate from GetCessByCessID. All lookups share dbShell: each stores its result in
 * dbShell.theDataSet under a table name it chooses and reads that table back right after the
 * query.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.Configuration;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// close_main 的摘要说明。
	/// </summary>
	public class close_main : System.Web.UI.Page
	{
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
		/// <summary>
		/// Built from the same BrametraSqlConnectionString app setting that dbShell uses.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Shared by every lookup below. Each query's result is read from theDataSet by the name
		/// passed to ExecuteSelectCommand, so each method reads its own result before the next
		/// query runs.
		/// </summary>
		protected DatabaseCenter dbShell=new DatabaseCenter(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//转义SQL字符串中的单引号
		private static string EscapeSql(string strValue)
		{
			// A null value is returned as null, so Replace is never called on it.
			if(strValue==null)
			{
				return null;
			}
			// Doubling each single quote keeps the value inside the quoted SQL literal it is
			// placed in; for example O'Neil becomes O''Neil.
			return strValue.Replace("'","''");
		}

		//根据ID得到NAME
		private string  GetNameByID(string strID,string strFlag)
		{  
			// Stays null when no row matches. Callers append the result after a dot, so an
			// unmatched code shows as just "code.".
			string strTemp=null;
			string strSelect=null;
			// Escaped once here, before whichever branch builds the query.
			strID=EscapeSql(strID);
			// Each of the nine recognised flags picks a lookup table and the name column to
			// return. The flag also names the result table in theDataSet.
			if(strFlag=="ClientID")
			{
				strSelect=string.Format("select 客户简称   from  基础信息_客户档案  where  客户编号='{0}'",strID);
			}
			else if(strFlag=="DeptID")
			{
				strSelect=string.Format("select 部门名称   from  基础信息_部门编号  where  部门编号='{0}'",strID);
			}
			else if(strFlag=="SaleMan")
			{
				strSelect=string.Format("select 员工姓名   from  基础信息_员工编号  where  员工编号='{0}'",strID);
			}
			else if(strFlag=="MakeList")
			{
				strSelect=string.Format("select  员工姓名  from  系统数据_单据用户   where  用户帐号='{0}'",strID);
			}
			else if(strFlag=="AreaID")
			{
				strSelect=string.Format("select  地区名称  from  基础信息_地区分类   where   分类编号='{0}'",strID);
			}
			else if(strFlag=="FreightMode")
			{
				strSelect=string.Format("select   发运名称   from  基础信息_发运方式  where   发运编号='{0}'",strID);
			}
			else if(strFlag=="GetheringTerm")
			{
				strSelect=string.Format("select   付款条件名称   from  基础信息_付款条件   where   付款条件编号='{0}'",strID);
			}
			else if(strFlag=="DealTerm")
			{
				strSelect=string.Format("select    说明     from   基础信息_交易条件    where   交易条件='{0}'",strID);
			}
			else if(strFlag=="Depot")
			{
				strSelect=string.Format("select   仓库名称   from   仓储库存_仓库编号   where  仓库编号='{0}'",strID);
			}
			// The result table is named after the flag, so the Rows check below reads exactly this
			// query's result.
			dbShell.ExecuteSelectCommand(strSelect,strFlag);
			if(dbShell.theDataSet.Tables[strFlag].Rows.Count!=0)
			{
				// Only the first column of the first row is used, trimmed; any further matching
				// rows are ignored.
				strTemp=dbShell.theDataSet.Tables[strFlag].Rows[0][0].ToString().Trim();
			  
			}
			return strTemp;

		}
		//根据税率编号得到税率
		private string GetCessByCessID(string strCessID)
		{
			string strTemp=null;
			string SelectCommand=null;
			// Returns the rate itself (税率), not the code, and FillData shows it without a code
			// prefix.
			SelectCommand=string.Format("select   税率   from   基础信息_税率编号    where   税率编号='{0}'",EscapeSql(strCessID));
			dbShell.ExecuteSelectCommand(SelectCommand,"税率编号");
			if(dbShell.theDataSet.Tables["税率编号"].Rows.Count!=0)
			{
				strTemp=dbShell.theDataSet.Tables["税率编号"].Rows[0][0].ToString().Trim();
			  
			}
			return strTemp;

		}
		//根据货币名称得到货币编号
		private string GetIDByLucreName(string strLucreName)
		{
			string strTemp=null;
			string SelectCommand=null;
			// Goes from the currency name to its symbol (货币符号), the reverse direction of the other
			// lookups.
			SelectCommand=string.Format("select   货币符号   from   基础信息_货币种类    where   货币名称='{0}'",EscapeSql(strLucreName));
			dbShell.ExecuteSelectCommand(SelectCommand,"货币符号");
			if(dbShell.theDataSet.Tables["货币符号"].Rows.Count!=0)
			{
				strTemp=dbShell.theDataSet.Tables["货币符号"].Rows[0][0].ToString().Trim();
			  
			}
			return strTemp;

		}
		//根据客户编号、客户地址编号得到地址
		private string  GetAddressByID(string strClientAddressID,string strClientID)
		{  
			string strTemp=null;
		

			// The address code is matched together with the client code, so only that client's
			// addresses are searched.
			string strSelect=string.Format("select  地址   from    基础信息_客户地址    where   客户编号='{0}' and  地址编号='{1}'",EscapeSql(strClientID),EscapeSql(strClientAddressID));
				
			dbShell.ExecuteSelectCommand(strSelect,"基础信息_客户地址");
			if(dbShell.theDataSet.Tables["基础信息_客户地址"].Rows.Count!=0)
			{
				// Unlike the other lookups, this value is not trimmed.
				strTemp=dbShell.theDataSet.Tables["基础信息_客户地址"].Rows[0][0].ToString();
			}
			return strTemp;

		}
		//显示销售订单主表的内容
		private void FillData()
		{
			// Column names of the order header. The same array builds the select list, and the
			// names are used again below to read the row.
			string[] strTemp=new string[23];
			strTemp[0]="销售订单号";
			strTemp[1]="单据日期";
			strTemp[2]="客户编号";
			strTemp[3]="客户单号";
			strTemp[4]="销售员";
			strTemp[5]="部门编号";
			strTemp[6]="地区编号";
			strTemp[7]="收款条件";
			strTemp[8]="货运方式";
			strTemp[9]="交易条件";
			strTemp[10]="货币名称";
			strTemp[11]="汇率";
			strTemp[12]="折扣率";
			strTemp[13]="税率编号";
			strTemp[14]="发票联式";
			strTemp[15]="允出上限";
			strTemp[16]="允出下限";
			strTemp[17]="预出仓库";
			strTemp[18]="预出日期";
			strTemp[19]="发票地址";
			strTemp[20]="到货地址";
			strTemp[21]="备注";
			strTemp[22]="状态";
			

			string strSelect=null;
			strSelect="select "+strTemp[0];
			// GetUpperBound(0) is 22 for this 23-element array, so the loop appends items 1 to 22
			// after the first, giving "select 销售订单号,单据日期,...,状态".
			for(int i=1;i<=strTemp.GetUpperBound(0);i++)
			{
				strSelect=strSelect+","+strTemp[i];
			}

			// The order number must already be in ViewState; Page_Load stores it there before
			// calling this method.
			strSelect=strSelect+string.Format(" from  销售订单_订单主表  where 销售订单号='{0}'",EscapeSql(ViewState["strSelectMain"].ToString()));

			dbShell.ExecuteSelectCommand(strSelect,"销售订单_订单主表");
			System.Data.DataTable theDataTable=dbShell.theDataSet.Tables["销售订单_订单主表"];
			// If no order matches, every box keeps its current text.
			if( (theDataTable!=null) && (theDataTable.Rows.Count!=0) )
			{
				txtSaleOrderID.Text=theDataTable.Rows[0]["销售订单号"].ToString().Trim();
				// 单据日期 is converted without an empty check and shown as a short date in the
				// server's current culture.
				txtInputDate.Text=Convert.ToDateTime(theDataTable.Rows[0]["单据日期"].ToString().Trim()).ToShortDateString();
				txtClientDocNum.Text=theDataTable.Rows[0]["客户单号"].ToString().Trim();
				txtExchange_rate.Text=theDataTable.Rows[0]["汇率"].ToString().Trim();
				txtAgio.Text=theDataTable.Rows[0]["折扣率"].ToString().Trim();
				txtUpperLimit.Text=theDataTable.Rows[0]["允出上限"].ToString().Trim();
				txtLowerLimit.Text=theDataTable.Rows[0]["允出下限"].ToString().Trim();
				// 预出日期 may be empty, so an empty value stays empty instead of going through
				// Convert.ToDateTime.
				txtPrepDate.Text=theDataTable.Rows[0]["预出日期"].ToString().Trim()=="" ? "" : Convert.ToDateTime(theDataTable.Rows[0]["预出日期"].ToString().Trim()).ToShortDateString();
				txtRemark.Text=theDataTable.Rows[0]["备注"].ToString().Trim();

				// Each coded field below is shown as "code.name", and an empty column skips both
				// the lookup and the box. For example, warehouse W01 named Main gives "W01.Main".
				if(theDataTable.Rows[0]["预出仓库"].ToString()!="")
				{
					txtDepot.Text=theDataTable.Rows[0]["预出仓库"].ToString().Trim()+"."+this.GetNameByID(theDataTable.Rows[0]["预出仓库"].ToString().Trim(),"Depot");
				}
				if(theDataTable.Rows[0]["发票地址"].ToString()!="")
				{
					// Both address codes are resolved against this order's own 客户编号.
					txtInvoiceAddress.Text=theDataTable.Rows[0]["发票地址"].ToString().Trim()+"."+this.GetAddressByID(theDataTable.Rows[0]["发票地址"].ToString().Trim(),theDataTable.Rows[0]["客户编号"].ToString().Trim());
				}
				if(theDataTable.Rows[0]["到货地址"].ToString()!="")
				{
					txtGoodsAddress.Text=theDataTable.Rows[0]["到货地址"].ToString().Trim()+"."+this.GetAddressByID(theDataTable.Rows[0]["到货地址"].ToString().Trim(),theDataTable.Rows[0]["客户编号"].ToString().Trim());
				}
				if(theDataTable.Rows[0]["客户编号"].ToString()!="")
				{
					txtClientID.Text=theDataTable.Rows[0]["客户编号"].ToString().Trim()+"."+this.GetNameByID(theDataTable.Rows[0]["客户编号"].ToString().Trim(),"ClientID");
				}
				if(theDataTable.Rows[0]["销售员"].ToString()!="")
				{
					txtSaleMan.Text=theDataTable.Rows[0]["销售员"].ToString().Trim()+"."+this.GetNameByID(theDataTable.Rows[0]["销售员"].ToString().Trim(),"SaleMan");
				}
				if(theDataTable.Rows[0]["部门编号"].ToString()!="")
				{
					txtDeptID.Text=theDataTable.Rows[0]["部门编号"].ToString().Trim()+"."+this.GetNameByID(theDataTable.Rows[0]["部门编号"].ToString().Trim(),"DeptID");
				}
				if(theDataTable.Rows[0]["地区编号"].ToString()!="")
				{
					txtAreaID.Text=theDataTable.Rows[0]["地区编号"].ToString().Trim()+"."+this.GetNameByID(theDataTable.Rows[0]["地区编号"].ToString().Trim(),"AreaID");
				}
				if(theDataTable.Rows[0]["收款条件"].ToString()!="")
				{
					txtGetheringTerm.Text=theDataTable.Rows[0]["收款条件"].ToString().Trim()+"."+this.GetNameByID(theDataTable.Rows[0]["收款条件"].ToString().Trim(),"GetheringTerm");
				}
				if(theDataTable.Rows[0]["货运方式"].ToString()!="")
				{
					txtFreightMode.Text=theDataTable.Rows[0]["货运方式"].ToString().Trim()+"."+this.GetNameByID(theDataTable.Rows[0]["货运方式"].ToString().Trim(),"FreightMode");
				}
				if(theDataTable.Rows[0]["交易条件"].ToString()!="")
				{
					txtDealTerm.Text=theDataTable.Rows[0]["交易条件"].ToString().Trim()+"."+this.GetNameByID(theDataTable.Rows[0]["交易条件"].ToString().Trim(),"DealTerm");
				}
				if(theDataTable.Rows[0]["货币名称"].ToString()!="")
				{
					// Currency is stored by name, so this box shows "name.symbol".
					txtLucreName.Text=theDataTable.Rows[0]["货币名称"].ToString().Trim()+"."+this.GetIDByLucreName(theDataTable.Rows[0]["货币名称"].ToString().Trim());
				}
				if(theDataTable.Rows[0]["税率编号"].ToString()!="")
				{
					// Only the looked-up rate goes into the box. If no rate row matches, null is
					// assigned and the box shows empty.
					txtCess.Text=this.GetCessByCessID(theDataTable.Rows[0]["税率编号"].ToString().Trim());
				}
				if(theDataTable.Rows[0]["发票联式"].ToString()!="")
				{
					// Codes 2 to 5 get display text, and any other code leaves the list as it is.
					string strInvoiceType=theDataTable.Rows[0]["发票联式"].ToString().Trim();
					if(strInvoiceType=="2")
					{
						// This rewrites the text of whichever item is currently selected; it does
						// not select a different item.
						ddlInvoiceType.SelectedItem.Text="二联";
					}
					else if(strInvoiceType=="3")
					{
						ddlInvoiceType.SelectedItem.Text="三联";
					}
					else if(strInvoiceType=="4")
					{
						ddlInvoiceType.SelectedItem.Text="三联式收银机";
					}
					else if(strInvoiceType=="5")
					{
						ddlInvoiceType.SelectedItem.Text="收据";
					}
				}
				// Only OP and CL are mapped, compared without trimming; any other state leaves
				// txtState unchanged.
				if(theDataTable.Rows[0]["状态"].ToString()=="OP")
				{
					txtState.Text="OP.已审核";
				}
				else if(theDataTable.Rows[0]["状态"].ToString()=="CL")
				{
					txtState.Text="CL.未审核";
				}
			}
		

	
		}

		/// <summary>
		/// Runs on every request, but the header is filled only on a request that finds
		/// strSelectMain in the session.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if( (Session["uid"]==null)||(Session["uid"].ToString()=="") )
			{
				// With no logged-in uid, the user is sent to the login page before anything else
				// runs.
				Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if(Session["strSelectMain"]!=null)
			{
				// The order number moves from Session into ViewState and is removed from Session,
				// so it is used once. Later postbacks skip FillData.
				ViewState.Add("strSelectMain",Session["strSelectMain"].ToString());
				Session.Remove("strSelectMain");
				txtPrefix.Text="";
				FillData();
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
		}
		#endregion
	}
}
