/*
 * Lists the current user's unsent drafts in a single-select grid. Users can delete one draft or
 * double-click it to open an edit dialog. The seven bound columns have no status column, so the
 * hidden mail id sits at cell 5 and the body at cell 6. Deleting follows the same two-request
 * flow: a "Delete" Session["Event"] emits a confirm, and its action=Delete postback removes the
 * row outright and reloads the main, toolbar and details frames.
 */
namespace brametra.Office.Communion.Email
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <summary>
	/// Draft 的摘要说明。
	/// </summary>
	public class Draft : System.Web.UI.Page
	{
		/// <summary>
		/// Cell indexes follow strHeader in Draft_Init: 0 attachment, 4 size, 5 mail id, 6 body.
		/// </summary>
		protected DataGridPro DataGridPro1;

		protected DBZenberia f_database = new DBZenberia();
		protected System.Web.UI.WebControls.Label LbeInfo;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Data is bound only on the first request; later requests read the items the grid
			// keeps.
			if(!IsPostBack)
			{				
				DataGridPro_Init();
				ShowAll();
				LbeInfo.Visible=false;        			
			}
			DataGridPro1.theDataGrid.BorderWidth=0;
			// The session event is handled before the query-string action, and both can run in the
			// same request.
			if(Session["Event"]!=null)
				Session_EventHandler();
			if(Request["action"]!=null)
				Action_EventHandler();
			// This runs after the handlers, so the label shows only when the grid ends up with no
			// items.
			if(DataGridPro1.theDataGrid.Items.Count==0) 
				LbeInfo.Visible=true;
		}


		private void Action_EventHandler()
		{
			switch(Request["action"])
			{
				case "Delete" :
					DeleteEmail();
					// Reloads the draft list and resets the toolbar and details frames, even when
					// DeleteEmail returned early.
					JSUtil.ExecuteStartup(this,"parent.frames['main'].location='Draft.aspx';\n parent.frames['bar'].location='ToolBar.aspx';\n parent.frames['details'].location='Details.aspx'");
					break;
					
				default :
					break;
			}
			// This script is registered for every action value.
			JSUtil.ExecuteBlock(this,"Inbox.action='Draft.aspx'");
		}

		private void Session_EventHandler()
		{
			switch(Session["Event"].ToString())
			{
				case "Delete" :
					// Accepting the prompt submits the form to Draft.aspx?action=Delete, which is
					// handled by Action_EventHandler.
					JSUtil.Confirm(this,"您确定要删除这封邮件么！","document.forms[0]","Draft.aspx?action=Delete");
					break;

				default:
					break;
			}
			// Cleared so the confirm is shown only once.
			Session["Event"] =null;
		}


		private void DeleteEmail()
		{			

			int iDgRow = DataGridPro1.GetFirstSelectedItemIndex();
			if(iDgRow == -1)
			{
				JSUtil.Alert(this,"Sorry,you don't select item,please try again!");
				return;
			}
			
			
			// Unlike the sent list, drafts are removed from the table rather than flagged.
			String strDelete="DELETE FROM   协同办公_内部邮件  WHERE";
			// The id is parsed from hidden cell 5, so only an integer reaches the SQL, and
			// non-numeric text throws.
			strDelete+=" ( 协同办公_内部邮件.邮件编号 ="+(int.Parse(DataGridPro1.theDataGrid.Items[iDgRow].Cells[5].Text))+")  ";
			DBZenberia DB=new DBZenberia();
			DB.ExecuteDeleteCommand(strDelete);
			
		}

		/// <summary>
		/// The delegate's arguments are unused, and the selection is read from the grid.
		/// </summary>
		private void DisplayEmailContent(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			int iDgRow = DataGridPro1.GetFirstSelectedItemIndex();
			if(iDgRow == -1)
			{
				// With no selection, the details frame is reset to its empty page.
				Session["Selection"] =null;
				JSUtil.ExecuteStartup(this,"parent.frames['details'].location='Details.aspx'");
				return;
			}
			string sEmailId = DataGridPro1.theDataGrid.Items[iDgRow].Cells[5].Text;
			JSUtil.ExecuteStartup(this,String.Format("parent.frames['details'].location='Details.aspx?Email_ID={0}'",sEmailId));

			
			// Posts the list of toolbar actions to enable to the toolbar frame's form.
			string sActions = "EnableDelete,EnablePrint";
			JSUtil.SubmitForm(this,"parent.frames['bar'].document.forms[0]",String.Format("Toolbar.aspx?action={0}",sActions));
		

		}
		/// <summary>
		/// Handles a double-click. The mail id is passed to the dialog through Session["EmailNO"],
		/// not the URL, and the row index comes from the event.
		/// </summary>
		private void EditEmailContent(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{

			Session["EmailNO"]=DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[5].Text;

				// Opens the shared frame page in a 400×400 dialog, passing a URL-encoded title and
				// WriteEmail.aspx?action=Edit as the source.
				JSUtil.OpenDialog(this,
					"../../../CommonPage/Frame.aspx?sTitle="
					+  Server.UrlEncode("编辑邮件")
					+"&sSrc=../Office/Communion/Email/WriteEmail.aspx?action=Edit", 
					400, 400);

			
			
		}
		/// <summary>
		/// Reformats every item in Items on each event, not just e.Item. Repeat passes leave the
		/// same text, because size is recomputed from cell 6.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			for(int dgi=0;dgi<DataGridPro1.theDataGrid.Items.Count;dgi++)
			{
				// 附件栏
				if( (DataGridPro1.theDataGrid.Items[dgi].Cells[0].Text.Trim().Replace("&nbsp;",""))!="")
				{
					DataGridPro1.theDataGrid.Items[dgi].Cells[0].Text = "<center><IMG  src='../../../images/email/email_atta.gif' alt='附件'><center>";
				}

				// 大小栏

				float fSize=CalculateByte(dgi);
				// For example, 2048 becomes 2 and takes the KB suffix, while values below 1024
				// keep B.
				if( fSize >= 1024)
				{
					fSize = fSize / 1024;
					DataGridPro1.theDataGrid.Items[dgi].Cells[4].Text =
						GNUtil.GetValidFigureWithoutZero(fSize.ToString())+"KB";
				}
				else
				{
					DataGridPro1.theDataGrid.Items[dgi].Cells[4].Text =
						GNUtil.GetValidFigureWithoutZero(fSize.ToString())+"B";
				}

			}
		}
		/// <summary>
		/// Drafts are mails with 发送标记=0 and 删除标记=0 sent by Session["uid"], with single quotes
		/// doubled. A null uid throws.
		/// </summary>
		private void ShowAll()
		{
			
			String strSQLCommand="select ";
			strSQLCommand+=" 	协同办公_内部邮件.附件名1 AS 附件,";
			strSQLCommand+="    协同办公_内部邮件.收信人   AS 收件人,";
			strSQLCommand+="    协同办公_内部邮件.邮件主题 AS 主题,";
			strSQLCommand+="    协同办公_内部邮件.创建时间 AS 时间,";
			// Placeholder column; DataGridPro1_ItemDataBound writes the size text.
			strSQLCommand+="    大小='',";
			strSQLCommand+="    协同办公_内部邮件.邮件编号,";
			strSQLCommand+="    协同办公_内部邮件.邮件内容";
			strSQLCommand+="    FROM   协同办公_内部邮件";
			strSQLCommand+="    WHERE   ";
			strSQLCommand+="    协同办公_内部邮件.删除标记=0 AND   ";
			strSQLCommand+="    协同办公_内部邮件.发送标记=0 AND   ";
			strSQLCommand+=" ( 协同办公_内部邮件.发信人 ='"+Session["uid"].ToString().Replace("'","''")+"')  ";

			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strSQLCommand,"协同办公_内部邮件");
			
			DataTable DT=DB.theDataSet.Tables["协同办公_内部邮件"];
			ShowDataGrid(DT);
		}
		/// <summary>
		/// Estimates bytes as 2 per character minus 1 per ASCII digit or letter. For example,
		/// "Hi你好" gives 8 - 2 = 6.
		/// </summary>
		private int CalculateByte(int iRow)
		{
			int iByte = 0;
			int iIndex = 0;
			string sContent = DataGridPro1.theDataGrid.Items[iRow].Cells[6].Text;
			// The 8 unused slots stay '\0', so NUL characters also count as single bytes.
			char[] chArr_ASCII = new char[70];

			int i=0;
			for(;i<=9;i++)
			{
				chArr_ASCII[i] = char.Parse(i.ToString());
			}
			
			for(char ch='a';ch<='z';ch++)
			{
				chArr_ASCII[i++] = ch;
			}
			
			for(char ch='A';ch<='Z';ch++)
			{
				chArr_ASCII[i++] = ch;
			}
			
			iByte=sContent.Length*2;

			while(sContent.IndexOfAny(chArr_ASCII)!=-1)
			{
				iIndex=sContent.IndexOfAny(chArr_ASCII);
				sContent = sContent.Remove(iIndex,1);
				iByte--;
			}
			return iByte;
		}
		
		private void DataGridPro_Init()
		{
			
			
			// top 0 loads the schema only, which creates the columns with no rows. On error, an
			// alert is shown and binding is skipped.
			String strSQLCommand="select top 0 ";
			strSQLCommand+=" 	协同办公_内部邮件.附件名1 AS 附件,";
			strSQLCommand+="    协同办公_内部邮件.收信人   AS 收件人,";
			strSQLCommand+="    协同办公_内部邮件.邮件主题 AS 主题,";
			strSQLCommand+="    协同办公_内部邮件.创建时间 AS 时间,";
			strSQLCommand+="    大小='',";
			strSQLCommand+="    协同办公_内部邮件.邮件编号,";
			strSQLCommand+="    协同办公_内部邮件.邮件内容";
			strSQLCommand+="    FROM   协同办公_内部邮件";
			
			DBZenberia DB=new DBZenberia();
			try
			{
				DB.ExecuteSelectCommand(strSQLCommand,"协同办公_内部邮件");
			}
			catch (Exception Error)
			{
				JSUtil.Alert(this,Error.Message);
				return;
			}
			
			
			DataTable DT=DB.theDataSet.Tables["协同办公_内部邮件"];
			ShowDataGrid(DT);
		}
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
			// Assumes one grid item per DataTable row.
			for(int i=0;i<DT.Rows.Count;i++)
				DataGridPro1.theDataGrid.Items[i].Height=Unit.Parse("22");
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.Draft_Init);

		}
		#endregion

		private void Draft_Init(object sender, System.EventArgs e)
		{
			// Single selection keeps GetFirstSelectedItemIndex pointing at one row.
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DisplayEmailContent);
			// Double-clicks go to EditEmailContent with the clicked row index.
			DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(EditEmailContent);
			DataGridPro1.Align= DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="40,40,150,220,120,80";
			String[] strHeader={"附件","收件人","主题","时间","大小","邮件编号","邮件内容"};
			// 生成表格列
			for(int i=0;i<= strHeader.GetUpperBound(0);i++)
			{	
				BoundColumn boundcolTemp=new BoundColumn();
				boundcolTemp.HeaderText=strHeader[i];					
				// DataField equals the header text, so the SQL aliases must use these exact names.
				boundcolTemp.DataField= strHeader[i];				
				DataGridPro1.theDataGrid.Columns.Add(boundcolTemp);
			}
			// The id and body columns are hidden but still hold the text read by other methods.
			DataGridPro1.theDataGrid.Columns[5].Visible = false;
			DataGridPro1.theDataGrid.Columns[6].Visible = false;
		}
	}
}
