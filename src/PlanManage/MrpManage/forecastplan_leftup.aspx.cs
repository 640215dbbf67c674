/*
 * Serves as the material entry frame of the forecast screen and passes its inputs to sibling
 * frames through session keys. Each load wires the shared connection to four commands, then checks
 * two flags set elsewhere. An add request ("StartAddUp") passes the ID and configuration on and
 * submits the right frame, or cancels back to the top frame when the ID is empty. A display
 * request ("mrpDISP") stores the same pair under mrpforecastplan_leftup_Set and submits the
 * lower-left frame, which reads and removes it. Otherwise the page attaches client key and
 * double-click handlers, opens the material dialog when the double-click flag is posted, and fills
 * ID, name and type from a pending MrpChooseID selection. Changing the ID looks up the material's
 * name and category.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace brametra.PlanManage.MrpManage
{
	/// <summary>
	/// forecastplan_leftup 的摘要说明。
	/// </summary>
	public class forecastplan_leftup : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtID;
		protected System.Web.UI.WebControls.TextBox txtConfect;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtType;
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		protected System.Web.UI.WebControls.Label Label1;
	
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareSqlOperation();
		
			// The action flag is reset to "NonValue" first, so a repeated load does not run the
			// hand-off again.
			if(Session["mrp_forecast_Action"]!=null&&Session["mrp_forecast_Action"].Equals("StartAddUp"))
			{
				Session.Add("mrp_forecast_Action","NonValue");
				if(this.txtID.Text.Trim()!="")
				{
					// The pair is stored ID first, then configuration. The flag moves to
					// "StartAddRight" before the right frame is submitted.
					Session.Add("mrp_forecast_AddDetails",new String[2]{txtID.Text.Trim(),txtConfect.Text.Trim()});
					Session.Add("mrp_forecast_Action","StartAddRight");
					JSUtil.SubmitForm(this,"top.frames['frame_right'].forecastplan_right");
				}
				else
				{
					// With an empty ID, the cancel flag and the top-frame submit undo the add, and
					// the alert asks the user to enter an ID.
					Session.Add("mrp_forecast_up_CanceAdd","CanceAdd");
					JSUtil.SubmitForm(this,"top.frames['frame_top'].forecastplan_top");
					JSUtil.Alert(this,"请输入要增加的物料编号");
				}
				// Returning here skips the MrpChooseID check below, so a pending selection waits
				// for a later load.
				return;
			}
			else if(Session["mrpforecastplan_top_Condition"]!=null&&Session["mrpforecastplan_top_Condition"].Equals("mrpDISP"))
			{
				// Removing the condition means the display request is handled only once.
				Session.Remove("mrpforecastplan_top_Condition");
				Session.Add("mrpforecastplan_leftup_Set",new String[2]{txtID.Text.Trim(),txtConfect.Text.Trim()});
				JSUtil.SubmitForm(this,"top.frames['frame_left_down'].forecastplan_left_below");
				return;
			}
			else
			{
				txtID.Attributes.Add("OnDblclick","txtDblClick();") ;
				this.txtID.Attributes.Add("onkeydown"," txtEnter()");
				this.txtConfect.Attributes.Add("onkeydown"," txtEnter()");
				//----------------双击事件------------------------
				if(Request["doubelick"]=="true")
				{
					// The hidden doubelick field is reset to "null" in the browser, so the dialog
					// opens once per double-click. PreRender writes the posted value back as a
					// hidden field on each request.
					JSUtil.ExecuteStartup(this,"document.all.doubelick.value = \"null\"");
					JSUtil.OpenDialog(this,"forecastplan_mater_dialog.aspx",680,480,"forecastplan_leftup");
				}
			}
			
			if(Session["MrpChooseID"]!=null)
			{
				// The selection array holds ID, name and type in that order. It is removed after
				// use so it fills the boxes once.
				this.txtID.Text=((string[])Session["MrpChooseID"])[0].ToString();
				this.txtName.Text=((string[])Session["MrpChooseID"])[1].ToString();
				this.txtType.Text=((string[])Session["MrpChooseID"])[2].ToString();
				Session.Remove("MrpChooseID");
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
			this.txtID.TextChanged += new System.EventHandler(this.txtID_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.forecastplan_leftup_PreRender);
		}
		#endregion
		/// <summary>
		/// 准备SQL语句数据库操作对象
		/// </summary>
		private void PrepareSqlOperation()
		{
			// This runs on every load because the command and connection fields are new objects
			// for each request.
			theSqlConnection.ConnectionString=ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theDataSet.CaseSensitive=true;
			theSqlSelectCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlDeleteCommand.Connection=theSqlConnection;
			theSqlUpdateCommand.Connection=theSqlConnection;
			theSqlDataAdapter.SelectCommand=theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand=theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand=theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand=theSqlUpdateCommand;
		}

		private void forecastplan_leftup_PreRender(object sender, System.EventArgs e)
		{
			// 将双击标记注册为页面的隐藏字段。
			RegisterHiddenField("doubelick",Request["doubelick"]);
		}

		private void txtID_TextChanged(object sender, System.EventArgs e)
		{
			theSqlConnection.Open();
			theSqlSelectCommand.CommandText="SELECT  物料名称, 物料分类 FROM 物料档案_基本档案 WHERE 物料编号 = @materID";
			// Clearing the parameters keeps a second call on the same command from adding @materID
			// twice.
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID",txtID.Text.Trim()));
			// SequentialAccess needs columns read in select order; 物料名称 and then 物料分类 follow that
			// order.
			SqlDataReader dr = theSqlSelectCommand.ExecuteReader(CommandBehavior.SequentialAccess);
			if(dr.Read())
			{
				txtName.Text=dr["物料名称"].ToString();
				txtType.Text=dr["物料分类"].ToString();
			}
			else
			{
				// When no material matches, both boxes are cleared, so an old name and type are
				// not left beside the new ID.
				txtName.Text=null;
				txtType.Text=null;
				JSUtil.Alert(this,"没有此物料,请重新输入");
			}
			dr.Close();
			theSqlConnection.Close();
		}
	}
}
