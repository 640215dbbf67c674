/*
 * Edits the 盘点数量 and 盘点日期 of count records in a grid of text inputs. On first load,
 * DataGridPro_Init reads the rows from the strNumber query value onward into a DataTable that is
 * bound to the grid and kept in ViewState. On each postback, DataGridPro_TOtable copies the posted
 * inputs back into that table and DataGridPro_Text redraws the inputs from it. The date input
 * opens a calendar dialog through HiddenCommon and ViewState["KindCommon"], and the result comes
 * back in Session["Date"]. When Session["Event"] is Save, UpdateTable writes every row back.
 */
namespace brametra.inventory.Check
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;
	using System.Data.SqlClient;
	using System.Configuration;

	/// <summary>
	/// create_main 的摘要说明。
	/// </summary>
	public class create_main : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFileds;
		/// <summary>
		/// theDTable is the same object held in ViewState["theDTable"], so changes made to it
		/// during a request are saved with the page state.
		/// </summary>
		protected DataTable theDTable;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!IsPostBack)
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					ViewState["strNumber"] = Request.QueryString["strNumber"];
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else
				{
					DataGridPro_Init("");
				}
				if(Request.QueryString["Event"]!=null)
				{
					// Edit mode turns the quantity and date cells into inputs at once; in other
					// modes the first view shows plain bound text.
					if(Request.QueryString["Event"]=="Edit")//如果进入模式为修改
					{
						////将表格文本框化
						DataGridPro_Text();
					}
				}
				
			}
			else
			{
				////将表格的信息转移到dataTable中
				DataGridPro_TOtable();
				////将表格文本框化
				DataGridPro_Text();
			}



			if(Session["Date"] !=null && this.ViewState["KindCommon"]!=null)
			{
				// KindCommon holds an input name such as Name3Row5, and its last four characters
				// select the date column. The loop finds row 3 by rebuilding the name for each
				// index and comparing.
				switch(this.ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row5":
						for(int i=0;i<theDTable.Rows.Count;i++)
						{
							if("Name" + i.ToString() + "Row5" == this.ViewState["KindCommon"].ToString())
							{
								// The dialog's date is written into the table and the inputs are
								// redrawn so it appears. Session["Date"] is cleared, but
								// KindCommon is left as it was.
								theDTable.Rows[i]["盘点日期"]=Convert.ToDateTime(Session["Date"].ToString());
								DataGridPro_Text();
								Session["Date"]=null;
								break;
							}

						}

						break;
				}
			}
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"] != "")
			{
				// A HiddenCommon value ending in Row5 came from double-clicking a date input. The
				// full name is remembered so the returned date lands in that row.
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
					case "Row5":
						ViewState["KindCommon"] = Request["HiddenCommon"];
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"create_main");
						break;
				}
			}

			//判断dialog保存事件
			if(Session["Event"]!=null && Session["Event"].ToString()=="Save")
			{
				// Save is handled after the posted inputs have been copied into theDTable, so the
				// batch uses the values currently on screen.
				UpdateTable();
				Session["Event"]=null;
			}
		}

		#region 更新数据表
		///<summary>更新数据表</summary>
		private void UpdateTable()
		{
			string strSql="";
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// One UPDATE per row is appended to a single batch keyed by 盘点单号, with single
				// quotes doubled. An empty quantity or date becomes SQL null, and a date is quoted
				// in the table's text form. Example: quantity 12 with no date gives set
				// 盘点数量=12,盘点日期=null.
				strSql+=string.Format("   update  仓储库存_盘点数量"+"  set 盘点数量={0},盘点日期={1} where  盘点单号='{2}'",
					theDTable.Rows[i]["盘点数量"].ToString()==""?"null":theDTable.Rows[i]["盘点数量"].ToString() , 
					theDTable.Rows[i]["盘点日期"].ToString()==""?"null":"'"+theDTable.Rows[i]["盘点日期"].ToString()+"'",
					theDTable.Rows[i]["盘点单号"].ToString().Replace("'","''"));
			}
			if(strSql!="")
			{
				DBZenberia db=new DBZenberia();
				string strMessage=db.ExecuteModifyCommand(strSql);
				// A non-empty string from ExecuteModifyCommand is treated as the error text and
				// shown in the alert.
				if(strMessage != "")
				{
					JSUtil.Alert(this,"更新数据库出错！出错原因为：" + strMessage);
				}
			}
			ShowDataGrid(theDTable);
		}
		#endregion

		#region 表和表格控件的互相转化
		/// <summary>
		///表格转化为数据表
		/// </summary>
		private void DataGridPro_TOtable()
		{
			
			// Before the first bind there is no table in ViewState, so there is nothing to copy.
			if(this.ViewState["theDTable"]==null)
			{
				return;
			}
			theDTable = (DataTable)this.ViewState["theDTable"];
			// Row i of the grid is taken to be row i of theDTable. The inputs are read by the
			// names DataGridPro_Text gives them, Name{i}Row4 and Name{i}Row5.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				if(Request.Form["Name" + i.ToString() + "Row4"]!="")
				{
					try
					{
						theDTable.Rows[i]["盘点数量"] = Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row4"]);
						// A quantity of 0 is stored as null, so entering 0 has the same effect as
						// leaving the box empty.
						if(theDTable.Rows[i]["盘点数量"].ToString()=="0")
						{
							theDTable.Rows[i]["盘点数量"]=System.DBNull.Value;
						}
					}
					catch
					{
						// A value that will not convert only raises an alert; the row keeps its
						// earlier quantity and the loop moves on to the next row.
						JSUtil.Alert(this,"第" + (i + 1).ToString()+"行单价类型出错！");	
					
					}
				}
				else
				{
					theDTable.Rows[i]["盘点数量"]=System.DBNull.Value;
				}

				if(Request.Form["Name" + i.ToString() + "Row5"]!="")
				{
					try
					{
						theDTable.Rows[i]["盘点日期"] = Convert.ToDateTime(Request.Form["Name" + i.ToString() + "Row5"]);
					}
					catch
					{
						JSUtil.Alert(this,"第" + (i + 1).ToString()+"行盘点日期类型出错！");	
					
					}
				}
				else
				{
					theDTable.Rows[i]["盘点日期"] = System.DBNull.Value;
				}
			}

		}

		/// <summary>
		///数据表转化为表格并文本化
		/// </summary>
		private void DataGridPro_Text()
		{
			
			if(this.ViewState["theDTable"]==null)
			{
				return;
			}
			theDTable = (DataTable)this.ViewState["theDTable"];
			string inputName="";
			DateTime mydatetime ;

			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					inputName ="Name" + i.ToString() + "Row" + j.ToString();
					// Columns other than 4 (quantity) and 5 (date) stay as bound text and are
					// tinted light blue.
					if(j!=4 && j!=5)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = System.Drawing.Color.LightBlue;
					}
					if(j==4)
					{
						// The quantity input is named Name{i}Row4, which DataGridPro_TOtable reads
						// back, so changing this format means changing that lookup too.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onblur=\"DataGridPro_onblur('{2}')\">",inputName,theDTable.Rows[i]["盘点数量"].ToString(),inputName);
					}
					string strDate = "";
					if(theDTable.Rows[i]["盘点日期"] != System.DBNull.Value)
					{
						mydatetime = (DateTime) theDTable.Rows[i]["盘点日期"];
						strDate = mydatetime.ToShortDateString();
					}
					if(j==5)
					{
						// The date input's double-click passes its own name to
						// DataGridPro_OnDblClick, and that name is what comes back in
						// HiddenCommon.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: center; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"  onchange=\"DataGridPro_onchange('')\"    OnDblClick=\"return DataGridPro_OnDblClick('{2}')\" >",inputName,strDate,inputName);
					}
				}
			}

		}
		#endregion


		private void DataGridPro_Init(string strID)
		{
			string strSql ="select  " + strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql += "," + strShowFileds[i];
			}
			strSql+=" from  " +"仓储库存_盘点数量  ";
			// A non-empty strID keeps only numbers from that value up, compared as text. Example:
			// with strID P005, both P005 and P010 are kept but P004 is dropped.
			if(strID.Trim() != "")
			{
				strSql+=" where  盘点单号>='" + strID.Replace("'","''") +"'  ";
			}
			

			strSql+=" ORDER BY 盘点单号  ";
			DBZenberia db=new DBZenberia();

			db.ExecuteSelectCommand(strSql,"仓储库存_盘点数量");
			// ExecuteSelectCommand fills a table named 仓储库存_盘点数量 in db.theDataSet, which is read
			// back under that same name.
			theDTable = db.theDataSet.Tables["仓储库存_盘点数量"];
			ShowDataGrid(theDTable);
			// Storing the table here is what lets postbacks run DataGridPro_TOtable and
			// DataGridPro_Text against it.
			ViewState["theDTable"] = theDTable;
		}

		//显示数据
		private void ShowDataGrid(DataTable DT)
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(create_main_Init);
			this.PreRender +=new EventHandler(create_main_PreRender);
		}

		#endregion



		private void create_main_Init(object sender, System.EventArgs e)
		{
			//DataGridPro不允许选取
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize = 10000;
			DataGridPro1.szColumnsWidth = "80,80,100,80,70,100";
			strShowFileds = new string[6];
			strShowFileds[0] = "盘点单号";
			strShowFileds[1] = "仓库编号";
			strShowFileds[2] = "物料编号";
			strShowFileds[3] = "批号";
			strShowFileds[4] = "盘点数量";
			strShowFileds[5] = "盘点日期";

			BoundColumn dgTColumn;
			for(int j=0;j<=strShowFileds.GetUpperBound(0);j++)
			{
				dgTColumn = new BoundColumn();
				dgTColumn.HeaderText = strShowFileds[j]; ;
				// The header for column 3 is set to 批号 before the array entry is replaced. As a
				// result, the grid shows 批号 while the data field and the SELECT list in
				// DataGridPro_Init use 批次编号.
				if(j==3)
				{
					strShowFileds[3]="批次编号";
				}
				dgTColumn.DataField = strShowFileds[j];
				DataGridPro1.theDataGrid.Columns.Add(dgTColumn);
			}
		}

		private void create_main_PreRender(object sender, System.EventArgs e)
		{
			// An empty HiddenCommon is sent with every page, so the calendar dialog opens only on
			// the request right after a double-click.
			RegisterHiddenField("HiddenCommon","");
		}
	}
}
