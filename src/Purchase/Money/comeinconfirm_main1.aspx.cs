/*
 * Upper detail frame of the confirmation screen: it shows one record's header fields, loaded by
 * document number through CG_comeinconfirm_main1_show, and lets payment terms, currency, rate and
 * invoice type be edited and saved. Each request is driven by the query string leftkey and by the
 * shared Session "Event". Here "Event" moves through "Edit" and "SaveTable_1" and is handed on as
 * "EditMain2" or "SaveTable_2" to the comeinconfirm_main2 frame, whose form is resubmitted at each
 * step. Values picked in lookup windows come back through Session keys that myEvent applies once
 * and clears. Every query opens and closes the single page connection itself.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Purchase.Money
{
	/// <summary>
	/// comeinconfirm_main1 的摘要说明。
	/// </summary>
	public class comeinconfirm_main1 : System.Web.UI.Page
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
		/// The enum order maps an index to a text box ID, so ((Box)i).ToString() gives the name
		/// FindControl looks up. Observer relies on the same order for reader columns 0 to 7,
		/// except that column 5 goes through the drop-down.
		/// </summary>
		private enum Box:int{txtCheck_AcceptNum,txtCheck_AcceptDate,txtPayment,txtCurrency,txtRate,txtInvoice,txtProvider,txtProviderShort};
		
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


        //置每个TEXTBOX无效
		void EnableAll()
		{
			// Each of the eight boxes is found by its Box name and disabled, and the check box is
			// disabled as well, leaving the frame read-only.
			for(int iRow=0;iRow<8;iRow++)
			{
				((System.Web.UI.WebControls.TextBox)this.Page.FindControl(((Box)iRow).ToString())).Enabled = false;
			}
			CheckBox1.Enabled = false;
		}

		//将每个TEXTBOX设为空，下拉列表不显示
		void SetNone()
		{
			// Clears and locks all eight boxes and hides the drop-down. It runs for an empty
			// leftkey or when shownoneinmain1 is set. The check box keeps its checked state.
			EnableAll();
			for(int iRow=0;iRow<8;iRow++)
			{
				((System.Web.UI.WebControls.TextBox)this.Page.FindControl(((Box)iRow).ToString())).Text = "";
			}
			DropDownList1.Visible = false;
		}

		void EditState()
		{
			EnableAll();
			// Indexes 2 to 5 are txtPayment, txtCurrency, txtRate and txtInvoice, the only fields
			// an edit unlocks. The number, date and provider fields stay locked.
			for(int iRow=2;iRow<6;iRow++)
			{
				((System.Web.UI.WebControls.TextBox)this.Page.FindControl(((Box)iRow).ToString())).Enabled = true;
			}
		}

		/// <summary>
		/// Reads nine columns from the first row only. If no row matches, the boxes keep whatever
		/// text they already had.
		/// </summary>
		void Observer(string strs1)
		{
			EnableAll();
			SqlDataReader sqlDr;
			SqlCommand sqlCmd = new SqlCommand("CG_comeinconfirm_main1_show",sqlConnection1);
			sqlCmd.CommandType = CommandType.StoredProcedure;
			sqlCmd.Parameters.Add("@docno",SqlDbType.NVarChar,9);
			sqlCmd.Parameters["@docno"].Value = strs1;
			sqlCmd.Connection.Open();
			sqlDr = sqlCmd.ExecuteReader();
			if(sqlDr.Read())
			{
				for(int iCol=0;iCol<9;iCol++)
				{
					// Column 8 is a status code, and only the exact value "CP" ticks the check
					// box.
					if(iCol == 8)
					{
						if(sqlDr[iCol].ToString().Equals("CP"))
						{
							CheckBox1.Checked = true;
						}
						else
						{
							CheckBox1.Checked = false;
						}
					}
					else if(iCol == 5)
					{
						// Invoice codes 2, 3 and 4 map to drop-down positions 0, 1 and 2, and any
						// other value falls back to 0. EditTable reverses this by adding 2 to
						// SelectedIndex, so code 4 shows item 2 and saves back as "4", while an
						// unknown code saves as "2".
						switch(sqlDr[iCol].ToString().Trim())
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
						// The box shows the chosen item's text, and the drop-down stays hidden
						// until an edit begins.
						txtInvoice.Text = DropDownList1.SelectedItem.Text.ToString();
						DropDownList1.Visible = false;
					}
					else
					{
						((System.Web.UI.WebControls.TextBox)this.Page.FindControl(((Box)iCol).ToString())).Text = sqlDr[iCol].ToString();
					}
				}
			}
			sqlDr.Close();	
			sqlCmd.Connection.Close();
		}

		void myStatement()
		{
			// The attributes are added in Init on every request, so the client-side handlers are
			// always rendered with these boxes.
			txtCurrency.Attributes.Add("OnDblClick","txtCurrencyDblClick()");
			txtCurrency.Attributes.Add("OnBlur","txtCurrencyOnBlur()");
			
			txtRate.Attributes.Add("OnFocus","txtRateOnFocus()");
			txtRate.Attributes.Add("OnBlur","txtRateOnBlur()");

			txtPayment.Attributes.Add("OnDblClick","txtPaymentDblClick()");
			txtPayment.Attributes.Add("OnBlur","txtPaymentOnBlur()");
		}

		//判断是否本币
		bool IsNational(string strs1)
		{
			// Returns true when any currency row with this name has 是否本币 set to 'Y'. When no row
			// matches, it returns false.
			bool result = false;
			SqlDataReader sqlDr;
		
			SqlCommand sqlCmd =new SqlCommand();
			sqlCmd.Connection = sqlConnection1;
			sqlCmd.CommandText = "select * from 基础信息_货币种类 where 是否本币='Y' and 货币名称=@currency";
			sqlCmd.Parameters.Add("@currency",SqlDbType.NVarChar).Value = strs1;
			sqlConnection1.Open();
			sqlDr = sqlCmd.ExecuteReader();
			if(sqlDr.Read())
			{
				result = true;
			}
			sqlDr.Close();
			sqlConnection1.Close();
			return result;
		}

		string ExchangeRate(string strs1)
		{
			string str_ExchangeRate = "";
			SqlDataReader sqlDr;
			
			SqlCommand sqlCmd =new SqlCommand();
			sqlCmd.Connection = sqlConnection1;
			// Returns the 卖出汇率 of the first matching row ordered by 汇率日期, or an empty string when
			// none matches. Both date parameters carry DateTime.Now as text in the server's
			// current culture format.
			sqlCmd.CommandText = "select 卖出汇率 from 基础信息_日期汇率 where ( ( datediff ( day , 汇率日期 , @date1 ) =0 ) or ( convert ( char ( 08 ) , 汇率日期 , 112 ) ='20991231' ) and ( datediff ( day , 汇率日期 , @date2 ) <> 0 ) ) and ( 外币名称 =@currency ) order by 汇率日期";
			sqlCmd.Parameters.Add("@date1",SqlDbType.NVarChar).Value = System.DateTime.Now.ToString();
			sqlCmd.Parameters.Add("@date2",SqlDbType.NVarChar).Value = System.DateTime.Now.ToString();
			sqlCmd.Parameters.Add("@currency",SqlDbType.NVarChar).Value = strs1;

			sqlConnection1.Open();
			sqlDr = sqlCmd.ExecuteReader();
			if(sqlDr.Read())
			{
				str_ExchangeRate = sqlDr[0].ToString().Trim();
			}
			sqlDr.Close();
			sqlConnection1.Close();
			return str_ExchangeRate;
		}

		void myEvent()
		{
			// A currency picked in the lookup window arrives through two Session keys, and both
			// are cleared so the pick applies once. The rate then becomes "1" for the home
			// currency or is looked up otherwise.
			if(Session["mySelectedMoney"] != null && Session["mySelectedMoneyName"] != null)
			{
				txtCurrency.Text = Session["mySelectedMoney"].ToString().Trim();
				Session["mySelectedMoney"] = null;
				Session["mySelectedMoneyName"] = null;
				if(IsNational(txtCurrency.Text.ToString().Trim())==true)
				{
					txtRate.Text = "1";
				}
				else
				{
					txtRate.Text = ExchangeRate(txtCurrency.Text.ToString().Trim());
				}
			}

			if(Session["mySelectedPayment"] != null)
			{
				txtPayment.Text = Session["mySelectedPayment"].ToString().Trim();
				Session["mySelectedPayment"] = null;
			}

			// haveCurrency=true in the query string asks for the typed currency to be validated.
			// An unknown currency raises an alert and refocuses the box if it is enabled. A known
			// one refreshes the rate as above.
			if(Request.QueryString["haveCurrency"] != null && Request.QueryString["haveCurrency"].ToString().CompareTo("true") == 0)
			{
				if(HaveCurrency(txtCurrency.Text.ToString().Trim()) == false)
				{
					JSUtil.Alert(this, "无此币别的资料, 请先检查！" );
					string str_script;
					str_script = "<script language=javascript>";
					str_script += "if(document.all.txtCurrency.disabled==false) {document.all.txtCurrency.focus();document.all.txtCurrency.select();}";
					str_script += "</script>";
					// The current time is added to the key so each registration is distinct and is
					// not ignored as a repeat of an earlier key.
					RegisterStartupScript("focustxtCurrency1" + DateTime.Now.ToString(), str_script );
				}
				else
				{
					if(IsNational(txtCurrency.Text.ToString().Trim())==true)
					{
						txtRate.Text = "1";
					}
					else
					{
						txtRate.Text = ExchangeRate(txtCurrency.Text.ToString().Trim());
					}
				}
			}

			// Payment terms are only checked for existence, and nothing else on the page depends
			// on the result.
			if(Request.QueryString["havePayment"] != null && Request.QueryString["havePayment"].ToString().CompareTo("true") == 0)
			{
				if(HavePayment(txtPayment.Text.ToString().Trim())==false)
				{
					JSUtil.Alert(this, "无此付款条件的资料, 请先检查！" );
					string str_script;
					str_script = "<script language=javascript>";
					str_script += "if(document.all.txtPayment.disabled==false) {document.all.txtPayment.focus();document.all.txtPayment.select();}";
					str_script += "</script>";
					RegisterStartupScript("focustxtPayment1" + DateTime.Now.ToString(), str_script );
				}
			}
		}

		//是否有此币种
		bool HaveCurrency(string strs1)
		{
			bool result = false;
			SqlDataReader sqlDr;
			SqlCommand sqlCmd =new SqlCommand();
			sqlCmd.Connection = sqlConnection1;
			sqlCmd.CommandText = "select * from 基础信息_货币种类 where 货币名称=@currency";
			sqlCmd.Parameters.Add("@currency",SqlDbType.NVarChar).Value = strs1;
			sqlConnection1.Open();
			sqlDr = sqlCmd.ExecuteReader();
			if(sqlDr.Read())
			{
				result = true;
			}
			sqlDr.Close();
			sqlConnection1.Close();
			return result;
		}

		bool HavePayment(string strs1)
		{
			bool result = false;
			SqlDataReader sqlDr;
			SqlCommand sqlCmd =new SqlCommand();
			sqlCmd.Connection = sqlConnection1;
			sqlCmd.CommandText = "select * from 基础信息_付款条件 where 付款条件编号=@payment";
			sqlCmd.Parameters.Add("@payment",SqlDbType.NVarChar).Value = strs1;
			sqlConnection1.Open();
			sqlDr = sqlCmd.ExecuteReader();
			if(sqlDr.Read())
			{
				result = true;
			}
			sqlDr.Close();
			sqlConnection1.Close();
			return result;
		}

		/// <summary>
		/// Handles the step of the shared event that belongs to this frame. The event is cleared
		/// first so that a reload does not repeat it.
		/// </summary>
		void EventDealWith()
		{
			if(Session["Event"] != null)
			{ 
				switch(Session["Event"].ToString())
				{
					// Edit unlocks the editable boxes, shows the drop-down and passes "EditMain2"
					// on so the lower frame enters its edit state too.
					case "Edit":
						Session["Event"] = null;
						DropDownList1.Visible = true;
						EditState();
						Session.Add("Event","EditMain2");
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main2\"].comeinconfirm_main2.action=\"comeinconfirm_main2.aspx\";");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].comeinconfirm_main2");
						break;

					// The document number goes to the lower frame in myNUM only when the update
					// succeeds. A failed save skips EnableAll and does not notify the lower frame.
					case "SaveTable_1":
						Session["Event"] = null;
						txtInvoice.Text = DropDownList1.SelectedItem.Text.ToString();
						DropDownList1.Visible = false;
						bool b_result = true;
						if(EditTable()==true)
						{
							Session.Add("Event","SaveTable_2");
							Session.Add("myNUM",txtCheck_AcceptNum.Text.ToString().Trim());
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main2\"].comeinconfirm_main2.action=\"comeinconfirm_main2.aspx\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].comeinconfirm_main2");
						}
						else
						{
							b_result = false;
						}
						if(b_result == true)
						{
							EnableAll();
						}
						break;
				}
			}
		}

		/// <summary>
		/// Updates rows of 仓储库存_调整子表 with business code '6301' and this document number. An empty
		/// rate becomes the marker "NULL" and is sent as DBNull. The invoice code is SelectedIndex
		/// + 2, so index 1 is saved as "3". Errors are shown in an alert and reported as false, and
		/// the connection is closed on both paths.
		/// </summary>
		bool EditTable()
		{
			string str_payment = txtPayment.Text.ToString().Trim();
			string str_curencyname = txtCurrency.Text.ToString().Trim();
			string str_rate = txtRate.Text.ToString().Trim();
			if(str_rate == "")
			{
				str_rate = "NULL";
			}
			int iInvoice = DropDownList1.SelectedIndex + 2;
			string str_checkAcceptNum = this.txtCheck_AcceptNum.Text.ToString().Trim();

			SqlCommand sqlCmd00 = new SqlCommand();
			sqlCmd00.Connection = sqlConnection1;
			sqlCmd00.CommandText = "UPDATE 仓储库存_调整子表 SET 付款条件 = @payment, 货币名称 = @currency, 汇率 = @rate, 发票联式 = @invoice WHERE (仓储库存_调整子表.业务编号 = '6301') AND (单据编号 = @docno)";
			sqlCmd00.Parameters.Add("@payment",SqlDbType.NVarChar).Value = str_payment;
			sqlCmd00.Parameters.Add("@currency",SqlDbType.NVarChar).Value = str_curencyname;
			if(str_rate == "NULL")
			{
				sqlCmd00.Parameters.Add("@rate",SqlDbType.NVarChar).Value = DBNull.Value;
			}
			else
			{
				sqlCmd00.Parameters.Add("@rate",SqlDbType.NVarChar).Value = str_rate;
			}
			sqlCmd00.Parameters.Add("@invoice",SqlDbType.NVarChar).Value = iInvoice.ToString();
			sqlCmd00.Parameters.Add("@docno",SqlDbType.NVarChar).Value = str_checkAcceptNum;
			sqlConnection1.Open();
			try
			{
				sqlCmd00.ExecuteNonQuery();
			}
			catch (System.Exception ex)
			{
				JSUtil.Alert(this,  "更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return false;
			}
			
			sqlConnection1.Close();	
			return true;


		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// On the first request every field starts locked and the drop-down hidden.
			if(!IsPostBack)
			{
				EnableAll();
				DropDownList1.Visible = false;
			}
			// leftkey comes from the left list's row selection. An empty value clears the frame;
			// otherwise the record is loaded.
			if(this.Request.QueryString["leftkey"] != null)
			{
				if(this.Request.QueryString["leftkey"].ToString().Trim() == "")
				{
					SetNone();
				}
				else
				{
					Observer(this.Request.QueryString["leftkey"].ToString().Trim());
				}
			}
			
			// While Session holds shownoneinmain1, each load drops any pending event, empties this
			// frame and resubmits the lower frame without a leftkey.
			if(this.Session["shownoneinmain1"] != null)
			{
				this.Session["Event"] = null;
				SetNone();
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main2\"].comeinconfirm_main2.action=\"comeinconfirm_main2.aspx\";");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].comeinconfirm_main2");
			}

			// Lookup results and validation run before the event step, so a save uses the
			// currency, rate and payment just applied.
			myEvent();
			EventDealWith();
		}


		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// 必需的 ASP.NET Web 窗体设计器支持。这个方法的内容
			// 不能用代码编辑器修改。
			//
			this.InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.comeinconfirm_main1_Init);
		}
		#endregion

		/// <summary>
		/// Runs before Page_Load and only attaches the client-side box attributes.
		/// </summary>
		private void comeinconfirm_main1_Init(object sender, System.EventArgs e)
		{
			myStatement();
		}
	}
}
