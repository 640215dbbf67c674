/*
 * Runs the top toolbar frame of a timecard screen. A menu "action" from the query string is kept
 * in ViewState and picks the toolbar to show. The user's attendance, clock-in and schedule rows
 * then set how that toolbar's buttons are labelled and enabled. Toolbar clicks either open dialogs
 * or store a command in Session["Event"] and submit a form in this frame or the main frame. On the
 * next load, Page_Load runs that command (delete leave, request leave end, return from trip,
 * search, filter) before redrawing the toolbar, using the row selection kept in
 * ViewState["Selection"].
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.assistant
{
	/// <summary>
	///页timecard_top的摘要说明。
	/// </summary>
	public class timecard_top : System.Web.UI.Page
	{
		/// <summary>
		/// The DealWith methods switch Visible on these toolbars so the page shows the one matching
		/// the current action and hides the others they list.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarOut;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarLeave;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarGoOnErrands;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarDutyQuery;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarDuty;

		/// <summary>
		/// Builds the out-of-office toolbar from the user's type-1 attendance records. With none,
		/// only applying is possible; with any, the come-back button is enabled and relabelled from
		/// the approval flag of the first row returned.
		/// </summary>
		private void InitToolbarOut()
		{
			string strSQL = "select 用户帐号,请示领导帐号,处理事宜,开始日期,批示标记,外出欲出发时间,外出欲归来时间";
			strSQL += " from 协同办公_考勤登记 where 用户帐号='" + SqlText(Session["uid"].ToString()) + "' and 考勤登记类型=1";
			DBZenberia dbZenberia = new DBZenberia();
			dbZenberia.ExecuteSelectCommand(strSQL, "协同办公_考勤登记");
			DataTable dtbRead = dbZenberia.theDataSet.Tables["协同办公_考勤登记"];
			if (dtbRead.Rows.Count < 1)//没有外出登记时
			{
				UIUtil.EnableToolbarButtonByID(ToolbarOut, "btnAppliedOut", true);
				UIUtil.EnableToolbarButtonByID(ToolbarOut, "btnComeBack", false);
			}
			else//有外出登记时
			{
				UIUtil.EnableToolbarButtonByID(ToolbarOut, "btnAppliedOut", false);
				UIUtil.EnableToolbarButtonByID(ToolbarOut, "btnComeBack", true);

				Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton;
				theToolbarButton = UIUtil.GetToolbarButtonByID(ToolbarOut,"btnComeBack");
				// If the toolbar has no such button, the enable states set above stay and no
				// relabelling happens.
				if (theToolbarButton == null)
				{
					return;
				}

				// Any flag value other than the three handled leaves the button's current text and
				// image unchanged.
				switch (dtbRead.Rows[0]["批示标记"].ToString())
				{
					case "0"://表示刚申请,还没有被批示,所以可以撤消申请
						theToolbarButton.Text = "撤消申请";
						theToolbarButton.ImageUrl = "../../images/add_.png";
						break;
					case "1":	//已经批准,可以登记归来
						theToolbarButton.Text = "外出归来";
						theToolbarButton.ImageUrl = "../../images/addrow.png";
						break;
					case "2":   //已经销假结束，可以删除记录
						theToolbarButton.Text = "删除申请";
						theToolbarButton.ImageUrl = "../../images/delete.png";
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// 处理上班下班登记事宜
		/// </summary>
		private void DealWithDutyOperation()
		{
			ToolbarDuty.Visible = true;
			ToolbarOut.Visible = false;
			ToolbarLeave.Visible = false;
			ToolbarGoOnErrands.Visible = false;

			DBZenberia dbZenberia = new DBZenberia();
			// The empty 登记类型 and 规定时间 columns are filled below from the schedule, and 登记次序 is
			// overwritten with a display label. Records are those at or after the start of today,
			// in registration order.
			string strSQL="select 上下班登记次序 as 登记次序,登记类型='',上下班登记时间 as 登记时间,规定时间=''";
			strSQL+=" from 协同办公_上下班登记";
			strSQL+=" where 用户帐号='"+SqlText(Session["uid"].ToString())+"' and 上下班登记时间>='"+System.DateTime.Now.ToShortDateString()+"'";
			strSQL+=" order by 上下班登记次序 ASC";
			dbZenberia.ExecuteSelectCommand(strSQL,"协同办公_上下班登记");
			DataTable dtbRead=dbZenberia.theDataSet.Tables["协同办公_上下班登记"];

			// Schedule set '1' holds up to six required times in columns 0 to 5 and the matching
			// registration types in columns 6 to 11, so column i+6 is the type for time i.
			strSQL="select 上下班规定时间1,上下班规定时间2,上下班规定时间3,上下班规定时间4,上下班规定时间5,上下班规定时间6,";
			strSQL+="上下班登记类型1,上下班登记类型2,上下班登记类型3,上下班登记类型4,上下班登记类型5,上下班登记类型6";
			strSQL+=" from 协同办公_排班设置";
			strSQL+=" where 排班设置编号='1' ";
			dbZenberia.ExecuteSelectCommand(strSQL,"协同办公_上下班登记_排班设置");
			DataTable dtbSetting=dbZenberia.theDataSet.Tables["协同办公_上下班登记_排班设置"];
			
			int RowCount=dtbRead.Rows.Count;

			// RowNum becomes the count of leading non-null time columns. If columns 0 to 2 are set
			// and column 3 is null, it is 3; if column 0 is null, it is 0; if all six are set, it
			// is 6. Columns after the first null are ignored.
			for (int i =0 ;i<6;i++)
			{
				RowNum=i+1;
				if (dtbSetting.Rows[0][i]==System.DBNull.Value)
				{
					RowNum=i;
					break;
				}
			}

			// Only records within the scheduled count are labelled; any beyond RowNum keep their
			// raw values.
			for (int i = 0;(i<RowCount)&&(i<RowNum);i++)
			{
				dtbRead.Rows[i]["登记次序"]="第"+System.Convert.ToString(i+1)+"次登记";
				dtbRead.Rows[i]["登记类型"]=dtbSetting.Rows[0][i+6];//上下班
				dtbRead.Rows[i]["规定时间"]=dtbSetting.Rows[0][i].ToString();//规定时间
			}

			//若当前登记次数已达到上限，隐藏登记按钮
			if (RowCount>=RowNum )
			{
				UIUtil.EnableToolbarButtonByID(ToolbarDuty,"btnDutyRegister",false);
			}
			else
			{
				UIUtil.EnableToolbarButtonByID(ToolbarDuty,"btnDutyRegister",true);//显示登记按钮

				// Adds a row for the next expected registration. For example, with RowNum 4 and
				// two records today, row index 2 gets "第3次登记", its type from column 8, its
				// required time from column 2 and the time 1900-1-1.
				dtbRead.Rows.Add(dtbRead.NewRow());
				
				dtbRead.Rows[RowCount]["登记次序"]="第"+System.Convert.ToString(RowCount+1)+"次登记";
				dtbRead.Rows[RowCount]["登记类型"]=dtbSetting.Rows[0][RowCount+6];
				dtbRead.Rows[RowCount]["登记时间"]="1900-1-1";
				dtbRead.Rows[RowCount]["规定时间"]=dtbSetting.Rows[0][RowCount].ToString();//规定时间

				Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton;
				theToolbarButton = UIUtil.GetToolbarButtonByID(ToolbarDuty,"btnDutyRegister");
				if (theToolbarButton == null)
				{
					return;
				}

				// Type "1" labels the button for arriving; any other type, including an empty one,
				// labels it for leaving.
				if (dtbRead.Rows[RowCount]["登记类型"].ToString()=="1") //上班
				{
					theToolbarButton.Text="上班登记";
					theToolbarButton.ImageUrl="../../images/craftwork.png";
				}
				else //下班
				{
					theToolbarButton.Text="下班登记";
					theToolbarButton.ImageUrl="../../images/chalkitup.png";
				}
			}
		}

		/// <summary>
		/// 处理外出操作
		/// </summary>
		private void DealWithOutOperation()
		{
			ToolbarOut.Visible = true;
			ToolbarDuty.Visible = false;
			ToolbarLeave.Visible = false;
			ToolbarGoOnErrands.Visible = false;

			// Button states come from the database, so they are recomputed on every load while the
			// action is "out".
			InitToolbarOut();
		}

		/// <summary>
		/// 处理请假操作
		/// </summary>
		private void DealWithLeaveOperation()
		{
			ToolbarLeave.Visible = true;
			ToolbarDuty.Visible = false;
			ToolbarOut.Visible = false;
			ToolbarGoOnErrands.Visible = false;

			//如果是单击记录行
			if (Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				// Selection fields are separated by '①'. Element 0 is used as the record id by the
				// Event commands in Page_Load, and element 1 as the record's state below.
				ViewState["Selection"]=Request.QueryString["SelectionNumber"].ToString().Split('①');
				// The special value "{*null*}" clears the selection instead of storing the split
				// result.
				if (Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{//被限制的单击事件（双击事件的产物）
					ViewState["Selection"]=null;
				}
				// Points the top frame's form action at the bare page URL, so later submits don't
				// send SelectionNumber again; the selection then lives on only in ViewState.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].timecard_top.action=\"timecard_top.aspx\"");
			}

			Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton;
			theToolbarButton = UIUtil.GetToolbarButtonByID(ToolbarLeave,"btnLeaveDelete");
			if (theToolbarButton == null)
			{
				return;
			}

			//单击记录行处理开始
			if (ViewState["Selection"]!=null && ViewState["Selection"].ToString()!="") 
			{//有选择
				// State "0" or "2" turns the shared button into delete; any other state turns it
				// into a leave-end request, which stays disabled for state "3". For example,
				// selection "17①1" gives id 17 and an enabled 申请销假.
				if (((string[])ViewState["Selection"])[1]=="0" || ((string[])ViewState["Selection"])[1]=="2")
				{
					theToolbarButton.Text="删除";
					theToolbarButton.ImageUrl="../../images/delete.png";
				}
				else
				{
					theToolbarButton.Text="申请销假";
					theToolbarButton.ImageUrl="../../images/craftwork.png";
				}					
				if(theToolbarButton.Text=="删除")
				{
					UIUtil.EnableToolbarButton(ToolbarLeave,"删除",true);
				}
				else
				{
					if(((string[])ViewState["Selection"])[1]=="3")
					{
						UIUtil.EnableToolbarButton(ToolbarLeave,"申请销假",false);
					}
					else
					{
						UIUtil.EnableToolbarButton(ToolbarLeave,"申请销假",true);
					}
				}
			}
			else//有选择改为没选择
			{
				// With no selection, the button is disabled under whichever label it last carried,
				// passing that label to UIUtil.EnableToolbarButton.
				if(theToolbarButton.Text=="申请销假")
				{
					UIUtil.EnableToolbarButton(ToolbarLeave,"申请销假",false);
				}
				else
				{
					UIUtil.EnableToolbarButton(ToolbarLeave,"删除",false);
				}
			}
			//单击记录行处理结束
		}

		/// <summary>
		/// 处理出差操作
		/// </summary>
		private void DealWithGoOnErrandsOperation()
		{
			ToolbarGoOnErrands.Visible = true;
			ToolbarLeave.Visible = false;
			ToolbarDuty.Visible = false;
			ToolbarOut.Visible = false;

			//如果是单击记录行
			if (Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				ViewState["Selection"]=Request.QueryString["SelectionNumber"].ToString().Split('①');
				if (Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{//被限制的单击事件（双击事件的产物）
					ViewState["Selection"]=null;
				}
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].timecard_top.action=\"timecard_top.aspx\"");
			}

			//单击记录行处理开始	
			if (ViewState["Selection"]!=null && ViewState["Selection"].ToString()!="") 
			{//有选择
				// Returning from a trip needs a selected record, since Page_Load reads its id from
				// ViewState["Selection"].
				UIUtil.EnableToolbarButton(ToolbarGoOnErrands,"归来",true);
			}
			else//有选择改为没选择
			{
				UIUtil.EnableToolbarButton(ToolbarGoOnErrands,"归来",false);
			}
			//单击记录行处理结束
		}

		/// <summary>
		/// 处理考勤查询操作
		/// </summary>
		private void DealWithDutyQueryOperation()
		{
			ToolbarDutyQuery.Visible = true;
			ToolbarDuty.Visible = false;
			ToolbarOut.Visible = false;
			ToolbarLeave.Visible = false;
			ToolbarGoOnErrands.Visible = false;
		}

		/// <summary>
		/// 上下班登记
		/// </summary>
		private void DutyRegister()
		{
			DBZenberia dbZenberia = new DBZenberia();
			string strSQL="select 上下班登记次序,上下班登记时间 ";
			strSQL+=" from 协同办公_上下班登记";
			strSQL+=" where 用户帐号='"+SqlText(Session["uid"].ToString())+"' and 上下班登记时间>='"+System.DateTime.Now.ToShortDateString()+"'";
			strSQL+=" order by 上下班登记次序 ASC";
			dbZenberia.ExecuteSelectCommand(strSQL,"协同办公_上下班登记");
			DataTable dtbRead=dbZenberia.theDataSet.Tables["协同办公_上下班登记"];

			// Counts today's records again at click time and inserts only while below RowNum,
			// using count+1 as the sequence. With 2 records and RowNum 4, it writes sequence 3
			// with the current time. RowNum holds the value DealWithDutyOperation set earlier in
			// this request, because Page_Load runs before the click handler.
			if (dtbRead.Rows.Count<RowNum)
			{
				strSQL=string.Format("insert into 协同办公_上下班登记(用户帐号,上下班登记次序,上下班登记时间) values('{0}','{1}','{2}')",SqlText(Session["uid"].ToString()),System.Convert.ToString(dtbRead.Rows.Count+1),System.DateTime.Now);
				
				try
				{
					dbZenberia.ExecuteInsertCommand(strSQL);
				}
				catch(System.Exception Err)
				{
					// The failure is only reported through an alert; the method then ends.
					JSUtil.Alert(this,"插入上下班登记记录出错，出错原因为："+Err.Message.ToString());
					return;
				}
			}
		}

		/// <summary>
		/// 删除请假记录
		/// </summary>
		/// <param name="strID">请假ID</param>
		private void DeleteLeaveRecord(string strID)
		{
			DBZenberia dbZenberia = new DBZenberia();
			// Both the id and the session user must match, so a record of another user is not
			// deleted.
			string strSQL=String.Format("Delete from 协同办公_考勤登记 where 顺序编号='{0}' and 用户帐号='{1}'",SqlText(strID),SqlText(Session["uid"].ToString()));
			
			try
			{
				dbZenberia.ExecuteDeleteCommand(strSQL);
			}
			catch(System.Exception Err)
			{
				JSUtil.Alert(this,"删除请假记录出错，出错原因为："+Err.Message.ToString());
				return;
			}
		}

		/// <summary>
		/// 申请销假操作
		/// </summary>
		/// <param name="strID">请假ID</param>
		private void AppliedLeaveEnd(string strID)
		{
			DBZenberia dbZenberia = new DBZenberia();
			// Sets state '2' on the user's record. The notice below is only attempted if this
			// statement does not throw.
			string strSQL=String.Format("update 协同办公_考勤登记 set 状态='2' where 顺序编号='{0}' and 用户帐号='{1}'",SqlText(strID),SqlText(Session["uid"].ToString()));
			
			try
			{
				dbZenberia.ExecuteDeleteCommand(strSQL);
			}
			catch(System.Exception Err)
			{
				JSUtil.Alert(this,"修改请假记录出错，出错原因为："+Err.Message.ToString());
				return;
			}
			//通过短信提示请示领导进行批示
			string[] strInfo=new string[2];
			//得到请示帐号
			strSQL=String.Format("select 请示领导帐号 from 协同办公_考勤登记 where 协同办公_考勤登记.顺序编号='{0}' and 协同办公_考勤登记.用户帐号='{1}'",SqlText(strID),SqlText(Session["uid"].ToString()));
			// Re-reads the record to find the approver's account; if no row comes back, the method
			// ends without sending a message.
			dbZenberia.ExecuteSelectCommand(strSQL,"协同办公_考勤登记");
			DataTable dtbLeave=dbZenberia.theDataSet.Tables["协同办公_考勤登记"];	
			if (dtbLeave.Rows.Count<1)
			{
				return;
			}
			strInfo[0]=dtbLeave.Rows[0]["请示领导帐号"].ToString();

			//得到本人名称
			strSQL=String.Format("select  员工姓名  from  基础信息_员工编号 where 用户帐号='{0}'",SqlText(Session["uid"].ToString()));
			dbZenberia.ExecuteSelectCommand(strSQL,"基础信息_员工编号");
			DataTable dtbSender=dbZenberia.theDataSet.Tables["基础信息_员工编号"];
			strInfo[1]=dtbSender.Rows[0]["员工姓名"].ToString()+"提交销假申请，请批示！";

			//保存短信
			dtbLeave.Clear();
			// Stores a message of type '3' from the user to the approver, with the text built
			// above and the current time.
			strSQL=String.Format("insert into 协同办公_短信息表(发送者,接受者,短信类型,短信内容,发送时间) values ('{0}','{1}','3','{2}','{3}')",SqlText(Session["uid"].ToString()),SqlText(strInfo[0]),SqlText(strInfo[1]),System.DateTime.Now);
			try
			{
				dbZenberia.ExecuteInsertCommand(strSQL);
			}
			catch(System.Exception Err)
			{
				JSUtil.Alert(this,"保存协同办公_短信息表记录出错，出错原因为："+Err.Message.ToString());
				return;
			}
		}

		/// <summary>
		/// 出差归来操作
		/// </summary>
		/// <param name="strID"></param>
		private void BackGoOnErrands(string strID)
		{
			DBZenberia dbZenberia = new DBZenberia();
			// Applies the same state '2' update as AppliedLeaveEnd, here to the selected trip
			// record.
			string strSQL=String.Format("update 协同办公_考勤登记 set 状态='2' where 顺序编号='{0}' and 用户帐号='{1}'",SqlText(strID),SqlText(Session["uid"].ToString()));
			
			try
			{
				dbZenberia.ExecuteDeleteCommand(strSQL);
			}
			catch(System.Exception Err)
			{
				JSUtil.Alert(this,"修改出差记录出错，出错原因为："+Err.Message.ToString());
				return;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			#region 判断该用户是否登录
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Response.End stops the request; the return keeps the rest of Page_Load from
				// running.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			#endregion

			#region 保存传递下来的参数
			// An "Event" in the query string, as sent by the leave-delete confirmation, is copied
			// into Session so the switch below picks it up. Resetting the form action keeps it
			// from being sent again.
			if(Request.QueryString["Event"]!=null)
			{
				Session["Event"]=Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].timecard_top.action=\"timecard_top.aspx\"");
			}
			#endregion

			#region 处理按钮事件
			// A command stays in Session until replaced. The first three cases replace theirs with
			// "ShowAll" and submit the matching main-frame form; Search and Filter leave theirs
			// set.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "LeaveDelete":	//删除请假记录
						// The record id is element 0 of the selection stored in ViewState by an
						// earlier DealWithLeaveOperation.
						DeleteLeaveRecord(((string[])ViewState["Selection"])[0]);//执行到这里表示现在是在ToolBarLeave按钮上打开窗口的
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_main_leave");
						break;
					case "AppliedLeaveEnd":	//申请销假
						AppliedLeaveEnd(((string[])ViewState["Selection"])[0]);
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_main_leave");
						break;
					case "BackGoOnErrands":
						BackGoOnErrands(((string[])ViewState["Selection"])[0]);
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_main_GoOnErrands");
						break;
					case "Search":	//搜索
					{
						Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton;
						theToolbarButton = UIUtil.GetToolbarButtonByID(ToolbarDutyQuery,"btnDutyQuerySearch");
						if (theToolbarButton == null)
							break;
						// After a search, the button is relabelled "全部";
						// ToolbarDutyQuery_ButtonClick then treats the next click as "show all"
						// instead of opening the dialog.
						theToolbarButton.Text="全部";
						theToolbarButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_main_DutyQuery");
					}
						break;
					case "Filter":	//筛选
					{
						Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton;
						theToolbarButton = UIUtil.GetToolbarButtonByID(ToolbarDutyQuery,"btnDutyQueryFilter");
						if (theToolbarButton != null)
						{
							theToolbarButton.Text="全部";
							theToolbarButton.ImageUrl="../../images/all.png";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_main_DutyQuery");
						}
					}
						break;
				}
			}
			#endregion

			#region 保存传递下来的参数
			// This runs after the Event switch, so a command acts before the toolbar is rebuilt
			// for the menu action.
			if(Request.QueryString["action"]!=null && Request.QueryString["action"].ToString()!="")
			{
				ViewState["action"]=Request.QueryString["action"].ToString();
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].timecard_top.action=\"timecard_top.aspx\"");
			}
			#endregion

			#region 根据菜单执行相应的操作
			// Kept in ViewState, the action survives postbacks from toolbar clicks that carry no
			// query string.
			if (ViewState["action"] != null && ViewState["action"].ToString()!="")
			{
				switch (ViewState["action"].ToString())
				{
					case "duty":
						DealWithDutyOperation();
						break;
					case "out":
						DealWithOutOperation();
						break;
					case "leave":
						DealWithLeaveOperation();
						break;
					case "GoOnErrands":
						DealWithGoOnErrandsOperation();
						break;
					case "DutyQuery":
						DealWithDutyQueryOperation();
						break;
					default :
						break;
				}
			}
			#endregion
		}

		#region Web 窗体设计器生成的代码

		/// <summary>
		/// InitializeComponent attaches the toolbar and Load handlers before base.OnInit runs.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ToolbarDuty.ButtonClick += new System.EventHandler(this.ToolbarDuty_ButtonClick);
			this.ToolbarOut.ButtonClick += new System.EventHandler(this.ToolbarOut_ButtonClick);
			this.ToolbarLeave.ButtonClick += new System.EventHandler(this.ToolbarLeave_ButtonClick);
			this.ToolbarGoOnErrands.ButtonClick += new System.EventHandler(this.ToolbarGoOnErrands_ButtonClick);
			this.ToolbarDutyQuery.ButtonClick += new System.EventHandler(this.ToolbarDutyQuery_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 变量
		/// <summary>
		/// Set by DealWithDutyOperation to the number of scheduled registrations. Each request gets
		/// a new page instance starting at 1, so DutyRegister relies on DealWithDutyOperation
		/// having run earlier in the same request.
		/// </summary>
		private int RowNum=1;//排班设置最多登记次数
		#endregion

		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		private static string SqlText(string strValue)
		{
			// Doubles each single quote so the value can sit inside a quoted SQL literal: it's
			// becomes it''s. A null value is returned as null.
			return strValue==null ? null : strValue.Replace("'","''");
		}

		#region 上班下班按钮
		private void ToolbarDuty_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, which has the form
			// "ToolbarButton - " followed by the button id.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnDutyRegister")
			{
				// Inserts the record, rebuilds the toolbar so the button reflects the new count,
				// then reloads the main frame's duty page.
				DutyRegister();
				this.DealWithDutyOperation();
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"timecard_main_duty.aspx\"");
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				//若为安装版，有本地帮助文件，则调用本地帮助页
				if(System.IO.File.Exists(Server.MapPath("\\brametra")+ "\\help\\Office\\assistant\\timecard.htm"))
				{
					//打开新窗口
					JSUtil.OpenIEWindowRight(this,"../../help/Office/assistant/timecard.htm",250);
				}
					//未安装版，需要查询数据库
				else if (DBUtil.IsHelpExists("Office/assistant/timecard.aspx"))
				{ 
					//打开新窗口
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Office/assistant/timecard.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}


			}
		}
		#endregion

		#region 外出按钮
		private void ToolbarOut_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnOutExit")
			{
				JSUtil.CloseWindow(this);
			}

			#region 申请外出按钮事件
			else if (sender.ToString()=="ToolbarButton - btnAppliedOut")
			{
				// Stores the command under "Event", then submits the main frame's out form so that
				// page receives it.
				this.Session.Add("Event","AppliedOut");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_main_out");
			}
			#endregion
			#region 返回按钮事件
			else if (sender.ToString()=="ToolbarButton - btnComeBack")
				{
					this.Session.Add("Event","ComeBack");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_main_out");
				}
			#endregion
		}
		#endregion

		#region 出差按钮
		private void ToolbarGoOnErrands_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExitGoOnErrands")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			#region 添加出差记录按钮事件
			else if (sender.ToString() == "ToolbarButton - btnAddGoOnErrands")
			{
				//执行到这里表示现在是在ToolBarGoOnErrands按钮上打开窗口的
				JSUtil.OpenDialog(this,"timecard_GoOnErrands_add_dialog.htm",380,240,"parent.frames[\"frame_main\"].timecard_main_GoOnErrands");
			}
			#endregion

			#region 查询出差记录按钮事件
			else if (sender.ToString() == "ToolbarButton - btnQueryGoOnErrands")
			{
				//执行到这里表示现在是在ToolBarGoOnErrands按钮上打开窗口的
				JSUtil.OpenDialog(this,"timecard_GoOnErrands_Query_dialog.htm",480,540);
			}
			#endregion

			#region 出差归来按钮事件
			else if (sender.ToString() == "ToolbarButton - btnBackGoOnErrands")
			{
				this.Session.Add("Event","BackGoOnErrands");
				// Submits this frame's own form so Page_Load runs "BackGoOnErrands" on the
				// selected record.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].timecard_top");
			}
			#endregion
		}
		#endregion

		#region 请假按钮
		private void ToolbarLeave_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnLeaveExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			#region 添加请假记录按钮事件
			else if (sender.ToString() == "ToolbarButton - btnLeaveAdd")
			{
				//执行到这里表示现在是在ToolBarLeave按钮上打开窗口的
				JSUtil.OpenDialog(this, "timecard_leave_add_dialog.htm",400,360,"parent.frames[\"frame_main\"].timecard_main_leave");
			}
			#endregion

			#region 删除/申请销假按钮事件
			else if (sender.ToString() == "ToolbarButton - btnLeaveDelete")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton;
				theToolbarButton = UIUtil.GetToolbarButtonByID(ToolbarLeave,"btnLeaveDelete");
				if (theToolbarButton == null)
				{
					return;
				}
				// The label set in DealWithLeaveOperation decides the action. Delete goes through
				// a confirmation that reloads this frame with Event=LeaveDelete; a leave-end
				// request is stored in Session and this frame is submitted.
				if(theToolbarButton.Text=="删除")
				{
						JSUtil.Confirm(this,"你确定删除此条请假记录吗？","parent.frames[\"frame_top\"].timecard_top","timecard_top.aspx?Event=LeaveDelete");
				}
				else if(theToolbarButton.Text=="申请销假")
				{
					Session["Event"]="AppliedLeaveEnd";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].timecard_top");
				}
			}
			#endregion

			#region 查询请假记录按钮事件
			else if (sender.ToString() == "ToolbarButton - btnLeaveQuery")
			{
				//执行到这里表示现在是在ToolBarLeave按钮上打开窗口的
				JSUtil.OpenDialog(this,"timecard_leave_Query_dialog.htm",480,540);
			}
			#endregion

		}
		#endregion

		#region 考勤查询按钮
		private void ToolbarDutyQuery_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnDutyQueryExit")
			{
				JSUtil.CloseWindow(this);
			}

			#region 搜索按钮事件
			else if (sender.ToString() == "ToolbarButton - btnDutyQuerySearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton;
				theToolbarButton = UIUtil.GetToolbarButtonByID(ToolbarDutyQuery,"btnDutyQuerySearch");
				// The label "搜索" opens the search dialog. Any other label, such as the "全部" set
				// after a search, restores the button and asks the main frame for all records via
				// "ShowAll".
				if (theToolbarButton.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../Quality/Purchasetask/stock_choose_search_dialog.aspx",240,180,"timecard_top");
				}
				else
				{
					theToolbarButton.Text="搜索";
					theToolbarButton.ImageUrl="../../images/search.png";
					this.Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_main_DutyQuery");
				}
			}
			#endregion

			#region 筛选按钮事件
			else if (sender.ToString() == "ToolbarButton - btnDutyQueryFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton;
				theToolbarButton = UIUtil.GetToolbarButtonByID(ToolbarDutyQuery,"btnDutyQueryFilter");
				if (theToolbarButton == null)
				{
					return;
				}
				// Works as the same two-state toggle as the search button, switching between
				// opening the dialog and "全部".
				if(theToolbarButton.Text=="筛选")
				{
					// The filter dialog receives two field names and the table name through
					// Session["strContext"].
					string[] strTable = new string[3];
					strTable[0] = "上下班登记时间";//以哪个字段进行查询
					strTable[1] = "上下班登记时间";
					strTable[2] = "协同办公_上下班登记 ";
					this.Session["strContext"] = strTable;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"timecard_top");
				}
				else
				{
					theToolbarButton.Text="筛选";
					theToolbarButton.ImageUrl="../../images/filter.png";
					this.Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].timecard_main_DutyQuery");
				}
			}
			#endregion
		}
		#endregion

	}
}
