/*
 * Collects a production-order range and a planned-start-date range, checks them, and hands a
 * Crystal report filtered on them to a shared print page. The page posts back to itself with query
 * flags. db=true marks a double-click: it opens a chooser dialog and records in ViewState which
 * box asked. bl=true marks a focus loss: it validates the typed value. A later postback copies the
 * dialog's choice from Session into the recorded box and compares start against end. The print
 * button builds the report's record selection formula and stores the report in
 * Session["reportSource"].
 */
namespace brametra.Production.MaterielPrint
{
	using System;
    using System.Configuration;
    using System.Data.SqlClient;
    using System.IO;
    using System.Net.Mail;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    using Microsoft.Web.UI.WebControls;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;

	public class printstock_frame : System.Web.UI.Page 
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtDate2;
		protected System.Web.UI.WebControls.TextBox txtDate1;
		protected System.Web.UI.WebControls.TextBox txtseq2;
		protected System.Web.UI.WebControls.TextBox txtseq1;
		protected System.Web.UI.WebControls.TextBox txtno2;
		protected System.Web.UI.WebControls.TextBox txtno1;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.CheckBox CheckBox1;
        /// <summary>
        /// Used by Judge_Productionid, which opens and closes it around a single lookup; the
        /// connection string comes from the BrametraSqlConnectionString app setting.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
 
 
		private void Page_Load(object sender, System.EventArgs e)
		{
            // A missing or empty Session["uid"] sends the user to the login page before any other
            // handling on the request.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            // The double-click branch requests the chooser dialog and returns at once, so none of
            // the Session checks below run on that request.
            if(Request.QueryString["db"]=="true")
            {
                JSUtil.ExecuteBlock(this,"window.document.printstock_frame.action=\"printstock_frame.aspx?bl=false\";");
                JSUtil.ExecuteBlock(this,"window.document.printstock_frame.action=\"printstock_frame.aspx?db=false\";");
                OnDBClick(Request.QueryString["txtdb"]);
                return;
            }
            // Focus-loss validation also returns early; the txtbl query value (for example txtno1)
            // names the box that OnBlur checks.
            if(Request.QueryString["bl"]=="true") // 失去焦点触发的事件
            {
			    JSUtil.ExecuteBlock(this,"window.document.printstock_frame.action=\"printstock_frame.aspx?bl=false\";");
				OnBlur(Request.QueryString["txtbl"]);
				return;
			}
			// Session["mySelectedData"] holds the date picked in the stock-date dialog.
			// ViewState["Date"] (1 or 2, written by OnDBClick) says whether it goes to the start
			// or end box. The key is removed after use so a later postback doesn't apply it again,
			// and the return skips the order-number handling on this request.
			if(Session["mySelectedData"]!=null)
			{
				if((int)ViewState["Date"]==1 || (int)ViewState["Date"]==2)
				{
					if((int)ViewState["Date"]==1)
					{
						txtDate1.Text=Session["mySelectedData"].ToString();
					}
					if((int)ViewState["Date"]==2)
					{
						txtDate2.Text=Session["mySelectedData"].ToString();
					}
					if(txtDate2.Text.Trim() !="" && txtDate1.Text.Trim()!="")
					{
						DBDate();
					}
				}
				Session.Remove("mySelectedData");
				return;
			}

			// Session["ProductionID"] is a string array from the order chooser: index 0 is the
			// order number and index 1 its line number. ViewState["Production"] picks the start
			// (1) or end (2) pair, and the range is compared only once both order boxes have text.
			if(Session["ProductionID"]!=null)
			{
				
				if((int)ViewState["Production"]==1 || (int)ViewState["Production"]==2)
				{
					if((int)ViewState["Production"]==1)
					{
						txtno1.Text=((string[])(Session["ProductionID"]))[0];
						txtseq1.Text=((string[])(Session["ProductionID"]))[1];
					}
					if((int)ViewState["Production"]==2)
					{
						txtno2.Text=((string[])(Session["ProductionID"]))[0];
						txtseq2.Text=((string[])(Session["ProductionID"]))[1];
					}
					if(txtno1.Text.Trim()!="" && txtno2.Text.Trim()!="")
					{
						DBProductionID(txtno1.Text.Trim(),txtno2.Text.Trim());
					}
				}
				Session.Remove("ProductionID");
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
		#endregion


        //接收前端失去焦点传过来的参数，判断其合法性
        void OnBlur(string Blur)
        {
            // Only a non-empty box is checked; a blur on an empty box, or a name matching none of
            // the four boxes, does nothing.
            if ((txtDate1.Text != "" && Blur == "txtDate1") || (txtDate2.Text != "" && Blur == "txtDate2"))
            {
               if (Blur=="txtDate1")
               {
                    Judge_month_day_year(txtDate1.Text.Trim());
               }
               else
               {
                     Judge_month_day_year(txtDate2.Text.Trim());
               }
            }
            else if ((txtno1.Text != "" && Blur == "txtno1") || (txtno2.Text != "" && Blur == "txtno2"))
            {
                if (Blur == "txtno1")
                {
                    Judge_Productionid(txtno1.Text.Trim());
                }
                else
                {
                    Judge_Productionid(txtno2.Text.Trim());
                }
            }

        }

        /// <summary>
        /// Both boxes must hold text that Convert.ToDateTime can parse; Page_Load calls this only
        /// when both are filled. When start is later than end, the box just filled from the dialog
        /// (per ViewState["Date"]) is cleared and the other is kept.
        /// </summary>
        void  DBDate()  
        {

            DateTime a=Convert.ToDateTime(txtDate1.Text.Trim());
            DateTime b=Convert.ToDateTime(txtDate2.Text.Trim());
            if(DateTime.Compare(a,b)>0)
            {
                if((int)ViewState["Date"]==1)
                {
			   	txtDate1.Text="";
				JSUtil.Alert(this, "起始开工日期应小于结束开工日期！");
				}
				if((int)ViewState["Date"]==2)
				{
				txtDate2.Text="";
				JSUtil.Alert(this, "结束开工日期应大于起始开工日期！");
				}
            }
        }

		//生产订单号
		void DBProductionID(string strbegin,string strend)
		{
			// string.Compare is textual, not numeric, so for example M10 counts as less than M9.
			// On a reversed range the side just chosen is cleared together with its line number;
			// equal numbers pass.
			if(string.Compare(strbegin,strend)>0)
			{
				if((int)ViewState["Production"]==1)
				{
					JSUtil.Alert(this, "起始 生产订单号码 应小于 结束 生产订单号码");
					txtno1.Text="";
					txtseq1.Text="";
					return;	
				}
				if((int)ViewState["Production"]==2)
				{
					JSUtil.Alert(this, "结束 生产订单号码 应大于 起始 生产订单号码");
					txtno2.Text="";
					txtseq2.Text="";
					return;
				}
			}
		}
		//处理双击事件
		void OnDBClick(string DBClick)
		{
			// The date dialog opens at 300 by 220 and the order dialog at 550 by 450. The
			// ViewState marker written here survives to the postback that brings the dialog's
			// result back in Session.
			if(DBClick=="txtDate1" || DBClick=="txtDate2")
			{
				JSUtil.OpenDialog(this,"../Order/SelectStockData_dialog.aspx",300,220,"printstock_frame");
				if(DBClick=="txtDate1")
				{
					ViewState.Add("Date",1);
				}
				if(DBClick=="txtDate2")
				{
					ViewState.Add("Date",2);
				}
				return;
			}
			if(DBClick=="txtno1" || DBClick=="txtno2")
			{
				JSUtil.OpenDialog(this,"choose_productionid_dialog.aspx",550,450,"printstock_frame");
				if(DBClick=="txtno1")
				{
					ViewState.Add("Production",1);
				}
				if(DBClick=="txtno2")
				{
					ViewState.Add("Production",2);
				}
			}
		}
		//当用户不选择直接在文本框中输入时，判断其值是否合法
        void Judge_month_day_year(string date)
        {
            // Only parseability is tested here and the parsed value is discarded; on failure the
            // box named by the txtbl query value is emptied.
            try  //判断其输入的日期是否符合格式：月/日/年
            {
               DateTime d = DateTime.Parse(date);
            }
            catch
            {
                JSUtil.Alert(this, "您输入的日期格式错误！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
                if (Request.QueryString["txtbl"]=="txtDate1")
                {
                    txtDate1.Text = "";
                }
                if (Request.QueryString["txtbl"] == "txtDate2")
                {
                    txtDate2.Text = "";
                }
                return;
            }
            // Same start-not-after-end rule as DBDate, but the side to clear comes from txtbl
            // rather than ViewState, since a typed value has no dialog marker.
            if (txtDate2.Text.Trim() != "" && txtDate1.Text.Trim() != "")
            {
                DateTime a = Convert.ToDateTime(txtDate1.Text.Trim());
                DateTime b = Convert.ToDateTime(txtDate2.Text.Trim());
                if (DateTime.Compare(a, b) > 0)
                {
                    if (Request.QueryString["txtbl"] == "txtDate1")
                    {
                        txtDate1.Text = "";
                        JSUtil.Alert(this, "起始开工日期应小于结束开工日期！");
                    }
                    if (Request.QueryString["txtbl"] == "txtDate2")
                    {
                        txtDate2.Text = "";
                        JSUtil.Alert(this, "结束开工日期应大于起始开工日期！");
                    }
                }
            }
        }
		void Judge_Productionid(string productionid)
		{
			SqlCommand mySqlCommand=new SqlCommand();
            // Matches only order type M or C with status neither 0 nor 9, and the number is passed
            // as a parameter; only the first row read is used to fill the line number.
            mySqlCommand.CommandText = "SELECT DISTINCT 生产订单号,行号  FROM 生产控制_已审订单 where (类型='M' OR  类型='C') and 状态<>'0' and 状态<>'9' and  生产订单号=@productionid  ORDER BY 生产订单号 ASC";
            mySqlCommand.Parameters.AddWithValue("@productionid", productionid);
            mySqlCommand.Connection = sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dr=mySqlCommand.ExecuteReader();
			if(!dr.Read())
			{
				JSUtil.Alert(this, "您输入的生产订单号码不存在！");
				// Both checks run independently, so when both boxes hold the same number both
				// pairs are cleared, or both get the line number.
				if(txtno1.Text.Trim()==productionid)
				{
					txtno1.Text="";
					txtseq1.Text="";
				}
				if(txtno2.Text.Trim()==productionid)
				{
					txtno2.Text="";
					txtseq2.Text="";
				}
				
			}
			else
			{
				if(txtno1.Text.Trim()==productionid)
				{
					txtseq1.Text=((dr[1].ToString()).Trim()).ToString();
				}
				if(txtno2.Text.Trim()==productionid)
				{
					txtseq2.Text=((dr[1].ToString()).Trim()).ToString();
				}
			}
			dr.Close();
			sqlConnection1.Close();
			// After the lookup the range is compared again in the same textual way as
			// DBProductionID, clearing the side that was just typed.
			if (txtno1.Text.Trim()!="" && txtno2.Text.Trim()!="" && string.Compare(txtno1.Text.Trim(),txtno2.Text.Trim())>0)
			{
				if(txtno1.Text.Trim()==productionid)
				{
					JSUtil.Alert(this,"起始 生产订单号码 应小于 结束 生产订单号码");
					txtno1.Text="";
					txtseq1.Text="";
					return;
				}
				if(txtno2.Text.Trim()==productionid)
				{
					JSUtil.Alert(this,"结束 生产订单号码 应大于 起始 生产订单号码");
					txtno2.Text="";
					txtseq2.Text="";
					return;	
				}
			}
		}

    

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString() ==  "ToolbarButton - btnExit") 
			{
                Session.Remove("Event");
				JSUtil.CloseParent(this);
				return;
			}									

			//确认
			if(sender.ToString() ==  "ToolbarButton - btnPrint") 
			{				
				// Only the end order number and end date are required; the start values are
				// optional and select which of the four formulas below applies. With both ends
				// missing, focus goes to the end order box first.
				if(txtDate2.Text.Trim()=="" || txtno2.Text.Trim()=="")
				{
					JSUtil.Alert(this,"此栏位不可为空！");
					if(txtno2.Text.Trim()=="")
					{
						JSUtil.ExecuteStartup(this,"window.document.all.txtno2.focus();");
						return;	
					}
					if(txtDate2.Text.Trim()=="")
					{
						JSUtil.ExecuteStartup(this,"window.document.all.txtDate2.focus();");
						return;
					}
				}

				ReportDocument rpt=new ReportDocument();
                rpt.Load(Server.MapPath(Request.ApplicationPath + "/Production/MaterielPrint/printstock1.rpt"));
                
				// Order numbers have apostrophes doubled so they stay inside the formula's
				// single-quoted strings, and dates are rewritten by FormulaDate for the #...#
				// literals.
				string no1=EscapeFormula(txtno1.Text.Trim());
				string seq1=txtseq1.Text.Trim();
				string no2=EscapeFormula(txtno2.Text.Trim());
				string seq2=txtseq2.Text.Trim();				
				string date1=FormulaDate(txtDate1.Text.Trim());
				string date2=FormulaDate(txtDate2.Text.Trim());

				// The four branches cover every combination of empty and filled start number and
				// start date, and an empty start drops its lower bound. For example, with start
				// number P1 and no start date the filter is P1 <= number <= end number and date <=
				// end date.
				if(no1!="" && date1!="")
				{			
				    rpt.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.生产订单号} >= '"+no1+"' AND {生产控制_已审订单.生产订单号} <= '"+no2+"' AND {生产控制_已审订单.预开工日} >= #"+date1+"# AND {生产控制_已审订单.预开工日} <= #"+date2+"#";
				}
				else if(no1=="" && date1=="")
				{
				    rpt.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.生产订单号} <= '"+no2+"' AND {生产控制_已审订单.预开工日} <= #"+date2+"#";
				}
				else if(no1!="" && date1=="")
				{
				    rpt.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.生产订单号} >= '"+no1+"' AND {生产控制_已审订单.生产订单号} <= '"+no2+"' AND {生产控制_已审订单.预开工日} <= #"+date2+"#";
				}
				else if(no1=="" && date1!="")
				{
				    rpt.DataDefinition.RecordSelectionFormula="{生产控制_已审订单.生产订单号} <= '"+no2+"' AND {生产控制_已审订单.预开工日} >= #"+date1+"# AND {生产控制_已审订单.预开工日} <= #"+date2+"#";
				}

