/*
 * Runs the toolbar frame of a remark-entry frameset for one sales order. It looks up the order's
 * client, checks whether remark rows already exist, and shows one of four toolbars: add, edit,
 * add-row or edit-row. Handlers and Page_Load reach the sibling frames only through Session keys
 * and client-side form submits, so each key written here is read on a later request by another
 * frame or by this page. One-shot keys are removed as soon as they are read, so a later postback
 * does not repeat the action.
 */
namespace brametra.SalesOrder.Order
{
  using System;
  using System.Drawing;
  using System.Web;
  using System.Web.UI.WebControls;
  using System.Web.UI.HtmlControls;
  using System.Configuration;
  using System.Data.SqlClient;
  using Microsoft.Web.UI.WebControls;
	/// <summary>
	/// create_remarkdata_top 的摘要说明。
	/// </summary>
  public class create_remarkdata_top : System.Web.UI.Page
  {
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.TextBox txtSaleOrderID;
    protected System.Web.UI.WebControls.TextBox txtClientID;
    protected System.Web.UI.WebControls.TextBox txtGroupCode;
    protected System.Web.UI.WebControls.TextBox txtClientName;
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar4;

    /// <summary>
    /// One connection shared by the query helpers; each closes it before opening, because Open on
    /// an already open SqlConnection throws, and closes it again when done.
    /// </summary>
    protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
    /// <summary>
    /// Fills txtClientID and txtClientName from the first row the join returns for the order
    /// number; when no row matches, both boxes keep their previous text.
    /// </summary>
    private void GetDataBySaleOrderID (string strSaleOrderID)
    {
      SqlDataReader dr;
      SqlCommand sqlQuery = new SqlCommand();
      sqlQuery.Connection = this.sqlConnection1;
      this.sqlConnection1.Close();
      this.sqlConnection1.Open();      
      sqlQuery.CommandText = @"  SELECT  A.客户编号, B.客户简称    FROM   销售订单_订单主表 A  INNER JOIN   基础信息_客户档案  B  ON  A.客户编号 = B.客户编号  where  销售订单号=@SaleOrderID";
      sqlQuery.Parameters.Add(new SqlParameter("@SaleOrderID", strSaleOrderID));
      dr = sqlQuery.ExecuteReader();
      if (dr.Read())
      {
        this.txtClientID.Text = dr[0].ToString().Trim();
        this.txtClientName.Text = dr[1].ToString().Trim();
      }
      dr.Close();
      this.sqlConnection1.Close();
    }

    /// <summary>
    /// Builds the document key used in the remark table: the order number right-padded with spaces
    /// to 9 characters, then "000". For "A123" this gives "A123", five spaces, "000" (12
    /// characters); input of 9 or more characters gets no padding, so "1234567890" becomes
    /// "1234567890000".
    /// </summary>
    private string GetBillID(string strSaleOrderID)
    {
      string strResult = strSaleOrderID;
      for (int i=strResult.Length ; i<9 ; i++)
      {
        strResult = strResult + " ";
      }
      strResult = strResult + "000";
      return strResult;
    }

    /// <summary>
    /// True only when a row of kind ORD exists for the padded key and its first column is
    /// non-empty; a DBNull there becomes an empty string and counts as no remark.
    /// </summary>
    private bool InspectRemarkBySaleOrderID (string strSaleOrderID)
    {
      bool blResult = false;
      string strBillID = GetBillID(strSaleOrderID);

      SqlDataReader dr;
      SqlCommand sqlQuery = new SqlCommand();
      sqlQuery.Connection = this.sqlConnection1;
      this.sqlConnection1.Close();
      this.sqlConnection1.Open();
      sqlQuery.CommandText = @"select   行号  from   基础信息_单据备注   where  单据种类='ORD'  and   单据号=@BillID ";
      sqlQuery.Parameters.Add(new SqlParameter("@BillID", strBillID));
      dr = sqlQuery.ExecuteReader();
      if (dr.Read() && dr[0].ToString() != "")
      {
        blResult = true;
      }
      dr.Close();
      this.sqlConnection1.Close();
      return blResult;
    }

    /// <summary>
    /// Every call in this page shows exactly one toolbar, which is how the page switches mode.
    /// </summary>
    private void VisibleToolbar (bool bTb1, bool bTb2, bool bTb3, bool bTb4)
    {
      this.Toolbar1.Visible = bTb1;
      this.Toolbar2.Visible = bTb2;
      this.Toolbar3.Visible = bTb3;
      this.Toolbar4.Visible = bTb4;
    }

