/*
 * Saves a significant event typed into a form, then switches the page between an entry view and a
 * confirmation view. Page_Load fills the writer box from Session["uid"] on every request, so that
 * key must be set. A Save click runs InspectData, inserts the row through AddEvent, hides the
 * inputs and shows the three info labels. A Continue click clears the inputs and shows them again.
 * The two views are kept apart by control visibility and by enabling only one of the Save and
 * Continue toolbar buttons at a time.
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
	/// AddNewEvent 的摘要说明。
	/// </summary>
public class AddNewEvent : System.Web.UI.Page
{
	protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	protected System.Web.UI.WebControls.Label Label4;
	protected System.Web.UI.WebControls.Label Label2;
	protected System.Web.UI.WebControls.Label Label3;
	protected System.Web.UI.WebControls.Label Label9;
	protected System.Web.UI.WebControls.TextBox txtRemark;
	protected System.Web.UI.WebControls.Label LbeInfo1;
	protected System.Web.UI.WebControls.Label LbeInfo2;
	protected System.Web.UI.WebControls.Label LbeInfo3;
	protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset1;
	protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset2;
	protected System.Web.UI.WebControls.TextBox txtSubject;
	protected System.Web.UI.WebControls.TextBox txtTime;
	protected System.Web.UI.WebControls.TextBox txtWriter;
	protected System.Web.UI.WebControls.Label Label1;
	protected System.Web.UI.WebControls.DropDownList ddlGrade;
	protected System.Web.UI.WebControls.TextBox txtContent;
	protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset3;

	protected DBZenberia f_database = new DBZenberia();
	public AddNewEvent()
	{
	}

	/// <summary>
	/// The order matters: index i in the click-handler loops pairs one label with the TxtBox member
	/// at the same index. Both enums have five members, matching the loop bound of 5.
	/// </summary>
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
		/// Each name must equal a control ID on the page, because the loops look controls up with
		/// FindControl by enum name. A name with no matching control gives null, and setting
		/// Visible on it then throws.
		/// </summary>
		txtRemark,txtSubject,txtWriter,txtTime,txtContent
	}

	private void Page_Load(object sender, System.EventArgs e)
	{
		txtWriter.Text = Session["uid"].ToString();
		// On the first load the info labels are hidden and Continue is disabled, so the page opens
		// in entry view. Postbacks keep the view the last click left.
		if (!IsPostBack)
		{
			LbeInfo1.Visible = false;
			LbeInfo2.Visible = false;
			LbeInfo3.Visible = false;
			txtTime.Attributes.Add("OnDblClick","time_ondblclick()");
			
			this.ViewState["AddSuccess"] = null;
			
			UIUtil.EnableToolbarButton(Toolbar1,"继续",false);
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
			// The first failing check shows its alert and returns false. The checks run in the
			// order subject, time, content, so each Save shows at most one alert. Text of only
			// spaces passes these empty checks.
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
				// The parsed value is thrown away. The call only tests that the text reads as a
				// date, and a failure lands in the catch and stops the save.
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
	/// 添加重大事件
	/// </summary>
	private void AddEvent()
	{
		string strSql = "INSERT INTO 协同办公_重大事件(主题,记录人,发生时间,密级程度,内容,备注) VALUES('{0}','{1}','{2}',{3},'{4}','{5}')";
		// Single quotes are doubled so they stay inside the SQL string literals. The grade goes in
		// unquoted as SelectedIndex + 1, so the first list item stores 1 and the third stores 3.
		strSql = String.Format(strSql,
			txtSubject.Text.Replace("'","''"),
			Session["uid"].ToString().Replace("'","''"),			
			txtTime.Text.Trim().Replace("'","''"),
			ddlGrade.SelectedIndex + 1,
			txtContent.Text.Replace("'","''"),
			txtRemark.Text.Replace("'","''"));
		f_database.ExecuteInsertCommand(strSql);
	}

	#region Web 窗体设计器生成的代码
	protected override void OnInit(EventArgs e)
	{
		//
		// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
		//
		InitializeComponent();
		// InitializeComponent runs first, so the Load and toolbar handlers are attached before
		// those events fire.
		base.OnInit(e);
	}
		

	/// <summary>
	/// 设计器支持所需的方法 - 不要使用代码编辑器修改
	/// 此方法的内容。
	/// </summary>
	private void InitializeComponent()
	{    
			Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.AddNewEvent_PreRender);
	}
	#endregion

	private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
	{
		//退出
		if (sender.ToString()=="ToolbarButton - btnExit") 
		{
			MCUtil.SetReturnValue(this,"Event_main.aspx?action=ShowAll");
			return;
		}

		//保存
		if (sender.ToString()=="ToolbarButton - btnSave") 
		{
			//首先检查输入信息

			if (!InspectData())
				return;

			AddEvent();
			
			// Hides each text box with the label at the same enum index. For example, i = 0 hides
			// txtRemark and Label1.
			for (int i = 0; i < 5; i++) 
			{
				((TextBox) this.Page.FindControl(((TxtBox)i).ToString())).Visible = false;
				((Label) this.Page.FindControl(((Lbe)i).ToString())).Visible = false;
			}

			ddlGrade.Visible = false;
			fieldset1.Visible = false;
			fieldset2.Visible = false;
			fieldset3.Visible = false;
			LbeInfo1.Visible = true;
			LbeInfo2.Visible = true;
			LbeInfo3.Visible = true;

			//工具条的保存和继续按钮
			UIUtil.EnableToolbarButton(Toolbar1,"继续",true);
			// After this only Continue is enabled, and it leads back to an empty form.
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
			// The loop above blanked txtWriter along with the other boxes, so it is filled from
			// the session again.
			txtWriter.Text = Session["uid"].ToString();
			ddlGrade.Visible = true;
			// Resets the grade to the first item, which AddEvent stores as 1.
			ddlGrade.SelectedIndex = 0;
			fieldset1.Visible = true;
			fieldset2.Visible = true;
			fieldset3.Visible = true;

			LbeInfo1.Visible = false;
			LbeInfo2.Visible = false;
			LbeInfo3.Visible = false;

			//工具条的保存和继续按钮
			UIUtil.EnableToolbarButton(Toolbar1,"继续",false);
			UIUtil.EnableToolbarButton(Toolbar1,"保存",true);

		}
	}

	private void AddNewEvent_PreRender(object sender, System.EventArgs e)
	{
	}
}
}
