/*
 * Runs the toolbar frame of the sales order entry frameset, switching among five toolbars: browse
 * (1), add order (2), edit order (3), edit row (4) and add row (5). Button handlers record
 * requests as Session keys and post or reload the left, main or below frames, whose pages do the
 * data work. Those frames answer with keys such as SaveSucceed or strSelectRow, which Page_Load
 * reads on a later request, removes and turns into toolbar changes. The result keys sit in an
 * else-if chain, so at most one is handled per request.
 */
namespace brametra.SalesOrder.Order
{
  using System;
  using System.Web;
  using System.Web.UI.WebControls;
  using System.Web.UI.HtmlControls;
  using System.Data.SqlClient;
  using Microsoft.Web.UI.WebControls;
  using System.IO;
	/// <summary>
	/// create_top 的摘要说明。
	/// </summary>
	public class create_top : System.Web.UI.Page
	{
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar4;
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar5;

    /// <summary>
    /// Every call here makes exactly one toolbar visible, which is the page's current mode.
    /// </summary>
    private void VisibleToolbar (bool bTb1 , bool bTb2 , bool bTb3 , bool bTb4 , bool bTb5)
    {
      this.Toolbar1.Visible = bTb1;
      this.Toolbar2.Visible = bTb2;
      this.Toolbar3.Visible = bTb3;
      this.Toolbar4.Visible = bTb4;
      this.Toolbar5.Visible = bTb5;
    }

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect ( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();
			}
      if (!this.IsPostBack)
      {
        // On the first request the browse toolbar is adjusted for the user and shown, with Edit,
        // Delete and Remark disabled until EnableButton arrives.
        UIUtil.AdjustToolbar(this.Toolbar1 , Session["uid"].ToString() , "272");
        VisibleToolbar( true , false , false , false , false);
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar1 , "btnEdit" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar1 , "btnDelete" , false );
        
