/*
 * Main-frame page that lists the files of one folder in a DataGridPro and carries out edit and
 * delete requests for the selected rows. The folder comes from the FolderNO query value and is
 * kept in view state, so postbacks such as action=Delete, whose URL lacks it, still reload the
 * same folder. Selection changes are passed to the other frames. File_top gets a comma-separated
 * action list that switches its buttons, and File_below shows the details of the first selected
 * file. Every action identifies the file by column 0 of its row, the hidden 文件编号.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using brametra.CustomControl;

namespace brametra.Office.assistant.File
{
	/// <summary>
	/// File_main: 显示文件内容
	/// </summary>
	public class File_main : System.Web.UI.Page
	{	
		#region 类级方法和变量
		protected DBZenberia f_database = new DBZenberia();
		protected FileData f_data = new FileData();
		protected brametra.Office.GameWindow.GameData f_open = new brametra.Office.GameWindow.GameData();
		protected int FolderNO = 0;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.WebControls.Label LbeInfo;
		#endregion

		#region 页面初始化和载入页面过程
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// On first load an empty table with the same columns is bound, so the grid shows
				// its headers before any folder is chosen.
				InitTableHeader();
			}
			if(Request["FolderNO"] != null)
			{
				FolderNO = int.Parse(Request["FolderNO"]);
				ShowAll(FolderNO);
				// The empty-folder notice appears only for a real folder number; FolderNO=0 keeps
				// it hidden.
				if(DataGridPro1.theDataGrid.Items.Count==0 && FolderNO != 0)
				{
					LbeInfo.Visible = true;
				}
				else
				{
					LbeInfo.Visible = false;
				}
			}
			if(Request["action"] != null)
			{
				Request_ActionHandler();
			}
			JSUtil.ExecuteBlock(this,"File_main.action='File_main.aspx'");
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    

			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.File_main_Init);

		}

		protected override object SaveViewState()
		{
			// The value is stored just before view state is serialized, so the folder set during
			// this request is the one saved.
			ViewState["FolderNO"] = FolderNO;
			return base.SaveViewState();
		}

		protected override void LoadViewState(object savedState)
		{
			if(savedState != null)
			{
				base.LoadViewState(savedState);
			}
			// LoadViewState runs before Page_Load, so the restored folder applies unless the query
			// string carries its own FolderNO.
			if(ViewState["FolderNO"] != null)
			{
				FolderNO = (int)ViewState["FolderNO"];
			}
		}
		#endregion

		#region 各种Action消息的响应处理
		private void Request_ActionHandler()
		{
			switch(Request["action"])
			{
				case "Edit":
					f_open.OpenDialog(this,"Edit.aspx?sTitle=" + Server.UrlEncode("修改文件") + "&sSrc=UpdateFile.aspx&QueryPara=FileNO=" + DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text,380,260,"parent.frames['frame_main'].document.forms[0]");
					break;
				case "Delete":
					DeleteData();
					ShowAll(FolderNO);
					// Reloads the toolbar frame without an action list once the rows are gone.
					JSUtil.ExecuteStartup(this,"parent.frames['frame_top'].location='File_top.aspx'; \n ");
					break;
				case "ConfirmDelete":
					// The two messages differ only in wording; both confirmations post to
					// action=Delete.
					if(DataGridPro1.SelectedItemCount >1)
					{
						JSUtil.Confirm(this,"您确定要批量删除数据么？","document.forms[0]","File_main.aspx?action=Delete");
					}
					else
					{
						JSUtil.Confirm(this,"您确定要删除这条数据么？","document.forms[0]","File_main.aspx?action=Delete");
					}
					break;
			}
		}

		private void DeleteData()
		{
			string sFile;
			int iSelectedCount = DataGridPro1.SelectedItemCount;
			// Each pass takes the first selected row and deselects it at the end, so
			// iSelectedCount passes cover every selected row. For example, with rows 2 and 5
			// selected, the first pass removes 2 and the second removes 5.
			for(int k=0; k<iSelectedCount;k++)
			{
				sFile = DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text;
                string sAttachNO;
				string sAttachDelete;
				// Any failure while finding or deleting the attachment directory is swallowed, so
				// the database row is still deleted.
				try
				{
					sAttachNO = f_data.GetAttachNO(int.Parse(sFile));
					if(sAttachNO != null)
					{
						sAttachDelete = Server.MapPath(Request.ApplicationPath) + "/Office/AttachFolder/" + sAttachNO + "/";
						System.IO.Directory.Delete(sAttachDelete,true);
					}
				}
				catch
				{
				}
				string sql = string.Format("DELETE FROM 协同办公_文件内容 WHERE 文件编号={0}",sFile);
				f_database.ExecuteDeleteCommand(sql);
				DataGridPro1.SetSelectedRow(DataGridPro1.GetFirstSelectedItemIndex(),false);
			}
		}

		private void InitTableHeader()
		{
			string sql = "SELECT TOP 0 文件编号,文件名称,附件名称,附件说明,时间 FROM 协同办公_文件内容";
			f_database.ExecuteSelectCommand(sql,"result");
			ShowDataGrid(f_database.theDataSet.Tables["result"]);
		}

		#endregion

		#region 显示构造表格 数据
		private void ShowAll(int iCatalogNO)
		{
			string sql = string.Format("SELECT 文件编号,文件名称,附件名称,附件说明,时间 FROM 协同办公_文件内容 WHERE 分类编号={0} ORDER BY 文件编号",iCatalogNO);
			f_database.ExecuteSelectCommand(sql,"result"); 
			ShowDataGrid(f_database.theDataSet.Tables["result"]); 
		}


		
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}
		#endregion

		#region 设置表格式样
		private void File_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(OnSelectedIndexChanged);
            
			DataGridPro1.szColumnsWidth = "150,150,200,120";
			string[] allColumnsName = new string[5];
			allColumnsName[0] = "文件编号";
			allColumnsName[1] = "文件名称";
			allColumnsName[2] = "附件名称";
			allColumnsName[3] = "附件说明";
			allColumnsName[4] = "时间";
			// Columns added in code are not kept between requests, so Init rebuilds them every
			// time; each DataField matches a column name selected by ShowAll.
			for(int i=0;i<=allColumnsName.GetUpperBound(0);i++)
			{
				BoundColumn theColumn = new BoundColumn();
				theColumn.HeaderText = allColumnsName[i];
				theColumn.DataField = allColumnsName[i];
				DataGridPro1.theDataGrid.Columns.Add(theColumn);
			}
			DataGridPro1.theDataGrid.Columns[0].Visible = false;//不显示文件编号

		}
		#endregion
		#region 响应订阅消息

		private void OnSelectedIndexChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string szFuncName;
			// No selection disables delete and edit, one selected row enables both, and several
			// rows allow delete only.
			if(DataGridPro1.SelectedItemCount == 0)
			{
				szFuncName = "DisableDelete,DisableEdit";
			}
			else if(DataGridPro1.SelectedItemCount == 1)
			{
				szFuncName = "EnableEdit,EnableDelete";
			}
			else
			{
				szFuncName = "EnableDelete,DisableEdit";
			}
			JSUtil.SubmitForm(this,"parent.frames['frame_top'].document.forms[0]",string.Format("File_top.aspx?action={0}",szFuncName));
			// -1 means nothing is selected, so the lower frame is reset instead of showing
			// details.
			if(DataGridPro1.GetFirstSelectedItemIndex() == -1)
			{
				JSUtil.ExecuteStartup(this,"parent.frames['frame_below'].location='File_below.aspx'");
			}
			else
			{
				JSUtil.SubmitForm(this,"parent.frames['frame_below'].document.forms[0]",string.Format("File_below.aspx?action=DisplayDetails&FileNO={0}",DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text));
			}
		}
		#endregion
	}
}
