/*
 * Lists documents from 仓储库存_业务主表 for picking one 单据编号. Init defines five columns and then rewrites
 * strs to table-qualified names, which Show uses for its select, search and filter. Page_Load
 * stores the caller's Session["strWhere"] in ViewState on the first request and reruns Show for
 * any ShowAll, Search or Filter event that formNumber_choose_top leaves in the session. A single
 * click posts the number to formNumber_choose_top through ?SelectionNumber=, and a double click
 * puts it into Session["thingNumber"] and closes the dialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


namespace brametra.inventory.common
{
	/// <summary>
	/// 单据编号选择（Purchase/formNumber_choose.aspx 的 frame_main）：列出 仓储库存_业务主表 中符合调用页
	/// Session["strWhere"] 的单据；选中行交给 formNumber_choose_top（?SelectionNumber=），双击即选定
	/// （Session["thingNumber"]）；搜索、筛选（formNumber_choose_Filter_dialog）由顶框交来 Session["Event"]。
	/// 写法同 Purchase/stockNumber_choose_main。
	/// </summary>
	public class formNumber_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strs;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Attached on every request because the page object, and its subscriptions, are
			// rebuilt each time.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			if (!this.IsPostBack)
			{
				//调用页给出的筛选条件
				ViewState["strWhere"]=Session["strWhere"]==null ? "" : Session["strWhere"].ToString();
				this.Show("","");
			}

			// Checked after the first-load Show, so an event left in the session can cause a
			// second query on the same request; each handled event is cleared so it runs once.
			if(Session["Event"] != null )
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						this.Show("","");
						Session["Event"]=null;
						break;
					case "Search":
						this.Show(Session["EventArg"].ToString(),"");
						Session["Event"]=null;
						break;
					case "Filter":
						this.Show("",Session["EventArg"].ToString());
						Session["Event"]=null;
						break;
				}
			}
		}

		/// <summary>
		/// 列出单据；strSearch 不为空时只列出有一列含它的单据，strFilter 不为空时只列出符合该筛选字符串的单据。
		/// </summary>
		private void Show(string strSearch,string strFilter)
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=this.sqlConnection1;
			// Selecting table-qualified columns still returns them under their bare names, which
			// match each bound column's DataField.
			cmd.CommandText="SELECT "+this.strs[0];
			for(int i=1;i<=this.strs.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+this.strs[i];
			}
			cmd.CommandText=cmd.CommandText+"  from 仓储库存_业务主表 where 1=1";
			if(ViewState["strWhere"].ToString().Trim()!="")
			{
				// The caller's range is appended verbatim after 'and'.
				cmd.CommandText=cmd.CommandText+" and "+ViewState["strWhere"].ToString();
			}
			if(strFilter.Trim()!="")
			{
				cmd.CommandText=cmd.CommandText+" and ("+strFilter+")";
			}
			if(strSearch!="")
			{
				// A search keeps any document in which one of the five columns contains the
				// @EventArg text.
				cmd.CommandText=cmd.CommandText+" and ("+this.strs[0]+" like '%'+@EventArg+'%'";
				for(int j=1;j<=this.strs.GetUpperBound(0);j++)
				{
					cmd.CommandText=cmd.CommandText+"  or "+this.strs[j]+" like '%'+@EventArg+'%'";
				}
				cmd.CommandText=cmd.CommandText+")";
				cmd.Parameters.Add("@EventArg",SqlDbType.NVarChar).Value=strSearch;
			}
			cmd.CommandText=cmd.CommandText+" order by 仓储库存_业务主表.单据编号";
			this.sqlConnection1.Open();
			SqlDataReader dataReader=cmd.ExecuteReader();
			this.DataGridPro1.DataSource=dataReader;
			this.DataGridPro1.DataBind();
			dataReader.Close();
			this.sqlConnection1.Close();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex) 
		{
			int index = this.DataGridPro1.GetFirstSelectedItemIndex();
			if (index == -1) 
			{
				// The {*null*} marker makes formNumber_choose_top drop its stored selection.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].formNumber_choose_top.action=\"formNumber_choose_top.aspx?SelectionNumber={*null*}\";\n"
					+" parent.frames[\"frame_top\"].formNumber_choose_top.submit()");
			}
			else 
			{
				// Column 0 is 单据编号, as Init lays it out.
				string strNumber=DataGridPro1.theDataGrid.Items[index].Cells[0].Text;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].formNumber_choose_top.action=\"formNumber_choose_top.aspx?SelectionNumber="+Server.UrlEncode(strNumber)+"\";\n parent.frames[\"frame_top\"].formNumber_choose_top.submit()");
			}
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int index = DataGridPro1.GetFirstSelectedItemIndex();
			// Uses the selected row rather than the clicked index, and does nothing when no row is
			// selected.
			if (index == -1) return;
			Session.Add("thingNumber",DataGridPro1.theDataGrid.Items[index].Cells[0].Text);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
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
			this.Init += new System.EventHandler(this.formNumber_choose_main_Init);
		}
		#endregion

		private void formNumber_choose_main_Init(object sender, System.EventArgs e)
		{
			// Show and the grid both need strs and the columns on postbacks too, so this setup
			// runs on every request.
			this.DataGridPro1.bAllowMultiSelection=false;
			if (!this.IsPostBack)
			{
				this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			//显示列：单据编号须在第0列（选中时取它）
			this.strs=new string[5];
			strs[0]="单据编号";
			strs[1]="单据日期";
			strs[2]="业务编号";
			strs[3]="业务单位";
			strs[4]="状态";
			System.Web.UI.WebControls.BoundColumn usercolumn;
			for(int i=0;i<=this.strs.GetUpperBound(0);i++)
			{
				usercolumn=new System.Web.UI.WebControls.BoundColumn();
				usercolumn.HeaderText=strs[i];
				usercolumn.DataField=strs[i];
				// Column 1 is 单据日期, shown with the short date format.
				if(i==1) usercolumn.DataFormatString="{0:d}";
				this.DataGridPro1.theDataGrid.Columns.Add(usercolumn);
				// Once its bound column has used the bare name, strs[i] becomes the qualified name
				// for SQL; 状态 becomes 仓储库存_业务主表.状态.
				strs[i]="仓储库存_业务主表."+strs[i];
			}
		}
	}
}
