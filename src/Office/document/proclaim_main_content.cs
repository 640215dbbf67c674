/*
 * Shows one announcement in read-only-style text boxes after checking that the session has a
 * logged-in user. The announcement number comes from the session key strWhere, or else from the
 * content_ID query value, and must be all digits. It is then placed into a join query across three
 * tables. The first row fills the publisher, time, title and content boxes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.document
{
	public class proclaim_main_content : System.Web.UI.Page
	{
	protected System.Web.UI.WebControls.Label Label1;
	protected System.Web.UI.WebControls.Label Label2;
	protected System.Web.UI.WebControls.Label Label3;
	protected System.Web.UI.WebControls.TextBox txtIssuancePerson;
	protected System.Web.UI.WebControls.TextBox txtIssuanceTime;
	protected System.Web.UI.WebControls.TextBox txtTitle;
	protected System.Web.UI.WebControls.TextBox txtContent;
	protected System.Web.UI.WebControls.Label Label4;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid redirects to the login page and stops the request before any
			// database work.
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return ;
			}
			if ((this.Session["strWhere"]!=null && this.Session["strWhere"].ToString()!="") || Request.QueryString["content_ID"]!=null)
			{
				DBZenberia db=new DBZenberia();
				string strWhere="";
				// When both sources are present, the session value wins over the query string.
				if(this.Session["strWhere"]!=null)
				{
					strWhere=this.Session["strWhere"].ToString();
				}
				else
				{
					strWhere=Request.QueryString["content_ID"];
				}
				// A non-digit character anywhere, such as "12a" at index 2, clears the session key
				// and returns, so the boxes stay unfilled.
				for(int i=0;i<strWhere.Length;i++)
				{
					if(!char.IsDigit(strWhere,i))
					{
						Session["strWhere"]=null;
						return;
					}
				}
				string Sql_Condition = "select 基础信息_岗位编号.岗位编号,基础信息_岗位编号.岗位名称 as 发布人,基础信息_用户口令.用户帐号,基础信息_用户口令.岗位编号,协同办公_公告通知.用户帐号,协同办公_公告通知.内容,协同办公_公告通知.公告编号,协同办公_公告通知.部门范围,协同办公_公告通知.公告编号,协同办公_公告通知.主题 as 标题,协同办公_公告通知.生效日期,协同办公_公告通知.生效日期,协同办公_公告通知.失效日期,协同办公_公告通知.发送日期 as 发布时间";
				Sql_Condition+=" from 基础信息_岗位编号,协同办公_公告通知,基础信息_用户口令 ";
				Sql_Condition+=" where 基础信息_岗位编号.岗位编号=基础信息_用户口令.岗位编号 and  协同办公_公告通知.用户帐号=基础信息_用户口令.用户帐号 ";
				Sql_Condition+=string.Format(" and 协同办公_公告通知.公告编号={0}",strWhere);
				db.ExecuteSelectCommand(Sql_Condition,"协同办公_公告通知");

				System.Data.DataTable DT=db.theDataSet.Tables["协同办公_公告通知"];
		
				// The key is cleared after use, so a later load without it falls back to
				// content_ID.
				Session["strWhere"]=null;
				// With no matching row, the text boxes keep their existing values.
				if(DT.Rows.Count==0)
				{
					return;
				}
				this.txtIssuancePerson.Text=DT.Rows[0]["发布人"].ToString();
				this.txtIssuanceTime.Text=DT.Rows[0]["发布时间"].ToString();
				this.txtTitle.Text=DT.Rows[0]["标题"].ToString();
				this.txtContent.Text=DT.Rows[0]["内容"].ToString();

				
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs, so the handler is in
		/// place when the Load event fires.
		/// </summary>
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
