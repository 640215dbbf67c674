/*
 * Handles a meeting-room request: it fills applicant fields from the staff, department and post
 * tables, lists rooms, and acts on the Event query string to view, edit or save. Saving a new
 * request finds the 会议室 category and its approval flow, checks the user against the flow's entry
 * condition, and picks an approver and agent. It then inserts approval, application and per-room
 * booking rows. Session carries the current request number and chosen flow between requests;
 * ViewState carries applicant and flow values into the inserts. Every statement runs through
 * DBZenberia.ExecuteSelectCommand, and results are read from theDataSet by table name.
 */
namespace brametra.Office.assistant
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// 会议室申请 的摘要说明。
	/// </summary>
	public class application_btnboardroom : System.Web.UI.Page
	{
		#region For code forms designer

		/// <summary>
		/// Scratch tables that each query reassigns; since every request gets a new page instance,
		/// none of them keeps data between requests.
		/// </summary>
		protected   DataTable Twang = new DataTable();
		protected DataTable DTable = new DataTable();
		protected DataTable DTableY = new DataTable();
		protected DataTable DTable1 = new DataTable();
		protected DataTable DTableI = new DataTable();
		#endregion
		
		#region Page_Load
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtNo;
		protected System.Web.UI.WebControls.TextBox txtWrite;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtApply;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtBranch;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtResult;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.TextBox txtbtnEdit;
		protected System.Web.UI.WebControls.Label wang2;
		protected System.Web.UI.WebControls.TextBox txtStartTime;
		protected System.Web.UI.WebControls.TextBox txtEndTime;
		protected System.Web.UI.WebControls.TextBox Remark;
		protected System.Web.UI.WebControls.ListBox Meeting;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			((WebControl)txtApply).Attributes.Add("Ondblclick","dblClickAreaID()");
			((WebControl)txtApply).Attributes.Add("title","双击选择");
			// First GET only: the applicant, department, number and filler boxes become read-only,
			// and txtbtnEdit, which serves as the edit-mode flag across postbacks, starts empty.
			if(!IsPostBack)
			{
				txtApply.ReadOnly = true;
				txtBranch.ReadOnly = true;
				txtNo.ReadOnly = true;
				txtWrite.ReadOnly = true;
				txtNo.Text = "自动编号...";
				txtbtnEdit.Text = "";
				//根据申请者的信息来填写表单
				string strSql = " select * from 协同办公_会议室表  order by 会议室编号" ;
				DBZenberia DBC = new  DBZenberia();
				DBC.ExecuteSelectCommand(strSql,"协同办公_会议室表");
				Twang = (DataTable)DBC.theDataSet.Tables["协同办公_会议室表"];			
				int i;
				for(i=0;i<Twang.Rows.Count;i++)
				{
					// Text and value are both the room name, because InsertInto, UpdateSet and
					// ShowAll look rooms up and match them by 名称.
					ListItem ListItemXua = new ListItem(((DataRow)Twang.Rows[i])["名称"].ToString(),((DataRow)Twang.Rows[i])["名称"].ToString());
					Meeting.Items.Add(ListItemXua);
				}
				// Session["uid"] must be set; the logged-in account is the default applicant.
				InitShowAll(Session["uid"].ToString());
			}
			// A value picked in the selection window replaces the applicant once. The old text is
			// kept in Session["txtApply"] so InitShowAll can restore it if the lookup fails, and
			// the key is cleared so later postbacks don't repeat the change.
			if(Session["strDepartmentID"]!=null && Session["strDepartmentID"].ToString()!="")
			{
				Session["txtApply"] = txtApply.Text;
				txtApply.Text = Session["strDepartmentID"].ToString();
				txtApply_TextChanged(null,null);
				Session["strDepartmentID"] = null;
			}

			((WebControl)Toolbar1).Attributes.Add("onbuttonclick","toolbar_onbuttonclick()");
			// Runs on every request and comes last, so ShowAll and InsertInto see the applicant
			// values just set above.
			EventDealwith();

		}
		#endregion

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
			this.txtApply.TextChanged += new System.EventHandler(this.txtApply_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//转义SQL文本中的单引号
		private static string SqlText(string value)
		{
			// Doubles single quotes so the text can sit inside a quoted SQL literal, e.g. O'Neil
			// becomes O''Neil; null gives an empty string.
			return value == null ? "" : value.Replace("'","''");
		}

		//处理事件
		private void EventDealwith()
		{
			// Only requests whose URL carries Event do anything here; without it the page just
			// keeps its posted state.
			if(Request.QueryString["Event"] != null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					// DBC opens Session["Selection"] for viewing: add and delete are disabled and
					// every editable field is locked.
					case "DBC":
						//执行子菜单点击
						ShowAll();
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAdd",false);
						txtEndTime.ReadOnly = true;
						txtResult.ReadOnly = true;
						txtStartTime.ReadOnly = true;
						Remark.ReadOnly = true;
						Meeting.Enabled = false;
						break;
					case "btnOk":
						// txtbtnEdit holds "btnEdit" only after a btnEdit request, so OK then
						// updates the existing request; otherwise it saves a new one.
						if(txtbtnEdit.Text =="btnEdit")
						{
							UpdateSet();
							txtbtnEdit.Text = "";
						}
						else
						{
							if(!InsertInto())
							{
								// A failed or deferred save, such as while a flow-choice dialog is
								// open, leaves the fields editable and sets no return value.
								break;
							}
							// Making the new number the current selection lets ShowAll below
							// redisplay the saved request.
							Session["Selection"] = this.ViewState["申请序号"].ToString();
						}
						txtEndTime.ReadOnly = true;
						txtResult.ReadOnly = true;
						txtStartTime.ReadOnly = true;
						Remark.ReadOnly = true;
						Meeting.Enabled = false;
						ShowAll();
						JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
						break;
					case "btnEdit":
						txtbtnEdit.Text = "btnEdit";
						ShowAll();
						break;
				}
				// Points the form's action back at the page without a query string, so the next
				// plain postback does not replay this Event.
				JSUtil.ExecuteBlock(this,"application_btnboardroom.action='application_btnboardroom.aspx'");
			}
		}

		//做出btnAdd的动作
		private bool InsertInto()
		{
			string strSql="";
			// Session["流程序号"] holds "flow,entry" once a flow is chosen; the request number,
			// category and flow are worked out here only when it is empty.
			if(Session["流程序号"]==null)//非第二次
			{
				strSql = " select * from 协同办公_事务申请 order by 申请序号 desc";
				DBZenberia agent1 = new DBZenberia();
				agent1.ExecuteSelectCommand(strSql,"协同办公_事务类别");
				DTable1 = (DataTable)agent1.theDataSet.Tables["协同办公_事务类别"];
				if(DTable1.Rows.Count<1)
				{
					this.ViewState["申请序号"] ="1";
				}
				else
				{
					// The next request number is one more than the highest existing 申请序号: a top
					// row of 41 gives "42", and an empty table gives "1".
					this.ViewState.Add("申请序号",Convert.ToString(int.Parse(DTable1.Rows[0]["申请序号"].ToString())+1));
				}

				strSql = " select * from 协同办公_事务类别  where 类别名称='会议室'";
				DBZenberia agent2 = new DBZenberia();
				agent2.ExecuteSelectCommand(strSql,"协同办公_申请类别");
				DTable = (DataTable)agent2.theDataSet.Tables["协同办公_申请类别"];
				if(DTable.Rows.Count<1)
				{
					JSUtil.Alert(this,"没有会议室类别");
					return false;
				}
				this.ViewState["类别编号"] = ((DataRow)DTable.Rows[0])["类别编号"].ToString(); 
				// Approval entries are looked up by the category number of the 会议室 category.
				strSql= string.Format(" select * from 协同办公_审批流程入口 where 审请类别='{0}'",((DataRow)DTable.Rows[0])["类别编号"].ToString());
				DBZenberia Test = new DBZenberia();
				Test.ExecuteSelectCommand(strSql,"协同办公_申请类别");
				DTable1 = (DataTable)Test.theDataSet.Tables["协同办公_申请类别"];	
				if(DTable1.Rows.Count<1)
				{
					JSUtil.Alert(this,"没有设置流程");
					return false;
				}
				// Several entries mean the user must choose:
				// application_maintain_frame_dialog.aspx opens with this page and Event=btnOk as
				// its follow-up, and false stops this save for now.
				if(DTable1.Rows.Count>1)
				{
					Session["wang"] = "会议室";
					JSUtil.OpenDialog(this,"application_maintain_frame_dialog.aspx",400,400,
						"parent.frames['frame_main'].document.forms[0]",
						"application_btnboardroom.aspx?Event=btnOk");
					return false;
				}

				//得到流程序号和入口序号,入口必须为第0条（即第一条）
				strSql = string.Format(" select   * from 协同办公_审批流程 where 入口序号='{0}' and  流程入口标志='1'   ",DTable1.Rows[0]["入口序号"].ToString()) ; 
				strSql = strSql + " and 事件流程编号='0' order by 流程序号 desc ";
				DBZenberia Test1 = new DBZenberia();
				Test1.ExecuteSelectCommand(strSql,"协同办公_事务类别");	
				DTable1.Clear();
				DTable1 = (DataTable)Test1.theDataSet.Tables["协同办公_事务类别"];	
				if(DTable1.Rows.Count<1)
				{
					JSUtil.Alert(this,"你没有设置流程！");
					return false;
				}
				// Stored as "流程序号,入口序号", e.g. flow 7 and entry 3 give "7,3". With exactly one row,
				// control falls through to the shared query below.
				Session["流程序号"] = DTable1.Rows[0]["流程序号"].ToString()+","+DTable1.Rows[0]["入口序号"].ToString();
				if(DTable1.Rows.Count>1)
				{
					Session["wang"] = "会议室";
					JSUtil.OpenDialog(this,"application_maintain_frame_dialog.aspx",400,400,
						"parent.frames['frame_main'].document.forms[0]",
						"application_btnboardroom.aspx?Event=btnOk");
					return false;
				}
			}
			// Both passes run this. The pair is split on the comma: index 1 is the entry, and
			// index 0 is the flow, which must parse as an int. Clearing Session["流程序号"] right
			// after makes the next save start from the first pass.
			strSql = string.Format(" select   * from 协同办公_审批流程 where 入口序号='{0}' and  流程入口标志='1'   ",Session["流程序号"].ToString().Split(',')[1]) ; 
			strSql = strSql+string.Format(" and 事件流程编号='0' and 流程序号='{0}'",int.Parse(Session["流程序号"].ToString().Split(',')[0]));
			strSql = strSql + " order by 流程序号 desc ";
			DBZenberia Test2 = new DBZenberia();
			Test2.ExecuteSelectCommand(strSql,"协同办公_事务类别");
			Session["流程序号"] = null;
			DTable1.Clear();
			DTable1 = (DataTable)Test2.theDataSet.Tables["协同办公_事务类别"];	
			if(DTable1.Rows.Count<1)
			{
				return false;
			}
			// These flow values feed the 审批建立 insert. 入口条件 and 审批职位 are condition fragments that
			// the staff queries below append after "and".
			this.ViewState.Add("入口序号",DTable1.Rows[0]["入口序号"].ToString());
			this.ViewState.Add("流程序号",DTable1.Rows[0]["流程序号"].ToString());
			this.ViewState.Add("事件流程编号",DTable1.Rows[0]["事件流程编号"].ToString());
			this.ViewState.Add("同级流转标志",DTable1.Rows[0]["同级流转标志"].ToString());
			this.ViewState.Add("入口条件",DTable1.Rows[0]["入口条件"].ToString());
			this.ViewState["审批职位"] = DTable1.Rows[0]["审批职位"].ToString();
			//审批人
			strSql= " select 基础信息_员工编号.用户帐号,岗位名称,部门名称,基础信息_部门编号.部门编号,基础信息_岗位编号.岗位编号,基础信息_员工编号.员工编号 from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,基础信息_用户口令  where ";
			strSql = strSql + " 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
			strSql = strSql + " 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  " ;
			strSql = strSql + " and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
			// Double quotes in the condition become single ones, e.g. 部门名称="X" becomes 部门名称='X'.
			// No row means the current user does not meet the entry condition.
			strSql = strSql+ " and "+ this.ViewState["入口条件"].ToString().Replace("\"","'").Trim();
			strSql +=string.Format(" and 基础信息_员工编号.用户帐号='{0}'",SqlText(Session["uid"].ToString()));
			DBZenberia Test3 = new DBZenberia();
			Test3.ExecuteSelectCommand(strSql,"协同办公_审批流程");	
			DTableY =(DataTable)Test3.theDataSet.Tables["协同办公_审批流程"];
			if(DTableY.Rows.Count<1)
			{
				JSUtil.Alert(this,"当前用户没有设置流程！");
				return false;
			}
			// Column 5 is 员工编号 in this select list; it is kept as the fallback when no approver is
			// found.
			Session["员工编号"] = DTableY.Rows[0][5].ToString();
			// 根据流程设计的职位查出相应的代理人的帐号

			strSql= " select 基础信息_员工编号.用户帐号,岗位名称,部门名称,基础信息_部门编号.部门编号,基础信息_岗位编号.岗位编号,基础信息_员工编号.员工编号 from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,基础信息_用户口令  where ";
			strSql = strSql + " 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
			strSql = strSql + " 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  " ;
			strSql = strSql + " and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
			strSql = strSql+ " and "+ this.ViewState["审批职位"].ToString().Replace("\"","'").Trim();
			DBZenberia agent = new DBZenberia();
			agent.ExecuteSelectCommand(strSql,"协同办公_审批代理人");	
			DTable =(DataTable)agent.theDataSet.Tables["协同办公_审批代理人"];	
			// The first staff member matching 审批职位 becomes approver. With none, "admin" is used
			// with the applicant's own employee number.
			if(DTable.Rows.Count >=1)
			{
				this.ViewState["审批人"] = DTable.Rows[0][0].ToString();
				this.ViewState["员工编号"] = DTable.Rows[0][5].ToString();
			}
			else
			{
				this.ViewState["审批人"] = "admin";
				this.ViewState["员工编号"] = Session["员工编号"].ToString();
			}

			//得到代理人编号
			strSql = " select 代理人编号 from 协同办公_审批代理人 ";
			strSql += string.Format(" where 员工编号='{0}' and 申请类别='{1}'",this.ViewState["审批人"].ToString(),this.ViewState["类别编号"].ToString());  
			DBZenberia agentNumber = new DBZenberia();
			agentNumber.ExecuteSelectCommand(strSql,"协同办公_事务申请");
			DTable = (DataTable)agentNumber.theDataSet.Tables["协同办公_事务申请"];
			// Without a stored agent for this approver and category, the approver doubles as
			// agent.
			if(DTable.Rows.Count >= 1)
			{
				this.ViewState["代理人编号"] = DTable.Rows[0][0].ToString();
			}
			else
			{
				this.ViewState["代理人编号"] = this.ViewState["审批人"].ToString();
			}

			//插入操作
			//插入协同办公_审批建立表
			strSql = " insert into 协同办公_审批建立 (申请序号,流程编号,入口序号,审批人,同级流转标志,事件流程编号,审批代理人) values ";
			strSql += string.Format("('{0}','{1}','{2}','{3}',"+
				"'{4}','{5}','{6}') ",
				int.Parse(this.ViewState["申请序号"].ToString()),this.ViewState["流程序号"].ToString(),this.ViewState["入口序号"].ToString(),
				this.ViewState["审批人"].ToString(),this.ViewState["同级流转标志"].ToString(),this.ViewState["事件流程编号"].ToString(),
				this.ViewState["代理人编号"].ToString());
			DBZenberia agent3 = new DBZenberia();
			agent3.ExecuteSelectCommand(strSql,"协同办公_审批代理人");
		
			// 申请序号 is left out of the column list, so the database supplies this row's number. The
			// approval and booking rows use the number computed above, and the two must agree for
			// the rows to link. 类别 goes in unquoted, so it must be numeric.
			strSql = " insert into 协同办公_事务申请  (类别,申请职位,填报人,申请人,申请时间,申请部门,申请事由) values ";
			strSql += string.Format("({0},'{1}','{2}','{3}',"+
				"'{4}','{5}','{6}')",
				int.Parse(this.ViewState["类别编号"].ToString()),this.ViewState["岗位编号"].ToString(),SqlText(Session["uid"].ToString()),
				SqlText(this.ViewState["申请人"].ToString()),System.DateTime.Now.ToString(),this.ViewState["部门编号"].ToString(),
				SqlText(txtResult.Text));
			DBZenberia agent4 = new DBZenberia();
			agent4.ExecuteSelectCommand(strSql,"协同办公_事务申请");

			// One booking row per selected room, all sharing the same start, end and remark text.
			for(int i=0;i<Meeting.Items.Count;i++)
			{
				if(Meeting.Items[i].Selected)
				{
					strSql = string.Format("select * from 协同办公_会议室表 where 名称='{0}'",SqlText(Meeting.Items[i].Value));
					DBZenberia uniformnumber1 = new DBZenberia();
					uniformnumber1.ExecuteSelectCommand(strSql,"协同办公_会议室表");	
					Twang = (DataTable)uniformnumber1.theDataSet.Tables["协同办公_会议室表"];
					if(Twang.Rows.Count <1)
					{
						JSUtil.Alert(this,"无会议室或更新出错！");
					}
					else
					{
						this.ViewState["会议室编号"] = Twang.Rows[0]["会议室编号"].ToString();
					}	
					strSql = " insert into 协同办公_会议室预定 (申请序号,会议室编号,起始时间,结束时间,备注) values ";
					strSql += string.Format("({0},'{1}','{2}','{3}',"+
						"'{4}')",
						int.Parse(this.ViewState["申请序号"].ToString()),this.ViewState["会议室编号"].ToString(),SqlText(txtStartTime.Text),
						SqlText(txtEndTime.Text),SqlText(Remark.Text));
					DBZenberia agent5 = new DBZenberia();
					agent5.ExecuteSelectCommand(strSql,"协同办公_车辆维修申请");
					Meeting.Items[i].Selected = true;
				}
			}
			return true;
		}
		//修改申请记录
		private void UpdateSet()
		{
			// Updates filer, time and reason on the request in Session["Selection"], then replaces
			// its bookings. All rows are deleted and one is inserted per selected room, so
			// deselected rooms drop out. Session["Selection"] must parse as an int for the
			// inserts.
			string strSql;
			strSql = string.Format(" update 协同办公_事务申请 set 填报人='{0}',申请时间='{1}',申请事由='{2}'",
				SqlText(Session["uid"].ToString()),System.DateTime.Now.ToString(),SqlText(txtResult.Text) );
			strSql += string.Format(" where  申请序号='{0}'",SqlText(Session["Selection"].ToString()));
			DBZenberia udpatenumber = new DBZenberia();
			udpatenumber.ExecuteSelectCommand(strSql,"协同办公_车辆维修申请");
			//循环更新会议室预定记录
			strSql = string.Format("delete from 协同办公_会议室预定 where 申请序号='{0}'",SqlText(Session["Selection"].ToString()));
			DBZenberia uniformnumber1 = new DBZenberia();
			uniformnumber1.ExecuteSelectCommand(strSql,"协同办公_会议室预定");
			for(int i=0;i<Meeting.Items.Count;i++)
			{
				if(Meeting.Items[i].Selected)
				{
					strSql = string.Format("select * from 协同办公_会议室表 where 名称='{0}'",SqlText(Meeting.Items[i].Value));
					DBZenberia uniformnumber2 = new DBZenberia();
					uniformnumber2.ExecuteSelectCommand(strSql,"协同办公_会议室表");	
					Twang = (DataTable)uniformnumber2.theDataSet.Tables["协同办公_会议室表"];
					if(Twang.Rows.Count <1)
					{
						JSUtil.Alert(this,"无会议室或更新出错！");
					}
					else
					{
						this.ViewState["会议室编号"] = Twang.Rows[0]["会议室编号"].ToString();
					}	
					strSql = " insert into 协同办公_会议室预定 (申请序号,会议室编号,起始时间,结束时间,备注) values ";
					strSql += string.Format("({0},'{1}','{2}','{3}',"+
						"'{4}')",
						int.Parse(Session["Selection"].ToString()),this.ViewState["会议室编号"].ToString(),SqlText(txtStartTime.Text),
						SqlText(txtEndTime.Text),SqlText(Remark.Text));
					DBZenberia agent3 = new DBZenberia();
					agent3.ExecuteSelectCommand(strSql,"协同办公_车辆维修申请");
					Meeting.Items[i].Selected = false;
				}
			}

		}

		//显示出相应的记录
		private void ShowAll()
		{		
			// Requires Session["Selection"]; txtNo then shows the request number instead of the
			// placeholder.
			txtNo.Text = Session["Selection"].ToString();
			string strSql = " select * from  协同办公_会议室预定 ";
			strSql += string.Format(" where 申请序号='{0}'",SqlText(Session["Selection"].ToString()));  
			DBZenberia agent = new DBZenberia();
			agent.ExecuteSelectCommand(strSql,"协同办公_用车申请");
			DTable1 = (DataTable)agent.theDataSet.Tables["协同办公_用车申请"];
			// In view mode (empty txtbtnEdit) the room list is emptied and refilled with just the
			// booked rooms. The count is taken once, so removing the first item that many times
			// leaves nothing.
			if(txtbtnEdit.Text =="")
			{
				for  (int i=Meeting.Items.Count, j=0; j <i; j++) 
					
				{
					Meeting.Items.RemoveAt(0); 
				}
			}

			// Start, end and remark come from the first booking; InsertInto and UpdateSet write
			// the same values to every booking of a request.
			if(DTable1.Rows.Count >=1)
			{
				txtStartTime.Text = DTable1.Rows[0]["起始时间"].ToString();
				txtEndTime.Text = DTable1.Rows[0]["结束时间"].ToString();
				Remark.Text = DTable1.Rows[0]["备注"].ToString();
			}
			for(int i=0;i<DTable1.Rows.Count;i++)
			{
				strSql=string.Format("select * from 协同办公_会议室表 where 会议室编号='{0}' order by 会议室编号",
					DTable1.Rows[i]["会议室编号"].ToString());
				DBZenberia agent5 = new DBZenberia();
				agent5.ExecuteSelectCommand(strSql,"协同办公_会议室表");
				Twang = (DataTable)agent5.theDataSet.Tables["协同办公_会议室表"];
				if(Twang.Rows.Count >=1)
				{
					// Edit mode keeps the full room list and selects the booked rooms by name
					// instead.
					if(txtbtnEdit.Text =="")
					{
						
						ListItem ListItemXua = new ListItem(Twang.Rows[0]["名称"].ToString(),Twang.Rows[0]["名称"].ToString());
						Meeting.Items.Add(ListItemXua);
					}
					else
					{
						for(int j=0;j<Meeting.Items.Count;j++)
						{
							if(Meeting.Items[j].Value ==Twang.Rows[0]["名称"].ToString())
							{
								Meeting.Items[j].Selected = true;
							}
						}		
					}
				}
			}

		
			strSql = " select *  from 协同办公_事务申请 ";
			strSql += string.Format(" where 申请序号='{0}'",SqlText(Session["Selection"].ToString()));  
			DBZenberia agent4 = new DBZenberia();
			agent4.ExecuteSelectCommand(strSql,"协同办公_事务申请");
			DTable1.Clear();
			DTable1 = (DataTable)agent4.theDataSet.Tables["协同办公_事务申请"];
			if(DTable1.Rows.Count >=1)
			{
				// Looking up the stored applicant account again reformats txtApply and refreshes
				// the applicant ViewState values.
				txtResult.Text = DTable1.Rows[0]["申请事由"].ToString();
				txtApply.Text = DTable1.Rows[0]["申请人"].ToString();
				InitShowAll(txtApply.Text);
			}



		}
		private void InitShowAll(string ss)
		{
			string strSql;
			//根据申请者的信息来填写表单
			strSql = " select 基础信息_员工编号.用户帐号,岗位名称,部门名称,基础信息_部门编号.部门编号,基础信息_岗位编号.岗位编号,员工编号 from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,基础信息_用户口令  where ";
			strSql = strSql + " 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
			strSql = strSql + " 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  " ;
			strSql = strSql + " and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
			strSql +=string.Format(" and 基础信息_员工编号.用户帐号='{0}'",SqlText(ss));
			DBZenberia DBC = new  DBZenberia();
			DBC.ExecuteSelectCommand(strSql,"协同办公_事务类别");
			DTableI.Clear();
			DTableI  = (DataTable)DBC.theDataSet.Tables["协同办公_事务类别"];
			// With no matching account, txtApply goes back to Session["txtApply"], which must
			// already be set.
			if(DTableI.Rows.Count <1)
			{
				JSUtil.Alert(this,"可能是数据库出错");
				txtApply.Text = Session["txtApply"].ToString();
				return;
			}
			// For account a1 with post P in department D, txtBranch shows "P[D]" and txtApply
			// shows "a1[D]".
			txtBranch.Text = DTableI.Rows[0][1].ToString()+"["+DTableI.Rows[0][2].ToString()+"]";
			txtApply.Text = DTableI.Rows[0][0].ToString()+"["+DTableI.Rows[0][2].ToString()+"]";
			// The filler stays the account looked up on the first GET; later lookups for a chosen
			// applicant leave it unchanged.
			if(!IsPostBack)
			{
				txtWrite.Text = DTableI.Rows[0][0].ToString();
			}
			// InsertInto writes these values as the applicant, department and post of a new
			// request.
			this.ViewState["申请人"] = DTableI.Rows[0]["用户帐号"].ToString();
			this.ViewState["部门编号"] = DTableI.Rows[0]["部门编号"].ToString();
			this.ViewState["岗位编号"] = DTableI.Rows[0]["岗位编号"].ToString();
			this.ViewState["员工编号"] = DTableI.Rows[0]["员工编号"].ToString();
		}


		/// <summary>
		/// Also called directly from Page_Load, with null arguments, after a selection is applied.
		/// </summary>
		private void txtApply_TextChanged(object sender, System.EventArgs e)
		{
			InitShowAll(txtApply.Text);
		}
	}
}
