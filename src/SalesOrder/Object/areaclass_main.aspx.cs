/*
 * Shows and edits one year, area number and product class record in the middle frame of the
 * area-product screen. Page_Load first fills the locked fields from a semicolon-joined strLeft
 * value sent by the left frame. It then acts on the parent's Event value, and finally applies any
 * area or class code left in session under AreaID or ClassID, removing it afterwards. Event=Add
 * clears and unlocks the key fields. Event=AddSave validates them, rejects an existing
 * combination, and otherwise stores the three values in session before submitting the below frame.
 * The TextChanged handlers validate each field and look up the area and class names.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// areaclass_main 的摘要说明。
	/// </summary>
	public class areaclass_main : System.Web.UI.Page
	{
		private System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtAreaName;
		protected System.Web.UI.WebControls.TextBox txtAreaID;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtProductClass;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtClassName;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// DisableAll and SetNone run only on the first request. On a postback the fields keep
			// the state of the previous response unless a branch below changes it.
			if (!IsPostBack)
			{
				DisableAll();
				SetNone();
			}
			//判断是否点击左边区域
			if (Request.QueryString["strLeft"]!=null)
			{
				// An empty strLeft is what the left frame sends after a delete. It blanks the
				// fields but does not change whether they are locked.
				if (Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					JSUtil.ExecuteBlock(this,"areaclass_main.action=\"areaclass_main.aspx\"");
					SetNone();
				}
				else
				{
					// The action reset strips the query string, so later posts of this form carry
					// neither strLeft nor Event.
					JSUtil.ExecuteBlock(this,"areaclass_main.action=\"areaclass_main.aspx\"");
					string strTemp=Request.QueryString["strLeft"];
					// SetValue reads indexes 0 to 2, so the value must contain at least two
					// semicolons. For example, 2005;A01;P1 splits into year 2005, area A01 and
					// class P1.
					string[] strValue=strTemp.Split(';');
					ShowAll(strValue);

				}
			}
				
			//获取到父页的事件
			EventDealWith();

			

			//如果从服务器选择后
			if (Session["AreaID"]!=null)
			{
				// This runs after strLeft and EventDealWith, so a code in session overrides what
				// they set. Removing the key makes each value apply on one request only.
				txtAreaID.Text=Session["AreaID"].ToString().Trim();
				//调用更改事件
				txtAreaID_TextChanged(null,null);
				Session.Remove("AreaID");
			}
			if (Session["ClassID"]!=null)
			{
				// The change handlers are called directly with null arguments; neither handler
				// uses sender or e.
				txtProductClass.Text=Session["ClassID"].ToString().Trim();
				//调用更改事件
				txtProductClass_TextChanged(null,null);
				Session.Remove("ClassID");
			}

		}

		//获取到父页的事件
		private void EventDealWith()
		{
			if (Request.QueryString["Event"] !=null )
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "AddSave": //添加新区域
						// The duplicate check below parses the year with int.Parse. This runs only
						// after InspectSaveData has accepted the year through IVUtil.InspectYear.
						JSUtil.ExecuteBlock(this,"areaclass_main.action=\"areaclass_main.aspx\"");
						//验证保存的内容	
						if (InspectSaveData() )
						{
							//查询要添加的内容是否已存在
							if (!InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),txtAreaID.Text.ToString().Trim(),txtProductClass.Text.ToString().Trim()))
							{
								//保存数据
								string[] strValue=new String[3];
								strValue[0]=txtYear.Text.ToString().Trim();
								strValue[1]=txtAreaID.Text.ToString().Trim();
								strValue[2]=txtProductClass.Text.ToString().Trim();
								// The three trimmed keys are put in session under txtValue before
								// the below frame is submitted with Event=AddSave. This page
								// itself writes no table row.
								Session.Add("txtValue",strValue);

								//设置DataGrid的操作为添加表2的记录
								JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].areaclass_below.action=\"areaclass_below.aspx?Event=AddSave\";");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].areaclass_below");
							}
							else
							{
								JSUtil.Alert(this, "资料重复，请重新输入！");
							}
						}
						break;					
					case "Add":
						JSUtil.ExecuteBlock(this,"areaclass_main.action=\"areaclass_main.aspx\"");
						// Add blanks the fields and unlocks the three key boxes, with the year
						// prefilled by EnabledAll; the two name boxes stay read-only.
						SetNone();
						EnabledAll();
						Session["Event"]=null;
						break;
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"areaclass_main.action=\"areaclass_main.aspx\"");
						// ShowAll re-reads the keys from the current boxes, locks them and
						// refreshes the two looked-up names.
						string[] strTemp=new string[3];
						strTemp[0]=txtYear.Text.ToString().Trim();
						strTemp[1]=txtAreaID.Text.ToString().Trim();
						strTemp[2]=txtProductClass.Text.ToString().Trim();
						ShowAll(strTemp);
						break;

				}
			}
		}
		

	
		//开放所有资料栏
		private void EnabledAll()
		{
			//可以更改
			txtProductClass.ReadOnly=false;
			txtProductClass.BackColor=Color.White;
			//不能更改
			txtClassName.BackColor=Color.Silver;
			txtClassName.ReadOnly=true;
			//可以更改
			txtYear.ReadOnly=false;
			txtYear.BackColor=Color.White;
		    // The year is the first four characters of the short date string. That gives the year
		    // only when the current culture's short date pattern starts with a four-digit year.
		    txtYear.Text = DateTime.Today.ToShortDateString().Substring(0, 4);
			//可以更改
			txtAreaID.BackColor=Color.White;
			txtAreaID.ReadOnly=false;
			//不能更改
			txtAreaName.BackColor=Color.Silver;
			txtAreaName.ReadOnly=true;
		}

		//非开放所有资料栏
		private void DisableAll()
		{
			txtProductClass.ReadOnly=true;
			txtProductClass.BackColor=Color.Silver;
			
			txtClassName.BackColor=Color.Silver;
			txtClassName.ReadOnly=true;

			txtYear.ReadOnly=true;
			txtYear.BackColor=Color.Silver;

			txtAreaID.BackColor=Color.Silver;
			txtAreaID.ReadOnly=true;
			
			txtAreaName.BackColor=Color.Silver;
			txtAreaName.ReadOnly=true;
		
		}

		//设置为空
		private void SetNone()
		{
			txtProductClass.Text="";
			txtClassName.Text="";
			txtAreaID.Text="";
			txtAreaName.Text="";
			txtYear.Text="";
		}
		private void ShowAll( string[] strTemp)
		{
			// Every field is locked before it is filled, so a displayed record stays read-only
			// until Event=Add unlocks the keys.
			DisableAll();
			SetValue( strTemp);
		}

		//给文本框赋值
		private void SetValue( string[] strTemp)
		{

			//给显示的文本框赋值
			txtYear.Text = strTemp[0] ;
			txtAreaID.Text = strTemp[1];
			// The names are looked up from the trimmed codes, while the boxes receive the values
			// exactly as passed.
			txtAreaName.Text =GNUtil.GetAreaNameByAreaID(strTemp[1].Trim());
			txtProductClass.Text =  strTemp[2] ;
			txtClassName.Text =GNUtil.GetClassNameByProductClass(strTemp[2].Trim());

		}

		//检测保存的内容
		private bool InspectSaveData()
		{
			//地区编号
			if (!IVUtil.InspectAreaID(txtAreaID.Text.ToString().Trim()))
			{
				// The checks run in the order area, product class, year. The first failure alerts,
				// focuses and selects that box, and skips the remaining checks.
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtAreaID.focus();\n window.document.all.txtAreaID.select(); ");
				return false;
			}
			//产品类号
			if (!IVUtil.InspectProductClass(txtProductClass.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductClass.focus();\n window.document.all.txtProductClass.select();");
				return false;
			}
			//年份
			if (!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
				return false;
			}
	
		
			return true;
	
		}
		
		/// <summary>
		/// 检测要添加的记录是否存在
		/// </summary>
		/// <param name="iYear">年</param>
		/// <param name="strAreaID">地区编号</param>
		/// <param name="strProductClass">商品类别</param>
		/// <returns>是否存在</returns>
		private bool InspectRepeatRecord(int iYear,string strAreaID,string strProductClass)
		{
			//定义
			bool bInspectResult=false;
			//设置sql 语句
			string strSql=String.Format("select  *  from   销售订单_地区商品  where 年={0} and 地区编号='{1}' and  商品代码='{2}'",
				iYear,strAreaID.Replace("'","''"),strProductClass.Replace("'","''"));
			// Quotes in the two text keys are doubled before they are formatted into SQL literals,
			// and the year goes in as an unquoted integer. A result below 1 from
			// ExecuteSelectCommand counts as no existing record; any other result counts as a
			// duplicate.
			DBZenberia theDB=new DBZenberia();
			if (theDB.ExecuteSelectCommand( strSql,"销售订单_地区商品")<1) 
			{
				return bInspectResult;
			}
			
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
			this.txtProductClass.TextChanged += new System.EventHandler(this.txtProductClass_TextChanged);
			this.txtAreaID.TextChanged += new System.EventHandler(this.txtAreaID_TextChanged);
			this.txtYear.TextChanged += new System.EventHandler(this.txtYear_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.areaclass_main_Init);

		}
		#endregion

		private void txtAreaID_TextChanged(object sender, System.EventArgs e)
		{
			//检查地区编号是否有效
			if (txtAreaID.Text!="")
			{
				//输入的信息不符合要求
				if (!IVUtil.InspectAreaID(txtAreaID.Text.ToString().Trim()))
				{
					// An empty box clears the area name without validating. An invalid code raises
					// an alert and leaves the previous area name in place.
					JSUtil.Alert(this,"您输入的地区编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtAreaID.focus();\n window.document.all.txtAreaID.select();");
					return ;
				}
				//查询数据
				txtAreaName.Text=GNUtil.GetAreaNameByAreaID(txtAreaID.Text.ToString().Trim());
				//光标进入下一窗口
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductClass.focus();");
			}
			else
			{
				txtAreaName.Text="";
			}
		}

		private void txtProductClass_TextChanged(object sender, System.EventArgs e)
		{
			//检查产品序设计是否有效
			if (txtProductClass.Text!="")
			{
				//输入的信息不符合要求
				if (!IVUtil.InspectProductClass(txtProductClass.Text.ToString().Trim()))
				{
					// An invalid class raises an alert and keeps the old class name. A valid class
					// moves focus to the element with id Row0Column1 in the below frame's form.
					JSUtil.Alert(this,"您输入的产品编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtProductClass.focus();\n window.document.all.txtProductClass.select(); ");
					return ;
				}

				//查询数据
				txtClassName.Text=GNUtil.GetClassNameByProductClass(txtProductClass.Text.ToString().Trim());
				//把光标移此窗体
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].areaclass_below.document.all['Row'+'0'+'Column'+'1'].focus();");
			}
			else
			{
				txtClassName.Text="";
			}
			
		}

		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			//检查年是否正确
			if ( txtYear.Text!="" &&!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
			{
				// An empty year passes without an alert. Only a non-empty invalid year is
				// reported, and nothing is cleared.
				JSUtil.Alert(this,"您输入的年份有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
			}
		}


		/// <summary>
		/// The double-click attributes call the client functions dblClickAreaID and
		/// dblClickProductClass in the rendered page. This class only reads and removes the AreaID
		/// and ClassID session values; it never sets them.
		/// </summary>
		private void areaclass_main_Init(object sender, System.EventArgs e)
		{
			//设置对txtAreaID 的双击响应脚本指令
			(txtAreaID).Attributes.Add("Ondblclick","dblClickAreaID()");
			(txtAreaID).Attributes.Add("title","双击选择");

			//设置txtProductClass 的双击事件响应
			(txtProductClass).Attributes.Add("Ondblclick","dblClickProductClass()");
			(txtProductClass).Attributes.Add("title","双击选择");
		}
	}
}
