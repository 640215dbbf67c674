/*
 * Displays one menu row in the main frame. A plain request with ?MenuID= stores the selection in
 * Session["MenuID"], sets Session["Event"] to "SelectMenu" and submits the top frame's form, which
 * enables edit and delete and shows Toolbar1. A postback whose event is "ShowMenu", raised by the
 * left frame after an add, shows the row named in Session["EventArg"].
 */
namespace brametra.BaseInfo.UserManage 
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;

	/// <summary>
	/// 表示 sys_menu_main 的摘要说明。
	/// </summary>
	public class sys_menu_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtOrder;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtMenu;
		protected System.Web.UI.WebControls.RadioButtonList rbSwitch;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtImage;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtButton;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtWindowSize;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtColumnWidth;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.TextBox txtFile;
		/// <summary>
		/// Opened and closed within ShowMenu on each call.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        /// <summary>
        /// 显示菜单
        /// </summary>
        /// <param name="strMenuID"></param>
		private void ShowMenu(string strMenuID)
		{
			SqlDataReader sqlDR=null;
			SqlCommand sqlCmd=new SqlCommand();
			sqlCmd.Connection=sqlConnection1;
            sqlCmd.CommandText = @"select 组别,菜单名称,顺序,开关,文件名称,图片名称,按钮说明,窗口大小,各列宽度,菜单说明 from 基础信息_软件菜单 where 菜单编号=@菜单编号";
            sqlCmd.Parameters.Add("@菜单编号", SqlDbType.BigInt).Value = strMenuID;
			// The finally block closes the reader and the connection even when the query throws.
			// An unknown id leaves the controls unchanged.
			try
			{
			sqlConnection1.Open();
			sqlDR=sqlCmd.ExecuteReader();
			if(sqlDR.Read())
			{
				string strRoot=sqlDR[0].ToString();
				txtMenu.Text=sqlDR[1].ToString();
				txtOrder.Text=sqlDR[2].ToString();
				// 开关 true selects the first radio item, the same mapping the edit page saves back.
				if((bool)sqlDR[3])
					rbSwitch.SelectedIndex=0;
				else
					rbSwitch.SelectedIndex=1;
				txtFile.Text=sqlDR[4].ToString();
				txtImage.Text=sqlDR[5].ToString();
				txtButton.Text=sqlDR[6].ToString();
				txtWindowSize.Text=sqlDR[7].ToString();
				txtColumnWidth.Text=sqlDR[8].ToString();
				txtDescription.Text=sqlDR[9].ToString();
			}
			}
			finally
			{
			if(sqlDR!=null)
				sqlDR.Close();
			sqlConnection1.Close();
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!Page.IsPostBack)
			{
				// Without a MenuID the page loads empty, as it does after a delete.
				if(Request.QueryString["MenuID"]==null || Request.QueryString["MenuID"]=="")
					return;
				string strMenuID=Request["MenuID"];
				Session.Add("MenuID",strMenuID);
				Session.Add("Event","SelectMenu");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].sys_menu_top");

				ShowMenu(strMenuID);
			}
			else
			{
				if(Session["Event"]==null)
					return;
				switch(Session["Event"].ToString())
				{
					case "ShowMenu":
						// Cleared before use so the event is handled only once.
						Session["Event"]=null;
						ShowMenu(Session["EventArg"].ToString());
						break;
					default:return;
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
			base.OnInit(e);;
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
