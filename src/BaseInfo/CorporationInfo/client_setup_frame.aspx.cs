/*
 * Lets the user choose and order the grid columns. lstAll lists Session["AllFields"] from index 2
 * on, lstShow lists the current ShowFields, and ddlOrder offers each shown field as the sort
 * column. Each list button edits lstShow on a server postback and refills ddlOrder. Save rebuilds
 * ShowFields, stores OrderField and Event "ShowAll", and closes, so client_main rebinds with the
 * new columns on its next postback.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		client_setup_frame 的摘要说明。
	/// </summary>
	public class client_setup_frame : System.Web.UI.Page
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
		/// Fields wrapped as "{*name*}" in Session["NoOrderFields"] are left out; that key must be
		/// set or the cast call throws. The first entry, 不排序, carries the value "null".
		/// </summary>
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();
			ListItem li = new ListItem("不排序" , "null");
			ddlOrder.Items.Add(li);
			foreach (ListItem theli in this.lstShow.Items)
			{
				if (((string)Session["NoOrderFields"]).IndexOf("{*" + theli.Text + "*}") == -1)
					ddlOrder.Items.Add (theli.Text);
			}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断会话是否已终止,无权豁免
			#region 验证信息
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
			}
			#endregion
			#region 第一次打开窗口
			if(!Page.IsPostBack)//做一些事
			{
				if (Session["AllFields"]==null)
				{
					// Without AllFields both lists stay empty.
					return;
				}
				string[] stArray;
				stArray=(string[])Session["AllFields"];
				for (int n=2; n<=stArray.GetUpperBound(0); n++)
					lstAll.Items.Add(stArray[n]);
				// ShowFields is assumed present whenever AllFields is; client_main sets both
				// together.
				stArray=(string[])Session["ShowFields"];
				for (int n=2; n<=stArray.GetUpperBound(0); n++)
					lstShow.Items.Add(stArray[n]);
				this.FillOrderField();
			}
			#endregion
		}
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(lstAll.SelectedIndex==-1)
			{
				return;
			}
			foreach (ListItem li in lstAll.Items)
			{
				// FindByText keeps lstShow free of duplicates.
				if(li.Selected && lstShow.Items.FindByText(li.Text)==null)
				{
					lstShow.Items.Add(li.Text);
				}
			}
			this.FillOrderField();
		}
		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach (ListItem li in lstAll.Items)
			{
				if(lstShow.Items.FindByText(li.Text)==null)
				{
					lstShow.Items.Add(li.Text);
				}
			}
			this.FillOrderField();			
		}
		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			lstShow.Items.Clear();
			this.FillOrderField();			
		}
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1)
			{
				return;
			}
			int n;
			// Walking backwards keeps RemoveAt from shifting items not yet visited.
			for(n=lstShow.Items.Count-1;n>=0;n--)
			{
				if(lstShow.Items[n].Selected)
					lstShow.Items.RemoveAt(n);
			}
			this.FillOrderField();			
		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnSave")
			{
				// The key field must stay shown, since client_main's selection handler reads its
				// cell.
				if(UIUtil.GetIndex(this.lstShow.Items,Session["KeyField"].ToString())==-1)
				{
					JSUtil.Alert(this,"关键字段“"+Session["KeyField"].ToString()+"”必须显示！");
					return;
				}
				string[] stArray,stArray0;
				int n;
				stArray0=(string[])Session["AllFields"];
				// Two extra slots hold 自动编号 and "lock", copied from AllFields, so three shown
				// fields give an array of five.
				stArray=new string[lstShow.Items.Count+2];
				stArray[0]=stArray0[0];
				stArray[1]=stArray0[1];
				for (n=0; n<lstShow.Items.Count; n++)
					stArray[n+2]=lstShow.Items[n].Text;
				Session.Add("ShowFields",stArray);
				//客户端事件
				Session.Add("OrderField",this.ddlOrder.SelectedItem.Value);
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1)
			{
				return;
			}
			// Moves each selected item above an unselected neighbour, so a selected block moves up
			// together. A,B,C with B and C selected becomes B,A,C and then B,C,A.
			for(int n=1;n<lstShow.Items.Count;n++)
			{
				if(lstShow.Items[n].Selected && !lstShow.Items[n-1].Selected)
				{
					ListItem theli=lstShow.Items[n];
					lstShow.Items.RemoveAt(n);
					lstShow.Items.Insert(n-1,theli);//参数：(int Index, ListItem item)
				}
			}
		}
		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1)
			{
				return;
			}
			// Mirror of btnUp: it walks from the second-to-last item down and moves selected items
			// below an unselected neighbour.
			for(int n=lstShow.Items.Count-2;n>=0;n--)
			{
				if(lstShow.Items[n].Selected && !lstShow.Items[n+1].Selected)
				{
					ListItem theli=lstShow.Items[n];
					lstShow.Items.RemoveAt(n);
					lstShow.Items.Insert(n+1,theli);
				}
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
