/*
 * Lists open bills from the 仓储库存 header and detail tables in a single-select grid of a chooser
 * dialog. A click sends the bill number, or the {*null*} marker when nothing is selected, to the
 * frame_top page through SelectionNumber. A double-click stores the number in
 * Session["Oddnumber"], sets window.returnValue to "SubmitForm" and closes the window, the same
 * outcome as the top frame's OK button. The top frame drives reloads through Session["Event"]:
 * "ShowAll" reruns the full list, and "Search" filters by Session["EventArg"].
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using System.Data.SqlClient;

namespace brametra.Quality.Productiontask
{
	public class confirm_bill_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		//定义数据列
		protected string[] strs;	
	
		/// <summary>
		/// 根据传入的SqlDataReader值来显示DataGridpro1中的数据
		/// </summary>
		/// <param name="dreader"></param>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			// A reader can be read only once, so callers close it and the connection after this
			// returns.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string strs1;
			int intindex;
			///选择第一行数据
			intindex=DataGridPro1.GetFirstSelectedItemIndex();
			///未选中行时,返回
			if(intindex==-1)
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].confirm_bill_choose_top.action=\"confirm_bill_choose_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].confirm_bill_choose_top.submit()");
				return;
			}
			///取得选中行单据编号
			strs1=((TableRow)DataGridPro1.theDataGrid.Items[intindex]).Cells[0].Text;

			//传递单据编号到上方框架页
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].confirm_bill_choose_top.action=\"confirm_bill_choose_top.aspx?SelectionNumber="+Server.UrlEncode(strs1)+"\";\n parent.frames[\"frame_top\"].confirm_bill_choose_top.submit()");

		}
		
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string strs1;
			int intindex;
			///选择第一行数据
			intindex=DataGridPro1.GetFirstSelectedItemIndex();
			///取得选中行单据编号
			strs1=((TableRow)DataGridPro1.theDataGrid.Items[intindex]).Cells[0].Text;

            // This is the same session key the top frame fills on OK, so the opener reads the
            // result the same way for both paths.
            Session.Add("Oddnumber", strs1);
            JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
            JSUtil.CloseWindow(this);
		}

		private void ShowAll()
		{
			///显示全部单据
			SqlCommand sqlCommand4=new SqlCommand();
			sqlCommand4.Connection=sqlConnection1;
			// DISTINCT collapses the header row that repeats once per matching detail line. The
			// aliases must match the grid's DataField names.
			sqlCommand4.CommandText=" SELECT DISTINCT   仓储库存_业务主表.单据编号 as 交易单号 ,仓储库存_业务主表.单据日期 as 交易日期 ,仓储库存_业务主表.业务编号 ,仓储库存_业务主表.业务单位 as 厂商编号 ,仓储库存_业务主表.状态 as 更新库存";
			sqlCommand4.CommandText+=" FROM 仓储库存_业务主表 ,仓储库存_业务子表";
			sqlCommand4.CommandText+=" WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 )  and ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 ) ";
			sqlCommand4.CommandText+=" and ( 仓储库存_业务主表.业务编号 = 'OBS' ) and   ( upper(仓储库存_业务主表.有无订单) in ( 'R','S' ) ) and  ( 仓储库存_业务主表.状态 in ( 'OP') ) ";
			// coalesce treats a NULL 工序名称 like an empty one, so detail lines with no process name
			// pass. Bills with 反冲类型 'B' are excluded.
			sqlCommand4.CommandText+=" and  ( coalesce(仓储库存_业务子表.工序名称,'') = '' ) and  ( 仓储库存_业务主表.反冲类型 <> 'B' )  ORDER BY 仓储库存_业务主表.单据编号  ASC  ";
			sqlConnection1.Open();
			SqlDataReader sqlDataReader5;
			sqlDataReader5=sqlCommand4.ExecuteReader();

			ShowDataGrid(sqlDataReader5);

			sqlDataReader5.Close();
			sqlConnection1.Close();

		}

		private void ShowSearchResult()
		{

			//根据搜索条件做查询,要求单据编号,单据日期,业务单位,状态匹配"任意搜索关键字"的数据(用like模糊匹配);

			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText=" SELECT DISTINCT   仓储库存_业务主表.单据编号 as 交易单号 ,仓储库存_业务主表.单据日期 as 交易日期 ,仓储库存_业务主表.业务编号 ,仓储库存_业务主表.业务单位 as 厂商编号 ,仓储库存_业务主表.状态 as 更新库存";
			sqlCommand1.CommandText+=" FROM 仓储库存_业务主表 ,仓储库存_业务子表";
			sqlCommand1.CommandText+=" WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 )  and ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 ) ";
			sqlCommand1.CommandText+=" and ( 仓储库存_业务主表.业务编号 = 'OBS' ) and   ( upper(仓储库存_业务主表.有无订单) in ( 'R','S' ) ) and  ( 仓储库存_业务主表.状态 in ( 'OP') ) ";
			sqlCommand1.CommandText+=" and  ( coalesce(仓储库存_业务子表.工序名称,'') = '' ) and  ( 仓储库存_业务主表.反冲类型 <> 'B' )";
			// Each of the four fields is matched as a substring. The keyword is a parameter, but %
			// or _ inside it still act as LIKE wildcards.
			sqlCommand1.CommandText+=" and  (仓储库存_业务主表.单据编号 like  '%'+@keyword+'%'";
			// Style 20 renders the date as yyyy-mm-dd hh:mi:ss in 19 characters, so the keyword
			// "-05-" matches bills dated in May of any year.
			sqlCommand1.CommandText+=" or convert(char(19),仓储库存_业务主表.单据日期,20) like '%'+@keyword+'%' ";
			sqlCommand1.CommandText+=" or  仓储库存_业务主表.业务单位 like  '%'+@keyword+'%'";
			sqlCommand1.CommandText+=" or  仓储库存_业务主表.状态 like  '%'+@keyword+'%'";
			sqlCommand1.CommandText+=" )  ORDER BY 仓储库存_业务主表.单据编号  ASC ";
			// Session["EventArg"] must be set before a Search event, because a null value throws
			// here.
			sqlCommand1.Parameters.Add("@keyword",SqlDbType.NVarChar).Value=Session["EventArg"].ToString();

			sqlConnection1.Open();
			SqlDataReader sqlDataReader1;
			sqlDataReader1=sqlCommand1.ExecuteReader();

			ShowDataGrid(sqlDataReader1);

			sqlDataReader1.Close();
			sqlConnection1.Close();

		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Cell 3 is the 更新库存 column. Header and footer items also pass through here, but their
			// text is neither OP nor CL, so it stays unchanged. For example, " op" is trimmed and
			// upper-cased to "OP" and is shown as "N".
			TableCell aa=((TableRow)e.Item).Cells[3];
			if(aa.Text.Trim().ToUpper()=="OP"){aa.Text="N";}
			if(aa.Text.Trim().ToUpper()=="CL"){aa.Text="Y";}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			//防止dblclick事件被覆盖 dblclick是自定义事件
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			// Attached on every request, because delegate wiring is not kept between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			
			//加载或者刷新显示汇总数据
			if(!IsPostBack)
			{
				ShowAll();
			}

			// Each event is cleared after it runs, so a later postback such as a row click does
			// not repeat the query. Unknown values stay in session.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						//显示全部
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						//搜索结果
						ShowSearchResult();
						Session["Event"]=null;
						break;
					default:
						break;

				}
			}

			if(DataGridPro1.theDataGrid.Items.Count<1)
			{
				return;
			}
			int i;
			for (i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Style.Add("TEXT-ALIGN","center");
			}
			
		}
        #region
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
			this.Init += new System.EventHandler(this.confirm_bill_choose_main_Init);

		}
        #endregion
		private void confirm_bill_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection=false;
			///为每一列指定宽度
			DataGridPro1.szColumnsWidth="60,110,130,60";
			//让brametrapro控件铺满
			if(!this.Page.IsPostBack)
			{
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// These strings serve as both header text and DataField, matching the SQL aliases in
			// ShowAll and ShowSearchResult.
			strs=new String[4];
			strs[0]="交易单号";
			strs[1]="交易日期";
			strs[2]="厂商编号";
			strs[3]="更新库存";

            {
                BoundColumn myBoundColumn;
                int i = 0;
                for (; i <= strs.GetUpperBound(0); i++)
                {
                    myBoundColumn = new BoundColumn();
                    myBoundColumn.HeaderText = strs[i];
                    myBoundColumn.DataField = strs[i];
                    DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
                }
            }
        }
	}
}
