/*
 * Shows one plan line from 计划管理_供需主表 and lets the user change its plan quantity, dates and
 * planner. The selected row array is kept in ViewState "KeyWord", both to show the line and to
 * show it again when edits are abandoned. ViewState "Edit" records whether the inputs are
 * unlocked, and Save runs only while it is true. Commands arrive once through Session["Event"] and
 * are ignored until a line has been selected. After a successful update the left frame is
 * resubmitted.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

namespace brametra.Production.Order
{
	/// <summary>
	/// editplan_planmen: 计划转生产订单按规划员显示时的计划明细框。editplan_left 选中的计划行
	/// （Session["DataGridSelection"]：计划员,预完工日,物料编号,预测单号,预测行号,修改计划量）在此显示；
	/// editplan_top 的修改/保存/放弃经 Session["Event"] 传入。保存改计划行的修改计划量、
	/// 预开工日、预完工日和计划员，再让左框重新显示。
	/// </summary>
	public class editplan_planmen : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtSaleno;
		protected System.Web.UI.WebControls.TextBox txtSaleseq;
		protected System.Web.UI.WebControls.TextBox txtpart;
		protected System.Web.UI.WebControls.TextBox txtpartName;
		protected System.Web.UI.WebControls.TextBox txtqty;
		protected System.Web.UI.WebControls.TextBox txtreldate;
		protected System.Web.UI.WebControls.TextBox txtduedate;
		protected System.Web.UI.WebControls.TextBox txtplanner;
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>选中行里销售订单号、行号、物料编号所在的列（editplan_left 按规划员的列序）</summary>
		protected int iSale=3,iSeq=4,iPart=2;

		private void ShowData(string[] strKey)
		{
			SqlCommand cmd=new SqlCommand();
			// The line is keyed by 预测单号, 预测行号 and 物料编号 and limited to 类型 '0' or '2', the same
			// filter Save uses for its update.
			cmd.CommandText="select 计划管理_供需主表.预测单号,计划管理_供需主表.预测行号,计划管理_供需主表.物料编号,物料档案_基本档案.物料名称,计划管理_供需主表.修改计划量,计划管理_供需主表.预开工日,计划管理_供需主表.预完工日,计划管理_供需主表.计划员 from 计划管理_供需主表,物料档案_基本档案 where 物料档案_基本档案.物料编号=计划管理_供需主表.物料编号 and 计划管理_供需主表.预测单号=@saleno and 计划管理_供需主表.预测行号=@saleseq and 计划管理_供需主表.物料编号=@part and (类型='0' or 类型='2')";
			cmd.Parameters.AddWithValue("@saleno",strKey[iSale]);
			cmd.Parameters.AddWithValue("@saleseq",strKey[iSeq]);
			cmd.Parameters.AddWithValue("@part",strKey[iPart]);
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			// If no row matches, the boxes keep their previous text.
			if(dr.Read())
			{
				txtSaleno.Text=dr[0].ToString().Trim();
				txtSaleseq.Text=dr[1].ToString().Trim();
				txtpart.Text=dr[2].ToString().Trim();
				txtpartName.Text=dr[3].ToString().Trim();
				txtqty.Text=dr[4].ToString().Trim();
				txtreldate.Text=dr[5]==DBNull.Value ? "" : Convert.ToDateTime(dr[5]).ToString("yyyy-MM-dd");
				txtduedate.Text=dr[6]==DBNull.Value ? "" : Convert.ToDateTime(dr[6]).ToString("yyyy-MM-dd");
				txtplanner.Text=dr[7].ToString().Trim();
			}
			dr.Close();
			sqlConnection1.Close();
			// Showing a line always locks the inputs, which is how Quit discards unsaved edits.
			EnableEdit(false);
		}

		private void EnableEdit(bool bEdit)
		{
			txtqty.ReadOnly=!bEdit;
			txtreldate.ReadOnly=!bEdit;
			txtduedate.ReadOnly=!bEdit;
			txtplanner.ReadOnly=!bEdit;
			// The flag is stored so a Save command on a later request can tell whether Edit was
			// issued.
			ViewState["Edit"]=bEdit;
		}

		private void Save()
		{
			// Unparseable text becomes -1, so it fails the same check as a negative quantity. Zero
			// is allowed.
			double qty=-1;
			try
			{
				qty=double.Parse(txtqty.Text.Trim());
			}
			catch
			{
				qty=-1;
			}
			if(qty<0)
			{
				JSUtil.Alert(this,"修改计划量输入有误！");
				return;
			}
			DateTime dtStart,dtEnd;
			try
			{
				// Convert.ToDateTime uses the current culture, and an empty box throws, which is
				// reported as a format error.
				dtStart=Convert.ToDateTime(txtreldate.Text.Trim());
				dtEnd=Convert.ToDateTime(txtduedate.Text.Trim());
			}
			catch
			{
				JSUtil.Alert(this,"您输入的日期格式错误！\n其格式为：year-month-day。");
				return;
			}
			// Equal start and end dates are accepted.
			if(dtStart>dtEnd)
			{
				JSUtil.Alert(this,"起始完工日期应小于结束完工日期！");
				return;
			}
			SqlCommand cmd=new SqlCommand();
			// 修改次数 counts saves and starts from 0 when null, so a null count becomes 1 after the
			// first save.
			cmd.CommandText="update 计划管理_供需主表 set 修改计划量=@qty,预开工日=@start,预完工日=@end,计划员=@planner,修改次数=isnull(修改次数,0)+1 where 预测单号=@saleno and 预测行号=@saleseq and 物料编号=@part and (类型='0' or 类型='2')";
			cmd.Parameters.AddWithValue("@qty",qty);
			cmd.Parameters.AddWithValue("@start",dtStart);
			cmd.Parameters.AddWithValue("@end",dtEnd);
			cmd.Parameters.AddWithValue("@planner",txtplanner.Text.Trim());
			cmd.Parameters.AddWithValue("@saleno",txtSaleno.Text.Trim());
			// The line number is parsed from the read-only box that ShowData filled.
			cmd.Parameters.AddWithValue("@saleseq",int.Parse(txtSaleseq.Text.Trim()));
			cmd.Parameters.AddWithValue("@part",txtpart.Text.Trim());
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception err)
			{
				// The connection is closed here because the early return skips the close below.
				sqlConnection1.Close();
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+err.Message);
				return;
			}
			sqlConnection1.Close();
			//保存后仍可继续修改（editplan_top 的保存、放弃保持可用）
			JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].editplan_left");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				EnableEdit(false);
			}
			if(Session["DataGridSelection"]!=null)
			{
				// The whole array is kept so Quit can reload the line without the left frame.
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
						// Save without an earlier Edit does nothing, because first load and
						// ShowData both leave the flag false.
						if((bool)ViewState["Edit"])
							Save();
						break;
					case "Quit":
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
