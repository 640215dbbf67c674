/*
 * Lists department numbers and names from 基础信息_部门编号 in a grid in the frame_main frame of a
 * selection popup, and hands the user's pick back through session state. branch_choose_main_Init
 * builds one bound column for each entry of strs, and both queries select exactly those columns,
 * so the names in strs must match the table's column names. A single click stores the first cell
 * in Session["Selection"] and resubmits the branch_choose_top form in frame_top. A double click
 * stores it in Session["strDepartmentID"] and closes the window. On a postback, Session["Event"]
 * decides whether the grid is reloaded, and this page clears that key after running a ShowAll or
 * Search event.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// branch_choose_main 的摘要说明。
	/// </summary>
	public class branch_choose_main : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Column names used by both the grid columns and the SQL text; they are filled in
		/// branch_choose_main_Init, which runs before Page_Load reads them.
		/// </summary>
		protected string[] strs;
		protected brametra.CustomControl.DataGridPro DataGridPro1;


		private void ShowSearchResult()
		{
			SqlCommand command=new SqlCommand();
			command.Connection=sqlConnection1;
			command.CommandText="SELECT "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				command.CommandText=command.CommandText+","+strs[i];
			}
			command.CommandText+="  from 基础信息_部门编号 where "+strs[0]+" like @EventArg";
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				command.CommandText+="  or "+strs[i]+" like @EventArg";

			}
			// Only the column names are joined into the text; the user's term goes in as a
			// parameter value. Session["EventArg"] must hold a value before a Search event reaches
			// this page.
			command.Parameters.Add(new SqlParameter("@EventArg","%"+Session["EventArg"].ToString()+"%"));
			sqlConnection1.Open();
			SqlDataReader dataReader=command.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dataReader)
		{
			this.DataGridPro1.DataSource=dataReader;
			this.DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			SqlCommand command=new SqlCommand();
			command.Connection=sqlConnection1;
			command.CommandText="SELECT "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				command.CommandText=command.CommandText+","+strs[i];
			}
			command.CommandText+="  from 基础信息_部门编号 order by 部门编号";
			sqlConnection1.Open();
			SqlDataReader dataReader=command.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}


		#region B-S模式代码

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			//记录用户链状态
			string strTemp;
			int i=this.DataGridPro1.GetFirstSelectedItemIndex();
			// -1 means no row is selected, so the stored selection is dropped and the top frame is
			// resubmitted to reflect that.
			if(i==-1)
			{
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].branch_choose_top");
				return;
			}

			// Cell 0 is the first bound column, the department number.
			strTemp=this.DataGridPro1.theDataGrid.Items[i].Cells[0].Text;
			// Empty cells render as &nbsp;, which is stripped so an empty number is stored as "".
			strTemp=strTemp.Replace("&nbsp;","");
		
			Session.Add("Selection",strTemp);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].branch_choose_top");

		}


		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string strTemp;
			int i=this.DataGridPro1.GetFirstSelectedItemIndex();
			strTemp=this.DataGridPro1.theDataGrid.Items[i].Cells[0].Text;
			strTemp=strTemp.Replace("&nbsp;","");
			
			// branch_main picks this key up on its next load, fills its department field from it
			// and then removes the key.
			Session.Add("strDepartmentID",strTemp);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);

		}

		#endregion
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			#region B-S模式代码

			this.DataGridPro1.functionSelectedIndexChangedEventHandler+= new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.OnDblClick+=new CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			#endregion
			// On postbacks the list is reloaded only when Session["Event"] asks for it below.
			if(!this.Page.IsPostBack)
			{
				ShowAll();
			}

			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						// Clearing the event stops the same reload from repeating on the next
						// postback of this frame.
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
					default:
						break;
				}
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.branch_choose_main_Init);

		}
		#endregion
		//初始化
		private void branch_choose_main_Init(object sender, System.EventArgs e)
		{
				this.DataGridPro1.bAllowMultiSelection=false;
				this.DataGridPro1.szColumnsWidth="60,180";
			if(!this.Page.IsPostBack)
			{
				this.DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			}

				strs=new string[2];
				strs[0]="部门编号";
				strs[1]="部门名称";

			
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn BoundColumn=new System.Web.UI.WebControls.BoundColumn();
				BoundColumn.HeaderText=strs[i];
				BoundColumn.DataField=strs[i];
				this.DataGridPro1.theDataGrid.Columns.Add(BoundColumn);
			}
		}
	}
}
