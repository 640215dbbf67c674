/*
 * Main frame of the order-lock screen, where the user enters a range of production order numbers
 * and start dates. Typing in a field posts back with "bl" to validate it. Double-clicking posts
 * back with "db", which opens a picker dialog and notes in ViewState which field asked; the picked
 * value comes back through Session on a later postback and is written into that field. Every range
 * check clears the field that caused the conflict and shows an alert. When the toolbar frame
 * stores "Yes" in Session["Event"] and submits this form, Page_Load runs Yes once and removes the
 * event.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Order
{
	/// <summary>
	/// lockorder_main 的摘要说明。
	/// </summary>
	public class lockorder_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtProduction1;
		protected System.Web.UI.WebControls.TextBox txtProduction2;
		protected System.Web.UI.WebControls.TextBox txtDate1;
		protected System.Web.UI.WebControls.TextBox txtDate2;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// One connection per page instance. Each method that queries opens it and closes it again
		/// before returning.
		/// </summary>
		protected SqlConnection  sqlConnection1= new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// 确定处理 (Lock)：范围内（生产订单号、开工日期）的未审订单行封锁为状态 '0'，下达、
		/// 打印和追溯都不再取它；范围内的行已全部封锁时则解除封锁，状态回到订单建立时的值
		/// （生产订单录入 '1'，由计划转来的 C '5'、M '6'）。
		/// </summary>
		private void Yes(DateTime beginDate,DateTime endDate,String  beginproduction,String endproduction)
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.Parameters.Add(new SqlParameter("@no1",beginproduction));
			cmd.Parameters.Add(new SqlParameter("@no2",endproduction));
			cmd.Parameters.Add(new SqlParameter("@date1",beginDate));
			cmd.Parameters.Add(new SqlParameter("@date2",endDate));
			// The same inclusive range filter is used for both counts and for the update, so the
			// counts describe exactly the rows the update touches.
			string strRange=" where (类型='M' OR 类型='C') and 生产订单号>=@no1 and 生产订单号<=@no2 and 开工日期>=@date1 and 开工日期<=@date2";
			sqlConnection1.Open();
			cmd.CommandText="select count(*) from 生产控制_未审订单"+strRange;
			int iAll=Convert.ToInt32(cmd.ExecuteScalar());
			cmd.CommandText="select count(*) from 生产控制_未审订单"+strRange+" and 状态<>'0'";
			int iOpen=Convert.ToInt32(cmd.ExecuteScalar());
			// If any row in range is not locked, only those rows are locked; only when every row
			// is already '0' is the whole range unlocked. For example, with 5 rows of which 2 are
			// '0', iOpen is 3 and 3 rows are locked; running again gives iOpen 0, and all 5 rows
			// get their states back.
			if(iOpen>0)
				cmd.CommandText="update 生产控制_未审订单 set 状态='0'"+strRange+" and 状态<>'0'";
			else
				cmd.CommandText="update 生产控制_未审订单 set 状态=case when isnull(审核单号,'')='' then '1' when 类型='C' then '5' else '6' end"+strRange;
			// When the range is empty, the update is skipped and the alert below reports that
			// there was no data.
			if(iAll>0)
				cmd.ExecuteNonQuery();
			sqlConnection1.Close();
			if(iAll==0)
				JSUtil.Alert(this,"无相关数据处理！");
			else if(iOpen>0)
				JSUtil.Alert(this,"已封锁 "+iOpen.ToString()+" 行生产订单！");
			else
				JSUtil.Alert(this,"已解除封锁 "+iAll.ToString()+" 行生产订单！");
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in user id, the request is redirected and ended before any branch
			// below runs.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End() ;
			}
			// Only the first matching branch runs on each request. The action is reset so the
			// form's next submit does not repeat the double-click handling.
			if(Request.QueryString["db"] =="true")
			{
				JSUtil.ExecuteBlock(this,"window.document.lockorder_main.action=\"lockorder_main.aspx?bl=false\";");
				JSUtil.ExecuteBlock(this,"window.document.lockorder_main.action=\"lockorder_main.aspx?db=false\";");
				OnDBClick(Request.QueryString["txtdb"]);
			}
			else if(Request.QueryString["bl"] =="true")
			{
				JSUtil.ExecuteBlock(this,"window.document.lockorder_main.action=\"lockorder_main.aspx?bl=false\";");
				OnBlur(Request.QueryString["txtbl"]);
			}
			else if(Session["mySelectedData"]!=null)//在选择来自日历框控件后
			{
				// ViewState["Date"] was set by OnDBClick to 1 or 2 and selects which date box
				// receives the picked value.
				if((int)ViewState["Date"]==1||(int)ViewState["Date"]==2)
				{
					if((int)ViewState["Date"]==1)
					{
						txtDate1.Text=Session["mySelectedData"].ToString();
					}
					if((int)ViewState["Date"]==2)
					{
						txtDate2.Text=Session["mySelectedData"].ToString();
					}
					if(txtDate1.Text.Trim()!=""&&txtDate2.Text.Trim()!="")
					{
						DBDate();
					}
				}
				// Removing the value means a later postback does not write it into the field
				// again.
				Session.Remove("mySelectedData");
			}
			else if(Session["ProductionID"]!=null)
			{
				// Same pattern as the date picker, with ViewState["Production"] naming the
				// order-number box.
				if((int)ViewState["Production"]==1||(int)ViewState["Production"]==2)
				{
					if((int)ViewState["Production"]==1)
					{
						txtProduction1.Text=Session["ProductionID"].ToString();
					}
					if((int)ViewState["Production"]==2)
					{
						txtProduction2.Text=Session["ProductionID"].ToString();
					}
					if(txtProduction1.Text.Trim()!=""&&txtProduction2.Text.Trim()!="")
					{
						DBProductionID(txtProduction1.Text.Trim(),txtProduction2.Text.Trim());
					}
				}
				Session.Remove("ProductionID");
			}
			else if (Session["Event"] !=null)
			{
				// Only "Yes" is handled; any other event value stays in the session.
				switch(Session["Event"].ToString().Trim())
				{
					case "Yes":
						// Both dates and the end number are required. An empty start number is
						// passed as an empty string, which sorts below any order number, so the
						// lower bound is then open.
						if(txtDate1.Text.Trim()!=""&&txtDate2.Text.Trim()!=""&&txtProduction2.Text.Trim()!="")
						{
							Yes(DateTime.Parse(txtDate1.Text.Trim()),
								DateTime.Parse(txtDate2.Text.Trim()),txtProduction1.Text.Trim(),txtProduction2.Text.Trim());
						}
						else if(txtDate1.Text.Trim()==""&&txtDate2.Text.Trim()!=""&&txtProduction2.Text.Trim()!="")//起始没有填相当于Min
						{
							// An empty start date is replaced with 1900-01-01, leaving the lower
							// date bound effectively open.
							Yes(DateTime.Parse("1900-01-01"),DateTime.Parse(txtDate2.Text.Trim()),txtProduction1.Text.Trim(),txtProduction2.Text.Trim());
						}
						else 
						{
							JSUtil.Alert(this,"请您正确输入处理条件！");
						}
						// The event is removed whether the lock ran or the input was rejected, so
						// it acts only once.
						Session.Remove("Event");//(封锁)
						break;
				}
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    

			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// 双击事件
		/// </summary>
		private void OnDBClick(string DBClick)
		{
			//开始日期
			if(DBClick=="txtDate1"||DBClick=="txtDate2")
			{
				// The field number stored in ViewState tells the postback carrying the picked date
				// which box to fill.
				JSUtil.OpenDialog(this,"SelectStockData_dialog.aspx",300,220,"lockorder_main");
				if(DBClick=="txtDate1")
				{
					ViewState.Add("Date",1);
				}
				if(DBClick=="txtDate2")
				{
					ViewState.Add("Date",2);
				}
			}
			else if(DBClick=="txtProduction1" || DBClick=="txtProduction2")
			{
				// Records which order-number box asked, for the branch in Page_Load that reads
				// Session["ProductionID"].
				JSUtil.OpenDialog(this,"Select_ProductionID_Dialog.aspx",200,500,"lockorder_main");
				if(DBClick=="txtProduction1")
				{
					ViewState.Add("Production",1);
				}
				if(DBClick=="txtProduction2")
				{
					ViewState.Add("Production",2);
				}
			}
		}
		private void OnBlur(string Blur)
		{
			// A field that is left empty is not checked. Dates are checked for format, and order
			// numbers against the database.
			if((txtDate1.Text!="" && Blur=="txtDate1")||(txtDate2.Text!="" && Blur=="txtDate2"))
			{
				if(Blur=="txtDate1")
				{
					Judge_month_day_year(txtDate1.Text.Trim());
				}
				else
				{
					Judge_month_day_year(txtDate2.Text.Trim());
				}
			}
			else if((txtProduction1.Text!=""&&Blur=="txtProduction1")||(txtProduction2.Text!=""&&Blur=="txtProduction2"))
			{
				if(Blur=="txtProduction1")
				{
					Judge_Productionid(txtProduction1.Text.Trim());
				}
				else
				{
					Judge_Productionid(txtProduction2.Text.Trim());
				}
			}
		}
		/// <summary>
		/// 判断日期值
		/// </summary>
		private void DBDate()
		{
			DateTime StartYear=System.Convert.ToDateTime(txtDate1.Text.Trim());
			DateTime EndYear=System.Convert.ToDateTime(txtDate2.Text.Trim());
			// Equal dates pass. A later start date clears whichever box the picker last filled, as
			// recorded in ViewState["Date"].
			if(DateTime.Compare(StartYear,EndYear)>0)
			{
				if((int)ViewState["Date"]==1)
				{
					txtDate1.Text="";
					JSUtil.Alert(this,"起始 开工日期应小于结束 开工日期！");
				}
				if((int)ViewState["Date"]==2)
				{
					txtDate2.Text="";
					JSUtil.Alert(this,"结束 开工日期应大于起始 开工日期！");
				}
			}
			
		}
		private void Judge_month_day_year(String date)
		{
			try
			{
				// The date text is parsed with the current culture. If that fails, the box named
				// by the txtbl query value is cleared and the ordering check is skipped.
				DateTime test=System.Convert.ToDateTime(date);
			}
			catch
			{
				JSUtil.Alert(this,"您输入的日期格式错误！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
				if(Request.QueryString["txtbl"]=="txtDate1")
				{
					txtDate1.Text="";
				}
				if(Request.QueryString["txtbl"]=="txtDate2")
				{
					txtDate2.Text="";
				}
				return;
			}
			// The ordering check here picks the box to clear from the query string, whereas DBDate
			// uses ViewState.
			if(txtDate1.Text.Trim()!=""&&txtDate2.Text.Trim()!="")
			{
				DateTime StartYear=System.Convert.ToDateTime(txtDate1.Text.Trim());
				DateTime EndYear=System.Convert.ToDateTime(txtDate2.Text.Trim());
				if(DateTime.Compare(StartYear,EndYear)>0)
				{
					if(Request.QueryString["txtbl"]=="txtDate1")
					{
						txtDate1.Text="";
						JSUtil.Alert(this,"起始 开工日期应小于结束 开工日期！");
					}
					if(Request.QueryString["txtbl"]=="txtDate2")
					{
						txtDate2.Text="";
						JSUtil.Alert(this,"结束 开工日期应大于起始 开工日期！");
					}
				}
			}
		}
		
		/// <summary>
		/// 生产订单号码判断
		/// </summary>
		/// <param name="strbegin"></param>
		/// <param name="strend"></param>
		private void DBProductionID(string strbegin,string strend)
		{
			// The comparison is textual, not numeric: with a start of "9" and an end of "10", the
			// result is greater than 0 and the range is rejected.
			if(String.Compare(strbegin, strend) >0)
			{
				if((int)ViewState["Production"]==1)
				{
					JSUtil.Alert(this,"起始 生产订单号码 应小于 结束 生产订单号码");
					txtProduction1.Text="";
					return ;
				}
				if((int)ViewState["Production"]==2)
				{
					JSUtil.Alert(this,"结束 生产订单号码 应大于 起始 生产订单号码");
					txtProduction2.Text="";
					return;
				}	
			}
		}
		/// <summary>
		/// 判断输入的生产订单号码是否在本公司
		/// </summary>
		/// <param name="productionid"></param>
		private void Judge_Productionid(String productionid)
		{
			SqlCommand cmd=new SqlCommand();
			// The number counts as valid only if it appears on an M or C row of 生产控制_未审订单.
			cmd.CommandText="SELECT DISTINCT 生产订单号  FROM 生产控制_未审订单 where (类型='M' OR  类型='C') and  生产订单号=@productionid  " +
				"ORDER BY 生产订单号 ASC";
			cmd.Parameters.Add(new SqlParameter("@productionid",productionid));
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			if(!dr.Read())
			{
				JSUtil.Alert(this,"您输入的生产订单号码不存在！");	
				// Every box that holds the unknown number is cleared, so both are cleared when
				// they hold the same text.
				if(txtProduction1.Text.Trim()==productionid)
				{
					txtProduction1.Text="";
				}
				if(txtProduction2.Text.Trim()==productionid)
				{
					txtProduction2.Text="";
				}
			}
			dr.Close();
			sqlConnection1.Close();
			// This check runs even after a box has just been cleared above; in that case the
			// condition fails and nothing more happens.
			if(txtProduction1.Text.Trim()!=""&&txtProduction2.Text.Trim()!="")
			{
				if(String.Compare(txtProduction1.Text.Trim(),txtProduction2.Text.Trim())>0)
				{
					if(txtProduction1.Text.Trim()==productionid)
					{
						JSUtil.Alert(this,"起始 生产订单号码 应小于 结束 生产订单号码");
						txtProduction1.Text="";
						return ;
					}
					if(txtProduction2.Text.Trim()==productionid)
					{
						JSUtil.Alert(this,"结束 生产订单号码 应大于 起始 生产订单号码");
						txtProduction2.Text="";
						return;
					}	
				}
			}
		}
	}
}
