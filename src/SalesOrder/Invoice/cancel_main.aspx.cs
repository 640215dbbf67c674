/*
 * Runs the header frame of a sales return form. It loads a return header, or the data behind a
 * shipment, sales order or client, from stored procedures into text boxes, checks the lookup
 * fields against the database and packs the header into session for the lower frame's save.
 * Query-string flags decide what each request does, and scripts reset the form's action so those
 * flags are not posted again. The Box enum ties control IDs to reader column positions, so the
 * loops over it clear, lock, unlock and load the fields. Values found in certain session keys go
 * through the same TextChanged handlers as typed input.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// Cancel_main 的摘要说明。
	/// </summary>
	public class cancel_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtCancelID;
		protected System.Web.UI.WebControls.TextBox txtCancelDate;
		protected System.Web.UI.WebControls.Label Label4;		
		protected System.Web.UI.WebControls.TextBox txtShipmentID;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtSaleOrderID;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.Label Label7;		
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtDepartmentID;
        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.TextBox txtAreaID;
        protected System.Web.UI.WebControls.Label Label10;
        protected System.Web.UI.WebControls.Label Label11;
        protected System.Web.UI.WebControls.Label Label12;
        protected System.Web.UI.WebControls.Label Label13;
        protected System.Web.UI.WebControls.Label Label14;
        protected System.Web.UI.WebControls.Label Label15;
        protected System.Web.UI.WebControls.TextBox txtInvoiceID;
        protected System.Web.UI.WebControls.Label Label16;
        protected System.Web.UI.WebControls.TextBox txtDiscountRate;
        protected System.Web.UI.WebControls.Label Label17;
        protected System.Web.UI.WebControls.Label Label18;
        protected System.Web.UI.WebControls.TextBox txtStatus;
        protected System.Web.UI.WebControls.TextBox txtCurrency;
        protected System.Web.UI.WebControls.TextBox txtPayTerm;
        protected System.Web.UI.WebControls.TextBox txtExchangeRate;
        protected System.Web.UI.WebControls.TextBox txtCess;
        protected System.Web.UI.WebControls.TextBox txtDepotID;
        protected System.Web.UI.WebControls.DropDownList ddlInvoiceType;
        protected System.Web.UI.WebControls.Label Label19;
        protected System.Web.UI.WebControls.Label Label20;
        protected System.Web.UI.WebControls.TextBox txtRemark;
        protected System.Web.UI.WebControls.Label Label21;
        protected System.Web.UI.WebControls.TextBox txtAdvancePay;
        protected System.Web.UI.WebControls.TextBox txtOffset;
		protected System.Web.UI.WebControls.TextBox txtSalesID;
		protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox txtInvoiceType;		
		protected System.Web.UI.WebControls.TextBox hiddenTaxSum;		
		protected System.Web.UI.WebControls.TextBox hiddenMoneySum;
		protected System.Web.UI.WebControls.TextBox hiddenBelowNull;
		protected System.Web.UI.WebControls.TextBox hiddenEditState;

		/// <summary>
		/// Shared by the three loader methods; each one opens it before running its stored
		/// procedure and closes it on both its error path and its normal path.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Drives prefix validation, default and generated return numbers and duplicate-number
		/// checks; the arguments are passed through unchanged.
		/// </summary>
		BodNumber BodNumber1 = new BodNumber ("RTN","销售订单_出货主表","出货单号");//最大码的生产方法调用，修改此处的类别码，及相应表名
				
		/// <summary>
		/// Order matters: the login check runs first, then first-request reset, then query-string
		/// flags, then Event handling, then session-returned values, and finally the prefix
		/// double-click request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				// Response.End stops the request, so the return below only guards the path where
				// End does not throw.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// A first GET starts with every box read-only, grey and at its default values;
			// postbacks keep whatever state the controls carried.
			if (!IsPostBack)
			{
				DisableAll();
				SetNone();
			}

			// The invoice-type click swaps the read-only text box for the drop-down and returns at
			// once, so Event, session values and the double-click request are not processed on
			// this request.
			if (Request.QueryString["ClickInvoiceType"] != null)
			{
				//发票类型内容改变				
				JSUtil.ExecuteBlock(this, "cancel_main.action=\"cancel_main.aspx\"");
				txtInvoiceType.Visible = false;
				ddlInvoiceType.Visible = true;
				txtInvoiceType.Text = ddlInvoiceType.SelectedItem.Text;
				return;	
			}

			// An empty strLeft clears the form, while a non-empty one is kept in ViewState and
			// loaded read-only as the record key, for example strLeft=RTN0001 goes to
			// ShowAll("RTN0001").
			if (Request.QueryString["strLeft"] != null)
			{
				if (Request.QueryString["strLeft"].ToString().Trim() == "")
				{
					// Setting the action to the bare page name drops the query string, so the next
					// postback does not repeat this flag; the same script opens every Event branch
					// for the same reason.
					JSUtil.ExecuteBlock(this, "cancel_main.action=\"cancel_main.aspx\"");
					SetNone();
				}
				else
				{
					JSUtil.ExecuteBlock(this, "cancel_main.action=\"cancel_main.aspx\"");
					string s = Request.QueryString["strLeft"];
					this.ViewState.Add("strSelection", s);
					ShowAll(s);
				}
			}
			// Runs after strLeft, so an Event of ShowAll reloads using whatever txtCancelID holds
			// at this point.
			EventDealWith();	//Event更改后的处理信息

			// Runs after EventDealWith, so a value returned through session is applied on top of
			// any Add/Edit reset done above.
			Session_DealWith();

			txtDblClick_DealWith();
		}

		/// <summary>
		/// Applies at most one session value per request because the branches are chained with
		/// else-if, and the first key found wins. Each key is cleared after use so a later request
		/// does not apply it again. The handlers accept null sender and null args because none of
		/// them reads either argument.
		/// </summary>
		private void Session_DealWith()
		{
			if (Session["thingNumber"] != null)
			{
				txtPrefix.Text = Session["thingNumber"].ToString();
				txtPrefix_TextChanged (null,null);
				Session["thingNumber"] = null;
			}
			else if (Session["Date"] != null)
			{
				txtCancelDate.Text = Session["Date"].ToString();
				txtCancelDate_TextChanged(null, null);
				Session["Date"] = null;
			}
			else if (Session["BodID"] != null)
			{
				txtShipmentID.Text = Session["BodID"].ToString();
				txtShipmentID_TextChanged(null, null);
				Session["BodID"] = null;
			}
			else if (Session["SalesOrderID"] != null)
			{
				txtSaleOrderID.Text = Session["SalesOrderID"].ToString();
				txtSaleOrderID_TextChanged(null, null);
				Session["SalesOrderID"] = null;
			}
			else if (Session["ClientID"] != null)
			{
				txtClientID.Text = Session["ClientID"].ToString();
				txtClientID_TextChanged(null, null);
				Session["ClientID"] = null;
			}
			else if (Session["Currency"] != null)
			{
				txtCurrency.Text = Session["Currency"].ToString();
				txtCurrency_TextChanged(null, null);
				// Only the currency branch also clears the ViewState entry KindCommon.
				this.ViewState["KindCommon"] = null;
				Session["Currency"] = null;
			}
			else if (Session["PersonnalID"] != null)
			{
				//业务员编号
				txtSalesID.Text = Session["PersonnalID"].ToString().Trim();
				txtSalesID_TextChanged(null, null);
				Session.Remove("PersonnalID");
			}
			else if (Session["AreaID"] != null)
			{
				//地区编号
				txtAreaID.Text = Session["AreaID"].ToString().Trim();
				txtAreaID_TextChanged (null,null);
				Session.Remove("AreaID");
			}
			else if (Session["strDepartmentID"] != null)
			{
				//部门编号
				txtDepartmentID.Text = Session["strDepartmentID"].ToString().Trim();
				txtDepartmentID_TextChanged (null,null);
				Session.Remove("strDepartmentID");
			}
			else if (Session["strGetheringTerm"] != null)
			{
				//收款条件
				txtPayTerm.Text = Session["strGetheringTerm"].ToString().Trim();
				txtPayTerm_TextChanged (null,null);
				Session["strGetheringTerm"] = null;
			}
			else if (Session["fCess"] != null)
			{
				//税率
				txtCess.Text = Session["fCess"].ToString().Trim();
				txtCess_TextChanged (null,null);
				Session["fCess"] = null;
			}
			else if (Session["strStockID"] != null)
			{
				//库存编号
				txtDepotID.Text = Session["strStockID"].ToString().Trim();
				txtDepotID_TextChanged (null,null);
				Session["strStockID"] = null;
			}
		}
		

		/// <summary>
		/// HiddenCommon arrives with the value 前缀 when the prefix box's double-click script set it;
		/// the hidden value is blanked afterwards so the dialog opens once per double-click.
		/// </summary>
		private void txtDblClick_DealWith()
		{
			if (Request["HiddenCommon"] == "前缀")
			{
				// Sets the session entry Group to RTN before the prefix chooser dialog opens.
				Session.Add("Group", "RTN");
				JSUtil.OpenDialog(this, "../../inventory/other/begin_prefix_choose_dialog.aspx", 250, 500, "cancel_main");
				JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";");
			}
		}

		/// <summary>
		/// Member order is a contract. Indexes 0–19 match result columns 0–19 of the three loader
		/// procedures, and each name must equal a TextBox ID because FindControl looks it up by
		/// ToString(). txtPrefix is last at 20, so "(int)Box.txtPrefix + 1" gives the loop count of
		/// 21. Inserting or reordering members shifts every column mapping.
		/// </summary>
		private enum Box
		{
			txtShipmentID,
			txtClientID,
			txtCurrency,
			txtAreaID,
			txtDepartmentID,
			txtSalesID,
			txtPayTerm,
			txtCess,
			txtDiscountRate,
			txtDepotID,
			txtSaleOrderID,
			txtOffset,
			txtAdvancePay,
			txtInvoiceType,
			txtExchangeRate,
			txtInvoiceID,
			txtCancelID,
			txtCancelDate,
			txtRemark,
			txtStatus,
			txtPrefix
		}

		/// <summary>
		/// Each branch dispatches the Event query value; an unknown or missing Event does nothing.
		/// </summary>
		private void EventDealWith()
		{
			if (Request.QueryString["Event"] != null)
			{
				switch (Request.QueryString["Event"].ToString())
				{
					// Clears and unlocks everything, then Prefix_Init fills the default prefix and
					// number, which must happen after SetNone or they would be wiped.
					case "Add":		//增加时的处理信息
						JSUtil.ExecuteBlock(this, "cancel_main.action=\"cancel_main.aspx\"");
						SetNone();
						EnabledAll();
						Prefix_Init();
						break;

					case "Edit":		//修改时的处理信息
						JSUtil.ExecuteBlock(this, "cancel_main.action=\"cancel_main.aspx\"");
						EnabledPart();
						// Marks edit mode, which makes InspectSaveData skip the duplicate
						// return-number check, since the record's own number already exists.
						hiddenEditState.Text = "Yes";
						break;

					case "Add_Save":	//增加保存时
						{
							JSUtil.ExecuteBlock(this, "cancel_main.action=\"cancel_main.aspx\"");
							// Both save branches stop at the first failed check, and the alert and
							// focus script are then the only output; on success the header goes
							// into session before the lower frame's form is submitted with a
							// matching Event.
							if (InspectSaveData())
							{
								SaveData();
								JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].cancel_below.action=\"cancel_below.aspx?Event=Add_Save\";");
								JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].cancel_below");
							}								
						}
						break;
					
					case "Edit_Save":	//修改保存时
						{
							JSUtil.ExecuteBlock(this, "cancel_main.action=\"cancel_main.aspx\"");
							if (InspectSaveData())
							{
								SaveData();
								JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].cancel_below.action=\"cancel_below.aspx?Event=Edit_Save\";");
								JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].cancel_below");
							}
						}
						break;

					// Reloads by the current return number, for instance after the lower frame
					// finishes a save.
					case "ShowAll":	//显示所有的的处理信息
						JSUtil.ExecuteBlock(this, "cancel_main.action=\"cancel_main.aspx\"");
						ShowAll(txtCancelID.Text.Trim());
						break;
				}
			}
		}

		/// <summary>
		/// Indexes 0 through 20 cover all 21 Box members, so every listed text box becomes
		/// read-only and silver.
		/// </summary>
		private void DisableAll()//消除所有TextBox
		{
			for (int i=0;i<(int)Box.txtPrefix + 1;i++ )
			{
				((TextBox)Page.FindControl(((Box)i).ToString())).ReadOnly = true;
				((TextBox)Page.FindControl(((Box)i).ToString())).BackColor = Color.Silver;
			}
		}
		
		/// <summary>
		/// Offset, advance payment and status stay read-only in every mode.
		/// </summary>
		private void EnabledAll()//恢复所有TextBox
		{
			for (int i = 0; i < (int)Box.txtPrefix + 1; i++)
			{
				if ((i != (int)Box.txtOffset) && (i != (int)Box.txtAdvancePay) && (i != (int)Box.txtStatus))
				{
					((TextBox)Page.FindControl(((Box)i).ToString())).ReadOnly = false;
					((TextBox)Page.FindControl(((Box)i).ToString())).BackColor = Color.White;
				}
			}
		}

		/// <summary>
		/// In edit mode the key fields (shipment, client, currency, sales order, return number and
		/// prefix) stay locked along with the three always-locked boxes, so only descriptive fields
		/// can change.
		/// </summary>
		private void EnabledPart()//恢复部分TextBox
		{
			for (int i = 0; i < (int)Box.txtPrefix + 1; i++)
			{
				if ((i != (int)Box.txtShipmentID) && (i != (int)Box.txtClientID) && (i != (int)Box.txtCurrency) && (i != (int)Box.txtSaleOrderID) && (i != (int)Box.txtOffset) && (i != (int)Box.txtAdvancePay) && (i != (int)Box.txtCancelID) && (i != (int)Box.txtStatus) && (i != (int)Box.txtPrefix))
				{
					((TextBox)Page.FindControl(((Box)i).ToString())).ReadOnly = false;
					((TextBox)Page.FindControl(((Box)i).ToString())).BackColor = Color.White;
				}
			}
		}

		/// <summary>
		/// Blanks every Box text box before writing the defaults below, so the defaults survive the
		/// loop.
		/// </summary>
		private void SetNone()//所有设置为空值
		{			
			for (int i = 0; i < (int)Box.txtPrefix + 1; i++)
			{
				((TextBox)Page.FindControl(((Box)i).ToString())).Text = "";
			}
			// Uses the server's current culture for the short date format, which
			// IVUtil.InspectDate later has to accept.
			txtCancelDate.Text = System.DateTime.Today.ToShortDateString();
			txtCancelDate.Style.Add("TEXT-ALIGN", "center");

			txtExchangeRate.Text = "1";
			// Default tax rate text of 17; the loaders replace it with whatever GNUtil.GetCess
			// returns for the stored value.
			txtCess.Text = "17";
			txtInvoiceType.Text = "两联";			
			txtDiscountRate.Text = "100";
			txtStatus.Text = "OP.未更新库存";
			txtStatus.Style.Add("TEXT-ALIGN", "center");			
			txtOffset.Text = "1";
			 
			// Clears the four carried columns, the client filter and the hidden totals; blanking
			// hiddenEditState puts the page back in add mode for the duplicate-number check.
			ViewState["strTemp"] = null;
			Session["strWhere"] = null;
			hiddenBelowNull.Text = "";
			hiddenMoneySum.Text = "";
			hiddenTaxSum.Text = "";
			hiddenEditState.Text = "";
		}

		/// <summary>
		/// Locks every field before loading, so a displayed record is view-only until an Edit event
		/// unlocks part of it.
		/// </summary>
		private void ShowAll(string strTemp)
		{
			DisableAll();			
			SetValue(strTemp);			
		}

		/// <summary>
		/// DefaultNumber must return text containing at least one ';', because both halves are
		/// indexed; for "RTN;RTN0001" the prefix becomes RTN and the number RTN0001.
		/// </summary>
		private void Prefix_Init()	//前缀初始化
		{
			string[] Number;
			Number = BodNumber1.DefaultNumber(Session["uid"].ToString()).Split(';');
			txtPrefix.Text = Number[0];
			txtCancelID.Text = Number[1];
			// A non-empty prefix means the number is generated, so the number box is locked; an
			// empty prefix leaves it editable for manual entry.
			if (txtPrefix.Text.Trim() != "")
			{
				txtCancelID.ReadOnly = true;
				txtCancelID.BackColor = Color.Silver;
			}
		}
		#region Button的Set数据
		/// <summary>
		/// Reads one row from XS_cancel_main_show by return number. Columns 0–19 fill text boxes in
		/// Box order and columns 20–23 go to a four-item array stored as ViewState strTemp, which
		/// SaveData later uses. Coded invoice type, status, currency and pay term are then turned
		/// into display text.
		/// </summary>
		private void SetValue( string strTemp)//根据流水号得值
		{
			SqlCommand myCommand = new SqlCommand("XS_cancel_main_show",sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			// Declared as VarChar of size 9, which is the length the key is sent with.
			myCommand.Parameters.Add("@shipmentID1",SqlDbType.VarChar,9);

			myCommand.Parameters["@shipmentID1"].Value = strTemp;
			// The connection is opened before the try block; if ExecuteReader fails, the catch
			// closes it and returns without touching any field or ViewState.
			myCommand.Connection.Open();
			SqlDataReader myReader;

			try
			{
				myReader = myCommand.ExecuteReader();
			}
			catch(Exception exp)
			{
				JSUtil.Alert(this, exp.Message.ToString() + "\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return;
			}			
			// Stays all null when no row is found, and that null array still replaces strTemp,
			// while the text boxes keep their previous values.
			string[] s = new string[4];
			if( myReader.Read())
			{
				// For example, column 5 lands in txtSalesID (Box 5), and column 21 goes to s[1];
				// txtPrefix (Box 20) is never filled here.
				for (int i=0;i<24;i++ )
				{
					if (i >= 20)
						s[i - 20] = myReader[i].ToString();
					else
						((TextBox)this.Page.FindControl(((Box)i).ToString())).Text = myReader[i].ToString();
				}
			}
			ViewState.Add("strTemp", s);
			
			// Converts the stored tax value to the form the tax box shows, before the invoice-type
			// and status codes are mapped.
			txtCess.Text = GNUtil.GetCess(txtCess.Text.Trim());
			
			// Stored codes 2–5 map to labels, and anything else falls back to 两联; SaveData maps
			// the labels back, so "3" round-trips as 三联 and then 3.
			switch(txtInvoiceType.Text)
			{
				case "2":
					txtInvoiceType.Text = "两联";
					break;
				case "3":
					txtInvoiceType.Text = "三联";
					break;
				case "4":
					txtInvoiceType.Text = "三联式收银机";
					break;
				case "5":
					txtInvoiceType.Text = "收据";
					break;
				default:
					txtInvoiceType.Text = "两联";
					break;
			}
			// Only "CL" shows as updated stock; any other code, including empty, displays as OP.
			switch(txtStatus.Text)
			{
				case "OP":
					txtStatus.Text = "OP.未更新库存";
					break;
				case "CL":
					txtStatus.Text = "CL.已更新库存";
					break;
				default:
					txtStatus.Text = "OP.未更新库存";
					break;
			}
			
			// Stores the client text in session as strWhere.
			Session["strWhere"] = txtClientID.Text.Trim();
			// Reuses the change handlers so the loaded currency and pay-term codes are checked and
			// replaced by their display names, exactly as typed input would be.
			txtCurrency_TextChanged(null, null);
			txtPayTerm_TextChanged(null, null);
			myReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Same column layout as SetValue, but the loop starts at 1 so the shipment number the user
		/// entered (column 0) is kept. The return number and date are skipped too, so filling from
		/// a shipment never overwrites the return's own identity.
		/// </summary>
		private void SetValueByShipmentID( string strTemp)//根据输入的出货单号返回相关值信息
		{			
			SqlCommand myCommand = new SqlCommand("XS_cancel_main_shipchange",sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add("@shipmentID1",SqlDbType.VarChar,9);

			myCommand.Parameters["@shipmentID1"].Value = strTemp;
			myCommand.Connection.Open();
			SqlDataReader myReader;

			try
			{
				myReader = myCommand.ExecuteReader();
			}
			catch(Exception exp)
			{
				JSUtil.Alert(this, exp.Message.ToString() + "\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return;
			}
			
			string[] s = new string[4];
			if( myReader.Read())
			{
				for (int i = 1; i < 24; i++)
				{
					if (i >= 20)
						s[i - 20] = myReader[i].ToString();
					else
					{
						// Boxes 16 and 17 are txtCancelID and txtCancelDate.
						if ((i != (int)Box.txtCancelID) && (i != (int)Box.txtCancelDate))
							((TextBox)this.Page.FindControl(((Box)i).ToString())).Text = myReader[i].ToString();
					}
				}
			}
			ViewState.Add("strTemp", s);
			
			txtCess.Text = GNUtil.GetCess(txtCess.Text.Trim());

			
			switch(txtInvoiceType.Text)
			{
				case "2":
					txtInvoiceType.Text = "两联";
					break;
				case "3":
					txtInvoiceType.Text = "三联";
					break;
				case "4":
					txtInvoiceType.Text = "三联式收银机";
					break;
				case "5":
					txtInvoiceType.Text = "收据";
					break;
				default:
					txtInvoiceType.Text = "两联";
					break;
			}
			switch(txtStatus.Text)
			{
				case "OP":
					txtStatus.Text = "OP.未更新库存";
					break;
				case "CL":
					txtStatus.Text = "CL.已更新库存";
					break;
				default:
					txtStatus.Text = "OP.未更新库存";
					break;
			}
			
			Session["strWhere"] = txtClientID.Text.Trim();
			txtCurrency_TextChanged(null, null);
			txtPayTerm_TextChanged(null, null);
			myReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Fills from XS_cancel_main_salesorderchange using both the sales order and the client
		/// code. It keeps the shipment number, return number and date as typed, so it serves both
		/// the sales-order and the client change handlers.
		/// </summary>
		private void SetValueByOrderOrClientID(string strOrderID, string strClientID)
		{
			SqlCommand myCommand = new SqlCommand("XS_cancel_main_salesorderchange", sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add("@SalesOrderID", SqlDbType.VarChar, 9);
			myCommand.Parameters["@SalesOrderID"].Value = strOrderID;
			myCommand.Parameters.Add("@ClientID", SqlDbType.VarChar, 9);
			myCommand.Parameters["@ClientID"].Value = strClientID;
			myCommand.Connection.Open();
			SqlDataReader myReader;

			try
			{
				myReader = myCommand.ExecuteReader();
			}
			catch (Exception exp)
			{
				JSUtil.Alert(this, exp.Message.ToString() + "\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return;
			}

			string[] s = new string[4];
			if (myReader.Read())
			{
				for (int i = 1; i < 24; i++)
				{
					if (i >= 20)
						s[i - 20] = myReader[i].ToString();
					else
					{
						if ((i != (int)Box.txtCancelID) && (i != (int)Box.txtCancelDate))
							((TextBox)this.Page.FindControl(((Box)i).ToString())).Text = myReader[i].ToString();
					}
				}
			}
			// When called from a client change with no order, the procedure's column 10 must not
			// leave an order number behind, so the box is cleared after loading.
			if (strOrderID == "" || strOrderID == null)
			{
				txtSaleOrderID.Text = "";
			}
			txtCess.Text = GNUtil.GetCess(txtCess.Text.Trim());
			Session["strWhere"] = txtClientID.Text.Trim();

			switch (txtInvoiceType.Text)
			{
				case "2":
					txtInvoiceType.Text = "两联";
					break;
				case "3":
					txtInvoiceType.Text = "三联";
					break;
				case "4":
					txtInvoiceType.Text = "三联式收银机";
					break;
				case "5":
					txtInvoiceType.Text = "收据";
					break;
				default:
					txtInvoiceType.Text = "两联";
					break;
			}
			switch (txtStatus.Text)
			{
				case "OP":
					txtStatus.Text = "OP.未更新库存";
					break;
				case "CL":
					txtStatus.Text = "CL.已更新库存";
					break;
				default:
					txtStatus.Text = "OP.未更新库存";
					break;
			}
			// Stored after the label mapping, unlike the other two loaders; the effect on strTemp
			// is the same.
			this.ViewState.Add("strTemp", s);
			txtCurrency_TextChanged(null, null);
			txtPayTerm_TextChanged(null, null);
			myReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Builds a 23-item string array from the form in a fixed slot order and stores it as
		/// session strMainData; the reader of that array depends on this slot layout.
		/// </summary>
		private void SaveData()//将数据存在TEXTBOX中，以备存，或增加
		{
			string[] s=new string[4];
			int num = 2;
			// Starts from nulls, so with no prior load slots 16–19 are sent as null.
			for (int i = 0; i < 4; i++)
				s[i] = null;
			if (ViewState["strTemp"] != null)
				s = (string[])ViewState["strTemp"];

			// Reverse of the loaders' mapping; an unrecognised label saves as 2.
			switch (txtInvoiceType.Text)	//发票类型
			{
				case "两联":
					num = 2;
					break;
				case "三联":
					num = 3;
					break;
				case "三联式收银机":
					num = 4;
					break;
				case "收据":
					num = 5;
					break;
				default:
					num = 2;
					break;
			}

			string[] Common;//获得从text_box中的前缀
			Common = new string[23];

            Common[0] = txtCancelID.Text;

            Common[1] = txtCancelDate.Text;
            // A date that fails the check is replaced by today's date instead of being rejected;
            // InspectSaveData has already rejected bad non-empty dates, so this mainly covers an
            // empty date.
            if (!IVUtil.InspectDate(txtCancelDate.Text))
                Common[1] = System.DateTime.Today.ToShortDateString();

            Common[2] = txtSaleOrderID.Text;
            Common[3] = txtShipmentID.Text;
            Common[4] = num.ToString();

            Common[5] = GNUtil.GetPrePrefix(txtClientID.Text);
            Common[6] = GNUtil.GetPrePrefix(txtSalesID.Text);
            Common[7] = GNUtil.GetPrePrefix(txtDepartmentID.Text);

            Common[8] = GNUtil.GetPrePrefix(txtAreaID.Text);
            Common[9] = GNUtil.GetPrePrefix(txtPayTerm.Text);
            // Currency is the only field read with GetBackPrefix; the others use GetPrePrefix on
            // their display text.
            Common[10] = GNUtil.GetBackPrefix(txtCurrency.Text);

            Common[11] = txtExchangeRate.Text;
            Common[12] = txtDiscountRate.Text;
            Common[13] = GNUtil.GetCessID(txtCess.Text);

            Common[14] = GNUtil.GetPrePrefix(txtStatus.Text);
            Common[15] = txtOffset.Text;

            // The four extra columns read by the last loader, passed through unchanged.
            Common[16] = s[0];
            Common[17] = s[1];
            Common[18] = s[2];
            Common[19] = s[3];

            Common[20] = GNUtil.GetPrePrefix(txtDepotID.Text);
            
            Common[21] = txtInvoiceID.Text.Trim();
            Common[22] = txtRemark.Text.Trim();

			// Session.Add replaces any earlier strMainData value under the same key.
			Session.Add("strMainData", Common);
		}

		/// <summary>
		/// Runs the checks in a fixed order and returns false at the first failure, after showing
		/// its alert and focusing the field. Empty fields pass every check. When all checks pass,
		/// it also folds a visible drop-down choice back into the invoice-type text box so SaveData
		/// can read it.
		/// </summary>
		private bool InspectSaveData()
		{
            //以下检查为：出货单号、销售订单编号、客户编号、币种、前缀、退货单号、退货日期、业务员编号、
            //			地区编号、部门编号、付款条件、税率、仓库编号
            if (txtShipmentID.Text != "" && !IVUtil.InspectShipmentID(txtShipmentID.Text))
            {
                JSUtil.Alert(this, "无此出货单号！");
                JAUtil.Select(this, "window.document.all.txtShipmentID");
                return false;
            }
            if (txtSaleOrderID.Text != "" && !IVUtil.InspectSalesOrderID(txtSaleOrderID.Text))
            {
                JSUtil.Alert(this, "无此销售订单号！");
                JAUtil.Select(this, "window.document.all.txtSaleOrderID");
                return false;
            }
            if (txtClientID.Text != "" && !IVUtil.InspectClientID(GNUtil.GetPrePrefix(txtClientID.Text)))
            {
                JSUtil.Alert(this, "无此客户编号！");
                JAUtil.Select(this, "window.document.all.txtClientID");
                return false;
            }
            if (txtCurrency.Text != "")
            {
                string currencySignTemp = GNUtil.GetPrePrefix(txtCurrency.Text);
                if (!IVUtil.InspectCurrency(currencySignTemp) && !IVUtil.InspectCurrencySign(currencySignTemp))
                {
                    JSUtil.Alert(this, "无此货币！");
                    JAUtil.Select(this, "window.document.all.txtCurrency");
                    return false;
                }
            }
            // PrefixCheck returning true is treated as a bad prefix here and in
            // txtPrefix_TextChanged; the number box is then unlocked so a number can be typed by
            // hand.
            if (txtPrefix.Text.Trim() != "" && BodNumber1.PrefixCheck(txtPrefix.Text.Trim()))
            {
                JSUtil.Alert(this, "此前缀不存在或者被禁用，请重新输入！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtPrefix.focus();\n window.document.all.txtPrefix.select(); ");
                txtCancelID.ReadOnly = false;
                txtCancelID.BackColor = Color.White;
                return false;
            }
            // Applies only while hiddenEditState is empty (add mode); in edit mode the existing
            // number is expected to be found.
            if (txtCancelID.Text != "" && BodNumber1.IsExistNumber(txtCancelID.Text.Trim()) && hiddenEditState.Text=="")
            {
                JSUtil.Alert(this, "此退货单号重复或已经被占用，请重新输入！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtCancelID.focus();\n window.document.all.txtCancelID.select(); ");
                return false;
            }
            if (txtCancelDate.Text != "" && !IVUtil.InspectDate(txtCancelDate.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, "您输入的日期有误，请重新输入！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtCancelDate.focus();\n window.document.all.txtCancelDate.select(); ");
                return false;
            }
            if (txtSalesID.Text != "" && !IVUtil.InspectSalesID2(GNUtil.GetPrePrefix(txtSalesID.Text.ToString().Trim()))) 
            {
                JSUtil.Alert(this, "您输入的业务员编号有误，请重新输入！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtSalesID.focus();\n window.document.all.txtSalesID.select(); ");
                return false;
            }
            if (txtAreaID.Text != "" && !IVUtil.InspectAreaID(GNUtil.GetPrePrefix(txtAreaID.Text.ToString().Trim())))
            {
                JSUtil.Alert(this, "您输入的地区编号有误，请重新输入！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtAreaID.focus();\n window.document.all.txtAreaID.select(); ");
                return false;
            }
            if (txtDepartmentID.Text != "")
            {
                string departID = GNUtil.GetPrePrefix(txtDepartmentID.Text.ToString().Trim());
                if(!IVUtil.InspectDepartmentID(departID)) 
                {
                    JSUtil.Alert(this, "您输入的部门编号有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtDepartmentID.focus();\n window.document.all.txtDepartmentID.select();");
                    return false;
                }				
            }
            if (txtPayTerm.Text != "")
            {
                string payTermTemp = GNUtil.GetPrePrefix(txtPayTerm.Text.ToString().Trim()); 
                if (!IVUtil.InspectPayTerm(payTermTemp))
                {
                    JSUtil.Alert(this, "您输入的付款条件有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtPayTerm.focus();\n window.document.all.txtPayTerm.select();");
                    return false;
                }
            }
            if (txtCess.Text != "")
            {
                string cessTemp = GNUtil.GetPrePrefix(txtCess.Text.ToString().Trim()); 
                if (!IVUtil.InspectCess(cessTemp))
                {
                    JSUtil.Alert(this, "您输入的税率有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtCess.focus();\n window.document.all.txtCess.select();");
                    return false;
                }
            }
            if (txtDepotID.Text != "")
            {
                string depotIDTemp = GNUtil.GetPrePrefix(txtDepotID.Text.ToString().Trim()); 
                if (!IVUtil.InspectDepotID(depotIDTemp))
                {
                    JSUtil.Alert(this, "您输入的仓库编号有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtDepotID.focus();\n window.document.all.txtDepotID.select();");
                    return false;
                }
            }

			// If the drop-down is still open because no selection event fired, its current item is
			// taken as the invoice type before saving.
			txtInvoiceType.Visible = true;
			if (ddlInvoiceType.Visible)
				txtInvoiceType.Text = ddlInvoiceType.SelectedItem.Text;
			ddlInvoiceType.Visible = false;

			return true;
		}
		#endregion

		#region Web Form 设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit, because base.OnInit raises Init and
		/// cancel_main_Init is subscribed inside InitializeComponent.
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
			this.txtCancelID.TextChanged += new System.EventHandler(this.txtCancelID_TextChanged);
			this.txtCancelDate.TextChanged += new System.EventHandler(this.txtCancelDate_TextChanged);
			this.txtShipmentID.TextChanged += new System.EventHandler(this.txtShipmentID_TextChanged);
			this.txtSaleOrderID.TextChanged += new System.EventHandler(this.txtSaleOrderID_TextChanged);
			this.txtClientID.TextChanged += new System.EventHandler(this.txtClientID_TextChanged);

			this.txtSalesID.TextChanged += new System.EventHandler(this.txtSalesID_TextChanged);
			this.txtDepartmentID.TextChanged +=new EventHandler(txtDepartmentID_TextChanged);
			this.txtAreaID.TextChanged +=new EventHandler(txtAreaID_TextChanged);

			this.txtCurrency.TextChanged +=new EventHandler(txtCurrency_TextChanged);
			this.txtPayTerm.TextChanged +=new EventHandler(txtPayTerm_TextChanged);
			this.txtCess.TextChanged +=new EventHandler(txtCess_TextChanged);
			this.txtDepotID.TextChanged +=new EventHandler(txtDepotID_TextChanged);	

			this.ddlInvoiceType.SelectedIndexChanged += new System.EventHandler(this.ddlInvoiceType_SelectedIndexChanged);

			this.txtPrefix.TextChanged += new System.EventHandler(this.txtPrefix_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.cancel_main_Init);
            this.PreRender += new System.EventHandler(this.cancel_main_PreRender);

        }

        /// <summary>
        /// Attaches client-side script calls to the boxes; the functions named here have to exist
        /// in the page's script.
        /// </summary>
        private void cancel_main_Init(object sender, System.EventArgs e)
        {
            txtPrefix.Attributes.Add("ondblclick", "return dblClickPrefix('前缀');");
            txtCancelDate.Attributes.Add("ondblclick", "return  dblClickCancelDate();");
            txtShipmentID.Attributes.Add("ondblclick", "return  dblClickShipmentID();");
            txtSaleOrderID.Attributes.Add("ondblclick", "return  dblClickSalesOrderID();");
            txtClientID.Attributes.Add("ondblclick", "return  dblClickClientID();");
            txtCurrency.Attributes.Add("Ondblclick", "return dblClickCurrency();");
            txtSalesID.Attributes.Add("ondblclick", "return dblClickSalesID();");
            txtAreaID.Attributes.Add("ondblclick", "return  dblClickAreaID();");
            txtDepartmentID.Attributes.Add("ondblclick", "return dblClickDepartmentID();");
            txtPayTerm.Attributes.Add("ondblclick", "return  dblClickPayTerm();");
            txtCess.Attributes.Add("ondblclick", "return  dblClickCess();");
            txtDepotID.Attributes.Add("ondblclick", "return dblClickDepotID();");
            // A single click on the invoice-type box calls ClickInvoiceType, which is paired with
            // the ClickInvoiceType query branch in Page_Load.
            txtInvoiceType.Attributes.Add("onclick", "return ClickInvoiceType();");

            // Numeric and date boxes get key handlers; the date box uses its own key-down routine.
            txtCess.Attributes.Add("onkeydown", "MyOnKeyDown()");
            txtCess.Attributes.Add("onkeyup", "MyOnKeyUp()");
            txtDiscountRate.Attributes.Add("onkeydown", "MyOnKeyDown()");
            txtDiscountRate.Attributes.Add("onkeyup", "MyOnKeyUp()");
            txtExchangeRate.Attributes.Add("onkeydown", "MyOnKeyDown()");
            txtExchangeRate.Attributes.Add("onkeyup", "MyOnKeyUp()");
            txtCancelDate.Attributes.Add("onkeydown", "OnKeyDown_Date()");
            txtCancelDate.Attributes.Add("onkeyup", "MyOnKeyUp()");        

        }
		#endregion

		/// <summary>
		/// A valid shipment number refills the form from that shipment; an unknown one only alerts
		/// and selects the box, leaving the other fields untouched.
		/// </summary>
		private void txtShipmentID_TextChanged(object sender, System.EventArgs e)
		{
			if (txtShipmentID.Text != "")
			{
				if ( IVUtil.InspectShipmentID(txtShipmentID.Text) )
				{
					SetValueByShipmentID(txtShipmentID.Text);
				}
				else
				{
					JSUtil.Alert(this, "无此出货单号！");
					JAUtil.Select(this, "window.document.all.txtShipmentID");
				}	
			}
		}

		/// <summary>
		/// Passes the client code as well, taken as the prefix of the client box's display text.
		/// </summary>
		private void txtSaleOrderID_TextChanged(object sender, System.EventArgs e)
		{
            if (txtSaleOrderID.Text != "")
            {
                if (IVUtil.InspectSalesOrderID(txtSaleOrderID.Text))
                {
                    SetValueByOrderOrClientID(txtSaleOrderID.Text,GNUtil.GetPrePrefix(txtClientID.Text.Trim()));
                }
                else
                {
                    JSUtil.Alert(this, "无此销售订单号！");
                    JAUtil.Select(this, "window.document.all.txtSaleOrderID");
                }
            }
		}

		/// <summary>
		/// A known client refills the form for the current order and client and records the client
		/// as strWhere. In both cases the box is then rewritten as the short-name text built from
		/// its prefix part.
		/// </summary>
		private void txtClientID_TextChanged(object sender, System.EventArgs e)
		{	
			//客户编号数据库检查
			if (txtClientID.Text != "")
			{
                if (IVUtil.InspectClientID(GNUtil.GetPrePrefix(txtClientID.Text.Trim())))
				{	//设定此窗体的客户编号变化时其它属性的变化，如出货单
					SetValueByOrderOrClientID(txtSaleOrderID.Text,GNUtil.GetPrePrefix(txtClientID.Text.Trim()));

					Session["strWhere"] = txtClientID.Text.Trim();
				}
				else
				{
					JSUtil.Alert(this, "无此客户编号！");
					JAUtil.Select(this, "window.document.all.txtClientID");
				}
                txtClientID.Text = GNUtil.GetClientIDShortName(GNUtil.GetPrePrefix(txtClientID.Text.Trim()));
			}
			else
			{
				// Clears a ViewState entry named strWhere when the box is empty.
				ViewState["strWhere"] = null;
			}
		}
		
		/// <summary>
		/// Accepts either a currency name or a currency sign. A name is first turned into its sign,
		/// so both inputs end up showing the same sign-and-name text.
		/// </summary>
		private void txtCurrency_TextChanged(object sender, System.EventArgs e)
		{
			if (txtCurrency.Text != "")
			{
				string currencyTemp = GNUtil.GetPrePrefix(txtCurrency.Text);
				if (IVUtil.InspectCurrency(currencyTemp))
				{
					txtCurrency.Text = GNUtil.GetCurrencySignName(GNUtil.GetCurrencySignByName(currencyTemp));
				}
				else if (IVUtil.InspectCurrencySign(currencyTemp))
				{
					txtCurrency.Text = GNUtil.GetCurrencySignName(currencyTemp);
				}
				else
				{
					JSUtil.Alert(this, "无此货币！");
					JAUtil.Select(this, "window.document.all.txtCurrency");
				}
			}
		}

        /// <summary>
        /// A valid prefix locks the return number and fills it from GetBodNumber; an invalid one
        /// alerts and unlocks it; an empty prefix clears and unlocks it and moves focus there for
        /// manual entry.
        /// </summary>
        private void txtPrefix_TextChanged(object sender, System.EventArgs e)
        {
            if (txtPrefix.Text.Trim() != "")
            {
                if (BodNumber1.PrefixCheck(txtPrefix.Text.Trim()))
                {
                    JSUtil.Alert(this, "此前缀不存在或者被禁用，请重新输入！");
                    JSUtil.Focus(this, "window.document.all.txtPrefix");
                    JAUtil.Select(this, "window.document.all.txtPrefix");
                    txtCancelID.ReadOnly = false;
                    txtCancelID.BackColor = Color.White;
                }
                else
                {
                    txtCancelID.ReadOnly = true;
                    txtCancelID.BackColor = Color.Silver;
                    txtCancelID.Text = BodNumber1.GetBodNumber(txtPrefix.Text.Trim());
                }
            }
            else
            {
                txtCancelID.Text = "";
                txtCancelID.ReadOnly = false;
                JSUtil.Focus(this, "window.document.all.txtCancelID");
                txtCancelID.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Warns on a number that already exists, whatever the edit state; it does not clear the
        /// box, so the save-time check is what blocks the save.
        /// </summary>
        private void txtCancelID_TextChanged(object sender, System.EventArgs e)
        {
            if (txtCancelID.Text != "" && BodNumber1.IsExistNumber(txtCancelID.Text.Trim()))
            {
                JSUtil.Alert(this, "此退货单号重复或已经被占用，请重新输入！");
                JAUtil.Select(this, "window.document.all.txtCancelID");
            }
        }

        /// <summary>
        /// Only warns; an invalid date stays in the box until InspectSaveData rejects it.
        /// </summary>
        private void txtCancelDate_TextChanged(object sender, System.EventArgs e)
        {
            if (txtCancelDate.Text != "" && !IVUtil.InspectDate(txtCancelDate.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, "您输入的日期有误，请重新输入！");
                JAUtil.Select(this, "window.document.all.txtCancelDate");
            }
        }
		
		/// <summary>
		/// Returns on a failed check so the bad text stays for correction; on success the box is
		/// rewritten as its display name, which the next check reads back through GetPrePrefix.
		/// </summary>
		private void txtSalesID_TextChanged(object sender,EventArgs e)
		{	
			if (txtSalesID.Text != "")
			{
				if (!IVUtil.InspectSalesID2(GNUtil.GetPrePrefix(txtSalesID.Text.ToString().Trim())))
				{
					JSUtil.Alert(this, "您输入的业务员编号有误，请重新输入！");
					JSUtil.ExecuteStartup(this, "window.document.all.txtSalesID.focus();\n window.document.all.txtSalesID.select(); ");
					return;
				}
				txtSalesID.Text =  GNUtil.GetSalesIDName(txtSalesID.Text.Trim());
			}
		}

		/// <summary>
		/// Same pattern as the sales-person box: check the prefix part, then replace the text with
		/// the area's display name.
		/// </summary>
		private void txtAreaID_TextChanged(object sender,EventArgs e)
		{	
			if (txtAreaID.Text != "")
			{
				if (!IVUtil.InspectAreaID(GNUtil.GetPrePrefix(txtAreaID.Text.ToString().Trim())))
				{
					JSUtil.Alert(this, "您输入的地区编号有误，请重新输入！");
					JSUtil.ExecuteStartup(this, "window.document.all.txtAreaID.focus();\n window.document.all.txtAreaID.select(); ");
					return;
				}
				txtAreaID.Text = GNUtil.GetAreaIDName(txtAreaID.Text.ToString().Trim());
			}
		}

		/// <summary>
		/// Checks the prefix part and builds the display name from that same part.
		/// </summary>
		private void txtDepartmentID_TextChanged(object sender,EventArgs e)
		{	
			if (txtDepartmentID.Text != "")
			{
                string strTemp = GNUtil.GetPrePrefix(txtDepartmentID.Text.ToString().Trim());
				if(!IVUtil.InspectDepartmentID(strTemp)) 
				{
					JSUtil.Alert(this, "您输入的部门编号有误！");
					JSUtil.ExecuteStartup(this, "window.document.all.txtDepartmentID.focus();\n window.document.all.txtDepartmentID.select();");
					return;
				}
                txtDepartmentID.Text = GNUtil.GetDepartmentIDName(strTemp);
			}
		}

		/// <summary>
		/// Writes the posted HiddenCommon value back into the page so the field exists on every
		/// response for the double-click script to set.
		/// </summary>
		private void cancel_main_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
		}
	
		/// <summary>
		/// Also called after every load so a stored pay-term code shows as its name.
		/// </summary>
		private void txtPayTerm_TextChanged(object sender,EventArgs e)
		{	
			if (txtPayTerm.Text != "")
			{
				string strPayTerm=GNUtil.GetPrePrefix(txtPayTerm.Text.ToString().Trim());
				if(!IVUtil.InspectPayTerm(strPayTerm)) 
				{
					JSUtil.Alert(this, "您输入的付款条件有误！");
					JSUtil.ExecuteStartup(this, "window.document.all.txtPayTerm.focus();\n window.document.all.txtPayTerm.select();");
					return;
				}
				txtPayTerm.Text = GNUtil.GetPayTermName (strPayTerm);
			}					
		}

		/// <summary>
		/// Only validates; the tax box text is not rewritten here.
		/// </summary>
		private void txtCess_TextChanged(object sender,EventArgs e)
		{	
			if (txtCess.Text != "")
			{
				string strCess=GNUtil.GetPrePrefix(txtCess.Text.ToString().Trim());
				if(!IVUtil.InspectCess(strCess)) 
				{
					JSUtil.Alert(this, "您输入的税率有误！");
					JSUtil.ExecuteStartup(this, "window.document.all.txtCess.focus();\n window.document.all.txtCess.select();");
				}
			}	
		}
		
		/// <summary>
		/// Checks the depot's prefix part and, when it passes, shows the depot's display name.
		/// </summary>
		private void txtDepotID_TextChanged(object sender,EventArgs e)
		{	
			if (txtDepotID.Text != "")
			{
				string strDepotID=GNUtil.GetPrePrefix(txtDepotID.Text.ToString().Trim());
				if(!IVUtil.InspectDepotID(strDepotID)) 
				{
					JSUtil.Alert(this, "您输入的仓库编号有误！");
					JSUtil.ExecuteStartup(this, "window.document.all.txtDepotID.focus();\n window.document.all.txtDepotID.select();");
					return;
				}
				txtDepotID.Text = GNUtil.GetDepotIDName(strDepotID);
			}			
		}

		/// <summary>
		/// Switches back to the read-only text box as soon as a choice is made, copying the chosen
		/// label, which SaveData maps to its code.
		/// </summary>
		private void ddlInvoiceType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			txtInvoiceType.Visible = true;
			txtInvoiceType.Text = ddlInvoiceType.SelectedItem.Text;
			ddlInvoiceType.Visible = false;
		}		
	}
}
