/*
 * Lets the user choose which columns a list shows, in what order, and which column it sorts by,
 * using field lists the opener leaves in the session. AllFields fills the left list and ShowFields
 * fills the right. The add, remove and move buttons edit the right list, and each add or remove
 * refills the sort dropdown from it, skipping fields marked in NoOrderFields. Save requires
 * KeyField to stay shown, then writes ShowFields and OrderField back with Event=ShowAll and closes
 * with returnValue SubmitForm.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using brametra.CustomControl;

namespace brametra.ProductData.StandardCost
{
	public class reducecost_setup_frame : System.Web.UI.Page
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
				Response.Redirect("PleaseLogin.aspx");
				Response.End();
			}
			
			if(!IsPostBack)
			{
				// When AllFields is present, ShowFields and NoOrderFields are expected as well,
				// because they are read without a null check.
				if(Session["AllFields"] == null)
				{	
					return;
				}
				
				string[] szFields = (string[])Session["AllFields"];
				//AllFields里包含了可显示的多个列的标题
				int i;
				for(i = 0; i <= szFields.GetUpperBound(0); ++i)
				{
					lstAll.Items.Add(szFields[i]);
				}					
				
				
				szFields = (string[])Session["ShowFields"];
				
				for(i = 0; i <= szFields.GetUpperBound(0); ++i)
				{
					lstShow.Items.Add(szFields[i]);
				}
				
				FillOrderField();
			}

		}  // End of private void Page_Load(object sender, System.EventArgs e)

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		// 根据显示字段填充排序字段下拉框
		private void FillOrderField()
		{			
			// The dropdown is rebuilt from scratch, so any add or remove resets the sort choice to
			// its first entry.
			ddlOrder.Items.Clear();			
			
			// The value "null" means no sorting; Save removes OrderField when this entry is
			// chosen.
			ListItem lstFirst = new ListItem("不排序","null");
			ddlOrder.Items.Add(lstFirst);
			
			foreach(ListItem item in lstShow.Items)
			{
				// NoOrderFields is a single string with names wrapped as {*name*}. With
				// "{*Notes*}" in it, a shown field Notes cannot be chosen as the sort key.
				if(Session["NoOrderFields"].ToString().IndexOf("{*" + item.Text + "*}") == -1)
				{
					ddlOrder.Items.Add(item.Text);
				}								
			}  // End of foreach(ListItem item in lstShow.Items)
		}  // End of private void FillOrderField()

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(lstAll.SelectedIndex == -1)
				return;
			
			// Selected items are copied in lstAll order, and texts already shown are skipped, so
			// adding never creates duplicates in lstShow.
			foreach(ListItem item in lstAll.Items)
			{
				if(item.Selected)
				{
					//重复的不加入
					if(lstShow.Items.FindByText(item.Text) == null)
					{
						lstShow.Items.Add(item.Text);											
					}
				}
			}
			
			FillOrderField();
		}  // End of private void btnAdd_Click(object sender, System.EventArgs e)

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach(ListItem item in lstAll.Items)
			{					
				if(lstShow.Items.FindByText(item.Text) == null)
				{	
					lstShow.Items.Add(item.Text);					
				}
			}
			
			FillOrderField();
		
		}  // End of private void btnAddAll_Click(object sender, System.EventArgs e)

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex == -1)
				return;                
			
			int i;
			// Walks backwards so RemoveAt does not shift the indices still to be visited.
			for(i = lstShow.Items.Count - 1; i >= 0; --i)
			{
				if(lstShow.Items[i].Selected == true)
				{
					lstShow.Items.RemoveAt(i);
				}
			}
			FillOrderField();

		}  // End of private void btnRemove_Click(object sender, System.EventArgs e)

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			lstShow.Items.Clear();
			FillOrderField();
			
		}  // End of private void btnRemoveAll_Click(object sender, System.EventArgs e)

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				//在设置页面点击取消，返回
				JSUtil.CloseWindow(this);
				
				return;
			}
			
			// Save is refused while KeyField is missing from lstShow, and the user stays on the
			// page to correct it.
			if(sender.ToString()== "ToolbarButton - btnSave")
			{
				//检测关键字是否显示
				if(UIUtil.GetIndex(lstShow.Items, Session["KeyField"].ToString()) == -1)
				{
					//给出提示后，继续允许用户修改
					JSUtil.Alert(this, "关键字段“" + Session["KeyField"].ToString() + "”必须显示！");					
					return;
				}
				// The saved array keeps lstShow's current order, which is what the up and down
				// buttons change.
				string[] szFields = new string[lstShow.Items.Count];
				for(int i = 0; i <lstShow.Items.Count; ++i)
				{
					szFields[i] = lstShow.Items[i].Text;
				}
			
				this.Session.Add("ShowFields", szFields);
			
				if(ddlOrder.SelectedItem.Value != "null")
				{					
					Session.Add("OrderField", ddlOrder.SelectedItem.Value);
				}
				else
				{
					Session.Remove("OrderField");
				}
				
				Session.Add("Event", "ShowAll");
			
                
				//关闭本窗口
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			
			}  // End of if(sender.ToString()== "ToolbarButton - btnSave")					
		}  // End of private void Toolbar1_ButtonClick(object sender, System.EventArgs e)

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex == -1)
				return;

			// Each selected item whose upper neighbour is unselected moves up one place, so a
			// selected block moves together. Tracing A, B*, C*: B first swaps with A to give B*,
			// A, C*, then C swaps with A to give B*, C*, A. A selection already at the top stays
			// where it is.
			for(int i = 1; i< lstShow.Items.Count; ++i)
			{
				if( (lstShow.Items[i].Selected == true) && (lstShow.Items[i-1].Selected == false) )
				{
					ListItem temp = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1, temp);
				}
			}
		}  // End of private void btnUp_Click(object sender, System.EventArgs e)

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex == -1)
				return;
			
			// Mirror of moving up: walks from the bottom, so a selected block moves down one place
			// together and a selection already at the bottom stays.
			for(int i = lstShow.Items.Count - 2; i >= 0; --i)
			{
				if( (lstShow.Items[i].Selected == true) && (lstShow.Items[i+1].Selected == false) )
				{
					ListItem temp = lstShow.Items[i];					
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1, temp);
				}
			}

		}
	}
}
