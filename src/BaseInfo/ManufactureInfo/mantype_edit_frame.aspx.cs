/*
 * Edits an existing production type row chosen in the list. Page_Load reads the row named by
 * Session["DataGridSelection"], fills the dispatch list as "ID ,name" and selects the row's
 * current dispatch type. Save validates the name and calls UpdatePosition, which maps the selected
 * item back to a dispatch ID, optionally clears other defaults, updates by type ID and logs. After
 * success it posts ShowAll, submits the main list frame and closes the window.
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
	/// mantype_edit_frame 的摘要说明。
	/// </summary>
	public class mantype_edit_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtTypeID;
		protected System.Web.UI.WebControls.TextBox txtTypeName;
		protected System.Web.UI.WebControls.DropDownList ddlDispatchType;	
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.CheckBox cbxDefault;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;

		/// <summary>
		/// Each method opens this connection and closes it before returning.
		/// </summary>
		protected SqlConnection sqlConnection1 = 
			new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Returns 0 after updating and logging, or -1 after alerting on a database error; the
		/// connection is closed on both paths.
		/// </summary>
		private int UpdatePosition()
		{
			SqlCommand myCommand1 = new SqlCommand();
			sqlConnection1.Open();
			myCommand1.Connection = sqlConnection1;
			//获取收发类型

			string  s1   = ddlDispatchType.SelectedItem.Text.ToString();
			int     k    = 0;
			int     m;		
			string  s    = null;
			// Takes the text after the first comma. With this page's "ID ,name" items, "A1 ,Name"
			// stops k at 3 and yields "Name", the name looked up below.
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
			m = s1.Length - k;
			s = s1.Substring(k,m);

			myCommand1.CommandText = " select     类型编号"
									+"  from  仓储库存_收发类型"
									+" where  类型名称=@DispatchName ";
			myCommand1.Parameters.Add(new SqlParameter("@DispatchName", s));
			SqlDataReader myReader = myCommand1.ExecuteReader();
			// On a match, s becomes the dispatch ID to store; otherwise the parsed text itself is
			// stored.
			if (myReader.Read())	s = myReader[0].ToString();
			myReader.Close();
			myCommand1.Parameters.Clear();


			int iDefaultValue;
			//更改默认值
			if (cbxDefault.Checked==false) iDefaultValue=0;
			else
			{
				iDefaultValue=1;
				// Clearing 默认值 on every row before the update leaves this row as the only default.
				string s2 = " update   生产控制_生产类型   set   默认值='"+0+"'";

				myCommand1.CommandText = s2;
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



			// The row is found by the trimmed type ID, so this update never changes the ID itself.
			myCommand1.CommandText= " update 生产控制_生产类型  set  类型名称 = @TypeName" 
									+"  ,  收发类型= @DispatchType"
									+", 默认值=@DefaultValue" 
									+"  where  类型编号=@TypeID";
			myCommand1.Parameters.Add(new SqlParameter("@TypeName", txtTypeName.Text.Trim()));
			myCommand1.Parameters.Add(new SqlParameter("@DispatchType", s));
			myCommand1.Parameters.Add(new SqlParameter("@DefaultValue", iDefaultValue));
			myCommand1.Parameters.Add(new SqlParameter("@TypeID", txtTypeID.Text.Trim()));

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
			//写日志
			myCommand1.Parameters.Clear();
			// The auto-number is read back to key the log entry.
			myCommand1.CommandText="select 自动编号 from 生产控制_生产类型  where 类型编号=@TypeID";
			myCommand1.Parameters.Add(new SqlParameter("@TypeID", txtTypeID.Text.Trim()));
			myReader = myCommand1.ExecuteReader();
			if (myReader.Read())
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,39,myReader[0].ToString(),"生产类型更改成功！");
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
				SqlDataReader myReader;
				string  strDispatchType=null;
				bool    bDefaultValue=false;

				// If no row matches the selected ID, the fields stay empty and strDispatchType
				// stays null.
				txtTypeID.Text = Session["DataGridSelection"].ToString();

				myCommand1.Connection = sqlConnection1;
				//加入收发类型编号
				myCommand1.CommandText ="select  类型名称 , 收发类型, 默认值 "
									+	" from  生产控制_生产类型  where 类型编号=@TypeID";
				myCommand1.Parameters.Add(new SqlParameter("@TypeID", txtTypeID.Text));
				sqlConnection1.Open();
				myReader = myCommand1.ExecuteReader();
				if ( myReader.Read() )
				{ 
					txtTypeName.Text =myReader[0].ToString();
					strDispatchType  =myReader[1].ToString();
					bDefaultValue    =myReader.GetBoolean(2);
				}		
				myReader.Close();
				myCommand1.Parameters.Clear();

				myCommand1.CommandText = "select  类型编号,类型名称  from  仓储库存_收发类型 ";
				myReader = myCommand1.ExecuteReader();
				while (myReader.Read())
				{
					// Items use "ID ,name" with no space after the comma; the FindByText lookup
					// below builds the same format, so the two must change together.
					ddlDispatchType.Items.Add(myReader[0].ToString()+" ,"+myReader[1].ToString());
				}
				myReader.Close();

				myCommand1.CommandText = " select  类型编号, 类型名称"
									+"  from  仓储库存_收发类型  "
									+"where   类型编号=@DispatchType";
				// A null dispatch type is passed as DBNull, which matches no row, so no item gets
				// selected.
				myCommand1.Parameters.Add(new SqlParameter("@DispatchType", strDispatchType == null ? (object)DBNull.Value : strDispatchType));
				myReader = myCommand1.ExecuteReader();
				if (myReader.Read()) 	
				{
					ListItem item = ddlDispatchType.Items.FindByText(myReader[0].ToString()+" ,"+myReader[1].ToString());
					if (item != null)
						ddlDispatchType.SelectedIndex = ddlDispatchType.Items.IndexOf(item);
				}
				myReader.Close();

				//加入默认值

				if (bDefaultValue==false) cbxDefault.Checked=false;
				else cbxDefault.Checked=true;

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
			this.ID = "mantype_edit_frame";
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
			if (sender.ToString() == "ToolbarButton - btnSave")  //保存
			{
					
				// The name is the only field checked before saving.
				if (txtTypeName.Text.Trim()=="")
				{
					JSUtil.Alert(this," 类型名称不能为空！");
					return;
				}
				
				if  ( UpdatePosition()==-1 ) 
					return;

				Session.Add("Event","ShowAll");
				// The main list frame is submitted before this window closes so that it reloads
				// with ShowAll.
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].mantype_main");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
