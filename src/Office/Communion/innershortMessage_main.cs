/*
 * Inbox of the signed-in user (Session["uid"]). It lists type, sender, content, send time and
 * reminder flag, ordered by send time, and shows each type code as an icon and label. Clicking a
 * row saves its index in ViewState and reloads the top toolbar frame with the row's values in the
 * query string. That lets the toolbar enable the reply button. The toolbar's btnDelete event makes
 * this page delete the clicked message and reload the list.
 */
namespace brametra.Office.Communion
{
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System;

	/// <summary>
	///	innerShortMessage_main 的摘要说明。
	/// </summary>
	public class innershortMessage_main : System.Web.UI.Page
	{
	     protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected DataTable DTable;
		/// <summary>
		/// Opened only by DeleteRow and closed on both its success and failure paths.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The list is loaded on the first request. btnDelete reloads it again after deleting.
			if(!IsPostBack)
				TableInit();
			if (Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// btnSuperior is only cleared here. Composing is handled by the toolbar
					// navigating this frame.
					case "btnSuperior" :
						Session.Remove("Event");
						break;
					case "btnDelete":
						Session.Remove("Event");
						DeleteRow();
						TableInit();
						break;
					default :
				
						break;
				}
			}
		}
		private void DeleteRow()
		{
			// RowNumID is set only by a row click. It is cleared at once, so a second delete
			// without a new click does nothing.
			if (ViewState["RowNumID"]!=null)
			{
				ViewState["RowNumID"]=null;
				// The row is read from the table saved in ViewState at the stored index, so it
				// matches what the user clicked. Because the WHERE clause compares every column,
				// all identical copies of a message to this user are deleted together.
				DataRow row=((DataTable)ViewState["DTable"]).Rows[(int)ViewState["RowIndex"]];
				SqlCommand myCommand1 = new SqlCommand();
				myCommand1.CommandText =" delete from 协同办公_短信息表 where 短信类型=@type  and   发送者=@sender  and  短信内容=@content  and  发送时间=@time  and  提醒否=@remind and 接受者=@receiver ";
				myCommand1.Parameters.Add(new SqlParameter("@type",row[0]));
				myCommand1.Parameters.Add(new SqlParameter("@sender",row[1]));
				myCommand1.Parameters.Add(new SqlParameter("@content",row[2]));
				myCommand1.Parameters.Add(new SqlParameter("@time",row[3]));
				myCommand1.Parameters.Add(new SqlParameter("@remind",row[4]));
				myCommand1.Parameters.Add(new SqlParameter("@receiver",Convert.ToString(Session["uid"])));
				myCommand1.Connection=sqlConnection1;
				sqlConnection1.Open();
				try
				{   
					myCommand1.ExecuteNonQuery();
				}
				catch(System.Exception ex)
				{
					JSUtil.Alert(this,ex.Message.ToString());
					this.sqlConnection1.Close();
					return;
				}
				this.sqlConnection1.Close();
			}


		}
		private void TableInit()
		{
			// The account's single quotes are doubled before being placed in the literal.
			string strsql="select 短信类型,发送者,短信内容,发送时间,提醒否 from 协同办公_短信息表 where 接受者='"+Convert.ToString(Session["uid"]).Replace("'","''")+"' order by 发送时间 ";
			DBZenberia dbZenberia1 = new DBZenberia();
			dbZenberia1.ExecuteSelectCommand(strsql,"协同办公_短信息表");
			DTable=dbZenberia1.theDataSet.Tables["协同办公_短信息表"]; 
			
			DataGridShow(DTable);
			ViewState["DTable"] = DTable;
		}
		private void DataGridShow(DataTable DT)
		{
			
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
			// Grid item i is treated as table row i. Codes 0 to 5 are replaced by an icon and
			// label, and any other code keeps its raw text.
			for (int i=0;i<DT.Rows.Count;i++)
			{
				if (DT.Rows[i][0].ToString()=="0")
					DataGridPro1.theDataGrid.Items[i].Cells[0].Text ="<img name=\"\" src=\"../../images/superior.png\">短信";
				if (DT.Rows[i][0].ToString()=="1")
					DataGridPro1.theDataGrid.Items[i].Cells[0].Text ="<img name=\"\" src=\"../../images/summary.png\">公告";
				if (DT.Rows[i][0].ToString()=="2")
					DataGridPro1.theDataGrid.Items[i].Cells[0].Text ="<img name=\"\" src=\"../../images/email/new.png\">邮件";
				if (DT.Rows[i][0].ToString()=="3")
					DataGridPro1.theDataGrid.Items[i].Cells[0].Text ="<img name=\"\" src=\"../../images/craftwork.png\">个人考勤";
				if (DT.Rows[i][0].ToString()=="4")
					DataGridPro1.theDataGrid.Items[i].Cells[0].Text ="<img name=\"\" src=\"../../images/refurbish.png\">日程安排";
				if (DT.Rows[i][0].ToString()=="5")
					DataGridPro1.theDataGrid.Items[i].Cells[0].Text ="<img name=\"\" src=\"../../images/copy.png\">工作流";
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "innershortMessage_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.inner_shortMessage_main_Init);
		}
		#endregion

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			
			// -1 means the click did not land on a row.
			if (iMouseClickedRowIndex==-1)return;
			
			string strNumber="";
			DTable=(DataTable)ViewState["DTable"];
			// Joins all five columns with a trailing comma, for example "0,alice,hi,<time>,,". The
			// toolbar reads only the first two pieces, so commas inside the content do not move
			// the type or the sender.
			for (int i=0;i<(5);i++)
			{
				strNumber+=DTable.Rows[iMouseClickedRowIndex][i]+",";
			}
			ViewState["RowNumID"]=strNumber;
			ViewState["RowIndex"]=iMouseClickedRowIndex;
			// The values are URL-encoded so the whole string survives inside the toolbar frame's
			// query string.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].location=\"innerShortMessage_top.aspx?strNumber="+Server.UrlEncode(strNumber)+"\"");

		}

		private void inner_shortMessage_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged); 		
			// These names must match the SELECT in TableInit, and the order fixes the column
			// positions used elsewhere.
			string [] strColName=new string [5]{"短信类型","发送者","短信内容","发送时间","提醒否"};
			for (int i=0;i<strColName.Length;i++)
			{
				BoundColumn bcCol = new BoundColumn();
				bcCol.HeaderText = strColName[i];
				bcCol.DataField = strColName[i];

				DataGridPro1.theDataGrid.Columns.Add(bcCol);
			}


		}

	}
}
