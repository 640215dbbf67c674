/*
 * Shows one year, department and product-class entry read-only, or lets a new one be entered and
 * checked before the below frame saves it. The list frame sends the selected keys as strLeft
 * "year;department;class", which is split and shown with looked-up names. Event=Add clears and
 * unlocks the entry fields, and Event=AddSave validates them, rejects a combination already in
 * 销售订单_部门商品, then passes the keys through Session["txtValue"] and posts the below frame with
 * Event=AddSave. Session values ClassID and strDepartmentID are read once to fill the code fields.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Configuration;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using CrystalDecisions.ReportSource;
using brametra.CustomControl;


namespace brametra.SalesOrder.Object
{
	public class branchclassclass_main : Page
	{
		protected Label Label1;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtProductClass;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtClassName;
		protected Label Label4;
		protected TextBox txtDepartmentID;
		protected Label Label5;
		protected TextBox txtDepartmentName;
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		/// <summary>
		/// Order matters: login check, lock-and-clear on first request, strLeft display, the Event
		/// action, then the one-shot session values, so a picked code overrides whatever strLeft or
		/// Add put into the field.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect( Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!IsPostBack)
			{
				DisableAll();
				SetNone();
			}
			if ( Request.QueryString["strLeft"] != null )
			{
				// The list frame sends an empty strLeft after a delete; that empties every field
				// here.
				if ( Request.QueryString["strLeft"].ToString().Trim() == "")
				{
					JSUtil.ExecuteBlock(this, "branchclass_main.action=\"branchclass_main.aspx\"" );
					SetNone();
				}
				else
				{
					JSUtil.ExecuteBlock(this, "branchclass_main.action=\"branchclass_main.aspx\"" );
					String strTemp = Request.QueryString["strLeft"];
					//把strTemp拆分成"年度", "部门编号","产品类别"
					string[] aryTempValue;
					char [] charParam = new char[]{';'};
                    // "a;b;c" becomes {"a","b","c"}; SetValue indexes 0 to 2, so strLeft must hold
                    // at least three parts.
                    aryTempValue = strTemp.Split(charParam);
					ShowAll(aryTempValue);
				} 
			}

			EventDealWith();

			// Calling the TextChanged handler directly reuses its validation and name lookup; the
			// session key is removed so later postbacks do not apply the same pick again.
			if (Session["ClassID"] != null)
			{
				txtProductClass.Text = Session["ClassID"].ToString().Trim();
				txtProductClass_TextChanged(null, null);
				Session.Remove("ClassID");
			}
			if ( Session["strDepartmentID"] != null )
			{
				txtDepartmentID.Text = Session["strDepartmentID"].ToString().Trim();
				txtDepartmentID_TextChanged(null, null);
				Session.Remove("strDepartmentID");
			}
		}
		
		private void EventDealWith()
		{
			if (Request.QueryString["Event"] != null)
			{
				// Only AddSave, ShowAll and Add are handled; each first resets the form action to
				// the bare page so the Event query is not repeated on the next postback.
				switch( Request.QueryString["Event"].ToString())
				{
					case "AddSave":
						JSUtil.ExecuteBlock(this, "branchclass_main.action=\"branchclass_main.aspx\"");
						if( InspectSaveData())
						{
							// The year is parsed to int only after InspectSaveData has accepted
							// all three fields; the duplicate check uses trimmed values.
							if ( !InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()), txtDepartmentID.Text.ToString().Trim(), txtProductClass.Text.ToString().Trim()))
							{
								string[] strTemp = new string[3];
								strTemp[0] = txtYear.Text.ToString().Trim();
								strTemp[1] = txtDepartmentID.Text.ToString().Trim();
								strTemp[2] = txtProductClass.Text.ToString().Trim();
								// The three trimmed keys, in the order year, department, product
								// class, go to the below frame through session rather than the
								// URL.
								Session.Add("txtValue", strTemp);
								JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].branchclass_below.action=\"branchclass_below.aspx?Event=AddSave\";");
								JSUtil.SubmitForm( this, "parent.frames[\"frame_below\"].branchclass_below");
							}
							else
							{
								// No session value is stored and the below frame is not posted, so
								// nothing is saved.
								JSUtil.Alert(this, "资料重复，请重新输入！");
							}
						}
						break;
					case "ShowAll":	
						JSUtil.ExecuteBlock(this, "branchclass_main.action=\"branchclass_main.aspx\"");
						// Redisplays the current field values locked, as ShowAll always calls
						// DisableAll first.
						string[] strTemp1 = new string[3];
						strTemp1[0] = txtYear.Text.ToString().Trim();
						strTemp1[1] = txtDepartmentID.Text.ToString().Trim();
						strTemp1[2] = txtProductClass.Text.ToString().Trim();
						ShowAll(strTemp1);
						break;
					case "Add":	
						JSUtil.ExecuteBlock(this, "branchclass_main.action=\"branchclass_main.aspx\"");
						SetNone();
						EnabledAll();
						Session["Event"]=null;
						break;
				}
			}
		}

		/// <summary>
		/// Unlocks the year, department and product-class code boxes in white; the two name boxes
		/// stay read-only silver because the TextChanged lookups fill them.
		/// </summary>
		private void EnabledAll()
		{
			txtProductClass.ReadOnly = false;
			((WebControl)txtProductClass).BackColor = Color.White;
			((WebControl)txtClassName).BackColor = Color.Silver;
			txtClassName.ReadOnly = true;
			txtYear.ReadOnly = false;
			((WebControl)txtYear).BackColor = Color.White;
			// Takes the first four characters of today's short date, which is the year only when
			// the culture's short date format starts with a four-digit year.
			txtYear.Text = DateTime.Today.ToShortDateString().Substring(0, 4);
			((WebControl)txtDepartmentID).BackColor = Color.White;
			txtDepartmentID.ReadOnly = false;
			((WebControl)txtDepartmentName).BackColor = Color.Silver;
			txtDepartmentName.ReadOnly = true;
		}

		/// <summary>
		/// Locks all five boxes in silver; used on first load and whenever a record is displayed.
		/// </summary>
		private void DisableAll()
		{
			txtProductClass.ReadOnly = true;
			((WebControl)txtProductClass).BackColor = Color.Silver;
			((WebControl)txtClassName).BackColor = Color.Silver;
			txtClassName.ReadOnly = true;
			txtYear.ReadOnly = true;
			((WebControl)txtYear).BackColor = Color.Silver;
			((WebControl)txtDepartmentID).BackColor = Color.Silver;
			txtDepartmentID.ReadOnly = true;
			((WebControl)txtDepartmentName).BackColor = Color.Silver;
			txtDepartmentName.ReadOnly = true;
		}

		private void SetNone()
		{
			txtProductClass.Text = "";
			txtClassName.Text = "";
			txtDepartmentID.Text = "";
			txtDepartmentName.Text = "";
			txtYear.Text = "";
		}

		private void ShowAll(string[] strTemp)
		{
			DisableAll();
			SetValue(strTemp);
		}

		/// <summary>
		/// Names are looked up from the trimmed codes, while the code boxes keep the values exactly
		/// as passed in.
		/// </summary>
		private void SetValue( string[] strTemp)
		{
			txtYear.Text = strTemp[0];
			txtDepartmentID.Text = strTemp[1];
			txtDepartmentName.Text = GNUtil.GetDepartmentName(strTemp[1].Trim());
			txtProductClass.Text = strTemp[2];
			txtClassName.Text = GNUtil.GetClassNameByProductClass(strTemp[2].Trim());
		}

		/// <summary>
		/// Checks department, then product class, then year, and stops at the first failure with an
		/// alert and focus moved to that box, so only one error is reported per save.
		/// </summary>
		private bool InspectSaveData()
		{
			if ( !IVUtil.InspectDepartmentID(txtDepartmentID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this, " 输入有误！");
				JSUtil.ExecuteStartup(this, "window.document.all.txtDepartmentID.focus();\n window.document.all.txtDepartmentID.select(); ");
				return false;
			}
			if ( !IVUtil.InspectProductClass(txtProductClass.Text.ToString().Trim()))
			{
				JSUtil.Alert(this, " 输入有误！");
				JSUtil.ExecuteStartup(this, "window.document.all.txtProductClass.focus();\n window.document.all.txtProductClass.select();");
				return false;
			}
			if ( !IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
			{
				JSUtil.Alert(this, " 输入有误！");
				JSUtil.ExecuteStartup(this, "window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true when ExecuteSelectCommand reports one or more matching rows. The year goes
		/// in as an int, and single quotes in the two text keys are doubled inside the SQL
		/// literals.
		/// </summary>
		private bool InspectRepeatRecord(int iYear, string strDepartmentID, string strProductClass)
		{
			bool bFoundRecord = false;

			string strSQL = String.Format("select  *  from   销售订单_部门商品  where 年={0} and 部门编号='{1}' and  商品代码='{2}'", iYear, strDepartmentID.Replace("'", "''"), strProductClass.Replace("'", "''"));
			DBZenberia myZenberia = new DBZenberia();
			if(myZenberia.ExecuteSelectCommand(strSQL, "销售订单_部门商品") >= 1)
				return true;
			return bFoundRecord;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN：该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.txtDepartmentID.TextChanged += new System.EventHandler(this.txtDepartmentID_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(branchclassclass_main_Init);
					
		}
		#endregion

		/// <summary>
		/// Adds a tooltip to the two code boxes and a double-click call to the client functions
		/// dblClickProductClass and dblClickDepartmentID.
		/// </summary>
		private void branchclassclass_main_Init(object sender, System.EventArgs e)
		{
			((WebControl)txtProductClass).Attributes.Add("title", "双击选择");
			((WebControl)txtProductClass).Attributes.Add("Ondblclick", "dblClickProductClass()");
			((WebControl)txtDepartmentID).Attributes.Add("title", "双击选择");
			((WebControl)txtDepartmentID).Attributes.Add("Ondblclick", "dblClickDepartmentID()");
		}

		private void txtDepartmentID_TextChanged(object sender, System.EventArgs e)
		{
			// An empty code clears the name; an invalid one shows an alert and refocuses the box,
			// leaving the previous name in place.
			if ( txtDepartmentID.Text != null && txtDepartmentID.Text != "")
			{
				if ( !IVUtil.InspectDepartmentID(txtDepartmentID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this, "您输入的部门编号有误！");
					JSUtil.ExecuteStartup(this, "window.document.all.txtDepartmentID.focus();\n window.document.all.txtDepartmentID.select();");
					return;
				}
				txtDepartmentName.Text = GNUtil.GetDepartmentName(txtDepartmentID.Text.ToString().Trim());
				// On a valid department, the name is filled and focus moves on to the
				// product-class box.
				JSUtil.ExecuteStartup(this, "window.document.all.txtProductClass.focus();" );
			}
			else
				txtDepartmentName.Text = "";
		}

		private void txtProductClass_TextChanged(object sender, System.EventArgs e)
		{
			if ( txtProductClass.Text != null && txtProductClass.Text != "")
			{
				if ( !IVUtil.InspectProductClass(txtProductClass.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的产品类别有误！");
					JSUtil.ExecuteStartup(this, "window.document.all.txtProductClass.focus();\n window.document.all.txtProductClass.select(); ");
					return;
				}
				txtClassName.Text = GNUtil.GetClassNameByProductClass(txtProductClass.Text.ToString().Trim());
				
				//光标定位到底下的表格中
				JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].branchclass_below.document.all['Row'+'0'+'Column'+'1'].focus();");

			}
			else
				txtClassName.Text = "";
		}

		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			// Only validates; an empty year is left alone, and no other field depends on the year.
			if ( txtYear.Text != null && txtYear.Text != "")
			{
				if ( !IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的年份有误！");
					JSUtil.ExecuteStartup(this, "window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
				}
			}		}
	}
}
