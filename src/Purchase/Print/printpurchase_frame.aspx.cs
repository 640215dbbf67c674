/*
 * Builds the record selection for a purchase order report from order number, provider and date
 * ranges, plus a currency mode chosen in RadioButtonList1. Each load first renders browser hooks
 * in myStatement. Then myEvent writes back values that picker pages left in Session, clears those
 * keys, and checks a currency or date sent back in the query string. HaveMoney and myCurrency
 * query the currency table through the single sqlConnection1. On btnOK the required fields are
 * checked, a formula is assembled with values passed through FormulaStr and FormulaDate, and the
 * ReportDocument goes to the shared print page through Session["reportSource"].
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using Microsoft.Web.UI.WebControls;

using CrystalDecisions;
using CrystalDecisions.Web;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using System.IO;

namespace brametra.Purchase.Print
{
 /// <summary>
 /// printpurchase_frame 的摘要说明。
 /// </summary>
 public class printpurchase_frame : System.Web.UI.Page
 {  
  protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
  protected System.Web.UI.WebControls.Label Label8;
  protected System.Web.UI.WebControls.Label Label1;
  protected System.Web.UI.WebControls.TextBox txtProvider2;
  protected System.Web.UI.WebControls.TextBox txtProvider1;
  protected System.Web.UI.WebControls.Label Label4;
  protected System.Web.UI.WebControls.Label Label2;
  protected System.Web.UI.WebControls.TextBox txtDate1;
  protected System.Web.UI.WebControls.TextBox txtDate2;
  protected System.Web.UI.WebControls.Label Label5;
  protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
  protected System.Web.UI.WebControls.Label Label6;
  protected System.Web.UI.WebControls.Label Label7;
  protected System.Web.UI.WebControls.Label Label9;
  protected System.Web.UI.WebControls.TextBox txtOrderNum2;
  protected System.Web.UI.WebControls.TextBox txtOrderNum1;
  protected System.Web.UI.WebControls.TextBox txtCurrency;
  /// <summary>
  /// Created per page instance from the BrametraSqlConnectionString setting; each query method
  /// opens it and closes it again before returning.
  /// </summary>
  private SqlConnection sqlConnection1 = 
    new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
  protected System.Web.UI.WebControls.Label Label3;


  /// <summary>
  /// Besides the date and provider hooks, the order number boxes call SelectOrderNum and the
  /// currency box calls txtCurrencyDblClick and txtCurrencyOnBlur; these script functions must
  /// exist on the client page.
  /// </summary>
  private void myStatement()
  {   
   this.txtDate1.Attributes.Add ("OnDblClick","SelectDate()");   
   this.txtDate2.Attributes.Add ("OnDblClick","SelectDate()"); 

   this.txtDate1.Attributes.Add ("OnBlur","HaveDate()");   
   this.txtDate2.Attributes.Add ("OnBlur","HaveDate()");  
  
   this.txtProvider1.Attributes.Add("OnDblClick","SelectProvider()");
   this.txtProvider2.Attributes.Add("OnDblClick","SelectProvider()");

   this.txtOrderNum1.Attributes.Add("OnDblClick","SelectOrderNum()");
   this.txtOrderNum2.Attributes.Add("OnDblClick","SelectOrderNum()");

   this.txtCurrency.Attributes.Add("OnDblClick","txtCurrencyDblClick()");
   this.txtCurrency.Attributes.Add("OnBlur","txtCurrencyOnBlur()");
  }
   
  /// <summary>
  /// For provider and order number picks, clickedid must be the ID of a TextBox on this page, or
  /// the cast fails.
  /// </summary>
  private void myEvent()
  {
   
   //供应商选择
   if(Session["mySelectedProvider"]!=null && Session["mySelectedProviderShort"]!=null)
   {     
    ((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedProvider"].ToString().Trim();

    Session["mySelectedProvider"]=null;
    Session["mySelectedProviderShort"]=null;
   }

   // An order number pick uses a single key, cleared right after use so it is applied once.
   if(Session["mySelectedOrderNum"]!=null)
   {     
    ((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedOrderNum"].ToString().Trim();    
    Session["mySelectedOrderNum"]=null;
   }

   // A currency pick always goes to txtCurrency whatever box was clicked; the name key is only
   // tested and cleared.
   if(Session["mySelectedMoney"]!=null &&  Session["mySelectedMoneyName"]!=null)
   {    
    this.txtCurrency.Text=Session["mySelectedMoney"].ToString().Trim();   
    
    Session["mySelectedMoney"]=null;
    Session["mySelectedMoneyName"]=null;
   }
   
    // haveMoney must equal true exactly. The check runs after the pick above, so it sees a
    // currency just chosen; if no currency row has that name, an alert and a focus script are
    // queued.
    if(Request.QueryString["haveMoney"]!=null && Request.QueryString["haveMoney"].ToString().CompareTo("true")==0)
    {
     //按币种打印,查看该币种是否已定义
     if(HaveMoney(this.txtCurrency.Text.ToString().Trim()).Equals(false))
     {
      JSUtil.Alert(this,"无此币别的资料, 请先检查！");
      
      string strjsHave="<script language=javascript>";            
      // Focus moves only when the box is enabled, which here means single-currency mode.
      strjsHave+="if(document.all.txtCurrency.disabled==false) {document.all.txtCurrency.focus();document.all.txtCurrency.select();}";
      strjsHave+="</script>";
      this.RegisterStartupScript("focustxtCurrency1"+System.DateTime.Now.ToString(),strjsHave);
     }  
    }

   ///getdate
   if(Session["mySelectedData"]!=null)
   {
    if(Request.QueryString["dateclickedid"]!=null)
    {    
     switch(Request.QueryString["dateclickedid"].ToString())
     {
      case "txtDate1":
       this.txtDate1.Text=Session["mySelectedData"].ToString();   
       break;
      case "txtDate2":
       this.txtDate2.Text=Session["mySelectedData"].ToString();   
       break;      
     }
    }    
    Session["mySelectedData"]=null;
   }  

    // HaveDate alerts on bad text and this script returns focus to the box, whose ID is passed
    // through JsLiteral.
    if(Request.QueryString["dateonblur"]!=null && Request.QueryString["dateonblurid"]!=null)
    {
     if((HaveDate(Request.QueryString["dateonblur"].ToString().Trim())).Equals(false))
     {
      string strjsHave="<script language=javascript>";            
      strjsHave+=string.Format("document.all[{0}].focus();document.all[{1}].select();",
       JsLiteral(Request.QueryString["dateonblurid"].ToString()),JsLiteral(Request.QueryString["dateonblurid"].ToString()));
      strjsHave+="</script>";
      this.RegisterStartupScript("onblurdate"+System.DateTime.Now.ToString(),strjsHave);
     }
    }
  }
  private static string JsLiteral(string s)
  {
   System.Text.StringBuilder sb=new System.Text.StringBuilder("'");
   foreach(char c in s)
   {
    if(c<128 && char.IsLetterOrDigit(c))
     sb.Append(c);
    else
     sb.AppendFormat("\\u{0:x4}",(int)c);
   }
   sb.Append("'");
   return sb.ToString();
  }

  /// <summary>
  /// Doubles every single quote so a value stays inside a '...' string in the selection formula:
  /// O'Neil becomes O''Neil.
  /// </summary>
  private static string FormulaStr(string s)
  {
   return s.Replace("'","''");
  }

  /// <summary>
  /// Removes every # so a value cannot end the #...# date literal early; 1#2 becomes 12.
  /// </summary>
  private static string FormulaDate(string s)
  {
   return s.Replace("#","");
  }

  /// <summary>
  /// True when at least one currency row has 货币名称 equal to strs1; the name is sent as a SQL
  /// parameter, and an unknown name gives false.
  /// </summary>
  private bool HaveMoney(string strs1)
  {
   bool bl=false;

   SqlDataReader dr1;  
   SqlCommand cmd1=new SqlCommand();
   cmd1.Connection=this.sqlConnection1;
   cmd1.CommandText="select * from 基础信息_货币种类 where 货币名称=@money";
   cmd1.Parameters.Add(new SqlParameter("@money",strs1));
   this.sqlConnection1.Open();
   dr1=cmd1.ExecuteReader();
   if (dr1.Read())
   {	 
    bl=true;    
   }
   dr1.Close();
   this.sqlConnection1.Close();
   return bl;
  }

  //判断日期是否格式化好的及有效
  private bool HaveDate(string strs1)
  {
   bool bl=true;
   DateTime dt1=DateTime.Parse("1900-01-01"); 
  
   try
   {    
    dt1=DateTime.Parse(strs1);    
   }
   catch
   {
    bl=false;
    JSUtil.Alert(this,"输入的日期有误！"); 
   }
   return bl;
  }
   
  private void Page_Load(object sender, System.EventArgs e)
  {   
   // 在此处放置用户代码以初始化页面
   if(!IsPostBack)
   {
    // Disabled on first load; afterwards only RadioButtonList1_SelectedIndexChanged changes it,
    // and Enabled is carried across postbacks.
    this.txtCurrency.Enabled=false;
   }
   
   // Both run in Load on every request, so picked values are in the boxes before the toolbar and
   // radio list handlers, which are raised after Load.
   myStatement();
  
   myEvent();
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
   this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
   this.Load += new System.EventHandler(this.Page_Load);
  }
  #endregion

  private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
  {
   if(sender.ToString()=="ToolbarButton - btnExit")
   {
    JSUtil.CloseParent(this);   
   }

   if(sender.ToString()=="ToolbarButton - btnOK")
   {
    
    // Each empty required field queues an alert-and-focus script and returns before any report is
    // built. The end date, upper provider and upper order number are always required, and the
    // currency only at index 1.
    string strjsNull;    
    //验证非空
    if(this.txtDate2.Text.ToString().Trim().Equals(""))
    {
     strjsNull="<script language=javascript>";                                                                            
     strjsNull+="alert('此栏位必须填入！');document.all.txtDate2.focus();";
     strjsNull+="</script>";      
     this.RegisterStartupScript("txtDate2"+System.DateTime.Now.ToString(),strjsNull);
     return;
    }

    if(this.txtProvider2.Text.ToString().Trim().Equals(""))
    {
     strjsNull="<script language=javascript>";                                                                            
     strjsNull+="alert('此栏位必须填入！');document.all.txtProvider2.focus();";
     strjsNull+="</script>";      
     this.RegisterStartupScript("txtProvider2"+System.DateTime.Now.ToString(),strjsNull);
     return;
    }

    if(this.txtOrderNum2.Text.ToString().Trim().Equals(""))
    {
     strjsNull="<script language=javascript>";                                                                            
     strjsNull+="alert('此栏位必须填入！');document.all.txtOrderNum2.focus();";
     strjsNull+="</script>";      
     this.RegisterStartupScript("txtOrderNum2"+System.DateTime.Now.ToString(),strjsNull);
     return;
    }
    
    if((this.RadioButtonList1.SelectedIndex).Equals(1) && this.txtCurrency.Text.ToString().Trim().Equals(""))
    {
     strjsNull="<script language=javascript>";                                                                            
     strjsNull+="alert('此栏位必须填入！');document.all.txtCurrency.focus();";
     strjsNull+="</script>";      
     this.RegisterStartupScript("txtCurrency"+System.DateTime.Now.ToString(),strjsNull);
     return;
    }
    
    // Lower bounds are optional: each is empty or a full clause ending in AND, so it can be
    // prefixed to the next clause; with txtProvider1 set to A01, strwhere1 is
    // {采购进货_订单子表.供应商}>='A01' AND.
    string strwhere1="";
    string strwhere1_1="";
    if(this.txtProvider1.Text.ToString().Trim()!="")
    {
     strwhere1=" {采购进货_订单子表.供应商}>='"+FormulaStr(this.txtProvider1.Text.ToString().Trim())+"' AND ";
    }
    
    if(this.txtOrderNum1.Text.ToString().Trim()!="")
    {
     strwhere1_1=" {采购进货_订单主表.采购订单号}>='"+FormulaStr(this.txtOrderNum1.Text.ToString().Trim())+"' AND ";
    }
    string strDate1;
    // An empty start date becomes 1800-1-1, leaving only the upper date bound in effect.
    strDate1=this.txtDate1.Text.ToString().Trim()=="" ? "1800-1-1" : this.txtDate1.Text.ToString().Trim();
    
    // Index 2 filters on order number, provider and 预付日期 ranges, 状态 OP or IN and 采购类型 other than
    // F, with no currency condition.
    if((this.RadioButtonList1.SelectedIndex)==2)//按币种
    {     
     ReportDocument myreport=new ReportDocument();
     myreport.Load(Server.MapPath(this.Request.ApplicationPath+"/Purchase/Money/printprintpurchase.rpt"));          

     myreport.DataDefinition.RecordSelectionFormula=strwhere1_1+" {采购进货_订单主表.采购订单号}<='"+FormulaStr(this.txtOrderNum2.Text.ToString().Trim())+"' AND "+strwhere1+" {采购进货_订单子表.供应商}<='"+FormulaStr(this.txtProvider2.Text.ToString().Trim())+"' AND {采购进货_订单子表.预付日期}>=#"+FormulaDate(strDate1)+"#"
      +"  AND {采购进货_订单子表.预付日期}<=#"+FormulaDate(this.txtDate2.Text.ToString())+"#"
      +"  AND ({采购进货_订单子表.状态}='OP' OR {采购进货_订单子表.状态}='IN') AND {采购进货_订单子表.采购类型}<>'F'";

     // Response.Redirect ends the response, so the branches for the other indexes below are not
     // reached.
     this.Session["reportSource"]=myreport;
     
     Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");     
    }

    // Index 1 uses the same formula plus an equality on 货币名称 with the txtCurrency text, already
    // checked as non-empty.
    if((this.RadioButtonList1.SelectedIndex)==1)//单一币种
    {     
     ReportDocument myreport=new ReportDocument();
     myreport.Load(Server.MapPath(this.Request.ApplicationPath+"/Purchase/Money/printprintpurchase.rpt"));          

     myreport.DataDefinition.RecordSelectionFormula=strwhere1_1+" {采购进货_订单主表.采购订单号}<='"+FormulaStr(this.txtOrderNum2.Text.ToString().Trim())+"' AND "+strwhere1+" {采购进货_订单子表.供应商}<='"+FormulaStr(this.txtProvider2.Text.ToString().Trim())+"' AND {采购进货_订单子表.预付日期}>=#"+FormulaDate(strDate1)+"#"
      +"  AND {采购进货_订单子表.预付日期}<=#"+FormulaDate(this.txtDate2.Text.ToString())+"#"
      +"  AND ({采购进货_订单子表.状态}='OP' OR {采购进货_订单子表.状态}='IN') AND {采购进货_订单子表.采购类型}<>'F'"
      +"AND {采购进货_订单主表.货币名称}='"+FormulaStr(this.txtCurrency.Text.ToString().Trim())+"'";

     this.Session["reportSource"]=myreport;
     
     Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
    }

    // Index 0 appends a 货币名称 clause from the names myCurrency returns, and an empty list adds no
    // currency condition. With nothing selected the index is -1, none of the three branches runs
    // and the click builds no report.
    if((this.RadioButtonList1.SelectedIndex)==0)//按币种分类
    {     
     //获得币种
     ArrayList myall= this.myCurrency();
     string strwheremoney="";
     for (int i=0;i<myall.Count;i++)
     {
      strwheremoney=" AND {采购进货_订单主表.货币名称}='"+(string)myall[i]+"'";
     }     
     
     ReportDocument myreport=new ReportDocument();
     myreport.Load(Server.MapPath(this.Request.ApplicationPath+"/Purchase/Money/printprintpurchase.rpt"));      

     myreport.DataDefinition.RecordSelectionFormula=strwhere1_1+" {采购进货_订单主表.采购订单号}<='"+FormulaStr(this.txtOrderNum2.Text.ToString().Trim())+"' AND "+strwhere1+" {采购进货_订单子表.供应商}<='"+FormulaStr(this.txtProvider2.Text.ToString().Trim())+"' AND {采购进货_订单子表.预付日期}>=#"+FormulaDate(strDate1)+"#"
      +"  AND {采购进货_订单子表.预付日期}<=#"+FormulaDate(this.txtDate2.Text.ToString())+"#"
      +"  AND ({采购进货_订单子表.状态}='OP' OR {采购进货_订单子表.状态}='IN') AND {采购进货_订单子表.采购类型}<>'F'"
      +strwheremoney;

     this.Session["reportSource"]=myreport;
     Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");      
    }
   }
      

   if(sender.ToString()=="ToolbarButton - btnHelp")
   {
    // The static help file is tried first, then the shared Help.aspx if DBUtil.IsHelpExists finds
    // the page path, otherwise message 1400 is shown.
    string mypath=this.Server.MapPath(this.Request.ApplicationPath)+"\\help\\Purchase\\Money\\printpurchase.htm";
    string mypath1="Purchase/Money/printpurchase.aspx";    

    if(System.IO.File.Exists(mypath))
    {
     JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath+ "/help/Purchase/Money/printpurchase.htm",250);
     
    }
    else if(DBUtil.IsHelpExists(mypath1)==true)
    {     
     JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath+ "/CommonPage/Help.aspx?FileName=Purchase/Money/printpurchase.aspx",250);
    }     
    else
     JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
   }
  }
 
  //打印币种
  private ArrayList myCurrency()
  {
   // Collects the distinct 货币名称 values whose 是否本币 is Y, trimmed, in the order the reader returns
   // them.
   ArrayList al1=new ArrayList();

   SqlDataReader dr1;  
   SqlCommand cmd1=new SqlCommand();
   cmd1.Connection=this.sqlConnection1;
   cmd1.CommandText="select distinct 货币名称 from 基础信息_货币种类 where 是否本币='Y' ";
   this.sqlConnection1.Open();
   dr1=cmd1.ExecuteReader();
   while(dr1.Read())
   {
    al1.Add(dr1[0].ToString().Trim());
   }
   dr1.Close();
   this.sqlConnection1.Close();
   // Only releases spare capacity; the list contents are unchanged.
   al1.TrimToSize();
   return al1;
  }

  //打印选择项改变
  private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
  {
   // Only index 1 enables txtCurrency; any other choice, including none, disables it.
   if((RadioButtonList1.SelectedIndex).Equals(1))
    txtCurrency.Enabled=true;
   else
    txtCurrency.Enabled=false;
  }
 }
}
