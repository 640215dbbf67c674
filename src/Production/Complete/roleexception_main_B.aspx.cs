/*
 * Shows and edits the process-completion lines of one production document in the bottom frame of a
 * frameset. Other frames drive it through Session["Event"], and it hands work on through
 * Session["Flag"], NEW_Table and OLD_Table. A query string first loads either the saved lines of a
 * document (DataGridPro_Init) or the unfinished task processes of an order line (ADD_Table_Init),
 * and the working DataTable is then kept in ViewState["DTables"] between postbacks. DataGridShow
 * binds it read-only, edit_DataGrid turns cells 6–8 into inputs named Name{row}Row{column}, and
 * DataGridPro_TOtable reads those inputs back by the same names before a cut or a save. The grid's
 * nine columns are built in Init on every request, so cell indices 0–8 stay fixed.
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
using System.Configuration;

using Microsoft.Web.UI.WebControls;

using System.Web.Services;


namespace brametra.Production.Complete
{
	/// <summary>
	/// roleexception_main_B 的摘要说明。
	/// </summary> 
	public  class roleexception_main_B : System.Web.UI.Page
	{
		/// <summary>
		/// Opened and closed only inside isAllready.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Working table shared by the methods: each loader replaces it, and DataGridShow and
		/// edit_DataGrid read 完工否 from this field, so it must point at the bound table before they
		/// run.
		/// </summary>
		protected System.Data.DataTable DTable;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
	
			if(!Page.IsPostBack)
			{	
				// On the first request the query returns no rows, so the grid shows only its
				// headers.
				Table_Init();				
			}
			// "null" is the value the rewritten form action posts, so only a real link from the
			// previous page reaches this branch.
			if(Request.QueryString["strNumber"]!=null&&Request.QueryString["strNumber"]!="null")  //根据Cells[0]上一页传过来的单据编号 显示到 Datagrid 中
			{  
				string Temp = Request.QueryString["strNumber"] ;
				string [] senderNum = Temp.Split(new char [] { ',' });					
				ViewState.Add("senderNum",senderNum);
				

				if((Request.QueryString["db"]!=null) && (Request.QueryString["db"].ToString()=="true"))//点击添加行按钮 继续显示 不刷新
				{
					ADD_Table_Init(senderNum[0], senderNum[1]);
					DTable = (DataTable)ViewState["DTables"];
					edit_DataGrid(DTable);
					// Rewriting the form action keeps later postbacks from reloading the table
					// through this branch, so they fall through to the Session["Event"] handling.
					JSUtil.ExecuteBlock(this,"window.document.roleexception_main_B.action=\"roleexception_main_B.aspx?db=false&strNumber=null\";");
					return;
				}
				DataGridPro_Init(((string[])ViewState["senderNum"])[0]);
				JSUtil.ExecuteBlock(this,"window.document.roleexception_main_B.action=\"roleexception_main_B.aspx?db=false&strNumber=null\";");
				return;
			}
			// Every case removes the event first, so a later postback does not run it a second
			// time.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Recover":		//恢复
						Session.Remove("Event");
						ViewState.Remove("Editing");
						ViewState.Remove("edit_row");
						ViewState.Remove("DTables");
						ViewState.Remove("OldTableRowNum");
						ViewState.Remove("senderNum");

						// Asks the browser to resubmit the form in frame_main_B after the
						// ViewState keys above have been cleared.
						JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].roleexception_main_B");
						Table_Init();
						break;
				
					case "btnCutrow":  //剪切选中行
						Session.Remove("Event");			

						if(ViewState["DTables"]!=null)
						{
							DTable=(DataTable)ViewState["DTables"];	//去掉数据表 已删除的行
							DataGridPro_TOtable(DTable);							
							// A HiddenCommonLocation value such as "Name2Row7" selects the row
							// whose cell carries that name.
							DataGridPro_DelRow(Request["HiddenCommonLocation"],DTable);	

						}
						else{break;}
						break;
				
					case "bg_edit":		          //点击解除绑定按钮处理	
						Session.Remove("Event");
						
						// isAllready also returns false, with no message, when no document number
						// is stored in ViewState.
						if(isAllready()==false)
						{
							return;
						}

						if(ViewState["DTables"]!=null)		
						{	

                            ViewState.Add("Editing","ON");
							DTable=(DataTable)ViewState["DTables"];	
							edit_DataGrid(DTable);										
							
							Session.Add("Flag","bg_edit");	//此过程为了右上角 保存按钮 不操作数据表	
							JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].roleexception_main_T");
							
							Session.Add("Event","bg_edit");	//此过程为了右上角 保存按钮 可操作				
							JSUtil.SubmitForm(this,"parent.frames['frame_top'].roleexception_top"); 
						}
						break;
					
					case "btnSave2":
						Session.Remove("Event");	
						
						// The posted input values must be copied into the table before it is
						// handed to main_T through the session.
						DataGridPro_TOtable((DataTable)ViewState["DTables"]);
						Session["NEW_Table"]=ViewState["DTables"];
						Session["OLD_Table"]=ViewState["old_DTables"];
						Session.Add("Flag","Save");						
						JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].roleexception_main_T");
						// The inputs are drawn again: when main_T refuses the save, the next 保存
						// posts them once more.
						edit_DataGrid((DataTable)ViewState["DTables"]);
						break;
						
					case "end_Save":      // 保存动作完成
						Session.Remove("Event");
						Session.Add("Event","end_Save");					
						JSUtil.SubmitForm(this,"parent.frames['frame_top'].roleexception_top");  //只改变保存按钮
                        
						ViewState.Remove("DTables");
						ViewState.Remove("OldTableRowNum");
						DataGridPro_Init(((string[])ViewState["senderNum"])[0]); //保存完成后对数据表数据重新绑定
						// After 增加, senderNum holds the order and line, not the document: that
						// reload finds no line, and an empty table must not be edited and saved.
						if(DTable.Rows.Count==0)
							ViewState.Remove("DTables");

						break;
						
					case "delete":  ////删除动作
						Session.Remove("Event");
						
						if(isAllready()==false)
						{
							return;
						}
						if(ViewState["DTables"]!=null)
						{							
							// Deletion runs only if the user confirms, by loading main_T with
							// Event=delete.
							JSUtil.Confirm(this,"您是否要删除此信息！","parent.frames[\"frame_main_T\"].roleexception_main_T","roleexception_main_T.aspx?Event=delete");	
						}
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
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.roleexception_main_B_Init);
			this.PreRender += new System.EventHandler(this.roleexception_main_B_PreRender);

		}
		#endregion

		/// <summary>
		/// Returns true only when a document number is stored and none of that document's lines has
		/// 主工序否 = 'Y'. Otherwise it returns false, showing an alert when a number exists, so
		/// bg_edit and delete stop.
		/// </summary>
		private bool isAllready()
		{
			if(ViewState["senderNum"]!=null)
			{
				SqlCommand cmd=new SqlCommand();
				cmd.Connection=this.sqlConnection1;
				int count;
				// The connection is opened before the try, so the finally closes it even when the
				// query fails.
				sqlConnection1.Open();	
				try
				{
					cmd.CommandText=" select count ( *) from 生产控制_工序完工 where 单据编号 =@Number and 主工序否 ='Y' ";
					cmd.Parameters.Add("@Number",((string[])ViewState["senderNum"])[0].ToString());
					SqlDataReader dr=cmd.ExecuteReader();
					dr.Read();
					count=dr.GetInt32(0);
					dr.Close();
				}
				finally
				{
					sqlConnection1.Close();
				}

				if(count<0 || count==0)
				{
					return true;
				}
				else
				{
					JSUtil.Alert(this,"已完工无法修改！");
					return false;
				}				
			}
			return false;
		}


		private void  delete()
		{
			if(ViewState["DTables"]!=null)
			{
				Session.Add("Flag","delete");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].roleexception_main_T");
			}
		}	

		/// <summary>
		/// Grid item i must match table row i: Name0Row7 goes to row 0's 数量 and Name0Row8 to its
		/// 工时. An unchecked checkbox is not posted, so a null value becomes "N".
		/// </summary>
		private void DataGridPro_TOtable(DataTable DTable)	//数据DataGridPro 保存到 内存对象
		{
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				DTable.Rows[i]["数量"]=Request.Form["Name"+i.ToString()+"Row7"];
				DTable.Rows[i]["工时"]=Request.Form["Name"+i.ToString()+"Row8"];
				DTable.Rows[i]["完工否"]=Request.Form["Name"+i.ToString()+"Row6"]!=null?"Y":"N";				
			}
			ViewState["DTables"]=DTable;
		}

		private void  DataGridPro_DelRow(string str,DataTable DT)  //删行
		{
			DTable=DT;			
			// A table with fewer than two rows is left as it is, so a cut never empties the grid.
			if(DTable.Rows.Count<2)
			{return;}

			for(int i=0;i<DTable.Rows.Count;i++)	//删除数据表中选中的行			
			{				
				// str matches a row when it names that row's 行号 cell or one of its two text
				// inputs; e.g. "Name2Row8" removes the third row.
				if((("Name"+(i).ToString()+"Row0")==str)
					||(("Name"+(i).ToString()+"Row7")==str)
					||(("Name"+(i).ToString()+"Row8")==str))
				{
					DTable.Rows.RemoveAt(i);					
				}
			}	
			// Rebinding renumbers 行号 and renames the inputs to the new positions, then the
			// editable inputs are drawn again.
			DataGridShow(DTable);		
			edit_DataGrid(DTable);			
		}

		/// <summary>
		/// Writes a 1-based 行号 (rows 0..2 get 1, 2, 3) and binds. Cell 6 then becomes a disabled
		/// checkbox that follows 完工否, read from the DTable field and not from DT.
		/// </summary>
		private void DataGridShow( DataTable DT)
		{
			for(int i=0;i<DT.Rows.Count;i++)
			{
				DT.Rows[i]["行号"]=i+1;
			}

			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();						

			string strValue="";
			int rowCount=DataGridPro1.theDataGrid.Items.Count;
			int columnCount=DataGridPro1.theDataGrid.Columns.Count;
			for(int i=0;i<rowCount;i++)
			{
				strValue= "Name"+i.ToString()+"Row6";
				if(DTable.Rows[i]["完工否"]!=null)
				{
					if(DTable.Rows[i]["完工否"].ToString()=="Y")
					{
						DataGridPro1.theDataGrid.Items[i].Cells[6].Text = String.Format("<INPUT  name=\"{0}\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\" checked disabled>",strValue);
					}
					if(DTable.Rows[i]["完工否"].ToString()=="N")
					{
						DataGridPro1.theDataGrid.Items[i].Cells[6].Text = String.Format("<INPUT  name=\"{0}\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\" disabled>",strValue);
					}
				}								
			}									
		}

		/// <summary>
		/// Loads every line of document str, with its quotes doubled before it goes into the
		/// literal. *= is the older T-SQL outer join, so a line with no matching task process still
		/// appears, and coalesce then makes 未完工数量 0 - 0 = 0. A match in 工艺路线_工序隶属 is still
		/// required.
		/// </summary>
		private void DataGridPro_Init(string str)     //补充数据表
		{            			
			string sqlStr ="";
			sqlStr +=" SELECT   行号='',  生产控制_工序完工.单据编号 , 生产控制_工序完工.单据行号,  生产控制_工序完工.单据日期 ,   " ;
			sqlStr +="  生产控制_工序完工.生产订单号 ,    生产控制_工序完工.生产订单行号,    生产控制_工序完工.数量,    " ;
			sqlStr +="  (coalesce(生产控制_任务工序.生产数量,0) - coalesce(生产控制_任务工序.完成数量,0)) as 未完工数量 , " ; //2006.06.19 增加 未完工数量
			sqlStr +=" 生产控制_工序完工.工时,        生产控制_工序完工.主工序否 as 完工否 ,  生产控制_工序完工.创建日期 ,      " ;
			sqlStr +=" 生产控制_工序完工.创建人 ,     生产控制_工序完工.工序名称 as 工序代号 ,    生产控制_任务工序.生产数量 , " ;
			sqlStr +=" 生产控制_任务工序.完成数量 ,   工艺路线_工序隶属.工序名称 as 说明,         生产控制_工序完工.工序号 as 工序行号 ,   " ; 
			sqlStr +=" 生产控制_工序完工.修改日期 ,   生产控制_工序完工.修改人 ,           生产控制_任务工序.完成工时 as 工时 ,    " ; 
			sqlStr +=" 生产控制_任务工序.作业完工日期 ,  生产控制_任务工序.作业开工日期 ,  生产控制_任务工序.工序号 as 工序行号  " ;
			sqlStr +=" FROM 生产控制_工序完工 ,           生产控制_任务工序 ,           工艺路线_工序隶属   " ;
			sqlStr +=" WHERE ( 生产控制_工序完工.生产订单号*= 生产控制_任务工序.生产订单号) and          ( 生产控制_工序完工.生产订单行号 *= 生产控制_任务工序.生产订单行号) " ;
			sqlStr +=" and  ( 生产控制_工序完工.工序号 *= 生产控制_任务工序.工序号) and    ( 生产控制_工序完工.工序名称 *= 生产控制_任务工序.工序名称) " ;
			sqlStr +=" and  ( 生产控制_工序完工.工序名称 = 工艺路线_工序隶属.工序编号 ) and          ( ( 生产控制_工序完工.单据编号 = '"+str.Replace("'","''")+"' ) )  " ;
		
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(sqlStr,"工序不良_工序隶属");			

			if(DTable!=null)
			{
				DTable.Clear();
			}

			DTable=DB.theDataSet.Tables["工序不良_工序隶属"];
			ViewState["DTables"]=DTable;
			// old_DTables keeps the loaded state that btnSave2 passes on as OLD_Table.
			ViewState["old_DTables"]=DTable;            
			DataGridShow(DTable);
		}

		private void Table_Init()
		{
			string sqlStr ="";
			sqlStr +=" SELECT 行号='', 生产控制_工序完工.单据编号 , 生产控制_工序完工.单据行号,  生产控制_工序完工.单据日期 ,      " ;
			sqlStr +="  生产控制_工序完工.生产订单号 ,    生产控制_工序完工.生产订单行号,    生产控制_工序完工.数量,    " ;
			sqlStr +="  (coalesce(生产控制_任务工序.生产数量,0) - coalesce(生产控制_任务工序.完成数量,0)) as 未完工数量 , " ; //2006.06.19 增加 未完工数量
			sqlStr +=" 生产控制_工序完工.工时,        生产控制_工序完工.主工序否 as 完工否 ,  生产控制_工序完工.创建日期 ,      " ;
			sqlStr +=" 生产控制_工序完工.创建人 ,     生产控制_工序完工.工序名称 as 工序代号 ,    生产控制_任务工序.生产数量 , " ;
			sqlStr +=" 生产控制_任务工序.完成数量 ,   工艺路线_工序隶属.工序名称 as 说明,         生产控制_工序完工.工序号 as 工序行号 ,   " ; 
			sqlStr +=" 生产控制_工序完工.修改日期 ,   生产控制_工序完工.修改人 ,           生产控制_任务工序.完成工时 as 工时 ,    " ; 
			sqlStr +=" 生产控制_任务工序.作业完工日期 ,  生产控制_任务工序.作业开工日期 ,  生产控制_任务工序.工序号 as 工序行号  " ;
			sqlStr +=" FROM 生产控制_工序完工 ,           生产控制_任务工序 ,           工艺路线_工序隶属   " ;
			// 1=2 yields no rows but the full set of columns.
			sqlStr +="  WHERE 1=2  " ;

			
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(sqlStr,"工序完工_任务工序_工序隶属");			

			if(DTable!=null)
			{
				DTable.Clear();
			}

			DTable=DB.theDataSet.Tables["工序完工_任务工序_工序隶属"];
			ViewState["DTable"]=DTable;			
			DataGridShow(DTable);
		}

		/// <summary>
		/// Must run after DataGridShow has bound the same table, because it walks the grid items
		/// and indexes DT's rows by the same position.
		/// </summary>
		private void edit_DataGrid(DataTable DT)  //将DataGridPro 表格(行号)的非输入列 改成隐藏 加入id值
		{		
			string strValue="";
			DTable=DT;
			int rowCount=DataGridPro1.theDataGrid.Items.Count;
			int columnCount=DataGridPro1.theDataGrid.Columns.Count;
			for(int i=0;i<rowCount;i++)
			{				
				for(int y=0; y<columnCount;y++)
				{
					strValue= "Name"+i.ToString()+"Row"+y.ToString();
					DataGridPro1.theDataGrid.Items[i].Cells[y].Style.Add("TEXT-ALIGN","center");

					if(y==0)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick", "Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur", "Color_Onblur(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strValue);
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
						DataGridPro1.theDataGrid.Items[i].Cells[y].BackColor = Color.LightBlue;
					}				
					if(y==6 && DTable.Rows[i]["完工否"].ToString()!=null)
					{
						if(DTable.Rows[i]["完工否"].ToString()=="Y")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[y].Text = String.Format("<INPUT  name=\"{0}\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\" checked>",strValue);
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[y].Text = String.Format("<INPUT  name=\"{0}\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\">",strValue);
						}
					}
					if(y==7)
					{
						// An empty 数量 shows as 0, and the value is HTML-encoded so that a quote
						// cannot break the attribute; 工时 below follows the same rule.
						DataGridPro1.theDataGrid.Items[i].Cells[y].Text = String.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" OnFocus=\"return  DataGridPro_OnFocus('{2}')\">",strValue,DTable.Rows[i]["数量"].ToString()==""?"0":HttpUtility.HtmlEncode(DTable.Rows[i]["数量"].ToString()),strValue);
					}
					if(y==8)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[y].Text = String.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" OnFocus=\"return  DataGridPro_OnFocus('{2}')\">",strValue,DTable.Rows[i]["工时"].ToString()==""?"0":HttpUtility.HtmlEncode(DTable.Rows[i]["工时"].ToString()),strValue);
					}	
				}									
			}						
		}

		/// <summary>
		/// Loads the task processes of order str1, line str2, whose 是否完工 is not 'Y', sorted by 工序名称
		/// and then 工序号. The empty 完工否, 数量 and 工时 columns give edit_DataGrid and
		/// DataGridPro_TOtable fields to fill. It sets DTables but not old_DTables.
		/// </summary>
		private void ADD_Table_Init(string str1,string str2) //选中 生产订单数据
		{

			string sqlStr ="";
			sqlStr +=" SELECT   行号='',   生产控制_任务工序.工序名称 as 工序代号 ,  生产控制_任务工序.工序号 as 工序行号 , ";
			sqlStr +="  生产控制_任务工序.生产数量 ,     生产控制_任务工序.完成数量 , " ; 
			sqlStr +="  工艺路线_工序隶属.工序名称 as 说明 ,        生产控制_任务工序.是否完工 , (coalesce(生产控制_任务工序.生产数量,0) - coalesce(生产控制_任务工序.完成数量,0)) as 未完工数量 ,  " ;
			sqlStr +=" 生产控制_任务工序.完成工时  ,  生产控制_任务工序.作业开工日期 ,  生产控制_任务工序.作业完工日期  ,  完工否='',    数量='' ,   工时='' " ;
			sqlStr +="  FROM 生产控制_任务工序 ,    工艺路线_工序隶属   " ;
			sqlStr +="  WHERE ( 工艺路线_工序隶属.工序编号 = 生产控制_任务工序.工序名称) and   ( ( 生产控制_任务工序.生产订单号 = '"+str1.Replace("'","''")+"' )   " ;
			sqlStr +=" and          ( 生产控制_任务工序.生产订单行号 = '"+str2.Replace("'","''")+"' ) and    ( 生产控制_任务工序.是否完工 <> 'Y' ) ) " ;
			sqlStr +=" ORDER BY 生产控制_任务工序.工序名称          ASC,    生产控制_任务工序.工序号          ASC   " ;

			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(sqlStr,"工序完工_任务工序_工序隶属");			

			if(DTable!=null)
			{
				DTable.Clear();
			}

			DTable=DB.theDataSet.Tables["工序完工_任务工序_工序隶属"];
			ViewState["DTables"]=DTable;			
			DataGridShow(DTable);
		}

		private void roleexception_main_B_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;   //仅当 复选时 允许列 不允许选中行

			BoundColumn Column;		
			// This order fixes the cell indices (6 完工否, 7 数量, 8 工时) on which the
			// Name{row}Row{column} inputs and the form reads depend.
			string[] sAttr=new string[]{"行号","工序代号","工序行号","说明","生产数量","未完工数量","完工否","数量","工时"};					
			
			for(int i=0;i<sAttr.Length;i++)
			{
				Column=new BoundColumn();
				Column.HeaderText=sAttr[i];	
				Column.DataField=sAttr[i];	
				if(i==0)
				{
					Column.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(Column);
			}		
		}

		private void roleexception_main_B_PreRender(object sender, System.EventArgs e)
		{
			// Writes the posted HiddenCommonLocation back as a hidden field so that its value
			// survives to the next postback, where btnCutrow reads it.
			RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
		}
	}
}
