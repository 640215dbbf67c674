/*
 * Lists announcements with their sender, range and a status computed from their dates, and lets
 * the user select or open them. The Init handler adds eight bound columns whose DataField names
 * match the column aliases in ShowAll's query, so the query result binds straight into the grid.
 * Page_Load attaches the grid handlers and checks the login. It then fills the grid on the first
 * request, or when Session["Event"] is "ShowAll", and formats cells by position. Selected keys go
 * to Session["DataGridSelection"] and the double-clicked key to Session["strWhere"], for the top
 * frame and the content dialog to read.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage
{
	/// <summary>
	/// proclaimmanage_main 的摘要说明。
	/// </summary>
	public class proclaimmanage_main : System.Web.UI.Page
	{
		

		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Field names shown as columns, in grid order; the cell positions used in Page_Load and in
		/// the ItemDataBound handler follow this order.
		/// </summary>
		protected String [] strShowFields;

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Opens the content dialog for one announcement; the key is read from cell 0 (序号) of the
		/// first selected row, not from the clicked row index passed in.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			String strWhere;

			int nFirstIndex;

			nFirstIndex=DataGridPro1.GetFirstSelectedItemIndex();

			strWhere=DataGridPro1.theDataGrid.Items[nFirstIndex].Cells[0].Text.Trim() ;

			Session.Add("strWhere",strWhere);//主键加入全局变量中，以便后面可以调用

			JSUtil.OpenDialog(this,"../document/proclaim_main_content_dialog.htm",350,300,"proclaimmanage_main");
		}

		private void ShowAll()
		{
			// 当前状态='' and 状态设定='' add empty string columns to the result so the loop below has
			// fields to write each row's status and its matching action label into.
			string sql="select 基础信息_岗位编号.岗位编号,基础信息_岗位编号.岗位名称 as 发送人,基础信息_用户口令.用户帐号,"+
				"基础信息_用户口令.岗位编号,协同办公_公告通知.用户帐号,协同办公_公告通知.公告编号 as 序号,协同办公_公告通知.部门范围 as 发送范围,协同办公_公告通知.主题 as 标题,协同办公_公告通知.生效日期,协同办公_公告通知.失效日期 as 终止日期, "+
				"协同办公_公告通知.发送日期 as 创建时间,当前状态='',状态设定=''";

			
			sql +=" from 基础信息_岗位编号,协同办公_公告通知,基础信息_用户口令 " +
				" where 基础信息_岗位编号.岗位编号=基础信息_用户口令.岗位编号 and  协同办公_公告通知.用户帐号=基础信息_用户口令.用户帐号  " ;

			DBZenberia aDB = new DBZenberia();
			aDB.ExecuteSelectCommand(sql,"协同办公_公告通知");
			DataTable theDT=aDB.theDataSet.Tables["协同办公_公告通知"];
			int i;
			// Each row's status comes from three checks in order, and the third overrides the
			// first two. Example: 生效日期 tomorrow with no 终止日期 gives 待生效; 生效日期 last week and 终止日期
			// next week gives 生效; 终止日期 yesterday, or a 终止日期 earlier than 生效日期, gives 终止 whatever
			// the first checks set. 生效日期 is converted on every row, so every row needs a value
			// there, while a null 终止日期 reads as an empty string and means no end.
			for(i=0;i<theDT.Rows.Count;i++)
			{
				
				//① 在生效日期之前
				if(Convert.ToDateTime(theDT.Rows[i]["生效日期"].ToString())>DateTime.Now)
				{
					theDT.Rows[i]["当前状态"]="待生效";
					theDT.Rows[i]["状态设定"]="立即生效";
				}
					//② 已生效
				else if((theDT.Rows[i]["终止日期"].ToString()=="")||(theDT.Rows[i]["终止日期"].ToString()!="" && Convert.ToDateTime(theDT.Rows[i]["终止日期"].ToString())>DateTime.Now))
				{
					theDT.Rows[i]["当前状态"]="生效";
					theDT.Rows[i]["状态设定"]="立即终止";
					
				}
					//③ 终止  
				if(theDT.Rows[i]["终止日期"].ToString()!="")
				{
					if(Convert.ToDateTime(theDT.Rows[i]["生效日期"].ToString())>Convert.ToDateTime(theDT.Rows[i]["终止日期"].ToString())||(Convert.ToDateTime(theDT.Rows[i]["终止日期"].ToString())<DateTime.Now))
					{
						theDT.Rows[i]["当前状态"]="终止";
						theDT.Rows[i]["状态设定"]="恢复生效";
					}
				}
				
			} 
			ShowDataGrid(theDT);
		}

		/// <summary>
		/// Collects the 序号 values of all selected rows into a string array in grid order. The first
		/// index comes from GetFirstSelectedItemIndex and each further one from
		/// GetNextSelectedItemIndex, called SelectedItemCount minus one times. Example: rows 2 and
		/// 5 selected give a two-element array holding the keys of those rows.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// With nothing selected the stored selection is removed rather than left over from
			// before, and the top frame is still refreshed.
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");//从全局变量中去掉
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].proclaimmanage_top");
				return;
			}

			String[] DataGridSelectionTmp=new String[DataGridPro1.SelectedItemCount];
			int iTmp,indexTmp;
			// The key column is found by its header text 序号, so this lookup depends on the header
			// set in the Init handler.
			int PrimaryKeyIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,"序号");

			iTmp=DataGridPro1.GetFirstSelectedItemIndex();
			DataGridSelectionTmp[0]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iTmp].Cells[PrimaryKeyIndex]);
			for(iTmp=1;iTmp<=DataGridSelectionTmp.GetUpperBound(0);iTmp++)
			{
				indexTmp=DataGridPro1.GetNextSelectedItemIndex();
				DataGridSelectionTmp[iTmp]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[indexTmp].Cells[PrimaryKeyIndex]);
			}

			Session.Add("DataGridSelection",DataGridSelectionTmp);//加入到全局变量中，以便后面删除，文科修改记录

			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].proclaimmanage_top");
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			
			// Cell 3 is the 发送范围 column; the add page stores the marker ALL_DEPT when every
			// department is chosen, and it is shown here as 所有部门.
			TableCell tc =e.Item.Cells[3];
			if(tc.Text.Trim()=="ALL_DEPT")
			{
					tc.Text="所有部门";
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// Handlers are attached on every request and before ShowAll binds data, so
			// ItemDataBound runs for rows bound later in this same call.
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);//使用DataGrid控件的ItemDataBound事件
			if (Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if(!IsPostBack)
			{
				ShowAll();
			}

			// Session["Event"] is cleared after one use so a later postback does not reload the
			// grid again.
			if(Session["Event"]!=null)
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
					
						break;

				}

			
			if (DataGridPro1.theDataGrid.Items.Count<1)
			{
				return;
			}

			//下面是设定DataGrid showfield单元格的格式
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
				DataGridPro1.theDataGrid.Items[i].Cells[7].Style.Add("TEXT-ALIGN","center");
				DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor=Color.LightSkyBlue;
				// Cells 5 and 6 hold 生效日期 and 终止日期 and are cut to the date only; an empty 终止日期
				// renders as &nbsp;, so cell 6 is parsed only when it holds a value.
				DataGridPro1.theDataGrid.Items[i].Cells[5].Text=DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[5].Text.ToString()).ToShortDateString(); 

			    if(DataGridPro1.theDataGrid.Items[i].Cells[6].Text!="&nbsp;" && DataGridPro1.theDataGrid.Items[i].Cells[6].Text!=null)
				{
			      DataGridPro1.theDataGrid.Items[i].Cells[6].Text=DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[6].Text.ToString()).ToShortDateString(); 
				}
				if(DataGridPro1.theDataGrid.Items[i].Cells[7].Text=="待生效")
					DataGridPro1.theDataGrid.Items[i].Cells[7].ForeColor=Color.Black;
				if(DataGridPro1.theDataGrid.Items[i].Cells[7].Text=="生效")
					DataGridPro1.theDataGrid.Items[i].Cells[7].ForeColor=Color.MediumBlue;
				if(DataGridPro1.theDataGrid.Items[i].Cells[7].Text=="终止")
					DataGridPro1.theDataGrid.Items[i].Cells[7].ForeColor=Color.Red;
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.proclaimmanage_main_Init);

		}
		#endregion

		/// <summary>
		/// Columns are added on every request, not only the first, so the grid has them on
		/// postbacks too; the selection reset and full alignment happen only on the first request.
		/// </summary>
		private void proclaimmanage_main_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");//从全局变量中去掉
			    DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			}
			// Eight widths, one per column added below, in the same order.
			DataGridPro1.szColumnsWidth="30,80,200,200,140,80,80,80";
			strShowFields=new String[8];
			strShowFields[0]="序号";
			strShowFields[1]="发送人";
			strShowFields[2]="标题";
			strShowFields[3]="发送范围";
			strShowFields[4]="创建时间";
			strShowFields[5]="生效日期";
			strShowFields[6]="终止日期";
			strShowFields[7]="当前状态";

			BoundColumn tcol;
			
			for(int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{
				tcol=new BoundColumn();
				tcol.HeaderText=strShowFields[i];
				tcol.DataField=strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(tcol);
			}
		}
	}
}
