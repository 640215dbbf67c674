/*
 * Lists 员工姓名 and 用户帐号 from 基础信息_员工编号 in a single-select DataGridPro: all rows ordered by 用户帐号, or
 * rows matching Session["EventArg"] in any shown column. The Init handler fills strs and adds one
 * bound column per entry before Page_Load builds its SQL from the same array, so both rely on that
 * order. Selecting a row puts its 用户帐号 in Session["Selectionwang"] and submits the top frame's
 * form. Double-clicking stores it in Session["strDepartmentID"], returns "SubmitForm" to the
 * opener and closes the window.
 */
using System;
using System.Data.SqlClient;//以.NET框架写的SQLServer数据库驱动程序。
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.assistant
{
	/// <summary>
	/// application_apply_main 的摘要说明。
	/// </summary>
	public class application_apply_main : System.Web.UI.Page
	{
		/// <summary>
		/// Column names shared by the grid columns and the SELECT lists; they are filled anew on
		/// every request in application_apply_main_Init.
		/// </summary>
		protected string[] strs;
		/// <summary>
		/// Connection string is read from the BrametraSqlConnectionString setting.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Delegates are not kept across requests, so the grid handlers are attached again on
			// every load.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			if (!this.Page.IsPostBack)
			{
				ShowAll();
			}

			if(Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					//显示全部记录
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;
					//显示搜索结果
					case "Search":
						// Session["EventArg"] must be set before a Search event reaches this page.
						ShowSearchResult();
						Session["Event"] = null;
						break;
				}
			}
		}
		//显示通过搜索得到的记录集
		private void ShowSearchResult()
		{
			//聚合所搜索字段，然后搜索工号表中的符合要求的记录集
			SqlCommand  myCom = new SqlCommand();
			myCom.Connection = this.sqlConnection1;
			// With the two columns, the text becomes "SELECT 员工姓名,用户帐号 from 基础信息_员工编号 where 员工姓名
			// like @EventArg or 用户帐号 like @EventArg".
			myCom.CommandText = "SELECT " + strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				myCom.CommandText += "," + strs[i];
			}
			myCom.CommandText += "  from 基础信息_员工编号 where " + strs[0] + " like @EventArg" ;		
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				myCom.CommandText +=  "  or " + strs[i] + " like @EventArg" ;		
			}
			// The term is wrapped in % wildcards, so any substring match in either column
			// qualifies, passed as a parameter.
			myCom.Parameters.Add(new SqlParameter("@EventArg", "%" + Session["EventArg"].ToString() + "%"));
					
			sqlConnection1.Open();
			SqlDataReader myReader = myCom.ExecuteReader();
			// The grid binds while the reader is still open; the reader is closed before the
			// connection.
			ShowDataGrid(myReader);
			myReader.Close();
			sqlConnection1.Close();
		}

		//把一个数据集和数据网格绑定
		private void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource =dataReader;
			DataGridPro1.DataBind();
		}
		//显示全部记录
		private void ShowAll()
		{
			//聚合所搜索字段，然后搜索工号表中的全部记录集
			SqlCommand  myCom = new SqlCommand();
			myCom.Connection = this.sqlConnection1;
			myCom.CommandText = "SELECT " + strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				myCom.CommandText += "," + strs[i];
			}
			myCom.CommandText += "  from 基础信息_员工编号 order by 用户帐号 " ;		
					
			sqlConnection1.Open();
			SqlDataReader myReader = myCom.ExecuteReader();
			ShowDataGrid(myReader);
			myReader.Close();
			sqlConnection1.Close();
		}

		//选择记录事件
		private void DataGridPro1_OnSelectionChanged(
			ref System.Web.UI.WebControls.DataGrid theDataGrid, 
			bool[] arr_bSelection, 
			int iMouseClickedRowIndex/*单击或Shift键或Ctrl键同时按下时最后单击所在行的行号；
									点击“全选”框时，为-1；
									点击工具条上的“全不选”作用时为-2；
									使用其它自编工具条可通过设置DataGridPro.ClearSelectionMode属性来实现该功能；
									新DataBind()时为-3；
									用户点击非数据区时为-4；
									非上述情况为-5 */)
		{
			string strUserID;
			int i;
			i=DataGridPro1.GetFirstSelectedItemIndex();
			// When nothing is selected, the stored account is cleared but the top frame is still
			// submitted so it can refresh.
			if(i==-1)
			{
				Session["Selectionwang"]= null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].application_apply_top");
				return;
			}
			// Cell 1 holds 用户帐号, the second bound column; an empty cell renders as &nbsp;, which
			// is stripped to leave an empty string.
			strUserID = ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text;
			strUserID = strUserID.Replace("&nbsp;","");
			Session.Add("Selectionwang",strUserID );
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].application_apply_top");
		}

		//双击记录事件
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, 
			int iMouseDblClickedRowIndex/*鼠标双击所在行的行号*/, 
			int iMouseDblClickedColumnIndex/*鼠标双击所在列的列号*/)

			{
							string strUserID;
							int i;
							// The row comes from the current selection, not from the
							// double-clicked row index argument.
							i=DataGridPro1.GetFirstSelectedItemIndex();
							strUserID = ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text;
							strUserID = strUserID.Replace("&nbsp;","");
							Session.Add("strDepartmentID",strUserID );
							JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
							JSUtil.CloseWindow(this);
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.application_apply_main_Init);

		}
		#endregion

		private void application_apply_main_Init(object sender, System.EventArgs e)
		{
			//初始化DataGrid样式
			DataGridPro1.bAllowMultiSelection=false;
			// The two widths line up with the two columns built below.
			DataGridPro1.szColumnsWidth = "60,180";    //指定每一列的宽度， 格式如"20,20,30,..."，即各个列宽聚在一起，用逗号隔开
			if (!this.Page.IsPostBack)
			{
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			//得到"工号表"中的字段
			strs = new string[2];
			strs[0] = "员工姓名";
			strs[1] =  "用户帐号";
			//把"工号表"中的某个字段插入到相应的名称为theTitle的列，并在此列绑定相应的字段名称为theTitle的数据
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				// Each column uses the field name as both header and DataField, so the SELECT
				// column names must match strs.
				BoundColumn myBoundColumn =new BoundColumn();
				myBoundColumn.HeaderText = strs[i];
				myBoundColumn.DataField = strs[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}
	}
}
