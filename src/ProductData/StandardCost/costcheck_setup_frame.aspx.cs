/*
 * Lets the user choose which fields costcheck_main shows, in what order, and one sort field. On
 * first load lstAll is filled from Session["AllFields"] and lstShow from Session["ShowFields"].
 * The add, remove, up and down buttons edit lstShow, and each change to its contents rebuilds
 * ddlOrder through FillOrderField. btnSave writes ShowFields and OrderField back to Session and
 * sets Event to ShowAll, which costcheck_main handles with AllData.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// costcheck_setup_frame 的摘要说明。
	/// </summary>
	public class costcheck_setup_frame : System.Web.UI.Page
	{
  protected System.Web.UI.WebControls.Button btnDown;
  protected System.Web.UI.WebControls.Button btnUp;
  protected System.Web.UI.WebControls.DropDownList ddlOrder;
  protected System.Web.UI.WebControls.Label Label3;
  protected System.Web.UI.WebControls.Button btnAdd;
  protected System.Web.UI.WebControls.ListBox lstShow;
  protected System.Web.UI.WebControls.ListBox lstAll;
  protected System.Web.UI.WebControls.Label Label2;
  protected System.Web.UI.WebControls.Label Label1;
  protected System.Web.UI.WebControls.Button btnAddAll;
  protected System.Web.UI.WebControls.Button btnRemoveAll;
  protected System.Web.UI.WebControls.Button btnRemove;
  protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

  private void Page_Load(object sender, System.EventArgs e)
  {
   // 在此处放置用户代码以初始化页面
   //验证用户是否已登陆
   if(Session["uid"]==null||Session["uid"].ToString()=="")
   {
    // The redirect target is relative to this page rather than prefixed with
    // Request.ApplicationPath as on the other pages.
    Response.Redirect("PleaseLogin.aspx");
    Response.End();
   }
   if(!IsPostBack)
   {
    //如果数据字段不可用，直接返回
    if(Session["AllFields"]==null)
    {
     // Without AllFields both lists stay empty; costcheck_main_Init sets AllFields and ShowFields
     // together.
     return;
    }

    //初始化两个列表框
    string[] all = (string[])Session["AllFields"];
    for(int i=0;i<=all.GetUpperBound(0);i++)
    {
     lstAll.Items.Add(all[i]);
    }
    all = (string[])Session["ShowFields"];
    for(int i=0;i<=all.GetUpperBound(0);i++)
    {
     lstShow.Items.Add(all[i]);
    }

    //完成显示字段操作完成后，需进一步对排序字段进行初始化
    FillOrderField();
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
  /// 设计器支持所需的方法 - 不要使用代码编辑器修改
  /// 此方法的内容。
  /// </summary>
  private void InitializeComponent()
  {    
   this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
   this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
   this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
   this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
   this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
   this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
   this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
   this.Load += new System.EventHandler(this.Page_Load);
  }
  #endregion
  /// <summary>
  /// Rebuilds ddlOrder from lstShow, starting with a 不排序 item whose value is the string "null". A
  /// field is left out when Session["NoOrderFields"] contains it as {*name*}, so "{*物料规格*}" would
  /// drop 物料规格, while the empty string set by costcheck_main keeps every field.
  /// </summary>
  private void FillOrderField()
  {
   //为排序选择框手动添加项
   ddlOrder.Items.Clear();
   ListItem li = new ListItem("不排序","null");
   ddlOrder.Items.Add(li);
   foreach(ListItem l in lstShow.Items)
   {
    if (Session["NoOrderFields"].ToString().IndexOf("{*" + l.Text + "*}")==-1)
    {
     ddlOrder.Items.Add(l.Text);
    }
   }
  }

  private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
  {
   //退出
   if(sender.ToString()=="ToolbarButton - btnExit")
   {
    JSUtil.CloseWindow(this);
    return;
   }

   if(sender.ToString()=="ToolbarButton - btnSave")
   {
    //验证列表框合法性
    if(UIUtil.GetIndex(lstShow.Items,Session["KeyField"].ToString())==-1)
    {
     JSUtil.Alert(this,"关键字段“" + Session["KeyField"].ToString() + "”必须显示！");
     return;
    }

    //将列表框将值传给Session
    string[] ShowFields = new string[lstShow.Items.Count];
    // Fields are saved in lstShow order, which costcheck_main_Init turns into the grid's column
    // order.
    for(int i=0;i<lstShow.Items.Count;i++)
    {
     ShowFields[i] = lstShow.Items[i].Text;
    }
    Session.Add("ShowFields",ShowFields);
    
    //对此次“显示字段” 和 “排序字段”的设置进行持久化
    
    if(ddlOrder.SelectedItem.Value!="null"
     && Session["AllFields"]!=null
     && Array.IndexOf((string[])Session["AllFields"],ddlOrder.SelectedItem.Value)!=-1)
    {
     // The sort field is kept only if it is not the "null" placeholder and is listed in
     // Session["AllFields"]; otherwise OrderField is removed, and GetData adds no order by.
     Session.Add("OrderField",ddlOrder.SelectedItem.Value);
    }
    else
    {
     Session.Remove("OrderField");
    }
    
    //in setup success will browse all record
    Session.Add("Event","ShowAll");
          
    // Event=ShowAll makes costcheck_main call AllData on its next load.
    JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
    JSUtil.CloseWindow(this);
   }
  }

  /// <summary>
  /// Copies each selected lstAll item into lstShow unless an item with the same text is already
  /// there, so adding never creates duplicates.
  /// </summary>
  private void btnAdd_Click(object sender, System.EventArgs e)
  {
   //验证合法性
   if(lstAll.SelectedIndex==-1)
   {
    return;
   }
   foreach(ListItem li in lstAll.Items)
   {
    if(li.Selected)
    {
     if(lstShow.Items.FindByText(li.Text) == null)
     {
      lstShow.Items.Add(li.Text);
     }
    }
   }

   //增加显示字段后，需进一步对排序字段进行初始化
   FillOrderField();
  }

  /// <summary>
  /// Selected items are removed starting from the end, so RemoveAt does not shift indexes that have
  /// not been visited yet.
  /// </summary>
  private void btnRemove_Click(object sender, System.EventArgs e)
  {
   //验证合法性
   if(lstShow.SelectedIndex==-1)
   {
    return;
   }

   //从后往前遍历，删除被选中的项
   for(int i=lstShow.Items.Count-1;i>=0;i--)
   {
    if(lstShow.Items[i].Selected)
    {
     lstShow.Items.RemoveAt(i);
    }
   }

   //减少显示字段后，需进一步对排序字段进行初始化
   FillOrderField();
  }

  private void btnAddAll_Click(object sender, System.EventArgs e)
  {
   foreach(ListItem li in lstAll.Items)
   {
    if(lstShow.Items.FindByText(li.Text) == null)
    {
     lstShow.Items.Add(li.Text);
    }
   }

   //增加显示字段后，需进一步对排序字段进行初始化
   FillOrderField();
  }

  private void btnRemoveAll_Click(object sender, System.EventArgs e)
  {
   lstShow.Items.Clear();

   //大幅度减少显示字段后，需进一步对排序字段进行初始化
   FillOrderField();
  }

  /// <summary>
  /// Moves each selected item up one place unless the item above it is also selected, so a selected
  /// item at the top stays there and the items behind it stay too; e.g. [A,B,C] with B and C
  /// selected becomes [B,C,A].
  /// </summary>
  private void btnUp_Click(object sender, System.EventArgs e)
  {
   //验证合法性
   if(lstShow.SelectedIndex==-1)
   {
    return;
   }

   //从上到下模拟冒泡排序
   for(int i=1;i<lstShow.Items.Count;i++)
   {
    if(lstShow.Items[i].Selected&&!lstShow.Items[i-1].Selected)
    {
     // The same ListItem object is reinserted, so it stays selected for the next click.
     ListItem li=lstShow.Items[i];
     lstShow.Items.RemoveAt(i);
     lstShow.Items.Insert(i-1,li);
    }
   }
  }

  /// <summary>
  /// Mirror of btnUp, scanning upward from the second-last item; e.g. [A,B,C] with A and B selected
  /// becomes [C,A,B].
  /// </summary>
  private void btnDown_Click(object sender, System.EventArgs e)
  {
   //验证合法性
   if(lstShow.SelectedIndex==-1)
   {
    return;
   }

   //从下到上模拟冒泡排序
   for(int i=lstShow.Items.Count-2;i>=0;i--)
   {
    if(lstShow.Items[i].Selected && !lstShow.Items[i+1].Selected)
    {
     ListItem li=lstShow.Items[i];
     lstShow.Items.RemoveAt(i);
     lstShow.Items.Insert(i+1,li);
    }
   }
  }

 }
}
