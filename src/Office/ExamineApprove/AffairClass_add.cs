/*
 * Form page that adds one row to 协同办公_事务类别. The toolbar drives it. Save checks that a name was
 * entered, then AddClass rejects duplicate names, picks the next number and inserts the row, and
 * the form switches to a confirmation view. Continue brings back an empty form, and Exit hands the
 * list URL back to the caller. AddClass reads its query results from ff_database's theDataSet by
 * table name.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ExamineApprove
{
	public class AffairClass_add : System.Web.UI.Page
	{
		protected DBZenberia ff_database=new DBZenberia();
	protected System.Web.UI.WebControls.TextBox txtClassName;
	protected System.Web.UI.WebControls.Label LbeClassName;
	protected System.Web.UI.WebControls.Label LbeInfo3;
	protected System.Web.UI.WebControls.Label LbeInfo2;
	protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	protected System.Web.UI.WebControls.TextBox txtClassDescription;
	protected System.Web.UI.WebControls.Label LbeInfo1;
	protected System.Web.UI.WebControls.Label lbeClassDescription;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// On the first request only, the info labels and the Continue button are hidden or
			// disabled, so the entry form is the starting view.
			if(!IsPostBack)
			{
				LbeInfo1.Visible=false;
				LbeInfo2.Visible=false;
				LbeInfo3.Visible=false;
				UIUtil.EnableToolbarButton(Toolbar1,"继续",false);
			}
		}

		/// <summary>
		/// Returns 0 after a successful insert. It returns -1 after either alert (name taken, or
		/// insert failed), which leaves the caller's form unchanged.
		/// </summary>
		private int AddClass()
		{
			// Single quotes are doubled so the typed name stays inside its SQL string literal. The
			// description gets the same treatment in the insert.
			string Sql_Condition="SELECT 类别编号 FROM 协同办公_事务类别 WHERE 类别名称='"+txtClassName.Text.Replace("'","''")+"'";
			int iReturn=ff_database.ExecuteSelectCommand(Sql_Condition,"result");
			// The return value is treated as a row count, so any matching row means the name is
			// already taken.
			if(iReturn>0)
			{
				JSUtil.Alert(this,"[事务类别]已经存在，请重新输入！");
				return -1;
			}
			
			// Empties the shared "result" table that the duplicate check filled.
			ff_database.theDataSet.Tables["result"].Clear();

			//得到类别编号
			int iClassID=1;
			// The next number is the highest existing 类别编号 plus one. For example, a top row of 25
			// gives 26. An empty table keeps the default of 1.
			ff_database.ExecuteSelectCommand("select top 1 * from 协同办公_事务类别 order by 类别编号 desc","classid");
			System.Data.DataTable dtClassID=ff_database.theDataSet.Tables["classid"];
			if(dtClassID.Rows.Count>0)
			{
				iClassID=int.Parse(dtClassID.Rows[0]["类别编号"].ToString());
				iClassID=iClassID+1;
			}
			// Numbers 20 and below are reserved for the system, so the result is raised to at
			// least 21. For example, a top row of 7 gives 8, which becomes 21.
			if(iClassID<=20)
			{
				iClassID=21;//类别编号为20及以下的为系统保留编号
			}
			Sql_Condition=string.Format("INSERT INTO  协同办公_事务类别(类别编号,类别名称,说明) VALUES ({0},N'{1}','{2}')",iClassID,txtClassName.Text.Replace("'","''"),txtClassDescription.Text.Replace("'","''"));
			try
			{
				ff_database.ExecuteInsertCommand(Sql_Condition);
				// The log entry records the session user id and the client address, and it is
				// written only after the insert returns.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,string.Format("增加[协同办公_事务类别]，类别名称='{0}'",txtClassName.Text));
			}
			catch(System.Exception ue)
			{
				JSUtil.Alert(this,"更新数据库出错！原因为：\n"+ue.Message);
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
			// Buttons are told apart by the sender's string form, "ToolbarButton - " followed by
			// the button id.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnExit":
					MCUtil.SetReturnValue(this,"AffairClass_main.aspx?action=ShowAll");
					break;
				case "ToolbarButton - btnSave":
					// An empty name is rejected before any database work, but a name made only of
					// spaces passes this check.
					if (this.txtClassName.Text=="")
					{
						JSUtil.Alert(this,"[类别名称]不能为空，请填写！");
						return;
					}
					// AddClass has already shown its alert, so the form stays as it was.
					if(AddClass()==-1) return;
					this.LbeClassName.Visible=false;
					this.txtClassName.Visible=false;
					this.lbeClassDescription.Visible=false;
					this.txtClassDescription.Visible=false;
					this.LbeInfo1.Visible=true;
					this.LbeInfo2.Visible=true;
					this.LbeInfo3.Visible=true;
					UIUtil.EnableToolbarButton(this.Toolbar1,"继续",true);
					UIUtil.EnableToolbarButton(this.Toolbar1,"保存",false);
					break;
				// Reverses the Save view switch and clears both boxes so another category can be
				// entered.
				case "ToolbarButton - btnNext":
					this.LbeClassName.Visible=true;
					this.txtClassName.Visible=true;
					this.lbeClassDescription.Visible=true;
					this.txtClassDescription.Visible=true;
					this.LbeInfo1.Visible=false;
					this.LbeInfo2.Visible=false;
					this.LbeInfo3.Visible=false;					
					UIUtil.EnableToolbarButton(this.Toolbar1,"继续",false);
					UIUtil.EnableToolbarButton(this.Toolbar1,"保存",true);
					txtClassName.Text="";
					txtClassDescription.Text="";
					break;
				default:
					break;
			}
		}

	}
}
