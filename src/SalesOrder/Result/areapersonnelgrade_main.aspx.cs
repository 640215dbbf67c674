/*
 * Shows and edits one year, area and salesperson assignment in the main frame. It is fed by the
 * left frame through the strLeft query value and by client actions through the Event query value.
 * Page_Load checks the login, fills or clears the fields from strLeft, dispatches Event, and
 * finally applies area and salesperson numbers found in Session, looking up their names. An
 * AddSave event validates the three keys, checks the table for an existing row with the same key,
 * then hands the keys to the below frame through Session txtValue before pointing that frame at
 * its save event. DisableAll and EnabledAll switch the key boxes between read-only display and
 * editable entry.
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
	/// areapersonnelgrade_main 的摘要说明。
	/// </summary>
	public class areapersonnelgrade_main : System.Web.UI.Page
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

		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//窗体加载时
		private void Page_Load(object sender, System.EventArgs e)
		{
			//非法侵入检查
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

            // On the first request every box is read-only and empty until strLeft or an event
            // fills it.
            if (!IsPostBack)
			{
				DisableAll();
                SetNone();
			}

			//每刷新一次该页面都检查传入的参数是为空字符串，还是dataGrid中的内容
			if (Request.QueryString["strLeft"] != null) 
			{
				// An empty strLeft, which the left frame sends after a delete, clears the boxes.
				// In both branches the form action is reset first, so a later post does not resend
				// strLeft.
				if (Request.QueryString["strLeft"].ToString().Trim() == "")
				{
					//当strLeft为空时，左侧的DataGrid框中没有选中任何记录，清空文本框中的内容
                    JSUtil.ExecuteBlock(this,"areapersonnelgrade_main.action=\"areapersonnelgrade_main.aspx\"");
					SetNone();
				}
				else
				{
					//当strLeft中含有传来的dataGrid中的值时，需要refresh该页面
					JSUtil.ExecuteBlock(this,"areapersonnelgrade_main.action=\"areapersonnelgrade_main.aspx\"");
					/*调用需要传递的变量并将其转换为数组，
					 *使用循环语句将这个数组中的元素分别赋给对应的文本框*/

					string strTemp = Request.QueryString["strLeft"];
					string[] strReturn = new string[3];

					char cSplit = Convert.ToChar(3);   //不用于实际分割的字符
					// For strLeft Y;A;S the split yields Y, A and S, in the order SetValue reads
					// them as year, area number and salesperson number; SetValue needs at least
					// three parts.
					strReturn = strTemp.Split(new char[] {';',cSplit});

					ShowAll(strReturn);
				}
			}

			//处理客户端传来的Event
			EventDealWith();

            // Area and salesperson numbers stored in Session are used once: each is copied into
            // its box, its name is looked up through the matching TextChanged handler, and then it
            // is removed so the next request does not apply it again. This runs after
            // EventDealWith, so it overrides the empty boxes left by an Add event.
            if (Session["AreaID"] != null)
			{
				txtAreaID.Text = Session["AreaID"].ToString().Trim();
				txtAreaID_TextChanged(null,null);
				Session.Remove("AreaID");
			}
			if (Session["PersonnalID"] != null)
			{
				txtSalesID.Text = Session["PersonnalID"].ToString().Trim();
				txtSalesID_TextChanged(null,null);
				Session.Remove("PersonnalID");
			}
		}
		//处理绑定在Toolbar按钮上的客户端事件传来的参数信息
		//依据传入的事件参数不同，分别处理不同的js传来的ServerEvent
		private void EventDealWith()
		{
			// A missing or unknown Event value does nothing. Every handled case first resets the
			// form action to the bare URL, so the next post does not repeat the event.
			if (Request.QueryString["Event"] != null)
			{
				switch (Request.QueryString["Event"].ToString())
				{
					case "AddSave":
						//刷新本页面
                     	JSUtil.ExecuteBlock(this,"areapersonnelgrade_main.action=\"areapersonnelgrade_main.aspx\"");
						if (InspectSaveData())
						{
							// The duplicate check runs only after InspectSaveData has accepted the
							// year, so int.Parse receives text that IVUtil.InspectYear accepted.
							if (!InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()),txtAreaID.Text.ToString().Trim(),txtSalesID.Text.ToString().Trim()))
							{
								//设置传给样品增加页面的传送变量
								string[] strTemp = new string[3];

								strTemp[0] = txtYear.Text.ToString().Trim();
								strTemp[1] = txtAreaID.Text.ToString().Trim();
								strTemp[2] = txtSalesID.Text.ToString().Trim();

								// The keys go to the below frame in Session txtValue as a
								// three-element array of year, area number and salesperson number,
								// before that frame's form is pointed at Event=AddSave.
								Session.Add("txtValue",strTemp);  //增加一个session变量

								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].areapersonnelgrade_below.action=\"areapersonnelgrade_below.aspx?Event=AddSave\";");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].areapersonnelgrade_below");

							}
							else
							{
								JSUtil.Alert(this,"资料重复，请重新输入！");
								// Returning here skips only the break; Page_Load still applies any
								// Session area or salesperson numbers afterwards.
								return;    //不再往后面进行
							}
						}
						break;

					case "Add":
                        //刷新本页面
                     	JSUtil.ExecuteBlock(this,"areapersonnelgrade_main.action=\"areapersonnelgrade_main.aspx\"");
						//进入本页面时将页面清空
						SetNone();
						// SetNone must run before EnabledAll, because EnabledAll writes the
						// default year that SetNone would otherwise clear.
						EnabledAll();

						//删除session里面保存的记录，防止插入样品摘要表的记录重复。（特别是做连续更新时）
						Session["Event"] = null;
						break;

					case "ShowAll":
						//刷新本页面
						JSUtil.ExecuteBlock(this,"areapersonnelgrade_main.action=\"areapersonnelgrade_main.aspx\"");
						//遍历"区域编号 年度 区域名称"，并赋值
						string[] strTemp1 = new string[3];
						// The keys currently in the boxes are redisplayed, their names are looked
						// up again, and the boxes are locked.
						strTemp1[0] = txtYear.Text.ToString().Trim();
						strTemp1[1] = txtAreaID.Text.ToString().Trim();
						strTemp1[2] = txtSalesID.Text.ToString().Trim();

						ShowAll(strTemp1);
						break;
				}
			}
		}
		//增加，空格text时，清空text框并置为可读写状态
		private void EnabledAll()
		{
			// The key boxes become editable with a white background. The name boxes stay read-only
			// and silver because they are filled by lookup.
			txtSalesID.ReadOnly = false;
			txtSalesID.BackColor = System.Drawing.Color.White;

			txtSalesName.BackColor = System.Drawing.Color.Silver;
			txtSalesName.ReadOnly = true;

			txtYear.ReadOnly = false;
			txtYear.BackColor = System.Drawing.Color.White;
            // This takes the first four characters of today's short date string, which are the
            // year only when the current culture's short date pattern starts with a four-digit
            // year.
            txtYear.Text = DateTime.Today.ToShortDateString().Substring(0,4);

		    txtAreaID.BackColor = Color.White;
			txtAreaID.ReadOnly = false;

			txtAreaName.BackColor = System.Drawing.Color.Silver;
			txtAreaName.ReadOnly = true;
		}
		//编辑，删除时，使文本框不可填写并置为disBackcolor的颜色
		private void DisableAll()
		{
			txtSalesID.ReadOnly = true;
			txtSalesID.BackColor = System.Drawing.Color.Silver;

			txtSalesName.BackColor = System.Drawing.Color.Silver;
			txtSalesName.ReadOnly = true;

			txtYear.ReadOnly = true;
			txtYear.BackColor = System.Drawing.Color.Silver;

			txtAreaID.BackColor = System.Drawing.Color.Silver;
			txtAreaID.ReadOnly = true;

			txtAreaName.BackColor = System.Drawing.Color.Silver;
			txtAreaName.ReadOnly = true;
		}
		//将页面文本框清空
		private void SetNone()
		{             
			txtSalesID.Text = "";
			txtSalesName.Text = "";

			txtAreaID.Text = "";
			txtAreaName.Text = "";

			txtYear.Text = "";
		}

		//显示需要显示的字段
		private void ShowAll(string[] strTemp)
		{             
			// The boxes are locked before they are filled, so a displayed record cannot be edited
			// in place.
			DisableAll();                    
			SetValue(strTemp);
		}

		//ShowAll所需的附加函数
		private void SetValue(string[] strTemp)
		{
			//循环赋值
			txtYear.Text = strTemp[0];

			txtAreaID.Text = strTemp[1];
			// Names are looked up from the trimmed numbers, while the number boxes keep the raw
			// parts as split.
			txtAreaName.Text = GNUtil.GetAreaNameByAreaID(strTemp[1].Trim());

			txtSalesID.Text = strTemp[2];
			txtSalesName.Text = GNUtil.GetSalesNameBySalesID(strTemp[2].Trim());

		}

		//增加时联合主键不能为空的检查及插入数据库的检查
		private bool InspectSaveData()
		{
			//检查地区编号输入的合理性
			if (!IVUtil.InspectAreaID(txtAreaID.Text.ToString().Trim()))
			{
				// Checks run in the order area, salesperson, year and stop at the first failure,
				// which alerts and then focuses and selects the failing box.
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtAreaID.focus();\n window.document.all.txtAreaID.select(); ");
				return false;
			}
                   

			//检查业务员编号输入的合理性
			if (!IVUtil.InspectSalesID(txtSalesID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtSalesID.focus();\n window.document.all.txtSalesID.select();");
				return false;
			}
             
			//检查年份号输入的合理性
			if (!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
			{
				JSUtil.Alert(this," 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
				return false;
			}
       
			return true;
		}
            
		//增加操作时，检测数据重复的方法：联合主键：年份号|地区编号|业务员编号
		private bool InspectRepeatRecord(int iYear,string strAreaID,string strSalesID)
		{
			// A result of 1 or more from the select on the full key counts as a duplicate. Single
			// quotes in the text keys are doubled before they are placed in the query text.
			bool bFlag=false;       //检测联合主键重复与否的标志

			//执行检查命令,并判断查询结果
			string sqlString = string.Format("select  *  from   销售订单_地区人员  where 年={0} and 地区编号='{1}' and  销售员='{2}'",iYear,strAreaID.Replace("'","''"),strSalesID.Replace("'","''"));
			DBZenberia theDBZenberia = new DBZenberia();
			if  (theDBZenberia.ExecuteSelectCommand(sqlString,"销售订单_地区人员") < 1)
			{
				//没有查询到重复记录
				return bFlag;

			}
			else
			{
				//查询到重复的记录	
				return true;
			}
		}

		//当鼠标离开txtAreaID文本框时，选中地区编号，自动生成相应的地区名称
		private void txtAreaID_TextChanged(object sender, System.EventArgs e)
		{
			// An empty box just clears the name. An invalid number alerts and reselects the box
			// without touching the name. A valid number fills the name and moves focus to the
			// salesperson box.
			if (txtAreaID.Text != "")
			{
				if (!IVUtil.InspectAreaID(txtAreaID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的地区编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtAreaID.focus();\n window.document.all.txtAreaID.select();");

				}
				else
				{
					txtAreaName.Text = GNUtil.GetAreaNameByAreaID(txtAreaID.Text.ToString().Trim());
					JSUtil.ExecuteStartup(this,"window.document.all.txtSalesID.focus();");
				}
			}
			else
			{
				txtAreaName.Text = "";
			}
		}
		//当鼠标离开txtSalesID文本框时，选中业务员编号，自动生成相应的业务员名称
		private void txtSalesID_TextChanged(object sender, System.EventArgs e)
		{
			if (txtSalesID.Text != "")
			{
				if (!IVUtil.InspectSalesID(txtSalesID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的产品编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtSalesID.focus();\n window.document.all.txtSalesID.select(); ");

				}
				else
				{
					// A valid salesperson number fills the name and moves focus to the first row's
					// second-column box in the below frame.
					txtSalesName.Text = GNUtil.GetSalesNameBySalesID(txtSalesID.Text.ToString().Trim());
					//获得焦点
					JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_below\"].areapersonnelgrade_below.document.all['Row'+'0'+'Column'+'1'].focus();"));  //最后一个数组中的条文本框++
				}

			}
			else
			{
				txtSalesName.Text = "";
			}
		}
		//当鼠标离开txtYear文本框时，选中年份，检查年度段的范围
		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			// An empty year is not checked here; InspectSaveData checks the year again on save.
			if (txtYear.Text != "")
			{
				if (!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"您输入的年份有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");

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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.areapersonnelgrade_main_Init);

		}
		#endregion

		private void areapersonnelgrade_main_Init(object sender, System.EventArgs e)
		{
			//为地区编号和客户编号添加双击时弹出窗体的属性
			this.txtAreaID.Attributes.Add("Ondblclick","dblClickAreaID()");
			this.txtAreaID.Attributes.Add("title","双击选择");

			this.txtSalesID.Attributes.Add("Ondblclick","dblClickSalesID()");
			this.txtSalesID.Attributes.Add("title","双击选择");
		}

	}
}
