/*
 * Builds a monthly money report for one year and month. On first load the year and month boxes are
 * filled with the current date. Pressing OK checks both boxes and runs the stored procedure
 * pr_XprintMoneyReport. If the procedure returns non-zero, the page loads monthReport.rpt, sets
 * its four parameters and puts the report in Session["reportSource"] for the common print page.
 * The help button opens a local help file if there is one, and otherwise a help page kept in the
 * database.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration ;
using System.IO ;
using System.Web;using System.Web.UI;using System.Web.UI.HtmlControls;using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls ;
using CrystalDecisions.CrystalReports.Engine ;
using CrystalDecisions.Shared ;


namespace brametra.inventory.print
{
	/// <summary>
	/// money_main 的摘要说明。
	/// </summary>
	public class money_main : System.Web.UI.Page
	{
    /// <summary>
    /// Created from the BrametraSqlConnectionString app setting along with the page instance; the
    /// OK handler opens it and closes it again on every path after ExecuteNonQuery.
    /// </summary>
    protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		

		private void Page_Load(object sender, System.EventArgs e)
		{

			// Only the first GET fills in the current year and month, so values the user types
			// survive postbacks.
			if (!Page.IsPostBack)
			{
				txtYear.Text =System.DateTime.Now.Year.ToString() ;
				txtMonth.Text=System.DateTime.Now.Month.ToString() ;
			}


		}

		
		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// InitializeComponent
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
		
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text their ToString returns; the exit branch doesn't
			// return, but the later checks can't match the same sender.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}

			if (sender.ToString() == "ToolbarButton - btnOK")
			{

				if (txtYear.Text.Trim() =="")
				{
					JSUtil.Alert (this,"年份不能为空！");
					return ;
				}

				// The year only has to parse as an int, with no range check; text that fails to
				// parse is cleared before the alert.
				try
				{
					int.Parse (txtYear.Text);
				}
				catch
				{
					txtYear.Text ="";
					JSUtil.Alert (this,"年份类型出错！");
					return ;
				}
				
				if (txtMonth.Text.Trim() =="")
				{
					JSUtil.Alert (this,"月份不能为空！");
					return ;
				}

				int v_month=0;
				try
				{
					v_month =int.Parse (txtMonth.Text);
				}
				catch
				{
					txtMonth.Text="";
					JSUtil.Alert (this,"月份类型出借！");
					return ;
				}

				// A month that parses must still lie in 1..12; for example "13" parses to 13, is
				// rejected here, and the box is cleared.
				if (v_month<1 || v_month>12)
				{
					txtMonth.Text="";
					JSUtil.Alert (this,"月份不正确！");
					return ;
				}


				SqlCommand cmd=new SqlCommand();
        cmd.Connection =sqlConnection1;
        cmd.CommandText="pr_XprintMoneyReport" ;
        cmd.CommandType =CommandType.StoredProcedure ;
        

        cmd.Parameters.Add("@v_year",SqlDbType.Int);
        cmd.Parameters.Add("@v_month", SqlDbType.SmallInt);
        cmd.Parameters.Add("@ReturnValue", SqlDbType.Int);
        cmd.Parameters["@ReturnValue"].Direction = ParameterDirection.ReturnValue;

  
        // Both boxes have already parsed as ints by now, and the month is 1..12, so it also fits
        // the SmallInt parameter.
        try
        {
          cmd.Parameters["@v_year"].Value =int.Parse (txtYear.Text);
          cmd.Parameters["@v_month"].Value =short.Parse (txtMonth.Text);

        }
        catch{}

		
		sqlConnection1.Open();

		try
		{
			cmd.ExecuteNonQuery ();
		}
		catch(Exception e1)
		{
            JSUtil.Alert(this, "操作失败！ " + e1.Message.ToString());
			sqlConnection1.Close ();
			return ;
		}
		
		// The procedure's return value decides whether a report is built: 0 ends with an alert and
		// no report.
		if ((int)cmd.Parameters["@ReturnValue"].Value==0)
		{
			sqlConnection1.Close ();
			JSUtil.Alert(this,"没有数据处理！");
			return;
		}

		sqlConnection1.Close ();

		ReportDocument objRpt=new ReportDocument();
		// This is the same report file month_main loads, resolved from the application root.
		objRpt.Load(Server.MapPath(Request.ApplicationPath +"/inventory/print/monthReport.rpt"));
		ParameterValues objPVals;

		ParameterDiscreteValue objPDVal=new ParameterDiscreteValue();

     objPVals=new ParameterValues();

		// The printer parameter starts as a fixed literal. It is replaced by the first column of
		// the first row found for the account in Session["uid"], which must be set because
		// ToString is called on it. Single quotes in the account are doubled so it stays inside
		// the SQL literal.
		objPDVal.Value="系统管理员";
		string v_theClause="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
	
		DBZenberia db=new DBZenberia();
		if (db.ExecuteSelectCommand (v_theClause,"基础信息_岗位编号")>0)
		{objPDVal.Value=db.theDataSet .Tables ["基础信息_岗位编号"].Rows [0][0].ToString ();}

		objPVals.Add(objPDVal);
		objRpt.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(objPVals);


        objPDVal=new ParameterDiscreteValue();
        objPVals=new ParameterValues();

        // Only the year and month go into the selection text, exactly as typed; for example month
        // text "7" gives "/7", with no padding.
        objPDVal.Value=" [交易年月： "+txtYear.Text+"/"+txtMonth.Text+"]";


        objPVals.Add(objPDVal);
        objRpt.DataDefinition.ParameterFields["选择范围"].ApplyCurrentValues(objPVals);

        objPVals=new ParameterValues();
        objPDVal=new ParameterDiscreteValue();

        // This page has no depot range, so bNotDepot is always false here, while bDisplay follows
        // CheckBox1.
        objPDVal.Value=false;
     
        objPVals.Add(objPDVal);
        objRpt.DataDefinition.ParameterFields["bNotDepot"].ApplyCurrentValues(objPVals);


     objPVals=new ParameterValues();
     objPDVal=new ParameterDiscreteValue();

     objPDVal.Value=CheckBox1.Checked ;

     objPVals.Add(objPDVal);
     objRpt.DataDefinition.ParameterFields["bDisplay"].ApplyCurrentValues(objPVals);
				
		// The report reaches the common print page only through Session["reportSource"]; Redirect
		// ends this response.
		Session["reportSource"]=objRpt;
				
		Response .Redirect (UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
			}
			#region 帮助
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// A static help file under the application's help folder takes precedence; the
				// database-backed help page is used only when that file is missing.
				FileInfo fi = new FileInfo(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\print\\money.htm");
				if (fi.Exists)
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/print/money.htm",250);
					return ;

				}
				else
				{
					if (DBUtil.IsHelpExists("inventory/print/money.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request .ApplicationPath +"/CommonPage/Help.aspx?FileName=inventory/print/money.aspx",250);
						return;
					}
					else
					{
						JSUtil.Alert (this,"帮助不存在！");
						return ;

					}
				}



			}
			#endregion


		}






	}
}
