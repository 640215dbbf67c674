/*
 * Collects a document-date range and a sales-order-number range, checks them, and turns them into
 * a Crystal Reports record selection formula for printno_CR.rpt. Page_Load first sends anonymous
 * sessions to the login page, then runs the picker round trip. A double-click posts a Dbl_* hidden
 * field as "true", which sets a ViewState flag for the waiting text box and opens a dialog. A
 * later postback that finds Session["ChooseDateTime"] or Session["strSaleOrderID"] copies that
 * value into the flagged box, and the PreRender handlers echo each Dbl_* field back so the cycle
 * can repeat. On Print, InspectData validates the inputs and fills strSelectTerm, and the loaded
 * report reaches the print page through Session["reportSource"].
 */
namespace brametra.SalesOrder.Order
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using Microsoft.Web.UI.WebControls ;

	public class printno_main1:System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtBeginDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtBeginID;
		protected System.Web.UI.WebControls.TextBox txtEndID;
		/// <summary>
		/// Each page instance builds its own connection from the BrametraSqlConnectionString app
		/// setting; in this class only InspectSaleOrderID uses it, opening and closing it on every
		/// call.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Crystal selection formula that InspectData builds and the Print handler extends. It
		/// starts null on every request, and the null checks before each " and " keep the first
		/// clause from getting a leading connector.
		/// </summary>
		protected string strSelectTerm=null;

		/// <summary>
		/// Returns true only when 销售订单_订单主表 has a row for this order number whose first column is
		/// non-blank; an unknown number gives false. Closing before opening lets the call run
		/// whether or not the shared connection was left open, because Close on a closed connection
		/// does nothing.
		/// </summary>
		private bool InspectSaleOrderID( string strSaleOrderID)
		{
			bool f=false;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText="select  销售订单号  from   销售订单_订单主表   where  销售订单号=@SaleOrderID   ";
			// The order number is bound as a parameter, not spliced into the SQL text.
			cmd.Parameters.Add(new SqlParameter("@SaleOrderID",(object)strSaleOrderID));
			SqlDataReader dr=cmd.ExecuteReader();
			if(dr.Read()&& dr[0].ToString().Trim()!="")
			{
				f=true;
			}
			dr.Close();
			sqlConnection1.Close();
			return f;
		}
		/// <summary>
		/// Accepts any text that Convert.ToDateTime parses under the current culture; any exception
		/// it throws turns into false.
		/// </summary>
		private bool InsDate( string strDate)
		{
			try
			{
				System.Convert.ToDateTime(strDate);
			}
			catch
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Returns -1 at the first failing check, after queuing an alert, and 0 otherwise. Begin
		/// date and begin number are optional; end date and end number are required. Example: begin
		/// date empty, end date D, begin number empty, end number X9 gives the date clause "&lt;=
		/// #D#", then " and ", then the number clause "&lt;= 'X9'".
		/// </summary>
		private int InspectData()
		{
			// 检验开始销售订单日期 
			if(txtBeginDate.Text.Trim()!="")
			{
				if(!InsDate(txtBeginDate.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的起始销售订单日期有误！");
					return -1;
				}
				// Plain assignment, not +=, so a begin-date clause always opens the formula; the
				// date sits between # marks, Crystal's date-literal form.
				strSelectTerm=" {销售订单_订单主表.单据日期} >= #"+ txtBeginDate.Text.ToString().Trim()+ "#" ;
			}
			// 检验结束销售订单日期 
			if(txtEndDate.Text.Trim()=="")
			{
				JSUtil.Alert(this," 结束销售订单日期不能为空！");
				return -1;
			}	
			if(!InsDate(txtEndDate.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 您输入的结束销售订单日期有误！");
				return -1;
			}
			if(txtBeginDate.Text.Trim()!="")
			{
				// Both texts have already passed InsDate, so these conversions do not throw here.
				DateTime dtBeginDate=System.Convert.ToDateTime(txtBeginDate.Text.ToString().Trim());
				DateTime dtEndDate=System.Convert.ToDateTime(txtEndDate.Text.ToString().Trim());
				// Equal begin and end dates pass; only a begin date later than the end date is
				// rejected.
				if(dtBeginDate>dtEndDate)
				{
					JSUtil.Alert(this," 结束销售订单日期不能小于起始销售订单日期！");
					return -1;
				}
				if (this.strSelectTerm!=null)
				{
					strSelectTerm+=" and "
						;
				}

				this.strSelectTerm=strSelectTerm+ " { 销售订单_订单主表.单据日期 } <= #"+txtEndDate.Text.ToString().Trim()+ "#";
			}
			else
			{
				if (this.strSelectTerm!=null)
				{
					strSelectTerm+=" and "
						;
				}
				this.strSelectTerm=strSelectTerm+ " {销售订单_订单主表.单据日期} <= #"+ txtEndDate.Text.ToString().Trim()+ "#" ;
			}
			if(txtBeginID.Text.Trim()!="")
			{
				// The begin number must exist in the header table, not merely be non-empty.
				if(!InspectSaleOrderID(txtBeginID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this," 您输入的起始销售订单号码有误！");
					return -1;
				}
				if (this.strSelectTerm!=null)
				{
					strSelectTerm+=" and "
						;
				}
				this.strSelectTerm=strSelectTerm+ " { 销售订单_订单主表.销售订单号 } >= '"+txtBeginID.Text.ToString().Trim()+"'";
			}
			if(txtEndID.Text.Trim()=="")
			{
				JSUtil.Alert(this,"结束销售订单号码不能为空！");
				return -1;
			}	
			// The end number must also exist in the header table.
			if(!InspectSaleOrderID(txtEndID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"您输入的结束销售订单号码有误！");
				return -1;
			}
			if(txtBeginID.Text.Trim()!="")
			{
				string strBeginID=txtBeginID.Text.ToString().Trim();
				// CompareTo ranks the numbers as text, so "A10" sorts before "A9".
				if(txtEndID.Text.ToString().Trim().CompareTo(strBeginID)==-1)
				{
					JSUtil.Alert(this," 结束销售订单号码不能小于开始销售订单号码！");
					return -1;
				}
				if (this.strSelectTerm!=null)
				{
					strSelectTerm+=" and "
						;
				}

				this.strSelectTerm=strSelectTerm+ " { 销售订单_订单主表.销售订单号 } <= '"+txtEndID.Text.ToString().Trim()+"'";
			}
			else
			{
				if (this.strSelectTerm!=null)
				{
					strSelectTerm+=" and "
						;
				}
				this.strSelectTerm=strSelectTerm+ " {销售订单_订单主表.销售订单号 } <= '"+txtEndID.Text.ToString().Trim()+"'";
			}
			
			return 0;
		}

		/// <summary>
		/// Runs before any other step, so no later logic sees an anonymous session.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region 判断是否登陆
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End(); 
			}
			#endregion
			// The double-click hooks are attached on the first GET only.
			if(!Page.IsPostBack)
			{
				txtBeginDate.Attributes.Add ("Ondblclick","dblBeginDate()");
				txtEndDate.Attributes.Add ("Ondblclick","dblEndDate()");
				txtBeginID.Attributes.Add ("Ondblclick","dblBeginID()");
				txtEndID.Attributes.Add ("Ondblclick","dblEndID()");
			}
			// The startup script resets the hidden field on the client so the next postback does
			// not reopen the dialog. The ViewState flag records which box should receive the pick.
			if (Request["Dbl_BeginDate"]=="true")
			{
				JSUtil.ExecuteStartup(this ,"document.all.Dbl_BeginDate.value=false");
				this.ViewState.Add("strBeginDate","yes");
				JSUtil.OpenDialog(this,"../Price/datetime_choose.aspx",320,225,"printno_main");
			}
			if (Request["Dbl_EndDate"]=="true")
			{
				JSUtil.ExecuteStartup(this ,"document.all.Dbl_EndDate.value=false");
				this.ViewState.Add("strEndDate","yes");
				JSUtil.OpenDialog(this,"../Price/datetime_choose.aspx",320,225,"printno_main");
			}
			if (Request["Dbl_BeginID"]=="true")
			{
				JSUtil.ExecuteStartup(this ,"document.all.Dbl_BeginID.value=false");
				this.ViewState.Add("strBeginID","yes");
                // Before the order-number dialog opens, Session["strTerm"] is set to a where
                // clause on status 'NA'.
                Session.Add("strTerm", "  where  销售订单_订单主表.状态='NA' ");
				JSUtil.OpenDialog(this,"saleorder_choose1.aspx",480,350,"printno_main");
			}
			if (Request["Dbl_EndID"]=="true")
			{
				JSUtil.ExecuteStartup(this ,"document.all.Dbl_EndID.value=false");
				this.ViewState.Add("strEndID","yes");
                Session.Add("strTerm", "  where   销售订单_订单主表.状态='NA' ");
				JSUtil.OpenDialog(this,"saleorder_choose1.aspx",480,350,"printno_main");
			}
			// A chosen date takes precedence over a chosen order number in the same request, and
			// within each pair the begin box wins when both flags are set. The Session key is
			// removed so the value is copied only once.
			if(Session["ChooseDateTime"]!=null)
			{
				if(this.ViewState["strBeginDate"]!=null)
				{
					this.ViewState.Remove("strBeginDate");
				 	txtBeginDate.Text=Session["ChooseDateTime"].ToString().Trim();
				}
				else
				{
					if(this.ViewState["strEndDate"]!=null)
					{
						this.ViewState.Remove("strEndDate");
					 	txtEndDate.Text=Session["ChooseDateTime"].ToString().Trim();
					}
				}
				Session.Remove("ChooseDateTime");
			}
			else
			{
				if(Session["strSaleOrderID"]!=null)
				{
					if(this.ViewState["strBeginID"]!=null)
					{
						this.ViewState.Remove("strBeginID");
						this.txtBeginID.Text=Session["strSaleOrderID"].ToString();
					}
					else
					{
						if(this.ViewState["strEndID"]!=null)
						{
							this.ViewState.Remove("strEndID");
							this.txtEndID.Text=Session["strSaleOrderID"].ToString();

						}
					}
					Session.Remove("strSaleOrderID");
				}
			}
		}

		protected override void OnInit(EventArgs e)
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
			this.txtBeginDate.PreRender += new System.EventHandler(this.txtBeginDate_PreRender);
			this.txtEndDate.PreRender += new System.EventHandler(this.txtEndDate_PreRender);
			this.txtBeginID.PreRender += new System.EventHandler(this.txtBeginID_PreRender);
			this.txtEndID.PreRender += new System.EventHandler(this.txtEndID_PreRender);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		/// <summary>
		/// Buttons are identified by comparing sender.ToString() with fixed strings, so several ifs
		/// run but at most one matches.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")	//退出按钮
			{
				JSUtil.CloseParent(this);
			}
			if (sender.ToString()=="ToolbarButton - btnPrint")	//报表打印按钮
			{
				// Nothing is printed unless InspectData returns 0; after a failed check, only its
				// alert remains.
				if((this.InspectData())!=-1)
				{
					CrystalDecisions.CrystalReports.Engine.ReportDocument myReport1=new CrystalDecisions.CrystalReports.Engine.ReportDocument();

					
					myReport1.Load( Server.MapPath(Request.ApplicationPath+"/SalesOrder/Order/printno_CR.rpt") );

					// Adds the status 'NA' condition and the join that matches each order's
					// customer number to 基础信息_客户档案.
					strSelectTerm += " and  { 销售订单_订单主表.状态}='NA'  and  {销售订单_订单主表.客户编号} = { 基础信息_客户档案.客户编号}";
					myReport1.RecordSelectionFormula =strSelectTerm;

					// The report object travels to Print/Default.htm in Session["reportSource"];
					// the redirect ends this request.
					Session["reportSource"]=myReport1;
					Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
				}
			}
			// Help is looked up in order: a static file under the mapped \brametra\help folder,
			// then help that DBUtil reports for this page, then message 1400 from
			// ZenberiaDataBase.
			if (sender.ToString()=="ToolbarButton - btnHelp")	//帮助按钮
			{
				if(System.IO.File.Exists(Server.MapPath("\\brametra")+"\\help\\SalesOrder\\Order\\printno.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Order/printno.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("SalesOrder/Order/printno.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Order/printno.aspx",250);
					}
					else
					{
						brametra.ZenberiaDataBase h=new ZenberiaDataBase();
						JSUtil.Alert(this,h.Info(1400));
					}
				}
			}
		}

		/// <summary>
		/// Writes the posted Dbl_BeginDate value back as a hidden field so that the rendered page
		/// carries it into the next round trip; the other three handlers do the same for their
		/// fields.
		/// </summary>
		private void txtBeginDate_PreRender(object sender, System.EventArgs e)
		{
			this.RegisterHiddenField("Dbl_BeginDate",Request["Dbl_BeginDate"]);
		}

		private void txtEndDate_PreRender(object sender, System.EventArgs e)
		{
			this.RegisterHiddenField("Dbl_EndDate",Request["Dbl_EndDate"]);
		}

		private void txtBeginID_PreRender(object sender, System.EventArgs e)
		{
			this.RegisterHiddenField("Dbl_BeginID",Request["Dbl_BeginID"]);
		}

		private void txtEndID_PreRender(object sender, System.EventArgs e)
		{
			this.RegisterHiddenField("Dbl_EndID",Request["Dbl_EndID"]);
		}

}
}
