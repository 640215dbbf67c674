/*
 * Shows a login-gated, single-select grid of rows from 仓储库存_业务主表, limited by fixed conditions on
 * 业务编号, 状态 (OP or CL) and 有无订单, and passes the chosen row to sibling frames. The Init handler
 * fills strShowFileds and adds the grid columns, so it must run before any query method reads
 * them. On the first request ShowAll fills the grid. On any request, a pending Session["Event"]
 * reruns ShowAll, the search or the filter, using Session["EventArg"] as input. Selecting a row
 * sends its 单据编号 cell to the two main frames and resubmits the top frame's form.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;


namespace brametra.inventory.Purchase
{
	public class directuntread_left : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;	
		/// <summary>
		/// Column names used for the grid columns, every SELECT list and the search clause; index 0
		/// is the key sent to other frames and index 2 is the status cell.
		/// </summary>
		protected string[] strShowFileds;	
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//如果没登入系统
			if( Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Requests without a session uid go to the login page before any grid work is
				// done.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Attached on every request because event subscriptions do not survive a postback; it
			// turns OP/CL into display labels while rows bind.
			DataGridPro1.theDataGrid.ItemDataBound+= new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if(!( Page.IsPostBack == true ))
			{
				//第一次请求
				ShowAll();
			}
			
			DataGridPro1.functionSelectedIndexChangedEventHandler+= new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// The event is one-shot: each handled case clears it so the query does not rerun on a
			// later postback, while unknown values are left in place.
			if (Session["Event"]!=null)
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"]=null;
						break;
					default:
						break;
				}
			
		}
		private void ShowSearchResult()
		{
			// Joins all field names, giving "Select 单据编号,单据日期,状态".
			System.String strSQL_2 = "Select  "+strShowFileds[0];

			int i;
			for(i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL_2 = strSQL_2 + ","+strShowFileds[i];
			}

			// Doubling single quotes keeps the term inside the string literals below.
			string strSearch = Session["EventArg"].ToString().Replace("'","''");
            strSQL_2 = strSQL_2 + "   from  仓储库存_业务主表 where 业务编号='6303' and    (状态='OP'  or 状态='CL') and upper(有无订单)='S' and ( "+strShowFileds[0]+" like  '%"+strSearch+"%'";
			// The date is matched as text in style 20 (yyyy-mm-dd hh:mi:ss), so a partial date
			// matches as a substring.
			strSQL_2 = strSQL_2 + " or convert(char(19),"+strShowFileds[1]+",20) like '%"+strSearch+"%'";
			// The status match has no wildcards, and the display labels are mapped back to OP/CL
			// first, so typing a label exactly as the grid shows it finds those rows.
			strSQL_2 = strSQL_2 + " or "+strShowFileds[2]+" like '"+strSearch.Replace("未改库存","OP").Replace("已改库存","CL")+"')";

			DBZenberia hb = new DBZenberia();
			hb.ExecuteSelectCommand(strSQL_2,"仓储库存_业务主表");
			ShowDataGrid(hb.theDataSet.Tables["仓储库存_业务主表"]);
		}
		private void ShowFilterResult()
		{
			System.String strSQL_2 = "Select  "+strShowFileds[0];

			int i;
			for(i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL_2 = strSQL_2 + ","+strShowFileds[i];
			}
            
            // EventArg is a ready-made condition, wrapped in parentheses so any OR inside it stays
            // bound by the fixed conditions.
            strSQL_2 = strSQL_2 + "   from  仓储库存_业务主表  where 业务编号='6303' and   (状态='OP'  or 状态='CL') and upper(有无订单)='S' and ("+Session["EventArg"].ToString()+")";

			DBZenberia hb = new DBZenberia();
			hb.ExecuteSelectCommand(strSQL_2,"仓储库存_业务主表");
			ShowDataGrid(hb.theDataSet.Tables["仓储库存_业务主表"]);
		}
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			System.String strNumber;
			int iIndex;
			// -1 means no row is selected, which clears the selection in the other frames.
			iIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if(iIndex==-1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].directuntread_top.action=\"directuntread_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].directuntread_top.submit();");
				// The main frames are reset unless EventArg holds that one marker value; EventArg
				// is cleared either way.
				if (Session["EventArg"]== null || Session["EventArg"].ToString()!= "Yes{************}")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directuntread_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directuntread_main_downShow.aspx\"");
				}
				Session["EventArg"]=null;
				return;
			}
			Session["EventArg"]=null;
			// Keeps the selected row index across postbacks.
			this.ViewState["RowNumber"]=System.Convert.ToInt32(iIndex);
			int n;
			n = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);
			// The key cell is taken from the column matched to strShowFileds[0] and URL-encoded
			// before it goes into each frame URL.
			strNumber = DataGridPro1.theDataGrid.Items[iIndex].Cells[n].Text;
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directuntread_main_topShow.aspx?strNumber="+Server.UrlEncode(strNumber)+"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directuntread_main_downShow.aspx?strNumber="+Server.UrlEncode(strNumber)+"\"");
			
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].directuntread_top.action=\"directuntread_top.aspx?SelectionNumber="+Server.UrlEncode(strNumber)+"\";\n parent.frames[\"frame_top\"].directuntread_top.submit();");

		}
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Index 2 is the status column because the columns are added in strShowFileds order;
			// Trim handles padded values.
			TableCell strStatus = e.Item.Cells[2];
			if (strStatus.Text.Trim() == "OP")
				strStatus.Text = "未改库存";
            if (strStatus.Text.Trim() == "CL")
                strStatus.Text = "已改库存";
		}

		private void ShowAll()
		{
			System.String strSQL_2 = "Select  "+strShowFileds[0];

			int i;
			for(i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL_2 = strSQL_2 + ","+strShowFileds[i];
			}
            strSQL_2 = strSQL_2 + "   from  仓储库存_业务主表  where 业务编号='6303' and   (状态='OP'  or 状态='CL') and upper(有无订单)='S'";
			DBZenberia hb = new DBZenberia();
			hb.ExecuteSelectCommand(strSQL_2,"仓储库存_业务主表");
			ShowDataGrid(hb.theDataSet.Tables["仓储库存_业务主表"]);
		}
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			DataGridPro1.DataSource = DT;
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.directuntread_left_Init);
		}
		#endregion

		/// <summary>
		/// Runs on every request before Page_Load, so the array and the dynamic columns exist
		/// before any query or binding.
		/// </summary>
		private void directuntread_left_Init(object sender, System.EventArgs e)
		{
			if(!( Page.IsPostBack == true ))
			{
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;			 
			}

			DataGridPro1.szColumnsWidth = "80,80,60";
			DataGridPro1.bAllowMultiSelection=false;

			strShowFileds = new string[3];
			strShowFileds[0]="单据编号";			
			strShowFileds[1]="单据日期";			
			strShowFileds[2]="状态";			


			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn dbcl=new BoundColumn();
				dbcl.HeaderText = strShowFileds[i];
				dbcl.DataField = strShowFileds[i];
				if(i==1)
					dbcl.DataFormatString = "{0:d}";
				DataGridPro1.theDataGrid.Columns.Add(dbcl);
			}

		}
	}
}
