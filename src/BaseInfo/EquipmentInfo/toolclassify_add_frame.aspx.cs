/*
 * Adds a tool classification row from a dialog page after checking its code against a hierarchical
 * encoding rule. The toolbar handler validates the two text boxes. AddTool then opens the shared
 * connection, rejects duplicate codes and loads the rule through GetEncodeRule_FLBH. It derives
 * the level from the code length, checks that the parent code exists for levels above one, inserts
 * the row and writes a log entry. Every exit path of AddTool closes the connection, and on success
 * session values describe the new node before the window closes.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

using System.Configuration;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	///toolclassify_add_frame 的摘要说明。
	/// </summary>
	public class toolclassify_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		/// <summary>
		/// Shared by AddTool and GetEncodeRule_FLBH; only AddTool opens it, so the rule loader must
		/// be called while the connection is already open.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Filled by GetEncodeRule_FLBH: row i holds the segment length of level i in [0] and the
		/// total code length up to that level in [1], and row 0 is a zero sentinel.
		/// </summary>
		protected int[][]arrEncodeRule = null;

		private void GetEncodeRule_FLBH()
		{
			string szEncodeRule = "";

			int i;

			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;

			sqlCommand1.CommandText = "Select 设置值 From 系统数据_参数规则 Where (名称='GJFL')";
			SqlDataReader myReader = sqlCommand1.ExecuteReader();

			if (myReader.Read())
			{
				szEncodeRule = myReader[0].ToString();
			}

			// Each character of the setting is one digit, so "224" builds {0,0},{2,2},{2,4},{4,8}
			// and the valid code lengths are 2, 4 and 8. If no row is read the setting stays empty
			// and only the sentinel row exists.
			arrEncodeRule = new int[szEncodeRule.Length+1][];
			for(i=0;i<szEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i] = new int[2];
			}
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;

			i=1;
			for(;i<szEncodeRule.Length+1;i++)
			{
				// Subtracting 48 turns an ASCII digit character into its numeric value.
				arrEncodeRule[i][0] = szEncodeRule[i-1]-48;
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
			}

			myReader.Close();

		}

		private int AddTool()
		{

			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlCommand1.CommandText = "select 自动编号 from 工艺路线_工具分类 where 分类编号=@code";
			sqlCommand1.Parameters.Add(new SqlParameter("@code", TextBox1.Text));

			sqlConnection1.Open();
			SqlDataReader myReader = sqlCommand1.ExecuteReader();

			if(myReader.Read()) 
			{
				JSUtil.Alert(this,"分类编号已经存在！");
				myReader.Close();
				sqlConnection1.Close();
				return -1;
			}
			myReader.Close();


			// Must run after the connection is opened and the duplicate-check reader is closed,
			// because it runs its own reader on the same connection.
			GetEncodeRule_FLBH();

			// The level is the first rule row whose cumulative length equals the code length. With
			// rule "224", a 4-character code gets level 2 and a 5-character code stays at 0.
			int nLevel=0;
			for(int i=1;i<arrEncodeRule.Length;i++)
			{
				if(TextBox1.Text.ToString().Length==arrEncodeRule[i][1])
				{
					nLevel=i;
					break;
				}
            
			}
			if( nLevel==0)
			{
				string tempStr="";
				for(int i=1;i<arrEncodeRule.Length;i++)
				{
					tempStr=tempStr+arrEncodeRule[i][0].ToString();
				}
				// The doubled backslashes leave \r\n in the script text, which the browser turns
				// into a line break in the alert.
				string strMessage = string.Format("您必须按照编码规则填写分类编号!\\r\\n   ---您现在的编码规则是{0}",tempStr);
				int j=0;
				string strClientScript;
				strClientScript ="<script language=javascript>\n";
				strClientScript +="\twindow.alert(\""+strMessage+"\")\n";
				strClientScript +="</script>";
				string szKey;
				// Tries keys made from the current time plus a counter until it finds one not yet
				// registered, so a second block in the same request gets its own key.
				szKey=System.DateTime.Now.ToString();
				for(j=0;j<10000;j++)
				{
					if(!IsClientScriptBlockRegistered(szKey+j.ToString()))
						break;
				}

              
				RegisterClientScriptBlock(szKey+j.ToString(),strClientScript);
            
				sqlConnection1.Close();
				return -1;
			}

			if(nLevel>1)  //不是第一级结点时，判断其父结点是否存在
			{
				bool isFather=false;
				sqlCommand1.CommandText = "select 自动编号 from 工艺路线_工具分类 where 分类编号=@parent";
				// The parent code is the prefix as long as the previous level's cumulative length,
				// e.g. "01" for "0102" under rule "224". The @code parameter stays on the command
				// and is reused by the insert.
				sqlCommand1.Parameters.Add(new SqlParameter("@parent", TextBox1.Text.ToString().Substring(0,arrEncodeRule[nLevel-1][1])));
				myReader = sqlCommand1.ExecuteReader();

				if(myReader.Read()) 
				{
					isFather=true;
				}
				if(isFather==false)
				{
					string strMessage = string.Format("您所填写的分类编号的父结点ID({0})不存在!",TextBox1.Text.ToString().Substring(0,arrEncodeRule[nLevel-1][1]));
					JSUtil.Alert(this,strMessage);
					sqlConnection1.Close();
					return -1;
				}
			}
			myReader.Close();

			// The level comes from nLevel, and the fourth column always starts at 0.
			sqlCommand1.CommandText = "insert into 工艺路线_工具分类(分类编号,分类名称,分类级次,末级标志) values (@code,@name,@level,0)";
			sqlCommand1.Parameters.Add(new SqlParameter("@name", TextBox2.Text));
			sqlCommand1.Parameters.Add(new SqlParameter("@level", nLevel.ToString()));

			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch	(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				sqlConnection1.Close();
				return -1;
			}

			//Record system log
			sqlCommand1.CommandText = "select 自动编号 from 工艺路线_工具分类 where 分类编号=@code";
			// Re-reads the new row by its code to get its auto number for the log entry. The uid
			// session value is present because Page_Load redirects when it is missing.
			myReader = sqlCommand1.ExecuteReader();
			if(myReader.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,368,myReader[0].ToString(),"工具分类增加成功！");
			}
			myReader.Close();
			sqlConnection1.Close();

			return 0;

		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				// Response.End stops the request, so no handler runs without a logged-in user.
				Response.Redirect("PleaseLogin.aspx");
				Response.End() ;
			}

			if (!IsPostBack)
			{
		
				// On first load the text boxes take the code and name passed in session, and
				// postbacks keep what the user typed.
				TextBox1.Text = Session["ToolID"].ToString();
				TextBox2.Text = Session["ToolName"].ToString();
			}
		}

		#region Web 窗体设计器生成的代码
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			
			switch(sender.ToString())
			{
				case "ToolbarButton - btnExit":
                    JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                    JSUtil.CloseWindow(this);
					break;
			}

            // The trimmed code is written back so that AddTool queries and stores it without
            // surrounding spaces.
            string szCode=TextBox1.Text.ToString().Trim();
			TextBox1.Text = szCode;
			//1.1判断编码栏编号值是否有值
			if (TextBox1.Text=="")
			{
				JSUtil.Alert(this,"输入的分类编号不能为空！");
				return ;
			}

			//1.2判断编码栏编号值是否有不合法字符
			for (int i=0;i<szCode.Length;i++)
			{
				// Only ASCII letters and digits are accepted: a character fails only when it falls
				// outside all three ranges.
				if(((szCode[i] > 'z')||(szCode[i] < 'a')))
				{
					if((szCode[i] > '9')||(szCode[i] < '0'))
					{
						if((szCode[i] > 'Z')||(szCode[i] < 'A'))
						{
							JSUtil.Alert(this,"输入的分类编号类型(不在0-9,a-z,A-Z范围)有误，请重新输入！");
							return ;
						}
					}
				}
			}

			//2.2.3判断分类名称值是否有值
			if (TextBox2.Text=="")
			{
				JSUtil.Alert(this,"输入的分类名称不能为空！");
				return ;
			}


			switch(sender.ToString())
			{
				case "ToolbarButton - btnSave":		

					// AddTool has already shown an alert on any failure, so the dialog simply
					// stays open.
					if(AddTool()==-1) return;

					// On success the new node's code and name are left in session, ToolID is
					// cleared, and the dialog closes with returnValue set to SubmitForm.
					Session.Add("Event", "ShowTool");
					Session["NodeID"] = TextBox1.Text.ToString();
					Session["NodeText"] = TextBox2.Text.ToString();
					Session.Add("addnode","true");
					Session["ToolID"] = "";
                    JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                    JSUtil.CloseWindow(this);
					break;
			}
		}
	}
}
