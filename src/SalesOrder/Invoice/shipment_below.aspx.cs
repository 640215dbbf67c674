/*
 * Runs the shipment detail grid, reacting to flags placed in Session by other frames and to hidden
 * form fields posted from its own grid. Page_Load first handles requests to open lookup dialogs,
 * then takes one branch per request in a fixed order: load a new shipment, add a row, delete the
 * selected row, handle an exit or save event, edit, or otherwise refresh from the posted grid.
 * Each Session flag that triggers a branch is removed when acted on, while the shipment number and
 * the cached table dtInvoice live in ViewState across postbacks. Deleting removes rows by material
 * number, renumbers the rest and recomputes the header total; saving inserts the last cached row.
 * Both end by submitting the form of the top frame.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using brametra.CustomControl;


namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// Summary description for shipment_below.
	/// </summary>
	public partial class shipment_below : System.Web.UI.Page
	{
		//静态变量定义
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//检测保存
		protected int	iFlag = 0;
		protected string	strFields = null;
		protected string	strValues = null;
		//定义要删除出货单指定明细的方法
		private int DeleteRecord(string strBomID)
		{
			// Deletes every row of the current shipment whose 物料编号 equals strBomID, then drops the
			// first matching row from the cached table. Returns -1 when no shipment is loaded or
			// the delete fails, after an alert, and 0 otherwise, even if nothing matched.
			string strInvoiceID = null;
			if (ViewState["strSelectBelow"] == null)
			{
				return -1;
			}
			strInvoiceID = ViewState["strSelectBelow"].ToString();
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText = "delete   销售订单_出货子表   where   物料编号=@BomID  and   出货单号=@InvoiceID";
			cmd.Parameters.Add(new SqlParameter("@BomID", strBomID));
			cmd.Parameters.Add(new SqlParameter("@InvoiceID", strInvoiceID));
			try
			{
				cmd.ExecuteNonQuery();
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 277, null, "出货单记录项删除成功！");
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + err.Message);
				sqlConnection1.Close();
				return -1;
			}
			sqlConnection1.Close();
			//将出货单指定明细的记录从dtInvoice中移除
			DataTable dt = (DataTable)ViewState["dtInvoice"];
			// Only the first match is removed and the loop stops at once, so removing at j skips
			// no row; the cache must change too because UpdateSaleOrderRowID renumbers from it
			// next.
			for (int j=0; j < dt.Rows.Count; j++)
			{
				if (dt.Rows[j]["物料编号"].ToString().Trim().CompareTo(strBomID) == 0)
				{
					dt.Rows.RemoveAt(j);
					ViewState.Add("dtInvoice",dt);
					break;
				}
			}
			return 0;
		}
		//定义更新所有订单明细行号的方法
		private void UpdateSaleOrderRowID()
		{
			// Renumbers 行号 as 1, 2, 3 and so on in the order of the cached table, matching each
			// database row by shipment and 物料编号, then stores the sum of 销售金额 as the header's 金额合计.
			// After a delete, rows numbered 1, 2, 3 with 2 removed become 1 and 2. Returns early,
			// after an alert, on the first failed update.
			if ((ViewState["dtInvoice"]==null) || (ViewState["strSelectBelow"]==null))
			{
				return;
			}
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			DataTable dt = (DataTable)ViewState["dtInvoice"];
			string strInvoiceID = this.ViewState["strSelectBelow"].ToString();
			int iRowID = 1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			for (int i=0;i<dt.Rows.Count;i++)
			{
				cmd.CommandText = " update  销售订单_出货子表  set   行号=@RowID   where  物料编号=@BomID and  出货单号=@InvoiceID";
				// The same command object is reused for every row, so its parameters are cleared
				// each pass.
				cmd.Parameters.Clear();
				cmd.Parameters.Add(new SqlParameter("@RowID", iRowID));
				cmd.Parameters.Add(new SqlParameter("@BomID", dt.Rows[i]["物料编号"].ToString()));
				cmd.Parameters.Add(new SqlParameter("@InvoiceID", strInvoiceID));
				try
				{
					cmd.ExecuteNonQuery();
				}
				catch(Exception err)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！" + err.Message);
					sqlConnection1.Close();
					return;
				}
				iRowID++;
			}
			//计算金额合计
			float fDocAmt = 0;
			// Blank 销售金额 cells are skipped, so 100, blank and 25.5 give 125.5; float.Parse uses
			// the current culture, so the text must be in that number format.
			for (int i=0; i < dt.Rows.Count; i++)
			{
				if (dt.Rows[i]["销售金额"].ToString().Trim() != "")
				{
					fDocAmt += float.Parse(dt.Rows[i]["销售金额"].ToString().Trim());
				}
			}

			cmd.CommandText = "update  销售订单_出货主表   set   金额合计=@DocAmt   where   出货单号=@InvoiceID";
			cmd.Parameters.Clear();
			cmd.Parameters.Add(new SqlParameter("@DocAmt", fDocAmt));
			cmd.Parameters.Add(new SqlParameter("@InvoiceID", strInvoiceID));
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + err.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();
		}
		//为插入语句添加参数，返回参数名
		private string AddValueParameter(SqlCommand cmd, string strValue)
		{
			// Names each parameter after the number already on the command, giving @p0, @p1, @p2
			// and so on; names stay unique only while every parameter is added through this
			// method, and each value is sent as a string.
			string strName = "@p" + cmd.Parameters.Count.ToString();
			cmd.Parameters.Add(new SqlParameter(strName, strValue));
			return strName;
		}
		//定义保存所增加行的方法
		private int SaveAddRow()
		{
			// Builds one INSERT from the last row of the cached table, collecting column names in
			// strFields and the matching value expressions, parameter names or fixed literals, in
			// strValues in the same order. Returns -1 when no table or shipment is loaded or the
			// insert fails, and 0 on success.
			if ((ViewState["dtInvoice"]==null) || (ViewState["strSelectBelow"]==null))
			{
				return -1;
			}
			DataTable dt = (DataTable)ViewState["dtInvoice"];
			int iLastRow = dt.Rows.Count-1;
			string strFields = null;
			string strValues = null;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			//设置固定的队列名和值
			strFields = "出货单号";
			strValues = AddValueParameter(cmd, ViewState["strSelectBelow"].ToString());
			//交易格式
			strFields += ", 交易格式 ";
			// Every inserted row gets 交易格式 written as the literal '1'.
			strValues += ",'1'";
			//检查每个单元格，如果包含值，就修改查询构成
			for (int i=0;i<dt.Columns.Count;i++)
			{
				// Empty cells, DBNull ones included since their text is empty, are left out, so
				// those columns get their database default or NULL.
				if (dt.Rows[iLastRow][i].ToString() != "")
				{
					// Captions equal the column names here because none were set separately; the
					// display texts "S.库存" and "N.非库存" are turned back into 'S' and 'N'.
					if (dt.Columns[i].Caption.ToString() == "库存")
					{
						strFields+=", 库存 ";
						if (dt.Rows[iLastRow][i].ToString().Trim()=="S.库存")
						{
							strValues+=",'S'";
						}
						else
						{
							if (dt.Rows[iLastRow][i].ToString().Trim()=="N.非库存")
							{
								strValues+=",'N'";
							}
						}
					}
						//销售订单号
					else
					{
						// Aliased display names are mapped back to real columns: 销售订单号码 to 销售订单号,
						// and below 单位 to 库存单位, 批号 to 批次编号, 不含税单价 to 单价 and 销售金额 to 金额.
						if (dt.Columns[i].Caption.ToString() =="销售订单号码")
						{
							strFields+=",销售订单号";
							strValues = strValues +","+AddValueParameter(cmd, dt.Rows[iLastRow][i].ToString());
						}
						else
						{
							//销售订单行号
							if (dt.Columns[i].Caption.ToString() =="销售订单行号")
							{
								strFields+=",销售订单行号";
								strValues = strValues +","+AddValueParameter(cmd, dt.Rows[iLastRow][i].ToString());
							}
							else
							{
								//物料编号
								if (dt.Columns[i].Caption.ToString() =="物料编号")
								{
									strFields+=",物料编号";
									strValues = strValues +","+AddValueParameter(cmd, dt.Rows[iLastRow][i].ToString());
								}
								else
								{
									//客户物料编号
									if (dt.Columns[i].Caption.ToString() =="客户物料编号")
									{
										strFields+=",客户物料编号";
										strValues = strValues +","+AddValueParameter(cmd, dt.Rows[iLastRow][i].ToString());
									}
									//物料名称、定价、物料规格、辅助单位不是基本表的项
									else
									{
										// These columns come from the joined material table or are
										// added in ShowAll, not from 销售订单_出货子表, so they are not
										// inserted.
										if ((dt.Columns[i].Caption.ToString() =="物料名称") || 
											(dt.Columns[i].Caption.ToString() =="定价") ||
											(dt.Columns[i].Caption.ToString() =="物料规格") ||
											(dt.Columns[i].Caption.ToString() =="辅助单位"))
										{
											continue;
										}
										else
										{
											//仓库编号
											if (dt.Columns[i].Caption.ToString() =="仓库编号")
											{
												// The cell holds the number and name joined by a dot
												// as ShowAll builds it; only the part before the
												// first dot is stored, and a cell without a dot is
												// stored whole.
												string [] strStockID = dt.Rows[iLastRow][i].ToString().Trim().Split('.');
												strFields+=",仓库编号";
												strValues+=","+AddValueParameter(cmd, strStockID[0]);
											}
											//单位
											else
											{
												if (dt.Columns[i].Caption.ToString() =="单位")
												{
													strFields+=",库存单位";
													strValues = strValues +","+AddValueParameter(cmd, dt.Rows[iLastRow][i].ToString());
												}
												else
												{
													//辅助量
													if (dt.Columns[i].Caption.ToString() == "辅助量")
													{
														if (dt.Rows[iLastRow][i].ToString().Trim() != "")
														{
															strFields+=",辅助量";
															strValues = strValues +","+AddValueParameter(cmd, dt.Rows[iLastRow][i].ToString().Trim());
														}
													}
													//原因码
													else
													{
														if (dt.Columns[i].Caption.ToString() == "原因码")
														{
															strFields+=",原因码";
															strValues = strValues +","+AddValueParameter(cmd, dt.Rows[iLastRow][i].ToString().Trim());
														}
														else
														{
															//状态
															if (dt.Columns[i].Caption.ToString() == "状态")
															{
																strFields+=",状态";
																// A new row's status is always the literal 'OP',
																// whatever the cell holds.
																strValues+=",'OP'";
															}
															else
															{
																//批号
																if (dt.Columns[i].Caption.ToString() == "批号")
																{
																	strFields+=",批次编号";
																	strValues = strValues +","+AddValueParameter(cmd, dt.Rows[iLastRow][i].ToString().Trim());
																}
																else
																{
																	if (dt.Columns[i].Caption.ToString() == "备注")
																	{
																		strFields+=",备注";
																		strValues = strValues + "," + AddValueParameter(cmd, dt.Rows[iLastRow][i].ToString().Trim());
																	}
																		//不含税单价
																	else
																	{
																		if (dt.Columns[i].Caption.ToString() == "不含税单价")
																		{
																			strFields+=",单价";
																			strValues+=","+AddValueParameter(cmd, dt.Rows[iLastRow][i].ToString().Trim());
																		}
																		else
																		{
																			//销售金额
																			if (dt.Columns[i].Caption.ToString() == "销售金额")
																			{
																				strFields+=",金额";
																				strValues+=","+AddValueParameter(cmd, dt.Rows[iLastRow][i].ToString().Trim());
																			}
																			else
																			{
																				// Any other column, such as 行号, 数量, 折扣率 or 税率, is
																				// inserted under its own name; the name goes into
																				// the SQL text and only the value is a parameter.
																				strFields = strFields +","+dt.Columns[i].Caption.ToString();
																				strValues = strValues +","+AddValueParameter(cmd, dt.Rows[iLastRow][i].ToString());
																			}
																		}
																	}
																}
															}
														}
													}
												}  
											}
										}
									}
								}
							}
						}
					}
				}
			}
			//增加新的多行
			cmd.CommandText = string.Format(" insert into  销售订单_出货子表({0}) values({1})",strFields,strValues); 
			// For a row with only 库存 "S.库存", 物料编号 "A1" and 数量 "5" filled, the built text is insert
			// into 销售订单_出货子表(出货单号, 交易格式 , 库存 ,物料编号,数量) values(@p0,'1','S',@p1,@p2).
			sqlConnection1.Close();
			sqlConnection1.Open();
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + err.Message);
				sqlConnection1.Close();
				return -1;
			}   
			sqlConnection1.Close();
			return 0;
		}
		/// <summary>
		/// Finds the 自动编号 of the inserted row by the shipment number and the 物料编号 of the last
		/// cached row and writes a log entry with it; nothing is logged if no row matches, and if
		/// several match the first one read is used.
		/// </summary>
		private void AddRowLog()
		{
			if ((ViewState["dtInvoice"]==null) || (ViewState["strSelectBelow"]==null))
			{
				return;
			}
			DataTable dt = (DataTable)ViewState["dtInvoice"];
			int iLastRow = dt.Rows.Count-1;
			//写每条增加项的日志
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText = "select  自动编号  from  销售订单_出货子表" + "   where  出货单号=@InvoiceID and  物料编号=@BomID";
			cmd.Parameters.Add(new SqlParameter("@InvoiceID", ViewState["strSelectBelow"].ToString()));
			cmd.Parameters.Add(new SqlParameter("@BomID", dt.Rows[iLastRow]["物料编号"].ToString()));
			SqlDataReader rdr = cmd.ExecuteReader();
			if (rdr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 277, rdr[0].ToString(), "增加出货记录项成功！");
			}
			rdr.Close();
			sqlConnection1.Close();
		}
		/// <summary>
		/// Runs when a grid row is clicked, with -1 meaning no row. Cell 4 is the 物料编号 column in
		/// the order set in shipment_below_Init, and that number is kept in
		/// ViewState["strDataGridSelection"] for DeleteRecord, while the Session flag and the
		/// submitted top-frame form report the selection.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int iRowIndex = iMouseClickedRowIndex;
			string strRowID = null;
			if (iRowIndex != -1)
			{
				//获取当前行号  
				strRowID = DataGridPro1.theDataGrid.Items[iRowIndex].Cells[4].Text.ToString().Trim();
				this.ViewState.Add("strDataGridSelection",strRowID);
				//标示已经选择单个单据
				Session.Add("strSelectRow","yes");
				//提交changebutton的页面
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].shipment_top");
			}
		}
		/// <summary>
		/// Requests without a logged-in user are redirected, and Response.End stops them before any
		/// other work.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限检测
			if ((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			//执行预操作
			if (!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1, 277);
			}
			// The selection handler is attached on every request, postbacks included, because
			// delegates are not kept between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			//给出choosebomidpro.aspx的数据
			if ((Request.Form["hiddenSaleOrderRowID"] != null) && (Request.Form["hiddenSaleOrderRowID"].ToString().Trim()=="true"))
			{
				// The hidden field is set back to "false" in the browser so the next postback does
				// not open the dialog again.
				JSUtil.ExecuteStartup(this,"document.all.hiddenSaleOrderRowID.value=\"false\";");
				// Posted fields follow the grid column order, so text2 is 销售订单号码, text1 库存, text4
				// 物料编号 and text8 仓库编号; the order must exist before its rows can be chosen.
				if ((Request.Form["text2"]==null) || (Request.Form["text2"].ToString().Trim()==""))
				{
					JSUtil.Alert(this,"请先输入销售订单号码！");
				}
				else
				{
					if (this.InspectSaleOrder(Request.Form["text2"].ToString().Trim()))
					{
						//将要提取row的单号保存到Session
						Session.Add("strTermSaleOrderID",Request.Form["text2"].ToString().Trim());
						// The dialog page receives the chosen order number through
						// Session["strTermSaleOrderID"].
						JSUtil.OpenDialog(this,"salerow_choose.aspx",480,350,"parent.frames[\"frame_below\"].shipment_addbom");
					}
				}
			}
			//给出bomidpro.aspx的数据
			if ((Request.Form["hiddenBomID"] != null) && (Request.Form["hiddenBomID"].ToString().Trim()=="true"))
			{
				JSUtil.ExecuteStartup(this,"document.all.hiddenBomID.value=\"false\";");
				// Only "S--库存" and "N--非库存" set Session["strInsDepot"]; with any other text an
				// earlier value, if present, stays while the dialog still opens.
				if (Request.Form["text1"] != null)
				{
					if (Request.Form["text1"].ToString().Trim()=="S--库存")
					{
						Session.Add("strInsDepot","S");
					}
					else
					{
						if (Request.Form["text1"].ToString().Trim()=="N--非库存")
						{
							Session.Add("strInsDepot","N");
						}
					}
					JSUtil.OpenDialog(this,"../Order/public_dialog.aspx",480,350,"parent.frames[\"frame_below\"].shipment_addbom");
				}
			}
			//给出clientbomidpro.aspx的数据
			if ((Request.Form["hiddenClientBomID"] != null) && (Request.Form["hiddenClientBomID"].ToString().Trim()=="true"))
			{
				JSUtil.ExecuteStartup(this,"document.all.hiddenClientBomID.value=\"false\";");
				if ((Request.Form["text4"]==null) || (Request.Form["text4"].ToString().Trim()==""))
				{
					JSUtil.Alert(this,"请先输入物料编号！");
				}
				else
				{
					// Both a valid material and a known customer in ViewState["strClientID"] are
					// required.
					if ((this.InspectBomID(Request.Form["text4"].ToString().Trim()) && (ViewState["strClientID"]!=null)))
					{
						//下面变量拼成的strSelectTerm将传到clientbom_choose.aspx去执行查询
						string strSelectTerm = " 客户编号= '" + ViewState["strClientID"].ToString().Replace("'", "''") + "' and  物料编号= '" + Request.Form["text4"].ToString().Trim().Replace("'", "''") + "'";
						// Single quotes in both values were doubled so each stays inside its
						// quoted literal; the dialog page receives the condition through
						// Session["strSelectTerm"].
						Session.Add("strSelectTerm",strSelectTerm);
						JSUtil.OpenDialog(this,"../Order/clientbom_choose.aspx",480,350,"parent.frames[\"frame_below\"].shipment_addbom");
					}
				}
			}
			//批号--------------------------------------------------------------------------------
			if ((Request.Form["hiddenBatchID"] != null) && (Request.Form["hiddenBatchID"].ToString().Trim()=="true"))
			{
				JSUtil.ExecuteStartup(this,"document.all.hiddenBatchID.value=\"false\";");
				if ((Request.Form["text4"]==null) || (Request.Form["text4"].ToString().Trim()==""))
				{
					JSUtil.Alert(this,"请先输入物料编号！");
				}
				else
				{
					if (this.InspectBomID(Request.Form["text4"].ToString().Trim()))
					{
						if ((Request.Form["text8"]==null) || (Request.Form["text8"].ToString().Trim()==""))
						{
							JSUtil.Alert(this,"请先输入仓库编号！");
						}
						else
						{
							//在物料批号表中搜寻
							string [] strStockID = Request.Form["text8"].ToString().Trim().Split('.');
							// Only the depot number before the first dot is checked and passed on.
							if (this.InspectDepot(strStockID[0]))
							{
								Session.Add("strTermBomID",Request.Form["text4"].ToString().Trim());
								Session.Add("strTermStockID",strStockID[0]);
								JSUtil.OpenDialog(this,"batchid_choose.aspx",480,350,"parent.frames[\"frame_below\"].shipment_addbom");
							}
						}
					}
				}
			}


			//接收新单号
			if (Session["strSelectBelow"] != null)
			{
				// The new shipment number moves into ViewState so it survives postbacks; the grid
				// reloads and nothing else runs on this request.
				ViewState.Add("strSelectBelow",Session["strSelectBelow"].ToString());
				Session.Remove("strSelectBelow");  
				ShowAll();
				return;
			}
				//按下AddRow//////////////////////////////////////////////
			else
			{
				if (Session["AddRowByEdit"]!=null)
				{
					Session.Remove("AddRowByEdit");  
					// AddRowByEdit stays in ViewState so later refreshes call Update until the new
					// row is saved or the add is cancelled.
					ViewState.Add("AddRowByEdit","yes");
					//读取当前折扣率
					if (Session["fCess"]!=null)
					{
						// These casts unbox, so Session must hold the values as float; each key is
						// removed so it is read once.
						ViewState.Add("fCess",(float)Session["fCess"]);
						Session.Remove("fCess");  
					}
					//读取当前税率
					if  (Session["fAgio"]!=null)
					{
						ViewState.Add("fAgio",(float)Session["fAgio"]);
						Session.Remove("fAgio");  
					}
					//读取出货类型
					if (Session["strStockID"]!=null)
					{
						ViewState.Add("strStockID",Session["strStockID"].ToString());
						Session.Remove("strStockID");  
					}
					AddRow();
				}
					//按下DeleteRow////////////////////////////
				else
				{
					if (Session["DeleteEdit"]!=null)
					{
						Session.Remove("DeleteEdit");  
						//物料明细至少要留下一个
						DataTable dt = (DataTable)ViewState["dtInvoice"];
						// At least one row must remain: with a single row the delete is refused
						// and the selection cleared.
						if (dt.Rows.Count > 1)
						{
							//要有物料编号在传来
							if (ViewState["strDataGridSelection"]!=null)
							{
								//从数据库中删除出货单的指定物料
								if (this.DeleteRecord(ViewState["strDataGridSelection"].ToString()) != -1)
								{
									//更新订单明细行号
									UpdateSaleOrderRowID();
									
									// Reloading from the database after renumbering shows the new
									// 行号 values and replaces the cached table.
									ShowAll();
									ViewState.Remove("strDataGridSelection");
									//使pagebutton生效
									Session.Add("EnableDelEdit","yes");
									JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].shipment_top");
								}
							}
						}
						else
						{
							JSUtil.Alert(this,"出货单的记录项不允许清空！");
							if (ViewState["strDataGridSelection"]!=null)
							{
								ViewState.Remove("strDataGridSelection");
							}
							Session.Add("EnableDelEdit","yes");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].shipment_top");
						}
					}
						//按下ExitButton 
					else
					{
						if (Session["Event"]!=null)
						{
							//取消选择的物料
							if (Session["Event"].ToString()=="ShowAllByExit")
							{
								// Clears the stored selection and reloads the grid from the
								// database.
								ViewState.Remove("iSelection");
								ViewState.Remove("BomID");
								ShowAll();
							}
								//取消AddRow
							else
							{
								if (Session["Event"].ToString()=="ShowAllByExitAddRow")
								{
									ViewState.Remove("AddRowByEdit");
									ShowAll();
								}
									//保存新增加的订单明细行
								else
								{
									if (Session["Event"].ToString()=="strSaveAddRow")
									{
										// iFlag is reset before AddRow and the insert runs only if
										// it is not -1 afterwards; SaveRecord is set for this
										// AddRow call and cleared after a successful save.
										iFlag = 0;
										ViewState.Add("SaveRecord","yes");
										AddRow();
										//至此，新增行的值都已经保存到dtInvoice
										//更新数据库的物料订单清单信息
										if (iFlag!=-1)
										{
											// If the insert fails, AddRowByEdit and SaveRecord
											// stay set, so the row stays in the add state.
											if (SaveAddRow()!=-1)
											{
												//写增加项的日志
												AddRowLog();
												
												ShowAll();
												ViewState.Remove("AddRowByEdit");
												ViewState.Remove("SaveRecord");
												Session.Add("SaveAddRowSuccess","yes");
												JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].shipment_top");
											}
										}
									}
								}
							}
							// The event is removed whatever its value, including values no branch
							// handles.
							Session.Remove("Event");
						}
							//按下EditButton
						else
						{
							if (Session["EditRow"]!=null)
							{
								Session.Remove("EditRow");
								// Editing needs a loaded shipment number.
								if (ViewState["strSelectBelow"]!=null)
								{
									EditRow();
								}
							}
							else
							{

								// A value in Session["fCess"] is copied to ViewState with the
								// strChooseCess marker, then removed.
								if (Session["fCess"] != null)
								{
									float fCessTmpStr=(float)Session["fCess"];
									ViewState.Add("fCess",fCessTmpStr);
									ViewState.Add("strChooseCess","yes");
									Session.Remove("fCess");
								}
								// With no action flag the request is a refresh of the posted grid;
								// Update also runs only while a row is being added.
								UpdateByEdit();
								//更新DataGrid
								if (ViewState["AddRowByEdit"]!=null) 
								{
									Update();
								}
							}
						}
					}
				}
			}
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit because base.OnInit raises Init, and
		/// shipment_below_Init must already be attached to it.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.shipment_below_Init);
		}
		#endregion

	

		/// <summary>
		/// Builds the 24 grid columns during Init on every request, before Page_Load and ShowAll
		/// run. Each DataField equals its header, so the names must match the columns ShowAll
		/// produces, aliases and the added 定价 and 辅助单位 included; each position is the index used
		/// for the textN fields and for cell 4 in the selection handler. The MustFillItem headers
		/// mark 物料编号, 仓库编号, 数量 and 不含税单价.
		/// </summary>
		private void shipment_below_Init(object sender, System.EventArgs e)
		{
			//添加数据表的行列
			//定义字符数组
			string[] strInvoiceBelow = {"行号","库存","销售订单号码","销售订单行号","物料编号","客户物料编号",
										   "物料名称","物料规格","仓库编号","批号","单位","辅助单位","辅助量",
										   "定价","折扣率","数量","不含税单价","销售金额","税率","含税单价",
										   "税额","价税合计","原因码","备注"};
			BoundColumn  BmColumn;
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;   //单行选中
			for (int j=0; j <= strInvoiceBelow.GetUpperBound(0);j++)
			{
				//实例化绑定型列
				BmColumn = new BoundColumn();
				BmColumn.HeaderText = strInvoiceBelow[j];
				BmColumn.DataField = strInvoiceBelow[j];
				if (strInvoiceBelow[j] == "物料编号")
				{
					BmColumn.HeaderStyle.CssClass = "MustFillItem";
				}
				if (strInvoiceBelow[j] == "数量")
				{
					BmColumn.HeaderStyle.CssClass = "MustFillItem";
				}
				if (strInvoiceBelow[j] == "不含税单价")
				{
					BmColumn.HeaderStyle.CssClass = "MustFillItem";
				}
				if (strInvoiceBelow[j] == "仓库编号")
				{
					BmColumn.HeaderStyle.CssClass = "MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(BmColumn);
			}
		}
	}
}
