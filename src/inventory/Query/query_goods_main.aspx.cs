/*
 * Dialog that collects a range of item codes and hands it back to its opener as an SQL condition
 * on 物料档案_基本档案.物料编号. The two boxes are filled by hand or through the picker round trip:
 * HiddenCommon names the box, ViewState["KindCommon"] remembers it while the dialog is open, and
 * Session["thingNumber"] brings the chosen code back. On OK the condition goes into
 * Session["EventArg"] with Session["Event"] set to "ShowFilter", and the window closes with
 * returnValue "SubmitForm".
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
	/// query_goods_main 的摘要说明。
	/// </summary>
	public class query_goods_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStartGoods;
		protected System.Web.UI.WebControls.TextBox txtEndGoods;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				// The kind name sent on double-click decides which box the picked code fills.
				txtStartGoods.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('开始物料编号')");
				txtEndGoods.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('结束物料编号')");
			}
				//处理数据选择
				//判断从知识库中传输的信息条件
				if(Session["thingNumber"] != null && ViewState["KindCommon"] != null)
				{
					//获得选择的物料信息
					switch(ViewState["KindCommon"].ToString())
					{
						// The item picker returns a plain string; both keys are cleared so the
						// pick is applied once.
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
					}
				}
			else if(Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
			{
				//选择物料信息
				switch(Request["HiddenCommon"])
				{
					// Both kinds share one filter and one dialog; only KindCommon records which
					// box asked.
					case "结束物料编号":
					case "开始物料编号":
						Session["strWhere"] = "  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						//调用物料单据选择界面
						JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"query_goods_main");
						ViewState["KindCommon"] = Request["HiddenCommon"];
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
			this.PreRender += new System.EventHandler(this.query_goods_main_PreRender);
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
				// Only the end code is required; an empty start sorts before any code, giving an
				// open lower bound. Unlike query_GDepot_main, the range order is not checked.
				if(this.txtEndGoods.Text.Trim() == "")
				{
					JSUtil.Alert(this,"结束编号不能为空！");
					return;
				}
				Session.Add("Event","ShowFilter");
				// The condition is wrapped in parentheses so the caller can join it to other
				// conditions.
				Session.Add("EventArg"," ( 物料档案_基本档案.物料编号>='" + SqlText(txtStartGoods.Text) + "'  and   物料档案_基本档案.物料编号 <='" + SqlText(txtEndGoods.Text) + "') ");
				// returnValue is set before closing, so the modal opener sees "SubmitForm".
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				
			}


		}

		private void query_goods_main_PreRender(object sender, System.EventArgs e)
		{
			// An empty HiddenCommon is registered on every render, so only client script gives it
			// a kind name.
			RegisterHiddenField("HiddenCommon","");
		}
	}
}
