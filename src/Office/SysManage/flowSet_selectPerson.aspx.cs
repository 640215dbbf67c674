/*
 * Dialog for choosing the handler of a workflow step. It lists the job posts from 基础信息_岗位编号 and,
 * once a post is picked, the user accounts assigned to that post. The text area starts with the
 * current value passed in Session["WorkID"]. OK hands the text back through Session["PersonID"],
 * which the step editor's Reflection applies.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
namespace brametra.Office.SysManage
{
	/// <summary>
	/// flowSet_selectPerson 的摘要说明。
	/// </summary>
	public class flowSet_selectPerson : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.ListBox ListBox1;
		protected System.Web.UI.WebControls.ListBox ListBox2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected Toolbar Toolbar1;
		protected System.Web.UI.HtmlControls.HtmlTextArea TEXTAREA1;
		protected System.Web.UI.HtmlControls.HtmlTextArea HiddenTEXTAREA2;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.ListBox HiddenListBox3;
		private DBZenberia DBSelect = new DBZenberia();
		protected System.Data.DataTable DTable;
	
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Page.IsPostBack == false)
			{					
				// Posts are loaded only on the first request; on postbacks the list box keeps its
				// items through view state.
				Show_ListBox();
				TEXTAREA1.Value="";
			}
			// Runs after the clearing above, so the value handed over by the step editor survives;
			// removing it keeps later postbacks from overwriting the user's edits.
			if(Session["WorkID"] != null)
			{
				TEXTAREA1.Value = (string)Session["WorkID"];
				Session.Remove("WorkID");
			}

			// cg=true with txt=ListBox1 means a post was picked and Hidden1 carries the post name;
			// Hidden1 is cleared afterwards so the next request does not reload the same list.
			if(Request.QueryString["cg"] == "true")
			{
				if(Request.QueryString["txt"] == "ListBox1")
				{
					if(Hidden1.Value != null)
					{
						Show_ListBox2(Hidden1.Value );
					}					
				}
				Hidden1.Value = null;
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{   
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Show_ListBox2(string str)
		{
            // Single quotes in the post name are doubled so the name stays a single SQL string
            // literal.
            string DBCommand = " select 基础信息_用户口令.用户帐号 from 基础信息_用户口令 ,基础信息_岗位编号  where 基础信息_用户口令.岗位编号 = 基础信息_岗位编号.岗位编号   and    基础信息_岗位编号.岗位名称='" + str.Replace("'", "''") + "' ";
			DBZenberia DBQuery = new DBZenberia();
			DBQuery.ExecuteSelectCommand(DBCommand,"用户口令_岗位编号");	
			DTable = DBQuery.theDataSet.Tables["用户口令_岗位编号"] ;
			if(DTable != null)
			{
				// The old accounts are removed only when a result table came back, and then each
				// 用户帐号 of the post is added.
				while( ListBox2.Items.Count > 0)
				{
					ListBox2.Items.Remove(ListBox2.Items[0].ToString());
				}
				for(int i = 0 ; i < DTable.Rows.Count ; i++)
				{
					ListBox2.Items.Add(new ListItem(DTable.Rows[i]["用户帐号"].ToString())); 
				}

			}
		}

		private void Show_ListBox()
		{
			string DBCommand = " select 岗位编号, 岗位名称 from 基础信息_岗位编号 order by 岗位编号 ";
			DBZenberia DBQuery = new DBZenberia();
			DBQuery.ExecuteSelectCommand(DBCommand,"岗位编号");
			DTable = DBQuery.theDataSet.Tables["岗位编号"] ;
			if(DTable != null)
			{
				for(int i = 0 ; i < DTable.Rows.Count ; i++)
				{
					ListBox1.Items.Add(DTable.Rows[i]["岗位名称"].ToString());

				}
			}

		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);				
			}
			if(sender.ToString() == "ToolbarButton - btnOk")
			{
				// An empty text area stops with an alert, so this button never stores an empty
				// PersonID.
				if(TEXTAREA1.Value == "")
				{
					JSUtil.Alert(this,"请选择要发送的人！");
					return ;
				}
				Session.Add("PersonID", TEXTAREA1.Value);
				// The chosen text goes back through Session, while returnValue "SubmitForm" is
				// left for the window that opened the dialog.
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseParent(this);
			}
			if(sender.ToString() == "ToolbarButton - btnAbandon")
			{
				TEXTAREA1.Value="";
			}
		}
	}
}
