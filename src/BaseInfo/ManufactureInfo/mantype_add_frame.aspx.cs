/*
 * Adds a production type row, either blank or as a copy of the row selected in the list, with its
 * dispatch type picked from 仓储库存_收发类型. Page_Load fills the dispatch list and, in copy mode,
 * prefills the fields with a 复制1 suffix. The toolbar handler validates input and calls
 * AddPosition, which rejects a duplicate ID, optionally clears every other default flag, resolves
 * the dispatch type, inserts the row and writes a log entry. Save closes after success, while Next
 * stays open and prefills the next copy from the values AddPosition stored.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// mantype_add_frame 的摘要说明。
	/// </summary>
	public class mantype_add_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtTypeName;
		protected System.Web.UI.WebControls.DropDownList ddlDispatchType;
		protected System.Web.UI.WebControls.CheckBox cbxDefault;
		protected System.Web.UI.WebControls.TextBox txtTypeID;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;

		/// <summary>
		/// There is one connection per page instance; each method opens it and closes it on every
		/// exit path, so it must be closed whenever another method calls Open.
		/// </summary>
		protected SqlConnection sqlConnection1 = 
						new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();

		/// <summary>
		/// These are set only after a successful insert so that Next can prefill the following
		/// copy; iTemp keeps the saved default flag as 0 or 1.
		/// </summary>
		protected string  strTypeID=null;
		protected string  strTypeName=null;
		protected int     iTemp;

		/// <summary>
		/// Returns 0 after inserting and logging, or -1 after alerting the user on a duplicate ID
		/// or a database error; the connection is closed on every return.
		/// </summary>
		private int AddPosition()
		{
			int iDefaultValue;

			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;

			myCommand1.CommandText = "select 类型编号 from  生产控制_生产类型 where 类型编号=@TypeID";
			myCommand1.Parameters.Add(new SqlParameter("@TypeID", txtTypeID.Text.ToString().Trim()));
			sqlConnection1.Open();

			SqlDataReader myReader = myCommand1.ExecuteReader();
			// An existing row with the same trimmed ID stops the insert and shows the message from
			// hexiedb.Info.
			if (myReader.Read())
			{
				JSUtil.Alert(this,hexiedb.Info(1140));
				myReader.Close();
				sqlConnection1.Close();
				return -1;
			}
		
			myReader.Close();
			myCommand1.Parameters.Clear();

			if (cbxDefault.Checked==false) 
				iDefaultValue = 0;
			else
			{
				//设置默认值
				iDefaultValue = 1;
			
				// Clearing the flag on every row first leaves the new row as the only one marked
				// default.
				myCommand1.CommandText=" update 生产控制_生产类型  set 默认值='"+0+"'   ";
				try
				{
					myCommand1.ExecuteNonQuery();
				}
				catch(Exception  ex1)
				{
					JSUtil.Alert(this, "更改数据库出错，请重新再试！"+ex1.Message);
					sqlConnection1.Close();
					return -1;
				}

			}
			//获取收发类型
			string  s1   = ddlDispatchType.SelectedItem.Text.ToString();
			string  s = null;
			int   k = 0;
			// Takes the text after the first comma of the selected item. For "A1 , Name", k stops
			// at 3, then becomes 4, and Substring gives " Name", which is trimmed to "Name". Every
			// item this page adds contains a comma.
			while(k < s1.Length)
			{
				Char ch2 = s1[k];
				if(ch2.ToString() == ",")
				{						
								
					break;
				}
				k = k + 1;					
			}
			k = k + 1;
			int  m = s1.Length - k;
			s = s1.Substring(k,m);

			myCommand1.CommandText=" select  类型编号 from  仓储库存_收发类型 where 类型名称=@DispatchName";
			myCommand1.Parameters.Add(new SqlParameter("@DispatchName", s.Trim()));
			myReader = myCommand1.ExecuteReader();
			// The matching ID overwrites the selected item's display text so the insert below
			// stores that ID; without a match, the whole item text is stored. Because the list
			// item is altered, the failure paths in the toolbar handler reload the list.
			if (myReader.Read())
				ddlDispatchType.SelectedItem.Text = myReader[0].ToString();
			myReader.Close();
			myCommand1.Parameters.Clear();

			myCommand1.CommandText="insert into  生产控制_生产类型  (类型编号,类型名称,"
										+"生产控制_生产类型 .收发类型,默认值)"
									+" values (@TypeID,@TypeName,@DispatchType,@DefaultValue)";
			myCommand1.Parameters.Add(new SqlParameter("@TypeID", txtTypeID.Text.Trim()));
			myCommand1.Parameters.Add(new SqlParameter("@TypeName", txtTypeName.Text.Trim()));
			myCommand1.Parameters.Add(new SqlParameter("@DispatchType", ddlDispatchType.SelectedItem.Text));
			myCommand1.Parameters.Add(new SqlParameter("@DefaultValue", iDefaultValue));
			try
			{
				myCommand1.ExecuteNonQuery();
			}
			catch(Exception  ex)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！"+ex.Message);
				sqlConnection1.Close();
				return -1;
			}
			strTypeID=txtTypeID.Text; 
			strTypeName=txtTypeName.Text; 
			iTemp=iDefaultValue; 
			//写日志
			myCommand1.Parameters.Clear();
			// The new row's auto-number is read back to serve as the record key of the log entry.
			myCommand1.CommandText="select 自动编号 from  生产控制_生产类型 where 类型编号=@TypeID";
			myCommand1.Parameters.Add(new SqlParameter("@TypeID", txtTypeID.Text.Trim()));
			myReader = myCommand1.ExecuteReader();
			if (myReader.Read())
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,39,myReader[0].ToString(),"增加生产类型成功！");
			myReader.Close();
			sqlConnection1.Close();
			
			return 0;
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!IsPostBack)
			{

				SqlCommand myCommand1 = new SqlCommand();
				myCommand1.Connection = sqlConnection1;

					myCommand1.CommandText = " select   类型名称,类型编号"
							+" from  仓储库存_收发类型"
							+" order by  类型编号 ";
					sqlConnection1.Open();
					SqlDataReader myReader = myCommand1.ExecuteReader();
					ddlDispatchType.Items.Clear();
					while (myReader.Read())
					{
						ddlDispatchType.Items.Add(myReader[1].ToString()+" , "+ myReader[0].ToString());
					}
					myReader.Close();

				// Copy mode prefills from the row whose ID is in Session["DataGridSelection"] and
				// appends 复制1 to both ID and name, so the copy does not reuse the source ID.
				if (Session["Copy"]!=null)
				{
					bool bDefaultValue=false;
					txtTypeID.Text = Session["DataGridSelection"].ToString();

					myCommand1.CommandText ="select 类型名称,默认值 "
								 + " from 生产控制_生产类型   where 类型编号=@TypeID";
					myCommand1.Parameters.Add(new SqlParameter("@TypeID", txtTypeID.Text));
					myReader = myCommand1.ExecuteReader();
					if ( myReader.Read() )
                    {   
							txtTypeName.Text= myReader[0].ToString() + "复制1";
							// GetBoolean requires 默认值 to be a bit column and throws on NULL or on
							// another type.
							bDefaultValue = myReader.GetBoolean(1);
					}		
					myReader.Close();
					myCommand1.Parameters.Clear();

					txtTypeID.Text+="复制1";

				// Copy mode reloads the list with the ID before the comma, the same layout the
				// toolbar handlers use when they refill it.
				myCommand1.CommandText = "select  类型编号, 类型名称"
									+" from  仓储库存_收发类型  "
									+" order by  类型编号 ";
				myReader = myCommand1.ExecuteReader();
				ddlDispatchType.Items.Clear();
				while (myReader.Read())
				{
					ddlDispatchType.Items.Add(myReader[0].ToString()+" , "+ myReader[1].ToString());
				}
				myReader.Close();
					if (bDefaultValue==false)
						cbxDefault.Checked=false;
					else
						cbxDefault.Checked=true;

				}
				sqlConnection1.Close();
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
		///		设计器支持所需的方法 - 不要使用代码编辑器
		///		修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "mantype_add_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")  //退出界面
			{
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
				return;
			}
			// Validation runs for every button except Exit, before the Save or Next branch is
			// chosen.
			if (txtTypeID.Text.Trim()=="")
			{ 
				JSUtil.Alert(this, "类型编号不能为空！");
				return;
			}

			string  s=txtTypeID.Text.ToString().Trim();
			// The ID may hold only ASCII letters and digits; for example, "AB-1" is rejected at
			// the '-'.
			for (int i=0; i<s.Length; i++)
			{
	
				if ((s[i]>'z' || s[i]<'a') 
					&& (s[i]>'9' || s[i]<'0')  
					&& (s[i]>'Z' || s[i]<'A'))
				{
					JSUtil.Alert(this, "输入的类型编号有误，请重新输入！");
					return;
				}
			}

			if (txtTypeName.Text.Trim()=="")
			{ 
				JSUtil.Alert(this, "类型名称不能为空！");
				return;
			}
			
			if (sender.ToString()=="ToolbarButton - btnSave")  //保存
			{//保存，退出
				//执行类型增加函数
				if (AddPosition()==-1) 
				{
					#region 重新显示
					// AddPosition may have replaced the selected item's text with an ID, so the
					// list is reloaded before the user tries again.
					SqlCommand myCommand1 = new SqlCommand();
					myCommand1.Connection = sqlConnection1;
					sqlConnection1.Open();

					myCommand1.CommandText = "select  类型编号, 类型名称"
						+" from  仓储库存_收发类型  "
						+" order by  类型编号 ";
					SqlDataReader myReader = myCommand1.ExecuteReader();
					ddlDispatchType.Items.Clear();
					while (myReader.Read())
					{
						ddlDispatchType.Items.Add(myReader[0].ToString()+" , "+ myReader[1].ToString());
					}
					myReader.Close();
					sqlConnection1.Close();
					#endregion
					return;
				}
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnNext" )  //保存
			{//保存，刷新界面
				//执行类型增加函数
				SqlCommand myCommand1 = new SqlCommand();
				myCommand1.Connection = sqlConnection1;
				SqlDataReader myReader ;
				if (AddPosition()==-1) 
				{
					#region 刷新界面
					sqlConnection1.Open();
					myCommand1.CommandText = "select  类型编号, 类型名称"
						+" from  仓储库存_收发类型  "
						+" order by  类型编号 ";
					myReader = myCommand1.ExecuteReader();
					ddlDispatchType.Items.Clear();
					while (myReader.Read())
					{
						ddlDispatchType.Items.Add(myReader[0].ToString()+" , "+ myReader[1].ToString());
					}
					myReader.Close();
					sqlConnection1.Close();
					#endregion
				}
				else
				{	//显示复制的内容
					sqlConnection1.Open();
					myCommand1.CommandText = "select  类型编号, 类型名称"
						+" from  仓储库存_收发类型  "
						+" order by  类型编号 ";
					myReader = myCommand1.ExecuteReader();
					ddlDispatchType.Items.Clear();
					while (myReader.Read())
					{
						ddlDispatchType.Items.Add(myReader[0].ToString()+" , "+ myReader[1].ToString());
					}
					myReader.Close();
					sqlConnection1.Close();

					// Prefills the next entry from the saved values; for example, saved ID "T1"
					// becomes "T1复制1", and the default box repeats the saved flag.
					txtTypeID.Text=strTypeID+"复制1";
					txtTypeName.Text=strTypeName+"复制1";
					if (iTemp==0) 
						cbxDefault.Checked=false;
					else
						cbxDefault.Checked=true;
				}
				return;
			} 
		}
	}
}
