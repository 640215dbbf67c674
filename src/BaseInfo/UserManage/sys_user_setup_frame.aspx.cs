/*
 * Lets the user choose which fields a list shows, in what order, and which field sorts it, sharing
 * all of this with the calling page through session state. On first load Page_Load fills lstShow
 * from Session["ShowFields"], and fills lstAll with every entry of Session["AllFields"] that is
 * not already shown. The add and remove buttons move items between the two lists, and every move
 * rebuilds the sort dropdown through FillOrderField. Saving writes the new field array and the
 * sort choice back to the session, sets Event to ShowAll and closes the dialog with a return value
 * that the opener acts on.
 */
using System;

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	/// 此程序用于指定要显示的数据类型及显示顺序
	/// </summary>
	public class sys_user_setup_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.ListBox lstAll;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.Button btnAddAll;
		protected System.Web.UI.WebControls.Button btnRemoveAll;
		protected System.Web.UI.WebControls.Button btnRemove;
		protected System.Web.UI.WebControls.ListBox lstShow;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.DropDownList ddlOrder;
		protected System.Web.UI.WebControls.Button btnUp;
		protected System.Web.UI.WebControls.Button btnDown;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		/// <summary>
		/// Rebuilds ddlOrder from the fields now shown, with a first no-sort entry whose value is
		/// the literal string "null". A field is skipped when Session["NoOrderFields"] contains its
		/// name wrapped as {*name*}; for example a field Memo is left out if that string holds
		/// {*Memo*}. That session entry must be set, because ToString is called on it without a
		/// check.
		/// </summary>
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();
			System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem("不排序", "null");

			ddlOrder.Items.Add(li);
			foreach (System.Web.UI.WebControls.ListItem item	in lstShow.Items)
			{
				if (Session["NoOrderFields"].ToString().IndexOf("{*" + item.Text + "*}") == -1)
				{
					ddlOrder.Items.Add(item.Text);
				}
			}
		}

		//======================================事件处理（Event handler）======================================
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if (!IsPostBack)
			{
				// Without AllFields both lists stay empty. ShowFields is read without a null
				// check, so it must be set whenever AllFields is.
				if (Session["AllFields"] == null)	return;

				string[] asShowFields = (string[])Session["ShowFields"];
				int i=0;

				//填充列表至lstShow中
				for (; i <= asShowFields.GetUpperBound(0); i++)
				{
					lstShow.Items.Add(asShowFields[i]);
				}

				string[] asAllFields = (string[])Session["AllFields"];
				for (i=0; i <= asAllFields.GetUpperBound(0); i++)
				{
					// Matching is by text, so a field that is already shown never appears in both
					// lists.
					if (lstShow.Items.FindByText(asAllFields[i]) == null)
					{
						lstAll.Items.Add(asAllFields[i]);
					}
				}
			
				FillOrderField();


				if (Session["OrderField"] != null)
				{
					// Restores the saved sort field. This has to run after FillOrderField so that
					// the dropdown already holds the candidates.
					ddlOrder.SelectedIndex = UIUtil.GetIndex(ddlOrder.Items, Session["OrderField"].ToString());
				}
			}		
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new EventHandler(Toolbar1_ButtonClick);
			this.btnRemove.Click += new EventHandler (this.btnRemove_Click);
			this.btnRemoveAll.Click += new EventHandler (this.btnRemoveAll_Click);
			this.btnAddAll.Click += new EventHandler (this.btnAddAll_Click);
			this.btnAdd.Click += new EventHandler (this.btnAdd_Click);
			this.btnUp.Click += new EventHandler (this.btnUp_Click);
			this.btnDown.Click += new EventHandler (this.btnDown_Click);
			this.Load += new EventHandler (this.Page_Load);

		}
		#endregion

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if (lstAll.SelectedIndex == -1)	return;
			// Stepping i back after RemoveAt keeps the next item, which has shifted into slot i,
			// from being skipped.
			for (int i=0; i < lstAll.Items.Count; i++)
			{
				if (lstAll.Items[i].Selected)
				{
					lstShow.Items.Add(lstAll.Items[i].Text);
					lstAll.Items.RemoveAt(i);
					i--;
				}
			}
			FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach (System.Web.UI.WebControls.ListItem li in lstAll.Items)
			{
				lstShow.Items.Add(li.Text);
			}
			lstAll.Items.Clear();
			FillOrderField();
		}

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			int nCount = lstShow.Items.Count;
			// The count is taken before the loop because each pass removes index 0 and shrinks the
			// list; the items keep their order as they are appended to lstAll.
			for (int i=0; i < nCount; i++)
			{
				lstAll.Items.Add(lstShow.Items[0].Text);
				lstShow.Items.RemoveAt(0);
			}
			FillOrderField();
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1)	return;
			for (int i=0; i < lstShow.Items.Count; i++)
			{
				if (lstShow.Items[i].Selected)
				{
					lstAll.Items.Add(lstShow.Items[i].Text);
					lstShow.Items.RemoveAt(i);
					i--;
				}
			}
			// Every move between the lists ends by rebuilding the sort choices, so ddlOrder only
			// offers fields that are currently shown.
			FillOrderField();
		}

		private void Toolbar1_ButtonClick(Object sender, EventArgs e)
		{
			// 按钮退出
			if((sender.ToString()) == "ToolbarButton - btnExit")
			{
				brametra.JSUtil.CloseWindow(this);
			}

			// 按钮确定
			else if ((sender.ToString()) == "ToolbarButton - btnSave")
			{
				// Saving is refused unless the key field named in Session["KeyField"] is among the
				// shown fields.
				if (UIUtil.GetIndex(lstShow.Items, Session["KeyField"].ToString()) == -1)
				{
					JSUtil.Alert(this, "关键字段“" + Session["KeyField"].ToString() + "”必须显示！");
					return;
				}

				string[] asShowFields = new string[lstShow.Items.Count];
				for (int i=0; i < lstShow.Items.Count; i++)
				{
					asShowFields[i] = lstShow.Items[i].Text;
				}
				Session.Add("ShowFields", asShowFields);
				// The value "null" is the no-sort entry from FillOrderField, so choosing it clears
				// any saved order field.
				if (ddlOrder.SelectedItem.Value != "null")
				{
					Session.Add("OrderField", ddlOrder.SelectedItem.Value);
				}
				else
				{
					Session.Remove("OrderField");
				}
				Session.Add("Event", "ShowAll");
				// The return value tells the opening window to submit its form and redisplay the
				// list with the new settings.
				brametra.JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				brametra.JSUtil.CloseWindow(this);
			}
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1)	return;
			// Starting at 1 and requiring the item above to be unselected moves each selected
			// block up one place without items overtaking each other. For example, with [a,b,c,d]
			// and c and d selected, the result is [a,c,d,b]; a selected first item stays where it
			// is.
			for (int i=1; i < lstShow.Items.Count; i++)
			{
				if (lstShow.Items[i].Selected && !lstShow.Items[i-1].Selected)
				{
					System.Web.UI.WebControls.ListItem li = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1, li);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1)	return;
			// Mirrors btnUp_Click from the bottom: scanning upward from the second-to-last item
			// moves a selected block down one place, and a selected last item stays put.
			for (int i=lstShow.Items.Count-2; i >= 0; i--)
			{
				if (lstShow.Items[i].Selected && !lstShow.Items[i+1].Selected)
				{
					System.Web.UI.WebControls.ListItem li = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1, li);
				}
			}
		}
	}
}
