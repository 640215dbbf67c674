/*
 * Imports bus-line rows from an uploaded XML file into 协同办公_公交线路 when the OK button is clicked.
 * The file is saved under the server temp directory and read into a DataSet. Each row of the first
 * table becomes an insert with quotes doubled, sent through DBZenberia ten at a time. The second
 * radio option puts a delete of all existing rows ahead of the first batch.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Web.Services;
using System.IO;

namespace brametra.office.publicInfo
{
	/// <summary>
	/// Summary description for buslineUpdate.
	/// </summary>
	public class buslineUpdate : Page
	{

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected HtmlInputFile File1;
		protected RadioButtonList RadioButtonList1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//Put user code to initialize the page here

		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Doubles single quotes so a value fits inside a quoted SQL literal. For example, O'Neil
		/// becomes O''Neil.
		/// </summary>
		private static string SqlText(string value)
		{
			return value.Replace("'", "''");
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{			
			if(sender.ToString() == "ToolbarButton - btnExit")	
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnOK")
			{
				if(File1.Value == "")	//未选择任何文件
				{
					JSUtil.Alert(this,"没有选择文件！");
					return;
				}
				string strFileName = File1.Value;
				// Takes the text after the last dot, so lines.xml gives xml and passes the
				// case-insensitive check. A name with no dot gives the whole name.
				string extension = strFileName.Substring(strFileName.LastIndexOf(".")+1);

				if (extension.ToUpper() != "XML")
				{
					JSUtil.Alert(this,"文件类型不正确！");
					return;
				}

				//先定义一个目录（服务器的临时目录下，Mono 上没有 c:\ 盘）
				string strDir = Path.Combine(Path.GetTempPath(), Path.Combine("brametra", Path.Combine("office", "publicInfo")));
				Directory.CreateDirectory(strDir);

				// The file name is fixed, so each upload overwrites the previous one.
				File1.PostedFile.SaveAs(Path.Combine(strDir, "aaa.xml"));
				DataSet ds = new DataSet();
				ds.ReadXml(Path.Combine(strDir, "aaa.xml"));
				
				// Only the first table is read, and it must have the six columns used in the
				// insert.
				DataTable dt= ds.Tables[0];

				string strSql = "";
				string strSqlTemp = "";

				DBZenberia db_Zenberia = new DBZenberia();

				for (int i=0; i<dt.Rows.Count; i++)
				{
					// The delete is added only on the first row, so it runs ahead of any insert.
					// An empty table sends nothing, not even the delete.
					if(RadioButtonList1.Items[1].Selected==true && i==0)  //先删除原来的表,再进行添加
					{
						strSql = strSql + "delete from   协同办公_公交线路  ";
					}
					strSqlTemp = "insert into  协同办公_公交线路(公交线路编号, 线路途经站点, 首班车时间, 末班车时间, 车型, 城市) values('{0}','{1}','{2}','{3}','{4}','{5}')  ";
					strSql = strSql + string.Format(strSqlTemp,SqlText(dt.Rows[i]["公交线路编号"].ToString()),SqlText(dt.Rows[i]["线路途经站点"].ToString()),SqlText(dt.Rows[i]["首班车时间"].ToString()),SqlText(dt.Rows[i]["末班车时间"].ToString()),SqlText(dt.Rows[i]["车型"].ToString()),SqlText(dt.Rows[i]["城市"].ToString()));
					// Sends a batch after every tenth row. For 25 rows, batches of 10 and 10 go
					// here and the last 5 go below.
					if((i+1)%10==0)
					{
						db_Zenberia.ExecuteModifyCommand(strSql);
						strSql = "";
					}
				}
				if(strSql!="")	//剩余的一部分记录
				{
					db_Zenberia.ExecuteModifyCommand(strSql);
				}
			}
		}
	}
}
