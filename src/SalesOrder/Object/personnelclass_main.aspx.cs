/*
 * Detail frame for one year, salesperson and product-class record. A non-empty strLeft from the
 * left frame is split on ';' and shown read-only with the salesperson and class names looked up.
 * An empty strLeft blanks the fields. Event=Add opens empty editable key fields. Event=AddSave
 * validates the fields, rejects an existing combination, and hands the three values to the below
 * frame through Session["txtValue"] before submitting that frame with Event=AddSave. Values left
 * in Session under PersonnalID or ClassID are copied into their boxes once, passed through the
 * matching text-changed handler and then removed.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// Summary description for personnelclass_main.
	/// </summary>
	public class personnelclass_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtProductClass;
		protected System.Web.UI.WebControls.TextBox txtSalesName;
		protected System.Web.UI.WebControls.TextBox txtClassName;
		protected System.Web.UI.WebControls.TextBox txtSalesID;

		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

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
			this.txtYear.TextChanged += new System.EventHandler(this.txtYear_TextChanged);
			this.txtProductClass.TextChanged += new System.EventHandler(this.txtProductClass_TextChanged);
			this.txtSalesID.TextChanged += new System.EventHandler(this.txtSalesID_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.personnelclass_main_Init);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			//////验证是否拥有权限
			if((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{	
				// Without a non-empty uid in session the request is sent to the login page and the
				// rest of Page_Load is skipped.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			};
			//判断跳转过来是否带有单号，以判断该页面应该处于何等状态


			if (!IsPostBack) 
			{
				//产品编号 不能更改
				DisableAll();
				// The first load starts with empty, read-only fields until strLeft or an event
				// fills them.
				SetNone();
			}

			if(Request.QueryString["strLeft"] != null)
			{
				// The left frame sends an empty strLeft after a delete, which clears this form.
				if(Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					JSUtil.ExecuteBlock(this,"personnelclass_main.action=\"personnelclass_main.aspx\"");
					SetNone();
				}
				else
				{

					JSUtil.ExecuteBlock(this,"personnelclass_main.action=\"personnelclass_main.aspx\"");
					string strTemp=Request.QueryString["strLeft"];
					string[] strMID;
					// SetValue reads indexes 0 to 2, so strLeft must carry at least three
					// ';'-separated parts.
					strMID = strTemp.Split(';');			
					ShowAll(strMID);
				}
			}		
			// Runs after strLeft handling, so an event's changes to the fields come last.
			EventDealWith();
			if(Session["PersonnalID"]!=null)
			{
				this.txtSalesID.Text=Session["PersonnalID"].ToString().Trim();
				// The handler is called directly with null arguments so the value is validated and
				// the salesperson name filled as if typed; removing the key makes this happen
				// once.
				txtSalesID_TextChanged(null,null);
				Session.Remove("PersonnalID");
			}
			if(Session["ClassID"]!=null)
			{
				this.txtProductClass.Text=Session["ClassID"].ToString().Trim();
				txtProductClass_TextChanged(null,null);
				Session.Remove("ClassID");
			}

		}
		
		private void EventDealWith()
		{		
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "AddSave":
						JSUtil.ExecuteBlock(this,"personnelclass_main.action=\"personnelclass_main.aspx\"");
						if(!InspectSaveData())
							break;
						// int.Parse relies on InspectSaveData having accepted the year text; a
						// repeat combination only alerts and saves nothing.
						if(!InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),txtSalesID.Text.ToString().Trim(),txtProductClass.Text.ToString().Trim()))
						{
							string[] strValue=new string[3];
							strValue[0]=txtYear.Text.ToString().Trim();
							strValue[1]=txtSalesID.Text.ToString().Trim();
							strValue[2]=txtProductClass.Text.ToString().Trim();
							// The three trimmed values travel to the below frame's AddSave request
							// through session rather than the query string.
							Session.Add("txtValue",strValue);
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].personnelclass_below.action=\"personnelclass_below.aspx?Event=AddSave\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].personnelclass_below");
						}
						else
							JSUtil.Alert(this,"资料重复，请重新输入！");
						break;
					case "Add":
						//clear
						JSUtil.ExecuteBlock(this,"personnelclass_main.action=\"personnelclass_main.aspx\"");					
						//add
						SetNone();
						EnabledAll();
						// Clears any pending Event value kept in session so it cannot act on a
						// later request.
						Session["Event"]=null;
						break;
					case "ShowAll":
						//inspect
						JSUtil.ExecuteBlock(this,"personnelclass_main.action=\"personnelclass_main.aspx\"");
						// Re-reads the posted box values and redisplays them read-only with the
						// names looked up again.
						string[] strMID=new string[3];
						strMID[0]=txtYear.Text.ToString().Trim();
						strMID[1]=txtSalesID.Text.ToString().Trim();
						strMID[2]=txtProductClass.Text.ToString().Trim();
						ShowAll(strMID);			

						break;

				}
				
			}
			

		}

		/// <summary>
		/// Only the key boxes become editable; the name boxes stay read-only because they are
		/// filled by lookup.
		/// </summary>
		private void EnabledAll()
		{
			//产品类别
			this.txtProductClass.ReadOnly = false;
			this.txtProductClass.BackColor =Color.White;
			this.txtClassName.BackColor = Color.Silver;
			this.txtClassName.ReadOnly = true;
			//年度
			this.txtYear.ReadOnly = false;
			this.txtYear.BackColor =Color.White;
			// Takes the first four characters of today's short date, which is the year only when
			// the current culture's short date pattern begins with a four-digit year.
			this.txtYear.Text=System.DateTime.Today.ToShortDateString().Substring(0,4);
			this.txtSalesID.BackColor=Color.White;
			this.txtSalesID.ReadOnly = false;
			this.txtSalesName.BackColor =Color.Silver;
			this.txtSalesName.ReadOnly = true;
		}

		/// <summary>
		/// Greys out and locks all five boxes; used for the initial state and whenever a record is
		/// displayed.
		/// </summary>
		private void DisableAll()
		{
			//产品类别
			this.txtProductClass.ReadOnly = true;
			this.txtProductClass.BackColor =Color.Silver;
			this.txtClassName.BackColor = Color.Silver;
			this.txtClassName.ReadOnly = true;
			//年度
			this.txtYear.ReadOnly = true;
			this.txtYear.BackColor =Color.Silver;
			this.txtSalesID.BackColor=Color.Silver;
			this.txtSalesID.ReadOnly = true;
			this.txtSalesName.BackColor =Color.Silver;
			this.txtSalesName.ReadOnly = true;
	
		}

		private void SetNone()
		{
			//产品类别
			this.txtProductClass.Text ="";
			this.txtClassName.Text ="";
			this.txtSalesID.Text="";
			this.txtSalesName.Text ="";	
			this.txtYear.Text = "";
		}

		/// <summary>
		/// Locks the fields before filling them, so a displayed record cannot be edited in place.
		/// </summary>
		private void ShowAll(string[] strTemp)
		{
			DisableAll();
			SetValue(strTemp);
		}

		private void SetValue(string[]strTemp)
		{
			this.txtYear.Text = strTemp[0];
			this.txtSalesID.Text = strTemp[1];
			this.txtSalesName.Text =GNUtil.GetSalesNameBySalesID(strTemp[1].Trim());
			this.txtProductClass.Text = strTemp[2];
			this.txtClassName.Text =GNUtil.GetClassNameByProductClass(strTemp[2].Trim());
		}
		
		/// <summary>
		/// Checks salesperson, then product class, then year; the first failure alerts, focuses and
		/// selects that box, and returns false.
		/// </summary>
		private bool InspectSaveData()
		{
			if (!IVUtil.InspectSalesID(this.txtSalesID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtSalesID.focus();\n window.document.all.txtSalesID.select(); ");
				return false;
			}

			if (!IVUtil.InspectProductClass(this.txtProductClass.Text.ToString().Trim()))
			{

				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductClass.focus();\n window.document.all.txtProductClass.select();");
				return false;
			}			
			
			if (!IVUtil.InspectYear(this.txtYear.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Returns true when at least one row already has this year, salesperson and product code;
		/// single quotes in the text values are doubled before being placed in the SQL literals,
		/// and the year is inserted as an integer.
		/// </summary>
		private bool InspectRepeatRecord(int iYear,string strSalesID,string strProductClass)
		{
			bool bFlag = false;
            
			string strSQLCommand =string.Format("select  *  from   销售订单_人员商品  where "+
			" 年={0} and 销售员='{1}' and  商品代码='{2}'",iYear,strSalesID.Replace("'","''"),strProductClass.Replace("'","''"));
			DBZenberia db=new DBZenberia();
			if (db.ExecuteSelectCommand(strSQLCommand,"销售订单_人员商品") < 1)
				return bFlag ;			

			return true ;
		}

		/// <summary>
		/// Empty input clears the class name. Invalid input alerts and refocuses, leaving the name
		/// unchanged. Valid input fills the name and moves focus to the element Row0Column1 in the
		/// below frame.
		/// </summary>
		private void txtProductClass_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtProductClass.Text!="")
			{
				if(!IVUtil.InspectProductClass(this.txtProductClass.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的产品类别有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtProductClass.focus();\n window.document.all.txtProductClass.select(); ");
					return;
				}
				this.txtClassName.Text = GNUtil.GetClassNameByProductClass(this.txtProductClass.Text.ToString().Trim());
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].personnelclass_below.document.all['Row'+'0'+'Column'+'1'].focus();");
			}
			else
				this.txtClassName.Text = "";
		}

		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			// Only alerts and refocuses on an invalid year; nothing else depends on the year here.
			if(this.txtYear.Text != "")
			{ 
				if(!IVUtil.InspectYear(this.txtYear.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的年份有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
				}
			}
		
		}

		private void txtSalesID_TextChanged(object sender, System.EventArgs e)
		{
			// Mirrors the product-class handler: a valid salesperson fills the name and moves
			// focus on to the product-class box.
			if(this.txtSalesID.Text!="")
			{
				if(!IVUtil.InspectSalesID(this.txtSalesID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的业务员编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtSalesID.focus();\n window.document.all.txtSalesID.select();");
					return;
				}
				this.txtSalesName.Text = GNUtil.GetSalesNameBySalesID(this.txtSalesID.Text.ToString().Trim());
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductClass.focus();");
			}
			else
				this.txtSalesName.Text = "";
		}

		private void personnelclass_main_Init(object sender, System.EventArgs e)
		{
			// Adds client double-click handlers and a tooltip to the two key boxes; the named
			// script functions run in the browser.
			this.txtSalesID.Attributes.Add("Ondblclick","dblClickSalesID()");
			this.txtSalesID.Attributes.Add("title","双击选择");
			this.txtProductClass.Attributes.Add("Ondblclick","dblClickProductClass()");
			this.txtProductClass.Attributes.Add("title","双击选择");		
		}
	}
}
