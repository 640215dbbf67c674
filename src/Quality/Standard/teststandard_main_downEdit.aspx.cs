/*
 * Edits the sample-size rows of 质量检验_抽样子表 that belong to one 检验水平编号 and 主表行号 pair, in a grid of
 * text inputs. Init builds the grid columns and the select list. The first load fills the shared
 * DTable from the database, or with one blank row, and stores it in ViewState. Each postback first
 * copies the posted inputs back into DTable and rebuilds the inputs, then acts on the command in
 * Session["Event"]: delete a row, add a row, or validate and save. A save replaces every child row
 * of the pair in one transaction and then reloads the sibling frames.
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

namespace brametra.Quality.Standard
{
	public class teststandard_main_downEdit : System.Web.UI.Page
	{

		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Field list shared by the queries; after Init, entries 1 to 3 hold "column as alias"
		/// forms so the selects return the names the grid binds to.
		/// </summary>
		protected string[] strShowFields;
		/// <summary>
		/// Working table for the current request, taken from a database load or from
		/// ViewState["DTable"].
		/// </summary>
		protected DataTable DTable;

		/// <summary>
		/// Renumbers 行号 from 1 before binding, so the numbers stay consecutive after a row is added
		/// or removed; with three rows, deleting the second makes the old third row number 2.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
            for (int i = 1; i <= DT.Rows.Count; i++)
            {
                DT.Rows[i - 1]["行号"] = i;
            }
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		private void DataGridPro_Init()
		{
			// Top 0 returns no rows but gives DTable its columns, including the trailing 检验水平编号
			// and 主表行号 that EditSave's Columns.Count - 2 bound leaves out.
			string sqlStr="select top 0 " + strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				sqlStr=sqlStr+","+strShowFields[i];
			}
            sqlStr += ",检验水平编号,主表行号 from 质量检验_抽样子表";

			DBZenberia dbZenberiaCommon=new DBZenberia();
			dbZenberiaCommon.ExecuteSelectCommand(sqlStr,"质量检验_抽样子表");
			DTable=dbZenberiaCommon.theDataSet.Tables["质量检验_抽样子表"];
		    // One empty row gives the user a first line to type into.
		    DTable.Rows.Add(DTable.NewRow());
			ShowDataGrid(DTable);
			this.ViewState["DTable"]=DTable;
		}

		private void DataGridPro_ShowEdit(string strID)
		{
			// strID must contain '①' with the code before it and the main-table row after it;
			// without the separator strIDNumber[1] does not exist and the indexing throws.
			string[] strIDNumber=strID.Split('①'); //拆分成为需要的检验水平编号和主表行号

			string sqlStr="select  " + strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				sqlStr=sqlStr+","+strShowFields[i];
			}
			sqlStr=sqlStr + ",检验水平编号,主表行号 from 质量检验_抽样子表"; 
			// Single quotes in each part are doubled so they stay inside the quoted literals.
			sqlStr += string.Format(" where 检验水平编号='{0}' and 主表行号='{1}'",strIDNumber[0].Replace("'","''"),strIDNumber[1].Replace("'","''"));

			DBZenberia dbZenberiaCommon=new DBZenberia();
			dbZenberiaCommon.ExecuteSelectCommand(sqlStr,"质量检验_抽样子表");
			DTable=dbZenberiaCommon.theDataSet.Tables["质量检验_抽样子表"];

            ShowDataGrid(DTable);
			this.ViewState["DTable"]=DTable;
		}

		/// <summary>
		/// Turns every cell except the first column into a text input named "Name{row}Row{column}",
		/// for example Name0Row3 for the first row's 抽检样本数量. DataGridPro_TOtable and the focus
		/// scripts in EditSave rely on this name pattern.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(DTable);
			string name="";
			double DoubleNum=0;
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					name="Name"+i.ToString()+"Row"+j.ToString();
					if(j==0)
					{
						// The row-number cell gets an id in the same pattern, Name{row}Row0, which
						// DataGridPro_DelRow matches against the posted HiddenCommonLocation
						// value.
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",name);
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
						DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor=Color.LightSkyBlue;
					}
					else
					{
                        try
                        {
                            DoubleNum = (double)DTable.Rows[i][j];
                        } 
                        catch{}
						// A value without a decimal point is shown as it is; otherwise DoubleNum
						// rounded to two places is shown, so 3.14159 becomes 3.14.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; TEXT-ALIGN: right;  WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:white;\" value=\"{1}\"  type=\"text\" maxLength=\"8\" title=\"输入数量\"  onchange=\"return QuantityOnchange()\"   onkeydown=\"return KeyBoardOnKeyDown()\"   onkeyup=\"return KeyBoardOnKeyUp()\" >",name,DTable.Rows[i][j].ToString().IndexOf(".")==-1?DTable.Rows[i][j].ToString():Math.Round(DoubleNum,2).ToString());
					}
				}
			}
		}


		/// <summary>
		/// Reads the posted inputs back into the stored table from column 1 onward, since column 0
		/// holds the row number and has no input. An empty or missing field becomes DBNull. The
		/// first value Convert.ToSingle rejects raises an alert and ends the copy, so that cell and
		/// every later one keep their previous values.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if(this.ViewState["DTable"]==null)
			{
				return;
			}
		    DTable=(DataTable)this.ViewState["DTable"];
			int rows=DataGridPro1.theDataGrid.Items.Count;
			int cols=DataGridPro1.theDataGrid.Columns.Count;

			for(int i=0;i<rows;i++)
			{
				for(int j=1;j<cols;j++)
				{
					if(Request.Form["Name"+i.ToString()+"Row"+j.ToString()]!=null && Request.Form["Name"+i.ToString()+"Row"+j.ToString()]!="")
					{
						try
						{
							DTable.Rows[i][j]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row"+j.ToString()]);
						}
						catch
						{
							JSUtil.Alert(this,"输入数据格式错误，已被清空！");
							return;
						}
					}
					else
					{
						DTable.Rows[i][j]=System.DBNull.Value;
					}
				}
			}
		}

		/// <summary>
		/// strLocation is the id of a row-number cell: for "Name2Row0" the row at index 2 is
		/// removed and the grid rebound, and an id that matches no row changes nothing.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
            DTable = (DataTable)this.ViewState["DTable"];
			if(DTable.Rows.Count<1)
			{
                return;
			}
			else
			{
				for(int i=0;i<DTable.Rows.Count;i++)
				{
					if(("Name"+i.ToString()+"Row0")==strLocation)
					{
						DTable.Rows.RemoveAt(i);
						ShowDataGrid(DTable);
						return;
					}
				}
			}
		}

		/// <summary>
		/// True when at least one row has all five quantity columns filled; values are compared as
		/// text, so DBNull counts as empty.
		/// </summary>
		private bool IsHaveRecord()
		{
            bool HaveIs = false;
            for(int i=0;i<DTable.Rows.Count;i++)
            {
                if((DTable.Rows[i]["起始收料数量"].ToString()!="") && (DTable.Rows[i]["截止收料数量"].ToString()!="") && (DTable.Rows[i]["抽检样本数量"].ToString()!="") && (DTable.Rows[i]["合格数量"].ToString()!="") && (DTable.Rows[i]["不合格数量"].ToString()!=""))
                {
                    HaveIs = true;
                }
            }
            if(!HaveIs)
            {
                JSUtil.Alert(this,"至少应输入一行完整的明细后才可保存！");
            }
            return HaveIs;
		}

		/// <summary>
		/// Returns 0 after a committed save and -1 when validation fails, the session values are
		/// missing or a statement fails. strMatter is read as [0] 检验水平编号, [1] 合格质量水平 and [2] the
		/// main-table row; [0] and [1] must be non-empty.
		/// </summary>
		private int EditSave()
		{
			if(IsHaveRecord()==false)
			{
				return -1;
			}
			
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;

			string[] strMatter=(string[])Session["strMatter"];

            sqlConnection1.Close();

            if (strMatter[0] != "" && strMatter[1]!= "")
            {
                for (int i = 0; i < DTable.Rows.Count; i++)
                {
                    // A row with any quantity filled must have all five filled and numeric; fully
                    // empty rows pass here and are not inserted later.
                    if ((DTable.Rows[i]["起始收料数量"].ToString() != "") || (DTable.Rows[i]["截止收料数量"].ToString() != "") || (DTable.Rows[i]["抽检样本数量"].ToString() != "") || (DTable.Rows[i]["合格数量"].ToString() != "") || (DTable.Rows[i]["不合格数量"].ToString() != ""))
                    {
                        // The table has eight columns (行号, five quantities, 检验水平编号, 主表行号), so j
                        // runs from 1 to 5 and checks only the quantities.
                        for (int j = 1; j < DTable.Columns.Count - 2; j++)
                        {
                            if (DTable.Rows[i][j].ToString() == "")
                            {
                                JSUtil.Alert(this, "此栏必须输入！");
                                JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all['Name" + i.ToString() + "Row" + j.ToString() + "'].focus()\",200)");
                                return -1;
                            }
                            try
                            {
                                Convert.ToSingle(DTable.Rows[i][j]);
                            }
                            catch
                            {
                                JSUtil.Alert(this, "输入数据格式错误！");
                                JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all['Name" + i.ToString() + "Row" + j.ToString() + "'].focus()\",200)");
                                JSUtil.ExecuteStartup(this, "document.all['Name" + i.ToString() + "Row" + j.ToString() + "'].select()");
                                return -1;
                            }

                        }

                    }


                    // Within a row the start may not exceed the end; column 2 holds 截止收料数量, so the
                    // focus goes to Name{row}Row2.
                    if (DTable.Rows[i]["起始收料数量"].ToString() != "" && DTable.Rows[i]["截止收料数量"].ToString() != "" && Convert.ToSingle(DTable.Rows[i]["起始收料数量"]) > Convert.ToSingle(DTable.Rows[i]["截止收料数量"]))
                    {
                        JSUtil.Alert(this, "输入数据范围出错！");
                        JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all['Name" + i.ToString() + "Row2'].focus()\",200)");
                        return -1;
                    }
                    if (DTable.Rows[i]["合格数量"].ToString() != "" && DTable.Rows[i]["不合格数量"].ToString() != "" && Convert.ToSingle(DTable.Rows[i]["合格数量"]) > Convert.ToSingle(DTable.Rows[i]["不合格数量"]))
                    {
                        JSUtil.Alert(this, "输入数据范围出错！");
                        JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all['Name" + i.ToString() + "Row5'].focus()\",200)");
                        return -1;
                    }
                    // Ranges must not run backwards: a row's start may not be below the previous
                    // row's end. With a previous end of 50, a start of 50 passes and 40 fails.
                    if (i > 0 && DTable.Rows[i - 1]["截止收料数量"].ToString() != "" && DTable.Rows[i]["起始收料数量"].ToString() != "" && Convert.ToSingle(DTable.Rows[i]["起始收料数量"]) < Convert.ToSingle(DTable.Rows[i - 1]["截止收料数量"]))
                    {
                        JSUtil.Alert(this, "输入数据范围出错！");
                        JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all['Name" + i.ToString() + "Row1'].focus()\",200)");
                        return -1;
                    }

                }

                sqlConnection1.Open();
                SqlTransaction tran = sqlConnection1.BeginTransaction();
                cmd.Transaction = tran;

                //update0
                cmd.CommandText = "update  质量检验_抽样主表 set 合格质量水平=@level where  检验水平编号=@code and 行号=@row";
                // The update, the delete and the inserts run in one transaction, so a failure
                // partway rolls back the earlier steps.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@level", strMatter[1] ?? "");
                cmd.Parameters.AddWithValue("@code", strMatter[0] ?? "");
                cmd.Parameters.AddWithValue("@row", strMatter[2] ?? "");

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    tran.Rollback();
                    sqlConnection1.Close();
                    JSUtil.Alert(this, "修改质量检验_抽样主表中记录出错，出错原因为：" + er.Message.ToString());
                    return -1;
                }

                //delete1
                cmd.CommandText = "Delete  from  质量检验_抽样子表  where   检验水平编号=@code and 主表行号=@row";
                // Deleting every child row of the pair before inserting makes the save a full
                // replacement, so rows removed in the grid also leave the table.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@code", strMatter[0] ?? "");
                cmd.Parameters.AddWithValue("@row", strMatter[2] ?? "");
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception erw)
                {
                    tran.Rollback();
                    sqlConnection1.Close();
                    JSUtil.Alert(this, "删除质量检验_内容子表中记录出错，出错原因：" + erw.Message.ToString());
                    return -1;
                }

                //insert2
                for (int i = 0; i < DTable.Rows.Count; i++)
                {
                    // Only complete rows are written. 行号 comes from the renumbering in
                    // ShowDataGrid, so a skipped empty row leaves a gap in the stored numbers.
                    if ((DTable.Rows[i]["起始收料数量"].ToString() != "") && (DTable.Rows[i]["截止收料数量"].ToString() != "") && (DTable.Rows[i]["抽检样本数量"].ToString() != "") && (DTable.Rows[i]["合格数量"].ToString() != "") && (DTable.Rows[i]["不合格数量"].ToString() != ""))
                    {
                        cmd.CommandText = "insert into 质量检验_抽样子表(检验水平编号, 主表行号, 行号, 起始数量, 截止数量, 抽检数量, 合格数量, 不合格数量) values (@code, @row, @no, @start, @end, @sample, @pass, @fail)";
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@code", strMatter[0] ?? "");
                        cmd.Parameters.AddWithValue("@row", strMatter[2] ?? "");
                        cmd.Parameters.AddWithValue("@no", DTable.Rows[i]["行号"].ToString());
                        cmd.Parameters.AddWithValue("@start", DTable.Rows[i]["起始收料数量"].ToString());
                        cmd.Parameters.AddWithValue("@end", DTable.Rows[i]["截止收料数量"].ToString());
                        cmd.Parameters.AddWithValue("@sample", DTable.Rows[i]["抽检样本数量"].ToString());
                        cmd.Parameters.AddWithValue("@pass", DTable.Rows[i]["合格数量"].ToString());
                        cmd.Parameters.AddWithValue("@fail", DTable.Rows[i]["不合格数量"].ToString());
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception erl)
                        {
                            tran.Rollback();
                            sqlConnection1.Close();
                            JSUtil.Alert(this, "保存质量检验_抽样子表记录出错，出错原因为：" + erl.Message.ToString());
                            return -1;
                        }
                    }
                }
                tran.Commit();
            }
            else
            {
                sqlConnection1.Close();
                return -1;
            }
            sqlConnection1.Close();
            return 0;
		}


		/// <summary>
		/// On a postback the posted inputs are copied into DTable before the Session["Event"]
		/// command runs, so adding, deleting or saving works on what the user typed.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!Page.IsPostBack)
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"].ToString()!="")
				{
					DataGridPro_ShowEdit(Request.QueryString["strNumber"]);
				}
				else
				{
					DataGridPro_Init();
				}
				DataGridPro_Text();
			}
			else
			{
				DataGridPro_TOtable();
				DataGridPro_Text();
			}

			// Each command is cleared once handled so a later postback does not repeat it.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						// The inputs are rebuilt because the delete rebinds the grid, which
						// replaces the inputs made earlier in this request.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddRow":
                        DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
                        DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "EditSave":
						Session["Event"]=null;
						// On failure the command becomes "EditSaveMiss" and the top frame's form
						// is submitted; on success it becomes "Query", the left frame is
						// resubmitted and both main frames load the read-only pages for code①row,
						// URL-encoded.
						if(EditSave()==-1)
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].teststandard_top");
						}
						else
						{
							Session["Event"]="Query";
							Session["ToolbarEnable"]=null;
							Session["EventArg"]="@@@###***@@@";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].teststandard_left.submit();\n parent.frames[\"frame_main_top\"].location=\"teststandard_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[0]+"①"+((string[])Session["strMatter"])[2])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"teststandard_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[0]+"①"+((string[])Session["strMatter"])[2])+"\"");

						}
						break;
				}
			}

			// Both hidden fields are emptied in the browser after every response, so a location
			// sent once is not sent again with the next postback.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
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
            this.Init += new System.EventHandler(this.teststandard_main_downEdit_Init);
            this.PreRender += new System.EventHandler(this.teststandard_main_downEdit_PreRender);

		}
		#endregion

        /// <summary>
        /// EditSave opens this connection only after validation and closes it on every exit path it
        /// reaches.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Runs before Page_Load. Columns are created from the display names first, then entries 1
        /// to 3 become "column as alias", so the queries read 起始数量, 截止数量 and 抽检数量 under the names
        /// the bound columns expect; doing these steps in the other order would bind the columns to
        /// field names the data lacks.
        /// </summary>
        private void teststandard_main_downEdit_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.szColumnsWidth = "30,80,80,80,70,70";
            strShowFields = new string[] { "行号", "起始收料数量", "截止收料数量", "抽检样本数量", "合格数量", "不合格数量" };
            for (int i = 0; i <= strShowFields.GetUpperBound(0); i++)
            {
                BoundColumn bc = new BoundColumn();
                bc.HeaderText = strShowFields[i];
                bc.DataField = strShowFields[i];
                bc.HeaderStyle.CssClass = "MustFillItem";
                DataGridPro1.theDataGrid.Columns.Add(bc);
            }
            strShowFields[1] = "起始数量 as 起始收料数量";
            strShowFields[2] = "截止数量 as 截止收料数量";
            strShowFields[3] = "抽检数量 as 抽检样本数量";
            
        }

        /// <summary>
        /// Re-emits both hidden fields with the values just posted, so the page keeps them until
        /// the client script clears them.
        /// </summary>
        private void teststandard_main_downEdit_PreRender(object sender, System.EventArgs e)
        {
            RegisterHiddenField("HiddenCommon", base.Request["HiddenCommon"]);
            RegisterHiddenField("HiddenCommonLocation", base.Request["HiddenCommonLocation"]);
        }



	}
}
