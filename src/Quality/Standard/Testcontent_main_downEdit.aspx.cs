/*
 * Edits the inspection-content lines of one content number. Each line is a row of 质量检验_内容主表 and
 * has its own table of child lines from 质量检验_内容子表. A first request does one of three things: it
 * loads the rows for query string strNumber, it copies the rows of the number in
 * SelectionContentNumber, or it starts with one blank row. The DataTable is kept in
 * ViewState["DTable"], and each row's child table is kept in ViewState["Name{i}Row2"]. Every
 * postback first copies the posted text inputs back into DTable, then runs the command in
 * Session["Event"]. That command adds a row, deletes a row, or saves the header, main rows and
 * child rows in one transaction.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.Quality.Standard
{
	public class testcontent_main_downEdit : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1; 
		/// <summary>
		/// Column names bound to the grid by the Init handler, then overwritten with select
		/// expressions.
		/// </summary>
		protected string[] strShowFileds;
		protected System.Data.DataTable DTable;  //保存修改前的主记录
		/// <summary>
		/// Row numbers as read from the database, captured before ShowDataGrid renumbers the rows.
		/// ShowCopiedNumbers needs them in the same request to find each row's child lines, because
		/// a private field does not survive a postback.
		/// </summary>
		private string[] strStoredRowNumbers;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Renumbers both 分类行号 and 分类行号（明细） to 1..n in row order before binding. For example, after
		/// the middle one of three rows is deleted, the other two become 1 and 2. EditSave stores
		/// these renumbered values, not the ones first read.
		/// </summary>
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			for(int i=1; i<=DT.Rows.Count; i++)
			{
				DT.Rows[i-1]["分类行号"] = i;
				DT.Rows[i-1]["分类行号（明细）"] = i;
			}
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		private void DataGridPro_Init()
		{
			// "top 0" returns the column schema with no data, so the table has the grid's columns.
			// One blank row is then added so the user has a line to type in.
			string strSQL = "SELECT top 0 质量检验_内容主表.分类行号,质量检验_内容主表.说明 as 检验内容,质量检验_内容主表.行号 as '分类行号（明细）',质量检验_内容主表.检验内容编号 FROM 质量检验_内容主表";
			
			DBZenberia thispage= new DBZenberia();
			thispage.ExecuteSelectCommand(strSQL,"质量检验_内容主表");
			DTable =thispage.theDataSet.Tables["质量检验_内容主表"];
			DTable.Rows.Add(DTable.NewRow());
			ShowDataGrid(DTable);
			this.ViewState["DTable"] = DTable;
		}

		private void DataGridPro_ShowEdit(string strID)
		{
			// Single quotes in strID are doubled so the key stays inside the SQL string literal.
			string strSQL = string.Format("SELECT 质量检验_内容主表.分类行号,质量检验_内容主表.说明 as 检验内容, 质量检验_内容主表.检验内容编号,质量检验_内容主表.行号 as '分类行号（明细）'  FROM 质量检验_内容主表 where   质量检验_内容主表.检验内容编号='{0}' ",strID.Replace("'", "''"));
			DBZenberia thispage= new DBZenberia();
			thispage.ExecuteSelectCommand(strSQL,"质量检验_内容主表");
			DTable =thispage.theDataSet.Tables["质量检验_内容主表"];
			// The original 分类行号（明细） of each row is saved before ShowDataGrid overwrites it,
			// because child lines are stored under that original number.
			strStoredRowNumbers = new string[DTable.Rows.Count];
			for(int i=0; i<DTable.Rows.Count; i++)
				strStoredRowNumbers[i] = DTable.Rows[i]["分类行号（明细）"].ToString();
			ShowDataGrid(DTable);
			this.ViewState["DTable"] = DTable;
		}

		/// <summary>
		/// strLocation is the id that DataGridPro_Text gives to a row's first cell, "Name{i}Row0".
		/// It names the row to remove. A location that matches no row leaves both the table and
		/// ViewState unchanged.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			DTable = (System.Data.DataTable) this.ViewState["DTable"];
			if(DTable.Rows.Count<1)
			{
				return;
			}
			bool b = false;
			for(int i=0; i<DTable.Rows.Count; i++)
			{
				if("Name"+i.ToString()+"Row0" == strLocation)
				{
					b = true;
					DTable.Rows.RemoveAt(i);
					ShowDataGrid(DTable);
				}
				// From the removed row k onward, each child-table slot moves down one. With three
				// rows and "Name1Row0": Name1Row2 takes Name2Row2, the loop ends because the table
				// now has two rows, and the last slot, Name2Row2, is cleared below.
				if(b)
				{
					this.ViewState["Name"+i.ToString()+"Row2"] = this.ViewState["Name"+(i+1).ToString()+"Row2"];
				}
			}
			if(b)
			{
				this.ViewState["Name"+DTable.Rows.Count.ToString()+"Row2"] = null;
			}
		}

		/// <summary>
		/// Runs on every postback before any command, so text typed into the Name{i}Row1 inputs is
		/// in DTable before rows are added, deleted or saved. Returns early when ViewState holds no
		/// table.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if(this.ViewState["DTable"] == null) 
			{
				return;
			}
			DTable = (System.Data.DataTable) this.ViewState["DTable"];
			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count; i++)
			{
				DTable.Rows[i]["检验内容"] = Request.Form["Name"+i.ToString()+"Row1"];
			}
		}

		/// <summary>
		/// Rebinds the grid and then rewrites each row's cells. Column 0 gets the id Name{i}Row0
		/// and click handlers used to pick a row. Column 1 becomes a text input named Name{i}Row1,
		/// which DataGridPro_TOtable reads back. Column 2 becomes a button named Name{i}Row2, the
		/// same string as the ViewState key of that row's child table. It must run after every
		/// change to DTable, because binding recreates these cells.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(DTable);
			string strName = "";
			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count; i++)
			{
				for(int j=0; j<DataGridPro1.theDataGrid.Columns.Count; j++)
				{
					strName = "Name"+i.ToString()+"Row"+j.ToString();
					if(j==0)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onclick", "Color_OnClick(this)");
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onblur", "Color_Onblur(this)");
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("id", strName);
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Style.Add("TEXT-ALIGN", "center");
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].BackColor = System.Drawing.Color.LightBlue;
					}
					// The stored content is HTML-encoded before it goes into the value attribute,
					// and maxLength caps typed text at 60 characters.
					if(j==1)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = String.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:white;\" value=\"{1}\"  type=\"text\" maxLength=\"60\">",strName,Server.HtmlEncode(DTable.Rows[i][j].ToString()),strName);
					}
					if(j==2)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = String.Format("<INPUT name=\"{0}\" style=\" WIDTH: 104%; HEIGHT: 15px; FONT_SIZE:16pt; \"  value=\". . . . . .\"  type=\"button\" OnClick=\"return  DataGridPro_OnClick('{1}')\">",strName,strName);
					}
				}
			}
		}

		/// <summary>
		/// Copy mode loads the rows of the number in ViewState["Selection"] and also places them in
		/// Session["CopiedDTable"]. It then clears Selection, so the number is read once per
		/// request that supplies it.
		/// </summary>
		private void ShowMainTableAll()
		{
			string strSQL = String.Format("SELECT  质量检验_内容主表.分类行号,质量检验_内容主表.说明 as 检验内容,质量检验_内容主表.行号 as '分类行号（明细）',质量检验_内容主表.检验内容编号  FROM 质量检验_内容主表 where   质量检验_内容主表.检验内容编号='{0}' ",this.ViewState["Selection"].ToString().Replace("'", "''"));
			DBZenberia thispage= new DBZenberia();
			thispage.ExecuteSelectCommand(strSQL,"质量检验_内容主表");
			DTable =thispage.theDataSet.Tables["质量检验_内容主表"];
			strStoredRowNumbers = new string[DTable.Rows.Count];
			for(int i=0; i<DTable.Rows.Count; i++)
				strStoredRowNumbers[i] = DTable.Rows[i]["分类行号（明细）"].ToString();
			ShowDataGrid(DTable);
			this.ViewState["DTable"] = DTable;
			Session["CopiedDTable"] = DTable;
			this.ViewState["Selection"] = null;
		}
		/// <summary>
		/// For each row, reads the child lines whose 主表行号 equals the row's original number and
		/// stores them in ViewState["Name{i}Row2"]. Each result gets its own table name, indexed by
		/// i. The child's 分类行号 is aliased to 分类行号（明细）, and EditSave maps it back.
		/// </summary>
		private void ShowCopiedNumbers()
		{
			string strSQL = "";
			DBZenberia pub_db = new DBZenberia();
			System.Data.DataTable dt;
			for(int i=0; i<this.DTable.Rows.Count; i++)
			{
				strSQL = String.Format("select 分类行号 as '分类行号（明细）',说明 ,行号,检验内容编号,主表行号  from   质量检验_内容子表  where  检验内容编号='{0}' and  主表行号='{1}'",DTable.Rows[i]["检验内容编号"].ToString().Replace("'", "''"), strStoredRowNumbers[i].Replace("'", "''"));
				pub_db.ExecuteSelectCommand(strSQL, "质量检验_内容子表" + i.ToString());
				dt = pub_db.theDataSet.Tables["质量检验_内容子表" + i.ToString()];
				this.ViewState["Name"+i.ToString()+"Row2"] = dt;
			}
		}
		/// <summary>
		/// Scans every row and returns true if at least one has non-empty 检验内容. If none does, it
		/// passes a message to JSUtil.Alert and returns false.
		/// </summary>
		private bool IsHaveRecord()
		{
			bool bRecord = false;
			for(int i=0; i<DTable.Rows.Count; i++)
			{
				if(DTable.Rows[i]["检验内容"].ToString() != "")
				{
					bRecord = true;
				}
			}
			if(bRecord == false)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return bRecord;
		}
		/// <summary>
		/// Saves in this order: update the header, delete all sub-items, delete all main items,
		/// then reinsert from DTable and the per-row ViewState tables. Nothing is written unless
		/// strKey[0] (the entry number from Session "strMatter") is non-empty. Any empty content
		/// row stops the save before the first write. The statements run in one transaction, so a
		/// failure partway rolls back the earlier deletes.
		/// </summary>
		private int EditSave()
		{
			if(!this.IsHaveRecord())
			{
				return -1;
			}
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			string[] strKey = (string[]) this.Session["strMatter"];
			sqlConnection1.Open();
			// The connection is already open here, so this rejecting branch closes it before
			// returning.
			for(int i=0; i<DTable.Rows.Count; i++)
			{
				if(DTable.Rows[i]["检验内容"] == null || DTable.Rows[i]["检验内容"].ToString() == "")
				{
					sqlConnection1.Close();
					JSUtil.Alert(this, String.Format("第{0}行检验内容不能为空，请填入。\n 否则将其删除后再保存,以防止数据丢失！",(i+1).ToString()));
					return -1;
				}
			}
			
			SqlTransaction tran = sqlConnection1.BeginTransaction();
			sqlCommand1.Transaction = tran;
			if(strKey[0] != "")
			{	
				sqlCommand1.CommandText = "update  质量检验_检验内容 set 说明=@p0 where  检验内容编号=@p1";
				sqlCommand1.Parameters.Clear();
				// strKey[1] becomes 说明 of the header row in 质量检验_检验内容, and strKey[0] selects the
				// header row.
				sqlCommand1.Parameters.AddWithValue("@p0", strKey[1]);
				sqlCommand1.Parameters.AddWithValue("@p1", strKey[0]);
				try
				{			
					sqlCommand1.ExecuteNonQuery();
			
				}
				catch(Exception w_e)
				{			
					tran.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this, "修改质量检验_检验内容中记录出错，出错原因为：" + w_e.Message.ToString());
					return -1;
				}
			
				sqlCommand1.CommandText = "Delete  from  质量检验_内容子表  where   检验内容编号=@p0";
				sqlCommand1.Parameters.Clear();
				sqlCommand1.Parameters.AddWithValue("@p0", strKey[0]);
				try
				{			
					sqlCommand1.ExecuteNonQuery();
			
				}
				catch(Exception w_e)
				{			
					tran.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this, "删除质量检验_内容子表中记录出错，出错原因：" + w_e.Message.ToString());
					return -1;
			
				}
				sqlCommand1.CommandText = "Delete  from 质量检验_内容主表  where   检验内容编号=@p0";
				sqlCommand1.Parameters.Clear();
				sqlCommand1.Parameters.AddWithValue("@p0", strKey[0]);
				try
				{			
					sqlCommand1.ExecuteNonQuery();	
				}
				catch(Exception w_e)
				{			
					tran.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this, "删除质量检验_内容主表中记录出错，出错原因：" + w_e.Message.ToString());
					return -1;			
				}
				for(int i=0;i<DTable.Rows.Count;i++)
				{
					if(DTable.Rows[i]["检验内容"].ToString() != "")
					{
				
						sqlCommand1.CommandText = "insert into 质量检验_内容主表(检验内容编号, 行号, 说明, 分类行号) values (@p0,@p1,@p2,@p3)";
						sqlCommand1.Parameters.Clear();
						sqlCommand1.Parameters.AddWithValue("@p0", strKey[0]);
						// 行号 and 分类行号 both receive the 1..n numbers assigned by ShowDataGrid, so
						// rows are stored densely numbered in grid order.
						sqlCommand1.Parameters.AddWithValue("@p1", DTable.Rows[i]["分类行号（明细）"].ToString());
						sqlCommand1.Parameters.AddWithValue("@p2", DTable.Rows[i]["检验内容"].ToString());
						sqlCommand1.Parameters.AddWithValue("@p3", DTable.Rows[i]["分类行号"].ToString());
						try
						{	
							sqlCommand1.ExecuteNonQuery();
						}
						catch(Exception w_e)
						{			
							tran.Rollback();
							sqlConnection1.Close();
							JSUtil.Alert(this, "保存质量检验_内容主表记录出错，出错原因为：" + w_e.Message.ToString());
							return -1;
						}
						// Child lines are linked to their parent through 主表行号, which equals the
						// parent's new row number, so they follow the parent after renumbering. A
						// row with no child table in ViewState gets only its main row.
						if(this.ViewState["Name"+i.ToString()+"Row2"] != null)
						{
							DataTable dt = (DataTable)this.ViewState["Name"+i.ToString()+"Row2"];
							for(int j=0; j<dt.Rows.Count; j++)
							{
								sqlCommand1.CommandText = "insert into 质量检验_内容子表 ( 检验内容编号, 主表行号, 行号, 说明, 分类行号 ) values ( @p0,@p1,@p2,@p3,@p4)";
								sqlCommand1.Parameters.Clear();
								sqlCommand1.Parameters.AddWithValue("@p0", strKey[0]);
								sqlCommand1.Parameters.AddWithValue("@p1", DTable.Rows[i]["分类行号（明细）"].ToString());
								sqlCommand1.Parameters.AddWithValue("@p2", dt.Rows[j]["行号"].ToString());
								sqlCommand1.Parameters.AddWithValue("@p3", dt.Rows[j]["说明"].ToString());
								// The child table's 分类行号（明细） column holds 分类行号, aliased in
								// ShowCopiedNumbers, so it is written back to 分类行号 here.
								sqlCommand1.Parameters.AddWithValue("@p4", dt.Rows[j]["分类行号（明细）"].ToString());
								try
								{	
									sqlCommand1.ExecuteNonQuery();
				
								}
								catch(Exception w_e)
								{			
									tran.Rollback();
									sqlConnection1.Close();
									JSUtil.Alert(this, "保存质量检验_内容子表记录出错，出错原因为：" + w_e.Message.ToString());
									return -1;
								}
							}
						}
					}
				}
			}			
			// When strKey[0] is empty, no statement has run, so this commits an empty transaction
			// and the method returns 0.
			tran.Commit();
			sqlConnection1.Close();
			return 0;			
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx"); 
				Response.End();
				return;
			}
			
			// Copy mode runs on any request that carries SelectionContentNumber, postback or not.
			// ShowMainTableAll must come before ShowCopiedNumbers, because it fills
			// strStoredRowNumbers.
			if(Request.QueryString["SelectionContentNumber"] != null && Request.QueryString["SelectionContentNumber"].ToString() != "")
			{
				ViewState["Selection"] = Request.QueryString["SelectionContentNumber"];
				ShowMainTableAll();
				// 查询子表信息是否存在
				ShowCopiedNumbers();
				DataGridPro_Text();
				// Points this form's action at the page without its query string, so later
				// postbacks don't carry SelectionContentNumber and don't reload the copied rows.
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].testcontent_main_downEdit.action=\"testcontent_main_downEdit.aspx\"");
			}
			else if(!Page.IsPostBack)
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"].ToString() !="")
				{
					DataGridPro_ShowEdit(Request.QueryString["strNumber"]);
					// 查询子表信息是否存在
					ShowCopiedNumbers();
				}
				else
				{
					DataGridPro_Init();
				}
				DataGridPro_Text();
			}
		
			if(Page.IsPostBack)
			{
				DataGridPro_TOtable();
				DataGridPro_Text();

				// On a later postback after the child-line dialog, the table in
				// Session["GroupCommon"] is put back into ViewState under the key held in
				// KindCommon, for example "Name1Row2". Both handover values are then cleared.
				if(Session["GroupCommon"]!=null && ViewState["KindCommon"]!=null)
				{
					ViewState[ViewState["KindCommon"].ToString()] = Session["GroupCommon"];
					ViewState["KindCommon"] = null;
					Session["GroupCommon"] = null;
				}
			}

			// HiddenCommon carries a button name such as "Name0Row2", which has 9 characters and
			// so passes the length test. That row's child table goes to Session, and the key is
			// kept for the block above.
			if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length > 4)
			{
				Session["GroupCommon"] = ViewState[Request["HiddenCommon"]];
				this.ViewState["KindCommon"] = Request["HiddenCommon"];
				JSUtil.OpenDialog(this, "testcontent_sontable.aspx", 560, 500, "testcontent_main_downEdit");
			}

			if(Session["Event"] != null)
			{
				

				// Each case clears Session["Event"], so a later postback does not repeat the
				// command.
				switch(Session["Event"].ToString())
				{
						//删除行
					case "DelRow":
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();	
						Session["Event"] = null;
						break;
								
						//增加行
					case "AddRow":
						// Relies on DTable having been restored from ViewState by
						// DataGridPro_TOtable earlier in this postback.
						DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
						DataGridPro_Text();
						Session["Event"] = null;
						break;

						//修改检验内容
					case "EditSave":
						Session["Event"] = null;
						// On failure, Event becomes "EditSaveMiss" and the top frame's form is
						// submitted. On success, Event becomes "Query" and the left, upper and
						// lower frames reload around the saved number.
						if(EditSave()==-1)
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].testcontent_top");
						}
						else
						{	
							Session["Event"]="Query";
							Session["ToolbarEnable"] = null;
							Session["EventArg"] ="@@@###***@@@";
							JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].testcontent_left.submit();\n parent.frames[\"frame_main_top\"].location=\"testcontent_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])this.Session["strMatter"])[0])+"\"");
							JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"testcontent_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])this.Session["strMatter"])[0])+"\"");
						}
						break;
				}
			}
			// Clears both hidden fields in the browser after each response, so the next postback
			// does not resend the same row command.
			JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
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
			this.Init += new System.EventHandler(this.testcontent_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.testcontent_main_downEdit_PreRender);

		}
		#endregion

		/// <summary>
		/// Builds the three bound columns during Init, before view state is restored. Columns 0 and
		/// 1 get the MustFillItem header class, and the widths 52, 280 and 98 apply to the columns
		/// in order.
		/// </summary>
		private void testcontent_main_downEdit_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.szColumnsWidth="52,280,98";
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

			strShowFileds = new string[3];
			strShowFileds[0] = "分类行号";
			strShowFileds[1] = "检验内容";
			strShowFileds[2] = "分类行号（明细）";

			for(int i=0; i<=strShowFileds.GetUpperBound(0); i++)
			{
				BoundColumn b = new BoundColumn();
				b.HeaderText = strShowFileds[i];
				b.DataField = strShowFileds[i];
				if(i ==0 || i ==1)
				{
					b.HeaderStyle.CssClass = "MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(b);
			}
			strShowFileds[1] ="说明 as 检验内容";
			strShowFileds[2] = "行号 as '分类行号（明细）'";
		}

		private void testcontent_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			// Both hidden fields are registered with the values just posted, so the script at the
			// end of Page_Load is what empties them.
			RegisterHiddenField("HiddenCommon", this.Request["HiddenCommon"]);
			RegisterHiddenField("HiddenCommonLocation", this.Request["HiddenCommonLocation"]);
		}

	}
}
