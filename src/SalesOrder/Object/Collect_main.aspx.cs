/*
 * Runs the XS_collect stored procedure for the chosen collection type and year when OK is clicked
 * on the toolbar. The click handler checks that a year is present; DealWith then passes the type
 * and year, executes the procedure and reports the result from its return value. Page_Load does
 * nothing, so all work happens in the toolbar event.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

using brametra;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// collect_main 的摘要说明。
	/// </summary>
	public class collect_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label14;
		
		private SqlConnection sqlConnection1 = 
		    new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
				
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		}

		#region DealWith   数据校审
		private void DealWith()
		{
			SqlCommand  sql =  new SqlCommand("XS_collect" ,sqlConnection1);
			sql.CommandType = CommandType.StoredProcedure;			
			sql.Parameters.Add("@v_type",SqlDbType.Char,1);
			// The type is SelectedIndex plus one, sent as a single char: index 0 sends '1', index
			// 1 sends '2', and no selection (-1) sends '0'.
			int i = RadioButtonList1.SelectedIndex; i++;//收集方式
			sql.Parameters["@v_type"].Value = char.Parse(i.ToString());

			sql.Parameters.Add("@v_year",SqlDbType.SmallInt);
			try
			{
				// Convert.ToInt16 throws for non-numeric text or values outside -32768..32767. The
				// error is shown and the procedure is not run.
				sql.Parameters["@v_year"].Value = Convert.ToInt16(txtYear.Text);
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this, ex.Message.ToString()+"\n请检查年度！");
				return ;
			}
			
			sql.Parameters.Add("ReturnValue",SqlDbType.Int);
			sql.Parameters["ReturnValue"].Direction = ParameterDirection.ReturnValue;
			
			sql.Connection.Open();
			
			try
			{
				sql.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this, ex.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return ;
			}

			// A return of 99999 alerts that there was no data to process, and 0 alerts success.
			// Any other return value closes the connection without a message.
			switch (sql.Parameters["ReturnValue"].Value.ToString())
			{
				case "99999":
				{
					JSUtil.Alert(this,"无处理数据！");
					break;
				}
				case "0":
				{
					JSUtil.Alert(this,"处理成功！");
					break;
				}
			}
			
			sql.Connection.Close();
		
		}
		#endregion

		#region InspectData   数据检查

		/// <summary>
		/// This only rejects empty text; non-numeric or out-of-range years are caught in DealWith.
		/// </summary>
		private bool InspectData()
		{
			if(txtYear.Text == "")
			{
				JSUtil.Alert(this,"年度不能为空！");
				JSUtil.Focus(this,"document.all.txtYear");
				return false;
				
			}
			return true;
		}
		#endregion

		#region OnInit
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region Toolbar1_ButtonClick
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				if(InspectData() == false)
				{
					return;
				}
				DealWith();
				return;
			}			

			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// The static help file is tried first, then a database-held help page, and
				// otherwise the message from Info(1400) is shown.
				if(  System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Object\\collect.htm") )
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/SalesOrder/Object/collect.htm" ,250);
					return;
				}
				else
				{					
					if(DBUtil.IsHelpExists("SalesOrder/Object/collect.aspx") == true )
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=SalesOrder/Object/collect.aspx",250);
					}
					else
					{
						ZenberiaDataBase hexiebase = new ZenberiaDataBase();
						JSUtil.Alert(this, hexiebase.Info(1400) );        
					}
				}
			}
		}
		#endregion
	}
}
