/*
 * Loads one order header into text boxes and saves its editable fields, driven by one-shot Session
 * flags set by other frames. Page_Load checks for a selected order, then an add-row request, then
 * a save request, and removes the flag it acts on. The order id is kept in ViewState so later
 * postbacks still know it. Select and SaveSaleOrderByEdit both use the shared sqlConnection1.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// rework_main：销售订单变更的表头页（written from its callers, rework_left/rework_top/rework_below,
	/// as the quotation's SalesOrder/Price/rework_main does it）。
	/// Session["strSelectMain"]（rework_left 选中的订单）显示表头；Session["AddRowByEdit"]（增行）把客户、
	/// 仓库、税率、折扣率、允出上下限交给 rework_below；Session["strSave"]（保存）保存可变更的客户单号、预出日期、
	/// 备注，修改次数加一。
	/// </summary>
	public class rework_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtSaleOrderID;
		protected System.Web.UI.WebControls.TextBox txtInputDate;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtClientDocNum;
		protected System.Web.UI.WebControls.TextBox txtPrepDate;
		protected System.Web.UI.WebControls.TextBox txtDepot;
		protected System.Web.UI.WebControls.TextBox txtCess;
		protected System.Web.UI.WebControls.TextBox txtAgio;
		protected System.Web.UI.WebControls.TextBox txtUpperLimit;
		protected System.Web.UI.WebControls.TextBox txtLowerLimit;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		/// <summary>
		/// The connection string comes from the BrametraSqlConnectionString app setting. Each page
		/// instance has one connection, opened only around a fill or a command.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private DataTable Select(string strSql, string strID)
		{
			SqlDataAdapter da = new SqlDataAdapter(strSql, sqlConnection1);
			da.SelectCommand.Parameters.Add(new SqlParameter("@ID", strID));
			DataTable dt = new DataTable();
			da.Fill(dt);
			return dt;
		}

		private void FillData()
		{
			// Needs ViewState["strSelectMain"], which Page_Load sets just before calling. When no
			// order matches, the text boxes keep their previous values.
			DataTable dt = Select("select  *  from  销售订单_订单主表  where  销售订单号=@ID", ViewState["strSelectMain"].ToString());
			if (dt.Rows.Count == 0)
				return;
			DataRow dr = dt.Rows[0];
			txtSaleOrderID.Text = dr["销售订单号"].ToString().Trim();
			if (dr["单据日期"] != DBNull.Value)
				txtInputDate.Text = Convert.ToDateTime(dr["单据日期"]).ToShortDateString();
			if (dr["预出日期"] != DBNull.Value)
				txtPrepDate.Text = Convert.ToDateTime(dr["预出日期"]).ToShortDateString();
			txtState.Text = dr["状态"].ToString().Trim();
			txtClientID.Text = dr["客户编号"].ToString().Trim();
			txtClientDocNum.Text = dr["客户单号"].ToString().Trim();
			txtDepot.Text = dr["预出仓库"].ToString().Trim();
			txtAgio.Text = dr["折扣率"].ToString().Trim();
			txtUpperLimit.Text = dr["允出上限"].ToString().Trim();
			txtLowerLimit.Text = dr["允出下限"].ToString().Trim();
			txtRemark.Text = dr["备注"].ToString().Trim();
			// The header stores only a 税率编号. The displayed rate is looked up in 基础信息_税率编号 and
			// stays empty when the code has no match.
			txtCess.Text = "";
			DataTable dtCess = Select("select  税率  from  基础信息_税率编号  where  税率编号=@ID", dr["税率编号"].ToString().Trim());
			if (dtCess.Rows.Count != 0)
				txtCess.Text = dtCess.Rows[0][0].ToString().Trim();
		}

		/// <summary>
		/// Validates 预出日期, then writes 客户单号, 预出日期 and 备注 along with the current user and today's
		/// date, and raises 修改次数 by one (a null count becomes 1). Returns 0 on success. Returns -1
		/// after an alert, or silently when no order is loaded. The log entry is written only after
		/// the update succeeds.
		/// </summary>
		private int SaveSaleOrderByEdit()
		{
			if (ViewState["strSelectMain"] == null)
				return -1;
			if (txtPrepDate.Text.Trim() == "")
			{
				JSUtil.Alert(this, "预出日期不允许为空！");
				return -1;
			}
			DateTime dtPrep;
			try
			{
				dtPrep = Convert.ToDateTime(txtPrepDate.Text.Trim());
			}
			catch
			{
				JSUtil.Alert(this, "您输入的预出日期有误！");
				return -1;
			}
			// The ship date may equal the document date but not fall before it; an empty document
			// date skips this comparison.
			if (txtInputDate.Text.Trim() != "" && dtPrep < Convert.ToDateTime(txtInputDate.Text.Trim()))
			{
				JSUtil.Alert(this, "预出日期不允许小于输入日期！");
				return -1;
			}
			SqlCommand cmd = new SqlCommand("update  销售订单_订单主表  set  客户单号=@DocNum, 预出日期=@PrepDate, 备注=@Remark, 修改人=@Uid, 修改日期=@Today, 修改次数=ISNULL(修改次数,0)+1  where  销售订单号=@ID", sqlConnection1);
			cmd.Parameters.Add(new SqlParameter("@DocNum", txtClientDocNum.Text.Trim()));
			cmd.Parameters.Add(new SqlParameter("@PrepDate", dtPrep));
			cmd.Parameters.Add(new SqlParameter("@Remark", txtRemark.Text.Trim()));
			cmd.Parameters.Add(new SqlParameter("@Uid", Session["uid"].ToString()));
			cmd.Parameters.Add(new SqlParameter("@Today", DateTime.Today));
			cmd.Parameters.Add(new SqlParameter("@ID", ViewState["strSelectMain"].ToString()));
			try
			{
				sqlConnection1.Open();
				cmd.ExecuteNonQuery();
			}
			catch (Exception E)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + E.Message);
				return -1;
			}
			finally
			{
				// Runs on both paths, including the early return from the catch.
				sqlConnection1.Close();
			}
			DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 274, null, "销售订单变更成功！");
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in uid the user is redirected, and Response.End stops the rest of
			// the request.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (Session["strSelectMain"] != null)
			{
				// Moving the id from Session to ViewState makes the selection one-shot while
				// keeping it for this page's postbacks.
				ViewState.Add("strSelectMain", Session["strSelectMain"].ToString());
				Session.Remove("strSelectMain");
				FillData();
			}
			else if (Session["AddRowByEdit"] != null)
			{
				Session.Remove("AddRowByEdit");
				// An add-row request needs a loaded order; the text boxes, restored from view
				// state, supply the values passed on.
				if (ViewState["strSelectMain"] == null)
					return;
				// Empty rate, discount or limit boxes leave any earlier Session value for that key
				// in place.
				if (txtCess.Text.Trim() != "")
					Session.Add("fCess", float.Parse(txtCess.Text.Trim()));
				if (txtAgio.Text.Trim() != "")
					Session.Add("fAgio", float.Parse(txtAgio.Text.Trim()));
				Session.Add("strClientID", txtClientID.Text.Trim());
				Session.Add("strStockID", txtDepot.Text.Trim());
				if (txtUpperLimit.Text.Trim() != "")
					Session.Add("UpperLimit", txtUpperLimit.Text.Trim());
				if (txtLowerLimit.Text.Trim() != "")
					Session.Add("LowerLimit", txtLowerLimit.Text.Trim());
				// The AddRowByEdit flag removed above is set again for the below frame, which is
				// then submitted.
				Session.Add("AddRowByEdit", "yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].rework_below");
			}
			else if (Session["strSave"] != null)
			{
				Session.Remove("strSave");
				if (SaveSaleOrderByEdit() != -1)
				{
					// Only a successful save sets EnablebtnSave and refreshes the top frame; a
					// failed save leaves its alert showing.
					Session.Add("EnablebtnSave", "yes");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].rework_top");
				}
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
	}
}
