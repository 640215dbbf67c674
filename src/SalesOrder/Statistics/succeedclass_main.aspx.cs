/*
 * Builds a sales statistics report filtered by a product class range, an optional department range
 * and a start and end year and month, then sends it to a common print page. Printing starts from
 * the toolbar OK button or from a request whose query string has Event=OnEnterPress, and both
 * paths go through DealWithPrint. DealWithPrint validates the text boxes, runs a stored procedure
 * to check that rows exist, loads one of two Crystal report files, fills its parameters from the
 * same boxes, keeps it in Session["reportSource"] and redirects. Double-click lookups hand their
 * result back through session keys plus a clickedid query value, which Text_OnDlbClick copies into
 * the named box on the next load. The department boxes are disabled at Init and enabled only when
 * the print drop-down moves to index 1.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
namespace brametra.SalesOrder.Statistics
{
	public class succeedclass_main : System.Web.UI.Page
	{
		/// <summary>
		/// The connection string is read from the BrametraSqlConnectionString app setting when the
		/// page object is created; each data check method opens and closes this one connection.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtDepartmentID2;
		protected System.Web.UI.WebControls.Label LabelDepartmentID2;
		protected System.Web.UI.WebControls.Label LabelDepartmentID1;
		protected System.Web.UI.WebControls.TextBox txtDepartmentID1;
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;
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
		/// <summary>
		/// Index 0 picks the product class report and index 1 the department report; DealWithPrint
		/// does nothing for any other index.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Lookup values are written into their box before the print check, so a request that
            // carries both a clickedid and Event=OnEnterPress prints with the looked-up value.
            Text_OnDlbClick();

            // Before printing, this emits script that sets the form's action to the bare page URL,
            // so the next submit no longer carries Event=OnEnterPress.
            if(Request.QueryString["Event"]=="OnEnterPress")
            {
                JSUtil.ExecuteBlock(this,"succeedclass_main.action=\"succeedclass_main.aspx\"");
                DealWithPrint();
            }
		}

		/// <summary>
		/// clickedid must be the ID of a TextBox on this page; the cast fails otherwise. If both
		/// session keys are set, ClassID is written second and wins. Each key is set to null after
		/// use, so a later request cannot fill the box again with an old value.
		/// </summary>
		private void Text_OnDlbClick()
		{
            if(Request.QueryString["clickedid"] != null)
            {
                if(Session["strDepartmentID"] != null)
                {
                    ((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["strDepartmentID"].ToString().Trim();
                    Session["strDepartmentID"] = null;
                }

                if(Session["ClassID"] != null)
                {
                    ((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["ClassID"].ToString().Trim();
                    Session["ClassID"] = null;
                }

                // Resets the form action to the bare page URL, so the clickedid query value is not
                // sent again on the next submit.
                JSUtil.ExecuteBlock(this,"succeedclass_main.action=\"succeedclass_main.aspx\"");
            }
		}

		/// <summary>
		/// Both print triggers go through here; when InspectData fails it has already shown its own
		/// alert, so this method just returns.
		/// </summary>
		private void DealWithPrint()
		{
            if (!InspectData())  //检查输入的数据正确性
            {
                return;
            }
            switch(ddlPrint.SelectedIndex)
            {
                case 0:  //按产品类别
                    DoPrint_ProductClass();  //打印产品类别
                    break;
                case 1:  //按部门
                    DoPrint_BranchClass();   //打印部门
                    break;
            }			
		}

		/// <summary>
		/// The stored procedure check comes first, so an empty range gives an alert instead of a
		/// blank report. The loaded report is passed to the common print page through
		/// Session["reportSource"], and Response.Redirect then ends this request.
		/// </summary>
		private void DoPrint_ProductClass()
		{
            if(!HaveProductClassData())  //判断存储过程执行后是否有结果
            {
                JSUtil.Alert(this,"查询条件内无数据可供打印！");
                return ;
             }

            ReportDocument myReportDocument = new ReportDocument();
            // The report file path is built from the application root; succeedclass_CR1.rpt is the
            // product class layout.
            myReportDocument.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/succeedclass_CR1.rpt"));
            myReportDocument = SetParameters(myReportDocument); //安排参数
            Session["reportSource"] = myReportDocument;

            Response.Redirect( UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// Same flow as DoPrint_ProductClass, but it uses the department stored procedure and
		/// succeedclass_CR2.rpt, which SetParameters also gives the department range.
		/// </summary>
		private void DoPrint_BranchClass()
		{
            if(!HaveBranchClassData())  //判断存储过程执行后是否有结果
            {
                JSUtil.Alert(this,"查询条件内无数据可供打印！");
                return ;
            }

            ReportDocument myReportDocument = new ReportDocument();
            myReportDocument.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/succeedclass_CR2.rpt"));
            myReportDocument = SetParameters(myReportDocument); //安排参数
            Session["reportSource"] = myReportDocument;

            Response.Redirect( UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

        /// <summary>
        /// Values are added to a shared ParameterValues list, cleared before each later Add, so
        /// every field receives just its own value.
        /// </summary>
        private ReportDocument SetParameters(ReportDocument source)
        {
            CrystalDecisions.Shared.ParameterValues myValues = new CrystalDecisions.Shared.ParameterValues();
            CrystalDecisions.Shared.ParameterDiscreteValue myDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();

			//打印者**********************************
			String sql="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
			// Finds the post name of the signed-in user through the user and post tables, keyed by
			// Session["uid"]; uid must be in session, and its single quotes are doubled before it
			// is placed in the SQL text.
			DBZenberia _db=new DBZenberia();
			// If no post row is found, the printer parameter gets an empty string.
			if(_db.ExecuteSelectCommand(sql,"基础信息_岗位编号")>0)
			{
				myDiscreteValue.Value = _db.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				myDiscreteValue.Value ="";
			}
            myValues.Add(myDiscreteValue);
            source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(myValues);

			//databy类型******************************
			CrystalDecisions.Shared.ParameterDiscreteValue myDiscreteValue_type = new CrystalDecisions.Shared.ParameterDiscreteValue();
            // Uses the same index-plus-one encoding as the stored procedure check, so the report
            // and the check read the same data type.
            int type=RadioButtonList1.SelectedIndex;
            type++;
            myDiscreteValue_type.Value = type.ToString();
            myValues.Clear();
            myValues.Add(myDiscreteValue_type);
            source.DataDefinition.ParameterFields["@a_type"].ApplyCurrentValues(myValues);

			//打印条件********************************
            myDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
			// This text only describes the filters for display on the report: bracketed label,
			// start and end joined by "--", with year and month written as year/month.
			if(ddlPrint.SelectedIndex==0)
			{
				myDiscreteValue.Value= "[产品类别： "+txtProductClass1.Text+"--"+txtProductClass2.Text+
					"][年/月： "+txtYear1.Text+"/"+txtMonth1.Text+
                    "--" + txtYear2.Text + "/" + txtMonth2.Text + "]";
			}
			else if(ddlPrint.SelectedIndex==1)
			{
				myDiscreteValue.Value= "[部门编号： "+txtDepartmentID1.Text+"--"+txtDepartmentID2.Text+
					"][产品类别： "+txtProductClass1.Text+"--"+txtProductClass2.Text+
					"][年/月： "+txtYear1.Text+"/"+txtMonth1.Text+
                    "-- " + txtYear2.Text + "/" + txtMonth2.Text + "]";
			}
            myValues.Clear();
            myValues.Add(myDiscreteValue);
            source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(myValues);

			//具体参数营销
			CrystalDecisions.Shared.ParameterValues myValues1 = new CrystalDecisions.Shared.ParameterValues();
            CrystalDecisions.Shared.ParameterDiscreteValue myDiscreteValue1 = new CrystalDecisions.Shared.ParameterDiscreteValue();
            CrystalDecisions.Shared.ParameterDiscreteValue myDiscreteValue2 = new CrystalDecisions.Shared.ParameterDiscreteValue();

			// The product class range goes to both reports as typed; an empty start class is
			// passed as an empty string and gets no default.
			myDiscreteValue1.Value= txtProductClass1.Text;
			myDiscreteValue2.Value= txtProductClass2.Text;
			
			myValues.Clear();
			myValues.Add(myDiscreteValue1);
			source.DataDefinition.ParameterFields["@a_startid"].ApplyCurrentValues(myValues) ;
			myValues.Clear();
			myValues.Add(myDiscreteValue2);
			source.DataDefinition.ParameterFields["@a_endid"].ApplyCurrentValues(myValues) ;

			//部门**************************
			if(ddlPrint.SelectedIndex==1)
			{
				CrystalDecisions.Shared.ParameterDiscreteValue myDiscreteValue1_dep = new CrystalDecisions.Shared.ParameterDiscreteValue();
				CrystalDecisions.Shared.ParameterDiscreteValue myDiscreteValue2_dep = new CrystalDecisions.Shared.ParameterDiscreteValue();
				myDiscreteValue1_dep.Value=txtDepartmentID1.Text;
				myDiscreteValue2_dep.Value=txtDepartmentID2.Text;
				myValues.Clear();
				myValues.Add(myDiscreteValue1_dep);
				source.DataDefinition.ParameterFields["@a_startid_dep"].ApplyCurrentValues(myValues) ;
				myValues.Clear();
				myValues.Add(myDiscreteValue2_dep);
				source.DataDefinition.ParameterFields["@a_endid_dep"].ApplyCurrentValues(myValues) ;
			}


			//年限
			CrystalDecisions.Shared.ParameterValues myValues2 = new CrystalDecisions.Shared.ParameterValues();
			CrystalDecisions.Shared.ParameterDiscreteValue myDiscreteValue1_month = new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue myDiscreteValue2_month = new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue myDiscreteValue1_year = new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue myDiscreteValue2_year = new CrystalDecisions.Shared.ParameterDiscreteValue();
			
			// An empty start month or year defaults to 1 or 1900, the same defaults the stored
			// procedure checks send. The end values are parsed without a default because
			// InspectData has already required them and checked them.
			myDiscreteValue1_month.Value=(txtMonth1.Text=="")?1:int.Parse(txtMonth1.Text);
			myDiscreteValue2_month.Value=int.Parse(txtMonth2.Text);
			myDiscreteValue1_year.Value=(txtYear1.Text=="")?1900:int.Parse(txtYear1.Text);
			myDiscreteValue2_year.Value=int.Parse(txtYear2.Text);

			// myValues2 is new, so the first Add needs no Clear; every later field follows the
			// same clear-then-add pattern.
			myValues2.Add(myDiscreteValue1_month);
			source.DataDefinition.ParameterFields["@a_startmonth"].ApplyCurrentValues(myValues2) ;
			myValues2.Clear();
			myValues2.Add(myDiscreteValue2_month);
			source.DataDefinition.ParameterFields["@a_endmonth"].ApplyCurrentValues(myValues2) ;
			myValues2.Clear();
			myValues2.Add(myDiscreteValue1_year);
			source.DataDefinition.ParameterFields["@a_startyear"].ApplyCurrentValues(myValues2) ;
			myValues2.Clear();
			myValues2.Add(myDiscreteValue2_year);
			source.DataDefinition.ParameterFields["@a_endyear"].ApplyCurrentValues(myValues2) ;

            return source;
        }

		/// <summary>
		/// Runs XS_Statistics_successproductclass_dep with the same filter values the report
		/// receives and returns true if at least one row comes back. If ExecuteReader throws, it
		/// alerts with the error message, closes the connection and returns false, so the caller
		/// then also shows its no-data alert.
		/// </summary>
		private bool HaveBranchClassData()  //判断销售报表存储过程执行后是否有结果
		{
			bool bFoundData = false;
			SqlDataReader sqldr;
			SqlCommand myCommand = new SqlCommand("XS_Statistics_successproductclass_dep",sqlConnection1);
			myCommand.CommandType=CommandType.StoredProcedure;

			// @a_type is a single Char built from the radio index plus one, as in SetParameters.
			myCommand.Parameters.Add("@a_type",SqlDbType.Char,1);
			int type=RadioButtonList1.SelectedIndex;
            type++;
			myCommand.Parameters["@a_type"].Value = type.ToString();

			myCommand.Parameters.Add("@a_startid",SqlDbType.NVarChar,16);
			myCommand.Parameters["@a_startid"].Value = txtProductClass1.Text;
			myCommand.Parameters.Add("@a_endid",SqlDbType.NVarChar,16);
			myCommand.Parameters["@a_endid"].Value = txtProductClass2.Text;

			//部门***************
			myCommand.Parameters.Add("@a_startid_dep",SqlDbType.NVarChar,12);
			myCommand.Parameters["@a_startid_dep"].Value = txtDepartmentID1.Text;
			myCommand.Parameters.Add("@a_endid_dep",SqlDbType.NVarChar,12);
			myCommand.Parameters["@a_endid_dep"].Value = txtDepartmentID2.Text;

			myCommand.Parameters.Add("@a_startmonth",SqlDbType.SmallInt);
			// An empty start month becomes 1 and an empty start year (below) becomes 1900, the
			// same values SetParameters gives the report.
			if(txtMonth1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startmonth"].Value = 1;
			}
			else
			{
				myCommand.Parameters["@a_startmonth"].Value = int.Parse(txtMonth1.Text);
			}
			myCommand.Parameters.Add("@a_endmonth",SqlDbType.SmallInt);
			myCommand.Parameters["@a_endmonth"].Value = int.Parse(txtMonth2.Text);

			myCommand.Parameters.Add("@a_startyear",SqlDbType.SmallInt);
			if(txtYear1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startyear"].Value = 1900;
			}
			else
			{
				myCommand.Parameters["@a_startyear"].Value = int.Parse(txtYear1.Text);
			}
			myCommand.Parameters.Add("@a_endyear",SqlDbType.SmallInt);
			myCommand.Parameters["@a_endyear"].Value = int.Parse(txtYear2.Text);

			myCommand.Connection.Open() ;
			try
			{
				sqldr = myCommand.ExecuteReader();
			}
			catch(Exception exp)
			{
				JSUtil.Alert(this,exp.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return bFoundData;
			}

			// A single Read is enough, because only whether a row exists matters.
			if (sqldr.Read())
			{
				bFoundData = true;
			}
			
			sqldr.Close();
			myCommand.Connection.Close() ;

			return bFoundData;
		}

		/// <summary>
		/// Same check as HaveBranchClassData against XS_Statistics_successproductclass, with no
		/// department parameters, for the product class report.
		/// </summary>
		private bool HaveProductClassData()//判断销售报表存储过程执行后是否有结果
		{
			bool bFoundData = false;
			SqlDataReader sqldr;
			SqlCommand myCommand = new SqlCommand("XS_Statistics_successproductclass",sqlConnection1);
			myCommand.CommandType=CommandType.StoredProcedure;

			myCommand.Parameters.Add("@a_type",SqlDbType.Char,1);
			int type=RadioButtonList1.SelectedIndex;
            type++;
			myCommand.Parameters["@a_type"].Value = type.ToString();

			myCommand.Parameters.Add("@a_startid",SqlDbType.NVarChar,16);
			myCommand.Parameters["@a_startid"].Value = txtProductClass1.Text;
			myCommand.Parameters.Add("@a_endid",SqlDbType.NVarChar,16);
			myCommand.Parameters["@a_endid"].Value = txtProductClass2.Text;

			myCommand.Parameters.Add("@a_startmonth",SqlDbType.SmallInt);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startmonth"].Value = 1;
			}
			else
			{
				myCommand.Parameters["@a_startmonth"].Value = int.Parse(txtMonth1.Text);
			}
			myCommand.Parameters.Add("@a_endmonth",SqlDbType.SmallInt);
			myCommand.Parameters["@a_endmonth"].Value = int.Parse(txtMonth2.Text);

			myCommand.Parameters.Add("@a_startyear",SqlDbType.SmallInt);
			if(txtYear1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startyear"].Value = 1900;
			}
			else
			{
				myCommand.Parameters["@a_startyear"].Value = int.Parse(txtYear1.Text);
			}
			myCommand.Parameters.Add("@a_endyear",SqlDbType.SmallInt);
			myCommand.Parameters["@a_endyear"].Value = int.Parse(txtYear2.Text);


			myCommand.Connection.Open() ;
			try
			{
				sqldr = myCommand.ExecuteReader();
			}
			catch(Exception exp)
			{
				JSUtil.Alert(this,exp.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return bFoundData;
			}

			if (sqldr.Read())
			{
				bFoundData = true;
			}
			
			sqldr.Close();
			myCommand.Connection.Close() ;

			return bFoundData;
		}

		/// <summary>
		/// Checks in a fixed order and stops at the first problem, showing an alert and putting
		/// focus on the bad box or selecting its text. End product class, end year and end month
		/// are always required, and end department only in department mode. Start year and month
		/// are optional but checked when present, and start product class and start department are
		/// never checked.
		/// </summary>
		private bool InspectData()
		{
            if(txtProductClass2.Text.ToString().Trim()=="")
            {
                JSUtil.Alert(this,"结束产品类别不能为空！");
                JSUtil.Focus(this,"document.all.txtProductClass2");
                return false;
            }
			if(ddlPrint.SelectedIndex==1)
			{
				if(txtDepartmentID2.Text=="")
				{
					JSUtil.Alert(this,"结束部门编号不能为空！");
					JSUtil.Focus(this,"document.all.txtDepartmentID2");
					return false;
				}
			}
            if(txtYear2.Text.ToString().Trim()=="")
            {
                JSUtil.Alert(this,"结束年份不能为空！");
                JSUtil.Focus(this,"document.all.txtYear2");
                return false;
            }
            // IVUtil decides whether the text is a valid year or month; an empty box has already
            // been rejected above.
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

            // Start values are checked only when non-empty, because empty ones are later replaced
            // by 1900 and 1.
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
		/// Disables the department boxes and their labels; called at Init and when product class
		/// mode is chosen.
		/// </summary>
		private void InEnabledDepartmentID()
		{
			this.txtDepartmentID1.Enabled=false;
			this.txtDepartmentID2.Enabled=false;
			this.LabelDepartmentID1.Enabled=false;
			this.LabelDepartmentID2.Enabled=false;
		}
		private void EnabledDepartmentID()
		{
			this.txtDepartmentID1.Enabled=true;
			this.txtDepartmentID2.Enabled=true;
			this.LabelDepartmentID1.Enabled=true;
			this.LabelDepartmentID2.Enabled=true;
		}
		/// <summary>
		/// InitializeComponent adds the Init handler before base.OnInit raises the Init event,
		/// which is what lets succeedclass_main_Init run.
		/// </summary>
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick) ;
			this.ddlPrint.SelectedIndexChanged += new System.EventHandler(this.ddlPrint_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.succeedclass_main_Init);

		}
		#region 按钮
		/// <summary>
		/// Enables the department inputs only for department mode, so they match the report that
		/// DealWithPrint will pick.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(ddlPrint.SelectedIndex)
			{
				case 0:  //按产品类别
					InEnabledDepartmentID();
					break;
				case 1:  //按部门
					EnabledDepartmentID();
					break;
			}			
		}
		/// <summary>
		/// Toolbar buttons are told apart by comparing sender.ToString() with "ToolbarButton - "
		/// plus the button ID; each check is independent, not an else chain.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
            }
            if (sender.ToString() == "ToolbarButton - btnOK") 
            {
				DealWithPrint();
            }

            if (sender.ToString() == "ToolbarButton - btnHelp") 	
            {
                // Help is looked up in order: a static file under the application's help folder,
                // then a help entry known to DBUtil shown through CommonPage/Help.aspx, and
                // finally message 1400 from ZenberiaDataBase as an alert.
                if( System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) +"\\help\\SalesOrder\\Statistics\\succeedclass.htm") )
                {
                    JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/SalesOrder/Statistics/succeedclass.htm", 250 );
                }
                else
                {
                    if(DBUtil.IsHelpExists("SalesOrder/Statistics/succeedclass.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/succeedclass.aspx", 250 );
                    }
                    else
                    {
                        ZenberiaDataBase myZenberiaDataBase = new ZenberiaDataBase();
                        JSUtil.Alert(this,myZenberiaDataBase.Info(1400));
                    }
                }
            }
		}
		#endregion

        /// <summary>
        /// Adds client-side double-click handlers that call the named script functions, which the
        /// page markup must define. The department boxes start disabled, and only a drop-down
        /// change to index 1 enables them.
        /// </summary>
        private void succeedclass_main_Init(object sender, System.EventArgs e)
        {
            this.txtDepartmentID1.Attributes.Add("OnDblClick","DblClickDepartmentID()");
            this.txtDepartmentID2.Attributes.Add("OnDblClick","DblClickDepartmentID()");
            this.txtProductClass1.Attributes.Add("OnDblClick","DblClickProductClass()");
            this.txtProductClass2.Attributes.Add("OnDblClick","DblClickProductClass()");
			InEnabledDepartmentID();
        }

	}
}
