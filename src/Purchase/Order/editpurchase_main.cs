/*
 * Base page that turns one supply-demand row chosen in a left frame into a purchase order line. A
 * subclass supplies JobName, which names the Session key the left page fills and the left form
 * resubmitted after a save, and QtyIndex locates the unplanned quantity in the key array. The key
 * arrives once through Session, is then kept in ViewState["Key"], and the Edit, Save and GiveUp
 * events act on it. EventEdit proposes a free order number; EventSave validates, writes the header
 * if needed and the line, then hands the remaining quantity back to the left page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// editpurchase_main 的摘要说明：采购需求规划（editpurchase1）、储备件订货统计（editpurchase2）、储备件需求规划
	/// （editpurchase3）、锁定计划（lockplan1，左边另把该行锁定）、锁定计划修改（lockplan2）共用的详细页：把左边选中的一行供需（未规划数量）排进一张采购订单。
	/// X_left 选中一行后把它的键放进 Session["X_leftkey"]（物料编号、仓库编号、供需日期、优先级别、单号、行号、
	/// 审核单号、审核行号、低位代码、未规划数量）并提交本页；X_top 以 Session["Event"] 传来 Edit / Save / GiveUp，
	/// 修改状态由 txtPrePrefix 可输入表示。保存时检查后把这一行写入 采购进货_订单子表（订单还不存在时先写表头，
	/// 订单须是未审核的 NA），再以 Event "Update"、Session["mycrdqty"]（余下的未规划数量）和 Session["myupdatedata"]（键）
	/// 提交 X_left，由它改写 计划管理_供需主表 的 修改计划量。
	/// </summary>
	public abstract class editpurchase_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtMaterialNum;
		protected System.Web.UI.WebControls.TextBox txtPlanQuantity;
		protected System.Web.UI.WebControls.TextBox txtPrePrefix;
		protected System.Web.UI.WebControls.TextBox txtOrderNum;
		protected System.Web.UI.WebControls.TextBox txtOrderRow;
		protected System.Web.UI.WebControls.TextBox txtAuditingDate;
		protected System.Web.UI.WebControls.TextBox txtProvider;
		protected System.Web.UI.WebControls.TextBox txtCurrency;
		protected System.Web.UI.WebControls.TextBox txtStockQuantity;

		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//本作业的名称前缀（editpurchase1 / editpurchase2 / editpurchase3 / lockplan1 / lockplan2）
		protected abstract string JobName { get; }

		//未规划数量在左边交来的键中的位置（lockplan2_left 放在第 8 个）
		protected virtual int QtyIndex
		{
			// Default position of 未规划数量 in the key array; subclasses override it when their left
			// page orders the key differently.
			get { return 9; }
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// A first request starts with the order fields locked.
			if(!IsPostBack)
				SetState(false);
			// A newly selected row replaces any previous key and discards a half-done edit; a
			// pending Event is not examined on this request.
			if(Session[JobName+"_leftkey"]!=null)
			{
				this.ViewState["Key"]=Session[JobName+"_leftkey"];
				Session.Remove(JobName+"_leftkey");
				ShowKey();
				return;
			}
			if(Session["Event"]==null)
				return;
			string strEvent=Session["Event"].ToString();
			// Event is removed before it is handled, so each toolbar action runs at most once.
			Session.Remove("Event");
			switch(strEvent)
			{
				case "Edit":
					if(this.ViewState["Key"]!=null)
						EventEdit();
					break;
				case "Save":
					if(this.ViewState["Key"]!=null)
						EventSave();
					break;
				// GiveUp redisplays the selected row, discarding edits, or just locks the fields
				// when nothing is selected.
				case "GiveUp":
					if(this.ViewState["Key"]!=null)
						ShowKey();
					else
						SetState(false);
					break;
			}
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
		}
		#endregion

		private void SetState(bool bEdit)
		{
			// Material number and planned quantity are never editable; the other fields follow
			// bEdit.
			txtMaterialNum.Enabled=false;
			txtPlanQuantity.Enabled=false;
			foreach(TextBox t in new TextBox[]{txtPrePrefix,txtOrderNum,txtOrderRow,txtAuditingDate,txtProvider,txtCurrency,txtStockQuantity})
				t.Enabled=bEdit;
		}

		//显示选中的供需行，供应商取物料的第一供应商，货币取该供应商的货币
		private void ShowKey()
		{
			string[] key=(string[])this.ViewState["Key"];
			foreach(TextBox t in new TextBox[]{txtPrePrefix,txtOrderNum,txtOrderRow,txtProvider,txtCurrency})
				t.Text="";
			txtMaterialNum.Text=key[0];
			txtPlanQuantity.Text=key[QtyIndex];
			// The order quantity starts at the full unplanned quantity.
			txtStockQuantity.Text=key[QtyIndex];
			try
			{
				// key[2] is the supply-demand date, used as the default due date; text that does
				// not parse leaves the box empty.
				txtAuditingDate.Text=DateTime.Parse(key[2]).ToShortDateString();
			}
			catch
			{
				txtAuditingDate.Text="";
			}
			SqlCommand cmd=new SqlCommand("select c.第一供应商,p.货币名称 from 物料档案_控制档案 c left join 基础信息_供应商档案 p on p.供应商编号=c.第一供应商 where c.物料编号=@part",sqlConnection1);
			cmd.Parameters.Add("@part",SqlDbType.NVarChar).Value=key[0];
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			// When the material has no control record, provider and currency stay empty.
			if(dr.Read())
			{
				txtProvider.Text=dr[0].ToString().Trim();
				txtCurrency.Text=dr[1].ToString().Trim();
			}
			dr.Close();
			sqlConnection1.Close();
			SetState(false);
		}

		//修改：预设本人可用的 PUR 前缀的下一个订单号，行号 1
		private void EventEdit()
		{
			// Takes the first enabled PUR level-2 prefix assigned to the user, by prefix order,
			// whose current number is still below its end number.
			SqlCommand cmd=new SqlCommand("select n.前缀,n.当前编号 from 系统数据_单据用户 u,系统数据_单据编号 n where u.组别='PUR' and n.组别='PUR' and n.级数=2 and n.前缀=u.前缀 and u.用户帐号=@uid and n.当前编号<n.结束编号 and n.禁用='N' order by n.前缀",sqlConnection1);
			cmd.Parameters.Add("@uid",SqlDbType.NVarChar).Value=Session["uid"].ToString();
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			if(dr.Read())
			{
				string strPrefix=dr[0].ToString().Trim();
				long nCurrent=long.Parse(dr[1].ToString().Trim());
				dr.Close();
				cmd.Parameters.Clear();
				cmd.CommandText="select count(*) from 采购进货_订单主表 where 采购订单号=@num";
				cmd.Parameters.Add("@num",SqlDbType.NVarChar);
				// The number is the prefix plus the current number padded to a total length of 9,
				// e.g. prefix P and 123 give P00000123; the loop steps past numbers an order
				// already uses, so the first free one is shown.
				do
				{
					txtOrderNum.Text=strPrefix+nCurrent.ToString().PadLeft(9-strPrefix.Length,'0');
					cmd.Parameters["@num"].Value=txtOrderNum.Text;
					nCurrent++;
				} while(Convert.ToInt32(cmd.ExecuteScalar())>0);
				txtPrePrefix.Text=strPrefix;
				txtOrderRow.Text="1";
			}
			else
				dr.Close();
			sqlConnection1.Close();
			// Editing is enabled even when no prefix was found, leaving the number fields empty.
			SetState(true);
		}

		/// <summary>
		/// Runs a statement on the shared command, whose parameters stay attached across calls, and
		/// returns the first column of the first row, or null when no row comes back.
		/// </summary>
		private object Scalar(SqlCommand cmd,string strSql)
		{
			cmd.CommandText=strSql;
			return cmd.ExecuteScalar();
		}

		//检查并把这一行排进采购订单
		private void EventSave()
		{
			string[] key=(string[])this.ViewState["Key"];
			double dQty,dPlan;
			int nRow;
			DateTime dtDue;
			try
			{
				// All four values must parse before any database access; the unplanned quantity
				// comes from the key, not from the box.
				dQty=double.Parse(txtStockQuantity.Text.Trim());
				dPlan=double.Parse(key[QtyIndex]);
				nRow=int.Parse(txtOrderRow.Text.Trim());
				dtDue=DateTime.Parse(txtAuditingDate.Text.Trim());
			}
			catch
			{
				JSUtil.Alert(this,"数量、行号和日期必须正确输入！");
				return;
			}
			// With 100 unplanned, 30 is accepted while 0 and 120 are refused.
			if(dQty<=0 || dQty>dPlan)
			{
				JSUtil.Alert(this,"采购数量应大于零且不能大于未规划数量！");
				return;
			}
			string strNum=txtOrderNum.Text.Trim();
			// Only the text before the first dot is the provider number, so S01.name becomes S01.
			string strProvider=txtProvider.Text.Trim().Split('.')[0];
			SqlCommand cmd=new SqlCommand("",sqlConnection1);
			cmd.Parameters.Add("@num",SqlDbType.NVarChar).Value=strNum;
			cmd.Parameters.Add("@seq",SqlDbType.Int).Value=nRow;
			cmd.Parameters.Add("@provider",SqlDbType.NVarChar).Value=strProvider;
			cmd.Parameters.Add("@money",SqlDbType.NVarChar).Value=txtCurrency.Text.Trim();
			cmd.Parameters.Add("@part",SqlDbType.NVarChar).Value=key[0];
			cmd.Parameters.Add("@store",SqlDbType.NVarChar).Value=key[1];
			cmd.Parameters.Add("@so",SqlDbType.NVarChar).Value=key[4];
			cmd.Parameters.Add("@qty",SqlDbType.Float).Value=dQty;
			cmd.Parameters.Add("@due",SqlDbType.DateTime).Value=dtDue;
			cmd.Parameters.Add("@uid",SqlDbType.NVarChar).Value=Session["uid"].ToString();
			cmd.Parameters.Add("@prefix",SqlDbType.NVarChar).Value=txtPrePrefix.Text.Trim();
			sqlConnection1.Open();
			string strError=null;
			if(Convert.ToInt32(Scalar(cmd,"select count(*) from 基础信息_供应商档案 where 供应商编号=@provider"))==0)
				strError="您输入的供应商不存在！";
			else if(Convert.ToInt32(Scalar(cmd,"select count(*) from 基础信息_货币种类 where 货币名称=@money"))==0)
				strError="您输入的货币不存在！";
			else
			{
				// A null result means no header exists yet and one is created below; any state
				// other than NA blocks adding lines.
				object oState=Scalar(cmd,"select 状态 from 采购进货_订单主表 where 采购订单号=@num");
				if(oState!=null && oState.ToString().Trim()!="NA")
					strError="该采购订单已审核，不能再加入明细！";
				else if(Convert.ToInt32(Scalar(cmd,"select count(*) from 采购进货_订单子表 where 采购订单号=@num and 采购订单行号=@seq"))>0)
					strError="该采购订单行号已存在！";
				else
				{
					if(oState==null)
					{
						// The header gets the default 采购类型 and the current date; the following
						// update advances the counter only when @num equals prefix plus current
						// number padded to 9, e.g. P and 123 give P00000123, so any other number
						// leaves it unchanged.
						Scalar(cmd,"insert into 采购进货_订单主表 (采购订单号,采购类型,状态,货币名称,输入日期,供应商,采购人员,收料仓库) select @num,(select min(采购类型) from 采购进货_采购类型 where 默认值=1),'NA',@money,GETDATE(),@provider,@uid,@store");
						//用的是本人前缀的当前编号时，当前编号加一
						Scalar(cmd,"update 系统数据_单据编号 set 当前编号=当前编号+1 where 组别='PUR' and 级数=2 and 前缀=@prefix and @num=前缀+right('000000000'+cast(当前编号 as nvarchar(9)),9-len(前缀))");
					}
					// Unit, stock and ratio come from the material tables and 采购类型 from the order
					// header, all in one statement.
					Scalar(cmd,"insert into 采购进货_订单子表 (采购订单号,采购订单行号,物料编号,状态,供应商,数量,采购单位,收料仓库,货币名称,采购类型,库存,采购库存比,销售订单号,预交日期,到货数量,在检数量,退货数量,验收数量) select @num,@seq,@part,'NA',@provider,@qty,q.采购单位,@store,@money,m.采购类型,b.库存,q.采购库存比,@so,@due,0,0,0,0 from 采购进货_订单主表 m,物料档案_基本档案 b left join 物料档案_数量档案 q on q.物料编号=b.物料编号 where m.采购订单号=@num and b.物料编号=@part");
				}
			}
			sqlConnection1.Close();
			if(strError!=null)
			{
				JSUtil.Alert(this,strError);
				return;
			}
			DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,186,null,string.Format("采购订单增加成功！（{0}）",strNum));
			SetState(false);
			// Remaining quantity handed back: 100 unplanned minus 30 ordered gives 70.
			Session["mycrdqty"]=(dPlan-dQty).ToString();
			Session["myupdatedata"]=key;
			Session["Event"]="Update";
			// Without the key, Edit and Save events are ignored until another row is chosen.
			this.ViewState.Remove("Key");
			foreach(TextBox t in new TextBox[]{txtMaterialNum,txtPlanQuantity,txtPrePrefix,txtOrderNum,txtOrderRow,txtAuditingDate,txtProvider,txtCurrency,txtStockQuantity})
				t.Text="";
			// The left form named by JobName is resubmitted so it can consume Update, mycrdqty and
			// myupdatedata.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"]."+JobName+"_left",JobName+"_left.aspx");
		}
	}
}
