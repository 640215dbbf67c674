/*
 * Sales statistics print page that validates a client range, an optional product ID or product
 * class range, a currency and a year/month range, then asks a stored procedure whether any rows
 * match and passes a Crystal report to a shared print page. Printing starts from the toolbar OK
 * button or from a load whose query string carries Event=OnEnterPress, and both go through
 * DealWithPrint. There, ddlPrint's index picks the data check, the .rpt file and the extra
 * parameters: 0 is client, 1 is client and product ID, 2 is client and product class. The same
 * text box values feed both the stored procedure call and SetParameters, and in both an empty
 * start month and year default to 1 and 1900. The finished report is stored in
 * Session["reportSource"] before a redirect, while a query string carrying clickedid copies a
 * value left in session into the named text box.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
namespace brametra.SalesOrder.Statistics
{
	/// <summary>
	/// succeedclient_main 的摘要说明。
	/// </summary>
	public class succeedclient_main : System.Web.UI.Page
	{

		/// <summary>
		/// Shared by the three Have* checks; each opens it before ExecuteReader and closes it on
		/// both the success and the error path, so the field is left closed between calls.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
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
		/// Its selected index drives the page: 0 prints by client, 1 adds a product ID range, 2
		/// adds a product class range, and any other value passes validation but prints nothing.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.Label LabProductClass1;
		protected System.Web.UI.WebControls.Label LabProductClass2;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtCurrency;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;

		protected System.Web.UI.WebControls.Label Label3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			this.Text_OnDlbClick();
			// Runs on every load, postbacks included, after Text_OnDlbClick has copied any session
			// value into its box.
			if(Request.QueryString["Event"]=="OnEnterPress")
			{
					// Resets the form action to the bare page name before printing, so the next
					// post from this page no longer carries Event=OnEnterPress and does not print
					// again by itself.
					JSUtil.ExecuteBlock(this,"succeedclient_main.action=\"succeedclient_main.aspx\"") ;
					this.DealWithPrint();

			}

		}

		#region   解决回车键
		/// <summary>
		/// When the request names a text box in clickedid, any value left in session under
		/// ClientID, Currency, BomID or ClassID is moved into that box and the key is cleared so it
		/// applies once. If several keys are set, the last one checked (ClassID) wins. The
		/// FindControl result is cast to TextBox, so clickedid must name a TextBox on this page.
		/// </summary>
		private void Text_OnDlbClick()
		{
			if(Request.QueryString["clickedid"]!=null)
			{
				if(Session["ClientID"]!=null)
				{
					((TextBox)(this.Page.FindControl(Request.QueryString["clickedid"].ToString()))).Text=Session["ClientID"].ToString().Trim();
					Session["ClientID"]=null;
				}
				if(Session["Currency"]!=null)
				{
					((TextBox)(this.Page.FindControl(Request.QueryString["clickedid"].ToString()))).Text=Session["Currency"].ToString().Trim();
					Session["Currency"]=null;
				}
				if(Session["BomID"]!=null)
				{
					((TextBox)(this.Page.FindControl(Request.QueryString["clickedid"].ToString()))).Text=Session["BomID"].ToString().Trim();
					Session["BomID"]=null;
				}
				if(Session["ClassID"]!=null)
				{
					((TextBox)(this.Page.FindControl(Request.QueryString["clickedid"].ToString()))).Text=Session["ClassID"].ToString().Trim();
					Session["ClassID"]=null;
				}
				
				// Drops the clickedid query string from the next post so the copy is not repeated.
				JSUtil.ExecuteBlock(this,"succeedclient_main.action=\"succeedclient_main.aspx\"") ;
			}
		}

		#endregion

		#region  各情况显示

		/// <summary>
		/// Stops at the first InspectData failure, which has already alerted the user; otherwise it
		/// dispatches on ddlPrint so the check, the report file and the parameters all match the
		/// chosen mode.
		/// </summary>
		private void DealWithPrint()
		{
			if(!InspectData())
			{
				return;
			}

			switch(this.ddlPrint.SelectedIndex)
			{
				case 0:
					this.DoPrint_Client();
					break;
				case 1:
					this.DoPrint_ClientProductID();
					break;
				case 2:
					this.DoPrint_ClientProductClass();
					break;
				default:
					break;
			}
		}

		#endregion

		#region  判断客户/产品明细表是否有数据可供打印
		/// <summary>
		/// Mode 0: if the stored procedure returns no rows, it alerts and stays on the page;
		/// otherwise it loads succeedclient_CR1.rpt from the application folder, fills its
		/// parameters and stores it in session for the common print page.
		/// </summary>
		private void DoPrint_Client()
		{
			if(!this.HaveClientData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！！");
				return;
			}
			
			CrystalDecisions.CrystalReports.Engine.ReportDocument reportSource=new	CrystalDecisions.CrystalReports.Engine.ReportDocument();
			
			reportSource.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/succeedclient_CR1.rpt"));
			reportSource=this.SetParameters(reportSource);
			// Must come before the redirect, because Response.Redirect ends the current response
			// and nothing after it runs.
			Session["reportSource"]=reportSource;

			//说明：报表打印仍统一采用CommonPage公共页面的打印
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");	
		}

		/// <summary>
		/// Same flow as DoPrint_Client, using the product ID check and succeedclient_CR2.rpt;
		/// SetParameters adds the product ID range because ddlPrint is 1 here.
		/// </summary>
		private void DoPrint_ClientProductID()
		{
			if(!this.HaveClientProductID())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			
			CrystalDecisions.CrystalReports.Engine.ReportDocument reportSource=new	CrystalDecisions.CrystalReports.Engine.ReportDocument();
			
			reportSource.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/succeedclient_CR2.rpt"));
			reportSource=this.SetParameters(reportSource);
			Session["reportSource"]=reportSource;

			//说明：报表打印仍统一采用CommonPage公共页面的打印
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");	
		}

		/// <summary>
		/// Same flow as DoPrint_Client, using the product class check and succeedclient_CR3.rpt;
		/// SetParameters adds the class range because ddlPrint is 2 here.
		/// </summary>
		private void DoPrint_ClientProductClass()
		{
			if(!this.HaveClientProductClass())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			
			CrystalDecisions.CrystalReports.Engine.ReportDocument reportSource=new	CrystalDecisions.CrystalReports.Engine.ReportDocument();
			
			reportSource.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/succeedclient_CR3.rpt"));
			reportSource=this.SetParameters(reportSource);
			Session["reportSource"]=reportSource;

			//说明：报表打印仍统一采用CommonPage公共页面的打印
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");	
		}

		#endregion

		#region  判断是否有数据可供打印
		/// <summary>
		/// Calls XS_Statistics_successclient with the same values SetParameters later gives the
		/// report, and returns true when the first Read finds a row. If ExecuteReader throws, it
		/// alerts the exception message, closes the connection and returns false, after which the
		/// caller adds its own no-data alert.
		/// </summary>
		private bool HaveClientData()
		{
			bool HaveData=false;
			System.Data.SqlClient.SqlDataReader dataShow;
			System.Data.SqlClient.SqlCommand commandShow=new System.Data.SqlClient.SqlCommand("XS_Statistics_successclient",this.sqlConnection1);
			commandShow.CommandType=System.Data.CommandType.StoredProcedure;			

			commandShow.Parameters.Add("@a_type",System.Data.SqlDbType.Char,1);
			// With nothing selected SelectedIndex is -1, which sends "0".
			int i=this.RadioButtonList1.SelectedIndex;
			++i;
			commandShow.Parameters["@a_type"].Value=i.ToString();
			
			commandShow.Parameters.Add("@a_startid",System.Data.SqlDbType.NVarChar,12);
			commandShow.Parameters["@a_startid"].Value=txtClientID1.Text;
			commandShow.Parameters.Add("@a_endid",System.Data.SqlDbType.NVarChar,12);
			commandShow.Parameters["@a_endid"].Value=this.txtClientID2.Text;

			commandShow.Parameters.Add("@a_currency",System.Data.SqlDbType.NVarChar,8);
			commandShow.Parameters["@a_currency"].Value=this.txtCurrency.Text;

			commandShow.Parameters.Add("@a_startmonth",System.Data.SqlDbType.SmallInt);
			// An empty start month widens the range to month 1; the test compares without
			// trimming.
			if(txtMonth1.Text.ToString().Equals(""))
			{
				commandShow.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				// A given start month and start year have passed InspectData's checks.
				commandShow.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			commandShow.Parameters.Add("@a_endmonth",System.Data.SqlDbType.SmallInt);
			// End month and end year are required, and InspectData checks them before this code
			// runs.
			commandShow.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);

			commandShow.Parameters.Add("@a_startyear",System.Data.SqlDbType.SmallInt);
			if(txtYear1.Text.ToString().Equals(""))
			{
				// An empty start year becomes 1900, so together with month 1 the range has no
				// practical lower bound.
				commandShow.Parameters["@a_startyear"].Value=1900;
			}
			else
			{
				commandShow.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			}
			commandShow.Parameters.Add("@a_endyear",System.Data.SqlDbType.SmallInt);
			commandShow.Parameters["@a_endyear"].Value=int.Parse(txtYear2.Text);

			// Open sits outside the try, so only ExecuteReader errors get the stored-procedure
			// alert below.
			commandShow.Connection.Open();
			try
			{
				dataShow=commandShow.ExecuteReader();
			}
				//存储过程不存在时执行下面语句
			catch(System.Exception err)
			{
				JSUtil.Alert(this,err.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				this.sqlConnection1.Close();			
				return HaveData;
			}

			// Only the first row is read, because the caller needs nothing more than whether any
			// row exists.
			if(dataShow.Read())
			{
				HaveData=true;
			}

			dataShow.Close();
			commandShow.Connection.Close();
			return HaveData;
		}

		/// <summary>
		/// Same pattern as HaveClientData against XS_Statistics_successclient_product, adding the
		/// product ID range as two 20-character parameters.
		/// </summary>
		private bool HaveClientProductID()
		{
			bool HaveData=false;
			System.Data.SqlClient.SqlDataReader dataShow;
			System.Data.SqlClient.SqlCommand commandShow=new System.Data.SqlClient.SqlCommand("XS_Statistics_successclient_product",this.sqlConnection1);
			commandShow.CommandType=System.Data.CommandType.StoredProcedure;			

			commandShow.Parameters.Add("@a_type",System.Data.SqlDbType.Char,1);
			int i=this.RadioButtonList1.SelectedIndex;
			++i;
			commandShow.Parameters["@a_type"].Value=i.ToString();
			
			commandShow.Parameters.Add("@a_startid",System.Data.SqlDbType.NVarChar,12);
			commandShow.Parameters["@a_startid"].Value=txtClientID1.Text;
			commandShow.Parameters.Add("@a_endid",System.Data.SqlDbType.NVarChar,12);
			commandShow.Parameters["@a_endid"].Value=this.txtClientID2.Text;


			commandShow.Parameters.Add("@a_startid_product",System.Data.SqlDbType.NVarChar,20);
			commandShow.Parameters["@a_startid_product"].Value=txtProductID1.Text;
			commandShow.Parameters.Add("@a_endid_product",System.Data.SqlDbType.NVarChar,20);
			commandShow.Parameters["@a_endid_product"].Value=this.txtProductID2.Text;

			commandShow.Parameters.Add("@a_currency",System.Data.SqlDbType.NVarChar,8);
			commandShow.Parameters["@a_currency"].Value=this.txtCurrency.Text;

			commandShow.Parameters.Add("@a_startmonth",System.Data.SqlDbType.SmallInt);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				commandShow.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				commandShow.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			commandShow.Parameters.Add("@a_endmonth",System.Data.SqlDbType.SmallInt);
			commandShow.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);

			commandShow.Parameters.Add("@a_startyear",System.Data.SqlDbType.SmallInt);
			if(txtYear1.Text.ToString().Equals(""))
			{
				commandShow.Parameters["@a_startyear"].Value=1900;
			}
			else
			{
				commandShow.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			}
			commandShow.Parameters.Add("@a_endyear",System.Data.SqlDbType.SmallInt);
			commandShow.Parameters["@a_endyear"].Value=int.Parse(txtYear2.Text);

			commandShow.Connection.Open();
			try
			{
				dataShow=commandShow.ExecuteReader();
			}
				//存储过程不存在时执行下面语句
			catch(System.Exception err)
			{
				JSUtil.Alert(this,err.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				this.sqlConnection1.Close();			
				return HaveData;
			}

			if(dataShow.Read())
			{
				HaveData=true;
			}

			dataShow.Close();
			commandShow.Connection.Close();
			return HaveData;
		}

		/// <summary>
		/// Same pattern as HaveClientData against XS_Statistics_successclient_productclass, adding
		/// the product class range as two 16-character parameters.
		/// </summary>
		private bool HaveClientProductClass()
		{
			bool HaveData=false;
			System.Data.SqlClient.SqlDataReader dataShow;
			System.Data.SqlClient.SqlCommand commandShow=new System.Data.SqlClient.SqlCommand("XS_Statistics_successclient_productclass",this.sqlConnection1);
			commandShow.CommandType=System.Data.CommandType.StoredProcedure;			

			commandShow.Parameters.Add("@a_type",System.Data.SqlDbType.Char,1);
			int i=this.RadioButtonList1.SelectedIndex;
			++i;
			commandShow.Parameters["@a_type"].Value=i.ToString();
			
			commandShow.Parameters.Add("@a_startid",System.Data.SqlDbType.NVarChar,12);
			commandShow.Parameters["@a_startid"].Value=txtClientID1.Text;
			commandShow.Parameters.Add("@a_endid",System.Data.SqlDbType.NVarChar,12);
			commandShow.Parameters["@a_endid"].Value=this.txtClientID2.Text;


			commandShow.Parameters.Add("@a_startid_productclass",System.Data.SqlDbType.NVarChar,16);
			commandShow.Parameters["@a_startid_productclass"].Value=txtProductClass1.Text;
			commandShow.Parameters.Add("@a_endid_productclass",System.Data.SqlDbType.NVarChar,16);
			commandShow.Parameters["@a_endid_productclass"].Value=this.txtProductClass2.Text;

			commandShow.Parameters.Add("@a_currency",System.Data.SqlDbType.NVarChar,8);
			commandShow.Parameters["@a_currency"].Value=this.txtCurrency.Text;

			commandShow.Parameters.Add("@a_startmonth",System.Data.SqlDbType.SmallInt);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				commandShow.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				commandShow.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			commandShow.Parameters.Add("@a_endmonth",System.Data.SqlDbType.SmallInt);
			commandShow.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);

			commandShow.Parameters.Add("@a_startyear",System.Data.SqlDbType.SmallInt);
			if(txtYear1.Text.ToString().Equals(""))
			{
				commandShow.Parameters["@a_startyear"].Value=1900;
			}
			else
			{
				commandShow.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			}
			commandShow.Parameters.Add("@a_endyear",System.Data.SqlDbType.SmallInt);
			commandShow.Parameters["@a_endyear"].Value=int.Parse(txtYear2.Text);

			commandShow.Connection.Open();
			try
			{
				dataShow=commandShow.ExecuteReader();
			}
				//存储过程不存在时执行下面语句
			catch(System.Exception err)
			{
				JSUtil.Alert(this,err.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				this.sqlConnection1.Close();			
				return HaveData;
			}

			if(dataShow.Read())
			{
				HaveData=true;
			}

			dataShow.Close();
			commandShow.Connection.Close();
			return HaveData;
		}

		#endregion
		


		#region 当前用户,打印范围及查询条件参数赋值
		/// <summary>
		/// Returns the same document after applying the form values to its parameter fields. One
		/// ParameterValues collection is cleared and refilled before each ApplyCurrentValues, so
		/// each field receives exactly one discrete value.
		/// </summary>
		private CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
		{
			#region 当前用户
			CrystalDecisions.Shared.ParameterValues param= new CrystalDecisions.Shared.ParameterValues();
			CrystalDecisions.Shared.ParameterDiscreteValue discreteValue=new CrystalDecisions.Shared.ParameterDiscreteValue();

			// Looks up the post name (岗位名称) for the session user by post number, doubling any
			// single quotes in the user value; Session["uid"] must be set, or ToString throws.
			string sqlSelectUID="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
			DBZenberia dbZenberia=new DBZenberia();
			if(dbZenberia.ExecuteSelectCommand(sqlSelectUID,"基础信息_岗位编号")>0)
			{
				// Only the first row's first column is used, even if the query returns several
				// rows.
				discreteValue.Value=dbZenberia.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				// With no matching row, the 打印者 field gets an empty string.
				discreteValue.Value="";
			}
			param.Add(discreteValue);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(param);
			#endregion

			#region 传递参数@a_type
			CrystalDecisions.Shared.ParameterDiscreteValue discreteValue_type=new CrystalDecisions.Shared.ParameterDiscreteValue();
			int i=this.RadioButtonList1.SelectedIndex;
			i++;
			// Same index-plus-one rule as the stored procedure calls, so the report filters by the
			// same type that was checked for data.
			discreteValue_type.Value=i.ToString();
			param.Clear();
			param.Add(discreteValue_type);
			source.DataDefinition.ParameterFields["@a_type"].ApplyCurrentValues(param);
			#endregion

			#region 传递参数@a_currency
			CrystalDecisions.Shared.ParameterDiscreteValue discreteValue_currency=new CrystalDecisions.Shared.ParameterDiscreteValue();
			discreteValue_currency.Value=txtCurrency.Text;
			param.Clear();
			param.Add(discreteValue_currency);
			source.DataDefinition.ParameterFields["@a_currency"].ApplyCurrentValues(param);
			#endregion

			#region 打印范围 
			discreteValue =new CrystalDecisions.Shared.ParameterDiscreteValue();
			switch(this.ddlPrint.SelectedIndex)
			{
				case 0:
					// The label shows the boxes exactly as typed. If the start year and month are
					// empty, this part reads "[年/月： /--" followed by the end year/month, even
					// though the queried range starts at 1900/1.
					discreteValue.Value="["+"客户编号： "+this.txtClientID1.Text.ToString()+"--"+this.txtClientID2.Text.ToString()+"]"+
						"[年/月： "+this.txtYear1.Text.ToString()+"/"+this.txtMonth1.Text.ToString()+"--"+
						this.txtYear2.Text.ToString()+"/"+this.txtMonth2.Text.ToString()+"]";
					break;
				case 1:
					discreteValue.Value="["+"产品编号： "+this.txtProductID1.Text.ToString()+"--"+this.txtProductID2.Text.ToString()+"]"+"["+"客户编号： "+this.txtClientID1.Text.ToString()+"--"+this.txtClientID2.Text.ToString()+"]"+
						"[年/月： "+this.txtYear1.Text.ToString()+"/"+this.txtMonth1.Text.ToString()+"--"+
						this.txtYear2.Text.ToString()+"/"+this.txtMonth2.Text.ToString()+"]";

					break;
				case 2:
					discreteValue.Value="["+"产品类别： "+this.txtProductClass1.Text.ToString()+"--"+this.txtProductClass2.Text.ToString()+"]"+"["+"客户编号： "+this.txtClientID1.Text.ToString()+"--"+this.txtClientID2.Text.ToString()+"]"+
						"[年/月： "+this.txtYear1.Text.ToString()+"/"+this.txtMonth1.Text.ToString()+"--"+
						this.txtYear2.Text.ToString()+"/"+this.txtMonth2.Text.ToString()+"]";
					break;
				// For an unmatched mode the value is left unset before being applied.
				default:
					break;
			}
			param.Clear();
			param.Add(discreteValue);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(param);
			#endregion

			#region 传递参数@a_startid @a_endid
			CrystalDecisions.Shared.ParameterDiscreteValue discreteValue_startid=new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue discreteValue_endid=new CrystalDecisions.Shared.ParameterDiscreteValue();


			discreteValue_startid.Value=this.txtClientID1.Text;
			discreteValue_endid.Value=this.txtClientID2.Text;
			param.Clear();
			param.Add(discreteValue_startid);
			source.DataDefinition.ParameterFields["@a_startid"].ApplyCurrentValues(param);
			param.Clear();
			param.Add(discreteValue_endid);
			source.DataDefinition.ParameterFields["@a_endid"].ApplyCurrentValues(param);


			// The product parameter pairs are applied only for the mode whose report was loaded;
			// mode 0 applies neither pair.
			if(this.ddlPrint.SelectedIndex==1)
			{
				CrystalDecisions.Shared.ParameterDiscreteValue discreteValue_startid_product=new CrystalDecisions.Shared.ParameterDiscreteValue();
				CrystalDecisions.Shared.ParameterDiscreteValue discreteValue_endid_product=new CrystalDecisions.Shared.ParameterDiscreteValue();
				discreteValue_startid_product.Value=this.txtProductID1.Text;
				discreteValue_endid_product.Value=this.txtProductID2.Text;
				param.Clear();
				param.Add(discreteValue_startid_product);
				source.DataDefinition.ParameterFields["@a_startid_product"].ApplyCurrentValues(param);
				param.Clear();
				param.Add(discreteValue_endid_product);
				source.DataDefinition.ParameterFields["@a_endid_product"].ApplyCurrentValues(param);
			}
			else if(this.ddlPrint.SelectedIndex==2)
			{
				CrystalDecisions.Shared.ParameterDiscreteValue discreteValue_startid_productclass=new CrystalDecisions.Shared.ParameterDiscreteValue();
				CrystalDecisions.Shared.ParameterDiscreteValue discreteValue_endid_productclass=new CrystalDecisions.Shared.ParameterDiscreteValue();
				discreteValue_startid_productclass.Value=this.txtProductClass1.Text;
				discreteValue_endid_productclass.Value=this.txtProductClass2.Text;
				param.Clear();
				param.Add(discreteValue_startid_productclass);
				source.DataDefinition.ParameterFields["@a_startid_productclass"].ApplyCurrentValues(param);
				param.Clear();
				param.Add(discreteValue_endid_productclass);
				source.DataDefinition.ParameterFields["@a_endid_productclass"].ApplyCurrentValues(param);
			}
			#endregion

			#region 传递参数@a_startmonth @a_startyear @a_endmonth @a_endyear	
			CrystalDecisions.Shared.ParameterValues valueMonth=new CrystalDecisions.Shared.ParameterValues();
			CrystalDecisions.Shared.ParameterDiscreteValue discreteValue_startmonth=new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue discreteValue_endmonth=new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue discreteValue_startyear=new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue discreteValue_endyear=new CrystalDecisions.Shared.ParameterDiscreteValue();

			// Uses the same defaults as the Have* checks (month 1, year 1900), so the report
			// covers exactly the range that was checked for data.
			discreteValue_startmonth.Value=this.txtMonth1.Text==""?1:int.Parse(this.txtMonth1.Text);
			discreteValue_endmonth.Value=int.Parse(this.txtMonth2.Text);
			discreteValue_startyear.Value=this.txtYear1.Text==""?1900:int.Parse(this.txtYear1.Text);
			discreteValue_endyear.Value=int.Parse(this.txtYear2.Text);

			valueMonth.Add(discreteValue_startmonth);
			source.DataDefinition.ParameterFields["@a_startmonth"].ApplyCurrentValues(valueMonth);
			valueMonth.Clear();
			valueMonth.Add(discreteValue_endmonth);
			source.DataDefinition.ParameterFields["@a_endmonth"].ApplyCurrentValues(valueMonth);
			valueMonth.Clear();
			valueMonth.Add(discreteValue_startyear);
			source.DataDefinition.ParameterFields["@a_startyear"].ApplyCurrentValues(valueMonth);
			valueMonth.Clear();
			valueMonth.Add(discreteValue_endyear);
			source.DataDefinition.ParameterFields["@a_endyear"].ApplyCurrentValues(valueMonth);
			#endregion

			return source;
		}

		#endregion

		#region 判断传进参数是否为空
		/// <summary>
		/// Validates in a fixed order and stops at the first problem, alerting and putting the
		/// cursor in that box. The order is end client ID, then end product ID or end class for
		/// modes 1 and 2, then end year, end month, and finally the start year and start month.
		/// </summary>
		private bool InspectData()
		{
			#region 判断传进参数是否为空
			if(this.txtClientID2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束客户编号不能为空！");
				JSUtil.Focus(this,"document.all.txtClientID2");
				return false;
			}
			if(this.ddlPrint.SelectedIndex==1)
			{
				if(this.txtProductID2.Text=="")
				{
					JSUtil.Alert(this,"结束产品编号不能为空！");
					JSUtil.Focus(this,"document.all.txtProductID2");
					return false;
				}
			}
			else if(this.ddlPrint.SelectedIndex==2)
			{
				if(this.txtProductClass2.Text=="")
				{
					JSUtil.Alert(this,"结束产品类别不能为空！");
					JSUtil.Focus(this,"document.all.txtProductClass2");
					return false;
				}
			}

			#endregion

			#region 结束年时，判断输入是否非法
			if(this.txtYear2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束年份不能为空！");
				JSUtil.Focus(this,"document.all.txtYear2");
				return false;
			}
			else
			{
				if (IVUtil.InspectYear(this.txtYear2.Text.ToString().Trim())==false)
				{
					JSUtil.Alert(this,"年份输入错误！");
					// Selects the field's text through JAUtil rather than only focusing it.
					JAUtil.Select(this,"document.all.txtYear2");
					return false;
				}
			}
			#endregion
			#region 结束月时，判断输入是否非法
			if(this.txtMonth2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束月份不能为空！");
				JSUtil.Focus(this,"document.all.txtMonth2");
				return false;
			}
			else
			{
				if (IVUtil.InspectMonth(this.txtMonth2.Text.ToString().Trim())==false)
				{
					JSUtil.Alert(this,"月份输入错误！");
					JAUtil.Select(this,"document.all.txtMonth2");
					return false;
				}
			}
			#endregion

			// Start year and start month are optional and are checked only when non-empty; when
			// empty, the callers fall back to 1900 and 1.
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
		#endregion

		#region 打印方式为：按 客户编号 打印时，为飚翩是灰色，不可用
		/// <summary>
		/// Hides and disables every product ID and product class label and box; each mode handler
		/// calls this first and then turns on only what its mode needs.
		/// </summary>
		private void InEnabledProductIDClass()
		{
			this.LabProductClass1.Visible=false;
			this.LabProductClass2.Visible=false;
			this.LabProductID1.Visible=false;
			this.LabProductID2.Visible=false;
			this.txtProductClass1.Visible=false;
			this.txtProductClass2.Visible=false;
			this.txtProductID1.Visible=false;
			this.txtProductID2.Visible=false;

			this.LabProductClass1.Enabled=false;
			this.LabProductClass2.Enabled=false;
			this.LabProductID1.Enabled=false;
			this.LabProductID2.Enabled=false;
			this.txtProductClass1.Enabled=false;
			this.txtProductClass2.Enabled=false;
			this.txtProductID1.Enabled=false;
			this.txtProductID2.Enabled=false;
		}

		/// <summary>
		/// Shows and enables the product ID fields for mode 1.
		/// </summary>
		private void EnabledProductID()
		{
			this.LabProductID1.Visible=true;
			this.LabProductID2.Visible=true;
			this.txtProductID1.Visible=true;
			this.txtProductID2.Visible=true;

			this.LabProductID1.Enabled=true;
			this.LabProductID2.Enabled=true;
			this.txtProductID1.Enabled=true;
			this.txtProductID2.Enabled=true;
		}

		/// <summary>
		/// Shows the product ID fields without enabling them; used for mode 0 after
		/// InEnabledProductIDClass, so they appear but stay disabled.
		/// </summary>
		private void VisibleProductID()
		{
			this.LabProductID1.Visible=true;
			this.LabProductID2.Visible=true;
			this.txtProductID1.Visible=true;
			this.txtProductID2.Visible=true;
		}

		/// <summary>
		/// Shows and enables the product class fields for mode 2, while the product ID fields stay
		/// hidden.
		/// </summary>
		private void EnabledProductClass()
		{
			this.LabProductClass1.Visible=true;
			this.LabProductClass2.Visible=true;
			this.txtProductClass1.Visible=true;
			this.txtProductClass2.Visible=true;

			this.LabProductClass1.Enabled=true;
			this.LabProductClass2.Enabled=true;
			this.txtProductClass1.Enabled=true;
			this.txtProductClass2.Enabled=true;
		}
		#endregion
		
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches succeedclient_main_Init to Init before base.OnInit raises
		/// that event, so the handler runs during this request; swapping the two calls would skip
		/// it.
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlPrint.SelectedIndexChanged += new System.EventHandler(this.ddlPrint_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init+=new EventHandler(succeedclient_main_Init);


		}
		#endregion

		/// <summary>
		/// Runs on a postback after the dropdown changes. Mode 0 leaves product ID visible but
		/// disabled, mode 1 enables product ID, and mode 2 shows product class and hides product
		/// ID.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(this.ddlPrint.SelectedIndex)
			{
				case 0:
					this.InEnabledProductIDClass();
					this.VisibleProductID();
					break;
				case 1:
					this.InEnabledProductIDClass();
					this.EnabledProductID();
					break;
				case 2:
					this.InEnabledProductIDClass();
					this.EnabledProductClass();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Identifies the button by comparing sender.ToString() with fixed text, so the button IDs
		/// btnExit, btnOK and btnHelp must match exactly.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				// Closes the parent window through script and returns before the other button
				// checks.
				JSUtil.CloseParent(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{ 
					this.DealWithPrint();
			}
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help falls through three levels: first the static page under help in the
				// application folder, then the CommonPage help viewer if DBUtil.IsHelpExists
				// reports an entry, and otherwise an alert with the text from
				// ZenberiaDataBase().Info(1400).
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Statistics\\succeedclient.htm"))
				{
					JSUtil.OpenIEWindowRight (this,Request.ApplicationPath + "/help/SalesOrder/Statistics/succeedclient.htm", 250);					
					return;
				}
				else
				{
					if(DBUtil.IsHelpExists("SalesOrder/Statistics/succeedclient.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/succeedclient.aspx",250);
						return;
					}
					else
					{				
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
						return;
					}

				}
				
			}
		}
		/// <summary>
		/// Runs on every request, postbacks included. It adds OnDblClick attributes that call page
		/// script functions, and resets the product fields to the mode-0 layout (product ID shown
		/// but disabled, class hidden).
		/// </summary>
		private void succeedclient_main_Init(object sender, EventArgs e)
		{
			this.txtClientID1.Attributes.Add("OnDblClick","DblClickClientID()");
			this.txtClientID2.Attributes.Add("OnDblClick","DblClickClientID()");
			this.txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			this.txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");
			this.txtProductClass1.Attributes.Add("OnDblClick","DblClickProductClass()");
			this.txtProductClass2.Attributes.Add("OnDblClick","DblClickProductClass()");
			this.txtCurrency.Attributes.Add("OnDblClick","DblClickCurrency()");
			
			InEnabledProductIDClass();
			VisibleProductID();
		}
	}
}
