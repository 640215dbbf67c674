/*
 * Shows one year and salesman record in three text boxes and handles adding a new one; the name
 * box is always read-only and is filled from the salesman ID. A strLeft of "year;id" shows that
 * pair locked, and an empty strLeft blanks the form. Event=Add unlocks year and ID with the
 * current year filled in, and Event=ShowAll relocks the posted values. Event=AddSave validates the
 * pair and rejects one already in 销售订单_人员分析; otherwise it stores the pair in Session["txtValue"]
 * and posts the below frame with Event=AddSave. A Session["PersonnalID"] left by the chooser is
 * applied last.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// personnel_main 的摘要说明。
	/// </summary>
	public class personnel_main : System.Web.UI.Page
	{
		System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtSalesName;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtSalesID;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用于显示页的用户代码
			if( Session["uid"]==null||Session["uid"].ToString()=="")//判断用户是否登陆入口页
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The first load locks and blanks all fields; postbacks keep the values the browser
			// sent back.
			if(!IsPostBack)			//	页面首次加载时加载的数据
			{
				DisableAll();
				SetNone();
			}
			//显示详细记录
			if(Request.QueryString["strLeft"]!=null)
			{
				if(Request.QueryString["strLeft"].ToString().Trim()=="")
				{
					//设置不仅此刷新，还要刷新到上框架
					JSUtil.ExecuteBlock(this,"personnel_main.action=\"personnel_main.aspx\"");
					SetNone();
				}
				else
				{
					//设置不仅此刷新，还要刷新到上框架
					JSUtil.ExecuteBlock(this,"personnel_main.action=\"personnel_main.aspx\"");
					// For example, "Y;S01" splits into two parts. SetValue reads parts 0 and 1, so
					// a value without ';' yields one part and indexing part 1 throws.
					string sTemp=Request.QueryString["strLeft"];
					string[] strTemp=sTemp.Split(';');
					ShowAll(strTemp);
				}
			}
			// Runs after the strLeft handling, so an Event in the same request can overwrite the
			// fields just shown.
			EventDealWith();

            if(Session["PersonnalID"]!=null)
            {
                txtSalesID.Text=Session["PersonnalID"].ToString().Trim();
                // The TextChanged handler is called directly, with null arguments it never reads,
                // to validate the ID and fill the name. Removing the key keeps it from being
                // applied again.
                txtSalesID_TextChanged(null,null);
                Session.Remove("PersonnalID");
            }

		}

		private void EventDealWith()
		{
            if(Request.QueryString["Event"]!=null)
            {
                switch(Request.QueryString["Event"].ToString())
                {
                    case "Add":
                        JSUtil.ExecuteBlock(this,"personnel_main.action=\"personnel_main.aspx\"");
                        SetNone();
                        EnabledAll();
                        Session["Event"]=null;
                        break;

                    case "ShowAll":
                        JSUtil.ExecuteBlock(this,"personnel_main.action=\"personnel_main.aspx\"");
                        // Uses the values posted back in the boxes, not the query string, and
                        // relocks them.
                        string[] strTemp=new string[2];
                        strTemp[0]=txtYear.Text.ToString().Trim();
                        strTemp[1]=txtSalesID.Text.ToString().Trim();

                        ShowAll(strTemp);
                        break;

                    case "AddSave":
                        JSUtil.ExecuteBlock(this,"personnel_main.action=\"personnel_main.aspx\"");
                        if(InspectSaveData())
                        {
                            // Int32.Parse throws on text that is not a whole number, so this step
                            // relies on InspectSaveData having accepted the year first.
                            if(!InspectRepeatRecord(Int32.Parse(txtYear.Text.ToString().Trim()),txtSalesID.Text.ToString().Trim()))
                            {
                                string[] sTemp=new string[2];
                                sTemp[0]=txtYear.Text.ToString().Trim();
                                sTemp[1]=txtSalesID.Text.ToString().Trim();
                                // Session.Add replaces any earlier txtValue. The string[2] of year
                                // and ID stays in Session for the below frame, whose form is
                                // posted next with Event=AddSave.
                                Session.Add("txtValue",sTemp);

                                //如果激发下框架的转向属性
                                JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].personnel_below.action=\"personnel_below.aspx?Event=AddSave\";");
                                //submit
                                JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].personnel_below");
                            }
                            else
                            {
                                JSUtil.Alert(this,"资料重复，请重新输入！");
                            }
                        }
                        break;
                }//end switch
            }//end if	//处理工具条传来的消息
		}

		//启动所有
		private void EnabledAll()
		{
			txtSalesID.ReadOnly=false;
			txtSalesID.BackColor=System.Drawing.Color.White;
			txtSalesName.BackColor=System.Drawing.Color.Silver;
			txtSalesName.ReadOnly=true;
			txtYear.ReadOnly=false;
			txtYear.BackColor=System.Drawing.Color.White;

			// Takes the first four characters of today's short date string, which is the year only
			// under a culture whose short date begins with a four-digit year.
			txtYear.Text=System.DateTime.Today.ToShortDateString().Substring(0,4);
		}

		//禁用所有字段
		private void DisableAll()
		{
			txtSalesID.ReadOnly=true;
			txtSalesID.BackColor=System.Drawing.Color.Silver;
			txtSalesName.BackColor=System.Drawing.Color.Silver;
			txtSalesName.ReadOnly=true;
			txtYear.ReadOnly=true;
			txtYear.BackColor=System.Drawing.Color.Silver;
		}
		//设置所有字段的默认值
		private void SetNone()
		{
			txtSalesID.Text="";
			txtSalesName.Text="";
			txtYear.Text="";
		}
		//显示全部
		private void ShowAll(String[] strTemp)
		{
			// Locks the fields before filling them, so a record chosen in the left frame is shown
			// read-only.
			DisableAll();
			SetValue(strTemp);
		}
		//设置值
		private void SetValue(string[] strTemp)
		{
			txtYear.Text=strTemp[0];
			txtSalesID.Text=strTemp[1];
			//销售员姓名
			txtSalesName.Text=GNUtil.GetSalesNameBySalesID(strTemp[1].Trim());
		}
		//检验要添加的数据是否符合要求
		private bool InspectSaveData()
		{
			// The ID is checked before the year. The first failure shows an alert, selects that
			// box in the browser and returns false.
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
		//检验添加的资料是否已经存在
		private bool InspectRepeatRecord(int iYear,string strSalesID)
		{
			bool flag=false;
			
			// The year is inserted as an integer, and the salesman ID goes inside quotes with each
			// ' doubled, so A'1 becomes 'A''1'.
			string strSql=string.Format("select  *  from   销售订单_人员分析  where 年={0} and  销售员='{1}'"
				,iYear,strSalesID.Replace("'","''"));
			DBZenberia DB=new DBZenberia();
			// A result below one row means no record exists for the pair, so false is returned;
			// any match returns true.
			if(DB.ExecuteSelectCommand(strSql,"销售订单_人员分析")<1)
			{
				return flag;
			}
			return true;
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs first so that personnel_main_Init is attached before
		/// base.OnInit raises Init.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtYear.TextChanged+=new EventHandler(txtYear_TextChanged);
			this.txtSalesID.TextChanged+=new EventHandler(txtSalesID_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.personnel_main_Init);
		}
		#endregion

		//检验输入的年份
		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			// An empty year is skipped. A bad one shows an alert and reselects the box, but the
			// text stays.
			if((this.txtYear.Text!="")&&(!IVUtil.InspectYear(this.txtYear.Text.ToString().Trim())))
			{
				JSUtil.Alert(this,"您输入的年份有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
			}
		}
		//检验销售员编号 并显示该编号对应的销售员姓名
		private void txtSalesID_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtSalesID.Text!="")
			{
				if(!IVUtil.InspectSalesID(this.txtSalesID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的业务员编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtSalesID.focus();\n window.document.all.txtSalesID.select(); ");
				}
				else
				{
					this.txtSalesName.Text=GNUtil.GetSalesNameBySalesID(this.txtSalesID.Text.ToString().Trim());					
					// After a valid ID, the name is looked up and focus moves to the element named
					// Row0Column1 in the below frame's document.
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].personnel_below.document.all['Row'+'0'+'Column'+'1'].focus();");
				}
			}
			else
			{
				this.txtSalesName.Text="";
			}
		}

		private void personnel_main_Init(object sender, System.EventArgs e)
		{
			// Double-clicking the ID box calls the client function dblClickSalesID, and the title
			// shows 双击选择 as a tooltip.
			txtSalesID.Attributes.Add("Ondblclick","dblClickSalesID()");
			txtSalesID.Attributes.Add("title","双击选择");
		}
	}
	//end class
}//end namespace
