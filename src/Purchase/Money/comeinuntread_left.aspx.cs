/*
 * Left-frame list of acceptance documents. A DataGridPro is bound to CG_comeinuntread_left_showall
 * on the first load, or to CG_comeinuntread_left_query when a query has left number bounds in
 * Session. Selecting a row posts its number as leftkey to the forms in frame_main1 and
 * frame_main2, and keeps its payable flag in myState. Columns are built in code during Init, and
 * their order fixes the cell indexes the selection handler reads.
 */
namespace brametra.Purchase.Money
{
	using System;
	using System.Data; 
	using System.Web; 
	using System.Web.SessionState; 
	using System.Web.UI; 
	using System.Web.UI.WebControls; 
	using System.Web.UI.HtmlControls; 
	using System.Data.SqlClient ;

	public class comeinuntread_left : System.Web.UI.Page
	{
		/// <summary>
		/// Receives the selected row's third cell, the payable flag, so client script can read it
		/// as myState.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox myState;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		SqlConnection sqlConnection1 =  new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowAll()
		{
			SqlCommand queryCmd = new SqlCommand("CG_comeinuntread_left_showall",this.sqlConnection1);
			queryCmd.CommandType = CommandType.StoredProcedure;
			queryCmd.Connection.Open();
			SqlDataReader reader=queryCmd.ExecuteReader();
			DataGridPro1.DataSource=reader;
			DataGridPro1.DataBind();	
			reader.Close();
			queryCmd.Connection.Close();
		}
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		}
        private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {        
			// Event is cleared on every selection change, even an empty one, so no pending edit or
			// save carries over to the newly chosen document.
			Session["Event"] = null;
			if (DataGridPro1.SelectedItemCount == 0)
				return;

			string comeinuntreadNum;
			int  i;

			// Only the first selected row counts. Cell 0 is the acceptance number and cell 2 the
			// payable flag, matching the column order built in comeinuntread_left_Init.
			i = DataGridPro1.GetFirstSelectedItemIndex();
			comeinuntreadNum = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[0]);
			this.myState.Text=DataGridPro1.theDataGrid.Items[i].Cells[2].Text.ToString().Trim();

			String lefttemp;
			// Each main frame's form action gets the key, e.g. number 000123 gives
			// comeinuntread_main1.aspx?leftkey=000123, and is then submitted; main1 is posted
			// before main2.
			lefttemp="parent.frames[\"frame_main1\"].comeinuntread_main1.action=\"comeinuntread_main1.aspx?leftkey="+comeinuntreadNum+"\";";
			JSUtil.ExecuteStartup(this,lefttemp);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].comeinuntread_main1");

			lefttemp="parent.frames[\"frame_main2\"].comeinuntread_main2.action=\"comeinuntread_main2.aspx?leftkey="+comeinuntreadNum+"\";";
			JSUtil.ExecuteStartup(this,lefttemp);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].comeinuntread_main2");
        }	
		
		private void ShowQueryResult(string strs1,string strs2)
		{
			SqlDataReader queryReader;
			SqlCommand queryCmd = new SqlCommand("CG_comeinuntread_left_query",this.sqlConnection1);
			queryCmd.CommandType = CommandType.StoredProcedure;
			queryCmd.CommandTimeout=360;
			//add procedure params
			queryCmd.Parameters.Add("@startnum",SqlDbType.VarChar,9);
			// A blank bound is sent as "0". Both parameters are VarChar(9), so longer input is cut
			// to nine characters.
			if(strs1.Equals(""))
				queryCmd.Parameters["@startnum"].Value="0";
			else
				queryCmd.Parameters["@startnum"].Value=strs1;
			queryCmd.Parameters.Add("@endnum",SqlDbType.VarChar,9); 
			if(strs2.Equals(""))
				queryCmd.Parameters["@endnum"].Value="0";
			else
				queryCmd.Parameters["@endnum"].Value=strs2;
			queryCmd.Connection.Open();

			queryReader=queryCmd.ExecuteReader();
			DataGridPro1.DataSource=queryReader;
			DataGridPro1.DataBind();
			queryReader.Close();
			queryCmd.Connection.Close();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			//page security code snippet
            if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!this.IsPostBack)
				ShowAll();
			// The bounds arrive once through Session, under the keys comeinconfirm_query_frame's
			// Button1_Click fills. They are moved into ViewState and removed from Session, so the
			// filtered list replaces the full one only on this request.
			if(Session["myQueryCondition1"]!=null && Session["myQueryCondition2"]!=null)
			{
				this.ViewState["myQueryCondition1"]=Session["myQueryCondition1"].ToString();
				this.ViewState["myQueryCondition2"]=Session["myQueryCondition2"].ToString();
				Session["myQueryCondition1"]=null;
				Session["myQueryCondition2"]=null;
				ShowQueryResult(this.ViewState["myQueryCondition1"].ToString(), this.ViewState["myQueryCondition2"].ToString());
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.comeinuntread_left_Init);
		}
		private void comeinuntread_left_Init(object sender, System.EventArgs e)
		{
			//initial events 			
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler+= new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			BoundColumn boundColumn;
			// Header and DataField share each name, so both stored procedures must return columns
			// named exactly 验收单号, 单据日期 and 应付标记 (acceptance number, document date, payable flag).
			// This order sets cells 0 to 2 read on selection.
			string[] strAry = new string[3]{"验收单号","单据日期","应付标记"};
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			for ( int i=0;i<=strAry.GetUpperBound(0);i++){
				boundColumn= new BoundColumn();
				boundColumn.HeaderText= strAry[i];
				boundColumn.DataField=strAry[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			} 
		}
		#endregion
	}

}
