/*
 * A picker dialog over 仓储库存_调整子表 that lists only rows with no 仓储库存_业务子表 record of 业务编号 '6301' for
 * the same 单据编号 and 行号. Init resets the shared field lists in Session to five columns on every
 * request and builds matching grid columns, so every query's SELECT list follows
 * Session["ShowFields"]. Load fixes an optional base condition from Session["strWhere"] on first
 * load, then runs ShowAll, Search or Filter according to Session["Event"]. A selection goes to the
 * top frame in its query string; a double-click returns 单据编号 and 行号 through Session["OddNumber"]
 * and closes the dialog.
 */
namespace brametra.QualityTestSystem.GoodsTestExercise
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls ;

	/// <summary>
	/// Summary description for stock_choose_main.
	/// </summary>
	public class stock_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Column names, refreshed from Session["ShowFields"] by each query method.
		/// </summary>
		protected string[] strs;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//the funnction ShowDataGrid will fill the datagrid of main frame with the data of the SqlDataReader.
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] sel=new string[2];
			int intIndex=DataGridPro1.GetFirstSelectedItemIndex();
			
			if(intIndex==-1)
			{
				// With no row selected, the top frame receives the literal {*null*} as
				// SelectionNumber.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].stock_choose_top.action=\"stock_choose_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].stock_choose_top.submit()");
				return;
			}
			
			sel[0] = DataGridPro1.theDataGrid.Items[intIndex].Cells[0].Text;
			sel[1] = DataGridPro1.theDataGrid.Items[intIndex].Cells[1].Text;

			// Sends "单据编号;行号" URL-encoded: 单据编号 A1 and 行号 2 give SelectionNumber=A1%3b2.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].stock_choose_top.action=\"stock_choose_top.aspx?SelectionNumber=" +Server.UrlEncode(sel[0] +";"+ sel[1])+ "\";\n parent.frames[\"frame_top\"].stock_choose_top.submit()");
		}

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string[] strOddNumber=new string[2];
			
			int intIndex=DataGridPro1.GetFirstSelectedItemIndex();
			strOddNumber[0] = DataGridPro1.theDataGrid.Items[intIndex].Cells[0].Text;
			// Empty cells render as "&nbsp;"; that marker is removed so an empty 行号 is returned as
			// "".
			strOddNumber[1] = DataGridPro1.theDataGrid.Items[intIndex].Cells[1].Text.Replace("&nbsp;","");
			// Stored as a two-element array: [单据编号, 行号].
			Session.Add("OddNumber",strOddNumber);
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}


		//ShowSearchResult function find the record which follow the search condition.
		private void ShowSearchResult(string strWhere)
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			cmd.Connection=sqlConnection1;
			
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			// Columns come from Session, so a different ShowFields changes both the SELECT list
			// and the columns searched.
			strs = (string[])Session["ShowFields"];

			// distinct collapses rows that repeat across all the shown columns.
			cmd.CommandText="SELECT distinct 仓储库存_调整子表."+strs[0];
				
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				cmd.CommandText+=",仓储库存_调整子表."+strs[i];
			}

			cmd.CommandText+=" from 仓储库存_调整子表  ";
			// A base condition is joined with "and"; without one, the where clause starts with the
			// not-exists test.
			if(strWhere!="") 
			{
				cmd.CommandText+="  where  " + strWhere + " and ";
			}
			else
			{
				cmd.CommandText+="  where  ";
			}
			//过滤数据子库中未审核的数据
			cmd.CommandText+=	" not exists (select 1 from 仓储库存_业务子表 where 仓储库存_业务子表.业务编号 = '6301' and 仓储库存_业务子表.采购订单号=仓储库存_调整子表.单据编号 and 仓储库存_业务子表.采购订单行号=仓储库存_调整子表.行号 )";

			// The search text is passed as @EventArg and wrapped in % on the server, so it matches
			// as a substring of any shown column: "12" matches a 单据编号 of A120.
			cmd.CommandText+="and (仓储库存_调整子表."+strs[0]+" like '%'+@EventArg+'%' ";
			cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EventArg", Session["EventArg"].ToString()));
			
			for(int j=1;j<=strs.GetUpperBound(0);j++)
			{
				cmd.CommandText+="or 仓储库存_调整子表."+strs[j]+" like '%'+@EventArg+'%' ";
			}

			cmd.CommandText+=")";
			
			// The reader is bound while the connection is open, and the connection is closed only
			// after DataBind has read the rows.
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dreader = null;
			dreader=cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		//the function ShowFilterResult will find the record which follow the filter condition.
		private void  ShowFilterResult(string strWhere)
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			cmd.Connection=sqlConnection1;

			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			strs = (string[])Session["ShowFields"];

            cmd.CommandText = "SELECT distinct 仓储库存_调整子表." + strs[0];

			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				cmd.CommandText+=",仓储库存_调整子表."+strs[i];
			}

			cmd.CommandText+=" from 仓储库存_调整子表  ";
			if(strWhere!="") 
			{
				cmd.CommandText+="  where  " + strWhere + " and ";
			}
			else
			{
				cmd.CommandText+="  where  ";
			}
			//过滤数据子库中未审核的数据
			cmd.CommandText+=" not exists (select 1 from 仓储库存_业务子表 where 仓储库存_业务子表.业务编号 = '6301' and 仓储库存_业务子表.采购订单号=仓储库存_调整子表.单据编号 and 仓储库存_业务子表.采购订单行号=仓储库存_调整子表.行号 )";

            // The filter text is appended right after the table prefix, so it must begin with a
            // column name of 仓储库存_调整子表, as in "物料编号='M1'". Only that first name gets the table
            // qualifier.
            cmd.CommandText = cmd.CommandText + "  and 仓储库存_调整子表. " + Session["EventArg"].ToString();
			
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dreader = null;
			dreader=cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		//the function ShowAll will show all records.
		private void  ShowAll(string strWhere)
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			cmd.Connection=sqlConnection1;

			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			strs = (string[])Session["ShowFields"];

            cmd.CommandText = "SELECT distinct 仓储库存_调整子表." + strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				cmd.CommandText+=",仓储库存_调整子表."+strs[i];
			}
	
			cmd.CommandText+=" from 仓储库存_调整子表  ";
			if(strWhere!="") 
			{
				cmd.CommandText+="  where  " + strWhere + " and ";
			}
			else
			{
				cmd.CommandText+="  where  ";
			}
			//过滤数据子库中未审核的数据
			cmd.CommandText+=" not exists (select 1 from 仓储库存_业务子表 where 仓储库存_业务子表.业务编号 = '6301' and 仓储库存_业务子表.采购订单号=仓储库存_调整子表.单据编号 and 仓储库存_业务子表.采购订单行号=仓储库存_调整子表.行号 )";

			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dreader = null;
			dreader=cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			//Check session whether exists. 
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

            //Add event handler
            DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			
			if(!IsPostBack)
			{
				if(Session["strWhere"] != null)
				{
					// Copied once, so later postbacks reuse the same base condition even if
					// Session["strWhere"] changes.
					ViewState["strWhere"] = Session["strWhere"];
				}
				else
				{
					ViewState["strWhere"] = "";
				}
				ShowAll(ViewState["strWhere"].ToString());
			}
			// Each handled event is cleared after it runs, so it applies to one request only.
			// Other values are left in Session.
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll(ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult(ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult(ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					default:
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码

		///<summary>
        ///该调用是 ASP.NET Web 窗体设计器所必需的。
        ///</summary>	
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
        ///设计器支持所需的方法 - 不要使用代码编辑器修改
        ///此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.stock_choose_main_Init);
        }
		#endregion

		private void stock_choose_main_Init(object sender, System.EventArgs e)
		{
			//Add event handler
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
		
			//Initial the main frame of the file ; It's make your to add or remove fields.
			DataGridPro1.bAllowMultiSelection=false;
			// Init runs before Load, and the field lists are removed and re-added here on every
			// request, so the queries always see these five columns. OrderField stays removed, and
			// NoOrderFields becomes "".
			Session.Remove("AllFields");
			Session.Remove("ShowFields");
			Session.Remove("OrderField");
			Session.Remove("NoOrderFields");
	
			strs=new string[5];
			strs[0]="单据编号";
			strs[1]="行号";
			strs[2]="物料编号";
			strs[3]="采购订单号";
			strs[4]="采购订单行号";

            // AllFields and ShowFields both refer to the same array as strs.
            Session.Add("AllFields", strs);
            Session.Add("ShowFields", strs);
            Session.Add("NoOrderFields", "");

            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

            for (int i = 0; i <= strs.GetUpperBound(0); i++)
            {
                BoundColumn dgcolum = new BoundColumn();

                dgcolum.HeaderText = strs[i];
                dgcolum.DataField = strs[i];
                DataGridPro1.theDataGrid.Columns.Add(dgcolum);
            }
		}
	}
}
