/*
 * Shows, edits, adds and deletes rows of 计划管理_MRP预测 in a DataGridPro grid, filtered by a month, a
 * material and a product configuration. Each Page_Load reads a one-shot action from
 * Session["mrp_forecast_Action"], runs the matching save, delete or bind step, and attaches the
 * ItemDataBound handler that sets how the next DataBind renders rows: as plain cells, as editable
 * inputs or as a blank add row. Posted values come back through form fields named INPUTDATAn or
 * ADDDATAn, where n is the cell index. Selected forecast ids pass through ViewState and Session to
 * the delete and edit steps.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;

namespace brametra.PlanManage.MrpManage
{
	public class forecastplan_right : System.Web.UI.Page
	{
		/// <summary>
		/// All four commands and the adapter share theSqlConnection; PrepareSqlOperation wires them
		/// on every request.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand  =	new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand  =	new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand  =	new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand  =	new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection  =	new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter =	new System.Data.SqlClient.SqlDataAdapter();
		/// <summary>
		/// Filled by ForecastTable under the table name 计划管理_MRP预测 and bound by BindDataList.
		/// </summary>
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();                                
		/// <summary>
		/// Set by PublicBind from the comma-separated SetMonth value: [0] is the month, [1] the
		/// material id and [2..] the configuration items.
		/// </summary>
		private string[] strCondition = null;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Must run before any branch below, since each save, delete and bind step uses the
			// connection and commands it sets up.
			PrepareSqlOperation();
		
			//注册datagrid事件
			this.DataGridPro1.functionSelectedIndexChangedEventHandler				+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler					(this.DataGridPro1_OnSelectionChanged);

			// The action is written to Session by other code; each branch removes it so that a
			// refresh does not repeat the action, except "Over".
			if(Session["mrp_forecast_Action"]!=null)
			{
				switch (Session["mrp_forecast_Action"].ToString())
				{
					case "StartEditRight":
					{
						// The edit handler has to be attached before PublicBind, because
						// ItemDataBound handlers only run during DataBind.
						Session.Remove("mrp_forecast_Action");
						//绑定指定的方法
						DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_Edit_ItemDataBound);
						
						this.PublicBind();
						DataGridPro1.bAllowSelection			 = false;
						DataGridPro1.bAllowMultiSelection		 = false;

						break;
					}
					case "ConfirmEdit":
					{
						Session.Remove("mrp_forecast_Action");
						//保存数据
						this.SaveEditData();
						
						// After saving, the grid is rebound with the display handler, so status
						// codes show as labels again.
						DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
						this.PublicBind();
						DataGridPro1.bAllowSelection			 = true;
						DataGridPro1.bAllowMultiSelection		 = true;		
                
						break;
					}
					// No DataBind happens in this branch, so the attached handler only has an
					// effect if the !IsPostBack block below binds the grid.
					case "CancelEdit":
					{
						Session.Remove("mrp_forecast_Action");
						//不修改数据
						//绑定指定的方法
						DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
						DataGridPro1.bAllowSelection			 = true;
						DataGridPro1.bAllowMultiSelection		 = true;		
                
						break;
					}
					case "DeleteSelect":
					{
				
						Session.Remove("mrp_forecast_Action");
						this.DeleteSelete();
						
						DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
						this.PublicBind();

						break;
					}
					case "StartAddRight":
					{
						Session.Remove("mrp_forecast_Action");
						//增加数据
						DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_Add_ItemDataBound);
						// Builds a one-row table instead of querying, so the add handler renders
						// inputs on that single blank row.
						this.AddRowToBind();
						DataGridPro1.bAllowSelection			 = false;
						DataGridPro1.bAllowMultiSelection		 = false;
		                		
						break;
					}
					case "ConfirmAdd":
					{
						// Nothing is rebound here, so the grid keeps what it had before the save.
						Session.Remove("mrp_forecast_Action");

						//保存数据
						this.SaveAddData();

						break;
					}
					// "Over" is not removed from Session, so selection is switched back on at
					// every load until another action replaces it.
					case "Over":   
					{ 
						DataGridPro1.bAllowSelection			 = true;
						DataGridPro1.bAllowMultiSelection		 = true;
                
						break;
					}
				}
			}
			
			// On first load the grid shows the plain, selectable view, even if an action branch
			// above has already bound it.
			if (!IsPostBack)
			{
				DataGridPro1.bAllowSelection			 = true;
				DataGridPro1.bAllowMultiSelection		 = true;
				
				//绑定指定的方法
				DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);

				this.PublicBind();
			}
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit, which raises Init; otherwise
		/// forecastplan_right_Init would be attached too late and the columns would not be added.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.forecastplan_right_Init);

		}
		#endregion

		private void AddRowToBind()
		{
			// Without the add details in Session, the grid is not bound at all in this branch.
			if(Session["mrp_forecast_AddDetails"] == null) return;
			//在viewstate中保存预测的物料代码和配制

			this.ViewState.Add("mrp_forecast_AddDetails",Session["mrp_forecast_AddDetails"]);

			string[] strControlValue	= new string[2];
			DataTable dtNew				= new DataTable();

			// Element 0 is the material id and element 1 is the configuration. ViewState keeps the
			// array, so SaveAddData can read the material id on the later postback.
			strControlValue[0]			= ((string[])Session["mrp_forecast_AddDetails"])[0];
			strControlValue[1]			= ((string[])Session["mrp_forecast_AddDetails"])[1];
			
			// Removed so that the add details are used only once; ViewState holds the copy from
			// now on.
			Session.Remove("mrp_forecast_AddDetails");
						
			dtNew.Columns.Add("预测编号",System.Type.GetType("System.String"));
			dtNew.Columns.Add("物料编号",System.Type.GetType("System.String"));
			dtNew.Columns.Add("产品配制",System.Type.GetType("System.String"));
			dtNew.Columns.Add("需求数量",System.Type.GetType("System.String"));
			dtNew.Columns.Add("需求日期",System.Type.GetType("System.String"));
			dtNew.Columns.Add("制单人",System.Type.GetType("System.String"));
			dtNew.Columns.Add("状态",System.Type.GetType("System.String"));
			dtNew.Columns.Add("订单价值",System.Type.GetType("System.String"));
			dtNew.Columns.Add("备注",System.Type.GetType("System.String"));

			DataRow dr;
			dr = dtNew.NewRow();

			dr["物料编号"]				 = strControlValue[0];
			dr["产品配制"]				 = strControlValue[1];

			dtNew.Rows.Add(dr);
			DataGridPro1.DataSource		 = dtNew;
			DataGridPro1.DataBind();
			
		}
		/// <summary>
		/// Reads the connection string from the app setting BrametraSqlConnectionString and points
		/// every command and the adapter at the one connection.
		/// </summary>
		private void PrepareSqlOperation()
		{
			this.theSqlConnection.ConnectionString	= System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			this.theDataSet.CaseSensitive					= true;
		
			// 设置参数
			this.theSqlSelectCommand.Connection				= this.theSqlConnection;
			this.theSqlInsertCommand.Connection				= this.theSqlConnection;
			this.theSqlDeleteCommand.Connection				= this.theSqlConnection;
			this.theSqlUpdateCommand.Connection				= this.theSqlConnection;
			// 设置数据集命令
			this.theSqlDataAdapter.SelectCommand			= this.theSqlSelectCommand;
			this.theSqlDataAdapter.InsertCommand			= this.theSqlInsertCommand;
			this.theSqlDataAdapter.DeleteCommand			= this.theSqlDeleteCommand;
			this.theSqlDataAdapter.UpdateCommand			= this.theSqlUpdateCommand;
		}

		/// <summary>
		/// 添加参数,空值保存为NULL
		/// </summary>
		private void AddParameter(System.Data.SqlClient.SqlCommand theCommand, string strName, string strValue)
		{
			// Both null and empty strings become DBNull.Value, so a blank form field is stored as
			// NULL rather than "".
			if (strValue == null || strValue == "")
			{
				theCommand.Parameters.Add(new SqlParameter(strName, DBNull.Value));
			}
			else
			{
				theCommand.Parameters.Add(new SqlParameter(strName, strValue));
			}
		}

		/// <summary>
		/// 将单元格文本编码为HTML属性值
		/// </summary>
		private static string AttributeValue(string strText)
		{
			// Bound cell text may already be HTML-encoded. Decoding first stops "&amp;" from
			// turning into "&amp;amp;" inside the value attribute.
			return HttpUtility.HtmlAttributeEncode(HttpUtility.HtmlDecode(strText));
		}

		/// <summary>
		/// 保存编辑过的数据
		/// </summary>
		private void SaveEditData() 
		{
			// With no rows rendered there are no cells to count, so nothing can be read from the
			// form.
			if (DataGridPro1.theDataGrid.Items.Count<=0)
			{
				JSUtil.Alert(this, "没有保存任何数据" );
				return;
			}

			// One slot per cell of the first grid row; the slot index matches the n in INPUTDATAn
			// that DataGridPro1_Edit_ItemDataBound wrote.
			int iControlNum = ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[0]).Cells.Count;
			string[] strControlValue	= new string[iControlNum];
			for (int i=0; i< iControlNum;i++)
			{
				// A cell that got no input, such as a row skipped for status 3, leaves its slot
				// null, and AddParameter then binds NULL.
				if (Request.Form[string.Format("INPUTDATA{0}",i.ToString())] != null)
				{
					strControlValue[i]=this.Request.Form[string.Format("INPUTDATA{0}",i.ToString())].ToString().Trim();
				}
				else
				{
					strControlValue[i]=null;
				}
			}

			theSqlConnection.Open();

			string strCommand	=" UPDATE 计划管理_MRP预测 SET 需求数量=@Quantity, 需求日期=@DemandDate, 制单人=@Creator, 制单日期=@CreateDate, 状态=@Status, 订单价值=@OrderValue, 备注=@Remark WHERE 预测编号 = @ForecastId";  
			
			this.theSqlUpdateCommand.Parameters.Clear();
			// Slot order follows the bound columns: 0 预测编号, 1 产品配制, 2 需求数量, 3 需求日期, 4 制单人, 5 状态, 6
			// 订单价值, 7 备注. Slot 1 is read-only and is not written back.
			AddParameter(this.theSqlUpdateCommand, "@Quantity",   strControlValue[2]);
			AddParameter(this.theSqlUpdateCommand, "@DemandDate", strControlValue[3]);
			AddParameter(this.theSqlUpdateCommand, "@Creator",    strControlValue[4]);
			// 制单日期 is always reset to today's date, sent as a short date string in the server's
			// culture.
			AddParameter(this.theSqlUpdateCommand, "@CreateDate", System.DateTime.Today.ToShortDateString());
			AddParameter(this.theSqlUpdateCommand, "@Status",     strControlValue[5]);
			AddParameter(this.theSqlUpdateCommand, "@OrderValue", strControlValue[6]);
			AddParameter(this.theSqlUpdateCommand, "@Remark",     strControlValue[7]);
			AddParameter(this.theSqlUpdateCommand, "@ForecastId", strControlValue[0]);

			this.theSqlUpdateCommand.CommandText	=strCommand;

			try
			{
				 this.theSqlUpdateCommand.ExecuteNonQuery();
			}
			catch(Exception er)
			{
				// On failure the connection is closed and the action is set to "Over", so the next
				// load re-enables selection.
				theSqlConnection.Close();

				 //编辑返回默认值
				 Session.Add("mrp_forecast_Action","Over");
				 JSUtil.Alert(this,"保存数据不成功,可能是输入的值不符\n"+er.ToString());
				 return;
			}
						 
			theSqlConnection.Close();
		}

		/// <summary>
		/// 保存新增的物料数据
		/// </summary>
		private void SaveAddData() 
		{
			// Reads the ADDDATAn fields rendered by DataGridPro1_Add_ItemDataBound, using the same
			// slot order as SaveEditData.
			if (DataGridPro1.theDataGrid.Items.Count<=0)
			{
				JSUtil.Alert(this, "没有保存任何数据" );
				return;
			}

			int iControlNum = ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[0]).Cells.Count;
			string[] strControlValue	= new string[iControlNum];
			for (int i=0; i< iControlNum;i++)
			{
				if (Request.Form[string.Format("ADDDATA{0}",i.ToString())] != null)
				{
					strControlValue[i]=this.Request.Form[string.Format("ADDDATA{0}",i.ToString())].ToString().Trim();
				}
				else
				{
					strControlValue[i]=null;
				}
			}

			theSqlConnection.Open();

			string strCommand	="INSERT INTO 计划管理_MRP预测 (预测编号, 物料编号, 产品配制, 需求数量, 需求日期, 制单人, 状态, 订单价值, 备注,制单日期) VALUES (@ForecastId,@MaterialId,@Config,@Quantity,@DemandDate,@Creator,@Status,@OrderValue,@Remark,@CreateDate)";  
			
			// The INSERT text is run on theSqlUpdateCommand, whose parameters are cleared first so
			// that leftovers from an earlier call do not remain.
			this.theSqlUpdateCommand.Parameters.Clear();
			AddParameter(this.theSqlUpdateCommand, "@ForecastId", strControlValue[0]);
			// The material id comes from ViewState, saved by AddRowToBind, not from the form; this
			// throws if that ViewState entry is missing.
			AddParameter(this.theSqlUpdateCommand, "@MaterialId", ((string[])this.ViewState["mrp_forecast_AddDetails"])[0]);
			AddParameter(this.theSqlUpdateCommand, "@Config",     strControlValue[1]);
			AddParameter(this.theSqlUpdateCommand, "@Quantity",   strControlValue[2]);
			AddParameter(this.theSqlUpdateCommand, "@DemandDate", strControlValue[3]);
			AddParameter(this.theSqlUpdateCommand, "@Creator",    strControlValue[4]);
			AddParameter(this.theSqlUpdateCommand, "@Status",     strControlValue[5]);
			AddParameter(this.theSqlUpdateCommand, "@OrderValue", strControlValue[6]);
			AddParameter(this.theSqlUpdateCommand, "@Remark",     strControlValue[7]);
			AddParameter(this.theSqlUpdateCommand, "@CreateDate", System.DateTime.Today.ToShortDateString());

			this.theSqlUpdateCommand.CommandText	=strCommand;

			try
			{
				 this.theSqlUpdateCommand.ExecuteNonQuery();
			}
			catch(Exception er)
			{
				theSqlConnection.Close();

				 //编辑返回默认值
				 Session.Add("mrp_forecast_Action","Over");
				 JSUtil.Alert(this,"保存数据不成功,可能是输入的值不符,或者输入的编号已经存在,请重新输入\n"+er.ToString());
				 return;
			}
						 
			theSqlConnection.Close();
		}

		/// <summary>
		/// 绑定数据
		/// </summary>
		private void PublicBind()
		{
			// Binds only when the request carries SetMonth; without it the grid keeps whatever it
			// already shows.
			if (Request["SetMonth"] != null)
			{
				this.ViewState.Add("SetMonth",Request["SetMonth"].ToString());
				// For example, "5,M01,A,B" gives month 5, material M01 and the configuration items
				// A and B.
				strCondition =	this.ViewState["SetMonth"].ToString().Split(',');									//根据条件绑定日期

				ForecastTable();
				BindDataList();
			}
		}

		/// <summary>
		/// Cell 5 is the 状态 column; the codes 1, 2 and 3 are replaced by their labels, and any
		/// other text, including the header, is left as is.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			switch (((System.Web.UI.WebControls.TableRow)e.Item).Cells[5].Text.Trim())
			{
				case "1":   
				{ 
					((System.Web.UI.WebControls.TableRow)e.Item).Cells[5].Text = "未确定";   
					break;
				}
				
				case "2":   
				{ 
					((System.Web.UI.WebControls.TableRow)e.Item).Cells[5].Text = "确定";   
					break;
				}
				case "3":   
				{ 
					((System.Web.UI.WebControls.TableRow)e.Item).Cells[5].Text = "下达";   
					break;
				}
			}
		}
		/// <summary>
		/// Adds an input named ADDDATAn to each cell of every non-header row. Cell 3 is prefilled
		/// with today's date, and cell 5 becomes a select whose option values 1 to 3 match the
		/// status codes.
		/// </summary>
		private void DataGridPro1_Add_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemType != ListItemType.Header && !((System.Web.UI.WebControls.TableRow)e.Item).Cells[0].Text.StartsWith("<INPUT"))
			{
				((System.Web.UI.WebControls.TableRow)e.Item).Cells[0].Controls.Add(new LiteralControl( string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value=\"{0}\" type='text' name='ADDDATA{1}'>",AttributeValue(((System.Web.UI.WebControls.TableRow)e.Item).Cells[0].Text),"0")));
				((System.Web.UI.WebControls.TableRow)e.Item).Cells[1].Controls.Add(new LiteralControl( string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value=\"{0}\" type='text' name='ADDDATA{1}'>",AttributeValue(((System.Web.UI.WebControls.TableRow)e.Item).Cells[1].Text),"1")));
				((System.Web.UI.WebControls.TableRow)e.Item).Cells[2].Controls.Add(new LiteralControl( string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value=\"{0}\" type='text' name='ADDDATA{1}'>",AttributeValue(((System.Web.UI.WebControls.TableRow)e.Item).Cells[2].Text),"2")));
				((System.Web.UI.WebControls.TableRow)e.Item).Cells[3].Controls.Add(new LiteralControl( string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value=\"{0}\" type='text' name='ADDDATA{1}'>",HttpUtility.HtmlAttributeEncode(System.DateTime.Today.ToShortDateString()),"3")));
				((System.Web.UI.WebControls.TableRow)e.Item).Cells[4].Controls.Add(new LiteralControl( string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value=\"{0}\" type='text' name='ADDDATA{1}'>",AttributeValue(((System.Web.UI.WebControls.TableRow)e.Item).Cells[4].Text),"4")));
				((System.Web.UI.WebControls.TableRow)e.Item).Cells[5].Controls.Add(new LiteralControl( String.Format("<SELECT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' NAME='ADDDATA{0}'>"+
					"<br />"+
					"<OPTION selected value='1' id='Choose0'><br />"+
					"未确定<br />"+
					"</OPTION>"+
					"<br />"+
					"<OPTION value='2' id='Choose1'><br />"+
					"确定<br />"+
					"</OPTION>"+
					"<br />"+
					"<OPTION value='3' id='Choose2'><br />"+
					"下达<br />"+
					"</OPTION>"  +
					"<br />"+
					"</SELECT>",
					"5")));
				((System.Web.UI.WebControls.TableRow)e.Item).Cells[6].Controls.Add(new LiteralControl( string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value=\"{0}\" type='text' name='ADDDATA{1}'>",AttributeValue(((System.Web.UI.WebControls.TableRow)e.Item).Cells[6].Text),"6")));
				((System.Web.UI.WebControls.TableRow)e.Item).Cells[7].Controls.Add(new LiteralControl( string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value=\"{0}\" type='text' name='ADDDATA{1}'>",AttributeValue(((System.Web.UI.WebControls.TableRow)e.Item).Cells[7].Text),"7")));
				
			}
		}
		/// <summary>
		/// Turns only the row whose ItemIndex equals ViewState["forecastFirstIndex"] into inputs
		/// named INPUTDATAn; every other row stays as plain text.
		/// </summary>
		private void DataGridPro1_Edit_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if (e.Item.ItemType != ListItemType.Header && !((System.Web.UI.WebControls.TableRow)e.Item).Cells[0].Text.StartsWith("<INPUT"))
			{
				if(this.ViewState["forecastFirstIndex"] !=null)
				{
					int iItemIndex = e.Item.ItemIndex;

					// The if has no braces, so the for loop below is its whole body. Only the
					// first selected row becomes editable, even when several are selected.
					if (iItemIndex.Equals(int.Parse(this.ViewState["forecastFirstIndex"].ToString())))

						for (int i=0;i< ((System.Web.UI.WebControls.TableRow)e.Item).Cells.Count;i++)
					{
						// Cell 5 still holds the raw code here, because the display handler is not
						// attached in the edit branch; a row with code 3 gets no inputs at all.
						if(!((System.Web.UI.WebControls.TableRow)e.Item).Cells[5].Text.Equals("3"))
					   {
						switch(i)
						{
							// Cells 0 and 1 are read-only, so the id and configuration are posted
							// back but cannot be changed.
							case 0:
								((System.Web.UI.WebControls.TableRow)e.Item).Cells[0].Controls.Add(new LiteralControl( string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value=\"{0}\" type='text' name='INPUTDATA{1}' readOnly >",AttributeValue(((System.Web.UI.WebControls.TableRow)e.Item).Cells[i].Text),"0")));

								break;
							case 1:
								((System.Web.UI.WebControls.TableRow)e.Item).Cells[1].Controls.Add(new LiteralControl( string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value=\"{0}\" type='text' name='INPUTDATA{1}' readOnly >",AttributeValue(((System.Web.UI.WebControls.TableRow)e.Item).Cells[i].Text),"1")));

								break;
							default:
                                ((System.Web.UI.WebControls.TableRow)e.Item).Cells[i].Controls.Add(new LiteralControl( string.Format("<INPUT style='Z-INDEX: 101; WIDTH: 100%; POSITION: static;' value=\"{0}\" type='text' name='INPUTDATA{1}'>",AttributeValue(((System.Web.UI.WebControls.TableRow)e.Item).Cells[i].Text),i.ToString())));

								break;
						}
					   }

					}				
				}
			}
			
		}

		/// <summary>
		/// Collects column 0 (预测编号) of every selected row, in the order the grid returns them, then
		/// resubmits the forecastplan_top frame.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,
			bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");

				// With nothing selected, the stored selection is cleared before the top frame is
				// refreshed.
				JSUtil.SubmitForm(this,"top.frames[\"frame_top\"].forecastplan_top");
				return ;
			}
			string[] strsSelected		= new string[DataGridPro1.SelectedItemCount];
			int firstSelected,nextSelected;
			int cn						=0;
			firstSelected				= DataGridPro1.GetFirstSelectedItemIndex();
			// Saved so that DataGridPro1_Edit_ItemDataBound knows which row to open for editing.
			this.ViewState.Add("forecastFirstIndex",firstSelected);

			strsSelected[0]				= DataGridPro1.GetCellValue(((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[firstSelected]).Cells[cn]);
			// GetNextSelectedItemIndex is called once per remaining slot after
			// GetFirstSelectedItemIndex. For 3 selections it is called twice.
			for(int i=1;i<=strsSelected.GetUpperBound(0); i++)
			{
				nextSelected			= DataGridPro1.GetNextSelectedItemIndex();
				strsSelected[i]			= DataGridPro1.GetCellValue(((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[nextSelected]).Cells[cn]);
			}
			//将选择的信息放入到session
			Session.Add("mrpForecastSelection",strsSelected);
			// Session passes the ids to other code, and ViewState keeps them on this page for
			// DeleteSelete.
			this.ViewState.Add("mrpForecastSelection",strsSelected);
			
			//提交，使编辑按钮灰显
			JSUtil.SubmitForm(this,"top.frames[\"frame_top\"].forecastplan_top");
		}

		
		
		/// <summary>
		/// DeleteSelete() 表示删除列表中的选中行
		/// </summary>
		/// <returns></returns>
		private int DeleteSelete()
		{ 
			// Returns -1 when nothing is selected or the delete fails, and 0 on success. Each path
			// shows an alert.
			if(this.ViewState["mrpForecastSelection"]==null) 
			{
				JSUtil.Alert(this,"请选择若干条记录" );
				return -1;
			}
			if(((string[])this.ViewState["mrpForecastSelection"]).Length <=0 )
			{
				JSUtil.Alert(this,"请选择若干条记录"  );
				return -1;
			}

			this.theSqlConnection.Open();

			int iRecordsDeleted	= 0;
			// Released rows (状态 = 3) are never deleted, even when selected. Each selected id adds
			// "预测编号 = @ForecastIdN OR", and the closing "1 = 0" ends the last OR. For two
			// ids the text is: ... WHERE 状态 <> 3 AND ( 预测编号 = @ForecastId0 OR 预测编号 = @ForecastId1
			// OR 1 = 0).
			string strCommand = "DELETE FROM 计划管理_MRP预测 WHERE   状态 <> 3  AND (   ";
			this.theSqlDeleteCommand.Parameters.Clear();
			for(int i =0;i< ((string[])this.ViewState["mrpForecastSelection"]).Length;i++) 
			{
				string strSelected = ((string[])this.ViewState["mrpForecastSelection"])[i];
				strCommand = strCommand + " 预测编号 = @ForecastId"+i.ToString()+"  OR";
				// A null id is bound as "" rather than NULL.
				this.theSqlDeleteCommand.Parameters.Add(new SqlParameter("@ForecastId"+i.ToString(), strSelected == null ? "" : strSelected));
			}
			strCommand += " 1 = 0";
			this.theSqlDeleteCommand.CommandText = strCommand+")";
			try
			{
				iRecordsDeleted = this.theSqlDeleteCommand.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress, 153 , null, "删除[计划管理_MRP预测]数据成功！");
			}
			catch
			{
				this.theSqlConnection.Close();
				JSUtil.Alert(this,"[计划管理_MRP预测]删除数据不成功" );
				return -1;
			}
			this.theSqlConnection.Close();
			JSUtil.Alert(this,"[计划管理_MRP预测]删除数据成功行数"+iRecordsDeleted.ToString() );
			return 0;
		}
		
		

		private void ForecastTable()
		{
			// Loads the rows for the chosen material and month, then marks for deletion those
			// whose 产品配制 lacks any of the requested configuration items.
			string getDays				= this.ViewState["SetMonth"].ToString();
			string[] strDays			;
			strDays						= getDays.Split(',');

			string strModelCata			= "";
			//绑定表[计划管理_MRP预测] 
			theSqlSelectCommand.CommandText = "SELECT 预测编号, 产品配制,需求数量, 需求日期, 制单人, 制单日期, 状态, 订单价值, 备注 FROM 计划管理_MRP预测 "+
													" WHERE 物料编号 = @MaterialId"+
													" AND YEAR(需求日期) = "+System.DateTime.Today.Year + 
													" AND MONTH(需求日期) = @Month"+
													" ORDER BY 需求日期";
			// The year is fixed to the current year by concatenation, so only the month and
			// material are parameters.
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@MaterialId", this.strCondition[1].Trim()));
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@Month", this.strCondition[0].Trim()));

			try
			{
				// Fill opens and closes the connection itself when it is closed, so no Open call
				// is needed here.
				this.theSqlDataAdapter.Fill(theDataSet,"计划管理_MRP预测");
			}
			catch
			{
				JSUtil.Alert(this,"[计划管理_MRP预测]取数据不成功,请和系统管理员联系" );
				return;
			}
			
			// Items from index 2 on are joined back into one list. "5,M01,A,B" gives "A,B", and
			// fewer than three parts give "".
			for (int i=2;i<strDays.Length;i++)
			{
				strModelCata				=strModelCata+ strDays[i]+",";
			}
			strModelCata				=strModelCata.TrimEnd(',');

			foreach(DataRow thisRow in theDataSet.Tables["计划管理_MRP预测"].Rows)
			{
				if(!BlurCompare(strModelCata,thisRow["产品配制"].ToString()))
				{
					// Delete only marks the row; the DataTable's default view used for binding
					// leaves out deleted rows, so they disappear from the grid.
					thisRow.Delete();
				}
			}

		}

		private void BindDataList()
		{
			// Binds whatever rows survived ForecastTable's filter; after a failed Fill the table
			// may not exist.
			DataGridPro1.DataSource			=theDataSet.Tables["计划管理_MRP预测"];
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// 判断strSource是否包含strObject字符串，忽略大小写和多余或者少的空格类型
		/// </summary>
		/// <returns></returns>
		private bool BlurCompare(string strSource, string strObject)
		{
			// A row with an empty configuration always matches. Otherwise an empty request matches
			// nothing, since the source test comes second.
			if(strObject.Trim() == "") return true;
			if(strSource.Trim() == "" ) return false;

			string[] strSourceItems=strSource.Split(',');

			ArrayList aryObject = new ArrayList();
			foreach (string strItem in strObject.Split(','))
			{
				aryObject.Add(strItem.Trim());
			}

			foreach (string strItem in strSourceItems)
			{
				// Each requested item must equal a trimmed item of strObject, with case kept. For
				// source "A,B", the object "B, A ,C" gives true and "A" gives false.
				if(aryObject.Contains(strItem.Trim()) == false) return false;
			}
			return true;
		}

		/// <summary>
		/// Adds the eight bound columns in Init, before ViewState and postback data are processed,
		/// so the grid rebuilds the same columns on every request.
		/// </summary>
		private void forecastplan_right_Init(object sender, System.EventArgs e)
		{
			//动态添加列
			BoundColumn dynamicAddColumn;
			string[] strColumnName=new string[8];
			strColumnName[0]="预测编号";
			strColumnName[1]="产品配制";
			strColumnName[2]="需求数量";
			strColumnName[3]="需求日期";
			strColumnName[4]="制单人";
			strColumnName[5]="状态";
			strColumnName[6]="订单价值";
			strColumnName[7]="备注";

			DataGridPro1.Left			= 8;
            DataGridPro1.Align			= brametra.CustomControl.DataGridPro.GridAlign.Full;

			// This column order fixes the cell indexes used everywhere else: cell 5 is 状态, and
			// cell n matches INPUTDATAn, ADDDATAn and the save slots.
			for (int i=0;i<=strColumnName.GetUpperBound(0);i++)
			{
				dynamicAddColumn					= new BoundColumn();
				dynamicAddColumn.HeaderText			= strColumnName[i];
				dynamicAddColumn.DataField			= strColumnName[i];
				DataGridPro1.theDataGrid.Columns.Add(dynamicAddColumn);				
			}
		}
	}
}
