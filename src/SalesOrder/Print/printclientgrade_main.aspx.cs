/*
 * Runs a print-setup page for client sales reports and hands a configured Crystal Reports document
 * to a shared print page. A Toolbar OK click, or a load whose query string carries
 * Event=OnEnterPress, calls DealWithPrint. DealWithPrint validates the form in InspectData and
 * then picks one of three report modes from ddlPrint. Each mode first runs a stored procedure to
 * confirm that at least one row matches. Only then does it load its .rpt file and fill its
 * parameters in SetParameters. The report is stored in Session["reportSource"] and the browser is
 * redirected to the common print page.
 */
namespace brametra.SalesOrder.Print
{
	using Microsoft.Web.UI.WebControls;
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using CrystalDecisions.CrystalReports.Engine; 
	using CrystalDecisions.Shared;  
	using CrystalDecisions.Web; 
	using System.IO;

	public class printclientgrade_main : System.Web.UI.Page
	{
		/// <summary>
		/// The paired boxes ending in 1 and 2 are the start and end of each range. InspectData
		/// requires the end client ID, year and month. An empty start month falls back to 1 and an
		/// empty start year to 1900.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtClientID2;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtClientID1;
		protected System.Web.UI.WebControls.Label Label8;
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
		/// The selected index picks the mode. Index 0 reports by client, 1 by client and product
		/// ID, and 2 by client and product class. DealWithPrint, SetParameters, InspectData and
		/// ddlPrint_SelectedIndexChanged all switch on this same index.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.Label LabProductClass1;
		protected System.Web.UI.WebControls.Label LabProductClass2;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtCurrency;
		/// <summary>
		/// A connection is built for each page instance from the BrametraSqlConnectionString app
		/// setting. The three Have* methods share it, opening and closing it around each check.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
  

		/// <summary>
		/// Text_OnDlbClick runs on every load, so values waiting in session reach their text box
		/// before any print attempt made by the same request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Text_OnDlbClick();
			// A request carrying Event=OnEnterPress prints straight from the load. The emitted
			// script sets the form action to the bare page name, so the next submit drops this
			// query string and does not print again.
			if(Request.QueryString["Event"]=="OnEnterPress")
			{
				JSUtil.ExecuteBlock(this,"printclientgrade_main.action=\"printclientgrade_main.aspx\"");
				DealWithPrint();
			}
		}
		
