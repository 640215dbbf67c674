/*
 * Code-behind for a print-setup page that takes an item-code range, a year and month, a
 * material-type choice and two totals checkboxes, then produces a Crystal report. Double-clicking
 * a code box posts the kind in HiddenCommon; EventDealWith opens a picker dialog and, on a later
 * postback, copies the chosen number from Session into the box. Printing runs InspectData, then
 * HaveProductData to check that matching adjustment rows exist, then loads colligateA.rpt, runs
 * pr_WBprintMoneyReport, fills the report parameters and hands the report to a shared viewer page
 * through Session["reportSource"].
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
namespace brametra.inventory.Print
{
	/// <summary>
	/// colligate_main 的摘要说明。
	/// </summary>
	public class colligate_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList2;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		/// <summary>
		/// The start may be blank for no lower bound; the end is required, and the value z drops
		/// the upper bound from the data check.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtStartProductID;
		protected System.Web.UI.WebControls.TextBox txtEndProductID;
		/// <summary>
		/// Year and month of the opening-stock period; both must parse as integers, or the data
		/// check reports no data.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtMonth;
 
		protected System.Web.UI.WebControls.CheckBox CBox2;
		protected System.Web.UI.WebControls.CheckBox CBox1;
		private void Page_Load(object sender, System.EventArgs e)
		{			
			if (!this.IsPostBack)
			{
				// Set on first load only, since view state keeps the attributes across postbacks.
				// The client function gets the kind name that EventDealWith later switches on.
				txtStartProductID.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始单号')");
				txtStartProductID.Attributes.Add("title","双击选择");
                txtEndProductID.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('结束单号')");
				txtEndProductID.Attributes.Add("title","双击选择");
				txtStartProductID.Text = "";
				
			}
			// A request with Event=OnEnterPress prints at once. The form action is first reset to
			// the bare page, so the next postback does not carry the query string and print again.
			if (Request.QueryString["Event"] == "OnEnterPress")
			{
				JSUtil.ExecuteBlock(this, "colligate_main.action=\"colligate_main.aspx\"");
				DealWithPrint();
			}
			// Runs on every request, after any print, so a pending picker result or a new picker
			// request is handled on each postback.
			EventDealWith();
			// Asks the client to clear HiddenCommon so the same kind is not acted on again on the
			// next postback.
			JSUtil.ExecuteBlock(this, "colligate_main.HiddenCommon.value=\"\"");


		}
		/// <summary>
		/// Built per page instance from the BrametraSqlConnectionString app setting; only storeProc
		/// opens and closes it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1= new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Two-step handshake with the track_choose.aspx picker: a postback naming a kind opens the
		/// dialog and remembers the kind in ViewState. A later postback that finds that kind
		/// together with Session["thingNumber"] writes the number into the matching box and clears
		/// both.
		/// </summary>
		void EventDealWith()
		{			
			if (this.ViewState["KindCommon"] != null && Session["thingNumber"] != null)
			{
				// A number left by another page's picker, with no KindCommon here, is not taken
				// for a return. An unknown kind falls through and leaves both values in place.
				switch(this.ViewState["KindCommon"].ToString())
				{
                    case "起始单号":
						txtStartProductID.Text = Session["thingNumber"].ToString();
						ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
					case "结束单号":
						txtEndProductID.Text = Session["thingNumber"].ToString();
						ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
				}

			}
			else if (Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
			{
				switch(Request["HiddenCommon"])
				{
                    case "起始单号":                        
                        JSUtil.OpenDialog(this, "track_choose.aspx", 380, 520, "colligate_main");
                        ViewState["KindCommon"] = "起始单号";
						break;
					case "结束单号":                        
						JSUtil.OpenDialog(this, "track_choose.aspx", 380, 520, "colligate_main");
						ViewState["KindCommon"] = "结束单号";
						break;

				}
			}
		}
		/// <summary>
		/// Validation comes first, so an empty required field gets its own message rather than a
		/// no-data alert.
		/// </summary>
		void DealWithPrint()
		{
			if (!InspectData())
			return;				
			DoPrint_Product();
		}
		/// <summary>
		/// Joins the adjustment detail and header tables to the item master, cost, quantity and
		/// opening-stock tables under the page's filters, and returns true only if the query yields
		/// at least one row.
		/// </summary>
		bool HaveProductData()
		{		
			
			string strSQL = "SELECT  仓储库存_调整子表.物料编号 ,";
				strSQL += "仓储库存_调整子表.业务编号 ,   ";
				strSQL += "仓储库存_调整子表.单据编号 ,   ";
				strSQL += "仓储库存_调整子表.行号     ";
				strSQL += "FROM 仓储库存_调整子表 , 仓储库存_调整主表 ,系统数据_业务控制 , ";
				strSQL += " 物料档案_基本档案 , 仓储库存_期初物料 ,";
                strSQL += "物料档案_数量档案, 物料档案_成本档案   ";
                // *= is SQL Server's old outer-join syntax, keeping detail rows even where no
                // opening-stock row matches the item.
                strSQL += " WHERE  ( 仓储库存_调整子表.物料编号 *= 仓储库存_期初物料.物料编号) and";
				strSQL += "( 仓储库存_调整主表.业务编号 = 仓储库存_调整子表.业务编号 ) and  ";
				strSQL += "( 仓储库存_调整主表.单据编号 = 仓储库存_调整子表.单据编号 ) and ";
				strSQL += " (物料档案_基本档案.物料编号=物料档案_成本档案.物料编号)and ";
                strSQL += "(物料档案_基本档案.物料编号=物料档案_数量档案.物料编号)and   ";
				strSQL += "( 仓储库存_调整子表.业务编号 = 系统数据_业务控制.业务编号 ) and  ";
				strSQL += "( 仓储库存_调整子表.物料编号 = 物料档案_基本档案.物料编号 ) and    ";				

				// Quotes are doubled before the code goes into the literal, so A'1 becomes 'A''1'.
				// An empty start adds no lower bound.
				if (txtStartProductID.Text != "")	{
				strSQL += string.Format("  ( 仓储库存_调整子表.物料编号 >= '{0}' ) and   ",txtStartProductID.Text.Trim().Replace("'", "''"));
				}
				// An end code of z skips the upper bound; any other value, after trimming, becomes
				// an inclusive limit.
				if (txtEndProductID.Text != "z")					
				{
				strSQL += string.Format("( 仓储库存_调整子表.物料编号 <= '{0}' ) and ",txtEndProductID.Text.Trim().Replace("'", "''"));
				}
				// Item 2 keeps 购制 P and item 1 keeps M, W or C. Anything else, including no
				// selection, keeps all four codes.
				if (RadioButtonList1.Items[2].Selected)
				{
					strSQL += "(物料档案_基本档案.购制 ='P') and ";
				}
				else if (RadioButtonList1.Items[1].Selected)
				{
					strSQL += "( 物料档案_基本档案.购制 ='M' or 物料档案_基本档案.购制 ='W' or 物料档案_基本档案.购制 ='C') and ";
				}
				else
				{strSQL +="(物料档案_基本档案.购制 ='P'or 物料档案_基本档案.购制 ='M' or 物料档案_基本档案.购制 ='W' or 物料档案_基本档案.购制 ='C') and ";}
                
                strSQL += "( 仓储库存_调整子表.业务编号 <> '6001' ) and ";
                strSQL += " ( 仓储库存_调整子表.业务编号 <> '6002' ) and    ";
                strSQL += "( 仓储库存_调整子表.业务编号 <> '6101' ) and   ";
                strSQL += "( 仓储库存_调整子表.业务编号 <> '6102' ) and ";
                strSQL += "( 仓储库存_调整子表.业务编号 <> '7301' ) and   ";
                strSQL += " ( 仓储库存_调整子表.业务编号 <> '7302' ) and   ";
                strSQL += "( 仓储库存_调整子表.业务编号 <> 'TFO' ) and ";
				strSQL += " ( 仓储库存_调整子表.业务编号 <> 'TFI' ) and ";

				int year, month;
				// A non-numeric year or month reads as no data, which DoPrint_Product reports as
				// nothing to print. The parsed integers, not the raw text, go into the SQL.
				if (!int.TryParse(txtYear.Text.Trim(), out year) || !int.TryParse(txtMonth.Text.Trim(), out month))
				{
					return false;
				}
				strSQL += string.Format("( 仓储库存_期初物料.年 = {0} ) and  ",year);
				strSQL += string.Format("( 仓储库存_期初物料.月 = {0} )  ",month);
				DBZenberia db = new DBZenberia();
				int tempInt = 0;
				try
				{
					// Any query error is swallowed and leaves tempInt at 0, so a failing query
					// also reads as no data.
					tempInt = db.ExecuteSelectCommand(strSQL, "销售订单_产品分析" );
				}
				catch
				{}
				if (tempInt<1)
				{
					return false;
				}
				return true;
		}
		/// <summary>
		/// The data check runs before any database write, and the report is stored and shown only
		/// after storeProc succeeds. On failure the loaded report is dropped and the page stays.
		/// </summary>
		void DoPrint_Product()
		{ 
			if (!HaveProductData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			CrystalDecisions.CrystalReports.Engine.ReportDocument report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

            // The template path starts at the application root, so it resolves under any virtual
            // directory.
            report.Load(Server.MapPath(Request.ApplicationPath + "/inventory/Print/colligateA.rpt"));
            if (!storeProc())
                return;
            report = SetParameters(report);
			// The report reaches the common viewer page through Session, which must be filled
			// before the redirect.
			Session["reportSource"] = report;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
        
		}	
		/// <summary>
		/// Calls pr_WBprintMoneyReport for the chosen cost type, item range and month. Inputs are
		/// cut to the parameter sizes: item codes to 9 characters, year and month to 4. A failure
		/// shows an alert and returns false, so the print stops before the redirect to the report.
		/// </summary>
		bool storeProc()
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			myCommand.CommandText = "pr_WBprintMoneyReport";
			myCommand.CommandType =  CommandType.StoredProcedure;
			myCommand.Parameters.Add("@v_txformat", SqlDbType.Char, 2);
			myCommand.Parameters.Add("@v_year",SqlDbType.Int);
			myCommand.Parameters.Add("@v_month",SqlDbType.SmallInt);
			myCommand.Parameters.Add("@v_startID", SqlDbType.Char, 9);
			myCommand.Parameters.Add("@v_endID", SqlDbType.Char, 9);
            // Item 0 sends 1, item 1 sends 2 and item 2 sends P, a different mapping from the 购制
            // codes in HaveProductData. With no item selected, no value is assigned.
            if (RadioButtonList1.Items[0].Selected)
            {
                 myCommand.Parameters["@v_txformat"].Value = "1";
            }
            else if (RadioButtonList1.Items[1].Selected)
            {
                myCommand.Parameters["@v_txformat"].Value = "2";
            }
            else if (RadioButtonList1.Items[2].Selected)
            {
                myCommand.Parameters["@v_txformat"].Value = "P";
            }
			
            // Kept to the first 9 characters, so ABCDEFGHIJK is sent as ABCDEFGHI; unlike the data
            // check, the text is not trimmed here.
            myCommand.Parameters["@v_startID"].Value = txtStartProductID.Text.Length > 9 ? txtStartProductID.Text.Substring(0, 9) : txtStartProductID.Text;
            myCommand.Parameters["@v_endID"].Value = txtEndProductID.Text.Length > 9 ? txtEndProductID.Text.Substring(0, 9) : txtEndProductID.Text;
			// Year and month go in as strings of at most 4 characters and are converted to Int and
			// SmallInt when the command runs.
			myCommand.Parameters["@v_year"].Value = txtYear.Text.Length > 4 ? txtYear.Text.Substring(0, 4) : txtYear.Text;
			myCommand.Parameters["@v_month"].Value = txtMonth.Text.Length > 4 ? txtMonth.Text.Substring(0, 4) : txtMonth.Text;

			// Opened just for this call and closed on both the failure path and the success path.
			sqlConnection1.Open();			
			try
			{
								
				myCommand.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this,"操作失败！ "+ex.Message.ToString());
				sqlConnection1.Close();
				return false;
			}
			JSUtil.Alert(this,"操作成功！");
			sqlConnection1.Close();
			return true;
		}
		/// <summary>
		/// Fills the report's text and flag parameters from the page and the signed-in user, and
		/// returns the same report object it was given.
		/// </summary>
		private CrystalDecisions.CrystalReports.Engine.ReportDocument  SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
		{
			ParameterValues pramaValue = new ParameterValues();
			ParameterDiscreteValue p1 = new ParameterDiscreteValue();

			// Requires Session["uid"], since a null there throws at ToString. The account name is
			// quote-escaped before it goes into the SQL.
			string ssql="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'", "''")+"')";
			DBZenberia DBTemp=new DBZenberia();
			if(DBTemp.ExecuteSelectCommand(ssql,"基础信息_岗位编号")>0)
			{
				// The first 岗位名称 found is printed as 打印者; a user with no post prints an empty
				// name.
				p1.Value =DBTemp.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				p1.Value ="";
			}			
			
			
			pramaValue.Add(p1);
			// pramaValue is renewed for each field, so 打印者, 打印范围 and 单据年月 each get only
			// their own value.
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(pramaValue);
			ParameterDiscreteValue p2 = new ParameterDiscreteValue();
			// For start A1 and end z this gives [起始 生产订单号： A1][结束 生产订单号： z], using the untrimmed
			// text.
			p2.Value = "[起始 生产订单号： " + txtStartProductID.Text + "][结束 生产订单号： " + txtEndProductID.Text +"]";
			pramaValue = new ParameterValues();
			pramaValue.Add(p2);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(pramaValue);
			
			ParameterDiscreteValue p4 = new ParameterDiscreteValue();
			p4.Value ="[单据年月"+ txtYear.Text +'/'+ txtMonth.Text+"]";
			pramaValue = new ParameterValues();
			pramaValue.Add(p4);
			source.DataDefinition.ParameterFields["单据年月"].ApplyCurrentValues(pramaValue);
            
            // The checkboxes work inverted: a checked box sets 小计 or 总计 to false, an unchecked box
            // sets it to true.
            if (this.CBox1.Checked)
            {
                ParameterDiscreteValue p8 = new ParameterDiscreteValue();
                ParameterValues pramaValue8 = new ParameterValues();
                p8.Value = false;
                pramaValue8.Add(p8);
                source.DataDefinition.ParameterFields["小计"].ApplyCurrentValues(pramaValue8);
            }
            else
            {
                ParameterDiscreteValue p8 = new ParameterDiscreteValue();
                ParameterValues pramaValue8 = new ParameterValues();
                p8.Value = true;
                pramaValue8.Add(p8);
                source.DataDefinition.ParameterFields["小计"].ApplyCurrentValues(pramaValue8);
            }
            if (this.CBox2.Checked)
            {
                ParameterDiscreteValue p9 = new ParameterDiscreteValue();
                ParameterValues pramaValue9 = new ParameterValues();
                p9.Value = false;
                pramaValue9.Add(p9);
                source.DataDefinition.ParameterFields["总计"].ApplyCurrentValues(pramaValue9);
            }
            else
            {
                ParameterDiscreteValue p9 = new ParameterDiscreteValue();
                ParameterValues pramaValue9 = new ParameterValues();
                p9.Value = true;
                pramaValue9.Add(p9);
                source.DataDefinition.ParameterFields["总计"].ApplyCurrentValues(pramaValue9);
            }
            // 标准成本 is true only when item 0 of RadioButtonList1 is selected.
            if (this.RadioButtonList1.Items[0].Selected)
            {
                ParameterDiscreteValue p3 = new ParameterDiscreteValue();
                ParameterValues pramaValue3 = new ParameterValues();
                p3.Value = true;
                pramaValue3.Add(p3);
                source.DataDefinition.ParameterFields["标准成本"].ApplyCurrentValues(pramaValue3);
            }
            else
            {
                ParameterDiscreteValue p3 = new ParameterDiscreteValue();
                ParameterValues pramaValue3 = new ParameterValues();
                p3.Value = false;
                pramaValue3.Add(p3);
                source.DataDefinition.ParameterFields["标准成本"].ApplyCurrentValues(pramaValue3);
            }
            
            return source;
        }
		/// <summary>
		/// Checks only that the end code, year and month are filled in. Whether year and month are
		/// numbers is checked later, in HaveProductData.
		/// </summary>
		private bool InspectData()
		{
			if (txtEndProductID.Text == "")
			{
				JSUtil.Alert(this,"结束产品编号不能为空！");
				JSUtil.Focus(this,"document.all.txtEndProductID");
				return false;
			}
			if (txtYear.Text.ToString().Trim() == "" || txtMonth.Text.ToString().Trim() == "")
			{
				JSUtil.Alert(this,"单据年月不能为空！");
				JSUtil.Focus(this,"document.all.txtYear");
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
			this.Toolbar1.ButtonClick +=new EventHandler(Toolbar1_ButtonClick); 
            this.CBox1.CheckedChanged += new System.EventHandler(this.CBox1_CheckedChanged);
            this.CBox2.CheckedChanged += new System.EventHandler(this.CBox2_CheckedChanged);
            this.Load += new System.EventHandler(this.Page_Load);
            PreRender += new EventHandler(this.colligate_main_PreRender);
		}
		#endregion

		/// <summary>
		/// Buttons are matched on the exact text of sender.ToString(); any other text does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit" )
			{
				JSUtil.CloseParent(this);
			}
			else if (sender.ToString() == "ToolbarButton - btnOk" )
			{
				DealWithPrint();
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp" )
			{
				// Help is looked up in order: a static page under the application's help folder,
				// then a help entry registered for colligate.aspx, otherwise message 1400 from
				// ZenberiaDataBase.
				string virtualPath = "/help/inventory/Print/colligate.htm";
				string docPath = Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Print\\colligate.htm";
				if(System.IO.File.Exists(docPath))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + virtualPath, 250);
				}
				else
				{
					if (DBUtil.IsHelpExists("inventory/Print/colligate.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Print/colligate.aspx", 250);
					}
					else
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
				}
			}
		}
  		

        /// <summary>
        /// Writes HiddenCommon back as a hidden field carrying the value posted with this request,
        /// so the field is present on every render.
        /// </summary>
        private void colligate_main_PreRender(object sender, System.EventArgs e)
        {
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }

        /// <summary>
        /// Both checkbox handlers are empty; the boxes' state is read only when SetParameters runs.
        /// </summary>
        private void CBox1_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        private void CBox2_CheckedChanged(object sender, System.EventArgs e)
        {

        }
		
	}
}
