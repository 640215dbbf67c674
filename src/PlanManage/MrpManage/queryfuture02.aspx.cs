/*
 * Shows, for one material, its current quantities and a date-ordered list of open supply and
 * demand documents, with the stock balance expected after each one. Page_Load handles three kinds
 * of request in turn. A "clicked" hidden value opens the material picker. A material number
 * waiting in session is copied into txtID. A "Disp" flag in session runs FillTextBox and then
 * CalculateAllocate. That order matters because CalculateAllocate starts its running balance from
 * the on-hand text that FillTextBox writes. Both methods open and close the shared
 * theSqlConnection field themselves, so neither may be called while the other holds it open.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;

namespace brametra.PlanManage.MrpManage
{
	/// <summary>
	/// queryfuture02 的摘要说明。
	/// </summary>
	public class queryfuture02 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Created once per page instance from the BrametraSqlConnectionString app setting; each
		/// query method opens it on entry and closes it on exit.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection theSqlConnection=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);////声明实例化数据库连接stringsConn
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtOnorder;
		protected System.Web.UI.WebControls.TextBox txtCheck;
		protected System.Web.UI.WebControls.TextBox txtAllocate;
		protected System.Web.UI.WebControls.TextBox txtOnhand;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtUnit;
		protected System.Web.UI.WebControls.TextBox txtType;
		protected System.Web.UI.WebControls.TextBox txtID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label8;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Double-clicking the material box runs the client function txtclick; the branch below
			// reacts when a postback arrives with Hidden1 set to "clicked".
			txtID.Attributes.Add("ondblclick","txtclick()");
			if(Hidden1.Value.Equals("clicked"))
			{
				// Cleared so a later postback does not reopen the picker; the return ends the
				// request before any query runs.
				Hidden1.Value=null;
				JSUtil.OpenDialog(this,"../MrpSource/mater.aspx",680,480,"top.frames['frame02'].queryfuture02");
				return;
			}
			// The material number is taken from session once and the entry is removed, so a
			// refresh does not overwrite what the user typed since; returning here skips the query
			// for this request.
			if(Session["ChooseMaterNo"]!=null)
			{
				txtID.Text=Session["ChooseMaterNo"].ToString();
				Session["ChooseMaterNo"]=null;
				return;
			}
		
			// On the first request an empty table is bound so the grid renders its headers with no
			// rows.
			if (!IsPostBack)
			{
				VirtualBind();
			}

			if (Session["queryfuture01"]!=null && Session["queryfuture01"].Equals("Disp"))
			{
				// The flag is cleared before querying so it triggers only one query.
				Session["queryfuture01"] = null ;

				FillTextBox();
				CalculateAllocate();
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
			this.Init += new System.EventHandler(this.queryfuture02_Init);

		}

		#endregion
		#region 虚拟绑定
		/// <summary>
		/// Builds a DataTable that has columns but no rows and binds it, which gives the grid an
		/// empty but valid data source.
		/// </summary>
		private void VirtualBind()
		{
			DataTable theDataTable=new DataTable();
			string[] ColumnName={"需求日期","客户/厂商","令单形态","令单号码","行号","仓库代号",",令单原量",",令单余量","预计现存量"};////TABLE ROW NAME
			for(int i=0;i<ColumnName.Length;i++)
			{
				theDataTable.Columns.Add(ColumnName[i]);/////添加TABLE ROW NAME
			}
			DataGridPro1.DataSource=theDataTable;/////设置DATAGRIDPRO数据源
			DataGridPro1.DataBind();/////DATAGRIDPRO绑定
	
		}
		#endregion

		private void FillTextBox()
		{
			// The four quantity boxes are reset to "0" first, so a material with no matching rows
			// shows zeros rather than the previous material's values.
			txtAllocate.Text = txtCheck.Text = txtOnhand.Text = txtOnorder.Text = "0" ;

			theSqlConnection.Open();

			string sql ;
			// The CASE turns the 购制 code into a label; a code outside the four listed gives NULL,
			// which reads back as an empty string.
			sql = @"SELECT a.物料编号,CASE a.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态, a.物料名称, b.库存单位, ISNULL(b.分配数量, 0) AS 预约量, ISNULL(b.在单数量, 0) AS 在单量 FROM 物料档案_基本档案 a INNER JOIN 物料档案_数量档案 b ON a.物料编号 = b.物料编号 WHERE (a.物料编号 = @MaterNo)" ;

			SqlDataReader dr ;
			SqlCommand sc = new SqlCommand (sql , theSqlConnection) ;
			sc.Parameters.Add (new SqlParameter ("@MaterNo" , txtID.Text.Trim())) ;
			dr = sc.ExecuteReader() ;
			// Only the first row is used; when nothing matches, name, type and unit keep their
			// earlier text.
			if (dr.Read())
			{
				txtAllocate.Text = dr["预约量"].ToString() ;
				txtName.Text = dr["物料名称"].ToString() ;
				txtOnorder.Text = dr["在单量"].ToString() ;
				txtType.Text = dr["供应形态"].ToString() ;
				txtUnit.Text = dr["库存单位"].ToString() ;
			}
			// The reader must be closed before the same command runs again on this connection.
			dr.Close() ;

			// Sums stock only over warehouses flagged 需求计算 = 'Y'; ISNULL makes the aggregate
			// return one row of zeros when nothing matches.
			sql = @"SELECT ISNULL(SUM(a.现有量), 0) AS 现有量, ISNULL(SUM(a.在检量), 0) AS 在检量 FROM 仓储库存_平均成本 a INNER JOIN 仓储库存_仓库编号 b ON a.仓库编号 = b.仓库编号 WHERE (a.物料编号 = @MaterNo) AND (b.需求计算 = 'Y')" ;

			// Only the SQL text changes; the @MaterNo parameter added above is reused.
			sc.CommandText = sql ;
			dr = sc.ExecuteReader() ;
			if (dr.Read())
			{
				txtCheck.Text = dr["在检量"].ToString() ;
				txtOnhand.Text = dr["现有量"].ToString() ;
			}
			dr.Close() ;
			theSqlConnection.Close();
		}

		/// <summary>
		/// Builds the projection grid. The running balance starts at the on-hand quantity. Each
		/// supply-demand row, in date order, is looked up in its own source table. Supply types (3,
		/// 0, 1) add their remaining quantity and demand types (7, 8, 5) subtract it. Each grid row
		/// shows the balance after its document: with 100 on hand, a sales line with 30 remaining
		/// shows 70, and a later purchase with 50 remaining then shows 120.
		/// </summary>
		private void CalculateAllocate()
		{
			string DocumentID ;
			string Item ;
			string parentID ;
			string parentNo ;
			string parentItem ;
			// Depends on FillTextBox having run, which leaves a number in txtOnhand.
			decimal allocate = decimal.Parse(txtOnhand.Text) ;
			
			theSqlConnection.Open();
			DataTable dtAllocate = new DataTable () ;
			
			DataTable dtMain = new DataTable () ;
			dtMain.Columns.Add ("需求日期" , typeof (System.DateTime)) ;
			dtMain.Columns.Add ("客户/厂商" , typeof (string)) ;
			dtMain.Columns.Add ("令单形态" , typeof (string)) ;
			dtMain.Columns.Add ("令单号码" , typeof (string)) ;
			dtMain.Columns.Add ("行号" , typeof (string)) ;
			dtMain.Columns.Add ("仓库代号" , typeof (string)) ;
			dtMain.Columns.Add ("令单原量" , typeof (decimal)) ;
			dtMain.Columns.Add ("令单余量" , typeof (decimal)) ;
			dtMain.Columns.Add ("预计现存量" , typeof (decimal)) ;

			SqlDataAdapter da = new SqlDataAdapter () ;
			SqlDataReader dr ;
			string sql ;
			SqlCommand sc = new SqlCommand () ;
			sc.Connection = theSqlConnection ;
		
			// 令单号码 and 行号 come from the forecast columns for type '7' and from the audited columns
			// otherwise. Types 4, 6 and 9 are left out. Ordering by 供需日期 makes the balance
			// accumulate in time order.
			sql = @"SELECT a.物料编号, a.令单形态, a.预测单号, a.预测行号, a.审核单号, a.审核行号, a.令单余量,
						a.上次数量, a.供需日期,
						令单号码 = (CASE a.令单形态 WHEN '7' THEN a.预测单号 ELSE a.审核单号 END),
						行号 = (CASE a.令单形态 WHEN '7' THEN a.预测行号 ELSE a.审核行号 END)
				FROM 计划管理_供需展开 a, 物料档案_控制档案 b
				WHERE (b.物料编号 = a.物料编号) AND (a.物料编号 = @MaterNo) AND (a.令单形态 <> '4') AND (a.令单形态 <> '6')
					AND (a.令单形态 <> '9') order by a.供需日期" ;

			sc.CommandText = sql ;
			sc.Parameters.Add (new SqlParameter ("@MaterNo" , txtID.Text.Trim())) ;
			da.SelectCommand = sc ;
			// The connection is already open, so Fill uses it and leaves it open for the lookups
			// in the loop.
			da.Fill (dtAllocate) ;

			foreach (DataRow theRow in dtAllocate.Rows)
			{
				// A fresh row is made for each document and added only when its lookup finds data.
				DataRow dtRow = dtMain.NewRow () ;
				DocumentID = theRow["令单号码"].ToString().Trim() ;
				Item = theRow["行号"].ToString().Trim() ;

				// Cleared on each pass because cases 8 and 5 add three more parameters; without
				// this, the next pass would add @DocumentID and @Item a second time.
				sc.Parameters.Clear() ;
				sc.Parameters.Add (new SqlParameter ("@DocumentID" , DocumentID)) ;
				sc.Parameters.Add (new SqlParameter ("@Item" , Item)) ;
				
				switch (theRow["令单形态"].ToString())
				{
					case "7":	//客户销售订单 
							
						bool bCustomer = false ;
						// When the order line's unit equals the material's sales unit, quantities
						// are multiplied by 销售库存比. Remaining is 数量 − 库存数量 + 退货数量; for example 10,
						// 4 and 1 with a ratio of 12 gives (10−4+1)×12 = 84.
						sql = @"SELECT CASE WHEN a.销售单位 = b.销售单位 THEN a.数量 * b.销售库存比
							ELSE a.数量 END AS 令单原量,
						CASE WHEN a.销售单位 = b.销售单位 THEN (a.数量 - a.库存数量 + a.退货数量) * ISNULL(b.销售库存比,1)
							ELSE a.数量 - a.库存数量 + a.退货数量 END AS 令单余量,
						CASE WHEN a.销售单位 = b.销售单位 THEN (a.库存数量 - a.退货数量) * ISNULL(b.销售库存比,1)
							ELSE a.库存数量 - a.退货数量 END AS 实收数量,
						c.预出仓库,d.客户名称, c.客户编号
				FROM 基础信息_客户档案 d INNER JOIN
						销售订单_订单主表 c ON d.客户编号 = c.客户编号 INNER JOIN
						销售订单_订单子表 a ON c.销售订单号 = a.销售订单号 INNER JOIN
								物料档案_数量档案 b ON a.物料编号 = b.物料编号
				WHERE a.销售订单号 = @DocumentID AND a.行号 = @Item" ;

						sc.CommandText = sql ;
						dr = sc.ExecuteReader() ;
						if (dr.Read())
						{
							dtRow["需求日期"] = theRow["供需日期"] ;
							dtRow["客户/厂商"] = dr["客户名称"] ;
							dtRow["令单形态"] = "客户销售订单" ;
							dtRow["令单号码"] = theRow["令单号码"] ;
							dtRow["仓库代号"] = dr["预出仓库"] ;
							dtRow["令单原量"] = dr["令单原量"] ;
							dtRow["令单余量"] = dr["令单余量"] ;
							// The shown balance is computed from allocate before allocate itself
							// is reduced, so the row and the running total agree.
							dtRow["预计现存量"] = (allocate - (Convert.ToDecimal (dr["令单余量"]))) ;

							allocate -= Convert.ToDecimal (dr["令单余量"]) ;
							bCustomer = true ;
						}
						dr.Close() ;
			
						// The displayed line number is 分类行号, not the raw 行号 used to find the line.
						sql = @"SELECT 分类行号 FROM 销售订单_订单子表 WHERE (销售订单号 = @DocumentID) AND (行号 = @Item)" ;
						sc.CommandText = sql ;
						dr = sc.ExecuteReader() ;
						if (dr.Read())
						{
							dtRow["行号"] = dr["分类行号"] ;
						}
						// bCustomer carries whether the first lookup matched, so a line without a
						// customer or order header is never added.
						if (bCustomer)
						{
							dtMain.Rows.Add(dtRow);
						}
						dr.Close() ;
						break;
					case "3":	//锁定供应 
				
						// A locked supply counts its full 生产数量 as both original and remaining
						// quantity.
						sql = @"SELECT 生产数量, 预开工日, 预入仓库 FROM 生产控制_锁定母件
								WHERE (生产订单号 = @DocumentID) AND (行号 = @Item)" ;

						sc.CommandText = sql ;
						dr = sc.ExecuteReader() ;
						if (dr.Read())
						{
							dtRow["需求日期"] = theRow["供需日期"] ;
							dtRow["令单形态"] = "锁定供应" ;
							dtRow["令单号码"] = theRow["令单号码"] ;
							dtRow["行号"] = theRow["行号"] ;
							dtRow["仓库代号"] = dr["预入仓库"] ;
							dtRow["令单原量"] = dr["生产数量"] ;
							dtRow["令单余量"] = dr["生产数量"] ;
							dtRow["预计现存量"] = (allocate + ((decimal) (dr["生产数量"]))) ;

							allocate += (decimal) (dr["生产数量"]) ;
							dtMain.Rows.Add(dtRow);
						}
						dr.Close() ;
						break;
					case "8":	//锁定需求
				
						// The parent keys come from the supply-demand row and narrow the component
						// lookup to one sales-order line and one production line.
						parentNo = theRow["物料编号"].ToString() ;
						parentID = theRow["预测单号"].ToString() ;
						parentItem = theRow["预测行号"].ToString() ;
						sc.Parameters.Add (new SqlParameter ("@ParentNo" , parentNo)) ;
						sc.Parameters.Add (new SqlParameter ("@ParentID" , parentID)) ;
						sc.Parameters.Add (new SqlParameter ("@ParentItem" , parentItem)) ;
						// The SUM query always returns one row, with zeros when nothing matches,
						// so the balance is adjusted whenever this branch runs.
						sql = @"SELECT ISNULL(SUM(应领数量 - 已领数量), 0) AS 令单余量, ISNULL(SUM(应领数量), 0) AS 令单原量, ISNULL(SUM(已领数量),
                     0) AS 实收数量
			FROM 生产控制_锁定子件
			WHERE (物料编号 = @ParentNo) AND (销售订单号 = @ParentID) AND (销售订单行号 = @ParentItem) AND (生产订单号 = @DocumentID) AND (生产订单行号 = @Item)" ;

						sc.CommandText = sql ;
						dr = sc.ExecuteReader() ;
						if (dr.Read())
						{
							dtRow["需求日期"] = theRow["供需日期"] ;
							dtRow["令单形态"] = "锁定需求" ;
							dtRow["令单号码"] = theRow["令单号码"] ;
							dtRow["行号"] = theRow["行号"] ;							
							dtRow["令单原量"] = dr["令单原量"] ;
							dtRow["令单余量"] = dr["令单余量"] ;
							dtRow["预计现存量"] = (allocate - ((decimal) (dr["令单余量"]))) ;
							allocate -= (decimal) (dr["令单余量"]) ;
						}
						dr.Close() ;

			
						// Only the first distinct 审核日期/预入仓库 pair is read, and the row is added
						// only when such a record exists.
						sql = @"SELECT DISTINCT 审核日期, 预入仓库 FROM 生产控制_锁定子件
			WHERE (物料编号 = @ParentNo) AND (销售订单号 = @ParentID) AND (销售订单行号 = @ParentItem) AND (生产订单号 = @DocumentID) AND (生产订单行号 = @Item)" ;

						sc.CommandText = sql ;
						dr = sc.ExecuteReader() ;
						if (dr.Read())
						{
							dtRow["仓库代号"] = dr["预入仓库"] ;
							dtMain.Rows.Add(dtRow);
						}
						dr.Close() ;
						break;
					// The production orders the order pages write (类型 'M' or 'C') are counted. What is still
					// to come in (生产数量 less 完工数量) is added to the balance.
					case "0":	//审核生产订单
				
						sql = @"SELECT 生产数量, 完工数量, 预开工日, 预入仓库 FROM 生产控制_已审订单 WHERE ((类型 = 'M') OR (类型 = 'C')) AND 生产订单号=@DocumentID AND 行号=@Item" ;

						sc.CommandText = sql ;
						dr = sc.ExecuteReader() ;
						if (dr.Read())
						{
							dtRow["需求日期"] = theRow["供需日期"] ;
							dtRow["令单形态"] = "审核生产订单" ;
							dtRow["令单号码"] = theRow["令单号码"] ;
							dtRow["行号"] = theRow["行号"] ;
							dtRow["仓库代号"] = dr["预入仓库"] ;
							dtRow["令单原量"] = dr["生产数量"] ;
							dtRow["令单余量"] = (decimal) (dr["生产数量"]) - (decimal) (dr["完工数量"]) ;
							dtRow["预计现存量"] = (allocate + ((decimal) (dr["生产数量"]) - (decimal) (dr["完工数量"]))) ;
							allocate += (decimal) (dr["生产数量"]) - (decimal) (dr["完工数量"]) ;
							dtMain.Rows.Add(dtRow);
						}
						dr.Close() ;
						break;

					case "5":	//审核需求
				
						parentNo = theRow["物料编号"].ToString() ;
						parentID = theRow["预测单号"].ToString() ;
						parentItem = theRow["预测行号"].ToString() ;
						sc.Parameters.Add (new SqlParameter ("@ParentNo" , parentNo)) ;
						sc.Parameters.Add (new SqlParameter ("@ParentID" , parentID)) ;
						sc.Parameters.Add (new SqlParameter ("@ParentItem" , parentItem)) ;
						// Same pattern as case 8, but against 限额领料 matched on 子项编号.
						sql = @"SELECT ISNULL(SUM(应领数量 - 已领数量), 0) AS 令单余量, ISNULL(SUM(应领数量), 0) AS 令单原量,SUM(已领数量) AS 实收数量
					FROM 生产控制_限额领料 WHERE (子项编号 = @ParentNo) AND (销售订单号 = @ParentID) AND (销售订单行号 = @ParentItem) AND (生产订单号 = @DocumentID) AND (生产订单行号 = @Item)" ;

						sc.CommandText = sql ;
						dr = sc.ExecuteReader() ;
						if (dr.Read())
						{
							dtRow["需求日期"] = theRow["供需日期"] ;
							dtRow["令单形态"] = "审核需求" ;
							dtRow["令单号码"] = theRow["令单号码"] ;
							dtRow["行号"] = theRow["行号"] ;
							dtRow["令单原量"] = dr["令单原量"] ;
							dtRow["令单余量"] = dr["令单余量"] ;
							dtRow["预计现存量"] = (allocate - (Convert.ToDecimal (dr["令单余量"]))) ;
							allocate -= Convert.ToDecimal (dr["令单余量"]) ;
						}
						dr.Close() ;
			
						// The warehouse shown for this demand is the issuing warehouse 领料仓库.
						sql = @"SELECT  DISTINCT 领料仓库, 审核日期 FROM 生产控制_限额领料
			WHERE (子项编号 = @ParentNo) AND (销售订单号 = @ParentID) AND (销售订单行号 = @ParentItem) AND (生产订单号 = @DocumentID) AND (生产订单行号 = @Item)" ;

						sc.CommandText = sql ;
						dr = sc.ExecuteReader() ;
						if (dr.Read())
						{
							dtRow["仓库代号"] = dr["领料仓库"] ;
							dtMain.Rows.Add(dtRow);
						}
						dr.Close() ;
						break;
					case "1":	//审核采购
				
						// Remaining is 数量 − 验收数量 + 在检数量, converted by 采购库存比 when the units match;
						// for example 100, 60 and 10 with a ratio of 1 adds 50. The LEFT JOIN
						// keeps the line even if the supplier has no record.
						sql = @"SELECT 令单原量 = (CASE WHEN b.采购单位 = a.采购单位 THEN a.数量 * b.采购库存比
							ELSE a.数量 END),令单余量 = (CASE WHEN b.采购单位 = a.采购单位 THEN (a.数量 - a.验收数量 + a.在检数量) * b.采购库存比
							ELSE a.数量 - a.验收数量 + a.在检数量 END),
							a.收料仓库, a.预检日期,
					实收数量 = (CASE WHEN b.采购单位 = a.采购单位 THEN (a.验收数量 - a.在检数量)* b.采购库存比
							ELSE a.验收数量 - a.在检数量 END),c.供应商简称, a.供应商 FROM
						采购进货_订单子表 a INNER JOIN 物料档案_数量档案 b ON a.物料编号 = b.物料编号
							LEFT OUTER JOIN 基础信息_供应商档案 c ON a.供应商 = c.供应商编号
							WHERE ((a.采购订单号 = @DocumentID) AND (a.采购订单行号 = @Item))" ;

						sc.CommandText = sql ;
						dr = sc.ExecuteReader() ;
						if (dr.Read())
						{
							dtRow["需求日期"] = theRow["供需日期"] ;
							dtRow["令单形态"] = "审核采购" ;
							dtRow["令单号码"] = theRow["令单号码"] ;
							dtRow["仓库代号"] = dr["收料仓库"] ;
							dtRow["令单原量"] = dr["令单原量"] ;
							dtRow["令单余量"] = dr["令单余量"] ;
							dtRow["预计现存量"] = (allocate + (Convert.ToDecimal (dr["令单余量"]))) ;
							allocate += Convert.ToDecimal (dr["令单余量"]) ;
						}
						dr.Close() ;
			
						// The row is added only when this second lookup finds the line; the
						// balance was already changed by the first lookup.
						sql = @"SELECT 分类行号 FROM 采购进货_订单子表 WHERE (采购订单号 = @DocumentID) AND (采购订单行号 = @Item)" ;
						sc.CommandText = sql ;
						dr = sc.ExecuteReader() ;
						if (dr.Read())
						{
							dtRow["行号"] = dr["分类行号"] ;
							dtMain.Rows.Add(dtRow);
						}
						dr.Close() ;
						break;
				}						
			}

			theSqlConnection.Close();

			// With no rows, an alert is shown and the grid is not rebound.
			if (dtMain.Rows.Count == 0)
			{
				JSUtil.Alert (this , "无资料") ;
				return ;
			}


			DataGridPro1.DataSource = dtMain ;
			DataGridPro1.DataBind() ;
		}

		/// <summary>
		/// Sets up the grid on every request and adds one BoundColumn per name. Each DataField
		/// equals a column name of dtMain, which is what lets CalculateAllocate's table bind into
		/// them.
		/// </summary>
		private void queryfuture02_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection = false ;
			DataGridPro1.bAllowSelection = false ;
			DataGridPro1.Top = 110 ;
			DataGridPro1.Height = 0 ;
			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Bottom;
	
			
		
			string[] ColumnName={"需求日期","客户/厂商","令单形态","令单号码","行号","仓库代号","令单原量","令单余量","预计现存量"};
			for(int i=0;i<ColumnName.Length;i++)//////循环绑定列在DATAGRIDPRO上
			{
				BoundColumn dgcol=new BoundColumn();
				
				dgcol.HeaderText = ColumnName[i];
				dgcol.DataField = ColumnName[i];
				DataGridPro1.theDataGrid.Columns.Add(dgcol);/////绑定在DATAGRIDPRO上
			}
		}
	}
}
