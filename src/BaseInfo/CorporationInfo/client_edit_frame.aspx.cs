/*
 * Loads one customer record into a tabbed edit form, lets the user validate and save it, and
 * drives a calendar pop-up for four date boxes. On first load, Page_Load reads the record whose
 * number is the first entry of Session["DataGridSelection"], fills the text boxes, and keeps nine
 * code values so it can preselect the matching items while it fills each lookup list.
 * Toolbar1_ButtonClick runs the validators and, for the save button, calls editPosition, which
 * writes all fields back with one parameterised UPDATE and logs the change. Date picking spans
 * several requests: the posted hidden field TxtDate names the box, Session["EventDate"] remembers
 * it while the dialog is open, and Session["Date"] carries the chosen value back.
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
	/// client_edit_frame 的摘要说明。
	/// </summary>
	public class client_edit_frame : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.RegularExpressionValidator revcoding;
		protected System.Web.UI.WebControls.RegularExpressionValidator revphone;
		protected System.Web.UI.WebControls.RegularExpressionValidator revfax;
		protected System.Web.UI.WebControls.RegularExpressionValidator revmail;
		protected System.Web.UI.WebControls.RegularExpressionValidator REVHandset;

		/// <summary>
		/// Gets its connection string at the start of every Page_Load, so editPosition relies on
		/// Page_Load having run earlier in the same request.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected MultiPage MultiPage1;
		protected TabStrip TabStrip1;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.RegularExpressionValidator REVBP;




		/// <summary>
		/// Runs on every request: a login check first, the one-time data fill only on a first load,
		/// then the date-dialog handling on every request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			sqlConnection1.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			// A missing or empty Session["uid"] means the user is not logged in; nothing else on
			// the page runs for such a request.
			if((Session["uid"]==null)||(Session["uid"].ToString()=="")){    //判断是不是已经登陆
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			//第一次打开时显示的信息
			if(!this.Page.IsPostBack) {
				// Clears any date left by an earlier dialog, so the date block below cannot copy a
				// stale value into a box on first display.
				Session.Remove("Date");//清除前面使用过的Session["date"]的值

				// Each box passes its own key to the client script; Page_Load later reads that
				// same key back from Request["TxtDate"] and from Session["EventDate"].
				txtStopDate4.Attributes.Add("OnDblclick","return TxtDateSubject_OnDblClick('stopDate');");
				txtDevelop4.Attributes.Add("OnDblclick","return TxtDateSubject_OnDblClick('DevelopDate');");
				txtFinallyData4.Attributes.Add("OnDblclick"," return TxtDateSubject_OnDblClick('fFinallyDate');");
				txtfinallyGathering4.Attributes.Add("OnDblclick","return TxtDateSubject_OnDblClick('jFinallyDate');");

				SqlCommand sqlCommand1 = new SqlCommand();
				sqlCommand1.Connection = sqlConnection1;
				// One open connection serves the record query and all eight list queries, which
				// run one after another; each reader is closed before the next ExecuteReader.
				sqlConnection1.Open();
				//记录客户编号
				txtNumber1.Text =  ((String[])Session["DataGridSelection"])[0];

				//查找客户编号的信息
				sqlCommand1.CommandText = "select * from 基础信息_客户档案 where 客户编号= @number";
				// Stays attached to sqlCommand1 for the later list queries, which only change
				// CommandText and do not use @number.
				sqlCommand1.Parameters.Add(new SqlParameter("@number", txtNumber1.Text));
				
				// Slots by index: 0 category, 1 area, 2 industry, 3 salesperson, 4 payment terms,
				// 5 shipping method, 6 head office, 7 warehouse, 8 department. If no record is
				// found, every slot stays null, so no list item matches and none is selected
				// explicitly.
				string[] s = new string[9];  //存(分类编号，地区编号，行业编号，业务员，付款条件，发运方式，总公司编号，发货仓库，分管部门)
				
				SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
				if(sqlDataReader1.Read())
				{

					//客户编号,客户名称,客户简称
					txtNumber1.Text = sqlDataReader1["客户编号"].ToString();
					txtNume1.Text = sqlDataReader1["客户名称"].ToString();
					txtShort1.Text = sqlDataReader1["客户简称"].ToString();
					
					//分类编号,地区编号,行业编号
					s[0] = sqlDataReader1["分类编号"].ToString();
					s[1] = sqlDataReader1["地区编号"].ToString();
					s[2] = sqlDataReader1["行业编号"].ToString();
					
					//地址,邮政编码,税号,开户银行,银行帐号,法人,电子信箱
					txtAddress2.Text = sqlDataReader1["地址"].ToString();
					txtPostalcode2.Text = sqlDataReader1["邮政编码"].ToString();
					txtTax1.Text = sqlDataReader1["税号"].ToString();
					txtOpenBank1.Text = sqlDataReader1["开户银行"].ToString();
					txtBankNumber1.Text = sqlDataReader1["银行帐号"].ToString();
					txtPerson1.Text = sqlDataReader1["法人"].ToString();
					txtEamil4.Text = sqlDataReader1["电子信箱"].ToString();
				
					//联系人,电话,传真,呼机,手机
					txtLinkman2.Text = sqlDataReader1["联系人"].ToString();
					txtPhone2.Text = sqlDataReader1["电话"].ToString();
					txtFax2.Text = sqlDataReader1["传真"].ToString();
					txtBP2.Text = sqlDataReader1["呼机"].ToString();
					txtHandset2.Text = sqlDataReader1["手机"].ToString();

					//业务员，
					s[3] = sqlDataReader1["业务员"].ToString();
				
					//折扣率,信用等级,信用额度,信用期限
					txtAgio3.Text = sqlDataReader1["折扣率"].ToString();
					txtCreditGrade3.Text = sqlDataReader1["信用等级"].ToString();
					txtCreditFroehead3.Text = sqlDataReader1["信用额度"].ToString();
					txtCreditTerm3.Text = sqlDataReader1["信用期限"].ToString();

					//付款条件
					s[4] = sqlDataReader1["付款条件"].ToString();

					//发货地址
					txtConsignment2.Text = sqlDataReader1["发货地址"].ToString();
					s[5] = sqlDataReader1["发运方式"].ToString();
					s[6] = sqlDataReader1["总公司编号"].ToString();
					s[7] = sqlDataReader1["发货仓库"].ToString();
					s[8] = sqlDataReader1["分管部门"].ToString();
				
					txtAcceptBalance3.Text = sqlDataReader1["应收余额"].ToString();
					txtFinallyData4.Text = sqlDataReader1["最后交易日期"].ToString();
					txtFinallyMoney4.Text = sqlDataReader1["最后交易金额"].ToString();
					txtfinallyGathering4.Text = sqlDataReader1["最后收款日期"].ToString();
					txtFinallyGatheringMoney4.Text = sqlDataReader1["最后收款金额"].ToString();
					txtDevelop4.Text = sqlDataReader1["发展日期"].ToString();
					txtStopDate4.Text = sqlDataReader1["停用日期"].ToString();
					txtUse4.Text = sqlDataReader1["使用频度"].ToString();
				}
				sqlDataReader1.Close();


				// i follows the index of the item just added, because items are appended in reader
				// order; it is reset before each list is filled.
				int i = 0;
				//客户分类
				sqlCommand1.CommandText = "select  分类编号,分类名称 " +
										"from 基础信息_客户分类";
				sqlDataReader1 = sqlCommand1.ExecuteReader();
				while(sqlDataReader1.Read())
				{
					// The category, area and industry lists show "name.code", for example
					// "Retail.01", while the other lists show "code.name"; the item value is the
					// code in every list except the salesperson list.
					ListItem li = new ListItem(sqlDataReader1[1].ToString() + "." + sqlDataReader1[0].ToString(),
						sqlDataReader1[0].ToString());
					ddlKind1.Items.Add(li);
					if(sqlDataReader1[0].ToString() == s[0])
					{ddlKind1.SelectedIndex =i;}
					i=i+1;
				}
				sqlDataReader1.Close();
			
				//地区分类
				sqlCommand1.CommandText = "SELECT 分类编号, 地区名称 "+
					" FROM 基础信息_地区分类";

				sqlDataReader1 = sqlCommand1.ExecuteReader();
				
				i = 0;
				while(sqlDataReader1.Read())
				{
					ListItem li = new ListItem(sqlDataReader1[1].ToString() + "." + sqlDataReader1[0].ToString(),
						sqlDataReader1[0].ToString());
					ddlArea1.Items.Add(li);
					if(sqlDataReader1[0].ToString() == s[1])
					{ddlArea1.SelectedIndex =i;}
					i=i+1;
				}
				sqlDataReader1.Close();

				//行业分类
				sqlCommand1.CommandText = "select 分类编号,分类名称 "+
					"from [基础信息_行业分类]";
				
				sqlDataReader1 = sqlCommand1.ExecuteReader();
				
				i = 0;
				while(sqlDataReader1.Read())
				{
					ListItem li = new ListItem(sqlDataReader1[1].ToString() + "." + sqlDataReader1[0].ToString(),
						sqlDataReader1[0].ToString());
					ddlCalling1.Items.Add(li);
					if(sqlDataReader1[0].ToString() == s[2])
					{ddlCalling1.SelectedIndex =i;}
					i = i + 1;
				}
				sqlDataReader1.Close();

				//客户档案中的总公司
				sqlCommand1.CommandText = "SELECT  总公司编号 FROM 基础信息_客户档案";

				 sqlDataReader1 = sqlCommand1.ExecuteReader();
				  
				i = 0;
				while(sqlDataReader1.Read())
				{
					ListItem li = new ListItem(sqlDataReader1[0].ToString(),	sqlDataReader1[0].ToString());
					ddlCompany1.Items.Add(li);
					// The head-office list gets one item per customer row, so a value can repeat;
					// when several rows match s[6], the last one found stays selected.
					if(sqlDataReader1[0].ToString() == s[6])
					{ddlCompany1.SelectedIndex =i;}
					i=i+1;
				}
				sqlDataReader1.Close();

				//发运方式
				sqlCommand1.CommandText = "select 发运编号,发运名称 "+
					"from [基础信息_发运方式]";
				
				sqlDataReader1 = sqlCommand1.ExecuteReader();
				
				i = 0;
				while(sqlDataReader1.Read())
				{
					ListItem li = new ListItem(sqlDataReader1[0].ToString() + "." + sqlDataReader1[1].ToString(),
						sqlDataReader1[0].ToString());
					ddlCarry2.Items.Add(li);
					if(sqlDataReader1[0].ToString() == s[5])
					{ddlCarry2.SelectedIndex = i;}
					i=i+1;
				}
				sqlDataReader1.Close();


				//发货仓库
				sqlCommand1.CommandText = "select 仓库编号,仓库名称 "+
					"from [仓储库存_仓库编号]";

				sqlDataReader1 = sqlCommand1.ExecuteReader();
				i = 0;
				while(sqlDataReader1.Read())
				{
					ListItem li = new ListItem(sqlDataReader1[0].ToString() + "." + sqlDataReader1[1].ToString(),
						sqlDataReader1[0].ToString());
					ddlConsignment2.Items.Add(li);
					if(sqlDataReader1[0].ToString() == s[7])
					{ddlConsignment2.SelectedIndex =i;}
					i = i + 1;
				}
				sqlDataReader1.Close();

			
				//付款条件
				sqlCommand1.CommandText = "select 付款条件编号,付款条件名称 "+
					 "from [基础信息_付款条件]";
				sqlDataReader1 = sqlCommand1.ExecuteReader();
				i = 0;
				while(sqlDataReader1.Read())
				{
					ListItem li = new ListItem(sqlDataReader1[0].ToString() + "." + sqlDataReader1[1].ToString(),
						sqlDataReader1[0].ToString());
					ddlMoneyIF3.Items.Add(li);
					if(sqlDataReader1[0].ToString() == s[4])
					{ddlMoneyIF3.SelectedIndex =i;}
					i=i+1;
				}
				sqlDataReader1.Close();
				
				//业务员
				sqlCommand1.CommandText = "select 员工编号,员工姓名 "+
					"from [基础信息_员工编号]";

				sqlDataReader1 = sqlCommand1.ExecuteReader();
				
				i = 0;
				while(sqlDataReader1.Read())
				{
					// The salesperson list uses the name as its value, because s[3] and the saved
					// field hold the name rather than the employee number.
					ListItem li = new ListItem(sqlDataReader1[0].ToString() + "." + sqlDataReader1[1].ToString(),
						sqlDataReader1[1].ToString());
					ddlOperation4.Items.Add(li);
					if(sqlDataReader1[1].ToString() == s[3])
					{ddlOperation4.SelectedIndex =i;}
					i = i + 1;
				}
				sqlDataReader1.Close();

				//分管部门
				sqlCommand1.CommandText = "select  部门编号,部门名称 "+
					"from [基础信息_部门编号]";

				sqlDataReader1 = sqlCommand1.ExecuteReader();
				
				i = 0;
				while(sqlDataReader1.Read())
				{
					ListItem li = new ListItem(sqlDataReader1[0].ToString() + "." + sqlDataReader1[1].ToString(),
						sqlDataReader1[0].ToString());
					ddlCentCanal4.Items.Add(li);
					if(sqlDataReader1[0].ToString() == s[8])
					{ddlCentCanal4.SelectedIndex =i;}
					i = i +1;
				}
				sqlDataReader1.Close();

				sqlConnection1.Close();
			}

			//处理日期
			if(Session["Date"] != null)
			{
				// Runs once Session["Date"] is set: the chosen date is copied into the box named
				// by Session["EventDate"], and both keys are removed so it is applied only once.
				switch(Session["EventDate"].ToString())
				{
					case("stopDate"):
						txtStopDate4.Text = Session["Date"].ToString();
						Session.Remove("EventDate");
						Session.Remove("Date");
						break;
					
					case("DevelopDate"):
						txtDevelop4.Text = Session["Date"].ToString();
						Session.Remove("EventDate");
						Session.Remove("Date");
						break;
					
					case("fFinallyDate"):
						txtFinallyData4.Text = Session["Date"].ToString();
						Session.Remove("EventDate");
						Session.Remove("Date");
						break;
					
					case("jFinallyDate"):
						txtfinallyGathering4.Text = Session["date"].ToString();
						Session.Remove("EventDate");
						Session.Remove("Date");
						break;
				}
			}
			else
			{
				// With no pending date, a posted TxtDate key opens the 300×250 calendar dialog and
				// stores the key in Session["EventDate"], so a later request knows which box
				// receives the date.
				switch(Request["TxtDate"])
				{
					case("stopDate"):
						brametra.JSUtil.OpenDialog(this,"calendardate_dialog.aspx",300,250,"client_edit_frame");
						Session["EventDate"] = "stopDate";
						break;
					
					case("DevelopDate"):
						brametra.JSUtil.OpenDialog(this,"calendardate_dialog.aspx",300,250,"client_edit_frame");
						Session["EventDate"] = "DevelopDate";
						break;
					
					case("fFinallyDate"):
						brametra.JSUtil.OpenDialog(this,"calendardate_dialog.aspx",300,250,"client_edit_frame");
						Session["EventDate"] = "fFinallyDate";
						break;
					
					case("jFinallyDate"):
						brametra.JSUtil.OpenDialog(this,"calendardate_dialog.aspx",300,250,"client_edit_frame");
						Session["EventDate"] = "jFinallyDate";
						break;
				}
			}
			// Blanks the hidden TxtDate on the client after every request, so the next ordinary
			// postback does not reopen the dialog.
			JSUtil.ExecuteStartup(this,  "document.all.TxtDate.value=\"\"" );
		}

		protected override void OnInit(EventArgs e)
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.client_edit_frame_PreRender);

		}

		/// <summary>
		/// The button is identified by comparing sender.ToString() with the fixed text
		/// "ToolbarButton - btnExit" or "ToolbarButton - btnSave". Any button other than exit runs
		/// the checks, but only btnSave saves.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				// Setting window.returnValue to "SubmitForm" before closing the window tells the
				// opening page to resubmit.
				brametra.JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				brametra.JSUtil.CloseWindow(this);
			}
			else
			{

				//检查客户编号
				if((txtNumber1.Text == "")||(txtNume1.Text == ""))
				{JSUtil.Alert(this,"客户编号与客户名称不能为空?");return;}

				//客户简称不能为空
				if (txtShort1.Text=="")
				{
					brametra.JSUtil.Alert(this,"客户简称不能为空?");
					return;
				}
		
				//检查客户编号格式
				revcoding.Validate();
				// The validators run in a fixed order; the first one that fails shows its message
				// from hd.Info with that validator's number and stops the handler.
				if(!revcoding.IsValid)
				{
					ZenberiaDataBase hd = new ZenberiaDataBase();
					brametra.JSUtil.Alert(this,hd.Info(1051));
					return;
				}

				//检测电话号码
				revphone.Validate();
				if(!revphone.IsValid)
				{
					ZenberiaDataBase hd = new ZenberiaDataBase();
					brametra.JSUtil.Alert(this,hd.Info(1052));
					return;
				}

				//检测传真，是否合法
				revfax.Validate();
				if(!revfax.IsValid)
				{
					ZenberiaDataBase hd = new ZenberiaDataBase();
					brametra.JSUtil.Alert(this,hd.Info(1053));
					return;
				}

				//检测Email,是否合法
				revmail.Validate();
				if(!revmail.IsValid)
				{
					ZenberiaDataBase hd = new ZenberiaDataBase();
					brametra.JSUtil.Alert(this,hd.Info(1054));
					return;
				}
				//呼机
				REVBP.Validate();
				if (!REVBP.IsValid)
				{
					ZenberiaDataBase hd = new ZenberiaDataBase();
					brametra.JSUtil.Alert(this,hd.Info(1055));
					return;
				}

				REVHandset.Validate();
				if( !REVHandset.IsValid)
				{
					ZenberiaDataBase hd = new ZenberiaDataBase();
					brametra.JSUtil.Alert(this,hd.Info(1056));
					return;
				}

				if (sender.ToString()=="ToolbarButton - btnSave")
				{
					// A result of -1 means the update failed and the alert is already shown, so
					// the dialog stays open for another try.
					if(editPosition() == (-1))
					{return;}
					// Session["Event"] = "ShowAll" is stored just before the window closes, so the
					// opening page can read it after it resubmits.
					Session.Add("Event","ShowAll");
					brametra.JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					brametra.JSUtil.CloseWindow(this);
				}
			}
		}
		//编辑客户档案
		private int editPosition()
		{
			// Returns 0 after the UPDATE succeeds and -1 if it throws; the record is matched by
			// the number from Session["DataGridSelection"], so editing the customer number in
			// txtNumber1 renames the record instead of missing it.
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.CommandText = "update 基础信息_客户档案 set " +
				"客户编号=@p0,客户名称=@p1,客户简称=@p2," +
				"分类编号=@p3," +
				"地区编号=@p4,行业编号=@p5," +
				"地址=@p6,邮政编码=@p7," +
				"税号=@p8,开户银行=@p9,银行帐号=@p10,法人=@p11,电子信箱=@p12," +
				
				"联系人=@p13,电话=@p14,传真=@p15,呼机=@p16,手机=@p17," +
				"业务员=@p18,折扣率=@p19,信用等级= @p20,信用额度=@p21,信用期限=@p22," +
				"付款条件=@p23,发货地址=@p24,发运方式=@p25," +
				"总公司编号=@p26,发货仓库=@p27," +
				"分管部门=@p28,应收余额=@p29,最后交易日期=@p30,最后交易金额=@p31," +
				"最后收款日期=@p32,最后收款金额=@p33,发展日期=@p34," +
				"停用日期=@p35,使用频度=@p36 " +
				" where 客户编号=@p37 ";

			// Array position n must match placeholder @pn in the UPDATE text: 38 values, @p0 to
			// @p37, with the WHERE key last. Inserting or moving a field means renumbering both.
			object[] values = new object[]{
				//客户编号
				txtNumber1.Text,

				//客户名称,客户简称
				txtNume1.Text,txtShort1.Text,

				//分类编号
				Selected(ddlKind1),

				//地区编号,行业编号
				Selected(ddlArea1),IfNull(Selected(ddlCalling1)),

				//地址,邮政编码
				txtAddress2.Text,txtPostalcode2.Text,

				//税号,开户银行,银行帐号,法人,电子，信箱
				txtTax1.Text,txtOpenBank1.Text,txtBankNumber1.Text,
				txtPerson1.Text,txtEamil4.Text,
			
				//联系人
				txtLinkman2.Text,
				
				//电话,传真,呼机,手机
				txtPhone2.Text,txtFax2.Text,txtBP2.Text,txtHandset2.Text,

				//业务员
				Selected(ddlOperation4),

				//折扣率，信用等级
				IfNull(txtAgio3.Text),txtCreditGrade3.Text,

				IfNull(txtCreditFroehead3.Text),

				IfNull(txtCreditTerm3.Text),
				
				//付款条件
				Selected(ddlMoneyIF3),
				
				//发货地址
				txtConsignment2.Text,
				
				//发运方式
				Selected(ddlCarry2),

				Selected(ddlCompany1),

				Selected(ddlConsignment2),

				Selected(ddlCentCanal4),

				IfNull(txtAcceptBalance3.Text),
				
				txtFinallyData4.Text,IfNull(txtFinallyMoney4.Text),
				
				txtfinallyGathering4.Text,IfNull(txtFinallyGatheringMoney4.Text),
				
				txtDevelop4.Text,txtStopDate4.Text,IfNull(txtUse4.Text),
				((String[])Session["DataGridSelection"])[0]
				};

			for(int n = 0; n < values.Length; n++)
			{
				// Every value is sent as a string; IfNull puts "0" into the empty numeric fields
				// so the server can convert them, for example a blank discount rate becomes "0".
				sqlCommand1.Parameters.Add(new SqlParameter("@p" + n, Convert.ToString(values[n])));
			}
			
			
			sqlCommand1.Connection = sqlConnection1;
			sqlConnection1.Open();

			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch(Exception E)
			{
				JSUtil.Alert(this,"更新记录出错，请重新再试！"+E.Message);
				sqlConnection1.Close();
				// The connection is closed on this path too, because the method returns early and
				// skips the Close at the end.
				return(-1);
			}
			
			// The record's 自动编号 is looked up by the number now in txtNumber1, since that value has
			// just been written, so the lookup still finds the row after a number change.
			sqlCommand1.CommandText = "select 自动编号 from 基础信息_客户档案 " +
				"where 客户编号=@number";
			sqlCommand1.Parameters.Clear();
			sqlCommand1.Parameters.Add(new SqlParameter("@number", txtNumber1.Text));
			
			SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{
				// Writes a log entry with event code 16, the user id, the client IP and the
				// record's 自动编号; if the row is not found, no log entry is written, but the method
				// still returns 0.
				DBUtil.WriteLog(Session["uid"].ToString(),  Request.UserHostAddress,  16,
					sqlDataReader1[0].ToString(),
					"更新客户档案成功！");
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			return(0);
		}

		/// <summary>
		/// 列表为空（如还没有地区分类、行业分类）时取空串，同 client_add_frame
		/// </summary>
		private string Selected(DropDownList ddl)
		{
			// Returns "" when the list has no items; for the industry list, IfNull then turns that
			// "" into "0".
			return ddl.SelectedItem == null ? "" : ddl.SelectedItem.Value;
		}

		/// <summary>
		/// Replaces only an exactly empty string with "0"; any other text, including spaces, is
		/// returned unchanged.
		/// </summary>
		private string IfNull(string sz)
		{
			if(sz == "")
			{return("0");}
			else
			{return (sz);}
		}

		private void client_edit_frame_PreRender(object sender, System.EventArgs e)
		{
			// Writes the posted TxtDate value back as the hidden field on every response, so the
			// client script always finds the field. Its value is blanked afterwards by the startup
			// script set in Page_Load.
			RegisterHiddenField("TxtDate",Request["TxtDate"]);
		}
	}
}
