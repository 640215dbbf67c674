/*
 * Lets a user pick a post in ListBox1 and see the accounts that hold that post in ListBox2, then
 * hands the chosen person back to the window that opened it. On first load ListBox1 is filled with
 * every post name. When the query string carries cg=true and txt=ListBox1, the post name in
 * Hidden1 is used to refill ListBox2. The OK button copies Hidden2 into Session["PersonID"], sets
 * window.returnValue to "SubmitForm" and closes the parent. The Exit button only closes the
 * window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.office.ComManage
{
	/// <summary>
	/// flowWork_user_select 的摘要说明。
	/// </summary>
	public class flowWork_user_select : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.ListBox ListBox2;
		protected System.Web.UI.WebControls.ListBox ListBox1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Data.DataTable DTable;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Show_ListBox();
			}
			
			if(Request.QueryString["cg"]=="true")
			{
				if(Request.QueryString["txt"]=="ListBox1")
				{
					if(Hidden1.Value!=null)
					{
						Show_ListBox2(Hidden1.Value);
					}
				}
				// Hidden1 is cleared after every cg=true request, so a post name from an earlier
				// request is not reused on the next postback.
				Hidden1.Value=null;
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

		#region 自定义函数
		private void Show_ListBox2(string str)
		{
			// Single quotes are doubled so a post name such as A'B stays inside one SQL string
			// literal as 'A''B'.
			string SQLCommand=" select 基础信息_用户口令.用户帐号 from 基础信息_用户口令 ,基础信息_岗位编号  where "
				            +" 基础信息_用户口令.岗位编号 = 基础信息_岗位编号.岗位编号   and "
				            +"    基础信息_岗位编号.岗位名称='"+str.Replace("'","''")+"' ";
			
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(SQLCommand,"用户口令_岗位编号");
			DTable=db.theDataSet.Tables["用户口令_岗位编号"];
			if(DTable!=null)
			{
				// Items are removed from the front until the list is empty, so no accounts from
				// the previously chosen post remain.
				while(ListBox2.Items.Count>0)
				{
					ListBox2.Items.Remove(ListBox2.Items[0].ToString());
				}
				for(int i=0;i<DTable.Rows.Count;i++)
				{
					ListBox2.Items.Add(new ListItem(DTable.Rows[i]["用户帐号"].ToString()));
				}
			}
		
			
		}
		
		private void Show_ListBox()
		{
			string SQLCommand=" select 岗位编号, 岗位名称 from 基础信息_岗位编号 order by 岗位编号 ";
			
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(SQLCommand,"岗位编号");
			DTable=db.theDataSet.Tables["岗位编号"];
			if(DTable!=null)
			{
				for(int i=0;i<DTable.Rows.Count;i++)
				{
					ListBox1.Items.Add(DTable.Rows[i]["岗位名称"].ToString());
				}
			}
			
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Toolbar buttons are told apart by the text of sender.ToString(), so these strings
			// must match the button IDs in the markup.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnOk")
			{
				// An empty Hidden2 means nobody was chosen, so the page alerts and stops without
				// writing to the session.
				if(Hidden2.Value=="")
				{
					JSUtil.Alert(this,"请选择要发送的人!");
					return;
				}
				
				Session["PersonID"]=Hidden2.Value;
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseParent(this);
			}
		}

		
		
	}
}
