/*
 * Dialog for choosing which grid columns show, in what order, and which one sorts the list,
 * working entirely on Session values shared with the calling grid page. Page_Load fills lstAll
 * from AllFields and lstShow from ShowFields once; the add, remove and move buttons then edit
 * lstShow across postbacks, and each change to the set rebuilds the sort list through
 * FillOrderField. Save writes ShowFields and OrderField back, sets Event to ShowAll and closes
 * with returnValue SubmitForm so the caller redraws.
 */
namespace brametra.ProductData.BillOfMaterials
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	public class bomedit_setup_frame : System.Web.UI.Page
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
		#region 私有方法

		/// <summary>
		/// Option 0 carries the value "null", which Save treats as no sort. A shown field is left
		/// out when NoOrderFields contains it wrapped as {*name*}; with "{*层次*}" the 层次 column is
		/// never offered. NoOrderFields must be set in Session, and rebuilding the list drops the
		/// earlier choice.
		/// </summary>
		private void FillOrderField()
			//填充排序字段 (所有显示字段中除去指定的不排序字段后剩下的字段)
		{
			ddlOrder.Items.Clear();
			ListItem item = new ListItem("不排序", "null");
			ddlOrder.Items.Add(item);
			foreach (ListItem show_item in lstShow.Items)
				if (Session["NoOrderFields"].ToString().IndexOf("{*" + show_item.Text + "*}") == -1)
					ddlOrder.Items.Add(show_item.Text);
		}

		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect("PleaseLogin.aspx");
				Response.End ();
			}

			if (! IsPostBack)
			{ 
				// Without AllFields both lists stay empty; when AllFields is present, ShowFields
				// is read without a null check.
				if (Session["AllFields"] == null) return;

				//填充列表框lstAll，将所有字段添加到其中
				string[] fields = (string[]) Session["AllFields"];
				for (int i = 0; i <= fields.GetUpperBound(0); i ++)
					lstAll.Items.Add(fields[i]);

				//填充列表框lstShow，将字段初始化为显示字段
				fields = (string[]) Session["ShowFields"];
				for (int i = 0; i <= fields.GetUpperBound(0); i ++)
					lstShow.Items.Add(fields[i]);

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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			this.ID = "bomedit_setup_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if (lstAll.SelectedIndex == -1) return;
			foreach (ListItem item in lstAll.Items)
			{
				if (! item.Selected) continue;
				
				// FindByText keeps lstShow free of duplicates, so adding a field that is already
				// shown changes nothing.
				if (lstShow.Items.FindByText(item.Text) == null)
					lstShow.Items.Add(item.Text);
			}
			FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach (ListItem item in lstAll.Items)
				if (lstShow.Items.FindByText(item.Text) == null)
					lstShow.Items.Add(item.Text);
			FillOrderField();
		}

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			lstShow.Items.Clear ();
			FillOrderField();
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1) return;
			// Walks backwards so that removing an item does not shift the indexes still to be
			// visited.
			for (int i = lstShow.Items.Count - 1; i >= 0; i--)
				if (lstShow.Items [i].Selected) lstShow.Items.RemoveAt(i);
			FillOrderField();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString ()  == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}   
			else if (sender.ToString () == "ToolbarButton - btnSave")
			{
				// Save is refused while the key field is missing from lstShow.
				if (UIUtil.GetIndex(lstShow.Items, Session["KeyField"].ToString()) == -1)
				{
					JSUtil.Alert(this, "关键字段“" + Session["KeyField"].ToString()  + "”必须显示！");
					return;
				}
				string[] new_show_fields = new string [lstShow.Items.Count];
				for (int i = 0; i < lstShow.Items.Count; i++)
					new_show_fields  [i] = lstShow.Items[i].Text;

				// Session.Add replaces the old array, and the lstShow order becomes the column
				// order when the grid page rebuilds its columns.
				Session.Add("ShowFields", new_show_fields);
				// The "null" value of the 不排序 item removes OrderField, so the grid falls back to
				// unsorted data.
				if (ddlOrder.SelectedItem.Value != "null")
					Session.Add("OrderField", ddlOrder.SelectedItem.Value);
				else
					Session.Remove("OrderField");

				Session.Add("Event", "ShowAll");
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1) return;
			// A selected item moves up only when the item above it is not selected, so a selected
			// run at the top stays put and a run lower down moves as a block: A, B*, C* becomes
			// B*, C*, A.
			for (int i = 1; i < lstShow.Items.Count; i ++)
			{
				if (! lstShow.Items [i].Selected) continue;
				if (lstShow.Items [i - 1].Selected) continue;
				
				ListItem to_move = lstShow.Items [i];
				lstShow.Items.RemoveAt(i);
				lstShow.Items.Insert(i - 1, to_move);
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1) return;
				// Mirror of the up move, walking from the second-to-last item upwards so a
				// selected run moves down as a block and one already at the bottom stays.
				for (int i = lstShow.Items.Count - 2; i >= 0; i--)
				{
					if (! lstShow.Items [i].Selected) continue;
					if (lstShow.Items [i + 1].Selected) continue;
				
					ListItem to_move = lstShow.Items [i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i + 1, to_move);
				}
		}
	}
}
