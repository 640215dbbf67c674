/*
 * Main grid page for 工艺路线_量具编号 that acts on commands left in Session by sibling frames and
 * dialogs. Init resets the field lists on first load and rebuilds the grid columns from
 * Session["ShowFields"] on every request. On first load Page_Load lists rows for the current
 * category. On postback it dispatches on Session["Event"]: category, all rows, delete, search,
 * filter, export or print. Every case except Delete clears the event after handling it, and Delete
 * sets it to ShowMeasure. A row selection is turned into a comma-joined key list in
 * Session["DataGridSelection"], and the top frame is resubmitted.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Web.UI.WebControls;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Web;
using System.Security.Cryptography;
using brametra.CustomControl;

namespace brametra.BaseInfo.EquipmentInfo //基础资料->设备管理扩展
{
	/// <summary>
	/// measureid 的摘要说明。
	/// </summary>
	public class measureid_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection shared by every query method. Each method opens it and closes it before
		/// returning on its normal path.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		//显示查询结果，=================================
		private void ShowDataGrid(SqlDataReader dreader)
		{
			// The grid binds straight from the open reader, so callers close the reader and the
			// connection only after this returns.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}
		private void ShowAll()
		{
			
			SqlCommand mySqlCommand=new SqlCommand();
    		mySqlCommand.Connection=sqlConnection1;
			// LIKE '%' matches every non-null category and IS NULL adds the rest, so all rows are
			// listed.
			mySqlCommand.CommandText="select * from 工艺路线_量具编号 where 量具分类 LIKE '%' or 量具分类 IS NULL  ";

			sqlConnection1.Open();
			SqlDataReader dr;
			try
			{dr=mySqlCommand.ExecuteReader();}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}

			ShowDataGrid(dr);
			dr.Close();

			sqlConnection1.Close();
		}

		private void ShowPart()
		{
			SqlCommand mySqlCommand=new SqlCommand();
			mySqlCommand.Connection=sqlConnection1;
			mySqlCommand.CommandText="select * from 工艺路线_量具编号 ";
			// Session["MeasureID"] chooses the rows. The marker "firstload" matches only an empty
			// category, and an empty string lists every row. Any other value is a prefix: "A1"
			// binds as "A1%" and matches categories that start with A1.
			if(((string)Session["MeasureID"]=="firstload"))
			{
				mySqlCommand.CommandText+="  where 量具分类 LIKE  '' ";
			}
			else if(((string)Session["MeasureID"]).Length==0)
			{
				mySqlCommand.CommandText+="  where 量具分类 LIKE  '%' or 量具分类 IS NULL ";
			}
			else
			{
				mySqlCommand.CommandText+=" where 量具分类 LIKE @MeasureID";
				mySqlCommand.Parameters.Add("@MeasureID",(string)Session["MeasureID"]+"%");
			}
			sqlConnection1.Open();

			SqlDataReader dr;
			try
			{dr=mySqlCommand.ExecuteReader();}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}

			ShowDataGrid(dr);
			dr.Close();

			sqlConnection1.Close();
		}
		
		private void ShowSearchResult()
		{
			SqlCommand mySqlCommand=new SqlCommand();
    		mySqlCommand.Connection=sqlConnection1;		

			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			string[] m_ShowFields=(string[])Session["ShowFields"];
			// Selects the shown fields in order, e.g. {量具编号,量具名称} gives select 量具编号,量具名称.
			mySqlCommand.CommandText="select "+m_ShowFields[0];
			for(int j=1;j<=m_ShowFields.GetUpperBound(0);j++)
			{
				mySqlCommand.CommandText=mySqlCommand.CommandText+","+m_ShowFields[j];
			}

			mySqlCommand.CommandText+=" from 工艺路线_量具编号 ";
			// Each shown field is tested against one shared parameter, joined by or, so a row
			// matches when any field contains the text. Search text 12 binds @EventArg as %12%.
			mySqlCommand.CommandText=mySqlCommand.CommandText+"where "+m_ShowFields[0]
					+" like @EventArg ";
			mySqlCommand.Parameters.Add("@EventArg","%"+Session["EventArg"].ToString()+"%");
			for (int j=1;j<=m_ShowFields.GetUpperBound(0);j++)
			{
				mySqlCommand.CommandText=mySqlCommand.CommandText+"or "+m_ShowFields[j]
					+" like @EventArg ";
			}
			// Session["OrderField"] is appended exactly as stored when present.
			if(Session["OrderField"]!=null)
			{
				mySqlCommand.CommandText=mySqlCommand.CommandText+" order by "+Session["OrderField"].ToString();
			}
			
			sqlConnection1.Open();
			SqlDataReader dr=mySqlCommand.ExecuteReader();	
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{
			SqlCommand mySqlCommand=new SqlCommand();
    		mySqlCommand.Connection=sqlConnection1;

			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			string[] m_ShowFields=(string[])Session["ShowFields"];
			mySqlCommand.CommandText="select "+m_ShowFields[0];
			for(int j=1;j<=m_ShowFields.GetUpperBound(0);j++)
			{
				mySqlCommand.CommandText=mySqlCommand.CommandText+","+m_ShowFields[j];
			}

			mySqlCommand.CommandText+=" from 工艺路线_量具编号 ";
			// The clause from the filter dialog and the command are passed to
			// DBUtil.ParameterizeFilter, and the text it returns follows where.
			mySqlCommand.CommandText=mySqlCommand.CommandText+
                "where "+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),mySqlCommand);
			if(Session["OrderField"]!=null)
			{
				mySqlCommand.CommandText=mySqlCommand.CommandText+" order by "+Session["OrderField"].ToString();
			}
			
			sqlConnection1.Open();
			SqlDataReader dr;
			try
			{dr=mySqlCommand.ExecuteReader();}
			catch
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}

			ShowDataGrid(dr);
			dr.Close();

			sqlConnection1.Close();
		}

		//数据绑定事件======================================
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Skips the header row, whose ItemIndex is -1, and cells rendered as &nbsp;, the text
			// an empty value gets.
			if((e.Item.ItemIndex!=-1)&&(e.Item.Cells[3].Text!="&nbsp;"))
			{
				string 表示=("");
				// Long text is cut to 8 characters plus "...": a 12-character note shows its first
				// 8. The link still carries the full text, URL-encoded, to mzlink.aspx.
				if(e.Item.Cells[3].Text.ToString().Length>8)
				{
					表示=e.Item.Cells[3].Text.ToString().Substring(0,8)+"...";
				}
				else
				{
					表示=e.Item.Cells[3].Text;
				}
				e.Item.Cells[3].Text=string.Format("<a href='mzlink.aspx?content={0}' target='_blank'>{1}</a>",Server.UrlEncode(e.Item.Cells[3].Text.ToString()),表示); 

			}
		}

		private void DeleteMeasureinfo(string[] KeyWords)
		{
			SqlCommand mySqlCommand=new SqlCommand();
            mySqlCommand.Connection=sqlConnection1;

			sqlConnection1.Open();

			// Each key is first checked against 工艺路线_工序量具. Any referencing row blocks its
			// deletion, sets that array entry to null and skips to the next key.
			for(int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				// Parameters are cleared each pass because the single @MeasureNo parameter serves
				// both the check and the delete.
				mySqlCommand.Parameters.Clear();
				mySqlCommand.Parameters.Add("@MeasureNo",KeyWords[i]);
				mySqlCommand.CommandText="select * from 工艺路线_工序量具 where 量具编号=@MeasureNo";
				SqlDataReader dr=mySqlCommand.ExecuteReader();
				while(dr.Read())
				{
					JSUtil.Alert(this,string.Format("{0}量具编号在其他地方已被使用，现不能删除。\n如果要删除的话，请先删除工艺文件中有关信息！",KeyWords[i]));
					KeyWords[i]=null;
					break;
				}
				dr.Close();
				if(KeyWords[i]==null)
				{
					continue;
				}
				mySqlCommand.CommandText="delete from 工艺路线_量具编号 where 量具编号=@MeasureNo";
				try
				{
					// A failed delete is reported, and the loop goes on with the next key.
					mySqlCommand.ExecuteNonQuery();	
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,371,null,"量具编号删除成功！"); 	
				}
				catch(Exception e)
				{
					JSUtil.Alert(this,"删除量具编号"+KeyWords[i]+"出错！"+e.Message);     
				}
			}
			sqlConnection1.Close();	
		}
		
		
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				// Column widths are reset only on first load.
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,371);
				// If MeasureID is already in Session, any MeasureID or MeasureName in the query
				// string replaces the stored value, and the top frame is resubmitted with
				// ClickTree set. Otherwise the firstload marker makes ShowPart list only rows with
				// an empty category.
				if(Session["MeasureID"]!=null)
				{
					if(Request.QueryString["MeasureID"]!=null)
					{
						Session.Add("MeasureID",Request.QueryString["MeasureID"].ToString());    		
					}
					if(Request.QueryString["MeasureName"]!=null)
					{
						Session.Add("MeasureName",Request.QueryString["MeasureName"].ToString());    		
					}				
					Session.Add("ClickTree","true");  
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].measureid_top");
				}
				else
				{
					Session.Add("MeasureID","firstload"); 
				}
				ShowPart();
			}
			else
			{ 
				// The selection handler is attached only on postbacks.
				DataGridPro1.functionSelectedIndexChangedEventHandler+=
					new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

				if(Session["Event"]!=null)
				{
					switch(Session["Event"].ToString())
					{
						case "ShowMeasure":
							ShowPart();
							Session.Remove("Event");
							break;
						case "ShowAll":
							ShowAll(); 
							Session["Event"]=null;  
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].measureid_top");
							break;
						case "Delete":
							DeleteMeasureinfo((string[])Session["EventArg"]);
							// Setting Event to ShowMeasure and resubmitting this frame makes the
							// next postback redraw the current category and then remove the event.
							Session["Event"]="ShowMeasure";  
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].measureid_main");
							break;
						case "Search"://搜索
							ShowSearchResult();//显示结果
							Session["Event"]=null; 
							break;
						case "Output"://数据输出
							Output();//调用结果显示事件
							Session["Event"]=null;  
							break;
						case "Print"://打印
							Session["Event"]=null; 
							// Event is cleared before printing; Print only registers a client
							// script.
							Print(DataGridPro1.theDataGrid);
							break;
						case "Filter"://筛选
							this.ShowFilterResult();
							Session["Event"]=null;  
							break;
					}
				}
			}
		}

		/// <summary>
		/// 输出表格内容
		/// </summary>
		private void Output()
		{
			// Export goes through Session: the grid's table is stored as dtOutputSrc, and script
			// written to the response opens a modal dialog for Output.aspx.
			DataTable dt=DataGridPro1.GenSourceTable();
			dt.TableName=("工艺路线_量具编号");
			Session["dtOutputSrc"]=dt;
			string strRegisterScript="<script language=javascript>";
			strRegisterScript
	            += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", "
	            + "\"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";

			strRegisterScript += "</script>";
			Response.Write(strRegisterScript);
		}

		/// <summary>
		/// 指定数据源表的打印
		/// </summary>
		/// <param name="theDataGrid">列的属性</param>
		private void Print(DataGrid theDataGrid)
		{
			string strRegisterScript="<script language=javascript>";

			// Only visible columns get a <col> entry. j counts them, so the Join leaves out the
			// unused slots: 4 columns with 1 hidden give 3 entries joined by +.
			string[] strsCols = new string[theDataGrid.Columns.Count];
			int j = 0;
			for (int i = 0; i < theDataGrid.Columns.Count; i++)
			{
				DataGridColumn dc = (DataGridColumn)theDataGrid.Columns[i];
				if (dc.Visible)
					strsCols[j++]="\"<col colKey='"+dc.HeaderText+"' colWidth='100' colSelect='block'/>\"";
			}
			string strCols=string.Join("+",strsCols,0,j);
			strRegisterScript = strRegisterScript + 
				"SetColWidth=" + strCols + ";\n";

			strRegisterScript+="title1=\"工艺路线_量具编号\";\n";
			strRegisterScript+="Print(\"工艺路线_量具编号\");";
			strRegisterScript+="</script>";
			RegisterStartupScript("_print",strRegisterScript);


		}

		/// <summary>
		/// DataGridPro1_OnSelectionChanged：选定dataGrid中的行发生变化的事件处理
		/// 把选中的某，若干行（多选时）的某些列值（每行第一列）作为参数赋与session，供其他事件使用
		/// </summary>
		/// <param name="theDataGrid">当前所显示表格</param>
		/// <param name="arr_bSelection">表格中每个行是否被选定的布尔列表，长度为行数</param>
		/// <param name="iMouseClickedRowIndex">当前选定的行号</param>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// With no row selected the stored selection is removed, but the top frame is still
			// resubmitted.
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			if (index==-1) 
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].measureid_top");
				return;
			}

			// Key values come from the column that UIUtil.GetIndex finds for Session["KeyField"],
			// which Init sets to 量具编号 on first load. Selected rows with keys M01 and M03 give
			// "M01,M03".
			int indexKeyField=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			string strSel=((TableRow)(DataGridPro1.theDataGrid.Items[index])).Cells[indexKeyField].Text;
			// GetNextSelectedItemIndex is called until it returns -1, and each further key is
			// appended after a comma.
			for(index=DataGridPro1.GetNextSelectedItemIndex();index!=-1;)
			{
				strSel=strSel+",";
				strSel = strSel + ((TableRow)(DataGridPro1.theDataGrid.Items[index])).Cells[indexKeyField].Text;
				index=DataGridPro1.GetNextSelectedItemIndex();
			}

			Session.Add("DataGridSelection",strSel);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].measureid_top");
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
			this.Init += new System.EventHandler(this.measureid_main_Init);

		}
		#endregion

		private void measureid_main_Init(object sender, System.EventArgs e)
		{
			// The data-bound handler is attached on every request, so the note links are also
			// built when the grid is rebound after a postback.
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			if(!IsPostBack)
			{
				
				// On first load the field lists are reset to the four default fields, all of them
				// shown, with 量具编号 as the key.
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields"); 
				Session.Remove("KeyField");

                string[] m_AllFields ={ "量具编号", "量具名称", "量具规格", "备注" };
				
				Session.Add("AllFields",m_AllFields);
				Session.Add("ShowFields",m_AllFields);
				Session.Add("KeyField",m_AllFields[0]);
				
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}


			//添加列
			string[] m_ShowFields=(string[])Session["ShowFields"];
			// Columns are added on every request from Session["ShowFields"], so they match the
			// fields the Show methods select.
			for(int i=0;i<=m_ShowFields.GetUpperBound(0);i++)
			{
                
				BoundColumn column=new BoundColumn(); 
				column.HeaderText=m_ShowFields[i];
				column.DataField=m_ShowFields[i];	
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}
	}
}
