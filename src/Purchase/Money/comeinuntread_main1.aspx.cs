/*
 * Code-behind for a page that shows and edits one document: it loads the document through a stored
 * procedure into eight text boxes, a check box and an invoice-type drop-down, lets the user change
 * payment, currency, rate and invoice type, and writes those four back with an UPDATE. Page_Load
 * first loads or clears the fields from the leftkey query value. It then applies selections passed
 * in session, validates currency and payment when the query string asks, and finally acts on the
 * Session "Event" command. Edit and save hand off to the frame named frame_main2 by setting the
 * next Session "Event" value and submitting that frame's form from client script. All database
 * calls share one connection, which each call opens and closes.
 */
namespace brametra.Purchase.Money
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class comeinuntread_main1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtInvoice;
		protected System.Web.UI.WebControls.TextBox txtPayment;
		protected System.Web.UI.WebControls.TextBox txtProviderShort;
		protected System.Web.UI.WebControls.TextBox txtRate;
		protected System.Web.UI.WebControls.TextBox txtCheck_AcceptDate;
		protected System.Web.UI.WebControls.TextBox txtProvider;
		protected System.Web.UI.WebControls.TextBox txtCurrency;
		protected System.Web.UI.WebControls.TextBox txtCheck_AcceptNum;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;

		/// <summary>
		/// Shared by every query method here; each opens it and closes it before returning, so one
		/// call must finish before the next starts, since opening a connection that is already open
		/// throws.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Sets Enabled to false on the eight boxes named in Box and on CheckBox1, making the whole
		/// form read-only.
		/// </summary>
		private void EnableAll()
		{
			for (int i=0;i<8;i++)
			{
				((TextBox) Page.FindControl(((Box) i).ToString())).Enabled = false;
			}
			CheckBox1.Enabled = false;
		}

		/// <summary>
		/// Clears the form: it becomes read-only, all eight boxes are emptied and the invoice
		/// drop-down is hidden; Page_Load uses it when leftkey is empty or shownoneinmain1 is set.
		/// </summary>
		private void SetNone()
		{
			EnableAll();
			for (int i=0;i<8;i++)
			{
				((TextBox) Page.FindControl(((Box) i).ToString())).Text = "";
			}
			DropDownList1.Visible = false;
		}

		/// <summary>
		/// After disabling everything, only Box indices 2 to 5 are enabled again, that is payment,
		/// currency, rate and invoice; document number, date and the two provider boxes stay
		/// read-only.
		/// </summary>
		private void EditState()
		{
			EnableAll();
			for (int i=0;i<8;i++)
			{
				if (i == 2 || i == 3 || i == 4 || i == 5)
					((TextBox) Page.FindControl(((Box) i).ToString())).Enabled = true;
			}
		}

		/// <summary>
		/// Each member's name is the ID of a text box, found through FindControl, and its value is
		/// the column position in the row read by Observer, so renaming or renumbering a member
		/// breaks both the lookup and the column mapping.
		/// </summary>
		private enum Box
		{
			txtCheck_AcceptNum = 0,
			txtCheck_AcceptDate = 1,
			txtPayment = 2,
			txtCurrency = 3,
			txtRate = 4,
			txtInvoice = 5,
			txtProvider = 6,
			txtProviderShort = 7,
		}

		/// <summary>
		/// Loads the document whose number is strs1, sent as char(9), and fills the form from the
		/// first row returned; if no row comes back, the fields keep their current contents.
		/// </summary>
		private void Observer(string strs1)
		{
			EnableAll();
			SqlCommand myselectCommand = new SqlCommand("CG_comeinuntread_main1_show", sqlConnection1);
			myselectCommand.CommandType = CommandType.StoredProcedure;

			myselectCommand.Parameters.Add("@docno", System.Data.SqlDbType.Char,9);
			myselectCommand.Parameters["@docno"].Value = strs1;

			myselectCommand.Connection.Open();

			SqlDataReader mysqlreader;
			mysqlreader = myselectCommand.ExecuteReader();

			if (mysqlreader.Read())
			{
				// Columns 0 to 7 go to the box with the same Box index, except column 5, which
				// holds an invoice code; column 8 sets the check box.
				for (int i=0;i<9;i++)
				{
					if (i == 8)
					{
						// Checked only when column 8 is exactly CP; the value is not trimmed, so
						// any padding leaves the box unchecked.
						if (mysqlreader[i].ToString().Equals("CP"))
							this.CheckBox1.Checked = true;
						else
							this.CheckBox1.Checked = false;
					}
					else if (i == 5)
					{
						// Codes 2, 3 and 4 map to drop-down indexes 0, 1 and 2, the inverse of
						// SelectedIndex + 2 in EditTable; any other code shows index 0, so saving
						// it later writes 2.
						switch (mysqlreader[i].ToString().Trim())
						{
							case "2":
								DropDownList1.SelectedIndex = 0;
								break;
							case "3":
								DropDownList1.SelectedIndex = 1;
								break;
							case "4":
								DropDownList1.SelectedIndex = 2;
								break;
							default:
								DropDownList1.SelectedIndex = 0;
								break;
						}
						// The box shows the item text, not the code, and the drop-down stays
						// hidden until Edit shows it.
						this.txtInvoice.Text = this.DropDownList1.SelectedItem.Text.ToString();
						DropDownList1.Visible = false;
					}
					else
						((TextBox) Page.FindControl(((Box) i).ToString())).Text = mysqlreader[i].ToString();
				}
			}
			mysqlreader.Close();
			myselectCommand.Connection.Close();
		}
		/// <summary>
		/// Wires client-side handlers to the currency, rate and payment boxes; the browser calls
		/// the named script functions on double-click, focus and blur.
		/// </summary>
		private void myStatement()
		{
			((TextBox) Page.FindControl("txtCurrency")).Attributes.Add("OnDblClick","txtCurrencyDblClick()");
			((TextBox) Page.FindControl("txtCurrency")).Attributes.Add("OnBlur","txtCurrencyOnBlur()");

			((TextBox) Page.FindControl("txtRate")).Attributes.Add("OnFocus","txtRateOnFocus()");
			((TextBox) Page.FindControl("txtRate")).Attributes.Add("OnBlur","txtRateOnBlur()");

			((TextBox) Page.FindControl("txtPayment")).Attributes.Add("OnDblClick","txtPaymentDblClick()");
			((TextBox) Page.FindControl("txtPayment")).Attributes.Add("OnBlur","txtPaymentOnBlur()");
		}

		/// <summary>
		/// True when a row names strs1 as a currency flagged Y as the local currency; such a
		/// currency gets a rate of 1 in myEvent.
		/// </summary>
		private bool IsNational(string strs1)
		{
			bool returnValue = false;

			System.Data.SqlClient.SqlConnection myConn = this.sqlConnection1;
			System.Data.SqlClient.SqlCommand myselectCommand;
			System.Data.SqlClient.SqlDataReader myreader;
			myselectCommand = new System.Data.SqlClient.SqlCommand();
			myselectCommand.Connection = myConn;
			myselectCommand.CommandText = "select * from 基础信息_货币种类 where 是否本币='Y' and 货币名称=@currency";
			myselectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@currency", strs1));
			myConn.Open();
			myreader = myselectCommand.ExecuteReader();
			if (myreader.Read())
				returnValue = true;
			myreader.Close();
			myConn.Close();

			return returnValue;
		}

		private string ExchangeRate(string strs1)
		{
			string returnValue = "";

			System.Data.SqlClient.SqlConnection myConn = this.sqlConnection1;
			System.Data.SqlClient.SqlCommand myselectCommand;
			System.Data.SqlClient.SqlDataReader myreader;
			myselectCommand = new System.Data.SqlClient.SqlCommand();
			myselectCommand.Connection = myConn;
			// The query takes the selling rate for the currency dated today. It can also take a
			// row dated 20991231 when that row is not itself today; today's row comes first. Only
			// the first row read is used, and an empty string is returned if none match.
			myselectCommand.CommandText = string.Format("select 卖出汇率 from 基础信息_日期汇率 where ( ( datediff ( day , 汇率日期 , '{0}' ) =0 ) or ( convert ( char ( 08 ) , 汇率日期 , 112 ) ='20991231' ) and ( datediff ( day , 汇率日期 , '{1}' ) <> 0 ) ) and ( 外币名称 =@currency ) order by 汇率日期",System.DateTime.Now.ToString(),System.DateTime.Now.ToString());
			myselectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@currency", strs1));
			myConn.Open();
			myreader = myselectCommand.ExecuteReader();
			if (myreader.Read())
				returnValue = myreader[0].ToString().Trim();
			myreader.Close();
			myConn.Close();

			return returnValue;
		}

		/// <summary>
		/// Applies values placed in session by other pages, clearing each key after use so it is
		/// applied only once, then validates the currency or payment box when the query string
		/// carries haveCurrency=true or havePayment=true.
		/// </summary>
		private void myEvent()
		{
			// Both currency keys must be set; only mySelectedMoney is used, but both are cleared.
			// A local currency gets rate 1, any other the rate from ExchangeRate, which is empty
			// when no rate row matches.
			if (Session["mySelectedMoney"] != null && Session["mySelectedMoneyName"] != null)
			{
				txtCurrency.Text = Session["mySelectedMoney"].ToString().Trim();
				Session["mySelectedMoney"] = null;
				Session["mySelectedMoneyName"] = null;
				if (IsNational(txtCurrency.Text.ToString().Trim()).Equals(true))
					txtRate.Text = "1";
				else
					txtRate.Text = ExchangeRate(txtCurrency.Text.ToString().Trim());
			}

			if (Session["mySelectedPayment"] != null)
			{
				txtPayment.Text = Session["mySelectedPayment"].ToString().Trim();
				Session["mySelectedPayment"] = null;
			}


			// Runs after the session values above, so it checks the currency just applied. An
			// unknown currency leaves the rate untouched and focuses the box; a known one sets the
			// rate as above.
			if (Request.QueryString["haveCurrency"] != null && Request.QueryString["haveCurrency"].ToString().CompareTo("true") == 0)
			{
				if (HaveCurrency(txtCurrency.Text.ToString().Trim()).Equals(false))
				{
					JSUtil.Alert(this, "无此币别的资料, 请先检查！");
					string str1 = "<script language=javascript>";
					str1 += "if(document.all.txtCurrency.disabled==false) {document.all.txtCurrency.focus();document.all.txtCurrency.select();}";
					str1 += "</script>";
					// Appending the current time gives the startup script a key unlikely to clash
					// with one already registered, since a second registration under the same key
					// is ignored.
					RegisterStartupScript("focustxtCurrency1" + System.DateTime.Now.ToString(),str1);
				}
				else if (IsNational(txtCurrency.Text.ToString().Trim()).Equals(true))
				{
					txtRate.Text = "1";
				}
				else
					txtRate.Text = ExchangeRate(txtCurrency.Text.ToString().Trim());
			}

			if (Request.QueryString["havePayment"] != null && Request.QueryString["havePayment"].ToString().CompareTo("true") == 0)
			{
				if (HavePayment(txtPayment.Text.ToString().Trim()).Equals(false))
				{
					JSUtil.Alert(this, "无此付款条件的资料, 请先检查！");
					string str1 = "<script language=javascript>";
					str1 += "if(document.all.txtPayment.disabled==false) {document.all.txtPayment.focus();document.all.txtPayment.select();}";
					str1 += "</script>";
					RegisterStartupScript("focustxtPayment1" + System.DateTime.Now.ToString(),str1);
				}
			}

		}

		/// <summary>
		/// True when any currency row has the name strs1, whether local or not.
		/// </summary>
		private bool HaveCurrency(string strs1)
		{
			bool returnValue = false;

			System.Data.SqlClient.SqlConnection myConn = this.sqlConnection1;
			System.Data.SqlClient.SqlCommand myselectCommand;
			System.Data.SqlClient.SqlDataReader myreader;
			myselectCommand = new System.Data.SqlClient.SqlCommand();
			myselectCommand.Connection = myConn;
			myselectCommand.CommandText = "select * from 基础信息_货币种类 where 货币名称=@currency";
			myselectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@currency", strs1));
			myConn.Open();
			myreader = myselectCommand.ExecuteReader();
			if (myreader.Read())
				returnValue = true;
			myreader.Close();
			myConn.Close();

			return returnValue;
		}

		/// <summary>
		/// True when a payment-terms row has the code strs1.
		/// </summary>
		private bool HavePayment(string strs1)
		{
			bool returnValue = false;

			System.Data.SqlClient.SqlConnection myConn = this.sqlConnection1;
			System.Data.SqlClient.SqlCommand myselectCommand;
			System.Data.SqlClient.SqlDataReader myreader;
			myselectCommand = new System.Data.SqlClient.SqlCommand();
			myselectCommand.Connection = myConn;
			myselectCommand.CommandText = "select * from 基础信息_付款条件 where 付款条件编号=@payment";
			myselectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@payment", strs1));
			myConn.Open();
			myreader = myselectCommand.ExecuteReader();
			if (myreader.Read())
				returnValue = true;
			myreader.Close();
			myConn.Close();

			return returnValue;
		}

		/// <summary>
		/// Runs the command left in Session "Event"; each handled value is cleared first so it is
		/// not run again on the next load.
		/// </summary>
		private void EventDealWith()
		{
			if (Session["Event"] != null)
			{
				string myOperator;
				myOperator = Session["Event"].ToString();
				switch (myOperator)
				{
					// Edit shows the drop-down and opens the four editable boxes, then leaves
					// EditMain2 for frame_main2 and submits that frame's form so it acts on it.
					case "Edit":
						Session["Event"] = null;
						DropDownList1.Visible = true;
						EditState();
						Session.Add("Event","EditMain2");
						JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main2\"].comeinuntread_main2.action=\"comeinuntread_main2.aspx\";");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main2\"].comeinuntread_main2");
						break;
					case "SaveTable_1":
						Session["Event"] = null;
						// The chosen invoice text is copied into its box before saving, so the box
						// shows the new choice whatever the result.
						this.txtInvoice.Text = this.DropDownList1.SelectedItem.Text.ToString();
						DropDownList1.Visible = false;
						bool MainTableFlag;
						MainTableFlag = true;
						// Only after this update succeeds are SaveTable_2 and the document number
						// in myNUM handed to frame_main2 and the form locked again; on failure the
						// alert from EditTable is shown and the controls are left as they are.
						if (EditTable().Equals(true))
						{
							Session.Add("Event","SaveTable_2");
							Session.Add("myNUM",txtCheck_AcceptNum.Text.ToString().Trim());
							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main2\"].comeinuntread_main2.action=\"comeinuntread_main2.aspx\";");
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main2\"].comeinuntread_main2");
						}
						else
							MainTableFlag = false;
						if (MainTableFlag)
							EnableAll();
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Writes payment, currency, rate and invoice code back for the current document number,
		/// limited to rows with business code 6303, and returns whether the update ran without an
		/// exception.
		/// </summary>
		private bool EditTable()
		{
			string payment = txtPayment.Text.ToString().Trim();
			string currency = txtCurrency.Text.ToString().Trim();
			string rateText = txtRate.Text.ToString().Trim();
			object rate = rateText;
			// An empty rate is stored as NULL rather than as an empty string.
			if (rateText == "")
				rate = DBNull.Value;
			// Drop-down index 0, 1 or 2 saves invoice code 2, 3 or 4; for example index 1 writes
			// 3, which Observer maps back to index 1.
			int invoiceCode = DropDownList1.SelectedIndex + 2;
			string myNum = txtCheck_AcceptNum.Text.ToString().Trim();
			System.Data.SqlClient.SqlConnection myConn = this.sqlConnection1;
			System.Data.SqlClient.SqlCommand myselectCommand;
			myselectCommand = new System.Data.SqlClient.SqlCommand();
			myselectCommand.Connection = myConn;
			myselectCommand.CommandText = "UPDATE 仓储库存_调整子表 SET 付款条件 = @payment, 货币名称 = @currency, 汇率 = @rate, 发票联式 = @invoice WHERE (仓储库存_调整子表.业务编号 = '6303') AND (单据编号 = @docno)";
			myselectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@payment", payment));
			myselectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@currency", currency));
			myselectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@rate", rate));
			myselectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@invoice", invoiceCode.ToString()));
			myselectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@docno", myNum));
			// Open is outside the try, so only a failure of the update itself is caught and
			// reported, with its message added to the alert.
			myConn.Open();
			try
			{	myselectCommand.ExecuteNonQuery();	}
			catch (System.Exception exception)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + exception.Message);
				myConn.Close();
				return false;
			}
			myConn.Close();

			return true;
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// On a first request the form starts read-only with the drop-down hidden; later
			// requests keep the controls' state from the previous one.
			if (!IsPostBack)
			{
				EnableAll();
				DropDownList1.Visible = false;
			}

			// leftkey selects the document: an empty value clears the form, and any other value
			// loads that document through Observer.
			if (Request.QueryString["leftkey"] != null)
			{
				if (Request.QueryString["leftkey"].ToString().Trim() == "")
					SetNone();
				else
					Observer(Request.QueryString["leftkey"].ToString().Trim());
			}

			// This key is read but not cleared here, so every load while it is set clears the
			// form, drops any pending Event so EventDealWith does nothing, and resubmits
			// frame_main2.
			if (Session["shownoneinmain1"] != null)
			{
				Session["Event"] = null;
				SetNone();
				JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main2\"].comeinuntread_main2.action=\"comeinuntread_main2.aspx\";");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main2\"].comeinuntread_main2");
			}
			
			// Session selections and validation run before the Event command, so a save in the
			// same request writes the values just applied.
			myEvent();
			EventDealWith();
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
			this.Init += new System.EventHandler(this.comeinuntread_main1_Init);
		}
		#endregion

		/// <summary>
		/// Runs on every request, postbacks included, so myStatement's attributes are added again
		/// each time; attributes added during Init are not kept in view state.
		/// </summary>
		private void comeinuntread_main1_Init(object sender, System.EventArgs e)
		{
			myStatement();
		}
	}
}
