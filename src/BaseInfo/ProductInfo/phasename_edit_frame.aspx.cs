/*
 * Runs the dialog form that edits the remark of an existing process name. The name comes from
 * Session["DataGridSelection"] and is kept in ViewState as SelectedGridCell. The read-only
 * classification box shows the classification ID from GetPhase and its name from GetClassify. Save
 * runs EditPhase's update, then sets Session Show and Event=ShowPhase and sets window.returnValue
 * so the opener refreshes. A return from the remark picker is handled through the center hidden
 * field and Session["CheckID"], as in the add form.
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
	///		phasename_edit_frame 的摘要说明。
	/// </summary>
	public class phasename_edit_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtClassify;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		/// <summary>
		/// Kept in ViewState so the selected name survives postbacks without reading the session
		/// again.
		/// </summary>
		private string SelectedGridCell { get { return (string)ViewState["SelectedGridCell"]; } set { ViewState["SelectedGridCell"] = value; } }
		/// <summary>
		/// Holds the remark as first loaded; every postback copies it into Session["Edit"].
		/// </summary>
		private string SaveRemark { get { return (string)ViewState["SaveRemark"]; } set { ViewState["SaveRemark"] = value; } }
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			
		/// <summary>
		/// The name is both the value set and the WHERE key, so only the remark actually changes.
		/// Returns -1 after an alert on failure and 0 on success.
		/// </summary>
		private int EditPhase()
		{

			//写数据库
			SqlCommand myCmd = new SqlCommand();

			myCmd.Connection = this.sqlConnection1;
			myCmd.CommandText = "update  工艺路线_工序名称 set 工序名称=@Name,备注=@Remark where 工序名称=@Name ";
			myCmd.Parameters.Add(new SqlParameter("@Name", this.txtName.Text));
			myCmd.Parameters.Add(new SqlParameter("@Remark", this.txtRemark.Text));
			this.sqlConnection1.Open();
			
			//添加处理信息。
			try
			{							
				myCmd.ExecuteNonQuery();
				//成功
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,50,null,"工序名称修改成功！");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);	
				this.sqlConnection1.Close();
				return -1;
			}

			this.sqlConnection1.Close();
			return 0;
		}

		/// <summary>
		/// Returns the classification ID stored on the selected name's row, null when no row
		/// matches, and the last value when several rows match; a null SelectedGridCell is searched
		/// as "".
		/// </summary>
		private string GetPhase()
		{ 
			string sTemp=null;
			SqlCommand myCmd = new SqlCommand();
	
			myCmd.Connection = this.sqlConnection1;
			myCmd.CommandText = "select  工序分类  from 工艺路线_工序名称 where 工序名称=@Name";
			myCmd.Parameters.Add(new SqlParameter("@Name", SelectedGridCell==null ? "" : SelectedGridCell));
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

		/// <summary>
		/// Calls GetPhase and looks up that ID's name; if no classification row matches, it returns
		/// the ID itself (or null when GetPhase gave null).
		/// </summary>
		private string GetClassify()
		{ 
			string sTemp = GetPhase();
			SqlCommand myCmd = new SqlCommand();
	
			myCmd.Connection = this.sqlConnection1;
			myCmd.CommandText = "select  分类名称  from 工艺路线_工序分类 where 分类编号=@ClassifyID";
			myCmd.Parameters.Add(new SqlParameter("@ClassifyID", sTemp==null ? "" : sTemp));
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
			
			//权限控制
			if(this.Session["uid"]==null || this.Session["uid"].ToString()=="")
			{
				Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			//判断期间是否为第一次载入窗口
			if(!IsPostBack)
			{			
				// DataGridSelection must be set by the opener on the first load, otherwise
				// ToString throws.
				SelectedGridCell = Session["DataGridSelection"].ToString();
				//调用对话框-备注。
				this.txtRemark.Attributes.Add("OnDblclick","Mark_Click();");

			#region 分类名称处理
			//分类名称的表示
			if(GetPhase()!="")
			{
				this.txtClassify.Text = GetPhase()+"，"+GetClassify();
			}
			else
			{
				this.txtClassify.Text="无";
			}
			#endregion

			//初始化数据
			//----------------------------START SECTION-------------------------


			this.txtName.Text = Session["DataGridSelection"].ToString();

				// Loads the current remark for the selected name; if no row matches, the box stays
				// empty.
				SqlCommand myCmd = new SqlCommand();
	
				myCmd.Connection = this.sqlConnection1;
				myCmd.CommandText = "select 备注 from 工艺路线_工序名称 where 工序名称=@Name";
				myCmd.Parameters.Add(new SqlParameter("@Name", this.txtName.Text));
				this.sqlConnection1.Open();

				SqlDataReader dr = myCmd.ExecuteReader();   
				
				if(dr.Read())
				{
						this.txtRemark.Text=dr[0].ToString();
				}			
				dr.Close();
				this.sqlConnection1.Close();
				
				//初始化备注保存变量
				SaveRemark = this.txtRemark.Text;

			}

			else
			{
				// Runs on every postback, before any button handler, and also sets returnValue.
				Session.Add("Edit",SaveRemark);

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			}

		//-----------------------End Section------------------
			
			// 生产名称显示为灰色
			this.txtName.Enabled = false;
			// Name and classification are disabled on every request, so only the remark can be
			// edited.
			this.txtClassify.Enabled=false;

			// 检查tab返回

			if(Request["center"]=="true")
			{	
				//复位传出参数
				JSUtil.ExecuteStartup(this,"document.all.center.value=\"false\"");

				JSUtil.OpenDialog(this,"Remark_Work_Center_dialog.aspx",460,340,"phasename_edit_frame");
			}

			//检查是否有备注添加复选框选择返回结果。

			if(Session["CheckID"]!=null)
			{
				// Drops CheckID's last character and trims the rest; an empty CheckID makes Remove
				// throw.
				int lengthCheck = Session["CheckID"].ToString().Length-1;
				string sCheckID = Session["CheckID"].ToString().Remove(lengthCheck,1);
				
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
			this.txtRemark.PreRender += new System.EventHandler(this.phasename_edit_frame_);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "phasename_edit_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出按钮单击事件处理
			if(sender.ToString() == "ToolbarButton - btnExit")
			{				
				Session.Remove("ShowFields");
				Session.Add("Show","OK");
				// Exit sets ShowPhase too, so the opener refreshes even when nothing was saved.
				Session.Add("Event","ShowPhase");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			
			//保存按钮单击事件处理
			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				// The classification text is refreshed before saving, but EditPhase does not use
				// it.
				this.txtClassify.Text = GetClassify();
					
				if (this.EditPhase()==-1)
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

		private void phasename_edit_frame_(object sender, System.EventArgs e)
		{		
			// Bound to txtRemark's PreRender; it echoes the request's center value as a hidden
			// field for the next postback.
			base.RegisterHiddenField("center", Request["center"]); 
		}
	}
}
