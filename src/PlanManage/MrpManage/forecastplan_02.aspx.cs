/*
 * Input frame for the MRP forecast screen, holding the material number, name, type and two further
 * fields. A material can be typed, which looks its name and type up in the material table, or
 * picked through a dialog opened on double-click, whose choice comes back in the MrpChooseID
 * session entry. Commands from frame_01 are read in Page_Load: Display sends the number and
 * forecast value to frame_03, and Add sends the three input values to frame_04, both through
 * session entries.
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
using System.Web.Security;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.ReportSource;

namespace brametra.PlanManage.MrpManage
{
	public class forecastplan_02 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtID;
		protected System.Web.UI.WebControls.TextBox txtConfect;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtType;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtPre;
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		/// <summary>
		/// Set by client script to request a server action on the next postback; only the value
		/// IDDblClick is handled.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden txtHidden;
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			string[] MrpInputData=null;

			// Runs on every request because each request gets a new page instance, with new
			// connection and command objects.
			PrepareSqlOperation();//初始化变量
			txtID.Attributes.Add("OnDblclick", "IDDblClick()");
			txtID.Attributes.Add("onkeydown","IDClick()");
			if (txtHidden.Value!=null)
			{
				switch (txtHidden.Value)
				{
					case "IDDblClick":
						// Cleared first so the next postback does not open the dialog again.
						txtHidden.Value=null;
						JSUtil.OpenDialog(this,"forecastplan_mater_dialog.aspx",680,480,"forecastplan_02");
						break;
				}
			}
			if (Session["MrpChooseID"]!=null)
			{
				// The dialog's choice is an array of number, name and type in that order; it is
				// removed after use so it fills the boxes only once.
				txtID.Text=((string[])Session["MrpChooseID"])[0].ToString();
				txtName.Text=((string[])Session["MrpChooseID"])[1].ToString();
				txtType.Text=((string[])Session["MrpChooseID"])[2].ToString();
				Session.Remove("MrpChooseID");
			}
			if (Session["forecastplan_01_Event"]!=null)
			{
				switch(Session["forecastplan_01_Event"].ToString())
				{
					case "DISP_frame_02":
						// The command is removed before validation, so an empty number ends it
						// instead of repeating it on the next request.
						Session.Remove("forecastplan_01_Event");
						if (txtID.Text.Trim()=="")
						{
							JSUtil.Alert(this,"物料编号不可为空");
							return;
						}
						MrpInputData=new string[2];
						MrpInputData[0]=txtID.Text.Trim();
						MrpInputData[1]=txtPre.Text.Trim();
						Session.Add("forecastplan_02_InputData",MrpInputData);
						Session.Add("forecastplan_02_Event","Disp_frame_03");
						JSUtil.SubmitForm(this,"top.frames['frame_03'].forecastplan_03");
						break;
					case "ADD_frame_02":
						Session.Remove("forecastplan_01_Event");
						if (txtID.Text.Trim()=="")
						{
							// An add with no material number tells frame_01 to leave add mode,
							// then shows an alert.
							Session.Add("forecastplan_02_Event","FALSE_frame_01");
							JSUtil.SubmitForm(this,"top.frames['frame_01'].forecastplan_01");
							JSUtil.Alert(this,"物料编号不可为空");
							return;
						}
						MrpInputData=new string[3];
						MrpInputData[0]=txtID.Text.Trim();
						MrpInputData[1]=txtPre.Text.Trim();
						MrpInputData[2]=txtConfect.Text.Trim();
						Session.Add("forecastplan_02_AddData",MrpInputData);
						Session.Add("forecastplan_02_Event","ADD_frame_04");
						JSUtil.SubmitForm(this,"top.frames['frame_04'].forecastplan_04");
						break;
					default :
						break;
				}
			}
		}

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
			this.txtID.TextChanged += new System.EventHandler(this.txtID_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		//----------------------------根据编号选取数据-------------------------------------

		private void txtID_TextChanged(object sender, System.EventArgs e)
		{
			theSqlConnection.Open();
			// The lookup matches the trimmed number exactly and uses only the first row returned.
			theSqlSelectCommand.CommandText="SELECT  物料名称, 物料分类 FROM 物料档案_基本档案 WHERE 物料编号 = @MaterId";
			theSqlSelectCommand.Parameters.Add("@MaterId", SqlDbType.NVarChar).Value=txtID.Text.Trim();
			// CloseConnection closes the connection when the reader is closed, so no separate
			// Close call is needed.
			SqlDataReader myData=theSqlSelectCommand.ExecuteReader(CommandBehavior.CloseConnection);
			if (myData.Read())
			{
				txtName.Text=myData["物料名称"].ToString();
				txtType.Text=myData["物料分类"].ToString();
			}
			else
			{
				// An unknown number clears name and type so values from an earlier material are
				// not left on screen.
				txtName.Text=null;
				txtType.Text=null;
				JSUtil.Alert(this,"没有此物料,请重新输入");
			}
			myData.Close();
		}

		//----------------------------设置选取数据的方式------------------------------------

		private void PrepareSqlOperation()  
		{
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]; 
			theDataSet.CaseSensitive=true;//可区分大小写，为了能够把物料档案的数据也读出来了
			// All four commands share the one connection and are registered with the adapter.
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}
	}
}
