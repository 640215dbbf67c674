/*
 * Lists stock-tracked materials with their on-hand quantity and, when a row is picked, loads
 * circs_mainA.aspx for that material number into the sibling frame frame_main_top. Init builds the
 * three bound columns from strShowFileds. Load rejects requests without a session uid, hooks the
 * selection handler, and shows an empty grid on the first request. A later postback carrying
 * Session["Event"]="ShowFilter" reruns the query with Session["EventArg"] as an extra condition.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.inventory.Query
{
	public class circs_leftA : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Filled in the Init handler on every request; index 0 is the material number read back
		/// when a row is selected.
		/// </summary>
		protected string[] strShowFileds; 
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null ||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End ();
				return; 
			}
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// The range comes with the post its dialog makes; a frame's first load leaves a range meant for another list.
			if (Page.IsPostBack && Session["Event"]!=null)
			{
				if (Session["Event"].ToString()=="ShowFilter")
				{
					// Clearing the event afterwards keeps later postbacks in this frame, such as
					// row clicks, from rerunning the query.
					ShowFilter(Session["EventArg"].ToString()); 
					Session["Event"]=null; 
				}
			}

			if (!Page.IsPostBack)
			{
				// An empty argument makes ShowFilter run a top 0 query, so the first view shows
				// only the column headers.
				ShowFilter(""); 	
			}

		}
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string strNumber;
			// Multi-selection is off, so the first selected index is the only one; -1 means no row
			// is selected.
			int i=DataGridPro1.GetFirstSelectedItemIndex();
			if (i==-1)
			{
				return; 
			}	
			// The column is looked up by the name in strShowFileds[0] rather than assumed to be at
			// position 0.
			int k=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);
			strNumber=DataGridPro1.theDataGrid.Items[i].Cells[k].Text;
		
			// The number is URL-encoded because it goes into a query string inside script run in
			// the browser.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"circs_mainA.aspx?strNumber="+Server.UrlEncode(strNumber)+"\"");	

		}
		private void ShowFilter(string strID)
		{
			// The base query keeps materials whose 库存 is 'S' and whose number appears in 物料档案_控制档案
			// with 使用状态 other than 4.
			string strSql="select   物料档案_基本档案.物料编号,物料档案_基本档案.物料名称,物料档案_数量档案.现有数量   from  物料档案_基本档案,物料档案_数量档案  where  物料档案_基本档案.物料编号=物料档案_数量档案.物料编号 and   物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) )  "; 
			if (strID.Trim()!="")
			{
				// strID is appended as raw SQL after 'and', so it must be a complete condition
				// over these tables.
				strSql=strSql+"  and  "+strID; 
			}
			else
			{
				// With no condition the whole query becomes a top 0 select of the same columns,
				// which yields an empty table with the right schema.
				strSql="select top 0   物料档案_基本档案.物料编号,物料档案_基本档案.物料名称,物料档案_数量档案.现有数量   from  物料档案_基本档案,物料档案_数量档案 "; 
			}		
			DBZenberia dBZenberia1=new DBZenberia(); 
			dBZenberia1.ExecuteSelectCommand(strSql,"仓储库存_业务主表");
			ShowDataGrid(dBZenberia1.theDataSet.Tables["仓储库存_业务主表"]); 

		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind(); 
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
			this.Init += new System.EventHandler(this.circs_leftA_Init);
		}
		#endregion

		private void circs_leftA_Init(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				DataGridPro1.Align =brametra.CustomControl.DataGridPro.GridAlign.Full; 
			}
			// The three widths apply, in order, to the three columns added below.
			DataGridPro1.szColumnsWidth="80,80,60"; 
			DataGridPro1.bAllowMultiSelection=false; 

			strShowFileds=new string[3];
			strShowFileds[0]="物料编号";
			strShowFileds[1]="物料名称";
			strShowFileds[2]="现有数量";

			BoundColumn strCommandColumn; 
			for (int m=0;m<=strShowFileds.GetUpperBound(0);m++)
			{
				strCommandColumn=new BoundColumn();
				strCommandColumn.HeaderText=strShowFileds[m];
				strCommandColumn.DataField=strShowFileds[m];
				DataGridPro1.theDataGrid.Columns.Add(strCommandColumn);
			}


		}

	}
}
