/*
 * Lets the user pick a start and an end material number and returns the range as a query
 * condition. When a tag from a double-clicked box reaches the server in HiddenCommon, the page
 * stores a filter in Session["strWhere"], opens a chooser and keeps the tag in ViewState. A later
 * load copies Session["manufacturer"] into the box the tag names. OK leaves the condition in
 * Session["EventArg"], sets the window's return value and closes it.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Quality.Standard
{
	/// <summary>
	/// materielcontent_QueryWindow_main 的摘要说明。
	/// </summary>
	public class materielcontent_QueryWindow_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtStartManufacturer;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtEndManufacturer;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or blank uid sends the user to the login page and stops the load.
			if(Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if(!IsPostBack)
			{
				

				// These tag strings must match the case labels below, which decide which box
				// receives the chosen value.
				txtStartManufacturer.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始物料编号')");
				txtEndManufacturer.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束物料编号')");
				

			}


			// This is checked before HiddenCommon, so a pending chooser result wins. Both the
			// value and the tag are cleared so the result is copied only once.
			if(Session["manufacturer"]!=null && ViewState["KindCommon"]!=null)
			{	
				switch(ViewState["KindCommon"].ToString())
				{
					case "起始物料编号":
						txtStartManufacturer.Text=(string)(Session["manufacturer"]);
						ViewState["KindCommon"]=null;

						Session["manufacturer"]=null;

						break;
					case "结束物料编号":
						txtEndManufacturer.Text=(string)(Session["manufacturer"]);
						ViewState["KindCommon"]=null;

						Session["manufacturer"]=null;

						break;

				}
        
			}
		
			else if((Request["HiddenCommon"]!=null)&&(Request["HiddenCommon"]!=""))
			{

				switch(Request["HiddenCommon"])
				{
					case "起始物料编号":
					case "结束物料编号":
					{


						Session["strWhere"]="( 物料档案_基本档案.购制 in ( 'P','M','W','C' ) ) and ( 物料档案_基本档案.库存  in ( 'S','N' ))";
						JSUtil.OpenDialog(this,"manufacturer_QueryWindow_basic_choose.aspx",620,460,"materielcontent_QueryWindow_main");

						ViewState["KindCommon"]=Request["HiddenCommon"];

						
						break;
					}

				}
			}

			// Empties the client-side hidden field on every load, so the next postback does not
			// open the chooser again unless the field is set anew.
			JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].materielcontent_QueryWindow_main.HiddenCommon.value=\"\"");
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
			this.PreRender += new System.EventHandler(this.materielcontent_QueryWindow_main_PreRender);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
				JSUtil.CloseWindow(this);
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				// Only the end number is required. A blank start becomes the lower bound '', so
				// start "" and end "A100" select every number up to "A100".
				if(txtEndManufacturer.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束物料编号必须填入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndManufacturer.focus()\",200)");
				}
				else
				{
					SqlCommand cmd=new SqlCommand();
					cmd.Connection=sqlConnection1;
					SqlDataReader sdr;

					string strWhere;
					if(txtStartManufacturer.Text.Trim()!="")
						strWhere=" ( 物料档案_基本档案.物料编号 > = '" + txtStartManufacturer.Text.Replace("'","''") + "' ) and " +
							" ( 物料档案_基本档案.物料编号 < = '" + txtEndManufacturer.Text.Replace("'","''") + "' )";
					else
						strWhere=" ( 物料档案_基本档案.物料编号 > = '' ) "+
							"and ( 物料档案_基本档案.物料编号 < ='" + txtEndManufacturer.Text.Replace("'","''") + "' )";


					cmd.CommandText="SELECT  物料档案_基本档案.物料编号 , "+
						"物料档案_基本档案.物料名称 , "+
						"物料档案_基本档案.缺省仓库 , "+
						"物料档案_基本档案.最近交易  FROM " + 
						" 物料档案_基本档案 ";


					// On a query error the message is shown and the method returns before touching
					// session, so the window stays open.
					sqlConnection1.Open();
					try
					{
						sdr=cmd.ExecuteReader();
					}
					catch(Exception ee)
					{
						JSUtil.Alert(this,"查询时出错！" + ee.Message);

						sqlConnection1.Close();
						return;

					}
					sdr.Close();
					sqlConnection1.Close();


					Session.Add("Event","Query");
					Session.Add("EventArg",strWhere );


					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");


					JSUtil.CloseWindow(this);

				}
			}

		}

		private void materielcontent_QueryWindow_main_PreRender(object sender, System.EventArgs e)
		{
			// Re-emits the posted HiddenCommon value as a hidden field on every render, so the
			// field exists for the script that clears it.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);

		}
	}
}
