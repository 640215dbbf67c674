/*
 * Validates a new pair made of a test level number and an acceptable quality level, then hands the
 * checked pair to another frame through the session. Page_Load first sends away requests without
 * Session["uid"]. It then either opens the teststandard_main_choose.aspx lookup dialog or applies
 * the choice that dialog returned. Finally, when Session["Event"] is "AddSave", it runs AddSave
 * and submits one of two sibling frames' forms depending on the result. The two TextChanged
 * handlers repeat AddSave's checks one field at a time. All database work shares sqlConnection1,
 * so every path that opens it also closes it before returning.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;


namespace brametra.Quality.Standard
{
	/// <summary>
	/// teststandard_main_topAdd 的摘要说明。
	/// </summary>
	public class teststandard_main_topAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by AddSave and both change handlers. Each opens it on entry and must close it on
		/// every exit, because opening an already open SqlConnection throws. Page_Load can run
		/// txtTestLevelNumber_TextChanged before AddSave opens the connection again.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new   System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtTestLevelNumber;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.TextBox txtACQualityLevel;
	
		#region 增加保存
		/// <summary>
		/// The checks run in this order: the number is filled in, the number exists in 质量检验_检验水平,
		/// the level is filled in, the level parses as a float, and the pair is not already in
		/// 质量检验_抽样主表. On success it returns 0 and stores the pair in Session["strMatter"]. Any
		/// failed check alerts, focuses the offending box after 200 ms and returns -1.
		/// </summary>
		private int AddSave()
		{
			SqlCommand dlCmd= new SqlCommand();
			dlCmd.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();
			if(this.txtTestLevelNumber.Text=="")
			{
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"检验水平编号不能为空，请填写！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtTestLevelNumber.focus();\",200)");
				return -1;
			}
			//------------------------------------
			dlCmd.CommandText = "select count ( *) from 质量检验_检验水平  where  检验水平编号 =@TestLevelNumber";
			dlCmd.Parameters.AddWithValue("@TestLevelNumber",this.txtTestLevelNumber.Text.ToString());
			if(Convert.ToInt32(dlCmd.ExecuteScalar())<1)
			{
				this.sqlConnection1.Close();
				this.txtTestLevelNumber.Text ="";
				JSUtil.Alert(this,"无此检验水平编号！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtTestLevelNumber.focus();\",200)");
				return -1;
			}
			//-------------------------------------
			if(this.txtACQualityLevel.Text=="")
			{
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"合格质量水平不能为空，请填写！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus();\",200)");
				return -1;
			}
			
			//---------------------------------------------------------------
			try
			{
				// Convert.ToSingle is only a parse test and its value is discarded: "0.65" passes,
				// while "abc" throws and falls into the catch. The typed text, not the parsed
				// number, is what gets compared and stored later.
				Convert.ToSingle(this.txtACQualityLevel.Text);
			}
			catch
			{
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"输入数据格式错误！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus(); document.all.txtACQualityLevel.select();\",200)");
				return -1;
			}
			//--------------------------------------
			dlCmd.CommandText = "select count ( *) from 质量检验_抽样主表 where  检验水平编号 =@TestLevelNumber and 合格质量水平 =@ACQualityLevel";
			// Only @ACQualityLevel is added here. @TestLevelNumber from the existence query is
			// still on dlCmd.Parameters, and this second statement reuses it.
			dlCmd.Parameters.AddWithValue("@ACQualityLevel",this.txtACQualityLevel.Text.ToString());
			if(Convert.ToInt32(dlCmd.ExecuteScalar())>0)
			{
				this.sqlConnection1.Close();
				this.txtACQualityLevel.Text ="";
				JSUtil.Alert(this,"资料重复，请重新输入！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus();\",200)");
				return -1;
			}
			//--------------------------------

			this.sqlConnection1.Close();
			//本页面输入的控件信息
			string[] s;
			// Index 0 is the test level number and index 1 is the quality level text exactly as
			// typed.
			s = new string[2];
			s[0] = txtTestLevelNumber.Text;
			s[1] = txtACQualityLevel.Text;
			this.Session["strMatter"] = s;
			return 0;
		 }
		#endregion 

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( this.Session["uid"]==null || this.Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// The client handlers and alignment are attached only on the first request.
			if(!this.Page.IsPostBack)
			{
				//-----------------------------------------
				this.txtTestLevelNumber.Attributes.Add("ondblclick",@"return  TextBox_onDblClick('检验水平编号');");
				this.txtACQualityLevel.Attributes.Add("onkeydown","return KeyBoardOnKeyDown()");
				this.txtACQualityLevel.Attributes.Add("onkeyup","return KeyBoardOnKeyUp()");
				this.txtACQualityLevel.Style.Add("TEXT-ALIGN","right");
			}		
			
			#region 处理代码信息返回

			// This branch is the return half of the lookup. ViewState["KindCommon"] remembers
			// which lookup was opened, and Session["thingNumber"] holds the chosen number and
			// description. Both are cleared after use so a choice is applied only once.
			if(Session["thingNumber"]!=null && ViewState["KindCommon"]!=null)
			{			
				string s;
				s=ViewState["KindCommon"].ToString();
			switch(s)
			{
				case "检验水平编号":
					txtTestLevelNumber.Text=((string[])Session["thingNumber"])[0];
					txtDescription.Text=((string[])Session["thingNumber"])[1];
					// Reuses the change handler to validate the picked number, including the
					// duplicate check when a level is already typed. That handler opens and closes
					// sqlConnection1 itself.
					txtTestLevelNumber_TextChanged(null,null);
					ViewState["KindCommon"]=null;
					Session["thingNumber"]=null;
					break;
			}
			}

			else if(Request["HiddenCommon"]!=null)
			{
				string s;
				// This branch is the opening half of the lookup. The kind is kept in view state so
				// the next request knows how to read the dialog's result.
				s=Request["HiddenCommon"];
				switch(s)
				{
					case "检验水平编号":
						ViewState["KindCommon"]="检验水平编号";
						JSUtil.OpenDialog(this,"teststandard_main_choose.aspx",380,520,"teststandard_main_topAdd");//处理父/子页面数据交互
						break;
				}
			}
			#endregion

			JSUtil.ExecuteBlock(this,@"document.all.HiddenCommon.value="""";");//清空交互控件数值

			#region 处理页面交互
			// Only "AddSave" is handled. On failure the event is rewritten to "AddSaveMiss" and
			// the top frame's teststandard_top form is submitted; on success
			// teststandard_main_downAdd in frame_main_down is submitted instead.
			if(Session["Event"]!=null)
			{			
				string s;
				s=Session["Event"].ToString();
				switch(s)
				{
					case "AddSave":
					{
						if(AddSave()!=0)
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].teststandard_top");
						}
						else
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].teststandard_main_downAdd");
						}
					}
						break;
				}
				// This return leaves only Page_Load; on a postback the TextChanged handlers still
				// run later in the page cycle.
				return;//退出当前事件处理
			}
			#endregion

		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtTestLevelNumber.TextChanged += new System.EventHandler(this.txtTestLevelNumber_TextChanged);
			this.txtACQualityLevel.TextChanged += new System.EventHandler(this.txtACQualityLevel_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.teststandard_main_topAdd_PreRender);
		}
		#endregion
		#region 返回函数
		private void teststandard_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			//返回隐含域常量
			RegisterHiddenField("HiddenCommon",this.Request["HiddenCommon"]);
		}
		#endregion

		/// <summary>
		/// When the number changes, empty or unknown numbers are rejected. If a level is already
		/// present, the pair is also checked for duplicates. Nothing is stored in the session, and
		/// Page_Load calls this handler directly with null arguments.
		/// </summary>
		private void txtTestLevelNumber_TextChanged(object sender, System.EventArgs e)
		{
			System.Data.SqlClient.SqlCommand dlCmd= new SqlCommand();//定义创建命令对象
			dlCmd.Connection = this.sqlConnection1;//指定命令对象的联接
			this.sqlConnection1.Open();//打开联接
			if(this.txtTestLevelNumber.Text.ToString()=="")
			{
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"检验水平编号不能为空，请填写！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtTestLevelNumber.focus();\",200)");
				return ;
			}
			//------------------------------------
			dlCmd.CommandText = "select count ( *) from 质量检验_检验水平  where  检验水平编号 =@TestLevelNumber";
			dlCmd.Parameters.AddWithValue("@TestLevelNumber",this.txtTestLevelNumber.Text.ToString());
			if(Convert.ToInt32(dlCmd.ExecuteScalar())<1)
			{
				this.sqlConnection1.Close();
				this.txtTestLevelNumber.Text ="";
				JSUtil.Alert(this,"无此检验水平编号！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtTestLevelNumber.focus();\",200)");
				return ;
			}
			//-------------------------------------  
			if(this.txtACQualityLevel.Text.ToString()!="")
			{
				// Reuses the @TestLevelNumber parameter added above; the duplicate check is
				// skipped while the level box is empty.
				dlCmd.CommandText = "select count ( *) from 质量检验_抽样主表 where  检验水平编号 =@TestLevelNumber and 合格质量水平 =@ACQualityLevel";
				dlCmd.Parameters.AddWithValue("@ACQualityLevel",this.txtACQualityLevel.Text.ToString());
				if(Convert.ToInt32(dlCmd.ExecuteScalar())>0)
				{
					this.sqlConnection1.Close();
					this.txtACQualityLevel.Text ="";
					JSUtil.Alert(this,"资料重复，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus();\",200)");
					return ;
				}
			}

			this.sqlConnection1.Close();

		}

		private void txtACQualityLevel_TextChanged(object sender, System.EventArgs e)
		{
			System.Data.SqlClient.SqlCommand dlCmd= new SqlCommand();//定义创建命令对象
			dlCmd.Connection = this.sqlConnection1;//指定命令对象的联接
			this.sqlConnection1.Open();//打开联接

		
			//--------------------------------
			if(this.txtACQualityLevel.Text=="")
			{
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"合格质量水平不能为空，请填写！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus();\",200)");
				return ;
			}
			
			//---------------------------------------------------------------
			try
			{
				Convert.ToSingle(this.txtACQualityLevel.Text);
			}
			catch
			{
				this.sqlConnection1.Close();
				// A level that fails to parse is cleared here, whereas AddSave keeps it and
				// selects it.
				this.txtACQualityLevel.Text = "";
				JSUtil.Alert(this,"输入数据格式错误！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus();\",200)");
				return;
			}

			//--------------------------------
			if(this.txtTestLevelNumber.Text.ToString()=="")
			{
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"检验水平编号不能为空，请填写！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtTestLevelNumber.focus();\",200)");
				return ;
			}
			dlCmd.CommandText = "select count ( *) from 质量检验_抽样主表 where  检验水平编号 =@TestLevelNumber and 合格质量水平 =@ACQualityLevel";
			// Both parameters are added here because no earlier query ran on this command.
			dlCmd.Parameters.AddWithValue("@TestLevelNumber",this.txtTestLevelNumber.Text.ToString());
			dlCmd.Parameters.AddWithValue("@ACQualityLevel",this.txtACQualityLevel.Text.ToString());
			if(Convert.ToInt32(dlCmd.ExecuteScalar())>0)
			{
				this.sqlConnection1.Close();
				this.txtACQualityLevel.Text ="";
				JSUtil.Alert(this,"资料重复，请重新输入！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus();\",200)");
				return ;
			}
			//--------------------------------

			this.sqlConnection1.Close();

		}

	}
}
