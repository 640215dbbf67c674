/*
 * Adds one 基础信息_发运方式 record from the 发运编号 and 发运名称 text boxes. On the first request with
 * Session["Copy"] set, Page_Load prefills both boxes from the row named by
 * Session["DataGridSelection"], adding 复制1. Any click other than exit validates the input, and
 * then AddPosition rejects an existing 发运编号, inserts the row and logs its 自动编号. Save sets ShowAll
 * and closes the window; Next keeps the window open for another entry.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;


namespace brametra.BaseInfo.SaleInfo
{
	public class shipmethod_add_frame : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtMovementID;
		protected System.Web.UI.WebControls.TextBox txtMovementName;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();

		/// <summary>
		/// These hold the last saved values, so the Next button can prefill the boxes after
		/// AddPosition succeeds.
		/// </summary>
		protected  string strMovementID = null,
						 strMovementName = null;


		private int AddPosition()
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;

			myCommand.CommandText="select 发运编号  from  基础信息_发运方式 where  发运编号=@MovementID";
			myCommand.Parameters.Add(new SqlParameter("@MovementID",txtMovementID.Text.Trim()));
			sqlConnection1.Open();
			SqlDataReader myReader=myCommand.ExecuteReader();
			if(myReader.Read())
			{
				JSUtil.Alert(this,hexiedb.Info(1136));
				myReader.Close();
				sqlConnection1.Close();
				return -1;
			}
			else
				myReader.Close();

			myCommand.CommandText="insert into 基础信息_发运方式(发运编号,发运名称) values (@MovementID,@MovementName)";
			myCommand.Parameters.Add(new SqlParameter("@MovementName",txtMovementName.Text.Trim()));
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch(Exception exp)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+exp.Message);
				sqlConnection1.Close();
				return -1;
			}

			strMovementID=txtMovementID.Text.ToString();
			strMovementName=txtMovementName.Text.ToString();

			// The 自动编号 read back here is used only for the log entry. If no row is found, no log
			// entry is written.
			myCommand.CommandText="select 自动编号  from  基础信息_发运方式  where 发运编号=@MovementID";
			myReader=myCommand.ExecuteReader();
			if (myReader.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,37,myReader[0].ToString(),"增加发运方式成功！");
			}
			myReader.Close();
			sqlConnection1.Close();
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			///检查有否登陆
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				//复制功能
				if(Session["Copy"]!=null)
				{
					SqlCommand myCommand=new SqlCommand();
					myCommand.Connection=sqlConnection1;
					sqlConnection1.Open();
					txtMovementID.Text =Session["DataGridSelection"].ToString();

					myCommand.CommandText="select  发运名称  from  基础信息_发运方式   where  发运编号=@MovementID";
					myCommand.Parameters.Add(new SqlParameter("@MovementID",txtMovementID.Text.Trim()));
					SqlDataReader myReader=myCommand.ExecuteReader();
					if(myReader.Read())
					{
						txtMovementName.Text=myReader[0].ToString()+"复制1";               
					}
					txtMovementID.Text=txtMovementID.Text+"复制1";

					myReader.Close();
					sqlConnection1.Close();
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Exit is handled before validation, so the window can close even when the input is
			// incomplete.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
				return;
			}

			if(txtMovementID.Text.Trim()=="")
			{
				JSUtil.Alert(this," 发运编号不能为空！");
				return;
			}

			string str=txtMovementID.Text.ToString().Trim();
			// Every character must lie in a-z, 0-9 or A-Z. In "AB-1" the hyphen falls outside all
			// three ranges, so the input is rejected.
			for(int i=0;i<str.Length;i++)
				if(str[i]>'z'||str[i]<'a')
					if(str[i]>'9'||str[i]<'0')
						if(str[i]>'Z'||str[i]<'A')
						{
							JSUtil.Alert(this,"发运编号有误，请重新输入！");
							return;
						}

			if(txtMovementName.Text.Trim()=="")
			{
				JSUtil.Alert(this," 发运名称不能为空！");
				return;
			}
			//保存
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				if(AddPosition()==-1)	return;
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
			}
				//保存并新增
			else if(sender.ToString()=="ToolbarButton - btnNext")
			{
				if(AddPosition()==-1)   return;
				// The boxes become values such as "A01复制1". The added characters fail the check
				// above, so the ID has to be edited before it can be saved.
				txtMovementID.Text=strMovementID+"复制1";               
				txtMovementName.Text=strMovementName+"复制1";
			}
		}

	}
}
