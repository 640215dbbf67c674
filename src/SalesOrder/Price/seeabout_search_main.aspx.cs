/*
 * Shows the follow-up records of one quote. The quote ID arrives once in
 * Session["strUrgeQuoteID"], moves to ViewState and triggers ShowAll, which queries by that ID,
 * binds the grid, caches the rows and tells the top frame whether any exist. Later loads pass the
 * cached rows to the top frame when Session["strFilter"] is set, or act on Session["Event"]
 * (ShowAll, Search, Filter). Page_Load returns after the quote and strFilter cases, so one request
 * is handled per load.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		跟催信息_main 的摘要说明。
	/// </summary>
	public class seeabout_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#region 功能模块
		/// <summary>
		/// 绑定DataGrid，显示报价单的所有跟催记录
		/// </summary>
		/// <returns></returns>
		private void ShowAll()
		{
			System.Data.SqlClient.SqlCommand thecmm=new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlDataAdapter sqlSelectCommand1=new System.Data.SqlClient.SqlDataAdapter();
			sqlSelectCommand1.SelectCommand=thecmm;	
			thecmm.Connection=sqlConnection1;

			System.Data.DataSet myDataSet=new System.Data.DataSet();

			// 显示列表需要的列
			string[] ShowColumn={"行号", "DATENAME(yyyy, 跟催日期) + '-' + DATENAME(mm, 跟催日期) + '-' + DATENAME(day, 跟催日期)  AS  跟催日期","跟催说明"};
		
			// 这句看着长，也挺容易的--如果你不习惯用StringBuilder，就用你习惯的方法来连接字符串
			thecmm.CommandText="select "+ShowColumn[0]+","+ShowColumn[1] +","+ShowColumn[2]; 
			thecmm.CommandText+=" from  销售订单_报价跟催  where   报价单号=@QuoteID";
			// This needs strUrgeQuoteID already in ViewState, which Page_Load puts there before
			// the first call. The ID goes in as a parameter, not spliced into the SQL.
			thecmm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@QuoteID",this.ViewState["strUrgeQuoteID"].ToString()));

			sqlConnection1.Close();
			sqlConnection1.Open();
			// The finally block closes the connection even when Fill throws.
			try
			{
				sqlSelectCommand1.Fill(myDataSet);
			}
			finally
			{
				sqlConnection1.Close();
			}
			DataGridPro1.DataSource=myDataSet.Tables[0];
 			DataGridPro1.DataBind();

			this.ViewState.Add("tblShowBom",myDataSet.Tables[0]);	// 服务器端保存数据以响应搜索

			// The flag is set before the top frame is submitted, so that frame's load can read
			// whether there are rows to search or filter.
			if(myDataSet.Tables[0]!=null &&  myDataSet.Tables[0].Rows.Count!=0)
				Session.Add("EnableSearch_Filter","true");
			else
				Session.Add("EnableSearch_Filter","false");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].seeabout_top");			


		}
		
		#region 对DataGrid搜索
		private void ShowSearchResult()
		{
			if(this.ViewState["tblShowBom"]==null)
				return;

			// The search works on the cached table itself, so removed rows stay out for later
			// searches and filters until ShowAll reloads.
			DataTable tblClaimFiled=(DataTable)this.ViewState["tblShowBom"];

			string strFilterString1=null;	// 字符串1
			bool bFlag;
			if(Session["EventArg"]!=null)
            {
				strFilterString1=Session["EventArg"].ToString();
                // EventArg is removed once read, so it is used only once.
                Session.Remove("EventArg");
            }
			
			for(int i=0;i<tblClaimFiled.Rows.Count;i++)
			{
				bFlag=false;
				for(int j=0;j<tblClaimFiled.Columns.Count;j++)
				{
					if((tblClaimFiled.Rows[i][j].ToString()).IndexOf(strFilterString1)!=-1)
					{
						bFlag=true;
						break;
					}
				}					
				if(!bFlag)
				{
					tblClaimFiled.Rows.RemoveAt(i);
					// Stepping i back re-tests the row that moved into the freed index.
					i--;
				}
			}

			DataGridPro1.DataSource=tblClaimFiled;
		 	DataGridPro1.DataBind();
		}
		#endregion

		#region 对DataGrid过滤
		private void ShowFilterResult()
		{
			if(this.ViewState["tblShowBom"]==null|| Session["EventArg"]==null)
				return;
			DataTable tblClaimFiled=(DataTable)this.ViewState["tblShowBom"];
			// EventArg is used as a DataTable.Select expression, and a malformed one makes Select
			// throw. The cache is not changed, so each filter starts from the full set.
			DataRow[] rowToFilter=tblClaimFiled.Select(Session["EventArg"].ToString());
			
			// 把筛选后的记录重新写到一张新的表中
			DataTable tb=new DataTable();
			for(int j=0;j<tblClaimFiled.Columns.Count;j++)
			{
				tb.Columns.Add(new DataColumn(tblClaimFiled.Columns[j].ColumnName,tblClaimFiled.Columns[j].DataType));
			}
			for(int i=0;i<=rowToFilter.GetUpperBound(0) ;i++)
			{
				DataRow theNewRow=tb.NewRow();
				for(int j=0;j<tb.Columns.Count;j++)
				{
					// Each value goes in as its string form and is converted to the column's type.
					theNewRow[j]=rowToFilter[i][j].ToString();
				}
				tb.Rows.Add(theNewRow);
			}
			DataGridPro1.DataSource=tb;
			DataGridPro1.DataBind();
		}
		#endregion
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果没有登录，重定向浏览器到PleaseLogin.aspx页面
			if ((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				// The widths follow the column order from the Init handler: 跟催日期, 行号, 跟催说明.
				DataGridPro1.szColumnsWidth="100,50,500";
			}	

			#region 获得来自父页面的报价单号

			// The quote ID comes from the parent page once, and returning here means no other
			// request is handled on this load.
			if(Session["strUrgeQuoteID"]!=null)
			{
				this.ViewState.Add("strUrgeQuoteID",Session["strUrgeQuoteID"].ToString().Trim());
				Session.Remove("strUrgeQuoteID");
				ShowAll();
				return;
			}

			#endregion	
	
			if(Session["strFilter"]!=null)
			{
				Session.Remove("strFilter");
				// 从viewstate 得到记录集(viewstate保存了DataGrid显示所需的所有记录)
				if(this.ViewState["tblShowBom"]!=null)
				{
					DataTable tb=(DataTable)this.ViewState["tblShowBom"];
					// The cached rows go to the top frame through Session["tblShowFilter"], and
					// that frame is submitted to pick them up.
					Session.Add("tblShowFilter",tb);	// session保存了搜索对话框需要的数据	
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].seeabout_top");
				}			
				return;
			}
			#region 响应按钮
			if(Session["Event"]!=null)
			{
				// Each case clears Event after running so a later load does not repeat it.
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
			#endregion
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
			this.Init += new System.EventHandler(this.seeabout_main_Init);

		}
		#endregion

		private void seeabout_main_Init(object sender, System.EventArgs e)
		{
			#region 增加DataGird 字段列
			// 增加DataGrid 字段
			BoundColumn bCol;
			// Columns bind by DataField, so this display order may differ from the SELECT order;
			// 跟催日期 is the alias of the formatted date.
			string[] szCaptions={"跟催日期","行号","跟催说明"};
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.bAllowMultiSelection = false;
            // Rows cannot be selected in this grid.
            DataGridPro1.bAllowSelection = false;
            for (int i=0;i<szCaptions.Length;i++)
			{
				bCol=new BoundColumn();
				bCol.HeaderText=szCaptions[i];
				bCol.DataField=szCaptions[i];
				DataGridPro1.theDataGrid.Columns.Add(bCol); 
			}
			#endregion
		}
	}
}
