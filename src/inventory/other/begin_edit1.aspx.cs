/*
 * Edits the opening quantity, auxiliary quantity and opening amount of one stock row picked on the
 * list page, then saves them to both stock tables in one transaction. On first load it copies the
 * filter, depot, year, month and the "number{#}batch" selection from Session into ViewState. It
 * then queries the matching rows, binds them to the grid and trims the table to the selected row,
 * kept in ViewState as RowMatter with its grid index as RowNumber. Every request redraws that grid
 * row as HTML inputs named name0 to name6, and on postback those posted inputs are read back into
 * RowMatter before anything else happens. A save runs when Session["Event"] is "EditSave", and its
 * outcome is passed on to the sibling frames.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.other
{
	public class begin_edit1 : System.Web.UI.Page  
	{
 
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Holds the seven grid header names while the columns are built in begin_edit1_Init, then
		/// the matching qualified SELECT expressions used by ShowAll; the aliases 批号 and 辅助量 keep
		/// result column names equal to the bound DataField names.
		/// </summary>
		protected string[] strShowFields;
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);//创建一个SQL数据连接
		protected DataTable DT;
		/// <summary>
		/// Set by DataGridPro_Table when a posted number fails to parse, after which EditSave
		/// refuses to save; as a plain field it starts as false on every request.
		/// </summary>
		protected bool bBadValue=false;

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
				//*********存储传递过来的参数信息**********
				ViewState["strSqlWhere"] = Session["strSqlWhere"];
				ViewState["strDepot"] = Session["strDepot"];
				ViewState["Year"] = Session["Year"];
				ViewState["Month"] = Session["Month"];
				String str;
				str = Session["Selection"].ToString();
				// The list page writes Selection as number{#}batch; e.g. "A001{#}B7" gives Number
				// "A001" and Group "B7", the +3 skipping the separator. Without {#}, IndexOf
				// returns -1 and Substring throws.
				ViewState["Number"] = str.Substring(0, str.IndexOf("{#}"));
				ViewState["Group"] = str.Substring(str.IndexOf("{#}")+3, str.Length- str.IndexOf("{#}")- 3);
				//***********************显示物料****************

				ShowAll(Session["strSqlWhere"].ToString());
				DataGridPro_Text(); 
			}
			else
			{
				// On postback the posted inputs are read into RowMatter first, so the user's edits
				// are in the table before the row is redrawn and before EditSave runs below.
				DataGridPro_Table(); 
				DataGridPro_Text();
			}
			//*********************供选物料的选择框**************************
			if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].ToString()=="name0")
			{
				
				// HiddenCommon holds the name of the input that asked for a picker; for name0 the
				// item picker dialog is opened instead of applying a chosen item.
				JSUtil.OpenDialog(this,"../../ProductData/item/item_right_edit_number_choose_dialog.htm",680,500,"begin_edit");
			}
			else if(Session["MatterNumber"] != null)
			{
				
				// An item chosen in the picker arrives in Session MatterNumber; writing it into
				// row 0 and redrawing also reruns WhetherNumber, so the auxiliary-control flag
				// follows the new item.
				DT.Rows[0]["物料编号"] = Session["MatterNumber"].ToString();
				DataGridPro_Text();
			}

			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "EditSave": //编辑表中的某条记录
						// The event is cleared before saving so that it is handled only once, even
						// when the save fails.
						Session["Event"]= null;
						if(EditSave() != 0)
						{
							// On failure the top frame's form is resubmitted with EditSaveMiss; on
							// success the main frame goes back to the list page.
							Session["Event"] = "EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].begin_top");
						}
						else
						{
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"begin_main.aspx\"");
						}
						break;
				}
			}
			// The picker fields are blanked in the browser so that a later postback does not
			// reopen the picker or reapply a choice; begin_edit1_PreRender registers them with the
			// posted values.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}
		//*************************DataGrid输入值表格************************
		private void DataGridPro_Table()
		{
			// Edits go into the DataTable object stored in ViewState, so DataGridPro_Text and
			// EditSave see them in the same request, and they are saved with the page.
			DT = (DataTable)ViewState["RowMatter"];
			string strControl;                                    //记录进行处理的控件的名字
			int i = (int)ViewState["RowNumber"];
			int j=0;
			for(j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
			{
				strControl= "name"+j.ToString();
				// Columns 0 and 1 (物料编号, 批号) stay strings and the rest are parsed as numbers. An
				// empty field becomes DBNull. A value such as "12a" fails Convert.ToSingle, so it
				// also becomes DBNull, an alert is shown and bBadValue is set.
				if(j<2)
				{
					DT.Rows[0][j] = Request[strControl].ToString();
				}
				else
				{
					if(Request[strControl].ToString() != "")
					{
						try
						{
							float fl = Convert.ToSingle(Request[strControl].ToString());
							DT.Rows[0][j] = fl;
						}
						catch
						{
							DT.Rows[0][j] = System.DBNull.Value;
							JSUtil.Alert(this, "你输入的数据类型出错，请检查后再操作！");
							bBadValue=true;
						}
					}
					else
					{
						DT.Rows[0][j] = System.DBNull.Value;
					}
				}
			}
		}
		//***********查询是否数量控制*************
		private void WhetherNumber()
		{
			 // Stores 是 or 否 in ViewState depending on whether the current item is under
			 // auxiliary-quantity control. A bit column reads as "True" or "False", hence the
			 // lower-case comparison. With an empty item number, or no row in 物料档案_控制档案, the flag
			 // keeps its earlier value.
			 DT =  (DataTable)ViewState["RowMatter"];
			SqlCommand sqlCommand1 = new SqlCommand();    //创建一个SqlCommand对象，用来查询所选物料数量是否进行辅助量控制
			sqlCommand1.Connection=sqlConnection1;
			if(DT.Rows[0]["物料编号"].ToString() != "")
			{
				sqlConnection1.Open();
				sqlCommand1.CommandText = sqlCommand1.CommandText + "Select 辅助量控制  from  物料档案_控制档案 "+
					"where   物料编号=@number";  
				sqlCommand1.Parameters.Add(new SqlParameter("@number", DT.Rows[0]["物料编号"].ToString()));
                SqlDataReader sqlDataReader = sqlCommand1.ExecuteReader();
				if(sqlDataReader.Read())
				{
					if(sqlDataReader["辅助量控制"].ToString().ToLower()=="true")
					{
						ViewState["辅助量控制"] = "是";
					}
					else
					{
						ViewState["辅助量控制"] = "否";
					}
				}
				sqlDataReader.Close();
				sqlConnection1.Close();
			}
		}
        //*************************表格的文本设置*************** 
        private void DataGridPro_Text()     //DataGridPro表格编辑样式设置
		{   
			// WhetherNumber runs first because the column 3 branch below depends on the flag it
			// sets.
			WhetherNumber();
			string strControl="";                                    //记录进行处理的控件的名字
			// i is the grid item that shows the selected row, while the values always come from
			// row 0 of RowMatter.
			int i  = (int)ViewState["RowNumber"];
			DT =  (DataTable)ViewState["RowMatter"];
			for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
			{   
				// Each cell becomes an input named name{j} with its value HTML-encoded;
				// DataGridPro_Table reads the posted values back by these names, so they must
				// match the column order.
				strControl= "name"+j.ToString();
				if(j==0)
				{					
					                      
					DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
					string.Format("<INPUT name=\"{0}\" "+
						"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+
						"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 120px; HEIGHT: 15px\" value=\"{1}\"  readOnly type=\"text\"  "+
						"Onblur=\"return  DataGridPro_Onblur('{2}')\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",
						strControl ,HttpUtility.HtmlEncode(DT.Rows[0][j].ToString()) ,strControl, strControl);
				}
				if(j==1)
				{
					if(DT.Rows[0]["批号"].ToString()!="**********")
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
							string.Format("<INPUT name=\"{0}\" "+
							"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+
								"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 120px; HEIGHT: 15px\" value=\"{1}\"  readOnly type=\"text\"  "+
								"Onblur=\"return  DataGridPro_Onblur('{2}')\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",
								strControl ,HttpUtility.HtmlEncode(DT.Rows[0][j].ToString()) ,strControl, strControl);
					}
					else 
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
							string.Format("<INPUT name=\"{0}\" "+
							"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+
								"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 120px; HEIGHT: 15px\" value=\"{1}\" readOnly  type=\"text\"  "+
								"Onblur=\"return  DataGridPro_Onblur('{2}')\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",
								strControl ,HttpUtility.HtmlEncode(DT.Rows[0][j].ToString()) ,strControl, strControl);
					}
				}
				// Columns 2 to 4 (期初数量, 辅助数量, 期初金额) are the editable ones.
				if(j<5 && j>1)                                                                       
				{
					
					DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
					string.Format("<INPUT name=\"{0}\" "+
						"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+
						"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; BACKGROUND-COLOR: gainsboro; WIDTH: 80px; HEIGHT: 15px\" value=\"{1}\"  type=\"text\"  "+
						"Onblur=\"return  DataGridPro_Onblur('{2}')\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",
						strControl ,HttpUtility.HtmlEncode(DT.Rows[0][j].ToString()),strControl, strControl);
				}
				// Unless the item is under auxiliary control, column 3 is redrawn read-only,
				// replacing the editable input written just above. It still posts as name3, so
				// DataGridPro_Table keeps reading it.
				if(ViewState["辅助量控制"]!=null && ViewState["辅助量控制"].ToString()=="是")
				{}
				else
				{
					if(j==3)
					{
                      DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
						string.Format("<INPUT name=\"{0}\"    "+
						"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+
						"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 80px; HEIGHT: 15px\" "+
						" value=\"{1}\"   "+"readOnly type=\"text\">",strControl ,HttpUtility.HtmlEncode(DT.Rows[0][j].ToString()));
					}
				}

				// Columns 5 and 6 (现有数量, 辅助量) are shown read-only.
				if(j>4)
				{
					DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
						string.Format("<INPUT name=\"{0}\"    "+
						"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+
						"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 80px; HEIGHT: 15px\" "+
						" value=\"{1}\"   "+"readOnly type=\"text\">",strControl ,HttpUtility.HtmlEncode(DT.Rows[0][j].ToString()));
				}
			}
		}

			//***********编辑保存过程***********
		private int EditSave()
		{
			// Returns 0 after both tables are updated and committed. It returns -1 on a parse
			// failure, a missing required 辅助数量 or any database error, and in those cases nothing
			// is committed.
			DT = (DataTable)ViewState["RowMatter"];
			if(bBadValue)
				return -1;
			// For an item under auxiliary control 辅助数量 is required; e.g. 期初数量 10 with an empty
			// 辅助数量 is refused with an alert.
			if(ViewState["辅助量控制"]!=null && ViewState["辅助量控制"].ToString()=="是")
			{
				if(DT.Rows[0]["辅助数量"].ToString() == "")
				{
					JSUtil.Alert(this, "辅助数量必须输入！");
					return -1;
				}
			}
			SqlCommand sqlCommand1 = new SqlCommand();   //创建一个SqlCommand对象，并设置数据连接
			sqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Open();	

			//***************处理仓储库存_物料数量表**************
				SqlTransaction tran = sqlConnection1.BeginTransaction();
				sqlCommand1.Transaction = tran;
				sqlCommand1.CommandText = "update   仓储库存_物料数量 "+
                "set 现有数量=@quantity,辅助数量=@auxQuantity where 物料编号=@number and 批次编号=@batch and 仓库编号=@depot";
				// 现有数量 is set from the edited 期初数量; an empty value is sent as DBNull rather than
				// as an empty string.
				sqlCommand1.Parameters.Add(new SqlParameter("@quantity", (DT.Rows[0]["期初数量"].ToString() =="" ? (object)System.DBNull.Value:DT.Rows[0]["期初数量"])));
				sqlCommand1.Parameters.Add(new SqlParameter("@auxQuantity", (DT.Rows[0]["辅助数量"].ToString() ==""? (object)System.DBNull.Value:DT.Rows[0]["辅助数量"])));
				sqlCommand1.Parameters.Add(new SqlParameter("@number", DT.Rows[0]["物料编号"].ToString()));
				sqlCommand1.Parameters.Add(new SqlParameter("@batch", DT.Rows[0]["批号"].ToString()));
				sqlCommand1.Parameters.Add(new SqlParameter("@depot", ViewState["strDepot"].ToString()));
            
				try
				{
					sqlCommand1.ExecuteNonQuery();
					// The procedure call reuses the @number and @depot parameters already on the
					// command.
					sqlCommand1.CommandText = "exec pr_invStockTotals @number, @depot";
					sqlCommand1.ExecuteNonQuery();
				}
				catch(System.Exception e)
				{
					JSUtil.Alert(this, "对仓储库存_物料数量表操作出错，出错原因为：" + e.Message.ToString());
					tran.Rollback();
					sqlConnection1.Close();
					return -1;
				}
			//*****************处理仓储库存_期初设置表***************
			sqlCommand1.Parameters.Clear();
			// The opening-balance row is matched by item, batch and depot, plus the year and month
			// taken from Session on first load.
			sqlCommand1.CommandText = "update  仓储库存_期初设置 set 期初数量=@quantity,期初金额=@amount  where   物料编号=@number and  批次编号=@batch "+
				"and 仓库编号=@depot and 年=@year and 月=@month";
			sqlCommand1.Parameters.Add(new SqlParameter("@quantity", (DT.Rows[0]["期初数量"].ToString() =="" ? (object)System.DBNull.Value:DT.Rows[0]["期初数量"])));
			sqlCommand1.Parameters.Add(new SqlParameter("@amount", (DT.Rows[0]["期初金额"].ToString() =="" ? (object)System.DBNull.Value:DT.Rows[0]["期初金额"])));
			sqlCommand1.Parameters.Add(new SqlParameter("@number", DT.Rows[0]["物料编号"].ToString()));
			sqlCommand1.Parameters.Add(new SqlParameter("@batch", DT.Rows[0]["批号"].ToString()));
			sqlCommand1.Parameters.Add(new SqlParameter("@depot", ViewState["strDepot"].ToString()));
			sqlCommand1.Parameters.Add(new SqlParameter("@year", ViewState["Year"].ToString()));
			sqlCommand1.Parameters.Add(new SqlParameter("@month", ViewState["Month"].ToString()));
         
			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch(System.Exception e)
			{
				JSUtil.Alert(this, "更新仓储库存_期初设置表出错，出错原因为：" + e.Message.ToString());
				tran.Rollback();
				sqlConnection1.Close();
				return -1;
			}
		
				tran.Commit();
				sqlConnection1.Close();
				return 0;
		}

		//***********************显示表格*************************
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();			
		}			

		//**********************显示全部记录*************************
		private void ShowAll(string strSqlWhere)
		{
			          
				// Builds the SELECT from the qualified expressions set in begin_edit1_Init, joins
				// the two tables on item, batch and depot, inserts strSqlWhere as SQL text in
				// parentheses and leaves out items listed in 仓储库存_业务子表.
				string strCommand="Select  " + strShowFields[0];
				for (int k=1; k <=strShowFields.GetUpperBound(0); k++)
				{
					strCommand = strCommand + "," + strShowFields[k];                    
				}
				strCommand    = strCommand   + " from 仓储库存_物料数量,仓储库存_期初设置  where (仓储库存_物料数量.物料编号=仓储库存_期初设置.物料编号 and 仓储库存_物料数量.批次编号=仓储库存_期初设置.批次编号 and 仓储库存_物料数量.仓库编号=仓储库存_期初设置.仓库编号 ) ";
				strCommand=strCommand +" and ("+strSqlWhere+") "+"and  (仓储库存_期初设置.物料编号 not in (select 物料编号 from 仓储库存_业务子表))";
				

			
			// The whole result is bound to the grid before trimming, so grid items keep their
			// original positions.
			DBZenberia dbh = new DBZenberia();
			dbh.ExecuteSelectCommand(strCommand,"仓储库存_物料数量与仓储库存_期初设置");	
			DT = dbh.theDataSet.Tables["仓储库存_物料数量与仓储库存_期初设置"];
			ShowDataGrid(DT);	
			int n=0;
			int g=0;
			// Defaults to the last index, which is the row that is left when no row matches.
			ViewState["RowNumber"] = DT.Rows.Count -1;
			// Trims the table to one row. g stays 0 until row 0 matches, so leading rows are
			// removed; after the match g is 1, so row 0 is kept and later rows go. n counts
			// removals and so equals the matched row's grid index. E.g. with rows X, Y, Z and Y
			// selected: X is removed (n=1), Y matches (RowNumber=1), then Z is removed.
			while(DT.Rows.Count >1)
			{
				if(DT.Rows[0]["物料编号"].ToString()==ViewState["Number"].ToString() && DT.Rows[0]["批号"].ToString()==ViewState["Group"].ToString() && g==0)
				{
					g=1;
					ViewState["RowNumber"]= n;
				}
				DT.Rows.RemoveAt(g);
				n=n+1;
			}
			// Later requests read and edit this one-row table.
			ViewState["RowMatter"] = DT;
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
				this.Init += new System.EventHandler(this.begin_edit1_Init);
				this.PreRender += new System.EventHandler(this.begin_edit1_PreRender);

			}
			#endregion

			private void begin_edit1_Init(object sender, System.EventArgs e)
			{
				// Runs on every request before Load, so the seven bound columns exist whenever the
				// grid is built; their order here fixes the name0 to name6 indices used by the
				// other methods.
				DataGridPro1.bAllowSelection = false;   //表格不允许选择
				if (!Page.IsPostBack)
				{
					DataGridPro1.Align  = brametra.CustomControl.DataGridPro.GridAlign.Full;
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

		private void begin_edit1_PreRender(object sender, System.EventArgs e)
		{
			// The posted values of both hidden picker fields are emitted again, so the fields
			// exist on every rendered page.
			RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
		}

	}
}
