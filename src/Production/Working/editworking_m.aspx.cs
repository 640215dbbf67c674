/*
 * Handles the order-number header of an edit frameset. A db=true query string opens the order
 * picker, and bl=true checks the typed order. A session strRow array fills the two boxes, and a
 * session Event of Query_to_m repeats the check. A valid order reloads the frame editworking_b
 * with both box values in strNum.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using System.Security.Principal;

namespace brametra.Production.Working
{
	public class editworking_m : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;		
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;												
		/// <summary>
		/// Opened and closed within each OnBlur call.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlconnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
				
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a session uid the request goes to the login page before any branch runs.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}			
			if(Request.QueryString["db"]=="true")
			{	
				this.OnDbclick(Request.QueryString["txtdb"]);								
				// Both lines set the same form action, so the last one, db=false, is what the next
				// post uses and the picker is not reopened.
				JSUtil.ExecuteBlock(this,"window.document.editworking_m.action='editworking_m.aspx?bl=false';");
				JSUtil.ExecuteBlock(this,"window.document.editworking_m.action='editworking_m.aspx?db=false';");	
				return;
			}
			if(Request.QueryString["bl"]=="true")
			{	
				JSUtil.ExecuteBlock(this,"window.document.editworking_m.action='editworking_m.aspx?bl=false';");						
				if(OnBlur(TextBox1.Text.ToString()))
				{	
					// Example: TextBox1 "A 1" and TextBox2 "2" give strNum "A+1,2"; the comma
					// separates the two encoded values.
					string strNum=EncodeQueryValue(TextBox1.Text.ToString())+","+EncodeQueryValue(TextBox2.Text.ToString());
					JSUtil.ExecuteBlock(this,"parent.frames['editworking_b'].location='editworking_b.aspx?strNum="+strNum+"';");
				}		
				return;
			}
			// A three-element array; only its first two elements are used here.
			if(Session["strRow"]!=null&&Session["strRow"].ToString()!="")
			{
				TextBox1.Text=((string[])Session["strRow"])[0].ToString();
				TextBox2.Text=((string[])Session["strRow"])[1].ToString();
				// Removed so the picked row fills the boxes once and later posts keep what the
				// user types.
				Session.Remove("strRow");
				return;
			}			
			if(Session["Event"]!=null)
			{	
				switch(Session["Event"].ToString())
				{
					case "Query_to_m":
					{		
						// Event is removed before the check so a failed lookup is not repeated on
						// the next post.
						Session.Remove("Event");
						if(OnBlur(TextBox1.Text.ToString()))
						{	
							string strNum=EncodeQueryValue(TextBox1.Text.ToString())+","+EncodeQueryValue(TextBox2.Text.ToString());
							JSUtil.ExecuteBlock(this,"parent.frames['editworking_b'].location='editworking_b.aspx?strNum="+strNum+"';");
						}														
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Returns true when 生产控制_已审订单 has a row whose 生产订单号 equals str; otherwise it alerts that
		/// the number is invalid, clears both boxes and returns false.
		/// </summary>
		private bool OnBlur(string str)
		{
             SqlCommand mycommand=new SqlCommand();
             mycommand.CommandText="select   *    from 生产控制_已审订单 where ( 生产订单号 =@producenum )  ";
             mycommand.Parameters.Add(new SqlParameter("@producenum",str));
             mycommand.Connection=sqlconnection1;			
             sqlconnection1.Open();
			SqlDataReader mydatareader=mycommand.ExecuteReader(); 
			if(!mydatareader.Read())
			{
				mydatareader.Close();
				sqlconnection1.Close();
				JSUtil.Alert(this,"您输入的生产订单号无效！");
				TextBox1.Text="";
				TextBox2.Text="";								
				return false;
			}
				mydatareader.Close();
				sqlconnection1.Close();
			return true;
		}
		
		private string EncodeQueryValue(string value)
		{
			// Replacing apostrophes keeps the value from closing the single-quoted script string
			// it is placed in.
			return HttpUtility.UrlEncode(value,Request.ContentEncoding).Replace("'","%27");
		}
		
		private void OnDbclick(string str)
		{
			// Only TextBox1 has a picker; any other name does nothing.
			if(str=="TextBox1")
			{
				JSUtil.OpenDialog(this,"editworking_select_producenum_dialog.aspx",500,400,"editworking_m");	
			}
		}
	}
}
