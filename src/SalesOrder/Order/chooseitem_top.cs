/*
 * Toolbar frame of the option-choosing dialog. On a first request it sizes the dialog from the
 * menu's stored size. It enables btnDelete only while the main frame has a grid selection in the
 * session. Its buttons act through session flags that chooseitem_main reads after being submitted:
 * "Delete" for removal and "SaveItem" for saving. Exit drops the table and closes the parent.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Configuration;   //调用web.config文件

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// chooseitem_top 的摘要说明。
	/// </summary>
	public class chooseitem_top : Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			//页面安全验证
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			//根据session中保存的菜单号设置该页最大化
			if(!IsPostBack)
			{
				if(Session["nMenuNO"]!=null)
				{
					// The size string must split into exactly three parts with "max" third, in any
					// case, such as "800,600,max". A width or height that fails to parse is left
					// unset and the error is ignored.
					string sizeArr=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(sizeArr!=null)
					{
						string[] strArrFromdbSize=sizeArr.Split(',');
						//修改对话框大小为最大化
						if(strArrFromdbSize.GetUpperBound(0)==2)
						{
							if(strArrFromdbSize[2].ToLower()=="max")
							{
								DialogDblMaxMin1.IsDialogMax=true;
								DialogDblMaxMin1.DialogLeft=-1;
								DialogDblMaxMin1.DialogTop=-1;
								try
								{
									DialogDblMaxMin1.DialogWidth=int.Parse(strArrFromdbSize[0]);
								}
								
								catch
								{
								}
								try
								{
									DialogDblMaxMin1.DialogHeight=int.Parse(strArrFromdbSize[1]);
								}
					
								catch
								{
								}
							}						
						}
					}
				}
			}
			// On postbacks, such as the submits from chooseitem_main, the button follows
			// DataGridSelection. A first request always ends disabled because of the block below.
			if(Session["DataGridSelection"]==null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}
			else
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
			}
			if(!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				// Removing the table means the next opening of the dialog starts with no options
				// chosen.
				Session.Remove("tblItem");
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				// Relies on DataGridSelection being set, which is the only state in which
				// btnDelete is enabled.
				string strSelection = Session["DataGridSelection"].ToString();
				Session.Add("Delete",strSelection);
				// Hands the message, the main frame and its page to JSUtil.Confirm.
				// chooseitem_main reads the Delete value in its Page_Load.
				JSUtil.Confirm(this,new ZenberiaDataBase().Info(1129),"parent.frames[\"frame_main\"].chooseitem_main","chooseitem_main.aspx");
			}
			else if(sender.ToString()=="ToolbarButton - btnSave")
			{
				Session.Add("SaveItem","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].chooseitem_main");
			}
		}
	}
}
