/*
 * Shows the operations of production tasks for a range of orders and lines. The user can edit
 * planned start and finish dates, start and finish loads and the finished flag. The range arrives
 * once in the strNum query string and is kept in ViewState, with the loaded rows stored as
 * "DTables" (working copy) and "old_DTable" (values as loaded). Commands arrive in
 * Session["Event"]: query, edit, cancel, save and exit. In edit mode the cells become inputs named
 * "Name{row}Row{column}", and validation, saving and the calendar round trip all find their values
 * by those names.
 */
using System;



using System.Data;

using System.Drawing;

using System.Web;

using System.Web.SessionState;

using System.Web.UI;

using System.Web.UI.HtmlControls;

using System.Web.UI.WebControls;

using System.Data.SqlClient;

using System.Configuration;

using brametra.CustomControl;





namespace brametra.Production.Working

{
	/// <summary>
	/// editdate_b 的摘要说明。
	/// </summary>

	public class editdate_b : System.Web.UI.Page
	{
		/// <summary>
		/// Used only by SaveAll, which opens it once for all row updates and closes it on success
		/// or at the first failure.
		/// </summary>
		private SqlConnection sqlconnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// 专为本页面存放数据集
		/// </summary>

		protected System.Data.DataTable DTable;

		
		/// <summary>
		/// Holds the id of the double-clicked cell, such as "Name2Row8", and is posted together
		/// with db=true.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		

		
		private void Page_Load(object sender, System.EventArgs e)

		{

			// 在此处放置用户代码以初始化页面

			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Without a uid in the session, the user is sent to the login page and no work is
				// done.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if (Request.QueryString["strNum"]!=null && Request.QueryString["strNum"]!="null")
			{

				string strNum=Request.QueryString["strNum"];

				// strNum needs at least four comma-separated parts, because DataGrid_Init reads
				// indexes 0 to 3. The parts are from order, from line, to order and to line, for
				// example "A001,,A003,2".
				string[] Number_of_produce=strNum.Split(',');

				this.ViewState.Add("Number_of_produce",Number_of_produce);	
				
				DataGrid_Init();

				//导航到本页面后，把查询字符串改为null，防止刷新时重复处理
				JSUtil.ExecuteBlock(this,"parent.frames['frame_bottom'].action='editdate_b.aspx?strNum=null';");

			}

		
			//处理单击函数
			if(Request.QueryString["db"]=="true")
			{
				// The chosen cell opens the calendar. The action is reset to db=false so the next
				// post is not taken as a double-click, and the return skips every other branch.
				OnDBClick(Hidden1.Value);
				JSUtil.ExecuteBlock(this,"window.document.editdate_b.action='editdate_b.aspx?db=false';");
				Hidden1.Value="";
				return;
			}

			// Second half of the calendar round trip: OnDBClick left the cell id in RowNum, and
			// the calendar left the date in mySelectedData. For "Name2Row8" the loop writes the
			// date into row 2, column 8 of the table, then redraws the grid in edit mode.
			if (Session["mySelectedData"]!=null && this.ViewState["RowNum"]!=null)
			{
				string RowNum=(string)this.ViewState["RowNum"];
				this.ViewState.Remove("RowNum");
				DTable =(System.Data.DataTable) this.ViewState["DTables"];
				string str="";
				int icount = DataGridPro1.theDataGrid.Items.Count;
				int jcount=DataGridPro1.theDataGrid.Columns.Count;

				for(int i=0;i<icount;i++)
				{
					for(int j=0;j<jcount;j++)
					{
						str="Name"+i.ToString()+"Row"+j.ToString();
						if(RowNum==str)
						{

							DTable.Rows[i][j]=Session["mySelectedData"].ToString();
							Session["mySelectedData"]=null;
							Hidden1.Value=null;
							edit_DataGrid(DTable);
							return;
						}
					}
				}

					

			}
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
		
					case "btnQuery":
						Session.Remove("Event");

						DataGrid_Init();
						break;
						//初始化更新一下
					case "bg_edit":
						
						Session.Remove("Event");
						// SaveAll writes only while this flag is set.
						this.ViewState.Add("Editing","edit");
						edit_DataGrid((System.Data.DataTable)this.ViewState["DTables"]);
						break;
                      //编辑---放弃更改
					case "cancle":
		
						Session.Remove("Event");
						// Dropping the tables discards unsaved edits, and DataGrid_Init then reads
						// the range again from the database.
						this.ViewState.Remove("DTables");
						this.ViewState.Remove("old_DTable");
						this.ViewState.Remove("Editing");

						DataGrid_Init() ;
						break;

						//确认更改
					case "Save":
						Session.Remove("Event");
						// Save runs only when no finish date is earlier than its start date. On a
						// failed check the grid is drawn again in edit mode with the posted dates,
						// so the user's edits stay on screen.
						if(DataCmp((System.Data.DataTable)this.ViewState["DTables"]))
						{
							// After saving, the rows are read back from the database, so the grid
							// shows what was actually stored.
							SaveAll();

							DataGrid_Init();
						}
						else
							edit_DataGrid((System.Data.DataTable)this.ViewState["DTables"]);
						break;

						//退出修改
					case "btnExit":
						
						Session.Remove("Event");

						this.ViewState.Remove("DTables");
						this.ViewState.Remove("old_DTable");
						this.ViewState.Remove("Number_of_produce");
						JSUtil.CloseParent (this);
						break;


				}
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
		


