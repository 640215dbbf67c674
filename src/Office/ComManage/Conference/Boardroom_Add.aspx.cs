/*
 * Adds one meeting-room record through a form that switches to a confirmation view after a
 * successful save. A Save click runs InspectData first and runs AddData only if that returned 0.
 * AddData rejects a room number that already exists, then inserts the row. After saving, the text
 * boxes, their labels and the four fieldsets are hidden and the three info labels are shown; 继续
 * reverses this and empties the boxes, so one page can enter several rooms in turn. The TxtBox and
 * Lbe enums list the control IDs that both toggles walk.
 */
namespace brametra.Office.ComManage.Conference
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// Summary description for Boardroom_Add.
	/// </summary>
	public class Boardroom_Add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.Label LbeInfo1;
		protected System.Web.UI.WebControls.Label LbeInfo2;
		protected System.Web.UI.WebControls.Label LbeInfo3;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset2;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtBoardroomName;
		protected System.Web.UI.WebControls.TextBox txtBoardroomNO;
		protected System.Web.UI.WebControls.TextBox txtBoardroomAddress;
		protected System.Web.UI.WebControls.TextBox txtPersonNum;
		protected System.Web.UI.WebControls.TextBox txtEquipment;
		protected System.Web.UI.WebControls.TextBox txtSay;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset4;
		/// <summary>
		/// Runs the SELECT and the INSERT; each query result is read back from its theDataSet under
		/// the table name passed to the call.
		/// </summary>
		protected DBZenberia f_database = new DBZenberia();

		#region FormBegin
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.IsPostBack)
			{
				// The info labels start hidden and 继续 starts disabled; both come on only after a
				// save.
				this.LbeInfo1.Visible = false;
				this.LbeInfo2.Visible = false;
				this.LbeInfo3.Visible = false;

				UIUtil.EnableToolbarButton(this.Toolbar1,"继续",false);
			}
		}
		
		/// <summary>
		/// Stops at the first failed check, shows an alert and returns -1; 0 means every check
		/// passed. The checks run in this order: number, capacity present, capacity numeric, name,
		/// address.
		/// </summary>
		private int InspectData()
		{
			//查看是否是数值型，如果不是，则让其重新设置
			if (this.txtBoardroomNO.Text=="")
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
				// Int32.Parse throws on text such as "12a" or on a value past 2147483647, so both
				// are rejected here and the box is cleared.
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

		private static string SqlEscape(string s)
		{
			// Doubles each single quote, so O'Hara becomes O''Hara and stays inside its quoted
			// literal; null passes through unchanged.
			return s == null ? s : s.Replace("'", "''");
		}

		private int  AddData()
		{
			string strSQL;

			//先判断下数据库中是否存在此编号(要求编号必须唯一)
			strSQL = "SELECT COUNT(*) FROM 协同办公_会议室表 WHERE 会议室编号='{0}'";
			// The number is trimmed both here and in the INSERT, so " A1" and "A1" count as the
			// same number.
			strSQL = string.Format(strSQL,
				SqlEscape(this.txtBoardroomNO.Text.Trim()));

			f_database.ExecuteSelectCommand(strSQL,"inspect");
			// COUNT(*) yields one row, so Rows[0][0] exists; any count above 0 means the number is
			// already taken.
			if ( Int32.Parse(f_database.theDataSet.Tables["inspect"].Rows[0][0].ToString())>0)
			{	//已存在
				JSUtil.Alert(this, "[会议室编号]已经存在，请重新填写！");
				this.txtBoardroomNO.Text = "";
				JSUtil.Focus(this,"document.all.txtBoardroomNO");
				return -1;
			}

			strSQL = "INSERT INTO 协同办公_会议室表 (会议室编号,名称,地点,可容纳人数,设备情况,使用说明,备注) VALUES ('{0}','{1}','{2}',{3},'{4}','{5}','{6}')";
			
			strSQL = string.Format(strSQL,
				SqlEscape(this.txtBoardroomNO.Text.Trim()),
				SqlEscape(this.txtBoardroomName.Text),
				SqlEscape(this.txtBoardroomAddress.Text),
				Int32.Parse(this.txtPersonNum.Text),
				SqlEscape(this.txtEquipment.Text),
				SqlEscape(this.txtSay.Text),
				SqlEscape(this.txtRemark.Text));

			f_database.ExecuteInsertCommand(strSQL);

			return 0;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
		
			// Buttons are recognised by the text of sender.ToString(), which must match these
			// strings exactly.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{//关闭
				MCUtil.SetReturnValue(this, "Boardroom_main.aspx?action=ShowAll");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnSave")
			{//保存
				if (InspectData() ==-1)
				{//检查是否为空
					return;
				}
				if (AddData() ==-1) //保存结果
				{//添加数据
					return;
				}

				// TxtBox has seven names and Lbe has four, so for i = 0..6 every box is toggled
				// but labels only for i = 0..3. FindControl looks up each enum name as a control
				// ID.
				for(int i=0;i<Enum.GetNames(typeof(TxtBox)).Length;i++)
				{
					((TextBox)(this.Page.FindControl( ((TxtBox)i).ToString() ))).Visible = false;
					if(i<Enum.GetNames(typeof(Lbe)).Length)
						((Label)(this.Page.FindControl( ((Lbe)i).ToString() ))).Visible = false;
				}
				this.fieldset1.Visible = false;
				this.fieldset2.Visible = false;
				this.fieldset3.Visible = false;
				this.fieldset4.Visible = false;
				this.LbeInfo1.Visible = true;
				this.LbeInfo2.Visible = true;
				this.LbeInfo3.Visible = true;

				UIUtil.EnableToolbarButton(this.Toolbar1,"继续",true);
				UIUtil.EnableToolbarButton(this.Toolbar1,"保存",false);
			}
			if (sender.ToString() == "ToolbarButton - btnNext")
			{//继续
				//清空表格
				for(int i=0;i<Enum.GetNames(typeof(TxtBox)).Length;i++)
				{
					((TextBox)(this.Page.FindControl( ((TxtBox)i).ToString() ))).Visible = true;
					((TextBox)(this.Page.FindControl( ((TxtBox)i).ToString() ))).Text = "";
					if(i<Enum.GetNames(typeof(Lbe)).Length)
						((Label)(this.Page.FindControl( ((Lbe)i).ToString() ))).Visible = true;
				}
				this.fieldset1.Visible = true;
				this.fieldset2.Visible = true;
				this.fieldset3.Visible = true;
				this.fieldset4.Visible = true;				

				this.LbeInfo1.Visible = false;
				this.LbeInfo2.Visible = false;
				this.LbeInfo3.Visible = false;

				UIUtil.EnableToolbarButton(this.Toolbar1,"继续",false);
				UIUtil.EnableToolbarButton(this.Toolbar1,"保存",true);
			}
		}

		/// <summary>
		/// Member names must equal the page's control IDs, because the loops pass them to
		/// FindControl and cast the result.
		/// </summary>
		private enum TxtBox
		{txtBoardroomName,txtBoardroomNO,txtRemark,txtBoardroomAddress,txtPersonNum,txtEquipment,txtSay}
		private enum Lbe
		{Label2,Label5,Label6,Label7}
	}
}
