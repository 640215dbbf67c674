/*
 * Lists tax-rate rows in a grid and returns the chosen rate to the opener. Init builds four bound
 * columns. On first load ShowAll binds every row with a non-null rate and keeps the table in view
 * state, so ShowSearchResult can filter it on later requests without querying again. A session
 * Event of ShowAll or Search is handled on each load and then cleared. Double-clicking a row puts
 * its rate in Session["fCess"] and closes the dialog.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Data;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;

	/// <summary>
	/// cess_choose_main 的摘要说明。
	/// 税率编号选择主页面
	/// </summary>
	public class cess_choose_main : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;

		protected System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowAll()
		{
			System.Data.SqlClient.SqlCommand myCommand=new System.Data.SqlClient.SqlCommand();
			myCommand.Connection=sqlConnection1;
			System.Data.DataSet ds=new System.Data.DataSet();
			System.Data.DataTable dt;

			System.Data.SqlClient.SqlDataAdapter myDataAdapter=new System.Data.SqlClient.SqlDataAdapter();
			myDataAdapter.SelectCommand=myCommand;

			string[] saFields; //SQL语句用到字段
			saFields=new string[]{"税率编号",
									 "说明",
									 "税率",
									 "修改次数"};

			myCommand.CommandText="select "+saFields[0];
			for(int i=1;i<=saFields.GetUpperBound(0);i++)
			{
				myCommand.CommandText=myCommand.CommandText+","+saFields[i];
			}
			myCommand.CommandText+="   from   基础信息_税率编号  where  税率   IS  NOT NULL ";

			sqlConnection1.Close();
			sqlConnection1.Open();
			
			myDataAdapter.Fill(ds);
						
			dt=ds.Tables[0];

			sqlConnection1.Close();

			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();
				
			// The table is saved in the page's view state, so its rows come back on postback for
			// ShowSearchResult to filter.
			ViewState.Add("tblShowBom",dt);//加入ViewState,可用于搜索
		}

		/// <summary>
		/// Cell 2 of the clicked row holds the rate. For example, text " 0.17 " is trimmed and
		/// parsed to 0.17f.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int iRowIndex=iMouseDblClickedRowIndex;

			float cnCess;
			cnCess=float.Parse(DataGridPro1.theDataGrid.Items[iRowIndex].Cells[2].Text.Trim().ToString());
			Session.Add("fCess",cnCess);

			string szScript = "";
			// The returnValue lets the opening window see "SubmitForm" after the dialog closes,
			// and closing the parent window closes the whole chooser.
			szScript += "window.returnValue='SubmitForm';\n";
			szScript += "window.parent.close()";
			JSUtil.ExecuteStartup(this, szScript);
		}

		/// <summary>
		/// Keeps only the rows where some column's text contains the search string from
		/// Session["EventArg"]. Removing a row shifts the later rows down, so i steps back to
		/// recheck the same index. For rows A, B, C where B fails, B is removed at i=1, i becomes
		/// 0, and the loop then checks C at 1.
		/// </summary>
		private void ShowSearchResult()
		{
			// Without a stored table there is nothing to filter.
			if(ViewState["tblShowBom"]==null)
			{
				return;
			}
			DataTable dt=(DataTable)ViewState["tblShowBom"];

			string strSearch=null;
			bool bFind=false;

			if(Session["EventArg"]!=null)
			{
				strSearch=Session["EventArg"].ToString();
				
			}
			
			for(int i=0;i<dt.Rows.Count;i++)
			{
				bFind=false;
				for(int j=0;j<dt.Columns.Count;j++)
				{
					if(dt.Rows[i][j].ToString().IndexOf(strSearch)!=-1)
					{
						bFind=true;
						break;
					}					
				}
				if(!bFind)
				{
					dt.Rows.RemoveAt(i);

					i--;
				}
			}
						
			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();
					
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// The double-click handler is attached on every request, because event subscriptions
			// are not kept across postbacks.
			DataGridPro1.OnDblClick+= new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			
			if(!IsPostBack)
			{
				// The widths are given in column order: four values for the four columns.
				DataGridPro1.szColumnsWidth="100,200,80,100";
				ShowAll();
			}


			// Setting Event to null clears it, so each requested action runs once.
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
					default:
						break;
				}
			}


		

		}

		#region OnInit
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Init handler that builds the columns
		/// still fires.
		/// </summary>
		protected override void OnInit( EventArgs e )
		{
			InitializeComponent();
			base.OnInit( e );
		}
		
		/// <summary>
		///	设计器支持所需的方法 - 不要使用代码编辑器修改
		///	此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.cess_choose_main_Init);
		}
		#endregion

		private void cess_choose_main_Init(object sender, System.EventArgs e)
		{
			string[] saSelected;//被选择的列头
			saSelected=new string[]{"税率编号",
									 "说明",
									 "税率",
									 "修改次数"
								   };
			BoundColumn theColumn;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection=false;


			for(int i=0;i<=saSelected.GetUpperBound(0);i++)
			{
				theColumn=new BoundColumn();
				theColumn.HeaderText=saSelected[i];
				theColumn.DataField=saSelected[i];
				DataGridPro1.theDataGrid.Columns.Add(theColumn);
			}

		}
	}
}
