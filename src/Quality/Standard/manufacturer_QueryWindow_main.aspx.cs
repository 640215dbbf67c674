/*
 * Collects a start and end manufacturer code plus a kind, and turns them into a WHERE clause for
 * the caller. Double-clicking either code box posts back with HiddenCommon naming the box; the
 * page then opens a chooser dialog and remembers the box in ViewState["KindCommon"], and on a
 * later load copies Session["manufacturer"] into that box. On 确定 the clause is test-run, then left
 * in Session["EventArg"] with Session["Event"] set to "Query", and the window closes with
 * returnValue "SubmitForm".
 */
namespace brametra.Quality.Standard
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	/// <summary>
	///		物料查询窗口－主页
	/// </summary>
	public class manufacturer_QueryWindow_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStartManufacturer;
		protected System.Web.UI.WebControls.TextBox txtEndManufacturer;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label3;
		SqlConnection sqlConnection1 = new SqlConnection (System.Configuration.ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);	

		#region 窗体初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			//1.检查用户是否登录
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}


			//2.设置起始、结束厂商的双击打开事件
			if (!IsPostBack)
			{
				txtStartManufacturer.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('起始厂商')" );
				txtEndManufacturer.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('结束厂商')" );
			}

			//3.根据选择的返回文本框
			if (ViewState["KindCommon"]!=null && Session["manufacturer"]!=null)
			{
				// Both KindCommon and the session value are cleared after use so the chosen code
				// fills one box only once.
				switch (Convert.ToString(ViewState["KindCommon"]))
				{
					case "起始厂商" :
						txtStartManufacturer.Text = (string) Session["manufacturer"];
						ViewState["KindCommon"] = null;
						Session["manufacturer"] = null;
						break;
					case "结束厂商" :
						txtEndManufacturer.Text = (string) Session["manufacturer"];
						ViewState["KindCommon"] = null;
						Session["manufacturer"] = null;
						break;
						}
			
			}
			else if ((Request["HiddenCommon"] != null)&& (Request["HiddenCommon"] != "")) 
			{
				switch( Request["HiddenCommon"] )
				{
					case "起始厂商":
					case "结束厂商":
						// The radio list picks the chooser: item 0 opens the ven chooser and later
						// filters on kind V, any other item opens the sub chooser and filters on
						// kind S.
						if (RadioButtonList1.Items[0].Selected== true)
						{
							JSUtil.OpenDialog(this, "manufacturer_QueryWindow_ven_choose.aspx", 420, 520, "manufacturer_QueryWindow_main");
						}
						else
						{
							JSUtil.OpenDialog(this, "manufacturer_QueryWindow_sub_choose.aspx", 420, 520, "manufacturer_QueryWindow_main");
						}
						ViewState["KindCommon"] = Request["HiddenCommon"];				
						break;
				}
			}
			//清空页面中的隐含域的值
			JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].manufacturer_QueryWindow_main.HiddenCommon.value=\"\"");
		}
		#endregion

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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.manufacturer_QueryWindow_main_PreRender);
		}

		#endregion

		#region 操作“确定”和“取消”按钮
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnOK")
			{
				// Only the end code is required; an empty start falls back to '0' as the lower
				// bound.
				if (txtEndManufacturer.Text.Trim() == "") 
				{
					JSUtil.Alert(this, "结束厂商编号必须填入！");
					JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtEndManufacturer.focus()\",1000)" );
					return;
				}

				SqlCommand cmd = new SqlCommand();
				cmd.Connection = sqlConnection1;
				SqlDataReader dreader;
				string strWhere = "  (质量检验_厂商检验.物料编号 = 物料档案_基本档案.物料编号)";
				if (txtStartManufacturer.Text.Trim() != "") 
				{
					// Bounds are inclusive string comparisons with single quotes doubled; start
					// A01 and end A09 give 厂商编号 >= 'A01' and <= 'A09'.
					strWhere += " and ( 质量检验_厂商检验.厂商编号 > = '" + txtStartManufacturer.Text.Replace("'","''") + "' ) and          ( 质量检验_厂商检验.厂商编号 < = '" + txtEndManufacturer.Text.Replace("'","''") + "' )";
				}
				else
				{
					strWhere += " and ( 质量检验_厂商检验.厂商编号 > = '0' ) and          ( 质量检验_厂商检验.厂商编号 < ='" + txtEndManufacturer.Text.Replace("'","''") + "' )";
				}

				if (RadioButtonList1.Items[0].Selected== true)
				{
					strWhere +=  " and ( upper(质量检验_厂商检验.厂商类别) = 'V' )";
				}
				else
				{
					strWhere +=  " and ( upper(质量检验_厂商检验.厂商类别) = 'S' )";
				}

				cmd.CommandText ="select  质量检验_厂商检验.厂商类别, 质量检验_厂商检验.厂商编号,质量检验_厂商检验.物料编号,质量检验_厂商检验.检验状态,物料档案_基本档案.物料名称 " +
					" FROM 质量检验_厂商检验,物料档案_基本档案 WHERE " + strWhere;
				
				// The reader is opened only to check that the statement runs; its rows are never
				// read, and on an error the message is shown and the dialog stays open.
				sqlConnection1.Open();
				try
				{
					dreader = cmd.ExecuteReader();
				}
				catch(Exception  ee)
				{
					JSUtil.Alert(this,"查询时出错！" + ee.Message);
					sqlConnection1.Close();
					return;
				}
				dreader.Close();
				sqlConnection1.Close();
				//查询的结果
				Session.Add("Event","Query");
				Session.Add("EventArg", strWhere);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}
		#endregion

		private void manufacturer_QueryWindow_main_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers HiddenCommon with the value just posted so the field exists in every
			// rendered page.
			RegisterHiddenField ("HiddenCommon", Request["HiddenCommon"]);
		}
	}
}
