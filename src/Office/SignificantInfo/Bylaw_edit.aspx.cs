/*
 * Edits one stored bylaw chosen by the BylawNO query value. On the first request Page_Load copies
 * the row from GetBylawInfo into the text boxes and keeps the number in view state, where
 * UpdateEvent reads it back. Save validates with InspectData, writes subject, department, time and
 * content back, and hands the main list URL back through MCUtil.SetReturnValue. Exit closes the
 * window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.SignificantInfo
{
	/// <summary>
	/// Bylaw_edit 的摘要说明。
	/// </summary>
public class Bylaw_edit : System.Web.UI.Page
{
	protected System.Web.UI.WebControls.Label Label4;
	protected System.Web.UI.WebControls.TextBox txtSubject;
	protected System.Web.UI.WebControls.Label Label2;
	protected System.Web.UI.WebControls.Label Label9;
	protected System.Web.UI.WebControls.TextBox txtTime;
	protected System.Web.UI.WebControls.TextBox txtWriter;
	protected System.Web.UI.WebControls.TextBox txtContent;
	protected System.Web.UI.WebControls.Label LbeInfo1;
	protected System.Web.UI.WebControls.Label LbeInfo2;
	protected System.Web.UI.WebControls.Label LbeInfo3;
	protected System.Web.UI.WebControls.Label Label1;
	protected System.Web.UI.WebControls.TextBox txtDepartmentID;
	protected System.Web.UI.WebControls.Label Label3;
	protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset1;
	protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset3;
	protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

	protected DBZenberia f_database = new DBZenberia();

	private void Page_Load(object sender, System.EventArgs e)
	{
		// Fields are filled only on the first request, so postbacks keep the user's edits instead
		// of reloading the stored row.
		if (!IsPostBack) 
		{
			if (Request["BylawNO"] == null)
				return;

			// Save depends on this key, because UpdateEvent parses ViewState["BylawNO"]. The key
			// is set only when the page was opened with BylawNO.
			this.ViewState["BylawNO"] = Request["BylawNO"];
			
			DataTable dt = GetBylawInfo(Int32.Parse(Request["BylawNO"]));

			if (dt != null) 
			{
				txtSubject.Text = dt.Rows[0]["主题"].ToString();
				txtWriter.Text = dt.Rows[0]["编制人"].ToString();
				txtContent.Text = dt.Rows[0]["内容"].ToString();
				txtDepartmentID.Text = dt.Rows[0]["执行部门"].ToString();
				// Written as a short date, which InspectData's Convert.ToDateTime can read back in
				// the same culture.
				txtTime.Text = Convert.ToDateTime(dt.Rows[0]["执行时间"]).ToShortDateString();
			}
		}
	}

	/// <summary>
	/// 根据编号获取规章内容
	/// </summary>
	/// <returns></returns>
	private DataTable GetBylawInfo(int BylawNO)
	{
		string strSql = String.Format("SELECT * FROM 协同办公_规章制度 WHERE 规章编号={0}",
			BylawNO);

		f_database.ExecuteSelectCommand(strSql,"tblBylaw");
		
		//没有记录返回
		if (f_database.theDataSet.Tables["tblBylaw"].Rows.Count == 0)
		{
			return null;
		}

		return f_database.theDataSet.Tables["tblBylaw"];
	}

	/// <summary>
	/// 检查输入信息
	/// </summary>
	/// <returns></returns>
	private bool InspectData()
	{
		//检查主题
		if (txtSubject.Text == "")
		{
			JSUtil.Alert(this,"主题不能为空，请填写！");
			return false;
		}

		//检查发生时间
		if (txtTime.Text == "")
		{
			JSUtil.Alert(this,"时间不能为空，请填写！");
			return false;
		}
		else
		{
			try
			{
				Convert.ToDateTime(txtTime.Text);
			}
			catch
			{
				JSUtil.Alert(this,"时间格式不正确，请重新填写！");
				return false;
			}
		}

		//查事件内容不能为空
		if (txtContent.Text == "")
		{
			JSUtil.Alert(this,"事件内容不能为空，请填写！");
			return false;
		}

		return true;


	}

	/// <summary>
	/// 更新规章信息
	/// </summary>
	private void UpdateEvent()
	{
		// The writer column is not in the update, so txtWriter is for display only on this page.
		// Single quotes in text are doubled, and the number is parsed to an int before it goes in
		// unquoted.
		string strSql = "UPDATE 协同办公_规章制度 SET 主题='{0}',执行部门='{1}',执行时间='{2}',内容='{3}' WHERE 规章编号={4}";
		strSql = String.Format(strSql,
			txtSubject.Text.Replace("'","''"),
			txtDepartmentID.Text.Replace("'","''"),			
			txtTime.Text.Trim().Replace("'","''"),
			txtContent.Text.Replace("'","''"),
			Int32.Parse(this.ViewState["BylawNO"].ToString()));
		f_database.ExecuteInsertCommand(strSql);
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
			this.txtDepartmentID.TextChanged += new System.EventHandler(this.txtDepartmentID_TextChanged);
			Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

	}
	#endregion

	private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
	{

		//退出
		if (sender.ToString()=="ToolbarButton - btnExit") 
		{
			JSUtil.CloseWindow(this);
			return;
		}


		//保存
		if (sender.ToString()=="ToolbarButton - btnSave") 
		{
			//首先检查输入信息
			if (!InspectData())
				return;

			UpdateEvent();

			// Sends the main list URL back as the window's return value once the update has run.
			MCUtil.SetReturnValue(this,"Bylaw_main.aspx?action=ShowAll");


		
		}


	}

	private void txtDepartmentID_TextChanged(object sender, System.EventArgs e)
	{
		if (txtDepartmentID.Text != null)
		{
			// Replaces the box text with what GNUtil.GetDepartmentName returns for it whenever the
			// server raises TextChanged.
			txtDepartmentID.Text = GNUtil.GetDepartmentName(txtDepartmentID.Text);
		}
	}
}
}