		private void InitializeComponent()

		{    

			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(editdate_b_Init);

		}


		#endregion		
		/*******************处理编辑订单函数*******************/

		bool DataCmp(System.Data.DataTable DTable)
		{
			// Copies each row's posted dates into the table, turning blanks into DBNull. It
			// returns false with an alert on text that is not a date, or on a finish date earlier
			// than its start.
			for(int index=0;index<DTable.Rows.Count;index++)
			{
				// SaveAll writes the date boxes as they were posted, typed or picked from the
				// calendar, so the boxes are what is compared.
				if(Request.Form["Name"+index.ToString()+"Row8"]!=null && Request.Form["Name"+index.ToString()+"Row9"]!=null)
				{
					try
					{
						DTable.Rows[index]["预计开工日"]=Request.Form["Name"+index.ToString()+"Row8"].Trim()=="" ? (object)DBNull.Value : Convert.ToDateTime(Request.Form["Name"+index.ToString()+"Row8"]);
						DTable.Rows[index]["预计完工日"]=Request.Form["Name"+index.ToString()+"Row9"].Trim()=="" ? (object)DBNull.Value : Convert.ToDateTime(Request.Form["Name"+index.ToString()+"Row9"]);
					}
					catch(FormatException)
					{
						JSUtil.Alert(this,"输入的日期有错！");
						return false;
					}
				}
				// A missing date is replaced by a fixed early date, which the column converts from
				// text, so both casts below succeed. SaveAll reads the form rather than this
				// table, so the placeholder is never written. With only the finish missing, the
				// finish becomes that early date and the check fails.
				if(DTable.Rows[index]["预计完工日"].ToString()==""  || DTable.Rows[index]["预计开工日"].ToString()=="")
				{
					if(DTable.Rows[index]["预计完工日"].ToString()=="")
						{
							DTable.Rows[index]["预计完工日"] = "1900-1-1 0:00:00";
							
						}
						if(DTable.Rows[index]["预计开工日"].ToString()=="")
						{
							DTable.Rows[index]["预计开工日"] = "1900-1-1 0:00:00";
						}
				}
				if((DateTime)DTable.Rows[index]["预计完工日"] < (DateTime)DTable.Rows[index]["预计开工日"]/*日期之间的验证失败*/ )
				{//弹出验证错误警示。
					JSUtil.Alert(this,"输入的日期有错！");
					return false;
				}
			}
			return true;
		}

