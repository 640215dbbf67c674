/*
 * Collects a date range and two checkbox options, then on Print runs a stored procedure and, only
 * if it reports success, passes a Crystal report to the shared print page through Session. Action
 * runs on every load and drives a two-step date picker: a textbox key in Hidden1 opens the date
 * dialog and stores a return key, and a later request with that key copies and clears the Session
 * value ChooseDate.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using CrystalDecisions.CrystalReports.Engine;
using Microsoft.Web.UI.WebControls;
using System.IO;

namespace brametra.Quality.Report
{
	/// <summary>
	/// printstatus01 的摘要说明。
	/// </summary>
	public class printstatus01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.CheckBoxList CheckBoxList1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			this.Action();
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Returns true only when the procedure yields at least one row whose first column equals
		/// the string 0003; no rows or any other value gives false, and the Print button then shows
		/// no report.
		/// </summary>
		private bool FillData(DateTime recdate1,DateTime recdate2,string txcode1,string txcode2)
		{
			bool bFlag=false;

			SqlConnection sqlConnection1 = new SqlConnection();
			SqlCommand sqlInsertCommand1 = new SqlCommand();
		
			sqlConnection1.ConnectionString=ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			sqlConnection1.Open(); 
			sqlInsertCommand1.Connection = sqlConnection1;
			sqlInsertCommand1.CommandType = CommandType.StoredProcedure;
			sqlInsertCommand1.CommandText = "[pr_inv10160_inv80200]";

			//添加参数
			sqlInsertCommand1.Parameters.Add("@recdate1", System.Data.SqlDbType.DateTime, 8);
			sqlInsertCommand1.Parameters.Add("@recdate2", System.Data.SqlDbType.DateTime, 8);
			// Both code parameters are char 4, which fits the four-character values set by the
			// Print button or the empty string sent when a box is unchecked.
			sqlInsertCommand1.Parameters.Add("@txcode1", System.Data.SqlDbType.Char, 4);
			sqlInsertCommand1.Parameters.Add("@txcode2", System.Data.SqlDbType.Char, 4);

			//取得参数的值
			sqlInsertCommand1.Parameters["@recdate1"].Value  = recdate1;    
			sqlInsertCommand1.Parameters["@recdate2"].Value  = recdate2;    
			sqlInsertCommand1.Parameters["@txcode1"].Value = txcode1;   
			sqlInsertCommand1.Parameters["@txcode2"].Value  = txcode2;    

			System.Data.SqlClient.SqlDataReader sqlReader1= sqlInsertCommand1.ExecuteReader();
			if(sqlReader1.Read())
			{
				//如果取出的数据为0003则程序成功
				if(sqlReader1[0].Equals("0003"))
				{
					bFlag=true;
				}
				else
				{
					bFlag=false;
				}
			}
			else
			{
				bFlag=false;
			}
			
			//返回一个布尔值，true取数据成功，false取数据失败
			sqlConnection1.Close();
			return bFlag;
		}


		/// <summary>
		/// Only the end date is required; a blank start date passes, and the Print button
		/// substitutes 1900-1-1 for it.
		/// </summary>
		private bool Check()
		{
			//结束日期（必填项）
			bool bCheck=BelvodexTypical.IsEmptyAlert(this,"txtEndDate");
			if(!bCheck)return false;

			//结束日期
			bCheck=BelvodexTypical.IsDate(this.txtEndDate.Text);
			if(!bCheck)return false;

			//开始日期
			if(this.txtStartDate.Text.Trim()!="")
			{
				if(!BelvodexTypical.IsDate(this.txtStartDate.Text))return false;
			}
		
			return true;
		}


		private void Action()
		{
			//增加开始日期、结束日期的双击事件
			this.txtStartDate.Attributes.Add("ondblclick","txtDblClick(this)");
			this.txtEndDate.Attributes.Add("ondblclick","txtDblClick(this)");
			// An empty or unknown Hidden1 value matches no case, so ordinary postbacks leave the
			// dates untouched; both pickers share ChooseDate and are told apart only by the return
			// key.
			switch(this.Hidden1.Value)
			{
				#region "Start Date"
				case "txtStartDate":
					this.Hidden1.Value="StartDate";
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215,"printstatus01");
					break;
				case "StartDate":
					this.Hidden1.Value=null;
					if(Session["ChooseDate"]!=null)
					{
						txtStartDate.Text= Session["ChooseDate"].ToString();
						Session["ChooseDate"]=null;
					}
					break;
				#endregion

				#region "End Date"
				case "txtEndDate":
					this.Hidden1.Value="EndDate";
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215,"printstatus01");
					break;
				case "EndDate":
					this.Hidden1.Value=null;
					if(Session["ChooseDate"]!=null)
					{
						txtEndDate.Text= Session["ChooseDate"].ToString();
						Session["ChooseDate"]=null;
					}
					break;
				#endregion
		
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch(sender.ToString())
			{
					#region "Print"
				case "ToolbarButton - btnPrint":
					//检测送出数据
					if(!Check())return; 

					// For example, a blank start box becomes 1900-1-1, so the range starts on 1
					// Jan 1900; the end date is passed as typed after Check.
					string recdate1=this.txtStartDate.Text.Trim();
					recdate1=recdate1.Length==0 ? "1900-1-1":recdate1;
					string recdate2=this.txtEndDate.Text;

					string txcode2; 
					// A checked first item gives 6101 in txcode2 and a checked second item gives
					// 7301 in txcode1; the call below passes txcode2 third, so the first item's
					// value reaches @txcode1.
					if(this.CheckBoxList1.Items[0].Selected==true)
						txcode2="6101";
					else
						txcode2="";

					string txcode1;
					if(this.CheckBoxList1.Items[1].Selected==true)
						txcode1="7301";
					else
						txcode1="";
					
					// A false result ends the click with no report and no message from this code.
					if(!FillData(DateTime.Parse(recdate1),DateTime.Parse(recdate2),txcode2,txcode1))
						break;

					ReportDocument cr = new ReportDocument();
					// The report is stored in Session under reportSource, and Response.Redirect
					// ends the response, so the break below is not reached.
					cr.Load(Server.MapPath(Request.ApplicationPath + "/Quality/Report/CrystalReport1.rpt"));
					Session["reportSource"] = cr;
					Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
					
					break;
					#endregion
				// Tries the static help file first, then a help entry known to DBUtil through the
				// shared Help page, and otherwise alerts the text that Info(1400) returns.
				case "ToolbarButton - btnHelp":
					//程序说明
					if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Quality\\Report\\printstatus.htm"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Quality/Report/printstatus.htm",250); 
					else if(brametra.DBUtil.IsHelpExists("Production/Print/printstatus.aspx"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Quality/Report/printstatus.aspx",250); 
					else JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1400));
					break;
				case	"ToolbarButton - btnExit":
					//关闭窗口	
					JSUtil.CloseWindow(this);
					break;
			}
		}
	}
}
