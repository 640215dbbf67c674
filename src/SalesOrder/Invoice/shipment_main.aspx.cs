/*
 * Handles the header of a shipment record (transaction format '1') in the main frame. Almost
 * everything it does is triggered by Session flags that other frames set before this page is
 * posted. Page_Load checks those flags in a fixed order and acts only on the first one present. It
 * can load a selected record, check the header and pass defaults to the lines frame, save a lines
 * table passed back as Session["dtSave"], or run a toolbar event. InspectData guards every write
 * path: SaveShipment inserts the header and lines in one transaction, and SaveEdit updates only
 * the editable header columns.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// shipment_main 出货单表头：显示左侧所选的出货单；新增时检查表头、把税率、折扣率、仓库、客户和销售订单交给
	/// 明细页 shipment_addbom，取回明细表 dtSave 后写入 销售订单_出货主表 和 销售订单_出货子表（交易格式 1，状态 OP，
	/// 由 出货/退货结转库存 确认）。工具栏 shipment_top 以 Session 标志驱动本页。
	/// </summary>
	public class shipment_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.TextBox txtShipmentID;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtSaleOrderID;
		protected System.Web.UI.WebControls.TextBox txtSaleType;
		protected System.Web.UI.WebControls.TextBox txtDepot;
		protected System.Web.UI.WebControls.TextBox txtCurrency;
		protected System.Web.UI.WebControls.TextBox txtExchangeRate;
		protected System.Web.UI.WebControls.TextBox txtCess;
		protected System.Web.UI.WebControls.TextBox txtAgio;
		protected System.Web.UI.WebControls.TextBox txtSalesman;
		protected System.Web.UI.WebControls.TextBox txtInvoiceID;
		protected System.Web.UI.WebControls.TextBox txtSum;
		protected System.Web.UI.WebControls.TextBox txtMakeList;

		/// <summary>
		/// This connection is shared by all the queries on the page. Each query closes it before
		/// opening it, because Open on an open connection throws.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// All numbering calls below go through this instance: default numbers, prefix checks,
		/// uniqueness checks and issuing numbers.
		/// </summary>
		BodNumber BodNumber1 = new BodNumber("SHP","销售订单_出货主表","出货单号","1");

		//可输入的表头栏位
		private TextBox[] Boxes()
		{
			// The boxes the user can type into. State, total and creator are not in this list and
			// are only filled from data.
			return new TextBox[] {txtPrefix,txtShipmentID,txtDate,txtClientID,txtSaleOrderID,txtSaleType,txtDepot,txtCurrency,txtExchangeRate,txtCess,txtAgio,txtSalesman,txtInvoiceID};
		}

		/// <summary>
		/// bAdd opens every box. bEdit then decides each box and opens all of them except prefix,
		/// number, client and sales order. With both false, every box is read-only and grey. In add
		/// mode, a non-empty prefix locks the number box, because the number is issued from the
		/// prefix.
		/// </summary>
		private void EnableBoxes(bool bAdd,bool bEdit)
		{
			foreach (TextBox t in Boxes())
			{
				bool bOn = bAdd;
				if (bEdit)
				{
					// 修改时单号、客户、销售订单不可改
					bOn = (t!=txtPrefix && t!=txtShipmentID && t!=txtClientID && t!=txtSaleOrderID);
				}
				t.ReadOnly = !bOn;
				t.BackColor = bOn ? Color.White : Color.Silver;
			}
			if (bAdd && txtPrefix.Text.Trim()!="")
			{
				txtShipmentID.ReadOnly = true;
				txtShipmentID.BackColor = Color.Silver;
			}
		}

		private void ClearBoxes()
		{
			foreach (TextBox t in Boxes())
			{
				t.Text = "";
			}
			txtState.Text = "";
			txtSum.Text = "";
			txtMakeList.Text = "";
		}

		//新增时的缺省值
		private void SetDefault()
		{
			ClearBoxes();
			// DefaultNumber returns text that is split on ';' into prefix and number. Without a
			// ';', only the prefix is filled and the number stays blank.
			string[] Number = BodNumber1.DefaultNumber(Session["uid"].ToString()).Split(';');
			txtPrefix.Text = Number[0];
			txtShipmentID.Text = Number.Length > 1 ? Number[1] : "";
			txtDate.Text = System.DateTime.Today.ToShortDateString();
			txtSaleType.Text = "O.一般销售";
			txtCurrency.Text = "人民币";
			txtExchangeRate.Text = "1";
			txtState.Text = "OP.未更新库存";
			txtMakeList.Text = Session["uid"].ToString();
		}

		//显示出货单表头
		private void FillData(string strShipmentID)
		{
			// Reads one format-'1' header; when nothing matches, the boxes stay cleared. Status
			// 'CL' is shown as its label, and anything else is shown as OP. The number is stored
			// in ViewState even when it is not found, and SaveEdit and ExitEdit later use it.
			ClearBoxes();
			SqlCommand cmd = new SqlCommand("select 出货单号,单据日期,状态,客户编号,销售订单号,销售类型,货币名称,汇率,业务员,发票号码,金额合计,创建人 from 销售订单_出货主表 where 出货单号=@ShipmentID and 交易格式='1'",sqlConnection1);
			cmd.Parameters.Add(new SqlParameter("@ShipmentID",strShipmentID));
			sqlConnection1.Close();
			sqlConnection1.Open();
			SqlDataReader dr = cmd.ExecuteReader();
			if (dr.Read())
			{
				txtShipmentID.Text = dr["出货单号"].ToString().Trim();
				txtDate.Text = dr["单据日期"]==DBNull.Value ? "" : ((DateTime)dr["单据日期"]).ToShortDateString();
				txtState.Text = dr["状态"].ToString().Trim()=="CL" ? "CL.已更新库存" : "OP.未更新库存";
				txtClientID.Text = dr["客户编号"].ToString().Trim();
				txtSaleOrderID.Text = dr["销售订单号"].ToString().Trim();
				txtSaleType.Text = dr["销售类型"].ToString().Trim();
				txtCurrency.Text = dr["货币名称"].ToString().Trim();
				txtExchangeRate.Text = dr["汇率"].ToString();
				txtSalesman.Text = dr["业务员"].ToString().Trim();
				txtInvoiceID.Text = dr["发票号码"].ToString().Trim();
				txtSum.Text = dr["金额合计"].ToString();
				txtMakeList.Text = dr["创建人"].ToString().Trim();
			}
			dr.Close();
			sqlConnection1.Close();
			ViewState["strSelectMain"] = strShipmentID;
		}

		/// <summary>
		/// A single-parameter scalar lookup. An empty result and a NULL value both count as not
		/// found.
		/// </summary>
		private bool Exists(string strSql,string strValue)
		{
			SqlCommand cmd = new SqlCommand(strSql,sqlConnection1);
			cmd.Parameters.Add(new SqlParameter("@Value",strValue));
			sqlConnection1.Close();
			sqlConnection1.Open();
			object o = cmd.ExecuteScalar();
			sqlConnection1.Close();
			return o!=null && o!=DBNull.Value;
		}

		/// <summary>
		/// Shows the message, queues focus on the named box and returns false, so callers can write
		/// return Fail(...).
		/// </summary>
		private bool Fail(string strMessage,string strBox)
		{
			JSUtil.Alert(this,strMessage);
			JSUtil.ExecuteStartup(this,"window.document.all." + strBox + ".focus();");
			return false;
		}

		/// <summary>
		/// 检查表头；客户的税率、折扣率在栏位空白时带出，并以 float 留在 ViewState（明细页按 float 取用）。
		/// </summary>
		private bool InspectData(bool bEdit)
		{
			// The checks for a new record run first. The client must exist. The sales order is
			// optional but must exist when given. Then the prefix is checked, or, when there is no
			// prefix, the typed number must be unused. Date, warehouse and exchange rate are
			// checked for edits as well.
			string strClientID = GNUtil.GetPrePrefix(txtClientID.Text.Trim());
			if (!bEdit)
			{
				if (strClientID=="" || !Exists("select 客户编号 from 基础信息_客户档案 where 客户编号=@Value",strClientID))
				{
					return Fail("您输入的客户编号有误！","txtClientID");
				}
				if (txtSaleOrderID.Text.Trim()!="" && !Exists("select 销售订单号 from 销售订单_订单主表 where 销售订单号=@Value",txtSaleOrderID.Text.Trim()))
				{
					return Fail("您输入的销售订单号有误！","txtSaleOrderID");
				}
				// A true result from PrefixCheck is treated as a rejection here. The prefix-change
				// branch in Page_Load issues a number only when PrefixCheck is false.
				if (txtPrefix.Text.Trim()!="" && BodNumber1.PrefixCheck(txtPrefix.Text.Trim()))
				{
					return Fail("此前缀不存在或者被禁用，请重新输入！","txtPrefix");
				}
				if (txtPrefix.Text.Trim()=="" && txtShipmentID.Text.Trim()=="")
				{
					return Fail("出货单号不允许为空！","txtShipmentID");
				}
				// A typed number is checked for uniqueness only when there is no prefix. With a
				// prefix, the number is issued at save time.
				if (txtPrefix.Text.Trim()=="" && BodNumber1.IsExistNumber(txtShipmentID.Text.Trim()))
				{
					return Fail("您输入的出货单号已经被使用,请重新输入！","txtShipmentID");
				}
			}
			if (!IVUtil.InspectDate(txtDate.Text.Trim()))
			{
				return Fail("您输入的单据日期有误！","txtDate");
			}
			if (txtDepot.Text.Trim()!="" && !Exists("select 仓库编号 from 仓储库存_仓库编号 where 仓库编号=@Value",GNUtil.GetPrePrefix(txtDepot.Text.Trim())))
			{
				return Fail("您输入的仓库编号有误！","txtDepot");
			}
			try
			{
				// Called only to test the parse. A blank rate passes as NULL, and text that is not
				// a number throws into the catch.
				Number(txtExchangeRate.Text.Trim());
			}
			catch
			{
				return Fail("您输入的汇率有误！","txtExchangeRate");
			}
			// For a new record, a blank tax rate or discount rate box is filled from the client
			// master, and a box the user filled is kept. Edits skip this lookup.
			if (!bEdit && (txtCess.Text.Trim()=="" || txtAgio.Text.Trim()==""))
			{
				SqlCommand cmd = new SqlCommand("select 税率,折扣率 from 基础信息_客户档案 where 客户编号=@ClientID",sqlConnection1);
				cmd.Parameters.Add(new SqlParameter("@ClientID",strClientID));
				sqlConnection1.Close();
				sqlConnection1.Open();
				SqlDataReader dr = cmd.ExecuteReader();
				if (dr.Read())
				{
					if (txtCess.Text.Trim()=="") txtCess.Text = dr[0].ToString();
					if (txtAgio.Text.Trim()=="") txtAgio.Text = dr[1].ToString();
				}
				dr.Close();
				sqlConnection1.Close();
			}
			try
			{
				// The rates are stored as float because HandDefaults unboxes them as float.
				// Storing any other numeric type would make that cast throw.
				if (txtCess.Text.Trim()!="") ViewState["fCess"] = float.Parse(txtCess.Text.Trim());
				if (txtAgio.Text.Trim()!="") ViewState["fAgio"] = float.Parse(txtAgio.Text.Trim());
			}
			catch
			{
				return Fail("您输入的税率或折扣率有误！","txtCess");
			}
			return true;
		}

		//把表头的缺省值交给明细页
		private void HandDefaults()
		{
			// Rates are passed on only when InspectData has stored them, and the sales order only
			// when one is given. Session.Add replaces any existing value under the same key.
			if (ViewState["fCess"]!=null)
			{
				Session.Add("fCess",(float)ViewState["fCess"]);
			}
			if (ViewState["fAgio"]!=null)
			{
				Session.Add("fAgio",(float)ViewState["fAgio"]);
			}
			Session.Add("strClientID",GNUtil.GetPrePrefix(txtClientID.Text.Trim()));
			Session.Add("strStockID",txtDepot.Text.Trim());
			if (txtSaleOrderID.Text.Trim()!="")
			{
				Session.Add("strPostSaleOrderID",txtSaleOrderID.Text.Trim());
			}
		}

		/// <summary>
		/// Returns the trimmed text, or "" when the lines table has no such column. This lets
		/// SaveShipment work with tables that leave out optional columns.
		/// </summary>
		private string Cell(DataRow row,string strColumn)
		{
			return row.Table.Columns.Contains(strColumn) ? row[strColumn].ToString().Trim() : "";
		}

		/// <summary>
		/// Blank means NULL. Anything else goes through double.Parse, which throws on bad text.
		/// </summary>
		private object Number(string strValue)
		{
			if (strValue=="")
			{
				return DBNull.Value;
			}
			return double.Parse(strValue);
		}

		/// <summary>
		/// 写入表头和明细（一个事务）；明细栏位与 shipment_below 保存新增行时的对应相同。
		/// </summary>
		private int SaveShipment(DataTable dt)
		{
			// With a prefix, a new number is issued right before the insert. It is written back to
			// the box, so Page_Load can pass it on after the save.
			if (txtPrefix.Text.Trim()!="")
			{
				txtShipmentID.Text = BodNumber1.GetBodNumber(txtPrefix.Text.Trim());
			}
			string strShipmentID = txtShipmentID.Text.Trim();
			// The header totals add up 销售金额 and 税额 over the rows that have values. For example,
			// amounts 100 and 50.5 give 150.5.
			double fSum = 0, fTax = 0;
			foreach (DataRow row in dt.Rows)
			{
				if (Cell(row,"销售金额")!="") fSum += double.Parse(Cell(row,"销售金额"));
				if (Cell(row,"税额")!="") fTax += double.Parse(Cell(row,"税额"));
			}
			sqlConnection1.Close();
			sqlConnection1.Open();
			SqlTransaction tran = sqlConnection1.BeginTransaction();
			try
			{
				SqlCommand cmd = new SqlCommand("insert into 销售订单_出货主表 (出货单号,交易格式,销售类型,单据日期,客户编号,状态,创建人,销售订单号,发票号码,货币名称,金额合计,业务员,回执记录,应收账款,销售分析,汇率,税额)"
					+ " values (@ShipmentID,'1',@SaleType,@Date,@ClientID,'OP',@Maker,@SaleOrderID,@InvoiceID,@Currency,@Sum,@Salesman,'N','N','N',@Rate,@Tax)",sqlConnection1,tran);
				cmd.Parameters.Add(new SqlParameter("@ShipmentID",strShipmentID));
				cmd.Parameters.Add(new SqlParameter("@SaleType",txtSaleType.Text.Trim()));
				cmd.Parameters.Add(new SqlParameter("@Date",DateTime.Parse(txtDate.Text.Trim())));
				cmd.Parameters.Add(new SqlParameter("@ClientID",GNUtil.GetPrePrefix(txtClientID.Text.Trim())));
				cmd.Parameters.Add(new SqlParameter("@Maker",Session["uid"].ToString()));
				cmd.Parameters.Add(new SqlParameter("@SaleOrderID",txtSaleOrderID.Text.Trim()));
				cmd.Parameters.Add(new SqlParameter("@InvoiceID",txtInvoiceID.Text.Trim()));
				cmd.Parameters.Add(new SqlParameter("@Currency",GNUtil.GetPrePrefix(txtCurrency.Text.Trim())));
				cmd.Parameters.Add(new SqlParameter("@Sum",fSum));
				cmd.Parameters.Add(new SqlParameter("@Salesman",GNUtil.GetPrePrefix(txtSalesman.Text.Trim())));
				cmd.Parameters.Add(new SqlParameter("@Rate",Number(txtExchangeRate.Text.Trim())));
				cmd.Parameters.Add(new SqlParameter("@Tax",fTax));
				cmd.ExecuteNonQuery();

				int iRow = 0;
				foreach (DataRow row in dt.Rows)
				{
					if (Cell(row,"物料编号")=="")
					{
						continue;
					}
					iRow++;
					cmd = new SqlCommand("insert into 销售订单_出货子表 (出货单号,交易格式,行号,库存,销售订单号,销售订单行号,物料编号,客户物料编号,仓库编号,批次编号,库存单位,辅助量,数量,单价,金额,税率,折扣率,含税单价,税额,价税合计,原因码,备注,状态)"
						+ " values (@ShipmentID,'1',@Row,@Stock,@SaleOrderID,@SaleOrderRow,@BomID,@ClientBomID,@DepotID,@BatchID,@Unit,@Aux,@Qty,@Price,@Amount,@Cess,@Agio,@TaxPrice,@Tax,@Total,@Reason,@Remark,'OP')",sqlConnection1,tran);
					cmd.Parameters.Add(new SqlParameter("@ShipmentID",strShipmentID));
					cmd.Parameters.Add(new SqlParameter("@Row",iRow));
					// Any stock value other than "N.非库存" is stored as 'S'.
					cmd.Parameters.Add(new SqlParameter("@Stock",Cell(row,"库存")=="N.非库存" ? "N" : "S"));
					cmd.Parameters.Add(new SqlParameter("@SaleOrderID",Cell(row,"销售订单号码")));
					cmd.Parameters.Add(new SqlParameter("@SaleOrderRow",Number(Cell(row,"销售订单行号"))));
					cmd.Parameters.Add(new SqlParameter("@BomID",Cell(row,"物料编号")));
					cmd.Parameters.Add(new SqlParameter("@ClientBomID",Cell(row,"客户物料编号")));
					// The warehouse code and reason code keep only the text before the first '.',
					// so "A01.x" becomes "A01". A value without a '.' is kept whole.
					cmd.Parameters.Add(new SqlParameter("@DepotID",Cell(row,"仓库编号").Split('.')[0]));
					cmd.Parameters.Add(new SqlParameter("@BatchID",Cell(row,"批号")));
					cmd.Parameters.Add(new SqlParameter("@Unit",Cell(row,"单位")));
					cmd.Parameters.Add(new SqlParameter("@Aux",Number(Cell(row,"辅助量"))));
					cmd.Parameters.Add(new SqlParameter("@Qty",Number(Cell(row,"数量"))));
					cmd.Parameters.Add(new SqlParameter("@Price",Number(Cell(row,"不含税单价"))));
					cmd.Parameters.Add(new SqlParameter("@Amount",Number(Cell(row,"销售金额"))));
					cmd.Parameters.Add(new SqlParameter("@Cess",Number(Cell(row,"税率"))));
					cmd.Parameters.Add(new SqlParameter("@Agio",Number(Cell(row,"折扣率"))));
					cmd.Parameters.Add(new SqlParameter("@TaxPrice",Number(Cell(row,"含税单价"))));
					cmd.Parameters.Add(new SqlParameter("@Tax",Number(Cell(row,"税额"))));
					cmd.Parameters.Add(new SqlParameter("@Total",Number(Cell(row,"价税合计"))));
					cmd.Parameters.Add(new SqlParameter("@Reason",Cell(row,"原因码").Split('.')[0]));
					cmd.Parameters.Add(new SqlParameter("@Remark",Cell(row,"备注")));
					cmd.ExecuteNonQuery();
				}
				tran.Commit();
			}
			catch(Exception err)
			{
				// A failure in any insert rolls back the header and all lines together, shows the
				// error text and returns -1.
				tran.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + err.Message);
				return -1;
			}
			sqlConnection1.Close();
			DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 277, null, "增加出货单成功！");
			return 0;
		}

		//修改表头
		private int SaveEdit()
		{
			// With no loaded record there is nothing to update, and -1 is returned without a
			// message. Only date, sale type, currency, rate, salesman and invoice number change
			// here; lines are not touched.
			if (ViewState["strSelectMain"]==null)
			{
				return -1;
			}
			SqlCommand cmd = new SqlCommand("update 销售订单_出货主表 set 单据日期=@Date,销售类型=@SaleType,货币名称=@Currency,汇率=@Rate,业务员=@Salesman,发票号码=@InvoiceID where 出货单号=@ShipmentID and 交易格式='1'",sqlConnection1);
			cmd.Parameters.Add(new SqlParameter("@Date",DateTime.Parse(txtDate.Text.Trim())));
			cmd.Parameters.Add(new SqlParameter("@SaleType",txtSaleType.Text.Trim()));
			cmd.Parameters.Add(new SqlParameter("@Currency",GNUtil.GetPrePrefix(txtCurrency.Text.Trim())));
			cmd.Parameters.Add(new SqlParameter("@Rate",Number(txtExchangeRate.Text.Trim())));
			cmd.Parameters.Add(new SqlParameter("@Salesman",GNUtil.GetPrePrefix(txtSalesman.Text.Trim())));
			cmd.Parameters.Add(new SqlParameter("@InvoiceID",txtInvoiceID.Text.Trim()));
			cmd.Parameters.Add(new SqlParameter("@ShipmentID",ViewState["strSelectMain"].ToString()));
			sqlConnection1.Close();
			sqlConnection1.Open();
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception err)
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + err.Message);
				return -1;
			}
			sqlConnection1.Close();
			DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 277, null, "修改出货单成功！");
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!IsPostBack)
			{
				// The first load starts fully read-only.
				EnableBoxes(false,false);
			}
			//左侧选中出货单
			if (Session["strSelectMain"]!=null)
			{
				// Selecting a record takes priority over every other flag and ends the request
				// once the record is shown.
				string s = Session["strSelectMain"].ToString();
				Session.Remove("strSelectMain");
				FillData(s);
				EnableBoxes(false,false);
				return;
			}
			//新增行：检查表头，交给明细页
			if (Session["AddRow"]!=null)
			{
				// The flag is removed, then added back only when the header passes, just before
				// the lines frame's form is submitted through JSUtil.SubmitForm.
				Session.Remove("AddRow");
				if (InspectData(false))
				{
					HandDefaults();
					Session.Add("AddRow","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].shipment_addbom");
				}
				return;
			}
			//修改时新增行
			if (Session["AddRowByEdit"]!=null)
			{
				Session.Remove("AddRowByEdit");
				if (InspectData(true))
				{
					HandDefaults();
					Session.Add("AddRowByEdit","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].shipment_below");
				}
				return;
			}
			//明细页交回要保存的明细
			if (Session["dtSave"]!=null)
			{
				// The lines table arrives through Session and is used once. The header is checked
				// again before saving. On success, a success flag and the new number are left in
				// Session for the toolbar frame.
				DataTable dtSave = (DataTable)Session["dtSave"];
				Session.Remove("dtSave");
				if (InspectData(false) && SaveShipment(dtSave)!=-1)
				{
					Session.Add("SaveSucceed","yes");
					Session.Add("strShipmentID",txtShipmentID.Text.Trim());
					EnableBoxes(false,false);
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].shipment_top");
				}
				return;
			}
			//保存新增：表头无误时由明细页交回明细
			if (Session["SaveAdd"]!=null)
			{
				// This only checks the header and sets SaveAdd again before submitting the lines
				// frame. The actual write happens in the dtSave branch above, in a later request,
				// once the table appears in Session.
				Session.Remove("SaveAdd");
				if (InspectData(false))
				{
					Session.Add("SaveAdd","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].shipment_addbom");
				}
				return;
			}
			if (Session["Event"]!=null)
			{
				string strEvent = Session["Event"].ToString();
				if (strEvent=="Add")
				{
					Session.Remove("Event");
					SetDefault();
					EnableBoxes(true,false);
				}
				else if (strEvent=="Edit")
				{
					// shipment_below 也读这个事件，由它移除
					EnableBoxes(false,true);
				}
				else if (strEvent=="ExitAdd")
				{
					Session.Remove("Event");
					ClearBoxes();
					EnableBoxes(false,false);
				}
				else if (strEvent=="ExitEdit")
				{
					Session.Remove("Event");
					if (ViewState["strSelectMain"]!=null)
					{
						// Leaving edit mode reloads the stored record, which throws away any
						// unsaved changes in the boxes.
						FillData(ViewState["strSelectMain"].ToString());
					}
					EnableBoxes(false,false);
				}
				else if (strEvent=="SaveEdit")
				{
					Session.Remove("Event");
					// Saving an edit checks the header without the rules for a new record. The
					// success flag for the toolbar is set only when the update succeeds.
					if (InspectData(true) && SaveEdit()!=-1)
					{
						EnableBoxes(false,false);
						Session.Add("SaveSuccessByEdit","yes");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].shipment_top");
					}
				}
				return;
			}
			//前缀改变时重取单号
			if (IsPostBack && !txtPrefix.ReadOnly)
			{
				// A new number is fetched only when PrefixCheck accepts the prefix (returns
				// false). The boxes are then re-enabled, and EnableBoxes locks the number box
				// again.
				if (txtPrefix.Text.Trim()!="" && !BodNumber1.PrefixCheck(txtPrefix.Text.Trim()))
				{
					txtShipmentID.Text = BodNumber1.GetBodNumber(txtPrefix.Text.Trim());
				}
				EnableBoxes(true,false);
			}
		}

		#region Web Form Designer generated code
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
		}
		#endregion
	}
}
