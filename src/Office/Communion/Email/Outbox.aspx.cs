/*
 * Lists the current user's unsent, not-deleted messages in a DataGridPro grid, using the same
 * frameset, one-shot Session["Event"] and ?action=Delete handling as the inbox page. Here
 * Session["Event"] can also be Send, which marks the selected message sent, and a double-click
 * opens a message for editing. Cell positions follow the list built in OutBox_Init: 0 attachment,
 * 1 recipient, 4 size, 5 message id, 6 body.
 */
namespace brametra.Office.Communion.Email
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI;

	/// <summary>
	/// OutBox 的摘要说明。
	/// </summary>
	public class OutBox : System.Web.UI.Page
	{
		#region 定义数据库访问实例

		protected DBZenberia f_database = new DBZenberia();
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		#endregion
	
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
			this.Init += new EventHandler(this.OutBox_Init);
		}
		#endregion
		
		#region Page_Load -- 页面主方法
		protected System.Web.UI.WebControls.Label LbeInfo;
		/// <summary>
		/// Binding happens before the Session and action handlers because they read cells of the
		/// selected row. The no-rows label is checked last, after any delete.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//Load Data to grid
			if (!IsPostBack)		
			{
				DataGridPro_Init();
				ShowAll();
				LbeInfo.Visible = false;
			}
			// Delete the border of the DataGrid
			DataGridPro1.theDataGrid.BorderWidth = new Unit("0");
			
			if(Session["Event"] != null)
			{
				Session_EventHandler();
			}

			// Capture and Handle the Quest Event 
			if (Request["action"] != null)
			{
				Action_EventHandler(); 
			}
			if (DataGridPro1.theDataGrid.Items.Count == 0)
			{
				LbeInfo.Visible = true;
			}			
		}

		#endregion

		#region private function List -- 一级私有方法
		/// <summary>
		/// a.捕获、处理请求“?action=..”
		/// b.ToolBar.aspx?action=EnableDelete,EnableReply,EnableTransmit
		/// </summary>
		private void Action_EventHandler()
		{
			// Delete removes the row and reloads all three frames. The form action is then reset
			// to plain OutBox.aspx whatever the action was.
			switch (Request["action"])
													
			{
				case "Delete":
					DeleteEmail();
					
					JSUtil.ExecuteStartup
						(
						this,
						"parent.frames['main'].location='OutBox.aspx';\n " +
						"parent.frames['bar'].location='ToolBar.aspx';\n " +
						"parent.frames['details'].location='Details.aspx'"
						);
					break;
				}	
			
			//解决：回车之后变成"Outbox.aspx”
			JSUtil.ExecuteBlock
				(this,"document.forms[0].action='OutBox.aspx'");
		}

		/// <summary>
		/// 捕获，并处理Session 状态信息
		/// </summary>
		private void Session_EventHandler()
		{
			//捕获、处理 Session["Event"]事件();
			switch (Session["Event"].ToString())
			{					
				// Confirming leads to OutBox.aspx?action=Delete, and the delete runs on that
				// request.
				case "Delete":
					JSUtil.Confirm
						(this,"您确定要删除这封邮件么！","document.forms[0]","OutBox.aspx?action=Delete");
					break;					
				case "Send":
				
					//发送邮件
					if (SendEmail())
					{
						// Frames are reloaded only when SendEmail succeeds; the sent row then
						// drops out of ShowAll, which lists only 发送标记=0. Session["Event"] is
						// cleared after the switch either way.
						JSUtil.ExecuteStartup
							(
							this,
							"window.alert('邮件发送成功！');\n " +
							"parent.frames['main'].location='OutBox.aspx';\n " +
							"parent.frames['bar'].location='ToolBar.aspx';\n " +
							"parent.frames['details'].location='Details.aspx'"
							);
					}
					break;
			}
			//Reset the Session
			Session["Event"]=null; 
		}

        /// <summary>
        /// 发送邮件
        /// </summary>
		private bool SendEmail()
		{
			// Fails with an alert when nothing is selected or recipient cell 1 is empty. An empty
			// bound value renders as &nbsp;, which is why both forms are checked.
			if (DataGridPro1.GetFirstSelectedItemIndex() == -1)
			{
				JSUtil.Alert(this,"Sorry,you don't select item,please try again!");
				return false;
			}
			if (DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[1].Text == "&nbsp;" || DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[1].Text== "")
			{
				JSUtil.Alert(this,"无法发送邮件。\n\n您没有填写邮件收件人。");
				return false;
			}

			// Sending only sets 发送标记=1 for the id in hidden cell 5, parsed with int.Parse, so a
			// non-numeric cell throws. It uses the page's f_database field rather than a new
			// DBZenberia.
			string szExecine = string.Format(
				"UPDATE  协同办公_内部邮件 SET 发送标记=1 WHERE" +
				"\t邮件编号={0}",int.Parse(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[5].Text));

			f_database.ExecuteModifyCommand(szExecine);
			return true;
		}

		/// <summary>
		/// 删除
		/// </summary>
		private void DeleteEmail()
		{
			int index = DataGridPro1.GetFirstSelectedItemIndex();
			if (index == -1) 
			{
				JSUtil.Alert(this,"Sorry,you don't select item,please try again!");
				return ;
			}

			// Unlike the inbox's flag update, this removes the row from 协同办公_内部邮件 outright; the id
			// comes from cell 5.
			string szSql = "DELETE FROM   协同办公_内部邮件  WHERE";
			szSql += string.Format(
				" ( 协同办公_内部邮件.邮件编号 ={0})  ",int.Parse(DataGridPro1.theDataGrid.Items[index].Cells[5].Text));

			//参数和属性配置
			DBZenberia oDb = new DBZenberia();
			//数据操作 "删除操作"
			oDb.ExecuteDeleteCommand(szSql);
		}

		/// <summary>
		/// 显示邮件内容
		/// </summary>
		/// <param name="theDataGrid"></param>
		/// <param name="arr_bSelection"></param>
		/// <param name="iMouseClickedRowIndex"></param>
		private void DisplayEmailContent( ref DataGrid theDataGrid, bool [] arr_bSelection, int iMouseClickedRowIndex)
		{
			// Attached in OutBox_Init as the selection-changed handler. With no selection it
			// clears Session["Selection"] and resets the details frame; otherwise it shows the
			// message by id, e.g. Details.aspx?Email_ID=42, and enables Delete, Send and Print.
			int index = DataGridPro1.GetFirstSelectedItemIndex();
			if (index == -1)
			{
				Session["Selection"] = null;

				JSUtil.ExecuteStartup(this,"parent.frames['details'].location='Details.aspx'");
				return ;
			}
			string  szEmail_ID				= DataGridPro1.theDataGrid.Items[index].Cells[5].Text;
			JSUtil.ExecuteStartup(this,string.Format("parent.frames['details'].location='Details.aspx?Email_ID={0}'",szEmail_ID));

			//启用按钮
			string  szEventHandlerName 	=
				string.Format( "EnableDelete,EnableSend,EnablePrint");
			JSUtil.SubmitForm(this,"parent.frames['bar'].document.forms[0]",string.Format("Toolbar.aspx?action={0}",szEventHandlerName));
		}

		/// <summary>
		/// 编辑邮件内容(双击)      
		/// </summary>
		/// <param name="theDataGrid"></param>
		/// <param name="iMouseDblClickedRowIndex"></param>
		/// <param name="iMouseDblClickedColumnIndex"></param>
		private void EditEmailContent( ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			// Double-click handler: the row comes from the clicked index, not the selection. Its
			// id goes into Session["EmailNO"], and WriteEmail.aspx opens in Edit mode in a 400x400
			// dialog.
			Session["EmailNO"] = DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[5].Text;
			JSUtil.OpenDialog(this, 
				"../../../CommonPage/Frame.aspx?sTitle="
				+ Server.UrlEncode("编辑邮件")
				+"&sSrc=../Office/Communion/Email/WriteEmail.aspx?action=Edit"
				,400,400);
		}


		
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Walks all rows already in Items on each ItemDataBound event, so both steps must give
			// the same result when repeated. The attachment cell just gets the same image again.
			for (int i = 0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				//附件
				if (DataGridPro1.theDataGrid.Items[i].Cells[0].Text.Trim().Replace("&nbsp;","") != "") 
				{			
					DataGridPro1.theDataGrid.Items[i].Cells[0].Text ="<center>"
						+"<IMG  src='../../../images/email/email_atta.gif' alt='附件'>"
						+"<center>";
				}

				//计算大小
				float fSize = this.CalculateByte(i);
				
				//显示大小与单位
				if (fSize >= 1024.0f)
				{
					// Sizes of 1024 or more are shown in KB after dividing, e.g. 2048 gives 2;
					// smaller sizes stay in B. Size goes to cell 4 here, since this grid has no
					// status column.
					fSize = fSize/1024;

					DataGridPro1.theDataGrid.Items[i].Cells[4].Text 				= 
						GNUtil.GetValidFigureWithoutZero(fSize.ToString()) +"KB";
				}
				else 
				{
					DataGridPro1.theDataGrid.Items[i].Cells[4].Text 				= 
						GNUtil.GetValidFigureWithoutZero(fSize.ToString()) +"B";
				}
	
			}
		}

		/// <summary>
		/// Lists rows with 删除标记=0, 发送标记=0 and 发信人 equal to Session["uid"], with quotes doubled; a
		/// missing Session["uid"] throws. The aliases must keep the order built in OutBox_Init, and
		/// 大小 is an empty placeholder.
		/// </summary>
		private void ShowAll()
		{
			//查询
			//1.获取查询SQL 字符串			
			string szSQL = "select "			
				+" 	协同办公_内部邮件.附件名1 AS 附件,"
				+"    协同办公_内部邮件.收信人   AS 收件人,"
				+"    协同办公_内部邮件.邮件主题 AS 主题,"
				+"    协同办公_内部邮件.创建时间 AS 时间,"
				+"    大小='',"
				+"    协同办公_内部邮件.邮件编号,"
				+"    协同办公_内部邮件.邮件内容"
				+"    FROM   协同办公_内部邮件"
				+"    WHERE   "
				+"    协同办公_内部邮件.删除标记=0 AND   "
				+"    协同办公_内部邮件.发送标记=0 AND   "
				+string.Format(" ( 协同办公_内部邮件.发信人 ='{0}')  ", Session["uid"].ToString().Replace("'", "''") );

			//2.执行查询
			DBZenberia oDb = new DBZenberia();
			//3.获取DataSet 实例，可以通过调用oDb.theDataSet获得查询数据信息的实例。
			oDb.ExecuteSelectCommand (szSQL, "协同办公_内部邮件");
			//4.获取DataTable	实例		
			DataTable theTable			= oDb.theDataSet.Tables["协同办公_内部邮件"];
			//绑定DataGridPro			
			this.ShowDataGrid( theTable );

		}
		/// <summary>
		/// Estimates the bytes of the body in cell 6 as 2 per character, less 1 per ASCII digit or
		/// letter. Example: "Hi你" has length 3, giving 6, minus 2, so 4.
		/// </summary>
		private int CalculateByte(int iRow)
		{
			int fSize = 0;
			int j = 0;
			//邮件内容所在的列
			string str	= DataGridPro1.theDataGrid.Items[iRow].Cells[6].Text;
	
			char[] charch = new char[70];
			int i = 0;
			//数字
			for (i=0; i<=9; i++)
			{
				charch[i] = Char.Parse(i.ToString());
			}
			//小写字母
			for (char ch='a'; ch<='z'; ch++)
			{
				charch[i++] = ch;
			}
			//大写字母
			for (char ch='A'; ch<='Z'; ch++)
			{
				charch[i++] = ch;
			}

			fSize = str.Length * 2;
			// Each pass removes the first matching character, so the loop runs once per ASCII
			// letter or digit.
			while (str.IndexOfAny(charch) != -1)
			{
				j = str.IndexOfAny(charch);
				str = str.Remove(j, 1);		
				fSize--;
			}
			return fSize;


		}
		#endregion

		#region private function List -- DataGrid

		/// <summary>
		/// 功能:初始化DataGridPro
		///		 实际上并没有进行真正的数据查询操作 
		///		 因为最终目的是创建一个初始化的DataTable
		///		 1.定义查询字符串
		/// </summary>
		private void DataGridPro_Init()
		{
			// The zero-row query mirrors ShowAll's columns without a WHERE clause. On failure an
			// alert is shown and Page_Load still calls ShowAll.
			string szSQL = "select top 0 "	
				+" 	协同办公_内部邮件.附件名1 AS 附件,"
				+"    协同办公_内部邮件.收信人   AS 收件人,"
				+"    协同办公_内部邮件.邮件主题 AS 主题,"
				+"    协同办公_内部邮件.创建时间 AS 时间,"
				+"    大小='',"
				+"    协同办公_内部邮件.邮件编号,"
				+"    协同办公_内部邮件.邮件内容"
				+"    FROM   协同办公_内部邮件";

			//1.实例化DBHexie类
			DBZenberia oDb = new DBZenberia();
			//2.执行查询命令，并将数据放到DataSet实例中

			try 
			{
				oDb.ExecuteSelectCommand (szSQL, "协同办公_内部邮件");
			}
			catch (Exception e) 
			{
				JSUtil.Alert(this,e.Message);
				return ;
			}
			//3.获得相应的Table
			// theTable 尚未赋值，但并不妨碍绑定DataGridPro
			DataTable theTable			= oDb.theDataSet.Tables["协同办公_内部邮件"];

			//4.最后绑定DataGridPro中决定格式和表单列名
			this.ShowDataGrid( theTable );

		}

		#endregion

		#region public fuctions List

			private void ShowDataGrid(DataTable DT)
			{				
			DataGridPro1.DataSource = DT ;
			DataGridPro1.DataBind() ;

			// Setting each row's height to 22 assumes one grid item per DataTable row.
			for (int h = 0; h < DT.Rows.Count; h++)
				{
					DataGridPro1.theDataGrid.Items[h].Height = Unit.Parse("22");
				}
					 
			}

		#endregion

		#region 子控件事件

		/// <summary>
		/// 用法：DataGridPro属性
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OutBox_Init(object sender,EventArgs e)
		{
			// Rebuilt on every request, postbacks included. Handlers must be attached before
			// ShowDataGrid binds, and single selection keeps callers on the first selected index.
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.theDataGrid.ItemDataBound += 
				new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

			DataGridPro1.functionSelectedIndexChangedEventHandler+= 
				new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler( this.DisplayEmailContent );

			DataGridPro1.OnDblClick+= 
				new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler( this.EditEmailContent);

			DataGridPro1.Align							= 
				brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth						= "40,40,150,220,120,80";
			string szColumnsNameList					= 
				"附件,收件人,主题,时间,大小,邮件编号,邮件内容";
			string []arrColumnsName						= 
				szColumnsNameList.Split(char.Parse(","));
			// DataField equals the header, so each name must match a column name or alias in both
			// SELECT lists.
			for (int i=0;i <= arrColumnsName.GetUpperBound(0);i++ )
			{
				//使用自动产生的列
				BoundColumn cmn			= new BoundColumn();
				cmn.HeaderText			= arrColumnsName[i]; 
				cmn.DataField			= arrColumnsName[i]; 
				DataGridPro1.theDataGrid.Columns.Add(cmn);

			}
			// Id (5) and body (6) are hidden, yet SendEmail, DeleteEmail and CalculateByte read
			// these cells by index.
			DataGridPro1.theDataGrid.Columns[5].Visible = false;
			DataGridPro1.theDataGrid.Columns[6].Visible = false;
		}

		
		#endregion
	}
}
