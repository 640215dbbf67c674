/*
 * Adds book categories one at a time. Save rejects an empty name, then AddClass checks for an
 * existing category with that name, numbers the new one and inserts it. Success hides the input,
 * shows the info labels, stores AddSuccess in ViewState and swaps Save for Continue. Continue
 * clears the box for another entry, and Exit sets Session Event to ShowAll when anything was
 * saved.
 */
namespace brametra.Office.InnerResource
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;

	public class booksliterature_class_add_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtClassName;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label LbeClassName;
		protected System.Web.UI.WebControls.Label LbeInfo3;
		protected System.Web.UI.WebControls.Label LbeInfo2;
		protected System.Web.UI.WebControls.Label LbeInfo1;

		// 声明数据访问层对象
		protected DBZenberia ff_database=new DBZenberia();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				// On the first request only, the success messages start hidden and Continue (继续)
				// is disabled.
				LbeInfo1.Visible=false;
				LbeInfo2.Visible=false;
				LbeInfo3.Visible=false;
				ViewState["AddSuccess"] = null ;
				UIUtil.EnableToolbarButton(Toolbar1,"继续",false);
			}
		}

		/// <summary>
		/// Returns 0 after inserting and logging. Returns -1 after an alert when the name already
		/// exists or a database call throws.
		/// </summary>
		private int AddClass()
		{
			//检查数据是否已经存在
			string sqlSelectStr = "SELECT 类别编号 FROM 协同办公_图书类别 WHERE 类别名称='" + this.txtClassName.Text.Replace("'","''") + "'" ;
			// The name is used untrimmed here and in the insert, so both queries see the same
			// text.
			if (ff_database.ExecuteSelectCommand(sqlSelectStr,"result") > 0)
			{
				JSUtil.Alert(this, "[图书类别]已经存在，请重新输入！");
				return -1;
			}
			
			ff_database.theDataSet.Tables["result"].Clear();

			int ClassId=1;
			// The new number is the highest existing 类别编号 plus one, so 7 becomes 8. With no
			// categories the default 1 stays.
			ff_database.ExecuteSelectCommand("select top 1 * from 协同办公_图书类别 order by 类别编号 desc","classid");
			DataTable tmpdt=ff_database.theDataSet.Tables["classid"];
			if(tmpdt.Rows.Count>0)
			{
				ClassId=int.Parse(tmpdt.Rows[0]["类别编号"].ToString());
				ClassId ++ ;
			}
			
			sqlSelectStr="INSERT INTO  协同办公_图书类别(类别编号,类别名称)" +
				" VALUES ({0},N'{1}')";
			sqlSelectStr=string.Format(sqlSelectStr,ClassId,this.txtClassName.Text.Replace("'","''"));
			try
			{
				ff_database.ExecuteInsertCommand(sqlSelectStr);
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,String.Format("增加[协同办公_图书类别]，图书类别='{0}'",this.txtClassName.Text));
			}
			catch (Exception Err)
			{
				JSUtil.Alert(this,"更新数据库出错！原因为：\n" + Err.Message);
				return -1;
			}
			return 0;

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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				if (ViewState["AddSuccess"] != null)
				{
					// This is the Event/ShowAll value that booksliterature_class_main's Page_Load
					// answers by reloading every category.
					Session.Add("Event","ShowAll");
				}

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");//保证父窗口回刷
				JSUtil.CloseWindow(this);
			}

			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				if(txtClassName.Text=="")
				{
					JSUtil.Alert(this,"[图书类别]不能为空，请填写！");
					return;
				}

				if(AddClass()== -1)
				{
					return;
				}

				this.LbeClassName.Visible=false;
				this.txtClassName.Visible=false;
			
				LbeInfo1.Visible=true;
				LbeInfo2.Visible=true;
				LbeInfo3.Visible=true;

				// ViewState keeps the flag across this page's postbacks, so Exit can tell that at
				// least one category was added.
				ViewState.Add("AddSuccess","True");

				UIUtil.EnableToolbarButton(Toolbar1,"继续",true);
				UIUtil.EnableToolbarButton(Toolbar1,"保存",false);
			}

			if(sender.ToString()== "ToolbarButton - btnNext")
			{
				this.LbeClassName.Visible=true;
				this.txtClassName.Visible=true;

				LbeInfo1.Visible=false;
				LbeInfo2.Visible=false;
				LbeInfo3.Visible=false;
				
				UIUtil.EnableToolbarButton(Toolbar1,"继续",false);
				UIUtil.EnableToolbarButton(Toolbar1,"保存",true);
				txtClassName.Text="";
			}
		}
	}
}
