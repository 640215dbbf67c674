/*
 * Shows the 协同办公_催办记录 rows for one 公文序号, newest 催办序号 first, in a single-select DataGridPro, and
 * reports the chosen row to the top frame. The Init handler builds the columns on every request.
 * Page_Load takes the 公文序号 once from Session["RecordQuery"] and keeps it in ViewState, and a later
 * Session["Event"] of ShowAll reloads the grid from that ViewState value. Selecting a row rewrites
 * the top frame form's action and submits it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using brametra.CustomControl;

namespace brametra.Office.document
{
	/// <summary>
	/// beonthemove_Hasten_historyrecord_main 的摘要说明。
	/// </summary>
	public class beonthemove_Hasten_historyrecord_main : System.Web.UI.Page
	{
		/// <summary>
		/// Column names used for both HeaderText and DataField; they must match the aliases in the
		/// select statements for the cells to fill.
		/// </summary>
		private string[] strs; 
		protected brametra.CustomControl.DataGridPro DataGridPro1; 
		#region
		
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{ 
            
			string[] id_array = new string[2];
			int selectedRow = DataGridPro1.GetFirstSelectedItemIndex ();
			// -1 means no row is selected, and the top frame is then sent the literal {*null*} as
			// SelectionNumber.
			if( selectedRow == -1 )
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].beonthemove_Hasten_historyrecord_top.action=\"beonthemove_Hasten_historyrecord_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].beonthemove_Hasten_historyrecord_top.submit()");
			}
			else
			{
				// Cells[0] is the hidden 公文序号 column and Cells[1] is the 序号 column, because the
				// Init handler adds the columns in strs order.
				id_array[0] = DataGridPro1.theDataGrid.Items[selectedRow].Cells[0].Text.ToString ();
				id_array[1] = DataGridPro1.theDataGrid.Items[selectedRow].Cells[1].Text.ToString ();
				// The two values are joined with ① before URL encoding, so 公文序号 12 and 序号 3 are
				// sent as 12①3.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].beonthemove_Hasten_historyrecord_top.action=\"beonthemove_Hasten_historyrecord_top.aspx?SelectionNumber="+Server.UrlEncode(id_array[0]+"①"+id_array[1])+"\";\n parent.frames[\"frame_top\"].beonthemove_Hasten_historyrecord_top.submit()");
				
			}
		}

		private void TextBoxes_Init(string strID)
		{
			string strSql="select 催办序号 as 序号,公文序号,催办时间 ,转送人员帐号 as 办理人员,附送人员帐号 as 附送人员,催办内容 as 催办邮件信息  from 协同办公_催办记录  where 公文序号='"+strID.Replace("'","''")+"' order by 催办序号 desc";
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSql,"协同办公_催办记录");
			ShowDataGrid(db.theDataSet.Tables["协同办公_催办记录"]);
		}

		private void ShowAll()
		{
			// Reads the 公文序号 that Page_Load saved in ViewState, so ShowAll depends on an earlier
			// first load that had Session["RecordQuery"] set.
			string strSql="select 催办序号 as 序号,公文序号,催办时间 ,转送人员帐号 as 办理人员,附送人员帐号 as 附送人员,催办内容 as 催办邮件信息  from 协同办公_催办记录 where 公文序号='"+this.ViewState["SelectionNumber"].ToString().Replace("'","''")+"'order by 催办序号 desc " ;
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSql,"协同办公_催办记录");
			DataTable DT=db.theDataSet.Tables["协同办公_催办记录"];
			ShowDataGrid(DT);
		}

		#endregion
        
		private void Page_Load(object sender, System.EventArgs e)
		{ 
			// Subscribed on every request, before the login check, because the page and its
			// handler list are built anew for each request.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End(); 
				return;
			}
			
			if(!IsPostBack&&Session["RecordQuery"]!=null)
			{   
				this.ViewState["SelectionNumber"]=Session["RecordQuery"].ToString();
				// Cleared after reading so the value is used only once; ViewState then carries it
				// across postbacks.
				Session["RecordQuery"]=null;
				TextBoxes_Init(this.ViewState["SelectionNumber"].ToString());
			}
	      
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{   
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
				}
			}

			// Runs after any rebinding above, so the centring applies to the rows now in the grid.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Cells[1].Style.Add("TEXT-ALIGN","center");
				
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
			this.Init += new EventHandler(beonthemove_Hasten_historyrecord_main_Init);

		}
		#endregion

		private void beonthemove_Hasten_historyrecord_main_Init(object sender, EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				this.DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			}
			this.DataGridPro1.bAllowMultiSelection=false;       
			this.DataGridPro1.szColumnsWidth="60,120,80,140,200";
			strs = new string[6];
			strs[0] = "公文序号";
			strs[1] = "序号";
			strs[2] = "催办时间";
			strs[3] = "办理人员";
			strs[4] = "附送人员";
			strs[5] = "催办邮件信息";
			// Runs on every request, including postbacks, so the grid has its columns before Load
			// binds it or reads its cells. The first column, 公文序号, is hidden but still supplies
			// Cells[0].
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText = strs[i];
				bc.DataField = strs[i];
				if(i==0)
				{
					bc.Visible = false;
				}
				this.DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

	}
} 
