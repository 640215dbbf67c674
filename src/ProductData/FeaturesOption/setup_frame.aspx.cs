/*
 * Column-setup dialog. On first load it fills lstAll from Session["AllFields"] and lstShow from
 * Session["ShowFields"], both string arrays. The user then adds, removes and reorders displayed
 * fields and picks a sort field in ddlOrder. Every change to lstShow calls FillOrderField, so
 * ddlOrder offers only displayed fields that can be sorted. Save requires the KeyField to be
 * shown. It then stores ShowFields in the displayed order, stores or removes OrderField, sets
 * Event = "ShowAll" and returns "SubmitForm" to the opener.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// setup_frame 的摘要说明。
	/// </summary>
	public class setup_frame : System.Web.UI.Page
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


		/// <summary>
		/// 填充排序字段列表，排序字段中不能含有选项集合及备注字段。
		/// </summary>
		private void FillOrderField()
		{
			// The current sort value is kept across the rebuild. "null" is the string value of the
			// no-sort entry, not a null reference.
			string sel = ddlOrder.SelectedItem!=null ? ddlOrder.SelectedItem.Value : "null";
			ddlOrder.Items.Clear();
			ListItem li = new ListItem("不排序","null");
			ddlOrder.Items.Add(li);

			foreach(ListItem li1 in lstShow.Items)
			{
                // A field is left out when NoOrderFields contains it wrapped as "{*name*}", or
                // when it is "选项集合" or "备注". For example, with NoOrderFields "{*Photo*}", a shown
                // field "Photo" is not offered for sorting.
                if (Session["NoOrderFields"].ToString().IndexOf("{*" + li1.Text + "*}") == -1 && li1.Text.Trim() != "选项集合" && li1.Text.Trim() != "备注")
				{
					// Add(string) makes text and value the same field name, which is why the
					// FindByValue call below matches a field by its name.
					ddlOrder.Items.Add(li1.Text);
				}
			}
			// If the earlier sort field was removed from lstShow, nothing is marked selected, so
			// the first entry, "不排序", is what the list shows.
			ListItem found = ddlOrder.Items.FindByValue(sel);
			if (found!=null)
			{
				found.Selected = true;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || (Session["uid"].ToString()=="")) 
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if ( !IsPostBack )
			{
				if (Session["AllFields"]==null) 
				{
					// Without AllFields both lists stay empty. ShowFields is read only after this
					// check, so it is expected to be present whenever AllFields is.
					return;
				}
				string[] str =( string[])(Session["AllFields"]);
				for (int i=0;i<=str.GetUpperBound(0);i++)
				{
					lstAll.Items.Add(str[i]);
				}
				str = (string[])Session["ShowFields"];
				for (int i=0;i<=str.GetUpperBound(0);i++)
				{
					lstShow.Items.Add(str[i]);
				}
				FillOrderField();
				if ( Session["OrderField"]!=null )
				{
					// A stored OrderField then overrides whatever FillOrderField kept selected.
					ddlOrder.SelectedIndex=UIUtil.GetIndex(ddlOrder.Items,Session["OrderField"].ToString());
				}

			}
		}

		#region 代码生成的窗体设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容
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

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if (lstAll.SelectedIndex == -1) 
			{
				return;
			}
			// Only selected fields not already in lstShow are added, matched by text, so
			// duplicates are skipped and new fields go to the end.
			foreach(ListItem li in lstAll.Items) 
			{
				if ((li.Selected)	
					&& lstShow.Items.FindByText(li.Text)==null)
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
			if(lstShow.SelectedIndex == -1){
				return;
			}
			// The loop walks backwards so RemoveAt does not shift items that have not been checked
			// yet. Going forward over A,B,C with A and B selected would skip B after A is removed.
			for(int i = lstShow.Items.Count-1;i>=0;i--)
				if(lstShow.Items[i].Selected) 
				{
					lstShow.Items.RemoveAt(i);
				}

			FillOrderField();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				// The key field must stay in the displayed list, or nothing is saved.
				if(UIUtil.GetIndex(lstShow.Items,Session["KeyField"].ToString())==-1)
				{
					JSUtil.Alert(this,"关键字段“"+Session["KeyField"].ToString()+"”必须显示！");
					return;
				}
				// The array keeps the order of lstShow, so the up and down moves decide the column
				// order.
				string[] strdispfields=new string[lstShow.Items.Count];
				for(int i=0;i<lstShow.Items.Count;i++)
				{
					strdispfields[i]=lstShow.Items[i].Text;
				}
				Session.Add("ShowFields",strdispfields);
				// Choosing no sort removes any earlier OrderField from the session.
				if ( ddlOrder.SelectedItem.Value!="null" )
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

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1)
			{
				return ;
			}
			// Each selected item swaps with an unselected item just above it, so a selected block
			// moves up by one. For A,B,C with B and C selected, i=1 gives B,A,C and i=2 gives
			// B,C,A. A selected item already at the top, or directly under another selected item
			// at the top, stays where it is.
			for(int i = 1; i < lstShow.Items.Count; i++)
			{
				if(lstShow.Items[i].Selected && !lstShow.Items[i-1].Selected)
				{
					ListItem li = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1, li);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex == -1)
			{
				return;
			}
			// This mirrors btnUp_Click from the bottom: starting at Count-2 and walking up lets a
			// selected block move down by one without an item being moved twice.
			for(int i = lstShow.Items.Count-2; i>=0;i--)
			{
				if(lstShow.Items[i].Selected && !lstShow.Items[i+1].Selected)
				{
					ListItem li = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1, li);
				}
			}
		
		}

	}
}
