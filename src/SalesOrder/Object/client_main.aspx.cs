/*
 * Detail form for one year, client and currency record, driven by the left and top frames through
 * query strings and session. A non-empty strLeft of the form year;client;currency fills the
 * read-only fields, and an empty one clears them. Query-string Event values switch to add mode,
 * redisplay the record, or validate and check for duplicates before handing the values to the
 * below frame through Session["txtValue"]. Values picked in dialogs arrive as Session["ClientID"]
 * or Session["Currency"]. They are applied as if typed and then removed, so each is used once.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Web.UI;
	public class client_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtCurrency;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtClientName;
		protected System.Web.UI.WebControls.Label Label4;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString().Equals(""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The first view starts locked and blank until the left frame sends a key or add mode
			// unlocks the fields.
			if(!IsPostBack)
			{
				DisableAll();
				SetNone();
			}
			// Both branches reset the form action to the bare URL so a later postback does not
			// resend strLeft.
			if( Request.QueryString["strLeft"]!=null)
			{
				if(Request.QueryString["strLeft"].ToString().Trim().Equals(""))
				{
					JSUtil.ExecuteBlock(this,"client_main.action=\"client_main.aspx\"");
					SetNone();
				}
				else
				{
					JSUtil.ExecuteBlock(this,"client_main.action=\"client_main.aspx\"");
					string  strTemp=Request.QueryString["strLeft"];
					// At least three parts are needed, because SetValue reads indexes 0 to 2.
					string[] strs=strTemp.Split(';');
					ShowAll(strs);
				}
			}
			// Runs before the session pickup below, so a client or currency chosen in a dialog
			// overrides what the event displayed.
			EventDealWith();
			if( Session["ClientID"] != null )
			{
				// Passing null to the handler runs the same validation and lookups as a typed
				// change.
				txtClientID.Text=Session["ClientID"].ToString().Trim();
				txtClientID_TextChanged(null,null);
				Session.Remove("ClientID");
			}
			if( Session["Currency"] != null )
			{
				txtCurrency.Text=Session["Currency"].ToString().Trim();
				txtCurrency_TextChanged(null,null);
				Session.Remove("Currency");
			}
		}
		
		private void EventDealWith()
		{
			// 将更新数据加入数据库
			if(Request.QueryString["Event"]!=null)
			{
				string [] strs;
				switch(Request.QueryString["Event"].ToString())
				{
					case "AddSave":
						JSUtil.ExecuteBlock(this,"client_main.action=\"client_main.aspx\"");
						if(InspectSaveData())
						{
							// The year reaches int.Parse only after IVUtil.InspectYear has
							// accepted it in InspectSaveData. InspectRepeatRecord returning false
							// means no matching row exists, so the save goes ahead.
							if (InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),txtClientID.Text.ToString().Trim(),txtCurrency.Text.ToString().Trim())==false)
							{
								string[] strs_Last;
								strs_Last = new string[3];
								strs_Last[0]=txtYear.Text.ToString().Trim();
								// Stored in the GetPrePrefix form, the same form the duplicate
								// check uses, while the box shows the short-name form.
								strs_Last[1]=GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim());
								strs_Last[2]=txtCurrency.Text.ToString().Trim();
								// The below frame is submitted with Event=AddSave and reads this
								// array.
								Session.Add("txtValue",strs_Last);
								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].client_below.action=\"client_below.aspx?Event=AddSave\";");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].client_below");
							}
							else
							{
								JSUtil.Alert(this,"资料重复，请重新输入！");
							}
						}
						break;

					case "Add":				
						// Resetting the action keeps Event=Add from being sent again on the next
						// postback, which would blank and unlock the form once more.
						JSUtil.ExecuteBlock(this,"client_main.action=\"client_main.aspx\"");//本行语句 很重要
						SetNone();
						EnabledAll();	
						Session["Event"]=null;
						break;

					case "ShowAll":
						JSUtil.ExecuteBlock(this,"client_main.action=\"client_main.aspx\"");
						// Rebuilds the key from the boxes. The client ID goes back through
						// GetPrePrefix because SetValue displays the short-name form.
						strs=new string[3];
						strs[0]=txtYear.Text.ToString().Trim();
						strs[1]=GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim());
						strs[2]=txtCurrency.Text.ToString().Trim();

						ShowAll(strs);
						break;

					default:
						break;
				}
			}
		}
		private void EnabledAll()
		{
			txtCurrency.ReadOnly=false;						
			txtCurrency.BackColor=Color.White;
			txtYear.ReadOnly=false;
			txtYear.BackColor=Color.White;	
			// The default year is the first four characters of today's short date string, which
			// depends on the server culture's date pattern.
			txtYear.Text = DateTime.Today.ToShortDateString().Substring(0,4);
			txtClientID.BackColor=Color.White;
			txtClientID.ReadOnly=false;
			// The name is never typed; txtClientID_TextChanged fills it from the ID.
			txtClientName.BackColor=Color.Silver;
			txtClientName.ReadOnly=true;
		}

		private void DisableAll()
		{
			txtCurrency.ReadOnly=true;						
			txtCurrency.BackColor=Color.Silver;
			txtYear.ReadOnly=true;
			txtYear.BackColor=Color.Silver;		
			txtClientID.BackColor=Color.Silver;
			txtClientID.ReadOnly=true;
			txtClientName.BackColor=Color.Silver;
			txtClientName.ReadOnly=true;
		}

		private void SetNone()
		{
			txtCurrency.Text="";
			txtClientID.Text="";
			txtClientName.Text="";
			txtYear.Text="";
		}

		/// <summary>
		/// Locks the fields before filling them, so a displayed record can only be changed through
		/// add mode.
		/// </summary>
		private void ShowAll(string[] strTemp)
		{
			DisableAll();
			SetValue(strTemp);
		}

		/// <summary>
		/// strTemp[1] is the stored client ID. The box shows its short name, and the name box shows
		/// the name looked up from the trimmed ID.
		/// </summary>
		private void SetValue(string [] strTemp)
		{
			txtYear.Text = strTemp[0];
			txtClientID.Text = GNUtil.GetClientIDShortName(strTemp[1]);
			txtClientName.Text = GNUtil.GetClientName(strTemp[1].Trim());
			txtCurrency.Text = strTemp[2];
		}

		/// <summary>
		/// Checks client, currency and year in that order and stops at the first failure. It
		/// alerts, then focuses and selects that box through startup script.
		/// </summary>
		private bool InspectSaveData()
		{
			if (IVUtil.InspectClientID(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()))== false)
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtClientID.focus();\n window.document.all.txtClientID.select(); ");
				return false;
			}
			if (IVUtil.InspectCurrency(txtCurrency.Text.ToString().Trim())== false)
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtCurrency.focus();\n window.document.all.txtCurrency.select();");
				return false;
			}
			if (IVUtil.InspectYear(txtYear.Text.ToString().Trim())== false)
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true when at least one row has the same year, normalized client ID and currency.
		/// Single quotes in the text values are doubled, so A'B goes in as 'A''B'. The year is an
		/// int and is written without quotes.
		/// </summary>
		private bool InspectRepeatRecord(int  iYear,string strClientID,string strCurrency)
		{
			bool bReturnValue = false;

			strClientID=GNUtil.GetPrePrefix(strClientID);

			string selectCmd=string.Format("select  *  from   销售订单_客户货币  where 年={0} and 客户编号='{1}' and  货币名称='{2}'",iYear,strClientID.Replace("'","''"),strCurrency.Replace("'","''"));
			
			DBZenberia myDB;
			myDB = new DBZenberia();
			// ExecuteSelectCommand's return value is compared as a row count; below 1 means no
			// duplicate.
			if(myDB.ExecuteSelectCommand(selectCmd,"销售订单_客户货币")<1)
				return bReturnValue;
			else
				return true;
			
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
			//将事件添加到OnInit方法中。
			this.txtCurrency.TextChanged += new System.EventHandler(this.txtCurrency_TextChanged);
			this.txtClientID.TextChanged += new System.EventHandler(this.txtClientID_TextChanged);
			this.txtYear.TextChanged += new System.EventHandler(this.txtYear_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(client_main_Init);
		}

		private void txtYear_TextChanged(object sender, EventArgs e)
		{
			// An empty box is skipped, so clearing the year raises no alert.
			if(txtYear.Text!="")
				if (IVUtil.InspectYear(txtYear.Text.ToString().Trim())==false)
				{
					JSUtil.Alert(this,"您输入的年份有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
				}
		}

		private void txtCurrency_TextChanged(object sender, EventArgs e)
		{
			if(txtCurrency.Text!="")
				if (IVUtil.InspectCurrency(txtCurrency.Text.ToString().Trim())==false)
				{
					JSUtil.Alert(this,"您输入的币别有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtCurrency.focus();\n window.document.all.txtCurrency.select(); ");
				}														
		}

		/// <summary>
		/// Normalizes the ID with GetPrePrefix and validates it. It then shows the short name and
		/// fills the client name and currency looked up from the normalized ID. Finally it focuses
		/// the cell named Row0Column1 in the below frame. Empty text only clears the name.
		/// </summary>
		private void txtClientID_TextChanged(object sender, EventArgs e)
		{
			if(txtClientID.Text!="")
			{
				string strID=GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim());
				if (IVUtil.InspectClientID(strID)==false)
				{
					JSUtil.Alert(this,"您输入的客户编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtClientID.focus();\n window.document.all.txtClientID.select();");
				}			
				else
				{
					txtClientID.Text=GNUtil.GetClientIDShortName(strID);
					txtClientName.Text=GNUtil.GetClientName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
					txtCurrency.Text=GNUtil.GetCurrencyName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].client_below.document.all['Row'+'0'+'Column'+'1'].focus();");
				}
			}
			else
			{
				txtClientName.Text="";
			}
		}

		private void client_main_Init(object sender, EventArgs e)
		{
			// Double-clicking either box calls the client functions dblClickClientID and
			// dblClickCurrency, and the title attribute shows a hint on hover.
			txtClientID.Attributes.Add("Ondblclick","dblClickClientID()");
			txtClientID.Attributes.Add("title","双击选择");
			txtCurrency.Attributes.Add("Ondblclick","dblClickCurrency()");
			txtCurrency.Attributes.Add("title","双击选择");
		}
		#endregion
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	}
}
