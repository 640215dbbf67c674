/*
 * Edits the title and description lines attached to a batch record in a lower frame. The first
 * request loads rows by a four-part key split on '①' or by a group code, binds them, and keeps the
 * DataTable in ViewState. Each postback copies the posted text boxes back into that table before
 * any event runs. Session["Event"] then adds a row, deletes the row whose location was posted, or
 * saves; a save replaces all stored lines for the key and reloads the other frames. Inputs are
 * named "Name{row}Row{column}" so that posted values and clicked cells map back to rows.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.inventory.other
{
	public class  purchaseno_main_downEdit : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Column names in grid order: 序号, 标题, 说明. Positions 1 and 2 match the DataTable columns
		/// that DataGridPro_Text reads by index.
		/// </summary>
		protected string[] strShowFileds;			//要联编到DataGrid的列的列名
		protected DataTable theDTable;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//session超时，重定向
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!Page.IsPostBack)
			{
				//以查询串中的寻找键为条件，在数据表中读取相应的行数据，数据表保持在DataGrid1中
				if ((Request.QueryString["strNumber"] != null) && ( Request.QueryString["strNumber"] != ""))
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				if ((Request.QueryString["strOtherNumber"] != null) && (Request.QueryString["strOtherNumber"] != ""))
				{
					DataGridPro_InitOther(Request.QueryString["strOtherNumber"]);
				}
			}
			else
			{
				// Posted edits go into the table first, so AddRow, DelRow and EditSave all see
				// what the user typed.
				DataGridPro_TOtable();
			}

			//处理事务，如删除、修改行，放弃修改等
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						// HiddenCommonLocation carries the id of the clicked number cell, for
						// example "Name2Row0" for the third row.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"] = null;
						break;

					case "AddRow":
						theDTable.Rows.Add(theDTable.NewRow());
						ShowDataGrid(theDTable);
						DataGridPro_Text();
						Session["Event"] = null;
						break;

					case "EditSave":
						Session["Event"] = null;
						// Session["strOtherMatter"] must hold the four-part key of the record
						// being saved.
						if (EditSave(Session["strOtherMatter"].ToString()) == -1)
						{
							// EditSaveMiss stays in the session and the top frame's form is
							// submitted. The grid is redrawn so the user's entries remain visible.
							Session["Event"] = "EditSaveMiss";
							DataGridPro_Text();
							JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].purchaseno_top");	
						}
						else
						{
							Session["Event"] = "ShowAll";
							Session["EventArg"] = "Yes{************}";
							JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].purchaseno_left.submit();\n parent.frames[\"frame_main_top\"].location=\"purchaseno_main_topShow.aspx?strNumber="+ Server.UrlEncode(Session["strOtherMatter"].ToString())+"\"");
							JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"purchaseno_main_downShow.aspx?strNumber="+ Server.UrlEncode(Session["strOtherMatter"].ToString())+"\"");
						}
						Session["strOtherMatter"] = null;
						Session["strMatter"] = null;

						break;
				}

			}
		}

		//删除列表中的行
		private void DataGridPro_DelRow(string strLocation)
		{
			theDTable = (DataTable)ViewState["theDTable"];

			// With fewer than two rows nothing is removed, so this method never deletes the last
			// line.
			if ( theDTable.Rows.Count< 2) 
			{
				return;
			}

			for (int i = 0; i < theDTable.Rows.Count; i++)
			{
				// The match uses the number cell's id, "Name" + row + "Row0", which is the id
				// DataGridPro_Text gives column 0.
				if ("Name" + i.ToString() +"Row0" == strLocation)
				{	
					theDTable.Rows.RemoveAt(i);
					ShowDataGrid(theDTable);
					return;
				}
			}
		}

		//将页面上文本框的临时值保存入数据表中
		private void DataGridPro_TOtable()
		{
			if (ViewState["theDTable"] == null) 
			{
				return;
			}

			theDTable = (DataTable)ViewState["theDTable"];

			string strTmp ="";
			// One pair of inputs exists for each grid row from the last render, so the loop counts
			// grid items, not table rows.
			for (int i=0 ; i<DataGridPro1.theDataGrid.Items.Count; i++)
			{
				strTmp = Request.Form["Name" + i.ToString() + "Row1"];		//文本框的name属性
				// The title is cut to 20 characters and the description to 50; a 25-character
				// title keeps its first 20.
				theDTable.Rows[i]["标题"] = (strTmp.Length>20)? strTmp.Substring(0 ,20) : strTmp;
				strTmp = Request.Form["Name" + i.ToString() + "Row2"];		
				theDTable.Rows[i]["说明"] = (strTmp.Length>50)? strTmp.Substring(0 ,50) : strTmp;
			}		
		}

		//根据所用的格式，加工DataGrid
		private void DataGridPro_Text()
		{
			// The grid is rebound first so that the cells rewritten below belong to the current
			// rows.
			ShowDataGrid(theDTable);

			string strLocation = ""; 
		
			for (int i = 0 ; i<DataGridPro1.theDataGrid.Items.Count; i++) //i 行数
			{
				for (int j = 0 ; j < DataGridPro1.theDataGrid.Columns.Count;j++) //j 列数
				{
					strLocation = "Name" + i.ToString() + "Row" + j.ToString();
				
					if (j == 0 ) //操作按钮
					{
						((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("onclick","Color_OnClick(this)");
						((WebControl) DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("onblur", "Color_Onblur(this)");
						((WebControl) DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("id", strLocation);
						((WebControl) DataGridPro1.theDataGrid.Items[i].Cells[0]).Style.Add("TEXT-ALIGN" , "center");
					}
					if ( j == 1) //标题
					{
						// The value is HTML-encoded, so quotes or angle brackets typed by the user
						// stay as text inside the value attribute.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;\" value=\"{1}\"  type=\"text\" >", strLocation, HttpUtility.HtmlEncode(theDTable.Rows[i][j].ToString()));
					}
					if (j == 2)	//说明
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; \" value=\"{1}\"  type=\"text\" >", strLocation, HttpUtility.HtmlEncode(theDTable.Rows[i][j].ToString()));
					}
				}
			}
		}

		// 查报表的备注（通过标题）
		private void   DataGridPro_InitOther(string strID) 
		{
			// 序号 = 0 is a placeholder that ShowDataGrid renumbers. Quotes in the code are doubled
			// so the value stays inside the SQL literal.
			string strSql = " select  序号 = 0, 标题,备注 as  说明 from  基础信息_备注子表  where  组群码 = '"  + strID.Replace("'", "''") + "'"; 
			DBZenberia theDB = new DBZenberia();
			theDB.ExecuteSelectCommand(strSql, "基础信息_备注子表");
			theDTable = theDB.theDataSet.Tables["基础信息_备注子表"];

			//显示datagrid
			ShowDataGrid(theDTable);	
			ViewState["theDTable"] = theDTable;
			DataGridPro_Text();
		}

		
		//查数据库读取所编辑的
		private void DataGridPro_Init(string strID)
		{
			// The key must split into at least four parts, used in the same order as the four
			// conditions of the WHERE clause.
			string[] strArrTmp = strID.Replace("'", "''").Split('①');	//寻找键的4个组成部分

			string strSql = " select  序号 = 0, 标题, 说明 from  仓储库存_批号备注子表  where   编号类型 = 'P'  and  验收单号 = '{0}'  and  验收单行号 = '{1}'  and  物料编号 = '{2}' and  批次编号 = '{3}'"; 
			strSql = string.Format(strSql , strArrTmp[0] ,strArrTmp[1] ,strArrTmp[2] ,strArrTmp[3]);

			DBZenberia theDB = new DBZenberia();
			theDB.ExecuteSelectCommand(strSql, "仓储库存_批号备注子表");
			theDTable = theDB.theDataSet.Tables["仓储库存_批号备注子表"];

			//显示datagrid
			ShowDataGrid(theDTable);	
			ViewState["theDTable"] = theDTable;
			DataGridPro_Text();
		}

		//将修改写回数据库
		private int EditSave(string strID)	
		{
			// An empty table shows an alert and returns -1 without touching the database.
			if (theDTable.Rows.Count < 1)
			{
				JSUtil.Alert(this, "无明细列表！");
				return -1;
			}

			string[] strArrTmp = strID.Replace("'", "''").Split('①');	
			string strSql = "";
			DBZenberia theDB = new DBZenberia();
			string strError = "";

			//修改主表的有效日期
			if ((Session["strMatter"] != null) && (Session["strMatter"].ToString().Trim() != ""))
			{
				// The date in Session["strMatter"] is written to the main table only when it is
				// not blank.
				strSql = "update   仓储库存_批号备注主表  set  有效日期 = '{0}'    where  编号类型 = 'P'  and  验收单号 = '{1}'  and  验收单行号 = '{2}'  and  物料编号 = '{3}' and  批次编号 = '{4}'";
				strSql = string.Format(strSql , Session["strMatter"].ToString().Replace("'", "''") ,strArrTmp[0] ,strArrTmp[1] ,strArrTmp[2] ,strArrTmp[3]);
				strError = theDB.ExecuteModifyCommand(strSql);
				if (strError != "")
				{
					JSUtil.Alert(this, "修改仓储库存_批号备注主表出错，出错原因：" + strError);
					return -1;
				}
			}

			//生成删除字符串
			strSql = "Delete  from  仓储库存_批号备注子表    where  编号类型 = 'P'  and  验收单号 = '{0}'  and  验收单行号 = '{1}'  and  物料编号 = '{2}' and  批次编号 = '{3}'"; 	
			// The lines are replaced as a whole: every child row for the key is deleted, then all
			// current rows are inserted.
			strSql = string.Format(strSql , strArrTmp[0] ,strArrTmp[1] ,strArrTmp[2] ,strArrTmp[3]);
			theDB.ExecuteDeleteCommand(strSql);

			//插入字符串
			string  strSql2 = "insert 仓储库存_批号备注子表 (编号类型 , 验收单号, 验收单行号, 物料编号, 批次编号 ,行号 ,标题 ,说明) values('P','{0}','{1}','{2}','{3}',{4},'{5}' ,'{6}') \n"; 

			//生成插入字符串
			strSql = "";
			for(int i=0 ; i<theDTable.Rows.Count; i++)
			{
				// Line numbers restart at 1 in table order, and all the inserts are joined by
				// newlines and sent as one command.
				strSql = strSql + string.Format(strSql2 ,strArrTmp[0] ,strArrTmp[1] ,strArrTmp[2] ,strArrTmp[3] , (i+1).ToString()  , theDTable.Rows[i]["标题"].ToString().Replace("'", "''"),theDTable.Rows[i]["说明"].ToString().Replace("'", "''"));
			}

			//开始执行
			strError = theDB.ExecuteModifyCommand(strSql);
			if (strError != "")
			{	
				JSUtil.Alert(this, "插入仓储库存_批号备注子表出错，出错原因：" + strError);	
				return -1;		
			}	
			return 0;
		}

		//从一个表中联编控件
		private void ShowDataGrid(DataTable DT)
		{
			//将数据表DT成DataGrid绑定
			for (int i = 1; i <= DT.Rows.Count; i++) 
			{
				// Column 0 is set to 1..n before binding, so the numbers stay consecutive after a
				// row is deleted or added.
				DT.Rows[i-1][0] = i;
			}
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		#region Web Form Designer generated code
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
			this.Init += new System.EventHandler(this.purchaseno_main_downEdit_Init);
			this.PreRender += new EventHandler(this.purchaseno_main_downEdit_PreRender);
		}
		#endregion
		
		private void purchaseno_main_downEdit_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize = 10000 ;
			DataGridPro1.szColumnsWidth = "32,100,200";

			strShowFileds = new string[3];
			strShowFileds[0] = "序号";
			strShowFileds[1] = "标题";
			strShowFileds[2] = "说明";

			BoundColumn column;
			// Each name is both the header and the data field. The columns are built on every
			// request before Page_Load, because DataGridPro_TOtable and DataGridPro_Text index the
			// grid's columns and items.
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				column = new BoundColumn();
				column.HeaderText  = strShowFileds[i];
				column.DataField = strShowFileds[i];
				if (i == 0)
				{
					column.HeaderStyle.CssClass ="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}

		//注册客户端脚本，存储指向的隐含文本框。
		private void purchaseno_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			// The hidden field is registered empty on every render; its posted value is the
			// location DelRow receives.
			RegisterHiddenField("HiddenCommonLocation", "");
		}
	}
}
