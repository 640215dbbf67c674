/*
 * Turns a provider range and a date range into a Crystal Reports record selection for a
 * receivables report. Every load runs myStatement to render browser hooks on the text boxes. It
 * then runs myEvent, which copies values that picker pages left in Session into those boxes and
 * re-checks a date sent back on blur. Toolbar clicks are raised after Load, so btnOK already sees
 * those values. It hands the configured ReportDocument to the shared print page through
 * Session["reportSource"].
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;

using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.Purchase.Money
{
 /// <summary>
 /// printreceivables_frame 的摘要说明。
 /// </summary>
 public class printreceivables_frame : System.Web.UI.Page
 {
  protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
  protected System.Web.UI.WebControls.Label Label8;
  protected System.Web.UI.WebControls.TextBox txtProvider1;
  protected System.Web.UI.WebControls.Label Label1;
  protected System.Web.UI.WebControls.Label Label3;
  protected System.Web.UI.WebControls.Label Label4;
  protected System.Web.UI.WebControls.Label Label2;
  protected System.Web.UI.WebControls.TextBox txtDate1;
  protected System.Web.UI.WebControls.TextBox txtDate2;
  protected System.Web.UI.WebControls.TextBox txtProvider2;



  /// <summary>
  /// The script functions named here must exist on the client page; double-click opens a picker and
  /// leaving a date box runs a check.
  /// </summary>
  private void myStatement()
  {   
   this.txtDate1.Attributes.Add ("OnDblClick","SelectDate()");   
   this.txtDate2.Attributes.Add ("OnDblClick","SelectDate()"); 

   this.txtDate1.Attributes.Add ("OnBlur","HaveDate()");   
   this.txtDate2.Attributes.Add ("OnBlur","HaveDate()");  
  
   this.txtProvider1.Attributes.Add("OnDblClick","SelectProvider()");
   this.txtProvider2.Attributes.Add("OnDblClick","SelectProvider()");
  }
   
  /// <summary>
  /// The query string names the box that asked and Session holds the chosen value; clickedid must
  /// be the ID of a TextBox on this page, or the cast fails.
  /// </summary>
  private void myEvent()
  {
   
   //供应商选择
   if(Session["mySelectedProvider"]!=null && Session["mySelectedProviderShort"]!=null)
   {     
    ((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedProvider"].ToString().Trim();

    // Cleared after use so one pick fills the box only once.
    Session["mySelectedProvider"]=null;
    Session["mySelectedProviderShort"]=null;
   }
      

   ///getdate
   if(Session["mySelectedData"]!=null)
   {
    // Only txtDate1 and txtDate2 can receive a date; any other dateclickedid, or none, drops it,
    // and the Session key is cleared either way.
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

    // On bad text HaveDate has already queued an alert, and this script puts focus back in the box
    // and selects its text. The ID goes through JsLiteral, and the current time in the key keeps
    // it apart from keys registered earlier.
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

  //判断日期是否格式化好的及有效
  private bool HaveDate(string strs1)
  {
   // True when DateTime.Parse accepts the text under the current culture; any exception gives
   // false plus a browser alert.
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
   this.Load += new System.EventHandler(this.Page_Load);
  }
  #endregion

  private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
  {
   // Buttons are recognised only by the text that sender.ToString() returns.
   if(sender.ToString()=="ToolbarButton - btnExit")
   {
    JSUtil.CloseParent(this);   
   }

   if(sender.ToString()=="ToolbarButton - btnOK")
   {

    string strDate1;
    
    // An empty start date becomes 1800-1-1, leaving only the end date as a real bound.
    strDate1=this.txtDate1.Text.ToString().Trim()=="" ? "1800-1-1" : this.txtDate1.Text.ToString().Trim();
    
    ReportDocument myRep= new ReportDocument();
    myRep.Load(Server.MapPath(this.Request.ApplicationPath+"/Purchase/Money/printprintreceivables.rpt"));     

    string strWhere;
    // Crystal formula syntax: {table.field} names a column, '...' is a string and #...# a date;
    // both provider bounds are inclusive.
    strWhere="({仓储库存_调整主表.业务编号}='6301' OR {仓储库存_调整主表.业务编号}='6302' OR {仓储库存_调整主表.业务编号}='6303') AND {采购进货_订单子表.采购类型}<>'F' ";
    strWhere=strWhere+" AND {仓储库存_调整主表.业务单位}<='"+this.txtProvider2.Text.ToString().Trim()+"' AND {仓储库存_调整主表.业务单位}>='"+txtProvider1.Text.ToString().Trim()+"'";
    
    strWhere=strWhere+" AND {仓储库存_调整主表.验收日期}<=#"+this.txtDate2.Text.ToString().Trim()+"# AND {仓储库存_调整主表.验收日期}>=#"+strDate1+"#";
    myRep.DataDefinition.RecordSelectionFormula = strWhere;
    
    // Response.Redirect ends the response, so nothing after it runs for btnOK.
    this.Session["reportSource"]=myRep;
   Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
   }      

   if(sender.ToString()=="ToolbarButton - btnHelp")
   {
    // A static help file under the application folder wins. Otherwise Help.aspx is opened if
    // DBUtil.IsHelpExists finds this page's path, and failing both, message 1400 is shown.
    string mypath=this.Server.MapPath(this.Request.ApplicationPath)+"\\help\\Purchase\\Money\\printreceivables.htm";
    string mypath1="Purchase/Money/printreceivables.aspx";    

    if(System.IO.File.Exists(mypath))
    {
     JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath+ "/help/Purchase/Money/printreceivables.htm",250);
     
    }
    else if(DBUtil.IsHelpExists(mypath1)==true)
    {     
     JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath+ "/CommonPage/Help.aspx?FileName=Purchase/Money/printreceivables.aspx",250);
    }     
    else
     JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
   }
  }
 }
}
