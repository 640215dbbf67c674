/*
 * Lists opening-balance stock rows that match the filter stored in Session and records the row the
 * user selects. The grid columns are built in begin_main1_Init on every request. On first load the
 * query runs with Session strSqlWhere, or returns no rows when no filter is set. Selecting a row
 * writes its item number and batch into Session Selection as number{#}batch, which the edit page
 * splits apart.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;



namespace brametra.inventory.other
{
	public class begin_main1 : System.Web.UI.Page
	{

		protected brametra.CustomControl.DataGridPro DataGridPro1; 
		protected string[] strShowFields;           		// 记录物料档案和物料数量需要显示的字段信息的数组

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(( Session["uid"] == null) || (Session["uid"].ToString()== "" ))
			{	
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if(!Page.IsPostBack)
			{
				//*********调整表格宽度*************
				UIUtil.ResetDataGridColumnWidth(DataGridPro1, 405);
				//*******显示表格******
				if(Session["strSqlWhere"]!=null )
				{
					// With no filter in Session an empty string is passed, which ShowAll turns
					// into an empty result.
					ShowAll(Session["strSqlWhere"].ToString());
				}
				else 
				{
					ShowAll("");
				}
			}
			//************响应表格选中行改变事件************
			DataGridPro1.functionSelectedIndexChangedEventHandler+= new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

		}
		//*************物料处理***************
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{

			
			string strRowSelection;
			// Only the first selected item is used; -1 means nothing is selected, and Selection is
			// removed so no earlier row stays recorded.
			int i = DataGridPro1.GetFirstSelectedItemIndex();
			if(i == -1)											// 没有选择一行记录，删除在IE4,IE5浏览器下产生的session变量
			{
				Session["Selection"] = null;
				return;
			}
			//***********************物料字段处理*********************
			strRowSelection = DataGridPro1.theDataGrid.Items[i].Cells[0].Text;// 获得表中第一个字段的值
			// begin_edit1 splits on the {#} between cell 0 (物料编号) and cell 1 (批号); e.g. A001 and
			// B7 give "A001{#}B7".
			strRowSelection = strRowSelection +"{#}"+ DataGridPro1.theDataGrid.Items[i].Cells[1].Text;
			Session.Add("Selection", strRowSelection);            
		}

		//*********************显示表格************
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();	         
		}
		
		//**********************显示全部记录*************************


		private void ShowAll(string strSqlWhere)
		{
					
				// With a filter, the query joins the two stock tables on item, batch and depot,
				// adds the filter in parentheses and leaves out items found in 仓储库存_业务子表.
				string strCommand="Select  " + strShowFields[0];
				for (int k=0; k <=strShowFields.GetUpperBound(0); k++)
				{
					strCommand = strCommand + "," + strShowFields[k];  
				}
				strCommand    = strCommand   + " from 仓储库存_物料数量,仓储库存_期初设置  where (仓储库存_物料数量.物料编号=仓储库存_期初设置.物料编号 and 仓储库存_物料数量.批次编号=仓储库存_期初设置.批次编号 and 仓储库存_物料数量.仓库编号=仓储库存_期初设置.仓库编号 ) ";
				if(strSqlWhere!="")
				{ 
				strCommand=strCommand +" and ("+strSqlWhere+") "+"and  (仓储库存_期初设置.物料编号 not in (select 物料编号 from 仓储库存_业务子表))";
				}                                                        
				                                                         
				// An empty filter replaces the whole command with a top 0 query, so the grid gets
				// its columns but no rows.
				if(strSqlWhere=="")                                      
				{                                                        
					strCommand="Select top 0  " + strShowFields[0];       
					for (int k=0; k <=strShowFields.GetUpperBound(0); k++)
					{                                                    
						strCommand = strCommand + "," + strShowFields[k]; 
					}                                                    
					strCommand = strCommand   + " from 仓储库存_物料数量,仓储库存_期初设置 "; 
				}

			DBZenberia dbh = new DBZenberia();
			dbh.ExecuteSelectCommand(strCommand,"仓储库存_物料数量与仓储库存_期初设置");			
			ShowDataGrid(dbh.theDataSet.Tables["仓储库存_物料数量与仓储库存_期初设置"]);	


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
			this.Init += new System.EventHandler(this.begin_main1_Init);

		}
		#endregion

		private void begin_main1_Init(object sender, System.EventArgs e)
		{
			// Single selection keeps Selection to one row.
			DataGridPro1.bAllowMultiSelection = false;
			if (!Page.IsPostBack)
			{
				DataGridPro1.Align  = brametra.CustomControl.DataGridPro.GridAlign.Full;
				// Selection is cleared on first load, so a row chosen before this page loaded is
				// not carried over.
				Session["Selection"] = null;
			}
		
			//**********给表格添加标题列*************************
			strShowFields = new string[7];

			strShowFields[0] = "物料编号";                              
			strShowFields[1] = "批号";                              
			strShowFields[2] = "期初数量";                              
			strShowFields[3] = "辅助数量";                              
			strShowFields[4] = "期初金额";                              
			strShowFields[5] = "现有数量";                              
			strShowFields[6] = "辅助量";                              


			// The header names also serve as DataField names, so the SELECT aliases set below must
			// produce columns with these same names.
			for (int k=0;k<=strShowFields.GetUpperBound(0); k++) 
			{
				BoundColumn bc = new BoundColumn();		
				bc.HeaderText = strShowFields[k];
				bc.DataField = strShowFields[k];
				DataGridPro1.theDataGrid.Columns.Add(bc);   //添加各列    
			}
			//*************给表格添加标题列结束******************
			//**************设置查询字段********************
			strShowFields[0] = "仓储库存_期初设置.物料编号";                              
			strShowFields[1] = "仓储库存_期初设置.批次编号 as 批号";                              
			strShowFields[2] = "仓储库存_期初设置.期初数量";                              
			strShowFields[3] = "仓储库存_物料数量.辅助数量";                              
			strShowFields[4] = "仓储库存_期初设置.期初金额";                              
			strShowFields[5] = "仓储库存_物料数量.现有数量";                              
			strShowFields[6] = "仓储库存_物料数量.辅助数量 as  辅助量";                                             
		}
	}
}
