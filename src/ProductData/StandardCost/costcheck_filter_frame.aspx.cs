/*
 * Builds a text filter clause for costcheck_main. Init fills ddlField from Session["AllFields"],
 * and the user picks a field, an operator and a value. The value is either typed into
 * txtFilterValue or picked from ddlFieldMembers, which ddlField_SelectedIndexChanged fills from
 * the database. btnAdd appends one condition line to txtFilterClause and mirrors it in
 * ViewState["FilterClause"], which Page_Load copies back on each request. btnOK hands the clause
 * to costcheck_main through Session.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// costcheck_filter_frame 的摘要说明。
	/// </summary>
	public class costcheck_filter_frame : System.Web.UI.Page
	{
  protected System.Web.UI.WebControls.DropDownList ddlOperator;
  protected System.Web.UI.WebControls.DropDownList ddlField;
  protected System.Web.UI.WebControls.DropDownList ddlLogic;
  protected System.Web.UI.WebControls.TextBox txtFilterValue;
  protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
  protected System.Web.UI.WebControls.TextBox txtFilterClause;
  protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

   //操作数据
  private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

    private void Page_Load(object sender, System.EventArgs e)
  {
   // The ViewState copy wins over the posted text box content, so anything typed into the clause
   // box by hand is replaced on each postback.
   txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
   // 在此处放置用户代码以初始化页面
   if(Session["uid"]==null||Session["uid"].ToString()=="")
   {
    Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
    Response.End();
   }
      
   if(!IsPostBack)
   {
    //禁止主动逻辑运算符下拉列表
    ddlLogic.Enabled = false;
   }


  }
  /// <summary>
  /// Buttons are told apart by comparing sender.ToString() with "ToolbarButton - " plus the button
  /// id; each matching branch ends the handler, so one action runs per click.
  /// </summary>
  private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
  {
   if(sender.ToString()=="ToolbarButton - btnCancel")
   {
    //关闭此窗口

    JSUtil.CloseWindow(this);
    return;
   }

   if(sender.ToString()=="ToolbarButton - btnAdd")
   {
    //允许主动逻辑运算符下拉列表
    ddlLogic.Enabled = true;

    //录入合法性检查
    string filter; //当前筛选字段的值

    // The value comes from whichever input is visible: trimmed text, or the selected member's
    // value, or empty when nothing is selected, in which case an alert is shown and nothing is
    // added.
    if(txtFilterValue.Visible)
    {
     filter = txtFilterValue.Text.Trim();
    }
    else
    {
     filter = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
    }

    if(filter=="")
    {
     JSUtil.Alert(this, "筛选值为空，请重新选择！");
     return;
    }

    if(InStrArray(ddlField.SelectedItem.Text,(string[])Session["AllFields"]))
    {

     //格式化字符串
     if(ddlOperator.SelectedItem.Text=="包含")
     {
      //对特殊筛选值进行格式化处理
      filter = "%" + FormatSpecialString(filter) + "%";
     }
     // Quotes are doubled to fit inside the quoted literal built below. With the 包含 operator the
     // value was escaped and wrapped first, so a(b)'c becomes %a[(]b[)]['']c%.
     filter = filter.Replace("'","''");

     //以下语句是当按“编辑”或“删除”按钮后重新允许筛选
 
     if(!this.Toolbar1.Items[0].Enabled)
     {
      this.Toolbar1.Items[0].Enabled = true;
     }

	   // Each line is the connective value, the field text and the operator value, followed by the
	   // quoted value and a newline; e.g. a blank connective, field 物料编号, operator value = and
	   // value 10 give 物料编号='10'.
	   txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
     txtFilterClause.Text += "'" + filter + "' " + "\n";
	   ViewState["FilterClause"] = txtFilterClause.Text;

     //把逻辑运算符选择项定位为AND
     if (ddlLogic.SelectedIndex==0)
      ddlLogic.SelectedIndex = 1;
    }
    return;
   }

   // The caption of toolbar item 2, either 选择 or 编辑, serves as the mode flag when switching
   // between typed entry and the member list.
   if(sender.ToString()=="ToolbarButton - btnChoose")
   {
    //切换输入框或选择框
    ToolbarButton btnChoose;
    btnChoose = (ToolbarButton)this.Toolbar1.Items[2];
    if(btnChoose.Text=="选择")
    {
     //启动选择框
     btnChoose.Text="编辑";
     btnChoose.ImageUrl = "../../images/edit.png";
     txtFilterValue.Visible = false;
     // The list is made visible before the handler is called, because
     // ddlField_SelectedIndexChanged returns at once while ddlFieldMembers is hidden.
     ddlFieldMembers.Visible = true;
     //填充主要筛选字段的所有值
     ddlField_SelectedIndexChanged(null,null);
    }
    else
    {
     //启动输入框
     btnChoose.Text="选择";
     btnChoose.ImageUrl = "../../images/choose.png";
     txtFilterValue.Visible = true;
     ddlFieldMembers.Visible = false;
    }
    return;
   }

   if(sender.ToString()=="ToolbarButton - btnClear")
   {
    //清除筛选字串

    txtFilterClause.Text="";
    // ViewState has to be cleared as well, or Page_Load would restore the old clause on the next
    // request.
    ViewState["FilterClause"] = "";

    //禁用筛选工具栏按钮
    this.Toolbar1.Items[0].Enabled = false;

    //将逻辑运算符选择项定位为" "
    ddlLogic.SelectedIndex = 0;
    return;
   }
   
   
   // Event=Filter makes costcheck_main call ShowFilterResult, which uses Session["EventArg"] as
   // its DataView row filter; the returnValue script is emitted before CloseWindow is called.
   if(sender.ToString()=="ToolbarButton - btnOK")
   {
    Session.Add("Event","Filter");
    Session.Add("EventArg",txtFilterClause.Text);
          
    JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
    JSUtil.CloseWindow(this);
   }
  }
  /// <summary>
  /// Exact, case-sensitive linear match; for an empty array GetUpperBound gives -1 and the result
  /// is false.
  /// </summary>
  protected bool InStrArray(string str , string[] strarry)
  {
   for(int i=0;i<=strarry.GetUpperBound(0);i++)
   {
    if(strarry[i] == str)
    {
     return true;
    }
   }
   return false;
  }
  

  
  /// <summary>
  /// Adds one item per Session["AllFields"] name, with text and value equal, and selects the first;
  /// when there is no session array, nothing is added.
  /// </summary>
  private void DropDownlist_Init(DropDownList ddlField)
  {
   //从session中取得fieldArray,手动添加入下拉列表
   string[] ss =(string[]) Session["AllFields"];
   if(ss==null)
   {
    return;
   }
   ListItem li=new ListItem();
   for(int i=0;i<ss.Length;i++)
   {
    li.Text=ss[i];
    li.Value=ss[i];
    this.ddlField.Items.Add(li);
    li=new ListItem();
   }
   this.ddlField.Items[0].Selected=true;

  }

  #region Web 窗体设计器生成的代码
  /// <summary>
  /// InitializeComponent attaches costcheck_filter_frame_Init before base.OnInit raises Init, which
  /// is why that handler runs.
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
   this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
   this.ddlField.SelectedIndexChanged+=new System.EventHandler(this.ddlField_SelectedIndexChanged);
   this.Load += new System.EventHandler(this.Page_Load);
   this.Init += new System.EventHandler(this.costcheck_filter_frame_Init);

  }
  #endregion
  
  /// <summary>
  /// Fills ddlFieldMembers with the selected field's distinct values from 物料档案_基本档案, sorted. It
  /// returns at once while the list is hidden, and it leaves a single empty item when the field is
  /// not in Session["AllFields"] or the query throws.
  /// </summary>
  private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
  {
   if(!this.ddlFieldMembers.Visible)
   {
    return;
   }
   
   if(Session["AllFields"]==null || !InStrArray(ddlField.SelectedItem.Text,(string[])Session["AllFields"]))
   {
    this.ddlFieldMembers.Items.Clear();
    this.ddlFieldMembers.Items.Add("");
    return;
   }

   //填充主要筛选字段的所有值
   SqlCommand odCommand = new SqlCommand();
   odCommand.Connection = this.sqlConnection1;
   odCommand.CommandText = "select distinct " + ddlField.SelectedItem.Text + " from 物料档案_基本档案 " + " order by " + ddlField.SelectedItem.Text;

   sqlConnection1.Open();

   SqlDataReader odr;

   try
   {
    odr = odCommand.ExecuteReader();
   }
   catch
   {
    // The connection is closed here because the close at the end is skipped on this path.
    this.ddlFieldMembers.Items.Clear();
    this.ddlFieldMembers.Items.Add("");
    sqlConnection1.Close();
    return;
   }
   this.ddlFieldMembers.Items.Clear();
   while(odr.Read())
   {
    // Values are stored as trimmed strings, and a database null becomes an empty item.
    this.ddlFieldMembers.Items.Add(odr[0].ToString().Trim());
   }
   odr.Close();
   sqlConnection1.Close();
  }

  private void costcheck_filter_frame_Init(object sender, System.EventArgs e)
  {
   //对主要筛选条件进行初始化
   DropDownlist_Init(this.ddlField);
  }

  /// <summary>
  /// Brackets each special character. "]" becomes "?" first and "[" becomes "[[]" next, because
  /// every later replacement inserts brackets that must not be rewritten; e.g. 5%(a) becomes
  /// 5[%][(]a[)].
  /// </summary>
  protected string FormatSpecialString(string SpecialString)
  {
   //对特殊筛选值进行格式化处理
   StringBuilder Result = new StringBuilder();
   Result.Append(SpecialString);
   Result.Replace("]","?");
   Result.Replace("[","[[]");
   Result.Replace("~","[~]");
   Result.Replace("(","[(]");
   Result.Replace(")","[)]");
   Result.Replace("#","[#]");
   Result.Replace(@"\",@"[\]");
   Result.Replace(@"/","[/]");
   Result.Replace("=","[=]");
   Result.Replace(">","[>]");
   Result.Replace("<","[<]");
   Result.Replace("+","[+]");
   Result.Replace(@"-","[-]");
   Result.Replace(@"*","[*]");
   Result.Replace(@"%","[%]");
   Result.Replace(@"&","[&]");
   Result.Replace("|","[|]");
   Result.Replace("^","[^]");
   Result.Replace("'","[']");
   Result.Replace("\"","[\"]");
   Result.Replace("\\n","[\\n]");
   Result.Replace("\\t","[\\t]");
   Result.Replace("\\r","[\\r]");
   return Result.ToString();  
  }
 }
}
