/*
 * Lists the current user's mails whose 删除标记 is 1 in a single-select DataGridPro grid and deletes
 * them one at a time. Selecting a row points the details frame at that mail and tells the toolbar
 * frame to enable its 删除 and 打印 buttons. The toolbar's 删除 button stores "Delete" in
 * Session["Event"] and resubmits this page, which shows a confirm; confirming reloads the page
 * with action=Delete, and the first selected row's mail is removed. The column list in
 * Rubbish_Init, the aliases in both SELECT statements and the cell indexes 0, 4, 5 and 6 must stay
 * in the same order.
 */
using System;


using System.ComponentModel;

using System.Data;



using System.Web;

using System.Web.Security;

using System.Web.SessionState;

using System.Web.UI;

using System.Web.UI.HtmlControls;

using System.Web.UI.WebControls;



namespace brametra.Office.Communion.Email
{
	/// <summary>
	/// Rubbish 的摘要说明。
	/// </summary>
	public class Rubbish : System.Web.UI.Page
	{
		protected DBZenberia f_database = new DBZenberia();
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.WebControls.Label LbeInfo;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if(!IsPostBack)
			{
				// On first load the grid gets an empty schema, then ShowAll rebinds it with real
				// rows; later postbacks keep the grid from view state.
				this.DataGridPro_Init();
				this.ShowAll();
				this.LbeInfo.Visible=false;
			}			
			DataGridPro1.theDataGrid.BorderWidth=0;

			// Checked on every request, postbacks included, because the toolbar frame sets the
			// session value and then submits this page's form.
			if(Session["Event"]!=null)
			{
				Session_EventHandler();
			}
			if(Request["action"]!=null)
			{
				Action_EventHandler();
			}
			if(DataGridPro1.theDataGrid.Items.Count==0)
				LbeInfo.Visible=true;
		}


		#region Event_Handler 参考为用途积累资料
				
		/// <summary>
		/// Reached through the confirm from Session_EventHandler, which posts to
		/// Rubbish.aspx?action=Delete; after deleting, the main, bar and details frames are all
		/// reloaded so none of them still shows the removed mail.
		/// </summary>
		private void Action_EventHandler() // 负责执行按钮事件
		{   
			switch(Request["action"])
			{
				case "Delete":
					DeleteEmail();//记录删除后，重显
					JSUtil.ExecuteStartup(this,"parent.frames['main'].location='Rubbish.aspx';\n parent.frames['bar'].location='ToolBar.aspx';\n parent.frames['details'].location='Details.aspx'");
					break;
			}
			JSUtil.ExecuteBlock(this,"Inbox.action='Rubbish.aspx'");
		}

		private void Session_EventHandler()
		{
			switch(Session["Event"].ToString())
			{
				case "Delete":
					JSUtil.Confirm(this,"您确定要删除这封邮件么！","document.forms[0]","Rubbish.aspx?action=Delete");
					break;
			}
			// Cleared after dispatch, so each toolbar click gives one confirm; other event names
			// such as Reply are discarded here.
			Session["Event"]=null;
		}


		#endregion  
				
#region Method 

