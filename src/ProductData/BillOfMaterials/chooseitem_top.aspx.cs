/*
 * Runs the toolbar frame of the feature selection dialog. It sizes the dialog from menu settings
 * and enables Delete only when the main frame has stored a row selection. Button clicks become
 * session flags that chooseitem_main reads after its form is submitted.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;


/// <summary>
/// chooseitem_top 的摘要说明。
/// </summary>
namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Define the toolbar botton for selecting features.
	/// </summary>
	public class chooseitem_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			
			//check if login
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}			

			if(!IsPostBack)
			{
				//设定本窗口的大小,如果最大化到屏幕大小
				if(Session["nMenuNO"]!=null)
				{
					string strMenuDialogSize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(strMenuDialogSize!=null)
					{
						string[] arrayMenuDialogSize=strMenuDialogSize.Split(',');
						//当证长度是3且第3项是最大化,则表示最大化显示
						if(arrayMenuDialogSize.GetUpperBound(0)==2 && arrayMenuDialogSize[2].ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax=true;
							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							try
							{
								DialogDblMaxMin1.DialogWidth=int.Parse(arrayMenuDialogSize[0]);
							}
							catch{}
							try
							{
								DialogDblMaxMin1.DialogHeight=int.Parse(arrayMenuDialogSize[1]);
							}
							catch{}
						}
					}
				}

			}

			// DataGridSelection is set by the main frame, which submits this form whenever its row
			// selection changes.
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
				// A first request always starts with Delete disabled.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}
		}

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
			this.Toolbar1.ButtonClick+=new EventHandler(Toolbar1_ButtonClick);
		    this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// Buttons are told apart by the sender's string form, which includes the button ID.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{		
				Session.Remove("tblItem");
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				string strDel;
				strDel=Session["DataGridSelection"].ToString();
				// The selected row text becomes the Delete flag that the main frame's Page_Load
				// consumes.
				Session.Add("Delete",strDel);
				JSUtil.Confirm(this,new ZenberiaDataBase().Info(1129),
					"parent.frames[\"frame_main\"].chooseitem_main",
					"chooseitem_main.aspx"
					);
			}
			else if(sender.ToString()=="ToolbarButton - btnSave")
			{
				// Submitting the main frame's form makes its Page_Load collect the codes and close
				// the dialog.
				Session.Add("SaveItem","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].chooseitem_main");
			}
		}

	}
}
