/*
 * Provides a pop-up page for building a text filter over the 特征选项_选项编号 table. The user can type a
 * value or pick one from a list, and add conditions one at a time. The clause built so far is kept
 * in ViewState. OK runs the clause against the table to check it, then passes it back through
 * Session and closes the window. Cancel signals "ShowAll" instead. The pick-list is filled from
 * codes whose lengths come from a digit-string coding rule stored in 系统数据_参数规则.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Security;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.FeaturesOption
{
	public class check_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// ddlField_SelectedIndexChanged keeps a reader open on this connection while it runs an
		/// inner query per row. That inner query needs the second connection.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Row i holds segment i's length and the cumulative code length up to it. Row 0 is all
		/// zeros.
		/// </summary>
		protected int[][] arrEncodeRule;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The text box is reset from ViewState on every request, so only clauses built with
			// the toolbar buttons survive a postback.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End(); 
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.ID = "check_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Each button is recognised by comparing the sender's string form with "ToolbarButton - "
		/// plus its ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//处理用户单击取消按钮事件
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			}
	
			//处理用户单击增加按钮事件
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string strFilterValue;
				if(txtFilterValue.Visible)
				{
					strFilterValue = txtFilterValue.Text.Trim();
				}
				else
				{
					// The list value is used when the text box is hidden, and an empty string when
					// nothing is selected.
					strFilterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if(strFilterValue == "")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				// Only the 选项编号 and 选项名称 fields produce a condition. For any other field, Add does
				// nothing without telling the user.
				if (ddlField.SelectedItem.Text=="选项编号"||ddlField.SelectedItem.Text=="选项名称")
				{
					// Single quotes are doubled because the value is wrapped in a quoted literal
					// below.
					strFilterValue = strFilterValue.Replace("'","''");
					if(ddlOperator.SelectedItem.Text=="包含")
					{
						strFilterValue = "%"+strFilterValue+"%";
					}
					if(!Toolbar1.Items[0].Enabled)
					{
						Toolbar1.Items[0].Enabled = true;
					}
					//构造筛选语句
					txtFilterClause.Text += ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
					txtFilterClause.Text += "'"+strFilterValue+"' \n";
					ViewState["FilterClause"] = txtFilterClause.Text;

					// Index 0 serves only the first condition. After it, the connective moves to
					// index 1.
					if (ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex = 1;
					}
				}
			}
			//处理用户单击选择/编辑按钮事件
			else if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				ToolbarButton btnChoose = (ToolbarButton)Toolbar1.Items[2];
				if (btnChoose.Text=="选择")
				{
					btnChoose.Text = "编辑";
					btnChoose.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// The handler returns early while the list is hidden, so the visibility switch
					// above must come first.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btnChoose.Text = "选择";
					btnChoose.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
			}
			//清除筛选语句
			else if(sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				// The first toolbar item is enabled once a condition is added and disabled again
				// here.
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
			}
			//处理用户单击确定按钮事件
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand sqlSelCmd = new SqlCommand();
				sqlSelCmd.Connection = this.sqlConnection1;
				sqlSelCmd.CommandText = "select * from 特征选项_选项编号 where ";
				this.sqlConnection1.Open();
				 
				SqlDataReader dr;

				try
				{
					// Any exception from building or running the query shows an alert and leaves
					// the window open with the clause unchanged.
					sqlSelCmd.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, sqlSelCmd);
					dr = sqlSelCmd.ExecuteReader();
				}
				catch(System.Exception err)
				{
					JSUtil.Alert(this, "筛选字符串格式错误！" + err.Message);
					this.sqlConnection1.Close();
					return;
				}

				dr.Close();
				this.sqlConnection1.Close();

				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void GetEncodeRule_FLBH()
		{
			string strEncodeRule="";
			int i;

			//自定义行数，根据编码规则设置值
			SqlCommand myCommand =new SqlCommand();
			myCommand.Connection=sqlConnection1;
			myCommand.CommandText="Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";

			sqlConnection1.Open();
			SqlDataReader dr1=myCommand.ExecuteReader();
			if(dr1.Read())
			{
				strEncodeRule=dr1[0].ToString();				
			}
			// Each digit of the setting value is one segment length ('0' is 48). For example,
			// "223" gives rows [0,0],[2,2],[2,4],[3,7]. An empty value leaves a single row.
			arrEncodeRule=new int[strEncodeRule.Length+1][];
			for (i=0;i<strEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for (i=1;i<strEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i][0]=((char)strEncodeRule[i-1])-48;
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
			dr1.Close();
			sqlConnection1.Close();
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int j;
			string strFirstTemp,strSettedTemp;
			bool fg;
			if (!ddlFieldMembers.Visible)
				return;

			GetEncodeRule_FLBH();
			strFirstTemp=null;
			strSettedTemp=null;

			ddlFieldMembers.Items.Clear();
			// The code needs at least two rows here, so the rule must have at least one digit.
			// With "223", the query matches codes of length 4 (this loop) or 2 (the next loop).
			// Each "_" matches exactly one character in LIKE.
			for (j=0;j<arrEncodeRule[arrEncodeRule.Length-2][1];j++)
			{
				strFirstTemp+="_".Trim();
			}
			for (j=0;j<arrEncodeRule[arrEncodeRule.Length-3][1];j++)
			{
				strSettedTemp+="_".Trim();
			}
			SqlCommand myCommand =new SqlCommand();
			myCommand.Connection=sqlConnection1;
			myCommand.CommandText="select 选项编号,选项名称  from 特征选项_选项编号  where  选项编号  like  '"+strFirstTemp+"' or  选项编号  like '"+strSettedTemp+"'";
			sqlConnection1.Open();
			SqlDataReader dr1=myCommand.ExecuteReader();
			while(dr1.Read())
			{
				fg=false;
				string strText,strText1;
				strText=dr1[0].ToString();
				strText1=dr1[0].ToString().Trim();
				// With "223", the untrimmed code gets 3 extra "_" and the trimmed code gets 2. The
				// patterns therefore match codes one segment longer.
				for (j=0;j<arrEncodeRule[arrEncodeRule.Length-1][0];j++)
				{
					strText+="_".Trim();
				}
				for (j=0;j<arrEncodeRule[arrEncodeRule.Length-2][0];j++)
				{
					strText1+="_".Trim();
				}
				SqlCommand myCommand2 =new SqlCommand();
				myCommand2.Connection=sqlConnection2;
				myCommand2.CommandText="select 选项编号  from  特征选项_选项编号  where  选项编号  like  @Pattern1 or  选项编号  like  @Pattern2";
				myCommand2.Parameters.Add(new SqlParameter("@Pattern1", strText));
				myCommand2.Parameters.Add(new SqlParameter("@Pattern2", strText1));
				sqlConnection2.Open();
				SqlDataReader dr2=myCommand2.ExecuteReader();
				if(dr2.Read())
				{
					fg=true;
				}
				dr2.Close();
				sqlConnection2.Close();
				// A code is listed only when no longer code matches either pattern. The list shows
				// the code or the name, depending on the selected field.
				if(!fg)
				{
					if (ddlField.SelectedItem.Text.ToString().Trim()=="选项编号")
					{
						ddlFieldMembers.Items.Add(dr1[0].ToString().Trim());		
					}
					if (ddlField.SelectedItem.Text.ToString().Trim()=="选项名称")
					{
						ddlFieldMembers.Items.Add(dr1[1].ToString().Trim());
					}
				}			
			}
			dr1.Close();
			sqlConnection1.Close();
		}
	}
}
