/*
 * Builds an editable grid of the issue limits for one order line and, on save, writes the checked
 * lines in one SQL transaction. The grid's rows live in a DataTable of strings kept in ViewState.
 * The first request fills it by query; each postback restores it and merges the posted inputs.
 * Every load ends by binding it and rewriting the input cells, named Name{i}Row{column}, so the
 * writer and the reader of those names must agree. A save that does not complete sends AddSaveMiss
 * to the top frame; a completed save loads the show pages for the new slip number.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.inventory.Production
{
	/// <summary>
	/// recoilhave_main_downAdd: 倒冲领料的明细（新增）. recoilhave_main_topAdd loads it with the chosen
	/// production order line (?strNumber=&amp;strRow=) and submits it after its own check (Session["Event"]
	/// "AddSave", header in Session["strMatter"]: prefix, number, date, department, order, line, reason).
	/// It lists the order line's issue limits (生产控制_限额领料) in the columns of recoilhave_main_downShow;
	/// the checked lines (选择) are saved as an issue slip 8101 against the order, as createhave does.
	/// </summary>
	public class recoilhave_main_downAdd : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Opened only inside AddSave's transaction and closed on each of its return paths;
		/// SqlDataAdapter.Fill opens and closes it on its own.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected string[] strShowFileds;
		protected DataTable theDTable;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Postbacks restore the table and merge the posted values first, so AddSave sees what
			// the user last typed.
			if(!Page.IsPostBack)
			{
				DataGridPro_Init(Request.QueryString["strNumber"],Request.QueryString["strRow"]);
			}
			else
			{
				theDTable=(DataTable)ViewState["theDTable"];
				DataGridPro_TOtable();
			}
			// The event is cleared before saving so a reload does not save a second time.
			if(Session["Event"]!=null && Session["Event"].ToString()=="AddSave")
			{
				Session["Event"]=null;
				if(AddSave()==-1)
				{
					Session["Event"]="AddSaveMiss";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].recoilhave_top");
				}
				else
				{
					// strMatter[1] is the slip number written into the header, encoded for the
					// query strings.
					string strNumber=Server.UrlEncode(((string[])Session["strMatter"])[1]);
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"recoilhave_main_topShow.aspx?strNumber="+strNumber+"\";\n parent.frames[\"frame_main_down\"].location=\"recoilhave_main_downShow.aspx?strNumber="+strNumber+"\";");
				}
			}
			// Runs on every load because binding replaces the cell contents, so the inputs must be
			// written again.
			DataGridPro_Text();
		}

		/// <summary>
		/// The issue limits of one order line; 领料数量 starts at the quantity still to issue. All
		/// columns are kept as text so the typed quantities can be held before they are checked.
		/// </summary>
		private void DataGridPro_Init(string strProduce,string strRow)
		{
			// Sums 已领数量 over the lot rows that match this limit by item, lot, warehouse, sales
			// order line and production order line; an empty lot number is matched through the
			// same placeholder that 批号 shows. It is used three times, and coalesce makes it 0 when
			// nothing has been issued. With 应领数量 100 and 30 issued, 未领量 and the starting 领料数量 are
			// both 70.
			string strIssued="coalesce((select  coalesce(sum(coalesce(生产控制_批次编号.已领数量,0)),0)  from  生产控制_批次编号  where   (生产控制_批次编号.物料编号=生产控制_限额领料.子项编号 and  生产控制_批次编号.批次编号1=isnull(nullif(生产控制_限额领料.批次编号,''),'**********') and 生产控制_批次编号.预入仓库1=生产控制_限额领料.领料仓库  and  生产控制_批次编号.销售订单号=生产控制_限额领料.销售订单号 and  生产控制_批次编号.销售订单行号=生产控制_限额领料.销售订单行号  and 生产控制_批次编号.生产订单号=生产控制_限额领料.生产订单号 and 生产控制_批次编号.生产订单行号=生产控制_限额领料.生产订单行号)),0)";
			// '' as 选择 and '' as 辅助量 only reserve columns for the inputs. The selected columns
			// must keep their names because the grid columns and the input code address them by
			// name and by cell index.
			string strSql="select 生产控制_限额领料.子项编号 as 物料编号, 物料档案_数量档案.库存单位 as 单位,"
				+" coalesce((select sum(仓储库存_物料数量.现有数量) from 仓储库存_物料数量 where 仓储库存_物料数量.物料编号=生产控制_限额领料.子项编号 and 仓储库存_物料数量.仓库编号=生产控制_限额领料.领料仓库 and coalesce(仓储库存_物料数量.批次编号,'')=coalesce(isnull(nullif(生产控制_限额领料.批次编号,''),'**********'),'')),0) as 现存量,"
				+" coalesce(生产控制_限额领料.应领数量,0)-"+strIssued+" as 未领量, "+strIssued+" as 已领料量,"
				+" isnull(nullif(生产控制_限额领料.批次编号,''),'**********') as 批号, 物料档案_数量档案.辅助单位, '' as 选择, 生产控制_限额领料.领料仓库 as 仓库编号,"
				+" coalesce(生产控制_限额领料.应领数量,0)-"+strIssued+" as 领料数量, '' as 辅助量"
				+" from 生产控制_限额领料 left outer join 物料档案_数量档案 on 物料档案_数量档案.物料编号=生产控制_限额领料.子项编号"
				+" where 生产控制_限额领料.生产订单号=@p0 and 生产控制_限额领料.生产订单行号=@p1 order by 生产控制_限额领料.子项编号";
			// A strRow that is missing or not an integer blanks the order number, so the query
			// returns no rows instead of failing. For example, strRow "abc" gives an empty grid.
			int iRow=0;
			try
			{
				iRow=int.Parse(strRow);
			}
			catch
			{
				strProduce="";
			}
			SqlDataAdapter da=new SqlDataAdapter(strSql,sqlConnection1);
			da.SelectCommand.Parameters.Add(new SqlParameter("@p0",strProduce==null?"":strProduce));
			da.SelectCommand.Parameters.Add(new SqlParameter("@p1",iRow));
			DataTable dt=new DataTable("生产控制_限额领料");
			da.Fill(dt);
			// Every value is copied as a string so typed input such as "12a" can be held and shown
			// again until AddSave checks it; DBNull becomes "".
			theDTable=new DataTable("生产控制_限额领料");
			foreach(DataColumn col in dt.Columns)
			{
				theDTable.Columns.Add(col.ColumnName,typeof(string));
			}
			foreach(DataRow row in dt.Rows)
			{
				DataRow newRow=theDTable.NewRow();
				for(int j=0;j<dt.Columns.Count;j++)
				{
					newRow[j]=row[j].ToString();
				}
				theDTable.Rows.Add(newRow);
			}
			ViewState["theDTable"]=theDTable;
		}

		/// <summary>
		/// Copies the posted choice (Name{i}Row7), quantity (Name{i}Row9) and auxiliary quantity
		/// (Name{i}Row10) back into the table kept in ViewState.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// A checkbox is posted only when it is checked, so its absence clears 选择. The
				// quantity fields are overwritten only when posted, so a row without a 辅助量 input
				// keeps its stored value.
				theDTable.Rows[i]["选择"]=Request["Name"+i.ToString()+"Row7"]!=null?"1":"";
				if(Request["Name"+i.ToString()+"Row9"]!=null)
				{
					theDTable.Rows[i]["领料数量"]=Request["Name"+i.ToString()+"Row9"].Trim();
				}
				if(Request["Name"+i.ToString()+"Row10"]!=null)
				{
					theDTable.Rows[i]["辅助量"]=Request["Name"+i.ToString()+"Row10"].Trim();
				}
			}
			// Stored again so the merged values survive the next postback.
			ViewState["theDTable"]=theDTable;
		}

		private void DataGridPro_Text()
		{
			DataGridPro1.DataSource=theDTable;
			DataGridPro1.DataBind();
			string strStyle="BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right";
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				string strName="Name"+i.ToString()+"Row";
				// Grid item i and table row i line up because the page size set in Init keeps
				// every row on one page. Values are HTML-encoded so quotes in typed text stay
				// inside the value attribute.
				DataGridPro1.theDataGrid.Items[i].Cells[7].Text="<INPUT name=\""+strName+"7\" type=\"checkbox\""+(theDTable.Rows[i]["选择"].ToString()=="1"?" checked":"")+">";
				DataGridPro1.theDataGrid.Items[i].Cells[9].Text="<INPUT name=\""+strName+"9\" style=\""+strStyle+"\" value=\""+Server.HtmlEncode(theDTable.Rows[i]["领料数量"].ToString())+"\" type=\"text\">";
				// Only items with an auxiliary unit get a 辅助量 input; the other rows leave that
				// cell empty.
				if(theDTable.Rows[i]["辅助单位"].ToString()!="")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[10].Text="<INPUT name=\""+strName+"10\" style=\""+strStyle+"\" value=\""+Server.HtmlEncode(theDTable.Rows[i]["辅助量"].ToString())+"\" type=\"text\">";
				}
			}
		}

		//设置命令参数 @p0,@p1...
		private void SetParameters(SqlCommand theCommand,params object[] theValues)
		{
			// One SqlCommand is reused for every statement, so old parameters are cleared first.
			// Values bind by position: the first becomes @p0.
			theCommand.Parameters.Clear();
			for(int i=0;i<theValues.Length;i++)
			{
				theCommand.Parameters.Add(new SqlParameter("@p"+i.ToString(),theValues[i]));
			}
		}

		/// <summary>
		/// Checks the chosen lines, then saves the slip: the prefix's next number, the header (8101,
		/// with order 'R') and one line per chosen limit, each added to the lot's issued quantity.
		/// </summary>
		private int AddSave()
		{
			// Every checked line needs a 领料数量 that parses as a positive decimal. Zero or a
			// negative value is thrown as FormatException so it reaches the same alert as
			// unparsable text. 辅助量 is checked only when it is filled in and the item has an
			// auxiliary unit. Alerts number rows from 1.
			int iCount=0;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["选择"].ToString()!="1")
				{
					continue;
				}
				iCount++;
				try
				{
					if(Convert.ToDecimal(theDTable.Rows[i]["领料数量"])<=0)
					{
						throw new FormatException();
					}
				}
				catch
				{
					JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的领料数量输入出错，请重新输入！");
					return -1;
				}
				if(theDTable.Rows[i]["辅助单位"].ToString()!="" && theDTable.Rows[i]["辅助量"].ToString()!="")
				{
					try
					{
						Convert.ToDecimal(theDTable.Rows[i]["辅助量"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的辅助量输入出错，请重新输入！");
						return -1;
					}
				}
			}
			if(iCount==0)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
				return -1;
			}
			string[] strMatter=(string[])Session["strMatter"];
			SqlCommand cmdUpdate=new SqlCommand();
			cmdUpdate.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlTransaction myTrans=sqlConnection1.BeginTransaction();
			cmdUpdate.Transaction=myTrans;
			// An empty prefix skips the counter. Otherwise 当前编号 is incremented inside the
			// transaction, so a rollback undoes it together with the inserts.
			if(strMatter[0]!="")
			{
				cmdUpdate.CommandText="update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='8101' and  级数='2' and 前缀=@p0";
				SetParameters(cmdUpdate,strMatter[0]);
				try
				{
					cmdUpdate.ExecuteNonQuery();
				}
				catch(Exception theError)
				{
					myTrans.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+theError.Message.ToString());
					return -1;
				}
			}
			// @p4 and @p5 each appear twice, so the creation and modification fields get the same
			// time and user.
			cmdUpdate.CommandText="insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,原因码,创建日期,创建人,修改日期,修改人) values ('8101',@p0,@p1,@p2,'OP','R',@p3,@p4,@p5,@p4,@p5)";
			SetParameters(cmdUpdate,strMatter[1],strMatter[2],strMatter[3],strMatter[6],DateTime.Now.ToString(),Session["uid"].ToString());
			try
			{
				cmdUpdate.ExecuteNonQuery();
			}
			catch(Exception theError)
			{
				myTrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为："+theError.Message.ToString());
				return -1;
			}
			// Finds the 生产控制_批次编号 row for the detail line just inserted, reached through the order
			// line. @p1 is the slip number and @p2 the detail line number.
			string strJoin="生产控制_批次编号,仓储库存_业务子表,生产控制_已审订单   where   生产控制_批次编号.物料编号=仓储库存_业务子表.物料编号  and  生产控制_批次编号.批次编号=仓储库存_业务子表.批次编号 and 生产控制_批次编号.预入仓库=仓储库存_业务子表.调入仓库  and  生产控制_批次编号.销售订单号=生产控制_已审订单.销售订单号 and  生产控制_批次编号.销售订单行号=生产控制_已审订单.销售订单行号 and 生产控制_批次编号.生产订单号=生产控制_已审订单.生产订单号  and 生产控制_批次编号.生产订单行号=生产控制_已审订单.行号 and 仓储库存_业务子表.采购订单号=生产控制_已审订单.生产订单号  and 仓储库存_业务子表.采购订单行号=生产控制_已审订单.行号 and 仓储库存_业务子表.业务编号='8101' and 仓储库存_业务子表.单据编号=@p1 and 仓储库存_业务子表.行号=@p2";
			// Detail lines are numbered 1, 2, 3 over the checked rows only, so unchecked grid rows
			// leave no gaps.
			int iLength=1;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["选择"].ToString()!="1")
				{
					continue;
				}
				decimal dQuantity=Convert.ToDecimal(theDTable.Rows[i]["领料数量"]);
				object oAux=DBNull.Value;
				if(theDTable.Rows[i]["辅助单位"].ToString()!="" && theDTable.Rows[i]["辅助量"].ToString()!="")
				{
					oAux=Convert.ToDecimal(theDTable.Rows[i]["辅助量"]);
				}
				// 数量 and 采购数量 both take @p7. The order and line go into 采购订单号 and 采购订单行号, which
				// strJoin matches against 生产控制_已审订单.
				cmdUpdate.CommandText="insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验,原因码,批次编号,辅助量) values ('8101',@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p7,'81','R','N',1,'',@p8,@p9,@p10)";
				SetParameters(cmdUpdate,strMatter[1],iLength,strMatter[4],int.Parse(strMatter[5]),theDTable.Rows[i]["物料编号"].ToString(),
					theDTable.Rows[i]["单位"].ToString(),theDTable.Rows[i]["仓库编号"].ToString(),dQuantity,strMatter[6],theDTable.Rows[i]["批号"].ToString(),oAux);
				try
				{
					cmdUpdate.ExecuteNonQuery();
				}
				catch(Exception theError)
				{
					JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为："+theError.Message.ToString());
					myTrans.Rollback();
					sqlConnection1.Close();
					return -1;
				}
				// If a lot row exists, the quantity is added to its 已领数量. Otherwise a new row is
				// inserted with the quantity as 已领数量 and 批次编号1 and 预入仓库1 copied from the detail
				// line. For example, a first issue of 20 inserts 20, and a later slip of 5 for the
				// same lot finds that row and makes it 25.
				SetParameters(cmdUpdate,dQuantity,strMatter[1],iLength);
				cmdUpdate.CommandText="select   count(*)  from  "+strJoin;
				if(Convert.ToInt32(cmdUpdate.ExecuteScalar())>0)
				{
					cmdUpdate.CommandText="update 生产控制_批次编号  set  已领数量=coalesce(已领数量,0)+@p0  from  "+strJoin;
				}
				else
				{
					cmdUpdate.CommandText="insert  into  生产控制_批次编号(物料编号,批次编号,预入仓库,销售订单号,销售订单行号,生产订单号,生产订单行号,批次编号1,预入仓库1,已领数量) select  仓储库存_业务子表.物料编号,仓储库存_业务子表.批次编号,仓储库存_业务子表.调入仓库,生产控制_已审订单.销售订单号,生产控制_已审订单.销售订单行号,生产控制_已审订单.生产订单号,生产控制_已审订单.行号,仓储库存_业务子表.批次编号,仓储库存_业务子表.调入仓库,@p0 from  仓储库存_业务子表,生产控制_已审订单   where   仓储库存_业务子表.采购订单号=生产控制_已审订单.生产订单号 and 仓储库存_业务子表.采购订单行号=生产控制_已审订单.行号 and 仓储库存_业务子表.业务编号='8101'  and    仓储库存_业务子表.单据编号=@p1 and   仓储库存_业务子表.行号=@p2";
				}
				try
				{
					cmdUpdate.ExecuteNonQuery();
				}
				catch(Exception theError)
				{
					JSUtil.Alert(this,"对生产控制_批次编号表操作失败！失败原因："+theError.Message.ToString());
					myTrans.Rollback();
					sqlConnection1.Close();
					return -1;
				}
				iLength++;
			}
			// Commits only after every chosen line is written; returning 0 lets Page_Load load the
			// show pages.
			myTrans.Commit();
			sqlConnection1.Close();
			return 0;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.recoilhave_main_downAdd_Init);
		}
		#endregion

		/// <summary>
		/// The columns of recoilhave_main_downShow; 选择, 领料数量 and 辅助量 are written as inputs.
		/// </summary>
		private void recoilhave_main_downAdd_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			// Keeps all rows on one page so grid items and table rows share indexes;
			// szColumnsWidth gives one width per column.
			DataGridPro1.PageSize=10000;
			DataGridPro1.szColumnsWidth="100,40,60,60,60,56,68,40,60,60,60";
			strShowFileds=new string[]{"物料编号","单位","现存量","未领量","已领料量","批号","辅助单位","选择","仓库编号","领料数量","辅助量"};
			for(int i=0;i<strShowFileds.Length;i++)
			{
				BoundColumn bcolumn=new BoundColumn();
				bcolumn.HeaderText=strShowFileds[i];
				// The input columns have no DataField, so binding leaves their cells for
				// DataGridPro_Text. 选择 and 领料数量 carry the MustFillItem header style.
				if(i!=7 && i!=9 && i!=10)
				{
					bcolumn.DataField=strShowFileds[i];
				}
				if(i==7 || i==9)
				{
					bcolumn.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(bcolumn);
			}
		}
	}
}
