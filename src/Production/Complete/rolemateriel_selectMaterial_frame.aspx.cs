/*
 * Lists the material lines of one production order line and one process from 生产控制_任务用料 in a
 * DataGridPro, and returns the row the user picks. The order number, line number and process name
 * arrive once through Session["Material_info"] and are kept in ViewState, so later postbacks can
 * run the query again. Session["Event"], set by the toolbar page, then chooses ShowAll or a Search
 * on Session["EventArg"]. Columns are built in the Init handler and bound by name to the query
 * aliases, and a double-click packs five cells into Session["selectMaterial"] and closes the
 * window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using System.Configuration;
using brametra.CustomControl;
using DataTransformService;

namespace brametra.Production.Complete
{
	/// <summary>
	/// rolemateriel_selectMaterial_frame 的摘要说明。
	/// </summary>
	public class rolemateriel_selectMaterial_frame : System.Web.UI.Page
	{
		/// <summary>
		/// One connection per page instance; each query method opens it before executing and closes
		/// it after closing its reader.
		/// </summary>
		private SqlConnection sqlconnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;


		private void Page_Load(object sender, System.EventArgs e)
		{
		
			if(!IsPostBack)
			{
				// Widths are set on the first request only and are not reapplied on postbacks.
				DataGridPro1.szColumnsWidth="80,30";			
			}

			if(Session["Material_info"]!=null)
			{
				string[] Material_info=(string[])Session["Material_info"];
				// The array is taken out of Session so it is read only once, and stored in
				// ViewState so ShowAll and SearchResult still have it on this page's postbacks. It
				// must hold at least three entries: order number, line number and process name.
				Session.Remove("Material_info");
				ViewState.Add("Material_info",Material_info);
				ShowAll();

			}

			// Session["Event"] is shared by every page in the session. The cases handled here
			// clear it so their query runs once, and any other value is left for other pages.
			if (Session["Event"]!=null)
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll(); 
						Session["Event"] =null;
						break;
					case "Search":
						SearchResult();	 
						Session["Event"] =null;
						break;

				}
		}

        protected override void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // Calling the base after InitializeComponent matters: base.OnInit raises Init, which
            // runs the column-building handler attached there.
            base.OnInit(e);
        }
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{   
  
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.rolemateriel_selectMaterial_frame_Init);

        }
        #region Web 窗体设计器生成的代码
        
        #endregion

		//=========================================================================
		/// <summary>
		/// 说明：ShowDataGrid
		/// 功能：用于把查询的结果绑定到DataGridPro1上
		/// </summary>
		//=========================================================================
		private void ShowDataGrid(SqlDataReader dreader) 
		{
			
			// Binding a SqlDataReader reads it forward once, and the caller closes the reader and
			// then the connection after DataBind returns.
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
			
		}

		private void ShowAll()
		{

			SqlCommand thecommand = new SqlCommand();
			thecommand.Connection = sqlconnection1;
			sqlconnection1.Open();
		

			// The aliases 工序代号, 应领数量 and 已领数量 must equal the DataField names set in the Init
			// handler, because columns bind by name; the order of the SELECT list does not affect
			// the grid.
			thecommand.CommandText="  SELECT  生产控制_任务用料.生产订单号 ,           生产控制_任务用料.生产订单行号 ,           生产控制_任务用料.工序名称 as 工序代号 , ";
			thecommand.CommandText=thecommand.CommandText+" 生产控制_任务用料.子项编号 ,           生产控制_任务用料.批次编号 ,           生产控制_任务用料.数量1 as 应领数量 ,           ";
			thecommand.CommandText=thecommand.CommandText+" 生产控制_任务用料.仓库编号 ,           生产控制_任务用料.数量2 as   已领数量 ";
			thecommand.CommandText=thecommand.CommandText+" FROM 生产控制_任务用料     ";
			thecommand.CommandText=thecommand.CommandText+" WHERE ( 生产控制_任务用料.生产订单号 = @orderNo ) and   ( 生产控制_任务用料.生产订单行号 = @lineNo ) and ";
			thecommand.CommandText=thecommand.CommandText+" ( 生产控制_任务用料.工序名称 = @processName ) ";
			thecommand.CommandText=thecommand.CommandText+" ORDER BY 生产控制_任务用料.生产订单号    ASC,  生产控制_任务用料.生产订单行号     ASC,  生产控制_任务用料.工序名称   ASC";
			// All three filters come from ViewState["Material_info"]. If it has never been set,
			// the cast gives null and the indexing throws.
			thecommand.Parameters.Add(new SqlParameter("@orderNo",((string[])ViewState["Material_info"])[0].ToString()));
			thecommand.Parameters.Add(new SqlParameter("@lineNo",((string[])ViewState["Material_info"])[1].ToString()));
			thecommand.Parameters.Add(new SqlParameter("@processName",((string[])ViewState["Material_info"])[2].ToString()));

			SqlDataReader dreader ;
			dreader = thecommand.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlconnection1.Close();
		}

		private void SearchResult()
		{
			SqlCommand thecommand = new SqlCommand();
			thecommand.CommandText="  SELECT  生产控制_任务用料.生产订单号 ,           生产控制_任务用料.生产订单行号 ,           生产控制_任务用料.工序名称 as 工序代号 , ";
			thecommand.CommandText=thecommand.CommandText+" 生产控制_任务用料.子项编号 ,           生产控制_任务用料.批次编号 ,                    ";
			thecommand.CommandText=thecommand.CommandText+" 生产控制_任务用料.仓库编号 ,    生产控制_任务用料.数量1 as 应领数量 ,         生产控制_任务用料.数量2 as 已领数量    ";
			thecommand.CommandText=thecommand.CommandText+" FROM 生产控制_任务用料     ";
			// The search text is matched as a substring of 生产订单号: "12" matches "A1234", an empty
			// text matches every row, and % or _ typed by the user act as LIKE wildcards. The line
			// number and process name still come from Material_info.
			thecommand.CommandText=thecommand.CommandText+" where  生产控制_任务用料.生产订单号  like '%'+@searchText+'%' ";
			thecommand.CommandText=thecommand.CommandText+"and ( 生产控制_任务用料.生产订单行号 = @lineNo ) and ( 生产控制_任务用料.工序名称 = @processName )";
			thecommand.CommandText=thecommand.CommandText+" ORDER BY 生产控制_任务用料.生产订单号    ASC,  生产控制_任务用料.生产订单行号     ASC,  生产控制_任务用料.工序名称   ASC";
			thecommand.Parameters.Add(new SqlParameter("@searchText",Session["EventArg"].ToString()));
			thecommand.Parameters.Add(new SqlParameter("@lineNo",((string[])ViewState["Material_info"])[1].ToString()));
			thecommand.Parameters.Add(new SqlParameter("@processName",((string[])ViewState["Material_info"])[2].ToString()));
			thecommand.Connection = sqlconnection1;
			sqlconnection1.Open();
		

			SqlDataReader dreader ;
			dreader = thecommand.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlconnection1.Close();
			// EventArg is cleared here and Page_Load clears Event, so the next load does not
			// repeat the search.
			Session["EventArg"] =null;
		}

		private void DblclickRowd(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex) 
		{
			string strProvide;

			// With the columns in the order added at Init, cells 3 to 7 are 子项编号, 批次编号, 仓库编号, 应领数量
			// and 已领数量. They are joined with commas, for example "M01,L5,W2,10,4", so a comma
			// inside a cell would shift the fields for whoever splits the string.
			strProvide=((System.Web.UI.WebControls.TableRow) DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[3].Text.Trim()+","+((System.Web.UI.WebControls.TableRow) DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[4].Text.Trim()+","+((System.Web.UI.WebControls.TableRow) DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[5].Text.Trim()+","+((System.Web.UI.WebControls.TableRow) DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[6].Text.Trim()+","+((System.Web.UI.WebControls.TableRow) DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[7].Text.Trim();
			Session.Add("selectMaterial",strProvide);
			// The return value is set before the window is closed, so it is already in place when
			// the dialog ends.
			JSUtil.ExecuteBlock(this,"window.returnValue='SubmitForm'");
			JSUtil.CloseWindow(this);
			
		
		}

		private void rolemateriel_selectMaterial_frame_Init(object sender, System.EventArgs e)
		{
			// The double-click handler and the columns are added at Init, before view state and
			// Load, so they exist on every request, postbacks included.
			DataGridPro1.OnDblClick +=new DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
			
			BoundColumn freeCol;
			// Each name is used as both header text and DataField, so it must match a column alias
			// in both queries.
			string[] headStr={"生产订单号","生产订单行号","工序代号","子项编号","批次编号","仓库编号","应领数量","已领数量"};
			for(int i=0;i<headStr.Length;i++)
			{
				freeCol=new BoundColumn();
				freeCol.HeaderText=headStr[i];
				freeCol.DataField=headStr[i];
				DataGridPro1.theDataGrid.Columns.Add(freeCol);
			}
		}
	}
}
