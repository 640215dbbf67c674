/*
 * A web form that collects goods, depot and date ranges, runs the pr_XprintCollectReport stored
 * procedure and hands a filled Crystal report to a shared viewer page. Picking a value is a round
 * trip: a posted HiddenCommon value names the field, Page_Load opens a chooser dialog and records
 * that field in ViewState["KindCommon"], and a later load copies the result from Session into the
 * text box. Toolbar1_ButtonClick validates the inputs in a fixed order, calls the procedure,
 * builds the 打印者 and 选择范围 parameter values, and stores the report in Session before redirecting.
 * The page also handles the Exit and Help buttons.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
namespace brametra.inventory.print
{
    /// <summary>
    /// collect_main 的摘要说明。
    /// </summary>
    public class collect_main : System.Web.UI.Page
    {
        /// <summary>
        /// Each page instance gets its own connection, built from the BrametraSqlConnectionString
        /// app setting; only Toolbar1_ButtonClick opens it.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected System.Web.UI.WebControls.TextBox txtEndGoods;
        protected System.Web.UI.WebControls.TextBox txtStartGoods;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtEndDepot;
        protected System.Web.UI.WebControls.TextBox txtStartDepot;
        protected System.Web.UI.WebControls.Label Label3;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.TextBox txtStartDate;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.CheckBox CheckBox1;
        protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.Label Label4;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack)//第一次装载页面时才进行页面的初始化
            {
                // Each label passed here is the same text that the HiddenCommon switch below
                // matches, so a label and its case must be changed together.
                txtStartGoods.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('开始物料编号')");
                txtEndGoods.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('结束物料编号')");
                txtStartDepot.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('开始仓库编号')");
                txtEndDepot.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('结束仓库编号')");
                // The date boxes return the script's result, while the number boxes discard it.
                txtStartDate.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('起始日期')");
                txtEndDate.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('结束日期')");

       }
       // The Session key is chosen from the pending field: a name ending in 日期 reads
       // Session["Date"], any other reads Session["thingNumber"]. For example, KindCommon "起始日期"
       // waits on Session["Date"]. The branch runs only once the chooser has stored a value there.
       if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)//如果从物料公共选择页面返回了物料名称
            {   
                       if (ViewState["KindCommon"] != null)//物料选择对话框
                    {
                        switch (ViewState["KindCommon"].ToString())
                        {
                            case "开始物料编号":
                                // Goods results are read with ToString, but depot results below
                                // are cast to string[] and only element 0 is used, so each chooser
                                // must store the matching type.
                                txtStartGoods.Text = Session["thingNumber"].ToString();
                                // KindCommon and the Session value are both cleared, so the same
                                // result is not copied again on the next postback.
                                ViewState["KindCommon"] = null;
                                Session["thingNumber"] = null;    
                                break;//开始物料编号

                            case "结束物料编号":
                                txtEndGoods.Text = Session["thingNumber"].ToString();
                                ViewState["KindCommon"] = null;
                                Session["thingNumber"] = null;
                                break;//结束物料编号
                            case "开始仓库编号":
                                txtStartDepot.Text = ((string[])Session["thingNumber"])[0];
                               
                                ViewState["KindCommon"] = null;
                                Session["thingNumber"] = null;
                                break;//开始仓库编号
                            case "结束仓库编号":
                                txtEndDepot.Text = ((string[])Session["thingNumber"])[0];
                                ViewState["KindCommon"] = null;
                                Session["thingNumber"] = null;
                                break; //结束仓库编号
                            // The date cases clear Session["Date"] instead of thingNumber,
                            // matching the key chosen in the condition above.
                            case"起始日期":
                                txtStartDate.Text=Session["Date"].ToString();
                            ViewState["KindCommon"] =null;
                            Session["Date"] =null;
                            break;
                            case "结束日期":
                            txtEndDate.Text=Session["Date"].ToString();
                            ViewState["KindCommon"] =null;
                            Session["Date"] =null;
                            break;
                         
                        }//end switch
                        // Returning here skips the HiddenCommon handling, so a postback that
                        // delivers a chooser result never opens another dialog.
                        return;
                    }//end if
            }//物料公共选择页面返回
            // HiddenCommon is re-registered as empty on every render (see collect_main_PreRender),
            // so it arrives non-empty only when client script has set it before the postback.
            if (Request["HiddenCommon"] != null&&Request["HiddenCommon"]!="")
            {
                // The start and end cases share one branch per kind because the posted label
                // itself is saved to KindCommon, and that label decides which box gets the result.
                switch (Request["HiddenCommon"])
                {
                    case "结束物料编号":
                    case "开始物料编号":
               // The filter text is left in Session["strWhere"] before the goods chooser opens:
               // only items with 库存='S' whose control record has a 使用状态 other than 4.
               Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
                        JSUtil.OpenDialog(this,"../Purchase/goodsNumberA_choose.aspx",580,500,"collect_main");
                        // KindCommon is set after OpenDialog here and before it in the depot case;
                        // the order does not matter, because both run in the same request.
                        ViewState["KindCommon"] = Request["HiddenCommon"];                        
                        return;
                    case "结束仓库编号":
                    case"开始仓库编号":
                        ViewState["KindCommon"] = Request["HiddenCommon"];                        
                        JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"collect_main");
                        return;
                   case "起始日期":                     
                            // Both date boxes use the same calendar dialog, and only the
                            // KindCommon value tells their results apart.
                            JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"collect_main");
                        ViewState["KindCommon"] = "起始日期";
                        return;            
                    case"结束日期":
                        JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"collect_main");
                        ViewState["KindCommon"] ="结束日期";
                        return;                      
                }//end swicth
            }//end if

        }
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
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new EventHandler(this.Page_Load);
            this.PreRender += new EventHandler(this.collect_main_PreRender);
        }
        #region Web 窗体设计器生成的代码
        private void collect_main_PreRender(object sender, System.EventArgs e)
        {
            // Registering the field here, on every render, adds HiddenCommon to the form with an
            // empty value.
            RegisterHiddenField("HiddenCommon","");
        
        }
        #endregion

        /// <summary>
        /// The clicked button is identified by comparing sender.ToString() with strings such as
        /// "ToolbarButton - btnExit", so those strings depend on the toolbar button IDs.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString()=="ToolbarButton - btnExit")/*单击“退出”按钮*/
            {
                JSUtil.CloseWindow(this);
                return;//退出系统
            }
            if (sender.ToString()=="ToolbarButton - btnOK")/*单击“确定”按钮*/
            {
                          //单击“确定”按钮
                if(txtEndGoods.Text.Trim()=="")
                {
                    JSUtil.Alert(this,"结束编号不能为空！");
                    return;
                }
                if(txtEndDepot.Text.Trim()=="")
                {
                     JSUtil.Alert(this,"仓库编号不能为空！");
                    return;
                }
                if(txtStartDate.Text.Trim()=="")
                {
                     JSUtil.Alert(this,"起始单据日期不能为空！");
                    return;
                }
                try
                {
                  // A valid date is rewritten in the server's short date format, so later steps
                  // and the report range text see the normalized form.
                  txtStartDate.Text=System.DateTime.Parse(txtStartDate.Text).ToShortDateString();
                }
                catch
                {
                  JSUtil.Alert(this,"起始单据日期类型出错！");
                   return;
                }
                if(txtEndDate.Text.Trim()=="")
                {
                   JSUtil.Alert(this,"结束单据日期不能为空！");
                   return;
                }
                try
                {
                   txtEndDate.Text=System.DateTime.Parse(txtEndDate.Text).ToShortDateString();
                }
                catch
                {
                   JSUtil.Alert(this,"结束单据日期类型出错！");
                   return;
                }
                // The range check uses string CompareTo, not numeric order. For example, start
                // "A100" and end "A050" give a negative result and are rejected, while an empty
                // start sorts before any end and always passes.
                if(txtEndGoods.Text.CompareTo(txtStartGoods.Text)<0)
                {
                     JSUtil.Alert(this,"范围出错，结束物料编号不能小于起始物料编号！");
                    return;
                }
                if(txtEndDepot.Text.CompareTo(txtStartDepot.Text)<0)
                {
                    JSUtil.Alert(this,"范围出错，结束仓库编号不能小于起始仓库编号！");
                    return;
                }
                //执行交易汇总和删除数据1阶段
                SqlCommand LilgucomSql=new SqlCommand();
                // The procedure does the transaction collection and deletion step before the
                // report is shown.
                LilgucomSql.Connection=sqlConnection1;
                LilgucomSql.CommandText="pr_XprintCollectReport";
                LilgucomSql.CommandType=System.Data.CommandType.StoredProcedure;
                // The parameter sizes are fixed: goods codes are sent as char(20) and depot codes
                // as char(8).
                LilgucomSql.Parameters.Add("@v_startpart",SqlDbType.Char,20);
                LilgucomSql.Parameters.Add("@v_endpart",SqlDbType.Char,20);

                LilgucomSql.Parameters.Add("@v_startprloc",SqlDbType.Char,8);
                LilgucomSql.Parameters.Add("@v_endprloc",SqlDbType.Char,8);

                LilgucomSql.Parameters.Add("@v_startdate",SqlDbType.DateTime);
                LilgucomSql.Parameters.Add("@v_enddate",SqlDbType.DateTime);

                LilgucomSql.Parameters.Add("@v_yn",SqlDbType.Char,1);
                LilgucomSql.Parameters.Add("@v_price",SqlDbType.Char,1);

                LilgucomSql.Parameters.Add("@ReturnValue",SqlDbType.Int);
                // The procedure's return value is read after execution; zero is treated below as
                // no rows processed.
                LilgucomSql.Parameters["@ReturnValue"].Direction=ParameterDirection.ReturnValue;
                LilgucomSql.Parameters["@v_startpart"].Value=txtStartGoods.Text;
                LilgucomSql.Parameters["@v_endpart"].Value=txtEndGoods.Text;
                LilgucomSql.Parameters["@v_startprloc"].Value=txtStartDepot.Text;
                LilgucomSql.Parameters["@v_endprloc"].Value=txtEndDepot.Text;
                try
                {
                // Both dates were already parsed successfully above, so this parse works on the
                // normalized text.
                LilgucomSql.Parameters["@v_startdate"].Value=System.DateTime.Parse(txtStartDate.Text);
                LilgucomSql.Parameters["@v_enddate"].Value=System.DateTime.Parse(txtEndDate.Text);
                }
                catch{}
                // The checkbox maps to the flag "Y" or "N".
                if(this.CheckBox1.Checked)
                	LilgucomSql.Parameters["@v_yn"].Value="Y";
                else
                	LilgucomSql.Parameters["@v_yn"].Value="N";

                // The first radio item selects price mode "1", and any other selection, or none,
                // sends "2".
                if(this.RadioButtonList1.Items[0].Selected)
                	LilgucomSql.Parameters["@v_price"].Value="1";
                else
                	LilgucomSql.Parameters["@v_price"].Value="2";
                // The connection is opened here and closed on each exit path below, both on
                // failure and before the report is built.
                sqlConnection1.Open();
                try
                {
                	LilgucomSql.ExecuteNonQuery();
                }
                catch(Exception err)
                {
                	JSUtil.Alert(this,"操作失败！ "+err.Message.ToString());
                	sqlConnection1.Close();
                	return;
                }
                // A return value of 0 stops before any report is loaded.
                if((int)LilgucomSql.Parameters["@ReturnValue"].Value==0)
                {
                	JSUtil.Alert(this,"没有数据处理！");
                	sqlConnection1.Close();
                	return;
                }
                sqlConnection1.Close();
                CrystalDecisions.CrystalReports.Engine.ReportDocument fydreport=new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                // The report is loaded from the .rpt file under the application path, not through
                // the collectReport class.
                fydreport.Load(Server.MapPath(Request.ApplicationPath + "/inventory/print/collectReport.rpt"));

                CrystalDecisions.Shared.ParameterDiscreteValue Pdv=new CrystalDecisions.Shared.ParameterDiscreteValue();
    			CrystalDecisions.Shared.ParameterValues myParamValues=new CrystalDecisions.Shared.ParameterValues();
    			// 打印者 defaults to this text when no post name is found for the current user.
    			Pdv.Value ="系统管理员";
    			string strSql;
    			// The user account comes from Session["uid"], with single quotes doubled so the
    			// value stays inside the SQL literal.
    			strSql="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号 "+
                    " from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
                DBZenberia theDB=new DBZenberia();
                // Only the first row's first column is used if the query returns several posts.
                if(theDB.ExecuteSelectCommand(strSql,"基础信息_岗位编号")>0)
                {
                	Pdv.Value=theDB.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
                }
 				myParamValues.Add(Pdv);
 				fydreport.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(myParamValues);
 				
 				// New value objects are created for the second parameter so that the 打印者 values
 				// are not reused.
 				Pdv=new CrystalDecisions.Shared.ParameterDiscreteValue();
    			myParamValues=new CrystalDecisions.Shared.ParameterValues();
				string strValue="";
 				// The range text shows the normalized dates. For example, goods A001 to A999,
 				// depots 01 to 05 and two dates give "[物料编号： A001 -- A999]   [仓库编号： 01 --  05]
 				// [交易日期： d1 -- d2]".
 				strValue="[物料编号： "+txtStartGoods.Text+" -- "+txtEndGoods.Text+"] "+
 				          "  [仓库编号： "+txtStartDepot.Text+" --  "+txtEndDepot.Text+"]"+
 				          " [交易日期： "+txtStartDate.Text+" -- "+txtEndDate.Text+"]";
 				Pdv.Value =strValue;
 				myParamValues.Add(Pdv);
 				fydreport.DataDefinition.ParameterFields["选择范围"].ApplyCurrentValues(myParamValues);
                // The ReportDocument itself is kept in Session under reportSource before the
                // redirect to the common print page.
                Session["reportSource"]=fydreport;
				Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm"); 
                return;
            }//end 在“确定”按钮上
            if(sender.ToString()=="ToolbarButton - btnHelp")/*单击“帮助”按钮*/
            {
                // A static help file under help\inventory\print is tried first, then a help entry
                // checked through DBUtil, and an alert is shown only when neither exists.
                if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\print\\collect.htm"))
                {
                    JSUtil.OpenIEWindowRight(this,"../../help/inventory/print/collect.htm",250);					
                    return;
                }//end if
                else if(DBUtil.IsHelpExists("inventory/print/collect.aspx"))
                {
                    // The database help is opened through Help.aspx with the page path as
                    // FileName, which is the same key passed to IsHelpExists.
                    JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/print/collect.aspx",250);
                    return;
                }//end if
                else
                {
                    JSUtil.Alert(this,"帮助不存在！");
                    return;
                }//end else
            }//end if
        }
    }
}
