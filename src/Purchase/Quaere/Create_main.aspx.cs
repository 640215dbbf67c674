/*
 * Runs a purchase quote entry form that reads and writes a quote main table and a per-key history
 * child table, keyed by the values in x1, x5 and x4. Other frames and dialog pages pass it work
 * through Session keys and query-string flags. Page_Load checks these in a fixed order and clears
 * each one once used, so it acts on one request only. Every SQL helper shares sqlConnection1 and
 * opens and closes it itself, so helpers must run one after another. The Add, Edit, GiveUp and
 * Save events switch which boxes are enabled through AddState, EditState, ObserverState and
 * SetNULL.
 */
namespace brametra.Purchase.Quaere {
	#region 命名空间
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	#endregion

	/// <summary>
	/// 功能：供应商议价信息录入明细
	/// 版本：1.1
	/// 日期：2006.02.24
	/// </summary>
	public class create_main : System.Web.UI.Page {

		#region 控件变量定义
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
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox x3;
		protected System.Web.UI.WebControls.TextBox x13;
		protected System.Web.UI.WebControls.TextBox x12;
		protected System.Web.UI.WebControls.TextBox x11;
		protected System.Web.UI.WebControls.TextBox x10;
		protected System.Web.UI.WebControls.TextBox x9;
		protected System.Web.UI.WebControls.TextBox x8;
		protected System.Web.UI.WebControls.TextBox x7;
		protected System.Web.UI.WebControls.TextBox x4;
		protected System.Web.UI.WebControls.TextBox x6;
		protected System.Web.UI.WebControls.TextBox x5;
		protected System.Web.UI.WebControls.TextBox x2;
		protected System.Web.UI.WebControls.TextBox x1;
		/// <summary>
		/// Shared by every helper below. Each helper opens it before its command and closes it
		/// after, so calling a helper while another still holds it open would throw on the second
		/// Open.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label13;
		#endregion
		#region  自定义函数
		//添加状态
		private void AddState()
		{
			// Enables every input, including the key boxes x1, x4 and x5. x2 and x6 are never
			// enabled; Page_Load fills them from lookups. Then seeds defaults: zero in x10 and
			// x11, an end date of 2099-12-31 in x12 and today in x13, both as server short-date
			// text.
			x1.Enabled = true;//供应商编号
			x3.Enabled = true;//税率编号
			x4.Enabled = true;//货币名称
			x5.Enabled = true;//物料编号	

			x7.Enabled = true;
			x8.Enabled = true;
			x9.Enabled = true;
			x10.Enabled = true;
			x11.Enabled = true;
			x12.Enabled = true;
			x13.Enabled = true;
			x10.Text = "0";
			x11.Text = "0";
			x12.Text = DateTime.Parse("2099-12-31").ToShortDateString();
			x13.Text = DateTime.Now.ToShortDateString();
		}

		//编辑状态
		private void EditState()
		{
			// Locks x1, x4 and x5, the three values every UPDATE and DELETE below uses as its key,
			// so an edit stays on the loaded record; all other inputs stay open.
			x1.Enabled = false;
			x3.Enabled = true; //税率编号
			x4.Enabled = false;
			x5.Enabled = false;

			x7.Enabled = true;
			x8.Enabled = true;
			x9.Enabled = true;
			x10.Enabled = true;
			x11.Enabled = true;
			x12.Enabled = true;
			x13.Enabled = true;
		}

		//清空内容
		private void SetNULL()
		{
			// Clears all thirteen boxes, including the lookup displays x2 and x6, but leaves
			// Enabled untouched, so callers follow it with a state method.
			x1.Text = "";
			x2.Text = "";
			x3.Text = "";
			x4.Text = "";
			x5.Text = "";
			x6.Text = "";
			x7.Text = "";
			x8.Text = "";
			x9.Text = "";
			x10.Text = "";
			x11.Text = "";
			x12.Text = "";
			x13.Text = "";
		}

