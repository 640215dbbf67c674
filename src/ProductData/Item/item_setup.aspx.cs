/*
 * Lets the user choose the fields a list view shows and its sort field. The first request loads
 * all available fields and the shown ones from session; postbacks from the add, remove and move
 * buttons edit the shown list, and each change rebuilds the sort dropdown. Save requires the field
 * named in KeyField to stay shown, then writes ShowFields, OrderField and Event=ShowAll to
 * session, hands SubmitForm back as the dialog's return value and closes.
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
	///		item_setup 的摘要说明。
	/// </summary>
	public class item_setup : System.Web.UI.Page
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
					// With no AllFields in session the page shows empty lists; ShowFields and
					// NoOrderFields are read without a null check when it is present.
					if (Session["AllFields"]==null)
						return;
					string[] sz =(string[])Session["AllFields"];
					for(int i=0;i<=sz.GetUpperBound(0);i++)
					{
						lstAll.Items.Add(sz[i]);
					}
					sz=(string[])Session["ShowFields"];
					for(int i=0;i<=sz.GetUpperBound(0);i++)
					{
						lstShow.Items.Add(sz[i]);
					}
					FillOrderField();
				}
			}
		}

		/// <summary>
		/// Keeps the current choice: sel is the selected value, or, when nothing is selected yet,
		/// the saved OrderField, or null meaning no sort. Fields whose {*name*} form occurs in
		/// NoOrderFields are left out. If the kept value is no longer offered, for example after
		/// that field was removed from the shown list, nothing is marked and the dropdown shows its
		/// first entry, no sorting.
		/// </summary>
		void FillOrderField()
		{
			string sel=ddlOrder.SelectedItem!=null ? ddlOrder.SelectedItem.Value : (Session["OrderField"]==null ? "null" : Session["OrderField"].ToString());
			ddlOrder.Items.Clear();
			ListItem theItem=new ListItem("不排序","null");
			ddlOrder.Items.Add(theItem);
			foreach(ListItem x in lstShow.Items)
			{
				if ( Session["NoOrderFields"].ToString().IndexOf("{*"+x.Text+"*}")==-1)
				{
					ddlOrder.Items.Add(x.Text);
				}
			}
			ListItem found=ddlOrder.Items.FindByValue(sel);
			if(found!=null)
				found.Selected=true;
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(lstAll.SelectedIndex==-1)
				return;
			foreach(ListItem x in lstAll.Items)
			{
				// Fields already shown are skipped, so each name appears only once.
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
			// Removing from the end back keeps the indexes of unvisited items valid.
			for(i=lstShow.Items.Count-1;i>=0;i--)
			{
				if(lstShow.Items[i].Selected)
					lstShow.Items.RemoveAt(i);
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
				// The key field must stay shown; the check goes through UIUtil.GetIndex on the
				// shown list.
				if(UIUtil.GetIndex(lstShow.Items,Session["KeyField"].ToString())==-1)
				{
					JSUtil.Alert(this,"关键字段“"+Session["KeyField"].ToString()+"”必须显示！");
					return;
				}
				string[] sz=new string[lstShow.Items.Count];
				for(int i=0;i<lstShow.Items.Count;i++)
				{
					sz[i]=lstShow.Items[i].Text;
				}
				Session.Add("ShowFields",sz);
				// The stored value is the sort field name, or the string null when no sorting was
				// chosen.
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
			// A selected item moves up one place when the item above it is unselected; scanning
			// top down lets a selected block move as one, and a block at the top does not move.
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
			// Same rule downward, scanning from the second-last item up.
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
