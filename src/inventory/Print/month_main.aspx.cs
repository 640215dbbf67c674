/*
 * Builds a monthly report over a range of items and, for most selection types, a range of depots.
 * DropDownList1 picks what the start and end boxes hold, and DropDownList1_SelectedIndexChanged
 * relabels the page to match. Values are picked in a round trip: a double-click posts a tag in the
 * HiddenCommon field, Page_Load keeps the tag in ViewState["KindCommon"] and opens a chooser
 * dialog, and a later postback copies Session["thingNumber"] or Session["MatterNumber"] into the
 * tagged box. Pressing OK checks the input, runs pr_XprintMonthReport with single-letter codes,
 * then loads monthReport.rpt and hands it to the common print page through Session.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration ;
using System.IO ;
using System.Web;using System.Web.UI;using System.Web.UI.HtmlControls;using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls ;
using CrystalDecisions.CrystalReports.Engine ;
using CrystalDecisions.Shared ;


namespace brametra.inventory.print
{
	/// <summary>
	/// month_main 的摘要说明。
	/// </summary>
	public class month_main : System.Web.UI.Page
	{
    /// <summary>
    /// Created along with the page instance from the BrametraSqlConnectionString app setting;
    /// opened only in the OK handler and closed on each path after the procedure runs.
    /// </summary>
    protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtEndNumber;
		protected System.Web.UI.WebControls.TextBox txtStartNumber;
		protected System.Web.UI.WebControls.Label Label_end;
		protected System.Web.UI.WebControls.Label Label_start;
		protected System.Web.UI.WebControls.TextBox txtEndDepot;
		protected System.Web.UI.WebControls.TextBox txtStartDepot;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList2;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList3;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.CheckBox CheckBox2;
		protected System.Web.UI.WebControls.Label Label_depotEnd;
		protected System.Web.UI.WebControls.Label Label_depotStart;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;


		private void Page_Load(object sender, System.EventArgs e)
		{

			// The double-click handlers and default year and month are set on first load only; the
			// attributes persist afterwards through view state.
			if (!Page.IsPostBack)
			{
				// Each tag passed to the client handler matches a case label Page_Load later
				// checks in HiddenCommon and KindCommon, so the strings must stay identical on
				// both sides.
				txtStartNumber.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('开始物料编号')");
				txtEndNumber.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('结束物料编号')");
				txtStartDepot.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('开始仓库编号')");
				txtEndDepot.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('结束仓库编号')");

				txtYear.Text =System.DateTime.Now.Year.ToString() ;
				txtMonth.Text=System.DateTime.Now.Month.ToString() ;
			}

			// This is the return leg of a picker. It runs only if a dialog left a value in Session
			// and the tag from the earlier postback is still in ViewState; otherwise control falls
			// through to the HiddenCommon handling.
			if (Session["thingNumber"]!=null || Session["MatterNumber"]!=null)
			{
				if (ViewState["KindCommon"]!=null)
				{
                

					switch(ViewState["KindCommon"].ToString())
					{
						case "开始物料编号":
							if (Session["thingNumber"]!=null)
							{txtStartNumber.Text=Session["thingNumber"].ToString();}
							if (Session["MatterNumber"]!=null)
							{   
								string s=Session["MatterNumber"].ToString();
								// When the chooser sets MatterNumber, only the text before the
								// first dot is kept; for example "A100.2" becomes "A100". It
								// overrides any thingNumber value set just above.
								txtStartNumber.Text =(s.IndexOf(".")==-1) ? s: s.Substring(0,s.IndexOf("."));
							}

							Session["MatterNumber"]=null;
							this.ViewState["KindCommon"]=null ;
							Session["thingNumber"]=null;

							break;
                        
						case "结束物料编号":
							if (Session["thingNumber"]!=null)
							{txtEndNumber.Text=Session["thingNumber"].ToString();}
							if (Session["MatterNumber"]!=null)
							{   string s=Session["MatterNumber"].ToString();
								txtEndNumber.Text =(s.IndexOf(".")==-1) ? s: s.Substring(0,s.IndexOf("."));
							}

							Session["MatterNumber"]=null;
							this.ViewState["KindCommon"]=null ;
							Session["thingNumber"]=null;
							break;
						case "开始仓库编号":
							// The depot chooser leaves a string array in Session["thingNumber"],
							// and its first element is the depot number.
							string[] depotArr;
							depotArr=(string[])Session["thingNumber"];
							txtStartDepot.Text =depotArr[0];
							this.ViewState["KindCommon"]=null ;
							Session["thingNumber"]=null;

							break ;
						case "结束仓库编号":
							string[] depotArr1;
							depotArr1=(string[])Session["thingNumber"];
							txtEndDepot.Text =depotArr1[0];
							this.ViewState["KindCommon"]=null ;
							Session["thingNumber"]=null;

							break ;
					}
					// After a picked value has been applied, the rest of Page_Load is skipped, so
					// a leftover HiddenCommon value can't reopen a dialog in the same request.
					return;
				}
			}

			
			// HiddenCommon carries the tag of the double-clicked box; PreRender registers it empty
			// again on every render, so a tag is acted on only once.
			if (Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
			{
				switch(Request["HiddenCommon"])
				{
					case "结束仓库编号":
					case "开始仓库编号" :
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						JSUtil.OpenDialog (this,"../Purchase/depot_choose_dialog.aspx",380,500,"month_main");

						break;
					case "结束物料编号":
					case "开始物料编号" :

						// The chooser depends on the selection type. Types 0 and 3 open the item
						// chooser, filtered through Session["strWhere"]. Type 1 opens
						// goodclass_choose.aspx and type 2 opens SHang_code_choose_dialog.aspx.
						if (DropDownList1.Items[0].Selected==true || DropDownList1.Items[3].Selected==true )
						{
							Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
							JSUtil.OpenDialog (this,"../Purchase/goodsNumberA_choose.aspx",580,500,"month_main");
						}

						if (DropDownList1.Items[1].Selected==true )
						{JSUtil.OpenDialog (this,"../Check/goodclass_choose.aspx",280,460,"month_main");}

						if (DropDownList1.Items[2].Selected==true )
						{JSUtil.OpenDialog (this,"../../ProductData/Item/SHang_code_choose_dialog.aspx",250,500,"month_main");}

						// The tag is remembered so that the postback after the dialog closes knows
						// which box to fill.
						this.ViewState["KindCommon"]=Request["HiddenCommon"];


						break;
					default:
						break;
				}

			}



		}

		
		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// InitializeComponent
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
		
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.month_main_PreRender);

		}
		#endregion

		/// <summary>
		/// The depot controls are re-enabled first and disabled again only for type 3, so switching
		/// away from type 3 restores them.
		/// </summary>
		private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Label_depotStart.Enabled =true;
			Label_depotEnd.Enabled =true;
			txtStartDepot.Enabled =true;
			txtEndDepot.Enabled =true;
			if (DropDownList1.Items[0].Selected ==true)
			{
				Label_start.Text ="起始 物料编号：";
				Label_end.Text ="结束 物料编号：";
			}

			if (DropDownList1.Items[1].Selected ==true)
			{
				Label_start.Text ="起始 物料分类：";
				Label_end.Text ="结束 物料分类：";
			}

			if (DropDownList1.Items[2].Selected ==true)
			{
				Label_start.Text ="起始 商品代码：";
				Label_end.Text ="结束 商品代码：";
			}

			if (DropDownList1.Items[3].Selected ==true)
			{
				Label_depotStart.Enabled =false;
				Label_depotEnd.Enabled =false;
				txtStartDepot.Enabled =false;
				txtEndDepot.Enabled =false;

				Label_start.Text ="起始 物料编号：";
				Label_end.Text ="结束 物料编号：";

			
			}
			// Both range boxes are cleared, because values picked for the previous type don't
			// apply to the new one.
			txtStartNumber.Text="";
			txtEndNumber.Text="";
		}

		private void month_main_PreRender(object sender, System.EventArgs e)
		{
			// Registers an empty HiddenCommon on each render so the client script has a field to
			// write the next tag into.
			RegisterHiddenField("HiddenCommon","") ;
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}

			if (sender.ToString() == "ToolbarButton - btnOK")
			{

				// Only the end value is required. An empty start always passes the order check
				// below, because an empty string sorts before any non-empty one.
				if (txtEndNumber.Text.Trim() =="")
				{
					JSUtil.Alert (this,Label_end.Text.Replace (" ","").Replace ("：","")+"不能为空！");
					return ;
				}

				



				// The comparison is on strings, not numbers; for example "10" sorts before "9", so
				// start "9" and end "10" is rejected. The alert wording comes from the current
				// labels with spaces and the full-width colon removed.
				if (txtEndNumber.Text.CompareTo(txtStartNumber.Text) <0)
				{
					JSUtil.Alert (this,"范围出错，"+Label_end.Text.Replace (" ","").Replace ("：","")+"不能小于"+Label_start.Text.Replace (" ","").Replace ("：","")+"！");
					return ;					
				}

				// The depot range is checked only when the type is not 3, since type 3 disables
				// the depot boxes.
				if (DropDownList1.Items[3].Selected ==false )
				{

					if (txtEndDepot.Text.Trim() =="")
					{
						JSUtil.Alert (this,"结束仓库编号不能为空！");
						return ;
					}

					if (txtEndDepot.Text.CompareTo(txtStartDepot.Text) <0)
					{
						JSUtil.Alert (this,"范围出错，结束仓库编号不能小于起始仓库编号！");
						return ;					
					}


				}


				// The year and month checks match money_main: the year must parse as an int, and
				// the month must parse and lie in 1..12.
				if (txtYear.Text.Trim() =="")
				{
					JSUtil.Alert (this,"年份不能为空！");
					return ;
				}

				try
				{
					int.Parse (txtYear.Text);
				}
				catch
				{
					txtYear.Text ="";
					JSUtil.Alert (this,"年份类型出错！");
					return ;
				}
				
				if (txtMonth.Text.Trim() =="")
				{
					JSUtil.Alert (this,"月份不能为空！");
					return ;
				}

				int v_month=0;
				try
				{
					v_month =int.Parse (txtMonth.Text);
				}
				catch
				{
					txtMonth.Text="";
					JSUtil.Alert (this,"月份类型出借！");
					return ;
				}

				if (v_month<1 || v_month>12)
				{
					txtMonth.Text="";
					JSUtil.Alert (this,"月份不正确！");
					return ;
				}

				if (txtEndDepot.Text.CompareTo(txtStartDepot.Text) <0)
				{
					JSUtil.Alert (this,"范围出错，结束仓库编号不能大于起始仓库编号！");
					return ;					
				}







				// Builds the report for the procedure; the Char lengths (20 for item values, 12
				// for depots) set the sizes the parameters are sent with.
				SqlCommand cmd=new SqlCommand();
        cmd.Connection =sqlConnection1;
        cmd.CommandText="pr_XprintMonthReport" ;
        cmd.CommandType =CommandType.StoredProcedure ;
        
        cmd.Parameters.Add("@v_type", SqlDbType.Char,1);
        cmd.Parameters.Add("@v_startNumber",SqlDbType.Char,20);
        cmd.Parameters.Add("@v_endNumber", SqlDbType.Char,20);
        cmd.Parameters.Add("@v_startDepot", SqlDbType.Char,12);
        cmd.Parameters.Add("@v_endDepot",SqlDbType.Char,12);

        cmd.Parameters.Add("@v_kind",SqlDbType.Char,1);
        cmd.Parameters.Add("@v_year",SqlDbType.Int);
        cmd.Parameters.Add("@v_month", SqlDbType.SmallInt);
        cmd.Parameters.Add("@v_on", SqlDbType.Char,1);
        cmd.Parameters.Add("@v_mrpflag", SqlDbType.Char,1);
        cmd.Parameters.Add("@v_select", SqlDbType.Char,1);
        cmd.Parameters.Add("@ReturnValue", SqlDbType.Int);
        cmd.Parameters["@ReturnValue"].Direction = ParameterDirection.ReturnValue;


        // DropDownList1 items 0..3 map to type codes A..D in order; with none selected, @v_type is
        // left without a value.
        if (DropDownList1.Items[0].Selected==true)
        {cmd.Parameters["@v_type"].Value ="A";}
        if (DropDownList1.Items[1].Selected==true)
        {cmd.Parameters["@v_type"].Value ="B";}
        if (DropDownList1.Items[2].Selected==true)
        {cmd.Parameters["@v_type"].Value ="C";}
        if (DropDownList1.Items[3].Selected==true)
        {cmd.Parameters["@v_type"].Value ="D";}

        cmd.Parameters["@v_startNumber"].Value=txtStartNumber.Text;
        cmd.Parameters["@v_endNumber"].Value=txtEndNumber.Text;
        cmd.Parameters["@v_startDepot"].Value=txtStartDepot.Text;
        cmd.Parameters["@v_endDepot"].Value=txtEndDepot.Text;

        // RadioButtonList1 items 0..4 map to A, C, M, P and W; this list, like RadioButtonList2
        // below, has no default code if nothing is selected.
        if (RadioButtonList1.Items[0].Selected==true)
        {cmd.Parameters["@v_kind"].Value ="A";}
        if (RadioButtonList1.Items[1].Selected==true)
        {cmd.Parameters["@v_kind"].Value ="C";}
        if (RadioButtonList1.Items[2].Selected==true)
        {cmd.Parameters["@v_kind"].Value ="M";}
        if (RadioButtonList1.Items[3].Selected==true)
        {cmd.Parameters["@v_kind"].Value ="P";}
        if (RadioButtonList1.Items[4].Selected==true)
        {cmd.Parameters["@v_kind"].Value ="W";}
        
        try
        {
          cmd.Parameters["@v_year"].Value =int.Parse (txtYear.Text);
          cmd.Parameters["@v_month"].Value =short.Parse (txtMonth.Text);

        }
        catch{}
        
        // RadioButtonList2 items 0..2 map to A, B and C.
        if (RadioButtonList2.Items[0].Selected==true)
        {cmd.Parameters["@v_on"].Value ="A";}
        if (RadioButtonList2.Items[1].Selected==true)
        {cmd.Parameters["@v_on"].Value ="B";}
        if (RadioButtonList2.Items[2].Selected==true)
        {cmd.Parameters["@v_on"].Value ="C";}

        // @v_mrpflag defaults to "N" and becomes "Y" only when CheckBox2 is checked.
        cmd.Parameters["@v_mrpflag"].Value ="N";
        if (CheckBox2.Checked==true)
        {cmd.Parameters["@v_mrpflag"].Value ="Y";}


        // @v_select defaults to "A", so selecting item 0 of RadioButtonList3, or nothing at all,
        // sends "A"; items 1 and 2 send "B" and "C".
        cmd.Parameters["@v_select"].Value ="A";
        if (RadioButtonList3.Items[1].Selected==true)
        {cmd.Parameters["@v_select"].Value ="B";}
        if (RadioButtonList3.Items[2].Selected==true)
        {cmd.Parameters["@v_select"].Value ="C";}
      


				
				
		sqlConnection1.Open();

		try
		{
			cmd.ExecuteNonQuery ();
		}
		catch(Exception e1)
		{
            JSUtil.Alert(this, "操作失败！ " + e1.Message.ToString());
			sqlConnection1.Close ();
			return ;
		}
		
		// A return value of 0 stops with an alert and builds no report; any other value goes on to
		// the report.
		if ((int)cmd.Parameters["@ReturnValue"].Value==0)
		{
			sqlConnection1.Close ();
			JSUtil.Alert(this,"没有数据处理！");
			return;
		}

		sqlConnection1.Close ();

		ReportDocument objRpt=new ReportDocument();
		objRpt.Load(Server.MapPath(Request.ApplicationPath +"/inventory/print/monthReport.rpt"));
		ParameterValues objPVals;

		ParameterDiscreteValue objPDVal=new ParameterDiscreteValue();

     objPVals=new ParameterValues();

		objPDVal.Value="系统管理员";
		// The printer parameter is the same post lookup as in money_main: a fixed literal unless
		// the account in Session["uid"] maps to a post, whose first value is then used.
		string v_theClause="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
	
		DBZenberia db=new DBZenberia();
		if (db.ExecuteSelectCommand (v_theClause,"基础信息_岗位编号")>0)
		{objPDVal.Value=db.theDataSet .Tables ["基础信息_岗位编号"].Rows [0][0].ToString ();}

		objPVals.Add(objPDVal);
		objRpt.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(objPVals);


        objPDVal=new ParameterDiscreteValue();
        objPVals=new ParameterValues();

        // The selection text names the range by type; for example start "M001" and end "M009" give
        // the range part "M001 -- M009". The depot range is appended unless the type is 3, and the
        // year and month always come last.
        if (DropDownList1.Items[0].Selected==true || DropDownList1.Items[3].Selected==true )
        {v_theClause ="[物料编号： "+txtStartNumber.Text+" -- "+txtEndNumber.Text+"] ";}//物料编号
       
        if (DropDownList1.Items[1].Selected==true)
        {v_theClause ="[物料分类： "+txtStartNumber.Text +" -- "+txtEndNumber.Text +"] ";}//物料分类
        
        if (DropDownList1.Items[2].Selected==true)
        {v_theClause ="[商品代码： "+txtStartNumber.Text+" -- "+txtEndNumber.Text+"] ";}//商品代码
        
        if (DropDownList1.Items[3].Selected==false )
        {
          v_theClause =v_theClause +"  [仓库编号： "+txtStartDepot.Text+" --  "+txtEndDepot.Text+"]";//仓库编号
        }


        v_theClause =v_theClause +" [交易年月： "+txtYear.Text+"/"+txtMonth.Text+"]";


        objPDVal.Value =v_theClause;

        objPVals.Add(objPDVal);
        objRpt.DataDefinition.ParameterFields["选择范围"].ApplyCurrentValues(objPVals);

        objPVals=new ParameterValues();
        objPDVal=new ParameterDiscreteValue();

        objPDVal.Value=false;
        // bNotDepot is true only for type 3, the one type where the depot range is left out of the
        // checks and the selection text.
        if (DropDownList1.Items[3].Selected==true)
        {objPDVal.Value=true;}
        objPVals.Add(objPDVal);
        objRpt.DataDefinition.ParameterFields["bNotDepot"].ApplyCurrentValues(objPVals);


     objPVals=new ParameterValues();
     objPDVal=new ParameterDiscreteValue();

     // bDisplay passes CheckBox1 straight through, as in money_main.
     objPDVal.Value=CheckBox1.Checked ;

     objPVals.Add(objPDVal);
     objRpt.DataDefinition.ParameterFields["bDisplay"].ApplyCurrentValues(objPVals);
				
		// The print page reads the report from Session["reportSource"]; Redirect ends this
		// response.
		Session["reportSource"]=objRpt;
				
		Response .Redirect (UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
			}
			#region 帮助
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// The lookup order is a static help file first, then the database help page, then
				// an alert if neither exists.
				FileInfo fi = new FileInfo(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\print\\month.htm");
				if (fi.Exists)
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/print/month.htm",250);
					return ;

				}
				else
				{
					if (DBUtil.IsHelpExists("inventory/print/month.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request .ApplicationPath +"/CommonPage/Help.aspx?FileName=inventory/print/month.aspx",250);
						return;
					}
					else
					{
						JSUtil.Alert (this,"帮助不存在！");
						return ;

					}
				}



			}
			#endregion


		}






	}
}
