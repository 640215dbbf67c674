/*
 * Lets the user choose which fields a list shows and which shown field sorts it. On first load
 * lstAll is filled from session AllFields and lstShow from ShowFields. The add and remove buttons
 * change lstShow and rebuild the sort drop-down from it; up and down only reorder lstShow. Save
 * requires the key field to stay shown, then writes ShowFields, OrderField and a "ShowAll" event
 * to session and closes with a return value asking the opener to resubmit.
 */
namespace brametra.BaseInfo.FinanceInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		Subject-setup-frame 的摘要说明。
	/// </summary>
	public class subject_setup_frame : System.Web.UI.Page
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
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
			}

			if(!IsPostBack)
			{
				// Without AllFields both lists stay empty; ShowFields is read with no null check,
				// so it must be set whenever AllFields is.
				if(Session["AllFields"] == null)
				{
					return;
				}

				string[] AllFields; 
				AllFields = (string[])Session["AllFields"];
				int i;
				for(i=0;i<=AllFields.GetUpperBound(0);i++)
				{
					lstAll.Items.Add(AllFields[i]);
				}
				
				AllFields = (string[])Session["ShowFields"];
				for(i=0;i<=AllFields.GetUpperBound(0);i++)
				{
					lstShow.Items.Add(AllFields[i]);
				}
				
				FillOrderField();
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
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

		/// <summary>
		/// Rebuilds ddlOrder from lstShow, which drops the previous selection: first the "不排序"
		/// entry with value "null", then each shown field whose name does not appear as {*name*} in
		/// session NoOrderFields. Example: with NoOrderFields "{*Memo*}", a shown field Memo is
		/// left out of the drop-down.
		/// </summary>
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();
			ListItem li = new ListItem("不排序","null");
			ddlOrder.Items.Add(li);

			int i;
			for(i=0;i<=lstShow.Items.Count-1;i++)
			{
				if(Session["NoOrderFields"].ToString().IndexOf("{*" + lstShow.Items[i].Text + "*}") == -1)
				{
					ddlOrder.Items.Add(lstShow.Items[i].Text);
				}
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(lstAll.SelectedIndex == -1)
			{
				return;
			}
			
			int i;
			for(i=0;i<=lstAll.Items.Count-1;i++)
			{
				// Only selected items not already shown are copied, so repeated adds never create
				// duplicates.
				if(lstAll.Items[i].Selected && lstShow.Items.FindByText(lstAll.Items[i].Text)==null)
				{
					lstShow.Items.Add(lstAll.Items[i].Text);
				}
			}
			
			FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			int i;
			for(i=0;i<=lstAll.Items.Count-1;i++)
			{
				if(lstShow.Items.FindByText(lstAll.Items[i].Text)==null)
				{
					lstShow.Items.Add(lstAll.Items[i].Text);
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
			if(lstShow.SelectedIndex == -1)
			{
				return;
			}

			int i;
			// Walking from the end keeps the indexes still to be visited valid while RemoveAt
			// shifts later items down.
			for(i=lstShow.Items.Count-1;i>=0;i--)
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
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnSave")
			{
				// The key field must remain among the shown fields; otherwise an alert is shown
				// and nothing is saved.
				if(UIUtil.GetIndex(lstShow.Items, Session["KeyField"].ToString()) == -1)
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1516) + "“" + Session["KeyField"].ToString() + "”" +new ZenberiaDataBase().Info(1517));
					return;
				}
				string[] ShowFields; 
				// The array follows lstShow's current order, so moves made with up and down are
				// kept.
				ShowFields = new string[lstShow.Items.Count];
				for(int i=0;i<lstShow.Items.Count;i++)
				{
					ShowFields[i] = lstShow.Items[i].Text;
				}

				Session.Add("ShowFields",ShowFields);
				// With "不排序" chosen, OrderField is removed, so an earlier sort choice does not stay
				// in session.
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

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex == -1)
			{
				return;
			}

			// Each selected item swaps with an unselected item just above it, so a selected run
			// moves up as a block and stops at the top. Example: A,B,C with B and C selected
			// becomes B,A,C at i=1, then B,C,A at i=2.
			for(int i=1;i<lstShow.Items.Count;i++)
			{
				if(lstShow.Items[i].Selected && !lstShow.Items[i-1].Selected)
				{
					ListItem li = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1,li);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex == -1)
			{
				return;
			}
			
			// Mirrors the up move, scanning from the bottom. Example: A,B,C with A and B selected
			// becomes A,C,B at i=1, then C,A,B at i=0.
			for(int i=lstShow.Items.Count-2;i>=0;i--)
			{
				if(lstShow.Items[i].Selected && !lstShow.Items[i+1].Selected)
				{
					ListItem li = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1,li);
				}
			}
		}
	}
}
