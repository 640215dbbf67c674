/*
 * Builds a SQL filter clause in a popup and hands it back to the opener through session state.
 * Each Add appends one condition (connector, field, operator, quoted value) to txtFilterClause,
 * and copies the text to ViewState because Page_Load reloads the box from there on every request.
 * Choose swaps the typed value box for a dropdown filled with the distinct values of the chosen
 * field. OK test-runs the clause in a "top 0" query, and only if that succeeds does it store Event
 * and EventArg in Session, set window.returnValue and close the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls ;
using System.Data.SqlClient;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// untreadhave_filter_frame 的摘要说明。
	/// </summary>
	public class untreadhave_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		/// <summary>
		/// Opened only in the OK branch, and closed on both its success and failure paths.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs before the login check, so the accumulated clause is restored on every request.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{			    
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			if (!Page.IsPostBack)
			{
				// Index 0 of ddlLogic is the connector used for the first condition. Add moves it
				// to 1, and Clear moves it back to 0.
				ddlLogic.Enabled = false;
				
				string [] arrFields={"单据编号","单据日期","状态"};
				ListItem li=new ListItem(arrFields[0],arrFields[0]);
				ddlField.Items.Add(li);
				li=new ListItem(arrFields[1],arrFields[1]);
				ddlField.Items.Add(li);
				// The value qualifies 状态 with the table name while the text stays plain. The
				// clause uses Value, and ddlField_SelectedIndexChanged uses Text.
				li=new ListItem(arrFields[2],"仓储库存_业务主表." + arrFields[2]);
				ddlField.Items.Add(li);
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, for example "ToolbarButton -
			// btnCancel".
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")//增加
			{
				ddlLogic.Enabled = true;

				//筛选值
				string s;
				// Which input is visible depends on the Choose toggle below.
				if(txtFilterValue.Visible)
				{
					s=txtFilterValue.Text.Trim();
				}
				else
				{
					s=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if(s=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return ; 
				}
				// Doubles single quotes so the value stays inside the quotes added below. For
				// example, O'K becomes O''K.
				s=s.Replace("'","''");

				//条件
				if(ddlOperator.SelectedItem.Text=="包含")
				{
					// For example, A1 becomes %A1%.
					s="%" + s + "%";
				}

				// Items[0] is checked here, but the button is enabled by its text "确定".
				if(!Toolbar1.Items[0].Enabled)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true); 
				}

                // Picking 状态 with value OP gives the connector value, then 仓储库存_业务主表.状态, then the
                // operator value, then 'OP' and a newline.
                txtFilterClause.Text+=ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value ; 
                txtFilterClause.Text+="'" + s + "' \n" ; 
                ViewState["FilterClause"]=txtFilterClause.Text;
                if(ddlLogic.SelectedIndex==0)
                {
                    ddlLogic.SelectedIndex=1;
                }

                if ( ddlField.SelectedItem.Text == "开关" )
                {
                    if ( (s != "0") && (s != "1") )
                    {
                        JSUtil.Alert(this,"筛选值必须为0或1！");
                        return ; 
                    }

                    if ( ddlOperator.SelectedItem.Text == "包含" )
                    {
                        JSUtil.Alert(this,"筛选条件不能为“包含”！");
                        return ; 
                    }
                    if(!Toolbar1.Items[0].Enabled)
                    {
                        UIUtil.EnableToolbarButton(Toolbar1,"确定",true); 
                    }
                    txtFilterClause.Text+=ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Text ; 
                    txtFilterClause.Text+=s + " \n" ; 
                    ViewState["FilterClause"]=txtFilterClause.Text;
                    if(ddlLogic.SelectedIndex==0)
                    {
                        ddlLogic.SelectedIndex=1;
                    }
                }
           }
			else if(sender.ToString()=="ToolbarButton - btnChoose")//选择
			{
				// Items[2] is the Choose button, and its current text decides which way to toggle.
				Microsoft.Web.UI.WebControls.ToolbarButton toobarbutton1=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(toobarbutton1.Text=="选择")
				{
					toobarbutton1.Text="编辑"; 
					toobarbutton1.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Called directly so the dropdown fills for the current field at once. The
					// handler returns early while the dropdown is hidden, so it must be made
					// visible first.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					toobarbutton1.Text="选择"; 
					toobarbutton1.ImageUrl="../../images/choose.png";					
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}           
			}
			else if(sender.ToString()=="ToolbarButton - btnClear")	//清除
			{
				ddlLogic.SelectedIndex=0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false); 
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")	//确定
			{
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = sqlConnection1;
				// "top 0" returns no rows, so this only checks that the clause runs. Any exception
				// in building or executing it shows an alert and keeps the dialog open.
				cmd.CommandText = "select  top 0 * from 仓储库存_业务主表 where ";
				sqlConnection1.Open();
				SqlDataReader sdr ; 
				try
				{
					cmd.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, cmd);
					sdr = cmd.ExecuteReader() ; 
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return ; 
				}
				//释放资源
				sdr.Close();
				sqlConnection1.Close();

				// untreadhave_left's Page_Load reads these keys and runs ShowFilterResult with the
				// clause.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!ddlFieldMembers.Visible)
			{
				return ; 
			}

			//检索字符串
			string strSql="" ; 
			string strField=ddlField.SelectedItem.Text ; 			
			// Lists distinct values over the same rows the list page shows: 业务编号='7102', 有无订单='R',
			// and 状态 OP or CL.
			strSql="Select distinct 仓储库存_业务主表." + strField + "  FROM  仓储库存_业务主表  where  业务编号='7102' and  有无订单='R' and     (仓储库存_业务主表.状态='OP' or 仓储库存_业务主表.状态='CL')     order by 仓储库存_业务主表." + strField ; 

			DBZenberia theDataBase=new DBZenberia();
			theDataBase.ExecuteSelectCommand(strSql,"仓储库存_业务主表");
			DataTable DT=theDataBase.theDataSet.Tables["仓储库存_业务主表"];

			ddlFieldMembers.Items.Clear();
			for(int i=0;i<DT.Rows.Count;i++)
			{
                ListItem li;
                // Index 2 is 状态. Only the displayed text maps OP and CL to 未改库存 and 已改库存, and the
                // value keeps the raw code for the clause.
                if ( ddlField.SelectedIndex != 2 )
                {
                    li=new ListItem(DT.Rows[i][0].ToString(),DT.Rows[i][0].ToString());
                }
                else
                {
                    li=new ListItem(DT.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),DT.Rows[i][0].ToString());
                }
				ddlFieldMembers.Items.Add(li);
			}
		}
	}
}
