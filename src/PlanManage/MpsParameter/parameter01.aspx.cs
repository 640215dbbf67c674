/*
 * Edits the single planning parameter row. The first request loads the row through a stored
 * procedure into text boxes and keeps its key in ViewState. The date and time fence fields open
 * dialogs through a two-step round trip carried in Hidden1. Each returned start or end date is
 * validated and turned into a day count by one stored procedure, always counting from today. Save
 * reruns both checks, requires a version and a time fence code, and writes the row back by its
 * key.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.Configuration;
namespace brametra.PlanManage.MpsParameter
{
	public class parameter01 : System.Web.UI.Page
	{
		/// <summary>
		/// One connection is shared by every method on the page. Each method opens and closes it
		/// itself, so these methods must not call each other while it is open.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.TextBox txtSdate;
		protected System.Web.UI.WebControls.TextBox txtLstsdate;
		protected System.Web.UI.WebControls.TextBox txtEdate;
		protected System.Web.UI.WebControls.TextBox txtLstedate;
		protected System.Web.UI.WebControls.TextBox txtHorizon;
		protected System.Web.UI.WebControls.TextBox txtCutdays;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.TextBox txtLead;
		protected System.Web.UI.WebControls.TextBox txtPart;
		protected System.Web.UI.WebControls.TextBox txtVersion;
		protected System.Web.UI.WebControls.TextBox txtTfcode;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 客户端事件处理函数注册
			txtSdate.Attributes.Add("ondblclick", "txtDblclick1();");
			txtEdate.Attributes.Add("ondblclick", "txtDblclick2();");
			txtTfcode.Attributes.Add("ondblclick", "txtDblclick3();");

			if (!IsPostBack)
			{
				//绑定控件数据源
				GetMessage();
			}

			#region deal with client event
			// Hidden1 acts as a two-step state. A "...click" value opens a dialog and leaves the
			// field name (sdate, edate, tfcode) in Hidden1. On the next postback, that name picks
			// up the value the dialog left in session. Every case clears or replaces Hidden1, so a
			// value is never handled twice.
			string tmp_sEvent;
			tmp_sEvent = Hidden1.Value;
			switch ((tmp_sEvent))
			{
				// For example, "sdateclick" sets Hidden1 to "sdate" and opens the date dialog.
				// When the page posts back with "sdate", the chosen date is read from
				// Session["ChooseDate"] and checked by GetHorizon.
				case "sdateclick":
					Hidden1.Value = "sdate";
					JSUtil.OpenDialog(this,"../MrpSource/date.aspx",230,215,"parameter01");
					break;
				case "edateclick":
					Hidden1.Value = "edate";
					JSUtil.OpenDialog(this,"../MrpSource/date.aspx",230,215,"parameter01");
					break;
				case "tfcodeclick":
					Hidden1.Value = "tfcode";
					JSUtil.OpenDialog(this,"tfcode.aspx",500,330,"parameter01");
					break;
				case "tfcode":
					// Clearing Hidden1 first means the handled value is not processed again on
					// later postbacks, even when the session entry is missing.
					Hidden1.Value = null;
					if(Session["tfcode01TimeFenceCode"] != null)
					{
						txtTfcode.Text = Session["tfcode01TimeFenceCode"].ToString();
						Session["tfcode01TimeFenceCode"] = null;
					}
					break;
				case "edate":
					Hidden1.Value = null;
					if(Session["ChooseDate"] != null)
					{
						txtEdate.Text = Session["ChooseDate"].ToString();
						Session["ChooseDate"] = null;	
						// An end date that fails GetCutDays is blanked out, not kept.
						if (!GetCutDays())
							txtEdate.Text = null;			
					}
					break;
				case "sdate":
					Hidden1.Value = null;
					if(Session["ChooseDate"] != null)
					{
						txtSdate.Text = Session["ChooseDate"].ToString();
						Session["ChooseDate"] = null;
						if (!GetHorizon())
							txtSdate.Text = null;
					}
					break;

				default:
					Hidden1.Value = null;
					break;
			}
			#endregion deal with client event
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.txtEdate.TextChanged += new System.EventHandler(this.txtEdate_TextChanged);
			this.txtSdate.TextChanged += new System.EventHandler(this.txtSdate_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion
				#region my code
		private bool GetHorizon()
		{
			try
			{
				// Today itself compares as 0 and passes; yesterday compares below 0 and is
				// rejected.
				if ((DateTime.Parse(txtSdate.Text)).CompareTo(DateTime.Today)<0)
				{
					JSUtil.Alert(this, "输入日期不可小于今天");
					return false;
				}
			}
			catch
			{
				JSUtil.Alert(this, "输入日期格式无效");
				return false;
			}
			// @StartDate is always today, so the horizon is counted from today, not from the
			// previous freeze date.
			theSqlConnection.Open();
			SqlCommand cmd  =  new SqlCommand("[pr_source0102]",theSqlConnection);
			cmd.CommandTimeout = 600;
			cmd.CommandType  =  CommandType.StoredProcedure;
			SqlParameter P1  =  cmd.Parameters.Add("@StartDate",SqlDbType.DateTime);
			SqlParameter P2  =   cmd.Parameters.Add("@EndDate",SqlDbType.DateTime);
			// @Acount is an output int; its value can only be read after ExecuteNonQuery returns.
			cmd.Parameters.Add(new SqlParameter("@Acount",System.Data.SqlDbType.Int,10,System.Data.ParameterDirection.Output,
				false,0, 0,null,System.Data.DataRowVersion.Proposed,null)  ); 
			P1.Value  =   DateTime.Today;
			P2.Value=   DateTime.Parse(txtSdate.Text);
			cmd.ExecuteNonQuery();
			txtHorizon.Text = cmd.Parameters["@Acount"].Value.ToString();
			theSqlConnection.Close();
			return true;
		}
		/// <summary>
		/// Both dates must parse, because the end date is compared with the start date. Only then
		/// is the count from today to the end date fetched into txtCutdays, using the same
		/// procedure as GetHorizon.
		/// </summary>
		private bool GetCutDays()
		{
			
			try
			{
				DateTime.Parse(txtSdate.Text);
				DateTime.Parse(txtEdate.Text);
				// An end date equal to the start date passes; only an earlier one is rejected.
				if (DateTime.Parse(txtEdate.Text).CompareTo(DateTime.Parse(txtSdate.Text))<0)
				{
					JSUtil.Alert(this, "截止日期不可冻结日期");
					return false;
				}
			}
			catch
			{
				JSUtil.Alert(this, "输入日期格式无效");
				return false;
			}
			theSqlConnection.Open();
			SqlCommand cmd  =  new SqlCommand("[pr_source0102]",theSqlConnection);
			cmd.CommandTimeout = 600;
			cmd.CommandType  =  CommandType.StoredProcedure;
			SqlParameter P1  =  cmd.Parameters.Add("@StartDate",SqlDbType.DateTime);
			SqlParameter P2  =   cmd.Parameters.Add("@EndDate",SqlDbType.DateTime);
			cmd.Parameters.Add(new SqlParameter("@Acount",System.Data.SqlDbType.Int,10,System.Data.ParameterDirection.Output,
				false,0, 0,null,System.Data.DataRowVersion.Proposed,null)  ); 
			P1.Value  =   DateTime.Today;
			P2.Value=   DateTime.Parse(txtEdate.Text);
			cmd.ExecuteNonQuery();
			txtCutdays.Text = cmd.Parameters["@Acount"].Value.ToString();
			theSqlConnection.Close();
			return true;
		}
#endregion

		/// <summary>
		/// Only the first row from pr_parameter0101 is read. If no row comes back, the boxes stay
		/// empty and no key is stored in ViewState.
		/// </summary>
		private void GetMessage()
		{
			theSqlConnection.Open();
			SqlCommand cmd = new SqlCommand("pr_parameter0101",theSqlConnection);
			cmd.CommandType  =  CommandType.StoredProcedure;
			cmd.CommandTimeout = 600;
			SqlDataReader dr = null;
			try
			{
				// If execution fails, the connection is closed and the method returns before any
				// reader is used.
				dr = cmd.ExecuteReader(CommandBehavior.SequentialAccess);
			}
			catch(Exception e)
			{
				JSUtil.Alert(this, "取数据不成功\n" + e.ToString());
				theSqlConnection.Close();
				return;
			}
			if(dr.Read())
			{
				// The row key is kept in ViewState so Save can update this same row on a later
				// postback.
				ViewState["tkey"] = dr["关键字"].ToString();
				txtCutdays.Text = dr["截止天数"].ToString();
				txtDescription.Text = dr["物料名称"].ToString();
				// Dates are parsed and shown in short date form, so the boxes carry no time part.
				txtEdate.Text = DateTime.Parse(dr["截止日期"].ToString()).ToShortDateString();
				txtHorizon.Text = dr["冻结天数"].ToString();
				txtLead.Text = dr["最长提前期"].ToString();
				txtLstedate.Text = DateTime.Parse(dr["上次截止日期"].ToString()).ToShortDateString();
				txtLstsdate.Text = DateTime.Parse(dr["上次冻结日期"].ToString()).ToShortDateString();
				txtPart.Text = dr["物料编号"].ToString();
				txtSdate.Text = DateTime.Parse(dr["冻结日期"].ToString()).ToShortDateString();
				txtTfcode.Text = dr["时栅编号"].ToString();
				txtVersion.Text = dr["预测版本"].ToString();
				
			}
			dr.Close();
			theSqlConnection.Close();
		}
		
		/// <summary>
		/// GetHorizon and GetCutDays run first. Besides validating, they refresh both day counts
		/// from the current dates, so the counts written below match the dates written with them.
		/// </summary>
		private void Save()
		{
			if(!GetHorizon()) return;
			if(!GetCutDays()) return;
			// Whitespace-only values count as empty.
			if(txtVersion.Text.Trim() == "" || txtTfcode.Text.Trim() == "" )
			{
			JSUtil.Alert(this, "不可为空");
			return;
			}
			theSqlConnection.Open();
			int ret = 0;
			string sqlText = @"UPDATE 计划管理_计划参数 SET 冻结天数 = @Horizon, 截止天数 = @Cutdays, 冻结日期 = @Sdate, 截止日期 = @Edate, 预测版本 = @Version, 时栅编号 = @Tfcode WHERE (关键字 = @Tkey)";
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = theSqlConnection;
			cmd.CommandText = sqlText;
			// All values go as NVarChar parameters taken straight from the boxes.
			cmd.Parameters.Add("@Horizon", SqlDbType.NVarChar).Value = txtHorizon.Text;
			cmd.Parameters.Add("@Cutdays", SqlDbType.NVarChar).Value = txtCutdays.Text;
			cmd.Parameters.Add("@Sdate", SqlDbType.NVarChar).Value = txtSdate.Text;
			cmd.Parameters.Add("@Edate", SqlDbType.NVarChar).Value = txtEdate.Text;
			cmd.Parameters.Add("@Version", SqlDbType.NVarChar).Value = txtVersion.Text;
			cmd.Parameters.Add("@Tfcode", SqlDbType.NVarChar).Value = txtTfcode.Text;
			cmd.Parameters.Add("@Tkey", SqlDbType.NVarChar).Value = ViewState["tkey"].ToString();

			try
			{
				ret = cmd.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				JSUtil.Alert(this, "保存不成功\n" + e.ToString());
				theSqlConnection.Close();
			}
			theSqlConnection.Close();
			// ret stays 0 when no row matches the key or the update throws, and is 1 when the
			// keyed row is updated.
			JSUtil.Alert(this, "受影响的行数\t" + ret.ToString());
		}

		/// <summary>
		/// Typed-in start dates get the same validation as picked ones, and a rejected date is
		/// cleared.
		/// </summary>
		private void txtSdate_TextChanged(object sender, System.EventArgs e)
		{
            if (!this.GetHorizon())
            {
                this.txtSdate.Text = null;
            }
		}

		private void txtEdate_TextChanged(object sender, System.EventArgs e)
		{
			
            if (!this.GetCutDays())
            {
                this.txtEdate.Text = null;
            }
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, which contains the button ID.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static file under the application's help folder,
				// then a help page the database knows of, and otherwise a stored message.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\PlanManage\MpsParameter\parameter.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/help/PlanManage/MpsParameter/parameter.htm", 250);
				}
				else if (DBUtil.IsHelpExists("PlanManage/MpsParameter/parameter.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/CommonPage/Help.aspx?FileName=PlanManage/MpsParameter/parameter.aspx", 250);
				}
				else
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnSave")
				Save();
		}
	}
}
