/*
 * Lets the user choose and order the columns shown for items, and optionally pick one sort column.
 * lstAll holds a fixed set of column names and lstShow holds the chosen ones. lstShow is first
 * filled from the session array, or from a three-column default. Every add, remove or clear
 * rebuilds ddlOrder from lstShow through FillOrderField, while the up and down buttons reorder
 * lstShow in place. Saving requires the item-name column, writes the column array, the sort value
 * and an Event marker to the session, sets window.returnValue and closes the window.
 */
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System;

namespace brametra.ProductData.Item
{
	/// <summary>
	///		item_structure_setup_frame 的摘要说明。
	/// </summary>
	public class item_structure_setup_frame : System.Web.UI.Page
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
		
			// Any request without a non-empty uid in the session is redirected to the login page;
			// Response.End stops processing, so no controls are filled.
			if( Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// 首次打开本页面
			if(!this.Page.IsPostBack)
			{
				// 检查是否已经登录
				if( Session["uid"]==null || Session["uid"].ToString()=="")
				{
					Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
					Response.End();
				}				

				if( !IsPostBack)
				{
					//未显示的字段
					string[] strAllFields=new string[]{"物料名称","物料规格","物料序号"	,"物料编号","物料分类",
														  "商品代码","库存","购制",	    "控制",		"低位代码",
														  "缺省仓库","帐本号",         	"帐页号",     "计划员",
														  "采购员",   "保管员",	        "基本备注"};					
					for(int i=0;i<=strAllFields.GetUpperBound(0);i++)
						lstAll.Items.Add(strAllFields[i]);


					//显示的字段
					string[] strShowFields;
					// A saved column array is reused, so the dialog reopens with the last saved
					// choice and order; otherwise only the first three names are shown.
					if(Session["ShowFieldsAGGGGGGGG"] !=null)
						strShowFields=(string[])Session["ShowFieldsAGGGGGGGG"];
					else
						strShowFields=new string[]{"物料名称","物料规格","物料序号"};	

						
					for(int i=0;i<=strShowFields.GetUpperBound(0);i++)
						lstShow.Items.Add(strShowFields[i]);


				
					//参与排序的字段
					FillOrderField();
				}
			}
		}

		private void FillOrderField()
		{
			// The selection is captured before the list is cleared. On a postback this keeps the
			// user's pick; on first load ddlOrder is still empty, so the saved sort value, or
			// "null", is used instead.
			string sel=ddlOrder.SelectedItem!=null ? ddlOrder.SelectedItem.Value : (Session["OrderFieldAGGGGGGGG"]==null ? "null" : Session["OrderFieldAGGGGGGGG"].ToString());
			ddlOrder.Items.Clear();

			ListItem li=new ListItem("不排序","null");
			ddlOrder.Items.Add(li);

			// Any name wrapped as {*name*} in this string is left out of the sort choices, so the
			// basic-remark column is never offered even when it is shown.
			string strIDList="{*基本备注*}";

			foreach(ListItem li1 in lstShow.Items)
			{
				if(strIDList.IndexOf("{*"+li1.Text+"*}")==-1)
					ddlOrder.Items.Add(li1.Text);		
			}
			// Items added by text have a value equal to their text, so the kept selection is found
			// again only if that column is still shown; otherwise no entry is marked selected.
			ListItem found=ddlOrder.Items.FindByValue(sel);
			if(found!=null)
				found.Selected=true;
		}
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			//选择全部从所有列表到显示列表
			if(lstAll.SelectedIndex==-1)
				return;


			foreach (ListItem li in lstAll.Items)
			{
				// Columns already in lstShow are skipped, so repeated adds never create
				// duplicates.
				if(li.Selected==true && lstShow.Items.FindByText(li.Text)==null)
					lstShow.Items.Add(li.Text);
			}


			FillOrderField();
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			//选择所有-----------------------------------
			foreach (ListItem li in lstAll.Items)
			{
				if(lstShow.Items.FindByText(li.Text)==null)
					lstShow.Items.Add(li.Text);		
			}


			FillOrderField();
		}

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			//全清
			lstShow.Items.Clear();
			FillOrderField();
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			//只清选中项
			if(lstShow.SelectedIndex==-1)
				return;

			// Walking from the end keeps RemoveAt from shifting items not yet visited.
			for(int i=lstShow.Items.Count-1;i>=0;i--)
			{
				if(lstShow.Items[i].Selected==true)
				{
					lstShow.Items.RemoveAt(i);
				}
			}
			FillOrderField();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnSave")
			{
				//物料名称键值检查
				if(UIUtil.GetIndex(lstShow.Items,"物料名称")==-1)
				{
					JSUtil.Alert(this,"关键字段“物料名称”必须显示！");
					return;
				}



				// The array keeps lstShow's current order, which the up and down buttons set.
				string[] strShowFields=new string[lstShow.Items.Count];
				for(int i=0;i<lstShow.Items.Count;i++)
				{
					strShowFields[i]=lstShow.Items[i].Text;
				}

				//注册到Session变量
				Session.Add("ShowFieldsAGGGGGGGG",strShowFields);
				// The stored value is "null" when 不排序 is chosen.
				Session.Add("OrderFieldAGGGGGGGG",ddlOrder.SelectedItem.Value);
				Session.Add("Event","ShowAll");
			
				// The opener receives the string SubmitForm as the dialog's return value; the
				// column choice itself travels only through the session keys above.
				JSUtil.ExecuteBlock(this,"window.returnValue=\""+"SubmitForm\"");

				JSUtil.CloseWindow(this);
			}
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1)
				return;

			// Each selected item moves up one place when the item above it is unselected, so a
			// block already at the top stays put. For A, B*, C*: i=1 gives B, A, C; then i=2 moves
			// C above A, giving B, C, A, so the whole block rose once.
			for(int i=1;i<lstShow.Items.Count;i++)
			{
				if(lstShow.Items[i].Selected==true && lstShow.Items[i-1].Selected==false)
				{
					ListItem tempLi=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1,tempLi);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if(lstShow.SelectedIndex==-1)
				return;

			// Mirrors btnUp_Click by scanning from the bottom, so a selected block moves down one
			// place together and a block at the end stays.
			for(int i=lstShow.Items.Count-2;i>=0;i--)
			{
				if(lstShow.Items[i].Selected==true && lstShow.Items[i+1].Selected==false)
				{
					ListItem tempLi=lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1,tempLi);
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
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
