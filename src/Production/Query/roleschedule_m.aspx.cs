/*
 * Middle frame holding the order number and line used by the schedule query. On the toolbar's
 * query event it checks that both fields are filled, then navigates the bottom frame to
 * roleschedule_b.aspx with the two values URL-encoded and joined by a comma. When
 * Session["strRow"] holds a chosen order, it fills the two fields from it and looks up three more
 * fields from the database. A query string of db=true opens a selection dialog instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Query
{
	/// <summary>
	/// roleschedule_m 的摘要说明。
	/// </summary>
	public class roleschedule_m : System.Web.UI.Page
	{
		SqlConnection sqlconnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if((Session["uid"]==null)||(Session["uid"].ToString()=="")) 
			{ 
				this.Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				this.Response.End();			
			}

			//处理双击事件
			if(Request.QueryString["db"] == "true")
			{
				JSUtil.ExecuteBlock(this,"window.document.roleschedule_m.action='roleschedule_m.aspx?bl=false';");
				JSUtil.ExecuteBlock(this,"window.document.roleschedule_m.action='roleschedule_m.aspx?db=false';");
				OnDbclick(Request.QueryString["txtdb"]);
				// The return skips the strRow and event handling for this request.
				return;
			}

			if(Session["strRow"] != null && Session["strRow"].ToString() != "")
			{
				//返回选择的订单
				TextBox1.Text = ((string[])Session["strRow"])[0].ToString();
				TextBox2.Text = ((string[])Session["strRow"])[1].ToString();
				Session.Remove("strRow");
				//调取资料，显示在界面上
				TextBox_Init(TextBox1.Text.ToString(), TextBox2.Text.ToString());
			}
			else
			{
				if(Session["Event"]!=null)
				{
					switch (Session["Event"].ToString())
					{
						case "Query_m" :
							// The event is removed first, so even when the check below fails it is
							// not handled again on the next load.
							Session.Remove("Event");


							//添加必要性检查
							if(TextBox1.Text.ToString() == "" || TextBox2.Text.ToString() == "")
							{
								JSUtil.Alert(this, "请输入完整的信息！");
								return;
							}

							//显示生产订单上检查中的信息
							string strNum = UrlArg(TextBox1.Text.ToString()) + "," + UrlArg(TextBox2.Text.ToString());

							// strNum is placed inside a single-quoted script string, which is why
							// UrlArg also turns ' into %27.
							JSUtil.ExecuteBlock(this,"parent.frames['frame_b'].location='roleschedule_b.aspx?strNum="+strNum+"';");

							break;
						default :
							break;
					}
					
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

		private void TextBox_Init(string str1, string str2)
		{
			SqlCommand cmd = new SqlCommand();
			sqlconnection1.Open();			
			cmd.CommandText = " select 物料编号, 生产数量 , 完工日期  from  生产控制_任务工序  where ( 生产订单号 =@docno ) and ( 生产订单行号 =@docseq )  ";
			cmd.Parameters.Add(new SqlParameter("@docno", str1));
			cmd.Parameters.Add(new SqlParameter("@docseq", str2));
			cmd.Connection=sqlconnection1;
			SqlDataReader dr=cmd.ExecuteReader();

			//把生产数量，完工日期的信息显示在界面上
			if(dr.Read()==true)
			{
				TextBox3.Text = dr.GetValue(0).ToString();
				TextBox4.Text = dr.GetValue(1).ToString();
				TextBox5.Text = dr.GetValue(2).ToString();
			}
			else
			{
				dr.Close();
				sqlconnection1.Close();
				return;
			}
			dr.Close();
			sqlconnection1.Close();
		}

		private string UrlArg(string value)
		{
			// HttpUtility.UrlEncode leaves apostrophes unchanged, so each one is replaced with %27
			// to keep the value from ending the single-quoted script string built in Page_Load.
			// For example, a'b becomes a%27b.
			return HttpUtility.UrlEncode(value, Response.ContentEncoding).Replace("'", "%27");
		}

		private void OnDbclick(string str)
		{
			JSUtil.OpenDialog(this,"../Working/editworking_select_producenum_dialog.aspx",500,400,"roleschedule_m");
		}
	}
}
