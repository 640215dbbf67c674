/*
 * Confirms stock transactions with business code 6301 over a range of document numbers and dates
 * by calling pr_invAffirmHave with type T. Double-clicking a range box posts that box's label in
 * the hidden field HiddenCommon; Page_Load then opens a calendar or a document-number chooser and
 * records in ViewState["KindCommon"] which box asked. On a later load the chooser's answer, found
 * in Session["Date"] or Session["thingNumber"], is copied into that box and both markers are
 * cleared. The OK button checks the range, runs the procedure and turns its return code into a
 * message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using System.Drawing.Imaging;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// testconfirm_main 的摘要说明。
	/// </summary>
	public class testconfirm_main : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndNumber;
		protected System.Web.UI.WebControls.TextBox txtStartNumber;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The client double-click hooks are added only on the first load, because control
			// attributes are kept in view state across postbacks.
			if(!Page.IsPostBack) 
			{ 
				this.txtStartNumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始单号')"); 
				this.txtEndNumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束单号')"); 
				this.txtStartDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始日期')"); 
				this.txtEndDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束日期')");   
			} 
			// The session key checked depends on the pending box: labels ending in 日期 wait for
			// Session["Date"], the others for Session["thingNumber"]. While the answer is missing,
			// this branch is skipped and the request is examined as a possible new HiddenCommon
			// request.
			if(ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null) 
			{ 
				switch( this.ViewState["KindCommon"].ToString()) 
				{ 
					case "起始单号" : 
						this.txtStartNumber.Text=Session["thingNumber"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break; 
					case "结束单号" : 
						this.txtEndNumber.Text=Session["thingNumber"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break; 
					case "起始日期":
						this.txtStartDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "结束日期":
						this.txtEndDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
						
				} 
			}
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="") 
			{ 
				// HiddenCommon names the box that was double-clicked. The dialog is opened by
				// script, and the box is recorded so the answer can be routed to it on the next
				// load.
				switch(Request["HiddenCommon"]) 
				{ 
					case "起始日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"testconfirm_main");
						this.ViewState["KindCommon"]="起始日期";
						break;
					case "结束日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"testconfirm_main");
						this.ViewState["KindCommon"]="结束日期";
						break;
					case "起始单号": 
						// The first radio item selects flag R, the other flag S.
						// Session["strWhere"] holds the matching condition on open, non-B, 6301
						// documents and is left for the number chooser page.
						if(this.RadioButtonList1.Items[0].Selected)
						{	Session["strWhere"]="(upper(有无订单)='R' and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='6301' and 仓储库存_业务主表.反冲类型<>'B' )"; }						
						else
						{	Session["strWhere"]="(upper(有无订单)='S'  and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='6301' and 仓储库存_业务主表.反冲类型<>'B' )"; }
						JSUtil.OpenDialog(this,"formNumber_choose.aspx",380,520,"testconfirm_main");
						this.ViewState["KindCommon"]="起始单号";
						break;
					case "结束单号": 
						if(this.RadioButtonList1.Items[0].Selected)
						{	Session["strWhere"]="(upper(有无订单)='R'  and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='6301' and 仓储库存_业务主表.反冲类型<>'B' ) "; }
					else
						{	Session["strWhere"]="(upper(有无订单)='S'  and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='6301'  and 仓储库存_业务主表.反冲类型<>'B')"; }
						JSUtil.OpenDialog(this,"formNumber_choose.aspx",380,520,"testconfirm_main");
						this.ViewState["KindCommon"]="结束单号";
						break; 
				} 
			}
			// Empties the hidden field on the client after every load, so the next postback does
			// not repeat the same dialog request.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].testconfirm_main.HiddenCommon.value=\"\"");
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				//检验单据编号和单据日期是否选择
				if(txtEndNumber.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据编号不允许为空，请填写！");
					return;
				}
				if(this.txtEndDate.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据时期不允许为空，请填写！");
					return;
				}
				
				//验证结束单据日期是否能转换
				try
				{
					// Only checks that the text parses; the value is parsed again for the range
					// test and sent to the procedure as text.
					Convert.ToDateTime(this.txtEndDate.Text);
				}
				catch
				{
					JSUtil.Alert(this,"结束单据日期类型出错，请重新输入！");
					return;
				}

							
				//开始单据日期如果不为空时验证
				if(this.txtStartDate.Text.Trim()!="")
				{
					try
					{
						Convert.ToDateTime(this.txtStartDate.Text);
					}
					catch
					{
						JSUtil.Alert(this,"起始单据日期类型出错，请重新输入！");
						return;
					}
				}

				//结束单据编号不能小于起始单据
				if(txtEndNumber.Text.CompareTo(txtStartNumber.Text) < 0)
				{
					// Numbers are compared as culture-aware strings, so e.g. 100 sorts before 99.
					// Any non-empty end number passes when the start number is empty.
					JSUtil.Alert(this,"范围出错，结束单据编号不能小于起始单据编号！");
					return;
				}
				//结束单据日期不能小于起始单据
				if(txtStartDate.Text.Trim()!="" && Convert.ToDateTime(txtEndDate.Text) < Convert.ToDateTime(txtStartDate.Text))
				{
					JSUtil.Alert(this,"范围出错，结束单据日期不能小于起始单据日期！");
					return;
				}
				
				//执行确认有无单价的存储过程
				SqlCommand cmd=new SqlCommand();
				cmd.Connection=this.sqlConnection1;
				// Inputs: business code 6301, kind R or S from the radio list, the date range, the
				// number range and type T. The procedure's status comes back in @ReturnValue.
				cmd.CommandText="pr_invAffirmHave";
				cmd.CommandType=CommandType.StoredProcedure;
				//定义输入参数
				cmd.Parameters.Add("@v_txcode",SqlDbType.Char,4);				//业务编号
				cmd.Parameters.Add("@v_txformat",SqlDbType.Char,1);				//有无类型
				cmd.Parameters.Add("@v_startdate",SqlDbType.DateTime);			//单据开始日期
				cmd.Parameters.Add("@v_enddate",SqlDbType.DateTime);			//单据结束日期
				cmd.Parameters.Add("@v_startdocno",SqlDbType.Char,9);			//单据开始编号
				cmd.Parameters.Add("@v_enddocno",SqlDbType.Char,9);				//单据结束编号
				cmd.Parameters.Add("@v_type",SqlDbType.Char,1);					//确认类型为"T"																				
				cmd.Parameters.Add("@ReturnValue",SqlDbType.Int);
				cmd.Parameters["@ReturnValue"].Direction=ParameterDirection.ReturnValue;
				//赋值
				cmd.Parameters["@v_txcode"].Value="6301";
				if(this.RadioButtonList1.Items[0].Selected)
				{
					cmd.Parameters["@v_txformat"].Value="R";
				}
				else
				{
					cmd.Parameters["@v_txformat"].Value="S";
				}
				// An empty start date is replaced with a fixed early date so the range has no
				// lower bound in practice; the end date is sent as typed.
				cmd.Parameters["@v_startdate"].Value=this.txtStartDate.Text==""?"1990-1-1 0:0:0.000":this.txtStartDate.Text;
				cmd.Parameters["@v_enddate"].Value=this.txtEndDate.Text;
				// Numbers are cut to the 9 characters of the Char(9) parameter, e.g. a
				// 12-character entry keeps only its first 9.
				cmd.Parameters["@v_startdocno"].Value=this.txtStartNumber.Text.Length>9?this.txtStartNumber.Text.Substring(0,9):this.txtStartNumber.Text;	
				cmd.Parameters["@v_enddocno"].Value=this.txtEndNumber.Text.Length>9?this.txtEndNumber.Text.Substring(0,9):this.txtEndNumber.Text;	
				cmd.Parameters["@v_type"].Value="T";
				//打开连接执行存储过程
				sqlConnection1.Open();
				// Only the execution is guarded; each exit path closes the connection itself.
				try
				{
					cmd.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"操作失败！ "+ex.Message.ToString());
					sqlConnection1.Close();
					return;
				}
				// Zero means success. 99998 maps to nothing to process and 99997 to insufficient
				// on-hand quantity; any other non-zero code gives a generic failure.
				if((int) cmd.Parameters["@ReturnValue"].Value!=0)
				{
					sqlConnection1.Close();
					if((int) cmd.Parameters["@ReturnValue"].Value==99998)
					{
						JSUtil.Alert(this,"没有数据处理！");
						return;
					}
					if((int) cmd.Parameters["@ReturnValue"].Value==99997)
					{
						JSUtil.Alert(this,"存在物料的现存量不足问题！");
						return;
					}
					JSUtil.Alert(this,"操作失败！");
					return;
				}
				sqlConnection1.Close();
				JSUtil.Alert(this,"操作成功！");
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Looks first for a static help page in the application's help folder, then for a
				// help entry known to DBUtil, and alerts when neither exists.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Purchase\\testconfirm.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Purchase/testconfirm.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("inventory/Purchase/testconfirm.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName="+"inventory/Purchase/testconfirm.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}
			}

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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.testconfirm_main_PreRender);

		}
		#endregion

		/// <summary>
		/// Re-registers the posted HiddenCommon value as a hidden field, so the client script has
		/// the field to set on the next double click.
		/// </summary>
		private void testconfirm_main_PreRender(object sender, System.EventArgs e)
		{
			this.RegisterHiddenField("HiddenCommon", this.Request["HiddenCommon"]);
		}
	}
}
