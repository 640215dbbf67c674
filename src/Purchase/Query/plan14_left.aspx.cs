/*
 * Lists the rows from CG_plan14_left_query in a three-column grid and, when a row is selected,
 * makes the main frame load the rows for that row's key. The start and end numbers come from the
 * Session values "mystartnum" and "myendnum". Page_Load runs the query only when both are present
 * and then clears them, so each pair drives one load. Selecting a row reads the first cell of the
 * first selected row. It then emits script that points the main frame's form at plan14_main.aspx
 * with that value as leftkey and submits the form.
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
	public class plan14_left : System.Web.UI.Page
	{
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);  
		
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		//重写查询功能函数
		private void ShowQueryResult(string startnum,string endnum)
		{			
			SqlCommand myCommand=new SqlCommand("CG_plan14_left_query",sqlConnection1);			
			myCommand.CommandType=System.Data.CommandType.StoredProcedure;
			myCommand.CommandTimeout=360;

			myCommand.Parameters.Add("@startnum",SqlDbType.VarChar,20);
			// An empty bound is sent as the string "0" rather than as NULL, whereas the main page
			// sends DBNull for an empty key.
			if(startnum.Equals(""))
			{
				myCommand.Parameters["@startnum"].Value="0";
			}
			else
			{
				myCommand.Parameters["@startnum"].Value=startnum;
			}
			myCommand.Parameters.Add("@endnum",SqlDbType.VarChar,20);
			if(endnum.Equals(""))
			{
				myCommand.Parameters["@endnum"].Value="0";
			}
			else
			{
				myCommand.Parameters["@endnum"].Value=endnum;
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
		
			// With no row selected, no script is emitted and the main frame keeps what it shows.
			if (DataGridPro1.SelectedItemCount == 0 )
			{			
				return;
			}
		
			String strKey;

			int nFirstSelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// Cells[0] is the first bound column, the item number. Server.UrlEncode in the next
			// line lets it travel in the query string: "A 1" goes out as "A+1", and plan14_main
			// reads it back as "A 1".
			strKey = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[nFirstSelectedItemIndex].Cells[0]);
			//刷新右框架中的内容
			JSUtil.ExecuteStartup(this,String.Format("parent.frames[\"frame_main\"].plan14_main.action=\"plan14_main.aspx?leftkey={0}\";",Server.UrlEncode(strKey)));
			// The startup script sets the form's action first, so this submit reaches
			// plan14_main.aspx with the new leftkey.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].plan14_main");	
		}

		//回车执行查询
		private void Page_Load(object sender, System.EventArgs e)
		{
			///自动查询
			if(Session["mystartnum"]!=null && Session["myendnum"]!=null)
			{
				ShowQueryResult(Session["mystartnum"].ToString(),Session["myendnum"].ToString());
				// Clearing both values means a later request on this page does not repeat the
				// query unless the values are set again.
				Session["mystartnum"]=null;
				Session["myendnum"]=null;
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
			this.Init += new System.EventHandler(this.plan14_left_Init);

		}	
		

		//绑定DataGridPro
		private void plan14_left_Init(object sender, System.EventArgs e)
		{
			// The handler is attached in Init on every request, because the page object is rebuilt
			// each time.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			
			//绑定DataGrid结果列
			
			string[] arrColumn={"物料编号","物料名称","物料规格"};

			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			
			for (int i=0;i<=arrColumn.GetUpperBound(0);i++)
			{
				BoundColumn boundColumn=new BoundColumn();
				boundColumn.HeaderText=arrColumn[i];			
				boundColumn.DataField=arrColumn[i];
				this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);		
			}
			// Gives one width per column, in the same order as the three names above.
			DataGridPro1.szColumnsWidth="120,180,180";
		}
	}
}
