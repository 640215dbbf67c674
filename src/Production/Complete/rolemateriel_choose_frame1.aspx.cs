/*
 * Form for entering a start and an end production order number. A request with db=true and a box
 * name in txtdb opens the order chooser. It also records in ViewState "no" which box asked: 1 for
 * start, 2 for end. On a later load, a session "ProductionID" is copied into that box and both
 * entries are removed. The Yes button requires the end number, stores both numbers in session
 * "strData", sets the return value and closes the window.
 */
namespace brametra.Production.Complete
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI.WebControls;
	using Microsoft.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// rolemateriel_choose_frame1 的摘要说明。
	/// </summary>
	public class rolemateriel_choose_frame1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox bgProduceID;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox endProduceID;
		protected System.Web.UI.WebControls.Label Label5;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if(Request.QueryString["db"]=="true")
			{
				//Cancel Log
				JSUtil.ExecuteBlock(this, "window.document.rolemateriel_choose_frame.action='rolemateriel_choose_frame.aspx?bl=false';");
				//Initialize global variable
				JSUtil.ExecuteBlock(this, "window.document.rolemateriel_choose_frame.action='rolemateriel_choose_frame.aspx?db=false';");
				// Both scripts above set the same form action, so the second one, with db=false,
				// is what the next submit uses, and this branch is not re-entered.
				OnDBClick(Request.QueryString["txtdb"]);
				return;
			}

	
			if(Session["ProductionID"] !=null )
			{
				
				if(this.ViewState["no"] !=null)
				{	
					// Any other value of "no" leaves the session entry in place.
					if((int)this.ViewState["no"]==1 ||(int)this.ViewState["no"]==2)
					{
						if((int)this.ViewState["no"]==1)
						{
							bgProduceID.Text = Session["ProductionID"].ToString();
							this.ViewState.Remove("no");
							Session.Remove("ProductionID");
						}
						else if((int)this.ViewState["no"]==2)
						{					
							endProduceID.Text = Session["ProductionID"].ToString();
							this.ViewState.Remove("no");
							Session.Remove("ProductionID");
						}			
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

		}
		#endregion

		private void OnDBClick(string DBClick)
		{			
			if(DBClick == "bgProduceID" || DBClick == "endProduceID")
			{
				JSUtil.OpenDialog(this, "rolemateriel_chooseOrderer_dialog.aspx", 550, 450,"rolemateriel_choose_frame");
				if(DBClick == "bgProduceID")
				{this.ViewState.Add("no",1);	}

				if(DBClick == "endProduceID")
				{this.ViewState.Add("no",2);	}		
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")		
			{
				Session.Remove("Event");
				//关闭主窗体
				JSUtil.CloseParent(this);
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnYes")		
			{
				// Only the end number is required; an empty start number is stored as an empty
				// string.
				if(endProduceID.Text.Trim()=="")
				{
					JSUtil.Alert(this, "结束生产订单单号或行号不能为空！");
					return ;
				}

				//设置返回值
				string[] strData =new string[2];
				strData[0] = bgProduceID.Text.Trim();
				strData[1] = endProduceID.Text.Trim();
				// Index 0 holds the start number and index 1 the end number.
				Session.Add("strData", strData) ;  
				//设置返回值
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

		}

	}
}
