/*
 * Shows and edits one year and area pair in the area screen's main frame. The pair arrives either
 * as strLeft "year;areaID" from area_left, which fills the boxes read-only, or as
 * Session["AreaID"] from the area chooser. An empty strLeft clears the boxes. Event=Add opens the
 * boxes for input, and Event=AddSave validates them, checks the table for an existing pair and
 * passes the values to area_below through Session["txtValue"]. Event=ShowAll redisplays the
 * current values read-only. Both EnabledAll and DisableAll keep the area name box read-only, so it
 * is filled only by lookup from the area ID.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI; 
using System.Web.UI.HtmlControls;
using DataTransformService;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Data.OleDb;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// Summary description for area_main.
	/// </summary>
	public class area_main : System.Web.UI.Page
	{
		#region [ Page Controls ]
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtAreaID;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtAreaName;


		#endregion

		#region [ Page_Load ]

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//********************************************************
			//				Check If Valid User
			//********************************************************
			if(Session["uid"]==null||Session["uid"].ToString()=="") 
			{ 
                Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx"); 
                Response.End(); 
                return;
			}

			// A first load starts with locked, empty boxes; later loads keep whatever state the
			// posted form restores.
			if ( !IsPostBack ) 
			{
				DisableAll();
				SetNone();
			}
			if(Request.QueryString["strLeft"]!=null)
				{
					if(Request.QueryString["strLeft"].ToString().Trim()=="")
					{
					// Resetting the action drops the query string, so the next post of this form
					// does not reapply strLeft.
					JSUtil.ExecuteBlock(this,"area_main.action=\"area_main.aspx\"");
					SetNone();
					}
				else
					{
					JSUtil.ExecuteBlock(this,"area_main.action=\"area_main.aspx\"");
					string strTemp = Request.QueryString["strLeft"];
					string[] oneoutletstring;
					// For example, "Y;A1" splits to ["Y", "A1"]; SetValue then puts index 0 into
					// txtYear and index 1 into txtAreaID.
					oneoutletstring = strTemp.Split (';');
					ShowAll(oneoutletstring);
					}
			}
			// Runs after strLeft handling, so an Event request sees any values strLeft has just
			// loaded.
			EventDealWith();
			// The chooser window stores its selection under this key when confirmed. The
			// TextChanged handler is called directly to validate the ID and look up its name, and
			// the key is removed so the value is applied only once.
			if(Session["AreaID"]!=null)
			{
				txtAreaID.Text = Session["AreaID"].ToString().Trim();
				txtAreaID_TextChanged(null,null);
				Session.Remove("AreaID");
			}
		}

		#endregion

		#region [ EventDealWith ]

		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "AddSave":
						JSUtil.ExecuteBlock(this,"area_main.action=\"area_main.aspx\"");
						if(InspectSaveData())
						{
							// int.Parse runs only after InspectSaveData has accepted the year text
							// through IVUtil.InspectYear.
							if(!InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),txtAreaID.Text.ToString().Trim()))
							{
								string[] strTemp= new string[2];//有几个要更新的数据
								strTemp[0] = txtYear.Text.ToString().Trim();
								strTemp[1] = txtAreaID.Text.ToString().Trim();
								// The pair goes to area_below through this session key, and then
								// its form is submitted with Event=AddSave.
								Session.Add("txtValue",strTemp);
								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].area_below.action=\"area_below.aspx?Event=AddSave\";");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].area_below");
							}
							else
							{
								JSUtil.Alert(this,"资料重复，请重新输入！");
							}
						}
						break;
					case "Add":
						JSUtil.ExecuteBlock(this,"area_main.action=\"area_main.aspx\"");
						SetNone();
						EnabledAll();
						// Clears the session Event key, which area_choose_top reads on its load.
						Session["Event"] =null;
						break;
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"area_main.action=\"area_main.aspx\"");
						string[] strTemp1 = new string[2];//有几个要更新的数据
						strTemp1[0] = txtYear.Text.ToString().Trim();
						strTemp1[1] = txtAreaID.Text.ToString().Trim();
						ShowAll(strTemp1);
						break;
					default:
						break;
				}//switch
			}
		}

		#endregion
			
		#region [ EnabledAll ]

		private void EnabledAll()
		{
			txtAreaID.ReadOnly = false;
			txtAreaID.BackColor = System.Drawing.Color.White;
			txtAreaName.BackColor = System.Drawing.Color.Silver;
			txtAreaName.ReadOnly = true;
			txtYear.ReadOnly = false;
			txtYear.BackColor = System.Drawing.Color.White;
			// Takes the first four characters of today's short date string. That is the year only
			// when the current culture's short date format begins with a four-digit year.
			txtYear.Text = DateTime.Today.ToShortDateString().Substring(0,4);
			
		}

		#endregion

		#region [ DisableAll ]

		private void DisableAll()
		{
			txtAreaID.ReadOnly = true;
			txtAreaID.BackColor = System.Drawing.Color.Silver;
			txtAreaName.BackColor = System.Drawing.Color.Silver;
			txtAreaName.ReadOnly = true;
			txtYear.ReadOnly = true;
			txtYear.BackColor = System.Drawing.Color.Silver;
		}

		#endregion

		#region [ SetNone ]

		private void SetNone()
		{
			txtAreaID.Text = "";
			txtAreaName.Text = "";
			txtYear.Text = "";
		}

		#endregion

		#region [ ShowAll ]

		private void ShowAll(string[] strTemp)
		{
			DisableAll();
			SetValue(strTemp);
		}

		#endregion

		#region [ SetValue ]

		private void SetValue(string[] strTemp)
		{
			txtYear.Text = strTemp[0];
			txtAreaID.Text = strTemp[1];
			// The name always comes from the ID lookup, not from the incoming text.
			txtAreaName.Text = GNUtil.GetAreaNameByAreaID(strTemp[1].Trim());
		}

		#endregion

		#region [ InspectSaveData ]

		private bool InspectSaveData()
		{
			if(!IVUtil.InspectAreaID(txtAreaID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtAreaID.focus();\n window.document.all.txtAreaID.select();");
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

		#endregion

		#region [ InspectRepeatRecord ]

		private bool InspectRepeatRecord(int iYear,string strAreaID)
		{
			bool bValue = false;
			// Single quotes in the area ID are doubled before it is placed inside the quoted
			// literal.
			string strSQLOfInspect = String.Format("select  *  from   销售订单_地区分析  where 年={0} and  地区编号='{1}'",iYear,strAreaID.Replace("'","''"));
			DBZenberia myDB = new DBZenberia();

			// A count below 1 means the pair is new, so false is returned; any other count means
			// it already exists.
			if(myDB.ExecuteSelectCommand(strSQLOfInspect, "销售订单_地区分析")<1) return bValue;

			return true;
		}

		#endregion

		#region [ Web Form Designer generated code ]
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtAreaID.TextChanged += new System.EventHandler(this.txtAreaID_TextChanged);
			this.txtYear.TextChanged += new System.EventHandler(this.txtYear_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.area_main_Init);
		}

		private void txtAreaID_TextChanged(object sender, System.EventArgs e)
		{
			if(txtAreaID.Text!="")
			{
				if(!IVUtil.InspectAreaID(txtAreaID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的地区编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtAreaID.focus();\n window.document.all.txtAreaID.select(); ");
				}
				else
				{
					txtAreaName.Text = GNUtil.GetAreaNameByAreaID(txtAreaID.Text.ToString().Trim());
					// With a valid ID, the name is filled in and focus moves to the row 0, column
					// 1 cell of the below frame's grid.
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].area_below.document.all['Row'+'0'+'Column'+'1'].focus();");
				}//else		
			}
			else
			{
				txtAreaName.Text = "";
			}
		}

		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			if(txtYear.Text!="")
			{
				if(!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
				{
				JSUtil.Alert(this,"您输入的年份有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
				}
			}
		}
		
		private void area_main_Init(object sender, System.EventArgs e)
		{
			// Double-clicking the ID box calls the client function dblClickAreaID(); the title
			// attribute supplies the hover hint.
			txtAreaID.Attributes.Add("Ondblclick","dblClickAreaID()");
			txtAreaID.Attributes.Add("title","双击选择");
		}

		#endregion
			

	}
}
