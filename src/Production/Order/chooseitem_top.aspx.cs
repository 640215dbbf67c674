/*
 * Runs the toolbar frame of the option dialog, which talks to the main frame only through session
 * values and form submits. On first load it may maximise the dialog using the menu's stored size.
 * It enables Delete only while Session["DataGridSelection"] is set. Delete stores the selection in
 * Session["Delete"] and asks for confirmation before reloading the main frame; Save sets
 * Session["SaveItem"] and submits that frame; Exit drops the table and closes the window.
 */
namespace brametra.Production.Order
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	/// <summary>
	///		ChooseItemDialog 的摘要说明。
	/// </summary>
	public class chooseitem_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack && Session["nMenuNO"] != null)		//第一次装载本页
			{
				//检查在菜单定义中，该菜单是否定义了对话框尺寸，有定义则使用，否则用默认值
				string DlgSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
				if(DlgSize != null)
				{
					string[] Sizes=DlgSize.Split(',');
					if (Sizes.GetUpperBound(0)==2 && Sizes[2].ToLower()=="max")
					{
						DialogDblMaxMin1.IsDialogMax=true;						//设置最大化
						DialogDblMaxMin1.DialogLeft=-1;
						DialogDblMaxMin1.DialogTop=-1;	
						try
						{
							DialogDblMaxMin1.DialogWidth=int.Parse(Sizes[0]);	//使用菜单项中定义的Width
						}
						catch
						{
						}
						try
						{
							DialogDblMaxMin1.DialogHeight=int.Parse(Sizes[1]);	//使用菜单项中定义的Height
						}
						catch
						{
						}
					}
				}
			}
			//数据网格控件选中行为空时工具条"删除"按钮不可用,选中行非空时工具条"删除"按钮可用
			if(Session["DataGridSelection"]==null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}
			else
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
			}

			if (!IsPostBack)
			{
				// A first load always starts with Delete disabled, overriding the check above.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}
		}

		#region Web 窗体设计器生成的代码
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

		//工具条点击事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text.
			if (sender.ToString() == "ToolbarButton - btnExit")		//关闭此窗口
			{
				Session.Remove("tblItem");
				JSUtil.CloseParent(this);		//关闭窗口，
			}
			else if (sender.ToString() == "ToolbarButton - btnDelete")		//删除选中选项
			{	//保存选中项
				//确认操作
				string strItem=Session["DataGridSelection"].ToString();
				Session.Add("Delete",strItem);
				ZenberiaDataBase hb=new ZenberiaDataBase();
				JSUtil.Confirm(this,hb.Info(1129),"parent.frames[\"frame_main\"].chooseitem_main","chooseitem_main.aspx");
			}
			else if (sender.ToString() == "ToolbarButton - btnSave")		//保存所有选项
			{
				Session.Add("SaveItem","yes");
				//提交表单	
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].chooseitem_main");
			}
		}
	}
}
