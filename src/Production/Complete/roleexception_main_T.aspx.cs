/*
 * Keeps the header of a document whose lines are stored in 生产控制_工序完工, and pushes each line's
 * quantity and hours into the matching 生产控制_任务工序 row. The task row totals are kept in step with
 * the stored lines: Remove subtracts the document's current lines and deletes them, Save then
 * inserts the new lines and adds them back, and both happen in one transaction. For example, a
 * task at 完成数量 50 that this document gave 10 becomes 40 after Remove and 52 after saving 12.
 * Page_Load takes one input per request, as the completion header does, and deletion arrives as
 * query Event=delete rather than as a Flag.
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
	/// 工序异常的单头（frame_main_T）：单据编号、单据日期、生产订单号、行号、物料编号。
	/// 选定订单行后明细（frame_main_B）列出它未完工的任务工序；工具栏和明细通过 Session["Flag"]
	/// 传来命令，保存时用明细的行（有数量或已完工的）替换 生产控制_工序完工 中此单据的行，
	/// 并把数量、工时记入任务工序的完成数量、完成工时（完工的工序记为已完工）。
	/// </summary>
	public class roleexception_main_T : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		/// <summary>
		/// Shared by Control_Init, Save, Remove and Delete; Remove uses whatever connection and
		/// transaction its caller opened.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Save stores Session["uid"] as the creator, so the page needs a logged-in uid.
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
				SetEditable(false);

			//任务工序选择对话框返回：明细列出此订单行的工序
			if(Session["Row_infor"]!=null)
			{
				string[] row = (string[])Session["Row_infor"];
				Session.Remove("Row_infor");
				// Slots 0, 1 and 6 of the dialog's array are the order number, order line and item
				// number.
				TextBox3.Text = row[0];
				TextBox4.Text = row[1];
				TextBox5.Text = row[6];
				// The detail frame is sent "order,line" with db=true so it lists that order line's
				// task processes.
				JSUtil.ExecuteBlock(this,"parent.frames['frame_main_B'].location='roleexception_main_B.aspx?db=true&strNumber="+Server.UrlEncode(TextBox3.Text+","+TextBox4.Text)+"'");
				return;
			}

			if(Request.QueryString["db"]=="true")
			{
				// Resets the action to db=false so the next postback skips this branch.
				JSUtil.ExecuteBlock(this,"window.document.roleexception_main_T.action=\"roleexception_main_T.aspx?db=false\";");
				if(Request.QueryString["txtdb"]=="TextBox3" && !TextBox3.ReadOnly)
					JSUtil.OpenDialog(this,"rolemateriel_chooseproduce_dialog.aspx",550,400,"roleexception_main_T");
				return;
			}

			//明细确认删除后提交 Event=delete
			if(Request.QueryString["Event"]=="delete")
			{
				// Resets the action so later postbacks of this frame do not repeat the delete.
				JSUtil.ExecuteBlock(this,"window.document.roleexception_main_T.action=\"roleexception_main_T.aspx?Event=null\";");
				//明细传来删除时 Session["Event"] 仍是 delete
				Session.Remove("Event");
				Delete();
				return;
			}

			//左边列表选中的单据：strNumber = 单据编号,单据日期,
			if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="null")
			{
				JSUtil.ExecuteBlock(this,"window.document.roleexception_main_T.action=\"roleexception_main_T.aspx?strNumber=null\";");
				// Only the document number, the part before the first comma, is used.
				Control_Init(Request.QueryString["strNumber"].Split(',')[0]);
				return;
			}

			if(Session["Flag"]!=null)
			{
				string flag = Session["Flag"].ToString();
				// Removed first so each command runs once.
				Session.Remove("Flag");
				switch(flag)
				{
					case "bg_Add":
						Clear();
						TextBox2.Text = DateTime.Today.ToString("yyyy-MM-dd");
						SetEditable(true);
						// While this is set, Save rejects a document number that is already
						// stored.
						ViewState["Adding"] = "true";
						Session.Add("Event","Recover");
						JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].roleexception_main_B");
						break;
					case "bg_edit":
						break;
					case "Recover_Main_T":
						Clear();
						SetEditable(false);
						ViewState.Remove("Adding");
						Session.Add("Event","Recover");
						JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].roleexception_main_B");
						break;
					case "Save":
						// Both session tables are dropped whatever Save does.
						Save((DataTable)Session["NEW_Table"]);
						Session.Remove("NEW_Table");
						Session.Remove("OLD_Table");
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
			// TextBox5, the item number, is never editable here.
			TextBox[] boxes = {TextBox1,TextBox2,TextBox3,TextBox4};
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
		}

		/// <summary>读出单据的单头，并让明细载入它的行</summary>
		private void Control_Init(string number)
		{
			// The first stored row by 单据行号 supplies the header; an unknown number leaves the boxes
			// unchanged.
			SqlCommand cmd = new SqlCommand("SELECT 单据编号, 单据日期, 生产订单号, 生产订单行号, 物料编号 FROM 生产控制_工序完工 WHERE 单据编号 = @Number ORDER BY 单据行号", sqlConnection1);
			cmd.Parameters.AddWithValue("@Number", number);
			sqlConnection1.Open();
			SqlDataReader reader = cmd.ExecuteReader();
			if(reader.Read())
			{
				TextBox1.Text = reader.GetValue(0).ToString();
				TextBox2.Text = reader.IsDBNull(1) ? "" : Convert.ToDateTime(reader.GetValue(1)).ToString("yyyy-MM-dd");
				TextBox3.Text = reader.GetValue(2).ToString();
				TextBox4.Text = reader.GetValue(3).ToString();
				TextBox5.Text = reader.GetValue(4).ToString();
			}
			reader.Close();
			sqlConnection1.Close();
			SetEditable(false);
			ViewState.Remove("Adding");
			// The detail frame reloads by document number alone.
			JSUtil.ExecuteBlock(this,"parent.frames['frame_main_B'].location='roleexception_main_B.aspx?strNumber="+Server.UrlEncode(TextBox1.Text)+"'");
		}

		/// <summary>
		/// A missing column or DBNull reads as "", so blank and absent cells behave the same.
		/// </summary>
		private static string Text(DataRow row, string column)
		{
			if(!row.Table.Columns.Contains(column) || row[column]==DBNull.Value)
				return "";
			return row[column].ToString().Trim();
		}

		/// <summary>保存：先从任务工序减去此单据原有行的数量、工时并删去它们，再写入有数量或已完工的明细行</summary>
		private void Save(DataTable lines)
		{
			if(lines==null)
				return;
			if(TextBox1.Text.Trim()=="")
			{
				JSUtil.Alert(this,"请输入单据编号！");
				return;
			}
			if(TextBox3.Text.Trim()=="" || TextBox4.Text.Trim()=="")
			{
				JSUtil.Alert(this,"请双击生产订单号选择生产订单！");
				return;
			}
			DateTime date;
			try
			{
				date = Convert.ToDateTime(TextBox2.Text.Trim());
			}
			catch
			{
				JSUtil.Alert(this,"请输入正确的单据日期！");
				return;
			}
			// Both numbers of every row are checked before the transaction opens, so a bad value
			// is reported by its 1-based row and nothing is written.
			for(int i=0;i<lines.Rows.Count;i++)
			{
				try
				{
					Number(lines.Rows[i],"数量");
					Number(lines.Rows[i],"工时");
				}
				catch
				{
					JSUtil.Alert(this,"第"+(i+1).ToString()+"行的数量或工时不是数字！");
					return;
				}
			}
			sqlConnection1.Open();
			SqlTransaction trans = sqlConnection1.BeginTransaction();
			try
			{
				SqlCommand cmd;
				// Only a new document has to use an unused number.
				if(ViewState["Adding"]!=null)
				{
					cmd = new SqlCommand("SELECT COUNT(*) FROM 生产控制_工序完工 WHERE 单据编号 = @Number", sqlConnection1, trans);
					cmd.Parameters.AddWithValue("@Number", TextBox1.Text.Trim());
					if(Convert.ToInt32(cmd.ExecuteScalar())>0)
					{
						trans.Rollback();
						sqlConnection1.Close();
						JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！");
						return;
					}
				}
				// Must run before the inserts: Remove sums the document's stored rows to subtract
				// them, and once new rows are inserted they would be summed as well.
				Remove(trans);
				// Numbers only inserted rows, so skipped rows leave no gaps.
				int line = 0;
				for(int i=0;i<lines.Rows.Count;i++)
				{
					DataRow row = lines.Rows[i];
					// Any value other than blank or "N" counts as finished, so "Y" is finished and
					// "" or "N" are not.
					bool done = Text(row,"完工否")!="" && Text(row,"完工否")!="N";
					decimal qty = Number(row,"数量");
					decimal hours = Number(row,"工时");
					// A row is kept if it has quantity, has hours or is finished; a finished row
					// with 0 and 0 is still stored so the task can be marked complete.
					if(qty==0 && hours==0 && !done)
						continue;
					line++;
					cmd = new SqlCommand("INSERT INTO 生产控制_工序完工 (单据编号, 单据日期, 单据行号, 生产订单号, 生产订单行号, 工序名称, 工序号, 主工序否, 数量, 工时, 创建人, 创建日期) "+
						"VALUES (@Number, @Date, @Line, @OrderNo, @OrderLine, @Role, @RoleNo, @Done, @Qty, @Hours, @User, @Now)", sqlConnection1, trans);
					cmd.Parameters.AddWithValue("@Number", TextBox1.Text.Trim());
					cmd.Parameters.AddWithValue("@Date", date);
					cmd.Parameters.AddWithValue("@Line", line);
					cmd.Parameters.AddWithValue("@OrderNo", TextBox3.Text.Trim());
					cmd.Parameters.AddWithValue("@OrderLine", Convert.ToInt32(TextBox4.Text.Trim()));
					cmd.Parameters.AddWithValue("@Role", Text(row,"工序代号"));
					// A blank 工序行号 makes Convert.ToInt32 throw, and the whole save rolls back.
					cmd.Parameters.AddWithValue("@RoleNo", Convert.ToInt32(Text(row,"工序行号")));
					// The finished flag is stored as Y or N in 主工序否.
					cmd.Parameters.AddWithValue("@Done", done ? "Y" : "N");
					cmd.Parameters.AddWithValue("@Qty", qty);
					cmd.Parameters.AddWithValue("@Hours", hours);
					cmd.Parameters.AddWithValue("@User", Session["uid"].ToString());
					cmd.Parameters.AddWithValue("@Now", DateTime.Now);
					cmd.ExecuteNonQuery();

					// Adds the row to the task, treating NULL totals as 0. 是否完工 and 作业完工日期 change
					// only for finished rows, and 作业开工日期 takes the document date only while it is
					// still NULL. A row with no matching task updates nothing and raises no error.
					cmd = new SqlCommand("UPDATE 生产控制_任务工序 SET 完成数量 = coalesce(完成数量,0) + @Qty, 完成工时 = coalesce(完成工时,0) + @Hours, "+
						"是否完工 = CASE WHEN @Done = 'Y' THEN 'Y' ELSE 是否完工 END, 作业完工日期 = CASE WHEN @Done = 'Y' THEN @Date ELSE 作业完工日期 END, "+
						"作业开工日期 = coalesce(作业开工日期, @Date) "+
						"WHERE 生产订单号 = @OrderNo and 生产订单行号 = @OrderLine and 工序名称 = @Role and 工序号 = @RoleNo", sqlConnection1, trans);
					cmd.Parameters.AddWithValue("@Qty", qty);
					cmd.Parameters.AddWithValue("@Hours", hours);
					cmd.Parameters.AddWithValue("@Done", done ? "Y" : "N");
					cmd.Parameters.AddWithValue("@Date", date);
					cmd.Parameters.AddWithValue("@OrderNo", TextBox3.Text.Trim());
					cmd.Parameters.AddWithValue("@OrderLine", Convert.ToInt32(TextBox4.Text.Trim()));
					cmd.Parameters.AddWithValue("@Role", Text(row,"工序代号"));
					cmd.Parameters.AddWithValue("@RoleNo", Convert.ToInt32(Text(row,"工序行号")));
					cmd.ExecuteNonQuery();
				}
				trans.Commit();
			}
			catch(Exception err)
			{
				// Rolling back also restores the totals that Remove subtracted and the rows it
				// deleted.
				trans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"保存数据不成功："+err.Message);
				return;
			}
			sqlConnection1.Close();
			ViewState.Remove("Adding");
			SetEditable(false);
			Session.Add("Event","end_Save");
			JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].roleexception_main_B");
			// TJ "number,number" lists only this document; an apostrophe becomes %27 so it cannot
			// close the quoted script string.
			JSUtil.ExecuteBlock(this,"parent.frames['frame_left'].location='roleexception_left.aspx?TJ="+Server.UrlEncode(TextBox1.Text.Trim()+","+TextBox1.Text.Trim()).Replace("'","%27")+"';");
		}

		/// <summary>
		/// Blank or missing gives 0; anything else must parse as decimal or this throws, which the
		/// pre-check loop in Save relies on.
		/// </summary>
		private static decimal Number(DataRow row, string column)
		{
			if(Text(row,column)=="")
				return 0;
			return Convert.ToDecimal(Text(row,column));
		}

		/// <summary>从任务工序减去此单据原有行的数量、工时，再删去这些行</summary>
		private void Remove(SqlTransaction trans)
		{
			// Each correlated subquery sums this document's rows for the task row's order, line,
			// process name and number; EXISTS limits the update to tasks the document touches. For
			// example, rows of 4 and 6 for one process take 10 off its 完成数量. Only quantity and
			// hours are changed.
			SqlCommand cmd = new SqlCommand("UPDATE 生产控制_任务工序 SET "+
				"完成数量 = coalesce(完成数量,0) - coalesce((SELECT SUM(d.数量) FROM 生产控制_工序完工 d WHERE d.单据编号 = @Number and d.生产订单号 = 生产控制_任务工序.生产订单号 and d.生产订单行号 = 生产控制_任务工序.生产订单行号 and d.工序名称 = 生产控制_任务工序.工序名称 and d.工序号 = 生产控制_任务工序.工序号),0), "+
				"完成工时 = coalesce(完成工时,0) - coalesce((SELECT SUM(d.工时) FROM 生产控制_工序完工 d WHERE d.单据编号 = @Number and d.生产订单号 = 生产控制_任务工序.生产订单号 and d.生产订单行号 = 生产控制_任务工序.生产订单行号 and d.工序名称 = 生产控制_任务工序.工序名称 and d.工序号 = 生产控制_任务工序.工序号),0) "+
				"WHERE EXISTS (SELECT * FROM 生产控制_工序完工 d WHERE d.单据编号 = @Number and d.生产订单号 = 生产控制_任务工序.生产订单号 and d.生产订单行号 = 生产控制_任务工序.生产订单行号 and d.工序名称 = 生产控制_任务工序.工序名称 and d.工序号 = 生产控制_任务工序.工序号)", sqlConnection1, trans);
			cmd.Parameters.AddWithValue("@Number", TextBox1.Text.Trim());
			cmd.ExecuteNonQuery();
			// Deleting after the UPDATE matters, because the sums read these rows.
			cmd = new SqlCommand("DELETE FROM 生产控制_工序完工 WHERE 单据编号 = @Number", sqlConnection1, trans);
			cmd.Parameters.AddWithValue("@Number", TextBox1.Text.Trim());
			cmd.ExecuteNonQuery();
		}

		/// <summary>删除：从任务工序减去此单据的数量、工时，删去它的全部行</summary>
		private void Delete()
		{
			// With no document loaded, nothing happens.
			if(TextBox1.Text.Trim()=="")
				return;
			sqlConnection1.Open();
			SqlTransaction trans = sqlConnection1.BeginTransaction();
			// Subtraction and deletion share one transaction, so they take effect together at
			// Commit.
			Remove(trans);
			trans.Commit();
			sqlConnection1.Close();
			Clear();
			Session.Add("Event","Recover");
			JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].roleexception_main_B");
			// The left list reloads so the deleted document disappears from it.
			JSUtil.ExecuteBlock(this,"parent.frames['frame_left'].location.reload();");
		}
	}
}