		/// <summary>
		/// Runs only when the query string names a control in clickedid. Values waiting in session
		/// under ClientID, Currency, BomID and ClassID are each copied, trimmed, into that text
		/// box. Each key is set to null after use, so a value is applied only once. If several keys
		/// are set, the last one in this order wins.
		/// </summary>
		private void Text_OnDlbClick()
		{
			if(Request.QueryString["clickedid"]!=null)
			{
				if(Session["ClientID"]!=null)
				{
					((System.Web.UI.WebControls.TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["ClientID"].ToString().Trim();
					Session["ClientID"]=null;
				}
				if(Session["Currency"]!=null)
				{
					((System.Web.UI.WebControls.TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["Currency"].ToString().Trim();
					Session["Currency"]=null;
				}
				if(Session["BomID"]!=null)
				{
					((System.Web.UI.WebControls.TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["BomID"].ToString().Trim();
					Session["BomID"]=null;
				}
				if(Session["ClassID"]!=null)
				{
					((System.Web.UI.WebControls.TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["ClassID"].ToString().Trim();
					Session["ClassID"]=null;
				}
				// Resets the form action to the page without the clickedid query string, so a
				// later postback does not copy session values again.
				JSUtil.ExecuteBlock(this,"printclientgrade_main.action=\"printclientgrade_main.aspx\"");
				
			}
		}
		/// <summary>
		/// Validation runs before any database call. InspectData already shows its own alert and
		/// sets focus when it fails, so this method just returns.
		/// </summary>
		private void DealWithPrint()
		{
			if(!InspectData())
			{
				return;
			}
			// Indexes outside 0–2 match no case, and nothing is printed.
			switch(ddlPrint.SelectedIndex)
			{
				case 0:
					DoPrint_Client();
					break;
				case 1:
					DoPrint_ClientProductID();
					break;
				case 2:
					DoPrint_ClientProductClass();
					break;
			}

		}
		/// <summary>
		/// Shows an alert instead of printing when the stored procedure returns no rows. When the
		/// procedure call itself fails, HaveClientData has already alerted, so this alert appears
		/// as well.
		/// </summary>
		private void DoPrint_Client()
		{
			if(!HaveClientData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！！");
				return;
			}
			ReportDocument myReportDocument = new ReportDocument();
			// The .rpt path is resolved under the application root, so the page works whatever
			// virtual directory the application is mounted in.
			myReportDocument.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Print/printclientgrade_CR1.rpt"));   
			myReportDocument = SetParameters(myReportDocument);  
			// The report object travels to the print page only through this session key.
			// Response.Redirect(string) then ends the current response.
			Session["reportSource"] = myReportDocument; 
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm"); 
			
			
			

		}
		private void DoPrint_ClientProductID()
		{
			if(!HaveClientProductID())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument myReportDocument = new ReportDocument();
			myReportDocument.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Print/printclientgrade_CR2.rpt"));   
			myReportDocument = SetParameters(myReportDocument);  
			Session["reportSource"] = myReportDocument; 
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm"); 

		}
		private void DoPrint_ClientProductClass()
		{
			if(!HaveClientProductClass())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument myReportDocument = new ReportDocument();
			myReportDocument.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Print/printclientgrade_CR3.rpt"));   
			myReportDocument = SetParameters(myReportDocument);  
			Session["reportSource"] = myReportDocument; 
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm"); 

		}
		/// <summary>
		/// Runs the stored procedure with the same range values the report will receive and returns
		/// true if it yields at least one row. It returns false on no rows, and also when
		/// ExecuteReader throws, after alerting the error and closing the connection.
		/// </summary>
		private bool HaveClientData()
		{
			bool bolFind=false;
			SqlCommand cmd=new SqlCommand("XS_Print_printclientgrade",sqlConnection1) ;  
			cmd.CommandType = CommandType.StoredProcedure;  
			cmd.Parameters.Add("@a_startid", SqlDbType.Char,12);
			cmd.Parameters["@a_startid"].Value=txtClientID1.Text;
			cmd.Parameters.Add("@a_endid", SqlDbType.Char,12);
			cmd.Parameters["@a_endid"].Value=txtClientID2.Text;
			cmd.Parameters.Add("@a_currency", SqlDbType.Char,8);
			cmd.Parameters["@a_currency"].Value=txtCurrency.Text;
			cmd.Parameters.Add("@a_startmonth",SqlDbType.Int);
			// An empty start month becomes 1. With both start fields empty, the range begins at
			// year 1900, month 1. SetParameters applies the same defaults so the check and the
			// report agree.
			if(txtMonth1.Text.ToString().Equals(""))
			{
				cmd.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				cmd.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			cmd.Parameters.Add("@a_endmonth",SqlDbType.Int);
			// The end month and end year are parsed without a fallback. This relies on InspectData
			// having already rejected empty or invalid text in those boxes.
			cmd.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			cmd.Parameters.Add("@a_startyear",SqlDbType.Int);
			if(txtYear1.Text.ToString().Equals(""))
			{
				cmd.Parameters["@a_startyear"].Value=1900;
			}
			else
			{
				cmd.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			}
			cmd.Parameters.Add("@a_endyear",SqlDbType.Int);
			cmd.Parameters["@a_endyear"].Value=int.Parse(txtYear2.Text);
			cmd.Connection.Open() ;  
			SqlDataReader dr;
			try 
			{  
				dr=cmd.ExecuteReader();   
			}
			catch(Exception eSql)
			{
				JSUtil.Alert(this,eSql.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return bolFind;  
			}
			// Only the existence of a first row matters. The rows themselves are never read.
			if(dr.Read())
			{
				bolFind=true;
			}
			dr.Close();
			cmd.Connection.Close();
			return bolFind;
		}
		/// <summary>
		/// Same check as HaveClientData against a different stored procedure, adding the product ID
		/// range as Char(20) parameters.
		/// </summary>
		private bool HaveClientProductID()
		{
			bool bolFind=false;
			SqlCommand cmd=new SqlCommand("XS_Print_printclientgrade_product",sqlConnection1) ;  
			cmd.CommandType = CommandType.StoredProcedure;  
			cmd.Parameters.Add("@a_startid", SqlDbType.Char,12);
			cmd.Parameters["@a_startid"].Value=txtClientID1.Text;
			cmd.Parameters.Add("@a_endid", SqlDbType.Char,12);
			cmd.Parameters["@a_endid"].Value=txtClientID2.Text;
			cmd.Parameters.Add("@a_startid_product", SqlDbType.Char,20);
			cmd.Parameters["@a_startid_product"].Value=txtProductID1.Text;
			cmd.Parameters.Add("@a_endid_product", SqlDbType.Char,20);
			cmd.Parameters["@a_endid_product"].Value=txtProductID2.Text;
			cmd.Parameters.Add("@a_currency", SqlDbType.Char,8);
			cmd.Parameters["@a_currency"].Value=txtCurrency.Text;
			cmd.Parameters.Add("@a_startmonth",SqlDbType.Int);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				cmd.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				cmd.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			cmd.Parameters.Add("@a_endmonth",SqlDbType.Int);
			cmd.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			cmd.Parameters.Add("@a_startyear",SqlDbType.Int);
			if(txtYear1.Text.ToString().Equals(""))
			{
				cmd.Parameters["@a_startyear"].Value=1900;
			}
			else
			{
				cmd.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			}
			cmd.Parameters.Add("@a_endyear",SqlDbType.Int);
			cmd.Parameters["@a_endyear"].Value=int.Parse(txtYear2.Text);
			cmd.Connection.Open() ;  
			SqlDataReader dr;
			try 
			{  
				dr=cmd.ExecuteReader();   
			}
			catch(Exception eSql)
			{
				JSUtil.Alert(this,eSql.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return bolFind;  
			}
			if(dr.Read())
			{
				bolFind=true;
			}
			dr.Close();
			cmd.Connection.Close();
			return bolFind;
		}
		/// <summary>
		/// Same check as HaveClientData, adding the product class range as Char(16) parameters.
		/// </summary>
		private bool HaveClientProductClass()
		{
			bool bolFind=false;
			SqlCommand cmd=new SqlCommand("XS_Print_printclientgrade_productclass",sqlConnection1) ;  
			cmd.CommandType = CommandType.StoredProcedure;  
			cmd.Parameters.Add("@a_startid", SqlDbType.Char,12);
			cmd.Parameters["@a_startid"].Value=txtClientID1.Text;
			cmd.Parameters.Add("@a_endid", SqlDbType.Char,12);
			cmd.Parameters["@a_endid"].Value=txtClientID2.Text;
			cmd.Parameters.Add("@a_startid_productclass", SqlDbType.Char,16);
			cmd.Parameters["@a_startid_productclass"].Value=txtProductClass1.Text;
			cmd.Parameters.Add("@a_endid_productclass", SqlDbType.Char,16);
			cmd.Parameters["@a_endid_productclass"].Value=txtProductClass2.Text;
			cmd.Parameters.Add("@a_currency", SqlDbType.Char,8);
			cmd.Parameters["@a_currency"].Value=txtCurrency.Text;
			cmd.Parameters.Add("@a_startmonth",SqlDbType.Int);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				cmd.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				cmd.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			cmd.Parameters.Add("@a_endmonth",SqlDbType.Int);
			cmd.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			cmd.Parameters.Add("@a_startyear",SqlDbType.Int);
			if(txtYear1.Text.ToString().Equals(""))
			{
				cmd.Parameters["@a_startyear"].Value=1900;
			}
			else
			{
				cmd.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			}
			cmd.Parameters.Add("@a_endyear",SqlDbType.Int);
			cmd.Parameters["@a_endyear"].Value=int.Parse(txtYear2.Text);
			cmd.Connection.Open() ;  
			SqlDataReader dr;
			try 
			{  
				dr=cmd.ExecuteReader();   
			}
			catch(Exception eSql)
			{
				JSUtil.Alert(this,eSql.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return bolFind;  
			}
			if(dr.Read())
			{
				bolFind=true;
			}
			dr.Close();
			cmd.Connection.Close();
			return bolFind;
		}
		private ReportDocument SetParameters(ReportDocument source)
		{
			
			// MyParameterValues is renewed before each field, so ApplyCurrentValues receives only
			// that field's value.
			ParameterValues MyParameterValues = new ParameterValues();
			ParameterDiscreteValue MyParameterDiscreteValue = new ParameterDiscreteValue();
			// Single quotes in Session["uid"] are doubled so the value stays inside the SQL string
			// literal. Session["uid"] must be set, or ToString throws.
			string strJobName="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
			DBZenberia dbhexie=new DBZenberia();
			if(dbhexie.ExecuteSelectCommand(strJobName,"基础信息_岗位编号")>0)
			{
				MyParameterDiscreteValue.Value=dbhexie.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				// When no row matches the user, Printer is set to an empty string rather than left
				// unset.
				MyParameterDiscreteValue.Value="";
			}
			MyParameterValues.Add(MyParameterDiscreteValue);
			source.DataDefinition.ParameterFields["Printer"].ApplyCurrentValues(MyParameterValues);
			ParameterDiscreteValue MyParameterDiscreteValue3 = new ParameterDiscreteValue();
			MyParameterDiscreteValue3.Value=txtCurrency.Text;
			MyParameterValues = new ParameterValues();
			MyParameterValues.Add(MyParameterDiscreteValue3);
			source.DataDefinition.ParameterFields["@a_currency"].ApplyCurrentValues(MyParameterValues);

			MyParameterDiscreteValue = new ParameterDiscreteValue();
			// PrintRange uses the raw box text, not the defaulted numbers. For client range C1 to
			// C9, empty start year and month, and end year Y with month 12, the date part reads
			// "/--Y/12".
			switch(ddlPrint.SelectedIndex)
			{
				case 0:
					MyParameterDiscreteValue.Value="["+"客户编号： "+txtClientID1.Text+"--"+txtClientID2.Text+
						"]["+"年/月： "+txtYear1.Text+"/"+txtMonth1.Text+"--"+txtYear2.Text+"/"+txtMonth2.Text+"]";
					break;
				case 1:
					MyParameterDiscreteValue.Value="["+"产品编号： "+txtProductID1.Text+"--"+txtProductID2.Text+
						"]["+"客户编号： "+txtClientID1.Text+"--"+txtClientID2.Text+
						"]["+"年/月： "+txtYear1.Text+"/"+txtMonth1.Text+"--"+txtYear2.Text+"/"+txtMonth2.Text+"]";
					break;
				case 2:
					MyParameterDiscreteValue.Value="["+"产品类别： "+txtProductClass1.Text+"--"+txtProductClass2.Text+
						"]["+"客户编号： "+txtClientID1.Text+"--"+txtClientID2.Text+
						"]["+"年/月： "+txtYear1.Text+"/"+txtMonth1.Text+"--"+txtYear2.Text+"/"+txtMonth2.Text+"]";
					break;
			}
			MyParameterValues = new ParameterValues();
			MyParameterValues.Add(MyParameterDiscreteValue);
			source.DataDefinition.ParameterFields["PrintRange"].ApplyCurrentValues(MyParameterValues);
			
			ParameterDiscreteValue MyParameterDiscreteValue1 = new ParameterDiscreteValue();
			ParameterDiscreteValue MyParameterDiscreteValue2 = new ParameterDiscreteValue();
			MyParameterDiscreteValue1.Value=txtClientID1.Text;
			MyParameterDiscreteValue2.Value=txtClientID2.Text;
			MyParameterValues = new ParameterValues();
			MyParameterValues.Add(MyParameterDiscreteValue1);
			source.DataDefinition.ParameterFields["@a_startid"].ApplyCurrentValues(MyParameterValues);
			MyParameterValues = new ParameterValues();
			MyParameterValues.Add(MyParameterDiscreteValue2);
			source.DataDefinition.ParameterFields["@a_endid"].ApplyCurrentValues(MyParameterValues);
			// Only the product or class parameters of the active mode are set. Each .rpt file
			// defines just the fields its own mode uses.
			if(ddlPrint.SelectedIndex==1)
			{
				ParameterDiscreteValue MyParameterDiscreteValue_1 = new ParameterDiscreteValue();
				ParameterDiscreteValue MyParameterDiscreteValue_2 = new ParameterDiscreteValue();
				MyParameterDiscreteValue_1.Value=txtProductID1.Text;
				MyParameterDiscreteValue_2.Value=txtProductID2.Text;
				MyParameterValues = new ParameterValues();
				MyParameterValues.Add(MyParameterDiscreteValue_1);
				source.DataDefinition.ParameterFields["@a_startid_product"].ApplyCurrentValues(MyParameterValues);
				MyParameterValues = new ParameterValues();
				MyParameterValues.Add(MyParameterDiscreteValue_2);
				source.DataDefinition.ParameterFields["@a_endid_product"].ApplyCurrentValues(MyParameterValues);
			}
			else if(ddlPrint.SelectedIndex==2)
			{
				ParameterDiscreteValue MyParameterDiscreteValue_3 = new ParameterDiscreteValue();
				ParameterDiscreteValue MyParameterDiscreteValue_4 = new ParameterDiscreteValue();
				MyParameterDiscreteValue_3.Value=txtProductClass1.Text;
				MyParameterDiscreteValue_4.Value=txtProductClass2.Text;
				MyParameterValues = new ParameterValues();
				MyParameterValues.Add(MyParameterDiscreteValue_3);
				source.DataDefinition.ParameterFields["@a_startid_productclass"].ApplyCurrentValues(MyParameterValues);
				MyParameterValues = new ParameterValues();
				MyParameterValues.Add(MyParameterDiscreteValue_4);
				source.DataDefinition.ParameterFields["@a_endid_productclass"].ApplyCurrentValues(MyParameterValues);
			}

			ParameterValues MyParameterValues1 = new ParameterValues();
			ParameterDiscreteValue MyParameterDiscreteValue_5 = new ParameterDiscreteValue();
			ParameterDiscreteValue MyParameterDiscreteValue_6 = new ParameterDiscreteValue();
			ParameterDiscreteValue MyParameterDiscreteValue_7 = new ParameterDiscreteValue();
			ParameterDiscreteValue MyParameterDiscreteValue_8 = new ParameterDiscreteValue();
			// Same defaults as the Have* methods: month 1 and year 1900 when the start boxes are
			// empty.
			MyParameterDiscreteValue_5.Value=txtMonth1.Text==""?1:int.Parse(txtMonth1.Text);
			MyParameterDiscreteValue_6.Value=int.Parse(txtMonth2.Text);
			MyParameterDiscreteValue_7.Value=txtYear1.Text==""?1900:int.Parse(txtYear1.Text);
			MyParameterDiscreteValue_8.Value=int.Parse(txtYear2.Text);
			MyParameterValues1.Add(MyParameterDiscreteValue_5);
			source.DataDefinition.ParameterFields["@a_startmonth"].ApplyCurrentValues(MyParameterValues1);
			MyParameterValues1 = new ParameterValues();
			MyParameterValues1.Add(MyParameterDiscreteValue_6);
			source.DataDefinition.ParameterFields["@a_endmonth"].ApplyCurrentValues(MyParameterValues1);
			MyParameterValues1 = new ParameterValues();
			MyParameterValues1.Add(MyParameterDiscreteValue_7);
			source.DataDefinition.ParameterFields["@a_startyear"].ApplyCurrentValues(MyParameterValues1);
			MyParameterValues1 = new ParameterValues();
			MyParameterValues1.Add(MyParameterDiscreteValue_8);
			source.DataDefinition.ParameterFields["@a_endyear"].ApplyCurrentValues(MyParameterValues1); 
			return source;

		
		}
		
		/// <summary>
		/// Checks run in a fixed order and stop at the first failure. Each failure alerts, then
		/// focuses or selects the offending box, and returns false. Start client, start product,
		/// start class and currency are never checked here.
		/// </summary>
		private bool InspectData()
		{
			if(txtClientID2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束客户编号不能为空！");     
				JSUtil.Focus(this,"document.all.txtClientID2");
				return false;
			}
			// The product ID end is checked only in mode 1 and the class end only in mode 2. These
			// two checks compare the text untrimmed.
			if(ddlPrint.SelectedIndex==1)
			{
				if(txtProductID2.Text=="")
				{
					JSUtil.Alert(this,"结束产品编号不能为空！");     
					JSUtil.Focus(this,"document.all.txtProductID2");
					return false;
				}
			}
			else if(ddlPrint.SelectedIndex==2)
			{
				if(txtProductClass2.Text=="")
				{
					JSUtil.Alert(this,"结束产品类别不能为空！");     
					JSUtil.Focus(this,"document.all.txtProductClass2");
					return false;
				}
			}
			// The end year and end month must be present and pass the IVUtil checks. These are the
			// fields parsed without a fallback later on.
			if(txtYear2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束年份不能为空！");				
				JSUtil.Focus(this,"document.all.txtYear2");
				return false;
			}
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
			// The start year and month are optional, but when filled they must pass the same
			// checks as the end fields.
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
		/// Hides and disables every product ID and product class control. Each mode switch calls
		/// this first, then shows only what the chosen mode needs.
		/// </summary>
		private void InEnabledProductIDClass()
		{
			LabProductClass1.Visible=false;
			LabProductClass2.Visible=false;
			LabProductID1.Visible=false;
			LabProductID2.Visible=false;
			txtProductClass1.Visible=false;
			txtProductClass2.Visible=false;
			txtProductID1.Visible=false;
			txtProductID2.Visible=false;

			LabProductClass1.Enabled=false;
			LabProductClass2.Enabled=false;
			LabProductID1.Enabled=false;
			LabProductID2.Enabled=false;
			txtProductClass1.Enabled=false;
			txtProductClass2.Enabled=false;
			txtProductID1.Enabled=false;
			txtProductID2.Enabled=false;
		}
		/// <summary>
		/// Shows the product ID range and makes it editable, for mode 1.
		/// </summary>
		private void EnabledProductID()
		{
			LabProductID1.Visible=true;
			LabProductID2.Visible=true;
			txtProductID1.Visible=true;
			txtProductID2.Visible=true;

			LabProductID1.Enabled=true;
			LabProductID2.Enabled=true;
			txtProductID1.Enabled=true;
			txtProductID2.Enabled=true;
		}
		/// <summary>
		/// Makes the product ID controls visible but leaves their Enabled state as it is. After
		/// InEnabledProductIDClass, that means they show but are disabled, as in mode 0.
		/// </summary>
		private void VisibleProductID()
		{
			LabProductID1.Visible=true;
			LabProductID2.Visible=true;
			txtProductID1.Visible=true;
			txtProductID2.Visible=true;
		}
		/// <summary>
		/// Shows the product class range and makes it editable, for mode 2.
		/// </summary>
		private void EnabledProductClass()
		{
			LabProductClass1.Visible=true;
			LabProductClass2.Visible=true;
			txtProductClass1.Visible=true;
			txtProductClass2.Visible=true;

			LabProductClass1.Enabled=true;
			LabProductClass2.Enabled=true;
			txtProductClass1.Enabled=true;
			txtProductClass2.Enabled=true;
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
			this.Init += new System.EventHandler(this.printclientgrade_main_Init);

		}
		#endregion

		/// <summary>
		/// Tells the buttons apart by the sender's string form, so these literals must match that
		/// output exactly.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				DealWithPrint();
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Looks first for a static help file on disk, then for help known to
				// DBUtil.IsHelpExists. If neither exists, it alerts the message from
				// ZenberiaDataBase.Info(1400).
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Print\\printclientgrade.htm"))
				{ 
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/SalesOrder/Print/printclientgrade.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("SalesOrder/Print/printclientgrade.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=SalesOrder/Print/printclientgrade.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}

			}
		}

		/// <summary>
		/// Each mode resets all product controls first, so switching modes never leaves the
		/// previous mode's boxes enabled.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(ddlPrint.SelectedIndex)
			{
				case 1:
					InEnabledProductIDClass();
					EnabledProductID();
					break;
				case 2:
					InEnabledProductIDClass();
					EnabledProductClass();
					break;
				case 0:
					InEnabledProductIDClass();
					VisibleProductID();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Wires each range box to a client-side double-click function, then applies the mode-0
		/// layout: product ID boxes shown but disabled, class boxes hidden.
		/// </summary>
		private void printclientgrade_main_Init(object sender, System.EventArgs e)
		{
			txtClientID1.Attributes.Add("OnDblClick","DblClickClientID()");
			txtClientID2.Attributes.Add("OnDblClick","DblClickClientID()");
			txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");
			txtProductClass1.Attributes.Add("OnDblClick","DblClickProductClass()");
			txtProductClass2.Attributes.Add("OnDblClick","DblClickProductClass()");
			txtCurrency.Attributes.Add("OnDblClick","DblClickCurrency()");
			InEnabledProductIDClass();
			VisibleProductID();
		}
		
	
	}
}
