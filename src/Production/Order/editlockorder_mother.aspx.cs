/*
 * Loads one row of 生产控制_锁定母件, keyed by an order number and line carried from Session into
 * ViewState, and shows it read-only; an edit event unlocks some boxes and a save event writes them
 * back. Between posts, the page tells what to do from query-string flags (double-click, blur) and
 * Session keys (button event, dialog results), so each post runs only one branch of Page_Load. On
 * save it builds the SET clause from the boxes and works out tax totals from the COUNT_TAX
 * snapshot that JSCount takes. It then moves the quantity change into 计划管理_供需主表 and updates
 * 生产控制_锁定子件 and 计划管理_供需展开. Each method opens and closes its own connection, so a method must not
 * be called while its caller holds that same connection open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI; 
using System.Web.UI.WebControls; 
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.Order
{
	/// <summary>
	/// State kept between posts lives in ViewState: KeyWord is a two-element string array (order
	/// number, line), Date is 1 or 2 for the date box a dialog was opened for, and COUNT_TAX is a
	/// comma-joined snapshot of ten values read by JSCount.
	/// </summary>
	public class editlockorder_mother : System.Web.UI.Page
	{
		/// <summary>
		/// Controls bound from the page markup; the text boxes show code and name joined as
		/// "code.name" where a lookup applies.
		/// </summary>
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtSaleseq;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label16;
		protected System.Web.UI.WebControls.Label Label17;
		protected System.Web.UI.WebControls.Label Label18;
		protected System.Web.UI.WebControls.TextBox txtno;
		protected System.Web.UI.WebControls.TextBox txtseq;
		protected System.Web.UI.WebControls.TextBox txtpart;
		protected System.Web.UI.WebControls.TextBox txtprloc;
		protected System.Web.UI.WebControls.TextBox txtuom;
		protected System.Web.UI.WebControls.TextBox txtpartName;
		protected System.Web.UI.WebControls.TextBox txtadvancedate;
		protected System.Web.UI.WebControls.TextBox txtreldate;
		protected System.Web.UI.WebControls.TextBox txtduedate;
		protected System.Web.UI.WebControls.TextBox txtqty;
		protected System.Web.UI.WebControls.TextBox txtvendor;
		protected System.Web.UI.WebControls.TextBox txtalcloc;
		protected System.Web.UI.WebControls.Label Label19;
		protected System.Web.UI.WebControls.TextBox txtSaleno;
		protected System.Web.UI.WebControls.Label Label13;
		/// <summary>
		/// Item index follows the row type set in ShowData: C is 0, M is 1, P is 2, W is 3.
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.TextBox txtprice;
		protected System.Web.UI.WebControls.TextBox txtreason;
	
		/// <summary>
		/// Reads the row for strKey and fills every box, joining in material, department, reason
		/// and warehouse names. Reader column indexes follow the select list: 0 to 22 come from
		/// 生产控制_锁定母件, 23 onward from the joined tables (23 material name, 24 unit, 25 lead time, 26
		/// department name, 27 reason text, 28 warehouse name).
		/// </summary>
		private void ShowData(string[] strKey)
		{
			SqlCommand DBCommand = new SqlCommand();
			DBCommand.CommandText="select SDMJ.生产订单号, SDMJ.行号, SDMJ.物料编号, SDMJ.预入仓库, SDMJ.预开工日, SDMJ.预完工日, SDMJ.生产数量,";
			DBCommand.CommandText+="SDMJ.销售订单号, SDMJ.销售订单行号, SDMJ.单价, SDMJ.生产部门, SDMJ.领料仓库, SDMJ.原因码, SDMJ.创建人,";
			DBCommand.CommandText+="SDMJ.类型, SDMJ.状态, SDMJ.创建日期, SDMJ.库存单位, SDMJ.低位代码, SDMJ.共同状态,";
			DBCommand.CommandText+="SDMJ.货币名称, SDMJ.修改日期, SDMJ.修改人,";
			DBCommand.CommandText+="物料档案_基本档案.物料名称, 物料档案_数量档案.库存单位, 物料档案_控制档案.MRP提前期,";
			DBCommand.CommandText+="基础信息_部门编号.部门名称 ,基础信息_原因码表.说明,仓储库存_仓库编号.仓库名称,物料档案_基本档案.物料规格";
			DBCommand.CommandText+="  from 生产控制_锁定母件 SDMJ,物料档案_基本档案,物料档案_数量档案,物料档案_控制档案,基础信息_部门编号,基础信息_原因码表,仓储库存_仓库编号";
			// The "or ... IS NULL" terms keep the row when a code column is null; only the first
			// row read is shown.
			DBCommand.CommandText+=" where ((生产订单号=@no)  and (行号=@seq)  and (SDMJ.物料编号 = 物料档案_基本档案.物料编号) and (SDMJ.物料编号 = 物料档案_数量档案.物料编号) and (SDMJ.物料编号 = 物料档案_控制档案.物料编号)) and (SDMJ.生产部门=基础信息_部门编号.部门编号 or SDMJ.生产部门 IS NULL) and (SDMJ.原因码=基础信息_原因码表.原因码 or SDMJ.原因码 IS NULL) and (SDMJ.预入仓库=仓储库存_仓库编号.仓库编号 or SDMJ.预入仓库 IS NULL)";
			// strKey[0] is the order number and strKey[1] the line, the same pair stored as
			// KeyWord.
			DBCommand.Parameters.Add(new SqlParameter("@no",strKey[0]));
			DBCommand.Parameters.Add(new SqlParameter("@seq",strKey[1]));
			DBCommand.Connection=this.sqlConnection1;

			this.sqlConnection1.Open();
			SqlDataReader DBReader=DBCommand.ExecuteReader();
			if(DBReader.Read())
			{
				this.txtno.ReadOnly=true;
				this.txtno.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtno.Text=DBReader[0].ToString().Trim();

				this.txtseq.ReadOnly=true;
				this.txtseq.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtseq.Text=DBReader[1].ToString().Trim();

				this.txtpart.ReadOnly=true;
				this.txtpart.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtpart.Text=DBReader[2].ToString().Trim();
				
				this.txtprloc.ReadOnly=true;
				this.txtprloc.BackColor=System.Drawing.Color.FromName("Silver");
				// A non-empty code is shown as "code.name", the form that Save_Orderplan and the
				// Judge_ methods split on '.'; an empty code leaves the box empty.
				if(DBReader[3].ToString().Trim()!="")
				{
					this.txtprloc.Text=DBReader[3].ToString().Trim()+"."+DBReader[28].ToString().Trim();
				}
				else
				{
					this.txtprloc.Text=DBReader[3].ToString().Trim();
				}

				this.txtuom.Text=DBReader[24].ToString().Trim();
				this.txtpartName.Text=DBReader[23].ToString().Trim();
				this.txtadvancedate.Text=DBReader[25].ToString().Trim();

				this.txtreldate.ReadOnly=true;
				this.txtreldate.BackColor=System.Drawing.Color.FromName("Silver");
				// The cast expects both date columns to hold a DateTime value; ToShortDateString
				// formats it with the server culture.
				this.txtreldate.Text=((System.DateTime)DBReader[4]).ToShortDateString();
				 
				this.txtduedate.ReadOnly=true;
				this.txtduedate.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtduedate.Text=((System.DateTime)DBReader[5]).ToShortDateString();
				
				this.txtqty.ReadOnly=true;
				this.txtqty.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtqty.Text=DBReader[6].ToString().Trim();

				this.txtSaleno.ReadOnly=true;
				this.txtSaleno.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtSaleno.Text=DBReader[7].ToString().Trim();

				this.txtSaleseq.ReadOnly=true;
				this.txtSaleseq.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtSaleseq.Text=DBReader[8].ToString().Trim();

				this.txtprice.ReadOnly=true;
				this.txtprice.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtprice.Text=DBReader[9].ToString().Trim();

				this.txtvendor.ReadOnly=true;
				this.txtvendor.BackColor=System.Drawing.Color.FromName("Silver");
				if(DBReader[10].ToString().Trim()!="")
				{
					this.txtvendor.Text=DBReader[10].ToString().Trim()+"."+DBReader[26].ToString().Trim();
				}
				else
				{
					this.txtvendor.Text=DBReader[10].ToString().Trim();
				}

				this.txtalcloc.ReadOnly=true;
				this.txtalcloc.BackColor=System.Drawing.Color.FromName("Silver");
				// The join carries no name for 领料仓库, so it is looked up separately on
				// sqlConnection2, because sqlConnection1 still has DBReader open. If no warehouse
				// matches, the box keeps its previous text.
				if(DBReader[11].ToString().Trim()!="")
				{
					SqlCommand DBCommand1 = new SqlCommand();
					DBCommand1.CommandText="select 仓库名称 from 仓储库存_仓库编号 where 仓库编号=@id";
					DBCommand1.Parameters.Add(new SqlParameter("@id",DBReader[11].ToString().Trim()));
					DBCommand1.Connection=this.sqlConnection2;
					this.sqlConnection2.Open();
					SqlDataReader DBReader1=DBCommand1.ExecuteReader();
					if(DBReader1.Read())
					{
						this.txtalcloc.Text=DBReader[11].ToString().Trim()+"."+DBReader1[0].ToString().Trim();
					}
					DBReader1.Close();
					this.sqlConnection2.Close();
				}
				else
				{
					this.txtalcloc.Text=DBReader[11].ToString().Trim();
				}

				this.txtreason.ReadOnly=true;
				this.txtreason.BackColor=System.Drawing.Color.FromName("Silver");
				if(DBReader[12].ToString().Trim()!="")
				{
					this.txtreason.Text=DBReader[12].ToString().Trim()+"."+DBReader[27].ToString().Trim();
				}
				else
				{
					this.txtreason.Text=DBReader[12].ToString().Trim();
				}
				
				// Column 14 is the row type; it picks the captions of Label16 and Label2 and the
				// radio item. A type other than M, C, P or W leaves the captions and selection as
				// they were.
				if(DBReader[14].ToString().Trim()=="M" || DBReader[14].ToString().Trim()=="C")
				{
					this.Label16.Text="制造部门：";
					this.Label2.Text="生产订单号：";

					if(DBReader[14].ToString().Trim()=="M")
						this.RadioButtonList1.SelectedIndex=1;
					else
						this.RadioButtonList1.SelectedIndex=0;
				}
				if(DBReader[14].ToString().Trim()=="P")
				{
					this.Label16.Text="供应厂商：";
					this.Label2.Text="采购订单号：";
					this.RadioButtonList1.SelectedIndex=2;
				}
				if(DBReader[14].ToString().Trim()=="W")
				{
					this.Label16.Text="外协厂商：";
					this.Label2.Text="外协单号：";
					this.RadioButtonList1.SelectedIndex=3;
				}

				this.txtprice.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtprice.ReadOnly=true;
				this.txtreldate.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtreldate.ReadOnly=true;
				this.txtduedate.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtduedate.ReadOnly=true;
				this.txtqty.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtqty.ReadOnly=true;
				this.txtvendor.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtvendor.ReadOnly=true;
				this.txtalcloc.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtalcloc.ReadOnly=true;
				this.txtreason.BackColor=System.Drawing.Color.FromName("Silver");
				this.txtreason.ReadOnly=true;

				// The type can only be shown here, never changed, since Save_Orderplan writes no
				// type column.
				this.RadioButtonList1.Enabled=false;
			}
			// With no matching row the controls are left untouched, and the connection is still
			// closed.
			DBReader.Close();
			this.sqlConnection1.Close();
		}

		//母单修改按钮
		private void Save_Orderplan()
		{
			// The SET clause is built by appending to this string; a null string concatenates as
			// empty, so the first clause carries no leading comma.
			string SDMJsql = null;
						
			if(this.txtreldate.Text.Trim()=="")
			{
				JSUtil.Alert(this,"预开工日不可为空！");
			}
			else
				SDMJsql+="预开工日=@reldate";

			if(this.txtduedate.Text.Trim()=="")
			{
				JSUtil.Alert(this,"预完工日不可为空！");
			}
			else
				SDMJsql+=",预完工日=@duedate";

			// An empty quantity, price, department or reason sets the column to its DEFAULT rather
			// than binding an empty parameter.
			if(this.txtqty.Text.Trim()=="")
			{
				SDMJsql+=",生产数量=DEFAULT";
			}
			else
				SDMJsql+=",生产数量=@qty";
			
			if(this.txtprice.Text.Trim()!="")
			{
				SDMJsql+=",单价=@price";
			}
			else
				SDMJsql+=",单价=DEFAULT";

			if(this.txtvendor.Text.Trim()=="")
			{
				SDMJsql+=",生产部门=DEFAULT";
			}
			else
				SDMJsql+=",生产部门=@vendor";

			if(this.txtreason.Text.Trim()=="")
			{
				SDMJsql+=",原因码=DEFAULT";
			}
			else
				SDMJsql+=",原因码=@reason";

			//计算含税价及金额
			try
			{
				// These parses only check the format and discard the result; a bad price or
				// quantity ends the save before anything is written.
				if(this.txtprice.Text.Trim()!="")
					decimal.Parse(this.txtprice.Text.Trim());
				if(this.txtqty.Text.Trim()!="")
					decimal.Parse(this.txtqty.Text.Trim());
			}
			catch(FormatException)
			{
				JSUtil.Alert(this,"单价或数量格式错误！");
				return;
			}
			// If no snapshot was taken on blur, one is taken now, but only for a whole-number
			// quantity. "1.5" passes the decimal check above yet fails int.Parse, so no snapshot
			// is taken and the tax branch below treats tax as zero.
			if(this.ViewState["COUNT_TAX"]==null && this.txtqty.Text.Trim()!="")
			{
				bool bQtyOk=true;
				int iQty=0;
				try
				{
					iQty=int.Parse(this.txtqty.Text.Trim());
				}
				catch(FormatException)
				{
					bQtyOk=false;
				}
				if(bQtyOk)
					JSCount(iQty);
			}
			if(this.txtprice.Text.Trim()!="")
			{
				// COUNT_TAX is set in JSCount, on leaving the quantity box or at save above, when
				// the stored price was not blank. Without it, tax is taken as zero.
				if(this.ViewState["COUNT_TAX"]!=null)
				{
					string[] strCOUNT_TAX_array;
					strCOUNT_TAX_array=((string)this.ViewState["COUNT_TAX"]).Split(',');
					// Field 2 of the snapshot is the tax rate as a percentage; "0" or empty goes
					// to the no-tax branch.
					if(strCOUNT_TAX_array[2] !="0" && strCOUNT_TAX_array[2] !="")
					{

						if(this.txtqty.Text.Trim() !="")
						{
							// Example: price 10, rate 13, quantity 5 gives 含税单价 10×1.13 = 11.30,
							// 金额合计 50, 价税合计 56.50 and 税额 0.13×50 = 6.50.
							SDMJsql+=",含税单价='"+System.Convert.ToString(decimal.Parse(this.txtprice.Text.Trim())*(decimal.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[2])/100+1))+"'";
							SDMJsql+=",金额合计='"+System.Convert.ToString(decimal.Parse(this.txtprice.Text.Trim())*(decimal.Parse(this.txtqty.Text.Trim())))+"'";
							SDMJsql+=",价税合计='"+System.Convert.ToString(decimal.Parse(this.txtprice.Text.Trim())*(decimal.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[2])/100+1)*(decimal.Parse(this.txtqty.Text.Trim())))+"'";
							SDMJsql+=",税额='"+System.Convert.ToString((decimal.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[2])/100)*(decimal.Parse(this.txtprice.Text.Trim())*(decimal.Parse(this.txtqty.Text.Trim()))))+"'";
						}
						else
						{
							// Without a quantity the totals are written as zero, but the
							// tax-inclusive unit price is still worked out from the rate.
							SDMJsql+=",金额合计='0'";
							SDMJsql+=",价税合计='0'";
							SDMJsql+=",税额='0'";

							SDMJsql+=",含税单价='"+System.Convert.ToString(decimal.Parse(this.txtprice.Text.Trim())*(decimal.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[2])/100+1))+"'";
						}
					}
					else
					{
						if(this.txtqty.Text.Trim() !="")
						{
							SDMJsql+=",含税单价='"+System.Convert.ToString(decimal.Parse(this.txtprice.Text.Trim()))+"'";
							SDMJsql+=",税额='0'";
							SDMJsql+=",金额合计='"+System.Convert.ToString(decimal.Parse(this.txtprice.Text.Trim())*(decimal.Parse(this.txtqty.Text.Trim())))+"'";
							SDMJsql+=",价税合计='"+System.Convert.ToString(decimal.Parse(this.txtprice.Text.Trim())*(decimal.Parse(this.txtqty.Text.Trim())))+"'";
						}
						else
						{
							SDMJsql+=",含税单价='"+System.Convert.ToString(decimal.Parse(this.txtprice.Text.Trim()))+"'";
							SDMJsql+=",税额='0'";
							SDMJsql+=",金额合计='0'";
							SDMJsql+=",价税合计='0'";
						}
					}
				}
				else
				{
					// Example: price 10 and quantity 5 with no snapshot gives 含税单价 10, 税额 0, and
					// 金额合计 and 价税合计 both 50.
					if(this.txtqty.Text.Trim() !="")
					{
						SDMJsql+=",含税单价='"+System.Convert.ToString(decimal.Parse(this.txtprice.Text.Trim()))+"'";
						SDMJsql+=",税额='0'";
						SDMJsql+=",金额合计='"+System.Convert.ToString(decimal.Parse(this.txtprice.Text.Trim())*(decimal.Parse(this.txtqty.Text.Trim())))+"'";
						SDMJsql+=",价税合计='"+System.Convert.ToString(decimal.Parse(this.txtprice.Text.Trim())*(decimal.Parse(this.txtqty.Text.Trim())))+"'";
					}
					else
					{
						SDMJsql+=",含税单价='"+System.Convert.ToString(decimal.Parse(this.txtprice.Text.Trim()))+"'";
						SDMJsql+=",税额='0'";
						SDMJsql+=",金额合计='0'";
						SDMJsql+=",价税合计='0'";
					}
				}
			}
			else
			{
				// An empty price zeroes all four money columns.
				SDMJsql+=",含税单价='0'";
				SDMJsql+=",税额='0'";
				SDMJsql+=",金额合计='0'";
				SDMJsql+=",价税合计='0'";
			}
			SqlCommand DBCommand=new SqlCommand();
			DBCommand.Connection=this.sqlConnection1;
			this.sqlConnection1.Open();
			// The row is found by the KeyWord pair kept in ViewState, not by the text in txtno and
			// txtseq.
			DBCommand.CommandText="update 生产控制_锁定母件 set "+SDMJsql+" where 生产订单号=@no and 行号=@seq"; 
			DBCommand.Parameters.Add(new SqlParameter("@reldate",this.txtreldate.Text.Trim()));
			DBCommand.Parameters.Add(new SqlParameter("@duedate",this.txtduedate.Text.Trim()));
			DBCommand.Parameters.Add(new SqlParameter("@qty",this.txtqty.Text.Trim()));
			DBCommand.Parameters.Add(new SqlParameter("@price",this.txtprice.Text.Trim()));
			// The department and reason boxes hold "code.name", so only the part before the first
			// '.' is bound; a box without a '.' binds its whole text.
			DBCommand.Parameters.Add(new SqlParameter("@vendor",this.txtvendor.Text.Trim().Split('.')[0]));
			DBCommand.Parameters.Add(new SqlParameter("@reason",this.txtreason.Text.Trim().Split('.')[0]));
			DBCommand.Parameters.Add(new SqlParameter("@no",((string[])this.ViewState["KeyWord"])[0]));
			DBCommand.Parameters.Add(new SqlParameter("@seq",((string[])this.ViewState["KeyWord"])[1]));
			try
			{
				DBCommand.ExecuteNonQuery(); 
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+err.Message);
				this.sqlConnection1.Close();
				return;
			}
			// The same command and its bound @no and @seq are reused to fetch the row's 自动编号,
			// which is written to the log under event code 501.
			DBCommand.CommandText="select 自动编号 from 生产控制_锁定母件 where 生产订单号=@no and 行号=@seq";
			SqlDataReader DBReader=DBCommand.ExecuteReader();
			if(DBReader.Read())
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,501,DBReader[0].ToString(),"更改生产控制_锁定母件成功！");
			DBReader.Close(); 
			this.sqlConnection1.Close();

			// The supply table is updated only when a snapshot exists and its field 3, the stored
			// 单价, is not "0".
			if(this.ViewState["COUNT_TAX"]!=null)
			{
				string[] strCOUNT_TAX_array;
				strCOUNT_TAX_array=((string)this.ViewState["COUNT_TAX"]).Split(',');
				if(strCOUNT_TAX_array[3] !="0")
				{
					// A blank quantity is written back as "0" so that decimal.Parse below
					// succeeds; the box then shows 0 afterwards.
					if(this.txtqty.Text.Trim()=="")
						this.txtqty.Text="0";

					DBCommand.Connection=this.sqlConnection2;
					this.sqlConnection2.Open();
					DBCommand.Parameters.Clear();
					// 修改计划量 becomes (stored quantity − new quantity) + old 修改计划量, using fields 1
					// and 0 of the snapshot. Example: stored 100, new 80, old 修改计划量 20 gives 40.
					DBCommand.CommandText="UPDATE 计划管理_供需主表 SET 修改计划量='"+Convert.ToString((decimal.Parse((((string)this.ViewState["COUNT_TAX"]).Split(',')[1]))-decimal.Parse(this.txtqty.Text.Trim()))+decimal.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[0]))+"' WHERE 计划管理_供需主表.预测单号=@saleno AND 计划管理_供需主表.预测行号=@saleseq AND 计划管理_供需主表.审核单号=@checkno AND 计划管理_供需主表.审核行号=@checkseq AND 计划管理_供需主表.物料编号=@part";
					DBCommand.Parameters.Add(new SqlParameter("@saleno",this.txtSaleno.Text.Trim()));
					DBCommand.Parameters.Add(new SqlParameter("@saleseq",this.txtSaleseq.Text.Trim()));
					// The review number and line come from COUNT_TAX, so they reflect the row as
					// read when the snapshot was taken.
					DBCommand.Parameters.Add(new SqlParameter("@checkno",((string)this.ViewState["COUNT_TAX"]).Split(',')[8]));
					DBCommand.Parameters.Add(new SqlParameter("@checkseq",((string)this.ViewState["COUNT_TAX"]).Split(',')[9]));
					DBCommand.Parameters.Add(new SqlParameter("@part",this.txtpart.Text.Trim()));
			
					try
					{
						DBCommand.ExecuteNonQuery();
					}			
					catch(Exception err)
					{
						JSUtil.Alert(this,"修改数据库出错，请重新再试！"+err.Message);
						this.sqlConnection2.Close();
						return;
					}

					this.sqlConnection2.Close();
				}
			}

			//同步去修改生产控制_锁定子件和计划管理_供需展开
			DBCommand.Connection=this.sqlConnection2;
			// The follow-up updates run on sqlConnection2 with a fresh parameter set keyed by the
			// order number, line and part shown in the boxes.
			this.sqlConnection2.Open();
			DBCommand.Parameters.Clear();
			DBCommand.Parameters.Add(new SqlParameter("@qty",this.txtqty.Text.Trim()));
			DBCommand.Parameters.Add(new SqlParameter("@no",this.txtno.Text.Trim()));
			DBCommand.Parameters.Add(new SqlParameter("@seq",this.txtseq.Text.Trim()));
			DBCommand.Parameters.Add(new SqlParameter("@part",this.txtpart.Text.Trim()));
			// The mother part's own row in 计划管理_供需展开 is matched with 预测单号 and 预测行号 equal to the
			// order number and line, and gets the new quantity as both 令单余量 and 令单原量.
			DBCommand.CommandText="UPDATE 计划管理_供需展开 SET 令单余量=@qty,令单原量=@qty WHERE 预测单号=@no AND 预测行号=@seq AND 物料编号=@part";
			try
			{
				DBCommand.ExecuteNonQuery();
			}			
			catch(Exception err)
			{
				JSUtil.Alert(this,"修改计划管理_供需展开(1)数据库出错，请重新再试！"+err.Message);
				this.sqlConnection2.Close();
				return;
			}
			
			// Each child row's required quantity is its per-unit 使用数量 times the new quantity;
			// example: 使用数量 2 and quantity 80 gives 160.
			DBCommand.CommandText="UPDATE 生产控制_锁定子件 SET 应领数量=使用数量 * CAST(@qty AS float(8)) WHERE 生产订单号=@no AND 生产订单行号=@seq";
			try
			{
				DBCommand.ExecuteNonQuery();
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,"修改产控制_锁定子件数据库出错，请重新再试！"+err.Message);
				this.sqlConnection2.Close();
				return;
			}
			
			// This must run after the child update, since it copies the 应领数量 just written into the
			// matching 计划管理_供需展开 rows of every part except the mother part.
			DBCommand.CommandText="UPDATE 计划管理_供需展开 SET 令单余量=sd.应领数量,令单原量=sd.应领数量  FROM 计划管理_供需展开 gx,生产控制_锁定子件 sd  WHERE gx.预测单号=@no AND gx.预测行号=@seq AND gx.物料编号<>@part AND gx.物料编号=sd.物料编号 AND sd.生产订单号=@no AND sd.生产订单行号=@seq";
			try
			{
				DBCommand.ExecuteNonQuery();
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,"修改计划管理_供需展开(2)数据库出错，请重新再试！"+err.Message);
				this.sqlConnection2.Close();
				return;
			}
			
			
			this.sqlConnection2.Close();	
			//保存为只读状态
			Enable_theTextboxfalse();
		}

		//TEXTBOX不可用
		private void Enable_theTextboxfalse()
		{
			// Dropping COUNT_TAX makes the next edit take a fresh snapshot, instead of reusing
			// figures read before this save.
			this.ViewState.Remove("COUNT_TAX");
			this.txtreldate.BackColor=System.Drawing.Color.FromName("Silver");
			this.txtreldate.ReadOnly=true;
			this.txtduedate.BackColor=System.Drawing.Color.FromName("Silver");
			this.txtduedate.ReadOnly=true;
			this.txtqty.BackColor=System.Drawing.Color.FromName("Silver");
			this.txtqty.ReadOnly=true;
			this.txtvendor.BackColor=System.Drawing.Color.FromName("Silver");
			this.txtvendor.ReadOnly=true;
			this.txtalcloc.BackColor=System.Drawing.Color.FromName("Silver");
			this.txtalcloc.ReadOnly=true;
			this.txtreason.BackColor=System.Drawing.Color.FromName("Silver");
			this.txtreason.ReadOnly=true;

			this.txtprice.ReadOnly=true;
			this.txtprice.BackColor=System.Drawing.Color.FromName("Silver");
		}

		/// <summary>
		/// Dispatches one action per request. Order matters: the grid selection is handled first,
		/// then the login check, then the double-click and blur flags, then button events, and last
		/// the values returned by the dialogs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["DataGridSelection"]!=null)
			{
				// The selection handed over from the list page is moved from Session into
				// ViewState, so later posts of this page keep the key after Session drops it.
				this.ViewState.Add("KeyWord",Session["DataGridSelection"]);
				string[] KeyWord=(string[])this.ViewState["KeyWord"];
				Session.Remove("DataGridSelection");
				ShowData(KeyWord);
				return;
			}

			// With no user id in Session the request is sent to the login page and ended.
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// The scripts point the form's action back at this page with the flag set to false, so
			// that the next post does not rerun this branch.
			if(Request.QueryString["db"]=="true")
			{
				 JSUtil.ExecuteBlock(this,"window.document.editlockorder_mother.action=\"editlockorder_mother.aspx?bl=false\";");
				 JSUtil.ExecuteBlock(this,"window.document.editlockorder_mother.action=\"editlockorder_mother.aspx?db=false\";");
				OnDBClick(Request.QueryString["txtdb"]);
			}
			else
			{
				if(Request.QueryString["bl"]=="true")
				{
					 JSUtil.ExecuteBlock(this,"window.document.editlockorder_mother.action=\"editlockorder_mother.aspx?bl=false\";");
					OnBlur(Request.QueryString["txtbl"]);
				}
				else
				{
					#region Onclick事件
				   // Event is consumed, that is removed from Session, whether or not a row is
				   // loaded; with an empty txtno the event is dropped and nothing happens.
				   if(Session["Event"]!=null)
					{
						switch(Session["Event"].ToString())
						{									
							case "Edit1":
								if(this.txtno.Text.Trim()!="")
								{
									Enable_theTextbox();
								}
								Session.Remove("Event");
								break;
							case "Save1":
								if(this.txtno.Text.Trim()!="")
								{
									Save_Orderplan();
								}
								Session.Remove("Event");
								break;
							case "Quit1":
								if(this.txtno.Text.Trim()!="")
								{
									ShowData((string[])this.ViewState["KeyWord"]);
								}
								Session.Remove("Event");
								break;
						}
					}
					#endregion

					#region 将选择的值赋给TextBox
					// A chosen date goes to the box that OnDBClick recorded in ViewState Date (1
					// for the start date, 2 for the due date). The pair is then checked for order
					// once both are filled.
					if(Session["mySelectedData"] != null)
					{
						if((int)this.ViewState["Date"]==1 || (int)this.ViewState["Date"]==2)
						{
							if((int)this.ViewState["Date"]==1)
								this.txtreldate.Text=Session["mySelectedData"].ToString();
							if((int)this.ViewState["Date"]==2)
								this.txtduedate.Text=Session["mySelectedData"].ToString();
							if(this.txtreldate.Text.Trim()!="" && this.txtduedate.Text.Trim()!="")
							{
								//判断完工日期
								DBDate();
							}
						}
						Session.Remove("mySelectedData");
						return;
					}

					//仓库
					if(Session["ArrStoreHouse"] != null)
					{
						// Each returned array holds the code at [0] and the name at [1] and is
						// shown as "code.name"; the key is removed so the value is applied only
						// once.
						this.txtalcloc.Text = ((string[])Session["ArrStoreHouse"])[0]+"."+((string[])Session["ArrStoreHouse"])[1];
						Session.Remove("ArrStoreHouse");
						return;
					}
					//部门
					if(Session["ArrDepartment"] != null)
					{
						this.txtvendor.Text = ((string[])Session["ArrDepartment"])[0] +"."+((string[])Session["ArrDepartment"])[1];
						Session.Remove("ArrDepartment");
						return;
					}
					//原因码 
					if(Session["mySelectedReason"] != null)
					{
						this.txtreason.Text = ((string[])Session["mySelectedReason"])[0]+"."+((string[])Session["mySelectedReason"])[1];
						Session.Remove("mySelectedReason");
						return;
					}
					#endregion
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

		//鼠标事件	
		private void OnDBClick(string DBClick)
		{
			//完工日期
			if(DBClick=="txtreldate" || DBClick=="txtduedate")
			{
				// Date remembers which date box started the dialog, so that Page_Load can put the
				// returned value in the right box.
				JSUtil.OpenDialog(this,"SelectStockData_dialog.aspx",300,220,"editlockorder_mother");
				if(DBClick=="txtreldate")
					this.ViewState.Add("Date",1);
				if(DBClick=="txtduedate")
					this.ViewState.Add("Date",2);
				return;
			}

			//制造部门
			if(DBClick=="txtvendor")
			{
				JSUtil.OpenDialog(this,"choose_departmentID_dialog.aspx",450,350,"editlockorder_mother");
				return;
			}

			//领料仓库
			if(DBClick=="txtalcloc")
			{
				JSUtil.OpenDialog(this,"choose_storehouse_dialog.aspx",450,350,"editlockorder_mother");
				return;
			}

			//原因码
			if(DBClick=="txtreason")
			{
				JSUtil.OpenDialog(this,"SelectReason_dialog.aspx",250,200,"editlockorder_mother");
				return;
			}

		}

		//焦点事件
		private void OnBlur(string Blur)
		{
			//完工日期
			if((this.txtreldate.Text != "" && Blur=="txtreldate") || (this.txtduedate.Text != "" && Blur=="txtduedate"))
			{
				// Only a non-empty box that was just left is checked; the box name arrives as the
				// txtbl query value.
				if(Blur=="txtreldate")
					Judge_month_day_year(this.txtreldate.Text.Trim());
				else
				{
					Judge_month_day_year(this.txtduedate.Text.Trim());
				}
				return;
			}

			//原因码
			if(this.txtreason.Text != "" && Blur=="txtreason")
			{
				Judge_Reason(this.txtreason.Text.Trim()); 
				return;
			}

			//领料仓库
			if(this.txtalcloc.Text != "" && Blur=="txtalcloc")
			{
				Judge_StorehouseID(this.txtalcloc.Text.Trim()); 
				return;
			}
                    
			//制造部门
			if(this.txtvendor.Text != "" && Blur=="txtvendor")
			{
				Judge_vendorID(this.txtvendor.Text.Trim());
				return;
			}

			// Leaving a filled quantity box takes the tax snapshot and checks the quantity against
			// the plan.
			if(this.txtqty.Text != "" && Blur=="txtqty")
			{
				// The quantity must be a whole number here, or it is not counted.
				int iQty;
				try
				{
					iQty=int.Parse(this.txtqty.Text.Trim());
				}
				catch(FormatException)
				{
					JSUtil.Alert(this,"数量必须为整数！");
					return;
				}
				JSCount(iQty);
				return;
			}
		}

		//计算
		private void JSCount(int iCount) 
		{
			// Reads the plan figures and money columns for the KeyWord row by joining to 计划管理_供需主表
			// on sale order, line, review number, review line and part. If no supply row matches,
			// nothing is stored and no alert is shown.
			SqlCommand DBCommand=new SqlCommand();
			SqlDataReader DBReader;
			DBCommand.CommandText="SELECT 计划管理_供需主表.修改计划量,生产控制_锁定母件.生产数量,生产控制_锁定母件.税率,生产控制_锁定母件.单价,生产控制_锁定母件.含税单价,生产控制_锁定母件.金额合计,生产控制_锁定母件.税额,生产控制_锁定母件.价税合计,生产控制_锁定母件.审核单号,生产控制_锁定母件.审核行号 " ;
			DBCommand.CommandText+=" FROM  生产控制_锁定母件,计划管理_供需主表 " ;
			DBCommand.CommandText+=" WHERE (计划管理_供需主表.预测单号=生产控制_锁定母件.销售订单号 AND 计划管理_供需主表.预测行号=生产控制_锁定母件.销售订单行号 AND 计划管理_供需主表.审核单号=生产控制_锁定母件.审核单号 AND 计划管理_供需主表.审核行号=生产控制_锁定母件.审核行号 AND 计划管理_供需主表.物料编号=生产控制_锁定母件.物料编号) AND (生产控制_锁定母件.生产订单号=@no AND 生产控制_锁定母件.行号=@seq)";
			DBCommand.Parameters.Add(new SqlParameter("@no",((string[])this.ViewState["KeyWord"])[0]));
			DBCommand.Parameters.Add(new SqlParameter("@seq",((string[])this.ViewState["KeyWord"])[1]));
			DBCommand.Connection=sqlConnection1;

			this.sqlConnection1.Open();
			DBReader=DBCommand.ExecuteReader();
			if(DBReader.Read())
			{
				// Example: 修改计划量 20 plus stored quantity 100 allows up to 120, so entering 130
				// alerts; the snapshot is still taken afterwards.
				if((decimal.Parse(DBReader[0].ToString().Trim())+decimal.Parse(DBReader[1].ToString().Trim()))<iCount)
				{
					JSUtil.Alert(this,"制造数量超过计划量！");
				}

				// A null 单价 reads as an empty string, so no snapshot is stored and the save treats
				// tax as zero.
				if(DBReader[3].ToString()!="")//单价不为空时
				{
					// Field order in the snapshot: 修改计划量, 生产数量, 税率, 单价, 含税单价, 金额合计, 税额, 价税合计,
					// 审核单号, 审核行号; Save_Orderplan reads fields 0, 1, 2, 3, 8 and 9.
					this.ViewState.Add("COUNT_TAX",DBReader[0].ToString().Trim()+","+DBReader[1].ToString().Trim()+","+DBReader[2].ToString().Trim()+","+DBReader[3].ToString().Trim()+","+DBReader[4].ToString().Trim()+","+DBReader[5].ToString().Trim()+","+DBReader[6].ToString().Trim()+","+DBReader[7].ToString().Trim()+","+DBReader[8].ToString().Trim()+","+DBReader[9].ToString().Trim());
				}
			}
			DBReader.Close();
			this.sqlConnection1.Close();
		}

		//判断日期
		private void DBDate() 
		{
			// Both boxes must parse as dates here; Page_Load calls this only after both are
			// non-empty.
			System.DateTime StartTime=System.Convert.ToDateTime(this.txtreldate.Text.Trim());
			System.DateTime EndTime=System.Convert.ToDateTime(this.txtduedate.Text.Trim());
			// Equal dates pass; only a start after the due date clears the box just set.
			if(System.DateTime.Compare(StartTime,EndTime)>0)
			{
				if((int)this.ViewState["Date"]==1)
				{
					this.txtreldate.Text="";
					JSUtil.Alert(this,"起始完工日期应小于结束完工日期！");
				}
				if((int)this.ViewState["Date"]==2)
				{
					this.txtduedate.Text="";
					JSUtil.Alert(this,"结束完工日期应大于起始完工日期！");
				}
			}
		}

		//判断日期
		private void Judge_month_day_year(String date)
		{
			try
			{
				// The parsed value is discarded; the call only tests that the text converts to a
				// date.
				System.DateTime Date=System.Convert.ToDateTime(date);
			}
			catch
			{
				JSUtil.Alert(this,"您输入的日期格式错误！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
				// The box cleared is the one named by txtbl, which is the one just left.
				if(Request.QueryString["txtbl"]=="txtreldate")
				{
					this.txtreldate.Text = "";
				}
				if(Request.QueryString["txtbl"]=="txtduedate")
				{
					this.txtduedate.Text="";
				}
				return;
			}

			if(this.txtreldate.Text.Trim()!="" && this.txtduedate.Text.Trim()!="")
			{
				System.DateTime StartTime=System.Convert.ToDateTime(this.txtreldate.Text.Trim());
				System.DateTime EndTime=System.Convert.ToDateTime(this.txtduedate.Text.Trim());
				if(System.DateTime.Compare(StartTime,EndTime)>0)
				{
					if(Request.QueryString["txtbl"]=="txtreldate")
					{
						this.txtreldate.Text="";
						JSUtil.Alert(this,"起始完工日期应小于结束完工日期！");
					}
					if(Request.QueryString["txtbl"]=="txtduedate")
					{
						this.txtduedate.Text="";
						JSUtil.Alert(this,"结束完工日期应大于起始完工日期！");
					}
				}
			}
		}
		
		//判断填入的原因码是否存在
		private void Judge_Reason(String reasonID)
		{
			String[] arrdepartmentID;
			// Only the text before the first '.' is looked up, so "R1.old text" is checked as R1
			// and rewritten with the current description.
			arrdepartmentID = reasonID.Split('.');

			SqlCommand DBCommand = new SqlCommand();
			DBCommand.CommandText="SELECT 原因码,说明  FROM  基础信息_原因码表  WHERE 原因码=@id";
			DBCommand.Parameters.Add(new SqlParameter("@id",arrdepartmentID[0].Trim()));
			DBCommand.Connection=sqlConnection1;

			this.sqlConnection1.Open();
			SqlDataReader DBReader=DBCommand.ExecuteReader();
			if(DBReader.Read())
			{
				this.txtreason.Text=DBReader[0].ToString().Trim()+"."+DBReader[1].ToString().Trim();
			}
			else
			{
				this.txtreason.Text="";
				JSUtil.Alert(this,"您输入的原因码不存在！请双击选择。");
			}
			DBReader.Close();
			this.sqlConnection1.Close();
		}
		
		//判断填入的部门编码是否存在
		private void Judge_vendorID(String vendorID)
		{
			String [] arrdepartmentID;
			// A department code that exists is rewritten as "code.name"; an unknown code clears
			// the box so an invalid value is not left in it.
			arrdepartmentID = vendorID.Split('.');

			SqlCommand DBCommand = new SqlCommand();
			DBCommand.CommandText="SELECT 部门编号,部门名称  FROM 基础信息_部门编号 WHERE 部门编号=@id";
			DBCommand.Parameters.Add(new SqlParameter("@id",arrdepartmentID[0].Trim()));
			DBCommand.Connection=sqlConnection1;

			this.sqlConnection1.Open();
			SqlDataReader DBReader=DBCommand.ExecuteReader();
			if(DBReader.Read())
			{
				this.txtvendor.Text=DBReader[0].ToString().Trim()+"."+DBReader[1].ToString().Trim();
			}
			else
			{
				this.txtvendor.Text="";
				JSUtil.Alert(this,"您输入的部门编号不存在！请双击选择。");
			}
			DBReader.Close();
			this.sqlConnection1.Close();
		}
		
		//判断填入的仓库编码是否存在
		private void Judge_StorehouseID(String strhouseID)
		{
			String[] arrstrhouseID;
			arrstrhouseID = strhouseID.Split('.');

			SqlCommand DBCommand = new SqlCommand();
			// Same check as for departments, against the warehouse table.
			DBCommand.CommandText="SELECT 仓库编号,仓库名称  FROM 仓储库存_仓库编号 WHERE\t仓库编号=@id";
			DBCommand.Parameters.Add(new SqlParameter("@id",arrstrhouseID[0].Trim()));
			DBCommand.Connection=sqlConnection1;

			this.sqlConnection1.Open();
			SqlDataReader DBReader=DBCommand.ExecuteReader();
			if(DBReader.Read())
			{	
				this.txtalcloc.Text=DBReader[0].ToString().Trim()+"."+DBReader[1].ToString().Trim();
			}
			else
			{
				this.txtalcloc.Text="";
				JSUtil.Alert(this,"您输入的仓库编号不存在！请双击选择。");
			}
			DBReader.Close();
			this.sqlConnection1.Close();
		}

		//TEXTBOX可用
		private void Enable_theTextbox() 
		{
			// The snapshot is cleared so quantity and tax figures are re-read during this edit.
			// txtalcloc is left out, so the picking warehouse stays read-only in edit mode.
			this.ViewState.Remove("COUNT_TAX");
			this.txtreldate.BackColor=System.Drawing.Color.FromName("Window");
			this.txtreldate.ReadOnly=false;
			this.txtduedate.BackColor=System.Drawing.Color.FromName("Window");
			this.txtduedate.ReadOnly=false;

			this.txtprice.BackColor=System.Drawing.Color.FromName("Window");
			this.txtprice.ReadOnly=false;
			this.txtqty.BackColor=System.Drawing.Color.FromName("Window");
			this.txtqty.ReadOnly=false;
			this.txtvendor.BackColor=System.Drawing.Color.FromName("Window");
			this.txtvendor.ReadOnly=false;

			this.txtreason.BackColor=System.Drawing.Color.FromName("Window");
			this.txtreason.ReadOnly=false;
		}

		/// <summary>
		/// Two connections share one connection string; sqlConnection2 serves queries that run
		/// while sqlConnection1 has a reader open, and the follow-up updates in Save_Orderplan.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		SqlConnection sqlConnection2 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	}
}
