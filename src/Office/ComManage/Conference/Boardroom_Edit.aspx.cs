/*
 * Edits one meeting room in a dialog. On the first request Page_Load fills the boxes from the row
 * whose number came in BoardroomNO and keeps that number in ViewState. On Save, InspectData
 * validates the input and UpdateData rewrites the row keyed by the kept number. After saving, the
 * page passes the list URL back to its opener and posts commands to the top frame that disable
 * Edit and Delete.
 */
namespace brametra.Office.ComManage.Conference
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// Summary description for Boardroom_Edit.
	/// </summary>
	public class Boardroom_Edit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtBoardroomName;
		protected System.Web.UI.WebControls.TextBox txtBoardroomNO;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtBoardroomAddress;
		protected System.Web.UI.WebControls.TextBox txtPersonNum;
		protected System.Web.UI.WebControls.TextBox txtEquipment;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.TextBox txtSay;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset4;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset3;
		protected DBZenberia f_database = new DBZenberia();
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset2;
		#region FormBegin
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.IsPostBack)
			{
				// The query string is present only on the first request; ViewState carries the
				// number to the Save postback, where UpdateData uses it as the key.
				this.ViewState["BoardroomNO"] = Request["BoardroomNO"];
				this.txtBoardroomNO.Text = Request["BoardroomNO"];
				DataTable dt = GetOriginalInfo(Request["BoardroomNO"]);
				if(dt !=null && dt.Rows.Count > 0)
				{
					this.txtBoardroomName.Text = dt.Rows[0]["名称"].ToString();
					this.txtBoardroomAddress.Text = dt.Rows[0]["地点"].ToString();
					this.txtEquipment.Text = dt.Rows[0]["设备情况"].ToString();
					// The capacity column is shown as text here and is parsed again by InspectData
					// on save.
					this.txtPersonNum.Text = dt.Rows[0]["可容纳人数"].ToString();
					this.txtRemark.Text = dt.Rows[0]["备注"].ToString();
					this.txtSay.Text = dt.Rows[0]["使用说明"].ToString();
				}
			}
		}

		private static string SqlEscape(string s)
		{
			return s == null ? s : s.Replace("'", "''");
		}

		private System.Data.DataTable GetOriginalInfo(string sNO)
		{
			string strSQL = "SELECT * FROM\t协同办公_会议室表 WHERE 会议室编号='{0}'";
			strSQL = String.Format(strSQL,
				SqlEscape(sNO) );

			this.f_database.ExecuteSelectCommand(strSQL,"result");
			return this.f_database.theDataSet.Tables["result"];
		}
		#region Win Form Designer generated code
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
			this.txtBoardroomName.TextChanged += new System.EventHandler(this.txtBoardroomName_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		/// <summary>
		/// Uses the same checks, order and -1/0 results as the Add page's InspectData.
		/// </summary>
		private int InspectData()
		{
			//查看是否是数值型，如果不是，则让其重新设置

			if (txtBoardroomNO.Text=="")
			{
				JSUtil.Alert(this, "[编号]不能为空，请填写！");
				return -1;
			}
			if (this.txtPersonNum.Text=="")
			{
				JSUtil.Alert(this, "[可容纳人数]不能为空，请填写！");
				return -1;
			}
			try
			{   
				// Rejects non-digits and values outside the Int32 range, and clears the box.
				Int32.Parse(this.txtPersonNum.Text);
			}
			catch 
			{ 
				JSUtil.Alert(this, "[可容纳人数]只能输入数值，请重新填写！");
				this.txtPersonNum.Text="";
				return -1;
			}
			if (txtBoardroomName.Text=="")
			{
				JSUtil.Alert(this, "[名称]不能为空，请填写！");
				return -1;
			}
			if (this.txtBoardroomAddress.Text=="")
			{
				JSUtil.Alert(this, "[地点]不能为空，请填写！");
				return -1;
			}
			return 0;
		}
		private int UpdateData()
		{
			string strSQL;
			// The room number is not in the SET list. The WHERE clause uses the ViewState value,
			// so text typed into the number box is only checked for emptiness and is never
			// written.
			strSQL = "UPDATE  协同办公_会议室表  SET 名称='{0}',地点='{1}',可容纳人数={2},设备情况='{3}',使用说明='{4}',备注='{5}' WHERE 会议室编号='{6}'";

			strSQL = string.Format(strSQL,
				SqlEscape(this.txtBoardroomName.Text),
				SqlEscape(this.txtBoardroomAddress.Text),
				Int32.Parse(this.txtPersonNum.Text),
				SqlEscape(this.txtEquipment.Text),
				SqlEscape(this.txtSay.Text),
				SqlEscape(this.txtRemark.Text),
				SqlEscape(ViewState["BoardroomNO"].ToString())
				);

			f_database.ExecuteModifyCommand(strSQL);

			return 0;
		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
		
			// Buttons are told apart by the text of sender.ToString().
			if (sender.ToString() == "ToolbarButton - btnExit")
			{//关闭
				JSUtil.CloseParent(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnSave")
			{//保存
				if (InspectData() ==-1)
				{//检查是否为空
					return;
				}
				if (UpdateData() ==-1) //保存结果
				{//修改数据
					return;
				}

				// Returns the list URL so the opener reloads all rooms.
				MCUtil.SetReturnValue(this, "Boardroom_main.aspx?action=ShowAll");

				string str_Commands = "DisableDelete,DisableEdit";
				// Tells the top frame to disable Delete and Edit, which is the same state the list
				// sets for an empty selection.
				JSUtil.SubmitForm(this, "parent.frames['frame_top'].document.forms[0]",string.Format("Boardroom_top.aspx?action={0}",str_Commands));
			}
		}

		private void txtBoardroomName_TextChanged(object sender, System.EventArgs e)
		{

		}
	}
}
