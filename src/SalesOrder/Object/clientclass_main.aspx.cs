/*
 * Shows and edits one year, client, product class and currency key in the main frame of the
 * client-class screen. The left frame pushes a selected key in as a semicolon-separated strLeft;
 * the page splits it and displays it read-only, together with looked-up client and class names.
 * Requests carrying an Event query value drive adding and saving. For AddSave the entry is
 * validated, checked for duplicates and handed to the below frame through Session["txtValue"]
 * before that frame is submitted. Session entries ClientID, ClassID and Currency, when present,
 * are consumed once to prefill their boxes.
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

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// clientclass__main 的摘要说明。
	/// </summary>
	public class clientclass_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtCurrency;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtClientName;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtProductClass;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtClassName;

		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// On the first load every box is locked and emptied; strLeft below may then fill them.
			if(!IsPostBack)
			{
				DisableAll();
				SetNone();
			}
			if(Request.QueryString["strLeft"]!=null)
			{
                // An empty strLeft, which the left frame sends after a delete, clears the boxes.
                if(Request.QueryString["strLeft"].ToString().Trim()=="")
                {
                    JSUtil.ExecuteBlock(this,"clientclass_main.action=\"clientclass_main.aspx\"");
                    SetNone();
                }
				else
				{
					JSUtil.ExecuteBlock(this,"clientclass_main.action=\"clientclass_main.aspx\"");
					string theResult=Request.QueryString["strLeft"];
					string [] thestrTemp;
					// SetValue reads elements 0 to 3, so strLeft must hold four fields: year,
					// client, product class and currency, in that order.
					thestrTemp=theResult.Split(';');
					ShowAll(thestrTemp);
				}
			}
			EventDealWith();
			// Each of these session values is applied once. It fills its box, runs the same
			// handler a user edit would (which fills dependent fields), and is then removed so
			// later requests are unaffected.
			if(Session["ClientID"]!=null)
			{
				this.txtClientID.Text=Session["ClientID"].ToString().Trim();
				this.txtClientID_TextChanged(null,null);
				Session.Remove("ClientID");
			}
			if(Session["ClassID"]!=null)
			{
				this.txtProductClass.Text=Session["ClassID"].ToString().Trim();
				this.txtProductClass_TextChanged(null,null);
				Session.Remove("ClassID");
			}
			if(Session["Currency"]!=null)
			{
				this.txtCurrency.Text=Session["Currency"].ToString().Trim();
				this.txtCurrency_TextChanged(null,null);
				Session.Remove("Currency");
			}
		}

		private void EventDealWith()
		{
			if (Request.QueryString["Event"]!=null) 
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "AddSave":
						JSUtil.ExecuteBlock(this,"clientclass_main.action=\"clientclass_main.aspx\"");
						if(InspectSaveData())
						{
							// int.Parse is reached only after InspectSaveData has accepted the
							// year through InspectYear.
							if(!InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),txtClientID.Text.ToString().Trim(),txtProductClass.Text.Trim(),txtCurrency.Text.ToString().Trim()))
							{
								string [] thestrTemp=new string[4];
								thestrTemp[0]=txtYear.Text.ToString().Trim();
								// The client ID box holds the GetClientIDShortName form of the ID,
								// so every read of it goes through GetPrePrefix before the value
								// is used as a key.
								thestrTemp[1]=GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim());
								thestrTemp[2]=txtProductClass.Text.ToString().Trim();
								thestrTemp[3]=txtCurrency.Text.ToString().Trim();
								// The four key parts reach the below frame through session rather
								// than its URL. Session.Add overwrites any earlier txtValue.
								Session.Add("txtValue",thestrTemp);
								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].clientclass_below.action=\"clientclass_below.aspx?Event=AddSave\";");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientclass_below");
							}
							else
							{
								JSUtil.Alert(this,"资料重复，请重新输入！");
							}
						}
						break;
					case "Add":
						JSUtil.ExecuteBlock(this,"clientclass_main.action=\"clientclass_main.aspx\"");
						SetNone();
						EnabledAll();
						Session["Event"]=null;
						break;
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"clientclass_main.action=\"clientclass_main.aspx\"");
						// Rebuilds the key from the current boxes and passes it through ShowAll,
						// which locks the boxes and reruns the name lookups.
						string [] theResult=new string[4];
						theResult[0]=txtYear.Text.ToString().Trim();
						theResult[1]=GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim());
						theResult[2]=txtProductClass.Text.ToString().Trim();
						theResult[3]=txtCurrency.Text.ToString().Trim();
						ShowAll(theResult);
						break;
					default:
						break;
				}
			}
		}
		/// <summary>
		/// 本模块的功能是：将文本框置为可输入状态，并将其背景色变为白色
		/// </summary>
		private void EnabledAll()
		{
			txtCurrency.ReadOnly=false;
			txtCurrency.BackColor=Color.White;
			txtYear.ReadOnly=false;
			txtYear.BackColor=Color.White;
			// The default year is the first four characters of the short date in the current
			// culture. This yields the year only for formats that begin with it, such as
			// yyyy-MM-dd.
			txtYear.Text=DateTime.Today.ToShortDateString().Substring(0,4);
			txtClientID.BackColor=Color.White;
			txtClientID.ReadOnly=false;
			// The name boxes stay locked because their text comes from lookups on the ID boxes.
			txtClientName.BackColor=Color.Silver;
			txtClientName.ReadOnly=true;
			txtProductClass.ReadOnly=false;
			txtProductClass.BackColor=Color.White;
			txtClassName.BackColor=Color.Silver;
			txtClassName.ReadOnly=true;
		}
		/// <summary>
		/// 本过程的功能是：将文本框置为不可输入状态，并将它们有白色变为灰色
		/// </summary>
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
			txtProductClass.ReadOnly=true;
			txtProductClass.BackColor=Color.Silver;
			txtClassName.BackColor=Color.Silver;
			txtClassName.ReadOnly=true;
		}

		
		private void SetNone()
		{
			txtCurrency.Text="";
			txtClientID.Text="";
			txtClientName.Text="";
			txtProductClass.Text="";
			txtClassName.Text="";
			txtYear.Text="";
		}

		private void ShowAll(string [] strTemp)
		{
			// Locking before filling keeps a displayed key read-only until Add unlocks the boxes.
			DisableAll();
			SetValue(strTemp);
		}


		private void SetValue(string [] strTemp)
		{
			txtYear.Text=strTemp[0];
			// The client box shows the GetClientIDShortName form of the key, while the name lookup
			// uses the trimmed key itself.
			txtClientID.Text=GNUtil.GetClientIDShortName(strTemp[1]);
			txtClientName.Text=GNUtil.GetClientName(strTemp[1].Trim());
			txtProductClass.Text=strTemp[2];
			txtClassName.Text=GNUtil.GetClassNameByProductClass(strTemp[2].Trim());
			txtCurrency.Text=strTemp[3];
		}
		

		private bool InspectSaveData()
		{
			// Checks run in the order client, product class, currency, year. The first failure
			// shows an alert, focuses and selects that box and stops, so at most one error appears
			// per save.
			if (!IVUtil.InspectClientID(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim())))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtClientID.focus();\n window.document.all.txtClientID.select(); ");
				return false;
			}
			//产品类别代码的核查。。
			if(!IVUtil.InspectProductClass(txtProductClass.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductClass.focus();\n window.document.all.txtProductClass.select();");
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


		/// <summary>
		/// 本模块的功能是：对进行增加操作时的记录是否重复进行检验。
		/// </summary>
		private bool InspectRepeatRecord(int iYear,string strClientID,string strProductClass,string strCurrency)
		{
			bool theResult =false;
			strClientID=GNUtil.GetPrePrefix(strClientID);
			// The year is formatted as an int. The three text parts are quoted after EscapeSql
			// doubles their single quotes.
			string strSQL="select  *  from   销售订单_客户商品  where 年={0} and 客户编号='{1}' and 商品代码='{2}' and  货币名称='{3}'";
			string strRecord=string.Format(strSQL,iYear,EscapeSql(strClientID),EscapeSql(strProductClass),EscapeSql(strCurrency));
			DBZenberia dbhlp=new DBZenberia();
			// Any result of one or more from ExecuteSelectCommand counts as a duplicate.
			if(dbhlp.ExecuteSelectCommand(strRecord,"销售订单_客户商品")>=1)
				return true;
			else
				return theResult;
		}

		private static string EscapeSql(string strValue)
		{
			// Example: a'b becomes a''b. Null stays null, and string.Format then writes it as an
			// empty string.
			return strValue==null ? null : strValue.Replace("'","''");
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
		
			this.txtCurrency.TextChanged += new System.EventHandler(this.txtCurrency_TextChanged);
			this.txtClientID.TextChanged += new System.EventHandler(this.txtClientID_TextChanged);
			this.txtYear.TextChanged += new System.EventHandler(this.txtYear_TextChanged);
			this.txtProductClass.TextChanged += new System.EventHandler(this.txtProductClass_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.clientclass_main_Init);

		}
		#endregion

		private void txtClientID_TextChanged(object sender, System.EventArgs e)
		{
			// An empty box clears only the name; the currency is left as it was.
			if(txtClientID.Text!="")
			{
				if(!IVUtil.InspectClientID(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim())))
				{
					JSUtil.Alert(this,"您输入的客户编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtClientID.focus();\n window.document.all.txtClientID.select();");
					return;
				}
				// The box is rewritten to its short form first, and the name and currency lookups
				// that follow read that rewritten text.
				txtClientID.Text=GNUtil.GetClientIDShortName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
				txtClientName.Text=GNUtil.GetClientName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
				// The currency is filled from the client's record, replacing anything typed
				// before.
				txtCurrency.Text=GNUtil.GetCurrencyName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductClass.focus();");
			}
			else
			{
				txtClientName.Text="";
			}
		}

		private void txtCurrency_TextChanged(object sender, System.EventArgs e)
		{
			// Year and currency changes only validate. Unlike client and product class, they fill
			// no other box.
			if(txtCurrency.Text!="")
				if(!IVUtil.InspectCurrency(txtCurrency.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的币别有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtCurrency.focus();\n window.document.all.txtCurrency.select(); ");
				}
		}

		private void txtProductClass_TextChanged(object sender, System.EventArgs e)
		{
			if(txtProductClass.Text!="")
			{
				if(!IVUtil.InspectProductClass(txtProductClass.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的产品类别有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtProductClass.focus();\n window.document.all.txtProductClass.select(); ");
					return;
				}
				txtClassName.Text=GNUtil.GetClassNameByProductClass(txtProductClass.Text.ToString().Trim());
				// On a valid class, focus jumps into the below frame's element named Row0Column1.
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].clientclass_below.document.all['Row'+'0'+'Column'+'1'].focus();");
			}
			else
			{
				txtClassName.Text="";
			}
		}

		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			if(txtYear.Text!="")
				if(!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的年份有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
				}
		}

		private void clientclass_main_Init(object sender, System.EventArgs e)
		{
			// Double-clicking the three key boxes calls page script functions, and a tooltip tells
			// the user to double-click to choose.
			this.txtClientID.Attributes.Add("Ondblclick","dblClickClientID()");
			this.txtClientID.Attributes.Add("title","双击选择");
			this.txtProductClass.Attributes.Add("Ondblclick","dblClickProductClass()");
			this.txtProductClass.Attributes.Add("title","双击选择");
			this.txtCurrency.Attributes.Add("Ondblclick","dblClickCurrency()");
			this.txtCurrency.Attributes.Add("title","双击选择");
		}
	}
}
