/*
 * Lists the distinct material numbers of locked parent items (类型 'C' or 'M') in a single-column
 * DataGridPro, limited to the FW1..FW2 range from the query string when OorC is present. Init
 * clears the shared Session keys on the first load and adds the bound column on every request.
 * Page_Load checks the login, forces single selection and wires the handler before the first bind.
 * Selecting a row puts the row's values in Session "DataGridSelection" and submits
 * querylock_main_stuff in frame_main.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// querylock_left_stuff 的摘要说明。
	/// </summary>
	public class querylock_left_stuff : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void ShowDataGrid( SqlDataReader dreader )
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Example: FW1 "M100" and FW2 "M500" list the materials from M100 to M500 inclusive in
		/// ascending order; an empty FW1 applies only the upper bound, and a missing FW1 takes the
		/// range query with "" as its lower bound.
		/// </summary>
		private void ShowAllOrder()
		{
			SqlCommand myCommand = new SqlCommand();
			if(Request["OorC"] !=null)
			{
				if(Request.QueryString["FW1"]!="")
					myCommand.CommandText = "select distinct  物料编号 from 生产控制_锁定母件 where (类型='C' or 类型='M') and (物料编号>=@fw1 and 物料编号<=@fw2) order by 物料编号 ASC";
				else //如果起始ID为空
					myCommand.CommandText = "select distinct  物料编号 from 生产控制_锁定母件 where (类型='C' or 类型='M') and 物料编号<=@fw2 order by 物料编号 ASC";
				// @fw1 is added in both cases, even though the upper-bound-only SQL does not use
				// it.
				myCommand.Parameters.Add(new SqlParameter("@fw1",Request.QueryString["FW1"]==null?"":Request.QueryString["FW1"]));
				myCommand.Parameters.Add(new SqlParameter("@fw2",Request.QueryString["FW2"]==null?"":Request.QueryString["FW2"]));
			}
			myCommand.Connection = sqlConnection1; 
			sqlConnection1.Open();
			SqlDataReader myReader1 = myCommand.ExecuteReader() ;					
			ShowDataGrid(myReader1);
			myReader1.Close();
			sqlConnection1.Close();		
		
		}
		/// <summary>
		/// Called through the delegate registered in Page_Load. With nothing selected it removes
		/// the stored values; otherwise it saves the first selected row's texts, here the material
		/// number, and submits the main frame's form.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged( ref System.Web.UI.WebControls.DataGrid theDataGrid , bool [] arr_bSelection , int iMouseClickedRowIndex )
		{
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");				
				return;
			}

			string [] arr_SelectValue;
			int iFirst = DataGridPro1.GetFirstSelectedItemIndex();
			arr_SelectValue = new string [ DataGridPro1.theDataGrid.Columns.Count ];

			if(iFirst>=0)
			{
				for( int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
				{				
					arr_SelectValue[i]=DataGridPro1.theDataGrid.Items[iFirst].Cells[i].Text.Trim() ;					 	
				}
				Session.Add("DataGridSelection",arr_SelectValue);	
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].querylock_main_stuff");
			}

		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the user to the login page, and Response.End stops the
			// rest of the request.
			if(Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// Re-attached on every load, since each request creates a fresh page object.
			DataGridPro1.bAllowMultiSelection = false ;
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);						
			if(!IsPostBack)
			{
				ShowAllOrder();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.querylock_left_stuff_Init);

		}
		#endregion

		/// <summary>
		/// Clears the shared Session keys only on the first load; the single bound column, which
		/// has header and DataField 物料编号, is added on every request.
		/// </summary>
		private void querylock_left_stuff_Init(object sender, System.EventArgs e)
		{		
			string[] arr_HeaderText;
			arr_HeaderText= new string [] {"物料编号"};
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");				
				Session.Remove("AllFields");				
				Session.Remove("ShowFields");					
				Session.Remove("KeyField");							
				Session.Remove("OrderField");									
				Session.Remove("NoOrderFields");
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
				
			}
				
			for(int i=0;i<1;i++)
			{
				System.Web.UI.WebControls.BoundColumn objColumn = new System.Web.UI.WebControls.BoundColumn();
				objColumn.HeaderText = arr_HeaderText[i];  			
				objColumn.DataField=arr_HeaderText[i] ;
				DataGridPro1.theDataGrid.Columns.Add(objColumn) ;			
			}				
			
		}



	}
}
