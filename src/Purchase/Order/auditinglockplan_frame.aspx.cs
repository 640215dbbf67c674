/*
 * Passes a date range and an order-number range, with the current user's employee number, to the
 * CG_auditinglockplan stored procedure and alerts its return code. Init adds client-side handlers.
 * Load applies values that selectors left in Session under mySelectedOrderNum and mySelectedData,
 * and rechecks a date named in the query string. The OK toolbar click then validates the input and
 * runs DealData. HaveEmployee and DealData share one connection, each opening and closing it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace brametra.Purchase.Order
{
	/// <summary>
	/// auditinglockplan_frame 的摘要说明。
	/// </summary>
	public class auditinglockplan_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtDate2;
		protected System.Web.UI.WebControls.TextBox txtDate1;
		protected System.Web.UI.WebControls.TextBox txtOrderNum2;
		protected System.Web.UI.WebControls.TextBox txtOrderNum1;
		protected System.Web.UI.WebControls.RadioButton RadioButton2;
		/// <summary>
		/// Called from the Init handler, so every request, postbacks included, renders these
		/// handlers. Double-clicks call SelectOrderNum or SelectDate, blur on a date box calls
		/// HaveDate, and focus calls myfocus.
		/// </summary>
		private void myStatement()
		{
			//工具栏样式
			Toolbar1.Attributes.Add("OnMouseMove","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseEnter","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseDown","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseOut","myMouse2()");
			txtOrderNum1.Attributes.Add("OnDblClick","SelectOrderNum()");
			txtOrderNum2.Attributes.Add("OnDblClick","SelectOrderNum()");
			txtDate1.Attributes.Add("OnDblClick","SelectDate()");
			txtDate2.Attributes.Add("OnDblClick","SelectDate()");
			txtDate1.Attributes.Add("OnBlur","HaveDate()");
			txtDate2.Attributes.Add("OnBlur","HaveDate()");
			//图文标注
			txtOrderNum1.Attributes.Add("onfocus","myfocus()");
			txtOrderNum2.Attributes.Add("onfocus","myfocus()");
			txtDate1.Attributes.Add("onfocus","myfocus()");
			txtDate2.Attributes.Add("onfocus","myfocus()");
		}
		/// <summary>
		/// Runs on each Load, ahead of the toolbar click. Each Session entry is reset to null once
		/// used, so a selection fills a box only once.
		/// </summary>
		private void myEvent()
		{
			if(Session["mySelectedOrderNum"]!=null)
			{
				// clickedid must be present and name a TextBox on this page; otherwise the lookup
				// or the cast fails.
				TextBox textcontrol=(TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString().ToString());
				textcontrol.Text=Session["mySelectedOrderNum"].ToString().Trim();
				Session["mySelectedOrderNum"]=null;
			}
			string strs;
			if(Session["mySelectedData"]!=null)
			{
				if(Request.QueryString["dateclickedid"]!=null)
				{
					// Only txtDate1 or txtDate2 is filled; any other id leaves both unchanged, but
					// the Session value is cleared either way.
					switch(Request.QueryString["dateclickedid"].ToString())
					{
						case ("txtDate1"):
							txtDate1.Text=Session["mySelectedData"].ToString();
							break;
						case ("txtDate2"):
							txtDate2.Text=Session["mySelectedData"].ToString();
							break;
					}
				}
				Session["mySelectedData"]=null;
			}
			// If the blurred date does not parse, HaveDate has already queued an alert. This
			// script refocuses and selects the element, and the time suffix keeps its key
			// distinct.
			if((Request.QueryString["dateonblur"]!=null)&&(Request.QueryString["dateonblurid"]!=null))
			{
				if(HaveDate(Request.QueryString["dateonblur"].ToString().Trim()).Equals(false))
				{
					string blurid=ScriptString(Request.QueryString["dateonblurid"].ToString());
					strs="<script language=javascript>"
						+string.Format("document.all['{0}'].focus();document.all['{1}'].select();",blurid,blurid)
						+"</script>";
					RegisterStartupScript("onblurdate"+DateTime.Now.ToString(),strs);
				}
			}
		}
		private static string ScriptString(string value)
		{
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			foreach(char c in value)
			{
				if(char.IsLetterOrDigit(c)||c=='_')
					sb.Append(c);
				else
					sb.Append("\\u").Append(((int)c).ToString("x4"));
			}
			return sb.ToString();
		}
		/// <summary>
		/// Succeeds when DateTime.Parse accepts the text in the current culture. A failure returns
		/// false and registers the wrong-date alert itself.
		/// </summary>
		private bool HaveDate(string strs1)
		{
			bool bgood=true;
			DateTime dt1=DateTime.Parse("1900-01-01");
			try
			{
				DateTime dt=DateTime.Parse(strs1);
			}
			catch
			{
				bgood=false;
				JSUtil.Alert(this,"输入的日期有误！");
			}
			return bgood;
		}
		/// <summary>
		/// Returns true and writes the first column of the first matching row into strs; with no
		/// row, strs is left as passed.
		/// </summary>
		private bool HaveEmployee(string strs1,ref string strs)
		{
			bool bgood=false;
			SqlDataReader myReader=null;
			SqlCommand cmdSelect=new SqlCommand();
			cmdSelect.Connection=sqlConnection1;
			cmdSelect.CommandText+="select 员工编号 from 基础信息_员工编号 where 用户帐号=@uid";
			cmdSelect.Parameters.Add(new SqlParameter("@uid",strs1));
			// The shared connection is closed again here; DealData opens it after this call, and
			// opening an already open SqlConnection throws.
			sqlConnection1.Open();
			myReader=cmdSelect.ExecuteReader();
			if(myReader.Read())
			{
				strs=myReader[0].ToString();
				bgood=true;
			}
			myReader.Close();
			sqlConnection1.Close();
			return bgood;
		}
		/// <summary>
		/// The toolbar handler validates both dates before calling this, which matters because
		/// DateTime.Parse below throws on unreadable text.
		/// </summary>
		private void DealData()
		{
			//获得连接
			SqlCommand sqlCommand=new SqlCommand("CG_auditinglockplan",sqlConnection1);
			sqlCommand.CommandType=CommandType.StoredProcedure;
			//设置命令的参数
			sqlCommand.CommandTimeout=3600;
			sqlCommand.Parameters.Add("@v_startdate",SqlDbType.DateTime);
			// An empty date, or one parsed on or before 1800-1-1, is sent as 1800-1-1. A later
			// date is sent as typed and converted by the DateTime parameter.
			if(txtDate1.Text.ToString().Equals(""))
			{
				sqlCommand.Parameters["@v_startdate"].Value="1800-1-1";
			}
			else
			{
				DateTime tempdate=DateTime.Parse(txtDate1.Text.ToString());
				if(tempdate.CompareTo(DateTime.Parse("1800-1-1"))<=0)
				{
					sqlCommand.Parameters["@v_startdate"].Value="1800-1-1";
				}
				else
				{
					sqlCommand.Parameters["@v_startdate"].Value=txtDate1.Text.ToString();
				}
			}			
			sqlCommand.Parameters.Add("@v_enddate",SqlDbType.DateTime);
			if(txtDate2.Text.ToString().Equals(""))
			{
				sqlCommand.Parameters["@v_enddate"].Value="1800-1-1";
			}
			else
			{
				DateTime tempdate=DateTime.Parse(txtDate2.Text.ToString());
				if(tempdate.CompareTo(DateTime.Parse("1800-1-1"))<=0)
				{
					sqlCommand.Parameters["@v_enddate"].Value="1800-1-1";
				}
				else
				{
					sqlCommand.Parameters["@v_enddate"].Value=txtDate2.Text.ToString();
				}
			}
			sqlCommand.Parameters.Add("@v_startdocno",SqlDbType.NChar,9);
			if(txtOrderNum1.Text.ToString().Equals(""))
			{
				sqlCommand.Parameters["@v_startdocno"].Value="0";
			}
			else
			{
				sqlCommand.Parameters["@v_startdocno"].Value=txtOrderNum1.Text.ToString();
			}
			sqlCommand.Parameters.Add("@v_enddocno",SqlDbType.NChar,9);
			if(txtOrderNum2.Text.ToString().Equals(""))
			{
				sqlCommand.Parameters["@v_enddocno"].Value="0";
			}
			else
			{
				sqlCommand.Parameters["@v_enddocno"].Value=txtOrderNum2.Text.ToString();
			}
			sqlCommand.Parameters.Add("@v_type",SqlDbType.Char,1);
			sqlCommand.Parameters["@v_type"].Value="4";	// 处理类型
			sqlCommand.Parameters.Add("@v_modifydate",SqlDbType.DateTime);
			if(true)
			{
				sqlCommand.Parameters["@v_modifydate"].Value=DateTime.Now.ToShortDateString();
			}
			sqlCommand.Parameters.Add("@v_modifyuser",SqlDbType.NChar,10);
			string strs;
			strs="";
			bool bgood;
			// Session["uid"] must hold the login account. When no employee matches it, the modify
			// user is sent as database NULL.
			bgood=HaveEmployee(Session["uid"].ToString(),ref strs);
			if(bgood.Equals(true))
			{
				sqlCommand.Parameters["@v_modifyuser"].Value=strs;
			}
			else
			{
				sqlCommand.Parameters["@v_modifyuser"].Value=System.DBNull.Value;
			}
			sqlCommand.Parameters.Add("ReturnValue",SqlDbType.Int);
			sqlCommand.Parameters["ReturnValue"].Direction=ParameterDirection.ReturnValue;
			//执行存储过程
			sqlCommand.Connection.Open();
			sqlCommand.ExecuteNonQuery();
			// ReturnValue holds the procedure's RETURN status after execution. 99998 means no data
			// to process, 99999 a database update error and 0 success; other codes raise no alert.
			switch(sqlCommand.Parameters["ReturnValue"].Value.ToString())
			{
				case ("99998"):
					JSUtil.Alert(this,"无处理数据！");
					break;
				case ("99999"):
					JSUtil.Alert(this,"更新数据库出错！");
					break;
				case ("0"):
					JSUtil.Alert(this,"处理成功！");
					break;			
			}
			sqlCommand.Connection.Close();
		}
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private void Page_Load(object sender, System.EventArgs e)
		{
			myEvent();
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.Init += new System.EventHandler(this.auditinglockplan_frame_Init);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseParent(this);
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				string strs;
				// The end order number and end date must be filled, while the start fields may
				// stay empty and are defaulted in DealData. A blank field gets an alert and focus,
				// and the handler stops.
				if(txtOrderNum2.Text.ToString().Trim().Equals(""))
				{
					strs="<script language=javascript>"
						+"alert('此栏位必须填入！');document.all.txtOrderNum2.focus();"
						+"</script>";
					RegisterStartupScript("txtOrderNum2"+DateTime.Now.ToString(),strs);
					return;
				}
				if(txtDate2.Text.ToString().Trim().Equals(""))
				{
					strs="<script language=javascript>"
						+"alert('此栏位必须填入！');document.all.txtDate2.focus();"
						+"</script>";
					RegisterStartupScript("txtDate2"+DateTime.Now.ToString(),strs);
					return;
				}
				// An empty start date skips its check through short-circuit evaluation; HaveDate
				// supplies the alert, so returning is enough.
				if((!txtDate1.Text.ToString().Equals("") && !HaveDate(txtDate1.Text.ToString())) || !HaveDate(txtDate2.Text.ToString()))
				{
					return;
				}
				DealData();
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Uses the static help page when the file exists, otherwise the common Help page
				// if DBUtil reports an entry, otherwise alerts message 1400.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\Purchase\Order\auditinglockplan.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Order/auditinglockplan.htm",250);
				}
				else if(DBUtil.IsHelpExists("Purchase/Order/auditinglockplan.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Order/auditinglockplan.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}

			}
		}

		private void auditinglockplan_frame_Init(object sender, System.EventArgs e)
		{
			myStatement();
		}
	}
}
