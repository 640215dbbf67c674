/*
 * Drives the top toolbar of the MRP forecast maintenance frames by swapping three toolbars:
 * Toolbar1 for browsing, Toolbar2 while editing and Toolbar3 while adding. Each button handler
 * stores the requested step in session under mrp_forecast_Action and submits another frame's form,
 * either right or left-up, so that frame acts on it. Page_Load reads the row selection that
 * another page leaves in session to enable Edit and Delete. It also handles the ForecastEvent
 * query string that the Clear and Delete confirmations load. Clearing runs a DELETE on the whole
 * table here, while deleting selected rows is passed to the right frame.
 */
#region Using directives

using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using Microsoft.Web.UI.WebControls;

#endregion

namespace brametra.PlanManage.MrpManage {
	/// <summary>
	/// 预测查询上部Top
	/// </summary>
	public class forecastplan_top : System.Web.UI.Page {

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar3.ButtonClick += new System.EventHandler(this.Toolbar3_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region HexiEvent
		private void Page_Load(object sender, System.EventArgs e) {
		  string[] strKey;

			// MRP预测维护：修改保存操作后，取消此操作
			if(Session["mrp_forecast_up_CanceAdd"] != null && Session["mrp_forecast_up_CanceAdd"].Equals("CanceAdd")) {
				Toolbar3.Visible = false;
				Toolbar1.Visible = true;
				return;
			}

			if(Session["mrpForecastSelection"] == null) {
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
			} else {
				// The selection array is read once and removed, so the next load without a new
				// selection takes the branch above and disables Edit and Delete again.
				strKey = (string[])Session["mrpForecastSelection"];
				Session.Remove("mrpForecastSelection");
				// GetUpperBound(0) is the length minus one. One key (bound 0) enables Edit and
				// Delete, and several keys (for example 3 keys, bound 2) enable Delete only. An
				// empty array (bound -1) matches neither branch and leaves both buttons as they
				// were.
				if(strKey.GetUpperBound(0) == 0) {
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);

				}else if(strKey.GetUpperBound(0) > 0) {
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
				}
			}


			if(Request.QueryString["ForecastEvent"] !=null) {
				switch(Request.QueryString["ForecastEvent"].ToString()) {
						// 删除全部
					case "DeleteAll":
						// Resetting the form action drops the ForecastEvent query string, so a
						// later postback from this page does not repeat the delete.
						JSUtil.ExecuteBlock(this, "forecastplan_top.action=\"forecastplan_top.aspx\"");
						DeleteAllData();
						break;

						// 删除选中
					case "DeleteSelect":
						JSUtil.ExecuteBlock(this, "forecastplan_top.action=\"forecastplan_top.aspx\"");
						// session变量 mrp_forecast_Action
						Session.Add("mrp_forecast_Action", "DeleteSelect");
						// The right frame deletes the selected rows and learns what to do from the
						// session action set just above.
						JSUtil.SubmitForm(this, "top.frames['frame_right'].forecastplan_right");
						break;
				}
			}
		}

		private void EnableToolbarButtonByID(Toolbar Toolbar, string ID,bool bEnable) {
			Toolbar.HasControls().ToString();
		}


