/*
 * Lets the user pick which fields a list shows, in what order, and which field it sorts by, by
 * moving names between two list boxes. On first load, lstAll and lstShow are filled from the
 * session string arrays AllFields and ShowFields. Every change to the set of shown names rebuilds
 * ddlOrder through FillOrderField, so the sort choices follow lstShow. Saving writes the shown
 * names back to ShowFields, sets or removes OrderField, sets Event to ShowAll, and closes the
 * window with SubmitForm as its return value.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// Summary description for summary_setup_frame.
	/// </summary>
	public class summary_setup_frame : System.Web.UI.Page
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
		/// Rebuilds the sort list from scratch. The first entry has the value string "null" and
		/// means no sorting. After it comes each shown field whose name does not appear as {*name*}
		/// in the NoOrderFields session string. For example, NoOrderFields "{*Memo*}" with shown
		/// fields Code, Memo, Name gives: no-sort, Code, Name. Because the list is cleared first,
		/// the previous choice is lost and the no-sort entry becomes selected. NoOrderFields must
		/// be in session whenever lstShow has items.
		/// </summary>
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();
			ListItem Empty=new ListItem("不排序","null");//空白选项
			ddlOrder.Items.Add(Empty);
			foreach(ListItem item in lstShow.Items)
			{
				// The {* *} delimiters stop a short name such as Code from matching inside a
				// longer one such as CodeName.
				if(Session["NoOrderFields"].ToString().IndexOf("{*" + item.Text + "*}")==-1)
				{//不在No排序字段名中
					ddlOrder.Items.Add(item.Text);
				}
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				// With no AllFields in session, both lists stay empty. ShowFields is read without
				// a check, so it must be present whenever AllFields is.
				if(Session["AllFields"]==null) return;
				string [] strAllFields=(string[])Session["AllFields"];
				for(int i=0;i<=strAllFields.GetUpperBound(0);i++)
				{
					lstAll.Items.Add(strAllFields[i]);
				}
				strAllFields=(string[])Session["ShowFields"];
				for(int i=0;i<=strAllFields.GetUpperBound(0);i++)
				{
					lstShow.Items.Add(strAllFields[i]);
				}
				FillOrderField();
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
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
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
			// Buttons are told apart by the exact text the sender reports, so these strings must
			// match the toolbar buttons exactly.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnSave")
			{
				// Saving is refused while the field named by the KeyField session entry is not
				// among the shown fields.
				if(UIUtil.GetIndex(lstShow.Items,Session["KeyField"].ToString())==-1)
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1516) + "“" + Session["KeyField"].ToString() + "”"+ new ZenberiaDataBase().Info(1517));
					return;
				}
				// The array keeps lstShow's order, and that order is the column order that gets
				// saved.
				string[] strShowFields=new string[lstShow.Items.Count];
				for(int i=0;i < lstShow.Items.Count;i++)
				{
					strShowFields[i]=lstShow.Items[i].Text;
				}
				Session.Add("ShowFields",strShowFields);
				// The string "null" is the no-sort marker, so OrderField is removed instead of
				// being stored.
				if(ddlOrder.SelectedItem.Value != "null")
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
			}
		}
		
		/// <summary>
		/// New names go to the end of lstShow. Names already shown are skipped, so lstShow never
		/// holds duplicates.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(lstAll.SelectedIndex==-1) return;
			foreach(ListItem item in lstAll.Items)
			{
				if(item.Selected)
				{
					if(lstShow.Items.FindByText(item.Text)==null)
					{
						lstShow.Items.Add(item.Text);
					}
				}
			}
			FillOrderField();
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1) return;
			// The loop runs backwards because RemoveAt shifts later items down, and a forward loop
			// would skip the item after each removal.
			for(int i=lstShow.Items.Count-1;i>=0;i--)
			{
				if(lstShow.Items[i].Selected)
				{
					lstShow.Items.RemoveAt(i);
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

		/// <summary>
		/// Scans from the top and moves a selected item up only when the item above it is
		/// unselected. A selected block already at the top therefore stays put, and a contiguous
		/// block moves as one. Example: with A,B,C and B,C selected, i=1 gives B,A,C; at i=2, C is
		/// selected and A is not, so the list becomes B,C,A.
		/// </summary>
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1) return;
			for(int i=1;i < lstShow.Items.Count;i++)
			{
				if(lstShow.Items[i].Selected && !lstShow.Items[i-1].Selected)
				{
					ListItem toMove=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1,toMove);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1) return;
			// Mirrors btnUp from the bottom. The scan starts at Count-2 because the last item has
			// nothing below it to swap with.
			for(int i=lstShow.Items.Count-2;i>=0;i--)
			{
				if(lstShow.Items[i].Selected && !lstShow.Items[i+1].Selected)
				{
					ListItem toMove=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1,toMove);
				}
			}
		}
	}
}
