/*
 * Shows and edits the detail rows of one supply request in the main frame of a frameset, with each
 * request's Event query value picking the action in Page_Load. Grid rows round-trip through posted
 * inputs named RowiColumnj. DataGridPro_ToTable reads these inputs back into theDTable, and
 * DataGridPro_Text renders theDTable as inputs again, so ToTable has to run before any row edit,
 * check or save. Session values carry the selected request ("Selection", "SelectionW"), the header
 * fields ("txtValue") and picks from the selection dialog ("Selectiondialog"). After a successful
 * save, the top frame is resubmitted with Event=Success.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using System.Web.Services.Protocols;
using brametra;

namespace brametra.Office.assistant
{
	public class application_neckthings_main : System.Web.UI.Page
	{
		/// <summary>
		/// DTable, DTable1 and DTableY are scratch holders that InsertInto and UpdateSet overwrite
		/// with each query's result.
		/// </summary>
		protected System.Data.DataTable DTable=new System.Data.DataTable();   //通用数据集
		protected System.Data.DataTable DTable1=new System.Data.DataTable();   //通用数据集
		/// <summary>
		/// Holds the grid contents between DataGridPro_ToTable, the row add and delete methods, the
		/// save methods and DataGridPro_Text.
		/// </summary>
		protected System.Data.DataTable theDTable=new System.Data.DataTable();//表格初始化数据源
		protected System.Data.DataTable DTableY=new System.Data.DataTable();//通用数据集
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// In the Init handler this holds header and DataField names; in ShowAll and Init_ShowAll
		/// it holds select expressions.
		/// </summary>
		protected string [] strShowFields;//传入的各列标题
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.WebControls.TextBox hiddenSelectRow;
		protected System.Web.UI.WebControls.TextBox txtSelection;
		protected System.Web.UI.WebControls.TextBox hideBox;
		protected System.Web.UI.WebControls.TextBox SelectFirstData;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// On first load, clears the hidden values so stale client text is not reused.
			if (!IsPostBack)
			{//刷新页面时的保持
				hideBox.Text="";
				txtSelection.Text="";
			}	

			// A non-empty Selection in session overrides txtSelection on every request, so the
			// ShowAll calls below load the currently selected request.
			if (Session["Selection"]!=null)
			{
				if (""!=Session["Selection"].ToString())
				{
					txtSelection.Text=Session["Selection"].ToString();
				}
			}
			
			//
			//编辑/添加动作事件
			//
			
			if (Request.QueryString["Event"]!=null)
			{
				string EventDesc=Request.QueryString["Event"].ToString();
				// Any value not listed falls to default and changes nothing, but the form action
				// is still reset after the switch.
				switch (EventDesc)
				{
					case "btnAdd":  //btnAdd按钮初始化表格
						// Binds a zero-row result, so the grid shows only its columns.
						Init_ShowAll();
						break;
					case "btnEdit": //btnEdit按钮刷新表格
									
						//表格数据显示
						ShowAll(txtSelection.Text);
						//检索明细表
						DataGridPro_ToTable();   //将表格转换数据集
						ShowDataGrid(theDTable); //绑定显示表格
						DataGridPro_Text();      //将表格显示内容加上边框
						break;
					case "DBC":   //运行DGPDBC事件
						
						// Enables row selection and marks hideBox with "Dbl" before rebinding the
						// saved rows.
						ViewState["bAllowSelection"]=true;
						DataGridPro1.bAllowSelection=true;
						hideBox.Text="Dbl";					
						
						ShowAll(txtSelection.Text);			
						break;
					case "Delete":   //删除当前表格
						
						// Deletes the detail row named by SelectionW[0], then reloads the grid
						// from the database.
						DeleteAll();
						ShowAll(txtSelection.Text);
						break;
						
					case "ShowAll":	   //绑定表格	
						ShowAll(txtSelection.Text);			
						break;
					
					case "btnAddDel":	  //删除表格行    	
						DataGridPro_ToTable();   //将表格转换数据集
						ShowDataGrid(theDTable); //绑定显示表格

						// A single remaining row is never deleted, so the grid always keeps at
						// least one row.
						if(1<DataGridPro1.theDataGrid.Items.Count)
						{
							DataGridPro_DeleteRow();
						}
						
						DataGridPro_Text();      //将表格显示内容加上边框
						break;
					case "btnAddAdd":  //添加表格行
						DataGridPro_ToTable();   //将表格转换数据集
						ShowDataGrid(theDTable); //绑定显示表格
						DataGridPro_AddRow();
						DataGridPro_Text();      //将表格显示内容加上边框
						break;
					case "btnEditDel":   //删除表格表格行
						// Deletes the database row first, using the selected row's position, and
						// then removes the row from theDTable; DataGridPro_Text finally rebinds
						// theDTable, so that table is what the page shows.
						if(1<DataGridPro1.theDataGrid.Items.Count)
						{
							DataGridPro_ToTable();   //将表格转换数据集
							Delete_below();
							DataGridPro_DeleteRow();
							ShowAll(txtSelection.Text);
						}
						DataGridPro_Text();      //将表格显示内容加上边框
						break;
					case "btnEditAdd":  //选定添加新的表格表格行
						DataGridPro_ToTable();   //将表格转换数据集
						ShowDataGrid(theDTable); //绑定显示表格
						DataGridPro_AddRow();
						DataGridPro_Text();      //将表格显示内容加上边框
						break;
					case "AddSave": //点击添加表格保存到数据表W		
						DataGridPro_ToTable();   //将表格转换数据集
						// On a failed insert, keeps the user's rows and re-renders them;
						// InsertInto has already shown an alert or opened the flow dialog.
						if (!InsertInto())
						{
							DataGridPro_Text();      //将表格显示内容加上边框
							break;
						}

						//刷新top框架中的隐藏值
						string ss = ((string[])Session["txtValue"])[0].ToString();
						ShowAll(ss);
						// The emitted script points the top frame's form at Event=Success and
						// submits it, so the top frame refreshes after the save.
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].application_neckthings_top.action=\"application_neckthings_top.aspx?Event=Success\";");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].application_neckthings_top");
						break;
					case "EditSave":  //点击修改后保存表格到数据表W
						DataGridPro_ToTable();   //将表格转换数据集
						// UpdateSet deletes every detail row and then looks up each item by name,
						// so the names are checked first; an unknown name would otherwise leave no
						// row 0 to read.
						if (!ItemsExist())
						{
							DataGridPro_Text();      //将表格显示内容加上边框
							break;
						}
						UpdateSet();

						//刷新top框架中的隐藏值	
						string UpDate = ((string[])Session["txtValue"])[0].ToString();
						ShowAll(UpDate);
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].application_neckthings_top.action=\"application_neckthings_top.aspx?Event=Success\";");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].application_neckthings_top");
						break;
					default:
						break;
				}	
				// The emitted script resets the form action to the bare page URL, so the next
				// postback carries no Event and does not repeat this action.
				JSUtil.ExecuteBlock(this,"application_neckthings_main.action='application_neckthings_main.aspx'");
			}		
			
				
			//当期选择对话框选中数据后执行
			//双击返回操作 
			if(Session["Selectiondialog"]!=null)
			{
				// The session value is a string array, whose ToString is never empty, so this
				// passes whenever the value is set.
				if("" != Session["Selectiondialog"].ToString())
				{
					string[] strNumber= new string[3];
					// Elements 0, 3 and 5 of the dialog result fill columns 1 to 3 (name, unit,
					// stock). The value is cleared right after, so each pick is applied only once.
					strNumber[0]=((string[])Session["Selectiondialog"])[0].ToString();
					strNumber[1]=((string[])Session["Selectiondialog"])[3].ToString();
					strNumber[2]=((string[])Session["Selectiondialog"])[5].ToString();
					Session["Selectiondialog"]=null;
					DataGridPro_DblClickEvent(hideBox.Text ,strNumber);	
				}
			}
		}
		
		//检查表格中的用品名称是否都在库存中
		private bool ItemsExist()
		{
			// Reads theDTable by grid item index, so DataGridPro_ToTable must have filled at least
			// as many rows. The first missing name stops the check with an alert.
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				string sql="select * from 协同办公_用品库存 where 用品名称='"+SqlStr(theDTable.Rows[i][1].ToString())+"'";
				DBZenberia dbK=new DBZenberia();
				dbK.ExecuteSelectCommand(sql,"协同办公_用品库存");
				if(1>dbK.theDataSet.Tables["协同办公_用品库存"].Rows.Count)
				{
					JSUtil.Alert(this,"用品名称不存在！");
					return false;
				}
			}
			return true;
		}

		//转义SQL字符串中的单引号
		private string SqlStr(string s)
		{
			// Doubles single quotes and maps null to an empty string, e.g. O'Neil becomes O''Neil.
			return s==null ? "" : s.Replace("'","''");
		}
		
		//双击返回操作 
		private void DataGridPro_DblClickEvent(string strLocation,string [] strNumber)
		{
			//先保存
			theDTable=DataGridPro1.GenSourceTable();			
			DataGridPro_ToTable();

			// strLocation has the form "Row2Column1", which matches row index 2; only that row's
			// name, unit and stock are replaced.
			ShowDataGrid(theDTable);
			for (int i =0 ;i<theDTable.Rows.Count;i++)
			{
				if ("Row" + i.ToString()+"Column1"==strLocation )
				{
					theDTable.Rows[i][1]=strNumber[0];
					theDTable.Rows[i][2]=strNumber[1];
					theDTable.Rows[i][3]=strNumber[2];
				} 
			}		
			DataGridPro_Text();	
		}

		//点击删除按钮  - 删除选定表格
		private void DeleteAll()
		{
			//点击编辑后删除数据表
			string strsql="delete from 协同办公_用品申请 where 申请序号='"+SqlStr(Session["Selection"].ToString())+"'";
			// SelectionW[0] is the column 0 text that DataGridPro1_OnSelectionChanged copied from
			// the selected row.
			strsql=strsql +" and 明细编号='"+ SqlStr(((string[])Session["SelectionW"])[0]) +"'";
			DBZenberia db=new DBZenberia();	
			db.ExecuteSelectCommand(strsql,"协同办公_用品申请");			
		}

		//删除表格
		private void  Delete_below()
		{	
			// The detail number is the row index plus one, matching the numbers DataGridPro_Text
			// writes into column 0; e.g. "Row2Column0" gives 3. If no row matches, the value stays
			// 0.
			int aaa=0;
			for (int i =0 ;i<theDTable.Rows.Count;i++)
			{
				if ("Row" + i.ToString()+"Column0"==hiddenSelectRow.Text )
				{
					aaa=i+1;
				} 
			}

			//点击编辑后删除数据表
			string strsql="delete from 协同办公_用品申请 where 申请序号='"+SqlStr(Session["Selection"].ToString())+"'";
			strsql=strsql +" and 明细编号='"+aaa+"'";
			DBZenberia db=new DBZenberia();	
			db.ExecuteSelectCommand(strsql,"协同办公_用品申请");			
		}
		
		//添加表格表格行
		private void DataGridPro_AddRow()
		{		
			theDTable=DataGridPro1.GenSourceTable();		
			// Appends one blank row and rebinds; DataGridPro_Text must run afterwards to turn the
			// cells into inputs.
			theDTable.Rows.Add (theDTable.NewRow ());			
			ShowDataGrid(theDTable);
		}

		/// <summary>
		/// Removes the first row whose column 0 id equals hiddenSelectRow.Text. If no row matches,
		/// nothing is removed and the grid is not rebound here.
		/// </summary>
		private void DataGridPro_DeleteRow()
		{		
			theDTable=DataGridPro1.GenSourceTable();	
			for (int i =0 ;i<theDTable.Rows.Count;i++)
			{
				if ("Row" + i.ToString()+"Column0"==hiddenSelectRow.Text )
				{
					theDTable.Rows.RemoveAt(i);
					ShowDataGrid(theDTable);
					return;
				}
			}		
		}

		/// <summary>
		/// Rebinds theDTable and replaces each cell's text with an input named RowiColumnj, the
		/// same names DataGridPro_ToTable reads on the next post. Column 0 is read-only and shows
		/// i+1, so detail numbers are renumbered 1..n on every render, whatever value was stored.
		/// Cell values are HTML-attribute-encoded.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(theDTable);			
			string strID="";
			for(int i=0;i<=DataGridPro1.theDataGrid.Items.Count-1;i++)
			{
				//设置行高
				for (int j =0 ;j< DataGridPro1.theDataGrid.Columns.Count ;j++)
				{
					strID="Row"+ i.ToString()+"Column"+j.ToString();
					int asd=i+1;
					if (0==j)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strID+"\"  readOnly=\"true\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;  BACKGROUND-COLOR:lightblue; TEXT-ALIGN: center;\" value=\""+asd+"\"  type=\"text\" title=\"明细编号\" onblur=\"return Rows_onblur('"+strID+"')\" onclick=\"return Rows_onclick('"+strID+"')\" >";
								
					}
					else if(1==j)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=System.Drawing.Color.LightYellow;
						// The name column's double-click handler receives the cell id; that same
						// id comes back as hideBox.Text for DataGridPro_DblClickEvent.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strID+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;BACKGROUND-COLOR:lightyellow;TEXT-ALIGN: center;\" value=\""+HttpUtility.HtmlAttributeEncode(theDTable.Rows[i][j].ToString())+"\"   type=\"text\" title=\"用品名称\" OnDblClick=\"return DataGridPro_OnDblClick('"+strID+"')\" >";							
					}
					   
					else if (2==j)
					{
						
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strID+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\""+HttpUtility.HtmlAttributeEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\" title=\"单位\"  >";

					}
					else if (3==j)
					{
						// The stock and quantity inputs carry key handlers, and
						// DataGridPro_ToTable parses both back as integers.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strID+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\""+HttpUtility.HtmlAttributeEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\" onkeydown=\"return MyOnKeyDown()\" onkeyup=\"return MyOnKeyUp()\" title=\"库存\" >";


					}
					else if (4==j)
					{
						
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strID+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\""+HttpUtility.HtmlAttributeEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\" onkeydown=\"return MyOnKeyDown()\" onkeyup=\"return MyOnKeyUp()\" title=\"申请数量\" >";


					}
				}
			}
		}

		/// <summary>
		/// Starts from GenSourceTable and lays the posted inputs over it. Columns 0, 3 and 4 are
		/// parsed as Int32, and an unparsable value is swallowed and leaves the cell unchanged;
		/// e.g. "12" becomes 12 while "abc" is ignored. A missing form field also leaves its cell
		/// unchanged.
		/// </summary>
		private void DataGridPro_ToTable()
		{
			theDTable=DataGridPro1.GenSourceTable();
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					switch (j)
					{
						case 0:
						case 4:
						case 3:                           
							if(null!=Request.Form["Row"+i.ToString()+"Column"+j.ToString()])
							{
								try
								{
									theDTable.Rows[i][j]=Int32.Parse(Request.Form["Row"+i.ToString()+"Column"+j.ToString()].ToString());
								}
								catch(Exception){}
							}
							break;                          
						default:
							if(null!=Request.Form["Row"+i.ToString()+"Column"+j.ToString()])								
							{
								theDTable.Rows[i][j]=Request.Form["Row"+i.ToString()+"Column"+j.ToString()].ToString();
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// 点击添加 - 初始化空表格
		/// </summary>
		private void Init_ShowAll()
		{
			strShowFields = new string[5];
			strShowFields[0]="明细编号";
			strShowFields[1]="用品名称";
			strShowFields[2]="单位";
			strShowFields[3]="仓库数量 as 库存";
			strShowFields[4]="申请数量";
			// "top 0" returns the joined columns with no rows, so the empty grid has the same
			// shape as ShowAll's result.
			string strsql = " select top 0 " + strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				strsql = strsql + "," + strShowFields[i];
			}
			strsql += " from 协同办公_用品库存,协同办公_用品申请";
			strsql +=" where 协同办公_用品库存.用品编号=协同办公_用品申请.用品编号 ";

			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strsql,"协同办公_用品申请");
			
			ShowDataGrid( db.theDataSet.Tables["协同办公_用品申请"]);					
		}

		//点击 "添加"按钮 - 保存表格数据
		private bool InsertInto()
		{

			// Every name must exist in stock before anything is written.
			if (!ItemsExist())
			{
				return false;
			}

			//插入......
			string sql="";

			//取得类别编号
			if (Session["流程序号"] == null)
			{
				sql = " select  * from 协同办公_事务类别 where 类别名称='办公用品领用'";
				DBZenberia db=new DBZenberia();
				db.ExecuteSelectCommand(sql,"协同办公_事务类别");
				DTable = db.theDataSet.Tables["协同办公_事务类别"];
				if(1>DTable.Rows.Count)
				{
					JSUtil.Alert(this,"没有用车类别");
					return false;
				}
				this.ViewState.Add("类别编号",DTable.Rows[0][0].ToString());
				sql=" select * from 协同办公_事务申请 ";
				sql += " order by 申请序号 desc ";
				DBZenberia db1=new DBZenberia();
				db1.ExecuteSelectCommand(sql,"协同办公_事务类别");
				DTable1=db1.theDataSet.Tables["协同办公_事务类别"];
				if(1>DTable1.Rows.Count) //插入新数据申请序号设为1
				{
					this.ViewState["申请序号"]="1";
				}
				else   //插入新数据申请序号在最大序号基础上加1
				{
					// The next request number is the highest existing one plus one; e.g. a top row
					// of 41 gives "42". With no rows, the number is "1".
					this.ViewState.Add("申请序号",Convert.ToString(int.Parse(DTable1.Rows[0]["申请序号"].ToString())+1));
				}

				//绑定流程入口
				sql=" select  * from 协同办公_审批流程入口 where 审请类别 ='"+DTable.Rows[0]["类别编号"].ToString()+"'";
				DBZenberia dbY=new DBZenberia();
				dbY.ExecuteSelectCommand(sql,"协同办公_事务类别");
				DTable1=dbY.theDataSet.Tables["协同办公_事务类别"];
				if(1>DTable1.Rows.Count)
				{
					JSUtil.Alert(this,"没有设置流程");
					return false;
				}
				//
				//没有选择流程。。选择流程序号
				//
				if (DTable1.Rows.Count>1)
				{
					Session["wang"]="办公用品采购";
					JSUtil.OpenDialog(this,"application_maintain_frame_dialog.aspx",400,400,"parent.frames['frame_main'].document.forms[0]","bus_frame.aspx?Event=btnOk");
					return false;
				}
				sql= " select   * from 协同办公_审批流程 where 入口序号='"+DTable1.Rows[0]["入口序号"].ToString()+"' and  流程入口标志='1'   ";
				sql+=" and 事件流程编号='0' order by 流程序号 desc ";
				DBZenberia dbXY=new DBZenberia();
				dbXY.ExecuteSelectCommand(sql,"协同办公_事务类别");
				DTable1.Clear();
				DTable1=dbXY.theDataSet.Tables["协同办公_事务类别"];
				if(1>DTable1.Rows.Count)
				{
					JSUtil.Alert(this,"你没有设置流程！");
					return false;
				}
				// Stores the pair as text, e.g. "3,7", which is split on the comma further down.
				Session["流程序号"]=DTable1.Rows[0]["流程序号"].ToString()+","+DTable1.Rows[0]["入口序号"].ToString();
				// With two or more flows, the dialog opens while the stored pair stays in session,
				// so the next save skips the lookups and uses that pair.
				if (2<=DTable1.Rows.Count)
				{
					Session["wang"]="办公用品采购";
					JSUtil.OpenDialog(this,"application_maintain_frame_dialog.aspx",400,400,"parent.frames['frame_main'].document.forms[0]","bus_frame.aspx?Event=btnOk");
					return false;
				}
			}

			//读取流程内容...
			sql= " select   * from 协同办公_审批流程 where 入口序号='"+SqlStr(Session["流程序号"].ToString().Split(',')[1])+"' and  流程入口标志='1'   ";
			sql+=" and 事件流程编号='0' and 流程序号='"+int.Parse(Session["流程序号"].ToString().Split(',')[0])+"'";
			// The pair is cleared once read, so a chosen flow is used for one save only.
			Session["流程序号"]=null;
			sql+=" order by 流程序号 desc ";
			DBZenberia db2=new DBZenberia();
			db2.ExecuteSelectCommand(sql,"协同办公_事务类别");
			DTable1.Clear();
			DTable1=db2.theDataSet.Tables["协同办公_事务类别"];
			if(1>DTable1.Rows.Count)
			{
				return false;
			}

			//添加流程
			this.ViewState.Add("入口序号",DTable1.Rows[0]["入口序号"].ToString());
			this.ViewState.Add("流程序号",DTable1.Rows[0]["流程序号"].ToString());
			this.ViewState.Add("事件流程编号",DTable1.Rows[0]["事件流程编号"].ToString());
			this.ViewState.Add("同级流转标志",DTable1.Rows[0]["同级流转标志"].ToString());
			this.ViewState.Add("入口条件",DTable1.Rows[0]["入口条件"].ToString());;

			ViewState["审批职位"]=DTable1.Rows[0]["审批职位"].ToString();
						
			//如果审批职位与申请人岗位、部门相同，则出错
			sql=" select 员工编号,基础信息_岗位编号.岗位编号,基础信息_部门编号.部门编号 ,基础信息_员工编号.用户帐号  from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,基础信息_用户口令   ";
			sql+=" where  基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
			sql+=" 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  ";
			sql+=" and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
			sql+=" and 基础信息_员工编号.用户帐号='"+SqlStr(Session["uid"].ToString())+"'";
			// The entry condition is appended as extra SQL, with double quotes turned into single
			// quotes. The save goes on only if the current user matches it.
			if(this.ViewState["入口条件"].ToString()!="")
			{sql +=" and "+(this.ViewState["入口条件"].ToString()).Replace("\"","'").Trim();}
			DBZenberia db3=new DBZenberia();
			db3.ExecuteSelectCommand(sql,"协同办公_事务类别");
			DTableY.Clear();
			DTableY=db3.theDataSet.Tables["协同办公_事务类别"];
			if(1>DTableY.Rows.Count)
			{
				JSUtil.Alert(this,"当前用户没有设置流程！");
				return false;			
			}
			// The first column, the employee id, is kept as the fallback approver id.
			Session["员工编号"]=DTableY.Rows[0][0].ToString();
			string hidden=Session["uid"].ToString();
			string txt="";//申请序号
			string strTask="";//备注
			if (Session["txtValue"]!=null)
			{
				// txtValue holds, in order: request number, reason, applicant, department and
				// post.
				txt=((string[])Session["txtValue"])[0].ToString();
				strTask=((string[])Session["txtValue"])[1].ToString();

				ViewState["申请人"]=((string[])Session["txtValue"])[2].ToString();
				ViewState["部门编号"]=((string[])Session["txtValue"])[3].ToString();
				ViewState["岗位编号"]=((string[])Session["txtValue"])[4].ToString();
			}
			//在"协同办公_事务申请"表中添加新消息
			sql=" insert into 协同办公_事务申请 (类别,申请人,填报人,申请职位,申请时间,申请部门,申请事由) values ";
			sql +="('"+ViewState["类别编号"].ToString()+"','"+SqlStr(ViewState["申请人"].ToString())+"','"+SqlStr(hidden)+"',";
			sql+="'"+SqlStr(ViewState["岗位编号"].ToString())+"','"+System.DateTime.Now.ToString()+"','"+SqlStr(ViewState["部门编号"].ToString())+"','"+SqlStr(strTask)+"')";
			DBZenberia dbCC=new DBZenberia();
			dbCC.ExecuteSelectCommand(sql,"协同办公_事务申请");
			//
			//找到代理人并添加审批表
			//
			sql=" select 基础信息_员工编号.用户帐号,岗位名称,部门名称,基础信息_部门编号.部门编号,基础信息_岗位编号.岗位编号,基础信息_员工编号.员工编号 from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,基础信息_用户口令  where ";
			sql+=" 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
			sql+=" 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  ";
			sql+=" and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
			// The approval-post condition picks the approver; the first matching user is taken,
			// and "admin" is used if none matches.
			sql+=" and "+(this.ViewState["审批职位"].ToString()).Replace("\"","'").Trim();
			DBZenberia db4=new DBZenberia();
			db4.ExecuteSelectCommand(sql,"协同办公_审批代理人");
			DTable=db4.theDataSet.Tables["协同办公_审批代理人"];
			if(DTable.Rows.Count>=1)
			{
				this.ViewState.Add("审批人",DTable.Rows[0][0].ToString());
				this.ViewState.Add("员工编号",DTable.Rows[0][5].ToString());
			}
			else
			{
				this.ViewState.Add("审批人","admin");
				this.ViewState.Add("员工编号",Session["员工编号"].ToString());
			}
			sql= " select 代理人编号 from 协同办公_审批代理人 ";
			sql+=" where 员工编号='"+SqlStr(ViewState["审批人"].ToString())+"' and 申请类别='"+ViewState["类别编号"].ToString()+"'";
			DBZenberia dbDO=new DBZenberia();
			dbDO.ExecuteSelectCommand(sql,"协同办公_事务申请");
			DTable=dbDO.theDataSet.Tables["协同办公_事务申请"];
			// With no agent on record, the approver acts as their own agent.
			if(DTable.Rows.Count>=1)
			{
				this.ViewState.Add("代理人编号",DTable.Rows[0][0].ToString());
			}
			else
			{
				this.ViewState.Add("代理人编号",ViewState["审批人"].ToString());
			}

			//插入协同办公_审批建立表
			sql="insert into 协同办公_审批建立 (申请序号,流程编号,入口序号,审批人,同级流转标志,事件流程编号,创立时间,审批代理人) values ";
			sql=sql+"('"+ SqlStr(txt)+"','"+this.ViewState["流程序号"].ToString()+"','"+this.ViewState["入口序号"].ToString()+
				"','"+ViewState["审批人"].ToString()+"','"+ this.ViewState["同级流转标志"].ToString()+"','"+this.ViewState["事件流程编号"].ToString()+
				"','"+System.DateTime.Now.ToString()+"','"+ViewState["代理人编号"].ToString()+"')";
			DBZenberia dbF=new DBZenberia();
			dbF.ExecuteSelectCommand(sql,"协同办公_审批建立"); 

			//建立明细表
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				//获得用品编号
				sql="select * from 协同办公_用品库存 where 用品名称='"+SqlStr(theDTable.Rows[i][1].ToString())+"'";
				DBZenberia dbV=new DBZenberia();
				dbV.ExecuteSelectCommand(sql,"协同办公_用品库存");
				DTable=dbV.theDataSet.Tables["协同办公_用品库存"];

				//插入到"协同办公_用品申请"表中添加新消息
				sql=" insert into 协同办公_用品申请 (明细编号,申请序号,用品编号,申请数量 ) values ";
				sql +="('"+SqlStr(theDTable.Rows[i][0].ToString())+"','"+ViewState["申请序号"].ToString()+"',";
				sql+="'"+DTable.Rows[0]["用品编号"].ToString()+"','"+SqlStr(theDTable.Rows[i][4].ToString())+"')";
				DBZenberia dbE=new DBZenberia();
				dbE.ExecuteSelectCommand(sql,"协同办公_用品申请");
			}

			return true;
		}

		//更新表格初始数据
		private void UpdateSet()
		{
			// Rewrites the header, then deletes all detail rows and reinserts them from the grid.
			// Rows removed in the grid disappear, and detail numbers follow the renumbered column
			// 0.
			string txt="";//备注
			string str="";//申请序号
			if (Session["txtValue"]!=null)
			{
				str=((string[])Session["txtValue"])[0].ToString();
				txt=((string[])Session["txtValue"])[1].ToString();
			}
			//更新协同办公_事务申请
			string strtt=" update  协同办公_事务申请 set 申请事由='"+SqlStr(txt)+"',填报人='"+SqlStr(Session["uid"].ToString())+"',申请时间='"+System.DateTime.Now.ToString()+"'" ;
			strtt=strtt +" where 申请序号='"+SqlStr(str)+"'";
			DBZenberia dbtt=new DBZenberia();
			dbtt.ExecuteSelectCommand(strtt,"协同办公_用品申请");


			//点击编辑后删除数据表
			string strsql="delete from 协同办公_用品申请 where 申请序号='"+SqlStr(str)+"'";
			DBZenberia db=new DBZenberia();	
			db.ExecuteSelectCommand(strsql,"协同办公_用品申请");
			
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				//获得用品编号
				strsql=" select * from 协同办公_用品库存 where 用品名称 ='"+SqlStr(theDTable.Rows[i][1].ToString())+"'";
				DBZenberia dbV=new DBZenberia();
				dbV.ExecuteSelectCommand(strsql,"协同办公_用品库存");
				DTable=dbV.theDataSet.Tables["协同办公_用品库存"];

				strsql=" insert into   协同办公_用品申请 (明细编号,申请序号,用品编号,申请数量) values ";
					strsql=strsql+" ('"+SqlStr(theDTable.Rows[i][0].ToString())+"','"+SqlStr(str)+"','"+DTable.Rows[0]["用品编号"].ToString()+"','"+SqlStr(theDTable.Rows[i][4].ToString())+"')";
				DBZenberia dbRR=new DBZenberia();
				dbRR.ExecuteSelectCommand(strsql,"协同办公_用品申请");
			}
		}

		/// <summary>
		/// Loads the rows of request ss; the alias makes the stock column match the bound column's
		/// DataField "库存".
		/// </summary>
		private void ShowAll(string ss)
		{
			strShowFields = new string[5];
			strShowFields[0]="明细编号";
			strShowFields[1]="用品名称";
			strShowFields[2]="单位";
			strShowFields[3]="仓库数量 as 库存";
			strShowFields[4]="申请数量";
			string strsql = " select  " + strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				strsql = strsql + "," + strShowFields[i];
			}
			strsql += " from 协同办公_用品库存,协同办公_用品申请";
			strsql +=" where 协同办公_用品库存.用品编号=协同办公_用品申请.用品编号 ";
			strsql +="  and 协同办公_用品申请.申请序号='"+SqlStr(ss)+"'";
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strsql,"协同办公_用品申请");
			
			ShowDataGrid( db.theDataSet.Tables["协同办公_用品申请"]);					
		}

		/// <summary>
		/// Binding rebuilds the cells, so the centering and cursor styles are reapplied after each
		/// bind; DataGridPro_Text later overwrites the cell text.
		/// </summary>
		private void  ShowDataGrid(System.Data.DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
			for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				for (int j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j++)
				{					
					DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN", "center");//设置单元格样式
					DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("CURSOR", "hand");//设置单元格样式
				}
			}
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			//单击表格
			string [] strsql=new string[4]; 
			// -1 means no row is selected: the selection is cleared and the top frame is
			// resubmitted without an event.
			int GetFirstSelect=DataGridPro1.GetFirstSelectedItemIndex();
			if (-1==GetFirstSelect)
			{
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].application_neckthings_top");
				return;                
			}
			strsql[0]=DataGridPro1.theDataGrid.Items[GetFirstSelect].Cells[0].Text;
			strsql[1]=DataGridPro1.theDataGrid.Items[GetFirstSelect].Cells[1].Text;
			strsql[2]=DataGridPro1.theDataGrid.Items[GetFirstSelect].Cells[2].Text;
			strsql[3]=DataGridPro1.theDataGrid.Items[GetFirstSelect].Cells[3].Text;
			SelectFirstData.Text=strsql[0];
			// Keeps the first four cell texts of the selected row; element 0 is what DeleteAll
			// uses as the detail number.
			Session.Add("SelectionW",strsql);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].application_neckthings_top","application_neckthings_top.aspx?Event=neckthings");			
			
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent subscribes the Init handler before base.OnInit raises Init, so
			// the grid columns exist on every request.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.application_neckthings_main_Init);

		}
		#endregion

		/// <summary>
		/// Runs on every request, postbacks included, and adds the five bound columns before view
		/// state is loaded. The width list gives one width per column.
		/// </summary>
		private void application_neckthings_main_Init(object sender, System.EventArgs e)
		{
			//
			//表格表格横向位置
			//
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			//
			//表格表格列宽设定
			//
			DataGridPro1.szColumnsWidth = "70,100,100,100,80";
			//
			//是否允许是否允许用户选定多个数据行(意指表格是否可以全选)
			//
			DataGridPro1.bAllowMultiSelection = false;
			//
			//列表做选定不可用
			//
			if(!IsPostBack)
			{
				// Selection starts disabled and is turned on by the DBC event.
				DataGridPro1.bAllowSelection = false;
			}
			//初始化表格列表头标题
			
			strShowFields = new string[5];
			strShowFields[0]="明细编号";
			strShowFields[1]="用品名称";
			strShowFields[2]="单位";
			// Plain "库存" here matches the alias used in the select lists.
			strShowFields[3]="库存";
			strShowFields[4]="申请数量";

			//绑定表格内数据源
			for(int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{
				BoundColumn bcUNAME = new BoundColumn();
				bcUNAME.HeaderText = strShowFields[i];
				bcUNAME.DataField = strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(bcUNAME);
			}
			
		}
	}
}
