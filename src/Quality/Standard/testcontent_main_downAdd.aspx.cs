/*
 * Builds an editable grid of inspection-content rows and saves it, with per-row detail tables,
 * into three tables in one transaction. Page_Load first checks the login session. With a
 * SelectionContentNumber query value it loads an existing content's rows and their child rows as a
 * copy. Otherwise the first request creates one blank row. Each postback copies the typed text
 * from Request.Form into DTable and redraws the grid. Session["Event"] then picks delete row, add
 * row or save. DTable and each row's detail table live in ViewState, under "DTable" and
 * "Name{i}Row2".
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using brametra;
using brametra.CustomControl;



namespace brametra.Quality.Standard
{
	/// <summary>
	///testcontent_main_downAdd 的摘要说明。
	/// </summary>
	public class testcontent_main_downAdd : System.Web.UI.Page
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>

		#region Web 窗体设计器生成的代码
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);		
		protected DataGridPro DataGridPro1;
		/// <summary>
		/// Filled in the Init handler with the grid's DataField names, then overwritten with SQL
		/// column expressions.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Shared working table that every grid method reads; it is restored from
		/// ViewState["DTable"] on postbacks.
		/// </summary>
		protected DataTable DTable;
		/// <summary>
		/// Set only by ShowMainTableAll and read by ShowCopiedNumbers at the same index, so both
		/// must run in the same request.
		/// </summary>
		private string[] strCopiedRowNumbers;
		#endregion
		/// <summary>
		///显示DataGridPro1
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			// Rows are renumbered 1..Count in both number columns each time the grid is drawn. For
			// example, after the middle of three rows is deleted, the remaining rows read 1 and 2.
			for ( int i = 1; i <= DT.Rows.Count; i++ )
			{
				DT.Rows[i-1]["分类行号"] = i;
                DT.Rows[i - 1]["分类行号（明细）"] = i;
			}
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		private static string SqlQuote(string value)
		{
			// Doubles single quotes for embedding in a quoted SQL literal: a'b becomes a''b, and
			// null becomes an empty string.
			return value == null ? "" : value.Replace("'", "''");
		}

		private static string SqlText(object value)
		{
			// Null gives an empty string; DBNull.Value also converts to an empty string through
			// ToString.
			return value == null ? "" : value.ToString();
		}


		#region DataGridPro动态添加行时，接口定义
		private void DataGridPro_Init()
		{
			
                // TOP 0 returns only the schema. The aliases make the column names match the
                // grid's DataField names.
                string strSQLgrid1 = "SELECT top 0 " +
                    "质量检验_内容主表.分类行号," +
                    "质量检验_内容主表.说明 as 检验内容," +
                    "质量检验_内容主表.行号 as '分类行号（明细）'," +
                    "质量检验_内容主表.检验内容编号 " +
                    "FROM 质量检验_内容主表";
                

				DBZenberia aDBZenberia = new DBZenberia();
				aDBZenberia.ExecuteSelectCommand(strSQLgrid1,"质量检验_内容主表");
				DTable = aDBZenberia.theDataSet.Tables["质量检验_内容主表"];

				
				// Adds one blank row so the grid shows an input line on a new entry.
				DTable.Rows.Add(DTable.NewRow());
				this.ShowDataGrid(DTable);
				// Later postbacks rebuild DTable from this entry; without it DataGridPro_TOtable
				// returns early.
				this.ViewState["DTable"] = DTable; //必需保留
		
		}

		/// <summary>
		/// strLocation is the id given to a row's first cell in DataGridPro_Text, "Name{i}Row0".
		/// Detail tables below the deleted row move up one key. Trace with three rows and
		/// "Name1Row0": row 1 is removed, and Name2Row2 is copied into Name1Row2. The loop then
		/// ends because Count is 2, and Name2Row2 is cleared.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			DTable = (DataTable)this.ViewState["DTable"];
			// Nothing to delete in an empty table.
			if ( DTable.Rows.Count < 1 ) 
			{
				return;
			}

			bool bDelete = false;
			for ( int i = 0; i < DTable.Rows.Count; i++ )
			{
				if ( "Name"+i.ToString()+"Row0" == strLocation )
				{
					bDelete = true;
					DTable.Rows.RemoveAt(i); 
					this.ShowDataGrid(DTable);
				}

				if ( bDelete == true ) 
				{  //如果删除某行，则该行下方的保存表也要顺序前移
					this.ViewState["Name"+i.ToString()+"Row2"] = this.ViewState["Name"+(i+1).ToString()+"Row2"];
				}
			}
			if ( bDelete == true )
				this.ViewState["Name"+DTable.Rows.Count.ToString()+"Row2"] = null;
		}

        /// <summary>
        /// Copies the posted text inputs named "Name{i}Row1" into the 检验内容 column. The same index i
        /// is used for grid items and table rows.
        /// </summary>
        private void DataGridPro_TOtable()
        {
            if (this.ViewState["DTable"] == null) return;
            DTable = (DataTable)this.ViewState["DTable"];
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                DTable.Rows[i]["检验内容"] = Request.Form["Name" + i.ToString() + "Row1"];
            }
        }

		/////     添加内容并改变相关属性     /////  
		private void DataGridPro_Text()
		{			
			//初始化DataGrid的内容
			this.ShowDataGrid(DTable);
			// Each cell is named "Name{row}Row{col}". Column 0 gets the id and click handlers that
			// the delete path matches. Column 1 becomes a text input whose posted value
			// DataGridPro_TOtable reads. Column 2 becomes a button whose name equals the ViewState
			// key of that row's detail table.
			string Name = "";
			for ( int j = 0; j < DataGridPro1.theDataGrid.Items.Count; j ++ )
			{
				for ( int t = 0; t < DataGridPro1.theDataGrid.Columns.Count; t++ )
				{

					Name = "Name"+j.ToString()+"Row"+t.ToString();
					if ( t == 0 )
					{					
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[j].Cells[0]).Attributes.Add("onclick","Color_OnClick(this)");
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[j].Cells[0]).Attributes.Add("onblur","Color_Onblur(this)");
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[j].Cells[0]).Attributes.Add("id",Name);
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[j].Cells[0]).Style.Add("TEXT-ALIGN","center");
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[j].Cells[t]).BackColor = Color.LightBlue;
					}

					if ( t == 1 )
					{
						// HtmlAttributeEncode keeps quotes in the stored text from ending the
						// value attribute early.
						DataGridPro1.theDataGrid.Items[j].Cells[t].Text = String.Format("<INPUT name=\"{0}\" "+
							"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+
							"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; "+
							"HEIGHT: 15px; BACKGROUND-COLOR:white;\" "+
							"value=\"{1}\"  type=\"text\">",Name,HttpUtility.HtmlAttributeEncode(this.DTable.Rows[j][t].ToString()));					
					}


					if ( t == 2 )
					{
						DataGridPro1.theDataGrid.Items[j].Cells[t].Text = String.Format("<INPUT name=\"{0}\" "+		
							"style=\" WIDTH: 104%; HEIGHT: 15px; FONT_SIZE:16pt; \" " +
							" value=\". . . . . .\"  type=\"button\" OnClick=\"return " +
							" DataGridPro_OnClick('{1}')\">",Name,Name);					
					}
				}

			}	

		}

		#endregion

		#region 显示主从表
        /// <summary>
        ///    转入查询字段并显示详单
        ///    显示主表查询出的内容       
        /// </summary>
		private void ShowMainTableAll()
		{
            // Loads the main rows of the content number saved in ViewState["Selection"] by
            // Page_Load.
            string strSQLgrid1 = String.Format("SELECT  " +
                "质量检验_内容主表.分类行号," +
                "质量检验_内容主表.说明 as 检验内容," +
                "质量检验_内容主表.行号 as '分类行号（明细）'," +
                "质量检验_内容主表.检验内容编号 " +
                " FROM 质量检验_内容主表 where" +
                "   质量检验_内容主表.检验内容编号='{0}' ", SqlQuote(this.ViewState["Selection"].ToString()));
			DBZenberia aDBZenberia = new DBZenberia();
			aDBZenberia.ExecuteSelectCommand(strSQLgrid1,"质量检验_内容主表");
			DTable = aDBZenberia.theDataSet.Tables["质量检验_内容主表"];
			
			// The original 行号 values are kept before ShowDataGrid renumbers them, because child
			// rows are linked by 主表行号 to those originals. For example, stored numbers 3 and 7 are
			// shown as 1 and 2, but the child lookup still uses 3 and 7.
			strCopiedRowNumbers = new string[DTable.Rows.Count];
			for ( int k = 0; k < DTable.Rows.Count; k++ )
				strCopiedRowNumbers[k] = DTable.Rows[k]["分类行号（明细）"].ToString();
			//显示DataGrid的内容
			this.ShowDataGrid(DTable);
			//必需保留保留新生成的DataTable
			this.ViewState["DTable"] = DTable;		
			Session["CopiedDTable"] = DTable;
			// Clearing the selection keeps this loaded state from being treated as a pending
			// selection later.
			this.ViewState["Selection"] = null;
			
		}

        /// <summary>
        ///     按钮事件
        ///     显示保存的主表数据
         /// </summary>
		private void ShowCopiedNumbers()
		{
			// Runs once per main row, after ShowMainTableAll. Each result table gets a distinct
			// name in the shared data set.
			string strSQLgrid1 = "";
			DataTable DTableSave;
			DBZenberia aDBZenberia = new DBZenberia();

			for ( int j = 0; j < this.DTable.Rows.Count; j++ )
			{	
				// The child 分类行号 is aliased to 分类行号（明细）, which AddSave writes back into the child
				// 分类行号 column.
				strSQLgrid1 = String.Format("select 分类行号 as '分类行号（明细）',说明 ,行号,检验内容编号,主表行号 "+
					" from"+
					"   质量检验_内容子表 " +
					" where" +		
					"  检验内容编号='{0}' and" +
					"  主表行号='{1}'",
					SqlQuote(DTable.Rows[j]["检验内容编号"].ToString()),
					SqlQuote(strCopiedRowNumbers[j]));
				
				aDBZenberia.ExecuteSelectCommand(strSQLgrid1,"质量检验_内容子表"+j.ToString()+"");
				DTableSave = aDBZenberia.theDataSet.Tables["质量检验_内容子表"+j.ToString()];
				//必需保留保留新生成的DataTable
				this.ViewState["Name"+j.ToString()+"Row2"]=DTableSave;				
			}	
		}
		
        /// <summary>
        ///     查询并验证是否包含及是否合法检验内容
        /// </summary>
		private bool IsHaveRecord()
		{
			// Returns true when at least one row has content. It stops with false at the first
			// value over 60 characters, clearing that cell, so a 61-character entry blocks the
			// save.
			bool bHaveRecord = false;
			for ( int i = 0; i < DTable.Rows.Count; i++ )
			{
				if ( DTable.Rows[i]["检验内容"].ToString()!="" )
				{
					bHaveRecord = true;
					if(DTable.Rows[i]["检验内容"].ToString().Length>60)
					{
						DTable.Rows[i]["检验内容"]=System.DBNull.Value;
						JSUtil.Alert(this, "检验内容字段长度不能>60");
						return false;
					}
				}
			}
			if( !bHaveRecord ) 
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			return bHaveRecord;
		}
		/// <summary>
		/// Returns 0 after a commit and -1 on any validation or database failure. Each failure
		/// closes the connection and, except for an empty content number, shows an alert.
		/// </summary>
		private int AddSave()
		{

			if ( !IsHaveRecord() )
			{
				return -1;
			}
			SqlCommand SqlNoQuery= new SqlCommand();

			SqlNoQuery.Connection = sqlConnection1;
			// Session["strMatter"] supplies the content number at [0] and its description at [1].
			string[] strModify = (string[])Session["strMatter"];	
			sqlConnection1.Open();
			

			// Any empty row stops the save before a transaction is opened.
			for ( int a = 0; a < DTable.Rows.Count; a++ )
			{
				if ( DTable.Rows[a]["检验内容"]==null || DTable.Rows[a]["检验内容"].ToString()=="")
				{
					sqlConnection1.Close();	
					JSUtil.Alert(this,String.Format("第{0}行检验内容不能为空，请填入。\n 否则将其删除后再保存,以防止数据丢失！",(a+1).ToString()));
					return -1;

				}
			}

			// All inserts share one transaction, so the first failing insert rolls back everything
			// written before it.
			SqlTransaction trans = sqlConnection1.BeginTransaction();
			SqlNoQuery.Transaction = trans;
			// An empty content number rolls back and fails without an alert.
			if( strModify[0] != "" )
			{
					/////////////保存质量检验_检验内容表数据///////////////

				SqlNoQuery.CommandText = "insert into 质量检验_检验内容" +
					"(检验内容编号,说明)" +
					" values " +
					"(@p0,@p1)";
				SqlNoQuery.Parameters.Clear();
				SqlNoQuery.Parameters.AddWithValue("@p0", SqlText(strModify[0]));
				SqlNoQuery.Parameters.AddWithValue("@p1", SqlText(strModify[1]));
					try
					{
						SqlNoQuery.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						trans.Rollback();
						sqlConnection1.Close();
						JSUtil.Alert(this,"保存质量检验_检验内容记录出错，出错原因为："+ ex.Message.ToString());
						return -1;
					}

				

				////////////保存质量检验_内容主表  及 质量检验_内容子表  /////////////
				for ( int i = 0; i < DTable.Rows.Count; i++ )
				{
					if( DTable.Rows[i]["检验内容"].ToString()!="" )
					{
						SqlNoQuery.CommandText = 
							"insert into 质量检验_内容主表" +
							"(检验内容编号,"+
							" 行号," +
                            " 说明," +
                            " 分类行号)" +
							" values " +
							"(@p0,@p1,@p2,@p3)";//该表增加了分类行号，以便对不同分类打印分析内容
						SqlNoQuery.Parameters.Clear();
						SqlNoQuery.Parameters.AddWithValue("@p0", SqlText(strModify[0]));
						// 行号 receives the renumbered row position. Child rows get the same value
						// as 主表行号, so they point to the new parent number.
						SqlNoQuery.Parameters.AddWithValue("@p1", SqlText(DTable.Rows[i]["分类行号（明细）"]));
						SqlNoQuery.Parameters.AddWithValue("@p2", SqlText(DTable.Rows[i]["检验内容"]));
						SqlNoQuery.Parameters.AddWithValue("@p3", SqlText(DTable.Rows[i]["分类行号"]));
						try
						{
							SqlNoQuery.ExecuteNonQuery();
						}
						catch(Exception ex)
						{
							trans.Rollback();
							sqlConnection1.Close();
							JSUtil.Alert(this,"保存质量检验_内容主表记录出错，出错原因为："+ ex.Message.ToString());
							return -1;
						}

						

						// Only rows that have a stored detail table write child rows.
						if ( this.ViewState["Name"+i.ToString()+"Row2"]!=null )
						{
							DataTable DTableDetailed = (DataTable)this.ViewState["Name"+i.ToString()+"Row2"];
						
							for ( int n = 0; n < DTableDetailed.Rows.Count; n++ )
							{
								SqlNoQuery.CommandText = 
									"insert into " +
									"质量检验_内容子表 " +
									"( " +
									"检验内容编号, " +
									"主表行号, " +
									"行号, " +
									"说明, " +
                                    "分类行号" +//该表增加了分类行号，以便对不同分类打印分析内容
									" ) " +
									"values " +
									"( " +
									"@p0," +
									"@p1," +	
									"@p2," +
									"@p3," +
                                    "@p4)";
								SqlNoQuery.Parameters.Clear();
								SqlNoQuery.Parameters.AddWithValue("@p0", SqlText(strModify[0]));
								SqlNoQuery.Parameters.AddWithValue("@p1", SqlText(DTable.Rows[i]["分类行号（明细）"]));
								SqlNoQuery.Parameters.AddWithValue("@p2", SqlText(DTableDetailed.Rows[n]["行号"]));
								SqlNoQuery.Parameters.AddWithValue("@p3", SqlText(DTableDetailed.Rows[n]["说明"]));
								SqlNoQuery.Parameters.AddWithValue("@p4", SqlText(DTableDetailed.Rows[n]["分类行号（明细）"]));
								try
								{
									SqlNoQuery.ExecuteNonQuery();
								}
								catch(Exception ex)
								{
									trans.Rollback();
									sqlConnection1.Close();
									JSUtil.Alert(this,"保存质量检验_内容子表记录出错，出错原因为："+ ex.Message.ToString());
									return -1;
								}

							}

						}	
					}
				}

			}
			else
			{
				trans.Rollback();
				sqlConnection1.Close();	
				return -1;
			}

			trans.Commit();
			sqlConnection1.Close();	
			return 0;
		}
		#endregion

		/////////////    窗体初始化时，加载触发的事件    ////////////////
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in uid the request is redirected and ended.
			if ( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				//跳转到登录页面
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}


			// This path loads the copy source, redraws the inputs and stops there for this
			// request.
			if ( Request.QueryString["SelectionContentNumber"] != null 
				&& Request.QueryString["SelectionContentNumber"].ToString() != "" )
			{
				this.ViewState["Selection"] = Request.QueryString["SelectionContentNumber"];
				ShowMainTableAll();

				ShowCopiedNumbers();  //显示复制记录号的表
				DataGridPro_Text();

				// Points the frame's form at the page without the query string, so later posts do
				// not reload the copy.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].testcontent_main_downAdd.action=\"testcontent_main_downAdd.aspx\"");
				
				
				

			}
			else
			{	
				if ( !Page.IsPostBack )
				{
					this. DataGridPro_Init();
					this. DataGridPro_Text();
				}			
			}	

			
			// Typed values must be read back before any event handler below uses DTable.
			if ( Page.IsPostBack)
			{
				this. DataGridPro_TOtable();
				this. DataGridPro_Text();  

				// KindCommon holds the detail key of the row whose dialog was opened. The Session
				// result is stored under that key and both handoff values are cleared.
				if ( Session["GroupCommon"] != null && this.ViewState["KindCommon"]!=null )
				{
					this.ViewState[this.ViewState["KindCommon"].ToString()] = Session["GroupCommon"];
					this.ViewState["KindCommon"]=null;		
                    Session["GroupCommon"]=null;
				}
				
				


			}		


			// A value longer than four characters is taken as a row's detail key, such as
			// "Name0Row2". That row's table is handed over through Session and the dialog opens.
			if ( Request["HiddenCommon"] != null && Request["HiddenCommon"].Length>4 )
			{
				Session["GroupCommon"] = this.ViewState[Request["HiddenCommon"]];
				this.ViewState["KindCommon"] = Request["HiddenCommon"];
				JSUtil.OpenDialog(this,"testcontent_sontable.aspx",560,500,"testcontent_main_downAdd");  

			}


			if ( Session["Event"] != null ) 
			{
				switch ( Session["Event"].ToString() ) 
				{
					case "DelRow":
						this.DataGridPro_DelRow(Request["HiddenCommonLocation"]);					
						this.DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "AddRow":
						// Uses DTable as restored by DataGridPro_TOtable, so typed values are kept
						// when the blank row is added.
						DTable.Rows.Add(DTable.NewRow());	
						this.ShowDataGrid(DTable);
						this.DataGridPro_Text();

						Session["Event"] = null;
						break;

					case "AddSave":
						// The event is cleared before saving, so a failed save is not retried on
						// the next request.
						Session["Event"] = null;
						//若保存不成功
						if( AddSave()==-1 )
						{
							//设置状态为AddSaveMiss
							Session["Event"] = "AddSaveMiss";	
							//还不执行左边帧(frame_left)去刷新查询列表，这个列表不用刷新了
							//执行查询调用查询列表,用于刷新查询列表
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].testcontent_top");							
						}
						else
						{
							//若保存成功
							//设置状态为Query
							Session["Event"] = "Query";
							Session["ToolbarEnable"]=null;
							//注册一个旁白隐藏域
							Session["EventArg"] = "@@@###***@@@";
							//frame_left帧，执行刷新查询刷新列表
							//frame_main_top帧,执行跳转到显示帧		
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].testcontent_left.submit();\n "+
								" parent.frames[\"frame_main_top\"].location=\"testcontent_main_topShow.aspx?strNumber="+
                                Server.UrlEncode(((string[])Session["strMatter"])[0])+"\"");
							//frame_main_down帧,执行跳转到显示帧		
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"testcontent_main_downShow.aspx?strNumber="+
                                Server.UrlEncode(((string[])Session["strMatter"])[0])+"\"");
							
						}
						break;

					
				}

			}

			// Empties the hidden fields on the client, so the next post does not repeat a dialog
			// opening or a delete.
			JSUtil.ExecuteBlock(this,
				"document.all.HiddenCommon.value=\"\";\n "+
				"document.all.HiddenCommonLocation.value=\"\";");

		}
	

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			
			InitializeComponent();
            base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			//启用客户端事件
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.testcontent_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.testcontent_main_downAdd_PreRender);
		}
		#endregion

		/// <summary>
		/// Builds three bound columns from strShowFileds. The first two headers get the
		/// MustFillItem class.
		/// </summary>
		private void testcontent_main_downAdd_Init(object sender, System.EventArgs e)
		{

			this.DataGridPro1.bAllowSelection = false;
			
			this.DataGridPro1.szColumnsWidth = "52,280,98";
			this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
			



			strShowFileds = new string[3];
			strShowFileds[0]="分类行号";
			strShowFileds[1]="检验内容";
			strShowFileds[2]="分类行号（明细）";	
			for ( int i = 0; i <= strShowFileds.GetUpperBound(0); i++ ) 
			{
				BoundColumn aBoundColumn = new BoundColumn();
				aBoundColumn.HeaderText = strShowFileds[i];
				aBoundColumn.DataField = strShowFileds[i];	
				if( i==0||i==1)
					aBoundColumn.HeaderStyle.CssClass= "MustFillItem";
				this.DataGridPro1.theDataGrid.Columns.Add(aBoundColumn);
			}
			// These entries are replaced only after the columns have been created from the plain
			// names.
			strShowFileds[1] = "说明 as 检验内容";
            strShowFileds[2] = "行号 as '分类行号（明细）'";

		}

		/// <summary>
		/// Registers the hidden fields again with the posted values, so client script and later
		/// posts can read them.
		/// </summary>
		private void testcontent_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
            

		}

	}
}
