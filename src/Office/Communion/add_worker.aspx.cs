/*
 * Lets a user pick recipients from department employee lists and hands the picks back through
 * session state. On first load Show_ListBox fills ListBox1 with department names, and Page_Load
 * writes each department's employee names into TextBox1. A request with cg=true and txt=ListBox1
 * rebuilds ListBox2 and HiddenListBox3 for the department named in Hidden1. The OK button stores
 * TEXTAREA1 and HiddenTEXTAREA2 in session and closes the dialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.Communion
{
	/// <summary>
	/// Worker_choose_frame 的摘要说明。
	/// </summary>
	public class Worker_choose_frame : System.Web.UI.Page
	{
	    protected System.Web.UI.WebControls.ListBox ListBox1;
		protected System.Web.UI.WebControls.ListBox ListBox2;
	    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	    protected System.Data.DataTable DTable;
	    protected System.Web.UI.HtmlControls.HtmlTextArea TEXTAREA1;
	    protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
	    protected System.Web.UI.WebControls.ListBox HiddenListBox3;
	    protected System.Web.UI.HtmlControls.HtmlTextArea HiddenTEXTAREA2;
	    
	    protected System.Web.UI.WebControls.TextBox TextBox1;

		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
				if(Session["uid"]==null || Session["uid"].ToString()=="")
				{
					Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
					Response.End(); 
				}
				if(!IsPostBack)
				{
					Show_ListBox();  
					// Runs after Show_ListBox, so TextBox1 holds one segment per ListBox1 item in
					// the same order: each name is followed by a comma and each department is
					// closed by a slash. Department A with Zhang and Li, then department B with
					// nobody, gives "Zhang,Li,//".
					for(int f=0;f<ListBox1.Items.Count;f++)
					{
							string strSql;
							DataTable DTable;
							strSql=" select 基础信息_员工编号.员工姓名,基础信息_员工编号.员工编号";
							// Quotes in the department name are doubled so the value stays inside
							// the SQL literal; O'Neil becomes O''Neil.
							strSql+="  from 基础信息_部门编号 ,基础信息_员工编号 "+"where 基础信息_员工编号.部门编号=基础信息_部门编号.部门编号 and 基础信息_部门编号.部门名称='"+ListBox1.Items[f].ToString().Replace("'","''")+"'";
						
							DBZenberia db=new DBZenberia();
							db.ExecuteSelectCommand(strSql,"部门编号_员工编号");
							DTable=db.theDataSet.Tables["部门编号_员工编号"];
							if(DTable!=null)
							{	
								for(int i=0;i<DTable.Rows.Count;i++)
								{
									TextBox1.Text+=DTable.Rows[i][0].ToString()+",";
								}
							}
							TextBox1.Text+="/";
					}
					TEXTAREA1.Value="";
					HiddenTEXTAREA2.Value="";
				}
				if(Request.QueryString["cg"] == "true")		
				{
					if(Request.QueryString["txt"]=="ListBox1" && Hidden1.Value!=null)
					{
						Show_ListBox2(Hidden1.Value);
					}
					// Cleared whenever cg is true, whether or not ListBox2 was rebuilt.
					Hidden1.Value = null;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		private void Show_ListBox()
		{
			string strSql=" select 部门名称,部门编号 from 基础信息_部门编号 ";
			DBZenberia db;
			db=new DBZenberia();
			db.ExecuteSelectCommand(strSql,"基础信息_部门编号");
			DTable=db.theDataSet.Tables["基础信息_部门编号"];
			if(DTable!=null)
			{	
				for(int i=0;i<DTable.Rows.Count;i++)
				{
					ListBox1.Items.Add(DTable.Rows[i]["部门名称"].ToString());
				}
			}
			
		}
		private void Show_ListBox2(string str)
		{
			string strSql=" select 基础信息_员工编号.员工姓名,基础信息_员工编号.员工编号 from 基础信息_部门编号 ,基础信息_员工编号 "+ "where 基础信息_员工编号.部门编号=基础信息_部门编号.部门编号 and 基础信息_部门编号.部门名称='"+str.Replace("'","''")+"'";
			DBZenberia db;
			db=new DBZenberia();
			db.ExecuteSelectCommand(strSql,"部门编号_员工编号");
			DTable=db.theDataSet.Tables["部门编号_员工编号"];
			if(DTable!=null)
			{
				HiddenListBox3.Items.Clear();
				// Both lists are rebuilt only when the query returned a table. Removing the first
				// item until none remain empties ListBox2. Names and employee numbers are then
				// added at matching indexes, so HiddenListBox3 item i holds the number for
				// ListBox2 item i.
				while(ListBox2.Items.Count>0)
				{
					ListBox2.Items.Remove(ListBox2.Items[0].ToString());
				}
				for(int i=0;i<DTable.Rows.Count;i++)
				{
					ListBox2.Items.Add(new ListItem(DTable.Rows[i]["员工姓名"].ToString()));
					HiddenListBox3.Items.Add(new ListItem(DTable.Rows[i]["员工编号"].ToString()));
					
				}
			}
		}

		private void Toolbar1_ButtonClick(object sender,EventArgs e)
		{
			// Buttons are told apart by comparing sender.ToString() with "ToolbarButton - "
			// followed by the button id.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			
			if(sender.ToString()=="ToolbarButton - btnOk")
			{
				// Nothing is stored and the window stays open while TEXTAREA1 is empty.
				if(TEXTAREA1.Value=="")
				{
					JSUtil.Alert(this,"请选择要发送的人！");
					return;
				}

				// Session.Add overwrites any earlier WorkerID and WorkerNum values, so only the
				// latest pick is kept.
				Session.Add("WorkerID",TEXTAREA1.Value);
				Session.Add("WorkerNum",HiddenTEXTAREA2.Value);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseParent(this);
			}
		}
	}
}
