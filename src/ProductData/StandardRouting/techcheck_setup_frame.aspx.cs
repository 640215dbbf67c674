/*
 * Lets the user pick which fields the check grid shows, their order and a sort field, all kept in
 * session. The first load fills lstAll from AllFields, lstShow from ShowFields and the sort list
 * from lstShow. The add and remove buttons edit lstShow and refill the sort list, while up and
 * down only reorder lstShow. Save writes ShowFields and OrderField, sets Event to ShowAll and
 * closes the window with the return value "SubmitForm".
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techcheck_setup_frame 的摘要说明。
	/// </summary>
	public class techcheck_setup_frame : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.DropDownList ddlOrder;
		protected System.Web.UI.WebControls.Label Label3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// The first entry carries the string value "null", meaning no sort. A field is left out
		/// when NoOrderFields contains it wrapped as "{*name*}", so "{*库存*}" drops 库存; other
		/// entries are added by text, so their value equals their text.
		/// </summary>
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();
			ListItem noOrderItem = new ListItem("不排序", "null");
			ddlOrder.Items.Add(noOrderItem);
			foreach (ListItem item in lstShow.Items)
			{
				if (Session["NoOrderFields"].ToString().IndexOf("{*" + item.Text + "*}") == -1)
				{
					ddlOrder.Items.Add(item.Text);
				}
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!IsPostBack)
			{
				// Without AllFields both lists stay empty.
				if (Session["AllFields"] == null)
				{
					return;
				}
				string[] sFields = (string[])Session["AllFields"];
				int i = 0;
				for (; i <= sFields.GetUpperBound(0); i++)
				{
					lstAll.Items.Add(sFields[i]);
				}
				sFields = (string[])Session["ShowFields"];
				i = 0;
				for (; i <= sFields.GetUpperBound(0); i++)
				{
					lstShow.Items.Add(sFields[i]);
				}
				FillOrderField();
				if (Session["OrderField"] != null)
				{
					ddlOrder.SelectedIndex = UIUtil.GetIndex(ddlOrder.Items, Session["OrderField"].ToString());
				}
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
			// Buttons are told apart by the sender's string form, such as "ToolbarButton -
			// btnSave".
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				if (UIUtil.GetIndex(lstShow.Items, Session["KeyField"].ToString()) == -1)
				{
					JSUtil.Alert(this, "关键字段“" + Session["KeyField"].ToString() + "”必须显示！");
					return;
				}
				// The list order becomes the column order of the main grid.
				string[] sShowFields = new string[lstShow.Items.Count];
				for (int i = 0; i < lstShow.Items.Count; i++)
				{
					sShowFields[i] = lstShow.Items[i].Text;
				}
				Session.Add("ShowFields", sShowFields);
				// Choosing "不排序" removes any earlier OrderField from the session.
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
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if (lstAll.SelectedIndex == -1)
			{
				return;
			}
			foreach (ListItem item in lstAll.Items)
			{
				// FindByText skips fields already shown, so adding never duplicates.
				if (item.Selected && lstShow.Items.FindByText(item.Text) == null)
				{
					lstShow.Items.Add(item.Text);
				}
			}
			FillOrderField();
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1)
			{
				return;
			}
			int i;
			int nLast = lstShow.Items.Count - 1;
			// Walks backwards so each RemoveAt shifts only items already visited.
			for (i = nLast; i >= 0; i--)
			{
				if (lstShow.Items[i].Selected)
				{
					lstShow.Items.RemoveAt(i);
				}
			}
			FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach (ListItem item in lstAll.Items)
			{
				if (lstShow.Items.FindByText(item.Text) == null)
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

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1)
			{
				return;
			}
			// An item moves up only when the one above is unselected, so a selected block moves
			// together: A, B*, C* becomes B, C, A. A selected item already at the top stays put.
			for (int i = 1; i < lstShow.Items.Count; i++)
			{
				if (lstShow.Items[i].Selected && !lstShow.Items[i - 1].Selected)
				{
					ListItem item = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i - 1, item);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1)
			{
				return;
			}
			// Runs from the end so a moved item is not met again; the rule mirrors btnUp.
			for (int i = lstShow.Items.Count - 2; i >= 0; i--)
			{
				if (lstShow.Items[i].Selected && !lstShow.Items[i + 1].Selected)
				{
					ListItem item = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i + 1, item);
				}
			}
		}
	}
}
