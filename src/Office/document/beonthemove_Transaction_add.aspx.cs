/*
 * Shows one document-handling step for review. After a login check, the first load fills the
 * category and secrecy lists and hooks double-click pickers onto the person, date and department
 * boxes. A picker takes two postbacks: the posted HiddenCommon key opens a dialog and is kept in
 * ViewState["KindCommon"], and a later postback copies the dialog's Session result into the
 * matching box. When Session["Event"] carries a selection, TextBoxes_Init loads the handling
 * record, its work item, its work-point definition and the document record. It then sets the
 * toolbar buttons from their permission flags and fills the fields.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient ;

namespace brametra.Office.document
{
	/// <summary>
	/// beonthemove_Transaction_add 的摘要说明。
	/// </summary>
	public class beonthemove_Transaction_add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.DropDownList ddlPosition;
		protected System.Web.UI.WebControls.DropDownList ddlSort;
		protected System.Web.UI.WebControls.DropDownList ddlSecretLevel;
		protected System.Web.UI.WebControls.DropDownList ddlExigenceDegree;
		protected System.Web.UI.WebControls.TextBox txtTitle;
		protected System.Web.UI.WebControls.TextBox txtSummary;
		protected System.Web.UI.WebControls.TextBox txtTopic;		
		protected System.Web.UI.WebControls.TextBox txtDispatchUnit;
		protected System.Web.UI.WebControls.TextBox txtHostGiveUnit;
		protected System.Web.UI.WebControls.TextBox txtMakeACopyForUnit;
		protected System.Web.UI.WebControls.TextBox txtAnnotations;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtDocumentNumber;
		protected System.Web.UI.WebControls.TextBox txtWorkOutPerson;
		protected System.Web.UI.WebControls.Label LReceive;
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.TextBox txtWorkOutDate;
		protected System.Web.UI.WebControls.Label Label16;
		protected System.Web.UI.WebControls.TextBox txtWorkOutDepartment;
		protected System.Web.UI.WebControls.Label Label17;
		protected System.Web.UI.WebControls.Label Label18;
		protected System.Web.UI.WebControls.TextBox txtEndorsePerson;
		protected System.Web.UI.WebControls.TextBox txtEndorseDate;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Label Label19;
		protected System.Web.UI.WebControls.Label Label20;
		protected System.Web.UI.WebControls.TextBox txtRegisterPerson;
		protected System.Web.UI.WebControls.TextBox txtRegisterDate;
		protected System.Web.UI.WebControls.Label Label21;
		protected System.Web.UI.WebControls.Label LTransactPerson;
		protected System.Web.UI.WebControls.Label Label23;
		protected System.Web.UI.WebControls.Label Label24;
		protected System.Web.UI.WebControls.Label LDeputizePerson;
		protected System.Web.UI.WebControls.Label LDescriptionDate;
		protected System.Web.UI.WebControls.Label Label22;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.TextBox txtAcceptDocumentUnit;

		/// <summary>
		/// Fills ddlSort only with categories whose comma-separated 拟制权限 list holds the current
		/// Session uid, showing 类别名称 with 类别序号 as the item value.
		/// </summary>
		private void InitddlSort()
		{
			string strSql = null;

			DBZenberia cDBHexinInterface = new DBZenberia();

			// Wrapping both the column and the uid in commas makes the LIKE match whole entries
			// only: with 拟制权限 "3,17,25" and uid "17", ",3,17,25," contains ",17,", while uid "1"
			// finds no ",1,". Single quotes in the uid are doubled for the SQL literal.
			strSql = "select * from 协同办公_公文类别 where ','+cast(拟制权限 as varchar(8000))+',' like '%," +  Session["uid"].ToString().Replace("'","''") + ",%' order by 类别名称";
			cDBHexinInterface.ExecuteSelectCommand(strSql,"协同办公_公文类别");
			ListItem ZZ;
			DataTable theTable = cDBHexinInterface.theDataSet.Tables["协同办公_公文类别"];
			for(int i =0;i<theTable.Rows.Count;i++)
			{				
				ZZ = new ListItem (theTable.Rows[i]["类别名称"].ToString(),theTable.Rows[i]["类别序号"].ToString());
				ddlSort.Items.Add(ZZ);
			}
		}

		/// <summary>
		/// Fills ddlSecretLevel with every secrecy level in 密级级别 order, showing 密级名称 with 密级序号 as
		/// the value; TextBoxes_Init later selects among these items.
		/// </summary>
		private void InitddlSecretLevel()
		{
			string strSql = null;

			DBZenberia cDBHexinInterface = new DBZenberia();

			strSql = "select * from 协同办公_密级权限 order by 密级级别";
			cDBHexinInterface.ExecuteSelectCommand(strSql,"协同办公_密级权限");
			ListItem ZZ;
			DataTable theTable = cDBHexinInterface.theDataSet.Tables["协同办公_密级权限"];
			for(int i =0;i<theTable.Rows.Count;i++)
			{				
				ZZ = new ListItem (theTable.Rows[i]["密级名称"].ToString(),theTable.Rows[i]["密级序号"].ToString());
				ddlSecretLevel.Items.Add(ZZ);
			}
		}

		//初始化
		private void TextBoxes_Init(string strID)
		{
			//查询任务编号
			string Number = this.ViewState["SelectionNumber"].ToString().Trim();
			// The selection holds two keys joined by '①', handling number first: "12①345" gives
			// role[0] "12" (办理序号) and role[1] "345" (公文序号). Without the separator role[1] does not
			// exist.
			string[] role = Number.Split('①');
			string Sql = null;
			DBZenberia theData = new DBZenberia();
			DataTable theDT1,theDT2;		
			Sql = "select * from 协同办公_公文办理 where 公文序号='" + role[1].Replace("'","''") + "' and 办理序号='" + role[0].Replace("'","''") + "'";
			theData.ExecuteSelectCommand(Sql,"协同办公_公文办理");
			// Every lookup below reads Rows[0] directly, so the keys must match an existing
			// handling record and its linked rows.
			theDT1 = theData.theDataSet.Tables["协同办公_公文办理"];
			//办理意见
			txtDescription.Text = theDT1.Rows[0]["办理意见"].ToString().Trim();
			//办理人
			LTransactPerson.Text = theDT1.Rows[0]["办理人"].ToString();
			//代理人
			LDeputizePerson.Text = theDT1.Rows[0]["代理人"].ToString();
			//工作编号
			Sql = "select * from 协同办公_办理工作 where cast(办理工作编号 as int)='" + theDT1.Rows[0]["工作点编号"].ToString().Trim().Replace("'","''") + "'";
			theData.ExecuteSelectCommand(Sql,"协同办公_办理工作");
			// A toolbar button is enabled only when its flag, after trimming, is exactly "1"; any
			// other value, empty included, disables it. The three work-point flags below follow
			// the same rule.
			if(theData.theDataSet.Tables["协同办公_办理工作"].Rows[0]["定制流程权限"].ToString().Trim()=="1")
			{//修改工作流程
				UIUtil.EnableToolbarButton(this.Toolbar1,"修改工作流程",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"修改工作流程",false);
			}
			// The work-point definition is found by the document and work-point numbers taken from
			// the handling record, and it carries the countersign, return and revoke flags.
			Sql = "select * from 协同办公_工作点定义 where 公文序号='" + theDT1.Rows[0]["公文序号"].ToString().Trim().Replace("'","''") + "' and 工作点序号='" + theDT1.Rows[0]["工作点序号"].ToString().Trim().Replace("'","''") + "'";
			theData.ExecuteSelectCommand(Sql,"协同办公_工作点定义");
			if(theData.theDataSet.Tables["协同办公_工作点定义"].Rows[0]["加签权限"].ToString().Trim()=="1")
			{//加签
				UIUtil.EnableToolbarButton(this.Toolbar1,"加签",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"加签",false);
			}
			if(theData.theDataSet.Tables["协同办公_工作点定义"].Rows[0]["退签权限"].ToString().Trim()=="1")
			{//退签
				UIUtil.EnableToolbarButton(this.Toolbar1,"退签",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"退签",false);
			}
			if(theData.theDataSet.Tables["协同办公_工作点定义"].Rows[0]["撤消权限"].ToString().Trim()=="1")
			{//撤消
				UIUtil.EnableToolbarButton(this.Toolbar1,"撤消",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"撤消",false);
			}
			//公文信息
			Sql = "select * from 协同办公_公文时限 where 公文序号='" + theDT1.Rows[0]["公文序号"].ToString().Trim().Replace("'","''") + "'";
			theData.ExecuteSelectCommand(Sql,"协同办公_公文时限");
			theDT2 = theData.theDataSet.Tables["协同办公_公文时限"];
			//公文字号
			txtDocumentNumber.Text = theDT2.Rows[0]["公文字号"].ToString();
			//位置
			for(int i=0;i<this.ddlPosition.Items.Count;i++)
			{
				// Each drop-down is matched against its stored code by trimmed value; a code with
				// no matching item leaves that list's selection as it was.
				if(this.ddlPosition.Items[i].Value.Trim() == theDT2.Rows[0]["内外公文标志"].ToString().Trim())
				{
					this.ddlPosition.Items[i].Selected = true;
				}
			}
			//类别
			for(int i=0;i<this.ddlSort.Items.Count;i++)
			{
				if(this.ddlSort.Items[i].Value.Trim() == theDT2.Rows[0]["公文类别"].ToString().Trim())
				{
					this.ddlSort.Items[i].Selected = true;
				}
			}
			//密级
			for(int i=0;i<this.ddlSecretLevel.Items.Count;i++)
			{
				if(this.ddlSecretLevel.Items[i].Value.Trim() == theDT2.Rows[0]["密级"].ToString().Trim())
				{
					this.ddlSecretLevel.Items[i].Selected = true;
				}
			}
			//紧急程度
			for(int i=0;i<this.ddlExigenceDegree.Items.Count;i++)
			{
				if(this.ddlExigenceDegree.Items[i].Value.Trim() == theDT2.Rows[0]["紧急程度"].ToString().Trim())
				{
					this.ddlExigenceDegree.Items[i].Selected = true;
				}
			}
			//标题
			txtTitle.Text = theDT2.Rows[0]["公文标题"].ToString();
			//主题
			txtTopic.Text = theDT2.Rows[0]["主题词"].ToString();
			//摘要
			txtSummary.Text = theDT2.Rows[0]["公文摘要"].ToString();
			//单位
			this.txtDispatchUnit.Text = theDT2.Rows[0]["发文单位名称"].ToString();
			this.txtHostGiveUnit.Text = theDT2.Rows[0]["主送单位名称"].ToString();
			this.txtMakeACopyForUnit.Text = theDT2.Rows[0]["抄送单位名称"].ToString();
			this.txtAcceptDocumentUnit.Text = theDT2.Rows[0]["收文单位名称"].ToString();
			//附注
			txtAnnotations.Text = theDT2.Rows[0]["附注"].ToString();
			//日期
			this.txtWorkOutDate.Text = theDT2.Rows[0]["拟制日期"].ToString();
			this.txtEndorseDate.Text = theDT2.Rows[0]["签发日期"].ToString();
			this.txtRegisterDate.Text = theDT2.Rows[0]["登记日期"].ToString();
			//拟制人编号
			Sql = "select 员工姓名 from 基础信息_员工编号 where  用户帐号 <> '' and 用户帐号='" + theDT2.Rows[0]["拟制人"].ToString().Trim().Replace("'","''") + "'";
			// The returned count is tested above zero before Rows[0] is read, so when no account
			// matches, the box keeps its current text. The 用户帐号 <> '' filter stops an empty stored
			// person from matching a row without an account. The table is emptied after reading,
			// before the next lookup reuses the same table name.
			if(theData.ExecuteSelectCommand(Sql,"基础信息_员工编号")>0)
			{
				this.txtWorkOutPerson.Text = theData.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工姓名"].ToString().Trim();
				theData.theDataSet.Tables["基础信息_员工编号"].Clear();
			}
			//签发人编号
			Sql = "select 员工姓名 from 基础信息_员工编号 where  用户帐号 <> '' and 用户帐号='" + theDT2.Rows[0]["签发人"].ToString().Trim().Replace("'","''") + "'";
			if(theData.ExecuteSelectCommand(Sql,"基础信息_员工编号")>0)
			{
				this.txtEndorsePerson.Text = theData.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工姓名"].ToString().Trim();
				theData.theDataSet.Tables["基础信息_员工编号"].Clear();
			}
			//登记人编号
			Sql = "select 员工姓名 from 基础信息_员工编号 where  用户帐号 <> '' and 用户帐号='" + theDT2.Rows[0]["登记人"].ToString().Trim().Replace("'","''") + "'";
			if(theData.ExecuteSelectCommand(Sql,"基础信息_员工编号")>0)
			{
				this.txtRegisterPerson.Text = theData.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工姓名"].ToString().Trim();
				theData.theDataSet.Tables["基础信息_员工编号"].Clear();
			}
			//拟制人部门编号
			Sql = "select 部门名称 from 基础信息_部门编号 where  部门编号='" + theDT2.Rows[0]["拟制部门"].ToString().Trim().Replace("'","''") + "'";
			// The department name is found by 部门编号 rather than by user account; with no match the
			// box keeps its text.
			if(theData.ExecuteSelectCommand(Sql,"基础信息_部门编号")>0)
			{
				this.txtWorkOutDepartment.Text = theData.theDataSet.Tables["基础信息_部门编号"].Rows[0]["部门名称"].ToString().Trim();
			}
			// The opinion date label shows the server's current date in its short date format.
			this.LDescriptionDate.Text = System.DateTime.Now.ToShortDateString();
		}

		/// <summary>
		/// Runs on every request; without a non-empty Session uid it redirects to the login page
		/// and stops before any other step.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(((Session["uid"] == null) || (Session["uid"].ToString()==""))) 
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Lists and double-click hooks are set only on the first request; view state carries
			// the list items and the added attributes across postbacks.
			if(!IsPostBack)
			{
				this.InitddlSort();
				this.InitddlSecretLevel();
				// Each hook calls the client function TextBoxes_OnDblClick with its field's key;
				// these keys are the cases matched in both switches below.
				this.txtWorkOutPerson.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('拟制人')");
				this.txtWorkOutDate.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('拟制日期')");
				this.txtWorkOutDepartment.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('拟制部门')");
				this.txtEndorsePerson.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('签发人')");
				this.txtEndorseDate.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('签发日期')");
				this.txtRegisterPerson.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('登记人')");
				this.txtRegisterDate.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('登记日期')");
			}

			// This branch runs on the postback after a picker dialog closes. The dialog leaves its
			// result in Session["Date"] or Session["thingNumber"], and ViewState["KindCommon"]
			// records which field asked for it. The branch runs only when KindCommon is set and the key its box reads holds a value.
			if(this.ViewState["KindCommon"]!=null && Session[this.ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				// Each case copies the result into its box, then clears both
				// ViewState["KindCommon"] and the Session value so the result is applied once.
				// Session["Date"] is copied through ToString, while Session["thingNumber"] must
				// hold a string array, of which element 1 is used.
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "拟制日期":
						this.txtWorkOutDate.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
					case "签发日期":
						this.txtEndorseDate.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
					case "登记日期":
						this.txtRegisterDate.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
					case "拟制人":
						this.txtWorkOutPerson.Text = ((string [])Session["thingNumber"])[1];
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
					case "签发人":
						this.txtEndorsePerson.Text = ((string [])Session["thingNumber"])[1];
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
					case "登记人":
						this.txtRegisterPerson.Text = ((string [])Session["thingNumber"])[1];
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
					case "拟制部门":
						this.txtWorkOutDepartment.Text = ((string [])Session["thingNumber"])[1];
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
			{
				switch(Request["HiddenCommon"])
				{
					case "拟制日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"beonthemove_Transaction_add");
						this.ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "签发日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"beonthemove_Transaction_add");
						this.ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "登记日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"beonthemove_Transaction_add");
						this.ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "拟制人":
						JSUtil.OpenDialog(this,"beonthemove_personnel_choose.htm",420,600,"beonthemove_Transaction_add");
						this.ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "签发人":
						JSUtil.OpenDialog(this,"beonthemove_personnel_choose.htm",420,600,"beonthemove_Transaction_add");
						this.ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "登记人":
						JSUtil.OpenDialog(this,"beonthemove_personnel_choose.htm",420,600,"beonthemove_Transaction_add");
						this.ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "拟制部门":
						JSUtil.OpenDialog(this,"../../CommonUtility/ygUtility/departmentnumber.htm",380,600,"beonthemove_Transaction_add");
						this.ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
				}
			}
			// Blanks HiddenCommon in the form inside the frame named main after each request, so a
			// later postback does not reopen the same dialog.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].beonthemove_Transaction_add.HiddenCommon.value=\"\"");
			// Session["Event"] is consumed once: it moves into ViewState so the selection survives
			// postbacks, and it is cleared before the fields are filled.
			if(Session["Event"]!=null)
			{
				this.ViewState["SelectionNumber"] = Session["Event"].ToString();
				Session["Event"] = null;
				TextBoxes_Init(this.ViewState["SelectionNumber"].ToString());
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load, PreRender and toolbar handlers
		/// are attached before those events fire.
		/// </summary>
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
			this.PreRender += new System.EventHandler(this.beonthemove_Transaction_add_PreRender);

		}
		#endregion

		/// <summary>
		/// Renders the HiddenCommon field with the value just posted, so the form always carries
		/// the field that the client script sets and that the ExecuteBlock script in Page_Load
		/// blanks.
		/// </summary>
		private void beonthemove_Transaction_add_PreRender(object sender, System.EventArgs e)
		{
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

		/// <summary>
		/// Only the sender whose string form is "ToolbarButton - btnCancel" is handled, and it only
		/// closes the window.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{//取消公文办理
				JSUtil.CloseWindow(this);
			}
		}

	}
}
