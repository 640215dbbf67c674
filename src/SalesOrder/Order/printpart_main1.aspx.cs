/*
 * Validates a document-date range and a sales-order-number range into a Crystal selection formula
 * for printpart_CR.rpt, and turns five status check boxes into a second formula for that report's
 * subreports. Page_Load checks the login and ticks all five boxes on the first GET. It also runs
 * the double-click picker round trip: a Dbl_* hidden field posted as "true" sets a ViewState flag
 * and opens a dialog, and a later postback copies Session["ChooseDateTime"] or
 * Session["strSaleOrderID"] into the flagged box. On Print, InspectData fills strSelectTerm and
 * strSubTerm, and the report reaches the print page in Session["reportSource"].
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

	public class printpart_main1:System.Web.UI.Page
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
		/// setting; in this class only InspectSaleOrderID uses it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Main-report selection formula. It starts null each request and is built by InspectData,
		/// then extended by the Print handler.
		/// </summary>
		protected string strSelectTerm=null;
		protected System.Web.UI.WebControls.CheckBox CbxNA;
		protected System.Web.UI.WebControls.CheckBox CbxOP;
		protected System.Web.UI.WebControls.CheckBox CbxPE;
		protected System.Web.UI.WebControls.CheckBox CbxSH;
		protected System.Web.UI.WebControls.CheckBox CbxCL;
		/// <summary>
		/// Subreport status exclusions, one "&lt;&gt; code" clause per unticked box, joined with "
		/// and ". It stays null when all five boxes are ticked, and the Print handler then leaves
		/// the subreport formulas unchanged.
		/// </summary>
		protected string strSubTerm=null;

		/// <summary>
		/// Checks the detail table 销售订单_订单子表: true only when a detail row with this order number
		/// has a non-blank first column. Closing before opening lets it run whether or not the
		/// shared connection was left open.
		/// </summary>
		private bool InspectSaleOrderID( string strSaleOrderID)
		{
			bool f=false;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText="select  销售订单号  from   销售订单_订单子表   where  销售订单号=@SaleOrderID   ";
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
		/// gives false.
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
		/// date and begin number are optional, end date and end number are required, and a begin
		/// value may not exceed its end value. The status exclusions are built only after every
		/// range check passes.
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
				// Plain assignment, so a begin-date clause always opens the formula; # marks a
				// Crystal date literal.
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
				DateTime dtBeginDate=System.Convert.ToDateTime(txtBeginDate.Text.ToString().Trim());
				DateTime dtEndDate=System.Convert.ToDateTime(txtEndDate.Text.ToString().Trim());
				// Equal dates pass; only a begin date later than the end date is rejected.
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
				// Numbers are validated against the detail table, while the formula filters on the
				// header table's number field.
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
			
			// Each unticked box excludes its status. Example: CL and SH unticked gives the clause
			// "<> 'CL'", then " and ", then "<> 'SH'"; with all boxes ticked, strSubTerm stays
			// null.
			if(!CbxCL.Checked)
			{
				if (this.strSubTerm!=null)
				{
					strSubTerm+=" and "
						;
				}
				// Appending to a null string yields just the clause, so the first exclusion needs
				// no special case.
				strSubTerm+=" {销售订单_订单子表.状态 } <> 'CL'";
			}
			if(!CbxNA.Checked)
			{
				if (this.strSubTerm!=null)
				{
					strSubTerm+=" and "
						;
				}
				strSubTerm+=" {销售订单_订单子表.状态 } <> 'NA'";
			}
			if(!CbxOP.Checked)
			{
				if (this.strSubTerm!=null)
				{
					strSubTerm+=" and "
						;
				}
				strSubTerm+=" {销售订单_订单子表.状态 } <> 'OP'";
			}
			if(!CbxPE.Checked)
			{
				if (this.strSubTerm!=null)
				{
					strSubTerm+=" and "
						;
				}
				strSubTerm+=" {销售订单_订单子表.状态 } <> 'PE'";
			}
			if(!CbxSH.Checked)
			{
				if (this.strSubTerm!=null)
				{
					strSubTerm+=" and "
						;
				}
				strSubTerm+=" {销售订单_订单子表.状态 } <> 'SH'";
			}

			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			#region 判断是否登陆
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End(); 
			}
			#endregion
			// On the first GET only, the double-click hooks are attached and all five statuses
			// start included.
			if(!Page.IsPostBack)
			{
				txtBeginDate.Attributes.Add ("Ondblclick","dblBeginDate()");
				txtEndDate.Attributes.Add ("Ondblclick","dblEndDate()");
				txtBeginID.Attributes.Add ("Ondblclick","dblBeginID()");
				txtEndID.Attributes.Add ("Ondblclick","dblEndID()");
				CbxCL.Checked =true;
				CbxNA.Checked =true;
				CbxOP.Checked =true;
				CbxPE.Checked =true;
				CbxSH.Checked =true;
			}
			if (Request["Dbl_BeginDate"]=="true")
			{
				JSUtil.ExecuteStartup(this ,"document.all.Dbl_BeginDate.value=false");
				this.ViewState.Add("strBeginDate","yes");
				JSUtil.OpenDialog(this,"../Price/datetime_choose.aspx",320,225,"printpart_main");
			}
			if (Request["Dbl_EndDate"]=="true")
			{
				JSUtil.ExecuteStartup(this ,"document.all.Dbl_EndDate.value=false");
				this.ViewState.Add("strEndDate","yes");
				JSUtil.OpenDialog(this,"../Price/datetime_choose.aspx",320,225,"printpart_main");
			}
			// Unlike the number picker in printno_main1, no Session["strTerm"] filter is set
			// before this dialog opens.
			if (Request["Dbl_BeginID"]=="true")
			{
				JSUtil.ExecuteStartup(this ,"document.all.Dbl_BeginID.value=false");
				this.ViewState.Add("strBeginID","yes");
				JSUtil.OpenDialog(this,"saleorder_choose1.aspx",480,350,"printpart_main");
			}
			if (Request["Dbl_EndID"]=="true")
			{
				JSUtil.ExecuteStartup(this ,"document.all.Dbl_EndID.value=false");
				this.ViewState.Add("strEndID","yes");
				JSUtil.OpenDialog(this,"saleorder_choose1.aspx",480,350,"printpart_main");
			}
			// A chosen date beats a chosen order number in the same request, and the begin box
			// wins when both of its pair's flags are set. The Session key is cleared so the value
			// is copied once.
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")	//退出按钮
			{
				JSUtil.CloseParent(this);
			}
			if (sender.ToString()=="ToolbarButton - btnPrint")	//报表打印按钮
			{
				// Nothing is printed unless InspectData returns 0.
				if((this.InspectData())!=-1)
				{
                    CrystalDecisions.CrystalReports.Engine.ReportDocument myReport1 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

					myReport1.Load( Server.MapPath(Request.ApplicationPath+"/SalesOrder/Order/printpart_CR.rpt") );
					
					// Only the customer join is added here; the main report gets no status
					// condition, so status filtering happens only in the subreports.
					strSelectTerm += " and  {销售订单_订单主表.客户编号} = { 基础信息_客户档案.客户编号}";
					myReport1.RecordSelectionFormula =strSelectTerm;

                    // Every subreport object gets " and " plus strSubTerm appended to the
                    // selection formula it already has. Nothing changes when strSubTerm is null.
                    for (int i = 0; i < myReport1.ReportDefinition.ReportObjects.Count; i++)
					{
						if(myReport1.ReportDefinition.ReportObjects[i].Kind==CrystalDecisions.Shared.ReportObjectKind.SubreportObject)
						{
                            CrystalDecisions.CrystalReports.Engine.ReportDocument mysubreport =
								myReport1.OpenSubreport(((CrystalDecisions.CrystalReports.Engine.SubreportObject)(myReport1.ReportDefinition.ReportObjects[i])).SubreportName);
							if (this.strSubTerm!=null)
							{
								mysubreport.RecordSelectionFormula+=" and "
									;
								mysubreport.RecordSelectionFormula+=strSubTerm;
							}
						}
					}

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
				if(System.IO.File.Exists(Server.MapPath("\\brametra")+"\\help\\SalesOrder\\Order\\printpart.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Order/printpart.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("SalesOrder/Order/printpart.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Order/printpart.aspx",250);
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
		/// Echoes the posted Dbl_BeginDate value as a hidden field so that the next round trip
		/// carries it; the other three handlers do the same for their fields.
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