		//浏览状态
		private void ObserverState()
		{
			// Disables every input but keeps its text, giving a read-only view of the last loaded
			// or saved record.
			x1.Enabled = false;
			x3.Enabled = false;
			x4.Enabled = false;
			x5.Enabled = false;
			x7.Enabled = false;
			x8.Enabled = false;
			x9.Enabled = false;
			x10.Enabled = false;
			x11.Enabled = false;
			x12.Enabled = false;
			x13.Enabled = false;
		}

		//块级Javascript语言的函数
		private void myStatement()
		{
			// x12 and x13 share SelectDate and DataOnBlur, and x10 and x11 share PriceOnBlur. The
			// priceonblur and havedate query-string values read in Page_Load carry which box
			// fired.
			x1.Attributes.Add("OnDblClick", "x1OnDblClick()"); //选择供应商
			x1.Attributes.Add("OnBlur", "x1OnBlur()");//失去焦点
			x3.Attributes.Add("OnDblClick", "x3OnDblClick()"); //选择汇率
			x5.Attributes.Add("OnDblClick", "x5OnDblClick()"); //选择物料
			x12.Attributes.Add("OnDblClick", "SelectDate()"); //选择日期
			x13.Attributes.Add("OnDblClick", "SelectDate()");
			x12.Attributes.Add("OnBlur", "DataOnBlur()"); //失去焦点
			x13.Attributes.Add("OnBlur", "DataOnBlur()");
			x10.Attributes.Add("OnBlur", "PriceOnBlur()");
			x11.Attributes.Add("OnBlur", "PriceOnBlur()");			
			x3.Attributes.Add("OnBlur", "RateOnBlur()");
			x4.Attributes.Add("OnDblClick", "x4OnDblClick()");
		}

		//获取货币名称
		private string GetMoneyKind(string thestrs1)
		{
			// Returns the trimmed first column of the first matching supplier row only, or an
			// empty string when no row matches.
			string str1 = "";
			SqlDataReader myReader;

			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText = "SELECT 货币名称 FROM 基础信息_供应商档案 WHERE 供应商编号 = @provider ";
			myCommand.Parameters.Add(new SqlParameter("@provider", thestrs1.Trim()));
			sqlConnection1.Open();
			myReader = myCommand.ExecuteReader();

			if (myReader.Read()) {
				str1 = myReader[0].ToString().Trim();
			}
			myReader.Close();
			sqlConnection1.Close();

			return str1;

		}

		//获取税率
		private string GetRate(string thestrs1)
		{
			// Same single-row lookup as GetMoneyKind, keyed by rate number; an unknown number
			// gives an empty string.
			string str1 = "";
			SqlDataReader myReader;

			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText = "SELECT 税率 FROM 基础信息_税率编号 WHERE 税率编号 = @rateNo ";
			myCommand.Parameters.Add(new SqlParameter("@rateNo", thestrs1.Trim()));
			sqlConnection1.Open();
			myReader = myCommand.ExecuteReader();

			if (myReader.Read()) {
				str1 = myReader[0].ToString().Trim();
			}
			myReader.Close();
			sqlConnection1.Close();

			return str1;
		}

		//根据供应商编号,返回主信息
		private void SetInfo()
		{
			// Copies the main row keyed by x1, x5 and x4 into the detail boxes; with no match the
			// boxes keep what they held. Both date columns go through DateTime.Parse and back to
			// short-date text, so an empty date value makes Parse throw a FormatException.
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText = "SELECT 税率, 供应商物料编号, 供应商物料简称, 供应商物料说明, 单价, 含税单价, 有效时间, 询价时间 FROM 采购进货_询价主表 WHERE 供应商=@provider AND 物料编号=@materiel AND 货币名称=@money ";
			myCommand.Parameters.Add(new SqlParameter("@provider", x1.Text));
			myCommand.Parameters.Add(new SqlParameter("@materiel", x5.Text));
			myCommand.Parameters.Add(new SqlParameter("@money", x4.Text));
			SqlDataReader myReader;
			sqlConnection1.Open();
			myReader = myCommand.ExecuteReader();
			if (myReader.Read()) {
				x3.Text = myReader[0].ToString();
				x7.Text = myReader[1].ToString();
				x8.Text = myReader[2].ToString();
				x9.Text = myReader[3].ToString();
				x10.Text = myReader[4].ToString();
				x11.Text = myReader[5].ToString();
				x12.Text = DateTime.Parse(myReader[6].ToString()).ToShortDateString();
				x13.Text = DateTime.Parse(myReader[7].ToString()).ToShortDateString();
			}
			myReader.Close();
			sqlConnection1.Close();
		}

