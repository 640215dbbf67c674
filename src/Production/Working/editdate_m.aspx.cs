/*
 * Drives the middle frame of a production-order date editor: it takes a start and an end
 * production order number (TextBox1, TextBox2) with their row numbers (TextBox3, TextBox4), checks
 * them and passes the range to the top and bottom frames. Query-string flags choose the step:
 * db=true opens a selection dialog, and bl=true checks the orders and runs the query. A Session
 * "Event" of "Query_m", set by the top frame's toolbar, runs the same query. Values chosen in the
 * dialog come back through Session "strRow". A ViewState marker, written before the dialog opened,
 * decides whether they go to the start or the end boxes.
 */
namespace brametra.Production.Working
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		editdate_m 的摘要说明。
	/// </summary>
	public class editdate_m : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			// db=true comes from a double-click on an input, and txtdb names that box. The early
			// return keeps the other branches from running on this request.
			if (Request.QueryString["db"]=="true")
			{
				JSUtil.ExecuteBlock(this, "window.document.editdate_m.action='editdate_m.aspx?bl=false';");
				JSUtil.ExecuteBlock(this, "window.document.editdate_m.action='editdate_m.aspx?db=false';");
				OnDbclick(Request.QueryString["txtdb"]);

				return ;
			}
			//从子窗口返回选择值
		    if(Session["strRow"]!=null && Session["strRow"].ToString()!="")
			{
				if(ViewState["TextBox_Num"]!=null)
				{
					if(ViewState["TextBox_Num"].ToString()=="1")
					{
						TextBox1.Text = ((string[])Session["strRow"])[0].ToString();
						TextBox3.Text = ((string[])Session["strRow"])[1].ToString();
					}
					if(ViewState["TextBox_Num"].ToString()=="2")
					{
						TextBox2.Text = ((string[])Session["strRow"])[0].ToString();
						TextBox4.Text = ((string[])Session["strRow"])[1].ToString();
					}
				}
				Session.Remove("strRow");
				return;
			}
			

			if (Request.QueryString["bl"]=="true")
			{
			  JSUtil.ExecuteBlock(this, "window.document.editdate_m.action='editdate_m.aspx?bl=false';");
			  if(OnBlur(TextBox2.Text.ToString()))
			  {
				  // The four values are joined with commas in the order start order, start row,
				  // end order, end row. editdate_t splits strNum on those commas, so both pages
				  // rely on this order.
				  string strNum = QueryValue(TextBox1.Text.ToString() + "," + TextBox3.Text.ToString() + "," + TextBox2.Text.ToString() + "," + TextBox4.Text.ToString()) ;
			  	  // Event is left as btnQuery in the shared Session for the frames loaded next.
			  	  Session.Add("Event","btnQuery");
				  JSUtil.ExecuteBlock(this,"parent.frames['frame_bottom'].location='editdate_b.aspx?strNum=" + strNum + "';");
			  	  JSUtil.ExecuteBlock(this,"parent.frames['frame_top'].location='editdate_t.aspx?strNum=" + strNum + "';");
			  }
			  return;
			}

			if (Session["Event"]!=null)
			{//接收查询事件
				switch (Session["Event"].ToString())
				{
					// Query_m is removed before the check, so a failed check does not run the
					// query again on this frame's next load.
					case "Query_m":
						Session.Remove("Event");
					  if(OnBlur(TextBox2.Text.ToString()))
					  {
						  string strNum = QueryValue(TextBox1.Text.ToString() + "," + TextBox3.Text.ToString() + "," + TextBox2.Text.ToString() + "," + TextBox4.Text.ToString()) ;
						  Session.Add("Event","btnQuery");
						  JSUtil.ExecuteBlock(this,"parent.frames['frame_bottom'].location='editdate_b.aspx?strNum=" + strNum + "';");
						  JSUtil.ExecuteBlock(this,"parent.frames['frame_top'].location='editdate_t.aspx?strNum=" + strNum + "';");
					  }
						break;
				}
			}        
		}

		protected System.Data.SqlClient.SqlConnection sqlconnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	    /// <summary>
	    /// Looks up the start order (TextBox1, only when it has text) and then the end order str in
	    /// the approved-order table. At the first miss it alerts, clears boxes, closes the
	    /// connection and returns false. It returns true only when every order it looked up was
	    /// found.
	    /// </summary>
	    private bool OnBlur(string str)//验证输入的订单号的有效性
		{
			System.Data.SqlClient.SqlCommand dcmd=new System.Data.SqlClient.SqlCommand();
			sqlconnection1.Open();
			System.Data.SqlClient.SqlDataReader mydatareader;
			if(TextBox1.Text.ToString()!="")
			{
				dcmd.CommandText = "select   *    from 生产控制_已审订单 where ( 生产订单号 =@ProduceNum )  ";
				dcmd.Parameters.Clear();
				dcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ProduceNum", TextBox1.Text.ToString()));
				dcmd.Connection = sqlconnection1;
				mydatareader = dcmd.ExecuteReader();
				if ( !mydatareader.Read() )
				{
					mydatareader.Close();
					sqlconnection1.Close();
					JSUtil.Alert(this,"您输入的起始 生产订单号无效！");
					TextBox1.Text = "";
					TextBox3.Text = "";
					return false;
				}
				mydatareader.Close();
			}
			// The same command is reused for the end order, so the start order's parameter is
			// cleared first.
			dcmd.CommandText = "select   *    from 生产控制_已审订单 where ( 生产订单号 =@ProduceNum )  ";
			dcmd.Parameters.Clear();
			dcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ProduceNum", str));
			dcmd.Connection = sqlconnection1;
			mydatareader = dcmd.ExecuteReader();
			if ( !mydatareader.Read() )
			{
				mydatareader.Close();
				sqlconnection1.Close();
				JSUtil.Alert(this,"您输入的结束 生产订单号无效！");
				TextBox1.Text = "";
				TextBox2.Text = "";
				return false;
			}
			mydatareader.Close();
			sqlconnection1.Close();

            return true; 
		}

		/// <summary>
		/// URL-encodes the value with the request's encoding and then turns apostrophes into %27,
		/// because the result is placed inside single-quoted JavaScript strings. For example "A1,3"
		/// becomes "A1%2c3", and Request.QueryString decodes it back to "A1,3".
		/// </summary>
		private string QueryValue(string value)
		{
			return HttpUtility.UrlEncode(value, Request.ContentEncoding).Replace("'", "%27");
		}

		/// <summary>
		/// Only TextBox1 and TextBox2 open the dialog. The marker written here goes out with the
		/// page's ViewState, so the later postback that brings Session "strRow" knows which pair to
		/// fill.
		/// </summary>
		private void OnDbclick(string str)
		{
			if( str=="TextBox1" || str=="TextBox2")
			{
				if(str=="TextBox1")
				{
					ViewState.Add("TextBox_Num","1");
				}
				else
				{
					ViewState.Add("TextBox_Num","2");
				}
         	    JSUtil.OpenDialog(this,"editworking_select_producenum_dialog.aspx",500,400, "editdate_m");	
			    Session.Add("Event","editdate_m");
			}
		}
	}
}
