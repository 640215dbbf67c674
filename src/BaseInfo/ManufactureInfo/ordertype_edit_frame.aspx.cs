/*
 * Backs a page that edits the 采购进货_采购类型 row keyed by Session["DataGridSelection"]. Page_Load loads
 * that row's name, 收发类型 and 默认值, fills ddlDispatchType with "类型编号 ,类型名称" texts and selects the
 * entry that matches the stored 收发类型. On save the toolbar handler checks the name. UpdatePosition
 * then maps the selected text back to 类型编号, can clear the default flag on all rows, updates the
 * row and logs the change. Both methods open and close the shared sqlConnection1 themselves.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// ordertype_edit_frame 的摘要说明。
	/// </summary>
	public class ordertype_edit_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtTypeName;
		protected System.Web.UI.WebControls.DropDownList ddlDispatchType;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.CheckBox cbxDefault;
		protected System.Web.UI.WebControls.TextBox txtOrderType;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
	
		/// <summary>
		/// Returns 0 after the update, or -1 after alerting on a failed statement, and the
		/// connection is closed either way. The row is matched by txtOrderType, so that text box
		/// acts as the key, and the update changes no row if its text matches no existing 采购类型.
		/// </summary>
		private int UpdatePosition()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			this.sqlConnection1.Open();
			sqlCommand1.Connection = sqlConnection1;


			SqlDataReader sqlDataReader1;


			// Takes the text after the first comma. Items here are built as 编号 + " ," + 名称, with
			// no space after the comma, so "3 ,入库" gives i = 3, len1 = 2 and "入库" with no trimming
			// needed. A text with no comma makes Substring throw.
			string str = ddlDispatchType.SelectedItem.Text.ToString();
			int len1;
			string str1 = null;
			int i = 0;
			for (; i < str.Length; i++)
			{
				char s = str[i];
				if (s.ToString() == ",")
					break;
			}
			i++;
			len1 = str.Length - i;
			str1 = str.Substring(i, len1);
			
			sqlCommand1.CommandText = " select     类型编号"
				+ " from  仓储库存_收发类型 "
				+ " where  类型名称=@TypeName ";
			sqlCommand1.Parameters.Add(new SqlParameter("@TypeName", str1));
			sqlDataReader1 = sqlCommand1.ExecuteReader();
			// If no 收发类型 row has that name, str1 keeps the name itself, and the name is what gets
			// written as 收发类型.
			if (sqlDataReader1.Read())
				str1 = sqlDataReader1[0].ToString();
			sqlDataReader1.Close();
			sqlCommand1.Parameters.Clear();

			int iFlag ;
			// A checked box first sets 默认值 to 0 on every row, including this one, so the update
			// below leaves this row as the only default.
			if(cbxDefault.Checked ==false)
				iFlag = 0;
			else 
			{
				iFlag =1;
				sqlCommand1.CommandText = " update   采购进货_采购类型  set   默认值='" + 0 +"'";

					try
					{
						sqlCommand1.ExecuteNonQuery();
					}
					catch(Exception e1)
					{
						JSUtil.Alert(this,"更改数据库出错，请重新再试！" + e1.Message);
						this.sqlConnection1.Close();
						return -1 ;
					}

			}
			// The parameters were cleared after the lookup and the reset statement adds none, so
			// this collection holds exactly the four added below.
			sqlCommand1.CommandText =   " update  采购进货_采购类型 set  类型名称 = @TypeName"
				+ "  ,  收发类型= @DispatchType, 默认值=@Default"
				+ "  where  采购类型=@OrderType";
			sqlCommand1.Parameters.Add(new SqlParameter("@TypeName", txtTypeName.Text.Trim()));
			sqlCommand1.Parameters.Add(new SqlParameter("@DispatchType", str1));
			sqlCommand1.Parameters.Add(new SqlParameter("@Default", iFlag.ToString()));
			sqlCommand1.Parameters.Add(new SqlParameter("@OrderType", txtOrderType.Text.Trim()));

			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch(Exception e1)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e1.Message);
				this.sqlConnection1.Close();
				return -1 ;
			}

			sqlCommand1.Parameters.Clear();
			// 自动编号 is read back only to identify the row in the log entry.
			sqlCommand1.CommandText = "select 自动编号 "
				+ " from  采购进货_采购类型 "
				+ " where  采购类型=@OrderType";
			sqlCommand1.Parameters.Add(new SqlParameter("@OrderType", txtOrderType.Text.Trim()));
			sqlDataReader1 = sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{						
				DBUtil.WriteLog(Session["uid"].ToString(),
					Request.UserHostAddress.ToString(),
					40,sqlDataReader1[0].ToString(),
					"采购类型更改成功！");
			}
			sqlDataReader1.Close();
			this.sqlConnection1.Close();
			return 0 ;
		}

		/// <summary>
		/// On first load only, fills the form from the selected row. If that row is missing,
		/// sDispatchType stays null and is sent as DBNull, so the selection lookup finds nothing.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null ||Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!IsPostBack)
			{
				SqlCommand s1 = new SqlCommand();
				SqlDataReader sd1;

				string sDispatchType=null;
				bool sDefault = false;

				txtOrderType.Text = Session["DataGridSelection"].ToString();
				s1.Connection = sqlConnection1;
				s1.CommandText = "select  类型名称 , 收发类型, 默认值"
					+ "  from  采购进货_采购类型"	
					+ " where 采购类型 =@OrderType" ;
				s1.Parameters.Add(new SqlParameter("@OrderType", txtOrderType.Text));
				sqlConnection1.Open();
				sd1 = s1.ExecuteReader();
				if (sd1.Read())
				{		
					txtTypeName.Text = sd1[0].ToString();
					sDispatchType = sd1[1].ToString();
					// GetBoolean reads 默认值 as a bit value and throws if it is NULL.
					if ( sd1.GetBoolean(2) == false)
						sDefault = false;
					else
						sDefault = true;				
				}
				sd1.Close();
				s1.Parameters.Clear();

				s1.CommandText = " select  类型编号,类型名称 "
					+ " from  仓储库存_收发类型 ";
				sd1 = s1.ExecuteReader();
				while  (sd1.Read())
				{
					// The item text must be built exactly like the FindByText argument below and
					// the text UpdatePosition parses: 编号, then " ,", then 名称.
					ddlDispatchType.Items.Add(sd1[0].ToString() + " ," + sd1[1].ToString());
				}
				sd1.Close();

				s1.CommandText = " select  类型编号, 类型名称  "
					+ " from  仓储库存_收发类型  "
					+ " where   类型编号=@DispatchType";
				s1.Parameters.Add(new SqlParameter("@DispatchType", sDispatchType == null ? (object)DBNull.Value : sDispatchType));
				sd1 = s1.ExecuteReader();
				if (sd1.Read())
				{
					// When no item has that text, FindByText returns null and IndexOf gives -1,
					// which clears the selection.
					ddlDispatchType.SelectedIndex = ddlDispatchType.Items.IndexOf(ddlDispatchType.Items.FindByText(sd1[0].ToString() + " ," + sd1[1].ToString()));
				}
				sd1.Close();

				if(sDefault == false)
					this.cbxDefault.Checked = false ;
				else
					this.cbxDefault.Checked = true ;

				this.sqlConnection1.Close();
				
			} 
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "ordertype_edit_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Only btnExit and btnSave are handled. A save that passes the name check and updates the
		/// row also sets Session["Event"], passes the ordertype_main form of the parent's
		/// frame_main to JSUtil.SubmitForm, and closes the window.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//Toolbar按钮单击事件
			if(sender.ToString()=="ToolbarButton - btnExit")
			{	//退出按钮
				Session.Add("Event", "ShowAll");
				JSUtil.CloseWindow(this);
			}
			else
			{
				if(sender.ToString()=="ToolbarButton - btnSave")
				{

					//验证录入数据的合法性
					if(txtTypeName.Text.Trim()=="")
					{
						JSUtil.Alert(this," 类型名称不能为空！");
						return;
					}
					else
					{	//更新类型
						// -1 means UpdatePosition has already alerted the user, so the window
						// stays open for another try.
						if(UpdatePosition()==-1)
							return ;
						
						Session.Add("Event", "ShowAll");
						JSUtil.SubmitForm(this,
							"parent.frames[\"frame_main\"].ordertype_main");
						JSUtil.CloseWindow(this);
					}
				}
			
			}
		}

	}
}
