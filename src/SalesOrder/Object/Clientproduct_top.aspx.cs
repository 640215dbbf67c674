/*
 * Toolbar frame for the client-product pages: it enables buttons based on request values and
 * forwards each click to a matching client-side function by emitting a startup script. Edit and
 * delete are enabled only when strLeft is "Yes", which the left frame sends after a row is
 * selected. Give-up is enabled only when EnablebtnGiveUp is "Yes". Help tries a static page first,
 * then a database-held help page, and otherwise shows the message from Info(1400).
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// clientproduct_top 的摘要说明。
	/// </summary>
	public class clientproduct_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
            // 在此处放置用户代码以初始化页面
			#region 返回登陆页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();    //停止页面的执行，并引发EndRequest事件			
				return;
			}
			#endregion

			//从left页面中保存Session值，该值主要控制Toolbar的功能
			if( (Request["strLeft"] != null) && (Request["strLeft"].ToString() == "Yes"))
			{
				// Request[...] searches the query string, form, cookies and server variables, so
				// the flag can arrive either way. Any other value, or none, disables both buttons.
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}

			if( (Request["EnablebtnGiveUp"] != null) && (Request["EnablebtnGiveUp"].ToString() == "Yes"))
			{
				UIUtil.EnableToolbarButton(Toolbar1,"放弃",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"放弃",false);
			}    
		}

		#region OnInit
		protected override void OnInit(EventArgs e)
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

		#region Toolbar1_ButtonClick
		/// <summary>
		/// Buttons are matched on sender.ToString(), which reads "ToolbarButton - " plus the button
		/// ID; a renamed button stops matching, and its click does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}

			//删除
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				string strScript = "<script language=JavaScript>";
				strScript += "btnDelete()";
				strScript += "</script>";

				//JavaScript方法
				RegisterStartupScript("clientproductdelete" + System.DateTime.Now.ToString(),strScript);
				return;
			}

			//添加
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string strScript = "<script language=JavaScript>";
				strScript += "btnAdd()";
				strScript += "</script>";
				
				RegisterStartupScript("clientproductadd" + System.DateTime.Now.ToString(),strScript);				
				return;
			}

			//保存
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				string strScript = "<script language=JavaScript>";
				strScript += "btnSave()";
				strScript += "</script>";
				
				RegisterStartupScript("clientproductsave" + System.DateTime.Now.ToString(),strScript);				
				return;
			}

			//修改
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				string strScript = "<script language=JavaScript>";
				strScript += "btnEdit()";
				strScript += "</script>";
				
				RegisterStartupScript("clientproductedit" + System.DateTime.Now.ToString(),strScript);				
				return;
			}


			//放弃
			if(sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				string strScript = "<script language=JavaScript>";
				strScript += "btnGiveUp()";
				strScript += "</script>";
				
				RegisterStartupScript("clientproductgiveup" + System.DateTime.Now.ToString(),strScript);			
				return;
			}

			//帮助
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				if(  System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\SalesOrder\Object\clientproduct.htm")  )
				{
					JSUtil.OpenIEWindowRight(this, "../../help/SalesOrder/Object/clientproduct.htm" ,250);
				}
				else
				{					
					if(DBUtil.IsHelpExists("SalesOrder/Object/clientproduct.aspx") == true )
					{
						JSUtil.OpenIEWindowRight(this, @"../../CommonPage/help.aspx?FileName=SalesOrder/Object/clientproduct.aspx",250);
					}
					else
					{
						ZenberiaDataBase hexiebase = new ZenberiaDataBase() ;
						JSUtil.Alert(this,  hexiebase.Info(1400) );        
					}
				}
			}
		}
		#endregion
	}
}
