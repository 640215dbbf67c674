/*
 * Serves a page that turns open rows of 计划管理_供需主表 (rows with 修改计划量 > 0 and 类型 0 or 2) into rows of
 * 生产控制_未审订单. Each request takes exactly one path through Page_Load, chosen by one of three things:
 * a query-string flag written into the form action by client script, a value a dialog left in
 * Session, or Session["Event"] (Save, Edit, Query, Quit). Query binds the matching rows, and
 * BUCHONG_Date_AT_DataGridPro then stamps production numbers built from a prefix and the counter
 * in 系统数据_单据编号. Edit replaces grid cells with raw INPUT html whose names carry the row index, and
 * Save reads those posted fields back. The methods share their state through ViewState keys such
 * as productionno, CurrentID, iCount, HS and iDate, and every Page_Load branch ends with return.
 */
namespace brametra.Production.Order
{ 
	using System;   
	using System.Collections;
	
	                   
	using System.Data.SqlClient;
	using System.Web; 
 
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls; 
	
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	using System.Configuration;
	/// <summary>
	/// The grid column layout is fixed by editorder_main_Init, and every index used below relies on
	/// it: 0 production number, 1 production line, 2 sales order, 3 sales line, 4 item number, 5
	/// item name, 6 department, 7 pick warehouse, 8 quantity, 9 start date, 10 end date, 11 the
	/// TemplateCheckBox column.
	/// </summary>
	public class editorder_main : System.Web.UI.Page
	{ 
		//WebControls
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;

		/// <summary>
		/// When the selected item's text is "自行输入", Bound_theTextbox gives each row an editable
		/// pick-warehouse input (alcloc{i}) and Save_Order reads it. With any other choice,
		/// Save_Order takes the warehouse from the supply row's 仓库编号.
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1; 	 
		 
		/// <summary>
		/// Holds the order-number prefix. Creat_Ordernumber fills it, and it is set to "@ FULL @"
		/// when no usable prefix has numbers left. Judge_Prev, UpDate_Prev and
		/// BUCHONG_Date_AT_DataGridPro all read it back.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtPrev; 	 
		/// <summary>
		/// txtDate1/txtDate2 bound the 预开工日 range and txtSale1/txtSale2 bound the 预测单号 range. When
		/// a lower bound is blank, ShowAll_Unauditing_Order leaves it out of the query.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtDate1;
		protected System.Web.UI.WebControls.TextBox txtSale1;
		protected System.Web.UI.WebControls.TextBox txtDate2;
		protected System.Web.UI.WebControls.TextBox txtSale2; 

		//CustomControl
		protected brametra.CustomControl.DataGridPro DataGridPro1; 
		
