/*
 * Runs the dialog form that adds a row to 工艺路线_工序名称. Page_Load shows the selected classification
 * from Session["PhaseID"] together with its name. It also handles a return from the remark picker,
 * using the workcenter hidden field and Session["CheckID"]. Save calls AddPhaseName, which rejects
 * a duplicate name and then inserts the row. On success it sets Session Show and Event=ShowPhase
 * and sets window.returnValue so the opener refreshes.
 */
namespace brametra.BaseInfo.ProductInfo
{
	using System;	
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using brametra.BaseInfo;

	/// <summary>
	///		phasename_add_frame 的摘要说明。
	/// </summary>
	public class phasename_add_frame : System.Web.UI.Page
	{

		/// <summary>
		/// A single connection is shared by AddPhaseName and GetPhase, and each one opens and
		/// closes it, so neither may be called while the other holds it open.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;	
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtClassify;
		protected System.Web.UI.WebControls.TextBox txtRemark;
				
		
		private int AddPhaseName()
		{			
			//检查工序名称是否已经存在
						
			SqlCommand myCmd = new SqlCommand();
	
			myCmd.Connection = this.sqlConnection1;
			myCmd.CommandText = "select 自动编号 from 工艺路线_工序名称 where 工序名称=@Name";
			myCmd.Parameters.Add(new SqlParameter("@Name", txtName.Text.ToString()));
			this.sqlConnection1.Open();

			SqlDataReader dr = myCmd.ExecuteReader();   
				
			if(dr.Read())
			{
				JSUtil.Alert(this,"您填写的工序名称已经存在，请重新填写！");					
				dr.Close();
				this.sqlConnection1.Close();
				return -1;
			}				
			dr.Close();
			//写数据库
	
			if(Session["PhaseID"]!=null)
			{	
				// A non-empty PhaseID also stores txtClassify's text as the classification; an
				// empty one inserts only the name and remark.
				if(Session["PhaseID"].ToString()!="")
				{
					myCmd.CommandText = "insert into 工艺路线_工序名称(工序名称,工序分类,备注) " +
						"values (@Name,@Classify,@Remark)";
					myCmd.Parameters.Add(new SqlParameter("@Classify", this.txtClassify.Text));
					myCmd.Parameters.Add(new SqlParameter("@Remark", this.txtRemark.Text));
				}
				else
				{
					myCmd.CommandText = "insert into 工艺路线_工序名称(工序名称,备注) " +
						"values (@Name,@Remark)";
					myCmd.Parameters.Add(new SqlParameter("@Remark", this.txtRemark.Text));

				}
			}
			//添加处理信息。
			try
			{							
				myCmd.ExecuteNonQuery();
				//成功
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,50,null,"工序名称增加成功！");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);	
				this.sqlConnection1.Close();
				return -1;
			}
			dr.Close();
			this.sqlConnection1.Close();
			return 0;
		}
		
		/// <summary>
		/// Returns the classification name for Session["PhaseID"], or the ID itself when no row
		/// matches; if several rows match, the last one wins. The caller must make sure PhaseID is
		/// not null.
		/// </summary>
		private string GetPhase()
		{ 

			string sTemp=Session["PhaseID"].ToString();
			SqlCommand myCmd = new SqlCommand();
	
			myCmd.Connection = this.sqlConnection1;
			myCmd.CommandText = "select  分类名称  from 工艺路线_工序分类 where 分类编号=@ClassifyID";
			myCmd.Parameters.Add(new SqlParameter("@ClassifyID", sTemp));
			this.sqlConnection1.Open();

			SqlDataReader dr = myCmd.ExecuteReader();   
			while(dr.Read())
			{
				sTemp=dr[0].ToString();
			}
			dr.Close();
			this.sqlConnection1.Close();
			return sTemp;

		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// 给备注添加双击事件
			if(!this.IsPostBack)
			{
				// Double-clicking the remark box runs the client function ReMark_DBClick.
				this.txtRemark.Attributes.Add("OnDblclick","ReMark_DBClick();");
			}
		
			#region 分类名称处理
			//分类名称的表示
			
			this.txtClassify.Enabled=false;  //暂时置灰
			//显示标签
			
			if(Session["PhaseID"]!=null && Session["PhaseID"].ToString()!="")
			{
				// Shows the ID and name joined by a full-width comma, e.g. ID 03 with name X shows
				// as "03，X".
				this.txtClassify.Text=Session["PhaseID"].ToString()+"，"+GetPhase();
			}
			else
			{
				this.txtClassify.Text="无";
			}
		#endregion

			//访问控制，检查是否已经登录,如果没有登录,则返回主页

			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{

				Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}			

			//检查是否返回

			if(Request["workcenter"]=="true")
			{	
				//复位传出参数
				JSUtil.ExecuteStartup(this,"document.all.workcenter.value=\"false\"");

				JSUtil.OpenDialog(this,"Remark_Work_Center_dialog.aspx",460,340,"phasename_add_frame");
			}

			//检查是否有备注添加复选框选择返回结果。

			if(Session["CheckID"]!=null)
			{
				Session.Remove("Add");
				// Drops the last character of CheckID and trims the rest, e.g. "A,B," becomes
				// "A,B"; an empty CheckID makes Remove throw.
				int checkLenth = Session["CheckID"].ToString().Length-1;
				string sCheckID = Session["CheckID"].ToString().Remove(checkLenth,1);
				
				this.txtRemark.Text= sCheckID.ToString().Trim();

				Session.Remove("CheckID");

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
			this.ID = "phasename_add_frame";
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.phasename_add_frame_PreRender);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出按钮单击事件处理
			if(sender.ToString() == "ToolbarButton - btnExit")
			{				
				Session.Remove("ShowFields");
				Session.Add("Show","OK");
				
				JSUtil.ExecuteStartup(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}

			//检查名称的输入是否合法
			if(this.txtName.Text =="")
			{
				JSUtil.Alert(this,"输入的工序名称不能为空！");
				return;
		
			}
			
			//保存按钮单击事件处理
			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				// Replaces the display text with the raw PhaseID, so the ID alone is what gets
				// inserted; this throws if PhaseID is null.
				this.txtClassify.Text = Session["PhaseID"].ToString();
					
				if (this.AddPhaseName()==-1)
				{
					return;
				}

				Session.Remove("ShowFields");
				Session.Add("Show","OK");
				Session.Add("Event","ShowPhase");

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				
			}	
			
		}

		private void phasename_add_frame_PreRender(object sender, System.EventArgs e)
		{		
			// Echoes the request's workcenter value back as a hidden field so Page_Load can read
			// it on the next postback.
			base.RegisterHiddenField("workcenter", Request["workcenter"]); 
		}

		
	}
}