	private void Page_Load(object sender, System.EventArgs e)
	{
		// Without a non-empty uid in Session the request goes to the login page.
		if (Session["uid"] == null || Session["uid"].ToString() == "")
		{
			Response.Redirect ( Request.ApplicationPath + "/PleaseLogin.aspx" );
			Response.End();
		}
    if (!this.IsPostBack)
    {
      this.txtGroupCode.Attributes.Add("Ondblclick", "dblClick()");
    }
    // The delete confirmation from Toolbar2 reloads this frame with ?Event=DeleteRow; the value is
    // parked in Session and the form action reset to the bare page so later postbacks drop the
    // query string.
    if (Request.QueryString["Event"] != null)
    {
      Session.Add("Event_Delete" , Request.QueryString["Event"]);
      JSUtil.ExecuteStartup( this , "create_remarkdata_top.action=\"create_remarkdata_top.aspx\"");
    }
    // Runs in the same request, right after the block above stores Event_Delete: the key is
    // consumed and strDeleteRow set before the lower frame's form is posted.
    if (Session["Event_Delete"] != null)
    {
      Session.Remove("Event_Delete");
      Session.Add("strDeleteRow" , "yes");
      JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_remarkdata_below");
    }
    // The chosen order number moves from Session into ViewState so later postbacks keep it after
    // the Session key is gone. This branch and the else-if branches below are exclusive; one acts
    // per request.
    if (Session["strSelectSaleOrderID"] != null)
    {
      this.ViewState.Add("strSelectSaleOrderID" , Session["strSelectSaleOrderID"].ToString());
      Session.Remove("strSelectSaleOrderID");
      this.txtSaleOrderID.Text = this.ViewState["strSelectSaleOrderID"].ToString();
      GetDataBySaleOrderID(this.ViewState["strSelectSaleOrderID"].ToString());
      // Existing remarks open edit mode with row buttons off until a row is selected and the group
      // code locked; otherwise add mode starts with Delete off and the main frame loaded with the
      // entry page.
      if (InspectRemarkBySaleOrderID(this.ViewState["strSelectSaleOrderID"].ToString()))
      {
        VisibleToolbar(false , true , false , false);
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar2 , "btnDeleteEdit" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar2 , "btnEditRow" , false );
        this.txtGroupCode.Enabled = false;
        this.txtGroupCode.BackColor = System.Drawing.Color.Silver;
        Session.Add("strRemarkSaleOrderID",
          this.ViewState["strSelectSaleOrderID"].ToString());
      }
      else
      {
        this.ViewState.Add("strAdd","yes");
        VisibleToolbar(true , false , false , false);
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar1 , "btnDelete" , false );
        JSUtil.ExecuteStartup( this , "window.parent.document.frames[\"frame_main\"].location=\"create_remarkdata_main.aspx\"");
      }
    }
    else if (Session["SaveSuccess"] != null)
    {
      // After a save the page returns to edit mode with row buttons off until a row is selected
      // again.
      Session.Remove("SaveSuccess");
      VisibleToolbar(false , true , false , false);
      UIUtil.EnableToolbarButtonByID(
        this.Toolbar2 , "btnEditRow" , false );
      UIUtil.EnableToolbarButtonByID(
        this.Toolbar2 , "btnDeleteEdit" , false );
    }
    else if (Session["EnableToolbar"] != null)
    {
      // "true" re-enables the row and delete buttons, except on the first such request after
      // leaving edit-row mode, when the EnableExitEditRow flag is consumed instead and the buttons
      // stay off; "false" disables them; any other value is only removed.
      if (Session["EnableToolbar"].ToString() == "true")
      {
        if (this.ViewState["EnableExitEditRow"] != null)
        {
          this.ViewState.Remove("EnableExitEditRow");
        }
        else
        {
          UIUtil.EnableToolbarButtonByID(
            this.Toolbar2 , "btnEditRow" , true );
          UIUtil.EnableToolbarButtonByID(
            this.Toolbar2 , "btnDeleteEdit" , true );
          UIUtil.EnableToolbarButtonByID(
            this.Toolbar1 , "btnDelete" , true );
        }
      }
      else if (Session["EnableToolbar"].ToString() == "false")
      {
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar2 , "btnEditRow" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar2 , "btnDeleteEdit" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar1 , "btnDelete" , false );
      }
      Session.Remove("EnableToolbar");
    }
    else if (Session["strGroupItem"] != null)
    {
      // Copies the selected group code into the box and posts the main frame so it can use it.
      this.txtGroupCode.Text = Session["strGroupItem"].ToString();
      JSUtil.SubmitForm( this , "top.frames[\"frame_main\"].create_remarkdata_main"); 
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
      this.Toolbar1.ButtonClick += new EventHandler( this.Toolbar1_ButtonClick );
      this.Toolbar2.ButtonClick += new EventHandler( this.Toolbar2_ButtonClick );
      this.Toolbar3.ButtonClick += new EventHandler( this.Toolbar3_ButtonClick );
      this.Toolbar4.ButtonClick += new EventHandler( this.Toolbar4_ButtonClick );
      this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

    /// <summary>
    /// Handlers pick the button by comparing sender.ToString() with "ToolbarButton - " plus its ID,
    /// so renaming a button ID means changing these literals. Add, Delete and Save only record the
    /// action under Session "Event" and post the main frame, which performs it.
    /// </summary>
    private void Toolbar1_ButtonClick(object sender, EventArgs e)
    {
      if (sender.ToString() == "ToolbarButton - btnExit")
      {
        JSUtil.CloseParent( this );
      }
      else if (sender.ToString() == "ToolbarButton - btnAdd")
      {
        this.txtGroupCode.Enabled = false;
        Session.Add("Event" , "strAdd");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_remarkdata_main");
      }
      else if (sender.ToString() == "ToolbarButton - btnDelete")
      {
        Session.Add("Event" , "strDelete");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_remarkdata_main");
      }
      else if (sender.ToString() == "ToolbarButton - btnSave")
      {
        Session.Add("Event" , "strSave");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_remarkdata_main");
      }
    }

    private void Toolbar2_ButtonClick(object sender, EventArgs e)
    {
      if (sender.ToString() == "ToolbarButton - btnExitEdit")
      {
        JSUtil.CloseParent( this ); 
      }
      else if (sender.ToString() == "ToolbarButton - btnAddRowEdit")
      {
        VisibleToolbar(false , false , true , false);
        Session.Add("Event" , "strAddRowEdit");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_remarkdata_below"); 
      }
      else if (sender.ToString() == "ToolbarButton - btnEditRow")
      {
        VisibleToolbar(false , false , false , true);
        Session.Add("Event" , "strEditRow");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_remarkdata_below"); 
      }
      else if (sender.ToString() == "ToolbarButton - btnDeleteEdit")
      {
        // On OK the client reloads this frame with ?Event=DeleteRow, which Page_Load turns into
        // the strDeleteRow request.
        JSUtil.Confirm( this , "您确定要删除此记录项吗?" , 
          "parent.frames[\"frame_top\"].create_remarkdata_top" , 
          "create_remarkdata_top.aspx?Event=DeleteRow" );
      }
    }

    private void Toolbar3_ButtonClick(object sender, EventArgs e)
    {
      if (sender.ToString() == "ToolbarButton - btnExitAddRow")
      {
        // Back to the edit toolbar with row buttons off, as no row is selected after the lower
        // frame redisplays.
        VisibleToolbar(false , true , false , false);
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar2 , "btnEditRow" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar2 , "btnDeleteEdit" , false );
        Session.Add("Event" , "ShowByExitAddRow");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_remarkdata_below"); 
      }
      else if (sender.ToString() == "ToolbarButton - btnSaveAddRow")
      {
        Session.Add("strSaveAddRow" , "yes");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_remarkdata_below");
      }
    }

    private void Toolbar4_ButtonClick(object sender, EventArgs e)
    {
      if (sender.ToString() == "ToolbarButton - btnExitEditRow")
      {
        VisibleToolbar(false , true , false , false);
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar2 , "btnEditRow" , false );
        UIUtil.EnableToolbarButtonByID(
          this.Toolbar2 , "btnDeleteEdit" , false );
        // Makes the next EnableToolbar "true" signal be skipped once, keeping the row buttons off
        // after leaving edit-row mode.
        this.ViewState.Add("EnableExitEditRow" , "yes");
        Session.Add("Event" , "ShowByExitEditRow");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_remarkdata_below"); 
      }
      else if (sender.ToString() == "ToolbarButton - btnSaveEditRow")
      {
        Session.Add("strSaveEditRow" , "yes");
        JSUtil.SubmitForm( this , "parent.frames[\"frame_main\"].create_remarkdata_below"); 
      }
    }

    }
}
