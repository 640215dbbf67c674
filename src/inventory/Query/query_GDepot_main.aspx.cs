/*
 * Dialog that collects a range of item codes and a range of warehouse codes and returns them to
 * its opener as an SQL condition. Pickers use the same HiddenCommon, ViewState["KindCommon"] and
 * Session["thingNumber"] round trip, with four kinds for the start and end of each range. On OK
 * the end values must be present and not sort before the starts. The condition goes into
 * Session["EventArg"] with Session["Event"] set to "ShowFilter", window.returnValue is set to
 * "SubmitForm", and the window closes.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Query
{
	/// <summary>
	/// query_GDepot_main 的摘要说明。
	/// </summary>
	public class query_GDepot_main : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtEndGoods;
		protected System.Web.UI.WebControls.TextBox txtStartGoods;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtEndDepot;
		protected System.Web.UI.WebControls.TextBox txtStartDepot;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				// Each box sends its own kind name, which is later stored in KindCommon to say
				// where the picked value goes.
				txtStartGoods.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('开始物料编号')");
				txtEndGoods.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('结束物料编号')");
				txtStartDepot.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('开始仓库编号')");
				txtEndDepot.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('结束仓库编号')");
			}
				//处理数据选择
				//判断从知识库中传输的信息条件
				if(Session["thingNumber"] != null && ViewState["KindCommon"] != null)
				{
					//获得选择的物料信息
					switch(ViewState["KindCommon"].ToString())
					{
						// The item picker returns a plain string.
						case "开始物料编号":
							txtStartGoods.Text = Session["thingNumber"].ToString(); //得到返回的值
							ViewState["KindCommon"] = null;
							Session["thingNumber"] = null; 
							break;
						case "结束物料编号":
							txtEndGoods.Text = Session["thingNumber"].ToString(); //得到返回的值
							ViewState["KindCommon"] = null;
							Session["thingNumber"] = null; 
							break;
						case "开始仓库编号":
							// The warehouse picker returns a string array; element 0 is the code.
							txtStartDepot.Text = ((string[])Session["thingNumber"])[0];
							ViewState["KindCommon"] = null;
							Session["thingNumber"] = null;  
							break;
						case "结束仓库编号":
							txtEndDepot.Text = ((string[])Session["thingNumber"])[0];
							ViewState["KindCommon"] = null;
							Session["thingNumber"] = null;  
							break;
					}
				}
			else if(Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
			{
				//选择物料信息
				switch(Request["HiddenCommon"])
				{
					// Start and end item kinds share one filter and one dialog; only KindCommon
					// differs.
					case "结束物料编号":
					case "开始物料编号":
						Session["strWhere"] = "  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						//调用物料单据选择界面
						JSUtil.OpenDialog(this,"../Purchase/goodsNumberA_choose.aspx",580,500,"query_GDepot_main");
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					// Start and end warehouse kinds share one dialog in the same way.
					case "结束仓库编号":
					case "开始仓库编号":
						ViewState["KindCommon"] = Request["HiddenCommon"];
						//调用仓库档案
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"query_GDepot_main");
					break;
				}
			}
		}

		private static string SqlText(string value)
		{
			// Doubles single quotes so the value can sit inside a '...' SQL literal; null becomes
			// an empty string.
			return value == null ? "" : value.Replace("'", "''");
		}


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.query_GDepot_main_PreRender);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched by the text of sender.ToString().
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return ;
			}
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				// Only the end boxes are required; an empty start sorts before any code, so the
				// lower bound is effectively open.
				if(this.txtEndGoods.Text.Trim() == "")
				{
					JSUtil.Alert(this,"结束编号不能为空！");
					return;
				}
				if(txtEndDepot.Text.Trim() == "")
				{
					JSUtil.Alert(this,"仓库编号不能为空！");
					return;
				}
				// CompareTo compares strings by the current culture, not as numbers. For example,
				// start "9" and end "10" is rejected because "10" sorts before "9".
				if(txtEndGoods.Text.CompareTo(txtStartGoods.Text) < 0)
				{
					JSUtil.Alert(this,"范围出错，结束物料编号不能小于起始物料编号！");
					return;
				}
				if(txtEndDepot.Text.CompareTo(txtStartDepot.Text) < 0)
				{
					JSUtil.Alert(this,"范围出错，结束仓库编号不能小于起始仓库编号！");
					return;
				}
	
				// The whole condition is wrapped in one pair of parentheses, so the caller can
				// join it to other conditions with and.
				string strSql = " ( 物料档案_基本档案.物料编号>='" + SqlText(txtStartGoods.Text) + "'  and   物料档案_基本档案.物料编号 <='" + SqlText(txtEndGoods.Text) + "' " ;
				strSql += " and  仓储库存_平均成本.仓库编号 >='" + SqlText(txtStartDepot.Text) + "'  and  仓储库存_平均成本.仓库编号 <= '" + SqlText(txtEndDepot.Text) + "') ";
				Session.Add("Event","ShowFilter");
				Session.Add("EventArg",strSql);
				// returnValue is set before closing, so the opener of the modal dialog can see
				// "SubmitForm".
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				
			}


		}

		private void query_GDepot_main_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers an empty HiddenCommon on every render so only client script can give it
			// a kind name.
			RegisterHiddenField("HiddenCommon","");
		}
	}
}
