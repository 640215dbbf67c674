/*
 * Detail frame of the rework plan: it shows one unapproved order line, edits its dates, quantity,
 * department, issue warehouse and reason, and saves or deletes it together with the supply-demand
 * plan. Input comes only through Session keys (DataGridSelection, Event and the picker results)
 * and through the db/bl query strings. ViewState holds the record key KeyWord, the date box that
 * opened the calendar (Date) and COUNT_TAX, the snapshot JSCount stores on quantity blur and
 * Save_Orderplan and Delete consume. The expected order is select, Edit, change fields with blur
 * checks, then Save or Delete.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient ; 


namespace brametra.Production.Order
{
	/// <summary>
	/// reworkplan_main 的摘要说明。
	/// </summary>
	public class reworkplan_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label16;
		protected System.Web.UI.WebControls.Label Label17;
		protected System.Web.UI.WebControls.Label Label18;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label19;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtno;
		protected System.Web.UI.WebControls.TextBox txtseq;
		protected System.Web.UI.WebControls.TextBox txtpart;
		protected System.Web.UI.WebControls.TextBox txtprloc;
		protected System.Web.UI.WebControls.TextBox txtuom;
		protected System.Web.UI.WebControls.TextBox txtpartName;
		protected System.Web.UI.WebControls.TextBox txtadvancedate;
		protected System.Web.UI.WebControls.TextBox txtreldate;
		protected System.Web.UI.WebControls.TextBox txtduedate;
		protected System.Web.UI.WebControls.TextBox txtvendor;
		protected System.Web.UI.WebControls.TextBox txtalcloc;
		protected System.Web.UI.WebControls.TextBox txtreason;
		protected System.Web.UI.WebControls.TextBox txtSaleseq;//销售订单行号
		protected System.Web.UI.WebControls.TextBox txtSaleno;//销售订单号
		protected System.Web.UI.WebControls.TextBox txtGG;
		protected System.Web.UI.WebControls.TextBox txtqty;
		protected System.Web.UI.WebControls.Label Label12;

		//创建连接
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);
		/// <summary>
		/// sqlConnection2 serves queries that must run while sqlConnection1 still holds an open
		/// reader, and the plan update that follows the order update.
		/// </summary>
		SqlConnection sqlConnection2=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);

		/// <summary>
		/// strKey is { order no, line no }. When no row matches, every box keeps its previous
		/// contents and read-only state.
		/// </summary>
		private void ShowData(string[] strKey)//显示数据
		{
			#region
						SqlCommand myCommand = new SqlCommand(); 	//创建连接对象
						// The reader indices used below follow this column order: 0–13 are order
						// fields, 24 material name, 25 stock unit from the quantity master, 26 MRP
						// lead time, 27 department name, 28 reason description, 29 warehouse name,
						// 30 specification.
						myCommand.CommandText = "select 生产控制_未审订单.生产订单号, 生产控制_未审订单.行号, 生产控制_未审订单.物料编号, 生产控制_未审订单.产品配制, 生产控制_未审订单.预入仓库, 生产控制_未审订单.开工日期, 生产控制_未审订单.完工日期, 生产控制_未审订单.生产数量,";
						myCommand.CommandText += "生产控制_未审订单.销售订单号, 生产控制_未审订单.销售订单行号, 生产控制_未审订单.单价, 生产控制_未审订单.生产部门, 生产控制_未审订单.领料仓库, 生产控制_未审订单.原因码, 生产控制_未审订单.创建人,";
						myCommand.CommandText += "生产控制_未审订单.类型, 生产控制_未审订单.状态, 生产控制_未审订单.创建日期, 生产控制_未审订单.库存单位, 生产控制_未审订单.低位代码, 生产控制_未审订单.共同状态,";
						myCommand.CommandText += "生产控制_未审订单.货币名称, 生产控制_未审订单.修改日期, 生产控制_未审订单.修改人,";
						myCommand.CommandText += "物料档案_基本档案.物料名称, 物料档案_数量档案.库存单位, 物料档案_控制档案.MRP提前期,";
						myCommand.CommandText +="基础信息_部门编号.部门名称 ,基础信息_原因码表.说明,仓储库存_仓库编号.仓库名称,物料档案_基本档案.物料规格";
						myCommand.CommandText +="  from 生产控制_未审订单,物料档案_基本档案,物料档案_数量档案,物料档案_控制档案,基础信息_部门编号,基础信息_原因码表,仓储库存_仓库编号";//查询语句
			#endregion
			// Each "or ... IS NULL" keeps the order when that code is empty, but then the lookup
			// table is joined without a match condition.
			myCommand.CommandText = myCommand.CommandText + " where ((生产订单号=@no)  and (行号=@seq)  and (生产控制_未审订单.物料编号 = 物料档案_基本档案.物料编号) and (生产控制_未审订单.物料编号 = 物料档案_数量档案.物料编号) and (生产控制_未审订单.物料编号 = 物料档案_控制档案.物料编号)) and (生产控制_未审订单.生产部门=基础信息_部门编号.部门编号 or 生产控制_未审订单.生产部门 IS NULL) and (生产控制_未审订单.原因码=基础信息_原因码表.原因码 or 生产控制_未审订单.原因码 IS NULL) and (生产控制_未审订单.预入仓库=仓储库存_仓库编号.仓库编号 or 生产控制_未审订单.预入仓库 IS NULL)";//加上查询条件
			// The two parts of the key bind as parameters.
			myCommand.Parameters.Add(new SqlParameter("@no",strKey[0]));
			myCommand.Parameters.Add(new SqlParameter("@seq",strKey[1]));
			myCommand.Connection=sqlConnection1;		//获得连接对象
			sqlConnection1.Open();						//连接数据库，打开连接
			SqlDataReader myReader1 = myCommand.ExecuteReader();//创建阅读器，并定义它为myReader
			if(myReader1.Read())//读取
			{
				txtno.ReadOnly =true;
				txtno.BackColor =Color.FromName("Silver");
				txtno.Text =myReader1[0].ToString().Trim();			//生产订单号
				txtseq.ReadOnly =true;
				txtseq.BackColor =Color.FromName("Silver");
				txtseq.Text =myReader1[1].ToString().Trim();		//行号
				txtpart.ReadOnly =true;
				txtpart.BackColor =Color.FromName("Silver");
				txtpart.Text =myReader1[2].ToString().Trim();		//物料编号
				txtprloc.ReadOnly =true;
				txtprloc.BackColor =Color.FromName("Silver");
				if(myReader1[4].ToString().Trim()!="")              //预入仓库
				{
					// Shown as "code.name"; Save_Orderplan keeps only the code before the dot.
					txtprloc.Text = myReader1[4].ToString().Trim()+"."+myReader1[29].ToString().Trim();
				}
				else
				{
					txtprloc.Text = myReader1[4].ToString().Trim();
				}
				txtuom.Text =myReader1[25].ToString().Trim();//库存单位
				txtpartName.Text =myReader1[24].ToString().Trim();	//物料名称
				txtadvancedate.Text =myReader1[26].ToString().Trim();//MRP提前期

				txtreldate.ReadOnly =true;
				txtreldate.BackColor =Color.FromName("Silver");
				// The direct DateTime casts need both dates non-null in the row; DBNull would
				// throw here.
				txtreldate.Text =((DateTime)myReader1[5]).ToShortDateString();//开工日期
				txtduedate.ReadOnly =true;
				txtduedate.BackColor =Color.FromName("Silver");
				txtduedate.Text =((DateTime)myReader1[6]).ToShortDateString();//完工日期

				txtqty.ReadOnly =true;
				txtqty.BackColor =Color.FromName("Silver");
				txtqty.Text =myReader1[7].ToString().Trim();		//生产数量	  

				txtSaleno.ReadOnly =true;
				txtSaleno.BackColor =Color.FromName("Silver");
				txtSaleno.Text =myReader1[8].ToString().Trim();		//销售订单号	  
				txtSaleseq.ReadOnly =true;
				txtSaleseq.BackColor =Color.FromName("Silver");
				txtSaleseq.Text =myReader1[9].ToString().Trim();	//销售订单行号	  

				txtvendor.ReadOnly =true;
				txtvendor.BackColor =Color.FromName("Silver");
				// The department shows as "code.name" only when a code exists; otherwise the empty
				// code is shown as is.
				if(myReader1[11].ToString().Trim()!="")
				{
					txtvendor.Text=myReader1[11].ToString().Trim()+"."+myReader1[27].ToString().Trim();		//生产部门
				}
				else
				{
					txtvendor.Text = myReader1[11].ToString().Trim();
				}
				txtalcloc.ReadOnly =true;				//领料仓库
				txtalcloc.BackColor =Color.FromName("Silver");
				// The issue warehouse name needs its own query because the main join matches the
				// warehouse table on 预入仓库 only.
				if(myReader1[12].ToString().Trim()!="")
				{	
					// A second connection is used because sqlConnection1 is still busy with the
					// open myReader1.
					SqlCommand myCommand2=new SqlCommand();
					myCommand2.CommandText="select 仓库名称 from 仓储库存_仓库编号 where 仓库编号=@storehouseID";
					myCommand2.Parameters.Add(new SqlParameter("@storehouseID",myReader1[12].ToString().Trim()));
					myCommand2.Connection=sqlConnection2;		//获得连接对象
					sqlConnection2.Open();						//连接数据库，打开连接
					SqlDataReader myReader2=myCommand2.ExecuteReader();
					if(myReader2.Read())
					{
						// If the warehouse code is not found, the box stays empty.
						txtalcloc.Text =myReader1[12].ToString().Trim()+"."+myReader2[0].ToString().Trim();
					}
					myReader2.Close();
					sqlConnection2.Close();
				}
				else
				{
					txtalcloc.Text = myReader1[12].ToString().Trim();
				}
				txtreason.ReadOnly =true;
				txtreason.BackColor =Color.FromName("Silver");
				if(myReader1[13].ToString().Trim()!="")
				{
					txtreason.Text=myReader1[13].ToString().Trim()+"."+myReader1[28].ToString().Trim();//原因码
				}
				else
				{
					txtreason.Text =myReader1[13].ToString().Trim();//原因码
				}
				txtGG.Text=myReader1[30].ToString().Trim();
				// The six boxes that Enable_theTextbox unlocks are locked here again, so loading a
				// record always ends in view mode.
				txtreldate.BackColor =Color.FromName("Silver");
				txtreldate.ReadOnly =true;
				txtduedate.BackColor =Color.FromName("Silver");
				txtduedate.ReadOnly =true;
				txtqty.BackColor =Color.FromName("Silver");
				txtqty.ReadOnly =true;
				txtvendor.BackColor =Color.FromName("Silver");
				txtvendor.ReadOnly =true;
				txtalcloc.BackColor =Color.FromName("Silver");
				txtalcloc.ReadOnly =true;
				txtreason.BackColor =Color.FromName("Silver");
				txtreason.ReadOnly =true;
			}
			// The reader must be closed before the connection; the same connection object is
			// reopened by later methods.
			myReader1.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Writes the edited fields back to the unapproved order, recomputes money totals when a
		/// price snapshot exists, then moves the quantity difference into the supply-demand plan.
		/// </summary>
		private void Save_Orderplan()//保存更新信息
		{
			// sqlStr collects the SET clauses and sqlParams their values. Both are built in step,
			// so every @name in the text has exactly one parameter.
			string sqlStr=null;
			ArrayList sqlParams=new ArrayList();
			//********************判断－－开工日期
			if(txtreldate.Text.Trim()=="")
			{
				// An empty start date only alerts and leaves 开工日期 out of the SET list.
				JSUtil.Alert(this, "开工日期不可为空！");
			}
			else
			{
				// This clause has no leading comma because it is the first in the SET list; every
				// later clause starts with one.
				sqlStr=sqlStr+"开工日期=@reldate";
				sqlParams.Add(new SqlParameter("@reldate",txtreldate.Text.Trim()));
			}
			//********************判断－－完工日期
			if(txtduedate.Text.Trim()=="")
			{
				JSUtil.Alert(this, "完工日期不可为空！");
			}
			else
			{
				sqlStr=sqlStr+",完工日期=@duedate";
				sqlParams.Add(new SqlParameter("@duedate",txtduedate.Text.Trim()));
			}
			//********************判断－－生产数量
			if(txtqty.Text.Trim()=="")
			{
				// An emptied field is written as the column default rather than as an empty
				// string.
				sqlStr=sqlStr+",生产数量=DEFAULT";
			}
			else
			{
				sqlStr=sqlStr+",生产数量=@qty";
				sqlParams.Add(new SqlParameter("@qty",txtqty.Text.Trim()));
			}
			//********************判断－－领料仓库
			if(txtalcloc.Text.Trim()=="")
			{
				sqlStr=sqlStr+",领料仓库=DEFAULT";
			}
			else
			{
				// A plain code without a dot is stored unchanged, since Split returns the whole
				// string as element 0.
				sqlStr=sqlStr+",领料仓库=@alcloc";
				// The box shows "code.name" or "code . name"; only the part before the first dot
				// is stored.
				sqlParams.Add(new SqlParameter("@alcloc",txtalcloc.Text.Trim().Split('.')[0]));
			}
			//********************判断－－生产部门
			if(txtvendor.Text.Trim()=="")
			{
				sqlStr=sqlStr+",生产部门=DEFAULT";
			}
			else
			{
				sqlStr=sqlStr+",生产部门=@vendor";
				sqlParams.Add(new SqlParameter("@vendor",txtvendor.Text.Trim().Split('.')[0]));
			}
			//********************判断－－原因码
			if(txtreason.Text.Trim()=="")
			{
				sqlStr=sqlStr+",原因码=DEFAULT";
			}
			else
			{
				sqlStr=sqlStr+",原因码=@reason";
				sqlParams.Add(new SqlParameter("@reason",txtreason.Text.Trim().Split('.')[0]));
			}
			//********************判断－－当修改了生产数量时重新计算金额合计、税额和价税合计
			if(this.ViewState["COUNT_TAX"]!=null && txtqty.Text.Trim()!="")
			{
				// A unit price of "0" leaves all money columns untouched.
				if (((string)this.ViewState["COUNT_TAX"]).Split(',')[3]!="0")
				{
					// COUNT_TAX fields by index are: 0 planned qty, 1 order qty, 2 tax rate, 3
					// unit price, 4 tax-inclusive price, 5–7 old totals, 8 audit no, 9 audit line.
					// Index 2 picks between the taxed and untaxed formulas.
					if (((string)this.ViewState["COUNT_TAX"]).Split(',')[2]!="0")
					{
						// Amount = price × qty, tax-inclusive total = tax-inclusive price × qty,
						// tax = rate/100 × price × qty. Example: price 10, inclusive price 11.7,
						// rate 17, qty 5 gives 50, 58.5 and 8.5.
						sqlStr=sqlStr+",金额合计=@amount";
						// Products are computed in float and passed as strings. A non-numeric
						// quantity makes float.Parse throw before any database work.
						sqlParams.Add(new SqlParameter("@amount",Convert.ToString(float.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[3])*float.Parse(txtqty.Text.Trim()))));
						sqlStr=sqlStr+",价税合计=@taxamount";
						sqlParams.Add(new SqlParameter("@taxamount",Convert.ToString(float.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[4])*float.Parse(txtqty.Text.Trim()))));
						sqlStr=sqlStr+",税额=@tax";
						sqlParams.Add(new SqlParameter("@tax",Convert.ToString((((float.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[2]))/100)*float.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[3])*float.Parse(txtqty.Text.Trim())))));
					}
					else
					{
						// With a rate of "0" no tax is written and the tax-inclusive total equals
						// the amount.
						sqlStr=sqlStr+",金额合计=@amount";
						sqlParams.Add(new SqlParameter("@amount",Convert.ToString(float.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[3])*float.Parse(txtqty.Text.Trim()))));
						sqlStr=sqlStr+",价税合计=@taxamount";
						sqlParams.Add(new SqlParameter("@taxamount",Convert.ToString(float.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[3])*float.Parse(txtqty.Text.Trim()))));
					}
				}
				
			}
			//********************修改－－更新未审订单记录；主要是修改开工日期、完工日期、生产数量、领料仓库、生产部门、原因码信息
			SqlCommand myCommand=new SqlCommand ();			//创建连接对象
			myCommand.Connection =sqlConnection1;			//获得连接对象
			sqlConnection1.Open();							//连接数据库，打开连接
			// The WHERE parameters @no and @seq are added after the SET parameters; SqlClient
			// matches them by name, so their order does not matter.
			myCommand.CommandText="update 生产控制_未审订单 set "+sqlStr+" where 生产订单号=@no and 行号=@seq";//更新信息的语句
			foreach(SqlParameter sqlParam in sqlParams)
			{
				myCommand.Parameters.Add(sqlParam);
			}
			// The key comes from ViewState, not from the text boxes, so it matches the row loaded
			// by ShowData.
			myCommand.Parameters.Add(new SqlParameter("@no",((string)this.ViewState["KeyWord"]).Split(',')[0]));
			myCommand.Parameters.Add(new SqlParameter("@seq",((string)this.ViewState["KeyWord"]).Split(',')[1]));
			try
			{
				// On failure, the alert is shown and the method returns before logging, the plan
				// update and re-locking. The boxes therefore stay editable for another try.
				myCommand.ExecuteNonQuery();				//注意与myCommand.CommandText对应
			}
			catch(Exception myException)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+myException.Message);
				sqlConnection1.Close();
				return;
			}
			// The row's 自动编号 is read back only to identify the record in the work log.
			myCommand.CommandText="select 自动编号 from 生产控制_未审订单 where 生产订单号=@no and 行号=@seq";
			// The command is reused with its parameters still bound, so @no and @seq select the
			// row just updated.
			SqlDataReader myReader=myCommand.ExecuteReader();
			// The log is written with the same action code that Delete uses.
			if(myReader.Read ())
			{
				//写日志(工作过程记录)
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,498,myReader [0].ToString (),"更改生产订单_未审订单成功！");

			}
			myReader.Close();
			sqlConnection1.Close();
			// The plan update runs only after the order update succeeded, when a snapshot was
			// stored; a blank quantity counts as 0 here.
			if(this.ViewState["COUNT_TAX"]!=null)
			{
				if (((string)this.ViewState["COUNT_TAX"]).Split(',')[3]!="0")
				{
					//更新供需
					myCommand.Connection=sqlConnection2;
					sqlConnection2.Open();
					// The reused command still carries the order update's parameters, so they are
					// cleared before the plan parameters are bound.
					myCommand.Parameters.Clear();
					// The plan row is matched on sales order, sales line, audit number, audit line
					// and material, the same keys JSCount joined on.
					myCommand.CommandText="UPDATE 计划管理_供需主表 SET 修改计划量=@planqty WHERE 计划管理_供需主表.预测单号=@saleno AND 计划管理_供需主表.预测行号=@saleseq AND 计划管理_供需主表.审核单号=@auditno AND 计划管理_供需主表.审核行号=@auditseq AND 计划管理_供需主表.物料编号=@part";
					// New planned qty = snapshot planned qty + old production qty − new production
					// qty. Example: 100 planned, old qty 20, new qty 30 gives 90.
					myCommand.Parameters.Add(new SqlParameter("@planqty",Convert.ToString((int.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[1])-(txtqty.Text.Trim()==""?0:int.Parse(txtqty.Text.Trim())))+int.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[0]))));
					// The sales keys and the material come from the read-only boxes ShowData
					// filled, so they match the loaded record.
					myCommand.Parameters.Add(new SqlParameter("@saleno",txtSaleno.Text.Trim()));
					myCommand.Parameters.Add(new SqlParameter("@saleseq",txtSaleseq.Text.Trim()));
					myCommand.Parameters.Add(new SqlParameter("@auditno",((string)this.ViewState["COUNT_TAX"]).Split(',')[8]));
					myCommand.Parameters.Add(new SqlParameter("@auditseq",((string)this.ViewState["COUNT_TAX"]).Split(',')[9]));
					myCommand.Parameters.Add(new SqlParameter("@part",txtpart.Text.Trim()));
					try
					{
						myCommand.ExecuteNonQuery();				//注意与myCommand.CommandText对应
					}
					catch(Exception myException)
					{
						JSUtil.Alert(this,"修改数据库出错，请重新再试！"+myException.Message);
						sqlConnection2.Close();
						return;
					}
					// A failed plan update returns before Enable_theTextboxfalse, leaving the
					// order row already changed and the boxes editable.
					sqlConnection2.Close();
				}
			}

			// Clearing COUNT_TAX here means the next edit cannot reuse this snapshot.
			Enable_theTextboxfalse();
		}

		/// <summary>
		/// Returns the editable fields to read-only and discards the price/plan snapshot.
		/// </summary>
		private void Enable_theTextboxfalse()
		{
			// Removing the snapshot means a later Save without a fresh quantity check skips the
			// totals and the plan.
			this.ViewState.Remove("COUNT_TAX");
			//文本框修改不使能
			txtreldate.BackColor =Color.FromName("Silver");
			txtreldate.ReadOnly =true;
			txtduedate.BackColor =Color.FromName("Silver");
			txtduedate.ReadOnly =true;
			txtqty.BackColor =Color.FromName("Silver");
			txtqty.ReadOnly =true;
			txtvendor.BackColor =Color.FromName("Silver");
			txtvendor.ReadOnly =true;
			txtalcloc.BackColor =Color.FromName("Silver");
			txtalcloc.ReadOnly =true;
			txtreason.BackColor =Color.FromName("Silver");
			txtreason.ReadOnly =true;
		}

		/// <summary>
		/// Removes the order and gives its whole quantity back to the supply-demand plan.
		/// </summary>
		private void Delete()//删除数据
		{
			//重新计算供需表的修改计划量
			JSCount(int.Parse(txtqty.Text.Trim()));
			//删除生产订单_未审订单
			SqlCommand myCommand=new SqlCommand();				//创建连接对象
			// JSCount has just re-read the snapshot using the shown quantity. An empty or
			// non-integer quantity box makes int.Parse throw before anything is deleted.
			myCommand.Connection=sqlConnection1;				//获得连接对象
			sqlConnection1.Open();								//连接数据库，打开连接
			myCommand.CommandText="Delete 生产控制_未审订单 where 生产订单号=@no and 行号=@seq";
			myCommand.Parameters.Add(new SqlParameter("@no",((string)this.ViewState["KeyWord"]).Split(',')[0]));
			myCommand.Parameters.Add(new SqlParameter("@seq",((string)this.ViewState["KeyWord"]).Split(',')[1]));
			try
			{
				myCommand.ExecuteNonQuery();					//注意与myCommand.CommandText对应
			}
			catch(Exception myException)
			{
				// A failed delete changes nothing else, because the plan update comes after it.
				JSUtil.Alert(this,"删除数据库出错，请重新再试！"+myException.Message);
				sqlConnection1.Close();
				return;
			}
			// The row was just deleted, so this lookup normally finds nothing and no log is
			// written unless a row with the same key still exists.
			myCommand.CommandText="select 自动编号 from 生产控制_未审订单 where 生产订单号=@no and 行号=@seq";
			SqlDataReader myReader=myCommand.ExecuteReader();
			if(myReader.Read ())
			{
				//写日志(工作过程记录)
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,498,myReader [0].ToString (),"删除生产订单_未审订单成功！");
			}
			myReader.Close();
			sqlConnection1.Close();
			//记录修改重新设置，解决当从详细页删除的时候取得原来的值－－修改
			if(this.ViewState["COUNT_TAX"]!=null)
			{
			// The plan is updated only after the row is gone, and only when JSCount found a priced
			// plan row.
			myCommand.Connection=sqlConnection2;
			sqlConnection2.Open();
			myCommand.Parameters.Clear();
			myCommand.CommandText="UPDATE 计划管理_供需主表 SET 修改计划量=@planqty WHERE 计划管理_供需主表.预测单号=@saleno AND 计划管理_供需主表.预测行号=@saleseq AND 计划管理_供需主表.审核单号=@auditno AND 计划管理_供需主表.审核行号=@auditseq AND 计划管理_供需主表.物料编号=@part";
			// Planned qty + the deleted order's qty; e.g. 100 planned and 20 on the order gives
			// 120.
			myCommand.Parameters.Add(new SqlParameter("@planqty",Convert.ToString(int.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[1])+int.Parse(((string)this.ViewState["COUNT_TAX"]).Split(',')[0]))));
			// The sales keys are read from the boxes before the boxes are cleared below.
			myCommand.Parameters.Add(new SqlParameter("@saleno",txtSaleno.Text.Trim()));
			myCommand.Parameters.Add(new SqlParameter("@saleseq",txtSaleseq.Text.Trim()));
			myCommand.Parameters.Add(new SqlParameter("@auditno",((string)this.ViewState["COUNT_TAX"]).Split(',')[8]));
			myCommand.Parameters.Add(new SqlParameter("@auditseq",((string)this.ViewState["COUNT_TAX"]).Split(',')[9]));
			myCommand.Parameters.Add(new SqlParameter("@part",txtpart.Text.Trim()));
			try
			{
				myCommand.ExecuteNonQuery();				//注意与myCommand.CommandText对应
			}
			catch(Exception myException)
			{
				JSUtil.Alert(this,"修改数据库出错，请重新再试！"+myException.Message);
				sqlConnection2.Close();
				return;
			}
			sqlConnection2.Close();
			}
			//文本框本身值的删除
			txtreldate.BackColor =Color.FromName("Silver");
			// Clearing and locking the editable boxes leaves no unsaved value on screen.
			txtreldate.Text="";
			txtreldate.ReadOnly =true;
			txtduedate.BackColor =Color.FromName("Silver");
			txtduedate.Text="";
			txtduedate.ReadOnly =true;
			txtqty.BackColor =Color.FromName("Silver");
			txtqty.Text="";
			txtqty.ReadOnly =true;
			txtvendor.BackColor =Color.FromName("Silver");
			txtvendor.Text="";
			txtvendor.ReadOnly =true;
			txtalcloc.BackColor =Color.FromName("Silver");
			txtalcloc.Text="";
			txtalcloc.ReadOnly =true;
			txtreason.BackColor =Color.FromName("Silver");
			txtreason.Text="";
			txtreason.ReadOnly =true;

			// An empty txtno is what makes Page_Load ignore Edit, Save, Quit and Delete until
			// another row is selected.
			txtno.Text="";
			txtseq.Text="";
			//销售订单号、销售订单行号
			txtSaleno.Text="";
			txtSaleseq.Text="";
			txtpart.Text="";
			txtpartName.Text="";
			txtadvancedate.Text="";
			txtprloc.Text="";
			txtuom.Text="";
			//规格
			txtGG.Text="";
			// Tells the list frame, which is refreshed next, that this page no longer shows a
			// record.
			Session.Add ("ShowNew_Order","yes");
			//通知框架左端刷新
			JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].reworkplan_left");

		}

		/// <summary>
		/// Order matters: a selection from the list is shown and returns before the login check and
		/// event handling.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断是否是通过添加页跳到详细页查询数据库，并显示新增记录

			if (Session["DataGridSelection"]!=null)
			{
				// The key is kept in ViewState as "order no,line no" so later postbacks still know
				// the record after the Session entry is removed.
				this.ViewState.Add("KeyWord",Session["DataGridSelection"].ToString());
				// Splitting on the comma gives { order no, line no } for ShowData.
				string[] ShortKeyWord=((string)this.ViewState["KeyWord"]).Split(',');
				// The key is removed at once, so later postbacks fall through to event handling
				// instead of reloading the record.
				Session.Remove("DataGridSelection");
				ShowData(ShortKeyWord);
				return;
			}


			//查看此帐户是否有登录，否则跳转到请先登录页
			if(Session["uid"]==null || Session["uid"].ToString() =="")
			{
				// The selection branch above returns before this check; every other request must
				// have a uid.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			//从双击文本框返回
			if(Request.QueryString ["db"]=="true")
			{
				// The action is rewritten so the next postback no longer carries db=true. The
				// second assignment replaces the first.
				JSUtil.ExecuteBlock(this,"window.document.reworkplan_main.action=\"reworkplan_main.aspx?bl=false\";");
				JSUtil.ExecuteBlock(this,"window.document.reworkplan_main.action=\"reworkplan_main.aspx?db=false\";");
				// txtdb names the box that was double-clicked.
				OnDBClick(Request.QueryString ["txtdb"]);
			}
			else if(Request.QueryString ["bl"]=="true")//从一般文本框失去焦点返回
			{
				JSUtil.ExecuteBlock(this,"window.document.reworkplan_main.action=\"reworkplan_main.aspx?bl=false\";");
				// txtbl names the box that lost focus.
				OnBlur(Request.QueryString ["txtbl"]);
			}
			else
			{
				//处理底层页面按钮事件
				if(Session["Event"]!=null)
				{
					// Toolbar commands arrive through Session["Event"] and are removed once
					// handled so a refresh does not replay them; each acts only when a record is
					// shown.
					switch(Session["Event"].ToString())
					{
						case"Edit":
							if(txtno.Text.Trim()!="")
							{
								Enable_theTextbox();//调用自己编辑的方法
							}
							Session.Remove("Event");// 处理完毕移除
							break;
						case"Save":
							if(txtno.Text.Trim()!="")
							{
								Save_Orderplan();
							}
							Session.Remove("Event");// 处理完毕移除
							break;
						case"Quit":
							if(txtno.Text.Trim()!="")
							{
								// Quit reloads the stored record, which drops unsaved edits and
								// locks the boxes again.
								ShowData((this.ViewState["KeyWord"]).ToString().Split(','));
							}
							Session.Remove("Event");// 处理完毕移除
							break;
						case"Delete":
							if(txtno.Text.Trim()!="")
							{
								Delete();
							}
							Session.Remove("Event");// 处理完毕移除
							break;
						// An unknown command is left in Session untouched.
						default:
							break;
					}
				}
				//处理从选择选择编号页面返回的值
				if(Session ["mySelectedData"]!=null)
				{
					// "Date" records which date box opened the calendar dialog: 1 start date, 2
					// due date.
					if(((int)this.ViewState["Date"])==1||((int)this.ViewState["Date"])==2)
					{
						if(((int)this.ViewState["Date"])==1)
						{
							txtreldate.Text=Session ["mySelectedData"].ToString ();//开工日期
						}
						if(((int)this.ViewState["Date"])==2)
						{
							txtduedate.Text=Session ["mySelectedData"].ToString ();//完工日期
						}
						// Once both dates are filled, DBDate clears the one just chosen if it
						// falls on the wrong side of the other.
						if(txtreldate.Text.Trim()!=""&&txtduedate.Text.Trim()!="")
						{
							DBDate();
						}
					}
					Session.Remove("mySelectedData");	// 处理完毕移除
				}
				else if(Session["ArrStoreHouse"]!=null)
				{
					// Picker results arrive as a two-element array { code, name } and are
					// displayed as "code.name".
					txtalcloc.Text=((string[])Session["ArrStoreHouse"])[0]+"."+((string[])Session["ArrStoreHouse"])[1];   //领料仓库
					Session.Remove("ArrStoreHouse");     // 处理完毕移除
				}
				else if(Session["ArrDepartment"]!=null)
				{
					txtvendor.Text=((string[])Session["ArrDepartment"])[0]+"."+((string[])Session["ArrDepartment"])[1];   //生产部门
					Session.Remove("ArrDepartment");	// 处理完毕移除
				}
				else if(Session["mySelectedReason"]!=null)
				{
					txtreason.Text=((string[])Session["mySelectedReason"])[0]+"."+((string[])Session["mySelectedReason"])[1];//原因码
					// Only one picker result is applied per request, in the order date, warehouse,
					// department, reason.
					Session.Remove("mySelectedReason");	// 处理完毕移除
				}
			}

		}

		#region Web 窗体设计器生成的代码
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
		}
		#endregion

		/// <summary>
		/// Opens the picker for the double-clicked field; the pickers return through the Session
		/// keys read in Page_Load.
		/// </summary>
		private void OnDBClick(string DBClick)
		{
			// Both date boxes share one calendar dialog; the Date marker decides which box gets
			// the result.
			if(DBClick=="txtreldate"||DBClick=="txtduedate")
			{
				JSUtil.OpenDialog(this,"SelectStockData_dialog.aspx",300,220,"reworkplan_main");
				if(DBClick=="txtreldate")
				{
					// Set before the dialog returns, so Page_Load knows which box receives the
					// chosen date.
					this.ViewState.Add("Date",1);
				}
				if(DBClick=="txtduedate")
				{
					this.ViewState.Add("Date",2);
				}				
			}
			else if(DBClick=="txtvendor")
			{
				// Department, warehouse and reason pickers need no marker, because each one
				// returns under its own Session key.
				JSUtil.OpenDialog(this,"choose_departmentID_dialog.aspx",450,350,"reworkplan_main");
			}
			else if(DBClick=="txtalcloc")
			{
				JSUtil.OpenDialog(this,"choose_storehouse_dialog.aspx",450,350,"reworkplan_main");
			}
			else if(DBClick=="txtreason")
			{
				JSUtil.OpenDialog(this,"SelectReason_dialog.aspx",250,200,"reworkplan_main");
			}
		}

		/// <summary>
		/// Validates the field just left; empty fields are not checked.
		/// </summary>
		private void OnBlur(string Blur)
		{
			//日期  month(月)day(日)year(年)
			if((txtreldate.Text!="" && Blur=="txtreldate")||(txtduedate.Text!="" && Blur=="txtduedate") )
			{
				// Only one branch runs per blur, chosen by the Blur name.
				if(Blur=="txtreldate")
				{
					Judge_month_day_year(txtreldate.Text.Trim());
				}
				else
				{
					Judge_month_day_year(txtduedate.Text.Trim());
				}
			}
			else if(Blur=="txtreason" && txtreason.Text!="")//原因码
			{
				Judge_Reason(txtreason.Text.Trim());
			}
			else if(Blur=="txtalcloc" && txtalcloc.Text!="")//仓库
			{
				Judge_StorehouseID(txtalcloc.Text.Trim());
			}	
			else if(Blur=="txtvendor" && txtvendor.Text!="")//部门
			{
				Judge_vendorID(txtvendor.Text.Trim());
			}
			else if(txtqty.Text!="" && Blur=="txtqty")
			{
				//重新计算供需表的修改计划量
				int iQty;
				try
				{
					// A non-integer quantity is rejected and cleared. A valid one is checked
					// against the plan by JSCount, which also refreshes COUNT_TAX.
					iQty=int.Parse(txtqty.Text.Trim());
				}
				catch
				{
					JSUtil.Alert(this,"您输入的生产数量格式错误！");
					txtqty.Text="";
					return;
				}
				JSCount(iQty);
			}
		}

		/// <summary>
		/// Loads the plan row joined to this order, warns when iCount exceeds planned qty + current
		/// order qty, and stores the snapshot. Example: 100 planned + 20 on order allows up to 120.
		/// </summary>
		private void JSCount(int iCount)
		{
			//取得修改计划量
			SqlCommand myCommand = new SqlCommand();
			// Reads the plan row joined to this order line. When no plan row matches, nothing is
			// checked and no snapshot is stored.
			myCommand.CommandText="SELECT 计划管理_供需主表.修改计划量,生产控制_未审订单.生产数量,生产控制_未审订单.税率,生产控制_未审订单.单价,生产控制_未审订单.含税单价,生产控制_未审订单.金额合计,生产控制_未审订单.税额,生产控制_未审订单.价税合计,生产控制_未审订单.审核单号,生产控制_未审订单.审核行号 "+//查询语句
			" FROM 生产控制_未审订单,计划管理_供需主表 "+//查询语句
			" WHERE (计划管理_供需主表.预测单号=生产控制_未审订单.销售订单号 AND 计划管理_供需主表.预测行号=生产控制_未审订单.销售订单行号 AND 计划管理_供需主表.审核单号=生产控制_未审订单.审核单号 AND 计划管理_供需主表.审核行号=生产控制_未审订单.审核行号 AND 计划管理_供需主表.物料编号=生产控制_未审订单.物料编号) AND (生产控制_未审订单.生产订单号=@no AND 生产控制_未审订单.行号=@seq)";
			myCommand.Parameters.Add(new SqlParameter("@no",((string)this.ViewState["KeyWord"]).Split(',')[0]));
			myCommand.Parameters.Add(new SqlParameter("@seq",((string)this.ViewState["KeyWord"]).Split(',')[1]));
			myCommand.Connection = sqlConnection1;		//获得连接对象
			sqlConnection1.Open();						//连接数据库，打开连接
			SqlDataReader myReader = myCommand.ExecuteReader();
			// Both quantities are parsed as int from their text, so they must be whole numbers.
			if(myReader.Read())
			{
				//判断超过计划量
				if(int.Parse(myReader[0].ToString().Trim())+int.Parse(myReader[1].ToString().Trim())<iCount)
				{
					// Only a warning; the value is kept.
					JSUtil.Alert(this,"制造数量超过计划量！");
				}
				
				// Without a unit price no snapshot is stored, so saving skips totals and the plan
				// update.
				if(myReader[3].ToString()!="")
				{
					// Field order here defines the indices read by Save_Orderplan and Delete.
					this.ViewState.Add("COUNT_TAX",myReader[0].ToString().Trim()+","+myReader[1].ToString().Trim()+","+myReader[2].ToString().Trim()+","+myReader[3].ToString().Trim()+","+myReader[4].ToString().Trim()+","+myReader[5].ToString().Trim()+","+myReader[6].ToString().Trim()+","+myReader[7].ToString().Trim()+","+myReader[8].ToString().Trim()+","+myReader[9].ToString().Trim());
				}

			}
			// The connection is closed on every path that reaches here; an exception while parsing
			// would skip these lines.
			myReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Clears whichever date was just chosen when start is after due date, so the pair stays
		/// ordered.
		/// </summary>
		private void DBDate()//比较两时间的大小
		{
			// Equal dates pass; only a start strictly later than the due date is rejected. For
			// example, start 5 and due 5 passes, while start 6 and due 5 clears the box just
			// chosen.
			DateTime datestart=Convert.ToDateTime(txtreldate.Text.Trim());
			DateTime dateend=Convert.ToDateTime(txtduedate.Text.Trim());
			if(DateTime.Compare(datestart,dateend)>0)
			{
				if(((int)this.ViewState["Date"])==1)
				{
					txtreldate.Text="";
					JSUtil.Alert(this,"起始完工日期应小于结束完工日期！");
					
				}
				if(((int)this.ViewState["Date"])==2)
				{
					txtduedate.Text="";
					JSUtil.Alert(this,"结束完工日期应大于起始完工日期！");
					
				}
			}
		}

		/// <summary>
		/// Clears the left box when it does not parse as a date, or when it makes start later than
		/// due.
		/// </summary>
		private void Judge_month_day_year(string date)//判断 月、日、年
		{
			//判断取得的部分的格式（月日年）
			try
			{
				// Only parseability is checked. DateTime.Parse uses the server's current culture.
				DateTime.Parse(date);
			}
			catch
			{
				JSUtil.Alert(this,"您输入的日期格式错误！\n请双击选择或输入，若输入\n其格式为：year-month-day。");	
				// The box to clear is taken from txtbl in the query string, the same name OnBlur
				// received.
				if(Request.QueryString ["txtbl"]=="txtreldate")
				{
					txtreldate.Text="";
				}
				if(Request.QueryString ["txtbl"]=="txtduedate")
				{
					txtduedate.Text="";
				}
				return;
			}
			if(txtreldate.Text.Trim()!=""&&txtduedate.Text.Trim()!="")
			{
				// This repeats DBDate's order rule, but picks the box by the blurred field rather
				// than by the Date marker.
				DateTime datestart=DateTime.Parse(txtreldate.Text.Trim());
				DateTime dateend=DateTime.Parse(txtduedate.Text.Trim());
				if(DateTime.Compare(datestart,dateend)>0)
				{
					if(Request.QueryString ["txtbl"]=="txtreldate")
					{
						txtreldate.Text="";
						JSUtil.Alert(this,"起始完工日期应小于结束完工日期！");
					}
					if(Request.QueryString ["txtbl"]=="txtduedate")
					{
						txtduedate.Text="";
						JSUtil.Alert(this,"结束完工日期应大于起始完工日期！");
					}
				}
			}
		}

		private void Judge_Reason(string reasonID)//判断"原因码"是否存在于"基础信息_原因码表"中,"否":"提示用户
		{
			//根据"原因码"查找"基础信息_原因码表"
			string[] myArrayreasonID;
			// Only the text before the first dot is looked up, so both "code" and "code .
			// description" are accepted.
			myArrayreasonID=reasonID.Split ('.');
			SqlCommand myCommand=new SqlCommand();							//创建连接对象
			myCommand.CommandText="SELECT 原因码,说明  FROM  基础信息_原因码表  WHERE 原因码=@reasonID";//查询语句
			myCommand.Parameters.Add(new SqlParameter("@reasonID",myArrayreasonID [0].Trim()));
			myCommand.Connection=sqlConnection1;							//获得连接对象
			sqlConnection1.Open();											//连接数据库，打开连接
			SqlDataReader myReader=myCommand.ExecuteReader();				//创建读取器

			if(myReader.Read())
			{
				// The description found here replaces whatever text followed the code.
				txtreason.Text=myReader [0].ToString ().Trim()+" . "+myReader [1].ToString ().Trim() ;;//原因码
			}
			else
			{
				// An unknown code empties the box, which Save_Orderplan then writes as the column
				// default.
				txtreason.Text="";
				JSUtil.Alert(this,"您输入的原因码不存在！请双击选择。");	
			}
			myReader.Close();
			sqlConnection1.Close();
		}

		private void Judge_vendorID(string vendorID)//判断"部门编号"是否存在于"基础信息_部门编号"中,"否":"提示用户
		{
			//根据"部门编号"查找"基础信息_部门编号"
			string[] myArrayvendorID;
			// The department box is checked the same way as the reason: the code before the dot is
			// looked up, and the name is rewritten from the table.
			myArrayvendorID=vendorID.Split ('.');
			SqlCommand myCommand=new SqlCommand();			//创建连接对象
			myCommand.CommandText="SELECT 部门编号,部门名称  FROM 基础信息_部门编号 WHERE 部门编号=@vendorID";//查询语句
			myCommand.Parameters.Add(new SqlParameter("@vendorID",myArrayvendorID[0].Trim()));
			myCommand.Connection=sqlConnection1;			//获得连接对象
			sqlConnection1.Open();							//连接数据库，打开连接
			SqlDataReader myReader=myCommand.ExecuteReader();//创建读取器

			if(myReader.Read())
			{
				txtvendor.Text=myReader [0].ToString().Trim()+" . "+myReader[1].ToString().Trim();//部门编号.部门名称
			}
			else
			{
				// An unknown department empties the box, so Save_Orderplan writes the column
				// default.
				txtvendor.Text="";
				JSUtil.Alert(this,"您输入的部门编号不存在！请双击选择。");
			}
			myReader.Close();
			sqlConnection1.Close();
		}

		private void Judge_StorehouseID(string strhouseID)//判断"仓库编号"是否存在于"仓储库存_仓库编号"中,"否":"提示用户
		{		
			//根据"仓库编号"查找"仓储库存_仓库编号"
			string[] myArraystrhouseID;
			// The warehouse box is checked like the department: the code before the dot is looked
			// up, and the name comes from the warehouse table.
			myArraystrhouseID=strhouseID.Split ('.');
			SqlCommand myCommand=new SqlCommand();						//创建连接对象
			myCommand.CommandText="SELECT 仓库编号,仓库名称  FROM 仓储库存_仓库编号 WHERE\t仓库编号=@storehouseID";//查询语句
			myCommand.Parameters.Add(new SqlParameter("@storehouseID",myArraystrhouseID [0].Trim()));
			myCommand.Connection=sqlConnection1;						//获得连接对象
			sqlConnection1.Open();										//连接数据库，打开连接
			SqlDataReader myReader=myCommand.ExecuteReader();			//创建读取器
			
			if(myReader.Read())
			{
				txtalcloc.Text=myReader [0].ToString().Trim()+" . "+myReader [1].ToString().Trim();//仓库编号.仓库名称
			}
			else
			{
				// An unknown warehouse empties the box, so Save_Orderplan writes the column
				// default.
				txtalcloc.Text="";
				JSUtil.Alert(this,"您输入的仓库编号不存在！请双击选择。");	
			}
			myReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Unlocks exactly the six boxes Save_Orderplan writes; order number, line, material and
		/// sales fields stay read-only.
		/// </summary>
		private void Enable_theTextbox()//文本框可编辑状态
		{
			// Drops any old snapshot so totals are only recomputed from a quantity checked in this
			// edit.
			this.ViewState.Remove("COUNT_TAX");
			//文本框修改使能
			txtreldate.BackColor =Color.FromName("Window");
			txtreldate.ReadOnly =false;
			txtduedate.BackColor =Color.FromName("Window");
			txtduedate.ReadOnly =false;
			txtqty.BackColor =Color.FromName("Window");
			txtqty.ReadOnly =false;
			txtvendor.BackColor =Color.FromName("Window");
			txtvendor.ReadOnly =false;
			txtalcloc.BackColor =Color.FromName("Window");
			txtalcloc.ReadOnly =false;
			txtreason.BackColor =Color.FromName("Window");
			txtreason.ReadOnly =false;
		}

	}
}