				// The report object itself is kept in Session for the common print page to pick up
				// after the redirect.
				Session["reportSource"]=rpt;
                Response.Redirect(brametra.UIUtil. GetCommonPagePath (Request)+"/Print/Default.htm");	
				return;
			}						
		
			//帮助
			if(sender.ToString() ==  "ToolbarButton - btnHelp") 
			{				
                // Help lookup order: a static page under help, then a help entry known to
                // DBUtil.IsHelpExists, then an alert with the text returned by Info(1400).
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\OrderPrint\\printstock.htm"))
				{
                    brametra.JSUtil. OpenIEWindowRight(this, Request.ApplicationPath + "/help/Production/OrderPrint/printstock.htm", 250);			
					return;
				}
                if (brametra.DBUtil. IsHelpExists("Production/OrderPrint/printstock.aspx"))
				{
                    brametra.JSUtil. OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/OrderPrint/printstock.aspx", 250);			
					return;
				}
				ZenberiaDataBase t=new ZenberiaDataBase();
				JSUtil.Alert(this,t.Info(1400));
			}		
		}

		private static string EscapeFormula(string value)
		{
			// Null becomes an empty string; for example A'1 becomes A''1.
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// Empty or null input gives an empty string, which the caller treats as no start date. A
		/// value at midnight prints as yyyy-MM-dd only, while one at 14:30 prints as yyyy-MM-dd
		/// 14:30:00. InvariantCulture keeps digits and separators the same whatever the server's
		/// culture.
		/// </summary>
		private static string FormulaDate(string value)
		{
			if (value == null || value == "")
			{
				return "";
			}
			DateTime d = Convert.ToDateTime(value);
			if (d.TimeOfDay == TimeSpan.Zero)
			{
				return d.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
			}
			return d.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		}
    }
}