		//查询税率编号是否存在
		private bool HaveRate(string strs1)
		{
			// Matches on the rate value column, not the rate number, so x3 must hold a value
			// present there; true as soon as one row is read.
			bool bHaveRate = false;
			SqlDataReader myReader;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText += "select * from 基础信息_税率编号 where 税率=@rate";
			myCommand.Parameters.Add(new SqlParameter("@rate", strs1));
			sqlConnection1.Open();
			myReader = myCommand.ExecuteReader();
			if (myReader.Read()) {
				bHaveRate = true;
			}
			myReader.Close();
			sqlConnection1.Close();
			return bHaveRate;
		}

		//查询资料是否存在
		private bool HaveExist()
		{
			// Duplicate guard for the insert path: true when a main row already uses this x5, x1
			// and x4 combination.
			bool bolRetu = false;
			SqlDataReader myReader;

			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText = "SELECT * FROM 采购进货_询价主表 WHERE (物料编号 = @materiel) AND (供应商 = @provider) AND (货币名称 = @money)";
			myCommand.Parameters.Add(new SqlParameter("@materiel", x5.Text));
			myCommand.Parameters.Add(new SqlParameter("@provider", x1.Text));
			myCommand.Parameters.Add(new SqlParameter("@money", x4.Text));
			sqlConnection1.Open();
			myReader = myCommand.ExecuteReader();

			if (myReader.Read()) {
				bolRetu = true;
			}

			myReader.Close();
			sqlConnection1.Close();
			return bolRetu;
		}

		//插入新资料（主表）
		private bool SaveDate()
		{
			// Every value is passed as box text and SQL Server converts it to the column type. A
			// non-numeric price or an unparseable date therefore fails in ExecuteNonQuery and
			// lands in the catch, which alerts, closes the connection and returns false.
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText = "INSERT INTO 采购进货_询价主表(供应商, 物料编号, 货币名称, 供应商物料编号, 供应商物料简称, 供应商物料说明,单价, 有效时间, 询价时间, 税率, 含税单价) VALUES (@provider,@materiel,@money,@providerMateriel,@providerShort,@providerNote,@price,@validDate,@quaereDate,@rate,@taxPrice)";
			myCommand.Parameters.Add(new SqlParameter("@provider", x1.Text));
			myCommand.Parameters.Add(new SqlParameter("@materiel", x5.Text));
			myCommand.Parameters.Add(new SqlParameter("@money", x4.Text));
			myCommand.Parameters.Add(new SqlParameter("@providerMateriel", x7.Text));
			myCommand.Parameters.Add(new SqlParameter("@providerShort", x8.Text));
			myCommand.Parameters.Add(new SqlParameter("@providerNote", x9.Text));
			myCommand.Parameters.Add(new SqlParameter("@price", x10.Text));
			myCommand.Parameters.Add(new SqlParameter("@validDate", x12.Text));
			myCommand.Parameters.Add(new SqlParameter("@quaereDate", x13.Text));
			myCommand.Parameters.Add(new SqlParameter("@rate", x3.Text));
			myCommand.Parameters.Add(new SqlParameter("@taxPrice", x11.Text));
			sqlConnection1.Open();
			try {
				// The log write is inside the same try, after the insert, so an exception from it
				// is also reported through the alert and false.
				myCommand.ExecuteNonQuery();
        //更新日志
        DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 180, null, string.Format("供应商报价增加成功！（供应商:{0}  物料编号:{1}  货币名称:{2}）" , x1.Text, x5.Text, x4.Text));
		
		  }

