/*
 * Lets the user choose which compare fields are shown, in what order, and an optional sort field,
 * then passes the choice back through Session. On first load it fills lstAll from
 * AllFields_compare and lstShow from ShowFields_compare. On postbacks the add, remove and reorder
 * buttons edit lstShow, and the add and remove buttons rebuild the sort list from it. Save
 * requires the key field to stay shown, writes the shown list and any sort choice to Session, sets
 * Event to Setup and returns SubmitForm to the opener before closing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// compare_setup_frame 的摘要说明。
	/// </summary>
	public class compare_setup_frame : System.Web.UI.Page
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
			
		#region 排序字段制作

		/// <summary>
		/// The sort list starts with a no-sort item whose value is the text "null", followed by
		/// each shown field not marked as {*name*} in NoOrderFields_compare, which must be in
		/// Session. Example: with {*Qty*} in that string, a shown field Qty is left out.
		/// </summary>
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();
			
			//加入不排序项，以降低排序对系统的影响,提高系统的执行速度
			ListItem no = new ListItem("不排序","null");
			ddlOrder.Items.Add(no);
			
			foreach(ListItem item in lstShow.Items)
			{
				//否则将字段加入到下拉列表中(允许排序的字段)
				if(Session["NoOrderFields_compare"].ToString().IndexOf("{*" + item.Text + "*}") == -1)
					ddlOrder.Items.Add(item.Text);
			}
		}

		#endregion

		#region 事件响应函数
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检验是否已经登录，否则跳去登录页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect("PleaseLogin.aspx");
				Response.End();   
			}
			
			if (!IsPostBack)
			{
				// With no field lists in Session, both lists stay empty.
				if (Session["AllFields_compare"] == null)
					return;

				//
				// Fills all available fields.
				//
				string[] sAllFields;
				sAllFields = (string[])Session["AllFields_compare"];
				for (int i=0; i<=sAllFields.GetUpperBound(0); i++)
					lstAll.Items.Add(sAllFields[i]);		//字段名同时也是显示列的名称

				//
				// Fills all showed fields.
				//
				sAllFields = (string[])Session["ShowFields_compare"];
				for (int i=0; i<=sAllFields.GetUpperBound(0); i++)			
					lstShow.Items.Add(sAllFields[i]);

				FillOrderField();
			}
		}
		#endregion
		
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
			this.ID = "define_setup_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region add/remove 事件函数
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(lstAll.SelectedIndex == -1)
				return;

			// Several items may be selected; each is added at most once, since FindByText finds a
			// text already shown.
			for(int i = 0; i<lstAll.Items.Count; i++)
			{
				if(lstAll.Items[i].Selected)
				{
					if(lstShow.Items.FindByText(lstAll.Items[i].Text) == null)
						lstShow.Items.Add(lstAll.Items[i].Text);
				}
			}
			FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{		
			for(int i = 0; i<lstAll.Items.Count; i++)
			{
				if(lstShow.Items.FindByText(lstAll.Items[i].Text) == null)
					lstShow.Items.Add(lstAll.Items[i].Text);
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
				return;

			// Walks from the end so that removing an item does not shift the ones not yet checked.
			for(int i = lstShow.Items.Count-1; i>=0; i--)
			{
				if(lstShow.Items[i].Selected)
					lstShow.Items.RemoveAt(i);
			}
			FillOrderField();
		}

		#endregion

		#region 工具条响应事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			
			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				//验证关键字段是否存在于显示字段中
				if(UIUtil.GetIndex(lstShow.Items, Session["KeyField_compare"].ToString()) == -1)
				{
					JSUtil.Alert(this, "关键字段“" + Session["KeyField_compare"].ToString() + "”必须显示！");
					return;
				}

				//将选择项保存到session中
				string[] values = new string[lstShow.Items.Count];
				for(int i = 0; i<lstShow.Items.Count; i++)
				{
					values[i] = lstShow.Items[i].Text;
				}
				// Replaces the shown list as a whole; when no sort is chosen, any earlier
				// OrderField_compare stays in Session.
				Session.Add("ShowFields_compare", values);				
				
				//保存排序
				if(ddlOrder.SelectedItem.Value != "null")
				{
					Session.Add("OrderField_compare", ddlOrder.SelectedItem.Value);
				}
				Session.Add("Event", "Setup");
				
				//通知父窗口重新绑定数据
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				//关闭本窗口
				JSUtil.CloseWindow(this);
			}
		}
		#endregion

		#region 上下按钮事件函数
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex == -1)
				return;
			
			// An item moves up only when the one above it is unselected, so a selected block at
			// the top stays put. Example: a, b, c with b and c selected first gives b, a, c, then
			// b, c, a.
			for(int i = 1; i<lstShow.Items.Count; i++)
			{
				if(lstShow.Items[i].Selected)
				{
					//如果前一项没有被选中才交换
					if(lstShow.Items[i-1].Selected == false)
					{
						ListItem item = lstShow.Items[i];
						lstShow.Items.RemoveAt(i);
						lstShow.Items.Insert(i-1, item);
					}
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex == -1)
				return;
			
			// Mirror of btnUp, scanning from the second-to-last item down, so an item moved in
			// this click is not visited again.
			for(int i = lstShow.Items.Count-2; i>=0; i--)
			{
				if(lstShow.Items[i].Selected)
				{
					//如果后一项没有被选中才交换
					if(lstShow.Items[i+1].Selected == false)
					{
						ListItem item = lstShow.Items[i];
						lstShow.Items.RemoveAt(i);
						lstShow.Items.Insert(i+1, item);
					}
				}
			}
		}
		#endregion
	}
}
