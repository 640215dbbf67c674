/*
 * Provides the year and month pickers and the toolbar for the schedule frames. The chosen year and
 * month are kept in Session YearID and MonthID. Every change, whether from a drop-down or a step
 * button, writes the session first. It then resubmits the DayPlan_main form in the parent's
 * frame_main with strTop=Change, so that frame redraws for the new month. Toolbar buttons hand off
 * to the client functions btnNew, btnDelete and btnQuery, while Help opens a help page or shows a
 * message.
 */
using System;
using System.ComponentModel;
using System.Resources;
namespace brametra.Office.ComManage
{
	/// <summary>
	/// 日程安排年月选择及工具栏页面。
	/// </summary>
	public class DayPlan_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.DropDownList DropDownList2;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Button Button3;
		protected System.Web.UI.WebControls.Button Button4;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Page.IsPostBack==false)
			{
				// Presets the pickers to today on first load. The year index is the last two
				// digits of the year, so 2010 gives index 10, which matches only if item 0 is
				// 2000. The month index is the month minus one, so March gives 2.
				DropDownList1.SelectedIndex = System.Int32.Parse(System.DateTime.Now.Year.ToString().Substring(2,2));
				DropDownList2.SelectedIndex = System.Int32.Parse(System.DateTime.Now.Month.ToString())-1;
				// Session is filled from the item text, not the index, so readers of YearID and
				// MonthID get the actual year and month.
				Session["YearID"] = DropDownList1.Items[DropDownList1.SelectedIndex].Text;
				Session["MonthID"] = DropDownList2.Items[DropDownList2.SelectedIndex].Text;

			}	

			
		}

		#region Web Form Designer generated code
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
			Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.DropDownList2.SelectedIndexChanged += new System.EventHandler(this.DropDownList2_SelectedIndexChanged);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Button3.Click += new System.EventHandler(this.Button3_Click);
			this.Button4.Click += new System.EventHandler(this.Button4_Click);
			this.Load += new System.EventHandler(this.Page_Load);


		}
		#endregion
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseParent(this);
	
			}
			else if  (sender.ToString()=="ToolbarButton - btnNew")
			{
				// A blank event value shows an alert, but the script below is still registered, so
				// the client function runs as well.
				if (Request.QueryString["event"] !=null && Request.QueryString["event"].ToString().Trim() == "")
				{
					JSUtil.Alert(this,"请选择日期");
				}
				string strScript="<script language=JavaScript>";
				strScript+="btnNew()";
				strScript+="</script>";
				string stri = System.DateTime.Now.ToString();
				// The time-stamped key keeps each click's script from being dropped as a duplicate
				// registration.
				this.RegisterStartupScript("areaadd"+stri,strScript);
			}
			else if  (sender.ToString()=="ToolbarButton - btnDelete")
			{
				if (Request.QueryString["event"] !=null && Request.QueryString["event"].ToString().Trim() == "")
				{
					JSUtil.Alert(this,"请选择日期");
				}
				string strScript="<script language=JavaScript>";
				strScript+="btnDelete()";
				strScript+="</script>";
				string stri = System.DateTime.Now.ToString();
				this.RegisterStartupScript("areadelete"+stri,strScript);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");	
			}
			else if  (sender.ToString()=="ToolbarButton - btnQuery")
			{
				if (Request.QueryString["event"] !=null && Request.QueryString["event"].ToString().Trim() == "")
				{
					JSUtil.Alert(this,"请选择日期");
				}
				string strScript="<script language=JavaScript>";
				strScript+="btnQuery()";
				strScript+="</script>";
				string stri = System.DateTime.Now.ToString();
				this.RegisterStartupScript("areaaddww"+stri,strScript);
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in this order: a static file under the application's help
				// folder, then a help entry reported by DBUtil.IsHelpExists, then the message text
				// from hdb.Info(1400).
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Office\\ComManage\\DayPlan.htm"))
				{
					//直接打开帮助文件
					JSUtil.OpenIEWindowRight(this , "../../help/Office\\ComManage\\DayPlan.htm" , 250 );
				}
				else if(DBUtil.IsHelpExists("Office\\ComManage\\DayPlan.aspx"))
				{
					//查询数据库
					JSUtil.OpenIEWindowRight(this , "../../CommonPage/help.aspx?FileName=Office\\ComManage\\DayPlan.aspx" , 250 );
				}
				else 
				{
					ZenberiaDataBase hdb = new ZenberiaDataBase();
					JSUtil.Alert( this , hdb.Info(1400) );
				}					
			}

		}

		/// <summary>
		/// Both drop-down handlers save the new value to session and then resubmit the main frame's
		/// form, so that frame reloads for the new year or month.
		/// </summary>
		private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Session["YearID"] = DropDownList1.Items[DropDownList1.SelectedIndex].Text;
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].DayPlan_main.action=\"DayPlan_main.aspx?strTop={0}\";","Change"));
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].DayPlan_main");
		}

		private void DropDownList2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Session["MonthID"] = DropDownList2.Items[DropDownList2.SelectedIndex].Text;
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].DayPlan_main.action=\"DayPlan_main.aspx?strTop={0}\";","Change"));
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].DayPlan_main");
		}

		/// <summary>
		/// Steps back one year while the current year is above 2000. The session value is read from
		/// the item one before the current index, so the list must be in ascending year order.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e)
		{
			if (Int32.Parse(DropDownList1.Items[DropDownList1.SelectedIndex].Text)>2000)
			{
				Session["YearID"] = DropDownList1.Items[DropDownList1.SelectedIndex-1].Text;
				DropDownList1.SelectedIndex = DropDownList1.SelectedIndex-1;
				JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].DayPlan_main.action=\"DayPlan_main.aspx?strTop={0}\";","Change"));
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].DayPlan_main");
			}
		}

		/// <summary>
		/// Steps forward one year while the year is below 2018, using the item after the current
		/// one.
		/// </summary>
		private void Button2_Click(object sender, System.EventArgs e)
		{
			if (Int32.Parse(DropDownList1.Items[DropDownList1.SelectedIndex].Text)<2018)
			{
				Session["YearID"] = DropDownList1.Items[DropDownList1.SelectedIndex+1].Text;
				DropDownList1.SelectedIndex = DropDownList1.SelectedIndex+1;
				JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].DayPlan_main.action=\"DayPlan_main.aspx?strTop={0}\";","Change"));
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].DayPlan_main");
			}
		}

		/// <summary>
		/// Moves to the previous month, stopping at index 0, which is January given the
		/// month-minus-one mapping.
		/// </summary>
		private void Button3_Click(object sender, System.EventArgs e)
		{
			if (DropDownList2.SelectedIndex>0)
			{
				Session["MonthID"] = DropDownList2.Items[DropDownList2.SelectedIndex-1].Text;
				DropDownList2.SelectedIndex = DropDownList2.SelectedIndex-1;
				JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].DayPlan_main.action=\"DayPlan_main.aspx?strTop={0}\";","Change"));
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].DayPlan_main");
			}
		}

		/// <summary>
		/// Moves to the next month while the month text is below 12. This test reads the item text
		/// while Button3 tests the index, so both assume the item text equals the index plus one.
		/// </summary>
		private void Button4_Click(object sender, System.EventArgs e)
		{
			if (Int32.Parse(DropDownList2.Items[DropDownList2.SelectedIndex].Text)<12)
			{
				Session["MonthID"] = DropDownList2.Items[DropDownList2.SelectedIndex+1].Text;
				DropDownList2.SelectedIndex = DropDownList2.SelectedIndex+1;
				JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].DayPlan_main.action=\"DayPlan_main.aspx?strTop={0}\";","Change"));
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].DayPlan_main");
			}
		}
	}
}