		/// <summary>
		/// Buttons are told apart by sender.ToString(), which must read "ToolbarButton - " followed
		/// by the button ID; a renamed ID simply stops matching. Each branch returns, so only one
		/// action runs per click.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) {
			// 帮助
			if (sender.ToString() == "ToolbarButton - btnHelp") {
				//检测帮助文件是否存在
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MrpManage\\forecastplan.htm") == true) {
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MrpManage/forecastplan.htm",250);
				}else if(DBUtil.IsHelpExists("PlanManage/MrpManage/forecastplan.aspx") == true) {
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/forecastplan.aspx", 250);
				} else {
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
				}
				return;
			}
			// 返回
			if (sender.ToString() == "ToolbarButton - btnExit") {
				JSUtil.CloseWindow(this);
				return;
			}
			// 预览
			if (sender.ToString() == "ToolbarButton - btnDisp") {
				Session.Add("mrpforecastplan_top_Condition", "mrpDISP");
				JSUtil.SubmitForm(this,"top.frames['frame_left_up'].forecastplan_leftup");
				return;
			}
			// 清空
			if (sender.ToString() == "ToolbarButton - btnClear") {
				// Clear and Delete only ask for confirmation here. On confirm this page reloads
				// with ForecastEvent in the query string and Page_Load does the work.
				JSUtil.Confirm(this, "您真的要清空[计划管理_MRP预测]全部数据?", "top.frames[\"frame_top\"].forecastplan_top", "forecastplan_top.aspx?ForecastEvent=DeleteAll");
				return;
			}
			// 删除
			if (sender.ToString() == "ToolbarButton - btnDelete") {
				JSUtil.Confirm(this, "您真的要删除选中的数据?", "top.frames[\"frame_top\"].forecastplan_top", "forecastplan_top.aspx?ForecastEvent=DeleteSelect");
				return;
			}
			// 编辑
			if (sender.ToString() == "ToolbarButton - btnEdit") {
				Session.Add("mrp_forecast_Action", "StartEditRight");
				JSUtil.SubmitForm(this, "top.frames['frame_right'].forecastplan_right");
				// After the swap only Toolbar2's OK and Cancel are shown until editing ends.
				Toolbar2.Visible = true;
				Toolbar1.Visible = false;
				return;
			}
			// 增加、复制
			if (sender.ToString() == "ToolbarButton - btnAdd") {
				// Adding is started in the left-up frame rather than the right one, and Toolbar3
				// stays up until Save or Cancel.
				Session.Add("mrp_forecast_Action", "StartAddUp");
				JSUtil.SubmitForm(this, "top.frames['frame_left_up'].forecastplan_leftup");
				Toolbar3.Visible = true;
				Toolbar1.Visible = false;
				return;
			}
		}
		/// <summary>
		/// 编辑状态下的操作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar2_ButtonClick(object sender, System.EventArgs e) {
			// 确定
			if (sender.ToString() == "ToolbarButton - btnOK") {
				// OK and Cancel both restore the browse toolbar; the right frame tells them apart
				// by ConfirmEdit versus CancelEdit.
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
				Session.Add("mrp_forecast_Action", "ConfirmEdit");
				JSUtil.SubmitForm(this, "top.frames['frame_right'].forecastplan_right");
				return;
			}
			// 取消
			if (sender.ToString() == "ToolbarButton - btnCancel") {
				Toolbar2.Visible = false;
				Toolbar1.Visible = true;
				Session.Add("mrp_forecast_Action", "CancelEdit");
				JSUtil.SubmitForm(this, "top.frames['frame_right'].forecastplan_right");
				return;
			}
		}

		/// <summary>
		/// 增加、复制状态下的操作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar3_ButtonClick(object sender, System.EventArgs e) {
			// 确定
			if (sender.ToString() == "ToolbarButton - btnSave") {
				Toolbar1.Visible = true;
				Toolbar3.Visible = false;
				// Saving sends ConfirmAdd to the right frame, and cancelling below sends Over;
				// both bring back Toolbar1.
				Session.Add("mrp_forecast_Action", "ConfirmAdd");
				JSUtil.SubmitForm(this, "top.frames['frame_right'].forecastplan_right");
				return;
			}
			// 取消
			if (sender.ToString() == "ToolbarButton - btnCancelAdd") {
				Toolbar3.Visible = false;
				Toolbar1.Visible = true;
				Session.Add("mrp_forecast_Action", "Over");
				JSUtil.SubmitForm(this, "top.frames['frame_right'].forecastplan_right");
				return;
			}
		}
		#endregion

		#region SelfDefinedFunction
		/// <summary>
		/// Deletes every row of the table, since the statement has no WHERE, and logs the action
		/// with the session user and client address. It then alerts the affected row count and
		/// returns 0. Any exception inside the try closes the connection, alerts failure and
		/// returns -1.
		/// </summary>
		private int DeleteAllData() {
			SqlConnection theConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			theConnection.Open();
			int intResult = 0;
			string mySql = "DELETE 计划管理_MRP预测";
			SqlCommand theCommand = new SqlCommand(mySql, theConnection);
			try {
				intResult = theCommand.ExecuteNonQuery();
				DBUtil.WriteLog( // 执行 DBUtil 过程,写清除数据日志
					Session["uid"].ToString(),
					Request.UserHostAddress,
					153,
					null,
					"删除[计划管理_MRP预测]全部数据成功！"
					);
			} catch {
				theConnection.Close();
				JSUtil.Alert(this, "[计划管理_MRP预测]删除数据不成功");
				return -1;
			}
			theConnection.Close();
			JSUtil.Alert(this, "[计划管理_MRP预测]删除数据成功行数" + intResult.ToString());
			return 0;

		}
		#endregion
	}
}