		//Database
		SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// There are three connections because some methods run while another connection's reader
		/// is still open. Creat_Ordernumber reads prefixes on sqlConnection1 and calls Judge_Prev,
		/// which opens sqlConnection2. ShowDataGrid binds a sqlConnection1 reader and then
		/// BUCHONG_Date_AT_DataGridPro calls productionno on sqlConnection2. Save_Order looks up
		/// row details on sqlConnection3.
		/// </summary>
		SqlConnection sqlConnection2=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		SqlConnection sqlConnection3=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		//检查是否被选中
		private void Check_Clicked(Object sender,EventArgs e)
		{
			// Handles CheckedChanged for the row checkboxes, which post back automatically.
			// Checked rows turn red and unchecked rows blue, so the rows Save_Order will insert
			// stand out.
			CheckBox ckSet=(CheckBox)sender;
			if (ckSet.Checked==true)
			{
				ckSet.ForeColor=System.Drawing.Color.Red;
			}
			else
			{
				ckSet.ForeColor=System.Drawing.Color.Blue;
			}
		} 
		//绑定CheckBox事件
		private void AttatchCheckBoxEvent()
		{
			// Must run on every request, before any branch returns, so the checkboxes rebuilt from
			// view state get their handler back; otherwise a change would post back with no color
			// update.
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Controls[0] of cell 11 is the CheckBox that TemplateCheckBox.InstantiateIn adds,
				// so this cast depends on that template being the only content of the column.
				CheckBox ckSet=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[11].Controls[0];
				ckSet.CheckedChanged+=new EventHandler(this.Check_Clicked);  
			}
		}
		//显示满足要求的Data
		private void ShowDataGrid(SqlDataReader dreader)
		{    
			// Builds a comma-separated list of each row's original quantity (cell 8), for example
			// "100,50,". Save_Order splits it and takes entry i to work out the remaining planned
			// amount. It stays null when the grid is empty, and then nothing is stored.
			string iCount=null;
			// The reader is consumed by DataBind, so the caller must keep sqlConnection1 open
			// until this returns.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind(); 
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{ 
				// Rows start locked; Enabled_CheckBox unlocks them only when the Edit event runs.
				CheckBox ckSet=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[11].Controls[0];
				ckSet.Enabled=false;
              
				for (int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{ 
					if (j==9 || j==10)
					{
						// Columns 9 and 10 hold 预开工日 and 预完工日. Their bound text is parsed and
						// reduced to the short date form, so "2008-3-5 0:00:00" becomes the date
						// part only, in the server culture.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=System.DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString()).ToShortDateString();
					} 
				} 
 
				// A cell that already holds generated INPUT html has no plain quantity to record.
				// Right after binding every cell is plain text, so the list index matches the row
				// index.
				if (DataGridPro1.theDataGrid.Items[i].Cells[8].Text.Trim().IndexOf("<INPUT")<0)
				{
					iCount+=DataGridPro1.theDataGrid.Items[i].Cells[8].Text.Trim()+",";
				}
			} 
			// Add on the view-state bag replaces an earlier value under the same key, so each
			// query overwrites the previous list.
			if (iCount!=null)
			{
				this.ViewState.Add("iCount",iCount);
			}
			// The bind leaves columns 0 and 1 empty; numbering must follow it because it compares
			// neighbouring rows' sales order and line.
			BUCHONG_Date_AT_DataGridPro();
		} 
		//读入表DataGridPro1
		private void BUCHONG_Date_AT_DataGridPro()
		{
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for (int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					if (i==0)
					{
						if (j==0)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=this.ViewState["productionno"].ToString();
						} 
						if (j==1)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="1";
						}
					}
					else if (DataGridPro1.theDataGrid.Items[i].Cells[2].Text.Trim()==DataGridPro1.theDataGrid.Items[i-1].Cells[2].Text.Trim() && DataGridPro1.theDataGrid.Items[i].Cells[3].Text.Trim()==DataGridPro1.theDataGrid.Items[i-1].Cells[3].Text.Trim())
					{
						// Same sales order and line as the row above, so the row reuses the latest
						// production number and adds 1 to the line above; "2" becomes "3".
						// int.Parse needs the row above to already hold a number, which the
						// top-down loop provides.
						if (j==0)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=this.ViewState["productionno"].ToString();
						} 
						if (j==1)
						{
							string iValue=DataGridPro1.theDataGrid.Items[i-1].Cells[j].Text.Trim();
							int next=int.Parse(iValue)+1; 
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=Convert.ToString(next);
						}
					}
					else
					{   
						// productionno is evaluated before the j test on each column pass. It
						// derives the next number from the previous row's cell 0 and stores it in
						// ViewState["productionno"], and only the j==0 pass writes it into the
						// cell. When it returns false (range exhausted), cell 0 stays empty, but
						// the line still restarts at 1.
						if (productionno(DataGridPro1.theDataGrid.Items[i-1].Cells[0].Text.Trim(),txtPrev.Text.Trim()) && j==0)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=this.ViewState["productionno"].ToString();
						} 
						if (j==1)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="1";
						}
					}
				}
			}
		}
		//计算生产定单编号
		private bool productionno(string no,string strPrev)
		{  
			// Returns the number after `no` for prefix strPrev. The digits after the prefix are
			// parsed and 1 is added, and the result must lie strictly between the stored 当前编号 and
			// 结束编号. It is then left-padded with zeros to 9 characters in total. When no counter
			// row exists, both bounds stay -1.
			string iValue=no;
			int moDate=-1;
			int endValue=-1; 
			SqlDataReader dr;	
			SqlCommand cmd=new SqlCommand(); 
			cmd.Connection=sqlConnection2;
			sqlConnection2.Open(); 
			cmd.CommandText="select  当前编号,结束编号  from  系统数据_单据编号  where  组别='MOM'and 前缀=@prefix and 级数='2'"; 
			cmd.Parameters.Add("@prefix",strPrev);
			dr=cmd.ExecuteReader(); 
			// Only the first matching counter row is used; the group 'MOM' and level '2' filters
			// are fixed in the query.
			if (dr.Read())
			{
				moDate=int.Parse(dr[0].ToString().Trim());
				endValue=int.Parse(dr[1].ToString().Trim());
			}
			dr.Close(); 
			sqlConnection2.Close(); 

			string std=null;
			int iDate=-1;
			// A null `no` means there is no previous number, so the counter value itself is used
			// as the number.
			if (iValue!=null)
			{
				// Example: prefix "MO" and no "MO0000012" give the substring "0000012", then 12 +
				// 1 = 13. If `no` does not start with digits after the prefix length, int.Parse
				// throws.
				iDate=int.Parse(iValue.Substring(strPrev.Length,iValue.Length-strPrev.Length))+1;

				// Both bounds are exclusive. With 当前编号 5 and 结束编号 20, the next numbers 6 to 19 are
				// accepted, and 20 reports that the prefix is full.
				if (iDate>moDate && iDate<endValue)
				{
					// Pad count = 9 − (prefix length + digit count). For "MO" and 13 that is 9 − 4
					// = 5 zeros, giving "MO0000013". If prefix and digits already exceed 9
					// characters the loop does not run and the result is simply longer.
					for (int i=0;i<9-(strPrev.Length+iDate.ToString().Length);i++)
					{
						std+="0";
					} 
					this.ViewState.Add("productionno",strPrev+std+iDate.ToString().Trim());
					return true; 
				}
				else
				{
					JSUtil.Alert(this,"依"+strPrev+"作为预设前缀的生产定单编号已满！\n请双击选择。");
					return false;
				}
			}
			else
			{
				for (int i=0;i<9-(strPrev.Length+moDate.ToString().Length);i++)
				{
					std+="0";
				} 
				this.ViewState.Add("productionno",strPrev+std+moDate.ToString().Trim());
				return true;
			}
		}
		//修改CheckBox
		private void Enabled_CheckBox()
		{
			// Called only for the Edit event, after Bound_theTextbox, so rows become selectable
			// once their cells are editable.
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{ 
				CheckBox ckSet=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[11].Controls[0];
				ckSet.Enabled=true; 
			}
		}
		//显示数据库中所有满足条件的信息
		private void ShowAll_Unauditing_Order()
		{
			// The cast needs the key that Page_Load sets on first load; a request without it
			// throws here.
			if (((bool)this.ViewState["bAllowSelection"])==true)
			{
				DataGridPro1.bAllowSelection=true;
			}
			else
			{
				DataGridPro1.bAllowSelection=false;
			} 
			SqlCommand cmd=new SqlCommand();
			SqlDataReader dr;
			// Four query texts cover whether the lower bounds (txtSale1, txtDate1) are filled. The
			// upper bounds txtSale2 and txtDate2 are always used, which is why the Query event
			// requires them. All four select the same seven columns in the same order as
			// aryfields.
			if (txtSale1.Text.Trim()!="")
			{
				if (txtDate1.Text.Trim()!="")
				{ 
					cmd.CommandText="select 预测单号,预测行号,计划管理_供需主表.物料编号,物料档案_基本档案.物料名称,修改计划量,预开工日,预完工日 from 计划管理_供需主表,物料档案_基本档案 where 物料档案_基本档案.物料编号=计划管理_供需主表.物料编号 and ((类型=0 or 类型=2) and  修改计划量>0) and ((预测单号>=@sale1 and 预测单号<=@sale2) and (预开工日>=@date1 and 预开工日<=@date2))  order by 预测单号 ASC,预测行号 ASC"; 	
				}
				else
				{  
					cmd.CommandText="select 预测单号,预测行号,计划管理_供需主表.物料编号,物料档案_基本档案.物料名称,修改计划量,预开工日,预完工日 from 计划管理_供需主表,物料档案_基本档案 where 物料档案_基本档案.物料编号=计划管理_供需主表.物料编号 and ((类型=0 or 类型=2) and  修改计划量>0) and ((预测单号>=@sale1 and 预测单号<=@sale2) and  预开工日<=@date2)  order by 预测单号 ASC,预测行号 ASC"; 	
				}
			}
			else
			{
				if (txtDate1.Text.Trim()!="")
				{
					cmd.CommandText="select 预测单号,预测行号,计划管理_供需主表.物料编号,物料档案_基本档案.物料名称,修改计划量,预开工日,预完工日 from 计划管理_供需主表,物料档案_基本档案 where 物料档案_基本档案.物料编号=计划管理_供需主表.物料编号 and ((类型=0 or 类型=2) and  修改计划量>0) and (预测单号<=@sale2 and (预开工日>=@date1 and 预开工日<=@date2))  order by 预测单号 ASC,预测行号 ASC"; 	
				}
				else
				{
					cmd.CommandText="select 预测单号,预测行号,计划管理_供需主表.物料编号,物料档案_基本档案.物料名称,修改计划量,预开工日,预完工日 from 计划管理_供需主表,物料档案_基本档案 where 物料档案_基本档案.物料编号=计划管理_供需主表.物料编号 and ((类型=0 or 类型=2) and  修改计划量>0) and (预测单号<=@sale2 and 预开工日<=@date2)  order by 预测单号 ASC,预测行号 ASC"; 	
				} 
			}
			// All four parameters are always added. Text that a query does not mention is simply
			// unused, and dates are passed as strings for the server to convert.
			cmd.Parameters.Add("@sale1",txtSale1.Text.Trim());
			cmd.Parameters.Add("@sale2",txtSale2.Text.Trim());
			cmd.Parameters.Add("@date1",txtDate1.Text.Trim());
			cmd.Parameters.Add("@date2",txtDate2.Text.Trim());

			// sqlConnection1 stays open through ShowDataGrid, because binding reads from this
			// reader while numbering uses sqlConnection2.
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			dr=cmd.ExecuteReader();
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();  
		}
		//保存到数据库
		private void Save_Order()
		{   
			// bValue turns true once any row has been inserted and its planned quantity reduced.
			// It decides whether the prefix counter is advanced and whether the grid is
			// re-queried.
			bool bValue=false; 
			// Column list for the insert. The values string iSQL must list exactly twelve values
			// in this same order: number, line, start, count, department, item, in-warehouse,
			// unit, sales order, sales line, end, pick warehouse.
			string strField="生产订单号,行号,开工日期,生产数量,生产部门,物料编号,预入仓库,库存单位,销售订单号,销售订单行号,完工日期,领料仓库"; 
			int lineNumber=0;
			// The first pass only validates: every checked row needs posted start{j} and end{j}
			// values. Nothing is written until all checked rows pass, and the first failing row's
			// 1-based number is reported.
			for (int j=0;j<DataGridPro1.theDataGrid.Items.Count;j++)
			{
				if (((CheckBox)DataGridPro1.theDataGrid.Items[j].Cells[11].Controls[0]).Checked==true)
				{
					if (Request.Form[string.Format("end{0}",j)].ToString().Trim()=="")
					{
						JSUtil.Alert(this,string.Format("预完工日不可为空！\n第{0}行。",j+1));
						return;
					}
					if (Request.Form[string.Format("start{0}",j)].ToString().Trim()=="")
					{
						JSUtil.Alert(this,string.Format("预开工日不可为空！\n第{0}行。",j+1));
						return;
					}
				}
			}
			// Each checked row becomes one insert, one log entry and one update of its supply row,
			// in that order. Each is its own command with no transaction, so a failure stops the
			// loop after earlier rows were already written.
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{  
				if (((CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[11].Controls[0]).Checked==true)
				{
					string iSQL=null;
					ArrayList insertParams=new ArrayList();
					iSQL="@orderno";
					insertParams.Add(new SqlParameter("@orderno",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.Trim()));
					lineNumber=lineNumber+1; 
					// The line number is placed into the SQL text as a quoted literal rather than
					// a parameter.
					iSQL=iSQL+",'"+lineNumber.ToString()+"'";

					string strType=null;
					string strStatus=null;

					SqlCommand cmd=new SqlCommand();
					cmd.Connection=sqlConnection3;
					sqlConnection3.Open();
					SqlDataReader dr;
					// Looks up the supply row again by sales order, sales line and item to get its
					// warehouse (0), stock unit (1), low-level code (2), audit number (3), audit
					// line (4), 购制 (5) and default warehouse (6). These ordinals are used below.
					cmd.CommandText="select 计划管理_供需主表.仓库编号,物料档案_数量档案.库存单位,计划管理_供需主表.低位代码,计划管理_供需主表.审核单号,计划管理_供需主表.审核行号,物料档案_基本档案.购制,物料档案_基本档案.缺省仓库 from 计划管理_供需主表,物料档案_基本档案,物料档案_数量档案 where (物料档案_基本档案.物料编号=计划管理_供需主表.物料编号 and 物料档案_数量档案.物料编号=计划管理_供需主表.物料编号 and ((计划管理_供需主表.类型=0 or 计划管理_供需主表.类型=2) and  计划管理_供需主表.修改计划量>0)) and (计划管理_供需主表.预测单号=@saleno and 计划管理_供需主表.预测行号=@saleseq and 计划管理_供需主表.物料编号=@itemno) order by 计划管理_供需主表.预测单号 ASC,计划管理_供需主表.预测行号 ASC"; 
					cmd.Parameters.Add("@saleno",DataGridPro1.theDataGrid.Items[i].Cells[2].Text.Trim());
					cmd.Parameters.Add("@saleseq",DataGridPro1.theDataGrid.Items[i].Cells[3].Text.Trim());
					cmd.Parameters.Add("@itemno",DataGridPro1.theDataGrid.Items[i].Cells[4].Text.Trim());

					dr=cmd.ExecuteReader();
					if (dr.Read())
					{
						// Each optional posted field adds either a parameter or DEFAULT. DEFAULT
						// keeps the value list aligned with strField and leaves the column to the
						// table default.
						if (Request.Form[string.Format("start{0}",i)].ToString().Trim()!="")
						{
							iSQL=iSQL+",@start";
							insertParams.Add(new SqlParameter("@start",Request.Form[string.Format("start{0}",i)].ToString().Trim()));
						}
						else
						{
							iSQL+=",DEFAULT";
						} 
					
						if (Request.Form[string.Format("count{0}",i)].ToString().Trim()!="")
						{
							iSQL=iSQL+",@count";
							insertParams.Add(new SqlParameter("@count",Request.Form[string.Format("count{0}",i)].ToString().Trim()));
						}
						else
						{
							iSQL+=",DEFAULT";
						} 
					
						if (Request.Form[string.Format("dept{0}",i)].ToString().Trim()!="")
						{
							iSQL=iSQL+",@dept";
							// Department inputs hold "code.name" as written by Judge_venderID or
							// the department dialog; only the part before the first '.' is stored.
							// Example: "03.Assembly" stores "03".
							insertParams.Add(new SqlParameter("@dept",Request.Form[string.Format("dept{0}",i)].ToString().Trim().Split('.')[0]));
						}
						else
						{
							iSQL+=",DEFAULT";
						} 

						iSQL=iSQL+",@itemno";//物料编号
						insertParams.Add(new SqlParameter("@itemno",DataGridPro1.theDataGrid.Items[i].Cells[4].Text.Trim()));
						iSQL=iSQL+",@inhouse";//预入仓库
						// The in-warehouse comes from the item's default warehouse (ordinal 6),
						// not from the supply row's warehouse.
						insertParams.Add(new SqlParameter("@inhouse",dr[6].ToString().Trim()));
						iSQL=iSQL+",@unit";//库存单位  
						insertParams.Add(new SqlParameter("@unit",dr[1].ToString().Trim()));
						iSQL=iSQL+",@saleno";//销售订单号
						insertParams.Add(new SqlParameter("@saleno",DataGridPro1.theDataGrid.Items[i].Cells[2].Text.Trim()));
						iSQL=iSQL+",@saleseq";//销售订单行号 
						insertParams.Add(new SqlParameter("@saleseq",DataGridPro1.theDataGrid.Items[i].Cells[3].Text.Trim()));
						if (Request.Form[string.Format("end{0}",i)].ToString().Trim()!="")
						{
							iSQL=iSQL+",@end";
							insertParams.Add(new SqlParameter("@end",Request.Form[string.Format("end{0}",i)].ToString().Trim()));
						}
						else
						{
							iSQL+=",DEFAULT";
						} 
						// With manual entry, the posted "code.name" is cut at '.' the same way as
						// the department. Otherwise the supply row's warehouse (ordinal 0) is
						// used.
						if (RadioButtonList1.SelectedItem.Text=="自行输入")
						{
							if (Request.Form[string.Format("alcloc{0}",i)].ToString().Trim()!="")
							{
								iSQL=iSQL+",@outhouse";
								insertParams.Add(new SqlParameter("@outhouse",Request.Form[string.Format("alcloc{0}",i)].ToString().Trim().Split('.')[0]));
							}
							else
							{
								iSQL+=",DEFAULT";
							} 
						}
						else
						{
							iSQL=iSQL+",@outhouse";//领料仓库
							insertParams.Add(new SqlParameter("@outhouse",dr[0].ToString().Trim()));
						}     
						// These three values travel through view state to the insert and update
						// below. Add replaces the previous row's values, so each loop pass uses
						// its own.
						this.ViewState.Add("lowcode",dr[2].ToString().Trim());
						this.ViewState.Add("auditingno",dr[3].ToString().Trim());
						this.ViewState.Add("auditingseq",dr[4].ToString().Trim()); 

						// Maps 购制 to type and status: W → 8, P → 7, M → 6, C → 5. Any other value
						// leaves both null, and int.Parse of the status below then throws.
						if (dr[5].ToString().Trim()=="W")
						{
							strType="W";
							strStatus="8";
						}
						if (dr[5].ToString().Trim()=="P")
						{
							strType="P";
							strStatus="7";
						}
						if (dr[5].ToString().Trim()=="M")
						{
							strType="M";
							strStatus="6";
						}
						if (dr[5].ToString().Trim()=="C")
						{
							strType="C";
							strStatus="5";
						} 
					}
					// The lookup connection is closed before the insert opens sqlConnection1, so
					// each connection has at most one open reader.
					dr.Close();
					sqlConnection3.Close(); 

					//把已经选中的数据存入数据库
					SqlCommand cmd2=new SqlCommand();
					cmd2.Connection=sqlConnection1;
					sqlConnection1.Open();
					// Type, status, creation and modification dates (today's date at midnight),
					// low-level code, the currency text and the audit line are placed into the SQL
					// text. Creator and audit number go in as parameters, and @creator appears
					// twice, filled by one parameter.
					cmd2.CommandText="insert into 生产控制_未审订单 ("+strField+", 创建人, 类型, 状态, 共同状态, 创建日期, 低位代码, 货币名称, 修改日期, 修改人,审核单号,审核行号) values ("+iSQL+",@creator,'"+strType+"','"+int.Parse(strStatus)+"','N','"+Convert.ToDateTime(System.DateTime.Now.ToShortDateString())+"',"+int.Parse(this.ViewState["lowcode"].ToString())+",'人民币','"+Convert.ToDateTime(System.DateTime.Now.ToShortDateString())+"',@creator,@auditingno,"+int.Parse(this.ViewState["auditingseq"].ToString())+")";
					foreach (SqlParameter insertParam in insertParams)
					{
						cmd2.Parameters.Add(insertParam);
					}
					// User_Number comes from Getuser_number, which the Save event calls just
					// before this method. It holds the literal text "NULL" when the user has no
					// employee row.
					cmd2.Parameters.Add("@creator",(string)this.ViewState["User_Number"]);
					cmd2.Parameters.Add("@auditingno",this.ViewState["auditingno"].ToString());
					// On a failed insert the user is alerted and the method returns. If earlier
					// rows were already saved, the prefix counter is still advanced so the used
					// number is not handed out again.
					try
					{
						cmd2.ExecuteNonQuery();
					}
					catch (Exception e)
					{
						// A duplicate-key message gets the extra duplicate hint; the generic error
						// alert with the database message follows in every case.
						if (e.Message.IndexOf("不能在对象 '生产控制_未审订单' 中插入重复键。")>0)
						{
							JSUtil.Alert(this,"您输入的生产订单号和行号与已有数据重复！\n请修改后保存。");
						}
						JSUtil.Alert(this,"数据库出错"+e.Message); 
						sqlConnection1.Close();
						if (bValue==true)
						{
							UpDate_Prev();
						}
						return;
					} 
					//增加日志(Insert to LogTable)
					SqlCommand cmdLog=new SqlCommand();
					cmdLog.Connection=sqlConnection1;
					// Re-reads the inserted row's 自动编号 by production number and line. The log call
					// passes the session user, the client address, the fixed code 222 and that id,
					// and is skipped when no row is found.
					cmdLog.CommandText="select 自动编号 from 生产控制_未审订单 where 生产订单号=@orderno and 行号='"+lineNumber.ToString()+"'";
					cmdLog.Parameters.Add("@orderno",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.Trim());
					SqlDataReader drLog=cmdLog.ExecuteReader();
					if(drLog.Read())
					{
						DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,222,drLog[0].ToString(),"增加生产订单成功！");
					}
					drLog.Close();
					sqlConnection1.Close();

					//修改数据库中对应的信息
					cmd2.Connection=sqlConnection2;
					// The insert command object is reused on sqlConnection2 for the update.
					// Clearing its parameters first is required, because the insert parameters
					// share names such as @saleno.
					sqlConnection2.Open();
					cmd2.Parameters.Clear();
					// New 修改计划量 = original quantity from ViewState["iCount"] minus the posted
					// count. With "100,50," and row 1 saving 20, row 1 is set to 30. The guards
					// (positive plan, type 0/2, audit number and line) restrict the update to the
					// row just looked up.
					cmd2.CommandText="UPDATE 计划管理_供需主表 SET 修改计划量="+System.Convert.ToString(int.Parse(this.ViewState["iCount"].ToString().Split(',')[i])-int.Parse(Request.Form[string.Format("count{0}",i)].ToString().Trim()))+"  WHERE  (计划管理_供需主表.预测单号=@saleno and 计划管理_供需主表.预测行号=@saleseq and 计划管理_供需主表.物料编号=@itemno) and 修改计划量>'0' and (类型='0' or 类型='2') and 审核单号=@auditingno and 审核行号='"+int.Parse(this.ViewState["auditingseq"].ToString())+"'";
					cmd2.Parameters.Add("@saleno",DataGridPro1.theDataGrid.Items[i].Cells[2].Text.Trim());
					cmd2.Parameters.Add("@saleseq",DataGridPro1.theDataGrid.Items[i].Cells[3].Text.Trim());
					cmd2.Parameters.Add("@itemno",DataGridPro1.theDataGrid.Items[i].Cells[4].Text.Trim());
					cmd2.Parameters.Add("@auditingno",(string)this.ViewState["auditingno"]);

					try
					{
						cmd2.ExecuteNonQuery();
					}
					catch (Exception e)
					{
						JSUtil.Alert(this,"修改数据库出错，请重新再试！"+e.Message); 
						sqlConnection2.Close();
						return;
					} 
					sqlConnection2.Close(); 
					// Set only after both the insert and the update succeeded for this row.
					bValue=true;
				}
			} 
			// Advances the counter past CurrentID once, however many rows were saved.
			if (bValue==true)
			{
				UpDate_Prev();
			}
			// Judge_Prev reloads the counter and stores a fresh productionno for the next query,
			// even when nothing was saved. The re-query then shows the reduced plan quantities.
			Judge_Prev(txtPrev.Text.Trim());
			if (bValue==true)
			{ 
				ShowAll_Unauditing_Order();  
			}
		}
		//Page_Load
		private void Page_Load(object sender, System.EventArgs e)
		{ 
			// Runs before the login check and the branch dispatch, because several branches return
			// early and the handlers must exist for the checkbox event to fire.
			AttatchCheckBoxEvent();

			// Without a session user, the request is sent to the login page and the response ends.
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}  
			// First load only: selection is off, the prefix is found by the "Default" way, and the
			// twelve column widths match the twelve columns added in editorder_main_Init.
			if (!IsPostBack)
			{ 
				this.ViewState.Add("bAllowSelection",false); 
				this.ViewState.Add("Currentiy_UserID",Session["uid"].ToString().Trim());  
				this.ViewState.Add("GetPrev_Way","Default");
				Creat_Ordernumber();   
				DataGridPro1.szColumnsWidth="80,80,80,80,80,200,80,80,50,80,80,50"; 
			} 
			// The branches below run in a fixed order and each ends with return, so one request
			// handles one action. Client script posts back with flags such as db=true or bl=true
			// plus the field name (txtdb, txtbl). Each branch resets the form action to a URL with
			// the flag false, so the next postback does not repeat it.
			if(Request.QueryString["db"]=="true")
			{
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?bl=false\";");     
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?db=false\";");     
				OnDBClick(Request.QueryString["txtdb"]);
				return; 
			}
			if (Request.QueryString["bl"]=="true")
			{
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?bl=false\";"); 
				OnBlur(Request.QueryString["txtbl"]);
				return; 
			}
			// A dialog result in Session["mySelectedData"] is consumed here. ViewState["iDate"] (1
			// start, 2 end), set by the startdb/enddb branches, routes it to row HS of the grid.
			// Otherwise ViewState["Date"] (1 or 2), set by OnDBClick, routes it to txtDate1 or
			// txtDate2.
			if (Session["mySelectedData"]!=null)
			{ 
				if (this.ViewState["iDate"]!=null)
				{
					if ((int)this.ViewState["iDate"]==1)
					{ 
						this.ViewState.Remove("begin");
						// The chosen date is written into the start cell as an INPUT named
						// start{HS}, HTML-encoded. The session value is removed before Judge_Date
						// checks it against the row's posted end date.
						DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[9].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"start{1}\" onblur=\"startblur({2});\" ondblclick=\"startdbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(Session["mySelectedData"].ToString()),(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
						this.ViewState.Add("begin",Session["mySelectedData"].ToString()); 
						Session.Remove("mySelectedData");
						Judge_Date((string)this.ViewState["begin"]);
					}
					if ((int)this.ViewState["iDate"]==2)
					{
						this.ViewState.Remove("end");  
						DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[10].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"end{1}\" onblur=\"endblur({2});\" ondblclick=\"enddbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(Session["mySelectedData"].ToString()),(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
						this.ViewState.Add("end",Session["mySelectedData"].ToString()); 
						Session.Remove("mySelectedData");
						Judge_Date((string)this.ViewState["end"]);
					} 
					return;
				}
				else
				{
					// Both header dates must be filled before DBDate compares them; a single date
					// is just stored.
					if ((int)this.ViewState["Date"]==1 || (int)this.ViewState["Date"]==2)
					{
						if ((int)this.ViewState["Date"]==1)
						{
							txtDate1.Text=Session["mySelectedData"].ToString();
						}
						if ((int)this.ViewState["Date"]==2)
						{
							txtDate2.Text=Session["mySelectedData"].ToString();
						}
						if(txtDate1.Text.Trim()!="" && txtDate2.Text.Trim()!="")
						{
							DBDate();
						} 
					}
				}
				Session.Remove("mySelectedData");
				return;
			}
			// The prefix dialog leaves its choice in Session["strPrefixID"]. The "DblClick" way
			// validates it against the user's prefixes, and the grid numbers are rebuilt from the
			// new productionno.
			if (Session["strPrefixID"]!=null)
			{
				this.ViewState.Add("GetPrev_Way","DblClick");
				txtPrev.Text=Session["strPrefixID"].ToString().Trim();
				Session.Remove("strPrefixID");
				Creat_Ordernumber();
				BUCHONG_Date_AT_DataGridPro(); 
				return; 
			}
			// The sales order dialog leaves a string array whose first element is the order
			// number. ViewState["Sale"] says which bound receives it, and a choice that sorts
			// above the other bound is cleared with an alert. The comparison is on text, so "S9"
			// sorts after "S10".
			if (Session["ArrSale"]!=null)
			{
				if ((int)this.ViewState["Sale"]==1)
				{
					txtSale1.Text=((string [])Session["ArrSale"])[0];
				}
				if ((int)this.ViewState["Sale"]==2)
				{
					txtSale2.Text=((string [])Session["ArrSale"])[0];
				}
				if (txtSale1.Text.Trim()!="" && txtSale2.Text.Trim()!="" && string.Compare(txtSale1.Text.ToString().Trim(),txtSale2.Text.ToString().Trim())>0)
				{
					if ((int)this.ViewState["Sale"]==1)
					{
						txtSale1.Text="";
						JSUtil.Alert(this,"起始销售订单单号应小于结束销售订单单号！");
					}
					if ((int)this.ViewState["Sale"]==2)
					{
						txtSale2.Text="";
						JSUtil.Alert(this,"结束销售订单单号应大于起始销售订单单号！");
					}
				}
				Session.Remove("ArrSale");
				return;
			}
			// Double-click on a row's end date: the row index comes from RW, iDate 2 marks the end
			// cell, and the date dialog opens. Its result comes back through the mySelectedData
			// branch on a later request.
			if (Request.QueryString["enddb"]=="true")
			{
				this.ViewState.Add("iDate",2);
				this.ViewState.Add("HS",Convert.ToInt32(Request.QueryString["RW"]));
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?endbl=false\";");     
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?enddb=false\";");     

				JSUtil.OpenDialog(this,"SelectStockData_dialog.aspx" ,350,250,"editorder_main");  

				return; 
			}
			// Blur on a row's end date: the posted end{HS} text is checked by JudgeInput, which
			// also re-renders the row's two date cells.
			if (Request.QueryString["endbl"]=="true")
			{ 
				this.ViewState.Add("iDate",2);
				this.ViewState.Add("HS",Convert.ToInt32(Request.QueryString["RW"]));
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?endbl=false\";"); 
				JudgeInput(Request.Form[string.Format("end{0}",(int)this.ViewState["HS"])].ToString().Trim()); 
				return; 
			}   
			if (Request.QueryString["startdb"]=="true")
			{
				this.ViewState.Add("iDate",1);
				this.ViewState.Add("HS",Convert.ToInt32(Request.QueryString["RW"]));
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?startbl=false\";");     
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?startdb=false\";");     

				JSUtil.OpenDialog(this,"SelectStockData_dialog.aspx" ,350,250,"editorder_main");  

				return; 
			}
			if (Request.QueryString["startbl"]=="true")
			{ 
				this.ViewState.Add("iDate",1);
				this.ViewState.Add("HS",Convert.ToInt32(Request.QueryString["RW"]));
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?startbl=false\";"); 
				JudgeInput(Request.Form[string.Format("start{0}",(int)this.ViewState["HS"])].ToString().Trim()); 
				return; 
			} 

			// The department and warehouse pairs work like the date pairs. Double-click stores HS
			// and opens a chooser whose result comes back as Session["ArrDepartment"] or
			// Session["ArrStoreHouse"]. Blur validates the typed text in Judge_venderID or
			// Judge_StorehouseID.
			if (Request.QueryString["deptdb"]=="true")
			{
				this.ViewState.Add("HS",Convert.ToInt32(Request.QueryString["RW"]));
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?deptbl=false\";");     
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?deptdb=false\";");     
				
				JSUtil.OpenDialog(this,"choose_departmentID_dialog.aspx" ,450,350,"editorder_main");  

				return; 
			}
			if (Request.QueryString["deptbl"]=="true")
			{
				this.ViewState.Add("HS",Convert.ToInt32(Request.QueryString["RW"]));
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?deptbl=false\";"); 
				Judge_venderID(Request.Form[string.Format("dept{0}",(int)this.ViewState["HS"])].ToString().Trim()); 
				return; 
			}
			if (Request.QueryString["alclocdb"]=="true")
			{
				this.ViewState.Add("HS",Convert.ToInt32(Request.QueryString["RW"]));
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?alclocbl=false\";");     
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?alclocdb=false\";");     
				
				JSUtil.OpenDialog(this,"choose_storehouse_dialog.aspx" ,450,350,"editorder_main");  

				return; 
			}
			if (Request.QueryString["alclocbl"]=="true")
			{
				this.ViewState.Add("HS",Convert.ToInt32(Request.QueryString["RW"]));
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?alclocbl=false\";"); 
				Judge_StorehouseID(Request.Form[string.Format("alcloc{0}",(int)this.ViewState["HS"])].ToString().Trim()); 
				return; 
			} 
			// Quantity blur only re-renders the count{HS} input with the posted value, so the
			// typed number survives the postback; it is not validated here.
			if (Request.QueryString["countbl"]=="true")
			{
				this.ViewState.Add("HS",Convert.ToInt32(Request.QueryString["RW"]));
				JSUtil.ExecuteBlock(this,"window.document.editorder_main.action=\"editorder_main.aspx?countbl=false\";");     
				DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[8].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"count{1}\" onkeyup=\"count(this);\" onblur=\"countblur({2});\">",HttpUtility.HtmlEncode(Request.Form[string.Format("count{0}",(int)this.ViewState["HS"])].ToString().Trim()),(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
				return; 
			}
			// These branches rely on ViewState["HS"] still holding the row from the earlier deptdb
			// or alclocdb request. The cell shows "code.name", which Save_Order later cuts at '.'.
			if (Session["ArrDepartment"]!=null)
			{
				DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[6].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"dept{1}\" onblur=\"deptblur({2});\" ondblclick=\"deptdbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(((string[])Session["ArrDepartment"])[0]+"."+((string[])Session["ArrDepartment"])[1]),(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]); 
				Session.Remove("ArrDepartment");
				return; 
			} 
			if (Session["ArrStoreHouse"]!=null)
			{
				DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[7].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"alcloc{1}\" onblur=\"alclocblur({2});\" ondblclick=\"alclocdbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(((string[])Session["ArrStoreHouse"])[0]+"."+((string[])Session["ArrStoreHouse"])[1]),(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]); 
				Session.Remove("ArrStoreHouse");
				return; 
			} 

			// The Save event first loads the employee number, because Save_Order reads
			// ViewState["User_Number"]. Edit converts cells to inputs and unlocks the checkboxes.
			// Query requires the prefix and both upper bounds, then refreshes the number and
			// rebinds. Quit rebinds without that check.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Save":
						Session.Remove("Event");
						Getuser_number();
						Save_Order();
						break;
					case "Edit":
						Bound_theTextbox();
						Enabled_CheckBox();
						Session.Remove("Event");
						break;
					case "Query":
						Session.Remove("Event");
						if (txtSale2.Text.Trim()=="" || txtDate2.Text.Trim()=="" || txtPrev.Text.Trim()=="")//判断是否都输入的是要查询的信息(销售订单号) 
						{
							JSUtil.Alert(this,"请输入查询条件！");
							return;
						}
						Judge_Prev(txtPrev.Text.Trim());
						ShowAll_Unauditing_Order(); 
						break;
					case "Quit":
						Session.Remove("Event");
						Judge_Prev(txtPrev.Text.Trim());
						ShowAll_Unauditing_Order(); 
						break;
					default:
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
			// InitializeComponent must run before base.OnInit, because base.OnInit raises Init and
			// editorder_main_Init is attached to it inside InitializeComponent.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.editorder_main_Init);

		}
		#endregion
		//判断输入日期格式
		private bool JudgeInput(string strDate)
		{
			// Validates the typed date in row HS. An empty value also fails Parse, so blurring an
			// empty cell reports a format error. On failure the edited cell is emptied and the
			// other date cell keeps its posted value. iDate says which one was edited.
			try
			{
				System.DateTime.Parse(strDate);  
			}
			catch
			{
				JSUtil.Alert(this,"您输入的日期格式错误！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
				if((int)this.ViewState["iDate"]==1)
				{
					DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[9].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"\" name=\"start{0}\" onblur=\"startblur({1});\" ondblclick=\"startdbClick({2});\" title=\"双击选择。\">",(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
					DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[10].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"end{1}\" onblur=\"endblur({2});\" ondblclick=\"enddbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(Request.Form[string.Format("end{0}",(int)this.ViewState["HS"])].ToString().Trim()),(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
				}
				if((int)this.ViewState["iDate"]==2)
				{
					DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[9].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"start{1}\" onblur=\"startblur({2});\" ondblclick=\"startdbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(Request.Form[string.Format("start{0}",(int)this.ViewState["HS"])].ToString().Trim()),(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
					DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[10].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"\" name=\"end{0}\" onblur=\"endblur({1});\" ondblclick=\"enddbClick({2});\" title=\"双击选择。\">",(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
				}
				return false;
			}
			// Order is checked only when both dates are present. When start is later than end, the
			// cell just edited is emptied and the other keeps its value.
			if (Request.Form[string.Format("start{0}",(int)this.ViewState["HS"])].ToString().Trim()!="" && Request.Form[string.Format("end{0}",(int)this.ViewState["HS"])].ToString().Trim()!="")
			{
				System.DateTime begin=Convert.ToDateTime(Request.Form[string.Format("start{0}",(int)this.ViewState["HS"])].ToString().Trim()); 
				System.DateTime end=Convert.ToDateTime(Request.Form[string.Format("end{0}",(int)this.ViewState["HS"])].ToString().Trim()); 
				if (System.DateTime.Compare(begin,end)>0)
				{
					if ((int)this.ViewState["iDate"]==1)
					{
						JSUtil.Alert(this,"开始日期必须小于或等于结束日期！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
						DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[9].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"\" name=\"start{0}\" onblur=\"startblur({1});\" ondblclick=\"startdbClick({2});\" title=\"双击选择。\">",(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
						DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[10].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"end{1}\" onblur=\"endblur({2});\" ondblclick=\"enddbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(Request.Form[string.Format("end{0}",(int)this.ViewState["HS"])].ToString().Trim()),(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
						return false;
					} 
					if ((int)this.ViewState["iDate"]==2)
					{
						JSUtil.Alert(this,"结束日期必须大于或等于开始日期！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
						DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[9].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"start{1}\" onblur=\"startblur({2});\" ondblclick=\"startdbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(Request.Form[string.Format("start{0}",(int)this.ViewState["HS"])].ToString().Trim()),(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
						DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[10].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"\" name=\"end{0}\" onblur=\"endblur({1});\" ondblclick=\"endDatedbClick({2});\" title=\"双击选择。\">",(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
						return false;
					} 
				}
			}

			// When the checks pass, both cells are rebuilt from the posted text; otherwise they
			// would fall back to the text held in view state.
			DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[9].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"start{1}\" onblur=\"startblur({2});\" ondblclick=\"startdbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(Request.Form[string.Format("start{0}",(int)this.ViewState["HS"])].ToString().Trim()),(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
			DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[10].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"end{1}\" onblur=\"endblur({2});\" ondblclick=\"enddbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(Request.Form[string.Format("end{0}",(int)this.ViewState["HS"])].ToString().Trim()),(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
			return true;  
		}
		//判断日期先后
		private bool Judge_Date(string date)
		{
			// Checks a date chosen in the dialog against the row's other posted date. A start
			// after the end, or an end before the start, empties only the cell that received the
			// new date. Equal dates pass.
			if ((int)this.ViewState["iDate"]==1)
			{ 
				if (Request.Form[string.Format("end{0}",(int)this.ViewState["HS"])].ToString()!="")
				{
					if (System.DateTime.Parse(date)>System.DateTime.Parse(Request.Form[string.Format("end{0}",(int)this.ViewState["HS"])].ToString()))
					{
						JSUtil.Alert(this,"开始日期必须小于或等于结束日期！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
						DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[9].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"\" name=\"start{0}\" onblur=\"startblur({1});\" ondblclick=\"startdbClick({2});\" title=\"双击选择。\">",(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
						return false;
					}
				} 
			}
			if ((int)this.ViewState["iDate"]==2)
			{
				if (Request.Form[string.Format("start{0}",(int)this.ViewState["HS"])].ToString()!="")
				{
					if (System.DateTime.Parse(date)<System.DateTime.Parse(Request.Form[string.Format("start{0}",(int)this.ViewState["HS"])].ToString()))
					{
						JSUtil.Alert(this,"结束日期必须大于或等于开始日期！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
						DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[10].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"\" name=\"end{0}\" onblur=\"endblur({1});\" ondblclick=\"enddbClick({2});\" title=\"双击选择。\">",(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
						return false;
					}
				}
			}
			return true;
		}
		//绑定单元格和文本框
		private void Bound_theTextbox()
		{
			// Rewrites cells 6–10 of every row as INPUT html named dept{i}, alcloc{i}, count{i},
			// start{i} and end{i}; Save_Order and the blur branches read these names from
			// Request.Form. Department inputs always start empty, so calling this again (as the
			// radio change does) clears typed departments.
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{   
				DataGridPro1.theDataGrid.Items[i].Cells[6].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"\" name=\"dept{0}\" onblur=\"deptblur({1});\" ondblclick=\"deptdbClick({2});\" title=\"双击选择。\">",i,i,i);

				// Without manual entry the warehouse cell is blanked, and Save_Order then posts no
				// alcloc{i} for the row.
				if (RadioButtonList1.SelectedItem.Text=="自行输入")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[7].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"\" name=\"alcloc{0}\" onblur=\"alclocblur({1});\" ondblclick=\"alclocdbClick({2});\" title=\"双击选择。\">",i,i,i);
				} 
				else
				{
					DataGridPro1.theDataGrid.Items[i].Cells[7].Text="";
				} 

				// Cells already holding INPUT html are left alone, so a second call keeps
				// posted-back inputs instead of nesting them.
				if (DataGridPro1.theDataGrid.Items[i].Cells[8].Text.Trim().IndexOf("<INPUT")<0)
				{ 
					DataGridPro1.theDataGrid.Items[i].Cells[8].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: Window\" type=\"text\" value=\"{0}\" name=\"count{1}\" onkeyup=\"count(this);\" onblur=\"countblur({2});\">",DataGridPro1.theDataGrid.Items[i].Cells[8].Text.Trim(),i,i);
				} 

				if (DataGridPro1.theDataGrid.Items[i].Cells[9].Text.Trim().IndexOf("<INPUT")<0)
				{
					DataGridPro1.theDataGrid.Items[i].Cells[9].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"start{1}\" onblur=\"startblur({2});\" ondblclick=\"startdbClick({3});\" title=\"双击选择。\">",DataGridPro1.theDataGrid.Items[i].Cells[9].Text.Trim(),i,i,i);
				} 

				if (DataGridPro1.theDataGrid.Items[i].Cells[10].Text.Trim().IndexOf("<INPUT")<0)
				{
					DataGridPro1.theDataGrid.Items[i].Cells[10].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"end{1}\" onblur=\"endblur({2});\" ondblclick=\"enddbClick({3});\" title=\"双击选择。\">",DataGridPro1.theDataGrid.Items[i].Cells[10].Text.Trim(),i,i,i);
				} 
			} 
		} 
		//双击事件
		private void OnDBClick(string DBClick)
		{
			// Opens the matching chooser for the double-clicked header box. For dates and sales
			// orders it records 1 or 2 in view state, so the dialog result is routed to the right
			// box on the next request.
			if (DBClick=="txtDate1" ||DBClick=="txtDate2")
			{
				JSUtil.OpenDialog(this,"SelectStockData_dialog.aspx" ,300,220,"editorder_main");  
				if (DBClick=="txtDate1")
				{
					this.ViewState.Add("Date",1);
				}
				if (DBClick=="txtDate2")
				{
					this.ViewState.Add("Date",2);
				}
				return; 
			}
			if (DBClick=="txtPrev")
			{
				JSUtil.OpenDialog(this,"prefix_choose.aspx" ,500,400,"editorder_main");  
				return; 
			} 
			if (DBClick=="txtSale1" || DBClick=="txtSale2")
			{
				JSUtil.OpenDialog(this,"selectsaleno_dialog.aspx" ,500,400,"editorder_main"); 
				if (DBClick=="txtSale1")
				{
					this.ViewState.Add("Sale",1);
				}
				if (DBClick=="txtSale2")
				{
					this.ViewState.Add("Sale",2);
				} 
				return; 
			} 
			
		} 
		//失去焦点
		private void OnBlur(string Blur)
		{
			// && binds tighter than ||, so this is true when txtDate1 is non-empty and blurred, or
			// when txtDate2 is non-empty and blurred. Blurring an empty box does nothing.
			if (txtDate1.Text!="" && Blur=="txtDate1" || txtDate2.Text!="" && Blur=="txtDate2")
			{
				if (Blur=="txtDate1")
				{ 
					Judge_month_day_year(txtDate1.Text.Trim());
				}
				else
				{ 
					Judge_month_day_year(txtDate2.Text.Trim());
				}
				return; 
			}

			// A typed prefix is checked through the "InPut" way; then the numbers of any rows
			// already in the grid are rebuilt.
			if (Blur=="txtPrev")
			{
				this.ViewState.Add("GetPrev_Way","InPut");
				Creat_Ordernumber();
				BUCHONG_Date_AT_DataGridPro();
				return; 
			}

			if (txtSale1.Text.Trim()!="" && Blur=="txtSale1" ||txtSale2.Text.Trim()!="" && Blur=="txtSale2" )
			{
				if (Blur=="txtSale1")
				{ 
					Judge_Sale(txtSale1.Text.Trim());
				}
				else
				{ 
					Judge_Sale(txtSale2.Text.Trim());
				} 
				return; 
			}
		}
		//当双击开工日时要判断两个日期的顺序
		private void DBDate()
		{
			// Called after a dialog sets one header date while the other is filled. If start is
			// after end, the box named by ViewState["Date"] is cleared with an alert. Both texts
			// must convert to dates.
			System.DateTime begin=System.Convert.ToDateTime(txtDate1.Text.Trim()); 
			System.DateTime end=System.Convert.ToDateTime(txtDate2.Text.Trim()); 
			if (System.DateTime.Compare(begin,end)>0)
			{ 
				if ((int)this.ViewState["Date"]==1)
				{
					txtDate1.Text="";
					JSUtil.Alert(this,"起始开工日期应小于结束开工日期！");
				}
				if ((int)this.ViewState["Date"]==2)
				{
					txtDate2.Text="";
					JSUtil.Alert(this,"结束开工日期应大于起始开工日期！");
				}
			}
		}
		//判断日期格式
		private void Judge_month_day_year(string date)
		{
			// Checks a typed header date. Query-string txtbl names the box to clear on a bad
			// format or when the start date is after the end date.
			try
			{
				System.DateTime.Parse(date);  
			}
			catch
			{
				JSUtil.Alert(this,"您输入的日期格式错误！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
				if (Request.QueryString["txtbl"]=="txtDate1")
				{
					txtDate1.Text="";
				}
				if (Request.QueryString["txtbl"]=="txtDate2")
				{
					txtDate2.Text="";
				}
				return;
			}
			if (txtDate1.Text.Trim()!="" && txtDate2.Text.Trim()!="")
			{
				System.DateTime begin=System.Convert.ToDateTime(txtDate1.Text.Trim());
				System.DateTime end=System.Convert.ToDateTime(txtDate2.Text.Trim());

				if (System.DateTime.Compare(begin,end)>0)
				{ 
					if (Request.QueryString["txtbl"]=="txtDate1")
					{
						txtDate1.Text="";
						JSUtil.Alert(this,"起始完工日期应小于结束完工日期！");
					} 
					if (Request.QueryString["txtbl"]=="txtDate2")
					{
						txtDate2.Text="";
						JSUtil.Alert(this,"结束完工日期应大于起始完工日期！");
					}
				} 
			} 
		}
		//生成生产订单编号
		private void Creat_Ordernumber()
		{  
			// bValue stays true unless a usable prefix is found, and a true value ends in the "@
			// FULL @" marker. The "InPut" way with an empty box also clears it, so an empty prefix
			// does not trigger the marker. A missing GetPrev_Way leaves it true.
			bool bValue=true;
			SqlDataReader sqlDataReader;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open(); 
			if (this.ViewState["GetPrev_Way"]!=null)
			{  
				//默认前缀并存入ViewState["productionno"]里
				if((string)this.ViewState["GetPrev_Way"]=="Default")
				{ 
					cmd.CommandText="select  前缀  from  系统数据_单据用户  where  组别='MOM' and 用户帐号=@uid";
					cmd.Parameters.Add("@uid",Session["uid"].ToString());
					sqlDataReader=cmd.ExecuteReader();
					// Tries each of the user's 'MOM' prefixes in the order returned; the first one
					// whose counter still has room wins and fills txtPrev. Judge_Prev runs on
					// sqlConnection2 while this reader keeps sqlConnection1 busy.
					while(sqlDataReader.Read())
					{
						bool bJudge=Judge_Prev(sqlDataReader[0].ToString().Trim());
						if(bJudge)
						{
							txtPrev.Text=sqlDataReader[0].ToString().Trim(); 
							bValue=false;
							break; 
						}
					} 
					sqlDataReader.Close();
					sqlConnection1.Close();
				}  
				//InPut表示取自文本框
				else if((string)this.ViewState["GetPrev_Way"]=="InPut")
				{
					// The typed prefix must be registered to this user. An unknown prefix closes
					// the connection, clears the box, drops GetPrev_Way and returns before the
					// full-prefix alert.
					if (txtPrev.Text.Trim()=="")
					{
						bValue=false;
					}
					else
					{
						cmd.CommandText="select  前缀  from  系统数据_单据用户  where  组别='MOM' and  用户帐号=@uid and  前缀=@prefix";  
						cmd.Parameters.Add("@uid",Session["uid"].ToString());
						cmd.Parameters.Add("@prefix",txtPrev.Text.Trim());
						sqlDataReader=cmd.ExecuteReader();
						if (sqlDataReader.Read())
						{ 
							bool bJudge=false;
							// On a match, Judge_Prev also stores productionno and CurrentID for
							// the prefix.
							if ((string)sqlDataReader[0].ToString().Trim()==txtPrev.Text.Trim())
							{
								bJudge=Judge_Prev(txtPrev.Text.Trim());
							} 
							if (bJudge)
							{
								bValue=false; 
							} 
						}
						else
						{
							sqlDataReader.Close();
							sqlConnection1.Close();
							JSUtil.Alert(this,"您输入的预设前缀不存在！请您双击选择。");
							txtPrev.Text="";
							this.ViewState.Remove("GetPrev_Way");
							return;
						}
						sqlDataReader.Close();
						sqlConnection1.Close(); 
					}
				} 
				else if((string)this.ViewState["GetPrev_Way"]=="DblClick")
				{
					cmd.CommandText="select  前缀  from  系统数据_单据用户  where  组别='MOM' and  用户帐号=@uid and  前缀=@prefix";
					cmd.Parameters.Add("@uid",Session["uid"].ToString());
					cmd.Parameters.Add("@prefix",txtPrev.Text.Trim());
					sqlDataReader=cmd.ExecuteReader();
					if (sqlDataReader.Read())
					{ 
						bool bJudge=false;
						if ((string)sqlDataReader[0].ToString().Trim()==txtPrev.Text.Trim())
						{
							bJudge=Judge_Prev(txtPrev.Text.Trim());
						} 
						if (bJudge)
						{
							bValue=false; 
						} 
					}
					else
					{
						sqlDataReader.Close();
						sqlConnection1.Close();
						JSUtil.Alert(this,"您输入的预设前缀不存在！请您双击选择。");
						txtPrev.Text="";
						this.ViewState.Remove("GetPrev_Way");
						return;
					}
					sqlDataReader.Close();
					sqlConnection1.Close();  
				}
			}
				
			// Reached when no prefix produced a number. The text box shows the marker, and a later
			// Query with it finds no counter row.
			if (bValue)
			{
				txtPrev.Text="@ FULL @";
				JSUtil.Alert(this,"您可以使用的预设前缀生产定单编号全部已满！\n请速与系统管理员联系。");
			} 
			// Removing the way makes every caller set it again before the next call; an unset way
			// falls through to the marker.
			this.ViewState.Remove("GetPrev_Way");
		}
		//求出生产定单编号
		private bool Judge_Prev(string strPrev)
		{
			// Loads 当前编号 and 结束编号 for the prefix. The first production number is the current value
			// itself, padded like productionno, and it is kept as CurrentID for UpDate_Prev.
			// Example: "MO" with current 7 gives "MO0000007".
			int moDate=-1;
			int endDate=-1;
			string strCurrent_System=null; 

			SqlDataReader dr;  
			SqlCommand cmd=new SqlCommand(); 
			cmd.Connection=sqlConnection2;
			sqlConnection2.Open(); 
			cmd.CommandText="select  当前编号,结束编号  from  系统数据_单据编号  where  组别='MOM'and 前缀=@prefix and 级数='2'";  
			cmd.Parameters.Add("@prefix",strPrev);
			dr=cmd.ExecuteReader(); 
			// Without a counter row both values stay -1, and the check below rejects the prefix
			// because 0 > -1.
			if (dr.Read())
			{
				moDate=int.Parse(dr[0].ToString().Trim());
				endDate =int.Parse(dr[1].ToString().Trim());
			}
			dr.Close(); 
			// Full when current + 1 exceeds the end: current 19 with end 20 passes, current 20
			// with end 20 fails.
			if(moDate+1>endDate)
			{
				JSUtil.Alert(this,"依"+strPrev+"作为预设前缀的生产定单编号已满！\n请双击选择。");
				sqlConnection2.Close();
				return false;
			}
			strCurrent_System=moDate.ToString();
			sqlConnection2.Close();
			string std=null;
			for (int i=0;i<9-(strPrev.Length+strCurrent_System.ToString().Length);i++)
			{
				std+="0";
			}
			// Add replaces any earlier productionno, so the grid and later saves use this prefix's
			// number.
			this.ViewState.Add("productionno",strPrev+std+strCurrent_System.ToString().Trim());
			this.ViewState.Add("CurrentID",strCurrent_System);

			return true;
		}
		//更新编号
		private void UpDate_Prev()
		{
			// Writes CurrentID + 1 back as the prefix's current number, using the prefix currently
			// in txtPrev. It depends on Judge_Prev having stored CurrentID earlier in the request
			// chain.
			SqlCommand cmd=new SqlCommand(); 
			cmd.Connection=sqlConnection2;
			sqlConnection2.Open(); 
			cmd.CommandText="UPDATE 系统数据_单据编号 SET 当前编号='"+System.Convert.ToString(int.Parse(this.ViewState["CurrentID"].ToString())+1)+"'  WHERE  组别='MOM'and 前缀=@prefix and 级数='2'";	
			cmd.Parameters.Add("@prefix",txtPrev.Text.Trim());
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				JSUtil.Alert(this,"修改数据库出错，请重新再试！"+e.Message); 
				sqlConnection2.Close();
				return;
			} 
			sqlConnection2.Close();
		}
		//判断销售订单号是否存在
		private void Judge_Sale(string sale)
		{  
			SqlDataReader dr;  
			SqlCommand cmd=new SqlCommand();   
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();   
			// The order must have at least one open supply row (plan above zero, type 0 or 2) that
			// matches a sales order line. On a miss the blurred box is cleared and the method
			// returns.
			cmd.CommandText="SELECT 计划管理_供需主表.预测单号,计划管理_供需主表.预测行号 FROM 计划管理_供需主表,销售订单_订单子表 WHERE 修改计划量>'0' and (计划管理_供需主表.类型 in ('0','2')) and 计划管理_供需主表.预测单号=销售订单_订单子表.销售订单号 and 计划管理_供需主表.预测行号=销售订单_订单子表.行号 and  计划管理_供需主表.预测单号=@sale"; 
			cmd.Parameters.Add("@sale",sale);
			
			dr=cmd.ExecuteReader();
			if(!dr.Read())
			{
				JSUtil.Alert(this,"您输入的销售订单单号不存在！请双击选择。");
				if (Request.QueryString["txtbl"]=="txtSale1")
				{
					txtSale1.Text="";
				} 
				if (Request.QueryString["txtbl"]=="txtSale2")
				{
					txtSale2.Text="";
				}
				dr.Close();
				sqlConnection1.Close();
				return;  
			}
			// The box is rewritten with the order number exactly as the database returns it.
			if (Request.QueryString["txtbl"]=="txtSale1")
			{
				txtSale1.Text=dr[0].ToString();
			} 
			if (Request.QueryString["txtbl"]=="txtSale2")
			{
				txtSale2.Text=dr[0].ToString();
			}
			dr.Close();
			sqlConnection1.Close(); 
			// After the existence check, the two bounds are compared as text, and the box just
			// edited is cleared if the start sorts after the end.
			if (txtSale1.Text.Trim()!="" && txtSale2.Text.Trim()!="" && string.Compare(txtSale1.Text.ToString().Trim(),txtSale2.Text.ToString().Trim())>0)
			{
				if (Request.QueryString["txtbl"]=="txtSale1")
				{
					txtSale1.Text="";
					JSUtil.Alert(this,"起始销售订单单号应小于结束物料编号！");
				}
				if (Request.QueryString["txtbl"]=="txtSale2")
				{
					txtSale2.Text="";
					JSUtil.Alert(this,"结束销售订单单号应大于起始物料编号！");
				}
			} 
		}
		//判断仓库单号是否存在
		private void Judge_StorehouseID(string strhouseID)
		{  
			string str=strhouseID;    
			// Input may be a bare code or "code.name"; only the part before the first '.' is
			// looked up, so "02.Raw" searches for "02". A match rewrites the cell as the database
			// code and name, and a miss empties it with an alert.
			string[] cutoff=str.Split('.'); 
			SqlCommand cmd=new SqlCommand();    
			cmd.CommandText="SELECT 仓库编号,仓库名称  FROM 仓储库存_仓库编号 WHERE\t仓库编号=@id";  
			cmd.Parameters.Add("@id",cutoff[0].Trim());
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open(); 
			SqlDataReader dr=cmd.ExecuteReader();

			if(dr.Read())
			{
				DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[7].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"alcloc{1}\" onblur=\"alclocblur({2});\" ondblclick=\"alclocdbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(dr[0].ToString().Trim()+"."+dr[1].ToString().Trim()),(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]); 
			}
			else
			{
				DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[7].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"\" name=\"alcloc{0}\" onblur=\"alclocblur({1});\" ondblclick=\"alclocdbClick({2});\" title=\"双击选择。\">",(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
				JSUtil.Alert(this,"您输入的仓库编号不存在！请双击选择。"); 
			}
			dr.Close();
			sqlConnection1.Close(); 
		}
		//判断部门编号是否存在
		private void Judge_venderID(string vendorID)
		{  
			string str=vendorID;    
			// The same lookup as the warehouse check, against the department table. The result is
			// written to cell 6 as "code.name", or emptied with an alert.
			string[] cutoff=str.Split('.'); //取出点左边的编号  
			SqlCommand cmd=new SqlCommand();   //run SQL
			cmd.CommandText="SELECT 部门编号,部门名称  FROM 基础信息_部门编号 WHERE 部门编号=@id";  
			cmd.Parameters.Add("@id",cutoff[0].Trim());
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open(); 
			SqlDataReader dr=cmd.ExecuteReader();

			if(dr.Read())
			{
				DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[6].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"{0}\" name=\"dept{1}\" onblur=\"deptblur({2});\" ondblclick=\"deptdbClick({3});\" title=\"双击选择。\">",HttpUtility.HtmlEncode(dr[0].ToString().Trim()+"."+dr[1].ToString().Trim()),(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
			}
			else
			{
				DataGridPro1.theDataGrid.Items[(int)this.ViewState["HS"]].Cells[6].Text=string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: LightYellow\" type=\"text\" value=\"\" name=\"dept{0}\" onblur=\"deptblur({1});\" ondblclick=\"deptdbClick({2});\" title=\"双击选择。\">",(int)this.ViewState["HS"],(int)this.ViewState["HS"],(int)this.ViewState["HS"]);
				JSUtil.Alert(this,"您输入的部门编号不存在！请双击选择。");
			}
			dr.Close();
			sqlConnection1.Close();
		}
		private void editorder_main_Init(object sender, System.EventArgs e)
		{
			// Runs on every request. Dynamically added columns must exist before view state is
			// restored, or the grid cannot rebuild its rows and cells on postback.
			DataGridPro1.Top=110; //设置DataGridPro控件初显示的位置
			DataGridPro1.Height=0;//设置DataGridPro控件初显示的高度
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Bottom;//设置DataGridPro初显示所在浏览器的位置
			BoundColumn DataGridPro_BoundColumn;
			string [] aryfields=new string[]{"预测单号","预测行号","物料编号","物料名称","修改计划量","预开工日","预完工日"};

			// First load only: grid-related session keys are cleared and the grid fills the page.
			if (!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;  
			}  
			// Adds the seven data columns in the query's column order. Quantity, start date and
			// end date headers get the MustFillItem style.
			for(int i=0;i<7;i++)
			{
				DataGridPro_BoundColumn=new BoundColumn();  
				if (i==0)
				{ 
					DataGridPro_BoundColumn.HeaderText="销售订单号码";
					DataGridPro_BoundColumn.DataField=aryfields[i];
				}
				else if (i==1)
				{ 
					DataGridPro_BoundColumn.HeaderText="销售订单行号";
					DataGridPro_BoundColumn.DataField=aryfields[i];
				}
				else if (i==4)
				{ 
					DataGridPro_BoundColumn.HeaderText="数量";
					DataGridPro_BoundColumn.HeaderStyle.CssClass="MustFillItem";
					DataGridPro_BoundColumn.DataField=aryfields[i];
				}
				else
				{
					DataGridPro_BoundColumn.HeaderText=aryfields[i];
					DataGridPro_BoundColumn.DataField=aryfields[i];
					if (i==5 || i==6)
					{
						DataGridPro_BoundColumn.HeaderStyle.CssClass="MustFillItem"; 
					}
				}
				DataGridPro1.theDataGrid.Columns.Add(DataGridPro_BoundColumn);
			} 
			//加入生产订单号DataGridPro_BoundColumn
			BoundColumn DataGridPro_BoundColumn1=new BoundColumn();  
			DataGridPro_BoundColumn1.HeaderText="生产订单号码";
			// Inserting at 0 and 1 shifts the seven data columns to indexes 2–8.
			DataGridPro1.theDataGrid.Columns.AddAt(0,DataGridPro_BoundColumn1); 

			//加入生产订单行号DataGridPro_BoundColumn
			BoundColumn DataGridPro_BoundColumn2=new BoundColumn();  
			DataGridPro_BoundColumn2.HeaderText="生产订单行号";
			DataGridPro1.theDataGrid.Columns.AddAt(1,DataGridPro_BoundColumn2); 

			//加入制造部门DataGridPro_BoundColumn 
			BoundColumn DataGridPro_BoundColumn4=new BoundColumn();  
			DataGridPro_BoundColumn4.HeaderText="制造部门";
			// Inserting at 6 and 7 moves quantity, start and end to 8, 9 and 10. The checkbox
			// column then lands at 11, the layout every Cells[n] index in the page uses.
			DataGridPro1.theDataGrid.Columns.AddAt(6,DataGridPro_BoundColumn4); 

			//加入领料仓库DataGridPro_BoundColumn 
			BoundColumn DataGridPro_BoundColumn5=new BoundColumn();  
			DataGridPro_BoundColumn5.HeaderText="领料仓库";
			DataGridPro1.theDataGrid.Columns.AddAt(7,DataGridPro_BoundColumn5); 

			TemplateColumn templateColumn=new TemplateColumn();  
			templateColumn.HeaderText="规划否"; 
			templateColumn.ItemTemplate=new TemplateCheckBox();
			DataGridPro1.theDataGrid.Columns.AddAt(11,templateColumn); 
		} 
		//得到工号
		private void Getuser_number()
		{ 
			// Stores the employee number that matches the session user, which Save_Order uses as
			// creator and modifier.
			SqlCommand command=new SqlCommand(); 
			command.CommandText="SELECT 员工编号  FROM 基础信息_员工编号 WHERE 用户帐号=@uid"; 
			command.Parameters.Add("@uid",Session["uid"].ToString());
			command.Connection=sqlConnection1;
			sqlConnection1.Open(); 
			SqlDataReader reader=command.ExecuteReader(); 
			if(reader.Read())
			{ 
				this.ViewState.Add("User_Number",reader[0].ToString());
			}
			else
				this.ViewState.Add("User_Number","NULL");
			reader.Close();  
			sqlConnection1.Close();
 
		}
		//当改变预领料仓项目时修改DataGrid中的内容
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The grid is rebuilt only when it is already in edit mode, which an INPUT in row 0's
			// department cell shows; otherwise the change waits for the next Edit.
			if (DataGridPro1.theDataGrid.Items.Count>0)
			{
				if (DataGridPro1.theDataGrid.Items[0].Cells[6].Text.IndexOf("<INPUT")>=0)//用于判断是否转变过了
				{
					Bound_theTextbox();
				}
			}
		}

		/// <summary>
		/// Item template for column 11. Each row gets one CheckBox with the ID ckSet, which the
		/// page reaches as Controls[0] of the cell.
		/// </summary>
		class TemplateCheckBox:ITemplate
		{  
			public CheckBox ckSet;
			void ITemplate.InstantiateIn(Control container)
			{
				// The ckSet field keeps only the last instance created; the page always goes
				// through the cell's controls instead.
				ckSet =new CheckBox();
				ckSet.ID="ckSet";  
				ckSet.Text="规划";
				ckSet.ForeColor=System.Drawing.Color.Blue;  
				ckSet.Enabled=false;  
				// Starts disabled so nothing can be picked before Edit. AutoPostBack makes each
				// change post back to Check_Clicked for recoloring.
				ckSet.AutoPostBack=true;	
				container.Controls.Add(ckSet);
			} 
		}
	}
}
