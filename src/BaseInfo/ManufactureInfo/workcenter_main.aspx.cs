/*
 * Lists work-center records joined with their department names in a DataGridPro grid and reacts to
 * commands passed through the session. On every request Init builds one bound column per name in
 * Session["ShowFields"], and on the first request it also seeds that list. Page_Load then shows
 * all rows on the first visit; on a postback it runs the action named in Session["Event"] (show
 * all, search, filter, print or export). The query methods build the same select list, add
 * Session["OrderField"] as the sort, and bind a live reader over the shared connection. Selecting
 * rows writes their key values to Session["DataGridSelection"] and resubmits the top frame's form.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// workcenter_main 的摘要说明。
	/// </summary>
	public class workcenter_main : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by the query methods, each of which opens it just before reading and closes it
		/// after binding.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1= new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
	
		/// <summary>
		/// Binds straight from the reader, so it must be called while the reader and its connection
		/// are still open.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{		
			DataGridPro1.DataSource= dreader;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Checks only that ShowFields is set; the select list below is fixed whatever names it
		/// holds.
		/// </summary>
		private void ShowAll()
		{
			int i;
			SqlDataReader sdr;
			SqlCommand mycommand= new SqlCommand();

			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			// The alias and the bare result name of the qualified 备注 column make the result names
			// match the DataField names set in Init.
			String[] allfields= {"工作中心编号","工作中心名称"," 所属部门+','+部门名称 AS 所属部门 ","是否关键","人工费用费率","制造费用费率","日最大工时","日额定工时"
				,"日最大机时","日额定机时","基础信息_工作中心.备注"};
			mycommand.CommandText= "select "+allfields[0];
			// GetUpperBound(0) is the last index, 10, so the loop appends the other ten fields
			// after the first.
			for(i=1;i<=allfields.GetUpperBound(0);i++)
			{
				mycommand.CommandText= mycommand.CommandText +","+allfields[i];
			}
		
			// The inner join in the where clause drops any work center whose department has no
			// matching row.
			mycommand.CommandText= mycommand.CommandText+ "  from   基础信息_工作中心 ,  基础信息_部门编号  where  基础信息_工作中心.所属部门=基础信息_部门编号.部门编号  ";
			if(Session["OrderField"]!=null)
			{
				// Appended as given, so it must be a valid ORDER BY expression over the selected
				// columns.
				mycommand.CommandText= mycommand.CommandText + " order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			mycommand.Connection= sqlConnection1;
			sdr= mycommand.ExecuteReader();
			ShowDataGrid(sdr);
			sdr.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Finds rows where any of the eleven fields contains Session["EventArg"] as a substring;
		/// if that entry is null, ToString throws.
		/// </summary>
		private void ShowSearchResult()
		{
			int i;
			SqlCommand mycommand= new SqlCommand();
			mycommand.Connection= sqlConnection1;
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			SqlDataReader sdr;
			String[] allfields= {"工作中心编号","工作中心名称"," 所属部门+','+部门名称 AS 所属部门 ","是否关键","人工费用费率","制造费用费率","日最大工时","日额定工时"
				,"日最大机时","日额定机时","基础信息_工作中心.备注"};
			mycommand.CommandText= "select "+allfields[0];
			for(i=1;i<=allfields.GetUpperBound(0);i++)
			{
				mycommand.CommandText= mycommand.CommandText +","+allfields[i];
			}
			mycommand.CommandText= mycommand.CommandText +" from  基础信息_工作中心 ,  基础信息_部门编号  where  基础信息_工作中心.所属部门=基础信息_部门编号.部门编号 ";

			// Same expressions without the alias, because a select alias cannot be used in WHERE.
			String[] fields= {"工作中心编号","工作中心名称"," 所属部门+','+部门名称  ","是否关键","人工费用费率","制造费用费率","日最大工时","日额定工时"
				,"日最大机时","日额定机时","基础信息_工作中心.备注"};
			// The value is wrapped for LIKE, so "A1" becomes "%A1%".
			mycommand.Parameters.Add(new SqlParameter("@EventArg","%"+Session["EventArg"].ToString()+"%"));
			// The opening parenthesis groups the OR chain so it cannot override the join
			// condition.
			mycommand.CommandText= mycommand.CommandText +"and ( "+fields[0]+" like @EventArg ";
			for(i=1; i<=fields.GetUpperBound(0);i++)
			{
				// The two rate columns are converted to char(20) so their numbers can be matched
				// as text.
				if(fields[i]=="人工费用费率")
				{
					mycommand.CommandText= mycommand.CommandText+"or CONVERT(char(20),人工费用费率 ) like @EventArg ";
				}
				else if(allfields[i]=="制造费用费率")
				{
					mycommand.CommandText= mycommand.CommandText+"or CONVERT(char(20),制造费用费率 ) like @EventArg ";
				}
				else
				{
					mycommand.CommandText= mycommand.CommandText+"or "+fields[i]+" like @EventArg ";
				}
			}
			mycommand.CommandText= mycommand.CommandText+")";
			if(Session["OrderField"]!=null)
			{
				mycommand.CommandText= mycommand.CommandText + " order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			sdr= mycommand.ExecuteReader();
			ShowDataGrid(sdr);
			sdr.Close();
			sqlConnection1.Close();

		}

		/// <summary>
		/// Adds the filter text from Session["EventArg"], turned by DBUtil.ParameterizeFilter into
		/// a condition plus parameters on this command, inside parentheses after the join
		/// condition.
		/// </summary>
		private void ShowFilterResult()
		{
			int i;
			SqlCommand mycommand= new SqlCommand();
			mycommand.Connection= sqlConnection1;
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			SqlDataReader sdr;
			String[] allfields= {"工作中心编号","工作中心名称"," 所属部门+','+部门名称 AS 所属部门 ","是否关键","人工费用费率","制造费用费率","日最大工时","日额定工时"
				,"日最大机时","日额定机时","基础信息_工作中心.备注"};
			mycommand.CommandText= "select "+allfields[0];
			for(i=1;i<=allfields.GetUpperBound(0);i++)
			{
				mycommand.CommandText= mycommand.CommandText+","+allfields[i];
			}
			mycommand.CommandText= mycommand.CommandText +" from  基础信息_工作中心 ,  基础信息_部门编号  where  基础信息_工作中心.所属部门=基础信息_部门编号.部门编号 ";
			mycommand.CommandText= mycommand.CommandText +"and  ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),mycommand)+")";
			if(Session["OrderField"]!=null)
			{
				mycommand.CommandText= mycommand.CommandText + " order by "+ Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			// A failing execution is reported as a malformed filter string; the connection is
			// closed and the grid stays unbound for this request.
			try
			{
				sdr= mycommand.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			ShowDataGrid(sdr);
			sdr.Close();
			sqlConnection1.Close();
		}


		/// <summary>
		/// Stores the grid's data as a table in the session for Output.aspx, which is opened in a
		/// modal dialog through Frame.aspx.
		/// </summary>
		private void Output()
		{
			DataTable dt;
			dt= DataGridPro1.GenSourceTable();
			dt.TableName= "基础信息_工作中心";
			Session["dtOutputSrc"]= dt;
			string tmpstr="<script language=javascript>";
			tmpstr= tmpstr+"window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			tmpstr= tmpstr+"</script>";
			Response.Write(tmpstr);
		}

		/// <summary>
		/// Emits a client script that lists only visible columns and calls the page's client Print
		/// function.
		/// </summary>
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string tmpstr="<script language=javascript>";

			DataGridColumn dcol;
			string [] pieces= new string[theDataGrid.Columns.Count];
			int index=0;
			for(int i=0;i<theDataGrid.Columns.Count;i++)
			{
				dcol= theDataGrid.Columns[i];
				if(dcol.Visible==true)
				{
					pieces[index++]= "\"<col colKey='"+dcol.HeaderText+"' colWidth='100' colSelect='block'/>\"";
				}
			}
			// pieces is sized for all columns but only the first index entries are filled; with 3
			// of 5 columns visible, three col strings are joined with "+".
			String tmpstr2= String.Join("+",pieces,0,index);                    
			tmpstr= tmpstr+"SetColWidth="+tmpstr2+";\n";

			tmpstr= tmpstr + "title1=\"基础信息_工作中心\";\n";
			tmpstr= tmpstr + "Print(\"基础信息_工作中心\");";
			tmpstr += "</script>";
			RegisterStartupScript("_print", tmpstr);
		}

		/// <summary>
		/// Collects the key column's text from every selected row, comma-joined, e.g. rows with
		/// keys W1 and W3 give "W1,W3".
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool [] arr_bSelection,int iMouseClickedRowIndex)
		{
			int rowindex;
			rowindex= DataGridPro1.GetFirstSelectedItemIndex();
			// With no row selected, the stale selection is removed before the top frame is
			// resubmitted.
			if(rowindex==-1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].workcenter_top");
				return;
			}

			// Finds the key column by its header name among the grid's columns.
			int iKeyField=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			string  result;
			result= DataGridPro1.theDataGrid.Items[rowindex].Cells[iKeyField].Text;

			// GetNextSelectedItemIndex keeps its position inside DataGridPro1 and returns -1 when
			// done.
			rowindex= DataGridPro1.GetNextSelectedItemIndex();
			while(rowindex!=-1)
			{
				result= result +","+ DataGridPro1.theDataGrid.Items[rowindex].Cells[iKeyField].Text;
				rowindex= DataGridPro1.GetNextSelectedItemIndex();
			}
			Session.Add("DataGridSelection",result);
  
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].workcenter_top");
		}

		/// <summary>
		/// Renders cells whose text is "true" or "false", in any case, as disabled checkboxes.
		/// </summary>
		private void DataGridPro1_ItemDataBound(Object  sender, DataGridItemEventArgs e)
		{
			foreach(TableCell tc in ((TableRow)e.Item).Cells)
			{
				if(tc.Text.ToLower()=="true")
				{
					tc.Text= "<input type=checkbox checked  style=\" WIDTH: 50px; \"  disabled>";
				}
				if(tc.Text.ToLower()=="false")
				{
					tc.Text= "<input type=checkbox  style=\" WIDTH: 50px; \" disabled>";
				}
			}        
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in uid the request is redirected and ended before any handler is
			// attached.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Handlers are attached on every request because delegates are not kept across
			// postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if(!IsPostBack)	//第一次
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,43);
				ShowAll();
				return;
			}
			else
			{
				// Each branch clears the event so a later postback does not repeat the action.
				if(Session["Event"]!=null)
				{
					switch(Session["Event"].ToString())
					{
						case "ShowAll":
						{
							ShowAll();
							Session["Event"]=null;
							break;
						}
						case "Search":
						{
							ShowSearchResult();
							Session["Event"]=null;
							break;
						}
						case "Filter":
						{
							ShowFilterResult();
							Session["Event"]=null;
							break;
						}
						case "Print":
						{
							Session["Event"]=null;							
							Print(DataGridPro1.theDataGrid);
							break;
						}
						case "Output":
						{
							Output();
							Session["Event"]=null;
							break;
						}
					}
				}
			}
		}

		
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run first so its Init handler is attached before base.OnInit
		/// raises Init.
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
			this.ID = "workcenter_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.workcenter_main_Init);
		}
		#endregion

		private void workcenter_main_Init(object sender, System.EventArgs e)
		{
			// On the first request the grid's session keys are reset; ShowFields is given the same
			// array as AllFields.
			if(!this.IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
			
				String[] allfields = {"工作中心编号","工作中心名称", "所属部门",	"是否关键",	"人工费用费率", "制造费用费率", "日最大工时", "日额定工时",	"日最大机时", "日额定机时",	"备注"};
				Session.Add("AllFields",allfields);
				Session.Add("ShowFields", allfields);
				Session.Add("KeyField","工作中心编号");
				Session.Add("NoOrderFields","");
				DataGridPro1.Align   =brametra.CustomControl.DataGridPro.GridAlign.Full;  
			}
			// Columns are added on every request, postbacks included, so the dynamically created
			// grid columns exist again each time.
			Session["Copy"]=null;
			// On a postback this needs ShowFields still in the session; if it is missing, the cast
			// gives null and the loop throws.
			String[] theColNames= (String[])Session["ShowFields"];
			for(int i=0;i<=theColNames.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn bc;
				bc = new System.Web.UI.WebControls.BoundColumn();
				bc.HeaderText = theColNames[i];
				bc.DataField = theColNames[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

	}
}
