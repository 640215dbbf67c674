/*
 * Renames one book category. On the first request the box is filled from the first entry of
 * Session DataGridSelection, which booksliterature_class_main builds from the selected grid rows.
 * Save rejects an empty name, runs EditClass, sets Session Event to ShowAll and closes the window.
 */
namespace brametra.Office.InnerResource
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;

	public class booksliterature_class_edit_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtClassName;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		// 声明数据访问层对象
		protected DBZenberia ff_database=new DBZenberia();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{	
				// The cast has no null test, so a selection must exist before this page opens.
				// booksliterature_class_main sets the key to null when nothing is selected.
				txtClassName.Text = ((string[])Session["DataGridSelection"])[0];
				ViewState["EditSuccess"] = null  ;
			}
		   
		}

		private int EditClass()
		{

			// Every row whose name equals the originally selected name gets the new, trimmed name.
			// The old name comes from Session because the box already holds the edited text.
			string _sqlUpdateCommandStr=string.Format("UPDATE  协同办公_图书类别 SET 类别名称='{0}'  WHERE 类别名称='{1}'",
				txtClassName.Text.Trim().Replace("'","''"),((string[])Session["DataGridSelection"])[0].Replace("'","''"));
			try
			{
					ff_database.ExecuteModifyCommand(_sqlUpdateCommandStr);
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,String.Format("修改[协同办公_图书类别]，图书类别='{0}'",this.txtClassName.Text));

			}
			catch (Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错！原因为：\n" + ex.Message);
				return -1;
			}	
			return 0;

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

			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				if (ViewState["EditSuccess"] != null)
				{
					Session.Add("Event","ShowAll");
				}

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");//保证父窗口回刷
				JSUtil.CloseWindow(this);
			}

			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				if(this.txtClassName.Text=="")
				{
					JSUtil.Alert(this,"[图书类别]不能为空，请填写！");
					return ;
				}

				if(EditClass()== -1)
				{
					return  ;
				}

				ViewState.Add("AddSuccess","True");
				Session.Add("Event","ShowAll");

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");//保证父窗口回刷
				JSUtil.CloseWindow(this);
			}
		}
		
	}
}
