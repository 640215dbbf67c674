/*
 * Shows the 协同办公_排班设置 records in a single-selection grid, one row per schedule. Each row has up to
 * six clock times, and each time is followed by the label derived from its registration type.
 * Choosing a row, or clearing the choice, resubmits the frame_top page with that row's ID in the
 * SelectionNumber query string. The list is read on first load, and again when Session["Event"] is
 * "ShowAll", after which the event is cleared.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Security.Cryptography;
using brametra.CustomControl;

namespace brametra.Office.SysManage
{
	/// <summary>
	/// Summary description for dutysetting_main.
	/// </summary>
	public class dutysetting_main : System.Web.UI.Page
	{
		/// <summary>
		/// Holds the display names first and the SQL select items afterward; the Init handler sets
		/// both in turn.
		/// </summary>
		private string[] strs;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		private void ShowDataGrid(DataTable DT)
		{
			this.DataGridPro1.DataSource=DT;
			this.DataGridPro1.DataBind();
		}
		
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			int i;
			
			i=this.DataGridPro1.GetFirstSelectedItemIndex();
			
			
			
			if (i ==-1)
			{
				// With no row selected, the literal {*null*} is sent in place of an ID.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].dutysetting_top.action=\"dutysetting_top.aspx?SelectionNumber={*null*}\";\n" + " parent.frames[\"frame_top\"].dutysetting_top.submit()");
				return;
			}

			// Cell 0 holds 编号, which is URL-encoded before it goes into the top frame's action.
			string SelectionNumberValue=this.DataGridPro1.theDataGrid.Items[i].Cells[0].Text;
			
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].dutysetting_top.action=\"dutysetting_top.aspx?SelectionNumber=" + Server.UrlEncode(SelectionNumberValue) + "\";\n" + " parent.frames[\"frame_top\"].dutysetting_top.submit()");
		}

		private void ShowAll()
		{
			string StrSql="select " + strs[0];

			int i;


			// Joins the eight aliased items, then appends the six type columns so they land at
			// positions 8 to 13 of the result.
			for (i=1;i<=strs.GetUpperBound(0);i++)
			{
				StrSql=StrSql+","+strs[i];
			}
			StrSql=StrSql+",上下班登记类型1,上下班登记类型2,上下班登记类型3,上下班登记类型4,上下班登记类型5,上下班登记类型6";

			StrSql=StrSql+" from 协同办公_排班设置";
		
			DBZenberia theDBZenberia = new DBZenberia();
			
			theDBZenberia.ExecuteSelectCommand(StrSql,"协同办公_考勤登记");
			
            DataTable theDataTable = theDBZenberia.theDataSet.Tables["协同办公_考勤登记"];
			// Columns 2 to 7 hold the six times, and column i+6 holds the type for that time. A
			// time in column 2 with type "1" in column 8 gets "   上班" appended, type "2" gives "
			// 下班", and empty times are left as they are.
			for(i=2;i<=strs.GetUpperBound(0);i++)
			{
				for(int j=0;j<theDataTable.Rows.Count;j++)
				{
					if(theDataTable.Rows[j][i].ToString()!="")
						theDataTable.Rows[j][i]=theDataTable.Rows[j][i].ToString()+theDataTable.Rows[j][i+6].ToString().Trim().Replace("1","   上班").Replace("2","   下班");
				}
			}

			
			ShowDataGrid(theDataTable);
		}
		
		
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if (!this.IsPostBack) 
			{
				ShowAll();
			}

			// Put user code to initialize the page here
			if (Session["Event"] != null)
			{
				
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;

				}
			}

			// Cell styling runs on every request after any rebinding above, and stops early when
			// the grid is empty.
			if(this.DataGridPro1.theDataGrid.Items.Count<1)
			{
				return;
			}

			int i;

			for(i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				this.DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
				this.DataGridPro1.theDataGrid.Items[i].Cells[1].Style.Add("TEXT-ALIGN", "center");
				this.DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor =Color.LightSkyBlue;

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
			this.Init += new System.EventHandler(this.dutysetting_main_Init);



		}
		#endregion

		private void dutysetting_main_Init(object sender, System.EventArgs e)
		{

			if (!this.IsPostBack)
			{
				this.DataGridPro1.Align =DataGridPro.GridAlign.Full;
			}

			// Single selection keeps exactly one ID for the top frame.
			this.DataGridPro1.bAllowMultiSelection=false;

			strs=new string[8];

			strs[0]="编号";

			strs[1]="排班类型说明";
			strs[2]="第1次登记";
			strs[3]="第2次登记";
			strs[4]="第3次登记";
			strs[5]="第4次登记";
			strs[6]="第5次登记";
			strs[7]="第6次登记";

			// Columns are created from the display names, which equal the aliases that ShowAll
			// selects.
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn bc=new System.Web.UI.WebControls.BoundColumn();
				bc.HeaderText=strs[i];
				bc.DataField=strs[i];
				this.DataGridPro1.theDataGrid.Columns.Add(bc);

			}

            // strs is then rewritten into "source as alias" items for ShowAll, so this must come
            // after the column loop. ShowAll runs from Page_Load, after Init, so it always sees
            // these forms.
            strs[0] = "排班设置编号 as 编号";
            strs[1] = "排班名称 as 排班类型说明";
			strs[2]="上下班规定时间1 as 第1次登记";
			strs[3]="上下班规定时间2 as 第2次登记";
			strs[4]="上下班规定时间3 as 第3次登记";
			strs[5]="上下班规定时间4 as 第4次登记";
			strs[6]="上下班规定时间5 as 第5次登记";
			strs[7]="上下班规定时间6 as 第6次登记";

		}
	}
}
