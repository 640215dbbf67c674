/*
 * Lets the user choose the bank list's shown fields, their order and a sort field, all kept in
 * Session. On first load, lstAll is filled from AllFields and lstShow from ShowFields. The add and
 * remove buttons edit lstShow on the server and rebuild the sort drop-down through FillOrderField.
 * Save checks that KeyField is still shown, writes ShowFields and OrderField, sets Event=ShowAll
 * and closes. The main page then queries again with the new layout.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// Bank_setup_frame 的摘要说明。
	/// </summary>
	public class moneyclass_setup_frame : System.Web.UI.Page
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

		//排序字段
		private void FillOrderField()
		{
			// The first item, "不排序", carries the string "null" as its value, which Save reads as
			// no sort. A shown field is skipped when NoOrderFields contains it as {*name*}; for
			// example, "{*开关*}" leaves 开关 out.
			this.ddlOrder.Items.Clear();  
			ListItem liNoSort = new ListItem("不排序","null");
			this.ddlOrder.Items.Add(liNoSort);//缺省的情况

			foreach(System.Web.UI.WebControls.ListItem li in lstShow.Items)
			{
				if(Session["NoOrderFields"].ToString().IndexOf("{*" + li.Text + "*}")==-1)
					this.ddlOrder.Items.Add(li.Text);
			}

		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if ((Session["uid"] == null) || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				// Nothing is filled if AllFields is missing, that is, if the main page has not
				// initialised this session.
				if(Session["AllFields"]==null)
					return;
				//数组所有字段
				string[] arrAllFields=(string[])Session["AllFields"];

				//填充可用列表框
				for(int i=0;i<=arrAllFields.GetUpperBound(0);i++)
				{
					lstAll.Items.Add(arrAllFields[i]);
				}

				//显示字段数组
				string[] showFields=(string[])Session["ShowFields"];
				//显示字段数组
				for(int i=0;i<=showFields.GetUpperBound(0);i++)
				{
					lstShow.Items.Add(showFields[i]);
				}

                //排序下拉框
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
		/// Adds each selected available field that is not already shown, at the end of the list, so
		/// lstShow never holds duplicates.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			//控制
			if(this.lstAll.SelectedIndex==-1)//没有被选项
				return;
			//控制
			foreach(System.Web.UI.WebControls.ListItem li in lstAll.Items)
			{
				//这里必须要有li.Selected条件判断,不可以用save变量,即不该加else.
				if(li.Selected&&this.lstShow.Items.FindByText(li.Text)==null)//不存在
				{
					lstShow.Items.Add(li.Text);
				}
			}

            //排序字段
            FillOrderField();
        }
		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			foreach(System.Web.UI.WebControls.ListItem li in lstAll.Items)
			{
				// Appends every field not yet shown and keeps the existing order of those already
				// present.
				if(this.lstShow.Items.FindByText(li.Text)==null)//不存在
				{
					lstShow.Items.Add(li.Text);
				}
			}

            //排序字段
            FillOrderField();
        }

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			this.lstShow.Items.Clear();

            //排序字段
            FillOrderField();
        }

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if(this.lstShow.SelectedIndex==-1)//没有被选项
				return;
			int i;
			//控制
			for(i=(lstShow.Items.Count-1);i>=0;i--)
				if(lstShow.Items[i].Selected)
				{
					lstShow.Items.RemoveAt(i);
				}

            //排序字段
            FillOrderField();
        }
        
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				int i;
				//控制
				if(UIUtil.GetIndex(lstShow.Items,Session["KeyField"].ToString())==-1)	//原keyfield被移除
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1516)+"“"+Session["KeyField"].ToString()+"”" + new ZenberiaDataBase().Info(1517));
					return;
				}

				// The list order becomes the column order on the main page.
				string[] arrShowFields=new string[lstShow.Items.Count];
				for(i=0;i<lstShow.Items.Count;i++)
				{
					arrShowFields[i]=lstShow.Items[i].Text;
				}
				Session.Add("ShowFields",arrShowFields);
				//选择的排序字段
				if(this.ddlOrder.SelectedItem.Value!="null")
				{
					Session.Add("OrderField",ddlOrder.SelectedItem.Value);
				}
				else
				{
					Session.Remove("OrderField");
				}

				//执行指定恶操作
				Session.Add("Event","ShowAll");
				//提交表单，show all，然后间关闭窗口
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
		}
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if(this.lstShow.SelectedIndex==-1)//没有被选项
				return;
			int i; //在阵列里循环使用

			// An item moves up only when the item above it is not selected. For [A, B*, C*], the
			// loop gives [B, A, C] and then [B, C, A], so a selected block moves up by one as a
			// unit.
			for(i=1;i<this.lstShow.Items.Count;i++)
			{
				if(this.lstShow.Items[i].Selected&&!this.lstShow.Items[i-1].Selected)
				{
					System.Web.UI.WebControls.ListItem toUp=this.lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i-1,toUp);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if(this.lstShow.SelectedIndex==-1)//没有被选项
				return;
			int i; //在阵列里循环使用
			// This mirrors the Up button, scanning from the second-to-last item backwards. A
			// selected last item stays where it is.
			for(i=(lstShow.Items.Count-2);i>=0;i--)
			{
				if(this.lstShow.Items[i].Selected&&!this.lstShow.Items[i+1].Selected)
				{
					System.Web.UI.WebControls.ListItem toDown=this.lstShow.Items[i];
					lstShow.Items.RemoveAt(i);
					lstShow.Items.Insert(i+1,toDown);
				}
			}
		}
	}
}
