/*
 * Shows and edits the line items of one return record (transaction format '2') in the lower frame.
 * The working rows are kept as a string DataTable in ViewState so they survive postbacks.
 * Page_Load first copies posted inputs back into that table, then applies the query-string
 * actions: strLeft reloads the rows for a chosen record, and Event turns on edit mode, adds or
 * drops a row, or saves. A save reads the header array from Session["strMainData"], checks the
 * rows with InspectLines and writes the header and lines in one transaction through Save. Render
 * runs last, so the HTML table always shows what the request changed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// cancel_below 退货明细：显示左侧所选退货单的明细（?strLeft=）；增行、删行、修改时明细可输入；
	/// ?Event=Add_Save / Edit_Save 时以 cancel_main 放在 Session["strMainData"] 的表头与本页明细一起写入
	/// 销售订单_出货主表 / 出货子表（交易格式 2，状态 OP，由 出货/退货结转库存 确认）。
	/// </summary>
	public class cancel_below : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblLines;

		/// <summary>
		/// This one connection is shared by every database helper below. Each helper calls Close
		/// before Open, because Open on a connection that is already open throws.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//明细栏位：表单输入名、标题、子表栏位
		private static readonly string[] strInputs = {"bom","depot","batch","qty","price","reason","remark"};
		/// <summary>
		/// The three arrays are parallel, so index i of strInputs, strHeaders and strFields is the
		/// same column. NewLines, LoadLines, ReadLines and Render all rely on this match by
		/// position. For example, index 3 is the quantity column, which is posted as qty0, qty1 and
		/// so on.
		/// </summary>
		private static readonly string[] strHeaders = {"物料编号","仓库编号","批次编号","数量","单价","原因码","备注"};
		private static readonly string[] strFields = {"物料编号","仓库编号","批次编号","数量","单价","原因码","备注"};

		/// <summary>
		/// Column order follows strFields, and every column is typed string, so a blank input is
		/// held as "". Numeric checks happen later, in InspectLines.
		/// </summary>
		private DataTable NewLines()
		{
			DataTable dt = new DataTable("Lines");
			foreach (string s in strFields)
			{
				dt.Columns.Add(new DataColumn(s,typeof(string)));
			}
			return dt;
		}

		/// <summary>
		/// Creates the working table in ViewState on first use. Callers change the returned table
		/// in place, and the change persists because ViewState holds that same object.
		/// </summary>
		private DataTable Lines
		{
			get
			{
				if (ViewState["dtLines"]==null)
				{
					ViewState["dtLines"] = NewLines();
				}
				return (DataTable)ViewState["dtLines"];
			}
		}

		/// <summary>
		/// Edit mode is true exactly when the ViewState key is present; setting it to false removes
		/// the key.
		/// </summary>
		private bool bEdit
		{
			get { return ViewState["Edit"]!=null; }
			set { if (value) ViewState["Edit"] = "yes"; else ViewState.Remove("Edit"); }
		}

		//读取退货单明细
		private void LoadLines(string strCancelID)
		{
			// Replaces the working table completely. Rows are read in 行号 order, so table index r
			// is saved line r+1. Every value is trimmed to a string, and a NULL column becomes "".
			DataTable dt = NewLines();
			SqlCommand cmd = new SqlCommand("select 物料编号,仓库编号,批次编号,数量,单价,原因码,备注 from 销售订单_出货子表 where 交易格式='2' and 出货单号=@CancelID order by 行号",sqlConnection1);
			cmd.Parameters.Add(new SqlParameter("@CancelID",strCancelID));
			sqlConnection1.Close();
			sqlConnection1.Open();
			SqlDataReader dr = cmd.ExecuteReader();
			while (dr.Read())
			{
				DataRow row = dt.NewRow();
				for (int i=0;i<strFields.Length;i++)
				{
					row[i] = dr[i].ToString().Trim();
				}
				dt.Rows.Add(row);
			}
			dr.Close();
			sqlConnection1.Close();
			ViewState["dtLines"] = dt;
		}

		//输入中的明细取回表中
		private void ReadLines()
		{
			// Posted inputs are named as a field prefix plus the row index (bom0, qty2 and so on),
			// the same names Render writes. When a field is not posted, the stored value is left
			// unchanged.
			DataTable dt = Lines;
			for (int r=0;r<dt.Rows.Count;r++)
			{
				for (int i=0;i<strInputs.Length;i++)
				{
					string s = Request.Form[strInputs[i] + r.ToString()];
					if (s!=null)
					{
						dt.Rows[r][i] = s.Trim();
					}
				}
			}
		}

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
		/// Empty text passes only when bMust is false. Otherwise the text must parse as a double
		/// that is zero or more, so "-1" and "abc" both fail. Parsing uses the server's current
		/// culture.
		/// </summary>
		private static bool IsNumber(string s,bool bMust)
		{
			if (s=="")
			{
				return !bMust;
			}
			try
			{
				return double.Parse(s) >= 0;
			}
			catch
			{
				return false;
			}
		}

		//检查明细
		private bool InspectLines()
		{
			// Stops at the first bad row and reports it by its 1-based position, so row index 2 is
			// shown as 第3行. The warehouse code goes through GNUtil.GetPrePrefix before the lookup,
			// the same transform Save applies when storing it.
			DataTable dt = Lines;
			if (dt.Rows.Count==0)
			{
				JSUtil.Alert(this,"请增加记录行！");
				return false;
			}
			for (int r=0;r<dt.Rows.Count;r++)
			{
				string strRow = "第" + (r+1).ToString() + "行";
				if (!Exists("select 物料编号 from 物料档案_基本档案 where 物料编号=@Value",dt.Rows[r]["物料编号"].ToString()))
				{
					JSUtil.Alert(this,strRow + "物料编号有误！");
					return false;
				}
				if (!Exists("select 仓库编号 from 仓储库存_仓库编号 where 仓库编号=@Value",GNUtil.GetPrePrefix(dt.Rows[r]["仓库编号"].ToString())))
				{
					JSUtil.Alert(this,strRow + "仓库编号有误！");
					return false;
				}
				if (!IsNumber(dt.Rows[r]["数量"].ToString(),true) || !IsNumber(dt.Rows[r]["单价"].ToString(),false))
				{
					JSUtil.Alert(this,strRow + "数量或单价有误！");
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Maps null or "" to DBNull.Value, so optional text columns are stored as NULL instead of
		/// empty strings.
		/// </summary>
		private static object Value(string s)
		{
			if (s==null || s=="")
			{
				return DBNull.Value;
			}
			return s;
		}

		/// <summary>
		/// Uses the same empty-to-NULL rule for numeric columns. Non-empty text goes through
		/// double.Parse and throws if it is invalid; inside Save's transaction that throw causes
		/// the rollback.
		/// </summary>
		private static object Number(string s)
		{
			if (s==null || s=="")
			{
				return DBNull.Value;
			}
			return double.Parse(s);
		}

		/// <summary>
		/// 写入表头与明细。Common 为 cancel_main.SaveData 的顺序：0 退货单号 1 日期 2 销售订单号 3 出货单号
		/// 5 客户 6 业务员 10 货币 11 汇率 18 销售类型 21 发票号码；修改时只改表头的可改栏位并重写明细。
		/// </summary>
		private int Save(string[] Common,bool bAdd)
		{
			// On add, the number comes from the header array. On edit, it comes from the record
			// loaded through strLeft.
			string strCancelID = bAdd ? Common[0].Trim() : ViewState["strCancelID"].ToString();
			DataTable dt = Lines;
			// The header total is quantity × price, summed over the rows that have a price. For
			// example, rows (2, 5.5) and (3, blank) give 11. InspectLines must run first, because
			// a bad quantity would throw here before the transaction starts.
			double fSum = 0;
			foreach (DataRow row in dt.Rows)
			{
				if (row["单价"].ToString()!="")
				{
					fSum += double.Parse(row["数量"].ToString()) * double.Parse(row["单价"].ToString());
				}
			}
			// A header date that is blank or invalid falls back to today instead of failing the
			// save.
			DateTime dDate = IVUtil.InspectDate(Common[1]) ? DateTime.Parse(Common[1]) : DateTime.Today;
			sqlConnection1.Close();
			sqlConnection1.Open();
			SqlTransaction tran = sqlConnection1.BeginTransaction();
			try
			{
				SqlCommand cmd;
				// Only an add sets the sale type (O.一般销售 when blank), client, creator, sales order
				// and shipment references. An edit leaves those header columns as they were.
				if (bAdd)
				{
					cmd = new SqlCommand("insert into 销售订单_出货主表 (出货单号,交易格式,销售类型,单据日期,客户编号,状态,创建人,销售订单号,发票号码,货币名称,金额合计,业务员,回执记录,应收账款,销售分析,汇率,退出单号)"
						+ " values (@CancelID,'2',@SaleType,@Date,@ClientID,'OP',@Maker,@SaleOrderID,@InvoiceID,@Currency,@Sum,@Salesman,'N','N','N',@Rate,@ShipmentID)",sqlConnection1,tran);
					cmd.Parameters.Add(new SqlParameter("@SaleType",Common[18]==null || Common[18]=="" ? "O.一般销售" : Common[18]));
					cmd.Parameters.Add(new SqlParameter("@ClientID",Value(Common[5])));
					cmd.Parameters.Add(new SqlParameter("@Maker",Session["uid"].ToString()));
					cmd.Parameters.Add(new SqlParameter("@SaleOrderID",Value(Common[2])));
					cmd.Parameters.Add(new SqlParameter("@ShipmentID",Value(Common[3])));
				}
				else
				{
					// The edit updates the header only when the record is still in status 'OP'.
					cmd = new SqlCommand("update 销售订单_出货主表 set 单据日期=@Date,发票号码=@InvoiceID,货币名称=@Currency,金额合计=@Sum,业务员=@Salesman,汇率=@Rate where 交易格式='2' and 出货单号=@CancelID and 状态='OP'",sqlConnection1,tran);
				}
				cmd.Parameters.Add(new SqlParameter("@CancelID",strCancelID));
				cmd.Parameters.Add(new SqlParameter("@Date",dDate));
				cmd.Parameters.Add(new SqlParameter("@InvoiceID",Value(Common[21])));
				cmd.Parameters.Add(new SqlParameter("@Currency",Value(Common[10])));
				cmd.Parameters.Add(new SqlParameter("@Sum",fSum));
				cmd.Parameters.Add(new SqlParameter("@Salesman",Value(Common[6])));
				cmd.Parameters.Add(new SqlParameter("@Rate",Number(Common[11])));
				cmd.ExecuteNonQuery();

				// Lines are rewritten, not compared. All existing rows for this number are
				// deleted, then the table is inserted again with 行号 1..n in table order, so
				// removed rows disappear and changes in order take effect.
				cmd = new SqlCommand("delete from 销售订单_出货子表 where 交易格式='2' and 出货单号=@CancelID",sqlConnection1,tran);
				cmd.Parameters.Add(new SqlParameter("@CancelID",strCancelID));
				cmd.ExecuteNonQuery();
				for (int r=0;r<dt.Rows.Count;r++)
				{
					DataRow row = dt.Rows[r];
					// The subquery links each line to the lowest sales order line number for the
					// same item on the referenced format-'1' shipment and sales order. When
					// nothing matches, it yields NULL.
					cmd = new SqlCommand("insert into 销售订单_出货子表 (出货单号,交易格式,行号,物料编号,仓库编号,批次编号,数量,单价,金额,原因码,备注,销售订单号,销售订单行号,库存,状态)"
						+ " values (@CancelID,'2',@Row,@BomID,@DepotID,@BatchID,@Qty,@Price,@Amount,@Reason,@Remark,@SaleOrderID,"
						+ "(select min(销售订单行号) from 销售订单_出货子表 where 交易格式='1' and 出货单号=@ShipmentID and 物料编号=@BomID and 销售订单号=@SaleOrderID),'S','OP')",sqlConnection1,tran);
					cmd.Parameters.Add(new SqlParameter("@CancelID",strCancelID));
					cmd.Parameters.Add(new SqlParameter("@Row",r+1));
					cmd.Parameters.Add(new SqlParameter("@BomID",row["物料编号"].ToString()));
					cmd.Parameters.Add(new SqlParameter("@DepotID",GNUtil.GetPrePrefix(row["仓库编号"].ToString())));
					cmd.Parameters.Add(new SqlParameter("@BatchID",Value(row["批次编号"].ToString())));
					cmd.Parameters.Add(new SqlParameter("@Qty",Number(row["数量"].ToString())));
					cmd.Parameters.Add(new SqlParameter("@Price",Number(row["单价"].ToString())));
					// Amount is quantity × price (4 × 2.5 gives 10), or NULL when the price is
					// blank. This is the same rule used for fSum.
					cmd.Parameters.Add(new SqlParameter("@Amount",row["单价"].ToString()=="" ? DBNull.Value : (object)(double.Parse(row["数量"].ToString()) * double.Parse(row["单价"].ToString()))));
					cmd.Parameters.Add(new SqlParameter("@Reason",Value(GNUtil.GetPrePrefix(row["原因码"].ToString()))));
					cmd.Parameters.Add(new SqlParameter("@Remark",Value(row["备注"].ToString())));
					cmd.Parameters.Add(new SqlParameter("@SaleOrderID",Value(Common[2])));
					cmd.Parameters.Add(new SqlParameter("@ShipmentID",Value(Common[3])));
					cmd.ExecuteNonQuery();
				}
				tran.Commit();
			}
			catch(Exception err)
			{
				// Any failing statement rolls back the header and the lines together, shows the
				// error text and returns -1. ViewState["strCancelID"] is not updated in that case.
				tran.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + err.Message);
				return -1;
			}
			sqlConnection1.Close();
			DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 268, null, bAdd ? "增加退货单成功！" : "修改退货单成功！");
			// Kept so that Page_Load can point the main frame at the saved number.
			ViewState["strCancelID"] = strCancelID;
			return 0;
		}

		/// <summary>
		/// Returns true only when the record exists and its trimmed status is 'CL'. A missing
		/// record counts as not closed.
		/// </summary>
		private bool IsClosed(string strCancelID)
		{
			SqlCommand cmd = new SqlCommand("select 状态 from 销售订单_出货主表 where 交易格式='2' and 出货单号=@CancelID",sqlConnection1);
			cmd.Parameters.Add(new SqlParameter("@CancelID",strCancelID));
			sqlConnection1.Close();
			sqlConnection1.Open();
			object o = cmd.ExecuteScalar();
			sqlConnection1.Close();
			return o!=null && o.ToString().Trim()=="CL";
		}

		//明细表格（修改时为输入框）
		private void Render()
		{
			// Writes raw HTML into the label, with cell values HTML-encoded. In edit mode each
			// cell becomes an input named the way ReadLines expects. The item column also gets a
			// double-click hook that carries the row index.
			DataTable dt = Lines;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("<TABLE id=\"tblLines\" border=\"1\" cellSpacing=\"0\" cellPadding=\"1\" width=\"100%\" style=\"FONT-SIZE: 9pt; BORDER-COLLAPSE: collapse\"><TR><TH>行号</TH>");
			foreach (string s in strHeaders)
			{
				sb.Append("<TH>" + s + "</TH>");
			}
			sb.Append("</TR>");
			for (int r=0;r<dt.Rows.Count;r++)
			{
				sb.Append("<TR><TD>" + (r+1).ToString() + "</TD>");
				for (int i=0;i<strInputs.Length;i++)
				{
					string v = HttpUtility.HtmlEncode(dt.Rows[r][i].ToString());
					if (bEdit)
					{
						sb.Append("<TD><INPUT type=\"text\" style=\"WIDTH: 100%; FONT-SIZE: 9pt\" name=\"" + strInputs[i] + r.ToString() + "\" value=\"" + v + "\"" + (i==0 ? " ondblclick=\"dblClickBomID(" + r.ToString() + ")\"" : "") + "></TD>");
					}
					else
					{
						sb.Append("<TD>" + v + "</TD>");
					}
				}
				sb.Append("</TR>");
			}
			sb.Append("</TABLE>");
			lblLines.Text = sb.ToString();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Posted inputs must be copied into Lines before any event runs, so that AddRow,
			// DelRow and the saves act on what the user typed.
			if (IsPostBack && bEdit)
			{
				ReadLines();
			}
			//物料公共选择交回的物料放进所双击的行
			if (Request.QueryString["PickBomID"]!=null)
			{
				JSUtil.ExecuteBlock(this, "cancel_below.action=\"cancel_below.aspx\"");
				int iRow = int.Parse(Request.QueryString["PickBomID"]);
				// The picked item is applied only in edit mode and only when the index is within
				// range. The session value is removed in every case, so it cannot land in a later
				// row.
				if (Session["BomID"]!=null && bEdit && iRow < Lines.Rows.Count)
				{
					Lines.Rows[iRow]["物料编号"] = Session["BomID"].ToString();
				}
				Session.Remove("BomID");
			}
			if (Request.QueryString["strLeft"]!=null)
			{
				JSUtil.ExecuteBlock(this, "cancel_below.action=\"cancel_below.aspx\"");
				// Choosing a record resets edit mode and the working table. A blank strLeft leaves
				// the page empty, with no current number.
				bEdit = false;
				ViewState.Remove("strCancelID");
				ViewState.Remove("dtLines");
				if (Request.QueryString["strLeft"].Trim()!="")
				{
					ViewState["strCancelID"] = Request.QueryString["strLeft"].Trim();
					LoadLines(ViewState["strCancelID"].ToString());
				}
			}
			if (Request.QueryString["Event"]!=null)
			{
				JSUtil.ExecuteBlock(this, "cancel_below.action=\"cancel_below.aspx\"");
				switch (Request.QueryString["Event"])
				{
					case "Edit":
						// Editing is refused for a record that is already 'CL'. When there is no
						// current record, edit mode is simply turned on.
						if (ViewState["strCancelID"]!=null && IsClosed(ViewState["strCancelID"].ToString()))
						{
							JSUtil.Alert(this,"本单据已经确认，不可修改或删除！");
							break;
						}
						bEdit = true;
						break;
					case "AddRow":
						bEdit = true;
						DataRow row = Lines.NewRow();
						// 新行沿用上一行的仓库
						row["仓库编号"] = Lines.Rows.Count>0 ? Lines.Rows[Lines.Rows.Count-1]["仓库编号"].ToString() : "";
						Lines.Rows.Add(row);
						break;
					case "DelRow":
						// Removes only the last row; when there are no rows it does nothing.
						if (Lines.Rows.Count>0)
						{
							Lines.Rows.RemoveAt(Lines.Rows.Count-1);
						}
						break;
					case "Add_Save":
					case "Edit_Save":
						bool bAdd = Request.QueryString["Event"]=="Add_Save";
						// The header array is used once: it is removed from Session right after it
						// is read, so a refresh cannot save it again.
						string[] Common = (string[])Session["strMainData"];
						Session.Remove("strMainData");
						if (Common==null || (bAdd && Common[0].Trim()=="") || (!bAdd && ViewState["strCancelID"]==null))
						{
							JSUtil.Alert(this,"退货单号不允许为空！");
							break;
						}
						// Save runs only when every line passes. On success, edit mode ends and
						// the other frames are reloaded, with the main frame pointed at the saved
						// number in URL-encoded form.
						if (InspectLines() && Save(Common,bAdd)!=-1)
						{
							bEdit = false;
							string strCancelID = Server.UrlEncode(ViewState["strCancelID"].ToString());
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"cancel_top.aspx?Event=" + (bAdd ? "AddSuccess" : "EditSuccess") + "\";");
							JSUtil.ExecuteStartup(this,"parent.leftposition.cols='122,84%';");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_left\"].location=\"cancel_left.aspx\";");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"cancel_main.aspx?strLeft=" + strCancelID + "\";");
						}
						break;
				}
			}
			Render();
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
