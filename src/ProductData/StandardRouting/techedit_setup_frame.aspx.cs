/*
 * Lets the user choose and order the displayed fields by moving items from lstAll into lstShow. On
 * first load both lists come from the string arrays in session under AllFields and ShowFields, and
 * postbacks rely on view state to keep them. Save writes lstShow's order back to ShowFields, puts
 * the chosen dropdown text in theAddEditNumber and signals SubmitForm through window.returnValue.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// TechEdit_Setup_Frame 的摘要说明。
	/// </summary>
	public class techedit_setup_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnDown;
		protected System.Web.UI.WebControls.Button btnUp;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.ListBox lstShow;
		protected System.Web.UI.WebControls.ListBox lstAll;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button btnAddAll;
		protected System.Web.UI.WebControls.Button btnRemoveAll;
		protected System.Web.UI.WebControls.Button btnRemove;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Adds the odd numbers 1, 3, ..., 49 (i starts at 1 and steps by 2 while i &lt;= 50,
		/// giving 25 items), then selects index 2, the item 5.
		/// </summary>
		private void Set_DropDownList1()
		{
			int i=0;
			for(i=1;i<=50;i=i+2)
			{
				DropDownList1.Items.Add(string.Format("{0}",i.ToString()));
			}
			DropDownList1.SelectedIndex=2;
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if((Session["uid"] == null) ||(Session["uid"].ToString() == ""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!IsPostBack)
			{
				// Without AllFields in session, both lists stay empty and the dropdown is never
				// built.
				if( Session["AllFields"]==null )
				{
					return;
				}

				string[] tFieldCollection = (string[])Session["AllFields"];
				for(int i=0; i<=tFieldCollection.GetUpperBound(0); i++)
				{
					lstAll.Items.Add(tFieldCollection[i]);
				}

				tFieldCollection = (string[])Session["ShowFields"];
				for(int i=0; i<=tFieldCollection.GetUpperBound(0); i++)
				{
					lstShow.Items.Add(tFieldCollection[i]);
				}

				Set_DropDownList1();
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{	
			if( sender.ToString()=="ToolbarButton - btnExit" )
			{
				JSUtil.CloseWindow(this);
			}
			else if( sender.ToString()=="ToolbarButton - btnSave" )
			{
				// The session's KeyField must remain shown; a -1 from UIUtil.GetIndex is taken as
				// absent and stops the save with an alert.
				if(UIUtil.GetIndex(lstShow.Items,Session["KeyField"].ToString())==-1)
				{
					JSUtil.Alert(this, string.Format("关键字段“{0}”必须显示！",Session["KeyField"].ToString()));
					return;
				}
				// Copied in list order, so moves made by btnUp and btnDown become the saved
				// display order.
				string[] tFieldCollection=new string[lstShow.Items.Count];

				for(int i=0; i<lstShow.Items.Count; i++)
				{
					tFieldCollection[i]=lstShow.Items[i].Text;

				}
				Session.Add("ShowFields",tFieldCollection);
				Session.Add("theAddEditNumber",DropDownList1.SelectedItem.Text.ToString());

				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if( lstAll.SelectedIndex==-1 )
			{
				return;
			}
			
				// Fields already in lstShow, matched by text, are skipped; new ones go to the end.
				foreach(ListItem item in lstAll.Items)
				{
					if(item.Selected)
					{
						if( lstShow.Items.FindByText(item.Text)==null )
						{
							lstShow.Items.Add(item.Text);
						}
					}
				}

		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if( lstShow.SelectedIndex==-1 )
			{
				return;
			}			
			// Walking backwards keeps RemoveAt from shifting items not yet visited, which a
			// forward loop would skip.
			for(int i=lstShow.Items.Count-1; i>=0; i--)
			{
				if(lstShow.Items[i].Selected)
				{
					lstShow.Items.RemoveAt(i);
				}
			}
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach(ListItem item in lstAll.Items)
			{
				if( lstShow.Items.FindByText(item.Text)==null )
				{
					lstShow.Items.Add(item.Text);
				}
			}

		}

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			lstShow.Items.Clear();
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if( lstShow.SelectedIndex==-1 )
			{
				return;
			}
			// A selected item moves up one place unless the item above is also selected, so a
			// selected block at the top stays put. Example: A, B, C with B and C selected: i=1
			// gives B, A, C, then i=2 gives B, C, A.
			for(int i=1; i<lstShow.Items.Count; i++)
			{
				if( (lstShow.Items[i].Selected==true) && (lstShow.Items[i-1].Selected==false))
				{
					ListItem tItem=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1,tItem);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if( lstShow.SelectedIndex==-1 )
			{
				return;
			}
			// Mirrors btnUp, scanning from the second-to-last item upward, so a selected item at
			// the bottom stays put.
			for(int i=lstShow.Items.Count-2; i>=0; i--)
			{
				if( (lstShow.Items[i].Selected==true) && (lstShow.Items[i+1].Selected==false))
				{
					ListItem tItem=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1,tItem);
				}
			}
		}
	}
}
