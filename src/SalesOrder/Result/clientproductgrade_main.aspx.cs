/*
 * Detail form for one client-product key (year, client, product, currency). The fields are
 * read-only and are filled from the strLeft key that the left frame sends, or blanked when strLeft
 * is empty. "Add" unlocks the fields and defaults the year. "AddSave" validates the fields,
 * rejects a key that already exists, stores the key in Session "txtValue" and posts the below
 * frame with Event=AddSave. Session values "ClientID", "BomID" and "Currency" are applied once
 * through the matching TextChanged handlers and then removed, so they take effect on a single
 * request only.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;



namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// Summary description for clientproductgrade_main.
	/// </summary>
	public class clientproductgrade_main : System.Web.UI.Page
	{
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtCurrency;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtClientName;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtProductID;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtProductName;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			/***************************验证用户是否登录*********************************/
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// On the first request the fields are locked and blanked before any strLeft or Event
			// handling can fill them.
			if(IsPostBack == false)
			{
				DisableAll();
				SetNone();
			}
			if(Request.QueryString["strLeft"] != null)
			{
				// An empty strLeft is what the left frame sends after a delete; it blanks the form
				// rather than leaving the deleted key on screen.
				if (Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					JSUtil.ExecuteBlock(this,"clientproductgrade_main.action=\"clientproductgrade_main.aspx\"");
					SetNone();
				}
				else
				{
					JSUtil.ExecuteBlock(this,"clientproductgrade_main.action=\"clientproductgrade_main.aspx\"");
					string strTemp=Request.QueryString["strLeft"];
					// The character with code 4 is accepted as a separator in addition to ';'.
					// SetValue reads indexes 0 to 3, so the key must split into at least four
					// parts.
					char chrLinkFlag=System.Convert.ToChar(4);
					String[] strSplitArr=new String[4];
					strSplitArr=strTemp.Split(new Char[] {';',chrLinkFlag});
					ShowAll(strSplitArr);
				}
			}
			EventDealWith();

			// The handlers are called directly with null arguments so that the same lookups and
			// checks run as for a typed value. The session entry is removed afterwards so it is
			// not applied again on the next request.
			if(Session["ClientID"] != null)
			{
				txtClientID.Text = Session["ClientID"].ToString().Trim();
				txtClientID_TextChanged(null,null);
				Session.Remove("ClientID");
			}

			if(Session["BomID"] != null)
			{
				txtProductID.Text = Session["BomID"].ToString().Trim();
				txtProductID_TextChanged(null,null);
				Session.Remove("BomID");
			}

			if(Session["Currency"] != null)
			{
				txtCurrency.Text = Session["Currency"].ToString().Trim();
				txtCurrency_TextChanged(null,null);
				Session.Remove("Currency");
			}
		}

		
		private void EventDealWith()
		{
			if(Request.QueryString["Event"] != null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "AddSave":
						JSUtil.ExecuteBlock(this,"clientproductgrade_main.action=\"clientproductgrade_main.aspx\"");
						// Validation runs first, so the year reaches int.Parse only after
						// InspectYear has accepted it.
						if(InspectSaveData() == false) break;
						// The client box holds a short name, so GetPrePrefix turns it back before
						// the key is stored. The below frame reads the key from Session "txtValue"
						// when it is posted with Event=AddSave.
						if(InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),txtClientID.Text.ToString().Trim(),txtProductID.Text.Trim(),txtCurrency.Text.ToString().Trim()) == false)
						{
							string[] strTemp=new String[4]; 
							strTemp[0] = txtYear.Text.ToString().Trim();
							strTemp[1] = GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim());
							strTemp[2] = txtProductID.Text.ToString().Trim();
							strTemp[3] = txtCurrency.Text.ToString().Trim();
                            this.Session.Add("txtValue",strTemp);          //存在 txtValue中                 
							
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].clientproductgrade_below.action=\"clientproductgrade_below.aspx?Event=AddSave\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientproductgrade_below");
						}
						else
						{
							JSUtil.Alert(this,"资料重复，请重新输入！");
						}
						break;
					case "Add":
						JSUtil.ExecuteBlock(this,"clientproductgrade_main.action=\"clientproductgrade_main.aspx\"");
						SetNone();
						EnabledAll();
						// Clears any "Event" left in the session, so the new entry begins with no
						// leftover event state.
						Session["Event"] = null;
						break;
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"clientproductgrade_main.action=\"clientproductgrade_main.aspx\"");
						// Rebuilds the key from the current boxes instead of the query string; the
						// client ID is passed through GetPrePrefix again, as in AddSave.
						String[] strSplitArr=new String[4];
						strSplitArr[0]=txtYear.Text.ToString().Trim();
						strSplitArr[1]=GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim());
						strSplitArr[2]=txtProductID.Text.ToString().Trim();;
						strSplitArr[3]=txtCurrency.Text.ToString().Trim();
						ShowAll(strSplitArr);
						break;
					default:
						break;
				}
			}		
		}

		private void EnabledAll()
		{
			txtCurrency.ReadOnly=false;
			txtCurrency.BackColor=System.Drawing.Color.White;

			txtYear.ReadOnly=false;
			txtYear.BackColor=System.Drawing.Color.White;
			// Takes the first four characters of the culture's short date. This yields the year
			// only when that format begins with the year, as in "2024/5/6", which gives "2024".
			txtYear.Text=System.DateTime.Today.ToShortDateString().Substring(0,4);

			txtClientID.BackColor=System.Drawing.Color.White;
			txtClientID.ReadOnly=false;
			txtClientName.BackColor=System.Drawing.Color.Silver;
			txtClientName.ReadOnly=true;
		

			txtProductID.ReadOnly=false;
			txtProductID.BackColor=System.Drawing.Color.White;
			txtProductName.BackColor=System.Drawing.Color.Silver;
			txtProductName.ReadOnly=true;		

		}

		/// <summary>
		/// Client name and product name stay read-only in both this method and EnabledAll, because
		/// they are filled only by lookups.
		/// </summary>
		private void DisableAll()
		{
			txtCurrency.ReadOnly=true;
			txtCurrency.BackColor=System.Drawing.Color.Silver;

			txtYear.ReadOnly=true;
			txtYear.BackColor=System.Drawing.Color.Silver;
			 
			txtClientID.BackColor=System.Drawing.Color.Silver;
			txtClientID.ReadOnly=true;
			txtClientName.BackColor=System.Drawing.Color.Silver;
			txtClientName.ReadOnly=true;
		

			txtProductID.ReadOnly=true;
			txtProductID.BackColor=System.Drawing.Color.Silver;
			txtProductName.BackColor=System.Drawing.Color.Silver;
			txtProductName.ReadOnly=true;		

		}

		

		private void SetNone()
		{
			txtCurrency.Text ="";			
			txtClientID.Text="";
			txtClientName.Text="";
			
			txtProductID.Text="";
			txtProductName.Text="";

			txtYear.Text="";
		}

		/// <summary>
		/// Locks the fields before filling them, so a displayed record cannot be edited until "Add"
		/// unlocks the form.
		/// </summary>
		private void ShowAll(string[] strTemp)
		{
			DisableAll();
			
			SetValue(strTemp);
		}

		 

		/// <summary>
		/// The client box shows GetClientIDShortName of the key value, but the name lookup uses the
		/// full trimmed value.
		/// </summary>
		private void SetValue(string[] strTemp)  //接收表格中数值
		{
			txtYear.Text=strTemp[0] ;
			txtClientID.Text = GNUtil.GetClientIDShortName(strTemp[1]);
			txtClientName.Text = GNUtil.GetClientName(strTemp[1].Trim());
			txtProductID.Text=strTemp[2];
			txtProductName.Text =GNUtil.GetProductNameByProductID(strTemp[2].Trim());
			txtCurrency.Text =strTemp[3];	
		}

		/// <summary>
		///  验证输入有效性
		/// </summary>
		private bool InspectSaveData()
		{
			// The checks run in a fixed order: client, product, currency, then year. The first
			// failure alerts the user, focuses and selects that box, and returns false, so later
			// fields are not checked.
			if(IVUtil.InspectClientID(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim())) == false)
			{
				JSUtil.Alert(this,  " 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtClientID.focus();\n window.document.all.txtClientID.select(); ");
				return false;
			}

			if(IVUtil.InspectProductID(txtProductID.Text.ToString().Trim()) == false)
			{
				JSUtil.Alert(this,  " 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select();");
				return false;
			}

			if(IVUtil.InspectCurrency(txtCurrency.Text.ToString().Trim()) == false)
			{
				JSUtil.Alert(this,  " 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtCurrency.focus();\n window.document.all.txtCurrency.select();");
				return false;
			}

			if(IVUtil.InspectYear(txtYear.Text.ToString().Trim()) == false)
			{
				JSUtil.Alert(this,  " 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
				return false;
			}
			return true; 
		}

		/// <summary>
		/// 判断该记录是否重复
		/// </summary>
		private bool InspectRepeatRecord(int iYear,string strClientID,string strProductID,string strCurrency)
		{
			// Returns true when the select reports at least one matching row. The year is inserted
			// unquoted as an int, and the three text values go through EscapeSql inside quoted
			// literals.
			bool bRepeat=false;
			strClientID = GNUtil.GetPrePrefix(strClientID);
			String strSqlCommand;
			strSqlCommand = "select  *  from   销售订单_客户产品  where 年={0} and 客户编号='{1}' and 物料编号='{2}' and  货币名称='{3}'";
			strSqlCommand =string.Format(strSqlCommand,iYear,EscapeSql(strClientID),EscapeSql(strProductID),EscapeSql(strCurrency));

			DBZenberia theDB=new DBZenberia();
			if(theDB.ExecuteSelectCommand(strSqlCommand,"销售订单_客户产品") < 1)
				return bRepeat;
			return true ;
		}

		private static string EscapeSql(string strValue)
		{
			// Doubles each single quote, so "A'B" becomes "A''B" inside the quoted SQL literal;
			// null is returned unchanged.
			return strValue == null ? null : strValue.Replace("'", "''");
		}

		private void txtClientID_TextChanged(object sender, System.EventArgs e)
		{
			// An empty box only clears the client name. A rejected ID alerts the user and
			// refocuses the box without changing the other fields.
			if(txtClientID.Text !="")
			{			
				if(IVUtil.InspectClientID(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()))== false)
				{
					JSUtil.Alert(this,"您输入的客户编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtClientID.focus();\n window.document.all.txtClientID.select();");
					return;
				}

				// After a valid ID, the box is rewritten to the short name, and the name and
				// default currency are looked up from it. Focus then moves to the product box.
				txtClientID.Text = GNUtil.GetClientIDShortName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
				txtClientName.Text =GNUtil.GetClientName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
				txtCurrency.Text=GNUtil.GetCurrencyName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();");
				return ;
			}
			else
			{
				txtClientName.Text="";
			}
		}

		private void txtProductID_TextChanged(object sender, System.EventArgs e)
		{
			if(txtProductID.Text !="")
			{
				if(IVUtil.InspectProductID(txtProductID.Text.ToString().Trim())== false)
				{
					JSUtil.Alert(this,"您输入的产品编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select(); ");
					return;
				}

				txtProductName.Text = GNUtil.GetProductNameByProductID(txtProductID.Text.ToString().Trim());
				// Focus moves into the below frame, to its element named "Row0Column1".
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].clientproductgrade_below.document.all['Row'+'0'+'Column'+'1'].focus();");
			}
			else
			{
				txtProductName.Text="";
			}
		}

		private void txtCurrency_TextChanged(object sender, System.EventArgs e)
		{
			// Only checks the value; a rejected currency refocuses and selects the box.
			if(txtCurrency.Text !="")
			{
				if(IVUtil.InspectCurrency(txtCurrency.Text.ToString().Trim())== false)
				{
					JSUtil.Alert(this,"您输入的币别有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtCurrency.focus();\n window.document.all.txtCurrency.select(); ");
					return;
				}
			}
		}

		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			// As with currency, the year is only checked here; nothing else is filled in.
			if(txtYear.Text !="")
			{
				if(IVUtil.InspectYear(txtYear.Text.ToString().Trim())== false)
				{
					JSUtil.Alert(this,"您输入的年份有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
					return;
				}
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.clientproductgrade_main_Init);
		}
		#endregion

		private void clientproductgrade_main_Init(object sender, System.EventArgs e)
		{
			// Double-clicking each of these boxes calls a client-side picker function, and the
			// title attribute shows the hint as a tooltip.
			txtClientID.Attributes.Add("Ondblclick","dblClickClientID()");
			txtClientID.Attributes.Add("title","双击选择");

			txtProductID.Attributes.Add("Ondblclick","dblClickProductID()");
			txtProductID.Attributes.Add("title","双击选择");

			txtCurrency.Attributes.Add("Ondblclick","dblClickCurrency()");
			txtCurrency.Attributes.Add("title","双击选择");
		}

	}
}
