/*
 * Fills an order form from one row of the sales-order main table for a signed-in user, where the
 * order number is handed over in session state. Page_Load moves that number into view state and
 * calls FillData. FillData reads the row and, for each coded column, shows the code followed by a
 * dot and a text from one of the lookup helpers. Every query goes through the shared dbShell, and
 * each result is read back from the dbShell.theDataSet table named by the second argument of
 * ExecuteSelectCommand.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace brametra.SalesOrder.Order
{
	public class create_main_add : System.Web.UI.Page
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


		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Shared by every lookup on this page; each call's rows are read back from theDataSet
		/// under the name passed with the query.
		/// </summary>
		protected brametra.DatabaseCenter dbShell = new brametra.DatabaseCenter(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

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
		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
		/// becomes O''Neil; null stays null.
		/// </summary>
		private static string SqlQuote(string strValue)
		{
			if(strValue==null)
			{
				return null;
			}
			return strValue.Replace("'","''");
		}
		/// <summary>
		/// Chooses one single-column query by strFlag and uses strFlag as the result table name, so
		/// each kind of lookup gets its own table in the shared dataset. Returns the trimmed first
		/// cell of the first row, or null when no row matches.
		/// </summary>
		private string GetNameByID(string strID,string strFlag)
		{
			string strReturn=null;
			string strSql=null;
			strID=SqlQuote(strID);
			if(strFlag=="ClientID")
			{
				strSql=string.Format("select 客户简称   from  基础信息_客户档案  where  客户编号='{0}'",strID);
			}
			else if(strFlag=="DeptID")
			{
				strSql=string.Format("select 部门名称   from  基础信息_部门编号  where  部门编号='{0}'",strID);
			}
			else if(strFlag=="SaleMan")
			{
				strSql=string.Format("select 员工姓名   from  基础信息_员工编号  where  员工编号='{0}'",strID);
			}
			else if(strFlag=="MakeList")
			{
				strSql=string.Format("select  员工姓名  from  系统数据_单据用户   where  用户帐号='{0}'",strID);
			}
			else if(strFlag=="AreaID")
			{
				strSql=string.Format("select  地区名称  from  基础信息_地区分类   where   分类编号='{0}'",strID);
			}
			else if(strFlag=="FreightMode")
			{
				strSql=string.Format("select   发运名称   from  基础信息_发运方式  where   发运编号='{0}'",strID);
			}
			else if(strFlag=="GetheringTerm")
			{
				strSql=string.Format("select   付款条件名称   from  基础信息_付款条件   where   付款条件编号='{0}'",strID);
			}
			else if(strFlag=="DealTerm")
			{
				strSql=string.Format("select    说明     from   基础信息_交易条件    where   交易条件='{0}'",strID);
			}
			else if(strFlag=="Depot")
			{
				strSql=string.Format("select   仓库名称   from   仓储库存_仓库编号   where  仓库编号='{0}'",strID);
			}
			// The table must be named strFlag because the next line reads it back under that name.
			dbShell.ExecuteSelectCommand(strSql,strFlag);
			if(dbShell.theDataSet.Tables[strFlag].Rows.Count!=0)
			{
				strReturn=dbShell.theDataSet.Tables[strFlag].Rows[0][0].ToString().Trim();
			}
			return strReturn;
		}
		/// <summary>
		/// Searches by name rather than by code and returns the trimmed first match, or null if
		/// none.
		/// </summary>
		private string GetIDByLucreName(string strLucreName)
		{
			string strReturn=null;
			string strSql=null;
			strSql=string.Format("select   货币符号   from   基础信息_货币种类    where   货币名称='{0}'",SqlQuote(strLucreName));
			dbShell.ExecuteSelectCommand(strSql,"货币符号");
			if(dbShell.theDataSet.Tables["货币符号"].Rows.Count!=0)
			{
				strReturn=dbShell.theDataSet.Tables["货币符号"].Rows[0][0].ToString().Trim();
			}
			return strReturn;
		}

		/// <summary>
		/// Matches on client number and address number together, because an address number alone
		/// does not pick a row. Unlike the other helpers, the result is not trimmed.
		/// </summary>
		private string GetAddressByID(string strClientAddressID,string strClientID)
		{
			string strReturn=null;
			
			string strSql=string.Format("select  地址   from    基础信息_客户地址    where   客户编号='{0}' and  地址编号='{1}'",SqlQuote(strClientID),SqlQuote(strClientAddressID));
			dbShell.ExecuteSelectCommand(strSql,"基础信息_客户地址");
			if(dbShell.theDataSet.Tables["基础信息_客户地址"].Rows.Count!=0)
			{
				strReturn=dbShell.theDataSet.Tables["基础信息_客户地址"].Rows[0][0].ToString();
			}
			return strReturn;
		}
		/// <summary>
		/// Returns the rate stored for a rate code as trimmed text, or null when the code is not
		/// found.
		/// </summary>
		private string GetCessByCessID(string strCessID)
		{
			string strReturn=null;
			string strSql=null;
			strSql=string.Format("select   税率   from   基础信息_税率编号    where   税率编号='{0}'",SqlQuote(strCessID));
			dbShell.ExecuteSelectCommand(strSql,"税率编号");
			if(dbShell.theDataSet.Tables["税率编号"].Rows.Count!=0)
			{
				strReturn=dbShell.theDataSet.Tables["税率编号"].Rows[0][0].ToString().Trim();
			}
			return strReturn;
		}


		private void FillData()
		{
			// The order of this array sets the column order of the select. The loop below joins
			// the names with commas, e.g. {"A","B","C"} gives "select A,B,C".
			string[] strFieldArr={"销售订单号","单据日期","客户编号","客户单号","销售员","部门编号","地区编号",
							  "收款条件","货运方式","交易条件","货币名称","汇率","折扣率","税率编号",
							  "发票联式","允出上限","允出下限","预出仓库","预出日期",
							  "发票地址","到货地址","备注","状态"};
			string strSql=null;
			strSql="select "+strFieldArr[0];
			for(int i=1;i<=strFieldArr.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strFieldArr[i];
			}
			// Needs ViewState["strSelectMain"] to be set first (Page_Load does this); if it is
			// missing, ToString throws on null.
			strSql=strSql+string.Format(" from  销售订单_订单主表  where 销售订单号='{0}'",SqlQuote(this.ViewState["strSelectMain"].ToString()));

			dbShell.ExecuteSelectCommand(strSql,"销售订单_订单主表");
			System.Data.DataTable dt_main=dbShell.theDataSet.Tables["销售订单_订单主表"];
			// If no row matches, the form is left exactly as it was.
			if(dt_main!=null && dt_main.Rows.Count!=0)
			{
				txtSaleOrderID.Text=dt_main.Rows[0]["销售订单号"].ToString().Trim();
				// The state box gets a fixed text and not the stored status column.
				txtState.Text="NA.未审核";
				// The document date has no empty check, so an empty or unparsable value throws
				// here, whereas the planned date below is guarded.
				txtInputDate.Text=System.Convert.ToDateTime(dt_main.Rows[0]["单据日期"].ToString().Trim()).ToShortDateString();	
				txtClientDocNum.Text=dt_main.Rows[0]["客户单号"].ToString().Trim();		
				txtExchange_rate.Text=dt_main.Rows[0]["汇率"].ToString().Trim();			
				txtAgio.Text=dt_main.Rows[0]["折扣率"].ToString().Trim();			
				txtUpperLimit.Text=dt_main.Rows[0]["允出上限"].ToString().Trim();			
				txtLowerLimit.Text=dt_main.Rows[0]["允出下限"].ToString().Trim();			
				if(dt_main.Rows[0]["预出日期"].ToString().Trim()!="")
				{
					txtPrepDate.Text=System.Convert.ToDateTime(dt_main.Rows[0]["预出日期"].ToString().Trim()).ToShortDateString();			
				}
				txtRemark.Text=dt_main.Rows[0]["备注"].ToString().Trim();			
				if(dt_main.Rows[0]["预出仓库"].ToString()!="")
				{
					// Code-plus-name format: warehouse code 01 with name Main becomes "01.Main".
					// If the lookup returns null, concatenation treats it as empty and gives
					// "01.".
					txtDepot.Text=dt_main.Rows[0]["预出仓库"].ToString().Trim()+"."+GetNameByID(dt_main.Rows[0]["预出仓库"].ToString().Trim(),"Depot");			
				}
				if(dt_main.Rows[0]["发票地址"].ToString()!="")
				{
					// Both address lookups use the client number from this same row, so the client
					// column must be read along with them.
					txtInvoiceAddress.Text=dt_main.Rows[0]["发票地址"].ToString().Trim()+"."+GetAddressByID(dt_main.Rows[0]["发票地址"].ToString().Trim(),dt_main.Rows[0]["客户编号"].ToString().Trim());	
				}
				if(dt_main.Rows[0]["到货地址"].ToString()!="")
				{
					txtGoodsAddress.Text=dt_main.Rows[0]["到货地址"].ToString().Trim()+"."+GetAddressByID(dt_main.Rows[0]["到货地址"].ToString().Trim(),dt_main.Rows[0]["客户编号"].ToString().Trim());	
				}
				if(dt_main.Rows[0]["客户编号"].ToString()!="")
				{
					txtClientID.Text=dt_main.Rows[0]["客户编号"].ToString().Trim()+"."+GetNameByID(dt_main.Rows[0]["客户编号"].ToString().Trim(),"ClientID");
				}	
				if(dt_main.Rows[0]["销售员"].ToString()!="")
				{
					txtSaleMan.Text=dt_main.Rows[0]["销售员"].ToString().Trim()+"."+GetNameByID(dt_main.Rows[0]["销售员"].ToString().Trim(),"SaleMan");
				}		
				if(dt_main.Rows[0]["部门编号"].ToString()!="")
				{
					txtDeptID.Text=dt_main.Rows[0]["部门编号"].ToString().Trim()+"."+GetNameByID(dt_main.Rows[0]["部门编号"].ToString().Trim(),"DeptID");
				}		
				if(dt_main.Rows[0]["地区编号"].ToString()!="")
				{
					txtAreaID.Text=dt_main.Rows[0]["地区编号"].ToString().Trim()+"."+GetNameByID(dt_main.Rows[0]["地区编号"].ToString().Trim(),"AreaID");
				}	

				if(dt_main.Rows[0]["收款条件"].ToString()!="")
				{
					txtGetheringTerm.Text=dt_main.Rows[0]["收款条件"].ToString().Trim()+"."+GetNameByID(dt_main.Rows[0]["收款条件"].ToString().Trim(),"GetheringTerm");
				}
				if(dt_main.Rows[0]["货运方式"].ToString()!="")
				{
					txtFreightMode.Text=dt_main.Rows[0]["货运方式"].ToString().Trim()+"."+GetNameByID(dt_main.Rows[0]["货运方式"].ToString().Trim(),"FreightMode");
				}	
				if(dt_main.Rows[0]["交易条件"].ToString()!="")
				{
					txtDealTerm.Text=dt_main.Rows[0]["交易条件"].ToString().Trim()+"."+GetNameByID(dt_main.Rows[0]["交易条件"].ToString().Trim(),"DealTerm");
				}	
				if(dt_main.Rows[0]["货币名称"].ToString()!="")
				{
					// For this column the stored value comes first, and the text after the dot
					// comes from the reverse lookup by name.
					txtLucreName.Text=dt_main.Rows[0]["货币名称"].ToString().Trim()+"."+GetIDByLucreName(dt_main.Rows[0]["货币名称"].ToString().Trim());
				}	
				
				if(dt_main.Rows[0]["税率编号"].ToString()!="")
				{
					// Only the looked-up rate is shown, without the code prefix the other fields
					// use.
					txtCess.Text=GetCessByCessID(dt_main.Rows[0]["税率编号"].ToString().Trim());
				}
				if(dt_main.Rows[0]["发票联式"].ToString()!="")
				{
					// Maps invoice-type codes 2 to 5 to fixed item captions in the list. Any other
					// code leaves the current selection unchanged.
					string  m=dt_main.Rows[0]["发票联式"].ToString().Trim();
					if(m=="2")
					{
						// This selects the item whose caption matches the code.
						ddlInvoiceType.SelectedIndex=ddlInvoiceType.Items.IndexOf(ddlInvoiceType.Items.FindByText("二联"));
					}
					else if(m=="3")
					{
						ddlInvoiceType.SelectedIndex=ddlInvoiceType.Items.IndexOf(ddlInvoiceType.Items.FindByText("三联"));
					}
					else if(m=="4")
					{
						ddlInvoiceType.SelectedIndex=ddlInvoiceType.Items.IndexOf(ddlInvoiceType.Items.FindByText("三联式收银机"));
					}
					else if(m=="5")
					{
						ddlInvoiceType.SelectedIndex=ddlInvoiceType.Items.IndexOf(ddlInvoiceType.Items.FindByText("收据"));
					}

				}
			}
		}
		/// <summary>
		/// Runs on every request, postbacks included, so the session checks below decide whether
		/// the form is filled.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Users who are not signed in are redirected. Response.End stops the request, so
			// nothing below runs for them.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();

			}

			// The order number arrives through session and is removed right after being copied
			// into view state. FillData therefore runs only on the first request that sees it, and
			// later postbacks keep the values already in the boxes.
			if(Session["strSelectMain"]!=null)
			{
				this.ViewState.Add("strSelectMain",Session["strSelectMain"].ToString());
				Session.Remove("strSelectMain");
				txtPrefix.Text="";
				FillData();

			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that the Load and Click handlers are
		/// attached before those events fire.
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

	

		protected System.Web.UI.WebControls.TextBox txtDealTerm;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Button Button1;

		/// <summary>
		/// Its only effect is to reset the order number box background to white.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e)
		{
			txtSaleOrderID.BackColor=Color.White;
		}
	}
}
