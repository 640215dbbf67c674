/*
 * Dialog page that collects a range of production orders (start and end order number, each with a
 * line), a start and end date and a mode, then runs the stored procedure pr_sfc60200 with them.
 * The radio list keeps the mode in Session["Code"]. Hidden1 carries a selection step between
 * requests, which OnDBClick advances: first a selection dialog opens, then the values it leaves in
 * session are copied in. The OK button checks the input, fills defaults, calls Stores, and then
 * closes the window.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Working
{
	/// <summary>
	/// create 的摘要说明。
	/// </summary>
	public class create : System.Web.UI.Page
	{
		/// <summary>
		/// Used by Stores and NumValid, each of which opens and closes it within the same call.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox6;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden2;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

	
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
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick_1);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Code follows the choice shown (item values "1" and "2"), on postbacks as well.
			Session.Add("Code", RadioButtonList1.SelectedValue);

			if((Session["uid"]==null)||(Session["uid"].ToString()=="")) 
			{ 
				this.Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				this.Response.End();			
			}

			// 对文本框添加 ondblclick 双击事件

			TextBox1.Attributes.Add("ondblclick","myclick1()");
			
			TextBox2.Attributes.Add("ondblclick","myclick2()");

			TextBox3.Attributes.Add("ondblclick","myclick3()");
			
			TextBox4.Attributes.Add("ondblclick","myclick4()");

			if(!Page.IsPostBack)
			{
				Hidden1.Value = null;
			}

			if(Hidden1.Value != null)
			{
				OnDBClick(Hidden1.Value) ;
			}
		}

		/// <summary>
		/// Runs pr_sfc60200 with typed parameters: a char(1) mode, char(9) order numbers, int line
		/// numbers, three datetimes and a char(10) user. It returns true when the call completes.
		/// On any exception it shows the message in an alert, closes the connection and returns
		/// false.
		/// </summary>
		private bool Stores(char code, string startdocno, int startdocseq, string enddocno, int enddocseq, DateTime startdate, DateTime enddate, string modifydate, string modifyuser)
		{
			SqlCommand sqlCommand = new SqlCommand();

			sqlCommand.CommandType = CommandType.StoredProcedure;
			sqlCommand.Connection=sqlConnection1;	

			sqlCommand.Parameters.Add("@v_code", SqlDbType.Char, 1);
			sqlCommand.Parameters.Add("@v_startdocno", SqlDbType.Char, 9);
			sqlCommand.Parameters.Add("@v_startdocseq", SqlDbType.Int);
			sqlCommand.Parameters.Add("@v_enddocno", SqlDbType.Char, 9);
			sqlCommand.Parameters.Add("@v_enddocseq", SqlDbType.Int);
			sqlCommand.Parameters.Add("@v_startdate", SqlDbType.DateTime);
			sqlCommand.Parameters.Add("@v_enddate", SqlDbType.DateTime);			
			sqlCommand.Parameters.Add("@v_modifydate", SqlDbType.DateTime);
			sqlCommand.Parameters.Add("@v_modifyuser", SqlDbType.Char, 10);

			sqlCommand.Parameters["@v_code"].Value=code;
			sqlCommand.Parameters["@v_startdocno"].Value=startdocno;
			sqlCommand.Parameters["@v_startdocseq"].Value=startdocseq;
			sqlCommand.Parameters["@v_enddocno"].Value=enddocno;
			sqlCommand.Parameters["@v_enddocseq"].Value=enddocseq;
			sqlCommand.Parameters["@v_startdate"].Value=startdate;
			sqlCommand.Parameters["@v_enddate"].Value=enddate;			
			sqlCommand.Parameters["@v_modifydate"].Value=modifydate;
			sqlCommand.Parameters["@v_modifyuser"].Value=modifyuser;
			
			sqlCommand.CommandText="pr_sfc60200";

			sqlConnection1.Open();
			try
			{
				sqlCommand.ExecuteNonQuery();
			}
			catch(Exception Err)
			{
				JSUtil.Alert(this,"操作失败！"+"出错原因为："+Err.Message.ToString());
				this.sqlConnection1.Close();
				return false;
			}
			this.sqlConnection1.Close();
			return true;
		}

		/// <summary>
		/// An empty start date is replaced with a fixed earliest date, and that value stays in
		/// TextBox3 and is later passed to Stores. When an end date is given, both dates must parse
		/// and the start must not be later than the end. Equal dates pass because Compare returns
		/// 0.
		/// </summary>
		private bool DateCmp()
		{
			if(TextBox3.Text == "")
			{
				TextBox3.Text = "1900-1-1";
			}

			if(TextBox4.Text.Trim() != "")
			{
				if(!IsDate(TextBox3.Text) || !IsDate(TextBox4.Text))
				{
					JSUtil.Alert(this,"您输入的时间格式有错，请确认！");
					return false;
				}

				DateTime startdate = Convert.ToDateTime(TextBox3.Text.ToString().Trim());
				DateTime enddate = Convert.ToDateTime(TextBox4.Text.ToString().Trim());

				if(DateTime.Compare(startdate, enddate) > 0)
				{
					JSUtil.Alert(this,"您输入的时间有错，请确认！");
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// DateTime.Parse uses the server's current culture, so the accepted formats depend on it.
		/// Convert.ToDateTime in the callers parses the same way.
		/// </summary>
		private bool IsDate(string date)
		{
			try
			{
				DateTime.Parse(date);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// An empty value returns true, which lets the start order be blank. Otherwise the order
		/// must appear among approved orders of type M or C. When it is absent, the text box whose
		/// trimmed text equals the value is cleared (TextBox1 is checked first) and false is
		/// returned.
		/// </summary>
		private bool NumValid(string num)
		{
			if(num != "")
			{
				SqlCommand cmm = new SqlCommand();
				cmm.CommandText = " SELECT  DISTINCT 生产订单号   FROM   生产控制_已审订单 "+ 
					              "WHERE   (类型='M' OR  类型='C') and 生产控制_已审订单.生产订单号 =@docno  ORDER BY 生产订单号 ASC";
				cmm.Parameters.Add(new SqlParameter("@docno", num));
				cmm.Connection = sqlConnection1;
				sqlConnection1.Open();
				SqlDataReader reader = cmm.ExecuteReader();
				if(reader.Read()==false)
				{
					reader.Close();
					this.sqlConnection1.Close();
					if(TextBox1.Text.Trim() == num)
					{
						TextBox1.Text = "";
						return false;
					}
					if(TextBox2.Text.Trim() == num)
					{
						TextBox2.Text = "";
						return false;
					}
				}
				reader.Close();
				this.sqlConnection1.Close();
			}

			return true;
		}


		/// <summary>
		/// Index 0 maps to "1" and index 1 to "2". Any other index, such as -1 with nothing
		/// selected, leaves Session["Code"] as Page_Load set it. This handler runs after Page_Load
		/// on the postback.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int code;
			code = RadioButtonList1.SelectedIndex;
			if(code == 0)
			{
				Session["Code"] = "1";
			}
			if(code == 1)
			{
				Session["Code"] = "2";
			}
		}

		/// <summary>
		/// A clickedN value opens the order dialog for boxes 1 and 2, or the date dialog for boxes
		/// 3 and 4, and records txtN. On a later request with txtN and the session entries present,
		/// the entries are copied in, cleared, and Hidden1 is reset. If the entries are still
		/// missing, txtN stays and is tried again on the next request.
		/// </summary>
		private void OnDBClick(string DBClick)
		{
			//单击image事件触发
			switch(Hidden1.Value.ToLower())
			{
				case "clicked1":
					Hidden1.Value = "txt1";
					JSUtil.OpenDialog(this, "create_select_producenum_dialog.aspx", 550,300,"create");
					break;
				case "clicked2":
					Hidden1.Value = "txt2";
					JSUtil.OpenDialog(this, "create_select_producenum_dialog.aspx", 550, 300, "create");
					break;
				case "clicked3":
					Hidden1.Value = "txt3";
					JSUtil.OpenDialog(this, "create_selectdata_dialog.aspx", 270, 280, "create");
					break;
				case "clicked4":
					Hidden1.Value = "txt4";
					JSUtil.OpenDialog(this, "create_selectdata_dialog.aspx", 270, 280, "create");
					break;

			}
			if(Hidden1.Value == "txt1")
			{
				// ProductionID fills the order number and RawID its line: boxes 1 and 5 for the
				// start, boxes 2 and 6 for the end.
				if(Session["ProductionID"] != null && Session["RawID"] !=null )
				{
							TextBox1.Text = Session["ProductionID"].ToString();
							TextBox5.Text = Session["RawID"].ToString();

					Session["ProductionID"] = null;
					Session["RawID"] = null;
					Hidden1.Value = null;
				}
			}
			else if(Hidden1.Value == "txt2")
			{
				if(Session["ProductionID"] != null && Session["RawID"] !=null)
				{
							TextBox2.Text = Session["ProductionID"].ToString();
							TextBox6.Text = Session["RawID"].ToString();
				
					Session["ProductionID"] = null;
					Session["RawID"] = null;
					Hidden1.Value = null;
				}
			}
			else if(Hidden1.Value == "txt3")
			{
				if(Session["mySelectedData"] != null)
				{
							TextBox3.Text = Session["mySelectedData"].ToString();
					Session["mySelectedData"] = null;
					Hidden1.Value = null;
				}
			}
			else if(Hidden1.Value == "txt4")
			{
				if(Session["mySelectedData"] != null)
				{
							TextBox4.Text = Session["mySelectedData"].ToString();
					Session["mySelectedData"] = null;
					Hidden1.Value = null;
				}
			}
		}

		private void Toolbar1_ButtonClick_1(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\Working\\create.htm"))
				{
					brametra.JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Production\\Working"+ "/" + "create.htm", 250);
					return;
				}
				else
				{
					if (DBUtil.IsHelpExists("Production\\Working" + "/" + "create.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production\\Working" + "/" + "create.aspx", 250);
						return;
					}
				}
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
				return; 
			}
			else if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnOk")
			{
				// The end order and its line are required while the start order may be empty; NumValid accepts
				// an empty value.
				if(TextBox2.Text == "" || TextBox6.Text == "")
				{
					JSUtil.Alert(this, "结束生产订单单号或行号不能为空！");
					return;
				}

				// The end date is required here, so DateCmp below always checks the date order.
				if(TextBox4.Text == "")
				{
					JSUtil.Alert(this, "请选择开工日期");
					return;
				}

				// A failed check has already cleared the offending box, so the user sees it
				// emptied along with this alert.
				if(!NumValid(TextBox1.Text)||!NumValid(TextBox2.Text))
				{
					JSUtil.Alert(this,"输入的生产定单号无效！");
					return;
				}
			
				if(!DateCmp())
				{
					return;
				}

				// An empty start line becomes 0 before the conversion, because Convert.ToInt16
				// cannot parse an empty string.
				if(TextBox5.Text == "" || TextBox3.Text == "")
				{
					if(TextBox5.Text == "")
					{
						TextBox5.Text = "0";
					}
					
					if(TextBox3.Text == "")
					{
						TextBox3.Text = "1900-1-1";
					}
				}

				// Line numbers must be whole numbers from -32768 to 32767 for Convert.ToInt16, and
				// both dates must parse. The modification time is passed as the server's current
				// time in string form.
				if(Stores(Convert.ToChar(Session["code"].ToString()), 
							TextBox1.Text.ToString(), Convert.ToInt16(TextBox5.Text), 
					TextBox2.Text.ToString(), Convert.ToInt16(TextBox6.Text), 
					Convert.ToDateTime(TextBox3.Text), Convert.ToDateTime(TextBox4.Text),
					DateTime.Now.ToString(), Session["uid"].ToString()))
				{
					JSUtil.Alert(this,"成功完成！");
				}
				else
				{
					JSUtil.Alert(this,"无相关数据处理！");
				}

				//close the window 
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);

			}
		}

	}
}
