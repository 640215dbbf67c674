/*
 * Lists book records from a join of the book detail and category tables in a DataGridPro grid, and
 * runs commands stored in Session["Event"] or passed as the "action" query value. On every request
 * the Init handler builds the grid's bound columns from the Session field list (seeding that list
 * on the first request), so columns exist before Page_Load binds data. Deleting takes two
 * requests: the Delete event shows a confirm that reloads this page with action=Delete, which
 * removes the selected rows and reloads both frames. Selection changes post enable/disable flags
 * to the top frame page.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

using brametra;
using brametra.CustomControl;

namespace brametra.Office.InnerResource
{
	public class booksliterature_main : System.Web.UI.Page
	{
		/// <summary>
		/// Database helper whose theDataSet receives each query's result under a named table, which
		/// ShowDataGrid then binds.
		/// </summary>
		protected DBZenberia ff_database = new DBZenberia();
		protected DataGridPro DataGridPro1;
		/// <summary>
		/// The page object is rebuilt on each request, so the selection handler has to be attached
		/// again every time.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//注册通过DataGridPro选择行以后的通知事件处理程序
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);		

			// Only the first request binds all rows here; on postbacks the grid is rebound only
			// when an event below asks for it.
			if (!this.Page.IsPostBack)
			{
				ShowAll();
			}
			
      //根据不同请求响应按钮动作
			if (Request["action"]!=null)
			{
				switch(Request["action"].ToString())
				{
					case "Delete": //响应删除
						DeleteData ();
						JSUtil.ExecuteStartup(this,"window.parent.frames[\"frame_main\"].location='booksliterature_main.aspx';\n"+"  window.parent.frames[\"frame_top\"].location='booksliterature_top.aspx'");
						break;
					default:
						break;
				}
				// Points the form back at the plain page URL, so later posts do not carry
				// action=Delete and repeat the deletion.
				JSUtil.ExecuteBlock (this,"booksliterature_main.action='booksliterature_main.aspx'");
			}
      //根据不同事件响应按钮动作
			if (Session ["Event"]!=null)
			{
				// The stored event runs once: it is cleared after the switch, so a later postback
				// does not run it again.
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll ();
						break;
					case "Search":
						ShowSearchResult ();
						break;
					case "Filter":
						ShowFilterResult ();
						break;
					case "Print":
						Session["Event"]=null ;
						Print(DataGridPro1.theDataGrid);
						break;
					case "Output":
						Output ();
						break;	
					case "Delete":
						// Only the confirm text differs between one and several selected rows;
						// both lead to the same delete request.
						if (DataGridPro1.SelectedItemCount==1)
                        {JSUtil.Confirm(this , "您确定要删除数据么！" , "parent.frames[\"frame_main\"].booksliterature_main" , "booksliterature_main.aspx?action=Delete");}
						else
                        {JSUtil.Confirm(this , "您确定要批量删除数据么！" , "parent.frames[\"frame_main\"].booksliterature_main" , "booksliterature_main.aspx?action=Delete");}
						break;
					case "Edit":
						Session["Event"]=null;
						// Cell 0 is the hidden 图书编号 column that Init inserts at index 0, so the
						// first selected row's id is handed to the edit page through Session.
						Session["Book_ID"]=((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[0].Text; 
                        JSUtil.OpenDialog(this , "booksliterature_edit.aspx" , 510 , 520 , "parent.frames[\"frame_main\"].booksliterature_main" , "booksliterature_main.aspx");
						break;
					default:
						break;
				}
				Session ["Event"]=null;
			}
		}

		//批量删除一个图书记录
		private void DeleteData()
		{
			string sbooksID;
			int iSelectedCount = DataGridPro1.SelectedItemCount;
			// The count is taken before the loop because each pass deselects a row. Each pass
			// reads the first selected row and then deselects it, so the next pass finds the next
			// one. For example, with rows 2 and 5 selected, pass one deletes row 2's id and pass
			// two finds row 5.
			for (int i=0; i<iSelectedCount; i++)
			{
				sbooksID=((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[0].Text;

				DeleteBankSingle (sbooksID);

                //取消选中该行
				DataGridPro1.SetSelectedRow(DataGridPro1.GetFirstSelectedItemIndex(),false);
			}
		}

		//删除一个图书记录
		private void DeleteBankSingle(string sbooksID)
		{
			// int.Parse throws FormatException on non-numeric cell text, and the id is written
			// into the statement as an integer.
			string Sqlstr = string.Format("DELETE FROM 协同办公_图书明细 WHERE 图书编号={0}",int.Parse(sbooksID));
			ff_database.ExecuteDeleteCommand (Sqlstr);
		}


		//搜索指定的图书
		private void ShowSearchResult()
		{
			// Single quotes are doubled so the keyword stays inside the '...' literals; for
			// example, it's becomes it''s.
			string sKeyword = Session["EventArg"].ToString().Replace("'", "''");
			string strSql = "";
			strSql+="  SELECT   协同办公_图书明细.书名 ,协同办公_图书明细.所属部门 AS 部门,";
            strSql+="         协同办公_图书类别.类别名称 AS 类别 ,协同办公_图书明细.作者,";
            strSql+="         协同办公_图书明细.出版社,协同办公_图书明细.出版日期,";
            strSql+="         协同办公_图书明细.ISBN号,协同办公_图书明细.数量,";
            strSql+="         协同办公_图书明细.价格 AS 定价,协同办公_图书明细.存放地点,";
            strSql+="         协同办公_图书明细.借阅状态,协同办公_图书明细.借阅范围,";
            strSql+="         协同办公_图书明细.借阅人,协同办公_图书明细.图书编号,协同办公_图书明细.备注";
            strSql += "  FROM    协同办公_图书类别,协同办公_图书明细";
            // The OR chain sits in parentheses so the join condition applies to every keyword
            // match, not only the first.
            strSql+="  WHERE    协同办公_图书类别.类别编号=协同办公_图书明细.类别编号 AND ( ";
            strSql+=string.Format("协同办公_图书明细.书名 like '%{0}%' OR ",sKeyword);
            strSql+=string.Format("协同办公_图书明细.所属部门 like '%{0}%' OR ",sKeyword);
            strSql+=string.Format("协同办公_图书类别.类别名称 like '%{0}%' OR ",sKeyword);

            strSql += string.Format("协同办公_图书明细.作者 like '%{0}%' OR ", sKeyword);
            strSql += string.Format("协同办公_图书明细.出版社 like '%{0}%' OR ", sKeyword);
            strSql += string.Format("协同办公_图书明细.出版日期 like '%{0}%' OR ", sKeyword);
            strSql += string.Format("协同办公_图书明细.ISBN号 like '%{0}%' OR ", sKeyword);
            
            strSql += string.Format("协同办公_图书明细.数量 like '%{0}%' OR ", sKeyword);
			// The price is cast to varchar(18) so that LIKE can match it as text.
			strSql += string.Format("CAST(协同办公_图书明细.价格 AS varchar(18)) like '%{0}%' OR ", sKeyword);

            strSql+=string.Format("协同办公_图书明细.存放地点 like '%{0}%' OR ",sKeyword);
            
            strSql+=string.Format("协同办公_图书明细.借阅状态 like '%{0}%' OR ",sKeyword);
            strSql+=string.Format("协同办公_图书明细.借阅范围 like '%{0}%' OR ",sKeyword);
            strSql+=string.Format("协同办公_图书明细.借阅人 like '%{0}%' ",sKeyword);
            
			strSql+=")";

			// The order text is appended as it is stored; Init sets it to the first field name on
			// the first request.
			if (Session ["OrderField"]!=null)
			{
                //排序
				strSql+=" ORDER BY    "+ Session["OrderField"].ToString();
			}
			
			//生成搜索出的数据集
			ff_database.ExecuteSelectCommand(strSql,"searchresult");
			ShowDataGrid (ff_database.theDataSet.Tables["searchresult"]);
		}

		//筛选指定的图书
		private void ShowFilterResult()
		{
			string strSql = "";
            strSql += "  SELECT   协同办公_图书明细.书名 ,协同办公_图书明细.所属部门 AS 部门,";
            strSql += "         协同办公_图书类别.类别名称 AS 类别 ,协同办公_图书明细.作者,";
            strSql += "         协同办公_图书明细.出版社,协同办公_图书明细.出版日期,";
            strSql += "         协同办公_图书明细.ISBN号,协同办公_图书明细.数量,";
            strSql += "         协同办公_图书明细.价格 AS 定价,协同办公_图书明细.存放地点,";
            strSql += "         协同办公_图书明细.借阅状态,协同办公_图书明细.借阅范围,";
            strSql += "         协同办公_图书明细.借阅人,协同办公_图书明细.图书编号,协同办公_图书明细.备注";
            strSql += "  FROM    协同办公_图书类别,协同办公_图书明细";
            strSql += "  WHERE    协同办公_图书类别.类别编号=协同办公_图书明细.类别编号 AND ( ";
			// The filter string and the helper's select command go to DBUtil.ParameterizeFilter,
			// and the closing parenthesis ends the AND ( group opened above.
			strSql+=DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),ff_database.theSqlSelectCommand) + ")";
			if (Session ["OrderField"]!=null)
			{
                //排序
                strSql += " ORDER BY    " + Session["OrderField"].ToString();
			}
			
			//生成筛选出的数据集
			ff_database.ExecuteSelectCommand(strSql,"filterresult");
			ShowDataGrid (ff_database.theDataSet.Tables["filterresult"]);
		}
		//将数据赋给数据表
		private void ShowDataGrid(DataTable DT)
		{
			this.DataGridPro1.DataSource =DT;
			this.DataGridPro1.DataBind();
		}

		//输出数据
		private void Output()
		{
			// The grid's source table is named and placed in Session so that Output.aspx, opened
			// in the modal dialog, can read it. Response.Write puts the script straight into the
			// response.
			DataTable dtOutputSrc=DataGridPro1.GenSourceTable ();
			dtOutputSrc.TableName= "图书信息";
			Session ["dtOutputSrc"]=dtOutputSrc;

			string sScript="<script language=javascript>";
            sScript += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			sScript+="</script>";
			Response.Write (sScript);

		}

		//打印数据表
		private void Print(DataGrid theDataGrid)
		{
			string sScript="<script language=javascript>";
			
			DataGridColumn theColumn;
			// The array is sized for all columns, but only visible ones are filled, so the hidden
			// id column is left out. Joining with "+" gives a JavaScript concatenation. For
			// example, with 书名 and 部门 visible it gives "<col colKey='书名' .../>"+"<col colKey='部门'
			// .../>".
			string[] arrColumnName=new string[theDataGrid.Columns.Count];
			int iColumnCount=0;
			for (int i=0;i<theDataGrid.Columns.Count;i++)
			{
				theColumn=theDataGrid.Columns[i];
				if (theColumn.Visible)
				{
					arrColumnName[iColumnCount++]="\""+"<col colKey='"+theColumn.HeaderText+"' colWidth='100' colSelect='block'/>"+"\"";  
				}
			}
			string sSetColWidth=String.Join("+",arrColumnName,0,iColumnCount);
			sScript+= "SetColWidth="+sSetColWidth+";\n"; 
			//设定窗体标题内容
			sScript+= "title1=\""+"图书信息"+"\";\n";
						
			sScript+= "Print(\""+"图书信息"+"\");";
			sScript+="</script>";
			// The script is registered as a startup script under the key _print, and it calls the
			// client-side Print function with the title.
			RegisterStartupScript("_print",sScript); 
		}

		//显示全部条目
		private void ShowAll()
		{
			string strSql = "";
            strSql += " SELECT   协同办公_图书明细.书名 ,协同办公_图书明细.所属部门 AS 部门,";
            strSql += "         协同办公_图书类别.类别名称 AS 类别 ,协同办公_图书明细.作者,"; 
            strSql += "         协同办公_图书明细.出版社,协同办公_图书明细.出版日期,";
            strSql += "         协同办公_图书明细.ISBN号,协同办公_图书明细.数量,";
            strSql += "         协同办公_图书明细.价格 AS 定价,协同办公_图书明细.存放地点,";
            strSql += "         协同办公_图书明细.借阅状态,协同办公_图书明细.借阅范围,";
            strSql += "         协同办公_图书明细.借阅人,协同办公_图书明细.图书编号,协同办公_图书明细.备注";
            strSql += " FROM     协同办公_图书类别,协同办公_图书明细";
            strSql += " WHERE    协同办公_图书类别.类别编号=协同办公_图书明细.类别编号  ";
			if (Session ["OrderField"]!=null)
			{
                //排序
                strSql += " ORDER BY    " + Session["OrderField"].ToString();
			}
			
			//生成全部数据集
			ff_database.ExecuteSelectCommand(strSql,"result");
			ShowDataGrid (ff_database.theDataSet.Tables["result"]);
		}

		//选中以后的通知事件处理程序
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string sAction;
			// No selection disables both buttons and one row enables both. More than one row
			// enables only Delete, because Edit reads a single row.
			if (DataGridPro1.SelectedItemCount==0)
				sAction="DisableDelete,DisableEdit";
			else if (DataGridPro1.SelectedItemCount==1)
				sAction="EnableEdit,EnableDelete";
			else 
				sAction="EnableDelete,DisableEdit";
            // The flags go to the top page as a comma list in its action query value, by
            // submitting the top frame's first form.
            JSUtil.SubmitForm(this, "parent.frames['frame_top'].document.forms[0]", string.Format("booksliterature_top.aspx?action={0}", sAction));
		}

		/// <summary>
        /// 显示时间格式化
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
            //格式化时间格式
			if (ViewState["PublishDate"]!=null)
			{
                // The ViewState indices are positions in the field list, and +1 skips the hidden
                // id column at cell 0. For example, 出版日期 at index 5 is read from cell 6. Cells
                // whose text contains 1900-1-1 are blanked.
                int iPublishDate = (int)ViewState["PublishDate"];
				if (e.Item.Cells[iPublishDate+1].Text.IndexOf("1900-1-1")!=-1)
				{
					e.Item.Cells[iPublishDate+1].Text="";
				}
			}
            //格式化借阅状态
			if (ViewState["BorrowState"]!=null)
			{
				int iBorrowState=(int)ViewState["BorrowState"];
				// A borrow state of 1 or 0 is shown as text, and any other value is left
				// unchanged.
				if (e.Item.Cells[iBorrowState+1].Text=="1")
				{
					e.Item.Cells[iBorrowState+1].Text="已借出";
				}
				else if (e.Item.Cells[iBorrowState+1].Text=="0")
				{
					e.Item.Cells[iBorrowState+1].Text="未借出";
				}
			}
		}

		//双击事件处理程序
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			// Cell 1 is the first visible column (书名 in the default list) and is used in the
			// dialog title. Cell 0 gives the id passed to the brief-content page.
			string sName		=((TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[1].Text; 
            int iBook_ID = int.Parse(((TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[0].Text); 
            JSUtil.OpenDialog(this, "../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode(sName + "--内容简介") + "&sSrc=../Office/InnerResource/booksliterature_Briefcontent.aspx?Book_ID=" + iBook_ID, 480, 310);
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so booksliterature_main_Init is attached
		/// before the Init event fires.
		/// </summary>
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
			Init += new System.EventHandler(booksliterature_main_Init);
		}
		#endregion

		/// <summary>
		/// Columns are added on every request, postbacks included, so the grid has the same column
		/// set each time before Page_Load binds or reads it.
		/// </summary>
		private void booksliterature_main_Init(object sender, System.EventArgs e)
		{
			//设置各列宽度
			DataGridPro1.szColumnsWidth="200,80,80,80,200,100,100,100,100,100,100,100,100,200";
			//注册双击
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);					
			//格式化时间
			DataGridPro1.theDataGrid.ItemDataBound+=new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			
			//设置除图书编号以外的信息
			 
			string[] arrAllFields={"书名","部门","类别","作者","出版社","出版日期","ISBN号","数量","定价","存放地点","借阅状态","借阅范围","借阅人","备注"};
			// On the first request the field keys are cleared and reseeded. AllFields and
			// ShowFields start as the same array, the first field is both the key and the sort
			// field, and 备注 is marked in NoOrderFields.
			if (!IsPostBack)
			{				
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				
				Session.Add("AllFields",arrAllFields);
				Session.Add("ShowFields",arrAllFields);
				Session.Add("KeyField",arrAllFields[0]);
				Session.Add("OrderField",arrAllFields[0]);
				Session.Add("NoOrderFields","{*备注*}");
			}
			//获取全部信息
			if (Session["ShowFields"]!=null)
			{
				// On later requests the column list comes from ShowFields, so a changed list there
				// changes the columns built below.
				arrAllFields=(string[])Session["ShowFields"];
			}

            //设置datagrid每一列
			BoundColumn Column;			
			for (int i=0;i<=arrAllFields.GetUpperBound(0);i++)
			{
				Column = new BoundColumn();
                Column.HeaderText=arrAllFields[i]; 
                Column.DataField=arrAllFields[i];
				// The date format is chosen by position 5, which is 出版日期 in the default list,
				// while the ViewState indices below are chosen by name.
				if (i==5)		//出版日期
				{
					Column.DataFormatString="{0:d}";                    
				}
				DataGridPro1.theDataGrid.Columns.Add(Column);	
				if (arrAllFields[i]=="出版日期")
				{
					ViewState.Add("PublishDate",i);
				}
				else if (arrAllFields[i]=="借阅状态")
				{
					ViewState.Add("BorrowState",i);
				}
			}
			//添加图书编号列
			Column = new BoundColumn();
            Column.HeaderText = "图书编号";
            Column.DataField = "图书编号";
			// Inserting the id column at 0 shifts every other column by one. This is why the other
			// handlers read cell 0 as the id and add 1 to the ViewState indices. Hiding it keeps
			// it out of the display and out of Print.
			DataGridPro1.theDataGrid.Columns.AddAt(0,Column);
			DataGridPro1.theDataGrid.Columns[0].Visible =false;
		}
	}
}
