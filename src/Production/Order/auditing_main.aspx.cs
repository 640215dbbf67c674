/*
 * Lists unapproved production order lines joined to their material records in a DataGridPro whose
 * columns are built in Init, and acts on toolbar events handed over through the session. Init adds
 * ten bound columns plus a checkbox template column at index 10, which the save, edit and approval
 * routines read by position. Saving flags the ticked lines, then copies and deletes the flagged
 * rows in three calls that stop at the first error message. The approval region walks a bill of
 * materials: NoMatrix reads child items, descends through phantom items found by Virtual, adds
 * demand into DT and dates each child with Calendar, which steps back over factory rest days.
 */
namespace brametra.Production.Order
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Collections;
	/// <summary>
	/// Code-behind for the main frame of the approval page: lists unapproved orders, lets the user
	/// tick rows, writes the approval flag back and moves the approved rows to 生产控制_已审订单.
	/// Toolbar actions reach it through Session["Event"], set by auditing_top before it submits
	/// this frame.
	/// </summary>
	public class auditing_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Each query method has its own connection from the same setting (listing and approval,
		/// NoMatrix, Virtual, Calendar), so a reader left open by one method does not block the
		/// connection a nested call opens.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private SqlConnection sqlConnection3 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private SqlConnection sqlConnection4 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		DataRow DR;
		/// <summary>
		/// DT collects child requirements across NoMatrix calls; its six columns must exist before
		/// NoMatrix writes rows by index.
		/// </summary>
		DataTable DT = new DataTable();
		/// <summary>
		/// ArrNode and ArrUseCount are parallel stacks: each phantom child met by NoMatrix is
		/// pushed with its usage quantity, and the product of all usages on the stack scales the
		/// demand of the real items written to DT.
		/// </summary>
		ArrayList ArrNode = new ArrayList();
		ArrayList ArrUseCount = new ArrayList();
		/// <summary>
		/// Colours the sender checkbox red when ticked and blue when cleared, the blue matching the
		/// colour TemplateCheckBox starts it with.
		/// </summary>
		private void Check_Clicked(object sender,System.EventArgs e)
		{
			CheckBox ck=(CheckBox)sender;
			DataGridItem item=(DataGridItem)ck.Parent.Parent;
			if(ck.Checked==true)
			{
				ck.ForeColor=Color.Red;
			}
			else
			{
				ck.ForeColor=Color.Blue;
			}
		}
		/// <summary>
		/// Page_Load calls this on every request before the event switch, because handlers added at
		/// runtime are not kept between requests.
		/// </summary>
		private void AttatchCheckBoxEvent()
		{
			//注册加载事件
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				CheckBox checkbox = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[10].Controls[0];
				checkbox.CheckedChanged += new System.EventHandler(this.Check_Clicked); 
			}
		}
		/// <summary>
		/// The caller closes the reader and its connection right after this returns, so the grid
		/// has to read all rows during DataBind.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}
		private void ShowAll_Unauditing_Order()
		{
			SqlCommand sqlCommand1 = new SqlCommand(); 
			// The selected column names match the DataField names set in Init. The inner join
			// drops order lines whose material has no record in 物料档案_基本档案, and only types M and C
			// are listed, sorted by order number then line number.
			sqlCommand1.CommandText="select 生产订单号,行号,生产控制_未审订单.物料编号,物料名称,开工日期,完工日期,领料仓库,销售订单号,销售订单行号,生产数量 from 生产控制_未审订单,物料档案_基本档案 where 物料档案_基本档案.物料编号=生产控制_未审订单.物料编号 and (类型 = 'M'  or 类型 = 'C' )  order by 生产订单号 ASC,行号 ASC";
			sqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dreader;
			dreader=sqlCommand1.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		/// <summary>
		/// Names the grid's source table 生产控制_已审订单 and stores it in Session["dtOutputSrc"], then
		/// writes a script that opens Output.aspx inside the common Frame.aspx as a modal dialog.
		/// </summary>
		private void Output()  
		{
			DataTable dt=DataGridPro1.GenSourceTable();
			dt.TableName="生产控制_已审订单";
			Session["dtOutputSrc"]=dt;
			string strJavaScript="<script language=javascript>";
			strJavaScript+= @"window.showModalDialog(""/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+@"&sSrc=Output.aspx"", ""dialogArguments"", ""dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no"");";
			strJavaScript+="</script>";
			Response.Write(strJavaScript);
		}

		/// <summary>
		/// Walks the selection from GetFirstSelectedItemIndex through GetNextSelectedItemIndex
		/// until it returns -1. With nothing selected it clears Session["DataGridSelection"] and
		/// resubmits the top frame instead.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string str;

			//获得第一个被选择的行的序号
			int itemIndex=DataGridPro1.GetFirstSelectedItemIndex();

			if(itemIndex==-1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].auditing_top");
				return;
			} 
			//第一行有条件
			str=((TableRow)(DataGridPro1.theDataGrid.Items[itemIndex])).Cells[0].Text+((TableRow)(DataGridPro1.theDataGrid.Items[itemIndex])).Cells[1].Text;

			//后续行无条件
			itemIndex=DataGridPro1.GetNextSelectedItemIndex();
			while(itemIndex != -1)
			{
				str+=","+((TableRow)(DataGridPro1.theDataGrid.Items[itemIndex])).Cells[0].Text+((TableRow)(DataGridPro1.theDataGrid.Items[itemIndex])).Cells[1].Text;

				//Get the index of the item in the datagrid control of the next selected item
				itemIndex=DataGridPro1.GetNextSelectedItemIndex();
			}
			string[] strArr=str.Split(new char[]{','});

		}

		/// <summary>
		/// Handlers are attached before the login check, and the grid is loaded on the first visit.
		/// On a postback the Event value set by the top frame picks an action and is then cleared,
		/// so a later postback does not repeat it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			AttatchCheckBoxEvent();
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}   	
			if (!IsPostBack)
			{
				ShowAll_Unauditing_Order();
			}
			if(Session["Event"]!=null)
			{			
				switch(Session["Event"].ToString())
				{
					case "Quit":
						// Reloading rebuilds the grid items, so the checkboxes come back disabled
						// and unticked.
						ShowAll_Unauditing_Order();
						Session["Event"] = null;
						break;
					case "Save":
						// Cleared before saving, so an exception in UpdateAuditing leaves no
						// pending Save for the next postback.
						Session["Event"] = null;
						UpdateAuditing();
						// Reloads after saving so the rows moved out of 生产控制_未审订单 drop from the
						// list.
						ShowAll_Unauditing_Order();
						break;
					case "Edit":
						ShowAll_Unauditing_Order();
						// Must follow the reload, because DataBind recreates the checkboxes in
						// their disabled state.
						Editing_Orders();
						Session["Event"]=null;
						break;
					case "Output":
						this.Output();
						Session["Event"]=null;
						break;
				}															  	 
			}
		}
		/// <summary>
		/// Builds one batch of update statements, one per ticked row, keyed on order and line
		/// number with single quotes doubled.
		/// </summary>
		private void UpdateAuditing()
		{
			CheckBox ck;
				string strSQL = "";
					for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
					{
						ck=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[10].Controls[0];
						if(ck.Checked==true)
						{
							strSQL += string.Format("update 生产控制_未审订单 set  共同状态 = 'Y' where  生产订单号 = '{0}' and 行号 = '{1}' ",
								DataGridPro1.theDataGrid.Items[i].Cells[0].Text.Replace("'","''"),
								DataGridPro1.theDataGrid.Items[i].Cells[1].Text.Replace("'","''"));
						}
					}
		
			// With nothing ticked there is no database call. Otherwise flag, copy and delete run
			// as three separate calls; an empty return string means success, and each later step
			// runs only after one, so the first error message is shown and the remaining steps are
			// skipped.
			if(strSQL!="")
			{
				DBZenberia dbh = new DBZenberia();
			
				string strRes = dbh.ExecuteModifyCommand(strSQL);
				// The approved lines move to 生产控制_已审订单, where release, the prints and the
				// queries read them (as 锁定订单审核 moves the locked ones).
				if(strRes=="")
					strRes = dbh.ExecuteModifyCommand("insert into 生产控制_已审订单 (生产订单号,行号,物料编号,类型,状态,生产数量,库存单位,生产部门,销售订单号,销售订单行号,预开工日,预完工日,预入仓库,领料仓库,审核单号,审核行号,原因码,单价,含税单价,税率,税额,金额合计,价税合计,货币名称) "
						+"select 生产订单号,行号,物料编号,类型,状态,生产数量,库存单位,生产部门,销售订单号,销售订单行号,开工日期,完工日期,预入仓库,领料仓库,审核单号,审核行号,原因码,单价,含税单价,税率,税额,金额合计,价税合计,货币名称 from 生产控制_未审订单 where 共同状态 = 'Y'");
				// Like the copy, the delete selects every row with 共同状态 = 'Y', not just the rows
				// ticked on this page. The copy stores 开工日期 and 完工日期 as 预开工日 and 预完工日.
				if(strRes=="")
					strRes = dbh.ExecuteModifyCommand("delete from 生产控制_未审订单 where 共同状态 = 'Y'");
				if(strRes!="")
				{
					JSUtil.Alert(this,"操作失败，失败原因："+strRes);
				}
			}
		}
		#region Web Form 设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent registers auditing_main_Init before base.OnInit raises Init, so
			// the grid columns exist before view state is loaded and before Page_Load runs.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.auditing_main_Init);

		}
		#endregion

		#region 审核订单
		/// <summary>
		/// For each ticked row, looks up the material in cell 2 in 产品结构_预配置表. A match goes to
		/// IsMatrix; otherwise NoMatrix explodes the structure using the quantity in cell 9 and the
		/// date in cell 4.
		/// </summary>
		private void Auditing_Orders()
		{		
					SqlCommand sqlCommand1 = new SqlCommand(); 
					sqlCommand1.Connection = sqlConnection1;
					sqlConnection1.Open();
					for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
					{
						CheckBox ck=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[10].Controls[0];
						if(ck.Checked==true)
						{
							sqlCommand1.CommandText = "Select 预配置号 from 产品结构_预配置表 where 预配置号=@stuffID";
							// The same command object is reused for every ticked row, so the
							// previous parameter has to go first.
							sqlCommand1.Parameters.Clear();
							sqlCommand1.Parameters.AddWithValue("@stuffID",DataGridPro1.theDataGrid.Items[i].Cells[2].Text.Trim());
							SqlDataReader drdr = sqlCommand1.ExecuteReader();
							if(drdr.Read())
							{
								//若该项有预配置号...
								IsMatrix(DataGridPro1.theDataGrid.Items[i].Cells[2].Text.Trim());
							}							
							else
							{
								NoMatrix(DataGridPro1.theDataGrid.Items[i].Cells[2].Text.Trim()
												,float.Parse(DataGridPro1.theDataGrid.Items[i].Cells[9].Text.Trim())
												,Convert.ToDateTime(DataGridPro1.theDataGrid.Items[i].Cells[4].Text.Trim()));
							}
							// Closed before the next row, because the command shares
							// sqlConnection1 and only one reader can be open on it.
							drdr.Close();
						}
					}	
			sqlConnection1.Close();

		}
		//在没有预配置码的情况下，构造datatable
		private void BuildDataTable()
		{			
			// NoMatrix writes DR[0] to DR[5] by position: child, per-unit quantity, loss factor,
			// usage, required quantity and start date. A second call throws, because the column
			// names would repeat.
			DT.Columns.Add(new System.Data.DataColumn("子项编号",typeof(string)));
			DT.Columns.Add(new System.Data.DataColumn("构成数量",typeof(float)));
			DT.Columns.Add(new System.Data.DataColumn("损耗系数",typeof(float)));
			DT.Columns.Add(new System.Data.DataColumn("使用数量",typeof(float)));
			DT.Columns.Add(new System.Data.DataColumn("应领数量",typeof(float)));
			DT.Columns.Add(new System.Data.DataColumn("开工日期",typeof(System.DateTime)));
		}
		//在有预配置码的情况下写入datatable
		private void IsMatrix(string stuffID)
		{
		
		}
		//在没有预配置码的情况下写入datatable
		private void NoMatrix(string stuffID,float count,DateTime dudate)
		{
			// Set true after every child row, so it ends true whenever the item has any child, and
			// the stacks then lose their top entry.
			bool bVirtual=false;
			SqlDataReader VirtualReader;
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection2;
			sqlConnection2.Open();
			sqlCommand1.CommandText="Select 子项编号,构成数量,损耗系数,使用数量 from 产品结构_结构文件 where 父项编号=@stuffID";
			sqlCommand1.Parameters.AddWithValue("@stuffID",stuffID);
			VirtualReader = sqlCommand1.ExecuteReader();
			while(VirtualReader.Read())
			{
				// A phantom child gets no row in DT. It is pushed with its usage, and the
				// recursive call at the end reaches its own children.
				if(Virtual(VirtualReader[0].ToString().Trim()))
				{
					ArrNode.Add(VirtualReader[0].ToString());
					ArrUseCount.Add(float.Parse(VirtualReader[3].ToString()));
					bVirtual=false;
				}
				else
				{
					bool bIsExist = false;
					int IndI = -1;
					//先看DataTble，是否已存在该纪录
					if(DT.Rows.Count>0)
					{
						// All rows are scanned, so the last match wins and IndI points at the
						// existing row for this child.
						for(int i=0;i<DT.Rows.Count;i++)
						{
							//如果存在
							if(DT.Rows[i][0].ToString().Trim() == VirtualReader[0].ToString().Trim())
							{
								bIsExist = true;
								IndI = i;
							}
						}
					}
					// UseCount is the product of all usages on the stack. With phantoms of usage 2
					// and 3 pending, a child of usage 4 gets 使用数量 24, and for a count of 10 it
					// gets 应领数量 240.
					float UseCount = 1;
					if(ArrUseCount.Count>0)
					{
						for(int indAUC=0;indAUC<ArrUseCount.Count;indAUC++)
						{
							UseCount *= float.Parse(ArrUseCount[indAUC].ToString());
						}
					}
					if(!bIsExist)
					{
						DR = DT.NewRow();
						DR[0]=VirtualReader[0].ToString().Trim();
						DR[1]=float.Parse(VirtualReader[1].ToString());
						DR[2]=float.Parse(VirtualReader[2].ToString());
						DR[3]=float.Parse(VirtualReader[3].ToString())*UseCount;
						DR[4]=count*float.Parse(VirtualReader[3].ToString())*UseCount;//生产数量*使用数量
						// Calendar works back from dudate by the child's lead time for the
						// production count.
						DR[5]=Calendar(VirtualReader[0].ToString().Trim(),count,dudate);
						DT.Rows.Add(DR);
					}
					else
					{
						// A repeated child adds the new demand to its total and stores usage as
						// total divided by count. An earlier 240 plus 10×5×1 = 50 gives 290 and a
						// usage of 29; the loss factor is reset to 0 and the date is recomputed
						// from the total.
						float iCount = count*float.Parse(VirtualReader[3].ToString())*UseCount+float.Parse(DT.Rows[IndI][4].ToString());
						DT.Rows[IndI][1] = float.Parse(VirtualReader[1].ToString());
						DT.Rows[IndI][2] = 0;
						DT.Rows[IndI][3] = iCount/count;
						DT.Rows[IndI][4] = iCount;//生产数量*使用数量
						DT.Rows[IndI][5] = Calendar(VirtualReader[0].ToString().Trim(),iCount,dudate);
					}
				}
				bVirtual = true;
			}
			VirtualReader.Close();
			sqlConnection2.Close();
			if(bVirtual)
			{
				ArrNode.RemoveAt(ArrNode.Count-1);
				ArrUseCount.RemoveAt(ArrUseCount.Count-1);
			}
			ArrNode.TrimToSize();
			if(ArrNode.Count>0)
			{
				// Recurses on the item now on top of the stack, passing the same count and date.
				NoMatrix(ArrNode[ArrNode.Count-1].ToString(),count,dudate);
			}
		}
		/// <summary>
		/// 伪BOM递归算法
		/// </summary>
		/// <param name="stuffID">父项编号</param>
		private bool Virtual(string stuffID)
		{
			//检查这个节点是否为伪BOM(需求运算F)
			SqlDataReader VirtualReader;
			// An item counts as phantom only when its 需求运算 trims to F; no record or any other
			// value gives false. Each branch closes the reader and connection, because the next
			// call opens sqlConnection3 again.
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection3;
			sqlConnection3.Open();
			sqlCommand1.CommandText="Select 需求运算 from 物料档案_控制档案 where 物料编号=@stuffID";
			sqlCommand1.Parameters.AddWithValue("@stuffID",stuffID);
			VirtualReader = sqlCommand1.ExecuteReader();
			if(VirtualReader.Read())
			{
				if(VirtualReader[0].ToString().Trim()=="F")
				{
					VirtualReader.Close();
					sqlConnection3.Close();
					return true;
				}
				else
				{
					VirtualReader.Close();
					sqlConnection3.Close();
					return false;
				}
			}
			else
			{
				VirtualReader.Close();
				sqlConnection3.Close();
				return false;
			}
		}		
	/// <summary>
	/// 在没有预配置码的情况下，计算开工日期
	/// </summary>
	/// <param name="dudate">完工日期</param>
		private DateTime Calendar(string stuffID,float count,DateTime dudate)
		{
			// iCount is the lead time in working days: count rounded to Int16, integer-divided by
			// 变动基数, times 变动提前期, plus MRP提前期. Count 250, base 100, variable 2 and fixed 3 give
			// 250/100 = 2, then 2×2+3 = 7. With no record it stays 0 and dudate comes back
			// unchanged.
			int iCount=0;
			SqlDataReader CalendarReader;
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection4;
			sqlConnection4.Open();
			sqlCommand1.CommandText="Select MRP提前期,变动提前期,变动基数 from 物料档案_控制档案 where 物料编号=@stuffID";
			sqlCommand1.Parameters.AddWithValue("@stuffID",stuffID);
			CalendarReader = sqlCommand1.ExecuteReader();
			if(CalendarReader.Read())
			{
				iCount = (Convert.ToInt16(count))/(int.Parse(CalendarReader[2].ToString().Trim()))*(int.Parse(CalendarReader[1].ToString().Trim()))+(int.Parse(CalendarReader[0].ToString().Trim()));
			}
			CalendarReader.Close();
			if(iCount!=0)
			{
				// Each pass checks the current date and then steps back a day. A day with 是否休息 = 1
				// is not counted, so 7 working days with one rest day between them move back 8
				// calendar days. A date missing from the factory calendar counts as a working day.
				for(int i=0;i<iCount;i++)
				{
					sqlCommand1.CommandText="Select 是否休息 from 基础信息_工厂日历 where 公历日期=@dudate";
					sqlCommand1.Parameters.Clear();
					sqlCommand1.Parameters.AddWithValue("@dudate",dudate);
					SqlDataReader CalendarReader1 = sqlCommand1.ExecuteReader();
					bool bRest = CalendarReader1.Read() && int.Parse(CalendarReader1[0].ToString().Trim())==1;
					CalendarReader1.Close();
					if(bRest)
					{
						i--;
					}
					TimeSpan DateDif = new TimeSpan(1,0,0,0);
					dudate=dudate-DateDif;
				}
			}
			sqlConnection4.Close();
			return dudate;
		}
		/// <summary>
		///	根据在产品结构_预配置表中查找是否存在订单中的物料编号，来判断是否存在预配置码 
		/// </summary>
			private bool Matrix(string stuffID)
			{
				return true;
			}
		#endregion
		/// <summary>
		/// Enables the cell-10 checkbox of each row so the user can tick lines for saving.
		/// </summary>
		private void Editing_Orders()
		{		
			CheckBox ck;
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				ck=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[10].Controls[0];
				ck.Enabled=true;
			}
		}	
		/// <summary>
		/// Stores the double-clicked row's order and line number as a two-element array in
		/// Session["DataGridSelectionRow"], then opens the detail dialog at 500 by 330.
		/// </summary>
		private void DblclickRowId(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex) 
		{
			//点击行时，传递当前行的生产订单及行号相关信息等
			string[] Str = new string[2];
			Str[0]=((TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[0].Text.Trim();
			Str[1]=((TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[1].Text.Trim();
			Session.Add("DataGridSelectionRow",Str);
			JSUtil.OpenDialog(this,"detailed_production_order_dialog.aspx",500,330,"auditing_main");	
		}

		private void auditing_main_Init(object sender, System.EventArgs e)
		{	
					// Columns are added on every request, postbacks included, because columns
					// added in code are not restored from view state. The session keys and grid
					// layout are reset only on the first visit.
					DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowId);
					//初始化DataGrid
					string[] strColumns = new string[] {"生产订单号","行号","物料编号","物料名称","开工日期","完工日期","领料仓库","销售订单号","销售订单行号","生产数量"};
					
					if(!IsPostBack)
					{
						Session.Remove("DataGridSelection");
						Session.Remove("AllFields");
						Session.Remove("ShowFields");
						Session.Remove("KeyField");
						Session.Remove("OrderField");
						Session.Remove("NoOrderFields");
						DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
						DataGridPro1.szColumnsWidth = "75,40,70,200,70,70,65,75,80,65";
						DataGridPro1.bAllowMultiSelection = false;
					}
			int iCol=0;
			for(;iCol<strColumns.Length;iCol++)
			{
				BoundColumn myColumn = new BoundColumn();
				myColumn.HeaderText = strColumns[iCol];
				myColumn.DataField = strColumns[iCol];
				DataGridPro1.theDataGrid.Columns.Add(myColumn);
			}
			TemplateColumn templateColumn = new TemplateColumn();
			templateColumn.HeaderText = "审核否";
			templateColumn.ItemTemplate=new TemplateCheckBox();
			// iCol ends at 10 after the loop, which is the Cells[10] index every checkbox lookup
			// uses.
			DataGridPro1.theDataGrid.Columns.AddAt(iCol,templateColumn);
		}

		/// <summary>
		/// Each grid row gets a new disabled blue checkbox with ID ckSet; the ckSet field holds the
		/// last one created.
		/// </summary>
		private class TemplateCheckBox:ITemplate
		{
			public CheckBox ckSet;
			public void InstantiateIn(System.Web.UI.Control container)
			{
				//为一行生成一个CheckBox对象
				ckSet=new CheckBox(); 
				ckSet.ID="ckSet";
				ckSet.Text="审核";
				ckSet.ForeColor=Color.Blue;
				ckSet.Enabled=false;
				//把生成的复选框对象加到容器中去
				container.Controls.Add(ckSet);
			}
		}
	}
}
