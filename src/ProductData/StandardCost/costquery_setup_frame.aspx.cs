/*
 * Lets a logged-in user choose which fields a cost query shows, in what order, and which one it
 * sorts by. First load copies the full and visible field lists from session into two list boxes,
 * and postbacks edit the visible list, rebuilding the sort drop-down after each add or remove.
 * Save writes the visible fields, the sort field and a "ShowAll" event back to session and closes
 * with return value "SubmitForm"; Exit just closes.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;	   //在Imports语句中添加这个名字空间可以方便地访问到各种企业控件。

namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// costquery_setup_frame 的摘要说明。
	/// </summary>
	public class costquery_setup_frame : System.Web.UI.Page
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
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{	
			//对于所有 Toolbar 的页面，这段代码必须出现。
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Requests without a user id go to the login page and the response ends, so
				// nothing below runs for them.
				Response.Redirect(ResolveUrl("~/PleaseLogin.aspx"));
				Response.End();
			}
			
			if (!IsPostBack)
			{
				// Without AllFields both lists stay empty; once it is set, ShowFields must be set
				// too, as it is cast and walked right after.
				if (Session["AllFields"] == null) 
					return;
				string[] strArrayAllFields = (string[])Session["AllFields"];
				for (int i = 0; i <= strArrayAllFields.GetUpperBound(0); i++)
				{
					lstAll.Items.Add(strArrayAllFields[i]);
				}

				strArrayAllFields = (string[])Session["ShowFields"];
				for (int i = 0; i <= strArrayAllFields.GetUpperBound(0); i++)
				{
					lstShow.Items.Add(strArrayAllFields[i]);
				}

				FillOrderField();
			}
		}

		/// <summary>
		/// Rebuilds the sort list: a no-sort entry whose value is the text "null", then each
		/// visible field not written as {*name*} in the NoOrderFields session string, which must be
		/// set. E.g. NoOrderFields "{*A*}" with visible A and C gives the no-sort entry and C. The
		/// clear resets any earlier sort choice.
		/// </summary>
		private void FillOrderField() 
		{
			ddlOrder.Items.Clear();
			ListItem objListItem = new ListItem("不排序", "null");
			ddlOrder.Items.Add(objListItem);
			foreach (ListItem field in lstShow.Items)
			{
				if (Session["NoOrderFields"].ToString().IndexOf("{*" + field.Text + "*}") == -1)
					ddlOrder.Items.Add(field.Text);
			}
		}
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if (lstAll.SelectedIndex == -1) 
				return;
			foreach(ListItem li in lstAll.Items)
			{
				// A field already shown with the same text is skipped, so the visible list never
				// holds duplicates.
				if (li.Selected && lstShow.Items.FindByText(li.Text) == null) 
				{
					lstShow.Items.Add(li.Text);
				}
			}
			FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach(ListItem li in lstAll.Items)
			{
				if (lstShow.Items.FindByText(li.Text) == null) 
				{
					lstShow.Items.Add(li.Text);
				}
			}
			FillOrderField();
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1) return;
			// Walks backwards so each removal doesn't shift items still to be checked.
			for( int i = lstShow.Items.Count - 1; i >= 0; i--)
			{
				if (lstShow.Items[i].Selected) 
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				// Save is refused with an alert when the KeyField session value isn't among the
				// visible items.
				if (UIUtil.GetIndex(lstShow.Items, Session["KeyField"].ToString()) == -1) 
				{
					JSUtil.Alert(this, "关键字段“" + Session["KeyField"].ToString() + "”必须显示！");
					return;
				}
				string[] strArrayShowFields = new string[lstShow.Items.Count];
				for (int i = 0; i < lstShow.Items.Count; i++)
				{
					strArrayShowFields[i] = lstShow.Items[i].Text;
				}
				Session.Add("ShowFields", strArrayShowFields);
				// The no-sort entry's "null" value removes OrderField instead of storing it.
				if (ddlOrder.SelectedItem.Value != "null")
				{
					Session.Add("OrderField", ddlOrder.SelectedItem.Value);
				}
				else
				{
					Session.Remove("OrderField");
				}
				Session.Add("Event", "ShowAll");
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1) 
				return;
			// Each selected item moves up one unless the item above is also selected, so a
			// selected block moves together and one at the top stays. E.g. A, B*, C* becomes B*,
			// C*, A. Reordering doesn't rebuild the sort list.
			for (int i = 1 ; i < lstShow.Items.Count ; i++)
			{
				if (lstShow.Items[i].Selected && !lstShow.Items[i - 1].Selected)
				{
					ListItem tmpListItem = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i - 1, tmpListItem);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1)
				return;
			// Mirror of moving up, scanning from the second-to-last item back so selected items
			// step below unselected neighbours and a selected block at the bottom stays.
			for(int i = lstShow.Items.Count - 2 ; i >= 0 ; i--)
			{
				if (lstShow.Items[i].Selected && !lstShow.Items[i + 1].Selected)
				{
					ListItem tmpListItem = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i + 1, tmpListItem);
				}
			}
		}
		
	}
}
