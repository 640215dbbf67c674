/*
 * Shows the business-control settings for a fixed list of business codes in a single-select grid,
 * after a login check. Init builds four bound columns, hides the code column and clears any
 * earlier selection. On a first request, Load queries the rows and rewrites two flag columns as
 * labels. On any request, a Session "Event" value set by the toolbar page triggers export or
 * print. The selection handler keeps the selected row's code in Session["Selection"] for the
 * toolbar's Edit button.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Data.OleDb;


	public class inventory_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Each name is both header and data field; its position fixes the cell index that
		/// DataGridPro_Text and the selection handler read.
		/// </summary>
		protected string[] strShowFields;


		/// <summary>
		/// Each code becomes one OR term in ShowRecord's query; array order does not matter, since
		/// the query sorts by code.
		/// </summary>
		protected string[] strNow;
		/// <summary>
		/// Codes whose 现有量控制 value is shown; rows with any other code get a blank cell.
		/// </summary>
		protected string[] strGroup;


		private void Page_Load(object sender, System.EventArgs e)
		{
			//6101入库－采购
			//6301入库－生产
			//6304入库－手工
			//7101出库－销售
			//7301出库－生产
			//7501出库－其他
			//8101报损单
			//9101报溢单
			//ADJI货品移动调整
			//CHK库存盘点
			//OBS报损单
			//RTN销售退货
			//SHP销售单
			//TFO货品移动
			strNow=new string[23];
			strNow[0]="6101";
			strNow[1]="6102";
			strNow[2]="6301";
			strNow[3]="6302";
			strNow[4]="6303";
			strNow[5]="7101";
			strNow[6]="7102";
			strNow[7]="7301";
			strNow[8]="7302";
			strNow[9]="7501";
			strNow[10]="7502";
			strNow[11]="7503";
			strNow[12]="8101";
			strNow[13]="8102";
			strNow[14]="9101";
			strNow[15]="9102";
			strNow[16]="ADJI";
			strNow[17]="CHK";
			strNow[18]="OBS";
			strNow[19]="RTN";
			strNow[20]="SHP";
			strNow[21]="TFO";
			strNow[22]="6304";

			strGroup=new string[9];
			strGroup[0]="6303";
			strGroup[1]="7102";
			strGroup[2]="7503";
			strGroup[3]="8101";
			strGroup[4]="9101";
			strGroup[5]="ADJI";
			strGroup[6]="OBS";
			strGroup[7]="SHP";
			strGroup[8]="TFO";

			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// DataGridPro_Text must run after ShowRecord, because it rewrites the items that the
			// bind has just created.
			if (!Page.IsPostBack)
			{
				ShowRecord();
				DataGridPro_Text();
			}
			// The toolbar posts this page back after setting the value, so the check runs on
			// postbacks too.
			if (Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Output":
						Session["Event"]=null;		// Clear out "Event" JIC.
						Output();
						break;
					case "Print":
						Print(DataGridPro1.theDataGrid);
						Session["Event"]=null;		// Clear out "Event" JIC.
						break;
				}//switch
			}

			// The page object is rebuilt on each request, so the handler is attached on every
			// load.
			DataGridPro1.functionSelectedIndexChangedEventHandler 
				+= new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(
				DataGridPro1_OnSelectionChanged); //--


		}//Page_Load

		private void Output()
		{
			// The table goes into Session under dtOutputSrc for the output page that the modal
			// dialog opens.
			DataTable DataTableOut = DataGridPro1.GenSourceTable();
			DataTableOut.TableName="系统数据_业务控制";
			Session["dtOutputSrc"]=DataTableOut;
			
			string sScript="<script language=javascript>";
			sScript+="window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300px"
				+";dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			sScript+="</script>";
			Response.Write(sScript);
		}

		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string strScript="<script language=javascript>";

			DataGridColumn myColumn;
			// The array has one slot per column, but only the first iCount are filled, which is
			// why Join is given that count.
			string[] arr_strColSelect=new string[theDataGrid.Columns.Count];	// Over-estimation expected.
			int iCount=0;

			// IE printing - Get column widths
			for (int iCol=0; iCol<theDataGrid.Columns.Count; iCol++)
			{
				myColumn=theDataGrid.Columns[iCol];
				if (myColumn.Visible==true)
				{
					// With four columns and column 3 hidden, iCount ends at 3, so the hidden code
					// column is never printed.
					arr_strColSelect[iCount++]="\"<col colKey='"+myColumn.HeaderText+"' colWidth='100' colSelect='block'/>\"";
				}
			}//for
			string strCols=String.Join("+", arr_strColSelect, 0, iCount);

			strScript+="SetColWidth="+strCols+";\n";
			strScript+="title1=\"系统数据_业务控制\";\n";
			strScript+="Print(\"系统数据_业务控制\");";
			strScript+="</script>";
			RegisterStartupScript("_print", strScript);
		}
		private void ShowRecord()
		{
			// Each step closes the previous quote and opens the next; with codes A and B the text
			// becomes 业务编号='A' or 业务编号='B', and the quote is closed before ORDER BY.
			string strSql="select 业务说明,批次更新,现有量控制,业务编号 from 系统数据_业务控制  where  业务编号='"+strNow[0];
			int iMac;
			// GetUpperBound(0) is 22 here, so the loop adds codes 1 through 22 after the first
			// one.
			for (iMac=1;iMac<=strNow.GetUpperBound(0);iMac++)
			{
				strSql+="' or 业务编号='"+strNow[iMac];
				
			}

			strSql+="'  ORDER BY 业务编号 ";
			DBZenberia dbclass = new DBZenberia();
			dbclass.ExecuteSelectCommand(strSql,"系统数据_业务控制");
			ShowDataGrid(dbclass.theDataSet.Tables["系统数据_业务控制"]);			
		}
		private void DataGridPro_Text()
		{
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Matches "n" in any case to 批次; any other text, including an empty cell, becomes
				// 立即.
				if (DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToLower()=="n")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[1].Text="批次";
				}
				else
				{
					DataGridPro1.theDataGrid.Items[i].Cells[1].Text="立即";
				}

				// Reads the hidden code column and trims it, because the lookup compares exact,
				// case-sensitive strings.
				if (strArrayindex(strGroup,DataGridPro1.theDataGrid.Items[i].Cells[3].Text.Trim())!=-1)
				{
					if (DataGridPro1.theDataGrid.Items[i].Cells[2].Text.ToLower()=="y")
					{
						DataGridPro1.theDataGrid.Items[i].Cells[2].Text="控制";
					}
					else
					{
						DataGridPro1.theDataGrid.Items[i].Cells[2].Text="非控制";
					}
				}
				else
				{
					DataGridPro1.theDataGrid.Items[i].Cells[2].Text="";
				}
				
			}

		}

		/// <summary>
		/// Returns the first exact match's index, or -1; for an empty array GetUpperBound gives -1,
		/// so the loop never runs.
		/// </summary>
		private int strArrayindex(string[] strArray, string strID)
		{
			for (int i=0; i<=strArray.GetUpperBound(0); i++)
			{
				if (strArray[i]==strID) return i;
			}
			return -1;
		}


		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		
		/// <summary>
		/// With single selection, the first selected index is the only one; -1 means nothing is
		/// selected, so the stored value is cleared.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string strSelectedValue;
			int iSelectedRowIndex=DataGridPro1.GetFirstSelectedItemIndex();
			if (iSelectedRowIndex == -1)
			{
				Session["Selection"]=null;
				return;
			}
			// Stores the hidden code of the row, not its description; Session.Add replaces any
			// earlier value.
			strSelectedValue=DataGridPro1.theDataGrid.Items[iSelectedRowIndex].Cells[3].Text;
			Session.Add("Selection",strSelectedValue);

		}//DataGridPro1_OnSelectionChanged

		#region Web Form Designer generated Code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.inventory_main_Init);
		}
		#endregion

		private void inventory_main_Init(object sender, System.EventArgs e)
		{
			// There are three widths, for the three visible columns.
			DataGridPro1.szColumnsWidth = "100,80,80";
			// Reset on a first request, so a selection from an earlier visit never enables Edit.
			if (!Page.IsPostBack) Session["Selection"]=null;
			DataGridPro1.bAllowMultiSelection=false; // Single-Selection allowed //--
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;

			strShowFields=new string[4];
			strShowFields[0]="业务说明";
			strShowFields[1]="批次更新";
			strShowFields[2]="现有量控制";
			strShowFields[3]="业务编号";

			
			BoundColumn myColumnMain;
			for (int iMac=0;iMac<=strShowFields.GetUpperBound(0);iMac++)
			{
				myColumnMain=new BoundColumn();
				myColumnMain.HeaderText=strShowFields[iMac];
				myColumnMain.DataField=strShowFields[iMac];
				DataGridPro1.theDataGrid.Columns.Add(myColumnMain);
				
			}
			// The column is hidden but still bound, so its cells keep the code for the lookups and
			// the selection.
			DataGridPro1.theDataGrid.Columns[3].Visible=false;

		}
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

	}
}
