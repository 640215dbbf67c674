/*
 * Builds a filter clause for a parent window. Field names come from the session list "AllFields",
 * and each condition's value is either typed in or picked from the distinct values stored in the
 * database. Each Add appends one condition line to txtFilterClause and saves the whole text in
 * ViewState, so it survives postbacks. OK hands the text back through the session keys "Event" and
 * "EventArg", sets window.returnValue and closes the window. Init fills the field list before Load
 * restores the clause and enforces login.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace brametra.ProductData.StandardCost
{
	public class reducecost_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		/// <summary>
		/// Only ddlField_SelectedIndexChanged uses this connection, opening and closing it for each
		/// value lookup.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;


		private void Page_Load(object sender, System.EventArgs e)
		{
            // Convert.ToString turns a missing ViewState entry into an empty string, so the first
            // visit shows an empty clause.
            this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
            if (Session["uid"] == null || Session["uid"].ToString().Equals(""))
            {
                // Response.End stops the request here, so no toolbar handler runs for a user who
                // is not logged in.
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

		}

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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.reducecost_filter_frame_Init);

		}
		/// <summary>
		/// Runs before view state and posted data load, so the posted field selection can match the
		/// items added here. Without a uid it leaves the list empty, and Page_Load then redirects.
		/// </summary>
		private void reducecost_filter_frame_Init(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			if (Session["uid"] == null || Session["uid"].ToString().Equals(""))
				return;
			DropDownlist_Init(ddlField);
		}
		/// <summary>
		/// Each name serves as both text and value. A new ListItem is made after each Add so items
		/// never share one instance. Selecting Items[0] needs at least one name in "AllFields".
		/// </summary>
		private void DropDownlist_Init(System.Web.UI.WebControls.DropDownList ddlField)
		{
			string[] strFields;
			int i;
			System.Web.UI.WebControls.ListItem li;
			li=new System.Web.UI.WebControls.ListItem();
			strFields=(string[])Session["AllFields"];
			for(i=0;i<strFields.Length;i++)
			{
				li.Text=strFields[i];
				li.Value=strFields[i];
				ddlField.Items.Add(li);
				li=new System.Web.UI.WebControls.ListItem();				
			}
			this.ddlField.Items[0].Selected=true;
		}
	
		/// <summary>
		/// Exact, case-sensitive linear search. An empty array returns false.
		/// </summary>
		protected bool InStrArray(string str,string[] strarry)
		{
			int i;
			for(i=0;i<=strarry.GetUpperBound(0);i++)
				if(strarry[i]==str)
					return true;
			return false;
		}
		/// <summary>
		/// Picks the action by the sender's ToString text, "ToolbarButton - " followed by the
		/// button id.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//若点击Button Cancel，关闭打开的窗口
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string strfilter;
				// btnChoose sets which input is visible, and that decides where the value comes
				// from.
				if(txtFilterValue.Visible==true)
					strfilter=txtFilterValue.Text.Trim();
				else
					strfilter=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				if(strfilter=="")
				{
					JSUtil.Alert(this,"请重新选择字段！");
					return;
				}
				// A field not in the session list is silently ignored, and the clause stays
				// unchanged.
				if(InStrArray(ddlField.SelectedItem.Text,((string[])Session["AllFields"])) )
				{
					// Quotes are doubled for a SQL literal. For 包含, LIKE wildcards are escaped and
					// the value is wrapped in %, so a%b becomes %a[%]b%.
					strfilter=strfilter.Replace("'","''");
					if(ddlOperator.SelectedItem.Text=="包含")
						strfilter="%" + this.FormatSpecialString(strfilter) +"%";
					if(this.Toolbar1.Items[0].Enabled == false)
						this.Toolbar1.Items[0].Enabled = true;
					// Each line reads logic value, field, operator value, quoted value, then a
					// newline.
					txtFilterClause.Text +=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
					txtFilterClause.Text +="'"+strfilter+"' \n";
					ViewState["FilterClause"] = this.txtFilterClause.Text;
					// After the first condition the logic list moves from index 0 to index 1, so
					// later lines start with a connective.
					if(this.ddlLogic.SelectedIndex==0)
						this.ddlLogic.SelectedIndex=1;
				}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] is the choose button, and its text records which input mode is active.
				Microsoft.Web.UI.WebControls.ToolbarButton btn= (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(btn.Text=="选择")
				{
					btn.Text="编辑";
					btn.ImageUrl="../../images/edit.png";
					this.txtFilterValue.Visible=false;
					this.ddlFieldMembers.Visible=true;
					// Loads the distinct values for the current field straight away.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btn.Text="选择";
					btn.ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible=true;
					this.ddlFieldMembers.Visible=false;
				}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				this.txtFilterClause.Text="";
				ViewState["FilterClause"] = "";
				// Items[0] is turned on by the first Add and off again here.
				this.Toolbar1.Items[0].Enabled = false;
				this.ddlLogic.SelectedIndex=0;
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				Session.Add("Event","Filter");
				Session.Add("EventArg",this.txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		/// <summary>
		/// Runs only while the member list is visible. Fields in strVarty read from 物料档案_基本档案, with
		/// 子项编号 mapped to the 物料编号 column. Fields in strValue read from 计划成本_成本主表. 级次 gets a single
		/// blank item.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string[] strVarty,strValue;
            Microsoft.Web.UI.WebControls.ToolbarButton btn= (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
			strVarty=new string[4];
			strVarty[0]="子项编号";
			strVarty[1]="物料名称";
			strVarty[2]="物料规格";
			strVarty[3]="物料序号";
			strValue=new string[6];
			strValue[0]="当前材料增值";
			strValue[1]="计划材料增值";
			strValue[2]="当前人工增值";
			strValue[3]="计划人工增值";
			strValue[4]="当前制造增值";
			strValue[5]="计划制造增值";
			if(!ddlFieldMembers.Visible)
				return;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=this.sqlConnection1;
			if(InStrArray(ddlField.SelectedItem.Text,strVarty))
			{
				if (ddlField.SelectedItem.Text.Trim() == "子项编号")
				{
					//按升序排列
					cmd.CommandText="select distinct 物料编号 from 物料档案_基本档案 order by 物料编号 ";
				}
				else
				{
					//按升序排列
					cmd.CommandText="select distinct "+ddlField.SelectedItem.Text+" from 物料档案_基本档案 ";
					cmd.CommandText+=" order by "+ddlField.SelectedItem.Text;
				}
			}
            if (InStrArray(ddlField.SelectedItem.Text, strValue))
            {

                cmd.CommandText = "select distinct " + ddlField.SelectedItem.Text + " from 计划成本_成本主表 ";
                cmd.CommandText += " order by " + ddlField.SelectedItem.Text;
            }
			if(ddlField.SelectedItem.Text.ToString().Equals("级次"))
			{
				cmd.CommandText=null;
				this.ddlFieldMembers.Items.Clear();
				this.ddlFieldMembers.Items.Add("");
			}
			// With no query the page falls back to free-text entry.
			if((cmd.CommandText==null)||(cmd.CommandText==""))   
			{
				btn.Text="选择";
				btn.ImageUrl="../../images/choose.png";
				this.txtFilterValue.Visible=true;
				this.ddlFieldMembers.Visible=false;
			}
			this.sqlConnection1.Open();
			SqlDataReader dr;
			try
			{
				dr=cmd.ExecuteReader();
			}
			catch
			{
				// If the query fails, the list is left with one blank item and the connection is
				// closed.
				this.ddlFieldMembers.Items.Clear();
				this.ddlFieldMembers.Items.Add("");
				this.sqlConnection1.Close();
				return;
			}
			this.ddlFieldMembers.Items.Clear();
			while(dr.Read())
				this.ddlFieldMembers.Items.Add(dr[0].ToString().Trim());			
			dr.Close();
			this.sqlConnection1.Close();
		}
 
		#region 格式化特殊字符。例如：'，[，]，%，_
		/// <summary>
		/// 格式化特殊字符。例如：'，[，]，%，_
		/// </summary>
		protected string FormatSpecialString(string SpecialString)
		{
			// Order matters: ']' becomes '?' before any bracket-wrapping adds ']' characters, and
			// '[' is wrapped before the rest so their brackets are not wrapped again. For example,
			// 50% becomes 50[%].
			System.Text.StringBuilder str = new System.Text.StringBuilder();
			str.Append(SpecialString);
			str.Replace("]","?");
			str.Replace("[","[[]");
			str.Replace("~","[~]");
			str.Replace("(","[(]");
			str.Replace(")","[)]");
			str.Replace("#","[#]");
			str.Replace("\\","[\\]");
			str.Replace("/","[/]");
			str.Replace("=","[=]");
			str.Replace(">","[>]");
			str.Replace("<","[<]");
			str.Replace("+","[+]");
			str.Replace("-","[-]");
			str.Replace("*","[*]");
			str.Replace("%","[%]");
			str.Replace("&","[&]");
			str.Replace("|","[|]");
			str.Replace("^","[^]");
			str.Replace("\"","[\"]");
			str.Replace("\\n","[\\n]");
			str.Replace("\\t","[\\t]");
			str.Replace("\\r","[\\r]");
			return str.ToString();
		}
		#endregion
	}
}
