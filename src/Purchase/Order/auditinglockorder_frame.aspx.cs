/*
 * Sends a date range and an order-number range from four text boxes, with the current user's
 * employee number, to the CG_auditinglockorder stored procedure, and reports its return code in an
 * alert. Init adds client-side script handlers. Load copies values that selector popups left in
 * Session and rechecks a date named in the query string. The toolbar click, which comes after
 * Load, validates the input and runs the procedure. HaveEmployee and DealData share one
 * connection, and each opens and closes it.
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
	/// auditinglockorder_frame
	/// </summary>
	public class auditinglockorder_frame : System.Web.UI.Page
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
		/// Runs from the Init handler on every request, so the attributes are present on postbacks
		/// too. Double-clicks call SelectOrderNum or SelectDate, and date boxes call the page
		/// script HaveDate on blur.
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
		/// Runs on each Load, before any toolbar click is handled. Each Session entry is set back
		/// to null after use, so a selected value is applied only once.
		/// </summary>
		private void myEvent()
		{
			if(Session["mySelectedSellOrder"]!=null)
			{
				// The clickedid query value names the box to fill; the control found by that ID
				// must be a TextBox or the cast fails.
				TextBox textcontrol=(TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString().ToString());
				textcontrol.Text=Session["mySelectedSellOrder"].ToString().Trim();
				Session["mySelectedSellOrder"]=null;
			}
			string strs;
			if(Session["mySelectedData"]!=null)
			{
				if(Request.QueryString["dateclickedid"]!=null)
				{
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
			// HaveDate registers an alert when the text does not parse. The script then returns
			// focus to the named element and selects its text, and the time suffix keeps its key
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
		/// Returns true when DateTime.Parse accepts the text under the current culture. On failure
		/// it also registers an alert, so callers show no message of their own.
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
		/// On a match, the first column of the first row goes into strs and true is returned;
		/// otherwise strs keeps the caller's value.
		/// </summary>
		private bool HaveEmployee(string strs1,ref string strs)
		{
			bool bgood=false;
			SqlDataReader myReader=null;
			SqlCommand cmdSelect=new SqlCommand();
			cmdSelect.Connection=sqlConnection1;
			cmdSelect.CommandText+="select 员工编号 from 基础信息_员工编号 where 用户帐号=@uid";
			cmdSelect.Parameters.Add(new SqlParameter("@uid",strs1));
			// The connection is closed before returning, which DealData needs: it opens the same
			// connection afterwards, and opening an open SqlConnection throws.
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
		/// Only called after the toolbar handler has checked both dates, since DateTime.Parse below
		/// throws on text it cannot read.
		/// </summary>
		private void DealData()
		{
			SqlCommand sqlCommand=new SqlCommand("CG_auditinglockorder",sqlConnection1);
			sqlCommand.CommandType=CommandType.StoredProcedure;
			//设置命令的参数
			sqlCommand.CommandTimeout=3600;
			sqlCommand.Parameters.Add("@v_startdate",SqlDbType.DateTime);
			// An empty start date, or one parsed on or before 1800-1-1, is sent as 1800-1-1. A
			// later date is sent as the typed text and converted by the DateTime parameter. The
			// end date follows the same rule.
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
			// Session["uid"] must be set or ToString throws. An account with no employee row sends
			// database NULL as the modify user.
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
			// The RETURN status is read after ExecuteNonQuery. 99998 alerts that there is no data
			// to process, 99999 alerts a database update error and 0 alerts success; any other
			// value shows nothing.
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
			this.Init += new System.EventHandler(this.auditinglockorder_frame_Init);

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
				// The end order number and end date are required, while empty start fields get
				// defaults in DealData. A missing field gets an alert and focus, and nothing is
				// run.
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
				// Short-circuit evaluation skips an empty start date. An unparsable date already
				// has HaveDate's alert, so the handler just returns.
				if((!txtDate1.Text.ToString().Equals("") && !HaveDate(txtDate1.Text.ToString())) || !HaveDate(txtDate2.Text.ToString()))
				{
					return;
				}
				DealData();
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Tries a static help file under the application's help folder first, then a help
				// entry known to DBUtil shown through the common Help page, and otherwise alerts
				// message 1400.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\Purchase\Order\auditinglockorder.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Order/auditinglockorder.htm",250);
				}
				else if(DBUtil.IsHelpExists("Purchase/Order/auditinglockorder.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Order/auditinglockorder.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
		}

		private void auditinglockorder_frame_Init(object sender, System.EventArgs e)
		{
			myStatement();
		}
	}
}
