/*
 * Criteria form for the MRP plan query, working with picker dialogs and the lower frame through
 * request flags, a hidden field and session values. Load opens the material or date dialog when a
 * request flag asks for one, and records in txtHidden which box asked. On a later request it
 * copies the picked value from session into that box. The query button saves six trimmed criteria
 * and a display flag in session, then submits the lower frame's mrpquery_down form; exit closes
 * the window, and help opens a help page or shows a message.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Collections;

	/// <summary>
	/// mrpquery_top 的摘要说明。
	/// </summary>
	public class mrpquery_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtStartID;
		protected System.Web.UI.WebControls.TextBox txtStartAmount;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndID;
		protected System.Web.UI.WebControls.TextBox txtEndAmount;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden txtHidden;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		#region Page_Load
		private void Page_Load(object sender, System.EventArgs e)
		{
			//如果开始物料编号的文本框双击时，打开物料编号查询界面
			txtStartID.Attributes.Add("ondblclick","txtdblclick();");
			txtEndID.Attributes.Add("ondblclick","txtdblclick();");
			txtStartDate.Attributes.Add("ondblclick","txtdblclick1();");
			txtEndDate.Attributes.Add("ondblclick","txtdblclick2();");
			// Opening the material dialog ends this request early; txtHidden keeps "doubeclick" so
			// the next request knows to take the picked range.
			if (Request["doubeclick"] == "true")
			{
				txtHidden.Value = "doubeclick";
				JSUtil.ExecuteStartup(this,"document.all.doubeclick.value = \"null\"");
				JSUtil.OpenDialog(this,"forecastquery_mater_dialog.aspx",680,480,"mrpquery_top");
				return;
			}
			// The session value must be a string array holding the start and end codes at 0 and 1;
			// anything else is swallowed by the empty catch and leaves the boxes as they are.
			if (Session["forecastquery_ChooseID"] != null && txtHidden.Value == "doubeclick")
			{
				txtHidden.Value =null;
				try
				{
					txtStartID.Text =((String[])Session["forecastquery_ChooseID"])[0];
					txtEndID.Text =((String[])Session["forecastquery_ChooseID"])[1];
				}
				catch{}
			}
			// "true" asks for the start date and "false" for the end date; both open the same
			// dialog, and the hidden field records which box asked.
			if (Request["datevalue"] == "true")
			{
				txtHidden.Value = "true";
				JSUtil.ExecuteStartup(this,"document.all.datevalue.value = \"null\"");
				JSUtil.OpenDialog(this,"forecastquery_date_dialog.aspx",230,215,"mrpquery_top");
				return;
			}
			if (Request["datevalue"]	==	"false") 
			{
				txtHidden.Value = "false";
				JSUtil.ExecuteStartup(this,"document.all.datevalue.value = \"null\"");
				JSUtil.OpenDialog(this,"forecastquery_date_dialog.aspx",230,215,"mrpquery_top");
				return;
			}
			if (Session["forecastquery_top_ChooseDate"] !=	null)
			{
				// The session date is removed once it has been copied, so it fills only one box.
				if (txtHidden.Value.Equals("true"))
				{
					txtHidden.Value = null ;
					txtStartDate.Text = Session["forecastquery_top_ChooseDate"].ToString();
					Session.Remove("forecastquery_top_ChooseDate");
				}
				if (txtHidden.Value.Equals("false"))
				{
					txtHidden.Value =null ;
					txtEndDate.Text = Session["forecastquery_top_ChooseDate"].ToString();
					Session.Remove("forecastquery_top_ChooseDate");
				}
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.mrpquery_top_PreRender);

		}
		#endregion
		#endregion

		#region  mrpquery_top_PreRender
		private void mrpquery_top_PreRender(object sender, System.EventArgs e)
		{
				// Echoes the request flags back as hidden fields so the page's script can read and
				// reset them, as the startup scripts in Page_Load do.
				RegisterHiddenField("doubeclick",Request["doubeclick"]);
				RegisterHiddenField("datevalue",Request["datevalue"]);
				RegisterHiddenField("datevalue",Request["datevalue"]);
		}
		#endregion

		#region  Toolbar1_ButtonClick
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出按钮
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			
			//查询按钮，把查询条件存入Hashtable并用Session将数据带到满屏的Panel里
			if(sender.ToString()=="ToolbarButton - btnDisp")
			{
				// These six keys are the ones mrpquery_down reads; an empty string means no
				// condition for that key.
				Hashtable theHashtable=new Hashtable(6);

				theHashtable["StartID"]=txtStartID.Text.Trim();
				theHashtable["EndID"]=txtEndID.Text.Trim();
				theHashtable["StartDate"]=txtStartDate.Text.Trim();
				theHashtable["EndDate"]=txtEndDate.Text.Trim();
				theHashtable["StartAmount"]=txtStartAmount.Text.Trim();
				theHashtable["EndAmount"]=txtEndAmount.Text.Trim();
				Session.Add("mrpquery_topHashSet",theHashtable);

				Session.Add("mrpquery_top_Disp","mrpquery_topDisp");

				// Posting the lower frame's form makes its Page_Load see the flag just stored and
				// run the query.
				JSUtil.SubmitForm(this,"top.frames['frame_down'].mrpquery_down");
				return;

			}
			
			//帮助按钮
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Looks for a help file under the application path first, then for a help record
				// in the database, and otherwise shows the message ZenberiaDataBase.Info returns.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MrpManage\\mrpquery.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MrpManage/mrpquery.htm",250);
				}
				else if(DBUtil.IsHelpExists("PlanManage/MrpManage/mrpquery.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/mrpquery.aspx",250);
				}
				else
				{
					ZenberiaDataBase hexiedatabase=new ZenberiaDataBase();
					JSUtil.Alert(this,hexiedatabase.Info(1400));
				}
			}
		}
		#endregion
	}
}
