/*
 * Collects a depot range, year and month, then passes a configured report to a shared print page.
 * Double-clicking a depot box calls TextBoxCommon_OnDblClick with a kind name. When HiddenCommon
 * holds one of those names, Page_Load keeps it in ViewState and opens the depot chooser. A later
 * load that finds Session["thingNumber"] copies its first entry into the matching box. The OK
 * button validates the input, loads the .rpt file, sets its selection formula and two parameters,
 * stores it in Session["reportSource"] and redirects.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.recoil
{
	/// <summary>
	/// printrecoil_main 的摘要说明。
	/// </summary>
	public class printrecoil_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtEndDepot;
		protected System.Web.UI.WebControls.TextBox txtStartDepot;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region Web 窗体设计器生成的代码

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				this.txtStartDepot.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('开始仓库编号')");
				this.txtEndDepot.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('结束仓库编号')");
			}

			// The chooser result is used only while ViewState still names the asking box. Both
			// markers are then cleared, and the method returns before HiddenCommon is read again.
			if(Session["thingNumber"]!= null)
			{
				
				if(this.ViewState["KindCommon"]!= null)
				{
					switch(this.ViewState["KindCommon"].ToString())
					{
						case "开始仓库编号":
							this.txtStartDepot.Text = ((string[])Session["thingNumber"])[0];
							this.ViewState["KindCommon"] = null;
							Session["thingNumber"] = null;
							break;

						case "结束仓库编号":
							this.txtEndDepot.Text = ((string[])Session["thingNumber"])[0];
							this.ViewState["KindCommon"] = null;
							Session["thingNumber"] = null;
							break;

					}
					return;
					
				}
			}
			
			if((Request["HiddenCommon"] != null)&&(Request["HiddenCommon"]!= ""))
			{

				switch(Request["HiddenCommon"])
				{
					case "开始仓库编号":
						this.ViewState["KindCommon"] = Request["HiddenCommon"];
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"printrecoil_main");
						break;
					case "结束仓库编号":
						this.ViewState["KindCommon"] = Request["HiddenCommon"];
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"printrecoil_main");
						break;
				}
				
			}

		}

		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.PreRender += new EventHandler(printrecoil_main_PreRender);
		}
		#endregion

		private void printrecoil_main_PreRender(object sender, EventArgs e)
		{
			// Registered empty on every render, so each page sent to the browser starts with an
			// empty HiddenCommon field.
			this.RegisterHiddenField("HiddenCommon","");
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by comparing the sender's string form with "ToolbarButton - "
			// followed by the button name.
			if(sender.ToString() =="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}

			if(sender.ToString() =="ToolbarButton - btnOK")
			{
				if(this.txtEndDepot.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束仓库编号不能空！");
					return;
				}

				if(this.txtYear.Text.Trim()=="")
				{
					JSUtil.Alert(this,"年份不能为空！");
					return;
				}

				try
				{
					int.Parse(this.txtYear.Text);
				}
				catch
				{
					this.txtYear.Text = "";
					JSUtil.Alert(this,"年份类型出错！");
					return;
				}

				if(this.txtMonth.Text.Trim()=="")
				{
					JSUtil.Alert(this,"月份不能为空！");
					return;
				}
				int month = 0;
				try
				{
					month = int.Parse(this.txtMonth.Text);
				}
				catch
				{
					this.txtMonth.Text = "";
					JSUtil.Alert(this,"月份类型出借！");
					return;
				}

				// The month must parse and lie in 1 to 12, so 0 or 13 clears the box and raises an
				// alert.
				if(month<1 || month>12)
				{
					this.txtMonth.Text = "";
					JSUtil.Alert(this,"月份不正确！");
					return;
				}
				
				// Compares the depot numbers as strings, not as numbers: an end of "10" against a
				// start of "9" sorts lower, so that pair is rejected.
				if(this.txtEndDepot.Text.CompareTo(this.txtStartDepot.Text)<0)
				{
					JSUtil.Alert(this,"范围出错，结束仓库编号不能大于起始仓库编号！");
					return;
				}
				
				CrystalDecisions.CrystalReports.Engine.ReportDocument cryRpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
				cryRpt.Load(Server.MapPath(Request.ApplicationPath+"/inventory/Recoil/printRecoilReport.rpt"));
				CrystalDecisions.CrystalReports.Engine.DataDefinition dd = cryRpt.DataDefinition;

				CrystalDecisions.Shared.ParameterValues myParameterValues;
				CrystalDecisions.Shared.ParameterDiscreteValue myParameterDiscreteValue;

				CrystalDecisions.Shared.ParameterDiscreteValue myParameterDiscreteValue2 = new CrystalDecisions.Shared.ParameterDiscreteValue();
				myParameterValues = new CrystalDecisions.Shared.ParameterValues();
				myParameterDiscreteValue2.Value = "系统管理员";
				// Keeps rows whose depot number lies between the two entries as text and whose
				// year and month equal the entered numbers; for example, depots 01 to 05 in month
				// 3.
				dd.GroupSelectionFormula = "{仓储库存_开工数量.仓库编号}>='"+this.txtStartDepot.Text+"' and   {仓储库存_开工数量.仓库编号} <= '"+this.txtEndDepot.Text+"' and  {仓储库存_开工数量.年} = "+this.txtYear.Text+" and  {仓储库存_开工数量.月} = "+this.txtMonth.Text;	
				

				string sCmd1;
				DBZenberia data = new DBZenberia();
				// Looks up the position name for the account in Session["uid"]; if a row is found,
				// its first value replaces the default printer text.
				sCmd1="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
				if(data.ExecuteSelectCommand(sCmd1,"基础信息_岗位编号")>0)
					myParameterDiscreteValue2.Value = data.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();

				myParameterValues.Add(myParameterDiscreteValue2);
				cryRpt.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(myParameterValues);	

				myParameterDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
				myParameterValues=new CrystalDecisions.Shared.ParameterValues();
				myParameterDiscreteValue.Value = "[仓库编号： "+this.txtStartDepot.Text+" --  "+this.txtEndDepot.Text+"]";
				myParameterValues.Add(myParameterDiscreteValue);
				cryRpt.DataDefinition.ParameterFields["选择范围"].ApplyCurrentValues(myParameterValues);

				// Stores the loaded report object in the session for the print page reached by the
				// redirect.
				Session["reportSource"] = cryRpt;
				Response.Redirect(UIUtil.GetCommonPagePath(this.Request) + "/Print/Default.htm");
				
			}

			if(sender.ToString() =="ToolbarButton - btnHelp")
			{
				// Tries a static help page first, then a help entry registered for this page, and
				// alerts only when neither exists.
				if(System.IO.File.Exists(this.Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\recoil\\printrecoil.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/recoil/printrecoil.htm",250);
					return;
				}
				else
				{
					if(DBUtil.IsHelpExists("inventory/recoil/printrecoil.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=inventory/recoil/printrecoil.aspx",250);
						return;
					}
					JSUtil.Alert(this,"帮助不存在！");
					return;
				}
			}
		}
	}
}
