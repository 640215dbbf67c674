/*
 * Lets the user choose which fields a list shows, in what order, and which one to sort by, working
 * on session state shared with the page that opened it. Page_Load fills the two list boxes once
 * from the AllFields and ShowFields string arrays. The add, remove and move buttons then edit only
 * the shown list, and each one that changes its content rebuilds the sort choices. Saving writes
 * ShowFields, OrderField and Event "ShowAll" back to session, returns "SubmitForm" to the opener
 * and closes.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	/// <summary>
	/// Summary description for provider_setup_frame.
	/// </summary>
	public class provider_setup_frame : System.Web.UI.Page
	{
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

		/// <summary>
		/// Rebuilds the sort list from the currently shown fields, led by a no-sort entry whose
		/// value is the string "null". Fields whose text appears wrapped as {*name*} inside the
		/// NoOrderFields session string are left out.
		/// </summary>
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();			
			ListItem i=new ListItem("不排序","null");
			ddlOrder.Items.Add(i);
			foreach(ListItem item in lstShow.Items)
			{
				if(Session["NoOrderFields"].ToString().IndexOf("{*"+item.Text+"*}")==-1)	
					ddlOrder.Items.Add(item.Text);
			}
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				// Without AllFields in session, both lists stay empty.
				if(Session["AllFields"]==null) return;

				string[] s=(string[])Session["AllFields"];
				for(int i=0;i<=s.GetUpperBound(0);i++)
				{
					lstAll.Items.Add(s[i]);
				}
				s=(string[])Session["ShowFields"];
				for(int i=0;i<=s.GetUpperBound(0);i++)
				{
					lstShow.Items.Add(s[i]);
				}
				FillOrderField();
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(lstAll.SelectedIndex==-1)
			{
				return;
			}
			foreach(ListItem item in lstAll.Items)
			{
				// Only selected items whose text is not already shown are added, so pressing Add
				// twice leaves no duplicates.
				if(item.Selected && lstShow.Items.FindByText(item.Text)==null)
				{
					lstShow.Items.Add(item.Text);
				}
			}
			FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach(ListItem item in lstAll.Items)
			{
                if(lstShow.Items.FindByText(item.Text)==null)
				{
					lstShow.Items.Add(item.Text);
				}
			}
			FillOrderField();
		}

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			lstShow.Items.Clear();
			FillOrderField();
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1)
			{
				return;
			}

			// Walks backwards so that RemoveAt does not shift the items not yet visited.
			for(int i=lstShow.Items.Count-1;i>=0;i--)
			{				
				if(lstShow.Items[i].Selected)
				{
					lstShow.Items.RemoveAt(i);
				}
			}
			FillOrderField();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				// The session's KeyField must stay among the shown fields, otherwise nothing is
				// saved.
				if(UIUtil.GetIndex(lstShow.Items,Session["KeyField"].ToString())==-1)
				{
					JSUtil.Alert(this,"关键字段“"+Session["KeyField"].ToString()+"”必须显示！");
					return;
				}
				
				string[] s=new string[lstShow.Items.Count];
				for(int i=0;i<lstShow.Items.Count;i++)
				{
					s[i]=lstShow.Items[i].Text;
				}


				Session.Add("ShowFields",s);
				Session.Add("OrderField",ddlOrder.SelectedItem.Value);

				Session.Add("Event","ShowAll");
				
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");

				JSUtil.CloseWindow(this);
			}
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1)
				return;

			// A selected item moves up only past an unselected neighbour, so a selected block
			// moves as one: [A, B*, C*] becomes [B, A, C] at i=1 and then [B, C, A] at i=2. An
			// item already at the top stays where it is.
			for(int i=1;i<lstShow.Items.Count;i++)
			{
				if(lstShow.Items[i].Selected && !lstShow.Items[i-1].Selected)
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

			// Mirror of the up move, scanning from the bottom so that a selected block slides down
			// one place together.
			for(int i=lstShow.Items.Count-2;i>=0;i--)
			{
				if(lstShow.Items[i].Selected && !lstShow.Items[i+1].Selected)
				{
					ListItem item=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1,item);
				}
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
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion

	}
}
