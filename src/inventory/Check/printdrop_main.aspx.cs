/*
 * Lets a logged-in user choose a start and end value, either check order numbers or warehouse
 * numbers depending on RadioButtonList1, and print the drop report for that range. A value is
 * picked in two requests: a postback naming a box opens a chooser dialog and stores that box in
 * ViewState, and a later request copies Session["thingNumber"] into the box. The OK button loads
 * the .rpt and sets its group filter plus three parameters, bDisplay, 打印者 and 选择范围. It then passes
 * the document through Session["reportSource"] and redirects to the shared print page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.IO;
namespace brametra.inventory.Check
{
	/// <summary>
	/// Summary description for printdrop_main.
	/// </summary>
	public class printdrop_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.TextBox txtEndNumber;
		protected System.Web.UI.WebControls.TextBox txtStartNumber;
		protected System.Web.UI.WebControls.Label labelEndGroup;
		protected System.Web.UI.WebControls.Label LabelStartGroup;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region Web 窗体设计器生成的代码
		//下面一行代码是 Web 窗体设计器所必需的

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.printdrop_main_PreRender);

		}
		#endregion
		/// <summary>
		/// Runs on every request: login check first, then any pending chooser result is consumed,
		/// and only when none is consumed can HiddenCommon open a dialog.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// No uid in session, or an empty one, sends the user to the login page and stops here.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!Page.IsPostBack) 
			{
				// Added on first load only; each handler passes its box's key, 开始编号 or 结束编号, which
				// the switch statements below match.
				txtStartNumber.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('开始编号')");
				txtEndNumber.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('结束编号')");
			}
				

			string ss;
			if(Session["thingNumber"]!=null)  //一般查询本页后传送过来的值
			{
				// A result applies only when both the session value and the ViewState key are set.
				// Warehouse mode (item 1) expects a String[] and uses its first element;
				// check-number mode (item 0) uses ToString. Clearing both afterwards means a
				// choice fills one box once, and the return stops a new dialog from opening in the
				// same request.
				if(ViewState["KindCommon"]!=null)
				{
					ss=ViewState["KindCommon"].ToString();
					switch(ss)
					{
						case ("开始编号"):
							if(RadioButtonList1.Items[1].Selected)
								this.txtStartNumber.Text=((String[])Session["thingNumber"])[0];
							if(RadioButtonList1.Items[0].Selected)
								this.txtStartNumber.Text=Session["thingNumber"].ToString();
							ViewState["KindCommon"]=null;
							Session["thingNumber"]=null;
							break;
						case ("结束编号"):
							if(RadioButtonList1.Items[1].Selected)
								this.txtEndNumber.Text=((String[])Session["thingNumber"])[0];
							if(RadioButtonList1.Items[0].Selected)
								this.txtEndNumber.Text=Session["thingNumber"].ToString();
							ViewState["KindCommon"]=null;
							Session["thingNumber"]=null;
							break;
					}
					return;
				}
			}
			// A non-empty HiddenCommon names the box to fill, and it is saved to ViewState for the
			// request that brings back the chosen value.
			if(Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
			{
				ss=(String)Request["HiddenCommon"];
				switch(ss)
				{
					case ("结束编号"):
					case ("开始编号"):
						ViewState["KindCommon"]=Request["HiddenCommon"];
						if(RadioButtonList1.Items[1].Selected)
						{
							// Item 1 opens the warehouse chooser and item 0 opens the check-number
							// chooser.
							JSUtil.OpenDialog(this, "../Purchase/depot_choose_dialog.aspx",380,500,"printdrop_main");
						}
						if(RadioButtonList1.Items[0].Selected)
						{
							JSUtil.OpenDialog(this, "checknumber_choose.aspx",380,500,"printdrop_main");
						}
							
						break;
				}
			}
		}
		/// <summary>
		/// Buttons are identified by comparing the sender's string form, such as "ToolbarButton -
		/// btnExit"; unmatched buttons do nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				//预览按钮的重定义
				if(this.txtEndNumber.Text.Trim()=="")
				{
					// Only the end value is checked, so an empty start becomes a lower bound of
					// ''. Substring(3,4) takes the field name from the label: "结束 盘点数量：" yields
					// 盘点数量, so the label needs at least seven characters.
					JSUtil.Alert(this,this.labelEndGroup.Text.Substring(3,4) +"不能为空！");
					return;
				}
				
				ReportDocument myReportdoucument=new ReportDocument();
				myReportdoucument.Load(Server.MapPath(Request.ApplicationPath + "/inventory/Check/printdropReport.rpt"));
				ParameterValues pvs;
				ParameterDiscreteValue pdv;
				

				// An inclusive string range with quotes doubled. Start 01 and end 05 give
				// {仓储库存_盘点数量.仓库编号}>='01' and …<='05'. Mode 1 uses warehouse numbers and mode 0
				// uses check order numbers, and when neither is selected no filter is set.
				if(RadioButtonList1.Items[1].Selected)
					myReportdoucument.DataDefinition.GroupSelectionFormula="{仓储库存_盘点数量.仓库编号}>='" + txtStartNumber.Text.Replace("'","''") + "' and   {仓储库存_盘点数量.仓库编号}<='" + txtEndNumber.Text.Replace("'","''") + "'";
				if(RadioButtonList1.Items[0].Selected)
					myReportdoucument.DataDefinition.GroupSelectionFormula="{仓储库存_盘点数量.盘点单号}>='" + txtStartNumber.Text.Replace("'","''") + "' and   {仓储库存_盘点数量.盘点单号}<='" + txtEndNumber.Text.Replace("'","''") + "'";
				//传是否显示全部参数值给报表参数
				pdv=new ParameterDiscreteValue();
				// The value is inverted: a checked CheckBox1 sends bDisplay false and an unchecked
				// one sends true.
				if(this.CheckBox1.Checked)
					pdv.Value=false;
				else
					pdv.Value=true;
				pvs=new ParameterValues();
				pvs.Add(pdv);
				myReportdoucument.DataDefinition.ParameterFields["bDisplay"].ApplyCurrentValues(pvs);
				//传两个值给报表参数
				pvs=new ParameterValues();
				pdv=new ParameterDiscreteValue();

				// Starts as 系统管理员 and is overwritten by the first row's post name when the lookup
				// for the session user reports rows.
				pdv.Value="系统管理员";

				string SQLUser="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + Session["uid"].ToString().Replace("'","''") + "')";
				DBZenberia zenberiaDBtmp=new DBZenberia();
				if(zenberiaDBtmp.ExecuteSelectCommand(SQLUser,"基础信息_岗位编号") > 0)
				{
					pdv.Value=zenberiaDBtmp.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
				}
				pvs.Add(pdv);
				myReportdoucument.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(pvs);
				
				pdv=new ParameterDiscreteValue();
				pvs=new ParameterValues();

				// The caption repeats the raw input, for example "[仓库编号： 01 --  05]".
				if(RadioButtonList1.Items[0].Selected)
					pdv.Value="[盘点单号： " + txtStartNumber.Text + " --  " +  txtEndNumber.Text + "]";
				if(RadioButtonList1.Items[1].Selected)
					pdv.Value="[仓库编号： " + txtStartNumber.Text + " --  " +  txtEndNumber.Text + "]";

				pvs.Add(pdv);
				myReportdoucument.DataDefinition.ParameterFields["选择范围"].ApplyCurrentValues(pvs);

				// The configured document is handed to the print page through the session before
				// the redirect.
				Session["reportSource"]=myReportdoucument;

				Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");

			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Tries a static help page first, then database-registered help, and alerts when
				// neither exists.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\inventory\Check\printdrop.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Check/printdrop.htm",250);
				else if(DBUtil.IsHelpExists("inventory/Check/printdrop.aspx"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Check/printdrop.aspx",250);
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
			}
		}
		/// <summary>
		/// Changing mode relabels both boxes and empties them, so bounds from one mode never carry
		/// into the other.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(RadioButtonList1.Items[0].Selected)
			{
				LabelStartGroup.Text="起始 盘点数量：";
				labelEndGroup.Text="结束 盘点数量：";
				this.txtEndNumber.Text="";
				this.txtStartNumber.Text="";
			}
			if(RadioButtonList1.Items[1].Selected)
			{
				LabelStartGroup.Text="起始 仓库编号：";
				labelEndGroup.Text="结束 仓库编号：";
				this.txtEndNumber.Text="";
				this.txtStartNumber.Text="";
			}
		}

		private void printdrop_main_PreRender(object sender, System.EventArgs e)
		{
			// HiddenCommon is reset to empty on every render, so only a client-set key triggers a
			// dialog.
			RegisterHiddenField ("HiddenCommon", "");	
		}

	}
}
