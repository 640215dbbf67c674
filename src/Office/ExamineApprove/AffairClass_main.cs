/*
 * Lists every row of 协同办公_事务类别 in a single-select grid and performs the action named in the
 * "action" request value. The grid columns are built in AffairClass_main_Init. ShowAll fills the
 * grid, ItemDataBound rewrites the type column, and each selection change posts an Enable or
 * Disable state to the top frame's page. Delete and Edit act on the first selected grid row, so
 * they depend on the grid state that was posted with the request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace brametra.Office.ExamineApprove
{
	public class AffairClass_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		protected DBZenberia ff_database=new DBZenberia();
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.AffairClass_main_Init);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// When an action is present, the page runs it and then points the form back at the
			// bare URL, so the next post carries no action. Without an action, the list is loaded
			// only on the first request.
			if(Request["action"]!=null)
			{
				switch(Request["action"])
				{
					case "ShowAll":
						ShowAll();
						break;
					case "Delete":
						DeleteData();
						// After a delete, both frames reload, so the list and the toolbar state
						// start fresh.
						JSUtil.ExecuteStartup(this,"parent.frames['frame_main'].location='AffairClass_main.aspx'; \n parent.frames['frame_top'].location='AffairClass_top.aspx'; \n ");
						break;
					case "Edit":
						// Cell 0 holds the hidden category number. Cell 4 holds the type text that
						// ItemDataBound replaced, so "系统" marks a system row.
						string sNO = DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text;
						string sSystem = DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[4].Text;
						// System and user categories open different edit pages in the modal frame,
						// each with its own dialog size.
						if(sSystem=="系统")
						{
							MCUtil.OpenModalDialog(this,"../../CommonUtility/comInterface/MyFrame.aspx?sTitle="+Server.UrlEncode("修改")+"&sSrc=../../Office/ExamineApprove/AffairClass_system_edit.aspx&QueryPara=AffairNO="+sNO,260,180,"document.forms[0]");
						}
						else
						{
							MCUtil.OpenModalDialog(this,"../../CommonUtility/comInterface/MyFrame.aspx?sTitle="+Server.UrlEncode("修改")+"&sSrc=../../Office/ExamineApprove/AffairClass_user_edit.aspx&QueryPara=AffairNO="+sNO,250,150,"document.forms[0]");
						}
						break;
					default:
						break;
				}
				JSUtil.ExecuteBlock(this,"document.forms[0].action='AffairClass_main.aspx'");
			}
			else
			{
				if(this.Page.IsPostBack==false)
				{
					ShowAll();
				}
			}
			
		}



		private void DeleteData()
		{
			string strNO=DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text;
			DeleteDataSingle(strNO);
		}

		private void DeleteDataSingle(string iNO)
		{
			// The number is placed in the SQL without quotes, so it must be numeric text such as
			// the grid's first cell holds.
			string Sql_Condition=string.Format("DELETE  FROM 协同办公_事务类别 WHERE 类别编号={0}",iNO);
			ff_database.ExecuteDeleteCommand(Sql_Condition);
		}


		private void ShowDataGrid(System.Data.DataTable DT)
		{

			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
			
			// Rows are styled one at a time, and an exception on one row is caught so the
			// remaining rows are still styled.
			for(int i=0;i<DT.Rows.Count;i++)
			{
				try
				{
					this.DataGridPro1.theDataGrid.Items[i].Height=System.Web.UI.WebControls.Unit.Parse("22");
					this.DataGridPro1.theDataGrid.Items[i].Style.Add("TEXT-ALIGN","center");
				}
				catch
				{

				}
			}
		}


		private void ShowAll()
		{
			string Sql_Condition="" ;
			// The aliases 名称 and 申请类型 match the DataField names set in Init, so the bound columns
			// find their data.
			Sql_Condition+="  SELECT   协同办公_事务类别.类别编号,协同办公_事务类别.类别名称 AS  名称,协同办公_事务类别.说明,";
			Sql_Condition+="        协同办公_事务类别.登记人,协同办公_事务类别.系统标志 AS 申请类型";
			Sql_Condition+="  FROM    协同办公_事务类别";
			Sql_Condition+=" ORDER BY    类别编号";
			ff_database.ExecuteSelectCommand(Sql_Condition,"result");
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);

		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string ss ;
			// The top frame's form is submitted with Disable or Enable for both Edit and Delete,
			// depending on whether any row is selected.
			if (DataGridPro1.SelectedItemCount==0)
			{
				ss = "DisableEdit,DisableDelete" ;
			}
			else
			{
				ss = "EnableEdit,EnableDelete" ;
			}
			JSUtil.SubmitForm(this,"parent.frames['frame_top'].document.forms[0]",string.Format("AffairClass_top.aspx?action={0}",ss));
		}



		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer rows have no data cells to translate.
			if(e.Item.ItemType==ListItemType.Header  || e.Item.ItemType==ListItemType.Footer )
			{
				return;
			}
			// A 系统标志 value of "1" shows as a red system row. Any other value shows as
			// user-defined, coloured blue when IsUsing finds an approval entry that refers to it.
			if(e.Item.Cells[4].Text=="1")
			{
				e.Item.Cells[4].Text="系统";
				e.Item.Cells[4].CssClass="colorRed";
			}
			else
			{
				if(IsUsing(e.Item.Cells[0].Text)==true)
				{
					e.Item.Cells[4].Text="用户自定义";
					e.Item.Cells[4].CssClass="colorBlue";
				}
				else
				{
					e.Item.Cells[4].Text="用户自定义";
				}
			}

		}

		private void AffairClass_main_Init(object sender, System.EventArgs e)
		{
			// Only one row can be selected, matching Edit and Delete, which read just the first
			// selected row.
			this.DataGridPro1.bAllowMultiSelection=false;
			this.DataGridPro1.szColumnsWidth="200,250,200,100";
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			this.DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			string[] strss;
			strss= new string[5];

			strss[0]="类别编号";
			strss[1]="名称";
			strss[2]="说明";
			strss[3]="登记人";
			strss[4]="申请类型";
			
			// Each name serves as both header text and DataField, so the query aliases must match
			// these strings exactly.
			for(int i=0;i<=strss.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn DataGridColumn=new System.Web.UI.WebControls.BoundColumn();
				DataGridColumn.HeaderText=strss[i];
				DataGridColumn.DataField=strss[i];
				DataGridColumn.HeaderStyle.CssClass="CommonCenter";
				this.DataGridPro1.theDataGrid.Columns.Add(DataGridColumn);
			}

			// The number column stays bound while hidden, so cell 0 still supplies the category
			// number.
			this.DataGridPro1.theDataGrid.Columns[0].Visible=false;
		}

		private bool IsUsing(string sClass)
		{
			// int.Parse throws if the cell text is not a whole number. Because it runs inside
			// ItemDataBound, one query runs for each user-defined row.
			string Sql_Condition=string.Format("SELECT 入口序号 FROM 协同办公_审批流程入口 WHERE 审请类别={0}",int.Parse(sClass));
			int iReturn=0;
			iReturn=this.ff_database.ExecuteSelectCommand(Sql_Condition,"IsUsing");
			// Any returned row means an approval-flow entry refers to this category.
			if(iReturn>0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
