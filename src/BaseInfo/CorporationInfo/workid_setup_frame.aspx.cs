/*
 * Lets the user choose and order the grid's displayed fields and pick a sort field. On first load
 * it fills lstAll from Session["AllFields"] and lstShow from Session["ShowFields"], turning each
 * SQL expression into its bare name with aliasField. The add and remove buttons edit lstShow,
 * rebuilding ddlOrder after each change, while the up and down buttons only reorder it. Saving
 * maps the names back with reAliasField, stores ShowFields and OrderField, and sets
 * Session["Event"] to "ShowAll", so the list page reloads with the new columns after the dialog
 * closes.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// 员工编号显示设置窗口
	/// </summary>
	public class workid_setup_frame : System.Web.UI.Page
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
		
		//填充排序字段
		private void FillOrderField()
		{
			// The first item, whose value is "null", stands for no ordering, and Save removes
			// OrderField when it is chosen.
			this.ddlOrder.Items.Clear();
			ListItem itemNoOrder=new ListItem("不排序","null");
			this.ddlOrder.Items.Add(itemNoOrder);

			foreach (ListItem item in this.lstShow.Items)
			{
				// Fields named in NoOrderFields as {*name*} are skipped. Items are added by text,
				// so the chosen value is the bare field name that later follows "order by".
				if (Session["NoOrderFields"].ToString().IndexOf("{*"+item.Text+"*}")==-1)
				{
					this.ddlOrder.Items.Add(item.Text);
				}
			}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断用户是否已经登录
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}	
			
			if (!this.IsPostBack)
			{
				string[] arrAllFields,arrShowFields;
				if (Session["AllFields"]==null)
				{
					// Without AllFields neither list is filled.
					return;
				}
					//从Session变量中取得所有字段，添加在列表框"待选字段显示"中，作为缺省值
					//从Session变量中取得显示字段，添加在列表框"显示字段"中，作为缺省值
				arrAllFields=(string[])Session["AllFields"];
				for (int i=0;i<=arrAllFields.GetUpperBound(0);i++)
				{
					this.lstAll.Items.Add(this.aliasField(arrAllFields[i]));
				}
				arrShowFields=(string[])Session["ShowFields"];
				for (int i=0;i<=arrShowFields.GetUpperBound(0);i++)
				{
					this.lstShow.Items.Add(this.aliasField(arrShowFields[i]));
				}
				this.FillOrderField();
			}
		}

		//定义数据库字段的人性化名
		private string aliasField(string st)
		{
			// Maps each of the five known "x.col as col" expressions to its alias and returns
			// anything else unchanged. reAliasField is its exact inverse, so a round trip leaves
			// the session strings as they were.
			switch (st)
			{
			
				case "a.电话 as 电话":		return "电话"; 
				case "a.员工姓名 as 员工姓名":		return "员工姓名";
				case "b.部门名称 as 部门名称":		return "部门名称";
				case "a.用户帐号 as 用户帐号":		return "用户帐号";
				case "d.岗位名称 as 岗位名称":		return "岗位名称";
			
				default:									return st;
			}
		}
		private string reAliasField(string st)
		{
			switch (st)
			{
			
				case "电话":			 return "a.电话 as 电话"; 
				case "员工姓名":			 return "a.员工姓名 as 员工姓名";
				case "部门名称":			 return "b.部门名称 as 部门名称";
				case "用户帐号":			 return "a.用户帐号 as 用户帐号";
				case "岗位名称":			 return "d.岗位名称 as 岗位名称";
			
				default:									return st;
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

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if (this.lstAll.SelectedIndex==-1)
			{
				return;
			}
			foreach (ListItem item in this.lstAll.Items)
			{
				// Only selected items that are not already shown are appended, so lstShow never
				// gets duplicates.
				if (item.Selected && this.lstShow.Items.FindByText(item.Text)==null)
				{
					this.lstShow.Items.Add(item.Text);
				}
			}
			this.FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach (ListItem item in this.lstAll.Items)
			{				
				if (this.lstShow.Items.FindByText(item.Text)==null)
				{
					this.lstShow.Items.Add(item.Text);
				}
			}
			this.FillOrderField();
		}

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			this.lstShow.Items.Clear();
			this.FillOrderField();
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if (this.lstShow.SelectedIndex==-1)
			{
				return;
			}
			//采用反向循环是为了可以一次删除多个选定字段
			for (int i=this.lstShow.Items.Count-1;i>=0;i--)
			{
				if (this.lstShow.Items[i].Selected)
				{
					this.lstShow.Items.RemoveAt(i);
				}
			}
			this.FillOrderField();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}	
			if (sender.ToString()=="ToolbarButton - btnSave")
			{
				//测试主关键字段必须包括在显示字段中
				//在“变更关键字段”设置功能添加之前，主关键字段始终为“Session["Fields"][0]
				//即主关键字段列为不可更改的第一列
				if (UIUtil.GetIndex(this.lstShow.Items,Session["KeyField"].ToString())==-1)
				{
					JSUtil.Alert(this,"关键字段“"+Session["KeyField"].ToString()+"”必须显示！");
					return;
				}
				// The top-to-bottom order of lstShow becomes the grid's column order.
				string[] theFields=new string[this.lstShow.Items.Count];
				
				for (int i=0;i<this.lstShow.Items.Count;i++)
				{
					theFields[i]=this.reAliasField(this.lstShow.Items[i].Text);
				}
				Session.Add ("ShowFields",theFields);
				//从排序字段中解析出排序字段
				if (ddlOrder.SelectedItem.Value=="null")
				{
					Session.Remove("OrderField");
				}
				else
				{
					Session.Add("OrderField",ddlOrder.SelectedItem.Value);
				}
				Session.Add("Event","ShowAll");
				
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if (this.lstShow.SelectedIndex==-1)
			{
				return;
			}

			// Scanning downward, each selected item with an unselected predecessor swaps up one
			// place. A selected block moves as a unit: with items 2 and 3 selected, 2 moves to 1,
			// then 3 meets the unselected item now at 2 and moves there too. A block already at
			// the top stays put.
			for (int i=1;i<this.lstShow.Items.Count;i++)
			{
				if (this.lstShow.Items[i].Selected && !this.lstShow.Items[i-1].Selected)
				{
					ListItem newItem=this.lstShow.Items[i];
					this.lstShow.Items.RemoveAt(i);
					this.lstShow.Items.Insert(i-1,newItem);
				}
			}
			
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if (this.lstShow.SelectedIndex==-1)
			{
				return;
			}

			// This mirrors btnUp, scanning upward so a selected block moves down one place as a
			// unit and a block already at the bottom stays put.
			for (int i=this.lstShow.Items.Count-2;i>=0 ;i--)
			{
				if (this.lstShow.Items[i].Selected && !this.lstShow.Items[i+1].Selected)
				{
					ListItem newItem=this.lstShow.Items[i];
					this.lstShow.Items.RemoveAt(i);
					this.lstShow.Items.Insert(i+1,newItem);
				}
			}
		}
	}
}
