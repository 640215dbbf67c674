/*
 * Adds or edits one supplier record on the same page; the presence of Add in the query string
 * chooses between the two. Column names and the controls that hold them are kept in four pairs of
 * parallel lists (text, number, date and drop-down). ShowProvider reads a row into the controls
 * and SaveProvider writes the controls back, both by walking the same indexes. Page_Load fills the
 * lists and, when editing, loads the first supplier number in Session DataGridSelection.
 * Toolbar1_ButtonClick checks the input and calls SaveProvider, which builds an insert or an
 * update from the collected columns and logs the change.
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
	/// 供应商档案的增加与修改：provider_top 的“增加”（provider_add_dialog.aspx，带 Add=1）和“修改”
	/// （provider_edit_dialog.aspx，修改 Session["DataGridSelection"] 中的第一个供应商）打开的页面。
	/// 字段为 provider_main 列出的基础信息_供应商档案各列，检查与客户档案（client_edit_frame）相同。
	/// </summary>
	public class provider_edit_frame : System.Web.UI.Page
	{
		protected Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtNumber1;
		protected System.Web.UI.WebControls.TextBox txtName1;
		protected System.Web.UI.WebControls.TextBox txtShort1;
		protected System.Web.UI.WebControls.DropDownList ddlKind1;
		protected System.Web.UI.WebControls.DropDownList ddlArea1;
		protected System.Web.UI.WebControls.DropDownList ddlCalling1;
		protected System.Web.UI.WebControls.TextBox txtTax1;
		protected System.Web.UI.WebControls.TextBox txtTaxRate1;
		protected System.Web.UI.WebControls.TextBox txtOpenBank1;
		protected System.Web.UI.WebControls.TextBox txtBankNumber1;
		protected System.Web.UI.WebControls.TextBox txtPerson1;
		protected System.Web.UI.WebControls.TextBox txtCompany1;
		protected System.Web.UI.WebControls.TextBox txtAddress2;
		protected System.Web.UI.WebControls.TextBox txtPostalcode2;
		protected System.Web.UI.WebControls.TextBox txtLinkman2;
		protected System.Web.UI.WebControls.TextBox txtPhone2;
		protected System.Web.UI.WebControls.TextBox txtFax2;
		protected System.Web.UI.WebControls.TextBox txtBP2;
		protected System.Web.UI.WebControls.TextBox txtHandset2;
		protected System.Web.UI.WebControls.TextBox txtEmail2;
		protected System.Web.UI.WebControls.TextBox txtArrival2;
		protected System.Web.UI.WebControls.DropDownList ddlDepot2;
		protected System.Web.UI.WebControls.DropDownList ddlCarry2;
		protected System.Web.UI.WebControls.TextBox txtAgio3;
		protected System.Web.UI.WebControls.TextBox txtCreditGrade3;
		protected System.Web.UI.WebControls.TextBox txtCreditFroehead3;
		protected System.Web.UI.WebControls.TextBox txtCreditTerm3;
		protected System.Web.UI.WebControls.DropDownList ddlMoneyIF3;
		protected System.Web.UI.WebControls.TextBox txtPayBalance3;
		protected System.Web.UI.WebControls.CheckBox chkTaxIncluded3;
		protected System.Web.UI.WebControls.DropDownList ddlOperation4;
		protected System.Web.UI.WebControls.DropDownList ddlCentCanal4;
		protected System.Web.UI.WebControls.TextBox txtFinallyData4;
		protected System.Web.UI.WebControls.TextBox txtFinallyMoney4;
		protected System.Web.UI.WebControls.TextBox txtFinallyPay4;
		protected System.Web.UI.WebControls.TextBox txtFinallyPayMoney4;
		protected System.Web.UI.WebControls.TextBox txtDevelop4;
		protected System.Web.UI.WebControls.TextBox txtStopDate4;
		protected System.Web.UI.WebControls.TextBox txtUse4;
		protected System.Web.UI.WebControls.RegularExpressionValidator revcoding;
		protected System.Web.UI.WebControls.RegularExpressionValidator revphone;
		protected System.Web.UI.WebControls.RegularExpressionValidator revfax;
		protected System.Web.UI.WebControls.RegularExpressionValidator revmail;
		protected System.Web.UI.WebControls.RegularExpressionValidator REVBP;
		protected System.Web.UI.WebControls.RegularExpressionValidator REVHandset;
		/// <summary>
		/// Receives its connection string in Page_Load on every request. Each batch of work opens
		/// it and closes it again.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1;

		//文本框及其列；数字列（空为 0）和日期列（空为 NULL）另列
		private string[] TextColumns = new string[]{"供应商编号","供应商名称","供应商简称","税号","开户银行","银行帐号","法人","总公司编码",
			"地址","邮政编码","联系人","电话","传真","呼机","手机","电子信箱","到货地址","信用等级","信用期限","使用频度"};
		/// <summary>
		/// Each column array is index-matched to the control list of the same kind: TextColumns[n]
		/// with TextBoxes()[n], NumberColumns[n] with NumberBoxes()[n], and so on. For example,
		/// NumberColumns[1] 折扣率 pairs with txtAgio3, so an entry added on one side must be added at
		/// the same position on the other.
		/// </summary>
		private string[] NumberColumns = new string[]{"税率","折扣率","信用额度","应付余额","最后交易金额","最后付款金额"};
		private string[] DateColumns = new string[]{"最后交易日期","最后付款日期","发展日期","停用日期"};
		/// <summary>
		/// ListColumns pairs with Lists(). Each list's value is the first column of its query, so
		/// 业务员 holds the employee number.
		/// </summary>
		private string[] ListColumns = new string[]{"分类编号","地区编号","行业编号","到货仓库","到货方式","付款条件","业务员","分管部门"};

		/// <summary>
		/// The control arrays are built by methods rather than stored in fields, because the
		/// control fields are still null when field initializers run. A new array is returned on
		/// each call.
		/// </summary>
		private TextBox[] TextBoxes()
		{
			return new TextBox[]{txtNumber1,txtName1,txtShort1,txtTax1,txtOpenBank1,txtBankNumber1,txtPerson1,txtCompany1,
				txtAddress2,txtPostalcode2,txtLinkman2,txtPhone2,txtFax2,txtBP2,txtHandset2,txtEmail2,txtArrival2,txtCreditGrade3,txtCreditTerm3,txtUse4};
		}
		private TextBox[] NumberBoxes()
		{
			return new TextBox[]{txtTaxRate1,txtAgio3,txtCreditFroehead3,txtPayBalance3,txtFinallyMoney4,txtFinallyPayMoney4};
		}
		private TextBox[] DateBoxes()
		{
			return new TextBox[]{txtFinallyData4,txtFinallyPay4,txtDevelop4,txtStopDate4};
		}
		private DropDownList[] Lists()
		{
			return new DropDownList[]{ddlKind1,ddlArea1,ddlCalling1,ddlDepot2,ddlCarry2,ddlMoneyIF3,ddlOperation4,ddlCentCanal4};
		}

		/// <summary>
		/// Any Add parameter counts regardless of its value, so ?Add=0 still means add. Without the
		/// parameter the page edits.
		/// </summary>
		private bool IsAdd
		{
			get { return Request.QueryString["Add"] != null; }
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			sqlConnection1.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			// Without a logged-in uid the request is redirected before any list or record is
			// loaded.
			if((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!this.Page.IsPostBack)
			{
				// All eight lists are filled on one open connection, and in edit mode ShowProvider
				// reuses that connection before it is closed. The lists must be filled first so
				// that ShowProvider's selections can find their items.
				sqlConnection1.Open();
				FillList(ddlKind1, "select 分类编号,分类名称 from 基础信息_供应商分类");
				FillList(ddlArea1, "select 分类编号,地区名称 from 基础信息_地区分类");
				FillList(ddlCalling1, "select 分类编号,分类名称 from 基础信息_行业分类");
				FillList(ddlDepot2, "select 仓库编号,仓库名称 from 仓储库存_仓库编号");
				FillList(ddlCarry2, "select 发运编号,发运名称 from 基础信息_发运方式");
				FillList(ddlMoneyIF3, "select 付款条件编号,付款条件名称 from 基础信息_付款条件");
				FillList(ddlOperation4, "select 员工编号,员工姓名 from 基础信息_员工编号");
				FillList(ddlCentCanal4, "select 部门编号,部门名称 from 基础信息_部门编号");
				if(IsAdd)
				{
					//增加：分类缺省为左侧树中选中的分类
					if(Session["MenuID"] != null && ddlKind1.Items.FindByValue(Session["MenuID"].ToString()) != null)
					{
						ddlKind1.SelectedValue = Session["MenuID"].ToString();
					}
				}
				else
				{
					// Only the first selected supplier is edited. Its number box is disabled so
					// the key shown cannot be changed here.
					ShowProvider(((string[])Session["DataGridSelection"])[0]);
					txtNumber1.Enabled = false;
				}
				sqlConnection1.Close();
			}
		}

		//列表项为“编号.名称”，值为编号；第一项为空（未指定）
		private void FillList(DropDownList ddl, string sql)
		{
			// The blank first item lets a field stay unspecified, which is saved as an empty
			// string. It is also what stays selected when a stored value matches no item.
			ddl.Items.Add(new ListItem("", ""));
			SqlCommand cmd = new SqlCommand(sql, sqlConnection1);
			SqlDataReader dr = cmd.ExecuteReader();
			while(dr.Read())
			{
				ddl.Items.Add(new ListItem(dr[0].ToString() + "." + dr[1].ToString(), dr[0].ToString()));
			}
			dr.Close();
		}

		private void ShowProvider(string sNumber)
		{
			// If no row matches, all controls keep their empty starting values.
			SqlCommand cmd = new SqlCommand("select * from 基础信息_供应商档案 where 供应商编号=@number", sqlConnection1);
			cmd.Parameters.Add(new SqlParameter("@number", sNumber));
			SqlDataReader dr = cmd.ExecuteReader();
			if(dr.Read())
			{
				TextBox[] boxes = TextBoxes();
				for(int n = 0; n < boxes.Length; n++)
					boxes[n].Text = dr[TextColumns[n]].ToString();
				// Number columns use ToString, so a NULL value shows as an empty box.
				boxes = NumberBoxes();
				for(int n = 0; n < boxes.Length; n++)
					boxes[n].Text = dr[NumberColumns[n]].ToString();
				// Dates are shown as yyyy-MM-dd and NULL as empty. The cast requires these columns
				// to hold dates.
				boxes = DateBoxes();
				for(int n = 0; n < boxes.Length; n++)
					boxes[n].Text = dr[DateColumns[n]] == DBNull.Value ? "" : ((DateTime)dr[DateColumns[n]]).ToString("yyyy-MM-dd");
				DropDownList[] lists = Lists();
				for(int n = 0; n < lists.Length; n++)
				{
					// A stored value is selected only if the list contains it; otherwise the blank
					// first item remains selected.
					if(lists[n].Items.FindByValue(dr[ListColumns[n]].ToString()) != null)
						lists[n].SelectedValue = dr[ListColumns[n]].ToString();
				}
				// A NULL 单价含税 leaves the box unchecked.
				chkTaxIncluded3.Checked = dr["单价含税"] != DBNull.Value && (bool)dr["单价含税"];
			}
			dr.Close();
		}

		#region Web 窗体设计器生成的代码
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Exit is handled before any check, so the dialog can close with incomplete input.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			// All three required fields are checked together and share one message.
			if(txtNumber1.Text == "" || txtName1.Text == "" || txtShort1.Text == "")
			{
				JSUtil.Alert(this,"供应商编号、供应商名称与供应商简称不能为空！");
				return;
			}
			ZenberiaDataBase hd = new ZenberiaDataBase();
			// validators and infos are paired by index. The first failing validator passes the
			// number at the same position to hd.Info for the alert text and stops the save.
			RegularExpressionValidator[] validators = new RegularExpressionValidator[]{revcoding, revphone, revfax, revmail, REVBP, REVHandset};
			int[] infos = new int[]{1051, 1052, 1053, 1054, 1055, 1056};
			for(int n = 0; n < validators.Length; n++)
			{
				validators[n].Validate();
				if(!validators[n].IsValid)
				{
					JSUtil.Alert(this,hd.Info(infos[n]));
					return;
				}
			}
			// Any other button passes the checks but saves nothing.
			if (sender.ToString()=="ToolbarButton - btnSave")
			{
				if(SaveProvider() == -1)
					return;
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

		/// <summary>
		/// Returns 0 on success. It returns -1, after alerting, for a duplicate number in add mode
		/// or a failed statement. It opens sqlConnection1 and closes it on every path.
		/// </summary>
		private int SaveProvider()
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();
			if(IsAdd)
			{
				cmd.CommandText = "select 供应商编号 from 基础信息_供应商档案 where 供应商编号=@number";
				cmd.Parameters.Add(new SqlParameter("@number", txtNumber1.Text));
				SqlDataReader dr = cmd.ExecuteReader();
				bool bExists = dr.Read();
				dr.Close();
				// The parameters are cleared so that only the @pN values built below, plus @key in
				// edit mode, go with the statement.
				cmd.Parameters.Clear();
				if(bExists)
				{
					sqlConnection1.Close();
					JSUtil.Alert(this,"该供应商编号已经存在，请输入其他编号！");
					return -1;
				}
			}
			//各列及其参数 @p0, @p1, ...
			System.Collections.ArrayList columns = new System.Collections.ArrayList();
			// Each AddValue call appends one column and a parameter named after that column's
			// position. Text values go exactly as typed.
			TextBox[] boxes = TextBoxes();
			for(int n = 0; n < boxes.Length; n++)
				AddValue(cmd, columns, TextColumns[n], boxes[n].Text);
			// Empty number boxes store '0' and empty date boxes store NULL. For example, an empty
			// txtFinallyPay4 writes NULL to 最后付款日期.
			boxes = NumberBoxes();
			for(int n = 0; n < boxes.Length; n++)
				AddValue(cmd, columns, NumberColumns[n], boxes[n].Text == "" ? "0" : boxes[n].Text);
			boxes = DateBoxes();
			for(int n = 0; n < boxes.Length; n++)
				AddValue(cmd, columns, DateColumns[n], boxes[n].Text == "" ? (object)DBNull.Value : boxes[n].Text);
			// A list with nothing selected, or with its blank item selected, stores an empty
			// string.
			DropDownList[] lists = Lists();
			for(int n = 0; n < lists.Length; n++)
				AddValue(cmd, columns, ListColumns[n], lists[n].SelectedItem == null ? "" : lists[n].SelectedItem.Value);
			// 单价含税 is always the last column and is sent as a boolean. That makes 39 columns in
			// all, bound to @p0 through @p38.
			AddValue(cmd, columns, "单价含税", chkTaxIncluded3.Checked);
			string sLog;
			if(IsAdd)
			{
				// Column names and parameter names are joined in the same order, e.g.
				// (供应商编号,供应商名称,...) values (@p0,@p1,...).
				string sNames = "", sValues = "";
				for(int n = 0; n < columns.Count; n++)
				{
					sNames += (n == 0 ? "" : ",") + columns[n];
					sValues += (n == 0 ? "" : ",") + "@p" + n;
				}
				cmd.CommandText = "insert into 基础信息_供应商档案 (" + sNames + ") values (" + sValues + ")";
				sLog = "增加供应商档案成功！";
			}
			else
			{
				// The update sets every column, 供应商编号 included, e.g. 供应商编号=@p0,供应商名称=@p1. The row
				// is found through @key, which is the number taken from the session rather than
				// from the text box.
				string sSet = "";
				for(int n = 0; n < columns.Count; n++)
					sSet += (n == 0 ? "" : ",") + columns[n] + "=@p" + n;
				cmd.CommandText = "update 基础信息_供应商档案 set " + sSet + " where 供应商编号=@key";
				cmd.Parameters.Add(new SqlParameter("@key", ((string[])Session["DataGridSelection"])[0]));
				sLog = "更新供应商档案成功！";
			}
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新记录出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return -1;
			}
			// The log lookup uses the number in txtNumber1, which in edit mode is the disabled box
			// filled by ShowProvider. If no row matches, nothing is logged and 0 is still
			// returned.
			cmd.CommandText = "select 自动编号 from 基础信息_供应商档案 where 供应商编号=@number";
			cmd.Parameters.Clear();
			cmd.Parameters.Add(new SqlParameter("@number", txtNumber1.Text));
			SqlDataReader reader = cmd.ExecuteReader();
			if(reader.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 18, reader[0].ToString(), sLog);
			}
			reader.Close();
			sqlConnection1.Close();
			return 0;
		}

		private void AddValue(SqlCommand cmd, System.Collections.ArrayList columns, string sColumn, object oValue)
		{
			cmd.Parameters.Add(new SqlParameter("@p" + columns.Count, oValue));
			columns.Add(sColumn);
		}
	}
}
