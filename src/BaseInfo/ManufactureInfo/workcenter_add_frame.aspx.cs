/*
 * Adds a work-center record from a form with department, cost rates, daily hour limits and a key
 * flag. Page_Load fills the department list with "number , name" items. When Session["Copy"] is
 * set, it also prefills every field from the row whose ID is Session["DataGridSelection"]. Any
 * toolbar click except Exit first checks the ID and the required boxes; then Save and Next call
 * AddPosition, which rejects a duplicate ID, inserts and logs. Save closes the window on success,
 * while Next keeps it open and refills the form from the values AddPosition copied into the page's
 * string fields during the same request.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// workcenter_add 的摘要说明。
	/// </summary>
	public class workcenter_add_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.DropDownList ddlAffiliatedDepartment;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.Label Label16;
		protected System.Web.UI.WebControls.Label Label17;
		protected System.Web.UI.WebControls.Label Label18;
		protected System.Web.UI.WebControls.Label Label19;
		protected System.Web.UI.WebControls.TextBox txtWorkCenterID;
		protected System.Web.UI.WebControls.TextBox txtWorkCenterName;
		protected System.Web.UI.WebControls.CheckBox cbxWhetherKey;
		protected System.Web.UI.WebControls.TextBox txtMaxManhour;
		protected System.Web.UI.WebControls.TextBox txtRatingManhour;
		protected System.Web.UI.WebControls.TextBox txtMaxMachinehour;
		protected System.Web.UI.WebControls.TextBox txtRatingMachinehour;
		protected System.Web.UI.WebControls.TextBox txtManpowerFeeRatio;
		protected System.Web.UI.WebControls.TextBox txtMakeFeeRatio;

	
		// For adding a new ChildCategory
		protected int iTemp;
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();	
		/// <summary>
		/// AddPosition closes this connection on every return path, so its callers can open it
		/// again afterwards.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// These fields are set by AddPosition after a successful insert and read only by the
		/// btnNext branch in the same request. They do not carry over between requests.
		/// </summary>
		protected string strWorkCenterID = null;
		protected string strWorkCenterName = null;

		protected string strMaxManhour = null;
		protected string strRatingManhour = null;
		protected string strMaxMachinehour = null;
		protected string strRatingMachinehour = null;
		protected string strManpowerFeeRatio = null;
		protected string strMakeFeeRatio = null;
		 
		protected string strRemark = null;

		//------------------------------------------------
		//  定义函数
		//------------------------------------------------
		private int AddPosition()
		{

			// Searching for if the ChildCategoryID exists
			SqlCommand commandData = new SqlCommand();
			// Returns 0 after a successful insert. Returns -1 when the ID already exists or the
			// insert fails; in both -1 cases an alert has been shown and the connection closed.
			commandData.Connection = sqlConnection1;		
			commandData.CommandText ="select  工作中心编号  from   基础信息_工作中心  where  工作中心编号 =@WorkCenterID";
			commandData.Parameters.Add(new SqlParameter("@WorkCenterID", txtWorkCenterID.Text.ToString().Trim()));
			sqlConnection1.Open();
			SqlDataReader mydataReader = commandData.ExecuteReader();

			// Any row with the same trimmed ID counts as a duplicate, and nothing is inserted.
			if(mydataReader.Read())
			{
				JSUtil.Alert(this, hexiedb.Info(1156));
				mydataReader.Close();
				sqlConnection1.Close();
				return -1;
			}


			mydataReader.Close();

			// Insert a new rdocord into the database
			int b;
			// The checkbox becomes 0 or 1 for the insert and is kept in iTemp for the Next button.
			if(cbxWhetherKey.Checked==false)
			{b=0;}
			else
			{b=1;}

			string temp = ddlAffiliatedDepartment.SelectedItem.Text.ToString();

			int i;
			string strsex = null;
			// Finds the first comma in the selected item's text and takes everything after it as
			// the department name. For "D01 , Sales" the comma is at index 4, i becomes 5, the
			// substring is " Sales", and "Sales" is looked up after trimming. Text with no comma
			// would leave i at Length+1 and make Substring throw.
			for(i = 0 ; i < temp.Length ; i++ )
			{
				if(temp[i].ToString() == ",")
				{
					break;
				}
			}
			i++;

			int index = temp.Length - i;
			strsex = temp.Substring(i,index);

			commandData.CommandText =" select  部门编号 from  基础信息_部门编号 where 部门名称=@DepartmentName";
			commandData.Parameters.Clear();
			commandData.Parameters.Add(new SqlParameter("@DepartmentName", strsex.Trim()));
			mydataReader = commandData.ExecuteReader();
			if(mydataReader.Read())
			{
				// The selected item's display text is replaced with the department number found,
				// and @Department below inserts that text. If no department matches, the full
				// "number , name" text is inserted.
				ddlAffiliatedDepartment.SelectedItem.Text = mydataReader[0].ToString();
			}
			mydataReader.Close();

			// 执行插入
			commandData.CommandText = 
				"insert into   基础信息_工作中心   (工作中心编号,工作中心名称,所属部门 ,人工费用费率,制造费用费率 , 是否关键,日最大工时,日额定工时,日最大机时,日额定机时,备注) "
				+ "values (@WorkCenterID,@WorkCenterName,@Department,@ManpowerFeeRatio,@MakeFeeRatio,@WhetherKey,@MaxManhour,@RatingManhour,@MaxMachinehour,@RatingMachinehour,@Remark)" ;
			// Rates and hours are passed as trimmed strings. A value the column cannot take makes
			// ExecuteNonQuery throw, and the method returns -1.
			commandData.Parameters.Clear();
			commandData.Parameters.Add(new SqlParameter("@WorkCenterID", txtWorkCenterID.Text.Trim()));
			commandData.Parameters.Add(new SqlParameter("@WorkCenterName", txtWorkCenterName.Text.Trim()));
			commandData.Parameters.Add(new SqlParameter("@Department", ddlAffiliatedDepartment.SelectedItem.Text));
			commandData.Parameters.Add(new SqlParameter("@ManpowerFeeRatio", txtManpowerFeeRatio.Text.Trim()));
			commandData.Parameters.Add(new SqlParameter("@MakeFeeRatio", txtMakeFeeRatio.Text.Trim()));
			commandData.Parameters.Add(new SqlParameter("@WhetherKey", b));
			commandData.Parameters.Add(new SqlParameter("@MaxManhour", txtMaxManhour.Text.Trim()));
			commandData.Parameters.Add(new SqlParameter("@RatingManhour", txtRatingManhour.Text.Trim()));
			commandData.Parameters.Add(new SqlParameter("@MaxMachinehour", txtMaxMachinehour.Text.Trim()));
			commandData.Parameters.Add(new SqlParameter("@RatingMachinehour", txtRatingMachinehour.Text.Trim()));
			commandData.Parameters.Add(new SqlParameter("@Remark", txtRemark.Text.Trim()));

			try
			{
				commandData.ExecuteNonQuery();

			}
			catch (Exception exc)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + exc.Message);
				sqlConnection1.Close();
				return -1;
			}
			
			// Untrimmed text is kept here, unlike the trimmed values that were inserted. strRemark
			// is set to null rather than copied.
			strWorkCenterID = txtWorkCenterID.Text;
			strWorkCenterName = txtWorkCenterName.Text;
			iTemp = b;
			strMaxManhour = txtMaxManhour.Text;
			strRatingManhour = txtRatingManhour.Text;
			strMaxMachinehour = txtMaxMachinehour.Text;
			strRatingMachinehour = txtRatingMachinehour.Text ;
			strManpowerFeeRatio = txtManpowerFeeRatio.Text;
			strMakeFeeRatio = txtMakeFeeRatio.Text;
				
			strRemark = null;

			// 写入日志

			commandData.CommandText = "select 自动编号  from   基础信息_工作中心  where 工作中心编号=@WorkCenterID"; 
			commandData.Parameters.Clear();
			// The new row's auto-number is read back by ID and passed to the log. If no row is
			// found, no log entry is written.
			commandData.Parameters.Add(new SqlParameter("@WorkCenterID", txtWorkCenterID.Text.Trim()));
			mydataReader = commandData.ExecuteReader();
			if(mydataReader.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 43, mydataReader[0].ToString()  , "增加工作中心成功！");
			}

			mydataReader.Close();
			//--------------------  传入addlog  完成  ---------------------------------
			sqlConnection1.Close();

			return 0;
		}


#region 代码编辑器自动生成代码

		protected override void OnInit(EventArgs e)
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
			this.ID = "workcenter_add_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		
		//--------------------------------------------------------
		//	Features for Events Handling
		//--------------------------------------------------------
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx") ;
				// Response.End keeps the rest of the page from running without a login.
				Response.End() ;
			}

			// For Adding
			if(!IsPostBack)
			{
				SqlCommand commandData = new SqlCommand();
				commandData.Connection = sqlConnection1;		

				commandData.CommandText = " select   部门名称,部门编号 from  基础信息_部门编号 order by  部门编号 " ;
				sqlConnection1.Open();
				System.Data.SqlClient.SqlDataReader mydataReaderNew1 = commandData.ExecuteReader();
		
				ddlAffiliatedDepartment.Items.Clear();
				while(mydataReaderNew1.Read())
				{
					// Column 1 is the number and column 0 the name, giving "number , name". This
					// is the shape AddPosition splits on the comma.
					ddlAffiliatedDepartment.Items.Add(mydataReaderNew1[1].ToString() + " , " + mydataReaderNew1[0].ToString());
				}

				mydataReaderNew1.Close();
        
				if(Session["Copy"]!=null)
				{
					bool bWhetherKey = false ;

					// Copy mode uses the whole selection string as the source ID, so it expects a
					// single key.
					txtWorkCenterID.Text = Session["DataGridSelection"].ToString(); 
					 
					commandData.CommandText="select   工作中心名称 , 人工费用费率 , 制造费用费率 , 是否关键, 日最大工时, 日额定工时, 日最大机时, 日额定机时, 备注   from  基础信息_工作中心    where  工作中心编号=@WorkCenterID" ;
					commandData.Parameters.Clear();
					commandData.Parameters.Add(new SqlParameter("@WorkCenterID", txtWorkCenterID.Text));
					mydataReaderNew1 = commandData.ExecuteReader();

					//输出查找的结果
					if(mydataReaderNew1.Read())
					{
						// Every copied text field, the ID included, gets the "复制1" suffix; source
						// ID "WC01" shows as "WC01复制1". The key flag is read with GetBoolean, so
						// column 3 must be a non-null bit.
						txtWorkCenterName.Text =  mydataReaderNew1[0].ToString() + "复制1";
						txtManpowerFeeRatio.Text = mydataReaderNew1[1].ToString() + "复制1";
						txtMakeFeeRatio.Text = mydataReaderNew1[2].ToString() + "复制1";
						bWhetherKey = mydataReaderNew1.GetBoolean(3);
						txtMaxManhour.Text = mydataReaderNew1[4].ToString() + "复制1";
						txtRatingManhour.Text = mydataReaderNew1[5].ToString() + "复制1";
						txtMaxMachinehour.Text = mydataReaderNew1[6].ToString() + "复制1";
						txtRatingMachinehour.Text = mydataReaderNew1[7].ToString() + "复制1";
						txtRemark.Text = mydataReaderNew1[8].ToString() + "复制1";
					}
					mydataReaderNew1.Close();
					txtWorkCenterID.Text = txtWorkCenterID.Text + "复制1";
						// 输出DropDoropdownlist list  指定
					commandData.CommandText="select  部门编号, 部门名称  from  基础信息_部门编号   order by  部门编号 " ;
					commandData.Parameters.Clear();
					// The list is rebuilt with columns in number-then-name order, matching the
					// format used above.
					mydataReaderNew1 = commandData.ExecuteReader();
		
					// Take the value from the DropDownList into it
					ddlAffiliatedDepartment.Items.Clear();
					while(mydataReaderNew1.Read())
					{
						ddlAffiliatedDepartment.Items.Add(mydataReaderNew1[0].ToString() + " , " + mydataReaderNew1[1].ToString());
					}
					mydataReaderNew1.Close();
					if(bWhetherKey == false)
						cbxWhetherKey.Checked = false;
					else
						cbxWhetherKey.Checked = true;

	
				}


				// Closes the connection opened above for both the normal and the copy path.
				sqlConnection1.Close();
			}
		}


		//---------------------------------------------------------
		// Responds the click-event of the toolbar buttons. And 
		// to response the different events correspond the diferent
		// buttons click events. 
		//---------------------------------------------------------
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{

			// Exit
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				// Exit stores ShowAll in Session before closing the window.
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
				return ;
			}

			//---------------------------------------------
			// Check the validity of the inputs
			//---------------------------------------------
			if(txtWorkCenterID.Text.Trim()=="")
			{
				// These checks run for every button except Exit, before the Save or Next branch is
				// chosen. The remark is the only optional box.
				JSUtil.Alert(this, "工作中心编号不能为空！");
				return;
			}
			
			bool WhetherNormal;
			char chCurrent;
			string CheckString;

			CheckString=txtWorkCenterID.Text.ToString().Trim();
			WhetherNormal = true;
			// Each character must be a-z, A-Z or 0-9. "WC01" passes; "WC-01" fails at '-', and the
			// alert below stops the click.
			for(int Checkii=0;Checkii<CheckString.Length;Checkii++)
			{
				chCurrent=CheckString[Checkii];
				if(chCurrent<'a' || chCurrent>'z')
				{
					if(chCurrent<'0' || chCurrent>'9')
					{
						if(chCurrent<'A' || chCurrent>'Z')
						{
							WhetherNormal = false;
						}
					}
				}
			}
			if(WhetherNormal == false)
			{
				JSUtil.Alert(this,"输入的工作中心编号有误，请重新输入！");
				return;
			}
				

			if(txtWorkCenterName.Text.Trim()=="")
			{
				JSUtil.Alert(this, "工作中心名称不能为空！");
				return;
			}

			if(txtManpowerFeeRatio.Text.Trim()=="")
			{
				JSUtil.Alert(this, "人工费用费率不能为空！");
				return;
			}
			if(txtMakeFeeRatio.Text.Trim()=="")
			{
				JSUtil.Alert(this, "制造费用费率不能为空！");
				return;
			}
			
			if(txtMaxManhour.Text.Trim()=="")
			{
				JSUtil.Alert(this, "日最大工时不能为空！");
				return;
			}
			if(txtRatingManhour.Text.Trim()=="")
			{
				JSUtil.Alert(this, "日额定工时不能为空！");
				return;
			}
			
			if(txtMaxMachinehour.Text.Trim()=="")
			{
				JSUtil.Alert(this, "日最大机时不能为空！");
				return;
			}
			if(txtRatingMachinehour.Text.Trim()=="")
			{
				JSUtil.Alert(this, "日额定机时不能为空！");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnSave")
			{

				if(AddPosition() == -1)
				{
							
					SqlCommand commandData = new SqlCommand();
					commandData.Connection = sqlConnection1;		
					// AddPosition has already closed the connection, so it is opened again to
					// rebuild the department list after a rejected save.
					sqlConnection1.Open();
				
					commandData.CommandText="select  部门编号, 部门名称 from  基础信息_部门编号   order by  部门编号 " ;
					System.Data.SqlClient.SqlDataReader mydataReaderNew1 = commandData.ExecuteReader();
		
					// Take the value from the DropDownList into it
					ddlAffiliatedDepartment.Items.Clear();
					while(mydataReaderNew1.Read())
					{
						ddlAffiliatedDepartment.Items.Add(mydataReaderNew1[0].ToString() + " , " + mydataReaderNew1[1].ToString());
					}
					mydataReaderNew1.Close();

					sqlConnection1.Close();
					return;
				}
				
				// On success, ShowAll is stored and the window closes.
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
				return ;
			}

			if(sender.ToString() == "ToolbarButton - btnNext")
			{
				

				SqlCommand commandData = new SqlCommand();
				commandData.Connection = sqlConnection1;

				if(AddPosition() == -1)
				{
					sqlConnection1.Open();

					commandData.CommandText="select  部门编号, 部门名称 from  基础信息_部门编号   order by  部门编号 " ;
					System.Data.SqlClient.SqlDataReader mydataReaderNew1 = commandData.ExecuteReader();
		
					// Take the value from the DropDownList into it
					ddlAffiliatedDepartment.Items.Clear();
					while(mydataReaderNew1.Read())
					{
						ddlAffiliatedDepartment.Items.Add(mydataReaderNew1[0].ToString() + " , " + mydataReaderNew1[1].ToString());
					}
					mydataReaderNew1.Close();
					sqlConnection1.Close();
					return;
				}

				// After a successful insert, the list is rebuilt and the form is refilled from the
				// saved fields, each with the copy suffix, ready for a similar entry. Saved ID
				// "WC01" becomes "WC01复制1", and the remark becomes just "复制1" because strRemark is
				// null.
				sqlConnection1.Open();
				
				commandData.CommandText="select  部门编号, 部门名称 from  基础信息_部门编号   order by  部门编号 " ;
				System.Data.SqlClient.SqlDataReader mydataReaderNew = commandData.ExecuteReader();
		
				// Take the value from the DropDownList into it
				ddlAffiliatedDepartment.Items.Clear();
				while(mydataReaderNew.Read())
				{
					ddlAffiliatedDepartment.Items.Add(mydataReaderNew[0].ToString() + " , " + mydataReaderNew[1].ToString());
				}
				mydataReaderNew.Close();
				sqlConnection1.Close();

				// the set of textbox
				txtWorkCenterID.Text = strWorkCenterID + "复制1";
				txtWorkCenterName.Text =  strWorkCenterName + "复制1";
				txtManpowerFeeRatio.Text = strManpowerFeeRatio + "复制1";
				txtMakeFeeRatio.Text = strMakeFeeRatio + "复制1";
				txtMaxManhour.Text = strMaxManhour + "复制1";
				txtRatingManhour.Text = strRatingManhour + "复制1";
				txtMaxMachinehour.Text = strMaxMachinehour + "复制1";
				txtRatingMachinehour.Text = strRatingMachinehour + "复制1";
				txtRemark.Text = strRemark + "复制1"; // 备注



				// iTemp holds the 0 or 1 that AddPosition inserted, which restores the key flag.
				if(iTemp == 0)
					cbxWhetherKey.Checked = false;
				else
					cbxWhetherKey.Checked = true;

				
			}  // if(sender.ToString() == "ToolbarButton - btnNext")
		}   // END	private void Toolbar1_ButtonClick(object sender, System.EventArgs e)

	}   // END	public class workcenter_add_frame : System.Web.UI.Page
}
