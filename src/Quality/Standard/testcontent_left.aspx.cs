/*
 * Lists the distinct inspection content numbers in a single-select grid and tells the other frames
 * which one is chosen. Init adds the one bound column, the first load binds an empty result, and a
 * "Query" event in session fills the grid with every number. A selection change posts the number
 * to the top frame's form as SelectionNumber and points both main frames at their show pages.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.Quality.Standard
{
	/// <summary>
	/// testcontent_left 的摘要说明。
	/// </summary>
	public class testcontent_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;


		private void ShowDataGrid(DataTable DT)
		{

			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{

			int i;
			string strID;

			i=DataGridPro1.GetFirstSelectedItemIndex();
			if(i==-1)
			{
				// No selection is sent as "{*null*}" rather than an empty value.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].testcontent_top.action=\"testcontent_top.aspx?SelectionNumber={*null*}\";\n"+
					" parent.frames[\"frame_top\"].testcontent_top.submit();");

				// The main frames return to their empty show pages unless EventArg holds that
				// exact marker string. EventArg is cleared either way, so it affects only one
				// selection event.
				if((Session["EventArg"]==null)||(Session["EventArg"].ToString()!="@@@###***@@@"))
				{

					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"testcontent_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"testcontent_main_downShow.aspx\"");
				}

				Session["EventArg"]=null;
				return;
			}

					

			Session["EventArg"]=null;
			
			
			// The column is found by its header text, which must match the name given in
			// testcontent_left_Init.
			int CountSelection = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,"检验内容编号");
			strID=DataGridPro1.theDataGrid.Items[i].Cells[CountSelection].Text;

			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"testcontent_main_topShow.aspx?strNumber=" + Server.UrlEncode(strID) + "\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"testcontent_main_downShow.aspx?strNumber=" + Server.UrlEncode(strID) + "\"");



			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].testcontent_top.action=\"testcontent_top.aspx?SelectionNumber=" + Server.UrlEncode(strID) + "\";\n"+
				" parent.frames[\"frame_top\"].testcontent_top.submit();");
		}
		private void DataGridPro_Init()
		{
		  string strSql;


			// top 0 returns no rows but still the column, so the grid is laid out empty until a
			// query runs.
			strSql = "SELECT top 0  质量检验_检验内容.检验内容编号 FROM 质量检验_检验内容 GROUP BY 质量检验_检验内容.检验内容编号 " +
	  			   "ORDER BY 质量检验_检验内容.检验内容编号 ASC" ;
		

			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSql,"质量检验_检验内容");
			ShowDataGrid(db.theDataSet.Tables["质量检验_检验内容"]);
		}

		private void ShowQueryResult()
		{
			string strSql;
			// GROUP BY lists each number once, in ascending order.
			strSql="SELECT 质量检验_检验内容.检验内容编号 FROM 质量检验_检验内容 GROUP BY 质量检验_检验内容.检验内容编号 "+
				   "ORDER BY 质量检验_检验内容.检验内容编号 ASC " ;


			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSql,"质量检验_检验内容");
			ShowDataGrid(db.theDataSet.Tables["质量检验_检验内容"]);

					
		}
		private void Page_Load(object sender, System.EventArgs e)
		{

			if(Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Attached on every request, since event handlers are not kept between postbacks.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			if(!Page.IsPostBack)
			{	
				DataGridPro_Init();
			}

		
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
			

					case "Query":
					{
						ShowQueryResult();




						// Cleared after use so later postbacks do not rerun the query.
						Session["Event"]=null;
						break;
					}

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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.testcontent_left_Init);

		}
		#endregion

		private void testcontent_left_Init(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align=DataGridPro.GridAlign.Full;

			}

			DataGridPro1.bAllowMultiSelection=false;
			
			BoundColumn boundColumn=new BoundColumn();
			

			// Serves as both header text and data field, so the selection handler's lookup and the
			// query's column name both depend on it.
			string strString="检验内容编号";


			boundColumn.HeaderText=strString;
			boundColumn.DataField=strString;


			DataGridPro1.theDataGrid.Columns.Add(boundColumn);

		}

	}
}
