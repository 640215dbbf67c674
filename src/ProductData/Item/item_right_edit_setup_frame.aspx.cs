/*
 * Lets the user choose which fields a list shows, in what order, and which one it sorts by, using
 * session values with the xu prefix. The first request fills the all-fields and shown-fields list
 * boxes from session; the add, remove and move buttons then edit the shown list on postbacks, and
 * each change rebuilds the sort dropdown. Save checks the key field is still shown, writes the
 * choices and Event=ShowAll back to session, returns SubmitForm to the opener and closes the
 * window.
 */
namespace brametra.ProductData.Item
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	/// <summary>
	///		item_right_edit_setup_frame 的摘要说明。
	/// </summary>
	public class item_right_edit_setup_frame : System.Web.UI.Page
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
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack )
			{
				if(Session["uid"]==null || Session["uid"].ToString()=="")
				{
					Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
					Response.End();
				}
				if(!IsPostBack)
				{
					// Without xuAllFields both lists and the sort dropdown stay empty; once it
					// exists, xuShowFields is read without a null check.
					if (Session["xuAllFields"]==null)
						return;
					string[] sz =(string[])Session["xuAllFields"];
					for(int i=0;i<=sz.GetUpperBound(0);i++)
					{
						lstAll.Items.Add(sz[i]);
					}
					sz=(string[])Session["xuShowFields"];
					for(int i=0;i<=sz.GetUpperBound(0);i++)
					{
						lstShow.Items.Add(sz[i]);
					}
					FillOrderField();
				}
			}
		}

		/// <summary>
		/// The value null stands for no sorting, and a shown field is offered only if its name
		/// wrapped as {*name*} does not occur in the xuNoOrderFields string. No entry is marked
		/// selected afterwards, so an earlier sort choice is not carried over.
		/// </summary>
		void FillOrderField()
		{
			ddlOrder.Items.Clear();
			ListItem theItem=new ListItem("不排序","null");
			ddlOrder.Items.Add(theItem);
			foreach(ListItem x in lstShow.Items)
			{
				if ( Session["xuNoOrderFields"].ToString().IndexOf("{*"+x.Text+"*}")==-1)
				{
					ddlOrder.Items.Add(x.Text);
				}
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(lstAll.SelectedIndex==-1)
				return;
			foreach(ListItem x in lstAll.Items)
			{
				// FindByText skips fields already shown, so adding a field twice leaves one copy.
				if(x.Selected && lstShow.Items.FindByText(x.Text)==null)
				{
					lstShow.Items.Add(x.Text);
				}
			}
			FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach(ListItem x in lstAll.Items)
			{
				if(lstShow.Items.FindByText(x.Text)==null)
				{
					lstShow.Items.Add(x.Text);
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
				return;
			int i;
			// Walking from the end keeps the indexes of items not yet visited unchanged as items
			// are removed.
			for(i=lstShow.Items.Count-1;i>=0;i--)
			{
				if(lstShow.Items[i].Selected)
					lstShow.Items.RemoveAt(i);
			}
			FillOrderField();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Toolbar buttons are told apart by the sender's string form.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				// Saving is refused while UIUtil.GetIndex reports -1 for the xuKeyField name in
				// the shown list.
				if(UIUtil.GetIndex(lstShow.Items,Session["xuKeyField"].ToString())==-1)
				{
					JSUtil.Alert(this,"关键字段“"+Session["xuKeyField"].ToString()+"”必须显示！");
					return;
				}
				string[] sz=new string[lstShow.Items.Count];
				for(int i=0;i<lstShow.Items.Count;i++)
				{
					sz[i]=lstShow.Items[i].Text;
				}
				Session.Add("xuShowFields",sz);
				Session.Add("xuOrderField",ddlOrder.SelectedItem.Value);
				Session.Add("Event","ShowAll");
				// SubmitForm is handed back as the modal dialog's return value for the opener to
				// act on.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}		
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1)
				return;
			// Each selected item with an unselected item above it moves up one place; scanning
			// downward moves a selected block together. With A, B, C and B, C selected, B swaps
			// with A giving B, A, C, then C swaps with A giving B, C, A. A block already at the
			// top stays put.
			for(int i=1;i<lstShow.Items.Count;i++)
			{
				if( lstShow.Items[i].Selected && !lstShow.Items[i-1].Selected)
				{
					ListItem li=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1,li);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1)
				return;
			// Mirror of btnUp_Click, scanning upward from the second-last item so selected items
			// move down one place together.
			for(int i=lstShow.Items.Count-2;i>=0;i--)
			{
				if( lstShow.Items[i].Selected && !lstShow.Items[i+1].Selected)
				{
					ListItem li=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1,li);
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
	}
}
