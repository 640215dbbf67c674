/*
 * Handles the header of a purchase order in a frame set with a left list, a toolbar frame and a
 * detail frame. Page_Load reacts to one input per request. A leftkey query string shows an order
 * read-only, and Session["shownoneinmain1"] clears this page and the detail frame.
 * Session["Event"] runs Add, Edit or SaveMainTable. ViewState["Mode"] records Add or Edit and is
 * required by SaveMainTable, which validates the header and passes it as a Hashtable in
 * Session["createorder_head"] to the detail frame with the SaveChild event.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// createorder_main1 的摘要说明：采购订单录入的表头页。
	/// createorder_left 选中订单后以 ?leftkey=订单号 提交本页；createorder_top 以 Session["Event"] 传来
	/// Add / Edit / SaveMainTable，放弃时以 Session["shownoneinmain1"] 清空本页。
	/// 状态由各框的 disabled 表示（top 的脚本据此判断）：增加时前缀与日期可输入，修改时只有订单号和前缀锁定，
	/// 查看时全部锁定。新订单号取本人可用的 PUR 前缀的当前编号（系统数据_单据编号）。
	/// 保存时检查表头后把表头放进 Session["createorder_head"]，以 Event "SaveChild" 提交 createorder_main2，
	/// 由它检查明细并把表头和明细一起写入 采购进货_订单主表 / 采购进货_订单子表。
	/// </summary>
	public class createorder_main1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtPrePrefix;
		protected System.Web.UI.WebControls.TextBox txtOrderNum;
		protected System.Web.UI.WebControls.TextBox txtInputDate;
		protected System.Web.UI.WebControls.TextBox txtType;
		protected System.Web.UI.WebControls.TextBox txtProvider;
		protected System.Web.UI.WebControls.TextBox txtStorehouse;
		protected System.Web.UI.WebControls.TextBox txtMoney;
		protected System.Web.UI.WebControls.TextBox txtCess;

		/// <summary>
		/// Shared by every query here; each method opens and closes it itself, and EventAdd keeps
		/// it open across its numbering loop.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!IsPostBack)
			{
				SetNone();
			}
			// A selection from the left list always resets the mode, so an unsaved Add or Edit is
			// dropped.
			if(Request.QueryString["leftkey"]!=null)
			{
				this.ViewState.Remove("Mode");
				SetNone();
				// An empty leftkey only clears the page.
				if(Request.QueryString["leftkey"].Trim()!="")
					ShowOrder(Request.QueryString["leftkey"].Trim());
				return;
			}
			if(Session["shownoneinmain1"]!=null)
			{
				Session.Remove("shownoneinmain1");
				this.ViewState.Remove("Mode");
				SetNone();
				// The detail frame is cleared too, by submitting it with an empty leftkey.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].createorder_main2","createorder_main2.aspx?leftkey=");
				return;
			}
			if(Session["Event"]==null)
				return;
			string strEvent=Session["Event"].ToString();
			// Events other than these three are left in the session untouched.
			switch(strEvent)
			{
				case "Add":
					Session.Remove("Event");
					EventAdd();
					break;
				case "Edit":
					Session.Remove("Event");
					// Edit needs an order on screen. It unlocks every box except order number and
					// prefix, then asks the detail frame to enter edit mode for the same order
					// with the EditChild event.
					if(txtOrderNum.Text.Trim()!="")
					{
						this.ViewState["Mode"]="Edit";
						SetState(false,true);
						Session["Event"]="EditChild";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].createorder_main2","createorder_main2.aspx?edit="+HttpUtility.UrlEncode(txtOrderNum.Text.Trim()));
					}
					break;
				case "SaveMainTable":
					Session.Remove("Event");
					SaveMainTable();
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

		//前缀、日期和其余表头框是否可输入；订单号总是锁定
		private void SetState(bool bPrefix,bool bOthers)
		{
			// The order number comes from EventAdd or from the table, so it is never typed in.
			txtOrderNum.Enabled=false;
			txtPrePrefix.Enabled=bPrefix;
			foreach(TextBox t in new TextBox[]{txtInputDate,txtType,txtProvider,txtStorehouse,txtMoney,txtCess})
				t.Enabled=bOthers;
		}

		private void SetNone()
		{
			foreach(TextBox t in new TextBox[]{txtPrePrefix,txtOrderNum,txtInputDate,txtType,txtProvider,txtStorehouse,txtMoney,txtCess})
				t.Text="";
			SetState(false,false);
		}

		//显示一张订单的表头
		private void ShowOrder(string strNum)
		{
			SqlCommand cmd=new SqlCommand("select 采购订单号,输入日期,采购类型,供应商,收料仓库,货币名称,税率 from 采购进货_订单主表 where 采购订单号=@num",sqlConnection1);
			cmd.Parameters.Add("@num",SqlDbType.NVarChar).Value=strNum;
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			if(dr.Read())
			{
				txtOrderNum.Text=dr[0].ToString().Trim();
				txtInputDate.Text=dr.IsDBNull(1)?"":((DateTime)dr[1]).ToShortDateString();
				txtType.Text=dr[2].ToString().Trim();
				txtProvider.Text=dr[3].ToString().Trim();
				txtStorehouse.Text=dr[4].ToString().Trim();
				txtMoney.Text=dr[5].ToString().Trim();
				txtCess.Text=dr[6].ToString().Trim();
			}
			dr.Close();
			sqlConnection1.Close();
		}

		//增加：取本人可用的 PUR 前缀，从其当前编号起取第一个未用的订单号（共 9 位）
		private void EventAdd()
		{
			SetNone();
			// A prefix qualifies only if it is assigned to this user, enabled, at level 2 and has
			// a current number still below its end number; the first prefix in sort order is
			// taken.
			SqlCommand cmd=new SqlCommand("select n.前缀,n.当前编号 from 系统数据_单据用户 u,系统数据_单据编号 n where u.组别='PUR' and n.组别='PUR' and n.级数=2 and n.前缀=u.前缀 and u.用户帐号=@uid and n.当前编号<n.结束编号 and n.禁用='N' order by n.前缀",sqlConnection1);
			cmd.Parameters.Add("@uid",SqlDbType.NVarChar).Value=Session["uid"].ToString();
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			string strPrefix=null;
			long nCurrent=0;
			if(dr.Read())
			{
				strPrefix=dr[0].ToString().Trim();
				nCurrent=long.Parse(dr[1].ToString().Trim());
			}
			dr.Close();
			if(strPrefix==null)
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"前缀已用完，请与系统管理员联系！");
				return;
			}
			string strNum;
			cmd.Parameters.Clear();
			cmd.CommandText="select count(*) from 采购进货_订单主表 where 采购订单号=@num";
			cmd.Parameters.Add("@num",SqlDbType.NVarChar);
			do
			{
				// Prefix 'PA' with current number 57 gives 'PA0000057', nine characters. If that
				// number exists, the next one is tried until the count is zero.
				strNum=strPrefix+nCurrent.ToString().PadLeft(9-strPrefix.Length,'0');
				cmd.Parameters["@num"].Value=strNum;
				// The counter is used only in this loop; this method does not change the stored
				// 当前编号.
				nCurrent++;
			} while(Convert.ToInt32(cmd.ExecuteScalar())>0);
			cmd.Parameters.Clear();
			cmd.CommandText="select 采购类型 from 采购进货_采购类型 where 默认值=1";
			// If there is no default type, the result is null and the type box is left empty.
			object oType=cmd.ExecuteScalar();
			sqlConnection1.Close();
			txtPrePrefix.Text=strPrefix;
			txtOrderNum.Text=strNum;
			txtInputDate.Text=DateTime.Now.ToShortDateString();
			txtType.Text=oType==null?"":oType.ToString().Trim();
			this.ViewState["Mode"]="Add";
			SetState(true,true);
		}

		//查表中是否有该值
		private bool Exists(string strSql,string strValue)
		{
			SqlCommand cmd=new SqlCommand(strSql,sqlConnection1);
			cmd.Parameters.Add("@v",SqlDbType.NVarChar).Value=strValue;
			sqlConnection1.Open();
			// Exists opens and closes the shared connection itself, so it must not be called while
			// another method holds the connection open.
			int n=Convert.ToInt32(cmd.ExecuteScalar());
			sqlConnection1.Close();
			return n>0;
		}

		//检查表头，交 createorder_main2 与明细一起保存
		private void SaveMainTable()
		{
			// Nothing is saved unless Add or Edit has set a mode.
			if(this.ViewState["Mode"]==null)
				return;
			DateTime dtInput;
			double dCess;
			try
			{
				dtInput=DateTime.Parse(txtInputDate.Text.Trim());
				dCess=double.Parse(txtCess.Text.Trim());
			}
			catch
			{
				JSUtil.Alert(this,"输入日期和税率必须正确输入！");
				return;
			}
			// Only the part before the first '.' is kept, so 'S01.Name' is checked and saved as
			// 'S01'.
			string strProvider=txtProvider.Text.Trim().Split('.')[0];
			string strStorehouse=txtStorehouse.Text.Trim().Split('.')[0];
			if(!Exists("select count(*) from 基础信息_供应商档案 where 供应商编号=@v",strProvider))
			{
				JSUtil.Alert(this,"您输入的供应商不存在！");
				return;
			}
			if(!Exists("select count(*) from 仓储库存_仓库编号 where 仓库编号=@v",strStorehouse))
			{
				JSUtil.Alert(this,"您输入的收料仓库不存在！");
				return;
			}
			// The currency is matched on its full text, unlike the provider and warehouse.
			if(!Exists("select count(*) from 基础信息_货币种类 where 货币名称=@v",txtMoney.Text.Trim()))
			{
				JSUtil.Alert(this,"您输入的货币不存在！");
				return;
			}
			Hashtable head=new Hashtable();
			head["Mode"]=this.ViewState["Mode"];
			head["Prefix"]=txtPrePrefix.Text.Trim();
			head["采购订单号"]=txtOrderNum.Text.Trim();
			head["输入日期"]=dtInput;
			head["采购类型"]=txtType.Text.Trim();
			head["供应商"]=strProvider;
			head["收料仓库"]=strStorehouse;
			head["货币名称"]=txtMoney.Text.Trim();
			// The tax rate is passed on as text after parsing, so an input of ' 17 ' becomes "17".
			head["税率"]=dCess.ToString();
			Session["createorder_head"]=head;
			// The detail frame checks the lines and writes header and lines together; nothing is
			// written to the database here.
			Session["Event"]="SaveChild";
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].createorder_main2","createorder_main2.aspx");
		}
	}
}
