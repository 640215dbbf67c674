/*
 * Edits a client category's number and name. A first request loads the row named by the MenuID
 * query value into the text boxes and stops there. On a postback with Session["Event"] set to
 * "UpdateMenu", the page rewrites the row whose code is in Session["EventArg"] and submits the
 * left frame. An empty name instead sets "Editbrush" and submits the top frame.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// clientclass_edit_frame 的摘要说明。
	/// </summary>
	public class clientclass_edit_frame : System.Web.UI.Page
	{
    protected System.Web.UI.WebControls.TextBox TxtName;
    protected System.Web.UI.WebControls.TextBox txtNumber;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Data.SqlClient.SqlConnection sqlConnection1;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
      sqlConnection1.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
      if(Session["uid"]==null || Session["uid"].ToString()=="")
      {
        Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
        Response.End();
        return;
      }
      if (!IsPostBack )
      { 
        ShowMenu();
        // Returning here means a first request never handles a pending Session["Event"].
        return;
      }
      if(Session["Event"]!=null)
      {
        switch(Session["Event"].ToString())
        {
          case "UpdateMenu":
            {
           
              if(TxtName.Text=="" )
              {
                JSUtil.Alert(this,"分类名称不能为空！");
                Session.Add("Event","Editbrush");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].clientclass_top");
                return;
              }
              // updateMenu shows its own alert on failure, so nothing is submitted then.
              if(updateMenu(Session["EventArg"].ToString())==-1)
              {
                return;
              }
           
              JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].clientclass_left");
              break;
            }
          default:
            break;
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
    
    // 得到要更改菜单的信息
    private void ShowMenu()
    {
      SqlCommand cmd=new SqlCommand();
      cmd.Connection=sqlConnection1;
      // Without MenuID the query is unfiltered, and the boxes get whichever row is read first. If
      // no row is found, the boxes stay unchanged.
      if (Request.QueryString["MenuID"]!=null && Request.QueryString["MenuID"]!=""  )
      {
        cmd.CommandText="select   分类编号,分类名称 from  基础信息_客户分类 where 分类编号=@MenuID";
        cmd.Parameters.Add(new SqlParameter("@MenuID",Request.QueryString["MenuId"].ToString()));
      }
      else
      {
        cmd.CommandText="select   分类编号,分类名称 from  基础信息_客户分类";
      }
      sqlConnection1.Open();
      SqlDataReader reader=cmd.ExecuteReader();
      if (reader.Read())
      {
        txtNumber.Text=reader[0].ToString();
        TxtName.Text=reader[1].ToString();
      }
      reader.Close();
      sqlConnection1.Close();
    }
    
    // 更改菜单
    private int updateMenu(string MenuID)
    {
      SqlCommand cmd=new SqlCommand();
      cmd.Connection=sqlConnection1;
      // The WHERE clause matches the old code from EventArg, while the code itself can be changed
      // through the number box.
      cmd.CommandText="update  基础信息_客户分类 set 分类编号=@Number,分类名称=@Name where 分类编号=@MenuID";
      cmd.Parameters.Add(new SqlParameter("@Number",txtNumber.Text));
      cmd.Parameters.Add(new SqlParameter("@Name",TxtName.Text));
      cmd.Parameters.Add(new SqlParameter("@MenuID",MenuID));
      sqlConnection1.Open();
      try
      {
        cmd.ExecuteNonQuery();
      }
      catch(System.Exception e)
      {
        JSUtil.Alert(this,"更新记录出错"+e.Message);
        sqlConnection1.Close();
        return -1;
      }
      cmd.CommandText="select 自动编号 from 基础信息_客户分类 where 分类编号=@Number";
      // The command still holds @Number, so this read finds the 自动编号 of the row under its new code
      // for the log.
      SqlDataReader sdr =cmd.ExecuteReader();
      if(sdr.Read())
      {
        DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,15, sdr[0].ToString(), "更改客户分类成功！");
      }
     

      sdr.Close();
      sqlConnection1.Close();
      return 0;
    }

	}
}
