/*
 * Shows one year, client, product class and currency record, and handles entry of a new one in the
 * main frame. Values come in as strLeft from the left frame and are displayed read-only. An Add
 * event unlocks the boxes. AddSave validates the boxes and checks for a duplicate row, then puts
 * the four values in session as txtValue and submits the below frame with Event=AddSave. Values
 * left in session under ClientID, ClassID or Currency are pulled into the boxes on each load.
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
	/// clientclassgrade_main 的摘要说明。
	/// </summary>
	public class clientclassgrade_main : System.Web.UI.Page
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

		private System.Data.SqlClient.SqlConnection sqlConnection1= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Order matters: the first load locks and clears the boxes, strLeft then fills them, the
		/// Event query acts on the result, and session values come last.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if ( Session["uid"]==null||Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if ( !Page.IsPostBack )
			{
				this.DisableAll();  
                this.SetNone();
			}
			// strLeft arrives on submits from the left frame. The action is reset at once, so this
			// page's own postbacks come back without it.
			if(Request.QueryString["strLeft"]!=null)
			{
				if(Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					JSUtil.ExecuteBlock(this,"clientclassgrade_main.action=\"clientclassgrade_main.aspx\"");
					this.SetNone();
				}
				else
				{
					JSUtil.ExecuteBlock(this,"clientclassgrade_main.action=\"clientclassgrade_main.aspx\"");
					string strTemp= Request.QueryString["strLeft"];
					string[] strArrTemp=new string[4];
					// Splits on ';' or the character with code 4, so "Y;C;P;M" becomes
					// {"Y","C","P","M"}. Fewer than four parts would make SetValue index past the
					// end.
					char chSub=Convert.ToChar(4);
					
					strArrTemp= strTemp.Split(new char[]{';',chSub});

					this.ShowAll(strArrTemp);
				}
			}			
			
			this.EventDealWith();

			// Each session value is copied in, passed through the matching change handler, and
			// removed so it applies once. Currency is handled last, so it replaces the currency
			// that txtClientID_TextChanged derives from the client.
			if(Session["ClientID"]!=null)
			{
				txtClientID.Text= Session["ClientID"].ToString().Trim();
				this.txtClientID_TextChanged(null,null);
				Session.Remove("ClientID");
			}
			
			if(Session["ClassID"]!=null)
			{
				txtProductClass.Text= Session["ClassID"].ToString().Trim();				
				this.txtProductClass_TextChanged(null,null);				
				Session.Remove("ClassID");
			}
			if(Session["Currency"]!=null)
			{
				txtCurrency.Text= Session["Currency"].ToString().Trim();
				this.txtCurrency_TextChanged(null,null);
				Session.Remove("Currency");
			}
			
		
			
		}
		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					// The below frame does the saving: it reads txtValue from session after this
					// page submits it.
					case "AddSave":
						
						JSUtil.ExecuteBlock(this,"clientclassgrade_main.action=\"clientclassgrade_main.aspx\"");
						
						//检查数据可用性
						if(this.InspectSaveData())
						{
							//数据记录是否已经存在
							if(!this.InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),this.txtClientID.Text.ToString().Trim(),this.txtProductClass.Text.Trim(),this.txtCurrency.Text.ToString().Trim()))
							{
								string[] strSaveTemp = new string[4];
								strSaveTemp[0]= txtYear.Text.ToString().Trim();
								// Stored after GetPrePrefix, the same form InspectRepeatRecord
								// queries with.
								strSaveTemp[1]= GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim());
								strSaveTemp[2]= txtProductClass.Text.ToString().Trim();								
								strSaveTemp[3]= txtCurrency.Text.ToString().Trim();
								
								Session.Add("txtValue",strSaveTemp);

								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].clientclassgrade_below.action=\"clientclassgrade_below.aspx?Event=AddSave\";");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientclassgrade_below");
							}
							else
							{
								JSUtil.Alert(this,"资料重复，请重新输入！");
							}
						}
						break;
	
					case "Add":
						
						JSUtil.ExecuteBlock(this,"clientclassgrade_main.action=\"clientclassgrade_main.aspx\"");
			
						this.SetNone();
						this.EnabledAll();
						Session["Event"]=null;
						break;	
		
					case"ShowAll":
			
						JSUtil.ExecuteBlock(this,"clientclassgrade_main.action=\"clientclassgrade_main.aspx\"");
				
						// Redisplays the current boxes. The client ID goes through GetPrePrefix
						// before SetValue turns it back into a short name.
						string[] strTemp = new string[4];
						strTemp[0]= this.txtYear.Text.ToString().Trim();
						strTemp[1]= GNUtil.GetPrePrefix(this.txtClientID.Text.ToString().Trim());
						strTemp[2]= this.txtProductClass.Text.ToString().Trim();
						strTemp[3]= this.txtCurrency.Text.ToString().Trim();
			
						this.ShowAll(strTemp);
						
						break;
				}
			}	
		}
		private void EnabledAll()
		{
			txtCurrency.ReadOnly =false;
			txtCurrency.BackColor= System.Drawing.Color.White;
			txtYear.ReadOnly=false;
			txtYear.BackColor = System.Drawing.Color.White ;
			// The default year is the first four characters of today's short date string. That is
			// the year only when the current culture's short date begins with it.
			txtYear.Text = System.DateTime.Today.ToShortDateString().Substring(0,4);
			txtClientID.BackColor = System.Drawing.Color.White ;
			txtClientID.ReadOnly = false ;
			txtClientName.BackColor = System.Drawing.Color.Silver;
			txtClientName.ReadOnly = true ;
						
			txtProductClass.ReadOnly = false;
			this.txtProductClass.BackColor = System.Drawing.Color.White;
			this.txtClassName.BackColor =System.Drawing.Color.Silver ;
			this.txtClassName.ReadOnly =true; 
			
		}
		private void DisableAll()
		{
			txtCurrency.ReadOnly =true;
			txtCurrency.BackColor= System.Drawing.Color.Silver;
			txtYear.ReadOnly=true;
			txtYear.BackColor = System.Drawing.Color.Silver ;
			txtClientID.BackColor = System.Drawing.Color.Silver ;
			txtClientID.ReadOnly = true ;
			txtClientName.BackColor = System.Drawing.Color.Silver;
			txtClientName.ReadOnly = true ;

			txtProductClass.ReadOnly = true;
			this.txtProductClass.BackColor = System.Drawing.Color.Silver;
			this.txtClassName.BackColor =System.Drawing.Color.Silver ;
			this.txtClassName.ReadOnly =true; 
			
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
		private void ShowAll(string[] strTemp)
		{
			this.DisableAll();
			this.SetValue(strTemp);
		}
		/// <summary>
		/// strTemp needs at least four entries in year, client, product class, currency order.
		/// Names are looked up from entries 1 and 2.
		/// </summary>
		private void SetValue(string[] strTemp)
		{
			txtYear.Text=strTemp[0];
			txtClientID.Text=GNUtil.GetClientIDShortName(strTemp[1]);
			txtClientName.Text=GNUtil.GetClientName(strTemp[1].Trim());
			txtProductClass.Text=strTemp[2];
			txtClassName.Text=GNUtil.GetClassNameByProductClass(strTemp[2].Trim());
			txtCurrency.Text=strTemp[3];
		}
		
		/// <summary>
		/// Checks client, product class, currency and then year, and stops at the first failure
		/// with an alert and script that focuses and selects that box.
		/// </summary>
		private bool InspectSaveData()
		{
			if (!IVUtil.InspectClientID(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim())))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtClientID.focus();\n window.document.all.txtClientID.select(); ");
				return false;
			}		
			if (!IVUtil.InspectProductClass(txtProductClass.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductClass.focus();\n window.document.all.txtProductClass.select();");
				return false;
			}		
			if (!IVUtil.InspectCurrency(txtCurrency.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtCurrency.focus();\n window.document.all.txtCurrency.select();");
				return false;
			}		
			if (!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
				return false;
			}		

			return true;
		}

		/// <summary>
		/// Doubles each single quote, so O'Neil becomes O''Neil inside a quoted literal. Null stays
		/// null.
		/// </summary>
		private static string EscapeSql(string strValue)
		{
			return strValue==null ? null : strValue.Replace("'","''");
		}

		/// <summary>
		/// Returns true when the select reports one or more matching rows, and false otherwise. The
		/// year goes in unquoted as a number; the three strings go in quoted after EscapeSql.
		/// </summary>
		private bool InspectRepeatRecord(int iYear,string strClientID,string strProductClass,string strCurrency)
		{
			bool boolInspectRpeatRecord=false;
			strClientID = GNUtil.GetPrePrefix(strClientID);
			string strSelectSql= "select  *  from   销售订单_客户商品  where 年={0} and 客户编号='{1}' and 商品代码='{2}' and  货币名称='{3}'";
			string strSelectSqlCommand=string.Format(strSelectSql,iYear,EscapeSql(strClientID),EscapeSql(strProductClass),EscapeSql(strCurrency));

			DBZenberia dbhxTempLeft = new DBZenberia();
			//检查记录是否存在
			if(dbhxTempLeft.ExecuteSelectCommand(strSelectSqlCommand,"销售订单_客户商品")>=1)
			{
				return true;
			}
			else
			{
				return boolInspectRpeatRecord;
			}
		}

	 
/// <summary>
/// Empty text just clears the client name. Otherwise the ID is validated after GetPrePrefix,
/// rewritten as its short name, and used to fill the client name and currency, and focus moves to
/// the product class box.
/// </summary>
private void txtClientID_TextChanged(object sender, System.EventArgs e)
{			
	
	if (txtClientID .Text!="")
	{
		if (!IVUtil.InspectClientID(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim())))
		{
			JSUtil.Alert(this,"您输入的客户编号有误！");
			JSUtil.ExecuteStartup(this,"window.document.all.txtClientID.focus();\n window.document.all.txtClientID.select();");
			return;
		}
		txtClientID.Text=GNUtil.GetClientIDShortName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
		txtClientName.Text= GNUtil.GetClientName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
		txtCurrency.Text = GNUtil.GetCurrencyName(GNUtil.GetPrePrefix(txtClientID.Text.ToString().Trim()));
	

		JSUtil.ExecuteStartup(this,"window.document.all.txtProductClass.focus();");
	}
	else
	{
		txtClientName.Text="";
	}
}
/// <summary>
/// Only non-empty text is checked here; an empty currency is left for InspectSaveData.
/// </summary>
private void txtCurrency_TextChanged(object sender, System.EventArgs e)
{
	if (txtCurrency.Text!="")
	{
		if (!IVUtil.InspectCurrency(txtCurrency.Text.ToString().Trim()))
		{
			JSUtil.Alert(this,"您输入的币别有误！");
			JSUtil.ExecuteStartup(this,"window.document.all.txtCurrency.focus();\n window.document.all.txtCurrency.select(); ");
			return;
		}
	}	
}
/// <summary>
/// A valid class fills the class name and moves focus to the Row0Column1 cell of the below frame.
/// </summary>
private void txtProductClass_TextChanged(object sender, System.EventArgs e)
{
	if (txtProductClass.Text!="")
	{
		if (!IVUtil.InspectProductClass(txtProductClass.Text.ToString().Trim()))
		{
			JSUtil.Alert(this,"您输入的产品类别有误！");
			JSUtil.ExecuteStartup(this,"window.document.all.txtProductClass.focus();\n window.document.all.txtProductClass.select(); ");
			return;
		}
		txtClassName.Text  =GNUtil.GetClassNameByProductClass(txtProductClass.Text.ToString().Trim());
		JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].clientclassgrade_below.document.all['Row'+'0'+'Column'+'1'].focus();");
	}
	else
	{
		txtClassName.Text ="";
	}
}
private void txtYear_TextChanged(object sender, System.EventArgs e)
{
	if (txtYear.Text!="")
	{
		if (!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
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
			this.txtCurrency.TextChanged += new System.EventHandler(this.txtCurrency_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.clientclassgrade_main_Init);

		}
		#endregion

		/// <summary>
		/// Adds double-click calls to the named client-side functions and a hover title on these
		/// three boxes.
		/// </summary>
		private void clientclassgrade_main_Init(object sender, System.EventArgs e)
		{
			this.txtClientID.Attributes.Add("Ondblclick","dblClickClientID()");
			this.txtClientID.Attributes.Add("title","双击选择");
			this.txtProductClass.Attributes.Add("Ondblclick","dblClickProductClass()");
			this.txtProductClass.Attributes.Add("title","双击选择");
			this.txtCurrency.Attributes.Add("Ondblclick","dblClickCurrency()");
			this.txtCurrency.Attributes.Add("title","双击选择");

		}

	}
}
