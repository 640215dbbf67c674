/*
 * Edits the pass and fail quantities and reason codes of the inspection detail rows picked by a
 * key in the query string, and writes them back to 质量检验_检验子表. The Init handler builds six grid
 * columns and the select list. Page_Load then loads the rows into DTable, keeps the table in
 * ViewState, and renders editable inputs named Name{row}Row{column}. On each postback the posted
 * inputs are copied back into DTable before re-rendering, so edits survive round trips. The
 * HiddenCommon field opens the dialogs, and a save runs when Session["Event"] holds "EditSave".
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using System.Data.SqlClient;
namespace brametra.Quality.Purchasetask
{
	/// <summary>
	/// update_main_downEdit 的摘要说明。
	/// </summary>
			
	public class update_main_downEdit : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Opened only inside EditSave, and closed there on both the failure path and the success
		/// path.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
 
		/// <summary>
		/// Filled by the Init handler; after it runs, entries 4 and 5 hold SQL alias expressions
		/// rather than plain column names.
		/// </summary>
		protected string[] strShowFields;
		/// <summary>
		/// Rebuilt on every request, from the database on first load or from ViewState on postback;
		/// its row order must match the grid item order, because the Name{i}Row{j} lookups depend
		/// on it.
		/// </summary>
		protected System.Data.DataTable DTable;

		/// <summary>
		/// Overwrites 分类行号 with a 1-based sequence (three rows show 1, 2, 3 whatever was stored),
		/// then binds the grid; 分类行号（明细） keeps the database 行号 that EditSave uses as the row key.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			//添加计算行号列
			if(DT.Rows.Count>0)
			{
				for(int j=1;j<=DT.Rows.Count;j++)
				{
					DT.Rows[j-1]["分类行号"]=j;
				}
			}
			DataGridPro1.DataSource =DT; 
			DataGridPro1.DataBind();
		}		



		private void Page_Init()
		{
			// top 0 returns the column schema with no rows, so DTable gets typed columns for the
			// aliased fields.
			string strSQL="select top 0 "+strShowFields[0];
			for (int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				strSQL=strSQL+","+strShowFields[i];
			}	
			strSQL=strSQL+" from 质量检验_检验子表";
			DBZenberia MyDB=new DBZenberia(); 
			MyDB.ExecuteSelectCommand(strSQL,"质量检验_检验子表"); 			
			DTable=MyDB.theDataSet.Tables["质量检验_检验子表"];	
			// One blank row is added so the grid shows a single empty line when no key was given.
			DTable.Rows.Add(DTable.NewRow()); 
			//添加计算行号列
			ShowDataGrid(DTable);				
			ViewState["DTable"]=DTable;
		}
		private void DataGridPro_Init(string strID)	
		{
			// The key holds three parts separated by '①': 检验单号, 主表行号 and 厂商类别, in that order; with
			// fewer than three parts the indexing below throws.
			string[] strData=strID.Split('①');
			string strSQL="select  "+strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				strSQL=strSQL+","+strShowFields[i];
			}	 
			// The three key columns come after the six shown ones; the grid binds only its six
			// columns, so they stay in DTable without being displayed.
			strSQL=strSQL+",检验单号,主表行号,厂商类别  from 质量检验_检验子表";   
			strSQL=strSQL+String.Format(" where 检验单号='{0}' and 主表行号='{1}' and 厂商类别='{2}'",strData[0].Replace("'","''"),strData[1].Replace("'","''"),strData[2].Replace("'","''")); 
			DBZenberia MyDB=new DBZenberia();
			MyDB.ExecuteSelectCommand(strSQL,"质量检验_检验子表");
			DTable=MyDB.theDataSet.Tables["质量检验_检验子表"];       
			//添加计算行号列
			ShowDataGrid(DTable);				
			// Kept in ViewState so postbacks can restore the rows without querying again.
			ViewState["DTable"]=DTable;
		}


		/// <summary>
		/// Needs DTable set by the caller; grid cell index j equals DTable column index j because
		/// the select list follows strShowFields order.
		/// </summary>
		private void DataGridPro_Text()
		{
             ShowDataGrid(DTable);
			string strValue="";
			double strValuechange =0;
			for (int i=0; i< DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for (int j=0; j< DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					// Each input is named Name{row}Row{column}, e.g. Name2Row3 for the third row's
					// 不合格数量; DataGridPro_TOtable and Page_Load look the values up by this name.
					strValue="Name"+i.ToString()+"Row"+j.ToString();
					if(j==0)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center"); 
						DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor = System.Drawing.Color.LightSkyBlue;
 
					} 
					if(j==1)
					{ 
					DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = System.Drawing.Color.LightSkyBlue;
                    
					}  
					if(j==2||j==3)
					{  
						try
						{
							// The unboxing cast succeeds only when the cell holds a double;
							// failures are swallowed and leave strValuechange as it was.
							strValuechange = (double)DTable.Rows[i][j];
						}
						catch{}
						// Text without '.' is shown as is, e.g. 7; otherwise the value is rounded
						// to two places, e.g. 3.14159 becomes 3.14.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text =String.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; TEXT-ALIGN: right;  WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:white;\" value=\"{1}\"  type=\"text\" maxLength=\"6\" title=\"输入数量\"  onchange=\"return DataGridPro_onchange()\">",strValue,DTable.Rows[i][j].ToString().IndexOf(".")==-1? DTable.Rows[i][j].ToString():Math.Round(strValuechange,2).ToString()); 
					 }
			            if(j==4)
						{   
							// The reason code is HTML-encoded into the value attribute, and the
							// input name is passed to the client change, double-click and focus
							// handlers.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text =String.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" ; maxLength=\"2\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strValue,HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()),strValue,strValue,strValue); 
						 }
                       if(j==5)
						{
							// Column 5 becomes a button that passes its input name to
							// DataGridPro_OnClick.
							DataGridPro1.theDataGrid.Items[i].Cells[5].Text =String.Format("<INPUT name=\"{0}\" style=\" WIDTH: 104%; HEIGHT: 15px; FONT_SIZE:16pt; \"  value=\". . . . . .\"  type=\"button\" OnClick=\"return  DataGridPro_OnClick('{1}')\">",strValue,strValue);
						}

				}
			}
		}
		/// <summary>
		/// Copies the posted values back into the ViewState copy of DTable; returns without
		/// touching DTable when no table was saved.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if(ViewState["DTable"]==null) return;
			DTable=(DataTable)ViewState["DTable"];
			for (int i=0; i<DataGridPro1.theDataGrid.Items.Count;i++)
			{     //从第三列开始
				for (int j=2; j<4;j++)
				{ 
					// Only columns 2 and 3 are numeric inputs; an empty or missing value becomes
					// DBNull.
					if (Request.Form["Name"+i.ToString()+"Row"+j.ToString()]!=null && Request.Form["Name"+i.ToString()+"Row"+j.ToString()]!="")
					{
						try
						{
							DTable.Rows[i][j]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row"+j.ToString()]);
						}
						catch
						{
							 // On the first number that fails to parse, that cell is cleared and
							 // the method returns, so later cells and rows keep their ViewState
							 // values for this request.
							 DTable.Rows[i][j]=System.DBNull.Value;
							 JSUtil.Alert(this,"输入数据格式错误，已被清空！");
							 return;
						}
					}
					else
					{ 
						DTable.Rows[i][j]=System.DBNull.Value;
					}
				}  
				if (Request.Form["Name"+i.ToString()+"Row4"]!=null && Request.Form["Name"+i.ToString()+"Row4"]!="")
				{
					DTable.Rows[i]["原因"]=Request.Form["Name"+i.ToString()+"Row4"];
					DBZenberia MyDB=new DBZenberia(); 
		
					// The posted code is accepted only if 基础信息_原因码表 contains it; otherwise the
					// user is told the 1-based row number and the cell is set to an empty string.
					string strSQLM="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+this.DTable.Rows[i]["原因"].ToString().Replace("'","''")+"'";
					if (MyDB.ExecuteSelectCommand(strSQLM,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"第"+System.Convert.ToString(i+1)+"行输入的原因码错误，请重新输入！");
						DTable.Rows[i]["原因"]="";
					}
				}
				else
				{ 
					DTable.Rows[i]["原因"]=System.DBNull.Value;
				}
			} 
		}
		/// <summary>
		/// strLocation is a cell name such as Name1Row4; only the row with the matching index gets
		/// strNumber as its 原因, then the grid is re-rendered.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation, string strNumber) 
		{
			DTable=(DataTable)ViewState["DTable"];
			for (int i=0; i<DTable.Rows.Count;i++)
			{
				if ( "Name"+i.ToString()+"Row4"==strLocation)
				{ 
					DTable.Rows[i]["原因"]=strNumber;
				}
			}
			DataGridPro_Text( );
		}

		/// <summary>
		/// Runs one update per DTable row, keyed by the three parts of the saved query key plus the
		/// 行号 taken from 分类行号（明细）. Every value is formatted inside quotes, so a DBNull is written
		/// as an empty string. On the first failing update it closes the connection, shows the
		/// error and returns -1, and updates already executed stay applied. It returns 0 when every
		/// row succeeded.
		/// </summary>
		private int EditSave()
		{   
			SqlCommand MyCommand=new SqlCommand();		
			MyCommand.Connection = this.sqlConnection1;
			string[] strData=ViewState["strNumber"].ToString().Split('①');//得到订单号和行号		
			sqlConnection1.Open();
			for (int j=0;j<DTable.Rows.Count;j++)
			{    
 
			 
			  MyCommand.CommandText=String.Format("update  质量检验_检验子表 set  合格数量='{0}',不合格数量='{1}',原因码='{2}' where 检验单号='{3}' and 主表行号='{4}' and 厂商类别='{5}' and 行号='{6}'",DTable.Rows[j]["合格数量"],DTable.Rows[j]["不合格数量"],DTable.Rows[j]["原因"].ToString().Replace("'","''"),strData[0].Replace("'","''"),strData[1].Replace("'","''"),strData[2].Replace("'","''"),DTable.Rows[j]["分类行号（明细）"] );
			  try
				{
					MyCommand.ExecuteNonQuery( );
				}
				catch(Exception Err)
				{
			
					sqlConnection1.Close(); 
					JSUtil.Alert(this,"更新质量检验_检验子表记录出错，出错原因为："+Err.Message.ToString());   
					return -1;
				}      
 
			}
 
			sqlConnection1.Close();
 
			return 0;
		}
 
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must attach the handlers before base.OnInit raises Init, otherwise
		/// update_main_downEdit_Init would not run for this request.
		/// </summary>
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
			this.Init += new System.EventHandler(this.update_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.update_main_downEdit_PreRender);

		}
		#endregion


		private void Page_Load(object sender, System.EventArgs e)
		{
			// With no logged-in user id, the request is redirected to the login page and
			// processing stops.
			if (Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			} 
			if (this.Page.IsPostBack==false)
			{ 
				if (Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"].ToString()!="")
				{
					
					// The key is kept for EditSave and for the frame reload URLs used after a
					// save.
					ViewState["strNumber"]=Request.QueryString["strNumber"].ToString();//送货单号和送货单条码
					DataGridPro_Init(Request.QueryString["strNumber"]);
					DataGridPro_Text();
				}
				else
				{
					// With no key, an empty schema with one blank row is shown.
					Page_Init();    
				}
			} 
			else
			{
				// Posted edits are merged into DTable before rendering, so the inputs show what
				// the user typed, subject to the checks in DataGridPro_TOtable.
				DataGridPro_TOtable();
				DataGridPro_Text();
			}   
			// A reason-picker result is applied once: KindCommon holds the cell name saved when
			// the dialog was opened, its last four characters select the column, and both values
			// are cleared after use.
			if(Session["thingNumber"]!=null && ViewState["KindCommon"]!=null)
			{
				switch(ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row4":  
						this.DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString()); 
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break; 
				}   
			}
			else
			{
				// HiddenCommon names the cell the client acted on: Row4 opens the reason chooser
				// and remembers the cell, while Row5 passes that row's 分类行号 through
				// Session["ThinRowNumber"] and opens update_sontable.aspx.
				if(Request["HiddenCommon"]!=null&&Request["HiddenCommon"].Length>4)
				{
					for (int i=0; i<DataGridPro1.theDataGrid.Items.Count;i++)
					{
						if(Request["HiddenCommon"].ToString()=="Name"+i.ToString()+"Row4"  )
						{
							JSUtil.OpenDialog(this,"../Productiontask/create_reason_choose.aspx",300,500, "update_main_downEdit");
							ViewState["KindCommon"]=Request["HiddenCommon"]; 
						}
						if(Request["HiddenCommon"].ToString()=="Name"+i.ToString()+"Row5"  )
						{
							Session["ThinRowNumber"]=DTable.Rows[i]["分类行号"].ToString();
							JSUtil.OpenDialog(this,"update_sontable.aspx",560,500, "update_main_downEdit"); 
						}
					}
				}
			} 
			if(Session["Event"]!=null)
			{    
				switch(Session["Event"].ToString())
				{     
					case "EditSave":
						// Cleared first so the save runs only once for each request that sets it.
						Session["Event"]=null;    
						if(EditSave()==-1)
						{
							// On failure the top frame form is submitted with EditSaveMiss; on
							// success the left frame is resubmitted and both main frames switch to
							// the read-only show pages for the same key.
							Session["Event"]="EditSaveMiss"; 
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].update_top");
						}
						else
						{  
							Session["Event"]="ShowAll"; 
							Session["EventArg"]="@@@###***@@@";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].update_left.submit();\n parent.frames[\"frame_main_top\"].location=\"update_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["strNumber"].ToString())+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"update_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["strNumber"].ToString())+"\"");
						}
						break;
				}
			} 
			//判断网格情况
			if (DataGridPro1.theDataGrid.Items.Count <1)
			{
				// An empty grid has no cells to format.
				return;
			}
			for (int i=0; i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center"); 
				DataGridPro1.theDataGrid.Items[i].Cells[4].Style.Add("TEXT-ALIGN","center"); 
				// Quantity cells are right-aligned; text with a '.' that parses as a number is
				// rounded to two places, and parse failures leave the text unchanged.
				if(DataGridPro1.theDataGrid.Items[i].Cells[2].Text !="")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[2].Style.Add("TEXT-ALIGN","right");
					string strValue=DataGridPro1.theDataGrid.Items[i].Cells[2].Text;
					try
					{
						DataGridPro1.theDataGrid.Items[i].Cells[2].Text=strValue.IndexOf(".")==-1? strValue:Math.Round(Double.Parse(strValue),2).ToString();
					}
					catch{}
				}
				if(DataGridPro1.theDataGrid.Items[i].Cells[3].Text !="")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[3].Style.Add("TEXT-ALIGN","right");
					string strValue=DataGridPro1.theDataGrid.Items[i].Cells[3].Text;
					try
					{
						DataGridPro1.theDataGrid.Items[i].Cells[3].Text=strValue.IndexOf(".")==-1? strValue:Math.Round(Double.Parse(strValue),2).ToString();
					}
					catch{}
				}
			} 	
			//清除框架传来的值
     	JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";"); 
		}

 

 
		private void update_main_downEdit_Init(object sender, System.EventArgs e)
		{ 
			DataGridPro1.bAllowSelection=false;//允许选定列
			// Six widths, one for each column added below.
			DataGridPro1.szColumnsWidth="60,280,80,80,35,98";
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			strShowFields=new string[6];
			strShowFields[0]="分类行号";
			strShowFields[1]="检验内容";
			strShowFields[2]="合格数量"; 
			strShowFields[3]="不合格数量"; 
			strShowFields[4]="原因"; 
			strShowFields[5]="分类行号（明细）"; 
			//添加数据格
			for (int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{  
				BoundColumn MyColumn = new BoundColumn();	//创建数据列
				MyColumn.HeaderText =strShowFields[i];	//设置该列的名称
				MyColumn.DataField=strShowFields[i];	//设置显示字段名称
				if(i==0)
				{
					MyColumn.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(MyColumn);  //添加该数据列  
			}  
			// Rewritten after the columns are bound to the plain names, so the queries return 原因码
			// and 行号 under the names the columns expect.
			strShowFields[4]="原因码 as 原因"; 
			strShowFields[5]="行号 as '分类行号（明细）'"; 
		}
 

 
		private void update_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			// Writes the posted HiddenCommon value back as a hidden field so the client still has
			// it after the response; nothing is posted on the first request.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]); 
		}
	}
}
