/*
 * Collects range criteria (production order numbers, planned start dates, planned finish dates,
 * departments and material numbers), checks each box, and hands a Crystal Reports document
 * filtered by them to a shared print page. Client script posts back with query flags. With
 * db=true, txtdb names a double-clicked box, and OnDBClick opens a picker dialog and records in
 * ViewState which box asked. With bl=true, txtbl names a box that lost focus, and OnBlur validates
 * it against the database. On the postback after a dialog closes, Page_Load reads the picked value
 * from Session, writes it into the box recorded in ViewState, checks that start does not exceed
 * end, and removes the Session key.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;  
namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// printyesorder_frame 的摘要说明。
	/// </summary>
	public class printyesorder_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtDate4;
		protected System.Web.UI.WebControls.TextBox txtDate3;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.TextBox txtDate2;
		protected System.Web.UI.WebControls.TextBox txtDate1;
		protected System.Web.UI.WebControls.TextBox txtno2;
		protected System.Web.UI.WebControls.TextBox txtno1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtStuff2;
		protected System.Web.UI.WebControls.TextBox txtStuff1;
		protected System.Web.UI.WebControls.TextBox txtdept2;
		protected System.Web.UI.WebControls.TextBox txtdept1;
        protected System.Web.UI.WebControls.Label Label9; 
		/// <summary>
		/// One connection per page instance, built from the app setting; every lookup method opens
		/// it and closes it again before returning.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{  
			// Requests with no uid, or an empty uid, in Session are sent to the login page before
			// any field handling runs.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			//增加回车键功能,双击事件,失去焦点事件
			#region
			if(Request.QueryString["db"]=="true")
			{
				// The two action assignments run in order, so the form's action ends as db=false.
				// This keeps the next ordinary submit from entering the double-click branch again.
				JSUtil.ExecuteBlock(this,"window.document.printyesorder_frame.action=\"printyesorder_frame.aspx?bl=false\";");
				JSUtil.ExecuteBlock(this,"window.document.printyesorder_frame.action=\"printyesorder_frame.aspx?db=false\";");//设置提交地址
				OnDBClick(Request.QueryString["txtdb"]);
			}
			else if(Request.QueryString["bl"]=="true")
			{
				// Resetting the action to bl=false makes the next submit fall through to the
				// dialog-return branch instead of validating the same box again.
				JSUtil.ExecuteBlock(this,"window.document.printyesorder_frame.action=\"printyesorder_frame.aspx?bl=false\";");//设置提交地址
				OnBlur(Request.QueryString["txtbl"]);
			}
			else
			{//返回处理,为画面各栏赋值
				//-------------------------选择日期-------------------
				if(Session["mySelectedData"]!=null)
				{
					// Requires ViewState["Date"] to hold 1 to 4, stored by OnDBClick on an earlier
					// request. It tells which of the four date boxes opened the date dialog.
					if(int.Parse(ViewState["Date"].ToString())==1 ||int.Parse(ViewState["Date"].ToString())==2 ||int.Parse(ViewState["Date"].ToString())==3||int.Parse(ViewState["Date"].ToString())==4)
					{
						if(int.Parse(ViewState["Date"].ToString())==1)
						{
							txtDate1.Text=Session["mySelectedData"].ToString();
						}
						if(int.Parse(ViewState["Date"].ToString())==2)
						{
							txtDate2.Text=Session["mySelectedData"].ToString();
						}
						if(int.Parse(ViewState["Date"].ToString())==3)
						{
							txtDate3.Text=Session["mySelectedData"].ToString();
						}
						if(int.Parse(ViewState["Date"].ToString())==4)
						{
							txtDate4.Text=Session["mySelectedData"].ToString();
						}
						// The start-date pair is only compared when the pick went to box 1 or 2,
						// and the finish-date pair only for 3 or 4. For example, Date=3 with
						// txtDate3 and txtDate4 both filled skips this test because 3 > 2, and
						// runs the next one.
						if(this.txtDate2.Text.Trim()!=""&&this.txtDate1.Text.Trim()!=""&&int.Parse(ViewState["Date"].ToString())<=2)
						{
							DBDate();
						}
						if(this.txtDate3.Text.Trim()!=""&&this.txtDate4.Text.Trim()!=""&&int.Parse(ViewState["Date"].ToString())>=3)
						{
							DBDate();
						}
						
					}
					// Removing the key means a later postback does not apply the same pick again.
					// The return ends the request, so at most one dialog result is handled per
					// request.
					Session.Remove("mySelectedData");
					return;
				}
				//-------------------------选择生产订单号-------------------
				if(Session["ProductionID"]!=null)
				{
					
					// The order dialog leaves a string array in Session, and only its first
					// element is copied into the box recorded in ViewState["Production"].
					if(int.Parse(ViewState["Production"].ToString())==1 || int.Parse(ViewState["Production"].ToString())==2)
					{
						if(int.Parse(ViewState["Production"].ToString())==1)
						{
							//获得第一个被选中的结果
							this.txtno1.Text = ((string[])Session["ProductionID"])[0];	
						}
                        if (int.Parse(ViewState["Production"].ToString()) == 2)
                        {
                            this.txtno2.Text = ((string[])Session["ProductionID"])[0];	
                        }							
						if(this.txtno1.Text.Trim()!="" && this.txtno2.Text.Trim()!="")
						{
							// The range test is a culture-aware string comparison, not a numeric
							// one. For example, "9" compares greater than "10", so that pair
							// counts as reversed.
							DBProductionID(this.txtno1.Text.Trim(),this.txtno2.Text.Trim());
						}
					}
				 	Session.Remove("ProductionID");
					return;
				}
								
				//--------------------------选择部门编号-------------
                if (Session["ArrDepartment"] != null)
                {

                    // Unlike the other blocks, there is no outer guard on the value, so
                    // ViewState["Dept"] must already be set. A value other than 1 or 2 only skips
                    // the copy.
                    if (int.Parse(ViewState["Dept"].ToString()) == 1)
                    {
                        this.txtdept1.Text = ((string[])Session["ArrDepartment"])[0];
                    }
                    if (int.Parse(ViewState["Dept"].ToString()) == 2)
                    {
                        this.txtdept2.Text = ((string[])Session["ArrDepartment"])[0];
                    }
                    if (this.txtdept1.Text.Trim() != "" && this.txtdept2.Text.Trim() != "")
                    {
                        dbDept(this.txtdept1.Text.Trim(), this.txtdept2.Text.Trim());
                    }
                    Session.Remove("ArrDepartment"); 
                    return;
                }
                //-------------------------选择物料编号-------------------
				if(Session["BomID"]!=null)
				{
					// Material picks arrive in Session["BomID"] as a single value read with
					// ToString, not as an array like orders and departments.
					if(int.Parse(ViewState["Stuff"].ToString())==1 || int.Parse(ViewState["Stuff"].ToString())==2)
					{
						if(int.Parse(ViewState["Stuff"].ToString())==1)
						{
							txtStuff1.Text=Session["BomID"].ToString();
						}
						if(int.Parse(ViewState["Stuff"].ToString())==2)
						{
							txtStuff2.Text=Session["BomID"].ToString();
						}
						//非空时判断录入是否合法
						if(this.txtStuff1.Text.Trim()!="" && this.txtStuff2.Text.Trim()!="")
						{
							// When the pair is reversed, only the box that was just filled is
							// blanked, so the value already in the other box is kept.
							if (string.Compare(this.txtStuff1.Text.ToString().Trim() , this.txtStuff2.Text.ToString().Trim())>0)
							{
								if(int.Parse(ViewState["Stuff"].ToString())==1)
								{
									txtStuff1.Text="";
									JSUtil.Alert(this,"起始物料编号应小于结束物料编号！");
								}
								if(int.Parse(ViewState["Stuff"].ToString())==2)
								{
									txtStuff2.Text="";
									JSUtil.Alert(this,"结束物料编号应大于起始物料编号！");
								}
							}
						}
					}
					// The last selection block has no return because nothing follows it in
					// Page_Load.
					Session.Remove("BomID");
				}
			}//返回处理结束
			#endregion 	 		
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// 检查各栏录入是否合法
		/// </summary>
		/// <param name="Blur"></param>
		private void OnBlur(string Blur)
		{
			// A box is validated only when it is the one named by the blur and is non-empty. For
			// example, a blur on txtno2 while txtno2 is blank runs nothing, so empty boxes are
			// allowed.
			if((txtDate1.Text != "" && Blur == "txtDate1") || (txtDate2.Text != "" && Blur == "txtDate2") || 
				(txtDate3.Text != "" && Blur == "txtDate3") || (txtDate4.Text != "" && Blur == "txtDate4"))
			{				
				if(Blur == "txtDate1")
                    Judge_month_day_year(this.txtDate1.Text.Trim());
				if(Blur == "txtDate2")
                   Judge_month_day_year(this.txtDate2.Text.Trim());
				if(Blur == "txtDate3")
                   Judge_month_day_year(this.txtDate3.Text.Trim());
				if(Blur == "txtDate4")
                   Judge_month_day_year(this.txtDate4.Text.Trim());
			}
			if((txtno1.Text != "" && Blur == "txtno1") || (txtno2.Text != "" && Blur == "txtno2"))
			{
				if(Blur == "txtno1")
					Judge_Productionid(this.txtno1.Text.Trim());
				if(Blur == "txtno2")
					Judge_Productionid(this.txtno2.Text.Trim());
			}
			if((txtdept1.Text != "" && Blur == "txtdept1") || (txtdept2.Text != "" && Blur == "txtdept2"))
			{
				if(Blur == "txtdept1")
					Judge_Dept(this.txtdept1.Text.Trim());
				if(Blur == "txtdept2")
					Judge_Dept(this.txtdept2.Text.Trim());
			}
			if((txtStuff1.Text != "" && Blur == "txtStuff1") || (txtStuff2.Text != "" && Blur == "txtStuff2"))
			{
				if(Blur == "txtStuff1")
					Judge_Stuff(this.txtStuff1.Text.Trim());
				if(Blur == "txtStuff2")
					Judge_Stuff(this.txtStuff2.Text.Trim());
			}
		}
		/// <summary>
		/// Picks the pair to compare from ViewState["Date"]: 1 or 2 use the start-date boxes, 3 or
		/// 4 the finish-date boxes. The box named by that value is cleared when start is after end.
		/// </summary>
		private void DBDate()
		{
			// Both values default to the same value, so a Date value outside 1 to 4 compares equal
			// and raises no alert. Convert.ToDateTime throws on text it cannot parse, so both
			// boxes of the pair must hold dates.
			DateTime dtbegin = Convert.ToDateTime("1900-1-1");
			DateTime dtend = Convert.ToDateTime("1900-1-1");
			if(int.Parse(ViewState["Date"].ToString())==1 || int.Parse(ViewState["Date"].ToString())==2)
			{
				dtbegin = Convert.ToDateTime(txtDate1.Text.Trim());
				dtend = Convert.ToDateTime(txtDate2.Text.Trim());
			}
			if(int.Parse(ViewState["Date"].ToString())==3 || int.Parse(ViewState["Date"].ToString())==4)
			{
				dtbegin = Convert.ToDateTime(txtDate3.Text.Trim());
				dtend = Convert.ToDateTime(txtDate4.Text.Trim());
			}
			if(DateTime.Compare(dtbegin,dtend)>0)
			{
				if(int.Parse(ViewState["Date"].ToString())==1)
				{
					this.txtDate1.Text="";
					JSUtil.Alert(this,"起始开工日期应小于结束开工日期！");
				}
				if(int.Parse(ViewState["Date"].ToString())==2)
				{
					this.txtDate2.Text="";	
					JSUtil.Alert(this,"结束开工日期应大于起始开工日期！");
				}
				if(int.Parse(ViewState["Date"].ToString())==3)
				{
					this.txtDate3.Text="";	
					JSUtil.Alert(this,"起始完工日期应小于结束完工日期！");
				}
				if(int.Parse(ViewState["Date"].ToString())==4)
				{
					this.txtDate4.Text="";	
					JSUtil.Alert(this,"结束完工日期应大于起始完工日期！");
				}
			}	
		}
		private void DBProductionID(string strbegin, string strend)
		{
			// Which box is blanked comes from ViewState["Production"], the box just filled by the
			// dialog. The earlier value stays in place.
			if (string.Compare(strbegin , strend)>0)
			{
				if(int.Parse(ViewState["Production"].ToString())==1)
				{
					JSUtil.Alert(this,"起始 生产订单号码 应小于 结束 生产订单号码");
					this.txtno1.Text="";
					return;
				}
				if(int.Parse(ViewState["Production"].ToString())==2)
				{
					JSUtil.Alert(this,"结束 生产订单号码 应大于 起始 生产订单号码");
					this.txtno2.Text="";
				}
			}
		}
		private void dbDept(string strbegin, string strend)
		{
			// Same rule as DBProductionID, keyed by ViewState["Dept"]; the box just filled from
			// the department dialog is the one cleared.
			if (string.Compare(strbegin , strend)>0)
			{
				if(int.Parse(ViewState["Dept"].ToString())==1)
				{
					JSUtil.Alert(this,"起始 生产部门 应小于 结束 生产部门");
					this.txtdept1.Text="";
					return;
				}
				if(int.Parse(ViewState["Dept"].ToString())==2)
				{
					JSUtil.Alert(this,"结束 生产部门 应大于 起始 生产部门");
					this.txtdept2.Text="";
				}
			}
        }
        /// <summary>
        /// Starts a two-request exchange. Each branch opens a picker through script and records in
        /// ViewState which box asked; the result returns through Session and is applied in
        /// Page_Load on the following postback.
        /// </summary>
        private void OnDBClick(string DBClick)
        {
            if (DBClick == "txtDate1" || DBClick == "txtDate2" || DBClick == "txtDate3" || DBClick == "txtDate4")
            {
                #region 点击选择日期
                // One dialog serves all four date boxes. The stored number 1 to 4 is the only
                // thing that tells Page_Load and DBDate which box receives the date.
                JSUtil.OpenDialog(this, "../Order/SelectStockData_dialog.aspx", 300, 220, "printyesorder_frame");
                //将传递点击的地址保存在Viewstate中
                if (DBClick == "txtDate1")
                    ViewState.Add("Date", 1);
                if (DBClick == "txtDate2")
                    ViewState.Add("Date", 2);
                if (DBClick == "txtDate3")
                    ViewState.Add("Date", 3);
                if (DBClick == "txtDate4")
                    ViewState.Add("Date", 4);
                #endregion
            }
            if ((DBClick == "txtdept1") || (DBClick == "txtdept2"))
            {
                #region 点击选择部门编号
                JSUtil.OpenDialog(this, "../Order/choose_departmentID_dialog.aspx", 450, 350, "printyesorder_frame");
                if (DBClick == "txtdept1")
                {
                    ViewState.Add("Dept", 1);
                }
                if (DBClick == "txtdept2")
                {
                    ViewState.Add("Dept", 2);
                }
                #endregion
            }
            if ((DBClick == "txtno1") || (DBClick == "txtno2"))
            {
                #region 点击选择生产订单号码
                // The order picker is a page in this folder, while the date, department and
                // material pickers are under ../Order.
                JSUtil.OpenDialog(this, "Select_ProOrder_Dialog.aspx", 200, 500, "printyesorder_frame");
                if (DBClick == "txtno1")
                    ViewState.Add("Production", 1);
                if (DBClick == "txtno2")
                    ViewState.Add("Production", 2);
                #endregion
            }
            if ((DBClick == "txtStuff1") || (DBClick == "txtStuff2"))
            {
                #region 点击选择物料编号
                JSUtil.OpenDialog(this, "../Order/public_dialog.aspx", 600, 500, "printyesorder_frame");
                //将传递点击的地址保存在Viewstate中
                if (DBClick == "txtStuff1")
                {
                    ViewState.Add("Stuff", 1);
                }
                if (DBClick == "txtStuff2")
                {
                    ViewState.Add("Stuff", 2);
                }
                #endregion
            }
        }
        /// <summary>
        /// Runs from the blur branch only. The box to clear is read from the txtbl query value, not
        /// from the date argument, so the query string must name the same box.
        /// </summary>
        private void Judge_month_day_year(string date)
        {
            try
            {
                // DateTime.Parse is used only as a format test; the parsed value is discarded.
                DateTime mydate = DateTime.Parse(date);
            }
            catch
            {
                #region 日期录入异常处理
                JSUtil.Alert(this,"您输入的日期格式错误！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
                if (Request.QueryString["txtbl"] == "txtDate1")
                    this.txtDate1.Text = "";
                if (Request.QueryString["txtbl"] == "txtDate2")
                    this.txtDate2.Text = "";
                if (Request.QueryString["txtbl"] == "txtDate3")
                    this.txtDate3.Text = "";
                if (Request.QueryString["txtbl"] == "txtDate4")
                    this.txtDate4.Text = "";
                // Returning after a format error skips the range checks, which would otherwise
                // call Convert.ToDateTime on the same bad text.
                return;
                #endregion
            }
            // Both pairs are checked again whenever both of their boxes are filled, but only a box
            // named by txtbl is cleared. The other box of the pair is assumed to have passed its
            // own blur check already.
            if (this.txtDate2.Text.Trim() != "" && this.txtDate1.Text.Trim() != "")
            {
                #region - 比较日期前后 -
                DateTime dtbegin = Convert.ToDateTime(txtDate1.Text.Trim());
                DateTime dtend = Convert.ToDateTime(txtDate2.Text.Trim());
                if (DateTime.Compare(dtbegin, dtend) > 0)
                {
                    if (Request.QueryString["txtbl"] == "txtDate1")
                    {
                        this.txtDate1.Text = "";
                        JSUtil.Alert(this, "起始开工日期应小于结束开工日期！");
                    }
                    if (Request.QueryString["txtbl"] == "txtDate2")
                    {
                        this.txtDate2.Text = "";
                        JSUtil.Alert(this, "结束开工日期应大于起始开工日期！");
                    }
                }
                #endregion
            }
            if (this.txtDate3.Text.Trim() != "" && this.txtDate4.Text.Trim() != "")
            {
                #region - 比较日期前后 -
                DateTime dtbegin = Convert.ToDateTime(txtDate3.Text.Trim());
                DateTime dtend = Convert.ToDateTime(txtDate4.Text.Trim());
                if (DateTime.Compare(dtbegin, dtend) > 0)
                {
                    if (Request.QueryString["txtbl"] == "txtDate3")
                    {
                        this.txtDate3.Text = "";
                        JSUtil.Alert(this, "起始完工日期应小于结束完工日期！");
                    }
                    if (Request.QueryString["txtbl"] == "txtDate4")
                    {
                        this.txtDate4.Text = "";
                        JSUtil.Alert(this, "结束完工日期应大于起始完工日期！");
                    }
                }
                #endregion
            }
        }
        /// <summary>
        /// Accepts a material number only if it has a row in both joined tables that meets the
        /// stock, make/buy and status conditions in the query. Otherwise it alerts and clears the
        /// box named by txtbl, then compares the start and end numbers.
        /// </summary>
        private void Judge_Stuff(string stuff)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;

            sqlConnection1.Open();
            myCommand.CommandText = "select 物料档案_基本档案.物料编号 from " +
                 " 物料档案_基本档案,物料档案_控制档案 " +
                 " where (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) and  库存='S' and " +
                 " 购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4 and " +
                 " 物料档案_基本档案.物料编号=@stuff";
            myCommand.Parameters.AddWithValue("@stuff", stuff);
            SqlDataReader dr ;
            dr = myCommand.ExecuteReader();
            // Any returned row means the number is valid. The reader and connection are closed in
            // both branches before the range check or the early return.
            if (dr.Read())
            {
                dr.Close();
                sqlConnection1.Close();
            }
            else
            {
                JSUtil.Alert(this, "您输入的物料编号不存在！请双击选择。");
                if (Request.QueryString["txtbl"] == "txtStuff1")
                {
                    this.txtStuff1.Text = "";
                }
                if (Request.QueryString["txtbl"] == "txtStuff2")
                {
                    this.txtStuff2.Text = "";
                }
                dr.Close();
                sqlConnection1.Close();
                // Returning here skips the range comparison, because the box that was just cleared
                // no longer holds a value to compare.
                return;
            }

            //比较大小
            if (txtStuff1.Text.Trim() != "" && txtStuff2.Text.Trim() != "")
            {
                if (string.Compare(this.txtStuff1.Text.ToString().Trim(), this.txtStuff2.Text.ToString().Trim()) >
                    0)
                {
                    if (Request.QueryString["txtbl"] == "txtStuff1")
                    {
                        this.txtStuff1.Text = "";
                        JSUtil.Alert(this, "起始物料编号应小于结束物料编号！");
                    }
                    if (Request.QueryString["txtbl"] == "txtStuff2")
                    {
                        this.txtStuff2.Text = "";
                        JSUtil.Alert(this, "结束物料编号应大于起始物料编号！");
                    }
                }
            }
        }
        /// <summary>
        /// A department code is valid when 基础信息_部门编号 has a row for the trimmed value. On a hit, the
        /// box is rewritten with the code from the table.
        /// </summary>
        private void Judge_Dept(string strvendor)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "SELECT 部门编号,部门名称  FROM 基础信息_部门编号 "
                + "WHERE 部门编号=@dept";
            myCommand.Parameters.AddWithValue("@dept", strvendor.Trim());
            myCommand.Connection = this.sqlConnection1;

            this.sqlConnection1.Open();
            SqlDataReader dr = myCommand.ExecuteReader();
            if (dr.Read())
            {
                if (Request.QueryString["txtbl"] == "txtdept1")
                {
                    // dr[0] is the first selected column, the department code. Writing it back
                    // trims the stored value.
                    this.txtdept1.Text = dr[0].ToString().Trim();
                }
                if (Request.QueryString["txtbl"] == "txtdept2")
                {
                    this.txtdept2.Text = dr[0].ToString().Trim();
                }
            }
            else
            {
                if (Request.QueryString["txtbl"] == "txtdept1")
                {
                    this.txtdept1.Text = "";
                }
                if (Request.QueryString["txtbl"] == "txtdept2")
                {
                    this.txtdept2.Text = "";
                }
                JSUtil.Alert(this, "您输入的部门编号不存在！请双击选择。");
            }
            // The reader and connection are closed before the range comparison, which needs no
            // database access.
            dr.Close();
            this.sqlConnection1.Close();
            if (this.txtdept1.Text.Trim() != "" && this.txtdept2.Text.Trim() != "")
            {
                string startDept = this.txtdept1.Text.Trim();
                string endDept = this.txtdept2.Text.Trim();
                if (string.Compare(startDept, endDept) > 0)//前大于后
                {
                    if (Request.QueryString["txtbl"] == "txtdept1")
                    {
                        JSUtil.Alert(this, "起始 生产部门 应小于 结束 生产部门");
                        this.txtdept1.Text = "";
                        return;
                    }
                    if (Request.QueryString["txtbl"] == "txtdept2")
                    {
                        JSUtil.Alert(this, "结束 生产部门 应大于 起始 生产部门");
                        this.txtdept2.Text = "";
                    }
                }
            }
        }
        /// <summary>
        /// Checks that the order number is in 生产控制_已审订单 with type M or C and a status other than
        /// '0' or '9'. Unlike the other validators, it finds the box by matching its text against
        /// the argument rather than by txtbl.
        /// </summary>
        private void Judge_Productionid(string productionid)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "SELECT DISTINCT 生产订单号,行号  FROM 生产控制_已审订单 "
                + "where (类型='M' OR  类型='C') and 状态<>'0' and 状态<>'9' and "
                + "  生产订单号=@productionid  ORDER BY 生产订单号 ASC";
            myCommand.Parameters.AddWithValue("@productionid", productionid);
            myCommand.Connection = this.sqlConnection1;

            this.sqlConnection1.Open();
            SqlDataReader dr = myCommand.ExecuteReader();
            if (!dr.Read())
            {
                JSUtil.Alert(this, "您输入的生产订单号码不存在！");

                //判断是文本框哪一个输入错误
                if (this.txtno1.Text.Trim() == productionid) this.txtno1.Text = "";

                if (this.txtno2.Text.Trim() == productionid) this.txtno2.Text = "";
            }

            dr.Close();
            this.sqlConnection1.Close();
            if (this.txtno1.Text.Trim() != "" && this.txtno2.Text.Trim() != "")
            {
                if (string.Compare(this.txtno1.Text.Trim(), this.txtno2.Text.Trim()) > 0)
                {
                    // If both boxes hold the argument, the comparison returns 0 and this branch is
                    // not reached, so equal start and end values are allowed.
                    if (this.txtno1.Text.Trim() == productionid)
                    {
                        JSUtil.Alert(this, "起始 生产订单号码 应小于 结束 生产订单号码");
                        this.txtno1.Text = "";
                        return;
                    }
                    if (this.txtno2.Text.Trim() == productionid)
                    {
                        JSUtil.Alert(this, "结束 生产订单号码 应大于 起始 生产订单号码");
                        this.txtno2.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// Buttons are told apart by the sender's ToString text, which has the form "ToolbarButton
        /// - " followed by the button id.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()== "ToolbarButton - btnExit")//退出
			{				
				// The Event key is removed from Session before the parent window is closed.
				Session.Remove("Event");
				JSUtil.CloseParent(this);//关闭窗口
			}
			//*************************************************打印*************************************************************
			else if(sender.ToString()== "ToolbarButton - btnPrint")
			{
				// All five end boxes are required, while the start boxes may stay blank. Focus
				// then goes to the first empty box in the order department, order number, start
				// date, finish date, material.
				if(this.txtDate2.Text.Trim()==""||this.txtno2.Text.Trim()==""||
					this.txtDate4.Text.Trim()==""||this.txtdept2.Text.Trim()==""||
					this.txtStuff2.Text.Trim()=="")
				{
					JSUtil.Alert(this,"此栏位不可为空！");
                    if (this.txtdept2.Text.Trim() == "")
                    {
                        JSUtil.ExecuteStartup(this, "window.document.all.txtdept2.focus();");
                    }
                    else if (this.txtno2.Text.Trim() == "")
                    {
                        JSUtil.ExecuteStartup(this, "window.document.all.txtno2.focus();");
                    }
                    else if (this.txtDate2.Text.Trim() == "")
                    {
                        JSUtil.ExecuteStartup(this, "window.document.all.txtDate2.focus();");
                    }
                    else if (this.txtDate4.Text.Trim() == "")
                    {
                        JSUtil.ExecuteStartup(this, "window.document.all.txtDate4.focus();");
                    }
                    else if (this.txtStuff2.Text.Trim() == "")
                    {
                        JSUtil.ExecuteStartup(this, "window.document.all.txtStuff2.focus();");
                    }
                    return;
				}
				else
				{
					// Builds a Crystal record selection formula. Each criterion is a closed range
					// when its start box is filled and only an upper bound when it is blank. For
					// example, strno1="" and strno2="A9" give {生产控制_已审订单.生产订单号} <= 'A9'. Date
					// criteria are wrapped in # marks as Crystal date literals.
					ReportDocument reportDocument=new ReportDocument();//实例化打印的对象
					reportDocument.Load(Server.MapPath(Request.ApplicationPath + "/Production/OrderPrint/printyesorder1.rpt"));
					string strno1=txtno1.Text.Trim();
					string strno2=txtno2.Text.Trim();
					string strdate1=txtDate1.Text.Trim();
					string strdate2=txtDate2.Text.Trim();
					string strdate3=txtDate3.Text.Trim();
					string strdate4=txtDate4.Text.Trim();
					string strdept1=txtdept1.Text.Trim();
					string strdept2=txtdept2.Text.Trim();
					string strselect=null;
					if(strno1!="")
						strselect="{生产控制_已审订单.生产订单号} >= '"+strno1+"' AND {生产控制_已审订单.生产订单号} <= '"+strno2+"'";
					else 
						strselect="{生产控制_已审订单.生产订单号} <= '"+strno2+"'";
					if(strdate1!="")
						strselect=strselect+" AND {生产控制_已审订单.预开工日} >= #"+strdate1+"# AND {生产控制_已审订单.预开工日} <= #"+strdate2+"#";
					else 
						strselect=strselect+" AND {生产控制_已审订单.预开工日} <= #"+strdate2+"#";
					if(strdate3!="")
						strselect=strselect+" AND {生产控制_已审订单.预完工日} >= #"+strdate3+"# AND {生产控制_已审订单.预完工日} <= #"+strdate4+"#";
					else 
						strselect=strselect+" AND {生产控制_已审订单.预完工日} <= #"+strdate4+"#";
					if(strdept1!="")
						strselect=strselect+" AND {生产控制_已审订单.生产部门} >= '"+strdept1+"' AND {生产控制_已审订单.生产部门} <= '"+strdept2+"'";
					else
						strselect=strselect+" AND {生产控制_已审订单.生产部门} <= '"+strdept2+"'";

					// The formula is set on the loaded report before it is stored under
					// Session["reportSource"] and the request is redirected to the common Print
					// page.
					reportDocument.DataDefinition.RecordSelectionFormula=strselect;
                    Session["reportSource"] = reportDocument;//保存打印对象
                    Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
				}
			}
			//***********************************************帮助***************************************************************
			else if(sender.ToString()== "ToolbarButton - btnHelp")//帮助
			{
				// Help is looked up in three steps: a page-specific file under the application's
				// help folder, then an entry found through DBUtil.IsHelpExists, and otherwise an
				// alert showing the text returned for code 1400.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\OrderPrint\\printyesorder.htm"))
				{
					//打开项目所写帮助文件
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Production/OrderPrint/printyesorder.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("Production/OrderPrint/printyesorder.aspx"))//打开系统中帮助
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/OrderPrint/printyesorder.aspx",250);
					else//帮助文件中也不存在
					{
						ZenberiaDataBase h=new ZenberiaDataBase();
						JSUtil.Alert(this,h.Info(1400));
					}
				}
			}
		}
	}
}
