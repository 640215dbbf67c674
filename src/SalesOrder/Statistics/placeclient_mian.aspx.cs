/*
 * Builds a ranked client sales statistic from the form's filters and prints it as a Crystal
 * report. A post from the toolbar OK button, or a load with Event=OnEnterPress, runs
 * DealWithPrint. InspectData checks the form first. A Have* method then runs the matching stored
 * procedure to see whether any row falls in range. A DoPrint_* method picks a .rpt file by
 * ddlPlace and rbtnType, SetParameters fills its fields from the same form values, and the
 * document is stored in session before a redirect to the shared print page. The ddlPrint index (0
 * client, 1 client plus product ID, 2 client plus product class) must mean the same thing in every
 * method that switches on it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.Sql;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Statistics
{
    /// <summary>
    /// Apart from control view state and the session keys read in Text_OnDlbClick and written in
    /// the DoPrint_* methods, the page keeps no state between requests, and every handler rereads
    /// the form controls.
    /// </summary>
    public class placeclient_mian : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.TextBox txtClientID2;
        protected System.Web.UI.WebControls.Label Label13;
        protected System.Web.UI.WebControls.Label Label12;
        protected System.Web.UI.WebControls.TextBox txtClientID1;
        protected System.Web.UI.WebControls.Label Label8;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label LabProductID1;
        protected System.Web.UI.WebControls.Label LabProductID2;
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
        /// <summary>
        /// The selected index picks the report family and which extra range is checked, sent and
        /// printed: 0 uses client IDs only, 1 adds product IDs and 2 adds product classes.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlPrint;
        protected System.Web.UI.WebControls.Label LabProductClass1;
        protected System.Web.UI.WebControls.Label LabProductClass2;
        protected System.Web.UI.WebControls.TextBox txtProductClass1;
        protected System.Web.UI.WebControls.TextBox txtProductClass2;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.DropDownList ddlPlace;
        protected System.Web.UI.WebControls.RadioButtonList rbtnType;
        /// <summary>
        /// The text is trimmed before it is sent, so blank input reaches the procedure as an empty
        /// string and appears as ALL in the printed range text.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtCurrency;

        /// <summary>
        /// All three Have* methods share this one connection. Each opens it and closes it again
        /// before returning, so their calls must not overlap within a request.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        /// <summary>
        /// Runs on every request, including toolbar postbacks, so the lookup values are copied back
        /// into the form before any print handler reads the text boxes.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            Text_OnDlbClick();

            // Pressing Enter reloads the page with this query value, which prints straight away
            // without going through the toolbar.
            if (Request.QueryString["Event"] == "OnEnterPress")
            {
                // The script string points the form's action at the page URL with no query string,
                // so later posts do not carry Event again and do not print twice.
                JSUtil.ExecuteBlock (this, "placeclient_mian.action=\"placeclient_mian.aspx\"");
                DealWithPrint ();
            }
        }

        /// <summary>
        /// Fills the text box whose ID arrives as clickedid with a value a lookup page left in
        /// session. Each key is cleared after use so a stale value is not applied again on a later
        /// load.
        /// </summary>
        private void Text_OnDlbClick()
        {
            TextBox theText;

            if (Request.QueryString["clickedid"] != null)
            {
                if (Session["ClientID"] != null)
                {
                    // If more than one key is set, each later block overwrites the same box, so
                    // the last non-null key wins in the order ClientID, Currency, BomID, ClassID.
                    theText = (TextBox) this.Page.FindControl(Request.QueryString["clickedid"].ToString());
                    theText.Text = Session["ClientID"].ToString().Trim();

                    Session["ClientID"] = null;
                }
                if (Session["Currency"] != null)
                {
                    theText = (TextBox) this.Page.FindControl(Request.QueryString["clickedid"].ToString());
                    theText.Text = Session["Currency"].ToString().Trim();

                    Session["Currency"] = null;
                }
                if (Session["BomID"] != null)
                {
                    theText = (TextBox) this.Page.FindControl(Request.QueryString["clickedid"].ToString());
                    theText.Text = Session["BomID"].ToString().Trim();

                    Session["BomID"] = null;
                }
                if (Session["ClassID"] != null)
                {
                    theText = (TextBox) this.Page.FindControl(Request.QueryString["clickedid"].ToString());
                    theText.Text = Session["ClassID"].ToString().Trim();

                    Session["ClassID"] = null;
                }

                // The query string is cleared from the form action here as well, so the next post
                // does not refill the box.
                JSUtil.ExecuteBlock (this, "placeclient_mian.action=\"placeclient_mian.aspx\"");
            }
        }

        /// <summary>
        /// Validation comes first because the Have* methods and SetParameters call int.Parse on the
        /// end year and month, which InspectData rejects when they are empty.
        /// </summary>
        private void DealWithPrint()
        {
            if (InspectData () == false)
            {
                return;
            }

            // Any index other than 0, 1 or 2 matches no case and does nothing.
            switch (ddlPrint.SelectedIndex)
            {
                case 0:
                    DoPrint_Client ();
                    break;
                case 1:
                    DoPrint_ClientProductID ();
                    break;
                case 2:
                    DoPrint_ClientProductClass ();
                    break;
            }
        }

        /// <summary>
        /// Prints the client-only family, CR1 to CR3, once HaveClientData finds at least one row.
        /// When no rows are found, it shows the alert and loads no report.
        /// </summary>
        private void DoPrint_Client ()
        {
            if (HaveClientData () == false)
            {
                JSUtil.Alert (this, "查询条件内无数据可供打印！");
                return;
            }

            ReportDocument Doc = new ReportDocument ();

            // For example, ddlPlace index 3 with rbtnType index 1 falls through to the last branch
            // and loads placeclient_CR3_A.rpt.
            if (ddlPlace.SelectedIndex == 0 || ddlPlace.SelectedIndex == 1)
            {
                Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR1.rpt"));
            }
            else if (ddlPlace.SelectedIndex == 2)
            {
                if (rbtnType.SelectedIndex == 0)
                {
                    Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR2.rpt"));
                }
                else
                {
                    Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR2_A.rpt"));
                }
            }
            else
            {
                if (rbtnType.SelectedIndex == 0)
                {
                    Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR3.rpt"));
                }
                else
                {
                    Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR3_A.rpt"));
                }
            }

            // Parameters must be set after Load, because the parameter fields come from the loaded
            // file's data definition.
            Doc = SetParameters (Doc);

            // The loaded document is handed to the print page through this session key.
            Session["reportSource"] = Doc;
            // Response.Redirect ends the current response, so nothing after it runs on this
            // request.
            Response.Redirect (UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
        }

        /// <summary>
        /// Same flow as DoPrint_Client, but it checks rows with HaveClientProductID and loads the
        /// CR4 to CR6 files, whose reports also receive the product ID range.
        /// </summary>
        private void DoPrint_ClientProductID ()
        {
            if (HaveClientProductID () == false)
            {
                JSUtil.Alert (this, "查询条件内无数据可供打印！");
                return;
            }

            ReportDocument Doc = new ReportDocument ();

            if (ddlPlace.SelectedIndex == 0 || ddlPlace.SelectedIndex == 1)
            {
                Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR4.rpt"));
            }
            else if (ddlPlace.SelectedIndex == 2)
            {
                if (rbtnType.SelectedIndex == 0)
                {
                    Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR5.rpt"));
                }
                else
                {
                    Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR5_A.rpt"));
                }
            }
            else
            {
                if (rbtnType.SelectedIndex == 0)
                {
                    Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR6.rpt"));
                }
                else
                {
                    Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR6_A.rpt"));
                }
            }

            Doc = SetParameters (Doc);

            Session["reportSource"] = Doc;
            Response.Redirect (UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
        }

        /// <summary>
        /// Same flow again for product classes, using HaveClientProductClass and the CR7 to CR9
        /// files.
        /// </summary>
        private void DoPrint_ClientProductClass ()
        {
            if (HaveClientProductClass () == false)
            {
                JSUtil.Alert (this, "查询条件内无数据可供打印！");
                return;
            }

            ReportDocument Doc = new ReportDocument ();

            if (ddlPlace.SelectedIndex == 0 || ddlPlace.SelectedIndex == 1)
            {
                Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR7.rpt"));
            }
            else if (ddlPlace.SelectedIndex == 2)
            {
                if (rbtnType.SelectedIndex == 0)
                {
                    Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR8.rpt"));
                }
                else
                {
                    Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR8_A.rpt"));
                }
            }
            else
            {
                if (rbtnType.SelectedIndex == 0)
                {
                    Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR9.rpt"));
                }
                else
                {
                    Doc.Load (Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placeclient_CR9_A.rpt"));
                }
            }

            Doc = SetParameters (Doc);

            Session["reportSource"] = Doc;
            Response.Redirect (UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
        }

        /// <summary>
        /// Returns true when the client procedure yields at least one row for the form's filters,
        /// and false on no rows or on a failed execute. The values it sends match those
        /// SetParameters gives the report.
        /// </summary>
        private Boolean HaveClientData ()
        {
            Boolean Result = false;

            System.Data.SqlClient.SqlDataReader myReader1;

            SqlCommand myCmd1 = new SqlCommand ("XS_Statistics_qtymon_placeclient", sqlConnection1);
            myCmd1.CommandType = CommandType.StoredProcedure;

            myCmd1.Parameters.Add ("@place_manner", SqlDbType.Char, 1);
            // Zero-based indexes become one-based codes, so index 0 is sent as "1".
            int vPlaceIndex = ddlPlace.SelectedIndex + 1;
            myCmd1.Parameters["@place_manner"].Value = vPlaceIndex.ToString();
            myCmd1.Parameters.Add ("@choose_type", SqlDbType.Char, 1);
            int vChooseIndex = rbtnType.SelectedIndex + 1;
            myCmd1.Parameters["@choose_type"].Value = vChooseIndex.ToString();
            myCmd1.Parameters.Add ("@a_currency", SqlDbType.VarChar, 10);
            myCmd1.Parameters["@a_currency"].Value = txtCurrency.Text.Trim();
            myCmd1.Parameters.Add ("@a_startid", SqlDbType.VarChar, 12);
            // Client IDs are passed untrimmed, and an empty start ID is sent as an empty string.
            myCmd1.Parameters["@a_startid"].Value = txtClientID1.Text;
            myCmd1.Parameters.Add ("@a_endid", SqlDbType.VarChar, 12);
            myCmd1.Parameters["@a_endid"].Value = txtClientID2.Text;
            myCmd1.Parameters.Add ("@a_startmonth", SqlDbType.Int);
            // A blank start month becomes 1, and a blank start year below becomes 1900. So a blank
            // start with an end of 2005/6 asks for 1900/1 through 2005/6.
            if (txtMonth1.Text.ToString().Equals(""))
                myCmd1.Parameters["@a_startmonth"].Value = 1;
            else 
                myCmd1.Parameters["@a_startmonth"].Value = int.Parse(txtMonth1.Text);

            myCmd1.Parameters.Add ("@a_endmonth", SqlDbType.Int);
            // InspectData has already rejected an empty end month and end year, so these parses
            // receive non-empty text.
            myCmd1.Parameters["@a_endmonth"].Value = int.Parse(txtMonth2.Text);
            myCmd1.Parameters.Add ("@a_startyear", SqlDbType.Int);
            if (txtYear1.Text.ToString().Equals(""))
                myCmd1.Parameters["@a_startyear"].Value = 1900;
            else 
                myCmd1.Parameters["@a_startyear"].Value = int.Parse(txtYear1.Text);

            myCmd1.Parameters.Add ("@a_endyear", SqlDbType.Int);
            myCmd1.Parameters["@a_endyear"].Value = int.Parse(txtYear2.Text);

            // The connection is opened outside the try, so a failure to open is not caught here.
            myCmd1.Connection.Open ();
            try
            {
                myReader1 = myCmd1.ExecuteReader ();
            }
            catch (System.Exception e)
            {
                // The alert appends the exception message to a prompt about the stored procedure,
                // and the method returns false so no report is loaded.
                JSUtil.Alert (this, e.Message.ToString() + "\n" + "请检查[存储过程]存在后，再重试！");
                sqlConnection1.Close ();
                return Result;
            }

            // Only the first row is read, since the question is just whether any row exists.
            if (myReader1.Read ())
            {
                Result = true;
            }

            myReader1.Close ();
            myCmd1.Connection.Close ();

            return Result;
        }

        /// <summary>
        /// Same check as HaveClientData against the product procedure, which also takes the product
        /// ID range.
        /// </summary>
        private Boolean HaveClientProductID ()
        {
            Boolean Result = false;

            System.Data.SqlClient.SqlDataReader myReader1;

            SqlCommand myCmd1 = new SqlCommand ("XS_Statistics_qtymon_placeclient_product", sqlConnection1);
            myCmd1.CommandType = CommandType.StoredProcedure;

            myCmd1.Parameters.Add ("@place_manner", SqlDbType.Char, 1);
            int vPlaceIndex = ddlPlace.SelectedIndex + 1;
            myCmd1.Parameters["@place_manner"].Value = vPlaceIndex.ToString();
            myCmd1.Parameters.Add ("@choose_type", SqlDbType.Char, 1);
            int vChooseIndex = rbtnType.SelectedIndex + 1;
            myCmd1.Parameters["@choose_type"].Value = vChooseIndex.ToString();
            myCmd1.Parameters.Add ("@a_currency", SqlDbType.VarChar, 10);
            myCmd1.Parameters["@a_currency"].Value = txtCurrency.Text.Trim();
            myCmd1.Parameters.Add ("@a_startid", SqlDbType.VarChar, 12);
            myCmd1.Parameters["@a_startid"].Value = txtClientID1.Text;
            myCmd1.Parameters.Add ("@a_endid", SqlDbType.VarChar, 12);
            myCmd1.Parameters["@a_endid"].Value = txtClientID2.Text;
            // Product IDs are capped at 12 characters like client IDs and are passed untrimmed.
            myCmd1.Parameters.Add ("@a_startid_product", SqlDbType.VarChar, 12);
            myCmd1.Parameters["@a_startid_product"].Value = txtProductID1.Text;
            myCmd1.Parameters.Add ("@a_endid_product", SqlDbType.VarChar, 12);
            myCmd1.Parameters["@a_endid_product"].Value = txtProductID2.Text;
            myCmd1.Parameters.Add ("@a_startmonth", SqlDbType.Int);
            if (txtMonth1.Text.ToString().Equals(""))
                myCmd1.Parameters["@a_startmonth"].Value = 1;
            else 
                myCmd1.Parameters["@a_startmonth"].Value = int.Parse(txtMonth1.Text);

            myCmd1.Parameters.Add ("@a_endmonth", SqlDbType.Int);
            myCmd1.Parameters["@a_endmonth"].Value = int.Parse(txtMonth2.Text);
            myCmd1.Parameters.Add ("@a_startyear", SqlDbType.Int);
            if (txtYear1.Text.ToString().Equals(""))
                myCmd1.Parameters["@a_startyear"].Value = 1900;
            else 
                myCmd1.Parameters["@a_startyear"].Value = int.Parse(txtYear1.Text);

            myCmd1.Parameters.Add ("@a_endyear", SqlDbType.Int);
            myCmd1.Parameters["@a_endyear"].Value = int.Parse(txtYear2.Text);

            myCmd1.Connection.Open ();
            try
            {
                myReader1 = myCmd1.ExecuteReader ();
            }
            catch (System.Exception e)
            {
                JSUtil.Alert (this, e.Message.ToString() + "\n" + "请检查[存储过程]存在后，再重试！");
                sqlConnection1.Close ();
                return Result;
            }

            if (myReader1.Read ())
            {
                Result = true;
            }

            myReader1.Close ();
            myCmd1.Connection.Close ();

            return Result;
        }

        /// <summary>
        /// Same check against the product class procedure, which also takes the class range.
        /// </summary>
        private Boolean HaveClientProductClass ()
        {
            Boolean Result = false;

            System.Data.SqlClient.SqlDataReader myReader1;

            SqlCommand myCmd1 = new SqlCommand ("XS_Statistics_qtymon_placeclient_productclass", sqlConnection1);
            myCmd1.CommandType = CommandType.StoredProcedure;

            myCmd1.Parameters.Add ("@place_manner", SqlDbType.Char, 1);
            int vPlaceIndex = ddlPlace.SelectedIndex + 1;
            myCmd1.Parameters["@place_manner"].Value = vPlaceIndex.ToString();
            myCmd1.Parameters.Add ("@choose_type", SqlDbType.Char, 1);
            int vChooseIndex = rbtnType.SelectedIndex + 1;
            myCmd1.Parameters["@choose_type"].Value = vChooseIndex.ToString();
            myCmd1.Parameters.Add ("@a_currency", SqlDbType.VarChar, 10);
            myCmd1.Parameters["@a_currency"].Value = txtCurrency.Text.Trim();
            myCmd1.Parameters.Add ("@a_startid", SqlDbType.VarChar, 12);
            myCmd1.Parameters["@a_startid"].Value = txtClientID1.Text;
            myCmd1.Parameters.Add ("@a_endid", SqlDbType.VarChar, 12);
            myCmd1.Parameters["@a_endid"].Value = txtClientID2.Text;
            // Class codes are sized at 16 characters, longer than the 12 used for client and
            // product IDs.
            myCmd1.Parameters.Add ("@a_startid_productclass", SqlDbType.VarChar, 16);
            myCmd1.Parameters["@a_startid_productclass"].Value = txtProductClass1.Text;
            myCmd1.Parameters.Add ("@a_endid_productclass", SqlDbType.VarChar, 16);
            myCmd1.Parameters["@a_endid_productclass"].Value = txtProductClass2.Text;
            myCmd1.Parameters.Add ("@a_startmonth", SqlDbType.Int);
            if (txtMonth1.Text.ToString().Equals(""))
                myCmd1.Parameters["@a_startmonth"].Value = 1;
            else 
                myCmd1.Parameters["@a_startmonth"].Value = int.Parse(txtMonth1.Text);

            myCmd1.Parameters.Add ("@a_endmonth", SqlDbType.Int);
            myCmd1.Parameters["@a_endmonth"].Value = int.Parse(txtMonth2.Text);
            myCmd1.Parameters.Add ("@a_startyear", SqlDbType.Int);
            if (txtYear1.Text.ToString().Equals(""))
                myCmd1.Parameters["@a_startyear"].Value = 1900;
            else 
                myCmd1.Parameters["@a_startyear"].Value = int.Parse(txtYear1.Text);

            myCmd1.Parameters.Add ("@a_endyear", SqlDbType.Int);
            myCmd1.Parameters["@a_endyear"].Value = int.Parse(txtYear2.Text);

            myCmd1.Connection.Open ();
            try
            {
                myReader1 = myCmd1.ExecuteReader ();
            }
            catch (System.Exception e)
            {
                JSUtil.Alert (this, e.Message.ToString() + "\n" + "请检查[存储过程]存在后，再重试！");
                sqlConnection1.Close ();
                return Result;
            }

            if (myReader1.Read ())
            {
                Result = true;
            }

            myReader1.Close ();
            myCmd1.Connection.Close ();

            return Result;
        }

        /// <summary>
        /// Fills the report's parameter fields in a fixed order and returns the same document.
        /// Fields whose names start with @ receive the same values as the stored procedure
        /// parameters in the Have* methods, so report and check see the same range. The loaded
        /// report must define every field named here for the current ddlPrint choice.
        /// </summary>
        private ReportDocument SetParameters (ReportDocument source)
        {
            ParameterValues myParams = new ParameterValues ();
            ParameterDiscreteValue myDiscreteVal = new ParameterDiscreteValue ();

            // Looks up the post name for the user account held in Session["uid"]. Single quotes in
            // the account are doubled before it is placed inside the quoted literal.
            string select = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "')";
            DBZenberia dbehexie = new DBZenberia ();
            // When the lookup returns no row, the field gets an empty string instead.
            if (dbehexie.ExecuteSelectCommand (select, "基础信息_岗位编号") > 0)
            {
                myDiscreteVal.Value = (dbehexie.theDataSet.Tables["基础信息_岗位编号"].Rows)[0][0].ToString();
            }
            else
            {
                myDiscreteVal.Value = "";
            }

            myParams.Add (myDiscreteVal);
            // The first value goes to the 打印者 field.
            source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues (myParams);

            ParameterDiscreteValue myDiscreteVal2 = new ParameterDiscreteValue ();
            // The header text joins the visible texts of both choices with a plus sign, for
            // example the place item text, then "+", then the type item text.
            myDiscreteVal2.Value = ddlPlace.SelectedItem.Text + "+" + rbtnType.SelectedItem.Text;
            myParams.Add (myDiscreteVal2);
            source.DataDefinition.ParameterFields["排名方式+种类选择"].ApplyCurrentValues (myParams);

            ParameterDiscreteValue myDiscreteVal112 = new ParameterDiscreteValue ();
            // These repeat the one-based codes that the Have* methods send, so the report's own
            // data query uses the same filters as the row check.
            int vPlaceIndex = ddlPlace.SelectedIndex + 1;
            myDiscreteVal112.Value = vPlaceIndex.ToString();
            myParams.Add (myDiscreteVal112);
            source.DataDefinition.ParameterFields["@place_manner"].ApplyCurrentValues (myParams);

            ParameterDiscreteValue myDiscreteVal12 = new ParameterDiscreteValue ();
            int vChooseIndex = rbtnType.SelectedIndex + 1;
            myDiscreteVal12.Value = vChooseIndex.ToString();
            myParams.Add (myDiscreteVal12);
            source.DataDefinition.ParameterFields["@choose_type"].ApplyCurrentValues (myParams);

            ParameterDiscreteValue myDiscreteVal17 = new ParameterDiscreteValue ();
            myDiscreteVal17.Value = txtCurrency.Text.Trim();
            myParams.Add (myDiscreteVal17);
            source.DataDefinition.ParameterFields["@a_currency"].ApplyCurrentValues (myParams);

            // A fresh value object is made here because the earlier one has already been added to
            // the collection.
            myDiscreteVal = new ParameterDiscreteValue ();

            switch (ddlPrint.SelectedIndex)
            {
                case 0:
                {
                    // The printed range shows the raw text typed in, so a blank start year or
                    // month appears empty here even though 1900 and 1 are sent as values below.
                    myDiscreteVal.Value = "[客户编号： " + txtClientID1.Text + "--" + txtClientID2.Text + "][年/月： " + txtYear1.Text + "/" + txtMonth1.Text + "--" + txtYear2.Text + "/" + txtMonth2.Text + "][币别： " + (txtCurrency.Text == "" ? "ALL" : txtCurrency.Text) + "]";
                    break;
                }
                case 1:
                {
                    myDiscreteVal.Value = "[产品编号： " + txtProductID1.Text + "--" + txtProductID2.Text + "][客户编号： " + txtClientID1.Text + "--" + txtClientID2.Text + "][年/月： " + txtYear1.Text + "/" + txtMonth1.Text + "--" + txtYear2.Text + "/" + txtMonth2.Text + "][币别： " + (txtCurrency.Text == "" ? "ALL" : txtCurrency.Text) + "]";
                    break;
                }
                case 2:
                {
                    myDiscreteVal.Value = "[产品类别： " + txtProductClass1.Text + "--" + txtProductClass2.Text + "][客户编号： " + txtClientID1.Text + "--" + txtClientID2.Text + "][年/月： " + txtYear1.Text + "/" + txtMonth1.Text + "--" + txtYear2.Text + "/" + txtMonth2.Text + "][币别： " + (txtCurrency.Text == "" ? "ALL" : txtCurrency.Text) + "]";
                    break;
                }
            }

            myParams.Add (myDiscreteVal);
            // The range text goes to the 打印范围 field.
            source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues (myParams);

            ParameterDiscreteValue vStart = new ParameterDiscreteValue ();
            ParameterDiscreteValue vEnd = new ParameterDiscreteValue ();
            vStart.Value = txtClientID1.Text;
            vEnd.Value = txtClientID2.Text;

            myParams.Add (vStart);
            source.DataDefinition.ParameterFields["@a_startid"].ApplyCurrentValues (myParams);
            
            myParams.Add (vEnd);
            source.DataDefinition.ParameterFields["@a_endid"].ApplyCurrentValues (myParams);

            // Product fields are set only for their own family, so reports loaded for the
            // client-only choice are never asked for them.
            if (ddlPrint.SelectedIndex == 1)
            {
                ParameterDiscreteValue vStartProduct = new ParameterDiscreteValue ();
                ParameterDiscreteValue vEndProduct = new ParameterDiscreteValue ();
                vStartProduct.Value = txtProductID1.Text;
                vEndProduct.Value = txtProductID2.Text;

                myParams.Add (vStartProduct);
                source.DataDefinition.ParameterFields["@a_startid_product"].ApplyCurrentValues (myParams);
            
                myParams.Add (vEndProduct);
                source.DataDefinition.ParameterFields["@a_endid_product"].ApplyCurrentValues (myParams);
            }

            if (ddlPrint.SelectedIndex == 2)
            {
                ParameterDiscreteValue vStartProdClass = new ParameterDiscreteValue ();
                ParameterDiscreteValue vEndProdClass = new ParameterDiscreteValue ();
                vStartProdClass.Value = txtProductClass1.Text;
                vEndProdClass.Value = txtProductClass2.Text;

                myParams.Add (vStartProdClass);
                source.DataDefinition.ParameterFields["@a_startid_productclass"].ApplyCurrentValues (myParams);
            
                myParams.Add (vEndProdClass);
                source.DataDefinition.ParameterFields["@a_endid_productclass"].ApplyCurrentValues (myParams);
            }

            // Month and year values go through a separate collection and are sent as integers,
            // matching the Int parameters of the stored procedures.
            ParameterValues myParams2 = new ParameterValues ();
            ParameterDiscreteValue myDiscreteVal21 = new ParameterDiscreteValue ();
            ParameterDiscreteValue myDiscreteVal2_1 = new ParameterDiscreteValue ();
            ParameterDiscreteValue myDiscreteVal21_1 = new ParameterDiscreteValue ();
            ParameterDiscreteValue myDiscreteVal2_1_1 = new ParameterDiscreteValue ();
            // These apply the same defaults as the Have* methods: 1 for a blank start month and
            // 1900 for a blank start year.
            myDiscreteVal21.Value = txtMonth1.Text == "" ? 1 : int.Parse(txtMonth1.Text);
            myDiscreteVal2_1.Value = int.Parse(txtMonth2.Text);
            myDiscreteVal21_1.Value = txtYear1.Text == "" ? 1900 : int.Parse(txtYear1.Text);
            myDiscreteVal2_1_1.Value = int.Parse(txtYear2.Text);

            myParams2.Add (myDiscreteVal21);
            source.DataDefinition.ParameterFields["@a_startmonth"].ApplyCurrentValues (myParams2);
            myParams2.Add (myDiscreteVal2_1);
            source.DataDefinition.ParameterFields["@a_endmonth"].ApplyCurrentValues (myParams2);
            myParams2.Add (myDiscreteVal21_1);
            source.DataDefinition.ParameterFields["@a_startyear"].ApplyCurrentValues (myParams2);
            myParams2.Add (myDiscreteVal2_1_1);
            source.DataDefinition.ParameterFields["@a_endyear"].ApplyCurrentValues (myParams2);

            return source;
        }

        /// <summary>
        /// Checks the filters in a fixed order. On the first failure it shows an alert, moves focus
        /// to or selects the offending box, and returns false. End values are required, while start
        /// values are optional and checked only when something is typed.
        /// </summary>
        private Boolean InspectData()
		{
            // Only the end client ID is required. A blank start ID is still sent as an empty
            // string.
            if (txtClientID2.Text.ToString().Trim() == "")
            {
                JSUtil.Alert (this, "结束客户编号不能为空！");
                JSUtil.Focus (this, "document.all.txtClientID2");
                return false;
            }

            // The end product ID or end class is required only for the family that uses it. These
            // two checks compare the raw text without trimming.
            if (ddlPrint.SelectedIndex == 1)
            {
                if (txtProductID2.Text == "")
                {
                    JSUtil.Alert (this, "结束产品编号不能为空！");
                    JSUtil.Focus (this, "document.all.txtProductID2");
                    return false;
                }
            }
            else if (ddlPrint.SelectedIndex == 2)
            {
                if (txtProductClass2.Text == "")
                {
                    JSUtil.Alert (this, "结束产品类别不能为空！");
                    JSUtil.Focus (this, "document.all.txtProductClass2");
                    return false;
                }
            }

            if (txtYear2.Text.ToString().Trim() == "")
            {
                JSUtil.Alert (this, "结束年份不能为空！");
                JSUtil.Focus (this, "document.all.txtYear2");
                return false;
            }

            // Emptiness is checked before format, so an empty end year gets its own message rather
            // than the format one.
            if (!IVUtil.InspectYear (txtYear2.Text.ToString().Trim()))
            {
                JSUtil.Alert (this, "年份输入错误！");
                JAUtil.Select(this, "document.all.txtYear2");
                return false;
            }

            if (txtMonth2.Text.ToString().Trim() == "")
            {
                JSUtil.Alert (this, "结束月份不能为空！");
                JSUtil.Focus (this, "document.all.txtMonth2");
                return false;
            }

            if (!IVUtil.InspectMonth (txtMonth2.Text.ToString().Trim()))
            {
                JSUtil.Alert (this, "月份输入错误！");
                JAUtil.Select(this, "document.all.txtMonth2");
                return false;
            }

            // The start year and month are skipped when empty, and the later code then replaces
            // them with 1900 and 1.
            if (txtYear1.Text.ToString() != "" && !IVUtil.InspectYear (txtYear1.Text.ToString().Trim()))
            {
                JSUtil.Alert (this, "年份输入错误！");
                JAUtil.Select(this, "document.all.txtYear1");
                return false;
            }

            if (txtMonth1.Text.ToString() != "" && !IVUtil.InspectMonth (txtMonth1.Text.ToString().Trim()))
            {
                JSUtil.Alert (this, "月份输入错误！");
                JAUtil.Select(this, "document.all.txtMonth1");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hides and disables all four product ID and product class labels and boxes. The other
        /// helpers start from this state and turn back on only what the chosen family uses.
        /// </summary>
        private void InEnabledProductIDClass()
        {
            LabProductClass1.Visible = false;
            LabProductClass2.Visible = false;
            LabProductID1.Visible = false;
            LabProductID2.Visible = false;
            txtProductClass1.Visible = false;
            txtProductClass2.Visible = false;
            txtProductID1.Visible = false;
            txtProductID2.Visible = false;
            LabProductClass1.Enabled = false;
            LabProductClass2.Enabled = false;
            LabProductID1.Enabled = false;
            LabProductID2.Enabled = false;
            txtProductClass1.Enabled = false;
            txtProductClass2.Enabled = false;
            txtProductID1.Enabled = false;
            txtProductID2.Enabled = false;
        }

        /// <summary>
        /// Shows and enables the product ID range for ddlPrint index 1.
        /// </summary>
        private void EnabledProductID()
        {
            LabProductID1.Visible = true;
            LabProductID2.Visible = true;
            txtProductID1.Visible = true;
            txtProductID2.Visible = true;
            LabProductID1.Enabled = true;
            LabProductID2.Enabled = true;
            txtProductID1.Enabled = true;
            txtProductID2.Enabled = true;
        }

        /// <summary>
        /// Shows the product ID range but leaves it disabled. This is the client-only layout used
        /// at Init and for ddlPrint index 0.
        /// </summary>
        private void VisibleProductID()
        {
            LabProductID1.Visible = true;
            LabProductID2.Visible = true;
            txtProductID1.Visible = true;
            txtProductID2.Visible = true;
        }

        /// <summary>
        /// Shows and enables the product class range for ddlPrint index 2.
        /// </summary>
        private void EnabledProductClass()
        {
            LabProductClass1.Visible = true;
            LabProductClass2.Visible = true;
            txtProductClass1.Visible = true;
            txtProductClass2.Visible = true;
            LabProductClass1.Enabled = true;
            LabProductClass2.Enabled = true;
            txtProductClass1.Enabled = true;
            txtProductClass2.Enabled = true;
        }
		/// <summary>
		/// InitializeComponent must run before base.OnInit, because it subscribes
		/// placeclient_mian_Init to the Init event that base.OnInit raises.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
            this.Init += new System.EventHandler(this.placeclient_mian_Init);
        }

        /// <summary>
        /// Switches the visible filter boxes to match the chosen report family. The cases must stay
        /// in step with those in DealWithPrint, InspectData and SetParameters.
        /// </summary>
        private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch (ddlPrint.SelectedIndex)
            {
                case 0:
                {
                    InEnabledProductIDClass ();
                    VisibleProductID ();
                    break;
                }
                case 1:
                {
                    InEnabledProductIDClass ();
                    EnabledProductID ();
                    break;
                }
                case 2:
                {
                    InEnabledProductIDClass ();
                    EnabledProductClass ();
                    break;
                }
            }
        }

        /// <summary>
        /// Tells the buttons apart by the sender's string form, so each comparison depends on the
        /// button IDs btnExit, btnOK and btnHelp inside that text.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseParent (this);
            }
            else if (sender.ToString() == "ToolbarButton - btnOK")
            {
                // OK runs the same path as pressing Enter.
                DealWithPrint ();
            }
            else if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help looks first for a static page under the application's help folder, then for
                // a help entry known to DBUtil. If neither exists, it shows the message that Info
                // returns for code 1400.
                if (System.IO.File.Exists (Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Statistics\\placeclient_mian.htm"))
                {
                    JSUtil.OpenIEWindowRight (this, Request.ApplicationPath + "/help/SalesOrder/Statistics/placeclient_mian.htm", 250);
                }
                else if (DBUtil.IsHelpExists ("SalesOrder/Statistics/placeclient_mian.aspx"))
                {
                    JSUtil.OpenIEWindowRight (this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/placeclient_mian.aspx", 250);
                }
                else
                {
                    ZenberiaDataBase objZenberiaDataBase = new ZenberiaDataBase ();
                    JSUtil.Alert (this, objZenberiaDataBase.Info (1400));
                }
            }
        }
        
        /// <summary>
        /// Runs on every request before view state is loaded. The layout set here is the default,
        /// and view state restores any change made later by ddlPrint_SelectedIndexChanged.
        /// </summary>
        private void placeclient_mian_Init(object sender, System.EventArgs e)
        {
            // Double-clicking a box calls the named client function. That return path is what
            // Text_OnDlbClick reads through clickedid and session.
            txtClientID1.Attributes.Add ("OnDblClick", "DblClickClientID()");
            txtClientID2.Attributes.Add ("OnDblClick", "DblClickClientID()");
            txtProductID1.Attributes.Add ("OnDblClick", "DblClickProductID()");
            txtProductID2.Attributes.Add ("OnDblClick", "DblClickProductID()");
            txtProductClass1.Attributes.Add ("OnDblClick", "DblClickProductClass()");
            txtProductClass2.Attributes.Add ("OnDblClick", "DblClickProductClass()");
            txtCurrency.Attributes.Add ("OnDblClick", "DblClickCurrency()");

            // Starts in the client-only layout, with the product ID range shown but disabled.
            InEnabledProductIDClass ();
            VisibleProductID ();
        }
    }
}
