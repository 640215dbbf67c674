/*
 * Edits the list of remarks (标题, 说明) attached to one lot record, or prefills that list from a
 * remark group, and saves it back. The record key arrives as strNumber (four ① parts) or
 * strOtherNumber. The loaded DataTable is kept in ViewState, and each postback copies the posted
 * text boxes into it before Session["Event"] applies DelRow, AddRow or EditSave. DataGridPro_Text
 * turns the bound cells into inputs named NameiRowj, and that naming is what DataGridPro_TOtable
 * and DataGridPro_DelRow read back. A save can update the master row's 有效日期, then replaces every
 * child row, and finally sends the other frames either to the saved record or back to the top
 * form.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.other
{
	public class productionno_main_downEdit : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFileds;
		/// <summary>
		/// Holds the same object that ViewState stores. Changes made to it later in the request are
		/// therefore what ViewState saves at the end of the request.
		/// </summary>
		protected DataTable theDTable;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// When both keys are present, strOtherNumber runs second, so its remark group replaces
			// the rows loaded from strNumber.
			if(this.Page.IsPostBack == false)
			{
				if(Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "" )
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}

				if(Request.QueryString["strOtherNumber"] != null && Request.QueryString["strOtherNumber"] != "" )
				{
					DataGridPro_InitOther(Request.QueryString["strOtherNumber"]);
				}
			}
			else
			{
				// Typed values go into theDTable before any event runs, so adding, deleting and
				// saving all work on what the user currently sees.
				DataGridPro_TOtable();
			}

			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
						//删除行,删除某一行
					case "DelRow":
						// HiddenCommonLocation is registered empty in PreRender; DelRow compares
						// its posted value with cell ids such as Name2Row0.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						// Binding replaces every cell with plain text, so the inputs are rebuilt
						// after any change to the rows.
						DataGridPro_Text();

						Session["Event"] = null;
						break;

						//添加一行
					case "AddRow":
						// The new row has empty 标题 and 说明; ShowDataGrid renumbers the first
						// column, so it shows the next 序号.
						theDTable.Rows.Add(theDTable.NewRow());
						ShowDataGrid(theDTable);

						DataGridPro_Text();
						Session["Event"] = null;
						break;

						//保存
					case "EditSave":
		
						// Event is cleared first so that it can be replaced by the failure marker.
						Session["Event"] = null;
						// Session["strOtherMatter"] must hold the four-part ① key, since EditSave
						// indexes parts 0 to 3.
						if(EditSave(Session["strOtherMatter"].ToString() )== -1)
						{
							// On failure the edited rows are redrawn as inputs so the user's text
							// stays, and the top frame is resubmitted carrying EditSaveMiss.
							Session["Event"] = "EditSaveMiss";
							DataGridPro_Text();
							JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].productionno_top");
						}
						else
						{
							// The left frame is resubmitted so its Page_Load sees ShowAll and
							// reloads the list. The EventArg marker stops its deselect handler
							// from resetting the main frames, which the script below points at the
							// saved key.
							Session["Event"] = "ShowAll";
							Session["EventArg"] = "Yes{************}";

							JSUtil.ExecuteBlock(this , "parent.frames[\"frame_left\"].productionno_left.submit();\n parent.frames[\"frame_main_top\"].location=\"productionno_main_topShow.aspx?strNumber="
								+ Server.UrlEncode(Session["strOtherMatter"].ToString() ) + "\"");
							
							JSUtil.ExecuteBlock(this , "parent.frames[\"frame_main_down\"].location=\"productionno_main_downShow.aspx?strNumber="
								+ Server.UrlEncode(Session["strOtherMatter"].ToString() )  + "\"");
						}
						// Both keys are cleared whether or not the save succeeded, so the next
						// save needs them set again.
						Session["strOtherMatter"] = null;
						Session["strMatter"] = null;


						break;

					default:
						break;
				}
			}
		}


			//删除行,删除某一行,和 itemdatabound 配合
		private void DataGridPro_DelRow(string strLocation)
		{
			theDTable = (DataTable)ViewState["theDTable"];
			// At least one row always remains; with zero or one row a delete is ignored.
			if(theDTable.Rows.Count < 2)
				return;

			//删除一行
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// Cell ids are Name{i}Row0, so the id matches row index i. If no id matches, the
				// table is unchanged. Otherwise the rows after the removed one move up, e.g.
				// deleting row 2 of 3 makes the old row 3 show 序号 2.
				if("Name" + i.ToString() + "Row0" == strLocation)
				{
					theDTable.Rows.RemoveAt(i);
					ShowDataGrid(theDTable);
					break;
				}
			}

		}

			//将datagrid的value 转到 datatable中
		private void DataGridPro_TOtable()
		{
			// No stored table means nothing was loaded, so there is nothing to copy into.
			if(ViewState["theDTable"] == null)
				return ;
			theDTable = (DataTable)ViewState["theDTable"];
			string strTemp = "";
			
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Row1 is the 标题 input and Row2 the 说明 input. Titles are cut to 20 characters and
				// descriptions to 50, e.g. a 60-character description keeps its first 50.
				strTemp = Request.Form["Name" + i.ToString() + "Row1"];
				theDTable.Rows[i]["标题"] = strTemp.Length > 20 ? (strTemp.Substring(0,20)) : strTemp;

				strTemp = Request.Form["Name" + i.ToString() + "Row2"];
				theDTable.Rows[i]["说明"] = strTemp.Length > 50 ? (strTemp.Substring(0,50)) : strTemp;

			}
		}


		//将datagrid 改变成文本框的形式
		private void DataGridPro_Text()
		{

			string strTemp;
			
			//重新显示datagrid
			ShowDataGrid(theDTable);
			
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					strTemp = "Name" + i.ToString() +  "Row"  + j.ToString();
					// The 序号 cell stays read-only but gets an id and click/blur handlers, which
					// let the client script mark the row for deletion.
					if(j == 0) 
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onclick","Color_OnClick(this)");

						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onblur","Color_Onblur(this)");

						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("id", strTemp);

						//改变这列的样式，单行内居中
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Style.Add("TEXT-ALIGN", "center");
					}

					
					// Values are HTML-encoded so that quotes or angle brackets stay inside the
					// value attribute, e.g. 5" pipe renders as value="5&quot; pipe".
					if(j == 1)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text 
							= "<INPUT name=\"" + strTemp + "\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;\" " 
							+ " value=\"" + Server.HtmlEncode(theDTable.Rows[i][j].ToString()) + "\"" 
							+ "  type=\"text\" >";
					}

					if(j == 2)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text 
							= "<INPUT name=\"" + strTemp + "\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; \" " 
							+ " value=\"" + Server.HtmlEncode(theDTable.Rows[i][j].ToString()) + "\"" 
							+ "  type=\"text\" >";
					}
				}
			}
		}

		//初始化 datatable,并且显示 datagrid
		private void DataGridPro_InitOther(string strID)
		{
			
			// 序号 = 0 is a placeholder that ShowDataGrid renumbers. 备注 is aliased to 说明 so that
			// editing and saving use the same column names as the lot remark rows.
			string strSql = " select  序号 = 0, 标题,备注 as  说明 from  基础信息_备注子表  where  组群码 = '" + SqlText(strID) + "'" ;

			//将 datatable 绑定到 datagrid
			DBZenberia objZenberia = new DBZenberia();
			objZenberia.ExecuteSelectCommand(strSql,"基础信息_备注子表");
			theDTable = objZenberia.theDataSet.Tables["基础信息_备注子表"];
			ShowDataGrid(theDTable);
			// Stored so postbacks can rebuild the rows without querying again.
			ViewState["theDTable"] = theDTable;


			DataGridPro_Text();
		}

		//初始化 datatable,并且显示 datagrid
		private void DataGridPro_Init(string strID)
		{
			
			// Parts are used in the order the left frame joins them: 验收单号, 行号, 物料编号, 批号.
			string[] strTemp = strID.Split('①');
			//生成 字符串
			string strSql = string.Format(
			//文字方面
				" select  序号 = 0, 标题, 说明 from  仓储库存_批号备注子表  where   编号类型 = 'M'  and"
				+ "  验收单号 = '{0}' "  //验收单号
				+ " and  验收单行号 = '{1}' "   //行号
				+ " and  物料编号 = '{2}' "   //料号
				+ " and  批次编号 = '{3}'"    //批号
				,SqlText(strTemp[0]), SqlText(strTemp[1]), SqlText(strTemp[2]), SqlText(strTemp[3]));

			//将 datatable 绑定到 datagrid
			DBZenberia objZenberia = new DBZenberia();
			objZenberia.ExecuteSelectCommand(strSql,"仓储库存_批号备注子表");
			theDTable = objZenberia.theDataSet.Tables["仓储库存_批号备注子表"];
			ShowDataGrid(theDTable);
			ViewState["theDTable"] = theDTable;


			DataGridPro_Text();
		}

				//保存
		private int EditSave(string strID) 
		{
			
			// An empty list is refused: an alert is shown, -1 is returned and nothing is written.
			if(theDTable.Rows.Count < 1 )
			{
				JSUtil.Alert(this, "无明细列表！");
				return -1;
			}
			string[] strTemp = strID.Split('①');
			
			string strSql = "";
			DBZenberia objZenberiaExec = new DBZenberia();
			string strError = "";


			//首先更新主表的日期
			if(Session["strMatter"] != null && Session["strMatter"].ToString().Trim() != "")
			{
				
				// The date update runs before the child rows are touched, so if it fails the save
				// stops with the child rows unchanged.
				string strTemp2 = string.Format(
				//文字方面
					" update   仓储库存_批号备注主表  set  有效日期 = '{0}' " //0
					+ "   where  编号类型 = 'M'  and  验收单号 = '{1}' " //1
					+ "  and  验收单行号 = '{2}'  and  物料编号 = '{3}'  and  批次编号 = '{4}'"//2 3 4 
					,SqlText(Session["strMatter"].ToString()), SqlText(strTemp[0]), SqlText(strTemp[1]), SqlText(strTemp[2]), SqlText(strTemp[3]));
				strError = objZenberiaExec.ExecuteModifyCommand(strTemp2);
				if(strError != "")
				{
					JSUtil.Alert(this, "修改仓储库存_批号备注主表出错，出错原因：" + strError);
					return -1;
				}
			}



			strSql = string.Format(
			//文字方面
				" Delete  from  仓储库存_批号备注子表 "  
				+ "   where  编号类型 = 'M'  and  验收单号 = '{0}' "  //验收单号
				+ " and  验收单行号 = '{1}' "   //行号
				+ " and  物料编号 = '{2}' "   //料号
				+ " and  批次编号 = '{3}'"    //批号
				,SqlText(strTemp[0]), SqlText(strTemp[1]), SqlText(strTemp[2]), SqlText(strTemp[3]));
			// The old child rows are removed first, so after the inserts the stored list is
			// exactly theDTable.
			objZenberiaExec.ExecuteDeleteCommand(strSql);

			strSql = "";
			// All inserts go into one newline-separated batch, sent in a single call. 行号 is the
			// 1-based position, e.g. three rows are stored as 1, 2 and 3.
			for(int i=0; i < theDTable.Rows.Count; i++)
			{
				strSql = strSql 
					+ string.Format(
					"insert 仓储库存_批号备注子表 "
					+ "(编号类型 , 验收单号, 验收单行号, 物料编号, 批次编号 "
					+ ",行号 ,标题 ,说明) " 
					+ "values" 
					+ "('M','{0}','{1}','{2}','{3}',{4},'{5}' ,'{6}') " //0 1 2 3 4 5 6
					+ "\n"
					,SqlText(strTemp[0]), SqlText(strTemp[1]), SqlText(strTemp[2]), SqlText(strTemp[3])
					,(i+1).ToString(), SqlText(theDTable.Rows[i]["标题"].ToString()), SqlText(theDTable.Rows[i]["说明"].ToString()));
			}

			strError = objZenberiaExec.ExecuteModifyCommand(strSql);
			if(strError != "")
			{
				JSUtil.Alert(this, "插入仓储库存_批号备注子表出错，出错原因：" + strError);
				return -1;
			}

			return 0;

		}

		//SQL 字符串转义
		private static string SqlText(string strValue)
		{
			// A null value becomes an empty string and quotes are doubled, e.g. it's becomes
			// it''s.
			return strValue == null ? "" : strValue.Replace("'", "''");
		}

		//显示到datagrid中
		private void ShowDataGrid(DataTable DT)
		{
			//排次序,每次按照当前排次序
			for(int i=DT.Rows.Count; i >=1 ;i--)
				DT.Rows[i-1][0] = i;
			
			DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();
		}
		#region Web Form 设计器生成的代码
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
			this.Init += new System.EventHandler(this.productionno_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.productionno_main_downEdit_PreRender);

		}
		#endregion

		private void productionno_main_downEdit_Init(object sender, System.EventArgs e)
		{			
			// A page size of 10000 keeps all rows on one page, so grid item i is always table row
			// i for TOtable and DelRow.
			DataGridPro1.bAllowSelection = false; 
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize  = 10000;
			DataGridPro1.szColumnsWidth = "32,100,200";   //列宽

			// Column order matches the query's column order, so column index j in DataGridPro_Text
			// is also the DataTable column index.
			strShowFileds = new string[]{"序号", "标题","说明" }; 

			//建立 每个栏位
			for(int i=0;i <= strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn lc = new BoundColumn();
				lc.HeaderText = strShowFileds[i]; 			//设置 列名
				lc.DataField = strShowFileds[i];			//设置 数据DataField
				if(i == 0)
					lc.HeaderStyle.CssClass  = "MustFillItem";				
				DataGridPro1.theDataGrid.Columns.Add(lc);   //加入该列
			}

		}
		//隐蔽单位的处理.
		private void productionno_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			//登记位置栏位
			RegisterHiddenField("HiddenCommonLocation","");
		}
	}
}
