/*
 * Lets the user choose which fields are shown, in what order, and one field to sort by. On first
 * load it fills lstAll from the AllFields session array and lstShow from ShowFields. The add and
 * remove buttons edit lstShow and then call FillOrderField to rebuild ddlOrder from it. Save
 * checks that every key field is still listed, writes lstShow back to ShowFields and the sort
 * choice to OrderField, sets Event to ShowAll and closes the dialog with SubmitForm as its return
 * value.
 */
using System;
using System.Web.UI.WebControls;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// exchangerate_setup_frame 的摘要说明。
	/// </summary>
	public class exchangerate_setup_frame : System.Web.UI.Page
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
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{ 
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				// Without AllFields both lists stay empty; ShowFields is read without a null
				// check, so it has to be in the session whenever AllFields is.
				if(Session["AllFields"]==null)
				{
					return;
				}
				string[] s=(string[])Session["AllFields"];
				for(int i=0;i<=s.GetUpperBound(0);i++)
				{
					//给list1加载所有字段。
					lstAll.Items.Add(s[i]);
				}
				s=(string[])Session["ShowFields"];
				for(int i=0;i<=s.GetUpperBound(0);i++)
				{
					//给list2加载前一个对话框选择的字段。
					lstShow.Items.Add(s[i]);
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
		/// Rebuilds the sort choices: first an entry whose value is the string null, meaning no
		/// sorting, then each shown field whose text does not appear as {*name*} in the
		/// NoOrderFields session string. For example, with {*Note*} there, Note is left out;
		/// NoOrderFields must exist or ToString throws.
		/// </summary>
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();
			ListItem item=new ListItem("不排序", "null");
			ddlOrder.Items.Add(item);
			foreach(ListItem i in lstShow.Items)
			{
				if(Session["NoOrderFields"].ToString().IndexOf("{*"+i.Text+"*}")==-1)
				{
					ddlOrder.Items.Add(i.Text);
				}
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(lstAll.SelectedIndex==-1)
			{
				return;
			}
			foreach (ListItem li in lstAll.Items)
			{
				// FindByText keeps lstShow free of duplicates, so adding a field that is already
				// shown does nothing.
				if (li.Selected == true && lstShow.Items.FindByText(li.Text)==null)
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
			if(lstShow.SelectedIndex==-1)
			{
				return;
			}
			// Walks backwards so that RemoveAt does not shift the indexes of items still to be
			// checked.
			for (int i = lstShow.Items.Count -1; i >=0; i--)
			{
				if (lstShow.Items[i].Selected == true)
				{
					lstShow.Items.RemoveAt(i);
				}
			}
			FillOrderField();
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1)
			{
				return;
			}
			// A selected item moves up only past an unselected neighbour, so a selected block
			// keeps its order and an item already at the top stays put: A, B(sel), C(sel) becomes
			// B, A, C at i = 1 and then B, C, A at i = 2.
			for(int i=1; i<lstShow.Items.Count; i++)
			{
				if(lstShow.Items[i].Selected==true && lstShow.Items[i-1].Selected==false)
				{
					ListItem li=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1, li);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1)
			{
				return;
			}
			// Mirror of btnUp_Click, scanning from the bottom so a selected block moves down one
			// place together.
			for(int i=lstShow.Items.Count-2;i>=0;i--)
			{
				if(lstShow.Items[i].Selected==true && lstShow.Items[i+1].Selected==false)
				{
					ListItem li=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1, li);
				}
			}
		}
		
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Toolbar buttons are told apart by the text of the sender's ToString.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				//判断查询的关键字段是否包括在lstShow中，否则作出警告。
				string[] keyField=(string[])Session["KeyField"];
				// Each key field must still be in lstShow; otherwise an alert names the missing
				// field and nothing is saved.
				for(int i=0;i< keyField.GetUpperBound(0)+1;i++)
				{
					if(UIUtil.GetIndex(lstShow.Items, keyField[i])==-1)
					{
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1516)+"“"+keyField[i]+"”"+new ZenberiaDataBase().Info(1517));
						return;
					}
				}
				string[] s=new string[lstShow.Items.Count];
				for(int i=0;i<lstShow.Items.Count;i++)
				{
					s[i]=lstShow.Items[i].Text;
				}
				Session.Add("ShowFields", s);
				// When "不排序" is chosen, any OrderField already in the session is removed.
				if(ddlOrder.SelectedItem.Value!="null")
				{
					Session.Add("OrderField", ddlOrder.SelectedItem.Value);
				}
				else
				{
					Session.Remove("OrderField");
				}
				// Event is set to ShowAll in the session just before the window closes with the
				// SubmitForm return value.
				Session.Add("Event", "ShowAll");
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
		}
	}
}
