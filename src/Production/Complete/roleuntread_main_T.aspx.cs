/*
 * Runs the header frame of a process material-return slip and coordinates with the detail frame
 * frame_main_B only through Session keys and client-side scripts. On each request Page_Load acts
 * on a single signal, checked in a fixed order: the operation-picker result in
 * Session["Row_infor"], the double-click query string, a slip picked from the list, a pending
 * close event, and then the toolbar command in Session["Flag"]. end_Add checks the header before
 * the detail frame may start entering lines. Save writes the header and replaces all of the slip's
 * detail rows in one transaction, using the DataTable the detail frame left in
 * Session["DTable_new"].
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

namespace brametra.Production.Complete
{
	/// <summary>
	/// 工序退料的单头（frame_main_T）：退料代号、退料日期、生产订单号、行号、工序代号、工序号。
	/// 顶部工具栏和明细（frame_main_B）通过 Session["Flag"] 传来命令；保存时写入
	/// 仓储库存_业务主表/子表（业务编号 8102，有订单 R，状态 OP），由退料确认（有订单）确认。
	/// </summary>
	public class roleuntread_main_T : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox TextBox7;
		/// <summary>
		/// Control_Init, end_Add and Save share this connection; each opens it and closes it again
		/// within the same call on its normal path.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A request without a logged-in user id goes to the login page before any of the
			// Session signals below is consumed.
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Only the first GET locks the header; on postbacks the ReadOnly state from the
			// previous request is kept, so a header being entered stays editable.
			if(!IsPostBack)
				SetEditable(false);

			//任务工序选择对话框返回
			if(Session["Row_infor"]!=null)
			{
				// The picker leaves four strings in a fixed order: production order, order line,
				// operation code and operation number. Removing the key applies them only once,
				// and the return skips any toolbar command on this request.
				string[] row = (string[])Session["Row_infor"];
				Session.Remove("Row_infor");
				TextBox3.Text = row[0];
				TextBox4.Text = row[1];
				TextBox5.Text = row[2];
				TextBox7.Text = row[3];
				return;
			}

			if(Request.QueryString["db"]=="true")
			{
				// The form action is reset to db=false so the next postback does not reopen the
				// picker; the picker opens only when TextBox3 was double-clicked while the header
				// is editable.
				JSUtil.ExecuteBlock(this,"window.document.roleuntread_main_T.action=\"roleuntread_main_T.aspx?db=false\";");
				if(Request.QueryString["txtdb"]=="TextBox3" && !TextBox3.ReadOnly)
					JSUtil.OpenDialog(this,"rolemateriel_chooseproduce_dialog.aspx",550,400,"roleuntread_main_T");
				return;
			}

			//左边列表选中的退料单：strNumber = 退料代号,退料日期,状态,
			if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="null")
			{
				// The list passes a comma list whose first field is the return number, for example
				// only "R7" is looked up from "R7,...". Resetting the action to strNumber=null
				// stops later postbacks from reloading the slip over the user's edits.
				JSUtil.ExecuteBlock(this,"window.document.roleuntread_main_T.action=\"roleuntread_main_T.aspx?strNumber=null\";");
				Control_Init(Request.QueryString["strNumber"].Split(',')[0]);
				return;
			}

			if(Session["Event"]!=null && Session["Event"].ToString()=="Clos_Window")
			{
				Session.Remove("Event");
				// The close event is put back into Session so that the detail frame, which is
				// submitted next, can read it as well.
				Session.Add("Event","Clos_Window");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].roleuntread_main_B");
				return;
			}

			if(Session["Flag"]!=null)
			{
				string flag = Session["Flag"].ToString();
				// The flag is removed before it is acted on, so each toolbar command runs only
				// once even if this page posts again.
				Session.Remove("Flag");
				switch(flag)
				{
					case "bg_Add":
						Clear();
						TextBox2.Text = DateTime.Today.ToString("yyyy-MM-dd");
						SetEditable(true);
						Session.Add("Event","Recover");
						JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].roleuntread_main_B");
						break;
					case "btnAddrow":
						end_Add();
						break;
					case "bg_edit":
						break;
					case "Recover_Main_T":
						Clear();
						SetEditable(false);
						Session.Add("Event","Recover");
						JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].roleuntread_main_B");
						break;
					case "Save":
						// Both saved tables are dropped after Save returns, even when Save only
						// showed a validation or database message.
						Save((DataTable)Session["DTable_new"]);
						Session.Remove("DTable_new");
						Session.Remove("DTable_old");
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
		}
		#endregion

		private void SetEditable(bool on)
		{
			// TextBox6, the status, is not in this list, so its ReadOnly state and colour are
			// never changed here.
			TextBox[] boxes = {TextBox1,TextBox2,TextBox3,TextBox4,TextBox5,TextBox7};
			for(int i=0;i<boxes.Length;i++)
			{
				boxes[i].ReadOnly = !on;
				boxes[i].BackColor = on ? System.Drawing.Color.White : System.Drawing.Color.Silver;
			}
		}

		private void Clear()
		{
			TextBox1.Text="";
			TextBox2.Text="";
			TextBox3.Text="";
			TextBox4.Text="";
			TextBox5.Text="";
			TextBox6.Text="";
			TextBox7.Text="";
		}

		/// <summary>明细的 strNumber：退料代号,退料日期,状态,生产订单号,行号,工序代号,工序号</summary>
		private string DetailNumber()
		{
			// The fields are joined by commas without escaping, so the positions the detail frame
			// reads stay correct only while no field contains a comma.
			return TextBox1.Text.Trim()+","+TextBox2.Text.Trim()+","+TextBox6.Text.Trim()+","+TextBox3.Text.Trim()+","+TextBox4.Text.Trim()+","+TextBox5.Text.Trim()+","+TextBox7.Text.Trim();
		}

		/// <summary>读出退料单的单头，并让明细载入它的行</summary>
		private void Control_Init(string number)
		{
			// The header is joined to its detail rows, and only the first row (the lowest line
			// number) is read. Save writes the same order, line and operation on every line of a
			// slip. A slip with no detail rows returns nothing and leaves the header boxes
			// unchanged.
			SqlCommand cmd = new SqlCommand("SELECT 仓储库存_业务主表.单据编号, 仓储库存_业务主表.单据日期, 仓储库存_业务主表.状态, 仓储库存_业务子表.采购订单号, 仓储库存_业务子表.采购订单行号, 仓储库存_业务子表.工序名称, 仓储库存_业务子表.工序号 "+
				"FROM 仓储库存_业务主表, 仓储库存_业务子表 WHERE 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 and 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 "+
				"and 仓储库存_业务主表.业务编号 = '8102' and 仓储库存_业务主表.单据编号 = @Number ORDER BY 仓储库存_业务子表.行号", sqlConnection1);
			cmd.Parameters.AddWithValue("@Number", number);
			sqlConnection1.Open();
			SqlDataReader reader = cmd.ExecuteReader();
			if(reader.Read())
			{
				TextBox1.Text = reader.GetValue(0).ToString();
				// A null date gives an empty box; any other date is shown as yyyy-MM-dd, which the
				// date checks in end_Add and Save can parse back.
				TextBox2.Text = reader.IsDBNull(1) ? "" : Convert.ToDateTime(reader.GetValue(1)).ToString("yyyy-MM-dd");
				TextBox6.Text = reader.GetValue(2).ToString().Trim();
				TextBox3.Text = reader.GetValue(3).ToString();
				TextBox4.Text = reader.GetValue(4).ToString();
				TextBox5.Text = reader.GetValue(5).ToString();
				TextBox7.Text = reader.GetValue(6).ToString();
			}
			reader.Close();
			sqlConnection1.Close();
			SetEditable(false);
			// The detail frame is pointed at this slip only after the header boxes are filled,
			// because its query string is built from them.
			JSUtil.ExecuteBlock(this,"parent.frames['frame_main_B'].location='roleuntread_main_B.aspx?strNumber="+Server.UrlEncode(DetailNumber())+"'");
		}

		/// <summary>增加后的第一次增行：检查单头，再让明细开始录入行</summary>
		private void end_Add()
		{
			// The cheapest checks run first: the required boxes, then the date format, then two
			// database counts. Both counts are fetched before either result is reported.
			if(TextBox1.Text.Trim()=="")
			{
				JSUtil.Alert(this,"请输入退料代号！");
				return;
			}
			if(TextBox3.Text.Trim()=="" || TextBox4.Text.Trim()=="" || TextBox5.Text.Trim()=="" || TextBox7.Text.Trim()=="")
			{
				JSUtil.Alert(this,"请双击生产订单号选择任务工序！");
				return;
			}
			try
			{
				// Only whether the parse throws matters here; the parsed date itself is discarded.
				Convert.ToDateTime(TextBox2.Text.Trim());
			}
			catch
			{
				JSUtil.Alert(this,"请输入正确的退料日期！");
				return;
			}
			sqlConnection1.Open();
			SqlCommand cmd = new SqlCommand("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = '8102' and 单据编号 = @Number", sqlConnection1);
			cmd.Parameters.AddWithValue("@Number", TextBox1.Text.Trim());
			int used = Convert.ToInt32(cmd.ExecuteScalar());
			// All four header values must match one task-operation row exactly; an order line
			// typed by hand that the picker never offered gives a count of zero.
			cmd = new SqlCommand("SELECT COUNT(*) FROM 生产控制_任务工序 WHERE 生产订单号 = @OrderNo and 生产订单行号 = @OrderLine and 工序名称 = @Role and 工序号 = @RoleNo", sqlConnection1);
			cmd.Parameters.AddWithValue("@OrderNo", TextBox3.Text.Trim());
			cmd.Parameters.AddWithValue("@OrderLine", TextBox4.Text.Trim());
			cmd.Parameters.AddWithValue("@Role", TextBox5.Text.Trim());
			cmd.Parameters.AddWithValue("@RoleNo", TextBox7.Text.Trim());
			int found = Convert.ToInt32(cmd.ExecuteScalar());
			sqlConnection1.Close();
			if(used>0)
			{
				JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！");
				return;
			}
			if(found==0)
			{
				JSUtil.Alert(this,"任务工序中没有此订单的工序！");
				return;
			}
			SetEditable(false);
			// Status OP is shown although nothing is stored yet. Locking the header keeps the
			// values in the detail query string fixed while lines are entered.
			TextBox6.Text = "OP";
			Session.Add("Event","end_Add");
			JSUtil.ExecuteBlock(this,"parent.frames['frame_main_B'].location='roleuntread_main_B.aspx?strNumber="+Server.UrlEncode(DetailNumber())+"'");
		}

		/// <summary>
		/// Returns DBNull for a missing column, a null cell or a blank string, and otherwise the
		/// trimmed text, so optional columns can go straight into SQL parameters.
		/// </summary>
		private static object Value(DataRow row, string column)
		{
			if(!row.Table.Columns.Contains(column) || row[column]==DBNull.Value || row[column].ToString().Trim()=="")
				return DBNull.Value;
			return row[column].ToString().Trim();
		}

		private static double Number(DataRow row, string column)
		{
			if(!row.Table.Columns.Contains(column) || row[column]==DBNull.Value || row[column].ToString().Trim()=="")
				return 0;
			return Convert.ToDouble(row[column].ToString().Trim());
		}

		/// <summary>保存：单头不存在时写入，再用明细的行替换此单的全部子表行</summary>
		private void Save(DataTable lines)
		{
			// Without a detail table or a return number, nothing is saved and no message is shown.
			if(lines==null || TextBox1.Text.Trim()=="")
				return;
			// Every row is checked before the connection opens, so a bad row stops the save before
			// anything is written; index i = 2 is reported as row 3.
			for(int i=0;i<lines.Rows.Count;i++)
			{
				if(Value(lines.Rows[i],"物料编号")==DBNull.Value || Value(lines.Rows[i],"仓库代号")==DBNull.Value)
				{
					JSUtil.Alert(this,"第"+(i+1).ToString()+"行的物料编号和仓库代号不能为空！");
					return;
				}
				try
				{
					// The parsed values are discarded; a non-numeric quantity or auxiliary
					// quantity both produce the same quantity message.
					Number(lines.Rows[i],"退料数量");
					Number(lines.Rows[i],"辅助量");
				}
				catch
				{
					JSUtil.Alert(this,"第"+(i+1).ToString()+"行的退料数量不是数字！");
					return;
				}
			}
			sqlConnection1.Open();
			SqlTransaction trans = sqlConnection1.BeginTransaction();
			try
			{
				SqlCommand cmd = new SqlCommand("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = '8102' and 单据编号 = @Number", sqlConnection1, trans);
				cmd.Parameters.AddWithValue("@Number", TextBox1.Text.Trim());
				// Whether the header exists decides insert or update. A new header records the
				// creator, the slip date and the order. An existing header only gets the modifier
				// and the time, so its date and order stay as first saved.
				if(Convert.ToInt32(cmd.ExecuteScalar())==0)
				{
					cmd = new SqlCommand("INSERT INTO 仓储库存_业务主表 (业务编号, 状态, 单据编号, 单据日期, 有无订单, 反冲类型, 创建人, 创建日期, 采购订单号) "+
						"VALUES ('8102', 'OP', @Number, @Date, 'R', 'N', @User, @Now, @OrderNo)", sqlConnection1, trans);
					cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(TextBox2.Text.Trim()));
					cmd.Parameters.AddWithValue("@Now", DateTime.Now);
					cmd.Parameters.AddWithValue("@OrderNo", TextBox3.Text.Trim());
				}
				else
				{
					cmd = new SqlCommand("UPDATE 仓储库存_业务主表 SET 修改人 = @User, 修改日期 = @Now WHERE 业务编号 = '8102' and 单据编号 = @Number", sqlConnection1, trans);
					cmd.Parameters.AddWithValue("@Now", DateTime.Now);
				}
				// @Number and @User are added after either command is built because both
				// statements use them.
				cmd.Parameters.AddWithValue("@Number", TextBox1.Text.Trim());
				cmd.Parameters.AddWithValue("@User", Session["uid"].ToString());
				cmd.ExecuteNonQuery();

				cmd = new SqlCommand("DELETE FROM 仓储库存_业务子表 WHERE 业务编号 = '8102' and 单据编号 = @Number", sqlConnection1, trans);
				cmd.Parameters.AddWithValue("@Number", TextBox1.Text.Trim());
				cmd.ExecuteNonQuery();

				for(int i=0;i<lines.Rows.Count;i++)
				{
					DataRow row = lines.Rows[i];
					cmd = new SqlCommand("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 库存单位, 调入仓库, 批次编号, 数量, 辅助量, 采购订单号, 采购订单行号, 工序名称, 工序号) "+
						"VALUES ('8102', @Number, @Line, @Item, @Unit, @Store, @Batch, @Qty, @Aux, @OrderNo, @OrderLine, @Role, @RoleNo)", sqlConnection1, trans);
					cmd.Parameters.AddWithValue("@Number", TextBox1.Text.Trim());
					cmd.Parameters.AddWithValue("@Line", i+1);
					cmd.Parameters.AddWithValue("@Item", Value(row,"物料编号"));
					cmd.Parameters.AddWithValue("@Unit", Value(row,"库存单位"));
					cmd.Parameters.AddWithValue("@Store", Value(row,"仓库代号"));
					// A missing batch is stored as an empty string, while the other optional
					// columns get NULL.
					cmd.Parameters.AddWithValue("@Batch", Value(row,"批次编号")==DBNull.Value ? "" : Value(row,"批次编号"));
					cmd.Parameters.AddWithValue("@Qty", Number(row,"退料数量"));
					cmd.Parameters.AddWithValue("@Aux", Number(row,"辅助量"));
					cmd.Parameters.AddWithValue("@OrderNo", TextBox3.Text.Trim());
					// Order line and operation number are converted to integers inside the
					// transaction, so non-numeric text throws and rolls back the whole save.
					cmd.Parameters.AddWithValue("@OrderLine", Convert.ToInt32(TextBox4.Text.Trim()));
					cmd.Parameters.AddWithValue("@Role", TextBox5.Text.Trim());
					cmd.Parameters.AddWithValue("@RoleNo", Convert.ToInt32(TextBox7.Text.Trim()));
					cmd.ExecuteNonQuery();
				}
				trans.Commit();
			}
			catch(Exception err)
			{
				// Rollback undoes the header write and the line delete, so the stored slip is left
				// as it was before the save.
				trans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"保存数据不成功："+err.Message);
				return;
			}
			sqlConnection1.Close();
			TextBox6.Text = "OP";
			Session.Add("Event","end_Save");
			// The detail frame receives end_Save only after the commit.
			JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].roleuntread_main_B");
		}

	}
}