		private void OnDBClick(string str)
		{
			// Opens the calendar dialog only when str names a cell of the current grid, and
			// records that cell in RowNum for the next post. StateBag.Add replaces any earlier
			// RowNum.
			DTable =(System.Data.DataTable) this.ViewState["DTables"];

			string  str1="";
			int icount = DataGridPro1.theDataGrid.Items.Count;
			int jcount=DataGridPro1.theDataGrid.Columns.Count;

			for(int i=0;i<icount;i++)
			{
				for(int j=0;j<jcount;j++)
				{
					str1="Name"+i.ToString()+"Row"+j.ToString();
					if(str==str1)
					{
						JSUtil.OpenDialog(this,"create_selectdata_dialog.aspx",300,300,"editdate_b");
						this.ViewState.Add("RowNum",str);
					}
				}
			}
		}

		/// <summary>
		/// A field missing from the post becomes DBNull, so its parameter sends SQL NULL. An empty
		/// field stays an empty string.
		/// </summary>
		private object FormValue(string name)
		{
			string value=Request.Form[name];
			if(value==null)
				return DBNull.Value;
			return value;
		}

		/// <summary>
		/// Runs only in edit mode and pairs grid row i with row i of old_DTable. New values come
		/// from the posted inputs. The WHERE clause matches the old key, quantities, flag and
		/// loads, so a row changed elsewhere since loading matches nothing and is left as it is.
		/// </summary>
		private void SaveAll()
		{
				if(this.ViewState["Editing"]!=null && this.ViewState["Editing"].ToString()=="edit")
				{
                     DTable=(System.Data.DataTable)(this.ViewState["DTables"]);

                     System.Data.DataTable old_DTable = (System.Data.DataTable)this.ViewState["old_DTable"];

					SqlCommand mySqlCommand=new System.Data.SqlClient.SqlCommand();

					mySqlCommand.Connection=sqlconnection1;

					sqlconnection1.Open();

			
					for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
					{
						string str = Request.Form["Name"+i.ToString()+"Row12"];
						string shi_fou ="";
						// An unchecked box is not posted at all, so a missing field means "N" and
						// any posted value means "Y".
						if(str!=null)
						{
							shi_fou="Y";
						}
						else
						{
							shi_fou="N";
						}
						mySqlCommand.Parameters.Clear();
						mySqlCommand.CommandText="UPDATE    生产控制_任务工序   SET 预计开工日= @NewStartDate, 预计完工日= @NewFinishDate,";
						mySqlCommand.CommandText+="是否完工 = @NewFinished, 预开工日负荷 =@NewStartLoad, 预完工日负荷= @NewFinishLoad ";
						mySqlCommand.CommandText+="WHERE   生产订单号 = @OrderNum AND 生产订单行号= @OrderLine AND 工序号= @OperationLine AND ";
						mySqlCommand.CommandText+="工序名称 = @OperationCode  AND  生产数量 = @Quantity   AND   完成数量 = @CompletedQuantity  ";
						mySqlCommand.CommandText+="  AND 是否完工 = @OldFinished AND 预开工日负荷= @OldStartLoad AND 预完工日负荷= @OldFinishLoad ";
						mySqlCommand.Parameters.Add(new SqlParameter("@NewStartDate",FormValue("Name"+i.ToString()+"Row8")));
						mySqlCommand.Parameters.Add(new SqlParameter("@NewFinishDate",FormValue("Name"+i.ToString()+"Row9")));
						mySqlCommand.Parameters.Add(new SqlParameter("@NewFinished",shi_fou));
						mySqlCommand.Parameters.Add(new SqlParameter("@NewStartLoad",FormValue("Name"+i.ToString()+"Row10")));
						mySqlCommand.Parameters.Add(new SqlParameter("@NewFinishLoad",FormValue("Name"+i.ToString()+"Row11")));
						mySqlCommand.Parameters.Add(new SqlParameter("@OrderNum",old_DTable.Rows[i]["生产订单号"]));
						mySqlCommand.Parameters.Add(new SqlParameter("@OrderLine",old_DTable.Rows[i]["行号"]));
						mySqlCommand.Parameters.Add(new SqlParameter("@OperationLine",old_DTable.Rows[i]["工序行号"]));
						mySqlCommand.Parameters.Add(new SqlParameter("@OperationCode",old_DTable.Rows[i]["工序代号"]));
						mySqlCommand.Parameters.Add(new SqlParameter("@Quantity",old_DTable.Rows[i]["生产数量"]));
						mySqlCommand.Parameters.Add(new SqlParameter("@CompletedQuantity",old_DTable.Rows[i]["完成数量"]));
						mySqlCommand.Parameters.Add(new SqlParameter("@OldFinished",old_DTable.Rows[i]["是否完工"]));
						mySqlCommand.Parameters.Add(new SqlParameter("@OldStartLoad",old_DTable.Rows[i]["预开工日负荷"]));
						mySqlCommand.Parameters.Add(new SqlParameter("@OldFinishLoad",old_DTable.Rows[i]["预完工日负荷"]));
						try
						{
							mySqlCommand.ExecuteNonQuery();
						}
						catch(Exception ex)
						{
							// The first failing row stops the loop. Rows updated before it stay
							// updated, and Editing stays set.
							JSUtil.Alert(this,"修改生产控制_任务工序出错，出错原因为："+ex.Message.ToString());
							sqlconnection1.Close();
							return;
						}
					}
					sqlconnection1.Close();
					// The grid is shown read-only again after saving, so edit mode ends here.
					this.ViewState.Remove("Editing");
				}
		
		}

