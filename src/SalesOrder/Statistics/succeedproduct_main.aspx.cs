/*
 * Checks a form of product, optional department and year/month ranges, then prints a statistics
 * report through Crystal Reports. DealWithPrint runs from the toolbar OK button or from an
 * Event=OnEnterPress query string. It calls InspectData, then uses ddlPrint's index to pick the
 * product path (0) or the department path (1). Each path first asks a stored procedure whether the
 * ranges return any row, then loads its .rpt file and fills its parameters in SetParameters from
 * the same inputs. The report is handed to a shared print page through Session.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Configuration;
using Microsoft.Web.UI.WebControls; 
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.SalesOrder.Statistics
{
	/// <summary>
	/// succeedproduct_main 的摘要说明。
	/// </summary>
	public class succeedproduct_main : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by HaveProductData and HaveBranchData, and built from the
		/// BrametraSqlConnectionString app setting. Each check opens it just before ExecuteReader
		/// and closes it again, on the normal path and on the error path.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtDepartmentID2;
		protected System.Web.UI.WebControls.Label LabelDepartmentID2;
		protected System.Web.UI.WebControls.Label LabelDepartmentID1;
		protected System.Web.UI.WebControls.TextBox txtDepartmentID1;
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtProductID1;
		protected System.Web.UI.WebControls.TextBox txtProductID2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.DropDownList ddlPrint;

		/// <summary>
		/// Values returned from a lookup are applied on every load, before any printing, so a print
		/// started in the same request already sees the filled-in text box.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Text_OnDlbClick();
			
			// A request that carries Event=OnEnterPress prints at once, through the same
			// DealWithPrint path as the OK button.
			if(Request.QueryString["Event"]== "OnEnterPress")
			{
				JSUtil.ExecuteBlock(this,"succeedproduct_main.action=\"succeedproduct_main.aspx\"");
				DealWithPrint();
			}
		}
		
		/// <summary>
		/// Copies a value picked elsewhere into the text box whose ID arrives in the clickedid
		/// query string. Each Session key is cleared once it is used, so a value is applied only
		/// once. If both strDepartmentID and BomID are set, BomID is written last and wins.
		/// </summary>
		private void Text_OnDlbClick()
		{
			if(Request.QueryString["clickedid"] != null)
			{
				if(Session["strDepartmentID"]!=null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["strDepartmentID"].ToString().Trim();
					Session["strDepartmentID"]=null;  
				}	
				if(Session["BomID"]!=null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["BomID"].ToString().Trim();
					Session["BomID"]=null;  
				}	
				// This runs whenever clickedid is present, even when neither Session key held a
				// value.
				JSUtil.ExecuteBlock(this,"succeedproduct_main.action=\"succeedproduct_main.aspx\"");
				
			}
		}	
		
		/// <summary>
		/// Nothing is printed unless InspectData accepts the inputs, and a ddlPrint index other
		/// than 0 or 1 also prints nothing.
		/// </summary>
		private void DealWithPrint()		//处理打印设置
		{
			
			if(!InspectData())
			{
				return;
			}

			switch(this.ddlPrint.SelectedIndex)
			{
				case 0:
                    DoPrint_Product();
					break;
				case 1:
                    DoPrint_Branch();
					break;
			}
		}
		/// <summary>
		/// Product path: the existence check calls XS_Statistics_successproduct with the product
		/// and date ranges only, and the CR1 report file is used.
		/// </summary>
		private void DoPrint_Product()
		{
			// When the stored procedure returns no row, the user gets an alert and no report is
			// built.
			if(!HaveProductData())		// If theresn't data
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}

			// Create and initialize a ReportDocument object.
			ReportDocument reportDocument = new ReportDocument();
			reportDocument.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/succeedproduct_CR1.rpt"));
			// SetParameters applies every parameter value to the report and returns the same
			// object it was given.
			reportDocument	= SetParameters(reportDocument);
			
			// The finished report reaches the print page through Session["reportSource"].
			// Response.Redirect then ends this response, so the page renders nothing further.
			Session["reportSource"] = reportDocument;

			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}
        /// <summary>
        /// Department path: same steps as DoPrint_Product, but with
        /// XS_Statistics_successproduct_dep, the CR2 report file and the extra department range.
        /// </summary>
        private void DoPrint_Branch()
		{
			if(!HaveBranchData())		// If theresn't data
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}

			// Create and initialize a ReportDocument object.
			ReportDocument reportDocument = new ReportDocument();
            reportDocument.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/succeedproduct_CR2.rpt"));
			reportDocument	= SetParameters(reportDocument);
			
			Session["reportSource"] = reportDocument;

			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}
		/// <summary>
		/// Fills the report's parameters from the form, so the report's data query gets the same
		/// values that HaveProductData or HaveBranchData has just checked. The @-prefixed names
		/// match the stored procedure parameters. Defaults for empty start year and month follow
		/// the same rule as those checks.
		/// </summary>
		private ReportDocument SetParameters(ReportDocument source)			// Set parameter
		{
			// One ParameterValues collection is reused for all the id and description fields; it
			// is cleared before each later Add, so each ApplyCurrentValues call receives only its
			// own value.
			ParameterValues currentParameterValues = new ParameterValues();

			ParameterDiscreteValue dvUserName = new ParameterDiscreteValue();
			// Looks up the 岗位名称 linked to the account in Session["uid"] through 基础信息_用户口令. Single
			// quotes in the account are doubled so the text stays inside the quoted SQL literal.
			string strSQL = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "')";
            DBZenberia dbZenberia = new DBZenberia();
            int intRecord = dbZenberia.ExecuteSelectCommand(strSQL, "基础信息_岗位编号");  
			// A positive count from ExecuteSelectCommand is taken to mean a row exists, and only
			// the first row is used. With no match, 打印者 gets an empty string.
			if (intRecord > 0)
			{
                dvUserName.Value = dbZenberia.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				dvUserName.Value = "";
			}
			currentParameterValues.Add(dvUserName);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(currentParameterValues);

			ParameterDiscreteValue dvPrivatePrint = new ParameterDiscreteValue();
			int rbb = this.RadioButtonList1.SelectedIndex;
			// The report type is the radio index plus one, sent as text: index 0 gives "1", index
			// 1 gives "2", and no selection (-1) gives "0". Both data checks compute @a_type the
			// same way.
			rbb=rbb+1;
			dvPrivatePrint.Value = rbb.ToString();
			currentParameterValues.Clear();
			currentParameterValues.Add(dvPrivatePrint); 
			source.DataDefinition.ParameterFields["@a_type"].ApplyCurrentValues(currentParameterValues);

			ParameterDiscreteValue dsPrintDesc = new ParameterDiscreteValue();
			// The 打印范围 text is built from the raw box contents. With empty start year and month,
			// the year/month part reads "/--" followed by the end year and month, even though the
			// numeric parameters below default to 1 and 1900.
			switch(this.ddlPrint.SelectedIndex)
			{
                case 0:
                    dsPrintDesc.Value = "[产品编号： " + txtProductID1.Text + "--" + txtProductID2.Text +
                        "][年/月： " + txtYear1.Text + "/" + txtMonth1.Text + "--" + txtYear2.Text + "/" + txtMonth2.Text +
                        "]";
                    break;
                case 1:
                    dsPrintDesc.Value = "[部门编号： " + txtDepartmentID1.Text + "--" + txtDepartmentID2.Text +
                    "][产品编号： " + txtProductID1.Text + "--" + txtProductID2.Text +
                        "][年/月： " + txtYear1.Text + "/" + txtMonth1.Text + "--" + txtYear2.Text + "/" + txtMonth2.Text +
                        "]";
                    break;
			 
			}
			currentParameterValues.Clear();
			currentParameterValues.Add(dsPrintDesc);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(currentParameterValues); 

			ParameterDiscreteValue dsStartID = new ParameterDiscreteValue();
			ParameterDiscreteValue dsEndID = new ParameterDiscreteValue();
				// The product range is passed exactly as entered, and an empty start ID is sent as
				// an empty string rather than widened.
				dsStartID.Value = txtProductID1.Text;
				dsEndID.Value = txtProductID2.Text;

				currentParameterValues.Clear();
				currentParameterValues.Add(dsStartID);
				source.DataDefinition.ParameterFields["@a_startid"].ApplyCurrentValues(currentParameterValues);

				currentParameterValues.Clear();
				currentParameterValues.Add(dsEndID);
				source.DataDefinition.ParameterFields["@a_endid"].ApplyCurrentValues(currentParameterValues);
			// Only the department report takes the department range parameters, so they are set
			// only when index 1 is selected.
			if(ddlPrint.SelectedIndex == 1)
			{
				ParameterDiscreteValue paramStartID = new ParameterDiscreteValue();
				ParameterDiscreteValue paramEndID = new ParameterDiscreteValue();

					paramStartID.Value = txtDepartmentID1.Text;
					paramEndID.Value = txtDepartmentID2.Text;

					currentParameterValues.Clear();
					currentParameterValues.Add(paramStartID);
					source.DataDefinition.ParameterFields["@a_startid_dep"].ApplyCurrentValues(currentParameterValues);

					currentParameterValues.Clear();
					currentParameterValues.Add(paramEndID);
					source.DataDefinition.ParameterFields["@a_endid_dep"].ApplyCurrentValues(currentParameterValues);
			}

			// Year and month are sent as integers, unlike the string values above.
			ParameterValues currentFormulaValues = new ParameterValues();
			ParameterDiscreteValue paramStartMonth = new ParameterDiscreteValue();
			ParameterDiscreteValue paramEndMonth = new ParameterDiscreteValue();
			ParameterDiscreteValue paramStartYear = new ParameterDiscreteValue();
			ParameterDiscreteValue paramEndYear = new ParameterDiscreteValue();

			// Empty start month and year default to 1 and 1900, matching the data checks. The end
			// values are parsed directly because InspectData has already rejected them when empty.
			paramStartMonth.Value = txtMonth1.Text == "" ? 1 : int.Parse(txtMonth1.Text);
			paramEndMonth.Value = int.Parse(txtMonth2.Text);
			paramStartYear.Value = txtYear1.Text == "" ? 1900 : int.Parse(txtYear1.Text);
			paramEndYear.Value = int.Parse(txtYear2.Text);
			currentFormulaValues.Add(paramStartMonth);
			source.DataDefinition.ParameterFields["@a_startmonth"].ApplyCurrentValues(currentFormulaValues);

			currentFormulaValues.Clear();
			currentFormulaValues.Add(paramEndMonth);
			source.DataDefinition.ParameterFields["@a_endmonth"].ApplyCurrentValues(currentFormulaValues);

			currentFormulaValues.Clear();
			currentFormulaValues.Add(paramStartYear);
			source.DataDefinition.ParameterFields["@a_startyear"].ApplyCurrentValues(currentFormulaValues);

			currentFormulaValues.Clear();
			currentFormulaValues.Add(paramEndYear);
			source.DataDefinition.ParameterFields["@a_endyear"].ApplyCurrentValues(currentFormulaValues);

			return source;
		}
		/// <summary>
		/// Returns true when XS_Statistics_successproduct_dep yields at least one row for the
		/// current inputs; only the first row is read. Parameter values are built as in
		/// SetParameters, plus the two department IDs.
		/// </summary>
		private bool HaveBranchData()		// Inspect if there's data
		{
			bool bln=false;
			SqlDataReader dr;  
			SqlCommand cmd=new SqlCommand("XS_Statistics_successproduct_dep",sqlConnection1);
			cmd.CommandType=CommandType.StoredProcedure;
//Add the parameters for the SelectCommand.
			cmd.Parameters.Add("@a_type",SqlDbType.NChar,1);
			// Same type rule as in SetParameters: a selected index of 0 is sent as "1".
			int rbb = this.RadioButtonList1.SelectedIndex;
			rbb=rbb+1;
			cmd.Parameters["@a_type"].Value=rbb.ToString();
			cmd.Parameters.Add("@a_startid",SqlDbType.NVarChar,20);
			cmd.Parameters["@a_startid"].Value=txtProductID1.Text;
			cmd.Parameters.Add("@a_endid",SqlDbType.NVarChar,20);
			cmd.Parameters["@a_endid"].Value=txtProductID2.Text;
			cmd.Parameters.Add("@a_startid_dep",SqlDbType.NVarChar,12);
			cmd.Parameters["@a_startid_dep"].Value=txtDepartmentID1.Text;
			cmd.Parameters.Add("@a_endid_dep",SqlDbType.NVarChar,12);
			cmd.Parameters["@a_endid_dep"].Value=txtDepartmentID2.Text;
			cmd.Parameters.Add("@a_startmonth",SqlDbType.Int);
			// An empty start month or year is widened to 1 and 1900. A non-empty start field is
			// checked in InspectData before it is parsed here.
			if (txtMonth1.Text.ToString().Equals(""))
				cmd.Parameters["@a_startmonth"].Value=1;
			else
				cmd.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			cmd.Parameters.Add("@a_endmonth",SqlDbType.Int);
			cmd.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			cmd.Parameters.Add("@a_startyear",SqlDbType.Int);
			if (txtYear1.Text.ToString().Equals(""))
				cmd.Parameters["@a_startyear"].Value=1900; 
			else
				cmd.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			cmd.Parameters.Add("@a_endyear",SqlDbType.Int);
			cmd.Parameters["@a_endyear"].Value=int.Parse(txtYear2.Text);
			   
			cmd.Connection.Open();
			// If ExecuteReader throws, the message is shown, the connection is closed and false is
			// returned. DoPrint_Branch then also shows its no-data alert.
			try 
			{
				dr = cmd.ExecuteReader();
			}
			catch(Exception ep)
			{
				JSUtil.Alert(this,ep.Message.ToString()+"\n请检查[存储过程]存在后，再重试！"); 
				sqlConnection1.Close();
				return bln;
			}
			if(dr.Read())
			{
				bln = true;
			}
			dr.Close();
			cmd.Connection.Close(); 
			return bln;
		}
		/// <summary>
		/// Same check as HaveBranchData, but against XS_Statistics_successproduct and without the
		/// department parameters.
		/// </summary>
		private bool HaveProductData()		// Inspect if there's data
		{
			bool bln=false;
			SqlDataReader dr;  
			SqlCommand cmd=new SqlCommand("XS_Statistics_successproduct",sqlConnection1);
			cmd.CommandType=CommandType.StoredProcedure;
//Add the parameters for the SelectCommand.
			cmd.Parameters.Add("@a_type",SqlDbType.NChar,1);
			int rbb = this.RadioButtonList1.SelectedIndex;
			rbb=rbb+1;
			cmd.Parameters["@a_type"].Value=rbb.ToString();
			cmd.Parameters.Add("@a_startid",SqlDbType.NVarChar,20);
			cmd.Parameters["@a_startid"].Value=txtProductID1.Text;
			cmd.Parameters.Add("@a_endid",SqlDbType.NVarChar,20);
			cmd.Parameters["@a_endid"].Value=txtProductID2.Text;
			cmd.Parameters.Add("@a_startmonth",SqlDbType.Int);
			if (txtMonth1.Text.ToString().Equals(""))
				cmd.Parameters["@a_startmonth"].Value=1;
			else
				cmd.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			cmd.Parameters.Add("@a_endmonth",SqlDbType.Int);
			cmd.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			cmd.Parameters.Add("@a_startyear",SqlDbType.Int);
			if (txtYear1.Text.ToString().Equals(""))
				cmd.Parameters["@a_startyear"].Value=1900; 
			else
				cmd.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			cmd.Parameters.Add("@a_endyear",SqlDbType.Int);
			cmd.Parameters["@a_endyear"].Value=int.Parse(txtYear2.Text);
			   
			cmd.Connection.Open();
			// An exception here shows its message, closes the connection and returns false, so
			// DoPrint_Product shows its no-data alert as well.
			try 
			{
				dr = cmd.ExecuteReader();
			}
			catch(Exception ep)
			{
				JSUtil.Alert(this,ep.Message.ToString()+"\n请检查[存储过程]存在后，再重试！"); 
				sqlConnection1.Close();
				return bln;
			}
			if(dr.Read())
			{
				bln = true;
			}
			dr.Close();
			cmd.Connection.Close(); 
			return bln;
		}
		/// <summary>
		/// Checks the fields in a fixed order and stops at the first failure, alerting and then
		/// focusing or selecting the offending box. End product ID, end year and end month are
		/// required, and the end department ID is required when index 1 is chosen. Start product
		/// and department IDs may be empty.
		/// </summary>
		private bool InspectData()		// Check input data
		{
			//数量统计
	
			if(txtProductID2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束产品编号不能为空！");
				JSUtil.Focus(this,"document.all.txtProductID2");
				return false;
			}

			if(this.ddlPrint.SelectedIndex==1)        //部门统计
			{
				if(txtDepartmentID2.Text=="")
				{
					JSUtil.Alert(this,"结束部门编号不能为空！");
					JSUtil.Focus(this,"document.all.txtDepartmentID2");
					return false;
				}
			}

			// An empty end year is reported before its format is checked, and the same order holds
			// for the end month below.
			if(txtYear2.Text.ToString().Trim()=="") 
			{
				JSUtil.Alert(this,"结束年份不能为空！");
				JSUtil.Focus(this,"document.all.txtYear2");
				return false;
			}
			// Year and month format are checked for the end values, and for the start values when given.
			if(!IVUtil.InspectYear(txtYear2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear2");
				return false;				
			}	
			if(txtMonth2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束月份不能为空！");
				JSUtil.Focus(this,"document.all.txtMonth2");
				return false;
			}
			
			if(!IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim()))
			{						
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth2");
				return false;
			}
		
			// Start year and month are format-checked only when non-empty, because empty ones are
			// widened to 1900 and 1 later.
			if(txtYear1.Text!="" && !IVUtil.InspectYear(txtYear1.Text.Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear1");
				return false;
			}
			if(txtMonth1.Text!="" && !IVUtil.InspectMonth(txtMonth1.Text.Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth1");
				return false;
			}
			return true;
		}			
		/// <summary>
		/// Used while ddlPrint is at index 0, where the department range is neither validated nor
		/// sent.
		/// </summary>
		private void InEnabledDepartmentID()		// Unenabled Department
		{
			txtDepartmentID1.Enabled = false;
			txtDepartmentID2.Enabled = false;
			LabelDepartmentID1.Enabled = false;
			LabelDepartmentID2.Enabled = false;
		}
		private void EnabledDepartmentID()		// Enabled Department
		{
			txtDepartmentID1.Enabled = true;
			txtDepartmentID2.Enabled = true;
			LabelDepartmentID1.Enabled = true;
			LabelDepartmentID2.Enabled = true;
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
			this.ddlPrint.SelectedIndexChanged += new System.EventHandler(this.ddlPrint_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.succeedproduct_main_Init);

		}
		#endregion

		/// <summary>
		/// Matches the department fields to the chosen report: disabled for index 0, enabled for
		/// index 1.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(this.ddlPrint.SelectedIndex)
			{
				case 0:
					InEnabledDepartmentID();
					break;
				case 1:
					EnabledDepartmentID();
					break;
			}		
		}

		/// <summary>
		/// Buttons are told apart by comparing sender.ToString() with fixed text, so renaming a
		/// button means changing the matching string here.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{

			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnOK")
			{
				DealWithPrint();
			}	
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in three places, in order: a static .htm file under the
				// application's help folder, then an entry found by DBUtil.IsHelpExists and opened
				// through CommonPage/Help.aspx, and finally a message from ZenberiaDataBase.Info.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Statistics\\succeedproduct"+".htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/SalesOrder/Statistics/succeedproduct"+".htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("SalesOrder/Statistics/succeedproduct"+".aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/succeedproduct"+".aspx",250);
					}				
					else
					{
						ZenberiaDataBase hd=new ZenberiaDataBase();
						JSUtil.Alert(this,hd.Info(1400));		
					}
				}
			}
		}

		/// <summary>
		/// Adds client-side double-click handlers that call DblClickDepartmentID() and
		/// DblClickProductID() on the four ID boxes. Text_OnDlbClick fills a box from Session when
		/// its ID arrives as clickedid. The department fields start disabled and are enabled only
		/// through ddlPrint_SelectedIndexChanged.
		/// </summary>
		private void succeedproduct_main_Init(object sender, System.EventArgs e)
		{
			txtDepartmentID1.Attributes.Add("OnDblClick","DblClickDepartmentID()");
			txtDepartmentID2.Attributes.Add("OnDblClick","DblClickDepartmentID()");
			txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");
			InEnabledDepartmentID();
		}
	}
}
