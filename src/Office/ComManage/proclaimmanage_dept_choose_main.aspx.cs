/*
 * Lists department numbers and names in DataGridPro1, searches them, and records the chosen
 * numbers in Session["thingNumber"] for the toolbar frame. Init clears any stored selection and
 * builds two columns. Load checks the login, hooks the grid's selection and double-click handlers,
 * shows all departments on first load, and reacts to a session "ShowAll" or "Search" event. A
 * selection change stores the 部门编号 of every selected row and resubmits the top frame, which
 * enables OK only while a selection exists. A double click stores the first selected row and
 * closes the dialog with returnValue "SubmitForm".
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.Office.ComManage
{
	/// <summary>
	/// proclaimmanage_dept_choose_main 的摘要说明。
	/// </summary>
	public class proclaimmanage_dept_choose_main : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected string[] strs;
		protected DataGridPro DataGridPro1;
		
		
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,  bool[] arr_bSelection, int iMouseClickedRowIndex)
		{			
			// With nothing selected, the stored list is removed so the top frame's reload disables
			// its OK button.
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("thingNumber");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].proclaimmanage_dept_choose_top");
				return;
			}
				
			string[] ss=new string[DataGridPro1.SelectedItemCount];
			int index;
			// The column is found by its header name, so this keeps working if the column order in
			// Init changes.
			int index_bomNumber = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,"部门编号");
					
			// Selected rows are read with GetFirstSelectedItemIndex and then
			// GetNextSelectedItemIndex. ss.GetUpperBound(0) is SelectedItemCount - 1, so three
			// selected rows fill ss[0] to ss[2].
			index=DataGridPro1.GetFirstSelectedItemIndex();
			ss[0]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[index].Cells[index_bomNumber]);

			//*******	显示选中的部分	*******
			for(int i=1; i<=ss.GetUpperBound(0); i++)
			{
				index=DataGridPro1.GetNextSelectedItemIndex();
				ss[i]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[index].Cells[index_bomNumber]);
			}
			Session.Add("thingNumber",ss);
			
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].proclaimmanage_dept_choose_top");
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string[] ss=new string[DataGridPro1.SelectedItemCount];
			int index;
					
			index=DataGridPro1.GetFirstSelectedItemIndex();
			// Cell 0 is read directly. Init adds 部门编号 as the first column, so this is the
			// department number.
			ss[0]=DataGridPro1.theDataGrid.Items[index].Cells[0].Text;
			Session.Add("thingNumber",ss);
			
			// A returnValue of "SubmitForm" tells the opener to submit once the dialog closes.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
		


		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
            cmd.CommandText="select 部门编号,部门名称 from 基础信息_部门编号";

			// Each query opens the shared connection and closes it afterwards, and the reader is
			// closed before the connection.
			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void ShowSearchResult()
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
            cmd.CommandText="select 部门编号,部门名称 from 基础信息_部门编号 Where 部门编号 like @EventArg";
            cmd.CommandText+= " or  部门名称 like @EventArg";
			// The term is wrapped in % on both sides and sent as a parameter, so a row matches
			// when either column contains it. For example, "01" matches "A010".
			cmd.Parameters.Add(new SqlParameter("@EventArg","%"+Session["EventArg"].ToString()+"%"));

			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			// The handlers are attached on every request, postbacks included, because each request
			// builds a new page object.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick +=new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			if(!Page.IsPostBack)
			{
				ShowAll();
			}

			if(Session["Event"]!=null)
			{				
				switch(Session["Event"].ToString())
				{
					// ShowAll clears the event and returns at once. Search clears it and then
					// falls through to the end of the method.
					case "ShowAll":			
						ShowAll();
						Session["Event"]=null;
						return;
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.proclaimmanage_dept_choose_main_Init);
		}
		#endregion

		private void proclaimmanage_dept_choose_main_Init(object sender, System.EventArgs e)
		{
			// Every request, postbacks included, starts with no stored selection. Only a selection
			// change or double click in that request puts one back.
			Session.Remove("thingNumber");
			// The widths apply in order to the two columns added below.
			DataGridPro1.szColumnsWidth="100,160";
			
			if(!this.Page.IsPostBack)
			{
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}

			//********* Add DataGrid Title *********
			strs = new string[2]; 
			strs[0]="部门编号";
            strs[1]="部门名称";

			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn boundCol = new BoundColumn();
				boundCol.HeaderText=strs[i];
				boundCol.DataField=strs[i];
				
				//加入到DataGrid的数据项集合中
				DataGridPro1.theDataGrid.Columns.Add(boundCol);
			}
		}
	}
}
