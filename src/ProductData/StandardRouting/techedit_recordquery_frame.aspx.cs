/*
 * Shows when a routing operation was created and when it was last modified, taken from user log
 * entries for menu number 76. The lookup keys are the session values MaterielNumber and EditRow.
 * The earliest matching add entry supplies the creation line, and the latest matching modify entry
 * supplies a second line appended after it. Each lookup first finds the entry's sequence number on
 * the second connection, then reads that entry's time, account and description on the first.
 */
namespace brametra.ProductData.StandardRouting
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	/// 工艺流程记录查询
	/// </summary>
	public class techedit_recordquery_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// The GetLogNum methods use sqlConnection2 and the label methods use sqlConnection1. Both
		/// come from the same configuration setting.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private SqlConnection sqlConnection2 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// 取出有添加工艺工序的日志的顺序编号，如果出错返回-1
		/// </summary>
		private int GetLogNum1()
		{
			int nLogNum1 = -1;
		
			SqlCommand dbCommand1;
			
			dbCommand1 = new SqlCommand();
            // MIN gives the earliest add entry. For material M1 and row 3, the pattern matches
            // descriptions starting with the add message followed by (M1，3).
            dbCommand1.CommandText = "select  MIN(顺序编号)  from 基础信息_用户日志 where 菜单编号=76 and 事件描述 like @EventPattern ";
			dbCommand1.Parameters.Add(new SqlParameter("@EventPattern", string.Format("工序增加成功！（{0}，{1}）%",
				Session["MaterielNumber"].ToString(), Session["EditRow"].ToString())));
			dbCommand1.Connection = sqlConnection2;
			sqlConnection2.Open();

			SqlDataReader dataReader1;
			dataReader1 = dbCommand1.ExecuteReader();
			while( dataReader1.Read() )
			{
				// An aggregate over no matching rows returns one row holding NULL, which converts
				// to an empty string. This branch is therefore the no-log case.
				if (dataReader1[0].ToString()=="")
				{
					JSUtil.Alert(this,"无增加日志！！！");
					sqlConnection2.Close();
					return -1;
				}
				nLogNum1 = int.Parse(dataReader1[0].ToString());
			}

			dataReader1.Close();
			sqlConnection2.Close();
			return nLogNum1;
		}


		private void SetLbladd() 
		{

			SqlCommand theSqlCommand1 = new SqlCommand();
			theSqlCommand1.Connection = sqlConnection1;
			// A -1 result leaves the label unchanged; the alert has already been raised in the
			// lookup.
			if (GetLogNum1() == -1)
			{
				return;
			}
			
			theSqlCommand1.CommandText = string.Format("select  日志时间,用户帐号,事件描述   from 基础信息_用户日志 where 顺序编号={0}",GetLogNum1());

			sqlConnection1.Open();
			
			SqlDataReader dataReader1 = theSqlCommand1.ExecuteReader();
			while( dataReader1.Read() )
			{
				// Remove(0,7) drops the seven-character success message at the start of the
				// description, leaving the bracketed material and row. Assigning Text replaces any
				// earlier content.
				Label1.Text="工序"+dataReader1[2].ToString().Remove(0,7) +"的建立时间为"+dataReader1[0].ToString()+"！\n由"+dataReader1[1].ToString()+"建立！\n";
			}
			
			dataReader1.Close();
			sqlConnection1.Close();
		}



		/// <summary>
		/// 取出有编辑工序的日志的顺序编号，如果出错返回-1
		/// </summary>
		private int GetLogNum2()
		{
			int nLogNum2 = -1;
		
			SqlCommand dbCommand2;
			
			dbCommand2 = new SqlCommand();
			// MAX gives the most recent modify entry, unlike the MIN used for the creation entry.
			dbCommand2.CommandText = "select  MAX(顺序编号)  from 基础信息_用户日志 where 菜单编号=76 and 事件描述 like @EventPattern ";
			dbCommand2.Parameters.Add(new SqlParameter("@EventPattern", string.Format("工序修改成功！（{0}，{1}）%",
				Session["MaterielNumber"].ToString(),Session["EditRow"].ToString())));
			dbCommand2.Connection = sqlConnection2;
			sqlConnection2.Open();

			SqlDataReader dataReader2;
			dataReader2 = dbCommand2.ExecuteReader();
			while( dataReader2.Read() )
			{
				if (dataReader2[0].ToString()=="")
				{
					JSUtil.Alert(this,"无修改日志！！！");
					sqlConnection2.Close();
					return -1;
				}
				nLogNum2 = int.Parse(dataReader2[0].ToString());
			}

			dataReader2.Close();
			sqlConnection2.Close();
			return nLogNum2;
		}


		private void SetLbledit() 
		{

			SqlCommand theSqlCommand2 = new SqlCommand();
			theSqlCommand2.Connection = sqlConnection1;
			if (GetLogNum2() == -1)
			{
				return;
			}
			
			theSqlCommand2.CommandText = string.Format("select  日志时间,用户帐号,事件描述  from 基础信息_用户日志 where 顺序编号={0}",GetLogNum2());

			sqlConnection1.Open();
			
			SqlDataReader dataReader2 = theSqlCommand2.ExecuteReader();
			while( dataReader2.Read() )
			{
				// Appends to the creation line set by SetLbladd, which is why that method must run
				// first.
				Label1.Text+="工序"+dataReader2[2].ToString().Remove(0,7) +"最后一次修改时间为"+dataReader2[0].ToString()+"！\n由"+dataReader2[1].ToString()+"修改！\n";
			}
			
			dataReader2.Close();
			sqlConnection1.Close();
		}
		



		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a selected row, no lookup runs and the user is asked to select one.
			if(Session["EditRow"]!=null)//"EditRow"记录选择工序名称的行号
			{
				SetLbladd();
				SetLbledit();
			}
			else
			{
				JSUtil.Alert(this,"请选中一行记录以查看日志！");
			}
			
		}

		#region Web 窗体设计器生成的代码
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
