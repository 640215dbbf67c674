/*
 * Adds a department code under a chosen parent code, in a frame that talks to its sibling frames
 * through Session["Event"] and Session["EventArg"]. On the first load, Page_Load fills the parent
 * list with codes shorter than a full code and shows the length rule as asterisks. On a load whose
 * event is "AddMenu", it checks the name and phone. AddMenu then checks the code against the
 * parent and the rule, inserts the row and hands the new code to the left frame. Any failure sets
 * the event to "brush" and resubmits the top frame instead.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls ;
	using System.Data.SqlClient;
	using System.Configuration;
	 /// <summary>
	 ///		unit_add_frame 的摘要说明。
	 /// </summary>
	public class unit_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label label1;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtPerson;
		protected System.Web.UI.WebControls.TextBox txtphone;
		protected System.Web.UI.WebControls.TextBox txtAddress;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.TextBox TxtNumber;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.RegularExpressionValidator revphone;
		/// <summary>
		/// Code to preselect in the parent list. It comes from Session["MenuID"], or is "0" when
		/// that is absent, and is only filled on the first load.
		/// </summary>
		protected System.String MenuID ;
		protected System.Web.UI.WebControls.Label LabelNumber;

		private void Page_Load(object sender, System.EventArgs e)
		{			
			// Set on every request, because InitializeComponent creates a new connection object in
			// each OnInit.
			sqlConnection1.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			if (Session["uid"] == null ||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
			else
			{
				if (!this.IsPostBack)
				{
					// 在此处放置初始化页的用户代码
					SqlCommand cmd=new SqlCommand();
					cmd.Connection=sqlConnection1;
		
					if(Session["MenuID"] != null)
						MenuID = Session["MenuID"].ToString() ;
					else 
						MenuID = "0";

					sqlConnection1.Open();
					// GetEncodeLen runs its own reader on this connection, so it must be called
					// after Open, and it closes its reader before this one starts. Codes as long
					// as a full code are left out, since a last-level code cannot be a parent.
					// Only codes that share the first character of MenuID are listed.
					cmd.CommandText=String.Format("select 部门编号,部门名称 from 基础信息_部门编号 where  len(部门编号)<{0} and (部门编号 like @Prefix + '%')",GetEncodeLen());
					cmd.Parameters.Add(new SqlParameter("@Prefix",MenuID.Substring(0,1)));
					SqlDataReader dr=cmd.ExecuteReader();
					// Index 0 is the no-parent entry with an empty value, so count starts at 1 to
					// keep the row counter equal to the list index.
					ListItem li=new ListItem("无父菜单","");
					DropDownList1.Items.Add(li);
					TxtNumber.Text = "";
					int count =1;
					while(dr.Read()) 
					{
						li=new ListItem(dr[1].ToString(), dr[0].ToString());
						DropDownList1.Items.Add(li);
						if(dr[0].ToString() == MenuID)
						{
							DropDownList1.SelectedIndex = count;
							TxtNumber.Text = MenuID ;
						}
						count ++;
					}
					dr.Close();
					sqlConnection1.Close();
				}
				
				
				// The event is read on every load, first or postback, because the other frames set
				// it before submitting this one.
				if(Session["Event"] != null)
				{ 
					switch(Session["Event"].ToString())
					{
								
						case "AddMenu":
							if(txtName.Text == "")
							{
								JSUtil.Alert(this,"部门名称不能为空！");
								// On a failed check the event becomes "brush", which this switch
								// does not handle, before the top frame is resubmitted.
								Session.Add("Event","brush") ;
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].unit_top");
								return ;
							}
							//对部门的行政电话进行匹配性验证
							this.revphone.Validate() ;
							if(!this.revphone.IsValid)
							{
								JSUtil.Alert(this,new ZenberiaDataBase().Info(1036));
								Session.Add("Event","brush") ;
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].unit_top");
								return ;
							}
							
							// An empty result means AddMenu has already alerted and stopped.
							// Otherwise the result is the stored code, which the left frame reads
							// from EventArg to add its tree node.
							string result=AddMenu();
							if(result == "")
							{
								Session.Add("Event","brush");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].unit_top");
								break ;
							}
							Session.Add("Event","AddMenu");
							Session.Add("EventArg",result) ;
							JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].unit_left");
						
							break ;
					}
				}
			}
		}
		
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 必需的设计器支持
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Returns the inserted code, or an empty string after an alert on any failure. The order
		/// is: prefix check before the connection opens, duplicate check, classValue on the
		/// still-open connection, insert, then a lookup of 自动编号 for the log.
		/// </summary>
		protected string AddMenu()
		{  
			SqlCommand cmd=new SqlCommand();
			SqlCommand cmdInsert=new SqlCommand(); 
			cmdInsert.Connection=sqlConnection1; 
			cmd.Connection=sqlConnection1;
			
			// The new code must start with the parent code and be at least as long. With parent
			// "101", "10102" passes and "10202" fails. The no-parent entry has an empty value, so
			// any code passes here and classValue alone decides.
			if(TxtNumber.Text.Length < DropDownList1.SelectedItem.Value.Length || DropDownList1.SelectedItem.Value != TxtNumber.Text.Substring(0,DropDownList1.SelectedItem.Value.Length)) 
			{
				JSUtil.Alert(this,"你输入的编号不符合编码规则?");
				return "" ;
			}

			sqlConnection1.Open();
			cmd.CommandText="select 部门编号 from 基础信息_部门编号 where 部门编号=@Number";
			cmd.Parameters.Add(new SqlParameter("@Number",TxtNumber.Text));
			SqlDataReader dr=cmd.ExecuteReader();
			// A row with this code already exists, so it is a duplicate; the reader and connection
			// are closed before returning.
			if(dr.Read()) 
			{
				dr.Close();
				sqlConnection1.Close();
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1048));
				return "";
			}
			dr.Close();

			int validity=0;
			int flag;
			// classValue needs the connection open and returns the 1-based level, or -1. validity
			// receives the last-level flag.
			flag=classValue(ref validity);
			if(flag==-1)
			{
				sqlConnection1.Close();
				return "" ;
			}

			cmdInsert.CommandText= "insert  into 基础信息_部门编号(部门编号,编码级次,末级标志,部门名称,负责人,电话,地址,备注) values (@Number,@Level,@Last,@Name,@Person,@Phone,@Address,@Remark)";
			cmdInsert.Parameters.Add(new SqlParameter("@Number",TxtNumber.Text));
			cmdInsert.Parameters.Add(new SqlParameter("@Level",flag.ToString()));
			cmdInsert.Parameters.Add(new SqlParameter("@Last",validity.ToString()));
			cmdInsert.Parameters.Add(new SqlParameter("@Name",txtName.Text));
			cmdInsert.Parameters.Add(new SqlParameter("@Person",txtPerson.Text));
			cmdInsert.Parameters.Add(new SqlParameter("@Phone",txtphone.Text));
			cmdInsert.Parameters.Add(new SqlParameter("@Address",txtAddress.Text));
			cmdInsert.Parameters.Add(new SqlParameter("@Remark",txtRemark.Text));
			try
			{
				cmdInsert.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"增加菜单出错或不能加入，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return "";
			}

			// Reuses cmd with the @Number parameter it already holds to fetch the inserted row's
			// 自动编号 for the log entry.
			cmd.CommandText="select 自动编号 from 基础信息_部门编号 where 部门编号=@Number";
			dr=cmd.ExecuteReader();
			if(dr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,13,dr[0].ToString(),"增加菜单信息成功！");
			}
			dr.Close();
	
			sqlConnection1.Close();
			return TxtNumber.Text ;
		}

		//获得一个菜单的编码级次， validity用于表示是否是末级部门
		protected int classValue(ref int validity)
		{
			SqlCommand cmd = new SqlCommand();  
			cmd.CommandText="Select 设置值 From 系统数据_参数规则 Where 自动编号='FD34C699-C2ED-42FB-978C-319DAA99B087'";
			cmd.Connection = sqlConnection1;
			SqlDataReader dr=cmd.ExecuteReader();
			string k="";
			if(dr.Read())
			{
				k = dr[0].ToString();
			}
			dr.Close();
			//现在计算编号的级次。
			//一级编号用3表示第一级有三位，说明这是一个一级部门
			//二级编号用32，说明这是二级编号，上级部门的代号长度为3，现在部门的编号代号是2
			//以此类推!
			int curLen = TxtNumber.Text.Length;
			int preLen = curLen - DropDownList1.SelectedItem.Value.Length ;
		
			for(int i = 0; i<k.Length; i++)
			{
				// Set before the check on the last digit, so only a code at the final level, such
				// as "1010203" under "322", is stored as last.
				if(i == k.Length-1)
					validity=1;
				curLen -= k[i]-'0' ;
				if(curLen ==0 && preLen == k[i] - '0') 
				{
					return i+1;
				}
			}
			// No level matched, for example a code two levels below its parent or one that does
			// not end on a level boundary.
			JSUtil.Alert(this,"你输入的编号不符合编码规则?");
			return -1;
		}
		//计算出部门编号的编码长度
		protected int GetEncodeLen()
		{
			SqlCommand cmd = new SqlCommand();  
			cmd.CommandText="Select 设置值 From 系统数据_参数规则 Where 自动编号= 'FD34C699-C2ED-42FB-978C-319DAA99B087'";
			cmd.Connection = sqlConnection1;
			SqlDataReader dr=cmd.ExecuteReader();
			string k="";
			if(dr.Read())
			{
				k = dr[0].ToString();
			}
			dr.Close();	
			int strLen=0;
			for(int i=0; i<k.Length; i++)
			{
				strLen += k[i]-'0' ;
			}
			//显示部门编号的编码规则
			for(int i=0; i<k.Length ;i++)
			{	
				for(int j=0; j<k[i] - '0';j++) 
				{
					this.LabelNumber.Text += "*";
				}
				this.LabelNumber.Text += " " ;
			}
		
			
			return strLen;
		}

		/// <summary>
		/// Prefills the code box with the parent code, so only the new level's digits need typing.
		/// </summary>
		private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			TxtNumber.Text = DropDownList1.SelectedItem.Value; 
		}
	}
}
