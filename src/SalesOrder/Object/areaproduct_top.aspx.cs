/*
 * Toolbar frame of the area-product page set. Page_Load turns away requests without a session uid.
 * It enables edit and delete only when strLeft is Yes, which the left frame sends after a row is
 * selected, and enables give-up only when EnablebtnGiveUp is Yes. A button click is matched by the
 * sender's string form: exit closes the parent window, help opens a help page, and the other
 * listed buttons register a startup script that calls the client function of the same name.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Object
{
	public class areaproduct_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{		
			if( Session["uid"] == null || Session["uid"].ToString() =="")
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();  
				return; //不出现要求登陆的情况
			}

			//------设置按钮状态------//
			if(Request["strLeft"]!=null && Request["strLeft"].ToString()=="Yes")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}


			if(Request["EnablebtnGiveUp"]!=null && Request["EnablebtnGiveUp"].ToString()=="Yes")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"放弃",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"放弃",false);
			}
		
		}	
		#region Web Form 设计器生成的代码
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

		#region 处理Toolbar1_ButtonClick事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by sender.ToString(), which must read 'ToolbarButton - '
			// followed by the button ID; a button whose text matches none of these cases does
			// nothing.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			//调用JS脚步
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				string strScript="<script language=JavaScript>";
				strScript+="btnDelete()";
				strScript+="</script>";
				// The registered script is emitted at the end of the form and runs btnDelete()
				// when the response loads, so the delete itself is started from the client.
				RegisterStartupScript("areaproductdelete"+DateTime.Now.ToString(),strScript);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string strScript="<script language=JavaScript>";
				strScript+="btnAdd()";
				strScript+="</script>";
				RegisterStartupScript("areaproductadd"+DateTime.Now.ToString(),strScript);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				string strScript="<script language=JavaScript>";
				strScript+="btnSave()";
				strScript+="</script>";
				RegisterStartupScript("areaproductsave"+DateTime.Now.ToString(),strScript);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				string strScript="<script language=JavaScript>";
				strScript+="btnEdit()";
				strScript+="</script>";
				RegisterStartupScript("areaproductedit"+DateTime.Now.ToString(),strScript);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				string strScript="<script language=JavaScript>";
				strScript+="btnGiveUp()";
				strScript+="</script>";
				RegisterStartupScript("areaproductgiveup"+DateTime.Now.ToString(),strScript);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Looks first for a local help file under the application root mapped to a
				// physical path.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Object\\areaproduct.htm")==true)//先判断本地有没有wiki帮助文件
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Object/areaproduct.htm",250);
					return;
				}
				//如果没有本地wiki帮助文件
				if(DBUtil.IsHelpExists("SalesOrder/Object/areaproduct.aspx")==true)
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Object/areaproduct.aspx",250);	
				}
				else
				{
					ZenberiaDataBase hdb = new ZenberiaDataBase();
					JSUtil.Alert(this,hdb.Info(1400));

				}
			}
		}
		#endregion
	}
}
