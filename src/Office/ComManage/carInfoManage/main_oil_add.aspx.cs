/*
 * Adds or edits one fuel record in 协同办公_车辆油耗登记表. A request with ?Event=Add2 fills the plate list
 * from 协同办公_车辆登记表 and sets ViewState["State"] to "Add". A request with ?Event=Edit loads the
 * record named by strNumber and sets "Edit". Both reset the form action to main_oil_add.aspx?, so
 * later posts carry no Event query. A "SaveAdd" in Session["Event"] checks the date, then inserts
 * through AddSave or updates through EditSave according to the saved State. After a save, the
 * parent's main frame returns to main_oil.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage.carInfoManage
{
	/// <summary>
	/// main_oil_add 的摘要说明。
	/// </summary>
	public partial class main_oil_add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox Price;
		protected System.Web.UI.WebControls.TextBox Road;
		protected System.Web.UI.WebControls.TextBox OilInput;
		protected System.Web.UI.WebControls.TextBox OilPerson;
		protected System.Web.UI.WebControls.TextBox LiCengNum;
		protected System.Web.UI.WebControls.DropDownList CarNum;
		protected System.Web.UI.WebControls.TextBox Data;
		protected System.Web.UI.HtmlControls.HtmlTextArea TEXTAREA1;
		protected System.Web.UI.WebControls.Label Label8;

		/// <summary>
		/// Holds the vehicle list in Add mode and the fuel record in Edit mode; only the vehicle
		/// list is saved to ViewState.
		/// </summary>
		System.Data.DataTable DTable;
		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting; AddSave and EditSave open and
		/// close it around a single command.
		/// </summary>
		System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		private void Page_Load(object sender, System.EventArgs e)
		{
            if (!IsPostBack)
            {
                //初始化页面控件
               	TEXTAREA1.Value ="";
			}

            if (Request.QueryString["Event"] != null)
            {
                switch (Request.QueryString["Event"].ToString())
                {
					
                    case "Add2":
						DropListInit(); 
						
                        ViewState["State"] = "Add";
                        break;
                    case "Edit":
						
                        EditRow();
						ViewState["State"] = "Edit";
                        break;
                }

                // Without this step the postback URL would still carry ?Event=..., and Add2/Edit
                // would run again on every post.
                JSUtil.ExecuteBlock(this, "window.document.main_oil_add.action=\"main_oil_add.aspx?\"");
            }

			if(Session["Event"]!=null)
			{
                switch (Session["Event"].ToString())                 // 点击"保存"时调用
				{
					case "SaveAdd":
                        Session.Remove("Event");

                        // An empty date stops the request before any save; State stays in
                        // ViewState, so the user can correct the date and save again.
                        if (Data.Text.ToString() =="")
                        {
                            JSUtil.Alert(this, "请输入日期！");
                            return;
                        }

 
						// Without a State from an earlier Add2/Edit request, nothing is saved and
						// the page does not redirect.
						if(ViewState["State"]!=null)
						{
						switch (ViewState["State"].ToString())
						{
							case "Add":
								
								AddSave();
								// Redirects even when AddSave returned false, because its result
								// is not checked.
								JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main_oil.aspx\"");

								break;
							case "Edit":
                                // CarNum holds the 编号 of the fuel record being edited; if it is
                                // missing, the break skips both the update and the redirect.
                                if(ViewState["CarNum"]!=null)
                                    EditSave((string)ViewState["CarNum"]);
                                else
                                    break;
								JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main_oil.aspx\"");
								break;
						}
						}

						break;
					
					default:
						break;
				}
			}
		}
	private void EditSave(string Num)
	{
		System.Data.SqlClient.SqlCommand me = new System.Data.SqlClient.SqlCommand ();
		//生成修改命令
		me.CommandText =   "  update 协同办公_车辆油耗登记表   ";
		me.CommandText +=  " set 日期= @date,    ";
		me.CommandText +=  " 路码表读数 =@road ,   ";
		me.CommandText +=  " 里程数 = @mileage, ";
		me.CommandText +=   " 加油量=@oil ,  ";
		me.CommandText +=   " 金额 = @price,   ";
		me.CommandText +=  " 加油人 = @person, 备注 = @remark  ";
		me.CommandText +=  " where 编号= @num  "  ;

		me.Parameters.AddWithValue("@date", Data.Text.ToString());
		me.Parameters.AddWithValue("@road", string.Format(Road.Text.Length==0?"0":Road.Text));
		me.Parameters.AddWithValue("@mileage", string.Format(LiCengNum.Text.Length==0?"0":LiCengNum.Text));
		me.Parameters.AddWithValue("@oil", string.Format(OilInput.Text.Length==0?"0":OilInput.Text));
		me.Parameters.AddWithValue("@price", string.Format(Price.Text.Length==0?"0":Price.Text));
		me.Parameters.AddWithValue("@person", OilPerson.Text.ToString());
		me.Parameters.AddWithValue("@remark", TEXTAREA1.Value.ToString());
		me.Parameters.AddWithValue("@num", Num);

		
		me.Connection = sqlConnection1; 
		sqlConnection1.Open();
		// The finally block closes the connection even when the update throws; the exception then
		// leaves Page_Load before the redirect.
		try { me.ExecuteNonQuery(); }
		finally { sqlConnection1.Close(); }
	}
	private void EditRow()
	{
		if(Request.QueryString["strNumber"]!=null)
		{
			string Num = Request.QueryString["strNumber"].ToString();

			long parsedNum;
			// A non-numeric strNumber returns before anything is stored, so State becomes "Edit"
			// without a CarNum, and a later save does nothing.
			if (!long.TryParse(Num, out parsedNum))
				return;
			
			ViewState["CarNum"] = Num;
			string sqlString =  " select 日期 ,车辆序号 ,路码表读数, 里程数, 加油量 ,金额, 加油人,备注    ";

			sqlString+=	" from 协同办公_车辆油耗登记表 ";
			// Num has passed the long check above, so it can be concatenated unquoted.
			sqlString+=  " where 编号=" + Num + "  "  ;

			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(sqlString,"车辆油耗登记表");

			if (DTable != null)
				DTable.Clear();
			
			DTable = (DataTable)db.theDataSet.Tables["车辆油耗登记表"];
			

			// Uses the record's 车辆序号 to look up its plate; both lookups read Rows[0], so the
			// record and its vehicle must both exist.
			sqlString= " select 车辆序号, 号牌号码 ,车辆名称 from 协同办公_车辆登记表  where 车辆序号="+DTable.Rows[0]["车辆序号"]+" ";
			
			db.ExecuteSelectCommand(sqlString,"车辆登记表");

			DataTable DT1 = (DataTable)db.theDataSet.Tables["车辆登记表"];

				
			// In Edit mode the drop-down holds only this one plate, and EditSave does not change
			// 车辆序号.
			this.CarNum.Items.Add(new ListItem(DT1.Rows[0]["号牌号码"].ToString()));

			this.Data.Text  =DTable.Rows[0]["日期"].ToString();
			this.Road.Text  =DTable.Rows[0]["路码表读数"].ToString();
			this.LiCengNum.Text = DTable.Rows[0]["里程数"].ToString();


			this.OilInput.Text =DTable.Rows[0]["加油量"].ToString();
			this.Price.Text =DTable.Rows[0]["金额"].ToString();
			this.OilPerson.Text =DTable.Rows[0]["加油人"].ToString();


			this.TEXTAREA1.Value = DTable.Rows[0]["备注"].ToString();
		

		}
		
	}

	// 用户点击确定，持久化新记录
	private bool AddSave()
	{
		//// 检查获取car_num , 因为数据中是车辆序号,引用下拉框时，显示的是系统中的车辆名称
		
		int carSequenceNum = 0;

		// In Add mode this is the vehicle list that DropListInit saved during the Add2 request;
		// the selected plate is matched against 号牌号码 to find its 车辆序号.
		System.Data.DataTable dt = (DataTable)ViewState["DTable"];

		if( dt != null )
		{
				for(int i =0; i<dt.Rows.Count; i++)
				{
					if(dt.Rows[i]["号牌号码"].ToString() == CarNum.SelectedValue.ToString())
					{
						// The (int) cast requires 车辆序号 to come back as a 32-bit integer; if no
						// plate matches, carSequenceNum stays 0 and 0 is inserted.
						carSequenceNum=(int)dt.Rows[i]["车辆序号"];
						break;
					}	
				}
		}
		else
        {
            // Reached only when no vehicle list was saved; the method alerts and returns false
            // without inserting.
            JSUtil.Alert(this, "无车辆序号，请进入”车辆信息管理“输入！");
            return false;   // 请情况车辆登记！                  
        }


		System.Data.SqlClient.SqlCommand me = new System.Data.SqlClient.SqlCommand();

		me.CommandText = " insert into 协同办公_车辆油耗登记表(日期 ,车辆序号 ,路码表读数, 里程数, 加油量 ,金额, 加油人,备注)    ";

		me.CommandText +=  " values(@date, @carSeq, @road ,   ";
		me.CommandText +=   " @mileage , @oil,   ";
		me.CommandText +=   "  @price, @person, @remark) " ;

		me.Parameters.AddWithValue("@date", Data.Text.ToString());
		me.Parameters.AddWithValue("@carSeq", carSequenceNum);
		me.Parameters.AddWithValue("@road", string.Format(Road.Text.Length==0?"0":Road.Text));
		me.Parameters.AddWithValue("@mileage", string.Format(LiCengNum.Text.Length==0?"0":LiCengNum.Text));
		me.Parameters.AddWithValue("@oil", string.Format(OilInput.Text.Length==0?"0":OilInput.Text));
		me.Parameters.AddWithValue("@price", string.Format(Price.Text.Length==0?"0":Price.Text));
		me.Parameters.AddWithValue("@person", OilPerson.Text.ToString());
		me.Parameters.AddWithValue("@remark", TEXTAREA1.Value.ToString());

		me.Connection = sqlConnection1; 
		sqlConnection1.Open();
		// The connection is closed whether or not the insert succeeds.
		try { me.ExecuteNonQuery(); }
		finally { sqlConnection1.Close(); }
	
		return true;
	}
	

		/// <summary>
		/// Fills the drop-down on the Add2 request only; the items persist in the control's view
		/// state for the save postback.
		/// </summary>
		private void DropListInit()
		{

			string sqlString =  " select 车辆序号,号牌号码,车辆名称 from 协同办公_车辆登记表 ";

			DBZenberia db = new DBZenberia();

			db.ExecuteSelectCommand(sqlString,"车辆登记表");
			DTable = (DataTable)db.theDataSet.Tables["车辆登记表"];


            if (DTable != null && DTable.Rows.Count >= 1)
            {
                for (int i = 0; i < DTable.Rows.Count; i++)
                {
                    // A ListItem built from text alone uses that text as its Value, so
                    // SelectedValue is the plate that AddSave compares with 号牌号码.
                    this.CarNum.Items.Add(new ListItem(DTable.Rows[i]["号牌号码"].ToString()));
                }
            }

			// Saved even when the table is null or empty; the null case is what makes AddSave show
			// its alert.
			ViewState["DTable"] = DTable;

		}
	


		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first so that its handlers are attached before base.OnInit
			// raises Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
                  this.OilInput.TextChanged += new System.EventHandler(this.OilInput_TextChanged);
                  this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void OilInput_TextChanged(object sender, System.EventArgs e)
		{

		}

		}
	}
