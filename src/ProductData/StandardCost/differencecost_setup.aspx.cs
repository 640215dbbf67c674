/*
 * A popup page lets a logged-in user pick which fields to show, in what order, and which field to
 * sort by. Page_Load fills lstAll from Session["AllFields"] and lstShow from Session["ShowFields"]
 * on the first request. The add and remove buttons change lstShow's membership, and each of them
 * rebuilds ddlOrder through FillOrderField. Saving writes the chosen list and sort field back to
 * session, sets Event to ShowAll, returns "SubmitForm" to the opener and closes the window.
 */
using System;
using System.Web.UI.WebControls;

namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// 此类源于指定的表 基础信息_成本差异
	/// </summary>
	public class differencecost_setup : System.Web.UI.Page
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
		/// 在此处放置用户代码以初始化页面
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Users whose uid in session is missing or empty are sent to the login page, and
			// Response.End stops the rest of the page from running.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect("PleaseLogin.aspx");
				Response.End();
			}

			// 在此处放置初始化页的用户代码
			if (!IsPostBack)
			{

				// Without AllFields, both lists and ddlOrder stay empty on the first load.
				if (Session["AllFields"] == null) 
				{
					return;
				}

				String[] sAllFields = (String[])Session["AllFields"];
				for(int i=0; i<=sAllFields.GetUpperBound(0); i++)
				{
					lstAll.Items.Add(sAllFields[i]);
				}

				sAllFields = (String[])Session["ShowFields"];
				for(int i=0; i<=sAllFields.GetUpperBound(0); i++)
				{
					lstShow.Items.Add(sAllFields[i]);
				}

				FillOrderField();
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
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Rebuilds the sort choices in lstShow's current order, starting with a "no sort" entry
		/// whose value is the string "null". A field is skipped when Session["NoOrderFields"]
		/// contains it wrapped as {*name*}; for example, {*Cost*} excludes Cost.
		/// </summary>
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();
			ListItem item = new ListItem("不排序","null");
			ddlOrder.Items.Add(item);

			foreach(ListItem li in lstShow.Items)
			{
				if (Session["NoOrderFields"].ToString().IndexOf("{*"+li.Text+"*}") == -1)
				{	
					ddlOrder.Items.Add(li.Text);
				}
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if (lstAll.SelectedIndex == -1) 
				return;
			foreach(ListItem li in lstAll.Items)
			{
				// Only selected items not already in lstShow (matched by text) are appended, so
				// lstShow never gets duplicates from this button.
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
			// Walks backwards so that RemoveAt does not shift the indexes still to be visited.
			for(int i = lstShow.Items.Count-1; i>=0; i--)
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
			// The buttons are told apart by the string that sender.ToString() yields.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString() == "ToolbarButton - btnSave")
			{
				// Saving is refused while the key field named in Session["KeyField"] is missing
				// from lstShow.
				if (UIUtil.GetIndex(lstShow.Items, Session["KeyField"].ToString()) == -1)
				{
					JSUtil.Alert(this, "关键字段“" + Session["KeyField"].ToString() + "”必须显示！");
					return;
				}
				String[] sShowFields = new String[lstShow.Items.Count];
				for(int i=0; i < lstShow.Items.Count; i++)
				{
					sShowFields[i] = lstShow.Items[i].Text;
				}
				Session.Add("ShowFields", sShowFields);
				// Picking the "null" no-sort entry removes any stored OrderField instead of saving
				// one.
				if(ddlOrder.SelectedItem.Value != "null")
				{
					Session.Add("OrderField", ddlOrder.SelectedItem.Value);
				}
				else
				{
					Session.Remove("OrderField");
				}

				Session.Add("Event", "ShowAll");

				// window.returnValue tells the opening window to resubmit before this window
				// closes.
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1) return;
			// Moves each selected item up one place unless the item above is also selected, so a
			// selected block already at the top stays put. For example, with A,B,C and B,C
			// selected, B moves to index 0 and then C to index 1, giving B,C,A.
			for(int i=1; i<lstShow.Items.Count; i++)
			{
				if (lstShow.Items[i].Selected && !lstShow.Items[i-1].Selected)
				{
					ListItem item = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1, item);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1) return;
			// Mirrors btnUp, scanning from the second-to-last item backwards so that an item just
			// moved down is not visited again.
			for(int i=lstShow.Items.Count-2; i>=0; i--)
			{
				if (lstShow.Items[i].Selected && !lstShow.Items[i+1].Selected)
				{
					ListItem item = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1, item);
				}
			}
		}
	}
}
