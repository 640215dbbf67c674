/*
 * Builds a WHERE clause for the business header table in a dialog and hands it back to the opener.
 * The user picks a field, an operator and a value, which is either typed or chosen from the
 * distinct values already in the table. Each Add appends one condition line to txtFilterClause,
 * which is mirrored in ViewState. OK test-runs the clause with a top 0 query. If the database
 * accepts it, the clause is stored in Session as EventArg with Event set to Filter,
 * window.returnValue is set, and the dialog closes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration ;
using Microsoft.Web.UI.WebControls;
namespace brametra.inventory.Purchase
{
	/// <summary>
	/// directincome_filter_frame 的摘要说明。
	/// </summary>
	public class directincome_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// The connection is opened only around the OK test query and is closed on both paths.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection (ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]); 
		protected Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause is restored from ViewState on every request, so the conditions appended
			// so far survive postbacks.
			this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置用户代码以初始化页面
		
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect (Request.ApplicationPath.ToString()+"/PleaseLogin.aspx");
				Response.End();
			}
			// First load only. The field list gets three column names, each used as both text and
			// value. The logic list stays disabled until a first condition exists.
			if(!this.Page.IsPostBack)
			{
				this.ddlLogic.Enabled=false;
											
				string[] a=new string[3] ;
				a[0]="单据编号";
				a[1]="单据日期";
				a[2]="状态";	
				ListItem a_list;
				a_list =new ListItem(a[0],a[0]); 									
				this.ddlField.Items.Add (a_list) ;								
				a_list =new ListItem(a[1],a[1]); 									
				this.ddlField.Items.Add (a_list) ;	
				a_list =new ListItem(a[2],a[2]); 									
				this.ddlField.Items.Add (a_list) ;	
			}
			
		}

		#region 关闭处理窗口
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			///取消
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}

			///添加条件从句
			if (sender.ToString()=="ToolbarButton - btnAdd")
			{//点击添加按钮后激活逻辑下拉框
				this.ddlLogic.Enabled=true;
				string strUserValue;
				// The value comes from whichever input is visible: the free-text box, or the
				// member list shown after Choose.
				if(this.txtFilterValue.Visible==true)
				{
					strUserValue=this.txtFilterValue.Text.Trim();
				}
				else
				{
					strUserValue=this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;
				}
				if(strUserValue=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				// Single quotes are doubled for the SQL literal. 包含 wraps the value in %
				// wildcards; for example, ab becomes %ab%.
				strUserValue=strUserValue.Replace("'","''");
				if(this.ddlOperator.SelectedItem.Text=="包含")
				{
					strUserValue="%"+strUserValue+"%";
				}
				// The 确定 button is enabled by its caption once a condition exists.
				if(this.Toolbar1.Items[0].Enabled==false)
				{
					UIUtil.EnableToolbarButton(this.Toolbar1,"确定",true);
				}
				// Each line is logic value + field value + operator value + quoted value +
				// newline. For example, with an empty logic entry, field 单据编号, operator value =
				// and value A1, the line reads 单据编号='A1'.
				this.txtFilterClause.Text =this.txtFilterClause.Text+this.ddlLogic.SelectedItem.Value+this.ddlField.SelectedItem.Value+this.ddlOperator.SelectedItem.Value;
				this.txtFilterClause.Text=this.txtFilterClause.Text+"'"+strUserValue+"' \n";
				ViewState["FilterClause"] = this.txtFilterClause.Text;
				// After the first condition the logic list leaves index 0, so the next condition
				// starts with the entry at index 1 unless the user picks another.
				if(this.ddlLogic.SelectedIndex ==0)this.ddlLogic.SelectedIndex =1;

				if(this.ddlField.SelectedItem.Text=="开关")
				{
					if(strUserValue!="0" && strUserValue!="1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
					if(this.ddlOperator.SelectedItem.Text=="包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}
					if(this.Toolbar1.Items[0].Enabled==false)
					{
						UIUtil.EnableToolbarButton(this.Toolbar1,"确定",true);
					}
					this.txtFilterClause.Text =this.txtFilterClause.Text +this.ddlLogic.SelectedItem.Value+ this.ddlField.SelectedItem.Text+this.ddlOperator.SelectedItem.Text;
					this.txtFilterClause.Text =this.txtFilterClause.Text+strUserValue+" \n";
					ViewState["FilterClause"] = this.txtFilterClause.Text;
					if(this.ddlLogic.SelectedIndex ==0)this.ddlLogic.SelectedIndex =1;

				}
			}	
			///选择及编辑
			if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] is the Choose button. Its caption toggles between 选择 and 编辑 and decides
				// which value input is visible.
				Microsoft.Web.UI.WebControls.ToolbarButton TBtnAdd=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(TBtnAdd.Text=="选择")
				{
                    TBtnAdd.Text="编辑";
					TBtnAdd.ImageUrl="../../images/edit.png"	;	
					this.txtFilterValue.Visible=false;
					this.ddlFieldMembers.Visible=true;
					// Called directly so that the member list is filled for the current field when
					// it is first shown.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					TBtnAdd.Text="选择";
					TBtnAdd.ImageUrl="../../images/choose.png"	;
					this.txtFilterValue.Visible=true;
					this.ddlFieldMembers.Visible=false;
				}
			}

			///清除
			if (sender.ToString()=="ToolbarButton - btnClear")
			{
				// Clear resets everything Add builds up: the clause in both the text box and
				// ViewState, the logic list and the OK button.
				this.ddlLogic.SelectedIndex =0;
				this.ddlLogic.Enabled=false;
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",false);
				this.txtFilterClause.Text ="";
				ViewState["FilterClause"] = "";
			}	
			///确定
          	if (sender.ToString()=="ToolbarButton - btnOK")
			{

				SqlCommand myCommand=new SqlCommand();
				myCommand.Connection =this.sqlConnection1 ;         
				// top 0 returns no rows, so this only checks that the database accepts the clause.
				// Any exception is reported as a format error, and the dialog stays open.
				myCommand.CommandText="select  top 0 * from 仓储库存_业务主表  where " + txtFilterClause.Text;
				this.sqlConnection1.Open();
				SqlDataReader myReader;
				try
					{
						myReader=myCommand.ExecuteReader(); 
					}
				catch
				{
						JSUtil.Alert(this,"筛选字符串格式错误！"); 
						this.sqlConnection1.Close();
						return;
					}								
				myReader.Close();
				this.sqlConnection1.Close();		
				// directcomein_top's Page_Load handles Event=Filter by relabelling its filter
				// button and submitting the left frame.
				Session.Add("Event","Filter");
				Session.Add("EventArg",this.txtFilterClause.Text);	
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");			
				JSUtil.CloseWindow(this);
			}					
			
		}
		#endregion

		/// <summary>
		/// Refills the member list with the sorted distinct values of the chosen column, and does
		/// nothing while the list is hidden. The column name from ddlField goes directly into both
		/// SELECT and ORDER BY.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.ddlFieldMembers.Visible==false)return;
			string strSelectSql= "Select distinct " + this.ddlField.SelectedItem.Text+  "  FROM  仓储库存_业务主表 where 业务编号='6302' and    (状态='OP'  or 状态='CL') and upper(有无订单)='S'  order by " + this.ddlField.SelectedItem.Text ; 

			DBZenberia dbh=new DBZenberia();
			dbh.ExecuteSelectCommand(strSelectSql,"仓储库存_业务主表");
			DataTable dt;
			dt=dbh.theDataSet.Tables["仓储库存_业务主表"];
			this.ddlFieldMembers.Items.Clear();
			ListItem ls;

         	for(int i=0;i<dt.Rows.Count;i++)
			{	
				// Index 2 is the 状态 column. Its OP and CL codes get readable captions (未改库存,
				// 已改库存), while the item value stays the raw code, so the clause compares against
				// OP or CL.
				if(this.ddlField.SelectedIndex!=2)
				{
					ls=new ListItem(dt.Rows[i][0].ToString(),dt.Rows[i][0].ToString()); 
				}
				else
				{
					ls=new ListItem(dt.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),dt.Rows[i][0].ToString()); 
				}
				this.ddlFieldMembers.Items.Add (ls);						
				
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
