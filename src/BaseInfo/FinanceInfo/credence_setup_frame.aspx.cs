/*
 * Lets the user choose which fields credence_main shows, their order, and a sort field. On the
 * first load it fills lstAll from Session["AllFields"] and lstShow from Session["ShowFields"]. The
 * add, remove and move buttons then edit lstShow only, and adding or removing rebuilds the sort
 * list. Nothing reaches the session until Save, which writes ShowFields and OrderField and sets
 * Event to ShowAll so credence_main reloads its rows.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// credence_setup_frame 的摘要说明。
	/// </summary>
	public class credence_setup_frame : System.Web.UI.Page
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
			// 在此处放置用户代码以初始化页面
			if ( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if( !IsPostBack )
			{
				// Without AllFields, meaning credence_main_Init has not seeded the session, both
				// lists stay empty. When AllFields is present, ShowFields is assumed present too.
				if(Session["AllFields"]==null) return;

				string[] arr;
				arr=(string[])Session["AllFields"];
				for( int i=0;i<=arr.GetUpperBound(0);i++ )
				{
					lstAll.Items.Add(arr[i]);
				}

				arr=(string[])Session["ShowFields"];
				for( int i=0;i<=arr.GetUpperBound(0);i++ )
				{
					lstShow.Items.Add(arr[i]);
				}

				FillOrderField();
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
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
		/// Rebuilds the sort choices from lstShow. The first item is 不排序 with the value text
		/// "null", which Save treats as no ordering. Every shown field not marked {*name*} in
		/// Session["NoOrderFields"] follows, each with a value equal to its text, so Save stores
		/// the field name.
		/// </summary>
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();
			//增加一个空记录项
			ListItem li = new ListItem("不排序","null");
			ddlOrder.Items.Add(li);
			foreach( ListItem lstitemItem in lstShow.Items )
			{
				if( Session["NoOrderFields"].ToString().IndexOf("{*"+lstitemItem.Text+"*}") == -1 )
				{
					ddlOrder.Items.Add(lstitemItem.Text);
				}
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if( lstAll.SelectedIndex==-1 ) return;
			// Adds every selected field and skips any already shown, so lstShow never holds
			// duplicates.
			foreach( ListItem lstitemItem in lstAll.Items )
			{
				if( lstitemItem.Selected ==true )
				{
					if( lstShow.Items.FindByText(lstitemItem.Text)==null)
					{
						lstShow.Items.Add(lstitemItem.Text);
					}
				}
			}
			FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach( ListItem lstitemItem in lstAll.Items )
			{
				if( lstShow.Items.FindByText(lstitemItem.Text)==null)
				{
					lstShow.Items.Add(lstitemItem.Text);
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
			if( lstShow.SelectedIndex==-1 ) return;
			// Walks backwards so that each RemoveAt shifts only items already visited.
			for( int i= lstShow.Items.Count-1;i>=0;i-- )
			{
				if( lstShow.Items[i].Selected ==true )
				{
					lstShow.Items.RemoveAt(i);
				}
			}
			FillOrderField();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if( sender.ToString() =="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if( sender.ToString() =="ToolbarButton - btnSave")
			{
				// The key field must stay shown, because credence_main reads row keys from its
				// column. Otherwise an alert built from messages 1516 and 1517 around the key name
				// appears and nothing is saved.
				if( UIUtil.GetIndex(lstShow.Items, Session["KeyField"].ToString()) == -1)
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1516)+"“"+Session["KeyField"].ToString()+"”"+new ZenberiaDataBase().Info(1517));
					return;
				}

				string[] arrShowFields=new string[lstShow.Items.Count];
				for( int i=0;i<lstShow.Items.Count;i++ )
				{
					arrShowFields[i] = lstShow.Items[i].Text;
				}
				Session.Add("ShowFields",arrShowFields);
				if( ddlOrder.SelectedItem.Value != "null" )
				{
					Session.Add("OrderField",ddlOrder.SelectedItem.Value);
				}
				else
				{
					Session.Remove("OrderField");
				}

				// credence_main's Page_Load picks up ShowAll once the opener resubmits in response
				// to the SubmitForm return value.
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

		/// <summary>
		/// Moves each selected item up one place unless the item above is also selected. A selected
		/// block therefore moves as a unit, and a block already at the top stays put. Example: A,
		/// B, C with B and C selected becomes B, C, A.
		/// </summary>
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if ( lstShow.SelectedIndex ==-1) return;
			for( int i=1;i<lstShow.Items.Count;i++ )
			{
				if( lstShow.Items[i].Selected==true && lstShow.Items[i-1].Selected ==false)
				{
					ListItem lstitemItem = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1,lstitemItem);
				}
			}
		}

		/// <summary>
		/// Mirror of btnUp, scanning from the second-to-last item upward so a selected block moves
		/// down together and one at the bottom stays.
		/// </summary>
		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if ( lstShow.SelectedIndex ==-1) return;
			for( int i=lstShow.Items.Count-2;i>=0;i-- )
			{
				if( lstShow.Items[i].Selected ==true && lstShow.Items[i+1].Selected ==false)
				{
					ListItem lstitemItem = lstShow.Items[i];
					this.lstShow.Items.RemoveAt(i);
					this.lstShow.Items.Insert(i+1,lstitemItem);
				}
			}
		}






	}
}
