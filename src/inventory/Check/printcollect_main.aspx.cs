/*
 * Prints a stock-count summary for a 盘点单号 range, limited to one year and month. Double-clicking a
 * range box posts its key through HiddenCommon. Page_Load saves the key in ViewState["KindCommon"]
 * and opens checknumber_choose.aspx. On a later postback it copies Session["thingNumber"] into the
 * matching box. The OK button validates the inputs, then loads printcollectReport1.rpt, builds a
 * number, year and month filter, and fills the 打印者, 选择范围, bName and bCost parameters. It then
 * stores the document in Session["reportSource"] and redirects to the shared print page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using brametra;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.CrystalReports.Engine;
namespace brametra.inventory.Check
{
	public class printcollect_main : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtStartNumber;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.TextBox txtEndNumber;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{

			#region 网页载入时的权限检查代码，由系统产生
			// A session without a uid is sent to the login page, and Response.End stops the rest
			// of the request from running.
			if(  Session[ "uid" ] == null || Session[ "uid" ].ToString() == ""  )
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" ) ;
				Response.End();
				return;

			}

			#endregion 网页载入时的权限检查代码


			
			if(!IsPostBack)
			{
				txtStartNumber.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('开始编号')");
				txtEndNumber.Attributes.Add("OnDblClick","TextBoxCommon_OnDblClick('结束编号')");
				// On first load, year and month default to the server's current values. The month
				// has no leading zero, for example 3 rather than 03.
				txtYear.Text=DateTime.Now.Year.ToString();
				txtMonth.Text=DateTime.Now.Month.ToString();
			}
			// Page_Load returns whenever KindCommon is set, even if the key matches neither case.
			// The HiddenCommon branch therefore never runs on that postback.
			if(Session["thingNumber"]!=null)
			{	
				if(ViewState["KindCommon"]!=null)
				{
					switch(ViewState["KindCommon"].ToString())
					{
						case "开始编号":
						{
							// Here thingNumber is always read with ToString. This page's chooser
							// is only checknumber_choose.aspx, so no array cast is needed.
							txtStartNumber.Text=Session["thingNumber"].ToString();
							ViewState["KindCommon"]=null;
							Session["thingNumber"]=null;
						}
							break;
						case "结束编号":
						{
							txtEndNumber.Text=Session["thingNumber"].ToString();
							ViewState["KindCommon"]=null;
							Session["thingNumber"]=null;
						}
							break;
					}
					return;
				}
			}

			// Both keys open the same chooser. Only KindCommon tells the next postback which box
			// to fill.
			if(Request["HiddenCommon"]!=null &&Request["HiddenCommon"]!="")
			{
				switch(Request["HiddenCommon"])
				{
					case "结束编号":
						ViewState["KindCommon"]=Request["HiddenCommon"];
						JSUtil.OpenDialog(this,"checknumber_choose.aspx",380,500,"printcollect_main");
						break;
					case "开始编号":
						ViewState["KindCommon"]=Request["HiddenCommon"];
						JSUtil.OpenDialog(this,"checknumber_choose.aspx",380,500,"printcollect_main");
						break;
					default:
						break;
				}
			}


		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{


			if( sender.ToString() == "ToolbarButton - btnExit" )
			{
				JSUtil.CloseWindow(this) ;
				return;
			}

			if( sender.ToString() =="ToolbarButton - btnOK" )//btnOK
			{

				#region 输入参数检查代码，通常是不能为空的文本框，由系统产生 

				if( txtYear.Text.Trim() == "" )
				{
					JSUtil.Alert( this , "年份不能为空！" );
					return;
				}
				try
				{
					// The parsed value is discarded. This only rejects year text that is not an
					// integer, and the text itself is what goes into the formula.
					Int32.Parse(txtYear.Text);
				}
				catch
				{
					JSUtil.Alert( this , "年份类型出错！" );
					return;
				}

				if( txtMonth.Text.Trim()== "" )
				{
					JSUtil.Alert( this , "月份不能为空！" );
					return;
				}
				int month;
				try
				{					
					// Only 1 to 12 are accepted. For example, 0 or 13 get the range alert, and
					// non-numeric text gets the type alert from the catch.
					month=Int32.Parse(txtMonth.Text);
					if( month > 12 ||month< 1)
					{
						JSUtil.Alert( this , "月份输入不对！" );
						return;
					}
				}
				catch
				{
					JSUtil.Alert( this , "月份类型出错！" );
					return;
				}

				if( txtEndNumber.Text.Trim() == "" )
				{
					JSUtil.Alert( this , "结束 盘点单号不能为空！" );
					return;
				}
				// CompareTo is a culture-sensitive string comparison, not a numeric one. Start 9
				// with end 10 is rejected because "10" sorts before "9". An empty start always
				// passes.
				if(txtEndNumber.Text.CompareTo(txtStartNumber.Text)<0)
				{				
					JSUtil.Alert(this,"范围出错，结束盘点单号必须大于起始盘点单号！");
					return;
				}

				#endregion 输入参数检查代码


				#region 打开报表的代码，由系统产生，若不需要，请删除

				ReportDocument crReportDocument = new ReportDocument();


				crReportDocument.Load( Server.MapPath(Request.ApplicationPath + "/inventory/Check/printcollectReport1.rpt")) ;

				// Quotes in the numbers are doubled for the single-quoted Crystal literals. Year
				// and month are appended unquoted as numbers, so with month 3 the formula ends
				// with month({仓储库存_盘点数量.盘点日期}) = 3.
				crReportDocument.DataDefinition.GroupSelectionFormula="{仓储库存_盘点数量.盘点单号}>='"
				+txtStartNumber.Text.Replace("'","''")+"' and   {仓储库存_盘点数量.盘点单号}<='"+txtEndNumber.Text.Replace("'","''")+"'";
				crReportDocument.DataDefinition.GroupSelectionFormula = crReportDocument.DataDefinition.GroupSelectionFormula
					+ " and  year({仓储库存_盘点数量.盘点日期}) = " + txtYear.Text;
				crReportDocument.DataDefinition.GroupSelectionFormula = crReportDocument.DataDefinition.GroupSelectionFormula
					+ "  and  month({仓储库存_盘点数量.盘点日期}) =  " + txtMonth.Text;

				ParameterValues crParameters = new ParameterValues();
				ParameterDiscreteValue crParameter = new ParameterDiscreteValue();
				// This default is kept when the post-name lookup below returns no row. Otherwise
				// row 0's name is used.
				crParameter.Value = "系统管理员";
				DBZenberia db=new DBZenberia();
				string sql="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session[ "uid" ].ToString().Replace("'","''")+"')";
				if( db.ExecuteSelectCommand( sql , "基础信息_岗位编号" ) > 0 )
				{
					crParameter.Value=db.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();

				}
				crParameters.Add(crParameter);
				crReportDocument.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(crParameters);
				
				crParameter = new ParameterDiscreteValue();
				crParameters = new ParameterValues();
				// RadioButtonList1 only changes the caption wording and bCost. The formula above
				// always filters on 盘点单号.
				if(RadioButtonList1.Items[0].Selected)
				{
					crParameter.Value="[盘点单号： "+txtStartNumber.Text+" --  "+txtEndNumber.Text+"]";

				}			
				if(RadioButtonList1.Items[1].Selected)
				{
					crParameter.Value="[仓库编号： "+txtStartNumber.Text+" --  "+txtEndNumber.Text+"]";

				}			
				//***选择范围的参数***
				crParameters.Add(crParameter);
				crReportDocument.DataDefinition.ParameterFields["选择范围"].ApplyCurrentValues(crParameters);

				//***显示名称的参数***
				crParameter = new ParameterDiscreteValue();
				crParameters = new ParameterValues();
				// bName takes CheckBox1.Checked directly, unlike printcheck_main, which inverts
				// its checkbox into bDisplay.
				crParameter.Value = this.CheckBox1.Checked;
				crParameters.Add( crParameter ) ;                
				crReportDocument.DataDefinition.ParameterFields["bName"].ApplyCurrentValues( crParameters ) ;

				crParameter = new ParameterDiscreteValue();
				crParameters = new ParameterValues();
				// bCost is true exactly when the first radio item is selected.
				crParameter.Value = this.RadioButtonList1.Items[0].Selected;
				
				crParameters.Add( crParameter ) ;                
				crReportDocument.DataDefinition.ParameterFields["bCost"].ApplyCurrentValues( crParameters ) ;

				// The document reaches the print page through Session, and the redirect ends the
				// request.
				Session[ "reportSource" ] = crReportDocument ;
				Response.Redirect( UIUtil.GetCommonPagePath( Request ) + "/Print/Default.htm" ) ;




				#endregion 打开报表的代码
				
			}
			if( sender.ToString()=="ToolbarButton - btnHelp"  )
			{

				#region 弹出帮助信息窗口的代码，由系统产生 

				// A static help file takes priority. Otherwise help stored through DBUtil is
				// opened via Help.aspx, or an alert is shown.
				if ( File.Exists( Server.MapPath( Request.ApplicationPath ) + "\\help\\inventory\\Check\\printcollect.htm" )  )
				{
					JSUtil.OpenIEWindowRight( this , "../../help/inventory/Check/printcollect.htm" ,  250  ) ;
					return;

				}

				if( DBUtil.IsHelpExists( "inventory/Check/printcollect.aspx"  ) )
				{
					JSUtil.OpenIEWindowRight( this , Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Check/printcollect.aspx" , 250 ) ;
					return;
				}

				JSUtil.Alert( this , "帮助不存在！" ) ;
				return;

				#endregion 

			}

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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.printcollect_main_PreRender);

		}
		#endregion

		private void printcollect_main_PreRender(object sender, System.EventArgs e)
		{
			// HiddenCommon is registered empty on every render, so a double-click key is acted on
			// for one postback only.
			RegisterHiddenField("HiddenCommon","");
		}
	}
}