		//删除邮件
		private void DeleteEmail()
		{
			// Only the first selected row counts; with no selection the user gets an alert and no
			// SQL runs.
			int iFirstSelectedItemIndex=DataGridPro1.GetFirstSelectedItemIndex();
			if(iFirstSelectedItemIndex==-1)
			{
				JSUtil.Alert(this,"Sorry,you don't select item,please try again!");
				return;
			}
			// Cell 5 is the hidden 邮件编号 column; int.Parse throws unless its text is an integer,
			// and the number is written into the WHERE clause.
			string strID=((TableRow)DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex]).Cells[5].Text;
			string strSql="DELETE FROM   协同办公_内部邮件  WHERE";
			strSql+=string.Format(" ( 协同办公_内部邮件.邮件编号 ={0})  ",int.Parse(strID));
			DBZenberia database=new DBZenberia();
			database.ExecuteDeleteCommand(strSql);
		}


		//显示记录的详细信息
		private void DisplayEmailContent(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// With no selection, the stored selection is cleared and the details frame goes back
			// to Details.aspx with no id.
			int iFirstSelectedItemIndex=DataGridPro1.GetFirstSelectedItemIndex();
			if(iFirstSelectedItemIndex==-1)
			{
				Session["Selection"]=null;
				JSUtil.ExecuteStartup(this,"parent.frames['details'].location='Details.aspx'");
				return;
			}

			string strID=((TableRow)DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex]).Cells[5].Text;
				JSUtil.ExecuteStartup(this,string.Format("parent.frames['details'].location='Details.aspx?Email_ID={0}'",strID));

			// ToolBar.Page_Load splits these comma-separated tokens and turns on its 删除 and 打印
			// buttons.
			string strToolbarActions="EnableDelete,EnablePrint";	

			JSUtil.SubmitForm(this,"parent.frames['bar'].document.forms[0]",
				string.Format("Toolbar.aspx?action={0}",strToolbarActions)	);
		}

		//显示表格内部的内容
		private void DataGridPro1_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			// Each time the event is raised it rewrites every row already in Items, not only
			// e.Item, so earlier rows are redone; cell 0 then keeps its icon and cell 4 is
			// recomputed from cell 6.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// A non-blank 附件 cell (after stripping &nbsp;) is replaced by the attachment icon.
				if(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.Trim().Replace("&nbsp;","")!="")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text= "<center><IMG  src='../../../images/email/email_atta.gif' alt='附件'><center>";
				}
				// For example, 3000 becomes 2.9296875 and is shown with KB, while 900 is shown
				// with B.
				float fByte=CalculateByte(i);
				//显示的值
				if(fByte>=1024)
				{
					fByte=fByte/1024;
					((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[4].Text=GNUtil.GetValidFigureWithoutZero(fByte.ToString())+"KB";
				}
				else
				{
					((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[4].Text=GNUtil.GetValidFigureWithoutZero(fByte.ToString())+"B";
				}
				
			}
		}

		//数据库绑定
		private void ShowAll()
		{
			string strSql="select ";
			strSql+=" 	协同办公_内部邮件.附件名1 AS 附件,";
			strSql+="    协同办公_内部邮件.收信人   AS 发件人,";
			strSql+="    协同办公_内部邮件.邮件主题 AS 主题,";
			strSql+="    协同办公_内部邮件.创建时间 AS 时间,";
			strSql+="    大小='',";
			strSql+="    协同办公_内部邮件.邮件编号,";
			strSql+="    协同办公_内部邮件.邮件内容";
			strSql+="    FROM   协同办公_内部邮件";
			strSql+="    WHERE   ";
			strSql+="    协同办公_内部邮件.删除标记=1 AND   ";
			// Lists only rows whose 收信人 equals the session uid, with single quotes doubled inside
			// the literal; Session["uid"] must be set or ToString throws.
			strSql+=string.Format(" ( 协同办公_内部邮件.收信人 ='{0}')  ",Session["uid"].ToString().Replace("'","''"));
			DBZenberia database=new DBZenberia();
			database.ExecuteSelectCommand(strSql,"协同办公_内部邮件");
			
			DataTable DT=(DataTable)database.theDataSet.Tables["协同办公_内部邮件"];
			ShowDataGrid(DT);
		}
		
		//计算大小
		private int CalculateByte(int iRow)
		{
			int iCount=0;
			int iIndex=0;
			string strText=((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[6].Text;
			// Only the first 62 slots are filled, with 0-9, a-z and A-Z.
			char[] arrTrim=new char[70];
			int i=0;
			for (; i <= 9; i++)
				arrTrim[i] =char.Parse(i.ToString());
			for (char c = 'a'; c <= 'z'; c++)
				arrTrim[i++] = c;
			for (char d = 'A'; d <= 'Z'; d++)
				arrTrim[i++] = d;
				
			// Each character counts 2, and each one found in arrTrim takes 1 off; for example
			// "ab中" gives 6 minus 2, so 4.
			iCount=strText.Length*2;
			while(strText.IndexOfAny(arrTrim)!=-1)//如果存在阿位伯数，英文字母
			{
				iIndex=strText.IndexOfAny(arrTrim);
				strText=strText.Remove(iIndex,1);
				iCount--;
			}
			return iCount;
		}

		//初始化DataGridPro
		private void DataGridPro_Init()
		{
			//查询字段，以下这两个SQL查询的顺序要一致。
			string strSql="select top 0 ";
			strSql+=" 	协同办公_内部邮件.附件名1 AS 附件,";
			strSql+="    协同办公_内部邮件.收信人   AS 发件人,";
			strSql+="    协同办公_内部邮件.邮件主题 AS 主题,";
			strSql+="    协同办公_内部邮件.创建时间 AS 时间,";
			strSql+="    大小='',";
			strSql+="    协同办公_内部邮件.邮件编号,";
			strSql+="    协同办公_内部邮件.邮件内容";
			strSql+="    FROM   协同办公_内部邮件";

			DBZenberia database=new DBZenberia();
			try
			{
				// TOP 0 returns the column schema with no rows; on failure the message is shown as
				// an alert and the grid stays unbound.
				database.ExecuteSelectCommand(strSql,"协同办公_内部邮件");
			}
			catch(Exception exc)
			{
					JSUtil.Alert(this,exc.Message);
					return;
			}
			DataTable DT=(DataTable)database.theDataSet.Tables["协同办公_内部邮件"];
			ShowDataGrid(DT);
		}


		//显示表格数据集数据
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;	
			DataGridPro1.DataBind();
			for(int i=0;i<DT.Rows.Count;i++)
			{
				// Assumes one grid item for each table row, so Items[i] exists for each i.
				DataGridPro1.theDataGrid.Items[i].Height=Unit.Parse("22");
			}
							
		}




#endregion




		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Designer 支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.Rubbish_Init);
		}

		private void Rubbish_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection =false;
			// Run on every request through Init, so the handlers and the dynamic columns exist
			// before view state and postback events are processed.
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound); 
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DisplayEmailContent); 
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="40,40,150,220,120,80";
	
			// These names must match the SELECT aliases so each BoundColumn finds its DataField.
			string[] columns={
								 "附件","发件人","主题","时间", "大小" , "邮件编号" ,"邮件内容"
							 };
			for(int i=0;i<=columns.GetUpperBound(0);i++)
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=columns[i].ToString();
				bc.DataField=columns[i].ToString();
				DataGridPro1.theDataGrid.Columns.Add(bc);
			} 
			// Hidden columns still hold their bound text on the server, where DeleteEmail,
			// DisplayEmailContent and CalculateByte read it.
			DataGridPro1.theDataGrid.Columns[5].Visible=false;
			DataGridPro1.theDataGrid.Columns[6].Visible=false;
		}
		#endregion
	}
}
