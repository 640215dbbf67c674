/*
 * Adds a bylaw record with subject, writer, time, executing department and content, using an entry
 * view followed by a confirmation view. Page_Load fills the writer from Session["uid"] and also
 * takes up values left in the session. Session["Date"] goes into the time box.
 * Session["strDepartmentID"] goes into the department box and is passed through
 * txtDepartmentID_TextChanged, which swaps in a department name. Save validates with InspectData,
 * inserts through AddBylaw and replaces the form with the info labels; Continue brings back an
 * empty form.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.SignificantInfo
{
	/// <summary>
	/// Bylaw_add 的摘要说明。
	/// </summary>
public class Bylaw_add : System.Web.UI.Page
{
	protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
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
	protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset1;
	protected System.Web.UI.WebControls.Label Label1;
	protected System.Web.UI.WebControls.TextBox txtDepartmentID;
	protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset3;
	protected System.Web.UI.WebControls.Label Label3;

	protected DBZenberia f_database = new DBZenberia();
	public Bylaw_add()
	{
	}

	private enum Lbe
	{
		Label1,Label2,Label3,Label4,Label9
	}

	/// <summary>
	/// 文本框的枚举值
	/// </summary>
	private enum TxtBox
	{
		/// <summary>
		/// Pairs with Lbe by index for the show and hide loops: txtDepartmentID with Label1,
		/// txtSubject with Label2, and so on up to txtContent with Label9.
		/// </summary>
		txtDepartmentID,txtSubject,txtWriter,txtTime,txtContent
	}

	private void Page_Load(object sender, System.EventArgs e)
	{
		txtWriter.Text = Session["uid"].ToString();
		if (!IsPostBack) 
		{
			LbeInfo1.Visible = false;
			LbeInfo2.Visible = false;
			LbeInfo3.Visible = false;
			txtTime.Attributes.Add("OnDblClick","time_ondblclick()");
			txtDepartmentID.Attributes.Add("OnDblClick","txtDepartment_DblClick()");
			UIUtil.EnableToolbarButton(Toolbar1,"继续",false);
		}

		// A pending date is used once and then removed. The early return leaves any pending
		// department for the next request: with both keys set, this load fills only the time and
		// the next load fills the department.
		if (Session["Date"] != null) 
		{
			txtTime.Text = Session["Date"].ToString();
			Session["Date"] = null;
			return;
		}

		if (Session["strDepartmentID"] != null) 
		{
			txtDepartmentID.Text = Session["strDepartmentID"].ToString().Trim();
			// Called directly so the value read from the session is turned into a department name
			// the same way a server TextChanged would. The key is removed afterwards so it is
			// applied only once.
			txtDepartmentID_TextChanged(null,null);
			Session.Remove("strDepartmentID");
		}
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

		//检查编制时间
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

		//执行部门
		if (txtDepartmentID.Text == "")
		{
			JSUtil.Alert(this,"执行部门不能为空，请填写！");
			return false;
		}
		// Runs only after the empty check has passed. The text checked is whatever
		// txtDepartmentID_TextChanged last left in the box.
		if (!IVUtil.InspectDepartmentName(txtDepartmentID.Text))
		{
			JSUtil.Alert(this,"执行部门不正确，请重新填写！");
			return false;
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
	/// 添加规章制度
	/// </summary>
	private void AddBylaw()
	{
		// All five values go in as quoted strings with single quotes doubled. The department
		// column receives the box text, which after TextChanged is the value
		// GNUtil.GetDepartmentName returned.
		string strSql = "INSERT INTO 协同办公_规章制度(主题,编制人,执行时间,执行部门,内容) VALUES('{0}','{1}','{2}','{3}','{4}')";
		strSql = String.Format(strSql,
			txtSubject.Text.Replace("'","''"),
			Session["uid"].ToString().Replace("'","''"),			
			txtTime.Text.Trim().Replace("'","''"),
			txtDepartmentID.Text.Replace("'","''"),
			txtContent.Text.Replace("'","''"));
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
			Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.txtDepartmentID.TextChanged += new System.EventHandler(this.txtDepartmentID_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);

	}
	#endregion

	private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
	{
		//退出
		if (sender.ToString()=="ToolbarButton - btnExit") 
		{
			MCUtil.SetReturnValue(this,"Bylaw_main.aspx?action=ShowAll");
			return;
		}
		//保存
		if (sender.ToString()=="ToolbarButton - btnSave") 
		{
			//首先检查输入信息
			if (!InspectData())
				return;

			AddBylaw();
			
			for (int i = 0; i < 5; i++) 
			{
				((TextBox) this.Page.FindControl(((TxtBox)i).ToString())).Visible = false;
				((Label) this.Page.FindControl(((Lbe)i).ToString())).Visible = false;
			}

			// Only fieldsets 1 and 3 are hidden along with the inputs, because this page declares
			// no fieldset2.
			fieldset1.Visible = false;
			fieldset3.Visible = false;
			LbeInfo1.Visible = true;
			LbeInfo2.Visible = true;
			LbeInfo3.Visible = true;

			//工具条的保存和继续按钮
			UIUtil.EnableToolbarButton(Toolbar1,"继续",true);
			UIUtil.EnableToolbarButton(Toolbar1,"保存",false);
			
		}
		//继续
		if (sender.ToString()=="ToolbarButton - btnNext") 
		{
			//初始化控件状态
			for (int i = 0; i < 5; i++) 
			{
				((TextBox) this.Page.FindControl(((TxtBox)i).ToString())).Visible = true;
				((TextBox) this.Page.FindControl(((TxtBox)i).ToString())).Text = "";
				((Label) this.Page.FindControl(((Lbe)i).ToString())).Visible = true;
			}
			// Fills the writer again after the loop blanked it. The department, time and other
			// boxes stay empty for new input.
			txtWriter.Text = Session["uid"].ToString();
			fieldset1.Visible = true;
			fieldset3.Visible = true;

			LbeInfo1.Visible = false;
			LbeInfo2.Visible = false;
			LbeInfo3.Visible = false;

			//工具条的保存和继续按钮
			UIUtil.EnableToolbarButton(Toolbar1,"继续",false);
			UIUtil.EnableToolbarButton(Toolbar1,"保存",true);

		}
	}

	private void txtDepartmentID_TextChanged(object sender, System.EventArgs e)
	{
		// Replaces the box text with what GNUtil.GetDepartmentName returns for it. This runs on
		// the server TextChanged event and from Page_Load when a department value arrives through
		// the session.
		if (txtDepartmentID.Text != null)
		{
			txtDepartmentID.Text = GNUtil.GetDepartmentName(txtDepartmentID.Text);
		}
	}
}
}
