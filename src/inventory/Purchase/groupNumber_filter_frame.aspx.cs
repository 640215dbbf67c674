/*
 * Lets the user build a filter clause one condition at a time from a field, an operator and a
 * value. The growing text is kept in txtFilterClause and mirrored into ViewState, so each load
 * restores it. Values come from the text box or, after the choose button switches the view, from a
 * drop-down that lists the distinct values of the chosen field. That list is narrowed by the
 * Session condition copied into ViewState on first load. OK test-runs the clause against the stock
 * table and, if it parses, hands it back through Session under Event and EventArg before closing
 * the window.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	
	public class groupNumber_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;

		private void Page_Load(object sender, System.EventArgs e)
		{			
			// This runs before the login check on every request, so the clause text always shows
			// the last value that the add or clear buttons saved into ViewState.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request .ApplicationPath +"/PleaseLogin.aspx");
				Response.End();			
			}

			if(!Page .IsPostBack)
			{
				// strWhere is copied only on the first load, and later postbacks read it from
				// ViewState. An empty string means the distinct-value query gets no where part.
				if(Session["strWhere"]!=null)
					ViewState["strWhere"]=Session["strWhere"];
				else
					ViewState["strWhere"]="";

				ddlLogic .Enabled =false;

				// Each entry serves as both text and value, so the value goes straight into the
				// generated clause and into the distinct-value query as a column name.
				string[] arr={"批次编号","现有数量","分配数量"};
				ListItem obj;
				for(int i=0;i<=arr.GetUpperBound(0);i++)
				{
					obj=new System.Web.UI.WebControls.ListItem(arr[i],arr[i]);
					ddlField .Items .Add (obj);
				}
                
				
			}
			

		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() =="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);			
			}

			if(sender.ToString() =="ToolbarButton - btnAdd")
			{
				ddlLogic .Enabled =true;

				string strFieldValue;
				if(txtFilterValue .Visible)
					strFieldValue=txtFilterValue .Text.Trim();
				else
					strFieldValue=ddlFieldMembers .SelectedItem .Value;

				if(strFieldValue=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				
				// Doubling single quotes keeps the value inside one quoted literal: ab'c becomes
				// ab''c.
				strFieldValue=strFieldValue .Replace("'","''");

				// For the operator shown as 包含, the value is wrapped in percent signs, so ab
				// becomes %ab%.
				if(ddlOperator .SelectedItem .Text=="包含")
					strFieldValue="%" +strFieldValue +"%";

				if(Toolbar1.Items [0].Enabled==false)
					UIUtil .EnableToolbarButton(Toolbar1,"确定",true);

				
				//生成条件语句
				txtFilterClause .Text +=ddlLogic .SelectedItem .Value + ddlField .SelectedItem .Value+ddlOperator .SelectedItem .Value;
				txtFilterClause .Text +="'" + strFieldValue  +"' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;
				
				// After the first condition the logic list leaves index 0, so every later
				// condition is prefixed with the value of the item then selected.
				if(ddlLogic .SelectedIndex==0)
					ddlLogic .SelectedIndex =1;


				//如果字段类型为开关时
				if(ddlField .SelectedItem .Text =="开关")
				{
					if(strFieldValue !="0" && strFieldValue !="1")					
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;	
					}

					if(ddlOperator .SelectedItem .Text =="包含")					
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;	
					}

					if(Toolbar1.Items [0].Enabled==false)
						UIUtil .EnableToolbarButton(Toolbar1,"确定",true);
				
					//生成条件语句
					txtFilterClause .Text +=ddlLogic .SelectedItem .Value + ddlField .SelectedItem .Text+ddlOperator .SelectedItem .Text;
					txtFilterClause .Text +=strFieldValue  +" \n";
					ViewState["FilterClause"] = txtFilterClause.Text;
					
					if(ddlLogic .SelectedIndex==0)
						ddlLogic .SelectedIndex =1;
				}
				

				
			}


			if(sender.ToString() =="ToolbarButton - btnChoose")
			{
				ToolbarButton but1;
				but1=(ToolbarButton)Toolbar1.Items [2];
				if(but1.Text=="选择")
				{
					but1 .Text ="编辑";
					but1.ImageUrl="../../images/edit.png";

					txtFilterValue .Visible =false;
					ddlFieldMembers.Visible =true;

					// Called directly with null arguments to fill the value list for the field
					// already selected, since no selection change event fires here.
					ddlField_SelectedIndexChanged(null,null);

				}
				else
				{
					but1 .Text ="选择";
					but1.ImageUrl="../../images/choose.png";

					txtFilterValue .Visible =true;
					ddlFieldMembers.Visible =false;
				}
			}

			
			if(sender.ToString() =="ToolbarButton - btnClear")
			{
				ddlLogic .SelectedIndex =0;
				UIUtil .EnableToolbarButton(Toolbar1,"确定",false);
				ddlLogic .Enabled =false;				
				txtFilterClause .Text ="";
				ViewState["FilterClause"] = "";
			}

			    
			if(sender.ToString() =="ToolbarButton - btnOK")
			{

				SqlCommand sqlCmd1=new SqlCommand();
				sqlCmd1.Connection =sqlConnection1;
				
				// Selecting top 0 rows returns no data but makes the server parse the clause. A
				// malformed clause therefore fails in ExecuteReader and is reported instead of
				// being returned.
				sqlCmd1.CommandText ="select  top 0 * from 仓储库存_物料数量  where " + txtFilterClause .Text;				
				sqlConnection1.Open();
				SqlDataReader dr;

				try 
				{
					dr=sqlCmd1.ExecuteReader();
				}
				catch
				{
					JSUtil .Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}

				dr .Close();
				sqlConnection1.Close();


				Session.Add ("Event","Filter");
				Session.Add ("EventArg",txtFilterClause .Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Skips the query while the value drop-down is hidden, since only choose mode shows
			// its items.
			if(!ddlFieldMembers.Visible)
				return;
			string strSql;
			// For 批次编号 and an empty strWhere, this yields: Select distinct 批次编号 FROM 仓储库存_物料数量
			// order by 批次编号.
			strSql="Select distinct " + ddlField .SelectedItem .Value +"  FROM    仓储库存_物料数量";
			if(ViewState["strWhere"] .ToString() !="")
				strSql +=" where  " + ViewState["strWhere"] .ToString() ;

			strSql +=" order by " + ddlField  .SelectedItem .Text;
			
			DBZenberia Db=new DBZenberia();
			Db .ExecuteSelectCommand (strSql,"仓储库存_物料数量");
			
			DataTable dTable;
			dTable=Db.theDataSet .Tables ["仓储库存_物料数量"];
			
			// The list is cleared first, so a query with no rows leaves it empty. Each row's first
			// column supplies both text and value.
			ddlFieldMembers.Items .Clear();
			ListItem li;
			for (int i=0; i<dTable.Rows .Count; i++)
			{			
				li=new ListItem(dTable.Rows[i][0].ToString() ,dTable.Rows[i][0].ToString());
				ddlFieldMembers.Items.Add(li);
			}

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
