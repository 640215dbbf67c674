/*
 * Toolbar frame of the order audit page, available only while Session["uid"] is set. Edit, Save
 * and GiveUp each store their name in Session["Event"] and then post the "main" frame's form,
 * whose Page_Load acts on the event. Query opens auditingorder_query.aspx as a dialog, Exit closes
 * the parent window, and Help opens a static help page, a help record, or an alert.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		auditingorder_top 的摘要说明。
	/// </summary>
	public class auditingorder_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		#region 页面初始化

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a login, the user is redirected and the response ends before any toolbar
			// handling.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!IsPostBack)
			{
				Session["Event"] = null;
			}
		}


		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 工具栏
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{

			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}

			if(sender.ToString() == "ToolbarButton - btnQuery")
			{
				

				JSUtil.OpenDialog(this, "auditingorder_query.aspx", 340, 240,"parent.frames[\"main\"].auditingorder_main");

			}


			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				Session.Add("Event","Edit");
				// The script checks the main frame's grid. One row means only the header exists,
				// so it alerts and submits the hidden frame instead of posting the main form.
				string strScript="<script language=javascript>";
				strScript+="if(parent.frames[\"main\"].auditingorder_main.document.all.DataGridPro1_theDataGrid.rows.length==1)\n ";
				strScript+="{alert('无数据！');\n  parent.frames[\"hidden\"].auditingorder_hidden.submit();}";
				strScript+="else \n";
				strScript+=" { parent.frames[\"main\"].auditingorder_main.action=\"auditingorder_main.aspx\";\n ";
				strScript+="   parent.frames[\"main\"].auditingorder_main.submit();}\n";
				strScript+="</script>";
				// The current time is appended to the key, so a script is registered for each
				// click.
				RegisterStartupScript("auditing1"+System.DateTime.Now.ToString(),strScript);
			}

			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				Session.Add("Event","Save");
				string strScript="<script language=javascript>";
				strScript+="if(parent.frames[\"main\"].auditingorder_main.document.all.DataGridPro1_theDataGrid.rows.length==1)\n ";
				strScript+="{alert('无任何数据！'); parent.frames[\"hidden\"].auditingorder_hidden.submit();}";
				strScript+="else \n";
				// Save also requires EidtState to be "1", the value the main page writes while
				// editing is active.
				strScript+="if(parent.frames[\"main\"].auditingorder_main.document.all.EidtState.value=='0')\n ";
				strScript+="{alert('请先修改！');  parent.frames[\"hidden\"].auditingorder_hidden.submit();}";
				strScript+="else \n";
				strScript+=" { parent.frames[\"main\"].auditingorder_main.action=\"auditingorder_main.aspx\";\n ";
				strScript+="   parent.frames[\"main\"].auditingorder_main.submit();}\n";
				strScript+="</script>";
				RegisterStartupScript("save1"+System.DateTime.Now.ToString(),strScript);
			}

			// GiveUp posts the main form without checking rows or edit state.
			if(sender.ToString() == "ToolbarButton - btnGiveUp")
			{
				Session.Add("Event","GiveUp");
				JSUtil.ExecuteStartup(this,"parent.frames[\"main\"].auditingorder_main.action=\"auditingorder_main.aspx\";");
				JSUtil.SubmitForm(this,"parent.frames[\"main\"].auditingorder_main");
			}
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Looks for a static help file first, then for a help record through DBUtil, and
				// otherwise shows the message that Info returns for code 1400.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Order\\auditingorder.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Purchase/Order/auditingorder.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("Purchase/Order/auditingorder.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Order/auditingorder.aspx",250);
					}
					else
					{
						ZenberiaDataBase myerr=new ZenberiaDataBase ();
						JSUtil.Alert(this,myerr.Info(1400));
					
					}

				}
			}

		}

		#endregion

	}
}
