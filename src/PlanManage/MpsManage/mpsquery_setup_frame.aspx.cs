/*
 * Lets a logged-in user choose which columns mpsquery_right shows, in what order, and which column
 * sorts the rows. On the first load lstAll is filled from Session["AllFields"] and lstShow from
 * Session["ShowFields"]. The add, remove and move buttons then edit lstShow over postbacks, and
 * every change to its contents rebuilds the sort list. Save writes ShowFields and OrderField back
 * to Session and sets Event to ShowAll. It then sets window.returnValue to "SubmitForm" and closes
 * the window.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MpsManage
{
	/// <summary>
	/// mpsquery_setup_frame 的摘要说明.
	/// </summary>
	public class mpsquery_setup_frame : System.Web.UI.Page
	{
		//进入该网页时必须已登录//

		protected System.Web.UI.WebControls.Button btnDown;
		protected System.Web.UI.WebControls.Button btnUp;
		protected System.Web.UI.WebControls.DropDownList ddlOrder;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.ListBox lstShow;
		protected System.Web.UI.WebControls.ListBox lstAll;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button btnAddAll;
		protected System.Web.UI.WebControls.Button btnRemoveAll;
		protected System.Web.UI.WebControls.Button btnRemove;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//开始编写代码//
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			if(!IsPostBack)
			{			
				//取出字段集合//
				if(Session["AllFields"]==null)
					return;
				//为所有字段控件添加数据//
				string [] strFirstFields=(string[])Session["AllFields"];
				for(int i=0;i<=strFirstFields.GetUpperBound(0);i++)
				{                                     
					lstAll.Items.Add(strFirstFields[i]);
				}					

				//显示字段//
				strFirstFields=(string[])Session["ShowFields"];
				for(int i=0;i<=strFirstFields.GetUpperBound(0);i++)
				{                                     
					lstShow.Items.Add(strFirstFields[i]);
				}			

				FillOrderField();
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
			Toolbar1.ButtonClick +=new System.EventHandler(Toolbar1_ButtonClick);
			btnRemove.Click +=new System.EventHandler(btnRemove_Click);
			btnRemoveAll.Click +=new System.EventHandler(btnRemoveAll_Click);
			btnAddAll.Click +=new System.EventHandler(btnAddAll_Click);
			btnAdd.Click +=new System.EventHandler(btnAdd_Click);
			btnUp.Click +=new System.EventHandler(btnUp_Click);
			btnDown.Click +=new System.EventHandler(btnDown_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			
			//保存筛选条件及排序字段//
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				
				// Saving is refused while the key field from Session["KeyField"] is not in
				// lstShow; a GetIndex result of -1 counts as absent.
				if(UIUtil.GetIndex(lstShow.Items,Session["KeyField"].ToString())==-1)
				{
					JSUtil.Alert(this,"关键字段“" + Session["KeyField"].ToString() + "”必须显示！");
					return;
				}

				//构造显示字段//
				string[] strStrShowFields=new string[lstShow.Items.Count];
				for(int i=0;i<lstShow.Items.Count;i++)
				{
					strStrShowFields[i]=lstShow.Items[i].Text;
				}
				Session.Add("ShowFields",strStrShowFields);
				
				//构造排序//
				if(ddlOrder.SelectedItem.Value!="null")
				{
					Session.Add("OrderField",ddlOrder.SelectedItem.Value);
				}
				else
				{
					Session.Remove("OrderField");
				}

				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
		}
		/// <summary>
		/// Rebuilds the sort choices from lstShow, so only shown columns can be chosen. A field is
		/// skipped when NoOrderFields contains it written as {*name*}. The current sort choice is
		/// lost on each rebuild.
		/// </summary>
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();
			ListItem item=new ListItem("不排序","null");
			ddlOrder.Items.Add(item);
			foreach(ListItem theItem in lstShow.Items)
			{
				if(Session["NoOrderFields"].ToString().IndexOf("{*" + theItem.Text + "*}")==-1)
				{
					ddlOrder.Items.Add(theItem.Text);
				}
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			//把所有字段框中的选中项移到显示字段中//
			if(lstAll.SelectedIndex==-1)
				return;
			foreach(ListItem item in lstAll.Items)
			{
				// Matching by text keeps lstShow free of duplicates.
				if(item.Selected && lstShow.Items.FindByText(item.Text)==null)
				{
					lstShow.Items.Add(item.Text);
				}
			}
			FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			//把所有字段框中的所有项全部移到显示字段框//
			foreach(ListItem item in lstAll.Items)
			{
				if(lstShow.Items.FindByText(item.Text)==null)
				{
					lstShow.Items.Add(item.Text);
				}
			}
			FillOrderField();
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			//把显示字段框中选中的项移到所有字段框中//
			if(lstShow.SelectedIndex==-1)
				return;

			// The loop runs backwards so RemoveAt does not shift items that are still to be
			// checked.
			for(int i=lstShow.Items.Count-1;i>=0;i--)
			{
				if(lstShow.Items[i].Selected)
				{
					lstShow.Items.RemoveAt(i);
				}
			}
			FillOrderField();
		}

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			lstShow.Items.Clear();
			FillOrderField();
		}

		/// <summary>
		/// Moves each selected item up one place unless the item above it is also selected. This
		/// keeps a selected block at the top in place. Example: with A, B and C, and B and C
		/// selected, the result is B, C, A. The sort list isn't rebuilt because the contents are
		/// unchanged.
		/// </summary>
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1)
				return;

			for(int i=1;i<lstShow.Items.Count;i++)
			{
				if(lstShow.Items[i].Selected && ! lstShow.Items[i-1].Selected)
				{
					ListItem item=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1,item);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1)
				return;

			// Mirrors btnUp, scanning from the second-last item toward the start so each selected
			// item moves one place down.
			for(int i=lstShow.Items.Count-2;i>=0;i--)
			{
				if(lstShow.Items[i].Selected && ! lstShow.Items[i+1].Selected)
				{
					ListItem item=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1,item);
				}
			}
		}
	}
}
