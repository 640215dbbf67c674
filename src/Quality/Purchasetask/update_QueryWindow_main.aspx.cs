/*
 * Lets the user pick a range of inspection numbers and row numbers for vendor type 'V' or 'S', and
 * hands the resulting filter back to the window that opened this page. Double-clicking a number
 * box fills the posted HiddenCommon field. On that postback Page_Load stores a category filter in
 * Session["strWhere"], opens the edit_choose chooser, and records in ViewState["KindCommon"] which
 * box started it. On the next load, the chooser's Session["Oddnumber"] array fills that box and
 * its row box. OK validates the range, checks that at least one master-table row matches, and
 * passes the filter back through Session.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.Quality.Purchasetask
{
	/// <summary>
	/// update_QueryWindow_main 的摘要说明。
	/// </summary>
	public class update_QueryWindow_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtStartOddnumber;
		protected System.Web.UI.WebControls.TextBox txtEndOddnumber;
		protected System.Web.UI.WebControls.TextBox txtRownumber1;
		protected System.Web.UI.WebControls.TextBox txtRownumber2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		/// <summary>
		/// Built once per page instance from the app setting; it is opened only inside the OK
		/// branch of Toolbar1_ButtonClick.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 =new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// An empty or missing user id sends every request to the login page before any other
			// work runs.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!IsPostBack)
			{
				// The argument tells the client handler which box was double-clicked; Page_Load
				// later switches on the same text.
				txtStartOddnumber.Attributes.Add("OnDblClick", @"return DataGridPro_OnDblClick('起始检验单号')");
				txtEndOddnumber.Attributes.Add("OnDblClick", @"return DataGridPro_OnDblClick('结束检验单号')");
			}
			//HiddenCommon 为此页面的隐藏域控件，用来触发双击事件
			if(ViewState["KindCommon"] != null && Session["Oddnumber"] != null)
			{
				// This is the second half of the chooser round trip. Index 0 of
				// Session["Oddnumber"] holds the inspection number and index 1 the row number.
				// Both keys are cleared so the values are copied in only once.
				switch(ViewState["KindCommon"].ToString ())
				{
					case "起始检验单号":
						txtStartOddnumber.Text = ((string[])Session["Oddnumber"])[0];
						txtRownumber1.Text     = ((string[])Session["Oddnumber"])[1];
						ViewState["KindCommon"] = null ; 
						Session["Oddnumber"] = null;
						break;
					case "结束检验单号":
						txtEndOddnumber.Text = ((string[])Session["Oddnumber"])[0];
						txtRownumber2.Text     = ((string[])Session["Oddnumber"])[1];
						ViewState["KindCommon"] = null ; 
						Session["Oddnumber"] = null;
						break;
					default:
						break;
				}
			}
			else if(Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
			{
				switch(Request["HiddenCommon"])
				{
					case "起始检验单号":
						// When the first radio item is selected, the chooser is limited to vendor
						// type 'V'; otherwise it is limited to 'S'.
						if(RadioButtonList1.Items[0].Selected)
						{
							Session["strWhere"] = "(质量检验_检验主表.厂商类别 = 'V')";
						}
						else
						{
							Session["strWhere"] = "(质量检验_检验主表.厂商类别 = 'S')";
						}

						JSUtil.OpenDialog(this,"../Purchasetask/edit_choose.aspx",380,520,"update_QueryWindow_main");
						// Stores which box asked for a value, so the matching branch of the switch
						// above fills it on a later load.
						ViewState["KindCommon"] =Request["HiddenCommon"];
						break;
					case "结束检验单号":
						if(RadioButtonList1.Items[0].Selected)
						{
							Session["strWhere"] = "(质量检验_检验主表.厂商类别 = 'V')";
						}
						else
						{
							Session["strWhere"] = "(质量检验_检验主表.厂商类别 = 'S')";
						}

						JSUtil.OpenDialog(this,"../Purchasetask/edit_choose.aspx",380,520,"update_QueryWindow_main");
						ViewState["KindCommon"] =Request["HiddenCommon"];
						break;
				}
			}
			// Runs on every load and blanks the client's hidden field, so later postbacks do not
			// reopen the chooser.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].update_QueryWindow_main.HiddenCommon.value=\"\"");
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
			Toolbar1.ButtonClick +=new EventHandler (Toolbar1_ButtonClick );
			Load += new EventHandler(Page_Load);
			this.PreRender += new System.EventHandler(this.update_QueryWindow_main_PreRender);
		}
		#endregion

		//'*****************************************************************************
		//'函数名:       Toolbar1_ButtonClick
		//'参数：         (o) sender 在窗体模块级说明
		//'             (o) e      在窗体模块级说明
		//'功能描述"     事件响应的函数。
		//'返回值说明     无
		//'是否在测试   已在测试
		//'更改历史      无
		//'*****************************************************************************
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) 
		{    
			// Buttons are told apart by the text their ToString returns.
			if (sender.ToString ()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;		
			}
			if (sender.ToString ()=="ToolbarButton - btnOK")
			{
				//'验证范围否正确
				if (txtEndOddnumber.Text.Trim() =="")
				{
					JSUtil.Alert(this,"结束检验单号不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndOddnumber.focus()\",200)");
					return;
				}
				// The numbers are compared as strings, not as integers: a start of "A9" and an end
				// of "A10" gives CompareTo > 0, which raises a range error.
				if (txtStartOddnumber.Text.Trim().ToString () !="" && txtStartOddnumber.Text.Trim().ToString ().CompareTo(txtEndOddnumber.Text.Trim().ToString ()) > 0)
				{
					JSUtil.Alert(this,"范围出错！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndOddnumber.focus(); document.all.txtEndOddnumber.select() \",200)");
					return;
				}
				if (txtRownumber2.Text.Trim() =="")
				{
					JSUtil.Alert(this,"此行号不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRownumber2.focus()\",200)");
					return;
				}
				try
				{
					// This only checks that the text parses as an Int16 (-32768 to 32767); the
					// parsed value is discarded.
					Convert.ToInt16(txtRownumber2.Text);
				}
				catch
				{
					JSUtil.Alert(this,"行号类型出错");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRownumber2.focus(); document.all.txtRownumber2.select() \",200)");
					return;
				}
				if (txtRownumber1.Text.Trim() !="")
				{
					try
					{
						Convert.ToInt16(txtRownumber1.Text);
					}
					catch
					{
						JSUtil.Alert(this,"行号类型出错");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRownumber1.focus(); document.all.txtRownumber1.select() \",200)");
						return;
					}
					// A start row of 5 with an end row of 3 is rejected here. An empty start row
					// skips both checks.
					if(Convert.ToInt16 (txtRownumber1.Text) > Convert.ToInt16 (txtRownumber2.Text) )
					{
						JSUtil.Alert(this,"范围出错！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRownumber2.focus(); document.all.txtRownumber2.select() \",200)");
						return;
					}
				}

				//验证是否存在数据
				SqlCommand sqlCommand1=new SqlCommand();
				sqlCommand1.Connection =this.sqlConnection1 ;
				SqlDataReader rd;
				string strWhere;
				//以下的条件使查询可以输入部分条件，这样其他的部分就可以不需要了
				if (txtStartOddnumber.Text.Trim() !="")
				{
					// An empty start number falls back to a lower bound of '0', so only the end
					// values are required.
					strWhere =" ( 质量检验_检验主表.检验单号 > = '" + txtStartOddnumber.Text.Replace("'", "''") + "' )";
				}
				else
				{
					strWhere =" ( 质量检验_检验主表.检验单号 > = '0' ) ";
				}
				if (txtRownumber1.Text.Trim() !="")
				{
					strWhere =strWhere + " and ( 质量检验_检验主表.行号 > = '" + txtRownumber1.Text.Replace("'", "''") +"' )";
				}
				else
				{
					strWhere =strWhere + " and ( 质量检验_检验主表.行号 > = '0' ) ";
				}
				//检查检验主表资料
				strWhere = strWhere + "  and  ( 质量检验_检验主表.检验单号 < = '" + 
					txtEndOddnumber.Text.Replace("'", "''")+ "' ) and ( 质量检验_检验主表.行号 < = '" + 
					txtRownumber2.Text.Replace("'", "''") + "' )";
				// Upper-casing the stored type means 'v' and 'V' both match the chosen category.
				if(RadioButtonList1.Items[0].Selected)
				{
					strWhere = strWhere  +" and ( upper(质量检验_检验主表.厂商类别) = 'V' )";
				}
				else
				{
					strWhere = strWhere  +" and ( upper(质量检验_检验主表.厂商类别) = 'S' )";
				}
				sqlCommand1.CommandText="select  质量检验_检验主表.检验单号,质量检验_检验主表.行号,质量检验_检验主表.状态,质量检验_检验主表.厂商类别  from 质量检验_检验主表  where " +strWhere +" ";
				//打开连接
				sqlConnection1.Open();
				//自动查询		
				try
				{
					rd = sqlCommand1.ExecuteReader();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"查询时出错！"+ex.Message);
					sqlConnection1.Close();
					return;
				}
				// Only the first row is read to prove a match exists. The opener receives "Query"
				// and the where clause through Session, plus returnValue "SubmitForm", and then
				// this window closes.
				if (rd.Read())
				{		
					Session.Add("Event","Query");
					Session.Add("EventArg",strWhere);
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
				}
				else
				{
					JSUtil.Alert(this,"查询条件范围内无任何资料！");
				}
				rd.Close();
				sqlConnection1.Close();
			}
		}
		//'         文件隐藏域控件用于触发网页显示后的双击事件，用此事件得到模式窗口中选定的数据
		private void update_QueryWindow_main_PreRender(object sender, System.EventArgs e)
		{
			// Re-emits the posted HiddenCommon value on each render so the field is present for
			// the client script.
			RegisterHiddenField ("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
