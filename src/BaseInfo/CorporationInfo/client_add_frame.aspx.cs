/*
 * Creates one customer record from a dialog page. On first load, Page_Load opens sqlConnection1
 * once, fills every drop-down list through FillList and two inline readers, closes the connection,
 * then preselects the category held in Session MenuID. A toolbar click runs Toolbar1_ButtonClick,
 * which checks the required fields and then the regular-expression validators in order, and only
 * after that calls addPosition. addPosition reopens the same connection, rejects a customer number
 * already in use, inserts the row with positional parameters and writes a log entry. Its return
 * value of -1 or 0 decides whether the dialog closes.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;


namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// 增加客户档案：client_top 的“增加”打开的对话框（client_add_dialog.aspx）中的页面，
	/// 字段、列表和检查与 client_edit_frame 相同，保存时插入一条新的客户档案。
	/// </summary>
	public class client_add_frame : System.Web.UI.Page
	{
		protected Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFinallyData4;
		protected System.Web.UI.WebControls.TextBox txtFinallyMoney4;
		protected System.Web.UI.WebControls.TextBox txtfinallyGathering4;
		protected System.Web.UI.WebControls.TextBox txtEamil4;
		protected System.Web.UI.WebControls.TextBox txtFinallyGatheringMoney4;
		protected System.Web.UI.WebControls.TextBox txtUse4;
		protected System.Web.UI.WebControls.DropDownList ddlOperation4;
		protected System.Web.UI.WebControls.DropDownList ddlCentCanal4;
		protected System.Web.UI.WebControls.TextBox txtStopDate4;
		protected System.Web.UI.WebControls.TextBox txtDevelop4;
		protected System.Web.UI.WebControls.TextBox txtCreditTerm3;
		protected System.Web.UI.WebControls.TextBox txtCreditFroehead3;
		protected System.Web.UI.WebControls.TextBox txtAcceptBalance3;
		protected System.Web.UI.WebControls.DropDownList ddlMoneyIF3;
		protected System.Web.UI.WebControls.TextBox txtAgio3;
		protected System.Web.UI.WebControls.TextBox txtCreditGrade3;
		protected System.Web.UI.WebControls.TextBox txtPhone2;
		protected System.Web.UI.WebControls.TextBox txtPostalcode2;
		protected System.Web.UI.WebControls.TextBox txtLinkman2;
		protected System.Web.UI.WebControls.DropDownList ddlCarry2;
		protected System.Web.UI.WebControls.TextBox txtConsignment2;
		protected System.Web.UI.WebControls.TextBox txtHandset2;
		protected System.Web.UI.WebControls.TextBox txtBP2;
		protected System.Web.UI.WebControls.TextBox txtFax2;
		protected System.Web.UI.WebControls.DropDownList ddlConsignment2;
		protected System.Web.UI.WebControls.TextBox txtAddress2;
		protected System.Web.UI.WebControls.DropDownList ddlCompany1;
		protected System.Web.UI.WebControls.TextBox txtPerson1;
		protected System.Web.UI.WebControls.TextBox txtBankNumber1;
		protected System.Web.UI.WebControls.TextBox txtOpenBank1;
		protected System.Web.UI.WebControls.TextBox txtTax1;
		protected System.Web.UI.WebControls.DropDownList ddlArea1;
		protected System.Web.UI.WebControls.DropDownList ddlCalling1;
		protected System.Web.UI.WebControls.TextBox txtShort1;
		protected System.Web.UI.WebControls.TextBox txtNume1;
		protected System.Web.UI.WebControls.TextBox txtNumber1;
		protected System.Web.UI.WebControls.DropDownList ddlKind1;
		/// <summary>
		/// InitializeComponent creates this connection without a connection string. Page_Load sets
		/// the string from app settings on every request, so that must happen before any method
		/// here opens it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected System.Web.UI.WebControls.RegularExpressionValidator revcoding;
		protected System.Web.UI.WebControls.RegularExpressionValidator revphone;
		protected System.Web.UI.WebControls.RegularExpressionValidator revfax;
		protected System.Web.UI.WebControls.RegularExpressionValidator revmail;
		protected System.Web.UI.WebControls.RegularExpressionValidator REVHandset;
		protected System.Web.UI.WebControls.RegularExpressionValidator REVBP;

		private void Page_Load(object sender, System.EventArgs e)
		{
			sqlConnection1.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			// A request without a logged-in uid is sent to the login page before any query runs.
			// The save path depends on this check, because it reads Session uid for the log entry.
			if((Session["uid"]==null)||(Session["uid"].ToString()=="")){    //判断是不是已经登陆
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!this.Page.IsPostBack)
			{
				//各下拉列表的内容与 client_edit_frame 相同；客户分类缺省为左侧树中选中的分类
				sqlConnection1.Open();
				// The connection stays open across all these FillList calls. FillList expects an
				// open connection and closes only its own reader.
				FillList(ddlKind1, "select 分类编号,分类名称 from 基础信息_客户分类", true);
				FillList(ddlArea1, "SELECT 分类编号, 地区名称 FROM 基础信息_地区分类", true);
				FillList(ddlCalling1, "select 分类编号,分类名称 from [基础信息_行业分类]", true);
				FillList(ddlCarry2, "select 发运编号,发运名称 from [基础信息_发运方式]", false);
				FillList(ddlConsignment2, "select 仓库编号,仓库名称 from [仓储库存_仓库编号]", false);
				FillList(ddlMoneyIF3, "select 付款条件编号,付款条件名称 from [基础信息_付款条件]", false);
				FillList(ddlCentCanal4, "select 部门编号,部门名称 from [基础信息_部门编号]", false);
				// Employees are read inline rather than through FillList. The item value is the
				// name (column 1), not the number, and that value is what addPosition stores as
				// 业务员.
				SqlCommand sqlCommand1 = new SqlCommand("select 员工编号,员工姓名 from [基础信息_员工编号]", sqlConnection1);
				SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
				while(sqlDataReader1.Read())
				{
					ddlOperation4.Items.Add(new ListItem(sqlDataReader1[0].ToString() + "." + sqlDataReader1[1].ToString(), sqlDataReader1[1].ToString()));
				}
				sqlDataReader1.Close();
				// Each existing customer row adds one item. A head-office number shared by several
				// customers therefore appears several times, and the list is empty when the table
				// has no rows.
				sqlCommand1.CommandText = "SELECT 总公司编号 FROM 基础信息_客户档案";
				sqlDataReader1 = sqlCommand1.ExecuteReader();
				while(sqlDataReader1.Read())
				{
					ddlCompany1.Items.Add(new ListItem(sqlDataReader1[0].ToString(), sqlDataReader1[0].ToString()));
				}
				sqlDataReader1.Close();
				sqlConnection1.Close();
				// The category is preselected only when the value in Session MenuID matches an
				// item. A missing or unknown value leaves the first category selected.
				if(Session["MenuID"] != null && ddlKind1.Items.FindByValue(Session["MenuID"].ToString()) != null)
				{
					ddlKind1.SelectedValue = Session["MenuID"].ToString();
				}
			}
		}

		//列表项：名称在前（bNameFirst，显示为“名称.编号”）或编号在前（“编号.名称”），值为编号
		private void FillList(DropDownList ddl, string sql, bool bNameFirst)
		{
			// Expects sqlConnection1 to be open already. Each row becomes one item: row
			// ('01','Retail') gives 'Retail.01' when bNameFirst is true and '01.Retail' otherwise,
			// with value '01' in both cases.
			SqlCommand sqlCommand1 = new SqlCommand(sql, sqlConnection1);
			SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
			while(sqlDataReader1.Read())
			{
				string sText = bNameFirst ? sqlDataReader1[1].ToString() + "." + sqlDataReader1[0].ToString()
					: sqlDataReader1[0].ToString() + "." + sqlDataReader1[1].ToString();
				ddl.Items.Add(new ListItem(sText, sqlDataReader1[0].ToString()));
			}
			sqlDataReader1.Close();
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the connection object exists and the
		/// Load and toolbar handlers are attached before the lifecycle reaches them.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// The button is identified by the sender's string form. Exit is handled first so the
		/// dialog can close without passing the checks, and it still returns SubmitForm just as a
		/// save does.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				brametra.JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				brametra.JSUtil.CloseWindow(this);
				return;
			}
			// Number and name are checked before the short name. Each failed check alerts once and
			// returns without touching the database.
			if((txtNumber1.Text == "")||(txtNume1.Text == ""))
			{JSUtil.Alert(this,"客户编号与客户名称不能为空?");return;}
			if (txtShort1.Text=="")
			{
				brametra.JSUtil.Alert(this,"客户简称不能为空?");
				return;
			}
			ZenberiaDataBase hd = new ZenberiaDataBase();
			// validators and infos are paired by index. The first failing validator stops the
			// loop, and the number at the same position is passed to hd.Info for the alert text,
			// so both arrays must keep the same length and order.
			RegularExpressionValidator[] validators = new RegularExpressionValidator[]{revcoding, revphone, revfax, revmail, REVBP, REVHandset};
			int[] infos = new int[]{1051, 1052, 1053, 1054, 1055, 1056};
			for(int n = 0; n < validators.Length; n++)
			{
				validators[n].Validate();
				if(!validators[n].IsValid)
				{
					brametra.JSUtil.Alert(this,hd.Info(infos[n]));
					return;
				}
			}
			// Any other button goes through all the checks but saves nothing.
			if (sender.ToString()=="ToolbarButton - btnSave")
			{
				// A result of -1 means addPosition has already alerted, so the dialog stays open
				// with the user's input intact.
				if(addPosition() == (-1))
				{return;}
				// Event is set to ShowAll in the session before the script that returns SubmitForm
				// and closes the window is registered.
				Session.Add("Event","ShowAll");
				brametra.JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				brametra.JSUtil.CloseWindow(this);
			}
		}

		/// <summary>
		/// Returns 0 after a successful insert, and -1 after a duplicate number or a failed insert.
		/// It opens sqlConnection1 itself and closes it on every return path, so it must not be
		/// called while the connection is already open.
		/// </summary>
		private int addPosition()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlConnection1.Open();
			// The existence check runs before the insert. An existing row with the same 客户编号 stops
			// the save with an alert.
			sqlCommand1.CommandText = "select 客户编号 from 基础信息_客户档案 where 客户编号=@number";
			sqlCommand1.Parameters.Add(new SqlParameter("@number", txtNumber1.Text));
			SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
			bool bExists = sqlDataReader1.Read();
			sqlDataReader1.Close();
			if(bExists)
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"该客户编号已经存在，请输入其他编号！");
				return(-1);
			}
			// Column k in this list is bound to @pk, which takes values[k] below. The 37 columns,
			// @p0 to @p36 and the 37 entries of values must always be changed together.
			sqlCommand1.CommandText = "insert into 基础信息_客户档案 (客户编号,客户名称,客户简称,分类编号,地区编号,行业编号," +
				"地址,邮政编码,税号,开户银行,银行帐号,法人,电子信箱,联系人,电话,传真,呼机,手机," +
				"业务员,折扣率,信用等级,信用额度,信用期限,付款条件,发货地址,发运方式,总公司编号,发货仓库," +
				"分管部门,应收余额,最后交易日期,最后交易金额,最后收款日期,最后收款金额,发展日期,停用日期,使用频度) values (" +
				"@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16,@p17,@p18," +
				"@p19,@p20,@p21,@p22,@p23,@p24,@p25,@p26,@p27,@p28,@p29,@p30,@p31,@p32,@p33,@p34,@p35,@p36)";
			// Numeric fields go through IfNull, so an empty box stores '0'. Every other text
			// field, the date boxes included, is passed exactly as typed, empty strings as well.
			object[] values = new object[]{
				txtNumber1.Text,
				txtNume1.Text,txtShort1.Text,
				Selected(ddlKind1),
				Selected(ddlArea1),IfNull(Selected(ddlCalling1)),
				txtAddress2.Text,txtPostalcode2.Text,
				txtTax1.Text,txtOpenBank1.Text,txtBankNumber1.Text,
				txtPerson1.Text,txtEamil4.Text,
				txtLinkman2.Text,
				txtPhone2.Text,txtFax2.Text,txtBP2.Text,txtHandset2.Text,
				Selected(ddlOperation4),
				IfNull(txtAgio3.Text),txtCreditGrade3.Text,
				IfNull(txtCreditFroehead3.Text),
				IfNull(txtCreditTerm3.Text),
				Selected(ddlMoneyIF3),
				txtConsignment2.Text,
				Selected(ddlCarry2),
				Selected(ddlCompany1),
				Selected(ddlConsignment2),
				Selected(ddlCentCanal4),
				IfNull(txtAcceptBalance3.Text),
				txtFinallyData4.Text,IfNull(txtFinallyMoney4.Text),
				txtfinallyGathering4.Text,IfNull(txtFinallyGatheringMoney4.Text),
				txtDevelop4.Text,txtStopDate4.Text,IfNull(txtUse4.Text)
				};
			// Clear removes @number from the existence check. Each value is then sent as a string
			// named by its index; for example, values[19] (txtAgio3) becomes @p19 for 折扣率.
			sqlCommand1.Parameters.Clear();
			for(int n = 0; n < values.Length; n++)
			{
				sqlCommand1.Parameters.Add(new SqlParameter("@p" + n, Convert.ToString(values[n])));
			}
			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch(Exception E)
			{
				// Any database error is shown with its message, and -1 is returned after the
				// connection is closed.
				JSUtil.Alert(this,"增加记录出错，请重新再试！"+E.Message);
				sqlConnection1.Close();
				return(-1);
			}
			// The new row's 自动编号 is looked up by 客户编号 for the log entry. If no row is found
			// nothing is logged, but the save still returns 0.
			sqlCommand1.CommandText = "select 自动编号 from 基础信息_客户档案 where 客户编号=@number";
			sqlCommand1.Parameters.Clear();
			sqlCommand1.Parameters.Add(new SqlParameter("@number", txtNumber1.Text));
			sqlDataReader1 = sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),  Request.UserHostAddress,  16,
					sqlDataReader1[0].ToString(),
					"增加客户档案成功！");
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			return(0);
		}

		//未选择（列表为空）时为空字符串
		private string Selected(DropDownList ddl)
		{
			return ddl.SelectedItem == null ? "" : ddl.SelectedItem.Value;
		}

		/// <summary>
		/// Only an exactly empty string becomes '0'. For example, '' gives '0', while ' ' and
		/// '12.5' pass through unchanged.
		/// </summary>
		private string IfNull(string sz)
		{
			if(sz == "")
			{return("0");}
			else
			{return (sz);}
		}
	}
}
