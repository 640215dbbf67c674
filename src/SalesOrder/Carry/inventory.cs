/*
 * A form page that takes a document-number range and a date range for shipments or returns, checks
 * them, and calls the pr_inventory stored procedure with them. Each range box opens a picker on
 * double-click. The label posted in the hidden field HiddenCommon makes Page_Load open a dialog
 * and record that label in ViewState["KindCommon"]. On the next load, Page_Load copies the value
 * the dialog left in Session into the matching box. Toolbar1_ButtonClick validates the boxes,
 * fills the procedure parameters and reports the return value; it also closes the page or opens
 * help.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Carry
{
	public class inventory : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtStartNumber;
		protected System.Web.UI.WebControls.TextBox txtEndNumber;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		/// <summary>
		/// Buttons on this toolbar are told apart by the text of sender.ToString(), so their IDs
		/// must stay btnOk, btnExit and btnHelp.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// The login check runs first. Then either a picker result is consumed or a new picker is
		/// opened, never both on one request, because the two branches are joined by else-if.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            // A missing or empty Session["uid"] counts as not logged in, and nothing else on the
            // page runs.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }

			// The double-click attributes are added only on the first load. WebControl attributes
			// added after tracking starts are kept in view state, so they survive postbacks.
			if(!Page.IsPostBack)
			{
				// The label passed to the script must be the same string that the HiddenCommon
				// switch and the KindCommon switch below test for, or the round trip silently does
				// nothing.
				txtStartNumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始单号')");
				txtStartNumber.Attributes.Add("title","双击选择");
				txtEndNumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束单号')");
				txtEndNumber.Attributes.Add("title","双击选择");
				txtStartDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始日期')");
				txtStartDate.Attributes.Add("title","双击选择");
				txtEndDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束日期')");
				txtEndDate.Attributes.Add("title","双击选择");
			}

			// Return leg of the picker round trip. The dialog leaves a value in
			// Session["thingNumber"] or Session["Date"], and ViewState["KindCommon"] says which
			// box opened it. Without KindCommon, or without the key its box reads, this is no
			// return and a double-click below is handled instead.
			if(ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null) 
			{	switch(ViewState["KindCommon"].ToString())
				{
					// Each case copies the returned value, then clears both KindCommon and the
					// session key. Otherwise the next postback would copy the same value again.
					// For example, after picking 起始日期, Session["Date"] lands in txtStartDate once.
					case "起始单号":
					{
						txtStartNumber.Text = Session["thingNumber"].ToString();
						ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
					}
					case "结束单号":
					{
						txtEndNumber.Text = Session["thingNumber"].ToString();
						ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
					}
					case "起始日期":
					{
						txtStartDate.Text = Session["Date"].ToString();
						ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
					} 
					case "结束日期":
					{
						txtEndDate.Text= Session["Date"].ToString();
						ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
					}
				}
			}
			else if(Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
			{
				switch(Request["HiddenCommon"])
				{
					case "起始日期":
					{
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"inventory");
						ViewState["KindCommon"] = "起始日期";
						break;
					}
					case "结束日期":
					{
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"inventory");
						ViewState["KindCommon"] = "结束日期";
						break;
					}
					case "起始单号":
					{
						// Selecting Items[0] stores "txtSale"; any other state, including nothing
						// selected, stores "txtBack". The chooser uses this to pick 交易格式 '1' or
						// '2' and to choose its column headers.
						if(RadioButtonList1.Items[0].Selected) 
						{
							Session["ButtonList"] = "txtSale";
						}
						else 
						{
							Session["ButtonList"] = "txtBack";
						}
						// The chooser compares this key with "statistics". The literal "null" does
						// not match, and a "payable" left by 结转应收 is cleared, so the
						// open-status (OP) query is used.
						Session.Add("statistics","null");
						Session["payable"] = null;
						JSUtil.OpenDialog(this,"inventory_choose.aspx",380,520,"inventory");
						// KindCommon is stored in view state, so it survives until the postback
						// that brings the chosen number back.
						ViewState["KindCommon"] = "起始单号";
						break;
					}
					case "结束单号":
					{
						if(RadioButtonList1.Items[0].Selected) 
						{
							Session["ButtonList"] = "txtSale";
						}
						else 
						{
							Session["ButtonList"] = "txtBack";
						}
						Session.Add("statistics","null");
						Session["payable"] = null;
						JSUtil.OpenDialog(this,"inventory_choose.aspx",380,520,"inventory");
						ViewState["KindCommon"] = "结束单号";
						break;
					}
				}
			}
			// HiddenCommon is blanked on the client after every load, so a later postback does not
			// resend the same label and reopen the dialog.
			JSUtil.ExecuteBlock(this,"inventory.HiddenCommon.value=\"\"");//--必须的语句
		}
		/// <summary>
		/// Each page instance gets its own connection from the BrametraSqlConnectionString app
		/// setting. Only the btnOk branch opens and closes it.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.inventory_PreRender);

		}
		#endregion

		/// <summary>
		/// Re-registering HiddenCommon with the posted value keeps the field on every rendered page
		/// for the client script to fill.
		/// </summary>
		private void inventory_PreRender(object sender, System.EventArgs e)
		{
			//---必须的语句
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnOk")
			{
				// Checks run in this order, stopping at the first failure: a kind is chosen, the
				// end number is set, the end date is set, the end date parses, and the start date
				// parses if it is given. The start number is not checked.
				if(RadioButtonList1.Items[0].Selected||RadioButtonList1.Items[1].Selected)
				{
					if(txtEndNumber.Text.Trim()=="")
					{
						JSUtil.Alert(this,"结束单据编号不允许为空，请填写！");
						return;
					}
					else if(txtEndDate.Text.Trim()=="")
					{
						JSUtil.Alert(this,"结束单据日期不允许为空，请填写！");
						return;
					}
					else
					{
						try
						{
							// The converted value is discarded. The call only tests that the text
							// parses as a date; an exception becomes an alert.
							Convert.ToDateTime(txtEndDate.Text);
						}
						catch
						{
							JSUtil.Alert(this,"结束单据日期类型出错，请重新输入！");
							return;
						}
						if(txtStartDate.Text.Trim()!="")
						{
							try
							{
								Convert.ToDateTime(txtStartDate.Text);
							}
							catch
							{
								JSUtil.Alert(this,"起始单据日期类型出错，请重新输入！");
								return;
							}
						}
					}
				}
				else 
				{
					JSUtil.Alert(this,"单据种类不允许为空，请填写:出货或退货");
					return;
				}
				string str;//str保存 类似出货查询的where语句。
				str="销售订单_出货主表.单据编号<='"+txtEndNumber.Text+"'"+
					" and 销售订单_出货主表.单据日期 <= '"+txtEndDate.Text+"'";
				if(txtStartNumber.Text!="")
				{
					str=str+" and   销售订单_出货主表.单据编号 >= '"+txtStartNumber.Text+"'";
				}
				if(txtStartDate.Text!="")
				{
					str=str+" and  销售订单_出货主表.单据日期 >='"+txtStartDate.Text+"'";
				}
				SqlCommand command;//执行存储过程的命令
				command=new SqlCommand();
				command.Connection=sqlConnection1;
				command.CommandText="pr_inventory";
				command.CommandType=CommandType.StoredProcedure;
				//定义调用存储过程所需要的参数（pr_inventory）
				command.Parameters.Add("@v_txformat",SqlDbType.Char,1);
				command.Parameters.Add("@v_startdate",SqlDbType.DateTime);
				command.Parameters.Add("@v_enddate",SqlDbType.DateTime);
				// The document-number parameters are Char(9). The input is cut to its first 9
				// characters before being sent, so "ABCDEFGHIJK" goes as "ABCDEFGHI".
				command.Parameters.Add("@v_startdocno",SqlDbType.Char,9);
				command.Parameters.Add("@v_enddocno",SqlDbType.Char,9);
				command.Parameters.Add("@v_modifyuser",SqlDbType.Char,10);
				command.Parameters.Add("@v_modifydate",SqlDbType.DateTime,8);
				command.Parameters.Add("@ReturnValue", System.Data.SqlDbType.Int);
				command.Parameters["@ReturnValue"].Direction =ParameterDirection.ReturnValue;
				//给参数赋值
				if(RadioButtonList1.Items[0].Selected)
				{
					// "1" for the first list item and "2" otherwise. These are the same 交易格式 codes
					// the chooser filters on for txtSale and txtBack.
					command.Parameters["@v_txformat"].Value="1";
				}
				else 
				{
					command.Parameters["@v_txformat"].Value="2";
				}
				// An empty start date is replaced with a fixed early date, so the procedure always
				// receives a lower bound. An empty start number is sent as "".
				command.Parameters["@v_startdate"].Value=(txtStartDate.Text=="")?"1990-1-1 0:0:0.000" :txtStartDate.Text;
				command.Parameters["@v_enddate"].Value=txtEndDate.Text;
				command.Parameters["@v_startdocno"].Value=(txtStartNumber.Text.Length>9)?txtStartNumber.Text.Substring(0,9):txtStartNumber.Text;
				command.Parameters["@v_enddocno"].Value=(txtEndNumber.Text.Length>9)?txtEndNumber.Text.Substring(0,9):txtEndNumber.Text;
				command.Parameters["@v_modifyuser"].Value="admin";
				command.Parameters["@v_modifydate"].Value=System.DateTime.Now.ToString();
				// The connection is opened outside the try block. Only an exception from
				// ExecuteNonQuery is turned into an alert, and the connection is closed before
				// returning.
				sqlConnection1.Open();
				//调用存储过程实现改账操作
				try
				{
					command.ExecuteNonQuery();//调用存储过程
				}
				catch(Exception error)
				{
					JSUtil.Alert(this,"操作失败！ "+error.Message.ToString());
					sqlConnection1.Close();
					return;
				}
				//根据存储过程的返回值判断改账操作是否成功
				//存储过程的返回值 ＝ 99998 没有改账操作
				if((int)command.Parameters["@ReturnValue"].Value!=0)
				{
					if((int)command.Parameters["@ReturnValue"].Value==99998)
					{
						JSUtil.Alert(this,"没有数据处理！");
						sqlConnection1.Close();
						return;
					} 
				}
				JSUtil.Alert(this,"操作成功！");
				sqlConnection1.Close();
			}
			//退出窗体
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			//显示帮助信息页面
			if (sender.ToString()=="ToolbarButton - btnHelp")  
			{
				// 判断本地帮助文件文件是否存在
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SaleOrder\\Carry\\inventory.htm"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help/SaleOrder/Carry/inventory.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("SaleOrder/Carry/inventory.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=SaleOrder/Carry/inventory.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}

				return;
			}
		}
	}
}