        UIUtil.EnableToolbarButtonByID(
            this.Toolbar1, "btnRemarkData", false);
      }
      // Delete confirmations reload this frame with ?Event=Delete or ?Event=DeleteEdit; the value
      // goes to Session and the form action is reset to the bare page so later postbacks drop the
      // query string. The block below acts on it in the same request.
      if (Request.QueryString["Event"] != null)
      {
        Session.Add("Event" , Request.QueryString["Event"]);
        JSUtil.ExecuteStartup(this , "create_top.action=\"create_top.aspx\"");
      }
      // Delete asks the left frame to delete the order and DeleteEdit asks the below frame to
      // delete the selected row; any other Event value present when this page loads is removed
      // without action.
      if (Session["Event"] != null)
      {
        if (Session["Event"].ToString() == "Delete")
        {
          Session.Add("Event_Delete" , "yes");
          JSUtil.SubmitForm( this , "parent.frames[\"frame_left\"].create_left");
        }
        else if (Session["Event"].ToString() == "DeleteEdit")
        {
          Session.Add("DeleteEdit" , "yes");
          JSUtil.SubmitForm( this , "parent.frames[\"frame_below\"].create_below");
        }
        Session.Remove("Event");
      }
      else if (Session["strSelectSaleOrderID"] != null)
      {
        // Opens the remark dialog at 580 by 450 with order buttons disabled; the key is not
        // removed here, and create_remarkdata_top reads and removes the same key.
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar1 , "btnEdit" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar1 , "btnDelete" , false );
        UIUtil.EnableToolbarButtonByID(
        this.Toolbar1, "btnRemarkData", false);
        JSUtil.OpenDialog( this , "create_remarkdata.aspx", 580 , 450 ,
          "top.frames[\"frame_top\"].create_top");
      }
      else if (Session["SaveSucceed"] != null)
      {
        // After an order save the left column is restored to 19% of the frameset and the left
        // frame is posted so it can refresh.
        Session.Remove("SaveSucceed");
        JSUtil.ExecuteStartup(this , 
          " parent.orderadd.cols=\"19%,81%\";");
        VisibleToolbar( true , false , false , false , false);
        JSUtil.SubmitForm( this , "parent.frames[\"frame_left\"].create_left");
      }
      else if (Session["SaveEditRowSuccess"] != null)
      {
        // Saving an edited or added row returns to the edit-order toolbar; the same happens for
        // SaveAddRowSuccess below.
        Session.Remove("SaveEditRowSuccess");
        VisibleToolbar(false , false , true , false , false);
      }
      else if (Session["SaveAddRowSuccess"] != null)
      {
        Session.Remove("SaveAddRowSuccess");
        VisibleToolbar(false , false , true , false , false);
      }
      else if (Session["EnableDelEdit"] != null)
      {
        // Row Edit and Delete stay off until strSelectRow arrives for a newly selected row.
        Session.Remove("EnableDelEdit");
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar3 , "btnEditRow" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar3 , "btnDeleteEdit" , false );
      }
      else if (Session["DelSuccess"] != null)
      {
        Session.Remove("DelSuccess");
        UIUtil.EnableToolbarButtonByID(this.Toolbar1 , "btnEdit" , false );
        UIUtil.EnableToolbarButtonByID(this.Toolbar1 , "btnDelete" , false );
        UIUtil.EnableToolbarButtonByID(this.Toolbar1 , "btnRemarkData" , false );
      }
      else if (Session["strSelectRow"] != null)
      {
        Session.Remove("strSelectRow");
        UIUtil.EnableToolbarButtonByID(this.Toolbar3 , "btnEditRow" , true );
        UIUtil.EnableToolbarButtonByID(this.Toolbar3 , "btnDeleteEdit" , true );
      }
      else if (Session["SaveSuccessByEdit"] != null)
      {
        // Edit finished: back to browse with order buttons disabled.
        Session.Remove("SaveSuccessByEdit");
        VisibleToolbar(true , false , false , false , false);
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar1 , "btnEdit" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar1 , "btnDelete" , false );
        UIUtil.EnableToolbarButtonByID(
        this.Toolbar1, "btnRemarkData", false);
      }
      else if (Session["EnableButton"] != null)
      {
        // Browse toolbar with Edit, Delete and Remark enabled for the selected order.
        VisibleToolbar(true , false , false , false , false);
        Session.Remove("EnableButton");
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar1 , "btnEdit" , true );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar1 , "btnDelete" , true );
        UIUtil.EnableToolbarButtonByID(
        this.Toolbar1, "btnRemarkData", true);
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
      this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
      this.Toolbar2.ButtonClick += new EventHandler(this.Toolbar2_ButtonClick);
      this.Toolbar3.ButtonClick += new EventHandler(this.Toolbar3_ButtonClick);
      this.Toolbar4.ButtonClick += new EventHandler(this.Toolbar4_ButtonClick);
      this.Toolbar5.ButtonClick += new EventHandler( this.Toolbar5_ButtonClick );
      this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

    /// <summary>
    /// Buttons are identified by comparing sender.ToString() with "ToolbarButton - " plus the
    /// button ID, so each literal must match a toolbar button ID.
    /// </summary>
    private void Toolbar1_ButtonClick(object sender, EventArgs e)
    {
      if (sender.ToString() == "ToolbarButton - btnExit")
      {
        JSUtil.CloseParent(this);
      }
      else if (sender.ToString() == "ToolbarButton - btnAdd")
      {
        // Add mode points the main and below frames at the entry pages and sets the frameset
        // columns to "0,*", giving the left frame no width.
        Session.Add("Event" , "Add");
        VisibleToolbar( false , true , false , false , false);
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar1 , "btnEdit" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar1 , "btnDelete" , false );
        UIUtil.EnableToolbarButtonByID(
        this.Toolbar1, "btnRemarkData", false);
        //
        // 设置中间frame的Source.
        //
        JSUtil.ExecuteStartup( this , 
          " this.parent.document.frames[\"frame_main\"].location=\"create_main.aspx\"");
        JSUtil.ExecuteStartup( this , 
          " this.parent.document.frames[\"frame_below\"].location=\"create_addbom.aspx\"");
        JSUtil.ExecuteStartup( this , 
          " parent.orderadd.cols=\"0,*\";");
      }
      else if (sender.ToString() == "ToolbarButton - btnRemarkData")
      {
        // Asks the left frame to start remark entry.
        Session.Add("strRemarkData" , "yes");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_left\"].create_left");
      }
      else if (sender.ToString() == "ToolbarButton - btnEdit")
      {
        // Edit mode starts with row buttons off; both main and below frames are posted so each can
        // switch to editing.
        VisibleToolbar( false , false , true , false , false);
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar3, "btnEditRow" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar3 , "btnDeleteEdit" , false );
        Session.Add("Event" , "Edit");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_main");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_below\"].create_below");
      }
      else if (sender.ToString() == "ToolbarButton - btnDelete")
      {
        JSUtil.Confirm( this , "确定要删除此销售订单吗?" , 
          "parent.frames[\"frame_top\"].create_top" , 
          "create_top.aspx?Event=Delete" );
      }
      else if (sender.ToString() == "ToolbarButton - btnHelp")
      {
        // Help is sought first as a static page on disk, then as a help record through DBUtil;
        // when neither exists a message from ZenberiaDataBase is shown.
        if (File.Exists(Server.MapPath(@"\brametra") +"\\help\\SalesOrder\\Order\\create.htm"))
        {
          JSUtil.OpenIEWindowRight(this,
            @"../../help/SalesOrder/Order/create.htm",250);
        }
        else
        {
          if (DBUtil.IsHelpExists("SalesOrder/Order/create.aspx"))
          {
            JSUtil.OpenIEWindowRight(this,
              @"../../CommonPage/help.aspx?FileName=SalesOrder/Order/create.aspx",250);
          }
          else
          {
          ZenberiaDataBase hdb = new ZenberiaDataBase();
          JSUtil.Alert(this,hdb.Info(1400));
          }
        }
      }
    }

    private void Toolbar2_ButtonClick(object sender, EventArgs e)
    {
      if (sender.ToString() == "ToolbarButton - btnExitAdd")
      {
        // Cancelling add returns to browse, points the below frame back to create_below.aspx and
        // restores the 19%/81% split that btnAdd collapsed.
        VisibleToolbar(true , false , false , false , false);
        Session.Add("Event" , "ExitAdd");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_main");
        JSUtil.ExecuteStartup( this , 
          " this.parent.document.frames[\"frame_below\"].location=\"create_below.aspx\"");
        JSUtil.ExecuteStartup( this , 
          " parent.orderadd.cols=\"19%,81%\";");
      }
      else if (sender.ToString() == "ToolbarButton - btnSaveAdd")
      {
        // Save, add row and delete row only set a flag and post the frame holding the order or its
        // row list.
        Session.Add("SaveAdd" , "yes");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_main");
      }
      else if (sender.ToString() == "ToolbarButton - btnAddRow")
      {
        Session.Add("AddRow" , "yes");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_main");
      }
      else if (sender.ToString() == "ToolbarButton - btnDeleteRowAdd")
      {
        Session.Add("DeleteRowAdd" , "yes");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_below\"].create_addbom");
      }
    }

    private void Toolbar3_ButtonClick(object sender, EventArgs e)
    {
      if (sender.ToString() == "ToolbarButton - btnExitEdit")
      {
        VisibleToolbar(true , false , false , false , false);
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar1 , "btnEdit" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar1 , "btnDelete" , false );
        UIUtil.EnableToolbarButtonByID(
        this.Toolbar1, "btnRemarkData", false);
        Session.Add("Event" , "ExitEdit");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_main");
      }
      else if (sender.ToString() == "ToolbarButton - btnEditRow")
      {
        // Edit row and add row switch to toolbar 4 or 5; btnDeleteEdit confirms first and on OK
        // reloads this frame with ?Event=DeleteEdit.
        VisibleToolbar(false , false , false , true , false);
        Session.Add("EditRow" ,"yes");
        JSUtil.SubmitForm(this,   "parent.frames[\"frame_below\"].create_below");
      }
      else if (sender.ToString() == "ToolbarButton - btnAddRowEdit")
      {
        VisibleToolbar(false , false , false , false , true);
        Session.Add("AddRowByEdit" , "yes");
        JSUtil.SubmitForm(this , "parent.frames[\"frame_main\"].create_main");
      }
      else if (sender.ToString() == "ToolbarButton - btnDeleteEdit")
      {
        JSUtil.Confirm( this , "确定要删除此报价单记录项吗?" , 
          "top.frames[\"frame_top\"].create_top" , "create_top.aspx?Event=DeleteEdit" );
      }
      else if (sender.ToString()=="ToolbarButton - btnSaveEdit")
      {
        Session.Add("Event" , "SaveEdit");
        JSUtil.SubmitForm(this , "parent.frames[\"frame_main\"].create_main");
      }
    }

    private void Toolbar4_ButtonClick(object sender, EventArgs e)
    {
      if (sender.ToString() == "ToolbarButton - btnExitEditRow")
      {
        // Leaving edit-row mode returns to the edit toolbar with row buttons off and asks the
        // below frame to show all rows again.
        VisibleToolbar( false , false , true , false , false);
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar3 , "btnEditRow" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar3 , "btnDeleteEdit" , false );
        Session.Add("Event" , "ShowAllByExit");
        JSUtil.SubmitForm( this , 
          "parent.frames[\"frame_below\"].create_below");
      }
      else if (sender.ToString() == "ToolbarButton - btnSaveEditRow")
      {
        // Row buttons go off while saving; Page_Load shows toolbar 3 again when SaveEditRowSuccess
        // or SaveAddRowSuccess arrives.
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar3 , "btnEditRow" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar3 , "btnDeleteEdit" , false );
        Session.Add("Event" , "strSaveEditRow");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_below\"].create_below");
      }
    }

    private void Toolbar5_ButtonClick(object sender, EventArgs e)
    {
      if (sender.ToString() == "ToolbarButton - btnExitAddRow")
      {
        // Add-row mode uses the same exit and save steps as edit-row mode in toolbar 4.
        VisibleToolbar(false, false, true, false , false);
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar3 , "btnEditRow" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar3 , "btnDeleteEdit" , false );
        Session.Add("Event" , "ShowAllByExitAddRow");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_below\"].create_below");
      }
      else if (sender.ToString() == "ToolbarButton - btnSaveAddRow")
      {
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar3 , "btnEditRow" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar3 , "btnDeleteEdit" , false );
        Session.Add("Event" , "strSaveAddRow");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_below\"].create_below");
      }
    }
  }
}
