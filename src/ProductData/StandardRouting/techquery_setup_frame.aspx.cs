/*
 * Lets the user pick which query fields to show, their order and a sort field, keeping every list
 * in session state. On first load Page_Load copies the full and shown field arrays into lstAll and
 * lstShow. Each add or remove handler then rebuilds the sort drop-down through FillOrderField, so
 * it tracks lstShow. Saving writes the shown list and sort field back, sets the Event flag and
 * closes the window with a return value of SubmitForm.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataTransformService;
using System.Data.SqlClient;

using Microsoft.Win32;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techquery_setup_frame 的摘要说明。
	/// </summary>
	public class techquery_setup_frame : System.Web.UI.Page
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
		/// Rebuilds the drop-down with a first entry of value "null" for no sorting. It then adds
		/// each shown field unless the NoOrderFields_techquery string contains it as {*text*}; for
		/// example, with "{*Remark*}" a shown Remark field is left out. Clearing the items drops
		/// the old choice, so the first entry becomes selected.
		/// </summary>
		private void FillOrderField()
		{
			ddlOrder.Items.Clear();

			ListItem li = new ListItem("不排序","null");
			ddlOrder.Items.Add(li);

			foreach(ListItem item in lstShow.Items)
			{
				if (Session["NoOrderFields_techquery"].ToString().IndexOf("{*"+item.Text+"*}") == -1)
				{	
					ddlOrder.Items.Add(item.Text);						
				}
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			else
			{
				if (!IsPostBack)
				{
					// Without AllFields_techquery the lists stay empty; when it is set,
					// ShowFields_techquery is read right after it.
					if (Session["AllFields_techquery"]==null) 
					{
						return ;
					}

					string[] strArrAll = (string[])Session["AllFields_techquery"];
					for (int i = 0;i <= strArrAll.GetUpperBound(0);i ++ )
					{
						lstAll.Items.Add(strArrAll[i]);
					}
					strArrAll = (string[])Session["ShowFields_techquery"];
					for (int i = 0;i <= strArrAll.GetUpperBound(0);i ++ )
					{
						lstShow.Items.Add(strArrAll[i]);
					}
					// The drop-down must be filled from lstShow before the saved sort field can be
					// matched to restore its selection.
					FillOrderField();
					if (Session["OrderField_techquery"] != null)
					{
						ddlOrder.SelectedIndex = UIUtil.GetIndex(ddlOrder.Items,Session["OrderField_techquery"].ToString());
					}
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
            Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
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

			// Only selected items whose text is not yet shown are copied, so adding never
			// duplicates an entry.
			foreach(ListItem item in lstAll.Items)
			{
				if (item.Selected && lstShow.Items.FindByText(item.Text) == null )
				{
					lstShow.Items.Add(item.Text);
				}
			}
			FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach(ListItem item in lstAll.Items)
			{
				if (lstShow.Items.FindByText(item.Text) == null)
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
		
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1)
			{
				return;
			}
			// Walks backwards so each RemoveAt shifts only items already checked.
			for(int i = lstShow.Items.Count -1;i >=0;i--)
			{
				if ( lstShow.Items[i].Selected)
				{
					lstShow.Items.RemoveAt(i);
				}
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
				// The session's key field must stay among the shown fields, or an alert appears
				// and nothing is saved.
				if (UIUtil.GetIndex(lstShow.Items,Session["KeyField_techquery"].ToString()) == -1)
				{
					JSUtil.Alert(this,"关键字段“" + Session["KeyField_techquery"].ToString() + "”必须显示！");
					return;
				}

				string[] strArr = new String[lstShow.Items.Count];
				for(int i = 0; i < lstShow.Items.Count;i++)
				{
					strArr[i] = lstShow.Items[i].Text;
				}
				Session.Add("ShowFields_techquery",strArr);

				// Picking the no-sort entry leaves any order field already in the session
				// unchanged.
				if (ddlOrder.SelectedItem.Value != "null")
				{
					Session.Add("OrderField_techquery",ddlOrder.SelectedItem.Value);
				}

				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
		    }
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{			
			if (lstShow.SelectedIndex == -1)
			{
				return;
			}
			// Scans from the top, moving each selected item above an unselected neighbour, so a
			// selected block rises together: A, B*, C* becomes B, A, C at i=1, then B, C, A at
			// i=2. A selected top item stays put.
			for(int i = 1;i < lstShow.Items.Count;i++)
			{
				if (lstShow.Items[i].Selected && (!lstShow.Items[i-1].Selected))
				{
					ListItem item = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1,item);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if (lstShow.SelectedIndex == -1)
			{
				return;
			}
			// Same move downward, scanning from the next-to-last item back, so a selected block
			// sinks one place and a selected last item stays put.
			for(int i = lstShow.Items.Count - 2;i >=0;i--)
			{
				if (lstShow.Items[i].Selected && (!lstShow.Items[i+1].Selected))
				{
					ListItem item = lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1,item);
				}
			}
		}
	}
}
