/*
 * Prints one of four sales statistics reports, grouped by product class, after the user enters a
 * product class range, a year/month range, an optional salesperson, client or area range, and sort
 * choices. A print starts from the OK toolbar button or from a request carrying
 * Event=OnEnterPress. Either way InspectData validates the inputs, then DoPrint_Product picks a
 * report by DropDownList1's index and runs the matching stored procedure to check that rows exist.
 * SetParameters then copies the same inputs into the Crystal report's parameters. The loaded
 * report is left in session and the browser is redirected to the common print page. Values picked
 * in pop-up windows come back through session keys named by the clickedid query value, and
 * Page_Load copies them into the matching text box.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Configuration;

using CrystalDecisions;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Web;  

namespace brametra.SalesOrder.Statistics
{
	/// <summary>
	/// placeclass_main 的摘要说明。
	/// </summary>
	public class placeclass_main : System.Web.UI.Page
	{
        /// <summary>
        /// One connection per page instance, built from the BrametraSqlConnectionString app
        /// setting. It is shared by all four HaveData_ methods, and each one opens it and closes it
        /// again within its own call.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
       
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.WebControls.TextBox txtProduce1;
        protected System.Web.UI.WebControls.TextBox txtProduce2;
        protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected System.Web.UI.WebControls.Label Label11;
        protected System.Web.UI.WebControls.Label Label10;
        protected System.Web.UI.WebControls.DropDownList DropDownList2;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.TextBox txtYear2;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtMonth2;
        protected System.Web.UI.WebControls.TextBox txtMonth1;
        protected System.Web.UI.WebControls.TextBox txtYear1;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.Label LabelMoney;
        protected System.Web.UI.WebControls.TextBox txtMoney;
        protected System.Web.UI.WebControls.Label LabelYewu1;
        protected System.Web.UI.WebControls.Label LabelYewu2;
        protected System.Web.UI.WebControls.TextBox txtYewu2;
        protected System.Web.UI.WebControls.TextBox txtYewu1;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.DropDownList DropDownList1;
        protected System.Web.UI.WebControls.Label Label9;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
    
    

		/// <summary>
		/// Handles every request. It first applies any value sent back from a pick window, and only
		/// then handles an Enter-key print. This way a print started on the same request already
		/// sees the picked value in its text box.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		    // Text_OnDlbClick and Add_TextBox may write the same text box. Add_TextBox runs
		    // second, so its session value wins when both are present.
		    Text_OnDlbClick();	
            Add_TextBox();
            // An Enter-key print arrives as a query string flag, not a toolbar event. Before
            // printing, the form's action is reset to this page without the query string so that
            // later posts do not print again.
            if (Request.QueryString["Event"]=="OnEnterPress")
            {   JSUtil.ExecuteBlock(this,"placeclass_main.action=\"placeclass_main.aspx\"");
			    DealWithPrint();
            }
		}

		/// <summary>
		/// InitializeComponent must run before base.OnInit. Page.OnInit raises the Init event, so
		/// the placeclass_main_Init handler has to be subscribed first or it would not run on this
		/// request.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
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
            this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.placeclass_main_Init);

		}

        
        
        
        /// <summary>
        /// Fills the report's parameters from the form and returns the same ReportDocument. The
        /// parameter names and the blank defaults match what the HaveData_ methods send to their
        /// stored procedures. This keeps the report's own query on the same row set that was just
        /// checked for data.
        /// </summary>
        private CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
        {
            CrystalDecisions.Shared.ParameterValues parameterValues1 = new CrystalDecisions.Shared.ParameterValues();
            CrystalDecisions.Shared.ParameterDiscreteValue parameterDiscreteValue1 = new CrystalDecisions.Shared.ParameterDiscreteValue();
            // Looks up the post name of the logged-in user from Session["uid"]. Single quotes are
            // doubled so the account text stays inside the SQL literal.
            string strInputBuffer = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "')";
            DBZenberia dbZenberia = new DBZenberia();
            // Only the first row's first column is used. When no row comes back, the printer
            // parameter is an empty string.
            if (dbZenberia.ExecuteSelectCommand(strInputBuffer, "基础信息_岗位编号") > 0)
            {
                parameterDiscreteValue1.Value = dbZenberia.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
            }
            else
            {
                parameterDiscreteValue1.Value = "";
            }
            parameterValues1.Add(parameterDiscreteValue1);
            source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(parameterValues1);
            ParameterDiscreteValue parameterDiscreteValueRange = new ParameterDiscreteValue();
            // Uses the raw box text, not the defaults used by the query. For example, product
            // classes A and Z, a blank start year and month, and an end of 12/6 give "[产品类别：
            // A--Z][年/月： /--12/6]", while @beginYear and @beginMonth still receive 1900 and 1.
            parameterDiscreteValueRange.Value = "[产品类别： " + this.txtProduce1.Text + "--" + this.txtProduce2.Text + "][年/月： " + this.txtYear1.Text + "/" + this.txtMonth1.Text + "--" + this.txtYear2.Text + "/" + this.txtMonth2.Text + "]";
            // The one ParameterValues collection is reused. Clearing it before each Add makes
            // every ApplyCurrentValues call receive exactly one discrete value.
            parameterValues1.Clear();
            parameterValues1.Add(parameterDiscreteValueRange);
            source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(parameterValues1);

            parameterValues1 = new ParameterValues();
            ParameterDiscreteValue parameterDiscreteValue2 = new ParameterDiscreteValue();
            parameterDiscreteValue2.Value = txtProduce1.Text;
            parameterValues1.Add(parameterDiscreteValue2);
            source.DataDefinition.ParameterFields["@Produce1"].ApplyCurrentValues(parameterValues1);
            ParameterDiscreteValue parameterDiscreteValue3 = new ParameterDiscreteValue();
            parameterDiscreteValue3.Value = txtProduce2.Text;
            parameterValues1.Clear();
            parameterValues1.Add(parameterDiscreteValue3);
            source.DataDefinition.ParameterFields["@Produce2"].ApplyCurrentValues(parameterValues1);
            // Index 0 sets no range parameters. Indexes 1 and 3 set the @Saler1 and @Saler2 range,
            // and index 2 also sets @Money. This mirrors the parameter sets of
            // HaveData_placeclass_CR11 to CR14, which back report files CR1-1 to CR1-4.
            switch (this.DropDownList1.SelectedIndex)
            {
                case 1:
                    ParameterDiscreteValue parameterDiscreteValue4 = new ParameterDiscreteValue();
                    parameterDiscreteValue4.Value = this.txtYewu1.Text;
                    parameterValues1.Clear();
                    parameterValues1.Add(parameterDiscreteValue4);
                    source.DataDefinition.ParameterFields["@Saler1"].ApplyCurrentValues(parameterValues1);
                    ParameterDiscreteValue parameterDiscreteValue5 = new ParameterDiscreteValue();
                    parameterDiscreteValue5.Value = this.txtYewu2.Text;
                    parameterValues1.Clear();
                    parameterValues1.Add(parameterDiscreteValue5);
                    source.DataDefinition.ParameterFields["@Saler2"].ApplyCurrentValues(parameterValues1);
                    break;
                case 2:
                    ParameterDiscreteValue parameterDiscreteValue6 = new ParameterDiscreteValue();
                    parameterDiscreteValue6.Value = this.txtYewu1.Text;
                    parameterValues1.Clear();
                    parameterValues1.Add(parameterDiscreteValue6);
                    source.DataDefinition.ParameterFields["@Saler1"].ApplyCurrentValues(parameterValues1);
                    ParameterDiscreteValue parameterDiscreteValue7 = new ParameterDiscreteValue();
                    parameterDiscreteValue7.Value = this.txtYewu2.Text;
                    parameterValues1.Clear();
                    parameterValues1.Add(parameterDiscreteValue7);
                    source.DataDefinition.ParameterFields["@Saler2"].ApplyCurrentValues(parameterValues1);
                    ParameterDiscreteValue parameterDiscreteValue8 = new ParameterDiscreteValue();
                    // A blank money box is sent as the literal "ALL". HaveData_placeclass_CR13
                    // does the same, so the check and the report use the same filter.
                    if (this.txtMoney.Text == "")
                    {
                        parameterDiscreteValue8.Value = "ALL";
                    }
                    else
                    {
                        parameterDiscreteValue8.Value = this.txtMoney.Text;
                    }
                    parameterValues1.Clear();
                    parameterValues1.Add(parameterDiscreteValue8);
                    source.DataDefinition.ParameterFields["@Money"].ApplyCurrentValues(parameterValues1);
                    break;
                case 3:
                    ParameterDiscreteValue parameterDiscreteValue9 = new ParameterDiscreteValue();
                    parameterDiscreteValue9.Value = this.txtYewu1.Text;
                    parameterValues1.Clear();
                    parameterValues1.Add(parameterDiscreteValue9);
                    source.DataDefinition.ParameterFields["@Saler1"].ApplyCurrentValues(parameterValues1);
                    ParameterDiscreteValue parameterDiscreteValue10 = new ParameterDiscreteValue();
                    parameterDiscreteValue10.Value = this.txtYewu2.Text;
                    parameterValues1.Clear();
                    parameterValues1.Add(parameterDiscreteValue10);
                    source.DataDefinition.ParameterFields["@Saler2"].ApplyCurrentValues(parameterValues1);
                    break;
            }
            // All four cases build the same text: "依", the selected sort item's text, "+", and the
            // selected radio item's text. An index outside 0 to 3 leaves 依法排序 unset.
            switch (this.DropDownList2.SelectedIndex)
            {
                case 0:
                    ParameterDiscreteValue parameterDiscreteValue11 = new ParameterDiscreteValue();
                    parameterDiscreteValue11.Value = "依" + this.DropDownList2.SelectedItem.Text + "+" + this.RadioButtonList1.SelectedItem.Text;
                    parameterValues1.Clear();
                    parameterValues1.Add(parameterDiscreteValue11);
                    source.DataDefinition.ParameterFields["依法排序"].ApplyCurrentValues(parameterValues1);
                    break;
                case 1:
                    ParameterDiscreteValue parameterDiscreteValue12 = new ParameterDiscreteValue();
                    parameterDiscreteValue12.Value = "依" + this.DropDownList2.SelectedItem.Text + "+" + this.RadioButtonList1.SelectedItem.Text;
                    parameterValues1.Clear();
                    parameterValues1.Add(parameterDiscreteValue12);
                    source.DataDefinition.ParameterFields["依法排序"].ApplyCurrentValues(parameterValues1);
                    break;
                case 2:
                    ParameterDiscreteValue parameterDiscreteValue13 = new ParameterDiscreteValue();
                    parameterDiscreteValue13.Value = "依" + this.DropDownList2.SelectedItem.Text + "+" + this.RadioButtonList1.SelectedItem.Text;
                    parameterValues1.Clear();
                    parameterValues1.Add(parameterDiscreteValue13);
                    source.DataDefinition.ParameterFields["依法排序"].ApplyCurrentValues(parameterValues1);
                    break;
                case 3:
                    ParameterDiscreteValue parameterDiscreteValue14 = new ParameterDiscreteValue();
                    parameterDiscreteValue14.Value = "依" + this.DropDownList2.SelectedItem.Text + "+" + this.RadioButtonList1.SelectedItem.Text;
                    parameterValues1.Clear();
                    parameterValues1.Add(parameterDiscreteValue14);
                    source.DataDefinition.ParameterFields["依法排序"].ApplyCurrentValues(parameterValues1);
                    break;
            }
            ParameterValues parameterValues2 = new ParameterValues();
            ParameterDiscreteValue parameterDiscreteValue15 = new ParameterDiscreteValue();
            // A blank start year becomes 1900 and any other text is parsed to an int. A blank
            // start month becomes 1 in the same way. These are the same defaults the HaveData_
            // methods use.
            parameterDiscreteValue15.Value = this.txtYear1.Text == "" ? (object)1900 : (object)int.Parse(this.txtYear1.Text);
            parameterValues2.Add(parameterDiscreteValue15);
            source.DataDefinition.ParameterFields["@beginYear"].ApplyCurrentValues(parameterValues2);
            ParameterDiscreteValue parameterDiscreteValue16 = new ParameterDiscreteValue();
            // The end year and end month are passed as the box text strings. The begin values, by
            // contrast, are converted to ints.
            parameterDiscreteValue16.Value = (object)this.txtYear2.Text;
            parameterValues2.Clear();
            parameterValues2.Add(parameterDiscreteValue16);
            source.DataDefinition.ParameterFields["@endYear"].ApplyCurrentValues(parameterValues2);
            ParameterDiscreteValue parameterDiscreteValue17 = new ParameterDiscreteValue();
            parameterDiscreteValue17.Value = this.txtMonth1.Text == "" ? (object)1 : (object)int.Parse(this.txtMonth1.Text);
            parameterValues2.Clear();
            parameterValues2.Add(parameterDiscreteValue17);
            source.DataDefinition.ParameterFields["@beginMonth"].ApplyCurrentValues(parameterValues2);
            ParameterDiscreteValue parameterDiscreteValue18 = new ParameterDiscreteValue();
            parameterDiscreteValue18.Value = (object)this.txtMonth2.Text;
            parameterValues2.Clear();
            parameterValues2.Add(parameterDiscreteValue18);
            source.DataDefinition.ParameterFields["@endMonth"].ApplyCurrentValues(parameterValues2);
            ParameterValues parameterValues3 = new ParameterValues();
            ParameterDiscreteValue parameterDiscreteValue19 = new ParameterDiscreteValue();
            // @Type is the radio list's zero-based selected index, the same value the stored
            // procedures receive.
            parameterDiscreteValue19.Value = (object)this.RadioButtonList1.SelectedIndex;
            parameterValues3.Add(parameterDiscreteValue19);
            source.DataDefinition.ParameterFields["@Type"].ApplyCurrentValues(parameterValues3);
            ParameterDiscreteValue parameterDiscreteValue20 = new ParameterDiscreteValue();
            // @Order is one-based. Sort item index 0 is sent as 1, and index 3 as 4, matching the
            // HaveData_ methods.
            parameterDiscreteValue20.Value = (object)(Convert.ToInt32(this.DropDownList2.SelectedIndex) + 1);
            parameterValues3.Clear();
            parameterValues3.Add(parameterDiscreteValue20);
            source.DataDefinition.ParameterFields["@Order"].ApplyCurrentValues(parameterValues3);
            return source;
        }
        /// <summary>
        /// Checks the inputs in a fixed order and stops at the first failure. It shows an alert,
        /// puts the cursor in the offending box, and returns false. The end product class, end year
        /// and end month are required. The start year and start month may be blank. The start
        /// product class is not checked at all.
        /// </summary>
        private bool InspectData()
        {
            if (txtProduce2.Text.ToString().Trim() == "")
            {
                JSUtil.Alert(this, "结束产品类别不能为空！");
                JSUtil.Focus(this, "document.all.txtProduce2");
                return false;
            }

            if (txtYear2.Text.ToString().Trim() == "")
            {
                JSUtil.Alert(this, "结束年份不能为空！");
                JSUtil.Focus(this, "document.all.txtYear2");//焦点置为所选择的框中
                return false;
			}
			// A non-blank end year must still pass IVUtil.InspectYear. The HaveData_ methods call
			// int.Parse on it directly, relying on these checks having run first.
			if (!IVUtil.InspectYear(txtYear2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear2");
				return false;
			}

            if (txtMonth2.Text.ToString().Trim() == "")
            {
                JSUtil.Alert(this, "结束月份不能为空！");
                JSUtil.Focus(this, "document.all.txtMonth2");//焦点置为所选择的框中
                return false;
			}
			if(!IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth2");			
				return false;
			}       
            
			// Blank start values are allowed here because the query code replaces them with 1900
			// and 1. Non-blank ones must pass the same year and month checks as the end values.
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
		/// Returns true when stored procedure XS_produceType yields at least one row for the
		/// current inputs. It is the data check for report option 0, which has no salesperson,
		/// client or area range. The result is read only with a single Read, and the rows are
		/// discarded.
		/// </summary>
		private bool HaveData_placeclass_CR11()
		{     
            bool bHaveData = false;
            SqlDataReader reader;
            SqlCommand objCommand = new SqlCommand("XS_produceType", sqlConnection1);
            objCommand.CommandType = CommandType.StoredProcedure;

            objCommand.Parameters.Add("@Type", SqlDbType.Int);
            // The same index mapping as SetParameters: @Type is the radio index and @Order is the
            // sort index plus one.
            objCommand.Parameters["@Type"].Value = RadioButtonList1.SelectedIndex;

            objCommand.Parameters.Add("@Order", SqlDbType.Int);
            objCommand.Parameters["@Order"].Value = DropDownList2.SelectedIndex + 1;

            objCommand.Parameters.Add("@Produce1", SqlDbType.VarChar,20);
            objCommand.Parameters["@Produce1"].Value = txtProduce1.Text;

            objCommand.Parameters.Add("@Produce2", SqlDbType.VarChar,20);
            objCommand.Parameters["@Produce2"].Value = txtProduce2.Text;

            objCommand.Parameters.Add("@beginMonth", SqlDbType.Int);
            // A blank start month is sent as 1, and a blank start year further down is sent as
            // 1900. The test is an exact match against "", with no trimming.
            if (txtMonth1.Text.ToString().Equals(""))
            {
                objCommand.Parameters["@beginMonth"].Value = 1;
            }
            else
            {
                // Only a blank start month is replaced with a default; a given one has passed
                // IVUtil.InspectMonth in InspectData.
                objCommand.Parameters["@beginMonth"].Value =int.Parse(txtMonth1.Text);
            }
            

            objCommand.Parameters.Add("@endmonth", SqlDbType.Int);
            // The end month and end year are parsed without a blank check. DealWithPrint only
            // reaches this point after InspectData has required both and checked them.
            objCommand.Parameters["@endmonth"].Value = int.Parse(txtMonth2.Text);

            objCommand.Parameters.Add("@beginYear", SqlDbType.Int);
            if (txtYear1.Text.ToString().Equals(""))
            {
             objCommand.Parameters["@beginYear"].Value =1900;
            }
            else
            {
             objCommand.Parameters["@beginYear"].Value=int.Parse(txtYear1.Text);
            }
          

            objCommand.Parameters.Add("@endYear", SqlDbType.Int);
            objCommand.Parameters["@endYear"].Value=int.Parse(txtYear2.Text);

            // Only ExecuteReader is inside the try. Any failure there, such as a missing
            // procedure, shows the exception message in an alert, closes the shared connection,
            // and returns false. The caller then also shows its own no-data alert.
            objCommand.Connection.Open();
            try
            {                    
                reader = objCommand.ExecuteReader();
            }
            catch (Exception e)
            {
                JSUtil.Alert(this, e.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
                sqlConnection1.Close();
                return bHaveData;
            }

		    // One successful Read is enough to report data. The reader is closed before the
		    // connection that it uses.
		    if (reader.Read())
		    {            
               bHaveData= true;            
		    }
		   
			reader.Close();
		    objCommand.Connection.Close();
		   
		    return bHaveData;
		}
        private bool HaveData_placeclass_CR12()
        {
            bool bHaveData = false;
            SqlDataReader reader;
            SqlCommand objCommand = new SqlCommand("XS_produceType_Yewu", sqlConnection1);
            objCommand.CommandType = CommandType.StoredProcedure;

            objCommand.Parameters.Add("@Type", SqlDbType.Int);
            objCommand.Parameters["@Type"].Value = RadioButtonList1.SelectedIndex;

            objCommand.Parameters.Add("@Order", SqlDbType.Int);
            objCommand.Parameters["@Order"].Value = DropDownList2.SelectedIndex + 1;

            objCommand.Parameters.Add("@Produce1", SqlDbType.VarChar, 20);
            objCommand.Parameters["@Produce1"].Value = txtProduce1.Text;

            objCommand.Parameters.Add("@Produce2", SqlDbType.VarChar, 20);
            objCommand.Parameters["@Produce2"].Value = txtProduce2.Text;

            objCommand.Parameters.Add("@Saler1", SqlDbType.VarChar, 20);
            objCommand.Parameters["@Saler1"].Value = txtYewu1.Text;

            objCommand.Parameters.Add("@Saler2", SqlDbType.VarChar, 20);
            objCommand.Parameters["@Saler2"].Value = txtYewu2.Text;

            objCommand.Parameters.Add("@beginMonth", SqlDbType.Int);
            if (txtMonth1.Text.ToString().Equals(""))
            {
                objCommand.Parameters["@beginMonth"].Value = 1;
            }
            else
            {
                objCommand.Parameters["@beginMonth"].Value = int.Parse(txtMonth1.Text);
            }


            objCommand.Parameters.Add("@endmonth", SqlDbType.Int);
            objCommand.Parameters["@endmonth"].Value = int.Parse(txtMonth2.Text);

            objCommand.Parameters.Add("@beginYear", SqlDbType.Int);
            if (txtYear1.Text.ToString().Equals(""))
            {
                objCommand.Parameters["@beginYear"].Value = 1900;
            }
            else
            {
                objCommand.Parameters["@beginYear"].Value = int.Parse(txtYear1.Text);
            }

            objCommand.Parameters.Add("@endYear", SqlDbType.Int);
            objCommand.Parameters["@endYear"].Value = int.Parse(txtYear2.Text);

            objCommand.Connection.Open();
            try
            {
                reader = objCommand.ExecuteReader();
            }
            catch (Exception e)
            {
                JSUtil.Alert(this, e.Message.ToString() + "\n请检查[存储过程]存在后，再重试！");
                sqlConnection1.Close();
                return bHaveData;
            }

            if (reader.Read())
            {
                bHaveData = true;
            }

            reader.Close();
            objCommand.Connection.Close();

            return bHaveData;
        }
        private bool HaveData_placeclass_CR13()
        {
            bool bHaveData = false;
            SqlDataReader reader;
            SqlCommand objCommand = new SqlCommand("XS_produceType_Kehu", sqlConnection1);
            objCommand.CommandType = CommandType.StoredProcedure;

            objCommand.Parameters.Add("@Type", SqlDbType.Int);
            objCommand.Parameters["@Type"].Value = RadioButtonList1.SelectedIndex;

            objCommand.Parameters.Add("@Order", SqlDbType.Int);
            objCommand.Parameters["@Order"].Value = DropDownList2.SelectedIndex + 1;

            objCommand.Parameters.Add("@Produce1", SqlDbType.VarChar, 20);
            objCommand.Parameters["@Produce1"].Value = txtProduce1.Text;

            objCommand.Parameters.Add("@Produce2", SqlDbType.VarChar, 20);
            objCommand.Parameters["@Produce2"].Value = txtProduce2.Text;

            objCommand.Parameters.Add("@Saler1", SqlDbType.VarChar, 20);
            objCommand.Parameters["@Saler1"].Value = txtYewu1.Text;

            objCommand.Parameters.Add("@Saler2", SqlDbType.VarChar, 20);
            objCommand.Parameters["@Saler2"].Value = txtYewu2.Text;

            objCommand.Parameters.Add("@Money", SqlDbType.VarChar, 20);
            // A blank money box is sent as "ALL" rather than as an empty string.
            if (txtMoney.Text.ToString().Equals(""))
            {
                objCommand.Parameters["@Money"].Value = "ALL";
            }
            else
            {
                objCommand.Parameters["@Money"].Value=txtMoney.Text;
            }


            objCommand.Parameters.Add("@beginMonth", SqlDbType.Int);
            if (txtMonth1.Text.ToString().Equals(""))
            {
                objCommand.Parameters["@beginMonth"].Value = 1;
            }
            else
            {
                objCommand.Parameters["@beginMonth"].Value = int.Parse(txtMonth1.Text);
            }


            objCommand.Parameters.Add("@endmonth", SqlDbType.Int);
            objCommand.Parameters["@endmonth"].Value = int.Parse(txtMonth2.Text);

            objCommand.Parameters.Add("@beginYear", SqlDbType.Int);
            if (txtYear1.Text.ToString().Equals(""))
            {
                objCommand.Parameters["@beginYear"].Value = 1900;
            }
            else
            {
                objCommand.Parameters["@beginYear"].Value = int.Parse(txtYear1.Text);
            }
            


            objCommand.Parameters.Add("@endYear", SqlDbType.Int);
            objCommand.Parameters["@endYear"].Value = int.Parse(txtYear2.Text);

            objCommand.Connection.Open();
            try
            {
                reader = objCommand.ExecuteReader();
            }
            catch (Exception e)
            {
                JSUtil.Alert(this, e.Message.ToString() + "\n请检查[存储过程]存在后，再重试！");
                sqlConnection1.Close();
                return bHaveData;
            }

            if (reader.Read())
            {
                bHaveData = true;
            }

            reader.Close();
            objCommand.Connection.Close();

            return bHaveData;
        }
        /// <summary>
        /// The data check for report option 3, using stored procedure XS_produceType_Diqu. It takes
        /// the same parameter set as HaveData_placeclass_CR12: the product, range, sort and date
        /// inputs, with no money filter.
        /// </summary>
        private bool HaveData_placeclass_CR14()
        {
            bool bHaveData = false;
            SqlDataReader reader;
            SqlCommand objCommand = new SqlCommand("XS_produceType_Diqu", sqlConnection1);
            objCommand.CommandType = CommandType.StoredProcedure;

            objCommand.Parameters.Add("@Type", SqlDbType.Int);
            objCommand.Parameters["@Type"].Value = RadioButtonList1.SelectedIndex;

            objCommand.Parameters.Add("@Order", SqlDbType.Int);
            objCommand.Parameters["@Order"].Value = DropDownList2.SelectedIndex + 1;

            objCommand.Parameters.Add("@Produce1", SqlDbType.VarChar, 20);
            objCommand.Parameters["@Produce1"].Value = txtProduce1.Text;

            objCommand.Parameters.Add("@Produce2", SqlDbType.VarChar, 20);
            objCommand.Parameters["@Produce2"].Value = txtProduce2.Text;

            objCommand.Parameters.Add("@Saler1", SqlDbType.VarChar, 20);
            objCommand.Parameters["@Saler1"].Value = txtYewu1.Text;

            objCommand.Parameters.Add("@Saler2", SqlDbType.VarChar, 20);
            objCommand.Parameters["@Saler2"].Value = txtYewu2.Text;


            objCommand.Parameters.Add("@beginMonth", SqlDbType.Int);
            if (txtMonth1.Text.ToString().Equals(""))
            {
                objCommand.Parameters["@beginMonth"].Value = 1;
            }
            else
            {
                objCommand.Parameters["@beginMonth"].Value = int.Parse(txtMonth1.Text);
            }


            objCommand.Parameters.Add("@endmonth", SqlDbType.Int);
            objCommand.Parameters["@endmonth"].Value = int.Parse(txtMonth2.Text);

            objCommand.Parameters.Add("@beginYear", SqlDbType.Int);
            if (txtYear1.Text.ToString().Equals(""))
            {
                objCommand.Parameters["@beginYear"].Value = 1900;
            }
            else
            {
                objCommand.Parameters["@beginYear"].Value = int.Parse(txtYear1.Text);
            }



            objCommand.Parameters.Add("@endYear", SqlDbType.Int);
            objCommand.Parameters["@endYear"].Value = int.Parse(txtYear2.Text);

            objCommand.Connection.Open();
            try
            {
                reader = objCommand.ExecuteReader();
            }
            catch (Exception e)
            {
                JSUtil.Alert(this, e.Message.ToString() + "\n请检查[存储过程]存在后，再重试！");
                sqlConnection1.Close();
                return bHaveData;
            }

            if (reader.Read())
            {
                bHaveData = true;
            }

            reader.Close();
            objCommand.Connection.Close();

            return bHaveData;
        }
        
      
       
       /// <summary>
       /// For the report option selected in DropDownList1, it runs the matching data check and
       /// loads the .rpt file. It then fills the parameters, stores the document in session, and
       /// redirects. When the check finds no rows it alerts and returns early, so nothing is stored
       /// and no redirect happens.
       /// </summary>
       private void DoPrint_Product()
        {
            CrystalDecisions.CrystalReports.Engine.ReportDocument oRpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
            // Each case pairs one HaveData_ method with one report file: index 0 with CR1-1, 1
            // with CR1-2, 2 with CR1-3 and 3 with CR1-4. The data check runs before Load, so no
            // report file is opened when there is nothing to print.
            switch (DropDownList1.SelectedIndex)
            { 
                case 0:
                    if (!HaveData_placeclass_CR11())
                    {
                        JSUtil.Alert(this, "查询条件内无数据可供打印！");
                        return;
                    }
                    // The report path is resolved on disk from the application root, so the file
                    // must sit under SalesOrder/Statistics in the site.
                    oRpt.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclass_CR1-1.rpt"));
                    oRpt = SetParameters(oRpt);
                    break;
                case 1:
                    if (!HaveData_placeclass_CR12())
                    {
                        JSUtil.Alert(this, "查询条件内无数据可供打印！");
                        return;
                    }
                    oRpt.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclass_CR1-2.rpt"));
                    oRpt = SetParameters(oRpt);
                    break;
                case 2:
                    if (!HaveData_placeclass_CR13())
                    {
                        JSUtil.Alert(this, "查询条件内无数据可供打印！");
                        return;
                    }
                    oRpt.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclass_CR1-3.rpt"));
                    oRpt = SetParameters(oRpt);
                    break;
                case 3:
                    if (!HaveData_placeclass_CR14())
                    {
                        JSUtil.Alert(this, "查询条件内无数据可供打印！");
                        return;
                    }
                    oRpt.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclass_CR1-4.rpt"));
                    oRpt = SetParameters(oRpt);
                    break;
            }
            // The loaded and parameterised document is kept in session under reportSource. This
            // leaves it available to later requests in the same session after the redirect to the
            // common Print/Default.htm page.
            Session["reportSource"] = oRpt;
            Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
        } 
    
        /// <summary>
        /// Runs only when the query string names a text box in clickedid. It copies
        /// Session["ClassID"] or Session["Currency"] into that box and then clears the key, so each
        /// picked value is applied only once. The control is found with Page.FindControl and cast
        /// to TextBox, so clickedid must be the ID of a text box on this page.
        /// </summary>
        private void Text_OnDlbClick()
        {
          if (Request.QueryString["clickedid"] != null)
          {                               
              if(Session["ClassID"]!=null)
              {
                  ((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["ClassID"].ToString().Trim();
                  Session["ClassID"] = null;
              }
              // If both keys are set, the Currency value is written second and is the one left in
              // the box.
              if(Session["Currency"]!=null)
              {
                  ((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["Currency"].ToString().Trim();
                  Session["Currency"] = null;
              }
             // Resets the form's action to the bare page so that the clickedid query value does
             // not come back on the next post.
             JSUtil.ExecuteBlock(this, "placeclass_main.action=\"placeclass_main.aspx\"");  
          }
        
        }
        /// <summary>
        /// Like Text_OnDlbClick, but the session key depends on the current report option. Index 1
        /// uses PersonnalID, 2 uses ClientID and 3 uses AreaID. Index 0 reads nothing and does not
        /// reset the form action.
        /// </summary>
        private void Add_TextBox()
        {
            if (Request.QueryString["clickedid"] != null)
            {
                switch (DropDownList1.SelectedIndex)
                { 
                    case 1:
                        if (Session["PersonnalID"] != null)
                        {
                            ((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["PersonnalID"].ToString().Trim();
                            Session["PersonnalID"] = null;
                        }
                        JSUtil.ExecuteBlock(this, "placeclass_main.action=\"placeclass_main.aspx\"");
                        break;
                    case 2:
                        if (Session["ClientID"] != null)
                        {
                            ((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["ClientID"].ToString().Trim();
                            Session["ClientID"] = null;
                        }
                        JSUtil.ExecuteBlock(this, "placeclass_main.action=\"placeclass_main.aspx\"");
                        break;
                    case 3:
                        if (Session["AreaID"] != null)
                        {
                            ((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["AreaID"].ToString().Trim();
                            Session["AreaID"] = null;
                        }
                        JSUtil.ExecuteBlock(this, "placeclass_main.action=\"placeclass_main.aspx\"");  
                        break;
                }
            }
        }

        /// <summary>
        /// The single entry point for both the OK button and the Enter-key print. Validation must
        /// come first because the query and parameter code parse the year and month boxes without
        /// checking them again.
        /// </summary>
        private void DealWithPrint()
        {
            if (!this.InspectData())
            {
                return;
            }
            DoPrint_Product(); 
        }
        /// <summary>
        /// Tells toolbar buttons apart by comparing the sender's ToString text with fixed strings.
        /// A button whose text matches none of them does nothing. Exit closes the parent window,
        /// and OK prints.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() ==  "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);    
			}
            if (sender.ToString() == "ToolbarButton - btnOK")
            {
                DealWithPrint();
            }
            // Help first looks for a static page under help/SalesOrder/Statistics in the site
            // folder. If it is missing, a database help entry for this page is tried. If neither
            // exists, message 1400 from ZenberiaDataBase is shown.
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                //格式："/help/SalesOrder/Statistics/Default.htm"
                //  /help/<模块名称>/<查询统计>/<程序名> 
                if (File.Exists(Server.MapPath(Request.ApplicationPath)  + "\\help\\SalesOrder\\Statistics\\placeclass_main.htm"))
                {		
                    JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/SalesOrder/Statistics/placeclass_main.htm" ,250);
                }
                else
                {
                    if (DBUtil.IsHelpExists("SalesOrder/Statistics/placeclass_main.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/placeclass_main.aspx", 250);
                    }
                    else
                    {
                        JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));  
                    }
                }               
            }
		}

        private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch (DropDownList1.SelectedIndex)
            {
                case 0:
                    InEnabledDepartmentID();
                    LabelMoney.Enabled = false;
                    txtMoney.Enabled = false;
                    break;
                case 1:
                    EnabledDepartmentID();
                    LabelYewu1.Text = "起始 业务员编号";
                    LabelYewu2.Text = "结束 业务员编号";
                    LabelMoney.Enabled = false;
                    txtMoney.Enabled = false;
                    break;
                case 2:
                    LabelYewu1.Enabled = true;
                    LabelYewu2.Enabled = true;
                    txtYewu1.Enabled = true;
                    txtYewu2.Enabled = true;
                    LabelYewu1.Text = "起始 客户编号";
                    LabelYewu2.Text = "结束 客户编号";
                    LabelMoney.Enabled = true;
                    txtMoney.Enabled = true;
                    break;
                case 3:
                    LabelYewu1.Enabled = true;
                    LabelYewu2.Enabled = true;
                    txtYewu1.Enabled = true;
                    txtYewu2.Enabled = true;
                    LabelYewu1.Text = "起始 地区编号";
                    LabelYewu2.Text = "结束 地区编号";
                    LabelMoney.Enabled = false;
                    txtMoney.Enabled = false;
                    break;
            }   
        }

        /// <summary>
        /// Disables the range labels and boxes and the money label and box. It is used for report
        /// option 0 and on every Init.
        /// </summary>
        private void InEnabledDepartmentID()
        {
            LabelYewu1.Enabled = false;
            LabelYewu2.Enabled = false;
            txtYewu1.Enabled = false;
            txtYewu2.Enabled = false;
            LabelMoney.Enabled = false;
            txtMoney.Enabled = false;
        }

        /// <summary>
        /// Enables only the range labels and boxes. It does not touch the money box, so each caller
        /// sets the money box itself.
        /// </summary>
        private void EnabledDepartmentID()
        {
            LabelYewu1.Enabled = true;
            LabelYewu2.Enabled = true;
            txtYewu1.Enabled=true;
            txtYewu2.Enabled=true;
        }

        /// <summary>
        /// Runs on every request's Init. It starts with the range and money inputs disabled, which
        /// is the state for option 0. It also attaches a client-side ondblclick that calls
        /// DblClickCurrency, a script function not defined in this class.
        /// </summary>
        private void placeclass_main_Init(object sender, System.EventArgs e)
        {
            InEnabledDepartmentID();
            txtMoney.Attributes.Add("OnDblClick", "DblClickCurrency()");
        }

        
	}
}
