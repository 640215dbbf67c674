/*
 * Lists suppliers whose 状态 is 1 to 4 in a single-select grid and lets the user pick one. The
 * column list strs is built in Init on every request and drives both the SELECT lists and the
 * grid's bound columns, so cell positions follow its order. Page_Load reads a Session "Event" set
 * by other frames ("ShowAll", "Search" or "Filter", the last set by the filter frame) to choose
 * which query fills the grid, then clears it. Selecting a row posts its supplier number to the top
 * frame; double-clicking stores it in Session "manufacturer" and closes the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Quality.Standard
{
	public class manufacturer_QueryWindow_ven_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
      
		/// <summary>
		/// Column names in grid order, rebuilt in Init on every request.
		/// </summary>
		protected string[] strs;
        
	
		/// <summary>
		/// Binds straight from the reader, so callers must keep it and its connection open until
		/// this returns and close both afterwards.
		/// </summary>
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Index -1 means no row is selected, and the top frame is then submitted with the token
		/// {*null*} instead of a number.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref  System.Web.UI.WebControls.DataGrid theDataGrid,bool [] arr_bSelection,int iMouseClickedRowIndex)
		{
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			if(index==-1)
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].manufacturer_QueryWindow_ven_choose_top.action=\"manufacturer_QueryWindow_ven_choose_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].manufacturer_QueryWindow_ven_choose_top.submit()");
				return;
			}
			// Cell 0 holds 供应商编号 because it comes first in strs.
			string num=DataGridPro1.theDataGrid.Items[index].Cells[0].Text;

			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].manufacturer_QueryWindow_ven_choose_top.action=\"manufacturer_QueryWindow_ven_choose_top.aspx?SelectionNumber="+Server.UrlEncode(num)+"\";\n parent.frames[\"frame_top\"].manufacturer_QueryWindow_ven_choose_top.submit()");
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			string num=DataGridPro1.theDataGrid.Items[index].Cells[0].Text;

			// The opener reads the chosen supplier number from Session "manufacturer" after the
			// window returns "SubmitForm".
			Session.Add("manufacturer",num);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
		
	    
		
		private void ShowAll()
		{
			System.Data.SqlClient.SqlCommand objCommand=new System.Data.SqlClient.SqlCommand();
			objCommand.Connection=sqlConnection1;
			// The column list is joined from strs, so adding a name to strs adds it to every query
			// and to the grid.
			objCommand.CommandText="SELECT "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				objCommand.CommandText+=","+strs[i];
			}
			objCommand.CommandText+="  from 基础信息_供应商档案 ";
			

			// Only rows with 状态 codes 1 to 4 are listed, and the search and filter queries keep
			// the same limit.
			objCommand.CommandText+=" where (状态='1'  or 状态='2' or 状态='3' or  状态='4')";

			objCommand.CommandText+="   ORDER BY 基础信息_供应商档案.供应商编号 ASC";

			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dreader=objCommand.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		private void ShowSearchResult()
		{
			System.Data.SqlClient.SqlCommand objCommand=new System.Data.SqlClient.SqlCommand();
			objCommand.Connection=sqlConnection1;
			objCommand.CommandText="SELECT "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				objCommand.CommandText+=","+strs[i];
			}

			// The search term is matched with wildcards against the first two columns and exactly
			// against the third through @status.
			objCommand.CommandText+="  from  基础信息_供应商档案  where  (状态='1'  or 状态='2' or 状态='3' or  状态='4') and   ("+strs[0]+" like @keyword";
			objCommand.CommandText+="  or "+strs[1]+" like @keyword";
            objCommand.CommandText += "  or " + strs[2] + " like @status)";
			objCommand.Parameters.Add("@keyword", SqlDbType.NVarChar).Value = "%" + Session["EventArg"].ToString() + "%";
			// Status labels are turned back into codes, so searching "保留" sets @status to "2" and
			// @keyword to "%保留%".
			objCommand.Parameters.Add("@status", SqlDbType.NVarChar).Value = Session["EventArg"].ToString().Replace("正常", "1").Replace("保留", "2").Replace("试用", "3").Replace("停用", "4");

			objCommand.CommandText+="  ORDER BY 基础信息_供应商档案.供应商编号 ASC";

			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dreader=objCommand.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		private void ShowFilterResult()
		{
			System.Data.SqlClient.SqlCommand objCommand=new System.Data.SqlClient.SqlCommand();
			objCommand.Connection=sqlConnection1;
			objCommand.CommandText="SELECT "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				objCommand.CommandText+=","+strs[i];
			}
			// The clause stored by the filter frame is passed through DBUtil.ParameterizeFilter
			// with this command and wrapped in parentheses so its own OR terms stay inside the
			// status limit.
			objCommand.CommandText+="  from  基础信息_供应商档案  where  (状态='1'  or 状态='2' or 状态='3' or  状态='4')  and  ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),objCommand)+")";
			objCommand.CommandText+=" order by 基础信息_供应商档案.供应商编号 ASC";

			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dreader=objCommand.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			
			// Cell 2 holds 状态 by strs order; codes 1 to 4 are shown as the labels that the search
			// maps back to codes.
			System.Web.UI.WebControls.TableCell cell1 = e.Item.Cells[2];
            if (cell1.Text.Trim() == "1") { cell1.Text = "正常";  }
			if (cell1.Text.Trim() == "2") { cell1.Text = "保留"; }
			if (cell1.Text.Trim() == "3") { cell1.Text = "试用"; }
			if (cell1.Text.Trim() == "4") { cell1.Text = "停用";  }
			
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// These handlers are attached on every request because they are not wired in
			// InitializeComponent.
			DataGridPro1.theDataGrid.ItemDataBound+=new System.Web.UI.WebControls.DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick+=new CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			// On the first load the full list is bound, and a pending Session event may then bind
			// the grid again with its own result.
			if(!IsPostBack)
			{
				ShowAll();	
			}

			// Each handled event is cleared so a later postback does not rerun it; any other value
			// is left in Session.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
                    case "ShowAll":
                        ShowAll();
                        Session["Event"]=null;
                        break;
                    
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"]=null;
						break;
				}

			}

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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.manufacturer_QueryWindow_ven_choose_main_Init);

		}
		#endregion

		private void manufacturer_QueryWindow_ven_choose_main_Init(object sender, System.EventArgs e)
		{
			// Single selection is set so GetFirstSelectedItemIndex identifies the one chosen row;
			// the three widths follow the column order in strs.
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.szColumnsWidth="70,240,35";
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			}
			// The bound columns are added on every request, postbacks included, in the same order
			// as strs.
			strs=new string[]{"供应商编号","供应商名称","状态"};
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn cln=new System.Web.UI.WebControls.BoundColumn();
				cln.HeaderText=strs[i];
				cln.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(cln);

			}

		}
	}
}
