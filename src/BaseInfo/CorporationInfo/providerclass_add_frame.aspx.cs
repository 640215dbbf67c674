/*
 * Adds a supplier category whose code must extend a chosen parent code by exactly one level of a
 * coding rule read from the parameter table. Page_Load lists possible parents on first load. When
 * Session["Event"] is "AddMenu", it validates the input and inserts through AddMenu, which uses
 * classValue to find the new level and the last-level flag. On success the new code goes to the
 * left frame as EventArg; on failure Event becomes "brush" and the top frame is resubmitted.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	/// Summary description for providerclass_add_frame.
	/// </summary>
	public class providerclass_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.Label Label3;
		
		protected System.Web.UI.WebControls.TextBox TxtName;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label LabelNumber;
		protected System.Web.UI.WebControls.Label Label18;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;




		private void Page_Load(object sender, System.EventArgs e)
		{
			
		    // InitializeComponent creates the connection without a connection string, so it is set
		    // here on each request before any use.
		    sqlConnection1.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if(!IsPostBack)
			{

				string s;
				SqlCommand sqlCommand1=new SqlCommand();
				sqlCommand1.Connection=this.sqlConnection1;
                // The first two characters of MenuID, or "00" when MenuID is missing or too short,
                // limit the parents to codes with that prefix. A parent equal to the full MenuID
                // is preselected and copied into the code box.
                if(Session["MenuID"]!=null&&Session["MenuID"].ToString().Length>=2)
					s=Session["MenuID"].ToString();
				else
					s="00";
				sqlConnection1.Open();		
				// GetEncodeLen needs the connection already open; only codes shorter than the full
				// rule length can be parents.
				sqlCommand1.CommandText="select 分类编号,分类名称 from 基础信息_供应商分类 where len(分类编号)<"+this.GetEncodeLen()+" and (分类编号 like @Prefix+'%')";
				sqlCommand1.Parameters.Add("@Prefix",SqlDbType.NVarChar).Value=s.Substring(0,2);
				SqlDataReader dataReader=sqlCommand1.ExecuteReader();
				ListItem item=new ListItem("无父菜单","");
				DropDownList1.Items.Add(item);
				txtNumber.Text="";
				// Counting starts at 1 because index 0 is the no-parent entry, whose empty value
				// lets any code pass the prefix check in AddMenu.
				int i=1;
				while(dataReader.Read())
				{
					item=new ListItem(dataReader[1].ToString(),dataReader[0].ToString());
					DropDownList1.Items.Add(item);
					if(dataReader[0].ToString()==s)
					{
						DropDownList1.SelectedIndex=i;
						txtNumber.Text=s;
					}
					i=i+1;
				}
				dataReader.Close();
				sqlConnection1.Close();
			}
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "AddMenu":
				
					if(TxtName.Text==""||txtNumber.Text=="")
					{
						JSUtil.Alert(this,"分类编号与分类名称不能为空！");
						Session.Add("Event","brush");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].providerclass_top");
						return;
					}
					string int1=AddMenu();
					if(int1=="")
					{
						Session.Add("Event","brush");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].providerclass_top");
						return;
					}
						Session.Add("Event","AddMenu");
						Session.Add("EventArg",int1);
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].providerclass_left");
					break;
				}
			}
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
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
			this.ID = "providerclass_add_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion
		/// <summary>
		/// Returns the inserted code, or an empty string after an alert when the code lacks the
		/// parent prefix, already exists, fits no level or fails to insert.
		/// </summary>
		protected string AddMenu()
		{
			SqlCommand cmd = new SqlCommand();
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;
			cmd.Connection = this.sqlConnection1;
			if(!txtNumber.Text.StartsWith(DropDownList1.SelectedItem.Value))
			{
				JSUtil.Alert(this,"你输入的编号不符合编码规则?");
				return "";

			}

			// 写入数据
			sqlConnection1.Open();
			cmd.CommandText = "select 分类编号 from 基础信息_供应商分类 where 分类编号=@Number";
			cmd.Parameters.Add("@Number",SqlDbType.NVarChar).Value=txtNumber.Text.ToString();
			SqlDataReader dataReader=cmd.ExecuteReader();          
			
			if(dataReader.Read())
			{
				//已存在
				dataReader.Close();
				sqlConnection1.Close();
				ZenberiaDataBase db=new ZenberiaDataBase();
				JSUtil.Alert(this,db.Info(1048));
				return "";
			}
			else
			{
				//可以添加
				dataReader.Close();
				int k1=0;
				int k=classValue(ref k1);

				if(k==-1)
				{
					sqlConnection1.Close();
                    return "";

				}
				sqlCommand1.CommandText ="insert  into 基础信息_供应商分类(分类编号,分类名称,编号级次,末级标志) values (@Number,@Name,@Level,@Last)";
				sqlCommand1.Parameters.Add("@Number",SqlDbType.NVarChar).Value=txtNumber.Text;
				sqlCommand1.Parameters.Add("@Name",SqlDbType.NVarChar).Value=TxtName.Text;
				sqlCommand1.Parameters.Add("@Level",SqlDbType.NVarChar).Value=k.ToString();
				sqlCommand1.Parameters.Add("@Last",SqlDbType.NVarChar).Value=k1.ToString();
				try
				{
					sqlCommand1.ExecuteNonQuery();

				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"增加菜单出错或不能加入，请重新再试！"+ex.Message);
					this.sqlConnection1.Close();
					return "";
				}

				// Reuses the @Number parameter from the insert to find a supplier record in that
				// category for the log entry; with no match, nothing is logged.
				sqlCommand1.CommandText="select 自动编号 from 基础信息_供应商档案  where 分类编号=@Number";
				SqlDataReader dataReader2=sqlCommand1.ExecuteReader();
				if(dataReader2.Read())
				{
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,17,dataReader2[0].ToString(),"增加供应商档案成功！");
				}
				dataReader2.Close();
				sqlConnection1.Close();
				return txtNumber.Text;
			}
		}

		/// <summary>
		/// Each digit of the rule string is one level's segment length. The code length is reduced
		/// by each segment in turn, and the level is where the length reaches zero and the added
		/// part equals that segment. With rule "224", parent "0103" and code "01030001", the length
		/// 8 drops to 6, 4, then 0 at the third digit while the added part is 4, so 3 is returned
		/// with k1 set to 1 for the last level.
		/// </summary>
		protected int classValue(ref int k1)
		{
			SqlCommand cmd = new SqlCommand();
			//获取编码规则
			cmd.CommandText = "Select 设置值 From 系统数据_参数规则 Where 自动编号='"+ "29CBBA72-15C9-436B-B1F0-61A89A6AD865"+"'";
			cmd.Connection = this.sqlConnection1;
			SqlDataReader dataReader1=cmd.ExecuteReader();
			string ss="";
			if(dataReader1.Read())
			{
				ss=dataReader1[0].ToString();
			}
			dataReader1.Close();
			int k2=txtNumber.Text.Length;
			int j=k2-DropDownList1.SelectedItem.Value.Length;
			for(int i=0;i<ss.Length;i++)
			{
				if(i==ss.Length-1)
					k1=1;
				k2-=(int)ss[i]-0x30;
				if(k2==0&&j==(int)ss[i]-0x30)
				{
					return i+1;
				}
			}
			
			JSUtil.Alert(this,"你输入的编号不符合编码规则?");
			return -1;
		}

		/// <summary>
		/// Sums the rule's digits into the longest code length and appends a mask to LabelNumber
		/// with one star per unit and a space after each group. Rule "224" gives 8 and "** ** ****
		/// ".
		/// </summary>
		protected int GetEncodeLen()
		{
			SqlCommand cmd = new SqlCommand();
			//获取编码规则
			cmd.CommandText = "Select 设置值 From 系统数据_参数规则 Where 自动编号='"+ "29CBBA72-15C9-436B-B1F0-61A89A6AD865"+"'";
			cmd.Connection = this.sqlConnection1;
			SqlDataReader dataReader1=cmd.ExecuteReader();
			string ss="";
			if(dataReader1.Read())
			{
				ss=dataReader1[0].ToString();
			}
			dataReader1.Close();
			int k1=0;
			for(int i=0;i<ss.Length;i++)
			{
				k1=k1+(int)ss[i]-0x30;
				
			}
			for(int i=0;i<ss.Length;i++)
			{
				for(int j=0;j<(int)ss[i]-0x30;j++)
				{
					LabelNumber.Text+="*";
				}
				LabelNumber.Text+=' ';
			}
			return k1;
		}

		private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Starts the new code with the parent's code, so only the next segment needs typing.
			txtNumber.Text=DropDownList1.SelectedItem.Value;
		}

	}
}
