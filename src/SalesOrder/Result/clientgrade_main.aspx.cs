/*
 * Shows and edits one year/client/currency key of 销售订单_客户货币 in the main frame. The left frame
 * posts it strLeft: an empty value clears the fields, and three values separated by ';' fill the
 * boxes read-only through ShowAll and SetValue. An Add event empties and unlocks the boxes with
 * the year prefilled. AddSave validates them and rejects a key that already exists; otherwise it
 * leaves the three values in Session["txtValue"] and posts the below frame with Event=AddSave.
 * Client ID and currency chosen elsewhere arrive through Session["ClientID"] and
 * Session["Currency"] and are applied once through the text-changed handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// 客户年度货币折算_明细 的摘要说明。
	/// </summary>
	public class clientgrade_main : System.Web.UI.Page
	{
		private System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtCurrency;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtClientName;

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// The Init handler that adds the double-click attributes is attached by
			// InitializeComponent, so it must come before base.OnInit raises Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(this.clientgrade_main_Init);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Any request without a non-empty Session["uid"] is sent to the login page and ended
			// before any field is filled.
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!IsPostBack)
			{
				// On first load the fields start locked and empty; later requests keep whatever
				// state view state and the steps below give them.
				DisableAll();
				SetNone();
			}

			if (Request.QueryString["strLeft"]!=null)
			{
				if(Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					// Resets the form action to the bare page URL so a later postback does not
					// repeat the strLeft query.
					JSUtil.ExecuteBlock(this,"clientgrade_main.action=\"clientgrade_main.aspx\"");										
					SetNone();
				}
				else
				{
					JSUtil.ExecuteBlock(this,"clientgrade_main.action=\"clientgrade_main.aspx\"");				
					string strLeft = Request.QueryString["strLeft"];
					string[] theStr=new string[3];
					// The key is split on ';' and on the character with code 3, so strLeft=Y;C;M
					// gives {"Y","C","M"}. Split returns a new array, so the one allocated above
					// is discarded. SetValue needs at least three parts or it throws
					// IndexOutOfRangeException.
					System.Char ch = System.Convert.ToChar(3);
					theStr = strLeft.Split(new Char[] {';',ch});		
					ShowAll(theStr);
				}
			}

			// Events run after strLeft handling and before the Session values below, so a client
			// or currency passed through Session overrides what an event put in the boxes.
			EventDealWith();			//事件进入口
			
			// Each Session value is applied and then removed, so it takes effect on one request
			// only; the text-changed handler runs as if the user had typed it, validating the
			// value and filling dependent fields.
			if(Session["ClientID"]!=null)
			{
				txtClientID.Text = Session["ClientID"].ToString().Trim();	
				this.txtClientID_TextChanged(null,null);
				Session.Remove("ClientID");
			}
			if(Session["Currency"]!=null)
			{
				txtCurrency.Text = Session["Currency"].ToString().Trim();	
				this.txtCurrency_TextChanged(null,null);
				Session.Remove("Currency");
			}

		}

		//=========================================================
		//				事件处理函数
		//=========================================================
		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "Add":						//准备增加
						JSUtil.ExecuteBlock(this,"clientgrade_main.action=\"clientgrade_main.aspx\"");
						// Fields are cleared before EnabledAll, which then puts the current year
						// back into txtYear.
						SetNone();
						EnabledAll();
						Session["Event"] = null;
						break;

					case "AddSave":						//增加
						
						string[] theStr = new string[3] ;

						JSUtil.ExecuteBlock(this,"clientgrade_main.action=\"clientgrade_main.aspx\"");
						// InspectSaveData alerts and focuses the faulty field itself; this case
						// only stops.
						if(!InspectSaveData())break;
						// int.Parse throws on text that is not an integer, which is why it comes
						// after InspectSaveData. The client ID is passed raw, and
						// InspectRepeatRecord applies GetPrePrefix itself.
						if(!InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),txtClientID.Text.ToString().Trim(),txtCurrency.Text.ToString().Trim()))
						{
							theStr[0] = txtYear.Text.ToString().Trim();
							theStr[1] = GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim());
							theStr[2] = txtCurrency.Text.ToString().Trim();
							// The three values, with the client ID passed through GetPrePrefix,
							// are handed to a later request through Session["txtValue"] rather
							// than the query string.
							Session.Add("txtValue",theStr);
						
							JSUtil.ExecuteStartup(this,@"parent.frames[""frame_below""].clientgrade_below.action=""clientgrade_below.aspx?Event=AddSave"";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientgrade_below");
							break;
						}
						else
						{
							JSUtil.Alert(this,"资料重复，请重新输入！");
						}
						break;

					case "ShowAll":
						JSUtil.ExecuteBlock(this,"clientgrade_main.action=\"clientgrade_main.aspx\"");
						
						// Rebuilds the key from the boxes as they now stand and redisplays it
						// read-only, passing the client ID through GetPrePrefix as AddSave does.
						theStr = new string[3];
						theStr[0] = txtYear.Text.ToString().Trim();
						theStr[1] = GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim());
						theStr[2] = txtCurrency.Text.ToString().Trim();

						ShowAll(theStr);

						break;
				}
			}
		}

		//------------------------------------------------------------------
		//		名称：EnabledAll	
		//		功能：除不可更改项外，页面所有控件全部有效
		//			  
		//		参数：无				
		//		返回：无
		//------------------------------------------------------------------
		private void EnabledAll()
		{
			// Makes currency, year and client ID editable; the client name stays read-only because
			// txtClientID_TextChanged fills it.
			txtCurrency.ReadOnly = false;
			txtCurrency.BackColor = System.Drawing.Color.White;

			txtYear.ReadOnly = false;
			txtYear.BackColor = System.Drawing.Color.White;
			// Takes the first four characters of today's short date string, which gives the year
			// when the current culture's short date pattern starts with a four-digit year.
			txtYear.Text = System.DateTime.Today.ToShortDateString().Substring(0,4);

			txtClientID.BackColor = System.Drawing.Color.White;
			txtClientID.ReadOnly = false;

			txtClientName.BackColor = System.Drawing.Color.Silver;
			txtClientName.ReadOnly = true;

		}
		
		//------------------------------------------------------------------
		//		名称：DisableAll	
		//		功能：页面所有控件全部无效
		//			  
		//		参数：无
		//				
		//		返回：无
		//------------------------------------------------------------------
		private void DisableAll()
		{
			// Locks all four boxes; the silver background marks them as read-only.
			txtCurrency.ReadOnly = true;
			txtCurrency.BackColor = System.Drawing.Color.Silver;

			txtYear.ReadOnly = true;
			txtYear.BackColor = System.Drawing.Color.Silver;

			txtClientID.BackColor = System.Drawing.Color.Silver;
			txtClientID.ReadOnly = true;

			txtClientName.BackColor = System.Drawing.Color.Silver;
			txtClientName.ReadOnly = true;
		}
			
		//------------------------------------------------------------------
		//		名称：SetNone	
		//		功能：设置除不可更改项外，页面无内容
		//			  
		//		参数：无
		//				
		//		返回：无
		//------------------------------------------------------------------
		private void SetNone()
		{
			// Empties all four boxes but leaves ReadOnly and colours unchanged, so callers pair it
			// with DisableAll or EnabledAll.
			txtCurrency.Text="";
			txtClientID.Text="";
			txtClientName.Text="";
			txtYear.Text = "";
		}
		
		//------------------------------------------------------------------
		//		名称：ShowAll	
		//		功能：非编辑状态下，每次点击显示所有
		//			  
		//		参数：strTemp:string[]
		//				记录内容
		//		返回：无
		//------------------------------------------------------------------
		private void ShowAll(string[] strTemp)
		{
			// Locks the fields first, so a displayed record is not editable until an Add event.
			DisableAll();
			SetValue(strTemp);		
		}

		//------------------------------------------------------------------
		//		名称：SetValue	
		//		功能：非编辑状态下，每次点击显示所有
		//			  
		//		参数：strTemp:string[]
		//				记录内容
		//		返回：无
		//------------------------------------------------------------------
		private void SetValue(string[] strTemp)
		{
			// strTemp holds year, client ID and currency in that order; index 1 is read raw for
			// both the short-name display and the client-name lookup.
			txtYear.Text = strTemp[0];
			txtClientID.Text = GNUtil.GetClientIDShortName(strTemp[1]);
			txtClientName.Text = GNUtil.GetClientName(strTemp[1].Trim());
			txtCurrency.Text = strTemp[2];
		}
		
		//------------------------------------------------------------------
		//		名称：InspectSaveData	
		//		功能：在保存添加、修改数据前进行数据检查
		//			  
		//		参数：无				
		//		返回：bool,如果通过检查，返回true
		//------------------------------------------------------------------
		private bool InspectSaveData()
		{
			// Checks client ID, currency and year in that order and stops at the first failure,
			// alerting the user and focusing and selecting that box through startup script.
			// Returns true only when all three pass.
			if(!IVUtil.InspectClientID(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim())))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtClientID.focus();\n window.document.all.txtClientID.select(); ");
				return false;
			}

			if(!IVUtil.InspectCurrency(txtCurrency.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtCurrency.focus();\n window.document.all.txtCurrency.select();");
				return false;
			}

			if(!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
				return false;
			}

			return true;			
		}

		//------------------------------------------------------------------
		//		名称：InspectRepeatRecord	
		//		功能：检查是否已存在相同年度、客户编号和货币名称的记录
		//			  
		//		参数：iYear：年；
		//			  strClientID：客户编号；
		//            strCurrency：货币名称	
		//		返回：bool,如果存在，返回true
		//------------------------------------------------------------------
		private bool InspectRepeatRecord(int iYear,string strClientID,string strCurrency)
		{
			// Returns true when the select finds at least one row for the given year, the client
			// ID after GetPrePrefix, and the currency. Single quotes in the two strings are
			// doubled, so a client ID O'K becomes 'O''K' in the SQL. The year is an int and is
			// inserted unquoted.
			bool blnTemp = false;
			strClientID = GNUtil.GetPrePrefix(strClientID);
			string theSqlString =string.Format(@"select  *  from   销售订单_客户货币  where 年={0} and 客户编号='{1}' and  货币名称='{2}'",iYear,(strClientID == null ? null : strClientID.Replace("'","''")),(strCurrency == null ? null : strCurrency.Replace("'","''")));
			DBZenberia dbZenberia1 = new DBZenberia();	
			if(dbZenberia1.ExecuteSelectCommand(theSqlString,"销售订单_客户货币") < 1)
			{
				return blnTemp;
			}
			else
			{
				return true;				
			}
		}

		//------------------------------------------------------------------
		//		名称：txtYear_TextChanged	
		//		功能：当年度改变时触发，在修改状态下检查年度是否输入错误
		//			  
		//		参数：无			
		//		返回：无
		//------------------------------------------------------------------
		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			// Empty text is not checked, so clearing the year raises no alert.
			if(txtYear.Text!="")
			{
				if(!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的年份有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
				}
			}
		}
		//------------------------------------------------------------------
		//		名称：txtCurrency_TextChanged	
		//		功能：当币别编号改变时触发，在修改状态下检查币别编号是否输入错误
		//			  
		//		参数：无			
		//		返回：无
		//------------------------------------------------------------------
		private void txtCurrency_TextChanged(object sender, System.EventArgs e)
		{
			// Also called directly from Page_Load with null arguments when Session["Currency"] is
			// set; empty text is not checked.
			if(txtCurrency.Text!="")
			{
				if(!IVUtil.InspectCurrency(txtCurrency.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的币别有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtCurrency.focus();\n window.document.all.txtCurrency.select(); ");
				}
			}
		}


		/// <summary>
		/// For a valid ID, rewrites the box with GNUtil.GetClientIDShortName of the prefixed ID,
		/// fills the client name and currency, and moves focus to a cell of the grid in the below
		/// frame. An empty box only clears the client name. An invalid ID leaves the other boxes
		/// unchanged.
		/// </summary>
		private void txtClientID_TextChanged(object sender, System.EventArgs e)
		{
			if(txtClientID.Text!="")
			{
				if(!IVUtil.InspectClientID(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim())))
				{
					JSUtil.Alert(this,"您输入的客户编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtClientID.focus();\n window.document.all.txtClientID.select();");
				}
				else
				{
					
					txtClientID.Text = GNUtil.GetClientIDShortName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
					// These lines read txtClientID.Text after it was rewritten above, so they work
					// from the short-name form passed through GetPrePrefix again.
					txtClientName.Text = GNUtil.GetClientName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
					txtCurrency.Text=GNUtil.GetCurrencyName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].clientgrade_below.document.all['Row'+'0'+'Column'+'1'].focus();");
				}
			}
			else
				txtClientName.Text = "";
		}

		/// <summary>
		/// Attaches the client-side functions dblClickClientID and dblClickCurrency as double-click
		/// handlers, with a tooltip prompting a double-click.
		/// </summary>
		private void clientgrade_main_Init(object sender, EventArgs e)
		{
			//客户编号
			this.txtClientID.Attributes.Add("Ondblclick","dblClickClientID()");
			this.txtClientID.Attributes.Add("title","双击选择");

			//货币
			this.txtCurrency.Attributes.Add("Ondblclick","dblClickCurrency()");
			this.txtCurrency.Attributes.Add("title","双击选择");
			
		}

	}
}
