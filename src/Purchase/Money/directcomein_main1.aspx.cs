/*
 * Shows and edits the header of one document in a page that works alongside a second frame,
 * "frame_main2", which this page submits by script. On each load, Page_Load locks the input boxes,
 * fills them from a stored procedure when a "leftkey" query value is given, or clears them, then
 * applies currency and payment values passed through Session and runs the Session["Event"] state
 * machine. An "Edit" event unlocks the editable boxes and hands "EditMain2" to the second frame. A
 * "SaveTable_1" event writes the header with EditTable and, on success, hands "SaveTable_2" plus
 * the document number to that frame. All database calls share one connection that each method
 * opens and closes itself.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
namespace brametra.Purchase.Money
{
	public class directcomein_main1 : System.Web.UI.Page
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

		#region My declare
		/// <summary>
		/// Shared by every query method below, which each open and close it in turn, so those calls
		/// must not overlap or be nested while it is open.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion

		#region function

		/// <summary>
		/// Member names must equal the TextBox IDs, because the loops find controls with
		/// FindControl on the name. The order must match the column order returned by
		/// CG_directcomein_main1_show, because Observer reads column j into Box j.
		/// </summary>
		private enum Box
		{
			txtCheck_AcceptNum,
			txtCheck_AcceptDate,
			txtPayment,
			txtCurrency,
			txtRate,
			txtInvoice,
			txtProvider,
			txtProviderShort
		}



		private void EnableAll() // 将所有Box 变为锁住状态, 且将CheckBox 锁住
		{
			// Sets Enabled to false on all eight boxes and the check box, so every box starts
			// read-only.
			for(int i=0; i<Enum.GetNames(typeof(Box)).Length; ++i)
			{
				((WebControl)((TextBox)this.Page.FindControl(((Box)i).ToString()))).Enabled = false; // 锁住
			}
			((WebControl)(CheckBox1)).Enabled = false; // 锁住
		}

		private void SetNone() // 不初始状态对所有Box设置, 且所有值设为空值
		{
			EnableAll(); // 设置不初始状态
			// 清空所有Box值
			for(int i=0; i<Enum.GetNames(typeof(Box)).Length; ++i)
			{
				((TextBox)this.Page.FindControl(((Box)i).ToString())).Text = "";
			}
			// 隐藏DropDownList1
			((Control)(DropDownList1)).Visible = false;
		}

		
	
		private void EditState() // 在修改状态使部分Box可以编辑
		{
			EnableAll();
			for(int i=0; i<Enum.GetNames(typeof(Box)).Length; ++i) // 0,1,6,7不能修改
			{
				// Indices 2 to 5 are txtPayment, txtCurrency, txtRate and txtInvoice. The document
				// number, its date and both provider boxes stay locked.
				if(i==2 || i==3 || i==4 || i==5)
				{
					((WebControl)((TextBox)this.Page.FindControl(((Box)i).ToString()))).Enabled = true;
				}
			}
		}

		private void Observer(string strs1)
		{
			// 设置EnableAll 属性
			EnableAll();
			//
			string strsCommandText = "CG_directcomein_main1_show";
			// The parameter is NVarChar(9), so a longer key passed in from the query string is cut
			// to nine characters by the parameter.
			SqlCommand sqlCommand1 = new SqlCommand(strsCommandText, sqlConnection1);
			sqlCommand1.CommandType = CommandType.StoredProcedure;
			sqlCommand1.Parameters.Add("@docno", SqlDbType.NVarChar, 9);
			sqlCommand1.Parameters["@docno"].Value = strs1;
			//
			sqlCommand1.Connection.Open();
			SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
			// Only the first row is used. If no row comes back, the boxes keep their current text
			// but are still locked.
			if(sqlDataReader1.Read())
			{
				// Runs nine times, j = 0 to 8: columns 0 to 7 go to the Box controls and column 8
				// drives CheckBox1.
				for(int j=0; j<Enum.GetNames(typeof(Box)).Length+1; ++j)
				{
					if(j == 8) // 发票联式
					{
						// The box is ticked only for the exact value "CP"; any other value,
						// including an empty one, leaves it cleared.
						if(sqlDataReader1[j].ToString().Equals("CP") )
						{
							CheckBox1.Checked = true; 
						}
						else
						{
							CheckBox1.Checked = false;
						}
					}
						//发票号码 这里是DropDownList1 的Selected
					else if(j == 5) // 发票联式
					{
						// Maps the stored invoice code to a list position, the inverse of the +2
						// in EditTable. For example, "3" selects index 1. Unknown codes fall back
						// to index 0, so saving them again writes "2".
						switch(sqlDataReader1[j].ToString().Trim()) // 选择发票编号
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
						// txtInvoice shows the item text rather than the stored code, because the
						// list holds the readable names.
						txtInvoice.Text = DropDownList1.SelectedItem.Text.ToString();
						((Control)(DropDownList1)).Visible = false;
					}
					else
					{
						((TextBox)this.Page.FindControl(((Box)j).ToString())).Text = sqlDataReader1[j].ToString();
					}
				}
			}
			sqlDataReader1.Close();
			//
			sqlCommand1.Connection.Close();

		}

		//将OnBlur，OnFocus什么的添加至各输入框
		private void myStatement()
		{
			// These attributes call client script functions by these names, so those functions
			// must exist in the page's script.
			txtCurrency.Attributes.Add("OnDblClick","txtCurrencyDblClick()");
			txtCurrency.Attributes.Add("OnBlur","txtCurrencyOnBlur()");	
			//
			txtRate.Attributes.Add("OnFocus","txtRateOnFocus()");
			txtRate.Attributes.Add("OnBlur","txtRateOnBlur()");	
			//
			txtPayment.Attributes.Add("OnDblClick","txtPaymentDblClick()");
			txtPayment.Attributes.Add("OnBlur","txtPaymentOnBlur()");
		}

		// 是否是本位币
		private bool IsNational(string strs1)
		{
			bool retBool = false;
			//
			SqlDataReader sqlDataReader1;
			SqlCommand sqlCommand1 = new SqlCommand();
			// 设置连接
			sqlCommand1.Connection = sqlConnection1;
			// 参数化 strsCommand
			sqlCommand1.CommandText = "select * from 基础信息_货币种类 where 是否本币='Y' and 货币名称=@currency";
			// Returns true only when the currency name exists and is marked as the home currency
			// with 是否本币 = 'Y'.
			sqlCommand1.Parameters.Add("@currency", SqlDbType.NVarChar).Value = strs1;
			//
			sqlConnection1.Open();
			// 获得数据
			sqlDataReader1 = sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{
				retBool = true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			//
			return retBool;
		}
		// ExchangeRate 
		private string ExchangeRate(string strs1)
		{
			string strRate = "";
			// 
			SqlDataReader sqlDataReader1;
			SqlCommand sqlCommand1 = new SqlCommand();
			// 设置连接
			sqlCommand1.Connection = sqlConnection1;
			// 参数化 strsCommand
			sqlCommand1.CommandText = String.Format("select 卖出汇率 from 基础信息_日期汇率 where ( ( datediff ( day , 汇率日期 , '{0}' ) =0 ) or ( convert ( char ( 08 ) , 汇率日期 , 112 ) ='20991231' ) and ( datediff ( day , 汇率日期 , '{1}' ) <> 0 ) ) and ( 外币名称 =@currency ) order by 汇率日期", System.DateTime.Now.ToString(), System.DateTime.Now.ToString());
			sqlCommand1.Parameters.Add("@currency", SqlDbType.NVarChar).Value = strs1;
			//
			sqlConnection1.Open();
			// 获得数据
			sqlDataReader1 = sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{
				// If no row matches, strRate stays "", which leaves txtRate empty. EditTable then
				// stores that empty value as NULL.
				strRate = sqlDataReader1[0].ToString().Trim();
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			//
			return strRate;
		}

		// 关于每个控件的所有事件都写在这里1
		private void myEvent()
		{
			// 币 种
			if( Session["mySelectedMoney"] !=null	&& Session["mySelectedMoneyName"] != null)
			{
				// The selected currency is read once and both Session keys are cleared, so the
				// value is applied on one load only.
				txtCurrency.Text = Session["mySelectedMoney"].ToString().Trim();
				Session["mySelectedMoney"] = null;
				Session["mySelectedMoneyName"] = null;
				// 如果是本位币汇率为1, 否则取出现行汇率 
				if(IsNational(txtCurrency.Text.ToString().Trim()).Equals(true))
				{
					txtRate.Text = "1";
				}
				else
				{
					txtRate.Text = ExchangeRate(txtCurrency.Text.ToString().Trim());
				}
			}

			// 付款条件
			if(Session["mySelectedPayment"] != null)
			{
				txtPayment.Text = Session["mySelectedPayment"].ToString().Trim();
				Session["mySelectedPayment"] = null;
			}

			// 货币种类检查
			if(Request.QueryString["haveCurrency"] != null && Request.QueryString["haveCurrency"].ToString().CompareTo("true") == 0)
			{
				if(HaveCurrency(txtCurrency.Text.ToString().Trim()).Equals(false))
				{
					JSUtil.Alert(this, "无此币别的资料, 请先检查！");
					string strsGoback = "<script language=javascript>";
					strsGoback += "if(document.all.txtCurrency.disabled==false) {document.all.txtCurrency.focus();document.all.txtCurrency.select();}";
					strsGoback += "</script>";
					// The time is appended to the key so that this script gets its own
					// registration key rather than sharing one with a script from another load.
					RegisterStartupScript("focustxtCurrency1" + System.DateTime.Now.ToString(), strsGoback); 
				}
				else // 存在此币种
				{
					// 如果是本位币汇率为1, 否则取出现行汇率 
					if(IsNational(txtCurrency.Text.ToString().Trim()).Equals(true))
					{
						txtRate.Text = "1";
					}
					else
					{
						txtRate.Text = ExchangeRate(txtCurrency.Text.ToString().Trim());
					}
				}
			}

			// 检查付款条件
			if(Request.QueryString["havePayment"] != null && Request.QueryString["havePayment"].ToString().CompareTo("true") == 0)
			{
				// Unlike the currency check, a payment term that exists causes no further change.
				if(HavePayment(txtPayment.Text.ToString().Trim()).Equals(false))
				{
					JSUtil.Alert(this, "无此付款条件的资料, 请先检查！");
					string strsGoback = "<script language=javascript>";
					strsGoback += "if(document.all.txtPayment.disabled==false) {document.all.txtPayment.focus();document.all.txtPayment.select();}";
					strsGoback += "</script>";
					RegisterStartupScript("focustxtPayment1" + System.DateTime.Now.ToString(), strsGoback); 
				}
			}
		}

		// 货币种类检查
		private bool HaveCurrency(string strs1)
		{
			bool retBool = false;
			//
			SqlDataReader sqlDataReader1;
			SqlCommand sqlCommand1 = new SqlCommand();
			// 设置连接
			sqlCommand1.Connection = sqlConnection1;
			// 参数化 strsCommand
			sqlCommand1.CommandText = "select * from 基础信息_货币种类 where 货币名称=@currency";
			sqlCommand1.Parameters.Add("@currency", SqlDbType.NVarChar).Value = strs1;
			//
			sqlConnection1.Open();
			// 获得数据
			sqlDataReader1 = sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{
				retBool = true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			//
			return retBool;
		}

		// 检查付款条件
		private bool HavePayment(string strs1)
		{
			bool retBool = false;
			//
			SqlDataReader sqlDataReader1;
			SqlCommand sqlCommand1 = new SqlCommand();
			// 设置连接
			sqlCommand1.Connection = sqlConnection1;
			// 参数化 strsCommand
			sqlCommand1.CommandText = "select * from 基础信息_付款条件 where 付款条件编号=@payment";
			sqlCommand1.Parameters.Add("@payment", SqlDbType.NVarChar).Value = strs1;
			//
			sqlConnection1.Open();
			// 获得数据
			sqlDataReader1 = sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{
				retBool = true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			//
			return retBool;
		}

		private void EventDealWith() // 关于每个控件的所有事件都写在这里2
		{
			if(Session["Event"] != null)
			{
				// Each handled event is set to null before a new value is stored. A page load
				// therefore acts on one event once, and the new value is left for the second
				// frame's load.
				switch(Session["Event"].ToString())
				{
					case "Edit":
					{
						//
						Session["Event"] = null;
						((Control)(DropDownList1)).Visible = true;
						// Runs after the list is made visible, so txtInvoice and its list are both
						// usable while editing.
						EditState(); // 设置Edit 状态
						
						// 
						// 把Session("event")设为"EditMain2"
						Session.Add("Event", "EditMain2"); 
						// 给Page发Script Submit指令
						JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main2\"].directcomein_main2.action=\"directcomein_main2.aspx\";"); 
						//
						// 提交Table2页面
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main2\"].directcomein_main2"); 
						break;
					}
					case "SaveTable_1":
					{
						Session["Event"] = null;
						// Copies the chosen list text into txtInvoice before saving, so the box
						// matches the code that EditTable writes.
						txtInvoice.Text = DropDownList1.SelectedItem.Text.ToString();
						((Control)(DropDownList1)).Visible = false;
						bool retBool = true; 
						// 修改主档权限
						if(EditTable().Equals(true))
						{
							// 把Session("event")设为"SaveTable_2"
							Session.Add("Event", "SaveTable_2");
							// The second frame reads "myNUM" to know which document its rows
							// belong to.
							Session.Add("myNUM", txtCheck_AcceptNum.Text.ToString().Trim()); // 单据编号 在Table_1.txtCheck_AcceptNum
							// 给Page发Script Submit指令
							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main2\"].directcomein_main2.action=\"directcomein_main2.aspx\";"); 
							// 提交子表Table页面
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main2\"].directcomein_main2");
						}
						else
						{
							retBool = false;
						}
						// Table_2 正常保存, 则锁住Table_1
						if(retBool == true) EnableAll();
						break;
					}
				}
			}
		}

		private bool EditTable()
		{
			string strsPayment = txtPayment.Text.ToString().Trim();
			string strsCurrency = txtCurrency.Text.ToString().Trim();
			string strsRate = txtRate.Text.ToString().Trim();
			// An empty rate is sent as DB NULL rather than as an empty string.
			object rateValue = (strsRate == "") ? (object)DBNull.Value : strsRate;
			// For example, SelectedIndex 2 gives the code "4", which Observer maps back to index
			// 2.
			int intsInvoice = DropDownList1.SelectedIndex+2; // 0,1,2 代表增值税发票、普通发票、顾客联 0+2=2  1+2=3  2+2=4
			string strsCheck_AcceptNum = txtCheck_AcceptNum.Text.ToString().Trim();
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			// Only rows with 业务编号 '6302' and the given document number change. If no row matches,
			// zero rows are affected and the method still returns true.
			sqlCommand1.CommandText = "UPDATE 仓储库存_调整子表 SET 付款条件 = @payment, 货币名称 = @currency, 汇率 = @rate, 发票联式 = @invoice WHERE (仓储库存_调整子表.业务编号 = '6302') AND (单据编号 = @docno)";
			sqlCommand1.Parameters.Add("@payment", SqlDbType.NVarChar).Value = strsPayment;
			sqlCommand1.Parameters.Add("@currency", SqlDbType.NVarChar).Value = strsCurrency;
			sqlCommand1.Parameters.Add("@rate", SqlDbType.NVarChar).Value = rateValue;
			sqlCommand1.Parameters.Add("@invoice", SqlDbType.NVarChar).Value = intsInvoice.ToString();
			sqlCommand1.Parameters.Add("@docno", SqlDbType.NVarChar).Value = strsCheck_AcceptNum;
			sqlConnection1.Open();
			// Open is outside the try block, so a connection failure is thrown to the caller
			// rather than reported by an alert.
			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch(Exception e)
			{
                
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + e.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}
		#endregion

		#region 常规


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				EnableAll(); // 初始化的时候锁住所有Box
				//
				DropDownList1.Visible = false;
			}
			//
			if(Request.QueryString["leftkey"] != null)
			{
				// An empty "leftkey" clears the form; any other value loads that document.
				if(Request.QueryString["leftkey"].ToString().Trim() == "") 
				{
					SetNone(); 
				}
				else 
				{
					Observer(Request.QueryString["leftkey"].ToString().Trim());
				}
			}
			//
			if(Session["shownoneinmain1"] != null) 
			{
				// 清空Session["Event"] 以免出现多次保存Table_2的page载入
				Session["Event"] = null;
				// 设置none-Box
				SetNone();
				// 给Page发Script Submit指令
				JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main2\"].directcomein_main2.action=\"directcomein_main2.aspx\";");
				// 提交Table2页面
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main2\"].directcomein_main2"); 
			} 
			// 
			myEvent();
			// 
			EventDealWith();
		}
		#endregion

		#region Web Form 设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises Init, so InitializeComponent must run first for
			// directcomein_main1_Init to be attached in time.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(directcomein_main1_Init);

		}
		#endregion

		private void directcomein_main1_Init(object sender, System.EventArgs e)
		{
			// Adds the client handlers on every request, including postbacks, because control
			// attributes set here are not carried over between requests.
			myStatement();
		}
		
	}
}
