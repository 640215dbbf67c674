/*
 * Drives the middle form of a three-frame follow-up editor: it shows one quote's header and checks
 * that quote's next and current follow-up dates. The other frames talk to it through one-shot
 * Session flags (strAdd, strSave, ChooseDateTime, ChooseDateTime1, strQuoteIDMain). Page_Load
 * checks them in a fixed order, removes the one it finds and returns, so a request acts on at most
 * one of them. On arrival the quote number moves from Session into ViewState, and the queries
 * keyed on the quote read it from there, so ShowAll must have run before InspectData,
 * UpdateUrgeDate or DeleteUrgeDate. All four data methods share sqlConnection1 and close it before
 * returning on their normal paths.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.SalesOrder.Price
{
	public class edit_urgedata_main : Page
	{
		#region 页面三级空间
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;

		protected System.Web.UI.WebControls.TextBox txtQuoteID;
		protected System.Web.UI.WebControls.TextBox txtQuoteDate;
		protected System.Web.UI.WebControls.TextBox txtNextUrgeDate;
		protected System.Web.UI.WebControls.TextBox txtCurrentUrgeDate;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtSaleMan;
		/// <summary>
		/// Checked means keep following up; Save with it cleared asks to drop the quote's follow-up
		/// date instead.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		#endregion

		#region DATA MANIPULATION
		/// <summary>
		/// Looks up a display name for an ID. strFlag picks the table and column, and only the four
		/// values tested below set a query. Returns the trimmed first column of the first row, or
		/// null when no row matches.
		/// </summary>
		private string GetNameByID( string strID, string strFlag)
		{
			string nameID = null;

			SqlDataReader reader;
			SqlCommand Command = new SqlCommand();
			Command.Connection = sqlConnection1;
			// Close does nothing on a closed connection, while Open on an open one throws, so
			// closing first lets Open succeed whatever state an earlier call left.
			sqlConnection1.Close();
			sqlConnection1.Open();

			if (strFlag == "ClientID")
			{
				Command.CommandText = "select 客户简称   from  基础信息_客户档案  where  客户编号=@ID";
			}
			else if  (strFlag == "DeptID")
			{			
				Command.CommandText = "select 部门名称   from  基础信息_部门编号  where  部门编号=@ID";
			}
			else if  (strFlag == "SaleMan")
			{			
				Command.CommandText = "select 员工姓名   from  基础信息_员工编号  where  员工编号=@ID";
			}
			else  if (strFlag == "MakeList")
			{
				Command.CommandText = "select  员工姓名  from  系统数据_单据用户   where  用户帐号=@ID";
			}
			Command.Parameters.Add(new SqlParameter("@ID", strID));
			reader = Command.ExecuteReader();
			if (reader.Read())
			{
				nameID = reader[0].ToString().Trim();
			}
			reader.Close();
			sqlConnection1.Close();
			return nameID;
		}

		/// <summary>
		/// Fills the header boxes for the quote held in ViewState["strQuoteIDMain"] and records the
		/// stored next follow-up date for InspectData to compare against.
		/// </summary>
		private void ShowAll()
		{
			DataSet dateSet = new DataSet();
			SqlCommand cmd = new SqlCommand();
			SqlDataAdapter myCommand = new SqlDataAdapter();
			myCommand.SelectCommand = cmd;
			cmd.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();

            string[] strFields = new string[4];
			strFields[0] = "DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期";
			// When 跟催日期 is NULL, as DeleteUrgeDate leaves it, the concatenation yields NULL under
			// SQL Server's default setting. ToString on that DBNull cell then gives an empty
			// string, which InspectData tests for.
			strFields[1] = "DATENAME(yyyy, 跟催日期) + '-' + DATENAME(mm, 跟催日期) + '-' + DATENAME(day, 跟催日期)  AS  跟催日期";
			strFields[2] = "客户编号";
			strFields[3] = "销售员";

            // The loop appends the remaining fields with commas; GetUpperBound(0) is 3, so i runs
            // 1..3 and the list reads f0,f1,f2,f3.
            cmd.CommandText = "select  " + strFields[0];
            for (int i=1;i<=strFields.GetUpperBound(0);i ++)
            {
                cmd.CommandText = cmd.CommandText + "," + strFields[i];
            }
			cmd.CommandText += " from  销售订单_报价主表   where  报价单号=@QuoteID";
			cmd.Parameters.Add(new SqlParameter("@QuoteID", this.ViewState["strQuoteIDMain"].ToString()));
			myCommand.Fill(dateSet);
			sqlConnection1.Close();
			DataTable dt = dateSet.Tables[0];
			if ( (dt != null) &&(dt.Rows.Count != 0))
			{
				txtQuoteDate.Text = dt.Rows[0][0].ToString().Trim();

				txtNextUrgeDate.Text = dt.Rows[0][1].ToString().Trim();
				// Kept so InspectData can tell whether the user changed the date; ViewState.Add
				// overwrites any earlier value for the key.
				this.ViewState.Add("strNextUrgeDate",dt.Rows[0][1].ToString().Trim());
				if ( dt.Rows[0][2].ToString().Trim() != "")
				{
					// Shown as ID, space, dot, name. If GetNameByID finds no row it returns null,
					// which string concatenation treats as empty, so an ID of C01 shows as "C01
					// .".
					txtClientID.Text = dt.Rows[0][2].ToString().Trim() + " ." +GetNameByID(dt.Rows[0][2].ToString().Trim(), "ClientID");
				}
				if ( dt.Rows[0][3].ToString().Trim() != "")
				{
					txtSaleMan.Text = dt.Rows[0][3].ToString().Trim() + " ." +GetNameByID(dt.Rows[0][3].ToString().Trim(), "SaleMan");
				}
			}
			// Set outside the row check, so the quote number shows even when no header row
			// matched.
			txtQuoteID.Text = this.ViewState["strQuoteIDMain"].ToString();
			// The current follow-up date defaults to today in the server's short date format.
			string strToday = System.DateTime.Today.ToShortDateString();
			txtCurrentUrgeDate.Text = strToday;
		}
		#endregion

		#region 数据检验
		/// <summary>
		/// Reports whether Convert.ToDateTime accepts the text under the current culture. Any
		/// exception counts as invalid, and an empty string fails too.
		/// </summary>
		private bool InsDate(string strDate)
		{
			try
			{
				System.Convert.ToDateTime( strDate);
			}
			catch
			{
				return false;
			}
			return true;
		}
		#endregion

		#region 删除跟催日期(送销售部当日的跟催日期为空！)
		/// <summary>
		/// Clears 跟催日期 on the quote, then writes a log entry with code 407 against the quote's 自动编号
		/// value. Returns -1 after alerting on a failed update, otherwise 0.
		/// </summary>
		private int DeleteUrgeDate()
		{
			SqlCommand Command = new SqlCommand();
			Command.Connection = sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();
			Command.CommandText = "update   销售订单_报价主表   set  跟催日期=null   where  报价单号=@QuoteID";
			Command.Parameters.Add(new SqlParameter("@QuoteID", this.ViewState["strQuoteIDMain"].ToString()));
			try
			{
				Command.ExecuteNonQuery();
			}
			catch(Exception ee)
			{
				JSUtil.Alert(this, "修改报价单出错！"+ee.Message);
				sqlConnection1.Close();
				return -1;
			}// end of try-catch
			// Reuses the same command and its @QuoteID parameter, so the lookup targets the row
			// just updated; Session["uid"] must still be set for the log call.
			Command.CommandText = " select  自动编号  from  销售订单_报价主表   where  报价单号=@QuoteID";
			SqlDataReader dr = Command.ExecuteReader();
			if (dr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,407, dr[0].ToString(), "报价单修改成功！");
			}
			dr.Close();
			sqlConnection1.Close();
			return 0;
		}
		#endregion

		#region 检验输入数据（只用于增加跟催记录模式）
		/// <summary>
		/// Validates both dates and decides whether a new next date must be written. Returns -1
		/// after alerting and focusing the bad box, or 0 when everything passes. Needs
		/// strNextUrgeDate from ShowAll in ViewState.
		/// </summary>
		private int InspectData()
		{
			if ( txtNextUrgeDate.Text.ToString().Trim() != "")
			{
				if (InsDate(txtNextUrgeDate.Text.ToString().Trim()) == false)
				{
					JSUtil.Alert( this, "您输入的下次跟催日期有误！");
					JSUtil.ExecuteStartup(this, "window.document.all.txtNextUrgeDate.focus();" );
					return -1;
				}
				System.DateTime dtmToday = System.DateTime.Today;
				System.DateTime dtmNextUrgeDate = System.Convert.ToDateTime( txtNextUrgeDate.Text.ToString().Trim());
				if (dtmNextUrgeDate < dtmToday)
				{
					JSUtil.Alert( this, "下次跟催日期不能小于系统当前日期！");
					JSUtil.ExecuteStartup(this, "window.document.all.txtNextUrgeDate.focus();" );
					return -1;
				}
				string strTemp = this.ViewState["strNextUrgeDate"].ToString();
				// The dates are compared as DateTime values rather than as text, so the same day
				// typed in another format queues no update. Only a changed or newly set date
				// leaves strNewUrgeDate for the Save branch.
				if ( strTemp == "" || System.Convert.ToDateTime( strTemp) != System.Convert.ToDateTime( txtNextUrgeDate.Text.ToString().Trim()))
				{
					this.ViewState.Add("strNewUrgeDate", txtNextUrgeDate.Text.ToString().Trim());
				}
				else
				{
					this.ViewState.Remove("strNewUrgeDate");
				}
			}
			else
			{
				// An empty box means no new next date, so any date queued by an earlier postback
				// is dropped.
				if (this.ViewState["strNewUrgeDate"] != null)
				{
					this.ViewState.Remove("strNewUrgeDate");
				}
			}

			if (txtCurrentUrgeDate.Text.Trim() == "")
			{
				JSUtil.Alert( this, " 本次跟催记录日期不能为空！");
				JSUtil.ExecuteStartup(this, "window.document.all.txtCurrentUrgeDate.focus();" );
				return -1;
			}
			if (InsDate( txtCurrentUrgeDate.Text.ToString().Trim()) == false)
			{
				JSUtil.Alert( this, "您输入的本次跟催日期有误！");
				JSUtil.ExecuteStartup(this, "window.document.all.txtCurrentUrgeDate.focus();" );
				return -1;
			}
			// A date earlier than today is rejected; today itself passes because the comparison is
			// strict.
			System.DateTime dtmToday1 = System.DateTime.Today;
			if ( System.Convert.ToDateTime(txtCurrentUrgeDate.Text.ToString().Trim()) < dtmToday1)
			{
				JSUtil.Alert( this, " 增加跟催说明的跟催记录日期不能小于系统当前日期！");
				JSUtil.ExecuteStartup(this, "window.document.all.txtCurrentUrgeDate.focus();" );
				return -1;
			}
			return 0;
		}
		#endregion

		#region  修改跟催日期（只送销售部当日的跟催日期为空）
		/// <summary>
		/// Writes strNewUrgeDate into 跟催日期 for strQuoteID, passing the text as a parameter for the
		/// database to convert, then logs the same way DeleteUrgeDate does. Returns -1 after an
		/// alert on failure, otherwise 0.
		/// </summary>
		private int UpdateUrgeDate( string strNewUrgeDate, string strQuoteID)
		{
			SqlCommand Command = new SqlCommand();
			Command.Connection = sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();
			Command.CommandText = "update  销售订单_报价主表  set  跟催日期=@NewUrgeDate   where  报价单号=@QuoteID";
			Command.Parameters.Add(new SqlParameter("@NewUrgeDate", strNewUrgeDate));
			Command.Parameters.Add(new SqlParameter("@QuoteID", strQuoteID));
			try
			{
				Command.ExecuteNonQuery();
			}
			catch(Exception ee)
			{
				JSUtil.Alert(this, "修改报价单出错！"+ee.Message);
				sqlConnection1.Close();
				return -1;
			}// end of try-catch
            
			Command.CommandText = " select  自动编号  from  销售订单_报价主表   where  报价单号=@QuoteID";
			SqlDataReader dr = Command.ExecuteReader();
			if (dr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,407, dr[0].ToString(), "报价单修改成功！");
			}
			dr.Close();
			sqlConnection1.Close();
			
			return 0;
		}
		#endregion
		

		#region 页面设计的各个控件及其处理代码
		#region 用户事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region Session==null
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{				
				// Users without a uid in Session are sent to the login page before any flag is
				// read.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			#endregion
			#region 不是PostBack
			if(!IsPostBack)
			{
				// Control attributes are kept in view state, so the client-side handlers need
				// adding only on the first load.
				txtNextUrgeDate.Attributes.Add("Ondblclick", "dblClick()");
				txtCurrentUrgeDate.Attributes.Add("Ondblclick", "dblClick1()");
				txtCurrentUrgeDate.Attributes.Add("Onblur", "Blur()");
				txtCurrentUrgeDate.Attributes.Add("onkeydown", "txt_Onclick(this)");
			}
			#endregion
			#region 送删除跟催日期模式
			// The Save branch hands JSUtil.Confirm a URL for this frame carrying
			// ?DeleteUrgeDate=Yes. The flag passes through ViewState and is handled just below in
			// the same request, and the script resets the form action so later postbacks drop the
			// query string.
			if (Request.QueryString["DeleteUrgeDate"]!=null)
			{
				this.ViewState.Add("DeleteUrgeDate","yes");
				JSUtil.ExecuteStartup(this, "edit_urgedata_main.action=\"edit_urgedata_main.aspx\"");
			}
			if (this.ViewState["DeleteUrgeDate"]!= null)
			{
				this.ViewState.Remove("DeleteUrgeDate");
				// On success it sets two Session flags and closes the parent window. On failure
				// the alert has been shown and processing continues below.
				if( DeleteUrgeDate() !=-1)
				{
					Session.Add("EnableToolbar_DeleteUrgeDate", "yes");
					Session.Add( "Event", "ShowAll");
					JSUtil.CloseParent(this);
					return;
				}
			}
			#endregion

			#region 引用ChooseDateTime
			// Dates picked in the calendar come back through Session; each key is removed so its
			// value is applied once.
			if( Session["ChooseDateTime"] != null)//使用WebUserControls里的日历控件进行日期选择(txtNextUrgeDate模式！)
			{
				txtNextUrgeDate.Text = Session["ChooseDateTime"].ToString();
				Session.Remove("ChooseDateTime");
				JSUtil.ExecuteStartup(this, "window.document.all.txtNextUrgeDate.focus();" );
				return;
			}
			if( Session["ChooseDateTime1"] != null)//使用WebUserControls里的日历控件进行日期选择(txtCurrentUrgeDate模式！)
			{
				txtCurrentUrgeDate.Text = Session["ChooseDateTime1"].ToString();
				Session.Remove("ChooseDateTime1");
				// The picked current date is also stored as strCurrentUrgeDate for the frame_below
				// form, which is submitted right away.
				Session.Add("strCurrentUrgeDate",txtCurrentUrgeDate.Text.ToString().Trim());
				JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].edit_urgedata_below");
				return;
			}
			#endregion
			#region 引用报价单号:将它作为模块级变量，恒定传入！
			if( Session["strQuoteIDMain"]!= null )
			{
				// Moving the quote number into ViewState keeps it on this page's later postbacks
				// after the Session entry is consumed.
				this.ViewState.Add("strQuoteIDMain",Session["strQuoteIDMain"].ToString());
				Session.Remove("strQuoteIDMain");
				ShowAll();
				return;
			}
			#endregion

			#region 增加
			// Set by the top toolbar's Add button before it submits this form.
			if( Session["strAdd"]!= null )
			{
				Session.Remove("strAdd");
				if (InspectData() !=-1)
				{
					// On valid input, btnSaveToTrue makes the top frame enable its Save button,
					// and strAddRow goes to frame_below; both forms are submitted.
					Session.Add("btnSaveToTrue","yes");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].edit_urgedata_top");//控制工具栏的按钮使回到编辑状态

					Session.Add("strAddRow","yes");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].edit_urgedata_below");//添加按钮将txtCurrentUrgeDate的值传入
				}
				return;
			}
			#endregion

			#region 保存
			if( Session["strSave"]!= null )
			{
				Session.Remove("strSave");
				// An unchecked box means stop following up. The user is asked to confirm, and the
				// confirmed URL re-enters the delete branch at the top of Page_Load.
				if( this.CheckBox1.Checked == false)//不跟催（送删除该跟催记录模式）
				{
					JSUtil.Confirm( this, "您确定此报价单不再跟催吗?",
						"parent.frames[\"frame_main\"].edit_urgedata_main","edit_urgedata_main.aspx?DeleteUrgeDate=Yes");
				}
				else//修改下次日期
				{
					if (InspectData() !=-1)
					{
						// UpdateUrgeDate runs only when InspectData queued a changed date. The
						// queued value is then removed so a repeated Save does not write it again.
						if(( this.ViewState["strNewUrgeDate"] != null)&& (this.ViewState["strQuoteIDMain"] != null))
						{
							UpdateUrgeDate( this.ViewState["strNewUrgeDate"].ToString(), this.ViewState["strQuoteIDMain"].ToString());
							this.ViewState.Remove("strNewUrgeDate");
						}
						Session.Add("strSaveRow","yes");
						Session.Add("strCurrentUrgeDateBySave", txtCurrentUrgeDate.Text.ToString().Trim());
						JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].edit_urgedata_below");//添加按钮将txtCurrentUrgeDate的值传入
					}
				}
				return;
			}
			#endregion

			#region 共用部分放在最后


			// Reached on a postback carrying none of the Session flags above. The dates are
			// checked again without InspectData's not-before-today rules, and the current date is
			// passed to frame_below.
			if((txtNextUrgeDate.Text.ToString().Trim()!="" )&&(InsDate(txtNextUrgeDate.Text.ToString().Trim())==false))
			{
				JSUtil.Alert( this, "您输入的下次跟催日期有误！");
				JSUtil.ExecuteStartup(this, "window.document.all.txtNextUrgeDate.focus();" );
				return;
			}

			if( txtCurrentUrgeDate.Text.ToString().Trim()=="")
			{
				JSUtil.Alert( this, " 本次跟催记录日期不能为空！");
				JSUtil.ExecuteStartup(this, "window.document.all.txtCurrentUrgeDate.focus();" );
				return;
			}

			if(InsDate(  txtCurrentUrgeDate.Text.ToString().Trim())==false)
			{
				JSUtil.Alert( this, "您输入的本次跟催日期有误！");
				JSUtil.ExecuteStartup(this, "window.document.all.txtCurrentUrgeDate.focus();" );
				return;
			}

			Session.Add("strCurrentUrgeDate", txtCurrentUrgeDate.Text.ToString().Trim());
			JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].edit_urgedata_below");
			#endregion
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// One connection per page instance, shared by every data method; each method closes it
		/// before opening.
		/// </summary>
		protected SqlConnection sqlConnection1 =new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    
			this.ID="edit_urgedata_main";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#endregion
	}
}
