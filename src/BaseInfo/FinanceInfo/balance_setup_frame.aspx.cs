/*
 * Lets the user choose and order the grid's shown columns and its sort field, working on the
 * session lists that balance_main seeds. The first request fills lstAll from AllFields and lstShow
 * from ShowFields; the add and remove buttons edit lstShow and rebuild the sort list through
 * FillOrderField, while the move buttons only reorder. Save stores lstShow as ShowFields, stores
 * or clears OrderField, and sets Event to ShowAll so balance_main reloads on its next postback.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient; 


namespace brametra.BaseInfo.FinanceInfo
{
	public class balance_setup_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.ListBox lstAll;
		protected System.Web.UI.WebControls.ListBox lstShow;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.Button btnRemoveAll;
		protected System.Web.UI.WebControls.Button btnUp;
		protected System.Web.UI.WebControls.Button btnDown;
		protected System.Web.UI.WebControls.DropDownList ddlOrder;
		protected System.Web.UI.WebControls.Button btnRemove;
		protected System.Web.UI.WebControls.Button btnAddAll;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				// With no AllFields in session both lists stay empty; when AllFields is present,
				// ShowFields is expected as well.
				if(Session["AllFields"]==null)
					return ;
				string[] arr_strFields;
				arr_strFields=(string[])Session["AllFields"];
				for(int i=0;i<=arr_strFields.GetUpperBound(0);i++)
				{
					lstAll.Items.Add(arr_strFields[i]);
				}
				arr_strFields=(string[])Session["ShowFields"];
				for(int i=0;i<=arr_strFields.GetUpperBound(0);i++)
				{
					lstShow.Items.Add(arr_strFields[i]);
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// The first entry carries the value "null", which Save reads as no sort; other entries use
		/// the field name as both text and value. A field is left out when NoOrderFields contains
		/// it wrapped as {*name*}; with the empty string balance_main stores, every shown field is
		/// offered.
		/// </summary>
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();
			ListItem li_NullItem=new ListItem("不排序","null");
			ddlOrder.Items.Add(li_NullItem);
			foreach(ListItem li in lstShow.Items)
			{
				if(Session["NoOrderFields"].ToString().IndexOf("{*"+li.Text+"*}")==-1)
					ddlOrder.Items.Add(li.Text);
			}
		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch(sender.ToString())
			{
				case "ToolbarButton - btnExit":
					JSUtil.CloseWindow(this);
					break;
				case "ToolbarButton - btnSave":
					// The key column must stay shown because balance_main reads the selected rows'
					// key values from that column.
					if(UIUtil.GetIndex(lstShow.Items,Session["KeyField"].ToString())==-1)
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1511)+
							"“"+Session["KeyField"].ToString()+"”"+new ZenberiaDataBase().Info(1517));
						break;
					}
					string[] arr_strFields=new string[lstShow.Items.Count];
					for(int i=0;i<lstShow.Items.Count;i++)
					{
						arr_strFields[i]=lstShow.Items[i].Text;
					}
					Session.Add("ShowFields",arr_strFields);
					if(ddlOrder.SelectedItem.Value!="null")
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
					break;
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(lstAll.SelectedIndex==-1)
				return ;
			foreach(ListItem li in lstAll.Items)
			{
				// Skips fields already in lstShow, so adding the same field twice never duplicates
				// it.
				if(li.Selected&&lstShow.Items.FindByText(li.Text)==null)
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
				if(lstShow.Items.FindByText(li.Text)==null)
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
			if(lstShow.SelectedIndex==-1)
				return ;
			// Walks backwards so removing an item does not shift the indexes still to be visited.
			for(int i=lstShow.Items.Count-1;i>=0;i--)
			{
				if(lstShow.Items[i].Selected)
				{
					lstShow.Items.RemoveAt(i);
				}
			}
			FillOrderField();
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1)
				return ;
			// Moves each selected item up one place unless the item above is also selected, so a
			// selected block at the top stays put. For A,B,C with B and C selected: B swaps with A
			// giving B,A,C, then C swaps with A giving B,C,A.
			for(int i=1;i<lstShow.Items.Count;i++)
			{
				if(lstShow.Items[i].Selected&&!lstShow.Items[i-1].Selected)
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
				return ;
			// Mirror of btnUp, walking from the bottom so each selected item moves down by at most
			// one place.
			for(int i=lstShow.Items.Count-2;i>=0;i--)
			{
				if(lstShow.Items[i].Selected&&!lstShow.Items[i+1].Selected)
				{
					ListItem li=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1,li);
				}
			}

		}

	}
}
