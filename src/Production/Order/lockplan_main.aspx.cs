/*
 * Shows one planned supply/demand row picked in the left frame and lets the user lock part of its
 * modified plan quantity as a locked production order. Page_Load copies the selected key from
 * Session["DataGridSelection"] into ViewState["KeyWord"] and shows the row read-only. Later posts
 * carry Edit, Save or Quit through Session["Event"], and each acts only once a key is in
 * ViewState. ViewState["Edit"], set by EnableEdit, gates Save. Save validates the input and checks
 * that the order number is unused across three order tables. In one transaction it then writes the
 * parent, child parts, supply and demand rows and reduces the plan quantity, then makes the left
 * frame refresh.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

namespace brametra.Production.Order
{
	/// <summary>
	/// lockplan_main: 锁定计划的明细框。lockplan_left 选中的计划行（Session["DataGridSelection"]：预测单号,
	/// 预测行号,物料编号,修改计划量）在此显示；lockplan_top 的修改/保存/放弃经 Session["Event"] 传入。
	/// 保存把所填数量锁定为一张锁定订单（生产控制_锁定母件、其子件与计划管理_供需展开），并从计划量中扣除。
	/// </summary>
	public class lockplan_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtSaleno;
		protected System.Web.UI.WebControls.TextBox txtSaleseq;
		protected System.Web.UI.WebControls.TextBox txtpart;
		protected System.Web.UI.WebControls.TextBox txtpartName;
		protected System.Web.UI.WebControls.TextBox txtplanqty;
		protected System.Web.UI.WebControls.TextBox txtno;
		protected System.Web.UI.WebControls.TextBox txtqty;
		protected System.Web.UI.WebControls.TextBox txtreldate;
		protected System.Web.UI.WebControls.TextBox txtduedate;
		/// <summary>
		/// One connection is shared by ShowData and Save, and each opens and closes it around its
		/// own work, so their calls must not overlap.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>选中行里销售订单号、行号、物料编号所在的列（lockplan_left 的列序）</summary>
		protected int iSale=0,iSeq=1,iPart=2;
		/// <summary>保存后重新显示的左框表单</summary>
		protected string strLeftForm="lockplan_left";

		/// <summary>显示计划行</summary>
		private void ShowData(string[] strKey)
		{
			SqlCommand cmd=new SqlCommand();
			// The 类型 '0' or '2' filter matches the deduction in Save, so the row shown is the row
			// whose 修改计划量 is later reduced.
			cmd.CommandText="select 计划管理_供需主表.预测单号,计划管理_供需主表.预测行号,计划管理_供需主表.物料编号,物料档案_基本档案.物料名称,计划管理_供需主表.修改计划量,计划管理_供需主表.预开工日,计划管理_供需主表.预完工日 from 计划管理_供需主表,物料档案_基本档案 where 物料档案_基本档案.物料编号=计划管理_供需主表.物料编号 and 计划管理_供需主表.预测单号=@saleno and 计划管理_供需主表.预测行号=@saleseq and 计划管理_供需主表.物料编号=@part and (类型='0' or 类型='2')";
			cmd.Parameters.AddWithValue("@saleno",strKey[iSale]);
			cmd.Parameters.AddWithValue("@saleseq",strKey[iSeq]);
			cmd.Parameters.AddWithValue("@part",strKey[iPart]);
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			// If no row matches, the boxes keep whatever they held before; only the order number
			// and lock quantity are cleared below.
			if(dr.Read())
			{
				txtSaleno.Text=dr[0].ToString().Trim();
				txtSaleseq.Text=dr[1].ToString().Trim();
				txtpart.Text=dr[2].ToString().Trim();
				txtpartName.Text=dr[3].ToString().Trim();
				txtplanqty.Text=dr[4].ToString().Trim();
				// Dates are shown as yyyy-MM-dd, which Save parses back with Convert.ToDateTime; a
				// null date shows empty and then fails Save's date check until it is filled in.
				txtreldate.Text=dr[5]==DBNull.Value ? "" : Convert.ToDateTime(dr[5]).ToString("yyyy-MM-dd");
				txtduedate.Text=dr[6]==DBNull.Value ? "" : Convert.ToDateTime(dr[6]).ToString("yyyy-MM-dd");
			}
			dr.Close();
			sqlConnection1.Close();
			// Each display starts a fresh lock: order number and quantity are blank and every box
			// is read-only until Edit.
			txtno.Text="";
			txtqty.Text="";
			EnableEdit(false);
		}

		private void EnableEdit(bool bEdit)
		{
			txtno.ReadOnly=!bEdit;
			txtqty.ReadOnly=!bEdit;
			txtreldate.ReadOnly=!bEdit;
			txtduedate.ReadOnly=!bEdit;
			// Kept in ViewState so that a Save event on a later post knows whether Edit was
			// pressed; Page_Load casts it to bool, so it must be set on the first load.
			ViewState["Edit"]=bEdit;
		}

		/// <summary>把所填数量锁定为锁定订单</summary>
		private void Save()
		{
			// An unparsable quantity becomes 0, which the qty<=0 check rejects. With plan 100, an
			// input of 30 passes; 0, -5 or 'abc' fail, and 120 fails against the plan.
			double qty=0;
			try
			{
				qty=double.Parse(txtqty.Text.Trim());
			}
			catch
			{
				qty=0;
			}
			if(txtno.Text.Trim()=="")
			{
				JSUtil.Alert(this,"生产订单号不可为空！");
				return;
			}
			if(qty<=0)
			{
				JSUtil.Alert(this,"锁定数量输入有误！");
				return;
			}
			// The quantity is compared with the plan quantity shown on the page, not re-read from
			// the database.
			if(qty>double.Parse(txtplanqty.Text.Trim()))
			{
				JSUtil.Alert(this,"锁定数量超过计划量！");
				return;
			}
			DateTime dtStart,dtEnd;
			try
			{
				dtStart=Convert.ToDateTime(txtreldate.Text.Trim());
				dtEnd=Convert.ToDateTime(txtduedate.Text.Trim());
			}
			catch
			{
				JSUtil.Alert(this,"您输入的日期格式错误！\n其格式为：year-month-day。");
				return;
			}
			// Equal start and end dates are allowed; only a start after the end is refused.
			if(dtStart>dtEnd)
			{
				JSUtil.Alert(this,"起始完工日期应小于结束完工日期！");
				return;
			}

			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.Parameters.AddWithValue("@no",txtno.Text.Trim());
			cmd.Parameters.AddWithValue("@saleno",txtSaleno.Text.Trim());
			cmd.Parameters.AddWithValue("@saleseq",int.Parse(txtSaleseq.Text.Trim()));
			cmd.Parameters.AddWithValue("@part",txtpart.Text.Trim());
			cmd.Parameters.AddWithValue("@qty",qty);
			cmd.Parameters.AddWithValue("@start",dtStart);
			cmd.Parameters.AddWithValue("@end",dtEnd);
			// All parameters are added once and shared by every statement below, each of which
			// uses the ones it names.
			cmd.Parameters.AddWithValue("@uid",Session["uid"].ToString());
			cmd.Parameters.AddWithValue("@today",DateTime.Today);
			sqlConnection1.Open();
			// The order number must be new in locked, unapproved and approved orders alike; the
			// sum of the three counts is zero only when none of them holds it.
			cmd.CommandText="select (select count(*) from 生产控制_锁定母件 where 生产订单号=@no)+(select count(*) from 生产控制_未审订单 where 生产订单号=@no)+(select count(*) from 生产控制_已审订单 where 生产订单号=@no)";
			if(Convert.ToInt32(cmd.ExecuteScalar())>0)
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"此生产订单号已存在，请重新输入！");
				return;
			}
			// Everything from here on is one transaction: a failure in any insert or in the update
			// rolls all of them back, so the plan quantity is never reduced without the lock rows.
			SqlTransaction tran=sqlConnection1.BeginTransaction();
			cmd.Transaction=tran;
			try
			{
				//锁定母件：类型、状态依物料的购制
				cmd.CommandText="insert into 生产控制_锁定母件 (生产订单号,行号,类型,状态,共同状态,物料编号,生产数量,库存单位,销售订单号,销售订单行号,审核单号,审核行号,预开工日,预完工日,预入仓库,领料仓库,低位代码,货币名称,创建人,创建日期,修改人,修改日期) "+
					"select @no,1,case when jb.购制='C' then 'C' else 'M' end,case when jb.购制='C' then '5' else '6' end,'N',gx.物料编号,@qty,sl.库存单位,gx.预测单号,gx.预测行号,gx.审核单号,gx.审核行号,@start,@end,gx.仓库编号,gx.仓库编号,gx.低位代码,'人民币',@uid,getdate(),@uid,getdate() "+
					"from 计划管理_供需主表 gx,物料档案_基本档案 jb,物料档案_数量档案 sl where jb.物料编号=gx.物料编号 and sl.物料编号=gx.物料编号 and gx.预测单号=@saleno and gx.预测行号=@saleseq and gx.物料编号=@part";
				// Keys, warehouses and low-level code are copied from the plan row. 购制 'C' gives
				// 类型 'C' with 状态 '5', and any other value gives 'M' with '6'. The line number is
				// always 1.
				cmd.ExecuteNonQuery();
				//锁定子件：产品结构的子项，应领数量=使用数量*锁定数量
				cmd.CommandText="insert into 生产控制_锁定子件 (生产订单号,生产订单行号,物料编号,基本用量,子件损耗率,使用数量,应领数量,已领数量,预入仓库,反冲件,需求日期,审核日期,销售订单号,销售订单行号) "+
					"select @no,1,jg.子项编号,jg.构成数量,jg.损耗系数,isnull(jg.使用数量,jg.构成数量),isnull(jg.使用数量,jg.构成数量)*@qty,0,jb.缺省仓库,'N',@start,@today,@saleno,@saleseq "+
					"from 产品结构_结构文件 jg,物料档案_基本档案 jb where jb.物料编号=jg.子项编号 and jg.父项编号=@part";
				// A child with 使用数量 2 locked at 30 gets 应领数量 60; when 使用数量 is null, 构成数量 is used
				// instead.
				cmd.ExecuteNonQuery();
				//供需展开：母件为锁定订单的供给('3')，子件为其需求('8')
				cmd.CommandText="insert into 计划管理_供需展开 (物料编号,供需日期,令单形态,审核单号,审核行号,预测单号,预测行号,MPS件,审核日期,令单余量,令单原量) values (@part,@end,'3',@saleno,@saleseq,@no,1,'N',@today,@qty,@qty)";
				cmd.ExecuteNonQuery();
				cmd.CommandText="insert into 计划管理_供需展开 (物料编号,供需日期,令单形态,审核单号,审核行号,预测单号,预测行号,MPS件,审核日期,令单余量,令单原量) "+
					"select 物料编号,需求日期,'8',@saleno,@saleseq,@no,1,'N',审核日期,应领数量,应领数量 from 生产控制_锁定子件 where 生产订单号=@no and 生产订单行号=1";
				// This must run after the child insert, because it reads the 生产控制_锁定子件 rows just
				// written for this order.
				cmd.ExecuteNonQuery();
				//计划量中扣除锁定数量
				cmd.CommandText="update 计划管理_供需主表 set 修改计划量=修改计划量-@qty where 预测单号=@saleno and 预测行号=@saleseq and 物料编号=@part and (类型='0' or 类型='2')";
				// It uses the same key and 类型 filter as ShowData, so it reduces exactly the row
				// displayed.
				cmd.ExecuteNonQuery();
				tran.Commit();
			}
			catch(Exception err)
			{
				// The connection is closed here as well, because the return skips the close after
				// the try.
				tran.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+err.Message);
				return;
			}
			sqlConnection1.Close();
			EnableEdit(false);
			// The database deduction is mirrored locally without rereading the row, so a plan of
			// 100 locked by 30 shows 70.
			txtplanqty.Text=Convert.ToString(double.Parse(txtplanqty.Text.Trim())-qty);
			// Tells the left frame to reload its grid when the form submitted next arrives there.
			Session["Renew_DataGridPro"]="yes";
			JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"]."+strLeftForm);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Response.End stops the request here, so nothing below runs without a logged-in
				// user.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				EnableEdit(false);
			}
			if(Session["DataGridSelection"]!=null)
			{
				// A new selection takes precedence over a pending event in the same request;
				// returning here leaves Session["Event"] in place for a later post.
				ViewState["KeyWord"]=Session["DataGridSelection"];
				Session.Remove("DataGridSelection");
				ShowData((string[])ViewState["KeyWord"]);
				return;
			}
			if(Session["Event"]!=null)
			{
				string strEvent=Session["Event"].ToString();
				Session.Remove("Event");
				// 没有选中计划行时，修改、保存、放弃都不起作用
				if(ViewState["KeyWord"]==null)
					return;
				switch(strEvent)
				{
					case "Edit":
						EnableEdit(true);
						break;
					case "Save":
						// Save acts only after Edit; otherwise a Save press is ignored.
						if((bool)ViewState["Edit"])
							Save();
						break;
					case "Quit":
						// Quit discards edits by reloading the row from the database, which also
						// clears the order and quantity boxes and locks them again.
						ShowData((string[])ViewState["KeyWord"]);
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
	}
}
