/*
 * Lists year and area pairs in a single-select grid. When a row is picked, it steers the other
 * frames: the top frame gets strLeft=Yes, and the main and below frames are resubmitted with
 * strLeft set to "year;areaID". The picked pair also stays in two text boxes, which ride the next
 * postback so an Event=Delete request can remove that pair's rows. After a successful delete the
 * grid is reloaded and the other frames are reset with an empty strLeft.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI; 
using System.Web.UI.HtmlControls;
using DataTransformService;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Data.OleDb;
using brametra.CustomControl;
namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// Summary description for area_left.
	/// </summary>
	public class area_left : System.Web.UI.Page
	{
		/// <summary>
		/// Hold the year and area ID of the picked row between requests; Delete uses them as its
		/// query parameters.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;

		#region [ Page Controls ]

		protected brametra.CustomControl.DataGridPro DataGridPro1;

		#endregion

		#region [ Page_Load ]

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//********************************************************
			//				Check If Valid User
			//********************************************************
			if(Session["uid"]==null||Session["uid"].ToString()=="") 
			{ 
                Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx"); 
                Response.End(); 
                return;
			}

			if ( !IsPostBack ) 
			{
				ShowAll();
			}
			// Event wiring is not kept across requests, because each request builds a new page
			// object, so the selection handler has to be attached on every load.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			EventDealWith();
			// Cleared only after EventDealWith, so Delete has already read the posted values. If a
			// row is picked in this request, the selection handler fills them again.
			SelectFirstData.Text = "";
			SelectSecondData.Text = "";
		}

		#endregion
			
		#region [ EventDealWith ]

		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "Delete":
						// Points this form back at the page without a query string, so the next
						// post does not carry Event=Delete again.
						JSUtil.ExecuteBlock(this,"area_left.action=\"area_left.aspx\"");
						if(Delete())
						{
							ShowAll();
							// Reloading the top frame without strLeft disables its edit and delete
							// buttons. The empty strLeft sent to the main frame makes area_main
							// clear its fields.
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"area_top.aspx\";");
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].area_main.action=\"area_main.aspx?strLeft={0}\";", ""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].area_main");
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_below\"].area_below.action=\"area_below.aspx?strLeft={0}\";", ""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].area_below");
							break;
						}
						else
						{
							break;
						}
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"area_left.action=\"area_left.aspx\"");
						ShowAll();
						break;
					default:
						break;
				}//switch
			}
		}

		#endregion

        #region [ Delete ]

        private bool Delete()
        {
			SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;
            sqlConnection1.Open();
            // Removes all rows matching both the year and the area ID, not just one row.
            myCommand.CommandText = "delete from 销售订单_地区分析 where  年=@Year and 地区编号=@AreaID";
            myCommand.Parameters.Add(new SqlParameter("@Year", SelectFirstData.Text));
            myCommand.Parameters.Add(new SqlParameter("@AreaID", SelectSecondData.Text));
            try
            {
                myCommand.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress, 271 , null, "删除表“销售订单_地区分析”中记录成功！");
                }
            catch(Exception ee)
            {
                // On failure the error text is shown, and returning false keeps EventDealWith from
                // reloading the grid and frames.
                JSUtil.Alert(this,"删除记录出错，请重试！"+ee.Message);
                return false;
            }
            sqlConnection1.Close();
            return true;
        }

        #endregion 
        
		#region [ ShowAll ]

		private void ShowAll()
		{
			// DISTINCT collapses the table to one row per year and area pair, joined to the area
			// name. The column aliases must match the DataField names set in area_left_Init.
			string strSQL = " SELECT distinct 销售订单_地区分析.年 AS 年度, 销售订单_地区分析.地区编号,基础信息_地区分类.地区名称 FROM 销售订单_地区分析 INNER JOIN 基础信息_地区分类 ON  销售订单_地区分析.地区编号 = 基础信息_地区分类.分类编号 ORDER BY 销售订单_地区分析.年, 销售订单_地区分析.地区编号 ";    
									  
									 
			DBZenberia myDB = 	new DBZenberia();
			myDB.ExecuteSelectCommand(strSQL, "销售订单_地区分析");
			ShowDataGrid(myDB.theDataSet.Tables["销售订单_地区分析"]);
		}

		#endregion

		#region [ ShowDateGrid ]

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		#endregion	
 
		#region [ NEvent ]

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string[] strTemp = new string[3];

			if(DataGridPro1.SelectedItemCount == 0)
			{
				SelectFirstData.Text = "";
				SelectSecondData.Text = "";
			}
			else
			{
				int iSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
				// Cell 0 is the year and cell 1 the area ID, following the column order built in
				// area_left_Init. With multi-selection off, the first selected index is the only
				// one.
				strTemp[0] = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[iSelectedIndex]).Cells[0]);	
				strTemp[1] = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[iSelectedIndex]).Cells[1]);	
			  
				SelectFirstData.Text = strTemp[0].Trim();
				SelectSecondData.Text = strTemp[1].Trim();
				
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"area_top.aspx?strLeft=Yes\";");
				// The pair is joined with ';' and URL-encoded. area_main splits strLeft on ';'
				// into year, then area ID, so the order here must match.
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].area_main.action=\"area_main.aspx?strLeft=" + Server.UrlEncode(strTemp[0] + ";" + strTemp[1] ) + "\";");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].area_main");
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].area_below.action=\"area_below.aspx?strLeft=" + Server.UrlEncode(strTemp[0]+ ";" + strTemp[1]) + "\";");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].area_below");
			}
		}

		#endregion

		#region [ Web Form Designer generated code ]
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.area_left_Init);
		}

		private void area_left_Init(object sender, System.EventArgs e)
		{
			BoundColumn myColumn;
			string[] ColumnHeader = new string[3]; 
			ColumnHeader[0] = "年度";
			ColumnHeader[1] = "地区编号";
			ColumnHeader[2] = "地区名称";
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;
			for(int i=0;i<=ColumnHeader.GetUpperBound( 0 ) ;i++)
			{
				myColumn = new BoundColumn();
				myColumn.HeaderText = ColumnHeader[i];
				// Each header also serves as the DataField, so these strings must equal the column
				// names returned by ShowAll's query.
				myColumn.DataField = ColumnHeader[i];
				DataGridPro1.theDataGrid.Columns.Add(myColumn);	
			}
		}

		#endregion		
        	/// <summary>
        	/// Built for each page instance from the BrametraSqlConnectionString app setting, and
        	/// opened only by Delete.
        	/// </summary>
        	SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	}
}
