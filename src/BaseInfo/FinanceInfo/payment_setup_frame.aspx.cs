/*
 * Edits which columns the main grid shows, their order and the sort column, using two list boxes
 * loaded from Session on the first request. Add, Remove, Add All and Remove All change lstShow and
 * then refill ddlOrder; Up and Down reorder the selected items. Save writes ShowFields and
 * OrderField back to Session and sets Event to ShowAll so the main page requeries. Save is refused
 * when the key field is not shown.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;



using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// payment_setup_frame 的摘要说明。
	/// </summary>
	public class payment_setup_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.Button btnRemove;
		protected System.Web.UI.WebControls.Button btnAddAll;
		protected System.Web.UI.WebControls.Button btnRemoveAll;
		protected System.Web.UI.WebControls.Button btnUp;
		protected System.Web.UI.WebControls.Button btnDown;
		protected System.Web.UI.WebControls.ListBox lstAll;
		protected System.Web.UI.WebControls.ListBox lstShow;
		protected System.Web.UI.WebControls.DropDownList ddlOrder;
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
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"]==null || Session["uid"].ToString() =="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				// Nothing is listed if the main page has not yet seeded the field lists.
				if(Session["AllFields"]==null)
					return;

				string[] AllFields=(string[])Session["AllFields"];

				for(int i =0;i<=AllFields.GetUpperBound(0);i++)
				{
					lstAll.Items.Add(AllFields[i]); 
				}

				string[] ShowFields=(string[])Session["ShowFields"];

				for(int i =0;i<=ShowFields.GetUpperBound(0);i++)
				{
					lstShow.Items.Add(ShowFields[i]); 	
				}

				FillOrderField();
			}
		}

		//用当前的字段来填充orderfield
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();
					
			// The literal string "null" marks "no sort"; Save tests for exactly this value.
			ListItem item1=new ListItem("不排序","null");
			ddlOrder.Items.Add(item1);

			foreach(ListItem item in this.lstShow.Items)
			{
				// NoOrderFields holds names wrapped as {*name*}, and listed fields are left out of
				// the sort choices; the main page sets it to "", so every shown field is offered.
				if(Session["NoOrderFields"].ToString().IndexOf("{*"+item.Text+"*}")==-1)
				{
					ddlOrder.Items.Add(item.Text);
				}
			}

		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				//如果主记录字段不在显示列表中，则提示出错			
				if(UIUtil.GetIndex(this.lstShow.Items,Session["KeyField"].ToString())==-1)
				{
					// The key field must stay shown because the main page reads selected rows'
					// keys from that grid column.
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1516) + "“" + Session["KeyField"].ToString() +"”" + new ZenberiaDataBase().Info(1517));
					return;
				}

				string[] ShowFields=new String[lstShow.Items.Count];

				for(int i=0;i<this.lstShow.Items.Count;i++)
				{
					ShowFields[i]=lstShow.Items[i].Text;
				}
		
				Session.Add("ShowFields",ShowFields);

				// ddlOrder is refilled after every list change, so the chosen sort field is always
				// a shown field.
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

				return;
			}

		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(this.lstAll.SelectedIndex == -1)
			{
				return;
			}

			foreach(ListItem item in this.lstAll.Items)
			{
				if(item.Selected)
				{
					// FindByText keeps a field from appearing twice in the shown list.
					if(this.lstShow.Items.FindByText(item.Text)==null)
					{
						lstShow.Items.Add(item.Text);
					}
				}
			}

			FillOrderField();
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if(this.lstShow.SelectedIndex == -1)
			{
				return;
			}

			// Scanning backwards means RemoveAt never shifts an item that has not been checked
			// yet.
			for(int i = this.lstShow.Items.Count-1;i >= 0;i--)
			{
				if(lstShow.Items[i].Selected==true)
				{
					this.lstShow.Items.RemoveAt(i);
				}
			}

			FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach(ListItem item in this.lstAll.Items)
			{
				if(this.lstShow.Items.FindByText(item.Text)==null)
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
			if(this.lstShow.SelectedIndex == -1)
			{
				return;
			}

			// Each selected item swaps with an unselected item above it, so a selected block moves
			// up together; e.g. [a,b,c,d] with c and d selected becomes [a,c,d,b]. An item already
			// at index 0 stays put.
			for(int i=1; i<lstShow.Items.Count;i++)
			{
				if(lstShow.Items[i].Selected && !lstShow.Items[i-1].Selected)
				{
					ListItem wp = lstShow.Items[i];

					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1, wp);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if(this.lstShow.SelectedIndex == -1)
			{
				return;
			}

			// Mirrors Up from the bottom, so a selected block moves down together; the last item
			// never moves.
			for(int i= lstShow.Items.Count-2; i >= 0;i--)
			{
				if(lstShow.Items[i].Selected && !lstShow.Items[i+1].Selected)
				{
					ListItem wp = lstShow.Items[i];

					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1,wp);

				}
			}
		}

	}
}