			catch (Exception ex) {
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}

		//更新主表内容
		private bool UpdataMainTable()
		{
			// Overwrites every non-key column of the row keyed by x5, x4 and x1. If no row
			// matches, nothing changes and the method still returns true.
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText = "UPDATE 采购进货_询价主表 SET 税率 =@rate, 供应商物料编号 =@providerMateriel, 供应商物料简称 =@providerShort, 供应商物料说明 =@providerNote, 单价 =@price, 含税单价 =@taxPrice, 有效时间 =@validDate, 询价时间 =@quaereDate WHERE (物料编号 = @materiel) AND (货币名称 = @money) AND (供应商 = @provider)";
			myCommand.Parameters.Add(new SqlParameter("@rate", x3.Text));
			myCommand.Parameters.Add(new SqlParameter("@providerMateriel", x7.Text));
			myCommand.Parameters.Add(new SqlParameter("@providerShort", x8.Text));
			myCommand.Parameters.Add(new SqlParameter("@providerNote", x9.Text));
			myCommand.Parameters.Add(new SqlParameter("@price", x10.Text));
			myCommand.Parameters.Add(new SqlParameter("@taxPrice", x11.Text));
			myCommand.Parameters.Add(new SqlParameter("@validDate", x12.Text));
			myCommand.Parameters.Add(new SqlParameter("@quaereDate", x13.Text));
			myCommand.Parameters.Add(new SqlParameter("@materiel", x5.Text));
			myCommand.Parameters.Add(new SqlParameter("@money", x4.Text));
			myCommand.Parameters.Add(new SqlParameter("@provider", x1.Text));
			sqlConnection1.Open();
			try {
				myCommand.ExecuteNonQuery();
			}
			catch (Exception ex) {
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}

		//更新子表的序号列资料
		private bool UpdateChildTable()
		{
			// First of three steps that keep a rolling history per key: every existing child row's
			// 序号 goes up by one, freeing slot 1. For example, rows numbered 1 to 6 become 2 to 7.
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText = "UPDATE 采购进货_询价子表 SET 序号 = 序号 + 1 WHERE (物料编号 = @materiel) AND (货币名称 = @money) AND (供应商 = @provider)";
			myCommand.Parameters.Add(new SqlParameter("@materiel", x5.Text));
			myCommand.Parameters.Add(new SqlParameter("@money", x4.Text));
			myCommand.Parameters.Add(new SqlParameter("@provider", x1.Text));
			sqlConnection1.Open();
			try {
				myCommand.ExecuteNonQuery();
			}
			catch (Exception ex) {
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}

		//删掉子表序号大于6的行
		private bool DeleteSpilth()
		{
			// Second step: deletes every row now numbered above 6. In the example, the row that
			// became 7 goes and rows 2 to 6 remain, so after the insert there are at most six.
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText = "DELETE FROM 采购进货_询价子表 WHERE (物料编号 = @materiel) AND (货币名称 = @money) AND (供应商 = @provider) AND (序号 > 6)";
			myCommand.Parameters.Add(new SqlParameter("@materiel", x5.Text));
			myCommand.Parameters.Add(new SqlParameter("@money", x4.Text));
			myCommand.Parameters.Add(new SqlParameter("@provider", x1.Text));
			sqlConnection1.Open();
			try {
				myCommand.ExecuteNonQuery();
			}
			catch (Exception ex) {
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}

		//插入新的子行（序号为1）
		private bool InsertNewChild()
		{
			// Third step: writes the current values as 序号 1. 行号 is separate and never reused: it
			// is one more than the largest 行号 for the key, so a max of 4 gives 5.
			int hangNO = 1;

			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			// Opened before the SELECT and outside the try, and held open across both commands
			// until the close below.
			sqlConnection1.Open();
			myCommand.CommandText = "select max(行号) from 采购进货_询价子表 WHERE (物料编号 = @materiel) AND (货币名称 = @money) AND (供应商 = @provider)";
			myCommand.Parameters.Add(new SqlParameter("@materiel", x5.Text));
			myCommand.Parameters.Add(new SqlParameter("@money", x4.Text));
			myCommand.Parameters.Add(new SqlParameter("@provider", x1.Text));
			SqlDataReader myReader;
			myReader = myCommand.ExecuteReader();
			if (myReader.Read()) {
				// MAX returns NULL when the key has no child rows, and that reads back as an empty
				// string, so numbering starts at 1.
				if (myReader[0].ToString() == "") {
					hangNO = 1;
				}
				else {
					hangNO = int.Parse(myReader[0].ToString()) + 1;
				}
			}
			myReader.Close();

			// The command object is reused, so @materiel, @money and @provider added for the
			// SELECT stay attached and feed the INSERT; only the new parameters are added.
			myCommand.CommandText = "INSERT INTO 采购进货_询价子表(供应商, 物料编号, 货币名称, 行号, 序号, 单价, 有效时间, 询价时间, 税率, 含税单价) VALUES (@provider,@materiel,@money,@lineNo,1,@price,@validDate,@quaereDate,@rate,@taxPrice)";
			myCommand.Parameters.Add(new SqlParameter("@lineNo", hangNO));
			myCommand.Parameters.Add(new SqlParameter("@price", x10.Text));
			myCommand.Parameters.Add(new SqlParameter("@validDate", x12.Text));
			myCommand.Parameters.Add(new SqlParameter("@quaereDate", x13.Text));
			myCommand.Parameters.Add(new SqlParameter("@rate", x3.Text));
			myCommand.Parameters.Add(new SqlParameter("@taxPrice", x11.Text));
			try {
				myCommand.ExecuteNonQuery();
			}
			catch (Exception ex) {
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}

		//搜索物料名称
		private string GetMaterielName(string thestrs1)
		{
			// Returns the trimmed material name for the trimmed code, or an empty string when none
			// matches.
			string str1 = "";
			SqlDataReader myReader;

			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText = "select 物料名称 from 物料档案_基本档案 where 物料编号=@materiel ";
			myCommand.Parameters.Add(new SqlParameter("@materiel", thestrs1.Trim()));
			sqlConnection1.Open();
			myReader = myCommand.ExecuteReader();

			if (myReader.Read()) {
				str1 = myReader[0].ToString().Trim();
			}
			myReader.Close();
			sqlConnection1.Close();
			return str1;

		}

		//搜索供应商简称
		private string GetProviderShort(string strs1)
		{
			// Returns the trimmed short name of the supplier. The key is passed untrimmed, so
			// callers trim it first.
			string strShower = "";
			SqlDataReader myReader;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText = "select 供应商简称 from 基础信息_供应商档案 where 供应商编号=@provider";
			myCommand.Parameters.Add(new SqlParameter("@provider", strs1));
			sqlConnection1.Open();
			myReader = myCommand.ExecuteReader();
			if (myReader.Read()) {
				strShower = myReader[0].ToString().Trim();
			}
			myReader.Close();
			sqlConnection1.Close();
			return strShower;
		}

		//日期是否合法
		private bool HaveDate(string strs1)
		{
			// Accepts anything DateTime.Parse accepts in the current culture and discards the
			// parsed value. On failure it alerts and returns false.
			bool bHaveDate = true;

			DateTime dtime1; //有效时间
			dtime1 = DateTime.Parse("1900-01-01");
			try {
				dtime1 = DateTime.Parse(strs1);
			}
			catch {

				bHaveDate = false;
				JSUtil.Alert(this, "输入的日期有误！");
			}
			return bHaveDate;
		}
		#endregion

		//页面载入
		private void Page_Load(object sender, System.EventArgs e) {
			//子页面传递左表参数
			if (Session["leftkey_1"] != null && Session["leftkey_2"] != null && Session["leftkey_3"] != null) {
				// The three leftkey values from the left frame pick an existing record. They fill
				// the key boxes and are cleared at once, so a later postback does not reload. The
				// record is then shown read-only with its supplier and material names looked up.
				x1.Text = Session["leftkey_1"].ToString();
				x5.Text = Session["leftkey_2"].ToString();
				x4.Text = Session["leftkey_3"].ToString();
				Session["leftkey_1"] = null;
				Session["leftkey_2"] = null;
				Session["leftkey_3"] = null;
				SetInfo();
				ObserverState();
				x2.Text = GetProviderShort(x1.Text.ToString().Trim());
				x6.Text = GetMaterielName(x5.Text.ToString().Trim());
			}

			//处理传动过来的值 符合要求状态为通过
			if (Session["Event"] != null) {
				// Each listed case clears Event first so its action runs once; a value not listed
				// here stays in the session untouched.
				switch (Session["Event"].ToString()) {
					
					case "Add":
						Session["Event"] = null;
						SetNULL();
						AddState();
						break;
					case "Edit":
						Session["Event"] = null;
						EditState();
						break;
					case "GiveUp":
						Session["Event"] = null;
						SetNULL();
						ObserverState();
						break;
					case "Save":
						Session["Event"] = null;
						// saveedit=true marks an existing record: the history is rolled, the main
						// row is updated, and Page_Load returns, so none of the checks below run
						// on this request.
						if(Request.QueryString["saveedit"] != null && Request.QueryString["saveedit"].ToString() =="true"){
							UpdateChildTable();
							DeleteSpilth();
							InsertNewChild();
							UpdataMainTable();
							ObserverState();							
							return ;
						}
						// New record: a duplicate key is refused. After a successful insert the
						// history is rolled, Event becomes ShowAll, and the left frame's form is
						// resubmitted to create_left.aspx. If SaveDate fails it has already
						// alerted and nothing further runs.
						if (this.HaveExist() == false) {
							if (this.SaveDate() == true) {
								UpdateChildTable();
								DeleteSpilth();
								InsertNewChild();
								ObserverState();
								Session.Add("Event", "ShowAll");
								JSUtil.ExecuteStartup(this ,"parent.frames[\"frame_left\"].create_left.action=\"create_left.aspx\";");
								JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].create_left");
							}
						}
						else {
							JSUtil.Alert(this, "资料重复，请重试！");
							return;
						}
						break;
				}
			}

			//子页面选择了供应商
			if (Session["mySelectedProvider"] != null && Session["mySelectedProviderShort"] != null) {
				// A supplier was picked in a dialog. It fills x1 and x2, takes x3 from the rate
				// row keyed "1" and x4 from that supplier's currency, then moves focus to x5.
				x1.Text = Session["mySelectedProvider"].ToString();
				x2.Text = Session["mySelectedProviderShort"].ToString();
				x3.Text = GetRate("1");
				x4.Text = GetMoneyKind(Session["mySelectedProvider"].ToString());
				Session["mySelectedProvider"] = null;
				Session["mySelectedProviderShort"] = null;
				JSUtil.ExecuteStartup(this ,"document.all.x5.focus();"); 
			}

			//子窗口返回了物料编号
			if (Session["mySelectedMaterielInMain2"] != null && Session["mySelectedMaterielNameInMain2"] != null) {
				// A material was picked in a dialog. It fills x5 and x6 and moves focus to the
				// first free-text box, x7.
				x5.Text = Session["mySelectedMaterielInMain2"].ToString();
				x6.Text = Session["mySelectedMaterielNameInMain2"].ToString();
				Session["mySelectedMaterielInMain2"] = null;
				Session["mySelectedMaterielNameInMain2"] = null;
				JSUtil.ExecuteStartup(this ,"document.all.x7.focus();"); 
				
			}

			//子窗口返回值,赋值给相应的TEXTBOX
			String th1;
			// Generic return from a dialog: the value goes into whichever TextBox has the id given
			// by the dblclickedid query-string value.
			if (Session["mySelectedData"] != null) {
				th1 = Session["mySelectedData"].ToString();
				((TextBox)Page.FindControl(Request.QueryString["dblclickedid"].ToString())).Text = th1;
				Session["mySelectedData"] = null;
			}

			//子窗体选择了税率
			if (Session["mySelectedRate"] != null) {
				// The rate number chosen in a dialog goes straight into x3, with no price
				// recalculation on this request.
				x3.Text = Session["mySelectedRate"].ToString();
				Session["mySelectedRate"] = null;
			}

			//子窗体选择了货币类型
			if (Session["mySelectedMoney"] != null && Session["mySelectedMoneyName"] != null) {
				// Only the currency code is used; the name is cleared with it.
				x4.Text = Session["mySelectedMoney"].ToString();
				Session["mySelectedMoney"] = null;
				Session["mySelectedMoneyName"] = null;
				JSUtil.ExecuteStartup(this ,"document.all.x4.focus();");
			}

			//立即税费计算
			if (Request.QueryString["priceonblur"] != null) {
				// Computes x11 = x10 × (1 + x3 / 100) or the reverse, depending on which box lost
				// focus. With 17 in x3, 100 in x10 gives 117 in x11, and 117 in x11 gives 100
				// back. Non-numeric text leaves both boxes unchanged.
				double d1 = 0;
				try {
					switch (Request.QueryString["priceonblur"].ToString()) {
						case "x10":
							d1 = double.Parse(x10.Text) * (1 + double.Parse(x3.Text) / 100);
							x11.Text = d1.ToString();
							break;
						case "x11":
							d1 = double.Parse(x11.Text) / (1 + double.Parse(x3.Text) / 100);
							x10.Text = d1.ToString();
							break;
					}
				}
				catch (FormatException) {
				}
			}

			//立即税费计算
			double d2 = 0;
			string strt1;
			// First confirms x3 appears as a rate value; if not, an onload script alerts and
			// refocuses x3. Appending the time gives each registration its own key, since
			// RegisterStartupScript skips a key it already has.
			if (Request.QueryString["rateonblur"] != null) {
				if (this.HaveRate(x3.Text.ToString()) == false) {
					strt1 = "<script language=javascript for='window' event='onload'>";
					strt1 += "alert('您所输入的税率不存在或输入有误！');window.focus();document.all.x3.focus();";
					strt1 += "</script>";
					RegisterStartupScript("ratefocus1" + System.DateTime.Now.ToString(), strt1);
				}
				else {
					// An empty x10 ends Page_Load here, so the havedate check below is skipped on
					// this request.
					if (x10.Text.ToString() == "") return;
					try {
						d2 = double.Parse(x10.Text) * (1 + double.Parse(x3.Text) / 100);
						x11.Text = d2.ToString();
					}
					catch (FormatException) {
					}
				}
			}

			//判断日期是否合法
			if (Request.QueryString["havedate"] != null) {
				// havedate carries the id of the date box that lost focus. An invalid date alerts
				// inside HaveDate, and the script refocuses the box only when it is enabled.
				TextBox dateBox = (TextBox)Page.FindControl(Request.QueryString["havedate"].ToString());
				if (this.HaveDate(dateBox.Text.ToString()) == false) {
					strt1 = "<script language=javascript>";
					strt1 += string.Format("if(document.all.{0}.disabled==false) ", dateBox.ClientID);
					strt1 += string.Format("\tdocument.all.{0}.focus();", dateBox.ClientID);
					strt1 += "</script>";
					RegisterStartupScript("focusdate" + System.DateTime.Now.ToString(), strt1);
				}
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent hooks create_main_Init before base.OnInit raises Init, so the client
		/// handlers are attached on every request, postbacks included.
		/// </summary>
		override protected void OnInit(EventArgs e) {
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
			this.ID = "create_main";		
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_main_Init);
		}
		#endregion

		private void create_main_Init(object sender, System.EventArgs e)
		{
			//绑定客户端函数
			myStatement();		
		}
	}
}