		private void edit_DataGrid(System.Data.DataTable DT ) 
		{//为了使表头不被修改


			// Rewrites the cells of rows already in the grid instead of binding again, so item i
			// must show row i of DT. Each input's name equals its cell id, which is how posted
			// values are found. Columns 8 and 9 call the page script Dbclick on double-click, 10
			// and 11 are plain text boxes, and 12 becomes a checkbox.
			DTable=DT;
			string  str="";
			int icount = DataGridPro1.theDataGrid.Items.Count;
			int jcount=DataGridPro1.theDataGrid.Columns.Count;

			for(int i=0;i<icount;i++)
			{
				for(int j=0;j<jcount;j++)
				{
//intable的id的初始化
					str="Name"+i.ToString()+"Row"+j.ToString();
					//加上属性，根据绑定的datagird中的属性名
					DataGridPro1.theDataGrid.Items [i].Cells [j].Attributes.Add("id",str);
//把每个格子中的文本位置设置在格子的中间
					DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN","center");
					if(j==8||j==9 || j==10||j==11)
					{  
						if(j==8||j==9)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=System.Drawing.Color.LightYellow;
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+ str+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" title=\"请双击文本框\"  value=\""+DTable.Rows[i][j].ToString()+"\" type=\"text\"  ondblclick=\"Dbclick('"+str+"',this)\" >";
						}

						if(j==10 ||j==11)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=System.Drawing.Color.LightBlue;
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+ str+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\""+DTable.Rows[i][j].ToString()+"\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" >";
						}
					}
//checkbox是否完工
					if (j==12 && DTable.Rows[i][j].ToString()!=null)
				    {
						if (DTable.Rows[i][j].ToString() =="Y")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT  name=\""+str+"\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\" checked>";
						}
						if (DTable.Rows[i][j].ToString() =="N")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT  name=\""+str+"\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\">";
						}
					}
				}
			}
		}

		private void DataGridShow(System.Data.DataTable DT)
		{
			//把数据集绑定到数据表格中
			DataGridPro1.DataSource=DT;
          
			DataGridPro1.DataBind();//显示数据
			string  str="";
			int icount = DataGridPro1.theDataGrid.Items.Count;
			int jcount=DataGridPro1.theDataGrid.Columns.Count;

			for(int i=0;i<icount;i++)
			{
				//checkbox是否完工
			
				str="Name"+i.ToString()+"Row12";
				
				// The flag is read from the DTable field rather than from DT, so callers must set
				// DTable first. Disabled checkboxes are not posted.
				if (DTable.Rows[i]["是否完工"]!=null)
				{
					if (DTable.Rows[i]["是否完工"].ToString() =="Y")
					{
						DataGridPro1.theDataGrid.Items[i].Cells[12].Text="<INPUT  name=\""+str+"\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\" checked disabled>";
					}
					if (DTable.Rows[i]["是否完工"].ToString() =="N")
					{
						DataGridPro1.theDataGrid.Items[i].Cells[12].Text="<INPUT  name=\""+str+"\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\" disabled>";
					}
				}
			}


		}

		private void DataGrid_Init()
		{
			if (this.ViewState["Number_of_produce"]!=null)
			{
				string[] Number_of_produce=(string[])this.ViewState["Number_of_produce"];

				// An empty from-line becomes "0", so every line of the first order is included.
				if(Number_of_produce[1]=="")
					Number_of_produce[1]="0";

				// The aliases make the result columns match the DataField names added in
				// editdate_b_Init.
				string MySelAll = "SELECT  生产控制_任务工序.生产订单号 , 生产控制_任务工序.生产订单行号 as 行号, 生产控制_任务工序.工序号 as 工序行号 ,    ";
				MySelAll+="生产控制_任务工序.工序名称 as 工序代号 , 工艺路线_工序隶属.工序名称 ,  工艺路线_工序隶属.工作中心 ,  生产控制_任务工序.生产数量 ,     生产控制_任务工序.完成数量 ,       ";
				MySelAll+="生产控制_任务工序.预计开工日 ,          生产控制_任务工序.预计完工日 ,          ";
				MySelAll+="  生产控制_任务工序.预开工日负荷, 生产控制_任务工序.预完工日负荷,   生产控制_任务工序.是否完工 ";
				MySelAll+=" FROM 生产控制_任务工序 ,          工艺路线_工序隶属    ";
				// The range runs from (order, line) to (order, line), with both ends inclusive.
				// With "A001,,A003,2" it takes every line of A001 and of the orders between, plus
				// lines up to 2 of A003. Quotes in the values are doubled before being placed into
				// the text.
				MySelAll=MySelAll+" WHERE ( 生产控制_任务工序.工序名称 =工艺路线_工序隶属.工序编号 ) and          (生产控制_任务工序.生产订单号 > '"+Number_of_produce[0].Replace("'","''")+"' or  ";
				MySelAll=MySelAll+" (生产控制_任务工序.生产订单号 = '"+Number_of_produce[0].Replace("'","''")+"' and    ( 生产控制_任务工序.生产订单行号 >= '"+Number_of_produce[1].Replace("'","''")+"')) ) and      ";
				MySelAll=MySelAll+" (生产控制_任务工序.生产订单号 < '"+Number_of_produce[2].Replace("'","''")+"' or (生产控制_任务工序.生产订单号 = '"+Number_of_produce[2].Replace("'","''")+"' and    ";
				MySelAll=MySelAll+"( 生产控制_任务工序.生产订单行号 <= '"+Number_of_produce[3].Replace("'","''")+"')) ) ";
				MySelAll+=" ORDER BY 生产控制_任务工序.生产订单号 ASC,     生产控制_任务工序.生产订单行号 ASC,      生产控制_任务工序. 工序行号     ASC  ";

				DBZenberia mydb=new DBZenberia();

				mydb.ExecuteSelectCommand(MySelAll,"任务工序_工序隶属");

				DTable =mydb.theDataSet.Tables["任务工序_工序隶属"];

				this.ViewState.Add("DTable",DTable);
				// The same table goes in as the working copy and as old_DTable, whose values
				// SaveAll uses in its WHERE clause.
				this.ViewState.Add("old_DTable",DTable);

				DataGridShow(DTable);

				this.ViewState["DTables"]=DTable;
			}
		}

		private void editdate_b_Init(object sender, EventArgs e)
		{
			
			// Columns are added in Init on every request. Their order fixes the cell indexes 8 to
			// 12 used by the edit, validation and save code.
			BoundColumn myiteam;
			string[] ColumnName={"生产订单号","行号","工序行号","工序代号","工序名称","工作中心","生产数量","完成数量","预计开工日","预计完工日","预开工日负荷","预完工日负荷","是否完工"};
			for(int i=0;i<ColumnName.Length;i++)
			{

				myiteam=new BoundColumn();
				myiteam.HeaderText=ColumnName[i];
				myiteam.DataField=ColumnName[i];
				DataGridPro1.theDataGrid.Columns.Add(myiteam);
			}
		}

	}

}
