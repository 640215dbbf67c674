/*
 * Runs a growth-rate job through the stored procedure XS_pullulation. Load only checks the login.
 * The OK toolbar button first checks that the year and rate boxes are not empty. DealWith then
 * sends the type (from the radio list), year and rate, runs the procedure and turns its return
 * code into an alert. Exit closes the parent window, and Help follows the usual order: static
 * page, then database help, then message 1400.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// pullulation_main 的摘要说明。
	/// </summary>
	public class pullulation_main : System.Web.UI.Page
	{
		/// <summary>
		/// The connection is shared with DealWith's command, which opens and closes it within one
		/// call.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.TextBox txtRate;
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.Label Label16;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;

		/// <summary>
		/// A request without login is sent to the login page; nothing else runs for it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
		}

		//处理资料
		private void DealWith()
		{
			// Conversion errors return before the connection is opened, so nothing is left open on
			// that path.
			SqlCommand cmdTemp = new SqlCommand("XS_pullulation",sqlConnection1);
			cmdTemp.CommandType = CommandType.StoredProcedure;

			//放入存储过程参数
			cmdTemp.Parameters.Add("@v_type", SqlDbType.Char, 1);
			// The type is the selected index plus one. The first option gives '1', and no
			// selection (-1) gives '0'. An index of 9 or more would make a two-digit string, which
			// char.Parse rejects.
			int	iTemp=RadioButtonList1.SelectedIndex;
			iTemp++;
			cmdTemp.Parameters["@v_type"].Value = char.Parse(iTemp.ToString());

			cmdTemp.Parameters.Add("@v_year",SqlDbType.SmallInt);
			// Year and rate are converted to Int16; text that is not a number in that range shows
			// a message instead of the call.
			cmdTemp.Parameters.Add("@v_rate",SqlDbType.SmallInt);
			try
			{
				cmdTemp.Parameters["@v_year"].Value = Convert.ToInt16(txtYear.Text);
				cmdTemp.Parameters["@v_rate"].Value = Convert.ToInt16(txtRate.Text);
			}
			catch(Exception ee)
			{
				JSUtil.Alert(this,ee.Message.ToString()+"\n请检查设定年度与成长率！");
				return;
			}

			int iReturnValue;
			// The procedure's RETURN value is read through this parameter once ExecuteNonQuery has
			// finished.
			cmdTemp.Parameters.Add("ReturnValue",SqlDbType.Int);
			cmdTemp.Parameters["ReturnValue"].Direction =ParameterDirection.ReturnValue;		

			//执行SQL命令
			cmdTemp.Connection.Open();
			try
			{
				cmdTemp.ExecuteNonQuery();
			}
			catch(Exception ee)
			{
				// The connection is closed here because this path returns before the close at the
				// end.
				JSUtil.Alert(this,ee.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return;
			}
			

			//检查存储过程是否执行正确
			iReturnValue=(int)(cmdTemp.Parameters["ReturnValue"].Value);

			// 99998 and 99999 each show their own failure alert, and 0 shows success. Any other
			// code shows nothing.
			switch (iReturnValue)
			{
				case 99998:
					JSUtil.Alert(this,"无处理数据！");
					break;
				case 99999:
					JSUtil.Alert(this,"处理数据失败！");
					break;
				case 0:
					JSUtil.Alert(this,"处理成功！");
					break;
				default:
					break;
			}

			cmdTemp.Connection.Close();

		}

		//检验数据
		private bool InspectData()
		{
			// Only emptiness is checked here. Whether the text is a number in range is left to the
			// Int16 conversion in DealWith.
			if(txtYear.Text=="")
			{
				JSUtil.Alert(this,"设定年度不能为空！");
				JSUtil.Focus(this,"document.all.txtYear");
				return false;
			}

			if(txtRate.Text=="")
			{
				JSUtil.Alert(this,"成长率不能为空！");
				JSUtil.Focus(this,"document.all.txtRate");
				return false;
			}
			return true;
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnOK" )
			{
				// A failed check has already alerted and set focus, so the procedure is not
				// called.
				if(!InspectData())
				{
					return;
				}
				DealWith();
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				if(System.IO.File.Exists(this.Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Object\\pullulation.htm"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/help/SalesOrder/Object/pullulation.htm",250);
				else if(DBUtil.IsHelpExists("SalesOrder/Object/pullulation.aspx"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=SalesOrder/Object/pullulation.aspx",250);
				else
				{
					ZenberiaDataBase objInfo = new ZenberiaDataBase();
					JSUtil.Alert(this,objInfo.Info(1400));
				}
			}

		}

	}
}
