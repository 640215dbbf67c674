/*
 * Main frame of the same editor. It shows one 销售订单_地区人员 key read-only, with the area and
 * salesperson names looked up, or lets the user enter a new key. The key arrives in the strLeft
 * query value as "year;area;salesperson", and an empty strLeft clears the form. The Event query
 * value selects Add (blank, editable form), AddSave (validate, reject duplicates, then hand the
 * key to the below frame through Session["txtValue"]) or ShowAll (redisplay read-only). Area and
 * salesperson IDs set elsewhere arrive in Session["AreaID"] and Session["PersonnalID"]; each is
 * applied once and then removed.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// areapersonnel_main 的摘要说明。
	/// </summary>
	public class areapersonnel_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtAreaName;
		protected System.Web.UI.WebControls.TextBox txtSalesID;
		protected System.Web.UI.WebControls.TextBox txtAreaID;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtSalesName;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label5;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Steps run in order: login check, first-request reset, strLeft, Event, then the session
		/// IDs. An ID picked through the session therefore overrides whatever strLeft or the event
		/// loaded on the same request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//未登录，请重新登录
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!IsPostBack)
			{
				DisableAll();
				SetNone();
			}


			// Without strLeft the form keeps its posted values. A nonempty value such as "A;B;C"
			// splits into three parts, shown as year, area and salesperson.
			if(Request.QueryString["strLeft"] != null)
				if(Request.QueryString["strLeft"].ToString().Trim() == "")
				{
					JSUtil.ExecuteBlock(this,"areapersonnel_main.action=\"areapersonnel_main.aspx\"");
					SetNone();
				}
				else
				{
					JSUtil.ExecuteBlock(this,"areapersonnel_main.action=\"areapersonnel_main.aspx\"");		
					string strValue = Request.QueryString["strLeft"];
					string[] strTemp = strValue.Split(';');
				
					ShowAll(strTemp);	
				}

			EventDealWith();

			// Removing the value after use applies it to one request only. Calling the TextChanged
			// handler directly validates the ID and fills in its name.
			if(Session["AreaID"] != null)
			{
				txtAreaID.Text = Session["AreaID"].ToString().Trim();
				txtAreaID_TextChanged(null,null);
				Session.Remove("AreaID");
			}

			if(Session["PersonnalID"] != null)
			{
				txtSalesID.Text = Session["PersonnalID"].ToString().Trim();
				txtSalesID_TextChanged(null,null);
				Session.Remove("PersonnalID");
			}

		}

		/// <summary>
		/// Each case resets the form action to the bare page URL so a later post does not repeat
		/// the event; unknown values do nothing.
		/// </summary>
		private void EventDealWith()
		{
			//处理要执行的事情
			if(Request.QueryString["Event"] != null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "AddSave":  
                        JSUtil.ExecuteBlock(this,"areapersonnel_main.action=\"areapersonnel_main.aspx\"");

						if (!InspectSaveData()) //判断保存资料合法性
							break;
						// Reached only after all three fields passed InspectSaveData.
						if(!InspectRepeatRecord(
							int.Parse(txtYear.Text.ToString().Trim()),
							txtAreaID.Text.ToString().Trim(),
							txtSalesID.Text.ToString().Trim()))
						{
							string[] strTemp = new string[3];
							strTemp[0] = txtYear.Text.ToString().Trim();
							strTemp[1] = txtAreaID.Text.ToString().Trim();
							strTemp[2] = txtSalesID.Text.ToString().Trim();

							// The row is not written here; the below frame is posted with
							// Event=AddSave, and the key is handed over in Session["txtValue"].
							Session.Add("txtValue", strTemp);

							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].areapersonnel_below.action=\"areapersonnel_below.aspx?Event=AddSave\";");
							JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].areapersonnel_below");
						}
						else
						{
							JSUtil.Alert(this,"资料重复，请重新输入！");
						}
				      
						break; 
					case  "Add":  
						JSUtil.ExecuteBlock(this,"areapersonnel_main.action=\"areapersonnel_main.aspx\"");

						SetNone();
						EnabledAll();

						Session["Event"] = null; 

						break; 
					case "ShowAll":     
						JSUtil.ExecuteBlock(this,"areapersonnel_main.action=\"areapersonnel_main.aspx\"");		

						// Rebuilds the key from the current boxes, so the read-only redisplay also
						// refreshes both looked-up names.
						string[] strShowTemp = new string[3];
						strShowTemp[0] = txtYear.Text.ToString().Trim();
						strShowTemp[1] = txtAreaID.Text.ToString().Trim();
						strShowTemp[2] = txtSalesID.Text.ToString().Trim();

						ShowAll(strShowTemp);

						break; 
					default: 
						break; 
				} 
			}
		}

		//把文本框可操作化
		private void EnabledAll()
		{
			// Only the ID and year boxes become editable. The name boxes stay silver and read-only
			// because their text always comes from a lookup.
			txtSalesID.ReadOnly=false;txtSalesID.BackColor=Color.White;
			txtSalesName.BackColor=Color.Silver; txtSalesName.ReadOnly=true;
			txtYear.ReadOnly=false;txtYear.BackColor=Color.White;
			// Defaults the year to the first four characters of today's short date. That is the
			// year when the culture's short date pattern starts with four digits, as in yyyy/M/d.
			txtYear.Text = DateTime.Today.ToShortDateString().Substring(0,4);
			
			txtAreaID.BackColor=Color.White;txtAreaID.ReadOnly=false;
			txtAreaName.BackColor=Color.Silver; txtAreaName.ReadOnly=true;
		}
		//把文本框不可操作化
		private void DisableAll()
		{
			// A silver background marks a read-only box throughout this page.
			txtSalesID.ReadOnly=true;txtSalesID.BackColor=Color.Silver;
			txtSalesName.BackColor=Color.Silver; txtSalesName.ReadOnly=true;
			txtYear.ReadOnly=true;txtYear.BackColor=Color.Silver;

			txtAreaID.BackColor=Color.Silver;txtAreaID.ReadOnly=true;
			txtAreaName.BackColor=Color.Silver; txtAreaName.ReadOnly=true;    
		}
		//清空文本框
		private void SetNone()
		{
			txtSalesID.Text = "";
			txtSalesName.Text = "";
			txtAreaID.Text = "";
			txtAreaName.Text = "";
			txtYear.Text = "";

		}

		/// <summary>
		/// Displaying a key always locks the form first.
		/// </summary>
		private void ShowAll(string[] strTemp)
		{
		  
			DisableAll();
			SetValue(strTemp);
		}

		
		/// <summary>
		/// Expects three parts in year, area and salesperson order. The names are looked up from
		/// the trimmed IDs, while the IDs themselves are shown as given.
		/// </summary>
		private void SetValue(string[] strTemp)
		{
			txtYear.Text =  strTemp[0];
			txtAreaID.Text = strTemp[1];
			txtAreaName.Text = GNUtil.GetAreaNameByAreaID(strTemp[1].Trim());
			txtSalesID.Text = strTemp[2];
			txtSalesName.Text =GNUtil.GetSalesNameBySalesID(strTemp[2].Trim());
		   
		}

		/// <summary>
		/// Validates area, salesperson and year in that order and stops at the first failure,
		/// alerting and then focusing and selecting that box. Returns true only when all three
		/// pass.
		/// </summary>
		private bool InspectSaveData()
		{
			if(!IVUtil.InspectAreaID(txtAreaID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtAreaID.focus();\n window.document.all.txtAreaID.select(); ");
				return false;
			}
			
			if(!IVUtil.InspectSalesID(txtSalesID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtSalesID.focus();\n window.document.all.txtSalesID.select();");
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

		//判断是否重复记录
		private bool InspectRepeatRecord(int iYear,string strAreaID,string strSalesID)
		{   
			// Returns true when the select for the exact key gives ExecuteSelectCommand a result
			// of 1 or more, and false otherwise. Single quotes in the IDs are doubled inside the
			// literals; the year goes in as an integer.
			bool bResult=false;
			
			string strCmd =string.Format(
				"select  *  from   销售订单_地区人员  where 年={0} and 地区编号='{1}' and  销售员='{2}'",
				iYear,strAreaID.Replace("'", "''"),strSalesID.Replace("'", "''"));
			DBZenberia myDataSet=new DBZenberia();

			if(myDataSet.ExecuteSelectCommand(strCmd,"销售订单_地区人员")<1)
				return bResult;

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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtSalesID.TextChanged += new System.EventHandler(this.txtSalesID_TextChanged);
			this.txtAreaID.TextChanged += new System.EventHandler(this.txtAreaID_TextChanged);
			this.txtYear.TextChanged += new System.EventHandler(this.txtYear_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.areapersonnel_main_Init);

		}
		#endregion

		#region 自定义代码

		/// <summary>
		/// Runs on every request. Double-clicking an ID box calls the client function
		/// dblClickAreaID or dblClickSalesID, and a tooltip hints at this.
		/// </summary>
		private void areapersonnel_main_Init(object sender, System.EventArgs e)
		{
			//绑定地区列表
			this.txtAreaID.Attributes.Add("Ondblclick","dblClickAreaID()");
			this.txtAreaID.Attributes.Add("title","双击选择");
			//绑定业务员列表
			this.txtSalesID.Attributes.Add("Ondblclick","dblClickSalesID()");
			this.txtSalesID.Attributes.Add("title","双击选择");
		}


		/// <summary>
		/// Empty text clears the name. Invalid text raises an alert, refocuses the box and keeps
		/// the previous name. Valid text loads the name and moves focus to the salesperson box.
		/// </summary>
		private void txtAreaID_TextChanged(object sender, System.EventArgs e)
		{
			if(txtAreaID.Text != "") 
			{
				if(!IVUtil.InspectAreaID(txtAreaID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的地区编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtAreaID.focus();\n window.document.all.txtAreaID.select();");
					return;
				}
				txtAreaName.Text = GNUtil.GetAreaNameByAreaID(txtAreaID.Text.ToString().Trim());
				JSUtil.ExecuteStartup(this,"window.document.all.txtSalesID.focus();");
			}
			else      
			   txtAreaName.Text = "";
		}

		/// <summary>
		/// Same pattern as the area handler, except that on success focus moves to the cell with id
		/// Row0Column1 in the below frame.
		/// </summary>
		private void txtSalesID_TextChanged(object sender, System.EventArgs e)
		{
			if(txtSalesID.Text != "")
			{
				if(!IVUtil.InspectSalesID(txtSalesID.Text.ToString().Trim()))
				{ 
					JSUtil.Alert(this,"您输入的产品编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtSalesID.focus();\n window.document.all.txtSalesID.select(); ");
					return;
				}
				txtSalesName.Text = GNUtil.GetSalesNameBySalesID(txtSalesID.Text.ToString().Trim());
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].areapersonnel_below.document.all['Row'+'0'+'Column'+'1'].focus();");
			}
			else 
				txtSalesName.Text = "";
		}

		/// <summary>
		/// Only validates: a bad year is alerted and reselected, and nothing else changes.
		/// </summary>
		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			if(txtYear.Text != "") 
				if(!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的年份有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
					return;
				}
		}

		#endregion
	}
}
