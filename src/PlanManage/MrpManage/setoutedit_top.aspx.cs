/*
 * Runs the upper frame of the MRP preparation editor: a toolbar with filter text boxes that drives
 * the lower frame through Session. For show and import, Toolbar1_ButtonClick packs the filter
 * boxes into a Hashtable and stores it with a command word under the keys the lower frame reads.
 * It then submits the lower frame's form so that frame's Page_Load acts on them. Clear and delete
 * ask for confirmation first, and Page_Load handles the resulting ForecastEvent reload. Page_Load
 * also consumes the selection the lower frame leaves in Session.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Configuration;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.IO;   
using DataTransformService;

namespace brametra.PlanManage.MrpManage
{
	public class setoutedit_top : System.Web.UI.Page
	{
		protected MultiPage MultiPage1;
		protected TabStrip TabStrip1;
		
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();   
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter(); 
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();  
		protected Toolbar Toolbar1;
		
		/// <summary>
		/// Filter text boxes come in four numbered groups; the toolbar handler reads only the group
		/// ending in 1.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtStartID0;
		protected System.Web.UI.WebControls.TextBox txtEndID0;
		protected System.Web.UI.WebControls.TextBox txtStartType0;
		protected System.Web.UI.WebControls.TextBox txtEndType0;
		protected System.Web.UI.WebControls.TextBox txtStartDate0;
		protected System.Web.UI.WebControls.TextBox txtEndDate0; 
		protected System.Web.UI.WebControls.TextBox txtStartOrder0;
		protected System.Web.UI.WebControls.TextBox txtEndOrder0;
		protected System.Web.UI.WebControls.TextBox txtType0;

		protected System.Web.UI.WebControls.TextBox txtStartID1;
		protected System.Web.UI.WebControls.TextBox txtEndID1;
		protected System.Web.UI.WebControls.TextBox txtStartType1;
		protected System.Web.UI.WebControls.TextBox txtEndType1;
		protected System.Web.UI.WebControls.TextBox txtStartDate1;
		protected System.Web.UI.WebControls.TextBox txtEndDate1; 
		protected System.Web.UI.WebControls.TextBox txtStartOrder1;
		protected System.Web.UI.WebControls.TextBox txtEndOrder1;
		protected System.Web.UI.WebControls.TextBox txtType1;

		protected System.Web.UI.WebControls.TextBox txtStartID2;
		protected System.Web.UI.WebControls.TextBox txtEndID2;
		protected System.Web.UI.WebControls.TextBox txtStartType2;
		protected System.Web.UI.WebControls.TextBox txtEndType2;
		protected System.Web.UI.WebControls.TextBox txtStartDate2;
		protected System.Web.UI.WebControls.TextBox txtEndDate2; 
		protected System.Web.UI.WebControls.TextBox txtStartOrder2;
		protected System.Web.UI.WebControls.TextBox txtEndOrder2;
		protected System.Web.UI.WebControls.RadioButtonList rdlType2;
		protected System.Web.UI.WebControls.RadioButtonList rdlState2;
		
		protected System.Web.UI.WebControls.TextBox txtStartID3;
		protected System.Web.UI.WebControls.TextBox txtEndID3;
		protected System.Web.UI.WebControls.TextBox txtStartType3;
		protected System.Web.UI.WebControls.TextBox txtEndType3;
		protected System.Web.UI.WebControls.TextBox txtStartDate3;
		protected System.Web.UI.WebControls.TextBox txtEndDate3; 
		protected System.Web.UI.WebControls.TextBox txtStartOrder3;
		protected System.Web.UI.WebControls.TextBox txtEndOrder3;
		protected System.Web.UI.WebControls.RadioButtonList rdlState3;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Request.QueryString["ForecastEvent"] != null)
			{
				// DeleteAll maps to the mrpForecastClear command and DeleteSelect to
				// mrpForecastDeleteSelect. Both reach this page through the URLs given to the
				// btnClear and btnDelete confirm calls.
				switch(Request.QueryString["ForecastEvent"].ToString())
				{
					case "DeleteAll": //删除所有数据
						// Points this frame's form action back at the bare page URL, without the
						// query string, before the lower frame is submitted.
						JSUtil.ExecuteBlock(this,"setoutedit_top.action=\"setoutedit_top.aspx\"");
						Session.Add("setoutedit_01_EventArgs","mrpForecastClear");
						JSUtil.SubmitForm(this,"top.frames['frame_below'].setoutedit_below"); 
						break;
					case "DeleteSelect":	//删除选中的数据
						JSUtil.ExecuteBlock(this,"setoutedit_top.action=\"setoutedit_top.aspx\"");
						Session.Add("setoutedit_01_EventArgs","mrpForecastDeleteSelect");
						JSUtil.SubmitForm(this,"top.frames['frame_below'].setoutedit_below"); 
						break;
				}
			}
			
			// The lower frame's selection handler leaves the selected preparation numbers here.
			// The entry is removed in both branches so it is acted on once. One or more rows
			// enable the delete button with its normal image; otherwise the button is disabled and
			// given the alternate image.
			if(Session["mrpsetouteditSelection"] != null)
			{
				if(((string[])Session["mrpsetouteditSelection"]).Length>=1)
				{
					Session.Remove("mrpsetouteditSelection");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true); 
					UIUtil.ChangeToolbarButtonImage (Toolbar1,"删除","..\\..\\images\\delete.png");
				}	
				else
				{
					Session.Remove("mrpsetouteditSelection");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false); 	
					UIUtil.ChangeToolbarButtonImage (Toolbar1,"删除","..\\..\\images\\delete_.png");
				}
			}

		}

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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		private void PrepareSqlOperation()
		{
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theDataSet.CaseSensitive = true; 
			theSqlSelectCommand.Connection = theSqlConnection;          
			theSqlInsertCommand.Connection = theSqlConnection;          
			theSqlDeleteCommand.Connection = theSqlConnection;          
			theSqlUpdateCommand.Connection = theSqlConnection;          
			this.theSqlDataAdapter.SelectCommand = this.theSqlSelectCommand;                    
			this.theSqlDataAdapter.InsertCommand = this.theSqlInsertCommand;                    
			this.theSqlDataAdapter.DeleteCommand = this.theSqlDeleteCommand;                    
			this.theSqlDataAdapter.UpdateCommand = this.theSqlUpdateCommand;
		}

		private void ShowAllSales()
		{
		}

		/// <summary>
		/// Buttons are told apart by their ToString text, "ToolbarButton - " followed by the button
		/// ID. Each branch returns once it has handled its button.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出系统
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
                JSUtil.CloseWindow(this);
                return;
			}
			
			//显示模块帮助
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is first looked up as a static page under the application's help folder.
				// Next, DBUtil.IsHelpExists selects the shared Help.aspx viewer. If neither is
				// found, a stored message is alerted.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MrpManage\\setoutedit.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/PlanManage/MrpManage/setoutedit.htm",250);
				}
				else if(DBUtil.IsHelpExists("PlanManage/MrpManage/setoutedit.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/setoutedit.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
				return;
			}

			//查询数据
			if(sender.ToString() == "ToolbarButton - btnDisp")
			{
				// The keys match those that Carry and ShowForecastAll read, and the Order boxes
				// feed the forecast-number range. A blank box is stored as an empty string, which
				// the lower frame treats as no bound.
				Hashtable theHashTable = new Hashtable(8);
				
				theHashTable["StartID"] = this.txtStartID1.Text;
				theHashTable["EndID"] = this.txtEndID1.Text;
				
				theHashTable["StartType"] = this.txtStartType1.Text;
				theHashTable["EndType"] = this.txtEndType1.Text;
				
				theHashTable["StartDate"] = this.txtStartDate1.Text;
				theHashTable["EndDate"] = this.txtEndDate1.Text;
				
				theHashTable["StartFore"] = this.txtStartOrder1.Text;
				theHashTable["EndFore"] = this.txtEndOrder1.Text;
		
				Session.Add("setoutedit_01_Condition",theHashTable);
				Session.Add("setoutedit_01_EventArgs","mrpForecastShowAll");
				JSUtil.SubmitForm(this,"top.frames['frame_below'].setoutedit_below"); 
				return;
			}

			//清空数据
			if(sender.ToString() == "ToolbarButton - btnClear")
			{
				// The clear is not done here; Page_Load runs it on the ForecastEvent=DeleteAll
				// reload named in the confirm call.
				JSUtil.Confirm(this,"您真的要清空[计划管理_MRP准备]全部数据?","top.frames['frame_top'].setoutedit_top","setoutedit_top.aspx?ForecastEvent=DeleteAll");
				return;
			}

			//删除数据
			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				JSUtil.Confirm(this,"您真的要删除[计划管理_MRP准备]数据?","top.frames['frame_top'].setoutedit_top","setoutedit_top.aspx?ForecastEvent=DeleteSelect");
				return;
			}

			//导入数据
			if (sender.ToString() == "ToolbarButton - btnCarry")
			{
				// Builds the same Hashtable as btnDisp but sends the mrpForecastCarry word, so the
				// lower frame imports forecast rows instead of listing them.
				Hashtable theHashTable = new Hashtable(8);
				
				theHashTable["StartID"] = this.txtStartID1.Text;
				theHashTable["EndID"] = this.txtEndID1.Text;
				
				theHashTable["StartType"] = this.txtStartType1.Text;
				theHashTable["EndType"] = this.txtEndType1.Text;
				
				theHashTable["StartDate"] = this.txtStartDate1.Text;
				theHashTable["EndDate"] = this.txtEndDate1.Text;
				
				theHashTable["StartFore"] = this.txtStartOrder1.Text;
				theHashTable["EndFore"] = this.txtEndOrder1.Text;
		
				Session.Add("setoutedit_01_Condition",theHashTable);
				Session.Add("setoutedit_01_EventArgs","mrpForecastCarry");
				JSUtil.SubmitForm(this,"top.frames['frame_below'].setoutedit_below"); 
				return;
			}
		}
		

	}
}
