/*
 * Runs the CG_lockofforder stored procedure over an order date range, an order number range and
 * one of two radio choices, then reports its return code. Client handlers are attached to the
 * toolbar and text boxes at Init. A postback first copies picker results from
 * Session["thingNumber"] and Session["mySelectedData"] into the boxes named by query string ids
 * and rechecks a date box that lost focus. Only after that does the OK toolbar button validate the
 * inputs and call DealData.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// lockofforder_frame 的摘要描述。
	/// </summary>
	public class lockofforder_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.RadioButton RadioButton1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtDate2;
		protected System.Web.UI.WebControls.TextBox txtDate1;
		protected System.Web.UI.WebControls.TextBox txtOrderNum2;
		protected System.Web.UI.WebControls.TextBox txtOrderNum1;
		protected System.Web.UI.WebControls.RadioButton RadioButton2;

		/// <summary>
		/// Opened and closed only inside DealData.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void myStatement()
		{
			//Toolbar
			Toolbar1.Attributes.Add("OnMouseMove","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseEnter","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseDown","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseOut","myMouse2()");

			//txtOrderNum
			txtOrderNum1.Attributes.Add("OnDblClick","SelectOrderNum()");
			// Double-clicking an order number or date box calls a client picker function. The
			// picked value comes back through Session and is written into the box by myEvent on
			// the next postback.
			txtOrderNum2.Attributes.Add("OnDblClick","SelectOrderNum()");

			//txtDate
			txtDate1.Attributes.Add("OnDblClick","SelectDate()");
			txtDate2.Attributes.Add("OnDblClick","SelectDate()");



			//txtDate
			txtDate1.Attributes.Add("OnBlur","HaveDate()");
			txtDate2.Attributes.Add("OnBlur","HaveDate()");


			//txtOrderNum
			txtOrderNum1.Attributes.Add("onfocus","myfocus()");
			txtOrderNum2.Attributes.Add("onfocus","myfocus()");

			//txtDate
			txtDate1.Attributes.Add("onfocus","myfocus()");
			txtDate2.Attributes.Add("onfocus","myfocus()");


		}

		private void myEvent()
		{
			string strtemp;
			//thingNumber
			if (Session["thingNumber"]!=null)
			{
				((TextBox)FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["thingNumber"].ToString().Trim();
				Session["thingNumber"]=null;
			}
			//SelectDate
			if (Session["mySelectedData"]!=null)
			{
				// Only txtDate1 or txtDate2 can receive the date; any other id is ignored. The
				// Session value is cleared either way so it is not applied twice.
				if (Request.QueryString["dateclickedid"]!=null)
				{
				
					switch(Request.QueryString["dateclickedid"].ToString())
					{
						case "txtDate1":
							txtDate1.Text=Session["mySelectedData"].ToString();
							break;
						case "txtDate2":
							txtDate2.Text=Session["mySelectedData"].ToString();
							break;
						default:
							break;
					}
				}
				Session["mySelectedData"]=null;
			}
			//Haveday
			if(Request.QueryString["dateonblur"]!=null && Request.QueryString["dateonblurid"]!=null)
			{
				// HaveDate has already queued an alert for an unparsable value. This adds a script
				// that focuses and selects the named box for retyping, and the is TextBox test
				// skips ids that are not a text box here.
				if(HaveDate(Request.QueryString["dateonblur"].ToString().Trim()).Equals(false)
					&& FindControl(Request.QueryString["dateonblurid"].ToString()) is TextBox)
				{
					strtemp="<script language=javascript>";

					strtemp+="document.all."+
						Request.QueryString["dateonblurid"].ToString()
						+".focus();document.all."+
						Request.QueryString["dateonblurid"].ToString()+
						".select();";
					strtemp+="</script>";
					RegisterStartupScript("onblurdate" + System.DateTime.Now.ToString(),strtemp);
				}
			}
		}

		/// <summary>
		/// Returns false and queues an alert when the text does not parse as a date, for example
		/// "abc". The parsed value itself is discarded.
		/// </summary>
		private bool HaveDate(string strs1) 
		{
			bool blnRtn=true;
			
			System.DateTime dt = System.DateTime.Parse("1900-01-01");
			try
			{
				dt = System.DateTime.Parse(strs1);
			}
			catch
			{
				blnRtn=false;
				JSUtil.Alert(this,"输入的日期有误！");
			}

			return blnRtn;
		}

		private void DealData()
		{
			SqlCommand objCommand = new SqlCommand("CG_lockofforder",sqlConnection1);
			objCommand.CommandType = CommandType.StoredProcedure;
			objCommand.CommandTimeout=3600;

			objCommand.Parameters.Add("@startdate",SqlDbType.DateTime);
			// An empty start date, or one at or before the floor date, is sent as the floor
			// itself; otherwise the typed text is passed on. Parse throws on bad text, which is
			// why the OK handler calls HaveDate before DealData.
			if(txtDate1.Text.ToString().Equals(""))
			{
				objCommand.Parameters["@startdate"].Value="1800-1-1";
			}
			else
			{
				DateTime datetmp=System.DateTime.Parse(txtDate1.Text.ToString());
				if(datetmp.CompareTo(System.DateTime.Parse("1800-1-1"))<=0)
				{
					objCommand.Parameters["@startdate"].Value="1800-1-1";
				}
				else
				{
					objCommand.Parameters["@startdate"].Value=txtDate1.Text.ToString();
				}
			}

			objCommand.Parameters.Add("@enddate",SqlDbType.DateTime);
			// Same rule for the end date. Through the OK button it is never empty, because that
			// handler requires txtDate2.
			if(txtDate2.Text.ToString().Equals(""))
			{
				objCommand.Parameters["@enddate"].Value="1800-1-1";
			}
			else
			{
				DateTime datetmp=System.DateTime.Parse(txtDate2.Text.ToString());
				if(datetmp.CompareTo(System.DateTime.Parse("1800-1-1"))<=0)
				{
					objCommand.Parameters["@enddate"].Value="1800-1-1";
				}
				else
				{
					objCommand.Parameters["@enddate"].Value=txtDate2.Text.ToString();
				}
			}
		
			objCommand.Parameters.Add("@startordernum",SqlDbType.NVarChar,9);
			// Empty order numbers are sent as "0".
			if(txtOrderNum1.Text.ToString().Equals(""))
			{
				objCommand.Parameters["@startordernum"].Value="0";
			}
			else
			{
				objCommand.Parameters["@startordernum"].Value=txtOrderNum1.Text.ToString();
			}

			objCommand.Parameters.Add("@endordernum",SqlDbType.NVarChar,9);
			if(txtOrderNum2.Text.ToString().Equals(""))
			{
				objCommand.Parameters["@endordernum"].Value="0";
			}
			else
			{
				objCommand.Parameters["@endordernum"].Value=txtOrderNum2.Text.ToString();
			}
			
		
			//判断是要锁订单还是要解锁订单
			objCommand.Parameters.Add("@type",SqlDbType.Char,1);
			// RadioButton1 sends "5" and any other state sends "4". Page_Load checks RadioButton1
			// on first load, so "5" is the default.
			if (RadioButton1.Checked.Equals(true))
			{
				objCommand.Parameters["@type"].Value="5";
			}
			else
			{
				objCommand.Parameters["@type"].Value="4";
			}

			// Receives the stored procedure's RETURN value, which is read after execution for the
			// message below.
			objCommand.Parameters.Add("ReturnValue",SqlDbType.Int);
			objCommand.Parameters["ReturnValue"].Direction=ParameterDirection.ReturnValue;
	
			objCommand.Connection.Open();
			try
			{
				// An exception is shown as an alert and not rethrown; the connection is then closed
				// and the return value is not read.
				objCommand.ExecuteNonQuery();
			}
			catch(Exception err) 
			{
				JSUtil.Alert(this,err.ToString());
				objCommand.Connection.Close();
				return;
			}
	
			// Only codes 99998 (nothing to process), 99999 (update error) and 0 (success) produce
			// a message; any other code passes silently.
			switch(Convert.ToString(objCommand.Parameters["ReturnValue"].Value))
			{
				case "99998":
					JSUtil.Alert(this,"无处理数据！");
					break;
				case "99999":
					JSUtil.Alert(this,"更新数据库出错！");
					break;
				case "0":
					JSUtil.Alert(this,"处理成功！");
					break;
				default:
					break;
			}
	
			// Closed here once the return value has been reported.
			objCommand.Connection.Close();

		}

		private void Page_Load(object sender, System.EventArgs e)
		{
           // 在此处放置初始化页的用户代码
           if(!IsPostBack)
           {
                // First load only sets the default radio choice. Picker results and blur checks
                // are handled on postbacks, before the toolbar handler runs.
                RadioButton1.Checked=true;
                return ;
           }


			myEvent();
		}

	#region Web Form 设计器生成的代码
	override protected void OnInit(EventArgs e)
	{
		//
		// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
		//
		InitializeComponent();
		base.OnInit(e);
	}
		
	private void InitializeComponent()
	{    
		this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
		this.Load += new System.EventHandler(this.Page_Load);
		this.Init += new System.EventHandler(this.lockofforder_frame_Init);

	}


	#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseParent(this); 
				return;
			}
			string MyScript;
			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				
				// Only the upper order number and the end date are required; the lower bounds may
				// stay empty and get defaults in DealData.
				if (txtOrderNum2.Text.ToString().Trim().Equals(""))
				{
					MyScript = "<script language=javascript>";
					MyScript += "alert('此栏位必须填入！');document.all.txtOrderNum2.focus();";
					MyScript += "</script>";
					RegisterStartupScript("txtOrderNum2" + System.DateTime.Now.ToString(),MyScript);
					return;
				}

				if (txtDate2.Text.ToString().Trim().Equals(""))
				{
					MyScript = "<script language=javascript>";
					MyScript += "alert('此栏位必须填入！');document.all.txtDate2.focus();";
					MyScript += "</script>";
					RegisterStartupScript("txtDate2" + System.DateTime.Now.ToString(),MyScript);
					return;
				}


				// A start date is checked only when it is filled. If it fails, short-circuit
				// evaluation skips the end date check, so only one alert appears.
				if((!txtDate1.Text.ToString().Equals("") && !HaveDate(txtDate1.Text.ToString())) || !HaveDate(txtDate2.Text.ToString()))
				{
					return;
				}

				DealData();
				return;

			}

			//帮助
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help uses the same lookup order as the other toolbar pages: static page, then
				// database entry, then a message from hxdb.Info.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\Purchase\Order\lockofforder.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/help/Purchase/Order/lockofforder.htm",250);	
					return;
				}
			
				if(DBUtil.IsHelpExists("Purchase/Order/lockofforder.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=Purchase/Order/lockofforder.aspx",250);	
					return;
				}

				ZenberiaDataBase hxdb=new ZenberiaDataBase();
				string strInfo=hxdb.Info(1400);
				JSUtil.Alert(this,strInfo);
			}

		}

		private void lockofforder_frame_Init(object sender, System.EventArgs e)
		{
			myStatement();
		}


	}
}
