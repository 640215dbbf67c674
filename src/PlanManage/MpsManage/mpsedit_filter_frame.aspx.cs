/*
 * Filter builder dialog whose ddlField lists the field names kept in Session["AllFields"]. Each
 * Add appends one condition line to txtFilterClause, and that text is mirrored in
 * ViewState["FilterClause"] so it survives postbacks. The Choose button switches between typing a
 * value and picking one from ddlFieldMembers, which a distinct query on the chosen field fills. OK
 * passes the clause on through Session and closes the window.
 */
namespace brametra.PlanManage.MpsManage
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using System.Text;
	using System.Configuration ;

	/// <summary>
	/// mpsedit_filter_frame 的摘要说明。
	/// </summary>
	public class mpsedit_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause box is reloaded from ViewState on every load, before the login check. The
			// Add and Clear handlers run after Load, so they start from the saved text.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			//登录验证
			if(Session["uid"] == null || Session["uid"].ToString()=="" )
			{
				// A missing or empty Session["uid"] sends the user to the login page.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				ddlLogic.Visible = false;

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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.mpsedit_filter_frame_Init);

		}
		#endregion
		
		/// <summary>
		/// Linear search using exact, case-sensitive string equality; an empty array gives false.
		/// </summary>
		protected bool InStrArray(string str,string[] strarry)
		{
			for(int i=0;i<=strarry.GetUpperBound(0);i++)
			{
				if(strarry[i]==str)
					return true;
			}
			return false;
		}


		private void mpsedit_filter_frame_Init(object sender, System.EventArgs e)
		{
			// Runs on every request, postbacks included, so ddlField's items are rebuilt from
			// Session each time.
			DropDownlist_Init(ddlField);

		}


		//初始化下拉控件的内容
		private void DropDownlist_Init(System.Web.UI.WebControls.DropDownList ddlField)
		{
			String[] strarry;
			
			strarry = (String[])Session["AllFields"];
			if(strarry == null)
				return;

			System.Web.UI.WebControls.ListItem litem =new System.Web.UI.WebControls.ListItem();

			for(int i=0; i < strarry.Length; i++)
			{
				litem.Text = strarry[i];
				litem.Value = strarry[i];
				ddlField.Items.Add(litem);
				// Each entry needs its own ListItem object; re-adding a single object would make
				// every entry share the last text and value.
				litem = new System.Web.UI.WebControls.ListItem();
			}
			ddlField.Items[0].Selected = true;			
		}

		/// <summary>
		/// Add, Choose and Clear each return early, so at most one branch runs per click.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出框
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}

			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				ddlLogic.Visible = true;
				string fldvalue;
				if(txtFilterValue.Visible)
				{
					fldvalue = txtFilterValue.Text.Trim();
				}
				else
				{
					// The value comes from whichever input is visible; an empty member list yields
					// "", which is rejected below.
					fldvalue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}

				if(fldvalue == "")
				{
					JSUtil.Alert(this,"请重新选择字段！");
					return;
				}
				
				//查询选择的字段是否合法
				if(InStrArray(ddlField.SelectedItem.Text , (String[])Session["AllFields"]))
				{
					//对SQL语句的容易产生异常的特殊字符进行过滤
					fldvalue = fldvalue.Replace("'","''");




                    // For the 包含 operator the doubled quotes are undone first, so
                    // FormatSpecialString sees each quote once; the quotes are then doubled again
                    // and the value wrapped in %. Example: O'K becomes O''K, then O'K, then O[']K,
                    // then O['']K, and finally %O['']K%.
                    if(ddlOperator.SelectedItem.Text == "包含")
					{
						fldvalue = "%" + FormatSpecialString(fldvalue.Replace("''","'")).Replace("'","''")+"%";
					}
					
					// Toolbar1.Items[0] becomes enabled once at least one condition exists; Clear
					// disables it again.
					if(!(Toolbar1.Items[0] as ToolbarButton).Enabled)
					{
						(Toolbar1.Items[0] as ToolbarButton).Enabled = true;
					}

					// One line is appended per Add. It is the logic item's value, the field name,
					// the operator's value, the quoted value and then a space and a newline.
					txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text
						+ ddlOperator.SelectedItem.Value;
					txtFilterClause.Text += "'" + fldvalue + "' \n";
					ViewState["FilterClause"] = txtFilterClause.Text;

					// After the first condition the logic selector moves from item 0 to item 1, so
					// later lines start with item 1's value unless the user picks another; Clear
					// sets it back to 0.
					if(ddlLogic.SelectedIndex == 0)
					{
						ddlLogic.SelectedIndex = 1;
					}
				}
				return;
			}

			//选择
			if(sender.ToString() == "ToolbarButton - btnChoose")
			{
				// Toolbar1.Items[2] is the Choose button. Its text flips between 选择 and 编辑 and
				// records which input mode is active.
				ToolbarButton toolbarButton = (Toolbar1.Items[2] as ToolbarButton);
				if(toolbarButton.Text == "选择")
				{
					toolbarButton.Text = "编辑";
					toolbarButton.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// The handler is called directly to fill ddlFieldMembers for the field already
					// selected; it ignores its arguments, so nulls are passed.
					ddlField_SelectedIndexChanged(null , null);

				}
				else
				{
					toolbarButton.Text = "选择";
					toolbarButton.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
				return;
			}

			//清空
			if(sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
				return;
			}


			//确定
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ToolbarButton toolbarButton = (Toolbar1.Items[2] as ToolbarButton);
			//如果Dropdrodown控件不可见，则不进行任何处理
			if(!ddlFieldMembers.Visible)
				return;

			//只允许查询可选字段列表中的字段
			if(!InStrArray(ddlField.SelectedItem.Text , (String[])Session["AllFields"]))
			{
				// A field that is not in Session["AllFields"] gets a single empty member and no
				// query. This check also limits which names reach the SQL text below.
				ddlFieldMembers.Items.Clear();
				ddlFieldMembers.Items.Add("" );
				return;
			}

			SqlCommand sqlcmd = new SqlCommand();
			//查询该字段的所有取值
			sqlcmd.Connection = sqlConnection1;
			// Reads the distinct values of the chosen column, only for materials whose control
			// record has planning method MPS, sorted by that column.
			sqlcmd.CommandText = "select distinct " + ddlField.SelectedItem.Text +
			" from 物料档案_基本档案  WHERE (物料编号 IN (SELECT 物料编号 FROM 物料档案_控制档案 WHERE 计划方法 = 'MPS'))";

			sqlcmd.CommandText += " order by " + ddlField.SelectedItem.Text;

			if((sqlcmd.CommandText == null) || (sqlcmd.CommandText == "") )
			{
				toolbarButton.Text = "选择";
				toolbarButton.ImageUrl = "../../images/choose.png";
				txtFilterValue.Visible = true;
				ddlFieldMembers.Visible = false;
			}

			// The connection is opened outside the try. If the query fails, the list is reset to
			// one empty item and the connection is closed before returning.
			sqlConnection1.Open();
			SqlDataReader sr;
			try
			{
				sr = sqlcmd.ExecuteReader();
			}
			catch
			{
				ddlFieldMembers.Items.Clear();
				//空字符串
				ddlFieldMembers.Items.Add("" );
				sqlConnection1.Close();
				return;
			}
			ddlFieldMembers.Items.Clear();
			while(sr.Read())
			{
				ddlFieldMembers.Items.Add(sr[0].ToString().Trim());
			}
			sr.Close();
			sqlConnection1.Close();
		}
		/// <summary>
		/// Wraps each LIKE special character in brackets so it matches literally. Order matters: ]
		/// becomes ? first and [ becomes [[] next, so the brackets added by later replacements are
		/// not rewritten. Example: a]b(c becomes a?b(c and then a?b[(]c.
		/// </summary>
		protected string FormatSpecialString(string SpecialString)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(SpecialString);

			//fromatstring中的特殊字符进行处理
			sb.Replace("]","?");
			sb.Replace("[","[[]");
			sb.Replace("~","[~]");
			sb.Replace("(","[(]");
			sb.Replace(")","[)]");
			sb.Replace("#","[#]");
			sb.Replace(@"\","[\\]");
			sb.Replace(@"/","[/]");
			sb.Replace("=","[=]");
			sb.Replace(">","[>]");
			sb.Replace("<","[<]");
			sb.Replace("+","[+]");
			sb.Replace("-","[-]");
			sb.Replace("*","[*]");
			sb.Replace("%","[%]");
			sb.Replace("&","[&]");
			sb.Replace("|","[|]");
			sb.Replace("^","[^]");
			sb.Replace("'","[']");
			sb.Replace("\"","[\"]");
			sb.Replace(@"\n",@"[\n]");
			sb.Replace(@"\t",@"[\t]");
			sb.Replace(@"\r",@"[\r]");

			return sb.ToString() ;
		}
	}
}
