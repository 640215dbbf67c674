/*
 * Lists the sales order numbers from CG_plan3_left_query in a one-column grid, and a row selection
 * makes the main frame show that order's rows. The start and end document numbers are read from
 * the Session values "mystartdocno" and "myenddocno". Page_Load queries only when both are set,
 * and clears them afterwards. On selection the first cell of the first selected row becomes
 * leftkey. Script then points the main frame's form at plan3_main.aspx and submits it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlTypes;
using System.Data.SqlClient;



namespace brametra.Purchase.Query
{
	public class plan3_left : System.Web.UI.Page
	{
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);  
		
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		//重写查询功能函数
		private void ShowQueryResult(string startdocno,string enddocno)
		{			
			SqlCommand myCommand=new SqlCommand("CG_plan3_left_query",sqlConnection1);			
			myCommand.CommandType=System.Data.CommandType.StoredProcedure;
			myCommand.CommandTimeout=360;

			// The bounds are declared as VarChar of 9, matching plan3_main's @docno. An empty
			// bound is sent as the string "0" rather than NULL.
			myCommand.Parameters.Add("@startdocno",SqlDbType.VarChar,9);
			if(startdocno.Equals(""))
			{
				myCommand.Parameters["@startdocno"].Value="0";
			}
			else
			{
				myCommand.Parameters["@startdocno"].Value=startdocno;
			}
			myCommand.Parameters.Add("@enddocno",SqlDbType.VarChar,9);
			if(enddocno.Equals(""))
			{
				myCommand.Parameters["@enddocno"].Value="0";
			}
			else
			{
				myCommand.Parameters["@enddocno"].Value=enddocno;
			}
		



			myCommand.Connection.Open();	
			
	
			SqlDataReader myReader=myCommand.ExecuteReader();
		
			DataGridPro1.DataSource=myReader;	
			DataGridPro1.DataBind();
		

			myReader.Close();	
	
			myCommand.Connection.Close();
		}

        //触发DataGrid选择项改变事件处理函数
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{		
			//清除上次选中时保存在Session中的值
			Session["Event"] = null;
		
			// With no selected row there is no key, so the method stops before emitting any
			// script.
			if (DataGridPro1.SelectedItemCount == 0 )
			{			
				return;
			}
		
			String strKey;

			int nFirstSelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// The single column makes Cells[0] the order number. UrlEncode in the next line turns,
			// for example, "A 1" into "A+1" for the query string.
			strKey = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[nFirstSelectedItemIndex].Cells[0]);
			//刷新右框架中的内容
			JSUtil.ExecuteStartup(this,String.Format("parent.frames[\"frame_main\"].plan3_main.action=\"plan3_main.aspx?leftkey={0}\";",Server.UrlEncode(strKey)));
			// This submit follows the startup script that sets the action, so the post goes to
			// plan3_main.aspx with the chosen key.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].plan3_main");	
		}

		//回车执行查询
		private void Page_Load(object sender, System.EventArgs e)
		{
			///自动查询
			if(Session["mystartdocno"]!=null && Session["myenddocno"]!=null)
			{
				ShowQueryResult(Session["mystartdocno"].ToString(),Session["myenddocno"].ToString());
				// Clearing both Session values ties each stored pair to one load of this page.
				Session["mystartdocno"]=null;
				Session["myenddocno"]=null;
			}
		}
		
		protected override void OnInit (EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.plan3_left_Init);

		}	
		

		//绑定DataGridPro
		private void plan3_left_Init(object sender, System.EventArgs e)
		{
			// The handler is attached in Init on every request, because each request creates a new
			// page object.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			
			//绑定DataGrid结果列
			
			string[] arrColumn={"销售订单号"};

			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			
			// Header text and data field share the one name, so the procedure must return a column
			// with that name.
			for (int i=0;i<=arrColumn.GetUpperBound(0);i++)
			{
				BoundColumn boundColumn=new BoundColumn();
				boundColumn.HeaderText=arrColumn[i];			
				boundColumn.DataField=arrColumn[i];
				this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);		
			}
		}
	}
}
