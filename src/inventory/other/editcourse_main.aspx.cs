/*
 * Shows and edits the inventory month-close settings held in the 系统数据_业务控制 row whose 业务编号 is
 * 'MCL': the last closed year, the last closed month and the 月份 count. On first load it works out
 * a control window that starts the month after the last close and spans 1 + 月份 months. It then
 * replaces that window with the matching 系统数据_系统期间 dates for 'INV' when they exist. The edit
 * button unlocks the three fields through ControlProperty. Save checks that they are integers,
 * writes them back and reloads the page.
 */
using System;
using System.Data;

namespace brametra.inventory.other
{
	public class editcourse_main : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtDateEnd;
		protected System.Web.UI.WebControls.TextBox txtDateStart;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtNumMonth;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				// Start and count keep these defaults, today and zero, when the row is missing or
				// a parse below fails.
				DateTime start = DateTime.Now;
				int numMonth = 0;
				string strSql = "select 上次月结期间年度 , 上次月结期间月份,月份 from 系统数据_业务控制 where ( 业务编号 ='MCL' )";
				DBZenberia db = new DBZenberia();
				if(db.ExecuteSelectCommand(strSql,"系统数据_业务控制") > 0)
				{
					txtYear.Text = db.theDataSet.Tables["系统数据_业务控制"].Rows[0][0].ToString();
					txtMonth.Text = db.theDataSet.Tables["系统数据_业务控制"].Rows[0][1].ToString();
					// No month closed yet (a new database): the month before this one is offered, so 保存 has a year.
					if(txtYear.Text == "")
					{
						txtYear.Text = DateTime.Now.AddMonths(-1).Year.ToString();
						txtMonth.Text = DateTime.Now.AddMonths(-1).Month.ToString();
					}
					try
					{
						// Example: a last close at month 5 with 月份 2 gives a start on the first of
						// month 6. Below, the end is three months later less one day, which is the
						// last day of month 8. If Int32.Parse fails on 月份, start has already moved
						// and the count stays zero.
						DateTime dt = DateTime.Parse(txtYear.Text + "-" + txtMonth.Text + "-1");
						start = dt.AddMonths(1);
						numMonth = Int32.Parse(db.theDataSet.Tables["系统数据_业务控制"].Rows[0]["月份"].ToString());
					}
					catch{}

					txtNumMonth.Text = numMonth.ToString();
					txtDateStart.Text = start.ToShortDateString();
					txtDateEnd.Text = start.AddMonths(1 + numMonth).AddDays(-1).ToShortDateString();
				}

				strSql = @"select  a.开始日期,b.结束日期  from  系统数据_系统期间 a,系统数据_系统期间 b 
								 where  a.系统编号 = b.系统编号  
								 and  a.系统编号 = 'INV' 
								 and  a.年度 = {0} and  b.年度 = {1} and a.月份 = {2} and b.月份 = {3} ";

				// The period lookup uses the same start and end year and month computed above, so
				// it still runs when the first query found no row.
				strSql = string.Format(strSql,start.Year.ToString(),start.AddMonths(1+numMonth).AddDays(-1).Year.ToString(),
					start.Month.ToString(),start.AddMonths(1+numMonth).AddDays(-1).Month.ToString());
			
				if(db.ExecuteSelectCommand(strSql,"系统数据_业务控制1") > 0)
				{
					DataTable dt = db.theDataSet.Tables["系统数据_业务控制1"];
					if(dt.Rows[0]["开始日期"].ToString().Trim() != "")
					{
						txtDateStart.Text = dt.Rows[0]["开始日期"].ToString().Trim();						
						// When only 开始日期 is filled, the end becomes that date plus 月份 months. A
						// value that is not a DateTime leaves the earlier end in place.
						try{txtDateEnd.Text = ((DateTime)dt.Rows[0]["开始日期"]).AddMonths(numMonth).ToShortDateString();}catch{}
					}
					if(dt.Rows[0]["结束日期"].ToString().Trim() != "")
						txtDateEnd.Text = dt.Rows[0]["结束日期"].ToString().Trim();
				}
			}
		}

		#region Web Form Designer generated code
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				ControlProperty(false);
			}
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\inventory\other\editcourse.htm"))
				{
					JSUtil.OpenIEWindowRight(this,
						"../../help/inventory/other/editcourse.htm",
						250);
					return;
				}
				if(DBUtil.IsHelpExists("inventory/other/editcourse.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,
						Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=" + @"inventory/other/editcourse.aspx",
						250);
					return;
				}

				JSUtil.Alert(this,"帮助不存在！");
			}
		}

		/// <summary>
		/// true is view mode: main toolbar shown, edit toolbar hidden, fields read-only with a
		/// silver background. false reverses all three for editing.
		/// </summary>
		private void ControlProperty(bool b)
		{
			Toolbar1.Visible = b;
			ToolbarEdit.Visible = !b;

			txtYear.ReadOnly = b;
			txtMonth.ReadOnly = b;
			txtNumMonth.ReadOnly = b;	

			if(b)
			{
				txtYear.BackColor = System.Drawing.Color.Silver;
				txtMonth.BackColor = System.Drawing.Color.Silver;
				txtNumMonth.BackColor = System.Drawing.Color.Silver;
			}
			else
			{
				txtYear.BackColor = System.Drawing.Color.White;
				txtMonth.BackColor = System.Drawing.Color.White;
				txtNumMonth.BackColor = System.Drawing.Color.White;
			}
		}

		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				// Redirect with true ends the response. The new request rebuilds the fields from
				// the database, so unsaved edits are dropped.
				Response.Redirect("editcourse_main.aspx",true);
			}
			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				if(txtYear.Text.Trim() == "")
				{
					JSUtil.Alert(this,"年度不能为空！");
					return;
				}
				if(txtMonth.Text.Trim() == "")
				{
					JSUtil.Alert(this,"月份不能为空！");
					return;
				}

				if(txtNumMonth.Text.Trim() == "")
				{
					JSUtil.ExecuteBlock(this,@"window.alert('""交易控制期间设定值""不能为空！')");
					return;
				}
				int year, month, numMonth;
				try
				{
					// All three values must parse as integers before the update text is built, so
					// only numbers are formatted into it.
					year = Int32.Parse(txtYear.Text.Trim());
					month = Int32.Parse(txtMonth.Text.Trim());
					numMonth = Int32.Parse(txtNumMonth.Text.Trim());
				}
				catch
				{
					JSUtil.Alert(this,"年度、月份和交易控制期间设定值必须为整数！");
					return;
				}
				string strSql = @"update 系统数据_业务控制 set 
								 上次月结期间年度 = {0} , 
								 上次月结期间月份 = {1},
								 月份 = {2}
								 where ( 业务编号 ='MCL' ) ";
				strSql = string.Format(strSql,year,month,numMonth);
				DBZenberia db = new DBZenberia();					
				string strRet = db.ExecuteModifyCommand(strSql);
				// A non-empty return is treated as the failure reason and shown in the alert; the
				// page is then left unchanged.
				if(strRet != "")
				{
					JSUtil.Alert(this,@"修改记录出错！原因为：" + strRet);
					return;
				}
				Response.Redirect("editcourse_main.aspx",true);
			}
		}
	}
}
