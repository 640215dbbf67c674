/*
 * Builds one of three Crystal Reports of salesperson results over a year/month span: by
 * salesperson range, by salesperson and product number, or by salesperson and product class, as
 * chosen in ddlPrint. A print request comes from the OK button or an OnEnterPress query flag. It
 * runs InspectData, then a Have* method that calls the matching stored procedure to see whether
 * any row exists. Only then is the .rpt loaded, filled by SetParameters and stored in session for
 * the common print page. Values picked in lookups come back through session keys and the clickedid
 * query value.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.SalesOrder.Statistics 
{
	/// <summary>
	/// succeedpersonnel_main 的摘要说明。
	/// </summary>
	public class succeedpersonnel_main : System.Web.UI.Page
	{
		#region 声明变量
		/// <summary>
		/// One connection per page instance, built from the BrametraSqlConnectionString app
		/// setting. Each Have* method opens it before its command runs and closes it on both the
		/// normal and the error return.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtSalesID2;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtSalesID1;
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label LabProductID1;
		protected System.Web.UI.WebControls.Label LabProductID2;
		protected System.Web.UI.WebControls.TextBox txtProductID1;
		protected System.Web.UI.WebControls.TextBox txtProductID2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		/// <summary>
		/// End year and month are required. A start year or month may be left empty; queries and
		/// report parameters then use 1900 and month 1.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		/// <summary>
		/// The index picks the report: 0 is salesperson only, 1 adds a product number range and 2
		/// adds a product class range. The same index drives the box layout, the checks in
		/// InspectData and the parameters set in SetParameters.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.Label LabProductClass1;
		protected System.Web.UI.WebControls.Label LabProductClass2;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;
		#endregion

		#region Controls'Events
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs first on every request, so a value just picked in a lookup lands in its box
			// before any print step reads the boxes.
			Text_OnDlbClick();
			// A request carrying Event=OnEnterPress prints at once, as if OK were clicked. The
			// script resets the form action to the page URL without a query string, so the next
			// submit does not carry the flag again.
			if(Request.QueryString["Event"]=="OnEnterPress")
			{
				JSUtil.ExecuteBlock(this,"succeedpersonnel_main.action=\"succeedpersonnel_main.aspx\"");
				DealWithPrint();
			}
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must run first: base.OnInit raises Init, and
			// succeedpersonnel_main_Init is attached only inside InitializeComponent, so swapping
			// the two calls would skip the double-click setup and the starting layout.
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
			this.Init += new System.EventHandler(this.succeedpersonnel_main_Init);
		}
		#endregion
		/// <summary>
		/// Rebuilds the product box layout when the report type changes. InEnabledProductIDClass
		/// first hides and disables both pairs, then the pair for the new choice is turned back on.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(ddlPrint.SelectedIndex)
			{
				case(0):
					// Index 0 still shows the product number boxes but leaves them disabled, the
					// same layout succeedpersonnel_main_Init sets on first load.
					InEnabledProductIDClass();
					VisibleProductID();
					break;
				case(1):
					//产品编号
					InEnabledProductIDClass();
					EnabledProductID();
					break;
				case(2):
					//产品类别
					InEnabledProductIDClass();
                    EnabledProductClass();
					break;
				default:
					break;		
			}	
		}
		#endregion

		#region Toolbar1'Events
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, so a renamed toolbar button ID
			// falls through every branch and does nothing.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnOK")
			{
				DealWithPrint();
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help lookup order: first a static page under the application's help folder, then
				// a help entry DBUtil reports as existing. Only if neither is found does the alert
				// show the text that Info(1400) returns.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Statistics\\succeedpersonnel.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/SalesOrder/Statistics/succeedpersonnel.htm",250);
				}
				else if(DBUtil.IsHelpExists("SalesOrder/Statistics/succeedpersonnel.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/succeedpersonnel.aspx",250);
				}
				else
				{
					ZenberiaDataBase hd=new ZenberiaDataBase();
					JSUtil.Alert(this,hd.Info(1400));
				}
			}
		}
		#endregion

		#region 私有方法
		/// <summary>
		/// Completes a lookup round trip. clickedid names the TextBox to fill, and the picked value
		/// comes from whichever of the PersonnalID, BomID or ClassID session keys is set.
		/// </summary>
		private void Text_OnDlbClick()
		{
			//如果是重新选择
			if(Request.QueryString["clickedid"]!=null)
			{
				//如果用户是点击业务员编号
				if(Session["PersonnalID"]!=null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["PersonnalID"].ToString().Trim();
					// Each key is cleared after use, so a pick is applied once and does not
					// reappear on a later request. If several keys were set, the last one checked,
					// ClassID, decides the box text.
					Session["PersonnalID"]=null;
				}
				//如果用是点击产品编号
				if(Session["BomID"]!=null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["BomID"].ToString().Trim();
					Session["BomID"]=null;
				}
				//如果用是点击产品类别
				if(Session["ClassID"]!=null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["ClassID"].ToString().Trim();
					Session["ClassID"]=null;
				}
				// Resets the form action to the bare page URL, so the next submit drops clickedid
				// and does not refill the box.
				JSUtil.ExecuteBlock(this,"succeedpersonnel_main.action=\"succeedpersonnel_main.aspx\"");
			}
		}
		/// <summary>
		/// Validation must come first, because the Have* methods and SetParameters call int.Parse
		/// on the end year and month with no checks of their own.
		/// </summary>
		private void DealWithPrint()
		{
			//检验各个TEXTBOX，看看键入的值是否正确
			if(!InspectData())
				return;
			switch(ddlPrint.SelectedIndex)
			{
				case(0)://按业务员编号
					//判断在此范围内数据是否存在,如果不存在,进行提示
					DoPrint_Sales();
					break;
				case(1)://按产品编号
					DoPrint_SalesProductID();
					break;
				case(2)://按产品类别
				DoPrint_SalesProductClass();
					break;
				default:
					break;		
			}	
		}
		//生成Sales打印数据
		private void DoPrint_Sales()
		{
			// The stored-procedure check keeps an empty report from being opened. When it fails,
			// no .rpt is loaded and the request ends with the alert.
			if(!HaveSalesData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");  //如果没有数据将出现框
				return;
			}
			CrystalDecisions.CrystalReports.Engine.ReportDocument myDoc=new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			// CR1 is loaded for index 0, and CR2 and CR3 below for indexes 1 and 2. Each one gets
			// the parameters SetParameters fills for that index.
			myDoc.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/succeedpersonnel_CR1.rpt"));
			myDoc=SetParameters(myDoc);
			// The filled document is kept in session under reportSource, because the redirect ends
			// this request and the print page is served by a later one.
			Session["reportSource"]=myDoc;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		//生成SalesProductID打印数据
		private void DoPrint_SalesProductID()
		{
			if(!HaveSalesProductID())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			CrystalDecisions.CrystalReports.Engine.ReportDocument myDoc=new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			myDoc.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/succeedpersonnel_CR2.rpt"));
			myDoc=SetParameters(myDoc);
			Session["reportSource"]=myDoc;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		//生成SalesProductClass打印数据
		private void DoPrint_SalesProductClass()
		{
			if(!HaveSalesProductClass())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			CrystalDecisions.CrystalReports.Engine.ReportDocument myDoc=new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			myDoc.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/succeedpersonnel_CR3.rpt"));
			myDoc=SetParameters(myDoc);
			Session["reportSource"]=myDoc;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		//判断在Sales此范围内有无数据
		private bool HaveSalesData()
		{
			// Returns true when XS_Statistics_successpersonnel yields at least one row for the
			// current inputs. Only the first row is read, so the result is a presence test, not a
			// count.
			bool mybool=false;
			System.Data.SqlClient.SqlDataReader sdr;
			System.Data.SqlClient.SqlCommand cmd=new System.Data.SqlClient.SqlCommand("XS_Statistics_successpersonnel",sqlConnection1);
			cmd.CommandType=System.Data.CommandType.StoredProcedure;
			cmd.Parameters.Add("@a_type",System.Data.SqlDbType.Char,1);
			// @a_type is the radio index plus one as a single char: the first item gives "1" and
			// the second "2". With nothing selected the index is -1, and "0" is sent.
			int intselect=this.RadioButtonList1.SelectedIndex;
			intselect+=1;
			cmd.Parameters["@a_type"].Value=intselect.ToString();
			cmd.Parameters.Add("@a_startid",System.Data.SqlDbType.NVarChar, 8);
			cmd.Parameters["@a_startid"].Value=txtSalesID1.Text;
			cmd.Parameters.Add("@a_endid",System.Data.SqlDbType.NVarChar, 8);
			cmd.Parameters["@a_endid"].Value=txtSalesID2.Text;
			cmd.Parameters.Add("@a_startmonth",System.Data.SqlDbType.SmallInt);
			// Blank starts mean from the earliest period. For example, a blank start with an end
			// of 2005/6 queries 1900/1 through 2005/6.
			if(txtMonth1.Text.ToString().Equals(""))
			{
				cmd.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				cmd.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			cmd.Parameters.Add("@a_endmonth",System.Data.SqlDbType.SmallInt);
			// The end month and end year are parsed without a check here. InspectData runs first
			// and rejects an empty or invalid value, and a start value that is not a number.
			cmd.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			cmd.Parameters.Add("@a_startyear",System.Data.SqlDbType.SmallInt);
			if(txtYear1.Text.ToString().Equals(""))
			{
				cmd.Parameters["@a_startyear"].Value=1900;
			}
			else
			{
				cmd.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			}
			cmd.Parameters.Add("@a_endyear",System.Data.SqlDbType.SmallInt);
			cmd.Parameters["@a_endyear"].Value=int.Parse(txtYear2.Text);
			// Open runs outside the try, so only a failing ExecuteReader reaches the alert below.
			cmd.Connection.Open();
			try
			{
				sdr=cmd.ExecuteReader();
			}
			catch(Exception e1)
			{
				// On error the message is shown with a request to check the stored procedure, the
				// connection is closed and false is returned. The caller then also queues its
				// no-data alert.
				JSUtil.Alert(this,e1.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return mybool;
			}
			if(sdr.Read())
			{
				mybool=true;
			}
			// The reader is closed before the connection on the normal path, so both are released
			// before the result is returned.
			sdr.Close();
			cmd.Connection.Close();
			return mybool;
		}
		//判断在SalesProductID此范围内有无数据
		private bool HaveSalesProductID()
		{
			// Same presence test as HaveSalesData, run against
			// XS_Statistics_successpersonnel_product, with the product number bounds added as
			// values of up to 20 characters.
			bool mybool=false;
			System.Data.SqlClient.SqlDataReader sdr;
			System.Data.SqlClient.SqlCommand cmd=new System.Data.SqlClient.SqlCommand("XS_Statistics_successpersonnel_product",sqlConnection1);
			cmd.CommandType=System.Data.CommandType.StoredProcedure;
			cmd.Parameters.Add("@a_type",System.Data.SqlDbType.Char,1);
			int intselect=this.RadioButtonList1.SelectedIndex;
			intselect+=1;
			cmd.Parameters["@a_type"].Value=intselect.ToString(); 
			cmd.Parameters.Add("@a_startid",System.Data.SqlDbType.NVarChar, 8);
			cmd.Parameters["@a_startid"].Value=txtSalesID1.Text;
			cmd.Parameters.Add("@a_endid",System.Data.SqlDbType.NVarChar, 8);
			cmd.Parameters["@a_endid"].Value=txtSalesID2.Text;
			cmd.Parameters["@a_type"].Value=intselect.ToString(); 
			// The product bounds are passed as typed, and they may be empty, because InspectData
			// checks only the end box and only for index 1.
			cmd.Parameters.Add("@a_startid_product",System.Data.SqlDbType.NVarChar,20);
			cmd.Parameters["@a_startid_product"].Value=txtProductID1.Text;
			cmd.Parameters.Add("@a_endid_product",System.Data.SqlDbType.NVarChar,20);
			cmd.Parameters["@a_endid_product"].Value=txtProductID2.Text;
			cmd.Parameters.Add("@a_startmonth",System.Data.SqlDbType.SmallInt);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				cmd.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				cmd.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			cmd.Parameters.Add("@a_endmonth",System.Data.SqlDbType.SmallInt);
			cmd.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			cmd.Parameters.Add("@a_startyear",System.Data.SqlDbType.SmallInt);
			if(txtYear1.Text.ToString().Equals(""))
			{
				cmd.Parameters["@a_startyear"].Value=1900;
			}
			else
			{
				cmd.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			}
			cmd.Parameters.Add("@a_endyear",System.Data.SqlDbType.SmallInt);
			cmd.Parameters["@a_endyear"].Value=int.Parse(txtYear2.Text);
			cmd.Connection.Open();
			try
			{
				sdr=cmd.ExecuteReader();
			}
			catch(Exception e1)
			{
				JSUtil.Alert(this,e1.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return mybool;
			}
			if(sdr.Read())
			{
				mybool=true;
			}
			sdr.Close();
			cmd.Connection.Close();
			return mybool;
		}
		//判断在SalesProductClass此范围内有无数据
		private bool HaveSalesProductClass()
		{
			// Same presence test as HaveSalesData, run against
			// XS_Statistics_successpersonnel_productclass, with the product class bounds added as
			// values of up to 16 characters.
			bool mybool=false;
			System.Data.SqlClient.SqlDataReader sdr;
			System.Data.SqlClient.SqlCommand cmd=new System.Data.SqlClient.SqlCommand("XS_Statistics_successpersonnel_productclass",sqlConnection1);
			cmd.CommandType=System.Data.CommandType.StoredProcedure;
			cmd.Parameters.Add("@a_type",System.Data.SqlDbType.Char,1);
			int intselect=this.RadioButtonList1.SelectedIndex;
			intselect+=1;
			cmd.Parameters["@a_type"].Value=intselect.ToString(); 
			cmd.Parameters.Add("@a_startid",System.Data.SqlDbType.NVarChar, 8);
			cmd.Parameters["@a_startid"].Value=txtSalesID1.Text;
			cmd.Parameters.Add("@a_endid",System.Data.SqlDbType.NVarChar, 8);
			cmd.Parameters["@a_endid"].Value=txtSalesID2.Text;
			cmd.Parameters["@a_type"].Value=intselect.ToString(); 
			// The class bounds come straight from the boxes, and the start box may be empty. The
			// same values are passed to the report in SetParameters.
			cmd.Parameters.Add("@a_startid_productclass",System.Data.SqlDbType.NVarChar,16);
			cmd.Parameters["@a_startid_productclass"].Value=txtProductClass1.Text;
			cmd.Parameters.Add("@a_endid_productclass",System.Data.SqlDbType.NVarChar,16);
			cmd.Parameters["@a_endid_productclass"].Value=txtProductClass2.Text;
			cmd.Parameters.Add("@a_startmonth",System.Data.SqlDbType.SmallInt);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				cmd.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				cmd.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			cmd.Parameters.Add("@a_endmonth",System.Data.SqlDbType.SmallInt);
			cmd.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			cmd.Parameters.Add("@a_startyear",System.Data.SqlDbType.SmallInt);
			if(txtYear1.Text.ToString().Equals(""))
			{
				cmd.Parameters["@a_startyear"].Value=1900;
			}
			else
			{
				cmd.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			}
			cmd.Parameters.Add("@a_endyear",System.Data.SqlDbType.SmallInt);
			cmd.Parameters["@a_endyear"].Value=int.Parse(txtYear2.Text);
			cmd.Connection.Open();
			try
			{
                sdr=cmd.ExecuteReader();
			}
			catch(Exception e1)
			{
				JSUtil.Alert(this,e1.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
                return mybool;
            }
            if(sdr.Read())
			{
				mybool=true;
			}
			sdr.Close();
			cmd.Connection.Close();
			return mybool;
		}
		/// <summary>
		/// Fills the report parameters in place on the loaded document and returns that same
		/// instance. The stored-procedure parameters repeat the values the Have* check just used,
		/// so the printed data covers the range found to have rows.
		/// </summary>
		private CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
		{
			#region 给表头的各个标签赋值 "打印者"
			CrystalDecisions.Shared.ParameterValues mypvs=new CrystalDecisions.Shared.ParameterValues();
			CrystalDecisions.Shared.ParameterDiscreteValue dis=new CrystalDecisions.Shared.ParameterDiscreteValue();
			// Looks up the post name of the account in Session uid, with single quotes doubled so
			// the account text stays inside the SQL literal.
			string strsql=@"select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
			DBZenberia mydb=new DBZenberia();
			// With no matching row the printer label is empty. If several rows match, only the
			// first row's first column is used.
			if(mydb.ExecuteSelectCommand(strsql,"基础信息_岗位编号")>0)
			{
				dis.Value=mydb.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}			
			else
				dis.Value="";
			// mypvs is shared and cleared before each later Add, so each ApplyCurrentValues call
			// passes only the newest value. The year and month parameters use a separate
			// collection, mypvs1, handled the same way.
			mypvs.Add(dis);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(mypvs);
			#endregion
			#region 传参数类型到存储过程
			CrystalDecisions.Shared.ParameterDiscreteValue disa=new CrystalDecisions.Shared.ParameterDiscreteValue();
			int intselect=this.RadioButtonList1.SelectedIndex;
			intselect+=1;
			// Same encoding as the Have* methods: radio index plus one, so the report and the
			// check query receive the same type code.
			disa.Value=intselect.ToString();
			mypvs.Clear();
			mypvs.Add(disa);
			source.DataDefinition.ParameterFields["@a_type"].ApplyCurrentValues(mypvs);	
			#endregion
			#region 传默认值 打印范围
			dis=new CrystalDecisions.Shared.ParameterDiscreteValue();
			// The range caption uses the raw box text, not the defaulted values. Blank starts with
			// an end of 2005/6 print the year/month part as " /--2005/6".
			switch(ddlPrint.SelectedIndex)
			{
				case(0):
					dis.Value="[销售员编号： "+this.txtSalesID1.Text+"--"+this.txtSalesID2.Text+"]"+
					"[年/月： "+this.txtYear1.Text+"/"+this.txtMonth1.Text+"--"+this.txtYear2.Text+"/"+this.txtMonth2.Text+"]";
					break;
				case(1):
					dis.Value="[产品编号： "+this.txtProductID1.Text+"--"+this.txtProductID2.Text+"]"+
					"[销售员编号： "+this.txtSalesID1.Text+"--"+this.txtSalesID2.Text+"]"+
					"[年/月： "+this.txtYear1.Text+"/"+this.txtMonth1.Text+"--"+this.txtYear2.Text+"/"+this.txtMonth2.Text+"]";
					break;
				case(2):
					dis.Value="[产品类别： "+this.txtProductClass1.Text+"--"+this.txtProductClass2.Text+"]"+
						"[销售员编号： "+this.txtSalesID1.Text+"--"+this.txtSalesID2.Text+"]"+
						"[年/月： "+this.txtYear1.Text+"/"+this.txtMonth1.Text+"--"+this.txtYear2.Text+"/"+this.txtMonth2.Text+"]";						
					break;
			}
			// If ddlPrint matched no case, dis is a fresh empty value and the caption parameter
			// receives it unchanged.
			mypvs.Clear();
			mypvs.Add(dis);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(mypvs);
			#endregion
			#region 传参数到存储过程 业务员编号
			CrystalDecisions.Shared.ParameterDiscreteValue dis1=new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue dis2=new CrystalDecisions.Shared.ParameterDiscreteValue();
			// The salesperson bounds are applied for every report type, since all three stored
			// procedures take them.
			dis1.Value=this.txtSalesID1.Text;
			dis2.Value=this.txtSalesID2.Text;
			mypvs.Clear();
			mypvs.Add(dis1);
			source.DataDefinition.ParameterFields["@a_startid"].ApplyCurrentValues(mypvs);	
			mypvs.Clear();
			mypvs.Add(dis2);
			source.DataDefinition.ParameterFields["@a_endid"].ApplyCurrentValues(mypvs);			
			#endregion
			#region SalesProductID
			// The product or class bounds are applied only for index 1 or 2, matching the report
			// file loaded for that index. For index 0 neither pair is passed.
			if(this.ddlPrint.SelectedIndex==1)
			{
				CrystalDecisions.Shared.ParameterDiscreteValue dis3=new CrystalDecisions.Shared.ParameterDiscreteValue();
				CrystalDecisions.Shared.ParameterDiscreteValue dis4=new CrystalDecisions.Shared.ParameterDiscreteValue();
				dis3.Value=this.txtProductID1.Text;
				dis4.Value=this.txtProductID2.Text;
				mypvs.Clear();
				mypvs.Add(dis3);
				source.DataDefinition.ParameterFields["@a_startid_product"].ApplyCurrentValues(mypvs);	
				mypvs.Clear();
				mypvs.Add(dis4);
				source.DataDefinition.ParameterFields["@a_endid_product"].ApplyCurrentValues(mypvs);			
			}
			else if(this.ddlPrint.SelectedIndex==2)
			{
				CrystalDecisions.Shared.ParameterDiscreteValue dis5=new CrystalDecisions.Shared.ParameterDiscreteValue();
				CrystalDecisions.Shared.ParameterDiscreteValue dis6=new CrystalDecisions.Shared.ParameterDiscreteValue();
				dis5.Value=this.txtProductClass1.Text;
				dis6.Value=this.txtProductClass2.Text;
				mypvs.Clear();
				mypvs.Add(dis5);
				source.DataDefinition.ParameterFields["@a_startid_productclass"].ApplyCurrentValues(mypvs);	
				mypvs.Clear();
				mypvs.Add(dis6);
				source.DataDefinition.ParameterFields["@a_endid_productclass"].ApplyCurrentValues(mypvs);			
			}
			#endregion
			#region 传参数到存储过程 年份月份
			//传年份、月份到存储过程
			CrystalDecisions.Shared.ParameterValues mypvs1=new CrystalDecisions.Shared.ParameterValues();
			CrystalDecisions.Shared.ParameterDiscreteValue dis3a=new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue dis4b=new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue dis5c=new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue dis6d=new CrystalDecisions.Shared.ParameterDiscreteValue();
			// Start month and year default to 1 and 1900 exactly as in the Have* methods, so the
			// report query covers the same period as the presence check.
			if(txtMonth1.Text=="")
				dis3a.Value=1;
			else
				dis3a.Value=int.Parse(txtMonth1.Text);						
			dis4b.Value=int.Parse(txtMonth2.Text);
			if(txtYear1.Text=="")
				dis5c.Value=1900;
			else
				dis5c.Value=int.Parse(txtYear1.Text);
			dis6d.Value=int.Parse(txtYear2.Text);									
			// This second collection is cleared before each later Add, so each parameter receives
			// exactly one current value.
			mypvs1.Add(dis3a);
			source.DataDefinition.ParameterFields["@a_startmonth"].ApplyCurrentValues(mypvs1);	
			mypvs1.Clear();
			mypvs1.Add(dis4b);
			source.DataDefinition.ParameterFields["@a_endmonth"].ApplyCurrentValues(mypvs1);	
			mypvs1.Clear();
			mypvs1.Add(dis5c);
			source.DataDefinition.ParameterFields["@a_startyear"].ApplyCurrentValues(mypvs1);	
			mypvs1.Clear();
			mypvs1.Add(dis6d);
			source.DataDefinition.ParameterFields["@a_endyear"].ApplyCurrentValues(mypvs1);	
			#endregion
			// The same document that came in is returned, now with its parameter values filled.
			return source;
		}

		/// <summary>
		/// Checks the end salesperson number, the end product or class number for the chosen
		/// report, and the end year and month. It alerts and focuses the first failing box and
		/// returns false. A given start year or month must be valid too; start-to-end order is not
		/// checked.
		/// </summary>
		private bool InspectData()
		{
			#region 检验各个TEXTBOX，看看键入的值是否正确（Sales，SalesProductID，SalesProductClass分别设置）
			//检验业务员编号
			if(txtSalesID2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this, "结束业务员编号不能为空！");
				JSUtil.Focus(this,"document.all.txtSalesID2");
				return false;
			}
			// Only the end box of the pair that matches ddlPrint is required. The other pair is
			// not checked even if it holds text.
			if(this.ddlPrint.SelectedIndex==1)
			{
				if(txtProductID2.Text =="")
				{
					JSUtil.Alert(this,"结束产品编号不能为空！"	);
					JSUtil.Focus(this,"document.all.txtProductID2");
					return false;
				}
			} 
			else if(this.ddlPrint.SelectedIndex==2)
			{
				if(txtProductClass2.Text=="")
				{
					JSUtil.Alert(this,"结束产品类别不能为空！");
					JSUtil.Focus(this,"document.all.txtProductClass2");
					return false;
				}
			}
			//检验基础信息年份
			if(txtYear2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this, "结束年份不能为空！");
				JSUtil.Focus(this,"document.all.txtYear2");
				return false;
			} 
			//检验基础信息年份是否输入正确的年份
			if(!IVUtil.InspectYear(txtYear2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this, "年份输入错误！");
				JAUtil.Select(this, "document.all.txtYear2");
				return false;
			}
			//检验基础信息月份
			if(txtMonth2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this, "结束月份不能为空！");
				JSUtil.Focus(this,"document.all.txtMonth2");
				return false;
			} 
			//检验基础信息月份是否输入正确的月份
			if(!IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this, "月份输入错误！");
				JAUtil.Select(this, "document.all.txtMonth2");
				return false;
			}
			#endregion
			// Start year and month are format-checked only when non-empty, because empty starts
			// are later replaced by 1900 and month 1.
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
		#region 屏蔽产品编号/类别
		/// <summary>
		/// Hides and disables both product pairs. The layout methods below turn one pair back on,
		/// so this runs first in each layout change.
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
		#endregion
		#region 启用产品编号
		/// <summary>
		/// Shows and enables the product number pair, used for index 1.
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
		#endregion
		#region 显示产品编号
		/// <summary>
		/// Shows the product number pair but leaves the Enabled setting alone. After
		/// InEnabledProductIDClass the pair is visible yet disabled.
		/// </summary>
		private void VisibleProductID()
		{
			this.LabProductID1.Visible=true;
			this.LabProductID2.Visible=true;
			this.txtProductID1.Visible=true;
			this.txtProductID2.Visible=true;
		}
		#endregion
		#region 显示产品类别
		/// <summary>
		/// Shows and enables the product class pair, used for index 2.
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
		/// <summary>
		/// Runs on Init for every request. It adds OnDblClick attributes that name a script
		/// function for each kind of box: salesperson, product number or product class.
		/// </summary>
		private void succeedpersonnel_main_Init(object sender, System.EventArgs e)
		{
			this.txtSalesID1.Attributes.Add("OnDblClick", "DblClickSalesID()");
			this.txtSalesID2.Attributes.Add("OnDblClick", "DblClickSalesID()");
			this.txtProductID1.Attributes.Add("OnDblClick", "DblClickProductID()");
			this.txtProductID2.Attributes.Add("OnDblClick", "DblClickProductID()");
			this.txtProductClass1.Attributes.Add("OnDblClick", "DblClickProductClass()");
			this.txtProductClass2.Attributes.Add("OnDblClick", "DblClickProductClass()");
			// Sets the starting layout used for index 0: product number boxes visible but
			// disabled, and class boxes hidden.
			InEnabledProductIDClass();
			VisibleProductID();
		}
      
		#endregion

	}
}
