/*
 * Lets the user choose which list columns are shown, in what order, and which column sorts the
 * list, with all values exchanged through Session. On the first request it copies
 * Session["AllFields"] into the available list and Session["ShowFields"] into the shown list. The
 * add, remove and move buttons then edit the shown list across postbacks, and each add or remove
 * rebuilds the sort dropdown from the shown list. Saving requires Session["KeyField"] to be shown,
 * writes ShowFields, OrderField and Event back to Session, and closes the window with a return
 * value the opener can read.
 */
namespace brametra.BaseInfo.SaleInfo
{
	using System;
	using System.Web.UI;
	using Microsoft.Web.UI.WebControls;
	using System.Web.UI.WebControls; 


	public class salefee_setup_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.DropDownList ddlOrder;
		protected System.Web.UI.WebControls.ListBox lstAll;
		protected System.Web.UI.WebControls.ListBox lstShow;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.Button btnAddAll;
		protected System.Web.UI.WebControls.Button btnRemoveAll;
		protected System.Web.UI.WebControls.Button btnRemove;
		protected System.Web.UI.WebControls.Button btnUp;
		protected System.Web.UI.WebControls.Button btnDown;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Rebuilds the sort choices from the shown columns: first the "不排序" entry, whose value is
		/// the string "null", then each shown column whose name is not marked in
		/// Session["NoOrderFields"]. Names are marked as "{*name*}", so with "{*Amount*}" there, a
		/// shown Amount column is left out. The previous selection is lost on each rebuild.
		/// </summary>
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();
			ListItem liTemp=new ListItem("不排序", "null");
			ddlOrder.Items.Add(liTemp);
			foreach (ListItem li in lstShow.Items)
			{
				if (Session["NoOrderFields"].ToString().IndexOf("{*" + li.Text + "*}")==-1)
				{
					ddlOrder.Items.Add(li.Text);
				}					
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in user id the request is sent to the login page and ended.
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}			
			if(!IsPostBack)
			{					
				// With no field list in Session the page stays empty; the lists are filled only on
				// the first request and are kept by view state after that.
				if (Session["AllFields"]==null)
				{
					return;
				}
				else
				{
					string[] saAllNames=(string[])Session["AllFields"];
					for (int i=0; i<=saAllNames.GetUpperBound(0); i++)
					{
						lstAll.Items.Add(saAllNames[i]);						
					}
					
					saAllNames=(string[])Session["ShowFields"];
					for (int i=0; i<=saAllNames.GetUpperBound(0); i++)
					{
						lstShow.Items.Add(saAllNames[i]);						
					}
					FillOrderField();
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
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			this.ID = "salefee_setup_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Copies every selected available column into the shown list, skipping names already shown
		/// so that no column appears twice.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if (lstAll.SelectedIndex==-1)
			{
				return;
			}
			foreach (ListItem li in lstAll.Items)
			{
				if (li.Selected && lstShow.Items.FindByText(li.Text)==null)
				{								
					lstShow.Items.Add(li.Text);	
				}
			}
			FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach (ListItem li in lstAll.Items)
			{
				if (lstShow.Items.FindByText(li.Text)==null)
				{								
					lstShow.Items.Add(li.Text);	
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
			if (lstShow.SelectedIndex==-1)
			{
				return;
			}
			// Walks from the end so that RemoveAt does not shift the indexes still to be visited.
			for (int i=lstShow.Items.Count-1;i>=0;i--)
			{
				if (lstShow.Items[i].Selected)
				{								
					lstShow.Items.RemoveAt(i);	
				}
			}	
			FillOrderField();					
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出按钮
			if ( sender.ToString()=="ToolbarButton - btnExit" )
			{				
				JSUtil.CloseWindow(this);
			}

			//存盘按钮
			if ( sender.ToString()=="ToolbarButton - btnSave" )
			{
				// The key column must stay visible; if it is not among the shown items, nothing is
				// saved.
				if (UIUtil.GetIndex(lstShow.Items, Session["KeyField"].ToString())==-1)
				{
					JSUtil.Alert(this, "关键字段“" + Session["KeyField"].ToString() + "”必须显示！");
					return;
				}
				
				string[] saTemp=new string[lstShow.Items.Count];

				for (int i=0; i<lstShow.Items.Count;i++)
				{
					saTemp[i]=lstShow.Items[i].Text;
				}
				
				Session.Add("ShowFields",saTemp);
				// Stores the chosen sort column's value, which is the string "null" when no
				// sorting was chosen.
				Session.Add("OrderField",ddlOrder.SelectedItem.Value);
				Session.Add("Event","ShowAll");
				
				// Sets the dialog's return value before closing so the opening page knows to
				// resubmit.
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex==-1)
			{
				return;
			}
			// Moves each selected item one place up unless the item above is also selected, so a
			// selected block moves as a unit and the first item never moves. With A, B, C and B, C
			// selected, i=1 gives B, A, C, then i=2 gives B, C, A.
			for (int i=1;i<lstShow.Items.Count;i++)
			{
				if (lstShow.Items[i].Selected && !lstShow.Items[i-1].Selected)
				{								
					ListItem lTemp=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1,lTemp);
				}
			}					
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex==-1)
			{
				return;
			}
			// Mirrors the move up, walking from the bottom so a selected block moves down together
			// and the last item stays put.
			for (int i=lstShow.Items.Count-2;i>=0;i--)
			{
				if (lstShow.Items[i].Selected && !lstShow.Items[i+1].Selected)
				{								
					ListItem lTemp=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1,lTemp);
				}
			}		
		}
	}
}
